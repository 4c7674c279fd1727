/*
 * Represents one message of a live stream: a Kind plus optional snapshot, reason and message
 * fields. Readers therefore check Kind and test each optional field for null before use.
 */
using System.Runtime.Serialization;

namespace cyvitix.telephony.contract.Models.Queue;

[DataContract]
public class LiveStreamEvent
{
    [DataMember(Order = 1)]
    public LiveStreamEventKind Kind { get; set; }

    [DataMember(Order = 2)]
    public LiveSnapshotDto? Snapshot { get; set; }

    [DataMember(Order = 3)]
    public string? ByeReason { get; set; }

    [DataMember(Order = 4)]
    public string? Message { get; set; }

    [DataMember(Order = 5)]
    public DateTime ReceivedAt { get; set; }
}
