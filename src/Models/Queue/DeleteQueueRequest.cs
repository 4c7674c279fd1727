/*
 * Names the queue to delete by queue and tenant ids. Both default to empty strings and carry no
 * Required attribute, while TenantCode may be null.
 */
using System.Runtime.Serialization;

namespace cyvitix.telephony.contract.Models.Queue;

[DataContract]
public class DeleteQueueRequest
{
    [DataMember(Order = 1)]
    public string PbxQueueId { get; set; } = string.Empty;

    [DataMember(Order = 2)]
    public string PbxTenantId { get; set; } = string.Empty;

    [DataMember(Order = 3)]
    public string? TenantCode { get; set; } // Keycloak realm name

}
