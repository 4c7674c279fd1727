/*
 * Identifies one queue by its queue id and tenant id; both default to empty strings rather than
 * null.
 */
using System.Runtime.Serialization;

namespace cyvitix.telephony.contract.Models.Queue;

[DataContract]
public class GetQueueRequest
{
    [DataMember(Order = 1)]
    public string PbxQueueId { get; set; } = string.Empty;

    [DataMember(Order = 2)]
    public string PbxTenantId { get; set; } = string.Empty;
}
