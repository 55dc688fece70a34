/*
 * Ten form kinds numbered 0 to 9, from system block configuration to keyboard options.
 */
namespace Base
{
    public enum TypeForums           
    {
        m_ConfiSystemBlock = 0,
        m_AddDevice = 1,
        m_OptionsHS = 2,
        m_Group = 3,
        m_OptionRelay = 4,
        m_OptionKey = 5,
        m_KeyTM = 6,
        m_OptionPortAccess = 7,
        m_LevesHS = 8,
        m_OptionKeyBoard = 9,
    }
}
