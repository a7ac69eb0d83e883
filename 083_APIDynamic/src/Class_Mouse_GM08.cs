using System;
using PelravelHid;

namespace API_Dynamic
{
    /// <summary>
    /// The GM08 mouse (and its DM07 sibling) as the Gaming Gear SDK plug-in drives it: find the
    /// mouse among the HID devices by the IDs the gear page's detection list gives (VID 0DB0, PID
    /// 0D08 for the GM08, CD07 for the DM07) and open it, then send the DPI level or the five DPI
    /// stage values. The bytes of those two commands are shown nowhere, so they are not sent: each
    /// reports failure and writes so to the plug-in's log.
    /// </summary>
    internal static class Class_Mouse_GM08
    {
        internal const ushort VID = 0x0DB0;
        internal const ushort PID_GM08 = 0x0D08;
        internal const ushort PID_DM07 = 0xCD07;

        /// <summary>Handle of the opened mouse; IntPtr.Zero while none is open.</summary>
        internal static IntPtr Device = IntPtr.Zero;

        /// <summary>
        /// Opens the first GM08 (or else DM07) that is connected; true when one is open. A handle
        /// already open is closed first, so a mouse plugged in again is found anew.
        /// </summary>
        internal static bool _OpenUsbDriver()
        {
            if (Device != IntPtr.Zero)
            {
                HID_Basic.CloseDevice(Device);
                Device = IntPtr.Zero;
            }
            foreach (ushort pid in new[] { PID_GM08, PID_DM07 })
            {
                if (HID_Basic.IsDeviceConnect(VID, pid, 0, 0) == 1)
                {
                    Device = HID_Basic.openMyDevice(VID, pid, 0, 0, 1);
                    if (Device != IntPtr.Zero)
                        return true;
                }
            }
            C_Feedback.UC_LOGPrint("GM08: no GM08 or DM07 mouse found");
            return false;
        }

        /// <summary>Selects a DPI level; fails: the command's bytes are not known.</summary>
        internal static bool _SetDPILevel(int Level)
        {
            return Unknown("set DPI level " + Level);
        }

        /// <summary>Sets the five DPI stage values; fails: the command's bytes are not known.</summary>
        internal static bool _SetCPIStageValue(byte Stage1, byte Stage2, byte Stage3, byte Stage4, byte Stage5)
        {
            return Unknown($"set DPI stages {Stage1},{Stage2},{Stage3},{Stage4},{Stage5}");
        }

        private static bool Unknown(string command)
        {
            C_Feedback.UC_LOGPrint("GM08: " + command + " not sent: " + (Device == IntPtr.Zero ? "no mouse is open" : "the command's bytes are not known"));
            return false;
        }
    }
}
