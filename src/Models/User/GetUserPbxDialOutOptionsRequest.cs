using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using System.Text.Json.Serialization;

namespace cyvitix.telephony.contract.Models.User;

/// <summary>
/// Request to get list of possible PBX dial out options for a user
/// </summary>
[DataContract]
public class GetUserPbxDialOutOptionsRequest
{
    /// <summary>
    /// Tenant short code
    /// </summary>
    [DataMember(Order = 1)]
    [Required]
    public string TenantCode { get; set; } = string.Empty;

    /// <summary>
    /// User ID
    /// </summary>
    [DataMember(Order = 2)]
    [Required]
    public string UamUserId { get; set; } = string.Empty;
}
