// Stand-in for the host SDK's byte helpers used to match commands.
using System;

namespace CS_CommonAPI
{
    public static class C_API
    {
        /// <summary>
        /// Compares _Length bytes of both arrays from _Index: 0 when they match, else the difference
        /// of the first bytes that differ, or -1 when an array is too short.
        /// </summary>
        public static int CompareBytes(byte[] Source, byte[] Target, int _Index, int _Length)
        {
            if (Source == null || Target == null || _Index < 0 || Source.Length < _Index + _Length || Target.Length < _Index + _Length)
                return -1;
            for (int i = _Index; i < _Index + _Length; i++)
            {
                if (Source[i] != Target[i])
                    return Source[i] - Target[i];
            }
            return 0;
        }

        /// <summary>The first _Length bytes of both arrays, as above.</summary>
        public static int CompareBytes(byte[] Source, byte[] Target, int _Length)
        {
            return CompareBytes(Source, Target, 0, _Length);
        }

        /// <summary>0 when both arrays hold the same bytes.</summary>
        public static int CompareBytes(byte[] Source, byte[] Target)
        {
            if (Source == null || Target == null || Source.Length != Target.Length)
                return -1;
            return CompareBytes(Source, Target, 0, Source.Length);
        }

        /// <summary>The bytes as hex text, e.g. "05-03-01-08".</summary>
        public static string BytesToStr(byte[] Data)
        {
            return Data == null ? "" : BitConverter.ToString(Data);
        }
    }
}
