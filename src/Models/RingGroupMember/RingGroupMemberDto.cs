/*
 * Describes one ring group member as read back: its member id, the owning ring group, optional
 * user ids, priority, delay and enabled state. Only the two ids are non-nullable. DelaySeconds has
 * no counterpart in the member input types.
 */
using System.Runtime.Serialization;

namespace cyvitix.telephony.contract.Models.RingGroupMember;

[DataContract]
public class RingGroupMemberDto
{
    [DataMember(Order = 1)]
    public string PbxMemberId { get; set; } = string.Empty;

    [DataMember(Order = 2)]
    public string PbxRingGroupId { get; set; } = string.Empty;

    [DataMember(Order = 3)]
    public string? PbxUserId { get; set; }

    [DataMember(Order = 4)]
    public string? UamUserId { get; set; }

    [DataMember(Order = 5)]
    public int? Priority { get; set; }

    [DataMember(Order = 6)]
    public int? DelaySeconds { get; set; }

    [DataMember(Order = 7)]
    public bool? Enabled { get; set; }
}
