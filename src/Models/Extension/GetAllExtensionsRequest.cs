/*
 * Holds the query for a paged extension listing for one tenant code, with optional search, short
 * code and ID filters.
 */
using System.Runtime.Serialization;

namespace cyvitix.telephony.contract.Models.Extension;

[DataContract]
public class GetAllExtensionsRequest
{
    [DataMember(Order = 1)]
    public string TenantCode { get; set; } = string.Empty;

    /// <summary>
    /// Page defaults to 1 and PageSize to 50; no range check is made here.
    /// </summary>
    [DataMember(Order = 2)]
    public int Page { get; set; } = 1;

    [DataMember(Order = 3)]
    public int PageSize { get; set; } = 50;

    [DataMember(Order = 4)]
    public string? Search { get; set; }

    [DataMember(Order = 5)]
    public string? ShortCode { get; set; }

    [DataMember(Order = 6)]
    public List<string>? Ids { get; set; }
}
