/*
 * Commands to add an RM of size 4, 8 or 16, or to delete one.
 */
namespace Base
{
    public enum TypeCommandRM
    {
        eAddRM4 = 0,
        eAddRM8 = 1,
        eAddRM16 = 2,
        eDeleteRm = 3,
    }
}
