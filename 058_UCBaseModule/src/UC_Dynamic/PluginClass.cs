/*
 * Acts as the plugin object the host talks to. The host hands it platform data and callbacks, asks
 * it for feature lists, and has it place shared WPF pages into host grids, while byte packets sent
 * to Transfer_Command drive start-up. Start-up runs in two ordered steps: an init packet runs
 * newUIMainEntry once to build the pages held in DataCenter, and a later load packet starts
 * NewMainEntry on a worker thread, which calls into those pages and subscribes registry-change
 * watchers plus a root\WMI event watcher. The watcher handlers turn registry values and hardware
 * event codes into calls on the DataCenter pages, and write settings back through the named-pipe
 * client. Page instances and flags live in static DataCenter members and static fields, so every
 * caller sees the same state.
 */
using System;
using CS_CommonAPI;
using System.Windows.Controls;
using System.Windows;
using NB_Support;
using System.Management;
using Microsoft.Win32;
using System.Text.RegularExpressions;
using NamedPipeClientLib;
using System.Security.Principal;
using System.IO.Ports;
using Dragon_Center.Controls.TuneMgr.SetFunction;
using Dragon_Center.Controls.TuneMgr;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Threading;
using System.IO;
using System.Diagnostics;

namespace UC_Dynamic
{
    public class PluginClass : IPlugin_UI
    {
        /// <summary>
        /// Sent unchanged to the "General" UI through DataCenter.Transfer_ToUI when a QuickCharge
        /// hardware event arrives and no General_Setting_P page exists; the two arrays differ only
        /// in their last byte.
        /// </summary>
        private byte[] QuickCharge_Command = { 0x9, 0x9, 0x9, 0x9, 0xff, 0xff, 0xff, 0x1 };
        /// <summary>
        /// Sent the same way for the Webcam hardware event outside gaming mode when
        /// General_Setting_P is null.
        /// </summary>
        private byte[] Webcam_Command = { 0x9, 0x9, 0x9, 0x9, 0xff, 0xff, 0xff, 0x2 };

        /// <summary>
        /// Chooses between Creator_Mode_New and Creator_Mode in the launch events and in
        /// MapToContent.
        /// </summary>
        private static bool isNewCreator = false;
        /// <summary>
        /// Static flag that newUIMainEntry and NewMainEntry set to true; while it is true,
        /// gaming-mode paths use Gaming_Mode_New instead of Gaming_Mode.
        /// </summary>
        private static bool isNewDragon = false;
        /// <summary>
        /// Filled by NewMainEntry from RegisterWindowMessage, which gives the same message id to
        /// every process that registers the same string.
        /// </summary>
        internal static int WM_SHOW_DCv2;
        /// <summary>
        /// Set once the host sends CMD_General_Load and ini_General has run.
        /// </summary>
        private bool isGeneral_Ini = false;
        /// <summary>
        /// Start-up stage marker: 0 until CMD_Base_Init arrives, then 2. CMD_Base_Load starts
        /// NewMainEntry only when it reads 2, so the pages built by newUIMainEntry exist before
        /// NewMainEntry calls into them.
        /// </summary>
        private int isRunIni;
        /// <summary>
        /// Lazy&lt;T&gt; built with only a factory runs that factory at most once, even when first
        /// accessed from several threads, so Instance yields one shared plugin object.
        /// </summary>
        private static readonly Lazy<PluginClass>
        lazy =
            new Lazy<PluginClass>
                (() => new PluginClass());

        public static PluginClass Instance { get { return lazy.Value; } }

        /// <summary>
        /// These accessors forward to DataCenter fields and return null until newUIMainEntry or
        /// ini_General has created the matching page.
        /// </summary>
        public static UC_New_Gaming_Mode uxGaming_Mode_New { get { return DataCenter.Gaming_Mode_New; } }

        public static UC_CreatorMode_New uxCreator_Mode_New { get { return DataCenter.Creator_Mode_New; } }

        public static UC_General_Setting uxUC_General_Setting { get { return DataCenter.General_Setting; } }

        public static UC_User_Scenario uxUC_User_Scenario { get { return DataCenter.User_Scenario; } }

        public static UC_User_P_ScenarioIntelligent uxUC_User_Scenario_Intelligent { get { return DataCenter.User_P_ScenarioIntelligent; } }

        public void ComponentID(int ID)
        {
            // Stored in DataCenter so other parts of the module can read the id the host assigned.
            DataCenter.ComponentID = ID;
        }

        public string ComponentName()
        {
            return DataCenter.ComponentName;
        }

        /// <summary>
        /// 介接回傳FeatureName字串陣列
        /// </summary>
        /// <returns>FeatureName字串陣列</returns>
        public string[] FeatureName()
        {
            // Picks one of several prebuilt name arrays. In gaming mode, any value other than -1
            // under the Creator Mode key selects a list that includes the creator feature, and the
            // Gaming Mode key then chooses between two lists. Example: with both keys returning 0
            // the result is FeatureName_PELRAVEL_Center_DC_CC; with only the Gaming Mode key set
            // it is FeatureName.
            if (DataCenter.isGaming)
            {
                if (C_Registry.GetKeyIntValue(@"Component\Creator Mode", "PELRAVEL_Center") != -1)
                {
                    if (C_Registry.GetKeyIntValue(@"Component\Gaming Mode", "PELRAVEL_Center") != -1)
                        return DataCenter.FeatureName_PELRAVEL_Center_DC_CC;
                    return DataCenter.FeatureName_PELRAVEL_Center_CC;
                }

                if (C_Registry.GetKeyIntValue(@"Component\Gaming Mode", "PELRAVEL_Center") != -1)
                    return DataCenter.FeatureName;
                return DataCenter.FeatureName_PELRAVEL_Center;
            }
            // Outside gaming mode, UI platform 3 gets a business list, the V1 variant when
            // GeneralV holds non-blank text; every other platform gets the creator list.
            if (DataCenter.PlatformInfo.UI_Platform == 3)
            {
                if (!string.IsNullOrWhiteSpace(C_Registry.GetKeyValue(@"Component\General\", "GeneralV")))
                    return DataCenter.BusinessV1_FeatureName;
                return DataCenter.Business_FeatureName;
            }
            return DataCenter.Creator_FeatureName;
        }



        public string[] DisplayName()
        {
            // Hands the host an empty array rather than null.
            return new string[0];
        }

        public int MainEntry()
        {
            // Only UI platform 1 keeps whatever IsDark already holds; other platforms are forced
            // to the light style. The return value 1 is fixed.
            if (DataCenter.PlatformInfo.UI_Platform != 1)
                DataCenter.IsDark = false;
            return 1;
        }

        private void newUIcreatorMainEntery()
        {
            // Builds and initializes the creator page at most once; a later call finds the stored
            // instance and does nothing.
            if (DataCenter.Creator_Mode_New == null)
            {
                DataCenter.Creator_Mode_New = new UC_CreatorMode_New();
                DataCenter.Creator_Mode_New.MainEntry();
            }
        }

        /// <summary>
        /// Builds the page objects for start-up; it runs once, from Transfer_Command on
        /// CMD_Base_Init, before NewMainEntry works with those pages.
        /// </summary>
        private void newUIMainEntry()
        {
            // IsADL decides which scenario page is built here and used by every later handler. It
            // is true for three CPU code names from Features.GetCpuType or, failing those, when
            // the processor name contains one of the listed model strings.
            if (Features.GetCpuType() == Features.CPU_CodeName.ADL_P
                                || Features.GetCpuType() == Features.CPU_CodeName.RPL_P
                                || Features.GetCpuType() == Features.CPU_CodeName.RPL_H
                                )
                DataCenter.IsADL = true;
            else
            {
                // Reads the first processor's name string from the hardware description key; the
                // match is by substring, so any longer name that contains a listed model
                // qualifies.
                string cpuname = Registry.GetValue(@"HKEY_LOCAL_MACHINE\HARDWARE\DESCRIPTION\System\CentralProcessor\0",
                "ProcessorNameString", "").ToString();
                if ((cpuname.Contains("AMD Ryzen 7 5700U"))
                    || (cpuname.Contains("AMD Ryzen 5 5500U"))
                    || (cpuname.Contains("AMD Ryzen 3 5300U")) || (cpuname.Contains("AMD Ryzen 7 5825U"))
                    || (cpuname.Contains("AMD Ryzen 5 5625U")) || (cpuname.Contains("Ryzen 5 7530U"))
                    || (cpuname.Contains("Ryzen 7 7730U")) || (cpuname.Contains("AMD Ryzen 3 5425U")))
                    DataCenter.IsADL = true;
                else
                    DataCenter.IsADL = false;

            }
            // Gaming mode is set unconditionally here, so the branch below always runs.
            DataCenter.isGaming = true;

            // Both the base and the current locale id start from the PlatformInfo last stored by
            // Transfer_StructData.
            DataCenter.OS_LCID = DataCenter.PlatformInfo.OS_LCID;
            DataCenter.OS_LCID_Current = DataCenter.PlatformInfo.OS_LCID;
            DataCenter.isPELRAVEL_Center_Creator = true;
            DataCenter.isPELRAVEL_Center_Gaming = true;

            if (DataCenter.isGaming)
            {
                isNewDragon = true;

                // Each page is created only when its DataCenter slot is empty, so repeated calls
                // reuse the instances that MapToContent places into host grids.
                if (isNewDragon && DataCenter.isPELRAVEL_Center_Gaming && DataCenter.Gaming_Mode_New == null)
                    DataCenter.Gaming_Mode_New = new UC_New_Gaming_Mode();

                // Only one of the two scenario pages is built, chosen by IsADL; later handlers
                // test the same flag to decide which page to call, and this method leaves the
                // other slot untouched.
                if (DataCenter.IsADL)
                {
                    if (DataCenter.User_P_ScenarioIntelligent == null)
                        DataCenter.User_P_ScenarioIntelligent = new UC_User_P_ScenarioIntelligent();
                }
                else
                {
                    if (DataCenter.User_Scenario == null)
                        DataCenter.User_Scenario = new UC_User_Scenario();
                }
                // The general-settings page is created here, before the creator page, so
                // NewMainEntry and the registry handlers can reach it.
                ini_General();
            }
            newUIcreatorMainEntery();
        }
        private void ini_General()
        {
            // A repeated call, for example from CMD_General_Load, keeps the existing page.
            if (DataCenter.General_Setting == null) DataCenter.General_Setting = new UC_General_Setting();
        }

        /// <summary>
        /// Runs on a worker thread started by Transfer_Command after init, initializing the pages
        /// built in newUIMainEntry and subscribing the watchers that keep the settings key and
        /// those pages in step.
        /// </summary>
        private void NewMainEntry()
        {
            if (DataCenter.isGaming)
            {
                WM_SHOW_DCv2 = Define_Dll.RegisterWindowMessage("WM_SHOWAPP_OneDragonCenter");
                isNewDragon = true;

                if (isNewDragon)
                {
                    // MainEntry(false) is called on the gaming page and on the scenario page that
                    // IsADL selects, both created earlier by newUIMainEntry.
                    if (DataCenter.isPELRAVEL_Center_Gaming)
                        DataCenter.Gaming_Mode_New.MainEntry(false);
                }
                else
                    DataCenter.Gaming_Mode.MainEntry();

                if (DataCenter.IsADL)
                    DataCenter.User_P_ScenarioIntelligent.MainEntry(false);
                else
                    DataCenter.User_Scenario.MainEntry(false);

                // A failed registry read is swallowed and leaves the value empty, which the next
                // check treats like a missing value.
                string reg_OverWolf = string.Empty;
                try
                {
                    reg_OverWolf = Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Wow6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GeneralSetting", "OverWolf", "").ToString();
                }
                catch { }
                // When OverWolf is missing or blank, OverWolf and ONEMSI are both seeded with "0"
                // through the named-pipe client, after the pipe connect call.
                if (string.IsNullOrWhiteSpace(reg_OverWolf))
                {
                    NativeNamedPipeClient.ConnectNamedPipeServer(IntPtr.Zero);
                    NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GeneralSetting", "OverWolf", "0");
                    NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GeneralSetting", "ONEMSI", "0");
                }

                // The touchpad block runs when the TouchPad setting is anything other than -1; the
                // int from GetKeyIntValue is compared as text, so -1 becomes "-1".
                if (C_Registry.GetKeyIntValue(@"Component\Base Module\GeneralSetting", "TouchPad").ToString() != "-1")
                {
                    try
                    {
                        var register = @"Software\Microsoft\Windows\CurrentVersion\PrecisionTouchPad\Status";
                        var valueName = "Enabled";
                        var userSid = WindowsIdentity.GetCurrent();
                        // The WQL KeyPath is the current user's SID followed by the path with
                        // every backslash doubled, since backslash escapes inside WQL string
                        // literals. Example: Software\Microsoft becomes Software\\Microsoft. The
                        // per-user hive is addressed under HKEY_USERS because
                        // RegistryValueChangeEvent does not watch HKEY_CURRENT_USER.
                        var query = new WqlEventQuery(string.Format(
                            // subscribe event from current user registry
                            @"SELECT * FROM RegistryValueChangeEvent WHERE Hive='HKEY_USERS' AND KeyPath='{0}\\{1}' AND ValueName='{2}'",
                            userSid.User.Value, register.Replace("\\", "\\\\"), valueName));
                        var _watcherTouch = new ManagementEventWatcher(query);
                        _watcherTouch.EventArrived += _watcherTouch_EventArrived;
                        _watcherTouch.Start();

                        // After subscribing, the current state is mirrored once so the stored
                        // setting matches before any change event arrives. The mapping is
                        // inverted: Windows Enabled "0" gives touchPadValue 1, which writes
                        // TouchPadEnable and TouchPad as "0"; any other text writes "1". A missing
                        // value makes ToString throw, and the catch below skips the rest of this
                        // block.
                        var reg_TouchPad = Registry.GetValue(@"HKEY_CURRENT_USER\Software\Microsoft\Windows\CurrentVersion\PrecisionTouchPad\Status", "Enabled", null).ToString();
                        var touchPadValue = reg_TouchPad.Equals("0") ? 1 : 0;

                        NativeNamedPipeClient.ConnectNamedPipeServer(IntPtr.Zero);
                        if (touchPadValue != 0)
                        {
                            NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE,
                    @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GeneralSetting",
                        "TouchPadEnable", "0");
                            NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE,
                    @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GeneralSetting",
                        "TouchPad", "0");
                        }
                        else
                        {
                            NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE,
                    @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GeneralSetting",
                        "TouchPadEnable", "1");
                            NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE,
                    @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GeneralSetting",
                        "TouchPad", "1");
                        }
                    }

                    catch (Exception)
                    { }
                }



                // OverWolf is reset to "0" before its watcher starts, so a command value left from
                // an earlier run is not acted on.
                NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GeneralSetting", "OverWolf", "0");
                var query_Watcher = new WqlEventQuery("SELECT * FROM RegistryValueChangeEvent WHERE Hive = 'HKEY_LOCAL_MACHINE'" +
                    @"AND KeyPath = 'SOFTWARE\\Wow6432Node\\PELRAVEL\\PELRAVEL Center\\Component\\Base Module\\GeneralSetting' AND ValueName='OverWolf'");
                var watcher = new ManagementEventWatcher(query_Watcher);
                watcher.EventArrived += Watcher_EventArrived;
                watcher.Start();

                // The device scan runs once here; the AppPlayer handler reads the stored result
                // instead of querying devices on every event.
                isPerKey = isSupportMulitLedKeyBoard();

                // Each watcher raises its handler whenever the named value under the given key
                // changes.
                var query1 = new WqlEventQuery("SELECT * FROM RegistryValueChangeEvent WHERE Hive = 'HKEY_LOCAL_MACHINE'" +
                    @"AND KeyPath = 'SOFTWARE\\Wow6432Node\\PELRAVEL\\PELRAVEL Center\\Component\\Base Module' AND ValueName='AppPlayer'");
                var watcher_PELRAVEL_App_Player = new ManagementEventWatcher(query1);
                watcher_PELRAVEL_App_Player.EventArrived += Watcher_PELRAVEL_APP_Player_EventArrived;
                watcher_PELRAVEL_App_Player.Start();

                if (isNewDragon)
                {
                    // The ColorTheme watcher starts only when the active gaming page reports
                    // ExistsTrueColor; both branches subscribe the same handler and differ only in
                    // which page they ask.
                    if (DataCenter.isPELRAVEL_Center_Gaming && DataCenter.Gaming_Mode_New.ExistsTrueColor)
                    {
                        var trueClolorQuery = new WqlEventQuery("SELECT * FROM RegistryValueChangeEvent WHERE Hive = 'HKEY_LOCAL_MACHINE'" +
                            @"AND KeyPath = 'SOFTWARE\\Wow6432Node\\PELRAVEL\\PELRAVEL Center\\Component\\Base Module\\GameData' AND ValueName='ColorTheme'");
                        var watcherTrueClolor = new ManagementEventWatcher(trueClolorQuery);
                        watcherTrueClolor.EventArrived += WatcherTrueClolor_EventArrived;
                        watcherTrueClolor.Start();
                    }
                }
                else
                {
                    if (DataCenter.Gaming_Mode.ExistsTrueColor)
                    {
                        var trueClolorQuery = new WqlEventQuery("SELECT * FROM RegistryValueChangeEvent WHERE Hive = 'HKEY_LOCAL_MACHINE'" +
                            @"AND KeyPath = 'SOFTWARE\\Wow6432Node\\PELRAVEL\\PELRAVEL Center\\Component\\Base Module\\GameData' AND ValueName='ColorTheme'");
                        var watcherTrueClolor = new ManagementEventWatcher(trueClolorQuery);
                        watcherTrueClolor.EventArrived += WatcherTrueClolor_EventArrived;
                        watcherTrueClolor.Start();
                    }
                }

                // CrosshairRun changes are forwarded to General_Setting.WMI_Crosshair.
                var crosshairRunQuery = new WqlEventQuery("SELECT * FROM RegistryValueChangeEvent WHERE Hive = 'HKEY_LOCAL_MACHINE'" +
                    @"AND KeyPath = 'SOFTWARE\\Wow6432Node\\PELRAVEL\\PELRAVEL Center\\Component\\Base Module\\GeneralSetting' AND ValueName='CrosshairRun'");
                var watcherCrosshairRun = new ManagementEventWatcher(crosshairRunQuery);
                watcherCrosshairRun.EventArrived += WatcherrosshairRun_EventArrived;
                watcherCrosshairRun.Start();

                // Called once with null arguments to apply the current crosshair state at
                // start-up; the handler does not read its parameters.
                WatcherrosshairRun_EventArrived(null, null);
            }

            // The root\WMI subscription runs on its own thread, and any failure to connect or
            // subscribe is swallowed, leaving hardware events unhandled while the registry
            // watchers keep working.
            new System.Threading.Thread(delegate ()
            {
                {
                    try
                    {
                        // PELRAVEL_Event is queried in the local root\WMI namespace, and the
                        // watcher is kept in the WMIEventWatcher field.
                        var query = new WqlEventQuery("SELECT * FROM PELRAVEL_Event");
                        var scope = new ManagementScope(@"\\.\root\WMI");
                        scope.Connect();
                        if (scope.IsConnected)
                        {
                            WMIEventWatcher = new ManagementEventWatcher(scope, query);
                            WMIEventWatcher.EventArrived += WMIEventWatcher_EventArrived;
                            WMIEventWatcher.Start();
                        }

                    }
                    catch (Exception)
                    {
                    }
                }
            }).Start();

        }


        private void WatcherrosshairRun_EventArrived(object sender, EventArrivedEventArgs e)
        {
            // Does nothing outside gaming mode; NewMainEntry also calls it directly.
            if (DataCenter.isGaming)
            {
                DataCenter.General_Setting.WMI_Crosshair();
            }
        }

        private void _watcherTouch_EventArrived(object sender, EventArrivedEventArgs e)
        {
            // Re-reads the Windows touchpad state on each change and writes the inverted pair plus
            // an ONEMSI code to the settings key. Example: Enabled "0" writes ONEMSI "21",
            // TouchPadEnable "0" and TouchPad "0"; Enabled "1" writes "22", "1" and "1".
            var reg_TouchPad = Registry.GetValue(@"HKEY_CURRENT_USER\Software\Microsoft\Windows\CurrentVersion\PrecisionTouchPad\Status", "Enabled", null).ToString();
            var touchPadValue = reg_TouchPad.Equals("0") ? 1 : 0;

            NativeNamedPipeClient.ConnectNamedPipeServer(IntPtr.Zero);
            if (touchPadValue != 0)
            {
                NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE,
        @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GeneralSetting",
            "ONEMSI", "21");
                NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE,
        @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GeneralSetting",
            "TouchPadEnable", "0");
                NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE,
        @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GeneralSetting",
            "TouchPad", "0");
            }
            else
            {
                NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE,
        @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GeneralSetting",
            "ONEMSI", "22");
                NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE,
        @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GeneralSetting",
            "TouchPadEnable", "1");
                NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE,
        @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GeneralSetting",
            "TouchPad", "1");
            }

        }

        private void WatcherTrueClolor_EventArrived(object sender, EventArrivedEventArgs e)
        {
            // TrueColor is written first, from the theme value in effect before this change;
            // ColorTheme is then read and applied.
            NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE,
                     @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GameData",
                     "TrueColor", ColorTheme.GetColorThemeValue().ToString());
            var CT = Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Wow6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GameData", "ColorTheme", "").ToString();
            // Only the texts "0" to "9" are applied, each as the same integer; any other text
            // leaves the theme unchanged.
            switch (CT)
            {
                case "0":
                    ColorTheme.SetColorThemeValue(0);
                    break;

                case "1":
                    ColorTheme.SetColorThemeValue(1);
                    break;

                case "2":
                    ColorTheme.SetColorThemeValue(2);
                    break;

                case "3":
                    ColorTheme.SetColorThemeValue(3);
                    break;

                case "4":
                    ColorTheme.SetColorThemeValue(4);
                    break;

                case "5":
                    ColorTheme.SetColorThemeValue(5);
                    break;

                case "6":
                    ColorTheme.SetColorThemeValue(6);
                    break;

                case "7":
                    ColorTheme.SetColorThemeValue(7);
                    break;

                case "8":
                    ColorTheme.SetColorThemeValue(8);
                    break;
                case "9":
                    ColorTheme.SetColorThemeValue(9);
                    break;
            }
        }

        /// <summary>
        /// Remembers whether the process killed in the AppPlayer "1" case was running, so that
        /// switching back to "0" can restart it through its startup shortcut once.
        /// </summary>
        private static bool Exist_SSE = false;
        /// <summary>
        /// Result of isSupportMulitLedKeyBoard, filled during NewMainEntry; while it is false,
        /// AppPlayer "1" does nothing.
        /// </summary>
        static bool isPerKey = false;
        private void Watcher_PELRAVEL_APP_Player_EventArrived(object sender, EventArrivedEventArgs e)
        {
            // "0" stops the first GE73_Sync process and restarts the program stopped earlier; "1"
            // does the reverse when isPerKey is set. Other values are ignored.
            var reg_Appplayer = Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Wow6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module", "AppPlayer", "").ToString();
            {
                switch (reg_Appplayer)
                {
                    case "0":
                        // Only the first matching process is killed; other processes with the same
                        // name keep running.
                        Process[] gesyncprocesss = Process.GetProcessesByName("GE73_Sync");
                        if (gesyncprocesss.Length != 0)
                            gesyncprocesss[0].Kill();
                        // The restart happens only when the "1" case recorded a killed process and
                        // the shortcut file exists; Exist_SSE is cleared first, so a repeated "0"
                        // does not launch it again.
                        if (Exist_SSE && File.Exists(@"C:\ProgramData\Microsoft\Windows\Start Menu\Programs\StartUp\SteelSeries Engine 3.lnk"))
                        {
                            Exist_SSE = false;
                            new System.Threading.Thread(delegate ()
                            {
                                {
                                    try
                                    {
                                        // Sets the current directory of the whole process to the
                                        // shortcut's folder before the launch; UseShellExecute is
                                        // needed because a .lnk file is opened through the shell
                                        // and cannot be executed directly.
                                        System.IO.Directory.SetCurrentDirectory(Path.GetDirectoryName(@"C:\ProgramData\Microsoft\Windows\Start Menu\Programs\StartUp\SteelSeries Engine 3.lnk"));
                                        System.Diagnostics.Process RunProcess = new System.Diagnostics.Process();
                                        RunProcess.StartInfo.FileName = @"C:\ProgramData\Microsoft\Windows\Start Menu\Programs\StartUp\SteelSeries Engine 3.lnk";
                                        RunProcess.StartInfo.UseShellExecute = true;
                                        RunProcess.StartInfo.RedirectStandardOutput = false;
                                        RunProcess.Start();

                                    }
                                    catch (Exception)
                                    { }
                                }
                            }).Start();
                        }
                        break;

                    case "1":
                        {
                            if (isPerKey)
                            {
                                // Records whether a process was found before killing the first
                                // one; that record is what later lets the "0" case relaunch it.
                                Process[] ssengineprocesss = Process.GetProcessesByName("SteelSeriesEngine3");
                                if (ssengineprocesss.Length == 0)
                                    Exist_SSE = false;
                                else
                                {
                                    Exist_SSE = true;
                                    ssengineprocesss[0].Kill();
                                }
                                try
                                {
                                    // Path_Data is joined to the file name by plain concatenation,
                                    // so it needs to end with a separator; launch errors are
                                    // swallowed.
                                    string s = DataCenter.PlatformInfo.Path_Data + @"GE73_Sync.exe";
                                    if (System.IO.File.Exists(s))
                                        Process.Start(s);
                                }
                                catch
                                {
                                }
                            }
                        }
                        break;
                }
            }
        }

        private static bool isSupportMulitLedKeyBoard()
        {
            // Lists every Plug and Play entity and returns true as soon as one DeviceID carries
            // the vendor and product pair checked below; otherwise it returns false.
            ManagementObjectCollection m_Results;
            using (ManagementObjectSearcher searcher = new ManagementObjectSearcher("Select * From Win32_PnPEntity "))
            {
                m_Results = searcher.Get();
            }

            foreach (ManagementBaseObject managementBaseObject in m_Results)
            {
                // The C# literal yields the regex HID\\VID_..., which matches one literal
                // backslash. Example: HID\VID_1038&PID_1122&MI_00 gives vid 1038 and pid 1122 and
                // returns true; each group takes exactly four word characters, compared as text.
                Match match = Regex.Match((string)managementBaseObject.GetPropertyValue("DeviceID"), "HID\\\\VID_(?<vid>\\w{4})&PID_(?<pid>\\w{4})");
                if (match.Success && match.Groups["vid"].Value == "1038" && match.Groups["pid"].Value == "1122")
                    return true;
            }

            return false;
        }
        private void Watcher_EventArrived(object sender, EventArrivedEventArgs e)
        {
            // Treats the OverWolf value as a command code. "1" to "4" set that scenario index on
            // the page IsADL selects, "5" acts only on the non-ADL page, "61" goes to the
            // intelligent page, and the remaining codes switch single General_Setting toggles.
            var reg_OverWolf = Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Wow6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GeneralSetting",
                           "OverWolf", "").ToString();
            NativeNamedPipeClient.ConnectNamedPipeServer(IntPtr.Zero);
            try
            {
                switch (reg_OverWolf)
                {
                    // The index is stored on Scenario_Info and then passed to the page method:
                    // wmiScenario on the ADL page, ScenarioIndexWMI_UIchange on the other.
                    case "1":
                        if (DataCenter.IsADL)
                        {
                            var value = 1;
                            DataCenter.User_P_ScenarioIntelligent.Scenario_Info.Index = value;
                            DataCenter.User_P_ScenarioIntelligent.wmiScenario(value);
                        }
                        else
                        {
                            var value = 1;
                            DataCenter.User_Scenario.Scenario_Info.Index = value;
                            DataCenter.User_Scenario.ScenarioIndexWMI_UIchange(value);
                        }
                        break;
                    case "2":
                        {
                            if (DataCenter.IsADL)
                            {
                                var value = 2;
                                DataCenter.User_P_ScenarioIntelligent.Scenario_Info.Index = value;
                                DataCenter.User_P_ScenarioIntelligent.wmiScenario(value);
                            }
                            else
                            {
                                var value = 2;
                                DataCenter.User_Scenario.Scenario_Info.Index = value;
                                DataCenter.User_Scenario.ScenarioIndexWMI_UIchange(value);
                            }
                            break;
                        }
                    case "3":
                        {
                            if (DataCenter.IsADL)
                            {
                                var value = 3;
                                DataCenter.User_P_ScenarioIntelligent.Scenario_Info.Index = value;
                                DataCenter.User_P_ScenarioIntelligent.wmiScenario(value);
                            }
                            else
                            {
                                var value = 3;
                                DataCenter.User_Scenario.Scenario_Info.Index = value;
                                DataCenter.User_Scenario.ScenarioIndexWMI_UIchange(value);
                            }
                            break;
                        }
                    case "4":
                        {
                            if (DataCenter.IsADL)
                            {
                                var value = 4;
                                DataCenter.User_P_ScenarioIntelligent.Scenario_Info.Index = value;
                                DataCenter.User_P_ScenarioIntelligent.wmiScenario(value);
                            }
                            else
                            {
                                var value = 4;
                                DataCenter.User_Scenario.Scenario_Info.Index = value;
                                DataCenter.User_Scenario.ScenarioIndexWMI_UIchange(value);
                            }
                            break;
                        }
                    case "5":
                        {
                            if (!DataCenter.IsADL)
                            {
                                var value = 5;
                                DataCenter.User_Scenario.Scenario_Info.Index = value;
                                DataCenter.User_Scenario.ScenarioIndexWMI_UIchange(value);
                            }
                            break;
                        }
                    case "61":
                        DataCenter.User_P_ScenarioIntelligent.wmiScenario(61);
                        break;
                    // Each toggle returns early when General_Setting has not been created. In the
                    // pairs 17/18, 19/20 and 23/24 the lower code turns the setting off and the
                    // higher one turns it on; for the webcam, 108 turns it on and 109 off.
                    case "17":
                        if (DataCenter.General_Setting == null) return;
                        DataCenter.General_Setting.IsOn_SwitchFnWin = false;
                        break;
                    case "18":
                        if (DataCenter.General_Setting == null) return;
                        DataCenter.General_Setting.IsOn_SwitchFnWin = true;
                        break;
                    case "19":
                        if (DataCenter.General_Setting == null) return;
                        DataCenter.General_Setting.IsOn_WinKey = false;
                        break;
                    case "20":
                        if (DataCenter.General_Setting == null) return;
                        DataCenter.General_Setting.IsOn_WinKey = true;
                        break;
                    case "23":
                        if (DataCenter.General_Setting == null) return;
                        DataCenter.General_Setting.IsOn_OD = false;
                        break;
                    case "24":
                        if (DataCenter.General_Setting == null) return;
                        DataCenter.General_Setting.IsOn_OD = true;
                        break;
                    case "108":
                        if (DataCenter.General_Setting == null) return;
                        DataCenter.General_Setting.IsOn_Webcam = true;
                        break;
                    case "109":
                        if (DataCenter.General_Setting == null) return;
                        DataCenter.General_Setting.IsOn_Webcam = false;
                        break;
                }

            }
            catch { }
        }

        /// <summary>
        /// Static timer field; ShiftTimer_Tick below re-applies the current scenario index.
        /// </summary>
        private static System.Windows.Forms.Timer shiftTimer = null;
        private void ShiftTimer_Tick(object sender, EventArgs e)
        {
            // In gaming mode only the non-ADL User_Scenario page is refreshed; outside gaming mode
            // User_Scenario_P is, each by passing its own stored index back to ScenarioIndex.
            if (DataCenter.isGaming)
            {
                if (DataCenter.IsADL == false)
                {
                    var index = DataCenter.User_Scenario.Scenario_Info.Index;
                    DataCenter.User_Scenario.ScenarioIndex(index);
                }
            }
            else
            {
                var index = DataCenter.User_Scenario_P.Scenario_Info.Index;
                DataCenter.User_Scenario_P.ScenarioIndex(index);
            }
        }


        /// <summary>
        /// Holds the root\WMI event watcher that NewMainEntry creates on its background thread.
        /// </summary>
        private ManagementEventWatcher WMIEventWatcher;
        private void WMIEventWatcher_EventArrived(object sender, EventArrivedEventArgs e)
        {
            // PELRAVELEvt is read as text and parsed with the invariant culture before dispatch.
            int PELRAVELEvt = int.Parse(e.NewEvent["PELRAVELEvt"].ToString(), System.Globalization.CultureInfo.InvariantCulture);
            WMIEventMath(PELRAVELEvt);
        }

        /// <summary>
        /// Only the low byte of a hardware event is matched against these codes; ShiftingSpeed,
        /// Microphone, Mystic and several others have no case in WMIEventMath and are ignored.
        /// </summary>
        private enum WMIEventCode
        {
            UserDefine = 111,
            DeviceKey = 70,
            BrightnessDown = 98,
            BrightnessUp = 99,
            OnlineBrocasting = 44,
            MediaPlayer = 23,
            ShiftingSpeed = 0x1d,
            WMIEvent_ECO = 121,
            CoolerBoost = 0x04,
            Webcam = 87,
            Graphics_switch = 53,
            UserDefine2 = 127,
            MeetMode = 62,
            MonitorOff_New = 75,
            MonitorOff = 89,
            QuickCharge = 83,
            Microphone = 25,
            ScreenRotate = 57,
            Mystic = 102,
            WebCamLock = 15,
            Crosshair = 81
        };

        /// <summary>
        /// Dispatches one hardware event code to the page or action selected by mode flags.
        /// </summary>
        private void WMIEventMath(int WMIEvent)
        {
            // Masking keeps the low 8 bits. Example: 0x157 & 0xFF gives 0x57, which is 87, Webcam;
            // a masked value with no enum member still casts and simply matches no case.
            WMIEventCode WMI = (WMIEventCode)(WMIEvent & 0xFF);
            switch (WMI)
            {
                case WMIEventCode.CoolerBoost:
                    {
                        // Cooler boost events are ignored outside gaming mode.
                        if (DataCenter.isGaming == false) break;

                        if (DataCenter.IsADL)
                            DataCenter.User_P_ScenarioIntelligent.WMI_CoolerBoost();
                        else
                        {
                            // On the non-ADL path the state comes from byte 0 of
                            // Read_To_Byte_Array("98"): 128 or more, meaning the top bit is set,
                            // passes true. Example: 0x80 (128) gives true, 0x7F (127) gives false.
                            var cpu = MemoryIO.MemRwService.Read_To_Byte_Array("98")[0];
                            if (int.Parse(cpu.ToString()) >= 128)
                            {
                                if (DataCenter.IsADL) break;
                                DataCenter.User_Scenario.WMI_CoolerBoost(true);
                            }
                            else
                            {
                                if (DataCenter.IsADL) break;
                                DataCenter.User_Scenario.WMI_CoolerBoost(false);
                            }
                        }

                        break;
                    }
                case WMIEventCode.QuickCharge:
                    {
                        // With a General_Setting_P page present, that page checks its own status;
                        // otherwise the fixed QuickCharge_Command bytes go to the "General" UI
                        // through the host callback.
                        if (DataCenter.General_Setting_P != null)
                            DataCenter.General_Setting_P.CheckStatus();
                        else
                        {
                            DataCenter.Transfer_ToUI("General", QuickCharge_Command);
                        }
                        break;
                    }
                case WMIEventCode.Crosshair:
                    break;
                case WMIEventCode.DeviceKey:
                    {
                        // DeviceKey and UserDefine act the same way: in gaming mode they launch
                        // the gaming page chosen by isNewDragon, otherwise the creator page chosen
                        // by isNewCreator.
                        if (DataCenter.isGaming)
                        {
                            if (isNewDragon)
                                DataCenter.Gaming_Mode_New.DC_Launch();
                            else
                                DataCenter.Gaming_Mode.DC_Launch();
                        }

                        else
                        { //創作模式 WMI 換成 CC_Launch()
                            if (isNewCreator)
                                DataCenter.Creator_Mode_New.CC_Launch();
                            else
                                DataCenter.Creator_Mode.CC_Launch();
                        }
                        break;
                    }
                case WMIEventCode.Graphics_switch:
                    {
                        // Invokes the selection-change handler directly with null arguments.
                        if (DataCenter.isGaming)
                            DataCenter.General_Setting.GraphicsSwithc_SelectionChange(null, null);
                        break;
                    }
                case WMIEventCode.Webcam:
                    {
                        if (DataCenter.isGaming)
                        {
                            // In gaming mode the event is acted on only while
                            // General_Setting.isFirstLoad is true: support is marked, the on state
                            // is flipped, and then the click handler is invoked with null
                            // arguments.
                            if (DataCenter.General_Setting.isFirstLoad)
                            {
                                DataCenter.General_Setting.IsSupported_Webcam = true;//For SPR 00328326
                                DataCenter.General_Setting.IsOn_Webcam = !DataCenter.General_Setting.IsOn_Webcam;
                                DataCenter.General_Setting.ChkBox_webcam_Click(null, null);
                            }
                        }
                        else
                        {

                            // Outside gaming mode the flip and click go to General_Setting_P when
                            // it exists; otherwise Webcam_Command is sent to the "General" UI.
                            if (DataCenter.General_Setting_P != null)
                            {
                                DataCenter.General_Setting_P.IsOn_Webcam = !DataCenter.General_Setting_P.IsOn_Webcam;
                                DataCenter.General_Setting_P.ChkBox_webcam_Click(null, null);
                            }
                            else
                            {
                                DataCenter.Transfer_ToUI("General", Webcam_Command);
                            }
                        }
                        break;
                    }
                case WMIEventCode.WebCamLock:
                    {
                        // Turns the webcam off and marks it unsupported, only in gaming mode and
                        // only when a General_Setting page exists.
                        if (DataCenter.isGaming)
                        {
                            if (DataCenter.General_Setting != null)
                            {
                                DataCenter.General_Setting.IsOn_Webcam = false;
                                DataCenter.General_Setting.IsSupported_Webcam = false;
                            }
                        }
                        break;
                    }
                case WMIEventCode.MediaPlayer:
                    {
                        // Starts wmplayer.exe through the shell, which resolves it by name;
                        // OnlineBrocasting below launches the same program.
                        System.Diagnostics.Process RunProcess = new System.Diagnostics.Process();
                        RunProcess.StartInfo.FileName = "wmplayer.exe";
                        RunProcess.StartInfo.UseShellExecute = true;
                        RunProcess.StartInfo.RedirectStandardOutput = false;
                        RunProcess.Start();
                        break;
                    }
                case WMIEventCode.OnlineBrocasting:
                    {
                        System.Diagnostics.Process RunProcess = new System.Diagnostics.Process();
                        RunProcess.StartInfo.FileName = "wmplayer.exe";
                        RunProcess.StartInfo.UseShellExecute = true;
                        RunProcess.StartInfo.RedirectStandardOutput = false;
                        RunProcess.Start();
                        break;
                    }
                case WMIEventCode.UserDefine:
                    {
                        if (DataCenter.isGaming)
                        {
                            if (isNewDragon)
                                DataCenter.Gaming_Mode_New.DC_Launch();
                            else
                                DataCenter.Gaming_Mode.DC_Launch();
                        }
                        else
                        {//創作模式 WMI 換成 CC_Launch()
                            if (isNewCreator)
                                DataCenter.Creator_Mode_New.CC_Launch();
                            else
                                DataCenter.Creator_Mode.CC_Launch();
                        }
                        break;
                    }
            }
        }


        /// <summary>
        /// The screens are created once and reused, so each is taken off the grid it was last
        /// added to before it is added to this one.
        /// </summary>
        private static void AddReusedPage(Grid Grid_Content, FrameworkElement page)
        {
            // A WPF element can have only one logical parent, so adding it while it is still
            // inside another panel would throw; only a Panel parent is detached here.
            Panel aOldParent = page?.Parent as Panel;
            if (aOldParent != null)
                aOldParent.Children.Remove(page);

            Grid_Content.Children.Add(page);
        }

        /// <summary>
        /// 介接回傳UserControl給Host做成不同程式體驗畫面
        /// </summary>
        /// <param name="FeatureName">UserControl索引</param>
        /// <param name="Grid_Content">Grid類別，Host提供傳入UserControl的容器</param>
        public void MapToContent(string FeatureName, Grid Grid_Content)
        {
            // Unknown feature names add nothing. In gaming mode the gaming page depends on
            // isNewDragon and "Creator Mode" uses Creator_Mode_New; outside gaming mode the _P
            // pages are used, along with the creator page chosen by isNewCreator.
            if (DataCenter.isGaming)
            {
                switch (FeatureName)
                {
                    case "Gaming Mode":
                        {
                            if (isNewDragon)
                                AddReusedPage(Grid_Content, DataCenter.Gaming_Mode_New);
                            else
                                AddReusedPage(Grid_Content, DataCenter.Gaming_Mode);
                            break;
                        }
                    case "User Scenario":
                        AddReusedPage(Grid_Content, DataCenter.User_Scenario);
                        break;
                    case "General Setting":
                        AddReusedPage(Grid_Content, DataCenter.General_Setting);
                        break;
                    case "Creator Mode":
                        AddReusedPage(Grid_Content, DataCenter.Creator_Mode_New);
                        break;
                }
            }
            else
            {
                switch (FeatureName)
                {
                    case "Creator Mode":
                        {
                            if (isNewCreator)
                                AddReusedPage(Grid_Content, DataCenter.Creator_Mode_New);
                            else
                                AddReusedPage(Grid_Content, DataCenter.Creator_Mode);
                            break;
                        }
                    case "User Scenario":
                        AddReusedPage(Grid_Content, DataCenter.User_Scenario_P);
                        break;
                    case "General Setting":
                        AddReusedPage(Grid_Content, DataCenter.General_Setting_P);
                        break;
                }
            }

        }

        /// <summary>
        /// 釋放ResourceDictionary元件
        /// </summary>
        public void Release()
        {
            // Matching dictionaries are gathered first and removed afterwards, because removing
            // from MergedDictionaries while enumerating it would break the foreach. Matching is by
            // substring of each dictionary's Source URI.
            System.Collections.Generic.List<ResourceDictionary> remove_dictionaries = new System.Collections.Generic.List<ResourceDictionary>();
            foreach (ResourceDictionary d in System.Windows.Application.Current.Resources.MergedDictionaries)
            {
                if (d.Source.ToString().Contains(@"pack://application:,,,/UC_NB_Base Module;Component/"))
                {
                    remove_dictionaries.Add(d);
                }
            }
            for (int i = 0; i < remove_dictionaries.Count; i++)
            {
                System.Windows.Application.Current.Resources.MergedDictionaries.Remove(remove_dictionaries[i]);
            }
        }

        /// <summary>
        /// Host傳遞StructData結構到各個UserControl
        /// </summary>
        /// <param name="PlatformInfo">平台資訊</param>
        public void Transfer_StructData(Struct_PlatformInfo PlatformInfo)
        {
            // MainEntry, FeatureName and newUIMainEntry read PlatformInfo from DataCenter, so they
            // see whatever the latest call here stored.
            DataCenter.PlatformInfo = PlatformInfo;
        }

        public object Transfer_Command<T>(T SourceData)
        {
            // Answers only with fixed markers chosen by runtime type: 1111 for byte[], 2222 for
            // int, 3333 for string, and null for null or any other type. A call whose argument is
            // statically typed byte[] binds to the non-generic overload below, since C# prefers
            // the non-generic method when both fit equally.
            if (SourceData != null)
            {
                if (SourceData is byte[])
                {
                    return 1111;
                }
                if (SourceData is int)
                {
                    return 2222;
                }
                if (SourceData is string)
                {
                    return 3333;
                }
            }
            return null;
        }

        public void Execute_Command(EventHandler FeedBackHandler)
        {
            // The handler is only stored in DataCenter for other code to invoke.
            DataCenter.EventHandler_Command = FeedBackHandler;
        }

        /// <summary>
        /// Plugin與Host端的溝通橋樑，DLL回傳byte陣列通知Host ，Host回傳byte陣列通知DLL
        /// </summary>
        /// <param name="SourceData">來自Host的byte陣列</param>
        /// <returns>回傳給Host的byte陣列</returns>
        public byte[] Transfer_Command(byte[] SourceData)
        {
            // Every packet is forwarded to the "Monitor" UI before it is parsed, so
            // Transfer_ToUI(CommandHandler) must already have stored a callback; invoking a null
            // delegate would throw here.
            DataCenter.Transfer_ToUI("Monitor", SourceData);

            if (SourceData != null)
            {
                // Scenario commands compare only the first 2 bytes, while the init and load
                // commands compare 8, and the else-if chain stops at the first match. Example: a
                // packet whose first two bytes match CMD_SetBalancedMode selects index 2 on
                // User_Scenario in gaming mode, or on User_Scenario_P otherwise, and does nothing
                // if that page is null.
                if (C_API.CompareBytes(SourceData, DataCenter.CMD_SetExtremeMode, 0, 2) == 0)
                {
                    if (DataCenter.isGaming) DataCenter.User_Scenario?.ScenarioIndex(1);
                    else DataCenter.User_Scenario_P?.ScenarioIndex(1);
                }
                else if (C_API.CompareBytes(SourceData, DataCenter.CMD_Base_Init, 0, 8) == 0)
                {
                    // Init runs newUIMainEntry only while isRunIni is 0, so a repeated init packet
                    // rebuilds nothing.
                    if (isRunIni == 0)
                    {
                        isRunIni = 2;
                        newUIMainEntry();
                    }
                }
                else if (C_API.CompareBytes(SourceData, DataCenter.CMD_General_Load, 0, 8) == 0)
                {
                    ini_General();
                    isGeneral_Ini = true;
                }
                else if (C_API.CompareBytes(SourceData, DataCenter.CMD_Base_Load, 0, 8) == 0)
                {
                    // The load command starts NewMainEntry on a new thread only after init has
                    // run; the hide-UI packet goes to "MainUI" either way.
                    if (isRunIni == 2)
                    {
                        Thread thread = new System.Threading.Thread(NewMainEntry);
                        thread.Start();
                    }
                    DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_UPDATE_UI_HIDE);
                }
                else if (C_API.CompareBytes(SourceData, DataCenter.CMD_SetBalancedMode, 0, 2) == 0)
                {
                    if (DataCenter.isGaming) DataCenter.User_Scenario?.ScenarioIndex(2);
                    else DataCenter.User_Scenario_P?.ScenarioIndex(2);
                }
                else if (C_API.CompareBytes(SourceData, DataCenter.CMD_SetSlientMode, 0, 2) == 0)
                {
                    if (DataCenter.isGaming) DataCenter.User_Scenario?.ScenarioIndex(3);
                    else DataCenter.User_Scenario_P?.ScenarioIndex(3);
                }
                else if (C_API.CompareBytes(SourceData, DataCenter.CMD_SetBatteryMode, 0, 2) == 0)
                {
                    if (DataCenter.isGaming) DataCenter.User_Scenario?.ScenarioIndex(4);
                    else DataCenter.User_Scenario_P?.ScenarioIndex(4);
                }
                else if (C_API.CompareBytes(SourceData, DataCenter.CMD_SetUserMode, 0, 2) == 0)
                {
                    if (DataCenter.isGaming) DataCenter.User_Scenario?.ScenarioIndex(5);
                    else DataCenter.User_Scenario_P?.ScenarioIndex(5);
                }


                // These checks are separate ifs, so each packet is tested against them even after
                // matching the chain above. The payload after the 8-byte header holds one flag
                // byte each for Support_MysticLight, Support_GameHighlight and
                // Support_VoiceCommand, where 1 enables support. Example: an 11-byte packet gives
                // a 3-byte payload; a shorter payload makes the index reads throw.
                if (C_API.CompareBytes(SourceData, DataCenter.CMD_Get_Mystic_Highlight_Voice, 0, 8) == 0)
                {
                    if (isNewDragon)
                    {
                        byte[] dataarry = new byte[SourceData.Length - 8];
                        Array.Copy(SourceData, 8, dataarry, 0, dataarry.Length);
                        if (DataCenter.isPELRAVEL_Center_Gaming)
                        {
                            if (dataarry[0] == 1) DataCenter.Gaming_Mode_New.Support_MysticLight(true);
                            if (dataarry[1] == 1) DataCenter.Gaming_Mode_New.Support_GameHighlight(true);
                            if (dataarry[2] == 1) DataCenter.Gaming_Mode_New.Support_VoiceCommand(true);
                        }
                    }
                }

                // The dark and light style packets only set IsDark, and CMD_SendUWP_Version is
                // matched but does nothing. The method returns null for every packet.
                if (C_API.CompareBytes(SourceData, DataCenter.CMD_Change_UIStyle_Dark, 0, 8) == 0)
                {
                    DataCenter.IsDark = true;
                }
                else if (C_API.CompareBytes(SourceData, DataCenter.CMD_Change_UIStyle_Light, 0, 8) == 0)
                {
                    DataCenter.IsDark = false;
                }
                else if (C_API.CompareBytes(SourceData, DataCenter.CMD_SendUWP_Version, 0, 8) == 0)
                {
                }
            }

            return null;
        }

        /// <summary>
        /// 給Host傳入一個CommandHandler函式的方法，讓UserControl可以通知Host
        /// </summary>
        /// <param name="FeedBackHandler">通知Host的回呼Function</param>
        public void Transfer_ToUI(CommandHandler FeedBackHandler)
        {
            // Stores the callback behind every DataCenter.Transfer_ToUI call in this class,
            // including the first line of Transfer_Command.
            DataCenter.Transfer_ToUI = FeedBackHandler;
        }

        /// <summary>
        /// Plugin 畫面多語系
        /// </summary>
        /// <param name="ResourceName"></param>
        /// <returns>回傳Multi-Lanugage的資源字串</returns>
        public string Transfer_MultiLang(string ResourceName)
        {
            // Returns an empty string for every resource name.
            return "";
        }

        /// <summary>
        /// 底下兩個TEXT為測試LogViewer使用
        /// </summary>
        public string Text1 = "Test Text 1";
        public string Text2 = "Test Text 2";
    }
}
