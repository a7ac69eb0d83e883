/*
 * Holds process-wide state shared by the other classes: OS and HDR capability flags, the display
 * list, and the registry locations used by Class_Registry and Class_Watcher. Nothing here runs on
 * its own, so other code must fill these fields before they are read. For example, _DisplayInfo
 * must be set before HKLM_GetKeyTree, and HKC_Auto and RegPath must be set before the related
 * watchers start.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;


namespace API_HDR
{
    static class Class_variable
    {
        public const int MaxVersion = 22000;

        public static int OS_Version = -1;                              // 電腦作業系統版本號

        public static bool IsHDRSupport  = false;                       // 是否支援HDR
        public static bool IsStreamSupport = false;                     // 是否支援HDR串流

        public static bool IsListSupport = false;                       // 內建移除名單功能是否開啟

        public static bool IsHDREnable = false;                         // 是否已開啟HDR

        public static int Monitor_Count = 0;                            // 總共偵測到的監視器數量

        /// <summary>
        /// Starts as null. Class_Registry.HKLM_GetKeyTree calls FindAll on it, so it must be
        /// assigned before that call.
        /// </summary>
        public static List<DisplayInfo> _DisplayInfo = null;            // 顯示器資訊

        /// <summary>
        /// The name of a subkey of HKEY_USERS that Class_Watcher uses as the prefix of the video
        /// and DirectX watcher key paths.
        /// </summary>
        public static string HKC_Auto = string.Empty;

        public static int PlatformType = -1;

        /// <summary>
        /// An HKLM key path with no leading hive name. Class_Watcher appends \HDR to it to watch
        /// the SettingHDR value.
        /// </summary>
        public static string RegPath = string.Empty;


        /// <summary>
        /// The explicit Name on the contract and on each member keeps the serialized names fixed
        /// even if a field is renamed. Fields without DataMember would be left out.
        /// </summary>
        [DataContract(Name = "DisplayInfo")]
        public class DisplayInfo
        {
            [DataMember(Name = "DeviceFriendlyName")]
            public string DeviceFriendlyName;                           // 裝置友善名稱

            /// <summary>
            /// Class_Registry keeps a MonitorDataStore subkey when its name contains this text as a
            /// substring, not only when it matches exactly.
            /// </summary>
            [DataMember(Name = "MonitorID")]
            public string MonitorID;                                    // 監視器識別碼

            [DataMember(Name = "DeviceName")]
            public string DeviceName;                                   // 裝置名稱

            [DataMember(Name = "DevicePat")]
            public string DevicePat;                                    // 裝置位置

            [DataMember(Name = "Width")]
            public int Width;                                           // 解析度寬度

            [DataMember(Name = "Height")]
            public int Height;                                          // 解析度高度

            [DataMember(Name = "Number")]
            public int Number;                                          // 編號

            [DataMember(Name = "IsSupportHDR")]
            public bool IsSupportHDR;                                   // 是否支援HDR

            [DataMember(Name = "HDRStatus")]
            public bool HDRStatus;                                      // HDR是否開啟

            [DataMember(Name = "Primary")]
            public bool Primary;                                        // 是否為主要顯示器

            [DataMember(Name = "EDID")]
            public byte[] EDID;                                         // EDID資訊

            [DataMember(Name = "Registry")]
            public string Registry;                                     // 登錄檔內的路徑

            [DataMember(Name = "OutputType")]
            public string OutputType;                                   // DisplayPort-HDMI 代號
            
        }

    }
}
