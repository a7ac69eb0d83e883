/*
 * Keeps the Utility component's shared state in static fields. This includes the identity strings
 * handed to the host, the resource dictionaries merged into the main UI, and the 8-byte command
 * headers that PluginClass.Transfer_Command matches. It also holds the UI and SDK versions, the
 * core objects built in PluginClass.MainEntry, and the package, category and history data those
 * objects fill in. The fields are written by the host's calls, by the parsing task that MainEntry
 * starts, and by dispatcher callbacks on the UI thread. What a field holds therefore depends on
 * the order in which PluginClass's methods have run.
 */
using CS_CommonAPI;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO.Ports;
using System.Net.NetworkInformation;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Security.Policy;
using System.Security.Principal;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using Timer = System.Threading.Timer;

namespace UC_Utility
{
    /// <summary>
    /// Every class in the component reads and writes the same single copy of these fields. Most
    /// object fields stay null until PluginClass.MainEntry has created them.
    /// </summary>
    static class DataCenter
    {
        /// <summary>
        /// Component definition
        /// </summary>
        internal static string ComponentName = "Utility";
        /// <summary>
        /// The host sets this through PluginClass.ComponentID; until then it stays 0.
        /// </summary>
        internal static int ComponentID = 0;
        /// <summary>
        /// Only PluginClass.Transfer_StructData assigns this. MainEntry reads it for the log
        /// folder, the display LCID and the settings path, and MainEntry.Resources_Theme switches
        /// on its UI_Platform.
        /// </summary>
        internal static Struct_PlatformInfo PlatformInfo;
        /// <summary>
        /// PluginClass.FeatureName returns this array reference unchanged.
        /// </summary>
        internal static string[] FeatureName = new string[] 
        { 
            "Utility" 
        };
        /// <summary>
        /// PluginClass returns this same array instance and overwrites its elements in place with
        /// localized text, so the host sees translated names without fetching the array again. The
        /// original keys survive only in PluginClass's cloned copy.
        /// </summary>
        internal static string[] DisplayName = new string[] 
        { 
            "Feature Sets" 
        };

        /// <summary>
        /// Transfer_Command reads both tasks. When Task_MonitorStatus is null, an unload finishes
        /// at once with status 2. A Task_UnLoadUI that has not completed blocks a second unload
        /// from starting.
        /// </summary>
        internal static Task Task_MonitorStatus, Task_UnLoadUI;

        /// <summary>
        /// Transfer cmd to main process.
        /// </summary>
        internal static CommandHandler Transfer_ToUI = null;

        /// <summary>
        /// mainwindow resource dictionary
        /// </summary>
        internal static ResourceDictionary ResourceDictionary_Main = new ResourceDictionary();
        /// <summary>
        /// MainEntry.InitResources creates this and the next three dictionaries and merges them
        /// into MainUI. PluginClass.Release removes them again, and the null checks there cover the
        /// case where InitResources never ran.
        /// </summary>
        internal static ResourceDictionary ResDict_MultiLang = null;
        internal static ResourceDictionary ResDict_Font = null;
        internal static ResourceDictionary ResDict_Template = null;
        internal static ResourceDictionary ResDict_Common = null;


        /// <summary>
        /// Command area
        /// </summary>
        internal static byte[] CMD_Change_UIStyle_Language = new byte[8]
           {
               0x09,0x09,0x09,0x09,
               0xFF,0xFF,0xFF,0x07
           };

        /// <summary>
        /// Each CMD_ array is an 8-byte header. Transfer_Command compares an incoming command's
        /// first 8 bytes against a header and reads any payload from byte 8 onward, as UTF-8 text
        /// or as a 4-byte LCID depending on the command.
        /// </summary>
        internal static byte[] CMD_CheckTerminalServer = new byte[8]
           {
               0x05,0x03,0x01,0x08,
               0xFF,0xFF,0xFF,0xF8
           };

        internal static byte[] CMD_LaunchTerminalServer = new byte[8]
            {
               0x05,0x03,0x01,0x08,
               0xFF,0xFF,0xFF,0xF9
           };

        internal static byte[] CMD_MultiLang = new byte[8]
            {
               0x05,0x03,0x01,0x08,
               0x00,0x00,0x00,0x04
           };
       
        internal static byte[] CMD_ReloadComponent = new byte[8]
        {
               0x05,0x03,0x01,0x08,
               0x07,0x00,0x00,0x05
        };
       
        internal static byte[] CMD_SendUWP_Version = new byte[8]
        {
            0x05,0x03,0x01,0x08,
            0x07,0x00,0x00,0x06
        };

        internal static byte[] CMD_SendSDK_Version = new byte[8]
        {
            0x05,0x03,0x01,0x08,
            0x07,0x00,0x00,0x07
        };

        internal static byte[] CMD_FeatureSets_LockUI = new byte[8]
        {
            0x05,0x03,0x01,0x08,
            0x07,0x01,0x00,0x06
        };

        internal static byte[] CMD_FeatureSets_Reload = new byte[8]
        {
            0x05,0x03,0x01,0x08,
            0x07,0x01,0x00,0x07
        };

        internal static byte[] CMD_Utility_QueryPackage = new byte[8]
        {
            0x05,0x03,0x01,0x08,
            0x07,0x01,0x00,0x08
        };

        /// <summary>
        /// An optional ninth byte equal to 1 marks the unload as closing. In that case the loading
        /// overlay is not shown.
        /// </summary>
        internal static byte[] CMD_Utility_UnLoadUI = new byte[8]
        {
            0x05,0x03,0x01,0x08,
            0x07,0x01,0x00,0x09
        };

        /// <summary>
        /// The reply is always a single byte: 153 when no package data exists, 1 when an update is
        /// allowed and found, and 2 otherwise.
        /// </summary>
        internal static byte[] CMD_Utility_QueryAutoUpdate = new byte[8]
        {
            0x05,0x03,0x01,0x08,
            0x07,0x01,0x00,0x10
        };
        internal static byte[] CMD_SDK_Remind = new byte[8]
        {
            0x05,0x03,0x01,0x08,
            0x07,0x01,0x00,0x11
        };
        internal static byte[] CMD_SDK_AutoUpdate = new byte[8]
        {
            0x05,0x03,0x01,0x08,
            0x07,0x01,0x00,0x12
        };

        /// <summary>
        /// The reply is the live ArrUnLoadUI_Status array, so a caller can poll it while the unload
        /// task runs.
        /// </summary>
        internal static byte[] CMD_Utility_QueryUnLoadUI = new byte[8]
        {
            0x05,0x03,0x01,0x08,
            0x07,0x01,0x00,0x13
        };
        
        internal static byte[] CMD_ReleaseAllModule = new byte[8]
        {
            0x05,0x03,0x01,0x08,
            0x07,0x00,0x00,0x07
        };

        /// <summary>
        /// The reply is the UTF-8 text of the supported component names joined by commas, for
        /// example "A,B". An empty list gives an empty array.
        /// </summary>
        internal static byte[] CMD_GetSupportFeatures = new byte[8]
        {
            0x05,0x03,0x01,0x08,
            0x07,0x02,0x00,0x03
        };

        internal static byte[] CMD_USB_DeviceChange = new byte[8]
        {
            0x05,0x03,0x01,0x08,
            0x07,0x00,0x00,0x08
        };

        internal static byte[] CMD_ActionData = new byte[8]
        {
            0x05,0x03,0x01,0x08,
            0x00,0x00,0x08,0x01
        };
        internal static byte[] CMD_Show_PopWindow_Mask = new byte[8]
        {
            0x07,0x01,0x01,0x01,
            0x01,0x00,0x00,0x01
        };
        internal static byte[] CMD_Hide_PopWindow_Mask = new byte[8]
        {
            0x07,0x01,0x01,0x01,
            0x01,0x00,0x00,0x02
        };
        internal static byte[] CMD_UPDATE_UI_SHOW = new byte[8]{ 5, 3, 1, 8, 7, 1, 0, 0x1 };
        internal static byte[] CMD_UPDATE_UI_HIDE = new byte[8] { 5, 3, 1, 8, 7, 1, 0, 0x2 };
        internal static byte[] CMD_ToyStory_Utility_Show_BackgroundPicture = new byte[8]{ 7, 1, 1, 1, 1, 0, 0, 5 };
        internal static byte[] CMD_ToyStory_Utility_Close_BackgroundPicture = new byte[8]{ 7, 1, 1, 1, 1, 0, 0, 6 };

        /// <summary>
        /// MainEntry reads this from version.dat under LocalApplicationData, and the UWP version
        /// command replaces it later. It is also passed to ParsePackageData.
        /// </summary>
        internal static string UIVer = "0.0.0.0";
        /// <summary>
        /// Filled by ToIntVer, so it is all zeros until a readable version string arrives.
        /// </summary>
        internal static int[] UIVer_Arr = new int[4];
        /// <summary>
        /// Read from the registry only at start-up. An SDK version command adds a history entry but
        /// leaves this field and SDKVer_Arr unchanged.
        /// </summary>
        internal static string SDKVer = "0.0.0.0";
        /// <summary>
        /// While this is all zeros, both version gates in MainEntry are false: the new account
        /// verify flow is off and history settings are unsupported.
        /// </summary>
        internal static int[] SDKVer_Arr = new int[4];

        /// <summary>
        /// Component Core Class
        /// </summary>
        internal static MainEntry _MainEntry = null;
        internal static EX_Main _Main = null;
        internal static EX_Support _Support = null;
        internal static MainUI _MainUI = null;

        /// <summary>
        /// component data
        /// </summary>
        internal static PackageDataV1 PackageData = null;
        internal static List<BS_PackageItem> _BS_Package = new List<BS_PackageItem>();


        /// <summary>
        /// Platform data
        /// </summary>
        internal static Popup Popup_Menu = null;
        internal static UC_SettingAndHistory _UC_SettingAndHistory = new UC_SettingAndHistory();
        internal static System.Threading.Thread Thread_ParseFlow = null;
        internal static Task Task_PopMenu = null;
        internal static List<string> List_NewFeatrueName = new List<string>();
        internal static Dictionary<string, string> Dict_ProgressStatus = new Dictionary<string, string>();
        internal static string CryptoKey = "CRYPTO_KEY_PLACEHOLDER";
        internal static List<string> List_ActionCMD = new List<string>();
        /// <summary>
        /// The default 1033 selects MultiLang/1033.xaml. MainEntry replaces it with
        /// PlatformInfo.DisplayLCID, and the style/language command replaces it with the LCID in
        /// its payload.
        /// </summary>
        internal static uint CenterDisplay_LCID = 1033;

        /// <summary>
        /// History
        /// </summary>
        internal static ObservableCollection<HistoryData> ArrHistoryData = new ObservableCollection<HistoryData>();
        /// <summary>
        /// Starts as a new instance. MainEntry replaces it with the deserialized settings file only
        /// when the SDK version gate passes, and falls back to a fresh instance if deserialization
        /// yields null. After MainEntry it is therefore never null.
        /// </summary>
        internal static Struct_HistorySettings HistorySettings = new Struct_HistorySettings();
        internal static Storyboard Storyboard_LoadingTransform = null;
        internal static bool NetworkConnected = false;
        internal static string MsgType = "";
        /// <summary>
        /// Starts at -1. Transfer_StructData reapplies the theme whenever the incoming UI_Platform
        /// differs from this value.
        /// </summary>
        internal static int CurPlatform = -1;
        /// <summary>
        /// Starts at the SettingAndHistory position, 4.
        /// </summary>
        internal static int CurTabIndex = (int)Enum_MenuTabIndex.SettingAndHistory;//current tab index
        internal static List<string> List_SupportFeatures = new List<string>();
        internal static Dictionary<string, string> Dict_Component2DisplayName = new Dictionary<string, string>();
        internal static EX_Category _Category = null;
        internal static UC_Category _UC_Category = null;
        internal static UC_Recommended _UC_Recommended = null;
        /// <summary>
        /// Set by ParseCategoryData, which runs only when CheckUserOpened returns false after a
        /// successful package parse. Otherwise it keeps 0.
        /// </summary>
        internal static int iSupportCategoryStatus = 0;
        internal static List<string> List_Category_RecommendedModules = null;
        internal static List<string> List_Category_InstallableModules = null;
        internal static string CurPage = "";
        /// <summary>
        /// Set only when the SDK version passes the history gate in MainEntry; the settings file is
        /// loaded only in that case.
        /// </summary>
        internal static bool bSupportHistorySettings = false;
        /// <summary>
        /// True only for SDK versions above 3.2023.411, as computed in MainEntry.
        /// </summary>
        internal static bool IsNewAccountVerifyFlow = false;
        /// <summary>
        /// A one-element status array returned by reference. Transfer_Command sets it to 1 when an
        /// unload starts, or to 2 when there is no monitoring task.
        /// </summary>
        internal static byte[] ArrUnLoadUI_Status = new byte[]
        {
            0
        };
        internal static bool IsPassReboot = false;
        /// <summary>
        /// Set from EX_Category.CheckUserOpened after a successful package parse. When it is true,
        /// the category data is not parsed.
        /// </summary>
        internal static bool CheckUserOpened = false;

        /// <summary>
        /// The main menu's tab order: the title buttons come first, the package items from
        /// SettingAndHistory on (GenerateUI counts on from 4).
        /// </summary>
        internal enum Enum_MenuTabIndex
        {
            SettingAndHistory = 4
        }

        /// <summary>
        /// UI_Platform values the main page lays out apart: 3 and 4 the EVA styles, 10 Monster
        /// Hunter, 11 S.T.A.L.K.E.R. 2, 12 Toy Story (the numbers their colours go with elsewhere in
        /// the suite). The others have no number in the code: from 100 on.
        /// </summary>
        internal enum UIPlatform : uint
        {
            O_200 = 3,
            I_200 = 4,
            C_200 = 10,
            S_200 = 11,
            D1 = 12,
            N_200 = 100,
            M_200,
            R_200,
            P_200,
            A_200,
            Y_200
        }

        /// <summary>
        /// The UI_Platform value whose background picture the recommended page hides (Toy Story).
        /// </summary>
        internal enum Enum_Platform : uint
        {
            OculusQuest = 12
        }
    }
}
