/*
 * Carries changes to an existing MOH class, keyed by class id and tenant id. Both are marked
 * Required, so empty or whitespace-only ids fail validation. The other members mirror the create
 * request, and Enabled is nullable, so null stays distinct from an explicit true or false.
 */
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace cyvitix.telephony.contract.Models.MohClass;

[DataContract]
public class UpdateMohClassRequest
{
    [DataMember(Order = 1)]
    [Required]
    public string PbxMohClassId { get; set; } = string.Empty;

    [DataMember(Order = 2)]
    [Required]
    public string PbxTenantId { get; set; } = string.Empty;

    [DataMember(Order = 3)]
    public string TenantCode { get; set; } = null!;

    [DataMember(Order = 4)]
    public string Name { get; set; } = string.Empty;

    [DataMember(Order = 5)]
    public string Description { get; set; } = null!;

    [DataMember(Order = 6)]
    public string Sort { get; set; } = null!;

    [DataMember(Order = 7)]
    public bool? Enabled { get; set; } 
}
