/*
 * Sends a DDC/CI VCP setting to each connected display whose hardware ID contains one model
 * string. GetMonitorsName rebuilds Dict_Monitor, which maps short adapter names such as DISPLAY1
 * to a segment of the monitor's hardware ID. SetMonitor calls it at the start of every use, so
 * screens attached since the last call are included. SetMonitor then matches each Screen by the
 * same short name, gets a physical monitor handle through Dxva2, applies the setting and releases
 * the handle.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace MEG381_KC
{
    internal static class Monitor
    {
        private static Dictionary<string, string> Dict_Monitor = new Dictionary<string, string>();

        private const int PHYSICAL_MONITOR_DESCRIPTION_SIZE = 128;

        #region Struct


        /// <summary>
        /// Mirrors the Win32 DISPLAY_DEVICE layout. cb holds the marshaled size, which
        /// EnumDisplayDevices expects before each call.
        /// </summary>
        private struct DISPLAY_DEVICE
        {
            [MarshalAs(UnmanagedType.U4)]
            public int cb;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string DeviceName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
            public string DeviceString;
            [MarshalAs(UnmanagedType.U4)]
            public DisplayDeviceStateFlags StateFlags;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
            public string DeviceID;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
            public string DeviceKey;
        }


        [Flags]
        private enum DisplayDeviceStateFlags : int
        {
            AttachedToDesktop = 0x1,
            MultiDriver = 0x2,
            PrimaryDevice = 0x4,
            MirroringDriver = 0x8,
            VGACompatible = 0x10,
            Removable = 0x20,
            ModesPruned = 0x8000000,
            Remote = 0x4000000,
            Disconnect = 0x2000000
        }

        private enum MONITOR_DEFAULTTO : int
        {
            NULL = 0x0,
            PRIMARY = 0x1,
            NEAREST = 0x2
        }

        /// <summary>
        /// Matches PHYSICAL_MONITOR: a handle followed by a description marshaled as 128 UTF-16
        /// characters.
        /// </summary>
        private struct Physical_Monitor
        {
            public IntPtr hPhysicalMonitor;

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = PHYSICAL_MONITOR_DESCRIPTION_SIZE, ArraySubType = UnmanagedType.U2)]
            public char[] szPhysicalMonitorDescription;
        }

        public enum VCPCode : byte
        {
            Mode = 0x30,
            ResponseTime = 0x32,
            InputSource = 0x38,
            DPOverClocking = 0x3B,
            GSync = 0x43
        }
        #endregion

        [DllImport("user32.dll")]
        private static extern bool EnumDisplayDevices(string lpDevice, uint iDevNum, ref DISPLAY_DEVICE lpDisplayDevice, uint dwFlags);

        [DllImport("User32.dll")]
        private static extern IntPtr MonitorFromPoint(Point pt, MONITOR_DEFAULTTO dwFlags);

        [DllImport("Dxva2.dll")]
        private static extern bool GetNumberOfPhysicalMonitorsFromHMONITOR(IntPtr hMonitor, out uint pdwNumberOfPhysicalMonitors);
        [DllImport("Dxva2.dll")]
        private static extern bool GetPhysicalMonitorsFromHMONITOR(IntPtr hMonitor, uint dwPhysicalMonitorArraySize, ref Physical_Monitor physicalMonitorArray);

        [DllImport("Dxva2.dll")]
        private static extern bool SetVCPFeature(IntPtr hMonitor, VCPCode bVCPCode, int dwNewValue);

        [DllImport("Dxva2.dll")]
        private static extern bool DestroyPhysicalMonitors(uint dwPhysicalMonitorArraySize, ref Physical_Monitor physicalMonitorArray);


        private static void GetMonitorsName()
        {
            Dict_Monitor.Clear();

            DISPLAY_DEVICE d = new DISPLAY_DEVICE();
            d.cb = Marshal.SizeOf(d);
            // Any exception ends the scan silently and keeps the entries added so far. One example
            // is Add meeting a key that is already present.
            try
            {
                // The loop ends when EnumDisplayDevices returns false for the next adapter index.
                for (uint id = 0; EnumDisplayDevices(null, id, ref d, 0); id++)
                {
                    if (d.StateFlags.HasFlag(DisplayDeviceStateFlags.AttachedToDesktop))
                    {
                        d.cb = Marshal.SizeOf(d);
                        // Passing the adapter name with index 0 loads that adapter's first monitor
                        // into the same struct, overwriting the adapter data. The loop index still
                        // counts adapters.
                        EnumDisplayDevices(d.DeviceName, 0, ref d, 0);
                        // The key is the eight characters starting at "DISPLAY", so
                        // \\.\DISPLAY1\Monitor0 gives DISPLAY1. The value is the second
                        // backslash-separated part of DeviceID, so MONITOR\ABC1234\0001 gives
                        // ABC1234.
                        Dict_Monitor.Add(d.DeviceName.Substring(d.DeviceName.IndexOf("DISPLAY"), 8), d.DeviceID.Split('\\')[1]);
                    }
                    d.cb = Marshal.SizeOf(d);
                }
            }
            catch { }
        }



        public static void SetMonitor(VCPCode code, int Setting)
        {
            GetMonitorsName();
            foreach (Screen item in Screen.AllScreens)
            {
                string monitorId;
                // Only screens that appear in the map with a hardware ID containing the model
                // string are changed; all other screens are skipped.
                if (Dict_Monitor.TryGetValue(item.DeviceName.Substring(item.DeviceName.IndexOf("DISPLAY"), 8), out monitorId) && monitorId.Contains("PELRAVEL3EA4"))
                {
                    uint PhyMonitors = 0;

                    Physical_Monitor PhyMonitor = new Physical_Monitor();
                    Point pt = new Point(item.Bounds.X, item.Bounds.Y);

                    // The screen's top-left corner selects its HMONITOR. NEAREST still returns a
                    // handle when the point lies on no monitor.
                    IntPtr HMonitor = MonitorFromPoint(pt, MONITOR_DEFAULTTO.NEAREST);

                    GetNumberOfPhysicalMonitorsFromHMONITOR(HMonitor, out PhyMonitors);
                    // The count is capped at one because only a single Physical_Monitor struct is
                    // passed by reference. When there are no monitors, a count of zero is passed
                    // on.
                    PhyMonitors = Math.Min(PhyMonitors, 1u);
                    GetPhysicalMonitorsFromHMONITOR(HMonitor, PhyMonitors, ref PhyMonitor);
                    // Return values are not checked, so a monitor that rejects the code is passed
                    // over without notice.
                    SetVCPFeature(PhyMonitor.hPhysicalMonitor, code, Setting);
                    DestroyPhysicalMonitors(PhyMonitors, ref PhyMonitor);
                }
            }
        }
    }
}
