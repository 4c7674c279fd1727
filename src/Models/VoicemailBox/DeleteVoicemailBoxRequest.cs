using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using System.Text.Json.Serialization;

namespace cyvitix.telephony.contract.Models.VoicemailBox;

/// <summary>
/// Request to delete a voicemail box
/// </summary>
[DataContract]
public class DeleteVoicemailBoxRequest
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
    /// Required alongside VoicemailBoxId; TenantCode stays optional, so the box is located through
    /// this id.
    /// </summary>
    [DataMember(Order = 3)]
    [Required]
    public string PbxTenantId { get; set; } = string.Empty;
}

/// <summary>
/// Response from deleting a voicemail box
/// </summary>
[DataContract]
public class DeleteVoicemailBoxResponse
{
    /// <summary>
    /// Deleted voicemail box ID
    /// </summary>
    [DataMember(Order = 1)]
    public string VoicemailBoxId { get; set; } = string.Empty;

    /// <summary>
    /// Whether the operation was successful
    /// </summary>
    [DataMember(Order = 2)]
    public bool Success { get; set; }

    /// <summary>
    /// Deletion timestamp
    /// </summary>
    [DataMember(Order = 3)]
    public DateTime DeletedAt { get; set; }
}
