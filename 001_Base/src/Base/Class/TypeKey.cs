/*
 * Seventeen key device functions, numbered 0 to 16 and starting with not used. The values run
 * without gaps, so a zero-based list index maps directly to a member.
 */
namespace Base
{
    public enum TypeKeyDevice
    {
        m_Not_used = 0,
        m_LightAlarm = 1,
        m_Siren_5m = 2,
        m_Siren_Const  = 3,
        m_Exit_var1 = 4,
        m_Exit_var2 = 5,
        m_Voice_Messaging = 6,
        m_Voice_Messaging_5m = 7,
        m_Technological = 8,
        m_Fault = 9,
        m_Attention = 10,
        m_Fire = 11,
        m_Start = 12,
        m_Starting = 13,
        m_AutomationOff = 14,
        m_GoAway = 15,
        m_NoCome = 16,
    }
}
