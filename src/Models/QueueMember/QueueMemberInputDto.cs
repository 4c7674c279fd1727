/*
 * Names one PBX user to place in a queue, with penalty and enabled left null when not given.
 * UpdateQueueRequest and ReplaceQueueMembersRequest carry lists of it.
 */
using System.Runtime.Serialization;

namespace cyvitix.telephony.contract.Models.QueueMember;

[DataContract]
public class QueueMemberInputDto
{
    [DataMember(Order = 1)]
    public string PbxUserId { get; set; } = string.Empty;

    [DataMember(Order = 2)]
    public int? Penalty { get; set; }

    [DataMember(Order = 3)]
    public bool? Enabled { get; set; }
}
