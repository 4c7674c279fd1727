using System.Runtime.Serialization;

namespace cyvitix.telephony.contract.Models.FlowBuilder;

/// <summary>
/// Response containing updated flow with steps
/// </summary>
[DataContract]
public class UpdateFlowBuilderResponse
{
    /// <summary>Updated flow with steps</summary>
    [DataMember(Order = 1)]
    public FlowDto Flow { get; set; } = new();

    /// <summary>Indicates if update was successful</summary>
    [DataMember(Order = 2)]
    public bool Success { get; set; }
}
