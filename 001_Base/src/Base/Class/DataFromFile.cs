/*
 * Holds two public strings, a byte field and an info field, as one value.
 */
namespace Base
{
    public struct DataFromFile
    {
        public string strByte;
        public string strInfo;
    }
}
