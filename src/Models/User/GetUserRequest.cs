using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using System.Text.Json.Serialization;

namespace cyvitix.telephony.contract.Models.User;

/// <summary>
/// Request to get a specific user
/// </summary>
[DataContract]
public class GetUserRequest
{
    /// <summary>
    /// PBX user ID
    /// </summary>
    [DataMember(Order = 1)]
    [Required]
    public string PbxUserId { get; set; } = string.Empty;

    /// <summary>
    /// Tenant identifier
    /// </summary>
    [DataMember(Order = 2)]
    [Required]
    public string PbxTenantId { get; set; } = string.Empty;

    /// <summary>
    /// Short code
    /// </summary>
    [DataMember(Order = 3)]
    public string? TenantCode { get; set; }
}

/// <summary>
/// Response containing user information
/// </summary>
[DataContract]
public class GetUserResponse
{
    /// <summary>
    /// PBX user ID
    /// </summary>
    [DataMember(Order = 1)]
    public string PbxUserId { get; set; } = string.Empty;

    /// <summary>
    /// Tenant identifier
    /// </summary>
    [DataMember(Order = 2)]
    public string PbxTenantId { get; set; } = string.Empty;

    /// <summary>
    /// Full name (first name and last name)
    /// </summary>
    [DataMember(Order = 3)]
    public string Name { get; set; } = string.Empty;

    /// <summary>
    /// Short code
    /// </summary>
    [DataMember(Order = 4)]
    public string ShortCode { get; set; } = string.Empty;

    /// <summary>
    /// Null when the user has no timezone set.
    /// </summary>
    [DataMember(Order = 5)]
    public string? Timezone { get; set; }

    /// <summary>
    /// Plain bool, so an unset value arrives as false rather than as unknown.
    /// </summary>
    [DataMember(Order = 6)]
    public bool Enabled { get; set; }

    /// <summary>
    /// Extension ID (if assigned)
    /// </summary>
    [DataMember(Order = 7)]
    public string? ExtensionId { get; set; }

    /// <summary>
    /// Null when no extension is assigned, matching ExtensionId.
    /// </summary>
    [DataMember(Order = 8)]
    public string? ExtensionNumber { get; set; }

    /// <summary>
    /// Voicemail enabled status
    /// </summary>
    [DataMember(Order = 9)]
    public bool? VoicemailEnabled { get; set; }

    /// <summary>
    /// Ring timeout in seconds
    /// </summary>
    [DataMember(Order = 10)]
    public int? RingTimeout { get; set; }

    /// <summary>
    /// Simultaneous ring enabled status
    /// </summary>
    [DataMember(Order = 11)]
    public bool? SimultaneousRing { get; set; }

    /// <summary>
    /// SIP endpoint username
    /// </summary>
    [DataMember(Order = 12)]
    public string? SipUsername { get; set; }

    /// <summary>
    /// Created timestamp
    /// </summary>
    [DataMember(Order = 13)]
    public string? CreatedAt { get; set; }
    /// <summary>
    /// Kept as a string like CreatedAt rather than DateTime, so callers parse the format
    /// themselves; null when never updated.
    /// </summary>
    [DataMember(Order = 14)]
    public string? UpdatedAt { get; set; }
}
