/*
 * Protocol message codes in three enums. The standard set lies between 0x81 and 0xA4, the GM 125
 * set uses 0x01 and 0x02, and the V2 update set adds three more codes.
 */
namespace Base
{
    #region Стандартные сообщения
    public enum MSG_Standart
    {
        MSG_ERROR = 0x81,
        MSG_TIME_SET = 0x85,
        MSG_REGISTER_SET = 0x86,
        MSG_REGISTER_GET = 0x87,
        MSG_CONFIG_SAVE = 0x8C,
        MSG_CONFIG_LOAD = 0x8D,
        MSG_TM_ADD = 0x90,
        MSG_TM_DEL = 0x91,
        MSG_CONFIG_DEFAULT = 0x92,
        MSG_TM_GET = 0x9B,
        MSG_TM_SET = 0x9C,
        MSG_INFO_GET = 0x9F,
        MSG_RESET = 0xA0,
        MSG_INFO_GET1 = 0xA4,
    }
    #endregion

    public enum MSG_GM_125
    {
        /// <summary>
        /// These names match standard codes but have other values, so the enum type that is used
        /// decides the byte.
        /// </summary>
        MSG_CONFIG_SAVE = 0x01,
        MSG_CONFIG_LOAD = 0x02,
    }


    public enum MSG_Update_GM_V2
    {
        MSG_CLEAR_CRC = 0xFA,
        MSG_AES_SET = 0xFB,
        MSG_OK = 0x82,
    }
}
