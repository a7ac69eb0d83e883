using CS_CommonAPI;

namespace API_System_Restore
{
    /// <summary>
    /// The plug-in's shared state: its names, the host's data and the result of the last create or
    /// restore, which the page polls with "SystemRestoreResult".
    /// </summary>
    internal static class DataCenter
    {
        internal static int ComponentID;
        internal static string ComponentName = "System Restore";
        internal static string[] DisplayName = { "System Restore" };
        internal static Struct_PlatformInfo PlatformInfo;
        internal static CommandHandler Transfer_ToAPI;

        /// <summary>
        /// "" after a reset, "wait" while a create or restore runs, then "true" or "false".
        /// </summary>
        internal static string Result = "";

        internal static byte[] CMD_SendUWP_Version = { 0x05, 0x03, 0x01, 0x08, 0x07, 0x00, 0x00, 0x06 };
    }
}
