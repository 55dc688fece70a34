// Замена библиотеки производителя PassportEditControl: номер ключа Touch Memory в ячейке
// таблицы (Passport) и элемент редактирования номера (PassportEdit).
using EditControls;

namespace PassportEditControl
{
    public class Passport : NumberValue
    {
        public Passport(string strNumber) : base(strNumber)
        {
        }
    }

    public class PassportEdit : EditingTextBox
    {
        public void SetupControls(Passport pass)
        {
            SetupText(pass.Number);
        }

        public override object NewValue(string str)
        {
            return new Passport(str);
        }
    }
}
