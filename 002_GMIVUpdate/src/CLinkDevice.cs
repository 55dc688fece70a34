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

        /// <summary> J3: идентификатор прибора (ID_REQUEST) </summary>
        public bool GetInfoDevice()
        {
            bool bOk = false;
            try
            {
                if (m_Typ == TypeDeviceGM.GM125)
                {
                    return false; // у БУИ-125 обмена идентификатором в коде нет
                }
                byte[] byArray = new byte[7];
                State.bGetInfoSystem = true;
                m_infoData.SetDefaultReset(ref byArray, m_byCounter); // AA 00 32 счетчик 01 9F CRC
                m_byCounter = byArray[3];
                // DATA снимает bGetInfoSystem, если узнал прибор
                bOk = Request(byArray, m_Typ) != null && !State.bGetInfoSystem;
                State.bGetInfoSystem = false;
            }
            catch (Exception ex)
            {
                CError.WriteErrorFile(ex, true);
            }
            return bOk;
        }

        /// <summary> J4: чтение конфигурации - блоки RD_MES, затем ключи ТМ (RD_DATA2); БУИ-125 - GetDataFrom125 </summary>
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
                // Блок, до которого доходит State.nNumberSh после последнего блока, который разбирает DATA
                int nEnd = m_Typ == TypeDeviceGM.GMV2Grand ? (int)AdressSh.MessageExpressions + 30
                    : m_Typ == TypeDeviceGM.GMV2_PU ? (int)AdressSh.MessageExpressions + 8
                    : m_Typ == TypeDeviceGM.GMV2Mag ? 192 : -1;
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
                    // запрос блока: AA 00 32 счетчик 02 8D блок CRC (в коде не строится; DATA проверяет [6] == nNumberSh)
                    int nBlock = State.nNumberSh;
                    bOk = Request(NewRequest(State.RD_MES, (byte)nBlock), m_Typ) != null && State.nNumberSh != nBlock;
                }
                State.bLoadConfig = false;

                // Ключи ТМ: ГМ - по ШС (DATA пишет ШС < 30), порты доступа (смещение 33) - по их количеству [6];
                // ПУ - один блок; МАГ - по устройствам с ключами до bStopLoadKeyTM
                if (bOk && m_Typ == TypeDeviceGM.GMV2Grand)
                {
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
            }
            return bOk;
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
            while (bOk && State.nNumberSh > 0 && State.nNumberSh <= nLast && !State.bStopLoadKeyTM)
            {
                int nKey = State.nNumberSh * 8 + State.nNumberImemTM;
                bOk = Request(NewRequest(State.RD_DATA2, (byte)(nOffset + State.nNumberSh), (byte)State.nNumberImemTM), m_Typ) != null
                    && nKey != State.nNumberSh * 8 + State.nNumberImemTM;
            }
            State.bLoadKeyTM = false;
            State.offsetForSaveKey = 0;
            return bOk;
        }

        /// <summary> J5: журнал - записи RD_REC, пока DATA их принимает (до размера журнала) </summary>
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
                    bOk = Request(NewRequest(State.RD_REC, (byte)(State.lAdrressRecord & 255), (byte)(State.lAdrressRecord >> 8)), Typ) != null;
                    if (lShow == State.lShowRecord)
                    {
                        break; // DATA не принял запись (короткий ответ, пустая запись, ошибка) - журнал прочитан
                    }
                }
                State.bReadLog = false;
            }
            catch (Exception ex)
            {
                CError.WriteErrorFile(ex, true);
            }
            return bOk;
        }

        /// <summary>
        /// J6: время прибора. Какой ответ несет время, в коде нет: запрос - команда времени без данных
        /// AA 00 32 счетчик 01 85 CRC (MSG_TIME_SET), время - [6..9] ответа, как его читает GetTime
        /// </summary>
        public bool GetTime(StatusStrip Status, ToolStrip Tool)
        {
            try
            {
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

        /// <summary> J6: установка времени: AA 00 32 счетчик 05 85 [6..9] = SetDateTime CRC </summary>
        public bool SetTime()
        {
            try
            {
                if (m_Typ != TypeDeviceGM.GM125)
                {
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
        /// J7/J10: команды. БУИ-125 - Reset125; режим обновления и очистка CRC - SetDefaultReset(GMUpdate)
        /// (0x9F, 0xFA, 0xA0) с подтверждением ответа CrcUpdateOk; прибор - SetDefaultReset(счетчик):
        /// конфигурация по умолчанию 0x92 (bDefaultConfig), перезапуск 0xA0 (bResstDevice)
        /// </summary>
        public bool SendCommand(TypeOperationGMUpdate Operation)
        {
            try
            {
                if (m_Typ == TypeDeviceGM.GM125)
                {
                    // ответ в рамке 50 ... 46 в DATA не передается: DATA(GM125) разбирает только конфигурацию
                    byte[] byReset = new byte[12];
                    m_infoData.Reset125(ref byReset);
                    return Exchange(byReset) != null;
                }
                byte[] byArray = new byte[7];
                bool bUpdate = m_Typ == TypeDeviceGM.GMV2_UpdateSoft;
                if (bUpdate || Operation == TypeOperationGMUpdate.eClearCrc)
                {
                    byArray[1] = m_byAddressDevice;
                    byArray[3] = m_byCounter = (byte)m_infoData.IncCounter(m_byCounter);
                    State.bGetInfoSystem = Operation == TypeOperationGMUpdate.eGetInfo;
                    m_infoData.SetDefaultReset(ref byArray, Operation);
                }
                else
                {
                    State.bDefaultConfig = Operation == TypeOperationGMUpdate.eDefaultSetings;
                    State.bResstDevice = Operation == TypeOperationGMUpdate.eResetDevice;
                    m_infoData.SetDefaultReset(ref byArray, m_byCounter);
                    m_byCounter = byArray[3];
                    State.bDefaultConfig = State.bResstDevice = false;
                }
                byte[] byAnswer = Request(byArray, m_Typ);
                if (byAnswer != null && bUpdate)
                {
                    byte[] byOk = new byte[6];
                    byOk[3] = m_byCounter = (byte)m_infoData.IncCounter(m_byCounter);
                    m_infoData.CrcUpdateOk(ref byOk, ref m_byAddressDevice);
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
            byArray[0] = 170;
            byArray[2] = 50;
            byArray[3] = m_byCounter = (byte)m_infoData.IncCounter(m_byCounter);
            byArray[4] = (byte)(1 + byData.Length);
            byArray[5] = byCmd;
            byData.CopyTo(byArray, 6);
            return byArray;
        }

        /// <summary> CRC в последний байт, отправка, ответ в ReadData.GetData; null - нет ответа или неверная CRC </summary>
        private byte[] Request(byte[] byArray, TypeDeviceGM Typ)
        {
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
        /// БУИ-125: 50 [1] [2] [3] [4][5]=n, n байт, 4 байта суммы GetCrc125 (младший первым), 46 - 11 + n байт.
        /// Сумма считается по всем байтам до нее: сам GetCrc125 берет длину как [4] + [5], что верно лишь для длины меньше 256
        /// </summary>
        private byte[] Exchange(byte[] byRequest)
        {
            m_Port.Write(byRequest, 0, byRequest.Length);
            m_Port.Flush();

            bool b125 = m_Typ == TypeDeviceGM.GM125;
            byte[] byHead = new byte[b125 ? 6 : 5];
            int nSkip = 0;
            do
            {
                if (nSkip++ > 1024 || !ReadBytes(byHead, 0, 1))
                {
                    return null;
                }
            } while (byHead[0] != (b125 ? 50 : 170));
            if (!ReadBytes(byHead, 1, byHead.Length - 1))
            {
                return null;
            }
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
                    m_Port.ReadTimeout = nTimeOut;
                }
                while (nCount > 0)
                {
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
