/*
 * Holds one CDR: its identifiers, the StartTime, DialTime, AnswerTime and EndTime stamps, Duration
 * and Billsec, the ClidIn/DnidIn and ClidOut/DnidOut number pairs, direction, flow, disposition,
 * cause, status and recording details. It is the item type of the CDR list and single-record
 * responses, and of the dashboard's recent activity.
 */
using System;
using System.Runtime.Serialization;

namespace cyvitix.telephony.contract.Models.Cdr
{
    [DataContract]
    public class CdrDto
    {
        /// <summary>
        /// PbxCdrId, CallUid and Direction are the only non-nullable members, defaulting to
        /// string.Empty; everything else may be null, so a missing value stays apart from zero,
        /// false or DateTime.MinValue.
        /// </summary>
        [DataMember(Order = 1)]
        public string PbxCdrId { get; set; } = string.Empty;

        /// <summary>
        /// CallUid is the lookup key of GetCdrByCallUidRequest.
        /// </summary>
        [DataMember(Order = 2)]
        public string CallUid { get; set; } = string.Empty;

        /// <summary>
        /// LinkId is the key of GetCdrByLinkIdRequest, whose response returns a list, so several
        /// records can share one LinkId.
        /// </summary>
        [DataMember(Order = 3)]
        public string? LinkId { get; set; }

        [DataMember(Order = 4)]
        public string? PbxTenantId { get; set; }

        [DataMember(Order = 5)]
        public DateTime? StartTime { get; set; }

        [DataMember(Order = 6)]
        public DateTime? DialTime { get; set; }

        [DataMember(Order = 7)]
        public DateTime? AnswerTime { get; set; }

        [DataMember(Order = 8)]
        public DateTime? EndTime { get; set; }

        /// <summary>
        /// Duration and Billsec are plain integers; this type does not fix their unit.
        /// </summary>
        [DataMember(Order = 9)]
        public int? Duration { get; set; }

        [DataMember(Order = 10)]
        public int? Billsec { get; set; }

        [DataMember(Order = 11)]
        public string? TimeBand { get; set; }

        [DataMember(Order = 12)]
        public string? Source { get; set; }

        [DataMember(Order = 13)]
        public string? ClidIn { get; set; }

        [DataMember(Order = 14)]
        public string? DnidIn { get; set; }

        [DataMember(Order = 15)]
        public string? ClidOut { get; set; }

        [DataMember(Order = 16)]
        public string? DnidOut { get; set; }

        [DataMember(Order = 17)]
        public string? CliNetwork { get; set; }

        [DataMember(Order = 18)]
        public string Direction { get; set; } = string.Empty;

        [DataMember(Order = 19)]
        public string? Application { get; set; }

        [DataMember(Order = 20)]
        public string? FlowId { get; set; }

        [DataMember(Order = 21)]
        public string? AstDisposition { get; set; }

        [DataMember(Order = 22)]
        public int? Q850Cause { get; set; }

        [DataMember(Order = 23)]
        public string? CallStatus { get; set; }

        [DataMember(Order = 24)]
        public bool? IsRecorded { get; set; }

        [DataMember(Order = 25)]
        public string? RecordingFile { get; set; }
    }
}
