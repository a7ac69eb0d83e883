/*
 * Scans local HID devices for the configured vendor and product id pairs and keeps the matching
 * vendor-specific interfaces in Devices, raising Added and Removed as they appear and disappear.
 * Initial stores an optional filter, subscribes to HidSharp's device-list change event and runs a
 * first scan. Every later change triggers a full rescan. An interface is kept only if its report
 * descriptor has an output report with the vendor-specific id, and it is tagged Wired or Wireless
 * from the matching config entry.
 */
using HidSharp;
using TELBELIO.PELRAVEL.NextGeneration.Core.Architecture.Logs;
using TELBELIO.PELRAVEL.NextGeneration.Core.Architecture.Models;
using TELBELIO.PELRAVEL.NextGeneration.Core.Models;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

namespace TELBELIO.PELRAVEL.NextGeneration.Core.Services
{
    public class DeviceListener
    {
        /// <summary>
        /// Report ids looked for among a descriptor's output reports to tell a vendor-specific
        /// interface from a gamepad one.
        /// </summary>
        private const short VendorSpecificOutputReportId = 15;
        private const short GamepadOutputReportId = 5;
        public delegate void AddedEventHandler(DeviceInfo addedDevice);

        public event AddedEventHandler Added;

        public delegate void RemovedEventHandler(DeviceInfo removedDevice);

        public event RemovedEventHandler Removed;

        public delegate void XInputDeviceAddedEventHandler(string path);

        public event XInputDeviceAddedEventHandler XInputDeviceAdded;

        public delegate void XInputDeviceRemovedEventHandler(string path);

        public event XInputDeviceRemovedEventHandler XInputDeviceRemoved;
        /// <summary>
        /// Keyed by HID device path; the removal pass compares these keys with the paths found in
        /// each scan.
        /// </summary>
        public ConcurrentDictionary<string, DeviceInfo> Devices { get;private set; } = new ConcurrentDictionary<string, DeviceInfo>();

        public List<string> XInputPaths { get; private set; } = new List<string>();

        public static DeviceListener Instance = new DeviceListener();

        /// <summary>
        /// Allowed vendor and product id pairs, each with the connection type assigned to devices
        /// that match it.
        /// </summary>
        private readonly IEnumerable<DeviceConfig> IncludeVidPid = new List<DeviceConfig>()
		{
			new DeviceConfig(3504,294,DeviceType.Wired),
			new DeviceConfig(3504,49392,DeviceType.Wireless)
		};

        /// <summary>
        /// Optional extra filter: a device is skipped only when it returns false, so null accepts
        /// every device.
        /// </summary>
        private Func<DeviceInfo, bool> DeviceCondition;

        private DeviceListener() { }

        /// <summary>
        /// Callers should subscribe to the events first, since the initial scan raises Added
        /// synchronously.
        /// </summary>
        public void Initial(Func<DeviceInfo, bool> deviceCondition = null)
        {
            DeviceCondition = deviceCondition;
            DeviceList.Local.Changed += Local_Changed;
            FindDevices();
		}

        private void Local_Changed(object sender, DeviceListChangedEventArgs e)
        {
            FindDevices();
		}

        /// <summary>
        /// Rescans everything on each call instead of reading the change details. Additions and
        /// removals are found by comparing the fresh list with Devices.
        /// </summary>
        private void FindDevices()
        {
            HidDevice[] devices = DeviceList.Local.GetHidDevices().Where(x => IncludeVidPid.Any(y => y.Vid == x.VendorID && y.Pid == x.ProductID)).ToArray();
            foreach (var device in devices)
            {
                // First always finds an entry, because the array was filtered with the same vendor
                // and product test.
                var config = IncludeVidPid.First(x => x.Vid == device.VendorID && x.Pid == device.ProductID);
                HidSharp.Reports.ReportDescriptor report;
                // A device whose descriptor can't be read is logged and skipped for this scan; a
                // later change event rescans it.
                try
                {
                    report = device.GetReportDescriptor();
                }
                catch (Exception e)
                {
                    Logger.Error($"GetReportDescriptor Error, Device: {device}, {e}");
                    continue;
                }


                if (report != null)
                {
                    if (IsVendorSpecificDescriptor(report))
                    {
                        var info = new DeviceInfo(device, report);
                        if (DeviceCondition?.Invoke(info) == false)
                            continue;
                        // Skips a device whose DeviceId is already present as a key.
                        if (Devices.ContainsKey(info.DeviceId)) continue;

                        info.DeviceType = config.Mode;
                        // Stores the info under the device path, replacing any entry with the same
                        // path, before Added is raised.
                        Devices.AddOrUpdate(device.DevicePath, info, (path, oldDeviceInfo) => { return info; });
                        Added?.Invoke(info);
                    }
                    else if (IsGamepadDescriptor(report))
                    {
                    }
                }
            }

            // Compared against every vendor and product match of this scan, not just the kept
            // ones, so an entry is dropped only when its path disappears from the HID list.
            // ConcurrentDictionary allows removal during this enumeration.
            foreach (var m in Devices.Where(x => !devices.Any(y => y.DevicePath == x.Key)))
            {
                Devices.TryRemove(m.Key, out DeviceInfo removedDevice);
                Removed?.Invoke(removedDevice);
            }

            // ToList copies the stale paths first, because a List<string> can't be modified while
            // it is being enumerated.
            foreach (var i in XInputPaths.Where(x => !devices.Any(y => y.DevicePath == x)).ToList())
            {
                XInputPaths.Remove(i);
                XInputDeviceRemoved?.Invoke(i);
            }
        }

        /// <summary>
        /// A descriptor may match both id checks; FindDevices applies the vendor-specific test
        /// first.
        /// </summary>
        private bool IsGamepadDescriptor(HidSharp.Reports.ReportDescriptor descriptor)
        {
            return descriptor.OutputReports.Any(x => x.ReportID == GamepadOutputReportId);
        }

        private bool IsVendorSpecificDescriptor(HidSharp.Reports.ReportDescriptor descriptor)
        {
            return descriptor.OutputReports.Any(x => x.ReportID == VendorSpecificOutputReportId);
        }
    }
}
