/*
 * Data contract for authorizing a call forward, carrying nullable previous-record, remote-call and
 * tenant identifiers in a fixed serialization order.
 */
using System.Runtime.Serialization;

namespace cyvitix.telephony.contract.Models;

[DataContract]
public class AuthorizeCallForwardRequest
{
    [DataMember(Order = 1)]
    public string? PreviousCallRecordId { get; set; }

    [DataMember(Order = 2)]
    public string? CallRemoteId { get; set; }

    [DataMember(Order = 3)]
    public string? TenantCode { get; set; }
}
