/*
 * Asks for one page of a tenant's queues, optionally narrowed by enabled state, search text, short
 * code or an explicit id list.
 */
using System.Runtime.Serialization;

namespace cyvitix.telephony.contract.Models.Queue;

[DataContract]
public class GetAllQueuesRequest
{
    [DataMember(Order = 1)]
    public string PbxTenantId { get; set; } = string.Empty;

    /// <summary>
    /// If the caller sets neither value, the defaults give the first page of 50; Page counts from
    /// 1, not 0.
    /// </summary>
    [DataMember(Order = 2)]
    public int Page { get; set; } = 1;

    [DataMember(Order = 3)]
    public int PageSize { get; set; } = 50;

    [DataMember(Order = 4)]
    public bool? Enabled { get; set; }

    // Real-time stats enrichment.
    [DataMember(Order = 5)]
    public bool? IncludeStats { get; set; }

    [DataMember(Order = 6)]
    public string? Search { get; set; }

    [DataMember(Order = 7)]
    public string? ShortCode { get; set; }

    [DataMember(Order = 8)]
    public List<string>? Ids { get; set; }
}
