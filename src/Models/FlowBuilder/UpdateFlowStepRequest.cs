using System.Runtime.Serialization;
using System.ComponentModel.DataAnnotations;

namespace cyvitix.telephony.contract.Models.FlowBuilder;

/// <summary>
/// Request to update a flow step
/// </summary>
[DataContract]
public class UpdateFlowStepRequest
{
    /// <summary>PBX flow ID</summary>
    [DataMember(Order = 1)]
    [Required]
    public string PbxFlowId { get; set; } = string.Empty;

    /// <summary>PBX step ID to update</summary>
    [DataMember(Order = 2)]
    [Required]
    public string PbxStepId { get; set; } = string.Empty;

    /// <summary>PBX tenant identifier</summary>
    [DataMember(Order = 3)]
    [Required]
    public string PbxTenantId { get; set; } = string.Empty;

    /// <summary>Optional tenant code for the new service contract</summary>
    [DataMember(Order = 4)]
    public string? TenantCode { get; set; }

    /// <summary>New priority (optional)</summary>
    [DataMember(Order = 5)]
    public int? Priority { get; set; }

    /// <summary>New step-type reference (optional), for example CAMEL, STATISTICS, HANDOFF, HUNT, VOICEMAIL, or a custom step type</summary>
    [DataMember(Order = 6)]
    public string? Application { get; set; }

    /// <summary>New arguments (optional)</summary>
    [DataMember(Order = 7)]
    public Dictionary<string, object>? Arguments { get; set; }

    /// <summary>New condition expression (optional)</summary>
    [DataMember(Order = 8)]
    public string? ConditionExpr { get; set; }

    /// <summary>New enabled state (optional). Omitted means no change; present `false` disables
    /// the flow step across engines and is independent of <see cref="ConditionExpr"/></summary>
    [DataMember(Order = 9)]
    public bool? Enabled { get; set; }
}
