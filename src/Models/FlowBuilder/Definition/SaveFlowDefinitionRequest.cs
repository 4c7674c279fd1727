/*
 * Carries a whole flow definition to save: tenant, kind and root node are marked Required, while
 * time routing and scope are optional and default to null.
 */
using System.Runtime.Serialization;
using System.ComponentModel.DataAnnotations;

namespace cyvitix.telephony.contract.Models.FlowBuilder.Definition;

[DataContract]
public class SaveFlowDefinitionRequest
{
    /// <summary>PBX tenant identifier</summary>
    [DataMember(Order = 1)]
    [Required]
    public string PbxTenantId { get; set; } = string.Empty;

    /// <summary>Optional tenant code for the new service contract</summary>
    [DataMember(Order = 2)]
    public string? TenantCode { get; set; }

    [DataMember(Order = 3)]
    [Required]
    public FlowDefinitionKind Kind { get; set; }

    [DataMember(Order = 4)]
    [Required]
    public FlowDefinitionNodeDto Root { get; set; } = new();

    [DataMember(Order = 5)]
    public FlowTimeRoutingDto? TimeRouting { get; set; }

    /// <summary>
    /// Left null, no UAM scope is sent; when set, its type and ID both carry Required attributes.
    /// </summary>
    [DataMember(Order = 6)]
    public FlowDefinitionScopeDto? Scope { get; set; }
}
