using System.Runtime.Serialization;
using System.ComponentModel.DataAnnotations;

namespace cyvitix.telephony.contract.Models.FlowBuilder;

/// <summary>
/// Request to delete a flow builder flow
/// </summary>
[DataContract]
public class DeleteFlowBuilderRequest
{
    /// <summary>PBX flow ID to delete</summary>
    [DataMember(Order = 1)]
    [Required]
    public string PbxFlowId { get; set; } = string.Empty;

    /// <summary>PBX tenant identifier</summary>
    [DataMember(Order = 2)]
    [Required]
    public string PbxTenantId { get; set; } = string.Empty;

    /// <summary>Optional tenant code for the new service contract</summary>
    [DataMember(Order = 3)]
    public string? TenantCode { get; set; }
}
