using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using System.Text.Json.Serialization;

namespace cyvitix.telephony.contract.Models.VoicemailBox;

/// <summary>
/// Request to get a specific voicemail box
/// </summary>
[DataContract]
public class GetVoicemailBoxRequest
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
    /// Required together with VoicemailBoxId; TenantCode is only an optional extra.
    /// </summary>
    [DataMember(Order = 3)]
    [Required]
    public string PbxTenantId { get; set; } = string.Empty;
}

/// <summary>
/// Response containing voicemail box information
/// </summary>
[DataContract]
public class GetVoicemailBoxResponse
{
    /// <summary>
    /// Voicemail box ID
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
    /// Associated user ID
    /// </summary>
    [DataMember(Order = 6)]
    public string? UserId { get; set; }
    
    /// <summary>
    /// Unlike the create request, this has no default of true, so an unset value reads as false.
    /// </summary>
    [DataMember(Order = 7)]
    public bool Enabled { get; set; }

    /// <summary>
    /// Creation timestamp
    /// </summary>
    [DataMember(Order = 8)]
    public DateTime CreatedAt { get; set; }

    /// <summary>
    /// Last update timestamp
    /// </summary>
    [DataMember(Order = 9)]
    public DateTime? UpdatedAt { get; set; }

    /// <summary>
    /// Email addresses for message forwarding
    /// </summary>
    [DataMember(Order = 10)]
    public List<string> ForwardEmails { get; set; } = new();

    /// <summary>
    /// Defaults to false when the server leaves it unset.
    /// </summary>
    [DataMember(Order = 11)]
    public bool IsAssigned { get; set; } = false;

    /// <summary>
    /// Null when the box has no parent.
    /// </summary>
    [DataMember(Order = 12)]
    public string? ParentId { get; set; }

    /// <summary>
    /// Null when no greeting is set; GreetingAnnouncementName then gives no display value either.
    /// </summary>
    [DataMember(Order = 13)]
    public string? GreetingAnnouncementId { get; set; }
    [DataMember(Order = 14)]
    public string? GreetingAnnouncementName { get; set; }

    /// <summary>
    /// Never null; an empty list means no flows are linked to this box.
    /// </summary>
    [DataMember(Order = 15)]
    public List<string> AssignedFlowIds { get; set; } = [];
}
