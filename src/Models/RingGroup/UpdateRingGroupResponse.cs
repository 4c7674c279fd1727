/*
 * Reports an update's outcome. RingGroup is nullable and sits beside a Deleted flag, so a response
 * can carry no group at all.
 */
using System.Runtime.Serialization;

namespace cyvitix.telephony.contract.Models.RingGroup;

[DataContract]
public class UpdateRingGroupResponse
{
    [DataMember(Order = 1)]
    public RingGroupDto? RingGroup { get; set; }

    [DataMember(Order = 2)]
    public bool Deleted { get; set; }

    [DataMember(Order = 3)]
    public bool Success { get; set; }
}
