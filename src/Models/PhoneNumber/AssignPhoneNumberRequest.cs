/*
 * Carries what is needed to assign a phone number within a PBX tenant as a serializable contract.
 * The DataMember Order values fix each member's position in that contract, so renumbering one
 * changes what existing peers read.
 */
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace cyvitix.telephony.contract.Models.PhoneNumber;

[DataContract]
public class AssignPhoneNumberRequest
{
    [DataMember(Order = 1)]
    [Required]
    public string PhoneNumber { get; set; } = string.Empty;

    [DataMember(Order = 2)]
    [Required]
    public string PbxTenantId { get; set; } = string.Empty;

    [DataMember(Order = 3)]
    public string? TenantCode { get; set; }

    /// <summary>
    /// UsedById has no Required, unlike UsedByType, so validation accepts it empty.
    /// </summary>
    [DataMember(Order = 4)]
    public string UsedById { get; set; } = string.Empty;

    [DataMember(Order = 5)]
    [Required]
    public string UsedByType { get; set; } = string.Empty;

    [DataMember(Order = 6)]
    public string? PbxUserId { get; set; }

    [DataMember(Order = 7)]
    public string? ExtensionId { get; set; }

    [DataMember(Order = 8)]
    public string? PbxFlowId { get; set; }

    [DataMember(Order = 9)]
    public string? AllocationType { get; set; }

    [DataMember(Order = 10)]
    public string? PbxDidId { get; set; }

    [DataMember(Order = 11)]
    public string? PbxCallerIdId { get; set; }
}
