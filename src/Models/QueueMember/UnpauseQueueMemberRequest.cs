/*
 * Identifies a queue member by tenant, queue and member ID. Unlike the pause request it has no
 * reason field, and no field is Required.
 */
using System.Runtime.Serialization;

namespace cyvitix.telephony.contract.Models.QueueMember;

[DataContract]
public class UnpauseQueueMemberRequest
{
    [DataMember(Order = 1)]
    public string PbxTenantId { get; set; } = string.Empty;

    [DataMember(Order = 2)]
    public string PbxQueueId { get; set; } = string.Empty;

    [DataMember(Order = 3)]
    public string PbxMemberId { get; set; } = string.Empty;
}
