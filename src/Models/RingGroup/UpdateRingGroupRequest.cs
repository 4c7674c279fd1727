/*
 * Carries new settings for an existing ring group, keyed by the required ring group and tenant
 * ids, with an optional list of RingGroupMemberInputDto entries. The matching response can report
 * the group as deleted.
 */
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using cyvitix.telephony.contract.Models.RingGroupMember;

namespace cyvitix.telephony.contract.Models.RingGroup;

[DataContract]
public class UpdateRingGroupRequest
{
    /// <summary>
    /// Required rejects null, empty or whitespace strings, so both ids must be set to pass
    /// validation; the string.Empty defaults alone fail.
    /// </summary>
    [DataMember(Order = 1)]
    [Required]
    public string PbxRingGroupId { get; set; } = string.Empty;

    [DataMember(Order = 2)]
    [Required]
    public string PbxTenantId { get; set; } = string.Empty;

    [DataMember(Order = 3)]
    public string? TenantCode { get; set; } // Keycloak realm name
    
    [DataMember(Order = 4)]
    public string Name { get; set; } = string.Empty;

    [DataMember(Order = 5)]
    public string? Description { get; set; }

    [DataMember(Order = 6)]
    public string? Strategy { get; set; }

    [DataMember(Order = 7)]
    public int? RingTimeout { get; set; }

    [DataMember(Order = 8)]
    public bool? SkipBusy { get; set; }

    [DataMember(Order = 9)]
    public bool? ConfirmAnswer { get; set; }

    [DataMember(Order = 10)]
    public string? FailoverFlowId { get; set; }

    [DataMember(Order = 11)]
    public string? MohClassId { get; set; }

    [DataMember(Order = 12)]
    public bool? Enabled { get; set; }

    /// <summary>
    /// Null means no member list was sent, which a handler can tell apart from an empty list.
    /// </summary>
    [DataMember(Order = 13)]
    public List<RingGroupMemberInputDto>? Members { get; set; }

    [DataMember(Order = 14)]
    public int? MemberRingTime { get; set; }

    [DataMember(Order = 15)]
    public string? ShortCode { get; set; }
}
