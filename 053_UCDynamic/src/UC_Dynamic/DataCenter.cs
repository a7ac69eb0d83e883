/*
 * Process-wide static state shared across the component. It holds the component id and platform
 * info, result and module strings, command-name strings, the command handlers, the guard control
 * instance, a running flag, theme state, and byte sequences used as commands.
 */
using System;
using System.Resources;
using CS_CommonAPI;

namespace UC_Dynamic
{
    internal static class DataCenter
    {
        internal static int ComponentID = 0;
        internal static Struct_PlatformInfo PlatformInfo;

        internal const string ResultCode_Succeed = "Succeed";
        internal const string ResultCode_Failed = "Failed";

        internal const string ModuleString = "Mods";
        internal const string __NOT_INSTALLED__ = "Not installed";
        internal const string __GUID_AvailableModule__ = "AvailableModule";

        internal const string Pelravel_Recommend_String = "PELRAVEL Recommend";
        internal static Version UWP_Version;


        /* CMD */
        internal const string Get_All = "Get_All";
        /// <summary>
        /// Each command string equals its own field name.
        /// </summary>
        internal const string Set_Tobii = "Set_Tobii";
        internal const string Set_BrightnessDown = "Set_BrightnessDown";
        internal const string Set_ScreenOff = "Set_ScreenOff";
        internal const string Set_PixelShift = "Set_PixelShift";
        internal const string Set_HideTaskbar = "Set_HideTaskbar";
        internal const string Set_DarkMode = "Set_DarkMode";
        internal const string Set_AutoUpdate = "Set_AutoUpdate";

        internal static string ComponentName = "OLED Care";
        internal static string[] FeatureName = new string[] { "OLED Care" };
        internal static string[] DisplayName = new string[] { "OLED Care" };

        /// <summary>
        /// This field and the next stay null until other code assigns them.
        /// </summary>
        internal static CommandHandler Transfer_ToUI = null;
        internal static EventHandler EventHandler_Command = null;

        /// <summary>
        /// Null until assigned.
        /// </summary>
        internal static UC_NB_OledGuard _oledGuard = null;
        internal static bool Running = true;

        /// <summary>
        /// The three style commands share their first seven bytes and differ only in the last one;
        /// the version command is a separate sequence.
        /// </summary>
        internal static byte[] CMD_Change_UIStyle_Dark = new byte[] { 0x9, 0x9, 0x9,0x9, 0xff, 0xff, 0xff, 0x5 };
        internal static byte[] CMD_Change_UIStyle_Light = new byte[] { 0x9, 0x9, 0x9,0x9, 0xff, 0xff, 0xff, 0x6 };
        internal static byte[] CMD_Change_UIStyle_Language = new byte[] { 0x9, 0x9, 0x9,0x9, 0xff, 0xff, 0xff, 0x7 };
        internal static byte[] CMD_SendUWP_Version = new byte[] { 0x5, 0x3, 0x1,0x8, 0x7, 0x0, 0x0, 0x6 };
        internal static bool IsLightTheme = false;
    }
}
