/*
 * Carries a major and minor version, an unmanaged pointer and a length. The struct never frees
 * that memory.
 */
namespace C_API
{
    using System;

    public struct Struct_RAWBIOSData
    {
        public byte MajorVer { get; set; }
        public byte MinorVer { get; set; }
        public IntPtr RAWData { get; set; }
        public uint DataLen { get; set; }
    }
}
