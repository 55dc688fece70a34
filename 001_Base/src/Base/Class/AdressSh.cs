namespace Base
{
    /// <summary>
    /// адреса блоков настроек прибора (байт [6] запроса и ответа чтения/записи настроек),
    /// по которым идет State.nNumberSh
    /// </summary>
    public enum AdressSh
    {
        TactisKeyPeremGrand1 = 0,   // тактики ШС 1-30 (0..29)
        RegimePU_0 = 32,            // разделы (группы ШС) 32..35
        WithSetting = 40,           // количество ШС, реле, ключей - с него начинается чтение
        TimeEventRele1 = 41,        // времена событий реле (уровни доступа)
        TactisKey1 = 42,            // тактики эл. ключей 42..77
        TactisKeyPeremGrand2 = 42,  // тактики эл. ключей ГМ 42..77
        TactisRelayPeremGrand1 = 78, // тактики реле 78..112
        Window = 127,               // блок группы для ШС
        Times = 129,                // системные блоки (устройства в ЛС) с 0x81
        TelNumber1 = 200,           // номера телефонов 200..207
        TelNumber2 = 201,
        TelNumber3 = 202,
        TelNumber4 = 203,
        TelNumber5 = 204,
        TelNumber6 = 205,
        TelNumber7 = 206,
        TelNumber8 = 207,
        ParameterSMS1 = 208,        // параметры автодозвона 208..215
        ExeParameterRead = 216,     // расширенные параметры автодозвона
        ControlMessageMinus = 217,  // контрольное сообщение (строка 2 таблицы сообщений)
        MessageExpressions = 218,   // тексты сообщений с 218 (строка 3 таблицы сообщений)
    }
}
