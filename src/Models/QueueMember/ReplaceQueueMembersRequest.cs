/*
 * Sends a complete member list for one queue as QueueMemberInputDto entries.
 */
using System.Runtime.Serialization;

namespace cyvitix.telephony.contract.Models.QueueMember;

[DataContract]
public class ReplaceQueueMembersRequest
{
    [DataMember(Order = 1)]
    public string PbxTenantId { get; set; } = string.Empty;

    [DataMember(Order = 2)]
    public string PbxQueueId { get; set; } = string.Empty;

    /// <summary>
    /// Members starts as an empty list rather than null, so a request that never fills it still
    /// carries a list.
    /// </summary>
    [DataMember(Order = 3)]
    public List<QueueMemberInputDto> Members { get; set; } = new();

    [DataMember(Order = 4)]
    public string? TenantCode { get; set; }
}
