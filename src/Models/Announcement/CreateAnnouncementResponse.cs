/*
 * Result of creating an announcement: the new announcement id, the tenant, type, name and tenant
 * code echoed back, a creation time and a success flag.
 */
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace cyvitix.telephony.contract.Models.Announcement;

[DataContract]
public class CreateAnnouncementResponse
{
    /// <summary>
    /// Not marked required, unlike the tenant id below, and it defaults to empty.
    /// </summary>
    [DataMember(Order = 1)]
    public string PbxAnnouncementId { get; set; } = string.Empty;

    [DataMember(Order = 2)]
    [Required]
    public string PbxTenantId { get; set; } = string.Empty;

    [DataMember(Order = 3)]
    public string AnnouncementType { get; set; } = string.Empty;

    [DataMember(Order = 4)]
    public string AnnouncementName { get; set; } = string.Empty;

    [DataMember(Order = 5)]
    public string? TenantCode { get; set; }

    [DataMember(Order = 6)]
    public DateTime CreatedAt { get; set; }

    [DataMember(Order = 7)]
    public bool Success { get; set; }
}
