/*
 * Gathers machine and user settings and keeps state shared by the toast and recommendation code.
 * Native kernel32 calls give the UI language and a two-letter country code, and that code is what
 * the model classes use to pick a banner or installer. Per-item display counters and an offered
 * flag are kept under one HKLM root. The same subkey strings are used by the reader and the
 * writer, and the next time is written and read in the round-trip "o" format. Other members switch
 * the app theme dictionary, send user actions to the server by adding a payload after a fixed
 * header, and hash downloaded files.
 */
using CS_CommonAPI;
using Microsoft.Toolkit.Uwp.Notifications;
using Microsoft.Win32;
using System.Collections.Generic;
using System.Linq;
using System;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using System.Text;
using System.Windows;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Windows.System.Profile;
using System.IO;

namespace EldeTix
{
    /// <summary>
    /// 資料管理
    /// </summary>
    public static class DataCenter
    {
        /// <summary>
        /// Gives the user's default UI LANGID as a 16-bit value, which GetDisplayLanguage turns
        /// into a decimal string.
        /// </summary>
        [DllImport("kernel32.dll")]
        private static extern ushort GetUserDefaultUILanguage();
        /// <summary>
        /// Selects which geo ID class GetUserGeoID reports; only Nation is passed here.
        /// </summary>
        private enum GeoClass : int
        {
            Nation = 16,
            Region = 14
        }
        [DllImport("kernel32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        private static extern int GetUserGeoID(GeoClass geoClass);

        /// <summary>
        /// Gives the user's default locale ID, passed to GetGeoInfo as its language argument.
        /// </summary>
        [DllImport("kernel32.dll")]
        private static extern int GetUserDefaultLCID();
        /// <summary>
        /// Fills lpGeoData with up to cchData characters of the geo property chosen by geoType; its
        /// return value is not checked by the caller.
        /// </summary>
        [DllImport("kernel32.dll")]
        private static extern int GetGeoInfo(int geoid, int geoType, StringBuilder lpGeoData, int cchData, int langid);
        /// <summary>
        /// GEOTYPE selectors for GetGeoInfo; GetMachineCurrentLocation passes only GEO_NAME.
        /// </summary>
        private const int GEO_NATION = 0x1;
        private const int GEO_LATITUDE = 0x2;
        private const int GEO_LONGITUDE = 0x3;
        private const int GEO_ISO2 = 0x4;
        private const int GEO_ISO3 = 0x5;
        private const int GEO_RFC1766 = 0x6;
        private const int GEO_LCID = 0x7;
        private const int GEO_FRIENDLYNAME = 0x8;
        private const int GEO_OFFICIALNAME = 0x9;
        private const int GEO_TIMEZONES = 0xA;
        private const int GEO_OFFICIALLANGUAGES = 0xB;
        private const int GEO_ISO_UN_NUMBER = 0xC;
        private const int GEO_PARENT = 0xD;
        private const int GEO_DIALINGCODE = 0xE;
        private const int GEO_CURRENCYCODE = 0xF;
        private const int GEO_CURRENCYSYMBOL = 0x10;
        private const int GEO_NAME = 0x11;
        private const int GEO_ID = 0x12;
        /// <summary>
        /// Gives the numeric LANGID in decimal, not a culture name; for example, 0x0409 becomes
        /// "1033".
        /// </summary>
        public static string GetDisplayLanguage()
        {
            return GetUserDefaultUILanguage().ToString();
        }
        /// <summary>
        /// 獲取當前位置
        /// </summary>
        /// <returns></returns>
        public static string GetMachineCurrentLocation()
        {
            // Every failure path returns "US", so callers always get a non-empty code.
            try
            {
                //used to hold geo location information
                int geoid;
                //used to hold LCID value for calls like GetUserDefaultLCID()
                int lcid;

                //get user GeoID and default LCID
                geoid = GetUserGeoID(GeoClass.Nation);
                // The locale ID only sets the language GetGeoInfo uses for its output; the nation
                // still comes from geoid.
                lcid = GetUserDefaultLCID();
                //GetGeoInfo
                StringBuilder sb_2 = new StringBuilder(100);

                // If the call writes nothing, the builder stays empty and the trimmed length check
                // below fails, which sends control to the "US" fallback.
                GetGeoInfo(geoid, GEO_NAME, sb_2, sb_2.Capacity, lcid);
                // A trimmed result of exactly two characters is returned as it is; for example, "
                // TW " returns "TW".
                if (sb_2.ToString().Trim().Length == 2)
                {
                    C_Log.Print($"Country/Region Code = {sb_2.ToString().Trim()}");
                    return sb_2.ToString().Trim();
                }
                // RUS is special case
                else if (sb_2.ToString().Trim() == "419")
                {
                    // The "419" reply is mapped to the code "RU" instead of being rejected.
                    C_Log.Print($"Country/Region Code = 419");
                    return "RU";
                }
                else
                {
                    // Any other length, including an empty string or a three-character reply, is
                    // reported as "US".
                    C_Log.Print($"Country/Region Code fallback = US");
                    return "US";
                }
            }
            catch (Exception e)
            {
                // Exceptions such as a failed native call are logged and turn into the "US"
                // default, so no exception reaches the caller.
                C_Log.Print($"Get Current Location error: {e.Message}, Country/Region Code = US");
                return "US";
            }
        }
        /// <summary>
        /// 讀取 Server 端 Toast 的 RegKey
        /// </summary>
        /// <param name="subKey"></param>
        /// <returns></returns>
        internal static (int DisplayCount, DateTime NextDisplayTime) ReadToastRegistryValues(string subKey)
        {
            // Defaults returned when the key, the value or its parse is missing: a count of 0 and
            // DateTime.MinValue. DateTime.MinValue is earlier than any real time.
            int displayCount = 0;
            DateTime nextDisplayTime = DateTime.MinValue;
            try
            {
                // The subKey is added under TOAST_SERVER_REG_ROOT, for example GPG_REG_SUBKEY or
                // GC_REG_SUBKEY, the same path UpdateToastRegistryValues writes.
                string configKey = $@"{TOAST_SERVER_REG_ROOT}\{subKey}";
                // The key is opened read-only and a missing key gives null, so reading never
                // creates registry entries.
                using (RegistryKey? regKey = Registry.LocalMachine.OpenSubKey(configKey, writable: false))
                {
                    if (regKey != null)
                    {
                        object? dcRaw = regKey.GetValue(REG_KEY_DISPLAY_COUNT, 0);
                        // Only a DWORD comes back as int; a value stored with any other type
                        // counts as 0.
                        displayCount = dcRaw is int i ? i : 0;

                        // A non-string value gives null through the as cast and keeps the MinValue
                        // default.
                        string? sRaw = regKey.GetValue(REG_KEY_NEXT_DISPLAY, null) as string;
                        if (!string.IsNullOrEmpty(sRaw))
                        {
                            // The "o" format with RoundtripKind matches what
                            // UpdateToastRegistryValues writes, so the UTC kind is kept; text in
                            // any other format leaves the default.
                            if (DateTime.TryParseExact(sRaw, "o", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.RoundtripKind, out var parsed))
                                nextDisplayTime = parsed;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors such as denied access are logged and the defaults are returned instead of
                // rethrown.
                C_Log.Print($"[Check_Toast_Notification] ReadToastRegistryValues({subKey}) Error: {ex.Message}");
            }
            // Both parts are returned together, so a caller compares count and time from the same
            // read.
            return (displayCount, nextDisplayTime);
        }
        /// <summary>
        /// 更新 RegKey 次數：DisplayCount = newCount, NextDisplayTime = now + intervalDays
        /// </summary>
        /// <param name="subKey"></param>
        /// <param name="newCount"></param>
        /// <param name="intervalDays"></param>
        internal static void UpdateToastRegistryValues(string subKey, int newCount, int intervalDays)
        {
            // The whole write is inside try, so a failed HKLM write is only logged and the caller
            // never sees it.
            try
            {
                string configKey = $@"{TOAST_SERVER_REG_ROOT}\{subKey}";
                // CreateSubKey opens the key or creates it, so the first update for a new subKey
                // also sets up its path.
                using (RegistryKey? regKey = Registry.LocalMachine.CreateSubKey(configKey, writable: true))
                {
                    if (regKey != null)
                    {
                        // The next time is counted from the current UTC moment; for example,
                        // intervalDays 7 puts it seven days ahead, and 0 makes it the current
                        // moment.
                        DateTime nextTime = DateTime.UtcNow.AddDays(intervalDays);

                        // Stored as a DWORD, the only type ReadToastRegistryValues accepts as a
                        // count.
                        regKey.SetValue(DataCenter.REG_KEY_DISPLAY_COUNT, newCount, RegistryValueKind.DWord);
                        // The round-trip "o" text is what ReadToastRegistryValues parses with
                        // TryParseExact.
                        regKey.SetValue(DataCenter.REG_KEY_NEXT_DISPLAY, nextTime.ToString("o"), RegistryValueKind.String);

                        C_Log.Print($"[Check_Toast_Notification] UpdateRegistry({subKey}): Count = {newCount}, Next(UTC) = {nextTime:u}");
                    }
                }
            }
            catch (Exception ex)
            {
                // Logged and swallowed, so the counters on disk stay as they were before the call.
                C_Log.Print($"[Check_Toast_Notification] UpdateToastRegistryValues({subKey}) Error: {ex.Message}");
            }
        }
        /// <summary>
        /// 讀取 GC 的 offered 狀態值
        /// </summary>
        /// <returns></returns>
        internal static bool ReadChromeOffered()
        {
            // Any exception gives false, so an unreadable key acts like "not yet offered".
            try
            {
                // The flag sits in the same GC_REG_SUBKEY that holds that item's display counters.
                string configKey = $@"{TOAST_SERVER_REG_ROOT}\{GC_REG_SUBKEY}";
                using (RegistryKey? regKey = Registry.LocalMachine.OpenSubKey(configKey, writable: false))
                {
                    // A missing key makes regKey null, and the null-conditional call then gives
                    // null instead of throwing.
                    object? val = regKey?.GetValue(REG_KEY_GC_OFFERED, 0);
                    bool offered;
                    // Only a nonzero DWORD counts as offered; a missing value, a zero or a string
                    // such as "1" all give false.
                    if (val is int i)
                        offered = (i != 0);
                    else
                        offered = false;

                    return offered;
                }
            }
            catch (Exception ex)
            {
                C_Log.Print($"[Check_Toast_Notification] ReadChromeOffered Error: {ex.Message}");
                return false;
            }
        }
        /// <summary>
        /// 標記 Google Chrome 通知 = true
        /// </summary>
        internal static void MarkChromeOffered()
        {
            // Errors are only logged, so a failed write leaves ReadChromeOffered returning false.
            try
            {
                string configKey = $@"{TOAST_SERVER_REG_ROOT}\{GC_REG_SUBKEY}";
                // Opens or creates the key, so marking works even before any counter has been
                // written.
                using (RegistryKey? regKey = Registry.LocalMachine.CreateSubKey(configKey, writable: true))
                {
                    // Writes DWORD 1, the only form ReadChromeOffered reads as true.
                    regKey?.SetValue(REG_KEY_GC_OFFERED, 1, RegistryValueKind.DWord);
                }
                C_Log.Print($"[Check_Toast_Notification] Chrome offered = true");
            }
            catch (Exception ex)
            {
                C_Log.Print($"[Check_Toast_Notification] MarkChromeOffered Error: {ex.Message}");
            }
        }
        /// <summary>
        /// 讀取 Windows 外觀模式設定：true 表示 Dark Mode
        /// </summary>
        /// <returns></returns>
        public static bool IsDarkMode()
        {
            // Reads the per-user Personalize key under HKCU, not HKLM.
            string registryPath  = @"Software\Microsoft\Windows\CurrentVersion\Themes\Personalize";
            // A missing key or value gives null, which falls through to the light-mode result.
            object? value = Registry.CurrentUser.OpenSubKey(registryPath)?.GetValue("AppsUseLightTheme");

            // Only a DWORD value is read; any other type is treated as light mode.
            if (value is int intValue)
            {
                // 0 = Dark Mode, 1 = Light Mode
                return intValue == 0;
            }
            // Light mode is the default when the setting can't be read.
            return false;
        }
        /// <summary>
        /// 賦予調色包
        /// </summary>
        /// <param name="isDark"></param>
        public static void ApplyTheme(bool isDark)
        {
            // The dictionary is chosen by a relative URI to one of the two theme files.
            ResourceDictionary themeDict = new ResourceDictionary
            {
                Source = new Uri(isDark
                    ? "Resources/DarkTheme.xaml"
                    : "Resources/LightTheme.xaml",
                    UriKind.Relative)
            };

            // Finds the first app-level merged dictionary whose source text contains "Theme",
            // which is case-sensitive; dictionaries with no Source are skipped by the null check.
            ResourceDictionary old = Application.Current.Resources.MergedDictionaries
                .FirstOrDefault(d => d.Source?.OriginalString.Contains("Theme") == true);

            // The old theme is removed before the new one is added, so repeated calls replace the
            // theme instead of stacking one dictionary per call.
            if (old is not null)
                Application.Current.Resources.MergedDictionaries.Remove(old);

            // The new dictionary goes at the end of the merged list, where its keys take
            // precedence over earlier dictionaries.
            Application.Current.Resources.MergedDictionaries.Add(themeDict);
        }
        /// <summary>
        /// 回傳給 Server
        /// </summary>
        /// <param name="ActionData"></param>
        /// <returns></returns>
        internal static bool SendAction(string ActionData)
        {
            // The action text is sent as UTF-8 bytes after the fixed header.
            byte[] data = Encoding.UTF8.GetBytes(ActionData);
            // The shared static buffer is resized in place to 8 header bytes plus the payload. Its
            // first 8 bytes are kept, and its length always matches the last payload sent; for
            // example, a 5-byte action makes it 13 bytes long.
            Array.Resize(ref CMD_ActionData, 8 + data.Length);
            // The payload is copied from offset 8, just after the header, replacing any tail left
            // from an earlier call.
            Array.Copy(data, 0, CMD_ActionData, 8, data.Length);
            // The call waits for the reply bytes.
            byte[] Back = C_Client.SendData(9999, CMD_ActionData);

            // Success only when the reply is exactly one byte equal to 0x01; any other length or
            // value gives false.
            if (Back.Length == 1 && Back[0] == 0x01)
            {
                return true;
            }
            return false;
        }
        #region 資料模型
        /// <summary>
        /// Top-level wrapper whose "ToastServer" array holds the toast definitions.
        /// </summary>
        [DataContractAttribute()]
        public class ToastServerWrapper
        {
            [DataMemberAttribute(Name = "ToastServer")]
            public List<Define_ToastServer> ToastServer { get; set; }
        }
        /// <summary>
        /// Data-contract mapping for one toast entry; each DataMember name is the key read from the
        /// server data.
        /// </summary>
        [DataContractAttribute()]
        public class Define_ToastServer
        {
            [DataMemberAttribute(Name = "LastUpdated")]
            public string LastUpdated { get; set; }
            [DataMemberAttribute(Name = "Title")]
            public string  Title { get; set; }  
            [DataMemberAttribute(Name = "ToastCount")]
            public int ToastCount { get; set; }
            [DataMemberAttribute(Name = "ToastIntervalDay")]
            public int ToastIntervalDay { get; set; }
            [DataMemberAttribute(Name = "Description")]
            public List<MultiLanguage> Description { get; set; }
            [DataMemberAttribute(Name = "WebsiteURL")]
            public string WebsiteURL { get; set; }
            /// <summary>
            /// Single banner value used only when the multi-language BannerImages list is absent or
            /// empty.
            /// </summary>
            [DataMemberAttribute(Name = "BannerImage")]
            public string _bannerImageString { get; set; }
            /// <summary>
            /// Private, but as a DataMember a data-contract serializer can still fill it; it is
            /// read only through GetBannerImageByRegion.
            /// </summary>
            [DataMemberAttribute(Name = "BannerImages")]
            private List<MultiLanguage> _bannerImageList { get; set; }
            /// <summary>
            /// Search order: exact region match ignoring case, then "US", then the first list
            /// entry, then the single BannerImage string, and last an empty string. For example, a
            /// list with JP and US given "TW" returns the US content.
            /// </summary>
            public string GetBannerImageByRegion(string currentRegion)
            {
                // 1. 先看是不是有「多語言 BannerImages」(List<MultiLanguage>)
                if (_bannerImageList != null && _bannerImageList.Count > 0)
                {
                    // 1.1 尋找 Region == currentRegion
                    var match = _bannerImageList.FirstOrDefault(x =>
                        string.Equals(x.Region, currentRegion, StringComparison.OrdinalIgnoreCase));
                    // The first entry whose region matches wins when duplicates exist.
                    if (match != null)
                        return match.Content;

                    // 1.2 若沒有找到 currentRegion 且有 "US" key
                    match = _bannerImageList.FirstOrDefault(x =>
                        string.Equals(x.Region, "US", StringComparison.OrdinalIgnoreCase));
                    // "US" is the second choice, matching the default code from
                    // GetMachineCurrentLocation.
                    if (match != null)
                        return match.Content;

                    // 1.3 若多語言清單不為空，但都沒有 "US" key，就返回第一個
                    return _bannerImageList.FirstOrDefault()?.Content ?? string.Empty;
                }
                // 2. 如果沒有多語言設定，就 fallback 回單字串；什麼都沒有，就回傳空字串
                return _bannerImageString ?? string.Empty;
            }
            /// <summary>
            /// Kept as a raw string; this class does not compare versions.
            /// </summary>
            [DataMemberAttribute(Name = "MinimumComponentVersion")]
            public string MinimumComponentVersion { get; set; }
            /// <summary>
            /// Raw string lists; this class applies no blocking itself.
            /// </summary>
            [DataMemberAttribute(Name = "BlockedInLCID")]
            public List<string> BlockedInLCID { get; set; }
            [DataMemberAttribute(Name = "BlockedInRegion")]
            public List<string> BlockedInRegion { get; set; }
            [DataMemberAttribute(Name = "Requirements")]
            public List<Requirement> Requirements { get; set; }
            /// <summary>
            /// The JSON key "Installation" maps to the InstallationMethod property.
            /// </summary>
            [DataMemberAttribute(Name = "Installation")]
            public Installation InstallationMethod { get; set; }
            /// <summary>
            /// The key "ToastServer" here is a nested Execution object, not the wrapper's list of
            /// the same name.
            /// </summary>
            [DataMemberAttribute(Name = "ToastServer")]
            public Execution ToastServerMethod { get; set; }
            //保留舊欄位，避免舊 JSON 解析錯誤
            [DataMemberAttribute(Name = "Execution")]
            public Execution ExecutionMethod { get; set; }
            /// <summary>
            /// A missing key is allowed and leaves the default false.
            /// </summary>
            [DataMemberAttribute(Name = "ToastUntilCount", IsRequired = false)]
            public bool ToastUntilCount { get; set; }
        }
        /// <summary>
        /// One localized value keyed by Region and LCID; the lookups here compare only Region.
        /// </summary>
        [DataContractAttribute()]
        public class MultiLanguage
        {
            [DataMemberAttribute(Name = "Region")]
            public string Region { get; set; }
            [DataMemberAttribute(Name = "LCID")]
            public string LCID { get; set; }
            [DataMemberAttribute(Name = "Content")]
            public string Content { get; set; }
        }
        /// <summary>
        /// One installer choice for a region, with its download URL, install parameters and
        /// expected hash.
        /// </summary>
        [DataContractAttribute()]
        public class InstallerInfo
        {
            [DataMemberAttribute(Name = "Region")]
            public string Region { get; set; }
            [DataMemberAttribute(Name = "LCID")]
            public string LCID { get; set; }
            [DataMemberAttribute(Name = "CheckSum")]
            public string CheckSum { get; set; }
            [DataMemberAttribute(Name = "URL")]
            public string URL { get; set; }
            [DataMemberAttribute(Name = "Param")]
            public string InstallParam { get; set; }
            [DataMemberAttribute(Name = "AppName")]
            public string AppName { get; set; }
            /// <summary>
            /// Can be compared with the lowercase hex string from GetFileSHA256Async.
            /// </summary>
            [DataMemberAttribute(Name = "FileHash")]
            public string FileHash { get; set; }
        }
        /// <summary>
        /// Platform filter lists and the installers for a recommended app; only Installers is used
        /// by the code in this class.
        /// </summary>
        [DataContractAttribute()]
        public class Requirement
        {
            [DataMemberAttribute(Name = "Platform")]
            public string Platform { get; set; }
            [DataMemberAttribute(Name = "WebsiteURL")]
            public string WebsiteURL { get; set; }
            [DataMemberAttribute(Name = "DeviceID")]
            public List<string> DeviceID { get; set; }
            [DataMemberAttribute(Name = "Series")]
            public List<string> Series { get; set; }
            [DataMemberAttribute(Name = "Model")]
            public List<string> Model { get; set; }
            [DataMemberAttribute(Name = "Installers")]
            public List<InstallerInfo> Installers { get; set; }
            /// <summary>
            /// 依當前所在 Region（例如 "TW"、"US"）　回傳對應的 InstallerInfo
            /// 若 Installers == null，就回傳 null
            /// 若有多筆，就再去比對 Region 欄位；若沒有找到，回傳 Region 為 "default" 的那筆
            /// </summary>
            /// <param name="regionCode">當前機器的 Region 代碼（大寫）</param>
            /// <returns>適用的 InstallerInfo 或 null</returns>
            public InstallerInfo GetInstallerByRegion(string regionCode)
            {
                // A null or empty list gives null before any lookup.
                if (Installers is null || Installers.Count == 0)
                    return null;
                
                // 先找到 Region 與當前大寫地區代碼完全相同的
                var exact = Installers.FirstOrDefault(x =>
                    string.Equals(x.Region, regionCode, StringComparison.OrdinalIgnoreCase));
                // An exact match ignoring case comes first; for example, "tw" matches Region "TW".
                if (exact != null)
                    return exact;
                
                // 如果沒找到和 region 一致，就回傳 Region 為 "default" 的那筆（沒有則為 null）
                return Installers.FirstOrDefault(x =>
                            string.Equals(x.Region, "default", StringComparison.OrdinalIgnoreCase));
            }
        }
        /// <summary>
        /// Names an Appx package or a registry key and value for the app.
        /// </summary>
        [DataContractAttribute()]
        public class Installation
        {
            [DataMemberAttribute(Name = "AppxPackage")]
            public string AppxPackage { get; set; }
            [DataMemberAttribute(Name = "RegistryKey")]
            public string RegistryKey { get; set; }
            [DataMemberAttribute(Name = "RegistryValue")]
            public string RegistryValue { get; set; }
        }
        /// <summary>
        /// Describes how to launch or find a program: command, path, arguments or registry entry.
        /// </summary>
        [DataContractAttribute()]
        public class Execution
        {
            [DataMemberAttribute(Name = "Arguments")]
            public string Arguments { get; set; }
            [DataMemberAttribute(Name = "CommandLine")]
            public string CommandLine { get; set; }
            [DataMemberAttribute(Name = "FilePath")]
            public string FilePath { get; set; }
            [DataMemberAttribute(Name = "FileName")]
            public string FileName { get; set; }
            [DataMemberAttribute(Name = "RegistryKey")]
            public string RegistryKey { get; set; }
            [DataMemberAttribute(Name = "RegistryValue")]
            public string RegistryValue { get; set; }
        }
        #endregion
        /// <summary>
        /// A process-wide static flag with no logic in this class.
        /// </summary>
        internal static bool b_SkinFlag = false;
        //List to Toast List
        internal static List<Define_ToastServer> List_RecommendApp = null;
        // 獨立儲存 GPG 與 Chrome 的 Toast 結構
        internal static Define_ToastServer Google_Play_Games_Item = null;
        /// <summary>
        /// These items stay null until assigned outside this class.
        /// </summary>
        internal static Define_ToastServer Google_Chrome_Item = null;
        //讀取 Toast Server 登錄檔限制
        internal static int GPG_MAX_DISPLAY_COUNT = 0;
        /// <summary>
        /// The counter limits default to 0 and false until they are set outside this class.
        /// </summary>
        internal static int GPG_INTERVAL_DAYS = 0;
        internal static bool GPG_TOAST_SHOW_FLAG = false;
        internal static int GC_MAX_DISPLAY_COUNT = 0;
        internal static int GC_INTERVAL_DAYS = 0;
        /// <summary>
        /// Each item has its own GC_ or GPG_ limits, matching the separate registry subkeys.
        /// </summary>
        internal static bool GC_TOAST_SHOW_FLAG = false;
        //Platform info
        internal static Struct_PlatformInfo PlatformInfo = null;
        /// <summary>
        /// A fixed 8-byte request, kept as a static array shared by the whole process.
        /// </summary>
        internal static byte[] CMD_PlatformInfo = { 0x05, 0x03, 0x01, 0x08, 0x00, 0x00, 0x00, 0x02 };
        /// <summary>
        /// Empty until assigned elsewhere.
        /// </summary>
        internal static string RecommendSupportedPlatform = string.Empty;
        //回傳 Client UserAction 的經過 Server 程式
        internal static byte[] CMD_ActionData = { 0x05, 0x03, 0x01, 0x08, 0x00, 0x00, 0x08, 0x01 };// After headerhas ActionData
        #region Registry Define
        //Toast Server RegKey
        internal const string TOAST_SERVER_REG_ROOT = @"SOFTWARE\PELRAVEL\PELRAVEL Center\ToastServer";
        /// <summary>
        /// Values passed as subKey to ReadToastRegistryValues and UpdateToastRegistryValues.
        /// </summary>
        internal const string GPG_REG_SUBKEY = "GPG";
        internal const string GC_REG_SUBKEY = "Google Chrome";
        /// <summary>
        /// These value names are shared by the reader and the writer, so changing one means data
        /// already stored on disk is no longer found.
        /// </summary>
        internal const string REG_KEY_DISPLAY_COUNT = "DisplayCount";
        internal const string REG_KEY_NEXT_DISPLAY = "NextDisplayTime";
        //Google Chrome
        internal const string REG_KEY_GC_OFFERED = "offered";
        #endregion
        /// <summary>
        /// 取得檔案的 SHA-256 雜湊值，回傳小寫 16 進位字串
        /// </summary>
        /// <param name="filePath">檔案完整路徑</param>
        /// <returns>Hex 小寫 Hash</returns>
        internal static async Task<string> GetFileSHA256Async(string filePath)
        {
            // The hash runs on a thread pool thread so the caller's thread, such as the UI thread,
            // is not blocked while the whole file is read.
            return await Task.Run(() =>
            {
                // The file is opened read-only; a missing or locked file throws, and the exception
                // comes out when the task is awaited.
                using (FileStream fs = File.OpenRead(filePath))
                using (var sha = System.Security.Cryptography.SHA256.Create())
                {
                    byte[] bytes = sha.ComputeHash(fs);
                    // BitConverter gives "AB-01" style text; removing the dashes and lowercasing
                    // gives "ab01", so a SHA-256 result is 64 lowercase hex characters.
                    string hex = BitConverter
                                    .ToString(bytes)
                                    .Replace("-", "")
                                    .ToLowerInvariant();
                    return hex;
                }
            });
        }
    }
}
