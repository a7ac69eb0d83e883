/*
 * Holds the file names and folder paths that the Live Update code shares, all as public static
 * strings that are computed once when the type is first used and can still be reassigned. The
 * three base folders each join a special system folder with the same two fixed subfolders. Each
 * settings folder adds the application folder name to one of these bases, and Helpers builds its
 * log file paths from the settings folders.
 */
using System;
using System.IO;

namespace UC_Live_Update
{
    public static class Constants
    {
        // system datas
        public static string __FN_DAT_STORED_UPDATE_LIST__ = "StoredUpdates.json";

        public static string __FN_DAT_UPDATE_HISTORY_LIST__ = "UpdateHistory.dat";

        public static string __FN_DAT_UPDATE_PROGRESS__ = "UpdateProgress.dat";

        public static string __FN_DAT_TEMP_FOLDER_PATH__ = "TempFolderPath.txt";

        /// <summary>
        /// Helpers adds the prefix "UC_" to this name, so each settings folder gets its own
        /// UC_LiveUpdate.log.
        /// </summary>
        public static string __FN_LOG__ = "LiveUpdate.log";

        public static string __FN_LIVEUPDATE_TEST_FLAG__ = "liveupdatetesting.bin";

        public static string __FN_LIVEUPDATE_SHOW_MISSING_ITEM_FLAG__ = "showmissingdrivers.bin";

        /// <summary>
        /// Static initialisers run in the order they are written, so these base paths are set
        /// before the settings paths below read them. If those paths were moved above, they would
        /// read null, and Path.Combine would throw while the type is being initialised.
        /// </summary>
        public static string __FOLDER_PATH_CommonApplicationData__ = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "PELRAVEL", "NoteBook");

        public static string __FOLDER_PATH_ProgramFilesX86__ = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86), "PELRAVEL", "NoteBook");

        public static string __FOLDER_PATH_LocalApplicationData__ = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "PELRAVEL", "NoteBook");

        public static string __FOLDER_NAME_APPLICATION__ = "Live Update";

        /// <summary>
        /// Resolves to &lt;CommonApplicationData&gt;\PELRAVEL\NoteBook\Live Update. The two siblings
        /// follow the same pattern under ProgramFilesX86 and LocalApplicationData.
        /// </summary>
        public static string __FOLDER_PATH_TO_APPLICATION_SETTINGS_CommonApplicationData__ = Path.Combine(
            __FOLDER_PATH_CommonApplicationData__,
            __FOLDER_NAME_APPLICATION__);

        public static string __FOLDER_PATH_TO_APPLICATION_SETTINGS_ProgramFilesX86__ = Path.Combine(
            __FOLDER_PATH_ProgramFilesX86__,
            __FOLDER_NAME_APPLICATION__);

        public static string __FOLDER_PATH_TO_APPLICATION_SETTINGS_LocalApplicationData__ = Path.Combine(
            __FOLDER_PATH_LocalApplicationData__,
            __FOLDER_NAME_APPLICATION__);

        public static string __FOLDER_TEMP_UPDATER__ = "old";
    }
}
