using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using System.Text.Json.Serialization;

namespace cyvitix.telephony.contract.Models.User;

/// <summary>
/// Request to create a PBX user with extension, SIP endpoint, and main flow
/// </summary>
[DataContract]
public class CreateUserRequest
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
    /// First name
    /// </summary>
    [DataMember(Order = 3)]
    [Required]
    public string FirstName { get; set; } = string.Empty;

    /// <summary>
    /// Last name
    /// </summary>
    [DataMember(Order = 4)]
    [Required]
    public string LastName { get; set; } = string.Empty;

    /// <summary>
    /// Email address
    /// </summary>
    [DataMember(Order = 5)]
    [Required]
    public string Email { get; set; } = string.Empty;

    /// <summary>
    /// Extension number (if not provided, will be auto-generated)
    /// </summary>
    [DataMember(Order = 6)]
    public string? ExtensionNumber { get; set; }

    /// <summary>
    /// Voicemail PIN
    /// </summary>
    [DataMember(Order = 7)]
    public string? VoicemailPin { get; set; }

    /// <summary>
    /// Whether voicemail is enabled
    /// </summary>
    [DataMember(Order = 8)]
    public bool VoicemailEnabled { get; set; } = true;

    /// <summary>
    /// Transcription language code (e.g., "en-US", "cs-CZ")
    /// </summary>
    [DataMember(Order = 9)]
    public string? TranscriptionLanguage { get; set; }

    /// <summary>
    /// User timezone (e.g., "Europe/Prague")
    /// </summary>
    [DataMember(Order = 10)]
    public string? Timezone { get; set; }

    /// <summary>
    /// Whether to create default flows (main flow and after-hours flow)
    /// </summary>
    [DataMember(Order = 11)]
    public bool CreateFlows { get; set; } = true;
}

/// <summary>
/// Response from creating a PBX user
/// </summary>
[DataContract]
public class CreateUserResponse
{
    /// <summary>
    /// Short code
    /// </summary>
    [DataMember(Order = 1)]
    public string TenantCode { get; set; }
    
    /// <summary>
    /// Created PBX user ID
    /// </summary>
    [DataMember(Order = 2)]
    public string PbxUserId { get; set; } = string.Empty;

    /// <summary>
    /// Tenant identifier
    /// </summary>
    [DataMember(Order = 3)]
    public string PbxTenantId { get; set; } = string.Empty;

    /// <summary>
    /// Created extension ID
    /// </summary>
    [DataMember(Order = 4)]
    public string ExtensionId { get; set; } = string.Empty;

    /// <summary>
    /// Created extension number
    /// </summary>
    [DataMember(Order = 5)]
    public string ExtensionNumber { get; set; } = string.Empty;

    /// <summary>
    /// Created main flow ID (if flows were created)
    /// </summary>
    [DataMember(Order = 6)]
    public string MainFlowId { get; set; } = string.Empty;

    /// <summary>
    /// SIP endpoint username (for Linphone configuration)
    /// </summary>
    [DataMember(Order = 7)]
    public string? SipUsername { get; set; }

    /// <summary>
    /// SIP endpoint password (for Linphone configuration)
    /// </summary>
    [DataMember(Order = 8)]
    public string? SipPassword { get; set; }

    /// <summary>
    /// Whether the operation was successful
    /// </summary>
    [DataMember(Order = 9)]
    public bool Success { get; set; }

    /// <summary>
    /// Creation timestamp
    /// </summary>
    [DataMember(Order = 10)]
    public DateTime CreatedAt { get; set; }

    /// <summary>
    /// Voicemail box ID
    /// </summary>
    [DataMember(Order = 11)]
    public string? VoicemailBoxId { get; set; }
}
