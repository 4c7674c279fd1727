using System.Runtime.Serialization;

namespace cyvitix.telephony.contract.Models.FlowBuilder;

/// <summary>
/// Request to get all flow applications (step types)
/// </summary>
[DataContract]
public class GetAllFlowApplicationsRequest
{
    /// <summary>Include disabled applications (default: false, only enabled apps)</summary>
    [DataMember(Order = 1)]
    public bool? Enabled { get; set; }
}
