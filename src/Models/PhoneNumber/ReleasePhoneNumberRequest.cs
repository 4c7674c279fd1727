/*
 * Asks to release a tenant's phone number, addressed by the number itself rather than by a DID id
 * as in the delete request. Both the number and the tenant id are Required.
 */
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace cyvitix.telephony.contract.Models.PhoneNumber;

[DataContract]
public class ReleasePhoneNumberRequest
{
    [DataMember(Order = 1)]
    [Required]
    public string PhoneNumber { get; set; } = string.Empty;

    [DataMember(Order = 2)]
    [Required]
    public string PbxTenantId { get; set; } = string.Empty;

    [DataMember(Order = 3)]
    public string TenantCode { get; set; } = null!;
}
