/*
 * Reports only whether a queue deletion succeeded; an unset flag reads false.
 */
using System.Runtime.Serialization;

namespace cyvitix.telephony.contract.Models.Queue;

[DataContract]
public class DeleteQueueResponse
{
    [DataMember(Order = 1)]
    public bool Success { get; set; }
}
