/*
 * Holds the static state shared across the plug-in. This includes the names reported to the host,
 * the host callbacks that PluginClass stores and later calls, the current theme flag and platform
 * info, and the fixed byte commands that PluginClass either sends out or matches against incoming
 * data.
 */
using System;
using UC_Base_Module;
using CS_CommonAPI;

namespace UC_Gaming_Mode
{
    internal static class DataCenter
    {
        internal static string ComponentName = "Gaming Mode";
        internal static string[] FeatureName = new string[] { "Gaming Mode" };
        internal static string[] DisplayName = new string[] { "Gaming Mode" };
        internal static EventHandler EventHandler_Command = null;
        /// <summary>
        /// Set by PluginClass.Transfer_ToUI. MapToContent calls it without a null check, so the
        /// host must supply it before the page is shown.
        /// </summary>
        internal static CommandHandler Transfer_ToUI = null;
        internal static bool Running = true;
        internal static UC_New_Gaming_Mode Gaming_Mode_New = null;
        // Platform Data
        internal static bool IsDark = true;

        /// <summary>
        /// The command arrays below are either sent through Transfer_ToUI or compared against
        /// incoming data in PluginClass.Transfer_Command. Only their first eight bytes are
        /// compared.
        /// </summary>
        internal static byte[] CMD_Change_UIStyle_Dark = new byte[] { 0x09, 0x09, 0x09, 0x09, 0xFF, 0xFF, 0xFF, 0x05 };
        internal static byte[] CMD_Change_UIStyle_Light = new byte[] { 0x09, 0x09, 0x09, 0x09, 0xFF, 0xFF, 0xFF, 0x06 };

        internal static byte[] CMD_Get_Mystic_Highlight_Voice = new byte[] { 0x03, 0, 0, 0x01, 0xFF, 0xFF, 0xFF, 0x02 };
        internal static bool isGaming = false;
        internal static byte[] CMD_SetUserMode = new byte[] { 0x01, 0x04 };
        internal static byte[] CMD_Change_UIStyle_Language = new byte[] { 0x09, 0x09, 0x09, 0x09, 0xFF, 0xFF, 0xFF, 0x07 };
        internal static byte[] CMD_SendUWP_Version = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x07, 0, 0, 0x06 };
        internal static byte[] CMD_Base_Init = new byte[] { 0x02, 0, 0, 0x02, 0, 0x09, 0x02, 0x08 };
        internal static byte[] CMD_UPDATE_UI_SHOW = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x07, 0x01, 0x00, 0x01 };
        internal static byte[] CMD_UPDATE_UI_HIDE = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x07, 0x01, 0x00, 0x02 };
        internal static Struct_PlatformInfo PlatformInfo;
        internal static int ComponentID = 0;
    }
}
