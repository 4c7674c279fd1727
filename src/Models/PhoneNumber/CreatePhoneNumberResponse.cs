/*
 * Reports the result of creating a phone number for a tenant, returning both a DID id and a caller
 * ID id alongside the number and the tenant. CreatedAt is a non-nullable DateTime, so it holds
 * DateTime.MinValue if never set. Success defaults to false.
 */
using System.Runtime.Serialization;

namespace cyvitix.telephony.contract.Models.PhoneNumber;

[DataContract]
public class CreatePhoneNumberResponse
{
    [DataMember(Order = 1)]
    public string PbxDidId { get; set; } = string.Empty;

    [DataMember(Order = 2)]
    public string PbxCallerIdId { get; set; } = string.Empty;

    [DataMember(Order = 3)]
    public string PbxTenantId { get; set; } = string.Empty;

    [DataMember(Order = 4)]
    public string PhoneNumber { get; set; } = string.Empty;

    [DataMember(Order = 5)]
    public string TenantCode { get; set; } = null!;

    [DataMember(Order = 6)]
    public DateTime CreatedAt { get; set; }

    [DataMember(Order = 7)]
    public bool Success { get; set; } = false;
}
