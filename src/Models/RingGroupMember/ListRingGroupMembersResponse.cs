/*
 * Returns a ring group's members as RingGroupMemberDto items with a count; the list starts empty,
 * not null.
 */
using System.Runtime.Serialization;
using cyvitix.telephony.contract.Models.RingGroupMember;

namespace cyvitix.telephony.contract.Models.RingGroupMember;

[DataContract]
public class ListRingGroupMembersResponse
{
    [DataMember(Order = 1)]
    public List<RingGroupMemberDto> Members { get; set; } = new();

    [DataMember(Order = 2)]
    public int TotalCount { get; set; }
}
