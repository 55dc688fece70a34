using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.IO.Ports;

namespace BaseV3
{
    class Data
    {
        InfoDevice DeviceInfo;
        DescriptionTypDevice DescriptionDevice;//Инфо объект
        TypeShDevice[] byArrayTypeSh;
        TypeRelayDevice[] byArrayTypeRelay;
        TypeKeyDevice[] byArrayTypeKey;
        TypeBreakBeep[] byArrayTypeBeepy;
        TypeDeviceInputLineGMV2[] byArrayTypeDeviceInputLine;
        List<int> infoCountDataSave;
        List<string> Time;
        bool[] AccessGroupTm;
        string[,] ArrayKeyTm;
        string[,] ArrayPortKeyTm;
        string[,] ArrayKeyTmIndex;
        string[,] ArrayPortKeyTmIndex;
        string[] ArrayRepitionKeyTm;
        string[] ArrayPortRepitionKeyTm;
        bool bNotWrite;

        //конструктор
        public Data()
        {
            DescriptionDevice = new DescriptionTypDevice();
            byArrayTypeSh = new TypeShDevice[30];
            byArrayTypeRelay = new TypeRelayDevice[35];
            byArrayTypeKey = new TypeKeyDevice[36];
            byArrayTypeBeepy = new TypeBreakBeep[30];
            byArrayTypeDeviceInputLine = new TypeDeviceInputLineGMV2[32];
            ArrayKeyTm = new string[8,30];
            ArrayPortKeyTm = new string[8,32];
            ArrayKeyTmIndex = new string[8, 30];
            ArrayPortKeyTmIndex = new string[8, 32];
            ArrayRepitionKeyTm = new string[240];
            ArrayPortRepitionKeyTm = new string[256];
            AccessGroupTm = new bool[4];
            infoCountDataSave = new List<int>();
            infoCountDataSave.Clear();
            Time = new List<string>();
        }

        //Работа с входными данными
        public void DATA(Byte[] byArray, TypeDeviceGM Typ, List<DataGridView> ListDataGrid, List<int> infoCountData)
        {
            try
            {
                if (byArray[04] != 0x00)
                {
                    if (Typ == TypeDeviceGM.GMV2_UpdateSoft)
                    {
                        switch (byArray[05])
                        {
                            case 0x81://Прочитать состояние устройства
                                break;
                            case 0xa0:
                                break;
                            case 0xfa:
                                break;
                            case 0xfb:
                                break;
                            case 0x9f://Запросить общую информацию об устройстве
                                DeviceInfo.nTypyDevice = byArray[06];//Тип устройства
                                DeviceInfo.nCounterSh = byArray[07];//Количество шлейфов
                                DeviceInfo.nNumberRevisionProgramSoft = byArray[08];
                                DeviceInfo.nNumberProgramSoft = byArray[09];
                                DeviceInfo.nNumberRevisionDevice = byArray[10];
                                DeviceInfo.nNumberRevisionHardware = byArray[11];
                                InfoAboutDevice.SetInfoDevice(DeviceInfo);
                                if (State.bGetInfoSystem)
                                {
                                    State.bUpdateInfoOnForm = true;
                                }
                                State.bGetInfoSystem = false;
                                break;
                            case 0x82:
                                if (!State.bAesSetLoad)
                                    break;
                                State.nIndexData++;
                                State.bAesSet = true;
                                break;                       
                        }
                    }
                    if (Typ == TypeDeviceGM.GMV2Grand)
                    {
                        switch (byArray[05])
                        {                         
                            //Этот блок отвечает за чтение ключей Томас!!
                            case 0x81://Прочитать состояние ключа ТМ Грнад Мгистр - Ключ Несоответствет или ошибка!!
                                if (!State.bGetKeyFromDevice)
                                {
                                    State.bMessageError = true;
                                    State.bReadLog = true;//Сказать что надо записывать события в log
                                    string strSaveForm = State.lShowRecord.ToString();
                                    CError.WriteDebugeProtocolFile(strSaveForm + " Error ");
                                }
                                break;
                            case 0x86://Прочитать информацию о событии
                                String strEvenConvert;
                                String str;
                                String strString;
                                String SoftwareVersionL;
                                bNotWrite = false;
                                if (State.lAdrressRecord == 0 && State.lShowRecord == 0)
                                {
                                    Time.Clear();
                                }                           
                                if (byArray.Length < 16)
                                {
                                    State.bReadLog = true;
                                    break;
                                }
                                //Формирование текущего момента сохраненной версии
                                SoftwareVersionL = byArray[07].ToString() + byArray[08].ToString() + byArray[10].ToString() + byArray[11].ToString() + byArray[12].ToString() + byArray[13].ToString();
                                if (Time.Contains(SoftwareVersionL) == false)
                                {
                                    Time.Add(SoftwareVersionL);
                                }
                                else
                                {
                                    bNotWrite = true;
                                }

                                if (State.bTransledLog == true)
                                {
                                    State.bReadLog = true;
                                }
                         
                                if (bNotWrite == false)
                                {                            
                                    //Отоброжение в таблице
                                    AddRow(ListDataGrid[10], byArray, State.bReadLog);//Add Event in Data Graid View
                                    if (DescriptionDevice.NameStateApc[(int)byArray[7]] == "ЧАСЫ")
                                        State.bSetTimeDevice = false;
                                }
                                //Загрузка событий в ПК
                                if (State.bReadLog == true)
                                {                        
                                    if (State.lAdrressRecord == 0 && State.lShowRecord == 0)
                                    {
                                        State.lAdrressRecord = HiLowToNumber(byArray, TypString.eChoseTime);
                                    }
                                    State.lAdrressRecord = State.lAdrressRecord - (long)1;

                                    if (State.lAdrressRecord == 0 || State.lAdrressRecord < 0)
                                        State.lAdrressRecord = 1023;

                                    State.lShowRecord = State.lShowRecord + (long)1;
                                    strEvenConvert = State.lShowRecord.ToString();
                                    CError.WriteDebugeProtocolFile(strEvenConvert);
                                }
                                break;
                            case 0x9f://Запросить общую информацию об устройстве
                                DeviceInfo.nTypyDevice = byArray[06];//Тип устройства
                                DeviceInfo.nCounterSh = byArray[07];//Количество шлейфов
                                DeviceInfo.nNumberRevisionProgramSoft = byArray[08];
                                DeviceInfo.nNumberProgramSoft = byArray[09];
                                DeviceInfo.nNumberRevisionDevice = byArray[10];
                                DeviceInfo.nNumberRevisionHardware = byArray[11];
                                InfoAboutDevice.SetInfoDevice(DeviceInfo);
                                infoCountData[0] = DeviceInfo.nCounterSh;//Количество спаренных шлейфов
                                str = null;
                                if (byArray[06] == 0x00)
                                {
                                    SetRows(ListDataGrid[2], NumberDataGride.eChoseTypeSh, InfoAboutDevice.GetCountSH());
                                    SetRows(ListDataGrid[3], NumberDataGride.eChoseGroup, InfoAboutDevice.GetCountSH());
                                    SetRows(ListDataGrid[4], NumberDataGride.eChoseRelay, InfoAboutDevice.GetCountSH());
                                    SetRows(ListDataGrid[5], NumberDataGride.eChoseKey, InfoAboutDevice.GetCountSH());
                                    SetRows(ListDataGrid[7], NumberDataGride.eChosePortAccess, InfoAboutDevice.GetCountSH());
                                    SetRows(ListDataGrid[9], NumberDataGride.eChoseKeyBoard, InfoAboutDevice.GetCountSH());
                                    str = "    Тип: «Гранд МАГИСТР(версия 2)» Шлейфов: " + InfoAboutDevice.GetCountSH().ToString();  
                                }
                                SetTextToolStripStatus(Hwnd.m_StatusStrip, str, TypeDeviceGM.GMV2Grand);
                                State.bGetInfoSystem = false;
                                if (CSettingProgramm.GetTypeProgram() != TypeProgramm.m_Reg)
                                {
                                    State.bLoadConfig = true;
                                    State.nNumberSh = 40;
                                }
                                break;
                            case 0x8d://Содержимое ШС
                                if (State.nNumberSh != byArray[06])
                                    break;
                                if (State.bLoadConfig)
                                {
                                    if (byArray.Length < 20)
                                        break;
                                    if (byArray[06] == 0x00)
                                        SetTactisInDataGrid(byArray, ListDataGrid[2], ListDataGrid);
                                    else if (byArray[06] == 0x01)
                                        SetTactisInDataGrid(byArray, ListDataGrid[2], ListDataGrid);
                                    else if (byArray[06] == 0x02)
                                        SetTactisInDataGrid(byArray, ListDataGrid[2], ListDataGrid);
                                    else if (byArray[06] == 0x03)
                                        SetTactisInDataGrid(byArray, ListDataGrid[2], ListDataGrid);
                                    else if (byArray[06] == 0x04)
                                        SetTactisInDataGrid(byArray, ListDataGrid[2], ListDataGrid);
                                    else if (byArray[06] == 0x05)
                                        SetTactisInDataGrid(byArray, ListDataGrid[2], ListDataGrid);
                                    else if (byArray[06] == 0x06)
                                        SetTactisInDataGrid(byArray, ListDataGrid[2], ListDataGrid);
                                    else if (byArray[06] == 0x07)
                                        SetTactisInDataGrid(byArray, ListDataGrid[2], ListDataGrid);
                                    else if (byArray[06] == 0x08)
                                        SetTactisInDataGrid(byArray, ListDataGrid[2], ListDataGrid);
                                    else if (byArray[06] == 0x09)
                                        SetTactisInDataGrid(byArray, ListDataGrid[2], ListDataGrid);
                                    else if (byArray[06] == 0x0a)
                                        SetTactisInDataGrid(byArray, ListDataGrid[2], ListDataGrid);
                                    else if (byArray[06] == 0x0b)
                                        SetTactisInDataGrid(byArray, ListDataGrid[2], ListDataGrid);
                                    else if (byArray[06] == 0x0c)
                                        SetTactisInDataGrid(byArray, ListDataGrid[2], ListDataGrid);
                                    else if (byArray[06] == 0x0d)
                                        SetTactisInDataGrid(byArray, ListDataGrid[2], ListDataGrid);
                                    else if (byArray[06] == 0x0e)
                                        SetTactisInDataGrid(byArray, ListDataGrid[2], ListDataGrid);
                                    else if (byArray[06] == 0x0f)
                                        SetTactisInDataGrid(byArray, ListDataGrid[2], ListDataGrid);
                                    else if (byArray[06] == 0x10)
                                        SetTactisInDataGrid(byArray, ListDataGrid[2], ListDataGrid);
                                    else if (byArray[06] == 0x11)
                                        SetTactisInDataGrid(byArray, ListDataGrid[2], ListDataGrid);
                                    else if (byArray[06] == 0x12)
                                        SetTactisInDataGrid(byArray, ListDataGrid[2], ListDataGrid);
                                    else if (byArray[06] == 0x13)
                                        SetTactisInDataGrid(byArray, ListDataGrid[2], ListDataGrid);
                                    else if (byArray[06] == 0x14)
                                        SetTactisInDataGrid(byArray, ListDataGrid[2], ListDataGrid);
                                    else if (byArray[06] == 0x15)
                                        SetTactisInDataGrid(byArray, ListDataGrid[2], ListDataGrid);
                                    else if (byArray[06] == 0x16)
                                        SetTactisInDataGrid(byArray, ListDataGrid[2], ListDataGrid);
                                    else if (byArray[06] == 0x17)
                                        SetTactisInDataGrid(byArray, ListDataGrid[2], ListDataGrid);
                                    else if (byArray[06] == 0x18)
                                        SetTactisInDataGrid(byArray, ListDataGrid[2], ListDataGrid);
                                    else if (byArray[06] == 0x19)
                                        SetTactisInDataGrid(byArray, ListDataGrid[2], ListDataGrid);
                                    else if (byArray[06] == 0x1a)
                                        SetTactisInDataGrid(byArray, ListDataGrid[2], ListDataGrid);
                                    else if (byArray[06] == 0x1b)
                                        SetTactisInDataGrid(byArray, ListDataGrid[2], ListDataGrid);
                                    else if (byArray[06] == 0x1c)
                                        SetTactisInDataGrid(byArray, ListDataGrid[2], ListDataGrid);
                                    else if (byArray[06] == 0x1d)
                                        SetTactisInDataGrid(byArray, ListDataGrid[2], ListDataGrid);
                                    else if (byArray[06] == 0x20)
                                        SetGroupSHInDataGrid(byArray, ListDataGrid);
                                    else if (byArray[06] == 0x21)
                                        SetGroupSHInDataGrid(byArray, ListDataGrid);
                                    else if (byArray[06] == 0x22)
                                        SetGroupSHInDataGrid(byArray, ListDataGrid);
                                    else if (byArray[06] == 0x23)
                                        SetGroupSHInDataGrid(byArray, ListDataGrid);
                                    else if (byArray[06] == 0x28)//БИ, ТМ, релейные блоки, клавиатура, порт
                                    {
                                        infoCountData[0] = (int)byArray[07];
                                        infoCountData[2] = (int)byArray[11];
                                        infoCountData[3] = (int)byArray[12];
                                        infoCountData[1] = (infoCountData[2] == 0 ? 3 : infoCountData[2]) + infoCountData[3];
                                        infoCountData[4] = 4 + ((byArray[10] <= 32) ? byArray[10] : 0);
                                        State.nNumberSh = 0;
                                        infoCountDataSave = infoCountData;
                                        DataGridView ExchangeDataTm = ListDataGrid[0];//Из конфигурации !
                                        ExchangeDataTm.Rows[0].Cells[0].Value = infoCountData[0].ToString();
                                        ExchangeDataTm.Rows[0].Cells[1].Value = ((infoCountData[2] - 3) / 4).ToString();
                                        break;
                                    }
                                    else if (byArray[06] == 0x29)//Уровни доступа
                                    {
                                        DataGridView DataForTmAccessList = ListDataGrid[8];
                                        DataForTmAccessList.Rows[0].Cells[byArray[06] - 0x29].Value = (byArray[07] * 100);
                                        DataForTmAccessList.Rows[0].Cells[byArray[06] - 0x28].Value = (byArray[08] * 100);
                                  
                                    }

                                    else if (byArray[06] == 0x2a)
                                        SetTactisKeyInDataGrid(byArray, ListDataGrid[5]);
                                    else if (byArray[06] == 0x2b)
                                        SetTactisKeyInDataGrid(byArray, ListDataGrid[5]);
                                    else if (byArray[06] == 0x2c)
                                        SetTactisKeyInDataGrid(byArray, ListDataGrid[5]);
                                    else if (byArray[06] == 0x2d)
                                        SetTactisKeyInDataGrid(byArray, ListDataGrid[5]);
                                    else if (byArray[06] == 0x2e)
                                        SetTactisKeyInDataGrid(byArray, ListDataGrid[5]);
                                    else if (byArray[06] == 0x2f)
                                        SetTactisKeyInDataGrid(byArray, ListDataGrid[5]);
                                    else if (byArray[06] == 0x30)
                                        SetTactisKeyInDataGrid(byArray, ListDataGrid[5]);
                                    else if (byArray[06] == 0x31)
                                        SetTactisKeyInDataGrid(byArray, ListDataGrid[5]);
                                    else if (byArray[06] == 0x32)
                                        SetTactisKeyInDataGrid(byArray, ListDataGrid[5]);
                                    else if (byArray[06] == 0x33)
                                        SetTactisKeyInDataGrid(byArray, ListDataGrid[5]);
                                    else if (byArray[06] == 0x34)
                                        SetTactisKeyInDataGrid(byArray, ListDataGrid[5]);
                                    else if (byArray[06] == 0x35)
                                        SetTactisKeyInDataGrid(byArray, ListDataGrid[5]);
                                    else if (byArray[06] == 0x36)
                                        SetTactisKeyInDataGrid(byArray, ListDataGrid[5]);
                                    else if (byArray[06] == 0x37)
                                        SetTactisKeyInDataGrid(byArray, ListDataGrid[5]);
                                    else if (byArray[06] == 0x38)
                                        SetTactisKeyInDataGrid(byArray, ListDataGrid[5]);
                                    else if (byArray[06] == 0x39)
                                        SetTactisKeyInDataGrid(byArray, ListDataGrid[5]);
                                    else if (byArray[06] == 0x3a)
                                        SetTactisKeyInDataGrid(byArray, ListDataGrid[5]);
                                    else if (byArray[06] == 0x3b)
                                        SetTactisKeyInDataGrid(byArray, ListDataGrid[5]);
                                    else if (byArray[06] == 0x3c)
                                        SetTactisKeyInDataGrid(byArray, ListDataGrid[5]);
                                    else if (byArray[06] == 0x3d)
                                        SetTactisKeyInDataGrid(byArray, ListDataGrid[5]);
                                    else if (byArray[06] == 0x3e)
                                        SetTactisKeyInDataGrid(byArray, ListDataGrid[5]);
                                    else if (byArray[06] == 0x3f)
                                        SetTactisKeyInDataGrid(byArray, ListDataGrid[5]);
                                    else if (byArray[06] == 0x40)
                                        SetTactisKeyInDataGrid(byArray, ListDataGrid[5]);
                                    else if (byArray[06] == 0x41)
                                        SetTactisKeyInDataGrid(byArray, ListDataGrid[5]);
                                    else if (byArray[06] == 0x42)
                                        SetTactisKeyInDataGrid(byArray, ListDataGrid[5]);
                                    else if (byArray[06] == 0x43)
                                        SetTactisKeyInDataGrid(byArray, ListDataGrid[5]);
                                    else if (byArray[06] == 0x44)
                                        SetTactisKeyInDataGrid(byArray, ListDataGrid[5]);
                                    else if (byArray[06] == 0x45)
                                        SetTactisKeyInDataGrid(byArray, ListDataGrid[5]);
                                    else if (byArray[06] == 0x46)
                                        SetTactisKeyInDataGrid(byArray, ListDataGrid[5]);
                                    else if (byArray[06] == 0x47)
                                        SetTactisKeyInDataGrid(byArray, ListDataGrid[5]);
                                    else if (byArray[06] == 0x48)
                                        SetTactisKeyInDataGrid(byArray, ListDataGrid[5]);
                                    else if (byArray[06] == 0x49)
                                        SetTactisKeyInDataGrid(byArray, ListDataGrid[5]);
                                    else if (byArray[06] == 0x4a)
                                        SetTactisKeyInDataGrid(byArray, ListDataGrid[5]);
                                    else if (byArray[06] == 0x4b)
                                        SetTactisKeyInDataGrid(byArray, ListDataGrid[5]);
                                    else if (byArray[06] == 0x4c)
                                        SetTactisKeyInDataGrid(byArray, ListDataGrid[5]);
                                    else if (byArray[06] == 0x4d)
                                        SetTactisKeyInDataGrid(byArray, ListDataGrid[5]);
                                    else if (byArray[06] == 0x4e)
                                        SetTactisRelayInDataGrid(byArray, ListDataGrid[4]);
                                    else if (byArray[06] == 0x4f)
                                        SetTactisRelayInDataGrid(byArray, ListDataGrid[4]);
                                    else if (byArray[06] == 0x50)
                                        SetTactisRelayInDataGrid(byArray, ListDataGrid[4]);
                                    else if (byArray[06] == 0x51)
                                        SetTactisRelayInDataGrid(byArray, ListDataGrid[4]);
                                    else if (byArray[06] == 0x52)
                                        SetTactisRelayInDataGrid(byArray, ListDataGrid[4]);
                                    else if (byArray[06] == 0x53)
                                        SetTactisRelayInDataGrid(byArray, ListDataGrid[4]);
                                    else if (byArray[06] == 0x54)
                                        SetTactisRelayInDataGrid(byArray, ListDataGrid[4]);
                                    else if (byArray[06] == 0x55)
                                        SetTactisRelayInDataGrid(byArray, ListDataGrid[4]);
                                    else if (byArray[06] == 0x56)
                                        SetTactisRelayInDataGrid(byArray, ListDataGrid[4]);
                                    else if (byArray[06] == 0x57)
                                        SetTactisRelayInDataGrid(byArray, ListDataGrid[4]);
                                    else if (byArray[06] == 0x58)
                                        SetTactisRelayInDataGrid(byArray, ListDataGrid[4]);
                                    else if (byArray[06] == 0x59)
                                        SetTactisRelayInDataGrid(byArray, ListDataGrid[4]);
                                    else if (byArray[06] == 0x5a)
                                        SetTactisRelayInDataGrid(byArray, ListDataGrid[4]);
                                    else if (byArray[06] == 0x5b)
                                        SetTactisRelayInDataGrid(byArray, ListDataGrid[4]);
                                    else if (byArray[06] == 0x5c)
                                        SetTactisRelayInDataGrid(byArray, ListDataGrid[4]);
                                    else if (byArray[06] == 0x5d)
                                        SetTactisRelayInDataGrid(byArray, ListDataGrid[4]);
                                    else if (byArray[06] == 0x5e)
                                        SetTactisRelayInDataGrid(byArray, ListDataGrid[4]);
                                    else if (byArray[06] == 0x5f)
                                        SetTactisRelayInDataGrid(byArray, ListDataGrid[4]);
                                    else if (byArray[06] == 0x60)
                                        SetTactisRelayInDataGrid(byArray, ListDataGrid[4]);
                                    else if (byArray[06] == 0x61)
                                        SetTactisRelayInDataGrid(byArray, ListDataGrid[4]);
                                    else if (byArray[06] == 0x62)
                                        SetTactisRelayInDataGrid(byArray, ListDataGrid[4]);
                                    else if (byArray[06] == 0x63)
                                        SetTactisRelayInDataGrid(byArray, ListDataGrid[4]);
                                    else if (byArray[06] == 0x64)
                                        SetTactisRelayInDataGrid(byArray, ListDataGrid[4]);
                                    else if (byArray[06] == 0x65)
                                        SetTactisRelayInDataGrid(byArray, ListDataGrid[4]);
                                    else if (byArray[06] == 0x66)
                                        SetTactisRelayInDataGrid(byArray, ListDataGrid[4]);
                                    else if (byArray[06] == 0x67)
                                        SetTactisRelayInDataGrid(byArray, ListDataGrid[4]);
                                    else if (byArray[06] == 0x68)
                                        SetTactisRelayInDataGrid(byArray, ListDataGrid[4]);
                                    else if (byArray[06] == 0x69)
                                        SetTactisRelayInDataGrid(byArray, ListDataGrid[4]);
                                    else if (byArray[06] == 0x6a)
                                        SetTactisRelayInDataGrid(byArray, ListDataGrid[4]);
                                    else if (byArray[06] == 0x6b)
                                        SetTactisRelayInDataGrid(byArray, ListDataGrid[4]);
                                    else if (byArray[06] == 0x6c)
                                        SetTactisRelayInDataGrid(byArray, ListDataGrid[4]);
                                    else if (byArray[06] == 0x6d)
                                        SetTactisRelayInDataGrid(byArray, ListDataGrid[4]);
                                    else if (byArray[06] == 0x6e)
                                        SetTactisRelayInDataGrid(byArray, ListDataGrid[4]);
                                    else if (byArray[06] == 0x6f)
                                        SetTactisRelayInDataGrid(byArray, ListDataGrid[4]);
                                    else if (byArray[06] == 0x70)
                                        SetTactisRelayInDataGrid(byArray, ListDataGrid[4]);
                                    else if (byArray[06] == 0x7F)//Блок группы для ШС 1-33
                                    {
                                        ListDataGrid[0].Rows[0].Cells[2].Value = byArray[07] != 0xFF ? byArray[07] : 0;
                                    }

                                    else if (byArray[06] == 0x81)
                                        SetSystemInDataGrid(byArray, ListDataGrid);
                                    else if (byArray[06] == 0x82)
                                        SetSystemInDataGrid(byArray, ListDataGrid);
                                    else if (byArray[06] == 0x83)
                                        SetSystemInDataGrid(byArray, ListDataGrid);
                                    else if (byArray[06] == 0x84)
                                        SetSystemInDataGrid(byArray, ListDataGrid);
                                    else if (byArray[06] == 0x85)
                                        SetSystemInDataGrid(byArray, ListDataGrid);
                                    else if (byArray[06] == 0x86)
                                        SetSystemInDataGrid(byArray, ListDataGrid);
                                    else if (byArray[06] == 0x87)
                                        SetSystemInDataGrid(byArray, ListDataGrid);
                                    else if (byArray[06] == 0x88)
                                        SetSystemInDataGrid(byArray, ListDataGrid);
                                    else if (byArray[06] == 0x89)
                                        SetSystemInDataGrid(byArray, ListDataGrid);
                                    else if (byArray[06] == 0x8a)
                                        SetSystemInDataGrid(byArray, ListDataGrid);
                                    else if (byArray[06] == 0x8b)
                                        SetSystemInDataGrid(byArray, ListDataGrid);
                                    else if (byArray[06] == 0x8c)
                                        SetSystemInDataGrid(byArray, ListDataGrid);
                                    else if (byArray[06] == 0x8d)
                                        SetSystemInDataGrid(byArray, ListDataGrid);
                                    else if (byArray[06] == 0x8e)
                                        SetSystemInDataGrid(byArray, ListDataGrid);
                                    else if (byArray[06] == 0x8f)
                                        SetSystemInDataGrid(byArray, ListDataGrid);
                                    else if (byArray[06] == 0x90)
                                        SetSystemInDataGrid(byArray, ListDataGrid);
                                    else if (byArray[06] == 0x91)
                                        SetSystemInDataGrid(byArray, ListDataGrid);
                                    else if (byArray[06] == 0x92)
                                        SetSystemInDataGrid(byArray, ListDataGrid);
                                    else if (byArray[06] == 0x93)
                                        SetSystemInDataGrid(byArray, ListDataGrid);
                                    else if (byArray[06] == 0x94)
                                        SetSystemInDataGrid(byArray, ListDataGrid);
                                    else if (byArray[06] == 0x95)
                                        SetSystemInDataGrid(byArray, ListDataGrid);
                                    else if (byArray[06] == 0x96)
                                        SetSystemInDataGrid(byArray, ListDataGrid);
                                    else if (byArray[06] == 0x97)
                                        SetSystemInDataGrid(byArray, ListDataGrid);
                                    else if (byArray[06] == 0x98)
                                        SetSystemInDataGrid(byArray, ListDataGrid);
                                    else if (byArray[06] == 0x99)
                                        SetSystemInDataGrid(byArray, ListDataGrid);
                                    else if (byArray[06] == 0x9a)
                                        SetSystemInDataGrid(byArray, ListDataGrid);
                                    else if (byArray[06] == 0x9b)
                                        SetSystemInDataGrid(byArray, ListDataGrid);
                                    else if (byArray[06] == 0x9c)
                                        SetSystemInDataGrid(byArray, ListDataGrid);
                                    else if (byArray[06] == 0x9d)
                                        SetSystemInDataGrid(byArray, ListDataGrid);
                                    else if (byArray[06] == 0x9e)
                                        SetSystemInDataGrid(byArray, ListDataGrid);
                                    else if (byArray[06] == 0x9f)
                                        SetSystemInDataGrid(byArray, ListDataGrid);

                                    State.nNumberSh++;

                                    if (State.nNumberSh == 30)
                                        State.nNumberSh = 32;
                                    else if (State.nNumberSh == 36)
                                        State.nNumberSh = 41;
                                    else if (State.nNumberSh == 113)
                                        State.nNumberSh = 127;
                                    else if (State.nNumberSh == 128)
                                        State.nNumberSh = 129;
                                    State.lShowRecord++;//Инкриментация количества переданных данных из устройства в программу
                                    break;
                                }

                                if (State.bSaveConfig || State.bSaveConfigReg)
                                {
                                    State.nNumberSh++;//Номер шлейфа

                                    if (State.nNumberSh == 30)
                                        State.nNumberSh = 32;
                                    else if (State.nNumberSh == 36)
                                        State.nNumberSh = 40;
                                    else if (State.nNumberSh == 113)
                                        State.nNumberSh = 127;
                                    else if (State.nNumberSh == 128)
                                        State.nNumberSh = 129;
                                    State.lShowRecord++;//Инкриментация количества переданных данных из устройства в программу
                                }
                                break;

                            case 0x90:
                                break;
                            case 0x9b:
                                break;
                            case 0x9d:
                                break;
                            case 0x9e:
                                break;

                            case 0x9c://Доступ к Томасу
                               
                                if (State.offsetForSaveKey + State.nNumberSh == byArray[06] && State.nNumberImemTM == byArray[07])
                                {
                                    str = null;
                                    var nZero = 0;
                                    for (var q = 6; q > 0; q--)
                                    {
                                        strString = Convert.ToString(byArray[8 + q], 16).ToUpper();

                                        if (strString == "0")
                                            nZero++;
                                        if (strString.Length < 2)
                                            strString = "0" + strString;
                                        str = str + strString;
                                    }

                                    
                                    //Если ключ найден 
                                    if (nZero != 6)
                                    {
                                        if (CSettingProgramm.GetTypeProgram() == TypeProgramm.m_Developer)
                                            CError.WriteProtocolFile(" Чтение ключа ТМ " + str + " ШС" + byArray[06].ToString() + " ТМ" + byArray[07].ToString());
                                        if (State.offsetForSaveKey == 0x00 && State.nNumberSh < 30)
                                        {
                                            var ce4 = ListDataGrid[6].EditingControl as PassportEditControl.PassportEdit;
                                            if (ce4 == null)
                                                ce4 = new PassportEditControl.PassportEdit();
                                            var cell4 = ListDataGrid[6].Rows[(int)byArray[7] - 1].Cells[(int)byArray[6] - 1].Value as PassportEditControl.Passport;
                                            if (cell4 == null)
                                                cell4 = new PassportEditControl.Passport(str);
                                            else
                                                cell4.Number = str;
                                            ce4.SetupControls(cell4);
                                            cell4.Number = ce4.GetUpdateText();
                                            ArrayKeyTm[byArray[7] - 1, byArray[6] - 1] = cell4.Number;
                                            ListDataGrid[6].Rows[(int)byArray[7] - 1].Cells[(int)byArray[6] - 1].Value = cell4;
                                            ListDataGrid[6].UpdateCellValue((int)byArray[6] - 1, (int)byArray[7] - 1);
                                        }
                                        else if (State.offsetForSaveKey == 0x21 && State.nNumberSh > 0 && State.nNumberSh < 31)
                                        {
                                            var cell = ListDataGrid[7].EditingControl as PassportEditControl.PassportEdit;
                                            if (cell == null)
                                                cell = new PassportEditControl.PassportEdit();
                                            var strDataFromPassport = ListDataGrid[7].Rows[(int)byArray[7] - 1].Cells[(int)byArray[6] - State.offsetForSaveKey - 1].Value as PassportEditControl.Passport;
                                            if (strDataFromPassport == null)
                                                strDataFromPassport = new PassportEditControl.Passport(str);
                                            else
                                                strDataFromPassport.Number = str;
                                            cell.SetupControls(strDataFromPassport);
                                            strDataFromPassport.Number = cell.GetUpdateText();
                                            ArrayPortKeyTm[byArray[7] - 1, byArray[6] - State.offsetForSaveKey - 1] = strDataFromPassport.Number;
                                            ListDataGrid[7].Rows[(int)byArray[7] - 1].Cells[(int)byArray[6] - State.offsetForSaveKey - 1].Value = strDataFromPassport;
                                            ListDataGrid[7].UpdateCellValue((int)byArray[6] - State.offsetForSaveKey - 1, (int)byArray[7] - 1);
                                        }
                                    }
                                    //Если ключ не найден
                                    else
                                    {
                                        if (State.offsetForSaveKey == 0x00)
                                        {
                                            if (State.bGetKeyFromDevice == true && ArrayRepitionKeyTm[Convert.ToInt32(ArrayKeyTmIndex[byArray[7] - 1, byArray[6] - State.offsetForSaveKey - 1])] != "00-00-00-00-00-00")
                                            {
                                                ArrayKeyTm[byArray[7] - 1, byArray[6] - State.offsetForSaveKey - 1] = null;
                                                ArrayRepitionKeyTm[Convert.ToInt32(ArrayKeyTmIndex[byArray[7] - 1, byArray[6] - State.offsetForSaveKey - 1])] = null;
                                                ArrayKeyTmIndex[byArray[7] - 1, byArray[6] - State.offsetForSaveKey - 1] = null;
                                                State.bSaveKeyTM = true;
                                                State.bGetKeyFromDevice = false;
                                                return;
                                            }
                                        }
                                        else if(State.offsetForSaveKey == 0x21)
                                        {
                                            if (State.bGetKeyFromDevice == true && ArrayPortRepitionKeyTm[Convert.ToInt32(ArrayPortKeyTmIndex[byArray[7] - 1, byArray[6] - State.offsetForSaveKey - 1])] != "00-00-00-00-00-00")
                                            {
                                                ArrayPortKeyTm[byArray[7] - 1, byArray[6] - State.offsetForSaveKey - 1] = null;
                                                ArrayPortRepitionKeyTm[Convert.ToInt32(ArrayPortKeyTmIndex[byArray[7] - 1, byArray[6] - State.offsetForSaveKey - 1])] = null;
                                                ArrayPortKeyTmIndex[byArray[7] - 1, byArray[6] - State.offsetForSaveKey - 1] = null;                                               
                                                State.bSaveKeyTM = true;
                                                State.bGetKeyFromDevice = false;
                                                return;
                                            }
                                        }
                                    }
                               
                                    State.nNumberImemTM++;
                                    if (State.nNumberImemTM > 8)
                                    {
                                        State.nNumberImemTM = 1;
                                        State.nNumberSh++;
                                    }
                                    if (State.bGetKeyFromDevice == false)
                                    {
                                        State.lShowRecord = State.lShowRecord + (long)1;//Инкриментация количества переданных данных из устройства в программу
                                        break;
                                    }

                                    State.bSaveKeyTM = true;
                                    State.bGetKeyFromDevice = false;
                                }
                                else
                                    State.btMatches = false;
                                break;
                        }
                    }
                }
            }
            catch (Exception exept)
            {
                CError.WriteErrorFile(exept);
                MessageBox.Show(exept.ToString(), "", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        //Возвращает строковое значение типа ШС
        public string GetTypeSHText(int index)
        {
            try
            {
                if (GetTypeSH(index) == TypeShDevice.m_Protective)
                    return "Охранный";
                else if (GetTypeSH(index) == TypeShDevice.m_Firefighter)
                    return "Пожарный";
                else if (GetTypeSH(index) == TypeShDevice.m_Technological)
                    return "Технологический";
            }
            catch (Exception exept)
            {
                CError.WriteErrorFile(exept);
                MessageBox.Show(exept.ToString(), "", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return "Не используется";
        }    

        //Установка тактик ШС в таблицу для ГМ версии 2
        private void SetGroupSHInDataGrid(Byte[] byArray, List<DataGridView> ListDataGrid = null)
        {
            try
            {
                var NumberTacticFrom21To28 = 32;
                var str = showings(byArray[11]);
                for (int i = 0; i < 8; i++)
                {
                    ListDataGrid[3].Rows[i].Cells[(int)byArray[6] - NumberTacticFrom21To28].Value = Convert.ToBoolean(Convert.ToInt32(str[7 - i].ToString()));
                }
                str = showings(byArray[12]);
                for (int i = 8; i < 16; i++)
                {
                    ListDataGrid[3].Rows[i].Cells[(int)byArray[6] - NumberTacticFrom21To28].Value = Convert.ToBoolean(Convert.ToInt32(str[15 - i].ToString()));
                }
                str = showings(byArray[13]);
                for (int i = 16; i < 24; i++)
                {
                    ListDataGrid[3].Rows[i].Cells[(int)byArray[6] - NumberTacticFrom21To28].Value = Convert.ToBoolean(Convert.ToInt32(str[23 - i].ToString()));
                }
                str = showings(byArray[14]);
                for (int i = 24; i < 32; i++)
                {
                    if(ListDataGrid[3].RowCount > i)
                        ListDataGrid[3].Rows[i].Cells[(int)byArray[6] - NumberTacticFrom21To28].Value = Convert.ToBoolean(Convert.ToInt32(str[31 - i].ToString()));
                }
            }
            catch (Exception exept)
            {
                CError.WriteErrorFile(exept);
                MessageBox.Show(exept.ToString(), "", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        //Вывод информация о типе сист. блока для ГМ версии 2
        private void SetSystemInDataGrid(Byte[] byArray, List<DataGridView> ListDataGrid = null)
        {
            try
            {
                var index = (int)byArray[06] - 129;
                SetTypeDeviceInputLine(index, TypeDeviceInputLineGMV2.eNotUsed);
                if (byArray[07] == 0x06)//Клавитура - настройка КЦ в группы
                {
                    ListDataGrid[1].Rows[index].Cells[0].Value = "Клавиатура";
                    SetTypeDeviceInputLine(index, TypeDeviceInputLineGMV2.eKeyBoard);
                    var str = showings(byArray[11]);
                    for (int i = 0; i < 8; i++)
                    {
                        ListDataGrid[9].Rows[i].Cells[index].Value = Convert.ToBoolean(Convert.ToInt32(str[7 - i].ToString()));
                    }
                    str = showings(byArray[12]);
                    for (int i = 8; i < 16; i++)
                    {
                        ListDataGrid[9].Rows[i].Cells[index].Value = Convert.ToBoolean(Convert.ToInt32(str[15 - i].ToString()));
                    }
                    str = showings(byArray[13]);
                    for (int i = 16; i < 24; i++)
                    {
                        ListDataGrid[9].Rows[i].Cells[index].Value = Convert.ToBoolean(Convert.ToInt32(str[23 - i].ToString()));
                    }
                    str = showings(byArray[14]);
                    for (int i = 24; i < 32; i++)
                    {
                        if(ListDataGrid[9].RowCount > i)
                            ListDataGrid[9].Rows[i].Cells[index].Value = Convert.ToBoolean(Convert.ToInt32(str[31 - i].ToString()));
                    }
                }
                else if (byArray[07] == 0x09)//Релейный блок
                {
                    ListDataGrid[1].Rows[index].Cells[0].Value = "Блок Реле";
                    SetTypeDeviceInputLine(index, TypeDeviceInputLineGMV2.eRelayDevice);
                }
                else if (byArray[07] == 0x0a)//Ключи
                {
                    ListDataGrid[1].Rows[index].Cells[0].Value = "Блок Ключей";
                    SetTypeDeviceInputLine(index, TypeDeviceInputLineGMV2.eKeyDevice);
                }
                else if (byArray[07] == 0x0b)//Порт доступа
                {
                    ListDataGrid[1].Rows[index].Cells[0].Value = "Порт Доступа";
                    SetTypeDeviceInputLine(index, TypeDeviceInputLineGMV2.ePortAccess);
                    var str = showings(byArray[11]);
                    for (int i = 0; i < 8; i++)
                    {
                        ListDataGrid[7].Rows[8 + i].Cells[index - 1].Value = Convert.ToBoolean(Convert.ToInt32(str[7 - i].ToString()));
                    }
                    str = showings(byArray[12]);
                    for (int i = 8; i < 16; i++)
                    {
                        ListDataGrid[7].Rows[8 + i].Cells[index - 1].Value = Convert.ToBoolean(Convert.ToInt32(str[15 - i].ToString()));
                    }
                    str = showings(byArray[13]);
                    for (int i = 16; i < 24; i++)
                    {
                        ListDataGrid[7].Rows[8 + i].Cells[index - 1].Value = Convert.ToBoolean(Convert.ToInt32(str[23 - i].ToString()));
                    }
                    str = showings(byArray[14]);

                    var countDevice = ListDataGrid[7].RowCount - 8;
                    for (int i = 24; i < 32; i++)
                    {
                        if (countDevice > i)
                            ListDataGrid[7].Rows[8 + i].Cells[index - 1].Value = Convert.ToBoolean(Convert.ToInt32(str[31 - i].ToString()));
                    }

                           
                }
                else if (byArray[07] == 0x0d)//Блок автодозвона
                {
                    ListDataGrid[1].Rows[index].Cells[0].Value = "Блок Автодозвона";
                    SetTypeDeviceInputLine(index, TypeDeviceInputLineGMV2.eGSMDevice);
                }
                else if (byArray[07] == 0xff)//Ничего не подключено
                {
                    ListDataGrid[1].Rows[index].Cells[0].Value = "Не используется";
                    SetTypeDeviceInputLine(index, TypeDeviceInputLineGMV2.eNotUsed);
                }
            }
            catch (Exception exept)
            {
                CError.WriteErrorFile(exept);
                MessageBox.Show(exept.ToString(), "", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        //Настройка тактик на блоках реле
        private void SetTactisRelayInDataGrid(Byte[] byArray, DataGridView dataGridView)
        {
            try
            {
                int nIndex = (int)byArray[06] - 0x4e;
                for (int i = 0; i < 6; i++)
                    dataGridView.Rows[i + 1].Cells[nIndex].Value = false;
                if (byArray[07] == 0x00)
                {
                    SetTypeRelay(nIndex, TypeRelayDevice.m_Not_used);
                    dataGridView.Rows[1].Cells[nIndex].Value = true;
                }
                if (byArray[07] == 0x08)
                {
                    SetTypeRelay(nIndex, TypeRelayDevice.m_Firefighter);
                    dataGridView.Rows[4].Cells[nIndex].Value = true;
                }
                if (byArray[07] == 0x09)
                {
                    SetTypeRelay(nIndex, TypeRelayDevice.m_Fault);
                    dataGridView.Rows[6].Cells[nIndex].Value = true;
                }
                if (byArray[07] == 0x0a)
                {
                    SetTypeRelay(nIndex, TypeRelayDevice.m_Protective);
                    dataGridView.Rows[2].Cells[nIndex].Value = true;
                }
                if (byArray[07] == 0x0b)
                {
                    SetTypeRelay(nIndex, TypeRelayDevice.m_ProtectiveAlarm);
                    dataGridView.Rows[3].Cells[nIndex].Value = true;
                }
                if (byArray[07] == 0x0c)
                {
                    SetTypeRelay(nIndex, TypeRelayDevice.m_Technological);
                    dataGridView.Rows[5].Cells[nIndex].Value = true;
                }

                dataGridView.Rows[7].Cells[nIndex].Value = ((byArray[10] == 0 ? 0 : 1) != 0);
                for (int i = 1; i < 3; i++)
                    dataGridView.Rows[7 + i].Cells[nIndex].Value = byArray[7 + i];

                string buff = showings(byArray[11]);
                for (int i = 0; i < 8; i++)
                {
                    dataGridView.Rows[10 + i].Cells[nIndex].Value = Convert.ToBoolean(Convert.ToInt32(buff[7 - i].ToString()));
                }
                buff = showings(byArray[12]);
                for (int i = 8; i < 16; i++)
                {
                    dataGridView.Rows[10 + i].Cells[nIndex].Value = Convert.ToBoolean(Convert.ToInt32(buff[15 - i].ToString()));
                }
                buff = showings(byArray[13]);
                for (int i = 16; i < 24; i++)
                {
                    dataGridView.Rows[10 + i].Cells[nIndex].Value = Convert.ToBoolean(Convert.ToInt32(buff[23 - i].ToString()));
                }
                buff = showings(byArray[14]);
                var  countDevice = dataGridView.RowCount - 10;
                for (int i = 24; i < 32; i++)
                {
                    if (countDevice > i)
                        dataGridView.Rows[10 + i].Cells[nIndex].Value = Convert.ToBoolean(Convert.ToInt32(buff[31 - i].ToString()));
                }
            }
            catch (Exception exept)
            {
                CError.WriteErrorFile(exept);
                MessageBox.Show(exept.ToString(), "", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        //Настройка тактик на блоках ключей
        private void SetTactisKeyInDataGrid(Byte[] byArray, DataGridView dataGridView)
        {
            try
            {
                var nIndex = (int)byArray[06] - 0x2a;
                for (int i = 0; i < 10; i++)
                    dataGridView.Rows[i + 1].Cells[nIndex].Value = false;
                if (byArray[07] == 0x00)
                {
                    SetTypeKey(nIndex, TypeKeyDevice.m_Not_used);
                    dataGridView.Rows[1].Cells[nIndex].Value = true;
                }
                if (byArray[07] == 0x01)
                {
                    SetTypeKey(nIndex, TypeKeyDevice.m_LightAlarm);
                    dataGridView.Rows[2].Cells[nIndex].Value = true;
                }
                if (byArray[07] == 0x02)
                {
                    SetTypeKey(nIndex, TypeKeyDevice.m_Siren_5m);
                    dataGridView.Rows[3].Cells[nIndex].Value = true;
                }
                if (byArray[07] == 0x03)
                {
                    SetTypeKey(nIndex, TypeKeyDevice.m_Siren_Const);
                    dataGridView.Rows[4].Cells[nIndex].Value = true;
                }
                if (byArray[07] == 0x04)
                {
                    SetTypeKey(nIndex, TypeKeyDevice.m_Exit_var1);
                    dataGridView.Rows[5].Cells[nIndex].Value = true;
                }
                if (byArray[07] == 0x05)
                {
                    SetTypeKey(nIndex, TypeKeyDevice.m_Exit_var2);
                    dataGridView.Rows[6].Cells[nIndex].Value = true;
                }
                if (byArray[07] == 0x06)
                {
                    SetTypeKey(nIndex, TypeKeyDevice.m_Voice_Messaging);
                    dataGridView.Rows[7].Cells[nIndex].Value = true;
                }
                if (byArray[07] == 0x07)
                {
                    SetTypeKey(nIndex, TypeKeyDevice.m_Voice_Messaging_5m);
                    dataGridView.Rows[8].Cells[nIndex].Value = true;
                }
                if (byArray[07] == 0x0c)
                {
                    SetTypeKey(nIndex, TypeKeyDevice.m_Technological);
                    dataGridView.Rows[9].Cells[nIndex].Value = true;
                }
                if (byArray[07] == 0x09)
                {
                    SetTypeKey(nIndex, TypeKeyDevice.m_Fault);
                    dataGridView.Rows[10].Cells[nIndex].Value = true;
                }

                dataGridView.Rows[11].Cells[nIndex].Value = ((byArray[10] == 0 ? 0 : 1) != 0);
                string buff = showings(byArray[11]);
                for (int i = 0; i < 8; i++)
                {
                    dataGridView.Rows[12 + i].Cells[nIndex].Value = Convert.ToBoolean(Convert.ToInt32(buff[7 - i].ToString()));
                }
                buff = showings(byArray[12]);
                for (int i = 8; i < 16; i++)
                {
                    dataGridView.Rows[12 + i].Cells[nIndex].Value = Convert.ToBoolean(Convert.ToInt32(buff[15 - i].ToString()));
                }
                buff = showings(byArray[13]);
                for (int i = 16; i < 24; i++)
                {
                    dataGridView.Rows[12 + i].Cells[nIndex].Value = Convert.ToBoolean(Convert.ToInt32(buff[23 - i].ToString()));
                }
                buff = showings(byArray[14]);
                var countDevice = dataGridView.RowCount - 12;
                for (int i = 24; i < 32; i++)
                {
                    if (countDevice > i)
                        dataGridView.Rows[12 + i].Cells[nIndex].Value = Convert.ToBoolean(Convert.ToInt32(buff[31 - i].ToString()));
                }
            }
            catch (Exception exept)
            {
                CError.WriteErrorFile(exept);
                MessageBox.Show(exept.ToString(), "", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        //Настройка тактик на ШС           
        private void SetTactisInDataGrid(Byte[] byArray, DataGridView dataGridView, List<DataGridView> ListDataGrid = null)
        {
            try
            {
                for (int i = 1; i < 5; i++)
                    dataGridView.Rows[i].Cells[(int)byArray[6]].Value = false;
                if (!(DescriptionDevice.NameTactik[CorectIndex(byArray[07])] == "Пожарный" || DescriptionDevice.NameTactik[CorectIndex(byArray[07])] == "Технологический" || DescriptionDevice.NameTactik[CorectIndex(byArray[07])] == "Не используется"))
                {
                    dataGridView.Rows[1].Cells[(int)byArray[6]].Value = true;
                    dataGridView.Rows[0].Cells[(int)byArray[6]].Style.BackColor = GetColorSH(0);
                    SetTypeSH((int)byArray[06], TypeShDevice.m_Protective);

                    var str = showings(byArray[09]);
                    for (var i = 1; i < 9; i++)
                        dataGridView.Rows[4 + i].Cells[(int)byArray[6]].Value = Convert.ToBoolean(Convert.ToInt32(str[8 - i].ToString()));
                    for (int i = 10; i < 13; i++)//С десятой группы по 13
                    {
                        
                        if (i == 12)
                            dataGridView.Rows[i + 9].Cells[(int)byArray[6]].Value = (byArray[i] * 10);
                        else
                            dataGridView.Rows[i + 9].Cells[(int)byArray[6]].Value = byArray[i];
                    }
                }
                else if (DescriptionDevice.NameTactik[CorectIndex(byArray[07])] == "Пожарный")
                {
                    dataGridView.Rows[2].Cells[(int)byArray[6]].Value = true;
                    dataGridView.Rows[0].Cells[(int)byArray[6]].Style.BackColor = GetColorSH(1);

                    int nIndex = (int)byArray[06];

                    SetTypeSH(nIndex, TypeShDevice.m_Firefighter);
                    var str = showings(byArray[9]);
                    dataGridView.Rows[11].Cells[(int)byArray[6]].Value = Convert.ToBoolean(Convert.ToInt32(str[1].ToString()));
                    dataGridView.Rows[13].Cells[(int)byArray[6]].Value = Convert.ToBoolean(Convert.ToInt32(str[7].ToString()));        
                }
                else if (DescriptionDevice.NameTactik[CorectIndex(byArray[07])] == "Технологический")
                {
                    dataGridView.Rows[3].Cells[(int)byArray[6]].Value = true;
                    dataGridView.Rows[0].Cells[(int)byArray[6]].Style.BackColor = GetColorSH(2);
                    
                    int nIndex = (int)byArray[06];       
                    SetTypeSH(nIndex, TypeShDevice.m_Technological);
                    var str = showings(byArray[9]);
                    dataGridView.Rows[14].Cells[(int)byArray[6]].Value = Convert.ToBoolean(Convert.ToInt32(str[7].ToString()));
                }
                else
                {
                    dataGridView.Rows[0].Cells[(int)byArray[6]].Style.BackColor = GetColorSH(3);
                    dataGridView.Rows[4].Cells[(int)byArray[6]].Value = true;
                }

                for (int i = 16; i < 19; i++)
                    dataGridView.Rows[i].Cells[(int)byArray[6]].Value = false;

                if (DescriptionDevice.NameOutBeep[(int)byArray[14]] == "ВНУТ")
                {
                    SetTypeBeep(byArray[06], TypeBreakBeep.m_In);
                    dataGridView.Rows[16].Cells[(int)byArray[6]].Value = true;
                }
                else if (DescriptionDevice.NameOutBeep[(int)byArray[14]] == "НЕТ")
                {
                    SetTypeBeep(byArray[06], TypeBreakBeep.m_No);
                    dataGridView.Rows[17].Cells[(int)byArray[6]].Value = true;
                }
                else
                {
                    SetTypeBeep(byArray[06], TypeBreakBeep.m_Yes);
                    dataGridView.Rows[18].Cells[(int)byArray[6]].Value = true;
                }
            }
            catch (Exception exept)
            {
                CError.WriteErrorFile(exept);
                MessageBox.Show(exept.ToString(), "", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        //Вывод в соответствующий data grid view
        private void SetDataGrid(DataGridView View, string str, Byte[] byArray, TypeTacticDataGrid TypeTactic, bool bAction, int nOffset = 0)
        {
            if (View.InvokeRequired)
            {
                OnTextDataGrid OnTextDataGrid = new OnTextDataGrid(SetDataGrid);
                View.Invoke(OnTextDataGrid, new object[] { View, str, byArray, TypeTactic, bAction, nOffset });
            }
            else
            {
                if (TypeTactic == TypeTacticDataGrid.eAddTextHeader)
                {
                    if (nOffset - (int)byArray[06] < infoCountDataSave[0])
                        View.Rows[nOffset - (int)byArray[06]].Visible = true;
                    else
                        View.Rows[nOffset - (int)byArray[06]].Visible = false;

                    View.Rows[nOffset - (int)byArray[06]].HeaderCell.Value = str;
                }
                else if (TypeTactic == TypeTacticDataGrid.eAddBool)
                {
                    View.Rows[3].Cells[(int)byArray[06] - 46].ReadOnly = bAction;
                }
            }
        }

        //Установка видимых строк в весь datagrid
        private void SetRows(DataGridView DataForChange, NumberDataGride DataGride, int SetPoint)
        {
            if (DataForChange.InvokeRequired)
            {
                OnSetVisibleRows VisibleRows = new OnSetVisibleRows(SetRows);
                DataForChange.Invoke(VisibleRows, new object[] { DataForChange, DataGride, SetPoint });
                return;
            }
            try
            {
                for (int i = 0; i < 30; i++)
                {
                    bool visible = false;
                    if (i < SetPoint)
                        visible = true;
                    if (DataGride == NumberDataGride.eChoseTypeSHVerNew || DataGride == NumberDataGride.eChoseTypeSHVerOld)
                        DataForChange.Columns[i].Visible = visible;
                    else if (DataGride == NumberDataGride.eChoseGroup)
                        DataForChange.Rows[i].Visible = visible;
                    else if (DataGride == NumberDataGride.eChoseRelay)
                        DataForChange.Rows[10 + i].Visible = visible;
                    else if (DataGride == NumberDataGride.eChoseKey)
                        DataForChange.Rows[12 + i].Visible = visible;
                    else if (DataGride == NumberDataGride.eChosePortAccess)
                        DataForChange.Rows[8 + i].Visible = visible;
                    else if (DataGride == NumberDataGride.eChoseKeyBoard)
                        DataForChange.Rows[0 + i].Visible = visible;
                    
                }
                if (DataGride == NumberDataGride.eChoseTypeSHVerOld)
                {
                    for (int i = 13; i < 16; i++)
                    {
                        DataForChange.Rows[i].Visible = false;
                    }
                }
                
            }
            catch (Exception exept)
            {
                CError.WriteErrorFile(exept);
                MessageBox.Show(exept.ToString());
            }
        }

        //Внутренняя функция для работы с побитовым типом данных (0b00011111) в string
        private string showings(Byte Index)
        {
            string first = null, second = null;
            string strStringBinary = Convert.ToString(Index, 2);

            if (strStringBinary.Length == 0)
                return first = "00000000";

            for (int i = 0; i < 8; i++)
            {
                if (i < strStringBinary.Length)
                    first = first + strStringBinary[i];
                else
                    second = second + "0";
            }
            if (strStringBinary.Length < 8)
                second = second + first;
            else
                second = first;
            return second;
        }

        //Корректирует строковое значение 03
        private int CorectIndex(Byte index)
        {
            if (index > 0x01 && index < 0xff)
                index = 0x02;
            else if (index == 0xff)
                index = 0x03;
            return index;
        }

        //Установка текста type in toolStrip
        private void SetTextToolStripStatus(StatusStrip DataForChange, string moreText, TypeDeviceGM type)
        {
            if (DataForChange.InvokeRequired)
            {
                OnSetTextToolStripStatus ToolStripStatus = new OnSetTextToolStripStatus(SetTextToolStripStatus);
                DataForChange.Invoke(ToolStripStatus, new object[] { DataForChange, moreText, type });
            }
            else
            {
                if (type == TypeDeviceGM.GMV2Grand)
                    DataForChange.Items[5].Text = moreText;
            }
        }

        //Установка событий в таблицу
        private void AddRow(DataGridView DataForChange, Byte[] byArray, Boolean bType)
        {
            if (DataForChange.InvokeRequired)
            {
                OnAddRowDataGrid GridView = new OnAddRowDataGrid(AddRow);
                DataForChange.Invoke(GridView, new object[] { DataForChange, byArray, bType });
            }
            else
            {
                try
                {
                    DateTime it = DateTime.Parse("01-01-1970 0:0:0");
                    int iyd = HiLowToNumber(byArray, TypString.eChoseAdress);
                    DateTime dt = it.AddSeconds(iyd);
                    DataGridViewRow NewRow = new DataGridViewRow();
                    DataGridViewTextBoxCell NewCell;
                    int i;
                    string strIindex;
                    for (i = 0; i < 6; i++)
                    {
                        NewCell = new DataGridViewTextBoxCell();
                        if (i == 0x00)
                            NewCell.Value = dt.Day.ToString("00") + "." + dt.Month.ToString("00") + "." + dt.Year.ToString("00");
                        else if (i == 0x01)
                            NewCell.Value = dt.TimeOfDay;
                        else if (i == 0x02 && byArray[8] != 0x00)
                        {
                            if (byArray[7] != 0x0d)
                                NewCell.Value = "Шлейф" + byArray[8];
                            else
                                NewCell.Value = "Ключ" + byArray[8];
                        }
                        else if (i == 0x02 && byArray[8] == 0x00)
                            NewCell.Value = string.Empty;
                        else if (i == 0x03)
                        {
                            if (byArray[8] != 0x00)
                            {
                                if (byArray[7] <= 45)
                                {
                                    if (byArray[8] < 10)
                                        NewCell.Value = DescriptionDevice.NameStateApc[(int)byArray[7]] + "0" + byArray[8];
                                    else
                                        NewCell.Value = DescriptionDevice.NameStateApc[(int)byArray[7]] + " " + byArray[8];
                                }
                                else if (byArray[7] > 45)
                                {
                                    NewCell.Value = DescriptionDevice.NameStateApc[(int)byArray[7]] + "0" + byArray[8];
                                    if (byArray[9] >= 0x01 && byArray[9] <= 0x08)
                                        NewCell.Value = NewCell.Value + "(K" + byArray[9] + ")";
                                    else if (byArray[9] >= 0x51 && byArray[9] <= 0x58)
                                    {
                                        strIindex = byArray[9].ToString();
                                        if (!string.IsNullOrEmpty(strIindex) && strIindex.Length > 0)
                                            NewCell.Value = NewCell.Value + "(T" + strIindex[0] + ")";
                                        else
                                            NewCell.Value = NewCell.Value + "(T)";

                                    }
                                    else if (byArray[9] == 0x00)
                                        NewCell.Value = NewCell.Value + "(KC)";
                                
                                }
                            }
                            else
                                NewCell.Value = DescriptionDevice.NameStateApc[(int)byArray[7]];
                        }
                        else if (i == 0x04)
                            NewCell.Value = DescriptionDevice.NameState[(int)byArray[7]];
                        else if (i == 0x05)
                            NewCell.Value = byArray[6];
                        NewRow.Cells.Add(NewCell);
                    }
                    if (bType == true)
                    {
                        DataForChange.Rows.Add(NewRow);
                        if (DataForChange.RowCount % 2 == 0)//Сравниваем количество на четность
                        {
                            for (i = 0; i < 6; i++)//цвет
                                DataForChange.Rows[DataForChange.RowCount - 2].Cells[i].Style.BackColor = Color.FromArgb(223, 223, 223);
                        }
                      
                    }
                    else
                    {
                        DataForChange.Rows.Insert(0, NewRow);
                        if (DataForChange.Rows[1].Cells[0].Style.BackColor != Color.FromArgb(223, 223, 223))//цвет
                            for (i = 0; i < 6; i++)
                                DataForChange.Rows[0].Cells[i].Style.BackColor = Color.FromArgb(223, 223, 223);
                    }
                }
                catch (Exception exept)
                {
                    CError.WriteErrorFile(exept);
                    MessageBox.Show(exept.ToString(), "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        //Перевод hi low byte value
        public int HiLowToNumber(Byte[] number, TypString Typ)
        {
            string buff1 = null, buff2 = null, buff3 = null, buff4 = null, str = null;
            int i = 0x00, j = 0x00;
            if (Typ == TypString.eChoseAdress)
            {
                i = 0x0a; j = 0x0e;
            }
            else if (Typ == TypString.eChoseTime)
            {
                i = 0x0e; j = 0x10;
            }
            else if (Typ == TypString.eChoseTimeDevice)
            {
                i = 0x06; j = 0x0a;
            }
            for (var q = i; q < j; q++)
            {
                string first = null, second = null;
                string strStringBinary = Convert.ToString(number[q], 2);

                for (var b = 0; b < 0x08; b++)
                {
                    if (b < strStringBinary.Length)
                        first = first + strStringBinary[b];
                    else
                        second = second + "0";
                }
                if (q == i)
                    buff1 = second + first;
                else if (q == i + 1)
                    buff2 = second + first;
                else if (q == i + 2)
                    buff3 = second + first;
                else if (q == i + 3)
                    buff4 = second + first;
            }
            str = buff4 + buff3 + buff2 + buff1;
            int value = Convert.ToInt32(str, 2);
            return value;
        }

        //Перевод value to hi low byte value
        public byte[] NumberToHiLow(int number)
        {
            byte[] buff = new byte[4];
            string str = null;
            var strBuff = Convert.ToString(number, 2);

            for (int i = 1; i < 5; i++)
            {
                string strBuffTwo = null;
                if (strBuff.Length > 8)
                {
                    strBuffTwo = strBuff.Substring(strBuff.Length - 8, 8);
                    str = strBuff.Remove(strBuff.Length - 8, 8);
                    strBuff = null;
                    strBuff = str;
                    str = null;
                }
                else
                    strBuffTwo = strBuff;

                buff[i - 1] = (byte)Convert.ToInt32(strBuffTwo, 2);
            }
            return buff;
        }

        //Установить тип полей для шлейфов
        public void SetTypeSH(int index, TypeShDevice str)
        {
            byArrayTypeSh[index] = str;
        }

        //Получить тип полей для ШС
        public TypeShDevice GetTypeSH(int index)
        {
            return byArrayTypeSh[index];
        }
      
        //Установить тип полей для Реле
        public void SetTypeRelay(int index, TypeRelayDevice str)
        {
            byArrayTypeRelay[index] = str;
        }

        //Получить тип полей для Реле
        public TypeRelayDevice GetTypeRelay(int index)
        {
            return byArrayTypeRelay[index];
        }

        //Установить тип полей для Ключей
        public void SetTypeKey(int index, TypeKeyDevice str)
        {
            byArrayTypeKey[index] = str;
        }

        //Получить тип полей для Ключей
        public TypeKeyDevice GetTypeKey(int index)
        {
            return byArrayTypeKey[index];
        }

        //Установить тип полей для Тревоги и Паники
        public void SetTypeBeep(int index, TypeBreakBeep str)
        {
            byArrayTypeBeepy[index] = str;
        }
      
        //Получить тип полей для Тревоги и Паники
        public TypeBreakBeep GetTypeBeep(int index)
        {
            return byArrayTypeBeepy[index];
        }     

        //Установить тип полей для типа системного входа ГМ
        public void SetTypeDeviceInputLine(int index, TypeDeviceInputLineGMV2 str)
        {
            byArrayTypeDeviceInputLine[index] = str;
        }

        //Получить тип полей для типа системного входа ГМ
        public TypeDeviceInputLineGMV2 GetTypeDeviceInputLine(int index)
        {
            return byArrayTypeDeviceInputLine[index];
        }

        //Получить дефоллт ключи
        public string DEfaultKey(int nIndex)
        {
            return DescriptionDevice.DefaultKey[nIndex];
        }
        //Запрос на описание
        public string Description(int nIndex)
        {
            return DescriptionDevice.Description[nIndex];
        }
        
        //Запрос на описание реле для кнопок
        public string NameLogicRelay(int nIndex)
        {
            return DescriptionDevice.NameLogicRelay[nIndex];
        }

        //Запрос на описание системных реле
        public string NameReley(int nIndex)
        {
            return DescriptionDevice.NameReley[nIndex];
        }

        //Получить количество реле
        public int GetCountNameReley()
        {
            return DescriptionDevice.GetCountRelayName();
        }

        //Получить цвет
        public Color GetColorSH(int i)
        {
            if (i > 0x04)
                i = 0;
            return DescriptionDevice.clrSh[i];
        }

        //Заполнение блоков значениями по умолчанию
        public void DefaultDevice(ref ReadData infoData, ref List<DataGridView> ListDataGrid, ref List<int> infoCountData)
        {
            try
            {
                int i = 0;
                int j = 0;

                //Количество шлейфов/Количество спаренных/Количество зон/Локальное реле
                var ExchangeDataTm = ListDataGrid[0];
                for (i = 0; i < 1; i++)
                {
                    for (j = 0; j < 3; j++)
                    {
                        if (j < 1)
                            ExchangeDataTm.Rows[0].Cells[j].Value = "30";
                        else
                            ExchangeDataTm.Rows[0].Cells[j].Value = "0";
                    }
                }
                infoCountData[0] = 30;//Количество ШС
                infoCountData[1] = 3;//Общее количество колонок data grid
                infoCountData[2] = 3;//Количество спаренных
                infoCountData[3] = 0;//Количество зон
                infoCountData[4] = 4;//ЛокальноеРеле 

                infoCountData[5] = infoCountData[6] = 0;//Указатели количества пультов и портов доступа

                //Типы входов устройств        
                var ExchangeDataTyp = ListDataGrid[1];
                for (i = 0; i < 32; i++)
                {
                    for (j = 0; j < 1; j++)
                    {
                        ExchangeDataTyp.Rows[i].Cells[j].Value = "Не используется";
                    }
                }
                //Настройка светодиодов ШС
                var ExchangeDataLed = ListDataGrid[2];
                for (i = 0; i < 16; i++)
                {
                    for (j = 0; j < 30; j++)
                    {
                        if (i == 0)
                        {
                            ExchangeDataLed.Rows[i].Cells[j].Style.BackColor = infoData.GetColorSH(0);
                            infoData.SetTypeSH(j, TypeShDevice.m_Protective);
                            for (int q = 1; q < 5; q++)
                            {
                                ExchangeDataLed.Rows[q].Cells[j].Value = false;
                            }
                            ExchangeDataLed.Rows[1].Cells[j].Value = true;
                        }
                        else if (i > 0 && i < 11)
                        {
                            ExchangeDataLed.Rows[4 + i].Cells[j].Value = false;
                        }
                        else if (i == 11)
                        {
                            ExchangeDataLed.Rows[4 + i].Cells[j].Value = "ВНУТ";
                        }
                        else if (i == 12)
                        {
                            for (int q = 12; q < 15; q++)
                            {
                                ExchangeDataLed.Rows[4 + q].Cells[j].Value = false;
                            }
                            ExchangeDataLed.Rows[16].Cells[j].Value = true;
                            infoData.SetTypeBeep(j, TypeBreakBeep.m_In);
                        }
                        else
                        {
                            ExchangeDataLed.Rows[6 + i].Cells[j].Value = 0;
                        }
                    }
                }
                for (i = 0; i < 30; i++)
                {
                    if (i < infoCountData[0])
                        ExchangeDataLed.Columns[i].Visible = true;
                    else
                        ExchangeDataLed.Columns[i].Visible = false;
                }
                //Группа ШС
                var ExchangeDataGroup = ListDataGrid[3];
                for (j = 0; j < 4; j++)
                {
                    for (i = 0; i < 30; i++)
                    {
                        ExchangeDataGroup.Rows[i].Cells[j].Value = false;
                    }
                }
                for (i = 0; i < 30; i++)
                {
                    if (i < infoCountData[0])
                        ExchangeDataGroup.Rows[i].Visible = true;
                    else
                        ExchangeDataGroup.Rows[i].Visible = false;
                }
                for (i = 0; i < 30; i++)
                {
                    ExchangeDataGroup.Rows[i].HeaderCell.Value = "ШС" + Convert.ToString(i + 1) + " " + infoData.GetTypeSHText(i);
                }
                //Реле
                var ExchangeRelayDev = ListDataGrid[4];
                for (j = 0; j < 35; j++)
                {
                    for (i = 0; i < 34; i++)
                    {
                        if (i == 0)
                        {
                            for (int q = 1; q < 7; q++)
                            {
                                ExchangeRelayDev.Rows[q].Cells[j].Value = false;
                            }
                            if (j == 0)
                            {
                                infoData.SetTypeRelay(j, TypeRelayDevice.m_Firefighter);
                                ExchangeRelayDev.Rows[4].Cells[j].Value = true;
                            }
                            else if (j == 1)
                            {
                                infoData.SetTypeRelay(j, TypeRelayDevice.m_ProtectiveAlarm);
                                ExchangeRelayDev.Rows[2].Cells[j].Value = true;
                            }
                            else if (j == 2)
                            {
                                infoData.SetTypeRelay(j, TypeRelayDevice.m_Fault);
                                ExchangeRelayDev.Rows[6].Cells[j].Value = true;
                            }
                            else
                            {
                                infoData.SetTypeRelay(j, TypeRelayDevice.m_Not_used);
                                ExchangeRelayDev.Rows[1].Cells[j].Value = true;
                            }
                        }
                        else if (i == 1)
                            ExchangeRelayDev.Rows[i + 6].Cells[j].Value = false;
                        else if (i > 1 && i < 4)
                            ExchangeRelayDev.Rows[i + 6].Cells[j].Value = "0";
                        else
                            ExchangeRelayDev.Rows[i + 6].Cells[j].Value = false;
                    }
                }


                for (i = 0; i < 35; i++)
                {
                    if (i < infoCountData[1])
                        ExchangeRelayDev.Columns[i].Visible = true;
                    else
                        ExchangeRelayDev.Columns[i].Visible = false;
                }

                for (i = 0; i < 30; i++)
                {
                    if (i < infoCountData[0])
                        ExchangeRelayDev.Rows[10 + i].Visible = true;
                    else
                        ExchangeRelayDev.Rows[10 + i].Visible = false;
                }
                for (i = 0; i < 30; i++)
                {
                    ExchangeRelayDev.Rows[i + 10].HeaderCell.Value = "ШС" + Convert.ToString(i + 1) + " " + infoData.GetTypeSHText(i);
                }
                //Ключи
                var ExchangeKeyDev = ListDataGrid[5];

                for (j = 0; j < 36; j++)
                {
                    for (i = 0; i < 32; i++)
                    {
                        if (i == 0)
                        {
                            for (int q = 1; q < 10; q++)
                            {
                                ExchangeKeyDev.Rows[q].Cells[j].Value = false;
                            }
                            if (j == 0)
                            {
                                infoData.SetTypeKey(j, TypeKeyDevice.m_Siren_5m);
                                ExchangeKeyDev.Rows[3].Cells[j].Value = true;
                            }
                            else if (j == 1)
                            {
                                infoData.SetTypeKey(j, TypeKeyDevice.m_LightAlarm);
                                ExchangeKeyDev.Rows[2].Cells[j].Value = true;
                            }
                            else if (j == 2)
                            {
                                infoData.SetTypeKey(j, TypeKeyDevice.m_Exit_var1);
                                ExchangeKeyDev.Rows[5].Cells[j].Value = true;
                            }
                            else if (j == 3)
                            {
                                infoData.SetTypeKey(j, TypeKeyDevice.m_Fault);
                                ExchangeKeyDev.Rows[10].Cells[j].Value = true;
                            }
                            else
                            {
                                infoData.SetTypeKey(j, TypeKeyDevice.m_Not_used);
                                ExchangeKeyDev.Rows[1].Cells[j].Value = true;
                            }
                        }
                        else if (i > 0)
                            ExchangeKeyDev.Rows[i + 10].Cells[j].Value = false;
                    }
                }
                for (i = 0; i < 36; i++)
                {
                    if (i < infoCountData[4])
                        ExchangeKeyDev.Columns[i].Visible = true;
                    else
                        ExchangeKeyDev.Columns[i].Visible = false;
                }
                for (i = 0; i < 30; i++)
                {
                    if (i < infoCountData[0])
                        ExchangeKeyDev.Rows[12 + i].Visible = true;
                    else
                        ExchangeKeyDev.Rows[12 + i].Visible = false;
                }
                for (i = 0; i < 30; i++)
                {
                    ExchangeKeyDev.Rows[i + 12].HeaderCell.Value = "ШС" + Convert.ToString(i + 1) + " " + infoData.GetTypeSHText(i);
                }
                //Ключи ТМ
                var ExchangePhoneNumber = ListDataGrid[6];
                for (j = 0; j < 30; j++)
                {
                    for (i = 0; i < 8; i++)
                    {
                        ExchangePhoneNumber.Rows[i].Cells[j].Value = null;
                    }
                }
                for (i = 0; i < 30; i++)
                {
                    if (i < infoCountData[0])
                        ExchangePhoneNumber.Columns[i].Visible = true;
                    else
                        ExchangePhoneNumber.Columns[i].Visible = false;
                }
                //Порты доступа
                var ExchangePortAccess = ListDataGrid[7];
                for (j = 0; j < 30; j++)
                {
                    for (i = 0; i < 38; i++)
                    {
                        if (i < 8)
                            ExchangePortAccess.Rows[i].Cells[j].Value = null;
                        else
                            ExchangePortAccess.Rows[i].Cells[j].Value = false;
                    }
                }
                for (i = 0; i < 30; i++)
                {
                    if (i < infoCountData[0])
                        ExchangePortAccess.Rows[8 + i].Visible = true;
                    else
                        ExchangePortAccess.Rows[8 + i].Visible = false;
                }
                for (i = 1; i < 31; i++)
                {
                    if (i - 1 < infoCountData[6])
                        ExchangePortAccess.Columns[i - 1].Visible = true;
                    else
                        ExchangePortAccess.Columns[i - 1].Visible = false;
                }
                for (i = 0; i < 30; i++)
                {
                    ExchangePortAccess.Rows[i + 8].HeaderCell.Value = "ШС" + Convert.ToString(i + 1) + " " + infoData.GetTypeSHText(i);
                }
                //Уровни доступа
                var ExchabgeDataAccessTm = ListDataGrid[8];
                ExchabgeDataAccessTm.Rows[0].Cells[0].Value = Convert.ToString(26)+"00";

                ExchabgeDataAccessTm.Rows[0].Cells[1].Value = Convert.ToString(78) + "00";
                //Клавиатура
                var ExchangeDataKeyDev = ListDataGrid[9];
                for (j = 0; j < 5; j++)
                {
                    for (i = 0; i < 30; i++)
                    {
                        ExchangeDataKeyDev.Rows[i].Cells[j].Value = false;
                    }
                }
                for (i = 0; i < 30; i++)
                {
                    if (i < infoCountData[0])
                        ExchangeDataKeyDev.Rows[i].Visible = true;
                    else
                        ExchangeDataKeyDev.Rows[i].Visible = false;
                }
                for (i = 0; i < 31; i++)
                {
                    if (i < infoCountData[5])
                        ExchangeDataKeyDev.Columns[i].Visible = true;
                    else
                        ExchangeDataKeyDev.Columns[i].Visible = false;
                }
                for (i = 0; i < 30; i++)
                {
                    ExchangeDataKeyDev.Rows[i].HeaderCell.Value = "ШС" + Convert.ToString(i + 1) + " " + infoData.GetTypeSHText(i);

                }
                
            }
            catch (Exception exept)
            {
                CError.WriteErrorFile(exept);
                MessageBox.Show(exept.ToString(), "", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        //Расчет количества групп и счетчик шлейфов на устройстве
        public void FindGroupManaged(List<DataGridView> ListDataGrid, List<int> infoCountData)
        {
            for (int nTypeProgramm = 0; nTypeProgramm < infoCountData[0]; nTypeProgramm++)
            {
                for (int q = 0; q < 8; q++)
                {
                }
            }
        }

        public void GetTime(StatusStrip DataForChange, Byte[] byArray)
        {
            if (DataForChange.InvokeRequired)
            {
                OnGetTime Time = new OnGetTime(GetTime);
                DataForChange.Invoke(Time, new object[] { DataForChange, byArray });
            }
            else
            {
                try
                {
                    DateTime nowTime = DateTime.Now;
                    DateTime it = DateTime.Parse("01-01-1970 0:0:0");
                    int iyd = HiLowToNumber(byArray, TypString.eChoseTimeDevice);
                    DateTime dt = it.AddSeconds(iyd);

                    DataForChange.Items[3].Text = dt.Day.ToString("00") + "." + dt.Month.ToString("00") + "." + dt.Year.ToString("00") + "  " + dt.TimeOfDay;

                    var nAbsValue = (int)Math.Abs(Convert.ToInt32((nowTime - dt).TotalSeconds));
                    if (nAbsValue >= 5)
                        DataForChange.Items[4].Visible = true;
                    else
                        DataForChange.Items[4].Visible = false;
                }
                catch (Exception exept)
                {
                    CError.WriteErrorFile(exept);
                    MessageBox.Show(exept.ToString(), "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        public void GetTimeTool(ToolStrip DataForChange, Byte[] byArray)
        {
            if (DataForChange.InvokeRequired)
            {
                OnGetTimeTool Time = new OnGetTimeTool(GetTimeTool);
                DataForChange.Invoke(Time, new object[] { DataForChange, byArray });
            }
            else
            {
                try
                {
                    DateTime nowTime = DateTime.Now;
                    DateTime it = DateTime.Parse("01-01-1970 0:0:0");
                    int iyd = HiLowToNumber(byArray, TypString.eChoseTimeDevice);
                    DateTime dt = it.AddSeconds(iyd);

                    DataForChange.Items[3].Text = dt.Day.ToString("00") + "." + dt.Month.ToString("00") + "." + dt.Year.ToString("00") + "  " + dt.TimeOfDay;

                    var nAbsValue = (int)Math.Abs(Convert.ToInt32((nowTime - dt).TotalSeconds));
                    if (nAbsValue >= 5)
                        DataForChange.Items[12].Visible = true;
                    else
                        DataForChange.Items[12].Visible = false;
                }
                catch (Exception exept)
                {
                    CError.WriteErrorFile(exept);
                    MessageBox.Show(exept.ToString(), "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        //Установить статус на time date
        public void SetDateTime(ref Byte[] byArray)
        {
            try
            {
                DateTime nowTime = DateTime.Now;
                DateTime it = DateTime.Parse("01-01-1970 0:0:0");
                byte[] byArrayBuff = new byte[4];

                int iyd = Convert.ToInt32((nowTime - it).TotalSeconds);

                byArrayBuff = NumberToHiLow(iyd);

                for (int i = 0; i < byArrayBuff.Length; i++)
                {
                    byArray[i + 6] = byArrayBuff[i];
                }
            }
            catch (Exception exept)
            {
                CError.WriteErrorFile(exept);
                MessageBox.Show(exept.ToString(), "", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        //Функции с переменными Key TM

        //Получить ключи от томаса
        public string GetKeyTM(int i, int j)
        {
            if (State.offsetForSaveKey == 0x00)
                return ArrayKeyTm[i, j];
            return ArrayPortKeyTm[i, j];
        }

        //Установить ключи от томаса
        public void SetKeyTM(int i, int j, string str)
        {
            if (State.offsetForSaveKey == 0x00)
                ArrayKeyTm[i, j] = str;
            else if (State.offsetForSaveKey == 0x21)
                ArrayPortKeyTm[i, j] = str;
        }

        //Очистить масив 
        public void ClearFindKeyTm()
        {
            try
            {
                if (State.offsetForSaveKey == 0x00)
                {
                    for (int i = 0; i < ArrayRepitionKeyTm.Length; i++)
                    {
                        ArrayRepitionKeyTm[i] = null;
                    }
                    for (int i = 0; i < 8; i++)
                    {
                        for (int j = 0; j < 30; j++)
                        {
                            ArrayKeyTmIndex[i, j] = null;
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < 240; i++)
                    {
                        ArrayPortRepitionKeyTm[i] = null;
                    }
                    for (int i = 0; i < 8; i++)
                    {
                        for (int j = 0; j < 30; j++)
                        {
                            ArrayPortKeyTmIndex[i, j] = null;
                        }
                    }
                }
            }
            catch (Exception exept)
            {
                CError.WriteErrorFile(exept);
                MessageBox.Show(exept.ToString(), "", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        //Найти ключ
        public Boolean FindKeyTM(string str, int sNumberImemTM, int sNumberSh)
        {
            var repition = 0;
            var nCheck = -1;

            try
            {
                int i;
                if (State.offsetForSaveKey == 0x00)
                {
                    for (i = 0; i < 240; i++)
                    {
                        if ((ArrayRepitionKeyTm[i] == str) && (!string.IsNullOrEmpty(ArrayRepitionKeyTm[i])))
                            repition++;
                        else if ((ArrayRepitionKeyTm[i] == null) && (nCheck == -1))
                            nCheck = i;
                    }
                    if (repition > 0)
                        return true;
                    if (repition == 0)
                    {
                        ArrayRepitionKeyTm[nCheck] = str;
                        ArrayKeyTmIndex[sNumberImemTM, sNumberSh] = Convert.ToString(nCheck);
                    }
                }
                else if (State.offsetForSaveKey == 0x21)
                {
                    for (i = 0; i < 256; i++)
                    {
                        if ((ArrayPortRepitionKeyTm[i] == str) && (!string.IsNullOrEmpty(ArrayPortRepitionKeyTm[i])))
                            repition++;
                        else if ((ArrayPortRepitionKeyTm[i] == null) && (nCheck == -1))
                            nCheck = i;
                    }
                    if (repition > 0)
                        return true;
                    if (repition == 0)
                    {
                        ArrayPortRepitionKeyTm[nCheck] = str;
                        ArrayPortKeyTmIndex[sNumberImemTM, sNumberSh] = Convert.ToString(nCheck);
                    }
                }
            }
            catch (Exception exept)
            {
                CError.WriteErrorFile(exept);
                MessageBox.Show(exept.ToString(), "", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            return false;
        }

        private delegate void OnAddRowDataGrid(DataGridView DataForChange, Byte[] byArray, Boolean bType);
        private delegate void OnGetTime(StatusStrip DataForChange, Byte[] byArray);
        private delegate void OnGetTimeTool(ToolStrip DataForChange, Byte[] byArray);
        private delegate void OnSetTextToolStripStatus(StatusStrip DataForChange, string moreText, TypeDeviceGM type);
        private delegate void OnSetVisibleRows(DataGridView DataForChange, NumberDataGride DataGride, int SetPoint);
        private delegate void OnTextDataGrid(DataGridView View, string str, Byte[] byArray, TypeTacticDataGrid TypeTactic = TypeTacticDataGrid.eAddTextHeader, bool bAction = false, int nOffset = 0);
    }
}
