/*
 * Reads four SMS menu visibility flags from the "SMS" section of the ini source into a
 * VisibleMenuSMS value, and returns the program mode text.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using PassportEditControl;

namespace Base
{
    public partial class CReadAndSaveConfig
    {
        /// <summary>
        /// Returned unchanged by GetTextProgram, so callers get null until the field is assigned.
        /// </summary>
        private string m_strText;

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
            // Every field of this struct local must be assigned before it is returned, so each
            // flag starts at false and stays false when its key is empty or missing.
            SMS.bMenuForProgram = false;
            if (!String.IsNullOrEmpty(Value))
            {
                // Convert.ToBoolean accepts "True" or "False" in any letter case; other text such
                // as "1" or "yes" throws FormatException, which leaves this method.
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
        /// Получить текст режима работы программы
        /// </summary>
        /// <returns></returns>
        public string GetTextProgram()
        {
            return m_strText;
        }
        //запись и чтение
    }
}
