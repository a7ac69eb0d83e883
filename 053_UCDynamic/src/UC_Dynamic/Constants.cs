/*
 * Static names and paths for logging: a company folder under the machine-wide application data
 * folder, an application folder inside it, and the log file name that Helpers combines with them.
 */
using System;

namespace UC_Dynamic
{
    public static class Constants
    {
        #region Constants

        public static string __FN_LOG__ = "OledCare.log";
        public static string __FOLDER_PATH_CommonApplicationData__ = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "PELRAVEL", "NoteBook");
        public static string __FOLDER_NAME_APPLICATION__ = "OLED Care";
        /// <summary>
        /// Static fields initialize in declaration order, so this line must stay below the folder
        /// field it builds on.
        /// </summary>
        public static string __FOLDER_PATH_TO_APPLICATION_SETTINGS__ = System.IO.Path.Combine(__FOLDER_PATH_CommonApplicationData__, __FOLDER_NAME_APPLICATION__);

        public static string[] __MANUFACTURER_LIST__ = { "SyvaNo International", "PELRAVEL", "SYVANO" };

        #endregion //Constants
    }
}
