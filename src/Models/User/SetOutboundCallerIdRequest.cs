using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using System.Text.Json.Serialization;

namespace cyvitix.telephony.contract.Models.User;

/// <summary>
/// Request to set/override outbound caller ID for a PBX user.
/// It creates a new CallerID extension and returns its id.
/// </summary>
[DataContract]
public class SetOutboundCallerIdRequest
{
    /// <summary>
    /// PBX user ID (telephony/UAM user id)
    /// </summary>
    [DataMember(Order = 1)]
    [Required]
    public string UserId { get; set; } = string.Empty;

    /// <summary>
    /// New caller ID phone number to be used for outgoing calls.
    /// </summary>
    [DataMember(Order = 2)]
    [Required]
    public string NewPhoneNumber { get; set; } = string.Empty;
}

/// <summary>
/// Response returned after setting outbound caller ID.
/// </summary>
[DataContract]
public class SetOutboundCallerIdResponse
{
    /// <summary>
    /// Newly created CallerID+ extension id.
    /// </summary>
    [DataMember(Order = 1)]
    public string CallerIdId { get; set; } = string.Empty;

    /// <summary>
    /// Updated EXT-MAIN extension id.
    /// </summary>
    [DataMember(Order = 2)]
    public string ExtensionId { get; set; } = string.Empty;
    /// <summary>
    /// Number in use before the change, returned so callers can show or undo the switch.
    /// </summary>
    [DataMember(Order = 3)]
    public string OldPhoneNumber { get; set; } = string.Empty;
    /// <summary>
    /// Echoes the number requested in SetOutboundCallerIdRequest.NewPhoneNumber.
    /// </summary>
    [DataMember(Order = 4)]
    public string NewPhoneNumber { get; set; } = string.Empty;

    /// <summary>
    /// Human-readable outcome text; it defaults to empty, never null.
    /// </summary>
    [DataMember(Order = 5)]
    public string Message { get; set; } = string.Empty;
}
