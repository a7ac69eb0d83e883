using System;
using System.Collections.Generic;

namespace API_Live_Update
{
    /// <summary>
    /// One device found by DeviceSelectionHelper.EnumerateDevices.
    /// </summary>
    [Serializable]
    public class DeviceItem
    {
        public string mDeviceId = "";
        public string mLastDriverName = "";
        public string DeviceDescription { get; set; } = "";
        public string DeviceInterfaceGuid { get; set; } = "";
        public string Manufacturer { get; set; } = "";
        /// <summary>
        /// The version the device reports; "1.0.0.0" sends readers to the driver key's value.
        /// </summary>
        public string DriverVersion { get; set; } = "1.0.0.0";
        /// <summary>
        /// The values of the device's driver key (DriverDesc, DriverDate, DriverVersion, ProviderName,
        /// InfPath ...), null for a device without a driver.
        /// </summary>
        public Dictionary<string, object> DriverRegistryList { get; set; }
    }
}
