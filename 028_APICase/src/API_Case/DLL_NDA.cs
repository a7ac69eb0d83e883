/*
 * Declares entry points of a native library loaded by the relative name Case\NDA.dll. Each
 * function returns a bool and passes its data through out parameters. The GPU count comes back as
 * a 64-bit long, while adapter indexes are 32-bit ints. The bool returns use the default 4-byte
 * Win32 BOOL marshalling.
 */
using System.Runtime.InteropServices;

namespace API_Case
{
    public class DLL_NDA
    {
        public const string NDA_DLL_FileName = "Case\\NDA.dll";

        [DllImport(NDA_DLL_FileName, CharSet = CharSet.Unicode, SetLastError = false)]
        extern public static bool NDA_Initialize();

        [DllImport(NDA_DLL_FileName, CharSet = CharSet.Unicode, SetLastError = false)]
        extern public static bool NDA_Unload();

        [DllImport(NDA_DLL_FileName, CharSet = CharSet.Unicode, SetLastError = false)]
        extern public static bool NDA_GetGPUCounts(out long GpuCounts);

        [DllImport(NDA_DLL_FileName, CharSet = CharSet.Unicode, SetLastError = false)]
        extern public static bool NDA_GetGraphicsInfo(int iAdapterIndex, out NDA_GraphicsInfo graphicsInfo);

        [DllImport(NDA_DLL_FileName, CharSet = CharSet.Unicode, SetLastError = false)]
        extern public static bool NDA_GetInformation(int iAdapterIndex, out NDA_Information info);

        [DllImport(NDA_DLL_FileName, CharSet = CharSet.Unicode, SetLastError = false)]
        extern public static bool NDA_GetSensors(int iAdapterIndex, out NDA_Sensors Sensors);
    }
}
