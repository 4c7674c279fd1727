using System.Runtime.Serialization;

namespace cyvitix.telephony.contract.Models.FlowBuilder;

/// <summary>
/// Response containing created flow with steps
/// </summary>
[DataContract]
public class CreateFlowBuilderResponse
{
    /// <summary>Created flow with steps</summary>
    [DataMember(Order = 1)]
    public FlowDto Flow { get; set; } = new();

    /// <summary>Indicates if creation was successful</summary>
    [DataMember(Order = 2)]
    public bool Success { get; set; }
}
