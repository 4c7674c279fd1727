/*
 * Asks for one page of a tenant's ring groups, optionally filtered by enabled state, search text,
 * short code or ids. It mirrors GetAllQueuesRequest without the stats option.
 */
using System.Runtime.Serialization;

namespace cyvitix.telephony.contract.Models.RingGroup;

[DataContract]
public class GetAllRingGroupsRequest
{
    [DataMember(Order = 1)]
    public string PbxTenantId { get; set; } = string.Empty;

    /// <summary>
    /// Paging defaults to page 1 with 50 items per page.
    /// </summary>
    [DataMember(Order = 2)]
    public int Page { get; set; } = 1;

    [DataMember(Order = 3)]
    public int PageSize { get; set; } = 50;

    [DataMember(Order = 4)]
    public bool? Enabled { get; set; }

    [DataMember(Order = 5)]
    public string? Search { get; set; }

    [DataMember(Order = 6)]
    public string? ShortCode { get; set; }

    [DataMember(Order = 7)]
    public List<string>? Ids { get; set; }
}
