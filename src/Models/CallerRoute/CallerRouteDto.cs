/*
 * Describes one caller route as returned by the create, get, list and update calls: CidPattern and
 * DnidPattern, each with its own match type, plus a flow id, a priority and an enabled flag. Every
 * member except PbxCallerRouteId is nullable, so an absent value stays distinct from an empty
 * string, zero, false or DateTime.MinValue.
 */
using System;
using System.Runtime.Serialization;

namespace cyvitix.telephony.contract.Models.CallerRoute
{
    [DataContract]
    public class CallerRouteDto
    {
        [DataMember(Order = 1)]
        public string PbxCallerRouteId { get; set; } = string.Empty;

        [DataMember(Order = 2)]
        public string? PbxTenantId { get; set; }

        [DataMember(Order = 3)]
        public string? Name { get; set; }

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
        public string? FlowId { get; set; }

        [DataMember(Order = 10)]
        public int? Priority { get; set; }

        [DataMember(Order = 11)]
        public bool? Enabled { get; set; }

        [DataMember(Order = 12)]
        public DateTime? CreatedAt { get; set; }

        [DataMember(Order = 13)]
        public DateTime? UpdatedAt { get; set; }
    }
}
