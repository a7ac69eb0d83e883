using System.Windows;
using CS_CommonAPI;

namespace UC_Game_Highlights
{
    /// <summary>
    /// The plug-in's shared state: what the host hands in, the page, and the commands to the host
    /// window.
    /// </summary>
    internal static class DataCenter
    {
        internal static int ComponentID;
        /// <summary>
        /// The plug-in's name, which is also its assembly name: the pack URIs of its resources are
        /// built from it. (The component's registry key and the title are "Game Highlights".)
        /// </summary>
        internal static string ComponentName = "UC_Game Highlights";
        internal static string[] FeatureName = { "Game Highlights" };
        internal static string[] DisplayName = { "Game Highlights" };
        internal static Struct_PlatformInfo PlatformInfo;
        internal static CommandHandler Transfer_ToUI = null;

        internal static UC_Game_Summary_MainWindow _Game_Summary = null;
        /// <summary>The language dictionary for the title; null until first loaded.</summary>
        internal static ResourceDictionary resGHLangDictionary = null;

        internal static byte[] CMD_SendUWP_Version = { 0x05, 0x03, 0x01, 0x08, 0x07, 0x00, 0x00, 0x06 };
        internal static byte[] CMD_Change_UIStyle_Language = { 0x09, 0x09, 0x09, 0x09, 0xFF, 0xFF, 0xFF, 0x07 };
        internal static byte[] CMD_Show_PopWindow_Mask = { 0x07, 0x01, 0x01, 0x01, 0x01, 0x00, 0x00, 0x01 };
        internal static byte[] CMD_Hide_PopWindow_Mask = { 0x07, 0x01, 0x01, 0x01, 0x01, 0x00, 0x00, 0x02 };
    }
}
