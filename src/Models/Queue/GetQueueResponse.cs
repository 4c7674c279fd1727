/*
 * Wraps a single QueueDto, initialized empty so Queue is not null on construction.
 */
using System.Runtime.Serialization;

namespace cyvitix.telephony.contract.Models.Queue;

[DataContract]
public class GetQueueResponse
{
    [DataMember(Order = 1)]
    public QueueDto Queue { get; set; } = new();
}
