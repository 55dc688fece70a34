/*
 * Line kinds; eInLine is an alias of eExternalLine, and both are 0.
 */
namespace Base
{
    public enum TypeMAGLine
    {
        eExternalLine = 0,
        eOutLine = 1,
        eUndefined = 2,
        eInLine = eExternalLine,
    }
}
