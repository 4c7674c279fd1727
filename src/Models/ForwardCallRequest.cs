/*
 * Data contract for forwarding a call: record, tenant and call identifiers plus user, team and
 * external-number fields, all nullable.
 */
using System.Runtime.Serialization;

namespace cyvitix.telephony.contract.Models;

[DataContract]
public class ForwardCallRequest
{
    [DataMember(Order = 1)]
    public string? CallRecordId { get; set; }

    [DataMember(Order = 2)]
    public string? TenantCode { get; set; }

    [DataMember(Order = 3)]
    public string? UserId { get; set; }

    [DataMember(Order = 4)]
    public string? TeamId { get; set; }

    /// <summary>
    /// Kept as a plain string, so no number format is checked here.
    /// </summary>
    [DataMember(Order = 5)]
    public string? ExternalNumber { get; set; }

    [DataMember(Order = 6)]
    public string? CallSid { get; set; }
}
