/*
 * Serves as the host-facing side of the monitor component: the host reads its identity and names,
 * starts it with MainEntry, places the page with MapToContent, pushes platform info, sends byte
 * commands and unloads its styles with Release. Shared state lives in the static DataCenter.
 * There, isGaming picks the MainEntry page over pMainEntry, and PlatformInfo's LCID and UI
 * platform drive registry writes made through the named-pipe client. The page is built lazily in
 * MapToContent, and the show, hide and language commands use it without a null check, so they
 * expect MapToContent to have run.
 */
using CS_CommonAPI;
using NamedPipeClientLib;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Management;
using System.Reflection;
using System.Threading;
using System.Windows;
using System.Windows.Controls;

namespace UC_Monitor
{
    public class PluginClass : IPlugin_UI
    {
        /// <summary>
        /// Set only by the language-change command from the GeneralSetting registry key; the code
        /// treats -1 as no value and acts only when it equals 1.
        /// </summary>
        private int powerSurgeLevel;
        private ManagementEventWatcher WMIEventWatcher;

        #region NB - WMI Event_Code
        /// <summary>
        /// Codes compared against the low byte of an incoming event value, so each must fit in 0x00
        /// to 0xFF; the trailing comments give decimal equivalents. WMIEventMath acts on DeviceKey
        /// and UserDefine only.
        /// </summary>
        private enum WMIEventCode
        {
            UserDefine = 0x6F,  //P1
            DeviceKey = 0x46,

            // Launch
            BrightnessDown = 0x62, // 98
            BrightnessUp = 0x63, // 99
            OnlineBrocasting = 0x2C, // 44
            MediaPlayer = 0x17, // 23
            ShiftingSpeed = 0x1D, //29
            WMIEvent_ECO = 0x79, // 121
            CoolerBoost = 0x04, //4
            Webcam = 0x57, //87
            Graphics_switch = 0x35, //53
            UserDefine2 = 0x7F, // 127
            MeetMode = 0x3E, // 62
            MonitorOff_New = 0x4B, // 75
            MonitorOff = 0x59, //89
            QuickCharge = 0x53, //83
            Microphone = 0x19, // 25
            ScreenRotate = 0x39, //57
            Mystic = 0x66, //102
            WebCamLock = 0x0F, // 15
            Crosshair = 0x51, // 81
        }
        /// <summary>
        /// One shared instance; both handled event codes call its DC_Launch.
        /// </summary>
        private P1_Key p1key = new P1_Key();
        #endregion

        #region NB - Plugin_Interface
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
        /// Picks the label by DataCenter.PlatformInfo.DisplayLCID, stores it in
        /// DataCenter.DisplayName and returns that same array. The default label shares the ENU
        /// case, so any LCID other than LCID_CHT and LCID_CHS gets the English text.
        /// </summary>
        public string[] DisplayName()
        {
            switch (DataCenter.PlatformInfo.DisplayLCID)
            {
                case (uint)LCID.LCID_CHT:
                    DataCenter.DisplayName = new string[1] { "硬體監控" };
                    break;
                case (uint)LCID.LCID_CHS:
                    DataCenter.DisplayName = new string[1] { "性能概览" };
                    break;
                default:
                case (uint)LCID.LCID_ENU:
                    DataCenter.DisplayName = new string[1] { "Hardware Monitor" };
                    break;
            }

            return DataCenter.DisplayName;
        }

        /// <summary>
        /// Sets isGaming first, which makes MapToContent and the byte command handler use
        /// DataCenter.MainEntry rather than pMainEntry. It then connects to the pipe server and
        /// writes the LCID and an IsDark value, carrying on to those writes whether or not the
        /// connection succeeded.
        /// </summary>
        public int MainEntry()
        {
            DataCenter.isGaming = true;
            #region Connect To PELRAVEL.CenterServer
            bool isConnect = NativeNamedPipeClient.ConnectNamedPipeServer(IntPtr.Zero);
            // Ten attempts in all. After the first, each pass waits about one second and retries
            // until retryCounter reaches 10, then breaks after a last wait without retrying, so a
            // server that never answers blocks this call for about ten seconds.
            int retryCounter = 0;
            while (isConnect == false)
            {
                retryCounter++;
                // A predicate that always returns false makes SpinUntil wait the full 1000 ms
                // timeout, giving a blocking one-second pause on the calling thread.
                SpinWait.SpinUntil(() => { return false; }, (int)1e3);
                if (retryCounter == 10)
                    break;
                else
                {
                    isConnect = NativeNamedPipeClient.ConnectNamedPipeServer(IntPtr.Zero);
                }
            }
            #endregion
            // DisplayLCID is written as decimal text, so 2052 becomes the string 2052.
            NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, "SOFTWARE\\WOW6432Node\\PELRAVEL\\PELRAVEL Center\\NB", "LCID", DataCenter.PlatformInfo.DisplayLCID.ToString());

            #region Distribute sytle (Light / Dark) by UI_Platform
            // Platforms without a case leave both the registry IsDark value and DataCenter.IsDark
            // as they were; each matching case sets the flag to the same value it writes.
            switch (DataCenter.PlatformInfo.UI_Platform)
            {
                case (int)Struct_PlatformInfo.UIPlatformDefinition.MS:
                    NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, "SOFTWARE\\WOW6432Node\\PELRAVEL\\PELRAVEL Center\\NB", "IsDark", "True");
                    DataCenter.IsDark = true;
                    break;
                case (int)Struct_PlatformInfo.UIPlatformDefinition.RGB:
                    NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, "SOFTWARE\\WOW6432Node\\PELRAVEL\\PELRAVEL Center\\NB", "IsDark", "False");
                    DataCenter.IsDark = false;
                    break;
                case (int)Struct_PlatformInfo.UIPlatformDefinition.P150:
                    NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, "SOFTWARE\\WOW6432Node\\PELRAVEL\\PELRAVEL Center\\NB", "IsDark", "False");
                    DataCenter.IsDark = false;
                    break;
                case (int)Struct_PlatformInfo.UIPlatformDefinition.MC1:
                    NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, "SOFTWARE\\WOW6432Node\\PELRAVEL\\PELRAVEL Center\\NB", "IsDark", "True");
                    DataCenter.IsDark = true;
                    break;
                case (int)Struct_PlatformInfo.UIPlatformDefinition.IM:
                    NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, "SOFTWARE\\WOW6432Node\\PELRAVEL\\PELRAVEL Center\\NB", "IsDark", "False");
                    DataCenter.IsDark = false;
                    break;
                case (int)Struct_PlatformInfo.UIPlatformDefinition.B5:
                    NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, "SOFTWARE\\WOW6432Node\\PELRAVEL\\PELRAVEL Center\\NB", "IsDark", "True");
                    DataCenter.IsDark = true;
                    break;
                case (int)Struct_PlatformInfo.UIPlatformDefinition.White14:
                    NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, "SOFTWARE\\WOW6432Node\\PELRAVEL\\PELRAVEL Center\\NB", "IsDark", "False");
                    DataCenter.IsDark = false;
                    break;
            }
            #endregion
            return 2;
        }

        private void WMIEventWatcher_EventArrived(object sender, EventArrivedEventArgs e)
        {
            // Reads the PELRAVELEvt property as decimal text using invariant culture; text that is
            // not an integer makes int.Parse throw FormatException inside the event handler.
            int nVal = int.Parse(e.NewEvent["PELRAVELEvt"].ToString(), System.Globalization.CultureInfo.InvariantCulture);
            WMIEventMath(nVal);
        }

        private void WMIEventMath(int WMIEvent)
        {
            // Only the low eight bits select the action. For example, 0x146 and 0x46 both reach
            // DeviceKey and 0x16F reaches UserDefine, while any other low byte does nothing.
            switch (WMIEvent & 0xFF)
            {
                case (int)WMIEventCode.DeviceKey:
                    p1key.DC_Launch();
                    break;
                case (int)WMIEventCode.UserDefine:
                    p1key.DC_Launch();
                    break;
            }
        }

        /// <summary>
        /// The first call builds the page, runs its own MainEntry and applies the current UI
        /// language; later calls reuse it from DataCenter. Which page is inserted depends on
        /// isGaming.
        /// </summary>
        public void MapToContent(string DisplayName, Grid Grid_Content)
        {
            if(DataCenter.MainEntry == null)
            {
                DataCenter.MainEntry = new UC_MainEntry();
                DataCenter.MainEntry.MainEntry();
                DataCenter.MainEntry.ChangeToSelectedLanguage(DataCenter.MainEntry.GetCurrentUILanguageResourceName());
            }
            if (DataCenter.isGaming)
            {
                // A WPF element can have only one logical parent, and adding it while still a
                // child elsewhere throws InvalidOperationException, so the shared page is first
                // removed from whatever Panel held it. The as cast yields null when there is no
                // parent or the parent is not a Panel.
                Panel aOldParent = DataCenter.MainEntry.Parent as Panel;
                if (aOldParent != null)
                    aOldParent.Children.Remove(DataCenter.MainEntry);

                Grid_Content.Children.Add(DataCenter.MainEntry);
            }
            else
            {
                Grid_Content.Children.Add(DataCenter.pMainEntry);
            }
        }

        /// <summary>
        /// Removes the merged dictionaries loaded from this assembly's pack URI and leaves those of
        /// other components. Matches are gathered first and removed afterwards, because removing
        /// from MergedDictionaries while enumerating it would throw InvalidOperationException.
        /// </summary>
        public void Release()
        {
            List<ResourceDictionary> mergedDictionaries = new List<ResourceDictionary>();
            foreach (var dictionary in Application.Current.Resources.MergedDictionaries)
            {
                if (dictionary.Source.ToString().Contains("pack://application:,,,/UC_Monitor;Component/"))
                {
                    mergedDictionaries.Add(dictionary);
                }
            }
            for (int i = 0; i < mergedDictionaries.Count; i++)
            {
                Application.Current.Resources.MergedDictionaries.Remove(mergedDictionaries[i]);
            }
        }

        /// <summary>
        /// Called when the host sends new platform info; unlike MainEntry this also writes
        /// IsNORDEVEX_style and covers more platforms, then repaints the page if it already exists.
        /// </summary>
        public void Transfer_StructData(Struct_PlatformInfo PlatformInfo)
        {

            // Stored before anything else so the LCID write and the switch below read the new
            // values.
            DataCenter.PlatformInfo = PlatformInfo;

            NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, "SOFTWARE\\WOW6432Node\\PELRAVEL\\PELRAVEL Center\\NB", "LCID", DataCenter.PlatformInfo.DisplayLCID.ToString());
            #region Distribute sytle (Light / Dark) by UI_Platform
            switch (DataCenter.PlatformInfo.UI_Platform)
            {
                case (int)Struct_PlatformInfo.UIPlatformDefinition.MS:
                    NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, "SOFTWARE\\WOW6432Node\\PELRAVEL\\PELRAVEL Center\\NB", "IsDark", "True");
                    NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, "SOFTWARE\\WOW6432Node\\PELRAVEL\\PELRAVEL Center\\NB", "IsNORDEVEX_style", "0");
                    DataCenter.IsDark = true;
                    break;
                case (int)Struct_PlatformInfo.UIPlatformDefinition.RGB:
                    NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, "SOFTWARE\\WOW6432Node\\PELRAVEL\\PELRAVEL Center\\NB", "IsDark", "False");
                    NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, "SOFTWARE\\WOW6432Node\\PELRAVEL\\PELRAVEL Center\\NB", "IsNORDEVEX_style", "0");
                    DataCenter.IsDark = false;
                    break;
                case (int)Struct_PlatformInfo.UIPlatformDefinition.P150:
                    NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, "SOFTWARE\\WOW6432Node\\PELRAVEL\\PELRAVEL Center\\NB", "IsDark", "False");
                    NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, "SOFTWARE\\WOW6432Node\\PELRAVEL\\PELRAVEL Center\\NB", "IsNORDEVEX_style", "0");
                    DataCenter.IsDark = false;
                    break;
                case (int)Struct_PlatformInfo.UIPlatformDefinition.MC1:
                    NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, "SOFTWARE\\WOW6432Node\\PELRAVEL\\PELRAVEL Center\\NB", "IsDark", "True");
                    NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, "SOFTWARE\\WOW6432Node\\PELRAVEL\\PELRAVEL Center\\NB", "IsNORDEVEX_style", "0");
                    DataCenter.IsDark = true;
                    break;
                case (int)Struct_PlatformInfo.UIPlatformDefinition.IM:
                    NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, "SOFTWARE\\WOW6432Node\\PELRAVEL\\PELRAVEL Center\\NB", "IsDark", "False");
                    NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, "SOFTWARE\\WOW6432Node\\PELRAVEL\\PELRAVEL Center\\NB", "IsNORDEVEX_style", "0");
                    DataCenter.IsDark = false;
                    break;
                case (int)Struct_PlatformInfo.UIPlatformDefinition.B5:
                    NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, "SOFTWARE\\WOW6432Node\\PELRAVEL\\PELRAVEL Center\\NB", "IsDark", "True");
                    NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, "SOFTWARE\\WOW6432Node\\PELRAVEL\\PELRAVEL Center\\NB", "IsNORDEVEX_style", "0");
                    DataCenter.IsDark = true;
                    break;
                // P15 is the only case that writes IsNORDEVEX_style as 1; every other case writes
                // 0.
                case (int)Struct_PlatformInfo.UIPlatformDefinition.P15:
                    NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, "SOFTWARE\\WOW6432Node\\PELRAVEL\\PELRAVEL Center\\NB", "IsDark", "True");
                    NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, "SOFTWARE\\WOW6432Node\\PELRAVEL\\PELRAVEL Center\\NB", "IsNORDEVEX_style", "1");
                    DataCenter.IsDark = false;
                    break;
                case (int)Struct_PlatformInfo.UIPlatformDefinition.White14:
                    NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, "SOFTWARE\\WOW6432Node\\PELRAVEL\\PELRAVEL Center\\NB", "IsDark", "False");
                    NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, "SOFTWARE\\WOW6432Node\\PELRAVEL\\PELRAVEL Center\\NB", "IsNORDEVEX_style", "0");
                    DataCenter.IsDark = false;
                    break;
                case (int)Struct_PlatformInfo.UIPlatformDefinition.Color13:
                    NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, "SOFTWARE\\WOW6432Node\\PELRAVEL\\PELRAVEL Center\\NB", "IsDark", "False");
                    NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, "SOFTWARE\\WOW6432Node\\PELRAVEL\\PELRAVEL Center\\NB", "IsNORDEVEX_style", "0");
                    DataCenter.IsDark = false;
                    break;
                case (int)Struct_PlatformInfo.UIPlatformDefinition.B14:
                    NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, "SOFTWARE\\WOW6432Node\\PELRAVEL\\PELRAVEL Center\\NB", "IsDark", "True");
                    NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, "SOFTWARE\\WOW6432Node\\PELRAVEL\\PELRAVEL Center\\NB", "IsNORDEVEX_style", "0");
                    DataCenter.IsDark = true;
                    break;
                // The two PELRAVEL platforms write the text System for IsDark rather than True or
                // False, and set DataCenter.IsDark to true.
                case (int)Struct_PlatformInfo.UIPlatformDefinition.PELRAVEL_Gaming:
                    NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, "SOFTWARE\\WOW6432Node\\PELRAVEL\\PELRAVEL Center\\NB", "IsDark", "System");
                    NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, "SOFTWARE\\WOW6432Node\\PELRAVEL\\PELRAVEL Center\\NB", "IsNORDEVEX_style", "0");
                    DataCenter.IsDark = true;
                    break;
                case (int)Struct_PlatformInfo.UIPlatformDefinition.PELRAVEL_Common:
                    NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, "SOFTWARE\\WOW6432Node\\PELRAVEL\\PELRAVEL Center\\NB", "IsDark", "System");
                    NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, "SOFTWARE\\WOW6432Node\\PELRAVEL\\PELRAVEL Center\\NB", "IsNORDEVEX_style", "0");
                    DataCenter.IsDark = true;
                    break;
            }
            #endregion
            // Repainting happens only once MapToContent has built the page.
            if (DataCenter.MainEntry != null)
            {
                DataCenter.MainEntry.DrawColorWhenIsLoaded();
            }
        }

        /// <summary>
        /// Answers by the runtime type of the argument alone, never its content: byte[], int and
        /// string each map to a fixed code, and null or any other type returns null. A statically
        /// typed byte[] argument binds to the non-generic overload below, because C# prefers the
        /// non-generic method when parameter types tie.
        /// </summary>
        public object Transfer_Command<T>(T SourceData)
        {
            if (SourceData != null)
            {
                if (SourceData is byte[])
                {
                    return (int)0x457;
                }
                else if (SourceData is int)
                {
                    return (int)0x8AE;
                }
                else if (SourceData is string)
                {
                    return (int)0xD05;
                }
            }
            return null;
        }

        /// <summary>
        /// Only stores the callback in DataCenter; this class never invokes it.
        /// </summary>
        public void Execute_Command(EventHandler FeedBackHandler)
        {
            DataCenter.EventHandler_Command = FeedBackHandler;
        }

        /// <summary>
        /// Matches the first eight bytes of SourceData against DataCenter command headers, treating
        /// a CompareBytes result of 0 as a match. Show and hide call the page's load and unload
        /// handlers when its IsShowRun flag is set. Every path that does not throw returns a new
        /// empty array, including unmatched headers.
        /// </summary>
        public byte[] Transfer_Command(byte[] SourceData)
        {
            if (CS_CommonAPI.C_API.CompareBytes(SourceData, DataCenter.CMD_DCv2_Show, 0, 8) == 0)
            {
                if (DataCenter.isGaming)
                {
                    // The handlers are called directly with null sender and arguments, here and in
                    // the hide branch, so they must not rely on either.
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
            else if (CS_CommonAPI.C_API.CompareBytes(SourceData, DataCenter.CMD_DCv2_Hide, 0, 8) == 0)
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
            else if (CS_CommonAPI.C_API.CompareBytes(SourceData, DataCenter.CMD_Change_UIStyle_Language, 0, 8) == 0)
            {
                // The payload follows the 8-byte header, and its first four bytes become the LCID
                // through BitConverter in machine byte order. On a little-endian machine, 04 08 00
                // 00 gives 0x0804, which is 2052. A payload under four bytes makes ToUInt32 throw
                // before the try block, so the exception reaches the caller.
                byte[] addInfo = new byte[SourceData.Length - 8];
                Array.Copy(SourceData, 8, addInfo, 0, addInfo.Length);
                DataCenter.PlatformInfo.DisplayLCID = BitConverter.ToUInt32(addInfo, 0);
                // Called only to refresh DataCenter.DisplayName for the new LCID; the returned
                // array is discarded.
                this.DisplayName();
                try
                {
                    NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, "SOFTWARE\\WOW6432Node\\PELRAVEL\\PELRAVEL Center\\NB", "LCID", DataCenter.PlatformInfo.DisplayLCID.ToString());
                    powerSurgeLevel = C_Registry.GetKeyIntValue("Component\\Base Module\\GeneralSetting\\", "powerSurgeLevel");
                    // Sets Performance under 1_Scenario only when powerSurgeLevel is 1. With LCID
                    // 2052 it also reads SurgeControl: 1 writes 5, while 0, -1 or any other value
                    // writes 0. Any other LCID writes 0. For example, LCID 1033 with level 1
                    // writes 0, and level -1 writes nothing at all.
                    if (DataCenter.PlatformInfo.DisplayLCID == (uint)2052)
                    {
                        if (powerSurgeLevel != -1)
                        {
                            if (powerSurgeLevel == 1)
                            {
                                int SurgeControl = C_Registry.GetKeyIntValue("Component\\Base Module\\GeneralSetting\\", "SurgeControl");
                                if (SurgeControl != -1)
                                {
                                    if (SurgeControl == 1)
                                    {
                                        NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, "SOFTWARE\\WOW6432Node\\PELRAVEL\\PELRAVEL Center\\Component\\Base Module\\1_Scenario", "Performance", "5");
                                    }
                                    else
                                    {
                                        NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, "SOFTWARE\\WOW6432Node\\PELRAVEL\\PELRAVEL Center\\Component\\Base Module\\1_Scenario", "Performance", "0");
                                    }
                                }
                                else
                                {
                                    NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, "SOFTWARE\\WOW6432Node\\PELRAVEL\\PELRAVEL Center\\Component\\Base Module\\1_Scenario", "Performance", "0");
                                }
                            }
                        }
                    }
                    else
                    {
                        if (powerSurgeLevel != -1)
                        {
                            if (powerSurgeLevel == 1)
                            {
                                NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, "SOFTWARE\\WOW6432Node\\PELRAVEL\\PELRAVEL Center\\Component\\Base Module\\1_Scenario", "Performance", "0");
                            }
                        }
                    }
                    // Sits in the same try as the registry work, so a failure in any step above
                    // skips the language switch. Exceptions are only written to the console, not
                    // rethrown.
                    DataCenter.MainEntry.ChangeToSelectedLanguage(DataCenter.MainEntry.GetCurrentUILanguageResourceName());
                }
                catch (Exception e)
                {
                    Console.WriteLine(e.StackTrace);
                    Console.WriteLine(e.Message);
                }
            }
            else if (CS_CommonAPI.C_API.CompareBytes(SourceData, DataCenter.CMD_SendUWP_Version, 0, 8) == 0)
            {
            }
            
            Byte[] emptybytes = new byte[0];
            return emptybytes;
        }

        /// <summary>
        /// Only stores the callback in DataCenter.Transfer_ToUI; it is not called here.
        /// </summary>
        public void Transfer_ToUI(CommandHandler FeedBackHandler)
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
        #endregion

    }


}
