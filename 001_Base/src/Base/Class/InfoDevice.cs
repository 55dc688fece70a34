/*
 * Groups the integers that identify a device: type, subtype, number, counter, and the program,
 * device and hardware revision numbers.
 */
namespace Base
{
    public struct InfoDevice
    {
        public int nTypyDevice;
        public int nSubTypeDevice;
        public int nNumberDevice;
        public int nCounterSh;
        public int nNumberRevisionProgramSoft;
        public int nNumberProgramSoft;
        public int nNumberRevisionDevice;
        public int nNumberRevisionHardware;
    }
}
