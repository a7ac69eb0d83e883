/*
 * Holds static state shared by every main window instance: feature-support flags that decide which
 * parts of the UI are shown, lock objects, a root key path and a single UDP socket. Three flags
 * (Game Booster, 6 GHz band, Mystic Light) start true and the rest start false. Nested helpers
 * give each SSID a stable line color, pass chart positions through, and pair a client's MAC
 * address with its name.
 */
using CS_CommonAPI;
using GalreLio;
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceProcess;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Web.UI.DataVisualization.Charting;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Resources;
using System.Windows.Media.Effects;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Web.Services.Description;
using System.Diagnostics.Contracts;
using System.Windows.Threading;
using System.Management;
using Windows.ApplicationModel.Resources.Core;
using System.Web.Script.Serialization;
using Windows.Devices.SmartCards;
using System.Security.Principal;
using System.Windows.Media.Media3D;
using System.Windows.Controls.Primitives;
using System.Runtime.Remoting.Messaging;
using System.Net.Http;
using System.Security.Policy;
using System.Windows.Baml2006;
using System.Windows.Markup;


namespace NorraNor
{
    public partial class NorraNor_MainWindow
    {
        #region Router
        /// <summary>
        /// Static, so one socket is shared by every NorraNor_MainWindow instance.
        /// </summary>
        private static Socket udpSocket = null;
        #endregion

        #region 判斷UI功能是否支援
        /// <summary>
        /// 判斷Game Booster，"已知的機種"會有 : bh027
        /// (MP510--->以後的機種都會有)。
        /// 若沒有此功能則隱藏。
        /// </summary>
        public static bool isGameBoosterSupport = true;

        /// <summary>
        /// 判斷 Wi-Fi 6E Band 功能
        /// 若支援：6GHz bands 能有發用
        /// 若不支援：沒有發用、且前端畫面隱藏
        /// </summary>
        public static bool is6GBandSupport = true;

        /// <summary>
        /// 判斷Mystic Light是否支援，"已知的機種"會有 : mp510/VigorLED。
        /// 若沒有此功能則隱藏。
        /// </summary>
        public static bool isMysticLightSupport = true;

        /// <summary>
        /// 判斷是否支援phase2，"已知的機種"會有 : phaseII(Sky1)
        /// phaseI 有 Traditional QoS
        /// phaseII 有 Bandwidth Limiter & Adaptive QoS
        /// 非phaseI 就 隱藏 Traditional QoS
        /// 非phaseII 就 隱藏 Bandwidth Limiter & Adaptive QoS
        /// </summary>
        public static bool isphase2Support = false;

        /// <summary>
        /// 判斷是否支援IMDA using Country Code。
        /// </summary>
        public static bool isIMDAusingCountry = false;


        /// <summary>
        /// 判斷是否為is_CN_Market，若是則視為不支援的功能，遮罩前端所顯示的內容！
        /// </summary>
        public static bool isChannelSupport = false;
        /// <summary>
        /// 判斷UI功能是否為InternetOnly，會影響菜單顯示。
        /// </summary>
        public static bool isInternetOnlySupport = false;

        /// <summary>
        /// 是否支援MeshWiFi
        /// </summary>
        public static bool isMeshWiFiSupport = false;
        /// <summary>
        /// 判斷UI功能是否支援WiFi PSC。
        /// WiFi 6E --- 6GHz
        /// </summary>
        public static bool isWiFiPSCSupport = false;

        /// <summary>
        /// 判斷UI功能是否為Advanced，會影響菜單顯示以及部分功能顯示。
        /// </summary>
        public static bool isAdvancedSupport = false;
        /// <summary>
        /// 是否啟用Multiple SSID
        /// </summary>
        public static bool isMutlipleSSIDupport = false;

        /// <summary>
        /// Each feature area gets its own static lock object, so locking one feature's section
        /// never blocks a thread that locks another.
        /// </summary>
        private static object PortForwardingLocker = new object();
        private static object ParentalControlLocker = new object();
        private static object TimeScheduleLocker = new object();
        private static object TraditionalQosLocker = new object();
        private static object BandwidthLimiterLocker = new object();
        private static object PELRAVELFirstLocker = new object();

        /// <summary>
        /// Because these are static, they serialize work across all window instances, not just
        /// within one.
        /// </summary>
        private static object locker_networkchange = new object();
        private static object locker_MainEntry = new object();

        /// <summary>
        /// Verbatim string, so the backslashes stay literal; the path starts at the SOFTWARE
        /// branch.
        /// </summary>
        private static string s_Root_Path = @"SOFTWARE\PELRAVEL\PELRAVEL Center";

        #endregion

        #region UI Color
        /// <summary>
        /// Static int, so one value is shared by all instances.
        /// </summary>
        static int _lockFlag = 0;
        /// <summary>
        /// 線的顏色
        /// </summary>
        public static class BaseSafeColor
        {
            /// <summary>
            /// 線的顏色
            /// </summary>
            public static readonly List<Color> BaseColor = new List<Color>(){
                                    Color.FromArgb(255, 255, 0  , 0 ),
                                    Color.FromArgb(255, 0  , 255, 0 ),
                                    Color.FromArgb(255, 0  , 0  , 255),
                                    Color.FromArgb(255, 255, 255, 0 ),
                                    Color.FromArgb(255, 0  , 255, 255),
                                    Color.FromArgb(255, 255, 0  , 255),
                                    Color.FromArgb(255, 255, 102, 0 ),
                                    Color.FromArgb(255, 255, 0  , 102),
                                    Color.FromArgb(255, 0  , 255, 102),
                                    Color.FromArgb(255, 102, 255, 0 ),
                                    Color.FromArgb(255, 102, 0  , 255),
                                    Color.FromArgb(255, 0  , 102, 255),
                                    Color.FromArgb(255, 255, 255, 102),
                                    Color.FromArgb(255, 102, 255, 255),
                                    Color.FromArgb(255, 255, 102, 255),
                                    Color.FromArgb(255, 255, 204, 0 ),
                                    Color.FromArgb(255, 255, 0  , 204),
                                    Color.FromArgb(255, 0  , 255, 204),
                                    Color.FromArgb(255, 204, 255, 0 ),
                                    Color.FromArgb(255, 204, 0  , 255),
                                    Color.FromArgb(255, 0  , 204, 255),
                                    Color.FromArgb(255, 255, 255, 204),
                                    Color.FromArgb(255, 204, 255, 255),
                                    Color.FromArgb(255, 255, 204, 255),
                                    };
            /// <summary>
            /// 紀錄使用的顏色
            /// </summary>
            private static Dictionary<string, Color> usedColor = new Dictionary<string, Color>();
            /// <summary>
            /// 索引值
            /// </summary>
            private static int index = 0;
            /// <summary>
            /// Gives each SSID a color that stays the same on every later call. An unused palette
            /// color is handed out first; after all 24 are taken, colors repeat in round-robin
            /// order. Because the dictionary is static, assignments persist for the life of the
            /// process.
            /// </summary>
            public static Color GetBaseColor(string _SSID)
            {
                // A repeated SSID returns its cached color at once, so duplicate calls never use
                // up palette entries. A null SSID makes the dictionary lookup throw
                // ArgumentNullException.
                if (usedColor.ContainsKey(_SSID))
                    return usedColor[_SSID];

                // Scans the palette in order, so the first new SSID gets red, the second green,
                // and so on.
                foreach (Color item in BaseColor)
                {
                    // ContainsValue is a linear search over the assigned colors, so each new SSID
                    // can cost up to 24 times the number of SSIDs already stored.
                    if (!usedColor.ContainsValue(item))
                    {
                        usedColor.Add(_SSID, item);
                        return item;
                    }
                }

                // Reached only when all 24 palette colors are taken. The 25th SSID gets
                // BaseColor[0] and the 26th gets BaseColor[1], so colors are then shared between
                // SSIDs.
                Color color = BaseColor[index];
                index++;
                // Wraps index back to 0 after BaseColor[23], keeping it in the range 0 to 23. The
                // 49th SSID starts the cycle again at red.
                if (index >= BaseColor.Count())
                    index = 0;
                // Caching the reused color makes later calls for this SSID skip both the scan and
                // the counter.
                usedColor.Add(_SSID, color);
                return color;
            }
        }

        /// <summary>
        /// An instance class, unlike the static color helper, so each object has its own position
        /// dictionary.
        /// </summary>
        public class BaseSafePosition
        {
            private Dictionary<Point, uint> usedPosition = new Dictionary<Point, uint>();

            /// <summary>
            /// Returns _point unchanged; the signal value plays no part in the result.
            /// </summary>
            public Point GetBasePosition(Point _point, uint _uSingal)
            {
                return _point;
            }
        }
        #endregion

          #region Class

        /// <summary>
        /// 客戶端資訊
        /// </summary>
        public class ClientInfo
        {
            /// <summary>
            /// Mac位址
            /// </summary>
            public string mac = "";
            /// <summary>
            /// 名稱
            /// </summary>
            public string name = "";

            /// <summary>
            /// 一般建構子
            /// </summary>
            /// <param name="_mac">Mac位址</param>
            /// <param name="_name">名稱</param>
            public ClientInfo(string _mac, string _name)
            {
                // Stores the arguments as given, so empty or null values pass straight through to
                // the fields.
                mac = _mac;
                name = _name;
            }
        }
        #endregion

    }
}
