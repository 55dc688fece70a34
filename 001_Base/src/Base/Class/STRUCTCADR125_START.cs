namespace Base
{
    public enum STRUCTCADR125_START               // индекс пакета данных
    {
        ELEMENT1 = 0x50,    // 1-я порция данных                   И
        ELEMENTNULL = 0x00,
        ELEMENT3 = 0xF5,    // 3-я порция данных                   0
        ELEMENT4 = 0x45,    // 4-я порция данных                   Д
        ELEMENT5 = 0x01,    // 5-я порция данных                   1
        ELEMENT6 = 0x2A,    // 6-я порция данных                   *
        END = 0xE2,     // конец пакета

        RESIVEDELEMENT = 0xE3,    //  2-я порция данных        П
        RESIVEDELEMENT1 = 0x2F,    //  2-я порция данных        /

    }

}
