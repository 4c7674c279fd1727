/*
 * Requests one page of CDRs, with Page starting at 1 and PageSize at 50, narrowed by optional
 * criteria. Each criterion is nullable, so null leaves it unset; StartFrom/StartTo and
 * MinDuration/MaxDuration form ranges whose bound inclusiveness this type does not set. Even
 * PbxTenantId is nullable here.
 */
using System;
using System.Runtime.Serialization;

namespace cyvitix.telephony.contract.Models.Cdr
{
    [DataContract]
    public class GetAllCdrRequest
    {
        [DataMember(Order = 1)]
        public string? PbxTenantId { get; set; }

        [DataMember(Order = 2)]
        public int Page { get; set; } = 1;

        [DataMember(Order = 3)]
        public int PageSize { get; set; } = 50;

        [DataMember(Order = 4)]
        public string? ClidIn { get; set; }

        [DataMember(Order = 5)]
        public string? DnidIn { get; set; }

        [DataMember(Order = 6)]
        public string? Direction { get; set; }

        [DataMember(Order = 7)]
        public string? CallStatus { get; set; }

        [DataMember(Order = 8)]
        public DateTime? StartFrom { get; set; }

        [DataMember(Order = 9)]
        public DateTime? StartTo { get; set; }

        [DataMember(Order = 10)]
        public int? MinDuration { get; set; }

        [DataMember(Order = 11)]
        public int? MaxDuration { get; set; }
    }
}
