using CS_CommonAPI;

namespace API_Duet_Display
{
    /// <summary>
    /// Shared state of the plug-in; the host's calls into PluginClass and the page's commands fill
    /// these fields.
    /// </summary>
    internal static class DataCenter
    {
        internal static int ComponentID = 0;
        internal static string ComponentName = "Duet Display";
        internal static string[] DisplayName = { "Duet Display" };
        internal static Struct_PlatformInfo PlatformInfo;
        internal static CommandHandler Transfer_ToAPI = null;

        /// <summary>
        /// The page (061) reads ModuleVersion (the app's version) here, and MonitorCount and SelectId
        /// under RegPath + "\" + the Windows user it names.
        /// </summary>
        internal const string RegPath = @"Component\Duet";

        /// <summary>The user the page runs for, the file its next save goes to, its UI platform.</summary>
        internal static string UserName = "";
        internal static string SavePath = "";
        internal static string UI_Platform = "";

        /// <summary>The app's process name, as duet.exe runs.</summary>
        internal const string ProcessName = "duet";

        // The page's one-byte commands (UTF-8 text follows where it sends any).
        internal const byte Duet_Read_Xml = 1;
        internal const byte Duet_Read_ini = 2;
        internal const byte Duet_Save_Xml = 3;
        internal const byte Duet_Set_Hotkey = 4;
        internal const byte Duet_SendMessage_Mode = 5;
        internal const byte Duet_display = 6;
        internal const byte Duet_check_exe = 7;
        internal const byte Duet_Read_IpadList = 8;
        internal const byte Set_PlatformInfo = 9;
        internal const byte Duet_Taskkill = 10;
        internal const byte Duet_Check_GameInstall = 12;
        internal const byte Duet_SetScreenMode = 14;
        internal const byte Duet_SetPrimaryMonitor = 15;
        internal const byte Duet_SetPath = 16;
        internal const byte Duet_UserName = 18;
        internal const byte Duet_InitReg = 19;
        internal const byte Duet_MoreInfo = 20;

        internal static byte[] Result_OK = { 0x01 };
        internal static byte[] Result_Fail = { 0x02 };
    }
}
