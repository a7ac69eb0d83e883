/*
 * Static state that the plugin's host-facing methods fill with the assigned ID, platform info and
 * reply handler.
 */
using System.ComponentModel;

namespace API_Gaming_Mode
{
    internal static class DataCenter
    {
        internal static int ComponentID = 0;
        internal static CS_CommonAPI.Struct_PlatformInfo PlatformInfo;
        internal static string ComponentName = "Monitor";
        internal static string[] DisplayName  = { "Monitor" };
        internal static bool Running = true;
        internal static CS_CommonAPI.CommandHandler Transfer_ToAPI = null;
        /// <summary>
        /// Compared with a command's first 8 bytes; on a result of 0, the remaining bytes are
        /// parsed as version text.
        /// </summary>
        internal static byte[] CMD_SendUWP_Version = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x07, 0x00, 0x00, 0x06 };
    }
}
