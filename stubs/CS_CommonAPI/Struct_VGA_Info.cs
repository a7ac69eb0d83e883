// Stand-in for the host SDK's Struct_VGA_Info: one adapter in Struct_VGA_Engine (name bytes,
// vendor, fans, temperatures, usage, and GPU [0] / memory [1] clock info).
using System.Runtime.InteropServices;

namespace CS_CommonAPI
{
    [StructLayout(LayoutKind.Sequential)]
    public struct Struct_VGA_Info
    {
        public int TargetArrayIndex;
        public VGA_Vender Vender;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
        public byte[] AdapterName;
        public int AdapterName_Lenth;

        public int VRAMSize;
        public int Temperature_C;
        public int Temperature_F;
        public int Usage;

        public int FAN_Counts;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public int[] FAN_RPM;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public int[] FAN_Duty;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public Struct_VGA_Clock_Info[] Clock_Info;
    }
}
