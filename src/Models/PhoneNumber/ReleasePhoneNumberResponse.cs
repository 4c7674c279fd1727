/*
 * Reports a release with the DID and caller ID ids, the tenant and the number. ReleasedAt holds
 * DateTime.MinValue unless set, and Success defaults to false.
 */
using System.Runtime.Serialization;

namespace cyvitix.telephony.contract.Models.PhoneNumber;

[DataContract]
public class ReleasePhoneNumberResponse
{
    [DataMember(Order = 1)]
    public string PbxDidId { get; set; } = string.Empty;

    [DataMember(Order = 2)]
    public string PbxCallerIdId { get; set; } = string.Empty;

    [DataMember(Order = 3)]
    public string PbxTenantId { get; set; } = string.Empty;

    [DataMember(Order = 4)]
    public string PhoneNumber { get; set; } = string.Empty;

    [DataMember(Order = 5)]
    public DateTime ReleasedAt { get; set; }

    [DataMember(Order = 6)]
    public bool Success { get; set; } = false;
}
