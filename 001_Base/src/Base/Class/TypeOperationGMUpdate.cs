/*
 * Update operations; eDefaultSetings shares 0 with eGetInfo, so the two are the same value.
 */
namespace Base
{
    public enum TypeOperationGMUpdate
    {
        eGetInfo = 0,
        eClearCrc = 1,
        eResetDevice = 2,
        eDefaultSetings = eGetInfo, // запрос 0x9f
    }
}
