/*
 * Decodes configuration packets from a device into the settings model of the partial Data class
 * and into a set of DataGridView tables, and turns a zone type into its Russian display label. In
 * each packet, byte 6 selects the group column or the line, byte 7 selects the device kind, byte 8
 * selects a sub-variant, bytes 11 to 14 carry 32 flag bits, and byte 0x13 carries the beep and BLK
 * state. SetSystemInDataGrid first resets the addressed line to its not-used type. It then
 * overwrites that type, the name cell and the related key, relay or flag tables according to byte
 * 7. Every method catches all exceptions and passes them to CError.WriteErrorFile, so a bad packet
 * or missing grid stops that packet's writes without reaching the caller.
 */
namespace Base
{
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;

    internal partial class Data
    {
        /// <summary>
        /// Maps the zone type returned by GetTypeSH for the given index to a Russian label for
        /// protective, fire or technological zones. Any other type falls through to the final
        /// not-used label.
        /// </summary>
        public string GetTypeSHText(int index)
        {
            // GetTypeSH is called again for each comparison, so it can run up to three times per
            // call. If it throws, the error is logged and the not-used label is returned instead.
            try
            {
                if (this.GetTypeSH(index) == TypeShDevice.m_Protective)
                {
                    return "Охранный";
                }
                if (this.GetTypeSH(index) == TypeShDevice.m_Firefighter)
                {
                    return "Пожарный";
                }
                if (this.GetTypeSH(index) == TypeShDevice.m_Technological)
                {
                    return "Технологический";
                }
            }
            catch (Exception exception)
            {
                CError.WriteErrorFile(exception, true);
            }
            // Reached both for an unmatched type and after a caught exception, so callers cannot
            // tell the two cases apart.
            return "Не используется";
        }

        /// <summary>
        /// Writes the 32 group flags from bytes 11 to 14 of the packet into grid 3, one column per
        /// group. The column is byte 6 minus 0x20, so a byte 6 of 0x21 fills column 1. Row r of the
        /// column takes one flag bit, and every bit is written as a checkbox value.
        /// </summary>
        private void SetGroupSHInDataGrid(byte[] byArray, List<DataGridView> ListDataGrid = null)
        {
            try
            {
                // Byte 6 is offset by this value to give the grid column.
                int index = 0x20;
                // Row i reads character 7 - i of the string returned by showings, so row 0 takes
                // the last character and row 7 the first. Each character is parsed as an integer,
                // and any nonzero digit becomes true; a non-digit throws and ends the method
                // through the catch.
                string str = this.showings(byArray[11]);
                for (int i = 0; i < 8; i++)
                {
                    ListDataGrid[3].Rows[i].Cells[byArray[6] - index].Value = Convert.ToBoolean(Convert.ToInt32(str[7 - i].ToString()));
                }
                // Byte 12 fills rows 8 to 15, with row 8 taking character 7 (15 - 8) and row 15
                // taking character 0.
                str = this.showings(byArray[12]);
                for (int j = 8; j < 0x10; j++)
                {
                    ListDataGrid[3].Rows[j].Cells[byArray[6] - index].Value = Convert.ToBoolean(Convert.ToInt32(str[15 - j].ToString()));
                }
                // Byte 13 fills rows 16 to 23 with the same reversed indexing, 0x17 - k.
                str = this.showings(byArray[13]);
                for (int k = 0x10; k < 0x18; k++)
                {
                    ListDataGrid[3].Rows[k].Cells[byArray[6] - index].Value = Convert.ToBoolean(Convert.ToInt32(str[0x17 - k].ToString()));
                }
                // Byte 14 fills rows 24 to 31, but only rows that exist. A grid with, say, 28 rows
                // takes four flags from this byte and skips the rest, whereas rows 0 to 23 above
                // must exist or the write throws.
                str = this.showings(byArray[14]);
                for (int m = 0x18; m < 0x20; m++)
                {
                    if (ListDataGrid[3].RowCount > m)
                    {
                        ListDataGrid[3].Rows[m].Cells[byArray[6] - index].Value = Convert.ToBoolean(Convert.ToInt32(str[0x1f - m].ToString()));
                    }
                }
            }
            catch (Exception exception)
            {
                CError.WriteErrorFile(exception, true);
            }
        }

        /// <summary>
        /// Decodes one line-description packet for a GMV2Grand, GMV2_PU or GMV2Mag controller. It
        /// stores the device type of the line addressed by byte 6 and writes its name into the line
        /// grids. Depending on the device kind in byte 7, it also sets up key and relay tables,
        /// copies 32 flag bits into a flag grid, updates the beep and BLK settings, or adjusts the
        /// relay counters in infoCountData. ListDataGrid is indexed by position, so callers must
        /// pass the grids in the order this method uses (0 and 1 for line names, 2 for relay
        /// modules, 6, 7 and 9 for flags).
        /// </summary>
        private void SetSystemInDataGrid(byte[] byArray, List<DataGridView> ListDataGrid = null, TypeDeviceGM Typ = TypeDeviceGM.GMV2Grand, List<int> infoCountData = null)
        {
            try
            {
                // Only the PU and Mag cases create this object, and the Mag name lookups read
                // NameTypeDeviceMAG from it. In the GMV2Grand case it stays null.
                DescriptionTypDevice device = null;
                // Stays eUndefined for Grand and PU and for Mag addresses outside both line
                // ranges. Later branches send every lineType other than eOutLine to the in-line
                // grid and setters.
                TypeMAGLine lineType = TypeMAGLine.eUndefined;
                // index keeps the raw offset from 0x81 and is later passed with lineType to
                // InitTypeKeyForDevice and InitTypeRelayForDevice for Mag lines. lineIndex is the
                // position within the grid and the line arrays.
                int index = byArray[6] - 0x81;
                int lineIndex = byArray[6] - 0x81;
                switch (Typ)
                {
                    // For Grand the line is first reset to not used, so it stays not used unless a
                    // byte 7 branch below assigns a real type.
                    case TypeDeviceGM.GMV2Grand:
                        this.SetTypeDeviceInputLine(lineIndex, TypeDeviceInputLineGMV2.eNotUsed);
                        break;

                    case TypeDeviceGM.GMV2_PU:
                        lineIndex = byArray[6] - 0x7f;
                        if ((byArray[6] >= 0x89) && (byArray[6] < 0x94))
                        {
                            lineIndex = byArray[6] - 0x80;
                        }
                        else if (0x94 == byArray[6])
                        {
                            lineIndex = 0;
                        }
                        this.SetTypeDeviceInputLinePU(lineIndex, TypeDeviceInputLineGMPU.eNotUse);
                        device = new DescriptionTypDevice();
                        break;

                    case TypeDeviceGM.GMV2Mag:
                        if ((byArray[6] > 0x80) && (byArray[6] < 0xa1))
                        {
                            lineIndex = byArray[6] - 0x81;
                            lineType = TypeMAGLine.eOutLine;
                            this.SetTypeDeviceInputOutLineMAG(lineIndex, TypeDeviceInputLineGMMAG.eNotUse);
                        }
                        else if ((byArray[6] > 0xa1) && (byArray[6] < 0xc0))
                        {
                            lineIndex = byArray[6] - 0xa2;
                            // For external lines index becomes byte 6 minus 0x82, so 0xA2 gives 32
                            // and 0xBF gives 61. Key and relay setup therefore numbers external
                            // lines after the 32 out lines, whereas for out lines index equals
                            // lineIndex.
                            index--;
                            lineType = TypeMAGLine.eExternalLine;
                            this.SetTypeDeviceInputInLineMAG(lineIndex, TypeDeviceInputLineGMMAG.eNotUse);
                        }
                        device = new DescriptionTypDevice();
                        break;
                }
                // Byte 7 is compared with the integer values of TypeDeviceSoft to choose the
                // device kind. Each kind is handled once, and the PU and keyboard kinds are
                // checked in the else chain.
                if ((int)TypeDeviceSoft.eMainGMV2Grand == byArray[7])
                {
                    // A main GMV2Grand unit on a Grand or PU controller leaves the line as already
                    // reset and writes nothing else.
                    if (Typ != TypeDeviceGM.GMV2Mag)
                    {
                        return;
                    }
                    if (lineType == TypeMAGLine.eInLine)
                    {
                        this.SetTypeDeviceInputInLineMAG(lineIndex, TypeDeviceInputLineGMMAG.eGrandMag);
                        ListDataGrid[1].Rows[lineIndex].Cells[0].Value = device.NameTypeDeviceMAG[6];
                    }
                    // These defaults go by reference to GetStateBEEPAndBLK, which derives the beep
                    // and BLK settings from byte 0x13. The resulting values are then stored for
                    // this line.
                    TypeBreakBeep beep = TypeBreakBeep.m_In;
                    TypeBLK blk = TypeBLK.m_Fire;
                    this.GetStateBEEPAndBLK(byArray[0x13], ref beep, ref blk);
                    this.SetTypeBeep(lineIndex, beep);
                    this.SetTypeBLK(lineIndex, blk);
                }
                else
                {
                    // The PU main unit is handled here, and the method returns afterwards for
                    // every controller type, so none of the device-kind checks below run for it.
                    if ((int)TypeDeviceSoft.eMainGMV2_PU == byArray[7])
                    {
                        if (Typ == TypeDeviceGM.GMV2_PU)
                        {
                            ListDataGrid[1].Rows[lineIndex].Cells[0].Value = DescriptionTypDevice.NameTypeDevicePU[1];
                            // Byte 8 chooses the relay-module variant of the PU unit: 7, 11 and
                            // 0x13 select the RM, RM8 and RM16 variants and put the matching
                            // relay-module name in grid 2. Any other value selects the variant
                            // with no relay-module entry.
                            if (7 == byArray[8])
                            {
                                this.SetTypeDeviceInputLinePU(lineIndex, TypeDeviceInputLineGMPU.eBUPURIPRM);
                                this.InitTypeKeyForDevice(lineIndex, TypeDeviceInputLineGMPU.eBUPURIPRM);
                                this.InitTypeRelayForDevice(lineIndex, TypeDeviceInputLineGMPU.eBUPURIPRM);
                                // The relay-module grid is one row shorter than the line grid, so
                                // line n is shown in row n - 1. A line index of 0, from address
                                // 0x94, throws here and is logged.
                                ListDataGrid[2].Rows[lineIndex - 1].Cells[0].Value = DescriptionTypDevice.NameRelayModule[0];
                            }
                            else if (11 == byArray[8])
                            {
                                this.SetTypeDeviceInputLinePU(lineIndex, TypeDeviceInputLineGMPU.eBUPURIPRM8);
                                this.InitTypeKeyForDevice(lineIndex, TypeDeviceInputLineGMPU.eBUPURIPRM8);
                                this.InitTypeRelayForDevice(lineIndex, TypeDeviceInputLineGMPU.eBUPURIPRM8);
                                ListDataGrid[2].Rows[lineIndex - 1].Cells[0].Value = DescriptionTypDevice.NameRelayModule[1];
                            }
                            else if (0x13 == byArray[8])
                            {
                                this.SetTypeDeviceInputLinePU(lineIndex, TypeDeviceInputLineGMPU.eBUPURIPRM16);
                                this.InitTypeKeyForDevice(lineIndex, TypeDeviceInputLineGMPU.eBUPURIPRM16);
                                this.InitTypeRelayForDevice(lineIndex, TypeDeviceInputLineGMPU.eBUPURIPRM16);
                                ListDataGrid[2].Rows[lineIndex - 1].Cells[0].Value = DescriptionTypDevice.NameRelayModule[2];
                            }
                            else
                            {
                                this.SetTypeDeviceInputLinePU(lineIndex, TypeDeviceInputLineGMPU.eBUPURIP);
                                this.InitTypeKeyForDevice(lineIndex, TypeDeviceInputLineGMPU.eBUPURIP);
                                this.InitTypeRelayForDevice(lineIndex, TypeDeviceInputLineGMPU.eBUPURIP);
                            }
                        }
                        else if (Typ == TypeDeviceGM.GMV2Mag)
                        {
                            // On a Mag controller the main PU unit is named in the out-line grid
                            // (0) or the in-line grid (1) according to the address range, and it
                            // also takes its beep and BLK settings from byte 0x13.
                            if (lineType == TypeMAGLine.eOutLine)
                            {
                                this.SetTypeDeviceInputOutLineMAG(lineIndex, TypeDeviceInputLineGMMAG.eBUPURIP);
                                ListDataGrid[0].Rows[lineIndex].Cells[0].Value = device.NameTypeDeviceMAG[1];
                            }
                            else
                            {
                                this.SetTypeDeviceInputInLineMAG(lineIndex, TypeDeviceInputLineGMMAG.eBUPURIP);
                                ListDataGrid[1].Rows[lineIndex].Cells[0].Value = device.NameTypeDeviceMAG[1];
                            }
                            TypeBreakBeep beep3 = TypeBreakBeep.m_In;
                            TypeBLK blk2 = TypeBLK.m_Fire;
                            this.GetStateBEEPAndBLK(byArray[0x13], ref beep3, ref blk2);
                            this.SetTypeBeep(lineIndex, beep3);
                            this.SetTypeBLK(lineIndex, blk2);
                        }
                        return;
                    }
                    // This branch does not test Typ. It uses the Mag name table, so it expects
                    // device to have been created by the PU or Mag case.
                    if ((int)TypeDeviceSoft.eKeyBoardMagistrator == byArray[7])
                    {
                        if (lineType == TypeMAGLine.eOutLine)
                        {
                            this.SetTypeDeviceInputOutLineMAG(lineIndex, TypeDeviceInputLineGMMAG.eMag);
                            ListDataGrid[0].Rows[lineIndex].Cells[0].Value = device.NameTypeDeviceMAG[0];
                        }
                        else
                        {
                            this.SetTypeDeviceInputInLineMAG(lineIndex, TypeDeviceInputLineGMMAG.eKeyBoard);
                            ListDataGrid[1].Rows[lineIndex].Cells[0].Value = device.NameTypeDeviceMAG[0];
                        }
                        // Copies the 32 flag bits from bytes 11 to 14 into column lineIndex of
                        // grid 6. The bit order matches SetGroupSHInDataGrid, and rows above the
                        // grid's row count are skipped for the last byte only.
                        string str = this.showings(byArray[11]);
                        for (int i = 0; i < 8; i++)
                        {
                            ListDataGrid[6].Rows[i].Cells[lineIndex].Value = Convert.ToBoolean(Convert.ToInt32(str[7 - i].ToString()));
                        }
                        str = this.showings(byArray[12]);
                        for (int j = 8; j < 0x10; j++)
                        {
                            ListDataGrid[6].Rows[j].Cells[lineIndex].Value = Convert.ToBoolean(Convert.ToInt32(str[15 - j].ToString()));
                        }
                        str = this.showings(byArray[13]);
                        for (int k = 0x10; k < 0x18; k++)
                        {
                            ListDataGrid[6].Rows[k].Cells[lineIndex].Value = Convert.ToBoolean(Convert.ToInt32(str[0x17 - k].ToString()));
                        }
                        str = this.showings(byArray[14]);
                        for (int m = 0x18; m < 0x20; m++)
                        {
                            if (ListDataGrid[6].RowCount > m)
                            {
                                ListDataGrid[6].Rows[m].Cells[lineIndex].Value = Convert.ToBoolean(Convert.ToInt32(str[0x1f - m].ToString()));
                            }
                        }
                    }
                    else if ((int)TypeDeviceSoft.eKeyBoardPU == byArray[7])
                    {
                        // Sets only the name and the line type; no key, relay or flag tables are
                        // touched for this kind.
                        ListDataGrid[1].Rows[lineIndex].Cells[0].Value = DescriptionTypDevice.NameTypeDevicePU[0];
                        this.SetTypeDeviceInputLinePU(lineIndex, TypeDeviceInputLineGMPU.eKeyBoard);
                    }
                    else
                    {
                        if ((int)TypeDeviceSoft.eKeyBoardPK == byArray[7])
                        {
                            // The keyboard block on a Grand controller has its flags in grid 9,
                            // and on a Mag controller in grid 6. A PU controller gets no changes
                            // beyond the initial not-used reset.
                            if (Typ == TypeDeviceGM.GMV2Grand)
                            {
                                string bits;
                                int row;
                                ListDataGrid[1].Rows[lineIndex].Cells[0].Value = "Блок клавиатуры";
                                this.SetTypeDeviceInputLine(lineIndex, TypeDeviceInputLineGMV2.eKeyBoard);
                                bits = this.showings(byArray[11]);
                                for (row = 0; row < 8; row++)
                                {
                                    ListDataGrid[9].Rows[row].Cells[lineIndex].Value = Convert.ToBoolean(Convert.ToInt32(bits[7 - row].ToString()));
                                }
                                bits = this.showings(byArray[12]);
                                for (row = 8; row < 0x10; row++)
                                {
                                    ListDataGrid[9].Rows[row].Cells[lineIndex].Value = Convert.ToBoolean(Convert.ToInt32(bits[15 - row].ToString()));
                                }
                                bits = this.showings(byArray[13]);
                                for (row = 0x10; row < 0x18; row++)
                                {
                                    ListDataGrid[9].Rows[row].Cells[lineIndex].Value = Convert.ToBoolean(Convert.ToInt32(bits[0x17 - row].ToString()));
                                }
                                bits = this.showings(byArray[14]);
                                for (row = 0x18; row < 0x20; row++)
                                {
                                    if (ListDataGrid[9].RowCount > row)
                                    {
                                        ListDataGrid[9].Rows[row].Cells[lineIndex].Value = Convert.ToBoolean(Convert.ToInt32(bits[0x1f - row].ToString()));
                                    }
                                }
                            }
                            else if (Typ == TypeDeviceGM.GMV2Mag)
                            {
                                // In this branch the Mag keyboard is always stored as an out-line
                                // device in grid 0, whichever address range byte 6 fell in.
                                this.SetTypeDeviceInputOutLineMAG(lineIndex, TypeDeviceInputLineGMMAG.eKeyBoard);
                                ListDataGrid[0].Rows[lineIndex].Cells[0].Value = device.NameTypeDeviceMAG[0];
                                string magBits = this.showings(byArray[11]);
                                for (int n = 0; n < 8; n++)
                                {
                                    ListDataGrid[6].Rows[n].Cells[lineIndex].Value = Convert.ToBoolean(Convert.ToInt32(magBits[7 - n].ToString()));
                                }
                                magBits = this.showings(byArray[12]);
                                for (int row2 = 8; row2 < 0x10; row2++)
                                {
                                    ListDataGrid[6].Rows[row2].Cells[lineIndex].Value = Convert.ToBoolean(Convert.ToInt32(magBits[15 - row2].ToString()));
                                }
                                magBits = this.showings(byArray[13]);
                                for (int row3 = 0x10; row3 < 0x18; row3++)
                                {
                                    ListDataGrid[6].Rows[row3].Cells[lineIndex].Value = Convert.ToBoolean(Convert.ToInt32(magBits[0x17 - row3].ToString()));
                                }
                                magBits = this.showings(byArray[14]);
                                for (int row4 = 0x18; row4 < 0x20; row4++)
                                {
                                    if (ListDataGrid[6].RowCount > row4)
                                    {
                                        ListDataGrid[6].Rows[row4].Cells[lineIndex].Value = Convert.ToBoolean(Convert.ToInt32(magBits[0x1f - row4].ToString()));
                                    }
                                }
                            }
                        }
                        else if ((int)TypeDeviceSoft.eDeviceRelay == byArray[7])
                        {
                            if (Typ == TypeDeviceGM.GMV2Grand)
                            {
                                ListDataGrid[1].Rows[lineIndex].Cells[0].Value = "Блок Реле";
                                this.SetTypeDeviceInputLine(lineIndex, TypeDeviceInputLineGMV2.eRelayDevice);
                                this.InitTypeRelayForDevice(lineIndex, TypeDeviceInputLineGMV2.eRelayDevice);
                            }
                            else if (Typ == TypeDeviceGM.GMV2_PU)
                            {
                                ListDataGrid[1].Rows[lineIndex].Cells[0].Value = DescriptionTypDevice.NameTypeDevicePU[4];
                                this.SetTypeDeviceInputLinePU(lineIndex, TypeDeviceInputLineGMPU.eRelay);
                                this.InitTypeRelayForDevice(lineIndex, TypeDeviceInputLineGMPU.eRelay);
                            }
                            else if (Typ == TypeDeviceGM.GMV2Mag)
                            {
                                if (lineType == TypeMAGLine.eOutLine)
                                {
                                    this.SetTypeDeviceInputOutLineMAG(lineIndex, TypeDeviceInputLineGMMAG.eRelay);
                                    ListDataGrid[0].Rows[lineIndex].Cells[0].Value = device.NameTypeDeviceMAG[4];
                                    // infoCountData holds relay counters capped at 0x23 (35).
                                    // Element 1 is a total, element 2 a base count and element 3
                                    // the out-line relay count. Each out-line relay block adds 8
                                    // while the total is under 35, and the count is trimmed so
                                    // that base plus count does not exceed 35. For example, with
                                    // base 16 and count 16 the count rises to 24 and the total to
                                    // 40, so the count is cut to 35 - 16 = 19 while the total
                                    // stays 40.
                                    if (0x23 > infoCountData[1])
                                    {
                                        infoCountData[3] = infoCountData[3] + 8;
                                        infoCountData[1] = infoCountData[2] + infoCountData[3];
                                        if (0x23 < infoCountData[1])
                                        {
                                            infoCountData[3] = 0x23 - infoCountData[2];
                                        }
                                    }
                                }
                                else
                                {
                                    this.SetTypeDeviceInputInLineMAG(lineIndex, TypeDeviceInputLineGMMAG.eRelay);
                                    ListDataGrid[1].Rows[lineIndex].Cells[0].Value = device.NameTypeDeviceMAG[4];
                                    // For an in-line relay block, element 7 grows by 8 but is
                                    // capped at the room left under 35 by the total in element 1.
                                    // With a total of 32 there are 3 free slots, so a count of 0
                                    // becomes 3 rather than 8. If the total is already 35 or more,
                                    // the cap is zero or negative.
                                    int freeCount = 0x23 - infoCountData[1];
                                    infoCountData[7] = infoCountData[7] + 8;
                                    if (freeCount < infoCountData[7])
                                    {
                                        infoCountData[7] = freeCount;
                                    }
                                }
                                // Passes index rather than lineIndex, so the relay table sees
                                // external lines shifted past the out lines (see the Mag address
                                // mapping above).
                                this.InitTypeRelayForDevice(index, TypeDeviceInputLineGMMAG.eRelay, lineType);
                            }
                        }
                        else if ((int)TypeDeviceSoft.eDeviceKey == byArray[7])
                        {
                            if (Typ == TypeDeviceGM.GMV2Grand)
                            {
                                ListDataGrid[1].Rows[lineIndex].Cells[0].Value = "Блок Ключей";
                                this.SetTypeDeviceInputLine(lineIndex, TypeDeviceInputLineGMV2.eKeyDevice);
                                this.InitTypeKeyForDevice(lineIndex, TypeDeviceInputLineGMV2.eKeyDevice);
                            }
                            else if (Typ == TypeDeviceGM.GMV2_PU)
                            {
                                ListDataGrid[1].Rows[lineIndex].Cells[0].Value = DescriptionTypDevice.NameTypeDevicePU[3];
                                this.SetTypeDeviceInputLinePU(lineIndex, TypeDeviceInputLineGMPU.eKey);
                                this.InitTypeKeyForDevice(lineIndex, TypeDeviceInputLineGMPU.eKey);
                            }
                            else if (Typ == TypeDeviceGM.GMV2Mag)
                            {
                                if (lineType == TypeMAGLine.eOutLine)
                                {
                                    this.SetTypeDeviceInputOutLineMAG(lineIndex, TypeDeviceInputLineGMMAG.eKey);
                                    ListDataGrid[0].Rows[lineIndex].Cells[0].Value = device.NameTypeDeviceMAG[3];
                                }
                                else
                                {
                                    this.SetTypeDeviceInputInLineMAG(lineIndex, TypeDeviceInputLineGMMAG.eKey);
                                    ListDataGrid[1].Rows[lineIndex].Cells[0].Value = device.NameTypeDeviceMAG[3];
                                }
                                this.InitTypeKeyForDevice(index, TypeDeviceInputLineGMMAG.eKey, lineType);
                            }
                        }
                        else if ((int)TypeDeviceSoft.eAccessPort == byArray[7])
                        {
                            // The access port has no Typ check and is always stored as a Grand
                            // line type.
                            ListDataGrid[1].Rows[lineIndex].Cells[0].Value = "Порт Доступа";
                            this.SetTypeDeviceInputLine(lineIndex, TypeDeviceInputLineGMV2.ePortAccess);
                            string portBits = this.showings(byArray[11]);
                            for (int bit0 = 0; bit0 < 8; bit0++)
                            {
                                // Flags go to grid 7 starting at row 8, with the column one less
                                // than the line index. Bits 0 to 31 land in rows 8 to 39.
                                ListDataGrid[7].Rows[8 + bit0].Cells[lineIndex - 1].Value = Convert.ToBoolean(Convert.ToInt32(portBits[7 - bit0].ToString()));
                            }
                            portBits = this.showings(byArray[12]);
                            for (int bit1 = 8; bit1 < 0x10; bit1++)
                            {
                                ListDataGrid[7].Rows[8 + bit1].Cells[lineIndex - 1].Value = Convert.ToBoolean(Convert.ToInt32(portBits[15 - bit1].ToString()));
                            }
                            portBits = this.showings(byArray[13]);
                            for (int bit2 = 0x10; bit2 < 0x18; bit2++)
                            {
                                ListDataGrid[7].Rows[8 + bit2].Cells[lineIndex - 1].Value = Convert.ToBoolean(Convert.ToInt32(portBits[0x17 - bit2].ToString()));
                            }
                            portBits = this.showings(byArray[14]);
                            // Only rows below the row count are written for the last byte, so with
                            // 36 rows availableRows is 28 and bits 24 to 27 are written while bits
                            // 28 to 31 are skipped.
                            int availableRows = ListDataGrid[7].RowCount - 8;
                            for (int bit3 = 0x18; bit3 < 0x20; bit3++)
                            {
                                if (availableRows > bit3)
                                {
                                    ListDataGrid[7].Rows[8 + bit3].Cells[lineIndex - 1].Value = Convert.ToBoolean(Convert.ToInt32(portBits[0x1f - bit3].ToString()));
                                }
                            }
                        }
                        else if ((int)TypeDeviceSoft.eDeviceGSM == byArray[7])
                        {
                            // The GSM dialer block is named for Grand and Mag controllers only. On
                            // PU the line stays at the not-used type set at the start.
                            if (Typ == TypeDeviceGM.GMV2Grand)
                            {
                                ListDataGrid[1].Rows[lineIndex].Cells[0].Value = "Блок Автодозвона";
                                this.SetTypeDeviceInputLine(lineIndex, TypeDeviceInputLineGMV2.eGSMDevice);
                            }
                            else if (Typ == TypeDeviceGM.GMV2Mag)
                            {
                                if (lineType == TypeMAGLine.eOutLine)
                                {
                                    this.SetTypeDeviceInputOutLineMAG(lineIndex, TypeDeviceInputLineGMMAG.eGSMModule);
                                    ListDataGrid[0].Rows[lineIndex].Cells[0].Value = device.NameTypeDeviceMAG[5];
                                }
                                else
                                {
                                    this.SetTypeDeviceInputInLineMAG(lineIndex, TypeDeviceInputLineGMMAG.eGSMModule);
                                    ListDataGrid[1].Rows[lineIndex].Cells[0].Value = device.NameTypeDeviceMAG[5];
                                }
                            }
                        }
                        else if ((int)TypeDeviceSoft.eDeviceBY == byArray[7])
                        {
                            // The BY block is named for PU and Mag controllers. On PU it also sets
                            // up key and relay tables, and on Mag it takes beep and BLK settings
                            // from byte 0x13 like the main units.
                            if (Typ == TypeDeviceGM.GMV2_PU)
                            {
                                ListDataGrid[1].Rows[lineIndex].Cells[0].Value = DescriptionTypDevice.NameTypeDevicePU[2];
                                this.SetTypeDeviceInputLinePU(lineIndex, TypeDeviceInputLineGMPU.eBUPU);
                                this.InitTypeKeyForDevice(lineIndex, TypeDeviceInputLineGMPU.eBUPU);
                                this.InitTypeRelayForDevice(lineIndex, TypeDeviceInputLineGMPU.eBUPU);
                            }
                            else if (Typ == TypeDeviceGM.GMV2Mag)
                            {
                                if (lineType == TypeMAGLine.eOutLine)
                                {
                                    this.SetTypeDeviceInputOutLineMAG(lineIndex, TypeDeviceInputLineGMMAG.eBUPU);
                                    ListDataGrid[0].Rows[lineIndex].Cells[0].Value = device.NameTypeDeviceMAG[2];
                                }
                                else
                                {
                                    this.SetTypeDeviceInputInLineMAG(lineIndex, TypeDeviceInputLineGMMAG.eBUPU);
                                    ListDataGrid[1].Rows[lineIndex].Cells[0].Value = device.NameTypeDeviceMAG[2];
                                }
                                TypeBreakBeep beep4 = TypeBreakBeep.m_In;
                                TypeBLK blk3 = TypeBLK.m_Fire;
                                this.GetStateBEEPAndBLK(byArray[0x13], ref beep4, ref blk3);
                                this.SetTypeBeep(lineIndex, beep4);
                                this.SetTypeBLK(lineIndex, blk3);
                            }
                        }
                        else if ((int)TypeDeviceSoft.eUnknown == byArray[7])
                        {
                            // An unknown device sets the not-used type and label explicitly, which
                            // repeats the reset done before the switch and also writes the name
                            // cell.
                            if (Typ == TypeDeviceGM.GMV2Grand)
                            {
                                ListDataGrid[1].Rows[lineIndex].Cells[0].Value = "Не используется";
                                this.SetTypeDeviceInputLine(lineIndex, TypeDeviceInputLineGMV2.eNotUsed);
                            }
                            else if (Typ == TypeDeviceGM.GMV2_PU)
                            {
                                ListDataGrid[1].Rows[lineIndex].Cells[0].Value = DescriptionTypDevice.NameTypeDevicePU[6];
                                this.SetTypeDeviceInputLinePU(lineIndex, TypeDeviceInputLineGMPU.eNotUse);
                            }
                            else if (Typ == TypeDeviceGM.GMV2Mag)
                            {
                                if (lineType == TypeMAGLine.eOutLine)
                                {
                                    this.SetTypeDeviceInputOutLineMAG(lineIndex, TypeDeviceInputLineGMMAG.eNotUse);
                                    ListDataGrid[0].Rows[lineIndex].Cells[0].Value = device.NameTypeDeviceMAG[7];
                                }
                                else
                                {
                                    this.SetTypeDeviceInputInLineMAG(lineIndex, TypeDeviceInputLineGMMAG.eNotUse);
                                    ListDataGrid[1].Rows[lineIndex].Cells[0].Value = device.NameTypeDeviceMAG[7];
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                // Any failure, such as a null or too-short ListDataGrid or infoCountData, a short
                // packet, or a row index out of range, ends processing of this packet at that
                // point. Writes made before the failure remain in place.
                CError.WriteErrorFile(exception, true);
            }
        }
    }
}
