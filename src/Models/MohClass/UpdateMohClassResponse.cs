/*
 * Returns the MOH class after the update with a Success flag that stays false unless set.
 */
using System.Runtime.Serialization;

namespace cyvitix.telephony.contract.Models.MohClass;

[DataContract]
public class UpdateMohClassResponse
{
    [DataMember(Order = 1)]
    public MohClassDto MohClass { get; set; } = new();

    [DataMember(Order = 2)]
    public bool Success { get; set; } = false;
}
