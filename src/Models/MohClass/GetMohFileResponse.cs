/*
 * Wraps one file record, initialised to an empty instance rather than null.
 */
using System.Runtime.Serialization;

namespace cyvitix.telephony.contract.Models.MohClass;

[DataContract]
public class GetMohFileResponse
{
    [DataMember(Order = 1)]
    public MohFileDto File { get; set; } = new();
}
