using System.Windows.Forms;

namespace Base
{
    /// <summary>
    /// двумерный массив строк по колоннам
    /// </summary>
    internal enum TypeTacticDataGrid
    {
        eAddTextHeader = 0,     // крайняя левая запись в строке в гриде - проставляющая строки столбцы
        eAddBool = 1,       // добавление сушек в грид на форме конфигурация 
        eAddText = eAddTextHeader,
    }
}
