/*
 * Defines the contracts for asking whether one entity has flows set up: the request names a PBX
 * tenant, a scope type and an entity ID, and the response wraps one readiness record with entry
 * and handoff flags and nullable flow IDs. FlowDefinitionScopeDto separately ties a definition to
 * a UAM reference type and ID.
 */
using System.Runtime.Serialization;
using System.ComponentModel.DataAnnotations;
using cyvitix.telephony.contract.Models.FlowBuilder;

namespace cyvitix.telephony.contract.Models.FlowBuilder.Definition;

[DataContract]
public class FlowDefinitionScopeDto
{
    [DataMember(Order = 1)]
    [Required]
    public FlowDefinitionUamRefType UamRefType { get; set; }

    /// <summary>
    /// DataAnnotations validation of Required rejects the empty-string default, so a non-empty ID
    /// must be set.
    /// </summary>
    [DataMember(Order = 2)]
    [Required]
    public string UamRefId { get; set; } = string.Empty;
}

[DataContract]
public class EntityFlowReadinessDto
{
    [DataMember(Order = 1)]
    public FlowDefinitionUamRefType ScopeType { get; set; }

    [DataMember(Order = 2)]
    public string EntityId { get; set; } = string.Empty;

    [DataMember(Order = 3)]
    public bool HasEntryFlow { get; set; }

    [DataMember(Order = 4)]
    public string? MainFlowId { get; set; }

    [DataMember(Order = 5)]
    public bool HasHandoffFlow { get; set; }

    [DataMember(Order = 6)]
    public string? HandoffFlowId { get; set; }

    [DataMember(Order = 7)]
    public string? HandoffParentId { get; set; }
}

[DataContract]
public class GetEntityFlowReadinessRequest
{
    [DataMember(Order = 1)]
    public string PbxTenantId { get; set; } = string.Empty;

    [DataMember(Order = 2)]
    public FlowDefinitionUamRefType ScopeType { get; set; }

    [DataMember(Order = 3)]
    public string EntityId { get; set; } = string.Empty;
}

[DataContract]
public class GetEntityFlowReadinessResponse
{
    /// <summary>
    /// Starts as an empty readiness record rather than null.
    /// </summary>
    [DataMember(Order = 1)]
    public EntityFlowReadinessDto Readiness { get; set; } = new();
}
