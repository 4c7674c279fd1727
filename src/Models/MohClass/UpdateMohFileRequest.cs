/*
 * Changes a file's enabled state or display position, keyed by tenant, class and file ids. Both
 * changeable fields are nullable, so a request can carry either of them, both, or neither.
 */
using System.Runtime.Serialization;

namespace cyvitix.telephony.contract.Models.MohClass;

[DataContract]
public class UpdateMohFileRequest
{
    [DataMember(Order = 1)]
    public string PbxTenantId { get; set; } = string.Empty;

    [DataMember(Order = 2)]
    public string PbxMohClassId { get; set; } = string.Empty;

    [DataMember(Order = 3)]
    public string PbxFileId { get; set; } = string.Empty;

    [DataMember(Order = 4)]
    public bool? Enabled { get; set; }

    [DataMember(Order = 5)]
    public int? DisplayOrder { get; set; }

    [DataMember(Order = 6)]
    public string TenantCode { get; set; } = null!;
}
