/*
 * Selects the members of one ring group by ring group id and tenant id; it has no paging fields.
 */
using System.Runtime.Serialization;

namespace cyvitix.telephony.contract.Models.RingGroupMember;

[DataContract]
public class ListRingGroupMembersRequest
{
    [DataMember(Order = 1)]
    public string PbxRingGroupId { get; set; } = string.Empty;

    [DataMember(Order = 2)]
    public string PbxTenantId { get; set; } = string.Empty;
}
