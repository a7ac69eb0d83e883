/*
 * Holds the plugin's shared state as static fields, which PluginClass reads and writes. These are
 * the identity values reported to the host, the platform info and theme flags, the two callbacks
 * the host registers, and fixed 8-byte command arrays that are sent to other modules or matched
 * against incoming data.
 */
using CS_CommonAPI;
using System;

namespace UC_User_Scenario
{
    static class DataCenter
    {
        internal static int ComponentID;
        internal static Struct_PlatformInfo PlatformInfo;

        internal static string ComponentName = "User Scenario";
        internal static string[] FeatureName = new string[] { "User Scenario" };
        internal static string[] DisplayName = new string[] { "User Scenario" };
        internal static EventHandler EventHandler_Command = null;
        internal static bool Running = true;
        internal static bool IsDark = true;
        /// <summary>
        /// Set by PluginClass.MainEntry. When true, MapToContent, InitLoading and
        /// Transfer_StructData work on the base module's User_Scenario_Intelligent panel; otherwise
        /// they use User_Scenario.
        /// </summary>
        internal static bool IsADL = true;
        /// <summary>
        /// Stays null until the host calls PluginClass.Transfer_ToUI. MapToContent invokes it
        /// without a null check, so that registration must happen before any panel is mapped.
        /// </summary>
        internal static CommandHandler Transfer_ToUI = null;
        internal static byte[] CMD_Change_UIStyle_Dark = new byte[] { 0x09, 0x09, 0x09, 0x09, 0xFF, 0xFF, 0xFF, 0x05 };
        internal static byte[] CMD_Change_UIStyle_Light = new byte[] { 0x09, 0x09, 0x09, 0x09, 0xFF, 0xFF, 0xFF, 0x06 };
        /// <summary>
        /// Transfer_Command(byte[]) matches incoming data against this array and
        /// CMD_SendUWP_Version by their first 8 bytes only. Any bytes after those 8 are treated as
        /// payload.
        /// </summary>
        internal static byte[] CMD_Change_UIStyle_Language = new byte[] { 0x09, 0x09, 0x09, 0x09, 0xFF, 0xFF, 0xFF, 0x07 };
        internal static byte[] CMD_Get_Mystic_Highlight_Voice = new byte[] { 0x03, 0x00, 0x00, 0x01, 0xFF, 0xFF, 0xFF, 0x02 };
        internal static byte[] CMD_SendUWP_Version = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x07, 0x00, 0x00, 0x06 };
        internal static byte[] CMD_Base_Init = new byte[] { 0x02, 0x00, 0x00, 0x02, 0x00, 0x09, 0x02, 0x08 };
        internal static byte[] CMD_UPDATE_UI_SHOW = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x07, 0x01, 0x00, 0x01 };
        internal static byte[] CMD_UPDATE_UI_HIDE = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x07, 0x01, 0x00, 0x02 };
        internal static byte[] CMD_SetUserMode = new byte[] { 0x01, 0x04 };
        internal static byte[] CMD_WndProc_S3S4 = new byte[] { 0x02, 0x00, 0x00, 0x01, 0xFF, 0xFF, 0xFF, 0x0B };
        internal static bool isGaming = false;
    }
}
