using System;
using System.Collections.Generic;

namespace Base
{
    /// <summary>
    /// All members are static, so every State value shares one global set of flags and counters. A
    /// State instance holds no fields of its own, and copying it copies nothing.
    /// </summary>
    public struct State // Класс состояния
    {
        public static string strPath_Direct; // путь к директории программы
        public static bool bGetInfoSystem = false;// состояние процедуры получения информации от системы
        public static bool bUpdateInfoOnForm = false;// состояние процедуры обновления инфор - и у пол Устройства
        public static bool bClearCrc = false;// очистка CRC
        public static bool bAesSet = false; // установка ключа
        public static bool bAesSetLoad = false; // установка ключа и загрузка
        public static bool bFindDeviceAtClear = false; // запрос по сети для серч компов
        public static bool bActiveLoad = false; // загруженность определена
        public static bool bStartLoad = false; // полная загрузка
        public static bool bReset = false; // Перезапуск устройств
        public static bool bMaster = true; // Активный общения
        public static bool bCloseConnect = false; // Закрытия соединения и программы (для всех)
        public static int nIndexData = 0; // номер устройствиа для обработки системой
        public static bool bSetTimeDevice = false; // флаг установки времени
        public static bool bCloseDlgTime = false; // флаг закрытия всех диалогов окон выбора диапазонов (зачистка всего буфера со средства системы)
        public static bool bReadLog = false; // чтение журнала с устройства
        public static bool bTransledLog = false; // трансляция результатов считывания в локальный файл
        public static bool bDefaultConfig = false; // загрузка начальной конфигурационной записи с устройства
        public static bool bSaveConfigReg = false; // сохранения состояния регистров реле и ключей
        public static bool bLoadConfig = false; // загрузка конфигурации с компа в устр
        public static bool bSaveConfig = false; // сохранение Пользовательской конфигурации
        public static bool bSaveConfigDelay = false; // сохранение параметров реле \задержки
        public static bool bLoadKeyTM = false; // загрузка TouchMemory
        public static bool bStopLoadKeyTM = false; // отмена загрузки только ключей TM приборами
        public static bool bSaveKeyTM = false; // сохранение кода ключа
        public static int offsetForSaveKey = 0; // смещение в массиве принятых параметров, где хранится код ключа
        public static bool bGetKeyFromDevice = false; // состояние процедуры плучения кодов ключей у прибора
        public static bool bGetKeyFromBPODevice = false; // состояние процедуры обработки кодов ключей у телефона
        public static bool btMatches = false; // опрос на совпадение айпишников при переподключении
        public static bool bMessageError = false; // флаг получения сообщения об ошибке
        public static bool bResstDevice = false; // признак
        
        public static int nNumberSh = 0; // общий номер версии , пример 144
        public static int nNumberImemTM = 0; // кол-во прочитанных ключей прибором
        public static int nCountRelayOut = 0; // кол-во реле для получения типа прибора
        public static int nCountKeyOut = 0; // кол-во ключей /

        public static ushort usOffsetForShReleay125 = 8; // зона определения версии устройства 4.**.**.** у прибора БУИ - 125 Реле
        public static ushort usOffsetForShKey125 = 10; // зона определения версии устройства 4.**.**.** у прибора БУИ - 125 ключи
        
        public static ushort usOffsetForShReleayPU = 10; // зона определения версии устройства 4.**.**.** у прибора ГМ-ПУ реле
        public static ushort usOffsetForShKeyPU = 17; // зона определения версии устройства 4.**.**.** у прибора ГМ-ПУ ключи
        
        public static ushort usOffsetForShReleayMAG = 12; // зона определения версии устройства 4.**.**.** у прибора ГМ-ПУ реле
        public static ushort usOffsetForShKeyMAG = 17; // зона определения версии устройства 4.**.**.** у прибора ГМ-ПУ ключи

        public static ushort usOffsetForShReleayGM = 11; // зона определения версии устройства 4.**.**.** у прибора ГМ-ПУ реле
        public static ushort usOffsetForShKeyGM = 14; // зона определения версии устройства 4.**.**.** у прибора ГМ-ПУ ключи

        public static long lAdrressRecord = 0; // адрес в регистрах устройства для записии записи лога
        public static long lShowRecord = 0; // какая по счету запись в журнале в данный момент обработана
        public static int nIndexDevice125 = 0; // смещение в массиве устройств для БУИ-125
        public static int lIndexSensor125 = 0; // смещение в массиве данных устройства - ID датчика
        public static TypeMAGLine TypeLine = TypeMAGLine.eUndefined; // программный тип ЛС в МАГ
        public static TypeDeviceGM TypeDev = TypeDeviceGM.Unidentified; // программный тип прибора
        public static int nSaveOldStateIndexDevice125 = 0; // сохраниенние предыдущего состояния в мноých операциях
        public static int nSaveOldStateIndexSensor125 = 0; // сохраниенние предыдущего состояния в мноých операциях
        public static long lSaveOldStateAdrressRecord = 0; // сохраниенние предыдущего состояния в мноých операциях
        public static bool bGMSetManeDevise = false; // нажали ли мы на - НАЗВАНИЕ устройства и отобразилась полная инфорация по нему
        public static bool[] bAllowManagementThroughGSM = new bool[8]; // разрешение управления по GSM при подключения к системе через телефон
        public static bool bOpenWindow = false; // открыто ли окно конфигурирования игнорить остальные send
        public static bool bSetNumberSh = false; // признак установки программной версии в прибор
        public static bool bSaveFullConfig = false; // полная запись конфигурации
        public static bool bSaveBPO = false; // записаь параметров БПО
        public static bool bSaveBPOTM = false; // записаь параметров БПО TM
        public static bool bLoadInfoAboutAllD = false; // отвечает за общую загрузку данных
        public static bool bGetInfoSystemNoRead = false; // отвечает за продолжение функции + не чистит буффера !!!
        public static bool bNotClearBuffer = false; // запрет отчистки буффера перед отправкой
        // индексы пакета и коды команд (MSG_Standart, MSG_Update_GM_V2)
        public const int INFO_TM = 4; // признак ответа устройства
        public const int CMD = 5; // код команды
        public const byte WR_DATA2 = 0x81; // ошибка записи (MSG_ERROR)
        public const byte WR_AES = 0x82; // запись области AES (MSG_OK)
        public const byte RD_REC = 0x86; // чтение записи журнала
        public const byte WR_MES = 0x8C; // запись настроек (MSG_CONFIG_SAVE)
        public const byte RD_MES = 0x8D; // чтение настроек (MSG_CONFIG_LOAD)
        public const byte RD_DATA2 = 0x9C; // чтение памяти кнопок (MSG_TM_SET)
        public const byte ID_REQUEST = 0x9F; // идентификатор устройства (MSG_INFO_GET)
        public const byte ERASE_FLASH = 0xFA; // стирание флеша (MSG_CLEAR_CRC)
        public const byte CHSUM_FLASH = 0xFB; // расчет КС в памяти
        // индексы в infoCountData
        public const int m_Row125 = 0; // количество ШС
        public const int countRelay = 1; // общее количество реле
        public const int m_RowPU = 2; // количество реле ПУ
        public const int m_RowRelay = 3; // количество реле релейных модулей
        public const int countKey = 4; // количество ключей
        /// <summary>
        /// Puts the shared flags and counters back to their starting values, with bMaster going
        /// back to true. strPath_Direct, TypeLine and the usOffsetForSh fields are not touched here
        /// and keep whatever was last assigned to them.
        /// </summary>
        public static void ResetDefaultState()
        {
            bGetInfoSystem = false;
            bUpdateInfoOnForm = false;
            bClearCrc = false; // очистка CRC
            bAesSet = false; // установка ключа
            bAesSetLoad = false; // установка ключа и загрузка
            bFindDeviceAtClear = false; // запрос по сети для серч компов
            bActiveLoad = false; // загруженность определена
            bStartLoad = false; // полная загрузка
            bReset = false; // Перезапуск устройств
            bMaster = true; // Активный общения
            bCloseConnect = false; // Закрытия соединения и программы (для всех)
            nIndexData = 0; // номер устройствиа для обработки системой
            bSetTimeDevice = false; // флаг установки времени
            bCloseDlgTime = false; // флаг закрытия всех диалогов окон выбора диапазонов (зачистка всего буфера со средства системы)
            bReadLog = false; // чтение журнала с устройства
            bTransledLog = false; // трансляция результатов считывания в локальный файл
            bDefaultConfig = false; // загрузка начальной конфигурационной записи с устройства
            bSaveConfigReg = false; // сохранения состояния регистров реле и ключей
            bLoadConfig = false; // загрузка конфигурации с компа в устр
            bSaveConfig = false; // сохранение Пользовательской конфигурации
            bSaveConfigDelay = false; // сохранение параметров реле \задержки
            bLoadKeyTM = false; // загрузка TouchMemory
            bStopLoadKeyTM = false; // очистка
            bSaveKeyTM = false; // сохранение ключа
            offsetForSaveKey = 0; // смещение где хранится код ключа
            bGetKeyFromDevice = false; // cost GM состояние процедуры плучения кодов ключей у прибора
            bGetKeyFromBPODevice = false; // состояние процедуры обработки кодов ключей у телефона
            btMatches = false; // ответ от прибора на соответсвие IP , тот ли это
            bMessageError = false; // получены данные с ошибкой от прибора по GSM
            bResstDevice = false; // признак
            bSetNumberSh = false; // признак установки версии прграммной
            bSaveFullConfig = false; // полная запись конфигурации
            bSaveBPO = false; // записать параметры БПО
            bSaveBPOTM = false; // записать параметры БПО TM
            bLoadInfoAboutAllD = false; // отвечает за общую загрузку данных
            bGetInfoSystemNoRead = false; // отвечает за продолжение функции + не чистит буффера
            bNotClearBuffer = false; // запрет отчистки буффера перед отправкой

            // The bound of 8 matches the length given to bAllowManagementThroughGSM. The array is
            // cleared in place rather than replaced, so any reference to it held elsewhere sees
            // the cleared values.
            for(int b = 0; b < 8; b++)
            {
                bAllowManagementThroughGSM[b] = false;
            }
            
            nNumberSh = 0; // общий номер версии , пример 144
            nNumberImemTM = 0; // кол-во прочитанных ключей прибором
            nCountRelayOut = 0; // кол-во реле для получения типа прибора
            nCountKeyOut = 0; // кол-во ключей /

            lAdrressRecord = 0; // адрес в регистрах устройства для записии записи лога
            lShowRecord = 0;// какая по счету запись в журнале в данный момент обработана
            nIndexDevice125 = 0; // смещение в массиве устройств для БУИ-125
            lIndexSensor125 = 0; // смещение в массиве данных устройства - ID датчика
            TypeDev = TypeDeviceGM.Unidentified; // программный тип прибора
            // The saved copies are zeroed together with the live indexes, so no older state
            // survives a reset.
            nSaveOldStateIndexDevice125 = 0;
            nSaveOldStateIndexSensor125 = 0;
            lSaveOldStateAdrressRecord = 0;
            bGMSetManeDevise = false; // нажали ли на отображение инфориации по устройству
            bOpenWindow = false; // закрыто окно конфигурирования - можно игнорить остальные send
        }
    }
    /// <summary>
    /// A static holder for the device description read from a file. All members are shared, as in
    /// State.
    /// </summary>
    public struct InfoAboutDeviceFromFile // класс для прибора с файла
    {
        static public string strTypeDevice = String.Empty;   //тип прибора
        static public string strVersionSoft = String.Empty;  //версия программы
        static public string strRevisionSoft = String.Empty;  //ревизия программы
        static public string strVersionHard = String.Empty;  //версия hardware
        static public string strRevisionHard = String.Empty;
        static public string strValue = String.Empty; //'содержимое' lbValue в DocConfigFiles.cs
        /// <summary>
        /// Returns true when any one of the five type, version or revision strings is null or
        /// empty. strValue is not checked, so an empty strValue alone still gives false.
        /// </summary>
        static public bool IsEmptyParametr(){
        if(String.IsNullOrEmpty(strTypeDevice)||
            String.IsNullOrEmpty(strVersionSoft)||
            String.IsNullOrEmpty(strRevisionSoft)||
            String.IsNullOrEmpty(strVersionHard)||
            String.IsNullOrEmpty(strRevisionHard))
            return true;
        else
            return false;
        }
    }
    /// <summary>
    /// Settings for one key output: its function, its index and a per-zone state array whose size
    /// depends on the device family.
    /// </summary>
    public class ParameterKey // Параметры связанные с ключами
    {
        public TypeKeyDevice Key; // тип ключа
        public int nIndex;  // индекс
        public bool bUpLevel;  // выход с аблсолютной загрузкой
        public int[] CheckZone;
        /// <summary>
        /// The zone array length comes from the device type: 8 for GMV2_PU, 30 for GMV2Mag and
        /// GMV2Grand. For any other type CheckZone stays null, so the zone loops in this file throw
        /// on such an entry.
        /// </summary>
        public ParameterKey(TypeDeviceGM type)
        {
            if (type.Equals(TypeDeviceGM.GMV2_PU))
                CheckZone = new int[8];
            else if(type.Equals(TypeDeviceGM.GMV2Mag))
                CheckZone = new int[30];
            // This is a separate if rather than else-if. It gives the same result, because an
            // equality test can match only one of the three types.
            if (type.Equals(TypeDeviceGM.GMV2Grand))
                CheckZone = new int[30];
        }
    } //  Параметры связанные с реле и ключами
    /// <summary>
    /// An ordered list of key settings plus a MAG line type. Get, delete and ResetStateZone all
    /// work by position in the list, so insertion order fixes which key is which.
    /// </summary>
    public class CInfoAboutKey // Класс конфигурирования c PC
    {
        private System.Collections.Generic.List<ParameterKey> aParam;
        private TypeMAGLine m_TypeLine = TypeMAGLine.eUndefined;

        public CInfoAboutKey()
        {
            aParam = new List<ParameterKey>();
            m_TypeLine = TypeMAGLine.eUndefined;
        }
        public void add(ParameterKey param)
        {
            aParam.Add(param);
        }
        public void Clear()
        {
            aParam.Clear();
        }
        /// <summary>
        /// RemoveRange is not inside a try, so a start or count that runs past the end of the list
        /// throws straight to the caller.
        /// </summary>
        public void delete(int nIndexItems, int nCount)
        {
            aParam.RemoveRange(nIndexItems, nCount);
        }
        public int Count()
        {
            return aParam.Count;
        }
        public TypeMAGLine GetTypeLine()
        {
            return m_TypeLine;
        }
        public void SetTypeLine(TypeMAGLine Type)
        {
            m_TypeLine = Type;
        }
        /// <summary>
        /// Sets the given zone to 1 in every key entry. The whole loop sits inside one try, so an
        /// index at or beyond the CheckZone length (8 for PU entries, 30 for the others) stops at
        /// that entry. Entries before it stay changed, later ones are skipped, and the exception is
        /// only logged, not passed on.
        /// </summary>
        public void ResetStateZone( int nIndexZone)
        {
            try
            {
                for (int a = 0; a < this.Count(); a++)
                {
                    ParameterKey param = aParam[a];

                    param.CheckZone[nIndexZone] = 1; // сброс бита состояния того, что выход ключа в данной зоне активен 
                }
            }catch(Exception e1){CError.WriteErrorFile(e1, true);}
        }
        /// <summary>
        /// After logging, returns null when nIndex is negative or not below Count(), so callers
        /// must check for null before using the result.
        /// </summary>
        public ParameterKey Get(int nIndex)
        {
            ParameterKey param = null;
            try
            {
                param = aParam[nIndex];
            }
            catch(Exception e1)
            {
                CError.WriteErrorFile(e1, true);
            }

            return param;
        }
        /// <summary>
        /// Rebuilds the list from scratch. Clear runs first so repeated calls do not add up
        /// entries. Any line type not listed below leaves the list empty, and the type line set
        /// through SetTypeLine is kept as it was.
        /// </summary>
        public void Init(TypeDeviceInputLineGMV2 GM)
        {
            aParam.Clear();
            // All four BUPURIP variants get the same four unused keys. The relay module size does
            // not change the key count.
            if (GM == TypeDeviceInputLineGMV2.eBUPURIP || GM == TypeDeviceInputLineGMV2.eBUPURIPRM ||
                GM == TypeDeviceInputLineGMV2.eBUPURIPRM8 || GM == TypeDeviceInputLineGMV2.eBUPURIPRM16)
            {
                for (int a = 0; a < 4; a++)
                {
                    ParameterKey param = new ParameterKey(TypeDeviceGM.GMV2Grand);

                    param.Key = TypeKeyDevice.m_Not_used;
                    param.nIndex = 1;
                    param.bUpLevel = false;
                    // The bound of 30 here and in the other Init loops must match the array length
                    // the constructor picks for the type passed to it. These loops are outside any
                    // try, so a mismatch throws IndexOutOfRangeException to the caller. The GMV2
                    // lists start every zone at 0, while the PU and MAG lists start them at 1.
                    for (int i = 0; i < 30; i++)
                    {
                        param.CheckZone[i] = 0;
                    }


                    aParam.Add(param);
                }
            }
            else if (GM == TypeDeviceInputLineGMV2.eKeyDevice)
            {
                for (int a = 0; a < 8; a++)
                {
                    ParameterKey param = new ParameterKey(TypeDeviceGM.GMV2Grand);

                    param.Key = TypeKeyDevice.m_Not_used;
                    param.nIndex = 1;
                    param.bUpLevel = false;
                    for (int i = 0; i < 30; i++)
                    {
                        param.CheckZone[i] = 0;
                    }

                    aParam.Add(param);
                }
            }
        }
        /// <summary>
        /// eBUPU and all BUPURIP variants get the same four preset keys. eKey gets eight unused
        /// keys, and any other value leaves the list empty.
        /// </summary>
        public void Init(TypeDeviceInputLineGMPU PU)
        {
            aParam.Clear();
            if (PU == TypeDeviceInputLineGMPU.eBUPU || PU == TypeDeviceInputLineGMPU.eBUPURIP ||PU == TypeDeviceInputLineGMPU.eBUPURIPRM || 
                PU == TypeDeviceInputLineGMPU.eBUPURIPRM8 || PU == TypeDeviceInputLineGMPU.eBUPURIPRM16)
            {
                for (int a = 0; a < 4; a++)
                {
                    ParameterKey param = new ParameterKey(TypeDeviceGM.GMV2_PU);
                    // The position in the list fixes the key function: entry 0 is GoAway with
                    // nIndex 11, entry 1 is NoCome with 12, entry 2 is AutomationOff with 10, and
                    // entry 3 is Siren_Const with 2.
                    if (a == 0)
                    {
                        param.Key = TypeKeyDevice.m_GoAway;
                        param.nIndex = 11;
                    }
                    else if (a == 1)
                    {
                        param.Key = TypeKeyDevice.m_NoCome;
                        param.nIndex = 12;
                    }
                    else if (a == 2)
                    {
                        param.Key = TypeKeyDevice.m_AutomationOff;
                        param.nIndex = 10;
                    }
                    else if (a == 3)
                    {
                        param.Key = TypeKeyDevice.m_Siren_Const;
                        param.nIndex = 2;
                    }
                    param.bUpLevel = false;
                    for (int i = 0; i < 8; i++)
                    {
                        param.CheckZone[i] = 1;
                    }
                    aParam.Add(param);
                }
            }
            else if (PU == TypeDeviceInputLineGMPU.eKey)
            {
                for (int a = 0; a < 8; a++)
                {
                    ParameterKey param = new ParameterKey(TypeDeviceGM.GMV2_PU);

                    param.Key = TypeKeyDevice.m_Not_used;
                    param.nIndex = 1;
                    param.bUpLevel = false;
                    for (int i = 0; i < 8; i++)
                    {
                        param.CheckZone[i] = 1;
                    }

                    aParam.Add(param);
                }
            }
        }
        /// <summary>
        /// eMag gets four preset keys and eKey gets eight unused keys. Every other MAG line type,
        /// including eRelay, leaves the list empty.
        /// </summary>
        public void Init(TypeDeviceInputLineGMMAG MAG)
        {
            aParam.Clear();
            if (MAG == TypeDeviceInputLineGMMAG.eMag)
            {
                for (int a = 0; a < 4; a++)
                {
                    ParameterKey param = new ParameterKey(TypeDeviceGM.GMV2Mag);
                    // Entry 0 is Siren_5m with nIndex 4, entry 1 is LightAlarm with 2, entry 2 is
                    // Exit_var1 with 5, and entry 3 is Voice_Messaging_5m with 8.
                    if (a == 0)
                    {
                        param.Key = TypeKeyDevice.m_Siren_5m;
                        param.nIndex = 4;
                    }
                    else if (a == 1)
                    {
                        param.Key = TypeKeyDevice.m_LightAlarm;
                        param.nIndex = 2;
                    }
                    else if (a == 2)
                    {
                        param.Key = TypeKeyDevice.m_Exit_var1;
                        param.nIndex = 5;
                    }
                    else if (a == 3)
                    {
                        param.Key = TypeKeyDevice.m_Voice_Messaging_5m;
                        param.nIndex = 8;
                    }

                    param.bUpLevel = false;
                    for (int i = 0; i < 30; i++)
                    {
                        param.CheckZone[i] = 1;
                    }
                    aParam.Add(param);
                }
            }
            else if (MAG == TypeDeviceInputLineGMMAG.eKey)
            {
                for (int a = 0; a < 8; a++)
                {
                    ParameterKey param = new ParameterKey(TypeDeviceGM.GMV2Mag);

                    param.Key = TypeKeyDevice.m_Not_used;
                    param.nIndex = 1;
                    param.bUpLevel = false;
                    for (int i = 0; i < 30; i++)
                    {
                        param.CheckZone[i] = 1;
                    }

                    aParam.Add(param);
                }
            }
        }
    }

    /// <summary>
    /// Settings for one relay output. Besides the key fields it carries a delay and a selected
    /// delay value, both starting at 0 in every Init.
    /// </summary>
    public class ParameterRelay // Параметры связанные с реле и ключами
    {
        public TypeRelayDevice Relay; // тип реле
        public int nIndex;  // индекс
        public bool bUpLevel;  // выход с аблсолютной загрузкой
        public uint uDelay;  // задержка - длительность включения реле
        public uint uValue;  // выбранное положение задержки
        public int[] CheckZone;
        public ParameterRelay(TypeDeviceGM type)
        {
            if (type.Equals(TypeDeviceGM.GMV2_PU))
                CheckZone = new int[8];
            else if (type.Equals(TypeDeviceGM.GMV2Mag))
                CheckZone = new int[30];

            if (type.Equals(TypeDeviceGM.GMV2Grand))
                CheckZone = new int[30];
        }
        /// <summary>
        /// Writes nState, default 1, to every zone. If CheckZone is null, reading Length throws
        /// inside the try, so the error is only logged and nothing is written.
        /// </summary>
        public void  ResetZoneRelay(int nState = 1)
        {
            try
            {
                for (int a = 0; a < this.CheckZone.Length; a++)
                {
                    CheckZone[a] = nState;
                }
            }
            catch(Exception e1)
            {
                CError.WriteErrorFile(e1, true);
            }
       }
    }
    /// <summary>
    /// An ordered list of relay settings plus a MAG line type. It has the same positional rules as
    /// CInfoAboutKey.
    /// </summary>
    public class CInfoAboutRelay // Класс конфигурирования c PC
    {
        private System.Collections.Generic.List<ParameterRelay> aParam;
        private TypeMAGLine m_TypeLine = TypeMAGLine.eUndefined;

        public CInfoAboutRelay()
        {
            aParam = new List<ParameterRelay>();
            m_TypeLine = TypeMAGLine.eUndefined;
        }
        public void add(ParameterRelay param)
        {
            aParam.Add(param);
        }
        public void Clear()
        {
            aParam.Clear();
        }
        public void delete(int nIndexItems, int nCount)
        {
            aParam.RemoveRange(nIndexItems, nCount);
        }
        public int Count()
        {
            return aParam.Count;
        }
        public TypeMAGLine GetTypeLine()
        {
            return m_TypeLine;
        }
        public void SetTypeLine(TypeMAGLine Type)
        {
            m_TypeLine = Type;
        }
        /// <summary>
        /// Sets the given zone to 1 in every relay entry. A zone index past the array length, or a
        /// null CheckZone, stops the loop at that entry after the earlier entries have changed, and
        /// the exception is only logged.
        /// </summary>
        public void ResetStateZone( int nIndexZone)
        {
            try
            {
                for (int a = 0; a < this.Count(); a++)
                {
                    ParameterRelay param = aParam[a];

                    param.CheckZone[nIndexZone] = 1; // сброс бита состояния того, что выход ключа в данной зоне активен 
                }
            }catch(Exception e1){CError.WriteErrorFile(e1, true);}
        }
        /// <summary>
        /// After logging, returns null for an index outside the list, so callers must check for
        /// null.
        /// </summary>
        public ParameterRelay Get(int nIndex)
        {
            ParameterRelay param = null;
            try
            {
                param = aParam[nIndex];
            }
            catch(Exception e1)
            {
                CError.WriteErrorFile(e1, true);
            }

            return param;
        }

        /// <summary>
        /// The relay count depends on the line type: eBUPURIP gets 3, eRelayDevice 8, eBUPURIPRM 3
        /// + 4 = 7, eBUPURIPRM8 3 + 8 = 11 and eBUPURIPRM16 3 + 16 = 19. Any other value,
        /// eKeyDevice included, leaves the list empty.
        /// </summary>
        public void Init(TypeDeviceInputLineGMV2 GM)
        {
            aParam.Clear();
            if (GM == TypeDeviceInputLineGMV2.eBUPURIP)
            {
                for (int a = 0; a < 3; a++)
                {
                    ParameterRelay param = new ParameterRelay(TypeDeviceGM.GMV2Grand);
                    if (a == 0)
                    {
                        param.Relay = TypeRelayDevice.m_Protective;
                        param.nIndex = 2;
                    }
                    else if (a == 1)
                    {
                        // Only eBUPURIP uses m_Firefighter for the second preset. The RM variants
                        // use m_Fire at the same nIndex of 4.
                        param.Relay = TypeRelayDevice.m_Firefighter;
                        param.nIndex = 4;
                    }
                    else if (a == 2)
                    {
                        param.Relay = TypeRelayDevice.m_Fault;
                        param.nIndex = 7;
                    }
                    param.bUpLevel = false;
                    param.uDelay = 0x0;
                    param.uValue = 0x0;
                    for (int i = 0; i < 30; i++)
                    {
                        param.CheckZone[i] = 0;
                    }


                    aParam.Add(param);
                }
            }
            else if (GM == TypeDeviceInputLineGMV2.eRelayDevice)
            {
                for (int a = 0; a < 8; a++)
                {
                    ParameterRelay param = new ParameterRelay(TypeDeviceGM.GMV2Grand);

                    param.Relay = TypeRelayDevice.m_Not_used;
                    param.nIndex = 1;
                    param.bUpLevel = false;

                    param.uDelay = 0x0;
                    param.uValue = 0x0;
                    for (int i = 0; i < 30; i++)
                    {
                        param.CheckZone[i] = 0;
                    }

                    aParam.Add(param);
                }
            }
            else if (GM == TypeDeviceInputLineGMV2.eBUPURIPRM)
            {
                for (int a = 0; a < 3; a++)
                {
                    ParameterRelay param = new ParameterRelay(TypeDeviceGM.GMV2Grand);
                    if (a == 0)
                    {
                        param.Relay = TypeRelayDevice.m_Protective;
                        param.nIndex = 2;
                    }
                    else if (a == 1)
                    {
                        param.Relay = TypeRelayDevice.m_Fire;
                        param.nIndex = 4;
                    }
                    else if (a == 2)
                    {
                        param.Relay = TypeRelayDevice.m_Fault;
                        param.nIndex = 7;
                    }
                    param.bUpLevel = false;
                    param.uDelay = 0x0;
                    param.uValue = 0x0;
                    for (int i = 0; i < 30; i++)
                    {
                        param.CheckZone[i] = 0;
                    }


                    aParam.Add(param);
                }
                // The module relays are appended after the three presets, so the presets always
                // sit at positions 0 to 2 and the module relays start at position 3.
                for (int a = 0; a < 4; a++)
                {
                    ParameterRelay param = new ParameterRelay(TypeDeviceGM.GMV2Grand);
                    param.Relay = TypeRelayDevice.m_Not_used;
                    param.nIndex = 1;
                    param.bUpLevel = false;

                    param.uDelay = 0x0;
                    param.uValue = 0x0;
                    for (int i = 0; i < 30; i++)
                    {
                        param.CheckZone[i] = 0;
                    }


                    aParam.Add(param);
                }
            }
            else if (GM == TypeDeviceInputLineGMV2.eBUPURIPRM8)
            {
                for (int a = 0; a < 3; a++)
                {
                    ParameterRelay param = new ParameterRelay(TypeDeviceGM.GMV2Grand);
                    if (a == 0)
                    {
                        param.Relay = TypeRelayDevice.m_Protective;
                        param.nIndex = 2;
                    }
                    else if (a == 1)
                    {
                        param.Relay = TypeRelayDevice.m_Fire;
                        param.nIndex = 4;
                    }
                    else if (a == 2)
                    {
                        param.Relay = TypeRelayDevice.m_Fault;
                        param.nIndex = 7;
                    }
                    param.bUpLevel = false;
                    param.uDelay = 0x0;
                    param.uValue = 0x0;
                    for (int i = 0; i < 30; i++)
                    {
                        param.CheckZone[i] = 0;
                    }


                    aParam.Add(param);
                }


                for (int a = 0; a < 8; a++)
                {
                    ParameterRelay param = new ParameterRelay(TypeDeviceGM.GMV2Grand);
                    param.Relay = TypeRelayDevice.m_Not_used;
                    param.nIndex = 1;
                    param.bUpLevel = false;

                    param.uDelay = 0x0;
                    param.uValue = 0x0;
                    for (int i = 0; i < 30; i++)
                    {
                        param.CheckZone[i] = 0;
                    }


                    aParam.Add(param);
                }
            }
            else if (GM == TypeDeviceInputLineGMV2.eBUPURIPRM16)
            {
                for (int a = 0; a < 3; a++)
                {
                    ParameterRelay param = new ParameterRelay(TypeDeviceGM.GMV2Grand);
                    if (a == 0)
                    {
                        param.Relay = TypeRelayDevice.m_Protective;
                        param.nIndex = 2;
                    }
                    else if (a == 1)
                    {
                        param.Relay = TypeRelayDevice.m_Fire;
                        param.nIndex = 4;
                    }
                    else if (a == 2)
                    {
                        param.Relay = TypeRelayDevice.m_Fault;
                        param.nIndex = 7;
                    }
                    param.bUpLevel = false;
                    param.uDelay = 0x0;
                    param.uValue = 0x0;
                    for (int i = 0; i < 30; i++)
                    {
                        param.CheckZone[i] = 0;
                    }


                    aParam.Add(param);
                }


                for (int a = 0; a < 16; a++)
                {
                    ParameterRelay param = new ParameterRelay(TypeDeviceGM.GMV2Grand);
                    param.Relay = TypeRelayDevice.m_Not_used;
                    param.nIndex = 1;
                    param.bUpLevel = false;

                    param.uDelay = 0x0;
                    param.uValue = 0x0;
                    for (int i = 0; i < 30; i++)
                    {
                        param.CheckZone[i] = 0;
                    }


                    aParam.Add(param);
                }
            }
        }
        /// <summary>
        /// The relay count depends on the line type: eBUPU gets 1 (Fire with nIndex 3), eBUPURIP 3,
        /// eRelay 8, eBUPURIPRM 7, eBUPURIPRM8 11 and eBUPURIPRM16 19. eKey and any other value
        /// leave the list empty. Every PU zone starts at 1.
        /// </summary>
        public void Init(TypeDeviceInputLineGMPU PU)
        {
            aParam.Clear();
            if (PU == TypeDeviceInputLineGMPU.eBUPU)
            {
                ParameterRelay param = new ParameterRelay(TypeDeviceGM.GMV2_PU);

                param.Relay = TypeRelayDevice.m_Fire;
                param.nIndex = 3;

                param.bUpLevel = false;

                param.uDelay = 0x0;
                param.uValue = 0x0;
                for (int i = 0; i < 8; i++)
                {
                    param.CheckZone[i] = 1;
                }


                aParam.Add(param);

            }
            else if (PU == TypeDeviceInputLineGMPU.eBUPURIP)
            {
                for (int a = 0; a < 3; a++)
                {
                    ParameterRelay param = new ParameterRelay(TypeDeviceGM.GMV2_PU);
                    // The PU presets are Fire with 3, Starting with 5 and Fault with 6. These
                    // nIndex values differ from the GMV2 presets, which use 2, 4 and 7.
                    if (a == 0)
                    {
                        param.Relay = TypeRelayDevice.m_Fire;
                        param.nIndex = 3;
                    }
                    else if (a == 1)
                    {
                        param.Relay = TypeRelayDevice.m_Starting;
                        param.nIndex = 5;
                    }
                    else if (a == 2)
                    {
                        param.Relay = TypeRelayDevice.m_Fault;
                        param.nIndex = 6;
                    }
                    param.bUpLevel = false;
                    param.uDelay = 0x0;
                    param.uValue = 0x0;
                    for (int i = 0; i < 8; i++)
                    {
                        param.CheckZone[i] = 1;
                    }


                    aParam.Add(param);
                }
            }
            else if (PU == TypeDeviceInputLineGMPU.eRelay)
            {
                for (int a = 0; a < 8; a++)
                {
                    ParameterRelay param = new ParameterRelay(TypeDeviceGM.GMV2_PU);

                    param.Relay = TypeRelayDevice.m_Not_used;
                    param.nIndex = 1;
                    param.bUpLevel = false;

                    param.uDelay = 0x0;
                    param.uValue = 0x0;
                    for (int i = 0; i < 8; i++)
                    {
                        param.CheckZone[i] = 1;
                    }

                    aParam.Add(param);
                }
            }
            else if (PU == TypeDeviceInputLineGMPU.eBUPURIPRM)
            {
                for (int a = 0; a < 3; a++)
                {
                    ParameterRelay param = new ParameterRelay(TypeDeviceGM.GMV2_PU);
                    if (a == 0)
                    {
                        param.Relay = TypeRelayDevice.m_Fire;
                        param.nIndex = 3;
                    }
                    else if (a == 1)
                    {
                        param.Relay = TypeRelayDevice.m_Starting;
                        param.nIndex = 5;
                    }
                    else if (a == 2)
                    {
                        param.Relay = TypeRelayDevice.m_Fault;
                        param.nIndex = 6;
                    }
                    param.bUpLevel = false;
                    param.uDelay = 0x0;
                    param.uValue = 0x0;
                    for (int i = 0; i < 8; i++)
                    {
                        param.CheckZone[i] = 1;
                    }


                    aParam.Add(param);
                }

                // As in the GMV2 lists, the unused module relays follow the three presets, so
                // positions 0 to 2 stay fixed.
                for (int a = 0; a < 4; a++)
                {
                    ParameterRelay param = new ParameterRelay(TypeDeviceGM.GMV2_PU);
                    param.Relay = TypeRelayDevice.m_Not_used;
                    param.nIndex = 1;
                    param.bUpLevel = false;

                    param.uDelay = 0x0;
                    param.uValue = 0x0;
                    for (int i = 0; i < 8; i++)
                    {
                        param.CheckZone[i] = 1;
                    }


                    aParam.Add(param);
                }
            }
            else if (PU == TypeDeviceInputLineGMPU.eBUPURIPRM8)
            {
                for (int a = 0; a < 3; a++)
                {
                    ParameterRelay param = new ParameterRelay(TypeDeviceGM.GMV2_PU);
                    if (a == 0)
                    {
                        param.Relay = TypeRelayDevice.m_Fire;
                        param.nIndex = 3;
                    }
                    else if (a == 1)
                    {
                        param.Relay = TypeRelayDevice.m_Starting;
                        param.nIndex = 5;
                    }
                    else if (a == 2)
                    {
                        param.Relay = TypeRelayDevice.m_Fault;
                        param.nIndex = 6;
                    }
                    param.bUpLevel = false;
                    param.uDelay = 0x0;
                    param.uValue = 0x0;
                    for (int i = 0; i < 8; i++)
                    {
                        param.CheckZone[i] = 1;
                    }


                    aParam.Add(param);
                }

                for (int a = 0; a < 8; a++)
                {
                    ParameterRelay param = new ParameterRelay(TypeDeviceGM.GMV2_PU);
                    param.Relay = TypeRelayDevice.m_Not_used;
                    param.nIndex = 1;
                    param.bUpLevel = false;

                    param.uDelay = 0x0;
                    param.uValue = 0x0;
                    for (int i = 0; i < 8; i++)
                    {
                        param.CheckZone[i] = 1;
                    }


                    aParam.Add(param);
                }
            }
            else if (PU == TypeDeviceInputLineGMPU.eBUPURIPRM16)
            {
                for (int a = 0; a < 3; a++)
                {
                    ParameterRelay param = new ParameterRelay(TypeDeviceGM.GMV2_PU);
                    if (a == 0)
                    {
                        param.Relay = TypeRelayDevice.m_Fire;
                        param.nIndex = 3;
                    }
                    else if (a == 1)
                    {
                        param.Relay = TypeRelayDevice.m_Starting;
                        param.nIndex = 5;
                    }
                    else if (a == 2)
                    {
                        param.Relay = TypeRelayDevice.m_Fault;
                        param.nIndex = 6;
                    }
                    param.bUpLevel = false;
                    param.uDelay = 0x0;
                    param.uValue = 0x0;
                    for (int i = 0; i < 8; i++)
                    {
                        param.CheckZone[i] = 1;
                    }


                    aParam.Add(param);
                }


                for (int a = 0; a < 16; a++)
                {
                    ParameterRelay param = new ParameterRelay(TypeDeviceGM.GMV2_PU);
                    param.Relay = TypeRelayDevice.m_Not_used;
                    param.nIndex = 1;
                    param.bUpLevel = false;

                    param.uDelay = 0x0;
                    param.uValue = 0x0;
                    for (int i = 0; i < 8; i++)
                    {
                        param.CheckZone[i] = 1;
                    }


                    aParam.Add(param);
                }
            }
        }
        /// <summary>
        /// eRelay gets eight unused relays and eMag gets three presets: Protective with nIndex 3,
        /// Fire with 5 and Fault with 6. eKey and any other value leave the list empty. Every MAG
        /// zone starts at 1, across all 30 zones.
        /// </summary>
        public void Init(TypeDeviceInputLineGMMAG MAG)
        {
            aParam.Clear();
            if (MAG == TypeDeviceInputLineGMMAG.eRelay)
            {
                for (int a = 0; a < 8; a++)
                {
                    ParameterRelay param = new ParameterRelay(TypeDeviceGM.GMV2Mag);
                    param.Relay = TypeRelayDevice.m_Not_used;
                    param.nIndex = 1;
                    param.bUpLevel = false;

                    param.uDelay = 0x0;
                    param.uValue = 0x0;
                    for (int i = 0; i < 30; i++)
                    {
                        param.CheckZone[i] = 1;
                    }


                    aParam.Add(param);
                }
            }
            else if (MAG == TypeDeviceInputLineGMMAG.eMag)
            {
                for (int a = 0; a < 3; a++)
                {
                    ParameterRelay param = new ParameterRelay(TypeDeviceGM.GMV2Mag);
                    if (a == 0)
                    {
                        param.Relay = TypeRelayDevice.m_Protective;
                        param.nIndex = 3;
                    }
                    else if (a == 1)
                    {
                        param.Relay = TypeRelayDevice.m_Fire;
                        param.nIndex = 5;
                    }
                    else if (a == 2)
                    {
                        param.Relay = TypeRelayDevice.m_Fault;
                        param.nIndex = 6;
                    }
                    param.bUpLevel = false;
                    param.uDelay = 0x0;
                    param.uValue = 0x0;
                    for (int i = 0; i < 30; i++)
                    {
                        param.CheckZone[i] = 1;
                    }


                    aParam.Add(param);
                }
            }
        }
    }
}
