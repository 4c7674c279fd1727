/*
 * Asks for one tenant's extensions. TenantCode is Required, so its empty default fails validation.
 */
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace cyvitix.telephony.contract.Models.Presence;

[DataContract]
public class GetAvailableExtensionsRequest
{
    [DataMember(Order = 1)]
    [Required]
    public string TenantCode { get; set; } = string.Empty;
}
