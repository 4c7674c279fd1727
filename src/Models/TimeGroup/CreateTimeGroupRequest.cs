using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using System.Text.Json.Serialization;

namespace cyvitix.telephony.contract.Models.TimeGroup;

/// <summary>
/// Request to create a time group in PBX
/// </summary>
[DataContract]
public class CreateTimeGroupRequest
{
    /// <summary>
    /// Tenant identifier
    /// </summary>
    [DataMember(Order = 1)]
    [Required]
    public string PbxTenantId { get; set; } = string.Empty;

    /// <summary>
    /// Short code
    /// </summary>
    [DataMember(Order = 2)]
    public string? TenantCode { get; set; }

    /// <summary>
    /// Time group name
    /// </summary>
    [DataMember(Order = 3)]
    [Required]
    public string Name { get; set; } = string.Empty;

    /// <summary>
    /// Description
    /// </summary>
    [DataMember(Order = 4)]
    public string? Description { get; set; }

    /// <summary>
    /// Time group type ("day_time_of_day" or "weekdays")
    /// </summary>
    [DataMember(Order = 5)]
    public string? TimeGroupType { get; set; }

    /// <summary>
    /// Whether the time group is enabled
    /// </summary>
    [DataMember(Order = 6)]
    public bool Enabled { get; set; } = true;

    /// <summary>
    /// Day schedules for "day_time_of_day" type
    /// </summary>
    [DataMember(Order = 7)]
    public List<DaySchedule>? DaySchedules { get; set; }

    /// <summary>
    /// Time rules for "weekdays" type
    /// </summary>
    [DataMember(Order = 8)]
    public List<TimeRule>? Rules { get; set; }
}

/// <summary>
/// Response from creating a time group
/// </summary>
[DataContract]
public class CreateTimeGroupResponse
{
    /// <summary>
    /// Created time group ID
    /// </summary>
    [DataMember(Order = 1)]
    public string PbxTimeGroupId { get; set; } = string.Empty;

    /// <summary>
    /// Tenant identifier
    /// </summary>
    [DataMember(Order = 2)]
    public string PbxTenantId { get; set; } = string.Empty;

    /// <summary>
    /// Time group name
    /// </summary>
    [DataMember(Order = 3)]
    public string Name { get; set; } = string.Empty;

    /// <summary>
    /// Time group type
    /// </summary>
    [DataMember(Order = 4)]
    public string? TimeGroupType { get; set; }

    /// <summary>
    /// Tenant code
    /// </summary>
    [DataMember(Order = 5)]
    public string? TenantCode { get; set; }

    /// <summary>
    /// Creation timestamp
    /// </summary>
    [DataMember(Order = 6)]
    public DateTime CreatedAt { get; set; }

    /// <summary>
    /// Whether the operation was successful
    /// </summary>
    [DataMember(Order = 7)]
    public bool Success { get; set; }
}

/// <summary>
/// Day schedule interval for day-following-day time groups
/// </summary>
[DataContract]
public class DaySchedule
{
    /// <summary>
    /// Day name (e.g., "monday", "tuesday")
    /// </summary>
    [DataMember(Order = 1)]
    public string Day { get; set; } = string.Empty;

    /// <summary>
    /// Whether day is enabled
    /// </summary>
    [DataMember(Order = 2)]
    public bool Enabled { get; set; }

    /// <summary>
    /// Start time in HH:mm format (e.g., "09:00")
    /// </summary>
    [DataMember(Order = 3)]
    public string? TimeStart { get; set; }

    /// <summary>
    /// End time in HH:mm format (e.g., "17:00")
    /// </summary>
    [DataMember(Order = 4)]
    public string? TimeEnd { get; set; }
}
