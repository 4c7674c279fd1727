using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using System.Text.Json.Serialization;

namespace cyvitix.telephony.contract.Models.VoipRocketPbx;

/// <summary>
/// Request to get connection data for a VoIP PBX user.
/// </summary>
[DataContract]
public class GetVoipRocketPbxConnectionRequest
{
    /// <summary>
    /// Defaults to empty rather than null, so an omitted id reaches the handler as an empty string.
    /// </summary>
    [DataMember(Order = 1)]
    public string UserId { get; set; } = string.Empty;
}

/// <summary>
/// Response with connection data for a VoIP PBX user.
/// </summary>
[DataContract]
public class VoipRocketPbxConnectionResponse
{
    [DataMember(Order = 1)]
    public string PairingCode { get; set; } = string.Empty;

    /// <summary>
    /// Seconds for which PairingCode stays usable, counted from when the response is built.
    /// </summary>
    [DataMember(Order = 2)]
    public int ExpiresInSeconds { get; set; }

    [DataMember(Order = 3)]
    public string MiddlewareBaseUrl { get; set; } = string.Empty;

    /// <summary>
    /// Null when the account has no AOR to report; callers must handle its absence.
    /// </summary>
    [DataMember(Order = 4)]
    public string? AccountAor { get; set; }
}

/// <summary>
/// Request to revoke a VoIP device.
/// </summary>
[DataContract]
public class RevokeVoipDeviceRequest
{
    [DataMember(Order = 1)]
    public string UserId { get; set; } = string.Empty;

    /// <summary>
    /// Names the single device to revoke for UserId; both ids default to empty when omitted.
    /// </summary>
    [DataMember(Order = 2)]
    public string DeviceId { get; set; } = string.Empty;
}

/// <summary>
/// Response for revoke operation.
/// </summary>
[DataContract]
public class RevokeVoipDeviceResponse
{
    [DataMember(Order = 1)]
    public string DeviceId { get; set; } = string.Empty;

    /// <summary>
    /// False means the device was not revoked; DeviceId still echoes the requested id.
    /// </summary>
    [DataMember(Order = 2)]
    public bool Revoked { get; set; }
}
