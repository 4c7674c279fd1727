/*
 * Wraps one ExtensionPresenceDto, which is created empty so that Presence starts non-null.
 */
using System.Runtime.Serialization;

namespace cyvitix.telephony.contract.Models.Presence;

[DataContract]
public class GetExtensionPresenceResponse
{
    [DataMember(Order = 1)]
    public ExtensionPresenceDto Presence { get; set; } = new();
}
