using System;
using System.Runtime.InteropServices;

namespace OmApSvcBroker.CS
{
    /// <summary>
    /// Reads and sets the orientation of a display, by its number in the system's display list.
    /// </summary>
    public static class RotationDisplay
    {
        /// <summary>
        /// DEVMODE's dmDisplayOrientation values.
        /// </summary>
        public enum RotationDisplay_Mode
        {
            Degree_0 = 0,
            Degree_90 = 1,
            Degree_180 = 2,
            Degree_270 = 3
        }

        private const int ENUM_CURRENT_SETTINGS = -1;
        private const int DM_DISPLAYORIENTATION = 0x00000080;
        private const int DM_PELSWIDTH = 0x00080000;
        private const int DM_PELSHEIGHT = 0x00100000;
        private const int DISP_CHANGE_SUCCESSFUL = 0;

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct DISPLAY_DEVICE
        {
            public int cb;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string DeviceName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
            public string DeviceString;
            public int StateFlags;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
            public string DeviceID;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
            public string DeviceKey;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct DEVMODE
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string dmDeviceName;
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
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string dmFormName;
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
        private static extern bool EnumDisplayDevices(string lpDevice, uint iDevNum, ref DISPLAY_DEVICE lpDisplayDevice, uint dwFlags);

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        private static extern bool EnumDisplaySettings(string deviceName, int modeNum, ref DEVMODE devMode);

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        private static extern int ChangeDisplaySettingsEx(string lpszDeviceName, ref DEVMODE lpDevMode, IntPtr hwnd, uint dwflags, IntPtr lParam);

        public static RotationDisplay_Mode GetNowDisplayMode(uint displayNumber)
        {
            DEVMODE mode = CurrentSettings(DeviceName(displayNumber));
            return (RotationDisplay_Mode)mode.dmDisplayOrientation;
        }

        /// <summary>
        /// Turns the display to the orientation; between landscape and portrait the width and height
        /// change places. False when the display refuses it.
        /// </summary>
        public static bool RotationDisplayMode(uint displayNumber, RotationDisplay_Mode rotation)
        {
            string deviceName = DeviceName(displayNumber);
            DEVMODE mode = CurrentSettings(deviceName);
            if ((mode.dmDisplayOrientation + (int)rotation) % 2 == 1)
            {
                int width = mode.dmPelsWidth;
                mode.dmPelsWidth = mode.dmPelsHeight;
                mode.dmPelsHeight = width;
            }
            mode.dmDisplayOrientation = (int)rotation;
            mode.dmFields = DM_DISPLAYORIENTATION | DM_PELSWIDTH | DM_PELSHEIGHT;
            return ChangeDisplaySettingsEx(deviceName, ref mode, IntPtr.Zero, 0, IntPtr.Zero) == DISP_CHANGE_SUCCESSFUL;
        }

        private static string DeviceName(uint displayNumber)
        {
            DISPLAY_DEVICE device = new DISPLAY_DEVICE();
            device.cb = Marshal.SizeOf(device);
            if (!EnumDisplayDevices(null, displayNumber, ref device, 0))
            {
                throw new ArgumentOutOfRangeException(nameof(displayNumber));
            }
            return device.DeviceName;
        }

        private static DEVMODE CurrentSettings(string deviceName)
        {
            DEVMODE mode = new DEVMODE();
            mode.dmSize = (short)Marshal.SizeOf(mode);
            if (!EnumDisplaySettings(deviceName, ENUM_CURRENT_SETTINGS, ref mode))
            {
                throw new InvalidOperationException("EnumDisplaySettings " + deviceName);
            }
            return mode;
        }
    }
}
