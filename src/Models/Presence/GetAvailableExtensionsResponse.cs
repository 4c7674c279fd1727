/*
 * Returns extensions as plain strings in a list that starts empty rather than null.
 */
using System.Runtime.Serialization;

namespace cyvitix.telephony.contract.Models.Presence;

[DataContract]
public class GetAvailableExtensionsResponse
{
    [DataMember(Order = 1)]
    public List<string> Extensions { get; set; } = new();
}
