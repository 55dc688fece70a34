namespace Base
{
    /// <summary>
    /// информация, которую прибор сообщил о себе (ответ на запрос идентификатора устройства)
    /// </summary>
    public static class InfoAboutDevice
    {
        /// <summary>
        /// Starts with a default object, so the getters can be called before SetInfoDevice.
        /// </summary>
        private static InfoDevice m_InfoDevice = new InfoDevice();

        /// <summary>
        /// Сохранить информацию об устройстве
        /// </summary>
        public static void SetInfoDevice(InfoDevice Info)
        {
            m_InfoDevice = Info;
        }

        /// <summary>
        /// Количество ШС прибора
        /// </summary>
        public static int GetCountSH()
        {
            return m_InfoDevice.nCounterSh;
        }

        /// <summary>
        /// Тип прибора (байт [6] ответа)
        /// </summary>
        public static TypeDeviceSoft GetTypeDevice()
        {
            // The cast does not check that the byte is a defined TypeDeviceSoft member.
            return (TypeDeviceSoft)m_InfoDevice.nTypyDevice;
        }

        /// <summary>
        /// Тип системного блока ПУ по подтипу прибора (байт [7] ответа):
        /// 1 - БУПУ, 7, 11, 19 - БУПУ RIP с РМ4, РМ8, РМ16, иначе БУПУ RIP
        /// </summary>
        public static TypeDeviceInputLineGMPU GetTypeDevicePU()
        {
            if (m_InfoDevice.nSubTypeDevice == 1)
            {
                return TypeDeviceInputLineGMPU.eBUPU;
            }
            else if (m_InfoDevice.nSubTypeDevice == 7)
            {
                return TypeDeviceInputLineGMPU.eBUPURIPRM;
            }
            else if (m_InfoDevice.nSubTypeDevice == 11)
            {
                return TypeDeviceInputLineGMPU.eBUPURIPRM8;
            }
            else if (m_InfoDevice.nSubTypeDevice == 19)
            {
                return TypeDeviceInputLineGMPU.eBUPURIPRM16;
            }
            // Every other subtype, including 0, is treated as a plain BUPU RIP.
            return TypeDeviceInputLineGMPU.eBUPURIP;
        }
    }
}
