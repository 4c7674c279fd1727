/*
 * Returns a queue's agents as QueueMemberDto entries, together with a count.
 */
using System.Runtime.Serialization;
using cyvitix.telephony.contract.Models.QueueMember;

namespace cyvitix.telephony.contract.Models.Queue;

[DataContract]
public class ListQueueAgentsResponse
{
    [DataMember(Order = 1)]
    public List<QueueMemberDto> Agents { get; set; } = new();

    /// <summary>
    /// TotalCount is a separate field and is not derived from Agents.
    /// </summary>
    [DataMember(Order = 2)]
    public int TotalCount { get; set; }
}
