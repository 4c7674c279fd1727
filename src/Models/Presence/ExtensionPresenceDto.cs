/*
 * Holds one extension's registration and call state, plus optional details about its endpoint and
 * owner. GetExtensionPresenceResponse carries it alone, and TenantPresenceSummaryDto carries it in
 * a list.
 */
using System.Runtime.Serialization;

namespace cyvitix.telephony.contract.Models.Presence;

[DataContract]
public class ExtensionPresenceDto
{
    [DataMember(Order = 1)]
    public string Extension { get; set; } = string.Empty;

    [DataMember(Order = 2)]
    public string RegistrationState { get; set; } = string.Empty;

    [DataMember(Order = 3)]
    public string CallState { get; set; } = string.Empty;

    /// <summary>
    /// LastUpdated is a string rather than a DateTime, so its format is whatever the sender writes
    /// and nothing here checks it.
    /// </summary>
    [DataMember(Order = 4)]
    public string? LastUpdated { get; set; }

    [DataMember(Order = 5)]
    public string? Contact { get; set; }

    [DataMember(Order = 6)]
    public string? UserAgent { get; set; }

    [DataMember(Order = 7)]
    public string? KamailioNodeId { get; set; }

    [DataMember(Order = 8)]
    public string? ExtensionName { get; set; }

    [DataMember(Order = 9)]
    public string? UserName { get; set; }

    [DataMember(Order = 10)]
    public string? EndpointType { get; set; }
}
