/*
 * Pairs a time group identifier with a match flow node and a no-match flow node, plus optional
 * flow IDs for each branch.
 */
using System.Runtime.Serialization;

namespace cyvitix.telephony.contract.Models.FlowBuilder.Definition;

[DataContract]
public class FlowTimeRoutingDto
{
    [DataMember(Order = 1)]
    public string TimeGroupId { get; set; } = string.Empty;

    [DataMember(Order = 2)]
    public FlowDefinitionNodeDto MatchFlow { get; set; } = new();

    /// <summary>
    /// Like MatchFlow, this starts as an empty node rather than null.
    /// </summary>
    [DataMember(Order = 3)]
    public FlowDefinitionNodeDto NomatchFlow { get; set; } = new();

    [DataMember(Order = 4)]
    public string? MatchFlowId { get; set; }

    [DataMember(Order = 5)]
    public string? NomatchFlowId { get; set; }
}
