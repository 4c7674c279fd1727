using System.Runtime.Serialization;
using System.ComponentModel.DataAnnotations;

namespace cyvitix.telephony.contract.Models.FlowBuilder;

/// <summary>
/// Request to create a new flow step
/// </summary>
[DataContract]
public class CreateFlowStepRequest
{
    /// <summary>PBX flow ID</summary>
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

    /// <summary>Priority (execution order)</summary>
    [DataMember(Order = 4)]
    [Required]
    public int Priority { get; set; }

    /// <summary>Step-type reference, for example CAMEL, STATISTICS, HANDOFF, HUNT, VOICEMAIL, or a custom step type</summary>
    [DataMember(Order = 5)]
    [Required]
    public string Application { get; set; } = string.Empty;

    /// <summary>Arguments/parameters for the application (JSON object)</summary>
    [DataMember(Order = 6)]
    public Dictionary<string, object>? Arguments { get; set; }

    /// <summary>Optional condition expression the step's <see cref="Enabled"/> flag must also
    /// come true against <c>runtimeFacts</c> on every Stasis start (for example
    /// <c>runtime.caller.departmentRequired == false</c>); responsible for any conditional
    /// behaviour, independent of <see cref="Enabled"/></summary>
    [DataMember(Order = 7)]
    public string? ConditionExpr { get; set; }

    /// <summary>Whether the flow step is active (default true). <c>false</c> is a persisted,
    /// administrator-disabled state regardless of <see cref="ConditionExpr"/>; <c>true</c> means the flow step is
    /// currently switched on and <see cref="ConditionExpr"/>, if set, is what actually decides whether it runs</summary>
    [DataMember(Order = 8)]
    public bool? Enabled { get; set; }
}
