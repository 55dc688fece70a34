/*
 * Moves device configuration between an INI file and the editor's DataGridView grids, using one
 * section and key layout per device type: GMV2Grand, GMApc, GM125, GMV2_PU and GMV2Mag.
 * SaveIniFileConfigDevice writes grid cells and ReadData values as INI keys.
 * ReadIniFileConfigDevice reads those keys back into the grids, rebuilds the per-device relay and
 * key records in ReadData, and fills infoCountData with the counts that decide which columns and
 * rows stay visible. Further members store and load SMS settings, window and splitter sizes,
 * version, program identity, mode and menu flags. Every member uses the shared ini field, so
 * SetPathIniFile must run first whenever another file is meant.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using BaseWinForm;
using HSEditControl;
using TelefonEditControl;
using PassportEditControl;

namespace Base
{
    public partial class CReadAndSaveConfig
    {
        /// <summary>
        /// Shared INI reader and writer used by every member of the class. It is built with the
        /// file name shown here and keeps it until SetPathIniFile repoints it. Any read or write
        /// made before that call therefore goes through this name.
        /// </summary>
        private CIniFiles ini = new CIniFiles("123.ini");
        /// <summary>
        /// Version holder used by the GMApc branches. On save it picks between the generic ItemN
        /// key names and the Dev.NameSetingSHApc names. On read it also picks between 8 and 24
        /// shields. It starts from the version string shown here until ReadIniFileVersion or
        /// SetVersionProgram supplies another one.
        /// </summary>
        private CVersionFileGM VersionFile = new CVersionFileGM("0.0.0.0");
        /// <summary>
        /// Supplies the key-name tables (SetingDevice, NameSetingSH, NameSetingRelay,
        /// NameSetingKey, NameSetingSHApc) and the display names (NameSensor, NameKey, OldNameKey,
        /// NameTypeDeviceMAG). Save and read index these tables with the same loop counters, so the
        /// two directions agree on key names only while the tables keep their order and length.
        /// </summary>
        private DescriptionTypDevice Dev = new DescriptionTypDevice();

        /// <summary>
        /// Status handed to Interface.DialogForm at the end of each branch and in the read's catch
        /// block, to close a progress dialog.
        /// </summary>
        private static readonly StatusDialog DialogStatusClose = StatusDialog.eClose;

        /// <summary>
        /// Writes the configuration held in ListDataGrid and infoData to the INI file in the layout
        /// of device type Typ. ListDataGrid must hold the grids in the fixed order each branch
        /// indexes, for example [0] to [11] for GMV2Grand with GSM. infoData supplies values the
        /// grids do not carry as plain cells, such as shield, beep, relay and key types. In every
        /// branch the loop counters choose the grid cell and also build the section and key names,
        /// so the file layout mirrors the grid layout. Any exception is caught, logged through
        /// CError.WriteErrorFile, and the remaining sections are not written.
        /// </summary>
        public void SaveIniFileConfigDevice(List<DataGridView> ListDataGrid, TypeDeviceGM Typ, ref ReadData infoData)
        {
            try {
                int iCount;
                string strSection;
                string strPar;
                // Running step counter passed to the progress bar. In the GMV2Grand branch it
                // rises once for every key written.
                long Count = 0;

                // GMV2Grand layout: ModificationDevice, Devices, SH0..SH29, Group0..Group3,
                // Relay0..Relay34, Key0..Key35, KeyTm0..KeyTm29,
                // KeyTmPortAccess0..KeyTmPortAccess29, LimitTehSH0 and KeyBoard0..KeyBoard4. When
                // a GSM block is present it also writes ParameterTelefNumer0..ParameterTelefNumer7
                // and externParameter.
                if (Typ == TypeDeviceGM.GMV2Grand) {
                    Interface CSys = new Interface();
                    DlgProgress dlgP = new DlgProgress();
                    // Without GSM the branch makes exactly 4479 steps: 3 + 32 + 30×15 + 4×30 +
                    // 35×34 + 36×32 + 30×8 + 30×38 + 2 + 5×30. The larger maximum is taken when
                    // the GSM sections are written as well.
                    if (infoData.IsCheckGSMDevice(TypeDeviceGM.GMV2Grand)) {
                        dlgP.progressBar1.Maximum = 5080;
                    } else {
                        dlgP.progressBar1.Maximum = 4479;
                    }

                    // Show opens the progress dialog without blocking. The repeated Update calls
                    // force it to repaint, because the save loops keep the UI thread busy until
                    // they finish.
                    dlgP.Show();
                    dlgP.Update();
                    //Общая информация
                    DataGridView ListView = ListDataGrid[0];
                    iCount = 0;
                    // Sections with a single column still use the same two-level loop shape as the
                    // multi-column ones. Here iCount only runs once and serves as the row index of
                    // grid [0].
                    for (iCount = 0; iCount < 1; iCount++) {
                        dlgP.Update();
                        // [ModificationDevice]
                        strSection = "ModificationDevice";
                        int i;
                        // Key i takes its name from Dev.SetingDevice[i] and its value from row 0,
                        // column i of grid [0].
                        for (i = 0; i < 3; i++) {
                            Count++;
                            // UpdateProgressBar is passed the running total Count, not a step
                            // size, so the bar follows the number of keys handled so far.
                            CSys.UpdateProgressBar(dlgP.progressBar1, Count);
                            CSys.UpdateText(dlgP.label1, "Сохранение конфигурации системного блока");
                            strPar = Dev.SetingDevice[i];
                            string strValue;

                            // The cell value is converted with ToString without a null check, so
                            // an empty cell raises NullReferenceException. The outer catch logs it
                            // and the save stops there.
                            strValue = ListView.Rows[iCount].Cells[i].Value.ToString();

                            if (i == 0) // TypeDeviceInLine
                            {
                                // Column 0 holds the number of devices on the line. Values outside
                                // 0..30 are stored as 30, so "45" or "-1" is written as "30". Text
                                // that is not a number makes Convert.ToInt32 throw
                                // FormatException.
                                if ((Convert.ToInt32(strValue, 10) < 0) ||
                                (Convert.ToInt32(strValue, 10) > 30)) {
                                    strValue = "30"; // Строка соответствует max кол-ву устройств
                                }
                            } else if (i == 2) // CountDeviceGSM
                              {
                                // Column 2 is limited to 0..32, but out-of-range values fall back
                                // to 0, not to the maximum.
                                if ((Convert.ToInt32(strValue, 10) < 0) ||
                                (Convert.ToInt32(strValue, 10) > 32)) {
                                    strValue = "0";
                                }
                                // Single-digit counts get a leading zero, so "7" is written as
                                // "07" while "12" is left alone. On read, "07" still converts to
                                // 7.
                                if ((Convert.ToInt32(strValue, 10) < 10) &&
                                  (strValue.Length == 1)) {
                                    strValue = "0" + strValue;
                                }
                            }

                            ini.WriteString(strSection, strPar, strValue);
                        }
                    }
                    //Информация об устройствах
                    ListView = ListDataGrid[1];
                    iCount = 0;
                    for (iCount = 0; iCount < 1; iCount++) {
                        dlgP.Update();
                        // [Devices]
                        strSection = "Devices";
                        int i;
                        // Devices are rows here: Device0..Device31 come from rows 0..31 of the
                        // single column 0.
                        for (i = 0; i < 32; i++) {
                            Count++;
                            CSys.UpdateProgressBar(dlgP.progressBar1, Count);
                            CSys.UpdateText(dlgP.label1, "Сохранение устройств");
                            strPar = "Device" + i.ToString();

                            string strValue = ListView.Rows[i].Cells[iCount].Value.ToString();
                            // The grid shows the keyboard block under a longer label, and the file
                            // stores the shorter name. ReadIniFileConfigDevice turns it back into
                            // the long label.
                            if (strValue == "Блок клавиатуры") {
                                strValue = "Клавиатура";
                            }

                            ini.WriteString(strSection, strPar, strValue);
                        }
                    }
                    ListView = ListDataGrid[2];
                    iCount = 0;
                    // Grid [2] has one column per shield (SH0..SH29) and 15 parameters per column.
                    // Parameter names come from Dev.NameSetingSH. Parameters map onto grid rows at
                    // two offsets, because rows 1..4 and 16..18 hold radio-style choices whose
                    // values are stored in infoData instead.
                    for (iCount = 0; iCount < 30; iCount++) {
                        dlgP.Update();
                        // [SH1]
                        strSection = "SH" + iCount.ToString();
                        int i;
                        for (i = 0; i < 15; i++) {
                            Count++;
                            CSys.UpdateProgressBar(dlgP.progressBar1, Count);
                            CSys.UpdateText(dlgP.label1, "Сохранение параметров ШС");
                            strPar = Dev.NameSetingSH[i];

                            // Parameter 0 (the shield type) and parameter 11 (the break-beep type)
                            // come from infoData. The type text computed here is only kept for i =
                            // 0; every other branch below replaces it.
                            string strValue = infoData.GetTypeSH(iCount).ToString();
                            if ((i > 0) &&
                                (i < 11)) {
                                // Parameters 1..10 sit at rows 5..14, so i = 1 reads row 5 and i =
                                // 10 reads row 14.
                                strValue = ListView.Rows[4 + i].Cells[iCount].Value.ToString();
                            } else if (i == 11) {
                                strValue = infoData.GetTypeBeep(iCount).ToString();
                            }

                            // Parameters 12..14 sit at rows 19..21 (row 7 + i). Parameters 12 and
                            // 13 are capped at 250 and parameter 14 at 2500, so "3000" in row 21
                            // is saved as "2500". Values below the caps are written unchanged.
                            if (i > 11) {
                                strValue = ListView.Rows[7 + i].Cells[iCount].Value.ToString();
                                if ((i > 11) &&
                                    (i < 14)) {
                                    // параметры, для которых максимальное значение 250.
                                    if (Convert.ToInt32(strValue, 10) > 250) {
                                        strValue = "250";
                                    }
                                } else if (i == 14) {
                                    if (Convert.ToInt32(strValue, 10) > 2500) {
                                        strValue = "2500";
                                    }
                                }
                            }

                            ini.WriteString(strSection, strPar, strValue);
                        }
                    }
                    ListView = ListDataGrid[3];
                    iCount = 0;
                    // Grid [3] has one column per group (Group0..Group3) and one row per shield,
                    // SH0..SH29. Each cell is written through ToString. The read parses these
                    // values with Convert.ToBoolean, so they must be boolean text.
                    for (iCount = 0; iCount < 4; iCount++) {
                        dlgP.Update();
                        // [Group0]
                        strSection = "Group" + iCount.ToString();
                        int i;
                        for (i = 0; i < 30; i++) {
                            Count++;
                            CSys.UpdateProgressBar(dlgP.progressBar1, Count);
                            CSys.UpdateText(dlgP.label1, "Сохранение Разделов");
                            strPar = "SH" + i.ToString();
                            string strValue;

                            strValue = ListView.Rows[i].Cells[iCount].Value.ToString();

                            ini.WriteString(strSection, strPar, strValue);
                        }
                    }
                    // Информация о реле
                    ListView = ListDataGrid[4];
                    iCount = 0;
                    // Grid [4] has one column per relay, Relay0..Relay34. Keys 0..3 are named from
                    // Dev.NameSetingRelay, and keys 4..33 are the zone flags SH0..SH29.
                    for (iCount = 0; iCount < 35; iCount++) {
                        dlgP.Update();
                        // [Relay0]
                        strSection = "Relay" + iCount.ToString();
                        int i;
                        for (i = 0; i < 34; i++) {
                            Count++;
                            CSys.UpdateProgressBar(dlgP.progressBar1, Count);
                            CSys.UpdateText(dlgP.label1, "Сохранение Параметров реле");
                            // настройки реле
                            if (i < 4) {
                                strPar = Dev.NameSetingRelay[i];
                            } else {
                                // настройки зон
                                strPar = "SH" + (i - 4).ToString();
                            }
                            // Key 0, the relay type, comes from infoData. Keys 1..33 read grid
                            // rows 8..40 (row 7 + i), so zone SHk sits at row 11 + k, the same
                            // rows the read fills.
                            string strValue = infoData.GetTypeRelay(iCount).ToString();
                            if (i > 0) {
                                strValue = ListView.Rows[7 + i].Cells[iCount].Value.ToString();
                                // параметры, для которых максимальное значение 250.
                                if ((i > 1) &&
                                    (i < 4)) {
                                    // Keys 2 and 3 are numbers. An empty cell saves as "0" and
                                    // anything above 250 saves as "250"; the grid itself is left
                                    // unchanged.
                                    if (string.IsNullOrEmpty(strValue)) {
                                        strValue = "0";
                                    }
                                    if (Convert.ToInt32(strValue, 10) > 250) {
                                        strValue = "250";
                                    }
                                }
                            }

                            ini.WriteString(strSection, strPar, strValue);
                        }
                    }
                    // Информация о ключах
                    ListView = ListDataGrid[5];
                    iCount = 0;
                    // Grid [5] has one column per key, Key0..Key35. Keys 0 and 1 are named from
                    // Dev.NameSetingKey, and keys 2..31 are Item0..Item29.
                    for (iCount = 0; iCount < 36; iCount++) {
                        strSection = "Key" + iCount.ToString();
                        int i;
                        for (i = 0; i < 32; i++) {
                            dlgP.Update();
                            Count++;
                            CSys.UpdateProgressBar(dlgP.progressBar1, Count);
                            CSys.UpdateText(dlgP.label1, "Сохранение Параметров эл. ключей");
                            string strValue;
                            strValue = infoData.GetTypeKey(iCount).ToString();
                            // настройки ключа
                            if (i < 2) {
                                strPar = Dev.NameSetingKey[i];
                            } else {
                                // настройки зон
                                strPar = "Item" + (i - 2).ToString();
                            }
                            // For i ≥ 1 the row is State.usOffsetForShKeyGM - 2 + i. The second
                            // setting therefore sits one row above the offset, and ItemN (i = N +
                            // 2) sits at offset + N. These are the same rows
                            // ReadIniFileConfigDevice fills.
                            if (i > 0) {
                                strValue = ListView.Rows[State.usOffsetForShKeyGM - 2 + i].Cells[iCount].Value.ToString();
                            }

                            ini.WriteString(strSection, strPar, strValue);
                        }
                    }
                    // Информация о ключах Touch Memory
                    ListView = ListDataGrid[6];
                    iCount = 0;
                    // Grid [6] has one column per section, KeyTm0..KeyTm29, and eight rows
                    // TM0..TM7 holding Passport objects.
                    for (iCount = 0; iCount < 30; iCount++) {
                        dlgP.Update();
                        strSection = "KeyTm" + iCount.ToString();
                        int i;
                        for (i = 0; i < 8; i++) {
                            Count++;
                            CSys.UpdateProgressBar(dlgP.progressBar1, Count);
                            CSys.UpdateText(dlgP.label1, "Сохранение Ключи Touch Memory");
                            strPar = "TM" + i.ToString();
                            String strValue = null;
                            // СТРОКА
                            Passport pass;
                            // Cells that do not hold a Passport, including empty cells, are
                            // written as an empty string instead of failing.
                            pass = ListView.Rows[i].Cells[iCount].Value as Passport;
                            if (pass == null) {
                                strValue = string.Empty;
                            } else {
                                strValue = pass.Number;
                            }

                            ini.WriteString(strSection, strPar, strValue);
                        }
                    }
                    // Информация о зонах на ключах Touch Memory
                    ListView = ListDataGrid[7];
                    iCount = 0;
                    // Grid [7] rows 0..7 hold Passport cells, saved as PortAccess0..PortAccess7.
                    // Rows 8..37 hold per-shield values, saved as SH0..SH29.
                    for (iCount = 0; iCount < 30; iCount++) {
                        dlgP.Update();
                        strSection = "KeyTmPortAccess" + iCount.ToString();
                        int i;
                        for (i = 0; i < 38; i++) {
                            Count++;
                            CSys.UpdateProgressBar(dlgP.progressBar1, Count);
                            CSys.UpdateText(dlgP.label1, "Сохранение параметров Портов Доступа");
                            strPar = null;
                            if (i < 8) {
                                strPar = "PortAccess" + i.ToString();
                            } else {
                                strPar = "SH" + (i - 8).ToString();
                            }

                            string strValue = null;
                            // Access-port rows use the Passport rule, so an empty cell gives an
                            // empty string. Shield rows 8..37 are written through ToString, so a
                            // null cell there throws instead.
                            if (i < 8) {
                                // СТРОКА
                                Passport pass;
                                pass = ListView.Rows[i].Cells[iCount].Value as Passport;
                                if (pass == null) {
                                    strValue = string.Empty;
                                } else {
                                    strValue = pass.Number;
                                }
                            } else {
                                // CHECK
                                strValue = ListView.Rows[i].Cells[iCount].Value.ToString();
                            }

                            ini.WriteString(strSection, strPar, strValue);
                        }
                    }
                    //Парметры темп.
                    ListView = ListDataGrid[8];
                    iCount = 0;
                    // Only row 0 of grid [8] is used: cell 0 becomes MIN and cell 1 becomes MAX.
                    for (iCount = 0; iCount < 1; iCount++) {
                        dlgP.Update();
                        strSection = "LimitTehSH" + iCount.ToString();
                        int i;
                        for (i = 0; i < 2; i++) {
                            Count++;
                            CSys.UpdateProgressBar(dlgP.progressBar1, Count);
                            CSys.UpdateText(dlgP.label1, "Сохранение Уровней сработки техн. ШС");
                            strPar = (i == 0) ? "MIN" : "MAX";
                            string strValue;
                            if (ListView.Rows[0].Cells[i].Value != null) {
                                strValue = ListView.Rows[0].Cells[i].Value.ToString();
                            } else {
                                strValue = "0";
                            }
                            // Check - strings
                            if (string.IsNullOrEmpty(strValue)) {
                                strValue = "0";
                            }
                            if ((Convert.ToInt32(strValue, 10) > 25000)) {
                                strValue = "25000";
                            }
                            ini.WriteString(strSection, strPar, strValue);
                        }
                    }
                    ListView = ListDataGrid[9];
                    iCount = 0;
                    // Grid [9] has one column per keyboard (KeyBoard0..KeyBoard4) and one row per
                    // shield (SH0..SH29). Each cell is written through ToString.
                    for (iCount = 0; iCount < 5; iCount++) {
                        dlgP.Update();
                        strSection = "KeyBoard" + iCount.ToString();
                        int i;
                        for (i = 0; i < 30; i++) {
                            Count++;
                            CSys.UpdateProgressBar(dlgP.progressBar1, Count);
                            CSys.UpdateText(dlgP.label1, "Сохранение Параметров Клавиатур");
                            strPar = "SH" + i.ToString();
                            String strValue = null;

                            strValue = ListView.Rows[i].Cells[iCount].Value.ToString();

                            ini.WriteString(strSection, strPar, strValue);
                        }
                    }

                    // The GSM sections are written only when infoData reports a GSM block for
                    // GMV2Grand. Without one, this method does not touch those sections.
                    if (infoData.IsCheckGSMDevice(TypeDeviceGM.GMV2Grand)) {
                        ListView = ListDataGrid[10];
                        // Grid [10] has one column per phone number (ParameterTelefNumer0..7) and
                        // 72 rows, saved as item0..item71.
                        for (iCount = 0; iCount < 8; iCount++) {
                            strSection = "ParameterTelefNumer" + iCount.ToString();
                            dlgP.Update();
                            int i;
                            for (i = 0; i < 72; i++) {
                                Count++;
                                CSys.UpdateProgressBar(dlgP.progressBar1, Count);
                                CSys.UpdateText(dlgP.label1, "Сохранение Параметров GSM");
                                strPar = "item" + i.ToString();
                                string strValue = string.Empty;
                                if (i == 0) {
                                    TelefonEditControl.Telefon tel;
                                    // Row 0 holds a Telefon object and only its Number is stored.
                                    // A cell that is not a Telefon leaves item0 empty.
                                    tel = ListView.Rows[i].Cells[iCount].Value as TelefonEditControl.Telefon;
                                    if (tel != null) {
                                        strValue = tel.Number;
                                    }
                                } else {
                                    // Rows 1..71 are written through ToString, so the read must
                                    // find channel names in items 1..3 and boolean text in the
                                    // others.
                                    strValue = ListView.Rows[i].Cells[iCount].Value.ToString();
                                }

                                ini.WriteString(strSection, strPar, strValue);
                            }
                        }
                        ListView = ListDataGrid[11];
                        strSection = "externParameter";
                        dlgP.Update();
                        int i2;
                        // Grid [11] keeps the extended GSM parameters in column 0, rows 0..32,
                        // saved as item0..item32. A null cell gives an empty value.
                        for (i2 = 0; i2 < 33; i2++) {
                            Count++;
                            CSys.UpdateProgressBar(dlgP.progressBar1, Count);
                            CSys.UpdateText(dlgP.label1, "Сохранение расширенных Параметров GSM");

                            strPar = "item" + i2.ToString();
                            string strValue = string.Empty;
                            if (ListView.Rows[i2].Cells[0].Value != null) {
                                strValue = ListView.Rows[i2].Cells[0].Value.ToString();
                            }
                            // A non-empty value loses trailing white space, because TrimEnd with
                            // an empty character array trims white space. An empty value stays
                            // empty.
                            if (string.IsNullOrEmpty(strValue)) {
                                strValue = strValue.Trim();
                            } else if (!string.IsNullOrEmpty(strValue)) {
                                strValue = strValue.TrimEnd(new char[] { });
                            }
                            ini.WriteString(strSection, strPar, strValue);
                        }
                    }

                    // The progress dialog is closed here, after every GMV2Grand section has been
                    // written without an exception.
                    CSys.DialogForm(dlgP, DialogStatusClose, "", null, null, null);
                }                    // GMV2Grand
                else if (Typ == TypeDeviceGM.GMApc) {
                    // GMApc uses grids [0]..[5] and shows no progress dialog. A null first grid
                    // ends the call before anything is written.
                    DataGridView ListView = ListDataGrid[0];
                    if (ListView == null) {
                        return;
                    }

                    // Grid [0] has one column per shield (SH0..SH23) and 16 parameter rows. Unlike
                    // GMV2Grand, the parameter index is also the row index.
                    for (iCount = 0; iCount < 24; iCount++) {
                        strSection = "SH" + iCount.ToString();
                        int i;
                        for (i = 0; i < 16; i++) {
                            // Programs at build 1 or lower and edition 6 or lower use the generic
                            // key names Item0..Item15. Later versions use Dev.NameSetingSHApc.
                            // Both values come from VersionFile.
                            if ((VersionFile.GetNumberBuidProgram() <= 1) &&
                            (VersionFile.GetEditionProgram() <= 6)) {
                                strPar = "Item" + i.ToString();
                            } else {
                                strPar = Dev.NameSetingSHApc[i];
                            }

                            string strValue = ListView.Rows[i].Cells[iCount].Value.ToString();
                            // An empty cell is written as "0". Rows 12..15 are re-read further
                            // down, so for row 15 this default is dropped again.
                            if (string.IsNullOrEmpty(strValue)) {
                                strValue = "0";
                            }
                            // Only rows 10 and 11 are capped, at 250 and 2500. The capped number
                            // is also written back into the grid as an int, so the user sees the
                            // value that was stored.
                            if (i > 8) {
                                // параметр, для которого максимальное значение 250.
                                if ((i > 9) &&
                                    (i < 11)) {
                                    if (Convert.ToInt32(strValue, 10) > 250) {
                                        ListView.Rows[i].Cells[iCount].Value = 250;
                                        strValue = "250";
                                    }
                                } else if (i == 11) {
                                    if (Convert.ToInt32(strValue, 10) > 2500) {
                                        ListView.Rows[i].Cells[iCount].Value = 2500;
                                        strValue = "2500";
                                    }
                                } else if ((i >= 12) &&
                                (i <= 14)) {
                                    // Rows 12..14 are re-read with the same empty-to-"0" rule. Row
                                    // 15 is re-read without it, so an empty row-15 cell is saved
                                    // empty.
                                    strValue = ListView.Rows[i].Cells[iCount].Value.ToString();
                                    if (string.IsNullOrEmpty(strValue)) {
                                        strValue = "0";
                                    }
                                } else if (i == 15) {
                                    strValue = ListView.Rows[i].Cells[iCount].Value.ToString();
                                }
                            }

                            ini.WriteString(strSection, strPar, strValue);
                        }
                    }

                    // [Group0]
                    ListView = ListDataGrid[1];
                    // Grid [1] has columns Group0..Group3 and rows SH0..SH23. Each cell is written
                    // through ToString.
                    for (iCount = 0; iCount < 4; iCount++) {
                        strSection = "Group" + iCount.ToString();
                        int i;
                        for (i = 0; i < 24; i++) {
                            strPar = "SH" + i.ToString();
                            string strValue = ListView.Rows[i].Cells[iCount].Value.ToString();

                            ini.WriteString(strSection, strPar, strValue);
                        }
                    }
                    // Реле
                    ListView = ListDataGrid[2];
                    // Grid [2] has two relay columns, Relay0 and Relay1, with 28 rows each.
                    for (iCount = 0; iCount < 2; iCount++) {
                        strSection = "Relay" + iCount.ToString();
                        int i;
                        for (i = 0; i < 28; i++) {
                            // Row i maps to Item0..Item2 for i < 3, to TypSH0 for i = 3, and to
                            // SH1..SH24 for i ≥ 4 (index i - 3). So row 4 is saved as SH1 and row
                            // 27 as SH24.
                            if (i < 3) {
                                strPar = "Item" + i.ToString();
                            } else if (i == 3) {
                                strPar = "TypSH" + (i - 3).ToString();
                            } else {
                                strPar = "SH" + (i - 3).ToString();
                            }
                            // Null cells are skipped, so that key is not written at all.
                            if (ListView.Rows[i].Cells[iCount].Value != null) {
                                String strValue = ListView.Rows[i].Cells[iCount].Value.ToString();
                                // 2 параметры, для которых максимальное значение этих параметров 250.
                                if ((i > 0) &&
                                    (i < 3)) {
                                    // Rows 1 and 2 are numbers capped at 250, with an empty cell
                                    // saved as "0".
                                    if (string.IsNullOrEmpty(strValue)) {
                                        strValue = "0";
                                    }
                                    if (Convert.ToInt32(strValue, 10) > 250) {
                                        strValue = "250";
                                    }
                                }
                                ini.WriteString(strSection, strPar, strValue);
                            }
                        }
                    }

                    // Ключи
                    ListView = ListDataGrid[3];
                    // Grid [3] holds one key-type cell per column in row 0, saved as Item0 of
                    // sections Key0..Key3.
                    for (iCount = 0; iCount < 4; iCount++) {
                        strSection = "Key" + iCount.ToString();
                        strPar = "Item0";
                        string strValue = ListView.Rows[0].Cells[iCount].Value.ToString();

                        ini.WriteString(strSection, strPar, strValue);
                    }

                    ListView = ListDataGrid[4];
                    // Grid [4] has 24 columns, KeyTm0..KeyTm23, each with eight Passport rows.
                    // They are saved with the same empty-on-missing rule as in GMV2Grand.
                    for (iCount = 0; iCount < 24; iCount++) {
                        strSection = "KeyTm" + iCount.ToString();
                        int i;
                        for (i = 0; i < 8; i++) {
                            strPar = "TM" + i.ToString();
                            String strValue = null;
                            Passport pass;
                            pass = ListView.Rows[i].Cells[iCount].Value as Passport;
                            if (pass == null) {
                                strValue = string.Empty;
                            } else {
                                strValue = pass.Number;
                            }

                            ini.WriteString(strSection, strPar, strValue);
                        }
                    }
                    // Темп.
                    ListView = ListDataGrid[5];
                    // MIN and MAX come from row 0 of grid [5], with the same null, empty and 25000
                    // rules as in GMV2Grand.
                    for (iCount = 0; iCount < 1; iCount++) {
                        strSection = "LimitTehSH" + iCount.ToString();
                        int i;
                        for (i = 0; i < 2; i++) {
                            strPar = (i == 0) ? "MIN" : "MAX";
                            string strValue;
                            if (ListView.Rows[0].Cells[i].Value != null) {
                                strValue = ListView.Rows[0].Cells[i].Value.ToString();
                            } else {
                                strValue = "0";
                            }
                            // Check - strings
                            if (string.IsNullOrEmpty(strValue)) {
                                strValue = "0";
                            }
                            if ((Convert.ToInt32(strValue, 10) > 25000)) {
                                strValue = "25000";
                            }
                            ini.WriteString(strSection, strPar, strValue);
                        }
                    }
                } else if (Typ == TypeDeviceGM.GM125) {
                    // GM125 takes most values from infoData rather than the grids, and writes a
                    // key only when it differs from the unused value. The read resets every entry
                    // to unused before applying the keys it finds, so missing keys mean unused.
                    DataGridView ListView = ListDataGrid[0];
                    if (ListView == null) {
                        return;
                    }
                    Count = 0;
                    Interface CSys = new Interface();
                    DlgProgress dlgP = new DlgProgress();
                    // 5845 is the exact number of steps in this branch: 30 + 30 + 29×125 + 29×30 +
                    // 29×30 + 90 + 90 + 120 + 120.
                    dlgP.progressBar1.Maximum = 5845;
                    dlgP.Show();
                    dlgP.Update();
                    strSection = "TypeDevice";
                    for (iCount = 0; iCount < 30; iCount++) {
                        Count++;
                        dlgP.Update();
                        CSys.UpdateProgressBar(dlgP.progressBar1, Count);
                        CSys.UpdateText(dlgP.label1, "Сохранение блоков в системе");
                        strPar = "Item" + iCount.ToString();
                        // Block types for 30 slots come from infoData. Slots holding eNotUse get
                        // no key.
                        TypeDeviceInputLineGM125 dev = infoData.GetTypeDeviceInputLine125(iCount);
                        if (dev != TypeDeviceInputLineGM125.eNotUse) {
                            string strValue = dev.ToString();
                            ini.WriteString(strSection, strPar, strValue);
                        }
                    }
                    strSection = "TypeZone";
                    bool isPult;
                    ChecksZoneAndSensor checks;
                    // Zone types are held once, in the checks object of device 0, and all 30 are
                    // read from that object.
                    checks = infoData.GetChecksZoneSensor(0, out isPult);
                    for (int i = 0; i < 30; i++) {
                        Count++;
                        dlgP.Update();
                        CSys.UpdateProgressBar(dlgP.progressBar1, Count);
                        CSys.UpdateText(dlgP.label1, "Сохранение типов зон");
                        strPar = "TypeZone" + i.ToString();
                        TypeZoneSecurityOrFireGM125 zone;
                        zone = checks.GetTypeZone(i);
                        if (zone != TypeZoneSecurityOrFireGM125.eNotUse) {
                            string strValue = zone.ToString();
                            ini.WriteString(strSection, strPar, strValue);
                        }
                    }
                    // For each of the 29 devices, the types of up to 125 sensors go to section
                    // SensorInDevice<n>. Unused sensors are skipped.
                    for (iCount = 0; iCount < 29; iCount++) {
                        strSection = "SensorInDevice" + iCount.ToString();
                        isPult = false;
                        checks = infoData.GetChecksZoneSensor(iCount, out isPult);
                        for (int i = 0; i < 125; i++) {
                            Count++;
                            dlgP.Update();
                            CSys.UpdateProgressBar(dlgP.progressBar1, Count);
                            CSys.UpdateText(dlgP.label1, "Сохранение датчиков");
                            strPar = "TypeSensor" + i.ToString();
                            TypeSensorGM125 sensor;
                            sensor = checks.GetCheckSensor(i);
                            if (sensor != TypeSensorGM125.eNotUse) {
                                string strValue = sensor.ToString();
                                ini.WriteString(strSection, strPar, strValue);
                            }
                        }
                    }
                    for (iCount = 0; iCount < 29; iCount++) {
                        strSection = "ZoneInDevice" + iCount.ToString();
                        isPult = false;
                        checks = infoData.GetChecksZoneSensor(iCount, out isPult);
                        for (int i = 0; i < 30; i++) {
                            Count++;
                            dlgP.Update();
                            CSys.UpdateProgressBar(dlgP.progressBar1, Count);
                            CSys.UpdateText(dlgP.label1, "Сохранение зон");
                            strPar = "NumberZone" + i.ToString();
                            // Convert.ToBoolean decides whether a zone is assigned to the device.
                            // Only assigned zones are written, with the zone value as text; the
                            // read converts it back with Convert.ToInt32.
                            bool bCheck = Convert.ToBoolean(checks.GetCheckZone(i));
                            if (bCheck) {
                                ini.WriteString(strSection, strPar, checks.GetCheckZone(i).ToString());
                            }
                        }
                    }

                    // For every assigned zone, all 125 sensor slots are joined as
                    // "v0,v1,...,v124,", with a comma after every value including the last. The
                    // read relies on that trailing comma when it splits the list.
                    for (iCount = 0; iCount < 29; iCount++) {
                        strSection = "SensorInZone" + iCount.ToString();
                        isPult = false;
                        checks = infoData.GetChecksZoneSensor(iCount, out isPult);
                        for (int i = 0; i < 30; i++) {
                            Count++;
                            dlgP.Update();
                            CSys.UpdateProgressBar(dlgP.progressBar1, Count);
                            CSys.UpdateText(dlgP.label1, "Сохранение датчиков в зонах");
                            bool bCheck = Convert.ToBoolean(checks.GetCheckZone(i));
                            if (bCheck) {
                                strPar = "NumberSensor" + i.ToString();
                                string strValue = string.Empty;
                                for (int j = 0; j < 125; j++) {
                                    strValue += checks.GetSensorInZone(i, j).ToString() + ",";
                                }
                                ini.WriteString(strSection, strPar, strValue);
                            }
                        }
                    }
                    // Types for 90 relays come from infoData. Relays at m_Not_used get no key.
                    strSection = "Relay";

                    for (iCount = 0; iCount < 90; iCount++) {
                        Count++;
                        dlgP.Update();
                        CSys.UpdateProgressBar(dlgP.progressBar1, Count);
                        CSys.UpdateText(dlgP.label1, "Сохранение типы реле");
                        strPar = "TypeRelay" + iCount.ToString();
                        if (infoData.GetTypeRelay(iCount) != TypeRelayDevice.m_Not_used) {
                            ini.WriteString(strSection, strPar, infoData.GetTypeRelay(iCount).ToString());
                        }
                    }
                    // Grid [5] has one column per relay. Rows from State.usOffsetForShReleay125 to
                    // the last row become a 1/0 list, so checked, unchecked, checked is stored as
                    // "1,0,1,".
                    ListView = ListDataGrid[5];
                    strSection = "RelayInZone";
                    for (iCount = 0; iCount < 90; iCount++) {
                        Count++;
                        dlgP.Update();
                        CSys.UpdateProgressBar(dlgP.progressBar1, Count);
                        CSys.UpdateText(dlgP.label1, "Сохранение зон назначенных на реле");
                        strPar = "ZoneOnRelay" + iCount.ToString();
                        string strValue = string.Empty;
                        if (infoData.GetTypeRelay(iCount) != TypeRelayDevice.m_Not_used) {
                            // The list length follows the grid's RowCount, so adding rows to the
                            // grid lengthens every stored list.
                            for (int i = State.usOffsetForShReleay125; i < ListView.RowCount; i++) {
                                strValue += (Convert.ToBoolean(ListView.Rows[i].Cells[iCount].Value) ? 1 : 0).ToString() + ",";
                            }
                            ini.WriteString(strSection, strPar, strValue);
                        }
                    }

                    // Keys follow the relay scheme with 120 entries: types come from infoData and
                    // zone lists from grid [6], starting at State.usOffsetForShKey125.
                    strSection = "Key";

                    for (iCount = 0; iCount < 120; iCount++) {
                        Count++;
                        dlgP.Update();
                        CSys.UpdateProgressBar(dlgP.progressBar1, Count);
                        CSys.UpdateText(dlgP.label1, "Сохранение типы ключей");
                        strPar = "TypeKey" + iCount.ToString();
                        if (infoData.GetTypeKey(iCount) != TypeKeyDevice.m_Not_used) {
                            ini.WriteString(strSection, strPar, infoData.GetTypeKey(iCount).ToString());
                        }
                    }
                    ListView = ListDataGrid[6];
                    strSection = "KeyInZone";
                    for (iCount = 0; iCount < 120; iCount++) {
                        Count++;
                        dlgP.Update();
                        CSys.UpdateProgressBar(dlgP.progressBar1, Count);
                        CSys.UpdateText(dlgP.label1, "Сохранение зон назначенных на ключи");
                        strPar = "ZoneOnKey" + iCount.ToString();
                        string strValue = string.Empty;
                        if (infoData.GetTypeKey(iCount) != TypeKeyDevice.m_Not_used) {
                            for (int i = State.usOffsetForShKey125; i < ListView.RowCount; i++) {
                                strValue += (Convert.ToBoolean(ListView.Rows[i].Cells[iCount].Value) ? 1 : 0).ToString() + ",";
                            }
                            ini.WriteString(strSection, strPar, strValue);
                        }
                    }
                    // Closes the progress dialog once every GM125 section has been written.
                    CSys.DialogForm(dlgP, DialogStatusClose, "", null, null, null);
                }
                else if (Typ == TypeDeviceGM.GMV2_PU) {
                    // GMV2_PU stores a block address, 20 device types, 8 relay-module types, 8
                    // Touch Memory keys, 35 relays and 36 keys, plus GSM data when a GSM block is
                    // present.
                    DataGridView ListView = ListDataGrid[0];
                    if (ListView == null) {
                        return;
                    }
                    // Информация об устройствах
                    Count = 0;
                    Interface CSys = new Interface();
                    DlgProgress dlgP = new DlgProgress();
                    dlgP.progressBar1.Maximum = 171;
                    dlgP.Show();
                    dlgP.Update();

                    strSection = "AddressDevice";

                    Count++;
                    dlgP.Update();
                    CSys.UpdateProgressBar(dlgP.progressBar1, Count);
                    CSys.UpdateText(dlgP.label1, "Сохранение номера блока");
                    strPar = "Number";

                    // The block address comes from grid [0], row 0. An empty value is written as
                    // "0", while a null cell throws.
                    string strAddress = ListView.Rows[0].Cells[0].Value.ToString();
                    if (string.IsNullOrEmpty(strAddress)) {
                        strAddress = "0";
                    }

                    ini.WriteString(strSection, strPar, strAddress);

                    strSection = "TypeDevice";
                    for (iCount = 0; iCount < 20; iCount++) {
                        Count++;
                        dlgP.Update();
                        CSys.UpdateProgressBar(dlgP.progressBar1, Count);
                        CSys.UpdateText(dlgP.label1, "Сохранение блоков в системе");
                        strPar = "Item" + iCount.ToString();
                        // Device types come from infoData and are written as enum member names.
                        // The read matches these names as text.
                        string strValue = infoData.GetTypeDeviceInputLinePU(iCount).ToString();

                        ini.WriteString(strSection, strPar, strValue);
                    }
                    // типы ПМ
                    strSection = "TypePM";
                    // Grid [2], row iCount, column 0 holds the type name of relay module iCount.
                    // It is stored as is, and the read counts these names against
                    // DescriptionTypDevice.NameRelayModule.
                    ListView = ListDataGrid[2];
                    for (iCount = 0; iCount < 8; iCount++) {
                        Count++;
                        dlgP.Update();
                        CSys.UpdateProgressBar(dlgP.progressBar1, Count);
                        CSys.UpdateText(dlgP.label1, "Сохранение типов реле");
                        strPar = "Item" + iCount.ToString();
                        string strValue = ListView.Rows[iCount].Cells[0].Value.ToString();

                        ini.WriteString(strSection, strPar, strValue);
                    }

                    ListView = ListDataGrid[3];
                    // ключи TouchMemory
                    dlgP.Update();
                    strSection = "KeyTm";
                    for (iCount = 0; iCount < 8; iCount++) {
                        Count++;
                        CSys.UpdateProgressBar(dlgP.progressBar1, Count);
                        CSys.UpdateText(dlgP.label1, "Сохранение Ключи Touch Memory");
                        strPar = "TM" + iCount.ToString();
                        string strValue = null;
                        // СТРОКА
                        Passport pass;
                        // Grid [3] is a single column of eight Passport rows, saved as TM0..TM7 in
                        // one KeyTm section.
                        pass = ListView.Rows[iCount].Cells[0].Value as Passport;
                        if (pass == null) {
                            strValue = string.Empty;
                        } else {
                            strValue = pass.Number;
                        }
                        ini.WriteString(strSection, strPar, strValue);
                    }
                    // Реле
                    dlgP.Update();
                    strSection = "Relay";
                    for (iCount = 0; iCount < 35; iCount++) {
                        Count++;
                        CSys.UpdateProgressBar(dlgP.progressBar1, Count);
                        CSys.UpdateText(dlgP.label1, "Сохранение типов реле");
                        strPar = "TypeRelay" + iCount.ToString();
                        // Relay types for Relay0..Relay34 come from infoData and are saved as
                        // TypeRelay0..TypeRelay34 in one Relay section.
                        string strValue = infoData.GetTypeRelay(iCount).ToString();

                        ini.WriteString(strSection, strPar, strValue);
                    }

                    ListView = ListDataGrid[4];
                    dlgP.Update();
                    // Grid [4] has one column per relay, and each column gets its own
                    // SettingRelay<n> section. UpCommand comes from row 7, Delay0 and Delay1 from
                    // rows 8 and 9, and StateZoneRelay0..StateZoneRelay7 from the eight rows
                    // starting at State.usOffsetForShReleayPU.
                    for (iCount = 0; iCount < 35; iCount++) {
                        CSys.UpdateProgressBar(dlgP.progressBar1, Count);
                        CSys.UpdateText(dlgP.label1, "Сохранение настроек для реле");
                        strSection = "SettingRelay" + iCount.ToString();
                        string strValue = null;
                        // up level
                        strValue = ListView.Rows[7].Cells[iCount].Value.ToString();
                        strPar = "UpCommand";
                        ini.WriteString(strSection, strPar, strValue);
                        // Delay
                        for (int i = 0; i < 2; i++) {
                            Count++;
                            strValue = ListView.Rows[8 + i].Cells[iCount].Value.ToString();
                            strPar = "Delay" + i.ToString();
                            ini.WriteString(strSection, strPar, strValue);
                        }
                        // настройки зон
                        for (int i = 0; i < 8; i++) {
                            Count++;
                            strValue = ListView.Rows[State.usOffsetForShReleayPU + i].Cells[iCount].Value.ToString();
                            strPar = "StateZoneRelay" + i.ToString();
                            ini.WriteString(strSection, strPar, strValue);
                        }
                    }

                    dlgP.Update();
                    // Ключи
                    strSection = "Key";
                    for (iCount = 0; iCount < 36; iCount++) {
                        Count++;
                        CSys.UpdateProgressBar(dlgP.progressBar1, Count);
                        CSys.UpdateText(dlgP.label1, "Сохранение типов ключей");
                        strPar = "TypeKey" + iCount.ToString();
                        // Types for 36 keys come from infoData and go into the Key section as
                        // TypeKey0..TypeKey35.
                        string strValue = infoData.GetTypeKey(iCount).ToString();

                        ini.WriteString(strSection, strPar, strValue);
                    }

                    ListView = ListDataGrid[5];
                    dlgP.Update();
                    // Grid [5] is handled per key column. UpCommand comes from row 16 and
                    // StateZoneKey0..StateZoneKey7 from the rows starting at
                    // State.usOffsetForShKeyPU, each written to SettingKey<n>.
                    for (iCount = 0; iCount < 36; iCount++) {
                        CSys.UpdateProgressBar(dlgP.progressBar1, Count);
                        CSys.UpdateText(dlgP.label1, "Сохранение настроек для ключей");
                        strSection = "SettingKey" + iCount.ToString();
                        String strValue = null;
                        // up level
                        strValue = ListView.Rows[16].Cells[iCount].Value.ToString();
                        strPar = "UpCommand";
                        ini.WriteString(strSection, strPar, strValue);
                        // настройки зон
                        for (int i = 0; i < 8; i++) {
                            Count++;
                            strValue = ListView.Rows[State.usOffsetForShKeyPU + i].Cells[iCount].Value.ToString();
                            strPar = "StateZoneKey" + i.ToString();
                            ini.WriteString(strSection, strPar, strValue);
                        }
                    }
                    // GSM layout as in GMV2Grand, but with 28 items per phone number taken from
                    // grid [7].
                    if (infoData.IsCheckGSMDevice(TypeDeviceGM.GMV2_PU)) {
                        ListView = ListDataGrid[7];
                        for (iCount = 0; iCount < 8; iCount++) {
                            strSection = "ParameterTelefNumer" + iCount.ToString();
                            dlgP.Update();
                            int i;
                            for (i = 0; i < 28; i++) {
                                Count++;
                                CSys.UpdateProgressBar(dlgP.progressBar1, Count);
                                CSys.UpdateText(dlgP.label1, "Сохранение Параметров GSM");
                                strPar = "item" + i.ToString();
                                string strValue = string.Empty;
                                if (i == 0) {
                                    TelefonEditControl.Telefon tel;
                                    tel = ListView.Rows[i].Cells[iCount].Value as TelefonEditControl.Telefon;
                                    if (tel != null) {
                                        strValue = tel.Number;
                                    }
                                } else {
                                    strValue = ListView.Rows[i].Cells[iCount].Value.ToString();
                                }

                                ini.WriteString(strSection, strPar, strValue);
                            }
                        }
                        ListView = ListDataGrid[8];
                        strSection = "externParameter";
                        dlgP.Update();
                        int i2;
                        // Eleven extended GSM items come from column 0 of grid [8]. A null cell
                        // gives an empty value.
                        for (i2 = 0; i2 < 11; i2++) {
                            Count++;
                            CSys.UpdateProgressBar(dlgP.progressBar1, Count);
                            CSys.UpdateText(dlgP.label1, "Сохранение расширенных Параметров GSM");
                            strPar = "item" + i2.ToString();
                            string strValue = string.Empty;
                            if (ListView.Rows[i2].Cells[0].Value != null) {
                                strValue = ListView.Rows[i2].Cells[0].Value.ToString();
                            }
                            ini.WriteString(strSection, strPar, strValue);
                        }
                    }

                    CSys.DialogForm(dlgP, DialogStatusClose, "", null, null, null);
                }                // GMV2_PU
                else if (Typ == TypeDeviceGM.GMV2Mag) {
                    // GMV2Mag keeps most data in infoData: device types per line, beep and block
                    // reaction per device, relay and key types, and the per-device relay and key
                    // records. Only the Touch Memory keys come from a grid. A null grid [0] ends
                    // the call first.
                    DataGridView ListView = ListDataGrid[0];
                    if (ListView == null) {
                        return;
                    }
                    Count = 0;
                    Interface CSys = new Interface();
                    DlgProgress dlgP = new DlgProgress();
                    dlgP.progressBar1.Maximum = 171;
                    dlgP.Show();
                    dlgP.Update();

                    // Thirty devices on the external line are written as TypeDeviceInLine
                    // Item0..Item29, using enum names.
                    strSection = "TypeDeviceInLine";
                    for (iCount = 0; iCount < 30; iCount++) {
                        Count++;
                        dlgP.Update();
                        CSys.UpdateProgressBar(dlgP.progressBar1, Count);
                        CSys.UpdateText(dlgP.label1, "Сохранение блоков внешней линии");
                        strPar = "Item" + iCount.ToString();
                        TypeDeviceInputLineGMMAG dev = infoData.GetTypeDeviceInputInLineMAG(iCount);
                        string strValue = dev.ToString();

                        ini.WriteString(strSection, strPar, strValue);
                    }

                    // Thirty-two devices on the internal line are written as TypeDeviceOutLine
                    // Item0..Item31. The read places external-line device j at record index 32 +
                    // j, which gives the 62 device indexes used below.
                    strSection = "TypeDeviceOutLine";
                    for (iCount = 0; iCount < 32; iCount++) {
                        Count++;
                        dlgP.Update();
                        CSys.UpdateProgressBar(dlgP.progressBar1, Count);
                        CSys.UpdateText(dlgP.label1, "Сохранение блоков внутрений линии");
                        strPar = "Item" + iCount.ToString();
                        TypeDeviceInputLineGMMAG dev = infoData.GetTypeDeviceInputOutLineMAG(iCount);
                        string strValue = dev.ToString();

                        ini.WriteString(strSection, strPar, strValue);
                    }
                    // Beep and block settings for 30 devices come from infoData and are written as
                    // enum names.
                    strSection = "ParametrBeepDevice";
                    for (iCount = 0; iCount < 30; iCount++) {
                        Count++;
                        dlgP.Update();
                        CSys.UpdateProgressBar(dlgP.progressBar1, Count);
                        CSys.UpdateText(dlgP.label1, "Сохранение параметров устройств");
                        strPar = "Item" + iCount.ToString();
                        TypeBreakBeep dev = infoData.GetTypeBeep(iCount);
                        string strValue = dev.ToString();

                        ini.WriteString(strSection, strPar, strValue);
                    }

                    strSection = "ParametrBLKDevice";
                    for (iCount = 0; iCount < 30; iCount++) {
                        Count++;
                        dlgP.Update();
                        CSys.UpdateProgressBar(dlgP.progressBar1, Count);
                        CSys.UpdateText(dlgP.label1, "Сохранение параметров устройств");
                        strPar = "Item" + iCount.ToString();
                        TypeBLK dev = infoData.GetTypeBLK(iCount);
                        string strValue = dev.ToString();

                        ini.WriteString(strSection, strPar, strValue);
                    }
                    dlgP.Update();
                    // Реле
                    strSection = "Relay";
                    for (iCount = 0; iCount < 35; iCount++) {
                        Count++;
                        dlgP.Update();
                        CSys.UpdateProgressBar(dlgP.progressBar1, Count);
                        CSys.UpdateText(dlgP.label1, "Сохранение типов реле");
                        strPar = "TypeRelay" + iCount.ToString();
                        string strValue = infoData.GetTypeRelay(iCount).ToString();

                        ini.WriteString(strSection, strPar, strValue);
                    }
                    CInfoAboutRelay relay = null;

                    // Each of the 62 device indexes with relay records writes record j to section
                    // SettingRelay + device index + j, joined without a separator. So device 33,
                    // record 0 becomes SettingRelay330.
                    for (iCount = 0; iCount < 62; iCount++) {
                        dlgP.Update();
                        relay = infoData.GetTypeRelayForDevice(iCount);
                        // Devices without records are skipped. The read applies the same test, so
                        // these sections are neither written nor read.
                        if (relay.Count() != 0) {
                            CSys.UpdateProgressBar(dlgP.progressBar1, Count);
                            CSys.UpdateText(dlgP.label1, "Сохранение настроек для реле");

                            for (int j = 0; j < relay.Count(); j++) {
                                strSection = "SettingRelay" + iCount.ToString() + j.ToString();

                                string strValue = null;
                                ParameterRelay param;
                                param = relay.Get(j);
                                Count++;
                                // Each record section holds TypeRelay, Delay, Value and
                                // StateZoneRelay0..StateZoneRelay29, taken straight from the
                                // ParameterRelay object.
                                strValue = param.Relay.ToString();
                                strPar = "TypeRelay";
                                ini.WriteString(strSection, strPar, strValue);
                                Count++;
                                strValue = param.uDelay.ToString();
                                strPar = "Delay";
                                ini.WriteString(strSection, strPar, strValue);
                                Count++;
                                strValue = param.uValue.ToString();
                                strPar = "Value";
                                ini.WriteString(strSection, strPar, strValue);

                                for (int i = 0; i < 30; i++) {
                                    Count++;
                                    dlgP.Update();
                                    strValue = param.CheckZone[i].ToString();
                                    strPar = "StateZoneRelay" + i.ToString();
                                    ini.WriteString(strSection, strPar, strValue);
                                }
                            }
                        }
                    }

                    // Ключи
                    strSection = "Key";
                    for (iCount = 0; iCount < 36; iCount++) {
                        Count++;
                        dlgP.Update();
                        CSys.UpdateProgressBar(dlgP.progressBar1, Count);
                        CSys.UpdateText(dlgP.label1, "Сохранение типов ключей");
                        strPar = "TypeKey" + iCount.ToString();
                        string strValue = infoData.GetTypeKey(iCount).ToString();

                        ini.WriteString(strSection, strPar, strValue);
                    }
                    CInfoAboutKey keys = null;

                    // Key records use the same naming, SettingKey + device index + record index,
                    // and hold TypeKey and StateZoneKey0..StateZoneKey29.
                    for (iCount = 0; iCount < 62; iCount++) {
                        dlgP.Update();
                        keys = infoData.GetTypeKeyForDevice(iCount);
                        if (keys.Count() != 0) {
                            CSys.UpdateProgressBar(dlgP.progressBar1, Count);
                            CSys.UpdateText(dlgP.label1, "Сохранение настроек для реле");

                            for (int j = 0; j < keys.Count(); j++) {
                                strSection = "SettingKey" + iCount.ToString() + j.ToString();

                                string strValue = null;
                                ParameterKey param;
                                param = keys.Get(j);
                                Count++;
                                strValue = param.Key.ToString();
                                strPar = "TypeKey";
                                ini.WriteString(strSection, strPar, strValue);

                                for (int i = 0; i < 30; i++) {
                                    Count++;
                                    dlgP.Update();
                                    strValue = param.CheckZone[i].ToString();
                                    strPar = "StateZoneKey" + i.ToString();
                                    ini.WriteString(strSection, strPar, strValue);
                                }
                            }
                        }
                    }
                    // Grid [5] is laid out the other way round from the other Touch Memory grids.
                    // Column j selects one of 30 blocks and row iCount one of 8 keys, and the key
                    // name is TM + row + column. So row 2 of column 15 becomes TM215 in the single
                    // KeyTm section.
                    ListView = ListDataGrid[5];
                    // ключи TouchMemory
                    strSection = "KeyTm";
                    for (int j = 0; j < 30; j++) {
                        for (iCount = 0; iCount < 8; iCount++) {
                            Count++;
                            dlgP.Update();
                            CSys.UpdateProgressBar(dlgP.progressBar1, Count);
                            CSys.UpdateText(dlgP.label1, "Сохранение Ключи Touch Memory");
                            strPar = "TM" + iCount.ToString() + j.ToString();
                            string strValue = null;
                            // СТРОКА
                            Passport pass;
                            pass = ListView.Rows[iCount].Cells[j].Value as Passport;
                            if (pass == null) {
                                strValue = string.Empty;
                            } else {
                                strValue = pass.Number;
                            }
                            ini.WriteString(strSection, strPar, strValue);
                        }
                    }

                    CSys.DialogForm(dlgP, DialogStatusClose, "", null, null, null);
                } else {
                    // An unknown device type only shows an error box; nothing is written.
                    MessageBox.Show("Неизвестный тип программы", "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            catch (Exception e) {
                // A null cell, text that Convert.ToInt32 rejects, or a grid or list index out of
                // range ends up here. The exception is logged and the remaining sections are not
                // written.
                CError.WriteErrorFile(e, true);
            }
        }

        /// <summary>
        /// Reads the configuration for device type Typ from the INI file into the grids of
        /// ListDataGrid and into infoData. It also sets counts in infoCountData that decide which
        /// columns and rows stay visible. The grid order matches SaveIniFileConfigDevice, and for
        /// GMV2Mag grid [1] holds the external line. infoCountData must be long enough for the
        /// indexes a branch uses: up to [6] for GMV2Grand and up to [8] for GMV2Mag. On an
        /// exception, the error is logged and every open DlgProgress is closed.
        /// </summary>
        public void ReadIniFileConfigDevice(List<DataGridView> ListDataGrid, TypeDeviceGM Typ, ref ReadData infoData, ref List<int> infoCountData)
        {
            long Count = 0;
            try {
                int iCount;
                string strSection;
                string strPar;

                if (Typ == TypeDeviceGM.GMV2Grand) {
                    Interface CSys = new Interface();
                    DlgProgress dlgP = new DlgProgress();
                    // The read always uses the larger progress maximum. When no GSM block turns
                    // up, the bar jumps to that maximum at the end.
                    dlgP.progressBar1.Maximum = 5080;
                    dlgP.Show();
                    dlgP.Update();
                    //Общая информация
                    DataGridView ListView = ListDataGrid[0];
                    for (iCount = 0; iCount < 1; iCount++) {
                        dlgP.Update();
                        // [ModificationDevice]
                        strSection = "ModificationDevice";
                        int i;
                        for (i = 0; i < 3; i++) {
                            Count++;
                            CSys.UpdateProgressBar(dlgP.progressBar1, Count);
                            CSys.UpdateText(dlgP.label1, "Чтение конфигурации системного блока");
                            String strValue = null;
                            strPar = Dev.SetingDevice[i];
                            // ReadString gets null as its third argument here and throughout the
                            // method. Where a default is needed, the result is then tested with
                            // string.IsNullOrEmpty.
                            strValue = ini.ReadString(strSection, strPar, null);
                            // Check - strings
                            if (i == 0) { // TypeDeviceInLine
                                // An empty or out-of-range device count falls back to 30, both in
                                // the grid and in infoCountData[0]. That count later decides how
                                // many shield columns and rows stay visible, so "12" keeps 12 of
                                // them.
                                if (string.IsNullOrEmpty(strValue) ||
                                    ((Convert.ToInt32(strValue, 10) < 0) ||
                                    (Convert.ToInt32(strValue, 10) > 30))) {
                                    ListView.Rows[iCount].Cells[i].Value = "30"; // Строка соответствует max кол-ву устройств
                                    infoCountData[0] = 30;
                                } else {
                                    ListView.Rows[iCount].Cells[i].Value = strValue;
                                    infoCountData[0] = Convert.ToInt32(strValue, 10);
                                }

                            } else if (i == 1) { // CountRelayGSM
                                // For the relay-module setting, an empty value, "0" or the
                                // not-used label all mean no module, and infoCountData[2] becomes
                                // 0.
                                if (string.IsNullOrEmpty(strValue) || (strValue == "Не используется") || (strValue == "0")) {
                                    ListView.Rows[iCount].Cells[i].Value = "Не используется";
                                    infoCountData[2] = 0;
                                } else {
                                    // When VersionFile's main build number is below 2, a module
                                    // given as a number is mapped to a name: 1 gives PM4, 2 gives
                                    // PM8, 3 gives PM8 after a warning that 12 relays are not
                                    // supported, and 4 gives PM16.
                                    if (VersionFile.GetMainNumberBuid() < 2) {
                                        if (strValue == "1") {
                                            strValue = "PM4";
                                        } else if (strValue == "2") {
                                            strValue = "PM8";
                                        } else if (strValue == "3") {
                                            MessageBox.Show("Для ГМ v2.2 не подерживается 12 реле.");
                                            strValue = "PM8";
                                        } else if (strValue == "4") {
                                            strValue = "PM16";
                                        }
                                    }
                                    // The grid shows the module name, which is then turned into a
                                    // relay count for infoCountData[2], so PM8 gives 8. Text that
                                    // is neither a known name nor a number makes Convert.ToInt32
                                    // throw FormatException, and the catch ends the read.
                                    ListView.Rows[iCount].Cells[i].Value = strValue;
                                    if (strValue == "PM4") {
                                        strValue = "4";
                                    } else if (strValue == "PM8") {
                                        strValue = "8";
                                    } else if (strValue == "PM16") {
                                        strValue = "16";
                                    }
                                    infoCountData[2] = Convert.ToInt32(strValue, 10);
                                }

                            } else if (i == 2) { // CountDeviceGSM
                                // Column 2 shows the text itself when it lies in 0..32, and "0"
                                // when it is empty or out of range.
                                if (string.IsNullOrEmpty(strValue) ||
                                    ((Convert.ToInt32(strValue, 10) < 0) ||
                                    (Convert.ToInt32(strValue, 10) > 32))) {
                                    ListView.Rows[iCount].Cells[i].Value = "0";
                                } else {
                                    ListView.Rows[iCount].Cells[i].Value = strValue;
                                }
                            }
                        }
                    }
                    // maxCountPM and maxCountKey count relay blocks and key blocks on the line.
                    // Each block adds eight columns in the count step below.
                    int maxCountPM = 0;
                    int maxCountKey = 0;
                    int j = 0;
                    //Информация об устройствах
                    ListView = ListDataGrid[1];
                    for (iCount = 0; iCount < 1; iCount++) {
                        dlgP.Update();
                        // [Devices]
                        strSection = "Devices";
                        int i;
                        // Device0..Device31 fill rows 0..31 of grid [1]. In the same pass each
                        // slot's type and record lists in infoData are reset and set again.
                        for (i = 0; i < 32; i++) {
                            Count++;
                            CSys.UpdateProgressBar(dlgP.progressBar1, Count);
                            CSys.UpdateText(dlgP.label1, "Чтение устройств");
                            String strValue = null;
                            strPar = "Device" + i.ToString();
                            strValue = ini.ReadString(strSection, strPar, null);
                            if (strValue == "Клавиатура") {
                                strValue = "Блок клавиатуры"; // Есть совпадение по виду файла при обновлении - нужно разделить (Устройства как таковые, старой версии)
                            }
                            ListView.Rows[i].Cells[iCount].Value = strValue;
                            // Инициализация
                            infoData.SetTypeDeviceInputLine(i, TypeDeviceInputLineGMV2.eNotUsed);
                            // Relay records are reset one slot ahead, for i + 1 below 32, so slots
                            // 1..31 are each cleared before their own turn. Slot 0 is left for the
                            // control unit, which is set up after the loop.
                            if (i + 1 < 32) {
                                infoData.InitTypeRelayForDevice(i + 1, TypeDeviceInputLineGMV2.eNotUsed);
                            }
                            // Keyboards and access ports only increment infoCountData[5] and [6],
                            // which this method never resets. The caller must pass them in as zero
                            // to get the counts for this file.
                            if ((strValue == "Клавиатура") || (strValue == "Блок клавиатуры")) {
                                infoCountData[5]++;
                                infoData.SetTypeDeviceInputLine(i, TypeDeviceInputLineGMV2.eKeyBoard);
                            } else if (strValue == "Порт Доступа") {
                                infoCountData[6]++;
                                infoData.SetTypeDeviceInputLine(i, TypeDeviceInputLineGMV2.ePortAccess);
                            } else if (strValue == "Блок Ключей") {
                                // Key and relay blocks get their own record lists in infoData. The
                                // relay and key loops below fill these lists in device order.
                                maxCountKey++;
                                infoData.SetTypeDeviceInputLine(i, TypeDeviceInputLineGMV2.eKeyDevice);
                                infoData.InitTypeKeyForDevice(i, TypeDeviceInputLineGMV2.eKeyDevice);
                            } else if (strValue == "Блок Реле") {
                                maxCountPM++;
                                infoData.SetTypeDeviceInputLine(i, TypeDeviceInputLineGMV2.eRelayDevice);
                                infoData.InitTypeRelayForDevice(i, TypeDeviceInputLineGMV2.eRelayDevice);
                            } else if (strValue == "Блок Автодозвона") {
                                infoData.SetTypeDeviceInputLine(i, TypeDeviceInputLineGMV2.eGSMDevice);
                            }
                        }
                    }

                    // The control unit is stored at slot 32, with a type chosen by its module
                    // relay count: 4, 8 and 16 pick the RM, RM8 and RM16 variants, and anything
                    // else picks the plain one. Its relay and key record lists go in slot 0.
                    TypeDeviceInputLineGMV2 result = TypeDeviceInputLineGMV2.eBUPURIP;
                    if (infoCountData[2] == 4) {
                        result = TypeDeviceInputLineGMV2.eBUPURIPRM;
                    } else if (infoCountData[2] == 8) {
                        result = TypeDeviceInputLineGMV2.eBUPURIPRM8;
                    } else if (infoCountData[2] == 16) {
                        result = TypeDeviceInputLineGMV2.eBUPURIPRM16;
                    }

                    infoData.SetTypeDeviceInputLine(32, result);
                    infoData.InitTypeRelayForDevice(0, result);
                    infoData.InitTypeKeyForDevice(0, result);

                    // Relays are the module relays plus 3, plus 8 per relay block; keys are 4 plus
                    // 8 per key block. With PM8 and two relay blocks, [2] becomes 11, [3] becomes
                    // 16 and [1] becomes 27 visible relay columns. One key block gives [4] = 12.
                    infoCountData[3] = maxCountPM * 8;
                    infoCountData[2] += 3;
                    infoCountData[1] = infoCountData[2] + infoCountData[3];
                    infoCountData[4] = 4 + maxCountKey * 8;

                    ListView = ListDataGrid[2];
                    // Shield parameters are read in the same order they were saved, but each one
                    // drives different grid rows.
                    for (iCount = 0; iCount < 30; iCount++) {
                        dlgP.Update();
                        // [SH1]
                        strSection = "SH" + iCount.ToString();
                        int i;
                        for (i = 0; i < 15; i++) {
                            Count++;
                            CSys.UpdateProgressBar(dlgP.progressBar1, Count);
                            CSys.UpdateText(dlgP.label1, "Чтение параметров ШС");
                            String strValue = null;
                            strPar = Dev.NameSetingSH[i];
                            strValue = ini.ReadString(strSection, strPar, null);

                            // Parameter 0 is the shield type. Rows 1..4 act as radio buttons: all
                            // are cleared, then one is set true (1 protective, 2 fire, 3
                            // technological, 4 anything else). Row 0 is coloured with
                            // GetColorSH(0..3), and infoData keeps the matching TypeShDevice.
                            if (i == 0) {
                                TypeShDevice typ = TypeShDevice.m_Not_used;
                                int line = 4;
                                int color = 3;

                                for (int iLine = 1; iLine < 5; iLine++) {
                                    ListView.Rows[iLine].Cells[iCount].Value = false;
                                }
                                if (strValue == "m_Protective") {
                                    line = 1;
                                    color = 0;
                                    typ = TypeShDevice.m_Protective;
                                } else if (strValue == "m_Firefighter") {
                                    line = 2;
                                    color = 1;
                                    typ = TypeShDevice.m_Firefighter;
                                } else if (strValue == "m_Technological") {
                                    line = 3;
                                    color = 2;
                                    typ = TypeShDevice.m_Technological;
                                }
                                infoData.SetTypeSH(iCount, typ);
                                ListView.Rows[line].Cells[iCount].Value = true;

                                ListView.Rows[i].Cells[iCount].Style.BackColor = infoData.GetColorSH(color);
                            } else if ((i > 0) &&
                                (i < 11)) {
                                // Parameters 1..10 go to rows 5..14 as booleans. A missing key
                                // converts to false; text other than a boolean throws.
                                ListView.Rows[4 + i].Cells[iCount].Value = Convert.ToBoolean(strValue);
                            } else if (i == 11) {
                                // Parameter 11 is the beep reaction, and rows 16..18 act as radio
                                // buttons. m_Yes sets row 18 and m_No row 17. Any other text sets
                                // row 16 and stores m_In.
                                TypeBreakBeep beep = TypeBreakBeep.m_In;
                                int sel = 16;
                                for (int iNumber = 16; iNumber < 19; iNumber++) {
                                    ListView.Rows[iNumber].Cells[iCount].Value = false;
                                }
                                if (strValue == "m_Yes") {
                                    beep = TypeBreakBeep.m_Yes;
                                    sel = 18;
                                } else if (strValue == "m_No") {
                                    beep = TypeBreakBeep.m_No;
                                    sel = 17;
                                }
                                infoData.SetTypeBeep(iCount, beep);
                                ListView.Rows[sel].Cells[iCount].Value = true;
                            }

                            // Parameters 12..14 land in rows 19..21 with the same 250 and 2500
                            // caps as the save. A missing key converts to 0 and leaves a null
                            // cell; an empty string throws FormatException.
                            if (i > 11) {
                                if ((i > 11) &&
                                (i < 14)) {
                                    // параметры, для которых максимальное значение 250.
                                    if (Convert.ToInt32(strValue, 10) > 250) {
                                        ListView.Rows[7 + i].Cells[iCount].Value = "250";
                                    } else {
                                        ListView.Rows[7 + i].Cells[iCount].Value = strValue;
                                    }
                                } else if (i == 14) {
                                    // параметр, для которого максимальное значение 2500.
                                    if (Convert.ToInt32(strValue, 10) > 2500) {
                                        ListView.Rows[7 + i].Cells[iCount].Value = "2500";
                                    } else {
                                        ListView.Rows[7 + i].Cells[iCount].Value = strValue;
                                    }
                                }
                            }

                        }
                    }
                    // setting visible column
                    for (j = 0; j < 30; j++) {
                        // Shield columns at or past the device count in infoCountData[0] are
                        // hidden, so a count of 12 leaves columns 0..11 visible.
                        if (j < infoCountData[0]) {
                            ListView.Columns[j].Visible = true;
                        } else {
                            ListView.Columns[j].Visible = false;
                        }
                    }

                    //[Group]
                    ListView = ListDataGrid[3];
                    // Group cells are parsed with Convert.ToBoolean, which ignores case, so "True"
                    // and "true" both work. A missing key gives false.
                    for (iCount = 0; iCount < 4; iCount++) {
                        dlgP.Update();
                        // [Group0]
                        strSection = "Group" + iCount.ToString();
                        int i;
                        for (i = 0; i < 30; i++) {
                            Count++;
                            CSys.UpdateProgressBar(dlgP.progressBar1, Count);
                            CSys.UpdateText(dlgP.label1, "Чтение Разделов");
                            String strValue = null;
                            strPar = "SH" + i.ToString();
                            strValue = ini.ReadString(strSection, strPar, null);

                            ListView.Rows[i].Cells[iCount].Value = Convert.ToBoolean(strValue);
                        }
                    }
                    // setting visible column
                    for (j = 0; j < 30; j++) {
                        // In the group grid the shields are rows, so here rows rather than columns
                        // are hidden.
                        if (j < infoCountData[0]) {
                            ListView.Rows[j].Visible = true;
                        } else {
                            ListView.Rows[j].Visible = false;
                        }
                    }
                    // Внешний вид 
                    for (j = 0; j < 30; j++) {
                        // Each row header shows the shield number counted from 1 and the type text
                        // from infoData. The shield loop above has just set that type.
                        ListView.Rows[j].HeaderCell.Value = "ШС" + Convert.ToString(j + 1) + " " + infoData.GetTypeSHText(j);
                    }
                    // Информация о реле
                    int NumberDevice = 0;
                    int TypePM = 0;
                    int NumberReley = 0;
                    CInfoAboutRelay param = null;
                    ListView = ListDataGrid[4];
                    // NumberDevice, TypePM and NumberReley map each relay column to an entry in a
                    // device's relay record list. TypePM is the last valid entry index of the
                    // current device. When NumberReley passes it, the loop moves on to the next
                    // device that has entries. If device 0 holds 3 entries and devices 1..4 hold
                    // none, columns 0..2 fill device 0 and column 3 starts on device 5. Past
                    // device 31, TypePM stays -1 and only the grid and the type table are filled.
                    for (iCount = 0; iCount < 35; iCount++) {
                        if (NumberReley > TypePM) {
                            NumberReley = 0;
                            do {
                                NumberDevice++;
                                if (32 <= NumberDevice) {
                                    TypePM = -1;
                                    break;
                                }
                                param = infoData.GetTypeRelayForDevice(NumberDevice);
                                TypePM = param.Count() - 1;
                            } while (TypePM == -1);
                        } else {
                            param = infoData.GetTypeRelayForDevice(NumberDevice);
                            TypePM = param.Count() - 1;
                        }
                        dlgP.Update();
                        // [Relay0]
                        strSection = "Relay" + iCount.ToString();
                        int i;
                        for (i = 0; i < 34; i++) {
                            Count++;
                            CSys.UpdateProgressBar(dlgP.progressBar1, Count);
                            CSys.UpdateText(dlgP.label1, "Чтение Параметров реле");
                            // настройки реле
                            if (i < 4) {
                                strPar = Dev.NameSetingRelay[i];
                            } else {
                                // настройки зон
                                strPar = "SH" + (i - 4).ToString();
                            }
                            String strValue = null;

                            strValue = ini.ReadString(strSection, strPar, null);

                            // Parameter 0 is the relay type, with rows 1..7 as radio rows that are
                            // cleared first. "m_Fire" is accepted as another name for the fire
                            // type. Unknown text selects row 1 and m_Not_used.
                            if (i == 0) {
                                // Сбрасываем состояния реле
                                for (int ii = 1; ii < 8; ii++) {
                                    ListView.Rows[ii].Cells[iCount].Value = false;
                                }
                                TypeRelayDevice resultRelay = TypeRelayDevice.m_Not_used;
                                int curr = 1;
                                if (strValue == "m_Protective") {
                                    curr = 2;
                                    resultRelay = TypeRelayDevice.m_Protective; // Охранка
                                } else if (strValue == "m_ProtectiveAlarm") {
                                    curr = 3;
                                    resultRelay = TypeRelayDevice.m_ProtectiveAlarm; // Охранка + тревога
                                } else if ((strValue == "m_Firefighter") || (strValue == "m_Fire")) {
                                    curr = 4;
                                    resultRelay = TypeRelayDevice.m_Firefighter; // Пожарка
                                } else if (strValue == "m_Attention") {
                                    curr = 5;
                                    resultRelay = TypeRelayDevice.m_Attention; // Внимание
                                } else if (strValue == "m_Technological") {
                                    curr = 6;
                                    resultRelay = TypeRelayDevice.m_Technological; // Технологии
                                } else if (strValue == "m_Fault") {
                                    curr = 7;
                                    resultRelay = TypeRelayDevice.m_Fault;
                                }
                                // The record entry is updated only while a device is being mapped,
                                // that is while TypePM is not -1.
                                if (TypePM != -1) {
                                    param.Get(NumberReley).Relay = resultRelay;
                                }

                                // The relay type is stored per column in infoData regardless of
                                // the record walk, so the GM125 and GMV2_PU saves can read it
                                // back.
                                infoData.SetTypeRelay(iCount, resultRelay);

                                ListView.Rows[curr].Cells[iCount].Value = true;
                            } else if (i > 0) {
                                if (i == 1) { // Только "Монитор КО"
                                    // Parameter 1 sets row 8 and the record's bUpLevel.
                                    ListView.Rows[7 + i].Cells[iCount].Value = Convert.ToBoolean(strValue);
                                    if (TypePM != -1) {
                                        param.Get(NumberReley).bUpLevel = Convert.ToBoolean(strValue);
                                    }
                                } else if ((i > 1) &&
                                (i < 4)) { // параметры, для которых максимальное значение 250.
                                    // Parameters 2 and 3 are numbers with empty meaning 0, and are
                                    // capped at 250 in the grid.
                                    if (string.IsNullOrEmpty(strValue)) {
                                        strValue = "0";
                                    }
                                    if (Convert.ToInt32(strValue, 10) > 250) {
                                        ListView.Rows[7 + i].Cells[iCount].Value = "250";
                                    } else {
                                        ListView.Rows[7 + i].Cells[iCount].Value = strValue;
                                    }
                                    // The capped grid text is read back so that the record's
                                    // uDelay or uValue gets the value the grid shows. For example,
                                    // "300" becomes 250 in both places.
                                    strValue = ListView.Rows[7 + i].Cells[iCount].Value.ToString();
                                    if (TypePM != -1) {
                                        if (i == 2) {
                                            param.Get(NumberReley).uDelay = (UInt32)Convert.ToInt32(strValue);
                                        } else if (i == 3) {
                                            param.Get(NumberReley).uValue = (UInt32)Convert.ToInt32(strValue);
                                        }
                                    }
                                } else {
                                    // Parameters 4..33 are zone flags in rows 11..40. The record
                                    // stores them as 1 or 0 in CheckZone[i - 4].
                                    ListView.Rows[7 + i].Cells[iCount].Value = Convert.ToBoolean(strValue);
                                    if (TypePM != -1) {
                                        param.Get(NumberReley).CheckZone[i - 4] = Convert.ToInt32(Convert.ToBoolean(strValue));
                                    }
                                }
                            }
                        }
                        // Incremented after each column, so the next column takes the current
                        // device's next entry.
                        NumberReley++;
                    }

                    // setting visible column
                    for (j = 0; j < 35; j++) {
                        // Relay columns at or past infoCountData[1] are hidden. The zone rows from
                        // State.usOffsetForShReleayGM follow the device count.
                        if (j < infoCountData[1]) {
                            ListView.Columns[j].Visible = true;
                        } else {
                            ListView.Columns[j].Visible = false;
                        }
                    }

                    for (j = 0; j < 30; j++) {
                        if (j < infoCountData[0]) {
                            ListView.Rows[State.usOffsetForShReleayGM + j].Visible = true;
                        } else {
                            ListView.Rows[State.usOffsetForShReleayGM + j].Visible = false;
                        }
                    }
                    // Внешний вид 
                    for (j = 0; j < 30; j++) {
                        // Headers of the relay zone rows repeat the shield number and type text
                        // used in the shield grid.
                        ListView.Rows[j + State.usOffsetForShReleayGM].HeaderCell.Value = "ШС" + Convert.ToString(j + 1) + " " + infoData.GetTypeSHText(j);
                    }
                    // Информация о ключах
                    NumberDevice = 0;
                    int CountKey = 0;
                    int NumberKey = 0;
                    CInfoAboutKey paramKey = null;
                    ListView = ListDataGrid[5];
                    // Key columns are mapped onto device key records with the same walk as the
                    // relays, using NumberDevice, CountKey and NumberKey.
                    for (iCount = 0; iCount < 36; iCount++) {
                        if (NumberKey > CountKey) {
                            NumberKey = 0;
                            do {
                                NumberDevice++;
                                if (32 <= NumberDevice) {
                                    CountKey = -1;
                                    break;
                                }
                                paramKey = infoData.GetTypeKeyForDevice(NumberDevice);
                                CountKey = paramKey.Count() - 1;
                            } while (CountKey == -1);
                        } else {
                            paramKey = infoData.GetTypeKeyForDevice(NumberDevice);
                            CountKey = paramKey.Count() - 1;
                        }
                        dlgP.Update();
                        // [Key0]
                        strSection = "Key" + iCount.ToString();
                        int i;
                        for (i = 0; i < 32; i++) {
                            Count++;
                            CSys.UpdateProgressBar(dlgP.progressBar1, Count);
                            CSys.UpdateText(dlgP.label1, "Чтение Параметров эл. ключей");
                            // настройки ключа
                            if (i < 2) {
                                strPar = Dev.NameSetingKey[i];
                            } else {
                                // настройки зон
                                strPar = "Item" + (i - 2).ToString();
                            }
                            String strValue = null;

                            strValue = ini.ReadString(strSection, strPar, null);

                            // Parameter 0 is the key type, with rows 1..12 as radio rows that are
                            // cleared first. Unknown text selects row 1 and m_Not_used.
                            if (i == 0) {
                                // Сбрасываем состояния ключей
                                for (int ii = 1; ii < 13; ii++) {
                                    ListView.Rows[ii].Cells[iCount].Value = false;
                                }
                                TypeKeyDevice resultKey = TypeKeyDevice.m_Not_used;
                                int curr = 1;
                                if (strValue == "m_LightAlarm") {
                                    curr = 2;
                                    resultKey = TypeKeyDevice.m_LightAlarm; // Мигающая свтовая оповещения тревоги
                                } else if (strValue == "m_Siren_5m") {
                                    curr = 3;
                                    resultKey = TypeKeyDevice.m_Siren_5m; // Устройство звуковой сигнализации 5 мин
                                } else if (strValue == "m_Siren_Const") {
                                    curr = 4;
                                    resultKey = TypeKeyDevice.m_Siren_Const; // Непрерывная сирена
                                } else if (strValue == "m_Exit_var1") {
                                    curr = 5;
                                    resultKey = TypeKeyDevice.m_Exit_var1; // Вариант контроля выхода №1
                                } else if (strValue == "m_Exit_var2") {
                                    curr = 6;
                                    resultKey = TypeKeyDevice.m_Exit_var2; // Вариант контроля выхода №2
                                } else if (strValue == "m_Voice_Messaging") {
                                    curr = 7;
                                    resultKey = TypeKeyDevice.m_Voice_Messaging; // Голосовое сообщение
                                } else if (strValue == "m_Voice_Messaging_5m") {
                                    curr = 8;
                                    resultKey = TypeKeyDevice.m_Voice_Messaging_5m; // Голосовое сообщение 5 мин
                                } else if (strValue == "m_Technological") {
                                    curr = 9;
                                    resultKey = TypeKeyDevice.m_Technological; // Неисправность технологического ШС
                                } else if (strValue == "m_Fire") {
                                    curr = 10;
                                    resultKey = TypeKeyDevice.m_Fire; // Пожарное оповещение
                                } else if (strValue == "m_Attention") {
                                    curr = 11;
                                    resultKey = TypeKeyDevice.m_Attention; // Внимание
                                } else if (strValue == "m_Fault") {
                                    curr = 12;
                                    resultKey = TypeKeyDevice.m_Fault; // Выход из строя
                                }
                                if (CountKey != -1) {
                                    paramKey.Get(NumberKey).Key = resultKey;
                                }

                                // The key type is also stored per column in infoData, whatever the
                                // record walk found.
                                infoData.SetTypeKey(iCount, resultKey);

                                ListView.Rows[curr].Cells[iCount].Value = true;
                            } else {
                                if (CountKey != -1) {
                                    ParameterKey keyParam = paramKey.Get(NumberKey);
                                    // If the device's list has no entry at NumberKey, the method
                                    // returns here. The grids after this one are then left unread.
                                    if (keyParam == null) {
                                        return;
                                    }
                                    // Parameter 1 sets bUpLevel, and parameters 2..31 set
                                    // CheckZone[i - 2] to 1 or 0.
                                    if (1 == i) {
                                        keyParam.bUpLevel = Convert.ToBoolean(strValue);
                                    } else {
                                        keyParam.CheckZone[i - 2] = Convert.ToInt32(Convert.ToBoolean(strValue));
                                    }
                                }
                                // The grid row is State.usOffsetForShKeyGM - 2 + i, matching the
                                // save.
                                ListView.Rows[State.usOffsetForShKeyGM - 2 + i].Cells[iCount].Value = Convert.ToBoolean(strValue);
                            }
                        }

                        NumberKey++;
                    }
                    // setting visible column
                    for (j = 0; j < 36; j++) {
                        // Key columns at or past infoCountData[4] are hidden. The zone rows follow
                        // the device count, as they do for relays.
                        if (j < infoCountData[4]) {
                            ListView.Columns[j].Visible = true;
                        } else {
                            ListView.Columns[j].Visible = false;
                        }
                    }

                    for (j = 0; j < 30; j++) {
                        if (j < infoCountData[0]) {
                            ListView.Rows[State.usOffsetForShKeyGM + j].Visible = true;
                        } else {
                            ListView.Rows[State.usOffsetForShKeyGM + j].Visible = false;
                        }
                    }
                    // Внешний вид 
                    for (j = 0; j < 30; j++) {
                        ListView.Rows[j + State.usOffsetForShKeyGM].HeaderCell.Value = "ШС" + Convert.ToString(j + 1) + " " + infoData.GetTypeSHText(j);
                    }

                    ListView = ListDataGrid[6];
                    // For Touch Memory keys, only non-empty values touch the grid, so cells for
                    // missing keys keep their current content.
                    for (iCount = 0; iCount < 30; iCount++) {
                        dlgP.Update();
                        strSection = "KeyTm" + iCount.ToString();
                        int i;
                        for (i = 0; i < 8; i++) {
                            Count++;
                            CSys.UpdateProgressBar(dlgP.progressBar1, Count);
                            CSys.UpdateText(dlgP.label1, "Чтение Ключи Touch Memory");
                            strPar = "TM" + i.ToString();
                            String strValue = null;

                            strValue = ini.ReadString(strSection, strPar, null);

                            if (!string.IsNullOrEmpty(strValue)) {
                                // СТРОКА
                                PassportEdit txt;
                                // The grid's active editor is reused when it is a PassportEdit;
                                // otherwise a new one is created.
                                txt = ListView.EditingControl as PassportEdit;
                                if (txt == null) {
                                    txt = new PassportEdit();
                                }
                                Passport pa;
                                // A Passport already in the cell is updated in place; otherwise a
                                // new one is built from the file text.
                                pa = ListView.Rows[i].Cells[iCount].Value as Passport;
                                if (pa == null) {
                                    pa = new Passport(strValue);
                                } else {
                                    pa.Number = strValue;
                                }

                                // SetupControls followed by GetUpdateText passes the number
                                // through the editor, and the editor's text replaces
                                // Passport.Number.
                                txt.SetupControls(pa);
                                pa.Number = txt.GetUpdateText();
                                ListView.Rows[i].Cells[iCount].Value = pa;

                                // UpdateCellValue takes the column first and the row second, hence
                                // (iCount, i).
                                ListView.UpdateCellValue(iCount, i);
                            }
                        }
                    }
                    // setting visible column
                    for (j = 0; j < 30; j++) {
                        if (j < infoCountData[0]) {
                            ListView.Columns[j].Visible = true;
                        } else {
                            ListView.Columns[j].Visible = false;
                        }
                    }

                    ListView = ListDataGrid[7];
                    // In the port-access grid, rows 0..7 take Passport numbers like the Touch
                    // Memory grid, and rows 8..37 take shield flags as booleans.
                    for (iCount = 0; iCount < 30; iCount++) {
                        dlgP.Update();
                        strSection = "KeyTmPortAccess" + iCount.ToString();
                        int i;
                        for (i = 0; i < 38; i++) {
                            Count++;
                            CSys.UpdateProgressBar(dlgP.progressBar1, Count);
                            CSys.UpdateText(dlgP.label1, "Чтение параметров Портов Доступа");
                            strPar = null;
                            if (i < 8) {
                                strPar = "PortAccess" + i.ToString();
                            } else {
                                strPar = "SH" + (i - 8).ToString();
                            }
                            String strValue = null;

                            strValue = ini.ReadString(strSection, strPar, null);

                            if (i < 8) {
                                if (!string.IsNullOrEmpty(strValue)) {
                                    // СТРОКА
                                    PassportEdit txt;
                                    txt = ListView.EditingControl as PassportEdit;
                                    if (txt == null) {
                                        txt = new PassportEdit();
                                    }
                                    Passport pa;
                                    pa = ListView.Rows[i].Cells[iCount].Value as Passport;
                                    if (pa == null) {
                                        pa = new Passport(strValue);
                                    } else {
                                        pa.Number = strValue;
                                    }

                                    txt.SetupControls(pa);
                                    pa.Number = txt.GetUpdateText();
                                    ListView.Rows[i].Cells[iCount].Value = pa;

                                    ListView.UpdateCellValue(iCount, i);
                                }
                            } else {
                                ListView.Rows[i].Cells[iCount].Value = Convert.ToBoolean(strValue);
                            }
                        }
                    }
                    // setting visible column
                    for (j = 0; j < 30; j++) {
                        // Shield rows 8..37 follow the device count. Columns follow the
                        // access-port count in infoCountData[6], so two ports leave columns 0 and
                        // 1 visible.
                        if (j < infoCountData[0]) {
                            ListView.Rows[8 + j].Visible = true;
                        } else {
                            ListView.Rows[8 + j].Visible = false;
                        }
                    }
                    // setting visible column
                    for (j = 1; j < 31; j++) {
                        if (j - 1 < infoCountData[6]) {
                            ListView.Columns[j - 1].Visible = true;
                        } else {
                            ListView.Columns[j - 1].Visible = false;
                        }
                    }
                    // Внешний вид 
                    for (j = 0; j < 30; j++) {
                        // Shield row headers start at row 8, after the eight access-port rows.
                        ListView.Rows[j + 8].HeaderCell.Value = "ШС" + Convert.ToString(j + 1) + " " + infoData.GetTypeSHText(j);
                    }

                    ListView = ListDataGrid[8];
                    for (iCount = 0; iCount < 1; iCount++) {
                        dlgP.Update();
                        strSection = "LimitTehSH" + iCount.ToString();
                        int i;
                        for (i = 0; i < 2; i++) {
                            Count++;
                            CSys.UpdateProgressBar(dlgP.progressBar1, Count);
                            CSys.UpdateText(dlgP.label1, "Чтение Уровней сработки техн. ШС");
                            strPar = (i == 0) ? "MIN" : "MAX";
                            String strValue = null;
                            strValue = ini.ReadString(strSection, strPar, null);
                            // An empty or missing value becomes "0". Values over 25000 are
                            // replaced in the grid by the int 25000, while other values stay as
                            // text.
                            if (string.IsNullOrEmpty(strValue)) {
                                strValue = "0";
                            }
                            ListView.Rows[0].Cells[i].Value = strValue;
                            if (Convert.ToInt32(strValue, 10) > 25000) {
                                ListView.Rows[0].Cells[i].Value = 25000;
                            }
                        }
                    }

                    ListView = ListDataGrid[9];
                    // Keyboard flags form 5 columns by 30 shield rows. Rows are hidden by device
                    // count and columns by the keyboard count in infoCountData[5].
                    for (iCount = 0; iCount < 5; iCount++) {
                        dlgP.Update();
                        // [KeyBoard0]
                        strSection = "KeyBoard" + iCount.ToString();
                        int i;
                        for (i = 0; i < 30; i++) {
                            Count++;
                            CSys.UpdateProgressBar(dlgP.progressBar1, Count);
                            CSys.UpdateText(dlgP.label1, "Чтение Параметров Клавиатур");
                            strPar = "SH" + i.ToString();
                            String strValue = null;

                            strValue = ini.ReadString(strSection, strPar, null);

                            ListView.Rows[i].Cells[iCount].Value = Convert.ToBoolean(strValue);
                        }
                    }
                    // setting visible column
                    for (j = 0; j < 30; j++) {
                        if (j < infoCountData[0]) {
                            ListView.Rows[j].Visible = true;
                        } else {
                            ListView.Rows[j].Visible = false;
                        }
                    }
                    // setting visible column
                    for (j = 1; j < 32; j++) {
                        if (j - 1 < infoCountData[5]) {
                            ListView.Columns[j - 1].Visible = true;
                        } else {
                            ListView.Columns[j - 1].Visible = false;
                        }
                    }
                    // Внешний вид 
                    for (j = 0; j < 30; j++) {
                        ListView.Rows[j].HeaderCell.Value = "ШС" + Convert.ToString(j + 1) + " " + infoData.GetTypeSHText(j);
                    }
                    // GSM data is read only when infoData reports a GSM block, which depends on
                    // the device types read from the Devices section above.
                    if (infoData.IsCheckGSMDevice(TypeDeviceGM.GMV2Grand)) {
                        ListView = ListDataGrid[10];
                        for (iCount = 0; iCount < 8; iCount++) {
                            // bAllowManagementThroughGSM[n] is cleared for each phone number and
                            // set again below when any flag above item 40 is true.
                            State.bAllowManagementThroughGSM[iCount] = false;
                            dlgP.Update();
                            strSection = "ParameterTelefNumer" + iCount.ToString();
                            int i;
                            for (i = 0; i < 72; i++) {
                                Count++;
                                CSys.UpdateProgressBar(dlgP.progressBar1, Count);
                                CSys.UpdateText(dlgP.label1, "Чтение Параметров GSM");
                                strPar = "item" + i.ToString();
                                String strValue = string.Empty;

                                String strNumberOrCheck = ini.ReadString(strSection, strPar, null);

                                // item0 is the phone number, passed through a TelefontEdit in the
                                // same way as the Passport numbers above.
                                if ((i == 0) && !string.IsNullOrEmpty(strNumberOrCheck)) {
                                    // СТРОКА
                                    TelefontEdit txt;
                                    txt = ListView.EditingControl as TelefontEdit;
                                    if (txt == null) {
                                        txt = new TelefontEdit();
                                    }
                                    Telefon tel;
                                    tel = ListView.Rows[0].Cells[iCount].Value as Telefon;
                                    if (tel == null) {
                                        tel = new Telefon(strNumberOrCheck);
                                    } else {
                                        tel.Number = strNumberOrCheck;
                                    }

                                    txt.SetupControls(tel);
                                    tel.Number = txt.GetUpdateText();
                                    ListView.Rows[0].Cells[iCount].Value = tel;

                                    ListView.UpdateCellValue(iCount, i);
                                }
                                else if ((i >= 0) &&
                                         (i < 4))
                                {
                                    // Items 1..3 are channel names. The text is kept only when it
                                    // equals one of the names before the last entry of
                                    // NameKanalDeviceAutamaticCall; otherwise the last entry is
                                    // shown.
                                    strValue = DescriptionTypDevice.NameKanalDeviceAutamaticCall[DescriptionTypDevice.NameKanalDeviceAutamaticCall.Length - 1];
                                    for (int j2 = 0; j2 < DescriptionTypDevice.NameKanalDeviceAutamaticCall.Length - 1; j2++)
                                    {
                                        if (strNumberOrCheck == DescriptionTypDevice.NameKanalDeviceAutamaticCall[j2])
                                        {
                                            strValue = DescriptionTypDevice.NameKanalDeviceAutamaticCall[j2];
                                            break;
                                        }
                                    }
                                    ListView.Rows[i].Cells[iCount].Value = strValue;
                                }
                                else {
                                    // The remaining items are booleans, false when missing.
                                    ListView.Rows[i].Cells[iCount].Value = !string.IsNullOrEmpty(strNumberOrCheck) ? Convert.ToBoolean(strNumberOrCheck) : false;
                                    // A true flag among items 41..71 sets
                                    // bAllowManagementThroughGSM for this number. Once it is set,
                                    // later items are not checked.
                                    if ((i > 40) && !State.bAllowManagementThroughGSM[iCount]){
                                        if ((bool)ListView.Rows[i].Cells[iCount].Value)
                                            State.bAllowManagementThroughGSM[iCount] = true;
                                    }
                                }
                            }
                        }
                        ListView = ListDataGrid[11];
                        strSection = "externParameter";
                        dlgP.Update();
                        int i2;
                        // Extended GSM items 0..32 fill column 0 of grid [11].
                        for (i2 = 0; i2 < 33; i2++) {
                            Count++;
                            CSys.UpdateProgressBar(dlgP.progressBar1, Count);
                            CSys.UpdateText(dlgP.label1, "Чтение расширенных Параметров GSM");
                            strPar = "item" + i2.ToString();
                            String strValue = null;
                            strValue = ini.ReadString(strSection, strPar, null);
                            // A cell is overwritten only when the key has a value, so missing
                            // items keep whatever the grid already held.
                            if (!string.IsNullOrEmpty(strValue)) {
                                ListView.Rows[i2].Cells[0].Value = strValue;
                            }
                        }
                    } else {
                        // Without GSM the bar jumps straight to the maximum set at the start.
                        CSys.UpdateProgressBar(dlgP.progressBar1, 5080);
                    }
                    CSys.DialogForm(dlgP, DialogStatusClose, "", null, null, null);
                }                    // GMV2Grand
                else if (Typ == TypeDeviceGM.GMApc) {
                    // GMApc has no progress dialog. A null first grid ends the read.
                    int iMaxSH = 0;
                    DataGridView ListView = ListDataGrid[0];
                    if (ListView == null) {
                        return;
                    }
                    // Files from build 1 or lower with edition below 14 hold 8 shields; all others
                    // hold 24. iMaxSH also bounds the group and relay loops.
                    if ((VersionFile.GetNumberBuid() <= 1) && (VersionFile.GetEdition() < 14)) {
                        iMaxSH = 8;
                    } else {
                        iMaxSH = 24;
                    }

                    for (iCount = 0; iCount < iMaxSH; iCount++) {
                        strSection = "SH" + iCount.ToString();
                        int i;
                        for (i = 0; i < 16; i++) {
                            // Key names switch at the same version boundary as the save:
                            // Item0..Item15 up to build 1, edition 6.
                            if ((VersionFile.GetNumberBuid() <= 1) &&
                                (VersionFile.GetEdition() <= 6)) {
                                strPar = "Item" + i.ToString();
                            } else {
                                strPar = Dev.NameSetingSHApc[i];
                            }

                            String strValue = null;

                            strValue = ini.ReadString(strSection, strPar, null);

                            // Row 0 is the shield type text. An empty value defaults to the
                            // protective-shield label.
                            if (i == 0) {
                                if (string.IsNullOrEmpty(strValue)) {
                                    strValue = "Охранный";
                                }
                                ListView.Rows[i].Cells[iCount].Value = strValue;
                            } else if ((i > 0) &&
                                (i < 9)) {
                                // Rows 1..8 are flags, false when missing.
                                if (!string.IsNullOrEmpty(strValue)) {
                                    ListView.Rows[i].Cells[iCount].Value = Convert.ToBoolean(strValue);
                                } else {
                                    ListView.Rows[i].Cells[iCount].Value = false;
                                }
                            } else if ((i > 8) &&
                                (i < 12)) {
                                // Rows 9..11 are numbers with empty meaning 0.
                                if (string.IsNullOrEmpty(strValue)) {
                                    strValue = "0";
                                }
                                ListView.Rows[i].Cells[iCount].Value = Convert.ToInt32(strValue);
                                // Row 10 is capped at 250 and row 11 at 2500. A capped value is
                                // stored as text, while uncapped ones stay ints.
                                if ((i > 9) &&
                                  (i < 11)) {
                                    if (Convert.ToInt32(strValue, 10) > 250) {
                                        ListView.Rows[i].Cells[iCount].Value = "250";
                                    }
                                } else if (i == 11) {
                                    if (Convert.ToInt32(strValue, 10) > 2500) {
                                        ListView.Rows[i].Cells[iCount].Value = "2500";
                                    }
                                }
                            } else if ((i >= 12) &&
                                (i <= 14)) {
                                // Rows 12..14 are flags.
                                if (!string.IsNullOrEmpty(strValue)) {
                                    ListView.Rows[i].Cells[iCount].Value = Convert.ToBoolean(strValue);
                                } else {
                                    ListView.Rows[i].Cells[iCount].Value = false;
                                }
                            } else if (i == 15) {
                                // Row 15 keeps the raw text, which can be null.
                                ListView.Rows[i].Cells[iCount].Value = strValue;
                            }
                        }
                    }

                    // [Group0]
                    ListView = ListDataGrid[1];
                    for (iCount = 0; iCount < 4; iCount++) {
                        strSection = "Group" + iCount.ToString();
                        int i;
                        for (i = 0; i < iMaxSH; i++) {
                            strPar = "SH" + i.ToString();
                            String strValue = null;

                            strValue = ini.ReadString(strSection, strPar, null);
                            // Group flags for the first iMaxSH rows are false when missing.
                            if (!string.IsNullOrEmpty(strValue)) {
                                ListView.Rows[i].Cells[iCount].Value = Convert.ToBoolean(strValue);
                            } else {
                                ListView.Rows[i].Cells[iCount].Value = false;
                            }
                        }
                    }
                    // Информация о реле
                    ListView = ListDataGrid[2];
                    for (iCount = 0; iCount < 2; iCount++) {
                        strSection = "Relay" + iCount.ToString();
                        int i;
                        // Relay rows run up to 4 + iMaxSH, so 8 shields read 12 rows and 24 read
                        // 28. Key names match the save: Item0..Item2, TypSH0, then SH1 onward.
                        for (i = 0; i < 4 + iMaxSH; i++) {
                            if (i < 3) {
                                strPar = "Item" + i.ToString();
                            } else if (i == 3) {
                                strPar = "TypSH" + (i - 3).ToString();
                            } else {
                                strPar = "SH" + (i - 3).ToString();
                            }
                            String strValue = null;

                            strValue = ini.ReadString(strSection, strPar, null);

                            // Rows 1 and 2 are ints capped at 250, with empty meaning 0.
                            if ((i > 0) &&
                                (i < 3)) {
                                if (string.IsNullOrEmpty(strValue)) {
                                    strValue = "0";
                                }
                                ListView.Rows[i].Cells[iCount].Value = Convert.ToInt32(strValue);
                                if (Convert.ToInt32(strValue) > 250) {
                                    ListView.Rows[i].Cells[iCount].Value = 250;
                                }
                            } else if ((i == 0) || (i == 3)) {
                                // In rows 0 and 3, "0" is shown as empty. An empty TypSH0 cell, or
                                // a missing key in either row, makes the cell read-only.
                                if (strValue == "0") {
                                    strValue = "";
                                }
                                ListView.Rows[i].Cells[iCount].Value = strValue;
                                if (((i == 3) && (strValue == "")) || (strValue == null)) {
                                    ListView.Rows[i].Cells[iCount].ReadOnly = true;
                                }
                            } else {
                                // Zone rows are flags, false when missing.
                                if (!string.IsNullOrEmpty(strValue)) {
                                    ListView.Rows[i].Cells[iCount].Value = Convert.ToBoolean(strValue);
                                } else {
                                    ListView.Rows[i].Cells[iCount].Value = false;
                                }
                            }
                        }
                    }

                    // Информация о ключах
                    ListView = ListDataGrid[3];
                    for (iCount = 0; iCount < 4; iCount++) {
                        strSection = "Key" + iCount.ToString();
                        strPar = "Item0";
                        String strValue = null;
                        strValue = ini.ReadString(strSection, strPar, null);
                        // Older key names in Dev.OldNameKey are replaced by the entry at the same
                        // position in Dev.NameKey, over eight names. Any other text is shown as
                        // read.
                        for (int i = 0; i < 8; i++) {
                            if (Dev.OldNameKey[i] == strValue) {
                                strValue = Dev.NameKey[i];
                                break;
                            }
                        }
                        ListView.Rows[0].Cells[iCount].Value = strValue;
                    }

                    String strNumber = null;

                    ListView = ListDataGrid[4];
                    // Touch Memory keys for 24 columns use the Passport handling of the GMV2Grand
                    // branch.
                    for (iCount = 0; iCount < 24; iCount++) {
                        strSection = "KeyTm" + iCount.ToString();
                        int i;
                        for (i = 0; i < 8; i++) {
                            strPar = "TM" + i.ToString();
                            strNumber = ini.ReadString(strSection, strPar, null);
                            if (!string.IsNullOrEmpty(strNumber)) {
                                // СТРОКА
                                PassportEdit txt;
                                txt = ListView.EditingControl as PassportEdit;
                                if (txt == null) {
                                    txt = new PassportEdit();
                                }
                                Passport pass;
                                pass = ListView.Rows[i].Cells[iCount].Value as Passport;
                                if (pass == null) {
                                    pass = new Passport(strNumber);
                                } else {
                                    pass.Number = strNumber;
                                }

                                txt.SetupControls(pass);
                                pass.Number = txt.GetUpdateText();
                                ListView.Rows[i].Cells[iCount].Value = pass;

                                ListView.UpdateCellValue(iCount, i);
                            }
                        }
                    }
                    //Парметры темп.
                    ListView = ListDataGrid[5];
                    for (iCount = 0; iCount < 1; iCount++) {
                        // [LimitTehSH]
                        strSection = "LimitTehSH" + iCount.ToString();
                        int i;
                        for (i = 0; i < 2; i++) {
                            strPar = (i == 0) ? "MIN" : "MAX";
                            String strValue = null;
                            strValue = ini.ReadString(strSection, strPar, null);
                            // Only an empty string is replaced by "0" here. A missing key stays
                            // null, Convert.ToInt32 turns it into 0, and the cell gets null.
                            if (strValue == "") {
                                strValue = "0";
                            }
                            ListView.Rows[0].Cells[i].Value = strValue;
                            if (Convert.ToInt32(strValue, 10) > 25000) {
                                ListView.Rows[0].Cells[i].Value = 25000;
                            }
                        }
                    }
                } else if (Typ == TypeDeviceGM.GM125) {
                    // GM125 resets every entry to its unused value and then sets only the keys it
                    // finds, which matches the save leaving out unused entries.
                    DataGridView ListView = ListDataGrid[0];
                    if (ListView == null) {
                        return;
                    }
                    Count = 0;
                    Interface systemInterfice = new Interface();
                    DlgProgress dlgP = new DlgProgress();
                    // The progress maximum is fixed and does not follow the step count of this
                    // branch.
                    dlgP.progressBar1.Maximum = 5635;
                    dlgP.Show();
                    dlgP.Update();
                    strSection = "TypeDevice";
                    for (iCount = 0; iCount < 30; iCount++) {
                        Count++;
                        dlgP.Update();
                        systemInterfice.UpdateProgressBar(dlgP.progressBar1, Count);
                        systemInterfice.UpdateText(dlgP.label1, "Чтение блоков в системе");
                        strPar = "Item" + iCount.ToString();
                        string strValue = null;
                        strValue = ini.ReadString(strSection, strPar, null);
                        // Column 0 of the first grid shows one label per block: keyboard,
                        // controller block or not used.
                        infoData.SetTypeDeviceInputLine125(iCount, TypeDeviceInputLineGM125.eNotUse);
                        ListView.Rows[iCount].Cells[0].Value = "Не используется";
                        if (strValue == "eKeyBoard") {
                            ListView.Rows[iCount].Cells[0].Value = "Клавиатура";
                            infoData.SetTypeDeviceInputLine125(iCount, TypeDeviceInputLineGM125.eKeyBoard);
                        } else if (strValue == "eAPS") {
                            ListView.Rows[iCount].Cells[0].Value = "Блок Контролера";
                            infoData.SetTypeDeviceInputLine125(iCount, TypeDeviceInputLineGM125.eAPS);
                        }
                    }
                    strSection = "TypeZone";
                    bool isPult;
                    ChecksZoneAndSensor checks;
                    // Zone types are kept in the checks object of device 0, as in the save. Only
                    // eSecurity and eFire are recognised.
                    checks = infoData.GetChecksZoneSensor(0, out isPult);
                    for (int i = 0; i < 30; i++) {
                        Count++;
                        dlgP.Update();
                        systemInterfice.UpdateProgressBar(dlgP.progressBar1, Count);
                        systemInterfice.UpdateText(dlgP.label1, "Чтение типов зон");
                        strPar = "TypeZone" + i.ToString();
                        string strValue = ini.ReadString(strSection, strPar, null);
                        checks.SetTypeZone(i, TypeZoneSecurityOrFireGM125.eNotUse);
                        if (strValue == "eSecurity") {
                            checks.SetTypeZone(i, TypeZoneSecurityOrFireGM125.eSecurity);
                        } else if (strValue == "eFire") {
                            checks.SetTypeZone(i, TypeZoneSecurityOrFireGM125.eFire);
                        }
                    }
                    ListView = ListDataGrid[1];
                    // Column 0 of grid [1] is not filled in this loop. Sensor labels come from
                    // Dev.NameSensor, with index 6 for unused.
                    for (iCount = 1; iCount < 30; iCount++) { // датчики блока iCount (колонка iCount) хранятся под индексом iCount - 1
                        strSection = "SensorInDevice" + (iCount - 1).ToString();
                        dlgP.Update();
                        isPult = false;
                        checks = infoData.GetChecksZoneSensor(iCount - 1, out isPult);
                        for (int i = 0; i < 125; i++) {
                            Count++;
                            systemInterfice.UpdateProgressBar(dlgP.progressBar1, Count);
                            systemInterfice.UpdateText(dlgP.label1, "Чтение датчиков");
                            strPar = "TypeSensor" + i.ToString();
                            string strValue = ini.ReadString(strSection, strPar, null);
                            checks.SetCheckSenser(i, TypeSensorGM125.eNotUse);
                            ListView.Rows[i].Cells[iCount].Value = Dev.NameSensor[6];
                            if (strValue == "eSmoky") {
                                checks.SetCheckSenser(i, TypeSensorGM125.eSmoky);
                                ListView.Rows[i].Cells[iCount].Value = Dev.NameSensor[0];
                            } else if (strValue == "eThermic") {
                                checks.SetCheckSenser(i, TypeSensorGM125.eThermic);
                                ListView.Rows[i].Cells[iCount].Value = Dev.NameSensor[1];
                            } else if (strValue == "eManual") {
                                checks.SetCheckSenser(i, TypeSensorGM125.eManual);
                                ListView.Rows[i].Cells[iCount].Value = Dev.NameSensor[2];
                            } else if (strValue == "eSMK") {
                                checks.SetCheckSenser(i, TypeSensorGM125.eSMK);
                                ListView.Rows[i].Cells[iCount].Value = Dev.NameSensor[3];
                            } else if (strValue == "eSecurity_Information") {
                                checks.SetCheckSenser(i, TypeSensorGM125.eSecurity_Information);
                                ListView.Rows[i].Cells[iCount].Value = Dev.NameSensor[4];
                            } else if (strValue == "eSecurity_Sound") {
                                checks.SetCheckSenser(i, TypeSensorGM125.eSecurity_Sound);
                                ListView.Rows[i].Cells[iCount].Value = Dev.NameSensor[5];
                            }
                        }
                    }
                    // Zone assignments for 29 devices are read before the sensor lists, because
                    // those lists are read only for zones set here.
                    for (iCount = 0; iCount < 29; iCount++) {
                        strSection = "ZoneInDevice" + iCount.ToString();
                        dlgP.Update();
                        isPult = false;
                        checks = infoData.GetChecksZoneSensor(iCount, out isPult);
                        for (int i = 0; i < 30; i++) {
                            Count++;
                            systemInterfice.UpdateProgressBar(dlgP.progressBar1, Count);
                            systemInterfice.UpdateText(dlgP.label1, "Чтение зон");
                            strPar = "NumberZone" + i.ToString();
                            string strValue = ini.ReadString(strSection, strPar, null);
                            if (string.IsNullOrEmpty(strValue)) {
                                strValue = "0";
                            }
                            // Zone values are passed to SetCheckZone as numbers, with empty
                            // meaning 0 and false as the third argument.
                            checks.SetCheckZone(i, Convert.ToInt32(strValue), false);
                        }
                    }
                    for (iCount = 0; iCount < 29; iCount++) {
                        strSection = "SensorInZone" + iCount.ToString();
                        dlgP.Update();
                        isPult = false;
                        checks = infoData.GetChecksZoneSensor(iCount, out isPult);
                        for (int i = 0; i < 30; i++) {
                            Count++;
                            systemInterfice.UpdateProgressBar(dlgP.progressBar1, Count);
                            systemInterfice.UpdateText(dlgP.label1, "Датчиков назначенных на зоны");
                            // Only zones marked by the previous loop have their sensor lists read.
                            bool bCheck = Convert.ToBoolean(checks.GetCheckZone(i));
                            if (bCheck) {
                                strPar = "NumberSensor" + i.ToString();
                                string strValue = null;
                                strValue = ini.ReadString(strSection, strPar, null);
                                int i2 = 0;
                                // The list is split on commas: "1,0,2," sets sensors 0, 1 and 2 of
                                // this zone to 1, 0 and 2. Every value must be followed by a
                                // comma, as the save writes it. A missing key leaves a null
                                // string, which throws and ends the read through the catch.
                                do {
                                    int j = strValue.IndexOf(",");
                                    checks.SetSensorInZone(i, i2, Convert.ToInt32(strValue.Substring(0, j)));
                                    strValue = strValue.Remove(0, j + 1);
                                    i2++;
                                }
                                while (!string.IsNullOrEmpty(strValue));
                            }
                        }
                    }
                    strSection = "Relay";

                    for (iCount = 0; iCount < 90; iCount++) {
                        Count++;
                        dlgP.Update();
                        systemInterfice.UpdateProgressBar(dlgP.progressBar1, Count);
                        systemInterfice.UpdateText(dlgP.label1, "Чтение типов реле");
                        strPar = "TypeRelay" + iCount.ToString();
                        string strValue = ini.ReadString(strSection, strPar, null);
                        infoData.SetTypeRelay(iCount, TypeRelayDevice.m_Not_used);
                        // Only these five relay type names are recognised; any other text leaves
                        // m_Not_used.
                        if (strValue == "m_Fault") {
                            // Выход из строя
                            infoData.SetTypeRelay(iCount, TypeRelayDevice.m_Fault);
                        } else if (strValue == "m_Technological") {
                            // Неисправность техношс
                            infoData.SetTypeRelay(iCount, TypeRelayDevice.m_Technological);
                        } else if (strValue == "m_Firefighter") {
                            // Пожарное
                            infoData.SetTypeRelay(iCount, TypeRelayDevice.m_Firefighter);
                        } else if (strValue == "m_ProtectiveAlarm") {
                            // тревога
                            infoData.SetTypeRelay(iCount, TypeRelayDevice.m_ProtectiveAlarm);
                        } else if (strValue == "m_Protective") {
                            // Охранное
                            infoData.SetTypeRelay(iCount, TypeRelayDevice.m_Protective);
                        }
                    }
                    ListView = ListDataGrid[5];
                    strSection = "RelayInZone";
                    for (iCount = 0; iCount < 90; iCount++) {
                        Count++;
                        dlgP.Update();
                        systemInterfice.UpdateProgressBar(dlgP.progressBar1, Count);
                        systemInterfice.UpdateText(dlgP.label1, "Чтение зон назначенных на реле");
                        strPar = "ZoneOnRelay" + iCount.ToString();
                        string strValue = ini.ReadString(strSection, strPar, null);
                        int index = 0;
                        // The saved 1/0 list is split the same way. A 1 checks the row at
                        // State.usOffsetForShReleay125 + index and any other number unchecks it.
                        // For relays at m_Not_used the string is still consumed, but the grid is
                        // not changed.
                        while (!string.IsNullOrEmpty(strValue)) {
                            int j = strValue.IndexOf(",");
                            if (infoData.GetTypeRelay(iCount) != TypeRelayDevice.m_Not_used) {
                                ListView.Rows[State.usOffsetForShReleay125 + index].Cells[iCount].Value = Convert.ToInt32(strValue.Substring(0, j)) == 1;
                            }
                            strValue = strValue.Remove(0, j + 1);
                            index++;
                        }
                    }
                    strSection = "Key";

                    for (iCount = 0; iCount < 120; iCount++) {
                        Count++;
                        dlgP.Update();
                        systemInterfice.UpdateProgressBar(dlgP.progressBar1, Count);
                        systemInterfice.UpdateText(dlgP.label1, "Чтение типов ключей");
                        strPar = "TypeKey" + iCount.ToString();
                        string strValue = ini.ReadString(strSection, strPar, null);
                        infoData.SetTypeKey(iCount, TypeKeyDevice.m_Not_used);
                        // Nine key type names are recognised; anything else leaves m_Not_used.
                        if (strValue == "m_Fault") {
                            // Выход из строя
                            infoData.SetTypeKey(iCount, TypeKeyDevice.m_Fault);
                        } else if (strValue == "m_Technological") {
                            // Вкл. по неисправ. техн. шс
                            infoData.SetTypeKey(iCount, TypeKeyDevice.m_Technological);
                        } else if (strValue == "m_LightAlarm") {
                            // Свет. Бдлок.
                            infoData.SetTypeKey(iCount, TypeKeyDevice.m_LightAlarm);
                        } else if (strValue == "m_Siren_5m") {
                            // 5 мин. звук.
                            infoData.SetTypeKey(iCount, TypeKeyDevice.m_Siren_5m);
                        } else if (strValue == "m_Siren_Const") {
                            // Звук.
                            infoData.SetTypeKey(iCount, TypeKeyDevice.m_Siren_Const);
                        } else if (strValue == "m_Exit_var1") {
                            // КОН-1
                            infoData.SetTypeKey(iCount, TypeKeyDevice.m_Exit_var1);
                        } else if (strValue == "m_Exit_var2") {
                            // КСВ-2
                            infoData.SetTypeKey(iCount, TypeKeyDevice.m_Exit_var2);
                        } else if (strValue == "m_Voice_Messaging") {
                            // Вкл. по тревоге.
                            infoData.SetTypeKey(iCount, TypeKeyDevice.m_Voice_Messaging);
                        } else if (strValue == "m_Voice_Messaging_5m") {
                            // Вкл. по тревоге. 5 мин
                            infoData.SetTypeKey(iCount, TypeKeyDevice.m_Voice_Messaging_5m);
                        }
                    }
                    ListView = ListDataGrid[6];
                    strSection = "KeyInZone";
                    for (iCount = 0; iCount < 120; iCount++) {
                        Count++;
                        dlgP.Update();
                        systemInterfice.UpdateProgressBar(dlgP.progressBar1, Count);
                        systemInterfice.UpdateText(dlgP.label1, "Чтение зон назначенных на ключи");
                        strPar = "ZoneOnKey" + iCount.ToString();
                        string strValue = ini.ReadString(strSection, strPar, null);
                        int index = 0;
                        // Key zone lists follow the relay rule, starting at
                        // State.usOffsetForShKey125. The inner break repeats the loop condition.
                        while (!string.IsNullOrEmpty(strValue)) {
                            int j = strValue.IndexOf(",");
                            if ((infoData.GetTypeKey(iCount) != TypeKeyDevice.m_Not_used)) {
                                ListView.Rows[State.usOffsetForShKey125 + index].Cells[iCount].Value = Convert.ToInt32(strValue.Substring(0, j)) == 1;
                            }
                            strValue = strValue.Remove(0, j + 1);
                            index++;
                            if (string.IsNullOrEmpty(strValue)) {
                                break;
                            }
                        }
                    }
                    systemInterfice.DialogForm(dlgP, DialogStatusClose, "", null, null, null);
                }                    // GM125
                else if (Typ == TypeDeviceGM.GMV2_PU) {
                    // GMV2_PU checks grid [0] first. The address row of that grid must exist,
                    // because it is written before any other grid.
                    DataGridView ListView = ListDataGrid[0];
                    if (ListView == null) {
                        return;
                    }
                    // Информация об устройствах
                    Count = 0;
                    Interface CSys = new Interface();
                    DlgProgress dlgP = new DlgProgress();
                    dlgP.progressBar1.Maximum = 171;
                    dlgP.Show();
                    dlgP.Update();

                    strSection = "AddressDevice";

                    Count++;
                    dlgP.Update();
                    CSys.UpdateProgressBar(dlgP.progressBar1, Count);
                    CSys.UpdateText(dlgP.label1, "Чтение номера блока");
                    strPar = "Number";
                    String strAddress = null;

                    // A missing or empty address stops the read with an error box. The progress
                    // dialog is closed first, and no grid is touched.
                    strAddress = ini.ReadString(strSection, strPar, null);
                    if (string.IsNullOrEmpty(strAddress)) {
                        MessageBox.Show("Файл пустой или поврежден", "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                        CSys.DialogForm(dlgP, DialogStatusClose, "", null, null, null);
                        return;
                    }
                    // Addresses outside 0..31 become "0". A non-numeric address throws
                    // FormatException.
                    if ((Convert.ToInt32(strAddress) < 0) || (Convert.ToInt32(strAddress) > 31)) {
                        strAddress = "0";
                    }
                    ListView.Rows[0].Cells[0].Value = strAddress;
                    // One counter per device kind: maxPM_1 for the four BUPURIP variants, maxPM_2
                    // for BUPU, maxPM_3 for relay blocks and maxKey for key blocks.
                    int maxPM_1 = 0;
                    int maxPM_2 = 0;
                    int maxPM_3 = 0;
                    int maxKey = 0;
                    ListView = ListDataGrid[1];
                    strSection = "TypeDevice";
                    for (int j = 0; j < 20; j++) {
                        Count++;
                        dlgP.Update();
                        CSys.UpdateProgressBar(dlgP.progressBar1, Count);
                        CSys.UpdateText(dlgP.label1, "Чтение блоков в системе");
                        strPar = "Item" + j.ToString();
                        string strValue = ini.ReadString(strSection, strPar, null);
                        TypeDeviceInputLineGMPU dev = TypeDeviceInputLineGMPU.eNotUse;
                        // curr indexes DescriptionTypDevice.NameTypeDevicePU for the grid label,
                        // with 6 for unknown or unused.
                        int curr = 6;
                        if (strValue == "eKeyBoard") {
                            dev = TypeDeviceInputLineGMPU.eKeyBoard;
                            curr = 0;
                        } else if (strValue == "eBUPURIP") {
                            dev = TypeDeviceInputLineGMPU.eBUPURIP;
                            // Units of the BUPURIP and BUPU kinds get both key and relay record
                            // lists at their slot. Key blocks get only key lists, and relay blocks
                            // only relay lists.
                            infoData.InitTypeKeyForDevice(j, dev);
                            infoData.InitTypeRelayForDevice(j, dev);
                            curr = 1;
                            maxPM_1++;
                        } else if (strValue == "eBUPURIPRM") {
                            dev = TypeDeviceInputLineGMPU.eBUPURIPRM;
                            infoData.InitTypeKeyForDevice(j, dev);
                            infoData.InitTypeRelayForDevice(j, dev);
                            curr = 1;
                            maxPM_1++;
                        } else if (strValue == "eBUPURIPRM8") {
                            dev = TypeDeviceInputLineGMPU.eBUPURIPRM8;
                            infoData.InitTypeKeyForDevice(j, dev);
                            infoData.InitTypeRelayForDevice(j, dev);
                            curr = 1;
                            maxPM_1++;
                        } else if (strValue == "eBUPURIPRM16") {
                            dev = TypeDeviceInputLineGMPU.eBUPURIPRM16;
                            infoData.InitTypeKeyForDevice(j, dev);
                            infoData.InitTypeRelayForDevice(j, dev);
                            curr = 1;
                            maxPM_1++;
                        } else if (strValue == "eBUPU") {
                            dev = TypeDeviceInputLineGMPU.eBUPU;
                            infoData.InitTypeKeyForDevice(j, dev);
                            infoData.InitTypeRelayForDevice(j, dev);
                            curr = 2;
                            maxPM_2++;
                        } else if (strValue == "eKey") {
                            dev = TypeDeviceInputLineGMPU.eKey;
                            infoData.InitTypeKeyForDevice(j, dev);
                            curr = 3;
                            maxKey++;
                        } else if (strValue == "eRelay") {
                            dev = TypeDeviceInputLineGMPU.eRelay;
                            infoData.InitTypeRelayForDevice(j, dev);
                            curr = 4;
                            maxPM_3++;
                        } else if (strValue == "eGSMModule") {
                            dev = TypeDeviceInputLineGMPU.eGSMModule;
                            curr = 5;
                        }

                        infoData.SetTypeDeviceInputLinePU(j, dev);
                        ListView.Rows[j].Cells[0].Value = DescriptionTypDevice.NameTypeDevicePU[curr];
                    }

                    // Worked example: one eBUPURIPRM, one eKey and one eRelay give [2] = 0 + 1×3 =
                    // 3, [4] = (0 + 1)×4 + 8 = 12 and [3] = 8.
                    infoCountData[2] = maxPM_2 + maxPM_1 * 3;
                    infoCountData[4] = (maxPM_2 + maxPM_1) * 4;
                    infoCountData[3] = maxPM_3 * 8;
                    infoCountData[4] += maxKey * 8;
                    int type_pm_1 = 0;
                    int type_pm_2 = 0;
                    int type_pm_3 = 0;
                    strSection = "TypePM";
                    ListView = ListDataGrid[2];
                    for (int j = 0; j < 8; j++) {
                        Count++;
                        dlgP.Update();
                        CSys.UpdateProgressBar(dlgP.progressBar1, Count);
                        CSys.UpdateText(dlgP.label1, "Чтение типов реле");
                        strPar = "Item" + j.ToString();
                        string strValue = ini.ReadString(strSection, strPar, null);
                        // Module names are counted by kind. A name that matches none of the first
                        // three entries is replaced in the grid by the fourth.
                        if (strValue == DescriptionTypDevice.NameRelayModule[0]) {
                            strValue = DescriptionTypDevice.NameRelayModule[0];
                            type_pm_1++;
                        } else if (strValue == DescriptionTypDevice.NameRelayModule[1]) {
                            strValue = DescriptionTypDevice.NameRelayModule[1];
                            type_pm_2++;
                        } else if (strValue == DescriptionTypDevice.NameRelayModule[2]) {
                            strValue = DescriptionTypDevice.NameRelayModule[2];
                            type_pm_3++;
                        } else {
                            strValue = DescriptionTypDevice.NameRelayModule[3];
                        }

                        ListView.Rows[j].Cells[0].Value = strValue;
                    }
                    // Each module adds 4, 8 or 16 relays. Continuing the example with one module
                    // of the second kind, [2] = 3 + 8 = 11 and [1] = 11 + 8 = 19.
                    infoCountData[2] += (type_pm_1 * 4) + (type_pm_2 * 8) + (type_pm_3 * 16);
                    infoCountData[1] = infoCountData[2] + infoCountData[3];
                    // Relay columns are limited to 35 and key columns to 36, the sizes of the
                    // relay and key loops.
                    if (infoCountData[1] > 35) {
                        infoCountData[1] = 35;
                    }
                    if (infoCountData[4] > 36) {
                        infoCountData[4] = 36;
                    }
                    // работаем с ключами
                    String strNumber = null;

                    ListView = ListDataGrid[3];
                    dlgP.Update();
                    strSection = "KeyTm";
                    // Touch Memory numbers fill column 0 of grid [3], only when present, with the
                    // Passport handling used above.
                    for (int j = 0; j < 8; j++) {
                        Count++;
                        CSys.UpdateProgressBar(dlgP.progressBar1, Count);
                        CSys.UpdateText(dlgP.label1, "Чтение Ключей Touch Memory");
                        strPar = "TM" + j.ToString();

                        strNumber = ini.ReadString(strSection, strPar, null);
                        if (!string.IsNullOrEmpty(strNumber)) {
                            // СТРОКА
                            PassportEdit txt;
                            txt = ListView.EditingControl as PassportEdit;
                            if (txt == null) {
                                txt = new PassportEdit();
                            }
                            Passport pass;
                            pass = ListView.Rows[j].Cells[0].Value as Passport;
                            if (pass == null) {
                                pass = new Passport(strNumber);
                            } else {
                                pass.Number = strNumber;
                            }

                            txt.SetupControls(pass);
                            pass.Number = txt.GetUpdateText();
                            ListView.Rows[j].Cells[0].Value = pass;
                        }
                    }

                    // реле
                    int Bup = 1;
                    int SumPM = 0;
                    int Relay = 0;

                    CInfoAboutRelay param = null;

                    dlgP.Update();
                    strSection = "Relay";
                    // Bup, SumPM and Relay walk the device record lists as in GMV2Grand. The walk
                    // starts at device 1 and gives up at device 20, after which SumPM stays -1 and
                    // only infoData's type table is filled.
                    for (iCount = 0; iCount < 35; iCount++) {
                        if (Relay > SumPM) {
                            Relay = 0;
                            do {
                                Bup++;
                                if (20 <= Bup) {
                                    SumPM = -1;
                                    break;
                                }
                                param = infoData.GetTypeRelayForDevice(Bup);
                                SumPM = param.Count() - 1;
                            } while (SumPM == -1);
                        } else {
                            param = infoData.GetTypeRelayForDevice(Bup);
                            SumPM = param.Count() - 1;
                        }
                        Count++;
                        CSys.UpdateProgressBar(dlgP.progressBar1, Count);
                        CSys.UpdateText(dlgP.label1, "Чтение типов реле");
                        strPar = "TypeRelay" + iCount.ToString();
                        string strValue = ini.ReadString(strSection, strPar, null);
                        TypeRelayDevice result = TypeRelayDevice.m_Not_used;
                        // Relay types recognised here are m_Attention, m_Fire, m_Start, m_Starting
                        // and m_Fault; any other text gives m_Not_used.
                        if (strValue == "m_Attention") {
                            result = TypeRelayDevice.m_Attention;
                        } else if (strValue == "m_Fire") {
                            result = TypeRelayDevice.m_Fire;
                        } else if (strValue == "m_Start") {
                            result = TypeRelayDevice.m_Start;
                        } else if (strValue == "m_Starting") {
                            result = TypeRelayDevice.m_Starting;
                        } else if (strValue == "m_Fault") {
                            result = TypeRelayDevice.m_Fault;
                        }
                        if (SumPM != -1) {
                            param.Get(Relay).Relay = result;
                        }
                        infoData.SetTypeRelay(iCount, result);
                        Relay++;
                    }
                    ListView = ListDataGrid[4];

                    // The walk restarts from device 1 because the settings loop has to give the
                    // same columns the same records again.
                    Bup = 1;
                    SumPM = 0;
                    Relay = 0;

                    dlgP.Update();
                    for (iCount = 0; iCount < 35; iCount++) {
                        if (Relay > SumPM) {
                            Relay = 0;
                            do {
                                Bup++;
                                if (20 <= Bup) {
                                    SumPM = -1;
                                    break;
                                }
                                param = infoData.GetTypeRelayForDevice(Bup);
                                SumPM = param.Count() - 1;
                            } while (SumPM == -1);
                        } else {
                            param = infoData.GetTypeRelayForDevice(Bup);
                            SumPM = param.Count() - 1;
                        }
                        CSys.UpdateProgressBar(dlgP.progressBar1, Count);
                        CSys.UpdateText(dlgP.label1, "Чтение настроек для реле");
                        strSection = "SettingRelay" + iCount.ToString();
                        String strValue = null;
                        strPar = "UpCommand";
                        strValue = ini.ReadString(strSection, strPar, null);
                        // UpCommand fills row 7 and the record's bUpLevel, false when missing.
                        ListView.Rows[7].Cells[iCount].Value = Convert.ToBoolean(strValue);
                        if (SumPM != -1) {
                            param.Get(Relay).bUpLevel = Convert.ToBoolean(strValue);
                        }
                        for (int j = 0; j < 2; j++) {
                            Count++;
                            strValue = null;
                            strPar = "Delay" + j.ToString();
                            strValue = ini.ReadString(strSection, strPar, null);
                            // Delay0 and Delay1 fill rows 8 and 9 as ints, with empty meaning 0,
                            // and become the record's uDelay and uValue.
                            if (string.IsNullOrEmpty(strValue)) {
                                strValue = "0";
                            }
                            ListView.Rows[8 + j].Cells[iCount].Value = Convert.ToInt32(strValue);
                            if (SumPM != -1) {
                                if (j == 0) {
                                    param.Get(Relay).uDelay = (UInt32)Convert.ToInt32(strValue);
                                } else if (j == 1) {
                                    param.Get(Relay).uValue = (UInt32)Convert.ToInt32(strValue);
                                }
                            }
                        }

                        for (int j = 0; j < 8; j++) {
                            Count++;
                            strValue = null;
                            strPar = "StateZoneRelay" + j.ToString();
                            strValue = ini.ReadString(strSection, strPar, null);
                            // Zone flags fill the eight rows from State.usOffsetForShReleayPU and
                            // the record's CheckZone[0..7].
                            ListView.Rows[State.usOffsetForShReleayPU + j].Cells[iCount].Value = Convert.ToBoolean(strValue);
                            if (SumPM != -1) {
                                param.Get(Relay).CheckZone[j] = Convert.ToInt32(Convert.ToBoolean(strValue));
                            }
                        }
                        Relay++;
                    }

                    // работаем с эл ключ
                    CInfoAboutKey keys = null;
                    Bup = 1;
                    int SumKey = 0;
                    int Key = 0;

                    dlgP.Update();
                    strSection = "Key";
                    // Key types use the same device walk, counted with SumKey and Key, and
                    // fourteen names are recognised.
                    for (iCount = 0; iCount < 36; iCount++) {
                        if (Key > SumKey) {
                            Key = 0;
                            do {
                                Bup++;
                                if (20 <= Bup) {
                                    SumKey = -1;
                                    break;
                                }
                                keys = infoData.GetTypeKeyForDevice(Bup);
                                SumKey = keys.Count() - 1;
                            } while (SumKey == -1);
                        } else {
                            keys = infoData.GetTypeKeyForDevice(Bup);
                            SumKey = keys.Count() - 1;
                        }
                        Count++;
                        CSys.UpdateProgressBar(dlgP.progressBar1, Count);
                        CSys.UpdateText(dlgP.label1, "Чтение типов ключей");
                        strPar = "TypeKey" + iCount.ToString();
                        string strValue = ini.ReadString(strSection, strPar, null);
                        TypeKeyDevice result = TypeKeyDevice.m_Not_used;
                        if (strValue == "m_Siren_Const") {
                            result = TypeKeyDevice.m_Siren_Const;
                        } else if (strValue == "m_Siren_5m") {
                            result = TypeKeyDevice.m_Siren_5m;
                        } else if (strValue == "m_Voice_Messaging") {
                            result = TypeKeyDevice.m_Voice_Messaging;
                        } else if (strValue == "m_Voice_Messaging_5m") {
                            result = TypeKeyDevice.m_Voice_Messaging_5m;
                        } else if (strValue == "m_Attention") {
                            result = TypeKeyDevice.m_Attention;
                        } else if (strValue == "m_Fire") {
                            result = TypeKeyDevice.m_Fire;
                        } else if (strValue == "m_Start") {
                            result = TypeKeyDevice.m_Start;
                        } else if (strValue == "m_Starting") {
                            result = TypeKeyDevice.m_Starting;
                        } else if (strValue == "m_AutomationOff") {
                            result = TypeKeyDevice.m_AutomationOff;
                        } else if (strValue == "m_GoAway") {
                            result = TypeKeyDevice.m_GoAway;
                        } else if (strValue == "m_NoCome") {
                            result = TypeKeyDevice.m_NoCome;
                        } else if (strValue == "m_Exit_var1") {
                            result = TypeKeyDevice.m_Exit_var1;
                        } else if (strValue == "m_Exit_var2") {
                            result = TypeKeyDevice.m_Exit_var2;
                        } else if (strValue == "m_Fault") {
                            result = TypeKeyDevice.m_Fault;
                        }
                        if (SumKey != -1) {
                            keys.Get(Key).Key = result;
                        }
                        infoData.SetTypeKey(iCount, result);
                        Key++;
                    }

                    ListView = ListDataGrid[5];

                    Bup = 1;
                    SumKey = 0;
                    Key = 0;

                    dlgP.Update();

                    for (iCount = 0; iCount < 36; iCount++) {
                        if (Key > SumKey) {
                            Key = 0;
                            do {
                                Bup++;
                                if (20 <= Bup) {
                                    SumKey = -1;
                                    break;
                                }
                                keys = infoData.GetTypeKeyForDevice(Bup);
                                SumKey = keys.Count() - 1;
                            } while (SumKey == -1);
                        } else {
                            keys = infoData.GetTypeKeyForDevice(Bup);
                            SumKey = keys.Count() - 1;
                        }
                        CSys.UpdateProgressBar(dlgP.progressBar1, Count);
                        CSys.UpdateText(dlgP.label1, "Сохранение настроек для ключей");
                        strSection = "SettingKey" + iCount.ToString();
                        String strValue = null;
                        strPar = "UpCommand";
                        strValue = ini.ReadString(strSection, strPar, null);
                        // Row 16 holds UpCommand, matching the save. The rows from
                        // State.usOffsetForShKeyPU hold the eight zone flags, mirrored into
                        // CheckZone[0..7].
                        ListView.Rows[16].Cells[iCount].Value = Convert.ToBoolean(strValue);
                        if (SumKey != -1) {
                            keys.Get(Key).bUpLevel = Convert.ToBoolean(strValue);
                        }
                        for (int j = 0; j < 8; j++) {
                            Count++;
                            strValue = null;
                            strPar = "StateZoneKey" + j.ToString();
                            strValue = ini.ReadString(strSection, strPar, null);
                            ListView.Rows[State.usOffsetForShKeyPU + j].Cells[iCount].Value = Convert.ToBoolean(strValue);
                            if (SumKey != -1) {
                                keys.Get(Key).CheckZone[j] = Convert.ToInt32(Convert.ToBoolean(strValue));
                            }
                        }
                        Key++;
                    }

                    // GSM reading works as in GMV2Grand, but with 28 items per number from grid
                    // [7].
                    if (infoData.IsCheckGSMDevice(TypeDeviceGM.GMV2_PU)) {
                        ListView = ListDataGrid[7];
                        for (iCount = 0; iCount < 8; iCount++) {
                            State.bAllowManagementThroughGSM[iCount] = false;
                            dlgP.Update();
                            strSection = "ParameterTelefNumer" + iCount.ToString();
                            int i;
                            for (i = 0; i < 28; i++) {
                                Count++;
                                CSys.UpdateProgressBar(dlgP.progressBar1, Count);
                                CSys.UpdateText(dlgP.label1, "Чтение Параметров GSM");
                                strPar = "item" + i.ToString();
                                string strChannel = null;

                                String strNumberOrCheck = ini.ReadString(strSection, strPar, null);

                                if ((i == 0) && !string.IsNullOrEmpty(strNumberOrCheck))
                                {
                                    // СТРОКА
                                    TelefontEdit txt;
                                    txt = ListView.EditingControl as TelefontEdit;
                                    if (txt == null) {
                                        txt = new TelefontEdit();
                                    }
                                    Telefon tel;
                                    tel = ListView.Rows[0].Cells[iCount].Value as Telefon;
                                    if (tel == null) {
                                        tel = new Telefon(strNumberOrCheck);
                                    } else {
                                        tel.Number = strNumberOrCheck;
                                    }

                                    txt.SetupControls(tel);
                                    tel.Number = txt.GetUpdateText();
                                    ListView.Rows[0].Cells[iCount].Value = tel;

                                    ListView.UpdateCellValue(iCount, i);
                                }
                                else if ((i >= 0) &&
                                         (i < 4))
                                {
                                    strChannel = DescriptionTypDevice.NameKanalDeviceAutamaticCall[DescriptionTypDevice.NameKanalDeviceAutamaticCall.Length - 1];
                                    for (int j = 0; j < DescriptionTypDevice.NameKanalDeviceAutamaticCall.Length - 1; j++)
                                    {
                                        if (strNumberOrCheck == DescriptionTypDevice.NameKanalDeviceAutamaticCall[j])
                                        {
                                            strChannel = DescriptionTypDevice.NameKanalDeviceAutamaticCall[j];
                                            break;
                                        }
                                    }
                                    ListView.Rows[i].Cells[iCount].Value = strChannel;
                                }
                                else {
                                    ListView.Rows[i].Cells[iCount].Value = !string.IsNullOrEmpty(strNumberOrCheck) ? Convert.ToBoolean(strNumberOrCheck) : false;
                                    // A true flag among items 19..27 sets
                                    // bAllowManagementThroughGSM for this number.
                                    if ((i > 18) && !State.bAllowManagementThroughGSM[iCount]){
                                        if ((bool) ListView.Rows[i].Cells[iCount].Value)
                                            State.bAllowManagementThroughGSM[iCount] = true;
                                    }
                                }
                            }

                        }
                        ListView = ListDataGrid[8];
                        strSection = "externParameter";
                        dlgP.Update();
                        int i2;
                        // Extended GSM items 0..32 are read, and a cell is written only when the
                        // key has a value.
                        for (i2 = 0; i2 < 33; i2++) {
                            Count++;
                            CSys.UpdateProgressBar(dlgP.progressBar1, Count);
                            CSys.UpdateText(dlgP.label1, "Чтение расширенных Параметров GSM");
                            strPar = "item" + i2.ToString();
                            string strValue = null;
                            strValue = ini.ReadString(strSection, strPar, null);
                            if (!string.IsNullOrEmpty(strValue)) {
                                ListView.Rows[i2].Cells[0].Value = strValue;
                            }
                        }
                    } else {
                        CSys.UpdateProgressBar(dlgP.progressBar1, 5080);
                    }
                    CSys.DialogForm(dlgP, DialogStatusClose, "", null, null, null);
                }                    // GMV2PU
                else if (Typ == TypeDeviceGM.GMV2Mag) {
                    // GMV2Mag checks grid [1], which holds the external-line devices; grid [0]
                    // holds the internal line.
                    DataGridView ListView = ListDataGrid[1];
                    if (ListView == null) {
                        return;
                    }
                    // Информация об устройствах
                    Count = 0;
                    Interface CSys = new Interface();
                    DlgProgress dlgP = new DlgProgress();
                    dlgP.progressBar1.Maximum = 171;
                    dlgP.Show();
                    dlgP.Update();
                    // настройка устройств
                    int maxPM = 0;
                    int maxKey = 0;
                    // Thirty external-line devices are read, each falling back to eNotUse when the
                    // name is not matched.
                    strSection = "TypeDeviceInLine";
                    for (int j = 0; j < 30; j++) {
                        Count++;
                        dlgP.Update();
                        CSys.UpdateProgressBar(dlgP.progressBar1, Count);
                        CSys.UpdateText(dlgP.label1, "Чтение блоков в системе");
                        strPar = "Item" + j.ToString();
                        string strValue = ini.ReadString(strSection, strPar, null);
                        TypeDeviceInputLineGMMAG dev = TypeDeviceInputLineGMMAG.eNotUse;
                        TypeMAGLine numLine = TypeMAGLine.eUndefined;
                        // curr picks the label from Dev.NameTypeDeviceMAG, with 7 for unknown.
                        int curr = 7;
                        if (strValue == "eBUPURIP") {
                            dev = TypeDeviceInputLineGMMAG.eBUPURIP;
                            curr = 1;
                        } else if (strValue == "eBUPU") {
                            dev = TypeDeviceInputLineGMMAG.eBUPU;
                            curr = 2;
                        } else if (strValue == "eKey") {
                            dev = TypeDeviceInputLineGMMAG.eKey;
                            numLine = TypeMAGLine.eExternalLine;
                            // Key and relay blocks on the external line get record lists at index
                            // 32 + j, tagged as external line.
                            infoData.InitTypeKeyForDevice(32 + j, dev, numLine);
                            curr = 3;
                            maxKey++;
                        } else if (strValue == "eRelay") {
                            dev = TypeDeviceInputLineGMMAG.eRelay;
                            numLine = TypeMAGLine.eExternalLine;
                            infoData.InitTypeRelayForDevice(32 + j, dev, numLine);
                            curr = 4;
                            maxPM++;
                        } else if (strValue == "eGSMModule") {
                            dev = TypeDeviceInputLineGMMAG.eGSMModule;
                            curr = 5;
                        } else if (strValue == "eGrandMag") {
                            dev = TypeDeviceInputLineGMMAG.eGrandMag;
                            curr = 6;
                        }

                        infoData.SetTypeDeviceInputInLineMAG(j, dev);
                        ListView.Rows[j].Cells[0].Value = Dev.NameTypeDeviceMAG[curr];
                    }
                    // Relay and key column counts for the external line are added to [7] and [8],
                    // on top of whatever the caller passed in.
                    infoCountData[7] += maxPM * 8;
                    infoCountData[8] += maxKey * 8;

                    maxKey = 0;
                    maxPM = 0;
                    ListView = ListDataGrid[0];
                    strSection = "TypeDeviceOutLine";
                    for (int j = 0; j < 32; j++) {
                        Count++;
                        dlgP.Update();
                        CSys.UpdateProgressBar(dlgP.progressBar1, Count);
                        CSys.UpdateText(dlgP.label1, "Чтение блоков в системе");
                        strPar = "Item" + j.ToString();
                        string strValue = ini.ReadString(strSection, strPar, null);
                        TypeDeviceInputLineGMMAG dev = TypeDeviceInputLineGMMAG.eNotUse;
                        TypeMAGLine numLine = TypeMAGLine.eUndefined;
                        int curr = 7;
                        // The internal line's eMag entry owns the record lists at index 0 and is
                        // expected in slot 0. Anywhere else a message box reports a wrong index,
                        // and the read carries on.
                        if (strValue == "eMag") {
                            dev = TypeDeviceInputLineGMMAG.eMag;
                            infoData.InitTypeRelayForDevice(0, dev, numLine);
                            infoData.InitTypeKeyForDevice(0, dev, numLine);
                            if (j != 0) {
                                MessageBox.Show("Не верный индекс");
                            }
                            curr = 0;
                        } else if (strValue == "eKeyBoard") {
                            dev = TypeDeviceInputLineGMMAG.eKeyBoard;
                            curr = 0;
                        } else if (strValue == "eKey") {
                            dev = TypeDeviceInputLineGMMAG.eKey;
                            numLine = TypeMAGLine.eOutLine;
                            infoData.InitTypeKeyForDevice(j, dev, numLine);
                            curr = 3;
                            maxKey++;
                        } else if (strValue == "eRelay") {
                            dev = TypeDeviceInputLineGMMAG.eRelay;
                            numLine = TypeMAGLine.eOutLine;
                            infoData.InitTypeRelayForDevice(j, dev, numLine);
                            curr = 4;
                            maxPM++;
                        } else if (strValue == "eGSMModule") {
                            dev = TypeDeviceInputLineGMMAG.eGSMModule;
                            curr = 5;
                        }
                        infoData.SetTypeDeviceInputOutLineMAG(j, dev);
                        ListView.Rows[j].Cells[0].Value = Dev.NameTypeDeviceMAG[curr];
                    }
                    // Internal-line counts: [0] is cleared, [2] starts at 3 relays and [4] at 4
                    // keys, and each relay or key block adds 8. [3] is added to the caller's
                    // value. Two relay blocks and one key block, with [3] starting at 0, give [3]
                    // = 16, [4] = 12 and [1] = 19.
                    infoCountData[0] = 0;
                    infoCountData[2] = 3;
                    infoCountData[4] = 4;
                    infoCountData[3] += maxPM * 8;
                    infoCountData[4] += maxKey * 8;
                    infoCountData[1] = infoCountData[2] + infoCountData[3];
                    // работаем с настройками звука
                    strSection = "ParametrBeepDevice";
                    for (int j = 0; j < 30; j++) {
                        Count++;
                        dlgP.Update();
                        CSys.UpdateProgressBar(dlgP.progressBar1, Count);
                        CSys.UpdateText(dlgP.label1, "Чтение параметров");
                        strPar = "Item" + j.ToString();
                        string strValue = ini.ReadString(strSection, strPar, null);

                        // Beep reaction defaults to m_In when the text is neither m_No nor m_Yes.
                        TypeBreakBeep result = TypeBreakBeep.m_In;
                        if (strValue == "m_No") {
                            result = TypeBreakBeep.m_No;
                        } else if (strValue == "m_Yes") {
                            result = TypeBreakBeep.m_Yes;
                        }

                        infoData.SetTypeBeep(j, result);
                    }
                    // работаем с настройками реакции на блокировку
                    strSection = "ParametrBLKDevice";
                    for (int j = 0; j < 30; j++) {
                        Count++;
                        dlgP.Update();
                        CSys.UpdateProgressBar(dlgP.progressBar1, Count);
                        CSys.UpdateText(dlgP.label1, "Чтение параметров");
                        strPar = "Item" + j.ToString();
                        string strValue = ini.ReadString(strSection, strPar, null);

                        // Block reaction defaults to m_Fire when the text is neither m_No nor
                        // m_Yes.
                        TypeBLK result = TypeBLK.m_Fire;
                        if (strValue == "m_No") {
                            result = TypeBLK.m_No;
                        } else if (strValue == "m_Yes") {
                            result = TypeBLK.m_Yes;
                        }

                        infoData.SetTypeBLK(j, result);
                    }
                    // работаем с реле
                    strSection = "Relay";
                    for (int j = 0; j < 35; j++) {
                        Count++;
                        dlgP.Update();
                        CSys.UpdateProgressBar(dlgP.progressBar1, Count);
                        CSys.UpdateText(dlgP.label1, "Чтение параметров реле");

                        strPar = "TypeRelay" + j.ToString();
                        string strValue = ini.ReadString(strSection, strPar, null);

                        // Relay and key types here go through infoData's text converters instead
                        // of local chains of comparisons.
                        infoData.SetTypeRelay(j, infoData.GetTypeRelayFromText(strValue));
                    }
                    CInfoAboutRelay param = null;

                    // Per-device relay records are read from sections named device index + record
                    // index, as the save wrote them. Only devices whose lists were created by the
                    // line loops above are visited.
                    for (int j = 0; j < 62; j++) {
                        Count++;
                        dlgP.Update();
                        CSys.UpdateProgressBar(dlgP.progressBar1, Count);
                        CSys.UpdateText(dlgP.label1, "Чтение параметров реле");

                        param = infoData.GetTypeRelayForDevice(j);
                        if (param.Count() != 0) {
                            for (int i = 0; i < param.Count(); i++) {
                                ParameterRelay pr = param.Get(i);

                                strSection = "SettingRelay" + j.ToString() + i.ToString();

                                String strValue = null;

                                Count++;
                                strValue = ini.ReadString(strSection, "TypeRelay", null);
                                // The record type is converted from text by the same converter as
                                // the type table.
                                pr.Relay = infoData.GetTypeRelayFromText(strValue);

                                Count++;
                                strValue = ini.ReadString(strSection, "Delay", null);
                                // Delay and Value keep their current record values when the key is
                                // missing.
                                if (!string.IsNullOrEmpty(strValue)) {
                                    pr.uDelay = Convert.ToUInt32(strValue);
                                }

                                Count++;
                                strValue = ini.ReadString(strSection, "Value", null);
                                if (!string.IsNullOrEmpty(strValue)) {
                                    pr.uValue = Convert.ToUInt32(strValue);
                                }

                                for (int ii = 0; ii < 30; ii++) {
                                    Count++;
                                    dlgP.Update();
                                    strValue = ini.ReadString(strSection, "StateZoneRelay" + ii.ToString(), null);
                                    // StateZoneRelay keys are converted directly, so a missing key
                                    // gives 0.
                                    pr.CheckZone[ii] = Convert.ToInt32(strValue);
                                }
                            }
                        }
                    }
                    // работаем с эл ключ
                    strSection = "Key";
                    for (int j = 0; j < 36; j++) {
                        Count++;
                        dlgP.Update();
                        CSys.UpdateProgressBar(dlgP.progressBar1, Count);
                        CSys.UpdateText(dlgP.label1, "Чтение параметров ключей");

                        strPar = "TypeKey" + j.ToString();
                        string strValue = ini.ReadString(strSection, strPar, null);

                        infoData.SetTypeKey(j, infoData.GetTypeKeyFromText(strValue));
                    }

                    CInfoAboutKey param2 = null;
                    // Key records follow the relay walk over 62 device indexes, reading TypeKey
                    // and 30 zone flags per record.
                    for (int j = 0; j < 62; j++) {
                        Count++;
                        dlgP.Update();
                        CSys.UpdateProgressBar(dlgP.progressBar1, Count);
                        CSys.UpdateText(dlgP.label1, "Чтение параметров ключей");

                        param2 = infoData.GetTypeKeyForDevice(j);
                        if (param2.Count() != 0) {

                            for (int i = 0; i < param2.Count(); i++) {
                                ParameterKey pk = param2.Get(i);

                                strSection = "SettingKey" + j.ToString() + i.ToString();

                                String strValue = null;
                                Count++;
                                strValue = ini.ReadString(strSection, "TypeKey", null);
                                pk.Key = infoData.GetTypeKeyFromText(strValue);

                                for (int ii = 0; ii < 30; ii++) {
                                    Count++;
                                    dlgP.Update();
                                    strValue = ini.ReadString(strSection, "StateZoneKey" + ii.ToString(), null);
                                    // Key zone flags keep the current value when the key is
                                    // missing.
                                    if (!string.IsNullOrEmpty(strValue)) {
                                        pk.CheckZone[ii] = Convert.ToInt32(strValue);
                                    }
                                }
                            }
                        }
                    }

                    // работаем с Ключами Touch Memory
                    ListView = ListDataGrid[5];
                    dlgP.Update();
                    strSection = "KeyTm";
                    // Touch Memory keys use the TM + row + column names from the save, filling
                    // grid [5] column j, row i.
                    for (int j = 0; j < 30; j++) {
                        for (int i = 0; i < 8; i++) {
                            Count++;
                            CSys.UpdateProgressBar(dlgP.progressBar1, Count);
                            CSys.UpdateText(dlgP.label1, "Чтение Ключей Touch Memory");

                            strPar = "TM" + i.ToString() + j.ToString();
                            String strValue = null;
                            strValue = ini.ReadString(strSection, strPar, null);
                            if (!string.IsNullOrEmpty(strValue)) {
                                // СТРОКА
                                PassportEdit txt;
                                txt = ListView.EditingControl as PassportEdit;
                                if (txt == null) {
                                    txt = new PassportEdit();
                                }
                                Passport pass;
                                pass = ListView.Rows[i].Cells[j].Value as Passport;
                                if (pass == null) {
                                    pass = new Passport(strValue);
                                } else {
                                    pass.Number = strValue;
                                }

                                txt.SetupControls(pass);
                                pass.Number = txt.GetUpdateText();
                                ListView.Rows[i].Cells[j].Value = pass;
                            }
                        }
                    }
                    // Closes the dialog once all GMV2Mag sections have been read.
                    CSys.DialogForm(dlgP, DialogStatusClose, "", null, null, null);
                } else {
                    MessageBox.Show("Неизвестный тип программы", "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                }
            } catch (Exception e) {
                // Logs the exception before cleaning up the open dialogs.
                CError.WriteErrorFile(e, true);
                // чтение прервано: окно хода чтения закрывается
                foreach (DlgProgress dlgOpen in new List<DlgProgress>(System.Linq.Enumerable.OfType<DlgProgress>(Application.OpenForms))) {
                    new Interface().DialogForm(dlgOpen, DialogStatusClose, "", null, null, null);
                }
            }
        }

        /// <summary>
        /// Reads SMS settings for eight phones, Tel0..Tel7, into a grid with one row per phone and
        /// one column per item. It then loads state codes into Code and the limit text into
        /// TextBox. Items 0, 1 and 3 are handled specially and the rest are flags. Exceptions are
        /// not caught here.
        /// </summary>
        public void ReadIniFileConfigSMS(DataGridView ListDataGrid, ref CCoodeStateDevice Code, ref ToolStripTextBox TextBox)
        {
            String strSection;
            String strPar;
            for (int iCount = 0; iCount < 8; iCount++) {
                strSection = "Tel" + iCount.ToString();
                int i;
                for (i = 0; i < 11; i++) {
                    strPar = "ItemPriz" + i.ToString();
                    String strValue = null;
                    // Item 0 is the phone number, passed through a TelefontEdit when present; a
                    // missing number leaves the cell unchanged.
                    if (i == 0) {
                        strValue = ini.ReadString(strSection, strPar, null);
                        if (!string.IsNullOrEmpty(strValue)) {
                            // СТРОКА
                            TelefontEdit txt;
                            txt = ListDataGrid.EditingControl as TelefontEdit;
                            if (txt == null) {
                                txt = new TelefontEdit();
                            }
                            Telefon tel;
                            tel = ListDataGrid.Rows[iCount].Cells[i].Value as Telefon;
                            if (tel == null) {
                                tel = new Telefon(strValue);
                            } else {
                                tel.Number = strValue;
                            }

                            txt.SetupControls(tel);
                            tel.Number = txt.GetUpdateText();
                            ListDataGrid.Rows[iCount].Cells[i].Value = tel;

                            // Here the row is the phone and the column the item, so
                            // UpdateCellValue gets (i, iCount).
                            ListDataGrid.UpdateCellValue(i, iCount);
                        }
                    } else if (i == 1) {
                        // Item 1 is shown as raw text, null when the key is missing.
                        strValue = ini.ReadString(strSection, strPar, null);
                        ListDataGrid.Rows[iCount].Cells[i].Value = strValue;
                        ListDataGrid.UpdateCellValue(i, iCount);

                    } else if ((i > 0) &&
                        (i != 3)) {
                        // Items 2 and 4..10 are flags, and a missing key gives false.
                        strValue = ini.ReadString(strSection, strPar, null);
                        ListDataGrid.Rows[iCount].Cells[i].Value = Convert.ToBoolean(strValue);
                    } else if (i == 3) {
                        // Item 3 is not stored under ItemPriz3 but as 24 flags,
                        // ItemHSPriz00..ItemHSPriz23, each defaulting to "false" when missing.
                        strPar = "ItemHSPriz00";
                        strValue = ini.ReadString(strSection, strPar, null);
                        if (string.IsNullOrEmpty(strValue)) {
                            strValue = "false";
                        }
                        strPar = "ItemHSPriz01";
                        String strValue1 = ini.ReadString(strSection, strPar, null);
                        if (string.IsNullOrEmpty(strValue1)) {
                            strValue1 = "false";
                        }
                        strPar = "ItemHSPriz02";
                        String strValue2 = ini.ReadString(strSection, strPar, null);
                        if (string.IsNullOrEmpty(strValue2)) {
                            strValue2 = "false";
                        }
                        strPar = "ItemHSPriz03";
                        String strValue3 = ini.ReadString(strSection, strPar, null);
                        if (string.IsNullOrEmpty(strValue3)) {
                            strValue3 = "false";
                        }
                        strPar = "ItemHSPriz04";
                        String strValue4 = ini.ReadString(strSection, strPar, null);
                        if (string.IsNullOrEmpty(strValue4)) {
                            strValue4 = "false";
                        }
                        strPar = "ItemHSPriz05";
                        String strValue5 = ini.ReadString(strSection, strPar, null);
                        if (string.IsNullOrEmpty(strValue5)) {
                            strValue5 = "false";
                        }
                        strPar = "ItemHSPriz06";
                        String strValue6 = ini.ReadString(strSection, strPar, null);
                        if (string.IsNullOrEmpty(strValue6)) {
                            strValue6 = "false";
                        }
                        strPar = "ItemHSPriz07";
                        String strValue7 = ini.ReadString(strSection, strPar, null);
                        if (string.IsNullOrEmpty(strValue7)) {
                            strValue7 = "false";
                        }
                        strPar = "ItemHSPriz08";
                        String strValue8 = ini.ReadString(strSection, strPar, null);
                        if (string.IsNullOrEmpty(strValue8)) {
                            strValue8 = "false";
                        }
                        strPar = "ItemHSPriz09";
                        String strValue9 = ini.ReadString(strSection, strPar, null);
                        if (string.IsNullOrEmpty(strValue9)) {
                            strValue9 = "false";
                        }
                        strPar = "ItemHSPriz10";
                        String strValue10 = ini.ReadString(strSection, strPar, null);
                        if (string.IsNullOrEmpty(strValue10)) {
                            strValue10 = "false";
                        }
                        strPar = "ItemHSPriz11";
                        String strValue11 = ini.ReadString(strSection, strPar, null);
                        if (string.IsNullOrEmpty(strValue11)) {
                            strValue11 = "false";
                        }
                        strPar = "ItemHSPriz12";
                        String strValue12 = ini.ReadString(strSection, strPar, null);
                        if (string.IsNullOrEmpty(strValue12)) {
                            strValue12 = "false";
                        }
                        strPar = "ItemHSPriz13";
                        String strValue13 = ini.ReadString(strSection, strPar, null);
                        if (string.IsNullOrEmpty(strValue13)) {
                            strValue13 = "false";
                        }
                        strPar = "ItemHSPriz14";
                        String strValue14 = ini.ReadString(strSection, strPar, null);
                        if (string.IsNullOrEmpty(strValue14)) {
                            strValue14 = "false";
                        }
                        strPar = "ItemHSPriz15";
                        String strValue15 = ini.ReadString(strSection, strPar, null);
                        if (string.IsNullOrEmpty(strValue15)) {
                            strValue15 = "false";
                        }
                        strPar = "ItemHSPriz16";
                        String strValue16 = ini.ReadString(strSection, strPar, null);
                        if (string.IsNullOrEmpty(strValue16)) {
                            strValue16 = "false";
                        }
                        strPar = "ItemHSPriz17";
                        String strValue17 = ini.ReadString(strSection, strPar, null);
                        if (string.IsNullOrEmpty(strValue17)) {
                            strValue17 = "false";
                        }
                        strPar = "ItemHSPriz18";
                        String strValue18 = ini.ReadString(strSection, strPar, null);
                        if (string.IsNullOrEmpty(strValue18)) {
                            strValue18 = "false";
                        }
                        strPar = "ItemHSPriz19";
                        String strValue19 = ini.ReadString(strSection, strPar, null);
                        if (string.IsNullOrEmpty(strValue19)) {
                            strValue19 = "false";
                        }
                        strPar = "ItemHSPriz20";
                        String strValue20 = ini.ReadString(strSection, strPar, null);
                        if (string.IsNullOrEmpty(strValue20)) {
                            strValue20 = "false";
                        }
                        strPar = "ItemHSPriz21";
                        String strValue21 = ini.ReadString(strSection, strPar, null);
                        if (string.IsNullOrEmpty(strValue21)) {
                            strValue21 = "false";
                        }
                        strPar = "ItemHSPriz22";
                        String strValue22 = ini.ReadString(strSection, strPar, null);
                        if (string.IsNullOrEmpty(strValue22)) {
                            strValue22 = "false";
                        }
                        strPar = "ItemHSPriz23";
                        String strValue23 = ini.ReadString(strSection, strPar, null);
                        if (string.IsNullOrEmpty(strValue23)) {
                            strValue23 = "false";
                        }
                        HsEdit hsEdit;
                        // The grid's active HsEdit is reused when there is one; otherwise a new
                        // one is created.
                        hsEdit = ListDataGrid.EditingControl as HsEdit;
                        if (hsEdit == null) {
                            hsEdit = new HsEdit();
                        }

                        HS h;
                        h = ListDataGrid.Rows[iCount].Cells[i].Value as HS;
                        // The cell is set only when at least one of the 24 flags is not "false",
                        // compared case-insensitively. When all are false, the cell keeps whatever
                        // it held.
                        if ((strValue.ToLower() != "false") ||
                            (strValue1.ToLower() != "false") ||
                            (strValue2.ToLower() != "false") ||
                            (strValue3.ToLower() != "false") ||
                            (strValue4.ToLower() != "false") ||
                            (strValue5.ToLower() != "false") ||
                            (strValue6.ToLower() != "false") ||
                            (strValue7.ToLower() != "false") ||
                            (strValue8.ToLower() != "false") ||
                            (strValue9.ToLower() != "false") ||
                            (strValue10.ToLower() != "false") ||
                            (strValue11.ToLower() != "false") ||
                            (strValue12.ToLower() != "false") ||
                            (strValue13.ToLower() != "false") ||
                            (strValue14.ToLower() != "false") ||
                            (strValue15.ToLower() != "false") ||
                            (strValue16.ToLower() != "false") ||
                            (strValue17.ToLower() != "false") ||
                            (strValue18.ToLower() != "false") ||
                            (strValue19.ToLower() != "false") ||
                            (strValue20.ToLower() != "false") ||
                            (strValue21.ToLower() != "false") ||
                            (strValue22.ToLower() != "false") ||
                            (strValue23.ToLower() != "false")) {
                            // A new HS gets lower-cased values, while an existing HS gets the
                            // values as read.
                            if (h == null) {
                                h = new HS(strValue.ToLower(),
                                strValue1.ToLower(),
                                strValue2.ToLower(),
                                strValue3.ToLower(),
                                strValue4.ToLower(),
                                strValue5.ToLower(),
                                strValue6.ToLower(),
                                strValue7.ToLower(),
                                strValue8.ToLower(),
                                strValue9.ToLower(),
                                strValue10.ToLower(),
                                strValue11.ToLower(),
                                strValue12.ToLower(),
                                strValue13.ToLower(),
                                strValue14.ToLower(),
                                strValue15.ToLower(),
                                strValue16.ToLower(),
                                strValue17.ToLower(),
                                strValue18.ToLower(),
                                strValue19.ToLower(),
                                strValue20.ToLower(),
                                strValue21.ToLower(),
                                strValue22.ToLower(),
                                strValue23.ToLower());
                            } else {
                                h.Number = strValue;
                                h.Number1 = strValue1;
                                h.Number2 = strValue2;
                                h.Number3 = strValue3;
                                h.Number4 = strValue4;
                                h.Number5 = strValue5;
                                h.Number6 = strValue6;
                                h.Number7 = strValue7;
                                h.Number8 = strValue8;
                                h.Number9 = strValue9;
                                h.Number10 = strValue10;
                                h.Number11 = strValue11;
                                h.Number12 = strValue12;
                                h.Number13 = strValue13;
                                h.Number14 = strValue14;
                                h.Number15 = strValue15;
                                h.Number16 = strValue16;
                                h.Number17 = strValue17;
                                h.Number18 = strValue18;
                                h.Number19 = strValue19;
                                h.Number20 = strValue20;
                                h.Number21 = strValue21;
                                h.Number22 = strValue22;
                                h.Number23 = strValue23;

                            }
                            // SetupControls loads the HS into the editor before it is stored back
                            // in the cell and the cell is repainted.
                            hsEdit.SetupControls(h);
                            ListDataGrid.Rows[iCount].Cells[i].Value = h;

                            ListDataGrid.UpdateCellValue(i, iCount);
                        }
                    }
                }
            }
            // State codes CodeState<n> and CodeStateU<n> are read for as many entries as Code
            // reports. A missing key leaves Code's entry unchanged.
            for (int iCount = 0; iCount < Code.GetCount(); iCount++) {
                String strValue = null;
                strPar = "CodeState" + iCount.ToString();
                strValue = ini.ReadString("StateRGS", strPar, null);
                if (strValue != null) {
                    Code.SetRGS(strValue, iCount);
                }
                strValue = null;
                strPar = "CodeStateU" + iCount.ToString();
                strValue = ini.ReadString("StateRGSU", strPar, null);
                if (strValue != null) {
                    Code.SetRGSU(strValue, iCount);
                }
            }

            String strLimit = null;
            strSection = "Limit";
            strPar = "Item";
            strLimit = ini.ReadString(strSection, strPar, null);

            // The text of Limit/Item is put into the box as read.
            TextBox.Text = strLimit;
        }

        /// <summary>
        /// Writes the grid, the state codes and the limit in the layout ReadIniFileConfigSMS
        /// expects. Exceptions are not caught here.
        /// </summary>
        public void SaveIniFileConfigSMS(DataGridView ListDataGrid, CCoodeStateDevice Code, ToolStripTextBox TextBox)
        {
            String strSection;
            String strPar;
            for (int iCount = 0; iCount < 8; iCount++) {
                strSection = "Tel" + iCount.ToString();
                for (int i = 0; i < 11; i++) {
                    strPar = "ItemPriz" + i.ToString();
                    String strValue = null;
                    // СТРОКА
                    if (i == 0) {
                        // A missing phone number is written as an empty string.
                        TelefonEditControl.Telefon tel = ListDataGrid.Rows[iCount].Cells[i].Value as TelefonEditControl.Telefon;
                        if (tel == null) {
                            // СТРОКА
                            strValue = "";
                        } else {
                            strValue = tel.Number;
                        }
                    } else if ((i > 0) &&
                        (i != 3)) {
                        // Items 2 and 4..10 are written through ToString, so the read finds
                        // boolean text. A null cell throws NullReferenceException, which reaches
                        // the caller.
                        strValue = ListDataGrid.Rows[iCount].Cells[i].Value.ToString();
                    } else if (i == 3) {
                        HSEditControl.HS HSnumber = ListDataGrid.Rows[iCount].Cells[i].Value as HSEditControl.HS;
                        // Item 3 expands into ItemHSPriz00..ItemHSPriz23: the "0" prefix gives two
                        // digits for j ≤ 9, and j itself has two digits above 9. So j = 7 gives
                        // ItemHSPriz07 and j = 12 gives ItemHSPriz12.
                        for (int j = 0; j < 24; j++) {
                            strPar = "ItemHSPriz0" + j.ToString();
                            if (j > 9) {
                                strPar = "ItemHSPriz" + j.ToString();
                            }
                            // Without an HS object, all 24 flags are written as "False".
                            if (HSnumber == null) {
                                ini.WriteString(strSection, strPar, "False");
                            } else if (j == 0) {
                                ini.WriteString(strSection, strPar, HSnumber.Number);
                            } else if (j == 1) {
                                ini.WriteString(strSection, strPar, HSnumber.Number1);
                            } else if (j == 2) {
                                ini.WriteString(strSection, strPar, HSnumber.Number2);
                            } else if (j == 3) {
                                ini.WriteString(strSection, strPar, HSnumber.Number3);
                            } else if (j == 4) {
                                ini.WriteString(strSection, strPar, HSnumber.Number4);
                            } else if (j == 5) {
                                ini.WriteString(strSection, strPar, HSnumber.Number5);
                            } else if (j == 6) {
                                ini.WriteString(strSection, strPar, HSnumber.Number6);
                            } else if (j == 7) {
                                ini.WriteString(strSection, strPar, HSnumber.Number7);
                            } else if (j == 8) {
                                ini.WriteString(strSection, strPar, HSnumber.Number8);
                            } else if (j == 9) {
                                ini.WriteString(strSection, strPar, HSnumber.Number9);
                            } else if (j == 10) {
                                ini.WriteString(strSection, strPar, HSnumber.Number10);
                            } else if (j == 11) {
                                ini.WriteString(strSection, strPar, HSnumber.Number11);
                            } else if (j == 12) {
                                ini.WriteString(strSection, strPar, HSnumber.Number12);
                            } else if (j == 13) {
                                ini.WriteString(strSection, strPar, HSnumber.Number13);
                            } else if (j == 14) {
                                ini.WriteString(strSection, strPar, HSnumber.Number14);
                            } else if (j == 15) {
                                ini.WriteString(strSection, strPar, HSnumber.Number15);
                            } else if (j == 16) {
                                ini.WriteString(strSection, strPar, HSnumber.Number16);
                            } else if (j == 17) {
                                ini.WriteString(strSection, strPar, HSnumber.Number17);
                            } else if (j == 18) {
                                ini.WriteString(strSection, strPar, HSnumber.Number18);
                            } else if (j == 19) {
                                ini.WriteString(strSection, strPar, HSnumber.Number19);
                            } else if (j == 20) {
                                ini.WriteString(strSection, strPar, HSnumber.Number20);
                            } else if (j == 21) {
                                ini.WriteString(strSection, strPar, HSnumber.Number21);
                            } else if (j == 22) {
                                ini.WriteString(strSection, strPar, HSnumber.Number22);
                            } else if (j == 23) {
                                ini.WriteString(strSection, strPar, HSnumber.Number23);
                            }
                        }
                    }
                    // The HS loop has overwritten strPar, so item 3 must skip the generic write
                    // here.
                    if (i != 3) {
                        ini.WriteString(strSection, strPar, strValue);
                    }
                }
            }

            // State codes are written under StateRGS and StateRGSU for every entry Code reports.
            for (int iCount = 0; iCount < Code.GetCount(); iCount++) {
                strPar = "CodeState" + iCount.ToString();
                ini.WriteString("StateRGS", strPar, Code.GetRgs(iCount));
                strPar = "CodeStateU" + iCount.ToString();
                ini.WriteString("StateRGSU", strPar, Code.GetRgsU(iCount));
            }

            string strSaveValue = null;
            strSection = "Limit";
            strPar = "Item";
            // The box text is stored as is under Limit/Item.
            strSaveValue = TextBox.Text;
            ini.WriteString(strSection, strPar, strSaveValue);
        }

        /// <summary>
        /// Stores the flag in lower case, "true" or "false". GetSettingUser reads it back through
        /// Convert.ToBoolean.
        /// </summary>
        public void SaveUpdateSoft(bool bUpdate = true)
        {
            string strPar = "UpdateSoft";
            string strSection = "Setting";
            ini.WriteString(strSection, strPar, bUpdate.ToString().ToLower());
        }

        /// <summary>
        /// Stores the form's current width and height for ReadSizeDialog.
        /// </summary>
        public void SaveSizeDialog(Form form)
        {
            string strSection = "SizeDialog";
            string strPar = "Width";
            ini.WriteString(strSection, strPar, form.Width.ToString());
            strSection = "SizeDialog";
            strPar = "Height";
            ini.WriteString(strSection, strPar, form.Height.ToString());
        }

        /// <summary>
        /// Stores the splitter distance under the key Width, which ReadSizeSpliter reads.
        /// </summary>
        public void SaveSizeSpliter(SplitContainer split)
        {
            string strValue = null;
            string strSection = "Spliter";
            string strPar = "Width";
            strValue = split.SplitterDistance.ToString();
            ini.WriteString(strSection, strPar, strValue);
        }

        /// <summary>
        /// Writes the version string that ReadIniFileVersion loads into VersionFile.
        /// </summary>
        public void SaveIniFileVersion(string str)
        {
            string strPar = "Number";
            string strSection = "Version";

            ini.WriteString(strSection, strPar, str);
        }

        /// <summary>
        /// Writes Version/Name, read back by ReadIniFileNameProgramm.
        /// </summary>
        public void SaveIniFileNameProgramm(string str)
        {
            string strPar = "Name";
            string strSection = "Version";

            ini.WriteString(strSection, strPar, str);
        }

        /// <summary>
        /// Writes Hwnd/Number, read back by ReadIniFileHwndWindow.
        /// </summary>
        public void SaveIniFileHwndWindows(string str)
        {
            string strPar = "Number";
            string strSection = "Hwnd";

            ini.WriteString(strSection, strPar, str);
        }

        /// <summary>
        /// Writes Product/Name, read back by ReadIniFileProductName.
        /// </summary>
        public void SaveIniFileProductName(string str)
        {
            string strPar = "Name";
            string strSection = "Product";

            ini.WriteString(strSection, strPar, str);
        }

        /// <summary>
        /// Writes Application/Type. ReadIniFileTypeProgramm recognises only exact TypeDeviceGM
        /// member names.
        /// </summary>
        public void SaveIniFileTypeProgramm(string str)
        {
            string strPar = "Type";
            string strSection = "Application";

            ini.WriteString(strSection, strPar, str);
        }

        /// <summary>
        /// Applies the stored width and height. A missing value leaves that dimension unchanged,
        /// and a non-numeric one throws FormatException, which reaches the caller.
        /// </summary>
        public void ReadSizeDialog(Form form)
        {
            string strValue = null;
            string strDefault = null;
            string strSection = "SizeDialog";
            string strPar = "Width";
            strValue = ini.ReadString(strSection, strPar, strDefault);
            if (!string.IsNullOrEmpty(strValue)) {
                form.Width = Convert.ToInt32(strValue);
            }
            strSection = "SizeDialog";
            strPar = "Height";
            strValue = ini.ReadString(strSection, strPar, strDefault);
            if (!string.IsNullOrEmpty(strValue)) {
                form.Height = Convert.ToInt32(strValue);
            }
        }

        /// <summary>
        /// Restores the splitter distance, using 180 when none is stored. A non-numeric value, or
        /// one the SplitContainer rejects, is logged instead of thrown.
        /// </summary>
        public void ReadSizeSpliter(ref SplitContainer split)
        {
            String strValue = null;
            String strDefault = null;
            try {
                String strSection;
                String strPar;
                strSection = "Spliter";
                strPar = "Width";
                strValue = ini.ReadString(strSection, strPar, strDefault);
                if (!string.IsNullOrEmpty(strValue)) {
                    split.SplitterDistance = Convert.ToInt32(strValue);
                } else {
                    split.SplitterDistance = 180;
                }
            } catch (Exception d) {
                CError.WriteErrorFile(d, true);
            }
        }

        /// <summary>
        /// Loads Version/Number into VersionFile and into CSettingProgramm. The GMApc branches use
        /// VersionFile's build and edition to choose key names and the shield count, so this should
        /// run before them.
        /// </summary>
        public void ReadIniFileVersion()
        {
            String strValue = null;
            String strDefault = null;
            String strPar;
            String strSection;

            strPar = "Number";
            strSection = "Version";

            strValue = ini.ReadString(strSection, strPar, strDefault);

            VersionFile.SetVersion(strValue);
            CSettingProgramm.SetVersionProgramm(strValue);
        }

        /// <summary>
        /// Loads Version/Name into CSettingProgramm.
        /// </summary>
        public void ReadIniFileNameProgramm()
        {
            String strValue = null;
            String strDefault = null;
            String strPar;
            String strSection;

            strPar = "Name";
            strSection = "Version";

            strValue = ini.ReadString(strSection, strPar, strDefault);

            CSettingProgramm.SetNameProgramm(strValue);
        }

        /// <summary>
        /// Loads Hwnd/Number into CSettingProgramm as text, without parsing it.
        /// </summary>
        public void ReadIniFileHwndWindow()
        {
            String strValue = null;
            String strDefault = null;
            String strPar;
            String strSection;

            strPar = "Number";
            strSection = "Hwnd";

            strValue = ini.ReadString(strSection, strPar, strDefault);

            CSettingProgramm.SetHwndProgramm(strValue);
        }

        /// <summary>
        /// Loads Product/Name into CSettingProgramm.
        /// </summary>
        public void ReadIniFileProductName()
        {
            String strValue = null;
            String strDefault = null;
            String strPar;
            String strSection;

            strPar = "Name";
            strSection = "Product";

            strValue = ini.ReadString(strSection, strPar, strDefault);

            CSettingProgramm.SetProductName(strValue);
        }

        /// <summary>
        /// Maps Application/Type to TypeDeviceGM by exact member name. Any other value, including a
        /// missing one, gives Unidentified, which is then passed on.
        /// </summary>
        public void ReadIniFileTypeProgramm()
        {
            String strValue = null;
            String strDefault = null;
            String strPar;
            String strSection;

            strPar = "Type";
            strSection = "Application";

            strValue = ini.ReadString(strSection, strPar, strDefault);

            TypeDeviceGM type = TypeDeviceGM.Unidentified;
            if (strValue == "GMApc") {
                type = TypeDeviceGM.GMApc;
            } else if (strValue == "GMV2Grand") {
                type = TypeDeviceGM.GMV2Grand;
            } else if (strValue == "GMV2Mag") {
                type = TypeDeviceGM.GMV2Mag;
            } else if (strValue == "GMV2_PU") {
                type = TypeDeviceGM.GMV2_PU;
            } else if (strValue == "GMV2_UpdateSoft") {
                type = TypeDeviceGM.GMV2_UpdateSoft;
            } else if (strValue == "UpdateSoftProgramm") {
                type = TypeDeviceGM.UpdateSoftProgramm;
            } else if (strValue == "GM125") {
                type = TypeDeviceGM.GM125;
            } else if (strValue == "GMLog") {
                type = TypeDeviceGM.GMLog;
            }

            CSettingProgramm.SetTypeDeviceUpdate(type);
        }

        /// <summary>
        /// Passes the program version to VersionFile, which also supplies the GetNumberBuidProgram
        /// and GetEditionProgram values that the GMApc save consults.
        /// </summary>
        public void SetVersionProgram(string str)
        {
            VersionFile.SetVersionProgram(str);
        }

        /// <summary>
        /// Sets the program mode from Type/Version. A missing or empty value selects user mode,
        /// while Reg, Dev and Debug select their modes and put a caption in m_strText. Any other
        /// text leaves the mode as it was, with m_strText empty. User settings are loaded
        /// afterwards in every case.
        /// </summary>
        public void ReadTypeProgram()
        {
            String strValue = null;
            String strDefault = null;
            String strPar;
            String strSection;

            strPar = "Version";
            strSection = "Type";

            m_strText = String.Empty;

            strValue = ini.ReadString(strSection, strPar, strDefault);

            if (string.IsNullOrEmpty(strValue)) {
                CSettingProgramm.SetTypeProgram(TypeProgramm.m_User);
            } else if (strValue == "Reg") {
                m_strText = "Режим для Регулировки";
                CSettingProgramm.SetTypeProgram(TypeProgramm.m_Reg);
            } else if (strValue == "Dev") {
                m_strText = "Режим Разработчика";
                CSettingProgramm.SetTypeProgram(TypeProgramm.m_Developer);
            } else if (strValue == "Debug") {
                m_strText = "Режим для Тестирования";
                CSettingProgramm.SetTypeProgram(TypeProgramm.m_Debug);
            }
            
            GetSettingUser();
        }

        /// <summary>
        /// Loads optional user settings from the Setting section, applying each one only when it is
        /// present. DelayTime is kept as text.
        /// </summary>
        private void GetSettingUser()
        {
            string strValue = null;
            string strDefault = null;
            string strSection = "Setting";
            string strPar = "DelayTime";
            strValue = ini.ReadString(strSection, strPar, strDefault);
            if (!string.IsNullOrEmpty(strValue)) {
                CSettingProgramm.strDelayTime = strValue;
            }

            strSection = "Setting";
            strPar = "SetDelayTime";
            strValue = ini.ReadString(strSection, strPar, strDefault);
            if (!string.IsNullOrEmpty(strValue)) {
                // These three flags accept only the lower-case texts "true" and "false"; any other
                // text is ignored.
                if ((strValue == "false") ||
                  (strValue == "true")) {
                    CSettingProgramm.bSetDelayTime = Convert.ToBoolean(strValue);
                }
            }

            strSection = "Setting";
            strPar = "ShowAllPort";
            strValue = ini.ReadString(strSection, strPar, strDefault);
            if (!string.IsNullOrEmpty(strValue)) {
                if ((strValue == "false") ||
                  (strValue == "true")) {
                    CSettingProgramm.bShowAllPort = Convert.ToBoolean(strValue);
                }
            }

            strSection = "Setting";
            strPar = "ShowListAdapter";
            strValue = ini.ReadString(strSection, strPar, strDefault);
            if (!string.IsNullOrEmpty(strValue)) {
                if ((strValue == "false") ||
                  (strValue == "true")) {
                    CSettingProgramm.bShowListAdapter = Convert.ToBoolean(strValue);
                }
            }

            strSection = "Setting";
            strPar = "GetFileUpdate";
            strValue = ini.ReadString(strSection, strPar, strDefault);
            if (!string.IsNullOrEmpty(strValue)) {
                // The update path is passed on as text whenever it is present.
                CSettingProgramm.SetPathUpdate(strValue);
            }

            strSection = "Setting";
            strPar = "SaveRecievedData";
            strValue = ini.ReadString(strSection, strPar, strDefault);
            if (!string.IsNullOrEmpty(strValue)) {
                // The remaining flags go through Convert.ToBoolean, which ignores case but throws
                // FormatException on other text. Nothing here catches it, so it reaches
                // ReadTypeProgram's caller.
                CSettingProgramm.SetReciveDataInFile(Convert.ToBoolean(strValue));
            }

            strSection = "Setting";
            strPar = "UpdateSoft";
            strValue = ini.ReadString(strSection, strPar, strDefault);
            if (!string.IsNullOrEmpty(strValue)) {
                CSettingProgramm.SetUpdateSoft(Convert.ToBoolean(strValue));
            }

            strSection = "Setting";
            strPar = "VisibleLogGM";
            strValue = ini.ReadString(strSection, strPar, strDefault);
            if (!string.IsNullOrEmpty(strValue)) {
                CSettingProgramm.SetVisibleLogGM(Convert.ToBoolean(strValue));
            }
        }

        /// <summary>
        /// Builds the log menu flags from the LOG section. ReadingLog defaults to true and the
        /// other flags to false when missing.
        /// </summary>
        public VisibleMenuLog GetTypeProgramLog()
        {
            String strValue = null;
            String strDefault = null;
            String strSection = "LOG";

            strValue = ini.ReadString(strSection, "ReadingLog", strDefault);
            // The struct local is declared without new, so every field must be assigned before it
            // is returned; each field therefore gets its default before its key is read.
            VisibleMenuLog log;
            log.bReadingLog = true;
            if (!string.IsNullOrEmpty(strValue)) {
                log.bReadingLog = Convert.ToBoolean(strValue);
            }

            strValue = ini.ReadString(strSection, "Fund", strDefault);
            log.bFund = false;
            if (!string.IsNullOrEmpty(strValue)) {
                log.bFund = Convert.ToBoolean(strValue);
            }

            strValue = ini.ReadString(strSection, "Export", strDefault);
            log.bExport = false;
            if (!string.IsNullOrEmpty(strValue)) {
                log.bExport = Convert.ToBoolean(strValue);
            }

            strValue = ini.ReadString(strSection, "Help", strDefault);
            log.bHelp = false;
            if (!string.IsNullOrEmpty(strValue)) {
                log.bHelp = Convert.ToBoolean(strValue);
            }

            return log;
        }

        /// <summary>
        /// Reads the Help and Time flags from the PROG section, false when missing.
        /// </summary>
        public VisibleMenuProg GetTypeProgramProg()
        {
            String strValue = null;
            String strDefault = null;
            String strSection = "PROG";

            strValue = ini.ReadString(strSection, "Help", strDefault);
            VisibleMenuProg pr;
            pr.bHelp = false;
            if (!string.IsNullOrEmpty(strValue)) {
                pr.bHelp = Convert.ToBoolean(strValue);
            }
            strValue = ini.ReadString(strSection, "Time", strDefault);
            pr.bSetTime = false;
            if (!string.IsNullOrEmpty(strValue)) {
                pr.bSetTime = Convert.ToBoolean(strValue);
            }

            return pr;
        }

        /// <summary>
        /// Reads the four SMS menu flags from the SMS section, each false when missing.
        /// </summary>
        public VisibleMenuSMSApc GetTypeProgramSMSApc()
        {
            String strValue = null;
            String strDefault = null;
            String strSection = "SMS";

            strValue = ini.ReadString(strSection, "MenuForProgram", strDefault);
            VisibleMenuSMSApc apc;
            apc.bMenuForProgram = false;
            if (!string.IsNullOrEmpty(strValue)) {
                apc.bMenuForProgram = Convert.ToBoolean(strValue);
            }

            strValue = ini.ReadString(strSection, "CodeMessage", strDefault);
            apc.bCodeMessage = false;
            if (!string.IsNullOrEmpty(strValue)) {
                apc.bCodeMessage = Convert.ToBoolean(strValue);
            }

            strValue = ini.ReadString(strSection, "ResetDefault", strDefault);
            apc.bResetDefault = false;
            if (!string.IsNullOrEmpty(strValue)) {
                apc.bResetDefault = Convert.ToBoolean(strValue);
            }

            strValue = ini.ReadString(strSection, "Help", strDefault);
            apc.bHelp = false;
            if (!string.IsNullOrEmpty(strValue)) {
                apc.bHelp = Convert.ToBoolean(strValue);
            }

            return apc;
        }

        /// <summary>
        /// Uses the same LOG keys and defaults as GetTypeProgramLog, returned as the Apc struct.
        /// </summary>
        public VisibleMenuLogApc GetTypeProgramLogApc()
        {
            String strValue = null;
            String strDefault = null;
            String strSection = "LOG";

            strValue = ini.ReadString(strSection, "ReadingLog", strDefault);
            VisibleMenuLogApc apc;
            apc.bReadingLog = true;
            if (!string.IsNullOrEmpty(strValue)) {
                apc.bReadingLog = Convert.ToBoolean(strValue);
            }

            strValue = ini.ReadString(strSection, "Fund", strDefault);
            apc.bFund = false;
            if (!string.IsNullOrEmpty(strValue)) {
                apc.bFund = Convert.ToBoolean(strValue);
            }

            strValue = ini.ReadString(strSection, "Export", strDefault);
            apc.bExport = false;
            if (!string.IsNullOrEmpty(strValue)) {
                apc.bExport = Convert.ToBoolean(strValue);
            }

            strValue = ini.ReadString(strSection, "Help", strDefault);
            apc.bHelp = false;
            if (!string.IsNullOrEmpty(strValue)) {
                apc.bHelp = Convert.ToBoolean(strValue);
            }

            return apc;
        }

        /// <summary>
        /// Reads only the Help flag from PROG, false when missing.
        /// </summary>
        public VisibleMenuProgApc GetTypeProgramProgApc()
        {
            String strValue = null;
            String strDefault = null;
            String strSection = "PROG";

            strValue = ini.ReadString(strSection, "Help", strDefault);
            VisibleMenuProgApc pr;
            pr.bHelp = false;
            if (!string.IsNullOrEmpty(strValue)) {
                pr.bHelp = Convert.ToBoolean(strValue);
            }

            return pr;
        }

        /// <summary>
        /// Returns the mode that ReadTypeProgram stored in CSettingProgramm.
        /// </summary>
        public TypeProgramm GetTypeProgram()
        {
            return CSettingProgramm.GetTypeProgram();
        }

        /// <summary>
        /// Repoints the shared ini field, so every later read and write in this class uses the new
        /// path.
        /// </summary>
        public void SetPathIniFile(String Path)
        {
            ini.SetPathCIniFiles(Path);
        }
    }
}
