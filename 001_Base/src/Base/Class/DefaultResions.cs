/*
 * Two named default values: Low is 26 and High is 78.
 */
namespace Base
{
    public enum DefaultResions
    {
        Low = 26,
        High = 78
    }
}
