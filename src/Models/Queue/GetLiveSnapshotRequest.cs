/*
 * Requests a LiveSnapshotDto for one tenant, with IncludeCallers choosing whether per-caller
 * detail is wanted.
 */
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace cyvitix.telephony.contract.Models.Queue;

[DataContract]
public class GetLiveSnapshotRequest
{
    /// <summary>
    /// Required rejects null, empty or whitespace strings, so the string.Empty default fails
    /// validation unless a tenant id is set.
    /// </summary>
    [DataMember(Order = 1)]
    [Required]
    public string PbxTenantId { get; set; } = string.Empty;

    // Empty list = all queues in the tenant.
    [DataMember(Order = 2)]
    public List<string> QueueIds { get; set; } = new();

    [DataMember(Order = 3)]
    public bool IncludeCallers { get; set; }

    [DataMember(Order = 4)]
    public string? TenantCode { get; set; }
}
