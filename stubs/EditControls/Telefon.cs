// Замена библиотеки производителя TelefonEditControl: номер телефона в ячейке таблицы (Telefon)
// и элемент редактирования номера (TelefontEdit).
using EditControls;

namespace TelefonEditControl
{
    public class Telefon : NumberValue
    {
        public Telefon(string strNumber) : base(strNumber)
        {
        }
    }

    public class TelefontEdit : EditingTextBox
    {
        public void SetupControls(Telefon tel)
        {
            SetupText(tel.Number);
        }

        public override object NewValue(string str)
        {
            return new Telefon(str);
        }
    }
}
