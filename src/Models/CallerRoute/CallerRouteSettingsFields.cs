/*
 * Holds a caller route's settings as a serializable data contract: a name, a description, two
 * pattern and match-type pairs, a flow id, a priority and an enabled flag. Each member's Order
 * fixes its serialized position, so renumbering breaks existing payloads.
 */
using System.Runtime.Serialization;

namespace cyvitix.telephony.contract.Models.CallerRoute;

[DataContract]
public class CallerRouteSettingsFields
{
    [DataMember(Order = 1)]
    public string Name { get; set; } = string.Empty;

    [DataMember(Order = 2)]
    public string? Description { get; set; }

    [DataMember(Order = 3)]
    public string? CidPattern { get; set; }

    [DataMember(Order = 4)]
    public string? CidMatchType { get; set; }

    [DataMember(Order = 5)]
    public string? DnidPattern { get; set; }

    [DataMember(Order = 6)]
    public string? DnidMatchType { get; set; }

    /// <summary>
    /// A new instance starts with an empty FlowId, like Name, rather than null.
    /// </summary>
    [DataMember(Order = 7)]
    public string FlowId { get; set; } = string.Empty;

    [DataMember(Order = 8)]
    public int? Priority { get; set; }

    [DataMember(Order = 9)]
    public bool? Enabled { get; set; }
}
