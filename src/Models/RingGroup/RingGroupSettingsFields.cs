/*
 * Holds a ring group's settings as a serializable data contract, with Order numbers fixing the
 * serialized sequence.
 */
using System.Runtime.Serialization;

namespace cyvitix.telephony.contract.Models.RingGroup;

[DataContract]
public class RingGroupSettingsFields
{
    [DataMember(Order = 1)]
    public string Name { get; set; } = string.Empty;

    [DataMember(Order = 2)]
    public string? Description { get; set; }

    [DataMember(Order = 3)]
    public string? Strategy { get; set; }

    [DataMember(Order = 4)]
    public int? RingTimeout { get; set; }

    [DataMember(Order = 5)]
    public bool? SkipBusy { get; set; }

    [DataMember(Order = 6)]
    public bool? ConfirmAnswer { get; set; }

    /// <summary>
    /// FailoverFlowId and MohClassId are nullable strings, so a group can carry neither id. Only
    /// Name defaults to a non-null value.
    /// </summary>
    [DataMember(Order = 7)]
    public string? FailoverFlowId { get; set; }

    [DataMember(Order = 8)]
    public string? MohClassId { get; set; }

    [DataMember(Order = 9)]
    public bool? Enabled { get; set; }
}
