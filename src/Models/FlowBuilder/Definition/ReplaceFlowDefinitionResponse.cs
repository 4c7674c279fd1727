/*
 * Reports a replace result with the same first five fields as a save response (success, root flow
 * ID, flow and step ID maps, root flow), plus the replaced main flow ID and the rebound phone
 * numbers.
 */
using System.Runtime.Serialization;

namespace cyvitix.telephony.contract.Models.FlowBuilder.Definition;

[DataContract]
public class ReplaceFlowDefinitionResponse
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

    [DataMember(Order = 6)]
    public string? ReplacedMainFlowId { get; set; }

    [DataMember(Order = 7)]
    public int ReboundPhoneNumberCount { get; set; }

    [DataMember(Order = 8)]
    public List<string> ReboundPhoneNumbers { get; set; } = new();
}
