/*
 * Returns the created MOH class with a Success flag that defaults to false, so an unset response
 * reads as failure.
 */
using System.Runtime.Serialization;

namespace cyvitix.telephony.contract.Models.MohClass;

[DataContract]
public class CreateMohClassResponse
{
    [DataMember(Order = 1)]
    public MohClassDto MohClass { get; set; } = new();

    [DataMember(Order = 2)]
    public bool Success { get; set; } = false;
}
