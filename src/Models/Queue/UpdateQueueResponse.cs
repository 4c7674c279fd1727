/*
 * Returns the updated queue as a QueueDto, along with its ID and a Success flag that defaults to
 * false.
 */
using System.Runtime.Serialization;

namespace cyvitix.telephony.contract.Models.Queue;

[DataContract]
public class UpdateQueueResponse
{
    [DataMember(Order = 1)]
    public string PbxQueueId { get; set; } = string.Empty;

    [DataMember(Order = 2)]
    public QueueDto Queue { get; set; } = new();

    [DataMember(Order = 3)]
    public bool Success { get; set; }
}
