/*
 * Identifies one caller route by route id and tenant id; unlike the update request, neither
 * carries a Required attribute.
 */
using System.Runtime.Serialization;

namespace cyvitix.telephony.contract.Models.CallerRoute
{
    [DataContract]
    public class GetCallerRouteRequest
    {
        [DataMember(Order = 1)]
        public string PbxCallerRouteId { get; set; } = string.Empty;

        [DataMember(Order = 2)]
        public string PbxTenantId { get; set; } = string.Empty;
    }
}
