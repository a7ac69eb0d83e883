/*
 * Declares the exports of Coreliquid\NDA.dll, loaded by relative path. They cover initialize,
 * unload, a GPU count returned as a 64-bit long, and per-adapter graphics info, information and
 * sensor structures filled through out parameters. C_NDA_FN uses initialize, count, sensors and
 * unload, and the bool returns marshal as a 4-byte Win32 BOOL.
 */
using System.Runtime.InteropServices;

namespace API_Coreliquid
{
    public class DLL_NDA
    {
        public const string NDA_DLL_FileName = @"Coreliquid\NDA.dll";

        [DllImport(NDA_DLL_FileName, CharSet = CharSet.Unicode)]
        public static extern bool NDA_Initialize();
        [DllImport(NDA_DLL_FileName, CharSet = CharSet.Unicode)]
        public static extern bool NDA_Unload();
        [DllImport(NDA_DLL_FileName, CharSet = CharSet.Unicode)]
        public static extern bool NDA_GetGPUCounts(out long GpuCounts);

        [DllImport(NDA_DLL_FileName, CharSet = CharSet.Unicode)]
        public static extern bool NDA_GetGraphicsInfo(int iAdapterIndex, out NDA_GraphicsInfo graphicsInfo);

        [DllImport(NDA_DLL_FileName, CharSet = CharSet.Unicode)]
        public static extern bool NDA_GetInformation(int iAdapterIndex, out NDA_Information info);

        [DllImport(NDA_DLL_FileName, CharSet = CharSet.Unicode)]
        public static extern bool NDA_GetSensors(int iAdapterIndex, out NDA_Sensors Sensors);
    }
}
