/*
 * Returns members plus a TotalCount that is a separate field, not computed from Members.
 */
using System.Runtime.Serialization;

namespace cyvitix.telephony.contract.Models.QueueMember;

[DataContract]
public class ListQueueMembersResponse
{
    [DataMember(Order = 1)]
    public List<QueueMemberDto> Members { get; set; } = new();

    [DataMember(Order = 2)]
    public int TotalCount { get; set; }
}
