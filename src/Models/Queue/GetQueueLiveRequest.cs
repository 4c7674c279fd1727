/*
 * Selects one queue for live stats. PbxQueueId is Required, while PbxTenantId may be left null.
 */
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace cyvitix.telephony.contract.Models.Queue;

[DataContract]
public class GetQueueLiveRequest
{
    [DataMember(Order = 1)]
    [Required]
    public string PbxQueueId { get; set; } = string.Empty;

    [DataMember(Order = 2)]
    public string? PbxTenantId { get; set; }
}
