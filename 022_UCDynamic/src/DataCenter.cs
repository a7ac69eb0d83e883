using CS_CommonAPI;

namespace UC_Dynamic
{
    /// <summary>
    /// Shared static state of the Knowledge Base plug-in: what the host hands in through
    /// PluginClass, read by the page.
    /// </summary>
    internal static class DataCenter
    {
        internal static string ComponentName = "Knowledge Base";
        internal static string[] FeatureName = { "Knowledge Base" };
        internal static string[] DisplayName = { "Knowledge Base" };
        internal static int ComponentID;
        internal static CommandHandler Transfer_ToUI = null;
        internal static Struct_PlatformInfo PlatformInfo;
        internal static bool IsDark = true;

        internal static byte[]
            CMD_Change_UIStyle_Dark = new byte[] { 9, 9, 9, 9, 255, 255, 255, 5 },
            CMD_Change_UIStyle_Light = new byte[] { 9, 9, 9, 9, 255, 255, 255, 6 },
            CMD_Change_UIStyle_Language = new byte[] { 9, 9, 9, 9, 255, 255, 255, 7 };

        /// <summary>
        /// Sent to "MainUI" to show and hide its loading mask.
        /// </summary>
        internal static byte[] CMD_UPDATE_UI_SHOW = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x07, 0x01, 0x00, 0x01 };
        internal static byte[] CMD_UPDATE_UI_HIDE = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x07, 0x01, 0x00, 0x02 };
    }
}
