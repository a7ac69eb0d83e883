/*
 * Holds the program's shared settings as public static fields: a company name, a window title,
 * file names, folder paths built from them, message codes and a tag limit. The paths are worked
 * out once, at type initialization, with FileProcess.CombinePath.
 */
using System;
using System.Windows.Controls;

namespace Dragon_Center.Libraries
{
    public class Constants
    {
        public static string __COMPANY_NAME__ = "PELRAVEL";
        public static string[] __MANUFACTURER_LIST__ = { "SyvaNo International", "PELRAVEL", "SYVANO" };




        public static string __WINDOW_TITLE_OF_MAIN_WINDOW__ = "Dragon Center";



        /// <summary>
        /// These are bare file names with no folder, so a caller must join them to a directory
        /// before opening them.
        /// </summary>
        public static string __FN_SETTINGS_APPMGR__ = "AppMgr.dat";
        public static string __FN_SETTINGS_PERFMON__ = "PerfMon.dat";
        public static string __FN_SETTINGS_TUNEMGR__ = "TuneMgr.dat";
        public static string __FN_SETTINGS_MOBICNTR__ = "MobiCntr.dat";
        public static string __FN_SETTINGS_UPGRRECOV__ = "UpgrRecov.dat";
        //-----------------------------------
        public static string __FN_LOG__ = "MSICC.log";
        public static string __FN_APPS__ = "Apps.json";
        public static string __FN_TAGS__ = "Tags.json";
        public static string __FN_LEDS__ = "Leds.json";
        public static string __FN_GameMode__ = "GameMode.json";
        public static string __FN_TUNE__ = "Tune.json";
        public static string __FN_VOICEBOOST__ = "Voice.json";
        //-----------------------------------------------------------------
            public static string _FN_SETTING_ = "Setting.json";
            public static string Turbo_OC = "Turbo_OC.json";
        //-----------------------------------------------------------------
        public static string __FOLDER_PATH_CommonApplicationData__ = System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData);//Win 7 :C:\ProgramData
        /// <summary>
        /// Static initializers run top to bottom, so these copies need the company name and window
        /// title declared above them; if they were moved higher they would read null. Later
        /// assignments to the source fields do not update them.
        /// </summary>
        public static string __FOLDER_NAME_COMPANY__ = __COMPANY_NAME__;
        public static string __FOLDER_NAME_APPLICATION__ = __WINDOW_TITLE_OF_MAIN_WINDOW__;
        //-----------------------------------
        public static string __FOLDER_PATH_TO_APPLICATION_SETTINGS__ = FileProcess.CombinePath(__FOLDER_PATH_CommonApplicationData__, __FOLDER_NAME_COMPANY__, __FOLDER_NAME_APPLICATION__);
        public static string __FILE_PATH_APP_SETTINGS__ = __FOLDER_PATH_TO_APPLICATION_SETTINGS__+@"\Settings.config";
        public static string __FOLDER_TEMP_UPDATER__ = "old";
        public static string __FOLDER_SSE_JASON_FILE = __FOLDER_PATH_CommonApplicationData__ + @"\SteelSeries\SteelSeries Engine 3\coreProps.json";
        //=====================================回應 WndProc 訊息====================================
        public static int __WM_MSICC_ACK__ = 1;//WM_MSICC_SHUTDOWN_REQUEST_ACK
        public static int __WM_MSICC_NEWUPDATE__ = 256;// 0x100
        public static int __WM_MSICC_REQUEST_TO_SHUTDOWN__ = 512;
        public static int __WM_MSICC_BUSY__ = 768;
        public static int __WM_MSICC_OPEN_TO_SETTINGS_TAB__ = 1024;
        public static int __WM_MSICC_MAXIMIZE_MAINWINDOW__ = 1280;
        public static int __WM_MSICC_MAXIMIZE_MAINWINDOW_AND_OPEN_TO_SETTINGS_TAB__ = 1536;
        public static int __WM_MSICC_MAXIMIZE_MAINWINDOW_AND_NEWUPDATE__ = 1792;   //組合指令
        public static int __MAX_APP_TAGS_COUNT__ = 5;
    }
}
