using System;
using System.Threading;
using System.Windows.Forms;

namespace Base
{
    public class CMutixApi
    {
        public CMutixApi(string strNameMutix)
        { 
            string strNameMutex = string.Format("Global\\{{{0}}}", strNameMutix);

            try
            {
                DialogMutex = Mutex.OpenExisting(strNameMutex);
                bm_OpenDialog = true;
            }
            catch (UnauthorizedAccessException)
            {
                bm_OpenDialog = true; // мьютекс есть, но без прав на него: его держит экземпляр другого пользователя
            }
            catch
            {
                bool bCreatedNew;
                DialogMutex = new Mutex(true, strNameMutex, out bCreatedNew);
                bm_OpenDialog = !bCreatedNew; // создан другим экземпляром между проверкой и созданием
            }
        }

        public bool IsOpenDialog()
        {
            try
            {
                return bm_OpenDialog;
            }
            catch
            {
                return false;
            }
        }

        Mutex DialogMutex;
        bool bm_OpenDialog = false;
    }
}
