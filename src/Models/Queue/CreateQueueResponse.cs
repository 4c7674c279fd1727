/*
 * Result of creating a queue: the new queue id and tenant id, an optional entry-flow id, the full
 * QueueDto and a Success flag. Queue starts as an empty QueueDto, so it is not null on a fresh
 * instance.
 */
using System.Runtime.Serialization;

namespace cyvitix.telephony.contract.Models.Queue;

[DataContract]
public class CreateQueueResponse
{
    [DataMember(Order = 1)]
    public string PbxQueueId { get; set; } = string.Empty;

    [DataMember(Order = 2)]
    public string PbxTenantId { get; set; } = string.Empty;

    [DataMember(Order = 3)]
    public string? PbxEntryFlowId { get; set; }

    [DataMember(Order = 4)]
    public QueueDto Queue { get; set; } = new();

    [DataMember(Order = 5)]
    public bool Success { get; set; }

    [DataMember(Order = 6)]
    public DateTime? CreatedAt { get; set; }
}
