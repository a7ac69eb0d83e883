/*
 * Holds the shared static state of the support component: platform info, UI control references,
 * loaded package and recommended-app lists, and fixed eight-byte command headers sent through
 * C_Client. It also supplies helpers that work on that state. Print appends timestamped lines to a
 * daily log file under the platform's ProgramData path, and SendAction pushes a UTF-8 action
 * string to the host. EvaluateAppSupport filters one recommended app by component version, OS
 * build, language and region, then by its per-platform hardware requirements.
 * PreloadRecommendAppData loads the recommended-app list once from RecommendData.dat, then runs a
 * one-time popup check that calls EvaluateAppSupport for each app; PlatformInfo and UWP_Version
 * must be set before either step does anything.
 */
using CS_CommonAPI;
using CS_CommonAPI.UIElement;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Management;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.Serialization.Json;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using Windows.ApplicationModel;
using Windows.System;
using Windows.Web;
using Microsoft.Win32;

namespace UC_Support
{
    static class DataCenter
    {
        internal static string ComponentName = "UC_Support";
        internal static int ComponentID = 0;
        /// <summary>
        /// FeatureName and DisplayName are parallel two-entry arrays; an index in one refers to the
        /// same feature in the other.
        /// </summary>
        internal static string[] FeatureName = { "Live Update", "System Info" };
        internal static string[] DisplayName = { "Live Update", "System Info" };
        /// <summary>
        /// Assigned from outside this class; Print and PreloadRecommendAppData return early while
        /// it is null, and EvaluateAppSupport reads its type, names, category and device lists.
        /// </summary>
        internal static Struct_PlatformInfo PlatformInfo;
        internal static CommandHandler Transfer_ToUI = null;
        internal static C_Live_Update _Live_Update = null;
        internal static UC_Live_Update _UC_Live_Update = null;
        internal static UC_Advanced_Live_Update _UC_Advanced_Live_Update = null;
        internal static UC_System_Info _UC_System_Info = null;
        internal static UC_Install_Reminder _UC_Install_Reminder = null;
        internal static UC_UpdateContent _UC_UpdateContent = null;
        internal static C_Common _Common = null;

        internal static int ScanPage = 0;
        internal static int IsParsing = 0;
        internal static int NVIDIA_MessagePage = 0;
        internal static bool NVIDIA_Message_Done = false;
        internal static bool LED_FW_MessagePage = false;
        internal static bool Device_FW_MessagePage = false;
        internal static bool eSIO_FW_MessagePage = false;
        internal static bool CMD_Advanced_Scanning = false;
        internal static bool IsNetworkConnected = false;
        internal static bool IsScanned = false;
        internal static bool IsUpdating = false;
        /// <summary>
        /// Guards router_list; the ROUTER branch of EvaluateAppSupport reads the list only while
        /// holding this lock.
        /// </summary>
        internal static object locker_networkchange = new object();
        internal static List<string> List_VGA_Name = null;

        internal static List<Define_Package> List_Define_LU = null;
        internal static List<Define_Package> List_Define_SysInfo = null;
        internal static List<Define_Store> List_StoreData = null;
        /// <summary>
        /// Stays null until PreloadRecommendAppData loads RecommendData.dat successfully;
        /// EvaluateAppSupport indexes it directly, so it must be loaded before that method is
        /// called.
        /// </summary>
        internal static List<Define_RecommendApp> List_RecommendApp = null;

        internal static List<int> List_Suggested_Item = null;

        /// <summary>
        /// Compared against ROUTER requirement models with exact, case-sensitive string equality.
        /// </summary>
        internal static List<string> router_list = new List<string>();


        /// <summary>
        /// Full four-part assembly version string; EvaluateAppSupport compares it with each app's
        /// MinimumComponentVersion.
        /// </summary>
        internal static string AppVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString();
        internal static string CryptoKey = "CRYPTO_KEY_PLACEHOLDER";
        internal static string StrJSON_SysInfo = string.Empty;
        internal static string Log_Path = string.Empty;
        internal static string Log_FilePath = string.Empty;
        /// <summary>
        /// Both language values are decimal LCID strings fixed at type initialization, so
        /// EvaluateAppSupport can compare them directly with BlockedInLCID entries; installLanguage
        /// is empty when the registry value is missing.
        /// </summary>
        internal static string installLanguage = GetWindowsInstallLanguage();
        internal static string displayLanguage = CultureInfo.CurrentUICulture.LCID.ToString();

        internal static uint UI_Platform = 0;
        internal static uint UI_DisplayLCID = 1033;
        internal static string UI_Templete = string.Empty;


        //version = Major.Minor.Build.Revision
        internal static Version UWP_Version = new Version(0, 0, 0, 0);

        /// <summary>
        /// Each command is an eight-byte header passed to C_Client.SendData; the values are fixed
        /// identifiers and are not built or parsed in this class.
        /// </summary>
        internal static Byte[] CMD_LU_UI_UpdateMode = { 0x05, 0x03, 0x01, 0x08, 0x07, 0x00, 0x00, 0x01 };
        internal static Byte[] CMD_LU_UI_Scan_SHOW = { 0x05, 0x03, 0x01, 0x08, 0x07, 0x00, 0x00, 0x02 };
        internal static Byte[] CMD_LU_UI_Scan_HIDE = { 0x05, 0x03, 0x01, 0x08, 0x07, 0x00, 0x00, 0x03 };
        internal static Byte[] CMD_SendUWP_Version = { 0x05, 0x03, 0x01, 0x08, 0x07, 0x00, 0x00, 0x06 };

        internal static Byte[] CMD_UPDATE_UI_SHOW = { 0x05, 0x03, 0x01, 0x08, 0x07, 0x01, 0x00, 0x01 };
        internal static Byte[] CMD_UPDATE_UI_HIDE = { 0x05, 0x03, 0x01, 0x08, 0x07, 0x01, 0x00, 0x02 };
        internal static Byte[] CMD_LockUI_SHOW = { 0x05, 0x03, 0x01, 0x08, 0x07, 0x01, 0x00, 0x03 };
        internal static Byte[] CMD_LockUI_HIDE = { 0x05, 0x03, 0x01, 0x08, 0x07, 0x01, 0x00, 0x04 };
        internal static byte[] CMD_Call_Liveupdate_Advanced = { 0x05, 0x03, 0x01, 0x08, 0x07, 0x01, 0x00, 0x08 };
        internal static Byte[] CMD_Call_Liveupdate = { 0x05, 0x03, 0x01, 0x08, 0x07, 0x01, 0x00, 0x10 };

        internal static Byte[] CMD_PlatformInfo = { 0x05, 0x03, 0x01, 0x08, 0x00, 0x00, 0x00, 0x02 };
        /// <summary>
        /// SendAction resizes this shared array in place, so after a call it holds the header
        /// followed by the last action's bytes.
        /// </summary>
        internal static Byte[] CMD_ActionData = { 0x05, 0x03, 0x01, 0x08, 0x00, 0x00, 0x08, 0x01 };


        internal static Byte[] CMD_Common_ParseData = { 0x05, 0x03, 0x01, 0x08, 0x01, 0x00, 0x03, 0x01 };
        internal static Byte[] CMD_Common_ParseBaseData = { 0x05, 0x03, 0x01, 0x08, 0x01, 0x00, 0x03, 0x02 };

        internal static Byte[] CMD_LU_Data_Get = { 0x05, 0x03, 0x01, 0x08, 0x01, 0x00, 0x01, 0x01 };
        internal static Byte[] CMD_LU_InstallData_Delete = { 0x05, 0x03, 0x01, 0x08, 0x01, 0x00, 0x01, 0x02 };
        internal static Byte[] CMD_LU_InstallData = { 0x05, 0x03, 0x01, 0x08, 0x01, 0x00, 0x02, 0x01 };
        internal static Byte[] CMD_LU_RunInstall = { 0x05, 0x03, 0x01, 0x08, 0x01, 0x00, 0x02, 0x02 };
        internal static Byte[] CMD_LU_UpdateStatus = { 0x05, 0x03, 0x01, 0x08, 0x01, 0x00, 0x02, 0x03 };
        internal static Byte[] CMD_LU_UnInstallData = { 0x05, 0x03, 0x01, 0x08, 0x01, 0x00, 0x02, 0x04 };
        internal static Byte[] CMD_LU_RunUnInstall = { 0x05, 0x03, 0x01, 0x08, 0x01, 0x00, 0x02, 0x05 };
        internal static Byte[] CMD_LU_ExecuteTask = { 0x05, 0x03, 0x01, 0x08, 0x01, 0x00, 0x02, 0x07 };
        internal static Byte[] CMD_LU_GC_Popup = { 0x05, 0x03, 0x01, 0x08, 0x01, 0x00, 0x02, 0x08 };

        internal static Byte[] CMD_SystemInfo_Data_Get = { 0x05, 0x03, 0x01, 0x08, 0x01, 0x01, 0x01, 0x01 };
        internal static Byte[] CMD_SystemInfo_OutToFile = { 0x05, 0x03, 0x01, 0x08, 0x01, 0x01, 0x01, 0x02 };

        internal static Byte[] CMD_Store_Data_Get = { 0x05, 0x03, 0x01, 0x08, 0x01, 0x02, 0x01, 0x01 };
        internal static Byte[] CMD_Store_OpenUrl = { 0x05, 0x03, 0x01, 0x08, 0x01, 0x02, 0x02, 0x00 };

        internal static Byte[] CMD_Change_UIStyle_Language = { 0x09, 0x09, 0x09, 0x09, 0xFF, 0xFF, 0xFF, 0x07 };

        internal static Byte[] CMD_Show_PopWindow_Mask = { 0x07, 0x01, 0x01, 0x01, 0x01, 0x00, 0x00, 0x01 };
        internal static Byte[] CMD_Hide_PopWindow_Mask = { 0x07, 0x01, 0x01, 0x01, 0x01, 0x00, 0x00, 0x02 };
        /// <summary>
        /// Appends one line to a per-day log file, and returns without writing when PlatformInfo,
        /// its ProgramData path or the text is null or empty. Path_ProgramData is concatenated
        /// directly, so it is expected to end with a path separator.
        /// </summary>
        internal static void Print(string In_LogContent)
        {
            if (PlatformInfo == null || string.IsNullOrEmpty(PlatformInfo.Path_ProgramData) || string.IsNullOrEmpty(In_LogContent))
                return;
            // Both paths are rebuilt on every call, so the first call on a new day switches to a
            // new file named Support_yyyy_MM_dd.txt.
            Log_Path = $"{PlatformInfo.Path_ProgramData}PELRAVEL Center\\Support\\";
            Log_FilePath = $"{Log_Path}Support_{DateTime.Now.ToString("yyyy_MM_dd")}.txt";

            //存放LOG檔案的資料夾路徑不存在需要先建立
            if (!Directory.Exists(Log_Path))
                Directory.CreateDirectory(Log_Path);

            try
            {
                FileInfo logFile = new FileInfo(Log_FilePath);
                // A file larger than 5 MB (5 * 1024 * 1024 = 5,242,880 bytes) is deleted before
                // writing, so that day's log starts again from empty rather than being trimmed.
                if (logFile.Exists==true && logFile.Length > 5 * 1024 * 1024) //5MB
                {
                    logFile.Delete();
                }
                // The file is opened in append mode with UTF-8, and the using block closes it on
                // each call, so no handle is held between log lines.
                using (StreamWriter QC_Check_Log = new StreamWriter(Log_FilePath, true, Encoding.UTF8))
                {
                    QC_Check_Log.WriteLine($"{DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff")}      {In_LogContent}");
                    QC_Check_Log.Flush(); // 确保写入文件
                }
            }
            catch
            {

            }
        }
        internal const int WM_SYSCOMMAND = 0x112;
        internal const int SC_KEYMENU = 0xF100;
        internal const int SC_CLOSE = 0xF060;

        /// <summary>
        /// Encodes the action text as UTF-8 and places it after the eight header bytes of
        /// CMD_ActionData; for example, "abc" gives an 11-byte message with bytes 8 to 10 set to
        /// 0x61 0x62 0x63. Sends it with ID 9999 and returns true only when the reply is exactly
        /// one byte equal to 1; any other reply gives false.
        /// </summary>
        internal static bool SendAction(string ActionData)
        {
            byte[] Bin_Action = System.Text.Encoding.UTF8.GetBytes(ActionData);
            // Array.Resize keeps the first eight header bytes and reallocates to the new length,
            // so a shorter action after a longer one leaves no trailing bytes behind.
            Array.Resize(ref CMD_ActionData, 8 + Bin_Action.Length);
            Array.Copy(Bin_Action, 0, CMD_ActionData, 8, Bin_Action.Length);
            Byte[] Back = C_Client.SendData(9999, CMD_ActionData);
            if (Back.Length == 1 && Back[0] == 1)
                return true;
            return false;
        }

        /// <summary>
        /// Reads InstallLanguage, a hexadecimal LCID string, from HKLM and returns it in decimal so
        /// it matches the CurrentUICulture.LCID formatting; for example, "0409" parses in base 16
        /// to 1033 and returns "1033". Returns empty when the key or value is absent; a value that
        /// is not valid hexadecimal makes Convert.ToInt32 throw.
        /// </summary>
        internal static string GetWindowsInstallLanguage()
        {
            using (RegistryKey key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SYSTEM\CurrentControlSet\Control\Nls\Language"))
            {
                string installLanguage = key?.GetValue("InstallLanguage")?.ToString();
                if (string.IsNullOrEmpty(installLanguage))
                    return string.Empty;
                int LCID = Convert.ToInt32(installLanguage, 16);
                return LCID.ToString();
            }
        }
        /// <summary>
        /// Reads the whole JSON text as a RecommendAppWrapper with DataContractJsonSerializer and
        /// returns its RecommendedApp list, which is null when the JSON lacks that member.
        /// Malformed JSON throws, and PreloadRecommendAppData's catch logs it.
        /// </summary>
        public static List<Define_RecommendApp> DeserializeJson(string json)
        {
            using (var ms = new MemoryStream(Encoding.UTF8.GetBytes(json)))
            {
                var ser = new DataContractJsonSerializer(typeof(RecommendAppWrapper));
                var wrapper = (RecommendAppWrapper)ser.ReadObject(ms);
                return wrapper.RecommendedApp;
            }
        }

        public static bool IsAppVersionSupported(string current, string required)
        {
            var cParts = current.Split('.');
            var rParts = required.Split('.');
            int len = Math.Max(cParts.Length, rParts.Length);

            for (int i = 0; i < len; i++)
            {
                int curVal = i < cParts.Length ? int.Parse(cParts[i]) : 0;
                int reqVal = i < rParts.Length ? int.Parse(rParts[i]) : 0;

                if (curVal > reqVal) return true;
                if (curVal < reqVal) return false;
            }

            return true;
        }

        /// <summary>
        /// Builds a slash-separated uppercase key from a PCI-style hardware ID: the four hex digits
        /// after VEN_, the four after DEV_, and, when present, the eight after SUBSYS_ split into
        /// two halves. For example, "PCI\VEN_1234&amp;DEV_abcd&amp;SUBSYS_5678ef01" gives
        /// "1234/ABCD/5678/EF01", and without SUBSYS it gives "1234/ABCD". Returns empty when VEN_
        /// or DEV_ is not found, and uses the first match of each pattern. EvaluateAppSupport
        /// matches these keys exactly against VGA DeviceID entries.
        /// </summary>
        public static string NormalizeVGADeviceID(string HardwareID)
        {
            var DeviceID = Regex.Match(HardwareID, @"VEN_([0-9A-Fa-f]{4})").Groups[1].Value;
            var VendorID = Regex.Match(HardwareID, @"DEV_([0-9A-Fa-f]{4})").Groups[1].Value;
            var SubSys = Regex.Match(HardwareID, @"SUBSYS_([0-9A-Fa-f]{8})").Groups[1].Value;
            if (!string.IsNullOrEmpty(DeviceID) && !string.IsNullOrEmpty(VendorID))
            {
                // The SUBSYS capture is either eight characters or empty, so this test only asks
                // whether SUBSYS_ was found.
                if (SubSys.Length == 8)
                    return (DeviceID.ToUpper() + "/" + VendorID.ToUpper() + "/" + SubSys.Substring(0, 4).ToUpper() + "/" + SubSys.Substring(4, 4)).ToUpper();
                return DeviceID.ToUpper() + "/" + VendorID.ToUpper();
            }
            return string.Empty;

        }

        /// <summary>
        /// Decides whether List_RecommendApp[appIndex] applies to this machine and, if so, returns
        /// the platform string of the matching requirement in supportedPlatform, which is otherwise
        /// empty. Global blocks are checked first, in this order: component version, OS version
        /// rules, install language, display language, region. Any hit returns false before hardware
        /// is examined. logPrefix is only prepended to log lines.
        /// </summary>
        internal static bool EvaluateAppSupport(int appIndex, string logPrefix, out string supportedPlatform)
        {
            supportedPlatform = string.Empty;
            bool isSupport = false;
            var requirements = List_RecommendApp[appIndex].Requirements;
            // An app with a null or empty requirement list is never supported.
            if (requirements == null || requirements.Count == 0)
                return false;
            if (!string.IsNullOrWhiteSpace(List_RecommendApp[appIndex].MinimumComponentVersion))
            {
                if (!IsAppVersionSupported(AppVersion, List_RecommendApp[appIndex].MinimumComponentVersion))
                {
                    Print($"\t{logPrefix}App blocked by MinimumComponentVersion: required={List_RecommendApp[appIndex].MinimumComponentVersion}, current={AppVersion}");
                    return false;
                }
            }
            var blockedOSVers = List_RecommendApp[appIndex].BlockedInOSVer;
            if (blockedOSVers!=null && blockedOSVers.Count > 0)
            {
                // One matching OS version rule is enough to block the app.
                if (blockedOSVers.Any(rule => OSVersionHelper.IsBlocked(rule)))
                {
                    Print($"\t{logPrefix}App blocked by OS version rule. Build={OSVersionHelper.Build}, UBR={OSVersionHelper.UBR}");
                    return false;
                }
            }

            var blockedLCIDs = List_RecommendApp[appIndex].BlockedInLCID;
            if(blockedLCIDs!=null && blockedLCIDs.Count > 0)
            {
                // Both comparisons use decimal LCID strings, so an entry such as "1033" blocks
                // when either the registry install language or the current UI language has that
                // value.
                if (blockedLCIDs.Contains(installLanguage))
                {
                    Print($"\t{logPrefix}App blocked by OS installed Language({CultureInfo.InstalledUICulture.LCID}).");
                    return false;
                }
                if (blockedLCIDs.Contains(displayLanguage))
                {
                    Print($"\t{logPrefix}App blocked by OS display Language({CultureInfo.CurrentUICulture.LCID}).");
                    return false;
                }
            }
            var blockedLocations = List_RecommendApp[appIndex].BlockedInRegion;
            if (blockedLocations!=null && blockedLocations.Count > 0)
            {
                if(blockedLocations.Contains(RegionAndLanguageHelper.GetMachineCurrentLocation()))
                {
                    Print($"\t{logPrefix}App blocked by Region.");
                    return false;
                }
            }

            // 檢查該平台需求，依序判斷該產品的平台是否有支援
            foreach (Requirement requirement in requirements)
            {
                // Inside this switch, a break in an if block leaves only the switch, and a break
                // in an inner foreach leaves only that foreach; either way control reaches the
                // installer check below. Unknown platform strings reach default, whose continue
                // skips that check.
                switch (requirement.Platform)
                {
                    //驗證為MB平台
                    case "MB":
                        // MB requirements need a NoteBook platform. There, a requirement matches
                        // when it has neither Series nor Model, when any Series keyword appears
                        // case-insensitively inside PlatformInfo.MKT, or when any Model keyword
                        // appears inside PlatformInfo.Model. A Series list that is empty rather
                        // than null does not count as absent. On any other platform type, only a
                        // CategoryType containing "MB" matches.
                        if (PlatformInfo.PlatformType == Enum_Platform.NoteBook)
                        {
                            if(requirement.Series == null && requirement.Model == null)
                            {
                                Print($"\t{logPrefix}Platform type support MB device.");
                                isSupport = true;
                                break;
                            }
                            if (requirement.Series?.Count > 0)
                            {
                                // The HashSet only removes duplicate keywords, ignoring case; the
                                // test itself is a substring search, so "abc" matches a name such
                                // as "XABC-9".
                                var uniqueKeywords = new HashSet<string>(requirement.Series, StringComparer.OrdinalIgnoreCase);
                                if (uniqueKeywords.Any(keyword =>
                                    PlatformInfo.MKT.IndexOf(keyword, StringComparison.OrdinalIgnoreCase) >= 0))
                                {
                                    Print($"\t{logPrefix}Found the market name '{PlatformInfo.MKT}' support MB device.");
                                    isSupport = true;
                                    break;
                                }
                            }
                            if (requirement.Model?.Count > 0)
                            {
                                var uniqueKeywords = new HashSet<string>(requirement.Model, StringComparer.OrdinalIgnoreCase);
                                if (uniqueKeywords.Any(keyword =>
                                    PlatformInfo.Model.IndexOf(keyword, StringComparison.OrdinalIgnoreCase) >= 0))
                                {
                                    Print($"\t{logPrefix}Found the model name '{PlatformInfo.Model}' support MB device.");
                                    isSupport = true;
                                    break;
                                }
                            }
                        }
                        else if (isSupport == false && PlatformInfo.CategoryType.Contains("MB"))
                        {
                            Print($"\t{logPrefix}Category type support MB devices.");
                            isSupport = true;
                        }
                        break;

                    case "VGA":
                        // A VGA requirement needs an exact, case-insensitive match between a
                        // normalized adapter key and a DeviceID entry. The CategoryType fallback
                        // applies only when no VGA info is present; if adapters are listed but
                        // none matches, the requirement fails.
                        if ((PlatformInfo.VGAInfo?.Count > 0) == true)
                        {
                            if (requirement.DeviceID?.Count > 0)
                            {
                                var uniqueKeywords = new HashSet<string>(requirement.DeviceID, StringComparer.OrdinalIgnoreCase);
                                foreach (Struct_VGAInfo vga in PlatformInfo.VGAInfo)
                                {
                                    var vgaDeviceID = NormalizeVGADeviceID(vga.HardwareID);

                                    if (uniqueKeywords.Contains(vgaDeviceID))
                                    {
                                        Print($"\t{logPrefix}Found the '{vga.HardwareID}' support VGA devices.");
                                        isSupport = true;
                                        break;
                                    }
                                }
                            }
                        }
                        else if (isSupport == false && PlatformInfo.CategoryType.Contains("VGA"))
                        {
                            Print($"\t{logPrefix}Category type support VGA devices.");
                            isSupport = true;
                        }
                        break;
                    //驗證為DT產品
                    case "DT":
                    case "SPB": //May Support DT
                    case "MIA": //May Support DT
                        // "DT", "SPB" and "MIA" requirements share this branch. Desktop or AIO
                        // platforms match by the same Series and Model rules as MB; other platform
                        // types match only through a "DT" category.
                        if (PlatformInfo.PlatformType == Enum_Platform.Desktop || PlatformInfo.PlatformType == Enum_Platform.AIO)
                        {
                            if (requirement.Series == null && requirement.Model == null)
                            {
                                Print($"\t{logPrefix}Platform type support DT device.");
                                isSupport = true;
                                break;
                            }
                            if (requirement.Series?.Count > 0)
                            {
                                var uniqueKeywords = new HashSet<string>(requirement.Series, StringComparer.OrdinalIgnoreCase);
                                if (uniqueKeywords.Any(keyword =>
                                    PlatformInfo.MKT.IndexOf(keyword, StringComparison.OrdinalIgnoreCase) >= 0))
                                {
                                    Print($"\t{logPrefix}Found the market name '{PlatformInfo.MKT}' support DT device.");
                                    isSupport = true;
                                    break;
                                }
                            }
                            if (requirement.Model?.Count > 0)
                            {
                                var uniqueKeywords = new HashSet<string>(requirement.Model, StringComparer.OrdinalIgnoreCase);
                                if (uniqueKeywords.Any(keyword =>
                                    PlatformInfo.Model.IndexOf(keyword, StringComparison.OrdinalIgnoreCase) >= 0))
                                {
                                    Print($"\t{logPrefix}Found the model name '{PlatformInfo.Model}' support DT device.");
                                    isSupport = true;
                                    break;
                                }
                            }
                            
                        }
                        else if (isSupport == false && PlatformInfo.CategoryType.Contains("DT"))
                        {
                            Print($"\t{logPrefix}Category type support DT devices.");
                            isSupport = true;
                        }
                        break;
                    //Gear & Monitor
                    case "GEAR":
                        // GEAR looks for any DeviceID entry as a substring of hardware IDs that
                        // start with "USB\". The "Gear" category fallback applies when there is no
                        // HID info or the requirement lists no DeviceID.
                        if (PlatformInfo.HIDInfo?.Count > 0 && requirement.DeviceID?.Count > 0)
                        {
                            foreach (var hid in PlatformInfo.HIDInfo)
                            {
                                if (!string.IsNullOrEmpty(hid.HardwareID) && hid.HardwareID.StartsWith("USB\\", StringComparison.OrdinalIgnoreCase))
                                {
                                    if (requirement.DeviceID.Any(id => hid.HardwareID.IndexOf(id, StringComparison.OrdinalIgnoreCase) >= 0))
                                    {
                                        Print($"\t{logPrefix}Found the '{hid.HardwareID}' support USB devices.");
                                        isSupport = true;
                                        break;
                                    }
                                }
                            }
                        }
                        else if (isSupport == false && PlatformInfo.CategoryType.Contains("Gear"))
                        {
                            Print($"\t{logPrefix}Category type support Gear devices.");
                            isSupport = true;
                        }
                        break;
                    case "MNT":
                        // MNT matches the same way as GEAR, but its "Monitor" fallback applies
                        // only when no HID info is present; HID info with an empty DeviceID list
                        // fails.
                        if ((PlatformInfo.HIDInfo?.Count > 0) == true)
                        {
                            if (requirement.DeviceID?.Count > 0)
                            {
                                foreach (var hid in PlatformInfo.HIDInfo)
                                {
                                    if (!string.IsNullOrEmpty(hid.HardwareID) && hid.HardwareID.StartsWith("USB\\", StringComparison.OrdinalIgnoreCase))
                                    {
                                        if (requirement.DeviceID.Any(id => hid.HardwareID.IndexOf(id, StringComparison.OrdinalIgnoreCase) >= 0))
                                        {
                                            Print($"\t{logPrefix}Found the '{hid.HardwareID}' support USB devices.");
                                            isSupport = true;
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                        else if (isSupport == false && PlatformInfo.CategoryType.Contains("Monitor"))
                        {
                            Print($"\t{logPrefix}Category type support Monitor devices.");
                            isSupport = true;
                        }
                        break;

                    case "PLC":
                        // PLC matches only through USB hardware IDs and has no category fallback.
                        if (PlatformInfo.HIDInfo?.Count > 0)
                        {
                            if (requirement.DeviceID?.Count > 0)
                            {
                                foreach (var hid in PlatformInfo.HIDInfo)
                                {
                                    if (!string.IsNullOrEmpty(hid.HardwareID) && hid.HardwareID.StartsWith("USB\\", StringComparison.OrdinalIgnoreCase))
                                    {
                                        if (requirement.DeviceID.Any(id => hid.HardwareID.IndexOf(id, StringComparison.OrdinalIgnoreCase) >= 0))
                                        {
                                            Print($"\t{logPrefix}Found the '{hid.HardwareID}' support USB devices.");
                                            isSupport = true;
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                        break;
                    case "ROUTER":
                        // isSupport is assigned here, not OR-ed, and an exact model name in
                        // router_list makes it true. A ROUTER requirement without models leaves
                        // isSupport false.
                        if (requirement.Model?.Count > 0)
                        {
                            lock (locker_networkchange)
                            {
                                isSupport = requirement.Model.Any(model => router_list.Contains(model));
                                if (isSupport)
                                {
                                    Print($"\t{logPrefix}ROUTER app '{List_RecommendApp[appIndex].Title}' is supported (Model matched)");
                                }
                            }
                        }
                        break;
                    default:
                        continue;
                }
                // A matched requirement that lists installers must have one for the machine's
                // current location with a non-empty CheckSum. Otherwise the match is dropped and
                // the next requirement is tried. A requirement with no installers keeps its match.
                if (isSupport && requirement.Installers?.Count > 0)
                {
                    // 只有在已判斷支援時，才額外驗證是否有適合的安裝包區域
                    var installer = requirement.GetInstallerByRegion(RegionAndLanguageHelper.GetMachineCurrentLocation());
                    if (installer == null || string.IsNullOrEmpty(installer.CheckSum))
                    {
                        isSupport = false;
                        continue;
                    }
                }
                // supportedPlatform gets the requirement's own string, so an "SPB" match reports
                // "SPB" rather than "DT".
                if (isSupport)
                {
                    supportedPlatform = requirement.Platform;
                    Print($"\t{logPrefix}Supported platform captured: '{supportedPlatform}'");
                    break;
                }
            }

            return isSupport;
        }
        /// <summary>
        /// Serializes both the one-time list load and the one-time popup check in
        /// PreloadRecommendAppData.
        /// </summary>
        internal static readonly object locker_preload_recommendapp = new object();
        /// <summary>
        /// Set only after TryProcessGoogleChromePopup returns true; until then, each preload call
        /// repeats the check.
        /// </summary>
        internal static bool IsRecommendAppPopupChecked = false;

        /// <summary>
        /// Does nothing until PlatformInfo.Path_Data and a non-zero UWP_Version are set, so early
        /// calls return and a later call does the work. Loads the app list first, then runs the
        /// popup check. Every exception is logged rather than thrown.
        /// </summary>
        internal static void PreloadRecommendAppData()
        {
            try
            {

                if (PlatformInfo == null || string.IsNullOrWhiteSpace(PlatformInfo.Path_Data))
                {
                    Print($"Preload Recommend APP skipped: PlatformInfo or Path_Data is not ready.");
                    return;
                }

                if (UWP_Version == null || UWP_Version <= new Version(0, 0, 0, 0))
                {
                    Print($"Preload Recommend APP skipped: UWP_Version is not ready.");
                    return;
                }
                // The outer test skips the lock once the list is loaded, and the inner test stops
                // a second waiting thread from reading the file again. An empty file or empty list
                // returns with List_RecommendApp still null, so a later call retries the load.
                if (List_RecommendApp == null)
                {
                    lock (locker_preload_recommendapp)
                    {
                        if (List_RecommendApp == null)
                        {
                            string jsonText = C_File.GetFileContent(Path.Combine(PlatformInfo.Path_Data, "RecommendData.dat"));
                            if (string.IsNullOrWhiteSpace(jsonText))
                            {
                                Print($"Preload Recommend APP skipped: RecommendData.dat is empty.");
                                return;
                            }

                            var listApps = DeserializeJson(jsonText);
                            if (listApps == null || listApps.Count == 0)
                            {
                                Print($"Preload Recommend APP skipped: no app data.");
                                return;
                            }
                            List_RecommendApp = listApps;
                            Print($"Load Recommend APP UI : Found {listApps.Count} app data.");

                        }
                    }
                  }

               // Copied to a local so the checks below use one reference.
               var recommendApps = List_RecommendApp;
               if (recommendApps == null || recommendApps.Count == 0) return;
               // The flag is tested again inside the lock, which also keeps two callers from
               // sending the popup action at the same time.
               if (IsRecommendAppPopupChecked)
                     return;
                lock (locker_preload_recommendapp)
                {
                    if (IsRecommendAppPopupChecked)
                       return;

                    if (TryProcessGoogleChromePopup())
                    {
                        IsRecommendAppPopupChecked = true;
                    }
                    else
                    {
                        Print("Google Chrome popup process failed, will retry on next PreloadRecommendAppData call.");
                    }
                }
            }
            catch (Exception ex)
            {
                Print("Preload Recommend APP error: " + ex);
            }
        }



        /// <summary>
        /// Returns true when the popup question is settled and false to request a retry. Walks the
        /// apps in order and stops at the first one that EvaluateAppSupport accepts and whose title
        /// contains the searched browser name; if no app qualifies, the result is true. Exceptions
        /// give false.
        /// </summary>
        private static bool TryProcessGoogleChromePopup()
        {
            try
            {
                if (List_RecommendApp == null || List_RecommendApp.Count == 0)
                    return true;
                for (int i = 0; i < List_RecommendApp.Count; i++)
                {
                    string platform;
                    if (EvaluateAppSupport(i, "", out platform))
                    {
                        if (!string.IsNullOrEmpty(List_RecommendApp[i].Title) &&
                            List_RecommendApp[i].Title.IndexOf("Google Chrome", StringComparison.OrdinalIgnoreCase) >= 0)
                        {
                            // If the browser is already installed, no popup is needed and the
                            // check counts as done.
                            if (C_GCAPI.IsChromeInstalled())
                            {
                                return true;
                            }
                            var lastPopupVersion = C_Registry.GetKeyValue(@"Component\Support", "LastGCPopupVersion");
                            Version LastGCVer;
                            if ((!Version.TryParse(lastPopupVersion, out LastGCVer)) || LastGCVer < UWP_Version)
                            {
                                // MachineGuid is read from the 64-bit registry view so that a
                                // 32-bit process finds the same value. The action string joins a
                                // fixed browser tag, the GUID, the matched platform and the
                                // current location with underscores.
                                using (RegistryKey baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64))
                                using (RegistryKey key = baseKey.OpenSubKey(@"SOFTWARE\Microsoft\Cryptography"))
                                {
                                    string machineGuid = key?.GetValue("MachineGuid")?.ToString();
                                    // If the GUID is missing, the action is skipped and the popup
                                    // command is still sent. Only a failed SendAction returns
                                    // false, so that a later preload call retries.
                                    if (!string.IsNullOrEmpty(machineGuid) && !SendAction("GoogleChrome_" + machineGuid + "_" + platform + "_" + RegionAndLanguageHelper.GetMachineCurrentLocation() + "_RecommendAppPopUp"))
                                    {
                                        Print("SendAction failed for Google Chrome popup, retry later.");
                                        return false;
                                    }
                                }
                                // Sent with this component's ID; the reply is not checked.
                                C_Client.SendData(ComponentID, CMD_LU_GC_Popup);
                            }
                            return true;
                        }
                    }
                }

            }catch(Exception ex)
            {
                Print("Google Chrome popup process error: " + ex.Message);
                return false;
            }
            return true;
        }

    }
}
