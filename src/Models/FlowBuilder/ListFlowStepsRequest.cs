using System.Runtime.Serialization;
using System.ComponentModel.DataAnnotations;

namespace cyvitix.telephony.contract.Models.FlowBuilder;

/// <summary>
/// Request to list flow steps
/// </summary>
[DataContract]
public class ListFlowStepsRequest
{
    /// <summary>PBX flow ID</summary>
    [DataMember(Order = 1)]
    [Required]
    public string PbxFlowId { get; set; } = string.Empty;

    /// <summary>PBX tenant identifier</summary>
    [DataMember(Order = 2)]
    [Required]
    public string PbxTenantId { get; set; } = string.Empty;
}
