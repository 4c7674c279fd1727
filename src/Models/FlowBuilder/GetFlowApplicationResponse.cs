using System.Runtime.Serialization;

namespace cyvitix.telephony.contract.Models.FlowBuilder;

/// <summary>
/// Response containing a single flow application (step type) by name
/// </summary>
[DataContract]
public class GetFlowApplicationResponse
{
    /// <summary>Flow application, or default when not found</summary>
    [DataMember(Order = 1)]
    public FlowApplicationDto Application { get; set; } = new();
}
