/*
 * Describes one ring group as read back: ids, strategy and timing, SkipBusy and ConfirmAnswer
 * flags, FailoverFlowId and MohClassId references, member count, timestamps and short code.
 * PbxRingGroupId is the only non-nullable member, so every other setting can be absent rather than
 * defaulted. No member list is included here; members come back through
 * ListRingGroupMembersResponse.
 */
using System.Runtime.Serialization;

namespace cyvitix.telephony.contract.Models.RingGroup;

[DataContract]
public class RingGroupDto
{
    [DataMember(Order = 1)]
    public string PbxRingGroupId { get; set; } = string.Empty;

    [DataMember(Order = 2)]
    public string? PbxTenantId { get; set; }

    [DataMember(Order = 3)]
    public string? Name { get; set; }

    [DataMember(Order = 4)]
    public string? Description { get; set; }

    [DataMember(Order = 5)]
    public string? Strategy { get; set; }

    [DataMember(Order = 6)]
    public int? RingTimeout { get; set; }

    [DataMember(Order = 7)]
    public bool? SkipBusy { get; set; }

    [DataMember(Order = 8)]
    public bool? ConfirmAnswer { get; set; }

    [DataMember(Order = 9)]
    public string? FailoverFlowId { get; set; }

    [DataMember(Order = 10)]
    public string? MohClassId { get; set; }

    [DataMember(Order = 11)]
    public bool? Enabled { get; set; }

    [DataMember(Order = 12)]
    public int? MembersCount { get; set; }

    [DataMember(Order = 13)]
    public DateTime? CreatedAt { get; set; }

    [DataMember(Order = 14)]
    public DateTime? UpdatedAt { get; set; }

    [DataMember(Order = 15)]
    public int? MemberRingTime { get; set; }

    [DataMember(Order = 16)]
    public string? ShortCode { get; set; }
}
