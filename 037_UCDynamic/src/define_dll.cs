/*
 * P/Invoke declarations for two native libraries that export the same functions: Define_Dll binds
 * the x64 DLL and Define_Dll_ARM64 binds the ARM64 DLL. Callers pick the class that matches the
 * process architecture. Every entry point is stdcall with Unicode strings. Each function returns a
 * string, returns a bool, or fills out-strings. Nothing is loaded until the first call, so a
 * missing or wrong-architecture DLL shows up at that call as DllNotFoundException or
 * BadImageFormatException.
 */
using System.Runtime.InteropServices;

namespace UC_Dynamic
{
    /// <summary>
    /// The class has no access modifier, so it is internal and visible only inside this assembly.
    /// </summary>
    static class Define_Dll
    {
        /// <summary>
        /// The string comes back as a BSTR. The marshaller copies it into a .NET string and frees
        /// the native BSTR with SysFreeString, so the native side must allocate it with
        /// SysAllocString.
        /// </summary>
        [DllImport("API_LiveUpdate_x64.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public static extern string Return_URL();
        [DllImport("API_LiveUpdate_x64.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public static extern string Return_URL_Member();
        [DllImport("API_LiveUpdate_x64.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public static extern string Return_URL_LightUp();
        /// <summary>
        /// A bool return with no MarshalAs is read as a 4-byte Win32 BOOL, so any nonzero value
        /// becomes true. The argument is passed in as a BSTR allocated by the marshaller.
        /// </summary>
        [DllImport("API_LiveUpdate_x64.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        public static extern bool CheckSerialNumber([MarshalAs(UnmanagedType.BStr)] string csSN);
        [DllImport("API_LiveUpdate_x64.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public static extern string Get_VGA_DeviceID_SerialNumber();
        /// <summary>
        /// This returns one BSTR and also writes a second BSTR through csPath. Both are converted
        /// and freed by the marshaller.
        /// </summary>
        [DllImport("API_LiveUpdate_x64.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public static extern string Return_DownLoad_ProductPic([MarshalAs(UnmanagedType.BStr)] string csName, [MarshalAs(UnmanagedType.BStr)] out string csPath);
        [DllImport("API_LiveUpdate_x64.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public static extern string Return_DownLoad_ProductPic_NB([MarshalAs(UnmanagedType.BStr)] string csName, [MarshalAs(UnmanagedType.BStr)] out string csPath);
        /// <summary>
        /// There is no return value; both results arrive through the two out BSTRs, which the
        /// native code must always set.
        /// </summary>
        [DllImport("API_LiveUpdate_x64.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        public static extern void Get_MB_Info_Step1([MarshalAs(UnmanagedType.BStr)] out string csProductName, [MarshalAs(UnmanagedType.BStr)] out string csSerialNumber);
        /// <summary>
        /// Like Get_MB_Info_Step1, this returns its two strings only through out BSTR parameters.
        /// </summary>
        [DllImport("API_LiveUpdate_x64.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        public static extern void Return_WebInfo([MarshalAs(UnmanagedType.BStr)] out string csUser, [MarshalAs(UnmanagedType.BStr)] out string csPassword);
        [DllImport("API_LiveUpdate_x64.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        public static extern void Get_SPB_Info_Step1([MarshalAs(UnmanagedType.BStr)] out string csProductName, [MarshalAs(UnmanagedType.BStr)] out string csSerialNumber);

        [DllImport("API_LiveUpdate_x64.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public static extern void Return_WebToken_Member([MarshalAs(UnmanagedType.BStr)] out string jwt_url);
        /// <summary>
        /// Returns two out strings, in the same pattern as Return_WebInfo.
        /// </summary>
        [DllImport("API_LiveUpdate_x64.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        public static extern void Return_WebInfo_Member([MarshalAs(UnmanagedType.BStr)] out string user, [MarshalAs(UnmanagedType.BStr)] out string password);
    }
    /// <summary>
    /// Mirrors Define_Dll with the same names and signatures for the ARM64 DLL. When an export is
    /// added or changed, both classes need the same edit so callers can switch between them.
    /// </summary>
    static class Define_Dll_ARM64
    {
        [DllImport("API_LiveUpdate_ARM64.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public static extern string Return_URL();
        [DllImport("API_LiveUpdate_ARM64.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public static extern string Return_URL_Member();
        [DllImport("API_LiveUpdate_ARM64.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public static extern string Return_URL_LightUp();
        /// <summary>
        /// The same BOOL-to-bool conversion as the x64 CheckSerialNumber.
        /// </summary>
        [DllImport("API_LiveUpdate_ARM64.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        public static extern bool CheckSerialNumber([MarshalAs(UnmanagedType.BStr)] string csSN);
        [DllImport("API_LiveUpdate_ARM64.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public static extern string Get_VGA_DeviceID_SerialNumber();
        /// <summary>
        /// One string is returned and one comes out through csPath, as in the x64 binding.
        /// </summary>
        [DllImport("API_LiveUpdate_ARM64.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public static extern string Return_DownLoad_ProductPic([MarshalAs(UnmanagedType.BStr)] string csName, [MarshalAs(UnmanagedType.BStr)] out string csPath);
        [DllImport("API_LiveUpdate_ARM64.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public static extern string Return_DownLoad_ProductPic_NB([MarshalAs(UnmanagedType.BStr)] string csName, [MarshalAs(UnmanagedType.BStr)] out string csPath);
        [DllImport("API_LiveUpdate_ARM64.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        public static extern void Get_MB_Info_Step1([MarshalAs(UnmanagedType.BStr)] out string csProductName, [MarshalAs(UnmanagedType.BStr)] out string csSerialNumber);
        [DllImport("API_LiveUpdate_ARM64.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        public static extern void Return_WebInfo([MarshalAs(UnmanagedType.BStr)] out string csUser, [MarshalAs(UnmanagedType.BStr)] out string csPassword);
        [DllImport("API_LiveUpdate_ARM64.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        public static extern void Get_SPB_Info_Step1([MarshalAs(UnmanagedType.BStr)] out string csProductName, [MarshalAs(UnmanagedType.BStr)] out string csSerialNumber);
        [DllImport("API_LiveUpdate_ARM64.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public static extern void Return_WebToken_Member([MarshalAs(UnmanagedType.BStr)] out string jwt_url);
        [DllImport("API_LiveUpdate_ARM64.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        public static extern void Return_WebInfo_Member([MarshalAs(UnmanagedType.BStr)] out string user, [MarshalAs(UnmanagedType.BStr)] out string password);
    }
}
