using System;
using System.Collections.Generic;
using System.Windows.Forms;
using WinSystem;
using PassportEditControl;

namespace BaseV3
{
    public class CReadAndSaveConfig
    {
        CIniFiles ini = new CIniFiles("123.ini");
        CVersionFileGM VersionFile = new CVersionFileGM("0.0.0.0");
        DescriptionTypDevice Dev = new DescriptionTypDevice();
        //чтение и запись файла композиции конфигурации

        //*********************************************************************************************************
        /// <summary>
        /// Сохранение в файл INI
        /// выполняется при нажатии на кнопку записать в меню файла
        /// </summary>
        /// <param name="ListDataGrid"></param>
        /// <param name="Typ"></param>
        /// <param name="infoData"></param>
        //*********************************************************************************************************    
        public void SaveIniFileConfigDevice(List<DataGridView> ListDataGrid, TypeDeviceGM Typ, ref ReadData infoData)
        {
            try
            {
                Int64 n = 0;
                if (Typ == TypeDeviceGM.GMV2Grand)
                {
                    SystemInterfice sys = new SystemInterfice();
                    DlgProgress dlg = new DlgProgress();
                    dlg.progressBar1.Maximum = 4479;
                    dlg.Show();
                    dlg.Update();

                    //конфигурация прибора
                    DataGridView dgv;
                    dgv = ListDataGrid[0];
                    for (int i = 0; i < 1; i++)
                    {
                        dlg.Update();

                        string Section = "ModificationDevice";
                        for (int j = 0; j < 3; j++)
                        {
                            n++;
                            sys.UpdateProgressBar(dlg.progressBar1, n);
                            sys.UpdateText(dlg.label1, "Сохранение конфигурации системного блока");
                            string Key = Dev.SetingDevice[j];
                            string Value = dgv.Rows[i].Cells[j].Value.ToString();
                            if (j == 0)
                            {
                                if (Convert.ToInt32(Value, 10) < 0 || Convert.ToInt32(Value, 10) > 30)
                                {
                                    Value = "30";
                                }
                            }
                            if (j == 1)
                            {
                                if (Convert.ToInt32(Value, 10) < 0 || Convert.ToInt32(Value, 10) > 4)
                                {
                                    Value = "0";
                                }
                            }
                            if (j == 2)
                            {
                                if (Convert.ToInt32(Value, 10) < 0 || Convert.ToInt32(Value, 10) > 32)
                                {
                                    Value = "0";
                                }
                            }
                            ini.WriteString(Section, Key, Value);
                        }
                    }

                    //конфигурация устройств
                    dgv = ListDataGrid[1];
                    for (int i = 0; i < 1; i++)
                    {
                        dlg.Update();

                        string Section = "Devices";
                        for (int j = 0; j < 32; j++)
                        {
                            n++;
                            sys.UpdateProgressBar(dlg.progressBar1, n);
                            sys.UpdateText(dlg.label1, "Сохранение устройств");
                            string Key = "Device" + j.ToString();
                            string Value = dgv.Rows[j].Cells[i].Value.ToString();
                            ini.WriteString(Section, Key, Value); //записываем
                        }
                    }


                    //конфигурация ШС
                    dgv = ListDataGrid[2];
                    for (int i = 0; i < 30; i++)
                    {
                        dlg.Update();

                        string Section = "SH" + i.ToString();
                        for (int j = 0; j < 15; j++)
                        {
                            n++;
                            sys.UpdateProgressBar(dlg.progressBar1, n);
                            sys.UpdateText(dlg.label1, "Сохранение параметров ШС");
                            string Key = Dev.NameSetingSH[j];
                            string Value = infoData.GetTypeSH(i).ToString();
                            if (j > 0 && j < 11)
                            {
                                Value = dgv.Rows[4 + j].Cells[i].Value.ToString();
                            }
                            else if (j == 11)
                            {
                                Value = infoData.GetTypeBeep(i).ToString();
                            }
                            if (j > 11)
                            {
                                Value = dgv.Rows[7 + j].Cells[i].Value.ToString();
                                if (j > 11 && j < 14)
                                {
                                    if (Convert.ToInt32(Value, 10) > 250)
                                    {
                                        Value = "250";
                                    }
                                }
                                else if (j == 14)
                                {
                                    if (Convert.ToInt32(Value, 10) > 2500)
                                    {
                                        Value = "2500";
                                    }
                                }
                            }

                            ini.WriteString(Section, Key, Value);
                        }
                    }

                    //конфигурация Разделов
                    dgv = ListDataGrid[3];
                    for (int i = 0; i < 4; i++)
                    {
                        dlg.Update();

                        string Section = "Group" + i.ToString();
                        for (int j = 0; j < 30; j++)
                        {
                            n++;
                            sys.UpdateProgressBar(dlg.progressBar1, n);
                            sys.UpdateText(dlg.label1, "Сохранение Разделов");
                            string Key = "SH" + j.ToString();
                            string Value = dgv.Rows[j].Cells[i].Value.ToString();

                            ini.WriteString(Section, Key, Value);
                        }
                    }

                    //конфигурация Реле
                    dgv = ListDataGrid[4];
                    for (int i = 0; i < 35; i++)
                    {
                        dlg.Update();

                        string Section = "Relay" + i.ToString();
                        for (int j = 0; j < 34; j++)
                        {
                            n++;
                            sys.UpdateProgressBar(dlg.progressBar1, n);
                            sys.UpdateText(dlg.label1, "Сохранение Параметров реле");
                            string Key;
                            if (j < 4)
                            {
                                Key = Dev.NameSetingRelay[j];
                            }
                            else
                            {
                                Key = "SH" + (j - 4).ToString();
                            }


                            string Value = infoData.GetTypeRelay(i).ToString();
                            if (j > 0)
                            {
                                Value = dgv.Rows[6 + j].Cells[i].Value.ToString();
                                if (j > 1 && j < 4)
                                {
                                    if (String.IsNullOrEmpty(Value))
                                    {
                                        Value = "0";
                                    }
                                    if (Convert.ToInt32(Value, 10) > 250)
                                    {
                                        Value = "250";
                                    }
                                }
                            }

                            ini.WriteString(Section, Key, Value);
                        }
                    }

                    //конфигурация Эл. ключей

                    dgv = ListDataGrid[5];
                    for (int i = 0; i < 36; i++)
                    {

                        string Section = "Key" + i.ToString();
                        for (int j = 0; j < 32; j++)
                        {
                            dlg.Update();

                            n++;
                            sys.UpdateProgressBar(dlg.progressBar1, n);
                            sys.UpdateText(dlg.label1, "Сохранение Параметров эл. ключей");
                            string Value = infoData.GetTypeKey(i).ToString();
                            string Key;
                            if (j < 2)
                            {
                                Key = Dev.NameSetingKey[j];
                            }
                            else
                            {
                                Key = "Item" + (j - 2).ToString();
                            }
                            if (j > 0)
                            {
                                Value = dgv.Rows[10 + j].Cells[i].Value.ToString();
                            }
                            ini.WriteString(Section, Key, Value);
                        }
                    }

                    //конфигурация брелоков
                    dgv = ListDataGrid[6];
                    for (int i = 0; i < 30; i++)
                    {
                        dlg.Update();

                        string Section = "KeyTm" + i.ToString();
                        for (int j = 0; j < 8; j++)
                        {
                            n++;
                            sys.UpdateProgressBar(dlg.progressBar1, n);
                            sys.UpdateText(dlg.label1, "Сохранение Ключи Touch Memory");
                            string Key = "TM" + j.ToString();
                            string Value = null;
                            

                            Passport psp = dgv.Rows[j].Cells[i].Value as Passport;
                            if (psp == null)
                                Value = string.Empty; 
                            else
                                Value = psp.Number;        

                            ini.WriteString(Section, Key, Value);
                        }
                    }

                    //конфигурация Портов доступа
                    dgv = ListDataGrid[7];
                    for (int i = 0; i < 30; i++)
                    {
                        dlg.Update();

                        string Section = "KeyTmPortAccess" + i.ToString();
                        for (int j = 0; j < 38; j++)
                        {
                            n++;
                            sys.UpdateProgressBar(dlg.progressBar1, n);
                            sys.UpdateText(dlg.label1, "Сохранение параметров Портов Доступа");
                            string Key = null;
                            if (j < 8)
                            {
                                Key = "PortAccess" + j.ToString();
                            }
                            else
                            {
                                Key = "SH" + (j - 8).ToString();
                            }

                            string Value = null;
                            if (j < 8)
                            {
                                Passport psp = dgv.Rows[j].Cells[i].Value as Passport;
                                if (psp == null)
                                    Value = string.Empty;
                                else
                                    Value = psp.Number; 
                            }
                            else
                            {
                                Value = dgv.Rows[j].Cells[i].Value.ToString();
                            }

                            ini.WriteString(Section, Key, Value);
                        }
                    }

                    //уровни сработки ШС Технологических
                    dgv = ListDataGrid[8];
                    for (int i = 0; i < 1; i++)
                    {
                        dlg.Update();

                        string Section = "LimitTehSH" + i.ToString();
                        for (int j = 0; j < 2; j++)
                        {
                            n++;
                            sys.UpdateProgressBar(dlg.progressBar1, n);
                            sys.UpdateText(dlg.label1, "Сохранение Уровней сработки техн. ШС");
                            string Key = (j == 0) ? "MIN" : "MAX";
                            string Value;
                            if (dgv.Rows[0].Cells[j].Value != null)
                            {
                                Value = dgv.Rows[0].Cells[j].Value.ToString();
                            }
                            else
                            {
                                Value = "0";
                            }
                           
                            if (String.IsNullOrEmpty(Value))
                            {
                                Value = "0";
                            }
                            if (Convert.ToInt32(Value, 10) > 25000)
                            {
                                Value = "25000";
                            }
                            ini.WriteString(Section, Key, Value);
                        }
                    }

                    //конфигурация Клавиатур
                    dgv = ListDataGrid[9];
                    for (int i = 0; i < 5; i++)
                    {
                        dlg.Update();

                        string Section = "KeyBoard" + i.ToString();
                        for (int j = 0; j < 30; j++)
                        {
                            n++;
                            sys.UpdateProgressBar(dlg.progressBar1, n);
                            sys.UpdateText(dlg.label1, "Сохранение Параметров Клавиатур");
                            string Key = "SH" + j.ToString();
                            string Value = null;

                            Value = dgv.Rows[j].Cells[i].Value.ToString();

                            ini.WriteString(Section, Key, Value);
                        }
                    }



                    sys.DialogForm(dlg, SystemInterfice.StatusDialog.Close, "", null, null, null);
                }
            }
            catch (Exception e)
            {
                CError.WriteErrorFile(e);
                MessageBox.Show(e.ToString());
            }
        }

        //*********************************************************************************************************
        /// <summary>
        /// Чтение данных из файлов INI
        /// выполняется при открытии сохранённого файла в меню файла и при считывании с устройства
        /// </summary>
        /// <param name="ListDataGrid"></param>
        /// <param name="Typ"></param>
        /// <param name="infoData"></param>
        /// <param name="infoCountData"></param>
        //*********************************************************************************************************    
        public void ReadIniFileConfigDevice(List<DataGridView> ListDataGrid, TypeDeviceGM Typ, ref ReadData infoData, ref List<int> infoCountData)
        {
            Int64 n = 0;
            
            try
            {//读取数据文件
                if (Typ == TypeDeviceGM.GMV2Grand)
                {
                    SystemInterfice sys = new SystemInterfice();
                    DlgProgress dlg = new DlgProgress();
                    dlg.progressBar1.Maximum = 4479;
                    dlg.Show();
                    dlg.Update();
                    
                    //конфигурация прибора
                    DataGridView dgv;
                    dgv = ListDataGrid[0];
                    for (int i = 0; i < 1; i++)
                    {
                        dlg.Update();

                        string Section = "ModificationDevice";
                        for (int j = 0; j < 3; j++)
                        {
                            n++;
                            sys.UpdateProgressBar(dlg.progressBar1, n);
                            sys.UpdateText(dlg.label1, "Чтение конфигурации системного блока"); 
                            string Value = null;
                            string Default = null;
                            string Key = Dev.SetingDevice[j];
                            Value = ini.ReadString(Section, Key, Default);
                            if (j == 0)
                            {
                                if (Convert.ToInt32(Value, 10) < 0 || Convert.ToInt32(Value, 10) > 30)
                                {
                                    dgv.Rows[i].Cells[j].Value = "30";
                                    infoCountData[0] = 30;
                                }
                                else
                                {
                                    dgv.Rows[i].Cells[j].Value = Value;
                                    infoCountData[0] = Convert.ToInt32(Value, 10);
                                }
                            }
                            else if (j == 1)
                            {
                                if (Convert.ToInt32(Value, 10) < 0 || Convert.ToInt32(Value, 10) > 4)
                                {
                                    dgv.Rows[i].Cells[j].Value = "0";
                                    infoCountData[2] = 0;
                                }
                                else
                                {
                                    dgv.Rows[i].Cells[j].Value = Value;
                                    infoCountData[2] = 4 * Convert.ToInt32(Value, 10);
                                }
                            }
                            else if (j == 2)
                            {
                                if (Convert.ToInt32(Value, 10) < 0 || Convert.ToInt32(Value, 10) > 32)
                                {
                                    dgv.Rows[i].Cells[j].Value = "0";
                                }
                                else
                                {
                                    dgv.Rows[i].Cells[j].Value = Value;
                                }
                            }
                        }
                    }

                    //конфигурация устройств
                    int KolvoKeyBoard = 0;
                    int KolvoRelayDevice = 0;
                    dgv = ListDataGrid[1];
                    for (int i = 0; i < 1; i++)
                    {
                        dlg.Update();

                        string Section = "Devices";
                        for (int j = 0; j < 32; j++)
                        {
                            n++;
                            sys.UpdateProgressBar(dlg.progressBar1, n);
                            sys.UpdateText(dlg.label1, "Чтение устройств");
                            string Value = null;
                            string Default = null;
                            string Key = "Device" + j.ToString();
                            Value = ini.ReadString(Section, Key, Default);
                            dgv.Rows[j].Cells[i].Value = Value;

                            if (Value == "Клавиатура")
                            {
                                infoCountData[5] = infoCountData[5] + 1;
                                infoData.SetTypeDeviceInputLine(j, TypeDeviceInputLineGMV2.eKeyBoard);
                            }

                            if (Value == "Порт Доступа")
                            {
                                infoCountData[6] = infoCountData[6] + 1;
                                infoData.SetTypeDeviceInputLine(j, TypeDeviceInputLineGMV2.ePortAccess);
                            }

                            if (Value == "Блок Ключей")
                            {
                                KolvoKeyBoard++;
                                infoData.SetTypeDeviceInputLine(j, TypeDeviceInputLineGMV2.eKeyDevice);
                            }
                            if (Value == "Блок Реле")
                            {
                                KolvoRelayDevice++;
                                infoData.SetTypeDeviceInputLine(j, TypeDeviceInputLineGMV2.eRelayDevice);
                            }

                        }
                    }

                    infoCountData[3] = KolvoRelayDevice * 8;
                    infoCountData[1] = 3 + infoCountData[2] + infoCountData[3];

                    infoCountData[4] = 4 + KolvoKeyBoard * 8;


                    //конфигурация ШС
                    dgv = ListDataGrid[2];
                    for (int i = 0; i < 30; i++)
                    {
                        dlg.Update();

                        string Section = "SH" + i.ToString();
                        for (int j = 0; j < 15; j++)
                        {
                            n++;
                            sys.UpdateProgressBar(dlg.progressBar1, n);
                            sys.UpdateText(dlg.label1, "Чтение параметров ШС");                            
                            string Default = null;
                            string Value = null;
                            string Key = Dev.NameSetingSH[j];
                            Value = ini.ReadString(Section, Key, Default);
                            if (j == 0)
                            {
                                TypeShDevice t = TypeShDevice.m_Not_used;
                                int row = 4;
                                int val = 3;                                
                                dgv.Rows[1].Cells[i].Value = false;
                                if (Value == "m_Protective")
                                {
                                    row = 1;  
                                    val = 0;
                                    t = TypeShDevice.m_Protective;
                                }
                                if (Value == "m_Firefighter")
                                {
                                    row = 2;
                                    val = 1;
                                    t = TypeShDevice.m_Firefighter;
                                }
                                if (Value == "m_Technological")
                                {
                                    row = 3;
                                    val = 2;
                                    t = TypeShDevice.m_Technological;
                                }
                                infoData.SetTypeSH(i, t);

                                dgv.Rows[row].Cells[i].Value = true;
                                dgv.Rows[j].Cells[i].Style.BackColor = infoData.GetColorSH(val);
                            }
                            else if (j > 0 && j < 11)
                            {
                                dgv.Rows[4 + j].Cells[i].Value = Convert.ToBoolean(Value);
                            }
                            else if (j == 11)
                            {
                                TypeBreakBeep t = TypeBreakBeep.m_In;
                                int row = 16;
                                if (Value == "m_Yes")
                                {
                                    t = TypeBreakBeep.m_Yes;
                                    row = 17;
                                }
                                else if (Value == "m_No")
                                {
                                    t = TypeBreakBeep.m_No;
                                    row = 18;
                                }
                                infoData.SetTypeBeep(i, t);
                                dgv.Rows[row].Cells[i].Value = true;
                            }
                            else if (j > 11)
                            {
                                if (j > 11 && j < 14)
                                {
                                    if (Convert.ToInt32(Value, 10) > 250)
                                    {
                                        dgv.Rows[7 + j].Cells[i].Value = "250";
                                    }
                                    else
                                    {
                                        dgv.Rows[7 + j].Cells[i].Value = Value;
                                    }
                                }
                                else if (j == 14)
                                {
                                    if (Convert.ToInt32(Value, 10) > 2500)
                                    {
                                        dgv.Rows[7 + j].Cells[i].Value = "2500";
                                    }
                                    else
                                    {
                                        dgv.Rows[7 + j].Cells[i].Value = Value;
                                    }
                                }
                            }
                            
                        }
                    }

                    for (int j = 0; j < 30; j++)
                    {
                        if (j < infoCountData[0])
                        {
                            dgv.Columns[j].Visible = true;
                        }
                        else
                        {
                            dgv.Columns[j].Visible = false;
                        }
                    }

                    //конфигурация Разделов
                    dgv = ListDataGrid[3];
                    for (int i = 0; i < 4; i++)
                    {
                        dlg.Update();

                        string Section = "Group" + i.ToString();
                        for (int j = 0; j < 30; j++)
                        {
                            n++;
                            sys.UpdateProgressBar(dlg.progressBar1, n);
                            sys.UpdateText(dlg.label1, "Чтение Разделов");
                            string Value = null;
                            string Default = null;
                            string Key = "SH" + j.ToString();
                            Value = ini.ReadString(Section, Key, Default);

                            dgv.Rows[j].Cells[i].Value = Convert.ToBoolean(Value);

                        }
                    }

                    for (int j = 0; j < 30; j++)
                    {
                        if (j < infoCountData[0])
                        {
                            dgv.Rows[j].Visible = true;
                        }
                        else
                        {
                            dgv.Rows[j].Visible = false;
                        }
                    }
                    
                    for (int j = 0; j < 30; j++)
                    {
                        dgv.Rows[j].HeaderCell.Value = "ШС" + Convert.ToString(j + 1) + " " + infoData.GetTypeSHText(j);
                    }                    
                    

                    //конфигурация Реле
                    dgv = ListDataGrid[4];
                    for (int i = 0; i < 35; i++)
                    {
                        dlg.Update();

                        string Section = "Relay" + i.ToString();
                        for (int j = 0; j < 34; j++)
                        {
                            n++;
                            sys.UpdateProgressBar(dlg.progressBar1, n);
                            sys.UpdateText(dlg.label1, "Чтение Параметров реле");
                            string Key;
                            if (j < 4)
                            {
                                Key = Dev.NameSetingRelay[j];
                            }
                            else
                            {
                                Key = "SH" + (j - 4).ToString();
                            }
                            string Value = null;
                            string Default = null;
                            Value = ini.ReadString(Section, Key, Default);
                            if (j == 0)
                            {
                                for (int rows = 1; rows < 7; rows++)
                                {
                                    dgv.Rows[rows].Cells[i].Value = false;
                                }
                                TypeRelayDevice t = TypeRelayDevice.m_Not_used;
                                int rowNumber = 1;
                                if (Value == "m_Protective")
                                {
                                    rowNumber = 2;
                                    t = TypeRelayDevice.m_Protective;
                                }
                                else if (Value == "m_ProtectiveAlarm")
                                {
                                    rowNumber = 3;
                                    t = TypeRelayDevice.m_ProtectiveAlarm;
                                }
                                else if (Value == "m_Firefighter")
                                {
                                    rowNumber = 4;
                                    t = TypeRelayDevice.m_Firefighter;
                                }
                                else if (Value == "m_Technological")
                                {
                                    rowNumber = 5;
                                    t = TypeRelayDevice.m_Technological;
                                }
                                else if (Value == "m_Fault")
                                {
                                    rowNumber = 6;
                                    t = TypeRelayDevice.m_Fault;
                                }

                                infoData.SetTypeRelay(i, t);

                                dgv.Rows[rowNumber].Cells[i].Value = true;
                            }
                            else if (j > 0)
                            {
                                if (j == 1)
                                {
                                    dgv.Rows[6 + j].Cells[i].Value = Convert.ToBoolean(Value);
                                }
                                else if (j > 1 && j < 4)
                                {
                                    if (String.IsNullOrEmpty(Value))
                                    {
                                        Value = "0";
                                    }
                                    if (Convert.ToInt32(Value, 10) > 250)
                                    {
                                        dgv.Rows[6 + j].Cells[i].Value = "250";
                                    }
                                    else
                                    {
                                        dgv.Rows[6 + j].Cells[i].Value = Value;
                                    }
                                }
                                else
                                {
                                    dgv.Rows[6 + j].Cells[i].Value = Convert.ToBoolean(Value);
                                }
                            }
                        }
                    }

                    for (int j = 0; j < 35; j++)
                    {
                        if (j < infoCountData[1])
                        {
                            dgv.Columns[j].Visible = true;
                        }
                        else
                        {
                            dgv.Columns[j].Visible = false;
                        }
                    }

                    for (int j = 0; j < 30; j++)
                    {
                        if (j < infoCountData[0])
                        {
                            dgv.Rows[10 + j].Visible = true;
                        }
                        else
                        {
                            dgv.Rows[10 + j].Visible = false;
                        }
                    }

                    for (int j = 0; j < 30; j++)
                    {
                        dgv.Rows[j+10].HeaderCell.Value = "ШС" + Convert.ToString(j + 1) + " " + infoData.GetTypeSHText(j);
                    }  
                    

                    //конфигурация Эл. ключей

                    dgv = ListDataGrid[5];
                    for (int i = 0; i < 36; i++)
                    {
                        dlg.Update();

                        string Section = "Key" + i.ToString();
                        for (int j = 0; j < 32; j++)
                        {
                            n++;
                            sys.UpdateProgressBar(dlg.progressBar1, n);
                            sys.UpdateText(dlg.label1, "Чтение Параметров эл. ключей");
                            string Key;
                            if (j < 2)
                            {
                                Key = Dev.NameSetingKey[j];
                            }
                            else
                            {
                                Key = "Item" + (j - 2).ToString();
                            }
                            string Value = null;
                            string Default = null;
                            Value = ini.ReadString(Section, Key, Default);
                            if (j == 0)
                            {
                                for (int rows = 1; rows < 11; rows++)
                                {
                                    dgv.Rows[rows].Cells[i].Value = false;
                                }
                                TypeKeyDevice t = TypeKeyDevice.m_Not_used;
                                int rowNumber = 1;
                                if (Value == "m_LightAlarm")
                                {
                                    rowNumber = 2;
                                    t = TypeKeyDevice.m_LightAlarm;
                                }
                                else if (Value == "m_Siren_5m")
                                {
                                    rowNumber = 3;
                                    t = TypeKeyDevice.m_Siren_5m;
                                }
                                else if (Value == "m_Siren_Const")
                                {
                                    rowNumber = 4;
                                    t = TypeKeyDevice.m_Siren_Const;
                                }
                                else if (Value == "m_Exit_var1")
                                {
                                    rowNumber = 5;
                                    t = TypeKeyDevice.m_Exit_var1;
                                }
                                else if (Value == "m_Exit_var2")
                                {
                                    rowNumber = 6;
                                    t = TypeKeyDevice.m_Exit_var2;
                                }
                                else if (Value == "m_Voice_Messaging")
                                {
                                    rowNumber = 7;
                                    t = TypeKeyDevice.m_Voice_Messaging;
                                }
                                else if (Value == "m_Voice_Messaging_5m")
                                {
                                    rowNumber = 8;
                                    t = TypeKeyDevice.m_Voice_Messaging_5m;
                                }
                                else if (Value == "m_Technological")
                                {
                                    rowNumber = 9;
                                    t = TypeKeyDevice.m_Technological;
                                }
                                else if (Value == "m_Fault")
                                {
                                    rowNumber = 10;
                                    t = TypeKeyDevice.m_Fault;
                                }
                                infoData.SetTypeKey(i, t);

                                dgv.Rows[rowNumber].Cells[i].Value = true;
                            }
                            else
                            {
                                dgv.Rows[10 + j].Cells[i].Value = Convert.ToBoolean(Value);
                            }
                        }
                    }

                    for (int j = 0; j < 36; j++)
                    {
                        if (j < infoCountData[4])
                        {
                            dgv.Columns[j].Visible = true;
                        }
                        else
                        {
                            dgv.Columns[j].Visible = false;
                        }
                    }

                    for (int j = 0; j < 30; j++)
                    {
                        if (j < infoCountData[0])
                        {
                            dgv.Rows[12 + j].Visible = true;
                        }
                        else
                        {
                            dgv.Rows[12 + j].Visible = false;
                        }
                    }
                    
                    for (int j = 0; j < 30; j++)
                    {
                        dgv.Rows[j + 12].HeaderCell.Value = "ШС" + Convert.ToString(j + 1) + " " + infoData.GetTypeSHText(j);
                    } 


                    //конфигурация брелоков
                    dgv = ListDataGrid[6];
                    for (int i = 0; i < 30; i++)
                    {
                        dlg.Update();

                        string Section = "KeyTm" + i.ToString();
                        for (int j = 0; j < 8; j++)
                        {
                            n++;
                            sys.UpdateProgressBar(dlg.progressBar1, n);
                            sys.UpdateText(dlg.label1, "Чтение Ключи Touch Memory");

                            string Key = "TM" + j.ToString();
                            string Value = null;
                            string Default = null;

                            Value = ini.ReadString(Section, Key, Default);
                            if (!String.IsNullOrEmpty(Value))
                            {
                                PassportEdit passportEdit = dgv.EditingControl as PassportEdit;
                                if (passportEdit == null)
                                    passportEdit = new PassportEdit();

                                Passport psp = dgv.Rows[j].Cells[i].Value as Passport;
                                if (psp == null)
                                    psp = new Passport(Value);

                                passportEdit.SetupControls(psp);

                                psp.Number = passportEdit.GetUpdateText();
                                dgv.Rows[j].Cells[i].Value = psp;

                                dgv.UpdateCellValue(i, j);
                            }
                        }
                    }


                    for (int j = 0; j < 30; j++)
                    {
                        if (j < infoCountData[0])
                        {
                            dgv.Columns[j].Visible = true;
                        }
                        else
                        {
                            dgv.Columns[j].Visible = false;
                        }
                    }

                    //конфигурация Портов доступа
                    dgv = ListDataGrid[7];
                    for (int i = 0; i < 30; i++)
                    {
                        dlg.Update();

                        string Section = "KeyTmPortAccess" + i.ToString();
                        for (int j = 0; j < 38; j++)
                        {
                            n++;
                            sys.UpdateProgressBar(dlg.progressBar1, n);
                            sys.UpdateText(dlg.label1, "Чтение параметров Портов Доступа");
                            string Key = null;
                            if (j < 8)
                            {
                                Key = "PortAccess" + j.ToString();
                            }
                            else
                            {
                                Key = "SH" + (j - 8).ToString();
                            }

                            string Value = null;
                            string Default = null;
                            Value = ini.ReadString(Section, Key, Default);
                            if (j < 8)
                            {
                                if (!String.IsNullOrEmpty(Value))                                
                                {
                                    PassportEdit passportEdit = dgv.EditingControl as PassportEdit;
                                    if (passportEdit == null)
                                        passportEdit = new PassportEdit();

                                    Passport psp = dgv.Rows[j].Cells[i].Value as Passport;
                                    if (psp == null)
                                        psp = new Passport(Value);

                                    passportEdit.SetupControls(psp);
                                    psp.Number = passportEdit.GetUpdateText();
                                    dgv.Rows[j].Cells[i].Value = psp;
                                    dgv.UpdateCellValue(i, j);
                                }
                            }
                            else
                            {
                                dgv.Rows[j].Cells[i].Value = Convert.ToBoolean(Value);
                            }
                        }
                    }

                    for (int j = 0; j < 30; j++)
                    {
                        if (j < infoCountData[0])
                        {
                            dgv.Rows[8 + j].Visible = true;
                        }
                        else
                        {
                            dgv.Rows[8 + j].Visible = false;
                        }
                    }

                    for (int j = 1; j < 31; j++)
                    {
                        if (j - 1 < infoCountData[6])
                        {
                            dgv.Columns[j - 1].Visible = true;
                        }
                        else
                        {
                            dgv.Columns[j - 1].Visible = false;
                        }
                    }
                    for (int j = 0; j < 30; j++)
                    {
                        dgv.Rows[j + 8].HeaderCell.Value = "ШС" + Convert.ToString(j + 1) + " " + infoData.GetTypeSHText(j);
                    } 

                    //уровни сработки ШС Технологических
                    dgv = ListDataGrid[8];
                    for (int i = 0; i < 1; i++)
                    {
                        dlg.Update();

                        string Section = "LimitTehSH" + i.ToString();
                        for (int j = 0; j < 2; j++)
                        {
                            n++;
                            sys.UpdateProgressBar(dlg.progressBar1, n);
                            sys.UpdateText(dlg.label1, "Чтение Уровней сработки техн. ШС");
                            string Key = (j == 0) ? "MIN" : "MAX";
                            string Value = null;
                            string Default = null;
                            Value = ini.ReadString(Section, Key, Default);
                            if (String.IsNullOrEmpty(Value))
                            {
                                Value = "0";
                            }
                            dgv.Rows[0].Cells[j].Value = Value;
                            if (Convert.ToInt32(Value, 10) > 25000)
                            {
                                dgv.Rows[0].Cells[j].Value = 25000;
                            }
                        }
                    }


                    //конфигурация Клавиатур
                    dgv = ListDataGrid[9];
                    for (int i = 0; i < 5; i++)
                    {
                        dlg.Update();

                        string Section = "KeyBoard" + i.ToString();
                        for (int j = 0; j < 30; j++)
                        {
                            n++;
                            sys.UpdateProgressBar(dlg.progressBar1, n);
                            sys.UpdateText(dlg.label1, "Чтение Параметров Клавиатур");
                            string Key = "SH" + j.ToString();
                            string Value = null;
                            string Default = null;

                            Value = ini.ReadString(Section, Key, Default);

                            dgv.Rows[j].Cells[i].Value = Convert.ToBoolean(Value);
                        }
                    }


                    for (int j = 0; j < 30; j++)
                    {
                        if (j < infoCountData[0])
                        {
                            dgv.Rows[j].Visible = true;
                        }
                        else
                        {
                            dgv.Rows[j].Visible = false;
                        }
                    }

                    for (int j = 0; j < 31; j++)
                    {
                        if (j < infoCountData[5])
                        {
                            dgv.Columns[j].Visible = true;
                        }
                        else
                        {
                            dgv.Columns[j].Visible = false;
                        }
                    }


                    for (int j = 0; j < 30; j++)
                    {
                        dgv.Rows[j].HeaderCell.Value = "ШС" + Convert.ToString(j + 1) + " " + infoData.GetTypeSHText(j);
                    } 

                    sys.DialogForm(dlg, SystemInterfice.StatusDialog.Close, "", null, null, null);                
                }                
            }
            catch (Exception e)
            {
                CError.WriteErrorFile(e);
                MessageBox.Show(e.ToString());
            }
        }

        //******************************************************************
        //запись/чтение в файл INI
        //******************************************************************
              
        /// <summary>
        /// сохранение размера диалога
        /// </summary>
        /// <param name="form"></param>
        public void SaveSizeDialog(Form form)
        {
            string Key;
            string Section = "SizeDialog";

            Key = "Width";
            ini.WriteString(Section, Key, form.Width.ToString());
            Section = "SizeDialog";
            Key = "Height";
            ini.WriteString(Section, Key, form.Height.ToString());
        }

        /// <summary>
        /// запись положения сплитера 
        /// </summary>
        /// <param name="split"></param>
        public void SaveSizeSpliter(SplitContainer split)
        {
            string Key;
            string Section = "Spliter";

            Key = "Width";
            int Width = split.SplitterWidth;            
            ini.WriteString(Section,Key, split.SplitterDistance.ToString());
        }

        /// <summary>
        /// Сохранение версии
        /// </summary>
        /// <param name="str"></param>
        public void SaveIniFileVersion(string str)
        {
            string Key = "Number";
            string Section = "Version";
            ini.WriteString(Section, Key, str);
        }

        /// <summary>
        /// Сохранение имени программы
        /// </summary>
        /// <param name="str"></param>
        public void SaveIniFileNameProgramm(string str)
        {
            string Key = "Name";
            string Section = "Version";
            ini.WriteString(Section, Key, str);
        }

        /// <summary>
        /// Сохранение Hwnd окна
        /// </summary>
        /// <param name="str"></param>
        public void SaveIniFileHwndWindows(string str)
        {
            string Key = "Number";
            string Section = "Hwnd";
            ini.WriteString(Section, Key, str);
        }

        /// <summary>
        /// Сохранение имени продукта
        /// </summary>
        /// <param name="str"></param>
        public void SaveIniFileProductName(string str)
        {
            string Key = "Name";
            string Section = "Product";
            ini.WriteString(Section, Key, str);
        }

        /// <summary>
        /// Сохранение настроек
        /// </summary>
        /// <param name="str"></param>
        public void SaveIniFileTypeProgramm(string str)
        {
            string Key = "Type";
            string Section = "Application";        
            ini.WriteString(Section, Key, str);
        }


        /// <summary>
        /// Чтение размера диалога
        /// </summary>
        /// <param name="form"></param>
        public void ReadSizeDialog(Form form)
        {
           string Default = null;
            string Value = null;
            string Key;
            string Section = "SizeDialog";
            Key = "Width";
            Value = ini.ReadString(Section, Key, Default);
            if (!String.IsNullOrEmpty(Value))
            {
                form.Width = Convert.ToInt32(Value);
            }

            Section = "SizeDialog";
            Key = "Height";
            Value = ini.ReadString(Section, Key, Default);
            if (!String.IsNullOrEmpty(Value))
            {
                form.Height = Convert.ToInt32(Value);
            }
        }

        /// <summary>
        /// Чтение размера сплитера
        /// </summary>
        /// <param name="split"></param>
        public void ReadSizeSpliter(ref SplitContainer split)
        {
            string Default = null;
            string Value = null;

            try
            {
                string Key;
                string Section = "Spliter";
                Key = "Width";
                Value = ini.ReadString(Section, Key, Default);
                if (!String.IsNullOrEmpty(Value))
                {
                    split.SplitterDistance= Convert.ToInt32(Value);
                }


            }
            catch (Exception e)
            {
                CError.WriteErrorFile(e);
                MessageBox.Show(e.ToString());
            }
        }

        /// <summary>
        /// Чтение версии
        /// </summary>
        public void ReadIniFileVersion()
        {
            string Default = null;
            string Value = null;
            string Key = "Number";
            string Section = "Version";
            Value = ini.ReadString(Section, Key, Default);
            VersionFile.GetVersion(Value);
            CSettingProgramm.SetVersionProgramm(Value);
        }

        /// <summary>
        /// Чтение имени программы
        /// </summary>
        public void ReadIniFileNameProgramm()
        {
            string Default = null;
            string Value = null;
            string Key = "Name";
            string Section = "Version";
            Value = ini.ReadString(Section, Key, Default);
            CSettingProgramm.SetNameProgramm(Value);
        }

        /// <summary>
        /// Чтение Vwnd окна
        /// </summary>
        public void ReadIniFileHwndWindow()
        {
            string Default = null;
            string Value = null;
            string Key = "Number";
            string Section = "Hwnd";
            Value = ini.ReadString(Section, Key, Default);
            CSettingProgramm.SetHwndProgramm(Value);
        }

        /// <summary>
        /// Чтение имени продукта
        /// </summary>
        public void ReadIniFileProductName()
        {
            string Default = null;
            string Value = null;
            string Key = "Name";
            string Section = "Product";
            Value = ini.ReadString(Section, Key, Default);
            CSettingProgramm.SetProductName(Value);
        }



        /// <summary>
        /// Чтение настроек
        /// </summary>
        public void ReadIniFileTypeProgramm()
        {
            string Default = null;
            string Value = null;
            string Key = "Type";
            string Section = "Application";
            Value = ini.ReadString(Section, Key, Default);
            TypeDeviceGM t = TypeDeviceGM.Unidentified;
            if (Value == "GMApc")
            {
                t = TypeDeviceGM.GMApc;
            }
            else if (Value == "GMV2Grand")
            {
                t = TypeDeviceGM.GMV2Grand;
            }
            else if (Value == "GMV2Mag")
            {
                t = TypeDeviceGM.GMV2Mag;
            }
            else if (Value == "GMV2_PU")
            {
                t = TypeDeviceGM.GMV2_PU;
            }
            else if (Value == "GMV2_UpdateSoft")
            {
                t = TypeDeviceGM.GMV2_UpdateSoft;
            }
            else if (Value == "UpdateSoftProgramm")
            {
                t = TypeDeviceGM.UpdateSoftProgramm;
            }
            CSettingProgramm.SetTypeDeviceUpdate(t);
        }

        /// <summary>
        /// Чтение версии программы
        /// </summary>
        public void SetVersionProgram(string str)
        {
            VersionFile.GetVersionProgram(str);
        }

        private string m_strText;

        /// <summary>
        /// Чтение типа программы из файла
        /// </summary>
        public void ReadTypeProgram()
        {
            string Default = null;
            string Value = null;
            string Key = "Version";
            string Section = "Type";

            m_strText = String.Empty;

            Value = ini.ReadString(Section, Key, Default);
            if (String.IsNullOrEmpty(Value))
            {
                CSettingProgramm.SetTypeProgram(TypeProgramm.m_User);
            }
            else if (Value == "Reg")
            {
                m_strText = "Режим для Регулировки";
                CSettingProgramm.SetTypeProgram(TypeProgramm.m_Reg);
            }
            else if (Value == "Dev")
            {
                m_strText = "Режим Разработчика";
                CSettingProgramm.SetTypeProgram(TypeProgramm.m_Developer);                
            }
            else if (Value == "Debug")
            {
                m_strText = "Режим для Тестирования";
                CSettingProgramm.SetTypeProgram(TypeProgramm.m_Debug);  
            }

            GetSettingUser();
        }

        /// <summary>
        /// Получаем настройки
        /// </summary>
        private void GetSettingUser()
        {
            string Default = null;
            string Value = null;
            string Key;
            string Section = "Setting";
            Key = "DelayTime";
            Value = ini.ReadString(Section, Key, Default);
            if (!String.IsNullOrEmpty(Value))
            {
                CSettingProgramm.strDelayTime = Value;
            }

            Key = "SetDelayTime";
            Value = ini.ReadString(Section, Key, Default);
            if (!String.IsNullOrEmpty(Value))
            {
                if (Value == "false" || Value == "true")
                {
                    CSettingProgramm.bSetDelayTime = Convert.ToBoolean(Value);
                }
            }

            Key = "ShowAllPort";
            Value = ini.ReadString(Section, Key, Default);
            if (!String.IsNullOrEmpty(Value))
            {
                if (Value == "false" || Value == "true")
                {
                    CSettingProgramm.bShowAllPort = Convert.ToBoolean(Value);
                }
            }

            Key = "ShowListAdapter";
            Value = ini.ReadString(Section, Key, Default);
            if (!String.IsNullOrEmpty(Value))
            {
                if (Value == "false" || Value == "true")
                {
                    CSettingProgramm.bShowListAdapter = Convert.ToBoolean(Value);
                }
            }

            Key = "GetFileUpdate";
            Value = ini.ReadString(Section, Key, Default);
            if (!String.IsNullOrEmpty(Value))
            {
                CSettingProgramm.SetPathUpdate(Value);                
            }

        }

        /// <summary>
        /// чтение настроек пунктов меню SMS
        /// </summary>
        /// <returns></returns>
        public VisibleMenuSMS GetTypeProgramSMS()
        {
            string Default = null;
            string Value = null;
            string Key;
            string Section = "SMS";                       
            Key ="MenuForProgram";
            Value = ini.ReadString(Section, Key, Default);    
            VisibleMenuSMS SMS;
            SMS.bMenuForProgram = false;
            if (!String.IsNullOrEmpty(Value))
            {
                SMS.bMenuForProgram = Convert.ToBoolean(Value);                
            }
            
            Key = "CodeMessage";
            Value = ini.ReadString(Section, Key, Default);
            SMS.bCodeMessage = false;
            if (!String.IsNullOrEmpty(Value))
            {
                SMS.bCodeMessage = Convert.ToBoolean(Value);
            }

            Key = "ResetDefault";
            Value = ini.ReadString(Section, Key, Default);
            SMS.bResetDefault = false;
            if (!String.IsNullOrEmpty(Value))
            {
                SMS.bResetDefault = Convert.ToBoolean(Value);
            }

            Key = "Help";
            Value = ini.ReadString(Section, Key, Default);
            SMS.bHelp = false;
            if (!String.IsNullOrEmpty(Value))
            {
                SMS.bHelp = Convert.ToBoolean(Value);
            }

            return SMS;
        }

        /// <summary>
        /// чтение настроек пунктов menu LOG
        /// </summary>
        /// <returns></returns>
        public VisibleMenuLog GetTypeProgramLog()
        {
            string Default = null;
            string Value = null;
            string Key;
            string Section = "LOG";
            Key = "ReadingLog";
            Value = ini.ReadString(Section, Key, Default);
            VisibleMenuLog LOG;
            LOG.bReadingLog = true;
            if (!String.IsNullOrEmpty(Value))
            {
                LOG.bReadingLog = Convert.ToBoolean(Value);
            }

            Key = "Fund";
            Value = ini.ReadString(Section, Key, Default);
            LOG.bFund = false;
            if (!String.IsNullOrEmpty(Value))
            {
                LOG.bFund = Convert.ToBoolean(Value);
            }

            Key = "Export";
            Value = ini.ReadString(Section, Key, Default);
            LOG.bExport = false;
            if (!String.IsNullOrEmpty(Value))
            {
                LOG.bExport = Convert.ToBoolean(Value);
            }

            Key = "Help";
            Value = ini.ReadString(Section, Key, Default);
            LOG.bHelp = false;
            if (!String.IsNullOrEmpty(Value))
            {
                LOG.bHelp = Convert.ToBoolean(Value);
            }

            return LOG;
        }

        /// <summary>
        /// чтение настроек пунктов menu Пробрамирование
        /// </summary>
        /// <returns></returns>
        public VisibleMenuProg GetTypeProgramProg()
        {
            string Default = null;
            string Value = null;
            string Key;
            string Section = "PROG";
            Key = "Help";
            Value = ini.ReadString(Section, Key, Default);
            VisibleMenuProg Pro;
            Pro.bHelp = false;
            if (!String.IsNullOrEmpty(Value))
            {
                Pro.bHelp = Convert.ToBoolean(Value);
            }

            Key = "Time";
            Value = ini.ReadString(Section, Key, Default);
            Pro.bSetTime = false;
            if (!String.IsNullOrEmpty(Value))
            {
                Pro.bSetTime = Convert.ToBoolean(Value);
            }

            return Pro;
        }

        /// <summary>
        /// Получить тип программы
        /// </summary>
        /// <returns></returns>
        public TypeProgramm GetTypeProgram()
        {
            return CSettingProgramm.GetTypeProgram();            
        }

        /// <summary>
        /// Получить текст режима работы программы
        /// </summary>
        /// <returns></returns>
        public string GetTextProgram()
        {
            return m_strText;
        }

        /// <summary>
        /// Получаем путь к файлу Ini
        /// </summary>
        /// <param name="Path"></param>
        public void PathIniFile(string Path)
        {
            ini.SetPathCIniFiles(Path);
        }
        //запись и чтение
    }
}
