/*
 * Five strings that describe one system device: caption, description, device ID, name and PnP ID.
 */
namespace Base
{
    public struct SysytemInfoCom
    {
        public string strCaption;
        public string strDescription;
        public string strDeviceID;
        public string strName;
        public string strPNPDeviceID;
    }
}
