/*
 * Declares entry points of a native library loaded by the relative name Case\ADLX.dll. Each
 * function returns a bool and hands back its data through out parameters. Strings are marshalled
 * as UTF-16 because of CharSet.Unicode, and the bool returns use the default 4-byte Win32 BOOL
 * marshalling.
 */
using System;
using System.Runtime.InteropServices;

namespace API_Case
{
    public class DLL_ADLX
    {
        public const string ADLX_DLL_FileName = "Case\\ADLX.dll";

        [DllImport(ADLX_DLL_FileName, CharSet = CharSet.Unicode, SetLastError = false)]
        extern public static bool ADLX_Initialize(String sPath);

        [DllImport(ADLX_DLL_FileName, CharSet = CharSet.Unicode, SetLastError = false)]
        extern public static bool ADLX_Unload();

        [DllImport(ADLX_DLL_FileName, CharSet = CharSet.Unicode, SetLastError = false)]
        extern public static bool ADLX_GetGPUCounts(out int GpuCounts);

        [DllImport(ADLX_DLL_FileName, CharSet = CharSet.Unicode, SetLastError = false)]
        extern public static bool ADLX_GetInformation(int iAdapterIndex, out ADLX_Information Info);

        [DllImport(ADLX_DLL_FileName, CharSet = CharSet.Unicode, SetLastError = false)]
        extern public static bool ADLX_GetSensors(int iAdapterIndex, out ADLX_Sensors GpuSensors); 
    }
}
