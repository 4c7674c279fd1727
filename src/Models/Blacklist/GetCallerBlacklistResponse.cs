/*
 * One caller blacklist entry: its id, tenant, caller number, match type, reason, enabled flag,
 * tenant code, timestamps and a success flag.
 */
using System;
using System.Runtime.Serialization;

namespace cyvitix.telephony.contract.Models.Blacklist;

[DataContract]
public class GetCallerBlacklistResponse
{
    [DataMember(Order = 1)] public string PbxBlacklistEntryId { get; set; } = string.Empty;
    [DataMember(Order = 2)] public string PbxTenantId { get; set; } = string.Empty;
    [DataMember(Order = 3)] public string CallerNumber { get; set; } = string.Empty;
    /// <summary>
    /// Defaults to "exact" when constructed, whereas high-risk entries default to "prefix".
    /// </summary>
    [DataMember(Order = 4)] public string MatchType { get; set; } = "exact";
    [DataMember(Order = 5)] public string? Reason { get; set; }
    [DataMember(Order = 6)] public bool Enabled { get; set; }
    [DataMember(Order = 7)] public string? TenantCode { get; set; }
    /// <summary>
    /// The timestamps are nullable, so absent ones stay null.
    /// </summary>
    [DataMember(Order = 8)] public DateTime? CreatedAt { get; set; }
    [DataMember(Order = 9)] public DateTime? UpdatedAt { get; set; }
    [DataMember(Order = 10)] public bool Success { get; set; }
}
