// Общая основа для TelefontEdit, PassportEdit и HsEdit: поле ввода, которое DataGridView
// может показывать как свой элемент редактирования (IDataGridViewEditingControl);
// NumberValue - общая основа значений ячеек Telefon и Passport; EditCell - ячейка DataGridView,
// которую правит такой элемент и в которой введённый текст становится значением (Telefon, Passport, HS).
// Замена части библиотек производителя TelefonEditControl, PassportEditControl, HSEditControl.
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace EditControls
{
    public class NumberValue
    {
        public string Number { get; set; }

        public NumberValue(string strNumber)
        {
            Number = strNumber;
        }

        public override string ToString()
        {
            return Number ?? string.Empty;
        }
    }

    public class EditCell<TEdit> : DataGridViewTextBoxCell where TEdit : EditingTextBox, new()
    {
        public override Type EditType { get { return typeof(TEdit); } }

        // Правит TEdit, созданный по EditType (базовая ячейка поставила бы свой TextBox)
        public override void InitializeEditingControl(int rowIndex, object initialFormattedValue, DataGridViewCellStyle dataGridViewCellStyle)
        {
            IDataGridViewEditingControl edit = (IDataGridViewEditingControl)DataGridView.EditingControl;
            edit.ApplyCellStyleToEditingControl(dataGridViewCellStyle);
            edit.EditingControlFormattedValue = initialFormattedValue;
        }

        public override object ParseFormattedValue(object formattedValue, DataGridViewCellStyle cellStyle,
            TypeConverter formattedValueTypeConverter, TypeConverter valueTypeConverter)
        {
            return new TEdit().NewValue(formattedValue as string ?? string.Empty);
        }
    }

    public abstract class EditingTextBox : TextBox, IDataGridViewEditingControl
    {
        // Значение ячейки из введённого текста
        public abstract object NewValue(string str);

        public DataGridView EditingControlDataGridView { get; set; }
        public int EditingControlRowIndex { get; set; }
        public bool EditingControlValueChanged { get; set; }
        public Cursor EditingPanelCursor { get { return Cursors.IBeam; } }
        public bool RepositionEditingControlOnValueChange { get { return false; } }

        public object EditingControlFormattedValue
        {
            get { return Text; }
            set { Text = value as string ?? (value == null ? string.Empty : value.ToString()); }
        }

        public object GetEditingControlFormattedValue(DataGridViewDataErrorContexts context)
        {
            return EditingControlFormattedValue;
        }

        public void ApplyCellStyleToEditingControl(DataGridViewCellStyle dataGridViewCellStyle)
        {
            Font = dataGridViewCellStyle.Font;
            ForeColor = dataGridViewCellStyle.ForeColor;
            BackColor = dataGridViewCellStyle.BackColor;
        }

        public bool EditingControlWantsInputKey(Keys keyData, bool dataGridViewWantsInputKey)
        {
            switch (keyData & Keys.KeyCode) {
                case Keys.Left:
                case Keys.Right:
                case Keys.Home:
                case Keys.End:
                case Keys.Delete:
                    return true;
                default:
                    return !dataGridViewWantsInputKey;
            }
        }

        public void PrepareEditingControlForEdit(bool selectAll)
        {
            if (selectAll) {
                SelectAll();
            } else {
                SelectionStart = Text.Length;
            }
        }

        // Значение в поле без признака изменения (SetupControls)
        protected void SetupText(string str)
        {
            Text = str ?? string.Empty;
            EditingControlValueChanged = false;
        }

        public string GetUpdateText()
        {
            return Text;
        }

        protected override void OnTextChanged(EventArgs e)
        {
            EditingControlValueChanged = true;
            if (EditingControlDataGridView != null) {
                EditingControlDataGridView.NotifyCurrentCellDirty(true);
            }
            base.OnTextChanged(e);
        }
    }
}
