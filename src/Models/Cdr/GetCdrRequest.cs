/*
 * Declares the lookup requests for CDRs by PbxCdrId, by CallUid and by LinkId, each with that one
 * key marked Required. It also declares a summary request filtered by optional tenant, direction
 * and start-time range. The answer to the summary request, GetCdrSummaryResponse, carries an
 * object-valued dictionary rather than typed fields.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace cyvitix.telephony.contract.Models.Cdr
{
    [DataContract]
    public class GetCdrRequest
    {
        [DataMember(Order = 1)]
        [Required]
        public string PbxCdrId { get; set; } = string.Empty;
    }

    [DataContract]
    public class GetCdrByCallUidRequest
    {
        [DataMember(Order = 1)]
        [Required]
        public string CallUid { get; set; } = string.Empty;
    }

    [DataContract]
    public class GetCdrByLinkIdRequest
    {
        [DataMember(Order = 1)]
        [Required]
        public string LinkId { get; set; } = string.Empty;
    }

    [DataContract]
    public class GetCdrSummaryRequest
    {
        [DataMember(Order = 1)]
        public string? PbxTenantId { get; set; }

        [DataMember(Order = 2)]
        public string? Direction { get; set; }

        [DataMember(Order = 3)]
        public DateTime? StartFrom { get; set; }

        [DataMember(Order = 4)]
        public DateTime? StartTo { get; set; }
    }
}
