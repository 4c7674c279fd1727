/*
 * Returns QueueCallerDto entries, plus a TotalCount that is stored separately rather than computed
 * from Callers.
 */
using System.Runtime.Serialization;

namespace cyvitix.telephony.contract.Models.Queue;

[DataContract]
public class ListQueueCallersResponse
{
    [DataMember(Order = 1)]
    public List<QueueCallerDto> Callers { get; set; } = new();

    [DataMember(Order = 2)]
    public int TotalCount { get; set; }
}
