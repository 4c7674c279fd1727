/*
 * Wraps one RingGroupDto, initialized so it is not null after construction.
 */
using System.Runtime.Serialization;

namespace cyvitix.telephony.contract.Models.RingGroup;

[DataContract]
public class GetRingGroupResponse
{
    [DataMember(Order = 1)]
    public RingGroupDto RingGroup { get; set; } = new();
}
