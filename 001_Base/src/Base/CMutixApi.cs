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
            catch
            {
                DialogMutex = new Mutex(true, strNameMutex);
                bm_OpenDialog = false;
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
