using System;

// Also built in the host SDK's stand-in (stubs/CS_CommonAPI, which defines CS_COMMONAPI), in its namespace.
#if CS_COMMONAPI
namespace CS_CommonAPI
#else
namespace PELRAVEL.TerminalServer
#endif
{
    public static class StringExtensions
    {
        /// <summary>
        /// String轉換為整齊的Int陣列
        /// </summary>
        public static int[] ToIntVer(this string VersionStr)
        {
            int[] TempArr = new int[4];
            if (!String.IsNullOrEmpty(VersionStr))
            {
                try
                {
                    string[] TempStr = VersionStr.Split('.');
                    for (int i = 0; i < TempStr.Length; i++)
                    {
                        TempArr[i] = Convert.ToInt32(TempStr[i]);
                    }
                }
                catch
                {
                    TempArr = new int[4];
                }
            }
            return TempArr;
        }
    }
}
