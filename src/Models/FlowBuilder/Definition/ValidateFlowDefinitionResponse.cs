/*
 * Returns whether a flow definition is valid together with its list of errors, which starts empty.
 */
using System.Runtime.Serialization;

namespace cyvitix.telephony.contract.Models.FlowBuilder.Definition;

[DataContract]
public class ValidateFlowDefinitionResponse
{
    [DataMember(Order = 1)]
    public bool IsValid { get; set; }

    [DataMember(Order = 2)]
    public List<FlowDefinitionValidationError> Errors { get; set; } = new();
}
