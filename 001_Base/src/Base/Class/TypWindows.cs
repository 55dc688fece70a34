/*
 * Numbers nineteen window operations from 0 to 18. They cover loading and saving configuration,
 * logs, keys and phones, default settings and reset, adapter search, checks, system info and
 * closing.
 */
namespace Base
{
    public enum TypWindows
    {
        eLoadConfig = 0,
        eLoadLog = 1,
        eLoadLogMAG = 2,
        eLoadLogGM = 3,
        eSaveLog = 4,
        eLoadKeyTm = 5,
        eLoadTel = 6,
        eSaveConfigSms = 7,
        eSaveConfig = 8,
        eSaveEnd = 9,
        eLoadEnd = 10,
        eDefaultSetingDevice = 11,
        eDefaultSetingSms = 12,
        eDefaultReset = 13,
        eFindAdapter = 14,
        eEnableButton = 15,
        eCheck = 16,
        eGetInfoSystem = 17,
        eClose = 18,
    }
}
