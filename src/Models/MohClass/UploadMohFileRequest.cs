/*
 * Carries a file to add to a MOH class as raw audio bytes, along with an AudioUrl, a file name and
 * a tenant code. Only the tenant and class ids are marked Required. The byte array holds the whole
 * file, so its size adds directly to the message size.
 */
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace cyvitix.telephony.contract.Models.MohClass;

[DataContract]
public class UploadMohFileRequest
{
    [DataMember(Order = 1)]
    [Required]
    public string PbxTenantId { get; set; } = string.Empty;

    [DataMember(Order = 2)]
    [Required]
    public string PbxMohClassId { get; set; } = string.Empty;

    [DataMember(Order = 3)]
    public byte[] AudioFile { get; set; } = null!;

    [DataMember(Order = 4)]
    public string AudioUrl { get; set; } = null!;

    [DataMember(Order = 5)]
    public string FileName { get; set; } = null!;

    [DataMember(Order = 6)]
    public string TenantCode { get; set; } = null!;
}
