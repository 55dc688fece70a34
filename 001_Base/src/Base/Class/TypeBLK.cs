/*
 * Three states numbered 0 to 2: yes, no and fire.
 */
namespace Base
{
    public enum TypeBLK
    {
        m_Yes = 0,
        m_No = 1,
        m_Fire = 2,
    }
}
