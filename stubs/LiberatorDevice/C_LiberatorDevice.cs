// Stand-in for the Liberator keypad's LED and DPI sync that API_Liberator is asked for; its
// protocol is not known. It finds the keypad among the HID devices through HID_Basic by the IDs
// 050's detection names (VID 0DB0: PID 4C42, EA38, 40C1; VID 0416: PID 3F00, 3F01, 3F02) and refuses
// the sync, logging it once: nothing is sent to the keypad.
// Compiled into API_Liberator, in its namespace.
using StandIn;

namespace API_Liberator
{
    internal static class C_LiberatorDevice
    {
        /// <summary>True while a keypad is present on any of its first four interfaces.</summary>
        internal static bool IsConnected => C_StandIn.IsPresent(0x0DB0, 0x4C42, 0x0DB0, 0xEA38, 0x0DB0, 0x40C1, 0x0416, 0x3F00, 0x0416, 0x3F01, 0x0416, 0x3F02);

        /// <summary>The keypad's LED and DPI in sync with the named device ("" none); never taken.</summary>
        internal static bool SetLedDpiSync(string Device)
        {
            string reason = IsConnected ? "the keypad's command bytes are not in the repository" : "no Liberator keypad is connected";
            return C_StandIn.Refuse("Liberator: LED/DPI sync not sent, " + reason + ".");
        }
    }
}
