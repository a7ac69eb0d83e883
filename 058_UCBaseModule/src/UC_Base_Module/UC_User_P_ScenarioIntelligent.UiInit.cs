/*
 * Loads the user-scenario page from the component service and the registry, then keeps it in step
 * with later changes. UI_Ini queues work on the dispatcher. That work reads scenario data and sets
 * the sliders and the scenario radio buttons. It then decides from registry, pipe and CPU checks
 * whether the GPU-switch and battery-boost areas appear, and hooks the Loaded and Unloaded
 * handlers. When the popup grid becomes hidden, the Surge or GPU choice is committed through the
 * named-pipe registry writer and the service. A failed GPU switch puts the radio buttons back. A
 * polling loop refreshes the brightness slider from the registry while isVisual is true, and the
 * Unloaded handler clears that flag. Scenario_Info, userChangeKB, KB_Timer and the GPU status
 * fields are shared among these methods.
 */
using CS_CommonAPI;
using NamedPipeClientLib;
using NB_Support;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Management;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Forms;
using Microsoft.Win32;
using TextBox = System.Windows.Controls.TextBox;
using MessageBox = System.Windows.Forms.MessageBox;
using WPFOSD;
namespace UC_Base_Module
{
    public partial class UC_User_P_ScenarioIntelligent : System.Windows.Controls.UserControl, System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// The scenario and GPU setup is queued with BeginInvoke, so it runs later on the UI
        /// thread. The IsVisibleChanged subscription after it runs at once, before the queued work.
        /// </summary>
        private void UI_Ini()
        {
            Dispatcher.BeginInvoke(new Action(() =>
            {
                // The request is synchronous. An empty reply skips the whole block, including the
                // Loaded and Unloaded subscriptions, so those handlers only ever run after
                // Scenario_Info has been set.
                byte[] tempStr = C_Client.SendData(DataCenter.ComponentID, CMD_GetScenarioData);
                if (tempStr.Length > 0)
                {
                    // The reply is ASCII JSON. The resulting Scenario_Info object is later read
                    // and changed by the polling loop and the Unloaded handler.
                    Scenario_Info = EX_JSON.JSONDeSerializer<Scenario_Index>(System.Text.Encoding.ASCII.GetString(tempStr));
                    Fan = Scenario_Info.Fan;
                    uxPerformance.SelectedIndex = Scenario_Info.Performance;
                    Performance = Scenario_Info.Performance;
                    // The slider controls, the KB/PB fields and their _br_Value copies all start
                    // from the same service values.
                    uxSliderKeyboard.Value = Scenario_Info.KB;
                    uxSlider.Value = Scenario_Info.PB;
                    KB = Scenario_Info.KB;
                    PB = Scenario_Info.PB;
                    KB_br_Value = KB;
                    PB_br_Value = PB;

                    // The manual image is the default. Only registry values 1 and 2 swap it for
                    // the intelligent grid.
                    uxIntelligentGrid.Visibility = Visibility.Collapsed;
                    UxManualImg.Visibility = Visibility.Visible;
                    // The "Intelligent" value picks the mode. Example: -1 is treated as Smart Auto
                    // and writes "1" back through the pipe, so the next start takes the 1 branch,
                    // although on this pass the intelligent grid stays collapsed. 0 defers to
                    // Scenario_Info.Index. Any other value checks no button and leaves
                    // OldScenarioMode unchanged.
                    int scenarioIndex = C_Registry.GetKeyIntValue("Component\\Base Module\\User Scenario\\", "Intelligent");
                    switch (scenarioIndex)
                    {
                        case -1:
                            OldScenarioMode = UserScenarioModeEnum.SmartAuto;
                            NativeNamedPipeClient.ConnectNamedPipeServer();
                            NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.LocalMachine, "SOFTWARE\\WOW6432Node\\PELRAVEL\\PELRAVEL Center\\Component\\Base Module\\User Scenario", "Intelligent", "1");
                            Smart_Auto.IsChecked = true;
                            break;
                        case 1://Intelligent
                            OldScenarioMode = UserScenarioModeEnum.SmartAuto;
                            uxIntelligentGrid.Visibility = Visibility.Visible;
                            UxManualImg.Visibility = Visibility.Collapsed;
                            Smart_Auto.IsChecked = true;
                            break;
                        case 2://ACA
                            OldScenarioMode = UserScenarioModeEnum.SmartAuto;
                            uxIntelligentGrid.Visibility = Visibility.Visible;
                            UxManualImg.Visibility = Visibility.Collapsed;
                            ACA.IsChecked = true;
                            // Same handling as a click on ACA
                            WatcherWolf_ACA_EventArrived(null, null);
                            break;
                        case 0://Custom
                            // Index values other than these four, such as SmartAuto, check no
                            // custom button.
                            switch (Scenario_Info.Index)
                            {
                                case (int)UserScenarioModeEnum.HightPerformance:
                                    OldScenarioMode = UserScenarioModeEnum.HightPerformance;
                                    Performance_Mode_Copy.IsChecked = true;
                                    break;
                                case (int)UserScenarioModeEnum.Balanced:
                                    OldScenarioMode = UserScenarioModeEnum.Balanced;
                                    Balanced_Mode_Copy.IsChecked = true;
                                    break;
                                case (int)UserScenarioModeEnum.Silent:
                                    OldScenarioMode = UserScenarioModeEnum.Silent;
                                    Silent_Mode_Copy.IsChecked = true;
                                    break;
                                case (int)UserScenarioModeEnum.SuperBattery:
                                    OldScenarioMode = UserScenarioModeEnum.SuperBattery;
                                    Battery_Mode.IsChecked = true;
                                    break;
                            }
                            break;
                    }

                    // The GPU area stays collapsed unless the support checks below pass.
                    uxGPU_UI.Visibility = Visibility.Collapsed;
                    bool MustSupported = true;
                    // GPU_Switch_Support of 1 means supported. -1 asks
                    // GetSupportedFlag("GraphicsSwithc"). Any other value means unsupported.
                    int _GPUSwitch_Support = C_Registry.GetKeyIntValue("Component\\Base Module\\GeneralSetting\\", "GPU_Switch_Support");
                    if (_GPUSwitch_Support == 1)
                    {
                        MustSupported = true;
                    }
                    else
                    {
                        if (_GPUSwitch_Support == -1)
                        {
                            MustSupported = GetSupportedFlag("GraphicsSwithc");
                        }
                        else
                        {
                            MustSupported = false;
                        }
                    }
                    bool isAdmin = false;
                    // Only the exact string "True" takes the direct path that uses MustSupported.
                    // Any other reply also clears _mustSupported_Graphics_switch, which later
                    // turns battery boost off, and applies the CPU and board checks.
                    string returnData = NativeNamedPipeClient.ReadRegistry(NativeNamedPipeClient.RegistryRoot.LocalMachine, "SOFTWARE\\WOW6432Node\\PELRAVEL\\PELRAVEL Center\\NB", "IsCurrentProcessAdmin", out isAdmin);
                    bool _mustSupported_Graphics_switch = true;
                    if (returnData != "True")
                    {
                        _mustSupported_Graphics_switch = false;

                        int _currentCPU = (int)NB_Support.Features.GetCpuType("", "");
                        // A CPU type ordered after N_Series turns the switch off, except
                        // H_Series_Arrow_lake. N_Series itself and earlier types go on to the
                        // board check.
                        if (_currentCPU > ((int)CpuType.N_Series) && _currentCPU != ((int)CpuType.H_Series_Arrow_lake))
                        {
                            IsSupported_GraphicsSwithc = false;
                        }
                        else
                        {
                            string currentProduct = Microsoft.Win32.Registry.GetValue(@"HKEY_LOCAL_MACHINE\HARDWARE\DESCRIPTION\System\BIOS", "BaseBoardProduct", "").ToString();   //ex: 158L

                            // Contains matches substrings, so any product name holding one of
                            // these codes turns support off, as does an empty value.
                            if (string.IsNullOrEmpty(currentProduct) || currentProduct.Contains("15M1") || currentProduct.Contains("1585") || currentProduct.Contains("17L5") || currentProduct.Contains("14P1"))
                            {
                                IsSupported_GraphicsSwithc = false;
                            }
                            else
                            {
                                IsSupported_GraphicsSwithc = MustSupported;
                            }
                        }
                    }
                    else
                    {
                        IsSupported_GraphicsSwithc = MustSupported;
                    }

                    if (IsSupported_GraphicsSwithc)
                    {
                        // GPUswitchSP equal to 1 selects the newer switch. Its current state in
                        // GPUswitchST uses 0 for hybrid, 1 for discrete and 2 for integrated, as
                        // the radio mapping below shows.
                        int tempgpuswitch = C_Registry.GetKeyIntValue("Component\\Base Module\\GeneralSetting\\", "GPUswitchSP");
                        if (tempgpuswitch != -1 && tempgpuswitch == 1)
                        {
                            isSupport_New_GPU_Switch = true;
                            currentGPU_Switch_Status = C_Registry.GetKeyIntValue("Component\\Base Module\\GeneralSetting\\", "GPUswitchST");
                            int uma = C_Registry.GetKeyIntValue("Component\\Base Module\\GeneralSetting\\", "GPUswitchUMA");

                            if (uma == 1)
                            {
                                IsSupport_UMA_Switch = true;
                            }
                        }

                        uxGPU_UI.Visibility = Visibility.Visible;
                        // SpinUntil with a condition that is never true always waits the full 1000
                        // ms. Because this runs inside the dispatcher action, it blocks the UI
                        // thread, and a retry adds another second.
                        SpinWait.SpinUntil(() => false, 1000);
                        // VGA_Type is true when the live status is positive and the registry
                        // GPU_Switch is 1 or -1. It is false when the status is 0 and the registry
                        // is 0 or -1. When the two sources disagree, the status is read once more
                        // after a second and that result decides.
                        if (GetCurrentStatus("VGA_Type") > 0)
                        {
                            // The int is turned into a string and compared with "1" and "-1". This
                            // path has no trailing backslash, unlike the other GeneralSetting
                            // reads.
                            string tempString = C_Registry.GetKeyIntValue("Component\\Base Module\\GeneralSetting", "GPU_Switch").ToString();
                            if (tempString == "1" || tempString == "-1")
                            {
                                VGA_Type = true;
                            }
                            else
                            {
                                //20231116 Acquire VGA_Type 2 times if failed at the first time:
                                SpinWait.SpinUntil(() => false, 1000);
                                if (GetCurrentStatus("VGA_Type") > 0)
                                {
                                    VGA_Type = true;
                                }
                                else
                                {
                                    VGA_Type = false;
                                }
                            }
                        }
                        else
                        {
                            string tempString = C_Registry.GetKeyIntValue("Component\\Base Module\\GeneralSetting", "GPU_Switch").ToString();
                            if (tempString == "0" || tempString == "-1")
                            {
                                VGA_Type = false;
                            }
                            else
                            {
                                //20231116 Acquire VGA_Type 2 times if failed at the first time:
                                SpinWait.SpinUntil(() => false, 1000);
                                if (GetCurrentStatus("VGA_Type") > 0)
                                {
                                    VGA_Type = true;
                                }
                                else
                                {
                                    VGA_Type = false;
                                }
                            }
                        }

                        // A status outside 0–2 checks no GPU button. Each hidden option drops
                        // uxSwitchMode to two columns. If both the UMA and discrete options are
                        // hidden, it still uses two columns with one button.
                        if (isSupport_New_GPU_Switch)
                        {
                            switch (currentGPU_Switch_Status)
                            {
                                case 0: uxMSHyberid.IsChecked = true; break;
                                case 1: uxDiscrete.IsChecked = true; break;
                                case 2: uxIntergrated.IsChecked = true; break;
                            }

                            // The UMA flag is read from the registry again here rather than taken
                            // from IsSupport_UMA_Switch.
                            if (C_Registry.GetKeyIntValue("Component\\Base Module\\GeneralSetting\\", "GPUswitchUMA") == 1)
                            {
                                uxIntergrated.Visibility = Visibility.Visible;
                            }
                            else
                            {
                                uxSwitchMode.Columns = 2;
                                uxIntergrated.Visibility = Visibility.Collapsed;
                                uxIGPU.Visibility = Visibility.Collapsed;
                            }
                            if (C_Registry.GetKeyIntValue("Component\\Base Module\\GeneralSetting\\", "GPUswitchDiscrete") == 0)
                            {
                                uxSwitchMode.Columns = 2;
                                uxDiscrete.Visibility = Visibility.Collapsed;
                                uxDGPU_Mode.Visibility = Visibility.Collapsed;
                            }
                            else
                            {
                                uxDiscrete.Visibility = Visibility.Visible;
                            }
                        }
                        else
                        {
                            // The older switch offers only hybrid and discrete, and the choice
                            // follows VGA_Type.
                            uxSwitchMode.Columns = 2;
                            uxIntergrated.Visibility = Visibility.Collapsed;
                            uxIGPU.Visibility = Visibility.Collapsed;
                            if (VGA_Type == false)
                            {
                                uxMSHyberid.IsChecked = true;
                            }
                            else
                            {
                                uxDiscrete.IsChecked = true;
                            }
                        }
                    }

                    // BatteryBoostSP of -1 means unsupported. Otherwise support needs the value 1
                    // and the "True" pipe reply, which is recorded in
                    // _mustSupported_Graphics_switch.
                    int batteryBoostSP = C_Registry.GetKeyIntValue("Component\\Base Module\\GeneralSetting\\", "BatteryBoostSP");
                    if (-1 == batteryBoostSP)
                    {
                        IsSupported_BatteryBoost = false;
                    }
                    else
                    {
                        if (_mustSupported_Graphics_switch)
                        {
                            if (batteryBoostSP == 1)
                            {
                                IsSupported_BatteryBoost = true;
                            }
                            else
                            {
                                IsSupported_BatteryBoost = false;
                            }
                        }
                        else
                        {
                            IsSupported_BatteryBoost = false;
                        }
                    }
                    if (IsSupported_BatteryBoost)
                    {
                        // With LA at -1, IsOn_batteryBoost and the warning are left untouched.
                        // Otherwise IsOn follows LA == 1. The warning shows when ST is not -1 and
                        // differs from LA. Example: LA 1 and ST 0 show uxWarnGrid, and LA 1 and ST
                        // 1 hide it.
                        int batteryBoostLA = C_Registry.GetKeyIntValue("Component\\Base Module\\GeneralSetting\\", "BatteryBoostLA");
                        if (-1 != batteryBoostLA)
                        {
                            if (batteryBoostLA == 1)
                            {
                                IsOn_batteryBoost = true;
                            }
                            else
                            {
                                IsOn_batteryBoost = false;
                            }
                            // Battery boost warning message for the user
                            int batteryBoostST = C_Registry.GetKeyIntValue("Component\\Base Module\\GeneralSetting\\", "BatteryBoostST");
                            if (-1 != batteryBoostST)
                            {
                                if (batteryBoostLA != batteryBoostST)
                                {
                                    uxWarnGrid.Visibility = Visibility.Visible;
                                }
                                else
                                {
                                    uxWarnGrid.Visibility = Visibility.Collapsed;
                                }
                            }
                        }
                    }
                    // Loaded_UI calls the Loaded handler only while DataCenter.isFistLoad is still
                    // set.
                    if (isMainThread)
                    {
                        Loaded_UI();
                    }

                    // On the ALA and ASoP platforms the Loaded handler runs right away. Because it
                    // is also subscribed just after, it runs again when the control's Loaded event
                    // fires.
                    if (DataCenter.PlatformInfo.UI_Platform == (int)UI_PlatformIndex.ALA)
                    {
                        UC_User_P_Scenario_Loaded(null, null);
                    }
                    else if (DataCenter.PlatformInfo.UI_Platform == (int)UI_PlatformIndex.ASoP)
                    {
                        UC_User_P_Scenario_Loaded(null, null);
                    }
                    this.Loaded += new System.Windows.RoutedEventHandler(UC_User_P_Scenario_Loaded);
                    this.Unloaded += new System.Windows.RoutedEventHandler(UC_User_P_Scenario_Unloaded);
                }
            }), null);
            // Subscribed on every UI_Ini call, whether or not the service replied.
            uxPopGrid.IsVisibleChanged += new DependencyPropertyChangedEventHandler(UxPopGrid_IsVisibleChanged);
        }

        /// <summary>
        /// Gives the index written to GPUswitchCH and sent as the GraphicsSwithc value. Discrete is
        /// tested first, so it wins if both buttons read checked. Integrated, or no checked button,
        /// gives 2.
        /// </summary>
        private int getCurrentUserGpuIndex()
        {
            if (uxDiscrete.IsChecked == true)
            {
                return 1;
            }

            if (uxMSHyberid.IsChecked == true)
            {
                return 0;
            }

            return 2;
        }

        /// <summary>
        /// Receives "name;value" as the thread start argument and sends "Set;name;value" as UTF-8
        /// through GeneralSettingsCommand. Example: "GraphicsSwithc;1" becomes
        /// "Set;GraphicsSwithc;1". The input needs at least one ';', and parts after the second are
        /// dropped.
        /// </summary>
        private void SetStatus(Object obj)
        {
            string cmd = (string)obj;
            string[] strArray = cmd.Split(';');
            string itemName = strArray[0];
            string itemValue = strArray[1];
            string itemSetCommond = "Set" + ";" + itemName + ";" + itemValue;
            byte[] itemSetCommondTobyte = System.Text.Encoding.UTF8.GetBytes(itemSetCommond);
            C_Client.SendData(DataCenter.ComponentID, GeneralSettingsCommand(itemSetCommondTobyte));
        }

        /// <summary>
        /// Reacts only when Visibility is Hidden. A collapse or a show does nothing. The popup must
        /// hold at least one child, since Children[0] is read.
        /// </summary>
        private void UxPopGrid_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (uxPopGrid.Visibility == Visibility.Hidden)
            {
                // Callback to main UI to close the window mask
                DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);

                // A Surge window commits by itself and returns early. When on, it writes
                // SurgeControl 1, Performance 5 and ApexMode 1, then sends CMD_SetSurge. When off,
                // it writes 0, 0 and 2 and clears SurgeControl. bool_Graphics_switch is left as it
                // is on this path.
                if (uxPopGrid.Children[0] is WPFOSD.SurgeWnd)
                {
                    NativeNamedPipeClient.ConnectNamedPipeServer();
                    if (SW.isUser_ON)
                    {
                        NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.LocalMachine, "SOFTWARE\\WOW6432Node\\PELRAVEL\\PELRAVEL Center\\Component\\Base Module\\GeneralSetting", "SurgeControl", "1");
                        NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.LocalMachine, "SOFTWARE\\WOW6432Node\\PELRAVEL\\PELRAVEL Center\\Component\\Base Module\\1_Scenario", "Performance", "5");
                        NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.LocalMachine, "SOFTWARE\\WOW6432Node\\PELRAVEL\\PELRAVEL Center\\NB", "ApexMode", "1");
                        C_Client.SendData(DataCenter.ComponentID, CMD_SetSurge);
                        return;
                    }
                    NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.LocalMachine, "SOFTWARE\\WOW6432Node\\PELRAVEL\\PELRAVEL Center\\Component\\Base Module\\GeneralSetting", "SurgeControl", "0");
                    NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.LocalMachine, "SOFTWARE\\WOW6432Node\\PELRAVEL\\PELRAVEL Center\\Component\\Base Module\\1_Scenario", "Performance", "0");
                    NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.LocalMachine, "SOFTWARE\\WOW6432Node\\PELRAVEL\\PELRAVEL Center\\NB", "ApexMode", "2");
                    SurgeControl = false;
                    return;
                }

                if (GSW != null)
                {
                    if (GSW.returnValue)
                    {
                        // The chosen index is stored in the registry and sent to the service on
                        // its own thread.
                        int msgIndex = getCurrentUserGpuIndex();

                        NativeNamedPipeClient.ConnectNamedPipeServer();
                        NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.LocalMachine, "SOFTWARE\\WOW6432Node\\PELRAVEL\\PELRAVEL Center\\Component\\Base Module\\GeneralSetting", "GPUswitchCH", msgIndex.ToString());
                        Thread_Set = new Thread(SetStatus);
                        Thread_Set.Start("GraphicsSwithc" + ";" + msgIndex);
                        // Sleep runs on the UI thread. The thread is never joined, so these two
                        // seconds are the only spacing between the set command and the status
                        // read.
                        Thread.Sleep(2000);
                        if (GetCurrentStatus("VGA_BIOS_Status") == 1)
                        {
                            // Full shutdown instead of a fast start
                            try
                            {
                                // The shutdown arguments force an immediate power-off with no
                                // delay. If the process cannot start, the user is asked to restart
                                // by hand.
                                Process.Start(new ProcessStartInfo("shutdown", "/f /s /t 0")
                                {
                                    CreateNoWindow = true,
                                    UseShellExecute = false
                                });
                            }
                            catch
                            {
                                MessageBox.Show("Please restart computer to apply this setting.");
                            }
                        }
                        else
                        {
                            // ScanCode_Status is raised before the buttons are re-checked. The
                            // newer switch goes back to the state read at start-up, and the older
                            // one flips to the other of its two buttons.
                            MessageBox.Show("Process is fail, please try again.");
                            // Failed -> don't apply UI change and item set
                            ScanCode_Status = true;
                            if (isSupport_New_GPU_Switch)
                            {
                                switch (currentGPU_Switch_Status)
                                {
                                    case 0: uxMSHyberid.IsChecked = true; break;
                                    case 1: uxDiscrete.IsChecked = true; break;
                                    case 2: uxIntergrated.IsChecked = true; break;
                                }
                            }
                            else
                            {
                                if (uxMSHyberid.IsChecked == true)
                                {
                                    uxDiscrete.IsChecked = true;
                                }
                                else
                                {
                                    uxMSHyberid.IsChecked = true;
                                }
                            }
                        }
                    }
                    else
                    {
                        // Failed -> don't apply UI change and item set
                        ScanCode_Status = true;
                        if (isSupport_New_GPU_Switch)
                        {
                            switch (currentGPU_Switch_Status)
                            {
                                case 0: uxMSHyberid.IsChecked = true; break;
                                case 1: uxDiscrete.IsChecked = true; break;
                                case 2: uxIntergrated.IsChecked = true; break;
                            }
                        }
                        else
                        {
                            if (uxMSHyberid.IsChecked == true)
                            {
                                uxDiscrete.IsChecked = true;
                            }
                            else
                            {
                                uxMSHyberid.IsChecked = true;
                            }
                        }
                    }
                    // Cleared after either GPU outcome.
                    bool_Graphics_switch = false;
                }
            }
        }
        /// <summary>
        /// Writes only for index 1 or 2, as Threshold_1 or Threshold_2. It returns false when the
        /// pipe cannot connect or the index is out of range, and otherwise returns the result of
        /// WriteRegistry.
        /// </summary>
        public bool SetThreshold(int ThresholdIndex, int ThresholdValueInDB)
        {
            bool retVal = false;
            if (NativeNamedPipeClient.ConnectNamedPipeServer())
            {
                if (ThresholdIndex == 1 || ThresholdIndex == 2)
                {
                    retVal = NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.LocalMachine, $@"SYSTEM\CurrentControlSet\Services\IntelAudioService\Parameters",
                        $"Threshold_{ThresholdIndex}", ConvertDbToPCM(ThresholdValueInDB).ToString());
                }
            }
            return retVal;
        }
        /// <summary>
        /// Computes 10^(db/20), rounded. The 20.0 keeps the division in floating point. Examples: 0
        /// dB gives 1, 20 dB gives 10, 40 dB gives 100, and -20 dB gives 0.1, which rounds to 0.
        /// Results fit in int only up to 186 dB.
        /// </summary>
        public int ConvertDbToPCM(int db)
        {
            return (int)Math.Round(Math.Pow(10, db / 20.0));
        }
        /// <summary>
        /// The loop repeats while isVisual is true. Each pass, unless the user has just moved the
        /// slider, reads PB from the 0_ to 5_ Scenario subkey that matches Scenario_Info.Index and
        /// posts it to the slider. An index outside the list keeps the old PB but still posts it.
        /// </summary>
        private void WatcherWolf_EventArrived(object sender, EventArrivedEventArgs e)
        {
            while (isVisual)
            {
                if (userChangeKB == false)
                {
                    switch (Scenario_Info.Index)
                    {
                        case (int)UserScenarioModeEnum.NEXM_HightPerformance:
                            Scenario_Info.PB = C_Registry.GetKeyIntValue("Component\\Base Module\\0_Scenario\\", "PB");
                            break;
                        case (int)UserScenarioModeEnum.HightPerformance:
                            Scenario_Info.PB = C_Registry.GetKeyIntValue("Component\\Base Module\\1_Scenario\\", "PB");
                            break;
                        case (int)UserScenarioModeEnum.Balanced:
                            Scenario_Info.PB = C_Registry.GetKeyIntValue("Component\\Base Module\\2_Scenario\\", "PB");
                            break;
                        case (int)UserScenarioModeEnum.Silent:
                            Scenario_Info.PB = C_Registry.GetKeyIntValue("Component\\Base Module\\3_Scenario\\", "PB");
                            break;
                        case (int)UserScenarioModeEnum.SuperBattery:
                            Scenario_Info.PB = C_Registry.GetKeyIntValue("Component\\Base Module\\4_Scenario\\", "PB");
                            break;
                        case (int)UserScenarioModeEnum.SmartAuto:
                            Scenario_Info.PB = C_Registry.GetKeyIntValue("Component\\Base Module\\5_Scenario\\", "PB");
                            break;
                    }

                    Dispatcher.BeginInvoke(new Action(() =>
                    {
                        uxSlider.Value = Scenario_Info.PB;
                    }), null);
                }
                // An interrupt during the 1.5 s sleep is caught. The loop then goes back to the
                // isVisual check, which the Unloaded handler clears.
                try
                {
                    // Just pause for 1.5 second before checking again
                    Thread.Sleep(1500);
                }
                catch (System.Threading.ThreadInterruptedException)
                {
                }
                catch (System.Threading.ThreadAbortException)
                {

                }
                finally
                {
                    Console.WriteLine("Thread '{0}' executing finally block.",
                                      Thread.CurrentThread.Name);
                }
            }
        }
        /// <summary>
        /// Changes made during a scenario switch are ignored. A value that differs from getPB_Value
        /// sets userChangeKB, which pauses the polling refresh. Stopping and starting KB_Timer
        /// restarts it on every move.
        /// </summary>
        private void UxSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (isScenarioChange == true)
            {
                return;
            }
            int currentValue = getPB_Value();
            if (currentValue != (int)uxSlider.Value)
            {
                userChangeKB = true;
                KB_Timer.Stop();
                KB_Timer.Start();
            }
        }
        /// <summary>
        /// Stops both the timer thread and KB_Timer and resets userChangeKB. Setting isVisual false
        /// ends the polling loop, and Scenario_Info is marked as not loaded.
        /// </summary>
        private void UC_User_P_Scenario_Unloaded(object sender, RoutedEventArgs e)
        {
            if (Thread_Timer != null)
            {
                Thread_Timer.Interrupt();
                Thread_Timer = null;
            }
            KB_Timer.Stop();
            userChangeKB = false;
            isVisual = false;
            Scenario_Info.IsLoad = false;
        }
        /// <summary>
        /// Runs its body once, because DataCenter.isFistLoad is cleared before the notifications
        /// are sent. Thread_FirstLoad starts only if it has not been created yet.
        /// </summary>
        public void checkLoad()
        {
            if (DataCenter.isFistLoad)
            {
                DataCenter.isFistLoad = false;
                DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_UPDATE_UI_SHOW);
                DataCenter.Transfer_ToUI("Base Module", DataCenter.CMD_Base_Load);

                if (Thread_FirstLoad == null)
                {
                    Thread_FirstLoad = new Thread(InitLoading);
                    Thread_FirstLoad.Start();
                }
            }
        }
        /// <summary>
        /// Its only work is to wait one second on its own thread.
        /// </summary>
        public void InitLoading()
        {
            SpinWait.SpinUntil(() => false, 1000);
        }
        /// <summary>
        /// Does nothing once checkLoad has cleared DataCenter.isFistLoad.
        /// </summary>
        public void Loaded_UI()
        {
            if (DataCenter.isFistLoad)
            {
                UC_User_P_Scenario_Loaded(null, null);
            }
        }
    }
}
