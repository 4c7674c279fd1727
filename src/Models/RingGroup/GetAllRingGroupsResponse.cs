/*
 * Returns ring groups with a total count, but unlike the queue list response it does not echo Page
 * or PageSize.
 */
using System.Runtime.Serialization;

namespace cyvitix.telephony.contract.Models.RingGroup;

[DataContract]
public class GetAllRingGroupsResponse
{
    [DataMember(Order = 1)]
    public List<RingGroupDto> RingGroups { get; set; } = new();

    [DataMember(Order = 2)]
    public int TotalCount { get; set; }
}
