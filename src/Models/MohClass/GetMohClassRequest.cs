/*
 * Looks up a single MOH class by its id within a tenant; both ids start as empty strings.
 */
using System.Runtime.Serialization;

namespace cyvitix.telephony.contract.Models.MohClass;

[DataContract]
public class GetMohClassRequest
{
    [DataMember(Order = 1)]
    public string PbxMohClassId { get; set; } = string.Empty;

    [DataMember(Order = 2)]
    public string PbxTenantId { get; set; } = string.Empty;
}
