/*
 * Returns the created member as a RingGroupMemberDto, which is not null on construction, along
 * with a Success flag.
 */
using System.Runtime.Serialization;

namespace cyvitix.telephony.contract.Models.RingGroupMember;

[DataContract]
public class AddRingGroupMemberResponse
{
    [DataMember(Order = 1)]
    public RingGroupMemberDto Member { get; set; } = new();

    [DataMember(Order = 2)]
    public bool Success { get; set; }
}
