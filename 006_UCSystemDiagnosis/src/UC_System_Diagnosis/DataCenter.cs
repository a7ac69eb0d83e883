using CS_CommonAPI;

namespace UC_System_Diagnosis
{
    /// <summary>
    /// State shared by the plug-in entry and the page: the host's data, the page instance and the
    /// UI platform numbers the page's skins and test cases are chosen by.
    /// </summary>
    internal static class DataCenter
    {
        internal static string ComponentName = "System Diagnosis";
        internal static string[] FeatureName = new string[] { "System Diagnosis" };
        internal static string[] DisplayName = new string[] { "Battery Master" };
        internal static int ComponentID;
        internal static CommandHandler Transfer_ToUI = null;
        internal static System.EventHandler EventHandler_Command = null;
        internal static Struct_PlatformInfo PlatformInfo;

        internal static UC_NB_Battery_Base _battery = null;
        /// <summary>Cleared when the page's worker loops and service requests are to stop.</summary>
        internal static bool Running = true;

        /// <summary>
        /// The host's UI platform numbers (Struct_PlatformInfo.UI_Platform) by skin: 1 dark, 2
        /// light, 5 pink, 6 star, 7 high contrast, 8 nordevex, 10 Monster Hunter, 11 S.T.A.L.K.E.R.
        /// 2, 13 to 16 the MLG S and 2026 light and dark, 21 and 22 the system dark and light.
        /// </summary>
        internal static class UI_PLATFORM
        {
            internal const uint DARK = 1;
            internal const uint LIGHT = 2;
            internal const uint PINK = 5;
            internal const uint STAR = 6;
            internal const uint HIGH_CONTRAST = 7;
            internal const uint NORDEVEX = 8;
            internal const uint MONSTER = 10;
            internal const uint STALKER_2 = 11;
            internal const uint MLG_S_LIGHT = 13;
            internal const uint MLG_S_DARK = 14;
            internal const uint MLG_2026_LIGHT = 15;
            internal const uint MLG_2026_DARK = 16;
            internal const uint SUPER_DARK = 21;
            internal const uint SUPER_LIGHT = 22;
        }

        /// <summary>
        /// The notebook platforms the AI battery test injects SSD states on, by the platform
        /// number the host hands in. Their numbers are not known; they follow the UI platform
        /// numbers above, in order.
        /// </summary>
        internal static class Platform
        {
            internal const uint ADL_GN50_ED_5070 = 23;
            internal const uint ADL_GN50_ED_5060 = 24;
            internal const uint ADL_GN50_ED_4060 = 25;
            internal const uint ADL_GF65_ED_6060 = 26;
            internal const uint ADL_GF65_ED_5050 = 27;
        }
    }
}
