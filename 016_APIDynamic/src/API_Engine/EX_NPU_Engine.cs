using System;
using System.Runtime.InteropServices;

namespace API_Engine
{
    /// <summary>
    /// Wraps the native NPU library beside the GPU libraries. Init loads it and sets bInit; a
    /// missing library or entry point leaves bInit false, and NPU_Unload is then not called.
    /// </summary>
    class EX_NPU_Engine
    {
        /// <summary>
        /// Relative path, resolved against the process working directory like the GPU libraries.
        /// </summary>
        public const string NPU_DLL_FileName = "Lib\\NPU.dll";

        [DllImport(NPU_DLL_FileName, CharSet = CharSet.Unicode)]
        public static extern bool NPU_Initialize();

        [DllImport(NPU_DLL_FileName, CharSet = CharSet.Unicode)]
        public static extern bool NPU_Unload();

        internal bool bInit = false;

        internal void Init()
        {
            try
            {
                bInit = NPU_Initialize();
            }
            catch (Exception e) when (e is DllNotFoundException || e is EntryPointNotFoundException || e is BadImageFormatException)
            {
                bInit = false;
            }
        }
    }
}
