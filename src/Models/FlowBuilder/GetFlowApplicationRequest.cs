using System.Runtime.Serialization;
using System.ComponentModel.DataAnnotations;

namespace cyvitix.telephony.contract.Models.FlowBuilder;

/// <summary>
/// Request to get a single flow application (step type)
/// </summary>
[DataContract]
public class GetFlowApplicationRequest
{
    /// <summary>Application/step type name</summary>
    [DataMember(Order = 1)]
    [Required]
    public string ApplicationName { get; set; } = string.Empty;
}
