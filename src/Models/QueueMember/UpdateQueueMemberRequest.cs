/*
 * Changes one queue member's penalty or enabled flag, locating the member by tenant, queue and
 * member ID, with an optional TenantCode.
 */
using System.Runtime.Serialization;

namespace cyvitix.telephony.contract.Models.QueueMember;

[DataContract]
public class UpdateQueueMemberRequest
{
    [DataMember(Order = 1)]
    public string PbxTenantId { get; set; } = string.Empty;

    [DataMember(Order = 2)]
    public string PbxQueueId { get; set; } = string.Empty;

    [DataMember(Order = 3)]
    public string PbxMemberId { get; set; } = string.Empty;

    /// <summary>
    /// Both settings are nullable, so a request can send one and leave the other null.
    /// </summary>
    [DataMember(Order = 4)]
    public int? Penalty { get; set; }

    [DataMember(Order = 5)]
    public bool? Enabled { get; set; }

    [DataMember(Order = 6)]
    public string? TenantCode { get; set; }
}
