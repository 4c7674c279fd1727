/*
 * Identifies one file inside a MOH class for deletion by file id, class id and tenant id. The ids
 * start as empty strings and TenantCode as null.
 */
using System.Runtime.Serialization;

namespace cyvitix.telephony.contract.Models.MohClass;

[DataContract]
public class DeleteMohFileRequest
{
    [DataMember(Order = 1)]
    public string PbxMohClassId { get; set; } = string.Empty;

    [DataMember(Order = 2)]
    public string PbxFileId { get; set; } = string.Empty;

    [DataMember(Order = 3)]
    public string PbxTenantId { get; set; } = string.Empty;

    [DataMember(Order = 4)]
    public string TenantCode { get; set; } = null!;
}
