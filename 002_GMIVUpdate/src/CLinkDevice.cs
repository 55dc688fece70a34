using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace Base
{
    /// <summary>
    /// Обмен с прибором по последовательной линии: отправка запросов, которые строит ReadData,
    /// прием ответов в рамке кода и передача их в ReadData.GetData (GetData125 для БУИ-125).
    /// Следующий запрос задают флаги State, которые выставляет DATA.
    /// </summary>
    public class CLinkDevice
    {
        private Stream m_Port;
        private ReadData m_infoData;
        private TypeDeviceGM m_Typ;
        private List<DataGridView> m_ListDataGrid;
        private List<int> m_infoCountData;
        private byte m_byCounter = 0;        // счетчик пакетов [3]
        private byte m_byAddressDevice = 0;  // адрес прибора [1] в режиме обновления

        public int nTimeOut = 500;           // мс ожидания ответа

        public CLinkDevice(Stream Port, ReadData infoData, TypeDeviceGM Typ, List<DataGridView> ListDataGrid, List<int> infoCountData)
        {
            m_Port = Port;
            m_infoData = infoData;
            m_Typ = Typ;
            m_ListDataGrid = ListDataGrid;
            m_infoCountData = infoCountData;
        }

        /// <summary> Идентификатор прибора (ID_REQUEST) </summary>
        public bool GetInfoDevice()
        {
            bool bOk = false;
            try
            {
                if (m_Typ == TypeDeviceGM.GM125)
                {
                    return false; // у БУИ-125 запроса идентификатора нет
                }
                byte[] byArray = new byte[7];
                State.bGetInfoSystem = true;
                m_infoData.SetDefaultReset(ref byArray, m_byCounter); // AA 00 32 счетчик 01 9F CRC
                m_byCounter = byArray[3];
                // DATA снимает bGetInfoSystem, если узнал прибор
                bOk = Request(byArray, m_Typ) != null && !State.bGetInfoSystem;
                // Clearing the flag keeps later answers from being taken as identification
                // answers.
                State.bGetInfoSystem = false;
            }
            catch (Exception ex)
            {
                CError.WriteErrorFile(ex, true);
            }
            return bOk;
        }

        /// <summary> Чтение конфигурации - блоки RD_MES, затем ключи ТМ (RD_DATA2); БУИ-125 - GetDataFrom125 </summary>
        public bool ReadConfig()
        {
            bool bOk = false;
            try
            {
                if (m_Typ == TypeDeviceGM.GM125)
                {
                    byte[] byRequest = new byte[15];
                    m_infoData.GetDataFrom125(ref byRequest);
                    byte[] byAnswer = Exchange(byRequest);
                    return byAnswer != null && m_infoData.GetData125(byAnswer, m_Typ, m_ListDataGrid, m_infoCountData);
                }
                int nEnd = EndBlock();
                // Because of short-circuit evaluation, types without blocks (nEnd = -1) return
                // before any identification request is sent.
                if (nEnd < 0 || !GetInfoDevice())
                {
                    return false;
                }
                // как после ответа ID_REQUEST в DATA: чтение с блока 40
                State.bLoadConfig = true;
                State.nNumberSh = (int)AdressSh.WithSetting;
                State.lShowRecord = 0;
                bOk = true;
                while (bOk && State.nNumberSh != nEnd)
                {
                    // запрос блока: AA 00 32 счетчик 02 8D блок CRC (строит NewRequest; DATA проверяет [6] == nNumberSh)
                    int nBlock = State.nNumberSh;
                    // This is the progress check. If DATA leaves State.nNumberSh on the same
                    // block, the read stops with false instead of asking for that block again and
                    // again.
                    bOk = Request(NewRequest(State.RD_MES, (byte)nBlock), m_Typ) != null && State.nNumberSh != nBlock;
                }
                State.bLoadConfig = false;

                // Ключи ТМ: ГМ - по ШС (DATA пишет ШС < 30), порты доступа (смещение 33) - по их количеству [6];
                // ПУ - один блок; МАГ - по устройствам с ключами до bStopLoadKeyTM
                if (bOk && m_Typ == TypeDeviceGM.GMV2Grand)
                {
                    // ШС keys are requested only up to 29, whatever the table count; for example,
                    // 35 ШС are read as 29.
                    bOk = ReadKeyTM(0, 1, Math.Min(m_infoCountData[State.m_Row125], 29)) && ReadKeyTM(33, 1, m_infoCountData[6]);
                }
                else if (bOk && m_Typ == TypeDeviceGM.GMV2_PU)
                {
                    bOk = ReadKeyTM(0, 1, 1);
                }
                else if (bOk)
                {
                    bOk = ReadKeyTM(0, m_infoData.GetIndexNextDeviceForKeyMAG(1), 29);
                }
            }
            catch (Exception ex)
            {
                CError.WriteErrorFile(ex, true);
                bOk = State.bLoadConfig = false; // чтение прервано: DATA больше не ждет блоков
            }
            return bOk;
        }

        /// <summary> Блок, до которого доходит State.nNumberSh после последнего блока, который DATA читает и пишет; -1 - нет блоков </summary>
        private int EndBlock()
        {
            return m_Typ == TypeDeviceGM.GMV2Grand ? (int)AdressSh.MessageExpressions + 30
                : m_Typ == TypeDeviceGM.GMV2_PU ? (int)AdressSh.MessageExpressions + 8
                : m_Typ == TypeDeviceGM.GMV2Mag ? 192 : -1;
        }

        /// <summary>
        /// Запись конфигурации - блоки MSG_CONFIG_SAVE (AA 00 32 счетчик 12 8C блок [7..22] CRC), пока установлен
        /// State.bSaveConfig: DATA на ответ RD_MES с [6] = State.nNumberSh переводит его на следующий блок своего порядка
        /// записи (ГМ с блока 0, ПУ и МАГ с блока 40) до EndBlock
        /// </summary>
        public bool WriteConfig()
        {
            bool bOk = false;
            try
            {
                int nEnd = EndBlock();
                // For types without blocks, EndBlock gives -1, nothing is sent and the method
                // returns false.
                State.bSaveConfig = nEnd >= 0;
                State.nNumberSh = m_Typ == TypeDeviceGM.GMV2Grand ? (int)AdressSh.TactisKeyPeremGrand1 : (int)AdressSh.WithSetting;
                State.lShowRecord = 0;
                bOk = State.bSaveConfig;
                while (bOk && State.nNumberSh != nEnd)
                {
                    int nBlock = State.nNumberSh;
                    // The 17 data bytes hold the block number at [6] and fields at [7..22], so the
                    // request is 24 bytes with [4] = 18 and the CRC at [23]. The buffer starts
                    // zeroed, and SetBlock only sets the fields and bits it knows.
                    byte[] byArray = NewRequest(State.WR_MES, new byte[17]);
                    byArray[6] = (byte)nBlock;
                    SetBlock(byArray, nBlock);
                    bOk = Request(byArray, m_Typ) != null && State.nNumberSh != nBlock;
                }
            }
            catch (Exception ex)
            {
                CError.WriteErrorFile(ex, true);
                bOk = false;
            }
            // This is outside the try, so the flag is also cleared after an exception.
            State.bSaveConfig = false;
            return bOk;
        }

        /// <summary>
        /// Блок nBlock для записи: те поля [7..22], что DATA разбирает, читая этот блок, - из таблиц и модели прибора через
        /// кодировщики ReadData (GetCodeType*, GetGodeBEEPAndBLK, GetSettngSMS, GetKanal, ConvertLimitTextToByte); прочие байты 0
        /// </summary>
        private void SetBlock(byte[] byBlock, int nBlock)
        {
            bool bGM = m_Typ == TypeDeviceGM.GMV2Grand, bPU = m_Typ == TypeDeviceGM.GMV2_PU, bMAG = m_Typ == TypeDeviceGM.GMV2Mag;
            if (bGM && nBlock < 30) // тактика ШС (SetTactisInDataGrid)
            {
                DataGridView Sh = m_ListDataGrid[2];
                TypeShDevice Type = m_infoData.GetTypeSH(nBlock);
                byBlock[7] = (byte)m_infoData.GetCodeTypeSH(nBlock);
                if (Type == TypeShDevice.m_Protective)
                {
                    ChecksToBits(byBlock, 9, Sh, nBlock, 5, 8);
                    // The (byte) cast keeps only the low eight bits, so 300 is sent as 44.
                    byBlock[10] = (byte)CellNumber(Sh, 19, nBlock);
                    byBlock[11] = (byte)CellNumber(Sh, 20, nBlock);
                    // The value is stored in tens: 150 is sent as 15.
                    byBlock[12] = (byte)(CellNumber(Sh, 21, nBlock) / 10);
                }
                else if (Type == TypeShDevice.m_Firefighter)
                {
                    byBlock[9] = (byte)((IsChecked(Sh, 11, nBlock) ? 0x40 : 0) | (IsChecked(Sh, 13, nBlock) ? 1 : 0));
                }
                else if (Type == TypeShDevice.m_Technological)
                {
                    ChecksToBits(byBlock, 9, Sh, nBlock, 14, 1);
                }
                byBlock[14] = (byte)m_infoData.GetCodeTypeBeep(nBlock);
            }
            else if (bGM && nBlock >= (int)AdressSh.RegimePU_0 && nBlock < 36) // группы: ШС группы State.nNumberSh - 32, по байту (CheckGroup)
            {
                int nCount = 0;
                for (int i = 0; i < 4; i++)
                {
                    // CheckGroup returns a binary string, e.g. "00010110" becomes 22. A string
                    // that is not binary, or is longer than 8 bits, throws, and WriteConfig then
                    // returns false. nCount is carried across all four groups.
                    byBlock[11 + i] = Convert.ToByte(m_infoData.CheckGroup(m_ListDataGrid[3], i + 1, ref nCount), 2);
                }
            }
            else if (nBlock == (int)AdressSh.WithSetting) // количество ШС, ключей, реле
            {
                byBlock[7] = (byte)(bGM ? m_infoCountData[State.m_Row125] : 0);
                // Worked example: 12 keys are sent as 8.
                byBlock[10] = (byte)(m_infoCountData[State.countKey] - 4);
                byBlock[11] = (byte)m_infoCountData[State.m_RowPU];
                byBlock[12] = (byte)(bMAG ? 0 : m_infoCountData[State.m_RowRelay]);
            }
            else if (bGM && nBlock == (int)AdressSh.TimeEventRele1)
            {
                // Stored in hundreds: 2500 is sent as 25.
                byBlock[7] = (byte)(CellNumber(m_ListDataGrid[8], 0, 0) / 100);
                byBlock[8] = (byte)(CellNumber(m_ListDataGrid[8], 0, 1) / 100);
            }
            else if (nBlock >= (int)AdressSh.TactisKey1 && nBlock < (int)AdressSh.TactisRelayPeremGrand1) // ключи (SetTactisKeyInDataGrid)
            {
                DataGridView Key = m_ListDataGrid[bMAG ? 4 : 5];
                int nRow = bPU ? State.usOffsetForShKeyPU : bMAG ? State.usOffsetForShKeyMAG : State.usOffsetForShKeyGM;
                byBlock[7] = (byte)m_infoData.GetCodeTypeKey(nBlock - (int)AdressSh.TactisKey1);
                byBlock[10] = (byte)(!bMAG && IsChecked(Key, nRow - 1, nBlock - (int)AdressSh.TactisKey1) ? 1 : 0);
                ChecksToBits(byBlock, 11, Key, nBlock - (int)AdressSh.TactisKey1, nRow, bPU ? 8 : 32);
            }
            else if (nBlock >= (int)AdressSh.TactisRelayPeremGrand1 && nBlock < 113) // реле (SetTactisRelayInDataGrid)
            {
                DataGridView Relay = m_ListDataGrid[bMAG ? 3 : 4];
                int nIndex = nBlock - (int)AdressSh.TactisRelayPeremGrand1, nRow = bPU ? 7 : bMAG ? 9 : 8;
                byBlock[7] = (byte)m_infoData.GetCodeTypeRelay(nIndex);
                byBlock[8] = (byte)CellNumber(Relay, nRow + 1, nIndex);
                byBlock[9] = (byte)CellNumber(Relay, nRow + 2, nIndex);
                byBlock[10] = (byte)(!bMAG && IsChecked(Relay, nRow, nIndex) ? 1 : 0);
                ChecksToBits(byBlock, 11, Relay, nIndex, bPU ? 10 : bMAG ? State.usOffsetForShReleayMAG : State.usOffsetForShReleayGM, bPU ? 8 : 32);
            }
            else if (nBlock == (int)AdressSh.Window)
            {
                byBlock[7] = (byte)CellNumber(m_ListDataGrid[0], 0, bGM ? 2 : 0);
            }
            else if (nBlock >= (int)AdressSh.Times && nBlock < (bPU ? 149 : 192)) // устройства в линии (SetSystemInDataGrid)
            {
                int nLine = nBlock < 160 ? nBlock - (int)AdressSh.Times : nBlock - 162;
                if (bGM)
                {
                    byBlock[7] = (byte)m_infoData.GetCodeTypeDeviceInputLine(nLine);
                }
                else if (bPU)
                {
                    nLine = nBlock == 148 ? 0 : nBlock < 137 ? nBlock - 127 : nBlock - 128;
                    byBlock[7] = (byte)m_infoData.GetCodeTypeDeviceInputLinePU(nLine);
                    byBlock[8] = (byte)m_infoData.GetCodeSubTypeDeviceInputLinePU(nLine);
                }
                else
                {
                    byBlock[7] = (byte)m_infoData.GetCodeTypeDeviceLineMAG(nLine, nBlock < 160 ? TypeMAGLine.eOutLine : TypeMAGLine.eInLine);
                    // [19] is filled only for line types 0, 1 and 14; for other types it stays 0.
                    if (byBlock[7] == 0 || byBlock[7] == 1 || byBlock[7] == 14)
                    {
                        byBlock[19] = (byte)m_infoData.GetGodeBEEPAndBLK(nLine);
                    }
                }
                if (!bPU && byBlock[7] == (bGM ? 6 : 8)) // ШС клавиатуры
                {
                    ChecksToBits(byBlock, 11, m_ListDataGrid[bGM ? 9 : 6], nLine, 0, 32);
                }
                else if (bGM && byBlock[7] == 11) // ШС порта доступа
                {
                    // Port ШС are taken from column nLine - 1, not nLine.
                    ChecksToBits(byBlock, 11, m_ListDataGrid[7], nLine - 1, 8, 32);
                }
            }
            else if (nBlock >= (int)AdressSh.TelNumber1 && nBlock < (int)AdressSh.ParameterSMS1) // номер телефона (GetNumberTelefon)
            {
                object Number = m_ListDataGrid[bGM ? 10 : 7].Rows[0].Cells[nBlock - (int)AdressSh.TelNumber1].Value;
                if (Number is TelefonEditControl.Telefon) // без номера - нули, как прибор его отдает
                {
                    SetText(byBlock, 9, Convert.ToString(Number), 11);
                }
            }
            else if (nBlock >= (int)AdressSh.ParameterSMS1 && nBlock < (int)AdressSh.ExeParameterRead) // параметры автодозвона (SetParameterSMSInDataGrid)
            {
                DataGridView Sms = m_ListDataGrid[bGM ? 10 : 7];
                int nCol = nBlock - (int)AdressSh.ParameterSMS1;
                if (Sms.Rows[0].Cells[nCol].Value is TelefonEditControl.Telefon)
                {
                    byBlock[7] = Convert.ToByte(m_infoData.GetSettngSMS(TypeDeviceGM.GMV2Grand, Sms, 35, nCol), 2);
                    byBlock[8] = Convert.ToByte(m_infoData.GetKanal(m_Typ, Sms, 1, nCol), 2);
                    ChecksToBits(byBlock, 11, Sms, nCol, 5, 30);
                    ChecksToBits(byBlock, 15, Sms, nCol, 42, 32);
                }
            }
            else if (nBlock == (int)AdressSh.ExeParameterRead) // [7..8] число, текст с [9] (SetExeParameterSMSInDataGrid)
            {
                DataGridView Text = m_ListDataGrid[bGM ? 11 : 8];
                ItemsLog Limit = m_infoData.ConvertLimitTextToByte(Convert.ToString(Text.Rows[1].Cells[0].Value));
                byBlock[7] = (byte)Limit.low;
                byBlock[8] = (byte)Limit.higt;
                // PadRight keeps Substring(2) from throwing on text shorter than two characters.
                // The first two characters are dropped, leaving at most 9. For example, "ab"
                // leaves nine spaces, which are written as zeros.
                SetText(byBlock, 9, Convert.ToString(Text.Rows[0].Cells[0].Value).PadRight(11).Substring(2), 9);
            }
            else if (nBlock >= (int)AdressSh.ControlMessageMinus) // тексты сообщений (SetDeccriptionSMSInDataGrid)
            {
                // Block 215 maps to row 0.
                SetText(byBlock, 7, Convert.ToString(m_ListDataGrid[bGM ? 11 : 8].Rows[nBlock - 215].Cells[0].Value), 11);
            }
        }

        /// <summary> Флажок таблицы </summary>
        private static bool IsChecked(DataGridView Grid, int nRow, int nCol)
        {
            // A bool true cell gives "True". An empty cell gives "" and reads as unchecked.
            return Convert.ToString(Grid.Rows[nRow].Cells[nCol].Value) == bool.TrueString;
        }

        /// <summary> Число таблицы (пусто - 0) </summary>
        private static int CellNumber(DataGridView Grid, int nRow, int nCol)
        {
            int n;
            // Empty or unparsable text leaves n = 0.
            int.TryParse(Convert.ToString(Grid.Rows[nRow].Cells[nCol].Value), out n);
            return n;
        }

        /// <summary> Флажки строк nRow.. колонки nCol (сколько их есть, до nCount) - биты байтов с by[nAt], младший первым </summary>
        private static void ChecksToBits(byte[] by, int nAt, DataGridView Grid, int nCol, int nRow, int nCount)
        {
            // Bit i goes to byte nAt + i / 8 at position i % 8; for example, i = 9 sets bit 1 of
            // by[nAt + 1]. Bits are OR-ed in, so the buffer must start at zero. Rows past RowCount
            // are skipped and their bits stay 0.
            for (int i = 0; i < nCount && nRow + i < Grid.RowCount; i++)
            {
                if (IsChecked(Grid, nRow + i, nCol))
                {
                    by[nAt + i / 8] |= (byte)(1 << (i % 8));
                }
            }
        }

        /// <summary> Текст в cp1251 с by[nAt], не длиннее nCount; пробелы в конце - нули, как их читает GetStrMessage </summary>
        private static void SetText(byte[] by, int nAt, string str, int nCount)
        {
            // TrimEnd leaves trailing spaces as 0 bytes. Longer text is cut at nCount bytes.
            byte[] byText = System.Text.Encoding.GetEncoding(1251).GetBytes(str.TrimEnd());
            Array.Copy(byText, 0, by, nAt, Math.Min(byText.Length, nCount));
        }

        /// <summary>
        /// Ключи ТМ (RD_DATA2): запрос AA 00 32 счетчик 03 9C [offsetForSaveKey + nNumberSh] [nNumberImemTM] CRC,
        /// как их проверяет DATA; DATA двигает nNumberImemTM (1..8), затем nNumberSh
        /// </summary>
        private bool ReadKeyTM(int nOffset, int nFirst, int nLast)
        {
            State.offsetForSaveKey = nOffset;
            State.nNumberSh = nFirst;
            State.nNumberImemTM = 1;
            State.bStopLoadKeyTM = false;
            State.bLoadKeyTM = true;
            bool bOk = true;
            try
            {
                // The loop also ends when DATA moves nNumberSh outside 1..nLast or sets
                // bStopLoadKeyTM. A first index of 0 or less sends nothing and returns true.
                while (bOk && State.nNumberSh > 0 && State.nNumberSh <= nLast && !State.bStopLoadKeyTM)
                {
                    int nKey = State.nNumberSh * 8 + State.nNumberImemTM;
                    // Progress check on the key pair. nNumberSh 2 with nNumberImemTM 3 gives 19,
                    // and since nNumberImemTM stays in 1..8, every pair gives a different number.
                    // The block byte includes the offset: port 1 with offset 33 is sent as 34.
                    bOk = Request(NewRequest(State.RD_DATA2, (byte)(nOffset + State.nNumberSh), (byte)State.nNumberImemTM), m_Typ) != null
                        && nKey != State.nNumberSh * 8 + State.nNumberImemTM;
                }
            }
            finally // и при сбое линии: DATA больше не ждет ключей
            {
                State.bLoadKeyTM = false;
                State.offsetForSaveKey = 0;
            }
            return bOk;
        }

        /// <summary> Журнал - записи RD_REC, пока DATA их принимает (до размера журнала) </summary>
        public bool ReadLog()
        {
            bool bOk = false;
            try
            {
                TypeDeviceGM Typ = m_Typ;
                if (m_Typ == TypeDeviceGM.GMLog)
                {
                    // GMLog: тип прибора дает ответ ID_REQUEST (State.TypeDev), записи разбирает его ветвь DATA
                    if (!GetInfoDevice())
                    {
                        return false;
                    }
                    Typ = State.TypeDev;
                }
                if (Typ != TypeDeviceGM.GMV2Grand && Typ != TypeDeviceGM.GMV2_PU && Typ != TypeDeviceGM.GMV2Mag)
                {
                    return false;
                }
                // журнал читается заново: таблица, в которую DATA добавляет записи
                m_ListDataGrid[Typ == TypeDeviceGM.GMV2Mag ? (int)NumberDataGride.eChoseKeyBoard : Typ == TypeDeviceGM.GMV2_PU ? (int)NumberDataGride.eChoseProtocol : (int)NumberDataGride.eChoseLog].Rows.Clear();
                long lSize = Typ == TypeDeviceGM.GMV2Mag ? 7499 : 1023;
                State.bReadLog = true;
                State.lAdrressRecord = 0;
                State.lShowRecord = 0;
                bOk = true;
                while (bOk && State.lShowRecord < lSize)
                {
                    // запрос записи: AA 00 32 счетчик 03 86 адрес(мл) адрес(ст) CRC; первый - адрес 0,
                    // далее State.lAdrressRecord, который DATA берет из [14..15] ответа и уменьшает
                    long lShow = State.lShowRecord;
                    // The address is sent low byte first: 1000 is sent as E8 03.
                    bOk = Request(NewRequest(State.RD_REC, (byte)(State.lAdrressRecord & 255), (byte)(State.lAdrressRecord >> 8)), Typ) != null;
                    if (lShow == State.lShowRecord)
                    {
                        break; // DATA не принял запись (короткий ответ, пустая запись, ошибка) - журнал прочитан
                    }
                }
            }
            catch (Exception ex)
            {
                CError.WriteErrorFile(ex, true);
                bOk = false; // журнал прочитан не весь
            }
            // This is outside the try, so the flag is also cleared after an exception.
            State.bReadLog = false;
            return bOk;
        }

        /// <summary>
        /// Время прибора: запрос - команда времени без данных
        /// AA 00 32 счетчик 01 85 CRC (MSG_TIME_SET), время - [6..9] ответа, как его читает GetTime
        /// </summary>
        public bool GetTime(StatusStrip Status, ToolStrip Tool)
        {
            try
            {
                // GM125 has no time request; this path returns false without sending anything.
                byte[] byAnswer = m_Typ == TypeDeviceGM.GM125 ? null : Request(NewRequest((byte)MSG_Standart.MSG_TIME_SET), m_Typ);
                if (byAnswer != null)
                {
                    m_infoData.GetTime(Status, byAnswer, Tool, m_Typ);
                    return true;
                }
            }
            catch (Exception ex)
            {
                CError.WriteErrorFile(ex, true);
            }
            return false;
        }

        /// <summary> Установка времени: AA 00 32 счетчик 05 85 [6..9] = SetDateTime CRC </summary>
        public bool SetTime()
        {
            try
            {
                if (m_Typ != TypeDeviceGM.GM125)
                {
                    // The four zero bytes reserve [6..9], which SetDateTime overwrites before the
                    // CRC is added.
                    byte[] byArray = NewRequest((byte)MSG_Standart.MSG_TIME_SET, 0, 0, 0, 0);
                    m_infoData.SetDateTime(ref byArray);
                    return Request(byArray, m_Typ) != null;
                }
            }
            catch (Exception ex)
            {
                CError.WriteErrorFile(ex, true);
            }
            return false;
        }

        /// <summary>
        /// Команды. БУИ-125 - Reset125; режим обновления и очистка CRC - SetDefaultReset(GMUpdate)
        /// (0x9F, 0xFA, 0xA0) с подтверждением ответа CrcUpdateOk; прибор - SetDefaultReset(счетчик):
        /// конфигурация по умолчанию 0x92 (bDefaultConfig), перезапуск 0xA0 (bResstDevice)
        /// </summary>
        public bool SendCommand(TypeOperationGMUpdate Operation)
        {
            try
            {
                if (m_Typ == TypeDeviceGM.GM125)
                {
                    // ответ в рамке 32 ... 2E в DATA не передается: DATA(GM125) разбирает только конфигурацию
                    byte[] byReset = new byte[12];
                    m_infoData.Reset125(ref byReset);
                    return Exchange(byReset) != null;
                }
                byte[] byArray = new byte[7];
                bool bUpdate = m_Typ == TypeDeviceGM.GMV2_UpdateSoft;
                if (bUpdate || Operation == TypeOperationGMUpdate.eClearCrc)
                {
                    byArray[1] = m_byAddressDevice;
                    // This SetDefaultReset overload does not take the counter, so the counter is
                    // advanced and put in [3] beforehand. [1] carries the address that CrcUpdateOk
                    // returned after the previous update answer.
                    byArray[3] = m_byCounter = (byte)m_infoData.IncCounter(m_byCounter);
                    State.bGetInfoSystem = Operation == TypeOperationGMUpdate.eGetInfo;
                    m_infoData.SetDefaultReset(ref byArray, Operation);
                }
                else
                {
                    State.bDefaultConfig = Operation == TypeOperationGMUpdate.eDefaultSetings;
                    State.bResstDevice = Operation == TypeOperationGMUpdate.eResetDevice;
                    m_infoData.SetDefaultReset(ref byArray, m_byCounter);
                    // SetDefaultReset(counter) writes the counter into [3]. Keeping it here lets
                    // the next request continue from it.
                    m_byCounter = byArray[3];
                    // These flags only steer SetDefaultReset while the frame is built; they are
                    // cleared before sending.
                    State.bDefaultConfig = State.bResstDevice = false;
                }
                byte[] byAnswer = Request(byArray, m_Typ);
                if (byAnswer != null && bUpdate)
                {
                    byte[] byOk = new byte[6];
                    byOk[3] = m_byCounter = (byte)m_infoData.IncCounter(m_byCounter);
                    m_infoData.CrcUpdateOk(ref byOk, ref m_byAddressDevice);
                    // The confirmation goes straight to the port, without reading a reply, and
                    // only after an accepted answer.
                    m_Port.Write(byOk, 0, byOk.Length);
                }
                return byAnswer != null;
            }
            catch (Exception ex)
            {
                CError.WriteErrorFile(ex, true);
            }
            return false;
        }

        /// <summary> Запрос AA 00 32 счетчик длина команда данные CRC (как SetDefaultReset с bGetInfoSystem) </summary>
        private byte[] NewRequest(byte byCmd, params byte[] byData)
        {
            byte[] byArray = new byte[7 + byData.Length];
            byArray[0] = (byte)STRUCTCADR.HEADER;
            byArray[2] = (byte)STRUCTCADR.TO_ADDR;
            // The counter is advanced and stored, so the next request continues from this value.
            byArray[3] = m_byCounter = (byte)m_infoData.IncCounter(m_byCounter);
            // The length counts the command plus data. With no data the request is 7 bytes with
            // [4] = 1; with one block byte it is 8 bytes with [4] = 2.
            byArray[4] = (byte)(1 + byData.Length);
            byArray[State.CMD] = byCmd;
            byData.CopyTo(byArray, 6);
            return byArray;
        }

        /// <summary> CRC в последний байт, отправка, ответ в ReadData.GetData; null - нет ответа или неверная CRC </summary>
        private byte[] Request(byte[] byArray, TypeDeviceGM Typ)
        {
            // The CRC is written into the last byte, so every request must keep that byte free. An
            // answer that GetData rejects is reported as null, the same as no answer.
            byArray[byArray.Length - 1] = (byte)m_infoData.GetCrc(byArray);
            byte[] byAnswer = Exchange(byArray);
            if (byAnswer != null && m_infoData.GetData(byAnswer, Typ, m_ListDataGrid, m_infoCountData))
            {
                return byAnswer;
            }
            return null;
        }

        /// <summary>
        /// Отправка и прием ответа в рамке кода: AA [1] [2] [3] [4]=n, n байт, CRC - 6 + n байт;
        /// БУИ-125: 32 [1] [2] [3] [4][5]=n, n байт, 4 байта суммы SetCrc125 (младший первым), 2E - 11 + n байт.
        /// Сумма считается по всем байтам до нее, как в SetCrc125
        /// </summary>
        private byte[] Exchange(byte[] byRequest)
        {
            try
            {
                m_Port.Write(byRequest, 0, byRequest.Length);
                m_Port.Flush();
            }
            catch (TimeoutException) { return null; } // линия не принимает (прибор отключен) - как нет ответа
            catch (IOException) { return null; }

            bool b125 = m_Typ == TypeDeviceGM.GM125;
            byte[] byHead = new byte[b125 ? 6 : 5];
            int nSkip = 0;
            do
            {
                // At most 1025 bytes are dropped while looking for the start byte, so a noisy line
                // cannot keep this loop going. A read timeout ends it earlier.
                if (nSkip++ > 1024 || !ReadBytes(byHead, 0, 1))
                {
                    return null;
                }
            } while (byHead[0] != (b125 ? 50 : (int)STRUCTCADR.HEADER));
            if (!ReadBytes(byHead, 1, byHead.Length - 1))
            {
                return null;
            }
            // Frame length comes from the header. With n = 1 the frame is 6 + 1 = 7 bytes. For the
            // 125 unit the length is big-endian in [4][5], so 00 02 gives 6 header + 2 data + 4
            // sum + 1 end byte = 13 bytes.
            byte[] byArray = new byte[b125 ? 11 + byHead[4] * 256 + byHead[5] : 6 + byHead[4]];
            byHead.CopyTo(byArray, 0);
            if (!ReadBytes(byArray, byHead.Length, byArray.Length - byHead.Length))
            {
                return null;
            }
            if (b125)
            {
                long lSum = 0;
                for (int i = 0; i < byArray.Length - 5; i++)
                {
                    // Each byte is added together with its index, over every byte before the four
                    // sum bytes. For example, bytes 32 00 give (50 + 0) + (0 + 1) = 51.
                    lSum += byArray[i] + i;
                }
                if (byArray[byArray.Length - 1] != 46 || BitConverter.ToUInt32(byArray, byArray.Length - 5) != (uint)lSum)
                {
                    return null;
                }
            }
            if (CSettingProgramm.IsSaveReciveDataInFile())
            {
                CError.WriteRecivelFile(BitConverter.ToString(byArray)); // принятые данные ([Setting] SaveRecievedData)
            }
            return byArray;
        }

        /// <summary> Чтение nCount байт; каждое чтение ждет не дольше nTimeOut (Stream.ReadTimeout) </summary>
        private bool ReadBytes(byte[] byArray, int nOffset, int nCount)
        {
            try
            {
                if (m_Port.CanTimeout)
                {
                    // The timeout applies to each Read call, so a frame that arrives in pieces can
                    // take longer than nTimeOut in total.
                    m_Port.ReadTimeout = nTimeOut;
                }
                while (nCount > 0)
                {
                    // Read may return fewer bytes than asked, so the loop continues from the new
                    // offset. A result of 0 means the stream ended before the frame was complete.
                    int n = m_Port.Read(byArray, nOffset, nCount);
                    if (n <= 0)
                    {
                        return false;
                    }
                    nOffset += n;
                    nCount -= n;
                }
                return true;
            }
            catch (TimeoutException) { }
            catch (IOException) { }
            return false;
        }
    }
}
