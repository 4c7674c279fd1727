/*
 * Holds both sides of a time group delete. The request names the group and its tenant, both
 * Required, and the response echoes them with a delete time and a success flag.
 */
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using ProtoBuf;

namespace cyvitix.telephony.contract.Models.TimeGroup;

[DataContract]
public class DeleteTimeGroupRequest
{
    [DataMember(Order = 1)]
    [Required]
    public string PbxTimeGroupId { get; set; } = string.Empty;

    [DataMember(Order = 2)]
    [Required]
    public string PbxTenantId { get; set; } = string.Empty;

    [DataMember(Order = 3)]
    public string? TenantCode { get; set; }
}

[DataContract]
public class DeleteTimeGroupResponse
{
    [DataMember(Order = 1)]
    public string PbxTimeGroupId { get; set; } = string.Empty;

    [DataMember(Order = 2)]
    public string PbxTenantId { get; set; } = string.Empty;

    /// <summary>
    /// DeletedAt is a non-nullable DateTime, so an unset value is DateTime.MinValue rather than
    /// null.
    /// </summary>
    [DataMember(Order = 3)]
    public DateTime DeletedAt { get; set; }

    [DataMember(Order = 4)]
    public bool Success { get; set; }
}
