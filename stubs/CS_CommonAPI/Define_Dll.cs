// Stand-in for the host SDK's Define_Dll: Win32 functions the SDK declares for plug-ins.
using System.Runtime.InteropServices;

namespace CS_CommonAPI
{
    public static class Define_Dll
    {
        /// <summary>The system's default language ID (LANGID, e.g. 0x0409).</summary>
        [DllImport("kernel32.dll")]
        public static extern ushort GetSystemDefaultLangID();
    }
}
