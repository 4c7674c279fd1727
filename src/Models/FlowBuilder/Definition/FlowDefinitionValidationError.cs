/*
 * One flow-definition validation problem as a code, a location path and a message; each defaults
 * to an empty string rather than null.
 */
using System.Runtime.Serialization;

namespace cyvitix.telephony.contract.Models.FlowBuilder.Definition;

[DataContract]
public class FlowDefinitionValidationError
{
    [DataMember(Order = 1)]
    public string Code { get; set; } = string.Empty;

    [DataMember(Order = 2)]
    public string Path { get; set; } = string.Empty;

    [DataMember(Order = 3)]
    public string Message { get; set; } = string.Empty;
}
