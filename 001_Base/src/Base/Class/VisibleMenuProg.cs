/*
 * Bool flags for program menu items; the APC variant has only help.
 */
namespace Base
{
    public struct VisibleMenuProg
    {
        public bool bHelp;
        public bool bSetTime;
    }

    public struct VisibleMenuProgApc
    {
        public bool bHelp;
    }

}
