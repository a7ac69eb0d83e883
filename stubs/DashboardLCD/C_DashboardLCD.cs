// Stand-in for the dashboard LCD screens (the 4490 of the DYNAMIC DASHBOARD page, the 4483 of the
// M-VISION DASHBOARD page and of the lighting page's screen panel) whose protocols are not in the repo. It finds a screen for real among the
// HID devices (HID_Basic) by the suite's vendor ID and the screen's number as product ID, as the
// lighting page opens the 7D26 board's controller, and opens it to see that it can be reached; every
// command to it is refused (false) and logged once. Compiled into API_DYNAMICDASHBOARD,
// API_MVISIONDASHBOARD and API_MysticLight.
using System;
using PelravelHid;
using StandIn;

namespace DashboardLCD
{
    internal static class C_DashboardLCD
    {
        /// <summary>The vendor ID of the boards' devices (039's VID_MSI), the lighting controllers' too.</summary>
        internal const ushort VID = 0x1462;

        /// <summary>True when a device of this product ID is present (interface 0).</summary>
        internal static bool IsConnected(ushort PID)
        {
            return HID_Basic.IsDeviceConnect(VID, PID, 0, 0) == 1;
        }

        /// <summary>True when the device opens for reading and writing.</summary>
        internal static bool CanOpen(ushort PID)
        {
            IntPtr device = HID_Basic.openMyDevice_Read(VID, PID, 0, 0, 1);
            if (device == IntPtr.Zero)
                return false;
            HID_Basic.CloseDevice(device);
            return true;
        }

        /// <summary>
        /// The screen's command (its name as the page's command table gives it); the protocol is
        /// not known, so nothing is sent: false, logged once for each command.
        /// </summary>
        internal static bool Send(ushort PID, string Command, byte[] Data)
        {
            string reason = IsConnected(PID) ? "its protocol is not known" : "no screen is connected";
            return C_StandIn.Refuse($"{PID:X4} screen: {Command} not sent, {reason}.");
        }
    }
}
