/*
 * Classifies time groups by purpose, using explicitly numbered enum values.
 */
namespace cyvitix.telephony.contract.Enums
{
    public enum TimeGroupType
    {
        BusinessHours = 0,
        OutOfHours = 1,
        SupportHours = 2,
        Custom = 3
    }
}
