/*
 * Groups agent and waiting counts, wait figures and the fields suffixed Today as plain integers.
 * GetQueueLiveResponse carries one instance.
 */
using System.Runtime.Serialization;

namespace cyvitix.telephony.contract.Models.Queue;

/// <summary>
/// Live operational stats for a single queue.
/// </summary>
[DataContract]
public class QueueLiveStatsDto
{
    /// <summary>
    /// Every counter is a non-nullable int, so a figure the sender never set reads as 0 and cannot
    /// be told apart from a real zero.
    /// </summary>
    [DataMember(Order = 1)]
    public int CallsWaiting { get; set; }

    [DataMember(Order = 2)]
    public int CallbacksWaiting { get; set; }

    [DataMember(Order = 3)]
    public int AgentsAvailable { get; set; }

    [DataMember(Order = 4)]
    public int AgentsTotal { get; set; }

    [DataMember(Order = 5)]
    public int AgentsInCall { get; set; }

    [DataMember(Order = 6)]
    public int AgentsPaused { get; set; }

    /// <summary>
    /// The three wait fields carry no unit in the contract, so sender and reader have to agree on
    /// one.
    /// </summary>
    [DataMember(Order = 7)]
    public int AvgWaitTime { get; set; }

    [DataMember(Order = 8)]
    public int LongestWait { get; set; }

    [DataMember(Order = 9)]
    public int EstimatedWait { get; set; }

    [DataMember(Order = 10)]
    public int CallsToday { get; set; }

    [DataMember(Order = 11)]
    public int AnsweredToday { get; set; }

    [DataMember(Order = 12)]
    public int AbandonedToday { get; set; }

    [DataMember(Order = 13)]
    public int CallbacksToday { get; set; }

    [DataMember(Order = 14)]
    public int SlaMetToday { get; set; }

    [DataMember(Order = 15)]
    public int TimedOutToday { get; set; }
}
