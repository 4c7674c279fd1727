/*
 * Carries a whole queue update: the queue and tenant IDs, a name, many optional settings, and an
 * optional member list given as QueueMemberInputDto entries.
 */
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using cyvitix.telephony.contract.Models.QueueMember;

namespace cyvitix.telephony.contract.Models.Queue;

[DataContract]
public class UpdateQueueRequest
{
    /// <summary>
    /// Both identifiers are Required and default to empty strings, so validation rejects a request
    /// that is missing either one.
    /// </summary>
    [DataMember(Order = 1)]
    [Required]
    public string PbxQueueId { get; set; } = string.Empty;

    [DataMember(Order = 2)]
    [Required]
    public string PbxTenantId { get; set; } = string.Empty;

    [DataMember(Order = 3)]
    public string? TenantCode { get; set; }

    /// <summary>
    /// Name is non-nullable but not Required, so validation accepts it empty.
    /// </summary>
    [DataMember(Order = 4)]
    public string Name { get; set; } = string.Empty;

    [DataMember(Order = 5)]
    public string? Description { get; set; }

    [DataMember(Order = 6)]
    public string? Strategy { get; set; }

    [DataMember(Order = 7)]
    public string? MohClassId { get; set; }

    /// <summary>
    /// The int? and bool? settings can be null, which lets a receiver tell an omitted setting apart
    /// from an explicit 0 or false.
    /// </summary>
    [DataMember(Order = 8)]
    public int? RingTimeout { get; set; }

    [DataMember(Order = 9)]
    public int? AgentRetry { get; set; }

    [DataMember(Order = 10)]
    public int? WrapupTime { get; set; }

    [DataMember(Order = 11)]
    public int? MaxWaitTime { get; set; }

    [DataMember(Order = 12)]
    public int? AnnounceFrequency { get; set; }

    [DataMember(Order = 13)]
    public string? JoinAnnouncementId { get; set; }

    [DataMember(Order = 14)]
    public string? PeriodicAnnouncementId { get; set; }

    [DataMember(Order = 15)]
    public string? AgentWhisperId { get; set; }

    [DataMember(Order = 16)]
    public bool? Enabled { get; set; }

    [DataMember(Order = 17)]
    public bool? AnnouncePosition { get; set; }

    [DataMember(Order = 18)]
    public bool? AnnounceHoldtime { get; set; }

    [DataMember(Order = 19)]
    public bool? JoinEmpty { get; set; }

    [DataMember(Order = 20)]
    public bool? LeaveWhenEmpty { get; set; }

    [DataMember(Order = 21)]
    public bool? RingInUse { get; set; }

    [DataMember(Order = 22)]
    public int? ServiceLevel { get; set; }

    [DataMember(Order = 23)]
    public bool? CallbackEnabled { get; set; }

    [DataMember(Order = 24)]
    public int? CallbackPromptAfter { get; set; }

    [DataMember(Order = 25)]
    public int? CallbackMaxAttempts { get; set; }

    [DataMember(Order = 26)]
    public int? CallbackRetryInterval { get; set; }

    [DataMember(Order = 27)]
    public string? CallbackAnnouncementId { get; set; }

    /// <summary>
    /// Members is nullable, so null and an empty list are distinct values here.
    /// ReplaceQueueMembersRequest differs, because its list always starts empty.
    /// </summary>
    [DataMember(Order = 28)]
    public List<QueueMemberInputDto>? Members { get; set; }

    [DataMember(Order = 29)]
    public string? ShortCode { get; set; }
}
