/*
 * Holds static state shared by every MainWindow instance: a raw BIOS byte buffer, a path-like
 * project name, ten WMI event watcher slots, a handler delegate and enums for sync style,
 * button-array changes and per-key direction. The define must come before the using directives,
 * and it applies only to this source file.
 */
#define USE_BIO_PWM_EXTENSION

using CommonAPI;
using CommonAPI.IO_Control;
using CommonAPI.Mystic_Light;
using CommonAPI.Mystic_Light.Corsair_SDK_Control;
using CommonAPI.Systax;
using Microsoft.Win32;
using Mystic_Light_SDK;
using Mystic_Light_SDK.CORSAIR;
using Newtonsoft.Json;
using System.Management;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using static CommonAPI.CommonUtility;
using static CommonAPI.IOCTRL_Control;
using static CommonAPI.Mystic_Light.Fixed_Component;
using static CommonAPI.Mystic_Light.TP22_LED_Control;
using static CommonAPI.Monitor_Control;
using static CommonAPI.I2C_Control.M24C64;
using static CommonAPI.I2C_Control.IT5702;
using static CommonAPI.I2C_Control.M24C64RAW;
using Kernel_Driver_Utility;
using System.Collections.Concurrent;
using Kernel_Driver_Utility;
using Ryzen_Control_API;
using Ryzen_Control_API.AMD;
using static Kernel_Driver.Utility;
using static CommonAPI.Mystic_Light.Key_Definition;

namespace UC_Dynamic
{
    /// <summary>
    /// MainWindow.xaml 的互動邏輯
    /// </summary>
    public partial class MainWindow : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Static and null until something assigns it, so any reader must handle the null case.
        /// </summary>
        private static byte[] RAWBIOSData = null;
        #region -- 全域變數 --
        /// <summary>
        /// The verbatim @ string keeps each backslash literal, so the path separators need no
        /// escaping.
        /// </summary>
        private static string Project_Name = @"PELRAVEL Center\Component\Mystic Light";
        #endregion

        #region -- 狀態註冊表觸發器 --
        /// <summary>
        /// Each watcher field starts null and is static, so one set of watchers exists per process
        /// rather than one per window.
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
        private static ManagementEventWatcher RegEvent_PerKey_UI_Refresh_Watcher = null;
        #endregion
        #region -- 自定義事件代理 --
        /// <summary>
        /// The signature matches the ManagementEventWatcher.EventArrived handler, so one method can
        /// serve any of these watchers.
        /// </summary>
        public delegate void Delegate_EventWatcher(object sender, EventArrivedEventArgs e);
        /// <summary>
        /// The values start at zero, so Off is 0, Flashing is 9 and CPUTemp is 11.
        /// </summary>
        private enum AllSyncStyle { Off, Rainbow, ColorShift, Lapped, Sequence, MusicMovie, Music, Marquee, Breathing, Flashing, NoAnimation, CPUTemp };
        private enum ResetBtArray { Insert, Remove };
        public enum Enum_PerKey_Direction { Up, Down, Left, Right };
        #endregion
    }
}
