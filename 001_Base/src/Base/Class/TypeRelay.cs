namespace Base
{// 0-Защита, 1-Защита&Тревога, 2-Пож. оповещение, 3-Техническое, 4-Неисправность, 5-Внимание, 6-Тревога &amp;Пож., 7-Пуск, 8-Запуск, 9-Не исп.
    public enum TypeRelayDevice
    {
        m_Protective = 0,
        m_ProtectiveAlarm = 1,        
        m_Firefighter = 2,
        m_Technological = 3,
        m_Fault = 4,
        m_Attention = 5,
        m_Fire = 6,
        m_Start = 7,
        m_Starting = 8,
        m_Not_used = 9,
    }
}
