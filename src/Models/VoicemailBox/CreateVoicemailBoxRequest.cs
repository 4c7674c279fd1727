using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using System.Text.Json.Serialization;

namespace cyvitix.telephony.contract.Models.VoicemailBox;

/// <summary>
/// Request to create a voicemail box in PBX
/// </summary>
[DataContract]
public class CreateVoicemailBoxRequest
{
    /// <summary>
    /// Tenant identifier
    /// </summary>
    [DataMember(Order = 1)]
    [Required]
    public string PbxTenantId { get; set; } = string.Empty;

    /// <summary>
    /// Short code
    /// </summary>
    [DataMember(Order = 2)]
    public string? TenantCode { get; set; }

    /// <summary>
    /// Mailbox number
    /// </summary>
    [DataMember(Order = 3)]
    [Required]
    public string MailboxNumber { get; set; } = string.Empty;

    /// <summary>
    /// Mailbox name
    /// </summary>
    [DataMember(Order = 4)]
    [Required]
    public string Name { get; set; } = string.Empty;

    /// <summary>
    /// Associated extension ID
    /// </summary>
    [DataMember(Order = 5)]
    public string? ExtensionId { get; set; }

    /// <summary>
    /// Maximum message length in seconds
    /// </summary>
    [DataMember(Order = 6)]
    public int? MaxMessageLength { get; set; }

    /// <summary>
    /// Maximum number of messages
    /// </summary>
    [DataMember(Order = 7)]
    public int? MaxMessages { get; set; }

    /// <summary>
    /// Minimum message length in seconds
    /// </summary>
    [DataMember(Order = 8)]
    public int? MinMessageLength { get; set; }

    /// <summary>
    /// Whether the mailbox is enabled
    /// </summary>
    [DataMember(Order = 9)]
    public bool Enabled { get; set; } = true;

    /// <summary>
    /// Voicemail greeting announcement ID
    /// </summary>
    [DataMember(Order = 10)]
    public string? GreetingAnnouncementId { get; set; }

    /// <summary>
    /// Email addresses for message forwarding
    /// </summary>
    [DataMember(Order = 11)]
    public List<string> ForwardEmails { get; set; } = new();
}

/// <summary>
/// Response from creating a voicemail box
/// </summary>
[DataContract]
public class CreateVoicemailBoxResponse
{
    /// <summary>
    /// Created voicemail box ID
    /// </summary>
    [DataMember(Order = 1)]
    public string VoicemailBoxId { get; set; } = string.Empty;

    /// <summary>
    /// Tenant identifier
    /// </summary>
    [DataMember(Order = 2)]
    public string PbxTenantId { get; set; } = string.Empty;

    /// <summary>
    /// Mailbox number
    /// </summary>
    [DataMember(Order = 3)]
    public string MailboxNumber { get; set; } = string.Empty;

    /// <summary>
    /// Mailbox name
    /// </summary>
    [DataMember(Order = 4)]
    public string Name { get; set; } = string.Empty;

    /// <summary>
    /// Associated extension ID
    /// </summary>
    [DataMember(Order = 5)]
    public string? ExtensionId { get; set; }

    /// <summary>
    /// Whether the operation was successful
    /// </summary>
    [DataMember(Order = 6)]
    public bool Success { get; set; }

    /// <summary>
    /// Creation timestamp
    /// </summary>
    [DataMember(Order = 7)]
    public DateTime CreatedAt { get; set; }
}
