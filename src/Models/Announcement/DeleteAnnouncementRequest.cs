/*
 * Identifies an announcement to delete by its id and tenant id, both marked required; the tenant
 * code is optional.
 */
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace cyvitix.telephony.contract.Models.Announcement;

[DataContract]
public class DeleteAnnouncementRequest
{
    [DataMember(Order = 1)]
    [Required]
    public string PbxAnnouncementId { get; set; } = string.Empty;

    [DataMember(Order = 2)]
    [Required]
    public string PbxTenantId { get; set; } = string.Empty;

    [DataMember(Order = 3)]
    public string? TenantCode { get; set; }
}
