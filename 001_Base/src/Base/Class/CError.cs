/*
 * Writes diagnostic text to four text files: errors, protocol entries, debug entries and received
 * data. Each call builds a new CReadWriteFile for its file name and passes it one line. The first
 * three methods prefix the text with the current local date and time. The received-data method
 * writes the string unchanged. Error logging can also show a message box.
 */
using System;
using System.Windows.Forms;

namespace Base
{
    public class CError
    {

        public CError()
        {
        }

      
        /// <summary>
        /// bShowMessage only decides whether a dialog appears; the file line is written in every
        /// case.
        /// </summary>
        public static void WriteErrorFile(Exception ex, bool bShowMessage = true)
        {
            DateTime dt = DateTime.Now;
            CReadWriteFile rwErrorHalper = new CReadWriteFile("ErrorList.txt", TypeProgramm.m_Developer, false);
            // Day and month are padded to two digits, and the "00" format never shortens the year,
            // so the year prints in full. The prefix is dd.MM.yyyy, two spaces, HH:mm:ss and one
            // space, then the message, a space and the stack trace.
            rwErrorHalper.WriteTextFile(
                dt.Day.ToString("00") +
                "." +
                dt.Month.ToString("00") +
                "." +
                dt.Year.ToString("00") +
                "  " + string.Format("{0:HH:mm:ss}", dt) +
                " " +
                ex.Message.ToString() +
                " " +
                ex.StackTrace.ToString());

            if (CSettingProgramm.GetTypeProgram()== TypeProgramm.m_Developer)
            {
                // In Developer mode the dialog always appears, even when the caller passed false.
                bShowMessage = true;
            }

            if (bShowMessage)
            {
                MessageBox.Show(ex.ToString(),  "", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }


        public static void WriteProtocolFile(string str)
        {
            DateTime dt = DateTime.Now;
            CReadWriteFile rwErrorHalper = new CReadWriteFile("Protocol.txt", TypeProgramm.m_Developer, false);
            // No separator is placed between the time and str, so the caller must supply any
            // leading space.
            rwErrorHalper.WriteTextFile(
                dt.Day.ToString("00") +
                "." +
                dt.Month.ToString("00") +
                "." +
                dt.Year.ToString("00") +
                "  " + string.Format("{0:HH:mm:ss}", dt) +
                str);
        }


        public static void WriteDebugeProtocolFile(string str)
        {
            DateTime dt = DateTime.Now;
            CReadWriteFile rwErrorHalper = new CReadWriteFile("debuge.txt", TypeProgramm.m_Developer, false);
            rwErrorHalper.WriteTextFile(
                dt.Day.ToString("00") +
                "." +
                dt.Month.ToString("00") +
                "." +
                dt.Year.ToString("00") +
                "  " + string.Format("{0:HH:mm:ss}", dt) +
                "-----" +
                str);
        }

        public static void WriteRecivelFile(string str)
        {
            // This method adds no timestamp; str is written exactly as given.
            CReadWriteFile rwErrorHalper = new CReadWriteFile("ReciveData.txt", TypeProgramm.m_Developer, false);
            rwErrorHalper.WriteTextFile(str);
        }
    }
}
