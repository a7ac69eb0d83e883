// Stand-in for the host SDK's Struct_VGA_Engine: the older graphics-engine block (up to two
// adapters), read from bytes with C_TransferStructData, so it keeps a fixed marshalable layout.
using System.Runtime.InteropServices;

namespace CS_CommonAPI
{
    [StructLayout(LayoutKind.Sequential)]
    public struct Struct_VGA_Engine
    {
        public int AdapterCounts;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public Struct_VGA_Info[] VGA_Info;
    }
}
