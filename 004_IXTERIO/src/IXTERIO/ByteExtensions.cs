/*
 * Reads and writes single bits of a byte. Index 0 is the least significant bit, and any index
 * outside 0..7 throws before the byte is touched.
 */
using System;

namespace IXTERIO
{
    public static class ByteExtensions
    {
        public static bool GetBit(this byte b, int index)
        {
            if (index < 0 || index > 7)
            {
                throw new ArgumentOutOfRangeException();
            }

            return (b & (1 << index)) != 0;
        }

        public static byte SetBit(this byte b, int index, bool value)
        {
            if (index < 0 || index > 7)
            {
                throw new ArgumentOutOfRangeException();
            }

            if (value)
            {
                b = (byte)(b | (1 << index));
            }
            else
            {
                // ANDing with the inverted mask clears only the chosen bit; for b = 0b1111 and
                // index 2 the result is 0b1011.
                b = (byte)(b & ~(1 << index));
            }

            return b;
        }
    }
}
