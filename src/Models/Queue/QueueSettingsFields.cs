/*
 * Holds a queue's settings as a serializable data contract: strategy, timing values, announcement
 * ids and on/off flags, most of them nullable so each can be left unset. Only Name has a non-null
 * default.
 */
using System.Runtime.Serialization;

namespace cyvitix.telephony.contract.Models.Queue;

[DataContract]
public class QueueSettingsFields
{
    [DataMember(Order = 1)]
    public string Name { get; set; } = string.Empty;

    [DataMember(Order = 2)]
    public string? Description { get; set; }

    [DataMember(Order = 3)]
    public string? Strategy { get; set; }

    /// <summary>
    /// This and the announcement ids below are plain strings, so only ids travel with the queue,
    /// not the objects.
    /// </summary>
    [DataMember(Order = 4)]
    public string? MohClassId { get; set; }

    [DataMember(Order = 5)]
    public int? RingTimeout { get; set; }

    [DataMember(Order = 6)]
    public int? AgentRetry { get; set; }

    [DataMember(Order = 7)]
    public int? WrapupTime { get; set; }

    [DataMember(Order = 8)]
    public int? MaxWaitTime { get; set; }

    [DataMember(Order = 9)]
    public int? AnnounceFrequency { get; set; }

    [DataMember(Order = 10)]
    public string? JoinAnnouncementId { get; set; }

    [DataMember(Order = 11)]
    public string? PeriodicAnnouncementId { get; set; }

    [DataMember(Order = 12)]
    public string? AgentWhisperId { get; set; }

    /// <summary>
    /// The booleans take Orders 13 to 15, after the ids. A new member needs an unused Order above
    /// 15, or existing positions shift.
    /// </summary>
    [DataMember(Order = 13)]
    public bool? Enabled { get; set; }

    [DataMember(Order = 14)]
    public bool? AnnouncePosition { get; set; }

    [DataMember(Order = 15)]
    public bool? AnnounceHoldtime { get; set; }
}
