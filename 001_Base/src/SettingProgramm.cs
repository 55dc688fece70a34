/*
 * Holds program-wide settings in static fields whose initial values are the defaults, so every
 * part of the program shares one copy. The values are reached through static properties and
 * Get/Set method pairs. CRegEdit reads strDelayTime and bSetDelayTime here to decide whether and
 * what to write into the registry. ResetParameter replaces the defaults with a neutral set; for
 * example, it turns the delay switch off. Most values are stored and returned unchanged; the
 * window handle text is normalised and parsed.
 */
using System;

namespace Base
{
    public class CSettingProgramm
    {
        /// <summary>
        /// Unlike the field initialisers ("40" and true), this sets the delay to "0" and
        /// bSetDelayTime to false, so CRegEdit.SaveKey returns at once after a reset. The empty
        /// strHwndProgramm still reads back as 0.
        /// </summary>
        public static void ResetParameter()
        {
            strDelayTime = "0";
            bSetDelayTime = false;
            User = TypeProgramm.m_User;
            eTypeDevice = TypeDeviceGM.Unidentified;
            bShowAllPort = false;
            bShowListAdapter = false;
            bSaveReciveData = false;
            bUpdateSoft = false;
            bVisibleLogGM = false;
            strPathFileUpdate = string.Empty;
            strVersionProgramm = "0.0.0.0";
            strNameProgramm = string.Empty;
            strHwndProgramm = string.Empty;
            strProductName = string.Empty;
        }

        /// <summary>
        /// Each assignment writes a field's current value back through its own property, so
        /// creating an instance leaves every setting as it was.
        /// </summary>
        public CSettingProgramm()
        {
            strDelayTime = _strDelayTime;
            bSetDelayTime = _bSetDelayTime;
            bShowAllPort = _bShowAllPort;
            bSaveReciveData = _bSaveReciveData;
            bUpdateSoft = _bUpdateSoft;
            bVisibleLogGM = _bVisibleLogGM;
            User = _eUser;
            eTypeDevice = _eTypeDevice;
            bShowListAdapter = _bShowListAdapter;
            strPathFileUpdate = _strPathFileUpdate;
            strVersionProgramm = _strVersionProgramm;
            strNameProgramm = _strNameProgramm;
            strHwndProgramm = _strHwndProgramm;
            strProductName = _strProductName;
        }

        #region Public Member

        /// <summary>
        /// CRegEdit parses this text with Convert.ToInt32, so it must hold a whole number.
        /// </summary>
        private static string _strDelayTime = "40";
        /// <summary>
        /// CRegEdit.SaveKey checks this switch first; false stops every registry write.
        /// </summary>
        private static bool _bSetDelayTime = true;

        /// <summary>
        /// When this is m_User, GetNameTypeText returns empty text unless bSetting is true.
        /// </summary>
        private static TypeProgramm _eUser = TypeProgramm.m_User;
        private static TypeDeviceGM _eTypeDevice = TypeDeviceGM.Unidentified;

        private static bool _bShowAllPort = false;
        private static bool _bShowListAdapter = false;
        private static bool _bSaveReciveData = false;
        private static bool _bUpdateSoft = false;
        private static bool _bVisibleLogGM = false;
        private static string _strPathFileUpdate = String.Empty;
        private static string _strVersionProgramm = "0.0.0.0";
        private static string _strNameProgramm = String.Empty;
        private static string _strHwndProgramm = String.Empty;
        private static string _strProductName = String.Empty;

        #endregion

        #region Public Properties

        public static string strDelayTime
        {
            get { return _strDelayTime; }
            set { _strDelayTime = value; }
        }

        public static bool bSetDelayTime
        {
            get { return _bSetDelayTime; }
            set { _bSetDelayTime = value; }
        }

        public static bool bShowAllPort
        {
            get { return _bShowAllPort; }
            set { _bShowAllPort = value; }
        }

        public static bool bShowListAdapter
        {
            get { return _bShowListAdapter; }
            set { _bShowListAdapter = value; }
        }
        #endregion


        #region Private Properties
        /// <summary>
        /// Outside this class, these private properties are reached only through the Set/Get/Is
        /// methods below.
        /// </summary>
        private static bool bVisibleLogGM
        {
            get { return _bVisibleLogGM; }
            set { _bVisibleLogGM = value; }
        }
        private static bool bUpdateSoft
        {
            get { return _bUpdateSoft; }
            set { _bUpdateSoft = value; }
        }
        private static bool bSaveReciveData
        {
            get { return _bSaveReciveData; }
            set { _bSaveReciveData = value; }
        }
        private static TypeDeviceGM eTypeDevice
        {
            get { return _eTypeDevice; }
            set { _eTypeDevice = value; }
        }
        private static string strProductName
        {
            get { return _strProductName; }
            set { _strProductName = value; }
        }
        private static string strHwndProgramm
        {
            get { return _strHwndProgramm; }
            set { _strHwndProgramm = value; }
        }
        private static string strNameProgramm
        {
            get { return _strNameProgramm; }
            set { _strNameProgramm = value; }
        }
        private static string strVersionProgramm
        {
            get { return _strVersionProgramm; }
            set { _strVersionProgramm = value; }
        }
        private static TypeProgramm User
        {
            get { return _eUser; }
            set { _eUser = value; }
        }
        private static string strPathFileUpdate
        {
            get { return _strPathFileUpdate; }
            set { _strPathFileUpdate = value; }
        }

        #endregion

        #region Public Method
        public static void SetVisibleLogGM(bool bVisible)
        {
            bVisibleLogGM = bVisible;
        }
        public static bool IsVisibleLogGM()
        {
            return bVisibleLogGM;
        }
        /// <summary>
        /// Called without an argument, it turns the flag on.
        /// </summary>
        public static void SetUpdateSoft(bool bUpdate = true)
        {
            bUpdateSoft = bUpdate;
        }
        public static bool GetUpdateSoft()
        {
            return bUpdateSoft; 
        }
        public static void SetTypeDeviceUpdate(TypeDeviceGM type)
        {
            eTypeDevice = type;
        }
        public static TypeDeviceGM GetTypeDeviceUpdate()
        {
            return eTypeDevice;
        }
        public static void SetProductName(string strName)
        {
            strProductName = strName;
        }
        public static string GetProductName()
        {
            return strProductName;
        }
        /// <summary>
        /// Null or empty input is stored as "0", so an empty handle reads back as 0 instead of
        /// failing to parse.
        /// </summary>
        public static void SetHwndProgramm(string strName)
        {
            if (!String.IsNullOrEmpty(strName))
            {
                strHwndProgramm = strName;
                return;
            }
            strHwndProgramm = "0";
        }
        /// <summary>
        /// Example: "12345" gives 12345 and empty gives 0; non-numeric text throws FormatException,
        /// and a value beyond the int range throws OverflowException.
        /// </summary>
        public static int GetHwndProgramm()
        {
            return Convert.ToInt32(String.IsNullOrEmpty(strHwndProgramm) ? "0" : strHwndProgramm);
        }
        public static void SetVersionProgramm(string strName)
        {
            strVersionProgramm = strName;
        }
        public static string GetVersionProgramm()
        {
            return strVersionProgramm;
        }
        public static void SetNameProgramm(string strName)
        {
            strNameProgramm = strName;
        }
        public static string GetNameProgramm()
        {
            return strNameProgramm;
        }
        /// <summary>
        /// CRegEdit instances keep the type passed to their constructor, so this call does not
        /// change whether they write protocol lines.
        /// </summary>
        public static void SetTypeProgram(TypeProgramm Typ)
        {
            User = Typ;
        }
        public static TypeProgramm GetTypeProgram()
        {
            return User;
        }
        public static string GetPathUpdate()
        {
            return strPathFileUpdate;
        }
        public static void SetPathUpdate(string str)
        {
            strPathFileUpdate = str;
        }
        public static bool IsSaveReciveDataInFile()
        {
            return bSaveReciveData;
        }
        public static void SetReciveDataInFile(bool bState)
        {
            bSaveReciveData = bState;
        }
        /// <summary>
        /// Picks a label from DescriptionTypDevice.NameUser by program type: m_Reg takes index 1,
        /// m_Developer 2 and m_Debug 3, and any type not handled here keeps index 0.
        /// </summary>
        public static string GetNameTypeText(bool bSetting = false)
        {
            string strUser = DescriptionTypDevice.NameUser[0];

            if (GetTypeProgram() == TypeProgramm.m_Reg)
            {
                strUser = DescriptionTypDevice.NameUser[1];
            }
            else if (GetTypeProgram() == TypeProgramm.m_Developer)
            {
                strUser = DescriptionTypDevice.NameUser[2];
            }
            else if (GetTypeProgram() == TypeProgramm.m_Debug)
            {
                strUser = DescriptionTypDevice.NameUser[3];
            }
            else if (GetTypeProgram() == TypeProgramm.m_User)
            {
                // For m_User the label is empty, or index 4 when bSetting is true.
                strUser = "";
                if (bSetting == true)
                    strUser = DescriptionTypDevice.NameUser[4];
            }

            return strUser;
        }


        #endregion
    }
}
