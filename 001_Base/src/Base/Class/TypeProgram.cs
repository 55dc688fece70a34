/*
 * Program modes 0 to 3; CError always shows its error dialog in m_Developer mode.
 */
namespace Base
{
    public enum TypeProgramm
    {
        m_User = 0,
        m_Reg = 1,
        m_Developer = 2,
        m_Debug = 3
    }
}
