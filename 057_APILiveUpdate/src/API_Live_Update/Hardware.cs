/*
 * Flag enums for device enumeration and detection, plus the callback signature called for each
 * found device with its SetupAPI info set and device data.
 */
using System;
using System.Management;
using System.Net.NetworkInformation;

namespace API_Live_Update
{
    [Flags]
    public enum DEIFlags
    {
        DIGCF_Default = 0x00000001,  // only valid with DIGCF_DEVICEINTERFACE
        DIGCF_Present = 0x00000002,
        DIGCF_AllClasses = 0x00000004,
        DIGCF_Profile = 0x00000008,
        DIGCF_DeviceInterface = 0x00000010,
        DIGCF_MASK = 0x000000FF,
        Driverless = 0x00000100,
        IncludeWindowsServices = 0x00000200,
    }

    [Flags]
    public enum DevKeyType
    {
        /// <summary>
        /// BOTH is its own bit rather than DEV | DRV, so it has to be tested directly and does not
        /// imply either of the other two.
        /// </summary>
        DEV   = 0x000000001, //DEVICE Detection
        DRV   = 0x000000002, //DRIVER Detection   
        BOTH  = 0x000000004  //DEVICE and DRIVER Detection
    }

    public delegate bool DeviceFoundDelegate(DeviceItem item, IntPtr pDeviceInfoSet, ref SetupApi.SP_DEVINFO_DATA DeviceInfoData);

}
