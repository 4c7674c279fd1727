/*
 * Identifies one ring group by ring group id and tenant id, both defaulting to empty strings.
 */
using System.Runtime.Serialization;

namespace cyvitix.telephony.contract.Models.RingGroup;

[DataContract]
public class GetRingGroupRequest
{
    [DataMember(Order = 1)]
    public string PbxRingGroupId { get; set; } = string.Empty;

    [DataMember(Order = 2)]
    public string PbxTenantId { get; set; } = string.Empty;
}
