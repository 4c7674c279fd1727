/*
 * Requests a page of a tenant's phone numbers; PbxTenantId is Required. Paging defaults to page 1
 * with 100 items per page, twice the default used for MOH class listings.
 */
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace cyvitix.telephony.contract.Models.PhoneNumber;

[DataContract]
public class GetAllPhoneNumbersRequest
{
    [DataMember(Order = 1)]
    [Required]
    public string PbxTenantId { get; set; } = string.Empty;

    [DataMember(Order = 2)]
    public string TenantCode { get; set; } = null!;

    [DataMember(Order = 3)]
    public int Page { get; set; } = 1;

    [DataMember(Order = 4)]
    public int PageSize { get; set; } = 100;
}
