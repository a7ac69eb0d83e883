/*
 * Holds the shared names the live-update component works with: download locations for two utility
 * archives, data and log file names, the settings folder path under ProgramData, window-message
 * codes, command-line argument words, scheduled-task names, registry key and value names, default
 * periods and the manufacturer list. Most members are static non-readonly fields, so any code can
 * reassign them at run time. Static initializers run in declaration order, so the derived paths
 * and the registry path are computed once from the fields declared above them. Reassigning a base
 * field later does not update a path that was already built from it.
 */
using System;
using System.IO;

namespace UC_Dynamic
{
    /// <summary>
    /// An exception thrown by any of the static initializers here surfaces as a
    /// TypeInitializationException on first use of any member.
    /// </summary>
    public static class Constants
    {
        /// <summary>
        /// The URL constants come in pairs, a main location and a _CN location for the same archive
        /// name. Being const, their values are embedded into referencing assemblies, which must be
        /// rebuilt when the values change.
        /// </summary>
        public const string URL_BurnRecovery = "http://download.pelravel.com/uti_exe/BurnRecovery.zip";
        public const string URL_BurnRecovery_CN = "http://download-cn.pelravel.com/uti_exe/BurnRecovery.zip";
        public const string URL_BatteryCalibration = "http://download.pelravel.com/uti_exe/BatteryCalibration.zip";
        public const string URL_BatteryCalibration_CN = "http://download-cn.pelravel.com/uti_exe/BatteryCalibration.zip";
        /// <summary>
        /// HELP DESK
        /// </summary>
        public static String __PROJECT_NAME_OF_HELP_DESK__ = "HELP DESK";
        /// <summary>
        /// PELRAVEL HELP DESK
        /// </summary>
        public static String __WINDOW_TITLE_OF_HELP_DESK__ = "PELRAVEL HELP DESK";

        /// <summary>
        /// NewUpdates.json
        /// </summary>
        public static String __FN_DAT_UPDATE_NEW_LIST__ = "NewUpdates.json";
        /// <summary>
        /// StoredUpdates.json
        /// </summary>
        public static String __FN_DAT_STORED_UPDATE_LIST__ = "StoredUpdates.json";

        /// <summary>
        /// Paired server data files: the _1 name holds the origin data and the _2 name the filtered
        /// result, one pair for drivers and one for utilities.
        /// </summary>
        public static String __FN_DAT_UPDATE_SERVER_LIST_DRIVER_1__ = "DriverDataFromServer_origin.json";
        public static String __FN_DAT_UPDATE_SERVER_LIST_DRIVER_2__ = "DriverDataFromServer_filtered.json";
        public static String __FN_DAT_UPDATE_SERVER_LIST_UTILITY_1__ = "UtilityDataFromServer_origin.json";
        public static String __FN_DAT_UPDATE_SERVER_LIST_UTILITY_2__ = "UtilityDataFromServer_filtered.json";

        /// <summary>
        /// UpdateHistory.dat
        /// </summary>
        public static String __FN_DAT_UPDATE_HISTORY_LIST__ = "UpdateHistory.dat";

        /// <summary>
        /// UpdateProgress.dat
        /// </summary>
        public static String __FN_DAT_UPDATE_PROGRESS__ = "UpdateProgress.dat";

        /// <summary>
        /// DrvLst_InReg.json
        /// </summary>
        public static String __FN_DAT_STORED_REG_UNINSTALL_LIST__ = "DrvLst_InReg.json";

        /// <summary>
        /// TempFolderPath.txt
        /// </summary>
        public static String __FN_DAT_TEMP_FOLDER_PATH__ = "TempFolderPath.txt";

        /// <summary>
        /// ConfigSettings.dat
        /// </summary>
        public static String __FN_CONFIG_SETTINGS__ = "ConfigSettings.dat";

        /// <summary>
        /// LiveUpdate.log
        /// </summary>
        public static String __FN_LOG__ = "LiveUpdate.log";
        /// <summary>
        /// Bare file names with no folder, like the other file names here, so the caller decides
        /// which directory they are resolved against.
        /// </summary>
        public static String __FN_LIVEUPDATE_TEST_FLAG__ = "liveupdatetesting.bin";
        public static String __FN_LIVEUPDATE_SHOW_MISSING_ITEM_FLAG__ = "showmissingdrivers.bin";

        /// <summary>
        /// [%AllUsersProfile% => %ProgramData%] + "\\PELRAVEL\\NoteBook"
        /// </summary>
        public static String __FOLDER_PATH_CommonApplicationData__ = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), @"PELRAVEL", "NoteBook");

        /// <summary>
        /// "Live Update"
        /// </summary>
        public static String __FOLDER_NAME_APPLICATION__ = "Live Update";

        /// <summary>
        /// @"%CommonApplicationData%\MSI\NoteBook\Live Update\"
        /// </summary>
        public static String __FOLDER_PATH_TO_APPLICATION_SETTINGS__ = Path.Combine(__FOLDER_PATH_CommonApplicationData__, __FOLDER_NAME_APPLICATION__);

        /// <summary>
        /// Built by concatenation with an explicit backslash rather than Path.Combine, giving the
        /// settings folder followed by \Settings.config; the value is fixed once the type
        /// initializes.
        /// </summary>
        public static String __FILE_PATH_APP_SETTINGS__ = __FOLDER_PATH_TO_APPLICATION_SETTINGS__ + @"\Settings.config";

        /// <summary>
        /// Plain relative folder name with no parent path.
        /// </summary>
        public static String __FOLDER_TEMP_UPDATER__ = "old";
        /// <summary>
        /// Acknowledge code, kept outside the 0x0100-step series below.
        /// </summary>
        public static int __WM_HELPDESK_ACK__ = (int)0x01;

        /// <summary>
        /// Request codes step by 0x0100 and are distinct values, not bit flags. Combined requests
        /// have their own codes, and OR-ing the parts does not produce them: 0x0500 | 0x0100 is
        /// 0x0500, not 0x0700. Receivers must therefore compare for equality.
        /// </summary>
        public static int __WM_HELPDESK_NEWUPDATE__ = (int)0x0100;
        public static int __WM_HELPDESK_REQUEST_TO_SHUTDOWN__ = (int)0x0200;
        public static int __WM_HELPDESK_BUSY__ = (int)0x0300;
        public static int __WM_HELPDESK_OPEN_TO_SETTINGS_TAB__ = (int)0x0400;
        public static int __WM_HELPDESK_MAXIMIZE_MAINWINDOW__ = (int)0x0500;
        /// <summary>
        /// The combined requests, 0x0600 and 0x0700, are separate numbers rather than sums of
        /// 0x0400 or 0x0100 with 0x0500.
        /// </summary>
        public static int __WM_HELPDESK_MAXIMIZE_MAINWINDOW_AND_OPEN_TO_SETTINGS_TAB__ = (int)0x0600;
        public static int __WM_HELPDESK_MAXIMIZE_MAINWINDOW_AND_NEWUPDATE__ = (int)0x0700;

        /// <summary>
        /// "newupdate"
        /// </summary>
        public static String __ARGUMENT_NEW_UPDATE__ = "newupdate";

        /// <summary>
        /// "selfupdate"
        /// </summary>
        public static String __ARGUMENT_SELF_UPDATE__ = "selfupdate";

        /// <summary>
        /// "afterselfupdate"
        /// </summary>
        public static String __ARGUMENT_AFTER_SELF_UPDATE__ = "afterselfupdate";

        /// <summary>
        /// "hotfix"
        /// </summary>
        public static String __ARGUMENT_HOTFIX__ = "hotfix";

        /// <summary>
        /// "settings"
        /// </summary>
        public static String __ARGUMENT_OPEN_TO_SETTINGS_TAB__ = "settings";

        /// <summary>
        /// "installTaskSchedule"
        /// </summary>
        public static String __ARGUMENT_INSTALL_TASK_SCHEDULE__ = "installTaskSchedule";

        /// <summary>
        /// "resumeupdate"
        /// </summary>
        public static String __ARGUMENT_RESUME_UPDATE__ = "resumeupdate";

        /// <summary>
        /// "noproxy"
        /// </summary>
        public static String __ARGUMENT_NO_PROXY__ = "noproxy";

        /// <summary>
        /// "msidebug"
        /// </summary>
        public static String __ARGUMENT_DEBUG__ = "msidebug";

        /// <summary>
        /// "PELRAVEL_Live_Update_Agent"
        /// </summary>
        public static String __TASK_SCHEDULE_NAME_LIVE_UPDATE__ = "PELRAVEL_Live_Update_Agent";

        /// <summary>
        /// "PELRAVEL_Help_Desk_Agent"
        /// </summary>
        public static String __TASK_SCHEDULE_NAME_HELP_DESK__ = "PELRAVEL_Help_Desk_Agent";

        /// <summary>
        /// "PELRAVEL_Update_Agent"
        /// </summary>
        public static String __TASK_SCHEDULE_NAME_UPDATE__ = "PELRAVEL_Update_Agent";

        /// <summary>
        /// "SOFTWARE\Wow6432Node\PELRAVEL\PELRAVEL HELP DESK"
        /// </summary>
        public static String __REG_HELP_DESK__ = @"SOFTWARE\Wow6432Node\PELRAVEL\" + __WINDOW_TITLE_OF_HELP_DESK__;

        /// <summary>
        /// "Live Update"
        /// </summary>
        public static String __REG_SUBKEY_LIVE_UPDATE__ = "Live Update";

        /// <summary>
        /// "LastUpdate"
        /// </summary>
        public static String __REG_KEYNAME_LIVE_UPDATE_LAST_UPDATE__ = "LastUpdate";

        /// <summary>
        /// "Period"
        /// </summary>
        public static String __REG_KEYNAME_LIVE_UPDATE_PERIOD__ = "Period";

        /// <summary>
        /// "ExistsNewHelpDeskInServer"
        /// </summary>
        public static String __REG_KEYNAME_LIVE_UPDATE_EXIST_NEW_HELP_DESK_IN_SERVER__ = "ExistsNewHelpDeskInServer";

        /// <summary>
        /// "Hotfix"
        /// </summary>
        public static String __REG_SUBKEY_HOTFIX__ = "Hotfix";

        /// <summary>
        /// "LastUpdate"
        /// </summary>
        public static String __REG_KEYNAME_HOTFIX_LAST_UPDATE__ = "LastUpdate";

        /// <summary>
        /// ""
        /// </summary>
        public static String __REG_SUBKEY_HOTFIX_ITEM__ = "";

        /// <summary>
        /// "Notice"
        /// </summary>
        public static String __REG_SUBKEY_NOTICE__ = "Notice";

        /// <summary>
        /// "LastUpdateNews"
        /// </summary>
        public static String __REG_KEYNAME_NOTICE_NEWS_LAST_UPDATE__ = "LastUpdateNews";

        /// <summary>
        /// "LastUpdateFAQ"
        /// </summary>
        public static String __REG_KEYNAME_NOTICE_FAQ_LAST_UPDATE__ = "LastUpdateFAQ";

        /// <summary>
        /// "Period"
        /// </summary>
        public static String __REG_KEYNAME_NOTICE_PERIOD__ = "Period";

        /// <summary>
        /// "Period_FAQ"
        /// </summary>
        public static String __REG_KEYNAME_NOTICE_PERIOD_FAQ__ = "Period_FAQ";

        /// <summary>
        ///  "20100101"
        /// </summary>
        public static String __DEFAULT_LAST_UPDATE__ = "20100101";


        /// <summary>
        /// "65535"
        /// </summary>
        public static String __DEFAULT_CHECK_UPDATE_PERIOD__ = "65535";

        /// <summary>
        /// "7"
        /// </summary>
        public static String __DEFAULT_CHECK_NEWS_PERIOD__ = "7";

        /// <summary>
        /// { "SyvaNo International", "PELRAVEL", "SYVANO" }
        /// </summary>
        public static String[] __MANUFACTURER_LIST__ = { "SyvaNo International", "PELRAVEL", "SYVANO" };

        /// <summary>
        /// Six column widths in declaration order, summing to 1190. The array is shared and
        /// mutable, so a change made through it is seen by every reader.
        /// </summary>
        public static Double[] __Column_Width_For_Driver_App_List__ = { 161, 340, 210, 230, 120, 129 };

    }
}
