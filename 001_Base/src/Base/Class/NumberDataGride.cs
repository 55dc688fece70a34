using System.Windows.Forms;

namespace Base
{
    /// <summary>
    /// номера колонок на форме где отображается фомат вывода информации
    /// </summary>
    internal enum NumberDataGride
    {
        eChoseTypeSh = 0,
        eChoseTypeSHVerOld = 1,
        eChoseGroup = 2,
        eChoseKey = 3,
        eChoseRelay = 4,
        eChosePortAccess = 5,
        eChoseKeyBoard = 6,
    }
}
