/*
 * Fills and updates WinForms DataGridView controls from byte packets read from a device, and keeps
 * per-index tables of TypeShDevice, TypeRelayDevice, TypeKeyDevice, TypeBreakBeep, TypeBLK and
 * input-line values for the rest of the Data class. Packets are read at fixed offsets: byte 6
 * picks a row or is shown as a number, byte 7 is a state code looked up in DescriptionDevice
 * tables, byte 8 a line number, byte 9 a suffix code, and bytes 10–13 a little-endian count of
 * seconds decoded by HiLowToNumber. SetDataGrid, SetRows and the three AddRow methods check
 * InvokeRequired and re-enter themselves on the UI thread, so a reading thread can call them.
 * Small converters move values between packet bytes and stored state: GetStateBEEPAndBLK and
 * GetGodeBEEPAndBLK unpack and pack two 2-bit states in one byte, and HiLowToNumber and
 * NumberToHiLow convert between bytes and integers.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Management;
using System.Collections.Generic;

namespace Base
{
    partial class Data
    {
        #region Изменение DataGrid
        /// <summary>
        /// Которотко опишу как это работает.
        /// При добавлении новых строк в таблицу DataGrid.
        /// Мы добаляем все строки в конец.
        /// При считывании данных мы функцией SetDataGrid
        /// изменяемя дату каждой строчки,
        /// и присваиваем то значение которое mass[] по счету
        /// так как группа пришла не целиком, а частями.
        /// То нам нужно в массиве infoCountDataSave, 
        /// вовремя найти нужную строчку.
        /// В массиме infoCountDataSave мы записываем что
        /// под каким индексом ключ, шлейф, или реле.
        /// Соответственно, источник изменений DataGrid - будет считывание.
        /// </summary>
        private void SetDeccriptionSMSInDataGrid(byte[] byArray, DataGridView DataGrid = null, TypeDeviceGM Typ = TypeDeviceGM.GMV2Grand)
        {
            // Takes the target row from byte 6 minus 215 and writes the decoded text into its
            // first cell; e.g. byte 6 = 217 goes to row 2. GetStrMessage is called with its
            // default arguments, so the Typ parameter here has no effect and the decode always
            // reads 11 bytes from offset 7. A null grid, a row outside the grid or a packet too
            // short for the decode all end in the catch below.
            try
            {
                int nNumberRow = ((int)byArray[6]) - 215; // Введено смещение 215
                DataGrid.Rows[nNumberRow].Cells[0].Value = GetStrMessage(byArray);
            }
            catch (Exception E)
            {
                // Errors are only logged; the grid keeps what it showed before.
                CError.WriteErrorFile(E);
            }
        }

        private string GetStrMessage(byte[] mass, TypeKanalGSM Gsm = TypeKanalGSM.eNotUse, TypeDeviceGM Typ = TypeDeviceGM.GMV2Grand)
        {
            // Stays null when the decoded text is empty, so callers can receive null rather than
            // an empty string.
            string str = null;
            string strGsm = null;
            /// Сделал переменную strGsm чтобы можно было
            /// менять смещение по первастающим нулями пробелам

            if (Typ == TypeDeviceGM.GMV2Grand)
            {
                // Grand type: 11 bytes from offset 7 in code page 1251; a packet shorter than 18
                // bytes throws out of this method, since it has no catch of its own.
                strGsm = System.Text.Encoding.GetEncoding(1251).GetString(mass, 7, 11);
            }
            else
            {
                if (Gsm == TypeKanalGSM.eGTS)
                {
                    // eGTS channel on other types: only the 2 bytes at offsets 9 and 10 are
                    // decoded.
                    strGsm = System.Text.Encoding.GetEncoding(1251).GetString(mass, 9, 2);
                }
               else
                {
                    // Other types and channels: 12 bytes from offset 7, so the packet must be at
                    // least 19 bytes long.
                    strGsm = System.Text.Encoding.GetEncoding(1251).GetString(mass, 7, 12);
                }
            }

            // Copies character by character, replacing each NUL with a space so a zero-padded
            // field keeps its width instead of carrying control characters into the grid; e.g. the
            // bytes 'A', 0, 'B' give "A B".
            for (int i = 0; i < strGsm.Length; i++)
            {
                if (strGsm[i] == 0) /// Различие грандов от 126-й серии
                {
                    str += ' ';
                }
                else
                {
                    str += strGsm[i].ToString();
                }
            }

            return str;
        }

        private void SetDataGrid(DataGridView View, string str, byte[] byArray, TypeTacticDataGrid TypeTactic, bool bAction, int nOffset = 0)
        {
            // Called from a non-UI thread, the method re-enters itself through Invoke with the
            // same arguments, which blocks until the UI thread has run it; only the UI-thread pass
            // touches the grid.
            if (View.InvokeRequired)
            {
                OnTextDataGrid onTextDataGrid = new OnTextDataGrid(SetDataGrid);
                View.Invoke(onTextDataGrid, View, str, byArray, TypeTactic, bAction, nOffset);
            }
            else
            {
                if (TypeTactic == TypeTacticDataGrid.eAddText)
                {                    
                    // Row index is nOffset minus byte 6; e.g. nOffset 50 and byte 6 = 47 address
                    // row 3, which stays visible only while infoCountDataSave[0] is above 3, so
                    // rows past the stored count are hidden but still get their header text. A
                    // negative or too large index throws to the caller, since this method has no
                    // catch.
                    if (nOffset - byArray[6] < infoCountDataSave[0])
                    {
                        View.Rows[nOffset - byArray[6]].Visible = true;
                    }
                    else
                    {
                        View.Rows[nOffset - byArray[6]].Visible = false;
                    }

                    // The row header, not a cell, carries the text.
                    View.Rows[nOffset - byArray[6]].HeaderCell.Value = str;
                }    
                
                // Boolean mode always works on row 3 and picks the column as byte 6 minus 46, so
                // byte 6 = 50 sets ReadOnly on column 4.
                if (TypeTactic == TypeTacticDataGrid.eAddBool)
                {
                    View.Rows[3].Cells[byArray[6] - 46].ReadOnly = bAction;
                }
            }
        }

        private void SetRows(DataGridView DataForChange, NumberDataGride DataGride, int SetPoint)
        {
            // Same UI-thread re-entry as SetDataGrid.
            if (DataForChange.InvokeRequired)
            {
                OnSetVisibleRows OnChange = new OnSetVisibleRows(SetRows);
                DataForChange.Invoke(OnChange, DataForChange, DataGride, SetPoint);
            }
            else
            {
                try
                {
                    // Always walks 30 indices: those below SetPoint become visible, the rest
                    // hidden; e.g. SetPoint 5 shows indices 0–4 and hides 5–29, SetPoint 0 or less
                    // hides all, 30 or more shows all. The grid must have 30 columns, or 30 rows
                    // past the chosen offset; otherwise the first missing index throws and the
                    // catch leaves the earlier changes in place.
                    for (int i = 0; i < 30; i++)
                    {
                        bool b = false;
                        if (i < SetPoint)
                        {
                            b = true;
                        }

                        if (DataGride == NumberDataGride.eChoseTypeSH || DataGride == NumberDataGride.eChoseTypeSHVerOld)
                        {
                            // Both SH variants switch columns; every other choice switches rows.
                            DataForChange.Columns[i].Visible = b;
                        }
                        else if (DataGride == NumberDataGride.eChoseGroup)
                        {
                            DataForChange.Rows[i + 0].Visible = b;
                        }
                        else if (DataGride == NumberDataGride.eChoseRelay)
                        {
                            // Relay and key rows start at offsets held in State, so the same
                            // 30-item window is shifted within one grid.
                            DataForChange.Rows[i + State.usOffsetForShReleayGM].Visible = b;
                        }
                        else if (DataGride == NumberDataGride.eChoseKey)
                        {
                            DataForChange.Rows[i + State.usOffsetForShKeyGM].Visible = b;
                        }
                        else if (DataGride == NumberDataGride.eChosePortAccess)
                        {
                            // Port access rows begin at row 8.
                            DataForChange.Rows[i + 8].Visible = b;
                        }
                        else if (DataGride == NumberDataGride.eChoseKeyBoard)
                        {
                            DataForChange.Rows[i + 0].Visible = b;
                        }
                    }

                    // The old SH variant also hides rows 13–15, whatever SetPoint is; the loop
                    // above only changed columns for it, so nothing overrides these rows.
                    if (DataGride == NumberDataGride.eChoseTypeSHVerOld)
                    {
                        for (int j = 13; j < 16; j++)
                        {
                            DataForChange.Rows[j].Visible = false;
                        }
                    }
                }
                catch (Exception E)
                {
                    CError.WriteErrorFile(E);
                }
            }
        }

        /// <summary>
        /// Функция отображения байта
        /// побитно
        /// </summary>
        /// <param name="Index"></param>
        /// <returns></returns>
        private string showings(byte Index)
        {
            string Result = null;
            string Result2 = null;
            // Convert.ToString drops leading zeros, so the loop copies the digits into Result and
            // adds one zero to Result2 for each missing position, then joins them into a fixed
            // 8-character string; e.g. 5 gives "101" and then "00000101", while 200 already has 8
            // digits and is returned as is.
            string Str = Convert.ToString(Index, 2);
            if (Str.Length == 0)
            {
                return "00000000";
            }
            for (int i = 0; i < 8; i++)
            {
                if (i < Str.Length)
                {
                    Result += Str[i];
                }
                else
                {
                    Result2 += "0";
                }
            }
            if (Str.Length < 8)
            {
                Result2 += Result;
            }
            else
            {
                Result2 = Result;
            }
            return Result2;
        }

        private void GetStateBEEPAndBLK(byte Index, ref TypeBreakBeep Beep, ref TypeBLK BLK)
        {
            string Result = null;
            string Result2 = null;
            // Pads the byte to 8 binary digits the same way as showings, so character 0 is the
            // most significant bit and character 7 the least.
            string Str = Convert.ToString(Index, 2);
            if (Str.Length == 0)
            {
                Beep = TypeBreakBeep.m_In;
                BLK = TypeBLK.m_Fire;
            }

            for (int i = 0; i < 8; i++)
            {
                if (i < Str.Length)
                {
                    Result += Str[i];
                }
                else
                {
                    Result2 += "0";
                }
            }
            if (Str.Length < 8)
            {
                Result2 += Result;
            }
            else
            {
                Result2 = Result;
            }

            // The two lowest bits (characters 6 and 7) hold the beep state: 1 gives m_No, 2 gives
            // m_Yes, and 0 or 3 fall back to m_In. E.g. 0x09 is "00001001", so these bits are "01"
            // and Beep becomes m_No.
            string Str67 = Result2[6].ToString() + Result2[7].ToString();
            int nStateBeep = Convert.ToInt32(Str67, 2);

            Beep = TypeBreakBeep.m_In;
            if (nStateBeep == 1)
            {
                Beep = TypeBreakBeep.m_No;
            }
            else if (nStateBeep == 2)
            {
                Beep = TypeBreakBeep.m_Yes;
            }

            // Bits 3 and 2 (characters 4 and 5) hold the BLK state with the same mapping, 0 or 3
            // meaning m_Fire; for 0x09 they are "10", so BLK becomes m_Yes. The four upper bits
            // are ignored.
            string Str45 = Result2[4].ToString() + Result2[5].ToString();
            int nStateBLK = Convert.ToInt32(Str45, 2);

            BLK = TypeBLK.m_Fire;
            if (nStateBLK == 1)
            {
                BLK = TypeBLK.m_No;
            }
            else if (nStateBLK == 2)
            {
                BLK = TypeBLK.m_Yes;
            }
        }

        public int GetGodeBEEPAndBLK(int nIndex)
        {
            // Builds the byte that GetStateBEEPAndBLK reads, from the stored BLK and beep values
            // at nIndex: m_No counts as 1, m_Yes as 2, anything else as 0. The stores are read
            // without a catch, so an index out of range throws to the caller.
            int nValBLK = 0;
            int nValBeep = 0;

            TypeBLK BLK = GetTypeBLK(nIndex);
            if (BLK == TypeBLK.m_No)
            {
                nValBLK = 1;
            }
            else if (BLK == TypeBLK.m_Yes)
            {
                nValBLK = 2;
            }

            TypeBreakBeep Beep = GetTypeBeep(nIndex);
            if (Beep == TypeBreakBeep.m_No)
            {
                nValBeep = 1;
            }
            else if (Beep == TypeBreakBeep.m_Yes)
            {
                nValBeep = 2;
            }

            // Both at their default states gives 0, the same value the packing below would produce
            // from "00" and "00".
            if (BLK == TypeBLK.m_Fire && Beep == TypeBreakBeep.m_In)
            {
                return 0;
            }

            /// |_0_|_0_|_0_|_0_||_0_|_0_||_0_|_0_|
            ///                 | BLK ||BEEP|

            string StateBLK = Convert.ToString(nValBLK, 2); // 01-10
            string StateBEEP = Convert.ToString(nValBeep, 2); // 01-10

            // A value of 0 or 1 gives a single digit, so it is padded to two; 2 is already "10".
            if (StateBLK.Length == 1)
            {
                string nStr = '0' + StateBLK;
                StateBLK = nStr;
            }

            if (StateBEEP.Length == 1)
            {
                string nStr = '0' + StateBEEP;
                StateBEEP = nStr;
            }

            // Upper four bits stay zero; e.g. BLK m_Yes and beep m_No give "00001001" = 9, which
            // GetStateBEEPAndBLK decodes back to the same pair.
            string ResultState = "0000" + StateBLK + StateBEEP;

            return Convert.ToInt32(ResultState, 2);
        }
        private int CorectIndex(byte index)
        {
            // Collapses a byte into four classes: 0 and 1 are kept, 2 through 254 become 2, and
            // 255 becomes 3; e.g. 100 returns 2.
            if ((index > 0x01) && (index < 255))
            {
                index = 0x02;
            }
            else if (index == 255)
            {
                index = 0x03;
            }

            return index;
        }
        
        private void AddRow(DataGridView DataForChange, byte[] byArray, bool bType, int nIndexRow = 0)
        {
            // Same UI-thread re-entry pattern; everything below runs on the grid's thread.
            if (DataForChange.InvokeRequired)
            {
                OnAddRowDataGrid OnAddRow = new OnAddRowDataGrid(AddRow);
                DataForChange.Invoke(OnAddRow, DataForChange, byArray, bType, nIndexRow);
            }
            else
            {
                try
                {
                    // Bytes 10–13 hold seconds counted from this base, little-endian; e.g. byte 10
                    // = 0x10, byte 11 = 0x0E and the rest zero give 3600, shown as 01.01.1970 and
                    // 01:00:00. Day and month are both 01, so the parsed base does not depend on
                    // the culture's day–month order, and no time zone conversion is applied.
                    DateTime baseData = DateTime.Parse("01-01-1970 0:0:0"); // Начальная точка отсчета sec
                    bool bErrorFormat = false;
                    // With eChoseAdress, HiLowToNumber does not touch bErrorFormat; a packet
                    // shorter than 14 bytes throws into the catch below.
                    int number = HiLowToNumber(byArray, TypString.eChoseAdress, ref bErrorFormat);
           
                    DateTime newData = baseData.AddSeconds(number);

                    DataGridViewRow row = new DataGridViewRow();

                    // Six cells in order: date, time of day, line label, event description, state
                    // name and byte 6.
                    for (int i = 0; i < 6; i++)
                    {
                        DataGridViewTextBoxCell cellDate = new DataGridViewTextBoxCell();
                        if (i == 0)
                        {
                            // Date is assembled by hand as dd.MM.yyyy; the next cell holds the
                            // TimeSpan itself rather than formatted text.
                            cellDate.Value = newData.Day.ToString("00") + '.' + newData.Month.ToString("00") + '.' + newData.Year;
                        }
                        else if (i == 1)
                        {
                            cellDate.Value = newData.TimeOfDay;
                        }
                        else if (i == 2)
                        {
                            // Byte 8 is the line number; 0 leaves the label empty. Byte 7 equal to
                            // 13 labels the number "Ключ", any other code "Шлейф".
                            if (byArray[8] != 0)
                            {
                                if (byArray[7] != 13)
                                {
                                    cellDate.Value = "Шлейф" + byArray[8];
                                }
                                else
                                {
                                    cellDate.Value = "Ключ" + byArray[8];
                                }
                            }
                            else
                            {
                                cellDate.Value = string.Empty;
                            }
                            
                        }
                        else if (i == 3)
                        {
                            // Description text comes from NameStateApc indexed by byte 7, followed
                            // by the line number from byte 8; with byte 8 = 0 only the name is
                            // shown.
                            if (byArray[8] != 0)
                            {
                                // Codes up to 45 pad a one-digit number with "0" and separate a
                                // larger one with a space: 7 gives name + "07", 12 gives name + "
                                // 12".
                                if (byArray[7] <= 45)
                                {
                                    if (byArray[8] < 10)
                                    {
                                        cellDate.Value = DescriptionDevice.NameStateApc[byArray[7]] + "0" + byArray[8];
                                    }
                                    else
                                    {
                                        cellDate.Value = DescriptionDevice.NameStateApc[byArray[7]] + " " + byArray[8];
                                    }
                                }
                                else if (byArray[7] > 45)
                                {
                                    // Codes above 45 always put "0" before the number, so 12 gives
                                    // name + "012", and byte 9 adds a suffix: 1–8 give "(K" +
                                    // value + ")", 0 gives "(KC)", any other value outside 81–88
                                    // adds nothing.
                                    cellDate.Value = DescriptionDevice.NameStateApc[byArray[7]] + "0" + byArray[8];
                                    if (byArray[9] >= 1 && byArray[9] <= 8)
                                    {
                                        cellDate.Value = cellDate.Value + "(K" + byArray[9] + ")";
                                    }
                                    else if (byArray[9] >= 81 && byArray[9] <= 88)
                                    {
                                        // Values 81–88 print as two digits, so the second digit
                                        // becomes the suffix; e.g. 83 gives "(T3)".
                                        string Str = byArray[9].ToString();
                                        if (!string.IsNullOrEmpty(Str) && Str.Length > 0)
                                        {
                                            cellDate.Value = cellDate.Value + "(T" + Str[1] + ")";
                                        }
                                        else
                                        {
                                            cellDate.Value = cellDate.Value + "(T)";
                                        }
                                    }
                                    else if (byArray[9] == 0)
                                    {
                                        cellDate.Value = cellDate.Value + "(KC)";
                                    }
                                }
                            }
                            else
                            {
                                cellDate.Value = DescriptionDevice.NameStateApc[byArray[7]];
                            }
                        }
                        else if (i == 4)
                        {
                            // State column indexes NameState by the same byte 7 code; a code
                            // beyond that array throws into the catch and the row is never added.
                            cellDate.Value = DescriptionDevice.NameState[byArray[7]];
                        }
                        else if (i == 5)
                        {
                            cellDate.Value = byArray[6];
                        }

                        row.Cells.Add(cellDate);
                    }

                    // bType true appends at the bottom; after the add, an even row count shades
                    // the row at RowCount - 2 gray, so every other row carries the shade.
                    if (bType)
                    {
                        DataForChange.Rows.Add(row);
                        if (DataForChange.RowCount % 2 == 0)
                        {
                            for (int i = 0; i < 6; i++)
                            {
                                DataForChange.Rows[DataForChange.RowCount - 2].Cells[i].Style.BackColor = Color.FromArgb(223, 223, 223);
                            }
                        }
                    }
                    else
                    {
                        // Otherwise the row goes on top and is shaded only when the row now below
                        // it is not, keeping the stripes alternating; if the grid has no row at
                        // index 1 the check throws and is logged after the row was already
                        // inserted.
                        DataForChange.Rows.Insert(0, row);
                        if (DataForChange.Rows[1].Cells[0].Style.BackColor != Color.FromArgb(223, 223, 223))
                        {
                            for (int i = 0; i < 6; i++)
                            {
                                DataForChange.Rows[0].Cells[i].Style.BackColor = Color.FromArgb(223, 223, 223);
                            }
                        }
                    }
                }
                catch (Exception E)
                {
                    CError.WriteErrorFile(E);
                }
            }
        }

        private void AddRowPu(DataGridView DataForChange, byte[] byArray, bool bType, int nIndexRow = 0)
        {
            // Same steps as AddRow, but the cell count follows the grid's ColumnCount and the
            // columns differ: description in column 2, byte 6 in column 3 and state name in column
            // 4, with no line label; further columns get empty cells.
            if (DataForChange.InvokeRequired)
            {
                OnAddRowDataGrid OnAddRow = new OnAddRowDataGrid(AddRowPu);
                DataForChange.Invoke(OnAddRow, DataForChange, byArray, bType, nIndexRow);
            }
            else
            {
                try
                {
                    DateTime baseData = DateTime.Parse("01-01-1970 0:0:0"); // Начальная точка отсчета sec
                    bool bErrorFormat = false;
                    int number = HiLowToNumber(byArray, TypString.eChoseAdress, ref bErrorFormat);

                    DateTime newData = baseData.AddSeconds(number);

                    DataGridViewRow row = new DataGridViewRow();

                    for (int i = 0; i < DataForChange.ColumnCount; i++)
                    {
                        DataGridViewTextBoxCell cellDate = new DataGridViewTextBoxCell();
                        if (i == 0)
                        {
                            cellDate.Value = newData.Day.ToString("00") + '.' + newData.Month.ToString("00") + '.' + newData.Year;
                        }
                        else if (i == 1)
                        {
                            cellDate.Value = newData.TimeOfDay;
                        }
                        else if (i == 2)
                        {
                            if (byArray[8] != 0)
                            {
                                if (byArray[7] <= 45)
                                {
                                    if (byArray[8] < 10)
                                    {
                                        cellDate.Value = DescriptionDevice.NameStateApc[byArray[7]] + "0" + byArray[8];
                                    }
                                    else
                                    {
                                        cellDate.Value = DescriptionDevice.NameStateApc[byArray[7]] + " " + byArray[8];
                                    }
                                }
                                else if (byArray[7] > 45)
                                {
                                    // Code 255 leaves the description empty instead of looking it
                                    // up, but only when byte 8 is non-zero; with byte 8 = 0 the
                                    // lookup below is used.
                                    if (byArray[7] == 255)
                                    {
                                        cellDate.Value = "";
                                    }
                                    else
                                    {
                                        cellDate.Value = DescriptionDevice.NameStateApc[byArray[7]] + "0" + byArray[8];
                                        if (byArray[9] >= 1 && byArray[9] <= 8)
                                        {
                                            cellDate.Value = cellDate.Value + "(K" + byArray[9] + ")";
                                        }
                                        else if (byArray[9] >= 81 && byArray[9] <= 88)
                                        {
                                            string Str = byArray[9].ToString();
                                            if (!string.IsNullOrEmpty(Str) && Str.Length > 0)
                                            {
                                                cellDate.Value = cellDate.Value + "(T" + Str[1] + ")";
                                            }
                                            else
                                            {
                                                cellDate.Value = cellDate.Value + "(T)";
                                            }
                                        }
                                        else if (byArray[9] == 0)
                                        {
                                            cellDate.Value = cellDate.Value + "(KC)";
                                        }
                                    }
                                }
                            }
                            else
                            {
                                cellDate.Value = DescriptionDevice.NameStateApc[byArray[7]];
                            }
                        }
                        else if (i == 4)
                        {
                            // Code 255 also blanks the state column.
                            if (byArray[7] == 255)
                            {
                                cellDate.Value = "";
                            }
                            else
                            {
                                cellDate.Value = DescriptionDevice.NameState[byArray[7]];
                            }
                        }
                        else if (i == 3)
                        {
                            // Any byte other than 32 is shown unchanged; this branch sits after
                            // column 4 in the chain, but each column index matches one branch
                            // only, so the order has no effect.
                            cellDate.Value = byArray[6] != 32 ? byArray[6] : 0; // 32 - Так определены пустышки нулевые в эфире
                        }

                        row.Cells.Add(cellDate);
                    }

                    // Striping works as in AddRow, over all columns of the grid.
                    if (bType)
                    {
                        DataForChange.Rows.Add(row);
                        if (DataForChange.RowCount % 2 == 0)
                        {
                            for (int i = 0; i < DataForChange.ColumnCount; i++)
                            {
                                DataForChange.Rows[DataForChange.RowCount - 2].Cells[i].Style.BackColor = Color.FromArgb(223, 223, 223);
                            }
                        }
                    }
                    else
                    {
                        DataForChange.Rows.Insert(0, row);
                        if (DataForChange.Rows[1].Cells[0].Style.BackColor != Color.FromArgb(223, 223, 223))
                        {
                            for (int i = 0; i < DataForChange.ColumnCount; i++)
                            {
                                DataForChange.Rows[0].Cells[i].Style.BackColor = Color.FromArgb(223, 223, 223);
                            }
                        }
                    }
                }
                catch (Exception E)
                {
                    CError.WriteErrorFile(E);
                }
            }
        }

        private void AddRowMAG(DataGridView DataForChange, byte[] byArray, bool bType, int nIndexRow)
        {
            // Same UI-thread re-entry pattern, here with nIndexRow passed through.
            if (DataForChange.InvokeRequired)
            {
                OnAddRowDataGrid OnAddRow = new OnAddRowDataGrid(AddRowMAG);
                DataForChange.Invoke(OnAddRow, DataForChange, byArray, bType, nIndexRow);
            }
            else
            {
                try
                {
                    DateTime baseData = DateTime.Parse("01-01-1970 0:0:0"); // Начальная точка отсчета sec
                    bool bErrorFormat = false;
                    int number = HiLowToNumber(byArray, TypString.eChoseAdress, ref bErrorFormat);

                    DateTime newData = baseData.AddSeconds(number);

                    DataGridViewRow row = new DataGridViewRow();

                    // Seven cells, one column to the right of AddRow's layout: nIndexRow first,
                    // then date, time, description, state name, byte 6 and the line number; there
                    // is no line label.
                    for (int i = 0; i < 7; i++)
                    {
                        DataGridViewTextBoxCell cellDate = new DataGridViewTextBoxCell();
                        if (i == 0)
                        {
                            // Row number comes from the caller rather than from the packet.
                            cellDate.Value = nIndexRow;
                        }
                        else if (i == 1)
                        {
                            cellDate.Value = newData.Day.ToString("00") + '.' + newData.Month.ToString("00") + '.' + newData.Year;
                        }
                        else if (i == 2)
                        {
                            cellDate.Value = newData.TimeOfDay;
                        }
                        else if (i == 3)
                        {
                            if (byArray[8] != 0)
                            {
                                if (byArray[7] <= 45)
                                {
                                    if (byArray[8] < 10)
                                    {
                                        cellDate.Value = DescriptionDevice.NameStateApc[byArray[7]] + "0" + byArray[8];
                                    }
                                    else
                                    {
                                        cellDate.Value = DescriptionDevice.NameStateApc[byArray[7]] + " " + byArray[8];
                                    }
                                }
                                else if (byArray[7] > 45)
                                {
                                    cellDate.Value = DescriptionDevice.NameStateApc[byArray[7]] + "0" + byArray[8];
                                    if (byArray[9] >= 1 && byArray[9] <= 8)
                                    {
                                        cellDate.Value = cellDate.Value + "(K" + byArray[9] + ")";
                                    }
                                    else if (byArray[9] >= 81 && byArray[9] <= 88)
                                    {
                                        string Str = byArray[9].ToString();
                                        if (!string.IsNullOrEmpty(Str) && Str.Length > 0)
                                        {
                                            cellDate.Value = cellDate.Value + "(T" + Str[1] + ")";
                                        }
                                        else
                                        {
                                            cellDate.Value = cellDate.Value + "(T)";
                                        }
                                    }
                                    else if (byArray[9] == 0)
                                    {
                                        cellDate.Value = cellDate.Value + "(KC)";
                                    }
                                }
                            }
                            else
                            {
                                cellDate.Value = DescriptionDevice.NameStateApc[byArray[7]];
                            }
                        }
                        else if (i == 4)
                        {
                            cellDate.Value = DescriptionDevice.NameState[byArray[7]];
                        }
                        else if (i == 5)
                        {
                            cellDate.Value = byArray[6];
                        }
                        else if (i == 6)
                        {
                            // A zero line number leaves the last cell empty.
                            if (byArray[8] != 0)
                            {
                                cellDate.Value = byArray[8];
                            }
                        }

                        row.Cells.Add(cellDate);
                    }

                    // Striping as in AddRow, over the fixed seven columns.
                    if (bType)
                    {
                        DataForChange.Rows.Add(row);
                        if (DataForChange.RowCount % 2 == 0)
                        {
                            for (int i = 0; i < 7; i++)
                            {
                                DataForChange.Rows[DataForChange.RowCount - 2].Cells[i].Style.BackColor = Color.FromArgb(223, 223, 223);
                            }
                        }
                    }
                    else
                    {
                        DataForChange.Rows.Insert(0, row);
                        if (DataForChange.Rows[1].Cells[0].Style.BackColor != Color.FromArgb(223, 223, 223))
                        {
                            for (int i = 0; i < 7; i++)
                            {
                                DataForChange.Rows[0].Cells[i].Style.BackColor = Color.FromArgb(223, 223, 223);
                            }
                        }
                    }
                }
                catch (Exception E)
                {
                    CError.WriteErrorFile(E);
                }
            }
        }

        /// <summary>
        /// Функция для получения даты и времени с прибора
        /// </summary>
        public int HiLowToNumber(byte[] number, TypString Typ, ref bool bErrorFormat)
        {
            string Str1 = null;
            string Str2 = null;
            string Str3 = null;
            string Str4 = null;
            string Str5 = null;

            // nStart and nEnd choose the bytes that form the number: eChoseAdress reads 10–13,
            // eTypeGsmModem and eChoseTime read 14–15, eChoseTimeDevice reads 6–9.
            int nStart = 0;
            int nEnd = 0;
            if (Typ == TypString.eChoseAdress)
            {
                nStart = 10;
                nEnd = 14;
            }
            else if (Typ == TypString.eTypeGsmModem || Typ == TypString.eChoseTime)
            {
                nStart = 14;
                nEnd = 16;
            }
            else if (Typ == TypString.eChoseTimeDevice) // Для времени и даты
            {
                nStart = 6;
                nEnd = 10;

                // Only the device-time range is length-checked: a short packet sets bErrorFormat
                // and returns 0, while the other ranges throw IndexOutOfRangeException from
                // number[i] instead. bErrorFormat is only ever set to true here, never reset.
                if (number.Length < nEnd)
                {
                    bErrorFormat = true;
                    return 0;
                }
            }
            

            // Each byte is padded to 8 binary digits as in showings and stored in Str1 to Str4 by
            // its distance from nStart.
            for (int i = nStart; i < nEnd; i++)
            {
                string Result = null;
                string Result2 = null;
                string Str = Convert.ToString(number[i], 2);
                for (int j = 0; j < 8; j++)
                {
                    if (j < Str.Length)
                    {
                        Result += Str[j];
                    }
                    else
                    {
                        Result2 += "0";
                    }
                }
                if (i == nStart)
                {
                    Str1 = Result2 + Result;
                }
                else if (i == nStart + 1)
                {
                    Str2 = Result2 + Result;
                }
                else if (i == nStart + 2)
                {
                    Str3 = Result2 + Result;
                }
                else if (i == nStart + 3)
                {
                    Str4 = Result2 + Result;
                }
            }
            // Joining Str4 down to Str1 puts the byte at nStart lowest, i.e. little-endian. With
            // two bytes Str3 and Str4 stay null and add nothing; e.g. 0x34 at 14 and 0x12 at 15
            // give "0001001000110100" = 4660. With four bytes a top byte of 0x80 or more sets bit
            // 31, which Convert.ToInt32 in base 2 reads as a negative number.
            Str5 = Str4 + Str3 + Str2 + Str1;
            return Convert.ToInt32(Str5, 2);
        }

        /// <summary>
        /// Функция преобразует данные в сокращенные адреса 0x00 0x01 0x00 0x00
        /// </summary>
        /// <param name="number"></param>
        public byte[] NumberToHiLow(int number)
        {
            byte[] byArray = new byte[4];
            string Str = null;
            // Works on the binary digits of number, peeling off the lowest eight per pass, so the
            // result is little-endian and undoes HiLowToNumber for a four-byte range.
            string Str2 = Convert.ToString(number, 2);
            for (int i = 1; 5 > i; i++)
            {
                string Str3 = null;
                // More than 8 digits left: the last 8 become this byte and are removed from Str2.
                if (Str2.Length > 8)
                {
                    Str3 = Str2.Substring(Str2.Length - 8, 8);
                    Str = Str2.Remove(Str2.Length - 8, 8);
                    Str2 = null;
                    Str2 = Str;
                    Str = null;
                }
                else
                {
                    // 8 or fewer left: take them all and set Str2 to "0", so every later byte is
                    // 0. E.g. 4660 is "1001000110100": pass 1 gives 0x34, pass 2 gets "10010" =
                    // 0x12, passes 3 and 4 give 0, result {0x34, 0x12, 0, 0}.
                    Str3 = Str2;
                    Str2 = "0";
                }
                // A negative number has 32 digits in two's complement, so -1 yields {255, 255,
                // 255, 255}.
                byArray[i - 1] = (byte)Convert.ToInt32(Str3, 2);
            }

            return byArray;
        }
        #endregion

        #region Типы шлейфов

        public void SetTypeSH(int index, TypeShDevice str)
        {
            // Stores the type per index in byArrayTypeSh with no range check; an index outside the
            // array throws to the caller.
            byArrayTypeSh[index] = str;
        }

        public TypeShDevice GetTypeSH(int index)
        {
            return byArrayTypeSh[index];
        }

        public int GetCodeTypeSH(int index)
        {
            try
            {
                // Maps the type to a numeric code: m_Protective 0, m_Firefighter 1,
                // m_Technological 12. Any other type, or an index that throws inside the try, ends
                // at 0xFF. GetTypeSH is read again for each comparison.
                if (GetTypeSH(index) == TypeShDevice.m_Protective) /// Охранный
                {
                    return 0;
                }
                else if (GetTypeSH(index) == TypeShDevice.m_Firefighter) /// Пожарный
                {
                    return 1;
                }
                else if (GetTypeSH(index) == TypeShDevice.m_Technological) /// Технологический
                {
                    return 12;
                }
            }
            catch (Exception E)
            {
                CError.WriteErrorFile(E);
            }

            return 0xFF;
        }
        #endregion

        #region Типы реле

        public void SetTypeRelay(int index, TypeRelayDevice str)
        {
            try
            {
                // Unlike SetTypeSH, an out-of-range index here is caught and logged, and nothing
                // is stored.
                byArrayTypeRelay[index] = str;
            }
            catch (Exception E)
            {
                CError.WriteErrorFile(E);
            }
        }

        public TypeRelayDevice GetTypeRelay(int index)
        {
            // The getter has no catch, so an index that the setter only logged throws here.
            return byArrayTypeRelay[index];
        }

        public TypeRelayDevice GetTypeRelayFromText(string str)
        {
            // Compares the text with the enum member names as ToString returns them, so str must
            // be the exact identifier such as "m_Fire", case included.
            if (str == TypeRelayDevice.m_Protective.ToString())
            {
                return TypeRelayDevice.m_Protective;
            }
            else if (str == TypeRelayDevice.m_ProtectiveAlarm.ToString())
            {
                return TypeRelayDevice.m_ProtectiveAlarm;
            }
            else if (str == TypeRelayDevice.m_Firefighter.ToString())
            {
                return TypeRelayDevice.m_Firefighter;
            }
            else if (str == TypeRelayDevice.m_Technological.ToString())
            {
                return TypeRelayDevice.m_Technological;
            }
            else if (str == TypeRelayDevice.m_Fault.ToString())
            {
                return TypeRelayDevice.m_Fault;
            }
            else if (str == TypeRelayDevice.m_Attention.ToString())
            {
                return TypeRelayDevice.m_Attention;
            }
            else if (str == TypeRelayDevice.m_Fire.ToString())
            {
                return TypeRelayDevice.m_Fire;
            }
            else if (str == TypeRelayDevice.m_Start.ToString())
            {
                return TypeRelayDevice.m_Start;
            }
            else if (str == TypeRelayDevice.m_Starting.ToString())
            {
                return TypeRelayDevice.m_Starting;
            }
            else if (str == TypeRelayDevice.m_Not_used.ToString())
            {
                return TypeRelayDevice.m_Not_used;
            }

            // Unknown or null text shows a modal error box and then falls back to m_Not_used, so
            // callers always receive a value.
            MessageBox.Show("Тип реле не определен", "", MessageBoxButtons.OK, MessageBoxIcon.Hand);

            return TypeRelayDevice.m_Not_used;
        }
        #endregion

        #region Типы ключей

        public void SetTypeKey(int index, TypeKeyDevice str)
        {
            byArrayTypeKey[index] = str;
        }

        public TypeKeyDevice GetTypeKey(int index)
        {
            return byArrayTypeKey[index];
        }

        public TypeKeyDevice GetTypeKeyFromText(string str)
        {
            // Same exact-name matching as GetTypeRelayFromText, over the key types.
            if (str == TypeKeyDevice.m_LightAlarm.ToString())
            {
                return TypeKeyDevice.m_LightAlarm;
            }
            else if (str == TypeKeyDevice.m_Siren_5m.ToString())
            {
                return TypeKeyDevice.m_Siren_5m;
            }
            else if (str == TypeKeyDevice.m_Siren_Const.ToString())
            {
                return TypeKeyDevice.m_Siren_Const;
            }
            else if (str == TypeKeyDevice.m_Exit_var1.ToString())
            {
                return TypeKeyDevice.m_Exit_var1;
            }
            else if (str == TypeKeyDevice.m_Exit_var2.ToString())
            {
                return TypeKeyDevice.m_Exit_var2;
            }
            else if (str == TypeKeyDevice.m_Voice_Messaging.ToString()) 
            {
                return TypeKeyDevice.m_Voice_Messaging;
            }
            else if (str == TypeKeyDevice.m_Voice_Messaging_5m.ToString())
            {
                return TypeKeyDevice.m_Voice_Messaging_5m;
            }
            else if (str == TypeKeyDevice.m_Technological.ToString())
            {
                return TypeKeyDevice.m_Technological;
            }
            else if (str == TypeKeyDevice.m_Fault.ToString())
            {
                return TypeKeyDevice.m_Fault;
            }
            else if (str == TypeKeyDevice.m_Attention.ToString())
            {
                return TypeKeyDevice.m_Attention;
            }
            else if (str == TypeKeyDevice.m_Fire.ToString())
            {
                return TypeKeyDevice.m_Fire;
            }
            else if (str == TypeKeyDevice.m_Start.ToString())
            {
                return TypeKeyDevice.m_Start;
            }
            else if (str == TypeKeyDevice.m_Starting.ToString())
            {
                return TypeKeyDevice.m_Starting;
            }
            else if (str == TypeKeyDevice.m_AutomationOff.ToString())
            {
                return TypeKeyDevice.m_AutomationOff;
            }
            else if (str == TypeKeyDevice.m_GoAway.ToString())
            {
                return TypeKeyDevice.m_GoAway;
            }
            else if (str == TypeKeyDevice.m_NoCome.ToString())
            {
                return TypeKeyDevice.m_NoCome;
            }
            else if (str == TypeKeyDevice.m_Not_used.ToString())
            {
                return TypeKeyDevice.m_Not_used;
            }


            // Unmatched text again shows the box and returns m_Not_used.
            MessageBox.Show("Тип ключа не определен", "", MessageBoxButtons.OK, MessageBoxIcon.Hand);

            return TypeKeyDevice.m_Not_used;
        }
        #endregion

        #region Типы сирен
        public void SetTypeBeep(int index, TypeBreakBeep str)
        {
            try
            {
                // Beep and BLK setters log out-of-range indices instead of throwing; their getters
                // below do not catch, and GetGodeBEEPAndBLK reads through them.
                byArrayTypeBeepy[index] = str;
            }
            catch (Exception E)
            {
                CError.WriteErrorFile(E);
            }
        }

        public TypeBreakBeep GetTypeBeep(int index)
        {
            return byArrayTypeBeepy[index];
        }

        public void SetTypeBLK(int index, TypeBLK str)
        {
            try
            {
                byArrayTypeBLK[index] = str;
            }
            catch (Exception E)
            {
                CError.WriteErrorFile(E);
            }
        }

        public TypeBLK GetTypeBLK(int index)
        {
            return byArrayTypeBLK[index];
        }
        #endregion

        #region Состояние линий

        public void SetTypeDeviceInputLine(int index, TypeDeviceInputLineGMV2 str)
        {
            // The input-line stores, one array per enum type and two for the MAG In and Out
            // directions, are plain indexed writes and reads with no range checks.
            byArrayTypeDeviceInputLine[index] = str;
        }

        public TypeDeviceInputLineGMV2 GetTypeDeviceInputLine(int index)
        {
            return byArrayTypeDeviceInputLine[index];
        }

        public void SetTypeDeviceInputLine125(int index, TypeDeviceInputLineGM125 str)
        {
            byArrayTypeDeviceInputLine125[index] = str;
        }

        public TypeDeviceInputLineGM125 GetTypeDeviceInputLine125(int index)
        {
            return byArrayTypeDeviceInputLine125[index];
        }

        public void SetTypeDeviceInputLinePU(int index, TypeDeviceInputLineGMPU str)
        {
            byArrayTypeDeviceInputLinePU[index] = str;
        }

        public TypeDeviceInputLineGMPU GetTypeDeviceInputLinePU(int index)
        {
            return byArrayTypeDeviceInputLinePU[index];
        }

        public void SetTypeDeviceInputOutLineMAG(int index, TypeDeviceInputLineGMMAG str)
        {
            byArrayTypeDeviceInputOutLineMAG[index] = str;
        }

        public TypeDeviceInputLineGMMAG GetTypeDeviceInputOutLineMAG(int index)
        {
            return byArrayTypeDeviceInputOutLineMAG[index];
        }

        public void SetTypeDeviceInputInLineMAG(int index, TypeDeviceInputLineGMMAG str)
        {
            byArrayTypeDeviceInputInLineMAG[index] = str;
        }

        public TypeDeviceInputLineGMMAG GetTypeDeviceInputInLineMAG(int index)
        {
            return byArrayTypeDeviceInputInLineMAG[index];
        }

        public string GetTextTypeDeviceInputInLineMAG(int index)
        {
            // Maps the stored In-direction type to one of eight entries of NameTypeDeviceMAG: eMag
            // and eKeyBoard share entry 0, eBUPURIP 1, eBUPU 2, eKey 3, eRelay 4, eGSMModule 5,
            // eGrandMag 6, and any other value entry 7.
            TypeDeviceInputLineGMMAG nType = GetTypeDeviceInputInLineMAG(index);
            if (nType == TypeDeviceInputLineGMMAG.eMag || nType == TypeDeviceInputLineGMMAG.eKeyBoard)
            {
                return DescriptionDevice.NameTypeDeviceMAG[0];
            }
            else if (nType == TypeDeviceInputLineGMMAG.eBUPURIP)
            {
                return DescriptionDevice.NameTypeDeviceMAG[1];
            }
            else if (nType == TypeDeviceInputLineGMMAG.eBUPU)
            {
                return DescriptionDevice.NameTypeDeviceMAG[2];
            }
            else if (nType == TypeDeviceInputLineGMMAG.eKey)
            {
                return DescriptionDevice.NameTypeDeviceMAG[3];
            }
            else if (nType == TypeDeviceInputLineGMMAG.eRelay)
            {
                return DescriptionDevice.NameTypeDeviceMAG[4];
            }
            else if (nType == TypeDeviceInputLineGMMAG.eGSMModule)
            {
                return DescriptionDevice.NameTypeDeviceMAG[5];
            }
            else if (nType == TypeDeviceInputLineGMMAG.eGrandMag)
            {
                return DescriptionDevice.NameTypeDeviceMAG[6];
            }

            return DescriptionDevice.NameTypeDeviceMAG[7];
        }
        #endregion

        /// <summary>
        /// Для определеняемого ключа МАГ, определяем просим 
        /// ближайший Индекс, для общения
        /// </summary>
        /// <param name="nIndex"></param>
        public int GetIndexNextDeviceForKeyMAG(int nIndex)
        {
            // nIndex is 1-based: the scan starts at slot nIndex - 1, so the given position is
            // checked first, and runs through slot 29 of the In-direction store.
            int nIndexNext = -1;
            for (int i = nIndex - 1; i < 30; i++)
            {
                TypeDeviceInputLineGMMAG nType = GetTypeDeviceInputInLineMAG(i);
                // The first slot holding eBUPU, eBUPURIP or eGrandMag wins and is returned
                // 1-based; e.g. nIndex 5 with eBUPU in slot 6 and no match in slots 4 and 5
                // returns 7. Without a match the result stays -1.
                if (nType == TypeDeviceInputLineGMMAG.eBUPU || nType == TypeDeviceInputLineGMMAG.eBUPURIP || nType == TypeDeviceInputLineGMMAG.eGrandMag)
                {
                    nIndexNext = i + 1;
                    break;
                }
            }

            return nIndexNext;
        }
    }
}
