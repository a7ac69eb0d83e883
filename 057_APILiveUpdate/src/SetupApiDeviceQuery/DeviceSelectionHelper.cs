using System;
using API_Live_Update;

namespace SetupApiDeviceQuery
{
    /// <summary>
    /// Walks the devices an enumerator selects and hands each to it (or to the callback given).
    /// </summary>
    public static class DeviceSelectionHelper
    {
        public static void EnumerateDevices(DeviceEnumeratorInfo enumerator, DeviceFoundDelegate deviceFound, bool showErrorMessage)
        {
            DeviceFoundDelegate found = deviceFound ?? enumerator.DeviceFound;
            try
            {
                SetupApi.ForEachDevice(enumerator.DIGCFFlags, enumerator.Hwnd, (deviceInfoSet, data) =>
                {
                    DeviceItem item = new DeviceItem();
                    item.mDeviceId = SetupApi.GetInstanceId(deviceInfoSet, ref data);
                    if (enumerator.SkipWindowsServices && item.mDeviceId.StartsWith(@"ROOT\LEGACY_", StringComparison.OrdinalIgnoreCase))
                        return;
                    item.DriverRegistryList = SetupApi.GetDriverValues(deviceInfoSet, ref data);
                    if (enumerator.DriverlessOnly && item.DriverRegistryList != null)
                        return;
                    item.DeviceDescription = SetupApi.GetProperty(deviceInfoSet, ref data, SetupApi.SPDRP_DEVICEDESC);
                    item.mLastDriverName = SetupApi.GetProperty(deviceInfoSet, ref data, SetupApi.SPDRP_FRIENDLYNAME);
                    item.Manufacturer = SetupApi.GetProperty(deviceInfoSet, ref data, SetupApi.SPDRP_MFG);
                    item.DeviceInterfaceGuid = data.ClassGuid.ToString("B");
                    found(item, deviceInfoSet, ref data);
                });
            }
            catch (Exception ex)
            {
                Helpers.ShowDebug(ex.Message, showErrorMessage);
                throw;
            }
        }
    }
}
