/*
 * Carries a full set of caller route fields for an existing route, identified by the required
 * PbxCallerRouteId and PbxTenantId. Its members match CreateCallerRouteRequest shifted one Order
 * place down to make room for the route id at Order 1, so the two types do not share numbering.
 */
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace cyvitix.telephony.contract.Models.CallerRoute
{
    [DataContract]
    public class UpdateCallerRouteRequest
    {
        [DataMember(Order = 1)]
        [Required]
        public string PbxCallerRouteId { get; set; } = string.Empty;

        [DataMember(Order = 2)]
        [Required]
        public string PbxTenantId { get; set; } = string.Empty;

        [DataMember(Order = 3)]
        public string? TenantCode { get; set; }

        /// <summary>
        /// Name and FlowId default to string.Empty and are not Required, so an update built without
        /// them carries empty strings, not nulls.
        /// </summary>
        [DataMember(Order = 4)]
        public string Name { get; set; } = string.Empty;

        [DataMember(Order = 5)]
        public string? Description { get; set; }

        [DataMember(Order = 6)]
        public string? CidPattern { get; set; }

        [DataMember(Order = 7)]
        public string? CidMatchType { get; set; }

        [DataMember(Order = 8)]
        public string? DnidPattern { get; set; }

        [DataMember(Order = 9)]
        public string? DnidMatchType { get; set; }

        [DataMember(Order = 10)]
        public string FlowId { get; set; } = string.Empty;

        [DataMember(Order = 11)]
        public int? Priority { get; set; }

        [DataMember(Order = 12)]
        public bool? Enabled { get; set; }
    }
}
