/*
 * Wraps one MOH class, initialised to an empty instance rather than null.
 */
using System.Runtime.Serialization;

namespace cyvitix.telephony.contract.Models.MohClass;

[DataContract]
public class GetMohClassResponse
{
    [DataMember(Order = 1)]
    public MohClassDto MohClass { get; set; } = new();
}
