/*
 * Two sets of four bool flags with the same shape for log menu items, one plain and one APC. Every
 * flag starts as false.
 */
namespace Base
{
    public struct VisibleMenuLog
    {
        public bool bReadingLog;
        public bool bFund;
        public bool bExport;
        public bool bHelp;
    }


    public struct VisibleMenuLogApc
    {
        public bool bReadingLog;
        public bool bFund;
        public bool bExport;
        public bool bHelp;
    }


}
