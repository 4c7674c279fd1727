/*
 * Returns a page of MOH classes together with the total count, the paging values and the tenant
 * id. The list starts empty, and PbxTenantId starts null despite its non-nullable type.
 */
using System.Runtime.Serialization;

namespace cyvitix.telephony.contract.Models.MohClass;

[DataContract]
public class GetAllMohClassesResponse
{
    [DataMember(Order = 1)]
    public List<MohClassDto> MohClasses { get; set; } = new();

    [DataMember(Order = 2)]
    public int TotalCount { get; set; }

    [DataMember(Order = 3)]
    public int Page { get; set; }

    [DataMember(Order = 4)]
    public int PageSize { get; set; }

    [DataMember(Order = 5)]
    public string PbxTenantId { get; set; } = null!;
}
