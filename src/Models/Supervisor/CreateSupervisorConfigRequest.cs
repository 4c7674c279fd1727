/*
 * Requests creation of a tenant's supervisor settings; each flag is a nullable bool, so null stays
 * distinct from an explicit false.
 */
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using ProtoBuf;

namespace cyvitix.telephony.contract.Models.Supervisor;

[DataContract]
public class CreateSupervisorConfigRequest
{
    /// <summary>
    /// Required rejects empty strings by default, so the initial string.Empty fails validation
    /// until a tenant ID is set.
    /// </summary>
    [DataMember(Order = 1)]
    [Required]
    public string PbxTenantId { get; set; } = string.Empty;

    [DataMember(Order = 2)]
    public string? TenantCode { get; set; }

    [DataMember(Order = 3)]
    public bool? SupervisorEnabled { get; set; }

    [DataMember(Order = 4)]
    public bool? ListenEnabled { get; set; }

    [DataMember(Order = 5)]
    public bool? WhisperEnabled { get; set; }

    [DataMember(Order = 6)]
    public bool? BargeEnabled { get; set; }

    [DataMember(Order = 7)]
    public bool? SupervisorJoinTone { get; set; }

    [DataMember(Order = 8)]
    public bool? AnnounceSupervisorToAgent { get; set; }

    [DataMember(Order = 9)]
    public bool? IncludeSupervisorInRecording { get; set; }
}
