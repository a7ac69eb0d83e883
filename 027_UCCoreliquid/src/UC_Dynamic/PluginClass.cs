/*
 * Connects the host, the registry and WMI to one shared UC_Coreliquid control and to whichever of
 * the three main window variants (MainData.main_window, main_window_s or main_window_x) exists.
 * The host supplies an ID, platform info and a feedback callback. MainEntry reads the IsConnected
 * registry value and starts a WMI watcher that reads it again on each change, and each reading
 * sends show or hide to "MainUI" through the shared CMD_Show_Coreliquid buffer. MapToContent
 * builds the control on first use and places it in the host grid, Transfer_StructData swaps theme
 * dictionaries, Transfer_Command handles commands that begin with an 8-byte header, and Release
 * undoes resources, threads, button hooks and the watcher. Almost all state is in static members
 * of DataCenter and MainData, so this class and the control read the same values.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Management;

using System.Linq;
using CS_CommonAPI;
using CS_CommonAPI.CommonAPI;
using CS_CommonAPI.Delegate;
using CS_CommonAPI.EnumData;
using CS_CommonAPI.ExtensionMethod;
using Microsoft.Win32;
using System.IO;

namespace UC_Dynamic
{
    /// <summary>
    /// Holds only the watcher and the display flags per instance; everything else it touches is
    /// static and shared with the control and the windows.
    /// </summary>
    public class PluginClass : IPlugin_UI
    {
        /// <summary>
        /// Set by the PSU show and hide notices in Transfer_Command and read by UpdateUI to choose
        /// between showing and hiding the PSU block; false until a show notice arrives.
        /// </summary>
        bool bShowPSU = false;
        /// <summary>
        /// Result of the last IsConnected reading: true only for registry values 1 through 98,
        /// written by CheckConnectedKeyValue.
        /// </summary>
        bool bConnectedS = false;
        /// <summary>
        /// WMI subscription to changes of the IsConnected value; StartWatcher creates it and
        /// StopWatcher disposes and nulls it.
        /// </summary>
        private ManagementEventWatcher ConnectedWatcher;
        /// <summary>
        /// Last state sent to MainUI from an IsConnected reading: 0 before any reading succeeds, 1
        /// when connected, 2 otherwise; sent back again when the host asks with
        /// CMD_Show_Coreliquid.
        /// </summary>
        int DisplayFeatures = 0;

        public void ComponentID(int ID)
        {
            // Stored statically so that later C_Client.SendData calls, such as the connection
            // queries in the S3S4 branch, can pass this ID back to the host.
            DataCenter.ComponentID = ID;
        }

        public string ComponentName()
        {
            // The same name is used as the registry subkey in CheckConnectedKeyValue and as the
            // key passed to ParseIsSupport.
            return DataCenter.ComponentName;
        }

        public string[] FeatureName()
        {
            return DataCenter.FeatureName;
        }

        public string[] DisplayName()
        {
            // Chooses the tab caption from the host's display LCID and caches it in
            // DataCenter.DisplayName, where Transfer_MultiLang reads it; any LCID not listed falls
            // to the default caption. The language-change command calls this again, so the cache
            // follows the new LCID.
            switch (DataCenter.PlatformInfo.DisplayLCID)
            {
                case 1028:
                    DataCenter.DisplayName = new string[] { "一體式水冷" };
                    break;
                case 1031:
                    DataCenter.DisplayName = new string[] { "Wasserkühlung" };
                    break;
                case 1042:
                    DataCenter.DisplayName = new string[] { "코어 액체" };
                    break;
                case 2052:
                    DataCenter.DisplayName = new string[] { "一体式水冷" };
                    break;
                default:
                    DataCenter.DisplayName = new string[] { "Coreliquid" };
                    break;
            }
            return DataCenter.DisplayName;
        }

        public string Transfer_MultiLang(string ResourceName)
        {
            // Only resource names that contain "Title" are translated, and they all become the
            // cached caption; every other name yields an empty string. The caption comes from the
            // cache filled by DisplayName(), so that call has to come first.
            string stemp = "";
            if (ResourceName.Contains("Title"))
            {
                stemp = DataCenter.DisplayName[0];
            }
            return stemp;
        }

        public int MainEntry()
        {
            // Reads the current value before subscribing, so MainUI gets a first show or hide
            // state even if the value never changes later.
            CheckConnectedKeyValue();
            StartWatcher();

            // Returns 1 whenever the two calls above return; a failed watcher start is only
            // logged.
            return 1;
        }

        public void MapToContent(string DisplayName, Grid Grid_Content)
        {
            // The control is built once and reused on every later call. bSupportUI records whether
            // its MainEntry returned 1, and Transfer_StructData swaps themes only when it did.
            if (DataCenter._Coreliquid == null)
            {
                // The SDK version is read before the control is built, so it is already in
                // DataCenter when the control's MainEntry runs; a blank or missing value leaves
                // DataCenter.sSDK_Version as it was.
                string sSDK_Version = C_Registry.GetKeyValue(@"Component\SDK", "Version");
                if (!string.IsNullOrWhiteSpace(sSDK_Version))
                {
                    DataCenter.sSDK_Version = new Version(sSDK_Version);
                }
                DataCenter._Coreliquid = new UC_Coreliquid();
                int iRet = DataCenter._Coreliquid.MainEntry();
                DataCenter.Print("GetInitialized : " + iRet);
                DataCenter.bSupportUI = (iRet == 1) ? true : false;
            }
            // A WPF element can belong to only one panel at a time. Detaching it from its previous
            // panel keeps the Add below from throwing when MapToContent is called with a different
            // grid.
            Panel aOldParent = DataCenter._Coreliquid.Parent as Panel;
            if (aOldParent != null)
                aOldParent.Children.Remove(DataCenter._Coreliquid);

            // Because the control is one shared instance, only the grid from the latest call shows
            // it.
            Grid_Content.Children.Add(DataCenter._Coreliquid);
        }

        public void Release()
        {
            DataCenter.Print("Coreliquid Release");
            DataCenter.Print("==============================================================================");

            // Matching dictionaries are collected first and removed in a second loop, because
            // removing from MergedDictionaries while the foreach enumerates it would break the
            // enumerator.
            System.Collections.Generic.List<ResourceDictionary> IList_RD = new System.Collections.Generic.List<ResourceDictionary>();
            foreach (ResourceDictionary RD in Application.Current.Resources.MergedDictionaries)
            {
                // The prefix matches both the theme files under Resources/ and the language files
                // under Langs/, so both kinds are dropped when the plugin is released.
                if ((RD.Source != null) && (RD.Source.ToString().Contains(@"pack://application:,,,/UC_Coreliquid;Component/")))
                {
                    IList_RD.Add(RD);
                }
            }
            for (int i = 0; i < IList_RD.Count; i++)
            {
                Application.Current.Resources.MergedDictionaries.Remove(IList_RD[i]);
            }

            // Stops the background UI update thread that Transfer_Command starts. A thread already
            // in the Stopped state is left alone, and clearing the reference lets a later show
            // command start a new thread.
            if (DataCenter._Coreliquid != null && DataCenter._Coreliquid.Thread_Timer != null && DataCenter._Coreliquid.Thread_Timer.ThreadState != System.Threading.ThreadState.Stopped)
            {
                DataCenter._Coreliquid.Thread_Timer.Abort();
                DataCenter._Coreliquid.Thread_Timer = null;
            }

            if (MainData.main_window != null)
            {
                // The standard window has a single delete button hook; the S variant has one per
                // image or video tile, handled below.
                MainData.main_window.Profile_Delete.UnHook();
            }

            if (MainData.main_window_s != null)
            {
                // Each of the four tile panels is walked and every tile's delete button is
                // unhooked; children of the V panels are cast to UserControl_ImageVideoV and
                // children of the H panels to UserControl_ImageVideoH.
                for (int i = 0; i < MainData.main_window_s.WrapPanelImgV.Children.Count; i++)
                {
                    (MainData.main_window_s.WrapPanelImgV.Children[i] as UserControl_ImageVideoV).btnDelete.UnHook();
                }

                for (int i = 0; i < MainData.main_window_s.WrapPanelImgH.Children.Count; i++)
                {
                    (MainData.main_window_s.WrapPanelImgH.Children[i] as UserControl_ImageVideoH).btnDelete.UnHook();
                }

                for (int i = 0; i < MainData.main_window_s.WrapPanelBannerV.Children.Count; i++)
                {
                    (MainData.main_window_s.WrapPanelBannerV.Children[i] as UserControl_ImageVideoV).btnDelete.UnHook();
                }

                for (int i = 0; i < MainData.main_window_s.WrapPanelBannerH.Children.Count; i++)
                {
                    (MainData.main_window_s.WrapPanelBannerH.Children[i] as UserControl_ImageVideoH).btnDelete.UnHook();
                }
            }

            // Ends the IsConnected subscription, so no further show or hide messages go to MainUI
            // after release.
            StopWatcher();
        }

        public void Transfer_StructData(Struct_PlatformInfo PlatformInfo)
        {
            // Platform info is stored even when the control reported no UI support, so DisplayName
            // and the S3S4 support check use the latest LCID and platform values.
            DataCenter.PlatformInfo = PlatformInfo;
            if (DataCenter.bSupportUI)
            {
                try
                {
                    // The temperature unit is logged and cached only when it changes; nothing else
                    // in this method depends on it.
                    if (DataCenter.CurrentDegree_Temp != DataCenter.PlatformInfo.Degree_Temperature)
                    {
                        DataCenter.Print(@"Degree_Temperature : " + DataCenter.PlatformInfo.Degree_Temperature);
                        DataCenter.CurrentDegree_Temp = DataCenter.PlatformInfo.Degree_Temperature;
                    }
                    // For each of the four UI styles, the first merged dictionary from this
                    // assembly's Resources/ folder is replaced by that style's theme file at the
                    // same index, so lookup order in MergedDictionaries stays the same. Any other
                    // style value changes nothing.
                    if (DataCenter.PlatformInfo.UI_Platform == (byte)(EnumData.Platform.Style.Gaming))
                    {
                        int itemp = -1;
                        // First throws InvalidOperationException when no theme from Resources/ is
                        // merged yet, and control then jumps to the catch, which appends a theme
                        // instead. When First succeeds, IndexOf finds the same entry, so itemp is
                        // its position.
                        itemp = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.First(X => X.Source != null && X.Source.ToString().Contains(@"pack://application:,,,/UC_Coreliquid;Component/Resources/")));
                        if (itemp != -1)
                        {
                            ResourceDictionary rd = new ResourceDictionary();
                            rd.Source = new Uri(string.Format(@"pack://application:,,,/UC_Coreliquid;Component/Resources/" + "Gaming.xaml"), UriKind.RelativeOrAbsolute);
                            Application.Current.Resources.MergedDictionaries[itemp] = rd;
                            // The fan views are recolored after the new dictionary is in place,
                            // through a call queued on the application dispatcher for indexes 0 to
                            // 2 of each list. The first window that is not null is used:
                            // main_window updates its _Smart list, the S and X variants update
                            // _Silent.
                            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                for (int i = 0; i < 3; i++)
                                {
                                    if (MainData.main_window != null)
                                    {
                                        MainData.main_window._View_SamrtFAN[i].UpdateBallColor();
                                        MainData.main_window._View_SamrtFAN_Customize[i].UpdateBallColor();
                                        MainData.main_window._View_SamrtFAN_Smart[i].UpdateBallColor();
                                    }
                                    else if (MainData.main_window_s != null)
                                    {
                                        MainData.main_window_s._View_SamrtFAN[i].UpdateBallColor();
                                        MainData.main_window_s._View_SamrtFAN_Customize[i].UpdateBallColor();
                                        MainData.main_window_s._View_SamrtFAN_Silent[i].UpdateBallColor();
                                    }
                                    else if (MainData.main_window_x != null)
                                    {
                                        MainData.main_window_x._View_SamrtFAN[i].UpdateBallColor();
                                        MainData.main_window_x._View_SamrtFAN_Customize[i].UpdateBallColor();
                                        MainData.main_window_x._View_SamrtFAN_Silent[i].UpdateBallColor();
                                    }
                                }
                            }));
                        }
                    }
                    else if (DataCenter.PlatformInfo.UI_Platform == (byte)(EnumData.Platform.Style.Create))
                    {
                        int itemp = -1;
                        itemp = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.First(X => X.Source != null && X.Source.ToString().Contains(@"pack://application:,,,/UC_Coreliquid;Component/Resources/")));
                        if (itemp != -1)
                        {
                            ResourceDictionary rd = new ResourceDictionary();
                            rd.Source = new Uri(string.Format(@"pack://application:,,,/UC_Coreliquid;Component/Resources/" + "CreateCenter.xaml"), UriKind.RelativeOrAbsolute);
                            Application.Current.Resources.MergedDictionaries[itemp] = rd;
                            // Same queued recolor pass as for the Gaming style, run after the
                            // CreateCenter theme replaces the old one.
                            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                for (int i = 0; i < 3; i++)
                                {
                                    if (MainData.main_window != null)
                                    {
                                        MainData.main_window._View_SamrtFAN[i].UpdateBallColor();
                                        MainData.main_window._View_SamrtFAN_Customize[i].UpdateBallColor();
                                        MainData.main_window._View_SamrtFAN_Smart[i].UpdateBallColor();
                                    }
                                    else if (MainData.main_window_s != null)
                                    {
                                        MainData.main_window_s._View_SamrtFAN[i].UpdateBallColor();
                                        MainData.main_window_s._View_SamrtFAN_Customize[i].UpdateBallColor();
                                        MainData.main_window_s._View_SamrtFAN_Silent[i].UpdateBallColor();
                                    }
                                    else if (MainData.main_window_x != null)
                                    {
                                        MainData.main_window_x._View_SamrtFAN[i].UpdateBallColor();
                                        MainData.main_window_x._View_SamrtFAN_Customize[i].UpdateBallColor();
                                        MainData.main_window_x._View_SamrtFAN_Silent[i].UpdateBallColor();
                                    }
                                }
                            }));
                        }
                    }
                    else if (DataCenter.PlatformInfo.UI_Platform == (byte)(EnumData.Platform.Style.EVA_Gaming))
                    {
                        int itemp = -1;
                        itemp = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.First(X => X.Source != null && X.Source.ToString().Contains(@"pack://application:,,,/UC_Coreliquid;Component/Resources/")));
                        if (itemp != -1)
                        {
                            ResourceDictionary rd = new ResourceDictionary();
                            rd.Source = new Uri(string.Format(@"pack://application:,,,/UC_Coreliquid;Component/Resources/" + "EVA_Gaming.xaml"), UriKind.RelativeOrAbsolute);
                            Application.Current.Resources.MergedDictionaries[itemp] = rd;
                            // Same queued recolor pass, run after the EVA_Gaming theme replaces
                            // the old one.
                            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                for (int i = 0; i < 3; i++)
                                {
                                    if (MainData.main_window != null)
                                    {
                                        MainData.main_window._View_SamrtFAN[i].UpdateBallColor();
                                        MainData.main_window._View_SamrtFAN_Customize[i].UpdateBallColor();
                                        MainData.main_window._View_SamrtFAN_Smart[i].UpdateBallColor();
                                    }
                                    else if (MainData.main_window_s != null)
                                    {
                                        MainData.main_window_s._View_SamrtFAN[i].UpdateBallColor();
                                        MainData.main_window_s._View_SamrtFAN_Customize[i].UpdateBallColor();
                                        MainData.main_window_s._View_SamrtFAN_Silent[i].UpdateBallColor();
                                    }
                                    else if (MainData.main_window_x != null)
                                    {
                                        MainData.main_window_x._View_SamrtFAN[i].UpdateBallColor();
                                        MainData.main_window_x._View_SamrtFAN_Customize[i].UpdateBallColor();
                                        MainData.main_window_x._View_SamrtFAN_Silent[i].UpdateBallColor();
                                    }
                                }
                            }));
                        }
                    }
                    else if (DataCenter.PlatformInfo.UI_Platform == (byte)(EnumData.Platform.Style.EVA_Create))
                    {
                        int itemp = -1;
                        itemp = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.First(X => X.Source != null && X.Source.ToString().Contains(@"pack://application:,,,/UC_Coreliquid;Component/Resources/")));
                        if (itemp != -1)
                        {
                            ResourceDictionary rd = new ResourceDictionary();
                            rd.Source = new Uri(string.Format(@"pack://application:,,,/UC_Coreliquid;Component/Resources/" + "EVA_CreateCenter.xaml"), UriKind.RelativeOrAbsolute);
                            Application.Current.Resources.MergedDictionaries[itemp] = rd;
                            // Same queued recolor pass, run after the EVA_CreateCenter theme
                            // replaces the old one.
                            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                for (int i = 0; i < 3; i++)
                                {
                                    if (MainData.main_window != null)
                                    {
                                        MainData.main_window._View_SamrtFAN[i].UpdateBallColor();
                                        MainData.main_window._View_SamrtFAN_Customize[i].UpdateBallColor();
                                        MainData.main_window._View_SamrtFAN_Smart[i].UpdateBallColor();
                                    }
                                    else if (MainData.main_window_s != null)
                                    {
                                        MainData.main_window_s._View_SamrtFAN[i].UpdateBallColor();
                                        MainData.main_window_s._View_SamrtFAN_Customize[i].UpdateBallColor();
                                        MainData.main_window_s._View_SamrtFAN_Silent[i].UpdateBallColor();
                                    }
                                    else if (MainData.main_window_x != null)
                                    {
                                        MainData.main_window_x._View_SamrtFAN[i].UpdateBallColor();
                                        MainData.main_window_x._View_SamrtFAN_Customize[i].UpdateBallColor();
                                        MainData.main_window_x._View_SamrtFAN_Silent[i].UpdateBallColor();
                                    }
                                }
                            }));
                        }
                    }
                }
                catch
                {
                    // Reached when no theme from Resources/ was found or a later step threw. The
                    // theme for the current style is appended to MergedDictionaries instead of
                    // replacing an existing entry.
                    ResourceDictionary rd = new ResourceDictionary();
                    switch (DataCenter.PlatformInfo.UI_Platform)
                    {
                        case (byte)(EnumData.Platform.Style.Gaming):
                            rd.Source = new Uri(string.Format(@"pack://application:,,,/UC_Coreliquid;Component/Resources/" + "Gaming.xaml"), UriKind.RelativeOrAbsolute);
                            break;
                        case (byte)(EnumData.Platform.Style.Create):
                            rd.Source = new Uri(string.Format(@"pack://application:,,,/UC_Coreliquid;Component/Resources/" + "CreateCenter.xaml"), UriKind.RelativeOrAbsolute);
                            break;
                        case (byte)(EnumData.Platform.Style.EVA_Gaming):
                            rd.Source = new Uri(string.Format(@"pack://application:,,,/UC_Coreliquid;Component/Resources/" + "EVA_Gaming.xaml"), UriKind.RelativeOrAbsolute);
                            break;
                        case (byte)(EnumData.Platform.Style.EVA_Create):
                            rd.Source = new Uri(string.Format(@"pack://application:,,,/UC_Coreliquid;Component/Resources/" + "EVA_CreateCenter.xaml"), UriKind.RelativeOrAbsolute);
                            break;
                    }
                    Application.Current.Resources.MergedDictionaries.Add(rd);
                }
            }
        }

        public byte[] Transfer_Command(byte[] SourceData)
        {
            try
            {
                // Each command starts with an 8-byte header that C_API.CompareBytes compares, and
                // any payload starts at offset 8. The groups below are separate if statements, so
                // each message is tested against every group in turn.
                if (SourceData != null)
                {
                    if (C_API.CompareBytes(SourceData, MainData.CMD_DCv2_Show, 0, 8) == 0)
                    {
                        // Show starts the periodic UI update thread for the first window variant
                        // that exists, in the order standard, S, X. Nothing starts if a thread is
                        // already assigned or if no window exists.
                        if (DataCenter._Coreliquid.Thread_Timer == null)
                        {
                            if (MainData.main_window != null)
                            {
                                DataCenter._Coreliquid.Thread_Timer = new System.Threading.Thread(DataCenter._Coreliquid.ThreadUpdateUI);
                                // ThreadUpdateUI serves the standard window; the _S and _X methods
                                // below serve the other variants.
                                DataCenter._Coreliquid.Thread_Timer.Start();
                            }
                            else if (MainData.main_window_s != null)
                            {
                                DataCenter._Coreliquid.Thread_Timer = new System.Threading.Thread(DataCenter._Coreliquid.ThreadUpdateUI_S);
                                DataCenter._Coreliquid.Thread_Timer.Start();
                            }
                            else if (MainData.main_window_x != null)
                            {
                                DataCenter._Coreliquid.Thread_Timer = new System.Threading.Thread(DataCenter._Coreliquid.ThreadUpdateUI_X);
                                DataCenter._Coreliquid.Thread_Timer.Start();
                            }
                        }
                    }
                    else if (C_API.CompareBytes(SourceData, MainData.CMD_DCv2_Hide, 0, 8) == 0)
                    {
                        // Hide aborts the update thread unless it has already stopped, and clears
                        // the reference so the next show creates a new thread.
                        if (DataCenter._Coreliquid.Thread_Timer != null && DataCenter._Coreliquid.Thread_Timer.ThreadState != System.Threading.ThreadState.Stopped)
                        {
                            DataCenter._Coreliquid.Thread_Timer.Abort();
                            DataCenter._Coreliquid.Thread_Timer = null;
                        }
                    }
                    else if (C_API.CompareBytes(SourceData, DataCenter.CMD_Change_UIStyle_Language, 0, 8) == 0)
                    {
                        // The payload holds the new LCID as a 4-byte integer in machine byte
                        // order. On a little-endian machine, payload bytes 0x04, 0x04, 0x00, 0x00
                        // give 1028, which DisplayName maps to its first case and which loads
                        // Langs/1028.xaml below. A payload shorter than 4 bytes makes ToUInt32
                        // throw, and the outer catch logs it.
                        byte[] ReceiveData = new byte[SourceData.Length - 8];
                        Array.Copy(SourceData, 8, ReceiveData, 0, ReceiveData.Length);
                        DataCenter.PlatformInfo.DisplayLCID = BitConverter.ToUInt32(ReceiveData, 0);
                        DisplayName();
                        try
                        {
                            int itemp = -1;
                            // Replaces the first merged language dictionary at the same index. If
                            // none is merged, First throws and the empty catch leaves the language
                            // resources as they were, although the caption cache was already
                            // updated above.
                            itemp = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.First(X => X.Source != null && X.Source.ToString().Contains(@"pack://application:,,,/UC_Coreliquid;Component/Langs/")));
                            if (itemp != -1)
                            {
                                ResourceDictionary rd = new ResourceDictionary();
                                rd.Source = new Uri(string.Format(@"pack://application:,,,/UC_Coreliquid;Component/Langs/" + DataCenter.PlatformInfo.DisplayLCID + ".xaml"), UriKind.RelativeOrAbsolute);
                                Application.Current.Resources.MergedDictionaries[itemp] = rd;
                            }
                        }
                        catch
                        {
                        }
                    }

                    if (C_API.CompareBytes(SourceData, MainData.CMD_USB_CreationEvent, 0, 8) == 0)
                    {
                        // The payload is the device name as UTF-8 text; it is passed to the
                        // control together with the WMI event class name for creation or deletion.
                        string name = System.Text.Encoding.UTF8.GetString(SourceData, 8, SourceData.Length - 8);
                        DataCenter._Coreliquid.USBEventWatcher_EventArrived(@"__InstanceCreationEvent", name);
                        // Two specific device names also trigger a PSU info refresh.
                        // Dispatcher.Invoke runs GetPSUInfo on the control's thread and waits, so
                        // the refresh is finished before this command returns.
                        if (name == @"VID_0DB0&PID_E749" || name == @"VID_0DB0&PID_56D4")
                        {
                            DataCenter._Coreliquid.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new UpdateDeviceInfoUIDispatcherDelegate(DataCenter._Coreliquid.GetPSUInfo));
                        }
                    }
                    else if (C_API.CompareBytes(SourceData, MainData.CMD_USB_DeletionEvent, 0, 8) == 0)
                    {
                        string name = System.Text.Encoding.UTF8.GetString(SourceData, 8, SourceData.Length - 8);
                        DataCenter._Coreliquid.USBEventWatcher_EventArrived(@"__InstanceDeletionEvent", name);
                        if (name == @"VID_0DB0&PID_E749" || name == @"VID_0DB0&PID_56D4")
                        {
                            DataCenter._Coreliquid.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new UpdateDeviceInfoUIDispatcherDelegate(DataCenter._Coreliquid.GetPSUInfo));
                        }
                    }
                    else if (C_API.CompareBytes(SourceData, MainData.CMD_WndProc_S3S4, 0, 8) == 0)
                    {
                        //WndProc_S3S4
                        DataCenter._Support = new EX_Support(DataCenter.PlatformInfo);
                        // On the S3S4 power-state message, support is checked again against fresh
                        // platform info, and all three connection queries are sent before any
                        // branch is taken; the first byte of each reply is read, and 1 is treated
                        // as connected. A null or empty reply throws, and the outer catch logs it.
                        bool bResult = DataCenter._Support.ParseIsSupport(DataCenter.ComponentName);

                        byte[] bBuffer = C_Client.SendData(DataCenter.ComponentID, MainData.CMD_IsConnected);
                        byte[] bBufferS = C_Client.SendData(DataCenter.ComponentID, MainData.CMD_IsSConnected);
                        byte[] bBufferX = C_Client.SendData(DataCenter.ComponentID, MainData.CMD_IsXConnected);
                        if (bResult)
                        {
                            // Video playback is queued with BeginInvoke instead of Invoke, so the
                            // rest of this branch does not wait for it.
                            DataCenter._Coreliquid.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new UpdateDeviceInfoUIDispatcherDelegate(DataCenter._Coreliquid.PlayVideoAfterS3S4));
                            // Runs only when some variant reports connected and InitFeatures is 2.
                            // InitFeatures is set to 1 first, so a repeated message after this one
                            // does not rebuild the window again.
                            if ((bBuffer[0] == 1 || bBufferS[0] == 1 || bBufferX[0] == 1) && DataCenter._Coreliquid.InitFeatures == 2) //Connected
                                {
                                    try
                                    {
                                        DataCenter._Coreliquid.InitFeatures = 1;
                                        if (bBuffer[0] == 1)
                                        {
                                            // Only the first connected variant, in the order
                                            // standard, S, X, gets a window if it has none yet.
                                            // The window is built on the application dispatcher
                                            // and replaces whatever Cv_MainPage held.
                                            if (MainData.main_window == null)
                                            {
                                                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                            {
                                                MainData.main_window = new MainWindow();
                                                DataCenter._Coreliquid.Cv_MainPage.Children.Clear();
                                                DataCenter._Coreliquid.Cv_MainPage.Children.Add(MainData.main_window);
                                            }));
                                            }
                                        }
                                        else if (bBufferS[0] == 1)
                                        {
                                            if (MainData.main_window_s == null)
                                            {
                                                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                            {
                                                MainData.main_window_s = new MainWindow_S();
                                                DataCenter._Coreliquid.Cv_MainPage.Children.Clear();
                                                DataCenter._Coreliquid.Cv_MainPage.Children.Add(MainData.main_window_s);
                                            }));
                                            }
                                        }
                                        else if (bBufferX[0] == 1)
                                        {
                                            if (MainData.main_window_x == null)
                                            {
                                                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                            {
                                                MainData.main_window_x = new MainWindow_X();
                                                DataCenter._Coreliquid.Cv_MainPage.Children.Clear();
                                                DataCenter._Coreliquid.Cv_MainPage.Children.Add(MainData.main_window_x);
                                            }));
                                            }
                                        }

                                        // The shared CMD_Show_Coreliquid buffer is resized to 9
                                        // bytes and its last byte set to InitFeatures (here 1), so
                                        // MainUI receives the 8-byte header and the new state. The
                                        // header bytes are kept, so later comparisons against this
                                        // buffer still match on their first 8 bytes.
                                        byte[] bTemp = { (byte)DataCenter._Coreliquid.InitFeatures };
                                        Array.Resize(ref MainData.CMD_Show_Coreliquid, 8 + bTemp.Length);
                                        Array.Copy(bTemp, 0, MainData.CMD_Show_Coreliquid, 8, bTemp.Length);
                                        // Sent through the callback the host registered with
                                        // Transfer_ToUI, addressed to "MainUI".
                                        DataCenter.Transfer_ToUI("MainUI", MainData.CMD_Show_Coreliquid);

                                        // The old update thread is stopped first, so only one
                                        // update thread runs against the newly chosen window.
                                        if (DataCenter._Coreliquid.Thread_Timer != null && DataCenter._Coreliquid.Thread_Timer.ThreadState != System.Threading.ThreadState.Stopped)
                                        {
                                            DataCenter._Coreliquid.Thread_Timer.Abort();
                                            DataCenter._Coreliquid.Thread_Timer = null;
                                        }

                                        // Join on the current thread with a timeout simply blocks
                                        // for one second, which gives the queued window creation
                                        // time to run before the new thread starts.
                                        System.Threading.Thread.CurrentThread.Join(1000);

                                        // The thread method matches the variant chosen above and
                                        // follows the same reply order.
                                        if (DataCenter._Coreliquid.Thread_Timer == null)
                                        {
                                            if (bBuffer[0] == 1)
                                            {
                                                DataCenter._Coreliquid.Thread_Timer = new System.Threading.Thread(DataCenter._Coreliquid.ThreadUpdateUI);
                                                DataCenter._Coreliquid.Thread_Timer.Start();
                                            }
                                            else if (bBufferS[0] == 1)
                                            {
                                                DataCenter._Coreliquid.Thread_Timer = new System.Threading.Thread(DataCenter._Coreliquid.ThreadUpdateUI_S);
                                                DataCenter._Coreliquid.Thread_Timer.Start();
                                            }
                                            else if (bBufferX[0] == 1)
                                            {
                                                DataCenter._Coreliquid.Thread_Timer = new System.Threading.Thread(DataCenter._Coreliquid.ThreadUpdateUI_X);
                                                DataCenter._Coreliquid.Thread_Timer.Start();
                                            }
                                        }
                                    }
                                    catch { }
                                }
                        }
                        else
                        {
                            // When support is not confirmed, the standard variant's reply is 2 and
                            // InitFeatures is 1, InitFeatures goes back to 2 and MainUI gets the
                            // same 9-byte message carrying 2.
                            if (bBuffer[0] == 2 && DataCenter._Coreliquid.InitFeatures == 1)
                            {
                                DataCenter._Coreliquid.InitFeatures = 2;
                                byte[] bTemp = { (byte)DataCenter._Coreliquid.InitFeatures };
                                Array.Resize(ref MainData.CMD_Show_Coreliquid, 8 + bTemp.Length);
                                Array.Copy(bTemp, 0, MainData.CMD_Show_Coreliquid, 8, bTemp.Length);
                                DataCenter.Transfer_ToUI("MainUI", MainData.CMD_Show_Coreliquid);
                            }
                        }
                    }

                    // Answers a host query with the last DisplayFeatures value in byte 8 of the
                    // shared buffer. For example, after IsConnected read 5, the reply carries 1.
                    if (C_API.CompareBytes(SourceData, MainData.CMD_Show_Coreliquid, 0, 8) == 0)
                    {
                        byte[] bTemp = { (byte)DisplayFeatures };
                        Array.Resize(ref MainData.CMD_Show_Coreliquid, 8 + bTemp.Length);
                        Array.Copy(bTemp, 0, MainData.CMD_Show_Coreliquid, 8, bTemp.Length);
                        DataCenter.Transfer_ToUI("MainUI", MainData.CMD_Show_Coreliquid);
                    }

                    // PSU notices compare only the first 5 bytes. The flag is recorded, and
                    // UpdateUI then runs synchronously on the S or X window's thread, because it
                    // changes that window's controls; when only the standard window exists, only
                    // the flag changes.
                    if (C_API.CompareBytes(SourceData, DataCenter.CMD_Notify_Other_ShowPSU, 0, 5) == 0)
                    {
                        bShowPSU = true;
                        if (MainData.main_window_s != null)
                        {
                            MainData.main_window_s.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new UpdateDeviceInfoUIDispatcherDelegate(UpdateUI));
                        }
                        else if (MainData.main_window_x != null)
                        {
                            MainData.main_window_x.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new UpdateDeviceInfoUIDispatcherDelegate(UpdateUI));
                        }
                    }

                    if (C_API.CompareBytes(SourceData, DataCenter.CMD_Notify_Other_HidePSU, 0, 5) == 0)
                    {
                        bShowPSU = false;
                        if (MainData.main_window_s != null)
                        {
                            MainData.main_window_s.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new UpdateDeviceInfoUIDispatcherDelegate(UpdateUI));
                        }
                        else if (MainData.main_window_x != null)
                        {
                            MainData.main_window_x.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new UpdateDeviceInfoUIDispatcherDelegate(UpdateUI));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                DataCenter.Print(ex.Message);
            }
            // Every command gets an empty array as its answer; results go to the host through
            // DataCenter.Transfer_ToUI instead.
            return new byte[0];
        }

        public void Transfer_ToUI(CommandHandler FeedBackHandler)
        {
            // This must be set before MainEntry runs, because CheckConnectedKeyValue sends its
            // first report through this delegate right away.
            DataCenter.Transfer_ToUI = FeedBackHandler;
        }

        public void UpdateUI()
        {
            // Must run on the S or X window's dispatcher thread. Showing only makes the PSU block
            // and the GISmart checkbox visible; hiding also clears any hardware-monitor selection
            // that uses them.
            if (bShowPSU)
            {
                if (MainData.main_window_s != null)
                {
                    MainData.main_window_s.gr_PSU_Block.Visibility = Visibility.Visible;
                    MainData.main_window_s.ckbFanSpeed_GISmart.Visibility = Visibility.Visible;
                }
                else if (MainData.main_window_x != null)
                {
                    MainData.main_window_x.gr_PSU_Block.Visibility = Visibility.Visible;
                    MainData.main_window_x.ckbFanSpeed_GISmart.Visibility = Visibility.Visible;
                }
            }
            else
            {
                if (MainData.main_window_s != null)
                {
                    MainData.main_window_s.gr_PSU_Block.Visibility = Visibility.Hidden;
                    MainData.main_window_s.ckbFanSpeed_GISmart.Visibility = Visibility.Hidden;
                    // If any of the hidden GISmart or PSU items is still checked, the monitor list
                    // is reset to one fixed default string. That string is written to the HM_list
                    // registry value and to the window's check_list and temp_check_list, and the
                    // checkboxes are set to one fixed pattern.
                    if ((MainData.main_window_s.ckbFanSpeed_GISmart.IsChecked == true) ||
                    (MainData.main_window_s.ckbPSU_PSUTemperature.IsChecked == true) ||
                    (MainData.main_window_s.ckbPSU_PSUOutputWattage.IsChecked == true) ||
                    (MainData.main_window_s.ckbPSU_PSUEffeciency.IsChecked == true))
                    {
                        MainData.main_window_s.ckbCPU_Temperature.IsChecked = true;
                        MainData.main_window_s.ckbFanSpeed_GISmart.IsChecked = false;
                        MainData.main_window_s.ckbPSU_PSUTemperature.IsChecked = false;
                        MainData.main_window_s.ckbPSU_PSUOutputWattage.IsChecked = false;
                        MainData.main_window_s.ckbPSU_PSUEffeciency.IsChecked = false;
                        DataCenter.Print("The number of checked checkboxes is 0. Set HW Monitor setting as default");
                        // The registry value is written before the window fields change, so the
                        // stored setting holds the default even if a later step here throws.
                        MainData.SetRegKey(@"Component\Coreliquid\LCD", "HM_list", "0;1;0;0;1;1;0;0;0;0;0;0;0;0;0", Microsoft.Win32.RegistryValueKind.String);
                        MainData.main_window_s.check_list = "0;1;0;0;1;1;0;0;0;0;0;0;0;0;0";
                        MainData.main_window_s.temp_check_list = "0;1;0;0;1;1;0;0;0;0;0;0;0;0;0";
                        MainData.main_window_s.ckbCPU_Temperature.IsChecked = true;
                        MainData.main_window_s.ckbFanSpeed_Pump.IsChecked = true;
                        MainData.main_window_s.ckbFanSpeed_Radiator.IsChecked = true;
                        MainData.main_window_s.ckbCPU_Frequency.IsChecked = false;
                        MainData.main_window_s.ckbCPU_Usage.IsChecked = false;
                        MainData.main_window_s.ckbGPU_Frequency.IsChecked = false;
                        MainData.main_window_s.ckbGPU_Temperature.IsChecked = false;
                        MainData.main_window_s.ckbGPU_Usage.IsChecked = false;
                        MainData.main_window_s.ckbMore_LiquidTemperature.IsChecked = false;
                        MainData.main_window_s.ckbMore_FPS.IsChecked = false;
                        MainData.main_window_s.ckbFanSpeed_WaterBlock.IsChecked = false;
                        MainData.main_window_s.ckbPSU_PSUEffeciency.IsChecked = false;

                        // Applies the reset list, together with the window's current design index
                        // as text.
                        MainData.SetShowSHWMonitor(MainData.main_window_s.check_list, MainData.main_window_s.CurrentHWDesignIndex.ToString());
                    }
                }
                else if (MainData.main_window_x != null)
                {
                    // Same reset as for the S window, applied to the X window's controls and
                    // fields.
                    MainData.main_window_x.gr_PSU_Block.Visibility = Visibility.Hidden;
                    MainData.main_window_x.ckbFanSpeed_GISmart.Visibility = Visibility.Hidden;
                    if ((MainData.main_window_x.ckbFanSpeed_GISmart.IsChecked == true) ||
                    (MainData.main_window_x.ckbPSU_PSUTemperature.IsChecked == true) ||
                    (MainData.main_window_x.ckbPSU_PSUOutputWattage.IsChecked == true) ||
                    (MainData.main_window_x.ckbPSU_PSUEffeciency.IsChecked == true))
                    {
                        MainData.main_window_x.ckbCPU_Temperature.IsChecked = true;
                        MainData.main_window_x.ckbFanSpeed_GISmart.IsChecked = false;
                        MainData.main_window_x.ckbPSU_PSUTemperature.IsChecked = false;
                        MainData.main_window_x.ckbPSU_PSUOutputWattage.IsChecked = false;
                        MainData.main_window_x.ckbPSU_PSUEffeciency.IsChecked = false;
                        DataCenter.Print("The number of checked checkboxes is 0. Set HW Monitor setting as default");
                        MainData.SetRegKey(@"Component\Coreliquid\LCD", "HM_list", "0;1;0;0;1;1;0;0;0;0;0;0;0;0;0", Microsoft.Win32.RegistryValueKind.String);
                        MainData.main_window_x.check_list = "0;1;0;0;1;1;0;0;0;0;0;0;0;0;0";
                        MainData.main_window_x.temp_check_list = "0;1;0;0;1;1;0;0;0;0;0;0;0;0;0";
                        MainData.main_window_x.ckbCPU_Temperature.IsChecked = true;
                        MainData.main_window_x.ckbFanSpeed_Pump.IsChecked = true;
                        MainData.main_window_x.ckbFanSpeed_Radiator.IsChecked = true;
                        MainData.main_window_x.ckbCPU_Frequency.IsChecked = false;
                        MainData.main_window_x.ckbCPU_Usage.IsChecked = false;
                        MainData.main_window_x.ckbGPU_Frequency.IsChecked = false;
                        MainData.main_window_x.ckbGPU_Temperature.IsChecked = false;
                        MainData.main_window_x.ckbGPU_Usage.IsChecked = false;
                        MainData.main_window_x.ckbMore_LiquidTemperature.IsChecked = false;
                        MainData.main_window_x.ckbMore_FPS.IsChecked = false;
                        MainData.main_window_x.ckbFanSpeed_WaterBlock.IsChecked = false;
                        MainData.main_window_x.ckbPSU_PSUEffeciency.IsChecked = false;

                        MainData.SetShowSHWMonitor(MainData.main_window_x.check_list, MainData.main_window_x.CurrentHWDesignIndex.ToString());
                    }
                }
            }
        }

        /// <summary>
        /// Parameterless signature shared by every method this class marshals through
        /// Dispatcher.Invoke or BeginInvoke.
        /// </summary>
        private delegate void UpdateDeviceInfoUIDispatcherDelegate();

        /// <summary>
        /// 啟動監視
        /// </summary>
        public void StartWatcher()
        {
            DataCenter.Print("OnStart");
            try
            {
                // WMI raises RegistryValueChangeEvent when the IsConnected value changes. The key
                // path is written under WOW6432Node, where 64-bit Windows keeps the 32-bit view
                // that CheckConnectedKeyValue reads. Backslashes are doubled because WQL string
                // literals treat the backslash as an escape character.
                WqlEventQuery query = new WqlEventQuery(@"SELECT * FROM RegistryValueChangeEvent WHERE Hive='HKEY_LOCAL_MACHINE' AND KeyPath='SOFTWARE\\WOW6432Node\\PELRAVEL\\PELRAVEL Center\\Component\\Coreliquid' AND ValueName='IsConnected'");
                ConnectedWatcher = new ManagementEventWatcher(query);
                ConnectedWatcher.EventArrived += new EventArrivedEventHandler(ConnectedWatcher_EventArrived);
                ConnectedWatcher.Start();
            }
            catch (Exception ex)
            {
                // A failure here, such as WMI being unavailable, is only logged, and the first
                // reading taken in MainEntry stays in effect.
                DataCenter.Print(ex.ToString());
            }
        }

        private void CheckConnectedKeyValue()
        {
            // Reads through the 32-bit registry view by default; a missing key or value, or any
            // read error, returns null and leads to the log line at the end.
            object objValue = RegistryReadValue(RegistryHive.LocalMachine, @"SOFTWARE\PELRAVEL\PELRAVEL Center\Component\" + DataCenter.ComponentName, "IsConnected");
            if (objValue != null)
            {
                Int32 objValueInt = Convert.ToInt32(objValue);
                DataCenter.Print(">> IsConnected value: " + objValueInt);
                // Values 1 through 98 count as connected; 0, negative values and 99 or above do
                // not. For example, 5 sends DisplayFeatures 1, while 0 or 99 sends 2.
                bConnectedS = (objValueInt >= 99 || objValueInt <= 0) ? false : true;
                byte[] bTemp;
                if (bConnectedS)
                {
                    DataCenter.Print("Display Coreliquid");
                    DisplayFeatures = 1;
                    bTemp = new byte[] { (byte)DisplayFeatures };
                    // The shared buffer is resized to the 8-byte header plus one payload byte on
                    // every call, so the message stays 9 bytes long however often this runs.
                    Array.Resize(ref MainData.CMD_Show_Coreliquid, 8 + bTemp.Length);
                    Array.Copy(bTemp, 0, MainData.CMD_Show_Coreliquid, 8, bTemp.Length);
                    DataCenter.Transfer_ToUI("MainUI", MainData.CMD_Show_Coreliquid);
                }
                else
                {
                    DataCenter.Print("Hide Coreliquid");
                    DisplayFeatures = 2;
                    bTemp = new byte[] { (byte)DisplayFeatures };
                    Array.Resize(ref MainData.CMD_Show_Coreliquid, 8 + bTemp.Length);
                    Array.Copy(bTemp, 0, MainData.CMD_Show_Coreliquid, 8, bTemp.Length);
                    DataCenter.Transfer_ToUI("MainUI", MainData.CMD_Show_Coreliquid);
                }
            }
            else
            {
                // With no value found, DisplayFeatures and the last state sent to MainUI stay as
                // they were.
                DataCenter.Print("Not found the key >> \"IsConnected\"");
            }
        }

        /// <summary>
        /// WMI raises this on its own callback thread, not on the UI thread, so the reading and the
        /// message to MainUI run on that thread.
        /// </summary>
        private void ConnectedWatcher_EventArrived(object sender, EventArgs e)
        {
            DataCenter.Print("ConnectedWatcher_EventArrived");
            CheckConnectedKeyValue();
        }

        /// <summary>
        /// 停止監視
        /// </summary>
        public void StopWatcher()
        {
            DataCenter.Print("Stop Watcher");
            try
            {
                if (ConnectedWatcher != null)
                {
                    // A new delegate instance still removes the handler, because delegates compare
                    // equal by target and method.
                    ConnectedWatcher.EventArrived -= new EventArrivedEventHandler(ConnectedWatcher_EventArrived);
                    ConnectedWatcher.Dispose();
                    // With the field nulled, a later call such as Release after an earlier stop
                    // skips this block.
                    ConnectedWatcher = null;
                }
            }
            catch (Exception ex)
            {
                DataCenter.Print(ex.ToString());
            }
        }

        /// <summary>
        /// Opens the base key in the requested view (32-bit by default), opens the subkey read-only
        /// and returns the named value. A missing subkey, a missing value or any exception gives
        /// null, so callers only need a null check.
        /// </summary>
        public static Object RegistryReadValue(RegistryHive hKey, String sRegPath, String sValueName, RegistryView hKeyView = RegistryView.Registry32)
        {
            try
            {
                RegistryKey localKey = RegistryKey.OpenBaseKey(hKey, hKeyView);
                localKey = localKey.OpenSubKey(sRegPath, false);

                if (localKey != null)
                    return localKey.GetValue(sValueName, null);
            }
            catch (Exception)
            { }

            return null;
        }
    }
}
