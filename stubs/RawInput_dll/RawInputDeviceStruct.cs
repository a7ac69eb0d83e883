// Stand-in for the vendor raw input library's RawInputDeviceStruct (not in the repo): the
// RAWINPUTDEVICE list a page fills and registers with user32's RegisterRawInputDevices, so that
// the window receives WM_INPUT from a vendor-defined HID collection (a device's battery reports).
using System;
using System.Runtime.InteropServices;

namespace RawInput_dll
{
    public class RawInputDeviceStruct
    {
        /// <summary>The one device entry the pages fill before registering it.</summary>
        public RawInputDevice[] rid = new RawInputDevice[1];

        public enum HidUsagePage : ushort
        {
            HID_USAGE_PAGE_VENDOR_DEFINED_BEGIN = 0xFF00
        }

        public enum HidUsage : ushort
        {
            HID_USAGE_PAGE_VENDOR_DEFINED_BEGIN = 0xFF00
        }

        [Flags]
        public enum RawInputDeviceFlags : uint
        {
            NONE = 0,
            REMOVE = 0x00000001,
            EXCLUDE = 0x00000010,
            PAGEONLY = 0x00000020,
            NOLEGACY = 0x00000030,
            INPUTSINK = 0x00000100,
            DEVNOTIFY = 0x00002000
        }

        /// <summary>The RAWINPUTDEVICE structure.</summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct RawInputDevice
        {
            public HidUsagePage UsagePage;
            public HidUsage Usage;
            public RawInputDeviceFlags Flags;
            public IntPtr Target;
        }

        [DllImport("user32.dll", SetLastError = true)]
        public static extern bool RegisterRawInputDevices([MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 0)] RawInputDevice[] pRawInputDevices, uint uiNumDevices, uint cbSize);
    }
}
