using System.Runtime.Serialization;
using System.ComponentModel.DataAnnotations;
using cyvitix.telephony.contract.Models.FlowBuilder.Definition;

namespace cyvitix.telephony.contract.Models.FlowBuilder;

/// <summary>
/// Request to get all flow builder flows
/// </summary>
[DataContract]
public class GetAllFlowsBuilderRequest
{
    /// <summary>PBX tenant identifier</summary>
    [DataMember(Order = 1)]
    [Required]
    public string PbxTenantId { get; set; } = string.Empty;

    /// <summary>Page number for pagination</summary>
    [DataMember(Order = 2)]
    public int Page { get; set; } = 1;

    /// <summary>Page size for pagination</summary>
    [DataMember(Order = 3)]
    public int PageSize { get; set; } = 20;

    /// <summary>Filter by enabled status</summary>
    [DataMember(Order = 4)]
    public bool? Enabled { get; set; }

    /// <summary>Filter by UAM scope type (Security, Role, or User)</summary>
    [DataMember(Order = 5)]
    public FlowDefinitionUamRefType? UamRefType { get; set; }

    /// <summary>Filter by UAM reference ID</summary>
    [DataMember(Order = 6)]
    public string? UamRefId { get; set; }

    /// <summary>Filter by exact flow key (for example EntryPoint or TimeGroupHandling)</summary>
    [DataMember(Order = 7)]
    public string? Key { get; set; }

    /// <summary>Filter to the direct child flows of one parent flow</summary>
    [DataMember(Order = 8)]
    public string? ParentId { get; set; }

    /// <summary>Search term for flow key or K1 variable name</summary>
    [DataMember(Order = 9)]
    public string? Search { get; set; }

    /// <summary>Restrict results to specific flow IDs</summary>
    [DataMember(Order = 10)]
    public List<string>? Ids { get; set; }

    /// <summary>Exclude generated Time Group and Feature Group child flows from the listing</summary>
    [DataMember(Order = 11)]
    public bool? HideGenerated { get; set; }
}
