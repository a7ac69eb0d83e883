/*
 * Exposes the Coreliquid component to a host through the IPlugin_UI and IPlugin_UI_CoolingWizard
 * interfaces, keeping its state in the static DataCenter and MainData classes. The host must set
 * platform data through Transfer_StructData before MainEntry, since MainEntry and DisplayName read
 * DataCenter.PlatformInfo. MainEntry then builds the main view and, when Cooling Wizard is
 * installed, its cooling page, and MapToContent places the view in a host grid. Byte commands then
 * arrive through Transfer_Command and named profile actions through Transfer_ModuleData, which
 * update controls through dispatchers or run profile work on thread-pool tasks. Release and
 * FeatureSetsRelease reset device flags and drop view references.
 */
using System;
using System.Windows.Controls;
using System.Windows;
using CS_CommonAPI;
using System.Threading;
using System.Collections.Generic;

namespace UC_Coreliquid
{
    /// <summary>
    /// Apart from bShowPSU and DisplayFeatures, every value this class reads or writes is static,
    /// so separate instances would share one state.
    /// </summary>
    public class PluginClass : CS_CommonAPI.IPlugin_UI, CS_CommonAPI.IPlugin_UI_CoolingWizard
    {
        #region -- 定義 Interface --       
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
        /// Rebuilds the name on every call from the platform's display LCID, with the English name
        /// for any LCID not listed. A new array is assigned each time, so names that the
        /// language-change command translated in place are replaced on the next call. The array
        /// returned is the one held in DataCenter.DisplayName, so a caller that changes its entries
        /// changes the shared copy.
        /// </summary>
        public string[] DisplayName()
        {
            switch (DataCenter.PlatformInfo.DisplayLCID)
            {
                case (int)EX_Main.CommonEnum.MSILCID.TC:
                    DataCenter.DisplayName = new string[] { "一體式水冷" };
                    break;
                case (int)EX_Main.CommonEnum.MSILCID.GR:
                    DataCenter.DisplayName = new string[] { "Wasserkühlung" };
                    break;
                case (int)EX_Main.CommonEnum.MSILCID.KR:
                    DataCenter.DisplayName = new string[] { "코어 액체" };
                    break;
                case (int)EX_Main.CommonEnum.MSILCID.SC:
                    DataCenter.DisplayName = new string[] { "一体式水冷" };
                    break;
                default:
                    DataCenter.DisplayName = new string[] { "Coreliquid" };
                    break;
            }
            return DataCenter.DisplayName;
        }

        /// <summary>
        /// Resolves the name through the EX_Main instance that MainEntry creates, so it relies on
        /// MainEntry having run.
        /// </summary>
        public string Transfer_MultiLang(string ResourceName)
        {
            return DataCenter._Main.ToMultiStr(ResourceName);
        }

        /// <summary>
        /// Returns 0 without building anything on the UX platform, and 1 once the main view,
        /// resources and, where the condition holds, the cooling page exist. EX_Main is created
        /// before the resource calls and ProcessLoading, and the registry flags are read before the
        /// cooling page is decided.
        /// </summary>
        public int MainEntry()
        {
            DataCenter.Print("==============================================================================");
            DataCenter.Print("Coreliquid Initialized");
            // PlatformInfo must already be set by Transfer_StructData: the null test covers only
            // this platform check, and the LCID is read from it right after.
            if (DataCenter.PlatformInfo != null && DataCenter.PlatformInfo.PlatformType == Enum_Platform.UX)
            {
                DataCenter.Print("Not support this platform.");
                return 0;
            }
            DataCenter.CenterDisplay_LCID = DataCenter.PlatformInfo.DisplayLCID;
            DataCenter._Main = new EX_Main();
            DataCenter._MainUI = new UC_Coreliquid_Main();
            DataCenter._MainEntry = new MainEntry();
            DataCenter._MainEntry.InitResources();
            DataCenter._MainEntry.Resources_MultiLang();
            DataCenter._MainEntry.Resources_Theme();
            MainData.PELRAVELTempUnit = DataCenter.PlatformInfo.Degree_Temperature;
            // ByModule counts as true only when the registry value is exactly 1; any other value
            // gives false.
            MainData.bByModule = (C_Registry.GetKeyIntValue("Component\\Coreliquid", "ByModule") == 1);
            // Cooling Wizard is taken as installed whenever its key has a non-empty Version value;
            // the contents of that value are not checked.
            MainData.bCoolingWizard = (!string.IsNullOrEmpty(C_Registry.GetKeyValue("Component\\Cooling Wizard", "Version")));

            // The Version constructor throws on a null or malformed string, and MainEntry has no
            // catch, so a missing Coreliquid Version value ends initialisation here and the
            // exception reaches the host.
            string str = C_Registry.GetKeyValue("Component\\Coreliquid", "Version");
            Version vOld = new Version(str);

            if (vOld.Major == 3)
            {
                DataCenter.bVersionOld = true;
            }
            else
            {
                DataCenter.bVersionOld = false;
            }

            DataCenter._MainUI.ProcessLoading("MainEntry");
            // The cooling page is built only when Cooling Wizard is installed and iDevice is not 5
            // at this point; otherwise _CoolingWizard_Corequid keeps its previous value, which
            // RetCoolingPage returns.
            if (MainData.bCoolingWizard && MainData.iDevice != 5)
            {
                DataCenter._CoolingWizard_Corequid = new UC_CoolingWizard_Corequid();
                // With WPF merged dictionaries a key found in a later dictionary wins, so the
                // Coreliquid, main-window and Cooling Wizard dictionaries added below override
                // matching keys in the shared language and template dictionaries.
                DataCenter._CoolingWizard_Corequid.Resources.MergedDictionaries.Add(DataCenter.ResDict_MultiLang);
                DataCenter._CoolingWizard_Corequid.Resources.MergedDictionaries.Add(DataCenter.ResDict_Template);

                DataCenter.ResDict_Coreliquid = new ResourceDictionary();
                // Each dictionary is stored in DataCenter as well as merged into the page; all
                // three pack URIs begin with the UC_Coreliquid component prefix that
                // FeatureSetsRelease searches for.
                DataCenter.ResDict_Coreliquid.Source = new Uri("pack://application:,,,/UC_Coreliquid;Component/Resources/Resources_UC_Coreliquid.xaml", UriKind.RelativeOrAbsolute); ;
                DataCenter._CoolingWizard_Corequid.Resources.MergedDictionaries.Add(DataCenter.ResDict_Coreliquid);

                DataCenter.ResDict_CW_MainWindow = new ResourceDictionary();
                DataCenter.ResDict_CW_MainWindow.Source = new Uri("pack://application:,,,/UC_Coreliquid;Component/Resources/Resource_Window_Main_S.xaml", UriKind.RelativeOrAbsolute); ;
                DataCenter._CoolingWizard_Corequid.Resources.MergedDictionaries.Add(DataCenter.ResDict_CW_MainWindow);

                DataCenter.ResDict_CW_Common = new ResourceDictionary();
                DataCenter.ResDict_CW_Common.Source = new Uri("pack://application:,,,/UC_Coreliquid;Component/Resources/Resources_CoolingWizard.xaml", UriKind.RelativeOrAbsolute); ;
                DataCenter._CoolingWizard_Corequid.Resources.MergedDictionaries.Add(DataCenter.ResDict_CW_Common);
            }

            return 1;
        }

        /// <summary>
        /// A WPF element can have only one parent, and adding it to a second one throws, so the
        /// shared main view is first detached from the Panel holding it. A parent that is not a
        /// Panel is left alone, and a null view skips the removal.
        /// </summary>
        public void MapToContent(string DisplayName, Grid Grid_Content)
        {
            Panel aOldParent = DataCenter._MainUI?.Parent as Panel;
            if (aOldParent != null)
                aOldParent.Children.Remove(DataCenter._MainUI);

            Grid_Content.Children.Add(DataCenter._MainUI);
        }

        /// <summary>
        /// Sets the same device flags as FeatureSetsRelease and drops the view and window
        /// references; unhooking delete buttons, aborting the cooling timer thread and removing
        /// dictionaries are done only by FeatureSetsRelease.
        /// </summary>
        public void Release()
        {
            DataCenter.Print("Coreliquid Release");
            DataCenter.Print("==============================================================================");
            MainData.bUploading = true;
            MainData.iDevice = 0;

            DataCenter.main_window = null;
            DataCenter.main_window_s = null;
            DataCenter.main_window_p = null;
            DataCenter._CoolingWizard_Corequid = null;
            DataCenter._MainUI = null;
        }

        /// <summary>
        /// Runs when the host sends CMD_ReleaseAllModule through Transfer_Command. It removes this
        /// component's dictionaries from the application resources, resets the device flags, queues
        /// the unhooking of delete buttons and the timer abort on the UI thread, and finally clears
        /// every view reference on the calling thread.
        /// </summary>
        public void FeatureSetsRelease()
        {
            DataCenter.Print("Coreliquid Feature Sets Release");
            DataCenter.Print("==============================================================================");

            List<ResourceDictionary> list = new List<ResourceDictionary>();
            // Matches are gathered first and removed in a second loop, because removing from
            // MergedDictionaries while a foreach enumerates it throws an
            // InvalidOperationException. Only dictionaries whose source starts with this
            // assembly's pack URI prefix are taken, so those of other components stay.
            foreach (ResourceDictionary result in Application.Current.Resources.MergedDictionaries)
            {
                if (result.Source != null && result.Source.ToString().Contains("pack://application:,,,/UC_Coreliquid;Component/"))
                {
                    list.Add(result);
                }
            }

            for (int i = 0; i < list.Count; i++)
            {
                Application.Current.Resources.MergedDictionaries.Remove(list[i]);
            }

            MainData.bUploading = true;
            MainData.iDevice = 0;
            if (DataCenter._MainUI != null)
            {
                // Unhooking is queued on the UI thread, and the window references are cleared just
                // below, so the queued delegate works on copies taken first.
                var cwPage = DataCenter._CoolingWizard_Corequid;
                var mainWindow = DataCenter.main_window;
                var mainWindowS = DataCenter.main_window_s;
                DataCenter._MainUI.Dispatcher.BeginInvoke
                (new Action(() =>
                    {
                        // The timer thread is aborted only if it has not already stopped, and the
                        // field is cleared so a later show command can start a new one.
                        if (MainData.bCoolingWizard && cwPage != null && cwPage.Thread_Timer != null && cwPage.Thread_Timer.ThreadState != System.Threading.ThreadState.Stopped)
                        {
                            cwPage.Thread_Timer.Abort();
                            cwPage.Thread_Timer = null;
                        }

                        // Unhooking runs only when ByModule is set or Cooling Wizard is absent,
                        // the same condition that gates the LCD temperature work in
                        // Transfer_StructData and the reply to the show command.
                        if (MainData.bByModule == true || MainData.bCoolingWizard == false)
                        {
                            if (mainWindow != null)
                            {
                                mainWindow.Profile_Delete.UnHook();
                            }

                            if (mainWindowS != null)
                            {
                                // Each of the four panels holds image or video items whose delete
                                // buttons are unhooked one by one; the V panels are cast to
                                // UserControl_ImageVideoV and the H panels to
                                // UserControl_ImageVideoH.
                                for (int i = 0; i < mainWindowS.WrapPanelImgV.Children.Count; i++)
                                {
                                    (mainWindowS.WrapPanelImgV.Children[i] as UserControl_ImageVideoV).btnDelete.UnHook();
                                }

                                for (int i = 0; i < mainWindowS.WrapPanelImgH.Children.Count; i++)
                                {
                                    (mainWindowS.WrapPanelImgH.Children[i] as UserControl_ImageVideoH).btnDelete.UnHook();
                                }

                                for (int i = 0; i < mainWindowS.WrapPanelBannerV.Children.Count; i++)
                                {
                                    (mainWindowS.WrapPanelBannerV.Children[i] as UserControl_ImageVideoV).btnDelete.UnHook();
                                }

                                for (int i = 0; i < mainWindowS.WrapPanelBannerH.Children.Count; i++)
                                {
                                    (mainWindowS.WrapPanelBannerH.Children[i] as UserControl_ImageVideoH).btnDelete.UnHook();
                                }
                            }
                        }
                    })
                );
            }

            DataCenter.main_window = null;
            DataCenter.main_window_s = null;
            DataCenter.main_window_p = null;
            DataCenter._CoolingWizard_Corequid = null;
            DataCenter._MainUI = null;
        }

        /// <summary>
        /// Called by the host when platform data changes. It stores the new data, refreshes the
        /// theme when the UI platform differs from CurPlatform, and passes a new temperature unit
        /// to the P window and, through a background task, to the LCD.
        /// </summary>
        public void Transfer_StructData(Struct_PlatformInfo PlatformInfo)
        {
            DataCenter.PlatformInfo = PlatformInfo;

            // A null _MainEntry, as before MainEntry has run, skips the theme refresh; UI_Platform
            // goes through ulong to long before it is compared with CurPlatform.
            if (DataCenter._MainEntry != null && (long)(ulong)DataCenter.PlatformInfo.UI_Platform != DataCenter.CurPlatform)
            {
                if (DataCenter._MainUI != null)
                {
                    // BeginInvoke queues Resources_Theme on the view's UI thread, so this method
                    // returns without waiting for it.
                    DataCenter._MainUI.Dispatcher.BeginInvoke
                    (new Action(() =>
                        DataCenter._MainEntry.Resources_Theme())
                    );
                }

                if (MainData.bCoolingWizard == true)
                {
                    // Only one Cooling Wizard window is refreshed: cw_main_window takes
                    // precedence, and cw_main_window_s is used only when the first is null. Each
                    // refresh reloads the theme and recolours three views per set, so every view
                    // array must hold at least three entries; the first window updates its Smart
                    // views and the S window its Silent views.
                    if (DataCenter.cw_main_window != null)
                    {
                        DataCenter.cw_main_window.Dispatcher.BeginInvoke
                        (new Action(() =>
                            {
                                DataCenter._MainEntry.Resources_Theme();
                                for (int i = 0; i < 3; i++)
                                {
                                    DataCenter.cw_main_window._View_SamrtFAN[i].UpdateBallColor();

                                    DataCenter.cw_main_window._View_SamrtFAN_Customize[i].UpdateBallColor();

                                    DataCenter.cw_main_window._View_SamrtFAN_Smart[i].UpdateBallColor();
                                }
                            })
                        );
                    }
                    else if (DataCenter.cw_main_window_s != null)
                    {
                        DataCenter.cw_main_window_s.Dispatcher.BeginInvoke
                        (new Action(() =>
                            {
                                DataCenter._MainEntry.Resources_Theme();
                                for (int i = 0; i < 3; i++)
                                {
                                    DataCenter.cw_main_window_s._View_SamrtFAN[i].UpdateBallColor();

                                    DataCenter.cw_main_window_s._View_SamrtFAN_Customize[i].UpdateBallColor();

                                    DataCenter.cw_main_window_s._View_SamrtFAN_Silent[i].UpdateBallColor();
                                }
                            })
                        );
                    }
                }
            }

            #region -- 監聽外部訊號切換溫度單位 --
            // The unit is copied into MainData on every call, whether or not it changed.
            MainData.PELRAVELTempUnit = DataCenter.PlatformInfo.Degree_Temperature;
            // The P window is told to switch units only when the unit stored under P_System in the
            // registry differs from the value just copied.
            if (DataCenter.main_window_p != null && C_Registry.GetKeyIntValue("Component\\Coreliquid\\P_System", "TemperatureUnits") != MainData.PELRAVELTempUnit)
            {
                DataCenter.main_window_p.SetTemperatureUnits();
            }

            // The try covers only the checks and starting the task; an exception thrown inside the
            // task body, such as Convert.ToInt32 on a non-numeric registry value, is not caught
            // here.
            try
            {
                // LCD unit handling applies only when iDevice is 2 or 4, and a Degree_Temperature
                // of -1 or lower skips it.
                if (MainData.iDevice == 2 || MainData.iDevice == 4)
                {
                    if (DataCenter.PlatformInfo.Degree_Temperature > -1)
                    {
                        System.Threading.Tasks.Task.Factory.StartNew(() =>
                        {
                            if (MainData.bByModule == true || MainData.bCoolingWizard == false)
                            {
                                // When the S window exists with a design index other than 4, the
                                // registry copy of that index must also be a number other than 4;
                                // otherwise the stored LCD page is checked instead and must not
                                // contain HW_Monitor. Either way the firmware must qualify: above
                                // 10 with the S series flag, above 0 with the D series flag.
                                if (DataCenter.main_window_s != null && DataCenter.main_window_s.CurrentHWDesignIndex != 4)
                                {

                                    string val = C_Registry.GetKeyValue(@"Component\Coreliquid\LCD", @"CurrentHWDesignIndex");
                                    if (val != null && !string.IsNullOrWhiteSpace(val) && Convert.ToInt32(val) != 4)
                                    {
                                        if ((DataCenter.bSseries && MainData.FWVer > 10) || (DataCenter.bDseries && MainData.FWVer > 0))
                                            MainData.SetTempUnit(MainData.PELRAVELTempUnit);
                                    }
                                }
                                else
                                {

                                    string val2 = C_Registry.GetKeyValue(@"Component\Coreliquid\LCD", @"CurrentLCDPage");
                                    if (!string.IsNullOrEmpty(val2) && !val2.Contains("HW_Monitor"))
                                    {
                                        if ((DataCenter.bSseries && MainData.FWVer > 10) || (DataCenter.bDseries && MainData.FWVer > 0))
                                            MainData.SetTempUnit(MainData.PELRAVELTempUnit);
                                    }
                                }
                                // The unit is written to the LCD registry key whenever the module
                                // condition holds, even when none of the checks above sent it to
                                // the device.
                                MainData.SetRegKey_LCD("TemperatureUnit", MainData.PELRAVELTempUnit);
                                return;
                            }
                            else
                                return;
                        });
                    }
                }
            }
            catch (Exception ex)
            {
                DataCenter.Print("Transfer_StructData : " + ex.Message);
            }
            #endregion
        }

        /// <summary>
        /// Handles every command the host sends and always returns an empty array, printing any
        /// exception instead of passing it on. The first group is an else-if chain, so at most one
        /// of its branches runs, while the show, PSU and temperature checks below it are tested
        /// separately on every command.
        /// </summary>
        public byte[] Transfer_Command(byte[] SourceData)
        {
            try
            {
                // A command begins with an eight-byte code and any payload follows it, as the
                // language case reads it.
                if (SourceData != null)
                {
                    if (C_API.CompareBytes(SourceData, DataCenter.CMD_ReleaseAllModule) == 0)
                    {
                        DataCenter.Print("Feature Sets Release");
                        FeatureSetsRelease();
                    }
                    else if (C_API.CompareBytes(SourceData, MainData.CMD_DCv2_Show, 0, 8) == 0)   //PELRAVEL_DCv2_PageSwitch剛進新ui
                    {
                        // A timer thread is started only if none exists, so repeated show commands
                        // never start a second one. cw_main_window takes precedence over
                        // cw_main_window_s and picks the matching update method; IsBackground lets
                        // the process exit while the thread still runs.
                        if (MainData.bCoolingWizard && DataCenter._CoolingWizard_Corequid != null && DataCenter._CoolingWizard_Corequid.Thread_Timer == null)
                        {
                            if (DataCenter.cw_main_window != null)
                            {
                                DataCenter._CoolingWizard_Corequid.Thread_Timer = new Thread(new ThreadStart(DataCenter._CoolingWizard_Corequid.CW_ThreadUpdateUI));
                                DataCenter._CoolingWizard_Corequid.Thread_Timer.IsBackground = true;
                                DataCenter._CoolingWizard_Corequid.Thread_Timer.Start();
                            }
                            else if (DataCenter.cw_main_window_s != null)
                            {
                                DataCenter._CoolingWizard_Corequid.Thread_Timer = new Thread(new ThreadStart(DataCenter._CoolingWizard_Corequid.CW_ThreadUpdateUI_S));
                                DataCenter._CoolingWizard_Corequid.Thread_Timer.IsBackground = true;
                                DataCenter._CoolingWizard_Corequid.Thread_Timer.Start();
                            }
                        }
                    }
                    else if (C_API.CompareBytes(SourceData, MainData.CMD_DCv2_Hide, 0, 8) == 0) //PELRAVEL_DCv2_PageSwitch 離開新ui
                    {
                        if (MainData.bCoolingWizard && DataCenter._CoolingWizard_Corequid != null && DataCenter._CoolingWizard_Corequid.Thread_Timer != null && DataCenter._CoolingWizard_Corequid.Thread_Timer.ThreadState != System.Threading.ThreadState.Stopped)
                        {
                            // Aborting and clearing the field lets the next show command start a
                            // fresh thread.
                            DataCenter._CoolingWizard_Corequid.Thread_Timer.Abort();
                            DataCenter._CoolingWizard_Corequid.Thread_Timer = null;
                        }
                    }
                    else if (C_API.CompareBytes(SourceData, DataCenter.CMD_Change_UIStyle_Language, 0, 8) == 0)
                    {
                        // The payload after the eight-byte code holds the LCID: a 12-byte command
                        // gives a 4-byte array, read as a UInt32 in the machine's byte order. A
                        // payload shorter than four bytes makes ToUInt32 throw, which the outer
                        // catch prints.
                        byte[] array = new byte[SourceData.Length - 8];
                        Array.Copy(SourceData, 8, array, 0, array.Length);
                        DataCenter.CenterDisplay_LCID = BitConverter.ToUInt32(array, 0);

                        DataCenter._MainEntry.Resources_MultiLang();

                        // Each entry of the array DisplayName returned earlier is passed through
                        // ToMultiStr in place, after the language resources have been reloaded.
                        for (int i = 0; i < DataCenter.DisplayName.Length; i++)
                        {
                            DataCenter.DisplayName[i] = DataCenter._Main.ToMultiStr(DataCenter.DisplayName[i]);
                        }
                    }
                    else if (C_API.CompareBytes(SourceData, MainData.CMD_USB_DeviceChange, 0, 8) == 0)
                    {
                        // The HID list is scanned for either of two hardware IDs; on the first
                        // match GetPSUInfo runs once, synchronously on the UI thread through
                        // Invoke, and with no match nothing is refreshed.
                        foreach (Struct_DriverInfo info in DataCenter.PlatformInfo.HIDInfo)
                        {
                            if (info.HardwareID.Contains("HID\\VID_0DB0&PID_E749") ||
                                info.HardwareID.Contains("HID\\VID_0DB0&PID_56D4"))
                            {
                                DataCenter._MainUI.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new UpdateDeviceInfoUIDispatcherDelegate(DataCenter._MainUI.GetPSUInfo));
                                break;
                            }
                        }

                    }
                    else if (C_API.CompareBytes(SourceData, MainData.CMD_WndProc_S3S4, 0, 8) == 0)
                    {
                        DataCenter.Print("*** S3/S4 ***");
                        if (DataCenter._MainUI != null)
                        {
                            // Both steps are queued in one delegate, so the video call runs only
                            // after ProcessLoading has finished on the UI thread.
                            DataCenter._MainUI.Dispatcher.BeginInvoke
                            (new Action(() =>
                            {
                                DataCenter._MainUI.ProcessLoading("CMD_WndProc_S3S4");
                                // A video on the S screen is sent again after the sleep.
                                DataCenter._MainUI.PlayVideoAfterS3S4();
                            })
                            );
                        }
                    }
                    else if (C_API.CompareBytes(SourceData, DataCenter.CMD_DeviceUpdated, 0, 8) == 0)
                    {
                        DataCenter.Print("*** CMD_DeviceUpdated ***");
                        // The loading mask stays up until the queued ProcessLoading finishes on
                        // the UI thread and dismisses it. When there is no main UI, the mask is
                        // not shown.
                        if (DataCenter._MainUI != null)
                        {
                            // The ?. operator skips the mask calls when no Cooling Wizard handler
                            // has been stored.
                            DataCenter.Transfer_ToModule?.Invoke("Cooling Wizard", "Mask_Loading_Show", DataCenter.ComponentName);
                            DataCenter._MainUI.Dispatcher.BeginInvoke
                            (new Action(() =>
                            {
                                DataCenter._MainUI.ProcessLoading("CMD_DeviceUpdated");
                                DataCenter.Transfer_ToModule?.Invoke("Cooling Wizard", "Mask_Loading_Dismiss", DataCenter.ComponentName);
                            })
                            );
                        };
                    }


                    if (C_API.CompareBytes(SourceData, MainData.CMD_Show_Coreliquid, 0, 8) == 0)
                    {
                        if (MainData.bByModule == true || MainData.bCoolingWizard == false)
                        {
                            // The shared command array is grown to nine bytes and byte 8 set to 1
                            // when iDevice is above 0, or 2 otherwise, before it is sent back to
                            // the main UI. Because MainData.CMD_Show_Coreliquid itself is resized,
                            // later calls keep nine bytes and overwrite the same byte.
                            byte[] ActiveModule = new byte[] { (byte)(MainData.iDevice > 0 ? 1 : 2) };
                            Array.Resize(ref MainData.CMD_Show_Coreliquid, 8 + ActiveModule.Length);
                            Array.Copy(ActiveModule, 0, MainData.CMD_Show_Coreliquid, 8, ActiveModule.Length);
                            DataCenter.Transfer_ToUI("MainUI", MainData.CMD_Show_Coreliquid);
                        }

                        // ChangeSupportUI(false) is called when the page reports support but
                        // iDevice is 0, and ChangeSupportUI(true) when it does not but iDevice is
                        // above 0; in the two matching cases the page is left alone.
                        if (MainData.bCoolingWizard && DataCenter._CoolingWizard_Corequid != null)
                        {
                            if (DataCenter._CoolingWizard_Corequid._PanelInfo.IsSupport)
                            {
                                if (MainData.iDevice == 0)
                                    DataCenter._CoolingWizard_Corequid.ChangeSupportUI(false);
                            }
                            else
                            {
                                if (MainData.iDevice > 0)
                                    DataCenter._CoolingWizard_Corequid.ChangeSupportUI(true);
                            }
                        }
                    }

                    // The PSU show and hide codes are matched on five bytes, not eight. bShowPSU
                    // is set first, then UpdateUI runs synchronously on the S window's dispatcher
                    // and reads that flag.
                    if ((C_API.CompareBytes(SourceData, DataCenter.CMD_Notify_Other_ShowPSU, 0, 5) == 0))
                    {
                        bShowPSU = true;
                        if (DataCenter.main_window_s != null)
                        {
                            DataCenter.main_window_s.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new UpdateDeviceInfoUIDispatcherDelegate(UpdateUI));
                        }
                    }

                    if ((C_API.CompareBytes(SourceData, DataCenter.CMD_Notify_Other_HidePSU, 0, 5) == 0))
                    {
                        bShowPSU = false;
                        if (DataCenter.main_window_s != null)
                        {
                            DataCenter.main_window_s.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new UpdateDeviceInfoUIDispatcherDelegate(UpdateUI));
                        }
                    }

                    #region -- 監聽外部訊號切換溫度單位 迴圈--
                    // This block runs after every command whenever the S window exists, iDevice is
                    // 2 or 4 and a unit is given. The task sends the unit to the device only when
                    // the design index is not 4 in both the window and the registry and the series
                    // and firmware qualify: S through D needs firmware above 10, Core through Flex
                    // at least 1. The unit is written to the LCD registry key in every case.
                    if (DataCenter.main_window_s != null)
                    {
                        if (MainData.iDevice == 2 || MainData.iDevice == 4)
                        {
                            if (DataCenter.PlatformInfo.Degree_Temperature > -1)
                            {
                                System.Threading.Tasks.Task.Factory.StartNew(() =>
                                {
                                    MainData.PELRAVELTempUnit = DataCenter.PlatformInfo.Degree_Temperature;
                                    if (DataCenter.main_window_s.CurrentHWDesignIndex != 4)
                                    {
                                        string val = C_Registry.GetKeyValue(@"Component\Coreliquid\LCD", @"CurrentHWDesignIndex");
                                        if (val != null && !string.IsNullOrWhiteSpace(val) && Convert.ToInt32(val) != 4)
                                        {
                                            if (((DataCenter._MainUI.ModelSeries >= (int)PELRAVELSeries.S && DataCenter._MainUI.ModelSeries <= (int)PELRAVELSeries.D) && MainData.FWVer > 10)
                                                || ((DataCenter._MainUI.ModelSeries >= (int)PELRAVELSeries.Core && DataCenter._MainUI.ModelSeries <= (int)PELRAVELSeries.Flex) && MainData.FWVer >= 1))
                                                MainData.SetTempUnit(MainData.PELRAVELTempUnit);
                                        }
                                    }
                                    MainData.SetRegKey_LCD("TemperatureUnit", MainData.PELRAVELTempUnit);

                                    return;
                                });
                            }
                        }
                    }
                    #endregion
                }
            }
            catch (Exception ex)
            {
                DataCenter.Print(ex.Message);
            }
            return new byte[0];
        }

        /// <summary>
        /// Stores the host's callback; the reply to the show command goes through it, so it must be
        /// set before that command arrives.
        /// </summary>
        public void Transfer_ToUI(CommandHandler FeedBackHandler)
        {
            DataCenter.Transfer_ToUI = FeedBackHandler;
        }

        /// <summary>
        /// Shows or hides the PSU block and the GI Smart checkbox on the S window according to
        /// bShowPSU, and does nothing when that window is null. The PSU commands call it through
        /// Dispatcher.Invoke, so it runs on the window's thread.
        /// </summary>
        public void UpdateUI()
        {
            if (bShowPSU)
            {
                if (DataCenter.main_window_s != null)
                {
                    DataCenter.main_window_s.gr_PSU_Block.Visibility = Visibility.Visible;
                    DataCenter.main_window_s.ckbFanSpeed_GISmart.Visibility = Visibility.Visible;
                }
            }
            else
            {
                if (DataCenter.main_window_s != null)
                {
                    DataCenter.main_window_s.gr_PSU_Block.Visibility = Visibility.Hidden;
                    DataCenter.main_window_s.ckbFanSpeed_GISmart.Visibility = Visibility.Hidden;
                    // If any PSU or GI Smart metric was selected when hiding, the whole HW monitor
                    // selection is reset to one fixed list: it is written to the LCD registry key
                    // and to both window copies, the checkboxes are set to match, and
                    // SetShowSHWMonitor sends it with the current design index.
                    if (DataCenter.main_window_s.ckbFanSpeed_GISmart.IsChecked == true ||
                        DataCenter.main_window_s.ckbPSU_PSUTemperature.IsChecked == true ||
                        DataCenter.main_window_s.ckbPSU_PSUOutputWattage.IsChecked == true ||
                        DataCenter.main_window_s.ckbPSU_PSUEffeciency.IsChecked == true)
                    {
                        DataCenter.main_window_s.ckbCPU_Temperature.IsChecked = true;
                        DataCenter.main_window_s.ckbFanSpeed_GISmart.IsChecked = false;
                        DataCenter.main_window_s.ckbPSU_PSUTemperature.IsChecked = false;
                        DataCenter.main_window_s.ckbPSU_PSUOutputWattage.IsChecked = false;
                        DataCenter.main_window_s.ckbPSU_PSUEffeciency.IsChecked = false;
                        DataCenter.Print("The number of checked checkboxes is 0. Set HW Monitor setting as default");
                        MainData.SetRegKey_LCD("HM_list_S", "0;1;0;0;1;1;0;0;0;0;0;0;0;0;0");
                        DataCenter.main_window_s.check_list = "0;1;0;0;1;1;0;0;0;0;0;0;0;0;0";
                        DataCenter.main_window_s.temp_check_list = "0;1;0;0;1;1;0;0;0;0;0;0;0;0;0";
                        DataCenter.main_window_s.ckbCPU_Temperature.IsChecked = true;
                        DataCenter.main_window_s.ckbFanSpeed_Pump.IsChecked = true;
                        DataCenter.main_window_s.ckbFanSpeed_Radiator.IsChecked = true;
                        DataCenter.main_window_s.ckbCPU_Frequency.IsChecked = false;
                        DataCenter.main_window_s.ckbCPU_Usage.IsChecked = false;
                        DataCenter.main_window_s.ckbGPU_Frequency.IsChecked = false;
                        DataCenter.main_window_s.ckbGPU_Temperature.IsChecked = false;
                        DataCenter.main_window_s.ckbGPU_Usage.IsChecked = false;
                        DataCenter.main_window_s.ckbMore_LiquidTemperature.IsChecked = false;
                        DataCenter.main_window_s.ckbMore_FPS.IsChecked = false;
                        DataCenter.main_window_s.ckbFanSpeed_WaterBlock.IsChecked = false;
                        DataCenter.main_window_s.ckbPSU_PSUEffeciency.IsChecked = false;
                        MainData.SetShowSHWMonitor(DataCenter.main_window_s.check_list,DataCenter.main_window_s.CurrentHWDesignIndex.ToString());
                    }
                }
            }
        }

        /// <summary>
        /// Opens the hive in the chosen registry view, 32-bit by default, and reads the named value
        /// from the subkey opened read-only. It returns null when the subkey or value is missing or
        /// when opening or reading throws, so callers cannot tell these cases apart.
        /// </summary>
        public static Object RegistryReadValue(Microsoft.Win32.RegistryHive hKey, string sRegPath, string sValueName, Microsoft.Win32.RegistryView hKeyView = Microsoft.Win32.RegistryView.Registry32)
        {
            try
            {
                var localKey = Microsoft.Win32.RegistryKey.OpenBaseKey(hKey, hKeyView);

                localKey = localKey.OpenSubKey(sRegPath, false);
                if (localKey != null)
                {
                    return localKey.GetValue(sValueName);
                }
            }
            catch (Exception)
            {

            }

            return null;
        }

        #endregion

        #region -- 定義 Interface_CW --

        /// <summary>
        /// Stores the Cooling Wizard callback, which the profile actions and CMD_DeviceUpdated use
        /// to show and dismiss the loading mask, and returns the same handler.
        /// </summary>
        object IPlugin_UI_CoolingWizard.Transfer_ToModule(CoolingWizardHandler FeedBackHandler)
        {
            DataCenter.Transfer_ToModule = FeedBackHandler;
            return DataCenter.Transfer_ToModule;
        }

        /// <summary>
        /// Dispatches named Cooling Wizard actions and returns "OK" for every case that breaks out,
        /// including refused ones; ExportProfile returns JSON or an empty string and SupportStatus
        /// returns the page's panel info.
        /// </summary>
        object IPlugin_UI_CoolingWizard.Transfer_ModuleData(string HandlerName, object HandlerData)
        {
            switch (HandlerName)
            {
                case "ChangeProfile":

                    // bLockEven is set to true and cleared when the queued task ends, or at once
                    // when no task is queued, so overlapping background work is refused.
                    if (MainData.iDevice <= 0 || MainData.iDevice == 5 || DataCenter.bLockEven) break;
                    DataCenter.bLockEven = true;

                    // HandlerData becomes the profile index through Convert.ToInt32, which throws
                    // on a value it cannot convert.
                    DataCenter.iCurIndex = Convert.ToInt32(HandlerData);
                    if (DataCenter._CoolingWizard_Corequid != null && MainData.iDevice > 0)
                    {
                        DataCenter.Transfer_ToModule.Invoke("Cooling Wizard", "Mask_Loading_Show", DataCenter.ComponentName);
                        System.Threading.Tasks.Task.Run(async () =>
                        {
                            try
                            {
                            // The stopwatch times save and parse, and the wait pads the task to at
                            // least 500 ms: if they took 180 ms the task waits 320 ms more, and if
                            // they took 700 ms it does not wait. The mask is dismissed only after
                            // this, so it stays up at least that long.
                            var sw = System.Diagnostics.Stopwatch.StartNew();

                            EX_ProfileData.Save(ProfileWay1.ProfileReload);
                            EX_ProfileData.Parse(true);

                            sw.Stop();
                            long extraDelay = 500 - sw.ElapsedMilliseconds;

                            if (extraDelay > 0)
                            {
                                await System.Threading.Tasks.Task.Delay((int)extraDelay);
                            }

                            // Awaiting the DispatcherOperation keeps the finally block from
                            // releasing bLockEven until UpdateUI, Apply and the mask dismissal
                            // have finished on the UI thread.
                            await DataCenter._CoolingWizard_Corequid.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                DataCenter._CoolingWizard_Corequid.UpdateUI(true);
                                DataCenter._CoolingWizard_Corequid.Apply();
                                DataCenter.Transfer_ToModule.Invoke("Cooling Wizard", "Mask_Loading_Dismiss", DataCenter.ComponentName);
                            }));
                            }
                            finally
                            {
                                DataCenter.bLockEven = false;
                            }
                        });
                    }
                    else
                    {
                        DataCenter.bLockEven = false;
                    }
                    break;

                case "ImportProfile":
                    if (MainData.iDevice <= 0 || MainData.iDevice == 5 || DataCenter.bLockEven) break;
                    {
                        DataCenter.bLockEven = true;

                        // Convert.ToString gives an empty string for null, so a null or empty
                        // payload skips the mask and the task; otherwise the text is passed to
                        // InPut_Profile on a thread-pool task.
                        string ImportData = Convert.ToString(HandlerData);
                        if (DataCenter._CoolingWizard_Corequid != null && MainData.iDevice > 0 && !string.IsNullOrEmpty(ImportData))
                        {
                            DataCenter.Transfer_ToModule.Invoke("Cooling Wizard", "Mask_Loading_Show", DataCenter.ComponentName);
                            System.Threading.Tasks.Task.Run(async () =>
                            {
                                var sw = System.Diagnostics.Stopwatch.StartNew();

                                EX_ProfileData.InPut_Profile(ImportData);
                                sw.Stop();
                                long extraDelay = 500 - sw.ElapsedMilliseconds;

                                if (extraDelay > 0)
                                {
                                    await System.Threading.Tasks.Task.Delay((int)extraDelay);
                                }

                                await DataCenter._CoolingWizard_Corequid.Dispatcher.BeginInvoke(new Action(() =>
                                {
                                    DataCenter._CoolingWizard_Corequid.UpdateUI(false);
                                    bool bProfileUpdateFan = false;
                                    bool bProfileUpdateFanMode = false;

                                    bProfileUpdateFan = EX_ProfileData.CheckProfile(true);
                                    bProfileUpdateFanMode = EX_ProfileData.CheckProfile(false);
                                    // The unsaved flag is 1 when either CheckProfile(true) or
                                    // CheckProfile(false) reports true, so AlertNotSaveStatus
                                    // receives the component name and that flag, such as
                                    // "Coreliquid;1".
                                    DataCenter.Transfer_ToModule.Invoke("Cooling Wizard", "AlertNotSaveStatus", String.Format("{0};{1}", DataCenter.ComponentName, bProfileUpdateFan || bProfileUpdateFanMode ? 1 : 0));
                                    DataCenter.Transfer_ToModule.Invoke("Cooling Wizard", "Mask_Loading_Dismiss", DataCenter.ComponentName);
                                }));
                            });
                        }

                        // Here the lock is released on the calling thread right after the task is
                        // queued, before the import itself has run.
                        DataCenter.bLockEven = false;

                        break;
                    }

                case "ExportProfile":
                    if (MainData.iDevice <= 0 || MainData.iDevice == 5) return "";

                    // Only the first stored profile whose DeviceDisplay matches that of the first
                    // device status entry is serialised; with no profiles or no match the result
                    // is an empty string.
                    if (EX_ProfileData._ArrProfileData != null && EX_ProfileData._ArrProfileData.Count > 0)
                    {
                        for (int i = 0; i < EX_ProfileData._ArrProfileData.Count; i++)
                        {
                            if (EX_ProfileData._ArrProfileData[i].DeviceDisplay.Equals(DataCenter.ArrDeviceStatus[0].DeviceDisplay))
                                return CS_CommonAPI.EX_JSON.JSONSerializer<Struct_FanData>(EX_ProfileData._ArrProfileData[i]);
                        }
                    }
                    return "";

                case "DefaultProfile":
                    if (MainData.iDevice <= 0 || MainData.iDevice == 5 || DataCenter.bLockEven) break;
                    DataCenter.bLockEven = true;
                    if (DataCenter._CoolingWizard_Corequid != null && MainData.iDevice > 0)
                    {
                        System.Threading.Tasks.Task.Run(async () =>
                        {
                            // The stopwatch is stopped at once, so extraDelay is close to 500 and
                            // the task waits about half a second before Default runs on the UI
                            // thread; the lock is released right after the task is queued.
                            var sw = System.Diagnostics.Stopwatch.StartNew();
                            sw.Stop();
                            long extraDelay = 500 - sw.ElapsedMilliseconds;

                            if (extraDelay > 0)
                            {
                                await System.Threading.Tasks.Task.Delay((int)extraDelay);
                            }
                            await DataCenter._CoolingWizard_Corequid.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                DataCenter._CoolingWizard_Corequid.Default();
                                // Only CheckProfile(true) decides the unsaved flag here, while the
                                // import also consults CheckProfile(false).
                                DataCenter.Transfer_ToModule.Invoke("Cooling Wizard", "AlertNotSaveStatus", String.Format("{0};{1}", DataCenter.ComponentName, EX_ProfileData.CheckProfile(true) == true ? 1 : 0));
                                DataCenter.Transfer_ToModule.Invoke("Cooling Wizard", "Mask_Loading_Dismiss", DataCenter.ComponentName);
                            }));
                        });
                    }
                    DataCenter.bLockEven = false;
                    break;

                case "ApplyProfile":
                    if (MainData.iDevice <= 0 || MainData.iDevice == 5 || DataCenter.bLockEven) break;
                    DataCenter.bLockEven = true;

                    if (DataCenter._CoolingWizard_Corequid != null && MainData.iDevice > 0)
                    {
                        DataCenter.Transfer_ToModule.Invoke("Cooling Wizard", "Mask_Loading_Show", DataCenter.ComponentName);
                        // Follows ChangeProfile: save with ProfileApply, pad to 500 ms, then Apply
                        // and dismiss the mask on the UI thread, with the lock held until that
                        // work finishes.
                        System.Threading.Tasks.Task.Run(async () =>
                        {
                            try
                            {
                            var sw = System.Diagnostics.Stopwatch.StartNew();

                            EX_ProfileData.Save(ProfileWay1.ProfileApply);
                            sw.Stop();
                            long extraDelay = 500 - sw.ElapsedMilliseconds;

                            if (extraDelay > 0)
                            {
                                await System.Threading.Tasks.Task.Delay((int)extraDelay);
                            }

                            await DataCenter._CoolingWizard_Corequid.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                DataCenter._CoolingWizard_Corequid.Apply();
                                DataCenter.Transfer_ToModule.Invoke("Cooling Wizard", "Mask_Loading_Dismiss", DataCenter.ComponentName);
                            }));
                            }
                            finally
                            {
                                DataCenter.bLockEven = false;
                            }
                        });
                    }
                    else
                    {
                        DataCenter.bLockEven = false;
                    }
                    break;
                case "SupportStatus":
                    // Returns the page's _PanelInfo object itself, so this case needs the cooling
                    // page to exist.
                    return DataCenter._CoolingWizard_Corequid._PanelInfo;

                case "ActiveModule":
                default:
                    break;
            }
            return "OK";
        }

        /// <summary>
        /// Returns the page created in MainEntry; after Release or FeatureSetsRelease the field is
        /// null.
        /// </summary>
        UserControl IPlugin_UI_CoolingWizard.RetCoolingPage()
        {
            return DataCenter._CoolingWizard_Corequid;
        }

        void IPlugin_UI_CoolingWizard.IntegratedContent(string ComponentName, int iIndex, UserControl CanvasContent)
        {
        }

        #endregion

        #region -- 委派 UI 執行續 --

        /// <summary>
        /// Set by the PSU show and hide commands and read by UpdateUI; it starts false.
        /// </summary>
        private bool bShowPSU = false;
        private int DisplayFeatures = 0;

        /// <summary>
        /// Parameterless delegate used to pass GetPSUInfo and UpdateUI to Dispatcher.Invoke.
        /// </summary>
        private delegate void UpdateDeviceInfoUIDispatcherDelegate();
        #endregion
    }
}
