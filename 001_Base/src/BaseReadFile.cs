/*
 * Appends text lines to a file and parses device records from one, but only for developer users or
 * instances built with bSetTypeDeveloper. For anyone else the constructor stores no path and both
 * operations return at once. The path is the static prefix from SetPathFile joined to the given
 * name, so SetPathFile must run before construction for the prefix to apply. ReadTextFile fills
 * the InfoAboutDeviceFromFile fields from header tags and splits later lines into length-prefixed
 * records for the caller's list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.IO;

namespace Base
{
    public class CReadWriteFile
    {
        private string m_strFile;

        public CReadWriteFile(string strName, TypeProgramm User, bool bSetTypeDeveloper = false)
        {
            m_User = User;
            m_bSetTypeDeveloper = bSetTypeDeveloper;
            if (User != TypeProgramm.m_Developer && bSetTypeDeveloper == false)
                return;

            // Plain concatenation, so the prefix must end with a path separator, e.g. "Logs\" plus
            // "a.txt" gives "Logs\a.txt".
            if (!string.IsNullOrEmpty(m_strPath) && !string.IsNullOrEmpty(strName))
            {
                m_strFile = m_strPath + strName;
            }
            else
            {
                m_strFile = strName;
            }
        }

        public void WriteTextFile(string Text)
        {
            if (m_User != TypeProgramm.m_Developer && m_bSetTypeDeveloper == false)
                return;

            // Instances forced into developer mode may have been built without a name; they fall
            // back to a fixed file name under the same prefix.
            if (m_bSetTypeDeveloper == true)
            {
                if (string.IsNullOrEmpty(m_strFile))
                {
                    if (!string.IsNullOrEmpty(m_strPath))
                    {
                        m_strFile = m_strPath + "FileSaveTxtApc.txt";
                    }
                    else
                    {
                        m_strFile = "FileSaveTxtApc.txt";
                    }
                }
            }            

            // AppendText creates the file if needed; opening and closing on each call means every
            // line is on disk before the method returns.
            write_text = File.AppendText(m_strFile);
            write_text.WriteLine(Text);
            write_text.Close();
        }

        public void ReadTextFile(ref List<DataFromFile> Data)
        {
            if (m_User != TypeProgramm.m_Developer && m_bSetTypeDeveloper == false)
                return;
            read_text = new StreamReader(m_strFile);
            string line = string.Empty;
            int i, j;
            string Str;
            DataFromFile MassData = new DataFromFile();
            try
            {
                // Reading stops at end of file or at the first empty line.
                while (line != null)
                {
                    line = read_text.ReadLine();
                    if (String.IsNullOrEmpty(line))
                        break;
                    if (line.Contains("TypeDevice:"))
                    {
                        line = line.Replace("<TypeDevice:", "");                        
                        line = line.Replace(">", "");
                        // E.g. "<TypeDevice:ABC>" stores "ABC".
                        InfoAboutDeviceFromFile.strTypeDevice = line.Trim();
                    }
                    else if (line.Contains("VersionSoft:"))
                    {
                        line = line.Replace("<VersionSoft:", "");
                        line = line.Replace(">", "").Trim();
                        // E.g. "<VersionSoft:3.14>" is reduced to "3.14" with the dot at index 1,
                        // giving version "3" and revision "14"; a value without a dot ends the
                        // whole read.
                        i = line.IndexOf(".");
                        if (i < 0)
                        {
                            read_text.Close();
                            return;
                        }
                        InfoAboutDeviceFromFile.strVersionSoft = line.Trim().Substring(0, i);
                        i = i + 1;
                        InfoAboutDeviceFromFile.strRevisionSoft = line.Trim().Substring(i, line.Length - i);
                    }
                    else if (line.Contains("VersionPCB"))
                    {
                        line = line.Replace("<VersionPCB:", "");
                        line = line.Replace(">", "").Trim();
                        j = line.IndexOf(".");
                        if (j < 0)
                        {
                            read_text.Close();
                            return;
                        }
                        // Same split as the software version, applied to the board version.
                        InfoAboutDeviceFromFile.strVersionHard = line.Trim().Substring(0, j);
                        j = j + 1;
                        InfoAboutDeviceFromFile.strRevisionHard = line.Trim().Substring(j, line.Length - j);
                    }
                    else if (!String.IsNullOrEmpty(InfoAboutDeviceFromFile.strVersionSoft) &&
                        !String.IsNullOrEmpty(InfoAboutDeviceFromFile.strTypeDevice))
                    {
                        // Data lines are only parsed once both the device type and the software
                        // version are known.
                        Str = line;
                        InfoAboutDeviceFromFile.strValue = line;
                        while (!String.IsNullOrEmpty(Str))
                        {
                            // Each record is 4 hex digits giving a count N followed by 2N
                            // characters, e.g. "0002ABCD" yields strByte "0002" and strInfo
                            // "ABCD"; records repeat until the line is used up.
                            MassData.strByte = Str.Substring(0, 4);
                            Str = Str.Remove(0, 4);
                            MassData.strInfo = Str.Substring(0, Convert.ToInt32(MassData.strByte,16) * 2);
                            Str = Str.Remove(0, Convert.ToInt32(MassData.strByte, 16) * 2);
                            Data.Add(MassData);                            
                        }
                    }
                }
            }
            catch (Exception Ex)
            {
                // A malformed record, such as a count longer than the remaining text, is logged
                // and ends the read; records already added stay in the list.
                CError.WriteErrorFile(Ex, true);
            }
            read_text.Close();
        }

        public static void SetPathFile(string strPath)
        {
            m_strPath = strPath;
        }

        StreamWriter write_text;
        StreamReader read_text;       
        private bool m_bSetTypeDeveloper;
        private TypeProgramm m_User;
        /// <summary>
        /// Shared by all instances and set through SetPathFile.
        /// </summary>
        private static string m_strPath;

        
        #region Деструктор

        ~CReadWriteFile()
        {
            m_bSetTypeDeveloper = false;
        }

        #endregion
    }
}
