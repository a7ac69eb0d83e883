// Stand-in for the host SDK's Struct_VGA_Clock_Info: one clock of a Struct_VGA_Info (MHz): current,
// default, range, step and the set offset.
using System.Runtime.InteropServices;

namespace CS_CommonAPI
{
    [StructLayout(LayoutKind.Sequential)]
    public struct Struct_VGA_Clock_Info
    {
        public int Cur;
        public int Default;
        public int Min;
        public int Max;
        public int Offset;
        public int Set;
    }
}
