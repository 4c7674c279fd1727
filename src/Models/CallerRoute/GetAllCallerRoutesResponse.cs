/*
 * Returns one page of caller routes with TotalCount and the Page, PageSize and PbxTenantId that
 * apply. CallerRoutes starts as an empty list, and TotalCount is a separate number that need not
 * equal its length.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace cyvitix.telephony.contract.Models.CallerRoute
{
    [DataContract]
    public class GetAllCallerRoutesResponse
    {
        [DataMember(Order = 1)]
        public List<CallerRouteDto> CallerRoutes { get; set; } = new();

        [DataMember(Order = 2)]
        public int TotalCount { get; set; }

        [DataMember(Order = 3)]
        public int Page { get; set; }

        [DataMember(Order = 4)]
        public int PageSize { get; set; }

        [DataMember(Order = 5)]
        public string? PbxTenantId { get; set; }
    }
}
