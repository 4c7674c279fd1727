/*
 * Returns the stored file record and a Success flag that stays false unless set.
 */
using System.Runtime.Serialization;

namespace cyvitix.telephony.contract.Models.MohClass;

[DataContract]
public class UploadMohFileResponse
{
    [DataMember(Order = 1)]
    public MohFileDto File { get; set; } = new();

    [DataMember(Order = 2)]
    public bool Success { get; set; } = false;
}
