using System.Runtime.Serialization;
using ProtoBuf;

namespace cyvitix.telephony.contract.Models.Supervisor;

/// <summary>
/// Listen, whisper, barge and recording inclusion default to true. ContractModel makes true their
/// wire default, so a false value is sent and read back as false.
/// </summary>
[DataContract]
public class SupervisorConfigDto
{
    [DataMember(Order = 1)]
    public string PbxSupervisorConfigId { get; set; } = string.Empty;

    [DataMember(Order = 2)]
    public string PbxTenantId { get; set; } = string.Empty;

    [DataMember(Order = 3)]
    public bool SupervisorEnabled { get; set; }

    [DataMember(Order = 4)]
    public bool ListenEnabled { get; set; } = true;

    [DataMember(Order = 5)]
    public bool WhisperEnabled { get; set; } = true;

    [DataMember(Order = 6)]
    public bool BargeEnabled { get; set; } = true;

    /// <summary>
    /// Join tone and agent announcement default to false.
    /// </summary>
    [DataMember(Order = 7)]
    public bool SupervisorJoinTone { get; set; }

    [DataMember(Order = 8)]
    public bool AnnounceSupervisorToAgent { get; set; }

    [DataMember(Order = 9)]
    public bool IncludeSupervisorInRecording { get; set; } = true;

    [DataMember(Order = 10)]
    public DateTime? CreatedAt { get; set; }

    [DataMember(Order = 11)]
    public DateTime? UpdatedAt { get; set; }
}
