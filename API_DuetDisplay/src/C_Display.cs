using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using CS_CommonAPI;
using OmApSvcBroker.CS;

namespace API_Duet_Display
{
    /// <summary>
    /// The displays, as the central server hands them (PlatformInfo.MonitorInfo): how many there
    /// are, how Windows shows them (one, mirrored, extended), and which one is the primary.
    /// </summary>
    internal static class C_Display
    {
        internal static int MonitorCount() => DataCenter.PlatformInfo.MonitorInfo.Count;

        /// <summary>
        /// The page's screen modes: "0" the first display only, "1" mirror, "2" extend, "3" the
        /// second display only; Windows' display switch does it in the user's session.
        /// </summary>
        internal static bool SetScreenMode(string Mode)
        {
            string[] Switches = { "/internal", "/clone", "/extend", "/external" };
            if (!int.TryParse(Mode, out int index) || index < 0 || index >= Switches.Length)
            {
                return false;
            }
            return EX_Task.ExecuteTask(Path.Combine(Environment.SystemDirectory, "DisplaySwitch.exe"), Switches[index], "Duet Display", DataCenter.UserName, false) == 0;
        }

        /// <summary>
        /// Makes the first display that is not the primary one (the primary is the one at (0, 0))
        /// the primary: every display keeps its place relative to it, the new primary at (0, 0).
        /// </summary>
        internal static bool SwitchPrimary()
        {
            string[] names = DataCenter.PlatformInfo.MonitorInfo.Select(m => m.DisplayID).ToArray();
            DisplayMode.DEVMODE[] modes = new DisplayMode.DEVMODE[names.Length];
            for (int i = 0; i < names.Length; i++)
            {
                if (!DisplayMode.Read(names[i], DisplayMode.ENUM_CURRENT_SETTINGS, out modes[i]))
                {
                    return false;
                }
            }
            int next = Array.FindIndex(modes, m => m.dmPositionX != 0 || m.dmPositionY != 0);
            if (next < 0)
            {
                return false;
            }
            int x = modes[next].dmPositionX, y = modes[next].dmPositionY;
            bool ok = true;
            for (int i = 0; i < names.Length; i++)
            {
                modes[i].dmFields = DM_POSITION;
                modes[i].dmPositionX -= x;
                modes[i].dmPositionY -= y;
                uint flags = CDS_UPDATEREGISTRY | CDS_NORESET | (i == next ? CDS_SET_PRIMARY : 0);
                ok &= DisplayMode.ChangeDisplaySettingsEx(names[i], ref modes[i], IntPtr.Zero, flags, IntPtr.Zero) == DisplayMode.DISP_CHANGE_SUCCESSFUL;
            }
            return ChangeDisplaySettingsEx(null, IntPtr.Zero, IntPtr.Zero, 0, IntPtr.Zero) == DisplayMode.DISP_CHANGE_SUCCESSFUL && ok;
        }

        private const int DM_POSITION = 0x20;
        private const uint CDS_UPDATEREGISTRY = 0x01;
        private const uint CDS_SET_PRIMARY = 0x10;
        private const uint CDS_NORESET = 0x10000000;

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        private static extern int ChangeDisplaySettingsEx(string lpszDeviceName, IntPtr lpDevMode, IntPtr hwnd, uint dwflags, IntPtr lParam);
    }
}
