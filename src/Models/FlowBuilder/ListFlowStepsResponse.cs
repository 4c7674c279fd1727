using System.Runtime.Serialization;

namespace cyvitix.telephony.contract.Models.FlowBuilder;

/// <summary>
/// Response containing flow steps list
/// </summary>
[DataContract]
public class ListFlowStepsResponse
{
    /// <summary>Array of flow steps</summary>
    [DataMember(Order = 1)]
    public List<FlowStepDto> Steps { get; set; } = new();
}
