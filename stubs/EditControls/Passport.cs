// Замена библиотеки производителя PassportEditControl: номер ключа Touch Memory в ячейке
// таблицы (Passport) и элемент редактирования номера (PassportEdit).
using EditControls;

namespace PassportEditControl
{
    public class Passport
    {
        public string Number { get; set; }

        public Passport(string strNumber)
        {
            Number = strNumber;
        }

        public override string ToString()
        {
            return Number ?? string.Empty;
        }
    }

    public class PassportEdit : EditingTextBox
    {
        public void SetupControls(Passport pass)
        {
            Text = pass.Number ?? string.Empty;
            EditingControlValueChanged = false;
        }

        public string GetUpdateText()
        {
            return Text;
        }
    }
}
