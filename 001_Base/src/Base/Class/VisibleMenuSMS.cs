/*
 * Two sets of four bool flags with the same shape for SMS menu items, one plain and one APC. A new
 * value starts with every flag false.
 */
namespace Base
{
    public struct VisibleMenuSMS
    {
        public bool bMenuForProgram;
        public bool bCodeMessage;
        public bool bResetDefault;
        public bool bHelp;
    }

    public struct VisibleMenuSMSApc
    {
        public bool bMenuForProgram;
        public bool bCodeMessage;
        public bool bResetDefault;
        public bool bHelp;
    }



}
