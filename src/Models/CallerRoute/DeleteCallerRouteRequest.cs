/*
 * Names the caller route to delete by its id and tenant id, with an optional TenantCode; neither
 * id is marked Required.
 */
using System.Runtime.Serialization;

namespace cyvitix.telephony.contract.Models.CallerRoute
{
    [DataContract]
    public class DeleteCallerRouteRequest
    {
        [DataMember(Order = 1)]
        public string PbxCallerRouteId { get; set; } = string.Empty;

        [DataMember(Order = 2)]
        public string PbxTenantId { get; set; } = string.Empty;

        [DataMember(Order = 3)]
        public string? TenantCode { get; set; }
    }
}
