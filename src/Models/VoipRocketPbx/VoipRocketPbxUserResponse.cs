/*
 * Serializable contract that returns a user's identifiers and registration status, with DataMember
 * orders fixing each field's position on the wire.
 */
using System.Runtime.Serialization;

namespace cyvitix.telephony.contract.Models.VoipRocketPbx;

/// <summary>
/// Response containing VoipRocketPbx user information
/// </summary>
[DataContract]
public class VoipRocketPbxUserResponse
{
    [DataMember(Order = 1)]
    public string? UserId { get; set; }

    [DataMember(Order = 2)]
    public string? AccountId { get; set; }

    [DataMember(Order = 3)]
    public string? Aor { get; set; }

    [DataMember(Order = 4)]
    public string? RegistrationState { get; set; }
    
    /// <summary>
    /// Unlike the nullable strings above, this defaults to false when unset, so a missing value
    /// reads as not registered.
    /// </summary>
    [DataMember(Order = 5)]
    public bool Registered { get; set; }
}
