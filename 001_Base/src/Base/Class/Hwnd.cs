/*
 * One process-wide static StatusStrip reference, which stays null until some code assigns it.
 */
using System.Drawing.Printing;
using System.Windows.Forms;


namespace Base
{
    public struct Hwnd
    {
        public static StatusStrip m_StatusStrip = null;
    }
}
