/*
 * Reports the outcome of a phone-number assignment by echoing the identifiers involved, with a
 * timestamp and a success flag.
 */
using System.Runtime.Serialization;

namespace cyvitix.telephony.contract.Models.PhoneNumber;

[DataContract]
public class AssignPhoneNumberResponse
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
    public string? PbxFlowId { get; set; }

    [DataMember(Order = 6)]
    public string? ExtensionId { get; set; }

    [DataMember(Order = 7)]
    public string UsedById { get; set; } = string.Empty;

    [DataMember(Order = 8)]
    public string UsedByType { get; set; } = string.Empty;

    /// <summary>
    /// AssignedAt is a non-nullable DateTime, so if it is never set it reads as DateTime.MinValue
    /// rather than null.
    /// </summary>
    [DataMember(Order = 9)]
    public DateTime AssignedAt { get; set; }

    /// <summary>
    /// Success defaults to false, so a response built without setting it reads as a failure.
    /// </summary>
    [DataMember(Order = 10)]
    public bool Success { get; set; }
}
