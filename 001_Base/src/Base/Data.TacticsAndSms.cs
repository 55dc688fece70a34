/*
 * Decodes configuration packets read from a controller into WinForms DataGridView tables: SH key
 * tactics, SH tactics with their sounder setting, phone numbers and SMS parameters. Most methods
 * take a column from byte 6 of the raw array minus a per-kind constant, then write booleans,
 * numbers or names into fixed rows of that column. Along the way they record types through
 * SetTypeKey, SetTypeSH and SetTypeBeep. The key-tactic method keeps a device/key cursor in State
 * across calls, so its packets must arrive in column order starting at column 0. SMS parameters
 * need a Telefon already in row 0 of their column, so SetNumberTelefon must run first for that
 * column. The work is wrapped in try blocks that log exceptions through CError.WriteErrorFile
 * instead of passing them up.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Collections.Generic;

using BaseWinForm;

namespace Base
{
	internal partial class Data
	{
		#region Конфигурация

		#region Тактика

		#region SH

		/// <summary>
		/// Установить правильные значения тактики ШС
		/// </summary>
		/// <param name="byArray">Массив с тактикой</param>
		/// <param name="dataGridView">Таблица для отображения данных</param>
        private void SetTactisKeyInDataGrid(byte[] byArray, DataGridView dataGridView, TypeDeviceGM Type = TypeDeviceGM.GMV2Grand)
		{
			// Decodes one key-tactic packet into column Index of the grid. When a matching
			// ParameterKey is found, the same values are copied into that key. Byte 6 minus 42
			// gives the column (byte 6 = 45 fills column 3), byte 7 the tactic code, byte 10 the
			// upper-level flag and bytes 11 to 14 the zone bits. The key is found by a cursor over
			// devices and their keys held in State: column 0 resets it, and each later call takes
			// the next key.
			try
			{
                CInfoAboutKey _InfoKey = null;
                ParameterKey Key = null;
                // Column of this packet; it also decides below whether the cursor is reset (0) or
                // continued.
                int Index = byArray[6] - 42;

                // The three branches differ only in start device and device limit: PU starts at
                // device 1 with limit 20, Mag and Grand at device 0 with limits 62 and 32. Any
                // other Type leaves Key null, so only the grid is filled.
                if (Type == TypeDeviceGM.GMV2_PU)
                {
                    if (Index == 0)
                    {
                        // Column 0 restarts the walk; for PU, device numbering begins at 1 while
                        // the sensor index begins at 0.
                        State.nSaveOldStateIndexDevice125 = 1;
                        State.nSaveOldStateIndexSensor125 = 0;
                        _InfoKey = GetTypeKeyForDevice(State.nSaveOldStateIndexDevice125);
                    }
                    else
                    {
                        // Later columns continue from the device left by the previous call. At or
                        // past the limit there is no key to fill.
                        if (State.nSaveOldStateIndexDevice125 < 20)
                            _InfoKey = GetTypeKeyForDevice(State.nSaveOldStateIndexDevice125);
                        else
                            _InfoKey = null;

                        // If the current device yields null, the cursor is not moved and Key ends
                        // up null.
                        if (_InfoKey != null)
                        {
                            // The sensor index was incremented at the end of the previous call;
                            // once it passes the last key of the current device, the walk moves
                            // on. Example: a device with two keys and sensor index 2 gives 1 < 2,
                            // so the next device is taken.
                            if (_InfoKey.Count() - 1 < State.nSaveOldStateIndexSensor125)
                            {
                                bool b;
                                // Each pass moves to the next device with sensor index 0 and
                                // repeats only while that device has no keys. Reaching the limit
                                // ends the loop with _InfoKey null.
                                do
                                {
                                    b = false;
                                    State.nSaveOldStateIndexDevice125++;
                                    State.nSaveOldStateIndexSensor125 = 0;
                                    if (State.nSaveOldStateIndexDevice125 < 20)
                                    {
                                        _InfoKey = GetTypeKeyForDevice(State.nSaveOldStateIndexDevice125);
                                        if (_InfoKey == null || _InfoKey.Count() == 0)
                                            b = true;
                                    }
                                    else
                                    {
                                        _InfoKey = null;
                                        b = false;
                                    }
                                } while (b);
                            }
                        }
                    }

                    // Key is the ParameterKey the packet's values are copied into; null means only
                    // the grid is updated.
                    if (_InfoKey != null && _InfoKey.Count() > 0)
                        Key = _InfoKey.Get(State.nSaveOldStateIndexSensor125);
                    else
                        Key = null;
                }
                else if (Type == TypeDeviceGM.GMV2Mag)
                {
                    // Same cursor logic as the PU branch, but numbering starts at device 0 and the
                    // walk stops at 62.
                    if (Index == 0)
                    {
                        State.nSaveOldStateIndexDevice125 = 0;
                        State.nSaveOldStateIndexSensor125 = 0;
                        _InfoKey = GetTypeKeyForDevice(State.nSaveOldStateIndexDevice125);
                    }
                    else
                    {
                        if (State.nSaveOldStateIndexDevice125 < 62)
                            _InfoKey = GetTypeKeyForDevice(State.nSaveOldStateIndexDevice125);
                        else
                            _InfoKey = null;

                        if (_InfoKey != null)
                        {
                            if (_InfoKey.Count() - 1 < State.nSaveOldStateIndexSensor125)
                            {
                                bool b;
                                do
                                {
                                    b = false;
                                    State.nSaveOldStateIndexDevice125++;
                                    State.nSaveOldStateIndexSensor125 = 0;
                                    if (State.nSaveOldStateIndexDevice125 < 62)
                                    {
                                        _InfoKey = GetTypeKeyForDevice(State.nSaveOldStateIndexDevice125);
                                        if (_InfoKey == null || _InfoKey.Count() == 0)
                                            b = true;
                                    }
                                    else
                                    {
                                        _InfoKey = null;
                                        b = false;
                                    }
                                } while (b);
                            }
                        }
                    }

                    if (_InfoKey != null && _InfoKey.Count() > 0)
                        Key = _InfoKey.Get(State.nSaveOldStateIndexSensor125);
                    else
                        Key = null;
                }
                else if (Type == TypeDeviceGM.GMV2Grand)
                {
                    // Same cursor logic, starting at device 0 with limit 32; this branch is also
                    // taken for the default Type.
                    if (Index == 0)
                    {
                        State.nSaveOldStateIndexDevice125 = 0;
                        State.nSaveOldStateIndexSensor125 = 0;
                        _InfoKey = GetTypeKeyForDevice(State.nSaveOldStateIndexDevice125);
                    }
                    else
                    {
                        if (State.nSaveOldStateIndexDevice125 < 32)
                            _InfoKey = GetTypeKeyForDevice(State.nSaveOldStateIndexDevice125);
                        else
                            _InfoKey = null;

                        if (_InfoKey != null)
                        {
                            if (_InfoKey.Count() - 1 < State.nSaveOldStateIndexSensor125)
                            {
                                bool b;
                                do
                                {
                                    b = false;
                                    State.nSaveOldStateIndexDevice125++;
                                    State.nSaveOldStateIndexSensor125 = 0;
                                    if (State.nSaveOldStateIndexDevice125 < 32)
                                    {
                                        _InfoKey = GetTypeKeyForDevice(State.nSaveOldStateIndexDevice125);
                                        if (_InfoKey == null || _InfoKey.Count() == 0)
                                            b = true;
                                    }
                                    else
                                    {
                                        _InfoKey = null;
                                        b = false;
                                    }
                                } while (b);
                            }
                        }
                    }

                    if (_InfoKey != null && _InfoKey.Count() > 0)
                        Key = _InfoKey.Get(State.nSaveOldStateIndexSensor125);
                    else
                        Key = null;
                }

                // Clears tactic rows 1 to CountRows of this column, so for a known code only the
                // new tactic's row ends up checked. Grand has 12 such rows, Mag 16, and PU or any
                // other type 15.
                int CountRows = (Type == TypeDeviceGM.GMV2Grand) ? 12 : (Type == TypeDeviceGM.GMV2Mag ? 16 : 15);
                for (int i = 0; i < CountRows; ++i)
                    dataGridView.Rows[i + 1].Cells[Index].Value = false;

                // Each byte-7 block sets the key type via SetTypeKey and ticks that tactic's row.
                // It stores the same row in Key.nIndex so the key object and grid agree. Codes 0
                // and 1 use rows 1 and 2 on every type; codes 10, 11 and above 18 match no block,
                // leaving the tactic rows clear and the Key type unchanged.
                if (byArray[7] == 0)
                {
                    SetTypeKey(Index, TypeKeyDevice.m_Not_used);
                    dataGridView.Rows[1].Cells[Index].Value = true;
                    if (Type == TypeDeviceGM.GMV2Grand || Type == TypeDeviceGM.GMV2_PU || Type == TypeDeviceGM.GMV2Mag)
                    {
                        if (Key != null)
                        {
                            Key.Key = TypeKeyDevice.m_Not_used;
                            Key.nIndex = 1;
                        }
                    }
                }

                if (byArray[7] == 1)
                {
                    SetTypeKey(Index, TypeKeyDevice.m_LightAlarm);
                    dataGridView.Rows[2].Cells[Index].Value = true;
                    if (Type == TypeDeviceGM.GMV2Grand || Type == TypeDeviceGM.GMV2_PU || Type == TypeDeviceGM.GMV2Mag)
                    {
                        if (Key != null)
                        {
                            Key.Key = TypeKeyDevice.m_LightAlarm;
                            Key.nIndex = 2;
                        }
                    }
                }

                if (byArray[7] == 2)
                {
                    SetTypeKey(Index, TypeKeyDevice.m_Siren_5m);
                    // Code 2 goes to row 4 on Mag and row 3 otherwise.
                    dataGridView.Rows[Type == TypeDeviceGM.GMV2Mag ? 4 : 3].Cells[Index].Value = true;
                    if (Type == TypeDeviceGM.GMV2Grand || Type == TypeDeviceGM.GMV2_PU || Type == TypeDeviceGM.GMV2Mag)
                    {
                        if (Key != null)
                        {
                            Key.Key = TypeKeyDevice.m_Siren_5m;
                            Key.nIndex = Type == TypeDeviceGM.GMV2Mag ? 4 : 3;
                        }
                    }
                }

                if (byArray[7] == 3)
                {
                    SetTypeKey(Index, TypeKeyDevice.m_Siren_Const);
                    // Code 3 goes to row 4 on Grand, 2 on PU and 3 on Mag, so the rows for codes 2
                    // and 3 are swapped between Grand and Mag.
                    int i = -1;
                    if (Type == TypeDeviceGM.GMV2Grand)
                        i = 4;
                    else if (Type == TypeDeviceGM.GMV2_PU)
                        i = 2;
                    else if (Type == TypeDeviceGM.GMV2Mag)
                        i = 3;
                    dataGridView.Rows[i].Cells[Index].Value = true;
                    if (Type == TypeDeviceGM.GMV2Grand || Type == TypeDeviceGM.GMV2_PU || Type == TypeDeviceGM.GMV2Mag)
                    {
                        if (Key != null)
                        {
                            Key.Key = TypeKeyDevice.m_Siren_Const;
                            Key.nIndex = i;
                        }
                    }
                }

                if (byArray[7] == 4)
                {
                    SetTypeKey(Index, TypeKeyDevice.m_Exit_var1);
                    // Codes 4 and 5 use rows 5 and 6 on Grand and Mag, but rows 13 and 14 on PU.
                    int i = -1;
                    if (Type == TypeDeviceGM.GMV2Grand || Type == TypeDeviceGM.GMV2Mag)
                        i = 5;
                    else if (Type == TypeDeviceGM.GMV2_PU)
                        i = 13;
                    dataGridView.Rows[i].Cells[Index].Value = true;
                    if (Type == TypeDeviceGM.GMV2Grand || Type == TypeDeviceGM.GMV2_PU || Type == TypeDeviceGM.GMV2Mag)
                    {
                        if (Key != null)
                        {
                            Key.Key = TypeKeyDevice.m_Exit_var1;
                            Key.nIndex = i;
                        }
                    }
                }
                if (byArray[7] == 5)
                {
                    SetTypeKey(Index, TypeKeyDevice.m_Exit_var2);
                    int i = -1;
                    if (Type == TypeDeviceGM.GMV2Grand || Type == TypeDeviceGM.GMV2Mag)
                        i = 6;
                    else if (Type == TypeDeviceGM.GMV2_PU)
                        i = 14;
                    dataGridView.Rows[i].Cells[Index].Value = true;
                    if (Type == TypeDeviceGM.GMV2Grand || Type == TypeDeviceGM.GMV2_PU || Type == TypeDeviceGM.GMV2Mag)
                    {
                        if (Key != null)
                        {
                            Key.Key = TypeKeyDevice.m_Exit_var2;
                            Key.nIndex = i;
                        }
                    }
                }

                if (byArray[7] == 6)
                {
                    SetTypeKey(Index, TypeKeyDevice.m_Voice_Messaging);
                    // Codes 6 and 7 use rows 7 and 8 on Grand and Mag, and rows 4 and 5 on PU.
                    int i = -1;
                    if (Type == TypeDeviceGM.GMV2Grand || Type == TypeDeviceGM.GMV2Mag)
                        i = 7;
                    else if (Type == TypeDeviceGM.GMV2_PU)
                        i = 4;
                    dataGridView.Rows[i].Cells[Index].Value = true;
                    if (Type == TypeDeviceGM.GMV2Grand || Type == TypeDeviceGM.GMV2_PU || Type == TypeDeviceGM.GMV2Mag)
                    {
                        if (Key != null)
                        {
                            Key.Key = TypeKeyDevice.m_Voice_Messaging;
                            Key.nIndex = i;
                        }
                    }
                }
                if (byArray[7] == 7)
                {
                    SetTypeKey(Index, TypeKeyDevice.m_Voice_Messaging_5m);
                    int i = -1;
                    if (Type == TypeDeviceGM.GMV2Grand || Type == TypeDeviceGM.GMV2Mag)
                        i = 8;
                    else if (Type == TypeDeviceGM.GMV2_PU)
                        i = 5;
                    dataGridView.Rows[i].Cells[Index].Value = true;
                    if (Type == TypeDeviceGM.GMV2Grand || Type == TypeDeviceGM.GMV2_PU || Type == TypeDeviceGM.GMV2Mag)
                    {
                        if (Key != null)
                        {
                            Key.Key = TypeKeyDevice.m_Voice_Messaging_5m;
                            Key.nIndex = i;
                        }
                    }
                }
                if (byArray[7] == 8)
                {
                    SetTypeKey(Index, TypeKeyDevice.m_Fire);
                    // Code 8 goes to row 11 on Mag, 7 on PU and 10 on Grand.
                    int i = -1;
                    if (Type == TypeDeviceGM.GMV2Mag)
                        i = 11;
                    else if (Type == TypeDeviceGM.GMV2_PU)
                        i = 7;
                    else if (Type == TypeDeviceGM.GMV2Grand)
                        i = 10;
                    dataGridView.Rows[i].Cells[Index].Value = true;
                    if (Type == TypeDeviceGM.GMV2Grand || Type == TypeDeviceGM.GMV2_PU || Type == TypeDeviceGM.GMV2Mag)
                    {
                        if (Key != null)
                        {
                            Key.Key = TypeKeyDevice.m_Fire;
                            Key.nIndex = i;
                        }
                    }
                }
                // Code 12 maps to row 9 for Grand and Mag, and only those two types copy it into
                // the Key; each block tests a distinct value, so the blocks' order does not change
                // the result.
                if (byArray[7] == 12)
                {
                    SetTypeKey(Index, TypeKeyDevice.m_Technological);
                    int i = -1;
                    if (Type == TypeDeviceGM.GMV2Grand || Type == TypeDeviceGM.GMV2Mag)
                        i = 9;
                    dataGridView.Rows[i].Cells[Index].Value = true;
                    if (Type == TypeDeviceGM.GMV2Grand || Type == TypeDeviceGM.GMV2Mag)
                    {
                        if (Key != null)
                        {
                            Key.Key = TypeKeyDevice.m_Technological;
                            Key.nIndex = i;
                        }
                    }
                }
                if (byArray[7] == 9)
                {
                    SetTypeKey(Index, TypeKeyDevice.m_Fault);
                    // Code 9 takes the last tactic row of each type (12 on Grand, 16 on Mag, 15 on
                    // PU), matching CountRows above.
                    int i = -1;
                    if (Type == TypeDeviceGM.GMV2Grand)
                        i = 12;
                    else if (Type == TypeDeviceGM.GMV2Mag)
                        i = 16;
                    else if (Type == TypeDeviceGM.GMV2_PU)
                        i = 15;
                    dataGridView.Rows[i].Cells[Index].Value = true;
                    if (Type == TypeDeviceGM.GMV2Grand || Type == TypeDeviceGM.GMV2_PU || Type == TypeDeviceGM.GMV2Mag)
                    {
                        if (Key != null)
                        {
                            Key.Key = TypeKeyDevice.m_Fault;
                            Key.nIndex = i;
                        }
                    }
                }
                if (byArray[7] == 13)
                {
                    SetTypeKey(Index, TypeKeyDevice.m_Attention);
                    int i = -1;
                    // Code 13 goes to row 10 on Mag, 6 on PU and 11 on Grand.
                    if (Type == TypeDeviceGM.GMV2Mag)
                        i = 10;
                    else if (Type == TypeDeviceGM.GMV2_PU)
                        i = 6;
                    else if (Type == TypeDeviceGM.GMV2Grand)
                        i = 11;
                    dataGridView.Rows[i].Cells[Index].Value = true;
                    if (Type == TypeDeviceGM.GMV2Grand || Type == TypeDeviceGM.GMV2_PU || Type == TypeDeviceGM.GMV2Mag)
                    {
                        if (Key != null)
                        {
                            Key.Key = TypeKeyDevice.m_Attention;
                            Key.nIndex = i;
                        }
                    }
                }
                if (byArray[7] == 14)
                {
                    // Codes 14 to 17 are laid out for Mag (rows 12 to 15) and PU (rows 8 to 11),
                    // and only those two types update the Key.
                    SetTypeKey(Index, TypeKeyDevice.m_Start);
                    int i = -1;
                    if (Type == TypeDeviceGM.GMV2Mag)
                        i = 12;
                    else if (Type == TypeDeviceGM.GMV2_PU)
                        i = 8;
                    dataGridView.Rows[i].Cells[Index].Value = true;
                    if (Type == TypeDeviceGM.GMV2_PU || Type == TypeDeviceGM.GMV2Mag)
                    {
                        if (Key != null)
                        {
                            Key.Key = TypeKeyDevice.m_Start;
                            Key.nIndex = i;
                        }
                    }
                }
                if (byArray[7] == 15)
                {
                    SetTypeKey(Index, TypeKeyDevice.m_Starting);
                    int i = -1;
                    if (Type == TypeDeviceGM.GMV2Mag)
                        i = 13;
                    else if (Type == TypeDeviceGM.GMV2_PU)
                        i = 9;
                    dataGridView.Rows[i].Cells[Index].Value = true;
                    if (Type == TypeDeviceGM.GMV2_PU || Type == TypeDeviceGM.GMV2Mag)
                    {
                        if (Key != null)
                        {
                            Key.Key = TypeKeyDevice.m_Starting;
                            Key.nIndex = i;
                        }
                    }
                }
                if (byArray[7] == 16)
                {
                    SetTypeKey(Index, TypeKeyDevice.m_AutomationOff);
                    int i = -1;
                    if (Type == TypeDeviceGM.GMV2Mag)
                        i = 14;
                    else if (Type == TypeDeviceGM.GMV2_PU)
                        i = 10;
                    dataGridView.Rows[i].Cells[Index].Value = true;
                    if (Type == TypeDeviceGM.GMV2_PU || Type == TypeDeviceGM.GMV2Mag)
                    {
                        if (Key != null)
                        {
                            Key.Key = TypeKeyDevice.m_AutomationOff;
                            Key.nIndex = i;
                        }
                    }
                }
                if (byArray[7] == 17)
                {
                    SetTypeKey(Index, TypeKeyDevice.m_GoAway);
                    int i = -1;
                    if (Type == TypeDeviceGM.GMV2Mag)
                        i = 15;
                    else if (Type == TypeDeviceGM.GMV2_PU)
                        i = 11;
                    dataGridView.Rows[i].Cells[Index].Value = true;
                    if (Type == TypeDeviceGM.GMV2_PU || Type == TypeDeviceGM.GMV2Mag)
                    {
                        if (Key != null)
                        {
                            Key.Key = TypeKeyDevice.m_GoAway;
                            Key.nIndex = i;
                        }
                    }
                }
                // Code 18 always ticks row 12 but is copied into the Key only for PU.
                if (byArray[7] == 18)
                {
                    SetTypeKey(Index, TypeKeyDevice.m_NoCome);
                    dataGridView.Rows[12].Cells[Index].Value = true;
                    if (Type == TypeDeviceGM.GMV2_PU)
                    {
                        if (Key != null)
                        {
                            Key.Key = TypeKeyDevice.m_NoCome;
                            Key.nIndex = 12;
                        }
                    }
                }

                // Byte 10 is a flag: non-zero ticks the row just before the zone block (offset
                // minus 1). Mag has no such row, and any type other than PU or Mag uses the GM
                // offset.
                if (Type == TypeDeviceGM.GMV2_PU)
                    dataGridView.Rows[State.usOffsetForShKeyPU - 1].Cells[Index].Value = (byArray[10] == 0) ? false : true;
                else if (Type != TypeDeviceGM.GMV2Mag)
                    dataGridView.Rows[State.usOffsetForShKeyGM - 1].Cells[Index].Value = (byArray[10] == 0) ? false : true;

                // Only Grand and PU keys carry the upper-level flag.
                if (Type == TypeDeviceGM.GMV2Grand || Type == TypeDeviceGM.GMV2_PU)
                {
                    if (Key != null)
                        Key.bUpLevel = (byArray[10] == 0) ? false : true;
                }

                // First zone row; 12 remains only for a Type that matches none of the three offset
                // assignments.
                int nIndex = 12;
                if (Type == TypeDeviceGM.GMV2_PU)
                    nIndex = State.usOffsetForShKeyPU;
                if (Type == TypeDeviceGM.GMV2Mag)
                    nIndex = State.usOffsetForShKeyMAG;
                if (Type == TypeDeviceGM.GMV2Grand)
                    nIndex = State.usOffsetForShKeyGM;

                //зоны
                string strTemp = showings(byArray[11]);
                // Byte 11 holds zones 0 to 7; index 7 - i takes zone i from the i-th character
                // from the end, so 5 as 00000101 ticks zones 0 and 2. When the byte is 0, the grid
                // shows all eight unchecked, but the Key gets 1 for every zone on PU and Mag and 0
                // on Grand.
                for (int i = 0; i < 8; i++)
                {
                    dataGridView.Rows[nIndex + i].Cells[Index].Value = Convert.ToBoolean(Convert.ToInt32(strTemp[7 - i].ToString()));
                    if (Key != null)
                    {
                        if (Type == TypeDeviceGM.GMV2_PU || Type == TypeDeviceGM.GMV2Mag)
                            Key.CheckZone[i] = byArray[11] == 0 ? 1 : Convert.ToInt32(strTemp[7 - i].ToString());
                        else if (Type == TypeDeviceGM.GMV2Grand)
                            Key.CheckZone[i] = byArray[11] == 0 ? 0 : Convert.ToInt32(strTemp[7 - i].ToString());
                    }
                }

                // PU stops at eight zones. Grand and Mag read bytes 12 to 14 for zones 8 to 31,
                // applying the same per-byte zero rule to CheckZone.
                if (Type == TypeDeviceGM.GMV2Grand || Type == TypeDeviceGM.GMV2Mag)
                {
                    strTemp = showings(byArray[12]);
                    for (int i = 8; i < 16; i++)
                    {
                        dataGridView.Rows[nIndex + i].Cells[Index].Value = Convert.ToBoolean(Convert.ToInt32(strTemp[15 - i].ToString()));
                        if (Key != null)
                        {
                            if (Type == TypeDeviceGM.GMV2Mag)
                                Key.CheckZone[i] = byArray[12] == 0 ? 1 : Convert.ToInt32(strTemp[15 - i].ToString());
                            else if (Type == TypeDeviceGM.GMV2Grand)
                                Key.CheckZone[i] = byArray[12] == 0 ? 0 : Convert.ToInt32(strTemp[15 - i].ToString());
                        }
                    }
                    strTemp = showings(byArray[13]);
                    for (int i = 16; i < 24; i++)
                    {
                        dataGridView.Rows[nIndex + i].Cells[Index].Value = Convert.ToBoolean(Convert.ToInt32(strTemp[23 - i].ToString()));
                        if (Key != null)
                        {
                            if (Type == TypeDeviceGM.GMV2Mag)
                                Key.CheckZone[i] = byArray[13] == 0 ? 1 : Convert.ToInt32(strTemp[23 - i].ToString());
                            else if (Type == TypeDeviceGM.GMV2Grand)
                                Key.CheckZone[i] = byArray[13] == 0 ? 0 : Convert.ToInt32(strTemp[23 - i].ToString());
                        }
                    }
                    strTemp = showings(byArray[14]);

                    // The last byte is written only for zones that have a row, so a grid with
                    // fewer than 32 zone rows after nIndex skips the rest instead of indexing past
                    // its end.
                    int nCountRows = dataGridView.RowCount - nIndex;
                    for (int i = 24; i < 32; i++)
                    {
                        if (nCountRows > i)
                        {
                            dataGridView.Rows[nIndex + i].Cells[Index].Value = Convert.ToBoolean(Convert.ToInt32(strTemp[31 - i].ToString()));
                            if (Key != null)
                            {
                                if (Type == TypeDeviceGM.GMV2Mag)
                                    Key.CheckZone[i] = byArray[14] == 0 ? 1 : Convert.ToInt32(strTemp[31 - i].ToString());
                                else if (Type == TypeDeviceGM.GMV2Grand)
                                    Key.CheckZone[i] = byArray[14] == 0 ? 0 : Convert.ToInt32(strTemp[31 - i].ToString());
                            }
                        }
                    }
                }

                // Moves to the next key of the current device for the next call, even when no Key
                // was found. The device changes at the start of that call if this was its last
                // key.
                if (Type == TypeDeviceGM.GMV2Grand || Type == TypeDeviceGM.GMV2_PU || Type == TypeDeviceGM.GMV2Mag)
                    State.nSaveOldStateIndexSensor125++;
            }
			catch (Exception e)
			{
				// On an exception, such as a row index outside the grid, the grid stays partly
				// filled and the cursor is not advanced.
				CError.WriteErrorFile(e, true);
			}
		}

		#endregion

		#region SH_Beep

		/// <summary>
		/// Установить правильные значения тактики ШС
		/// </summary>
		/// <param name="byArray">Массив с тактикой</param>
		/// <param name="dataGridView">Таблица для отображения данных</param>
		private void SetTactisInDataGrid(byte[] byArray, DataGridView dataGridView, List<DataGridView> ListDataGrid = null)
		{
			// Fills the column given directly by byte 6 from one SH tactic packet. Byte 7, through
			// CorectIndex and DescriptionDevice.NameTactik, picks the tactic row and header color;
			// byte 9 holds option bits, bytes 10 to 12 numbers and byte 14 the sounder setting.
			// Rows 1 to 4 are cleared first so only one tactic row stays checked.
			try
			{
				//отчестка таблицы
				for (int i = 1; i < 5; ++i)
					dataGridView.Rows[i].Cells[byArray[6]].Value = false;

				//вид тактик
				if (DescriptionDevice.NameTactik[CorectIndex(byArray[7])] != "Пожарный" &&
					DescriptionDevice.NameTactik[CorectIndex(byArray[7])] != "Технологический" &&
					DescriptionDevice.NameTactik[CorectIndex(byArray[7])] != "Не используется")
				{
					// Any tactic name other than the three literals counts as protective: row 1,
					// color 0, and SetTypeSH records m_Protective.
					dataGridView.Rows[1].Cells[byArray[6]].Value = true;
					dataGridView.Rows[0].Cells[byArray[6]].Style.BackColor = GetColorSH(0);
					SetTypeSH(byArray[6], TypeShDevice.m_Protective);
					string strTemp = showings(byArray[9]);
					// Bits 0 to 7 of byte 9 go to rows 5 to 12; the loop takes character 8 - i, so
					// i = 1 reads the last character into row 5.
					for (int i = 1; i < 9; ++i)
						dataGridView.Rows[4 + i].Cells[byArray[6]].Value = Convert.ToBoolean(Convert.ToInt32(strTemp[8 - i].ToString()));
					// Bytes 10, 11 and 12 go to rows 19, 20 and 21; byte 12 is stored times ten,
					// so 3 shows as 30.
					for (int i = 10; i < 13; ++i)
					{
						if (i == 12)
							dataGridView.Rows[i + 9].Cells[byArray[6]].Value = byArray[i] * 10;
						else
							dataGridView.Rows[i + 9].Cells[byArray[6]].Value = byArray[i];
					}
				}
				else if(DescriptionDevice.NameTactik[CorectIndex(byArray[7])] == "Пожарный")
				{
					dataGridView.Rows[2].Cells[byArray[6]].Value = true;
					dataGridView.Rows[0].Cells[byArray[6]].Style.BackColor = GetColorSH(1);
					SetTypeSH(byArray[6], TypeShDevice.m_Firefighter);
					string strTemp = showings(byArray[9]);
					// Only two characters of byte 9 are used here: the second goes to row 11 and
					// the last to row 13.
					dataGridView.Rows[11].Cells[byArray[6]].Value = Convert.ToBoolean(Convert.ToInt32(strTemp[1].ToString()));
					dataGridView.Rows[13].Cells[byArray[6]].Value = Convert.ToBoolean(Convert.ToInt32(strTemp[7].ToString()));
				}
				else if (DescriptionDevice.NameTactik[CorectIndex(byArray[7])] == "Технологический")
				{
					dataGridView.Rows[3].Cells[byArray[6]].Value = true;
					dataGridView.Rows[0].Cells[byArray[6]].Style.BackColor = GetColorSH(2);
					SetTypeSH(byArray[6], TypeShDevice.m_Technological);
					string strTemp = showings(byArray[9]);
					// Only the last character of byte 9 is shown, in row 14.
					dataGridView.Rows[14].Cells[byArray[6]].Value = Convert.ToBoolean(Convert.ToInt32(strTemp[7].ToString()));
				}
				else//"Не используется"
				{
					// Row 4 and color 3 mark an unused SH; no option bytes are read.
					SetTypeSH(byArray[6], TypeShDevice.m_Not_used);
					dataGridView.Rows[0].Cells[byArray[6]].Style.BackColor = GetColorSH(3);
					dataGridView.Rows[4].Cells[byArray[6]].Value = true;
				}

				//оповещатели
				for (int i = 16; i < 19; ++i)
					dataGridView.Rows[i].Cells[byArray[6]].Value = false;

				// Byte 14 indexes DescriptionDevice.NameOutBeep. After rows 16 to 18 are cleared,
				// exactly one of them is ticked and SetTypeBeep records m_In, m_No or m_Yes. A
				// name matching neither literal falls through to m_Yes and row 18.
				if (DescriptionDevice.NameOutBeep[byArray[14]] == "ВНУТ")
				{
					SetTypeBeep(byArray[6], TypeBreakBeep.m_In);
					dataGridView.Rows[16].Cells[byArray[6]].Value = true;
				}
				else if (DescriptionDevice.NameOutBeep[byArray[14]] == "НЕТ")
				{
					SetTypeBeep(byArray[6], TypeBreakBeep.m_No);
					dataGridView.Rows[17].Cells[byArray[6]].Value = true;
				}
				else
				{
					SetTypeBeep(byArray[6], TypeBreakBeep.m_Yes);
					dataGridView.Rows[18].Cells[byArray[6]].Value = true;
				}
			}
			catch (Exception e)
			{
				// Rows written before the failure keep their new values.
				CError.WriteErrorFile(e, true);
			}
		}

		#endregion

		#region АТС_SMS

		/// <summary>
		/// Полученние номера телефона
		/// </summary>
		/// <param name="byArray">Блуб данных полученных от контроллера</param>
		/// <param name="dataGridView">Таблица куда необходимо установить данные</param>
        private void SetNumberTelefon(byte[] byArray, DataGridView dataGridView, TypeDeviceGM Type = TypeDeviceGM.GMV2Grand)
		{
			// GetNumberTelefon returns null when all eleven phone bytes are blank; in that case
			// the cell keeps its current value.
			string strBufer = GetNumberTelefon(byArray, Type);
            if (string.IsNullOrEmpty(strBufer)) return;
			strBufer = strBufer.Trim();
			// Column is byte 6 minus 200, so byte 6 = 203 writes column 3.
			int nCol = byArray[6] - 200;

			try
			{
				// Reuses the grid's editing control when it is a TelefontEdit, otherwise creates a
				// fresh one. The number is passed through SetupControls, and the text from
				// GetUpdateText is what gets stored.
				TelefonEditControl.TelefontEdit telefonEdit = dataGridView.EditingControl as TelefonEditControl.TelefontEdit;
				if (telefonEdit == null)
					telefonEdit = new TelefonEditControl.TelefontEdit();

				// An existing Telefon in row 0 is reused with its Number replaced; otherwise a new
				// one is built from the string. SetParameterSMSInDataGrid later requires this
				// object in the cell.
				TelefonEditControl.Telefon Tel = dataGridView.Rows[0].Cells[nCol].Value as TelefonEditControl.Telefon;
                if (Tel == null)
                    Tel = new TelefonEditControl.Telefon(strBufer);
                else
                    Tel.Number = strBufer;

                telefonEdit.SetupControls(Tel);
				Tel.Number = telefonEdit.GetUpdateText();
				// Writing the object back and calling UpdateCellValue makes the grid redraw the
				// cell even when the reference did not change.
				dataGridView.Rows[0].Cells[nCol].Value = Tel;
                dataGridView.UpdateCellValue(nCol, 0);
			}
			catch (Exception e)
			{
				CError.WriteErrorFile(e, true);
			}
		}

		/// <summary>
		/// Получить номер телефона из данных устройства
		/// </summary>
		/// <param name="mass">Данные полученные от контроллера</param>
		/// <returns>Строка с номером телефона или NULL</returns>
		private string GetNumberTelefon(byte[] mass, TypeDeviceGM Type)
		{
			// Reads eleven bytes as characters, starting at byte 9 for Grand and byte 7 for other
			// types. Each '/' or '\0' becomes a space and is counted, so eight digits followed by
			// three '\0' give the digits plus three spaces, which the caller trims.
			string strBufer = null;
			string strTemp = null;
			int nCount = 0;

            int offset = 7;
            if (Type == TypeDeviceGM.GMV2Grand)
                offset = 9;

			try
			{
				for (int i = 0; i < 11; ++i)
				{
                    strTemp = Convert.ToChar(mass[offset + i]).ToString();
					if (strTemp == "/" || strTemp == "\0")
					{
						nCount++;
						strBufer += " ";
					}
					else strBufer += strTemp;
				}
			}
			catch (Exception e)
			{
				// An array too short for eleven bytes ends the loop here; the characters read so
				// far are returned, or null if none were read.
				CError.WriteErrorFile(e, true);
			}
			// Eleven blanks mean no number, returned as null.
			if (nCount == 11) return null;
			return strBufer;
		}

		#endregion

		#region SMS

		/// <summary>
		/// Установить парамерты СМС
		/// </summary>
		/// <param name="byArray">Данные полученные от прибора</param>
		/// <param name="DataGrid">Таблица с данными</param>
        private void SetParameterSMSInDataGrid(byte[] byArray, DataGridView DataGrid = null, List<int> infoCountData = null, TypeDeviceGM Typ = TypeDeviceGM.GMV2Grand)
		{
			// Decodes one SMS parameter packet into the column byte 6 minus 208 (216 gives column
			// 8). It returns unchanged unless row 0 of that column already holds a Telefon, so the
			// number must be set first. With the default null DataGrid, the first access throws
			// and the exception is only logged.
			try
			{
				int nCol = byArray[6] - 208;
                TelefonEditControl.Telefon Tel = DataGrid.Rows[0].Cells[nCol].Value as TelefonEditControl.Telefon;
                if (Tel == null) return;

                // Bits 0 to 5 of byte 7 go to rows 35 to 40; i = 1 reads the last character into
                // row 35.
                string strBufer = showings(byArray[7]);
                for (int i = 1; i < 7; ++i)
					DataGrid.Rows[34 + i].Cells[nCol].Value = Convert.ToBoolean(Convert.ToInt32(strBufer[7 - i].ToString()));

				// Byte 8 is split into four two-bit fields from the left. Characters 6-7, 4-5 and
				// 2-3 fill rows 1, 2 and 3, and the leftmost pair is not used.
				strBufer = showings(byArray[8]);
				for (int i = 3; i > 0; --i)
				{
					string s = strBufer.Substring(i * 2, 2);
					// Field values map to NameKanalDeviceAutamaticCall indexes as 1 to 1, 2 to 0,
					// 3 to 2, and 0 to the last name. Example: 00011011 puts index 2 in row 1,
					// index 0 in row 2 and index 1 in row 3.
					int index = DescriptionTypDevice.NameKanalDeviceAutamaticCall.Length - 1;
					if (Convert.ToInt32(s, 2) == 1)
						index = 1;
					else if (Convert.ToInt32(s, 2) == 2)
						index = 0;
					else if (Convert.ToInt32(s, 2) == 3)
						index = 2;
					DataGrid.Rows[4 - i].Cells[nCol].Value = DescriptionTypDevice.NameKanalDeviceAutamaticCall[index];
				}


				// Fire zones: bytes 11 to 14 hold zones 0 to 31 from row 5 on, each byte's last
				// character being its lowest zone.
				int nROwIndex = 5;
				//Пожарный
				strBufer = showings(byArray[11]);
				for (int i = 0; i < 8; ++i)
					DataGrid.Rows[nROwIndex + i].Cells[nCol].Value = Convert.ToBoolean(Convert.ToInt32(strBufer[7 - i].ToString()));
				strBufer = showings(byArray[12]);
				for (int i = 8; i < 16; ++i)
					DataGrid.Rows[nROwIndex + i].Cells[nCol].Value = Convert.ToBoolean(Convert.ToInt32(strBufer[15 - i].ToString()));
				strBufer = showings(byArray[13]);
				for (int i = 16; i < 24; ++i)
					DataGrid.Rows[nROwIndex + i].Cells[nCol].Value = Convert.ToBoolean(Convert.ToInt32(strBufer[23 - i].ToString()));
				strBufer = showings(byArray[14]);
				// The fixed bound 35 stops the fire zones at row 34, so zones 30 and 31 are not
				// written and rows 35 to 40 keep the byte-7 flags.
				for (int i = 24; i < 32; ++i)
					if (35 > nROwIndex + i)
						DataGrid.Rows[nROwIndex + i].Cells[nCol].Value = Convert.ToBoolean(Convert.ToInt32(strBufer[31 - i].ToString()));

				// Row 4 is ticked when the four fire-zone bytes sum to at least 828 (all 0xFF
				// gives 1020), or for Grand when they reach infoCountData[0]. It is never cleared
				// here, so an earlier true stays.
				int Count = 0;
				for (int i = 0; i < 4; ++i)
					Count += byArray[11 + i];
				if (Count >= 828)
					DataGrid.Rows[4].Cells[nCol].Value = true;
				else if (Typ == TypeDeviceGM.GMV2Grand && infoCountData != null)
				{
					if (Count >= infoCountData[0])
						DataGrid.Rows[4].Cells[nCol].Value = true;
				}

				// Technological zones use bytes 15 to 18 from row 42, bounded by the grid's
				// RowCount instead of a fixed row.
				nROwIndex = 42;
				//Тех
				strBufer = showings(byArray[15]);
				for (int i = 0; i < 8; ++i)
					DataGrid.Rows[nROwIndex + i].Cells[nCol].Value = Convert.ToBoolean(Convert.ToInt32(strBufer[7 - i].ToString()));
				strBufer = showings(byArray[16]);
				for (int i = 8; i < 16; ++i)
					DataGrid.Rows[nROwIndex + i].Cells[nCol].Value = Convert.ToBoolean(Convert.ToInt32(strBufer[15 - i].ToString()));
				strBufer = showings(byArray[17]);
				for (int i = 16; i < 24; ++i)
					DataGrid.Rows[nROwIndex + i].Cells[nCol].Value = Convert.ToBoolean(Convert.ToInt32(strBufer[23 - i].ToString()));
				strBufer = showings(byArray[18]);
				for (int i = 24; i < 32; ++i)
					if (DataGrid.RowCount > nROwIndex + i)
						DataGrid.Rows[nROwIndex + i].Cells[nCol].Value = Convert.ToBoolean(Convert.ToInt32(strBufer[31 - i].ToString()));


				// Row 41 follows the same sum rule for the technological bytes.
				Count = 0;
				for (int i = 0; i < 4; ++i)
					Count += byArray[15 + i];
				if (Count >= 828)
					DataGrid.Rows[41].Cells[nCol].Value = true;
				else if (Typ == TypeDeviceGM.GMV2Grand && infoCountData != null)
				{
					if (Count >= infoCountData[0])
						DataGrid.Rows[41].Cells[nCol].Value = true;
				}
			}
			catch (Exception e)
			{
				// Rows written before the failure keep their new values.
				CError.WriteErrorFile(e, true);
			}
		}
		/// <summary>
		/// Writes a number into row 1 and a message text into row 0, both in column 0. Byte 8 is
		/// the high byte and byte 7 the low byte of a binary value, and the value is shown times
		/// ten. The message comes from GetStrMessage.
		/// </summary>
		private void SetExeParameterSMSInDataGrid(byte[] byArray, DataGridView DataGrid = null, TypeDeviceGM Typ = TypeDeviceGM.GMV2Grand)
		{
			try
			{
				string strTemp = null;
				string strBuf = null;
				// Byte 8 is added without padding, since leading zeros of the high part do not
				// change the value; it is skipped when 0.
				if (byArray[8] != 0)
					strTemp += Convert.ToString(byArray[8], 2);
                if (byArray[7] == 0)
                    strTemp += "00000000";//устанавливаем эти 8 бит в 0
                else
                {
                    // Byte 7 is padded to eight binary digits so it stays the low byte: byte 8 = 1
                    // and byte 7 = 44 give "1" + "00101100", that is 300.
                    for (int i = 0; i < 8 - Convert.ToString(byArray[7], 2).Length; ++i)
                        strBuf += "0";
                    if (strBuf == null)
                        strTemp += Convert.ToString(byArray[7], 2);
                    else
                        strTemp += strBuf + Convert.ToString(byArray[7], 2);
                }
				strBuf = null;
				// Both bytes zero short-cut to 0; otherwise, appending "0" to the decimal text
				// multiplies by ten, so 300 becomes 3000.
				if (byArray[8] == 0 && byArray[7] == 0)
					strTemp = "0";
				else
				{
					strBuf = Convert.ToInt32(strTemp, 2).ToString() + "0";
					strTemp = strBuf;
				}
				DataGrid.Rows[1].Cells[0].Value = Convert.ToInt32(strTemp);
				// GetStrMessage receives the whole packet with the eGTS channel and Grand type,
				// and its text goes to row 0.
				DataGrid.Rows[0].Cells[0].Value = GetStrMessage(byArray, TypeKanalGSM.eGTS, TypeDeviceGM.GMV2Grand);
			}
			catch (Exception e)
			{
				// A failure here may leave row 1 already updated while row 0 keeps its old text.
				CError.WriteErrorFile(e, true);
			}
		}

		#endregion

		#endregion

		#endregion
	}
}
