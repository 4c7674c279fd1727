/*
 * Identifies one extension within a tenant for a presence lookup. Both fields are Required and
 * default to empty strings, so both must be supplied.
 */
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace cyvitix.telephony.contract.Models.Presence;

[DataContract]
public class GetExtensionPresenceRequest
{
    [DataMember(Order = 1)]
    [Required]
    public string TenantCode { get; set; } = string.Empty;

    [DataMember(Order = 2)]
    [Required]
    public string Extension { get; set; } = string.Empty;
}
