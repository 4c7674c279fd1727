using System.Runtime.Serialization;

namespace cyvitix.telephony.contract.Models.VoipRocketPbx;

/// <summary>
/// Response containing a short-lived VoipRocketPbx device pairing code.
/// </summary>
[DataContract]
public class VoipPairingCodeResponse
{
    /// <summary>
    /// Never null on the wire; an unset code arrives as an empty string.
    /// </summary>
    [DataMember(Order = 1)]
    public string Code { get; set; } = string.Empty;

    /// <summary>
    /// Lifetime of the code counted in seconds from when the response is built.
    /// </summary>
    [DataMember(Order = 2)]
    public int ExpiresInSeconds { get; set; }
}
