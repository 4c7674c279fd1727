/*
 * Wraps one queue's QueueLiveStatsDto, which is initialised so that LiveStats starts non-null.
 */
using System.Runtime.Serialization;

namespace cyvitix.telephony.contract.Models.Queue;

[DataContract]
public class GetQueueLiveResponse
{
    [DataMember(Order = 1)]
    public QueueLiveStatsDto LiveStats { get; set; } = new();
}
