// The gaming-gear plug-in's device protocol class Class_Mouse_GM08, which no file of the repo holds, written from
// its pages' calls: the members they call. The device is found for real among the HID devices (HID_Basic) by the
// IDs the plug-in's detection list (MainWindow.Detect.cs) gives: the GM08 (PID 0D08), or its DM07 sibling (PID CD07).
// The page only checks that the mouse can be opened; its DPI commands go through the SDK plug-in (083's own
// GM08 class), which refuses the commands whose bytes are not known.
using System;
using System.Collections.Generic;
using System.Threading;
using PelravelHid;

namespace UC_Gaming_Gear
{
    public partial class Class_Mouse_GM08
    {
        /// <summary>The (VID, PID) pairs the detection list gives for this device.</summary>
        internal static readonly ushort[] DeviceIds = { 0x0DB0, 0x0D08, 0x0DB0, 0xCD07 };

        public bool HaveDriver;
        public bool _OpenUsbDriver()
        {
            // True when the mouse is present and opens; its driver is the system's HID driver.
            IntPtr handle = DeviceStandIn.OpenFirst(DeviceIds);
            if (handle == IntPtr.Zero)
                return false;
            HID_Basic.CloseDevice(handle);
            return true;
        }
    }
}
