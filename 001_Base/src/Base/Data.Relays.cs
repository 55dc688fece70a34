/*
 * Decodes one device reply describing a single relay and writes it into one column of a settings
 * grid for three device models, with a different row layout for each. Byte 6 of the reply picks
 * the column, byte 7 a relay type code, bytes 8 to 10 delay, on-value and an upper-level flag, and
 * bytes 11 to 14 a bitmask-like list of up to 32 zones read through showings. Alongside the grid,
 * the same values are copied into a ParameterRelay entry found through a two-level cursor (device
 * index, sensor index) kept in State between calls. Replies must therefore arrive in column order
 * starting with column 0, which resets the cursor; each handled call advances the sensor index by
 * one.
 */
using System;
using System.Windows.Forms;
using BaseWinForm;

namespace Base
{
    //-----------------------------------------------------
    // Данные
    //-----------------------------------------------------
    partial class Data
    {
        //---------------------------------------------------
        // Установить параметры реле в таблицу, допрос прибора #125
        //---------------------------------------------------
        private void SetTactisRelayInDataGrid(byte[] byArray, DataGridView dataGridView, TypeDeviceGM Type = TypeDeviceGM.GMV2Grand)
        {
            // Any exception, such as a reply shorter than 15 bytes, a column index outside the
            // grid or too few rows, is logged by CError.WriteErrorFile and swallowed, so cells
            // changed before the failure keep their new values.
            try
            {
                // Relay list of the device the cursor currently points at; stays null when the
                // cursor has run past the model's device limit or the model is none of the three
                // handled here.
                CInfoAboutRelay arrRelayDevice = null;
                ParameterRelay nItemRelayDevice = null;   //--Публичный параметр сохранения состояния реле

                //--Создать значения реле
                int nIndex = byArray[6] - 78;

                // nIndex is the grid column, for example byArray[6] = 80 gives column 2 and 78
                // gives column 0; a byte below 78 yields a negative index, which throws when the
                // cell is accessed and ends in the catch block.
                if (Type == TypeDeviceGM.GMV2_PU)   //--ПУ-2 "БАРЬЕР"
                {
                    // Column 0 marks the start of a new poll, so the shared cursor is rewound; for
                    // this model device numbering starts at 1, while the other two models start at
                    // 0.
                    if (nIndex == 0)
                    {
                        State.nSaveOldStateIndexDevice125 = 1;
                        State.nSaveOldStateIndexSensor125 = 0;

                        arrRelayDevice = GetTypeRelayForDevice(State.nSaveOldStateIndexDevice125);
                    }
                    else
                    {
                        // Devices at index 20 or above are beyond this model's range, so no entry
                        // is looked up for them.
                        if (State.nSaveOldStateIndexDevice125 < 20)
                            arrRelayDevice = GetTypeRelayForDevice(State.nSaveOldStateIndexDevice125);
                        else
                            arrRelayDevice = null;
                        // The sensor index has passed the last entry of the current device, for
                        // example Count() = 3 and sensor index 3, so the cursor must move to the
                        // next device.
                        if (arrRelayDevice != null && arrRelayDevice.Count() - 1 < State.nSaveOldStateIndexSensor125)
                        {
                            // Moves forward one device at a time, resetting the sensor index, and
                            // skips devices whose list is null or empty until a non-empty one is
                            // found or the limit is reached.
                            do
                            {
                                State.nSaveOldStateIndexDevice125++;
                                State.nSaveOldStateIndexSensor125 = 0;

                                if (State.nSaveOldStateIndexDevice125 < 20)
                                {
                                    arrRelayDevice = GetTypeRelayForDevice(State.nSaveOldStateIndexDevice125);
                                    if ((arrRelayDevice == null) || (arrRelayDevice.Count() == 0))
                                    {
                                        // An empty or missing list cannot supply an entry, so the
                                        // next device is tried.
                                        continue;
                                    }
                                    else
                                        break;
                                }
                                else
                                {
                                    // Past the limit there are no further devices; clearing the
                                    // list makes this and later replies update the grid only.
                                    arrRelayDevice = null;
                                    break;
                                }
                            }
                            while (true);
                        }
                    }

                    // The entry under the cursor receives every value decoded below; when it is
                    // null, only the grid is changed.
                    if (arrRelayDevice != null && arrRelayDevice.Count() > 0)
                        nItemRelayDevice = arrRelayDevice.Get(State.nSaveOldStateIndexSensor125);
                    else
                        nItemRelayDevice = null;
                }
                else if (Type == TypeDeviceGM.GMV2Mag)   //--ДИП-34А
                {
                    // Same cursor walk as above, but the first device is index 0 and the limit is
                    // 62 devices.
                    if (nIndex == 0)
                    {
                        State.nSaveOldStateIndexDevice125 = 0;
                        State.nSaveOldStateIndexSensor125 = 0;

                        arrRelayDevice = GetTypeRelayForDevice(State.nSaveOldStateIndexDevice125);
                    }
                    else
                    {
                        // Stops looking up lists once the device index reaches 62.
                        if (State.nSaveOldStateIndexDevice125 < 62)
                            arrRelayDevice = GetTypeRelayForDevice(State.nSaveOldStateIndexDevice125);
                        else
                            arrRelayDevice = null;
                        // Current device's entries are used up; advance to the next non-empty
                        // device below 62.
                        if (arrRelayDevice != null && arrRelayDevice.Count() - 1 < State.nSaveOldStateIndexSensor125)
                        {
                            do
                            {
                                State.nSaveOldStateIndexDevice125++;
                                State.nSaveOldStateIndexSensor125 = 0;

                                if (State.nSaveOldStateIndexDevice125 < 62)
                                {
                                    arrRelayDevice = GetTypeRelayForDevice(State.nSaveOldStateIndexDevice125);
                                    if ((arrRelayDevice == null) || (arrRelayDevice.Count() == 0))
                                    {
                                        continue;
                                    }
                                    else
                                        break;
                                }
                                else
                                {
                                    arrRelayDevice = null;
                                    break;
                                }
                            }
                            while (true);
                        }
                    }

                    if (arrRelayDevice != null && arrRelayDevice.Count() > 0)
                        nItemRelayDevice = arrRelayDevice.Get(State.nSaveOldStateIndexSensor125);
                    else
                        nItemRelayDevice = null;
                }
                else if (Type == TypeDeviceGM.GMV2Grand)   //--ГРАНД
                {
                    // Same cursor walk again, starting at device 0 with a limit of 32 devices.
                    if (nIndex == 0)
                    {
                        State.nSaveOldStateIndexDevice125 = 0;
                        State.nSaveOldStateIndexSensor125 = 0;

                        arrRelayDevice = GetTypeRelayForDevice(State.nSaveOldStateIndexDevice125);
                    }
                    else
                    {
                        // Stops looking up lists once the device index reaches 32.
                        if (State.nSaveOldStateIndexDevice125 < 32)
                            arrRelayDevice = GetTypeRelayForDevice(State.nSaveOldStateIndexDevice125);
                        else
                            arrRelayDevice = null;
                        // Current device's entries are used up; advance to the next non-empty
                        // device below 32.
                        if (arrRelayDevice != null && arrRelayDevice.Count() - 1 < State.nSaveOldStateIndexSensor125)
                        {
                            do
                            {
                                State.nSaveOldStateIndexDevice125++;
                                State.nSaveOldStateIndexSensor125 = 0;

                                if (State.nSaveOldStateIndexDevice125 < 32)
                                {
                                    arrRelayDevice = GetTypeRelayForDevice(State.nSaveOldStateIndexDevice125);
                                    if ((arrRelayDevice == null) || (arrRelayDevice.Count() == 0))
                                    {
                                        continue;
                                    }
                                    else
                                        break;
                                }
                                else
                                {
                                    arrRelayDevice = null;
                                    break;
                                }
                            }
                            while (true);
                        }
                    }

                    if (arrRelayDevice != null && arrRelayDevice.Count() > 0)
                        nItemRelayDevice = arrRelayDevice.Get(State.nSaveOldStateIndexSensor125);
                    else
                        nItemRelayDevice = null;
                }


                int i, index;
                // The type rows form a one-of set, so every type checkbox in this column is
                // cleared before the decoded one is set; otherwise a value from an earlier poll
                // would stay ticked.
                if (Type == TypeDeviceGM.GMV2Grand)
                {
                    for (i = 0; i < 8; i++)   //--8 столбцов РЕЛЕ
                    {
                        dataGridView.Rows[i + 1].Cells[nIndex].Value = false;   //--Сбросить. На главный экран
                    }
                }
                else
                {
                    // Clears rows 1 to 9 for the ДИП-34А layout and rows 1 to 6 for every other
                    // model, including unknown ones.
                    for (i = 0; i < (Type == TypeDeviceGM.GMV2Mag ? 9 : 6); i++)   //--6 строк типов (ДИП-34А - 9)
                    {
                        dataGridView.Rows[i + 1].Cells[nIndex].Value = false;   //--Сбросить. На главный экран
                    }
                }


                //--Установить нужное
                if (byArray[7] == 0)   //--Не используется
                {
                    // Byte 7 is the relay type code; codes 0 and 8 to 15 are handled below, and
                    // any other code leaves all type rows cleared and calls no SetTypeRelay.
                    SetTypeRelay(nIndex, TypeRelayDevice.m_Not_used);

                    dataGridView.Rows[1].Cells[nIndex].Value = true;

                    // Across the three handled models this condition is always true, so only a
                    // null entry skips the update.
                    if (Type == TypeDeviceGM.GMV2_PU || Type == TypeDeviceGM.GMV2Mag || Type == TypeDeviceGM.GMV2Grand)   //--ПУ-2 "БАРЬЕР"  --ДИП-34А  --Грант
                    {
                        if (nItemRelayDevice != null)
                        {
                            nItemRelayDevice.Relay = TypeRelayDevice.m_Not_used;
                            nItemRelayDevice.nIndex = 1;
                        }
                    }
                }
                // Code 8 maps differently per model: the Грант sets m_Firefighter in row 4, the
                // ПУ-2 sets m_Fire in row 3 and the ДИП-34А sets m_Fire in row 4; any other model
                // gets no type at all.
                if (byArray[7] == 8)   //--"Пожар-Общ"
                {
                    if (Type == TypeDeviceGM.GMV2Grand)   //--Грант
                    {
                        SetTypeRelay(nIndex, TypeRelayDevice.m_Firefighter);

                        dataGridView.Rows[4].Cells[nIndex].Value = true;

                        if (nItemRelayDevice != null)
                        {
                            nItemRelayDevice.Relay = TypeRelayDevice.m_Firefighter;
                            nItemRelayDevice.nIndex = 4;
                        }
                    }
                    else if (Type == TypeDeviceGM.GMV2_PU)   //--ПУ-2 "БАРЬЕР"
                    {
                        SetTypeRelay(nIndex, TypeRelayDevice.m_Fire);

                        dataGridView.Rows[3].Cells[nIndex].Value = true;

                        if (nItemRelayDevice != null)
                        {
                            nItemRelayDevice.Relay = TypeRelayDevice.m_Fire;
                            nItemRelayDevice.nIndex = 3;
                        }
                    }
                    else if (Type == TypeDeviceGM.GMV2Mag)   //--ДИП-34А
                    {
                        SetTypeRelay(nIndex, TypeRelayDevice.m_Fire);

                        dataGridView.Rows[4].Cells[nIndex].Value = true;

                        if (nItemRelayDevice != null)
                        {
                            nItemRelayDevice.Relay = TypeRelayDevice.m_Fire;
                            nItemRelayDevice.nIndex = 4;
                        }
                    }
                }
                if (byArray[7] == 9)   //--"Неисправность"
                {
                    // Fault row depends on the layout: row 6 by default, row 9 for the ДИП-34А and
                    // row 7 for the Грант.
                    SetTypeRelay(nIndex, TypeRelayDevice.m_Fault);

                    index = 6;
                    if (Type == TypeDeviceGM.GMV2Mag)   //--ДИП-34А
                        index = 9;
                    else if (Type == TypeDeviceGM.GMV2Grand)   //--Грант
                        index = 7;

                    dataGridView.Rows[index].Cells[nIndex].Value = true;

                    if (Type == TypeDeviceGM.GMV2_PU || Type == TypeDeviceGM.GMV2Mag || Type == TypeDeviceGM.GMV2Grand)   //--ПУ-2 "БАРЬЕР"  --ДИП-34А  --Грант
                    {
                        if (nItemRelayDevice != null)
                        {
                            nItemRelayDevice.Relay = TypeRelayDevice.m_Fault;
                            nItemRelayDevice.nIndex = index;
                        }
                    }
                }
                // Protective type uses row 2 in every layout.
                if (byArray[7] == 10)   //--"Охрана"
                {
                    SetTypeRelay(nIndex, TypeRelayDevice.m_Protective);

                    dataGridView.Rows[2].Cells[nIndex].Value = true;

                    if (Type == TypeDeviceGM.GMV2_PU || Type == TypeDeviceGM.GMV2Mag || Type == TypeDeviceGM.GMV2Grand)   //--ПУ-2 "БАРЬЕР"  --ДИП-34А  --Грант
                    {
                        if (nItemRelayDevice != null)
                        {
                            nItemRelayDevice.Relay = TypeRelayDevice.m_Protective;
                            nItemRelayDevice.nIndex = 2;
                        }
                    }
                }
                // Protective-alarm type uses row 3 in every layout, the same row that code 8 uses
                // on the ПУ-2.
                if (byArray[7] == 11)   //--"Пожар-Охр"
                {
                    SetTypeRelay(nIndex, TypeRelayDevice.m_ProtectiveAlarm);

                    dataGridView.Rows[3].Cells[nIndex].Value = true;

                    if (Type == TypeDeviceGM.GMV2_PU || Type == TypeDeviceGM.GMV2Mag || Type == TypeDeviceGM.GMV2Grand)   //--ПУ-2 "БАРЬЕР"  --ДИП-34А  --Грант
                    {
                        if (nItemRelayDevice != null)
                        {
                            nItemRelayDevice.Relay = TypeRelayDevice.m_ProtectiveAlarm;
                            nItemRelayDevice.nIndex = 3;
                        }
                    }
                }
                // Technological type is row 5, or row 6 for the Грант; the stored entry is updated
                // only for the ДИП-34А and the Грант, so on the ПУ-2 only the grid changes.
                if (byArray[7] == 12)   //--"Технол"
                {
                    SetTypeRelay(nIndex, TypeRelayDevice.m_Technological);

                    index = 5;
                    if (Type == TypeDeviceGM.GMV2Grand)   //--Грант
                        index = 6;

                    dataGridView.Rows[index].Cells[nIndex].Value = true;

                    if (Type == TypeDeviceGM.GMV2Mag || Type == TypeDeviceGM.GMV2Grand)   //--ДИП-34А  --Грант
                    {
                        if (nItemRelayDevice != null)
                        {
                            nItemRelayDevice.Relay = TypeRelayDevice.m_Technological;
                            nItemRelayDevice.nIndex = index;
                        }
                    }
                }
                // Attention type is row 2 by default (sharing it with the protective type), row 6
                // for the ДИП-34А and row 5 for the Грант.
                if (byArray[7] == 13)   //--"Внимание"
                {
                    SetTypeRelay(nIndex, TypeRelayDevice.m_Attention);

                    index = 2;
                    if (Type == TypeDeviceGM.GMV2Mag)   //--ДИП-34А
                        index = 6;
                    else if (Type == TypeDeviceGM.GMV2Grand)   //--Грант
                        index = 5;

                    dataGridView.Rows[index].Cells[nIndex].Value = true;

                    if (Type == TypeDeviceGM.GMV2_PU || Type == TypeDeviceGM.GMV2Mag || Type == TypeDeviceGM.GMV2Grand)   //--ПУ-2 "БАРЬЕР"  --ДИП-34А  --Грант
                    {
                        if (nItemRelayDevice != null)
                        {
                            nItemRelayDevice.Relay = TypeRelayDevice.m_Attention;
                            nItemRelayDevice.nIndex = index;
                        }
                    }
                }
                // Start type is row 4, or row 7 for the ДИП-34А; the entry is updated only for the
                // ПУ-2 and the ДИП-34А.
                if (byArray[7] == 14)   //--"Пуск"
                {
                    SetTypeRelay(nIndex, TypeRelayDevice.m_Start);

                    index = 4;
                    if (Type == TypeDeviceGM.GMV2Mag)   //--ДИП-34А
                        index = 7;

                    dataGridView.Rows[index].Cells[nIndex].Value = true;

                    if (Type == TypeDeviceGM.GMV2_PU || Type == TypeDeviceGM.GMV2Mag)   //--ПУ-2 "БАРЬЕР"  --ДИП-34А
                    {
                        if (nItemRelayDevice != null)
                        {
                            nItemRelayDevice.Relay = TypeRelayDevice.m_Start;
                            nItemRelayDevice.nIndex = index;
                        }
                    }
                }
                // Starting type is row 4, or row 8 for the ДИП-34А, so on the other models it
                // shares row 4 with the start type; the entry is updated only for the ПУ-2 and the
                // ДИП-34А.
                if (byArray[7] == 15)   //--"Запуск"
                {
                    SetTypeRelay(nIndex, TypeRelayDevice.m_Starting);

                    index = 4;
                    if (Type == TypeDeviceGM.GMV2Mag)   //--ДИП-34А
                        index = 8;

                    dataGridView.Rows[index].Cells[nIndex].Value = true;

                    if (Type == TypeDeviceGM.GMV2_PU || Type == TypeDeviceGM.GMV2Mag)   //--ПУ-2 "БАРЬЕР"  --ДИП-34А
                    {
                        if (nItemRelayDevice != null)
                        {
                            nItemRelayDevice.Relay = TypeRelayDevice.m_Starting;
                            nItemRelayDevice.nIndex = index;
                        }
                    }
                }

                // Byte 10 becomes the upper-level checkbox, row 7 for the ПУ-2 and row 8 for the
                // Грант; any non-zero byte counts as true, and the ДИП-34А layout has no such row.
                if (Type != TypeDeviceGM.GMV2Mag)   //--ДИП-34А
                {
                    index = 7;
                    if (Type == TypeDeviceGM.GMV2Grand)   //--Грант
                        index = 8;

                    dataGridView.Rows[index].Cells[nIndex].Value = (byArray[10] == 0 ? false : true);   //--"Верхний уровень для ПБ"

                    if (Type == TypeDeviceGM.GMV2_PU || Type == TypeDeviceGM.GMV2Grand)   //--ПУ-2 "БАРЬЕР"  --Грант
                    {
                        if (nItemRelayDevice != null)
                        {
                            nItemRelayDevice.bUpLevel = (byArray[10] == 0 ? false : true);
                        }
                    }
                }

                // Base row for the two numeric rows that follow; the value taken is 7 for the
                // ПУ-2, 8 for the Грант and 9 for the ДИП-34А.
                index = 7;
                if (Type == TypeDeviceGM.GMV2Mag || Type == TypeDeviceGM.GMV2Grand)   //ДИП-34А  Грант
                    index = 8;
                if (Type == TypeDeviceGM.GMV2Mag)   //ДИП-34А: 9 строк типов, задержка и время - строки 10, 11 (UpdateSettingRelayMAG), зоны с 12
                    index = 9;

                // i = 1 copies byArray[8] into row base+1 as the delay, and i = 2 copies
                // byArray[9] into row base+2 as the on-value; for example, on the Грант these are
                // rows 9 and 10.
                for (i = 1; i < 3; i++)   //--"Задержка"   "Включен"
                {
                    dataGridView.Rows[index + i].Cells[nIndex].Value = byArray[7 + i];

                    if (Type == TypeDeviceGM.GMV2_PU || Type == TypeDeviceGM.GMV2Mag || Type == TypeDeviceGM.GMV2Grand)   //--ПУ-2 "БАРЬЕР"  --ДИП-34А  --Грант
                    {
                        if (nItemRelayDevice != null)
                        {
                            if (i == 1)   //--"Задержка"
                                nItemRelayDevice.uDelay = byArray[7 + i];
                            else if (i == 2)   //--"Включен"
                                nItemRelayDevice.uValue = byArray[7 + i];
                        }
                    }
                }


                //--Перечень направлений (для "Тактис")
                index = 10;  // "ПУ-2 "БАРЬЕР""
                // Zone rows start at row 10 for the ПУ-2 and at offsets kept in State for the
                // other two models, so their position depends on how those grids were built.
                if (Type == TypeDeviceGM.GMV2Mag)   //--ДИП-34А
                    index = State.usOffsetForShReleayMAG;
                if (Type == TypeDeviceGM.GMV2Grand)   //--Грант
                    index = State.usOffsetForShReleayGM;

                // The code treats the text from showings as at least eight digit characters.
                // Position 7 goes to the first zone row, position 6 to the second and so on, so
                // zone i reads character 7 - i.
                string strResult = showings(byArray[11]);   //--Первые 8 датчиков
                for (i = 0; i < 8; i++)
                {
                    // Each digit is parsed as an integer and any non-zero value shows as a ticked
                    // cell.
                    dataGridView.Rows[index + i].Cells[nIndex].Value = Convert.ToBoolean(Convert.ToInt32(strResult[7 - i].ToString()));    //--Номер датчика для "Внимание" в зоне

                    if (Type == TypeDeviceGM.GMV2_PU || Type == TypeDeviceGM.GMV2Mag)   //--ПУ-2 "БАРЬЕР"  --ДИП-34А
                    {
                        // For these models, a zero byte stores 1 in all eight zones of the group
                        // rather than the digits, while the grid still shows the digits.
                        if (nItemRelayDevice != null)
                            nItemRelayDevice.CheckZone[i] = byArray[11] == 0 ? 1 : Convert.ToInt32(strResult[7 - i].ToString());    //--Номер датчика для "Внимание" в зоне
                    }
                    else if (Type == TypeDeviceGM.GMV2Grand)   //--Грант
                    {
                        // For the Грант, a zero byte stores 0 in all eight zones of the group.
                        if (nItemRelayDevice != null)
                            nItemRelayDevice.CheckZone[i] = byArray[11] == 0 ? 0 : Convert.ToInt32(strResult[7 - i].ToString());    //--Номер датчика для "Внимание" в зоне
                    }
                }
                // Only the ДИП-34А and the Грант have zones 8 to 31, read from bytes 12, 13 and 14
                // with the same reversed-digit mapping (character 15 - i, 23 - i, 31 - i) and the
                // same zero-byte rule per model.
                if (Type == TypeDeviceGM.GMV2Grand || Type == TypeDeviceGM.GMV2Mag)   //--Грант
                {
                    strResult = showings(byArray[12]);       //--Вторые 8 датчиков
                    for (i = 8; i < 16; i++)
                    {
                        dataGridView.Rows[index + i].Cells[nIndex].Value = Convert.ToBoolean(Convert.ToInt32(strResult[15 - i].ToString()));   //--Номер датчика для "Внимание" в зоне
                        
                        if (Type == TypeDeviceGM.GMV2Mag)   //--ДИП-34А
                        {
                            if (nItemRelayDevice != null)
                                nItemRelayDevice.CheckZone[i] = byArray[12] == 0 ? 1 : Convert.ToInt32(strResult[15 - i].ToString());   //--Номер датчика для "Внимание" в зоне
                        }
                        else if (Type == TypeDeviceGM.GMV2Grand)   //--Грант
                        {
                            if (nItemRelayDevice != null)
                                nItemRelayDevice.CheckZone[i] = byArray[12] == 0 ? 0 : Convert.ToInt32(strResult[15 - i].ToString());   //--Номер датчика для "Внимание" в зоне
                        }
                    }
                    strResult = showings(byArray[13]);       //--Третьи 8 датчиков
                    for (i = 16; i < 24; i++)
                    {
                        dataGridView.Rows[index + i].Cells[nIndex].Value = Convert.ToBoolean(Convert.ToInt32(strResult[23 - i].ToString()));   //--Номер датчика для "Внимание" в зоне
                        
                        if (Type == TypeDeviceGM.GMV2Mag)   //--ДИП-34А
                        {
                            if (nItemRelayDevice != null)
                                nItemRelayDevice.CheckZone[i] = byArray[13] == 0 ? 1 : Convert.ToInt32(strResult[23 - i].ToString());   //--Номер датчика для "Внимание" в зоне
                        }
                        else if (Type == TypeDeviceGM.GMV2Grand)   //--Грант
                        {
                            if (nItemRelayDevice != null)
                                nItemRelayDevice.CheckZone[i] = byArray[13] == 0 ? 0 : Convert.ToInt32(strResult[23 - i].ToString());   //--Номер датчика для "Внимание" в зоне
                        }
                    }
                    strResult = showings(byArray[14]);       //--Четвертые 8 датчиков
                    // Counts the grid rows from the zone base downward, so the last group writes
                    // only zones that have a row; for example, with base 12 and 40 rows, zones 24
                    // to 27 are written and 28 to 31 are skipped.
                    int RowCount = dataGridView.RowCount - index;
                    for (i = 24; i < 32; i++)
                    {
                        // Zones without a row are skipped for the entry as well, so its CheckZone
                        // values for those zones keep whatever they held before.
                        if (RowCount > i)
                        {
                            dataGridView.Rows[index + i].Cells[nIndex].Value = Convert.ToBoolean(Convert.ToInt32(strResult[31 - i].ToString()));   //--Номер датчика для "Внимание" в зоне

                            if (Type == TypeDeviceGM.GMV2Mag)   //--ДИП-34А
                            {
                                if (nItemRelayDevice != null)
                                    nItemRelayDevice.CheckZone[i] = byArray[14] == 0 ? 1 : Convert.ToInt32(strResult[31 - i].ToString());   //--Номер датчика для "Внимание" в зоне
                            }
                            else if (Type == TypeDeviceGM.GMV2Grand)   //--Грант
                            {
                                if (nItemRelayDevice != null)
                                    nItemRelayDevice.CheckZone[i] = byArray[14] == 0 ? 0 : Convert.ToInt32(strResult[31 - i].ToString());   //--Номер датчика для "Внимание" в зоне
                            }
                        }
                    }
                }

                //--Следующий датчик
                if (Type == TypeDeviceGM.GMV2_PU || Type == TypeDeviceGM.GMV2Mag || Type == TypeDeviceGM.GMV2Grand)   //--ПУ-2 "БАРЬЕР"  --ДИП-34А  --Грант
                {
                    // Moves the cursor to the next relay entry so the next column's reply fills
                    // the following ParameterRelay. The increment happens even when no entry was
                    // found; the cursor walk at the top of the next call moves on to the next
                    // device.
                    ++State.nSaveOldStateIndexSensor125;
                }
            }
            catch (Exception ex)
            {
                // Logs the failure instead of rethrowing it, so one bad reply does not stop the
                // caller from processing later replies.
                CError.WriteErrorFile(ex, true);
            }
        }
    }
}
