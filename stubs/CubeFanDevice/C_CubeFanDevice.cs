// Stand-in for the Cube Fan hub (USB VID 0DB0, PID 1F1E, the IDs 078's USB watcher matches) that
// API_CubeFan drives; its protocol is not known. It finds the hub among the HID devices through
// HID_Basic, and refuses every command to it (fan speeds, mode, curve, sync, board control), logging
// each refusal once: nothing is sent to the fans.
// Compiled into API_CubeFan, in its namespace.
using System.Collections.Generic;
using CS_CommonAPI;
using PelravelHid;

namespace API_Cube_Fan
{
    internal static class C_CubeFanDevice
    {
        internal const ushort VID = 0x0DB0;
        internal const ushort PID = 0x1F1E;

        private static readonly HashSet<string> Logged = new HashSet<string>();

        /// <summary>True while the hub is present on any of its first four interfaces.</summary>
        internal static bool IsConnected
        {
            get
            {
                for (ushort mi = 0; mi < 4; mi++)
                {
                    if (HID_Basic.IsDeviceConnect(VID, PID, mi, 0) == 1)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>The fans' duties and speeds now; null, as nothing can be read from the hub.</summary>
        internal static int[][] ReadFans()
        {
            Refuse("ReadFans");
            return null;
        }

        /// <summary>Mode (the page's mode name), curve (port 0-3, 4 all; four temperature-duty points), sync and board control: never taken.</summary>
        internal static bool SetMode(string Mode) => Refuse("SetMode");

        internal static bool SetCurve(int Port, int[] Temperature, int[] Duty) => Refuse("SetCurve");

        internal static bool SetAllSync(bool On) => Refuse("SetAllSync");

        internal static bool SetMBControl(bool On) => Refuse("SetMBControl");

        private static bool Refuse(string Command)
        {
            string reason = IsConnected ? "the hub's command bytes are not in the repository" : "no Cube Fan hub is connected";
            lock (Logged)
            {
                if (Logged.Add(Command + reason))
                {
                    C_Log.Print("Cube Fan: " + Command + " not sent, " + reason + ".");
                }
            }
            return false;
        }
    }
}
