/*
 * Fixed counts and limits for devices, zones, relays, keys, log rows and phone numbers, grouped by
 * device family. As enum members they need a cast before use as an int.
 */
namespace Base
{
    public enum ConstProgram
    {
        CountSHApc = 24,
        CountSH = 30,
        CountBeep = 30,
        CountRelay = 35,
        CountKey = 36,
        CountKeyBoard = 31,
        CountDevice = 32,

        MaxCountDeviceKey = 4,
        MaxCountDeviceRelay = 4,
        MaxCountKeyBoard = 5,
        MaxCountPortAccess = 31,

        CountRowsLog = 1023,

        CountRowsLogMAG = 7549,
        OffsetForPortAccess = 33,

        CountDevice125 = 30,
        CountSensorDevice125 = 125,
        CountZone125 = 30,
        CountRelay125 = 90,
        CountKey125 = 120,

        CountDevicePUV2 = 20,
        CountZonePUV2 = 8,

        CountDeviceMAgOutLine = 32,
        CountDeviceMAgInLine = 30,
        /// <summary>
        /// A derived total: 32 + 30 = 62.
        /// </summary>
        CountDeviceMAgAllLine = CountDeviceMAgOutLine + CountDeviceMAgInLine,
 
        CountNumberTelefon = 8,
    }
}
