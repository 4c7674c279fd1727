/*
 * Carries the fields for creating a MOH class under a tenant. Only PbxTenantId is marked Required.
 * TenantCode, Description and Sort start as null even though their types are non-nullable, and
 * Name starts empty, so receivers must handle missing values.
 */
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace cyvitix.telephony.contract.Models.MohClass;

[DataContract]
public class CreateMohClassRequest
{
    [DataMember(Order = 1)]
    [Required]
    public string PbxTenantId { get; set; } = string.Empty;

    [DataMember(Order = 2)]
    public string TenantCode { get; set; } = null!;

    [DataMember(Order = 3)]
    public string Name { get; set; } = string.Empty;

    [DataMember(Order = 4)]
    public string Description { get; set; } = null!;

    [DataMember(Order = 5)]
    public string Sort { get; set; } = null!;

    [DataMember(Order = 6)]
    public bool? Enabled { get; set; } 
}
