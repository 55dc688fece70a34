/*
 * Names port connection states by number.
 */
namespace Base
{
    public enum LightComPort
    {
        eLost = 0,
        eNotConnected = 1,
        eConnected = 2,
        /// <summary>
        /// Shares value 0 with eLost, so both compare equal.
        /// </summary>
        eErrorAdapter = eLost,
    }
}
