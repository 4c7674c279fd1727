/*
 * Fetches one time group. The request identifies it by group ID and tenant ID, both Required, and
 * the response returns its name, type, rules, day schedules, timestamps and a success flag.
 */
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using ProtoBuf;
using cyvitix.telephony.contract.Enums;

namespace cyvitix.telephony.contract.Models.TimeGroup;

[DataContract]
public class GetTimeGroupRequest
{
    [DataMember(Order = 1)]
    [Required]
    public string PbxTimeGroupId { get; set; } = string.Empty;

    [DataMember(Order = 2)]
    [Required]
    public string PbxTenantId { get; set; } = string.Empty;

    [DataMember(Order = 3)]
    public string? TenantCode { get; set; }
}

[DataContract]
public class GetTimeGroupResponse
{
    [DataMember(Order = 1)]
    public string PbxTimeGroupId { get; set; } = string.Empty;

    [DataMember(Order = 2)]
    public string PbxTenantId { get; set; } = string.Empty;

    [DataMember(Order = 3)]
    public string Name { get; set; } = string.Empty;

    [DataMember(Order = 4)]
    public string? Description { get; set; }

    [DataMember(Order = 5)]
    public string? TenantCode { get; set; }

    /// <summary>
    /// TimeGroupType is a nullable enum, so a response can leave the type unset.
    /// </summary>
    [DataMember(Order = 6)]
    public TimeGroupType? TimeGroupType { get; set; }

    [DataMember(Order = 7)]
    public bool Enabled { get; set; }

    /// <summary>
    /// Rules and DaySchedules are nullable here, unlike TimeGroupDto where they start empty, so a
    /// reader must handle null.
    /// </summary>
    [DataMember(Order = 8)]
    public List<TimeRule>? Rules { get; set; }

    [DataMember(Order = 9)]
    public List<DaySchedule>? DaySchedules { get; set; }

    /// <summary>
    /// Timestamps are DateTime? here, while the listing's TimeGroupDto carries them as strings.
    /// </summary>
    [DataMember(Order = 10)]
    public DateTime? CreatedAt { get; set; }

    [DataMember(Order = 11)]
    public DateTime? UpdatedAt { get; set; }

    [DataMember(Order = 12)]
    public bool Success { get; set; }
}
