/*
 * Carries only whether the ring group deletion succeeded; an unset flag reads false.
 */
using System.Runtime.Serialization;

namespace cyvitix.telephony.contract.Models.RingGroup;

[DataContract]
public class DeleteRingGroupResponse
{
    [DataMember(Order = 1)]
    public bool Success { get; set; }

}
