/*
 * Holds the process-wide static state that PluginClass and the UI controls share: the
 * host-assigned component ID and names, the host's callback handlers, platform info, theme and
 * mode flags, the two possible entry controls, and fixed 8-byte command patterns.
 * PluginClass.Transfer_Command recognizes a host command by comparing its first 8 bytes against
 * these arrays, so their length and contents must match what the host sends.
 */
using System;
using NamedPipeClientLib;

namespace UC_Dynamic
{
    static class DataCenter
    {
        internal static int ComponentID = 0;
        internal static string ComponentName = "Monitor";
        internal static string[] FeatureName = { "Monitor" };
        internal static string[] DisplayName = { "Monitor" };
        internal static EventHandler EventHandler_Command = null;
        internal static CS_CommonAPI.CommandHandler Transfer_ToUI = null;
        /// <summary>
        /// Struct copy stored by PluginClass.Transfer_StructData; the language command later
        /// overwrites its DisplayLCID in place.
        /// </summary>
        internal static CS_CommonAPI.Struct_PlatformInfo PlatformInfo;
        internal static Boolean Running = true;
        internal static UC_MainEntry MainEntry = null;
        internal static bool IsDark = true;
        internal static UC_P_MainEntry pMainEntry = null;

        internal static byte[] CMD_DCv2_Hide = new byte[]
        {
            0x02, 0x00, 0x00, 0x01, 0xFF, 0xFF, 0xFF,0x08
        };
        internal static byte[] CMD_DCv2_Show = new byte[]
        {
            0x02, 0x00, 0x00, 0x01, 0xFF, 0xFF, 0xFF,0x09
        };
        internal static byte[] CMD_Change_UIStyle_Dark = new byte[]
        {
            0x09, 0x09, 0x09, 0x09, 0xFF, 0xFF, 0xFF,0x05
        };
        internal static byte[] CMD_Change_UIStyle_Light = new byte[]
        {
            0x09, 0x09, 0x09, 0x09, 0xFF, 0xFF, 0xFF,0x06
        };
        /// <summary>
        /// Set true by PluginClass.MainEntry; when true, MapToContent and Transfer_Command work on
        /// MainEntry, otherwise on pMainEntry.
        /// </summary>
        internal static bool isGaming = false;
        internal static byte[] CMD_Change_UIStyle_Language = new byte[]
        {
            0x09, 0x09, 0x09, 0x09, 0xFF, 0xFF, 0xFF,0x07
        };
        internal static byte[] CMD_SendUWP_Version = new byte[]
        {
            0x05, 0x03, 0x01, 0x08, 0x07, 0x00, 0x00, 0x06
        };
        internal static byte[] CMD_UPDATE_UI_SHOW = new byte[]
        {
            0x05, 0x03, 0x01, 0x08, 0x07, 0x01, 0x00, 0x01
        };
        internal static byte[] CMD_UPDATE_UI_HIDE = new byte[]
        {
            0x05, 0x03, 0x01, 0x08, 0x07, 0x01, 0x00, 0x02
        };
        internal static byte[] CMD_Base_Init = new byte[] { 0x02, 0x00, 0x00, 0x02, 0x00, 0x09, 0x02, 0x08 };
    }
}
