/*
 * Describes one caller in a queue: its number, optional name, position, wait, priority, entry time
 * and node.
 */
using System.Runtime.Serialization;

namespace cyvitix.telephony.contract.Models.Queue;

[DataContract]
public class QueueCallerDto
{
    [DataMember(Order = 1)]
    public string CallerId { get; set; } = string.Empty;

    [DataMember(Order = 2)]
    public string CallerNumber { get; set; } = string.Empty;

    [DataMember(Order = 3)]
    public string? CallerName { get; set; }

    [DataMember(Order = 4)]
    public int Position { get; set; }

    [DataMember(Order = 5)]
    public int WaitTime { get; set; }

    [DataMember(Order = 6)]
    public int Priority { get; set; }

    /// <summary>
    /// EnteredAt is nullable while WaitTime is a plain int, so a caller can carry a wait figure
    /// with no entry time.
    /// </summary>
    [DataMember(Order = 7)]
    public DateTime? EnteredAt { get; set; }

    [DataMember(Order = 8)]
    public string? NodeId { get; set; }
}
