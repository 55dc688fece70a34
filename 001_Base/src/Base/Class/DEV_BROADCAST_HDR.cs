/*
 * Sequential-layout structs that mirror the Win32 device-broadcast header and its volume form, so
 * a device-change message parameter can be marshaled into them.
 */
using System.Runtime.InteropServices;

namespace Base
{
    //WIN32API USB-PnP 函数集
    [StructLayout(LayoutKind.Sequential)]
    public struct DEV_BROADCAST_HDR
    {
        public uint dbch_size;
        public uint dbch_devicetype;
        public uint dbch_reserved;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct DEV_BROADCAST_VOLUME
    {
        public uint dbcv_size;
        public uint dbcv_devicetype;
        public uint dbcv_reserved;
        /// <summary>
        /// Each set bit marks one drive letter, with bit 0 for A.
        /// </summary>
        public uint dbcv_unitmask;
        public ushort dbcv_flags;
    }
}
