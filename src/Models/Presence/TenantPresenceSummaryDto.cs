/*
 * Summarises presence for one tenant as several integer counts alongside the per-extension
 * ExtensionPresenceDto entries.
 */
using System.Runtime.Serialization;

namespace cyvitix.telephony.contract.Models.Presence;

[DataContract]
public class TenantPresenceSummaryDto
{
    [DataMember(Order = 1)]
    public string TenantCode { get; set; } = string.Empty;

    /// <summary>
    /// Each count is an independent field. Nothing here ties Total to the other counts or to
    /// Extensions.Count, so they can disagree if the sender fills them inconsistently.
    /// </summary>
    [DataMember(Order = 2)]
    public int Total { get; set; }

    [DataMember(Order = 3)]
    public int Online { get; set; }

    [DataMember(Order = 4)]
    public int Offline { get; set; }

    [DataMember(Order = 5)]
    public int InCall { get; set; }

    [DataMember(Order = 6)]
    public int Available { get; set; }

    [DataMember(Order = 7)]
    public List<ExtensionPresenceDto> Extensions { get; set; } = new();
}
