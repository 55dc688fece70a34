/*
 * Zone kinds 0 to 2: alarm, fire or not used.
 */
namespace Base
{
    public enum TypeZone125
    {
        eAlarm = 0,
        eFire = 1,
        eNotUse = 2,
    }
}
