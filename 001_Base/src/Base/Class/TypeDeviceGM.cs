/*
 * Device family codes from 0 to 8, with Unidentified at 8 as the final member.
 */
namespace Base
{
    public enum TypeDeviceGM
    {
        GMApc = 0,
        GM125 = 1,
        GMV2Mag = 2,
        GMV2Grand = 3,
        GMV2_PU = 4,
        GMV2_UpdateSoft = 5,
        UpdateSoftProgramm = 6,
        GMLog = 7,
        Unidentified = 8,
    }

}
