using System;
using CS_CommonAPI;

namespace API_OLED_Care
{
    /// <summary>
    /// Shared state of the plug-in; the host's calls into PluginClass fill these fields.
    /// </summary>
    internal static class DataCenter
    {
        internal static int ComponentID = 0;
        internal static string ComponentName = "OLED Care";
        internal static string[] DisplayName = { "OLED Care" };
        internal static Struct_PlatformInfo PlatformInfo;
        internal static CommandHandler Transfer_ToAPI = null;

        /// <summary>
        /// The settings the plug-in keeps, 1 on and 0 off, with the idle minutes of each; the pages
        /// (019, 053) read DarkMode and HideTaskbar here themselves.
        /// </summary>
        internal const string RegPath = @"Component\OLED Care";
        internal const string Tobii = "Tobii";
        internal const string BrightnessDown = "BrightnessDown";
        internal const string ScreenOff = "ScreenOff";
        internal const string PixelShift = "PixelShift";
        internal const string HideTaskbar = "HideTaskbar";
        internal const string DarkMode = "DarkMode";
        internal const string AutoUpdate = "AutoUpdate";
        internal const string Minutes = "_Minutes";

        /// <summary>The pages' own defaults for the idle minutes.</summary>
        internal const int Default_BrightnessDown_Minutes = 5;
        internal const int Default_ScreenOff_Minutes = 10;
        internal const int Default_PixelShift_Minutes = 3;

        // The pages' text commands: "Get_All", "Set_<name>;On|Off[;minutes]".
        internal const string Get_All = "Get_All";
        internal const string Set_ = "Set_";
        internal const string ResultCode_Succeed = "Succeed";
        internal const string ResultCode_Failed = "Failed";

        // The external monitor commands: one byte, then the monitor's name in UTF-8.
        internal const byte CMD_GetMonitor_ModelIndex = 0x01;
        internal const byte CMD_Get_MNT_PixelShift = 0x03;
        internal const byte CMD_Get_MNT_StaticScreenDetection = 0x04;
        internal const byte CMD_Set_MNT_PixelShift_Slow = 0x05;
        internal const byte CMD_Set_MNT_PixelShift_Fast = 0x07;
        internal const byte CMD_Set_MNT_StaticScreenDetection_On = 0x08;
        internal const byte CMD_Set_MNT_StaticScreenDetection_Off = 0x09;
        internal const byte CMD_Set_MNT_PanelProtect_Short = 0x10;
        internal const byte CMD_Set_MNT_PanelProtect_Long = 0x11;

        // The display settings of the active power plan: dim the display, then turn it off, after
        // so many seconds of idle (0 never).
        internal static Guid GUID_VIDEO_SUBGROUP = new Guid("7516b95f-f776-4464-8c53-06167f40cc99");
        internal static Guid GUID_VIDEO_DIM_TIMEOUT = new Guid("17aaa29b-8b43-4b94-aafe-35f64daaf1ee");
        internal static Guid GUID_VIDEO_POWERDOWN_TIMEOUT = new Guid("3c0bc021-c8a8-4e07-a973-6b14cbcb2b7e");

        // The signed-in user's Windows settings, under HKEY_USERS\<SID>.
        internal const string RegPath_Personalize = @"Software\Microsoft\Windows\CurrentVersion\Themes\Personalize";
        internal const string RegPath_Taskbar = @"Software\Microsoft\Windows\CurrentVersion\Explorer\StuckRects3";
    }
}
