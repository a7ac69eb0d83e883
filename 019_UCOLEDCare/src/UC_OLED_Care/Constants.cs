/*
 * Static names and paths computed once when the class is first used. The settings folder is the
 * common application data folder plus two fixed subfolders and "OLED Care".
 */
using CS_CommonAPI;
using System;
using System.Collections.Generic;
using System.IO;
using System.Management;
using System.Windows;
using System.Windows.Controls;

namespace UC_OLED_Care
{
    public static class Constants
    {
        #region - Define File Name -
        /// <summary>
        /// The date is fixed at type initialization, so a process left running past midnight keeps
        /// logging under the first day's file name.
        /// </summary>
        public static string __FN_LOG__ = "OledCare" + DateTime.Now.ToString("_yyyy_MM_dd") + ".log";
        public static string __FOLDER_PATH_CommonApplicationData__ = Path.Combine(System.Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "PELRAVEL", "PELRAVEL Center");
        public static string __FOLDER_NAME_APPLICATION__ = "OLED Care";
        public static string __FOLDER_PATH_TO_APPLICATION_SETTINGS__ = Path.Combine(__FOLDER_PATH_CommonApplicationData__, __FOLDER_NAME_APPLICATION__);
        #endregion

        #region - Manufacturer Info List  -
        // Manufacturer Info List 
        public static String[] __MANUFACTURER_LIST__ = { "SyvaNo International", "PELRAVEL", "SYVANO" };
        #endregion
    }
}
