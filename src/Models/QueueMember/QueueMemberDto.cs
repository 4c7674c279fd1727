/*
 * Describes one queue member: its member, queue and extension IDs, optional display names,
 * penalty, enabled and paused flags, call and registration states, and creation time. The add,
 * pause, unpause, update, list and replace responses all reuse it.
 */
using System.Runtime.Serialization;

namespace cyvitix.telephony.contract.Models.QueueMember;

[DataContract]
public class QueueMemberDto
{
    [DataMember(Order = 1)]
    public string PbxMemberId { get; set; } = string.Empty;

    [DataMember(Order = 2)]
    public string PbxQueueId { get; set; } = string.Empty;

    [DataMember(Order = 3)]
    public string ExtensionId { get; set; } = string.Empty;

    [DataMember(Order = 4)]
    public string? ExtensionName { get; set; }

    [DataMember(Order = 5)]
    public string? ExtensionNumber { get; set; }

    [DataMember(Order = 6)]
    public string? UserName { get; set; }

    [DataMember(Order = 7)]
    public int Penalty { get; set; }

    [DataMember(Order = 8)]
    public bool Enabled { get; set; }

    /// <summary>
    /// Paused is bool? while Enabled is bool, so Paused can be unknown, whereas Enabled always
    /// reads true or false.
    /// </summary>
    [DataMember(Order = 9)]
    public bool? Paused { get; set; }

    [DataMember(Order = 10)]
    public string? CallState { get; set; }

    [DataMember(Order = 11)]
    public string? RegistrationState { get; set; }

    [DataMember(Order = 12)]
    public DateTime? CreatedAt { get; set; }
}
