/*
 * Asks for one page of tenants; a new instance requests page 1 with 50 tenants per page.
 */
using System.Runtime.Serialization;
using ProtoBuf;

namespace cyvitix.telephony.contract.Models.Tenant;

[DataContract]
public class GetAllTenantsRequest
{
    [DataMember(Order = 1)]
    public int Page { get; set; } = 1;

    [DataMember(Order = 2)]
    public int PageSize { get; set; } = 50;
}
