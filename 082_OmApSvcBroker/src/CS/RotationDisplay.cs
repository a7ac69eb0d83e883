using System;
using System.Runtime.InteropServices;
using GameCenter;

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

        private const int DM_DISPLAYORIENTATION = 0x00000080;
        private const int DM_PELSWIDTH = 0x00080000;
        private const int DM_PELSHEIGHT = 0x00100000;

        public static RotationDisplay_Mode GetNowDisplayMode(uint displayNumber)
        {
            DisplayMode.DEVMODE mode = CurrentSettings(DeviceName(displayNumber));
            return (RotationDisplay_Mode)mode.dmDisplayOrientation;
        }

        /// <summary>
        /// Turns the display to the orientation; between landscape and portrait the width and height
        /// change places. False when the display refuses it.
        /// </summary>
        public static bool RotationDisplayMode(uint displayNumber, RotationDisplay_Mode rotation)
        {
            string deviceName = DeviceName(displayNumber);
            DisplayMode.DEVMODE mode = CurrentSettings(deviceName);
            if ((mode.dmDisplayOrientation + (int)rotation) % 2 == 1)
            {
                int width = mode.dmPelsWidth;
                mode.dmPelsWidth = mode.dmPelsHeight;
                mode.dmPelsHeight = width;
            }
            mode.dmDisplayOrientation = (int)rotation;
            mode.dmFields = DM_DISPLAYORIENTATION | DM_PELSWIDTH | DM_PELSHEIGHT;
            return DisplayMode.ChangeDisplaySettingsEx(deviceName, ref mode, IntPtr.Zero, 0, IntPtr.Zero) == DisplayMode.DISP_CHANGE_SUCCESSFUL;
        }

        private static string DeviceName(uint displayNumber)
        {
            CDisplaySettings.DISPLAY_DEVICE device = new CDisplaySettings.DISPLAY_DEVICE();
            device.cb = Marshal.SizeOf(device);
            if (!CDisplaySettings.EnumDisplayDevices(null, displayNumber, ref device, 0))
            {
                throw new ArgumentOutOfRangeException(nameof(displayNumber));
            }
            return device.DeviceName;
        }

        private static DisplayMode.DEVMODE CurrentSettings(string deviceName)
        {
            if (!DisplayMode.Read(deviceName, DisplayMode.ENUM_CURRENT_SETTINGS, out DisplayMode.DEVMODE mode))
            {
                throw new InvalidOperationException("EnumDisplaySettings " + deviceName);
            }
            return mode;
        }
    }
}
