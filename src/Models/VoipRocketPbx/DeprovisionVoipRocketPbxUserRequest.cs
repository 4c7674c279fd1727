using System.Runtime.Serialization;

namespace cyvitix.telephony.contract.Models.VoipRocketPbx;

/// <summary>
/// Request to deprovision (delete) a user account on the VoipRocket-PBX server (gRPC Unary Request).
/// </summary>
[DataContract]
public class DeprovisionVoipRocketPbxUserRequest
{
    /// <summary>
    /// External user identifier.
    /// </summary>
    /// <example>user-alice-001</example>
    [DataMember(Order = 1)]
    public string UserId { get; set; } = string.Empty;
}
