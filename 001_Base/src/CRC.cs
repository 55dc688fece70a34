/*
 * Computes an 8-bit checksum bit by bit over a byte array, starting from the caller's crc and
 * returning only its low eight bits.
 */
namespace Base
{
    public class CRC
    {
        public long CRC_8(long crc, byte[] pDat, int nBytes)
        {
            for (int i = 0; i < pDat.Length - 1; i++)
            {
                long dat = pDat[i];
                for (int j = 0; j < 8; j++)
                {
                    // Example: for crc 0 and data bit 1 the next crc is (0 >> 1 ^ 12) | 128 = 140.
                    if (((((dat) ^ crc) & 1) == 1))
                    {
                        crc = ((crc >> 1) ^ 12) | 128;
                    }
                    else
                    {
                        crc = (crc >> 1);
                    }
                    dat = dat >> 1;
                }
            }
            return (crc & 255);
        }
    }
}
