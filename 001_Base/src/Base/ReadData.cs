/*
 * Wraps a Data store built for one device type and adds the protocol and grid handling around it.
 * Incoming frames are checked by an 8-bit CRC or by an additive 32-bit sum, outgoing request
 * frames are filled in place, and counters and sizes are packed into bit fields. Most type getters
 * and setters pass straight to NewData, while the code and grid methods turn relay, key, beep and
 * block types into protocol numbers or single checked grid rows. The UpdateSetting methods parse a
 * column header into block and output numbers, subtract the outputs of earlier blocks, and edit
 * one parameter object. UI helpers re-run themselves on the control's thread, and the MAG helpers
 * share line totals through static State fields.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using BaseWinForm;

using Microsoft.Win32;

namespace Base
{
	/// <summary>
	/// State kept between calls is NewData, TypeForum, the discovery cursor nNumberDevice and the
	/// reused CompareLog value. The MAG update methods also read and write static State fields
	/// (TypeLine, nCountRelayOut, nCountKeyOut), so their results depend on earlier calls.
	/// </summary>
	public class ReadData
    {
		/// <summary>
		/// These delegates match the three UI update methods so that each method can hand itself to
		/// Control.Invoke and run again, with the same arguments, on the thread that owns the
		/// control.
		/// </summary>
		private delegate void ProgressBarDelegate(ProgressBar ProgressBarForChange, long value, TypeUpdateProgressBar TypProgress);
		private delegate void TextSetDelegate(Label labelChange, string value, TypWindows Typ, ProgressBar ProgressBar1 = null);
        private delegate void ToolStripBarDelegate(Form FormChange, ToolStripProgressBar ProgressBarForChange);
		
		/// <summary>
		/// The device type is fixed here and decides how the Data store is built; later calls
		/// cannot change it, and the Typ arguments of other methods are passed on separately.
		/// </summary>
		public ReadData(TypeDeviceGM Typ)
		{
			NewData = new Data(Typ);
		}
		/// <summary>
		/// Backing store for all configuration. Nearly every getter and setter below forwards to
		/// it, so its index ranges and exceptions apply to those wrappers as well.
		/// </summary>
		private Data NewData;
        /// <summary>
        /// Only SetTypeForum writes this field and only GetTypeForum reads it; no other method in
        /// this class uses it.
        /// </summary>
        private TypeForums TypeForum;

        private CRC crc = new CRC();    // Класс для работы с CRC

        /// <summary>
        /// Result holder reused by IncItemLog. ItemsLog is a value type (ConvertLimitTextToByte
        /// assigns the fields of an unassigned local), so each return hands out a copy, while the
        /// field keeps the last split until the next call.
        /// </summary>
        private ItemsLog CompareLog = new ItemsLog();

        /// <summary>
        /// Cursor for CrcFindDeviceMaster. The value 253 makes the next probe go to address 253;
        /// values 0 to 32 make it go to address 50 plus the value. ResetIndexDevice puts it back to
        /// 253.
        /// </summary>
        private int nNumberDevice = 253;

        // Получить активное количество реле указанной группы  

        public string CheckGroup(DataGridView dataGridView, int nGroupRelay, ref int nCount, int nOffsetColumn = 32, int nOffsetRows = 0, int nOffsetSH = 0)
        {
            // Fallback limits when nGroupRelay is not 1 to 4: rows 8 down to 1, with nOffsetRows
            // ignored.
            int ncount_in = 8;
            int lastcount = 0;
            // Определяем лимиты для подсчета
            if (nGroupRelay == 1)
            {
                // Each group spans eight rows and the loop walks from ncount_in down to lastcount
                // + 1. For group 2 with nOffsetRows 0 that is rows 16 down to 9.
                ncount_in = 8 + nOffsetRows;
                lastcount = nOffsetRows;
            }
            else if (nGroupRelay == 2)
            {
                ncount_in = 16 + nOffsetRows;
                lastcount = 8 + nOffsetRows;
            }
            else if (nGroupRelay == 3)
            {
                ncount_in = 24 + nOffsetRows;
                lastcount = 16 + nOffsetRows;
            }
            else if (nGroupRelay == 4)
            {
                ncount_in = 32 + nOffsetRows;
                lastcount = 24 + nOffsetRows;
            }

            // Starts as null; appending an int to a null string yields just its digit, so the
            // first step gives "1" or "0" with no prefix.
            string str = null;
            // Определяем какие реле включены в группе
            try
            {
                // Rows before nOffsetSH are not part of any group, so they are removed from the
                // usable count here and added back when the row is indexed.
                int nCountRow = dataGridView.RowCount - nOffsetSH;

                // Counting down puts the highest-numbered relay in the leftmost character.
                // Example: group 1 with rows 1 and 3 checked gives "00000101" and adds 2 to
                // nCount, which is only added to and never reset here.
                for (int i = ncount_in; i > lastcount; i--)
                {
                    // i is 1-based within the usable rows, so a group that runs past the end of
                    // the grid is padded with zeros instead of indexing out of range.
                    if (nCountRow < i)
                    {
                        str = str + 0;
                    }
                    else if ((bool)dataGridView.Rows[nOffsetSH + i - 1].Cells[State.nNumberSh - nOffsetColumn].Value)
                    {
                        str = str + 1;
                        nCount += 1;
                    }
                    else
                    {
                        str = str + 0;
                    }
                }
            }
            catch (Exception ex)
            {
                // A null or non-bool cell throws on the cast; the error is logged and the partial
                // string built so far is returned, which may still be null.
                CError.WriteErrorFile(ex, true);
            }

            return str;
        }

        /// <summary>
        /// Adds one step to a status-strip progress bar. Off the UI thread it re-invokes itself
        /// through the form and returns, so the increment happens once, on the UI thread.
        /// </summary>
        public void UpdateStripProgressBar(Form FormChange, ToolStripProgressBar ProgressBarForChange)   // Для изменения прогресс бара
        {
            if (FormChange.InvokeRequired)
            {
                FormChange.Invoke(new ToolStripBarDelegate(UpdateStripProgressBar), new object[] { FormChange, ProgressBarForChange });
                return;
            }

            // The guard stops at Maximum, so extra calls after completion leave the bar full;
            // assigning a Value above Maximum would throw.
            if (ProgressBarForChange.Maximum > ProgressBarForChange.Value)
            {
                ProgressBarForChange.Value++;
            }
        }
		/// <summary>
		/// Moves a progress bar during transfers, marshalling to the bar's thread first.
		/// eGetAuvtoUpdate adds one step and uses value only in the guard, eOnlyFlashMem jumps to
		/// value, and any other TypProgress changes nothing.
		/// </summary>
		public void UpdateProgressBar(ProgressBar ProgressBarForChange, long value, TypeUpdateProgressBar TypProgress = TypeUpdateProgressBar.eGetAuvtoUpdate)   // Для изменения прогресс бара
        {
            if (ProgressBarForChange.InvokeRequired)
			{
				ProgressBarForChange.Invoke(new ProgressBarDelegate(UpdateProgressBar), new object[] { ProgressBarForChange, value, TypProgress });
                return;
			}
            // Both guards must hold: the bar is not yet full and value is below Maximum. Example:
            // with Maximum 100 and Value 40, value 100 changes nothing, while value 60 with
            // eOnlyFlashMem sets Value to 60.
            if (ProgressBarForChange.Maximum > ProgressBarForChange.Value && ProgressBarForChange.Maximum > (int)value)
            {
				if(TypProgress == TypeUpdateProgressBar.eGetAuvtoUpdate)
				{
					ProgressBarForChange.Value++;
				}
                else if (TypProgress == TypeUpdateProgressBar.eOnlyFlashMem)
				{
					ProgressBarForChange.Value = (int)value;
				}
            }
		}
		/// <summary>
		/// Sets a status label's text for the given window type, styles it bold and underlined, and
		/// centres it horizontally in its parent. With a progress bar it also moves the label to
		/// half the bar's Top. Window types not listed keep the old text but are still restyled and
		/// re-centred.
		/// </summary>
		public void UpdateText(Label labelChange, string value, TypWindows Typ, ProgressBar ProgressBar1 = null)
		{
			// Invoke blocks the worker until the UI thread has run the same call, so the label is
			// updated before the worker continues.
			if(labelChange.InvokeRequired)
			{
                TextSetDelegate TextSet = new TextSetDelegate(UpdateText);
                labelChange.Invoke(TextSet, new object[] { labelChange, value, Typ, ProgressBar1 });
				return;				
			}
			// A new Font is created only when either style is missing, so repeated calls do not
			// build a new font each time.
			if (!labelChange.Font.Bold || !labelChange.Font.Underline)
				labelChange.Font = new Font(labelChange.Font, FontStyle.Bold | FontStyle.Underline);
			if (Typ == TypWindows.eLoadLogMAG)
			{
				// The total in the text is fixed per window type; value is inserted as given, so
				// callers pass the count already formatted.
				labelChange.Text = "Прочитано " + value + " из 7499";
			}
            else if(Typ == TypWindows.eLoadLog || Typ == TypWindows.eLoadLogGM)
            {
                labelChange.Text = "Прочитано " + value + " из 1023";
            }
			else if(Typ == TypWindows.eLoadConfig || Typ == TypWindows.eSaveConfig || Typ == TypWindows.eDefaultSetingDevice)
			{
				// Config load, save and default-settings windows show value verbatim as the whole
				// text.
				labelChange.Text = value;
			}

			// Centring needs a parent; a label without one keeps its position and size.
			Control control = labelChange.Parent;

			if(control != null)
			{
				if(ProgressBar1 != null)
				{
					// Example: a bar with Top 60 puts the label's Top at 30, halfway between the
					// parent's top edge and the bar.
					int top = (ProgressBar1.Top)/2;
					labelChange.Top = top;
				}
				// Left is half the parent width minus half the label width; a parent 400 wide and
				// a label 120 wide give Left 140.
				int width_parent = control.Width / 2;
				int width = labelChange.Width / 2;
				labelChange.Left = width_parent - width;
			}
		}

        /// <summary>
        /// Accepts a frame only when its last byte equals crc.CRC_8(0, byArray, 0). On a match the
        /// whole array, checksum byte included, is handed to NewData.DATA to fill the grids and
        /// counters; otherwise false is returned and NewData is not touched.
        /// </summary>
        public bool GetData(byte[] byArray, TypeDeviceGM Typ, List<DataGridView> ListDataGrid = null, List<int> infoCountData = null)
        {            
			if (byArray[byArray.Length-1] == crc.CRC_8(0, byArray, 0))
			{
				NewData.DATA(byArray, Typ, ListDataGrid, infoCountData);
				return true;
			}
			return false;
		}
        /// <summary>
        /// Checks a frame in the 125 format by recomputing the additive checksum on a copy and
        /// comparing the 32-bit values read back from both arrays. Only a match lets NewData.DATA
        /// parse the frame.
        /// </summary>
        public bool GetData125(byte[] byArray, TypeDeviceGM Typ, List<DataGridView> ListDataGrid = null, List<int> infoCountData = null)
        {          
            // The copy is needed because SetCrc125 writes into the array it is given; the received
            // checksum must stay intact for the comparison.
            byte[] byCrc = (byte[])byArray.Clone();
            // The checksum occupies the four bytes ending at Length - 2, exactly where
            // CrcToLong125 reads them; the final byte is outside it.
            SetCrc125(ref byCrc, byArray.Length - 2);
            if (CrcToLong125(byArray) != CrcToLong125(byCrc))
            {
                return false;
            }
            // Parsing gets the full array, including the four checksum bytes and the final byte.
            NewData.DATA(byArray,Typ,ListDataGrid,infoCountData);
            return true;
        }
        /// <summary>
        /// Returns the 8-bit CRC widened to long without storing it anywhere in the array.
        /// </summary>
        public long GetCrc(byte[] byArray)
        {
            return crc.CRC_8(0, byArray, 0);    
        }

        public long GetCrc32(byte[] byArray, int nOffset = 0)
        {
            return 0;
        }

        /// <summary>
        /// Fills a fixed acknowledge header in bytes 0 to 2, clears bytes 4 and 5, then stores
        /// crc.CRC_8 of the array in byte 5. Byte 3 is left as the caller set it. Byte 5 is zero
        /// while the CRC runs, so its earlier contents cannot affect the result.
        /// </summary>
        public void CrcOk(ref byte[] byArray)
        {         
            byArray[0] = 170;
            byArray[1] = 0;
            byArray[2] = 50;
            byArray[4] = 0;
            byArray[5] = 0;
            byArray[5] = (byte)crc.CRC_8(0, byArray, 0);
        }

        /// <summary>
        /// Computes the additive checksum of the 125 frames and writes it into the four bytes
        /// ending at nIndexCrc. Bytes 4 and 5 give the data length n (high byte first), and the sum
        /// covers bytes 0 to n + 5, each added together with its own index. The 32-bit result is
        /// stored most significant byte first at nIndexCrc going downward, so the least significant
        /// byte lands at nIndexCrc - 3.
        /// </summary>
        public void SetCrc125(ref byte[] byArray,int nIndexCrc)
        {
            // Example from GetDataFrom125: bytes 4 and 5 are 0 and 4, so n is 4 and the loop
            // covers bytes 0 to 9.
            int nCountData = byArray[4] * 256 + byArray[5];
            Int64 sum = 0;
            for (int i = 0; i < nCountData + 6; i++)
            {
                // Adding i makes the sum depend on byte positions as well as values. For
                // GetDataFrom125 the bytes add to 56 and the indexes 0 to 9 to 45, giving 101.
                sum = sum + byArray[i] + i;
            }

            string str = string.Empty;
            // The sum is written out as a binary string, left-padded with zeros to 32 characters,
            // and then cut into four groups of eight.
            string tmp = Convert.ToString(sum, 2);

            if (tmp.Length < 32)
            {
                for (int nCountZero = 32 - tmp.Length, j = 0; j < nCountZero; j++)
                {
                    str += "0";
                }
                str += tmp;
            }
            string ByteBIN = null;
            // Group i, with 0 the most significant, goes to nIndexCrc - i. For 101 the groups are
            // 0, 0, 0, 101, so with nIndexCrc 13 bytes 13, 12 and 11 become 0 and byte 10 becomes
            // 101.
            for (int i = 0; i < 4; i++)
            {
                ByteBIN = string.Empty;
                for (int j = 0; j < 8; j++)
                {
                    ByteBIN = ByteBIN + str[8 * i + j];
                }

                byArray[nIndexCrc - i] = Convert.ToByte(Convert.ToInt32(ByteBIN, 2));    
            }
        }

        /// <summary>
        /// Writes a fixed 12-byte command; nothing is computed here, so every byte comes from the
        /// constants below and the array must hold at least 12 bytes.
        /// </summary>
        public void Reset125(ref byte[] byArray)
        {
            byArray[0] = 50;
            byArray[1] = 1;
            byArray[2] = 40;
            byArray[3] = 53;
            byArray[4] = 0;
            byArray[5] = 1;
            byArray[6] = 20;
            byArray[7] = 186;
            byArray[8] = 0;
            byArray[9] = 0;
            byArray[10] = 0;
            byArray[11] = 46;
        }

        /// <summary>
        /// Builds a 15-byte request in the 125 format: bytes 4 and 5 declare four data bytes (6 to
        /// 9), all zero, byte 14 is a fixed trailer, and the checksum goes into bytes 10 to 13.
        /// </summary>
        public void GetDataFrom125(ref byte[] byArray)
        {
            byArray[0] = 50;
            byArray[1] = 2;
            byArray[2] = 0;
            byArray[3] = 0;
            byArray[4] = 0;
            byArray[5] = 4;
            byArray[6] = 0;
            byArray[7] = 0;
            byArray[8] = 0;
            byArray[9] = 0;
            byArray[10] = 0;
            byArray[11] = 0;
            byArray[12] = 0;
            byArray[13] = 0;
            byArray[14] = 46;

            // Must run after every other byte is set, because the checksum covers bytes 0 to 9
            // exactly as filled above.
            SetCrc125(ref byArray,13);
        }

        /// <summary>
        /// Same layout as CrcOk but with 51 in byte 1 and 0 in byte 2; byte 3 again comes from the
        /// caller and byte 5 is cleared before the CRC.
        /// </summary>
        public void CrcSMSOk(ref byte[] byArray)
        {
            byArray[0] = 170;
            byArray[1] = 51;
            byArray[2] = 0;
            byArray[4] = 0;
            byArray[5] = 0;
            byArray[5] = (byte)crc.CRC_8(0, byArray, 0);
        }
        /// <summary>
        /// Like CrcOk but addressed to the given device in byte 1. The address is passed by ref but
        /// only read.
        /// </summary>
        public void CrcUpdateOk(ref byte[] byArray,ref byte byAddressDevice)
        {
            byArray[0] = 170;
            byArray[1] = byAddressDevice;
            byArray[2] = 50;
            byArray[4] = 0;
            byArray[5] = 0;
            byArray[5] = (byte)crc.CRC_8(0, byArray, 0);
        }

        /// <summary>
        /// Builds one discovery probe per call and advances the address cursor. The first call
        /// after construction or ResetIndexDevice probes 253, later calls probe 50, 51 and so on up
        /// to 82. Each call also clears State.bMaster.
        /// </summary>
        public bool CrcFindDeviceMaster(ref byte[] byArray, ref byte byAddressDevice)
        {
            byArray[0] = 170;
            // The chosen address goes both into the frame and back to the caller through
            // byAddressDevice.
            byArray[1] = byAddressDevice = (byte)((nNumberDevice == 253) ? 253 : (50 + nNumberDevice));
            byArray[2] = 0;
            byArray[4] = 0;
            byArray[5] = 0;
            byArray[5] = (byte)crc.CRC_8(0, byArray, 0);
            nNumberDevice++;
            State.bMaster = false;
            // Order of the tests matters: 254 must be caught first so that the 253 probe returns
            // true and the next call starts at 50; the second test ends a sweep when the cursor
            // reaches 33.
            if (nNumberDevice > 253)
            {
                nNumberDevice = 0;
            }
            else if (nNumberDevice > 32)
            {
                // False means the probe just built, to address 82, is the last of the sweep;
                // byArray still holds a valid frame, and the next call starts again at 50 rather
                // than 253.
                nNumberDevice = 0;
                return false;
            }
            return true;
        }
        /// <summary>
        /// Same frame shape as CrcUpdateOk but with 0 in byte 2; it returns true on every call.
        /// </summary>
        public bool RebootDevice(ref byte[] byArray, ref byte byAddressDevice)
        {
            byArray[0] = 170;
            byArray[1] = byAddressDevice;
            byArray[2] = 0;
            byArray[4] = 0;
            byArray[5] = 0;
            byArray[5] = (byte)crc.CRC_8(0, byArray, 0);
            return true;
        }
        /// <summary>
        /// Advances a packed counter byte by one in its low four bits only. The byte is split into
        /// two high bits, two middle bits and a four-bit low field; the low field wraps from 15 to
        /// 0 without carry, so the upper four bits keep their values. Example: 159 (10 01 1111)
        /// becomes 144 (10 01 0000), and 5 becomes 6.
        /// </summary>
        public long IncCounter(byte number)
        {
            string low = null;
            string medium = null;
            string high = null;
            string out_str = null;
            // PadLeft makes the text exactly eight digits for every byte, which selects the
            // eight-digit split further down.
            string str = Convert.ToString(number, 2).PadLeft(8, '0');
        
            try
            {
                if (str.Length < 5)
                {
                    for (int i = 0; i < str.Length; i++)
                    {
                        if (i < 4)
                        {
                            low = low + str[i].ToString();
                        }
                        else if (i < 6)
                        {
                            medium = medium + "0";
                        }
                        else
                        {
                            high = high + "0";
                        }
                    }
                }
                else if (str.Length < 7)
                {
                    for (int i = 0; i < str.Length; i++)
                    {
                        if (i < 2)
                        {
                            medium = medium + str[i].ToString();
                        }
                        else if (i < 6)
                        {
                            low = low + str[i].ToString();
                        }
                        else
                        {
                            high = high + "0";
                        }
                    }
                }
                else if (str.Length < 9)
                {
                    for (int i = 0; i < str.Length; i++)
                    {
                        if (i < 2)
                        {
                            high = high + str[i].ToString();
                        }
                        else if (i < 4)
                        {
                            medium = medium + str[i].ToString();
                        }
                        else
                        {
                            low = low + str[i].ToString();
                        }
                    }
                }

                // Incrementing 1111 gives 10000; dropping its leading digit below wraps the field
                // back to 0000.
                int nLow = Convert.ToInt32(low, 2); nLow++;
                int nMedium = Convert.ToInt32(medium, 2);
                int nHigh = Convert.ToInt32(high, 2);

                low = Convert.ToString(nLow, 2);
                if(low.Length > 4)
                {
                    low = low.Remove(0,1);
                }
                medium = Convert.ToString(nMedium, 2);
                high = Convert.ToString(nHigh, 2);

                // high is left unpadded, which does not shift anything because it is the leftmost
                // part; medium and low are padded so each field keeps its bit positions.
                out_str = high + medium.PadLeft(2, '0') + low.PadLeft(4, '0');
            }
			catch (Exception ex)
			{
				CError.WriteErrorFile(ex, true);
			}
            // If an exception left out_str null, Convert.ToInt32 of a null string returns 0.
            return Convert.ToInt32(out_str, 2);        
        }
        /// <summary>
        /// Splits a non-negative number into the bits above the lowest eight (higt) and the lowest
        /// eight (low), that is number / 256 and number % 256. Example: 300 is 100101100, giving
        /// higt 1 and low 44.
        /// </summary>
        public ItemsLog IncItemLog(int number)
        {
            string high = null;
            string low = null;
             
            string str = Convert.ToString(number, 2);
            try
            {
                // Everything except the last eight binary digits goes to high; one pass over the
                // string routes each digit by its position.
                if (str.Length > 8)
                {
                    for (int i = 0; i < str.Length; i++)
                    {
                        if (i < str.Length-8)
                        {
                            high = high + str[i].ToString();
                        }
                        else
                        {
                            low = low + str[i].ToString();
                        }
                    }
                }
                else
                {
                    // Values of 255 or less fill low directly and return before any parsing, with
                    // higt 0.
                    CompareLog.low = number;
                    CompareLog.higt = 0;
                    return CompareLog;
                }
                int nlow = Convert.ToInt32(low, 2);
                int nhigt = Convert.ToInt32(high, 2);

                CompareLog.higt = nhigt;
                CompareLog.low = nlow;
               
            }
            catch (Exception ex)
            {
                CError.WriteErrorFile(ex, true);
            }
            return CompareLog;
        }
        /// <summary>
        /// Inverse of IncItemLog: joins higt's binary digits with low padded to eight, so the
        /// result is higt * 256 + low while low stays within 0 to 255. Example: higt 1 and low 44
        /// give 300. Parse failures are logged and give 0.
        /// </summary>
        public int GetSizePaket(ItemsLog item)
        {
            string high = Convert.ToString(item.higt,2);
            string low = Convert.ToString(item.low, 2).PadLeft(8, '0');
            string out_str = null;

            int nout_str = 0;
            try
            {
                out_str = high + low;
                nout_str = Convert.ToInt32(out_str, 2);
            }
            catch(Exception ex)
            {
                CError.WriteErrorFile(ex, true);
            }
            return nout_str;
        }
        /// <summary>
        /// Reads the four checksum bytes written by SetCrc125 and rebuilds the 32-bit value, most
        /// significant first. For the GetDataFrom125 frame it reads bytes 13, 12, 11 and 10 as 0,
        /// 0, 0 and 101 and returns 101. Arrays of fewer than five bytes throw on indexing, which
        /// is logged and yields 0.
        /// </summary>
        public long CrcToLong125(byte[] byArray)
        {
            long CrcLong = 0;
            string bit_str = null;
            try
            {
                // i takes Length - 2 down to Length - 5; each byte is padded to eight binary
                // digits, so the joined string has 32 digits.
                for (int i = byArray.Length - 2; i > byArray.Length - 6; i-- )
                {
                    bit_str += Convert.ToString(byArray[i], 2).PadLeft(8, '0');
                }
                CrcLong = Convert.ToInt64(bit_str, 2);
            }
            catch(Exception ex)
            {
                CError.WriteErrorFile(ex, true);
            }
            return CrcLong;
        }
        public void ResetIndexDevice()
        {
            nNumberDevice = 253;
        }
        /// <summary>
        /// Fills the fixed part of a short command: byte 0 is 170, byte 4 is 1 and byte 6 is 0,
        /// while bytes 2 and 5 depend on GMUpdate. For an operation not listed, bytes 2 and 5 keep
        /// what the caller left; bytes 1 and 3 are not written here.
        /// </summary>
        public void SetDefaultReset(ref byte[] DefaultConfig, TypeOperationGMUpdate GMUpdate)
        {
            try
            {
                DefaultConfig[0] = 170;
                DefaultConfig[4] = 1;
                if (GMUpdate == TypeOperationGMUpdate.eDefaultSetings)
                {
                    DefaultConfig[2] = 0;
                    // Default settings and flash erase share byte 2 = 0 and differ only in byte 5,
                    // which takes the State constant for the operation; reset uses 160.
                    DefaultConfig[5] = State.ID_REQUEST;
                }
                else if (GMUpdate == TypeOperationGMUpdate.eClearCrc)
                {
                    DefaultConfig[2] = 0;
                    DefaultConfig[5] = State.ERASE_FLASH;
                }
                else if (GMUpdate == TypeOperationGMUpdate.eResetDevice)
                {
                    DefaultConfig[2] = 0;
                    DefaultConfig[5] = 160;
                }
                DefaultConfig[6] = 0;
            }
            catch (Exception ex)
            {
                CError.WriteErrorFile(ex, true);
            }
        }
        /// <summary>
        /// Passes the caller's ReadData, grid list and count list by ref so that
        /// NewData.DefaultDevice works on those same objects; the device type defaults to
        /// GMV2Grand.
        /// </summary>
        public void DefaultDevice(ref ReadData infoData, ref List<DataGridView> ListDataGrid, ref List<int> infoCountData,TypeDeviceGM Typ = TypeDeviceGM.GMV2Grand)
        {
            NewData.DefaultDevice(ref infoData, ref ListDataGrid, ref infoCountData,Typ);
        }
        public void FindGroupManaged(List<DataGridView> ListDataGrid , List<int> infoCountData)
        {
            NewData.FindGroupManaged(ListDataGrid, infoCountData);
        }
        /// <summary>
        /// The status-strip time is updated on every call; the tool-strip time is updated as well
        /// only in the m_Reg program type and when a tool strip is given, and Typ is used only for
        /// that second call.
        /// </summary>
        public void GetTime(StatusStrip DataForChange, byte[] byArray, ToolStrip StripButton = null, TypeDeviceGM Typ = TypeDeviceGM.GMV2Grand)
        {
            NewData.GetTime(DataForChange, byArray);

			if((CSettingProgramm.GetTypeProgram() == TypeProgramm.m_Reg) && (StripButton != null))
            {
                NewData.GetTimeTool(StripButton, byArray,Typ);
            }
        }
        public void SetDateTime(ref byte[] byArray)
        {
            NewData.SetDateTime(ref byArray);
        }
        public TypeShDevice GetTypeSH(int index)
        {
            return NewData.GetTypeSH(index);
        }
        public int GetCodeTypeSH(int index)
        {
            return NewData.GetCodeTypeSH(index);
        }
        /// <summary>
        /// Maps the zone type to its Russian display name: security, fire or technological. Any
        /// other type, or an exception from NewData, gives the 'not used' text.
        /// </summary>
        public string GetTypeSHText(int index)
        {
            try
            {
                // NewData.GetTypeSH is called again for each comparison; an exception from any of
                // these calls is logged and falls through to 'not used'.
                if (NewData.GetTypeSH(index) == TypeShDevice.m_Protective)
                {
                    return "Охранный";
                }
                else if (NewData.GetTypeSH(index) == TypeShDevice.m_Firefighter)
                {
                    return "Пожарный";
                }
                else if (NewData.GetTypeSH(index) == TypeShDevice.m_Technological)
                {
                    return "Технологический";
                }
            }
            catch(Exception ex)
            {
                CError.WriteErrorFile(ex, true);
            }
            return "Не используется";
        }
        public string GetTypeSHTextReduction(int index)
        {
            return NewData.GetTypeSHTextReduction(index);
        }
        public void SetTypeSH(int index, TypeShDevice str)
        {
            NewData.SetTypeSH(index, str);
        }
        public TypeRelayDevice GetTypeRelay(int index)
        {
            return NewData.GetTypeRelay(index);
        }
		/// <summary>
		/// Groups relay types into the zone classes of the 125 model: both protective variants
		/// count as security, firefighter as fire, fault as any zone, and every other type as not
		/// used.
		/// </summary>
		public TypeZoneSecurityOrFireGM125 GetTypeZoneForRelay(int index)
		{
			if(NewData.GetTypeRelay(index) == TypeRelayDevice.m_Protective || NewData.GetTypeRelay(index) == TypeRelayDevice.m_ProtectiveAlarm)
			{
				return TypeZoneSecurityOrFireGM125.eSecurity;
			}
			else if(NewData.GetTypeRelay(index) == TypeRelayDevice.m_Firefighter)
			{
				return TypeZoneSecurityOrFireGM125.eFire;
			}
			else if(NewData.GetTypeRelay(index) == TypeRelayDevice.m_Fault)
			{
				return TypeZoneSecurityOrFireGM125.eAny;
			}
			return TypeZoneSecurityOrFireGM125.eNotUse;
		}
        public string GetTypeRelayText(int index)
        {
            return "Не используется";
        }
        public string GetTypeRelayTextReduction(int index)
        {
            return NewData.GetTypeRelayTextReduction(index);
        }
        /// <summary>
        /// 125-model relay codes: firefighter 1, fault 2, protective 3, protective with alarm 4.
        /// Any other type, or an exception from NewData, gives 0.
        /// </summary>
        public int GetCodeTypeRelay125(int index)
        {
            try
            {
                if (NewData.GetTypeRelay(index) == TypeRelayDevice.m_Firefighter)
                {
                    return 1;
                }
                else if (NewData.GetTypeRelay(index) == TypeRelayDevice.m_Fault)
                {
                    return 2;
                }
                else if (NewData.GetTypeRelay(index) == TypeRelayDevice.m_Protective)
                {
                    return 3;
                }
                else if (NewData.GetTypeRelay(index) == TypeRelayDevice.m_ProtectiveAlarm)
                {
                    return 4;
                }
            }
            catch (Exception ex)
            {
                CError.WriteErrorFile(ex, true);
            }
            return 0;
        }
        /// <summary>
        /// Relay codes for the other models, 8 to 15. Firefighter and fire both encode as 8, then
        /// fault 9, protective 10, protective alarm 11, technological 12, attention 13, start 14
        /// and starting 15; anything else gives 0.
        /// </summary>
        public int GetCodeTypeRelay(int index)
        {
            try
            {
                if (NewData.GetTypeRelay(index) == TypeRelayDevice.m_Firefighter || NewData.GetTypeRelay(index) == TypeRelayDevice.m_Fire)
                {
                    return 8;
                }
                else if (NewData.GetTypeRelay(index) == TypeRelayDevice.m_Fault)
                {
                    return 9;
                }
                else if (NewData.GetTypeRelay(index) == TypeRelayDevice.m_Protective)
                {
                    return 10;
                }
                else if (NewData.GetTypeRelay(index) == TypeRelayDevice.m_ProtectiveAlarm)
                {
                    return 11;
                }
                else if (NewData.GetTypeRelay(index) == TypeRelayDevice.m_Technological)
                {
                    return 12;
                }
                else if (NewData.GetTypeRelay(index) == TypeRelayDevice.m_Attention)
                {
                    return 13;
                }
                else if (NewData.GetTypeRelay(index) == TypeRelayDevice.m_Start)
                {
                    return 14;
                }
                else if (NewData.GetTypeRelay(index) == TypeRelayDevice.m_Starting)
                {
                    return 15;
                }
            }
            catch (Exception ex)
            {
                CError.WriteErrorFile(ex, true);
            }
            return 0;
        }
        public void SetTypeRelay(int index, TypeRelayDevice str)
        {
            NewData.SetTypeRelay(index, str);
        }
        /// <summary>
        /// Shows a relay's type as a single checked row in column nIndex: row 0 gets the short type
        /// text, rows 1 to 7 are cleared, then one row is set true. Row 1 is the fallback for
        /// unlisted types, including technological, which also shows a 'not used' message box.
        /// </summary>
        public void SetTypeRelayToDataGrid(DataGridView Grid, TypeDeviceGM type, int nIndex)
        {
            try
            {
                int value = 1;
                // value starts at 1, the row checked when no listed type matches.
                if(NewData.GetTypeRelay(nIndex) == TypeRelayDevice.m_Fault)
                {
                    value = 5;
                }
                else if(NewData.GetTypeRelay(nIndex) == TypeRelayDevice.m_Firefighter)
                {
                    value = 4;
                }
                else if(NewData.GetTypeRelay(nIndex) == TypeRelayDevice.m_Protective)
                {
                    value = 2;
                }
                else if(NewData.GetTypeRelay(nIndex) == TypeRelayDevice.m_ProtectiveAlarm)
                {
                    value = 3;
                }
                else if(NewData.GetTypeRelay(nIndex) == TypeRelayDevice.m_Technological)
                {
                    MessageBox.Show("Не используется");
                }

                    for (int i = 1; i < 8; i++)
                    {
                        Grid.Rows[i].Cells[nIndex].Value = false;
                        Grid.Rows[0].Cells[nIndex].Value = NewData.GetTypeRelayTextReduction(nIndex);
                    }

                    // Set after the clearing loop so it ends up the only true cell among rows 1 to
                    // 7: fault 5, firefighter 4, protective alarm 3, protective 2.
                    Grid.Rows[value].Cells[nIndex].Value = true;
            }
            catch (Exception ex)
            {
                CError.WriteErrorFile(ex, true);
            }
        }
        public TypeRelayDevice GetTypeRelayFromText(string str)
        {
            return NewData.GetTypeRelayFromText(str);
        }
        public TypeKeyDevice GetTypeKey(int index)
        {
            return NewData.GetTypeKey(index);
        }
        public TypeKeyDevice GetTypeKeyFromText(string str)
        {
            return NewData.GetTypeKeyFromText(str);
        }
		/// <summary>
		/// Fire zones use the two exit variants and both voice-messaging types; fault, light alarm
		/// and constant siren serve any zone; every other key type is not used.
		/// </summary>
		public TypeZoneSecurityOrFireGM125 GetTypeZoneForKey(int index)
		{
			if(NewData.GetTypeKey(index) == TypeKeyDevice.m_Exit_var1 || NewData.GetTypeKey(index) == TypeKeyDevice.m_Exit_var2 || NewData.GetTypeKey(index) == TypeKeyDevice.m_Voice_Messaging || NewData.GetTypeKey(index) == TypeKeyDevice.m_Voice_Messaging_5m)
			{
				return TypeZoneSecurityOrFireGM125.eFire;
			}
			else if(NewData.GetTypeKey(index) == TypeKeyDevice.m_Fault || NewData.GetTypeKey(index) == TypeKeyDevice.m_LightAlarm || NewData.GetTypeKey(index) == TypeKeyDevice.m_Siren_Const)
			{
				return TypeZoneSecurityOrFireGM125.eAny;
			}
			return TypeZoneSecurityOrFireGM125.eNotUse;
		}
        /// <summary>
        /// 125-model key codes: light alarm 1, constant siren 2, exit variant 1 is 3, exit variant
        /// 2 is 4, fault 5, and 0 for anything else.
        /// </summary>
        public int GetCodeTypeKey125(int index)
        {
            try
            {
                if (NewData.GetTypeKey(index) == TypeKeyDevice.m_LightAlarm)
                {
                    return 1;
                }
                else if (NewData.GetTypeKey(index) == TypeKeyDevice.m_Siren_Const)
                {
                    return 2;
                }
                else if (NewData.GetTypeKey(index) == TypeKeyDevice.m_Exit_var1)
                {
                    return 3;
                }
                else if (NewData.GetTypeKey(index) == TypeKeyDevice.m_Exit_var2)
                {
                    return 4;
                }
                else if (NewData.GetTypeKey(index) == TypeKeyDevice.m_Fault)
                {
                    return 5;
                }
            }
            catch (Exception ex)
            {
                CError.WriteErrorFile(ex, true);
            }
            return 0;
        }
        /// <summary>
        /// Key codes for the other models. The numbers 10 and 11 are not produced; fire 8, fault 9
        /// and technological through starting (12 to 15) use the same numbers as the matching relay
        /// codes.
        /// </summary>
        public int GetCodeTypeKey(int index)
        {
            try
            {
                if (NewData.GetTypeKey(index) == TypeKeyDevice.m_LightAlarm)
                {
                    return 1;
                }
                else if (NewData.GetTypeKey(index) == TypeKeyDevice.m_Siren_5m)
                {
                    return 2;
                }
                else if (NewData.GetTypeKey(index) == TypeKeyDevice.m_Siren_Const)
                {
                    return 3;
                }
                else if (NewData.GetTypeKey(index) == TypeKeyDevice.m_Exit_var1)
                {
                    return 4;
                }
                else if (NewData.GetTypeKey(index) == TypeKeyDevice.m_Exit_var2)
                {
                    return 5;
                }
                else if(NewData.GetTypeKey(index) == TypeKeyDevice.m_Voice_Messaging)
                {
                    return 6;
                }
                else if (NewData.GetTypeKey(index) == TypeKeyDevice.m_Voice_Messaging_5m)
                {
                    return 7;
                }
                else if (NewData.GetTypeKey(index) == TypeKeyDevice.m_Fire)
                {
                    return 8;
                }
                else if (NewData.GetTypeKey(index) == TypeKeyDevice.m_Fault)
                {
                    return 9;
                }
                else if (NewData.GetTypeKey(index) == TypeKeyDevice.m_Technological)
                {
                    return 12;
                }
                else if (NewData.GetTypeKey(index) == TypeKeyDevice.m_Attention)
                {
                    return 13;
                }
                else if (NewData.GetTypeKey(index) == TypeKeyDevice.m_Start)
                {
                    return 14;
                }
                else if (NewData.GetTypeKey(index) == TypeKeyDevice.m_Starting)
                {
                    return 15;
                }
                else if (NewData.GetTypeKey(index) == TypeKeyDevice.m_AutomationOff)
                {
                    return 16;
                }
                else if (NewData.GetTypeKey(index) == TypeKeyDevice.m_GoAway)
                {
                    return 17;
                }
                else if (NewData.GetTypeKey(index) == TypeKeyDevice.m_NoCome)
                {
                    return 18;
                }

            }
            catch (Exception ex)
            {
                CError.WriteErrorFile(ex, true);
            }
            return 0;
        }
        public string GetTypeKeyText(int index)
        {
            return "Не используется";
        }
        public string GetTypeKeyTextReduction(int index)
        {
            return NewData.GetTypeKeyTextReduction(index);
        }
        public void SetTypeKey(int index, TypeKeyDevice str)
        {
            NewData.SetTypeKey(index, str);
        }
        /// <summary>
        /// Same pattern as SetTypeRelayToDataGrid but over rows 1 to 9: fault 9, exit variants 5
        /// and 6, light alarm 2, sirens 3 and 4, voice messaging 7 and 8. Technological shows the
        /// 'not used' box and, like any unlisted type, checks row 1.
        /// </summary>
        public void SetTypeKeyToDataGrid(DataGridView Grid, TypeDeviceGM type, int nIndex)
        {
            try
            {
                int value = 1;
                if (NewData.GetTypeKey(nIndex) == TypeKeyDevice.m_Fault)
                {
                    value = 9;
                }else if (NewData.GetTypeKey(nIndex) == TypeKeyDevice.m_Exit_var1)
                {
                    value = 5;
                }
                else if (NewData.GetTypeKey(nIndex) == TypeKeyDevice.m_Exit_var2)
                {
                    value = 6;
                }
                else if (NewData.GetTypeKey(nIndex) == TypeKeyDevice.m_LightAlarm)
                {
                    value = 2;
                }
                else if (NewData.GetTypeKey(nIndex) == TypeKeyDevice.m_Siren_5m)
                {
                    value = 3;
                }
                else if (NewData.GetTypeKey(nIndex) == TypeKeyDevice.m_Siren_Const)
                {
                    value = 4;
                }
                else if (NewData.GetTypeKey(nIndex) == TypeKeyDevice.m_Technological)
                {
                    MessageBox.Show("Не используется");
                }
                else if (NewData.GetTypeKey(nIndex) == TypeKeyDevice.m_Voice_Messaging)
                {
                    value = 7;
                }
                else if (NewData.GetTypeKey(nIndex) == TypeKeyDevice.m_Voice_Messaging_5m)
                {
                    value = 8;
                }
                // Row 0 receives the short key type text; rows 1 to 9 are cleared before a single
                // one is checked.
                for (int i = 1; i < 10; i++)
                {
                    Grid.Rows[i].Cells[nIndex].Value = false;
                    Grid.Rows[0].Cells[nIndex].Value = NewData.GetTypeKeyTextReduction(nIndex);
                }
                Grid.Rows[value].Cells[nIndex].Value = true;
            }
            catch(Exception ex)
            {
                CError.WriteErrorFile(ex, true);
            }
        }
        public TypeBreakBeep GetTypeBeep(int index)
        {
            return NewData.GetTypeBeep(index);
        }
        /// <summary>
        /// Beep codes: no gives 1, yes gives 2, anything else 0.
        /// </summary>
        public int GetCodeTypeBeep(int index)
        {
            try
            {
                if (NewData.GetTypeBeep(index) == TypeBreakBeep.m_No)
                {
                    return 1;
                }
                else if (NewData.GetTypeBeep(index) == TypeBreakBeep.m_Yes)
                {
                    return 2;
                }
            }
            catch (Exception ex)
            {
                CError.WriteErrorFile(ex, true);
            }
            return 0;
        }
        /// <summary>
        /// Takes the name from the device description's NameOutBeep list: entry 1 for no, 2 for
        /// yes, and entry 0 otherwise or after a logged exception. The description is fetched
        /// before the try, so an exception there reaches the caller.
        /// </summary>
        public string GetTypeBeepText(int index)
        {
            DescriptionTypDevice DescriptonDevice = NewData.GetDescription();
            try
            {
                if (NewData.GetTypeBeep(index) == TypeBreakBeep.m_No)
                {
                    return DescriptonDevice.NameOutBeep[1];
                }
                else if (NewData.GetTypeBeep(index) == TypeBreakBeep.m_Yes)
                {
                    return DescriptonDevice.NameOutBeep[2];
                }
            }
            catch(Exception ex)
            {
				CError.WriteErrorFile(ex, true);
            }
            return DescriptonDevice.NameOutBeep[0];
        }

        /// <summary>
        /// Writes two groups into column nIndex: beep in rows 1 to 3 and block in rows 5 to 7, with
        /// row 4 left alone. Beep no checks row 3, yes row 2, other row 1; block no checks row 7,
        /// fire row 6, other row 5. There is no try block, so grid errors reach the caller.
        /// </summary>
        public void SetTypeBeepAndBlkToDatagrid(DataGridView Grid, int nIndex)
        {
            for (int i = 1; i < 4; i++)
            {
                Grid.Rows[i].Cells[nIndex].Value = false;
            }

            int value = 1;
            if(NewData.GetTypeBeep(nIndex) == TypeBreakBeep.m_No)
            {
                value = 3;
            }
            else if(NewData.GetTypeBeep(nIndex) == TypeBreakBeep.m_Yes)
            {
                value = 2;
            }
            Grid.Rows[value].Cells[nIndex].Value = true;

            for (int i = 5; i < 8; i++)
            {
                Grid.Rows[i].Cells[nIndex].Value = false;
            }

            value = 5;
            if (NewData.GetTypeBLK(nIndex) == TypeBLK.m_No)
            {
                value = 7;
            }
            else if(NewData.GetTypeBLK(nIndex) == TypeBLK.m_Fire)
            {
                value = 6;
            }
            Grid.Rows[value].Cells[nIndex].Value = true;
        }

        public void SetTypeBeep(int index, TypeBreakBeep str)
        {
            NewData.SetTypeBeep(index, str);
        }
        public TypeBLK GetTypeBLK(int index)
        {
            return NewData.GetTypeBLK(index);
        }
        /// <summary>
        /// Same scheme as GetTypeBeepText using NameBlockDevice: entry 1 for no, 2 for fire, 0
        /// otherwise.
        /// </summary>
        public string GetTypeBLKText(int index)
        {
            DescriptionTypDevice DescriptonDevice = NewData.GetDescription();
            try
            {
                if (NewData.GetTypeBLK(index) == TypeBLK.m_No)
                {
                    return DescriptonDevice.NameBlockDevice[1];
                }
                else if (NewData.GetTypeBLK(index) == TypeBLK.m_Fire)
                {
                    return DescriptonDevice.NameBlockDevice[2];
                }
            }
            catch (Exception ex)
            {
				CError.WriteErrorFile(ex, true);
            }
            return DescriptonDevice.NameBlockDevice[0];
        }
        public void SetTypeBLK(int index, TypeBLK str)
        {
            NewData.SetTypeBLK(index, str);
        }
        public int GetGodeBEEPAndBLK(int nIndex)
        {
            return NewData.GetGodeBEEPAndBLK(nIndex);
        }
       
     
        /// <summary>
        /// Grand-model input-line codes: eSHDevice 6, eRelayDevice 9, eKeyDevice 10, ePortAccess
        /// 11, eGSMDevice 13, and 255 for any other type.
        /// </summary>
        public int GetCodeTypeDeviceInputLine(int index)
        {
            if(NewData.GetTypeDeviceInputLine(index) == TypeDeviceInputLineGMV2.eSHDevice)
            {
                return 6;
            }
            else if (NewData.GetTypeDeviceInputLine(index) == TypeDeviceInputLineGMV2.eRelayDevice)
            {
                return 9;
            }
            else if (NewData.GetTypeDeviceInputLine(index) == TypeDeviceInputLineGMV2.eKeyDevice)
            {
                return 10;
            }
            else if(NewData.GetTypeDeviceInputLine(index) == TypeDeviceInputLineGMV2.ePortAccess)
            {
                return 11;
            }
            else if (NewData.GetTypeDeviceInputLine(index) == TypeDeviceInputLineGMV2.eGSMDevice)
            {
                return 13;
            }
            return 255;
        }

        /// <summary>
        /// True when any configured line slot holds a GSM module. Other device types return false
        /// without scanning.
        /// </summary>
        public bool IsCheckGSMDevice(TypeDeviceGM Type)
        {
            if (Type == TypeDeviceGM.GMV2Grand)
            {
                // Slot counts differ per model: 30 for Grand, 30 in-line plus 32 out-line for MAG,
                // 20 for PU.
                for (int i = 0; i < 30; i++)
                {
                    if (GetTypeDeviceInputLine(i) == TypeDeviceInputLineGMV2.eGSMDevice)
                    {
                        return true;
                    }
                }
            }
            else if (Type == TypeDeviceGM.GMV2Mag)
            {
                for (int i = 0; i < 30; i++)
                {
                    if (GetTypeDeviceInputInLineMAG(i) == TypeDeviceInputLineGMMAG.eGSMModule)
                    {
                        return true;
                    }
                }
                for (int i = 0; i < 32; i++)
                {
                    if (GetTypeDeviceInputOutLineMAG(i) == TypeDeviceInputLineGMMAG.eGSMModule)
                    {
                        return true;
                    }
                }
            }
            else if (Type == TypeDeviceGM.GMV2_PU)
            {
                for (int i = 0; i < 20; i++)
                {
                    if (GetTypeDeviceInputLinePU(i) == TypeDeviceInputLineGMPU.eGSMModule)
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        public TypeDeviceInputLineGMV2 GetTypeDeviceInputLine(int index)
        {
            return NewData.GetTypeDeviceInputLine(index);
        }
        public void SetTypeDeviceInputLine(int index, TypeDeviceInputLineGMV2 type)
        {
            NewData.SetTypeDeviceInputLine(index, type);
        }
		public void SetTypeDeviceInputLine125(int index, TypeDeviceInputLineGM125 type)
		{
			NewData.SetTypeDeviceInputLine125(index,type);
		}
		public TypeDeviceInputLineGM125 GetTypeDeviceInputLine125(int index)
		{
			return NewData.GetTypeDeviceInputLine125(index);
		}
        /// <summary>
        /// Only lines of type eAPS count as visible; every other type is hidden.
        /// </summary>
        public bool IsVisibleDeviceGM125(int nIndex)
        {
            return NewData.GetTypeDeviceInputLine125(nIndex) == TypeDeviceInputLineGM125.eAPS;
        }

        public int GetCodeTypeDeviceInputLinePU(int index)
        {
            return NewData.GetCodeTypeDeviceInputLinePU(index);
        }
        /// <summary>
        /// Sub-type codes for PU line devices. The BUPU family returns 1, 3, 7, 11 and 19 and relay
        /// blocks 8, the same per-block relay counts that UpdateSettingRelay adds when it skips
        /// earlier blocks; key blocks also return 8.
        /// </summary>
        public int GetCodeSubTypeDeviceInputLinePU(int index)
        {
            if(NewData.GetTypeDeviceInputLinePU(index) == TypeDeviceInputLineGMPU.eRelay)
            {
                return 8;
            }else if (NewData.GetTypeDeviceInputLinePU(index) == TypeDeviceInputLineGMPU.eKey)
            {
                return 8;
            }
			else if(NewData.GetTypeDeviceInputLinePU(index) == TypeDeviceInputLineGMPU.eBUPU)
			{
				return 1;
			}
			else if(NewData.GetTypeDeviceInputLinePU(index) == TypeDeviceInputLineGMPU.eBUPURIP)
			{
				return 3;
			}
			else if(NewData.GetTypeDeviceInputLinePU(index) == TypeDeviceInputLineGMPU.eBUPURIPRM)
			{
				return 7;
			}
			else if(NewData.GetTypeDeviceInputLinePU(index) == TypeDeviceInputLineGMPU.eBUPURIPRM8)
			{
				return 11;
			}
			else if(NewData.GetTypeDeviceInputLinePU(index) == TypeDeviceInputLineGMPU.eBUPURIPRM16)
			{
				return 19;
			}
            return 0;
        }
        public void SetTypeDeviceInputLinePU(int index, TypeDeviceInputLineGMPU type)
        {
            NewData.SetTypeDeviceInputLinePU(index,type);
        }

        public TypeDeviceInputLineGMPU GetTypeDeviceInputLinePU(int index)
        {
            return NewData.GetTypeDeviceInputLinePU(index);
        }

        public void SetTypeDeviceInputOutLineMAG(int index, TypeDeviceInputLineGMMAG type)
        {
            NewData.SetTypeDeviceInputOutLineMAG(index,type);
        }

        public TypeDeviceInputLineGMMAG GetTypeDeviceInputOutLineMAG(int index)
        {
            return NewData.GetTypeDeviceInputOutLineMAG(index);
        }

        public void SetTypeDeviceInputInLineMAG(int index, TypeDeviceInputLineGMMAG type)
        {
            NewData.SetTypeDeviceInputInLineMAG(index,type);
        }
        public TypeDeviceInputLineGMMAG GetTypeDeviceInputInLineMAG(int index)
        {
            return NewData.GetTypeDeviceInputInLineMAG(index);
        }
        public int GetIndexNextDeviceForKeyMAG(int nIndex)
        {
            return NewData.GetIndexNextDeviceForKeyMAG(nIndex);
        }

        public string GetTextTypeDeviceInputInLineMAG(int index)
        {
            return NewData.GetTextTypeDeviceInputInLineMAG(index);
        }
        /// <summary>
        /// Only BUPU, BUPURIP and GrandMag in-line devices are visible; all other in-line types are
        /// hidden.
        /// </summary>
        public bool IsVisibleDeviceInLineMAG(int index)
        {
            if (GetTypeDeviceInputInLineMAG(index) == TypeDeviceInputLineGMMAG.eBUPU
                || GetTypeDeviceInputInLineMAG(index) == TypeDeviceInputLineGMMAG.eBUPURIP
                || GetTypeDeviceInputInLineMAG(index) == TypeDeviceInputLineGMMAG.eGrandMag)
            {
                return true;
            }
            return false;
        }

        public int GetCodeTypeDeviceLineMAG(int index, TypeMAGLine Line)
        {
            return NewData.GetCodeTypeDeviceLineMAG(index, Line);
        }
        public void InitTypeRelayForDevice(int nNumber, TypeDeviceInputLineGMV2 GM)
        {
            NewData.InitTypeRelayForDevice(nNumber, GM);
        }
        public void InitTypeRelayForDevice(int nNumber, TypeDeviceInputLineGMPU PU)
        {
            NewData.InitTypeRelayForDevice(nNumber, PU);
        }
        public void InitTypeRelayForDevice(int nNumber, TypeDeviceInputLineGMMAG MAG, TypeMAGLine Type)
        {
            NewData.InitTypeRelayForDevice(nNumber, MAG, Type);
        }

        public void InitTypeKeyForDevice(int nNumber, TypeDeviceInputLineGMV2 GM)
        {
            NewData.InitTypeKeyForDevice(nNumber,GM);
        }
        public void InitTypeKeyForDevice(int nNumber, TypeDeviceInputLineGMPU PU)
        {
            NewData.InitTypeKeyForDevice(nNumber, PU);
        }
        public void InitTypeKeyForDevice(int nNumber, TypeDeviceInputLineGMMAG MAG, TypeMAGLine Type)
        {
            NewData.InitTypeKeyForDevice(nNumber, MAG, Type);
        }

        public CInfoAboutRelay GetTypeRelayForDevice(int nNumber)
        {
            return NewData.GetTypeRelayForDevice(nNumber);
        }
        public CInfoAboutKey GetTypeKeyForDevice(int nNumber)
        {
            return NewData.GetTypeKeyForDevice(nNumber);
        }

        public void AddOrDeleteRMFromDevice(int nNumber,TypeCommandRM Type, TypeDeviceGM TypeGm)
        {
            NewData.AddOrDeleteRMFromDevice(nNumber,Type, TypeGm);
        }

        /// <summary>
        /// Sets the type of one MAG relay from a column header. The block number sits after the
        /// first four characters up to the first newline, the relay number after the last "Реле",
        /// and an optional last line "Внут" or "Внеш" picks the line. The relay's place inside its
        /// block is the global relay number minus the relays of earlier blocks on the same line,
        /// minus one.
        /// </summary>
        public void UpdateSettingRelayMAG(string strText, TypeRelayDevice inMAG, int nItems)
        {
            try
            {
                // TypeLine is shared static state. It is reset first, so a header whose marker
                // matches neither word leaves it eUndefined and the method returns before editing
                // anything.
                State.TypeLine = TypeMAGLine.eUndefined;
                int nIndex = strText.IndexOf("\n");
                string nNumberDevice;
                if (nIndex != -1)
                {
                    // Substring starts at 4, so four characters precede the block number. A header
                    // with no newline means block 1 on the eOutLine line.
                    nNumberDevice = strText.Substring(4, nIndex - 4);
                }
                else
                {
                    nNumberDevice = "1";
                    State.TypeLine = TypeMAGLine.eOutLine;
                }

                // "Реле" is four characters long, so adding 4 points just past the word, at the
                // relay number.
                int nNumberrele = (strText.LastIndexOf("Реле") + 4);
                int lastN = strText.LastIndexOf("\n");
                string out_str = null;
                string str = null;
                if (lastN != -1)
                {
                    // With a newline the relay number ends at the last newline and the text after
                    // it is the line marker.
                    out_str = strText.Substring(nNumberrele, lastN - nNumberrele);
                    lastN++;
                    str = strText.Substring(lastN, strText.Length - lastN);

                    if (str == "Внут")
                    {
                        State.TypeLine = TypeMAGLine.eOutLine;
                    }
                    else if (str == "Внеш")
                    {
                        State.TypeLine = TypeMAGLine.eExternalLine;
                    }
                }
                else
                {
                    out_str = strText.Substring(nNumberrele, strText.Length - nNumberrele);
                }
                // A non-numeric relay number makes Convert.ToInt32 throw; the exception is logged
                // and nothing is changed.
                int nNumberRele = Convert.ToInt32(out_str);


                // With a block header the numbering starts 3 above the block relays; a bare header
                // without a newline starts at 0.
                int nCountDevice = 3;
                if (nIndex == -1)
                {
                    nCountDevice = 0;
                }
                TypeDeviceInputLineGMMAG str_in;
                int OffsetAddress = 0;

                // Example on eOutLine: for block 2 with block 1 an eRelay, nCountDevice is 3 + 8 =
                // 11, so relay 13 becomes position 13 - 11 - 1 = 1 in block 2's list.
                if (State.TypeLine == TypeMAGLine.eOutLine)
                {
                    for (int i = 0; i < Convert.ToInt32(nNumberDevice) - 1; i++)
                    {
                        str_in = GetTypeDeviceInputOutLineMAG(i);
                        if (str_in == TypeDeviceInputLineGMMAG.eRelay)
                        {
                            // Only eRelay blocks add relays on the MAG lines; other block types
                            // add none.
                            nCountDevice += 8;
                        }
                    }

                    // The total of out-line relays is computed over all 32 out-line slots and kept
                    // in State.nCountRelayOut. Once non-zero it is not recomputed here, and the
                    // external-line branch only reads it.
                    if (State.nCountRelayOut == 0)
                    {
                        for (int i = 0; i < 32; i++)
                        {
                            str_in = GetTypeDeviceInputOutLineMAG(i);
                            if (str_in == TypeDeviceInputLineGMMAG.eRelay)
                            {
                                State.nCountRelayOut += 8;
                            }
                        }
                    }
                }
                else if(State.TypeLine == TypeMAGLine.eExternalLine)
                {
                    for (int i = 0; i < Convert.ToInt32(nNumberDevice) - 1; i++)
                    {
                        str_in = GetTypeDeviceInputInLineMAG(i);
                        if (str_in == TypeDeviceInputLineGMMAG.eRelay)
                        {
                            nCountDevice += 8;
                        }
                    }

                    // External-line relay numbers continue after all out-line relays, and their
                    // blocks are stored 32 entries later in the device list.
                    nCountDevice += State.nCountRelayOut;
                    OffsetAddress = 32;
                }
                else if(State.TypeLine == TypeMAGLine.eUndefined)
                {
                    return;
                }


                // Device list indexes are zero-based: block n on the out line is n - 1, on the
                // external line n + 31.
                CInfoAboutRelay InfoRele = GetTypeRelayForDevice(Convert.ToInt32(nNumberDevice) + OffsetAddress - 1);
                if (InfoRele.Count() == 0)
                {
                    MessageBox.Show("Не созданны реле для данного блока", "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }

                ParameterRelay param = null;

                // The list index is the relay's position inside its block; nItems is stored with
                // the new type in param.nIndex.
                param = InfoRele.Get(nNumberRele - nCountDevice - 1);
                param.Relay = inMAG;
                param.nIndex = nItems;
            }
            catch (Exception ex)
            {
				CError.WriteErrorFile(ex, true);
            }
        }

        /// <summary>
        /// Same header parsing and offset counting as the type overload. Row 10 sets the delay and
        /// row 11 the value; other rows show a 'wrong row' message and change nothing. nValue is
        /// cast to uint, so a negative number turns into a large value.
        /// </summary>
        public void UpdateSettingRelayMAG(string strText, int nValue, int nItems)
        {
            try
            {
                State.TypeLine = TypeMAGLine.eUndefined;
                int nIndex = strText.IndexOf("\n");
                string nNumberDevice;
                if (nIndex != -1)
                {
                    nNumberDevice = strText.Substring(4, nIndex - 4);
                }
                else
                {
                    nNumberDevice = "1";
                    State.TypeLine = TypeMAGLine.eOutLine;
                }

                int nNumberrele = (strText.LastIndexOf("Реле") + 4);
                int lastN = strText.LastIndexOf("\n");
                string out_str = null;
                string str = null;
                if (lastN != -1)
                {
                    out_str = strText.Substring(nNumberrele, lastN - nNumberrele);
                    lastN++;
                    str = strText.Substring(lastN, strText.Length - lastN);

                    if (str == "Внут")
                    {
                        State.TypeLine = TypeMAGLine.eOutLine;
                    }
                    else if (str == "Внеш")
                    {
                        State.TypeLine = TypeMAGLine.eExternalLine;
                    }
                }
                else
                {
                    out_str = strText.Substring(nNumberrele, strText.Length - nNumberrele);
                }
                int nNumberRele = Convert.ToInt32(out_str);


                int nCountDevice = 3;
                if (nIndex == -1)
                {
                    nCountDevice = 0;
                }
                TypeDeviceInputLineGMMAG str_in;
                int OffsetAddress = 0;

                if (State.TypeLine == TypeMAGLine.eOutLine)
                {
                    for (int i = 0; i < Convert.ToInt32(nNumberDevice) - 1; i++)
                    {
                        str_in = GetTypeDeviceInputOutLineMAG(i);
                        if (str_in == TypeDeviceInputLineGMMAG.eRelay)
                        {
                            nCountDevice += 8;
                        }
                    }

                    if (State.nCountRelayOut == 0)
                    {
                        for (int i = 0; i < 32 ; i++)
                        {
                            str_in = GetTypeDeviceInputOutLineMAG(i);
                            if (str_in == TypeDeviceInputLineGMMAG.eRelay)
                            {
                                State.nCountRelayOut += 8;
                            }
                        }
                    }
                }
                else if (State.TypeLine == TypeMAGLine.eExternalLine)
                {
                    for (int i = 0; i < Convert.ToInt32(nNumberDevice) - 1; i++)
                    {
                        str_in = GetTypeDeviceInputInLineMAG(i);
                        if (str_in == TypeDeviceInputLineGMMAG.eRelay)
                        {
                            nCountDevice += 8;
                        }
                    }

                    nCountDevice += State.nCountRelayOut;
                    OffsetAddress = 32;
                }
                else if (State.TypeLine == TypeMAGLine.eUndefined)
                {
                    return;
                }


                CInfoAboutRelay InfoRele = GetTypeRelayForDevice(Convert.ToInt32(nNumberDevice) + OffsetAddress  - 1);
                if (InfoRele.Count() == 0)
                {
                    MessageBox.Show("Не созданны реле для данного блока", "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }

                ParameterRelay param = null;

                if (nItems == 10)
                {
                    param = InfoRele.Get(nNumberRele - nCountDevice - 1);
                    param.uDelay = (uint)nValue;
                }
                else if (nItems == 11)
                {
                    param = InfoRele.Get(nNumberRele - nCountDevice - 1);
                    param.uValue = (uint)nValue;
                }
                else
                {
                    MessageBox.Show("Не верная строка");
                }
            }
            catch (Exception ex)
            {
				CError.WriteErrorFile(ex, true);
            }
        }

        /// <summary>
        /// Same parsing again. Rows from State.usOffsetForShReleayMAG on select zone entry nItems
        /// minus that offset, set to 1 for checked and 0 otherwise. Returns without change when the
        /// block has no relays created.
        /// </summary>
        public void UpdateSettingRelayMAG(string strText, bool bValue, int nItems,int nCountRowVisible, ref bool bCheck)
        {
            try
            {
                State.TypeLine = TypeMAGLine.eUndefined;
                int nIndex = strText.IndexOf("\n");
                string nNumberDevice;
                if (nIndex != -1)
                {
                    nNumberDevice = strText.Substring(4, nIndex - 4);
                }
                else
                {
                    nNumberDevice = "1";
                    State.TypeLine = TypeMAGLine.eOutLine;
                }

                int nNumberrele = (strText.LastIndexOf("Реле") + 4);
                int lastN = strText.LastIndexOf("\n");
                string out_str = null;
                string str = null;
                if(lastN != -1)
                {
                    out_str = strText.Substring(nNumberrele, lastN - nNumberrele);
                    lastN++;
                    str = strText.Substring(lastN, strText.Length - lastN);

                    if (str == "Внут")
                    {
                        State.TypeLine = TypeMAGLine.eOutLine;
                    }
                    else if (str == "Внеш")
                    {
                        State.TypeLine = TypeMAGLine.eExternalLine;
                    }
                }
                else
                {
                    out_str = strText.Substring(nNumberrele, strText.Length - nNumberrele);
                }
                int nNumberRele = Convert.ToInt32(out_str);


                int nCountDevice = 3;
                if (nIndex == -1)
                {
                    nCountDevice = 0;
                }
                TypeDeviceInputLineGMMAG str_in;
                int OffsetAddress = 0;
                if (State.TypeLine == TypeMAGLine.eOutLine)
                {
                    for (int i = 0; i < Convert.ToInt32(nNumberDevice) - 1; i++)
                    {
                        str_in = GetTypeDeviceInputOutLineMAG(i);
                        if (str_in == TypeDeviceInputLineGMMAG.eRelay)
                        {
                            nCountDevice += 8;
                        }
                    }

                    if(State.nCountRelayOut == 0)
                    {
                        for (int i = 0; i < 32; i++)
                        {
                            str_in = GetTypeDeviceInputOutLineMAG(i);
                            if (str_in == TypeDeviceInputLineGMMAG.eRelay)
                            {
                                State.nCountRelayOut += 8;
                            }
                        }
                    }
                }
                else if (State.TypeLine == TypeMAGLine.eExternalLine)
                {
                    for (int i = 0; i < Convert.ToInt32(nNumberDevice) - 1; i++)
                    {
                        str_in = GetTypeDeviceInputInLineMAG(i);
                        if (str_in == TypeDeviceInputLineGMMAG.eRelay)
                        {
                            nCountDevice += 8;
                        }
                    }

                    nCountDevice += State.nCountRelayOut;
                    OffsetAddress = 32;
                }
                else if (State.TypeLine == TypeMAGLine.eUndefined)
                {
                    return;
                }


                CInfoAboutRelay InfoRele = GetTypeRelayForDevice(Convert.ToInt32(nNumberDevice) + OffsetAddress - 1);
                if (InfoRele.Count() == 0)
                {
                    MessageBox.Show("Не созданны реле для данного блока", "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                ParameterRelay param = null;

                // Rows below the zone offset are rejected with the 'wrong row' message.
                if (nItems > (State.usOffsetForShReleayMAG - 1))
                {
                    param = InfoRele.Get(nNumberRele - nCountDevice - 1);
                    param.CheckZone[nItems - State.usOffsetForShReleayMAG] = bValue ? 1 : 0;
                    int nCountZero = 0;
                    // After the change, zeros among the first 30 zone entries are counted; if the
                    // count equals nCountRowVisible, the entry is set back to 1 and bCheck tells
                    // the caller that the change was undone.
                    for (int i = 0; i < 30; i++)
                    {
                        if (param.CheckZone[i] == 0)
                        {
                            nCountZero++;
                        }
                    }
                    if (nCountZero == nCountRowVisible)
                    {
                        param.CheckZone[nItems - State.usOffsetForShReleayMAG] = 1;
                        bCheck = true;
                    }
                }
                else
                {
                    MessageBox.Show("Не верная строка");
                }

            }
            catch (Exception ex)
            {
				CError.WriteErrorFile(ex, true);
            }
        }

        /// <summary>
        /// PU version: the block number runs from character 4 to the last newline and the relay
        /// number from after the last "Реле" to the end, so the header carries no line marker.
        /// Relays of slots 0 to n - 1 are counted and slot n's list is edited.
        /// </summary>
        public void UpdateSettingRelay(string strText, TypeRelayDevice inPU, int nItems)
        {
            try
            {
                // The header must contain a newline; without one LastIndexOf returns -1, Substring
                // gets a negative length and the exception is logged.
                string nNumberDevice = strText.Substring(4, strText.LastIndexOf("\n") - 4);

                int nNumberrele = (strText.LastIndexOf("Реле") + 4);

                string out_str = strText.Substring(nNumberrele, strText.Length - nNumberrele);

                int nNumberRele = Convert.ToInt32(out_str);

                int nCountDevice = 0;
                TypeDeviceInputLineGMPU str_in;

                // Relays per slot: BUPU 1, BUPURIP 3, BUPURIPRM 7, RM8 11, RM16 19, relay block 8.
                // Example: block 2 with slot 0 a BUPU and slot 1 a relay block gives 9, so relay
                // 12 is position 2 in slot 2's list.
                for (int i = 0; i < Convert.ToInt32(nNumberDevice); i++)
                {
                    str_in =  GetTypeDeviceInputLinePU(i);
					if ((str_in == TypeDeviceInputLineGMPU.eBUPU))
                    {
                        nCountDevice += 1;
                    }
					else if((str_in == TypeDeviceInputLineGMPU.eBUPURIP))
					{
						nCountDevice += 3;
					}
					else if((str_in == TypeDeviceInputLineGMPU.eBUPURIPRM))
					{
						nCountDevice += 7;
					}
					else if((str_in == TypeDeviceInputLineGMPU.eBUPURIPRM8))
					{
						nCountDevice += 11;
					}
					else if((str_in == TypeDeviceInputLineGMPU.eBUPURIPRM16))
					{
						nCountDevice += 19;
					}
					else if(str_in == TypeDeviceInputLineGMPU.eRelay)
					{
						nCountDevice += 8;
					}
                }

                // Unlike the GM and MAG versions, the block number is used directly as the list
                // index, matching the loop that counted the slots below it.
                CInfoAboutRelay InfoRele = GetTypeRelayForDevice(Convert.ToInt32(nNumberDevice));
                if (InfoRele.Count() == 0)
                {
                    MessageBox.Show("Не созданны реле для данного блока", "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }

                ParameterRelay param = null;

                // nNumberRele - nCountDevice - 1 turns the global relay number into a zero-based
                // position inside block n.
                param = InfoRele.Get(nNumberRele - nCountDevice - 1);
                param.Relay = inPU;
                param.nIndex = nItems;
            }
            catch (Exception ex)
            {
				CError.WriteErrorFile(ex, true);
            }
        }

        /// <summary>
        /// Value edits for PU relays: row 8 is the delay and row 9 the value. No empty-list message
        /// is shown here; failures are only logged.
        /// </summary>
        public void UpdateSettingRelay(string strText, int nValue, int nItems)
        {
            try
            {
                string nNumberDevice = strText.Substring(4, strText.LastIndexOf("\n") - 4);

                int nNumberrele = (strText.LastIndexOf("Реле") + 4);

                string out_str = strText.Substring(nNumberrele, strText.Length - nNumberrele);

                int nNumberRele = Convert.ToInt32(out_str);

                int nCountDevice = 0;
                TypeDeviceInputLineGMPU str_in;

                for (int i = 0; i < Convert.ToInt32(nNumberDevice); i++)
                {
                    str_in = GetTypeDeviceInputLinePU(i);
                    if ((str_in == TypeDeviceInputLineGMPU.eBUPU))
                    {
                        nCountDevice += 1;
                    }
                    else if ((str_in == TypeDeviceInputLineGMPU.eBUPURIP))
                    {
                        nCountDevice += 3;
                    }
                    else if ((str_in == TypeDeviceInputLineGMPU.eBUPURIPRM))
                    {
                        nCountDevice += 7;
                    }
                    else if ((str_in == TypeDeviceInputLineGMPU.eBUPURIPRM8))
                    {
                        nCountDevice += 11;
                    }
                    else if ((str_in == TypeDeviceInputLineGMPU.eBUPURIPRM16))
                    {
                        nCountDevice += 19;
                    }
                    else if (str_in == TypeDeviceInputLineGMPU.eRelay)
                    {
                        nCountDevice += 8;
                    }
                }

                CInfoAboutRelay InfoRele = GetTypeRelayForDevice(Convert.ToInt32(nNumberDevice));

                ParameterRelay param = null;

                // PU rows 8 and 9 hold delay and value; the GM version uses 9 and 10 and the MAG
                // version 10 and 11 for the same fields.
                if (nItems == 8)
                {
                    param = InfoRele.Get(nNumberRele - nCountDevice - 1);
                    param.uDelay = (uint)nValue;
                }
                else if (nItems == 9)
                {
                    param = InfoRele.Get(nNumberRele - nCountDevice - 1);
                    param.uValue = (uint)nValue;
                }
                else
                {
                    MessageBox.Show("Не верная строка");
                }
            }
            catch (Exception ex)
            {
				CError.WriteErrorFile(ex, true);
            }
        }
        /// <summary>
        /// Boolean edits for PU relays: row 7 sets bUpLevel, and rows from
        /// State.usOffsetForShReleayPU on toggle zone entries.
        /// </summary>
        public void UpdateSettingRelay(string strText, bool bValue, int nItems, int nCountRowVisible, ref bool bCheck)
        {
            try
            {
                string nNumberDevice = strText.Substring(4, strText.LastIndexOf("\n") - 4);

                int nNumberrele = (strText.LastIndexOf("Реле") + 4);

                string out_str = strText.Substring(nNumberrele, strText.Length - nNumberrele);

                int nNumberRele = Convert.ToInt32(out_str);

                int nCountDevice = 0;
                TypeDeviceInputLineGMPU str_in;

                for (int i = 0; i < Convert.ToInt32(nNumberDevice); i++)
                {
                    str_in = GetTypeDeviceInputLinePU(i);
					if ((str_in == TypeDeviceInputLineGMPU.eBUPU))
                    {
                        nCountDevice += 1;
                    }
					else if ((str_in == TypeDeviceInputLineGMPU.eBUPURIP))
					{
						nCountDevice += 3;
					}
					else if((str_in == TypeDeviceInputLineGMPU.eBUPURIPRM))
					{
						nCountDevice += 7;
					}
					else if((str_in == TypeDeviceInputLineGMPU.eBUPURIPRM8))
					{
						nCountDevice += 11;
					}
					else if((str_in == TypeDeviceInputLineGMPU.eBUPURIPRM16))
					{
						nCountDevice += 19;
					}
					else if(str_in == TypeDeviceInputLineGMPU.eRelay)
					{
						nCountDevice += 8;
					}
                }

                CInfoAboutRelay InfoRele = GetTypeRelayForDevice(Convert.ToInt32(nNumberDevice));

                ParameterRelay param = null;

                if (nItems == 7)
                {
                    param = InfoRele.Get(nNumberRele - nCountDevice - 1);
                    param.bUpLevel = bValue;
                }
                else if (nItems > (State.usOffsetForShReleayPU - 1))
                {
                    param = InfoRele.Get(nNumberRele - nCountDevice - 1);
                    param.CheckZone[nItems - State.usOffsetForShReleayPU] = bValue ? 1 : 0;
                    int nCountZero = 0;
                    // PU relays count zeros over 8 zone entries, the MAG version over 30, the GM
                    // version over the visible rows only.
                    for (int i = 0; i < 8; i++)
                    {
                        if (param.CheckZone[i] == 0)
                        {
                            nCountZero++;
                        }
                    }
                    if (nCountZero == nCountRowVisible)
                    {
                        param.CheckZone[nItems - State.usOffsetForShReleayPU] = 1;
                        bCheck = true;
                    }
                }
                else
                {
                    MessageBox.Show("Не верная строка");
                }
            }
            catch (Exception ex)
            {
				CError.WriteErrorFile(ex, true);
            }
        }
        /// <summary>
        /// GM version. A header without a newline means block 1. The relay number runs from after
        /// the last "Реле" to the end of the text. When bRestSh is set, param.ResetZoneRelay(0)
        /// runs before the new type is stored.
        /// </summary>
        public void UpdateSettingRelayGM(string strText, TypeRelayDevice inGM, int nItems, bool bRestSh = false)
        {
            try
            {
                int nIndex = strText.IndexOf("\n");
                // With block 1 the offset loop below does not run and list 0 is edited.
                string nNumberDevice = "1";
                if (nIndex != -1)
                {
                    nNumberDevice = strText.Substring(4, nIndex - 4);
                }
                int nNumberrele = (strText.LastIndexOf("Реле") + 4);

                string out_str = null;
                out_str = strText.Substring(nNumberrele, strText.Length - nNumberrele);
                          
                int nNumberRele = Convert.ToInt32(out_str);

                int nCountDevice = 0;
                TypeDeviceInputLineGMV2 str_in;

                // For the first earlier block the loop reads slot 32 instead of slot 0; later
                // blocks use their own slot. Relays added: BUPURIP 3, BUPURIPRM 7, RM8 11, RM16
                // 19, relay device 8.
                for (int i = 0; i < Convert.ToInt32(nNumberDevice) - 1; i++)
                {
                    if (i == 0)
                    {
                        str_in = GetTypeDeviceInputLine(32);
                    }
                    else
                    {
                        str_in = GetTypeDeviceInputLine(i);
                    }

                    if (str_in == TypeDeviceInputLineGMV2.eBUPURIP)
                    {
                        nCountDevice += 3;
                    }
                    else if (str_in == TypeDeviceInputLineGMV2.eBUPURIPRM)
                    {
                        nCountDevice += 7;
                    }
                    else if (str_in == TypeDeviceInputLineGMV2.eBUPURIPRM8)
                    {
                        nCountDevice += 11;
                    }
                    else if (str_in == TypeDeviceInputLineGMV2.eBUPURIPRM16)
                    {
                        nCountDevice += 19;
                    }
                    else if (str_in == TypeDeviceInputLineGMV2.eRelayDevice)
                    {
                        nCountDevice += 8;
                    }
                }


                // Example: block 3 with slot 32 a relay device and slot 1 a BUPURIP gives 11, so
                // relay 15 is position 3 in list 2, the block number minus one.
                CInfoAboutRelay InfoRele = GetTypeRelayForDevice(Convert.ToInt32(nNumberDevice) - 1);
                if (InfoRele.Count() == 0)
                {
                    MessageBox.Show("Не созданны реле для данного блока", "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }

                ParameterRelay param = null;

                param = InfoRele.Get(nNumberRele - nCountDevice - 1);
                if (bRestSh)
                {
                    param.ResetZoneRelay(0);
                }
                param.Relay = inGM;
                param.nIndex = nItems;
            }
            catch (Exception ex)
            {
				CError.WriteErrorFile(ex, true);
            }
        }

        /// <summary>
        /// Row 9 sets the delay and row 10 the value for GM relays; the numbering is the same as in
        /// the type overload.
        /// </summary>
        public void UpdateSettingRelayGM(string strText, int nValue, int nItems)
        {
            try
            {
                int nIndex = strText.IndexOf("\n");
                string nNumberDevice = "1";
                if (nIndex != -1)
                {
                    nNumberDevice = strText.Substring(4, nIndex - 4);
                }
                int nNumberrele = (strText.LastIndexOf("Реле") + 4);

                string out_str = null;
                out_str = strText.Substring(nNumberrele, strText.Length - nNumberrele);

                int nNumberRele = Convert.ToInt32(out_str);

                int nCountDevice = 0;
                TypeDeviceInputLineGMV2 str_in;

                for (int i = 0; i < Convert.ToInt32(nNumberDevice) - 1; i++)
                {
                    if (i == 0)
                    {
                        str_in = GetTypeDeviceInputLine(32);
                    }
                    else
                    {
                        str_in = GetTypeDeviceInputLine(i);
                    }

                    if (str_in == TypeDeviceInputLineGMV2.eBUPURIP)
                    {
                        nCountDevice += 3;
                    }
                    else if (str_in == TypeDeviceInputLineGMV2.eBUPURIPRM)
                    {
                        nCountDevice += 7;
                    }
                    else if (str_in == TypeDeviceInputLineGMV2.eBUPURIPRM8)
                    {
                        nCountDevice += 11;
                    }
                    else if (str_in == TypeDeviceInputLineGMV2.eBUPURIPRM16)
                    {
                        nCountDevice += 19;
                    }
                    else if (str_in == TypeDeviceInputLineGMV2.eRelayDevice)
                    {
                        nCountDevice += 8;
                    }
                }


                CInfoAboutRelay InfoRele = GetTypeRelayForDevice(Convert.ToInt32(nNumberDevice) - 1);
                if (InfoRele.Count() == 0)
                {
                    MessageBox.Show("Не созданны реле для данного блока", "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }

                ParameterRelay param = null;

                if (nItems == 9)
                {
                    param = InfoRele.Get(nNumberRele - nCountDevice - 1);
                    param.uDelay = (uint)nValue;
                }
                else if (nItems == 10)
                {
                    param = InfoRele.Get(nNumberRele - nCountDevice - 1);
                    param.uValue = (uint)nValue;
                }
                else
                {
                    MessageBox.Show("Не верная строка");
                }
            }
            catch (Exception ex)
            {
				CError.WriteErrorFile(ex, true);
            }
        }
        /// <summary>
        /// GM boolean edits: row 8 sets bUpLevel, and rows from State.usOffsetForShReleayGM on
        /// toggle zones. Zeros are counted only over the first nCountRowVisible entries, so the
        /// entry is restored when every visible zone would be zero.
        /// </summary>
        public void UpdateSettingRelayGM(string strText, bool bValue, int nItems, int nCountRowVisible, ref bool bCheck)
        {
            try
            {
                int nIndex = strText.IndexOf("\n");
                string nNumberDevice = "1";
                if (nIndex != -1)
                {
                    nNumberDevice = strText.Substring(4, nIndex - 4);
                }
                int nNumberrele = (strText.LastIndexOf("Реле") + 4);

                string out_str = null;
                out_str = strText.Substring(nNumberrele, strText.Length - nNumberrele);

                int nNumberRele = Convert.ToInt32(out_str);

                int nCountDevice = 0;
                TypeDeviceInputLineGMV2 str_in;

                for (int i = 0; i < Convert.ToInt32(nNumberDevice) - 1; i++)
                {
                    if (i == 0)
                    {
                        str_in = GetTypeDeviceInputLine(32);
                    }
                    else
                    {
                        str_in = GetTypeDeviceInputLine(i);
                    }

                    if (str_in == TypeDeviceInputLineGMV2.eBUPURIP)
                    {
                        nCountDevice += 3;
                    }
                    else if (str_in == TypeDeviceInputLineGMV2.eBUPURIPRM)
                    {
                        nCountDevice += 7;
                    }
                    else if (str_in == TypeDeviceInputLineGMV2.eBUPURIPRM8)
                    {
                        nCountDevice += 11;
                    }
                    else if (str_in == TypeDeviceInputLineGMV2.eBUPURIPRM16)
                    {
                        nCountDevice += 19;
                    }
                    else if (str_in == TypeDeviceInputLineGMV2.eRelayDevice)
                    {
                        nCountDevice += 8;
                    }
                }


                CInfoAboutRelay InfoRele = GetTypeRelayForDevice(Convert.ToInt32(nNumberDevice) - 1);
                if (InfoRele.Count() == 0)
                {
                    MessageBox.Show("Не созданны реле для данного блока", "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }

                ParameterRelay param = null;

                if (nItems == 8)
                {
                    param = InfoRele.Get(nNumberRele - nCountDevice - 1);
                    param.bUpLevel = bValue;
                }
                else if (nItems > (State.usOffsetForShReleayGM - 1))
                {
                    param = InfoRele.Get(nNumberRele - nCountDevice - 1);
                    param.CheckZone[nItems - State.usOffsetForShReleayGM] = bValue ? 1 : 0;
                    int nCountZero = 0;
                    for (int i = 0; i < nCountRowVisible; i++)
                    {
                        if (param.CheckZone[i] == 0)
                        {
                            nCountZero++;
                        }
                    }
                    if (nCountZero == nCountRowVisible)
                    {
                        param.CheckZone[nItems - State.usOffsetForShReleayGM] = 1;
                        bCheck = true;
                    }
                }
                else
                {
                    MessageBox.Show("Не верная строка");
                }
            }
            catch (Exception ex)
            {
				CError.WriteErrorFile(ex, true);
            }
        }
        // Key
        public void UpdateSettingKeyMAG(string strText, TypeKeyDevice inMAG, int nItems)
        {
            // Key counterpart of the MAG relay type update: "Ключ" marks the key number, numbering
            // with a block header starts at 4, eKey blocks add 8 keys, and the out-line key total
            // is cached in State.nCountKeyOut.
            try
            {
                State.TypeLine = TypeMAGLine.eUndefined;
                int nIndex = strText.IndexOf("\n");
                string nNumberDevice;
                if (nIndex != -1)
                {
                    nNumberDevice = strText.Substring(4, nIndex - 4);
                }
                else
                {
                    nNumberDevice = "1";
                    State.TypeLine = TypeMAGLine.eOutLine;
                }

                // "Ключ" is four characters long, hence the + 4.
                int nNumberKey = (strText.LastIndexOf("Ключ") + 4);
                int lastN = strText.LastIndexOf("\n");

                string out_str = null;
                string str = null;
                if (lastN != -1)
                {
                    out_str = strText.Substring(nNumberKey, lastN - nNumberKey);
                    lastN++;
                    str = strText.Substring(lastN, strText.Length - lastN);

                    if (str == "Внут")
                    {
                        State.TypeLine = TypeMAGLine.eOutLine;
                    }
                    else if (str == "Внеш")
                    {
                        State.TypeLine = TypeMAGLine.eExternalLine;
                    }
                }
                else
                {
                    out_str = strText.Substring(nNumberKey, strText.Length - nNumberKey);
                }
                int nIndexNumberKey = Convert.ToInt32(out_str);


                // Example on the out line: block 3 with blocks 1 and 2 both eKey gives 4 + 16 =
                // 20, so key 22 is position 1 in block 3's list.
                int nCountDevice = 4;
                if (nIndex == -1)
                {
                    nCountDevice = 0;
                }
                TypeDeviceInputLineGMMAG str_in;
                int OffsetAddress = 0;

                if (State.TypeLine  == TypeMAGLine.eOutLine)
                {
                    for (int i = 0; i < Convert.ToInt32(nNumberDevice) - 1; i++)
                    {
                        str_in = GetTypeDeviceInputOutLineMAG(i);
                        if (str_in == TypeDeviceInputLineGMMAG.eKey)
                        {
                            nCountDevice += 8;
                        }
                    }

                    // The out-line key total is computed once over 32 slots and then only read, in
                    // the same way as the relay total.
                    if (State.nCountKeyOut == 0)
                    {
                        for (int i = 0; i < 32; i++)
                        {
                            str_in = GetTypeDeviceInputOutLineMAG(i);
                            if (str_in == TypeDeviceInputLineGMMAG.eKey)
                            {
                                State.nCountKeyOut += 8;
                            }
                        }
                    }
                }
                else if (State.TypeLine == TypeMAGLine.eExternalLine)
                {
                    for (int i = 0; i < Convert.ToInt32(nNumberDevice) - 1; i++)
                    {
                        str_in = GetTypeDeviceInputInLineMAG(i);
                        if (str_in == TypeDeviceInputLineGMMAG.eKey)
                        {
                            nCountDevice += 8;
                        }
                    }

                    // External-line keys follow all out-line keys, and their blocks sit 32 entries
                    // further in the key lists.
                    nCountDevice += State.nCountKeyOut;
                    OffsetAddress = 32;
                }
                else if (State.TypeLine == TypeMAGLine.eUndefined)
                {
                    return;
                }

                // Key list index: block n - 1 on the out line, n + 31 on the external line.
                CInfoAboutKey InfoKey = GetTypeKeyForDevice(Convert.ToInt32(nNumberDevice) + OffsetAddress - 1);
                if (InfoKey.Count() == 0)
                {
                    MessageBox.Show("Не созданны ключи для данного блока", "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }

                ParameterKey param = null;

                param = InfoKey.Get(nIndexNumberKey - nCountDevice - 1);
                param.Key = inMAG;
                param.nIndex = nItems;
            }
            catch (Exception ex)
            {
				CError.WriteErrorFile(ex, true);
            }
        }
        public void UpdateSettingKeyMAG(string strText, bool bValue, int nItems, int nCountRowVisible, ref bool bCheck)
        {
            // Zone toggles for MAG keys from row State.usOffsetForShKeyMAG on; zeros are counted
            // over 30 entries and compared with nCountRowVisible, as for relays.
            try
            {
                State.TypeLine = TypeMAGLine.eUndefined;
                int nIndex = strText.IndexOf("\n");
                string nNumberDevice;
                if (nIndex != -1)
                {
                    nNumberDevice = strText.Substring(4, nIndex - 4);
                }
                else
                {
                    nNumberDevice = "1";
                    State.TypeLine = TypeMAGLine.eOutLine;
                }

                int nNumberKey = (strText.LastIndexOf("Ключ") + 4);
                int lastN = strText.LastIndexOf("\n");

                string out_str = null;
                string str = null;
                if (lastN != -1)
                {
                    out_str = strText.Substring(nNumberKey, lastN - nNumberKey);
                    lastN++;
                    str = strText.Substring(lastN, strText.Length - lastN);

                    if (str == "Внут")
                    {
                        State.TypeLine = TypeMAGLine.eOutLine;
                    }
                    else if (str == "Внеш")
                    {
                        State.TypeLine = TypeMAGLine.eExternalLine;
                    }
                }
                else
                {
                    out_str = strText.Substring(nNumberKey, strText.Length - nNumberKey);
                }
                int nNumberRele = Convert.ToInt32(out_str);


                int nCountDevice = 4;
                if (nIndex == -1)
                {
                    nCountDevice = 0;
                }
                TypeDeviceInputLineGMMAG str_in;
                int OffsetAddress = 0;
                if (State.TypeLine == TypeMAGLine.eOutLine)
                {
                    for (int i = 0; i < Convert.ToInt32(nNumberDevice) - 1; i++)
                    {
                        str_in = GetTypeDeviceInputOutLineMAG(i);
                        if (str_in == TypeDeviceInputLineGMMAG.eKey)
                        {
                            nCountDevice += 8;
                        }
                    }

                    if (State.nCountKeyOut == 0)
                    {
                        for (int i = 0; i < 32; i++)
                        {
                            str_in = GetTypeDeviceInputOutLineMAG(i);
                            if (str_in == TypeDeviceInputLineGMMAG.eKey)
                            {
                                State.nCountKeyOut += 8;
                            }
                        }
                    }
                }
                else if (State.TypeLine == TypeMAGLine.eExternalLine)
                {
                    for (int i = 0; i < Convert.ToInt32(nNumberDevice) - 1; i++)
                    {
                        str_in = GetTypeDeviceInputInLineMAG(i);
                        if (str_in == TypeDeviceInputLineGMMAG.eKey)
                        {
                            nCountDevice += 8;
                        }
                    }

                    nCountDevice += State.nCountKeyOut;
                    OffsetAddress = 32;
                }
                else if (State.TypeLine == TypeMAGLine.eUndefined)
                {
                    return;
                }

                CInfoAboutKey InfoKey = GetTypeKeyForDevice(Convert.ToInt32(nNumberDevice) + OffsetAddress - 1);
                if (InfoKey.Count() == 0)
                {
                    MessageBox.Show("Не созданны ключи для данного блока", "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }

                ParameterKey param = null;

                if (nItems > (State.usOffsetForShKeyMAG - 1))
                {
                    param = InfoKey.Get(nNumberRele - nCountDevice - 1);
                    param.CheckZone[nItems - State.usOffsetForShKeyMAG] = bValue ? 1 : 0;
                    int nCountZero = 0;
                    for (int i = 0; i < 30; i++)
                    {
                        if (param.CheckZone[i] == 0)
                        {
                            nCountZero++;
                        }
                    }
                    if (nCountZero == nCountRowVisible)
                    {
                        param.CheckZone[nItems - State.usOffsetForShKeyMAG] = 1;
                        bCheck = true;
                    }
                }
                else
                {
                    MessageBox.Show("Не верная строка");
                }
            }
            catch (Exception ex)
            {
                CError.WriteErrorFile(ex, true);
            }
        }
        /// <summary>
        /// PU key type update: each BUPU-family slot before block n adds 4 keys and an eKey slot 8,
        /// then slot n's key list is edited. Example: block 1 with slot 0 a BUPURIP gives 4, so key
        /// 6 is position 1.
        /// </summary>
        public void UpdateSettingKey(string strText, TypeKeyDevice inPU, int nItems)
        {
            try
            {
                string nNumberDevice = strText.Substring(4, strText.LastIndexOf("\n") - 4);

                int nNumberKey = (strText.LastIndexOf("Ключ") + 4);

                string out_str = strText.Substring(nNumberKey, strText.Length - nNumberKey);

                int nNumberRele = Convert.ToInt32(out_str);

                int nCountDevice = 0;
                TypeDeviceInputLineGMPU str_in;

                for (int i = 0; i < Convert.ToInt32(nNumberDevice); i++)
                {
                    str_in = GetTypeDeviceInputLinePU(i);
                    // Every BUPU variant adds the same 4 keys, while for relays the count grows
                    // with the variant.
                    if (str_in == TypeDeviceInputLineGMPU.eBUPU || str_in == TypeDeviceInputLineGMPU.eBUPURIP 
						|| str_in == TypeDeviceInputLineGMPU.eBUPURIPRM || str_in == TypeDeviceInputLineGMPU.eBUPURIPRM8 
						|| str_in == TypeDeviceInputLineGMPU.eBUPURIPRM16)
                    {
                        nCountDevice += 4;
                    }
					else if(str_in == TypeDeviceInputLineGMPU.eKey)
					{
						nCountDevice += 8;
					}
                }

                CInfoAboutKey InfoKey = GetTypeKeyForDevice(Convert.ToInt32(nNumberDevice));

                ParameterKey param = null;

                param = InfoKey.Get(nNumberRele - nCountDevice - 1);
                param.Key = inPU;
                param.nIndex = nItems;
            }
            catch (Exception ex)
            {
				CError.WriteErrorFile(ex, true);
            }
        }
        /// <summary>
        /// PU key booleans: the row just before State.usOffsetForShKeyPU sets bUpLevel, later rows
        /// toggle zones, with zeros counted over 8 entries.
        /// </summary>
        public void UpdateSettingKey(string strText, bool bValue, int nItems, int nCountRowVisible, ref bool bCheck)
        {
            try
            {
                string nNumberDevice = strText.Substring(4, strText.LastIndexOf("\n") - 4);

                int nNumberKey = (strText.LastIndexOf("Ключ") + 4);

                string out_str = strText.Substring(nNumberKey, strText.Length - nNumberKey);

                int nNumberRele = Convert.ToInt32(out_str);

                int nCountDevice = 0;
                TypeDeviceInputLineGMPU str_in;

                for (int i = 0; i < Convert.ToInt32(nNumberDevice); i++)
                {
                    str_in = GetTypeDeviceInputLinePU(i);
                    if (str_in == TypeDeviceInputLineGMPU.eBUPU || str_in == TypeDeviceInputLineGMPU.eBUPURIP
						|| str_in == TypeDeviceInputLineGMPU.eBUPURIPRM || str_in == TypeDeviceInputLineGMPU.eBUPURIPRM8
						|| str_in == TypeDeviceInputLineGMPU.eBUPURIPRM16)
                    {
                        nCountDevice += 4;
                    }
					else if(str_in == TypeDeviceInputLineGMPU.eKey)
					{
						nCountDevice += 8;
					}
                }

                CInfoAboutKey InfoKey = GetTypeKeyForDevice(Convert.ToInt32(nNumberDevice));

                ParameterKey param = null;


                // For PU and GM keys the upper-level row sits directly before the first zone row,
                // both found through the State offset.
                if (nItems == (State.usOffsetForShKeyPU - 1))
                {
                    param = InfoKey.Get(nNumberRele - nCountDevice - 1);
                    param.bUpLevel = bValue;
                }
                else if (nItems > (State.usOffsetForShKeyPU - 1))
                {
                    param = InfoKey.Get(nNumberRele - nCountDevice - 1);
                    param.CheckZone[nItems - State.usOffsetForShKeyPU] = bValue ? 1 : 0;
                    int nCountZero = 0;
                    for (int i = 0; i < 8; i++)
                    {
                        if (param.CheckZone[i] == 0)
                        {
                            nCountZero++;
                        }
                    }
                    if (nCountZero == nCountRowVisible)
                    {
                        param.CheckZone[nItems - State.usOffsetForShKeyPU] = 1;
                        bCheck = true;
                    }
                }
                else
                {
                    MessageBox.Show("Не верная строка");
                }
            }
            catch (Exception ex)
            {
				CError.WriteErrorFile(ex, true);
            }
        }
        /// <summary>
        /// GM key type update: slot 32 stands in for the first earlier block, BUPURIP-family blocks
        /// add 4 keys and key devices 8, and the list for block n - 1 is edited. Block 1, or a
        /// header without a newline, gives offset 0.
        /// </summary>
        public void UpdateSettingKeyGM(string strText, TypeKeyDevice inGM, int nItems)
        {
            try
            {
                int nIndex = strText.IndexOf("\n");
                string nNumberDevice = "1";
                if (nIndex != -1)
                {
                    nNumberDevice = strText.Substring(4, nIndex - 4);
                }
                int nNumberKey = (strText.LastIndexOf("Ключ") + 4);

                string out_str = null;
                out_str = strText.Substring(nNumberKey, strText.Length - nNumberKey);

                int nNumberRele = Convert.ToInt32(out_str);

                int nCountDevice = 0;
                TypeDeviceInputLineGMV2 str_in;

                for (int i = 0; i < Convert.ToInt32(nNumberDevice) - 1; i++)
                {
                    // As with GM relays, slot 32 is read for the first earlier block.
                    if (i == 0)
                    {
                        str_in = GetTypeDeviceInputLine(32);
                    }
                    else
                    {
                        str_in = GetTypeDeviceInputLine(i);
                    }
                    if (str_in == TypeDeviceInputLineGMV2.eBUPURIP || str_in == TypeDeviceInputLineGMV2.eBUPURIPRM
						|| str_in == TypeDeviceInputLineGMV2.eBUPURIPRM8 || str_in == TypeDeviceInputLineGMV2.eBUPURIPRM16)
                    {
                        nCountDevice += 4;
                    }
					else if(str_in == TypeDeviceInputLineGMV2.eKeyDevice)
					{
						nCountDevice += 8;
					}
                }

                CInfoAboutKey InfoKey = GetTypeKeyForDevice(Convert.ToInt32(nNumberDevice) - 1);
                ParameterKey param = null;

                param = InfoKey.Get(nNumberRele - nCountDevice - 1);
                param.Key = inGM;
                param.nIndex = nItems;
            }
            catch (Exception ex)
            {
				CError.WriteErrorFile(ex, true);
            }
        }
        /// <summary>
        /// GM key booleans: the row just before State.usOffsetForShKeyGM sets bUpLevel, later rows
        /// toggle zones, and zeros are counted over the first nCountRowVisible entries.
        /// </summary>
        public void UpdateSettingKeyGM(string strText, bool bValue, int nItems, int nCountRowVisible, ref bool bCheck)
        {
            try
            {
                int nIndex = strText.IndexOf("\n");
                string nNumberDevice = "1";
                if (nIndex != -1)
                {
                    nNumberDevice = strText.Substring(4, nIndex - 4);
                }
                int nNumberKey = (strText.LastIndexOf("Ключ") + 4);

                string out_str = null;
                out_str = strText.Substring(nNumberKey, strText.Length - nNumberKey);

                int nNumberRele = Convert.ToInt32(out_str);

                int nCountDevice = 0;
                TypeDeviceInputLineGMV2 str_in;

                for (int i = 0; i < Convert.ToInt32(nNumberDevice) - 1; i++)
                {
                    if (i == 0)
                    {
                        str_in = GetTypeDeviceInputLine(32);
                    }
                    else
                    {
                        str_in = GetTypeDeviceInputLine(i);
                    }
                    if (str_in == TypeDeviceInputLineGMV2.eBUPURIP || str_in == TypeDeviceInputLineGMV2.eBUPURIPRM
						|| str_in == TypeDeviceInputLineGMV2.eBUPURIPRM8 || str_in == TypeDeviceInputLineGMV2.eBUPURIPRM16)
                    {
                        nCountDevice += 4;
                    }
					else if(str_in == TypeDeviceInputLineGMV2.eKeyDevice)
					{
						nCountDevice += 8;
					}
                }

                CInfoAboutKey InfoKey = GetTypeKeyForDevice(Convert.ToInt32(nNumberDevice) - 1);
                
                ParameterKey param = null;

                if (nItems == (State.usOffsetForShKeyGM - 1))
                {
                    param = InfoKey.Get(nNumberRele - nCountDevice - 1);
                    param.bUpLevel = bValue;
                }
                else if (nItems > (State.usOffsetForShKeyGM - 1))
                {
                    param = InfoKey.Get(nNumberRele - nCountDevice - 1);
                    param.CheckZone[nItems - State.usOffsetForShKeyGM] = bValue ? 1 : 0;
                    int nCountZero = 0;
                    for (int i = 0; i < nCountRowVisible; i++)
                    {
                        if (param.CheckZone[i] == 0)
                        {
                            nCountZero++;
                        }
                    }
                    if (nCountZero == nCountRowVisible)
                    {
                        param.CheckZone[nItems - State.usOffsetForShKeyGM] = 1;
                        bCheck = true;
                    }
                }
                else
                {
                    MessageBox.Show("Не верная строка");
                }
            }
            catch (Exception ex)
            {
				CError.WriteErrorFile(ex, true);
            }
        }

        public string DEfaultKey(int nIndex)
        {
            return NewData.DEfaultKey(nIndex);
        }
        public string NameLogicRelay(int nIndex)
        {
            return NewData.NameLogicRelay(nIndex);
        }

        public string NameReley(int nIndex)
        {
            return NewData.NameReley(nIndex);
        }
        public int GetCountNameReley()
        {
            return NewData.GetCountNameReley();
        }
        public Color GetColorSH(int nIndex)
        {
            return NewData.GetColorSH(nIndex);
        }

        public string GetKeyTM(int i, int j)
        {
            return NewData.GetKeyTM(i, j);
        }
        public bool FindKeyTM(string str, int sNumberImemTM, int sNumberSh)
        {
            return NewData.FindKeyTM(str, sNumberImemTM, sNumberSh);

        }
        public void SetKeyTM(int i, int j, string str)
        {
            NewData.SetKeyTM(i, j, str);
        }
		/// <summary>
		/// Parses six hex pairs separated by one character each, such as "01 A2 FF 00 10 3C", into
		/// byArray[0] to byArray[5]. A pair of two spaces or with a letter past F rejects the key;
		/// other non-hex characters make int.Parse throw, which is logged and returns false. Bytes
		/// parsed before a rejection stay in byArray.
		/// </summary>
		public bool KeyToBytes(string str, ref byte [] byArray)
		{
			string sHex = null;
            try
            {
                str = str.ToUpper();
                for (int i = 0; i < 6; i++)
                {
                    // Each pass reads the first two characters of what is left of the string.
                    sHex = str.Substring(0, 2);

                    if (sHex == "  ")
                    {
                        return false;
                    }
                    // The test runs after ToUpper, so lowercase a to f pass; digits and separators
                    // fall below 'A' and are left for int.Parse to accept or reject.
                    if (sHex[0] > 'F' || sHex[1] > 'F')
                    {
                        return false;
                    }

                    // Three characters, the pair and its separator, are removed only while more
                    // than two remain, so the last pair needs no trailing separator.
                    if (str.Length > 2)
                    {
                        str = str.Remove(0, 3);
                    }
                    int nData = int.Parse(sHex, System.Globalization.NumberStyles.HexNumber);
                    if (nData > 255)
                    {
                        return false;
                    }

                    byArray[i] = (byte)nData;
                }
            }
            catch (Exception ex)
            {
				CError.WriteErrorFile(ex, true);
                return false;
            }
            return true;

		}

        /// <summary>
        /// Parses contiguous hex pairs such as "01A2FF" until byArray is full. The text must hold
        /// at least twice byArray.Length characters, or Substring throws and false is returned.
        /// Validation is the same as in KeyToBytes.
        /// </summary>
        public bool HexToBytes(string str, ref byte[] byArray)
        {
            string sHex=null;
            try
            {
                str = str.ToUpper();
                for (int i = 0; i < byArray.Length; i++)
                {
                    sHex = str.Substring(0, 2);
                    if (sHex == "  ")
                    {
                        return false;
                    }

                    if (sHex[0] > 'F' || sHex[1] > 'F')
                    {
                        return false;
                    }

                    // Two characters are removed per byte because this format has no separators.
                    if (str.Length >= 2)
                    {
                        str = str.Remove(0, 2);
                    }
                    int nData = int.Parse(sHex, System.Globalization.NumberStyles.HexNumber);
                    if (nData > 255)
                    {
                        return false;
                    }

                    byArray[i] = (byte)nData;

                }
            }
            catch (Exception ex)
            {
				CError.WriteErrorFile(ex, true);
                return false;
            }
            return true;
        }

        public void ClearFindKeyTm()
        {
            NewData.ClearFindKeyTm();
        }

        public TypeForums GetTypeForum()
        {
            return TypeForum;
        }

        public void SetTypeForum(TypeForums Type)
        {
            TypeForum = Type;
        }
        public ChecksZoneAndSensor GetChecksZoneSensor(int nIndex, out bool bGetValidIndex)
        {
            return NewData.GetChecksZoneSensor(nIndex, out bGetValidIndex);
        }

        public int GetCountRelayFromString(string str)
        {
            return NewData.GetCountRelayFromString(str);
        }
        /// <summary>
        /// Redraws relay type selections for each visible column among the first 35: rows from 1 up
        /// to the model's row count are cleared and one row is checked. MAG uses rows 1 to 9, Grand
        /// rows 1 to 7 and other models rows 1 to 6, each with its own type-to-row table; unlisted
        /// types check row 1.
        /// </summary>
        public void UpdateStateRelay(DataGridView Grid, TypeDeviceGM Type, TypeMAGLine TypeLine = TypeMAGLine.eUndefined, int CountDevice = 0)
        {
            try
            {
                int Offset = 0;
                for (int i = 0; i < 35; i++)
                {
                    // Hidden columns are skipped and keep their current cell values.
                    if (Grid.Columns[i].Visible)
                    {
                        int nCountRows = 7;
                        if (Type == TypeDeviceGM.GMV2Mag)
                        {
                            nCountRows = 10;
                        }else if(Type == TypeDeviceGM.GMV2Grand)
                        {
                            nCountRows = 8;
                        }
                        // Row 0 is left as is; only the selection rows are cleared.
                        for (int n = 1; n < nCountRows; n++)
                        {
                            Grid.Rows[n].Cells[i].Value = false;
                        }
                        int value = 1;



                        if (Type == TypeDeviceGM.GMV2Mag)
                        {
                            if (GetTypeRelay(i + Offset) == TypeRelayDevice.m_Protective)
                            {
                                value = 2;
                            }
                            else if (GetTypeRelay(i + Offset) == TypeRelayDevice.m_ProtectiveAlarm)
                            {
                                value = 3;
                            }
                            else if (GetTypeRelay(i + Offset) == TypeRelayDevice.m_Fire)
                            {
                                value = 4;
                            }
                            else if (GetTypeRelay(i + Offset) == TypeRelayDevice.m_Technological)
                            {
                                value = 5;
                            }
                            else if (GetTypeRelay(i + Offset) == TypeRelayDevice.m_Attention)
                            {
                                value = 6;
                            }
                            else if (GetTypeRelay(i + Offset) == TypeRelayDevice.m_Start)
                            {
                                value = 7;
                            }
                            else if (GetTypeRelay(i + Offset) == TypeRelayDevice.m_Starting)
                            {
                                value = 8;
                            }
                            else if(GetTypeRelay(i + Offset) == TypeRelayDevice.m_Fault)
                            {
                                value = 9;
                            }
                        }
                        else if(Type == TypeDeviceGM.GMV2Grand)
                        {
                            // Grand shares rows between pairs: protective alarm and fire both
                            // check row 3, firefighter and start row 4.
                            if (GetTypeRelay(i) == TypeRelayDevice.m_Protective)
                            {
                                value = 2;
                            }
                            else if (GetTypeRelay(i) == TypeRelayDevice.m_ProtectiveAlarm || GetTypeRelay(i) == TypeRelayDevice.m_Fire)
                            {
                                value = 3;
                            }
                            else if (GetTypeRelay(i) == TypeRelayDevice.m_Firefighter || GetTypeRelay(i) == TypeRelayDevice.m_Start)
                            {
                                value = 4;
                            }
                            else if (GetTypeRelay(i) == TypeRelayDevice.m_Attention)
                            {
                                value = 5;
                            }
                            else if (GetTypeRelay(i) == TypeRelayDevice.m_Technological)
                            {
                                value = 6;
                            }
                            else if (GetTypeRelay(i) == TypeRelayDevice.m_Fault)
                            {
                                value = 7;
                            }
                        }
                        else
                        {
                            // Other models pack more types per row: protective with attention,
                            // protective alarm with fire, firefighter with start, technological
                            // with starting.
                            if (GetTypeRelay(i) == TypeRelayDevice.m_Protective || GetTypeRelay(i) == TypeRelayDevice.m_Attention)
                            {
                                value = 2;
                            }
                            else if (GetTypeRelay(i) == TypeRelayDevice.m_ProtectiveAlarm || GetTypeRelay(i) == TypeRelayDevice.m_Fire)
                            {
                                value = 3;
                            }
                            else if (GetTypeRelay(i) == TypeRelayDevice.m_Firefighter || GetTypeRelay(i) == TypeRelayDevice.m_Start)
                            {
                                value = 4;
                            }
                            else if (GetTypeRelay(i) == TypeRelayDevice.m_Technological || GetTypeRelay(i) == TypeRelayDevice.m_Starting)
                            {
                                value = 5;
                            }
                            else if (GetTypeRelay(i) == TypeRelayDevice.m_Fault)
                            {
                                value = 6;
                            }
                        }
                        // For relays each model's table stays within its cleared rows, so exactly
                        // one selection row ends up true per visible column.
                        Grid.Rows[value].Cells[i].Value = true;
                    }
                }
            }
            catch (Exception ex)
            {
				CError.WriteErrorFile(ex, true);
            }
        }

        /// <summary>
        /// Same redraw for keys over the first 36 columns. MAG clears rows 1 to 16, Grand rows 1 up
        /// to two below State.usOffsetForShKeyGM, other models rows 1 to 14; each model maps key
        /// types to its own rows, with row 1 for unlisted types.
        /// </summary>
        public void UpdateStateKey(DataGridView Grid, TypeDeviceGM Type, TypeMAGLine TypeLine = TypeMAGLine.eUndefined, int CountDevice = 0)
        {
            try
            {
                int Offset = 0;
                for (int i = 0; i < 36; i++)
                {
                    if (Grid.Columns[i].Visible)
                    {
                        int nCountRows = 15;
                        if (Type == TypeDeviceGM.GMV2Mag)
                        {
                            nCountRows = 17;
                        }
                        if (Type == TypeDeviceGM.GMV2Grand)
                        {
                            // For Grand, usOffsetForShKeyGM is the first zone row and the row
                            // before it is the upper-level row, so the type rows end two rows
                            // earlier.
                            nCountRows = State.usOffsetForShKeyGM - 1;
                        }
                        for (int n = 1; n < nCountRows; n++)
                        {
                            Grid.Rows[n].Cells[i].Value = false;
                        }
                        int value = 1;
                        if (Type == TypeDeviceGM.GMV2Mag)
                        {
                            if (GetTypeKey(i + Offset) == TypeKeyDevice.m_LightAlarm)
                            {
                                value = 2;
                            }
                            else if (GetTypeKey(i + Offset) == TypeKeyDevice.m_Siren_Const)
                            {
                                value = 3;
                            }
                            else if (GetTypeKey(i + Offset) == TypeKeyDevice.m_Siren_5m)
                            {
                                value = 4;
                            }
                            else if (GetTypeKey(i + Offset) == TypeKeyDevice.m_Exit_var1)
                            {
                                value = 5;
                            }
                            else if (GetTypeKey(i + Offset) == TypeKeyDevice.m_Exit_var2)
                            {
                                value = 6;
                            }
                            else if (GetTypeKey(i + Offset) == TypeKeyDevice.m_Voice_Messaging)
                            {
                                value = 7;
                            }
                            else if (GetTypeKey(i + Offset) == TypeKeyDevice.m_Voice_Messaging_5m)
                            {
                                value = 8;
                            }
                            else if (GetTypeKey(i + Offset) == TypeKeyDevice.m_Technological)
                            {
                                value = 9;
                            }
                            else if (GetTypeKey(i + Offset) == TypeKeyDevice.m_Attention)
                            {
                                value = 10;
                            }
                            else if (GetTypeKey(i + Offset) == TypeKeyDevice.m_Fire)
                            {
                                value = 11;
                            }
                            else if(GetTypeKey(i + Offset) == TypeKeyDevice.m_Start)
                            {
                                value = 12;
                            }
                            else if (GetTypeKey(i + Offset) == TypeKeyDevice.m_Starting)
                            {
                                value = 13;
                            }
                            else if (GetTypeKey(i + Offset) == TypeKeyDevice.m_AutomationOff)
                            {
                                value = 14;
                            }
                            else if (GetTypeKey(i + Offset) == TypeKeyDevice.m_GoAway)
                            {
                                value = 15;
                            }
                            else if (GetTypeKey(i + Offset) == TypeKeyDevice.m_Fault)
                            {
                                value = 16;
                            }

                        }
                        else if (Type == TypeDeviceGM.GMV2Grand)
                        {
                            if (GetTypeKey(i + Offset) == TypeKeyDevice.m_LightAlarm)
                            {
                                value = 2;
                            }
                            else if (GetTypeKey(i + Offset) == TypeKeyDevice.m_Siren_5m)
                            {
                                value = 3;
                            }
                            else if (GetTypeKey(i + Offset) == TypeKeyDevice.m_Siren_Const)
                            {
                                value = 4;
                            }
                            else if (GetTypeKey(i + Offset) == TypeKeyDevice.m_Exit_var1)
                            {
                                value = 5;
                            }
                            else if (GetTypeKey(i + Offset) == TypeKeyDevice.m_Exit_var2)
                            {
                                value = 6;
                            }
                            else if (GetTypeKey(i + Offset) == TypeKeyDevice.m_Voice_Messaging)
                            {
                                value = 7;
                            }
                            else if (GetTypeKey(i + Offset) == TypeKeyDevice.m_Voice_Messaging_5m)
                            {
                                value = 8;
                            }
                            else if (GetTypeKey(i + Offset) == TypeKeyDevice.m_Technological)
                            {
                                value = 9;
                            }
                            else if (GetTypeKey(i + Offset) == TypeKeyDevice.m_Fire)
                            {
                                value = 10;
                            }
                            else if (GetTypeKey(i + Offset) == TypeKeyDevice.m_Attention)
                            {
                                value = 11;
                            }
                            else if (GetTypeKey(i + Offset) == TypeKeyDevice.m_Fault)
                            {
                                value = 12;
                            }
                        }
                        else
                        {
                            if (GetTypeKey(i) == TypeKeyDevice.m_Siren_Const)
                            {
                                value = 2;
                            }
                            else if (GetTypeKey(i) == TypeKeyDevice.m_Siren_5m)
                            {
                                value = 3;
                            }
                            else if (GetTypeKey(i) == TypeKeyDevice.m_Voice_Messaging)
                            {
                                value = 4;
                            }
                            else if (GetTypeKey(i) == TypeKeyDevice.m_Voice_Messaging_5m)
                            {
                                value = 5;
                            }
                            else if (GetTypeKey(i) == TypeKeyDevice.m_Attention)
                            {
                                value = 6;
                            }
                            else if (GetTypeKey(i) == TypeKeyDevice.m_Fire)
                            {
                                value = 7;
                            }
                            else if (GetTypeKey(i) == TypeKeyDevice.m_Start)
                            {
                                value = 8;
                            }
                            else if (GetTypeKey(i) == TypeKeyDevice.m_Starting)
                            {
                                value = 9;
                            }
                            else if (GetTypeKey(i) == TypeKeyDevice.m_AutomationOff)
                            {
                                value = 10;
                            }
                            else if (GetTypeKey(i) == TypeKeyDevice.m_GoAway)
                            {
                                value = 11;
                            }
                            else if (GetTypeKey(i) == TypeKeyDevice.m_NoCome)
                            {
                                value = 12;
                            }
                            else if (GetTypeKey(i) == TypeKeyDevice.m_Exit_var1)
                            {
                                value = 13;
                            }
                            else if (GetTypeKey(i) == TypeKeyDevice.m_Exit_var2)
                            {
                                value = 14;
                            }
                            else if (GetTypeKey(i) == TypeKeyDevice.m_Fault)
                            {
                                value = 15;
                            }
                        }
                        Grid.Rows[value].Cells[i].Value = true;
                    }
                }
            }
            catch (Exception ex)
            {
				CError.WriteErrorFile(ex, true);
            }
        }

        /// <summary>
        /// Builds a command frame whose purpose comes from static State flags. Byte 3 is the
        /// caller's counter advanced by IncCounter, for example 31 becomes 16. Byte 5 picks the
        /// command by priority: default config, then reset, then system info. With no flag set,
        /// bytes 1, 2 and 5 keep their old values.
        /// </summary>
        public void SetDefaultReset(ref byte[] massiv, byte byCounter)
        {
            try
            {
                massiv[0] = 170;
                // Bytes 1 and 2 get the same values for the default-config and the system-info
                // flag and are not written for a reset.
                if (State.bDefaultConfig == true)
                {
                    massiv[1] = 0;
                    massiv[2] = 50;
                }
                else if (State.bGetInfoSystem == true)
                {
                    massiv[1] = 0;
                    massiv[2] = 50;
                }
                massiv[3] = (byte)IncCounter(byCounter);
                massiv[4] = 1;
                if (State.bDefaultConfig == true)
                {
                    massiv[5] = 146;
                }
                else if (State.bResstDevice)
                {
                    massiv[5] = 160;
                }
                else if (State.bGetInfoSystem == true)
                {
                    massiv[5] = State.ID_REQUEST;
                }
                massiv[6] = 0;
            }
            catch (Exception ex)
            {
				CError.WriteErrorFile(ex, true);
            }
        }
        /// <summary>
        /// Packs the Grand model's SMS settings for column nCell into an 8-character binary string:
        /// a leading 0, the checkboxes in rows nRows + 5 down to nRows, then the column's
        /// GSM-management flag. Example: rows nRows and nRows + 2 checked with the flag set gives
        /// "00001011". Other device types return an empty string.
        /// </summary>
        public string GetSettngSMS(TypeDeviceGM Type, DataGridView Grid, int nRows, int nCell)
        {
            string str_out = string.Empty;
            if (Type == TypeDeviceGM.GMV2Grand)
            {
                // Adding an int to a string appends its single digit.
                str_out += 0;
                for (int i = 5; i > -1; i--)
                {
                    if ((bool)Grid.Rows[i + nRows].Cells[nCell].Value == true)
                    {
                        str_out += 1;
                    }
                    else
                    {
                        str_out += 0;
                    }
                }
                // The GSM flag is the last, least significant bit, read from State by the column
                // index.
                str_out += (State.bAllowManagementThroughGSM[nCell] == true) ? 1 : 0;
            }
            return str_out;
        }
        /// <summary>
        /// Packs three channel choices for Grand and PU models into an 8-character binary string:
        /// "00", then two bits per row from nRows + 2 down to nRows. Example: names 2, 0 and 1 in
        /// rows nRows + 2, + 1 and + 0 give "00111001". Other device types return an empty string.
        /// </summary>
        public string GetKanal(TypeDeviceGM Type, DataGridView Grid, int nRows, int nCell)
        {
            string str_out = string.Empty;
            if (Type == TypeDeviceGM.GMV2Grand || Type == TypeDeviceGM.GMV2_PU)
            {
                str_out += "00";
                for (int i = 2; i > -1; i--)
                {
                    // Cell values are compared as strings with the three names in
                    // NameKanalDeviceAutamaticCall; a null cell value throws to the caller, as
                    // there is no try block.
                    if (DescriptionTypDevice.NameKanalDeviceAutamaticCall[0] == Grid.Rows[i + nRows].Cells[nCell].Value.ToString())
                    {
                        // Convert.ToString(2, 2) is "10" and Convert.ToString(3, 2) is "11"; the
                        // value 1 needs a leading 0 to stay two digits wide.
                        str_out += Convert.ToString(2, 2);
                    }
                    else if (DescriptionTypDevice.NameKanalDeviceAutamaticCall[1] == Grid.Rows[i + nRows].Cells[nCell].Value.ToString())
                    {
                        str_out += "0" + Convert.ToString(1, 2);

                    }
                    else if (DescriptionTypDevice.NameKanalDeviceAutamaticCall[2] == Grid.Rows[i + nRows].Cells[nCell].Value.ToString())
                    {
                        str_out += Convert.ToString(3, 2);
                    }
                    else
                    {
                        str_out += "00";
                    }
                }
            }
            return str_out;
        }

        /// <summary>
        /// Turns a decimal limit text into the high and low bytes of the value divided by ten.
        /// Example: "3000" gives 300 = 100101100, so higt 1 and low 44. Empty or null text gives 0
        /// and 0; non-numeric text throws FormatException to the caller.
        /// </summary>
        public ItemsLog ConvertLimitTextToByte(string strText)
        {
            ItemsLog iL;
            string str = null;
            if (!string.IsNullOrEmpty(strText))
            {
                // Integer division drops the last decimal digit, so "3005" and "3000" both give
                // 300.
                str = Convert.ToString(Convert.ToInt32(strText, 10) / 10, 2);
            }
            else
            {
                str = "0";
            }
            iL.low = 0;
            iL.higt = 0;
            // The split is at eight binary digits, so higt is value / 256 and low is value % 256;
            // "25" gives 2, stored entirely in low.
            if (str.Length > 8)
            {
                iL.higt = Convert.ToInt32(str.Substring(0, str.Length - 8), 2);
                iL.low = Convert.ToInt32(str.Substring(str.Length - 8, 8), 2);
            }
            else
            {
                iL.low = Convert.ToInt32(str, 2);
            }
            return iL;
        }
    }
}
