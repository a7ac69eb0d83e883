/*
 * Holds the component's shared state as static fields: its names and ID, the 8-byte command
 * headers that PluginClass.Transfer_Command matches, version strings with their parsed arrays, the
 * merged resource dictionaries, the long-lived helper and UI objects, worker threads and settings.
 * PluginClass.MainEntry fills most of these in a fixed order, MainEntry.InitResources attaches the
 * dictionaries to _MainUI, and later commands read and replace them. No locking is used, so the UI
 * thread and worker threads read and write the same fields directly.
 */
using CS_CommonAPI;
using CS_CommonAPI.ExtensionMethod;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;

namespace UC_Dynamic
{
    /// <summary>
    /// Static initializers construct WPF controls (_MainUI, _UC_SettingAndHistory), so the first
    /// use of DataCenter has to happen on a thread allowed to create WPF elements.
    /// </summary>
    internal static class DataCenter
    {
        // 本項功能名稱
        internal static string ComponentName = "Utility";
        // 本項UWPComponent的ID 需於執行時指定
        internal static int ComponentID;
        // 本項功能編號; 由主程式下達給本元件
        internal static string[] FeatureName = new string[] { "Utility" };
        // 本項功能名稱欄位, 字串可自行修改
        internal static string[] DisplayName = new string[] { "Feature Sets" };
        // Callback的函式欄位
        internal static CommandHandler Transfer_ToUI = null;
        // 平台讀取資料設定
        internal static Struct_PlatformInfo PlatformInfo;

        internal static ResourceDictionary ResourceDictionary_Main = new ResourceDictionary();

        /// <summary>
        /// The four dictionaries stay null until MainEntry.InitResources creates them;
        /// ReLoadResources reuses the language and template objects instead of making new ones, and
        /// Release removes any that are non-null.
        /// </summary>
        internal static ResourceDictionary ResDict_MultiLang = null;
        internal static ResourceDictionary ResDict_Font = null;
        internal static ResourceDictionary ResDict_Template = null;
        internal static ResourceDictionary ResDict_Common = null;


        // 統一格式命令回應 - Byte[8] = { 5, 3, 1, 8, FunctionClassGroup, FunctionClass, CentralCMD, SubCMD2 }
        // Command 1 - 2 - 34 - 56
        internal static byte[] CMD_Change_UIStyle_Dark = new byte[] { 0x09, 0x09, 0x09, 0x09, 0xff, 0xff, 0xff, 0x05 };
        internal static byte[] CMD_Change_UIStyle_Light = new byte[] { 0x09, 0x09, 0x09, 0x09, 0xff, 0xff, 0xff, 0x06 };
        /// <summary>
        /// Carries a 4-byte LCID after the header; Transfer_Command reads it with BitConverter and
        /// reloads the language dictionary.
        /// </summary>
        internal static byte[] CMD_Change_UIStyle_Language = new byte[] { 0x09, 0x09, 0x09, 0x09, 0xff, 0xff, 0xff, 0x07 };

        internal static byte[] CMD_CheckTerminalServer = new byte[] { 0x05, 0x03, 0x01, 0x08, 0xff, 0xff, 0xff, 0xf8 };
        internal static byte[] CMD_LaunchTerminalServer = new byte[] { 0x05, 0x03, 0x01, 0x08, 0xff, 0xff, 0xff, 0xf9 };

        // SDK
        internal static byte[] CMD_MultiLang = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x00, 0x00, 0x00, 0x04 };

        // UI
        internal static byte[] CMD_ReloadComponent = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x07, 0x00, 0x00, 0x05 };
        /// <summary>
        /// Both version commands carry a UTF-8 version string from byte 8 to the end of the data.
        /// </summary>
        internal static byte[] CMD_SendUWP_Version = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x07, 0x00, 0x00, 0x06 };
        internal static byte[] CMD_SendSDK_Version = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x07, 0x00, 0x00, 0x07 };

        internal static byte[] CMD_FeatureSets_LockUI = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x07, 0x01, 0x00, 0x06 };
        internal static byte[] CMD_FeatureSets_Reload = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x07, 0x01, 0x00, 0x07 };
        /// <summary>
        /// Answered with the JSON of PackageData, encoded as UTF-8.
        /// </summary>
        internal static byte[] CMD_Utility_QueryPackage = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x07, 0x01, 0x00, 0x08 };
        internal static byte[] CMD_Utility_UnLoadUI = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x07, 0x01, 0x00, 0x09 };
        /// <summary>
        /// Answered with one byte: 0x99 when the platform has no package list, 0x01 when updates
        /// are on or default and some package still has InstallStatus Default, otherwise 0x02.
        /// </summary>
        internal static byte[] CMD_Utility_QueryAutoUpdate = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x07, 0x01, 0x00, 0x10 };
        /// <summary>
        /// CMD_SDK_Remind and CMD_SDK_AutoUpdate only switch HistorySettings.CenterSDK_AutoUpdate
        /// off and on, and reply with an empty array.
        /// </summary>
        internal static byte[] CMD_SDK_Remind = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x07, 0x01, 0x00, 0x11 };
        internal static byte[] CMD_SDK_AutoUpdate = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x07, 0x01, 0x00, 0x12 };

        // 元件顯示控制
        internal static byte[] CMD_SupportCategoryStatus = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x07, 0x02, 0x00, 0x01 };
        internal static byte[] CMD_ShowCategoryPage = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x07, 0x02, 0x00, 0x02 };
        /// <summary>
        /// Answered with the Component names of supported packages joined by commas.
        /// </summary>
        internal static byte[] CMD_GetSupportFeatures = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x07, 0x02, 0x00, 0x03 };


        internal static string UIVer = "0.0.0.0";
        internal static int[] UIVer_Arr = new int[4];
        internal static string SDKVer = "0.0.0.0";
        internal static int[] SDKVer_Arr = new int[4];

        /// <summary>
        /// Null until PluginClass.MainEntry creates them, so commands that use _Main or _MainEntry
        /// need MainEntry to have run first.
        /// </summary>
        internal static MainEntry _MainEntry = null;
        internal static EX_Main _Main = null;
        internal static EX_Support _Support = null;

        internal static MainUI _MainUI = new MainUI();

        internal static PackageDataV1 PackageData = null;
        internal static List<BS_PackageItem> _BS_Package = new List<BS_PackageItem>();

        internal static Popup Popup_Menu = null;
        internal static UC_SettingAndHistory _UC_SettingAndHistory = new UC_SettingAndHistory();

        /// <summary>
        /// A non-null Thread_MonitorStatus is what makes CMD_Utility_UnLoadUI start its shutdown
        /// sequence; that sequence aborts the thread and sets the field back to null.
        /// </summary>
        internal static Thread Thread_PackageData = null;
        internal static Thread Thread_MonitorStatus = null;
        internal static Thread Thread_PopMenu = null;

        internal static List<string> List_NewFeatrueName = new List<string>();
        internal static Dictionary<string, string> Dict_ProgressStatus = new Dictionary<string, string>();
        internal static string CryptoKey = 232345599.ToString("X");
        /// <summary>
        /// After an unload, the worker sends every string here, UTF-8 encoded, behind an 8-byte
        /// header.
        /// </summary>
        internal static List<string> List_ActionCMD = new List<string>();

        /// <summary>
        /// 0x0409 is 1033 in decimal, the same name as the fallback language file; InitResources
        /// overwrites it from PlatformInfo, and the language command overwrites it from its
        /// payload.
        /// </summary>
        internal static uint CenterDisplay_LCID = 0x0409;

        /// <summary>
        /// Grows by one entry for each SDK version command; after each addition the whole
        /// collection is serialized to JSON and written out.
        /// </summary>
        internal static ObservableCollection<HistoryData> ArrHistoryData = new ObservableCollection<HistoryData>();

        /// <summary>
        /// Replaced in PluginClass.MainEntry only when the SDK version gate passes; otherwise this
        /// default instance stays. QueryAutoUpdate reads FeatureSets_Update from it.
        /// </summary>
        internal static Struct_HistorySettings HistorySettings = new Struct_HistorySettings();

        /// <summary>
        /// When null, the unload command skips the loading mask and animation but still starts its
        /// worker.
        /// </summary>
        internal static Storyboard Storyboard_LoadingTransform = null;

        internal static bool NetworkConnected = false;
        internal static string MsgType = "";
        /// <summary>
        /// Compared with the incoming UI_Platform in Transfer_StructData; a difference triggers a
        /// resource reload.
        /// </summary>
        internal static int CurPlatform = -1;
        internal static int CurTabIndex = 4;

        internal static List<string> List_SupportFeatures = new List<string>();
        internal static Dictionary<string, string> Dict_Component2DisplayName = new Dictionary<string, string>();

        /// <summary>
        /// _Category is created in MainEntry and initialized on Thread_PackageData; the two
        /// controls below are built on the first CMD_ShowCategoryPage.
        /// </summary>
        internal static EX_Category _Category = null;
        internal static UC_Category _UC_Category = null;
        internal static UC_Recommended _UC_Recommended = null;
        internal static byte[] SupportCategoryStatus = new byte[1];
        internal static List<string> List_Category_RecommendedModules = null;
        internal static List<string> List_Category_InstallableModules = null;

        internal static bool bReturnCategoryPage = false;
    }
}
