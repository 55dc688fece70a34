/*
 * GM125 sensor kinds from 0 to 7, with eNotUse at zero as the default.
 */
namespace Base
{
    public enum TypeSensorGM125
    {
        eNotUse = 0,
        eSmoky = 1,
        eThermic = 2,
        eManual = 3,
        eSMK = 4,
        eSecurity_Information = 5,
        eSecurity_Sound = 6,
        eAddressTag = 7,
    }
}
