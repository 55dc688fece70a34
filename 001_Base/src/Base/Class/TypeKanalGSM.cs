/*
 * Channel choices 0 to 3: not used, GSM, GTS or SMS.
 */
namespace Base
{
    public enum TypeKanalGSM
    {
        eNotUse = 0,
        eGSM = 1,
        eGTS = 2,
        eSMS = 3,
    }
}
