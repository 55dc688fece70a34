using System;

namespace Base
{
    /// <summary>
    /// Three parallel arrays of fixed length count, addressed by the same index.
    /// </summary>
    public class CCoodeStateDevice
    {
        private string[] RGS;
        private string[] RGSU;
        private bool[] RGSChek;
        public CCoodeStateDevice(int count)
        {
            RGS  = new string[count]; //Инициализация масива
            RGSU = new string[count]; //Инициализация масива
            RGSChek = new bool[count];//Инициализация масива
        }
        public void SetRGS(string str,int index)
        {
            // Only the upper bound is checked. A negative index throws inside the try and is
            // logged.
            if (index >= RGS.Length)//если такого адреса нету в масиве
                return;
            // A null or empty string leaves the old value, so a slot can only be emptied through
            // ClearRGS.
            if (string.IsNullOrEmpty(str))//если строка пуста, то не записывать и не обрабатывать
                return;
            try
            {
                RGS[index] = str;
            }
            catch (Exception Ex)
            {
                CError.WriteErrorFile(Ex, true);
            }
        }
        public void SetRGSU(string str, int index)
        {
            if (index >= RGSU.Length)//если такого адреса нету в масиве
                return;
            if (string.IsNullOrEmpty(str))//если строка пуста, то не записывать и не обрабатывать
                return;
            try
            {
                RGSU[index] = str;
            }
            catch (Exception Ex)
            {
                CError.WriteErrorFile(Ex, true);
            }
        }
        public void SetRGSChek(bool str, int index)
        {
            if (index >= RGSChek.Length)//если такого адреса нету в масиве
                return;
            try
            {
                RGSChek[index] = str;
            }
            catch (Exception Ex)
            {
                CError.WriteErrorFile(Ex, true);
            }
        }
        public string GetRgs(int index)
        {
            // An out-of-range index returns null, the same as an unset slot. A negative index
            // throws to the caller.
            if (index >= RGS.Length)//если такого адреса нету в масиве
                return null;
            return RGS[index];
        }
        public string GetRgsU(int index)
        {
            if (index >= RGSU.Length)//если такого адреса нету в масиве
                return null;
            return RGSU[index];
        }
        public bool GetRGSChek(int index)
        {
            // Out of range gives false, which looks the same as an unchecked slot.
            if (index >= RGSChek.Length)//если такого адреса нету в масиве
                return false;
            return RGSChek[index];
        }
        /// <summary>
        /// This is the array length fixed in the constructor, not the number of filled slots.
        /// </summary>
        public int GetCount()
        {//количество записанных протоколов
            return RGS.Length;
        }
        public void ClearRGS()
        {//очистка масива
            try 
            {
                for (int i = 0; i < RGS.Length; i++)
                {
                    RGS[i] = null;
                }
            }
            catch (Exception Ex)
            {
                CError.WriteErrorFile(Ex, true);
            }
        }
        public void ClearRGSU()
        {//очистка масива
            try
            {
                for (int i = 0; i < RGSU.Length; i++)
                {
                    RGSU[i] = null;
                }
            }
            catch (Exception Ex)
            {
                CError.WriteErrorFile(Ex, true);
            }
        }

        public void ClearRGSChek()
        {
            try
            {
                for (int i = 0; i < RGSChek.Length; i++)
                {
                    RGSChek[i] = false;
                }
            }
            catch (Exception Ex)
            {
                CError.WriteErrorFile(Ex, true);
            }
        }
        /// <summary>
        /// Resets all three arrays, so the slots of one index stay consistent.
        /// </summary>
        public void ClearAll_RGSAndRGSU()
        {
            ClearRGS();
            ClearRGSU();
            ClearRGSChek();
        }
    }
}
