/*
 * Looks up a tenant by ID with an optional code; Required still rejects null or empty even though
 * the property is nullable.
 */
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using ProtoBuf;

namespace cyvitix.telephony.contract.Models.Tenant;

[DataContract]
public class GetTenantRequest
{
    [DataMember(Order = 1)]
    [Required]
    public string? PbxTenantId { get; set; }

    [DataMember(Order = 2)]
    public string? Code { get; set; }
}
