/*
 * Asks to delete a tenant by its required ID; CascadeDelete is false unless the caller sets it.
 */
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using ProtoBuf;

namespace cyvitix.telephony.contract.Models.Tenant;

[DataContract]
public class DeleteTenantRequest
{
    [DataMember(Order = 1)]
    [Required]
    public string PbxTenantId { get; set; } = string.Empty;

    [DataMember(Order = 2)]
    public bool CascadeDelete { get; set; }
}
