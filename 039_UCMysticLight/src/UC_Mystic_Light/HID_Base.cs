using System;
using PelravelHid;

namespace UC_Mystic_Light
{
    /// <summary>
    /// Base of the peripheral classes that talk to their device over HID: the HID library's calls
    /// (PelravelHid.HID_Basic) under the names those classes use. The results are the library's:
    /// 1 for success, 0 for failure; a connection check gives the device's 1-based index, 0 for none.
    /// </summary>
    public class HID_Base
    {
        protected static int HID_Basic_IsDeviceConnect(ushort VID, ushort PID, ushort MI = 0, ushort COL = 0)
        {
            return HID_Basic.IsDeviceConnect(VID, PID, MI, COL);
        }

        protected static IntPtr HID_Basic_OpenMyDevice_Overlapped(ushort VID, ushort PID, ushort MI, ushort COL, ushort Index)
        {
            return HID_Basic.openMyDevice_Overlapped(VID, PID, MI, COL, Index);
        }

        protected static int HID_Basic_CloseDevice(IntPtr Device)
        {
            return HID_Basic.CloseDevice(Device);
        }

        protected static int HID_Basic_WriteDeviceOutput_Overlapped(IntPtr Device, byte[] Buffer, ulong Length)
        {
            return HID_Basic.WriteDeviceOutput_Overlapped(Device, Buffer, Length);
        }

        protected static int HID_Basic_ReadDeviceInput_Overlapped(IntPtr Device, byte[] Buffer, ulong Length)
        {
            return HID_Basic.ReadDeviceInput_Overlapped(Device, Buffer, Length);
        }
    }
}
