/*
 * Wraps one TenantPresenceSummaryDto, which is created empty so that Summary starts non-null.
 */
using System.Runtime.Serialization;

namespace cyvitix.telephony.contract.Models.Presence;

[DataContract]
public class GetTenantPresenceResponse
{
    [DataMember(Order = 1)]
    public TenantPresenceSummaryDto Summary { get; set; } = new();
}
