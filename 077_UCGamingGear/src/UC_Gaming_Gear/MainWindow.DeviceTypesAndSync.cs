/*
 * Defines the device category and model codes the main window uses to track which gaming
 * peripheral is selected, and handles changes to a registry value named DeviceSync. When the
 * watcher fires and SetbyGear is false, the handler reads DeviceSync from a LocalMachine key and
 * matches it against four-character codes. If the matching mouse page is the one on screen, it
 * reloads that page's settings from the device and then refreshes its controls on the UI thread.
 * The value is then cleared through SetDeviceSync(""). When SetbyGear is true, the handler only
 * resets the flag. Open_PELRAVELCenter launches a custom URI chosen by a model string.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Drawing.Drawing2D;
using System.Net.NetworkInformation;
using Newtonsoft.Json;
using Microsoft.Win32;
using HidSharp;
using System.Resources;
using System.Runtime.InteropServices;
using Windows.UI.ViewManagement;
using System.Management;
using System.Windows.Threading;
using System.Windows.Media.TextFormatting;
using System.Timers;
using System.Windows.Media.Animation;
using System.Reflection.Emit;
using System.Runtime.InteropServices.WindowsRuntime;
using System.Windows.Media.Effects;
using System.CodeDom;
using System.Collections.Concurrent;
using System.Web;
using SharpDX.XInput;
using System.ComponentModel;

using System.Windows.Media.Media3D;
using HidSharp.Reports;
using CS_CommonAPI;
using System.Windows.Forms;
using System.Management.Instrumentation;
using System.Web.Util;
using System.Windows.Controls.Primitives;
using System.Windows.Resources;
using System.Management;
using System.Web.Management;
using System.Windows.Shell;

namespace UC_Gaming_Gear
{
    public partial class MainWindow : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Top-level category of the selected device. Error is 0, so it is also the value of any
        /// unassigned field of this type.
        /// </summary>
        public enum EnumDeviceType
        {
            Error = 0,
            Headset = 1,
            Mouse = 2,
            Keyboard = 3,
            GamePad = 4,
            B905D = 5,
            KC013 = 6,
            MEG381 = 7,
            G_Key = 8,
            B922 = 9,
            AIHMI = 10,

        }
        /// <summary>
        /// None and Headset_None equal Error (0), so a test against any of the three matches the
        /// same value. A switch also can't list two of them as separate case labels, because the
        /// compiler rejects duplicate constants.
        /// </summary>
        public enum EnumHeadsetType
        {
            Error = 0,
            // No headset, as some pages name it.
            None = Error,
            Headset_None = Error,
            GH50 = 1,
            GH70 = 2,
            GH61 = 3,
            GH40ENC = 4,
            GH50W = 5,
            MAESTRO300 = 6,
            MAESTRO500 = 7
        }
        /// <summary>
        /// Every member has an explicit number, so adding or reordering names leaves existing
        /// values unchanged. Wireless models have separate Mouse and Dongle entries for the two
        /// ways they connect. The sync handler groups them, for example GM51W_Mouse and
        /// GM51W_Dongle under codes 0D5B and 0D5C.
        /// </summary>
        public enum EnumMouseType
        {
            Error = 0,
            GM08 = 1,
            DM07 = 2,
            GM11 = 3,
            GM20 = 4,
            GM30 = 5,
            GM31 = 6,
            GM31W_Mouse = 7,
            GM31W_Dongle = 8,
            GM50 = 9,        
            GM60 = 10,
            GM70_ND = 11,
            GM70_TI = 12,
            GM70_NDWL = 13,
            GM70_TIWL = 14,
            GM20Elite = 15,
            GM41 = 16,
            GM41Wired = 17,
            GM41Wireless = 18,
            GM41Wired_STALKER2 = 19,
            GM41Wireless_STALKER2 = 20,
            GM51 = 21,
            GM51W_Mouse =22,
            GM51W_Dongle = 23,
            VERSA300Elite_Mouse = 24,
            VERSA300Elite_Dongle = 25,
            VERSA300Elite_MLG_Mouse = 26,
            VERSA300Elite_MLG_Dongle = 27,
            VERSAPRO_WIRELESS_Mouse = 28,
            VERSAPRO_WIRELESS_Dongle = 29,
            VERSA3008K_Mouse = 30,
            VERSA3008K_Dongle = 31,
            VERSA5008K_Mouse = 32,
            VERSA5008K_Dongle = 33
        }
        /// <summary>
        /// Values 1 to 16 are the current keyboards. Values 17 and above continue the same explicit
        /// numbering, so none of them collides with a current model.
        /// </summary>
        public enum EnumKeyboardType
        {
            Error = 0,
            GK50 = 1,
            GK50_LP = 2,
            GK50_LPTKL = 3,
            GK71_Sonic = 4,
            GK50_Elite = 5,
            GK70 = 6,
            GK80 = 7,
            GK41 = 8,
            GK41_Lite = 9,
            GK41_STALKER2 = 10,
            GK50_EliteTKL = 11,
            STRIKE600 = 12,
            STRIKEPRO_Keyboard = 13,
            STRIKEPRO_Dongle = 14,
            STRIKE700_Keyboard = 15,
            STRIKE700_Dongle = 16,
            // Older keyboards that some pages still test for; none is detected.
            Keyboard_GK50 = 17,
            GK50Z = 18,
            GK50_RGB = 19,
            GK50_RGB_Dual = 20,
            KB_Type_GK50Z_US = 21,
            KB_Type_GK50Z_DE = 22,
            KB104_Normal = 23,
            STK = 24,
            StrikePro = 25,
            Strike_Pro = 26,
            Strike_Pro_BLKRGB = 27,
            Strike_PRO_USB = 28,
            Strike_PRO_WIRELESS = 29,
            Strike_KR = 30,
            StrikeGS40 = 31,
            StrikeGS65 = 32,
            PELRAVEL_Strike_RGB = 33,
            PELRAVEL_Strike_Black = 34,
            FormosaIIIRGB = 35,
            Interceptor_Streak = 36,
            GearKBMouse = 37,
        }
        /// <summary>
        /// Wired and wireless connections of one pad are distinct values, so code that cares only
        /// about the model has to test both.
        /// </summary>
        public enum EnumGamePadType
        {
            Error = 0,
            Force_Pro_wired = 1,
            Force_Pro_wireless = 2,
            GC300W_wired = 3,
            GC300W_wireless = 4,
            // The name the main window's initial value uses.
            GamePad_ForceProWireless = Force_Pro_wireless,
        }
        /// <summary>
        /// Each single-model enum from here on has the same shape: Error and NULL both 0 for no
        /// device, and 1 for the one model.
        /// </summary>
        public enum EnumB905DType
        {
            Error = 0,
            // The detection code also tests for no device under this name.
            NULL = Error,
            B905D = 1,
        }
        public enum EnumKC013Type
        {
            Error = 0,
            // The detection code also tests for no device under this name.
            NULL = Error,
            KC013 = 1,
        }
        public enum EnumMEG381Type
        {
            Error = 0,
            // The detection code also tests for no device under this name.
            NULL = Error,
            MEG381 = 1,
        }
        public enum Enum_G_Key_Type
        {
            Error = 0,
            // The detection code also tests for no device under this name.
            NULL = Error,
            G_Key = 1,
        }
        public enum EnumB922Type
        {
            Error = 0,
            // The detection code also tests for no device under this name.
            NULL = Error,
            B922 = 1,
        }
        public enum EnumAIHMIType
        {
            Error = 0,
            // The detection code also tests for no device under this name.
            NULL = Error,
            AIHMI = 1,
        }
        /// <summary>
        /// Sequential layout matching the Windows power-broadcast setting structure: the setting's
        /// GUID, the data length, and the first data byte.
        /// </summary>
        private struct POWERBROADCAST_SETTING
        {
            public Guid PowerSetting;
            public int DataLength;
            public byte Data;
        }
        /// <summary>
        /// Built from the standard Guid parts: one 32-bit value, two 16-bit values and eight bytes.
        /// Static, so every MainWindow instance shares it.
        /// </summary>
        private static Guid GUID_CONSOLE_DISPLAY_STATE = new Guid(0x6fe69556, 0x704a, 0x47a0, 0x8f, 0x24, 0xc2, 0x8d, 0x93, 0x6f, 0xda, 0x47);
        /// <summary>
        /// 5242880 is 5 × 1024 × 1024, which is 5 MiB if counted in bytes.
        /// </summary>
        private static int Log_MaxSize = 5242880;
        /// <summary>
        /// Holds one device ID string. The private setter means it can only be set through the
        /// constructor.
        /// </summary>
        class USBDeviceInfo
        {
            public USBDeviceInfo(string deviceID)
            {
                this.DeviceID = deviceID;
            }
            public string DeviceID { get; private set; }
        }
        /// <summary>
        /// Has the same signature as the EventArrived handler of ManagementEventWatcher, so
        /// DeviceChange_EventWatcher fits both.
        /// </summary>
        public delegate void Delegate_EventWatcher(object sender, EventArrivedEventArgs e);
        /// <summary>
        /// ManagementEventWatcher raises EventArrived on a thread other than the UI thread. This is
        /// why the device reads below run directly, while the UI refreshes go through
        /// Dispatcher.Invoke.
        /// </summary>
        private void DeviceChange_EventWatcher(object sender, EventArrivedEventArgs e)
        {
            try
            {
                // A true SetbyGear means the change is treated as this program's own. The else
                // branch resets the flag, skips any reload and leaves DeviceSync as it is.
                if (!SetbyGear)
                {
                    RegistryKey rk = RegistryKey.OpenBaseKey(Microsoft.Win32.RegistryHive.LocalMachine, Microsoft.Win32.RegistryView.Registry64).OpenSubKey("SOFTWARE\\Wow6432Node\\PELRAVEL\\PELRAVEL Center\\Component\\Gaming Gear".Replace(@"\", @"\\"));
                    // If the key or the value is missing, OpenSubKey or GetValue returns null. The
                    // chained call then throws, and the catch below logs it, so nothing is
                    // reloaded or cleared.
                    string DeviceSync = rk.GetValue("DeviceSync").ToString();

                    // Each case reloads only when four things hold: the device type and model
                    // match, the page instance exists, and that instance is the page on screen. A
                    // code for a model that isn't displayed, or a code that matches no case, is
                    // dropped. It is still cleared below.
                    switch (DeviceSync)
                    {
                        case "0D51":
                            {
                                if ((DeviceType == EnumDeviceType.Mouse) && (MouseType == EnumMouseType.GM51) && (DataCenter._GM51 != null) && (DataCenter._MainWindow.UserControl_DevicePage == DataCenter._GM51))
                                {
                                    // The device is read first, on the watcher thread.
                                    // Dispatcher.Invoke then blocks until the UI thread has
                                    // rebuilt the controls from the refreshed profile, so the UI
                                    // never shows data older than the read.
                                    DataCenter._GM51.LoadDataFromDevice();
                                    Dispatcher.Invoke(new Action(delegate ()
                                    {
                                        DataCenter._GM51.UILoadDataFromProfile();
                                    }));
                                }
                                break;
                            }
                        // The two codes correspond to the Mouse and Dongle connections of one
                        // model, which share one page.
                        case "0D5B":
                        case "0D5C":
                            {
                                if ((DeviceType == EnumDeviceType.Mouse) && (MouseType == EnumMouseType.GM51W_Mouse || MouseType == EnumMouseType.GM51W_Dongle) && (DataCenter._GM51W != null) && (DataCenter._MainWindow.UserControl_DevicePage == DataCenter._GM51W))
                                {
                                    DataCenter._GM51W.LoadDataFromDevice();
                                    Dispatcher.Invoke(new Action(delegate ()
                                    {
                                        DataCenter._GM51W.UILoadDataFromProfile();
                                    }));
                                }
                                break;
                            }

                        case "0D4B":
                        case "0D4C":
                            {
                                if ((DeviceType == EnumDeviceType.Mouse) && (MouseType == EnumMouseType.GM41Wired || MouseType == EnumMouseType.GM41Wireless) && (DataCenter._GM41W != null) && (DataCenter._MainWindow.UserControl_DevicePage == DataCenter._GM41W))
                                {
                                    // For GM41 pages the handler only re-reads the sensor profile
                                    // through the main window's device object. No UI refresh is
                                    // invoked here, unlike the GM51 and GM31 cases.
                                    DataCenter._MainWindow.Device_Mouse_GM41W.GetProfile_Sensor();
                                }
                                break;
                            }
                        case "04E2":
                        case "4518":
                            {
                                if ((DeviceType == EnumDeviceType.Mouse) && (MouseType == EnumMouseType.GM41Wired_STALKER2 || MouseType == EnumMouseType.GM41Wireless_STALKER2) && (DataCenter._GM41W_STALKER2 != null) && (DataCenter._MainWindow.UserControl_DevicePage == DataCenter._GM41W_STALKER2))
                                {
                                    DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.GetProfile_Sensor();
                                }
                                break;
                            }
                        // Three codes cover the wired GM31 and both GM31W connections, since all
                        // three models share the _GM31_GM31W page.
                        case "0D31":
                        case "0D3B":
                        case "0D3C":
                            {
                                if ((DeviceType == EnumDeviceType.Mouse) && (MouseType == EnumMouseType.GM31 || MouseType == EnumMouseType.GM31W_Mouse || MouseType == EnumMouseType.GM31W_Dongle) && (DataCenter._GM31_GM31W != null) && (DataCenter._MainWindow.UserControl_DevicePage == DataCenter._GM31_GM31W))
                                {
                                    DataCenter._GM31_GM31W.LoadDataFromDevice();
                                    Dispatcher.Invoke(new Action(delegate ()
                                    {
                                        DataCenter._GM31_GM31W.UILoadDataFromProfile();
                                    }));
                                }
                                break;
                            }
                    }

                    // The value is cleared whether or not a case matched, so a stale code isn't
                    // handled again on the next change event.
                    SetDeviceSync("");
                }
                else
                {
                    SetbyGear = false;
                }
            }
            catch (Exception ex)
            {
                // Concatenating a null InnerException yields an empty string, so the log entry is
                // still written when there is no inner exception.
                string log02 = "\n\n\t[ ERROR ]\n\tFunction : DeviceChange_EventWatcher\n\tInnerException : " + ex.InnerException + "\n\tSource : " + ex.Source + "\n\tMessage : " + ex.Message + "\n";
                DataCenter._MainWindow.WriteLog(log02);

            }
        }
        /// <summary>
        /// One static Random shared by all instances, created once when the type is initialized.
        /// </summary>
        private static readonly Random rnd = new Random();
        /// <summary>
        /// Static and null at start, so at most one watcher reference is kept across all MainWindow
        /// instances.
        /// </summary>
        private static ManagementEventWatcher Reg_DeviceSync_Watcher = null;
        /// <summary>
        /// Because the method is async void, callers can't await it and exceptions don't reach
        /// them; it returns to the caller at its first await. For example, "Gaming Mode" opens the
        /// scheme's gaming-mode path, and "none" opens the scheme with an empty path. An
        /// unrecognized string matches no case and launches nothing.
        /// </summary>
        public async void Open_PELRAVELCenter(string model)
        {
            switch (model)
            {
                case "Gaming Gear":
                    await Windows.System.Launcher.LaunchUriAsync(new System.Uri("pelravel-mc:gaming-gear"));
                    break;
                case "Gaming Mode":
                    await Windows.System.Launcher.LaunchUriAsync(new System.Uri("pelravel-mc:gaming-mode"));
                    break;
                case "AI Engine":
                    await Windows.System.Launcher.LaunchUriAsync(new System.Uri("pelravel-mc:ai-engine"));
                    break;
                case "Live Update-Advanced":
                    await Windows.System.Launcher.LaunchUriAsync(new System.Uri("pelravel-mc:update_advanced"));
                    break;
                case "none":
                    await Windows.System.Launcher.LaunchUriAsync(new System.Uri("pelravel-mc:"));
                    break;
            }
        }
    }
}
