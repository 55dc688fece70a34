/*
 * Finds serial adapters for a port selection list. GetSystemNameCom asks WMI for working Plug and
 * Play devices whose caption mentions COM and keeps those whose device ID starts with "FTD" in
 * InfoMassCom. SearchNameComPort is then called for each index below CountPort(). For each system
 * port name that appears in parentheses in a kept device name, it records that port in
 * NameSearchPorts and builds a display name. GetNameComPort is then indexed by position among
 * matched ports, unless CSettingProgramm.bShowAllPort is set; in that case filtering is skipped
 * and raw system port names are used throughout.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Management;
using System.IO.Ports;

namespace Base
{
    public class CConfigPort
    {
        public byte[] ArrayOk = new byte[6];
        private SysytemInfoCom InfoCom = new SysytemInfoCom();
        private List<SysytemInfoCom> InfoMassCom = new List<SysytemInfoCom>();
        /// <summary>
        /// Ports that matched an adapter, in the order SearchNameComPort accepted them;
        /// GetNameComPort indexes this list when filtering is on.
        /// </summary>
        private List<string> NameSearchPorts = new List<string>();
        /// <summary>
        /// Snapshot of system serial port names, taken in the constructor and refreshed by Clear.
        /// </summary>
        private string[] m_NamePorts;
        private CReadWriteFile FileNamePort;

        private CRegEdit Register;
        private TypeProgramm m_User;

        public CConfigPort(TypeProgramm User)
        {
            Register = new CRegEdit(User);
            m_NamePorts = SerialPort.GetPortNames();
            m_User = User;
            // Log of detected adapters; it is only written to for developer users.
            FileNamePort = new CReadWriteFile("FileFindAdapter.txt", m_User);
        }

        
        public int CountPort()
        {
            return m_NamePorts.Length;
        }
        public int CountPortPK()
        {
            return NameSearchPorts.Count;
        }
        public int CountPortInfo()
        {
            return InfoMassCom.Count;
        }
        public string GetSystemInfoPort(int i = 0)
        {
            // Also overwrites the shared InfoCom entry; an index outside 0..CountPortInfo()-1
            // throws.
            InfoCom = InfoMassCom[i];
            return InfoCom.strCaption + "---" + InfoCom.strDescription + "---" + InfoCom.strDeviceID + "---" + InfoCom.strName + "---" + InfoCom.strPNPDeviceID;
        }

        public bool SearchNameComPort(int nIndex, ref string Name)
        {
            try
            {
                if (CSettingProgramm.bShowAllPort == false)
                {
                    for (int j = 0; j < InfoMassCom.Count; j++)//Поиск Адаптера
                    {
                        InfoCom = InfoMassCom[j];
                        // Takes the part of the device name after the description, e.g. Name "USB
                        // Serial Port (COM3)" with Description "USB Serial Port" gives " (COM3)",
                        // trimmed to "(COM3)" and appended to the display name.
                        string str = InfoCom.strName.Substring(InfoCom.strDescription.Length, InfoCom.strName.Length - InfoCom.strDescription.Length);
                        str = str.Trim();
                        // Matching "(COMn)" with both parentheses keeps COM1 from matching a
                        // device named with COM10.
                        if (InfoCom.strName.Contains("(" + m_NamePorts[nIndex] + ")"))
                        {
                            if (m_User == TypeProgramm.m_Developer)
                                FileNamePort.WriteTextFile("Add Port in the ComboBox --- " + InfoCom.strName + " " + InfoCom.strPNPDeviceID + " " + InfoCom.strDeviceID + " " + InfoCom.strDescription + " " + InfoCom.strCaption + " " + m_NamePorts[nIndex]);

                             // The matched device ID and port name are handed to the registry
                             // helper before the display name is built.
                             Register.SetNameDevice(InfoCom.strDeviceID, m_NamePorts[nIndex]);
                            Name = "Адаптер ПК" + str;
                            // Only matched ports are added, so indices here differ from
                            // m_NamePorts indices.
                            NameSearchPorts.Add(m_NamePorts[nIndex]);

                            Register.UpdateTimeDelay();
                            return true;
                        }
                    }
                }
                else //если обнаруживать все порты
                {
                    // With all ports shown, every valid index is accepted and NameSearchPorts
                    // stays untouched.
                    Name = m_NamePorts[nIndex];
                    return true;
                }
            }
            catch (Exception Ex)
            {
                // Any failure, including an index past m_NamePorts, is logged and reported as
                // false.
                CError.WriteErrorFile(Ex, true);
            }
            return false;
            
        }
        public string GetNameComPort(int nIndex)
        {
            if (CSettingProgramm.bShowAllPort == false)
            {
                // Here nIndex is a position among matched adapters, from 0 to CountPortPK()-1.
                return NameSearchPorts[nIndex];
            }
            else
            {
                return m_NamePorts[nIndex];
            }
        }

        public void GetSystemNameCom()
        {
            if (CSettingProgramm.bShowAllPort == false)
            {
                try
                {
                    // Resets both lists and rereads port names, so a repeated scan starts from
                    // scratch.
                    Clear();
                    // ConfigManagerErrorCode 0 limits the query to devices Windows reports as
                    // working.
                    string str = "SELECT * FROM Win32_PnPEntity WHERE ConfigManagerErrorCode = 0";
                    using (ManagementObjectSearcher res = new ManagementObjectSearcher(str))
                    using (ManagementObjectCollection Collection = res.Get())
                    foreach (ManagementObject o in Collection)
                    {
                        // Convert.ToString turns a missing caption into an empty string, so such
                        // devices are skipped instead of throwing.
                        if (Convert.ToString(o["Caption"]).Contains("COM")) //пропуск строк без Ком порта
                        {
                            InfoCom.strCaption = o["Caption"].ToString();
                            InfoCom.strDescription = o["Description"].ToString();
                            InfoCom.strDeviceID = o["DeviceID"].ToString();
                            InfoCom.strName = o["Name"].ToString();
                            InfoCom.strPNPDeviceID = o["PNPDeviceID"].ToString();
                            // Only device IDs whose first three characters are "FTD" are kept as
                            // adapters; all others are ignored.
                            if (InfoCom.strDeviceID.Substring(0, 3) == "FTD")
                            {
                                if (m_User == TypeProgramm.m_Developer)
                                    FileNamePort.WriteTextFile("Find Adpter  ---  " + InfoCom.strName + " " + InfoCom.strPNPDeviceID + " " + InfoCom.strDeviceID + " " + InfoCom.strDescription + " " + InfoCom.strCaption);
                                InfoMassCom.Add(InfoCom);
                            }
                        }
                    }
                }
                catch (Exception Ex)
                {
                    CError.WriteErrorFile(Ex, true);
                }
            }
        }
        public void Clear()
        {
            InfoMassCom.Clear();
            NameSearchPorts.Clear();
            m_NamePorts = SerialPort.GetPortNames();
        }
                
    }
}
