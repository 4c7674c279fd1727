/*
 * Returns one page of ExtensionDto entries with the total count, paging figures and an optional
 * PBX tenant identifier.
 */
using System.Runtime.Serialization;

namespace cyvitix.telephony.contract.Models.Extension;

[DataContract]
public class GetAllExtensionsResponse
{
    /// <summary>
    /// Starts as an empty list rather than null.
    /// </summary>
    [DataMember(Order = 1)]
    public List<ExtensionDto> Extensions { get; set; } = new();

    [DataMember(Order = 2)]
    public int TotalCount { get; set; }

    [DataMember(Order = 3)]
    public int Page { get; set; }

    [DataMember(Order = 4)]
    public int PageSize { get; set; }

    [DataMember(Order = 5)]
    public string? PbxTenantId { get; set; }
}
