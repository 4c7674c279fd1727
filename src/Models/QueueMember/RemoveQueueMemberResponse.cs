/*
 * Reports removal only through Success, which reads false unless it is set.
 */
using System.Runtime.Serialization;

namespace cyvitix.telephony.contract.Models.QueueMember;

[DataContract]
public class RemoveQueueMemberResponse
{
    [DataMember(Order = 1)]
    public bool Success { get; set; }
}
