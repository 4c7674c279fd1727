/*
 * Kinds of event in a queue live stream, numbered explicitly.
 */
namespace cyvitix.telephony.contract.Models.Queue
{
    public enum LiveStreamEventKind
    {
        Snapshot = 0,
        Heartbeat = 1,
        Bye = 2,
        Error = 3,
    }
}
