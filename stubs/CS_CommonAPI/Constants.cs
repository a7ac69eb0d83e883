// Stand-in for the host SDK's Constants: the live update's settings folder, the file names that
// callers combine with it, and the window titles of the companion programs.
using System;
using System.IO;

namespace CS_CommonAPI
{
    public static class Constants
    {
        /// <summary>&lt;CommonApplicationData&gt;\PELRAVEL\NoteBook\Live Update.</summary>
        public static readonly string __FOLDER_PATH_TO_APPLICATION_SETTINGS__ = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "PELRAVEL", "NoteBook", "Live Update");

        // Bare file names, combined with the folder above.
        public const string __FN_DAT_STORED_UPDATE_LIST__ = "StoredUpdates.json";
        public const string __FN_DAT_UPDATE_HISTORY_LIST__ = "UpdateHistory.dat";
        public const string __FN_DAT_UPDATE_PROGRESS__ = "UpdateProgress.dat";
        public const string __FN_DAT_TEMP_FOLDER_PATH__ = "TempFolderPath.txt";

        public const string __WINDOW_TITLE_OF_DRAGON_CENTER__ = "Dragon Center";
        public const string __WINDOW_TITLE_OF_CREATOR_CENTER__ = "Creator Center";
        public const string __WINDOW_TITLE_OF_HELP_DESK__ = "PELRAVEL HELP DESK";
        public const string __WINDOW_TITLE_OF_DRIVER_AND_APP_CENTER__ = "PELRAVEL Driver & App Center";
        public const string __WINDOW_TITLE_OF_BATTERY_CALIBRATION__ = "Battery Calibration";
        public const string __WINDOW_TITLE_OF_BURN_RECOVERY__ = "Burn Recovery";
    }
}
