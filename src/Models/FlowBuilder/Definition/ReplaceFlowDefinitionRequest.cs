/*
 * Wraps a save request as the definition to replace, plus a flag for rebinding assigned phone
 * numbers that defaults to true.
 */
using System.Runtime.Serialization;
using System.ComponentModel.DataAnnotations;

namespace cyvitix.telephony.contract.Models.FlowBuilder.Definition;

[DataContract]
public class ReplaceFlowDefinitionRequest
{
    [DataMember(Order = 1)]
    [Required]
    public SaveFlowDefinitionRequest Definition { get; set; } = new();

    [DataMember(Order = 2)]
    public bool RebindAssignedPhoneNumbers { get; set; } = true;
}
