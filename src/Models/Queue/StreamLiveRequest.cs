/*
 * Asks for a live stream for one tenant, with a list of queue IDs. PbxTenantId is Required, and
 * QueueIds starts as an empty list rather than null.
 */
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace cyvitix.telephony.contract.Models.Queue;

[DataContract]
public class StreamLiveRequest
{
    [DataMember(Order = 1)]
    [Required]
    public string PbxTenantId { get; set; } = string.Empty;

    [DataMember(Order = 2)]
    public List<string> QueueIds { get; set; } = new();

    [DataMember(Order = 3)]
    public string? TenantCode { get; set; }
}
