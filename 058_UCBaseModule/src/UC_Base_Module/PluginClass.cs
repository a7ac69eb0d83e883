/*
 * Acts as the plug-in object a host drives through IPlugin_UI, keeping its state in the static
 * DataCenter class and a few static flags. Transfer_StructData first stores the platform info and
 * picks the theme. The CMD_Base_Init byte command then runs newUIMainEntry once to choose the
 * scenario page and create the shared pages. CMD_Base_Load starts NewMainEntry on a worker thread,
 * which starts each page and attaches WMI watchers on registry values and on hardware events.
 * Settings are written through the named pipe client, and the watcher handlers react when those
 * values change. MapToContent places the cached pages into the host's grids.
 */
using CS_CommonAPI;
using Microsoft.Win32;
using NamedPipeClientLib;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Management;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Reflection;
using System.Security.Principal;
using NB_Support;
using UC_Gaming_Mode;

using static CS_CommonAPI.C_Registry;
using System.Windows.Automation.Peers;

namespace UC_Base_Module
{

    /// <summary>
    /// Holds almost no state of its own: pages, flags and delegates live in DataCenter or in static
    /// fields, so every instance of this class acts on the same shared data.
    /// </summary>
    public class PluginClass : IPlugin_UI
    {
        /// <summary>
        /// Event codes from the hardware WMI event. WMIEventMath compares only the low byte of the
        /// raw value, so every code must stay below 256. Only DeviceKey, UserDefine, CoolerBoost,
        /// Graphics_switch, MediaPlayer, OnlineBrocasting and QuickCharge take an action there;
        /// MeetMode, BrightnessUp and WMIEvent_ECO have an empty case, and the other codes fall to
        /// the default branch.
        /// </summary>
        private enum WMIEventCode : int
        {
            UserDefine = 111,
            DeviceKey = 70,     //Fn+f6; Fn+f10
            BrightnessDown = 98,
            BrightnessUp = 99,
            OnlineBrocasting = 44,
            MediaPlayer = 23,
            ShiftingSpeed = 29,
            WMIEvent_ECO = 121, //CF15,GF63
            CoolerBoost = 4,    //bk230e,bk35x,CF15,CF65
            Webcam = 87,        //bk230e,bk35x,GF76,GF63
            Graphics_switch = 53,//Fn+f7(s)
            UserDefine2 = 127,  //Fn+f6 bkv2 Fn+f10 Others
            MeetMode = 62,      //CF15,Fn+f8(Others)
            MonitorOff_New = 75,//aorus monitor on/off
            MonitorOff = 89,    //GF63 monitor on/off
            QuickCharge = 83,   //CF16
            Microphone = 25,    //CF15,GF63,GF76
            ScreenRotate = 57,  //Fn+f7 intel nb
            Mystic = 102,       //bk28e,bk27f
            WebCamLock = 15,    //bk28e,bk27f
            FanSmart = 65,      //f1f2
            Crosshair=81,
        }

        /// <summary>
        /// Payload forwarded to the "General" target through DataCenter.Transfer_ToUI when a
        /// QuickCharge event arrives and General_Setting_P does not exist.
        /// </summary>
        private byte[] QuickCharge_Command = new byte[] { 0x09, 0x09, 0x09, 0x09, 0xFF, 0xFF, 0xFF, 0x01 };
        private byte[] Webcam_Command = new byte[] { 0x09, 0x09, 0x09, 0x09, 0xFF, 0xFF, 0xFF, 0x02 };


        /// <summary>
        /// Holds the id returned by RegisterWindowMessage in NewMainEntry and stays 0 until then.
        /// Windows returns the same id to every process that registers the same string, so other
        /// code can match against it.
        /// </summary>
        internal static int WM_SHOW_DCv2 = 0;

        private static bool isNewCreator = false;
        /// <summary>
        /// Set true in both newUIMainEntry and NewMainEntry. It gates DC_Launch, the "Gaming Mode"
        /// page in MapToContent and the handling of the Mystic/Highlight/Voice command.
        /// </summary>
        private static bool isNewDragon = false;

        /// <summary>
        /// Assigned on the background thread in NewMainEntry, and only if the root\WMI scope
        /// connects; otherwise it stays null.
        /// </summary>
        private ManagementEventWatcher WMIEventWatcher;

        #region Singleton_Property        
        
        /// <summary>
        /// Lazy&lt;T&gt; with the default mode builds the instance once, on the first read of
        /// Instance, even if several threads read it at the same moment.
        /// </summary>
        private static readonly Lazy<PluginClass> lazy = new Lazy<PluginClass>(() => new PluginClass());
        
        public static PluginClass Instance { get { return lazy.Value; } }
        /// <summary>
        /// These static accessors return whatever DataCenter holds; they are null until
        /// newUIMainEntry (or MainEntry on the creator page) creates the pages.
        /// </summary>
        public static UC_New_Gaming_Mode uxGaming_Mode_New { get { return DataCenter.Gaming_Mode_New; } }

        public static UC_CreatorMode_New uxCreator_Mode_New { get { return DataCenter.Creator_Mode_New; } }
        public static UC_General_Setting uxUC_General_Setting { get { return DataCenter.General_Setting; } }
        public static UC_User_Scenario uxUC_User_Scenario { get { return DataCenter.User_Scenario; } }

        public static UC_User_P_ScenarioIntelligent uxUC_User_Scenario_Intelligent { get { return DataCenter.User_P_ScenarioIntelligent; } }

        /// <summary>
        /// Set true when CMD_General_Load arrives, right after ini_General has made sure
        /// General_Setting exists.
        /// </summary>
        private bool isGeneral_Ini = false;
        /// <summary>
        /// Initialization stage: 0 before CMD_Base_Init and 2 after it. It makes newUIMainEntry run
        /// at most once, and lets CMD_Base_Load start NewMainEntry only once the pages exist.
        /// </summary>
        private int isRunIni = 0;
        #endregion
        /// <summary>
        /// Records whether the case "1" branch of the AppPlayer handler found and killed a running
        /// process, so that case "0" knows to relaunch it from its startup shortcut.
        /// </summary>
        private static bool Exist_SSE = false;
        /// <summary>
        /// Filled once in NewMainEntry by isSupportMulitLedKeyBoard, before the AppPlayer watcher
        /// starts; the AppPlayer "1" branch acts only when it is true.
        /// </summary>
        private static bool isPerKey = false;
        public void ComponentID(int ID)
        {
            DataCenter.ComponentID = ID;
        }

        public String ComponentName()
        {
            return DataCenter.ComponentName;
        }

        /// <summary>
        /// Chooses one of four feature lists from two registry markers, treating -1 as "marker
        /// absent". Creator and Gaming markers both present gives the DC_CC list; only Creator
        /// gives the CC list; only Gaming gives FeatureName; neither gives
        /// FeatureName_PELRAVEL_Center.
        /// </summary>
        public String[] FeatureName()
        {
            //Creator Mode
            if (C_Registry.GetKeyIntValue("Component\\Creator Mode", "PELRAVEL_Center") != -1)
            {
                //DC & CC
                if (C_Registry.GetKeyIntValue("Component\\Gaming Mode", "PELRAVEL_Center") != -1)
                {
                    return DataCenter.FeatureName_PELRAVEL_Center_DC_CC;
                }
                else
                {
                    return DataCenter.FeatureName_PELRAVEL_Center_CC;
                }
            }
            else
            {
                //DC only
                if (C_Registry.GetKeyIntValue("Component\\Gaming Mode", "PELRAVEL_Center") != -1)
                {
                    return DataCenter.FeatureName;
                }
                else
                {
                    return DataCenter.FeatureName_PELRAVEL_Center;
                }

            }
        }

        /// <summary>
        /// The host gets no display names from this module; the array is always empty.
        /// </summary>
        public String[] DisplayName()
        {
            return new string[] { };
        }

        /// <summary>
        /// Sets IsDark from DataCenter.PlatformInfo.UI_Platform, which Transfer_StructData assigns,
        /// so that call has to come first. Platforms without a case, and the grouped "feature off"
        /// cases, leave IsDark as it was. This table lacks the UX, PosidonsII, GP75R, GL66R and
        /// Titan cases that Transfer_StructData has. The method always returns 1.
        /// </summary>
        public int MainEntry()
        {
            switch (DataCenter.PlatformInfo.UI_Platform)
            {
                case (int)EnumIDList.UI_TYPE.UI_XXXK24N:
                    {
                        DataCenter.IsDark = true;
                        break;
                    }
                case (int)EnumIDList.UI_TYPE.UI_G53K16NW:
                    {
                        DataCenter.IsDark = false;
                        break;
                    }
                case (int)EnumIDList.UI_TYPE.UI_XXXK24S: //(0x15):{
                    {
                        DataCenter.IsDark = true;
                        break;
                    }
                case (int)EnumIDList.UI_TYPE.UI_G53K16NS: //(0x16):{
                    {
                        DataCenter.IsDark = false;
                        break;
                    }
                case (int)EnumIDList.UI_TYPE.UI_XXXHN7:
                    {
                        DataCenter.IsDark = false;
                        break;
                    }
                case (int)EnumIDList.UI_TYPE.UI_WIN10://(0x6):
                    {
                        DataCenter.IsDark = true;
                        break;
                    }
                case (int)EnumIDList.UI_TYPE.UI_SAZABI://(0x8):  //GS73 6RE and GS63 series use this enum
                    {
                        DataCenter.IsDark = true;
                        break;
                    }
                case (int)EnumIDList.UI_TYPE.UI_PS42: //0x0A
                    {
                        DataCenter.IsDark = false;
                        break;
                    }
                case (int)EnumIDList.UI_TYPE.UI_PSXXN:
                    {
                        DataCenter.IsDark = true;
                        break;
                    }
                
                //Feature off UI Platform. Always Light.
                case (int)EnumIDList.UI_TYPE.None: //0x03
                // IsDark is not assigned for this group; control simply falls to the break, so
                // IsDark keeps whatever value it held before.
                case (int)EnumIDList.UI_TYPE.UI_GE66R: //0x04
                case (int)EnumIDList.UI_TYPE.UI_WF65: //0x07
                case (int)EnumIDList.UI_TYPE.UI_GE63R: //0x09
                    break;
            }

            // The marketing name is cached in DataCenter so the pages can read it later without
            // querying again.
            DataCenter.MKT_name = Features.GetMarketingName();

            return 1;
        }

        /// <summary>
        /// Builds and starts the creator page only when the creator flag is set and no page exists
        /// yet, so calling it again does nothing.
        /// </summary>
        private void newUIcreatorMainEntery()
        {
            if (DataCenter.isPELRAVEL_Center_Creator && DataCenter.Creator_Mode_New == null)
            {
                DataCenter.Creator_Mode_New = new UC_CreatorMode_New();
                DataCenter.Creator_Mode_New.MainEntry();
            }
        }

        /// <summary>
        /// Decides DataCenter.IsADL from the CPU type, sets the gaming and creator flags, and
        /// creates the pages that NewMainEntry later starts. The listed code names give true.
        /// Otherwise, a code whose enum value is above CezanneU gives true, except AMDM28, AMDA77
        /// and RenoirH, which give false. Anything at or below CezanneU gives true only when the
        /// registry processor name contains "AMD".
        /// </summary>
        private void newUIMainEntry()
        {
            // Features.GetCpuType is called up to three times with the same empty arguments; the
            // decision assumes each call returns the same code.
            switch (Features.GetCpuType("", ""))
            {
                case (Features.CPU_CodeName)Features.CPU_CodeName.SkylakeS:
                case (Features.CPU_CodeName)Features.CPU_CodeName.SkylakeH:
                case (Features.CPU_CodeName)Features.CPU_CodeName.KabylakeS:
                case (Features.CPU_CodeName)Features.CPU_CodeName.KabylakeH:
                case (Features.CPU_CodeName)Features.CPU_CodeName.KabylakeU:
                case (Features.CPU_CodeName)Features.CPU_CodeName.TigerLake:
                case (Features.CPU_CodeName)Features.CPU_CodeName.RocketLake:
                    {
                        DataCenter.IsADL = true;
                        break;
                    }
                default:
                    {
                        // This test depends on the numeric order of the CPU_CodeName enum: every
                        // code declared after CezanneU lands in the inner switch.
                        if ((int)Features.GetCpuType("", "") > (int)Features.CPU_CodeName.CezanneU)
                        {
                            switch (Features.GetCpuType("", ""))
                            {
                                case (Features.CPU_CodeName)Features.CPU_CodeName.AMDM28:
                                case (Features.CPU_CodeName)Features.CPU_CodeName.AMDA77:
                                case (Features.CPU_CodeName)Features.CPU_CodeName.RenoirH:
                                    {
                                        DataCenter.IsADL = false;
                                        break;
                                    }
                                default:
                                    {
                                        DataCenter.IsADL = true;
                                        break;
                                    }
                            }
                        }
                        else
                        {
                            bool amdCPU = false;
                            // Registry.GetValue returns the "" default when the
                            // ProcessorNameString value is missing from an existing key, and the
                            // Contains test is case-sensitive.
                            var processorName = Registry.GetValue("HKEY_LOCAL_MACHINE\\HARDWARE\\DESCRIPTION\\System\\CentralProcessor\\0", "ProcessorNameString", "").ToString();
                            if (processorName.Contains("AMD"))
                            {
                                amdCPU = true;
                            }
                            DataCenter.IsADL = amdCPU;
                        }
                        break;
                    }
            }

            // isGaming is set true here, so the gaming block below runs on every call of this
            // method.
            DataCenter.isGaming = true;

            DataCenter.OS_LCID = DataCenter.PlatformInfo.OS_LCID;
            DataCenter.OS_LCID_Current = DataCenter.PlatformInfo.OS_LCID;

            // A non-blank version string under the AI Engine component clears both center flags.
            // Gaming_Mode_New then stays uncreated, and newUIcreatorMainEntery does nothing.
            string isAgentAndroidDetected = C_Registry.GetKeyValue("Component\\AI Engine", "Version");
            DataCenter.isPELRAVEL_Center_Creator = true;
            DataCenter.isPELRAVEL_Center_Gaming = true;
            if (!String.IsNullOrWhiteSpace(isAgentAndroidDetected))
            {
                DataCenter.isPELRAVEL_Center_Creator = false;
                DataCenter.isPELRAVEL_Center_Gaming = false;
            }

            //GaminMode UI
            if (DataCenter.isGaming)
            {
                isNewDragon = true;

                if (isNewDragon && DataCenter.isPELRAVEL_Center_Gaming)
                {
                    if (DataCenter.Gaming_Mode_New == null)
                    {
                        DataCenter.Gaming_Mode_New = new UC_New_Gaming_Mode();                        
                    }                    
                }

                // Only one scenario page is created, chosen by IsADL. NewMainEntry and
                // Watcher_EventArrived choose with the same flag, so IsADL must not change between
                // this call and theirs.
                if (DataCenter.IsADL)
                {
                    if (DataCenter.User_P_ScenarioIntelligent == null)
                    {
                        DataCenter.User_P_ScenarioIntelligent = new UC_User_P_ScenarioIntelligent();                        
                    }
                }
                else
                {
                    if (DataCenter.User_Scenario == null)
                        DataCenter.User_Scenario = new UC_User_Scenario();                    
                }
                // Makes sure General_Setting exists before any watcher handler or MapToContent
                // needs it.
                ini_General();
            }
            newUIcreatorMainEntery();
        }

        /// <summary>
        /// Creates General_Setting only when it does not exist yet, so CMD_Base_Init and
        /// CMD_General_Load can both call this without making a second page.
        /// </summary>
        private void ini_General()
        {
            if (DataCenter.General_Setting == null)
            {
                DataCenter.General_Setting = new UC_General_Setting();
            }
            
        }

        /// <summary>
        /// Runs on the worker thread that CMD_Base_Load starts, and needs the pages newUIMainEntry
        /// created. It starts those pages and seeds registry values. It then attaches the touchpad,
        /// OverWolf, AppPlayer, ColorTheme and CrosshairRun watchers, and finally starts the
        /// hardware event watcher on one more thread.
        /// </summary>
        private void NewMainEntry()
        {
            if (DataCenter.isGaming)
            {                
                WM_SHOW_DCv2 = Define_Dll.RegisterWindowMessage("WM_SHOWAPP_OneDragonCenter");
                isNewDragon = true;

                if (isNewDragon && DataCenter.isPELRAVEL_Center_Gaming)
                {
                    // This guard matches the one in newUIMainEntry that created Gaming_Mode_New,
                    // so the page exists whenever this line runs.
                    DataCenter.Gaming_Mode_New.MainEntry(false);
                }
                
                if (DataCenter.IsADL)
                {
                    DataCenter.User_P_ScenarioIntelligent.MainEntry(false);
                }
                else
                {
                    DataCenter.User_Scenario.MainEntry(false);
                }

                // A missing value, or an exception while reading it, leaves overWolf empty, so the
                // seeding below still runs.
                string overWolf = string.Empty;
                try
                {
                    overWolf = Registry.GetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\Wow6432Node\\PELRAVEL\\PELRAVEL Center\\Component\\Base Module\\GeneralSetting", "OverWolf", "").ToString();
                }
                catch
                { }

                if (string.IsNullOrWhiteSpace(overWolf))
                {
                    // The pipe is connected before each group of WriteRegistry calls; the writes
                    // reach the HKLM key through the pipe server rather than through
                    // Registry.SetValue.
                    NativeNamedPipeClient.ConnectNamedPipeServer(IntPtr.Zero);
                    NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, "SOFTWARE\\WOW6432Node\\PELRAVEL\\PELRAVEL Center\\Component\\Base Module\\GeneralSetting", "OverWolf", "0");
                    NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, "SOFTWARE\\WOW6432Node\\PELRAVEL\\PELRAVEL Center\\Component\\Base Module\\GeneralSetting", "ONEMSI", "0");
                }

                // GetKeyIntValue returning -1 is taken as "no TouchPad setting"; only otherwise is
                // the touchpad state mirrored and watched.
                if (C_Registry.GetKeyIntValue("Component\\Base Module\\GeneralSetting", "TouchPad").ToString() != "-1")
                {
                    try
                    {  // If touchpad is being used, monitor the status
                        string registryPath = @"Software\Microsoft\Windows\CurrentVersion\PrecisionTouchPad\Status";
                        string valueName = "Enabled";
                        WindowsIdentity identity = WindowsIdentity.GetCurrent();
                        // The WMI registry event provider does not accept HKEY_CURRENT_USER, so
                        // the query targets HKEY_USERS under the current user's SID. WQL string
                        // literals need every backslash doubled, hence the Replace on the path and
                        // the four backslashes between SID and path.
                        ManagementEventWatcher watcherTouch = new ManagementEventWatcher(new WqlEventQuery(String.Format("SELECT * FROM RegistryValueChangeEvent WHERE Hive='HKEY_USERS' AND KeyPath='{0}\\\\{1}' AND ValueName='{2}'", identity.User.Value, registryPath.Replace("\\", "\\\\"), valueName)));
                        watcherTouch.EventArrived += new EventArrivedEventHandler(_watcherTouch_EventArrived);
                        watcherTouch.Start();

                        // An "Enabled" value of "0" gives Ontouch 1, and TouchPadEnable and
                        // TouchPad are then written as "0"; any other value writes "1". If the
                        // value is missing, ToString on null throws, and the catch below skips the
                        // rest of this block.
                        int Ontouch = Registry.GetValue("HKEY_CURRENT_USER\\" + registryPath, "Enabled", null).ToString().Equals("0") ? 1 : 0;
                        NativeNamedPipeClient.ConnectNamedPipeServer(IntPtr.Zero);
                        if (Ontouch != 0)
                        {
                            NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, "SOFTWARE\\WOW6432Node\\PELRAVEL\\PELRAVEL Center\\Component\\Base Module\\GeneralSetting", "TouchPadEnable", "0");
                            NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, "SOFTWARE\\WOW6432Node\\PELRAVEL\\PELRAVEL Center\\Component\\Base Module\\GeneralSetting", "TouchPad", "0");
                        }
                        else
                        {
                            NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, "SOFTWARE\\WOW6432Node\\PELRAVEL\\PELRAVEL Center\\Component\\Base Module\\GeneralSetting", "TouchPadEnable", "1");
                            NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, "SOFTWARE\\WOW6432Node\\PELRAVEL\\PELRAVEL Center\\Component\\Base Module\\GeneralSetting", "TouchPad", "1");
                        }
                    }
                    catch (Exception)
                    {
                    }
                }

                // OverWolf is reset to "0" just before its watcher starts. Every later write to
                // it, from this module or from others, then reaches Watcher_EventArrived as a
                // command.
                NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, "SOFTWARE\\WOW6432Node\\PELRAVEL\\PELRAVEL Center\\Component\\Base Module\\GeneralSetting", "OverWolf", "0");
                // In this verbatim string the doubled backslashes reach WQL as written. The
                // non-verbatim query for AppPlayer below writes four backslashes in C# to produce
                // the same doubled form.
                ManagementEventWatcher Watcher = new ManagementEventWatcher(new WqlEventQuery(@"SELECT * FROM RegistryValueChangeEvent WHERE Hive = 'HKEY_LOCAL_MACHINE'AND KeyPath = 'SOFTWARE\\Wow6432Node\\PELRAVEL\\PELRAVEL Center\\Component\\Base Module\\GeneralSetting' AND ValueName='OverWolf'"));
                Watcher.EventArrived += new EventArrivedEventHandler(Watcher_EventArrived);
                Watcher.Start();


                // Computed before the AppPlayer watcher starts, because that watcher's handler
                // reads isPerKey.
                isPerKey = isSupportMulitLedKeyBoard();

                ManagementEventWatcher Watcher_PELRAVEL_APP_Player = new ManagementEventWatcher(
                    new WqlEventQuery("SELECT * FROM RegistryValueChangeEvent " +
                    "WHERE Hive = 'HKEY_LOCAL_MACHINE'AND KeyPath = 'SOFTWARE\\\\Wow6432Node\\\\PELRAVEL\\\\PELRAVEL Center\\\\Component\\\\Base Module' AND ValueName='AppPlayer'"));
                Watcher_PELRAVEL_APP_Player.EventArrived += new EventArrivedEventHandler(Watcher_PELRAVEL_APP_Player_EventArrived);
                Watcher_PELRAVEL_APP_Player.Start();

                // The ColorTheme watcher is added only when the gaming page exists and reports
                // true-color support, so WatcherTrueClolor_EventArrived never runs otherwise.
                if (isNewDragon && DataCenter.isPELRAVEL_Center_Gaming && DataCenter.Gaming_Mode_New.ExistsTrueColor)
                {
                    ManagementEventWatcher Watcher_TrueClolor = new ManagementEventWatcher(
                        new WqlEventQuery(@"SELECT * FROM RegistryValueChangeEvent " +
                        @"WHERE Hive = 'HKEY_LOCAL_MACHINE'AND KeyPath = 'SOFTWARE\\Wow6432Node\\PELRAVEL\\PELRAVEL Center\\Component\\Base Module\\GameData' AND ValueName='ColorTheme'"));
                    Watcher_TrueClolor.EventArrived += new EventArrivedEventHandler(WatcherTrueClolor_EventArrived);
                    Watcher_TrueClolor.Start();
                }

                ManagementEventWatcher WatcherrosshairRun = new ManagementEventWatcher(new WqlEventQuery(
                        @"SELECT * FROM RegistryValueChangeEvent " +
                        @"WHERE Hive = 'HKEY_LOCAL_MACHINE'AND KeyPath = 'SOFTWARE\\Wow6432Node\\PELRAVEL\\PELRAVEL Center\\Component\\Base Module\\GeneralSetting' AND ValueName='CrosshairRun'"));
                WatcherrosshairRun.EventArrived += new EventArrivedEventHandler(WatcherrosshairRun_EventArrived);
                WatcherrosshairRun.Start();
                // The handler is called once by hand with null arguments to apply the current
                // CrosshairRun state at startup; it ignores its arguments.
                WatcherrosshairRun_EventArrived(null, null);


            }

            // The hardware-event watcher is set up on a separate thread; if root\WMI or the
            // PELRAVEL_Event class is unavailable, the exception is swallowed and no function-key
            // events arrive.
            new Thread(() =>
            {
                try
                {
                    // PELRAVEL_Event is queried in the root\WMI namespace on the local machine;
                    // each event carries the PELRAVELEvt value that WMIEventWatcher_EventArrived
                    // parses.
                    WqlEventQuery PELRAVEL_Event = new WqlEventQuery("SELECT * FROM PELRAVEL_Event");
                    ManagementScope scope = new ManagementScope("\\\\.\\root\\WMI");
                    scope.Connect();
                    if (scope.IsConnected)
                    {
                        WMIEventWatcher = new ManagementEventWatcher(scope, PELRAVEL_Event);
                        WMIEventWatcher.EventArrived += WMIEventWatcher_EventArrived;
                        WMIEventWatcher.Start();
                    }
                }
                catch (Exception)
                {
                }

            }).Start();
        }

        /// <summary>
        /// Does not read CrosshairRun itself; it only asks General_Setting to re-read the crosshair
        /// state, and does nothing before that page exists.
        /// </summary>
        private void WatcherrosshairRun_EventArrived(object sender, EventArrivedEventArgs e)
        {
            if (DataCenter.isGaming && DataCenter.General_Setting != null)
            {
                DataCenter.General_Setting.WMI_Crosshair();
            }
        }

        /// <summary>
        /// Runs on a WMI watcher thread whenever the touchpad "Enabled" value changes. It uses the
        /// same mapping as the startup code in NewMainEntry, and also writes ONEMSI as "21" when
        /// "Enabled" is "0" and "22" otherwise. Unlike the startup code, it catches nothing, so a
        /// missing value throws here.
        /// </summary>
        private void _watcherTouch_EventArrived(object sender, EventArrivedEventArgs e)
        {

            int Ontouch = Registry.GetValue(@"HKEY_CURRENT_USER\Software\Microsoft\Windows\CurrentVersion\PrecisionTouchPad\Status", "Enabled", null).ToString().Equals("0") ? 1 : 0;
            NativeNamedPipeClient.ConnectNamedPipeServer(IntPtr.Zero);
            if (Ontouch != 0)
            {
                NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, "SOFTWARE\\WOW6432Node\\PELRAVEL\\PELRAVEL Center\\Component\\Base Module\\GeneralSetting", "ONEMSI", "21");
                NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, "SOFTWARE\\WOW6432Node\\PELRAVEL\\PELRAVEL Center\\Component\\Base Module\\GeneralSetting", "TouchPadEnable", "0");
                NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, "SOFTWARE\\WOW6432Node\\PELRAVEL\\PELRAVEL Center\\Component\\Base Module\\GeneralSetting", "TouchPad", "0");
            }
            else
            {
                NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, "SOFTWARE\\WOW6432Node\\PELRAVEL\\PELRAVEL Center\\Component\\Base Module\\GeneralSetting", "ONEMSI", "22");
                NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, "SOFTWARE\\WOW6432Node\\PELRAVEL\\PELRAVEL Center\\Component\\Base Module\\GeneralSetting", "TouchPadEnable", "1");
                NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, "SOFTWARE\\WOW6432Node\\PELRAVEL\\PELRAVEL Center\\Component\\Base Module\\GeneralSetting", "TouchPad", "1");
            }

        }
        /// <summary>
        /// TrueColor is written from ColorTheme.GetColorThemeValue before the new theme is applied,
        /// so it receives the value as it stood before this change.
        /// </summary>
        private void WatcherTrueClolor_EventArrived(object sender, EventArrivedEventArgs e)
        {
            //Write TrueColor
            NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, "SOFTWARE\\WOW6432Node\\PELRAVEL\\PELRAVEL Center\\Component\\Base Module\\GameData", "TrueColor", ColorTheme.GetColorThemeValue().ToString());

            //GameHighlight -> Game Data -> Color Theme
            var colorTheme = Registry.GetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\Wow6432Node\\PELRAVEL\\PELRAVEL Center\\Component\\Base Module\\GameData", "ColorTheme", "").ToString();
            // Only the single digits "0" to "9" are applied: "7" calls SetColorThemeValue(7),
            // while "10", "" or any other text leaves the theme unchanged.
            switch (colorTheme)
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
                default:
                    break;
            }
        }

        /// <summary>
        /// Reacts to the AppPlayer value. "0" kills the GE73_Sync process and relaunches the
        /// process that case "1" killed. "1", only when isPerKey, kills that process and starts
        /// GE73_Sync.exe from PlatformInfo.Path_Data. Any other value does nothing.
        /// </summary>
        private void Watcher_PELRAVEL_APP_Player_EventArrived(object sender, EventArrivedEventArgs e)
        {
            string isAppUpdateFile = Registry.GetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\Wow6432Node\\PELRAVEL\\PELRAVEL Center\\Component\\Base Module", "AppPlayer", "").ToString();

            switch (isAppUpdateFile)
            {
                case "0":
                    //Kill APP when gaming mode start GE73_Sync
                    Process[] processesGE73 = Process.GetProcessesByName("GE73_Sync");
                    // Only the first process returned is killed; any other instance with the same
                    // name keeps running.
                    if (processesGE73.Length > 0)
                    {
                        processesGE73[0].Kill();

                    }
                    //Resume when Gaming mode close
                    if (Exist_SSE && File.Exists("C:\\ProgramData\\Microsoft\\Windows\\Start Menu\\Programs\\StartUp\\SteelSeries Engine 3.lnk"))
                    {
                        Exist_SSE = false;


                        new Thread(() =>
                        {
                            try
                            {
                                string SSE = "C:\\ProgramData\\Microsoft\\Windows\\Start Menu\\Programs\\StartUp\\SteelSeries Engine 3.lnk";
                                string workPath = Path.GetDirectoryName(SSE);
                                // Directory.SetCurrentDirectory changes the working directory of
                                // the whole process, not just this thread.
                                Directory.SetCurrentDirectory(workPath);

                                Process process = new Process();
                                process.StartInfo.FileName = SSE;
                                // Shell execution is what lets Process.Start open a .lnk shortcut;
                                // with UseShellExecute false the shortcut would not launch.
                                process.StartInfo.UseShellExecute = true;
                                process.StartInfo.RedirectStandardOutput = false;
                                process.Start();




                            }
                            catch (Exception)
                            {
                            }

                        }).Start();
                    }



                    break;
                case "1":
                    if (isPerKey)
                    {
                        Process[] processesSSE3 = Process.GetProcessesByName("SteelSeriesEngine3");

                        // Exist_SSE records whether the process was running, so case "0"
                        // relaunches it only if this branch actually stopped it.
                        if (processesSSE3.Length == 0)
                        {
                            Exist_SSE = false;
                        }
                        else
                        {
                            Exist_SSE = true;
                            processesSSE3[0].Kill();
                        }

                        // Failure to start GE73_Sync.exe is swallowed, so case "1" still completes
                        // after the kill.
                        try
                        {
                            string GE73_Sync = DataCenter.PlatformInfo.Path_Data + "GE73_Sync.exe";
                            if (File.Exists(GE73_Sync))
                            {
                                Process.Start(GE73_Sync);
                            }
                        }
                        catch
                        { }
                    }
                    break;
            }
        }

        /// <summary>
        /// Scans every PnP entity and pulls a four-character vendor id and product id out of HID
        /// device IDs. It returns true as soon as one pair equals "1038"/"1122", and false if none
        /// does. For example, a DeviceID starting "HID\VID_1038&amp;PID_1122&amp;" gives vid "1038"
        /// and pid "1122", so the result is true. The comparison is case-sensitive.
        /// </summary>
        private static bool isSupportMulitLedKeyBoard()
        {
            ManagementObjectCollection moc;
            using (var searcher = new ManagementObjectSearcher("Select * From Win32_PnPEntity "))
            {
                moc = searcher.Get();
            }

            foreach (ManagementObject mo in moc)
            {
                var match = Regex.Match((string)mo.GetPropertyValue("DeviceID"), @"HID\\VID_(?<vid>\w{4})&PID_(?<pid>\w{4})");
                if (match.Success)
                {
                    if (match.Groups["vid"].Value == "1038" && match.Groups["pid"].Value == "1122")
                    {
                        return true;
                    }
                }
            }
            return false;

        }

        /// <summary>
        /// Treats each OverWolf value as a command code. "1" to "4" select that scenario index on
        /// whichever scenario page IsADL picks; "5" works only when IsADL is false. "61" goes to
        /// the intelligent page. "17"/"18", "19"/"20", "23"/"24" and "108"/"109" set
        /// General_Setting flags. Any other value, such as "0" or "2001", does nothing. Exceptions
        /// are swallowed.
        /// </summary>
        private void Watcher_EventArrived(object sender, EventArrivedEventArgs e)
        {
            string overWolf = Registry.GetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\Wow6432Node\\PELRAVEL\\PELRAVEL Center\\Component\\Base Module\\GeneralSetting", "OverWolf", "").ToString();

            NativeNamedPipeClient.ConnectNamedPipeServer(IntPtr.Zero);

            try
            {
                switch (overWolf)
                {
                    case "1":
                        {
                            if (DataCenter.IsADL)
                            {
                                int i = 1; ;
                                // The page's Scenario_Info.Index is stored first, and then the
                                // page is asked to apply the same index.
                                DataCenter.User_P_ScenarioIntelligent.Scenario_Info.Index = i;
                                DataCenter.User_P_ScenarioIntelligent.wmiScenario(i);
                            }
                            else
                            {
                                int i = 1;
                                DataCenter.User_Scenario.Scenario_Info.Index = i;
                                DataCenter.User_Scenario.ScenarioIndexWMI_UIchange(i);
                            }

                            break;
                        }
                    case "2":
                        {

                            if (DataCenter.IsADL)
                            {
                                int i = 2; ;
                                DataCenter.User_P_ScenarioIntelligent.Scenario_Info.Index = i;
                                DataCenter.User_P_ScenarioIntelligent.wmiScenario(i);
                            }
                            else
                            {
                                int i = 2;
                                DataCenter.User_Scenario.Scenario_Info.Index = i;
                                DataCenter.User_Scenario.ScenarioIndexWMI_UIchange(i);
                            }

                            break;
                        }
                    case "3":
                        {

                            if (DataCenter.IsADL)
                            {
                                int i = 3; ;
                                DataCenter.User_P_ScenarioIntelligent.Scenario_Info.Index = i;
                                DataCenter.User_P_ScenarioIntelligent.wmiScenario(i);
                            }
                            else
                            {
                                int i = 3;
                                DataCenter.User_Scenario.Scenario_Info.Index = i;
                                DataCenter.User_Scenario.ScenarioIndexWMI_UIchange(i);
                            }
                            break;
                        }
                    case "4":
                        {

                            if (DataCenter.IsADL)
                            {
                                int i = 4; ;
                                DataCenter.User_P_ScenarioIntelligent.Scenario_Info.Index = i;
                                DataCenter.User_P_ScenarioIntelligent.wmiScenario(i);
                            }
                            else
                            {
                                int i = 4;
                                DataCenter.User_Scenario.Scenario_Info.Index = i;
                                DataCenter.User_Scenario.ScenarioIndexWMI_UIchange(i);
                            }

                            break;
                        }
                    case "5":
                        {
                            // On IsADL platforms code "5" has an empty branch and changes nothing.
                            if (DataCenter.IsADL)
                            {

                            }
                            else
                            {
                                int i = 5;
                                DataCenter.User_Scenario.Scenario_Info.Index = i;
                                DataCenter.User_Scenario.ScenarioIndexWMI_UIchange(i);
                            }
                            break;
                        }
                    case "61":
                        {
                            // Unlike codes 1 to 5, code 61 is sent to the intelligent page
                            // whatever IsADL is; an exception from that call is swallowed by the
                            // catch at the end.
                            DataCenter.User_P_ScenarioIntelligent.wmiScenario(61);
                            break;
                        }
                    case "17":
                        {
                            // Returning here has the same effect as break, since nothing follows
                            // the switch; with no General_Setting the command is dropped.
                            if (DataCenter.General_Setting == null)
                                return;

                            DataCenter.General_Setting.isShowFNwin_Wind = false;
                            DataCenter.General_Setting.IsOn_SwitchFnWin = false;
                            break;
                        }
                    case "18":
                        {
                            if (DataCenter.General_Setting == null)
                                return;

                            DataCenter.General_Setting.isShowFNwin_Wind = false;
                            DataCenter.General_Setting.IsOn_SwitchFnWin = true;
                            break;
                        }
                    case "19":
                        {
                            if (DataCenter.General_Setting == null)
                                return;

                            DataCenter.General_Setting.IsOn_WinKey = false;
                            break;
                        }
                    case "20":
                        {
                            if (DataCenter.General_Setting == null)
                                return;

                            DataCenter.General_Setting.IsOn_WinKey = true;
                            break;
                        }
                    case "23":
                        {
                            if (DataCenter.General_Setting == null)
                                return;

                            DataCenter.General_Setting.IsOn_OD = false;
                            break;
                        }
                    case "24":
                        {
                            if (DataCenter.General_Setting == null)
                                return;

                            DataCenter.General_Setting.IsOn_OD = true;
                            break;
                        }
                    case "108":
                        {
                            if (DataCenter.General_Setting == null)
                                return;

                            DataCenter.General_Setting.IsOn_Webcam = true;
                            break;
                        }
                    case "109":
                        {
                            if (DataCenter.General_Setting == null)
                                return;

                            DataCenter.General_Setting.IsOn_Webcam = false;
                            break;
                        }
                }
            }
            catch { }
        }

        private static System.Windows.Forms.Timer shiftTimer = null;
        /// <summary>
        /// Re-applies the page's current scenario index. With isGaming set it uses User_Scenario,
        /// and only when IsADL is false; with isGaming cleared it uses User_Scenario_P.
        /// </summary>
        private void ShiftTimer_Tick(object sender, EventArgs e)
        {
            if (DataCenter.isGaming)
            {
                if (!DataCenter.IsADL)
                {
                    int i = DataCenter.User_Scenario.Scenario_Info.Index;
                    DataCenter.User_Scenario.ScenarioIndex(i);
                }
            }
            else
            {
                int i = DataCenter.User_Scenario_P.Scenario_Info.Index;
                DataCenter.User_Scenario_P.ScenarioIndex(i);
            }
        }

        private void WMIEventWatcher_EventArrived(object sender, EventArrivedEventArgs e)
        {
            // A missing or non-numeric "PELRAVELEvt" property throws here, on the WMI watcher's own
            // thread, and nothing in this handler catches it.
            int WMIEvent = int.Parse(e.NewEvent["PELRAVELEvt"].ToString(), System.Globalization.CultureInfo.InvariantCulture);
            WMIEventMath(WMIEvent);
        }

        /// <summary>
        /// Only the low byte picks the action. For example, a raw value of 0x0146 masks to 0x46 =
        /// 70, which is DeviceKey, and that calls DC_Launch on the gaming page when isGaming and
        /// isNewDragon are set. Bits above the low byte are ignored.
        /// </summary>
        private void WMIEventMath(int WMIEvent)
        {
            switch ((WMIEventCode)(WMIEvent & 0xFF))
            {
                case WMIEventCode.DeviceKey:
                    if (DataCenter.isGaming)
                    {
                        if (isNewDragon)
                        {
                            DataCenter.Gaming_Mode_New.DC_Launch();
                        }
                    }
                    else
                    {
                        if (isNewCreator)
                        {
                            DataCenter.Creator_Mode_New.CC_Launch();
                        }
                    }
                    break;
                // UserDefine does exactly what DeviceKey does.
                case WMIEventCode.UserDefine:                           //reserve 111
                    if (DataCenter.isGaming)
                    {
                        if (isNewDragon)
                        {
                            DataCenter.Gaming_Mode_New.DC_Launch();
                        }
                    }
                    else
                    {
                        if (isNewCreator)
                        {
                            DataCenter.Creator_Mode_New.CC_Launch();
                        }
                    }
                    break;
                // Acts only when isGaming is set. With IsADL the intelligent page handles the
                // toggle itself. Otherwise the first byte read from MemRwService at "98" decides:
                // 128 or above (high bit set, for example 0x80) passes true to User_Scenario, and
                // 0x7F or below passes false.
                case WMIEventCode.CoolerBoost:
                    if (DataCenter.isGaming)
                    {
                        if (DataCenter.IsADL)
                        {
                            DataCenter.User_P_ScenarioIntelligent.WMI_CoolerBoost();
                        }
                        else if (Int32.Parse(MemoryIO.MemRwService.Read_To_Byte_Array("98")[0].ToString(), System.Globalization.CultureInfo.InvariantCulture) >= 128)
                        {
                            if (!DataCenter.IsADL)
                            {
                                DataCenter.User_Scenario.WMI_CoolerBoost(true);
                            }
                        }
                        else
                        {
                            if (!DataCenter.IsADL)
                            {
                                DataCenter.User_Scenario.WMI_CoolerBoost(false);
                            }
                        }
                    }
                    break;
                // These three codes are recognized but take no action.
                case WMIEventCode.MeetMode:
                case WMIEventCode.BrightnessUp:
                case WMIEventCode.WMIEvent_ECO:
                    break;
                case WMIEventCode.Graphics_switch:

                    if (DataCenter.isGaming)
                    {
                        // The General_Setting selection handler is called with null sender and
                        // arguments, which runs the same switch as a UI selection change.
                        DataCenter.General_Setting.GraphicsSwithc_SelectionChange(null, null);
                    }
                    break;
                case WMIEventCode.MediaPlayer:
                case WMIEventCode.OnlineBrocasting:
                    // Both codes start wmplayer.exe through the shell, which lets Windows resolve
                    // the bare file name.
                    Process pvoid = new Process();
                    pvoid.StartInfo.FileName = "wmplayer.exe";
                    pvoid.StartInfo.UseShellExecute = true;
                    pvoid.StartInfo.RedirectStandardOutput = false;
                    pvoid.Start();
                    break;
                case WMIEventCode.QuickCharge:
                    // With General_Setting_P present, that page re-checks its own status;
                    // otherwise the fixed QuickCharge_Command payload is forwarded to the
                    // "General" target.
                    if (DataCenter.General_Setting_P != null)
                    {
                        DataCenter.General_Setting_P.CheckStatus();
                    }
                    else
                    {
                        DataCenter.Transfer_ToUI("General", QuickCharge_Command);
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// The screens are created once and reused, so each is taken off the grid it was last
        /// added to before it is added to this one.
        /// </summary>
        private static void AddReusedPage(Grid Grid_Content, FrameworkElement page)
        {
            Panel aOldParent = page?.Parent as Panel;
            if (aOldParent != null)
                aOldParent.Children.Remove(page);

            Grid_Content.Children.Add(page);
        }

        /// <summary>
        /// Adds the cached page that matches FeatureName to Grid_Content, moving it out of any grid
        /// it was in before. The gaming or creator branch is chosen by isGaming. An unknown
        /// FeatureName adds nothing.
        /// </summary>
        public void MapToContent(String FeatureName, Grid Grid_Content)
        {
            if (DataCenter.isGaming)
            {
                switch (FeatureName)
                {
                    // The gaming page is shown only when isNewDragon is set; the other cases add
                    // their page without a check.
                    case "Gaming Mode":
                        if (isNewDragon)
                        {
                            AddReusedPage(Grid_Content, DataCenter.Gaming_Mode_New);
                        }
                        break;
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
            { //Creator Mode
                switch (FeatureName)
                {
                    case "Creator Mode":
                        if (isNewCreator)
                        {
                            AddReusedPage(Grid_Content, DataCenter.Creator_Mode_New);
                        }
                        break;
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
        /// Removes from the application's merged dictionaries every dictionary whose Source points
        /// into this module's pack URI. The matches are gathered into a list first, because
        /// removing items from MergedDictionaries inside its foreach would throw.
        /// </summary>
        public void Release()
        {
            // Reset Style Dictionary Usage
            List<ResourceDictionary> removeItems = new List<ResourceDictionary>();

            foreach (var dict in Application.Current.Resources.MergedDictionaries)
            {
                if (dict.Source != null && dict.Source.ToString().Contains("pack://application:,,,/UC_NB_Base Module;Component/"))
                {
                    removeItems.Add(dict);
                }
            }

            for (int i = 0; i < removeItems.Count; i++)
            {
                Application.Current.Resources.MergedDictionaries.Remove(removeItems[i]);
            }
        }

        /// <summary>
        /// Stores the platform info that MainEntry and the pages read, then sets IsDark with the
        /// same table as MainEntry plus UX (light) and PosidonsII (dark). UI_Platform values
        /// without a case, and the grouped cases at the end, leave IsDark unchanged.
        /// </summary>
        public void Transfer_StructData(Struct_PlatformInfo PlatformInfo)
        {

            DataCenter.PlatformInfo = PlatformInfo;

            switch (DataCenter.PlatformInfo.UI_Platform)
            {
                case (int)EnumIDList.UI_TYPE.UI_XXXK24N:
                    {
                        DataCenter.IsDark = true;
                        break;
                    }
                case (int)EnumIDList.UI_TYPE.UI_G53K16NW:
                    {
                        DataCenter.IsDark = false;
                        break;
                    }
                case (int)EnumIDList.UI_TYPE.UI_XXXK24S: //(0x15):{
                    {
                        DataCenter.IsDark = true;
                        break;
                    }
                case (int)EnumIDList.UI_TYPE.UI_G53K16NS: //(0x16):{
                    {
                        DataCenter.IsDark = false;
                        break;
                    }
                case (int)EnumIDList.UI_TYPE.UI_XXXHN7:
                    {
                        DataCenter.IsDark = false;
                        break;
                    }
                case (int)EnumIDList.UI_TYPE.UI_WIN10://(0x6):
                    {
                        DataCenter.IsDark = true;
                        break;
                    }
                case (int)EnumIDList.UI_TYPE.UI_SAZABI://(0x8):  //GS73 6RE and GS63 series use this enum
                    {
                        DataCenter.IsDark = true;
                        break;
                    }
                case (int)EnumIDList.UI_TYPE.UI_PS42: //0x0A
                    {
                        DataCenter.IsDark = false;
                        break;
                    }
                case (int)EnumIDList.UI_TYPE.UI_PSXXN:
                    {
                        DataCenter.IsDark = true;
                        break;
                    }

                case (int)EnumIDList.UI_TYPE.UX: //0x0F
                    {
                        DataCenter.IsDark = false;
                        break;
                    }
                case (int)EnumIDList.UI_TYPE.UI_PosidonsII://			0x10 
                    {
                        DataCenter.IsDark = true;
                        break;
                    }




                //Feature off UI Platform. Always Light.
                case (int)EnumIDList.UI_TYPE.None: //0x03
                case (int)EnumIDList.UI_TYPE.UI_GE66R: //0x04
                case (int)EnumIDList.UI_TYPE.UI_WF65: //0x07
                case (int)EnumIDList.UI_TYPE.UI_GE63R: //0x09
                case (int)EnumIDList.UI_TYPE.UI_GP75R: //0x0C
                case (int)EnumIDList.UI_TYPE.UI_GL66R: //0x0D
                case (int)EnumIDList.UI_TYPE.UI_Titan: //0x0E
                    break;
            }
        }
        /// <summary>
        /// Returns a fixed code chosen by the runtime type of SourceData: 0x457 for byte[], 0x8AE
        /// for a boxed int (the as int? test), 0xD05 for string, and null for null or any other
        /// type. For example, passing 5 returns 0x8AE.
        /// </summary>
        public Object Transfer_Command<T>(T SourceData)
        {
            if (SourceData != null)
            {
                object var = SourceData as byte[];
                if (var != null)
                    return 0x457;

                var = SourceData as int?;
                if (var != null)
                    return 0x8AE;

                var = SourceData as string;
                if (var != null)
                    return 0xD05;
            }
            return null;
        }

        /// <summary>
        /// Only stores the handler in DataCenter; nothing runs here.
        /// </summary>
        public void Execute_Command(EventHandler FeedBackHandler)
        {
            DataCenter.EventHandler_Command = FeedBackHandler;
        }

        /// <summary>
        /// Every command is first forwarded to "Monitor", even when null. Then two separate if/else
        /// chains run, so one command can hit at most one branch in each. CompareBytes returning 0
        /// is taken as a match over the first n bytes. The scenario commands compare only 2 bytes
        /// and the others 8, so chain order matters: a command whose first two bytes match
        /// CMD_SetExtremeMode is consumed there before any 8-byte test further down. The method
        /// always returns an empty array.
        /// </summary>
        public byte[] Transfer_Command(byte[] SourceData)
        {
            DataCenter.Transfer_ToUI("Monitor", SourceData);
            if (SourceData != null)
            {
                // A reset command matches this empty branch, which stops the rest of the first
                // chain.
                if (C_API.CompareBytes(SourceData, DataCenter.CMD_NB_OneButton_Reset, 0, 8) == 0)
                {
                }
                else if (C_API.CompareBytes(SourceData, DataCenter.CMD_SetExtremeMode, 0, 2) == 0)
                {
                    if (DataCenter.isGaming)
                    {
                        DataCenter.User_Scenario?.ScenarioIndex((int)EnumIDList.APCI_SUB.IDI_EXTREME);
                    }
                    else
                    {
                        DataCenter.User_Scenario_P?.ScenarioIndex((int)EnumIDList.APCI_SUB.IDI_EXTREME);
                    }

                }
                else if (C_API.CompareBytes(SourceData, DataCenter.CMD_Base_Init, 0, 8) == 0)
                {
                    // Moving isRunIni from 0 to 2 makes a repeated CMD_Base_Init do nothing and
                    // lets a later CMD_Base_Load start NewMainEntry.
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
                    // A CMD_Base_Load that arrives before CMD_Base_Init starts nothing, but the
                    // hide-UI command below is still sent in either case.
                    if (isRunIni == 2)
                    {
                        Thread th = new Thread(NewMainEntry);
                        th.Start();
                    }
                    DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_UPDATE_UI_HIDE);
                }
                else if (C_API.CompareBytes(SourceData, DataCenter.CMD_SetBalancedMode, 0, 2) == 0)
                {
                    if (DataCenter.isGaming)
                    {
                        DataCenter.User_Scenario?.ScenarioIndex((int)EnumIDList.APCI_SUB.IDI_BALANCE);
                    }
                    else
                    {
                        DataCenter.User_Scenario_P?.ScenarioIndex((int)EnumIDList.APCI_SUB.IDI_BALANCE);
                    }

                }
                else if (C_API.CompareBytes(SourceData, DataCenter.CMD_SetSlientMode, 0, 2) == 0)
                {
                    if (DataCenter.isGaming)
                    {
                        DataCenter.User_Scenario?.ScenarioIndex((int)EnumIDList.APCI_SUB.IDI_SILENT);
                    }
                    else
                    {
                        DataCenter.User_Scenario_P?.ScenarioIndex((int)EnumIDList.APCI_SUB.IDI_SILENT);
                    }

                }
                else if (C_API.CompareBytes(SourceData, DataCenter.CMD_SetBatteryMode, 0, 2) == 0)
                {
                    if (DataCenter.isGaming)
                    {
                        DataCenter.User_Scenario?.ScenarioIndex((int)EnumIDList.APCI_SUB.IDI_ECO);
                    }
                    else
                    {
                        DataCenter.User_Scenario_P?.ScenarioIndex((int)EnumIDList.APCI_SUB.IDI_ECO);
                    }

                }
                else if (C_API.CompareBytes(SourceData, DataCenter.CMD_SetUserMode, 0, 2) == 0)
                {
                    if (DataCenter.isGaming)
                    {
                        DataCenter.User_Scenario?.ScenarioIndex((int)EnumIDList.APCI_SUB.IDI_ADVANCE);
                    }
                    else
                    {
                        DataCenter.User_Scenario_P?.ScenarioIndex((int)EnumIDList.APCI_SUB.IDI_ADVANCE);
                    }

                }

                // The three feature flags follow the 8-byte command header, so SourceData needs at
                // least 11 bytes. For example, trailing bytes 1, 0, 1 enable Mystic Light and
                // Voice Command support but not Game Highlight. Only the value 1 enables a
                // feature; other values leave it as it was.
                if (C_API.CompareBytes(SourceData, DataCenter.CMD_Get_Mystic_Highlight_Voice, 0, 8) == 0)
                {
                    if (isNewDragon)
                    {
                        byte[] qq = new byte[SourceData.Length - 8];
                        Array.Copy(SourceData, 8, qq, 0, qq.Length);
                        if (DataCenter.isPELRAVEL_Center_Gaming)
                        {
                            if (qq[0] == 1)
                                DataCenter.Gaming_Mode_New.Support_MysticLight(true);
                            if (qq[1] == 1)
                                DataCenter.Gaming_Mode_New.Support_GameHighlight(true);
                            if (qq[2] == 1)
                                DataCenter.Gaming_Mode_New.Support_VoiceCommand(true);
                        }

                    }
                }
                else if (C_API.CompareBytes(SourceData, DataCenter.CMD_USB_DeviceChange, 0, 8) == 0)
                {
                    // CMD_USB_DeviceChange and the CMD_WndProc_S3S4 branch below do the same work:
                    // re-check the M99 mouse and start watching its file when the file does not
                    // exist yet. Exceptions are written to the console and otherwise ignored.
                    try
                    {
                        if (DataCenter.General_Setting != null)
                        {
                            DataCenter.General_Setting.IsSupported_M99 = DataCenter.General_Setting.exist_M99(@"VID_04D9&PID_A31C", "MOUSE");
                            if (!File.Exists(DataCenter.General_Setting.path_M99))
                            {
                                DataCenter.General_Setting.WatchM99_FIle();
                            }
                        }
                    }
                    catch (Exception ex)
                    {

                        Console.WriteLine("Exception when process CMD_USB_DeviceChange : " + ex.Message);
                    }

                }
                else if (C_API.CompareBytes(SourceData, DataCenter.CMD_WndProc_S3S4, 0, 8) == 0)
                {             
                    try
                    {
                        if (DataCenter.General_Setting != null)
                        {
                            DataCenter.General_Setting.IsSupported_M99 = DataCenter.General_Setting.exist_M99(@"VID_04D9&PID_A31C", "MOUSE");
                            if (!File.Exists(DataCenter.General_Setting.path_M99))
                            {
                                DataCenter.General_Setting.WatchM99_FIle();
                            }
                        }
                    }
                    catch (Exception ex)
                    {

                        Console.WriteLine("Exception when process CMD_USB_DeviceChange : " + ex.Message);
                    }

                }
                else if (C_API.CompareBytes(SourceData, DataCenter.CMD_Change_UIStyle_Language, 0, 8) == 0)
                {
                    // Writing "2001" to OverWolf fires the OverWolf watcher, whose switch has no
                    // case for that value.
                    NativeNamedPipeClient.ConnectNamedPipeServer(IntPtr.Zero);
                    NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, "SOFTWARE\\WOW6432Node\\PELRAVEL\\PELRAVEL Center\\Component\\Base Module\\GeneralSetting", "OverWolf", "2001");
                }
                else if (C_API.CompareBytes(SourceData, DataCenter.CMD_RemindSystemDiagnosisInstallationShown, 0, 8) == 0)
                {
                    // Writes the flag under FanDustCheck through the pipe; the pipe is connected
                    // just before the write, as everywhere else in this class.
                    NativeNamedPipeClient.ConnectNamedPipeServer(IntPtr.Zero);
                    NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, "SOFTWARE\\WOW6432Node\\PELRAVEL\\PELRAVEL Center\\Component\\Base Module\\FanDustCheck", "RemindSystemDiagnosisInstallationShown", "1");

                }
            }
            return new byte[0];
        }

        /// <summary>
        /// Transfer_Command(byte[]) calls DataCenter.Transfer_ToUI on every call, so the host has
        /// to supply this delegate before it sends any command.
        /// </summary>
        public void Transfer_ToUI(CS_CommonAPI.CommandHandler FeedBackHandler)
        {
            DataCenter.Transfer_ToUI = FeedBackHandler;
        }

        public string Text1 = "Test Text 1";
        public string Text2 = "Test Text 2";

        /// <summary>
        /// Always returns an empty string, whatever ResourceName is.
        /// </summary>
        public string Transfer_MultiLang(string ResourceName)
        {
            return "";
        }
    }

}
