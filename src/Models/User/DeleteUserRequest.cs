using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using System.Text.Json.Serialization;

namespace cyvitix.telephony.contract.Models.User;

/// <summary>
/// Request to delete a PBX user and all related resources
/// </summary>
[DataContract]
public class DeleteUserRequest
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

    /// <summary>
    /// Whether to delete associated flows (main and after-hours)
    /// </summary>
    [DataMember(Order = 4)]
    public bool DeleteFlows { get; set; } = true;

    /// <summary>
    /// Whether to delete associated extension
    /// </summary>
    [DataMember(Order = 5)]
    public bool DeleteExtension { get; set; } = true;
}

/// <summary>
/// Response from deleting a PBX user
/// </summary>
[DataContract]
public class DeleteUserResponse
{
    /// <summary>
    /// Deleted PBX user ID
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
    /// Deletion timestamp
    /// </summary>
    [DataMember(Order = 4)]
    public DateTime DeletedAt { get; set; }

    /// <summary>
    /// Response message
    /// </summary>
    [DataMember(Order = 5)]
    public string? Message { get; set; }

    /// <summary>
    /// Whether flows were deleted
    /// </summary>
    [DataMember(Order = 6)]
    public bool FlowsDeleted { get; set; }

    /// <summary>
    /// Whether extension was deleted
    /// </summary>
    [DataMember(Order = 7)]
    public bool ExtensionDeleted { get; set; }
}
