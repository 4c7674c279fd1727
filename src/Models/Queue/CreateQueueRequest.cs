/*
 * Carries the settings for a new queue in one tenant as a data contract, where each Order value
 * fixes that member's position in the serialized form, so renumbering changes what peers read.
 * Only PbxTenantId is marked Required. The many nullable members let a caller leave a setting
 * unset, which stays distinct from an explicit false or 0. The same setting groups reappear in
 * QueueDto, which the create response returns.
 */
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace cyvitix.telephony.contract.Models.Queue;

[DataContract]
public class CreateQueueRequest
{
    /// <summary>
    /// Required on a string rejects null, empty and whitespace by default, so leaving the
    /// string.Empty initializer in place fails validation wherever the attribute is checked.
    /// </summary>
    [DataMember(Order = 1)]
    [Required]
    public string PbxTenantId { get; set; } = string.Empty;

    [DataMember(Order = 2)]
    public string? TenantCode { get; set; } // Keycloak realm name
    
    /// <summary>
    /// Name has no Required attribute, so a missing value arrives as the empty string rather than
    /// null.
    /// </summary>
    [DataMember(Order = 3)]
    public string Name { get; set; } = string.Empty;

    [DataMember(Order = 4)]
    public string? Description { get; set; }

    [DataMember(Order = 5)]
    public string? Strategy { get; set; }

    [DataMember(Order = 6)]
    public string? MohClassId { get; set; }

    // Timeout ve Retry
    [DataMember(Order = 7)]
    public int? RingTimeout { get; set; }

    [DataMember(Order = 8)]
    public int? AgentRetry { get; set; }

    [DataMember(Order = 9)]
    public int? WrapupTime { get; set; }

    [DataMember(Order = 10)]
    public int? MaxWaitTime { get; set; }

    // Anons
    [DataMember(Order = 11)]
    public int? AnnounceFrequency { get; set; }

    [DataMember(Order = 12)]
    public string? JoinAnnouncementId { get; set; }

    [DataMember(Order = 13)]
    public string? PeriodicAnnouncementId { get; set; }

    [DataMember(Order = 14)]
    public string? AgentWhisperId { get; set; }

    [DataMember(Order = 15)]
    public bool? Enabled { get; set; }

    [DataMember(Order = 16)]
    public bool? AnnouncePosition { get; set; }

    [DataMember(Order = 17)]
    public bool? AnnounceHoldtime { get; set; }

    /// <summary>
    /// Null here means no list was sent, which a handler can tell apart from an empty list.
    /// </summary>
    [DataMember(Order = 18)]
    public List<string>? MemberPbxUserIds { get; set; }

    // UAM Team Settings
    [DataMember(Order = 19)]
    public bool? JoinEmpty { get; set; }

    [DataMember(Order = 20)]
    public bool? LeaveWhenEmpty { get; set; }

    [DataMember(Order = 21)]
    public bool? RingInUse { get; set; }

    [DataMember(Order = 22)]
    public int? ServiceLevel { get; set; }

    // Callback Settings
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

    [DataMember(Order = 28)]
    public string? ShortCode { get; set; }

}
