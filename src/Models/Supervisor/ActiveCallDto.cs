/*
 * Carries one in-progress call between services as a data contract. It pairs the caller's channel,
 * number and name with the answering agent's channel, extension and name, under a tenant ID and a
 * CDR ID. Each DataMember Order is that member's field number on the wire, so renumbering or
 * reusing one breaks readers that were built against the old numbers.
 */
using System.Runtime.Serialization;
using ProtoBuf;

namespace cyvitix.telephony.contract.Models.Supervisor;

[DataContract]
public class ActiveCallDto
{
    [DataMember(Order = 1)]
    public string PbxTenantId { get; set; } = string.Empty;

    [DataMember(Order = 2)]
    public string PbxCdrId { get; set; } = string.Empty;

    [DataMember(Order = 3)]
    public string? ActiveCallId { get; set; }

    [DataMember(Order = 4)]
    public string? BridgeId { get; set; }

    [DataMember(Order = 5)]
    public string? BridgeUniqueid { get; set; }

    [DataMember(Order = 6)]
    public string CallerChannel { get; set; } = string.Empty;

    [DataMember(Order = 7)]
    public string? CallerNumber { get; set; }

    [DataMember(Order = 8)]
    public string? CallerName { get; set; }

    [DataMember(Order = 9)]
    public string AgentChannel { get; set; } = string.Empty;

    [DataMember(Order = 10)]
    public string AgentExtension { get; set; } = string.Empty;

    [DataMember(Order = 11)]
    public string? AgentName { get; set; }

    /// <summary>
    /// CallState starts as "answered" and Direction as "inbound" on a new instance; both are free
    /// strings that the type does not check.
    /// </summary>
    [DataMember(Order = 12)]
    public string CallState { get; set; } = "answered";

    [DataMember(Order = 13)]
    public string Direction { get; set; } = "inbound";

    [DataMember(Order = 14)]
    public string? Dnid { get; set; }

    [DataMember(Order = 15)]
    public string? FlowId { get; set; }

    [DataMember(Order = 16)]
    public DateTime? StartTime { get; set; }

    [DataMember(Order = 17)]
    public DateTime? AnswerTime { get; set; }

    [DataMember(Order = 18)]
    public int? Duration { get; set; }
}
