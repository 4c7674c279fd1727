/*
 * Names the ring group to delete by ring group and tenant ids. Both default to empty strings and
 * are not marked Required; TenantCode may be null.
 */
using System.Runtime.Serialization;

namespace cyvitix.telephony.contract.Models.RingGroup;

[DataContract]
public class DeleteRingGroupRequest
{
    [DataMember(Order = 1)]
    public string PbxRingGroupId { get; set; } = string.Empty;

    [DataMember(Order = 2)]
    public string PbxTenantId { get; set; } = string.Empty;

    [DataMember(Order = 3)]
    public string? TenantCode { get; set; } // Keycloak realm name

}
