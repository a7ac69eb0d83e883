/*
 * Declares the native entry points the server calls in API_Kernel.dll, Support\API_LiveUpdate.dll
 * and Lib\ADLX.dll. Every import uses StdCall with Unicode strings, so string parameters cross as
 * UTF-16 pointers. The relative file names are resolved by Windows' DLL search when each function
 * is first called, not when the class loads. Each native signature must match its declaration here
 * exactly, because a mismatch corrupts the stack or memory without warning.
 */
using System;
using System.Runtime.InteropServices;
using CS_CommonAPI;

namespace PELRAVEL.CentralServer
{
    static class DLL
    {
        /// <summary>
        /// This is the well-known Windows device-interface class GUID for HID devices, used with
        /// `IsDeviceExist`.
        /// </summary>
        public static Guid GUID_DEVINTERFACE_HID = new Guid("4D1E55B2-F16F-11CF-88CB-001111000030");

        /// <summary>
        /// The path is a const because `DllImport` needs a compile-time constant.
        /// </summary>
        public const string ADLX_DLL_FileName = "Lib\\ADLX.dll";


        #region API_Kernel.dll
        [DllImport("API_Kernel.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Unicode)]
        public static extern void InitAPI();

        [DllImport("API_Kernel.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Unicode)]
        public static extern void DestoryAPI();

        /// <summary>
        /// Passing the struct by `ref` sends a pointer that native code fills in, so the
        /// `Struct_KernelInfo` layout must match the native one.
        /// </summary>
        [DllImport("API_Kernel.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Unicode)]
        public static extern void GetKernelInfo(ref Struct_KernelInfo Out_KernelInfo);

        /// <summary>
        /// Each array is followed by its own length, except the verify-offset and verify-data
        /// arrays, which share `iLen_ModelIndex_Verify` and so must be the same length.
        /// </summary>
        [DllImport("API_Kernel.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Unicode)]
        public static extern void DefineDataV1(string[] ArrDeviceID, int iLen_DeviceID, byte[] ArrFWVer, int iLen_FWVer, byte[] ArrFWVer_Deny, int iLen_FWVer_Deny, byte[] ArrModelIndex, int iLen_ModelIndex, byte[] ArrByte_ModelIndex_VerfiyOffset, byte[] ArrByte_ModelIndex_VerfiyData, int iLen_ModelIndex_Verify);

        /// <summary>
        /// The marshaller turns the returned BSTR into a managed string and frees the BSTR.
        /// </summary>
        [DllImport("API_Kernel.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Unicode)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public static extern string GetExt_HIDInfo();

        /// <summary>
        /// `RAWData` is a raw pointer, so the caller must keep `DataLen` bytes valid and pinned for
        /// the whole call.
        /// </summary>
        [DllImport("API_Kernel.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Unicode)]
        public static extern void Init_SMBIOSData(byte MajorVer, byte MinorVer, IntPtr RAWData, UInt32 DataLen);

        /// <summary>
        /// `ThreadMode`'s default is applied by the C# compiler at each call site, not by native
        /// code.
        /// </summary>
        [DllImport("API_Kernel.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Unicode)]
        public static extern bool Task_Run(string RunExePath, string RunArguments, bool ThreadMode = false);

        [DllImport("API_Kernel.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Unicode)]
        public static extern int IsDeviceExist(System.Guid GUID, string[] DeviceID, int DeviceID_Counts);

        [DllImport("API_Kernel.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Unicode)]
        public static extern void SetProcessorIdleState(bool bEnable);

        [DllImport("API_Kernel.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Unicode)]
        public static extern int GetPowerPlan();

        [DllImport("API_Kernel.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Unicode)]
        public static extern int SetPowerPlan(int iMode);

        [DllImport("API_Kernel.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Unicode)]
        public static extern void GetPowerPlan_GUID();

        [DllImport("API_Kernel.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Unicode)]
        public static extern int SetPowerPlan_GUID(string StrGUID);

        /// <summary>
        /// By default `bool` marshals as a 4-byte Win32 BOOL in both directions.
        /// </summary>
        [DllImport("API_Kernel.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Unicode)]
        public static extern int SetPowerPlan_GUID_V2(string StrGUID, Boolean bDirectSet = false);
        #endregion

        #region API_LiveUpdate.dll
        [DllImport("Support\\API_LiveUpdate.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Unicode)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public static extern string Get_VGA_DeviceID_SerialNumber();
        #endregion

        #region ADLX.dll
        [DllImport(ADLX_DLL_FileName, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Unicode)]
        public static extern bool ADLX_Initialize(string LocalPath);

        [DllImport(ADLX_DLL_FileName, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Unicode)]
        public static extern bool ADLX_Unload();
        #endregion
    }
}
