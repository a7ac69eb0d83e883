/*
 * Shared static state for the Monitor component: names, an ID, callback delegates, platform info,
 * UI flags, entry-object references and fixed eight-byte command arrays, all readable and
 * replaceable from anywhere in the assembly.
 */
using CS_CommonAPI;
using System;

namespace UC_Monitor
{
    static class DataCenter
    {
        internal static string ComponentName = "Monitor";
        internal static string[] FeatureName = { "Monitor" };
        internal static string[] DisplayName = { "Monitor" };

        internal static int ComponentID = 0;

        internal static EventHandler EventHandler_Command = null;

        internal static Struct_PlatformInfo PlatformInfo;
        internal static CommandHandler Transfer_ToUI = null;

        internal static bool Running = true;
        internal static UC_MainEntry MainEntry = null;

        internal static bool IsDark = true;

        internal static UC_P_MainEntry pMainEntry = null;

        /// <summary>
        /// Hide and Show differ only in their last byte (8 versus 9), and the three style commands
        /// share their first seven bytes, ending in 5, 6 and 7.
        /// </summary>
        internal static byte[]
            CMD_DCv2_Hide = new byte[8] { 2, 0, 0, 1, 0xff, 0xff, 0xff, 8 },
            CMD_DCv2_Show = new byte[8] { 2, 0, 0, 1, 0xff, 0xff, 0xff, 9 },
            CMD_Change_UIStyle_Dark = new byte[8] { 9, 9, 9, 9, 0xff, 0xff, 0xff, 5 },
            CMD_Change_UIStyle_Light = new byte[8] { 9, 9, 9, 9, 0xff, 0xff, 0xff, 6 },
            CMD_Change_UIStyle_Language = new byte[8] { 9, 9, 9, 9, 0xff, 0xff, 0xff, 7 };

        internal static bool isGaming = false;
        /// <summary>
        /// The version, show and hide arrays share their first five bytes; Base_Init does not.
        /// </summary>
        internal static byte[]
            CMD_SendUWP_Version = new byte[8] { 0x05, 0x03, 0x01, 0x08, 0x07, 0x00, 0x00, 0x06 },
            CMD_UPDATE_UI_SHOW = new byte[8] { 0x05, 0x03, 0x01, 0x08, 0x07, 0x01, 0x00, 0x01 },
            CMD_UPDATE_UI_HIDE = new byte[8] { 0x05, 0x03, 0x01, 0x08, 0x07, 0x01, 0x00, 0x02 },
            CMD_Base_Init = new byte[8] { 0x02, 0x00, 0x00, 0x02, 0x00, 0x09, 0x02, 0x08 };
    }
}
