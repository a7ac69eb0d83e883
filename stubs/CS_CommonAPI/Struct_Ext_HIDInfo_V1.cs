// Stand-in for the host SDK's Struct_Ext_HIDInfo_V1: firmware data of one HID device (device
// path, firmware version bytes, model index), as listed in Struct_PlatformInfo.HIDInfo_Ext.
namespace CS_CommonAPI
{
    public class Struct_Ext_HIDInfo_V1
    {
        public string DevicePath;
        public byte FW_HighVersion;
        public byte FW_LowVersion;
        public byte ModelIndex;
    }
}
