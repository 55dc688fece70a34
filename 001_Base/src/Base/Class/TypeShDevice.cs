/*
 * Four SH device kinds, 0 to 3, with not used as the last.
 */
namespace Base
{
    public enum TypeShDevice
    {
        m_Protective = 0,
        m_Firefighter = 1,
        m_Technological = 2,
        m_Not_used = 3,
    }
}
