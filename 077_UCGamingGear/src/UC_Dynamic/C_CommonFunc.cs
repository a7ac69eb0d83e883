/*
 * Watches WMI for two kinds of event and holds the program's shared static state. Power events
 * update DataCenter.PowerSavingMode_GM31W, which is set on suspend and cleared on automatic
 * resume. A registry-value watcher forwards changes to a caller-supplied callback, and only one
 * such watcher exists at a time. DataCenter gathers the main window, per-device user controls,
 * command byte arrays, bitmaps, flags and Win32 message constants that other classes read and
 * write. InitPowerEvents must run before Stop, which uses the watcher it creates.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using CS_CommonAPI;
using System.Management;


namespace UC_Dynamic
{
    /// <summary>
    /// C_WatcherHandler 的摘要描述
    /// </summary>
    static class C_WatcherHandler
    {
        #region 
        /// <summary>
        /// Same signature as EventArrivedEventHandler, so an instance's Invoke can be attached to
        /// EventArrived directly.
        /// </summary>
        public delegate void Delegate_EventWatcher(object sender, EventArrivedEventArgs e);

        /// <summary>
        /// Keys are Win32_PowerManagementEvent EventType codes written as text. Only "Entering
        /// Suspend" and "Resume Automatic" lead to action; an unmapped value passes through as its
        /// raw text and matches neither.
        /// </summary>
        static readonly Dictionary<string, string> powerValues = new Dictionary<string, string>()
        {
            {"4", "Entering Suspend"},
            {"7", "Resume from Suspend"},
            {"10", "Power Status Change"},
            {"11", "OEM Event"},
            {"18", "Resume Automatic"}
        };

        private static ManagementEventWatcher PowerEventWatcher;

        #region Power事件
        public static void InitPowerEvents()
        {
            // The query names only the event class, in the root\CIMV2 namespace. The handler runs
            // on a WMI thread rather than the UI thread.
            WqlEventQuery q = new WqlEventQuery();
            ManagementScope scope = new ManagementScope(@"root\CIMV2");

            q.EventClassName = "Win32_PowerManagementEvent";
            PowerEventWatcher = new ManagementEventWatcher(scope, q);

            PowerEventWatcher.EventArrived += new EventArrivedEventHandler(PowerEventArrive);
            PowerEventWatcher.Start();
        }

        private static void PowerEventArrive(object sender, EventArrivedEventArgs e)
        {
            try
            {
                // Every non-null property of the event is converted to text and looked up, so
                // matching is not tied to one named property.
                foreach (var a in e.NewEvent.Properties)
                {
                    if (a == null || a.Value == null)
                        continue;

                    string EventStr = powerValues.ContainsKey(a.Value.ToString()) ? powerValues[a.Value.ToString()] : a.Value.ToString();

                    if (EventStr == "Entering Suspend")
                    {
                        DataCenter._MainWindow.WriteLog("Entering Suspend");

                        // If a process with this name is running, return ends the whole handler,
                        // so later properties are not examined and the flag keeps its value.
                        if (Process.GetProcessesByName("LEDKeeper2").Length != 0)
                            return;

                        // The flag is set before the dispatcher call. Invoke blocks this WMI
                        // thread until the UI thread has read DeviceList, which belongs to the
                        // window.
                        DataCenter.PowerSavingMode_GM31W = true;
                        DataCenter._MainWindow.Dispatcher.Invoke(new Action(() =>
                        {
                            if (DataCenter._MainWindow.DeviceList.Contains("VID_0DB0&PID_0D3B"))
                                DataCenter.PowerSavingMode_GM31W = true;

                            else if (DataCenter._MainWindow.DeviceList.Contains("VID_0DB0&PID_0D3C"))
                                DataCenter.PowerSavingMode_GM31W = true;
                        }));

                    }
                    else if (EventStr == "Resume Automatic")
                    {
                        DataCenter._MainWindow.WriteLog("Resume Automatic");

                        if (Process.GetProcessesByName("LEDKeeper2").Length != 0)
                            return;

                        // Automatic resume clears the flag that the suspend branch set.
                        DataCenter.PowerSavingMode_GM31W = false;

                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception raised while handling the event, including one from the dispatcher
                // call, is logged through the main window instead of escaping to the WMI thread.
                DataCenter._MainWindow.WriteLog(ex.Message);
            }
        }

        public static void Stop()
        {
            // Precondition: InitPowerEvents has run; otherwise PowerEventWatcher is null and this
            // call throws.
            PowerEventWatcher.Stop();
        }
        #endregion

        /// <summary>
        /// The single registry watcher; StartWatcher replaces it and StopWatcher clears it.
        /// </summary>
        static ManagementEventWatcher Reg_B922TouchPanel_GG_Watcher = null;

        /// <summary>
        /// Makes text safe inside a single-quoted WQL literal by doubling backslashes and escaping
        /// quotes; null or empty gives an empty string. Example: a'b\c becomes a\'b\\c.
        /// </summary>
        private static string EscapeWqlString(string value)
        {
            if (string.IsNullOrEmpty(value))
                return "";
            return value.Replace("\\", "\\\\").Replace("'", "\\'");
        }

        /// <summary>
        /// The callback is recognised by looking for the text anywhere in its MethodInfo string;
        /// any other callback is silently ignored. An existing watcher is stopped and disposed
        /// before a new one is built, so only the latest ValueName and callback stay subscribed.
        /// </summary>
        public static void StartWatcher(Delegate_EventWatcher In_CallbackFun, string ValueName)
        {
            string iMethodName = Convert.ToString(In_CallbackFun.Method);
            if (iMethodName.IndexOf("B922TouchPanel_GG_EventWatcher") > -1)
            {
                if (Reg_B922TouchPanel_GG_Watcher == null)
                {
                    // The hive and key path are fixed. The path's backslashes are doubled because
                    // WQL string literals treat a backslash as an escape; only ValueName comes
                    // from the caller.
                    WqlEventQuery _Query = new WqlEventQuery("SELECT * FROM RegistryValueChangeEvent WHERE Hive = 'HKEY_LOCAL_MACHINE' " +
                                                "AND KeyPath = '" + "SOFTWARE\\WOW6432Node\\PELRAVEL\\PELRAVEL Center\\Component\\Gaming Gear\\MEG_HMI\\MEG Trident X2 HMI".Replace("\\", "\\\\") + "' AND ValueName = '" + EscapeWqlString(ValueName) + "'");

                    Reg_B922TouchPanel_GG_Watcher = new ManagementEventWatcher(_Query);
                    // Passing the delegate's Invoke as a method group turns it into an
                    // EventArrivedEventHandler.
                    Reg_B922TouchPanel_GG_Watcher.EventArrived += In_CallbackFun.Invoke;
                    Reg_B922TouchPanel_GG_Watcher.Start();
                }
                else
                {
                    Reg_B922TouchPanel_GG_Watcher.Stop();
                    Reg_B922TouchPanel_GG_Watcher.Dispose();
                    Reg_B922TouchPanel_GG_Watcher = null;

                    WqlEventQuery _Query = new WqlEventQuery("SELECT * FROM RegistryValueChangeEvent WHERE Hive = 'HKEY_LOCAL_MACHINE' " +
                                                "AND KeyPath = '" + "SOFTWARE\\WOW6432Node\\PELRAVEL\\PELRAVEL Center\\Component\\Gaming Gear\\MEG_HMI\\MEG Trident X2 HMI".Replace("\\", "\\\\") + "' AND ValueName = '" + EscapeWqlString(ValueName) + "'");
                    Reg_B922TouchPanel_GG_Watcher = new ManagementEventWatcher(_Query);
                    Reg_B922TouchPanel_GG_Watcher.EventArrived += In_CallbackFun.Invoke;
                    Reg_B922TouchPanel_GG_Watcher.Start();
                }
            }
        }

        /// <summary>
        /// Unlike StartWatcher, which finds the text anywhere in the method's signature string,
        /// this needs MethodName to begin with it, so callers pass the bare method name. The call
        /// does nothing when no watcher is running.
        /// </summary>
        public static void StopWatcher(string MethodName)
        {
            if (MethodName.IndexOf("B922TouchPanel_GG_EventWatcher") == 0 && Reg_B922TouchPanel_GG_Watcher != null)
            {
                Reg_B922TouchPanel_GG_Watcher.Stop();
                Reg_B922TouchPanel_GG_Watcher.Dispose();
                Reg_B922TouchPanel_GG_Watcher = null;
            }
        }
        #endregion
    }

    #region DataCenter
    /// <summary>
    /// Process-wide static state shared by the user controls, the main window and the watcher class
    /// above; fields start at the values shown and are assigned elsewhere.
    /// </summary>
    static class DataCenter
    {
        #region 靜態常數
        internal static int ComponentID;
        internal static string ComponentName = "Gaming Gear";
        internal static string[] FeatureName = { "Gaming Gear" };
        internal static string[] DisplayName = { "Gaming Gear" };

        internal static CommandHandler       Transfer_ToUI               = null;
        internal static Struct_PlatformInfo  PlatformInfo;

        internal static Stack<UserControl>  _PopWindow_Stack      = null;

        /// <summary>
        /// References to device views; each stays null until some other code assigns it.
        /// </summary>
        internal static UC_GH5070            _GH5070 = null;
        internal static UC_GH61              _GH61 = null;
        internal static UC_GM6070            _GM6070 = null;
        internal static UC_GM50              _GM50 = null;
        internal static UC_GM30              _GM30 = null;
        internal static UC_GM20              _GM20 = null;
        internal static UC_GM11              _GM11 = null;
        internal static UC_GM08              _GM08 = null;
        internal static UC_GM20Elite         _GM20Elite = null;
        internal static UC_GM41              _GM41 = null;
        internal static UC_GM41W             _GM41W = null;
        internal static UC_GM31_GM31W        _GM31_GM31W = null;
        internal static UC_GM51              _GM51 = null;
        internal static UC_GM51W             _GM51W = null;
        internal static UC_GH40_ENC          _GH40ENC = null;
        internal static UC_GH50W             _GH50W = null;
        internal static UC_Slider_Style_MouseDPI _Slider_Style_MouseDPI = null;
        internal static UC_GK7080            _GK7080 = null;
        internal static UC_GK50              _GK50 = null;
        internal static UC_GK50LP_All        _GK50LP_All = null;
        internal static UC_B905D             _B905D = null;
        internal static UC_KC013             _KC013 = null;
        internal static UC_MEG381CQR         _MEG381 = null;
        internal static UC_G_Key             _G_Key = null;
        internal static UC_MEG_HMI           _MEG_HMI = null;

        internal static String[] Array_StrValue = null;
        /// <summary>
        /// Static initialisers run in textual order, so InstallPath is read from the registry
        /// before List_FileContent uses it. The file name is appended with no separator, so the
        /// path must end with one.
        /// </summary>
        internal static String   InstallPath     = C_Registry.GetExternKeyValue("SOFTWARE\\Wow6432Node\\PELRAVEL\\PELRAVEL Center\\Component\\SDK\\", "WorkDir");
        internal static List<String> List_FileContent = C_File.GetFileContent_List(InstallPath + @"Data\Device.dat");

        internal static UC_Device _Device = null;
        internal static MainWindow _MainWindow = null;

        /// <summary>
        /// Shared mutable arrays; changing an element changes it for every code path that sends
        /// that command.
        /// </summary>
        internal static byte[] CMD_ShowDevice = { 0x02, 0x00, 0x00, 0x01, 0xFF, 0xFF, 0xFF, 0x05 };
        internal static byte[] CMD_GotoLiveUpdate = { 0x02, 0x00, 0x00, 0x01, 0xFF, 0xFF, 0xFF, 0x07 };
        internal static byte[] CMD_WndProc_S3S4 = { 0x02, 0x00, 0x00, 0x01, 0xFF, 0xFF, 0xFF, 0x0B };
        internal static byte[] CMD_Gear_GM70Detect = { 0x02, 0x00, 0x00, 0x01, 0xFF, 0xFF, 0xFF, 0x11 };
        internal static byte[] CMD_Set_Gaming_ModeOn = { 0x05, 0x05, 0x05, 0x05, 0x05, 0x55, 0x44, 0x09 };
        internal static byte[] CMD_Set_Performance_On = { 0x05, 0x05, 0x05, 0x05, 0x05, 0x55, 0x44, 0x0A };
        internal static byte[] CMD_Set_Silent_On = { 0x05, 0x05, 0x05, 0x05, 0x05, 0x55, 0x44, 0x0B };
        internal static byte[] CMD_PELRAVELAfterburner = { 0x02, 0x00 };
        internal static byte[] CMD_CC_Engine_Data_Cur = { 0x05, 0x03, 0x01, 0x08, 0x01, 0x00, 0x00, 0x01 };
        internal static byte[] CMD_TransferCMD = { 0x05, 0x03, 0x01, 0x08, 0x01, 0x00, 0x01, 0x01 };
        internal static byte[] CMD_Temperature = { 0x10, 0x00 };
        internal static byte[] CMD_ThermalA = { 0x10, 0x01 };
        internal static byte[] CMD_ThermalB = { 0x10, 0x02 };
        internal static byte[] CMD_SelectThermal = { 0x10, 0x03 };
        internal static byte[] CMD_SyncMode = { 0x10, 0x04 };
        internal static byte[] CMD_KnobController = { 0x03, 0x01 };
        internal static byte[] CMD_MEG381_KC = { 0x03, 0x02 };
        internal static byte[] CMD_G_Key_Controller = { 0x03, 0x03 };
        internal static byte[] CMD_LanneRia = { 0x03, 0x04 };
        internal static byte[] CMD_DownloadImage = { 0x09, 0x02 };
        internal static byte[] CMD_GM08InatallDriver = { 0x02, 0x01 };
        internal static byte[] CMD_GM08SetDPILevel = { 0x02, 0x02 };
        internal static byte[] CMD_GM08SetDPIData = { 0x02, 0x03 };
        internal static byte[] CMD_DM07SetDPILevel = { 0x02, 0x04 };
        internal static byte[] CMD_DM07SetDPIData = { 0x02, 0x05 };
        internal static byte[] CMD_SetLowbatteryTemp = { 0x04, 0x01 };
        internal static byte[] CMD_SetLowbatteryProfile = { 0x04, 0x02 };
        internal static Struct_CC_Engine SM_CC_Engine = new Struct_CC_Engine();

        internal static byte[] CheckBox_ExpandSwitch_Checked = { 0x09, 0x09, 0x09, 0x09, 0xFF, 0xFF, 0xFF, 0x03 };
        internal static byte[] CheckBox_ExpandSwitch_Unchecked = { 0x09, 0x09, 0x09, 0x09, 0xFF, 0xFF, 0xFF, 0x04 };
        internal static byte[] CMD_Change_UIStyle_Dark = { 0x09, 0x09, 0x09, 0x09, 0xFF, 0xFF, 0xFF, 0x05 };
        internal static byte[] CMD_Change_UIStyle_Light = { 0x09, 0x09, 0x09, 0x09, 0xFF, 0xFF, 0xFF, 0x06 };
        internal static byte[] CMD_Change_UIStyle_Language = { 0x09, 0x09, 0x09, 0x09, 0xFF, 0xFF, 0xFF, 0x07 };

        internal static byte[] CMD_USB_CreationEvent = { 0x05, 0x03, 0x01, 0x08, 0x09, 0x09, 0x00, 0x01 };
        internal static byte[] CMD_USB_DeletionEvent = { 0x05, 0x03, 0x01, 0x08, 0x09, 0x09, 0x00, 0x02 };

        internal static byte[] CMD_SetLED_DPISync = { 0x00, 0x01 };
        internal static byte[] CMD_SetLED_PreSync = { 0x00, 0x03 };
        internal static byte[] CMD_UpdateFW = { 0x01, 0x01 };
        internal static byte[] CMD_ExeZip = { 0x01, 0x02, 0x00 };
        internal static byte[] CMD_ExeB922Zip = { 0x01, 0x03 };
        internal static byte[] CMD_GetVersionB922 = { 0x01, 0x04 };
        internal static byte[] CMD_SetVersionB922 = { 0x01, 0x05 };
        internal static byte[] CMD_ResetB922TouchPanel = { 0x01, 0x06 };

        internal static int IntLoop = 0;
        internal static int IntLoop_Headset = 0;

        internal static System.Drawing.Bitmap image = null;
        internal static System.Drawing.Bitmap image_M_10 = null;
        internal static System.Drawing.Bitmap image_M_20 = null;
        internal static System.Drawing.Bitmap image_M_30 = null;

        internal static System.Drawing.Bitmap Headset_image = null;
        internal static System.Drawing.Bitmap Headset_image_M_10 = null;
        internal static System.Drawing.Bitmap Headset_image_M_20 = null;
        internal static System.Drawing.Bitmap Headset_image_M_30 = null;
        internal static System.Drawing.Bitmap Headset_image_M_40 = null;

        internal static List<String> _ListDevice = new List<string>();

        internal static byte Alpha = 0x00;

        /// <summary>
        /// Written by PowerEventArrive on the WMI thread and read elsewhere.
        /// </summary>
        internal static bool PowerSavingMode_GM31W = false;
        internal static bool PowerSavingMode_GM51W = false;

        internal static bool SDKInit_GH50 = false;

        internal static string CurrentLowBatteryDevice = "";
        internal static byte[] CMD_SendUWP_Version = { 0x05, 0x03, 0x01, 0x08, 0x07, 0x00, 0x00, 0x06 };
        internal static byte[] CMD_ActionData = { 0x05, 0x03, 0x01, 0x08, 0x00, 0x00, 0x08, 0x01 };
        internal static byte[] GG_WRITE_LOG = { 0x01 };

        #endregion

        #region WndProc
        /// <summary>
        /// Standard Win32 message and power-broadcast codes. PBT_APMRESUMESUSPEND (7) and
        /// PBT_APMRESUMEAUTOMATIC (0x12 = 18) share their numbers with the "7" and "18" keys in
        /// powerValues.
        /// </summary>
        internal const int SC_KEYMENU = 0xF100;
        internal const int WM_SYSCOMMAND = 0x0112;
        internal const int WM_POWERBROADCAST = 0x0218;
        internal const int PBT_APMRESUMESUSPEND = 0x0007;
        internal const int PBT_APMRESUMEAUTOMATIC = 0x0012;
        internal const int PBT_POWERSETTINGCHANGE = 0x8013;
        internal const int WM_QUERYENDSESSION = 0x0011;
        #endregion
    }
    #endregion
}
