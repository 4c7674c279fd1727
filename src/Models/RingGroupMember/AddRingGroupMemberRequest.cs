/*
 * Adds one user to a ring group. The tenant, ring group and user ids are all Required, while
 * priority, enabled state and TenantCode are optional.
 */
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace cyvitix.telephony.contract.Models.RingGroupMember;

[DataContract]
public class AddRingGroupMemberRequest
{
    /// <summary>
    /// Required rejects null, empty and whitespace strings, so each of the three string.Empty
    /// defaults fails validation until it is set.
    /// </summary>
    [DataMember(Order = 1)]
    [Required]
    public string PbxTenantId { get; set; } = string.Empty;

    [DataMember(Order = 2)]
    [Required]
    public string PbxRingGroupId { get; set; } = string.Empty;

    [DataMember(Order = 3)]
    [Required]
    public string PbxUserId { get; set; } = string.Empty; // Agent PBX User ID

    [DataMember(Order = 4)]
    public int? Priority { get; set; }

    [DataMember(Order = 5)]
    public bool? Enabled { get; set; }

    [DataMember(Order = 6)]
    public string? TenantCode { get; set; } // Keycloak realm name
}
