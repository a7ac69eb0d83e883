/*
 * Shared static state for the component: its name strings, the platform info and the two callbacks
 * the host hands to PluginClass, runtime flags, and fixed 8-byte byte commands that PluginClass
 * either sends out through Transfer_ToUI or matches against the start of incoming messages.
 */
using System;

namespace UC_Dynamic
{
    static class DataCenter
    {
        internal static int ComponentID;
        internal static string ComponentName = "User Scenario";
        internal static string[] FeatureName = { "User Scenario" };
        internal static string[] DisplayName = { "User Scenario" };
        internal static CS_CommonAPI.Struct_PlatformInfo PlatformInfo;

        internal static EventHandler EventHandler_Command = null;
        /// <summary>
        /// Stays null until the host calls PluginClass.Transfer_ToUI, and MapToContent calls it
        /// directly, so the host must set it before a view is first requested.
        /// </summary>
        internal static CS_CommonAPI.CommandHandler Transfer_ToUI = null;

        internal static bool Running = true;
        internal static bool IsDark = true;
        internal static byte[] CMD_Change_UIStyle_Dark = { 0x09, 0x09, 0x09, 0x09, 0xFF, 0xFF, 0xFF, 0x05 };
        internal static byte[] CMD_Change_UIStyle_Light = { 0x09, 0x09, 0x09, 0x09, 0xFF, 0xFF, 0xFF, 0x06 };
        //Get Data - Mystic Light
        internal static byte[] CMD_Get_Mystic_Highlight_Voice = { 0x03, 0x00, 0x00, 0x01, 0xff, 0xff, 0xff, 0x02 };
        internal static bool isGaming = false;
        /// <summary>
        /// Set by PluginClass.MainEntry from the CPU type, and used by MapToContent, InitLoading
        /// and the language handler to pick one of the two BasicClass views.
        /// </summary>
        internal static bool IsADL = true;

        internal static byte[] CMD_SetUserMode = { 0x01, 0x04};
        /// <summary>
        /// Incoming messages that start with these 8 bytes carry a display language ID in the bytes
        /// that follow.
        /// </summary>
        internal static byte[] CMD_Change_UIStyle_Language = { 0x09, 0x09, 0x09, 0x09, 0xFF, 0xFF, 0xFF, 0x07 };
        internal static byte[] CMD_SendUWP_Version = { 0x05, 0x03, 0x01, 0x08, 0x07, 0x00, 0x00, 0x06 };
        internal static byte[] CMD_Base_Init = { 0x02, 0x00, 0x00, 0x02, 0x00, 0x09, 0x02, 0x08 };
        internal static byte[] CMD_UPDATE_UI_SHOW = { 0x05, 0x03, 0x01, 0x08, 0x07, 0x01, 0x00, 0x01 };
        internal static byte[] CMD_UPDATE_UI_HIDE = { 0x05, 0x03, 0x01, 0x08, 0x07, 0x01, 0x00, 0x02 };
    }
}
