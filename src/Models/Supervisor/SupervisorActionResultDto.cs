/*
 * Reports whether a supervisor action on a call succeeded, with a message that starts empty rather
 * than null and an optional supervisor channel.
 */
using System.Runtime.Serialization;
using ProtoBuf;

namespace cyvitix.telephony.contract.Models.Supervisor;

[DataContract]
public class SupervisorActionResultDto
{
    [DataMember(Order = 1)]
    public bool Success { get; set; }

    [DataMember(Order = 2)]
    public string Message { get; set; } = string.Empty;

    [DataMember(Order = 3)]
    public string? ActiveCallId { get; set; }

    [DataMember(Order = 4)]
    public string? SupervisorChannel { get; set; }
}
