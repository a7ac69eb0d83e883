/*
 * Holds a version pair plus a pointer and length for raw data held outside managed memory.
 */
using System;

namespace G_Key_API
{
    public struct Struct_RAWBIOSData
    {
        public Byte MajorVer { get; set; }
        public Byte MinorVer { get; set; }
        public IntPtr RAWData { get; set; }
        public UInt32 DataLen { get; set; }
    }
}
