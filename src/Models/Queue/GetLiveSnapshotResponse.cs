/*
 * Wraps one LiveSnapshotDto, which is created empty so that Snapshot starts non-null.
 */
using System.Runtime.Serialization;

namespace cyvitix.telephony.contract.Models.Queue;

[DataContract]
public class GetLiveSnapshotResponse
{
    [DataMember(Order = 1)]
    public LiveSnapshotDto Snapshot { get; set; } = new();
}
