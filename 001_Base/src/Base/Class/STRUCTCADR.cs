namespace Base
{
    public enum STRUCTCADR        //наименование символа в массиве структуры пакета данных
    {
        HEADER = 0xAA,  // заголовок передачи указывыет СОМ порт пк
        TO_ADDR = 0x32,    // адрес получателя
        TO_ADDRSMS = 0x33,    // адрес получателя
        TO_ADDR_FF = 0xFF,    // адрес получателя FF == broadcast
        FROM_ADDR = 0x00// адрес передатчика
    }
}
