/*
 * An internal selector for four string kinds: time, address, device time and GSM modem type.
 */
namespace Base
{

    internal enum TypString
    {
        eChoseTime = 0,    
        eChoseAdress = 1,
        eChoseTimeDevice = 2,
        eTypeGsmModem = 3,
    }
}
