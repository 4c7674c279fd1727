/*
 * Reports a phone-number deletion step by step, with separate flags for the DID record, the caller
 * ID record and whether the number was released, plus an overall Success. Every flag defaults to
 * false, and DeletedAt holds DateTime.MinValue unless set, so a partly filled response shows
 * nothing as done.
 */
using System.Runtime.Serialization;

namespace cyvitix.telephony.contract.Models.PhoneNumber;

[DataContract]
public class DeletePhoneNumberResponse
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
    public bool DidDeleted { get; set; } = false;

    [DataMember(Order = 6)]
    public bool CallerIdDeleted { get; set; } = false;

    [DataMember(Order = 7)]
    public bool WasReleased { get; set; } = false;

    [DataMember(Order = 8)]
    public DateTime DeletedAt { get; set; }

    [DataMember(Order = 9)]
    public bool Success { get; set; } = false;
}
