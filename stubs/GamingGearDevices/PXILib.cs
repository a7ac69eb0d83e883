// Stand-in for the mouse sensor vendor's library wrapper PXILib that the GM20 Elite's class calls
// (create a handle, open the mouse, read and write its settings blocks); neither the wrapper nor
// its native library is in the repo. Compiled into 077. Opening finds the mouse through HID_Basic
// by its IDs; the settings commands' bytes are not known, so every read and write fails and is
// logged once (UC_Gaming_Gear.DeviceStandIn: trace and the plug-in's error log).
using System;
using PelravelHid;

namespace RalleRix
{
    public static class PXILib
    {
        /// <summary>A handle for one mouse: the HID_Basic handle once it is open.</summary>
        public static IntPtr PXI_Create()
        {
            return new IntPtr(-1);
        }

        public static bool PXI_HidOpen(IntPtr dev, ushort vid, ushort pid)
        {
            return dev != IntPtr.Zero && HID_Basic.IsDeviceConnect(vid, pid, 0, 0) == 1;
        }

        public static void PXI_HidClose(IntPtr dev)
        {
        }

        public static void PXI_Cleanup(IntPtr dev)
        {
        }

        public static bool PXI_DevSetCtrl(IntPtr dev, uint parameter, uint value)
        {
            return UC_Gaming_Gear.DeviceStandIn.Fail(nameof(PXILib), nameof(PXI_DevSetCtrl));
        }

        public static bool PXI_DevSetCtrlEx(IntPtr dev, uint parameter, uint value, byte[] buffer)
        {
            return UC_Gaming_Gear.DeviceStandIn.Fail(nameof(PXILib), nameof(PXI_DevSetCtrlEx));
        }

        public static bool PXI_GetCurrentCPI(IntPtr dev, ref uint cpi)
        {
            return UC_Gaming_Gear.DeviceStandIn.Fail(nameof(PXILib), nameof(PXI_GetCurrentCPI));
        }

        public static bool PXI_GetVendorData(IntPtr dev, byte[] buffer)
        {
            return UC_Gaming_Gear.DeviceStandIn.Fail(nameof(PXILib), nameof(PXI_GetVendorData));
        }

        public static bool PXI_GetJson3309(IntPtr dev, byte[] buffer, int dataType, int size)
        {
            return UC_Gaming_Gear.DeviceStandIn.Fail(nameof(PXILib), nameof(PXI_GetJson3309));
        }

        public static bool PXI_SetJson3309(IntPtr dev, byte[] buffer, int dataType)
        {
            return UC_Gaming_Gear.DeviceStandIn.Fail(nameof(PXILib), nameof(PXI_SetJson3309));
        }
    }
}
