using System.Runtime.Serialization;

namespace cyvitix.telephony.contract.Models.FlowBuilder;

/// <summary>
/// Response containing all flows with steps
/// </summary>
[DataContract]
public class GetAllFlowsBuilderResponse
{
    /// <summary>Array of flows with steps</summary>
    [DataMember(Order = 1)]
    public List<FlowDto> Flows { get; set; } = new();

    /// <summary>Total count of flows</summary>
    [DataMember(Order = 2)]
    public int TotalCount { get; set; }

    /// <summary>Current page number</summary>
    [DataMember(Order = 3)]
    public int Page { get; set; }

    /// <summary>Page size used</summary>
    [DataMember(Order = 4)]
    public int PageSize { get; set; }
}
