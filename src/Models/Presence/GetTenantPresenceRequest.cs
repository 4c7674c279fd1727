/*
 * Names the tenant whose presence summary is wanted. The Required TenantCode rejects its empty
 * default.
 */
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace cyvitix.telephony.contract.Models.Presence;

[DataContract]
public class GetTenantPresenceRequest
{
    [DataMember(Order = 1)]
    [Required]
    public string TenantCode { get; set; } = string.Empty;
}
