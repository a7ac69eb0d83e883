using CS_CommonAPI;

namespace API_Smart_Image_Finder
{
    /// <summary>
    /// Shared state of the plug-in; the host's calls into PluginClass and the page's commands fill
    /// these fields.
    /// </summary>
    internal static class DataCenter
    {
        internal static int ComponentID = 0;
        internal static string ComponentName = "Smart Image Finder";
        internal static string[] DisplayName = { "Smart Image Finder" };
        internal static Struct_PlatformInfo PlatformInfo;
        internal static CommandHandler Transfer_ToAPI = null;

        /// <summary>
        /// The page (067) watches CurrentFolder ("DONE", "SINGLEDONE", "LoadFail" end an analysis)
        /// and AnalyzeFileCount here, and reads CurrentFile and CurrentFileTotal with the count.
        /// </summary>
        internal const string RegPath_Data = @"Component\Smart Image Finder\Data";

        /// <summary>The page's plug-in folder and its image store (064's SQLite file).</summary>
        internal static string InstallPath = "";
        internal static string DBPath = "";

        // The page's commands; UTF-8 text follows where it sends any.
        internal const byte SIF_SET_INSTALLPATH = 0x02;
        internal const byte SIF_REG_SET = 0x04;
        internal const byte SIF_WPF_LOCALFOLDER_SET = 0x05;
        internal const byte SIF_SET_CURRENT_FOLDER = 0x06;
        internal const byte SIF_TASK_CANCEL = 0x08;

        internal static byte[] Result_OK = { 0x01 };
        internal static byte[] Result_Fail = { 0x02 };
    }
}
