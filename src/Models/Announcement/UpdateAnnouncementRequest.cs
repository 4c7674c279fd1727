/*
 * Partial update of an announcement addressed by its required id and tenant id.
 */
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace cyvitix.telephony.contract.Models.Announcement;

[DataContract]
public class UpdateAnnouncementRequest
{
    [DataMember(Order = 1)]
    [Required]
    public string PbxAnnouncementId { get; set; } = string.Empty;

    [DataMember(Order = 2)]
    [Required]
    public string PbxTenantId { get; set; } = string.Empty;

    [DataMember(Order = 3)]
    public string? TenantCode { get; set; }

    /// <summary>
    /// Name, Description and Enabled are nullable, so a caller can leave any of them out.
    /// </summary>
    [DataMember(Order = 4)]
    public string? Name { get; set; }

    [DataMember(Order = 5)]
    public string? Description { get; set; }

    [DataMember(Order = 6)]
    public bool? Enabled { get; set; }
}
