using System.Security.Cryptography;

namespace IXTERIO
{
    /// <summary>
    /// CRC-32 (IEEE 802.3, reflected polynomial 0xEDB88320) as a HashAlgorithm, so ComputeHash
    /// works on byte arrays and streams. The hash is the CRC with its most significant byte first:
    /// "123456789" gives CB F4 39 26.
    /// </summary>
    public class CRC32 : HashAlgorithm
    {
        private static readonly uint[] Table = BuildTable();

        private uint crc;

        public CRC32()
        {
            HashSizeValue = 32;
            Initialize();
        }

        public override void Initialize()
        {
            crc = 0xFFFFFFFF;
        }

        protected override void HashCore(byte[] array, int ibStart, int cbSize)
        {
            for (int i = ibStart; i < ibStart + cbSize; i++)
            {
                crc = (crc >> 8) ^ Table[(crc ^ array[i]) & 0xFF];
            }
        }

        protected override byte[] HashFinal()
        {
            uint value = crc ^ 0xFFFFFFFF;
            return new byte[] { (byte)(value >> 24), (byte)(value >> 16), (byte)(value >> 8), (byte)value };
        }

        private static uint[] BuildTable()
        {
            uint[] table = new uint[256];
            for (uint n = 0; n < 256; n++)
            {
                uint c = n;
                for (int k = 0; k < 8; k++)
                {
                    c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1;
                }
                table[n] = c;
            }
            return table;
        }
    }
}
