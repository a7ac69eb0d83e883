// Stand-in for the host SDK's Struct_KernelInfo: what the native kernel helper (API_Kernel.dll
// GetKernelInfo) reports about the OS, board, BIOS and devices. The native layout is not known;
// the array and text sizes below are this stand-in's own.
using System.Runtime.InteropServices;

namespace CS_CommonAPI
{
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct Struct_KernelInfo
    {
        /// <summary>One detected device; VBIOSVer is only set for graphics adapters.</summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct Struct_DeviceInfo
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)] public string HardwareID;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)] public string Chipset;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)] public string DriverVer;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)] public string VBIOSVer;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)] public string Manufacturer;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)] public string Provider;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)] public string DisplayName;
        }

        public uint dwMajorVersion;
        public uint dwMinorVersion;
        public uint dwBuildNumber;
        /// <summary>Numeric Enum_Platform value.</summary>
        public int PlatformType;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)] public string Manufacturer;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)] public string Model;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)] public string MKT;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)] public string PCB_Ver;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)] public string SN;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)] public string BIOS_Ver;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)] public string BIOS_BuildDate;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)] public string BIOS_Brand;

        // Each list holds *_Len valid entries.
        public int VGAInfo_Len;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)] public Struct_DeviceInfo[] VGAInfo;
        public int AudioInfo_Len;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)] public Struct_DeviceInfo[] AudioInfo;
        public int LANInfo_Len;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)] public Struct_DeviceInfo[] LANInfo;
        public int HIDInfo_Len;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)] public Struct_DeviceInfo[] HIDInfo;
        public int DISKInfo_Len;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)] public Struct_DeviceInfo[] DISKInfo;
    }
}
