/*
 * Software device type codes. The values 4, 5 and 12 are unassigned, and eUnknown is 0xFF.
 */
namespace Base
{
    public enum TypeDeviceSoft
    {
        eMainPK = 0,
        eMainPU = 1,
        eMainMagistrator = 2,
        eMainGM3 = 3,
        /// <summary>
        /// Aliases: Grand shares 0 with PK, and PU shares 1, so the value alone cannot tell them
        /// apart.
        /// </summary>
        eMainGMV2Grand = eMainPK,
        eMainGMV2_PU = eMainPU,

        eKeyBoardPK = 6,
        eKeyBoardPU = 7,
        eKeyBoardMagistrator = 8,

        eDeviceRelay = 9,
        eDeviceKey = 10,
        eAccessPort = 11,
     
        eDeviceGSM = 13,
        eDeviceBY = 14,
        eUnknown = 0xFF
    }



}
