/*
 * Connects a case-management plug-in to its host. The host supplies platform data, command bytes
 * and callback delegates through the interface methods, and MainEntry reads the connection and
 * display keys from the registry. It then tells the host UI to show or hide the case and starts a
 * WMI watcher whose events re-run the same check later. Shared state lives in the static
 * DataCenter and MainData classes: the two lazily created windows, the connection flag, the
 * language dictionary and the device list. Those windows are re-themed, re-localised and told
 * about USB changes here. Cooling Wizard requests go through Transfer_ModuleData, and support
 * changes go back to that host through ChangeSupport and ChangeNotSupport.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Management;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Markup;
using System.Windows.Threading;
using Microsoft.Win32;
using CS_CommonAPI;

namespace UC_Case
{
    /// <summary>
    /// Implements both the general UI plug-in contract and the Cooling Wizard contract. Nearly all
    /// state it touches is static in DataCenter and MainData, so any second instance would share
    /// the same windows and flags. Only the watcher, DisplayFeatures and bCWSupport are per
    /// instance.
    /// </summary>
    public class PluginClass : IPlugin_UI, IPlugin_UI_CoolingWizard
    {
        /// <summary>
        /// Spliced into the WQL KeyPath of the registry watcher. The doubled backslashes in that
        /// query are WQL string escapes, so this value must not contain a backslash or quote of its
        /// own.
        /// </summary>
        static public string CenterType = "PELRAVEL Center";

        /// <summary>
        /// Created in MainEntry or StartWatcher only when the IsConnected key exists. It stays null
        /// otherwise, and StopWatcher disposes it and sets it back to null.
        /// </summary>
        ManagementEventWatcher ConnectedWatcher;
        /// <summary>
        /// Display code sent to the host: 1 means show the case, 2 means hide it.
        /// CheckConnectedKeyValue appends it as a single byte after the 8-byte command header;
        /// MainEntry only records it.
        /// </summary>
        int DisplayFeatures;
        /// <summary>
        /// The Cooling Wizard's "ByCooling Wizard" gate, set by ChangeSupport and cleared where that value is not 1;
        /// the wizard shows the case only while it is connected and this is true.
        /// </summary>
        bool bCWSupport = true;

        #region =====IMain===== //
        /// <summary>
        /// The host assigns the ID; it is stored statically so other code in the plug-in can read
        /// it.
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
        /// Chooses a one-element name array from DisplayLCID and caches it in
        /// DataCenter.DisplayName, so later readers see the last language chosen. Transfer_Command
        /// calls this again when the UI language changes. Spanish is matched by the literal LCID
        /// 3082 rather than an enum member. Any LCID not listed, for example 1041, falls to the
        /// English default.
        /// </summary>
        public string[] DisplayName()
        {
            switch (DataCenter.PlatformInfo.DisplayLCID)
            {
                //CHT
                case (uint)DisplayLangID.LID_CHT:
                    DataCenter.DisplayName = new string[]
                    {
                        "機殼",
                    };
                    break;

                //DEU
                case (uint)DisplayLangID.LID_DEU:
                    DataCenter.DisplayName = new string[]
                    {
                        "Gehäuse",
                    };
                    break;

                //FRA
                case (uint)DisplayLangID.LID_FRA:
                    DataCenter.DisplayName = new string[]
                    {
                        "Boîtier PC",
                    };
                    break;

                //KRN
                case (uint)DisplayLangID.LID_KRN:
                    DataCenter.DisplayName = new string[]
                    {
                        "사례.",
                    };
                    break;

                //POL
                case (uint)DisplayLangID.LID_POL:
                    DataCenter.DisplayName = new string[]
                    {
                        "Obudowa",
                    };
                    break;

                //TRK
                case (uint)DisplayLangID.LID_TRK:
                    DataCenter.DisplayName = new string[]
                    {
                        "Kasa",
                    };
                    break;

                //CHS
                case (uint)DisplayLangID.LID_CHS:
                    DataCenter.DisplayName = new string[]
                    {
                        "机箱" ,
                    };
                    break;

                //PTG
                case (uint)DisplayLangID.LID_PTG:
                    DataCenter.DisplayName = new string[]
                    {
                        "Caso",
                    };
                    break;

                //ESP
                case 3082:
                    DataCenter.DisplayName = new string[]
                    {
                        "Caso",
                    };
                    break;

                //Default ENU
                default:
                    DataCenter.DisplayName = new string[]
                    {
                        "Case",
                    };
                    break;
            }

            return DataCenter.DisplayName;
        }

        /// <summary>
        /// Startup sequence: reject unsupported platforms, snapshot the HID list, wait for and read
        /// IsConnected, and send show or hide to the host. It then applies the Cooling Wizard
        /// support flag, starts the registry watcher, and pushes the temperature unit. The return
        /// value is 1 only when the case is connected and ByModule is exactly 1; every other
        /// outcome returns 0.
        /// </summary>
        public int MainEntry()
        {
            // -1 marks "not read"; the code treats a negative registry result as a missing key,
            // and these sentinels also steer the later watcher and return checks.
            int keyValue = -1;
            int keyValueByModule = -1;
            int iKeyValeBWizard = -1;

            // Set only when the attached HID list contains the fixed hardware-ID fragment below;
            // it decides whether the connection wait loop runs at all.
            bool bHasPCCase = false;
            //------------------------------------------------------------------------------
            if (CS_CommonAPI.DataCenter.PlatformInfo != null)
            {
                // An OtherPC platform stops here with bSupportPlatform false, so Release later
                // returns without touching the watcher, which was never created.
                if (CS_CommonAPI.DataCenter.PlatformInfo.PlatformType == Enum_Platform.OtherPC)
                {

                    Log.RecordLogWriter("Not support this platform.");
                    DataCenter.bSupportPlatform = false;
                    return 0;
                }
            }
            // Set before any registry work so Release knows there may be a watcher to stop.
            DataCenter.bSupportPlatform = true;
            Log.RecordLogWriter("");
            Log.RecordLogWriter("/***** MainEntry start *****/");

            //List current device.
            DataCenter.list_CurrentDevice = new List<string>();
            // This snapshot of hardware IDs is the baseline that the CMD_USB_DeviceChange handler
            // diffs against to detect added and removed devices.
            if (DataCenter.PlatformInfo.HIDInfo.Count > 0)
            {
                for (int i = 0; i < DataCenter.PlatformInfo.HIDInfo.Count; i++)
                {
                    DataCenter.list_CurrentDevice.Add(DataCenter.PlatformInfo.HIDInfo.ElementAt(i).HardwareID);

                    //Check has PC Case
                    if (DataCenter.PlatformInfo.HIDInfo.ElementAt(i).HardwareID.Contains("VID_0DB0&PID_A1AB"))
                    {
                        bHasPCCase = true;
                    }
                }
            }

            // Any exception in the connection check is logged and swallowed. keyValue and
            // keyValueByModule keep whatever they held, so the watcher setup and the return value
            // still run on partial results.
            try
            {
                //Registry : IsConnected
                keyValue = C_Registry.GetKeyIntValue(@"Component\Case", "IsConnected");
                //Registry : IsConnected
                if (keyValue >= 0)
                {
					// For HW enter S3->S0, the Case FW can't ready.
					if (bHasPCCase) {
						// The wait below runs only when the device fragment is present; without
						// it, MainData.bCaseConnected is left at whatever value it already had.
						Log.RecordLogWriter("MainEntry >> IsConnected value: " + keyValue.ToString(), false);
						// Polls up to 101 times at 100 ms, about 10 seconds, stopping early only
						// when the value is exactly 1. For example, if it reads 0 and turns 1
						// after 2.3 seconds, the loop exits with count near 23.
						int count = 0;
						do {
							if (keyValue == 1)
							{
								break;
							}
							Thread.Sleep(100);
							keyValue = C_Registry.GetKeyIntValue(@"Component\Case", "IsConnected");
							count++;

						} while (count <= 100);
						Log.RecordLogWriter("MainEntry read IsConnected > 0, count: " + count.ToString(), false);

						// Connected means 1 through 98. So a value of 5 still counts as connected
						// after the full wait, even though the loop only stopped early on 1.
						MainData.bCaseConnected = ((keyValue < 99) && (keyValue > 0)) ? true : false;
						Log.RecordLogWriter("MainEntry bCaseConnected : " + MainData.bCaseConnected.ToString(), false);
					}

                    // Only a connected case reads ByModule and ByCooling Wizard; a disconnected
                    // case goes to the hide branch, which also clears Cooling Wizard support.
                    if (MainData.bCaseConnected)
                    {
                        keyValueByModule = C_Registry.GetKeyIntValue(@"Component\Case", "ByModule");
                        iKeyValeBWizard = C_Registry.GetKeyIntValue(@"Component\Case", "ByCooling Wizard");

                        //Record message.
                        Log.RecordLogWriter("MainEntry ByModule : " + keyValueByModule.ToString());
                        Log.RecordLogWriter("MainEntry ByCoolingWizard : " + iKeyValeBWizard.ToString());

                        // A missing ByModule (-1) hides the case just like zero or a negative
                        // value; only a positive value shows it.
                        if (keyValueByModule != -1)
                        {
                            if (keyValueByModule > 0)
                            {
                                DisplayFeatures = 1;
                                // DataCenter.Transfer_ToUI must already be set by the host through
                                // Transfer_ToUI; otherwise this call throws and the catch below
                                // logs it.
                                DataCenter.Transfer_ToUI("MainUI", MainData.CMD_Show_Case);
                                Log.RecordLogWriter("MainEntry : Display Case");
                            }
                            else
                            {
                                Log.RecordLogWriter("ByModule != null, keyValueByModule <=0,  Hide Case");
                                DisplayFeatures = 2;
                                DataCenter.Transfer_ToUI("MainUI", MainData.CMD_Hide_Case);
                                Log.RecordLogWriter("MainEntry : Hidden Case");
                            }
                        }
                        else
                        {
                            Log.RecordLogWriter("Not found the key of ByModule.");
                            DisplayFeatures = 2;
                            DataCenter.Transfer_ToUI("MainUI", MainData.CMD_Hide_Case);
                            Log.RecordLogWriter("MainEntry : Hidden Case => ByModule == -1");
                        }

                        // When ByCooling Wizard is missing, neither support method runs, so
                        // bCWSupport and the wizard panel keep their previous state.
                        if (iKeyValeBWizard != -1)
                        {
                            Log.RecordLogWriter("ByCooling Wizard reg value: " + iKeyValeBWizard.ToString());
                            if (iKeyValeBWizard == 1)
                            {
                                // ChangeSupport also sets bCWSupport back to true, undoing an
                                // earlier "not supported" value.
                                ChangeSupport();
                            }
                            else
                            {
                                // Cleared before ChangeNotSupport because that method only updates
                                // the panel, and SupportStatus and RetCoolingPage read this flag
                                // afterwards.
                                bCWSupport = false;
                                ChangeNotSupport();
                            }
                        }
                    }
                    else
                    {
                        //Case is not connected.
                        DataCenter.Transfer_ToUI("MainUI", MainData.CMD_Hide_Case);
                        Log.RecordLogWriter("Hide Case");
                        // Also forces the flag false in the case where bHasPCCase skipped the wait
                        // and left a stale true.
                        MainData.bCaseConnected = false;
                        DisplayFeatures = 2;

                        // Runs synchronously on the UI dispatcher, so this thread blocks until the
                        // Cooling Wizard host has been told the case is unsupported.
                        ChangeNotSupport();
                    }
                }
                else
                {
                    // With no IsConnected key, no show or hide command is sent and keyValue stays
                    // negative, which also skips the watcher and temperature steps below.
                    Log.RecordLogWriter("Not found the key >> \"IsConnected\"");
                }
            }
            catch (System.Exception ex)
            {
                Log.RecordLogWriter("CheckConnectedKeyValue Exception: " + ex.ToString());
            }

            //Registry Watcher
            Log.RecordLogWriter("OnStart");
            try
            {
                // The watcher is created whenever the key exists, even while the case is
                // disconnected, so a later change to IsConnected still triggers
                // CheckConnectedKeyValue.
                if (keyValue >= 0)
                {
                    //Create ManagementEventWatcher.
                    WqlEventQuery ConnectedQuery = new WqlEventQuery(@"SELECT * FROM RegistryValueChangeEvent WHERE Hive='HKEY_LOCAL_MACHINE' AND KeyPath='SOFTWARE\\WOW6432Node\\PELRAVEL\\" + PluginClass.CenterType + @"\\Component\\Case' AND ValueName='IsConnected'");
                    // RegistryValueChangeEvent fires each time the IsConnected value changes. The
                    // handler runs on a WMI thread, not the UI thread. The query names the
                    // WOW6432Node branch because the other registry reads in this class use the
                    // 32-bit view.
                    ConnectedWatcher = new ManagementEventWatcher(ConnectedQuery);
                    ConnectedWatcher.EventArrived += ConnectedWatcher_EventArrived;

                    // If Start throws, for example when WMI is unavailable, the watcher object
                    // stays assigned but no events arrive; the catch only logs it.
                    ConnectedWatcher.Start();
                }
            }
            catch (Exception ex)
            {
                Log.RecordLogWriter("PluginClass StartWatcher() Exception: " + ex.ToString());
            }

            // The temperature unit is pushed only to a connected case. It is written to the
            // registry and the clock style, then sent as a text command such as "TempUint_1".
            if (MainData.bCaseConnected && (keyValue >= 0))
            {
                //Send temperature unit
                MainData.PELRAVELTempUnit = DataCenter.PlatformInfo.Degree_Temperature;
                MainData.SetRegKey_LCD("TempUint", MainData.PELRAVELTempUnit);
                MainData.SetSClockStyle(MainData.PELRAVELTempUnit);
                MainData.SendCMD("TempUint_" + MainData.PELRAVELTempUnit.ToString());
                Log.RecordLogWriter("Set temperature unit. Degree: " + MainData.PELRAVELTempUnit.ToString());

            }

            // ByModule must be exactly 1 here, while the display branch above shows the case for
            // any positive value. With ByModule 2, the case is shown but MainEntry returns 0.
            if ((keyValueByModule == 1) && MainData.bCaseConnected)
            {
                Log.RecordLogWriter("MainEntry display Case: ByModule == " + keyValueByModule.ToString());
                return 1;
            }

            Log.RecordLogWriter("MainEntry hidden Case: ByModule == " + keyValueByModule.ToString() + " bCaseConnected ==" + MainData.bCaseConnected.ToString());
            return 0;
        }

        /// <summary>
        /// The main window is built once and reused. Each call moves that same instance into the
        /// grid the host passes in.
        /// </summary>
        public void MapToContent(string DisplayName, Grid Grid_Content)
        {
            if (MainData.main_window == null)
            {
                string firmwareVersion = C_Registry.GetKeyValue(@"Component\SDK", "Version");
                if (!String.IsNullOrWhiteSpace(firmwareVersion))
                {
                    DataCenter.sSDK_Version = new Version(firmwareVersion);
                }

                MainData.main_window = new UC_CaseMainWindow();
                // CheckFWVer runs once, right after construction and after the SDK version is
                // stored, so it sees the new version.
                MainData.main_window.CheckFWVer();
            }
            // A WPF element can have only one parent, so it is removed from the previous host
            // panel before being added to Grid_Content; adding it without this throws.
            Panel aOldParent = MainData.main_window.Parent as Panel;
            if (aOldParent != null)
                aOldParent.Children.Remove(MainData.main_window);

            Grid_Content.Children.Add(MainData.main_window);
        }

        /// <summary>
        /// Paired with MainEntry: an unsupported platform never created the watcher, so there is
        /// nothing to release.
        /// </summary>
        public void Release()
        {
            if (!DataCenter.bSupportPlatform)
            {
                return;
            }

            Log.RecordLogWriter("Case Release");
            Log.RecordLogWriter("==============================================================================");
            StopWatcher();
        }
        #endregion

        #region =====IPlugin_UI===== //
        /// <summary>
        /// Stores the new platform data, then swaps each window's image theme and, when connected,
        /// the temperature unit. Everything runs inside one try with an empty catch. Any failure,
        /// such as First finding no image dictionary and throwing, silently skips every later step,
        /// including the temperature update.
        /// </summary>
        public void Transfer_StructData(Struct_PlatformInfo PlatformInfo)
        {
            DataCenter.PlatformInfo = PlatformInfo;

            try
            {
                //---------- UI platform RGB LED image ----------//
                #region //----- UI platform RGB LED image -----//

                if (DataCenter.PlatformInfo.UI_Platform == 1 || DataCenter.PlatformInfo.UI_Platform == 6 || DataCenter.PlatformInfo.UI_Platform == 14 || DataCenter.PlatformInfo.UI_Platform == 16 || DataCenter.PlatformInfo.UI_Platform == 21)
                {
                    //---------- Case.MainWindow ----------//
                    if (MainData.main_window != null)
                    {
                        // The theme swap replaces the merged dictionary whose Source contains the
                        // component's Resources/Img path. Replacing it at the same index keeps the
                        // same lookup order as the dictionary it replaces.
                        int index = -1;
                        index = MainData.main_window.Resources.MergedDictionaries.IndexOf(MainData.main_window.Resources.MergedDictionaries.First(X => X.Source.ToString().Contains(string.Format("pack://application:,,,/{0};Component/Resources/Img/", DataCenter.UC_ComponentName))));
                        if (index != -1)
                        {
                            ResourceDictionary _resDic = new ResourceDictionary();
                            _resDic.Source = new Uri(string.Format("pack://application:,,,/{0};Component/Resources/Img/Gaming.xaml", DataCenter.UC_ComponentName), UriKind.RelativeOrAbsolute);
                            MainData.main_window.Resources.MergedDictionaries[index] = _resDic;
                        }
                    }

                    //---------- Cooling Widzard Case.MainWindow ----------//
                    if (MainData.main_window_CW != null)
                    {
                        // The same swap is applied to the Cooling Wizard window, so both views
                        // always use the theme chosen by UI_Platform.
                        int index = -1;
                        index = MainData.main_window_CW.Resources.MergedDictionaries.IndexOf(MainData.main_window_CW.Resources.MergedDictionaries.First(X => X.Source.ToString().Contains(string.Format("pack://application:,,,/{0};Component/Resources/Img/", DataCenter.UC_ComponentName))));
                        if (index != -1)
                        {
                            ResourceDictionary _resDic = new ResourceDictionary();
                            _resDic.Source = new Uri(string.Format("pack://application:,,,/{0};Component/Resources/Img/Gaming.xaml", DataCenter.UC_ComponentName), UriKind.RelativeOrAbsolute);
                            MainData.main_window_CW.Resources.MergedDictionaries[index] = _resDic;
                        }
                    }
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 2 || DataCenter.PlatformInfo.UI_Platform == 5 || DataCenter.PlatformInfo.UI_Platform == 9 || DataCenter.PlatformInfo.UI_Platform == 13 || DataCenter.PlatformInfo.UI_Platform == 15 || DataCenter.PlatformInfo.UI_Platform == 22)
                {
                    //---------- Case.MainWindow ----------//
                    if (MainData.main_window != null)
                    {
                        int index = -1;
                        index = MainData.main_window.Resources.MergedDictionaries.IndexOf(MainData.main_window.Resources.MergedDictionaries.First(X => X.Source.ToString().Contains(string.Format("pack://application:,,,/{0};Component/Resources/Img/", DataCenter.UC_ComponentName))));
                        if (index != -1)
                        {
                            ResourceDictionary _resDic = new ResourceDictionary();
                            _resDic.Source = new Uri(string.Format("pack://application:,,,/{0};Component/Resources/Img/PrestigeImage.xaml", DataCenter.UC_ComponentName), UriKind.RelativeOrAbsolute);
                            MainData.main_window.Resources.MergedDictionaries[index] = _resDic;
                        }
                    }

                    //---------- Cooling Widzard Case.MainWindow ----------//
                    if (MainData.main_window_CW != null)
                    {
                        int index = -1;
                        index = MainData.main_window_CW.Resources.MergedDictionaries.IndexOf(MainData.main_window_CW.Resources.MergedDictionaries.First(X => X.Source.ToString().Contains(string.Format("pack://application:,,,/{0};Component/Resources/Img/", DataCenter.UC_ComponentName))));
                        if (index != -1)
                        {
                            ResourceDictionary _resDic = new ResourceDictionary();
                            _resDic.Source = new Uri(string.Format("pack://application:,,,/{0};Component/Resources/Img/PrestigeImage.xaml", DataCenter.UC_ComponentName), UriKind.RelativeOrAbsolute);
                            MainData.main_window_CW.Resources.MergedDictionaries[index] = _resDic;
                        }
                    }
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 3)
                {
                    //---------- Case.MainWindow ----------//
                    if (MainData.main_window != null)
                    {
                        int index = -1;
                        index = MainData.main_window.Resources.MergedDictionaries.IndexOf(MainData.main_window.Resources.MergedDictionaries.First(X => X.Source.ToString().Contains(string.Format("pack://application:,,,/{0};Component/Resources/Img/", DataCenter.UC_ComponentName))));

                        if (index != -1)
                        {
                            ResourceDictionary _resDic = new ResourceDictionary();
                            _resDic.Source = new Uri(string.Format("pack://application:,,,/{0};Component/Resources/Img/EVA_Dark.xaml", DataCenter.UC_ComponentName), UriKind.RelativeOrAbsolute);
                            MainData.main_window.Resources.MergedDictionaries[index] = _resDic;
                        }
                    }

                    //---------- Cooling Widzard Case.MainWindow ----------//
                    if (MainData.main_window_CW != null)
                    {
                        int index = -1;
                        index = MainData.main_window_CW.Resources.MergedDictionaries.IndexOf(MainData.main_window_CW.Resources.MergedDictionaries.First(X => X.Source.ToString().Contains(string.Format("pack://application:,,,/{0};Component/Resources/Img/", DataCenter.UC_ComponentName))));
                        if (index != -1)
                        {
                            ResourceDictionary _resDic = new ResourceDictionary();
                            _resDic.Source = new Uri(string.Format("pack://application:,,,/{0};Component/Resources/Img/EVA_Dark.xaml", DataCenter.UC_ComponentName), UriKind.RelativeOrAbsolute);
                            MainData.main_window_CW.Resources.MergedDictionaries[index] = _resDic;
                        }
                    }
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 4)
                {
                    //---------- Case.MainWindow ----------//
                    if (MainData.main_window != null)
                    {
                        int index = -1;
                        index = MainData.main_window.Resources.MergedDictionaries.IndexOf(MainData.main_window.Resources.MergedDictionaries.First(X => X.Source.ToString().Contains(string.Format("pack://application:,,,/{0};Component/Resources/Img/", DataCenter.UC_ComponentName))));

                        if (index != -1)
                        {
                            ResourceDictionary _resDic = new ResourceDictionary();
                            _resDic.Source = new Uri(string.Format("pack://application:,,,/{0};Component/Resources/Img/EVA_Light.xaml", DataCenter.UC_ComponentName), UriKind.RelativeOrAbsolute);
                            MainData.main_window.Resources.MergedDictionaries[index] = _resDic;
                        }
                    }

                    //---------- Cooling Widzard Case.MainWindow ----------//
                    if (MainData.main_window_CW != null)
                    {
                        int index = -1;
                        index = MainData.main_window_CW.Resources.MergedDictionaries.IndexOf(MainData.main_window_CW.Resources.MergedDictionaries.First(X => X.Source.ToString().Contains(string.Format("pack://application:,,,/{0};Component/Resources/Img/", DataCenter.UC_ComponentName))));
                        if (index != -1)
                        {
                            ResourceDictionary _resDic = new ResourceDictionary();
                            _resDic.Source = new Uri(string.Format("pack://application:,,,/{0};Component/Resources/Img/EVA_Light.xaml", DataCenter.UC_ComponentName), UriKind.RelativeOrAbsolute);
                            MainData.main_window_CW.Resources.MergedDictionaries[index] = _resDic;
                        }
                    }
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 7)
                {
                    //---------- Case.MainWindow ----------//
                    if (MainData.main_window != null)
                    {
                        int index = -1;
                        index = MainData.main_window.Resources.MergedDictionaries.IndexOf(MainData.main_window.Resources.MergedDictionaries.First(X => X.Source.ToString().Contains(string.Format("pack://application:,,,/{0};Component/Resources/Img/", DataCenter.UC_ComponentName))));
                        if (index != -1)
                        {
                            ResourceDictionary _resDic = new ResourceDictionary();
                            _resDic.Source = new Uri(string.Format("pack://application:,,,/{0};Component/Resources/Img/HighContrast.xaml", DataCenter.UC_ComponentName), UriKind.RelativeOrAbsolute);
                            MainData.main_window.Resources.MergedDictionaries[index] = _resDic;
                        }
                    }

                    //---------- Cooling Widzard Case.MainWindow ----------//
                    if (MainData.main_window_CW != null)
                    {
                        int index = -1;
                        index = MainData.main_window_CW.Resources.MergedDictionaries.IndexOf(MainData.main_window_CW.Resources.MergedDictionaries.First(X => X.Source.ToString().Contains(string.Format("pack://application:,,,/{0};Component/Resources/Img/", DataCenter.UC_ComponentName))));
                        if (index != -1)
                        {
                            ResourceDictionary _resDic = new ResourceDictionary();
                            _resDic.Source = new Uri(string.Format("pack://application:,,,/{0};Component/Resources/Img/HighContrast.xaml", DataCenter.UC_ComponentName), UriKind.RelativeOrAbsolute);
                            MainData.main_window_CW.Resources.MergedDictionaries[index] = _resDic;
                        }
                    }
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 10)
                {
                    //---------- Case.MainWindow ----------//
                    if (MainData.main_window != null)
                    {
                        int index = -1;
                        index = MainData.main_window.Resources.MergedDictionaries.IndexOf(MainData.main_window.Resources.MergedDictionaries.First(X => X.Source.ToString().Contains(string.Format("pack://application:,,,/{0};Component/Resources/Img/", DataCenter.UC_ComponentName))));
                        if (index != -1)
                        {
                            ResourceDictionary _resDic = new ResourceDictionary();
                            _resDic.Source = new Uri(string.Format("pack://application:,,,/{0};Component/Resources/Img/MonsterHunter.xaml", DataCenter.UC_ComponentName), UriKind.RelativeOrAbsolute);
                            MainData.main_window.Resources.MergedDictionaries[index] = _resDic;
                        }
                    }

                    //---------- Cooling Widzard Case.MainWindow ----------//
                    if (MainData.main_window_CW != null)
                    {
                        int index = -1;
                        index = MainData.main_window_CW.Resources.MergedDictionaries.IndexOf(MainData.main_window_CW.Resources.MergedDictionaries.First(X => X.Source.ToString().Contains(string.Format("pack://application:,,,/{0};Component/Resources/Img/", DataCenter.UC_ComponentName))));
                        if (index != -1)
                        {
                            ResourceDictionary _resDic = new ResourceDictionary();
                            _resDic.Source = new Uri(string.Format("pack://application:,,,/{0};Component/Resources/Img/MonsterHunter.xaml", DataCenter.UC_ComponentName), UriKind.RelativeOrAbsolute);
                            MainData.main_window_CW.Resources.MergedDictionaries[index] = _resDic;

                            // Only for platform 10 and only on the Cooling Wizard window, an extra
                            // LCD-only dictionary is appended after the swapped one. It is added
                            // last, so WPF resolves keys in it ahead of earlier merged
                            // dictionaries.
                            try
                            {
                                ResourceDictionary _resDic2 = new ResourceDictionary();
                                // This URI names the UC_Case assembly directly instead of using
                                // DataCenter.UC_ComponentName like the other paths.
                                _resDic2.Source = new Uri("pack://application:,,,/UC_Case;Component/Resources/Img/MonsterHunter_LCDOnly.xaml", UriKind.RelativeOrAbsolute);
                                MainData.main_window_CW.Resources.MergedDictionaries.Add(_resDic2);
                            }
                            catch (Exception ex)
                            {
                                Log.RecordCWLogWriter("Merge resource dictionary fail." + ex.Message);
                            }
                        }
                    }
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 11)
                {
                    //---------- Case.MainWindow ----------//
                    if (MainData.main_window != null)
                    {
                        int index = -1;
                        index = MainData.main_window.Resources.MergedDictionaries.IndexOf(MainData.main_window.Resources.MergedDictionaries.First(X => X.Source.ToString().Contains(string.Format("pack://application:,,,/{0};Component/Resources/Img/", DataCenter.UC_ComponentName))));
                        if (index != -1)
                        {
                            ResourceDictionary _resDic = new ResourceDictionary();
                            _resDic.Source = new Uri(string.Format("pack://application:,,,/{0};Component/Resources/Img/Stalker2.xaml", DataCenter.UC_ComponentName), UriKind.RelativeOrAbsolute);
                            MainData.main_window.Resources.MergedDictionaries[index] = _resDic;
                        }
                    }

                    //---------- Cooling Widzard Case.MainWindow ----------//
                    if (MainData.main_window_CW != null)
                    {
                        int index = -1;
                        index = MainData.main_window_CW.Resources.MergedDictionaries.IndexOf(MainData.main_window_CW.Resources.MergedDictionaries.First(X => X.Source.ToString().Contains(string.Format("pack://application:,,,/{0};Component/Resources/Img/", DataCenter.UC_ComponentName))));
                        if (index != -1)
                        {
                            ResourceDictionary _resDic = new ResourceDictionary();
                            _resDic.Source = new Uri(string.Format("pack://application:,,,/{0};Component/Resources/Img/Stalker2.xaml", DataCenter.UC_ComponentName), UriKind.RelativeOrAbsolute);
                            MainData.main_window_CW.Resources.MergedDictionaries[index] = _resDic;
                        }
                    }
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 12)
                {
                    //---------- Case.MainWindow ----------//
                    if (MainData.main_window != null)
                    {
                        int index = -1;
                        index = MainData.main_window.Resources.MergedDictionaries.IndexOf(MainData.main_window.Resources.MergedDictionaries.First(X => X.Source.ToString().Contains(string.Format("pack://application:,,,/{0};Component/Resources/Img/", DataCenter.UC_ComponentName))));
                        if (index != -1)
                        {
                            ResourceDictionary _resDic = new ResourceDictionary();
                            _resDic.Source = new Uri(string.Format("pack://application:,,,/{0};Component/Resources/Img/ToyStory.xaml", DataCenter.UC_ComponentName), UriKind.RelativeOrAbsolute);
                            MainData.main_window.Resources.MergedDictionaries[index] = _resDic;
                        }
                    }

                    //---------- Cooling Widzard Case.MainWindow ----------//
                    if (MainData.main_window_CW != null)
                    {
                        int index = -1;
                        index = MainData.main_window_CW.Resources.MergedDictionaries.IndexOf(MainData.main_window_CW.Resources.MergedDictionaries.First(X => X.Source.ToString().Contains(string.Format("pack://application:,,,/{0};Component/Resources/Img/", DataCenter.UC_ComponentName))));
                        if (index != -1)
                        {
                            ResourceDictionary _resDic = new ResourceDictionary();
                            _resDic.Source = new Uri(string.Format("pack://application:,,,/{0};Component/Resources/Img/ToyStory.xaml", DataCenter.UC_ComponentName), UriKind.RelativeOrAbsolute);
                            MainData.main_window_CW.Resources.MergedDictionaries[index] = _resDic;
                        }
                    }
                }
                else
                {
                    //---------- Case.MainWindow ----------//
                    if (MainData.main_window != null)
                    {
                        int index = -1;
                        index = MainData.main_window.Resources.MergedDictionaries.IndexOf(MainData.main_window.Resources.MergedDictionaries.First(X => X.Source.ToString().Contains(string.Format("pack://application:,,,/{0};Component/Resources/Img/", DataCenter.UC_ComponentName))));
                        if (index != -1)
                        {
                            ResourceDictionary _resDic = new ResourceDictionary();
                            _resDic.Source = new Uri(string.Format("pack://application:,,,/{0};Component/Resources/Img/PrestigeImage.xaml", DataCenter.UC_ComponentName), UriKind.RelativeOrAbsolute);
                            MainData.main_window.Resources.MergedDictionaries[index] = _resDic;
                        }
                    }

                    //---------- Cooling Widzard Case.MainWindow ----------//
                    if (MainData.main_window_CW != null)
                    {
                        int index = -1;
                        index = MainData.main_window_CW.Resources.MergedDictionaries.IndexOf(MainData.main_window_CW.Resources.MergedDictionaries.First(X => X.Source.ToString().Contains(string.Format("pack://application:,,,/{0};Component/Resources/Img/", DataCenter.UC_ComponentName))));
                        if (index != -1)
                        {
                            ResourceDictionary _resDic = new ResourceDictionary();
                            _resDic.Source = new Uri(string.Format("pack://application:,,,/{0};Component/Resources/Img/PrestigeImage.xaml", DataCenter.UC_ComponentName), UriKind.RelativeOrAbsolute);
                            MainData.main_window_CW.Resources.MergedDictionaries[index] = _resDic;
                        }
                    }
                }
                #endregion

                //---------- Temperature ----------//
                //Set temperature unit.
                #region
                if (DataCenter.PlatformInfo.Degree_Temperature > -1)
                {
                    // The unit is sent on a thread-pool task so the host call returns without
                    // waiting on the registry write and the device command. The lambda reads
                    // PlatformInfo when it runs, not when it is queued.
                    if (MainData.bCaseConnected)
                    {
                        Task.Factory.StartNew(() =>
                        {
                            MainData.PELRAVELTempUnit = DataCenter.PlatformInfo.Degree_Temperature;
                            MainData.SetRegKey_LCD("TempUint", MainData.PELRAVELTempUnit);
                            MainData.SendCMD("TempUint_" + MainData.PELRAVELTempUnit.ToString());
                            Log.RecordLogWriter("Change temperature unit. Degree: " + MainData.PELRAVELTempUnit.ToString());
                        });
                    }

                }
                #endregion
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Dispatches on the first 8 bytes of SourceData, compared against known command headers.
        /// It always returns an empty array, and a null SourceData does nothing.
        /// </summary>
        public byte[] Transfer_Command(byte[] SourceData)
        {
            if (SourceData != null)
            {
                // The language header is tested first. The UWP version and S3/S4 headers are
                // else-if branches of it, but the USB block below is a separate if, so it is
                // checked for every command.
                byte[] ByteData = new byte[0];
                //------------------------------
                #region CMD_Change_UIStyle_Language
                if (C_API.CompareBytes(SourceData, DataCenter.CMD_Change_UIStyle_Language, 0, 8) == 0)
                {
                    //Byte[] --> LCID
                    ByteData = new byte[SourceData.Length - 8];
                    // The payload after the header is read as a 32-bit LCID in machine byte order,
                    // little-endian on Windows. For example, the bytes 09 04 00 00 give 1033. At
                    // least 12 bytes are needed for BitConverter to read it.
                    Array.Copy(SourceData, 8, ByteData, 0, ByteData.Length);
                    DataCenter.PlatformInfo.DisplayLCID = BitConverter.ToUInt32(ByteData, 0);

                    //Get multi-language resource.
                    DisplayName();
                    // Cleared so that Title_Content_MultiLang reloads the language dictionary for
                    // the new LCID; without this, it would keep returning strings in the old
                    // language.
                    DataCenter.res_CaseLangDictionary = null;
                    Title_Content_MultiLang();

                    //Directly get MultiLang from xaml.
                    if (MainData.main_window != null)
                    {
                        // If no merged dictionary matches, First throws before index is set. index
                        // stays -1, so the 1033 fallback in the catch is skipped and the window
                        // keeps its current language dictionary.
                        int index = -1;

                        try
                        {
                            index = MainData.main_window.Resources.MergedDictionaries.IndexOf(MainData.main_window.Resources.MergedDictionaries.First(X => X.Source.ToString().Contains(string.Format("pack://application:,,,/{0};Component/Resources/Langs", DataCenter.UC_ComponentName))));
                            if (index != -1)
                            {
                                ResourceDictionary _resDic = new ResourceDictionary();
                                _resDic.Source = new Uri(string.Format("pack://application:,,,/{0};Component/Resources/Langs/{1}.xaml", DataCenter.UC_ComponentName, DataCenter.PlatformInfo.DisplayLCID.ToString()), UriKind.RelativeOrAbsolute);
                                MainData.main_window.Resources.MergedDictionaries[index] = _resDic;

                                //record language id
                                MainData.main_window.iSystemDefaultLangID = DataCenter.PlatformInfo.DisplayLCID;
                            }
                        }
                        catch
                        {
                            try
                            {
                                if (index != -1)
                                {
                                    ResourceDictionary _resDic = new ResourceDictionary();
                                    _resDic.Source = new Uri(string.Format("pack://application:,,,/{0};Component/Resources/Langs/1033.xaml", DataCenter.UC_ComponentName), UriKind.RelativeOrAbsolute);
                                    MainData.main_window.Resources.MergedDictionaries[index] = _resDic;

                                    //record language id
                                    MainData.main_window.iSystemDefaultLangID = (uint)DisplayLangID.LID_ENU;
                                }
                            }
                            catch (Exception ex)
                            {

                            }
                        }

                        // Reset so that a failed lookup for the Custom dictionary does not reuse
                        // the Langs index found above.
                        index = -1;
                        try
                        {
                            index = MainData.main_window.Resources.MergedDictionaries.IndexOf(MainData.main_window.Resources.MergedDictionaries.First(X => X.Source.ToString().Contains(string.Format("pack://application:,,,/{0};Component/Resources/Custom", DataCenter.UC_ComponentName))));
                            if (index != -1)
                            {
                                ResourceDictionary _resDic = new ResourceDictionary();
                                _resDic.Source = new Uri(string.Format("pack://application:,,,/{0};Component/Resources/Custom/{1}.xaml", DataCenter.UC_ComponentName, DataCenter.PlatformInfo.DisplayLCID.ToString()), UriKind.RelativeOrAbsolute);
                                MainData.main_window.Resources.MergedDictionaries[index] = _resDic;
                            }
                        }
                        catch
                        {
                            try
                            {
                                if (index != -1)
                                {
                                    ResourceDictionary _resDic = new ResourceDictionary();
                                    _resDic.Source = new Uri(string.Format("pack://application:,,,/{0};Component/Resources/Custom/1033.xaml", DataCenter.UC_ComponentName), UriKind.RelativeOrAbsolute);
                                    MainData.main_window.Resources.MergedDictionaries[index] = _resDic;
                                }
                            }
                            catch (Exception ex)
                            {

                            }
                        }
                    }

                    // The Cooling Wizard window gets the same Langs and Custom swaps with the same
                    // fallback rules, each done only when that window exists.
                    if (MainData.main_window_CW != null)
                    {
                        int index = -1;
                        try
                        {
                            index = MainData.main_window_CW.Resources.MergedDictionaries.IndexOf(MainData.main_window_CW.Resources.MergedDictionaries.First(X => X.Source.ToString().Contains(string.Format("pack://application:,,,/{0};Component/Resources/Langs", DataCenter.UC_ComponentName))));
                            if (index != -1)
                            {
                                ResourceDictionary _resDic = new ResourceDictionary();
                                _resDic.Source = new Uri(string.Format("pack://application:,,,/{0};Component/Resources/Langs/{1}.xaml", DataCenter.UC_ComponentName, DataCenter.PlatformInfo.DisplayLCID.ToString()), UriKind.RelativeOrAbsolute);
                                MainData.main_window_CW.Resources.MergedDictionaries[index] = _resDic;

                                //record language id
                                MainData.main_window_CW.iSystemDefaultLangID = DataCenter.PlatformInfo.DisplayLCID;
                            }
                        }
                        catch
                        {
                            try
                            {
                                if (index != -1)
                                {
                                    ResourceDictionary _resDic = new ResourceDictionary();
                                    _resDic.Source = new Uri(string.Format("pack://application:,,,/{0};Component/Resources/Langs/1033.xaml", DataCenter.UC_ComponentName), UriKind.RelativeOrAbsolute);
                                    MainData.main_window_CW.Resources.MergedDictionaries[index] = _resDic;

                                    //record language id
                                    MainData.main_window_CW.iSystemDefaultLangID = (uint)DisplayLangID.LID_ENU;
                                }
                            }
                            catch (Exception ex)
                            {

                            }
                        }

                        index = -1;
                        try
                        {
                            index = MainData.main_window_CW.Resources.MergedDictionaries.IndexOf(MainData.main_window_CW.Resources.MergedDictionaries.First(X => X.Source.ToString().Contains(string.Format("pack://application:,,,/{0};Component/Resources/Custom", DataCenter.UC_ComponentName))));
                            if (index != -1)
                            {
                                ResourceDictionary _resDic = new ResourceDictionary();
                                _resDic.Source = new Uri(string.Format("pack://application:,,,/{0};Component/Resources/Custom/{1}.xaml", DataCenter.UC_ComponentName, DataCenter.PlatformInfo.DisplayLCID.ToString()), UriKind.RelativeOrAbsolute);
                                MainData.main_window_CW.Resources.MergedDictionaries[index] = _resDic;
                            }
                        }
                        catch
                        {
                            try
                            {
                                if (index != -1)
                                {
                                    ResourceDictionary _resDic = new ResourceDictionary();
                                    _resDic.Source = new Uri(string.Format("pack://application:,,,/{0};Component/Resources/Custom/1033.xaml", DataCenter.UC_ComponentName), UriKind.RelativeOrAbsolute);
                                    MainData.main_window_CW.Resources.MergedDictionaries[index] = _resDic;
                                }
                            }
                            catch (Exception ex)
                            {

                            }
                        }
                    }

                }
                #endregion
                //------------------------------
                #region CMD_SendUWP_Version
                else if (C_API.CompareBytes(SourceData, DataCenter.CMD_SendUWP_Version, 0, 8) == 0)
                {

                }
                #endregion
                //------------------------------
                #region CMD_WndProc_S3S4 Sleep/Wakeup
                else if (C_API.CompareBytes(SourceData, DataCenter.CMD_WndProc_S3S4, 0, 8) == 0)
                {
                    // On a sleep or wake command, the main window's timer is stopped, the calling
                    // thread waits one second, and the timer is restarted. Any exception is
                    // ignored.
                    if (MainData.main_window != null)
                    {
                        if (MainData.main_window._timer != null)
                        {
                            try
                            {
                                MainData.main_window._timer.Stop();
                                // Joining the current thread with a timeout simply blocks this
                                // thread for 1000 ms, because a thread can never finish while
                                // waiting on itself.
                                System.Threading.Thread.CurrentThread.Join(1000);
                                MainData.main_window._timer.Start();
                            }
                            catch
                            {

                            }

                        }
                    }
                }
                #endregion
                //------------------------------
                #region CMD_USB_DeviceChange
                if ((C_API.CompareBytes(SourceData, MainData.CMD_USB_DeviceChange, 0, 8) == 0) && (MainData.main_window != null))
                {
                    //List new device.
                    foreach (Struct_DriverInfo item in DataCenter.PlatformInfo.HIDInfo)
                    {
                        if (!DataCenter.list_CurrentDevice.Contains(item.HardwareID))
                        {
                            //Add the new device.
                            DataCenter.list_CurrentDevice.Add(item.HardwareID);

                            //New DataCenter.PlatformInfo.
                            if (MainData.main_window != null)
                            {
                                MainData.main_window.USBEventWatcher_EventArrived("__InstanceCreationEvent", item.HardwareID);

                                //------------------------------
                                //Power Supply
                                for (int i = 0; i < DataCenter.list_PSUDevice.Count; i++)
                                {
                                    // Substring match against each entry of the PSU list. A
                                    // hardware ID that matches several entries queues
                                    // CheckDeviceConnectedStatus once per match on the UI
                                    // dispatcher.
                                    if (item.HardwareID.Contains(DataCenter.list_PSUDevice.ElementAt(i)))
                                    {
                                        MainData.main_window.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new UpdateDeviceInfoUIDispatcherDelegate(MainData.main_window.CheckDeviceConnectedStatus));
                                    }
                                }

                                //------------------------------
                                //Coeliquid
                                for (int i = 0; i < DataCenter.list_CoreliquidDevice.Count; i++)
                                {
                                    if (item.HardwareID.Contains(DataCenter.list_CoreliquidDevice.ElementAt(i)))
                                    {
                                        MainData.main_window.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new UpdateDeviceInfoUIDispatcherDelegate(MainData.main_window.CheckDeviceConnectedStatus));
                                    }
                                }

                                //------------------------------
                                //Cooling Wizard
                                if (item.HardwareID.Contains("VID_0DB0&PID_EAC8"))
                                {
                                    object keyValueBWizard = RegistryReadValue(Microsoft.Win32.RegistryHive.LocalMachine, @"SOFTWARE\PELRAVEL\PELRAVEL Center\Component\" + DataCenter.ComponentName, "ByCooling Wizard", RegistryView.Registry32);
                                    if (keyValueBWizard != null)
                                    {
                                        int iKeyValeBWizard = Convert.ToInt32(keyValueBWizard);
                                        Log.RecordLogWriter("ByCooling Wizard reg value: " + iKeyValeBWizard.ToString());
                                        if (iKeyValeBWizard == 1)
                                        {
                                            ChangeSupport();
                                        }
                                        else
                                        {
                                            bCWSupport = false;
                                            ChangeNotSupport();
                                        }
                                    }
                                }
                            }

                            Log.RecordLogWriter("USB create: " + item.HardwareID);
                        }
                    }

                    //Delete current device.
                    for (int i = 0; i < DataCenter.list_CurrentDevice.Count; i++)
                    {
                        if (!DataCenter.PlatformInfo.HIDInfo.Any(a => (DataCenter.list_CurrentDevice[i].Contains(a.HardwareID))))
                        {
                            string Delete = DataCenter.list_CurrentDevice[i];
                            // Reduces the stored ID to its VID/PID part before reporting it. For
                            // example, HID\VID_1234&PID_5678\7&abc becomes
                            // VID_1234&PID_5678\7&abc. The search for & from position 9 skips the
                            // one after VID, cutting the string to VID_1234&PID_5678\7, and the
                            // search for backslash cuts it to VID_1234&PID_5678.
                            int index = Delete.IndexOf(@"\VID");
                            // An ID without a \VID segment is reported and removed unchanged.
                            if (index > -1)
                            {
                                Delete = Delete.Remove(0, index + 1);
                                Delete = Delete.Trim(new char[] { '\"' });

                                index = Delete.IndexOf("&", 9);
                                if (index > -1)
                                {
                                    Delete = Delete.Remove(index);
                                }

                                index = Delete.IndexOf(@"\", 9);
                                if (index > -1)
                                {
                                    Delete = Delete.Remove(index);
                                }
                            }

                            DataCenter.list_CurrentDevice.RemoveAt(i);
                            // Steps back after RemoveAt so that the element shifted into slot i is
                            // not skipped.
                            i--;

                            //Update error status.
                            if (MainData.main_window != null)
                            {
                                MainData.main_window.USBEventWatcher_EventArrived("__InstanceDeletionEvent", Delete);

                                //------------------------------
                                //Power Supply
                                for (int j = 0; j < DataCenter.list_PSUDevice.Count; j++)
                                {
                                    // The same substring tests as for additions, but against the
                                    // trimmed ID, so a list entry must fit within the VID/PID part
                                    // to trigger a status check.
                                    if (Delete.Contains(DataCenter.list_PSUDevice.ElementAt(j)))
                                    {
                                        MainData.main_window.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new UpdateDeviceInfoUIDispatcherDelegate(MainData.main_window.CheckDeviceConnectedStatus));
                                    }
                                }

                                //------------------------------
                                //Coeliquid
                                for (int j = 0; j < DataCenter.list_CoreliquidDevice.Count; j++)
                                {
                                    if (Delete.Contains(DataCenter.list_CoreliquidDevice.ElementAt(j)))
                                    {
                                        MainData.main_window.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new UpdateDeviceInfoUIDispatcherDelegate(MainData.main_window.CheckDeviceConnectedStatus));
                                    }
                                }

                                //------------------------------
                                //Cooling Wizard
                                if (Delete.Contains("VID_0DB0&PID_EAC8"))
                                {
                                    // Losing the Cooling Wizard device only updates the panel and
                                    // tells the host. bCWSupport is left as is, so SupportStatus
                                    // can still report support while the case stays connected.
                                    ChangeNotSupport();
                                }
                            }

                            Log.RecordLogWriter("USB delete: " + Delete);
                        }
                    }
                }
                #endregion
            }
            return new byte[0];
        }

        /// <summary>
        /// MainEntry and CheckConnectedKeyValue invoke this delegate, so the host must register it
        /// before calling MainEntry.
        /// </summary>
        public void Transfer_ToUI(CommandHandler FeedBackHandler)
        {
            DataCenter.Transfer_ToUI = FeedBackHandler;
        }

        /// <summary>
        /// Returns a localised string by resource key. It loads the language dictionary on demand
        /// and falls back to fixed English text. A null or empty key returns "Case". A key missing
        /// from a loaded dictionary returns an empty string. A key whose value is empty or fails to
        /// convert falls through to the defaults below.
        /// </summary>
        public string Transfer_MultiLang(string ResourceName)
        {
            //For Remain FN
            Title_Content_MultiLang();

            if (!String.IsNullOrEmpty(ResourceName))
            {
                if (DataCenter.res_CaseLangDictionary != null)
                {

                    //For Remain FN
                    if (ResourceName == "T_Case_Utility_Title")
                    {
                        // The host asks for the title under its own key, which is mapped to the
                        // dictionary's title key. So with a loaded dictionary that lacks it, the
                        // result is an empty string rather than "Case".
                        ResourceName = "Str_lb_Title";
                    }

                    try
                    {
                        string ReturnMultiLang = "Case";

                        if (DataCenter.res_CaseLangDictionary.Contains(ResourceName))
                        {
                            ReturnMultiLang = (string)DataCenter.res_CaseLangDictionary[ResourceName];
                            if (!String.IsNullOrEmpty(ReturnMultiLang))
                            {
                                return ReturnMultiLang;
                            }
                        }
                        else
                        {
                            return String.Empty;
                        }
                    }
                    catch (Exception ex)
                    {

                    }
                }



                //For Remain FN
                if (ResourceName == "T_Case_Utility_Title")
                {
                    // These defaults are reached when the dictionary is null, the stored value is
                    // empty, or the lookup throws.
                    return "Case";
                }
                else if (ResourceName == "T_Case_Utility_Desc")
                {
                    return "PC Case Management";
                }

                return "Case";
            }
            else
            {
                return "Case";
            }
        }

        /// <summary>
        /// Loads the language dictionary only while the cached one is null. Transfer_Command resets
        /// it to null on a language change.
        /// </summary>
        public void Title_Content_MultiLang()
        {
            if (DataCenter.res_CaseLangDictionary == null)
            {
                try
                {
                    DataCenter.res_CaseLangDictionary = new ResourceDictionary();
                    DataCenter.res_CaseLangDictionary.Source = new Uri(string.Format("pack://application:,,,/{0};Component/Resources/Langs/{1}.xaml", DataCenter.UC_ComponentName, DataCenter.PlatformInfo.DisplayLCID.ToString()), UriKind.RelativeOrAbsolute);
                }
                catch
                {
                    // The dictionary object already exists when the LCID file fails to load, so
                    // the retry loads 1033 into it. If that also fails, an empty dictionary stays
                    // cached and is not retried until the next reset.
                    try
                    {
                        DataCenter.res_CaseLangDictionary.Source = new Uri(string.Format("pack://application:,,,/{0};Component/Resources/Langs/1033.xaml", DataCenter.UC_ComponentName), UriKind.RelativeOrAbsolute);
                    }
                    catch
                    {

                    }
                }
            }
        }
        #endregion

        #region Utility Function
        /// <summary>
        /// WMI-event counterpart of MainEntry's connection check. It runs on the watcher thread
        /// each time IsConnected changes, waits for a connected value, then sends a display command
        /// that carries an explicit show or hide byte. It also re-applies Cooling Wizard support.
        /// </summary>
        private void CheckConnectedKeyValue()
        {
            try
            {
                //Registry : IsConnected
                int keyValue = C_Registry.GetKeyIntValue(@"Component\Case", "IsConnected");
                //Registry : IsConnected
                if (keyValue >= 0)
                {
                    Log.RecordLogWriter(">> IsConnected value: " + keyValue.ToString());

                    // Polls up to 51 times at 50 ms, about 2.5 seconds, and stops on any value
                    // from 1 to 98. This differs from MainEntry, which runs longer and stops only
                    // on exactly 1.
                    int count = 0;
                    do
                    {
                        if ((keyValue < 99) && (keyValue > 0))
                        {
                            break;
                        }
                        Thread.Sleep(50);
                        keyValue = C_Registry.GetKeyIntValue(@"Component\Case", "IsConnected");
                        count++;

                    } while (count <= 50);

                    MainData.bCaseConnected = ((keyValue < 99) && (keyValue > 0)) ? true : false;

                    if (MainData.bCaseConnected)
                    {
                        // These values are read directly from the 32-bit registry view under the
                        // component name, and each is null when its value is absent.
                        object keyValueByModule = RegistryReadValue(Microsoft.Win32.RegistryHive.LocalMachine, @"SOFTWARE\PELRAVEL\PELRAVEL Center\Component\" + DataCenter.ComponentName, "ByModule", RegistryView.Registry32);
                        object keyValueBWizard = RegistryReadValue(Microsoft.Win32.RegistryHive.LocalMachine, @"SOFTWARE\PELRAVEL\PELRAVEL Center\Component\" + DataCenter.ComponentName, "ByCooling Wizard", RegistryView.Registry32);
                        if (keyValueByModule != null)
                        {
                            if (Convert.ToInt32(keyValueByModule) > 0)
                            {
                                Log.RecordLogWriter("Display Case");
                                DisplayFeatures = 1;
                                // CMD_Show_Case is resized to 9 bytes, which keeps its 8-byte
                                // header, and the display code is put at index 8. For example,
                                // when showing, the array becomes header plus 0x01; when hiding,
                                // header plus 0x02. Because the static array is replaced, its
                                // length stays 9 for later senders.
                                byte[] temp = new byte[] { (byte)DisplayFeatures };
                                Array.Resize(ref MainData.CMD_Show_Case, 8 + temp.Length);
                                Array.Copy(temp, 0, MainData.CMD_Show_Case, 8, temp.Length);
                                DataCenter.Transfer_ToUI("MainUI", MainData.CMD_Show_Case);


                            }
                            else
                            {
                                Log.RecordLogWriter("Hide Case");
                                DisplayFeatures = 2;
                                byte[] temp = new byte[] { (byte)DisplayFeatures };
                                Array.Resize(ref MainData.CMD_Show_Case, 8 + temp.Length);
                                Array.Copy(temp, 0, MainData.CMD_Show_Case, 8, temp.Length);
                                DataCenter.Transfer_ToUI("MainUI", MainData.CMD_Show_Case);
                            }
                        }
                        else
                        {
                            Log.RecordLogWriter("Not found the key of ByModule.");
                            DisplayFeatures = 2;
                            byte[] temp = new byte[] { (byte)DisplayFeatures };
                            Array.Resize(ref MainData.CMD_Show_Case, 8 + temp.Length);
                            Array.Copy(temp, 0, MainData.CMD_Show_Case, 8, temp.Length);
                            DataCenter.Transfer_ToUI("MainUI", MainData.CMD_Show_Case);
                        }

                        //Cooling Wizard
                        if (keyValueBWizard != null)
                        {
                            keyValue = Convert.ToInt32(keyValueBWizard);
                            Log.RecordLogWriter("ByCooling Wizard reg value: " + keyValue.ToString());
                            // Same rule as in MainEntry: 1 restores support, any other present
                            // value clears bCWSupport and notifies the host.
                            if (keyValue == 1)
                            {
                                ChangeSupport();
                            }
                            else
                            {
                                bCWSupport = false;
                                ChangeNotSupport();
                            }
                        }
                    }
                    else
                    {
                        //Case is not connected.
                        Log.RecordLogWriter("Hide Case");
                        // A disconnect here sends the hide byte 2 and always tells the Cooling
                        // Wizard the case is unsupported, whatever the ByCooling Wizard value is.
                        MainData.bCaseConnected = false;
                        DisplayFeatures = 2;
                        byte[] temp = new byte[] { (byte)DisplayFeatures };
                        Array.Resize(ref MainData.CMD_Show_Case, 8 + temp.Length);
                        Array.Copy(temp, 0, MainData.CMD_Show_Case, 8, temp.Length);
                        DataCenter.Transfer_ToUI("MainUI", MainData.CMD_Show_Case);

                        //Case not connected => Notify Cooling Wizard hide the Case.
                        ChangeNotSupport();
                    }
                }
                else
                {
                    Log.RecordLogWriter("Not found the key >> \"IsConnected\"");
                }
            }
            catch (System.Exception ex)
            {
                Log.RecordLogWriter("CheckConnectedKeyValue Exception: " + ex.ToString());
            }
        }

        // Registry Watcher event start.
        public void StartWatcher()
        {
            Log.RecordLogWriter("OnStart");
            try
            {
                //Registry : IsConnected
                int keyValue = C_Registry.GetKeyIntValue(@"Component\Case", "IsConnected");
                if (keyValue >= 0)
                {
                    //Create ManagementEventWatcher.
                    WqlEventQuery ConnectedQuery = new WqlEventQuery(@"SELECT * FROM RegistryValueChangeEvent WHERE Hive='HKEY_LOCAL_MACHINE' AND KeyPath='SOFTWARE\\WOW6432Node\\PELRAVEL\\" + PluginClass.CenterType + @"\\Component\\Case' AND ValueName='IsConnected'");
                    ConnectedWatcher = new ManagementEventWatcher(ConnectedQuery);
                    ConnectedWatcher.EventArrived += ConnectedWatcher_EventArrived;

                    ConnectedWatcher.Start();
                }
            }
            catch (System.Exception ex)
            {
                Log.RecordLogWriter("PluginClass StartWatcher() Exception: " + ex.ToString());
            }
        }


        /// <summary>
        /// Each registry change triggers a full re-check on the WMI thread. Quick repeated changes
        /// can therefore run several checks at once.
        /// </summary>
        private void ConnectedWatcher_EventArrived(object sender, EventArrivedEventArgs e)
        {
            Log.RecordLogWriter("ConnectedWatcher_EventArrived");
            CheckConnectedKeyValue();
        }

        /// <summary>
        /// Unsubscribes before disposing, so no further events reach CheckConnectedKeyValue.
        /// Setting the field to null makes later calls do nothing.
        /// </summary>
        public void StopWatcher()
        {
            Log.RecordLogWriter("Stop Watcher");
            try
            {
                if (ConnectedWatcher != null)
                {
                    ConnectedWatcher.EventArrived -= ConnectedWatcher_EventArrived;
                    ConnectedWatcher.Dispose();
                    ConnectedWatcher = null;
                }
            }
            catch (Exception ex)
            {
                Log.RecordLogWriter(ex.ToString());
            }
        }

        /// <summary>
        /// Opens the hive in the given view; with Registry32, a 64-bit process reads the
        /// WOW6432Node branch. Returns null when the subkey or the value does not exist, or when
        /// opening throws.
        /// </summary>
        public static object RegistryReadValue(RegistryHive hKey, string sRegPath, string sValueName, RegistryView hKeyView = RegistryView.Registry32)
        {
            try
            {
                RegistryKey reg = RegistryKey.OpenBaseKey(hKey, hKeyView);
                reg = reg.OpenSubKey(sRegPath);
                if (reg != null)
                {
                    return reg.GetValue(sValueName);
                }
            }
            catch (Exception ex)
            {

            }

            return null;
        }
        #endregion

        #region Cooling Wizard
        /// <summary>
        /// Stores the Cooling Wizard host's callback, which ChangeSupport, ChangeNotSupport and the
        /// import, apply and cancel paths use to send messages back. It returns the same delegate.
        /// </summary>
        object IPlugin_UI_CoolingWizard.Transfer_ToModule(CoolingWizardHandler FeedBackHandler)
        {
            DataCenter.Transfer_ToModule = FeedBackHandler;

            return DataCenter.Transfer_ToModule;
        }

        /// <summary>
        /// Handles named requests from the Cooling Wizard host. ExportProfile returns the JSON text
        /// and SupportStatus returns the panel info object. Every other name, including unknown
        /// ones, returns "OK".
        /// </summary>
        object IPlugin_UI_CoolingWizard.Transfer_ModuleData(string HandlerName, object HandlerData)
        {
            switch (HandlerName)
            {
                case "ChangeProfile":
                    // Convert.ToInt32 throws if HandlerData is not numeric; nothing here catches
                    // it.
                    DataCenter.iCurIndex = Convert.ToInt32(HandlerData);
                    Log.RecordCWLogWriter("[Notify] Change profile as " + DataCenter.iCurIndex.ToString(), false);
                    if (MainData.main_window_CW != null)
                    {
                        if (MainData.main_window_CW._ProfileObj.currentObj != null)
                        {
                            MainData.main_window_CW._UC_FanSetting.bSave = false;
                            MainData.main_window_CW._ProfileObj.currentObj.index = DataCenter.iCurIndex;
                            // The index must be below the profile count. ElementAt walks the
                            // dictionary's enumeration order, so index 2 picks the third entry
                            // enumerated, not a key equal to 2.
                            if ((MainData.main_window_CW._ProfileObj.dic_profileData.Count != 0)
                                && (DataCenter.iCurIndex < MainData.main_window_CW._ProfileObj.dic_profileData.Count))
                            {
                                var temp = MainData.main_window_CW._ProfileObj.dic_profileData.ElementAt(DataCenter.iCurIndex);

                                //Get current obj.                        
                                MainData.main_window_CW._currentObj.index = DataCenter.iCurIndex;
                                // Copies the selected profile's mode and four fan values into the
                                // current object before refreshing the UI. FanSetting and
                                // SetProfile then apply and save that profile.
                                MainData.main_window_CW._currentObj.mode = MainData.main_window_CW._ProfileObj.dic_profileData[temp.Key].mode;
                                MainData.main_window_CW._currentObj.fan0 = MainData.main_window_CW._ProfileObj.dic_profileData[temp.Key].fan0;
                                MainData.main_window_CW._currentObj.fan1 = MainData.main_window_CW._ProfileObj.dic_profileData[temp.Key].fan1;
                                MainData.main_window_CW._currentObj.fan2 = MainData.main_window_CW._ProfileObj.dic_profileData[temp.Key].fan2;
                                MainData.main_window_CW._currentObj.fan3 = MainData.main_window_CW._ProfileObj.dic_profileData[temp.Key].fan3;
                                MainData.main_window_CW.UpdateUISyncProfile();
                                MainData.main_window_CW._UC_FanSetting.FanSetting();

                                MainData.SyncCurrentSettingToProfie();
                                MainData.SetProfile();

                                Log.RecordCWLogWriter("[ChangeProfile] Change profile success.", false);
                            }
                            else
                            {
                                Log.RecordCWLogWriter("[ChangeProfile] The count of profileObj is less then current index. Need to reinit obj.", false);
                            }
                        }
                        else
                        {
                            Log.RecordCWLogWriter("Save profile index fail. Object is null.", true);
                        }
                    }
                    else
                    {
                        Log.RecordCWLogWriter("Save profile index fail. Object is null.", true);
                    }
                    break;
                case "ImportProfile":
                    string strProfileData = Convert.ToString(HandlerData);
                    Log.RecordCWLogWriter("[Notify] Import profile: " + strProfileData, false);
                    if (!string.IsNullOrEmpty(strProfileData))
                    {
                        if (MainData.main_window_CW != null)
                        {
                            if (MainData.main_window_CW._ProfileObj != null)
                            {
                                // Import only applies while the case is connected. When
                                // disconnected, the request is dropped without a log entry.
                                if (MainData.bCaseConnected)
                                {
                                    var temp = MainData.main_window_CW._ProfileObj.dic_profileData.ElementAt(DataCenter.iCurIndex);
                                    try
                                    {
                                        CurrentObj ImportCurrentObj = new CurrentObj();
                                        // The JSON must deserialise to CurrentObj. A malformed
                                        // string is caught and logged, and the current settings
                                        // stay unchanged.
                                        ImportCurrentObj = JsonClass.JavaScriptDeserialize<CurrentObj>(strProfileData);

                                        MainData.main_window_CW._ProfileObj.currentObj.mode = ImportCurrentObj.mode;
                                        MainData.main_window_CW._ProfileObj.currentObj.fan0 = ImportCurrentObj.fan0;
                                        MainData.main_window_CW._ProfileObj.currentObj.fan1 = ImportCurrentObj.fan1;
                                        MainData.main_window_CW._ProfileObj.currentObj.fan2 = ImportCurrentObj.fan2;
                                        MainData.main_window_CW._ProfileObj.currentObj.fan3 = ImportCurrentObj.fan3;

                                        MainData.main_window_CW.UpdateUISyncCurrentObj();
                                        MainData.SetProfile();
                                        Log.RecordCWLogWriter("[Import] Import profile success.", false);

                                        MainData.main_window_CW.CheckSettingToShowMessage();

                                    }
                                    catch (Exception ex)
                                    {
                                        Log.RecordCWLogWriter("[Notify] Import profile fail. " + ex.Message, true);
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        //profile is "" -> be cancel to import.
                        Log.RecordCWLogWriter("[Import] Import profile is null. Keep profile setting.", false);
                        // An empty import string means the user cancelled. The host is told to
                        // clear its "not saved" alert using the payload "<ComponentName>;0".
                        DataCenter.Transfer_ToModule("Cooling Wizard", "AlertNotSaveStatus", DataCenter.ComponentName + ";0");
                        Log.RecordCWLogWriter("[Debug] Cancel the alert of not save status message.", false);
                    }
                    break;
                case "ExportProfile":
                    if (MainData.main_window_CW != null)
                    {
                        if (MainData.main_window_CW._ProfileObj != null)
                        {
                            // Serialises the profile at the current index by enumeration order.
                            // When either window or profile object is null, the previous
                            // ProfileData value is returned unchanged.
                            var temp = MainData.main_window_CW._ProfileObj.dic_profileData.ElementAt(DataCenter.iCurIndex);
                            string strExportProfileData = JsonClass.JavaScriptSerialize<ProfileData>(MainData.main_window_CW._ProfileObj.dic_profileData[temp.Key]);
                            DataCenter.ProfileData = strExportProfileData;
                            Log.RecordCWLogWriter("[Export] Export profile: " + strExportProfileData, false);
                        }
                        else
                        {
                            Log.RecordCWLogWriter("Export profile fail. Main window or Profile obj is null", true);
                        }

                    }
                    else
                    {
                        Log.RecordCWLogWriter("Export profile fail. Main window or Profile obj is null", true);
                    }
                    return DataCenter.ProfileData;
                case "DefaultProfile":
                    Log.RecordCWLogWriter("[Notify] Set profile as default.", false);
                    if (MainData.main_window_CW != null)
                    {
                        if (MainData.main_window_CW._UC_FanSetting != null)
                        {
                            // After resetting to defaults, the four per-fan reset buttons are
                            // hidden.
                            MainData.main_window_CW.SetProfileAsDefault();
                            MainData.main_window_CW._UC_FanSetting.bt_Reset0.Visibility = Visibility.Hidden;
                            MainData.main_window_CW._UC_FanSetting.bt_Reset1.Visibility = Visibility.Hidden;
                            MainData.main_window_CW._UC_FanSetting.bt_Reset2.Visibility = Visibility.Hidden;
                            MainData.main_window_CW._UC_FanSetting.bt_Reset3.Visibility = Visibility.Hidden;
                        }
                        else
                        {
                            Log.RecordCWLogWriter("Set as default fail. Main window CW is null.", true);
                        }
                    }
                    else
                    {
                        Log.RecordCWLogWriter("Set as default fail. Main window CW is null.", true);
                    }
                    break;
                case "ApplyProfile":
                    Log.RecordCWLogWriter("[Notify] Apply profile setting.", false);
                    if (MainData.main_window_CW != null)
                    {
                        if (MainData.main_window_CW._UC_FanSetting != null)
                        {
                            Log.RecordCWLogWriter("sMode: " + MainData.sFanMode, false);
                            Log.RecordCWLogWriter("iMode: " + MainData.ModelIndex.ToString(), false);
                            // BeginInvoke only queues this work, so the host receives the
                            // AlertNotSaveStatus clear below before FanSetting and SetProfile have
                            // actually run.
                            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                MainData.main_window_CW._UC_FanSetting.FanSetting();
                                MainData.SyncCurrentSettingToProfie();
                                MainData.SetProfile();
                                MainData.main_window_CW._UC_FanSetting.bSave = false;
                            }));
                            DataCenter.Transfer_ToModule("Cooling Wizard", "AlertNotSaveStatus", DataCenter.ComponentName + ";0");
                            Log.RecordCWLogWriter("[Debug] Cancel the alert of not save status message.", false);
                        }
                        else
                        {
                            Log.RecordCWLogWriter("Apply Profile fail. Main window CW is null.", true);
                        }
                    }
                    else
                    {
                        Log.RecordCWLogWriter("Apply Profile fail. Main window CW is null.", true);
                    }
                    break;
                case "SupportStatus":
                    if (MainData.main_window_CW != null)
                    {
                        // Support is reported only when the case is connected and the registry
                        // flag allowed it.
                        MainData.main_window_CW._PanelInfo.IsSupport = MainData.bCaseConnected && bCWSupport;
                    }
                    else
                    {
                        //Not support => Not connected.
                        MainData.main_window_CW = new UC_CoolingWizard();
                        MainData.main_window_CW._PanelInfo.IsSupport = false;
                    }
                    return MainData.main_window_CW._PanelInfo;
                case "ActiveModule":
                    break;
            }
            return "OK";
        }

        /// <summary>
        /// Each call builds a new wizard page and replaces MainData.main_window_CW. The &amp;=
        /// keeps the constructor's IsSupport value unless bCWSupport is false. The panel info
        /// travels to the host through Tag.
        /// </summary>
        UserControl IPlugin_UI_CoolingWizard.RetCoolingPage()
        {
            MainData.main_window_CW = new UC_CoolingWizard();
            MainData.main_window_CW._PanelInfo.IsSupport &= bCWSupport;
            MainData.main_window_CW.Tag = MainData.main_window_CW._PanelInfo;
            return MainData.main_window_CW;
        }

        void IPlugin_UI_CoolingWizard.IntegratedContent(string ComponentName, int iIndex, UserControl CanvasContent)
        {
        }

        /// <summary>
        /// Matches the parameterless void CheckDeviceConnectedStatus, so it can be queued with
        /// Dispatcher.BeginInvoke.
        /// </summary>
        private delegate void UpdateDeviceInfoUIDispatcherDelegate();

        /// <summary>
        /// Marks the wizard panel unsupported and, when a host callback exists, closes the case's
        /// pop-up setting and sends the new status. It does not touch bCWSupport; callers clear
        /// that when the registry says so.
        /// </summary>
        private void ChangeNotSupport()
        {
            if (MainData.main_window_CW == null)
            {
                MainData.main_window_CW = new UC_CoolingWizard();
            }
            // Invoke is synchronous: the calling thread, such as the WMI watcher thread, waits
            // until the UI thread finishes these updates.
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                Log.RecordLogWriter("Notify Cooling Wizard hide Case module.", false);

                MainData.main_window_CW._PanelInfo.IsSupport = false;
                MainData.main_window_CW.Tag = MainData.main_window_CW._PanelInfo;
                if (DataCenter.Transfer_ToModule != null)
                {
                    MainData.main_window_CW.cv_Case_CW_PopSetting.Visibility = Visibility.Hidden;
                    // CloseFull is sent before SupportStatus, so the host closes the open setting
                    // window before it hides the case panel.
                    DataCenter.Transfer_ToModule("Cooling Wizard", "CloseFull", DataCenter.ComponentName);//Kill PopSetting windows.
                    DataCenter.Transfer_ToModule("Cooling Wizard", "SupportStatus", MainData.main_window_CW._PanelInfo);
                    Log.RecordCWLogWriter("Transfer message success. >> Not support Case.", false);
                }
                else
                {
                    Log.RecordCWLogWriter("Transfer message fail. Transfer_ToModule is null.", true);
                }

            }));
        }

        /// <summary>
        /// Re-enables support in both the flag and the panel, then sends SupportStatus. Unlike
        /// ChangeNotSupport, nothing is closed first.
        /// </summary>
        private void ChangeSupport()
        {
            if (MainData.main_window_CW == null)
            {
                MainData.main_window_CW = new UC_CoolingWizard();
            }
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                Log.RecordLogWriter("Notify Cooling Wizard show Case module.", false);

                bCWSupport = true;
                MainData.main_window_CW._PanelInfo.IsSupport = true;
                MainData.main_window_CW.Tag = MainData.main_window_CW._PanelInfo;
                if (DataCenter.Transfer_ToModule != null)
                {
                    DataCenter.Transfer_ToModule("Cooling Wizard", "SupportStatus", MainData.main_window_CW._PanelInfo);
                    Log.RecordCWLogWriter("Transfer message success. >> Support Case.", false);
                }
                else
                {
                    Log.RecordCWLogWriter("Transfer message fail. Transfer_ToModule is null.", true);
                }

            }));
        }
        #endregion
    }
}
