/*
 * Adds one PBX user to one queue in a tenant, with an optional penalty and enabled flag.
 */
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace cyvitix.telephony.contract.Models.QueueMember;

[DataContract]
public class AddQueueMemberRequest
{
    [DataMember(Order = 1)]
    [Required]
    public string PbxTenantId { get; set; } = string.Empty;

    [DataMember(Order = 2)]
    [Required]
    public string PbxQueueId { get; set; } = string.Empty;

    [DataMember(Order = 3)]
    [Required]
    public string PbxUserId { get; set; } = string.Empty;

    /// <summary>
    /// Penalty and Enabled are nullable, so leaving them out is distinct from sending 0 or false.
    /// </summary>
    [DataMember(Order = 4)]
    public int? Penalty { get; set; }

    [DataMember(Order = 5)]
    public bool? Enabled { get; set; }

    [DataMember(Order = 6)]
    public string? TenantCode { get; set; }
}
