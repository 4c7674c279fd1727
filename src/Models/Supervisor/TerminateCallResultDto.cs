/*
 * Reports a call termination's outcome as a success flag, a message that starts empty, and an
 * optional termination ID.
 */
using System.Runtime.Serialization;
using ProtoBuf;

namespace cyvitix.telephony.contract.Models.Supervisor;

[DataContract]
public class TerminateCallResultDto
{
    [DataMember(Order = 1)]
    public bool Success { get; set; }

    [DataMember(Order = 2)]
    public string Message { get; set; } = string.Empty;

    [DataMember(Order = 3)]
    public string? TerminationId { get; set; }
}
