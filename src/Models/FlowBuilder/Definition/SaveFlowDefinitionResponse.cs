/*
 * Reports a save result: a success flag, the root PBX flow ID, string-to-string ID maps for flows
 * and steps, and optionally the root flow.
 */
using System.Runtime.Serialization;

namespace cyvitix.telephony.contract.Models.FlowBuilder.Definition;

[DataContract]
public class SaveFlowDefinitionResponse
{
    [DataMember(Order = 1)]
    public bool Success { get; set; }

    [DataMember(Order = 2)]
    public string? RootPbxFlowId { get; set; }

    [DataMember(Order = 3)]
    public Dictionary<string, string> FlowIds { get; set; } = new();

    [DataMember(Order = 4)]
    public Dictionary<string, string> StepIds { get; set; } = new();

    [DataMember(Order = 5)]
    public FlowDto? RootFlow { get; set; }
}
