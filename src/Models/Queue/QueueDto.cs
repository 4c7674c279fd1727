/*
 * Full description of one queue as returned by the get, list and create responses: ids, ring and
 * retry timing, announcements, counts, timestamps, team and callback settings. Every member except
 * PbxQueueId is nullable, so a missing value stays distinct from false or zero. The Order numbers
 * differ from CreateQueueRequest; for example, Strategy is 6 here and 5 there. Mapping between the
 * two must therefore go by name, not by Order.
 */
using System.Runtime.Serialization;

namespace cyvitix.telephony.contract.Models.Queue;

[DataContract]
public class QueueDto
{
    /// <summary>
    /// The only non-nullable member; it defaults to string.Empty rather than null when unset.
    /// </summary>
    [DataMember(Order = 1)]
    public string PbxQueueId { get; set; } = string.Empty;

    [DataMember(Order = 2)]
    public string? PbxTenantId { get; set; }

    [DataMember(Order = 3)]
    public string? Name { get; set; }

    [DataMember(Order = 4)]
    public string? Description { get; set; }

    [DataMember(Order = 5)]
    public string? Extension { get; set; }

    [DataMember(Order = 6)]
    public string? Strategy { get; set; }

    [DataMember(Order = 7)]
    public int? RingTimeout { get; set; }

    [DataMember(Order = 8)]
    public int? AgentRetry { get; set; }

    [DataMember(Order = 9)]
    public int? WrapupTime { get; set; }

    [DataMember(Order = 10)]
    public int? MaxWaitTime { get; set; }

    [DataMember(Order = 11)]
    public int? AnnounceFrequency { get; set; }

    [DataMember(Order = 12)]
    public bool? AnnouncePosition { get; set; }

    [DataMember(Order = 13)]
    public bool? AnnounceHoldtime { get; set; }

    [DataMember(Order = 14)]
    public string? MohClassId { get; set; }

    [DataMember(Order = 15)]
    public string? JoinAnnouncementId { get; set; }

    [DataMember(Order = 16)]
    public string? PeriodicAnnouncementId { get; set; }

    [DataMember(Order = 17)]
    public string? AgentWhisperId { get; set; }

    [DataMember(Order = 18)]
    public int? MaxAgents { get; set; }

    /// <summary>
    /// The create request takes member ids, but this type reports only a count, not the ids
    /// themselves.
    /// </summary>
    [DataMember(Order = 19)]
    public int? MembersCount { get; set; }

    [DataMember(Order = 20)]
    public bool? Enabled { get; set; }

    /// <summary>
    /// CreatedAt and UpdatedAt are DateTime values without an offset, so this type does not fix
    /// whether they are UTC or local.
    /// </summary>
    [DataMember(Order = 21)]
    public DateTime? CreatedAt { get; set; }

    [DataMember(Order = 22)]
    public DateTime? UpdatedAt { get; set; }

    [DataMember(Order = 23)]
    public string? UamTeamId { get; set; }

    // Populated only when the caller asked for stats (IncludeStats=true).
    [DataMember(Order = 24)]
    public QueueLiveStatsDto? LiveStats { get; set; }

    // UAM Team Settings
    [DataMember(Order = 25)]
    public bool? JoinEmpty { get; set; }

    [DataMember(Order = 26)]
    public bool? LeaveWhenEmpty { get; set; }

    [DataMember(Order = 27)]
    public bool? RingInUse { get; set; }

    [DataMember(Order = 28)]
    public int? ServiceLevel { get; set; }

    // Callback Settings
    [DataMember(Order = 29)]
    public bool? CallbackEnabled { get; set; }

    [DataMember(Order = 30)]
    public int? CallbackPromptAfter { get; set; }

    [DataMember(Order = 31)]
    public int? CallbackMaxAttempts { get; set; }

    [DataMember(Order = 32)]
    public int? CallbackRetryInterval { get; set; }

    [DataMember(Order = 33)]
    public string? CallbackAnnouncementId { get; set; }

    [DataMember(Order = 34)]
    public string? ShortCode { get; set; }
}
