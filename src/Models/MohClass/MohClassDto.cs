/*
 * Describes a MOH class as returned to callers, with its settings, optional file count, timestamps
 * and the file records it holds. Files starts as an empty list. Name, Description and Sort start
 * null despite their non-nullable types, so readers must check them.
 */
using System.Runtime.Serialization;

namespace cyvitix.telephony.contract.Models.MohClass;

[DataContract]
public class MohClassDto
{
    [DataMember(Order = 1)]
    public string PbxMohClassId { get; set; } = string.Empty;

    [DataMember(Order = 2)]
    public string PbxTenantId { get; set; } = null!;

    [DataMember(Order = 3)]
    public string Name { get; set; } = null!;

    [DataMember(Order = 4)]
    public string Description { get; set; } = null!;

    [DataMember(Order = 5)]
    public string Sort { get; set; } = null!;

    [DataMember(Order = 6)]
    public bool? Enabled { get; set; }

    [DataMember(Order = 7)]
    public int? FileCount { get; set; }

    [DataMember(Order = 8)]
    public DateTime? CreatedAt { get; set; }

    [DataMember(Order = 9)]
    public DateTime? UpdatedAt { get; set; }

    [DataMember(Order = 10)]
    public List<MohFileDto> Files { get; set; } = new();
}
