/*
 * Carries a single Success flag for a file delete; it stays false unless set.
 */
using System.Runtime.Serialization;

namespace cyvitix.telephony.contract.Models.MohClass;

[DataContract]
public class DeleteMohFileResponse
{
    [DataMember(Order = 1)]
    public bool Success { get; set; } = false;
}
