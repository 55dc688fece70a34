/*
 * Updates Windows Forms controls from any thread. Every public method checks InvokeRequired first.
 * If the caller is off the UI thread, the method re-calls itself through Control.Invoke with a
 * private delegate of the same signature, so its body always runs on the control's thread and the
 * caller blocks until it finishes. The bodies switch on an enum value to pick one change, such as
 * closing or showing a dialog, enabling toolbar items at fixed positions, filling the adapter
 * combo box, colouring it by connection state or stepping a progress bar. Several modes read flags
 * from the shared State object, which callers must set beforehand.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using Base;

namespace BaseWinForm
{
    public class Interface
    {
        public object lockerFindAdapter = new object();
        public object lockerInterfice = new object();
        /// ////////////////////////Делегаты
        delegate void AddItemsModulDelegate(TreeView treeList, int MaxItems);
        /// <summary>
        /// Each delegate mirrors one public method's parameter list exactly, since Invoke passes
        /// the arguments as an object array in that order.
        /// </summary>
        delegate void CloseForm(Form FormForChange, StatusDialog staty, string str, Button Button1 = null, ProgressBar ProgressBar1 = null, Label Text1=null);
        delegate void LightListAdapter(Form FormForChange,ToolStripComboBox Combo, LightComPort Light);
        delegate void OnSetTextToolStripStatus(StatusStrip DataForChange, string moreText, TypeDeviceGM type);
        delegate void OnShowDataGrid(DataGridView DataForChange, TypeActionForControl TypeAction, bool bSetValue);
        delegate void ProgressBarDelegate(ProgressBar dp, object value);
        delegate void TextDelegate(Label lb, string str);
        delegate void SetActionControl(ToolStrip ToolBarForChange, TypWindows State, bool bSetValue = false, string str = null, TypeActionForControl action = TypeActionForControl.eAdd, 
                                                ToolStripComboBox Combo = null, ToolStripButton Btn=null, CheckBox chk = null);
        delegate void ShowListAdapter(Form FormForChange, ToolStripComboBox Combo);
        /// ////////////////////////Переменные
        public bool m_StopProramm = false;
        /// <summary>
        /// Drives a dialog form's life cycle and its message label; Button1, ProgressBar1 and Text1
        /// must not be null in the modes that use them.
        /// </summary>
        public void DialogForm(Form FormForChange, StatusDialog staty, string str, Button Button1 = null, ProgressBar ProgressBar1 = null, Label Text1 = null)
        {
            // A disposed form can no longer be invoked, so the call is dropped.
            if (FormForChange.IsDisposed)
                return;
            if (FormForChange.InvokeRequired == true)
            {
                CloseForm d = new CloseForm(DialogForm);
                // Optional arguments are passed explicitly so the re-invoked call sees the same
                // values.
                FormForChange.Invoke(d, new object[] { FormForChange, staty, str, Button1, ProgressBar1, Text1 });
            }
            else
            {
                if (staty == StatusDialog.eClose)
                {
                    FormForChange.Close();
                    FormForChange.Dispose();
                    FormForChange = null;
                    // Clears the open flag so a later eOpen shows a window again.
                    State.bOpenWindow = false;
                    return;
                }
                else if (staty == StatusDialog.eOpen)
                {

                    // State.bOpenWindow prevents a second Show while a window is already open.
                    if (!State.bOpenWindow)
                        FormForChange.Show();
                    State.bOpenWindow = true;
                    return;
                }
                else if (staty == StatusDialog.eShowDialog)
                {
                    // Only makes the form visible; no modal loop is started here.
                    FormForChange.Visible = true;
                }
                else if (staty == StatusDialog.eShowButton)
                {
                    Button1.Enabled = true;
                    return;
                }
                else if (staty == StatusDialog.eVisibleButton_NOT)
                {
                    Button1.Visible = false;
                    return;
                }
                else if (staty == StatusDialog.eVisibleProgress_NOT)
                {
                    ProgressBar1.Visible = false;
                    return;
                }
                else if (staty == StatusDialog.eSetText)
                {
                    Font Font = new Font("Microsoft Sans Serif", 11F);

                    // If the label already uses an equal font the new one is disposed at once;
                    // otherwise it replaces the label's font.
                    if (Font.Equals(Text1.Font)) Font.Dispose(); else Text1.Font = Font;
                    Text1.Text = str;
                    // Default position, kept as is when the label has no parent.
                    Text1.Top = 40;
                    Text1.Left = 5;
                    FormForChange.Text = "";
                    Control ParentCotrol = Text1.Parent;
                    if (ParentCotrol != null)
                    {
                        int Height;
                        int Width;
                        if (ProgressBar1 != null)
                        {
                            // With a progress bar, the label is placed at half the bar's Top, e.g.
                            // bar Top 80 gives label Top 40.
                            Height = ProgressBar1.Top / 2;
                            Text1.Top = Height;
                        }

                        Width = ParentCotrol.Width / 2;
                        int WidthText = Text1.Width / 2;
                        // Centres the label horizontally, e.g. parent width 300 and label width
                        // 120 give Left 150 - 60 = 90.
                        Text1.Left = Width - WidthText;
                    }
                }
            }
        }

        /// <summary>
        /// Sets toolbar item states by fixed index, so modes that reach index 11 need a toolbar of
        /// at least twelve items in the expected order; Combo, Btn and Chk must be non-null in the
        /// modes that use them.
        /// </summary>
        public void SetActionControlButton(ToolStrip ToolBarForChange, TypWindows TypeW, bool bSetValue = false, string str = null, TypeActionForControl action = TypeActionForControl.eAdd,
                                                ToolStripComboBox Combo = null, ToolStripButton Btn = null, CheckBox Chk = null)
        {
            if (ToolBarForChange.IsDisposed)
                return;
            if (ToolBarForChange.InvokeRequired == true)
            {
                SetActionControl d = new SetActionControl(SetActionControlButton);
                ToolBarForChange.Invoke(d, new object[] { ToolBarForChange, TypeW, bSetValue, str, action,Combo,Btn,Chk });
            }
            else
            {
                if (TypeW == TypWindows.eClose)
                {
                    // Only item 1 is restored on close; the other items keep their state.
                    ToolBarForChange.Items[1].Enabled = true;
                    return;
                }                
                else if (TypeW == TypWindows.eGetInfoSystem)
                {
                    // While system information is read, items 1, 3 to 5 and 7 to 11 are disabled;
                    // items 0, 2 and 6 are left alone.
                    ToolBarForChange.Items[1].Enabled = false;
                    ToolBarForChange.Items[3].Enabled = false;
                    ToolBarForChange.Items[4].Enabled = false;
                    ToolBarForChange.Items[5].Enabled = false;
                    ToolBarForChange.Items[7].Enabled = false;
                    ToolBarForChange.Items[8].Enabled = false;
                    ToolBarForChange.Items[9].Enabled = false;
                    ToolBarForChange.Items[10].Enabled = false;
                    ToolBarForChange.Items[11].Enabled = false;
                    
                    return;
                }
                else if (TypeW == TypWindows.eLoadConfig)
                {
                    // Net effect: items 1, 3, 4, 5, 7, 8 and 11 are enabled exactly when
                    // State.bLoadConfig is false; items 9 and 10 are not touched.
                    if (State.bLoadConfig == true)
                    {
                        ToolBarForChange.Items[1].Enabled = !State.bLoadConfig;
                        ToolBarForChange.Items[3].Enabled = !State.bLoadConfig;
                        ToolBarForChange.Items[4].Enabled = !State.bLoadConfig;
                        ToolBarForChange.Items[5].Enabled = !State.bLoadConfig;
                        ToolBarForChange.Items[7].Enabled = !State.bLoadConfig;
                        ToolBarForChange.Items[8].Enabled = !State.bLoadConfig;                        
                        ToolBarForChange.Items[11].Enabled = !State.bLoadConfig;
                    }
                    else if (State.bLoadConfig == false)
                    {
                        ToolBarForChange.Items[1].Enabled = !State.bLoadConfig;
                        ToolBarForChange.Items[3].Enabled = !State.bLoadConfig;
                        ToolBarForChange.Items[4].Enabled = !State.bLoadConfig;
                        ToolBarForChange.Items[5].Enabled = !State.bLoadConfig;
                        ToolBarForChange.Items[7].Enabled = !State.bLoadConfig;
                        ToolBarForChange.Items[8].Enabled = !State.bLoadConfig;                        
                        ToolBarForChange.Items[11].Enabled = !State.bLoadConfig;
                        
                    }
                    return;
                }
                else if (TypeW == TypWindows.eLoadLog)
                {
                    // Items 1, 9 and 10 are enabled exactly when State.bReadLog is false.
                    if (State.bReadLog == true)
                    {
                        ToolBarForChange.Items[1].Enabled = !State.bReadLog;
                        ToolBarForChange.Items[9].Enabled = !State.bReadLog;
                        ToolBarForChange.Items[10].Enabled = !State.bReadLog;
                    }
                    else if (State.bReadLog == false)
                    {
                        ToolBarForChange.Items[1].Enabled = !State.bReadLog;                        
                        ToolBarForChange.Items[9].Enabled = !State.bReadLog;
                        ToolBarForChange.Items[10].Enabled = !State.bReadLog;
                    }
                    return;
                }
                else if (TypeW == TypWindows.eSaveConfig)
                {
                    // Same item set as configuration loading, enabled exactly when
                    // State.bSaveConfig is false.
                    if (State.bSaveConfig == true)
                    {
                        ToolBarForChange.Items[1].Enabled = !State.bSaveConfig;
                        ToolBarForChange.Items[3].Enabled = !State.bSaveConfig;
                        ToolBarForChange.Items[4].Enabled = !State.bSaveConfig;
                        ToolBarForChange.Items[5].Enabled = !State.bSaveConfig;
                        ToolBarForChange.Items[7].Enabled = !State.bSaveConfig;
                        ToolBarForChange.Items[8].Enabled = !State.bSaveConfig;
                        ToolBarForChange.Items[11].Enabled = !State.bSaveConfig;
                    }
                    else if (State.bSaveConfig == false)
                    {
                        ToolBarForChange.Items[1].Enabled = !State.bSaveConfig;
                        ToolBarForChange.Items[3].Enabled = !State.bSaveConfig;
                        ToolBarForChange.Items[4].Enabled = !State.bSaveConfig;
                        ToolBarForChange.Items[5].Enabled = !State.bSaveConfig;
                        ToolBarForChange.Items[7].Enabled = !State.bSaveConfig;
                        ToolBarForChange.Items[8].Enabled = !State.bSaveConfig;
                        ToolBarForChange.Items[11].Enabled = !State.bSaveConfig;
                    }
                    return;
                }
                else if (TypeW == TypWindows.eFindAdapter)
                {
                    // Every combo box action first resets the background to white, clearing any
                    // connection colour set by LightListComPort.
                    Combo.BackColor = Color.FromArgb(255, 255, 255);
                    if (action == TypeActionForControl.eClear)
                    {
                        Combo.Items.Clear();
                        Combo.Text = null;
                        return;
                    }
                    else if (action == TypeActionForControl.eAdd)
                    {
                        // Null or empty names are not added.
                        if (!string.IsNullOrEmpty(str))
                            Combo.Items.Add(str);
                        return;
                    }
                    else if (action == TypeActionForControl.eEnabled)
                    {
                        Combo.Enabled = bSetValue;
                        return;
                    }
                    else if (action == TypeActionForControl.eIndexShowStringComboBox)
                    {
                        // Selects the first entry; the list must not be empty, or setting the
                        // index throws.
                        Combo.SelectedIndex = 0;
                        return;
                    }
                    else if (action == TypeActionForControl.eClosePort)
                    {
                        // Unchecks the port button only when it is checked; an unchecked button is
                        // left untouched.
                        if (Btn.Checked == true)
                            Btn.Checked = false;
                        return;
                    }
                }
                else if (TypeW == TypWindows.eEnableButton)
                {
                    if (action == TypeActionForControl.eEnabled)
                    {
                        // In eEnableButton mode only eEnabled has an effect; other actions do
                        // nothing.
                        Btn.Enabled = bSetValue;
                        return;
                    }
                }
                else if(TypeW == TypWindows.eCheck)
                {
                    // Unchecks Chk whatever bSetValue or action is.
                    Chk.Checked = false;
                }
                else if (TypeW == TypWindows.eLoadLogGM)
                {
                    // Items 1 to 3 first follow State.bReadLog, enabled when no log read is in
                    // progress.
                    ToolBarForChange.Items[1].Enabled = !State.bReadLog;
                    ToolBarForChange.Items[2].Enabled = !State.bReadLog;
                    ToolBarForChange.Items[3].Enabled = !State.bReadLog;

                    // With eEnabled the flag is overridden: item 1 is always enabled and items 2
                    // and 3 take bSetValue.
                    if (action == TypeActionForControl.eEnabled)
                    {
                        ToolBarForChange.Items[1].Enabled = true;
                        ToolBarForChange.Items[2].Enabled = bSetValue;
                        ToolBarForChange.Items[3].Enabled = bSetValue;
                    }
                }
            }
        }

        /// <summary>
        /// Decides whether the adapter list can drop down at all.
        /// </summary>
        public void ShowListComPort(Form FormForChange, ToolStripComboBox Combo)
        {
            if (FormForChange.IsDisposed)
                return;
            if (FormForChange.InvokeRequired == true)
            {
                ShowListAdapter d = new ShowListAdapter(ShowListComPort);
                FormForChange.Invoke(d, new object[] { FormForChange, Combo });                
            }
            else
            {
                if (CSettingProgramm.bShowListAdapter == false)
                {
                    // A one-pixel drop-down height effectively hides the list while the combo box
                    // itself stays on screen.
                    Combo.DropDownHeight = 1;
                }
                else
                {
                    Combo.DropDownHeight = 200;
                }
            }
        }

        public void LightListComPort(Form FormForChange, ToolStripComboBox Combo, LightComPort Light)
        {
            // A null or disposed form is ignored here and checked again just before Invoke.
            if (FormForChange == null || FormForChange.IsDisposed == true)
                return;
            if (FormForChange.InvokeRequired == true)
            {
                LightListAdapter d = new LightListAdapter(LightListComPort);
                if (FormForChange == null || FormForChange.IsDisposed == true)
                    return;
                FormForChange.Invoke(d, new object[] { FormForChange,Combo, Light });
            }
            else
            {
                // Green for connected, white for not connected, red for an adapter error; any
                // other value leaves the colour as it is.
                if (Light == LightComPort.eConnected)
                {
                    // The green is assigned only when the current colour differs from it.
                    if (Combo.BackColor != Color.FromArgb(73, 230, 99))
                    {
                            Combo.BackColor = Color.FromArgb(73, 230, 99);
                    }
                }
                else if (Light == LightComPort.eNotConnected)
                {
                    Combo.BackColor = Color.FromArgb(255, 255, 255);
                }
                else if (Light == LightComPort.eErrorAdapter)
                {
                    Combo.BackColor = Color.FromArgb(255, 0, 0);
                }
            }
        }

        /// <summary>
        /// Advances the bar by one step per call and stops at Maximum, e.g. Value 9 of 10 becomes
        /// 10 and a further call changes nothing.
        /// </summary>
        public void UpdateProgressBar(ProgressBar ProgressBarForChange, object value)
        {
            if (ProgressBarForChange.InvokeRequired == true)
            {
                ProgressBarDelegate d = new ProgressBarDelegate(UpdateProgressBar);
                ProgressBarForChange.Invoke(d, new object[] { ProgressBarForChange,value});
            }
            else
            {
                if (ProgressBarForChange.Maximum > ProgressBarForChange.Value)
                {
                    ProgressBarForChange.Value += 1;
                    return;
                }
            }
        }

        public void UpdateText(Label TextForChange, string str)
        {
            if (TextForChange.InvokeRequired == true)
            {
                TextDelegate d = new TextDelegate(UpdateText);
                TextForChange.Invoke(d, new object[] { TextForChange, str });
            }
            else
            {
                TextForChange.Text = str;
            }
        }

        /// <summary>
        /// Adds the two fixed parameter nodes unless the tree already holds more than MaxItems
        /// nodes; e.g. with MaxItems 2 and two nodes present the check passes and the tree grows to
        /// four.
        /// </summary>
        public void AddItemsModulAutoCall(TreeView treeList, int MaxItems)
        {
            if (treeList.InvokeRequired == true)
            {
                AddItemsModulDelegate d = new AddItemsModulDelegate(AddItemsModulAutoCall);
                treeList.Invoke(d, new object[] { treeList, MaxItems });
            }
            else
            {
                if (treeList.Nodes.Count > MaxItems)
                    return;
                treeList.Nodes.Add("Параметры блока автодозвона");
                treeList.Nodes.Add("Дополнительные параметры блока автодозвона");
            }
        }

        /// <summary>
        /// Writes the text into status item 5 for the GMV2Grand, GMV2_PU, GMV2Mag and GMLog device
        /// types only; any other type leaves the status bar unchanged.
        /// </summary>
        public void SetTextToolStripStatus(StatusStrip DataForChange, string moreText, TypeDeviceGM type)
        {
            if (DataForChange.InvokeRequired == true)
            {
                OnSetTextToolStripStatus d = new OnSetTextToolStripStatus(SetTextToolStripStatus);
                DataForChange.Invoke(d, new object[] { DataForChange, moreText,type });
            }
            else
            {
                if (type == TypeDeviceGM.GMV2Grand ||
                    type == TypeDeviceGM.GMV2_PU ||
                    type == TypeDeviceGM.GMV2Mag ||
                    type == TypeDeviceGM.GMLog)
                {
                    DataForChange.Items[5].Text = moreText;
                }
            }
        }

        /// <summary>
        /// Only eVisible is acted on, setting the grid's visibility to bSetValue; other actions do
        /// nothing.
        /// </summary>
        public void ShowDataGrid(DataGridView DataForChange, TypeActionForControl TypeAction, bool bSetValue)
        {
            if (DataForChange.InvokeRequired == true)
            {
                OnShowDataGrid d = new OnShowDataGrid(ShowDataGrid);
                DataForChange.Invoke(d, new object[] { DataForChange, TypeAction, bSetValue });
            }
            else
            {
                try
                {
                    
                    if (TypeAction == TypeActionForControl.eVisible)
                    {
                        DataForChange.Visible = bSetValue;
                    }
                    
                }
                catch (Exception Ex)
                {
                    // Exceptions are logged through CError instead of reaching the caller.
                    CError.WriteErrorFile(Ex, true);
                }
            }
        }
    }
}
