using System.Runtime.Serialization;

namespace cyvitix.telephony.contract.Models.FlowBuilder;

/// <summary>
/// Response containing updated flow step
/// </summary>
[DataContract]
public class UpdateFlowStepResponse
{
    /// <summary>Updated flow step</summary>
    [DataMember(Order = 1)]
    public FlowStepDto Step { get; set; } = new();

    /// <summary>Indicates if update was successful</summary>
    [DataMember(Order = 2)]
    public bool Success { get; set; }
}
