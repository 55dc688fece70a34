using System.Windows.Forms;

namespace Base
{
    /// <summary>
    /// номера колонок на форме где отображается фомат вывода информации
    /// </summary>
    internal enum NumberDataGride
    {
        eChoseTypeSh = 2,
        eChoseTypeSHVerOld = 1,
        eChoseGroup = 3,
        eChoseKey = 5,
        eChoseRelay = 4,
        eChosePortAccess = 7,
        eChoseKeyBoard = 9,
        eChoseTypeSH = eChoseTypeSh,
        eChoseLog = 12, // журнал ГМ
        eChoseProtocol = 13, // журнал ПУ
    }
}
