// Stand-in for the keyboard MCU's HID access class mcutest.HIDInterface (connect to a device by
// vendor/product ID and serial, send an output report), over the served HidSharp package: the
// connect opens the first collection of that device that takes output reports (the longest report
// first), and a send writes one output report to it.
using System;
using System.Linq;
using HidSharp;

namespace mcutest
{
    public class HIDInterface
    {
        public struct HidDevice
        {
            public ushort vID;
            public ushort pID;
            public string serial;
        }

        private HidStream stream = null;
        private int iReportLength = 0;

        /// <summary>True when the device (any serial when serial is empty) is found and opened.</summary>
        public bool AutoConnect(HidDevice device)
        {
            string sSerial = string.IsNullOrEmpty(device.serial) ? null : device.serial;
            foreach (HidSharp.HidDevice hid in DeviceList.Local.GetHidDevices(device.vID, device.pID, null, sSerial)
                                                   .Where(d => d.GetMaxOutputReportLength() > 0)
                                                   .OrderByDescending(d => d.GetMaxOutputReportLength()))
            {
                HidStream opened;
                if (hid.TryOpen(out opened))
                {
                    stream = opened;
                    iReportLength = hid.GetMaxOutputReportLength();
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// True when the report (report ID in byte 0, cut or padded with zeros to the device's
        /// output report length) was written.
        /// </summary>
        public bool Send(byte[] data)
        {
            if (stream == null)
            {
                return false;
            }
            byte[] report = new byte[iReportLength];
            Array.Copy(data, report, Math.Min(data.Length, iReportLength));
            try
            {
                stream.Write(report);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
