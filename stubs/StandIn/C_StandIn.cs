// Shared part of the back ends' stand-ins for devices and companion apps whose protocols are not in
// the repo (stubs/MysticLightDevices, DashboardLCD, CubeFanDevice, LiberatorDevice,
// GameHighlightsCompanion, DuetDisplayApp): each refusal logged once, a device found by its VID/PID
// pairs as 077's DeviceStandIn.FindFirst finds it, and the central server's notice on which the
// back ends look for their devices again. Compiled into each back end that compiles one of them.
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
            lock (Logged)
            {
                if (!Logged.Add(Key ?? Text))
                    return false;
            }
            C_Log.Print(Text);
            return false;
        }

        /// <summary>True while any of the (VID, PID) pairs is present on one of its first four interfaces.</summary>
        internal static bool IsPresent(params ushort[] VidPidPairs)
        {
            for (int i = 0; i + 1 < VidPidPairs.Length; i += 2)
            {
                for (ushort mi = 0; mi < 4; mi++)
                {
                    if (HID_Basic.IsDeviceConnect(VidPidPairs[i], VidPidPairs[i + 1], mi, 0) == 1)
                        return true;
                }
            }
            return false;
        }
    }
}
