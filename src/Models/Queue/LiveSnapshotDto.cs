/*
 * Describes live queue and agent state as one serializable tree: LiveSnapshotDto holds tenant,
 * time and day context, a Totals block, per-queue entries and per-agent entries. LiveCountersDto
 * serves both as the snapshot-wide Totals and as each LiveQueueDto's Counters, so the same fields
 * mean tenant-wide or per-queue figures depending on where they sit. Per-queue callers are
 * optional, while the other lists and counter blocks start as empty instances, so they are not
 * null after construction.
 */
using System.Runtime.Serialization;

namespace cyvitix.telephony.contract.Models.Queue;

// Point-in-time snapshot of queue + agent live state for a tenant (or a subset
// of queues).
[DataContract]
public class LiveSnapshotDto
{
    [DataMember(Order = 1)]
    public string TenantId { get; set; } = string.Empty;

    [DataMember(Order = 2)]
    public DateTime? GeneratedAt { get; set; }

    /// <summary>
    /// Day is given in this zone, so near midnight it can differ from the date of GeneratedAt read
    /// in another zone.
    /// </summary>
    [DataMember(Order = 3)]
    public string? Timezone { get; set; }

    // "yyyy-MM-dd" in the snapshot timezone
    [DataMember(Order = 4)]
    public string? Day { get; set; }

    [DataMember(Order = 5)]
    public LiveCountersDto Totals { get; set; } = new();

    [DataMember(Order = 6)]
    public List<LiveQueueDto> Queues { get; set; } = new();

    [DataMember(Order = 7)]
    public List<LiveAgentDto> Agents { get; set; } = new();
}

/// <summary>
/// All counters are non-nullable ints, so a count that was never filled reads 0 and cannot be told
/// apart from a real zero.
/// </summary>
[DataContract]
public class LiveCountersDto
{
    // Global
    [DataMember(Order = 1)]
    public int CallsWaiting { get; set; }
    [DataMember(Order = 2)]
    public int CallbacksWaiting { get; set; }
    [DataMember(Order = 3)]
    public int LongestWaitNow { get; set; }

    // Today's daily range
    [DataMember(Order = 4)]
    public int LongestWait { get; set; }
    [DataMember(Order = 5)]
    public int AvgWaitTime { get; set; }
    [DataMember(Order = 6)]
    public int CallsToday { get; set; }
    [DataMember(Order = 7)]
    public int AnsweredToday { get; set; }
    [DataMember(Order = 8)]
    public int AbandonedToday { get; set; }
    [DataMember(Order = 9)]
    public int TimedOutToday { get; set; }
    [DataMember(Order = 10)]
    public int SlaMetToday { get; set; }

    // Agent state buckets
    [DataMember(Order = 11)]
    public int AgentsTotal { get; set; }
    [DataMember(Order = 12)]
    public int AgentsAvailable { get; set; }
    [DataMember(Order = 13)]
    public int AgentsInCall { get; set; }
    [DataMember(Order = 14)]
    public int AgentsRinging { get; set; }
    [DataMember(Order = 15)]
    public int AgentsWrapUp { get; set; }
    [DataMember(Order = 16)]
    public int AgentsPaused { get; set; }
    [DataMember(Order = 17)]
    public int AgentsOffline { get; set; }
}

[DataContract]
public class LiveQueueDto
{
    [DataMember(Order = 1)]
    public string QueueId { get; set; } = string.Empty;

    [DataMember(Order = 2)]
    public string Name { get; set; } = string.Empty;

    [DataMember(Order = 3)]
    public int ServiceLevel { get; set; }

    [DataMember(Order = 4)]
    public LiveCountersDto Counters { get; set; } = new();

    /// <summary>
    /// This list is nullable, unlike the other lists here, so "not included" can be kept apart from
    /// a queue with no callers.
    /// </summary>
    [DataMember(Order = 5)]
    public List<LiveCallerDto>? Callers { get; set; }
}

[DataContract]
public class LiveCallerDto
{
    // 1 = first in line.
    [DataMember(Order = 1)]
    public int Position { get; set; }

    [DataMember(Order = 2)]
    public int WaitSeconds { get; set; }
}

[DataContract]
public class LiveAgentDto
{
    [DataMember(Order = 1)]
    public string Extension { get; set; } = string.Empty;

    [DataMember(Order = 2)]
    public string Name { get; set; } = string.Empty;

    /// <summary>
    /// State is plain text, not an enum, so this type does not limit which values appear.
    /// </summary>
    [DataMember(Order = 3)]
    public string State { get; set; } = string.Empty;

    // Seconds since the agent entered the current state. null if unknown.
    [DataMember(Order = 4)]
    public int? SinceSeconds { get; set; }

    [DataMember(Order = 5)]
    public List<string> Queues { get; set; } = new();

    /// <summary>
    /// Kept apart from Queues, so pause state can be given per queue rather than for the agent as a
    /// whole.
    /// </summary>
    [DataMember(Order = 6)]
    public List<string> PausedQueues { get; set; } = new();

    [DataMember(Order = 7)]
    public string? PauseReason { get; set; }

    [DataMember(Order = 8)]
    public int CallsToday { get; set; }
}
