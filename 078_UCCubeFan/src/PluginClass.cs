/*
 * Implements the host's plugin interfaces for a fan-control page, keeping nearly all state in
 * static DataCenter fields that other classes also read. MainEntry builds the shared
 * UC_CoolingWizard_Main control, works out whether the page should show, reads the connection
 * value from the registry and starts WMI registry watchers. After that, the host pushes platform
 * data through Transfer_StructData, which swaps theme dictionaries. It sends byte commands through
 * Transfer_Command for show/hide, USB changes, sleep/resume and language, and calls the
 * IPlugin_UI_CoolingWizard members for profile work that runs on background tasks behind a loading
 * mask. The UI refresh thread stored in Thread_Timer is started and aborted from several of these
 * paths, and UI changes are always marshaled through the application Dispatcher. MainEntry reads
 * DataCenter.PlatformInfo, so that value has to be stored through Transfer_StructData first.
 */
using CS_CommonAPI;
using System;
using System.Linq;
using System.Management;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using UC_Cube_Fan;

namespace UC_Cube_Fan
{
    /// <summary>
    /// Apart from the static MasterWatcher, instances hold no fields of their own. Every method
    /// reads and writes DataCenter, so two PluginClass instances would share and overwrite the same
    /// state.
    /// </summary>
    public class PluginClass : IPlugin_UI, IPlugin_UI_CoolingWizard
    {
        /// <summary>
        /// The stored ID is later used as the first argument of C_Client.SendData when this plugin
        /// asks for the connection state or sends the default fan count.
        /// </summary>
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
        /// Returns the same array that DataCenter holds, not a copy. When the T_CF_CubeFan resource
        /// exists, only element 0 is overwritten in place, so DataCenter.DisplayName must already
        /// have at least one element. When the resource is missing, the whole array is replaced
        /// with a one-element fallback. The language command in Transfer_Command calls this again
        /// after swapping the language dictionary, so the cached title follows the new language.
        /// </summary>
        public string[] DisplayName()
        {
            if (Application.Current.TryFindResource("T_CF_CubeFan") != null)
            {
                DataCenter.DisplayName[0] = Convert.ToString(Application.Current.TryFindResource("T_CF_CubeFan"));
            }
            else
            {
                DataCenter.DisplayName = new string[] { "Cube Fan" };
            }

            return DataCenter.DisplayName;
        }

        /// <summary>
        /// Any name containing "Title" as a case-sensitive substring, such as "PageTitle", returns
        /// the cached DisplayName[0] without a resource lookup, so it reflects the last
        /// DisplayName() call. Other names are looked up in application resources, and a missing
        /// resource yields the empty string. A null ResourceName would throw at Contains.
        /// </summary>
        public string Transfer_MultiLang(string ResourceName)
        {
            string RetString = "";
            if (ResourceName.Contains("Title"))
            {
                RetString = DataCenter.DisplayName[0];
            }
            else
            {
                if (Application.Current.TryFindResource(ResourceName) != null)
                {
                    RetString = Convert.ToString(Application.Current.TryFindResource(ResourceName));
                }
            }
            return RetString;
        }

        #region [IPlugin_UI interface's methods]
        /// <summary>
        /// The method always returns 0 to the host. The locally computed retValue only decides
        /// DataCenter.ShowUC at the end, where any positive value means the page is shown.
        /// </summary>
        public int MainEntry()
        {
            /* This function will be called when the platform application execute. 
                 * If any UI logic initial function call. */

            int retValue = 0x00000522;
            Initialization.CreateMultiLang();

            bool is_plugin_enabled = false;
            // The plugin counts as enabled when the first ModuleInfo entry whose Component equals
            // ComponentName has an ID above zero. Because of the break, later entries with the
            // same name are ignored. When no entry matches, the plugin stays disabled and retValue
            // becomes 0.
            foreach (Struct_ModuleInfo Module in DataCenter.PlatformInfo.ModuleInfo)
            {
                if (Module.Component.Equals(DataCenter.ComponentName))
                {
                    is_plugin_enabled = Module.ID > 0;
                    break;
                }
            }

            if (is_plugin_enabled == true)
            {
                // 檢查 Cooling 是否存在 Key
                string cool_version = C_Registry.GetKeyValue(@"Component\Cooling Wizard", "Version");
                // A value made only of whitespace, an empty value and null all count as absent, so
                // bCoolingWizard is true only for a version string with visible characters.
                DataCenter.bCoolingWizard = string.IsNullOrWhiteSpace(cool_version) == false;

                // Snapshot of the HardwareIDs present at start-up. The USB_DeviceChange command in
                // Transfer_Command compares later HIDInfo lists against this snapshot to find
                // arrivals and removals, so the list must exist before such a command arrives.
                DataCenter.list_CurrentDevice = new System.Collections.Generic.List<string>();
                if (DataCenter.PlatformInfo.HIDInfo.Count > 0)
                {
                    for (int iCount = 0; iCount < DataCenter.PlatformInfo.HIDInfo.Count; iCount++)
                    {
                        DataCenter.list_CurrentDevice.Add(DataCenter.PlatformInfo.HIDInfo.ElementAt(iCount).HardwareID);
                    }
                }
                try
                {
                    // A supported result maps to a positive code and an unsupported one to 0. If
                    // the check throws, retValue is reset to the initial positive value, so the
                    // page is still shown.
                    EX_Support _CheckSupport = new EX_Support(DataCenter.PlatformInfo);
                    bool result = _CheckSupport.ParseIsSupport(DataCenter.ComponentName);
                    retValue = result == true ? 1314 : 0;
                    DataCenter.Print("EX_Support : " + (retValue > 0 ? "true" : "false"));
                }
                catch (Exception ex)
                {
                    retValue = 0x00000522;
                    DataCenter.Print("EX_Support error : " + ex.Message);
                }

                // Each enabled MainEntry call builds a fresh control. Any reference left by an
                // earlier call is dropped here, and that earlier control is not detached from a
                // parent panel at this point.
                if (DataCenter._CoolingWizard_Main != null)
                {
                    DataCenter._CoolingWizard_Main = null;
                }
                DataCenter._CoolingWizard_Main = new UC_CoolingWizard_Main();
                // Records the current temperature unit as the baseline. Transfer_StructData then
                // logs only when the value differs from this baseline.
                DataCenter.CurrentDegree_Temp = DataCenter.PlatformInfo.Degree_Temperature;
                DataCenter._CoolingWizard_Main.MainEntry();
            }
            else
            {
                retValue = 0;
            }

            // Runs even when the plugin is disabled. It reads the IsConnected value once so the UI
            // matches the current connection before any watcher event arrives, and StartWatcher
            // then subscribes to later changes.
            CheckConnectedKeyValue("IsConnected");
            StartWatcher();
            // ShowUC is true only on the enabled path, when the support check succeeded or threw.
            // The disabled path and an unsupported device both leave it false.
            DataCenter.ShowUC = retValue > 0;
            return 0;
        }

        /// <summary>
        /// A WPF element can have only one logical parent, so the shared control is first removed
        /// from the Panel that holds it; adding it while it is still attached would throw.
        /// FeatureName is not used. A parent that is not a Panel is not detached by this code.
        /// </summary>
        public void MapToContent(string FeatureName, Grid Grid_Content)
        {
            Panel aOldParent = DataCenter._CoolingWizard_Main?.Parent as Panel;
            if (aOldParent != null)
                aOldParent.Children.Remove(DataCenter._CoolingWizard_Main);

            Grid_Content.Children.Add(DataCenter._CoolingWizard_Main);
        }

        /// <summary>
        /// Clears IsRunning first, then removes every merged dictionary whose Source contains this
        /// assembly's pack prefix. The matches are collected into a separate list first, because
        /// removing entries from MergedDictionaries while the foreach enumerates it would throw.
        /// The refresh thread is aborted only when it is not already Stopped, and the shared
        /// control reference is then cleared in every case.
        /// </summary>
        public void Release()
        {
            DataCenter.IsRunning = false;
            System.Collections.Generic.List<ResourceDictionary> removeList = new System.Collections.Generic.List<ResourceDictionary>();
            foreach (ResourceDictionary r in Application.Current.Resources.MergedDictionaries)
            {
                if (r.Source != null)
                {
                    if (r.Source.ToString().Contains("pack://application:,,,/UC_Cube Fan;Component/"))
                    {
                        removeList.Add(r);
                    }
                }
            }
            for (int i = 0; i < removeList.Count; i++)
                Application.Current.Resources.MergedDictionaries.Remove(removeList[i]);

            if (DataCenter._CoolingWizard_Main != null && DataCenter._CoolingWizard_Main.Thread_Timer != null)
            {
                if (DataCenter._CoolingWizard_Main.Thread_Timer.ThreadState != ThreadState.Stopped)
                {
                    DataCenter._CoolingWizard_Main.Thread_Timer.Abort();
                    DataCenter._CoolingWizard_Main.Thread_Timer = null;
                }
            }

            DataCenter._CoolingWizard_Main = null;
        }

        /// <summary>
        /// PlatformInfo is always stored. The theme handling below runs only after MainEntry has
        /// created the shared control. Each recognised UI_Platform value replaces one merged
        /// dictionary with its image dictionary, and unlisted values leave the theme alone on this
        /// path. When no dictionary matches the search, the exception path logs the error and
        /// appends a dictionary instead, using Light.xaml for unlisted values.
        /// </summary>
        public void Transfer_StructData(Struct_PlatformInfo PlatformInfo)
        {
            DataCenter.PlatformInfo = PlatformInfo;

            if (DataCenter._CoolingWizard_Main != null)
            {
                try
                {
                    // The value is formatted with DataCenter.TheCulture so the log text does not
                    // depend on the user's regional settings.
                    if (DataCenter.CurrentDegree_Temp != DataCenter.PlatformInfo.Degree_Temperature)
                    {
                        DataCenter.Print("Degree_Temperature : " + DataCenter.PlatformInfo.Degree_Temperature.ToString(DataCenter.TheCulture));
                        DataCenter.CurrentDegree_Temp = DataCenter.PlatformInfo.Degree_Temperature;
                    }

                    // Values 1, 6 and 21 select Dark.xaml. This branch searches for the narrower
                    // prefix ".../Resources/Img/", while the other branches search for any Source
                    // containing ".../Resources/". Each search takes the first merged dictionary
                    // that matches.
                    if (DataCenter.PlatformInfo.UI_Platform == 1 ||
                        DataCenter.PlatformInfo.UI_Platform == 6 ||
                        DataCenter.PlatformInfo.UI_Platform == 21)
                    {
                        int iIndex = -1;
                        // First throws InvalidOperationException when no Source matches, and the
                        // catch below then handles the swap. When a match is found, IndexOf
                        // returns its position, so the -1 check below passes whenever this line
                        // completes.
                        iIndex = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.First(X =>
                        X.Source != null && X.Source.ToString().Contains("pack://application:,,,/UC_Cube Fan;Component/Resources/Img/")));
                        if (iIndex != -1)
                        {
                            System.Windows.ResourceDictionary _ResourceDictionary = new System.Windows.ResourceDictionary();
                            _ResourceDictionary.Source = new Uri(string.Format("pack://application:,,,/UC_Cube Fan;Component/Resources/Img/Dark.xaml", new object[0]), System.UriKind.RelativeOrAbsolute);
                            // The new dictionary is written at the same index as the old one, so
                            // its order among the merged dictionaries is unchanged. Lookup
                            // precedence stays the same: for a duplicated key, the later
                            // dictionary wins.
                            Application.Current.Resources.MergedDictionaries[iIndex] = _ResourceDictionary;

                            // BeginInvoke queues the refresh on the UI thread, so it runs after
                            // this method returns and after the dictionary swap. The loop assumes
                            // both view arrays have at least four entries (indices 0 to 3), and
                            // the large customised view is refreshed once. Nothing happens if the
                            // main window has not been created yet.
                            Application.Current.Dispatcher.BeginInvoke((Action)(() => {
                                if (DataCenter._CW_MainWindow != null)
                                {
                                    for (int i = 0; i < 4; i++)
                                    {
                                        DataCenter._CW_MainWindow._View_SamrtFAN[i].UpdateBallColor();
                                        DataCenter._CW_MainWindow._View_SamrtFAN_Customize[i].UpdateBallColor();
                                    }
                                    DataCenter._CW_MainWindow._View_SamrtFAN_Customize_Big.UpdateBallColor();
                                }
                            }));
                        }
                    }
                    else if (DataCenter.PlatformInfo.UI_Platform == 2 ||
                        DataCenter.PlatformInfo.UI_Platform == 5 ||
                        DataCenter.PlatformInfo.UI_Platform == 22)
                    {
                        // Values 2, 5 and 22 select Light.xaml, and the catch path uses the same
                        // file for any unlisted value. The search from here on matches the broader
                        // ".../Resources/" prefix, so it may pick whichever dictionary under
                        // Resources comes first.
                        int iIndex = -1;
                        iIndex = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.First(X =>
                        X.Source != null && X.Source.ToString().Contains("pack://application:,,,/UC_Cube Fan;Component/Resources/")));
                        if (iIndex != -1)
                        {
                            ResourceDictionary _ResourceDictionary = new ResourceDictionary();
                            _ResourceDictionary.Source = new Uri(string.Format("pack://application:,,,/UC_Cube Fan;Component/Resources/Img/Light.xaml", new object[0]), System.UriKind.RelativeOrAbsolute);
                            Application.Current.Resources.MergedDictionaries[iIndex] = _ResourceDictionary;

                            Application.Current.Dispatcher.BeginInvoke((Action)(() =>
                            {
                                if (DataCenter._CW_MainWindow != null)
                                {
                                    for (int i = 0; i < 4; i++)
                                    {
                                        DataCenter._CW_MainWindow._View_SamrtFAN[i].UpdateBallColor();
                                        DataCenter._CW_MainWindow._View_SamrtFAN_Customize[i].UpdateBallColor();
                                    }
                                    DataCenter._CW_MainWindow._View_SamrtFAN_Customize_Big.UpdateBallColor();
                                }
                            }));
                        }
                    }
                    else if (DataCenter.PlatformInfo.UI_Platform == 3)//Evangelion(EVA) #1
                    {
                        // Value 3 selects the EVA_Dark.xaml image dictionary. The swap and the
                        // refresh follow the same steps as the branches above.
                        int iIndex = -1;
                        iIndex = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.First(X =>
                        X.Source != null && X.Source.ToString().Contains("pack://application:,,,/UC_Cube Fan;Component/Resources/")));
                        if (iIndex != -1)
                        {
                            ResourceDictionary _ResourceDictionary = new ResourceDictionary();
                            _ResourceDictionary.Source = new Uri(string.Format("pack://application:,,,/UC_Cube Fan;Component/Resources/Img/EVA_Dark.xaml", new object[0]), System.UriKind.RelativeOrAbsolute);
                            Application.Current.Resources.MergedDictionaries[iIndex] = _ResourceDictionary;

                            Application.Current.Dispatcher.BeginInvoke((Action)(() =>
                            {
                                if (DataCenter._CW_MainWindow != null)
                                {
                                    for (int i = 0; i < 4; i++)
                                    {
                                        DataCenter._CW_MainWindow._View_SamrtFAN[i].UpdateBallColor();
                                        DataCenter._CW_MainWindow._View_SamrtFAN_Customize[i].UpdateBallColor();
                                    }
                                    DataCenter._CW_MainWindow._View_SamrtFAN_Customize_Big.UpdateBallColor();
                                }
                            }));
                        }
                    }
                    else if (DataCenter.PlatformInfo.UI_Platform == 4)//Evangelion(EVA) #2
                    {
                        // Value 4 selects EVA_Light.xaml, following the same replace-then-refresh
                        // steps.
                        int iIndex = -1;
                        iIndex = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.First(X =>
                        X.Source != null && X.Source.ToString().Contains("pack://application:,,,/UC_Cube Fan;Component/Resources/")));
                        if (iIndex != -1)
                        {
                            ResourceDictionary _ResourceDictionary = new ResourceDictionary();
                            _ResourceDictionary.Source = new Uri(string.Format("pack://application:,,,/UC_Cube Fan;Component/Resources/Img/EVA_Light.xaml", new object[0]), System.UriKind.RelativeOrAbsolute);
                            Application.Current.Resources.MergedDictionaries[iIndex] = _ResourceDictionary;

                            Application.Current.Dispatcher.BeginInvoke((Action)(() =>
                            {
                                if (DataCenter._CW_MainWindow != null)
                                {
                                    for (int i = 0; i < 4; i++)
                                    {
                                        DataCenter._CW_MainWindow._View_SamrtFAN[i].UpdateBallColor();
                                        DataCenter._CW_MainWindow._View_SamrtFAN_Customize[i].UpdateBallColor();
                                    }
                                    DataCenter._CW_MainWindow._View_SamrtFAN_Customize_Big.UpdateBallColor();
                                }
                            }));
                        }
                    }
                    else if (DataCenter.PlatformInfo.UI_Platform == 7)//HC_2.0
                    {
                        // Value 7 selects HighContrast.xaml.
                        int iIndex = -1;
                        iIndex = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.First(X =>
                        X.Source != null && X.Source.ToString().Contains("pack://application:,,,/UC_Cube Fan;Component/Resources/")));
                        if (iIndex != -1)
                        {
                            ResourceDictionary _ResourceDictionary = new ResourceDictionary();
                            _ResourceDictionary.Source = new Uri(string.Format("pack://application:,,,/UC_Cube Fan;Component/Resources/Img/HighContrast.xaml", new object[0]), System.UriKind.RelativeOrAbsolute);
                            Application.Current.Resources.MergedDictionaries[iIndex] = _ResourceDictionary;

                            Application.Current.Dispatcher.BeginInvoke((Action)(() =>
                            {
                                if (DataCenter._CW_MainWindow != null)
                                {
                                    for (int i = 0; i < 4; i++)
                                    {
                                        DataCenter._CW_MainWindow._View_SamrtFAN[i].UpdateBallColor();
                                        DataCenter._CW_MainWindow._View_SamrtFAN_Customize[i].UpdateBallColor();
                                    }
                                    DataCenter._CW_MainWindow._View_SamrtFAN_Customize_Big.UpdateBallColor();
                                }
                            }));
                        }
                    }
                    else if (DataCenter.PlatformInfo.UI_Platform == 10)//Monster hunter #1
                    {
                        // Value 10 selects its own Img dictionary, replaced at the found index
                        // like the others.
                        int iIndex = -1;
                        iIndex = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.First(X =>
                        X.Source != null && X.Source.ToString().Contains("pack://application:,,,/UC_Cube Fan;Component/Resources/")));
                        if (iIndex != -1)
                        {
                            ResourceDictionary _ResourceDictionary = new ResourceDictionary();
                            _ResourceDictionary.Source = new Uri(string.Format("pack://application:,,,/UC_Cube Fan;Component/Resources/Img/MonsterHunter.xaml", new object[0]), System.UriKind.RelativeOrAbsolute);
                            Application.Current.Resources.MergedDictionaries[iIndex] = _ResourceDictionary;

                            Application.Current.Dispatcher.BeginInvoke((Action)(() =>
                            {
                                if (DataCenter._CW_MainWindow != null)
                                {
                                    for (int i = 0; i < 4; i++)
                                    {
                                        DataCenter._CW_MainWindow._View_SamrtFAN[i].UpdateBallColor();
                                        DataCenter._CW_MainWindow._View_SamrtFAN_Customize[i].UpdateBallColor();
                                    }
                                    DataCenter._CW_MainWindow._View_SamrtFAN_Customize_Big.UpdateBallColor();
                                }
                            }));
                        }
                    }
                    else if (DataCenter.PlatformInfo.UI_Platform == 11)//S.T.A.L.K.E.R 2 #1
                    {
                        // Value 11 selects its own Img dictionary.
                        int iIndex = -1;
                        iIndex = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.First(X =>
                        X.Source != null && X.Source.ToString().Contains("pack://application:,,,/UC_Cube Fan;Component/Resources/")));
                        if (iIndex != -1)
                        {
                            ResourceDictionary _ResourceDictionary = new ResourceDictionary();
                            _ResourceDictionary.Source = new Uri(string.Format("pack://application:,,,/UC_Cube Fan;Component/Resources/Img/STALKER2.xaml", new object[0]), System.UriKind.RelativeOrAbsolute);
                            Application.Current.Resources.MergedDictionaries[iIndex] = _ResourceDictionary;

                            Application.Current.Dispatcher.BeginInvoke((Action)(() =>
                            {
                                if (DataCenter._CW_MainWindow != null)
                                {
                                    for (int i = 0; i < 4; i++)
                                    {
                                        DataCenter._CW_MainWindow._View_SamrtFAN[i].UpdateBallColor();
                                        DataCenter._CW_MainWindow._View_SamrtFAN_Customize[i].UpdateBallColor();
                                    }
                                    DataCenter._CW_MainWindow._View_SamrtFAN_Customize_Big.UpdateBallColor();
                                }
                            }));
                        }
                    }
                    else if (DataCenter.PlatformInfo.UI_Platform == 12)//Disney princess
                    {
                        // Value 12 selects its own Img dictionary, the last value handled on this
                        // path.
                        int iIndex = -1;
                        iIndex = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.First(X =>
                        X.Source != null && X.Source.ToString().Contains("pack://application:,,,/UC_Cube Fan;Component/Resources/")));
                        if (iIndex != -1)
                        {
                            ResourceDictionary _ResourceDictionary = new ResourceDictionary();
                            _ResourceDictionary.Source = new Uri(string.Format("pack://application:,,,/UC_Cube Fan;Component/Resources/Img/Disney.xaml", new object[0]), System.UriKind.RelativeOrAbsolute);
                            Application.Current.Resources.MergedDictionaries[iIndex] = _ResourceDictionary;

                            Application.Current.Dispatcher.BeginInvoke((Action)(() =>
                            {
                                if (DataCenter._CW_MainWindow != null)
                                {
                                    for (int i = 0; i < 4; i++)
                                    {
                                        DataCenter._CW_MainWindow._View_SamrtFAN[i].UpdateBallColor();
                                        DataCenter._CW_MainWindow._View_SamrtFAN_Customize[i].UpdateBallColor();
                                    }
                                    DataCenter._CW_MainWindow._View_SamrtFAN_Customize_Big.UpdateBallColor();
                                }
                            }));
                        }
                    }
                }
                catch (Exception ex)
                {
                    // This path is reached mainly when no merged dictionary matched the search and
                    // First threw. The catch does not replace anything; it picks a file for the
                    // current UI_Platform value and appends it.
                    DataCenter.Print("Transfer_StructData : " + ex.Message);

                    ResourceDictionary _ResourceDictionary = new ResourceDictionary();
                    switch (DataCenter.PlatformInfo.UI_Platform)
                    {
                        case 1:
                        case 6:
                        case 21:
                            _ResourceDictionary.Source = new Uri(string.Format(DataCenter.TheCulture, "pack://application:,,,/UC_Cube Fan;Component/Resources/Img/Dark.xaml", new object[0]), System.UriKind.RelativeOrAbsolute); break;
                        case 2:
                        case 5:
                        case 22:
                            _ResourceDictionary.Source = new Uri(string.Format(DataCenter.TheCulture, "pack://application:,,,/UC_Cube Fan;Component/Resources/Img/Light.xaml", new object[0]), System.UriKind.RelativeOrAbsolute); break;
                        case 3://Evangelion(EVA) #1
                            _ResourceDictionary.Source = new Uri(string.Format(DataCenter.TheCulture, "pack://application:,,,/UC_Cube Fan;Component/Resources/Img/EVA_Dark.xaml", new object[0]), System.UriKind.RelativeOrAbsolute); break;
                        case 4://Evangelion(EVA) #2
                            _ResourceDictionary.Source = new Uri(string.Format(DataCenter.TheCulture, "pack://application:,,,/UC_Cube Fan;Component/Resources/Img/EVA_Light.xaml", new object[0]), System.UriKind.RelativeOrAbsolute); break;
                        case 7:
                            _ResourceDictionary.Source = new Uri(string.Format(DataCenter.TheCulture, "pack://application:,,,/UC_Cube Fan;Component/Resources/Img/HighContrast.xaml", new object[0]), System.UriKind.RelativeOrAbsolute); break;
                        case 10:
                            _ResourceDictionary.Source = new Uri(string.Format(DataCenter.TheCulture, "pack://application:,,,/UC_Cube Fan;Component/Resources/Img/MonsterHunter.xaml", new object[0]), System.UriKind.RelativeOrAbsolute); break;
                        case 11:
                            _ResourceDictionary.Source = new Uri(string.Format(DataCenter.TheCulture, "pack://application:,,,/UC_Cube Fan;Component/Resources/Img/STALKER2.xaml", new object[0]), System.UriKind.RelativeOrAbsolute); break;
                        case 12:
                            _ResourceDictionary.Source = new Uri(string.Format(DataCenter.TheCulture, "pack://application:,,,/UC_Cube Fan;Component/Resources/Img/Disney.xaml", new object[0]), System.UriKind.RelativeOrAbsolute); break;
                        default:
                            _ResourceDictionary.Source = new Uri(string.Format(DataCenter.TheCulture, "pack://application:,,,/UC_Cube Fan;Component/Resources/Img/Light.xaml", new object[0]), System.UriKind.RelativeOrAbsolute); break;
                    }
                    // Add appends at the end, so the new dictionary wins over earlier ones for
                    // duplicate keys. Any older theme dictionary stays merged, and unlike the try
                    // path, the ball colours are not refreshed here.
                    Application.Current.Resources.MergedDictionaries.Add(_ResourceDictionary);
                }
            }
        }

        /// <summary>
        /// Always returns an empty array. Each buffer goes through two separate checks. The first
        /// chain handles release, show and hide; the second handles USB change, sleep/resume and
        /// language, so one buffer can trigger a branch in each. Apart from the release command,
        /// which is compared in full, commands are matched on their first 8 bytes, and a result of
        /// 0 from CompareBytes is treated as a match. Any exception is swallowed by the outer
        /// catch.
        /// </summary>
        public byte[] Transfer_Command(byte[] SourceData)
        {
            byte[] Result = new byte[0];
            try
            {
                if (SourceData != null)
                {
                    if (C_API.CompareBytes(SourceData, DataCenter.CMD_ReleaseAllModule) == 0)
                    {
                        DataCenter.Print("API Release");
                        // Release clears the shared control, so later commands in this same call
                        // find it null and skip their UI work.
                        Release();
                    }
                    else if (C_API.CompareBytes(SourceData, DataCenter.CMD_DCv2_Show, 0, 8) == 0)
                    {
                        DataCenter.Print("UC Get Command : Show");
                        if (DataCenter._CoolingWizard_Main != null)
                        {
                            if (DataCenter._CoolingWizard_Main.Thread_Timer == null)
                            {
                                if(DataCenter._CW_MainWindow != null)
                                {
                                    // Show starts the refresh loop only when no thread is stored
                                    // and the main window exists. It is a background thread, so it
                                    // does not keep the process alive on exit.
                                    DataCenter._CoolingWizard_Main.Thread_Timer = new Thread(new ThreadStart(DataCenter._CoolingWizard_Main.CW_ThreadUpdateUI));
                                    DataCenter._CoolingWizard_Main.Thread_Timer.IsBackground = true;
                                    DataCenter._CoolingWizard_Main.Thread_Timer.Start();
                                }
                                
                            }
                        }
                    }
                    else if (C_API.CompareBytes(SourceData, DataCenter.CMD_DCv2_Hide, 0, 8) == 0)
                    {
                        DataCenter.Print("UC Get Command : Hide");
                        if (DataCenter._CoolingWizard_Main != null)
                        {
                            if (DataCenter._CoolingWizard_Main.Thread_Timer != null)
                            {
                                // Abort runs only while the thread is not Stopped. If the thread
                                // has already stopped, the reference is kept, and Show starts a
                                // new thread only when the reference is null.
                                if (DataCenter._CoolingWizard_Main.Thread_Timer.ThreadState != ThreadState.Stopped)
                                {
                                    DataCenter._CoolingWizard_Main.Thread_Timer.Abort();
                                    DataCenter._CoolingWizard_Main.Thread_Timer = null;
                                }
                            }
                        }
                    }

                    if (C_API.CompareBytes(SourceData, DataCenter.CMD_USB_DeviceChange, 0, 8) == 0)
                    {
                        // The list is still null when MainEntry took the disabled path, and then
                        // device changes are ignored. Arrivals are found by exact match: any
                        // current HardwareID not yet in the list is added and reported as a
                        // creation event with its full, untrimmed ID.
                        if (DataCenter.list_CurrentDevice != null)
                        {
                            foreach (Struct_DriverInfo Temp_Info in DataCenter.PlatformInfo.HIDInfo)
                            {
                                if (DataCenter.list_CurrentDevice.Contains(Temp_Info.HardwareID) == false)
                                {
                                    DataCenter.list_CurrentDevice.Add(Temp_Info.HardwareID);
                                    USBEventWatcher_EventArrived("__InstanceCreationEvent", Temp_Info.HardwareID);
                                    DataCenter.Print("USB creat: " + Temp_Info.HardwareID);
                                }
                            }

                            // An entry counts as still present when any current HardwareID is a
                            // substring of it. Otherwise it is removed, and i is decremented so
                            // the element that shifts into slot i is not skipped.
                            for (int i = 0; i < DataCenter.list_CurrentDevice.Count(); i++)
                            {
                                if (DataCenter.PlatformInfo.HIDInfo.Any(a => DataCenter.list_CurrentDevice[i].Contains(a.HardwareID)) == false)
                                {
                                    string HardwareID = DataCenter.list_CurrentDevice[i];
                                    // The ID is shortened before being reported. For example,
                                    // USB\VID_AAAA&PID_BBBB\X: "\VID" is found at 3, Remove(0, 4)
                                    // leaves VID_AAAA&PID_BBBB\X, and surrounding quotes are
                                    // trimmed. The search for "&" starts at 9, past the one at
                                    // index 8, and finds none. The search for "\" finds index 17,
                                    // leaving VID_AAAA&PID_BBBB. An ID without "\VID" is reported
                                    // unchanged.
                                    int index = HardwareID.IndexOf(@"\VID");
                                    if (index > -1)
                                    {
                                        HardwareID = HardwareID.Remove(0, index + 1);
                                        HardwareID = HardwareID.Trim('"');
                                        index = HardwareID.IndexOf(@"&", 9);
                                        if (index > -1)
                                        {
                                            HardwareID = HardwareID.Remove(index);
                                        }
                                        index = HardwareID.IndexOf(@"\", 9);
                                        if (index > -1)
                                        {
                                            HardwareID = HardwareID.Remove(index);
                                        }
                                    }
                                    DataCenter.list_CurrentDevice.RemoveAt(i);
                                    i--;
                                    // The shortened ID still has to contain both substrings that
                                    // USBEventWatcher_EventArrived checks, or the deletion has no
                                    // effect on the UI.
                                    USBEventWatcher_EventArrived("__InstanceDeletionEvent", HardwareID);
                                    DataCenter.Print("USB delete: " + HardwareID);
                                }
                            }
                        }
                    }
                    else if (C_API.CompareBytes(SourceData, DataCenter.CMD_WndProc_S3S4, 0, 8) == 0)
                    {
                        // Sleep/resume handling re-runs the support check and asks for the
                        // connection state through CMD_IsConnected. A first reply byte of 1 is
                        // treated as connected. An empty reply throws on data[0], and the outer
                        // catch swallows that.
                        DataCenter.Print("UC Get Command : S3S4");

                        DataCenter.Print("*** S3/S4 ***");
                        EX_Support _CheckSupport = new EX_Support(DataCenter.PlatformInfo);
                        bool result = _CheckSupport.ParseIsSupport(DataCenter.ComponentName);
                        byte[] data = C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_IsConnected);
                        if (result == true)
                        {
                            DataCenter.Print("Support device");
                            if (data[0] == 1)
                            {
                                try
                                {
                                    // The previous device value is kept so fan data is
                                    // re-synchronised only when iDevice actually changes to 1, for
                                    // example from 0 after a disconnect.
                                    int temp_iDevice = DataCenter.iDevice;
                                    if (data[0] == 1)
                                    {
                                        DataCenter.iDevice = 1;
                                        DataCenter.IsRunning = true;
                                    }

                                    if (temp_iDevice != DataCenter.iDevice)
                                    {
                                        C_Json.Parse_SycFANData();
                                    }

                                    if (DataCenter.iDevice == 1)
                                    {
                                        // The main window is created asynchronously on the UI
                                        // thread. Code after this line can still see
                                        // _CW_MainWindow as null.
                                        Application.Current.Dispatcher.BeginInvoke((Action)(() => {
                                            if (DataCenter._CW_MainWindow == null)
                                            {
                                                DataCenter._CW_MainWindow = new CW_MainWindow();
                                            }
                                        }));
                                    }

                                    DataCenter.CurrentDegree_Temp = DataCenter.PlatformInfo.Degree_Temperature;

                                    if (DataCenter._CoolingWizard_Main._PanelInfo.IsSupport == false)
                                    {
                                        DataCenter._CoolingWizard_Main.ChangeSupportUI(true);
                                    }
                                    if (DataCenter._CoolingWizard_Main != null)
                                    {
                                        if (DataCenter._CoolingWizard_Main.Thread_Timer != null)
                                        {
                                            // A running refresh thread is aborted before a new one
                                            // is started, so at most one is referenced from
                                            // Thread_Timer.
                                            if (DataCenter._CoolingWizard_Main.Thread_Timer.ThreadState != ThreadState.Stopped)
                                            {
                                                DataCenter._CoolingWizard_Main.Thread_Timer.Abort();
                                                DataCenter._CoolingWizard_Main.Thread_Timer = null;
                                            }
                                        }
                                        // Joining the current thread with a timeout cannot
                                        // succeed, so this simply pauses the calling thread for
                                        // about one second before the replacement thread is
                                        // started.
                                        Thread.CurrentThread.Join(1000);

                                        if (DataCenter._CoolingWizard_Main.Thread_Timer == null && data[0] == 1)
                                        {
                                            DataCenter._CoolingWizard_Main.Thread_Timer = new Thread(new ThreadStart(DataCenter._CoolingWizard_Main.CW_ThreadUpdateUI));
                                            DataCenter._CoolingWizard_Main.Thread_Timer.IsBackground = true;
                                            DataCenter._CoolingWizard_Main.Thread_Timer.Start();
                                        }
                                    }
                                }
                                catch
                                {
                                }
                            }
                        }
                        else
                        {
                            // An unsupported device clears iDevice and IsRunning in every case.
                            // The panel switches to its unsupported state only when the connection
                            // reply's first byte is 2 and the panel currently reports support.
                            DataCenter.iDevice = 0;
                            DataCenter.IsRunning = false;
                            DataCenter.Print("Not support device. Hide UI.");
                            if (data[0] == 2 && DataCenter._CoolingWizard_Main._PanelInfo.IsSupport == true)
                            {
                                DataCenter._CoolingWizard_Main.ChangeSupportUI(false);
                            }
                        }
                        DataCenter.Print("************");
                    }
                    else if (C_API.CompareBytes(SourceData, DataCenter.CMD_Change_UIStyle_Language, 0, 8) == 0)
                    {
                        DataCenter.Print("UC Get Command : Language");

                        // The payload after the 8-byte header is read as a UInt32 in machine byte
                        // order, which is little-endian on x86. For example, payload bytes 09 04
                        // 00 00 give 1033, which selects MultiLang/1033.xaml. A payload shorter
                        // than 4 bytes throws here, before the inner try, and the command is
                        // silently dropped.
                        byte[] context = new byte[SourceData.Length - 8];
                        Array.Copy(SourceData, 8, context, 0, context.Length);
                        DataCenter.PlatformInfo.DisplayLCID = BitConverter.ToUInt32(context, 0);

                        // Change MultiLang Resource start
                        try
                        {
                            int iIndex = -1;
                            // Replaces the first merged dictionary under MultiLang/ at its own
                            // index. If none matches, First throws, the message is written to the
                            // console and the language stays unchanged, but the DisplayName
                            // refresh below still runs.
                            iIndex = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.First(X =>
                            X.Source != null && X.Source.ToString().Contains("pack://application:,,,/UC_Cube Fan;Component/MultiLang/")));
                            if (iIndex != -1)
                            {
                                System.Windows.ResourceDictionary _ResourceDictionary = new System.Windows.ResourceDictionary();
                                _ResourceDictionary.Source = new Uri(string.Format(DataCenter.TheCulture,
                                    "pack://application:,,,/UC_Cube Fan;Component/MultiLang/" + DataCenter.PlatformInfo.DisplayLCID.ToString() + ".xaml", new object[0]), System.UriKind.RelativeOrAbsolute);
                                Application.Current.Resources.MergedDictionaries[iIndex] = _ResourceDictionary;
                            }
                        }
                        catch (Exception e)
                        {
                            Console.WriteLine(e.Message.ToString(DataCenter.TheCulture));
                        }
                        // Change MultiLang Resource end
                        DisplayName();
                    }
                }
            }
            catch
            {
            }
            return new byte[0];
        }

        public void Transfer_ToUI(CommandHandler FeedBackHandler)
        {
            // Stores the host callback in DataCenter; this file does not invoke it.
            DataCenter.Transfer_ToUI = FeedBackHandler;
        }
        #endregion

        /// <summary>
        /// Static, so every PluginClass instance shares it. StopWatcher stops and disposes it
        /// alongside ConnectedWatcher.
        /// </summary>
        private static ManagementEventWatcher MasterWatcher = null;

        /// <summary>
        /// Calls StopWatcher first so repeated starts do not stack duplicate subscriptions. Each
        /// watcher is a WQL RegistryValueChangeEvent query on one HKEY_LOCAL_MACHINE value, and all
        /// watchers use the same handler, which routes on the event's ValueName. Errors are only
        /// logged.
        /// </summary>
        public void StartWatcher()
        {
            DataCenter.Print("OnStart");
            try
            {
                StopWatcher();
                // The IsConnected watcher is created only when that value already exists;
                // otherwise connection changes are not observed.
                if (C_Registry.IsKeyNameExist(@"Component\Cube Fan\", "IsConnected"))
                {
                    //non-changeable EventType
                    DataCenter.ConnectedWatcher = new ManagementEventWatcher(new WqlEventQuery(@"SELECT * FROM RegistryValueChangeEvent WHERE Hive='HKEY_LOCAL_MACHINE' AND KeyPath='SOFTWARE\\WOW6432Node\\PELRAVEL\\PELRAVEL Center\\Component\\Cube Fan' AND ValueName='IsConnected'"));
                    DataCenter.ConnectedWatcher.EventArrived += new EventArrivedEventHandler(ConnectedWatcher_EventArrived);
                    DataCenter.ConnectedWatcher.Start();
                }
                // When the LED key exists but its count value does not, this code sets a default
                // count of 12, sends it through CMD_FanNumber, and polls up to 10 times with 10 ms
                // sleeps (about 100 ms) for the value to appear. A count watcher is created only
                // if it appears within that time.
                if (C_Registry.IsKeyExist(@"Component\Mystic Light\"))
                {
                    //non-changeable EventType
                    if (C_Registry.IsKeyNameExist(@"Component\Mystic Light\LED", "CubeFanCount"))
                    {
                        // When both keys exist, this assignment replaces the IsConnected watcher
                        // reference set above, so it is kept in MasterWatcher first and
                        // StopWatcher reaches both watchers.
                        MasterWatcher = DataCenter.ConnectedWatcher;
                        DataCenter.ConnectedWatcher = new ManagementEventWatcher(new WqlEventQuery(@"SELECT * FROM RegistryValueChangeEvent WHERE Hive='HKEY_LOCAL_MACHINE' AND KeyPath='SOFTWARE\\WOW6432Node\\PELRAVEL\\PELRAVEL Center\\Component\\Mystic Light\\LED' AND ValueName='CubeFanCount'"));
                        DataCenter.ConnectedWatcher.EventArrived += new EventArrivedEventHandler(ConnectedWatcher_EventArrived);
                        DataCenter.ConnectedWatcher.Start();
                    }
                    else
                    {
                        DataCenter.iFanCount = 12;
                        byte[] _data_byte;
                        _data_byte = System.Text.Encoding.UTF8.GetBytes("12");
                        // Array.Resize keeps the existing leading bytes up to the new length, so
                        // the 2-byte command header stays and "12", which is 2 UTF-8 bytes, is
                        // copied after it, giving a 4-byte command.
                        Array.Resize(ref DataCenter.CMD_FanNumber, 2 + _data_byte.Length);
                        Array.Copy(_data_byte, 0, DataCenter.CMD_FanNumber, 2, _data_byte.Length);
                        C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_FanNumber);

                        // waiting for default value
                        for (int i = 0;i < 10; i++)
                        {
                            if (C_Registry.IsKeyNameExist(@"Component\Mystic Light\LED", "CubeFanCount"))
                            {
                                // If the IsConnected watcher was not created above, MasterWatcher
                                // receives null here and only the count watcher exists.
                                MasterWatcher = DataCenter.ConnectedWatcher;
                                DataCenter.ConnectedWatcher = new ManagementEventWatcher(new WqlEventQuery(@"SELECT * FROM RegistryValueChangeEvent WHERE Hive='HKEY_LOCAL_MACHINE' AND KeyPath='SOFTWARE\\WOW6432Node\\PELRAVEL\\PELRAVEL Center\\Component\\Mystic Light\\LED' AND ValueName='CubeFanCount'"));
                                DataCenter.ConnectedWatcher.EventArrived += new EventArrivedEventHandler(ConnectedWatcher_EventArrived);
                                DataCenter.ConnectedWatcher.Start();
                                break;
                            }
                            Thread.Sleep(10);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                DataCenter.Print(e.ToString());
            }
        }

        /// <summary>
        /// Routes on a substring of the changed value's name. For IsConnected, a result of -1 or
        /// below is treated as a missing key. Values 1 to 98 count as connected and become iDevice.
        /// For example, 1 shows the page and starts the refresh thread, 5 shows it without starting
        /// the thread, and 0 or 99 hide it.
        /// </summary>
        void CheckConnectedKeyValue(string ValueName)
        {
            if (ValueName.Contains("IsConnected"))
            {
                int iValue = C_Registry.GetKeyIntValue(@"Component\Cube Fan", "IsConnected");
                if (iValue > -1)
                {
                    DataCenter.Print(">> IsConnected value: " + iValue.ToString());

                    // The range check excludes both 0 and 99, so only 1 through 98 mark the device
                    // as connected.
                    DataCenter.bConnected = (iValue >= 99 || iValue <= 0) ? false : true;
                    if (DataCenter.bConnected == true)
                    {
                        DataCenter.Print("Display Cube Fan");
                        DataCenter.iDevice = iValue;
                        DataCenter.IsRunning = true;
                        DataCenter.CurrentDegree_Temp = DataCenter.PlatformInfo.Degree_Temperature;

                        if (DataCenter._CoolingWizard_Main != null)
                        {
                            if (DataCenter._CoolingWizard_Main._PanelInfo.IsSupport == false)
                            {
                                DataCenter._CoolingWizard_Main.ChangeSupportUI(true);
                            }
                        }

                        // Runs on the UI thread. On the first connection, when no window exists,
                        // it creates the control if needed, then the window, syncs fan data,
                        // updates the UI, asks the host to dismiss its loading mask and stops the
                        // timeout thread. Later events only re-sync and update.
                        Application.Current.Dispatcher.BeginInvoke((Action)(() => {
                            if (DataCenter._CW_MainWindow == null)
                            {
                                if (DataCenter._CoolingWizard_Main == null)
                                {
                                    DataCenter._CoolingWizard_Main = new UC_CoolingWizard_Main();
                                    DataCenter._CoolingWizard_Main.MainEntry();
                                }

                                DataCenter._CW_MainWindow = new CW_MainWindow();
                                // Fan data is parsed after the window exists and before UpdateUI,
                                // so the refreshed controls show the synced values.
                                C_Json.Parse_SycFANData();
                                //Fan setting reset value
                                DataCenter._CoolingWizard_Main.UpdateUI();

                                // set mask loading dismiss
                                if (DataCenter.Transfer_ToModule != null)
                                {
                                    DataCenter.Transfer_ToModule("Cooling Wizard", "Mask_Loading_Dismiss", DataCenter.ComponentName);
                                }
                                DataCenter.Print("關閉 Loading 動畫");

                                // stop timeout check
                                if (DataCenter.Thread_TimeOut != null)
                                {
                                    try
                                    {
                                        // Aborting the timeout thread is wrapped in an empty
                                        // catch, so a thread that has already ended or fails to
                                        // abort does not stop the rest of this UI work.
                                        DataCenter.Thread_TimeOut.Abort();
                                        DataCenter.Thread_TimeOut = null;
                                    }
                                    catch
                                    {
                                    }
                                }
                            }
                            else
                            {
                                if (DataCenter._CoolingWizard_Main != null)
                                {
                                    C_Json.Parse_SycFANData();
                                    DataCenter._CoolingWizard_Main.UpdateUI();
                                }
                            }

                            // The refresh thread starts only for device value 1 and only when none
                            // is stored, so other connected values show the page without it.
                            if (DataCenter.iDevice == 1)
                            {
                                if (DataCenter._CoolingWizard_Main != null && DataCenter._CoolingWizard_Main.Thread_Timer == null)
                                {
                                    DataCenter._CoolingWizard_Main.Thread_Timer = new Thread(new ThreadStart(DataCenter._CoolingWizard_Main.CW_ThreadUpdateUI));
                                    DataCenter._CoolingWizard_Main.Thread_Timer.IsBackground = true;
                                    DataCenter._CoolingWizard_Main.Thread_Timer.Start();
                                }
                            }
                        }));
                    }
                    else
                    {
                        // On disconnect, the panel switches to unsupported, and the refresh thread
                        // is aborted without checking its state. Any exception from the abort is
                        // swallowed and leaves Thread_Timer unchanged.
                        DataCenter.Print("Hide Cube Fan");
                        DataCenter.iDevice = 0;
                        DataCenter.IsRunning = false;

                        if (DataCenter._CoolingWizard_Main != null)
                        {
                            if (DataCenter._CoolingWizard_Main._PanelInfo.IsSupport == true)
                            {
                                DataCenter._CoolingWizard_Main.ChangeSupportUI(false);
                            }
                        }
                        if (DataCenter._CoolingWizard_Main != null && DataCenter._CoolingWizard_Main.Thread_Timer != null)
                        {
                            try
                            {
                                DataCenter._CoolingWizard_Main.Thread_Timer.Abort();
                                DataCenter._CoolingWizard_Main.Thread_Timer = null;
                            }
                            catch
                            {
                            }
                        }
                    }
                }
                else
                {
                    DataCenter.Print("Not found the key >> \"IsConnected\"");
                    // Without the value there is nothing to watch, so watchers are stopped. In
                    // MainEntry, StartWatcher runs right after this call and creates the
                    // IsConnected watcher only if the value has appeared by then.
                    StopWatcher();
                    return;
                }
            }
            else if (ValueName.Contains("CubeFanCount"))
            {
                int temp_CubeFanCount = 0;
                if (C_Registry.IsKeyNameExist(@"Component\Mystic Light\LED", "CubeFanCount"))
                {
                    // Convert.ToInt32 turns a null value into 0 and throws on non-numeric text. A
                    // missing count value falls back to 12, the same default StartWatcher writes.
                    temp_CubeFanCount = Convert.ToInt32(C_Registry.GetKeyValue(@"Component\Mystic Light\LED", "CubeFanCount"));
                    DataCenter.iFanCount = temp_CubeFanCount;
                }
                else
                {
                    DataCenter.iFanCount = 12;
                }

                // Fan modes are re-applied on the UI thread only when the IsConnected value can be
                // read and the main window already exists.
                if (C_Registry.GetKeyIntValue(@"Component\Cube Fan", "IsConnected") > -1)
                {
                    if (DataCenter._CW_MainWindow != null)
                    {
                        Application.Current.Dispatcher.BeginInvoke((Action)(() => {
                            DataCenter._CW_MainWindow.Resume_FanMode();
                        }));
                    }
                }
            }
        }

        /// <summary>
        /// ManagementEventWatcher raises EventArrived on a worker thread, not the UI thread, which
        /// is why CheckConnectedKeyValue sends its UI work through the Dispatcher. The event's
        /// ValueName property names the registry value that changed.
        /// </summary>
        void ConnectedWatcher_EventArrived(object sender, EventArrivedEventArgs e)
        {
            DataCenter.Print("ConnectedWatcher_EventArrived");
            CheckConnectedKeyValue(System.Convert.ToString(e.NewEvent.Properties["ValueName"].Value));
        }

        /// <summary>
        /// Stops and disposes the current watcher, then pauses 50 ms before handling MasterWatcher.
        /// If Stop or Dispose throws on the first watcher, the second is not reached in that call
        /// and the error is only logged.
        /// </summary>
        public void StopWatcher()
        {
            DataCenter.Print("Stop Watcher");
            try
            {
                if (DataCenter.ConnectedWatcher != null)
                {
                    DataCenter.Print("Find Watcher");
                    DataCenter.ConnectedWatcher.Stop();
                    DataCenter.ConnectedWatcher.Dispose();
                    DataCenter.ConnectedWatcher = null;
                    Thread.Sleep(50);
                }
                if (MasterWatcher != null)
                {
                    MasterWatcher.Stop();
                    MasterWatcher.Dispose();
                    MasterWatcher = null;
                }
            }
            catch (Exception Ex)
            {
                DataCenter.Print("StopWatcher error : " + Ex.Message);
            }
        }

        /// <summary>
        /// Acts only on IDs containing both the "1F1E" and "0DB0" substrings, compared
        /// case-sensitively. A creation event resets the temperature baseline and switches the
        /// panel to supported. A deletion event aborts a running refresh thread and switches the
        /// panel to unsupported. Other action names are ignored.
        /// </summary>
        public void USBEventWatcher_EventArrived(string action, string ID)
        {
            if (ID.IndexOf("1F1E") > -1 && ID.IndexOf("0DB0") > -1)
            {
                switch (action)
                {
                    case "__InstanceCreationEvent":
                        {
                            DataCenter.CurrentDegree_Temp = DataCenter.PlatformInfo.Degree_Temperature;
                            if (DataCenter._CoolingWizard_Main != null)
                            {
                                DataCenter._CoolingWizard_Main.ChangeSupportUI(true);
                            }
                        }
                        break;
                    case "__InstanceDeletionEvent":
                        {
                            if (DataCenter._CoolingWizard_Main != null)
                            {
                                if (DataCenter._CoolingWizard_Main.Thread_Timer != null)
                                {
                                    if (DataCenter._CoolingWizard_Main.Thread_Timer.ThreadState != ThreadState.Stopped)
                                    {
                                        DataCenter._CoolingWizard_Main.Thread_Timer.Abort();
                                        DataCenter._CoolingWizard_Main.Thread_Timer = null;
                                    }
                                }
                                DataCenter._CoolingWizard_Main.ChangeSupportUI(false);
                            }
                        }
                        break;
                    default:
                        break;
                }
            }
        }

        #region [IPlugin_UI_CoolingWizard interface's methods]
        /// <summary>
        /// Stores the host's callback for later Transfer_ToModule calls and returns it unchanged.
        /// </summary>
        object IPlugin_UI_CoolingWizard.Transfer_ToModule(CoolingWizardHandler FeedBackHandler)
        {
            DataCenter.Transfer_ToModule = FeedBackHandler;
            return DataCenter.Transfer_ToModule;
        }

        /// <summary>
        /// Returns "OK" for every name except ExportProfile, which returns profile text, and
        /// SupportStatus, which returns the panel info object. The bLockEven flag makes a call
        /// return early while another call's synchronous part is running. It is cleared as soon as
        /// the background work has been queued, not when that work ends. ChangeProfile,
        /// ImportProfile and ApplyProfile pad their background step to at least 500 ms. For
        /// example, a 120 ms step waits 380 ms more, and a 650 ms step gives -150 and does not
        /// wait.
        /// </summary>
        object IPlugin_UI_CoolingWizard.Transfer_ModuleData(string HandlerName, object HandlerData)
        {
            switch (HandlerName)
            {
                case "ChangeProfile":
                    #region [ChangeProfile]
                    // running
                    DataCenter.CW_Running = true;
                    // CW_Running is set before the lock check, so it becomes true even when this
                    // call returns early.
                    if (DataCenter.bLockEven) break;
                    DataCenter.bLockEven = true;

                    // 事件處理
                    DataCenter.iCurIndex = Convert.ToInt32(HandlerData);
                    // Nothing is queued without the control or a connected device, but the profile
                    // index above is still stored.
                    if (DataCenter._CoolingWizard_Main != null && DataCenter.iDevice > 0)
                    {
                        // mask loading
                        DataCenter.Transfer_ToModule("Cooling Wizard", "Mask_Loading_Show", DataCenter.ComponentName);
                        Task.Run(async () =>
                        {
                            
                            // 最少等待0.5秒
                            System.Diagnostics.Stopwatch st_watch = System.Diagnostics.Stopwatch.StartNew();
                            // Fan data is synced for the new index and saved on a pool thread.
                            // UpdateUI and Apply then run on the control's Dispatcher, and the
                            // mask is dismissed after both.
                            C_Json.Parse_SycFANData();
                            DataCenter._CoolingWizard_Main.Save();
                            st_watch.Stop();
                            long remainingTime = 500 - st_watch.ElapsedMilliseconds;
                            if (remainingTime > 0)
                            {
                                await Task.Delay((int)remainingTime);
                            }
                            // Awaiting the DispatcherOperation keeps the task running until the UI
                            // action has finished.
                            await DataCenter._CoolingWizard_Main.Dispatcher.BeginInvoke(new Action(() => {
                                DataCenter._CoolingWizard_Main.UpdateUI();
                                DataCenter._CoolingWizard_Main.Apply();

                                // mask loading dismiss
                                DataCenter.Transfer_ToModule("Cooling Wizard", "Mask_Loading_Dismiss", DataCenter.ComponentName);
                            }));
                        });
                    }
                    DataCenter.bLockEven = false;
                    break;
                #endregion
                case "ImportProfile":
                    #region [ImportProfile]
                    if (DataCenter.bLockEven) break;
                    DataCenter.bLockEven = true;

                    // Convert.ToString turns a null HandlerData into an empty string, and the
                    // empty-string check then skips the import.
                    string ImportData = Convert.ToString(HandlerData);
                    if (DataCenter._CoolingWizard_Main != null && DataCenter.iDevice > 0 && !string.IsNullOrEmpty(ImportData))
                    {
                        // mask loading
                        DataCenter.Transfer_ToModule("Cooling Wizard", "Mask_Loading_Show", DataCenter.ComponentName);
                        Task.Run(async () =>
                        {
                            // 最少等待0.5秒
                            System.Diagnostics.Stopwatch st_watch = System.Diagnostics.Stopwatch.StartNew();
                            C_Json.InPut_Profile(ImportData);
                            st_watch.Stop();
                            long remainingTime = 500 - st_watch.ElapsedMilliseconds;
                            if (remainingTime > 0)
                            {
                                await Task.Delay((int)remainingTime);
                            }
                            await DataCenter._CoolingWizard_Main.Dispatcher.BeginInvoke(new Action(() => {
                                DataCenter._CoolingWizard_Main.UpdateUI();

                                bool hasSetting = false;
                                bool hasSetting_Start = false;

                                hasSetting = C_Json.CheckProfile(true);
                                hasSetting_Start = C_Json.CheckProfile(false);
                                // The message is ComponentName followed by ";1" when either
                                // profile check reports true, otherwise ";0".
                                DataCenter.Transfer_ToModule("Cooling Wizard", "AlertNotSaveStatus", $"{DataCenter.ComponentName};{(hasSetting || hasSetting_Start ? 1 : 0)}");

                                // mask loading dismiss
                                DataCenter.Transfer_ToModule("Cooling Wizard", "Mask_Loading_Dismiss", DataCenter.ComponentName);
                            }));
                            
                        });
                    }
                    DataCenter.bLockEven = false;
                    break;
                #endregion
                case "ExportProfile":
                    #region [ExportProfile]
                    // Without a connected device the export is an empty string instead of profile
                    // text.
                    if (DataCenter.iDevice <= 0)
                    {
                        return string.Empty;
                    }
                    return C_Json.Onput_Profile();
                #endregion
                case "DefaultProfile":
                    #region [DefaultProfile]
                    if (DataCenter.bLockEven) break;
                    DataCenter.bLockEven = true;

                    if (DataCenter._CoolingWizard_Main != null && DataCenter.iDevice > 0)
                    {
                        DataCenter.Transfer_ToModule("Cooling Wizard", "Mask_Loading_Show", DataCenter.ComponentName);
                        // The task only posts work to the Dispatcher, so Default runs on the UI
                        // thread with no 500 ms minimum. Only CheckProfile(true) decides the alert
                        // flag here.
                        Task.Factory.StartNew(() => {
                            DataCenter._CoolingWizard_Main.Dispatcher.BeginInvoke(new Action(() => {
                                
                                DataCenter._CoolingWizard_Main.Default();
                                bool hasSetting = C_Json.CheckProfile(true);
                                DataCenter.Transfer_ToModule("Cooling Wizard", "AlertNotSaveStatus", $"{DataCenter.ComponentName};{(hasSetting ? 1 : 0)}");

                                DataCenter.Transfer_ToModule("Cooling Wizard", "Mask_Loading_Dismiss", DataCenter.ComponentName);
                            }));
                        });
                    }

                    DataCenter.bLockEven = false;
                    break;
                #endregion
                case "ApplyProfile":
                    #region [ApplyProfile]
                    if (DataCenter.bLockEven) break;
                    DataCenter.bLockEven = true;

                    if (DataCenter._CoolingWizard_Main != null && DataCenter.iDevice > 0)
                    {
                        // mask loading
                        DataCenter.Transfer_ToModule("Cooling Wizard", "Mask_Loading_Show", DataCenter.ComponentName);
                        // get value, 最少等待0.5秒
                        Task.Run(async () => {
                            // Save runs on a pool thread and is padded to 500 ms; the device write
                            // in Apply then runs on the UI thread before the mask is dismissed.
                            System.Diagnostics.Stopwatch st_watch = System.Diagnostics.Stopwatch.StartNew();
                            DataCenter._CoolingWizard_Main.Save();
                            st_watch.Stop();
                            long remainingTime = 500 - st_watch.ElapsedMilliseconds;
                            if (remainingTime > 0)
                            {
                                await Task.Delay((int)remainingTime);
                            }

                            await DataCenter._CoolingWizard_Main.Dispatcher.BeginInvoke(new Action(() => {

                                // 寫入
                                DataCenter._CoolingWizard_Main.Apply();

                                // mask loading dismiss
                                DataCenter.Transfer_ToModule("Cooling Wizard", "Mask_Loading_Dismiss", DataCenter.ComponentName);
                            }));
                        });
                    }

                    DataCenter.bLockEven = false;
                    break;
                #endregion
                case "SupportStatus":
                    #region [SupportStatus]
                    // Returns the control's panel info object itself, so this call requires
                    // MainEntry to have created the control.
                    return DataCenter._CoolingWizard_Main._PanelInfo;
                #endregion
                case "ActiveModule":
                    #region [ActiveModule]
                    break;
                #endregion
                case "Default":
                default:
                    break;
            }
            return "OK";
        }

        UserControl IPlugin_UI_CoolingWizard.RetCoolingPage()
        {
            // Null before MainEntry takes its enabled path, and again after Release.
            return DataCenter._CoolingWizard_Main;
        }

        /// <summary>
        /// The host's integration call is accepted and ignored.
        /// </summary>
        void IPlugin_UI_CoolingWizard.IntegratedContent(string ComponentName, int iIndex, UserControl CanvasContent)
        {

        }
        #endregion
    }
}
