// Stand-in for the Cube Fan hub (USB VID 0DB0, PID 1F1E, the IDs 078's USB watcher matches) that
// API_CubeFan drives; its protocol is not known. It finds the hub among the HID devices through
// HID_Basic, and refuses every command to it (fan speeds, mode, curve, sync, board control), logging
// each refusal once: nothing is sent to the fans.
// Compiled into API_CubeFan, in its namespace.
using StandIn;

namespace API_Cube_Fan
{
    internal static class C_CubeFanDevice
    {
        internal const ushort VID = 0x0DB0;
        internal const ushort PID = 0x1F1E;

        /// <summary>True while the hub is present on any of its first four interfaces.</summary>
        internal static bool IsConnected => C_StandIn.IsPresent(VID, PID);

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
            return C_StandIn.Refuse("Cube Fan: " + Command + " not sent, " + reason + ".");
        }
    }
}
