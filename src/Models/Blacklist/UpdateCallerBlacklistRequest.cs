/*
 * Partial update of a caller blacklist entry. The entry id and tenant id are required, while the
 * caller number, match type, reason and enabled flag are nullable, so a caller can omit them.
 */
using System.Runtime.Serialization;
using System.ComponentModel.DataAnnotations;

namespace cyvitix.telephony.contract.Models.Blacklist;

[DataContract]
public class UpdateCallerBlacklistRequest
{
    [DataMember(Order = 1)][Required] public string PbxBlacklistEntryId { get; set; } = string.Empty;
    [DataMember(Order = 2)][Required] public string PbxTenantId { get; set; } = string.Empty;
    [DataMember(Order = 3)] public string? TenantCode { get; set; }
    [DataMember(Order = 4)] public string? CallerNumber { get; set; }
    [DataMember(Order = 5)] public string? MatchType { get; set; }
    [DataMember(Order = 6)] public string? Reason { get; set; }
    [DataMember(Order = 7)] public bool? Enabled { get; set; }
}
