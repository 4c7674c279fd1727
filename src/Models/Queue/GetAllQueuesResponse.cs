/*
 * Returns one page of QueueDto items with TotalCount, Page and PageSize, from which a client can
 * work out the page count; for example, 120 at size 50 gives 3 pages.
 */
using System.Runtime.Serialization;

namespace cyvitix.telephony.contract.Models.Queue;

[DataContract]
public class GetAllQueuesResponse
{
   [DataMember(Order = 1)]
    public List<QueueDto> Queues { get; set; } = new();
    
    [DataMember(Order = 2)]
    public int TotalCount { get; set; }
    
    [DataMember(Order = 3)]
    public int Page { get; set; }
    
    [DataMember(Order = 4)]
    public int PageSize { get; set; }

    [DataMember(Order = 5)]
    public string? PbxTenantId { get; set; }
}
