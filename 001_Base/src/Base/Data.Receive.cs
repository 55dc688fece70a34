/*
 * Decodes one reply frame from a device of the GM family and copies what it holds into the shared
 * State flags, this object's key and line tables, and the DataGridView tables the caller passes
 * in. GM125 frames are one configuration image, walked section by section with a running byte
 * offset. For every other family, the command byte at State.CMD picks a handler. Multi-step reads
 * and writes rely on counters in State such as nNumberSh, nNumberImemTM, lShowRecord and
 * lAdrressRecord: a handler checks the reply against the slot it expects, stores the data, then
 * moves the counter on. Exceptions are caught and written to the error file.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Base
{
    /// <summary> Обработка полученных данных </summary>
    internal partial class Data
    {
        #region Данные полученные с ПУ

        /// <summary>
        /// Handles one received frame and returns nothing; results land in grids, in this object's
        /// arrays and in State. byArray is the whole frame and Typ selects the parser. ListDataGrid
        /// is indexed by fixed positions in some branches and by NumberDataGride values in others,
        /// so its order must match what each branch indexes. infoCountData receives the counts read
        /// from the settings slot. A list in the wrong order writes values into the wrong table, or
        /// throws an exception that is only logged.
        /// </summary>
        public void DATA(byte[] byArray, TypeDeviceGM Typ, List<DataGridView> ListDataGrid, List<int> infoCountData)
        {
            // The try spans every branch. An index past the end of the frame, a missing grid or a
            // bad cell index stops processing of this frame after the catch logs it. Any changes
            // made to State or the grids before the failure stay in place.
            try
            {
                // GM125 frames are not checked against the reply flag at State.INFO_TM, which
                // gates the other families. Instead the whole frame is read as a fixed-layout
                // image. usOffsetForRead only grows after each section, so the sections must be
                // parsed in this order.
                if (Typ == TypeDeviceGM.GM125)
                {
                    // 1. Тип шл 
                    int usOffsetForRead = 9;
                    bool bValidIndex = false;
                    // Line types go into grid 0, one row per line, column 0.
                    DataGridView dtGrid = ListDataGrid[0];
                    int i;

                    // A missing first grid ends GM125 parsing before any line type changes. The
                    // later grids are used without this check.
                    if (dtGrid == null)
                    {
                        return;
                    }

                    for (i = 0; i < 30; i++)
                    {
                        if (byArray[usOffsetForRead + (i * 4)] == 2)
                        {
                            SetTypeDeviceInputLine125(i, TypeDeviceInputLineGM125.eKeyBoard);
                            dtGrid.Rows[i].Cells[0].Value = "Клавиатура";
                        }
                        else if (byArray[usOffsetForRead + (i * 4)] == 1)
                        {
                            SetTypeDeviceInputLine125(i, TypeDeviceInputLineGM125.eAPS);
                            dtGrid.Rows[i].Cells[0].Value = "Блок Контролера";
                        }
                        else if (i != 0)
                        {
                            SetTypeDeviceInputLine125(i, TypeDeviceInputLineGM125.eNotUse);
                            dtGrid.Rows[i].Cells[0].Value = "Не используется";
                        }
                    }
                    // The 30 records take 120 bytes, and the following 480 bytes are skipped
                    // unread. The sensor-type table therefore starts at 9 + 120 + 480 = 609.
                    usOffsetForRead += 120;
                    usOffsetForRead += 480;

                    // 2. Таблица типов
                    dtGrid = ListDataGrid[1];
                    // Section 2 holds 125 sensor bytes per line, with line i starting at 609 +
                    // 125*i. Only lines set to eAPS in section 1 are read; for every other line
                    // the grid column keeps its old cells. DescriptionTD is used only for its
                    // NameSensor label list.
                    DescriptionTypDevice DescriptionTD = new DescriptionTypDevice();
                    for (i = 0; i < 30; i++)
                    {
                        if (GetTypeDeviceInputLine125(i) == TypeDeviceInputLineGM125.eAPS)
                        {
                            ChecksZoneAndSensor cZS = GetChecksZoneSensor(i - 1, out bValidIndex);
                            for (int b = 0; b < 125; b++)
                            {
                                // По умолчанию всем не используется
                                cZS.SetCheckSenser(b, TypeSensorGM125.eNotUse);
                                // Each sensor is first reset to eNotUse with label NameSensor[6].
                                // Codes 0, 3 and anything above 7 therefore leave it unused. The
                                // label index does not follow the code: code 1 takes label 0, 4
                                // takes 1, 2 takes 2, 5 takes 3, 6 takes 4 and 7 takes 5.
                                dtGrid.Rows[b].Cells[i].Value = DescriptionTD.NameSensor[6];

                                if (byArray[usOffsetForRead + (i * 125) + b] == 1)
                                {
                                    cZS.SetCheckSenser(b, TypeSensorGM125.eSmoky);
                                    dtGrid.Rows[b].Cells[i].Value = DescriptionTD.NameSensor[0];
                                }
                                else if (byArray[usOffsetForRead + (i * 125) + b] == 2)
                                {
                                    cZS.SetCheckSenser(b, TypeSensorGM125.eManual);
                                    dtGrid.Rows[b].Cells[i].Value = DescriptionTD.NameSensor[2];
                                }
                                else if (byArray[usOffsetForRead + (i * 125) + b] == 3)
                                {
                                    // Code 3 only raises a message box, and the sensor keeps the
                                    // eNotUse value set above. MessageBox.Show is modal, so
                                    // parsing halts until the user closes the box. This happens
                                    // once for every byte holding 3.
                                    MessageBox.Show("НЕ верный тип");
                                }
                                else if (byArray[usOffsetForRead + (i * 125) + b] == 4)
                                {
                                    cZS.SetCheckSenser(b, TypeSensorGM125.eThermic);
                                    dtGrid.Rows[b].Cells[i].Value = DescriptionTD.NameSensor[1];
                                }
                                else if (byArray[usOffsetForRead + (i * 125) + b] == 5)
                                {
                                    cZS.SetCheckSenser(b, TypeSensorGM125.eSMK);
                                    dtGrid.Rows[b].Cells[i].Value = DescriptionTD.NameSensor[3];
                                }
                                else if (byArray[usOffsetForRead + (i * 125) + b] == 6)
                                {
                                    cZS.SetCheckSenser(b, TypeSensorGM125.eSecurity_Information);
                                    dtGrid.Rows[b].Cells[i].Value = DescriptionTD.NameSensor[4];
                                }
                                else if (byArray[usOffsetForRead + (i * 125) + b] == 7)
                                {
                                    cZS.SetCheckSenser(b, TypeSensorGM125.eSecurity_Sound);
                                    dtGrid.Rows[b].Cells[i].Value = DescriptionTD.NameSensor[5];
                                }
                            }
                        }
                    }
                    // This section advances by 4000 bytes although 30 lines of 125 bytes use only
                    // 3750, so 250 bytes are skipped. The zone table therefore starts at 609 +
                    // 4000 = 4609.
                    usOffsetForRead += 4000;

                    // 3. Таблица зондов По номерам
                    for (i = 0; i < 30; i++)
                    {
                        if (GetTypeDeviceInputLine125(i) == TypeDeviceInputLineGM125.eAPS)
                        {
                            ChecksZoneAndSensor cZS = GetChecksZoneSensor(i - 1, out bValidIndex);
                            for (int b = 0; b < 125; b++)
                            {
                                // Section 3 gives a one-based zone number for each sensor of each
                                // eAPS line; 0 means no zone, and the sensor is skipped. Example:
                                // a byte of 5 for sensor 10 becomes zone 4, which is switched on
                                // and gets sensor 10 added.
                                int nZone = byArray[usOffsetForRead + (i * 125) + b];
                                if (nZone > 0)
                                {
                                    nZone -= 1;
                                    // After the minus one, zone 0 passes 0 as the second argument
                                    // and every other zone passes 1. SetSensorInZone receives the
                                    // same 0/1 choice.
                                    cZS.SetCheckZone(nZone, (nZone == 0 ? 0 : 1), true);
                                    cZS.SetSensorInZone(nZone, b, nZone == 0 ? 0 : 1);
                                }
                            }
                        }
                    }
                    usOffsetForRead += 4000;

                    // 4. Таблица пожарных и охранных зон 
                    ChecksZoneAndSensor cZSFirst = GetChecksZoneSensor(0, out bValidIndex);
                    for (i = 0; i < 30; i++)
                    {
                        cZSFirst.SetTypeZone(i, TypeZoneSecurityOrFireGM125.eNotUse);

                        if (byArray[usOffsetForRead] == 1)
                        {
                            cZSFirst.SetTypeZone(i, TypeZoneSecurityOrFireGM125.eFire);
                        }
                        else if (byArray[usOffsetForRead] == 2)
                        {
                            cZSFirst.SetTypeZone(i, TypeZoneSecurityOrFireGM125.eSecurity);
                        }
                        // The offset moves inside this loop, so it ends 120 bytes further on, at
                        // the key-type table (8729).
                        usOffsetForRead += 4;
                    }


                    // 5. Таблица типов брелоков
                    for (i = 0; i < 120; i++)
                    {
                        // Section 5 has one byte for each of 120 key devices. Each device is reset
                        // to m_Not_used first, so 0 and anything above 5 leave it unused. Codes 1
                        // to 5 map in order to m_LightAlarm, m_Siren_Const, m_Exit_var1,
                        // m_Exit_var2 and m_Fault.
                        SetTypeKey(i, TypeKeyDevice.m_Not_used);
                        if (byArray[usOffsetForRead + (i)] == 1)
                        {
                            SetTypeKey(i, TypeKeyDevice.m_LightAlarm);
                        }
                        else if (byArray[usOffsetForRead + (i)] == 2)
                        {
                            SetTypeKey(i, TypeKeyDevice.m_Siren_Const);
                        }
                        else if (byArray[usOffsetForRead + (i)] == 3)
                        {
                            SetTypeKey(i, TypeKeyDevice.m_Exit_var1);
                        }
                        else if (byArray[usOffsetForRead + (i)] == 4)
                        {
                            SetTypeKey(i, TypeKeyDevice.m_Exit_var2);
                        }
                        else if (byArray[usOffsetForRead + (i)] == 5)
                        {
                            SetTypeKey(i, TypeKeyDevice.m_Fault);
                        }
                    }
                    usOffsetForRead += 120;

                    # region 6. Таблица доступа пользователей к управлению ключами

                    // Section 6 fills grid 6 with 30 user rows of key check boxes, 16 bytes per
                    // user. Rows start at State.usOffsetForShKey125, so user i goes to that row
                    // plus i.
                    dtGrid = ListDataGrid[6];
                    for (i = 0; i < 30; i++)
                    {
                        for (int t = 0; t < 16; t++)
                        {
                            // strTemp is indexed as eight characters, and strTemp[7 - temp] is
                            // read as bit temp, so the last character stands for the lowest bit.
                            // Each character is parsed as a number, and any nonzero digit becomes
                            // true. Example: if showings renders 5 as "00000101", columns t*8 and
                            // t*8 + 2 become true.
                            string strTemp = showings(byArray[usOffsetForRead + (i * 16) + t]);
                            for (int temp = 0; temp < 8; temp++)
                            {
                                if (((t * 8) + temp) < 120)
                                {
                                    // 16 bytes give 128 bits, but the test against 120 drops the
                                    // top eight bits of byte 15. Only columns 0 to 119 are
                                    // written.
                                    int nBit = Convert.ToInt32(strTemp[7 - temp].ToString());
                                    dtGrid.Rows[State.usOffsetForShKey125 + i].Cells[(t * 8) + temp].Value = Convert.ToBoolean(nBit);
                                }
                            }
                        }
                    }

                    #endregion

                    // 30 users × 16 bytes = 480 bytes; the relay-type table follows.
                    usOffsetForRead += 480;

                    # region 7. Таблица типов релейных модулей,name = "ТИП РЕЛЕЙНОГО МОДУЛЯ"

                    // Section 7 packs 90 relay types into 120 bytes. counter runs 1, 2, 3 over the
                    // first three bytes of each group of four, and the fourth byte is skipped when
                    // counter passes 3. numbRel grows only on used bytes: byte 0 is relay 0, byte
                    // 4 is relay 3, and byte 119 is skipped, so the last relay is 89.
                    int counter = 0, numbRel = 0;
                    for (int temp = 0; temp < 120; temp++)
                    {
                        counter++;
                        if (counter > 3) { counter = 0; continue; }
                        // Each relay is reset to m_Not_used first. Codes 1 to 4 map to
                        // m_Firefighter, m_Fault, m_Protective and m_ProtectiveAlarm; any other
                        // code leaves the relay unused.
                        SetTypeRelay(numbRel, TypeRelayDevice.m_Not_used);
                        if (byArray[usOffsetForRead + temp] == 1)
                        {
                            SetTypeRelay(numbRel, TypeRelayDevice.m_Firefighter);
                        }
                        else if (byArray[usOffsetForRead + temp] == 2)
                        {
                            SetTypeRelay(numbRel, TypeRelayDevice.m_Fault);
                        }
                        else if (byArray[usOffsetForRead + temp] == 3)
                        {
                            SetTypeRelay(numbRel, TypeRelayDevice.m_Protective);
                        }
                        else if (byArray[usOffsetForRead + temp] == 4)
                        {
                            SetTypeRelay(numbRel, TypeRelayDevice.m_ProtectiveAlarm);
                        }
                        numbRel++;
                    }
                    usOffsetForRead += 120;
                    #endregion

                    #region 8. Таблица доступа пользователей к управлению реле

                    // Section 8 fills grid 5 with user-to-relay access, 16 bytes per user, with
                    // rows starting at State.usOffsetForShReleay125. It is the last section, and
                    // the offset is not advanced after it.
                    dtGrid = ListDataGrid[5];
                    for (i = 0; i < 30; i++)
                    {
                        counter = 0;
                        for (int b = 0; b < 16; b++)
                        {
                            string strTemp = showings(byArray[usOffsetForRead + (i * 16) + b]);
                            for (int temp = 0; temp < 8; temp++)
                            {
                                // The continue for bits 3 and 7 also skips counter++, so each byte
                                // yields six columns, from bits 0-2 and 4-6. Example: byte 0 feeds
                                // columns 0-5 and byte 1 feeds columns 6-11. Byte 15 starts at
                                // counter 90, fails this test and writes nothing, so columns 0 to
                                // 89 are filled.
                                if (counter < 90)
                                {
                                    switch (temp)
                                    {
                                        case 3: continue;
                                        case 7: continue;
                                    }
                                    int nBit = Convert.ToInt32(strTemp[7 - temp].ToString());
                                    dtGrid.Rows[State.usOffsetForShReleay125 + i].Cells[counter].Value = Convert.ToBoolean(nBit);
                                }
                                counter++;
                            }
                        }
                    }

                    #endregion
                }
                else
                {
                    // Если байт признака ответа не ноль (0) значит это ответ устройства 
                    if (byArray[State.INFO_TM] != 0)
                    {
                        // For the other families, the frame is handled only when the byte at
                        // State.INFO_TM is nonzero; otherwise nothing changes. Each family then
                        // switches on the command byte at State.CMD, and commands without a case
                        // fall to an empty default.
                        if (Typ == TypeDeviceGM.GMV2Mag)
                        {
                            // The cases here move the step counters in State. A case that returns
                            // or breaks before moving its counter leaves the same slot or record
                            // expected next.
                            switch (byArray[State.CMD])
                            {
                                #region Запись записи
                                case State.WR_DATA2:
                                    {
                                        // A WR_DATA2 reply in this family counts as an error. It
                                        // raises bMessageError, sets bReadLog and writes the
                                        // current lShowRecord value to the debug protocol file
                                        // with " Error " appended.
                                        State.bMessageError = true;
                                        State.bReadLog = true;

                                        string str = State.lShowRecord.ToString();
                                        CError.WriteDebugeProtocolFile(str + " Error ");
                                        break;
                                    }
                                #endregion

                                #region Чтение записи

                                case State.RD_REC:
                                    {
                                        // RD_REC handles one log record per reply. bNotWrite marks
                                        // a duplicate record and is cleared for each frame.
                                        bNotWrite = false;
                                        // When both counters are zero, this is the first record of
                                        // a new read, so the duplicate list Time is emptied.
                                        // Records from an earlier read therefore cannot hide new
                                        // ones.
                                        if (State.lAdrressRecord == (0) && State.lShowRecord == 0)
                                        {
                                            Time.Clear();
                                        }
                                        // A frame under 16 bytes only sets bReadLog. The address
                                        // and count updates sit in the else branch, so they do not
                                        // move for such a frame.
                                        if (byArray.Length < 16)
                                        {
                                            State.bReadLog = true;
                                        }
                                        else
                                        {
                                            // The duplicate key is the decimal text of bytes 7, 8,
                                            // 10, 11, 12 and 13 joined without separators; byte 9
                                            // is not part of it. Example: values 3, 12, 0, 1, 2
                                            // and 59 give "31201259". A record whose key is
                                            // already in Time is not shown, but it still moves the
                                            // counters below.
                                            string TimeTest = byArray[7].ToString() + byArray[8].ToString() + byArray[10].ToString() + byArray[11].ToString() + byArray[12].ToString() + byArray[13].ToString();
                                            if (!Time.Contains(TimeTest))
                                            {
                                                Time.Add(TimeTest);
                                            }
                                            else
                                            {
                                                bNotWrite = true;
                                            }

                                            if (State.bTransledLog)
                                            {
                                                State.bReadLog = true;
                                            }

                                            // New records are appended to grid 9, with its current
                                            // row count passed as the position and bReadLog passed
                                            // through to AddRowMAG.
                                            if (!bNotWrite)
                                            {
                                                AddRowMAG(ListDataGrid[9], byArray, State.bReadLog, ListDataGrid[9].RowCount);

                                                // Byte 7 indexes DescriptionDevice.NameStateApc, and
                                                // the value 255 skips all lookups. A record whose
                                                // state name is "ЧАСЫ" clears bSetTimeDevice.
                                                if (byArray[7] != 255)
                                                {
                                                    if (DescriptionDevice.NameStateApc[byArray[7]] == "ЧАСЫ")
                                                    {
                                                        State.bSetTimeDevice = false;
                                                    }

                                                    // While bResstDevice is set, the first record whose
                                                    // state is one of the three listed names ends the
                                                    // wait. It requests identity again through
                                                    // bGetInfoSystem and raises bGetInfoSystemNoRead
                                                    // with it. The Grand identity handler reads NoRead
                                                    // to skip a configuration load.
                                                    if (State.bResstDevice)
                                                    {
                                                        if (DescriptionDevice.NameStateApc[byArray[7]] == "ВКЛ" ||
                                                            DescriptionDevice.NameStateApc[byArray[7]] == "-АКК" ||
                                                            DescriptionDevice.NameStateApc[byArray[7]] == "+АКК")
                                                        {
                                                            State.bGetInfoSystemNoRead = true;
                                                            State.bGetInfoSystem = true;
                                                            State.bResstDevice = false;
                                                        }
                                                    }
                                                }
                                            }

                                            // Counters move only while bReadLog is set. For the
                                            // first record, lAdrressRecord is taken from the frame
                                            // by HiLowToNumber with TypString.eChoseTime. After
                                            // that, every counted record lowers the address by
                                            // one, so addresses are visited in decreasing order.
                                            if (State.bReadLog)
                                            {
                                                if (State.lAdrressRecord == (0) && State.lShowRecord == 0)
                                                {
                                                    bool bErr = false;
                                                    State.lAdrressRecord = this.HiLowToNumber(byArray, TypString.eChoseTime, ref bErr);
                                                }
                                                // An address at or below zero wraps to 7499 in this
                                                // family, so the stored address never stays 0.
                                                // Example: 2 becomes 1, then 1 becomes 0 and is
                                                // reset to 7499. lShowRecord counts records and is
                                                // written to the debug file only in developer mode.
                                                State.lAdrressRecord--;
                                                if (State.lAdrressRecord == 0 || State.lAdrressRecord < 0)
                                                {
                                                    State.lAdrressRecord = 7499;
                                                }
                                                State.lShowRecord++;

                                                string temp = State.lShowRecord.ToString();
                                                if (CSettingProgramm.GetTypeProgram() == TypeProgramm.m_Developer)
                                                {
                                                    CError.WriteDebugeProtocolFile(temp);
                                                }
                                            }
                                        }
                                        break;
                                    }
                                #endregion

                                #region Чтения идентификатора устройства

                                case State.ID_REQUEST:
                                    {
                                        // The six identity bytes 6 to 11 are copied into
                                        // DeviceInfo and handed to InfoAboutDevice. Here byte 7
                                        // goes to nSubTypeDevice, while the update, Grand and log
                                        // branches store it as nCounterSh.
                                        DeviceInfo.nTypyDevice = byArray[6];
                                        DeviceInfo.nSubTypeDevice = byArray[7];
                                        DeviceInfo.nNumberRevisionProgramSoft = byArray[8];
                                        DeviceInfo.nNumberProgramSoft = byArray[9];
                                        DeviceInfo.nNumberRevisionDevice = byArray[10];
                                        DeviceInfo.nNumberRevisionHardware = byArray[11];
                                        InfoAboutDevice.SetInfoDevice(DeviceInfo);

                                        string strNameDevice = null;
                                        // Only byte 6 equal to eMainMagistrator is accepted. For
                                        // any other device the case breaks right after picking the
                                        // unidentified name, so the status strip is not updated
                                        // and bGetInfoSystem stays set.
                                        if (byArray[6] == (int)TypeDeviceSoft.eMainMagistrator /*2*/)
                                        {
                                            strNameDevice = DescriptionTypDevice.NameDevice[(int)TypeDeviceGM.GMV2Mag];
                                        }
                                        else
                                        {
                                            strNameDevice = DescriptionTypDevice.NameDevice[(int)TypeDeviceGM.Unidentified];
                                            break;
                                        }

                                        Control.SetTextToolStripStatus(Hwnd.m_StatusStrip, strNameDevice, TypeDeviceGM.GMV2Mag);

                                        // Outside registration mode, an identity reply requested
                                        // through bGetInfoSystem starts a configuration load at
                                        // slot 40, the settings slot that RD_MES handles first.
                                        // bGetInfoSystem is cleared whenever the device code is
                                        // accepted.
                                        if (CSettingProgramm.GetTypeProgram() != TypeProgramm.m_Reg)
                                        {
                                            if (State.bGetInfoSystem)
                                            {
                                                State.bLoadConfig = true;
                                                State.nNumberSh = 40;
                                            }

                                        }
                                        State.bGetInfoSystem = false;
                                        break;
                                    }
                                #endregion

                                #region Чтение памяти кнопок

                                case State.RD_DATA2:
                                    {

                                        // RD_DATA2 reads one key memory entry. The reply is
                                        // accepted only when byte 6 equals offsetForSaveKey +
                                        // nNumberSh and byte 7 equals nNumberImemTM; otherwise
                                        // btMatches is cleared and no counter moves. Example:
                                        // offsetForSaveKey 33 with nNumberSh 2 expects byte 6 =
                                        // 35.
                                        if (State.offsetForSaveKey + State.nNumberSh == byArray[6] && State.nNumberImemTM == byArray[7])
                                        {
                                            string str = null;
                                            int NotIs = 0;
                                            // The key is built from bytes 14 down to 9, each
                                            // written as two uppercase hex digits, giving 12
                                            // characters. Example: bytes 9 to 14 = 01 02 03 04 05
                                            // 0A give "0A0504030201". NotIs counts zero bytes, and
                                            // six zeros mean the entry is empty.
                                            for (int temp = 6; temp > 0; temp--)
                                            {
                                                string s = Convert.ToString(byArray[8 + temp], 16).ToUpper();

                                                if (s == "0")
                                                {
                                                    NotIs++;
                                                }
                                                if (s.Length < 2)
                                                {
                                                    s = "0" + s;
                                                }
                                                str += s;
                                            }

                                            // A non-empty key is logged in developer mode, then
                                            // stored by its location. With offset 0 and a line
                                            // below 30, it goes to the key grid at row byte 7 - 1,
                                            // column byte 6 - 1. With offset 33 and a line from 1
                                            // to 30, it goes to the port-access grid. Any other
                                            // combination stores nothing.
                                            if (NotIs != 6)
                                            {
                                                if (CSettingProgramm.GetTypeProgram() == TypeProgramm.m_Developer)
                                                {
                                                    CError.WriteProtocolFile(" Чтение ключа ТМ " + str + " ШС" + byArray[6].ToString() + " ТМ" + byArray[7].ToString());
                                                }
                                                if (State.offsetForSaveKey == 0 && State.nNumberSh < 30)
                                                {
                                                    PassportEditControl.PassportEdit ed = (ListDataGrid[(int)NumberDataGride.eChoseKey].EditingControl as PassportEditControl.PassportEdit);
                                                    if (ed == null)
                                                    {
                                                        ed = new PassportEditControl.PassportEdit();
                                                    }
                                                    // An existing Passport in the cell is reused with
                                                    // its Number replaced; otherwise a new one is built
                                                    // from the hex string. SetupControls followed by
                                                    // GetUpdateText replaces Number with the editor's
                                                    // text, and ArrayKeyTm keeps that text rather than
                                                    // the raw hex. A fresh PassportEdit is created when
                                                    // the grid has no active one.
                                                    PassportEditControl.Passport pass = ListDataGrid[(int)NumberDataGride.eChoseKey].Rows[byArray[7] - 1].Cells[byArray[6] - 1].Value as PassportEditControl.Passport;
                                                    if (pass == null)
                                                    {
                                                        pass = new PassportEditControl.Passport(str);
                                                    }
                                                    else
                                                    {
                                                        pass.Number = str;
                                                    }
                                                    ed.SetupControls(pass);
                                                    pass.Number = ed.GetUpdateText();
                                                    this.ArrayKeyTm[byArray[7] - 1, byArray[6] - 1] = pass.Number;
                                                    ListDataGrid[(int)NumberDataGride.eChoseKey].Rows[byArray[7] - 1].Cells[byArray[6] - 1].Value = pass;

                                                    // UpdateCellValue takes the column index first, then
                                                    // the row, so its arguments are in the opposite
                                                    // order from Rows[row].Cells[col].
                                                    ListDataGrid[(int)NumberDataGride.eChoseKey].UpdateCellValue((byArray[6] - 1), (byArray[7] - 1));
                                                }
                                                else if (State.offsetForSaveKey == 33 && State.nNumberSh > 0 && State.nNumberSh < 31)
                                                {
                                                    PassportEditControl.PassportEdit ed = (ListDataGrid[(int)NumberDataGride.eChosePortAccess].EditingControl as PassportEditControl.PassportEdit);
                                                    if (ed == null)
                                                    {
                                                        ed = new PassportEditControl.PassportEdit();
                                                    }

                                                    // The port grid column drops the offset: byte 6 - 33
                                                    // - 1, so byte 6 = 34 lands in column 0. The same
                                                    // column is used for ArrayPortKeyTm.
                                                    PassportEditControl.Passport pass = ListDataGrid[(int)NumberDataGride.eChosePortAccess].Rows[byArray[7] - 1].Cells[byArray[6] - (int)State.offsetForSaveKey - 1].Value as PassportEditControl.Passport;
                                                    if (pass == null)
                                                    {
                                                        pass = new PassportEditControl.Passport(str);
                                                    }
                                                    else
                                                    {
                                                        pass.Number = str;
                                                    }
                                                    ed.SetupControls(pass);
                                                    pass.Number = ed.GetUpdateText();
                                                    this.ArrayPortKeyTm[byArray[7] - 1, byArray[6] - (int)State.offsetForSaveKey - 1] = pass.Number;

                                                    ListDataGrid[(int)NumberDataGride.eChosePortAccess].Rows[byArray[7] - 1].Cells[byArray[6] - (int)State.offsetForSaveKey - 1].Value = pass;

                                                    ListDataGrid[(int)NumberDataGride.eChosePortAccess].UpdateCellValue((byArray[6] - (int)State.offsetForSaveKey - 1), (byArray[7] - 1));

                                                }
                                            }
                                            else
                                            {
                                                // An empty entry at offset 0 during a single-key or
                                                // BPO fetch looks up the stored key's slot in
                                                // ArrayRepitionKeyTm through ArrayKeyTmIndex. If
                                                // that slot differs from the fixed comparison text,
                                                // the key is cleared in all three arrays and the
                                                // matching save flag is raised: bSaveKeyTM for a
                                                // single-key fetch, bSaveBPOTM for a BPO fetch. The
                                                // method then returns before nNumberImemTM advances.
                                                if (State.offsetForSaveKey == 0)
                                                {
                                                    if (State.bGetKeyFromDevice)
                                                    {
                                                        if (this.ArrayRepitionKeyTm[Convert.ToInt32((this.ArrayKeyTmIndex[byArray[7] - 1, byArray[6] - (int)State.offsetForSaveKey - 1]))] != "00-00-00-00-00-00")
                                                        {
                                                            this.ArrayKeyTm[byArray[7] - 1, byArray[6] - (int)State.offsetForSaveKey - 1] = null;
                                                            this.ArrayRepitionKeyTm[Convert.ToInt32((this.ArrayKeyTmIndex[byArray[7] - 1, byArray[6] - (int)State.offsetForSaveKey - 1]))] = null;
                                                            this.ArrayKeyTmIndex[byArray[7] - 1, byArray[6] - (int)State.offsetForSaveKey - 1] = null;
                                                            State.bSaveKeyTM = true;
                                                            State.bGetKeyFromDevice = false;

                                                            return;
                                                        }
                                                    }
                                                    if (State.bGetKeyFromBPODevice)
                                                    {
                                                        if (this.ArrayRepitionKeyTm[Convert.ToInt32((this.ArrayKeyTmIndex[byArray[7] - 1, byArray[6] - (int)State.offsetForSaveKey - 1]))] != "00-00-00-00-00-00")
                                                        {
                                                            this.ArrayKeyTm[byArray[7] - 1, byArray[6] - (int)State.offsetForSaveKey - 1] = null;
                                                            this.ArrayRepitionKeyTm[Convert.ToInt32((this.ArrayKeyTmIndex[byArray[7] - 1, byArray[6] - (int)State.offsetForSaveKey - 1]))] = null;
                                                            this.ArrayKeyTmIndex[byArray[7] - 1, byArray[6] - (int)State.offsetForSaveKey - 1] = null;
                                                            State.bSaveBPOTM = true;
                                                            State.bGetKeyFromBPODevice = false;

                                                            return;
                                                        }
                                                    }
                                                }

                                            }

                                            State.nNumberImemTM++;
                                            if (State.nNumberImemTM > 8)
                                            {
                                                State.nNumberImemTM = 1;
                                                State.nNumberSh++;

                                                // The result of GetIndexNextDeviceForKeyMAG replaces
                                                // nNumberSh. A result of -1 instead raises
                                                // bStopLoadKeyTM and leaves nNumberSh at the
                                                // incremented value.
                                                int k = this.GetIndexNextDeviceForKeyMAG(State.nNumberSh);
                                                if (k == -1)
                                                {
                                                    State.bStopLoadKeyTM = true;
                                                }
                                                else
                                                {
                                                    State.nNumberSh = k;
                                                }
                                            }
                                            // A BPO key fetch ends after one entry: bSaveBPOTM is
                                            // raised, and the method returns without counting the
                                            // entry in lShowRecord.
                                            if (State.bGetKeyFromBPODevice == true)
                                            {
                                                State.bSaveBPOTM = true;
                                                State.bGetKeyFromBPODevice = false;
                                                return;
                                            }
                                            // Every other accepted entry adds one to lShowRecord.
                                            // A single-key fetch also ends here, by raising
                                            // bSaveKeyTM and clearing its request flag.
                                            if (State.bGetKeyFromDevice == false)
                                            {
                                                State.lShowRecord++;
                                            }
                                            else
                                            {
                                                State.bSaveKeyTM = true;
                                                State.bGetKeyFromDevice = false;
                                                State.lShowRecord++;
                                            }
                                        }
                                        else
                                        {
                                            State.btMatches = false;
                                        }
                                        break;
                                    }
                                #endregion

                                #region Чтение настроек устройства

                                case State.RD_MES:
                                    {
                                        // RD_MES replies carry their slot number in byte 6 and are
                                        // used only when it equals nNumberSh; a reply for any
                                        // other slot changes nothing. With bLoadConfig set the
                                        // data is parsed, while under a save flag the reply is
                                        // only an acknowledgment that moves the walk on.
                                        if (State.nNumberSh == byArray[6])
                                        {
                                            if (State.bLoadConfig)
                                            {
                                                if (byArray[6] == (int)AdressSh.WithSetting) //40
                                                {
                                                    if (InfoAboutDevice.GetTypeDevice() != TypeDeviceSoft.eMainMagistrator)
                                                    {
                                                        MessageBox.Show("Не верный тип Мастера");
                                                    }
                                                    this.SetTypeDeviceInputOutLineMAG(0, TypeDeviceInputLineGMMAG.eMag);
                                                    InitTypeRelayForDevice(0, TypeDeviceInputLineGMMAG.eMag, TypeMAGLine.eOutLine);
                                                    InitTypeKeyForDevice(0, TypeDeviceInputLineGMMAG.eMag, TypeMAGLine.eOutLine);

                                                    // Byte 11 gives the PU row count. countRelay adds
                                                    // the relay rows to it, using 3 when byte 11 is 0:
                                                    // byte 11 = 0 gives 3, and byte 11 = 7 gives 7.
                                                    // countKey is 4 plus byte 10 when byte 10 is at most
                                                    // m_AddUserReleg, otherwise just 4.
                                                    infoCountData[State.m_Row125] = 0;
                                                    infoCountData[State.m_RowPU] = byArray[11];
                                                    infoCountData[State.m_RowRelay] = 0;
                                                    infoCountData[State.countRelay] = (infoCountData[State.m_RowPU] == 0 ? 3 : infoCountData[State.m_RowPU]) + infoCountData[State.m_RowRelay];
                                                    infoCountData[State.countKey] = 4 + (byArray[10] <= (int)TypeOutputConfigurationPU.m_AddUserReleg ? byArray[10] : 0);
                                                    State.nNumberSh = (int)AdressSh.Times;

                                                    // After the settings slot, the walk jumps to
                                                    // AdressSh.Times. The case breaks before lShowRecord
                                                    // grows, so this slot is not counted.
                                                    this.infoCountDataSave = infoCountData;
                                                    break;
                                                }

                                                // Other slots are routed by range: TactisKey1 up to
                                                // 77 to the key grid, 78 to 112 to the relay grid,
                                                // and Times to 159 (except 136) plus 162 to 191 to
                                                // the system settings. A slot outside these ranges
                                                // is not parsed, but it still advances.
                                                if (byArray[6] >= (int)AdressSh.TactisKey1 && byArray[6] < 78)
                                                {
                                                    SetTactisKeyInDataGrid(byArray, ListDataGrid[4], Typ);
                                                }
                                                else if (byArray[6] >= 78 && byArray[6] < 113)
                                                {
                                                    SetTactisRelayInDataGrid(byArray, ListDataGrid[3], Typ);
                                                }
                                                else if ((byArray[6] >= (int)AdressSh.Times && byArray[6] < 160 && byArray[6] != 136) ||
                                                    (byArray[6] >= 162 && byArray[6] < 192))
                                                {
                                                    SetSystemInDataGrid(byArray, ListDataGrid, Typ, infoCountData);
                                                }

                                                // The walk follows these jumps: 160 goes to 162, 192
                                                // goes to TactisKey1, and 113 goes to 192. Slots 160
                                                // and 161 are never requested in a load.
                                                State.nNumberSh++;
                                                if (State.nNumberSh == 160)
                                                {
                                                    State.nNumberSh = 162;
                                                }
                                                else if (State.nNumberSh == 192)
                                                {
                                                    State.nNumberSh = (int)AdressSh.TactisKey1;
                                                }
                                                else if (State.nNumberSh == 113)
                                                {
                                                    State.nNumberSh = 192;
                                                }

                                                State.lShowRecord++;
                                            }
                                            else if (State.bSaveConfig || State.bSaveConfigReg)
                                            {
                                                // In a save, nNumberSh steps through the slots with
                                                // the same jumps as the load, plus 41 going to
                                                // Times. After slot 40 the save therefore moves
                                                // straight to the timing slots.
                                                State.nNumberSh++;
                                                if (State.nNumberSh == 41)
                                                {
                                                    State.nNumberSh = (int)AdressSh.Times;
                                                }
                                                else if (State.nNumberSh == 160)
                                                {
                                                    State.nNumberSh = 162;
                                                }
                                                else if (State.nNumberSh == 192)
                                                {
                                                    State.nNumberSh = (int)AdressSh.TactisKey1;
                                                }
                                                else if (State.nNumberSh == 113)
                                                {
                                                    State.nNumberSh = 192;
                                                }

                                                State.lShowRecord++;
                                            }
                                        }
                                        break;
                                    }
                                #endregion

                                default:
                                    {
                                        break;
                                    }
                            }
                        }
                        else if (Typ == TypeDeviceGM.GMV2_PU)
                        {
                            // GMV2_PU replies share the command bytes with the magistrator family
                            // but use this family's grids and a log that wraps at 1023.
                            switch (byArray[State.CMD])
                            {
                                #region Чтение идентификатора устройства
                                
                                case State.ID_REQUEST:
                                    {
                                        DeviceInfo.nTypyDevice = byArray[6];
                                        DeviceInfo.nSubTypeDevice = byArray[7];
                                        DeviceInfo.nNumberRevisionProgramSoft = byArray[8];
                                        DeviceInfo.nNumberProgramSoft = byArray[9];
                                        DeviceInfo.nNumberRevisionDevice = byArray[10];
                                        DeviceInfo.nNumberRevisionHardware = byArray[11];
                                        InfoAboutDevice.SetInfoDevice(DeviceInfo);

                                        string strNameDevice = null;
                                        // Two identity codes are accepted: eMainGMV2_PU uses the
                                        // GMV2_PU name entry, and eMainGM3 uses the entry right
                                        // after it. Any other code breaks before the status strip
                                        // and bGetInfoSystem are touched.
                                        if (byArray[6] == (int)TypeDeviceSoft.eMainGMV2_PU)
                                        {
                                            strNameDevice = DescriptionTypDevice.NameDevice[(int)TypeDeviceGM.GMV2_PU + 0];
                                        }
                                        else if (byArray[6] == (int)TypeDeviceSoft.eMainGM3)
                                        {
                                            strNameDevice = DescriptionTypDevice.NameDevice[(int)TypeDeviceGM.GMV2_PU + 1];
                                        }
                                        else
                                        {
                                            strNameDevice = DescriptionTypDevice.NameDevice[(int)TypeDeviceGM.Unidentified];
                                            break;
                                        }

                                        Control.SetTextToolStripStatus(Hwnd.m_StatusStrip, strNameDevice, TypeDeviceGM.GMV2_PU);

                                        if (CSettingProgramm.GetTypeProgram() != TypeProgramm.m_Reg)
                                        {
                                            if (State.bGetInfoSystem)
                                            {
                                                State.bLoadConfig = true;
                                                State.nNumberSh = 40;
                                            }
                                        }
                                        State.bGetInfoSystem = false;
                                        break;
                                    }
                                #endregion

                                #region Чтение памяти кнопок

                                case State.RD_DATA2:
                                    {
                                        if (State.nNumberSh == byArray[6] && State.nNumberImemTM == byArray[7])
                                        {
                                            string str = null;
                                            int NotIs = 0;
                                            for (int temp = 6; temp > 0; temp--)
                                            {
                                                string s = Convert.ToString(byArray[8 + temp], 16).ToUpper();

                                                if (s == "0")
                                                {
                                                    NotIs++;
                                                }
                                                if (s.Length < 2)
                                                {
                                                    s = "0" + s;
                                                }
                                                str += s;
                                            }

                                            if (NotIs != 6)
                                            {
                                                if (CSettingProgramm.GetTypeProgram() == TypeProgramm.m_Developer)
                                                {
                                                    CError.WriteProtocolFile(" Чтение ключа ТМ " + str + " ШС" + byArray[6].ToString() + " ТМ" + byArray[7].ToString());
                                                }
                                                if (State.nNumberSh < 2)
                                                {
                                                    PassportEditControl.PassportEdit ed = (ListDataGrid[3].EditingControl as PassportEditControl.PassportEdit);
                                                    if (ed == null)
                                                    {
                                                        ed = new PassportEditControl.PassportEdit();
                                                    }
                                                    PassportEditControl.Passport pass = ListDataGrid[3].Rows[byArray[7] - 1].Cells[byArray[6] - 1].Value as PassportEditControl.Passport;
                                                    if (pass == null)
                                                    {
                                                        pass = new PassportEditControl.Passport(str);
                                                    }
                                                    else
                                                    {
                                                        pass.Number = str;
                                                    }
                                                    ed.SetupControls(pass);
                                                    pass.Number = ed.GetUpdateText();
                                                    this.ArrayKeyTm[byArray[7] - 1, byArray[6] - 1] = pass.Number;
                                                    ListDataGrid[3].Rows[byArray[7] - 1].Cells[byArray[6] - 1].Value = pass;

                                                    ListDataGrid[3].UpdateCellValue((byArray[6] - 1), (byArray[7] - 1));
                                                }
                                            }
                                            else if (State.bGetKeyFromDevice)
                                            {
                                                // An empty entry during a single-key fetch clears
                                                // the stored key through the index arrays and
                                                // returns before advancing, like the magistrator
                                                // offset-0 path. BPO fetches have no special case in
                                                // this branch.
                                                if (this.ArrayRepitionKeyTm[Convert.ToInt32((this.ArrayKeyTmIndex[byArray[7] - 1, byArray[6] - (int)State.offsetForSaveKey - 1]))] != "00-00-00-00-00-00")
                                                {
                                                    this.ArrayKeyTm[byArray[7] - 1, byArray[6] - (int)State.offsetForSaveKey - 1] = null;
                                                    this.ArrayRepitionKeyTm[Convert.ToInt32((this.ArrayKeyTmIndex[byArray[7] - 1, byArray[6] - (int)State.offsetForSaveKey - 1]))] = null;
                                                    this.ArrayKeyTmIndex[byArray[7] - 1, byArray[6] - (int)State.offsetForSaveKey - 1] = null;
                                                    State.bSaveKeyTM = true;
                                                    State.bGetKeyFromDevice = false;

                                                    return;
                                                }
                                            }

                                            // After entry 8 this branch just moves to the next
                                            // line, with no next-device lookup.
                                            State.nNumberImemTM++;
                                            if (State.nNumberImemTM > 8)
                                            {
                                                State.nNumberImemTM = 1;
                                                State.nNumberSh++;
                                            }
                                            if (State.bGetKeyFromDevice == false)
                                            {
                                                State.lShowRecord++;
                                            }
                                            else
                                            {
                                                State.bSaveKeyTM = true;
                                                State.bGetKeyFromDevice = false;
                                                State.lShowRecord++;
                                            }
                                        }
                                        else
                                        {
                                            State.btMatches = false;
                                        }
                                        break;
                                    }
                                #endregion

                                #region Чтение настроек устройства

                                case State.RD_MES:
                                    {
                                        if (State.nNumberSh == byArray[6])
                                        {
                                            if (State.bLoadConfig)
                                            {
                                                if (byArray[6] == (int)AdressSh.WithSetting) //40  
                                                {
                                                    this.SetTypeDeviceInputLinePU(1, InfoAboutDevice.GetTypeDevicePU());
                                                    ListDataGrid[1].Rows[1].Cells[0].Value = InfoAboutDevice.GetTypeDevicePU() == TypeDeviceInputLineGMPU.eBUPU ? DescriptionTypDevice.NameTypeDevicePU[2] : DescriptionTypDevice.NameTypeDevicePU[1];
                                                    infoCountData[State.m_Row125] = 6;
                                                    if (byArray[11] == 1)
                                                    {
                                                        this.SetTypeDeviceInputLinePU(1, TypeDeviceInputLineGMPU.eBUPU);
                                                        InitTypeRelayForDevice(1, TypeDeviceInputLineGMPU.eBUPU);
                                                        InitTypeKeyForDevice(1, TypeDeviceInputLineGMPU.eBUPU);
                                                    }
                                                    else if (byArray[11] == 7)
                                                    {
                                                        this.SetTypeDeviceInputLinePU(1, TypeDeviceInputLineGMPU.eBUPURIPRM);
                                                        InitTypeRelayForDevice(1, TypeDeviceInputLineGMPU.eBUPURIPRM);
                                                        InitTypeKeyForDevice(1, TypeDeviceInputLineGMPU.eBUPURIPRM);
                                                        ListDataGrid[(int)NumberDataGride.eChoseTypeSh].Rows[0].Cells[0].Value = DescriptionTypDevice.NameRelayModule[0];
                                                    }
                                                    else if (byArray[11] == 11)
                                                    {
                                                        this.SetTypeDeviceInputLinePU(1, TypeDeviceInputLineGMPU.eBUPURIPRM8);
                                                        InitTypeRelayForDevice(1, TypeDeviceInputLineGMPU.eBUPURIPRM8);
                                                        InitTypeKeyForDevice(1, TypeDeviceInputLineGMPU.eBUPURIPRM8);
                                                        ListDataGrid[(int)NumberDataGride.eChoseTypeSh].Rows[0].Cells[0].Value = DescriptionTypDevice.NameRelayModule[1];
                                                    }
                                                    else if (byArray[11] == 19)
                                                    {
                                                        this.SetTypeDeviceInputLinePU(1, TypeDeviceInputLineGMPU.eBUPURIPRM16);
                                                        InitTypeRelayForDevice(1, TypeDeviceInputLineGMPU.eBUPURIPRM16);
                                                        InitTypeKeyForDevice(1, TypeDeviceInputLineGMPU.eBUPURIPRM16);
                                                        ListDataGrid[(int)NumberDataGride.eChoseTypeSh].Rows[0].Cells[0].Value = DescriptionTypDevice.NameRelayModule[2];
                                                    }
                                                    

                                                    // RowRelay comes from byte 12, so countRelay is byte
                                                    // 11 (or 3 when it is zero) plus byte 12. Example:
                                                    // byte 11 = 11 and byte 12 = 2 give 13. Row125 is
                                                    // fixed at 6 in this family.
                                                    infoCountData[State.m_RowPU] = byArray[11];
                                                    infoCountData[State.m_RowRelay] = byArray[12];
                                                    infoCountData[State.countRelay] = (infoCountData[State.m_RowPU] == 0 ? 3 : infoCountData[State.m_RowPU]) + infoCountData[State.m_RowRelay];
                                                    infoCountData[State.countKey] = 4 + (byArray[10] <= (int)TypeOutputConfigurationPU.m_AddUserReleg ? byArray[10] : 0);
                                                    State.nNumberSh = (int)AdressSh.Times;

                                                    this.infoCountDataSave = infoCountData;
                                                    break;
                                                }

                                                if (byArray[6] >= (int)AdressSh.TactisKey1 && byArray[6] < 78)
                                                {
                                                    SetTactisKeyInDataGrid(byArray, ListDataGrid[(int)NumberDataGride.eChoseKey], Typ);
                                                }
                                                else if (byArray[6] >= 78 && byArray[6] < 113)
                                                {
                                                    SetTactisRelayInDataGrid(byArray, ListDataGrid[(int)NumberDataGride.eChoseRelay], Typ);
                                                }
                                                else if (byArray[6] == (int)AdressSh.Window)
                                                {
                                                    // The window value is shown as text, with 0xFF shown
                                                    // as "0".
                                                    ListDataGrid[0].Rows[0].Cells[0].Value = (byArray[7] == 0xff ? "0" : byArray[7].ToString());
                                                }
                                                else if (byArray[6] >= (int)AdressSh.Times && byArray[6] < 149 && byArray[6] != 136)
                                                {
                                                    // In this family the system settings span Times to
                                                    // 148, except 136, and null is passed for the count
                                                    // list.
                                                    SetSystemInDataGrid(byArray, ListDataGrid, Typ, null);
                                                }
                                                else if (byArray[6] >= (int)AdressSh.TelNumber1 &&
                                                    byArray[6] < ((int)AdressSh.TelNumber1 + 8))//200
                                                {
                                                    // The eight slots from TelNumber1 hold phone numbers
                                                    // and the eight from ParameterSMS1 hold SMS
                                                    // parameters. The message slots go to grid 8. The
                                                    // phone and message helpers are called with
                                                    // GMV2Grand as their type.
                                                    SetNumberTelefon(byArray, ListDataGrid[7], TypeDeviceGM.GMV2Grand);
                                                }
                                                else if (byArray[6] >= (int)AdressSh.ParameterSMS1 &&
                                                    byArray[6] < ((int)AdressSh.ParameterSMS1 + 8))//208
                                                {
                                                    SetParameterSMSInDataGrid(byArray, ListDataGrid[7], null, Typ);
                                                }
                                                else if (byArray[6] == (int)AdressSh.ExeParameterRead)//216
                                                {
                                                    SetExeParameterSMSInDataGrid(byArray, ListDataGrid[8], TypeDeviceGM.GMV2Grand);
                                                }
                                                else if (byArray[6] == (int)AdressSh.ControlMessageMinus)
                                                {
                                                    SetDeccriptionSMSInDataGrid(byArray, ListDataGrid[8], TypeDeviceGM.GMV2Grand);
                                                }
                                                else if (byArray[6] >= (int)AdressSh.MessageExpressions &&
                                                    byArray[6] < ((int)AdressSh.MessageExpressions + 8))
                                                {
                                                    SetDeccriptionSMSInDataGrid(byArray, ListDataGrid[8], TypeDeviceGM.GMV2Grand);
                                                }
                                                // Load jumps: 149 goes to TactisKey1, 113 to Window,
                                                // 128 to TelNumber1, and 136 to 137, so slot 136 is
                                                // never read.
                                                State.nNumberSh++;
                                                if (State.nNumberSh == 149)
                                                {
                                                    State.nNumberSh = (int)AdressSh.TactisKey1;
                                                }
                                                else if (State.nNumberSh == 113)
                                                {
                                                    State.nNumberSh = (int)AdressSh.Window;
                                                }
                                                else if (State.nNumberSh == 128)
                                                {
                                                    State.nNumberSh = (int)AdressSh.TelNumber1;
                                                }
                                                else if (State.nNumberSh == 136)
                                                {
                                                    State.nNumberSh = 137;
                                                }

                                                State.lShowRecord++;
                                            }
                                            else if (State.bSaveConfig)
                                            {
                                                // The save walk differs from the load in two places:
                                                // 41 goes to Times, and 128 goes to 150 instead of
                                                // TelNumber1.
                                                State.nNumberSh++;
                                                if (State.nNumberSh == 41)
                                                {
                                                    State.nNumberSh = (int)AdressSh.Times;
                                                }
                                                else if (State.nNumberSh == 149)
                                                {
                                                    State.nNumberSh = (int)AdressSh.TactisKey1;
                                                }
                                                else if (State.nNumberSh == 113)
                                                {
                                                    State.nNumberSh = (int)AdressSh.Window;
                                                }
                                                else if (State.nNumberSh == 128)
                                                {
                                                    State.nNumberSh = 150;
                                                }
                                                else if (State.nNumberSh == 136)
                                                {
                                                    State.nNumberSh = 137;
                                                }

                                                State.lShowRecord++;
                                            }
                                        }
                                        break;
                                    }
                                #endregion

                                #region Запись записи
                                case State.WR_DATA2:
                                    {
                                        // Handled the same way as the magistrator WR_DATA2 reply.
                                        State.bMessageError = true;
                                        State.bReadLog = true;

                                        string str = State.lShowRecord.ToString();
                                        CError.WriteDebugeProtocolFile(str + " Error ");
                                        break;
                                    }
                                #endregion

                                #region Чтение записи

                                case State.RD_REC:
                                    {
                                        // Records are handled as in the magistrator branch, except
                                        // that rows go to the protocol grid through AddRowPu with
                                        // 0 as the last argument, and the address wraps to 1023.
                                        bNotWrite = false;
                                        if (State.lAdrressRecord == (0) && State.lShowRecord == 0)
                                        {
                                            Time.Clear();
                                        }
                                        if (byArray.Length < 16)
                                        {
                                            State.bReadLog = true;
                                        }
                                        else
                                        {
                                            string TimeTest = byArray[7].ToString() + byArray[8].ToString() + byArray[10].ToString() + byArray[11].ToString() + byArray[12].ToString() + byArray[13].ToString();
                                            if (!Time.Contains(TimeTest))
                                            {
                                                Time.Add(TimeTest);
                                            }
                                            else
                                            {
                                                bNotWrite = true;
                                            }
                                            if (State.bTransledLog)
                                            {
                                                State.bReadLog = true;
                                            }
                                            if (!bNotWrite)
                                            {
                                                AddRowPu(ListDataGrid[(int)NumberDataGride.eChoseProtocol], byArray, State.bReadLog, 0);

                                                if (byArray[7] != 255)
                                                {
                                                    if (DescriptionDevice.NameStateApc[byArray[7]] == "ЧАСЫ")
                                                    {
                                                        State.bSetTimeDevice = false;
                                                    }

                                                    if (State.bResstDevice)
                                                    {
                                                        if (DescriptionDevice.NameStateApc[byArray[7]] == "ВКЛ" ||
                                                            DescriptionDevice.NameStateApc[byArray[7]] == "-АКК" ||
                                                            DescriptionDevice.NameStateApc[byArray[7]] == "+АКК")
                                                        {
                                                            State.bGetInfoSystemNoRead = true;
                                                            State.bGetInfoSystem = true;
                                                            State.bResstDevice = false;
                                                        }
                                                    }
                                                }
                                            }
                                            if (State.bReadLog)
                                            {
                                                if (State.lAdrressRecord == (0) && State.lShowRecord == 0)
                                                {
                                                    bool bErr = false;
                                                    State.lAdrressRecord = this.HiLowToNumber(byArray, TypString.eChoseTime, ref bErr);
                                                }
                                                State.lAdrressRecord--;
                                                if (State.lAdrressRecord == 0 || State.lAdrressRecord < 0)
                                                {
                                                    State.lAdrressRecord = 1023;
                                                }
                                                State.lShowRecord++;
                                                string str = State.lShowRecord.ToString();
                                                if (CSettingProgramm.GetTypeProgram() == TypeProgramm.m_Developer)
                                                {
                                                    CError.WriteDebugeProtocolFile(str);
                                                }
                                            }
                                        }
                                        break;
                                    }

                                #endregion

                                default:
                                    {
                                        break;
                                    }
                            }
                        }
                        else if (Typ == TypeDeviceGM.GMV2_UpdateSoft)
                        {
                            // The firmware-update family acts only on identity and AES-write
                            // replies; erase and checksum replies are accepted and ignored.
                            switch (byArray[State.CMD])
                            {
                                #region Стирание флеша
                                case State.ERASE_FLASH:
                                    {
                                        break;
                                    }
                                #endregion

                                #region Расчет КС в памяти
                                case State.CHSUM_FLASH:
                                    {
                                        break;
                                    }
                                #endregion

                                #region Чтение идентификатора устройства
                                case State.ID_REQUEST:
                                    {                                        
                                        // Byte 7 is stored as nCounterSh here. The other five
                                        // bytes are copied as in the other identity handlers.
                                        DeviceInfo.nTypyDevice = byArray[6];
                                        DeviceInfo.nCounterSh = byArray[7];
                                        DeviceInfo.nNumberRevisionProgramSoft = byArray[8];
                                        DeviceInfo.nNumberProgramSoft = byArray[9];
                                        DeviceInfo.nNumberRevisionDevice = byArray[10];
                                        DeviceInfo.nNumberRevisionHardware = byArray[11];
                                        InfoAboutDevice.SetInfoDevice(DeviceInfo);

                                        // An identity reply requested through bGetInfoSystem sets
                                        // bUpdateInfoOnForm; the request flag is cleared either
                                        // way.
                                        if (State.bGetInfoSystem)
                                        {
                                            State.bUpdateInfoOnForm = true;
                                        }
                                        State.bGetInfoSystem = false;
                                        break;
                                    }
                                #endregion

                                #region Запись области AES

                                case State.WR_AES:
                                    {
                                        // Each acknowledged AES write while bAesSetLoad is on
                                        // raises nIndexData by one and sets bAesSet. An
                                        // acknowledgment outside a load leaves both alone.
                                        if (State.bAesSetLoad == true)
                                        {
                                            State.nIndexData++;
                                            State.bAesSet = true;
                                        }
                                        break;
                                    }
                                #endregion

                                default:
                                    {
                                        break;
                                    }
                            }
                        }
                        else if (Typ == TypeDeviceGM.GMV2Grand)
                        {
                            // GMV2Grand handles key entries, identity, settings load and save, log
                            // records and settings-write acknowledgments. Most of its grids are
                            // addressed through NumberDataGride values.
                            switch (byArray[State.CMD])
                            {
                                #region Чтение памяти кнопок

                                case State.RD_DATA2:
                                    {

                                        // Matching and key decoding work as in the magistrator
                                        // branch. Offset-0 keys go to grid 6 and offset-33 keys go
                                        // to the port-access grid.
                                        if (State.offsetForSaveKey + State.nNumberSh == byArray[6] && State.nNumberImemTM == byArray[7])
                                        {
                                            string str = null;
                                            int NotIs = 0;
                                            for (int temp = 6; temp > 0; temp--)
                                            {
                                                string s = Convert.ToString(byArray[8 + temp], 16).ToUpper();

                                                if (s == "0")
                                                {
                                                    NotIs++;
                                                }
                                                if (s.Length < 2)
                                                {
                                                    s = "0" + s;
                                                }
                                                str += s;
                                            }

                                            if (NotIs != 6)
                                            {
                                                if (CSettingProgramm.GetTypeProgram() == TypeProgramm.m_Developer)
                                                {
                                                    CError.WriteProtocolFile(" Чтение ключа ТМ " + str + " ШС" + byArray[6].ToString() + " ТМ" + byArray[7].ToString());
                                                }
                                                if (State.offsetForSaveKey == 0 && State.nNumberSh < 30)
                                                {
                                                    PassportEditControl.PassportEdit ed = (ListDataGrid[6].EditingControl as PassportEditControl.PassportEdit);
                                                    if (ed == null)
                                                    {
                                                        ed = new PassportEditControl.PassportEdit();
                                                    }
                                                    PassportEditControl.Passport pass = ListDataGrid[6].Rows[byArray[7] - 1].Cells[byArray[6] - 1].Value as PassportEditControl.Passport;
                                                    if (pass == null)
                                                    {
                                                        pass = new PassportEditControl.Passport(str);
                                                    }
                                                    else
                                                    {
                                                        pass.Number = str;
                                                    }
                                                    ed.SetupControls(pass);
                                                    pass.Number = ed.GetUpdateText();
                                                    this.ArrayKeyTm[byArray[7] - 1, byArray[6] - 1] = pass.Number;
                                                    ListDataGrid[6].Rows[byArray[7] - 1].Cells[byArray[6] - 1].Value = pass;

                                                    ListDataGrid[6].UpdateCellValue((byArray[6] - 1), (byArray[7] - 1));
                                                }
                                                else if (State.offsetForSaveKey == 33 && State.nNumberSh > 0 && State.nNumberSh < 31)
                                                {
                                                    PassportEditControl.PassportEdit ed = (ListDataGrid[(int)NumberDataGride.eChosePortAccess].EditingControl as PassportEditControl.PassportEdit);
                                                    if (ed == null)
                                                    {
                                                        ed = new PassportEditControl.PassportEdit();
                                                    }

                                                    PassportEditControl.Passport pass = ListDataGrid[(int)NumberDataGride.eChosePortAccess].Rows[byArray[7] - 1].Cells[byArray[6] - (int)State.offsetForSaveKey - 1].Value as PassportEditControl.Passport;
                                                    if (pass == null)
                                                    {
                                                        pass = new PassportEditControl.Passport(str);
                                                    }
                                                    else
                                                    {
                                                        pass.Number = str;
                                                    }
                                                    ed.SetupControls(pass);
                                                    pass.Number = ed.GetUpdateText();
                                                    this.ArrayPortKeyTm[byArray[7] - 1, byArray[6] - (int)State.offsetForSaveKey - 1] = pass.Number;

                                                    ListDataGrid[(int)NumberDataGride.eChosePortAccess].Rows[byArray[7] - 1].Cells[byArray[6] - (int)State.offsetForSaveKey - 1].Value = pass;

                                                    ListDataGrid[(int)NumberDataGride.eChosePortAccess].UpdateCellValue((byArray[6] - (int)State.offsetForSaveKey - 1), (byArray[7] - 1));

                                                }
                                            }
                                            else
                                            {
                                                if (State.offsetForSaveKey == 0)
                                                {
                                                    if (State.bGetKeyFromDevice)
                                                    {
                                                        if (this.ArrayRepitionKeyTm[Convert.ToInt32((this.ArrayKeyTmIndex[byArray[7] - 1, byArray[6] - (int)State.offsetForSaveKey - 1]))] != "00-00-00-00-00-00")
                                                        {
                                                            this.ArrayKeyTm[byArray[7] - 1, byArray[6] - (int)State.offsetForSaveKey - 1] = null;
                                                            this.ArrayRepitionKeyTm[Convert.ToInt32((this.ArrayKeyTmIndex[byArray[7] - 1, byArray[6] - (int)State.offsetForSaveKey - 1]))] = null;
                                                            this.ArrayKeyTmIndex[byArray[7] - 1, byArray[6] - (int)State.offsetForSaveKey - 1] = null;
                                                            State.bSaveKeyTM = true;
                                                            State.bGetKeyFromDevice = false;

                                                            return;
                                                        }
                                                    }
                                                    if (State.bGetKeyFromBPODevice)
                                                    {
                                                        if (this.ArrayRepitionKeyTm[Convert.ToInt32((this.ArrayKeyTmIndex[byArray[7] - 1, byArray[6] - (int)State.offsetForSaveKey - 1]))] != "00-00-00-00-00-00")
                                                        {
                                                            this.ArrayKeyTm[byArray[7] - 1, byArray[6] - (int)State.offsetForSaveKey - 1] = null;
                                                            this.ArrayRepitionKeyTm[Convert.ToInt32((this.ArrayKeyTmIndex[byArray[7] - 1, byArray[6] - (int)State.offsetForSaveKey - 1]))] = null;
                                                            this.ArrayKeyTmIndex[byArray[7] - 1, byArray[6] - (int)State.offsetForSaveKey - 1] = null;
                                                            State.bSaveBPOTM = true;
                                                            State.bGetKeyFromBPODevice = false;

                                                            return;
                                                        }
                                                    }
                                                }
                                                else if (State.offsetForSaveKey == 33)
                                                {
                                                    // Offset 33 repeats the empty-entry handling on the
                                                    // port arrays ArrayPortKeyTm, ArrayPortRepitionKeyTm
                                                    // and ArrayPortKeyTmIndex, raising the same save
                                                    // flags and returning before advancing.
                                                    if (State.bGetKeyFromDevice)
                                                    {
                                                        if (this.ArrayPortRepitionKeyTm[Convert.ToInt32((this.ArrayPortKeyTmIndex[byArray[7] - 1, byArray[6] - (int)State.offsetForSaveKey - 1]))] != "00-00-00-00-00-00")
                                                        {
                                                            this.ArrayPortKeyTm[byArray[7] - 1, byArray[6] - (int)State.offsetForSaveKey - 1] = null;
                                                            this.ArrayPortRepitionKeyTm[Convert.ToInt32((this.ArrayPortKeyTmIndex[byArray[7] - 1, byArray[6] - (int)State.offsetForSaveKey - 1]))] = null;
                                                            this.ArrayPortKeyTmIndex[byArray[7] - 1, byArray[6] - (int)State.offsetForSaveKey - 1] = null;
                                                            State.bSaveKeyTM = true;
                                                            State.bGetKeyFromDevice = false;

                                                            return;
                                                        }
                                                    }
                                                    if (State.bGetKeyFromBPODevice)
                                                    {
                                                        if (this.ArrayPortRepitionKeyTm[Convert.ToInt32((this.ArrayPortKeyTmIndex[byArray[7] - 1, byArray[6] - (int)State.offsetForSaveKey - 1]))] != "00-00-00-00-00-00")
                                                        {
                                                            this.ArrayPortKeyTm[byArray[7] - 1, byArray[6] - (int)State.offsetForSaveKey - 1] = null;
                                                            this.ArrayPortRepitionKeyTm[Convert.ToInt32((this.ArrayPortKeyTmIndex[byArray[7] - 1, byArray[6] - (int)State.offsetForSaveKey - 1]))] = null;
                                                            this.ArrayPortKeyTmIndex[byArray[7] - 1, byArray[6] - (int)State.offsetForSaveKey - 1] = null;
                                                            State.bSaveBPOTM = true;
                                                            State.bGetKeyFromBPODevice = false;

                                                            return;
                                                        }
                                                    }
                                                }

                                            }

                                            // There is no next-device lookup when the line
                                            // advances here. A BPO fetch still ends after a single
                                            // entry, as in the magistrator branch.
                                            State.nNumberImemTM++;
                                            if (State.nNumberImemTM > 8)
                                            {
                                                State.nNumberImemTM = 1;
                                                State.nNumberSh++;
                                            }
                                            if (State.bGetKeyFromBPODevice == true)
                                            {
                                                State.bSaveBPOTM = true;
                                                State.bGetKeyFromBPODevice = false;
                                                return;
                                            }
                                            if (State.bGetKeyFromDevice == false)
                                            {
                                                State.lShowRecord++;
                                            }
                                            else
                                            {
                                                State.bSaveKeyTM = true;
                                                State.bGetKeyFromDevice = false;
                                                State.lShowRecord++;
                                            }
                                        }
                                        else
                                        {
                                            State.btMatches = false;
                                        }
                                        break;
                                    }
                                #endregion

                                #region Чтение идентификатора устройства
                                case State.ID_REQUEST:
                                    {
                                        DeviceInfo.nTypyDevice = byArray[6];
                                        DeviceInfo.nCounterSh = byArray[7];
                                        DeviceInfo.nNumberRevisionProgramSoft = byArray[8];
                                        DeviceInfo.nNumberProgramSoft = byArray[9];
                                        DeviceInfo.nNumberRevisionDevice = byArray[10];
                                        DeviceInfo.nNumberRevisionHardware = byArray[11];
                                        InfoAboutDevice.SetInfoDevice(DeviceInfo);

                                        // Byte 7 becomes both nCounterSh and the Row125 count.
                                        infoCountData[State.m_Row125] = DeviceInfo.nCounterSh;

                                        string strNameDevice = null;
                                        // Only eMainGMV2Grand resizes grids 2, 3, 4, 5, 7 and 9 to
                                        // GetCountSH() rows and appends that count to the device
                                        // name. For any other code, strNameDevice stays null and
                                        // is still passed to the status strip.
                                        if (byArray[6] == (int)TypeDeviceSoft.eMainGMV2Grand)
                                        {
                                            SetRows(ListDataGrid[2], NumberDataGride.eChoseTypeSh, InfoAboutDevice.GetCountSH());

                                            SetRows(ListDataGrid[3], NumberDataGride.eChoseGroup, InfoAboutDevice.GetCountSH());

                                            SetRows(ListDataGrid[4], NumberDataGride.eChoseRelay, InfoAboutDevice.GetCountSH());

                                            SetRows(ListDataGrid[5], NumberDataGride.eChoseKey, InfoAboutDevice.GetCountSH());

                                            SetRows(ListDataGrid[7], NumberDataGride.eChosePortAccess, InfoAboutDevice.GetCountSH());

                                            SetRows(ListDataGrid[9], NumberDataGride.eChoseKeyBoard, InfoAboutDevice.GetCountSH());

                                            strNameDevice = DescriptionTypDevice.NameDevice[(int)TypeDeviceGM.GMV2Grand] + InfoAboutDevice.GetCountSH().ToString();
                                        }

                                        Control.SetTextToolStripStatus(Hwnd.m_StatusStrip, strNameDevice, TypeDeviceGM.GMV2Grand);

                                        if (CSettingProgramm.GetTypeProgram() != TypeProgramm.m_Reg)
                                        {
                                            // A configuration load at slot 40 starts only when
                                            // identity was requested and NoRead is clear. The log
                                            // branch raises NoRead together with bGetInfoSystem
                                            // when it sees a restart-state record, so identity
                                            // requested that way does not start a load. Both flags
                                            // are cleared here.
                                            if (State.bGetInfoSystem && !State.bGetInfoSystemNoRead)
                                            {
                                                State.bLoadConfig = true;
                                                State.nNumberSh = 40;
                                            }
                                        }
                                        State.bGetInfoSystem = false;
                                        State.bGetInfoSystemNoRead = false;
                                        break;
                                    }
                                #endregion

                                #region Чтение пользовательских настроек
                                case State.RD_MES:
                                    {                                        
                                        if (State.nNumberSh == byArray[6])
                                        {
                                            if (State.bLoadConfig)
                                            {
                                                // A frame under 20 bytes is dropped without
                                                // advancing, so the same slot stays expected.
                                                if (byArray.Length < 20)
                                                {
                                                    break;
                                                }
                                                // The thirty slots from TactisKeyPeremGrand1 carry
                                                // per-line types and go to the line-type grid;
                                                // SetTactisInDataGrid also receives the whole grid
                                                // list.
                                                if (byArray[6] >= (int)AdressSh.TactisKeyPeremGrand1 && byArray[6] < (int)AdressSh.TactisKeyPeremGrand1 + 30)
                                                {
                                                    SetTactisInDataGrid(byArray, ListDataGrid[(int)NumberDataGride.eChoseTypeSh], ListDataGrid);
                                                }
                                                else if (byArray[6] == (int)AdressSh.RegimePU_0)
                                                {
                                                    // RegimePU_0 and slots 33, 34 and 35 are all passed
                                                    // to SetGroupSHInDataGrid with the full grid list.
                                                    SetGroupSHInDataGrid(byArray, ListDataGrid);
                                                }
                                                else if (byArray[6] == 33)
                                                {
                                                    SetGroupSHInDataGrid(byArray, ListDataGrid);
                                                }
                                                else if (byArray[6] == 34)
                                                {

                                                    SetGroupSHInDataGrid(byArray, ListDataGrid);
                                                }
                                                else if (byArray[6] == 35)
                                                {
                                                    SetGroupSHInDataGrid(byArray, ListDataGrid);
                                                }
                                                else if (byArray[6] == (int)AdressSh.WithSetting)//40)
                                                {
                                                    // The line count in byte 7 is kept only if it is 0,
                                                    // 2, 4, 6, 8, 12, 16, 20, 24 or 30; any other value
                                                    // is stored as 0. Example: 10 becomes 0, while 12
                                                    // stays 12.
                                                    infoCountData[State.m_Row125] = byArray[7];
                                                    if (byArray[7] != 0 && byArray[7] != 2 && byArray[7] != 4 && byArray[7] != 6 && byArray[7] != 8 && byArray[7] != 12 && byArray[7] != 16 && byArray[7] != 20 && byArray[7] != 24 && byArray[7] != 30)
                                                    {
                                                        infoCountData[State.m_Row125] = 0;
                                                    }
                                                    infoCountData[State.m_RowPU] = byArray[11];
                                                    infoCountData[State.m_RowRelay] = byArray[12];
                                                    infoCountData[State.countRelay] = (infoCountData[State.m_RowPU] == 0 ? 3 : infoCountData[State.m_RowPU]) + infoCountData[State.m_RowRelay];
                                                    infoCountData[State.countKey] = 4 + (byArray[10] <= (int)TypeOutputConfigurationPU.m_AddUserReleg ? byArray[10] : 0);
                                                    // After the settings slot, the walk goes to
                                                    // TactisKeyPeremGrand1, and the accepted count is
                                                    // shown in grid 0, column 0.
                                                    State.nNumberSh = (int)AdressSh.TactisKeyPeremGrand1;
                                                    infoCountDataSave = infoCountData;

                                                    DataGridView dtg = ListDataGrid[0];
                                                    dtg.Rows[0].Cells[0].Value = infoCountData[State.m_Row125].ToString();

                                                    // The relay module size is byte 11 minus 3. A size
                                                    // of zero or less shows NameRelayModule[3], and 4, 8
                                                    // and 16 show entries 0, 1 and 2. Any other size
                                                    // leaves column 1 unchanged, resets RowPU to 3 and
                                                    // recomputes countRelay as 3 plus byte 12. Example:
                                                    // byte 11 = 9 gives size 6, which triggers the
                                                    // reset.
                                                    int nCountRelayModule = infoCountData[State.m_RowPU] - 3;
                                                    if (nCountRelayModule <= 0)
                                                    {
                                                        dtg.Rows[0].Cells[1].Value = DescriptionTypDevice.NameRelayModule[3];
                                                    }
                                                    else if (infoCountData[State.m_RowPU] - 3 == 4)
                                                    {
                                                        dtg.Rows[0].Cells[1].Value = DescriptionTypDevice.NameRelayModule[0];
                                                    }
                                                    else if (infoCountData[State.m_RowPU] - 3 == 8)
                                                    {
                                                        dtg.Rows[0].Cells[1].Value = DescriptionTypDevice.NameRelayModule[1];
                                                    }
                                                    else if (infoCountData[State.m_RowPU] - 3 == 16)
                                                    {
                                                        dtg.Rows[0].Cells[1].Value = DescriptionTypDevice.NameRelayModule[2];
                                                    }
                                                    else
                                                    {
                                                        infoCountData[State.m_RowPU] = 3;
                                                        infoCountData[State.countRelay] = (infoCountData[State.m_RowPU] == 0 ? 3 : infoCountData[State.m_RowPU]) + infoCountData[State.m_RowRelay];
                                                    }

                                                    if (nCountRelayModule <= 0)
                                                    {
                                                        this.SetTypeDeviceInputLine(32, TypeDeviceInputLineGMV2.eBUPURIP);
                                                        InitTypeRelayForDevice(0, TypeDeviceInputLineGMV2.eBUPURIP);
                                                        InitTypeKeyForDevice(0, TypeDeviceInputLineGMV2.eBUPURIP);
                                                    }
                                                    else
                                                    {

                                                        if (byArray[11] == 7)
                                                        {
                                                            this.SetTypeDeviceInputLine(32, TypeDeviceInputLineGMV2.eBUPURIPRM);
                                                            InitTypeRelayForDevice(0, TypeDeviceInputLineGMV2.eBUPURIPRM);
                                                            InitTypeKeyForDevice(0, TypeDeviceInputLineGMV2.eBUPURIPRM);
                                                        }
                                                        else if (byArray[11] == 11)
                                                        {
                                                            this.SetTypeDeviceInputLine(32, TypeDeviceInputLineGMV2.eBUPURIPRM8);
                                                            InitTypeRelayForDevice(0, TypeDeviceInputLineGMV2.eBUPURIPRM8);
                                                            InitTypeKeyForDevice(0, TypeDeviceInputLineGMV2.eBUPURIPRM8);
                                                        }
                                                        else if (byArray[11] == 19)
                                                        {
                                                            this.SetTypeDeviceInputLine(32, TypeDeviceInputLineGMV2.eBUPURIPRM16);
                                                            InitTypeRelayForDevice(0, TypeDeviceInputLineGMV2.eBUPURIPRM16);
                                                            InitTypeKeyForDevice(0, TypeDeviceInputLineGMV2.eBUPURIPRM16);

                                                        }
                                                    }
                                                    break;
                                                }
                                                else if (byArray[6] == (int)AdressSh.TimeEventRele1)//41)
                                                {
                                                    // This slot holds two values in units of 100. Byte 7
                                                    // times 100 goes to column 0, because the slot
                                                    // equals TimeEventRele1. Byte 8 times 100 goes to
                                                    // the column at slot - 40. Example: bytes 3 and 12
                                                    // give 300 and 1200.
                                                    DataGridView dtGrid = ListDataGrid[8];
                                                    dtGrid.Rows[0].Cells[byArray[6] - (int)AdressSh.TimeEventRele1].Value = byArray[7] * 100;
                                                    dtGrid.Rows[0].Cells[byArray[6] - 40].Value = byArray[8] * 100;
                                                }
                                                else if (byArray[6] >= (int)AdressSh.TactisKeyPeremGrand2 && byArray[6] < (int)AdressSh.TactisKeyPeremGrand2 + 36)
                                                {
                                                    SetTactisKeyInDataGrid(byArray, ListDataGrid[(int)NumberDataGride.eChoseKey], TypeDeviceGM.GMV2Grand);
                                                }
                                                else if (byArray[6] >= (int)AdressSh.TactisRelayPeremGrand1 && byArray[6] < (int)AdressSh.TactisRelayPeremGrand1 + 35)
                                                {
                                                    SetTactisRelayInDataGrid(byArray, ListDataGrid[(int)NumberDataGride.eChoseRelay], TypeDeviceGM.GMV2Grand);
                                                }
                                                else if (byArray[6] == (int)AdressSh.Window)
                                                {
                                                    // Unlike the PU branch, the window value is stored
                                                    // as a number, with 0xFF stored as 0.
                                                    ListDataGrid[0].Rows[0].Cells[2].Value = (byArray[7] == 0xff ? 0 : byArray[7]);
                                                }
                                                else if (byArray[6] >= (int)AdressSh.Times &&
                                                    byArray[6] < ((int)AdressSh.Times + 31))//129
                                                {
                                                    SetSystemInDataGrid(byArray, ListDataGrid, Typ, null);
                                                }

                                                else if (byArray[6] == (int)AdressSh.TelNumber1)//200
                                                {
                                                    // Each of the eight phone slots goes to grid 10. SMS
                                                    // parameters also go to grid 10 and receive
                                                    // infoCountData. Message slots go to grid 11, with
                                                    // thirty expression slots read here against eight in
                                                    // the PU branch.
                                                    SetNumberTelefon(byArray, ListDataGrid[10], TypeDeviceGM.GMV2Grand);
                                                }
                                                else if (byArray[6] == (int)AdressSh.TelNumber2)
                                                {
                                                    SetNumberTelefon(byArray, ListDataGrid[10], TypeDeviceGM.GMV2Grand);
                                                }
                                                else if (byArray[6] == (int)AdressSh.TelNumber3)
                                                {
                                                    SetNumberTelefon(byArray, ListDataGrid[10], TypeDeviceGM.GMV2Grand);
                                                }
                                                else if (byArray[6] == (int)AdressSh.TelNumber4)
                                                {
                                                    SetNumberTelefon(byArray, ListDataGrid[10], TypeDeviceGM.GMV2Grand);
                                                }
                                                else if (byArray[6] == (int)AdressSh.TelNumber5)
                                                {
                                                    SetNumberTelefon(byArray, ListDataGrid[10], TypeDeviceGM.GMV2Grand);
                                                }
                                                else if (byArray[6] == (int)AdressSh.TelNumber6)
                                                {
                                                    SetNumberTelefon(byArray, ListDataGrid[10], TypeDeviceGM.GMV2Grand);
                                                }
                                                else if (byArray[6] == (int)AdressSh.TelNumber7)
                                                {
                                                    SetNumberTelefon(byArray, ListDataGrid[10], TypeDeviceGM.GMV2Grand);
                                                }
                                                else if (byArray[6] == (int)AdressSh.TelNumber8)
                                                {
                                                    SetNumberTelefon(byArray, ListDataGrid[10], TypeDeviceGM.GMV2Grand);
                                                }

                                                else if (byArray[6] >= (int)AdressSh.ParameterSMS1 &&
                                                    byArray[6] < ((int)AdressSh.ParameterSMS1 + 8))//208
                                                {
                                                    SetParameterSMSInDataGrid(byArray, ListDataGrid[10], infoCountData, TypeDeviceGM.GMV2Grand);
                                                }

                                                else if (byArray[6] == (int)AdressSh.ExeParameterRead)//216
                                                {
                                                    SetExeParameterSMSInDataGrid(byArray, ListDataGrid[11], TypeDeviceGM.GMV2Grand);
                                                }
                                                else if (byArray[6] == (int)AdressSh.ControlMessageMinus)
                                                {
                                                    SetDeccriptionSMSInDataGrid(byArray, ListDataGrid[11], TypeDeviceGM.GMV2Grand);
                                                }

                                                else if (byArray[6] >= (int)AdressSh.MessageExpressions &&
                                                    byArray[6] < ((int)AdressSh.MessageExpressions + 30))
                                                {
                                                    SetDeccriptionSMSInDataGrid(byArray, ListDataGrid[11], TypeDeviceGM.GMV2Grand);
                                                }
                                                // Load jumps: 30 goes to RegimePU_0, 36 to Times,
                                                // 113 to Window, 128 to TelNumber1 and 160 to
                                                // TimeEventRele1. Slot 40 is read first and then
                                                // sends the walk to TactisKeyPeremGrand1.
                                                State.nNumberSh++;
                                                if (State.nNumberSh == 30)
                                                {
                                                    State.nNumberSh = (int)AdressSh.RegimePU_0;
                                                }
                                                else if (State.nNumberSh == 36)
                                                {
                                                    State.nNumberSh = (int)AdressSh.Times;
                                                }
                                                else if (State.nNumberSh == 113)
                                                {
                                                    State.nNumberSh = (int)AdressSh.Window;
                                                }
                                                else if (State.nNumberSh == 128)
                                                {
                                                    State.nNumberSh = (int)AdressSh.TelNumber1;
                                                }
                                                else if (State.nNumberSh == 160)
                                                {
                                                    State.nNumberSh = (int)AdressSh.TimeEventRele1;
                                                }

                                                State.lShowRecord++;
                                            }
                                            else if (State.bSaveConfig || State.bSaveConfigReg || State.bSaveBPO || State.bSaveConfigDelay)
                                            {
                                                // Не сохраняем таблицу типов ШС при регистрации
                                                bool bl = false;
                                                // In registration mode, unless bSaveFullConfig is
                                                // set, bl turns off the line-type check below.
                                                if (CSettingProgramm.GetTypeProgram() == TypeProgramm.m_Reg && !State.bSaveFullConfig)
                                                {
                                                    bl = true;
                                                }
                                                // For slots 0 to 29, an acknowledgment whose byte 7
                                                // differs from GetCodeTypeSH for that line returns
                                                // without advancing, so the same line stays
                                                // expected. The check is skipped when bl is set.
                                                if (State.nNumberSh >= 0 && State.nNumberSh < 30 && !bl && (this.GetCodeTypeSH(State.nNumberSh) != byArray[7]))
                                                {
                                                    return;
                                                }
                                                // A delayed save becomes a normal save on its first
                                                // acknowledgment that passes the check above, and
                                                // the delay flag is cleared.
                                                if (State.bSaveConfigDelay)
                                                {
                                                    State.bSaveConfig = true;
                                                }

                                                State.bSaveConfigDelay = false;

                                                // With bSetNumberSh set, slot 40 jumps straight to
                                                // TactisKeyPeremGrand1 and clears the flag, without
                                                // counting the record.
                                                if (State.bSetNumberSh && State.nNumberSh == (int)AdressSh.WithSetting)
                                                {
                                                    State.bSetNumberSh = false;
                                                    State.nNumberSh = (int)AdressSh.TactisKeyPeremGrand1;
                                                    return;
                                                }

                                                // A BPO save writes a shorter set. After RegimePU_0
                                                // it jumps to TactisKeyPeremGrand2, after the fourth
                                                // key slot to TactisRelayPeremGrand1, and after the
                                                // third relay slot to Times. Each jump sets
                                                // lShowRecord to the new slot number rather than
                                                // incrementing it.
                                                if (State.bSaveBPO)
                                                {
                                                    if (State.nNumberSh == (int)AdressSh.RegimePU_0)
                                                    {
                                                        State.lShowRecord = State.nNumberSh = (int)AdressSh.TactisKeyPeremGrand2;
                                                        return;
                                                    }
                                                    if (State.nNumberSh == ((int)AdressSh.TactisKeyPeremGrand2 + 3))
                                                    {
                                                        State.lShowRecord = State.nNumberSh = (int)AdressSh.TactisRelayPeremGrand1;
                                                        return;
                                                    }
                                                    if (State.nNumberSh == ((int)AdressSh.TactisRelayPeremGrand1 + 2))
                                                    {
                                                        State.lShowRecord = State.nNumberSh = (int)AdressSh.Times;
                                                        return;
                                                    }

                                                }

                                                // Full save order: lines up to 29, then RegimePU_0
                                                // to 35, then slots 40 and 41, then Times. After
                                                // that, 160 jumps to TactisKeyPeremGrand2, 113 to
                                                // Window and 128 to TelNumber1.
                                                State.nNumberSh++;
                                                if (State.nNumberSh == 30)
                                                {
                                                    State.nNumberSh = (int)AdressSh.RegimePU_0;
                                                }
                                                else if (State.nNumberSh == 36)
                                                {
                                                    State.nNumberSh = (int)AdressSh.WithSetting;
                                                }
                                                else if (State.nNumberSh == 42)
                                                {
                                                    State.nNumberSh = (int)AdressSh.Times;
                                                }
                                                else if (State.nNumberSh == 160)
                                                {
                                                    State.nNumberSh = (int)AdressSh.TactisKeyPeremGrand2;
                                                }
                                                else if (State.nNumberSh == 113)
                                                {
                                                    State.nNumberSh = (int)AdressSh.Window;
                                                }
                                                else if (State.nNumberSh == 128)
                                                {
                                                    State.nNumberSh = (int)AdressSh.TelNumber1;
                                                }


                                                State.lShowRecord++;
                                            }
                                        }
                                        break;
                                    }
                                #endregion

                                #region Запись записи
                                case State.WR_DATA2:
                                    {
                                        // During a key fetch, a WR_DATA2 reply is ignored rather
                                        // than reported as an error.
                                        if (State.bGetKeyFromDevice || State.bGetKeyFromBPODevice)
                                        {
                                            break;
                                        }
                                        State.bMessageError = true;
                                        State.bReadLog = true;

                                        string str = State.lShowRecord.ToString();
                                        CError.WriteDebugeProtocolFile(str + " Error ");
                                        break;
                                    }
                                #endregion

                                #region Чтение записей

                                case State.RD_REC:
                                    {
                                        bNotWrite = false;
                                        if (State.lAdrressRecord == (0) && State.lShowRecord == 0)
                                        {
                                            Time.Clear();
                                        }
                                        if (byArray.Length < 16)
                                        {
                                            State.bReadLog = true;
                                        }
                                        else
                                        {
                                            string TimeTest = byArray[7].ToString() + byArray[8].ToString() + byArray[10].ToString() + byArray[11].ToString() + byArray[12].ToString() + byArray[13].ToString();
                                            if (!Time.Contains(TimeTest))
                                            {
                                                Time.Add(TimeTest);
                                            }
                                            else
                                            {
                                                bNotWrite = true;
                                            }

                                            if (State.bTransledLog)
                                            {
                                                State.bReadLog = true;
                                            }

                                            if (!bNotWrite)
                                            {
                                                // A record whose byte 7 exceeds m_nCountMessage ends
                                                // the case at once, before the bReadLog handling.
                                                // Neither the address nor lShowRecord moves for it,
                                                // although its key is already in Time.
                                                if (m_nCountMessage < byArray[7])
                                                {
                                                    break;
                                                }
                                                // Rows reach the log grid only when IsVisibleLogGM
                                                // allows it, but the state checks below run either
                                                // way. Byte 7 is looked up here without the 255 test
                                                // used in the other branches.
                                                if (CSettingProgramm.IsVisibleLogGM())
                                                {
                                                    AddRow(ListDataGrid[(int)NumberDataGride.eChoseLog], byArray, State.bReadLog, 0);
                                                }

                                                if (DescriptionDevice.NameStateApc[byArray[7]] == "ЧАСЫ")
                                                {
                                                    State.bSetTimeDevice = false;
                                                }
                                                if (State.bResstDevice)
                                                {
                                                    if (DescriptionDevice.NameStateApc[byArray[7]] == "ВКЛ" ||
                                                        DescriptionDevice.NameStateApc[byArray[7]] == "-АКК" ||
                                                        DescriptionDevice.NameStateApc[byArray[7]] == "+АКК")
                                                    {
                                                        State.bGetInfoSystemNoRead = true;
                                                        State.bGetInfoSystem = true;
                                                         State.bResstDevice = false;
                                                    }
                                                }
                                            }
                                            if (State.bReadLog)
                                            {
                                                if (State.lAdrressRecord == (0) && State.lShowRecord == 0)
                                                {
                                                    bool bErr = false;
                                                    State.lAdrressRecord = this.HiLowToNumber(byArray, TypString.eChoseTime, ref bErr);
                                                }
                                                State.lAdrressRecord--;
                                                if (State.lAdrressRecord == 0 || State.lAdrressRecord < 0)
                                                {
                                                    State.lAdrressRecord = 1023;
                                                }
                                                State.lShowRecord++;

                                                string temp = State.lShowRecord.ToString();
                                                // Unlike the other families, every counted record is
                                                // written to the debug protocol file, whatever the
                                                // program type.
                                                CError.WriteDebugeProtocolFile(temp);
                                            }
                                        }
                                        break;
                                    }
                                #endregion

                                #region Запись настроек

                                case State.WR_MES:
                                    {
                                        // A WR_MES acknowledgment for the current slot moves
                                        // nNumberSh to the next slot with no jumps. An
                                        // acknowledgment for any other slot leaves it unchanged.
                                        if (State.nNumberSh == byArray[6])
                                        {
                                            State.nNumberSh++;
                                        }
                                        break;
                                    }

                                #endregion

                                default:
                                    {
                                        break;
                                    }
                            }
                        }
                        else if (Typ == TypeDeviceGM.GMLog)
                        {
                            switch (byArray[State.CMD])
                            {
                                #region Чтение идентификатора устройства
                                case State.ID_REQUEST:
                                    {
                                        DeviceInfo.nTypyDevice = byArray[6];
                                        DeviceInfo.nCounterSh = byArray[7];
                                        DeviceInfo.nNumberRevisionProgramSoft = byArray[8];
                                        DeviceInfo.nNumberProgramSoft = byArray[9];
                                        DeviceInfo.nNumberRevisionDevice = byArray[10];
                                        DeviceInfo.nNumberRevisionHardware = byArray[11];
                                        InfoAboutDevice.SetInfoDevice(DeviceInfo);
                                        // The log viewer hides the protocol, keyboard and log
                                        // grids, then shows only the one that fits the reported
                                        // device and records its family in State.TypeDev. Grand
                                        // shows the log grid, PU and GM3 show the protocol grid,
                                        // and the magistrator shows the keyboard grid. An unknown
                                        // code shows none and sets Unidentified.
                                        Control.ShowDataGrid(ListDataGrid[(int)NumberDataGride.eChoseProtocol], TypeActionForControl.eVisible, false);
                                        Control.ShowDataGrid(ListDataGrid[(int)NumberDataGride.eChoseKeyBoard], TypeActionForControl.eVisible, false);
                                        Control.ShowDataGrid(ListDataGrid[(int)NumberDataGride.eChoseLog], TypeActionForControl.eVisible, false);

                                        string strNameDevice = null;
                                        if (byArray[6] == (int)TypeDeviceSoft.eMainGMV2Grand)
                                        {
                                            strNameDevice = DescriptionTypDevice.NameDevice[(int)TypeDeviceGM.GMV2Grand] + InfoAboutDevice.GetCountSH().ToString();
                                            State.TypeDev = TypeDeviceGM.GMV2Grand;
                                            Control.ShowDataGrid(ListDataGrid[(int)NumberDataGride.eChoseLog], TypeActionForControl.eVisible, true);
                                        }
                                        else if (byArray[6] == (int)TypeDeviceSoft.eMainGMV2_PU)
                                        {
                                            strNameDevice = DescriptionTypDevice.NameDevice[(int)TypeDeviceGM.GMV2_PU + 0];
                                            State.TypeDev = TypeDeviceGM.GMV2_PU;
                                            Control.ShowDataGrid(ListDataGrid[(int)NumberDataGride.eChoseProtocol], TypeActionForControl.eVisible, true);
                                        }
                                        else if (byArray[6] == (int)TypeDeviceSoft.eMainGM3)
                                        {
                                            strNameDevice = DescriptionTypDevice.NameDevice[(int)TypeDeviceGM.GMV2_PU + 1];
                                            State.TypeDev = TypeDeviceGM.GMV2_PU;
                                            Control.ShowDataGrid(ListDataGrid[(int)NumberDataGride.eChoseProtocol], TypeActionForControl.eVisible, true);
                                        }
                                        else if (byArray[6] == (int)TypeDeviceSoft.eMainMagistrator)
                                        {
                                            strNameDevice = DescriptionTypDevice.NameDevice[(int)TypeDeviceGM.GMV2Mag];
                                            State.TypeDev = TypeDeviceGM.GMV2Mag;
                                            Control.ShowDataGrid(ListDataGrid[(int)NumberDataGride.eChoseKeyBoard], TypeActionForControl.eVisible, true);
                                        }
                                        else
                                        {
                                            strNameDevice = DescriptionTypDevice.NameDevice[(int)TypeDeviceGM.Unidentified];
                                            State.TypeDev = TypeDeviceGM.Unidentified;
                                        }

                                        // The status strip is always updated here, and both
                                        // identity flags are cleared without starting a
                                        // configuration load.
                                        Control.SetTextToolStripStatus(Hwnd.m_StatusStrip, strNameDevice, TypeDeviceGM.GMLog);
                                        State.bGetInfoSystem = false;
                                        State.bGetInfoSystemNoRead = false;
                                        break;
                                    }
                                #endregion
                                default:
                                    {
                                        break;
                                    }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception is passed to CError.WriteErrorFile with true and not rethrown, so
                // the caller sees a normal return.
                CError.WriteErrorFile(ex, true);
            }
        }

        #endregion

    }
}
