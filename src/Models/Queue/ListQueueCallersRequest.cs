/*
 * Selects the queue whose callers are listed. PbxQueueId is Required, and PbxTenantId may stay
 * null.
 */
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace cyvitix.telephony.contract.Models.Queue;

[DataContract]
public class ListQueueCallersRequest
{
    [DataMember(Order = 1)]
    [Required]
    public string PbxQueueId { get; set; } = string.Empty;

    [DataMember(Order = 2)]
    public string? PbxTenantId { get; set; }
}
