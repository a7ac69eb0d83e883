/*
 * Keeps one device instance path, set once by the constructor and read-only to everyone else
 * afterward.
 */
using System.Management;

namespace RalleRix
{
    class USBDeviceInfo
    {
        public USBDeviceInfo(string deviceID)
        {
            DeviceID = deviceID;
        }
        /// <summary>
        /// 設備實例路徑，不要與獲取硬體ID方法GetHardwareID與設備名稱Name混淆
        /// </summary>
        public string DeviceID { get; private set; }
    }
}
