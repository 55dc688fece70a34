/*
 * Gives index lookups into the DescriptionDevice tables, fills ten settings grids with factory
 * defaults, and shows the device clock in a status strip or tool strip. DefaultDevice takes the
 * grids from ListDataGrid by position 0 to 9. It writes counts into infoCountData and sets loop,
 * relay, key and beep types in infoData. Row headers built later read those types back through
 * GetTypeSHText, so the type must be set before the header is built. GetTime and GetTimeTool move
 * onto the UI thread, decode seconds past a 1970 base from the device reply, and flag a clock
 * drift of five seconds or more. Errors in the default fill and the time display are logged and
 * shown in a message box instead of being passed to the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.IO.Ports;

namespace Base
{
    partial class Data
    {
        //Получить дефоллт ключи
        public string DEfaultKey(int nIndex)
        {
            // The index goes straight to the DescriptionDevice table; no range check is done here.
            return DescriptionDevice.DefaultKey[nIndex];
        }
        //Запрос на описание
        public string Description(int nIndex)
        {
            return DescriptionDevice.Description[nIndex];
        }
        
        //Запрос на описание реле для кнопок
        public string NameLogicRelay(int nIndex)
        {
            return DescriptionDevice.NameLogicRelay[nIndex];
        }

        //Запрос на описание системных реле
        public string NameReley(int nIndex)
        {
            return DescriptionDevice.NameReley[nIndex];
        }

        //Получить количество реле
        public int GetCountNameReley()
        {
            return DescriptionDevice.GetCountRelayName();
        }

        //Получить цвет
        public Color GetColorSH(int i)
        {
            // Indices above 4 fall back to colour 0, so i = 7 returns clrSh[0]. Negative values
            // are passed through unchanged.
            if (i > 0x04)
                i = 0;
            return DescriptionDevice.clrSh[i];
        }

        //Заполнение блоков значениями по умолчанию
        public void DefaultDevice(ref ReadData infoData, ref List<DataGridView> ListDataGrid, ref List<int> infoCountData, TypeDeviceGM Typ = TypeDeviceGM.GMV2Grand)
        {
            // Any failure in the fill, such as a grid with fewer rows or columns than the loops
            // below expect, is caught at the end. Grids already filled before the failure keep
            // their new values.
            try
            {
                int i = 0;
                int j = 0;

                //Количество шлейфов/Количество спаренных/Количество зон/Локальное реле
                var ExchangeSystemBlock = ListDataGrid[0];
                // The outer loop runs once. It fills row 0 of grid 0: column 0 gets "30" and
                // columns 1 and 2 get "0".
                for (i = 0; i < 1; i++)
                {
                    for (j = 0; j < 3; j++)
                    {
                        if (j < 1)
                            ExchangeSystemBlock.Rows[0].Cells[j].Value = "30";
                        else
                            ExchangeSystemBlock.Rows[0].Cells[j].Value = "0";
                    }
                }
                // infoCountData must already hold at least seven items, because slots are assigned
                // and not added. Slot 0 sets how many loop rows or columns stay visible in the
                // grids below.
                infoCountData[0] = 30;//Количество ШС
                infoCountData[1] = 3;//Общее количество колонок data grid
                infoCountData[2] = 3;//Количество спаренных
                infoCountData[3] = 0;//Количество зон
                infoCountData[4] = 4;//ЛокальноеРеле 

                // With both counts at zero, every port access column and every keyboard column is
                // hidden further down.
                infoCountData[5] = infoCountData[6] = 0;//Указатели количества пультов и портов доступа

                //Типы входов устройств        
                var ExchangeDataTyp = ListDataGrid[1];
                // Grid 1 must have at least 32 rows; only column 0 of each row is set.
                for (i = 0; i < 32; i++)
                {
                    for (j = 0; j < 1; j++)
                    {
                        ExchangeDataTyp.Rows[i].Cells[j].Value = "Не используется";
                    }
                }
                //Настройка светодиодов ШС
                var ExchangeDataLed = ListDataGrid[2];
                // Here i picks a step, not a row. Step 0 sets the colour and loop type and makes
                // rows 1–4 a one-of group with row 1 checked. Steps 1–10 clear rows 5–14, and step
                // 11 writes text into row 15. Step 12 clears rows 16–18, then checks row 16 and
                // sets the beep type. Steps 13–15 write 0 into rows 19–21. Grid 2 therefore needs
                // 22 rows and 30 columns.
                for (i = 0; i < 16; i++)
                {
                    for (j = 0; j < 30; j++)
                    {
                        if (i == 0)
                        {
                            ExchangeDataLed.Rows[i].Cells[j].Style.BackColor = infoData.GetColorSH(0);
                            // Each of the 30 loops is set to the protective type. The "ШС" headers
                            // built below read this back through GetTypeSHText.
                            infoData.SetTypeSH(j, TypeShDevice.m_Protective);
                            for (int q = 1; q < 5; q++)
                            {
                                ExchangeDataLed.Rows[q].Cells[j].Value = false;
                            }
                            ExchangeDataLed.Rows[1].Cells[j].Value = true;
                        }
                        else if (i > 0 && i < 11)
                        {
                            ExchangeDataLed.Rows[4 + i].Cells[j].Value = false;
                        }
                        else if (i == 11)
                        {
                            ExchangeDataLed.Rows[4 + i].Cells[j].Value = "ВНУТ";
                        }
                        else if (i == 12)
                        {
                            for (int q = 12; q < 15; q++)
                            {
                                ExchangeDataLed.Rows[4 + q].Cells[j].Value = false;
                            }
                            ExchangeDataLed.Rows[16].Cells[j].Value = true;
                            infoData.SetTypeBeep(j, TypeBreakBeep.m_In);
                        }
                        else
                        {
                            ExchangeDataLed.Rows[6 + i].Cells[j].Value = 0;
                        }
                    }
                }
                // With infoCountData[0] at 30, all 30 loop columns are visible. A smaller count
                // would hide the trailing ones.
                for (i = 0; i < 30; i++)
                {
                    if (i < infoCountData[0])
                        ExchangeDataLed.Columns[i].Visible = true;
                    else
                        ExchangeDataLed.Columns[i].Visible = false;
                }
                //Группа ШС
                var ExchangeDataGroup = ListDataGrid[3];
                // In grid 3 the loops are rows and there are four flag columns, so the index roles
                // are swapped compared with grid 2.
                for (j = 0; j < 4; j++)
                {
                    for (i = 0; i < 30; i++)
                    {
                        ExchangeDataGroup.Rows[i].Cells[j].Value = false;
                    }
                }
                for (i = 0; i < 30; i++)
                {
                    if (i < infoCountData[0])
                        ExchangeDataGroup.Rows[i].Visible = true;
                    else
                        ExchangeDataGroup.Rows[i].Visible = false;
                }
                for (i = 0; i < 30; i++)
                {
                    // The header is the loop number counted from 1 plus its type text, for example
                    // "ШС1 " followed by the text for loop 0.
                    ExchangeDataGroup.Rows[i].HeaderCell.Value = "ШС" + Convert.ToString(i + 1) + " " + infoData.GetTypeSHText(i);
                }
                //Реле
                var ExchangeRelayDev = ListDataGrid[4];
                // For each of the 35 relay columns, step 0 clears rows 1–7 and checks one type
                // row. Column 0 checks row 4, column 1 row 2, column 2 row 7, and every other
                // column row 1. Each step is matched by a SetTypeRelay call. Step 1 clears row 8,
                // steps 2–3 write "0" into rows 9–10, and steps 4–33 clear rows 11–40.
                for (j = 0; j < 35; j++)
                {
                    for (i = 0; i < 34; i++)
                    {
                        if (i == 0)
                        {
                            for (int q = 1; q < 8; q++)
                            {
                                ExchangeRelayDev.Rows[q].Cells[j].Value = false;
                            }
                            if (j == 0)
                            {
                                infoData.SetTypeRelay(j, TypeRelayDevice.m_Firefighter);
                                ExchangeRelayDev.Rows[4].Cells[j].Value = true;
                            }
                            else if (j == 1)
                            {
                                infoData.SetTypeRelay(j, TypeRelayDevice.m_ProtectiveAlarm);
                                ExchangeRelayDev.Rows[2].Cells[j].Value = true;
                            }
                            else if (j == 2)
                            {
                                infoData.SetTypeRelay(j, TypeRelayDevice.m_Fault);
                                ExchangeRelayDev.Rows[7].Cells[j].Value = true;
                            }
                            else
                            {
                                infoData.SetTypeRelay(j, TypeRelayDevice.m_Not_used);
                                ExchangeRelayDev.Rows[1].Cells[j].Value = true;
                            }
                        }
                        else if (i == 1)
                            ExchangeRelayDev.Rows[i + 7].Cells[j].Value = false;
                        else if (i > 1 && i < 4)
                            ExchangeRelayDev.Rows[i + 7].Cells[j].Value = "0";
                        else
                            ExchangeRelayDev.Rows[i + 7].Cells[j].Value = false;
                    }
                }


                // Visible relay columns follow infoCountData[1], which is 3 here, so only the
                // three relays given a type above are shown.
                for (i = 0; i < 35; i++)
                {
                    if (i < infoCountData[1])
                        ExchangeRelayDev.Columns[i].Visible = true;
                    else
                        ExchangeRelayDev.Columns[i].Visible = false;
                }

                // The per-loop relay rows start at State.usOffsetForShReleayGM. The grid needs at
                // least that offset plus 30 rows.
                for (i = 0; i < 30; i++)
                {
                    if (i < infoCountData[0])
                        ExchangeRelayDev.Rows[State.usOffsetForShReleayGM + i].Visible = true;
                    else
                        ExchangeRelayDev.Rows[State.usOffsetForShReleayGM + i].Visible = false;
                }
                for (i = 0; i < 30; i++)
                {
                    ExchangeRelayDev.Rows[i + State.usOffsetForShReleayGM].HeaderCell.Value = "ШС" + Convert.ToString(i + 1) + " " + infoData.GetTypeSHText(i);
                }
                //Ключи
                var ExchangeKeyDev = ListDataGrid[5];

                // For each of the 36 key columns, rows 1–12 form a one-of group. Column 0 checks
                // row 3, column 1 row 2, column 2 row 5, column 3 row 12, and all others row 1.
                // Steps 1–31 clear rows 13–43.
                for (j = 0; j < 36; j++)
                {
                    for (i = 0; i < 32; i++)
                    {
                        if (i == 0)
                        {
                            for (int q = 1; q < 13; q++)
                            {
                                ExchangeKeyDev.Rows[q].Cells[j].Value = false;
                            }
                            if (j == 0)
                            {
                                infoData.SetTypeKey(j, TypeKeyDevice.m_Siren_5m);
                                ExchangeKeyDev.Rows[3].Cells[j].Value = true;
                            }
                            else if (j == 1)
                            {
                                infoData.SetTypeKey(j, TypeKeyDevice.m_LightAlarm);
                                ExchangeKeyDev.Rows[2].Cells[j].Value = true;
                            }
                            else if (j == 2)
                            {
                                infoData.SetTypeKey(j, TypeKeyDevice.m_Exit_var1);
                                ExchangeKeyDev.Rows[5].Cells[j].Value = true;
                            }
                            else if (j == 3)
                            {
                                infoData.SetTypeKey(j, TypeKeyDevice.m_Fault);
                                ExchangeKeyDev.Rows[12].Cells[j].Value = true;
                            }
                            else
                            {
                                infoData.SetTypeKey(j, TypeKeyDevice.m_Not_used);
                                ExchangeKeyDev.Rows[1].Cells[j].Value = true;
                            }
                        }
                        else if (i > 0)
                            ExchangeKeyDev.Rows[i + 12].Cells[j].Value = false;
                    }
                }
                // infoCountData[4] is 4, so key columns 0–3 are shown, matching the four keys
                // given a type above.
                for (i = 0; i < 36; i++)
                {
                    if (i < infoCountData[4])
                        ExchangeKeyDev.Columns[i].Visible = true;
                    else
                        ExchangeKeyDev.Columns[i].Visible = false;
                }
                // The per-loop key rows start at State.usOffsetForShKeyGM, and the same visibility
                // rule as for relays applies.
                for (i = 0; i < 30; i++)
                {
                    if (i < infoCountData[0])
                        ExchangeKeyDev.Rows[State.usOffsetForShKeyGM + i].Visible = true;
                    else
                        ExchangeKeyDev.Rows[State.usOffsetForShKeyGM + i].Visible = false;
                }
                for (i = 0; i < 30; i++)
                {
                    ExchangeKeyDev.Rows[i + State.usOffsetForShKeyGM].HeaderCell.Value = "ШС" + Convert.ToString(i + 1) + " " + infoData.GetTypeSHText(i);
                }
                //Ключи ТМ
                var ExchangeKeyTm = ListDataGrid[6];
                // Grid 6 has its 8 rows by 30 columns emptied to null rather than set to false.
                for (j = 0; j < 30; j++)
                {
                    for (i = 0; i < 8; i++)
                    {
                        ExchangeKeyTm.Rows[i].Cells[j].Value = null;
                    }
                }
                for (i = 0; i < 30; i++)
                {
                    if (i < infoCountData[0])
                        ExchangeKeyTm.Columns[i].Visible = true;
                    else
                        ExchangeKeyTm.Columns[i].Visible = false;
                }
                //Порты доступа
                var ExchangePortAccess = ListDataGrid[7];
                // In grid 7, rows 0–7 are cleared to null and rows 8–37 are per-loop flags set to
                // false.
                for (j = 0; j < 30; j++)
                {
                    for (i = 0; i < 38; i++)
                    {
                        if (i < 8)
                            ExchangePortAccess.Rows[i].Cells[j].Value = null;
                        else
                            ExchangePortAccess.Rows[i].Cells[j].Value = false;
                    }
                }
                for (i = 0; i < 30; i++)
                {
                    if (i < infoCountData[0])
                        ExchangePortAccess.Rows[8 + i].Visible = true;
                    else
                        ExchangePortAccess.Rows[8 + i].Visible = false;
                }
                // The counter runs from 1 to 30 but uses column i - 1. With infoCountData[6] at 0,
                // all 30 columns are hidden.
                for (i = 1; i < 31; i++)
                {
                    if (i - 1 < infoCountData[6])
                        ExchangePortAccess.Columns[i - 1].Visible = true;
                    else
                        ExchangePortAccess.Columns[i - 1].Visible = false;
                }
                for (i = 0; i < 30; i++)
                {
                    ExchangePortAccess.Rows[i + 8].HeaderCell.Value = "ШС" + Convert.ToString(i + 1) + " " + infoData.GetTypeSHText(i);
                }
                //Уровни доступа
                var ExchabgeDataAccessTm = ListDataGrid[8];
                // Concatenation gives the strings "2600" and "7800" for the two cells of row 0.
                ExchabgeDataAccessTm.Rows[0].Cells[0].Value = Convert.ToString(26)+"00";

                ExchabgeDataAccessTm.Rows[0].Cells[1].Value = Convert.ToString(78) + "00";
                //Клавиатура
                var ExchangeDataKeyDev = ListDataGrid[9];
                // Grid 9 has 30 loop rows by 5 columns of flags, all cleared.
                for (j = 0; j < 5; j++)
                {
                    for (i = 0; i < 30; i++)
                    {
                        ExchangeDataKeyDev.Rows[i].Cells[j].Value = false;
                    }
                }
                for (i = 0; i < 30; i++)
                {
                    if (i < infoCountData[0])
                        ExchangeDataKeyDev.Rows[i].Visible = true;
                    else
                        ExchangeDataKeyDev.Rows[i].Visible = false;
                }
                // Here 31 columns are checked against infoCountData[5]. At 0, every one is hidden.
                for (i = 0; i < 31; i++)
                {
                    if (i < infoCountData[5])
                        ExchangeDataKeyDev.Columns[i].Visible = true;
                    else
                        ExchangeDataKeyDev.Columns[i].Visible = false;
                }
                for (i = 0; i < 30; i++)
                {
                    ExchangeDataKeyDev.Rows[i].HeaderCell.Value = "ШС" + Convert.ToString(i + 1) + " " + infoData.GetTypeSHText(i);

                }
                
            }
            catch (Exception exept)
            {
                // After the error is logged and shown, the method returns normally. The caller
                // cannot tell that the defaults were only partly applied.
                CError.WriteErrorFile(exept);
                MessageBox.Show(exept.ToString(), "", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        //Расчет количества групп и счетчик шлейфов на устройстве
        public void FindGroupManaged(List<DataGridView> ListDataGrid, List<int> infoCountData)
        {
            for (int nTypeProgramm = 0; nTypeProgramm < infoCountData[0]; nTypeProgramm++)
            {
                for (int q = 0; q < 8; q++)
                {
                }
            }
        }

        /// <summary>
        /// Decodes the device time from byArray, writes it into status strip item 3, and shows item
        /// 4 when the device clock drifts.
        /// </summary>
        public void GetTime(StatusStrip DataForChange, Byte[] byArray)
        {
            // When called off the UI thread, the method calls itself again through Invoke with the
            // same arguments. Invoke blocks the calling thread until the UI thread has run it.
            if (DataForChange.InvokeRequired)
            {
                OnGetTime Time = new OnGetTime(GetTime);
                DataForChange.Invoke(Time, new object[] { DataForChange, byArray });
            }
            else
            {
                try
                {
                    DateTime nowTime = DateTime.Now;
                    // The base date is parsed from text. Day and month are both 01, so the
                    // culture's day/month order does not change the result. The base has no time
                    // zone, so device seconds are compared as local time with DateTime.Now.
                    DateTime dtBase = DateTime.Parse("01-01-1970 0:0:0");
                    bool bErrorFormat = false;
                    // HiLowToNumber sets bErrorFormat when the reply holds no usable time. In that
                    // case the strip keeps its previous text.
                    int nSeconds = HiLowToNumber(byArray, TypString.eChoseTimeDevice, ref bErrorFormat);
                    if (bErrorFormat) // ответ без времени: дата не показывается
                        return;
                    // For example, nSeconds = 90061 gives one day, one hour, one minute and one
                    // second past the base.
                    DateTime dt = dtBase.AddSeconds(nSeconds);

                    // Day and month are padded to two digits. The year keeps all its digits, and
                    // TimeOfDay prints as hh:mm:ss, so the example above shows 01:01:01.
                    DataForChange.Items[3].Text = dt.Day.ToString("00") + "." + dt.Month.ToString("00") + "." + dt.Year.ToString("00") + "  " + dt.TimeOfDay;

                    // The difference in seconds is rounded to an int. A gap too large for an int
                    // throws, and the catch below handles it. A drift of 4 seconds hides the
                    // warning item; a drift of 5 shows it.
                    var nAbsValue = Math.Abs(Convert.ToInt32((nowTime - dt).TotalSeconds));
                    if (nAbsValue >= 5)
                        DataForChange.Items[4].Visible = true;
                    else
                        DataForChange.Items[4].Visible = false;
                }
                catch (Exception exept)
                {
                    CError.WriteErrorFile(exept);
                    MessageBox.Show(exept.ToString(), "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// Does the same as GetTime, but for a ToolStrip, with item 12 as the drift warning. Typ is
        /// sent along when the call is moved to the UI thread.
        /// </summary>
        public void GetTimeTool(ToolStrip DataForChange, Byte[] byArray, TypeDeviceGM Typ)
        {
            // Re-invokes through OnGetTimeTool so the ToolStrip items are only changed on their
            // own thread.
            if (DataForChange.InvokeRequired)
            {
                OnGetTimeTool Time = new OnGetTimeTool(GetTimeTool);
                DataForChange.Invoke(Time, new object[] { DataForChange, byArray, Typ });
            }
            else
            {
                try
                {
                    DateTime nowTime = DateTime.Now;
                    DateTime dtBase = DateTime.Parse("01-01-1970 0:0:0");
                    bool bErrorFormat = false;
                    // The same decoding as GetTime: a reply without a time leaves item 3
                    // unchanged.
                    int nSeconds = HiLowToNumber(byArray, TypString.eChoseTimeDevice, ref bErrorFormat);
                    if (bErrorFormat) // ответ без времени: дата не показывается
                        return;
                    DateTime dt = dtBase.AddSeconds(nSeconds);

                    DataForChange.Items[3].Text = dt.Day.ToString("00") + "." + dt.Month.ToString("00") + "." + dt.Year.ToString("00") + "  " + dt.TimeOfDay;

                    // Uses the same five-second threshold as GetTime. An int overflow on a very
                    // large drift ends up in the catch below.
                    var nAbsValue = Math.Abs(Convert.ToInt32((nowTime - dt).TotalSeconds));
                    if (nAbsValue >= 5)
                        DataForChange.Items[12].Visible = true;
                    else
                        DataForChange.Items[12].Visible = false;
                }
                catch (Exception exept)
                {
                    CError.WriteErrorFile(exept);
                    MessageBox.Show(exept.ToString(), "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }
    }
}
