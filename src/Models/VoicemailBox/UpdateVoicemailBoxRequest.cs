using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using System.Text.Json.Serialization;

namespace cyvitix.telephony.contract.Models.VoicemailBox;

/// <summary>
/// Request to update a voicemail box in PBX (partial update)
/// </summary>
[DataContract]
public class UpdateVoicemailBoxRequest
{
    /// <summary>
    /// Voicemail box ID
    /// </summary>
    [DataMember(Order = 1)]
    [Required]
    public string VoicemailBoxId { get; set; } = string.Empty;

    /// <summary>
    /// Tenant identifier
    /// </summary>
    [DataMember(Order = 2)]
    public string? TenantCode { get; set; }

    /// <summary>
    /// Required like VoicemailBoxId; all other fields are optional for a partial update.
    /// </summary>
    [DataMember(Order = 3)]
    [Required]
    public string PbxTenantId { get; set; } = string.Empty;

    /// <summary>
    /// Mailbox name
    /// </summary>
    [DataMember(Order = 4)]
    public string? Name { get; set; }

    /// <summary>
    /// Mailbox number
    /// </summary>
    [DataMember(Order = 5)]
    public string? MailboxNumber { get; set; }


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
    /// Whether the mailbox is enabled
    /// </summary>
    [DataMember(Order = 8)]
    public bool? Enabled { get; set; }

    /// <summary>
    /// Null leaves the greeting unchanged, as with the other nullable fields of this partial
    /// update.
    /// </summary>
    [DataMember(Order = 9)]
    public string? GreetingAnnouncementId { get; set; }

    /// <summary>
    /// Busy greeting announcement ID
    /// </summary>
    [DataMember(Order = 10)]
    public string? BusyGreetingAnnouncementId { get; set; }

    /// <summary>
    /// Email addresses for message forwarding
    /// </summary>
    [DataMember(Order = 11)]
    public List<string>? ForwardEmails { get; set; }
}

/// <summary>
/// Response from updating a voicemail box
/// </summary>
[DataContract]
public class UpdateVoicemailBoxResponse
{
    /// <summary>
    /// Updated voicemail box ID
    /// </summary>
    [DataMember(Order = 1)]
    public string VoicemailBoxId { get; set; } = string.Empty;

    /// <summary>
    /// Whether the operation was successful
    /// </summary>
    [DataMember(Order = 2)]
    public bool Success { get; set; }

    /// <summary>
    /// Update timestamp
    /// </summary>
    [DataMember(Order = 3)]
    public DateTime UpdatedAt { get; set; }
}
