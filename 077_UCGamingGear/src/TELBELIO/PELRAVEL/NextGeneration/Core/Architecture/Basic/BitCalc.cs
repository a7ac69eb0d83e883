/*
 * Static byte helpers that test a single bit, pack a bool array into one byte, and join or split
 * two bytes as a 16-bit big-endian value.
 */
using System;
using System.Linq;

namespace TELBELIO.PELRAVEL.NextGeneration.Core.Architecture.Basic
{
    public static class BitCalc
    {
        public static bool IsBitSet(this byte b, int pos)
        {
            // pos counts from the least significant bit: pos 0 tests 0x01 and pos 7 tests 0x80.
            return (b & (1 << pos)) != 0;
        }

        public static byte BoolsToByte(this bool[] isBitSet)
        {
            // The first array element becomes the most significant bit, so {true, false, true}
            // builds "101" and gives 5; more than eight elements exceed a byte and Convert.ToByte
            // throws.
            return Convert.ToByte(string.Join(string.Empty, isBitSet.Select(x=> Convert.ToInt32(x))), 2);
        }

        // combine bytes in Big-Endian style
        public static int CombineBytesToInt(byte highByte, byte lowByte)
        {
            return highByte << 8 | lowByte;
        }

        public static void SplitIntToBytes(int value, out byte highByte, out byte lowByte)
        {
            highByte = (byte) ((value >> 8) & 0xFF);
            lowByte = (byte) (value & 0xFF);
        }
    }
}
