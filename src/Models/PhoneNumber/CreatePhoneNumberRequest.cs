/*
 * Describes a new phone number to create under a PBX tenant, with optional display details, an
 * enabled flag and a priority.
 */
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace cyvitix.telephony.contract.Models.PhoneNumber;

[DataContract]
public class CreatePhoneNumberRequest
{
    [DataMember(Order = 1)]
    [Required]
    public string PbxTenantId { get; set; } = string.Empty;

    [DataMember(Order = 2)]
    public string? TenantCode { get; set; }

    [DataMember(Order = 3)]
    [Required]
    public string PhoneNumber { get; set; } = string.Empty;

    [DataMember(Order = 4)]
    public string? Description { get; set; }

    [DataMember(Order = 5)]
    public string? CallerIdName { get; set; }

    /// <summary>
    /// An instance made with new has Enabled set to true and Priority set to 10, so a caller that
    /// sets neither asks for an enabled number at priority 10.
    /// </summary>
    [DataMember(Order = 6)]
    public bool Enabled { get; set; } = true;

    [DataMember(Order = 7)]
    public int Priority { get; set; } = 10;

    [DataMember(Order = 8)]
    public string? PhoneType { get; set; }
}
