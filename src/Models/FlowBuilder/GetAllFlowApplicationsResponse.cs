using System.Runtime.Serialization;

namespace cyvitix.telephony.contract.Models.FlowBuilder;

/// <summary>
/// Response containing all flow applications (step types)
/// </summary>
[DataContract]
public class GetAllFlowApplicationsResponse
{
    /// <summary>Array of flow applications</summary>
    [DataMember(Order = 1)]
    public List<FlowApplicationDto> Applications { get; set; } = new();

    /// <summary>Total count of applications</summary>
    [DataMember(Order = 2)]
    public int TotalCount { get; set; }
}
