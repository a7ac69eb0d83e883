using NamedPipeClientLib;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Threading;

namespace MemoryIO
{
    internal class MemRwService
    {
        /// <summary>
        /// Six hex digits here plus a two digit ECRAM offset make the eight character address the
        /// readers require, e.g. "FC0008" + "1C" gives 0xFC00081C.
        /// </summary>
        private const string BaseAddress = "FC0008";
        private const int MaximumNumberOfRetry = 3;

        /// <summary>
        /// Get Memory data's uint value.
        /// </summary>
        /// <param name="EcRamAddress">Memory address</param>
        /// <returns></returns>
        private static UInt32 Service_ReadMemory_To_UINT32(ulong EcRamAddress)
        {
            // A value of 0 means both a failed read and a real zero, and callers cannot tell them
            // apart.
            UInt32 result;
            TryReadMemory(EcRamAddress, out result);
            return result;
        }

        /// <summary>
        /// Reads one word and tells a failed read (false) from a stored zero.
        /// </summary>
        private static bool TryReadMemory(ulong EcRamAddress, out UInt32 result)
        {
            result = 0;
            try
            {
                bool isSuccess = false;
                NativeNamedPipeClient.ConnectNamedPipeServer(IntPtr.Zero);
                result = NativeNamedPipeClient.ReadMemory(EcRamAddress, out isSuccess);

                int i = 0;
                // One first try plus up to three retries, one second apart, so a failing read can
                // block for about three seconds.
                while (!isSuccess && i++ < MaximumNumberOfRetry)
                {
                    Thread.Sleep(1000);
                    result = NativeNamedPipeClient.ReadMemory(EcRamAddress, out isSuccess);
                }
                return isSuccess;
            }
            catch { result = 0; return false; }
        }

        /// <summary>
        /// Get Memory data's array value.
        /// </summary>
        /// <param name="EcRamAddress"></param>
        /// <returns></returns>
        private static Byte[] Service_ReadMemory_To_Byte_Array(UInt64 EcRamAddress)
        {
            UInt32 result = Service_ReadMemory_To_UINT32(EcRamAddress);

            // A stored zero is reported as null, the same as a failure.
            if (result == 0) return null;
            return BitConverter.GetBytes(result);
        }

        /// <summary>
        /// Get Memory data's hex string value.
        /// </summary>
        /// <param name="EcRamAddress"></param>
        /// <returns></returns>
        private static String Service_ReadMemory_To_HexString(UInt64 EcRamAddress)
        {
            UInt32 result = Service_ReadMemory_To_UINT32(EcRamAddress);

            // Pads to eight hex digits, e.g. 0x1A becomes "0000001A" and a zero word "00000000", so
            // callers can split it at fixed positions.
            return result.ToString("X").PadLeft(8, '0');
        }

        /// <summary>
        /// Read memory value to byte[]
        /// </summary>
        /// <param name="ECRAM"></param>
        /// <returns></returns>
        internal static Byte[] Read_To_Byte_Array(string ECRAM)
        {
            string BaseMemory = BaseAddress + ECRAM;
            UInt64 EcRamAddress = 0;

            // Any ECRAM that is not exactly two hex characters gives the wrong length or fails
            // parsing and returns null.
            if (BaseMemory.Length == 8 && UInt64.TryParse(BaseMemory, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out EcRamAddress))
            {
                return Service_ReadMemory_To_Byte_Array(EcRamAddress);
            }

            return null;
        }

        /// <summary>
        /// Read memory value to hexadecimal string
        /// </summary>
        /// <param name="ECRAM"></param>
        /// <param name="length">Single offset length, 4 bytes at a time</param>
        /// <returns></returns>
        internal static string Read_To_Hex_String(string ECRAM, UInt64 length)
        {
            string BaseMemory = BaseAddress + ECRAM;
            UInt64 EcRamAddress = 0;

            if (BaseMemory.Length == 8 && UInt64.TryParse(BaseMemory, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out EcRamAddress))
            {
                string returnString = "";
                UInt64 offset = 4;
                // The length is in bytes and rounds down to whole four byte words, so 6 reads one
                // word and 0 to 3 read none.
                for (UInt64 i = 0; i < length / 4; i++)
                {
                    UInt64 currOffset = EcRamAddress + offset * i;
                    // A word read as zero or failed adds nothing, so the string can be shorter
                    // than length * 2 characters. Callers store it as an identity (ECversion).
                    string word = Service_ReadMemory_To_HexString(currOffset);
                    if (word != "00000000") returnString += word;
                }

                // When nothing is read at all, eight zeros are returned in place of an empty
                // string.
                if (string.IsNullOrWhiteSpace(returnString)) return "00000000";
                return returnString;
            }
            return "00000000";
        }

        /// <summary>
        /// Read memory value to ASCII string
        /// </summary>
        /// <param name="ECRAM"></param>
        /// <param name="length">Single offset length, 4 bytes at a time</param>
        /// <returns></returns>
        internal static string Read_To_ASCII_String(string ECRAM, UInt64 length)
        {
            string BaseMemory = BaseAddress + ECRAM;
            UInt64 EcRamAddress = 0;

            if (BaseMemory.Length == 8 && UInt64.TryParse(BaseMemory, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out EcRamAddress))
            {
                string returnString = "";
                UInt64 offset = 4;
                for (UInt64 i = 0; i < length / 4; i++)
                {
                    UInt64 currOffset = EcRamAddress + offset * i;
                    Byte[] data = Service_ReadMemory_To_Byte_Array(currOffset);
                    // Bytes come in BitConverter order, which is little-endian on Windows, and
                    // zero words are skipped.
                    if (data != null) returnString += Encoding.ASCII.GetString(data);
                }
                return returnString;
            }
            // An invalid address gives the string "00000000" as text, not as decoded ASCII.
            return "00000000";
        }

        /// <summary>
        /// Read memory value to hexadecimal string
        /// </summary>
        /// <param name="ECRAM"></param>
        /// <param name="length">Single offset length, 4 bytes at a time</param>
        /// <returns></returns>
        internal static List<string> Read_To_Hex_String_List(string ECRAM, UInt64 length)
        {
            List<string> result = new List<string>();

            string BaseMemory = BaseAddress + ECRAM;
            UInt64 EcRamAddress = 0;

            if (BaseMemory.Length == 8 && UInt64.TryParse(BaseMemory, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out EcRamAddress))
            {
                string returnString = "";
                UInt64 offset = 4;
                for (UInt64 i = 0; i < length / 4; i++)
                {
                    UInt64 currOffset = EcRamAddress + offset * i;
                    // Later words are prepended, so the highest address comes first; e.g. words
                    // 0x11223344 then 0x55667788 give "5566778811223344".
                    returnString = Service_ReadMemory_To_HexString(currOffset) + returnString;
                }

                for (int i = 0; i < returnString.Length; i += 2)
                {
                    // The pairs come out most significant byte first; a zero word gives "00"
                    // pairs in its place.
                    result.Add(returnString.Substring(i, 2));
                }
                return result;
            }
            return result;
        }

        /// <summary>
        /// Set Memory data's uint value.
        /// </summary>
        /// <param name="EcRamAddress">Memory address</param>
        /// <returns></returns>
        private static void Service_WriteMemory(UInt64 EcRamAddress, UInt32 value)
        {
            NativeNamedPipeClient.ConnectNamedPipeServer(IntPtr.Zero);
            try
            {
                bool isSuccess = NativeNamedPipeClient.WriteMemory(EcRamAddress, value);
                int i = 0;
                // Same retry rule as reads: up to three retries one second apart; a final failure
                // is dropped silently.
                while (!isSuccess && i++ < MaximumNumberOfRetry)
                {
                    Thread.Sleep(1000);
                    isSuccess = NativeNamedPipeClient.WriteMemory(EcRamAddress, value);
                }
            }
            catch { }
        }

        private static void Write64(UInt64 address, UInt64 length, string valueToWrite)
        {
            UInt64 baseAddress = address;
            UInt64 offset = 4;
            UInt64 len = length;

            string[] bytes = valueToWrite.Split(' ');

            // The number of space separated words must equal length / 4, otherwise nothing is
            // written.
            if (bytes.Length == (int)(len / 4))
            {

                for (UInt64 i = 0; i < len / 4; i++)
                {
                    UInt64 currAddress = baseAddress + offset * i;
                    // Each word is parsed as hex; a token that is not valid hex throws out of this
                    // method.
                    UInt32 DataBytes = UInt32.Parse(bytes[i], NumberStyles.HexNumber, CultureInfo.InvariantCulture);

                    Service_WriteMemory(currAddress, DataBytes);
                }
            }
        }

        /// <summary>
        /// Write the 1 byte data to the specified address(append at the end).
        /// </summary>
        /// <param name="ECRAM">Must be 2 character hexadecimal format</param>
        /// <param name="Data">Must be 1 byte hexadecimal format</param>
        internal static void Write(string ECRAM, string Data)
        {
            string BaseMemory = BaseAddress + ECRAM;
            UInt64 EcRamAddress = 0;
            UInt32 mem_data;
            if (BaseMemory.Length == 8 && UInt64.TryParse(BaseMemory, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out EcRamAddress) && UInt32.TryParse(Data, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out mem_data))
            {
                // This is a read, modify, write: it keeps the upper three bytes of the current
                // word and replaces only the lowest one.
                UInt32 current;
                if (!TryReadMemory(EcRamAddress, out current)) return;
                string readStr = current.ToString("X").PadLeft(8, '0');
                // A failed read writes nothing; a stored zero keeps its upper three bytes as zeros.
                readStr = readStr.Remove(6);
                // Data that passes parsing but is longer than two characters makes the word longer
                // than eight digits, and the UInt32 parse in Write64 can then overflow.
                Data = Data.PadLeft(2, '0');
                readStr += Data;
                Write64(EcRamAddress, 4, readStr);
                return;
            }
        }
    }
}
