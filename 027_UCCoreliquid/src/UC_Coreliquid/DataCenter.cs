/*
 * Holds the module's shared state as static fields: identifiers, fixed command byte sequences,
 * resource dictionaries, window and entry references, fan data and per-user paths. It also
 * provides a dated text logger. Other code reads and assigns these fields directly, so most
 * references start null and must be filled in before use. Static initializers run in textual
 * order, so the user SID is read before the two paths that append it are built. Print appends
 * timestamped lines to a per-day file and deletes that file once it grows past 5 MB.
 */
using CS_CommonAPI;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Principal;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using static System.Environment;

namespace UC_Coreliquid
{
    /// <summary>
    /// Static and internal, so one copy of every field is shared by all code in this assembly for
    /// the life of the process.
    /// </summary>
    internal static class DataCenter
    {
        //共用參數
        #region 共用參數
        //每個 模組裡 要依規則 自行修改  ComponentName, UC_ComponentName, FeatureName, DisplayName
        internal static string ComponentName = "Coreliquid";
        internal static string UC_ComponentName = "UC_Coreliquid";
        /// <summary>
        /// Cast from the shared enum, so the ID stays consistent with whatever value ALL_ID assigns
        /// to this module.
        /// </summary>
        internal static int ComponentID = (int)ALL_ID.ID_Coreliquid;
        /// <summary>
        /// FeatureName and DisplayName are paired by index, so adding an entry to one needs a
        /// matching entry at the same index in the other.
        /// </summary>
        internal static string[] FeatureName = new string[] { "Coreliquid" };
        internal static string[] DisplayName = new string[] { "CoreliquidStringTitle" };
        /// <summary>
        /// Both handlers stay null until assigned elsewhere, so callers must check or assign them
        /// before invoking.
        /// </summary>
        internal static CommandHandler Transfer_ToUI = null;
        internal static CoolingWizardHandler Transfer_ToModule = null;
        internal static string ProfileData = "";
        /// <summary>
        /// The three UI style commands are identical except for the final byte, which alone selects
        /// dark, light or language.
        /// </summary>
        internal static byte[] CMD_Change_UIStyle_Dark = new byte[] { 0x09, 0x09, 0x09, 0x09, 0xFF, 0xFF, 0xFF, 0x05 }; //Dark
        internal static byte[] CMD_Change_UIStyle_Light = new byte[] { 0x09, 0x09, 0x09, 0x09, 0xFF, 0xFF, 0xFF, 0x06 }; //Light
        internal static byte[] CMD_Change_UIStyle_Language = new byte[] { 0x09, 0x09, 0x09, 0x09, 0xFF, 0xFF, 0xFF, 0x07 }; //Language
        internal static byte[] CMD_SendUWP_Version = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x07, 0x00, 0x00, 0x06 }; //回傳 UWP Version = 07 ; 使用設定執行檔版本
        internal static byte[] CMD_ActionData = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x00, 0x00, 0x08, 0x01 };
        /// <summary>
        /// These notify commands are five bytes long, unlike the eight-byte commands around them.
        /// </summary>
        internal static byte[] CMD_Notify_Other_ShowPSU = new byte[] { 0x00, 0x03, 0xff, 0xff, 0x01 }; //Notify other module show popwindow mask ex: EZ_Boost
        internal static byte[] CMD_Notify_Other_HidePSU = new byte[] { 0x00, 0x03, 0xff, 0xff, 0x02 }; //Notify other module hide popwindow mask
        internal static byte[] CMD_DeviceUpdated = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x08, 0x00, 0x00, 0x01 };
        internal static byte[] CMD_ReleaseAllModule = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x07, 0x00, 0x00, 0x07 };
        internal static byte[] CMD_Show_PopWindow_Mask = new byte[] { 0x07, 0x01, 0x01, 0x01, 0x01, 0x00, 0x00, 0x01 }; //runapp 新的Moudle呼叫MainUI顯示PopWindow
        internal static byte[] CMD_Hide_PopWindow_Mask = new byte[] { 0x07, 0x01, 0x01, 0x01, 0x01, 0x00, 0x00, 0x02 }; //runapp 新的Moudle呼叫MainUI隱藏PopWindow
        internal static byte[] CMD_CC_Engine_Data_Cur = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x01, 0x00, 0x00, 0x01 };
        //每個 模組裡 URI 名稱  都是不一樣的
        internal static ResourceDictionary ResourceDictionary_Main = new ResourceDictionary();
        //每個 模組裡 的 ResourceDictionary_xxx 名稱都會不一樣
        internal static ResourceDictionary ResDict_MultiLang = null;
        internal static ResourceDictionary ResDict_Font = null;
        internal static ResourceDictionary ResDict_Template = null;
        internal static ResourceDictionary ResDict_Common = null;
        internal static ResourceDictionary ResDict_Coreliquid = null;
        internal static ResourceDictionary ResDict_CW_MainWindow = null;
        internal static ResourceDictionary ResDict_CW_Common = null;
        internal static uint CenterDisplay_LCID = 0x0409;
        internal static Struct_PlatformInfo PlatformInfo;
        /// <summary>
        /// Starts at the COMPONENTS index until other code changes it.
        /// </summary>
        internal static int iCurIndex = (int)ENUM_CURRENTINDEX.COMPONENTS;
        /// <summary>
        /// -1 marks that no platform has been set yet.
        /// </summary>
        internal static int CurPlatform = -1;

        //每個 模組裡 欄位是否存在與命名不一樣
        internal static MainEntry _MainEntry = null;
        internal static EX_Main _Main = null;
        internal static Struct_CC_Engine SM_CC_Engine = null;
        internal static List<StructData_DeviceStatus> ArrDeviceStatus = null;
        internal static MainWindow main_window = null;
        internal static MainWindow_S main_window_s = null;
        internal static MainWindow_P main_window_p = null;

        internal static UC_Coreliquid_Main main_entry = null;
        internal static CW_MainWindow cw_main_window = null;
        internal static CW_MainWindow_S cw_main_window_s = null;
        internal static UC_Coreliquid_Main _MainUI = null;
        internal static UC_CoolingWizard_Corequid _CoolingWizard_Corequid = null;
        //每個 模組裡 下面參數都是一樣東西 請一律統一定義
        internal static EX_Support _Support = null;
        //以下是一些 這個模組獨有的欄位
        internal static int[] FanCount_Common = null;
        /// <summary>
        /// Four-dimensional fan table; its bounds are fixed wherever it is allocated, since it
        /// starts null.
        /// </summary>
        internal static byte[,,,] FanDatas_Common = null;
        internal static byte[] FanDatas_CustomDefault = null;
        internal static Version sUWP_Version = null;
        internal static bool bLockEven = false;
        internal static bool bSseries = false;
        internal static bool bDseries = false;
        #endregion

        /// <summary>
        /// Built once when the class initializes, so a process that runs past midnight keeps
        /// writing to the file named for its start day, in the form Coreliquid_yyyy_MM_dd.txt.
        /// </summary>
        private static string _Log_FilePath = string.Format("{0}{1}\\{2}_{3}.txt", Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "\\PELRAVEL\\PELRAVEL Center\\Coreliquid", "Coreliquid", DateTime.Now.ToString("yyyy_MM_dd"));

        //遠端診斷資料紀錄
        internal static bool bOpenFileSta = true;
        internal static bool bVersionOld = false;
        /// <summary>
        /// Returns the SID string of the Windows account running the process.
        /// </summary>
        public static string get_current_User_SID()
        { return WindowsIdentity.GetCurrent().User.Value; } //取得登入帳號的 SID
        /// <summary>
        /// Declared before the two path fields so it is already set when their initializers
        /// concatenate it.
        /// </summary>
        internal static string s_Current_User_SID = get_current_User_SID();
        internal static string _EZ_Display_Notify_Folder = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData).ToString() + @"\MSI\PELRAVEL Center\Coreliquid\" + s_Current_User_SID; //實際儲存位置
        internal static string _EZ_Display_Notify_Flag = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData).ToString() + @"\MSI\PELRAVEL Center\Coreliquid\" + s_Current_User_SID + @"\EZ_Display_Notify.dat"; //一開始就偵測是否代表顯示 => 已顯示過 應會刪除這個檔案
        /// <summary>
        /// Hardware ID fragments in VID_xxxx&amp;PID_xxxx form, which suits substring matching
        /// against device instance paths.
        /// </summary>
        internal static List<string> list_PSUDevice = new List<string>() { "VID_0DB0&PID_E749", "VID_0DB0&PID_56D4", "VID_0DB0&PID_C9EB" };

        /// <summary>
        /// Logging helper that can be called from anywhere; null or empty text is ignored and never
        /// touches the disk.
        /// </summary>
        internal static void Print(string In_LogContent)
        {
            if (!string.IsNullOrEmpty(In_LogContent))
            {
                // Every I/O failure is caught and discarded, so a failed log write never reaches
                // the caller.
                try
                {
                    // Creates the module folder under CommonApplicationData when it is absent.
                    if (!Directory.Exists(string.Format("{0}{1}", Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), @"\MSI\PELRAVEL Center\Coreliquid")))
                    {
                        Directory.CreateDirectory(string.Format("{0}{1}", Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), @"\MSI\PELRAVEL Center\Coreliquid"));
                    }
                    FileInfo f_info = new FileInfo(_Log_FilePath);
                    if (f_info.Exists)
                    {
                        // 5242880 is 5 × 1024 × 1024 bytes. A larger file is deleted outright
                        // rather than rotated, so its earlier history is lost.
                        if (f_info.Length > 5242880)
                        {
                            f_info.Delete();
                        }
                    }
                    // Append mode creates the file if it is missing, including right after the
                    // size-limit delete above.
                    using (var writer = new StreamWriter(_Log_FilePath, true, Encoding.UTF8))
                    {
                        // Each line is a millisecond timestamp, six spaces, then the message, e.g.
                        // "yyyy-MM-dd HH:mm:ss.fff      text".
                        writer.WriteLine(string.Format("{0}      {1}", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"), In_LogContent));
                        writer.Flush();
                    }
                }
                catch { }
            }
        }
    }
}
