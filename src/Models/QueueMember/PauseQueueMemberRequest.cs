/*
 * Identifies one queue member by tenant, queue and member ID, with an optional reason. No field is
 * Required, so validation does not catch empty IDs.
 */
using System.Runtime.Serialization;

namespace cyvitix.telephony.contract.Models.QueueMember;

[DataContract]
public class PauseQueueMemberRequest
{
    [DataMember(Order = 1)]
    public string PbxTenantId { get; set; } = string.Empty;

    [DataMember(Order = 2)]
    public string PbxQueueId { get; set; } = string.Empty;

    [DataMember(Order = 3)]
    public string PbxMemberId { get; set; } = string.Empty;

    [DataMember(Order = 4)]
    public string? Reason { get; set; }
}
