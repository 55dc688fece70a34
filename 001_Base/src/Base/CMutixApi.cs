/*
 * Detects a second running instance through a named system-wide mutex. The constructor either
 * opens an existing mutex or creates and owns a new one, and IsAlreadyRunning reports which
 * happened.
 */
using System;
using System.Threading;
using System.Windows.Forms;

namespace Base
{
    public class CMutixApi
    {
        public CMutixApi(string strNameMutix)
        { 
            // Wraps the name in braces under the Global prefix, e.g. "App" becomes "Global\{App}",
            // so all sessions see the same mutex.
            string strNameMutex = string.Format("Global\\{{{0}}}", strNameMutix);

            try
            {
                m_Mutex = Mutex.OpenExisting(strNameMutex);
                m_bAlreadyRunning = true;
            }
            catch (UnauthorizedAccessException)
            {
                m_bAlreadyRunning = true; // мьютекс есть, но без прав на него: его держит экземпляр другого пользователя
            }
            catch
            {
                bool bCreatedNew;
                m_Mutex = new Mutex(true, strNameMutex, out bCreatedNew);
                m_bAlreadyRunning = !bCreatedNew; // создан другим экземпляром между проверкой и созданием
            }
        }

        public bool IsAlreadyRunning()
        {
            try
            {
                return m_bAlreadyRunning;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Holds the created mutex for as long as this object lives.
        /// </summary>
        Mutex m_Mutex;
        bool m_bAlreadyRunning = false;
    }
}
