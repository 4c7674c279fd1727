/*
 * Holds a name, description, sort value and enabled flag as a data contract whose Order numbers
 * fix each member's serialized sequence.
 */
using System.Runtime.Serialization;

namespace cyvitix.telephony.contract.Models.MohClass;

[DataContract]
public class MohClassSettingsFields
{
    [DataMember(Order = 1)]
    public string Name { get; set; } = string.Empty;

    [DataMember(Order = 2)]
    public string? Description { get; set; }

    [DataMember(Order = 3)]
    public string? Sort { get; set; }

    [DataMember(Order = 4)]
    public bool? Enabled { get; set; }
}
