/*
 * Reads the LatencyTimer value of one device in the Enum keys of three HKLM control sets and, when
 * the settings allow, rewrites it to the configured delay. A caller first passes the device path
 * and the expected port name to SetNameDevice, then calls UpdateTimeDelay. UpdateTimeDelay runs
 * ReadKey and, if any key opened, SaveKey. ReadKey leaves the values it found in instance fields
 * that SaveKey then checks. The target delay and the on/off switch come from the static
 * CSettingProgramm.
 */
using System;
using System.Security;
using Microsoft.Win32;
using System.Security.AccessControl;
using System.Security.Principal;

namespace Base
{
    class CRegEdit
    {
        #region переменные для чтения реестра
        /// <summary>
        /// This field and the next two hold the LatencyTimer text read from control sets 001, 002
        /// and 003; a null or empty value makes SaveKey skip that set.
        /// </summary>
        private string m_loadString;
        private string m_loadString1;
        private string m_loadString2;
        /// <summary>
        /// Each opened key overwrites this, so after ReadKey it holds the PortName of the last key
        /// that opened.
        /// </summary>
        private string m_loadNamePort;
        private string m_NamePorta;
        /// <summary>
        /// Program type given to the constructor; when it equals TypeProgramm.m_User, SaveKey
        /// writes no protocol line.
        /// </summary>
        private TypeProgramm   m_User;
        /// <summary>
        /// SetNameDevice extends these paths in place, so Clear must restore them before each
        /// device or paths would keep growing.
        /// </summary>
        private string m_strPathKey1 = "SYSTEM\\ControlSet001\\Enum\\";
        private string m_strPathKey2 = "SYSTEM\\ControlSet002\\Enum\\";
        private string m_strPathKey3 = "SYSTEM\\ControlSet003\\Enum\\";
        #endregion

        public CRegEdit(TypeProgramm User)
        {
            m_User = User;
        }

        /// <summary>
        /// Drops the values of a previous device, so that stale LatencyTimer text cannot trigger a
        /// write to the wrong key.
        /// </summary>
        private void Clear()
        {
            m_strPathKey1 = "SYSTEM\\ControlSet001\\Enum\\";
            m_strPathKey2 = "SYSTEM\\ControlSet002\\Enum\\";
            m_strPathKey3 = "SYSTEM\\ControlSet003\\Enum\\";
            m_loadString = m_loadString1 = m_loadString2 = m_NamePorta = null;
        }

        #region SetDevice
        public void SetNameDevice(string str, string NamePorta)
        {
            Clear();
            // Example: for str "A\B" the first path becomes SYSTEM\ControlSet001\Enum\A\B\Device
            // Parameters.
            m_strPathKey1 += str + "\\" + "Device Parameters";
            m_strPathKey2 += str + "\\" + "Device Parameters";
            m_strPathKey3 += str + "\\" + "Device Parameters";
            m_NamePorta = NamePorta; 
        }

        /// <summary>
        /// SaveKey runs only when ReadKey opened at least one of the three keys.
        /// </summary>
        public bool UpdateTimeDelay()
        {
            if (ReadKey() == true)
            {
                SaveKey();
            }
            return false;
        }
        #endregion

        #region Read&Write Key
        private string m_TimeDelay = "20";

        /// <summary>
        /// Opens each control set read-only and returns true if any of the three keys exists,
        /// whether or not its PortName matched.
        /// </summary>
        public bool ReadKey()
        {
            RegistryKey regKey = null, regKey1 = null, regKey2 = null;

            #region  Чтение из реестра таймера
            try
            {
                regKey = Registry.LocalMachine.OpenSubKey(m_strPathKey1);
                regKey1 = Registry.LocalMachine.OpenSubKey(m_strPathKey2);
                regKey2 = Registry.LocalMachine.OpenSubKey(m_strPathKey3);
            
                if (regKey != null)
                {
                    // Convert.ToString turns a missing value (null) into an empty string, which
                    // SaveKey treats as nothing to change.
                    m_loadString = Convert.ToString(regKey.GetValue("LatencyTimer"));
                    m_loadNamePort = Convert.ToString(regKey.GetValue("PortName"));
                    // Ordinal, case-sensitive match: a key that reports "COM3" when "com3" is
                    // expected is blanked and left unwritten.
                    if (m_NamePorta != m_loadNamePort)
                    {
                        m_loadString = String.Empty;
                    }
                    regKey.Close();
                }
                if (regKey1 != null)
                {
                    m_loadString1 = Convert.ToString(regKey1.GetValue("LatencyTimer"));
                    m_loadNamePort = Convert.ToString(regKey1.GetValue("PortName"));
                    if (m_NamePorta != m_loadNamePort)
                    {
                        m_loadString1 = String.Empty;
                    }
                    regKey1.Close();
                }
                if (regKey2 != null)
                {
                    m_loadString2 = Convert.ToString(regKey2.GetValue("LatencyTimer"));
                    m_loadNamePort = Convert.ToString(regKey2.GetValue("PortName"));
                    if (m_NamePorta != m_loadNamePort)
                    {
                        m_loadString2 = String.Empty;
                    }
                    regKey2.Close();
                }
            }
            catch (Exception e)
            {
                CError.WriteErrorFile(e, true);
            }
            #endregion

            if ((regKey == null) && (regKey1 == null) && (regKey2 == null))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Does nothing when bSetDelayTime is false, as after CSettingProgramm.ResetParameter;
        /// otherwise it targets every control set whose stored text is non-empty.
        /// </summary>
        public void SaveKey()
        {
            if (CSettingProgramm.bSetDelayTime == false)
                return;

            m_TimeDelay = CSettingProgramm.strDelayTime;
            #region  Запись в реестр таймера
            try
            {
                RegistrySecurity rs = new RegistrySecurity();
                string strNameUser = System.Environment.UserDomainName + "\\" + System.Environment.UserName;
                rs.AddAccessRule(new RegistryAccessRule(strNameUser, RegistryRights.QueryValues | RegistryRights.SetValue | RegistryRights.CreateSubKey | RegistryRights.EnumerateSubKeys | RegistryRights.Notify | RegistryRights.ReadPermissions, 
                                                                     InheritanceFlags.None, PropagationFlags.None, AccessControlType.Allow));
                RegistryKey regKey, regKey1, regKey2;

                // Both strings go through Convert.ToInt32, so "16" against "40" causes a write
                // while "040" against "40" does not. Non-numeric text throws into the catch and
                // skips the remaining sets.
                if ((!String.IsNullOrEmpty(m_loadString)) && (Convert.ToInt32(m_loadString) != Convert.ToInt32(m_TimeDelay)))
                {
                    // CreateSubKey opens the key for writing and creates it if it is missing; HKLM
                    // writes normally need elevated rights, and a refusal throws into the same
                    // catch.
                    regKey = Registry.LocalMachine.CreateSubKey(m_strPathKey1, RegistryKeyPermissionCheck.ReadWriteSubTree);
                    regKey.SetValue("LatencyTimer", m_TimeDelay, RegistryValueKind.DWord);
                    regKey.Close();
                    // The old and new value go to the protocol for every program type except
                    // TypeProgramm.m_User.
                    if (m_User != TypeProgramm.m_User)
                        CError.WriteProtocolFile(" Настройка порта " + m_NamePorta +  ": Время ожидания подключения к порту увеличено с " + m_loadString + "(мсек) до " + m_TimeDelay + " (мсек)");
                }
                if ((!String.IsNullOrEmpty(m_loadString1)) && (Convert.ToInt32(m_loadString1) != Convert.ToInt32(m_TimeDelay)))
                {
                    regKey1 = Registry.LocalMachine.CreateSubKey(m_strPathKey2, RegistryKeyPermissionCheck.Default, rs);
                    regKey1.SetValue("LatencyTimer", m_TimeDelay, RegistryValueKind.DWord);
                    regKey1.Close();
                    if (m_User != TypeProgramm.m_User)
                        CError.WriteProtocolFile(" Настройка порта " + m_NamePorta + ": Время ожидания подключения к порту увеличено с " + m_loadString1 + "(мсек) до " + m_TimeDelay + " (мсек)");
                }
                if ((!String.IsNullOrEmpty(m_loadString2)) && (Convert.ToInt32(m_loadString2) != Convert.ToInt32(m_TimeDelay)))
                {
                    regKey2 = Registry.LocalMachine.CreateSubKey(m_strPathKey3, RegistryKeyPermissionCheck.ReadWriteSubTree, rs);
                    regKey2.SetValue("LatencyTimer", m_TimeDelay, RegistryValueKind.DWord);
                    regKey2.Close();
                    if (m_User != TypeProgramm.m_User)
                        CError.WriteProtocolFile(" Настройка порта " + m_NamePorta + ": Время ожидания подключения к порту увеличено с " + m_loadString2 + "(мсек) до " + m_TimeDelay + " (мсек)");
                }
            }
            catch (Exception e)
            {
                CError.WriteErrorFile(e, true);
            }
            #endregion
        }
        #endregion
    }
}
