/*
 * Three progress bar update modes, numbered 0, 1 and 2 by declaration order.
 */
namespace Base
{
    public enum TypeUpdateProgressBar
    {
        eGetValue,
        eGetAuvtoUpdate,
        eOnlyFlashMem
    }
}
