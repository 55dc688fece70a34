using System.IO;
using System;

namespace Base
{
    public class CDownload
    {
        private System.Net.WebClient Client;
        private string strRemoteUri = "ftp://203.0.113.10/Information.dat";
        private string strFileName = "Information.dat";
        private string strWebResource;
        private Uri uri;
        private TypeProgramm m_Type;
        public CDownload(TypeProgramm type = TypeProgramm.m_User, string strPathFileUpdate = null, string strNameFile = null)
        {
            try
            {
                Client = new System.Net.WebClient();
                if (string.IsNullOrEmpty(strPathFileUpdate))
                {
                    strWebResource = strRemoteUri;
                }
                else
                {
                    strWebResource = strPathFileUpdate;
                }
                if (!string.IsNullOrEmpty(strNameFile))
                {
                    int i = strNameFile.LastIndexOf("/");
                    if (!Directory.Exists("Temp"))
                    {
                        Directory.CreateDirectory("Temp");
                    }
                    if (!Directory.Exists("Temp\\Help"))
                    {
                        Directory.CreateDirectory("Temp\\Help");
                    }
                    string s = strNameFile.Remove(0, i + 1).Trim();
                    if (s == "Copy.exe")
                    {
                        strFileName = s;
                    }
                    else if (s == "hh.exe"|| s== "MAGV2.chm" || s=="GMV2.chm")
                    {
                        strFileName = "Temp/Help/" + s;
                    }
                    else
                    {
                        strFileName = "Temp/" + s;
                    }
                }


                uri = new Uri(strWebResource);

                m_Type = type;
            }
            catch (Exception ex)
            {
                CError.WriteErrorFile(ex, true);
            }

        }
        public bool GetDataWebServer()
        {
            try
            {
                ForceCanonicalPathAndQuery(uri);
                Client.DownloadFile(uri, strFileName);
            }
            catch (Exception ex)
            {
                CError.WriteErrorFile(ex, false);
                return false;
            }
            return true;

        }
        private void ForceCanonicalPathAndQuery(Uri uri)
        {
            var paq = uri.PathAndQuery; // need to access PathAndQuery
            var flagsFieldInfo = typeof(Uri).GetField("m_Flags", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
            var flags = (ulong)flagsFieldInfo.GetValue(uri);
            flags &= ~((ulong)0x30);
            flagsFieldInfo.SetValue(uri, flags);
        }
        public string GetPathFileDownload()
        {
            return strFileName;

        }

    }

}
