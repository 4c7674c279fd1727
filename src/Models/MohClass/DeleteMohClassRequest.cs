/*
 * Identifies the MOH class to delete by class id, tenant id and code; no member is marked
 * Required.
 */
using System.Runtime.Serialization;

namespace cyvitix.telephony.contract.Models.MohClass;

[DataContract]
public class DeleteMohClassRequest
{
    [DataMember(Order = 1)]
    public string PbxMohClassId { get; set; } = string.Empty;

    [DataMember(Order = 2)]
    public string PbxTenantId { get; set; } = string.Empty;

    [DataMember(Order = 3)]
    public string TenantCode { get; set; } = null!;
}
