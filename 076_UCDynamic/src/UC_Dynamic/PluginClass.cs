/*
 * Implements the host's plugin contract for one UI component: the host sets the component ID and
 * platform info, asks for names, then calls MainEntry and MapToContent to get the control placed
 * into its grid. MainEntry also starts a WMI event subscription whose key events launch a custom
 * URI through P1_Key. Afterwards the host drives the shown control with fixed 8-byte commands in
 * Transfer_Command for show, hide, theme and language, with all shared state kept in DataCenter.
 * Release removes merged resource dictionaries under a fixed pack-URI prefix.
 */
using Microsoft.Win32;
using NamedPipeClientLib;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Management;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization.Json;
using System.Runtime.Versioning;
using System.Threading;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Threading;
using static CS_CommonAPI.AnimatexDefine;
using static CS_CommonAPI.C_API;
using Path = System.IO.Path;


namespace UC_Dynamic
{
    public class PluginClass : CS_CommonAPI.IPlugin_UI
    {
        /// <summary>
        /// Event codes read from the low byte of the WMI PELRAVELEvt value; only DeviceKey and
        /// UserDefine are handled.
        /// </summary>
        enum WMIEventCode : int {
            UserDefine = 111,//0x6F
            DeviceKey = 70,//0x46
            BrightnessDown = 98,
            BrightnessUp = 99,
            OnlineBrocasting = 44,
            MediaPlayer = 23,
            ShiftingSpeed = 29,
            WMIEvent_ECO = 121,
            CoolerBoost = 4,
            Webcam = 87, //0x57
            Graphics_switch = 53,
            UserDefine2 = 127,//0x7F
            MeetMode = 62,
            MonitorOff_New = 75,
            MonitorOff = 89,
            QuickCharge = 83,
            Microphone = 25,
            ScreenRotate = 57,
            Mystic = 102,
            WebCamLock = 0x0F,
            Crosshair = 0x51
        }

        /// <summary>
        /// P1_Key's Dispatcher belongs to the thread that constructs PluginClass; WMI callbacks,
        /// which run on other threads, reach it through DC_Launch.
        /// </summary>
        P1_Key p1key = new P1_Key();

        public PluginClass()
        {
        }
        /// <summary>
        /// Assigned on the background thread in MainEntry, and only after the WMI scope connects;
        /// it stays null if connecting throws.
        /// </summary>
        private ManagementEventWatcher WMIEventWatcher;
        public void ComponentID(int ID)
        {
            DataCenter.ComponentID = ID;
        }

        public string ComponentName()
        {
            return DataCenter.ComponentName;
        }

        public string[] FeatureName()
        {
            return DataCenter.FeatureName;
        }

        /// <summary>
        /// Rebuilds DataCenter.DisplayName from PlatformInfo.DisplayLCID on each call: 1028
        /// (Traditional Chinese) and 2052 (Simplified Chinese) get localized names, any other LCID
        /// gets the English one. The language command calls it again after changing the LCID.
        /// </summary>
        public string[] DisplayName()
        {
            switch (DataCenter.PlatformInfo.DisplayLCID)
            {
                case 1028:
                    DataCenter.DisplayName = new string[] { "硬體監控" };
                    break;
                case 2052:
                    DataCenter.DisplayName = new string[] { "性能概览" };
                    break;

                default:
                    DataCenter.DisplayName = new string[] { "Hardware Monitor"};
                    break;
            }

            return DataCenter.DisplayName;
        }

        /// <summary>
        /// Reads PlatformInfo, so Transfer_StructData must run first. Sets the theme and gaming
        /// flags, passes the display LCID to NativeNamedPipeClient.WriteRegistry, starts the WMI
        /// subscription and reports UI_WITH_ENTRY to the host.
        /// </summary>
        public int MainEntry()
        {
            // UI_Platform 0x01 selects the dark theme; any other value selects light.
            if (DataCenter.PlatformInfo.UI_Platform == 0x01)
            {
                DataCenter.IsDark = true;
            }
            else
            {
                DataCenter.IsDark = false;
            }
            DataCenter.isGaming = true;
            NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.LocalMachine, @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\NB", "LCID", DataCenter.PlatformInfo.DisplayLCID.ToString());
            // The WMI connect and subscribe run on their own thread, so MainEntry returns without
            // waiting; any failure there is swallowed and leaves no watcher.
            new System.Threading.Thread(() =>
            {
                try
                {
                    WqlEventQuery q = new WqlEventQuery("SELECT * FROM PELRAVEL_Event");
                    ManagementScope scope = new ManagementScope(@"\\.\root\WMI");
                    scope.Connect();
                    if (scope.IsConnected)
                    {
                        WMIEventWatcher = new ManagementEventWatcher(scope, q);
                        WMIEventWatcher.EventArrived += new EventArrivedEventHandler(WMIEventWatcher_EventArrived);
                        WMIEventWatcher.Start();
                    }
                }
                catch (System.Exception)
                {
                }
            }).Start();

            return (int)ClassType.UI_WITH_ENTRY;

        }

        private void WMIEventWatcher_EventArrived(object sender, EventArrivedEventArgs e)
        {
            // Throws if the event lacks PELRAVELEvt or the value is not an integer; nothing here
            // catches it.
            int evt = int.Parse(e.NewEvent["PELRAVELEvt"].ToString(), CultureInfo.InvariantCulture);
            WMIEventMath(evt);
        }
        /// <summary>
        /// Only the low byte selects the event: 0x0146 &amp; 0xFF = 0x46 = 70 is DeviceKey, and
        /// 0x016F gives 0x6F = 111, UserDefine; both launch through P1_Key and every other code is
        /// ignored.
        /// </summary>
        private void WMIEventMath(int WMIEvent)
        {
            switch ((WMIEventCode)(WMIEvent & 0xFF))
            {
                case WMIEventCode.DeviceKey:
                    p1key.DC_Launch();
                    break;
                case WMIEventCode.UserDefine:
                    p1key.DC_Launch();
                    break;
            }
        }
        /// <summary>
        /// Creates the shared UC_MainEntry and runs its setup only on the first call; later calls
        /// reuse that instance.
        /// </summary>
        public void MapToContent(string DisplayName, Grid Grid_Content)
        {
            if (DataCenter.MainEntry == null)
            {
                DataCenter.MainEntry = new UC_MainEntry();
                DataCenter.MainEntry.MainEntry();
            }
            // The same control instance is added each time, so it is taken off any other panel
            // first.
            if (DataCenter.isGaming)
            {
                Panel aOldParent = DataCenter.MainEntry.Parent as Panel;
                if (aOldParent != null)
                    aOldParent.Children.Remove(DataCenter.MainEntry);

                Grid_Content.Children.Add(DataCenter.MainEntry);
            }
            else
                Grid_Content.Children.Add(DataCenter.pMainEntry);
        }

        
        /// <summary>
        /// Collects matching dictionaries first and removes them afterwards, because removing from
        /// MergedDictionaries inside the foreach would throw InvalidOperationException. Only
        /// dictionaries whose Source contains the fixed pack-URI prefix are removed.
        /// </summary>
        public void Release()
        {
            List<ResourceDictionary> resourseCN = new List<ResourceDictionary>();

            foreach (ResourceDictionary rd in Application.Current.Resources.MergedDictionaries)
            {
                if (rd.Source != null && rd.Source.ToString().Contains("pack://application:,,,/UC_NB_Monitor;Component/"))
                    resourseCN.Add(rd);
            }
            for (int i = 0; i < resourseCN.Count; i++)
            {
                Application.Current.Resources.MergedDictionaries.Remove(resourseCN[i]);
            }
        }

        /// <summary>
        /// Stores the host's platform info; DisplayName, MainEntry and the language command all
        /// read it afterwards.
        /// </summary>
        public void Transfer_StructData(CS_CommonAPI.Struct_PlatformInfo PlatformInfo)
        {
            DataCenter.PlatformInfo = PlatformInfo;
        }

        /// <summary>
        /// Answers only with fixed markers by runtime type: a byte array gives 1111, an int 2222, a
        /// string 3333; null or any other type gives null.
        /// </summary>
        public object Transfer_Command<T>(T SourceData)
        {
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

        /// <summary>
        /// Stores the host's feedback handler in DataCenter for other code to call.
        /// </summary>
        public void Execute_Command(EventHandler FeedBackHandler)
        {
            DataCenter.EventHandler_Command = FeedBackHandler;
        }
        /// <summary>
        /// Matches the buffer's first 8 bytes against DataCenter's command patterns, where
        /// CompareBytes returning 0 counts as a match. Show/Hide and the theme/language group are
        /// separate chains, so one buffer is tested against both; the result is always null.
        /// </summary>
        public byte[] Transfer_Command(byte[] SourceData)
        {
            // Show and Hide dereference MainEntry or pMainEntry without a null check, so the host
            // must send them only after MapToContent has created the control; the control's own
            // flag decides whether its Loaded or Unloaded handler is rerun.
            if (CompareBytes(SourceData, DataCenter.CMD_DCv2_Show, _Length: 8) == 0)
            {
                if (DataCenter.isGaming)
                {
                    if (DataCenter.MainEntry.IsShowRun_DC_Visual)
                    {
                        DataCenter.MainEntry.UserControl_Loaded(null, null);
                    }
                }
                else
                {
                    if (DataCenter.pMainEntry.IsShowRun_CC_Visual)
                    {
                        DataCenter.pMainEntry.UserControl_Loaded(null, null);
                    }
                }
            }
            else if (CompareBytes(SourceData, DataCenter.CMD_DCv2_Hide, _Length: 8) == 0)
            {
                if (DataCenter.isGaming)
                {
                    if (DataCenter.MainEntry.IsShowRun_DC_Visual)
                    {
                        DataCenter.MainEntry.UserControl_Unloaded(null, null);
                    }
                }
                else
                {
                    if (DataCenter.pMainEntry.IsShowRun_CC_Visual)
                    {
                        DataCenter.pMainEntry.UserControl_Unloaded(null, null);
                    }
                }
            }

            // The theme choice is sent through WriteRegistry in every mode, but the in-memory
            // IsDark flag changes only when isGaming is set.
            if (CompareBytes(SourceData, DataCenter.CMD_Change_UIStyle_Dark, _Length: 8) == 0)
            {
                NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.LocalMachine, @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\NB", "IsDark", "True");
                if (DataCenter.isGaming)
                {
                    DataCenter.IsDark = true;
                }
            }
            else if (CompareBytes(SourceData, DataCenter.CMD_Change_UIStyle_Light, _Length: 8) == 0)
            {
                NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.LocalMachine, @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\NB", "IsDark", "False");
                if (DataCenter.isGaming)
                {
                    DataCenter.IsDark = false;
                }
            }
            else if (CompareBytes(SourceData, DataCenter.CMD_Change_UIStyle_Language, _Length: 8) == 0)
            {
                // The payload after the 8-byte header holds the new LCID as a 32-bit value in
                // machine byte order, so it needs at least four bytes: trailing bytes 04 04 00 00
                // read on little-endian hardware as 0x0404 = 1028.
                byte[] newBytes = new byte[SourceData.Length - 8];

                Array.Copy(SourceData, 8, newBytes, 0, newBytes.Length);
                DataCenter.PlatformInfo.DisplayLCID = BitConverter.ToUInt32(newBytes, 0);
                DisplayName();
                // Failures in the registry write or the language switch are swallowed;
                // PlatformInfo and DisplayName already hold the new LCID by then.
                try
                {
                    NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.LocalMachine, @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\NB", "LCID", DataCenter.PlatformInfo.DisplayLCID.ToString());
                    DataCenter.MainEntry.ChangeToSelectedLanguage(DataCenter.MainEntry.GetCurrentUILanguageResourceName());
                }
                catch (Exception)
                {
                }
            }
            else if (CompareBytes(SourceData, DataCenter.CMD_SendUWP_Version, _Length: 8) == 0)
            {

            }
            return null;
        }

        public void Transfer_ToUI(CS_CommonAPI.CommandHandler FeedBackHandler)
        {
            DataCenter.Transfer_ToUI = FeedBackHandler;
        }

        /// <summary>
        /// Returns an empty string for every resource name.
        /// </summary>
        public string Transfer_MultiLang(string ResourceName)
        {
            return "";
        }
    }
}
