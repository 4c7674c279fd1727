/*
 * Addresses a single file by its file id, the id of its MOH class and the tenant id; all three
 * start as empty strings.
 */
using System.Runtime.Serialization;

namespace cyvitix.telephony.contract.Models.MohClass;

[DataContract]
public class GetMohFileRequest
{
    [DataMember(Order = 1)]
    public string PbxMohClassId { get; set; } = string.Empty;

    [DataMember(Order = 2)]
    public string PbxFileId { get; set; } = string.Empty;

    [DataMember(Order = 3)]
    public string PbxTenantId { get; set; } = string.Empty;
}
