using System.Runtime.Serialization;

namespace cyvitix.telephony.contract.Models.FlowBuilder;

/// <summary>
/// Response containing created flow step
/// </summary>
[DataContract]
public class CreateFlowStepResponse
{
    /// <summary>Created flow step</summary>
    [DataMember(Order = 1)]
    public FlowStepDto Step { get; set; } = new();

    /// <summary>Indicates if creation was successful</summary>
    [DataMember(Order = 2)]
    public bool Success { get; set; }
}
