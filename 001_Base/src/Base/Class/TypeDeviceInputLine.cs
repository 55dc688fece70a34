namespace Base
{
    public enum TypeDeviceInputLineGM125
    {
        eKeyBoard = 0, // кнопочное устройство
        eAPS = 1,
        eRelay = 2,
        eKey = 3,  // ключ контроля 
        eNotUse = 4
    }

    public enum TypeDeviceInputLineGMMAG
    {
        eMag = 0, // ведущий
        eKeyBoard = 1, // кнопочное устройство
        eGrandMag = 2,
        eBUPURIP = 3, // бупуRIP
        eBUPU = 4, // бупу
        eKey = 5,  // ключ контроля 
        eRelay = 6,
        eGSMModule = 7, // gsm модуль
        eNotUse = 8,
    }

    public enum TypeDeviceInputLineGMPU
    {
        eKeyBoard = 0, // кнопочное устройство
        eBUPURIP = 1, // бупу
        eBUPURIPRM = 2,
        eBUPURIPRM8 = 3,
        eBUPURIPRM16 = 4,
        eBUPU = 5,
        eKey = 6,  // ключ контроля 
        eRelay = 7,
        eGSMModule = 8, // gsm модуль
        eNotUse = 9,
    }

    public enum TypeDeviceInputLineGMV2
    {
        eKeyBoard = 0, // кнопочное устройство
        eBUPURIP = 1, // бупу
        eBUPURIPRM = 2,
        eBUPURIPRM8 = 3,
        eBUPURIPRM16 = 4,
        eRelayDevice = 5,
        eKeyDevice = 6,  // ключ контроля 
        ePortAccess = 7,
        eGSMDevice = 8, // gsm модуль
        eAPS = 9,
        eNotUsed = 10,
        eSHDevice = eKeyBoard, // кнопочное устройство в ШС
    }
}
