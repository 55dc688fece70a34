using System;
using System.IO;
using System.Windows.Forms;

namespace Base
{
    static class Program
    {
        // Запуск программы: один экземпляр, файл настроек, главное окно для типа прибора
        [STAThread]
        static void Main()
        {
            CMutixApi Mutix = new CMutixApi("GMIVUpdate");
            if (Mutix.IsAlreadyRunning())
            {
                MessageBox.Show("Программа уже запущена!", "", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            Application.EnableVisualStyles();
            try
            {
                // The base directory is used instead of the working directory, so Setting.ini and
                // CReadWriteFile's files are found however the program is launched.
                State.strPath_Direct = AppDomain.CurrentDomain.BaseDirectory;
                CReadWriteFile.SetPathFile(State.strPath_Direct);
                CReadAndSaveConfig Config = ReadSetting(Path.Combine(State.strPath_Direct, "Setting.ini"));
                // Exceptions from reading settings or from the form are caught below and written
                // by CError.WriteErrorFile.
                Application.Run(new MainForm(Config));
            }
            catch (Exception ex) { CError.WriteErrorFile(ex, true); }
            // Keeps Mutix reachable until Application.Run returns, so the JIT cannot treat it as
            // dead after the IsAlreadyRunning check and collect it while the window is still open.
            GC.KeepAlive(Mutix);
        }

        // Чтение файла настроек программы в CSettingProgramm
        public static CReadAndSaveConfig ReadSetting(string strPathIni)
        {
            CReadAndSaveConfig Config = new CReadAndSaveConfig();
            Config.SetPathIniFile(strPathIni);
            Config.ReadTypeProgram();
            Config.ReadIniFileVersion();
            Config.ReadIniFileNameProgramm();
            Config.ReadIniFileHwndWindow();
            Config.ReadIniFileProductName();
            Config.ReadIniFileTypeProgramm();
            return Config;
        }
    }
}
