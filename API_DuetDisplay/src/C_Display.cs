using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using CS_CommonAPI;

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
            DEVMODE[] modes = new DEVMODE[names.Length];
            for (int i = 0; i < names.Length; i++)
            {
                modes[i].dmSize = (short)Marshal.SizeOf(typeof(DEVMODE));
                if (!EnumDisplaySettings(names[i], ENUM_CURRENT_SETTINGS, ref modes[i]))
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
                ok &= ChangeDisplaySettingsEx(names[i], ref modes[i], IntPtr.Zero, flags, IntPtr.Zero) == DISP_CHANGE_SUCCESSFUL;
            }
            return ChangeDisplaySettingsEx(null, IntPtr.Zero, IntPtr.Zero, 0, IntPtr.Zero) == DISP_CHANGE_SUCCESSFUL && ok;
        }

        private const int ENUM_CURRENT_SETTINGS = -1;
        private const int DM_POSITION = 0x20;
        private const uint CDS_UPDATEREGISTRY = 0x01;
        private const uint CDS_SET_PRIMARY = 0x10;
        private const uint CDS_NORESET = 0x10000000;
        private const int DISP_CHANGE_SUCCESSFUL = 0;

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct DEVMODE
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)] public string dmDeviceName;
            public short dmSpecVersion;
            public short dmDriverVersion;
            public short dmSize;
            public short dmDriverExtra;
            public int dmFields;
            public int dmPositionX;
            public int dmPositionY;
            public int dmDisplayOrientation;
            public int dmDisplayFixedOutput;
            public short dmColor;
            public short dmDuplex;
            public short dmYResolution;
            public short dmTTOption;
            public short dmCollate;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)] public string dmFormName;
            public short dmLogPixels;
            public int dmBitsPerPel;
            public int dmPelsWidth;
            public int dmPelsHeight;
            public int dmDisplayFlags;
            public int dmDisplayFrequency;
            public int dmICMMethod;
            public int dmICMIntent;
            public int dmMediaType;
            public int dmDitherType;
            public int dmReserved1;
            public int dmReserved2;
            public int dmPanningWidth;
            public int dmPanningHeight;
        }

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        private static extern bool EnumDisplaySettings(string lpszDeviceName, int iModeNum, ref DEVMODE lpDevMode);

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        private static extern int ChangeDisplaySettingsEx(string lpszDeviceName, ref DEVMODE lpDevMode, IntPtr hwnd, uint dwflags, IntPtr lParam);

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        private static extern int ChangeDisplaySettingsEx(string lpszDeviceName, IntPtr lpDevMode, IntPtr hwnd, uint dwflags, IntPtr lParam);
    }
}
