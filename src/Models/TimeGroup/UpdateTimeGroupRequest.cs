/*
 * Changes a time group. The request names the group and the tenant, both Required, and makes every
 * other member nullable; the response echoes both IDs with success, update time and message.
 */
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using ProtoBuf;

namespace cyvitix.telephony.contract.Models.TimeGroup;

[DataContract]
public class UpdateTimeGroupRequest
{
    [DataMember(Order = 1)]
    [Required]
    public string PbxTimeGroupId { get; set; } = string.Empty;

    [DataMember(Order = 2)]
    [Required]
    public string PbxTenantId { get; set; } = string.Empty;

    [DataMember(Order = 3)]
    public string? TenantCode { get; set; }

    [DataMember(Order = 4)]
    public string? Name { get; set; }

    [DataMember(Order = 5)]
    public string? Description { get; set; }

    [DataMember(Order = 6)]
    public bool? Enabled { get; set; }

    /// <summary>
    /// The lists are nullable here, whereas TimeGroupDto starts them as empty lists.
    /// </summary>
    [DataMember(Order = 7)]
    public List<DaySchedule>? DaySchedules { get; set; }

    [DataMember(Order = 8)]
    public List<TimeRule>? Rules { get; set; }
}

[DataContract]
public class UpdateTimeGroupResponse
{
    [DataMember(Order = 1)]
    public string PbxTimeGroupId { get; set; } = string.Empty;

    [DataMember(Order = 2)]
    public string PbxTenantId { get; set; } = string.Empty;

    [DataMember(Order = 3)]
    public bool Success { get; set; }

    /// <summary>
    /// UpdatedAt is a non-nullable DateTime, so an unset value reads as DateTime.MinValue.
    /// </summary>
    [DataMember(Order = 4)]
    public DateTime UpdatedAt { get; set; }

    [DataMember(Order = 5)]
    public string? Message { get; set; }
}
