using System.Drawing;

namespace Base
{
    /// <summary>
    /// Названия, которые программа показывает, и ключи, которые она пишет в файлы конфигурации
    /// </summary>
    public class DescriptionTypDevice
    {
        #region Общие названия

        /// <summary>
        /// Тип прибора в строке состояния (индекс - TypeDeviceGM, GMV2_PU + 1 - ГМ-3)
        /// </summary>
        public static readonly string[] NameDevice = new string[]
        {
            "    Тип: «Гранд МАГИСТР АПК»",              // GMApc
            "    Тип: «БУИ-125»",                         // GM125
            "    Тип: «МАГИСТРАТОР»",                     // GMV2Mag
            "    Тип: «Гранд МАГИСТР(версия 2)» Шлейфов: ", // GMV2Grand + количество ШС
            "    Тип: «Гранд МАГИСТР ПУ»",                // GMV2_PU
            "    Тип: «Гранд МАГИСТР 3»",                 // GMV2_PU + 1 (TypeDeviceSoft.eMainGM3)
            "    Тип: «Обновление программы»",           // UpdateSoftProgramm
            "    Тип: «Журнал событий»",                  // GMLog
            "    Тип: не определен",                      // Unidentified
        };

        /// <summary>
        /// Режим работы программы (CSettingProgramm.GetNameTypeText)
        /// </summary>
        public static readonly string[] NameUser = new string[]
        {
            "Режим Пользователя",        // по умолчанию
            "Режим для Регулировки",     // m_Reg
            "Режим Разработчика",        // m_Developer
            "Режим для Тестирования",    // m_Debug
            "Режим Пользователя",        // m_User в настройках
        };

        /// <summary>
        /// Канал блока автодозвона (2 бита: 2 - [0], 1 - [1], 3 - [2], 0 - последний)
        /// </summary>
        public static readonly string[] NameKanalDeviceAutamaticCall = new string[]
        {
            "ГТС",
            "GSM",
            "SMS",
            "Не используется",
        };

        /// <summary>
        /// Релейный модуль системного блока (после "PM" - количество реле)
        /// </summary>
        public static readonly string[] NameRelayModule = new string[]
        {
            "PM4",
            "PM8",
            "PM16",
            "Не используется",
        };

        /// <summary>
        /// Блоки в системе ГМ-ПУ
        /// </summary>
        public static readonly string[] NameTypeDevicePU = new string[]
        {
            "Блок клавиатуры",   // eKeyBoard
            "БУПУ RIP",          // eBUPURIP, eBUPURIPRM, eBUPURIPRM8, eBUPURIPRM16
            "БУПУ",              // eBUPU
            "Блок Ключей",       // eKey
            "Блок Реле",         // eRelay
            "Блок Автодозвона",  // eGSMModule
            "Не используется",   // eNotUse
        };

        #endregion

        #region Названия для прибора

        /// <summary>
        /// Блоки в линиях связи МАГИСТРАТОРА
        /// </summary>
        public string[] NameTypeDeviceMAG = new string[]
        {
            "Блок клавиатуры",   // eMag, eKeyBoard
            "БУПУ RIP",          // eBUPURIP
            "БУПУ",              // eBUPU
            "Блок Ключей",       // eKey
            "Блок Реле",         // eRelay
            "Блок Автодозвона",  // eGSMModule
            "Гранд МАГИСТР",     // eGrandMag
            "Не используется",   // eNotUse
        };

        /// <summary>
        /// Типы датчиков БУИ-125
        /// </summary>
        public string[] NameSensor = new string[]
        {
            "Дымовой",                  // eSmoky
            "Тепловой",                 // eThermic
            "Ручной",                   // eManual
            "СМК",                      // eSMK
            "Охранный информационный",  // eSecurity_Information
            "Охранный звуковой",        // eSecurity_Sound
            "Не используется",          // eNotUse
        };

        /// <summary>
        /// Тактика ШС по коду прибора (0, 1, 2..254, 255)
        /// </summary>
        public string[] NameTactik = new string[]
        {
            "Охранный",
            "Пожарный",
            "Технологический",
            "Не используется",
        };

        /// <summary>
        /// Оповещатель ШС (TypeBreakBeep: m_In, m_No, m_Yes)
        /// </summary>
        public string[] NameOutBeep = new string[]
        {
            "ВНУТ",
            "НЕТ",
            "ДА",
        };

        /// <summary>
        /// Реакция на блокировку (TypeBLK: m_Yes, m_No, m_Fire)
        /// </summary>
        public string[] NameBlockDevice = new string[]
        {
            "ДА",
            "НЕТ",
            "ПОЖАР",
        };

        /// <summary>
        /// Типы эл. ключей АПК
        /// </summary>
        public string[] NameKey = new string[]
        {
            "НЕ ИСПОЛ",
            "СО",
            "СИР (5 МИН)",
            "СИР (ПОСТ)",
            "ВЫХ 1",
            "ВЫХ 2",
            "БРО (ПОСТ)",
            "БРО (5 МИН)",
        };

        /// <summary>
        /// Типы эл. ключей АПК в файлах старых версий
        /// </summary>
        public string[] OldNameKey = new string[]
        {
            "m_Not_used",
            "m_LightAlarm",
            "m_Siren_5m",
            "m_Siren_Const",
            "m_Exit_var1",
            "m_Exit_var2",
            "m_Voice_Messaging",
            "m_Voice_Messaging_5m",
        };

        /// <summary>
        /// Тактики эл. ключей по строкам таблицы ключей (строка - 1)
        /// </summary>
        public string[] DefaultKey = new string[]
        {
            "НЕ ИСПОЛ",
            "СО",
            "СИР (5 МИН)",
            "СИР (ПОСТ)",
            "ВЫХ 1",
            "ВЫХ 2",
            "БРО (ПОСТ)",
            "БРО (5 МИН)",
            "ТЕХНОЛОГ",
            "ПОЖАР",
            "ВНИМАНИЕ",
            "НЕИСПРАВ",
        };

        /// <summary>
        /// Тактики реле по строкам таблицы реле (строка - 1)
        /// </summary>
        public string[] NameLogicRelay = new string[]
        {
            "НЕ ИСПОЛ",
            "ОХРАНА",
            "ТРЕВОГА",
            "ПОЖАР",
            "ВНИМАНИЕ",
            "ТЕХНОЛОГ",
            "НЕИСПРАВ",
        };

        /// <summary>
        /// Системные реле прибора (по умолчанию: пожар, тревога, неисправность)
        /// </summary>
        public string[] NameReley = new string[]
        {
            "ПОЖАР",
            "ТРЕВОГА",
            "НЕИСПРАВ",
        };

        /// <summary>
        /// Цвет ШС: охранный, пожарный, технологический, не используется, прочее
        /// </summary>
        public Color[] clrSh = new Color[]
        {
            Color.FromArgb(73, 230, 99),
            Color.FromArgb(255, 0, 0),
            Color.FromArgb(255, 255, 0),
            Color.FromArgb(223, 223, 223),
            Color.FromArgb(255, 255, 255),
        };

        #endregion

        #region События журнала

        /// <summary>
        /// Название события журнала по коду (байт [7] записи)
        /// </summary>
        public string[] NameStateApc;

        /// <summary>
        /// Описание события журнала по коду
        /// </summary>
        public string[] NameState;

        /// <summary>
        /// Описание события (то же, что NameState)
        /// </summary>
        public string[] Description;

        #endregion

        #region Ключи файла конфигурации

        /// <summary>
        /// [ModificationDevice]
        /// </summary>
        public string[] SetingDevice = new string[]
        {
            "TypeDeviceInLine",
            "CountRelayGSM",
            "CountDeviceGSM",
        };

        /// <summary>
        /// [SH*] ГМ: тип, флаги тактики, оповещатель, параметры
        /// </summary>
        public string[] NameSetingSH = new string[]
        {
            "TypeSH",
            "Tactic1",
            "Tactic2",
            "Tactic3",
            "Tactic4",
            "Tactic5",
            "Tactic6",
            "Tactic7",
            "Tactic8",
            "FireTactic",
            "TechTactic",
            "TypeBeep",
            "Parameter1",
            "Parameter2",
            "Parameter3",
        };

        /// <summary>
        /// [SH*] АПК (версии файла до 1.6 - "Item" + номер)
        /// </summary>
        public string[] NameSetingSHApc = new string[]
        {
            "TypeSH",
            "Tactic1",
            "Tactic2",
            "Tactic3",
            "Tactic4",
            "Tactic5",
            "Tactic6",
            "Tactic7",
            "Tactic8",
            "Parameter1",
            "Parameter2",
            "Parameter3",
            "Flag1",
            "Flag2",
            "Flag3",
            "Text",
        };

        /// <summary>
        /// [Relay*]: тип, "Монитор КО", задержка, время
        /// </summary>
        public string[] NameSetingRelay = new string[]
        {
            "TypeRelay",
            "UpLevel",
            "Delay",
            "Value",
        };

        /// <summary>
        /// [Key*]: тип, "Монитор КО"
        /// </summary>
        public string[] NameSetingKey = new string[]
        {
            "TypeKey",
            "UpLevel",
        };

        #endregion

        public DescriptionTypDevice()
        {
            NameStateApc = new string[256];
            NameState = new string[256];
            for (int i = 0; i < NameStateApc.Length; i++)
            {
                NameStateApc[i] = "СОБ" + i.ToString();
                NameState[i] = "Событие " + i.ToString();
            }

            NameStateApc[0] = "ВКЛ";
            NameState[0] = "Включение прибора";
            NameStateApc[1] = "-АКК";
            NameState[1] = "Аккумулятор отключен";
            NameStateApc[2] = "+АКК";
            NameState[2] = "Аккумулятор подключен";
            NameStateApc[3] = "ЧАСЫ";
            NameState[3] = "Установка часов";
            NameStateApc[13] = "КЛЮЧ";
            NameState[13] = "Событие ключа";
            NameStateApc[255] = "";
            NameState[255] = "";

            Description = NameState;
        }

        /// <summary>
        /// Количество системных реле
        /// </summary>
        public int GetCountRelayName()
        {
            return NameReley.Length;
        }
    }
}
