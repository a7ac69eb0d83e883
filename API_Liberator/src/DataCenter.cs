using System.IO;
using CS_CommonAPI;

namespace API_Liberator
{
    /// <summary>
    /// The plug-in's names, the host's data, the registry values the Liberator page (050) watches
    /// and reads back, where the page keeps its folders, and the page's two-byte commands.
    /// </summary>
    internal static class DataCenter
    {
        internal static int ComponentID;
        internal static string ComponentName = "Liberator";
        internal static string[] DisplayName = { "Liberator" };
        internal static Struct_PlatformInfo PlatformInfo;
        internal static CommandHandler Transfer_ToAPI;

        /// <summary>TargetProfileID: the profile the page is to switch the first keypad to (its watcher applies it).</summary>
        internal const string RegPath_Data = @"Component\Liberator\Data";
        internal const string TargetProfileID = "TargetProfileID";
        /// <summary>
        /// Each keypad's folder and profile in use (CurrentFolderID, CurrentProfileID; "_2" to "_4"
        /// for the others); ProfileGameBarChange "True" and a change of ProfileDateChange ask the
        /// page to take them.
        /// </summary>
        internal const string RegPath_Sync = @"Component\Liberator\Data_Sync";
        internal const string CurrentFolderID = "CurrentFolderID";
        internal const string CurrentProfileID = "CurrentProfileID";
        internal const string ProfileGameBarChange = "ProfileGameBarChange";
        internal const string ProfileDateChange = "ProfileDateChange";

        internal const byte CMD_Profile = 0x02;
        internal const byte UpdateProgramMonitorList = 0x01;
        internal const byte ProfileChange_Finish = 0x03;
        internal const byte CurrentProfileChange = 0x04;
        internal const byte ProfileSync_Finish = 0x05;
        internal const byte CMD_Sync = 0x03;
        internal const byte SetLED_DPISync = 0x01;

        /// <summary>The page's folder files (&lt;FolderID&gt;.json), per user beside its icon folders.</summary>
        internal static string FolderPath => Path.Combine(PlatformInfo.Path_ProgramData ?? "", "PELRAVEL Center", "Liberator", PlatformInfo.CurUserSID ?? "", "Folder");
    }
}
