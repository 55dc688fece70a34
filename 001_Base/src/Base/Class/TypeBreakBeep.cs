namespace Base
{
    public enum TypeBreakBeep
    {
        m_In = 0,   //При входе всегда отсутствует
        m_Yes = 1,  //да
        m_No = 2,   //нет
    }
}
