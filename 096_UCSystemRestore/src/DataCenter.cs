/*
 * Static state shared across the component: the ID and names reported to the host, the platform
 * info and host callbacks, the single view, the active style index and fixed command byte
 * signatures. PluginClass writes most of these as the host calls it, and the views read them.
 */
using System;
using CS_CommonAPI;

namespace UC_System_Restore
{
    internal static class DataCenter
    {
        /// <summary>
        /// Set through PluginClass.ComponentID and used as the target of C_Client.SendData.
        /// </summary>
        internal static int ComponentID = 0;

        internal static string ComponentName = "System Restore";

        internal static string[] FeatureName = new string[]
        {
            "System Restore"
        };

        /// <summary>
        /// Replaced by a one-element localized array each time PluginClass.DisplayName runs.
        /// </summary>
        internal static string[] DisplayName = new string[]
        {
            "System Restore"
        };

        /// <summary>
        /// Copied in by Transfer_StructData; DisplayLCID picks the language and UI_Platform picks
        /// the style.
        /// </summary>
        internal static Struct_PlatformInfo PlatformInfo;

        internal static EventHandler EventHandler_Command = null;

        /// <summary>
        /// Created on the first MapToContent and reused afterwards.
        /// </summary>
        internal static UC_SystemRestore _systemRestore = null;

        /// <summary>
        /// Style index 0 to 3, set by the first MapToContent; CreateSystemRestore reads it in its
        /// constructor.
        /// </summary>
        internal static int isUIStyle = 0;

        internal static bool Running = true;

        internal static CommandHandler Transfer_ToUI = null;

        /// <summary>
        /// Fixed byte signatures; PluginClass compares CMD_Change_UIStyle_Language and
        /// CMD_SendUWP_Version against incoming data over 8 bytes.
        /// </summary>
        internal static byte[] CMD_SetExtremeMode = new byte[]
        {
            1,
            1
        };

        internal static byte[] CMD_SetBalancedMode = new byte[]
        {
            1,
            2
        };

        internal static byte[] CMD_SetSlientMode = new byte[]
        {
            1,
            3
        };

        internal static byte[] CMD_SetUserMode = new byte[]
        {
            1,
            4
        };

        internal static byte[] CMD_SetBatteryMode = new byte[]
        {
            1,
            5
        };

        internal static byte[] CMD_Change_UIStyle_Dark = new byte[]
        {
            9,
            9,
            9,
            9,
            byte.MaxValue,
            byte.MaxValue,
            byte.MaxValue,
            5
        };

        internal static byte[] CMD_Change_UIStyle_Light = new byte[]
        {
            9,
            9,
            9,
            9,
            byte.MaxValue,
            byte.MaxValue,
            byte.MaxValue,
            6
        };

        internal static byte[] CMD_Change_UIStyle_Language = new byte[]
        {
            9,
            9,
            9,
            9,
            byte.MaxValue,
            byte.MaxValue,
            byte.MaxValue,
            7
        };

        internal static byte[] CMD_SendUWP_Version = new byte[]
        {
            5,
            3,
            1,
            8,
            7,
            0,
            0,
            6
        };

        internal static byte[] CMD_Disable_Startup = new byte[]
        {
            2,
            0,
            0,
            1,
            byte.MaxValue,
            byte.MaxValue,
            byte.MaxValue,
            22
        };

        internal static byte[] CMD_BuildRecovery_End = new byte[]
        {
            2,
            0,
            0,
            1,
            byte.MaxValue,
            byte.MaxValue,
            byte.MaxValue,
            23
        };
    }
}
