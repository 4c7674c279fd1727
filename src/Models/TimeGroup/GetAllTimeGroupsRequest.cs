/*
 * Defines a paged time group listing for one tenant. The request names the tenant and the page.
 * The response returns TimeGroupDto items with the total and the paging values, and each item
 * carries its rules and day schedules.
 */
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using ProtoBuf;

namespace cyvitix.telephony.contract.Models.TimeGroup;

[DataContract]
public class GetAllTimeGroupsRequest
{
    [DataMember(Order = 1)]
    [Required]
    public string PbxTenantId { get; set; } = string.Empty;

    [DataMember(Order = 2)]
    public string? TenantCode { get; set; }

    /// <summary>
    /// Page 1 and 50 per page are only the constructor values; the type sets no bounds, so zero or
    /// negative values are carried as given.
    /// </summary>
    [DataMember(Order = 3)]
    public int Page { get; set; } = 1;

    [DataMember(Order = 4)]
    public int PageSize { get; set; } = 50;
}

[DataContract]
public class GetAllTimeGroupsResponse
{
    [DataMember(Order = 1)]
    public List<TimeGroupDto> TimeGroups { get; set; } = new();

    [DataMember(Order = 2)]
    public int Total { get; set; }

    [DataMember(Order = 3)]
    public int Page { get; set; }

    [DataMember(Order = 4)]
    public int PageSize { get; set; }
}

[DataContract]
public class TimeGroupDto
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
    public string? Timezone { get; set; }

    /// <summary>
    /// Rules and DaySchedules start as empty lists, so a new item has none rather than null;
    /// GetTimeGroupResponse makes the same lists nullable.
    /// </summary>
    [DataMember(Order = 6)]
    public List<TimeRule> Rules { get; set; } = new();

    [DataMember(Order = 7)]
    public List<DaySchedule> DaySchedules { get; set; } = new();

    [DataMember(Order = 8)]
    public bool Enabled { get; set; }

    [DataMember(Order = 9)]
    public string? CreatedAt { get; set; }

    [DataMember(Order = 10)]
    public string? UpdatedAt { get; set; }
}
