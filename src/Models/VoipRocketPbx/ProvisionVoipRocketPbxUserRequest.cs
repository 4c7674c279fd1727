using System.Runtime.Serialization;

namespace cyvitix.telephony.contract.Models.VoipRocketPbx;

/// <summary>
/// Request to provision (create) a user account on the VoipRocket-PBX server (gRPC Unary Request).
/// </summary>
[DataContract]
public class ProvisionVoipRocketPbxUserRequest
{
    /// <summary>
    /// External user identifier. Must be alphanumeric (no dots or special
    /// characters) - Asterisk's PJSIP realm parser assigns these names to
    /// AORs, auth, and endpoints, which must match when the client
    /// registers. The alias the user actually calls is assigned separately
    /// via AssignUserAlias.
    /// </summary>
    /// <example>alice1</example>
    [DataMember(Order = 1)]
    public string UserId { get; set; } = string.Empty;
}
