/*
 * Declares the P/Invoke entry points that managed code uses to reach a native kernel library's
 * command and power-plan functions, and the Windows call that trims a process's working set. The
 * kernel imports use stdcall and marshal strings as Unicode.
 */
using System;
using System.Runtime.InteropServices;

namespace API_Power_Meter
{
    internal static class Define_Dll
    {
        #region Kernel 對應函式
        [DllImportAttribute("API_Kernel.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Unicode, EntryPoint = "SendCommand")]
        public static extern int SendCommand(string Command);

        //GET Power 
        [DllImportAttribute("API_Kernel.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Unicode, EntryPoint = "GetPowerPlan")]
        public static extern int GetPowerPlan();

        // SET Power
        [DllImportAttribute("API_Kernel.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Unicode, EntryPoint = "SetPowerPlan")]
        public static extern int SetPowerPlan(int iMode);

        /// <summary>
        /// This import returns void, so callers get no status code from it.
        /// </summary>
        [DllImportAttribute("API_Kernel.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Unicode, EntryPoint = "GetPowerPlan_GUID")]
        public static extern void GetPowerPlan_GUID();

        /// <summary>
        /// The default for bDirectSet is filled in at the C# call site. The bool is marshaled as a
        /// 4-byte Win32 BOOL.
        /// </summary>
        [DllImport("API_Kernel.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Unicode, EntryPoint = "SetPowerPlan_GUID_V2")]
        public static extern int SetPowerPlan_GUID_V2(string StrGUID, bool bDirectSet = false);
        #endregion

        /// <summary>
        /// The handle must be a process handle. A nonzero result means success.
        /// </summary>
        [DllImport("psapi.dll", EntryPoint = "EmptyWorkingSet")]
        public static extern int EmptyWorkingSet(IntPtr hwProc);
    }
}
