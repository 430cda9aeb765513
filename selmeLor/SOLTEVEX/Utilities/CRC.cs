using System;
using System.Text;

namespace SOLTEVEX.Utilities
{
    /// <summary>
    /// Cyclic redundancy checks.
    /// </summary>
    public static class CRC
    {
        /// <summary>
        /// The standard CRC-32 (reflected polynomial 0xEDB88320) of the text's UTF-8 bytes; for
        /// example "123456789" gives 0xCBF43926.
        /// </summary>
        public static uint CRC32(string text)
        {
            uint crc = 0xFFFFFFFF;
            foreach (byte b in Encoding.UTF8.GetBytes(text))
            {
                crc ^= b;
                for (int bit = 0; bit < 8; bit++)
                {
                    crc = ((crc & 1) != 0) ? ((crc >> 1) ^ 0xEDB88320) : (crc >> 1);
                }
            }
            return ~crc;
        }
    }
}
