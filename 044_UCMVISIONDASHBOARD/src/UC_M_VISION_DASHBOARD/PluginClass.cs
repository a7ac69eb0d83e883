/*
 * Plugs a dashboard screen into a host through IPlugin_UI. The host supplies a callback, platform
 * info and byte commands, and gets back names, localized strings and a WPF view. MainEntry starts
 * one background thread that loops forever, polling registry values under the LCD key about once a
 * second. When the device connection or controllability flags change, that thread sends a show
 * message with state 1 or 2 through the stored callback and starts or stops the wait overlay.
 * Language and theme change by swapping merged resource dictionaries, found by their pack URI
 * prefix. DataCenter and MainData hold the state shared by the thread, the host calls and the
 * view.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using CS_CommonAPI;
using System.Windows;
using System.Windows.Threading;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Media;
using System.Windows.Media.Animation;
using ixleRex;
using C_Log = ixleRex.C_Log;
using System.Drawing;
using Microsoft.Win32;
using System.Runtime.InteropServices.WindowsRuntime;
using Windows.UI.ViewManagement;
namespace UC_M_VISION_DASHBOARD
{
    public class PluginClass : IPlugin_UI
    {
        /// <summary>
        /// Stays false until the polling thread finishes its first pass. Until then the thread
        /// always runs the full wait sequence, and Transfer_Command always reports state 1.
        /// </summary>
        private bool FirstRunDone = false;
        /// <summary>
        /// Set only by MainEntry. While it is non-null, further MainEntry calls do not start a
        /// second polling thread.
        /// </summary>
        private ThreadStart ThreadStart_TimerDetectDevice;
        private Thread Thread_TimerDetectDevice;
        private bool bDetectDevice = false;

        public void ComponentID(int ID) { DataCenter.ComponentID = ID; }
        public string ComponentName() { return DataCenter.ComponentName; }
        public string[] FeatureName() { return DataCenter.FeatureName; }
        /// <summary>
        /// Chooses the name from DataCenter.PlatformInfo.DisplayLCID and stores it in
        /// DataCenter.DisplayName as well as returning it. Calling it again after the id changes,
        /// as Transfer_Command does, refreshes the shared value. Any id not listed gets the default
        /// name.
        /// </summary>
        public string[] DisplayName()
        {
            switch (DataCenter.PlatformInfo.DisplayLCID)
            {
                case 1028:
                    DataCenter.DisplayName = new string[] { "龍魂面板" };
                    break;
                case 1042:
                    DataCenter.DisplayName = new string[] { "M-VISION 대시보드" };
                    break;
                case 1045:
                    DataCenter.DisplayName = new string[] { "Panel sterujący M-Vision" };
                    break;
                case 2052:
                    DataCenter.DisplayName = new string[] { "龙魂面板" };
                    break;
                default:
                    DataCenter.DisplayName = new string[] { "M-VISION DASHBOARD" };
                    break;
            }
            return DataCenter.DisplayName;
        }
        /// <summary>
        /// Looks up ResourceName in the component's merged language dictionary and returns it as a
        /// string. If the lookup fails for any reason, it returns the default display name instead.
        /// </summary>
        public string Transfer_MultiLang(string ResourceName)
        {
            string TransfferString = "";

            #region MultiLangChange
            try
            {

                // While Panel_OLED3 has not been created, the language dictionary is rebuilt from
                // the current display id before the lookup. Once the panel exists, the dictionary
                // already merged is used as it is.
                if (MainData.Panel_OLED3 == null)
                {

                    List<ResourceDictionary> LocalMultiLangDictionary = new List<ResourceDictionary>();
                    // Matches are collected first and removed in a separate loop, because removing
                    // items from MergedDictionaries during a foreach over it would throw.
                    foreach (ResourceDictionary D in System.Windows.Application.Current.Resources.MergedDictionaries)
                    {

                        if ((D.Source != null) && (D.Source.ToString().Contains("pack://application:,,,/UC_M-VISION DASHBOARD;Component/MultiLang/") == true))
                        {
                            LocalMultiLangDictionary.Add(D);
                        }
                    }

                    for (int i = 0; i < LocalMultiLangDictionary.Count; i++)
                    {
                        System.Windows.Application.Current.Resources.MergedDictionaries.Remove(LocalMultiLangDictionary[i]);
                    }


                    // Only one language dictionary should be merged after this block, so the
                    // First() lookup below gets the one for the current id.
                    ResourceDictionary LanguageData = new ResourceDictionary();
                    string LanguageCode = ((DataCenter.PlatformInfo.DisplayLCID).ToString());
                    try
                    {
                        // Example: display id 1042 gives ".../MultiLang/1042.xaml". The 1033 file
                        // is used only if building this URI throws.
                        LanguageData.Source = new Uri(string.Format("pack://application:,,,/UC_M-VISION DASHBOARD;Component/MultiLang/{0}.xaml", (object)LanguageCode), UriKind.RelativeOrAbsolute);
                    }
                    catch (Exception e) {
                        LanguageData.Source = new Uri(string.Format("pack://application:,,,/UC_M-VISION DASHBOARD;Component/MultiLang/1033.xaml"), UriKind.RelativeOrAbsolute);
                    }

                    System.Windows.Application.Current.Resources.MergedDictionaries.Add(LanguageData);
                }


                // The language dictionary is found again by its source prefix, so this works
                // whether it was just added above or merged earlier.
                List<ResourceDictionary> LocalMultiLangDictionary2 = new List<ResourceDictionary>();
                LocalMultiLangDictionary2 = System.Windows.Application.Current.Resources.MergedDictionaries.Where(
                    x => (x.Source != null) && (x.Source.OriginalString.Contains("pack://application:,,,/UC_M-VISION DASHBOARD;Component/MultiLang/") == true)).ToList();

                // First() throws if no language dictionary is merged. A missing key makes the
                // indexer return null, so ToString() throws. Both cases land in the empty catch
                // and leave the string empty.
                ResourceDictionary LocalLanguageData = (ResourceDictionary)LocalMultiLangDictionary2.First();
                TransfferString = LocalLanguageData[ResourceName].ToString();
            }
            catch { }

            // An empty result, whether from a failed lookup or an empty resource value, is
            // replaced by the default display name.
            if (string.IsNullOrEmpty(TransfferString)) { TransfferString = "M-VISION DASHBOARD"; }
            #endregion

            return TransfferString;
        }

        /// <summary>
        /// Runs forever on the thread started by MainEntry. Each pass reads the registry flags, may
        /// run a wait sequence lasting many seconds, sends changes to the UI and then sleeps one
        /// second.
        /// </summary>
        public void IlluminationDetectDevice()
        {
            // These local copies hold this pass's readings and are compared with the stored
            // DataCenter values near the end of the pass. Their starting values are overwritten
            // before first use.
            bool Is4483Connected = DataCenter.Is4483Connected;
            bool Is4483Controllable = DataCenter.Is4483Controllable;

            while (true)
            {
                #region
                // The device counts as connected only when 4483Connected is 1 and 4483Ready is the
                // string "1". Any other value, or a missing one, gives false.
                if (C_Registry.GetKeyIntValue(@"Component\Mystic Light\LCD", "4483Connected") == 1 &&
                    C_Registry.GetKeyValue(@"Component\Mystic Light\LCD", "4483Ready") == "1")
                { Is4483Connected = true; }
                else
                { Is4483Connected = false; }

                if (C_Registry.GetKeyIntValue(@"Component\Mystic Light\LCD", "4483Controllable") == 1) { Is4483Controllable = true; }
                else { Is4483Controllable = false; }

                // Whether the value exists and what it holds are read separately, because below a
                // missing value and a value other than "true" lead to different paths.
                bool InstallAndRun = C_Registry.IsKeyNameExist(@"Component\M-VISION DASHBOARD", "InstallAndRun");
                string InstallAndRunStr = C_Registry.GetKeyValue(@"Component\M-VISION DASHBOARD", "InstallAndRun");
                // The wait sequence always runs on the first pass. After that it runs only when
                // InstallAndRun exists but does not read "true". Otherwise the sequence is skipped
                // and IsInstAndRun is simply set.
                if ((InstallAndRun && (InstallAndRunStr != "true")) || FirstRunDone == false)
                {
                    int WaitForRegistry = 0;
                    bool Skip = false;
                    #region //
                    // The message keeps the command's first 8 bytes as a header and puts one state
                    // byte at index 8, for 9 bytes in total. State 1 is the same value sent below
                    // when the device is connected.
                    byte[] Data = DataCenter.CMD_Show_M_Vision;
                    byte[] State = new Byte[] { 1 };

                    System.Array.Resize(ref Data, 8 + State.Length);
                    System.Array.Copy(State, 0, Data, 8, State.Length);

                    DataCenter.Transfer_ToUI("MainUI", Data);
                    C_Log.Print("MainUI true: Install and Run");

                    // The wait overlay stays on through all three waits and is stopped at the end
                    // of this block, whichever way the waits end.
                    MainData.WaitForControl_Start();

                    // WaitForRegistry counts the seconds slept and is shared by all three loops.
                    // This loop polls up to 40 times for InstallAndRun to read "true". Example: if
                    // it reads "true" on the sixth poll, the counter stands at 5 and IsInstAndRun
                    // becomes true.
                    for (int i = 0; i < 40; i++)
                    {
                        if (WaitForRegistry >= 140)
                        {
                            break;
                        }

                        InstallAndRun = C_Registry.IsKeyNameExist(@"Component\M-VISION DASHBOARD", "InstallAndRun");
                        InstallAndRunStr = C_Registry.GetKeyValue(@"Component\M-VISION DASHBOARD", "InstallAndRun");
                        if (InstallAndRun && (InstallAndRunStr == "true"))
                        {
                            DataCenter.IsInstAndRun = true;
                            break;
                        }
                        else if (!InstallAndRun)
                        {
                            // If the value does not exist, the wait ends at once with Skip set, so
                            // neither device wait runs. Only when this happens on the last poll is
                            // the value written as "true" and a timeout logged.
                            if (i == 39) { C_Registry.SetKeyValue(@"Component\M-VISION DASHBOARD", "InstallAndRun", "true", RegistryValueKind.String); C_Log.Print("wait device timeout"); }
                            DataCenter.IsInstAndRun = false;
                            Skip = true;
                            break;
                        }
                        WaitForRegistry++;
                        Thread.Sleep(1000);
                        C_Log.Print(i + " wait for InstallAndRun == true");
                    }
                    C_Log.Print("wait for InstallAndRun: " + WaitForRegistry);

                    // The second wait polls up to 60 more times for both 4483Connected and
                    // 7D26Connected to be 1. It also stops once the shared counter reaches 160.
                    // Example: after a 12-second first wait, the counter can reach 72 here.
                    if (Skip == false)
                    {
                        for (int i = 0; i < 60; i++)
                        {
                            if (WaitForRegistry >= 160)
                            {
                                break;
                            }

                            if (C_Registry.GetKeyIntValue(@"Component\Mystic Light\LCD", "4483Connected") == 1 &&
                                C_Registry.GetKeyIntValue(@"Component\Mystic Light\LCD", "7D26Connected") == 1)
                            {
                                break;
                            }
                            WaitForRegistry++;
                            Thread.Sleep(1000);
                            C_Log.Print(i + " wait for 4483 Connected == 1");
                            // Running out of polls sets Skip, so the readiness wait below does not
                            // run.
                            if (i == 59) { Skip = true; }
                        }
                        C_Log.Print("wait for 4483 Connected: " + WaitForRegistry);
                    }

                    // The last wait polls up to 60 times for 4483Ready to read "1". Running out of
                    // polls does not set Skip; the pass simply continues.
                    if (Skip == false)
                    {
                        for (int i = 0; i < 60; i++)
                        {
                            if (WaitForRegistry >= 160)
                            {
                                break;
                            }
                            if (C_Registry.GetKeyValue(@"Component\Mystic Light\LCD", "4483Ready") == "1")
                            {
                                break;
                            }
                            WaitForRegistry++;
                            Thread.Sleep(1000);
                            C_Log.Print(i + " wait for 4483 Ready == 1");
                        }
                        C_Log.Print("wait for 4483 Ready: " + WaitForRegistry);
                    }

                    MainData.WaitForControl_Stop();
                    #endregion
                }
                else
                {
                    // Not waiting here counts as an install-and-run state for the rest of the
                    // component.
                    DataCenter.IsInstAndRun = true;
                }

                // The flags are read again after any wait, so the change checks below use the
                // state at the end of the wait rather than the state before it.
                if (C_Registry.GetKeyIntValue(@"Component\Mystic Light\LCD", "4483Connected") == 1 &&
                    C_Registry.GetKeyValue(@"Component\Mystic Light\LCD", "4483Ready") == "1")
                { Is4483Connected = true; }
                else
                { Is4483Connected = false; }

                if (C_Registry.GetKeyIntValue(@"Component\Mystic Light\LCD", "4483Controllable") == 1) { Is4483Controllable = true; }
                else { Is4483Controllable = false; }


                // A show message is sent only when the connected state differs from the last
                // stored value: state 1 when connected, 2 when not. Example: stored false and now
                // connected sends byte 1 at index 8.
                if (Is4483Connected != DataCenter.Is4483Connected)
                {
                    byte[] Data = DataCenter.CMD_Show_M_Vision;
                    byte[] State;
                    if (Is4483Connected.Equals(true)) { State = new Byte[] { 1 }; }
                    else { State = new Byte[] { 2 }; }
                    System.Array.Resize(ref Data, 8 + State.Length);
                    System.Array.Copy(State, 0, Data, 8, State.Length);

                    DataCenter.Transfer_ToUI("MainUI", Data);
                    C_Log.Print("MainUI " + Is4483Connected.ToString());
                }

                // The overlay follows the flag pair. Connected but not controllable starts it, and
                // IsWaitProcessRunning keeps later passes from starting it again. Becoming
                // controllable while it runs stops it, and disconnection stops it regardless.
                if (Is4483Connected != DataCenter.Is4483Connected || Is4483Controllable != DataCenter.Is4483Controllable)
                {
                    if ((Is4483Connected.Equals(true)) && (Is4483Controllable.Equals(false)) && (DataCenter.IsWaitProcessRunning.Equals(false)))
                    {
                        DataCenter.IsWaitProcessRunning = true;

                        MainData.WaitForControl_Start();
                    }
                    else if ((Is4483Connected.Equals(true)) && (Is4483Controllable.Equals(true)) && (DataCenter.IsWaitProcessRunning.Equals(true)))
                    {
                        DataCenter.IsWaitProcessRunning = false;

                        MainData.WaitForControl_Stop();
                    }
                    else if (Is4483Connected.Equals(false))
                    {
                        DataCenter.IsWaitProcessRunning = false;

                        MainData.WaitForControl_Stop();
                    }
                }

                // The new values are stored only after both comparisons above, because those
                // comparisons need the previous values. Transfer_Command also writes
                // Is4483Connected; if it already matches, no message is sent here.
                if (Is4483Connected != DataCenter.Is4483Connected) { DataCenter.Is4483Connected = Is4483Connected; }
                if (Is4483Controllable != DataCenter.Is4483Controllable) { DataCenter.Is4483Controllable = Is4483Controllable; }
                Thread.Sleep(1000);
                // Set after the first full pass, including its wait sequence, so the early
                // registry states are reported as state 1 until then.
                if (!FirstRunDone) { FirstRunDone = true; C_Log.Print("FirstRunDone"); }
                #endregion
            }
        }

        //====
        public int MainEntry()
        {
            // The result is always 1 once the method returns.
            int Result = 0;

            #region
            // Logging is set up under the common application data folder on every call, even when
            // the polling thread is already running.
            C_Log.Init(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), @"\\PELRAVEL\\PELRAVEL Center\\M-VISION DASHBOARD", "M-VISION DASHBOARD");
            C_Log.Print("============");
            C_Log.Print("MainEntry In");
            if (ThreadStart_TimerDetectDevice == null)
            {
                bDetectDevice = true;
                ThreadStart_TimerDetectDevice = new ThreadStart(IlluminationDetectDevice);
                Thread_TimerDetectDevice = new Thread(ThreadStart_TimerDetectDevice);

                // As a background thread, the endless polling loop does not keep the process alive
                // once the foreground threads end.
                Thread_TimerDetectDevice.IsBackground = true;
                Thread_TimerDetectDevice.Start();
            }
            C_Log.Print("MainEntry Out");

            Result = 1;
            #endregion

            return Result;
        }

        public void MapToContent(string DisplayName, Grid Grid_Content)
        {
            #region
            // One view instance is created on first use and reused for every later call.
            if (DataCenter._MainWindow == null) { DataCenter._MainWindow = new MainWIndow(); }

            // A WPF element can have only one parent, so the view is detached from its previous
            // Panel before being added to the new grid; otherwise Add would throw.
            Panel aOldParent = DataCenter._MainWindow.Parent as Panel;
            if (aOldParent != null)
                aOldParent.Children.Remove(DataCenter._MainWindow);

            Grid_Content.Children.Add(DataCenter._MainWindow);
            #endregion
        }

        /// <summary>
        /// Removes every merged dictionary whose source lies under the component's pack root, which
        /// covers both the language and the theme dictionaries. Any failure is ignored.
        /// </summary>
        public void Release()
        {
            #region
            try
            {
                List<ResourceDictionary> LocalMultiLangDictionary = new List<ResourceDictionary>();
                foreach (ResourceDictionary D in System.Windows.Application.Current.Resources.MergedDictionaries)
                {
                    if ((D.Source != null) && (D.Source.ToString().Contains("pack://application:,,,/UC_M-VISION DASHBOARD;Component/") == true))
                    {
                        LocalMultiLangDictionary.Add(D);
                    }
                }

                for (int i = 0; i < LocalMultiLangDictionary.Count; i++)
                {
                    System.Windows.Application.Current.Resources.MergedDictionaries.Remove(LocalMultiLangDictionary[i]);
                }
            }
            catch { }
            #endregion
        }

        /// <summary>
        /// Stores the platform info, then swaps the theme image dictionary to match UI_Platform,
        /// and for two platform values asks the open panels to refresh.
        /// </summary>
        public void Transfer_StructData(Struct_PlatformInfo PlatformInfo)
        {
            #region
            DataCenter.PlatformInfo = PlatformInfo;
            ResourceDictionary RD = new ResourceDictionary();

            try
            {
                // Each branch maps UI_Platform values to one theme file. A value not listed, such
                // as 15, leaves the current theme unchanged and raises no exception.
                if ((DataCenter.PlatformInfo.UI_Platform == 1) || //0x00000001
                    (DataCenter.PlatformInfo.UI_Platform == 6) || //0x00000006
                    (DataCenter.PlatformInfo.UI_Platform == 8) || //0x00000008
                    (DataCenter.PlatformInfo.UI_Platform == 21)) //0x00000015
                {
                    // First() throws when no theme dictionary is merged, which sends control to
                    // the catch below. When one is found, it is replaced at the same index, so it
                    // keeps its place in the merged list, where later dictionaries win key
                    // lookups.
                    int index = -1;
                    index = System.Windows.Application.Current.Resources.MergedDictionaries.IndexOf(
                        System.Windows.Application.Current.Resources.MergedDictionaries.First(X => X.Source != null && Convert.ToString(X.Source).Contains("pack://application:,,,/UC_M-VISION DASHBOARD;Component/Resources/Img/")));
                    if (index != -1)
                    {
                        RD.Source = new Uri(string.Format("pack://application:,,,/UC_M-VISION DASHBOARD;Component/Resources/Img/Gaming.xaml"), UriKind.RelativeOrAbsolute);
                        System.Windows.Application.Current.Resources.MergedDictionaries[index] = RD;
                    }

                }
                else if ((DataCenter.PlatformInfo.UI_Platform == 2) || //0x00000002 
                         (DataCenter.PlatformInfo.UI_Platform == 5) || //0x00000005
                         (DataCenter.PlatformInfo.UI_Platform == 22))  //0x00000016
                {
                    int index = -1;
                    index = System.Windows.Application.Current.Resources.MergedDictionaries.IndexOf(
                        System.Windows.Application.Current.Resources.MergedDictionaries.First(X => X.Source != null && Convert.ToString(X.Source).Contains("pack://application:,,,/UC_M-VISION DASHBOARD;Component/Resources/Img/")));
                    if (index != -1)
                    {
                        RD.Source = new Uri(string.Format("pack://application:,,,/UC_M-VISION DASHBOARD;Component/Resources/Img/Create.xaml"), UriKind.RelativeOrAbsolute);
                        System.Windows.Application.Current.Resources.MergedDictionaries[index] = RD;
                    }
                }
                else if(DataCenter.PlatformInfo.UI_Platform == 3)//0x00000003
                {
                    int index = -1;
                    index = System.Windows.Application.Current.Resources.MergedDictionaries.IndexOf(
                        System.Windows.Application.Current.Resources.MergedDictionaries.First(X => X.Source != null && Convert.ToString(X.Source).Contains("pack://application:,,,/UC_M-VISION DASHBOARD;Component/Resources/Img/")));
                    if (index != -1)
                    {
                        RD.Source = new Uri(string.Format("pack://application:,,,/UC_M-VISION DASHBOARD;Component/Resources/Img/EVA_Dark.xaml"), UriKind.RelativeOrAbsolute);
                        System.Windows.Application.Current.Resources.MergedDictionaries[index] = RD;
                    }
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 4)//0x00000004
                {
                    int index = -1;
                    index = System.Windows.Application.Current.Resources.MergedDictionaries.IndexOf(
                        System.Windows.Application.Current.Resources.MergedDictionaries.First(X => X.Source != null && Convert.ToString(X.Source).Contains("pack://application:,,,/UC_M-VISION DASHBOARD;Component/Resources/Img/")));
                    if (index != -1)
                    {
                        RD.Source = new Uri(string.Format("pack://application:,,,/UC_M-VISION DASHBOARD;Component/Resources/Img/EVA_Light.xaml"), UriKind.RelativeOrAbsolute);
                        System.Windows.Application.Current.Resources.MergedDictionaries[index] = RD;
                    }
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 7)//0x00000007
                {
                    int index = -1;
                    index = System.Windows.Application.Current.Resources.MergedDictionaries.IndexOf(
                        System.Windows.Application.Current.Resources.MergedDictionaries.First(X => X.Source != null && Convert.ToString(X.Source).Contains("pack://application:,,,/UC_M-VISION DASHBOARD;Component/Resources/Img/")));
                    if (index != -1)
                    {
                        RD.Source = new Uri(string.Format("pack://application:,,,/UC_M-VISION DASHBOARD;Component/Resources/Img/HighContrast.xaml"), UriKind.RelativeOrAbsolute);
                        System.Windows.Application.Current.Resources.MergedDictionaries[index] = RD;
                    }
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 9)//0x00000009
                {
                    int index = -1;
                    index = System.Windows.Application.Current.Resources.MergedDictionaries.IndexOf(
                        System.Windows.Application.Current.Resources.MergedDictionaries.First(X => X.Source != null && Convert.ToString(X.Source).Contains("pack://application:,,,/UC_M-VISION DASHBOARD;Component/Resources/Img/")));
                    if (index != -1)
                    {
                        RD.Source = new Uri(string.Format("pack://application:,,,/UC_M-VISION DASHBOARD;Component/Resources/Img/MLG.xaml"), UriKind.RelativeOrAbsolute);
                        System.Windows.Application.Current.Resources.MergedDictionaries[index] = RD;
                    }
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 10)//0x0000000a
                {
                    int index = -1;
                    index = System.Windows.Application.Current.Resources.MergedDictionaries.IndexOf(
                        System.Windows.Application.Current.Resources.MergedDictionaries.First(X => X.Source != null && Convert.ToString(X.Source).Contains("pack://application:,,,/UC_M-VISION DASHBOARD;Component/Resources/Img/")));
                    if (index != -1)
                    {
                        RD.Source = new Uri(string.Format("pack://application:,,,/UC_M-VISION DASHBOARD;Component/Resources/Img/MonsterHunter.xaml"), UriKind.RelativeOrAbsolute);
                        System.Windows.Application.Current.Resources.MergedDictionaries[index] = RD;
                    }
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 11)//0x0000000b
                {
                    int index = -1;
                    index = System.Windows.Application.Current.Resources.MergedDictionaries.IndexOf(
                        System.Windows.Application.Current.Resources.MergedDictionaries.First(X => X.Source != null && Convert.ToString(X.Source).Contains("pack://application:,,,/UC_M-VISION DASHBOARD;Component/Resources/Img/")));
                    if (index != -1)
                    {
                        RD.Source = new Uri(string.Format("pack://application:,,,/UC_M-VISION DASHBOARD;Component/Resources/Img/Stalker.xaml"), UriKind.RelativeOrAbsolute);
                        System.Windows.Application.Current.Resources.MergedDictionaries[index] = RD;
                    }
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 12)//0x0000000c
                {
                    int index = -1;
                    index = System.Windows.Application.Current.Resources.MergedDictionaries.IndexOf(
                        System.Windows.Application.Current.Resources.MergedDictionaries.First(X => X.Source != null && Convert.ToString(X.Source).Contains("pack://application:,,,/UC_M-VISION DASHBOARD;Component/Resources/Img/")));
                    if (index != -1)
                    {
                        RD.Source = new Uri(string.Format("pack://application:,,,/UC_M-VISION DASHBOARD;Component/Resources/Img/ToyStory.xaml"), UriKind.RelativeOrAbsolute);
                        System.Windows.Application.Current.Resources.MergedDictionaries[index] = RD;
                    }
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 13)//0x0000000d
                {
                    int index = -1;
                    index = System.Windows.Application.Current.Resources.MergedDictionaries.IndexOf(
                        System.Windows.Application.Current.Resources.MergedDictionaries.First(X => X.Source != null && Convert.ToString(X.Source).Contains("pack://application:,,,/UC_M-VISION DASHBOARD;Component/Resources/Img/")));
                    if (index != -1)
                    {
                        RD.Source = new Uri(string.Format("pack://application:,,,/UC_M-VISION DASHBOARD;Component/Resources/Img/MLG_S_Light.xaml"), UriKind.RelativeOrAbsolute);
                        System.Windows.Application.Current.Resources.MergedDictionaries[index] = RD;
                    }
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 14)//0x0000000e
                {
                    int index = -1;
                    index = System.Windows.Application.Current.Resources.MergedDictionaries.IndexOf(
                        System.Windows.Application.Current.Resources.MergedDictionaries.First(X => X.Source != null && Convert.ToString(X.Source).Contains("pack://application:,,,/UC_M-VISION DASHBOARD;Component/Resources/Img/")));
                    if (index != -1)
                    {
                        RD.Source = new Uri(string.Format("pack://application:,,,/UC_M-VISION DASHBOARD;Component/Resources/Img/MLG_S_Dark.xaml"), UriKind.RelativeOrAbsolute);
                        System.Windows.Application.Current.Resources.MergedDictionaries[index] = RD;
                    }
                }
            }
            catch (Exception e) { 
                // The catch is reached when no theme dictionary was merged or when any step above
                // failed. The theme for the same UI_Platform value is then appended instead of
                // replaced.
                if ((DataCenter.PlatformInfo.UI_Platform == 1) || //0x00000001
                    (DataCenter.PlatformInfo.UI_Platform == 6) || //0x00000006
                    (DataCenter.PlatformInfo.UI_Platform == 8) || //0x00000008
                    (DataCenter.PlatformInfo.UI_Platform == 21)) //0x00000015
                {
                    RD.Source = new Uri(string.Format("pack://application:,,,/UC_M-VISION DASHBOARD;Component/Resources/Img/Gaming.xaml"), UriKind.RelativeOrAbsolute);
                }
                else if ((DataCenter.PlatformInfo.UI_Platform == 2) || //0x00000002 
                         (DataCenter.PlatformInfo.UI_Platform == 5) || //0x00000005
                         (DataCenter.PlatformInfo.UI_Platform == 22))  //0x00000016
                {
                    RD.Source = new Uri(string.Format("pack://application:,,,/UC_M-VISION DASHBOARD;Component/Resources/Img/Create.xaml"), UriKind.RelativeOrAbsolute);
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 3)//0x00000003
                {
                    RD.Source = new Uri(string.Format("pack://application:,,,/UC_M-VISION DASHBOARD;Component/Resources/Img/EVA_Dark.xaml"), UriKind.RelativeOrAbsolute);
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 4)//0x00000004
                {
                    RD.Source = new Uri(string.Format("pack://application:,,,/UC_M-VISION DASHBOARD;Component/Resources/Img/EVA_Light.xaml"), UriKind.RelativeOrAbsolute);
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 7)//0x00000007
                {
                    RD.Source = new Uri(string.Format("pack://application:,,,/UC_M-VISION DASHBOARD;Component/Resources/Img/HighContrast.xaml"), UriKind.RelativeOrAbsolute);
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 9)//0x00000009
                {
                    RD.Source = new Uri(string.Format("pack://application:,,,/UC_M-VISION DASHBOARD;Component/Resources/Img/MLG.xaml"), UriKind.RelativeOrAbsolute);
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 10)//0x0000000a
                {
                    RD.Source = new Uri(string.Format("pack://application:,,,/UC_M-VISION DASHBOARD;Component/Resources/Img/MonsterHunter.xaml"), UriKind.RelativeOrAbsolute);
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 11)//0x0000000b
                {
                    RD.Source = new Uri(string.Format("pack://application:,,,/UC_M-VISION DASHBOARD;Component/Resources/Img/Stalker.xaml"), UriKind.RelativeOrAbsolute);
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 12)//0x0000000c
                {
                    RD.Source = new Uri(string.Format("pack://application:,,,/UC_M-VISION DASHBOARD;Component/Resources/Img/ToyStory.xaml"), UriKind.RelativeOrAbsolute);
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 13)//0x0000000d
                {
                    RD.Source = new Uri(string.Format("pack://application:,,,/UC_M-VISION DASHBOARD;Component/Resources/Img/MLG_S_Light.xaml"), UriKind.RelativeOrAbsolute);
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 14)//0x0000000e
                {
                    RD.Source = new Uri(string.Format("pack://application:,,,/UC_M-VISION DASHBOARD;Component/Resources/Img/MLG_S_Dark.xaml"), UriKind.RelativeOrAbsolute);
                }

                System.Windows.Application.Current.Resources.MergedDictionaries.Add(RD);
            }
            #region
            try
            {
                // For UI_Platform 21 and 22, each panel that exists gets a refresh. BeginInvoke
                // queues UI_Refresh on that panel's own dispatcher and returns without waiting,
                // and any error is ignored.
                if ((DataCenter.PlatformInfo.UI_Platform == 21) || (DataCenter.PlatformInfo.UI_Platform == 22))//0x00000015 0x00000016
                {
                    if (MainData.Panel_OLED3 != null) { MainData.Panel_OLED3.Dispatcher.BeginInvoke((Action)(() => { MainData.Panel_OLED3.UI_Refresh(); })); }
                    if (MainData.Panel_HWCustomize != null) { MainData.Panel_HWCustomize.Dispatcher.BeginInvoke((Action)(() => { MainData.Panel_HWCustomize.UI_Refresh(); })); }
                }
            }
            catch { }
            #endregion
            #endregion
        }

        /// <summary>
        /// Matches the first 8 bytes of SourceData against known command headers and acts on the
        /// first match. A null input is ignored, and the return value is always an empty array.
        /// </summary>
        public byte[] Transfer_Command(byte[] SourceData)
        {
            #region
            byte[] OutCMD = new byte[0];
            if (SourceData != null)
            {
                if (C_API.CompareBytes(SourceData, DataCenter.CMD_Change_UIStyle_Language, 0, 8) == 0)
                {
                    #region CMD_Change_UIStyle_Language
                    // The payload after the header is read by ToUInt32 as 4 bytes in the machine's
                    // byte order, so at least 4 payload bytes are needed or the exception leaves
                    // this method. Example: 09 04 00 00 on a little-endian machine gives 1033.
                    byte[] strTest = new byte[SourceData.Length - 8];
                    System.Array.Copy(SourceData, 8, strTest, 0, strTest.Length);
                    DataCenter.PlatformInfo.DisplayLCID = BitConverter.ToUInt32(strTest, 0);

                    // Called only to refresh DataCenter.DisplayName for the new id; the return
                    // value is not needed.
                    DisplayName();

                    try
                    {
                        // The language dictionary is replaced at its index. If none is merged,
                        // First() throws and the change is dropped; Transfer_MultiLang adds one
                        // later while Panel_OLED3 is null.
                        int ResourceIndex = -1;
                        ResourceIndex = System.Windows.Application.Current.Resources.MergedDictionaries.IndexOf(
                            System.Windows.Application.Current.Resources.MergedDictionaries.First(X => X.Source != null && X.Source.ToString().Contains("pack://application:,,,/UC_M-VISION DASHBOARD;Component/MultiLang/")));
                        if (ResourceIndex != -1)
                        {
                            ResourceDictionary RD = new ResourceDictionary();
                            RD.Source = new Uri(string.Format("pack://application:,,,/UC_M-VISION DASHBOARD;Component/MultiLang/" + DataCenter.PlatformInfo.DisplayLCID + ".xaml"), UriKind.RelativeOrAbsolute);
                            System.Windows.Application.Current.Resources.MergedDictionaries[ResourceIndex] = RD;
                        }
                    }
                    catch { }
                    #endregion
                }
                else if (C_API.CompareBytes(SourceData, DataCenter.CMD_Show_M_Vision, 0, 8) == 0)
                {
                    #region CMD_Show_M_Vision False
                    // Answers a request for the show state with the same 9-byte layout the polling
                    // thread uses, read fresh from the registry. It also updates
                    // DataCenter.Is4483Connected, which the polling thread compares against.
                    byte[] Data = DataCenter.CMD_Show_M_Vision;

                    byte[] Color = new Byte[0];

                    string InstallAndRun = C_Registry.GetKeyValue(@"Component\M-VISION DASHBOARD", "InstallAndRun");
                    if (C_Registry.GetKeyIntValue(@"Component\Mystic Light\LCD", "4483Connected") == 1 &&
                        C_Registry.GetKeyValue(@"Component\Mystic Light\LCD", "4483Ready") == "1")
                    { Color = new Byte[] { 1 }; DataCenter.Is4483Connected = true; }
                    else
                    { Color = new Byte[] { 2 }; DataCenter.Is4483Connected = false; }

                    // Whatever the device flags are, state 1 is sent while InstallAndRun reads
                    // empty or the polling thread has not finished its first pass.
                    if (InstallAndRun == "" || FirstRunDone == false)
                    { Color = new Byte[] { 1 }; }

                    System.Array.Resize(ref Data, 8 + Color.Length);
                    System.Array.Copy(Color, 0, Data, 8, Color.Length);

                    DataCenter.Transfer_ToUI("MainUI", Data);
                    try { C_Log.Print("TC MainUI " + (Color[0] == 1 ? "True" : "False")); }
                    catch (Exception e){ C_Log.Print("TC MainUI Exception: " + e); }
                    #endregion
                }
                else if (C_API.CompareBytes(SourceData, DataCenter.CMD_SendUWP_Version, 0, 8) == 0)
                {
                }
            }

            return OutCMD;
            #endregion
        }

        /// <summary>
        /// Stores the host's callback. The polling thread and Transfer_Command both send through
        /// it, and the thread does so on its first pass, so it is expected to be set before
        /// MainEntry runs.
        /// </summary>
        public void Transfer_ToUI(CommandHandler FeedBackHandler)
        {
            #region
            DataCenter.Transfer_ToUI = FeedBackHandler;
            #endregion
        }
    }
}
