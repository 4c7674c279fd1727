/*
 * Changes a tenant identified by a required ID; name, code, timezone and enabled are all nullable.
 */
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using ProtoBuf;

namespace cyvitix.telephony.contract.Models.Tenant;

[DataContract]
public class UpdateTenantRequest
{
    /// <summary>
    /// Required rejects the initial string.Empty, so an ID must be set before validation passes.
    /// </summary>
    [DataMember(Order = 1)]
    [Required]
    public string PbxTenantId { get; set; } = string.Empty;

    [DataMember(Order = 2)]
    public string? Name { get; set; }

    [DataMember(Order = 3)]
    public string? Code { get; set; }

    [DataMember(Order = 4)]
    public string? Timezone { get; set; }

    [DataMember(Order = 5)]
    public bool? Enabled { get; set; }
}
