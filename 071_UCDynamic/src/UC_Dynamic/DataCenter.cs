/*
 * Holds the support plug-in's shared static state, plus the class the host calls through
 * IPlugin_UI. Transfer_StructData stores the platform info and swaps in the theme dictionary;
 * Print needs that info for its log folder. MapToContent builds C_Common and C_Live_Update once,
 * waits for store data, and places the Live Update or System Info control into the host grid.
 * Transfer_Command receives 8-byte command headers that switch the display language or open the
 * live update views. Release removes this component's merged dictionaries. Every class reads and
 * writes DataCenter's static fields, so each control and helper is created once and reused across
 * calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CS_CommonAPI;
using UC_Support;

namespace UC_Dynamic
{
    /// <summary>
    /// Static store shared by PluginClass, the controls and the helper classes; nothing here is
    /// per-instance, so every reader sees the latest assignment.
    /// </summary>
    static class DataCenter
    {
        #region Define
        /// <summary>
        /// Set by the host through PluginClass.ComponentID.
        /// </summary>
        internal static int ComponentID;
        /// <summary>
        /// Replaced wholesale by Transfer_StructData; the language command later overwrites only
        /// its DisplayLCID.
        /// </summary>
        internal static Struct_PlatformInfo PlatformInfo;
        /// <summary>
        /// Win32 system-command message id and two of its command codes, stored with their standard
        /// values.
        /// </summary>
        internal const int WM_SYSCOMMAND = 0x0112;
        internal const int SC_KEYMENU = 0xF100;
        internal const int SC_CLOSE = 0xF060;
        #endregion

        /// <summary>
        /// Appends one timestamped line to a per-day log file under the ProgramData path,
        /// rebuilding the folder and file paths on every call.
        /// </summary>
        internal static void Print(string In_LogContent)
        {
            // Without a ProgramData path nothing is logged and no folder is created, so calls made
            // before Transfer_StructData stores PlatformInfo are silent.
            if (!string.IsNullOrEmpty(PlatformInfo.Path_ProgramData))
            {
                // The paths are recomputed on each call, so a write after midnight goes to the
                // next day's file without restarting.
                Log_Path = string.Format("{0}{1}", PlatformInfo.Path_ProgramData, @"PELRAVEL Center\Support\");
                Log_FilePath = string.Format("{0}Support_{1}.txt", Log_Path, System.DateTime.Now.ToString("yyyy_MM_dd"));
                if (!System.IO.Directory.Exists(Log_Path))
                {
                    System.IO.Directory.CreateDirectory(Log_Path);
                }
                if (!string.IsNullOrEmpty(In_LogContent))
                {
                    // Errors while checking, deleting or writing the file are swallowed, so a
                    // failed log line does not abort the caller.
                    try
                    {
                        System.IO.FileInfo FInfo = new System.IO.FileInfo(Log_FilePath);
                        // 5 * 1024 * 1024 is 5,242,880 bytes; once the day's file passes that size
                        // it is deleted and this line starts a fresh file. As a result the log
                        // never grows much beyond that limit.
                        if (FInfo.Exists && 5 * 1024 * 1024 < FInfo.Length)
                        {
                            FInfo.Delete();
                        }
                        // Opened in append mode with UTF-8 and closed by the using block after
                        // each line, so the file is not held open between calls.
                        using (System.IO.StreamWriter sw = new System.IO.StreamWriter(Log_FilePath, true, System.Text.Encoding.UTF8))
                        {
                            sw.WriteLine(string.Format("{0}      {1}", System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"), In_LogContent));
                            sw.Flush();
                        }
                    }
                    catch
                    {
                    }
                }
            }
        }

        #region  Component
        internal static string ComponentName = "UC_Support";
        /// <summary>
        /// English feature names; unlike DisplayName these are never replaced. MapToContent's
        /// switch matches the same English strings.
        /// </summary>
        internal static string[] FeatureName = new string[] { "Live Update", "System Info"};
        /// <summary>
        /// Replaced by PluginClass.DisplayName() with the pair for the current DisplayLCID.
        /// </summary>
        internal static string[] DisplayName = new string[] { "Live Update", "System Info"};
        /// <summary>
        /// Feedback handler the host supplies through PluginClass.Transfer_ToUI.
        /// </summary>
        internal static CommandHandler Transfer_ToUI = null;
        /// <summary>
        /// Single shared instances, created on first need by MapToContent or Transfer_Command and
        /// reused afterwards.
        /// </summary>
        internal static C_Live_Update _Live_Update = null;
        internal static UC_Live_Update _UC_Live_Update = null;
        internal static UC_Advanced_Live_Update _UC_Advanced_Live_Update = null;
        internal static UC_System_Info _UC_System_Info = null;
        internal static UC_Install_Reminder _UC_Install_Reminder = null;

        internal static UC_UpdateContent _UC_UpdateContent = null;

        internal static C_Common _Common = null;

        internal static int ScanPage = 0;
        internal static int IsParsing = 0;
        internal static int AMDVbFlash_MessagePage = 0;
        internal static int NVIDIA_MessagePage = 0;
        internal static bool NVIDIA_Message_Done = false;
        internal static bool LED_FW_MessagePage = false;
        internal static bool IsScanned = false;
        /// <summary>
        /// While true, Transfer_Command's live update commands only log and change no UI.
        /// </summary>
        internal static bool IsUpdating = false;
        internal static List<Define_Package> List_Define_LU = null;
        internal static List<Define_Package> List_Define_SysInfo = null;
        /// <summary>
        /// Null until store data has been parsed; MapToContent polls it for becoming non-null.
        /// </summary>
        internal static List<Define_Store> List_StoreData = null;
        internal static List<int> List_Suggested_Item = null;
        internal static string StrJSON_SysInfo = System.String.Empty;
        /// <summary>
        /// Both log paths are rebuilt by every Print call.
        /// </summary>
        internal static string Log_Path = System.String.Empty;
        internal static string Log_FilePath = System.String.Empty;

        #region Command
        //LU_UI
        internal static byte[] CMD_LU_UI_UpdateMode = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x07, 0x00, 0x00, 0x01 };
        internal static byte[] CMD_LU_UI_Scan_SHOW = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x07, 0x00, 0x00, 0x02 };
        internal static byte[] CMD_LU_UI_Scan_HIDE = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x07, 0x00, 0x00, 0x03 };
        /// <summary>
        /// Transfer_Command compares an incoming array's first 8 bytes against these headers, and
        /// all eight must match to select a branch.
        /// </summary>
        internal static byte[] CMD_SendUWP_Version = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x07, 0x00, 0x00, 0x06 };

        internal static byte[] CMD_LockUI_SHOW = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x07, 0x01, 0x00, 0x03 };
        internal static byte[] CMD_LockUI_HIDE = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x07, 0x01, 0x00, 0x04 };
        internal static byte[] CMD_Call_Liveupdate_Advanced = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x07, 0x01, 0x00, 0x08 };
        /// <summary>
        /// Both Call_Liveupdate headers trigger the same install-data check in Transfer_Command;
        /// they differ only in which view opens when no install data exists.
        /// </summary>
        internal static byte[] CMD_Call_Liveupdate = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x07, 0x01, 0x00, 0x10 };

        //Common
        internal static byte[] CMD_Common_ParseData = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x01, 0x00, 0x03, 0x01 };
        internal static byte[] CMD_Common_ParseBaseData = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x01, 0x00, 0x03, 0x02 };
        internal static byte[] CMD_Common_RunAMDVbFlashSetup = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x01, 0x00, 0x03, 0x03 };
        internal static byte[] CMD_Common_RunAMDVbFlashStatus = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x01, 0x00, 0x03, 0x04 };
        internal static byte[] CMD_Common_CheckAMDVbFlash = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x01, 0x00, 0x03, 0x05 };

        //C_Live_Update
        internal static byte[] CMD_LU_Data_Get = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x01, 0x00, 0x01, 0x01 };
        internal static byte[] CMD_LU_InstallData_Delete = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x01, 0x00, 0x01, 0x02 };
        internal static byte[] CMD_LU_InstallData = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x01, 0x00, 0x02, 0x01 };
        internal static byte[] CMD_LU_RunInstall = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x01, 0x00, 0x02, 0x02 };
        internal static byte[] CMD_LU_UpdateStatus = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x01, 0x00, 0x02, 0x03 };
        internal static byte[] CMD_LU_UnInstallData = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x01, 0x00, 0x02, 0x04 };
        internal static byte[] CMD_LU_RunUnInstall = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x01, 0x00, 0x02, 0x05 };

        //Sys_Info
        internal static byte[] CMD_SystemInfo_Data_Get = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x01, 0x01, 0x01, 0x01 };
        internal static byte[] CMD_SystemInfo_OutToFile = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x01, 0x01, 0x01, 0x02 };

        //C_Store_Data
        internal static byte[] CMD_Store_Data_Get = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x01, 0x02, 0x01, 0x01 };
        internal static byte[] CMD_Store_OpenUrl = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x01, 0x02, 0x02, 0x00 };

        //Change UIStyle
        internal static byte[] CMD_Change_UIStyle_Dark = new byte[] { 0x09, 0x09, 0x09, 0x09, 0xFF, 0xFF, 0xFF, 0x05 };
        internal static byte[] CMD_Change_UIStyle_Light = new byte[] { 0x09, 0x09, 0x09, 0x09, 0xFF, 0xFF, 0xFF, 0x06 };
        /// <summary>
        /// Followed in the incoming array by a 4-byte LCID payload, which Transfer_Command reads
        /// right after these 8 bytes.
        /// </summary>
        internal static byte[] CMD_Change_UIStyle_Language = new byte[] { 0x09, 0x09, 0x09, 0x09, 0xFF, 0xFF, 0xFF, 0x07 };
        #endregion
        #endregion

        /// <summary>
        /// C_Common.ParseData scan pages: 1 Live Update, 2 the advanced list, 3 System Info (its
        /// component scan).
        /// </summary>
        internal enum Status
        {
            GetComponent = 3
        }
    }

    /// <summary>
    /// Entry class the host uses; every method reads or writes DataCenter's static fields rather
    /// than instance state.
    /// </summary>
    public class PluginClass : IPlugin_UI
    {
        #region Implementation of IPlugin_UI
        public void ComponentID(int ID)
        {
            DataCenter.ComponentID = ID;
        }

        public string ComponentName()
        {
            return DataCenter.ComponentName;
        }

        public string[] FeatureName()
        {
            return DataCenter.FeatureName;
        }

        /// <summary>
        /// Picks the translated names for PlatformInfo.DisplayLCID, stores them in
        /// DataCenter.DisplayName and returns that array.
        /// </summary>
        public string[] DisplayName()
        {
            try
            {
                // Any LCID without its own case falls to the default English pair.
                switch (DataCenter.PlatformInfo.DisplayLCID)
                {
                    case 1033:
                        DataCenter.DisplayName = new string[] { "Live Update", "System Info" };
                        break;
                    case 1028:
                        DataCenter.DisplayName = new string[] { "線上更新", "系統訊息"};
                        break;
                    case 2052:
                        DataCenter.DisplayName = new string[] { "在线更新", "系统信息"};
                        break;
                    case 1041:
                        DataCenter.DisplayName = new string[] { "Live Update", "システム情報"};
                        break;
                    case 1031:
                        DataCenter.DisplayName = new string[] { "Live-Update", "Systeminfo"};
                        break;
                    case 1036:
                        DataCenter.DisplayName = new string[] { "Live Update", "Infos système"};
                        break;
                    case 1055:
                        DataCenter.DisplayName = new string[] { "Live Update", "Sistem bilgisi"};
                        break;
                    case 1040:
                        DataCenter.DisplayName = new string[] { "Live Update", "Informazioni di sistema"};
                        break;
                    case 1045:
                        DataCenter.DisplayName = new string[] { "Funkcja Live Update", "Informacje o systemie"};
                        break;
                    case 3082:
                        DataCenter.DisplayName = new string[] { "Live Update", "Información del sistema"};
                        break;
                    case 1042:
                        DataCenter.DisplayName = new string[] { "실시간 업데이트", "시스템 정보"};
                        break;
                    case 1049:
                        DataCenter.DisplayName = new string[] { "Live Update", "сведения о системе"};
                        break;
                    case 2070:
                        DataCenter.DisplayName = new string[] { "Live Update", "Informações do sistema"};
                    break;
                default:
                        DataCenter.DisplayName = new string[] { "Live Update", "System Info"};
                        break;
                }
            }
            catch (Exception)
            {
            }
            // If the switch threw, the previously stored array is returned unchanged.
            return DataCenter.DisplayName;
        }

        public int MainEntry()
        {
            return 1;
        }

        /// <summary>
        /// Lazily creates the shared helpers, makes sure store data exists, then attaches the
        /// requested control to Grid_Content.
        /// </summary>
        public void MapToContent(string DisplayName, System.Windows.Controls.Grid Grid_Content)
        {
            // C_Common is built and its resources loaded only once, and before ParseStoreData runs
            // on it below.
            if (DataCenter._Common == null)
            {
                DataCenter._Common = new C_Common();
                DataCenter._Common.LoadResource();
            }

            if (DataCenter._Live_Update == null)
            {
                DataCenter._Live_Update = new C_Live_Update();
            }

            // Store data is parsed only while the list is still null, so later calls skip the wait
            // entirely.
            if (DataCenter.List_StoreData == null)
            {
                DataCenter.Print("Parse Store Data : Start.");
                DataCenter._Common.ParseStoreData();

                DataCenter.Print("Parse Store Data : Done.");

                // The task polls every 10 ms until the list is non-null or the counter exceeds
                // 300, giving a limit of about 3 seconds. Wait() blocks the calling thread for
                // that whole time. For example, if the list appears after about 30 ms, the logged
                // count is near 3; a count of 301 means the limit was reached.
                int TimeCount_StoreData = 0;
                System.Threading.Tasks.Task.Run(() =>
                {
                    while (true)
                    {
                        if (DataCenter.List_StoreData != null || TimeCount_StoreData > 300)
                            break;

                        // The condition is always false, so this simply waits the full 10 ms
                        // timeout.
                        System.Threading.SpinWait.SpinUntil(() => false, 10);
                        TimeCount_StoreData++;
                    }
                }).Wait();

                DataCenter.Print("Parse Store Data : Done [" + TimeCount_StoreData.ToString() + "].");
            }

            // Only the two English names are handled; any other value returns without adding
            // anything.
            switch (DisplayName)
            {
                case "Live Update":
                    // The Live Update page creates all four controls, including System Info, so
                    // both views exist afterwards.
                    if (DataCenter._UC_Live_Update == null)
                    {
                        DataCenter._UC_Live_Update = new UC_Live_Update();
                    }

                    if (DataCenter._UC_Advanced_Live_Update == null)
                    {
                        DataCenter._UC_Advanced_Live_Update = new UC_Advanced_Live_Update();
                    }

                    if (DataCenter._UC_Install_Reminder == null)
                    {
                        DataCenter._UC_Install_Reminder = new UC_Install_Reminder();
                    }
                    if (DataCenter._UC_System_Info == null)
                    {
                        DataCenter._UC_System_Info = new UC_System_Info();
                    }
                    // Add Child
                    System.Windows.Controls.Panel aOldParent = DataCenter._UC_Live_Update.Parent as System.Windows.Controls.Panel;
                    // A WPF element can have only one parent, so the control is first detached
                    // from any other panel; otherwise Add would throw.
                    if (aOldParent != null && aOldParent != Grid_Content)
                        aOldParent.Children.Remove(DataCenter._UC_Live_Update);

                    // The Contains check keeps repeated calls with the same grid from adding the
                    // control twice.
                    if (!Grid_Content.Children.Contains(DataCenter._UC_Live_Update))
                        Grid_Content.Children.Add(DataCenter._UC_Live_Update);
                    break;
                case "System Info":
                    // This branch also creates the Live Update control and reminder, but not the
                    // advanced control.
                    if (DataCenter._UC_Live_Update == null)
                    {
                        DataCenter._UC_Live_Update = new UC_Live_Update();
                    }
                    if (DataCenter._UC_Install_Reminder == null)
                    {
                        DataCenter._UC_Install_Reminder = new UC_Install_Reminder();
                    }
                    if (DataCenter._UC_System_Info == null)
                    {
                        DataCenter._UC_System_Info = new UC_System_Info();
                    }
                    // Add Child
                    System.Windows.Controls.Panel aOldParentInfo = DataCenter._UC_System_Info.Parent as System.Windows.Controls.Panel;
                    if (aOldParentInfo != null && aOldParentInfo != Grid_Content)
                        aOldParentInfo.Children.Remove(DataCenter._UC_System_Info);

                    if (!Grid_Content.Children.Contains(DataCenter._UC_System_Info))
                        Grid_Content.Children.Add(DataCenter._UC_System_Info);
                    break;
                default:
                    return;
            }
        }

        /// <summary>
        /// Removes every merged dictionary loaded from this component, leaving other components'
        /// dictionaries in place.
        /// </summary>
        public void Release()
        {
            System.Collections.Generic.List<System.Windows.ResourceDictionary> ListRemove = new System.Collections.Generic.List<System.Windows.ResourceDictionary>();
            // Matches are collected first and removed afterwards, because removing inside the
            // foreach would invalidate its enumerator.
            foreach (System.Windows.ResourceDictionary DicItem in System.Windows.Application.Current.Resources.MergedDictionaries)
            {
                // A dictionary matches when its source URI contains this component's pack prefix.
                if (DicItem.Source != null && System.Convert.ToString(DicItem.Source).Contains(string.Format("{0};Component/", "pack://application:,,,/" + DataCenter.ComponentName)))
                {
                    ListRemove.Add(DicItem);
                }
            }

            for (int i = 0; i < ListRemove.Count; i++)
            {
                System.Windows.Application.Current.Resources.MergedDictionaries.Remove(ListRemove[i]);
            }
        }

        /// <summary>
        /// Stores the platform info and swaps this component's theme dictionary for the style
        /// chosen by UI_Platform.
        /// </summary>
        public void Transfer_StructData(Struct_PlatformInfo PlatformInfo)
        {
            DataCenter.PlatformInfo = PlatformInfo;
            System.Windows.ResourceDictionary In_ResourceDic = new System.Windows.ResourceDictionary();

            try
            {
                // UI_Platform 1 to 4 select Dark, Light, EVA_Dark and EVA_Light; any other value
                // leaves the resources as they are.
                if (DataCenter.PlatformInfo.UI_Platform == 1)
                {
                    int CompIndex = -1;
                    // Replacing the dictionary at its existing index keeps the merge order, so
                    // dictionaries merged later still take precedence. If no dictionary from this
                    // component's Resources folder is merged, First throws and control passes to
                    // the catch block.
                    CompIndex = System.Windows.Application.Current.Resources.MergedDictionaries.IndexOf(System.Windows.Application.Current.Resources.MergedDictionaries.First(X => X.Source != null && System.Convert.ToString(X.Source).Contains("pack://application:,,,/" + DataCenter.ComponentName + ";Component/Resources/")));

                    if (CompIndex != -1)
                    {
                        DataCenter.Print("Load UI Style Dark.");
                        In_ResourceDic.Source = new System.Uri(string.Format("{0}{1}", "pack://application:,,,/" + DataCenter.ComponentName + ";Component/Resources/Dark.xaml", ""), System.UriKind.RelativeOrAbsolute);
                        System.Windows.Application.Current.Resources.MergedDictionaries[CompIndex] = In_ResourceDic;
                    }
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 2)
                {
                    int CompIndex = -1;
                    CompIndex = System.Windows.Application.Current.Resources.MergedDictionaries.IndexOf(System.Windows.Application.Current.Resources.MergedDictionaries.First(X => X.Source != null && System.Convert.ToString(X.Source).Contains("pack://application:,,,/" + DataCenter.ComponentName + ";Component/Resources/")));

                    if (CompIndex != -1)
                    {
                        DataCenter.Print("Load UI Style Light.");
                        In_ResourceDic.Source = new System.Uri(string.Format("{0}{1}", "pack://application:,,,/" + DataCenter.ComponentName + ";Component/Resources/Light.xaml", ""), System.UriKind.RelativeOrAbsolute);
                        System.Windows.Application.Current.Resources.MergedDictionaries[CompIndex] = In_ResourceDic;
                    }
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 3)
                {
                    int CompIndex = -1;
                    CompIndex = System.Windows.Application.Current.Resources.MergedDictionaries.IndexOf(System.Windows.Application.Current.Resources.MergedDictionaries.First(X => X.Source != null && System.Convert.ToString(X.Source).Contains("pack://application:,,,/" + DataCenter.ComponentName + ";Component/Resources/")));

                    if (CompIndex != -1)
                    {
                        DataCenter.Print("Load UI Style EVA Dark.");
                        In_ResourceDic.Source = new System.Uri(string.Format("{0}{1}", "pack://application:,,,/" + DataCenter.ComponentName + ";Component/Resources/EVA_Dark.xaml", ""), System.UriKind.RelativeOrAbsolute);
                        System.Windows.Application.Current.Resources.MergedDictionaries[CompIndex] = In_ResourceDic;
                    }
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 4)
                {
                    int CompIndex = -1;
                    CompIndex = System.Windows.Application.Current.Resources.MergedDictionaries.IndexOf(System.Windows.Application.Current.Resources.MergedDictionaries.First(X => X.Source != null && System.Convert.ToString(X.Source).Contains("pack://application:,,,/" + DataCenter.ComponentName + ";Component/Resources/")));

                    if (CompIndex != -1)
                    {
                        DataCenter.Print("Load UI Style EVA Light.");
                        In_ResourceDic.Source = new System.Uri(string.Format("{0}{1}", "pack://application:,,,/" + DataCenter.ComponentName + ";Component/Resources/EVA_Light.xaml", ""), System.UriKind.RelativeOrAbsolute);
                        System.Windows.Application.Current.Resources.MergedDictionaries[CompIndex] = In_ResourceDic;
                    }
                }
            }
            catch (Exception)
            {
                // On that failure the chosen theme is appended at the end of MergedDictionaries
                // instead of replacing one in place.
                if (DataCenter.PlatformInfo.UI_Platform == 1)
                {
                    In_ResourceDic.Source = new System.Uri(string.Format("{0}{1}", "pack://application:,,,/" + DataCenter.ComponentName + ";Component/Resources/Dark.xaml", ""), System.UriKind.RelativeOrAbsolute);
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 2)
                {
                    In_ResourceDic.Source = new System.Uri(string.Format("{0}{1}", "pack://application:,,,/" + DataCenter.ComponentName + ";Component/Resources/Light.xaml", ""), System.UriKind.RelativeOrAbsolute);
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 3)
                {
                    In_ResourceDic.Source = new System.Uri(string.Format("{0}{1}", "pack://application:,,,/" + DataCenter.ComponentName + ";Component/Resources/EVA_Dark.xaml", ""), System.UriKind.RelativeOrAbsolute);
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 4)
                {
                    In_ResourceDic.Source = new System.Uri(string.Format("{0}{1}", "pack://application:,,,/" + DataCenter.ComponentName + ";Component/Resources/EVA_Light.xaml", ""), System.UriKind.RelativeOrAbsolute);
                }

                System.Windows.Application.Current.Resources.MergedDictionaries.Add(In_ResourceDic);
            }
        }

        /// <summary>
        /// Routes an incoming command by its first 8 bytes; the method always returns an empty
        /// array, whatever the input.
        /// </summary>
        public byte[] Transfer_Command(byte[] SourceData)
        {
            // A null command is ignored.
            if (SourceData != null)
            {
                //Change UIStyle : Language
                if (C_API.CompareBytes(SourceData, DataCenter.CMD_Change_UIStyle_Language, 0, 8) == 0)
                {
                    // The language command needs at least 12 bytes in total; the bytes after the
                    // header are read as a UInt32 in machine byte order. For example, payload 0x09
                    // 0x04 0x00 0x00 on a little-endian machine gives 1033.
                    byte[] Change_Language = new byte[SourceData.Length - 8];
                    Array.Copy(SourceData, 8, Change_Language, 0, Change_Language.Length);
                    DataCenter.PlatformInfo.DisplayLCID = BitConverter.ToUInt32(Change_Language, 0);
                    // Refreshes DataCenter.DisplayName for the new LCID before the language
                    // dictionary is swapped.
                    DisplayName();
                    DataCenter.Print("Change UI Display Language (" + DataCenter.PlatformInfo.DisplayLCID + ").");

                    try
                    {
                        int CompIndex = -1;
                        // Finds this component's MultiLang dictionary; when none is merged, First
                        // throws and only the log line below records it.
                        CompIndex = System.Windows.Application.Current.Resources.MergedDictionaries.IndexOf(System.Windows.Application.Current.Resources.MergedDictionaries.First(X => X.Source != null && System.Convert.ToString(X.Source).Contains(string.Format("{0}{1}", "pack://application:,,,/" + DataCenter.ComponentName, ";Component/MultiLang/"))));

                        if (CompIndex != -1)
                        {
                            System.Windows.ResourceDictionary temp = new System.Windows.ResourceDictionary();
                            // The language file is named by the LCID number, so 1033 loads
                            // MultiLang/1033.xaml into the same slot.
                            temp.Source = new Uri(string.Format("{0}{1}{2}.xaml", "pack://application:,,,/" + DataCenter.ComponentName, ";Component/MultiLang/", DataCenter.PlatformInfo.DisplayLCID.ToString()), UriKind.RelativeOrAbsolute);
                            System.Windows.Application.Current.Resources.MergedDictionaries[CompIndex] = temp;
                        }
                    }
                    catch (Exception ex)
                    {
                        DataCenter.Print("Change UI Display Language error: " + ex.Message);
                    }

                }
                else if (C_API.CompareBytes(SourceData, DataCenter.CMD_SendUWP_Version, 0, 8) == 0)
                {
                    //Nothing
                }
                else if (C_API.CompareBytes(SourceData, DataCenter.CMD_Call_Liveupdate_Advanced, 0, 8) == 0)
                {
                    DataCenter.Print("Receive command call liveupdate_advanced.");

                    // While an install runs, the request is only logged.
                    if (DataCenter.IsUpdating)
                    {
                        DataCenter.Print("liveupdate_advanced : Installing updates.");
                    }
                    else
                    {
                        // InstallData.dat is looked up under the drive root of Path_Root; for
                        // example, a Path_Root of D:\Apps\Tool yields a search under D:\ plus the
                        // fixed Support subfolder.
                        string InstallData_FilePath = string.Concat(System.IO.Path.GetPathRoot(DataCenter.PlatformInfo.Path_Root) + @"PELRAVEL\PELRAVEL Center\Support\", "InstallData.dat");
                        if (System.IO.File.Exists(InstallData_FilePath))
                        {
                            DataCenter.Print("liveupdate_advanced : Install data exists.");
                            try
                            {
                                // BeginInvoke queues these changes on the control's dispatcher, so
                                // they may run after the lines below. The disabled buttons keep
                                // the user from starting another scan or install.
                                DataCenter._UC_Live_Update.Dispatcher.BeginInvoke(new Action(() =>
                                {                                
                                    DataCenter._UC_Live_Update.rb_LiveUpdate.IsEnabled = false;
                                    DataCenter._UC_Live_Update.rb_MicrosoftApp.IsEnabled = false;
                                    DataCenter._UC_Live_Update.Btn_Advanced.IsEnabled = false;
                                    DataCenter._UC_Live_Update.Btn_Scan.IsEnabled = false;
                                    DataCenter._UC_Live_Update.Btn_Install.IsEnabled = false;
                                    DataCenter._UC_Live_Update.Line_base.Visibility = System.Windows.Visibility.Hidden;
                                    DataCenter._UC_Live_Update.Canvas_Mask.Visibility = System.Windows.Visibility.Hidden;
                                    DataCenter._UC_Live_Update.Grid_NoData.Visibility = System.Windows.Visibility.Hidden;
                                }));

                                // The wait popup is created and added only when none exists yet,
                                // so repeated commands never try to add the same element to the
                                // grid again.
                                if (DataCenter._UC_UpdateContent == null)
                                {
                                    DataCenter._UC_UpdateContent = new UC_UpdateContent();

                                    // UI Wait install
                                    DataCenter._UC_UpdateContent.Dispatcher.BeginInvoke(new Action(() =>
                                    {
                                        // The text moves to row 2, and SetTemplate(true, true)
                                        // shows both the animation and the progress bar before the
                                        // wait text is written.
                                        System.Windows.Controls.Grid.SetRow(DataCenter._UC_UpdateContent.Txt_ShowStr, 2);
                                        DataCenter._UC_UpdateContent.SetTemplate(true, true);
                                        DataCenter._UC_UpdateContent.Update("4", "4", System.Windows.Application.Current.TryFindResource("T_Support_Wait_1003") as string);
                                    }));

                                    DataCenter._UC_Live_Update.Dispatcher.BeginInvoke(new Action(() => {
                                        DataCenter._UC_Live_Update.grid_pop_window.Children.Add(DataCenter._UC_UpdateContent);
                                        DataCenter._UC_Live_Update.grid_pop_window.Visibility = System.Windows.Visibility.Visible;
                                    }));


                                    DataCenter.Print("liveupdate_advanced : UI Refresh.");
                                    // Called right after the UI changes are queued, not after they
                                    // have run.
                                    DataCenter._Live_Update.UI_Refresh();
                                }
                            }
                            catch (Exception ex)
                            {
                                DataCenter.Print("liveupdate_advanced : Exception - " + ex.Message);
                            }
                        }
                        else
                        {
                            // With no install data, the advanced list opens instead of the waiting
                            // popup.
                            if (DataCenter._UC_Live_Update != null)
                            {
                                DataCenter.Print("liveupdate_advanced : Show UI.");
                                DataCenter._UC_Live_Update.Show_Advanced_Live_Update();
                            }
                        }
                    }
                }
                else if (C_API.CompareBytes(SourceData, DataCenter.CMD_Call_Liveupdate, 0, 8) == 0)
                {
                    // Same flow as the advanced command above; the only difference is that
                    // GenerateUI runs when no install data exists.
                    DataCenter.Print("Receive command call liveupdate.");

                    if (DataCenter.IsUpdating)
                    {
                        DataCenter.Print("liveupdate : Installing updates.");
                    }
                    else
                    {
                        DataCenter.Print("IsUpdating = false");
                        string InstallData_FilePath = string.Concat(System.IO.Path.GetPathRoot(DataCenter.PlatformInfo.Path_Root) + @"PELRAVEL\PELRAVEL Center\Support\", "InstallData.dat");
                        if (System.IO.File.Exists(InstallData_FilePath))
                        {
                            DataCenter.Print("liveupdate : Install data exists.");
                            try
                            {
                                DataCenter._UC_Live_Update.Dispatcher.BeginInvoke(new Action(() =>
                                {
                                    DataCenter._UC_Live_Update.rb_LiveUpdate.IsEnabled = false;
                                    DataCenter._UC_Live_Update.rb_MicrosoftApp.IsEnabled = false;
                                    DataCenter._UC_Live_Update.Btn_Advanced.IsEnabled = false;
                                    DataCenter._UC_Live_Update.Btn_Scan.IsEnabled = false;
                                    DataCenter._UC_Live_Update.Btn_Install.IsEnabled = false;
                                    DataCenter._UC_Live_Update.Line_base.Visibility = System.Windows.Visibility.Hidden;
                                    DataCenter._UC_Live_Update.Canvas_Mask.Visibility = System.Windows.Visibility.Hidden;
                                    DataCenter._UC_Live_Update.Grid_NoData.Visibility = System.Windows.Visibility.Hidden;
                                }));

                                if (DataCenter._UC_UpdateContent == null)
                                {
                                    DataCenter._UC_UpdateContent = new UC_UpdateContent();

                                    // UI Wait install
                                    DataCenter._UC_UpdateContent.Dispatcher.BeginInvoke(new Action(() =>
                                    {
                                        System.Windows.Controls.Grid.SetRow(DataCenter._UC_UpdateContent.Txt_ShowStr, 2);
                                        DataCenter._UC_UpdateContent.SetTemplate(true, true);
                                        DataCenter._UC_UpdateContent.Update("4", "4", System.Windows.Application.Current.TryFindResource("T_Support_Wait_1003") as string);
                                    }));

                                    DataCenter._UC_Live_Update.Dispatcher.BeginInvoke(new Action(() => {
                                        DataCenter._UC_Live_Update.grid_pop_window.Children.Add(DataCenter._UC_UpdateContent);
                                        DataCenter._UC_Live_Update.grid_pop_window.Visibility = System.Windows.Visibility.Visible;
                                    }));

                                    DataCenter.Print("liveupdate : UI Refresh.");
                                    DataCenter._Live_Update.UI_Refresh();
                                }
                            }
                            catch (Exception ex)
                            {
                                DataCenter.Print("liveupdate : Exception - " + ex.Message);
                            }
                        }
                        else
                        {
                            if (DataCenter._UC_Live_Update != null)
                            {
                                DataCenter.Print("liveupdate : Show UI.");
                                DataCenter._UC_Live_Update.GenerateUI();
                            }
                        }
                    }
                }
            }

            // The same empty result is returned for recognised, unrecognised and null commands.
            return new byte[] { };
        }

        /// <summary>
        /// Stores the host's feedback handler in DataCenter.
        /// </summary>
        public void Transfer_ToUI(CommandHandler FeedBackHandler)
        {
            DataCenter.Transfer_ToUI = FeedBackHandler;
        }

        public  string Transfer_MultiLang(string ResourceName)
        {
            string Value = string.Empty;

            DataCenter.Print("Transfer MultiLang : " + Value);
            return Value;
        }
        #endregion
    }
}
