using CS_CommonAPI;
using System;
using System.Windows;

namespace QuavaZa
{
    /// <summary>
    /// Process-wide state for the feature, shared by all its pages through static fields with no
    /// locking; the page, handler and dictionary fields stay null until assigned elsewhere.
    /// </summary>
    static class DataCenter
    {
        /// <summary>
        /// UserControl identify number
        /// </summary>
        internal static int ComponentID = 0;

        /// <summary>
        /// Store all feature name of the UserControl
        /// </summary> 
        internal static string ComponentName = "Smart Image Finder";
        /// <summary>
        /// FeatureName and DisplayName are parallel arrays, so an entry added to one needs an entry
        /// at the same index in the other.
        /// </summary>
        internal static string[] FeatureName = { "Smart Image Finder" };           
        internal static string[] DisplayName = { "Smart Image Finder" }; 
        internal static Struct_PlatformInfo PlatformInfo;
        
        internal static CommandHandler Transfer_ToUI = null;
        internal static UC_MainEntry SIF_MainEntry = null;
        internal static UC_AnalyzePage AnalyzePage = null;
        internal static string InstructionURL = null;
        internal static ResourceDictionary resSIFLangDictionary = null;        
        internal static string Path_RegData = "";
        /// <summary>
        /// This plug-in's assembly name, as its pack URIs and install path name it.
        /// </summary>
        internal static string Register_DLL_ComponentFolderAssemblyName = "CalteLor Image Finder";
        /// <summary>
        /// Records an image, given by its image-table key ("folder?file", as the loaders read the
        /// table), back in the page's image table (the "file" preview mode queues images here
        /// instead of building their thumbnails).
        /// </summary>
        internal static Action<string> InsertImageRecord = ImageKey =>
            DataAccess.DataAccess.StorgeImageTable(SIF_MainEntry.dbpath, ImageKey.Substring(ImageKey.IndexOf('?') + 1), ImageKey.Substring(0, Math.Max(0, ImageKey.IndexOf('?'))));
        /// <summary>
        /// Command codes are fixed eight-byte sequences matched by the receiving side, so their
        /// length and byte order must not change.
        /// </summary>
        internal static byte[] CMD_ActionData        = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x00, 0x00, 0x08, 0x01 };
        internal static byte[] CMD_SendUWP_Version = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x07, 0x00, 0x00, 0x06};
        internal static byte[] CMD_Show_PopWindow_Mask       = new byte[] { 0x07, 0x01, 0x01, 0x01, 0x01, 0x00, 0x00, 0x01 };
        internal static byte[] CMD_Hide_PopWindow_Mask       = new byte[] { 0x07, 0x01, 0x01, 0x01, 0x01, 0x00, 0x00, 0x02 };
        /// <summary>
        /// These arrays are static and mutable, so writing into one changes the command for every
        /// later sender.
        /// </summary>
        internal static byte[] CMD_Change_UIStyle_Language   = new byte[] { 0x09, 0x09, 0x09, 0x09, 0xFF, 0xFF, 0xFF, 0x07 };

        /// <summary>
        /// Single-byte message codes: 0x01 to 0x04 travel from UI to service and 0x05 to 0x09 from
        /// service to UI, so each value must stay unique across both sets.
        /// </summary>
        internal static byte[] SIF_WRITE_LOG              = new byte[] { 0x01 };         // UI to Service : SIF_WRITE_LOG
        internal static byte[] SIF_SET_INSTALLPATH        = new byte[] { 0x02 };         // UI to Service : SIF_SET_INSTALLPATH
        internal static byte[] SIF_VideoPlay              = new byte[] { 0x03 };         // UI to Service : SIF_VideoPlay
        internal static byte[] SIF_REG_SET                = new byte[] { 0x04 };         // UI to Service : SIF_REG_SET

        internal static byte[] SIF_WPF_LOCALFOLDER_SET    = new byte[] { 0x05 };         // Service to UI : SIF_WPF_LOCALFOLDER_SET  
        internal static byte[] SIF_SET_CURRENT_FOLDER     = new byte[] { 0x06 };         // Service to UI : SIF_SET_CURRENT_FOLDER
        internal static byte[] SIF_DataBase_FAIL          = new byte[] { 0x07 };         // Service to UI : SIF_DataBase_FAIL
        internal static byte[] SIF_TASK_CANCEL            = new byte[] { 0x08 };         // Service to UI : SIF_TASK_CANCEL
        internal static byte[] SIF_SINGLE_FILE            = new byte[] { 0x09 };         // Service to UI : SIF_SINGLE_FILE

        /// <summary>
        /// Win32 message and system-command values, compared against window messages in a hook.
        /// </summary>
        internal const int SC_KEYMENU = 0xF100;
        internal const int WM_SYSCOMMAND = 0x0112;
        internal const int WM_EXITSIZEMOVE = 0x0232;
    }
}
