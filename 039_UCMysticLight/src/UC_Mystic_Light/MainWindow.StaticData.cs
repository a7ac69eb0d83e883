/*
 * Holds static data shared by every MainWindow instance: a raw byte buffer, a twelve-step rainbow
 * color table, registry key paths and one slot per WMI event watcher. Each field has a single copy
 * per process, so a value set through one control is seen by all others.
 */
using System.Management;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Threading;

namespace UC_Mystic_Light
{
    /// <summary>
    /// MainWindow.xaml 的互動邏輯
    /// </summary>
    public partial class MainWindow : UserControl
    {
        /// <summary>
        /// Starts as null, so any reader must handle the unset case before indexing.
        /// </summary>
        private static byte[] RAWBIOSData = null;

        /// <summary>
        /// Each row is red, green, blue, and the hue moves 30 degrees per row around the color
        /// wheel: row 0 is red, row 4 green and row 8 blue, and row 11 leads back to row 0.
        /// </summary>
        public static byte[,] RainbowColor = new byte[12, 3]
        {
            { 255,0,0 },            {255,127,0},            {255,255,0},
            {127,255,0},            {0,255,0},            {0,255,127},
            {0,255,255},            {0,127,255},            {0,0,255},
            {127,0,255},            {255,0,255},            {255,0,127}
        };

        internal static readonly string Path_Reg_DynamicLight = @"SOFTWARE\Microsoft\Lighting";

        /// <summary>
        /// Uses the same root as Path_Reg_DynamicLight, with a Devices subkey for one HID device
        /// added.
        /// </summary>
        internal static readonly string Path_Reg_DynamicLight_NB = @"SOFTWARE\Microsoft\Lighting\Devices\HID#VID_1462&PID_1565&Col02#6&19b73f07&0&0001#{4d1e55b2-f16f-11cf-88cb-001111000030}";
        private static string Project_Name = @"PELRAVEL Center\Component\Mystic Light";

        /// <summary>
        /// Each watcher field holds a System.Management WMI event subscription and stays null until
        /// one is assigned.
        /// </summary>
        private static ManagementEventWatcher RegEvent_AIControl_Watcher = null;
        private static ManagementEventWatcher RegEvent_Corsair_SDK_Watcher = null;
        private static ManagementEventWatcher RegEvent_MultiDevice_Watcher = null;
        private static ManagementEventWatcher RegEvent_LED_PreSync_Watcher = null;
        private static ManagementEventWatcher RegEvent_LED_Watcher = null;
        private static ManagementEventWatcher RegEvent_HueInfo_Watcher = null;
        private static ManagementEventWatcher RegEvent_NanoInfo_Watcher = null;
        private static ManagementEventWatcher RegEvent_GM31WDisplay = null;
        private static ManagementEventWatcher RegEvent_GM51WDisplay = null;
        private static ManagementEventWatcher RegEvent_VERSA300EliteDisplay = null;
        private static ManagementEventWatcher RegEvent_VERSAPRODisplay = null;
        private static ManagementEventWatcher RegEvent_StackButton_Refresh_Watcher = null;
        private static ManagementEventWatcher RegEvent_PerKey_UI_Refresh_Watcher = null;
        private static ManagementEventWatcher RegEvent_SSimulationData_Watcher = null;

        private static ManagementEventWatcher RegEvent_DynamicLight_Status_Watcher = null;

        private static ManagementEventWatcher RegEvent_Receice_API_Event_Watcher = null;
    }
}
