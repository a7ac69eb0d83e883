/*
 * Holds the static state that the plugin entry points and their controls share. PluginClass writes
 * the component ID, platform info, WinRE2 flag and return code here. MapToContent reads them to
 * build one UC_BurnRecovery instance, and Warning reads the dark-theme flag when it is
 * constructed.
 */
using System;

namespace UC_Dynamic
{
    static class DataCenter
    {
        internal static int ComponentID;

        internal static CS_CommonAPI.Struct_PlatformInfo PlatformInfo;

        internal static string ComponentName = "Burn Recovery";

        internal static string[] FeatureName = new string[]
        {
            "Burn Recovery",
        };

        internal static string[] DisplayName = new string[]
        {
            "PELRAVEL Recovery",
        };

        internal static EventHandler EventHandler_Command = null;

        /// <summary>
        /// Created at most once by MapToContent and then reused; theme and language commands reach
        /// it only while it is non-null.
        /// </summary>
        internal static UC_BurnRecovery _burnRecovery = null;

        /// <summary>
        /// Set by MapToContent just before the control is created, so that Warning's constructor
        /// can pick the light or dark dictionaries.
        /// </summary>
        internal static bool _isUIDark = false;

        internal static bool bSupportWinRE2 = false;

        /// <summary>
        /// MainEntry sets this to 4005 or 0 and returns it; MapToContent builds the control only
        /// when it is above zero.
        /// </summary>
        internal static int iReturn = 0;
        
        internal static CS_CommonAPI.CommandHandler Transfer_ToUI = null;

        internal static bool Running = true;

        /* Light / Dark Theme / Language*/
        internal static byte[] CMD_SetExtremeMode = new byte[] { 0x01, 0x01 };
        internal static byte[] CMD_SetBalancedMode = new byte[] { 0x01, 0x02 };
        internal static byte[] CMD_SetSlientMode = new byte[] { 0x01, 0x03 };
        internal static byte[] CMD_SetUserMode = new byte[] { 0x01, 0x04 };
        internal static byte[] CMD_SetBatteryMode = new byte[] { 0x01, 0x05 };
        /// <summary>
        /// Transfer_Command compares its first eight bytes against incoming command data.
        /// </summary>
        internal static byte[] CMD_Change_UIStyle_Dark = new byte[] { 0x09, 0x09, 0x09, 0x09, 0xFF, 0xFF, 0xFF, 0x05 };
        internal static byte[] CMD_Change_UIStyle_Light = new byte[] { 0x09, 0x09, 0x09, 0x09, 0xFF, 0xFF, 0xFF, 0x06 };
        internal static byte[] CMD_Change_UIStyle_Language = new byte[] { 0x09, 0x09, 0x09, 0x09, 0xFF, 0xFF, 0xFF, 0x07 };
        internal static byte[] CMD_SendUWP_Version = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x07, 0x00, 0x00, 0x06 };
        internal static byte[] CMD_Disable_Startup = new byte[] { 0x02, 0x00, 0x00, 0x01, 0xFF, 0xFF, 0xFF, 0x16 };
        internal static byte[] CMD_BuildRecovery_End = new byte[] { 0x02, 0x00, 0x00, 0x01, 0xFF, 0xFF, 0xFF, 0x17 };
    }
}
