// Stand-in for the host SDK's ByteArray: conversions between value arrays and bytes.
using System;

namespace CS_CommonAPI
{
    public static class ByteArray
    {
        /// <summary>The floats' bytes in order, 4 each in the machine's layout (little-endian on x86/x64).</summary>
        public static byte[] ConvertFloatArrayToByteArray(float[] Data)
        {
            byte[] bytes = new byte[Data.Length * sizeof(float)];
            Buffer.BlockCopy(Data, 0, bytes, 0, bytes.Length);
            return bytes;
        }
    }
}
