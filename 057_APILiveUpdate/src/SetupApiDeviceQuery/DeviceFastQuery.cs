using System;
using System.Collections.Generic;
using System.Globalization;
using API_Live_Update;

namespace SetupApiDeviceQuery
{
    /// <summary>
    /// The present devices with their driver, read in one pass over SetupAPI.
    /// </summary>
    public static class DeviceFastQuery
    {
        public class DeviceInfo
        {
            public string DeviceClass { get; set; }
            public string DeviceID { get; set; }
            public string DeviceName { get; set; }
            public string DriverProviderName { get; set; }
            public string DriverVersion { get; set; }
            public string HardWareID { get; set; }
            public string InfName { get; set; }
            public DateTime? InstallDate { get; set; }
            public string Manufacturer { get; set; }
        }

        public static List<DeviceInfo> GetAllDevices()
        {
            List<DeviceInfo> devices = new List<DeviceInfo>();
            SetupApi.ForEachDevice(SetupApi.DIGCF.PRESENT | SetupApi.DIGCF.ALLCLASSES, IntPtr.Zero, (deviceInfoSet, data) =>
            {
                Dictionary<string, object> driver = SetupApi.GetDriverValues(deviceInfoSet, ref data);
                string name = SetupApi.GetProperty(deviceInfoSet, ref data, SetupApi.SPDRP_FRIENDLYNAME);
                devices.Add(new DeviceInfo
                {
                    DeviceClass = SetupApi.GetProperty(deviceInfoSet, ref data, SetupApi.SPDRP_CLASS),
                    DeviceID = SetupApi.GetInstanceId(deviceInfoSet, ref data),
                    DeviceName = string.IsNullOrEmpty(name) ? SetupApi.GetProperty(deviceInfoSet, ref data, SetupApi.SPDRP_DEVICEDESC) : name,
                    HardWareID = SetupApi.GetProperty(deviceInfoSet, ref data, SetupApi.SPDRP_HARDWAREID),
                    Manufacturer = SetupApi.GetProperty(deviceInfoSet, ref data, SetupApi.SPDRP_MFG),
                    DriverProviderName = Value(driver, "ProviderName"),
                    DriverVersion = Value(driver, "DriverVersion"),
                    InfName = Value(driver, "InfPath"),
                    InstallDate = DateTime.TryParseExact(Value(driver, "DriverDate"), "M-d-yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime date) ? date : (DateTime?)null,
                });
            });
            return devices;
        }

        private static string Value(Dictionary<string, object> values, string name)
        {
            return values != null && values.TryGetValue(name, out object value) ? value?.ToString() : null;
        }
    }
}
