/*
 * Thin wrapper over the Windows private profile functions in kernel32. Each instance is bound to
 * one ini path, set in the constructor or later by SetPathCIniFiles. Every read or write goes
 * straight to that file, with no caching in between.
 */
using System.Text;
using System.Runtime.InteropServices;

namespace Base
{
    class CIniFiles
    {
        #region Функции

        [DllImport("kernel32")]
        private static extern long WritePrivateProfileInt(string Section, string Key, int Value, string FilePath);

        [DllImport("kernel32")]
        private static extern long WritePrivateProfileString(string Section, string Key, string Value, string FilePath);

        [DllImport("kernel32")]
        private static extern int GetPrivateProfileInt(string Section, string Key, int Default, string FilePath);


        [DllImport("kernel32")]
        private static extern int GetPrivateProfileString(string Section, string Key, string Default,
            StringBuilder retVal, int Size, string FilePath);

        #endregion
        #region Поля

        /// <summary>
        /// Path passed to every profile call; a bare file name without a directory is resolved by
        /// Windows against the Windows directory, not the working directory.
        /// </summary>
        private string File = "";

        #endregion

        #region Конструкторы

        //Конструктор класса для прямой работи с данными ini-файла
        public CIniFiles(string IniFile)
        {
            File = IniFile;
        }

        #endregion

        #region Методы

        // Метод, считывающий строковое значение из Ini-файла
        public string ReadString(string Section, string Key, string Default)
        {
            // Values longer than the 255-character buffer come back truncated.
            StringBuilder B = new StringBuilder(255);
            GetPrivateProfileString(Section, Key, Default, B, 255, File);
            return B.ToString();
        }
        // Метод, считывающий целочисленное значение из Ini-файла
        public int ReadInt(string Section, string Key, int Default)
        {
            // Returns Default when the section or key is absent.
            return GetPrivateProfileInt(Section, Key, Default, File);
        }

        // Метод, записывающий строковое значение в Ini-файл
        public void WriteString(string Section, string Key, string Value)

        {
            WritePrivateProfileString(Section, Key, Value, File);
        }

        // Метод, записывающий целочисленное значение в Ini-файл
        public void WriteInt(string Section, string Key, int Value)
        {
            // Integers are stored as decimal text, which ReadInt can read back.
            WritePrivateProfileString(Section, Key, Value.ToString(), File);
        }

        #endregion

        public void SetPathCIniFiles(string IniFile)
        {
            File = IniFile;
        }
    }
}
