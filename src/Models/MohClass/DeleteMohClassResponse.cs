/*
 * Reports whether the delete succeeded; Success defaults to false.
 */
using System.Runtime.Serialization;

namespace cyvitix.telephony.contract.Models.MohClass;

[DataContract]
public class DeleteMohClassResponse
{
    [DataMember(Order = 1)]
    public bool Success { get; set; } = false;
}
