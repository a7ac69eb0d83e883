// Stand-in for the Liberator keypad's LED and DPI sync that API_Liberator is asked for; its
// protocol is not known. It finds the keypad among the HID devices through HID_Basic by the IDs
// 050's detection names (VID 0DB0: PID 4C42, EA38, 40C1; VID 0416: PID 3F00, 3F01, 3F02) and refuses
// the sync, logging it once: nothing is sent to the keypad.
// Compiled into API_Liberator, in its namespace.
using System.Collections.Generic;
using CS_CommonAPI;
using PelravelHid;

namespace API_Liberator
{
    internal static class C_LiberatorDevice
    {
        private static readonly ushort[][] IDs =
        {
            new ushort[] { 0x0DB0, 0x4C42 }, new ushort[] { 0x0DB0, 0xEA38 }, new ushort[] { 0x0DB0, 0x40C1 },
            new ushort[] { 0x0416, 0x3F00 }, new ushort[] { 0x0416, 0x3F01 }, new ushort[] { 0x0416, 0x3F02 },
        };

        private static readonly HashSet<string> Logged = new HashSet<string>();

        /// <summary>True while a keypad is present on any of its first four interfaces.</summary>
        internal static bool IsConnected
        {
            get
            {
                foreach (ushort[] id in IDs)
                {
                    for (ushort mi = 0; mi < 4; mi++)
                    {
                        if (HID_Basic.IsDeviceConnect(id[0], id[1], mi, 0) == 1)
                            return true;
                    }
                }
                return false;
            }
        }

        /// <summary>The keypad's LED and DPI in sync with the named device ("" none); never taken.</summary>
        internal static bool SetLedDpiSync(string Device)
        {
            string reason = IsConnected ? "the keypad's command bytes are not in the repository" : "no Liberator keypad is connected";
            lock (Logged)
            {
                if (Logged.Add(reason))
                    C_Log.Print("Liberator: LED/DPI sync not sent, " + reason + ".");
            }
            return false;
        }
    }
}
