/*
 * Carries the fields for a new caller route of a tenant; the create response returns the stored
 * route as a CallerRouteDto.
 */
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace cyvitix.telephony.contract.Models.CallerRoute
{
    [DataContract]
    public class CreateCallerRouteRequest
    {
        [DataMember(Order = 1)]
        [Required]
        public string PbxTenantId { get; set; } = string.Empty;

        [DataMember(Order = 2)]
        public string? TenantCode { get; set; }

        /// <summary>
        /// Name and FlowId are not marked Required, so their string.Empty defaults pass validation;
        /// only PbxTenantId is checked.
        /// </summary>
        [DataMember(Order = 3)]
        public string Name { get; set; } = string.Empty;

        [DataMember(Order = 4)]
        public string? Description { get; set; }

        [DataMember(Order = 5)]
        public string? CidPattern { get; set; }

        [DataMember(Order = 6)]
        public string? CidMatchType { get; set; }

        [DataMember(Order = 7)]
        public string? DnidPattern { get; set; }

        [DataMember(Order = 8)]
        public string? DnidMatchType { get; set; }

        [DataMember(Order = 9)]
        public string FlowId { get; set; } = string.Empty;

        /// <summary>
        /// Priority and Enabled are nullable, so null means not given, separate from 0 or false.
        /// </summary>
        [DataMember(Order = 10)]
        public int? Priority { get; set; }

        [DataMember(Order = 11)]
        public bool? Enabled { get; set; }
    }
}
