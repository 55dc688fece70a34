/*
 * Keeps device-related state for the larger Data class. It stamps the current time as whole
 * seconds since 1970 into a byte buffer. It de-duplicates TM key strings while a key base is read
 * in one pass, using one of two array sets chosen by State.offsetForSaveKey. It turns relay, key
 * and zone type enums into short display labels and device line types into numeric codes. It
 * resizes per-device relay lists when a relay module is added or removed. Most methods catch
 * exceptions, hand them to CError.WriteErrorFile and fall back to a default result, so a failure
 * shows up as that default rather than as a thrown exception.
 */
using System;
using System.Windows.Forms;
using System.Management;

namespace Base
{
  internal partial class Data
  {
    /// <summary>
    /// Функция установки даты в массиве байт
    /// </summary>
    /// <param name="byArray"></param>
    public void SetDateTime(ref byte[] byArray)
    {
      // Any exception here, including an index past the end of byArray, is logged and swallowed,
      // and bytes already copied stay written.
      try
      {
        DateTime dt = System.DateTime.Now;
        // The epoch is parsed from text and subtracted from local time, so the value counts
        // seconds from local midnight of 1970-01-01. For example, a Now of 1970-01-02 00:00:00
        // gives 86400.
        DateTime base_dt = System.DateTime.Parse("01-01-1970 0:0:0");
        byte[] res = new byte[4];        
        // Convert.ToInt32 rounds the fractional seconds to the nearest integer and throws
        // OverflowException once the span exceeds int.MaxValue seconds.
        int real = Convert.ToInt32((dt - base_dt).TotalSeconds);
        // The buffer allocated on the line above is replaced by whatever NumberToHiLow returns, so
        // the copy length below follows that array's length.
        res = NumberToHiLow(real);         
        // The bytes go into byArray from index 6 onward, so byArray needs at least 6 + res.Length
        // elements; for a 4-byte result that means indexes 6 to 9.
        for (int i = 0; i < (res.Length); i++)
          byArray[i + 6] = res[i];

      }
      catch (System.Exception ex)
      { CError.WriteErrorFile(ex, true); }
    }
#region ---Функции для чтения базы ТМ ключей в один прогон файла---
    /// <summary>
    /// Функция получения ключа из класса памяти для сравнения ТМ ключей
    /// </summary>
    /// <param name="i">номер имитовставки</param>
    /// <param name="j">номер ТМ ключа</param>
    public string GetKeyTM(int i, int j)
    {
      // An offset of 0 reads the main key table, and every other offset value reads the port
      // table.
      if (State.offsetForSaveKey == 0)
        return ArrayKeyTm[i, j];
      return ArrayPortKeyTm[i, j];
    }
    /// <summary>
    /// Функция установки ключа в классе памяти
    /// </summary>
    /// <param name="i">номер имитовставки</param>
    /// <param name="j">номер ТМ ключа</param>
    /// <param name="str">значение для сохранения</param>
    public void SetKeyTM(int i, int j, string str)
    {
      // Unlike GetKeyTM, only 33 reaches the port table, so a store with any offset other than 0
      // or 33 is silently dropped.
      if (State.offsetForSaveKey == 0)
        ArrayKeyTm[i, j] = str;
      else if (State.offsetForSaveKey == 33)
        ArrayPortKeyTm[i, j] = str;
    }
    /// <summary>
    /// Resets the duplicate-search state before a new pass over the key base. It must run before
    /// the FindKeyTM calls of that pass, or keys from the previous pass are reported as duplicates.
    /// </summary>
    public void ClearFindKeyTm()
    {
      try
      {

        // Offset 0 has 240 slots and an 8 by 30 index. Any non-zero offset clears the 256-slot
        // port arrays and their 8 by 32 index.
        if (State.offsetForSaveKey == 0)
        {
          for (int i = 0; i < 240; i++)
            ArrayRepitionKeyTm[i] = null;
          for (int i = 0; i < 8; i++)
            for (int n = 0; n < 30; n++)
              ArrayKeyTmIndex[i, n] = null;
        }
        else
        {
          for (int i = 0; i < 256; i++)
            ArrayPortRepitionKeyTm[i] = null;
          for (int i = 0; i < 8; i++)
            for (int n = 0; n < 32; n++)
              ArrayPortKeyTmIndex[i, n] = null;
        }
      }
      catch (System.Exception ex)
      { CError.WriteErrorFile(ex, true); }
    }
    /// <summary>
    /// Returns true when str is already stored in the active table. Otherwise it stores str in the
    /// first empty slot, records that slot number as text at [sNumberImemTM, sNumberSh] of the
    /// index array, and returns false.
    /// </summary>
    public bool FindKeyTM(string str, int sNumberImemTM, int sNumberSh)
    {
      int find = 0;
      // Stays -1 when the table has no null slot; indexing with -1 below then throws, the
      // exception is logged, and the method returns false without storing the key.
      int fisrt_number = -1;
      try
      {
        if (State.offsetForSaveKey == 0)
        {
          for (int i = 0; i < 240; i++)
          {
            // A null or empty str never counts as a match, so it is never reported as a duplicate
            // and each call with it takes a free slot path instead.
            if ((ArrayRepitionKeyTm[i] == str) && (!String.IsNullOrEmpty(ArrayRepitionKeyTm[i])))
            {
              find++;
            }
            else if (ArrayRepitionKeyTm[i] == null)
              if (fisrt_number == -1)
                fisrt_number = i;
          }
          // Example: slots 0 and 1 hold "A" and "B" and slot 2 is null. FindKeyTM("C", 1, 4)
          // writes "C" to slot 2, sets ArrayKeyTmIndex[1, 4] to "2" and returns false. A second
          // call with "C" returns true.
          if (find > 0)
          {
            return true;
          }
          else
            if (find == 0)
            {
              ArrayRepitionKeyTm[fisrt_number] = str;
              ArrayKeyTmIndex[sNumberImemTM, sNumberSh] = Convert.ToString(fisrt_number);
            }
        }
        else if (State.offsetForSaveKey == 33)
        {
          for (int i = 0; i < 256; i++)
          {
            if ((ArrayPortRepitionKeyTm[i] == str) && (!String.IsNullOrEmpty(ArrayPortRepitionKeyTm[i])))
            {
              find++;
            }
            else if (ArrayPortRepitionKeyTm[i] == null)
              if (fisrt_number == -1)
                fisrt_number = i;
          }
          if (find > 0)
          {
            return true;
          }

          else
            if (find == 0)
            {
              ArrayPortRepitionKeyTm[fisrt_number] = str;
              ArrayPortKeyTmIndex[sNumberImemTM, sNumberSh] = Convert.ToString(fisrt_number);
            }

        }
      }
      catch (System.Exception ex)
      { CError.WriteErrorFile(ex, true); }
      // False covers three cases: a newly stored key, a logged exception, and an offset that is
      // neither 0 nor 33, where nothing is searched or stored.
      return false;
    }
#endregion


#region ---Функции парсинга данных для Длла---
    /// <summary>
    /// Each branch calls GetTypeRelay again rather than caching the value. m_Firefighter and m_Fire
    /// both produce the same label.
    /// </summary>
    public string GetTypeRelayTextReduction(int index)
    {
      try
      {
        if (GetTypeRelay(index) == TypeRelayDevice.m_Protective)
          return "ОХРАНА";
        else if (GetTypeRelay(index) == TypeRelayDevice.m_ProtectiveAlarm)
          return "ТРЕВОГА";
        else if (GetTypeRelay(index) == TypeRelayDevice.m_Firefighter)
          return "ПОЖАР";
        else if (GetTypeRelay(index) == TypeRelayDevice.m_Technological)
          return "ТЕХНОЛОГ";
        else if (GetTypeRelay(index) == TypeRelayDevice.m_Fault)
          return "НЕИСПРАВ";
        else if (GetTypeRelay(index) == TypeRelayDevice.m_Attention)
          return "ВНИМАНИЕ";
        else if (GetTypeRelay(index) == TypeRelayDevice.m_Start)
          return "СТАРТ";
        else if (GetTypeRelay(index) == TypeRelayDevice.m_Starting)
          return "ПУСК";
        else if (GetTypeRelay(index) == TypeRelayDevice.m_Fire)
          return "ПОЖАР";
      }
      catch (System.Exception ex)
      { CError.WriteErrorFile(ex, true); }
      // Reached for any unmatched relay type and after a logged exception.
      return "НЕ ИСПОЛ";
    }
    /// <summary>
    /// Maps key types to short labels, with the same fallback label for an unmatched type or an
    /// exception.
    /// </summary>
    public string GetTypeKeyTextReduction(int index)
    {
      try
      {
        if (GetTypeKey(index) == TypeKeyDevice.m_LightAlarm)
          return "СО";
        else if (GetTypeKey(index) == TypeKeyDevice.m_Siren_5m)
          return "СИР (5 МИН)";
        else if (GetTypeKey(index) == TypeKeyDevice.m_Siren_Const)
          return "СИР (ПОСТ)";
        else if (GetTypeKey(index) == TypeKeyDevice.m_Exit_var1)
          return "ВЫХ 1";
        else if (GetTypeKey(index) == TypeKeyDevice.m_Exit_var2)
          return "ВЫХ 2";
        else if (GetTypeKey(index) == TypeKeyDevice.m_Voice_Messaging)
          return "БРО (ПОСТ)";
        else if (GetTypeKey(index) == TypeKeyDevice.m_Voice_Messaging_5m)
          return "БРО (5 МИН)";
        else if (GetTypeKey(index) == TypeKeyDevice.m_Fault)
          return "НЕИСПРАВ";
        else if (GetTypeKey(index) == TypeKeyDevice.m_Technological)
          return "ТЕХНОЛОГ";
        else if (GetTypeKey(index) == TypeKeyDevice.m_Attention)
          return "ВНИМАНИЕ";
        else if (GetTypeKey(index) == TypeKeyDevice.m_Fire)
          return "ПОЖАР";
        else if (GetTypeKey(index) == TypeKeyDevice.m_Start)
          return "СТАРТ";
        else if (GetTypeKey(index) == TypeKeyDevice.m_Starting)
          return "ПУСК";
        else if (GetTypeKey(index) == TypeKeyDevice.m_AutomationOff)
          return "АВТ ОТКЛ";
        else if (GetTypeKey(index) == TypeKeyDevice.m_GoAway)
          return "УХОДИ";
        else if (GetTypeKey(index) == TypeKeyDevice.m_NoCome)
          return "НЕ ВХОДИ";
      }
      catch (System.Exception ex)
      { CError.WriteErrorFile(ex, true); }
      return "НЕ ИСПОЛ";
    }
    /// <summary>
    /// Only three zone types have labels. Every other type falls through to the fallback label.
    /// </summary>
    public string GetTypeSHTextReduction(int index)
    {
      try
      {
        if (GetTypeSH(index) == TypeShDevice.m_Protective)
          return "ОХРАН";
        else if (GetTypeSH(index) == TypeShDevice.m_Firefighter)
          return "ПОЖАР";
        else if (GetTypeSH(index) == TypeShDevice.m_Technological)
          return "ТЕХНОЛОГ";
      }
      catch (System.Exception ex)
      { CError.WriteErrorFile(ex, true); }
      return "НЕ ИСПОЛ";
    }
    /// <summary>
    /// An index at or past the end yields element 0 with bGetValidIndex set to false, so callers
    /// must check the flag before trusting the result. Negative indexes are not caught by this
    /// check, and an empty collection has no element 0 to return.
    /// </summary>
    public ChecksZoneAndSensor GetChecksZoneSensor(int nIndex, out bool bGetValidIndex)
    {
      bGetValidIndex = true;//get valid index
      if (nIndex >= InfoCheckSensorOrZone.Count)
      {
        bGetValidIndex = false;
        return InfoCheckSensorOrZone[0];
      }
      return InfoCheckSensorOrZone[nIndex];
    }
#endregion


#region ---Функции добавления колличества РМ модулей к РМ---
    /// <summary>
    /// Returns the number written after the "PM" marker. For example, a string ending in "PM8"
    /// yields 8. The name at NameRelayModule[3], a string without the marker and a string with
    /// nothing after it all yield 0. Non-numeric text after the marker makes Convert.ToInt32 throw,
    /// and nothing here catches it.
    /// </summary>
    public int GetCountRelayFromString(string str)
    {
      int nCount = 0;
      if (str == DescriptionTypDevice.NameRelayModule[3])
        return nCount;
      int AddRM = str.IndexOf("PM");
      if (AddRM < 0)
        return nCount;
      AddRM += 2;
      str = str.Substring(AddRM, (str.Length - AddRM));
      if (string.IsNullOrEmpty(str))
        return nCount;
      nCount = Convert.ToInt32(str);
      return nCount;
    }
    public void AddOrDeleteRMFromDevice(int nNumber, TypeCommandRM state, TypeDeviceGM TypeGm)
    {
      try
      {
        CInfoAboutRelay CurInfoRelay = InfoRelay[nNumber];
        if ((state == TypeCommandRM.eAddRM4) || (state == TypeCommandRM.eAddRM8) || (state == TypeCommandRM.eAddRM16))
        {
          // Counts of 7, 11 and 19 are three entries plus a module of 4, 8 or 16 relays. The
          // matching delete with 3 and that module size runs before the new entries are appended,
          // so an add replaces an existing module instead of stacking on it. Any other count
          // deletes nothing.
          if (CurInfoRelay.Count() == 7)
            CurInfoRelay.delete(3, 4);
          else if (CurInfoRelay.Count() == 11)
            CurInfoRelay.delete(3, 8);
          else if (CurInfoRelay.Count() == 19)
            CurInfoRelay.delete(3, 16);

          int nCount = 0;
          // Sets how many CheckZone entries each new relay clears: 8 for GMV2_PU, 30 for
          // GMV2Grand, and 0 for other device types, which leave CheckZone untouched.
          if(TypeGm == TypeDeviceGM.GMV2_PU)
            nCount = 8;
          else if(TypeGm == TypeDeviceGM.GMV2Grand)
            nCount = 30;

          // Appends 8 entries for eAddRM8, 4 for eAddRM4 and 16 otherwise. A three-entry list with
          // eAddRM8 ends at 11 entries.
          for (int i = 0; i < ((state == TypeCommandRM.eAddRM8) ? 8 : ((state == TypeCommandRM.eAddRM4) ? 4 : 16)); i++)
          {
            // Each new relay starts as unused, with index 1, low level, zero delay and zero value.
            ParameterRelay ParamRelay = new ParameterRelay(TypeGm);
            ParamRelay.Relay = TypeRelayDevice.m_Not_used;
            ParamRelay.nIndex = 1;
            ParamRelay.bUpLevel = false;
            ParamRelay.uDelay = 0;
            ParamRelay.uValue = 0;
            for (int n = 0; n < nCount; n++)
              ParamRelay.CheckZone[n] = 0;
            CurInfoRelay.add(ParamRelay);
          }
        }
        else if (state == TypeCommandRM.eDeleteRm)
        {
          if (CurInfoRelay.Count() == 7)
            CurInfoRelay.delete(3, 4);
          else if (CurInfoRelay.Count() == 11)
            CurInfoRelay.delete(3, 8);
          else if (CurInfoRelay.Count() == 19)
            CurInfoRelay.delete(3, 16);
        }
      }
      catch (System.Exception ex)
      { CError.WriteErrorFile(ex, true); }
    }
#endregion

#region ---Функции [GMV2][PU][MAG][USB] установки/возврата типов реле/ключей---
    /// <summary>
    /// Re-initialises the relay list of device nNumber for a GMV2 input line type. A bad nNumber is
    /// logged and leaves nothing changed.
    /// </summary>
    public void InitTypeRelayForDevice(int nNumber, TypeDeviceInputLineGMV2 GM)
    {
      try
      {
        CInfoAboutRelay CurInfoRelay = InfoRelay[nNumber];
        CurInfoRelay.Init(GM);
      }
      catch (System.Exception ex)
      { CError.WriteErrorFile(ex, true); }
    }
    public void InitTypeRelayForDevice(int nNumber, TypeDeviceInputLineGMPU PU)
    {
      try
      {
        CInfoAboutRelay CurInfoRelay = InfoRelay[nNumber];
        CurInfoRelay.Init(PU);
      }
      catch (System.Exception ex)
      { CError.WriteErrorFile(ex, true); }
    }
    public void InitTypeRelayForDevice(int nNumber, TypeDeviceInputLineGMMAG MAG, TypeMAGLine Type)
    {
      try
      {
        CInfoAboutRelay CurInfoRelay = InfoRelay[nNumber];
        // SetTypeLine runs after Init, so the line type is applied to the freshly initialised
        // list.
        CurInfoRelay.Init(MAG);
        CurInfoRelay.SetTypeLine(Type);
      }
      catch (System.Exception ex)
      { CError.WriteErrorFile(ex, true); }
    }
    /// <summary>
    /// Returns null when the lookup throws, after logging it, so callers must handle a null result.
    /// </summary>
    public CInfoAboutRelay GetTypeRelayForDevice(int nNumber)
    {
      CInfoAboutRelay CurInfoRelay = null;
      try
      {
        CurInfoRelay = InfoRelay[nNumber];
      }
      catch (System.Exception ex)
      { CError.WriteErrorFile(ex, true); }
      return CurInfoRelay;
    }

    public void InitTypeKeyForDevice(int nNumber, TypeDeviceInputLineGMV2 GM)
    {
      try
      {
        CInfoAboutKey CurInfoCInfoAboutKey = InfoKey[nNumber];
        CurInfoCInfoAboutKey.Init(GM);
      }
      catch (System.Exception ex)
      { CError.WriteErrorFile(ex, true); }
    }
    public void InitTypeKeyForDevice(int nNumber, TypeDeviceInputLineGMPU PU)
    {
      try
      {
        CInfoAboutKey CurInfoCInfoAboutKey = InfoKey[nNumber];
        CurInfoCInfoAboutKey.Init(PU);
      }
      catch (System.Exception ex)
      { CError.WriteErrorFile(ex, true); }
    }
    public void InitTypeKeyForDevice(int nNumber, TypeDeviceInputLineGMMAG MAG, TypeMAGLine Type)
    {
      try
      {
        CInfoAboutKey CurInfoCInfoAboutKey = InfoKey[nNumber];
        CurInfoCInfoAboutKey.Init(MAG);
        CurInfoCInfoAboutKey.SetTypeLine(Type);
      }
      catch (System.Exception ex)
      { CError.WriteErrorFile(ex, true); }
    }
    /// <summary>
    /// Behaves the same as GetTypeRelayForDevice: on a failed lookup it logs the exception and
    /// returns null.
    /// </summary>
    public CInfoAboutKey GetTypeKeyForDevice(int nNumber)
    {
      CInfoAboutKey CurInfoKey = null;
      try
      {
        CurInfoKey = InfoKey[nNumber];
      }
      catch (System.Exception ex)
      { CError.WriteErrorFile(ex, true); }
      return CurInfoKey;
    }
#endregion


#region ---Функции вернуть типа [предыдущего][LR-PU/EU][GM]---

    /// <summary>
    /// Has no try/catch, so exceptions from GetTypeDeviceInputLinePU reach the caller. All four
    /// BUPURIP variants share code 1, and any unmatched type gives 255.
    /// </summary>
    public int GetCodeTypeDeviceInputLinePU(int index)
    {
      if (GetTypeDeviceInputLinePU(index) == TypeDeviceInputLineGMPU.eKeyBoard) // 7 - блок клавиатуры, как его читает SetSystemInDataGrid
        return 7;
      else if (GetTypeDeviceInputLinePU(index) == TypeDeviceInputLineGMPU.eRelay)
        return 9;
      else if (GetTypeDeviceInputLinePU(index) == TypeDeviceInputLineGMPU.eKey)
        return 10;
      else if (GetTypeDeviceInputLinePU(index) == TypeDeviceInputLineGMPU.eGSMModule)
        return 13;
      else if(GetTypeDeviceInputLinePU(index) == TypeDeviceInputLineGMPU.eBUPU)
        return 14;
      else if (GetTypeDeviceInputLinePU(index) == TypeDeviceInputLineGMPU.eBUPURIP)
        return 1;
      else if (GetTypeDeviceInputLinePU(index) == TypeDeviceInputLineGMPU.eBUPURIPRM)
        return 1;
      else if (GetTypeDeviceInputLinePU(index) == TypeDeviceInputLineGMPU.eBUPURIPRM8)
        return 1;
      else if (GetTypeDeviceInputLinePU(index) == TypeDeviceInputLineGMPU.eBUPURIPRM16)
        return 1;
      return 255;
    }
    /// <summary>
    /// Codes 9, 10, 13 and 14 agree with the PU mapping above. On the out line, eMag and eKeyBoard
    /// both give 8.
    /// </summary>
    public int GetCodeTypeDeviceLineMAG(int index, TypeMAGLine Line)
    {
      if (Line == TypeMAGLine.eOutLine)
      {
        if (GetTypeDeviceInputOutLineMAG(index) == TypeDeviceInputLineGMMAG.eMag) // 8 - ведущий, как его читает SetSystemInDataGrid; не используется - 255
          return 8;
        else if (GetTypeDeviceInputOutLineMAG(index) == TypeDeviceInputLineGMMAG.eKeyBoard)
          return 8;
        else if (GetTypeDeviceInputOutLineMAG(index) == TypeDeviceInputLineGMMAG.eRelay)
          return 9;
        else if (GetTypeDeviceInputOutLineMAG(index) == TypeDeviceInputLineGMMAG.eKey)
          return 10;
        else if (GetTypeDeviceInputOutLineMAG(index) == TypeDeviceInputLineGMMAG.eGSMModule)
          return 13;
      }
      else if (Line == TypeMAGLine.eInLine)
      {
        if (GetTypeDeviceInputInLineMAG(index) == TypeDeviceInputLineGMMAG.eGrandMag)
          return 0;
        else if (GetTypeDeviceInputInLineMAG(index) == TypeDeviceInputLineGMMAG.eBUPURIP)
          return 1;
        else if (GetTypeDeviceInputInLineMAG(index) == TypeDeviceInputLineGMMAG.eRelay)
          return 9;
        else if (GetTypeDeviceInputInLineMAG(index) == TypeDeviceInputLineGMMAG.eKey)
          return 10;
        else if (GetTypeDeviceInputInLineMAG(index) == TypeDeviceInputLineGMMAG.eBUPU)
          return 14;
      }
      // Reached for an unmatched device type on either line and for any Line value other than
      // eOutLine or eInLine.
      return 255;
    }
#endregion
    public DescriptionTypDevice GetDescription()
    {
      return DescriptionDevice;
    }

    /// <summary>
    /// Добавление сроки в список при передаче прибора с USB кабеля
    /// </summary>
    delegate void OnAddRowDataGrid(DataGridView DataForChange, byte[] byArray, bool bType, int nIndexRow);

    /// <summary>
    /// Получить время прибора
    /// </summary>

    delegate void OnGetTime(StatusStrip DataForChange, byte[] byArray);

    /// <summary>
    /// Получение времени прибора для монитора 
    /// </summary>
    /// <param name="DataForChange"></param>
    /// <param name="byArray"></param>
    delegate void OnGetTimeTool(ToolStrip DataForChange, byte[] byArray, TypeDeviceGM Typ);

    delegate void OnSetVisibleRows(DataGridView DataForChange, NumberDataGride DataGride, int SetPoint);

    /// <summary>
    /// Callers may pass only the first three arguments, in which case TypeTactic is eAddTextHeader,
    /// bAction is false and nOffset is 0.
    /// </summary>
    delegate void OnTextDataGrid(DataGridView View,string str,byte[] byArray,TypeTacticDataGrid TypeTactic=TypeTacticDataGrid.eAddTextHeader,bool bAction=false,int nOffset=0);

  }
}
