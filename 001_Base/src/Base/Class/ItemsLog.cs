/*
 * Pairs two integers, higt and low, as one copied value.
 */
namespace Base
{
    public struct ItemsLog
    {
        public int higt;
        public int low;
    }
}
