// Замена библиотеки производителя TelefonEditControl: номер телефона в ячейке таблицы (Telefon)
// и элемент редактирования номера (TelefontEdit).
using EditControls;

namespace TelefonEditControl
{
    public class Telefon
    {
        public string Number { get; set; }

        public Telefon(string strNumber)
        {
            Number = strNumber;
        }

        public override string ToString()
        {
            return Number ?? string.Empty;
        }
    }

    public class TelefontEdit : EditingTextBox
    {
        public void SetupControls(Telefon tel)
        {
            Text = tel.Number ?? string.Empty;
            EditingControlValueChanged = false;
        }

        public string GetUpdateText()
        {
            return Text;
        }
    }
}
