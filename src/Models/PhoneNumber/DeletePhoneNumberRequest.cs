/*
 * Asks to delete a tenant's phone number identified by its DID id, and both ids are Required.
 * ForceDelete defaults to false, so a caller must set it explicitly to request a forced delete.
 */
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace cyvitix.telephony.contract.Models.PhoneNumber;

[DataContract]
public class DeletePhoneNumberRequest
{
    [DataMember(Order = 1)]
    [Required]
    public string PbxDidId { get; set; } = string.Empty;

    [DataMember(Order = 2)]
    [Required]
    public string PbxTenantId { get; set; } = string.Empty;

    [DataMember(Order = 3)]
    public string TenantCode { get; set; } = null!;

    [DataMember(Order = 4)]
    public string PhoneNumber { get; set; } = null!;

    [DataMember(Order = 5)]
    public bool ForceDelete { get; set; } = false;
}
