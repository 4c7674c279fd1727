/*
 * Identifies the member to remove by tenant, queue and member ID, plus an optional TenantCode. No
 * field is Required, so validation does not reject empty IDs.
 */
using System.Runtime.Serialization;

namespace cyvitix.telephony.contract.Models.QueueMember;

[DataContract]
public class RemoveQueueMemberRequest
{
    [DataMember(Order = 1)]
    public string PbxTenantId { get; set; } = string.Empty;

    [DataMember(Order = 2)]
    public string PbxQueueId { get; set; } = string.Empty;

    [DataMember(Order = 3)]
    public string PbxMemberId { get; set; } = string.Empty;

    [DataMember(Order = 4)]
    public string? TenantCode { get; set; }
}
