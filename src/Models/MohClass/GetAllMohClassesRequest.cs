/*
 * Requests a page of MOH classes for a tenant. Without explicit values it asks for page 1 with 50
 * items per page, and EnabledOnly is false.
 */
using System.Runtime.Serialization;

namespace cyvitix.telephony.contract.Models.MohClass;

[DataContract]
public class GetAllMohClassesRequest
{
    [DataMember(Order = 1)]
    public string PbxTenantId { get; set; } = string.Empty;

    [DataMember(Order = 2)]
    public int Page { get; set; } = 1;

    [DataMember(Order = 3)]
    public int PageSize { get; set; } = 50;

    [DataMember(Order = 4)]
    public bool EnabledOnly { get; set; } = false;
}
