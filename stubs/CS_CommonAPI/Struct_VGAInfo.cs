// Stand-in for the host SDK's Struct_VGAInfo: one detected graphics adapter, as listed in
// Struct_PlatformInfo.VGAInfo.
namespace CS_CommonAPI
{
    public class Struct_VGAInfo
    {
        public string HardwareID;
        public string Chipset;
        public string DriverVer;
        public string VBIOSVer;
        public string Manufacturer;
        public string Provider;
        public int VRAM;
    }
}
