/*
 * Named integer codes for Windows device-change and display-change notifications and for
 * device-broadcast event and volume types.
 */
namespace Base
{
    public struct CodeMessageWMp
    {
        public const int WM_DEVICECHANGE = 0x0219;
        public const int WM_DISPLAYCHANGE = 0x007E;
        public const int DBT_DEVICEARRIVAL = 0x8000;
        public const int DBT_DEVICEREMOVECOMPLETE = 0x8004;
        public const int DBT_DEVNODES_CHANGED = 0x0007;
        public const int DBT_DEVTYP_VOLUME_FTD = 0x00000003;
        public const int DBT_DEVTYP_VOLUME_USB = 0x00000002;
    }
}
