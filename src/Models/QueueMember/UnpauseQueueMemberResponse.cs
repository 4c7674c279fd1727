/*
 * Returns the member's QueueMemberDto, created non-null, with Success defaulting to false.
 */
using System.Runtime.Serialization;

namespace cyvitix.telephony.contract.Models.QueueMember;

[DataContract]
public class UnpauseQueueMemberResponse
{
    [DataMember(Order = 1)]
    public QueueMemberDto Member { get; set; } = new();

    [DataMember(Order = 2)]
    public bool Success { get; set; }
}
