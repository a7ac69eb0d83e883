/*
 * Declares the exports of Coreliquid\ADLX.dll, loaded by relative path, that C_ADLX_FN calls:
 * initialize first, then count, information and sensor queries by adapter index, and unload last.
 * The bool returns use default marshaling as a 4-byte Win32 BOOL.
 */
using System.Runtime.InteropServices;

namespace API_Coreliquid
{
    public class DLL_ADLX
    {
        public const string ADLX_DLL_FileName = @"Coreliquid\ADLX.dll";

        [DllImport(ADLX_DLL_FileName, CharSet = CharSet.Unicode)]
        public static extern bool ADLX_Initialize(string sPath);

        [DllImport(ADLX_DLL_FileName, CharSet = CharSet.Unicode)]
        public static extern bool ADLX_Unload();

        [DllImport(ADLX_DLL_FileName, CharSet = CharSet.Unicode)]
        public static extern bool ADLX_GetGPUCounts(out int GpuCounts);

        [DllImport(ADLX_DLL_FileName, CharSet = CharSet.Unicode)]
        public static extern bool ADLX_GetInformation(int iAdapterIndex, out ADLX_Information Info);

        [DllImport(ADLX_DLL_FileName, CharSet = CharSet.Unicode)]
        public static extern bool ADLX_GetSensors(int iAdapterIndex, out ADLX_Sensors GpuSensors);
    }
}
