using System;

namespace Base
{
    /// <summary>
    /// Версия "a.b.c.d" файла конфигурации и программы:
    /// a - главный номер сборки, b - номер версии, c - номер сборки, d - редакция
    /// </summary>
    public class CVersionFileGM
    {
        private int[] m_nVersionFile = new int[4];     // версия открытого файла
        private int[] m_nVersionProgram = new int[4];  // версия программы

        /// <summary>
        /// The file version and the program version both start from the same string. SetVersion
        /// later changes only the file part.
        /// </summary>
        public CVersionFileGM(string strVersion)
        {
            SetVersion(strVersion);
            SetVersionProgram(strVersion);
        }

        /// <summary>
        /// Разобрать строку версии "a.b.c.d" (чего нет - 0)
        /// </summary>
        private void ParseVersion(string strVersion, int[] nVersion)
        {
            // Zeroing first means missing parts read as 0. For example, "2.5" gives {2,5,0,0}, and
            // null or empty gives all zeros.
            for (int i = 0; i < nVersion.Length; i++)
            {
                nVersion[i] = 0;
            }
            if (string.IsNullOrEmpty(strVersion))
            {
                return;
            }
            try
            {
                // Parts beyond the fourth are ignored: "1.2.3.4.5" gives {1,2,3,4}.
                string[] strNumber = strVersion.Trim().Split('.');
                for (int i = 0; i < nVersion.Length && i < strNumber.Length; i++)
                {
                    // A part that is not a number throws here. Parts parsed before it keep their
                    // values and the rest stay 0: "2.x.3" gives {2,0,0,0}, and the error is
                    // logged.
                    nVersion[i] = Convert.ToInt32(strNumber[i].Trim(), 10);
                }
            }
            catch (Exception ex)
            {
                CError.WriteErrorFile(ex, false);
            }
        }

        /// <summary>
        /// Установить версию файла конфигурации
        /// </summary>
        public void SetVersion(string strVersion)
        {
            ParseVersion(strVersion, m_nVersionFile);
        }

        /// <summary>
        /// Установить версию программы
        /// </summary>
        public void SetVersionProgram(string strVersion)
        {
            ParseVersion(strVersion, m_nVersionProgram);
        }

        /// <summary>
        /// Главный номер сборки файла (a)
        /// </summary>
        public int GetMainNumberBuid()
        {
            return m_nVersionFile[0];
        }

        /// <summary>
        /// Номер сборки файла (c)
        /// </summary>
        public int GetNumberBuid()
        {
            return m_nVersionFile[2];
        }

        /// <summary>
        /// Редакция файла (d)
        /// </summary>
        public int GetEdition()
        {
            return m_nVersionFile[3];
        }

        /// <summary>
        /// Номер сборки программы (c)
        /// </summary>
        public int GetNumberBuidProgram()
        {
            return m_nVersionProgram[2];
        }

        /// <summary>
        /// Редакция программы (d)
        /// </summary>
        public int GetEditionProgram()
        {
            return m_nVersionProgram[3];
        }
    }
}
