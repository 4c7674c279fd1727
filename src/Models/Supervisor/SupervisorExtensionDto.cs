/*
 * Describes an extension given supervisor rights in a tenant: its listen, whisper and barge
 * permissions, plus optional lists of allowed extensions and ring groups.
 */
using System.Runtime.Serialization;
using ProtoBuf;

namespace cyvitix.telephony.contract.Models.Supervisor;

[DataContract]
public class SupervisorExtensionDto
{
    [DataMember(Order = 1)]
    public string PbxSupervisorExtensionId { get; set; } = string.Empty;

    [DataMember(Order = 2)]
    public string PbxTenantId { get; set; } = string.Empty;

    [DataMember(Order = 3)]
    public string PbxExtensionId { get; set; } = string.Empty;

    [DataMember(Order = 4)]
    public string? Extension { get; set; }

    [DataMember(Order = 5)]
    public string? ExtensionName { get; set; }

    /// <summary>
    /// CanListen, CanWhisper, CanBarge and Enabled start true on a new instance, so a caller must
    /// set false explicitly to withhold a right.
    /// </summary>
    [DataMember(Order = 6)]
    public bool CanListen { get; set; } = true;

    [DataMember(Order = 7)]
    public bool CanWhisper { get; set; } = true;

    [DataMember(Order = 8)]
    public bool CanBarge { get; set; } = true;

    [DataMember(Order = 9)]
    public List<string>? AllowedExtensions { get; set; }

    [DataMember(Order = 10)]
    public List<string>? AllowedRingGroups { get; set; }

    [DataMember(Order = 11)]
    public bool Enabled { get; set; } = true;
}
