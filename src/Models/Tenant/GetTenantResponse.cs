/*
 * Describes one tenant, the shape that GetAllTenantsResponse also lists.
 */
using System.Runtime.Serialization;
using ProtoBuf;

namespace cyvitix.telephony.contract.Models.Tenant;

[DataContract]
public class GetTenantResponse
{
    [DataMember(Order = 1)]
    public string PbxTenantId { get; set; } = string.Empty;

    [DataMember(Order = 2)]
    public string Code { get; set; } = string.Empty;

    [DataMember(Order = 3)]
    public string Name { get; set; } = string.Empty;

    [DataMember(Order = 4)]
    public string? Timezone { get; set; }

    [DataMember(Order = 5)]
    public bool Enabled { get; set; }

    /// <summary>
    /// CreatedAt and UpdatedAt are strings here, whereas CreateTenantResponse uses DateTime?, so
    /// their format depends on whoever fills them.
    /// </summary>
    [DataMember(Order = 6)]
    public string? CreatedAt { get; set; }

    [DataMember(Order = 7)]
    public string? UpdatedAt { get; set; }
}
