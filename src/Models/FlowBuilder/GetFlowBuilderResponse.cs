using System.Runtime.Serialization;

namespace cyvitix.telephony.contract.Models.FlowBuilder;

/// <summary>
/// Response containing flow with steps
/// </summary>
[DataContract]
public class GetFlowBuilderResponse
{
    /// <summary>Flow that was found with steps</summary>
    [DataMember(Order = 1)]
    public FlowDto Flow { get; set; } = new();
}
