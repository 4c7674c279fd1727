/*
 * Outcome of a caller blacklist update: the entry and tenant ids, a success flag, the update time
 * and an optional message, the same shape as the announcement update response.
 */
using System;
using System.Runtime.Serialization;

namespace cyvitix.telephony.contract.Models.Blacklist;

[DataContract]
public class UpdateCallerBlacklistResponse
{
    [DataMember(Order = 1)] public string PbxBlacklistEntryId { get; set; } = string.Empty;
    [DataMember(Order = 2)] public string PbxTenantId { get; set; } = string.Empty;
    [DataMember(Order = 3)] public bool Success { get; set; }
    [DataMember(Order = 4)] public DateTime UpdatedAt { get; set; }
    [DataMember(Order = 5)] public string? Message { get; set; }
}
