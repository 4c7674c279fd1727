/*
 * Kinds of recorded announcement, each given an explicit integer so a member's stored or
 * transmitted value does not shift.
 */
namespace cyvitix.telephony.contract.Enums
{
    public enum AnnouncementType
    {
        Voicemail = 0,
        CallWaiting = 1,
        CallHold = 2,
        AutoAttendantWelcome = 3,
        AutoAttendantMenu = 4,
        OutOfHours = 5,
        TeamAgentsNotAvailable = 6,
        CallReconnect = 7,
        AgentNotAvailable = 8,
        Welcome = 9
    }
}
