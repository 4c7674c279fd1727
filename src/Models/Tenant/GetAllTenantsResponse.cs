/*
 * Returns one page of GetTenantResponse items with a total count and the paging values used;
 * Tenants starts as an empty list rather than null.
 */
using System.Runtime.Serialization;
using ProtoBuf;

namespace cyvitix.telephony.contract.Models.Tenant;

[DataContract]
public class GetAllTenantsResponse
{
    [DataMember(Order = 1)]
    public List<GetTenantResponse> Tenants { get; set; } = new();

    [DataMember(Order = 2)]
    public int TotalCount { get; set; }

    [DataMember(Order = 3)]
    public int Page { get; set; }

    [DataMember(Order = 4)]
    public int PageSize { get; set; }
}
