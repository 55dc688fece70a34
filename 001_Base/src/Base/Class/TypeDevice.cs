/*
 * Internal device type codes; only 0 and 6 are defined, so 1 to 5 have no name.
 */
namespace Base
{
    internal enum TypeDevice
    {
        APC_GMV2 = 0,
        SMS = 6,
    }
}
