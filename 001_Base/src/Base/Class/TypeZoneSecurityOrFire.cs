/*
 * GM125 zone kinds 0 to 3: security, fire, any or not used.
 */
namespace Base
{
    public enum TypeZoneSecurityOrFireGM125
    {
        eSecurity = 0,
        eFire = 1,
        eAny = 2,
        eNotUse = 3,
    }
}
