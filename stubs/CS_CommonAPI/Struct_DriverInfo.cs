// Stand-in for the host SDK's Struct_DriverInfo: one detected device and its driver (audio, LAN,
// HID or disk), as listed in Struct_PlatformInfo.
namespace CS_CommonAPI
{
    public class Struct_DriverInfo
    {
        public string HardwareID;
        public string Chipset;
        public string DriverVer;
        public string Manufacturer;
        public string Provider;
        public string DisplayName;
    }
}
