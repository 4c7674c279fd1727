/*
 * Describes one audio file within a MOH class: its ids, file name, optional duration and size,
 * original format, display position and enabled state. DisplayOrder and Enabled are plain value
 * types, so an unset instance reads as disabled at position 0.
 */
using System.Runtime.Serialization;

namespace cyvitix.telephony.contract.Models.MohClass;

[DataContract]
public class MohFileDto
{
    [DataMember(Order = 1)]
    public string PbxFileId { get; set; } = string.Empty;

    [DataMember(Order = 2)]
    public string PbxMohClassId { get; set; } = string.Empty;

    [DataMember(Order = 3)]
    public string Filename { get; set; } = null!;

    [DataMember(Order = 4)]
    public int? DurationSeconds { get; set; }

    [DataMember(Order = 5)]
    public string FormatOriginal { get; set; } = null!;

    [DataMember(Order = 6)]
    public long? FilesizeBytes { get; set; }

    [DataMember(Order = 7)]
    public int DisplayOrder { get; set; }

    [DataMember(Order = 8)]
    public bool Enabled { get; set; }

    [DataMember(Order = 9)]
    public DateTime? CreatedAt { get; set; }
}
