/*
 * Describes one flow inside a flow definition: optional identifiers, a name, optional description
 * and enabled flag, and its list of FlowDefinitionStepDto entries.
 */
using System.Runtime.Serialization;

namespace cyvitix.telephony.contract.Models.FlowBuilder.Definition;

[DataContract]
public class FlowDefinitionNodeDto
{
    [DataMember(Order = 1)]
    public string? PbxFlowId { get; set; }

    /// <summary>
    /// Both this and PbxFlowId are nullable, so a node can be sent with neither set.
    /// </summary>
    [DataMember(Order = 2)]
    public string? ClientKey { get; set; }

    [DataMember(Order = 3)]
    public string Name { get; set; } = string.Empty;

    [DataMember(Order = 4)]
    public string? Description { get; set; }

    [DataMember(Order = 5)]
    public bool? Enabled { get; set; }

    /// <summary>
    /// Starts empty rather than null.
    /// </summary>
    [DataMember(Order = 6)]
    public List<FlowDefinitionStepDto> Steps { get; set; } = new();
}
