namespace Base
{
    public enum TypeShDevice
    {
        m_Protective = 0,
        m_Firefighter = 1,
        m_Technological = 2,
        m_Not_used = 3,
        m_Security = m_Protective, // Охранный
        m_Ausstattung = m_Protective,
    }
}
