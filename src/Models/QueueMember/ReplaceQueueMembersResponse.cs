/*
 * Returns the resulting members, a separately stored TotalCount, and a Success flag that defaults
 * to false.
 */
using System.Runtime.Serialization;

namespace cyvitix.telephony.contract.Models.QueueMember;

[DataContract]
public class ReplaceQueueMembersResponse
{
    [DataMember(Order = 1)]
    public List<QueueMemberDto> Members { get; set; } = new();

    [DataMember(Order = 2)]
    public int TotalCount { get; set; }

    [DataMember(Order = 3)]
    public bool Success { get; set; }
}
