using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using cyvitix.telephony.contract.Models.RingGroupMember;

namespace cyvitix.telephony.contract.Models.RingGroup;

/// <summary>
/// Creates a ring group from its settings and, optionally, its first members.
/// </summary>
[DataContract]
public class CreateRingGroupRequest
{
    [DataMember(Order = 1)]
    [Required]
    public string PbxTenantId { get; set; } = string.Empty;

    [DataMember(Order = 2)]
    public string? TenantCode { get; set; } // Keycloak realm name

    [DataMember(Order = 3)]
    [Required]
    public RingGroupDto RingGroup { get; set; } = new();

    /// <summary>
    /// Null creates the group with no members.
    /// </summary>
    [DataMember(Order = 4)]
    public List<RingGroupMemberInputDto>? RingGroupMembers { get; set; }
}

/// <summary>
/// Mirrors UpdateRingGroupResponse, with the members the group was created with.
/// </summary>
[DataContract]
public class CreateRingGroupResponse
{
    [DataMember(Order = 1)]
    public RingGroupDto? RingGroup { get; set; }

    [DataMember(Order = 2)]
    public bool Success { get; set; }

    [DataMember(Order = 3)]
    public List<RingGroupMemberDto> Members { get; set; } = new();
}
