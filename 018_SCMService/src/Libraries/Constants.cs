/*
 * Static names, folder paths and window-message codes shared by the service. The settings path is
 * built as CommonApplicationData, then the company folder, then the application folder; battery
 * data goes to an AI_Battery folder under the company folder.
 */
using System;
using SCM_Service.Libraries;

namespace SCM_Service.Libraries
{
    public class Constants
    {
        public Constants()
        { }

        public static string __COMPANY_NAME__ = "PELRAVEL";


        public static string[] __MANUFACTURER_LIST__ = new string[] {"SyvaNo International",
                                                                     "PELRAVEL",
                                                                     "SYVANO" };



        public static string __WINDOW_TITLE_OF_MAIN_WINDOW__ = "Sendevsvc";


        public static string __DB_NAME = "profile.tmp";

        #region 檔案路徑、名稱與副檔名。        

        /// <summary>
        /// Static fields initialize in textual order, so these base values must stay above the
        /// combined paths that read them; moved below, they would still be null when the paths are
        /// built.
        /// </summary>
        public static string __FOLDER_PATH_CommonApplicationData__ = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
        public static string __FOLDER_NAME_COMPANY__ = __COMPANY_NAME__;
        public static string __FOLDER_NAME_APPLICATION__ = __WINDOW_TITLE_OF_MAIN_WINDOW__;

        /// <summary>
        /// FileProcess.ApplicationFolderPath builds the same folder from the same parts.
        /// AppDataFileExistence checks this constant and creates through that property, so both
        /// must change together.
        /// </summary>
        public static string __FOLDER_PATH_TO_APPLICATION_SETTINGS__ = FileProcess.CombinePath(__FOLDER_PATH_CommonApplicationData__,
                                                                                               __FOLDER_NAME_COMPANY__,
                                                                                               __FOLDER_NAME_APPLICATION__);
        public static string __FILE_PATH_APP_SETTINGS__ = __FOLDER_PATH_TO_APPLICATION_SETTINGS__ + "\\Settings.config";

        //AI BATTERY
        public static string __FOLDER_PATH_AI_BATTERY__ = FileProcess.CombinePath(__FOLDER_PATH_CommonApplicationData__,
                                                                                 __FOLDER_NAME_COMPANY__,
                                                                                "AI_Battery");
        #endregion

        /// <summary>
        /// RegisterWindowMessage returns the same message id for the same string in every process,
        /// so sender and receiver agree on it without a fixed number.
        /// </summary>
        public static uint __WM_PELRAVEL_CONTROL_MESSAGE__ = NativeMethods.RegisterWindowMessage("PELRAVEL.ControlMessage");

        /// <summary>
        /// Sendevsvc 接收到訊息後，向主程式「回報已接收」。
        /// </summary>
        public static int __WM_MSICC_ACK__ = 1;

        /// <summary>
        /// Sendevsvc 有新資料要提供給主程式呈現。
        /// </summary>
        public static int __WM_MSICC_NEWUPDATE__ = 256;

        /// <summary>
        /// Sendevsvc 通知主程式執行 ShutDown。
        /// </summary>
        public static int __WM_MSICC_REQUEST_TO_SHUTDOWN__ = 512;
        /// <summary>
        /// Sendevsvc 正忙，無法派送訊息。
        /// </summary>
        public static int __WM_MSICC_BUSY__ = 768;
        /// <summary>
        /// Sendevsvc 通知主程式將視窗帶到前景、置頂，然後切換到「設定」分頁。
        /// </summary>
        public static int __WM_MSICC_OPEN_TO_SETTINGS_TAB__ = 1024;
        /// <summary>
        /// Sendevsvc 通知主程式將視窗帶到前景、置頂。
        /// </summary>
        public static int __WM_MSICC_MAXIMIZE_MAINWINDOW__ = 1280;
        /// <summary>
        /// Sendevsvc 通知主程式將視窗帶到前景、置頂，然後切換到「設定」分頁。
        /// </summary>
        public static int __WM_MSICC_MAXIMIZE_MAINWINDOW_AND_OPEN_TO_SETTINGS_TAB__ = 1536;
        /// <summary>
        /// Sendevsvc 通知主程式將視窗帶到前景、置頂，有新資料要提供給主程式呈現。
        /// </summary>
        public static int __WM_MSICC_MAXIMIZE_MAINWINDOW_AND_NEWUPDATE__ = 1792;

    }
}
