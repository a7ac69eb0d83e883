/*
 * Declares the native entry points of API_LiveUpdate.dll, loaded from a My Device subfolder,
 * through which the managed code gets device identity and web settings. Each entry point uses
 * stdcall and Unicode strings. Strings come back as BSTRs, either as return values or as out
 * parameters, and the marshaller copies them into managed strings and frees the native buffers.
 * Return_URL and Return_WebInfo supply the base URL and the user name and password. The Step1
 * calls each return a product name and serial number as a pair.
 */
using System;
using System.Runtime.InteropServices;

namespace API_My_Device
{
    static class Define_Dll
    {
        #region Interface for C++ dll
        #region  Get_VGA_SerialNumber
        /// <summary>
        /// BStr return marshaling requires the native side to allocate the result with
        /// SysAllocString, because the runtime releases it with SysFreeString after copying.
        /// </summary>
        [DllImport("My Device\\API_LiveUpdate.dll", CharSet = System.Runtime.InteropServices.CharSet.Unicode, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public static extern String Get_VGA_SerialNumber();
        #endregion
        #region  Get_VGA_DeviceID_SerialNumber
        [DllImport("My Device\\API_LiveUpdate.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public static extern String Get_VGA_DeviceID_SerialNumber();
        #endregion
        #region  Get_MB_Info_Step1
        [DllImport("My Device\\API_LiveUpdate.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        public static extern void Get_MB_Info_Step1([MarshalAs(UnmanagedType.BStr)] out string csProductName, [MarshalAs(UnmanagedType.BStr)] out string csSerialNumber);
        #endregion
        #region  Return_URL
        [DllImport("My Device\\API_LiveUpdate.dll", CharSet = System.Runtime.InteropServices.CharSet.Unicode, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public static extern String Return_URL();
        #endregion
        #region  Return_WebInfo
        /// <summary>
        /// C_WebPost.Check_WebInfo passes its shared static credential fields straight in as these
        /// two outputs.
        /// </summary>
        [DllImport("My Device\\API_LiveUpdate.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        public static extern void Return_WebInfo([MarshalAs(UnmanagedType.BStr)] out string csUser, [MarshalAs(UnmanagedType.BStr)] out string csPassword);

        #endregion
        #region  Return_URL_LightUp
        [DllImport("My Device\\API_LiveUpdate.dll", CharSet = System.Runtime.InteropServices.CharSet.Unicode, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public static extern String Return_URL_LightUp();
        #endregion        
        #region Get_SPB_Info_Step1
        [DllImport("My Device\\API_LiveUpdate.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        public static extern void Get_SPB_Info_Step1([MarshalAs(UnmanagedType.BStr)] out string csProductName, [MarshalAs(UnmanagedType.BStr)] out string csSerialNumber);
        #endregion

        #endregion
    }
}
