/*
 * Paged listing request for one tenant's announcements; constructed instances start at Page 1 and
 * PageSize 50, and neither value has a range check here.
 */
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace cyvitix.telephony.contract.Models.Announcement;

[DataContract]
public class GetAllAnnouncementsRequest
{
    [DataMember(Order = 1)]
    [Required]
    public string PbxTenantId { get; set; } = string.Empty;

    [DataMember(Order = 2)]
    public string? TenantCode { get; set; }

    [DataMember(Order = 3)]
    public int Page { get; set; } = 1;

    [DataMember(Order = 4)]
    public int PageSize { get; set; } = 50;
}
