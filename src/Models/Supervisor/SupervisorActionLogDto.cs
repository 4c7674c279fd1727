/*
 * Records one supervisor action against a call, keyed by a non-null log ID, while every other
 * member, the tenant ID included, may be null.
 */
using System.Runtime.Serialization;
using ProtoBuf;

namespace cyvitix.telephony.contract.Models.Supervisor;

[DataContract]
public class SupervisorActionLogDto
{
    [DataMember(Order = 1)]
    public string PbxLogId { get; set; } = string.Empty;

    [DataMember(Order = 2)]
    public string? PbxTenantId { get; set; }

    [DataMember(Order = 3)]
    public string? ActiveCallId { get; set; }

    [DataMember(Order = 4)]
    public string? CdrId { get; set; }

    [DataMember(Order = 5)]
    public string? SupervisorExtension { get; set; }

    [DataMember(Order = 6)]
    public string? AgentExtension { get; set; }

    /// <summary>
    /// Action is a free string, and the type does not limit its values.
    /// </summary>
    [DataMember(Order = 7)]
    public string? Action { get; set; }

    [DataMember(Order = 8)]
    public DateTime? ActionTime { get; set; }
}
