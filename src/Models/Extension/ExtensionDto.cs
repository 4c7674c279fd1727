using System.Runtime.Serialization;

namespace cyvitix.telephony.contract.Models.Extension;

/// <summary>
/// Extension (phone line) data shared between portal and service so the portal can bind the Extensions list.
/// </summary>
[DataContract]
public class ExtensionDto
{
    /// <summary>PBX extension internal ID (Linkage AGI extension ID)</summary>
    [DataMember(Order = 1)]
    public string PbxExtensionId { get; set; } = string.Empty;

    /// <summary>PBX tenant identifier</summary>
    [DataMember(Order = 2)]
    public string? PbxTenantId { get; set; }

    /// <summary>PBX user identifier</summary>
    [DataMember(Order = 3)]
    public string? PbxUserId { get; set; }

    /// <summary>Extension number (e.g., 1000, 2000)</summary>
    [DataMember(Order = 4)]
    public string? ExtensionNumber { get; set; }

    /// <summary>Extension display name</summary>
    [DataMember(Order = 5)]
    public string? Name { get; set; }

    /// <summary>SIP username for authentication</summary>
    [DataMember(Order = 6)]
    public string? SipUsername { get; set; }

    /// <summary>Phone number (optional, may be extension number)</summary>
    [DataMember(Order = 7)]
    public string? PhoneNumber { get; set; }

    /// <summary>Caller ID name</summary>
    [DataMember(Order = 8)]
    public string? CallerIdName { get; set; }

    /// <summary>Caller ID number</summary>
    [DataMember(Order = 9)]
    public string? CallerIdNum { get; set; }

    /// <summary>Ring timeout in seconds</summary>
    [DataMember(Order = 10)]
    public int? RingTimeout { get; set; }

    /// <summary>Voicemail enabled</summary>
    [DataMember(Order = 11)]
    public bool? VoicemailEnabled { get; set; }

    /// <summary>Do not disturb enabled</summary>
    [DataMember(Order = 12)]
    public bool? DndEnabled { get; set; }

    /// <summary>Whether extension is active</summary>
    [DataMember(Order = 13)]
    public bool? Enabled { get; set; }

    /// <summary>Creation timestamp</summary>
    [DataMember(Order = 14)]
    public DateTime? CreatedAt { get; set; }

    /// <summary>Last update timestamp</summary>
    [DataMember(Order = 15)]
    public DateTime? UpdatedAt { get; set; }
}
