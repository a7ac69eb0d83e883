/*
 * Wraps one HID device. The constructor captures descriptive strings and picks a device item from
 * the report descriptor. Listen opens the stream and pumps input reports to DataReceived on a
 * background task, and Write sends bytes on that same stream. Profiles and CurrentProfileIndex
 * hold per-device profile state, and CurrentProfile resolves the 1-based index into the list.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using TELBELIO.PELRAVEL.NextGeneration.Core.Architecture;
using TELBELIO.PELRAVEL.NextGeneration.Core.Architecture.Logs;
using TELBELIO.PELRAVEL.NextGeneration.Core.Architecture.Models;
using TELBELIO.PELRAVEL.NextGeneration.Core.Models.ProfileModels;
using TELBELIO.PELRAVEL.NextGeneration.Core.Profiles;
using HidSharp;
using HidSharp.Reports;
using HidSharp.Reports.Input;

namespace TELBELIO.PELRAVEL.NextGeneration.Core.Models
{
    public class DeviceInfo
    {
        public delegate void KeyChangedEventHandler(DeviceInfo deviceInfo, string keyName, double oldValue, double newValue);
        public event KeyChangedEventHandler KeyChanged;

        public delegate void DataReceivedEventHandler(DeviceInfo deviceInfo, byte[] data);
        public event DataReceivedEventHandler DataReceived;

        public DeviceInfo(HidDevice hidDevice, ReportDescriptor descriptor)
        {
            HidDevice = hidDevice;
            _reportDescriptor = descriptor;

            // Takes the first descriptor item whose usages include either of these two values.
            // DeviceItem is null if none match.
            DeviceItem = _reportDescriptor.DeviceItems.FirstOrDefault(x => x.Usages.GetAllValues().Any(y => y == 0x00010005 || y == 0x00010004));

            // Each string query sits in its own try block, so one failing query leaves only that
            // property null and the rest still load.
            try
            {
                Serial = HidDevice.GetSerialNumber();
            }
            catch { }
            try
            {
                Manufacturer = HidDevice.GetManufacturer();
            }
            catch { }
            try
            {
                // The BCD release number is printed as hex digits and split into major.minor, so
                // 0x105 gives "105" and then "1.05". With fewer than three digits, vstr[2] throws;
                // the exception is caught and Version stays null.
                var vstr = Convert.ToString(Convert.ToInt32(HidDevice.ReleaseNumberBcd), 16);
                Version = $"{vstr[0]}.{vstr[1]}{vstr[2]}";
            }
            catch { }
            try
            {
                ProductName = HidDevice.GetProductName();
            }
            catch { }
        }
        public string DeviceId => HidDevice.DevicePath;
        public string Manufacturer { get; set; }
        public string ProductName { get; set; }
        public int Vid => HidDevice.VendorID;
        public int Pid => HidDevice.ProductID;
        public string Serial { get; set; }
        public string Version { get; set; }
        public HidDevice HidDevice { get; set; }
        public HidStream HidStream { get; set; }
        public DeviceItem DeviceItem { get; set; }

        //我们此款新设备特有的属性
        public DeviceType DeviceType { get; set; }
        public List<ProfileInfo> Profiles { get; set; } = new List<ProfileInfo>();
        public int CurrentProfileIndex { get; set; } = 1;
        public ProfileInfo CurrentProfile
        {
            get
            {
                // CurrentProfileIndex is 1-based: index 1 returns Profiles[0], while 0 or a value
                // past the count returns null.
                var index = CurrentProfileIndex - 1;
                if (index < 0 || index >= Profiles.Count) return null;
                return Profiles[index];
            }
        }
        public bool IsLoadingProfile { get; set; } = true;
        public int Color { get; set; } = 1;
        private ReportDescriptor _reportDescriptor;

        public async void Listen()
        {
            // If the device cannot be opened, HidStream is not assigned, so Write fails until a
            // later Listen succeeds.
            if (!HidDevice.TryOpen(out var hidStream)) return;            
            HidStream = hidStream;
            HidStream.ReadTimeout = Timeout.Infinite;
            
            // One buffer sized to the largest input report is reused for every read.
            var inputReportBuffer = new byte[HidDevice.GetMaxInputReportLength()];
            var inputReceiver = _reportDescriptor.CreateHidDeviceInputReceiver();
            inputReceiver.Start(hidStream);
            await Task.Run(() =>
            {
                while (true)
                {
                    //1秒的超时间
                    if (!inputReceiver.WaitHandle.WaitOne(1000))
                        continue;

                    // The wait wakes at least once a second. After a signal, the loop stops once
                    // the receiver is no longer running.
                    if (!inputReceiver.IsRunning)
                        break;
                    try
                    {
                        // Drains every queued report before waiting again. Each report is copied
                        // into its own array of exactly its length, so handlers can keep it while
                        // the buffer is reused; handlers run on the background task's thread.
                        while (inputReceiver.TryRead(inputReportBuffer, 0, out var r))
                        {
                            DataReceived?.Invoke(this, inputReportBuffer.Take(r.Length).ToArray());
                        }
                    }
                    catch (Exception e)
                    {
                        // A read error is logged and ends the loop, and Listen must be called
                        // again to resume receiving.
                        Logger.Error($"Recv Data Error: {e}");
                        break;
                    }
                }
            });
        }

        public void Write(params byte[] buffer)
        {
            // Needs the HidStream set by a successful Listen; before that it is null.
            HidStream.Write(buffer);
        }
    }
}
