// Stand-in for the host SDK's Struct_RAWBIOSData: the raw SMBIOS table (version and a native
// buffer of DataLen bytes) that EX_WMI.QueryRAWBIOSData fills for the kernel helper.
using System;

namespace CS_CommonAPI
{
    public struct Struct_RAWBIOSData
    {
        public byte MajorVer;
        public byte MinorVer;
        public IntPtr RAWData;
        public uint DataLen;
    }
}
