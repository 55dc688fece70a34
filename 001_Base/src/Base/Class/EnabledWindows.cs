/*
 * Numbers four read modes, log, APC, GMV2 and SMS, from 0 to 3.
 */
namespace Base
{
    public enum EnabledWindows
    {
        eReadLog = 0,
        eReadApc = 1,
        eReadGMV2 = 2,
        eReadSms = 3
    }
}
