// Shared part of the back ends' stand-ins for devices and companion apps whose protocols are not in
// the repo (stubs/MysticLightDevices, DashboardLCD, CubeFanDevice, LiberatorDevice,
// GameHighlightsCompanion, DuetDisplayApp) and of 077's DeviceStandIn: each refusal logged once, a
// device found by its VID/PID pairs, and the central server's notice on which the back ends look for
// their devices again. Compiled into each back end that compiles one of them, and into 077.
using System.Collections.Generic;
using CS_CommonAPI;
using PelravelHid;

namespace StandIn
{
    internal static class C_StandIn
    {
        /// <summary>The central server's notice that the USB devices changed.</summary>
        internal static readonly byte[] CMD_USB_DeviceChange = { 0x05, 0x03, 0x01, 0x08, 0x07, 0x00, 0x00, 0x08 };

        private static readonly HashSet<string> Logged = new HashSet<string>();

        /// <summary>Logs Text the first time Key (Text itself by default) is refused; false, the refused request's answer.</summary>
        internal static bool Refuse(string Text, string Key = null)
        {
            if (IsFirst(Key ?? Text))
                C_Log.Print(Text);
            return false;
        }

        /// <summary>True the first time Key is refused, false after: what is polled is logged once.</summary>
        internal static bool IsFirst(string Key)
        {
            lock (Logged)
                return Logged.Add(Key);
        }

        /// <summary>True while any of the (VID, PID) pairs is present on one of its first four interfaces.</summary>
        internal static bool IsPresent(params ushort[] VidPidPairs)
        {
            return FindFirst(VidPidPairs) != null;
        }

        /// <summary>The first of the (VID, PID) pairs present on one of its first four interfaces: { VID, PID, MI }, or null.</summary>
        internal static ushort[] FindFirst(params ushort[] VidPidPairs)
        {
            for (int i = 0; i + 1 < VidPidPairs.Length; i += 2)
            {
                for (ushort mi = 0; mi < 4; mi++)
                {
                    if (HID_Basic.IsDeviceConnect(VidPidPairs[i], VidPidPairs[i + 1], mi, 0) == 1)
                        return new[] { VidPidPairs[i], VidPidPairs[i + 1], mi };
                }
            }
            return null;
        }
    }
}
