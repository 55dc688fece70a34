/*
 * Holds the working storage of the partial Data class and sizes it in the constructor according to
 * the device type passed in. Each TypeDeviceGM branch allocates only the arrays and lists that
 * type uses. The remaining fields stay null, so any code reading them must run under a matching
 * type. The relay and key info lists are filled with fresh instances up front, so they can be
 * indexed at once rather than grown. An unrecognised type only raises an error dialog, leaving
 * every field except Control at its default.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using BaseWinForm;

namespace Base
{
    /// <summary>
    /// Класс, содержащий информацию, используемую всем ПО
    /// </summary>
    partial class Data
    {
        private InfoDevice DeviceInfo;
        private DescriptionTypDevice DescriptionDevice;
        private TypeShDevice[] byArrayTypeSh;
        private TypeRelayDevice[] byArrayTypeRelay;
        private TypeKeyDevice[] byArrayTypeKey;
        private TypeBreakBeep[] byArrayTypeBeepy;
        private TypeBLK[] byArrayTypeBLK;
        private TypeDeviceInputLineGMV2[] byArrayTypeDeviceInputLine;
        private TypeDeviceInputLineGM125[] byArrayTypeDeviceInputLine125;
        private TypeDeviceInputLineGMPU[] byArrayTypeDeviceInputLinePU;
        private TypeZoneSecurityOrFireGM125[] aZoneSecurityOrFire;
        private TypeDeviceInputLineGMMAG[] byArrayTypeDeviceInputOutLineMAG;
        private TypeDeviceInputLineGMMAG[] byArrayTypeDeviceInputInLineMAG;
        private List<int> infoCountDataSave;
        private List<ChecksZoneAndSensor> InfoCheckSensorOrZone;
        private List<CInfoAboutRelay> InfoRelay;
        private List<CInfoAboutKey> InfoKey;
        private List<string> Time;
        private bool[] AccessGroupTm;
        private string[,] ArrayKeyTm;
        private string[,] ArrayPortKeyTm;
        private string[,] ArrayKeyTmIndex;
        private string[,] ArrayPortKeyTmIndex;
        private string[] ArrayRepitionKeyTm;
        private string[] ArrayPortRepitionKeyTm;
        private bool bNotWrite;
        /// <summary>
        /// Set from the length of DescriptionDevice.NameStateApc only in the GMV2Grand and GMLog
        /// branches; for every other type it keeps the default 0.
        /// </summary>
        private int m_nCountMessage;
        /// <summary>
        /// Created by the field initializer before the constructor body runs, so it exists for
        /// every device type, including the unknown-type path.
        /// </summary>
        private BaseWinForm.Interface Control = new BaseWinForm.Interface();

        /// <summary>
        /// Создание объекта Data
        /// </summary>
        /// <param name="Typ">Тип устройства</param>
        public Data(TypeDeviceGM Typ)
        {
            // The branches are exclusive, and each known type creates its own
            // DescriptionTypDevice, so only the final else leaves DescriptionDevice null.
            if (Typ == TypeDeviceGM.GMV2Grand)
	        {
                DescriptionDevice = new DescriptionTypDevice();

                byArrayTypeSh = new TypeShDevice[30];
                byArrayTypeRelay = new TypeRelayDevice[35];
                byArrayTypeKey = new TypeKeyDevice[36];
                byArrayTypeBeepy = new TypeBreakBeep[30];
                byArrayTypeDeviceInputLine = new TypeDeviceInputLineGMV2[33];

                // The flat arrays below match these grids in size: 8 × 30 = 240 entries for
                // ArrayRepitionKeyTm and 8 × 32 = 256 for ArrayPortRepitionKeyTm.
                ArrayKeyTm = new string[8, 30];
                ArrayPortKeyTm = new string[8, 32];
                ArrayKeyTmIndex = new string[8, 30];
                ArrayPortKeyTmIndex = new string[8, 32];
                ArrayRepitionKeyTm = new string[240];
                ArrayPortRepitionKeyTm = new string[256];

                AccessGroupTm = new bool[4];
 
                infoCountDataSave = new List<int>();
                infoCountDataSave.Clear();
                
                Time = new List<string>();

                InfoRelay = new List<CInfoAboutRelay>();
                // Adds 32 pre-built entries so that indices 0 to 31 of InfoRelay, and likewise of
                // InfoKey below, are valid immediately.
                for (int Ind = 0; Ind < 32; Ind++)
                    InfoRelay.Add(new CInfoAboutRelay());

                InfoKey = new List<CInfoAboutKey>();
                for (int Ind = 0; Ind < 32; Ind++)
                    InfoKey.Add(new CInfoAboutKey());

                // Must run after DescriptionDevice is created, because it reads that object's
                // NameStateApc array.
                m_nCountMessage = DescriptionDevice.NameStateApc.Length;	 
            }
            else if(Typ == TypeDeviceGM.GM125)
            {
                DescriptionDevice = new DescriptionTypDevice();

                byArrayTypeDeviceInputLine125 = new TypeDeviceInputLineGM125[30];
                byArrayTypeRelay = new TypeRelayDevice[90];
                byArrayTypeKey = new TypeKeyDevice[120];
                byArrayTypeSh = new TypeShDevice[30];
                byArrayTypeBeepy = new TypeBreakBeep[30];

                InfoCheckSensorOrZone = new List<ChecksZoneAndSensor>();
               
                // The loop runs for indices 0 to 28, adding 29 ChecksZoneAndSensor objects, and
                // each is passed this same 30-element array instance.
                aZoneSecurityOrFire = new TypeZoneSecurityOrFireGM125[30];
                for (int array = 0; array < 29; array++)
                    InfoCheckSensorOrZone.Add(new ChecksZoneAndSensor(aZoneSecurityOrFire));
            }
            else if (Typ == TypeDeviceGM.GMV2_UpdateSoft)
            {
                // Update-software mode, like the GMApc branch below, creates only the device
                // description; every array and list stays null.
                DescriptionDevice = new DescriptionTypDevice();
            }
            else if (Typ == TypeDeviceGM.GMApc)
            {
                DescriptionDevice = new DescriptionTypDevice();
            }
            else if (Typ == TypeDeviceGM.GMV2_PU)
            {
                // Gives ArrayKeyTm one column per row, while ArrayKeyTmIndex keeps 30 columns.
                // ArrayPortKeyTm and ArrayPortKeyTmIndex are not created in this mode.
                ArrayKeyTm = new string[8, 1];
                ArrayKeyTmIndex = new string[8, 30];
                ArrayRepitionKeyTm = new string[240];
                ArrayPortRepitionKeyTm = new string[256];

                Time = new List<string>();

                DescriptionDevice = new DescriptionTypDevice();

                byArrayTypeRelay = new TypeRelayDevice[35];
                byArrayTypeKey = new TypeKeyDevice[36];
                byArrayTypeDeviceInputLinePU = new TypeDeviceInputLineGMPU[20];

                InfoRelay = new List<CInfoAboutRelay>();
                // Creates 20 pre-built entries, the same count as the byArrayTypeDeviceInputLinePU
                // array above; InfoKey gets the same count below.
                for (int Ind = 0; Ind < 20; Ind++)
                    InfoRelay.Add(new CInfoAboutRelay());

                InfoKey = new List<CInfoAboutKey>();
                for (int Ind = 0; Ind < 20; Ind++)
                    InfoKey.Add(new CInfoAboutKey());
            }
            else if(Typ == TypeDeviceGM.GMV2Mag)
            {
                ArrayKeyTm = new string[8, 30];
                ArrayPortKeyTm = new string[8, 32];
                ArrayKeyTmIndex = new string[8, 30];
                ArrayRepitionKeyTm = new string[240];

                // The 32 output lines plus the 30 input lines give 62, the same count as the
                // InfoRelay and InfoKey entries created below.
                byArrayTypeDeviceInputOutLineMAG = new TypeDeviceInputLineGMMAG[32];
                byArrayTypeDeviceInputInLineMAG = new TypeDeviceInputLineGMMAG[30];

                DescriptionDevice = new DescriptionTypDevice();

                byArrayTypeRelay = new TypeRelayDevice[35];
                byArrayTypeKey = new TypeKeyDevice[36];
                byArrayTypeBeepy = new TypeBreakBeep[30];
                byArrayTypeBLK = new TypeBLK[30];

                Time = new List<string>();

                InfoRelay = new List<CInfoAboutRelay>();
                for (int Ind = 0; Ind < 62; Ind++)
                    InfoRelay.Add(new CInfoAboutRelay());
                InfoKey = new List<CInfoAboutKey>();
                for (int Ind = 0; Ind < 62; Ind++)
                InfoKey.Add(new CInfoAboutKey());
            }
            else if (Typ == TypeDeviceGM.GMLog)
            {
                // Log mode allocates only the time list, the description and the message count
                // taken from it.
                Time = new List<string>();

                DescriptionDevice = new DescriptionTypDevice();

                m_nCountMessage = DescriptionDevice.NameStateApc.Length;
            }
            else
                MessageBox.Show("Не задан тип программы!!!", "", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }
}
