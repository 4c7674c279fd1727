/*
 * Returns a page of phone numbers with the total, the paging values, the tenant id, a Success flag
 * and a Message. Success has no initialiser and so starts false, Message starts null, and
 * PhoneNumbers starts as an empty list.
 */
using System.Runtime.Serialization;

namespace cyvitix.telephony.contract.Models.PhoneNumber;

[DataContract]
public class GetAllPhoneNumbersResponse
{
    [DataMember(Order = 1)]
    public List<PhoneNumberDto> PhoneNumbers { get; set; } = new();

    [DataMember(Order = 2)]
    public int Total { get; set; }

    [DataMember(Order = 3)]
    public int Page { get; set; }

    [DataMember(Order = 4)]
    public int PageSize { get; set; }

    [DataMember(Order = 5)]
    public string PbxTenantId { get; set; } = string.Empty;

    [DataMember(Order = 6)]
    public bool Success { get; set; }

    [DataMember(Order = 7)]
    public string Message { get; set; } = null!;
}
