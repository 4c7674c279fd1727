using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace cyvitix.telephony.contract.Models.User;

/// <summary>
/// Request to update a PBX user
/// </summary>
[DataContract]
public class UpdateUserRequest
{
    /// <summary>
    /// User ID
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

    /// <summary>
    /// Display name visible to other users
    /// </summary>
    [DataMember(Order = 4)]
    public string? Name { get; set; }

    /// <summary>
    /// Short admin code (up to 15 chars)
    /// </summary>
    [DataMember(Order = 5)]
    public string? ShortCode { get; set; }

    /// <summary>
    /// User's timezone
    /// </summary>
    [DataMember(Order = 6)]
    public string? Timezone { get; set; }

    /// <summary>
    /// Whether the user is enabled
    /// </summary>
    [DataMember(Order = 7)]
    public bool? Enabled { get; set; }

    /// <summary>
    /// Extension ID (if assigned)
    /// </summary>
    [DataMember(Order = 8)]
    public string? ExtensionId { get; set; }

    /// <summary>
    /// Voicemail PIN
    /// </summary>
    [DataMember(Order = 9)]
    public string? VoicemailPin { get; set; }

    /// <summary>
    /// Voicemail enabled status
    /// </summary>
    [DataMember(Order = 10)]
    public bool? VoicemailEnabled { get; set; }

    /// <summary>
    /// Ring timeout in seconds
    /// </summary>
    [DataMember(Order = 11)]
    public int? RingTimeout { get; set; }

    /// <summary>
    /// Simultaneous ring enabled status
    /// </summary>
    [DataMember(Order = 12)]
    public bool? SimultaneousRing { get; set; }
    
    /// <summary>
    /// Null leaves the extension number unchanged; like every nullable field here, only supplied
    /// values are applied.
    /// </summary>
    [DataMember(Order = 13)]
    public string? ExtensionNumber { get; set; }
}

/// <summary>
/// Response from updating a PBX user
/// </summary>
[DataContract]
public class UpdateUserResponse
{
    /// <summary>
    /// Updated PBX user ID
    /// </summary>
    [DataMember(Order = 1)]
    public string PbxUserId { get; set; } = string.Empty;

    /// <summary>
    /// Tenant identifier
    /// </summary>
    [DataMember(Order = 2)]
    public string PbxTenantId { get; set; } = string.Empty;

    /// <summary>
    /// Whether the operation was successful
    /// </summary>
    [DataMember(Order = 3)]
    public bool Success { get; set; }

    /// <summary>
    /// Update timestamp
    /// </summary>
    [DataMember(Order = 4)]
    public DateTime UpdatedAt { get; set; }

    /// <summary>
    /// Response message
    /// </summary>
    [DataMember(Order = 5)]
    public string? Message { get; set; }
}
