/*
 * A WPF pop-up panel for editing one scenario's per-core CPU values, GPU core and VRAM values, fan
 * mode with two rows of six fan-curve sliders, and PL1/PL2 values when TDP is supported. The
 * constructor loads everything from the registry: checkOC_Satatus builds one uxSliderControl per
 * physical core and fills the GPU sliders, checkFan picks the fan radio button, and checkStatus
 * positions and fills the curve sliders. Save serializes the choices to JSON, puts a two-byte
 * command in front, sends it through C_Client to DataCenter.ComponentID, and then hides the panel.
 * Discard and Default reload values from the registry. ScenarioMode 1 and all other modes read
 * different registry keys and use different slider styles.
 */
using CS_CommonAPI;
using Microsoft.Win32;
using System;
using System.ComponentModel;
using System.Management;
using System.Runtime.Serialization.Json;
using System.Text;
using System.Windows;
using System.Windows.Controls;

namespace UC_Base_Module
{
    /// <summary>
    /// OC_OptionIntelligent_Window.xaml 的互動邏輯
    /// </summary>
    public partial class OC_OptionIntelligent_Window : UserControl, System.Windows.Markup.IComponentConnector
    {
        static byte[] CMD_GetOC_Data = new byte[] { 0x00, 0x07 };
        /// <summary>
        /// Two-byte command prefix. UxSaveBtn_Click resizes it so the JSON payload follows the
        /// prefix. Because the field is static, every instance shares the resized array.
        /// </summary>
        static byte[] CMD_SetOC_Data = new byte[] { 0x00, 0x08 };
        static byte[] CMD_SetFanAdvanced = new byte[] { 0x00, 0x15 };
        /// <summary>
        /// Rebuilt on each save. Its Advanced string holds the twelve fan-curve slider values
        /// joined by semicolons.
        /// </summary>
        private Scenario_FanAdvanced fanValue         ;

        private bool uc_isDark = true;

        private bool isDark = true;

        /// <summary>
        /// Created fresh on every save, so values from an earlier save never carry over.
        /// </summary>
        private User_DefalutData UserOC = null;


        /// <summary>
        /// Set once in the constructor together with isSupGPU. These decide whether the CPU and GPU
        /// sections are built, shown and included in the saved data.
        /// </summary>
        private Visibility isSupCPU = Visibility.Visible;
        private Visibility isSupGPU = Visibility.Visible;

        /// <summary>
        /// Mode 1 uses the High_/User_Fan keys and SliderStyle1. Any other mode uses the User_ keys
        /// and SliderStyle3. Mode 5 also hides uxHightModeSP, and mode 3 with TDP writes PL1/PL2 on
        /// save.
        /// </summary>
        private int scenarioMode;
        private int slider6_Temp = 100;
        /// <summary>
        /// Sum of NumberOfCores over all processors, set in checkOC_Satatus. UxDefaultBtn_Click
        /// reuses it, so Default depends on checkOC_Satatus having run first.
        /// </summary>
        private int coreCount =0;

        /// <summary>
        /// Set only by the constructor. SupportTDP takes its own parameter but still reads this
        /// field to choose the fan registry key.
        /// </summary>
        private bool IsSupportTDP=false;



        /// <summary>  
        /// 屬性更改事件  
        /// </summary>  
        public event PropertyChangedEventHandler PropertyChanged = (b, e) => { };



        /// <summary>  
        /// 引發屬性更改事件  
        /// </summary>  
        /// <param name="prop">屬性名稱</param>  
        protected virtual void OnPropertyChanged(string prop)
        {
            // The event starts as an empty lambda, so it is never null and can be raised without
            // checking for subscribers.
            this.PropertyChanged(this, new PropertyChangedEventArgs(prop));
        }



        /// <summary>  
        /// 屬性IsDark  
        /// </summary>  
        public bool IsDark
        {
            get { return this.isDark; }
            set { this.isDark = value; }
        }

        public int ScenarioMode
        {
            get { return this.scenarioMode; }
            set { this.scenarioMode = value; }
        }

        public int Slider6_Temp
        {
            get { return this.slider6_Temp; }
            set
            {
                this.slider6_Temp = value;
                OnPropertyChanged("Slider6_Temp");
            }
        }

        /// <summary>
        /// Applies the theme to this control and then forwards it to each per-core slider created
        /// in code. The foreach cast expects every child of uxCPU_WP to be a uxSliderControl.
        /// </summary>
        public void ChengeUI_Color(bool isDark)
        {
            C_Localization.ChangeUI_Color(isDark, this);
            foreach (uxSliderControl item in uxCPU_WP.Children)
            {
                item.ChengeUI_Color(isDark);
            }
        }

        public void ChengeUI_NORDEVEXColor(bool isDark)
        {
            C_Localization.ChangeUI_NORDEVEX_Color(isDark, this);

            foreach (uxSliderControl item in uxCPU_WP.Children)
            {
                item.ChengeUI_NORDEVEXColor(isDark);
            }
        }
        /// <summary>
        /// ScenarioMode, IsSupportTDP and the CPU/GPU flags are assigned before checkOC_Satatus
        /// runs, because that method reads all of them to pick keys and tab visibility.
        /// </summary>
        public OC_OptionIntelligent_Window(Visibility isSupportCPU, Visibility isSupportGPU, int Mode,bool isSupportTDP = false)
        {
            this.InitializeComponent();
            this.IsSupportTDP = isSupportTDP;

#pragma warning disable CS0618
            C_Localization.ChangeToSelectedLanguage(C_Localization.GetCurrentUILanguageResourceName(), this);
#pragma warning restore CS0618

            isSupCPU = isSupportCPU;
            isSupGPU = isSupportGPU;
            ScenarioMode = Mode;

            checkOC_Satatus();
            // Default_Temp supplies the twelve curve positions. The user curve key depends on the
            // mode: User_Fan in mode 1, Menu_Fan with TDP, and High_Fan otherwise.
            string temp = C_Registry.GetKeyValue("Component\\Base Module\\Scenario\\", "Default_Temp");
            string userFan = "";
            
            if (scenarioMode == 1)
            {
                userFan = C_Registry.GetKeyValue("Component\\Base Module\\Scenario\\", "User_Fan");
                TDP_RB.Visibility = Visibility.Collapsed;
            }
            else if(IsSupportTDP)
            {
                TDP_RB.Visibility = Visibility.Visible;
                userFan = C_Registry.GetKeyValue("Component\\Base Module\\Scenario\\", "Menu_Fan");
            }
            else
            {
                userFan = C_Registry.GetKeyValue("Component\\Base Module\\Scenario\\", "High_Fan");
            }
            if(IsSupportTDP)
            {
                // TryParse leaves 0 when a value is missing or not numeric. An absent PL key
                // therefore gives a slider value, maximum or minimum of 0.
                int tempInt = 0;
                int.TryParse(getReg("PL1"), out tempInt);
                this.uxPL1Slider.Value = tempInt;
                tempInt = 0;
                int.TryParse(getReg("PL2"), out tempInt);
                this.uxPL2Slider.Value = tempInt;

                tempInt = 0;
                int.TryParse(getReg("Max_PL1"), out tempInt);
                this.uxPL1Slider.Maximum = tempInt;

                tempInt = 0;
                int.TryParse(getReg("Max_PL2"), out tempInt);
                this.uxPL2Slider.Maximum = tempInt;

                tempInt = 0;
                int.TryParse(getReg("Min_PL1"), out tempInt);
                this.uxPL1Slider.Minimum = tempInt;

                tempInt = 0;
                int.TryParse(getReg("Min_PL2"), out tempInt);
                this.uxPL2Slider.Minimum = tempInt;

                // The coupling handlers are attached only after the registry values are loaded, so
                // these initial assignments do not push PL1 and PL2 into each other.
                this.uxPL1Slider.ValueChanged += this.UxPL1Slider_ValueChanged;
                this.uxPL2Slider.ValueChanged += this.UxPL2Slider_ValueChanged;
                // With TDP, mode 1 opens on the first supported tab (CPU, then GPU, then fan).
                // Other modes open on the fan tab with the warning hidden.
                if (ScenarioMode == 1)
                {
                    if (isSupCPU == Visibility.Visible)
                    {
                        CPU_RB.IsChecked = true;
                        checkOverclockingWarning();
                    }
                    else if (isSupGPU == Visibility.Visible)
                    {
                        GPU_RB.IsChecked = true;
                        checkOverclockingWarning();
                    }
                    else
                    {
                        Fan_RB.IsChecked = true;
                        uxWarningGrid.Visibility = Visibility.Collapsed;
                    }
                }
                else
                {
                    Fan_RB.IsChecked = true;
                    uxWarningGrid.Visibility = Visibility.Collapsed;
                }
            }
            else if (isSupCPU == Visibility.Visible)
            {
                CPU_RB.IsChecked = true;
                checkOverclockingWarning();
            }
            else if (isSupGPU == Visibility.Visible)
            {
                GPU_RB.IsChecked = true;
                checkOverclockingWarning();
            }
            else
            {
                Fan_RB.IsChecked = true;
                uxWarningGrid.Visibility = Visibility.Collapsed;
            }
            checkStatus(temp, userFan);
        }
        /// <summary>
        /// Reads a value directly from the Manual key under HKLM. Registry.GetValue returns null
        /// when the key is absent, so ToString throws. That exception, and any other read failure,
        /// is swallowed and the method returns an empty string.
        /// </summary>
        private static string getReg(string Key)
        {
            string value = "";
            try
            {
                value = Microsoft.Win32.Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\Manual", Key, "").ToString();
            }
            catch
            {

            }
            return value;
        }
        /// <summary>
        /// Hides the warning grid once GeneralSetting\Warning equals 1, which UxGetBtn_Click writes
        /// when the user acknowledges it. The comparison is done on the string form of the integer.
        /// </summary>
        private void checkOverclockingWarning()
        {
            if (C_Registry.GetKeyIntValue("Component\\Base Module\\GeneralSetting", "Warning").ToString() == "1")
            {
                uxWarningGrid.Visibility = Visibility.Collapsed;
            }
        }
        /// <summary>
        /// Both strings need at least twelve semicolon-separated integers. Fields 0–5 belong to the
        /// CPU row and fields 6–11 to the GPU row. Fewer fields throw IndexOutOfRangeException, and
        /// a non-numeric field throws FormatException from int.Parse.
        /// </summary>
        private void checkStatus(string temp, string userFan)
        {
            string[] tempValue;
            string[] userValue;
            tempValue = temp.Split(';');
            userValue = userFan.Split(';');
            // Defaults to 2. A registry result of -1 is treated as unset and keeps the default,
            // while a value of 1 hides the whole GPU curve row.
            int gpu_exp_val = 2;
            if (C_Registry.GetKeyIntValue("Component\\Base Module\\GeneralSetting", "Fan") != -1)
            {
                gpu_exp_val = C_Registry.GetKeyIntValue("Component\\Base Module\\GeneralSetting", "Fan");
            }

            if (gpu_exp_val == 1)
            {
                uxGPU_Grid.Visibility = Visibility.Hidden;
            }

            // Stays true only if all six GPU temperature fields are zero. In that case the GPU row
            // is hidden after the loop.
            bool checkGPU = true;
            for (int i = 0; i < 6; i++)
            {
                // Assumes the first six children of uxCPU_Grid and uxGPU_Grid are Grids whose
                // second child is a Slider.
                Grid getGrid = uxCPU_Grid.Children[i] as Grid;
                Slider getSlider = getGrid.Children[1] as Slider;
                Thickness marginInfo = new Thickness();
                marginInfo = getGrid.Margin;
                // Each temperature unit shifts the slider 11 pixels to the left; for example, a
                // field of 40 gives a left margin of 440. The same number is also stored as the
                // slider's DataContext.
                marginInfo.Left = int.Parse(tempValue[i]) * 11;
                getSlider.DataContext = int.Parse(tempValue[i]);
                if (scenarioMode != 1)
                {
                    Style style = this.FindResource("SliderStyle3") as Style;
                    getSlider.Style = style;
                }
                else
                {
                    Style style = this.FindResource("SliderStyle1") as Style;
                    getSlider.Style = style;
                }
                getGrid.Margin = marginInfo;
                // The user value is applied after the style is swapped in.
                getSlider.Value = int.Parse(userValue[i]);

                getGrid = uxGPU_Grid.Children[i] as Grid;
                getSlider = getGrid.Children[1] as Slider;
                marginInfo = new Thickness();
                marginInfo = getGrid.Margin;
                marginInfo.Left = int.Parse(tempValue[i + 6]) * 11;
                if (int.Parse(tempValue[i + 6]) != 0)
                {
                    checkGPU = false;
                }
                getGrid.Margin = marginInfo;
                getSlider.Value = int.Parse(userValue[i + 6]);
                getSlider.DataContext = int.Parse(tempValue[i + 6]);
                if (scenarioMode != 1)
                {
                    Style style = this.FindResource("SliderStyle3") as Style;
                    getSlider.Style = style;
                }
                else
                {
                    Style style = this.FindResource("SliderStyle1") as Style;
                    getSlider.Style = style;
                }
            }
            if (checkGPU == true)
            {
                uxGPU_Grid.Visibility = Visibility.Hidden;
            }
        }

        public void changeLanguage()
        {
#pragma warning disable CS0618
            C_Localization.ChangeToSelectedLanguage(C_Localization.GetCurrentUILanguageResourceName(), this);

#pragma warning restore CS0618
        }

        /// <summary>
        /// Re-evaluates which tabs are shown after construction. With support enabled and a mode
        /// other than 1, it reloads the curve, shows only the TDP and fan tabs, and selects fan. In
        /// mode 1, or when support is off, the TDP tab is collapsed and the first supported tab
        /// among CPU, GPU and fan is selected.
        /// </summary>
        public void SupportTDP(bool isSupportTDP = false)
        {
            if (isSupportTDP)
            {
                string temp = C_Registry.GetKeyValue("Component\\Base Module\\Scenario\\", "Default_Temp");
                string userFan = "";
                if (scenarioMode == 1)
                {
                    userFan = C_Registry.GetKeyValue("Component\\Base Module\\Scenario\\", "User_Fan");
                }
                else if (IsSupportTDP)
                {
                    userFan = C_Registry.GetKeyValue("Component\\Base Module\\Scenario\\", "Menu_Fan");
                }
                else
                {
                    userFan = C_Registry.GetKeyValue("Component\\Base Module\\Scenario\\", "High_Fan");
                }
                // Refreshes the fan curve from the registry before the tabs change. This runs only
                // when the parameter is true.
                checkStatus(temp, userFan);
                if (scenarioMode != 1)
                {
                    this.TDP_RB.Visibility = Visibility.Visible;
                    this.GPU_RB.Visibility = Visibility.Collapsed;
                    this.CPU_RB.Visibility = Visibility.Collapsed;
                    this.Fan_RB.IsChecked = true;
                    return;
                }
                    this.TDP_RB.Visibility = Visibility.Collapsed;


            }
            else
            {
                this.TDP_RB.Visibility = Visibility.Collapsed;
            }
            if (isSupCPU == Visibility.Visible)
            {
                this.CPU_RB.Visibility = Visibility.Visible;
                this.CPU_RB.IsChecked = true;

                return;
            }
            if (isSupGPU == Visibility.Visible)
            {
                this.GPU_RB.Visibility = Visibility.Visible;
                this.GPU_RB.IsChecked = true;
                return;
            }
            this.Fan_RB.IsChecked = true;
        }
        /// <summary>
        /// Rebuilds the CPU and GPU controls from the registry and ends by calling checkFan.
        /// Discard calls it again, which is why it clears existing state first.
        /// </summary>
        public void checkOC_Satatus()
        {
            if (ScenarioMode == 5)
            {
                uxHightModeSP.Visibility = Visibility.Hidden;
            }
            if (isSupCPU == Visibility.Visible)
            {
                // Clearing first keeps repeated calls from stacking a second set of core sliders.
                uxCPU_WP.Children.Clear();
                coreCount = 0;
                // Sums NumberOfCores across every Win32_Processor instance reported by WMI. For
                // example, two processors with 8 cores each give 16 sliders. int.Parse throws if
                // the property is not numeric.
                foreach (ManagementObject item in new ManagementObjectSearcher("Select * from Win32_Processor").Get())
                {
                    coreCount += int.Parse(item["NumberOfCores"].ToString());
                }
                int highMax = 0;
                int highMin = 0;
                highMax = C_Registry.GetKeyIntValue("Component\\Base Module\\Scenario\\", "CPU_Maximum");
                highMin = C_Registry.GetKeyIntValue("Component\\Base Module\\Scenario\\", "CPU_Minimum");
                for (int i = 0; i < coreCount; i++)
                {
                    int highValue;
                    // Mode 1 reads the High_CPU_Core_i keys; other modes read User_CPU_Core_i and
                    // collapse uxHightModeSP.
                    if (ScenarioMode == 1)
                    {
                        highValue = C_Registry.GetKeyIntValue("Component\\Base Module\\Scenario\\", "High_CPU_Core_" + i);
                    }
                    else
                    {
                        highValue = C_Registry.GetKeyIntValue("Component\\Base Module\\Scenario\\", "User_CPU_Core_" + i);
                        uxHightModeSP.Visibility = Visibility.Collapsed;
                    }
                    uxSliderControl item = new uxSliderControl();
                    item.Width = 550;
                    item.Height = 165;
                    Thickness thickness1 = new Thickness(78, 0, 0, 90);
                    item.Margin = thickness1;
                    item.Name1 = (string)this.TryFindResource("String_CPU_Core1")+i;
                    item.MinValue = highMin;
                    item.MaxValue = highMax;
                    item.PerValue = highValue;

                    uxCPU_WP.Children.Add(item);
                }
                // Mode 1 shows the CPU tab. Other modes collapse it only when TDP is supported;
                // without TDP its visibility is left as it was.
                if (ScenarioMode == 1)
                {
                    CPU_RB.Visibility = Visibility.Visible;
                }
                else if (IsSupportTDP)
                {
                    CPU_RB.Visibility = Visibility.Collapsed;
                }
            }
            else
            {
                CPU_RB.Visibility = Visibility.Collapsed;

            }
            if (isSupGPU == Visibility.Visible)
            {
                // The maxima are set before the values, so a stored value is not clamped by the
                // slider's previous Maximum.
                uxSlider1.Maximum = C_Registry.GetKeyIntValue("Component\\Base Module\\Scenario\\", "GPU_VRAM_Maximum");
                uxSlider.Maximum = C_Registry.GetKeyIntValue("Component\\Base Module\\Scenario\\", "GPU_Core_Maximum");
                if (ScenarioMode == 1)
                {
                    uxSlider.Value = C_Registry.GetKeyIntValue("Component\\Base Module\\Scenario\\", "High_GPU_Core");
                    uxSlider1.Value = C_Registry.GetKeyIntValue("Component\\Base Module\\Scenario\\", "High_GPU_VRAM");
                }
                else
                {
                    uxSlider.Value = C_Registry.GetKeyIntValue("Component\\Base Module\\Scenario\\", "User_GPU_Core");
                    uxSlider1.Value = C_Registry.GetKeyIntValue("Component\\Base Module\\Scenario\\", "User_GPU_VRAM");
                }

                if (ScenarioMode == 1)
                {
                    GPU_RB.Visibility = Visibility.Visible;
                }
                else if (IsSupportTDP)
                {
                    GPU_RB.Visibility = Visibility.Collapsed;
                }
            }
            else
            {
                GPU_RB.Visibility = Visibility.Collapsed;
            }

            // Outside mode 1, the PL sliders are refreshed from the registry. This also makes
            // Discard restore them.
            if(ScenarioMode!=1)
            {
                int tempInt = 0;
                int.TryParse(getReg("PL1"), out tempInt);
                this.uxPL1Slider.Value = tempInt;
                tempInt = 0;
                int.TryParse(getReg("PL2"), out tempInt);
                this.uxPL2Slider.Value = tempInt;
            }

            checkFan();
        }
        /// <summary>
        /// Mode 1 reads 1_Scenario\Fan and other modes read 3_Scenario\Fan. In non-1 modes a raw
        /// value of 3 also selects Advanced. An unknown value leaves the radio buttons as they are.
        /// </summary>
        public void checkFan()
        {
            if (ScenarioMode == 1)
            {
                int fanMode = C_Registry.GetKeyIntValue("Component\\Base Module\\1_Scenario\\", "Fan");
                switch (fanMode)
                {
                    case (int)Scenario_FanMode.ManualAutoFan:
                        uxAutoRB.IsChecked = true;
                        break;
                    case (int)Scenario_FanMode.ManualFanBoost:
                        uxCoolerBoostRB.IsChecked = true;
                        break;
                    case (int)Scenario_FanMode.ManualFanAdvanced:
                        uxAdvancedRB.IsChecked = true;
                        break;
                    default:
                        break;
                }
            }
            else
            {
                int fanMode = C_Registry.GetKeyIntValue("Component\\Base Module\\3_Scenario\\", "Fan");
                switch (fanMode)
                {
                    case (int)Scenario_FanMode.ManualAutoFan:
                        uxAutoRB.IsChecked = true;
                        break;
                    case (int)Scenario_FanMode.ManualFanBoost:
                        uxCoolerBoostRB.IsChecked = true;
                        break;
                    case (int)Scenario_FanMode.ManualFanAdvanced:
                        uxAdvancedRB.IsChecked = true;
                        break;
                    case 3:
                        uxAdvancedRB.IsChecked = true;
                        break;
                    default:
                        break;
                }
            }
        }
        /// <summary>
        /// Sends two commands. The first carries the CPU, GPU and fan-mode selection; the second
        /// carries the fan curve. In mode 3 with TDP, PL1/PL2 are written to the registry between
        /// the two. The panel is then hidden.
        /// </summary>
        private void UxSaveBtn_Click(object sender, RoutedEventArgs e)
        {
            UserOC = new User_DefalutData();
            if (isSupCPU == Visibility.Visible)
            {
                string value = "";
                foreach (uxSliderControl item in uxCPU_WP.Children)
                {
                    // Every core value is followed by a semicolon, so the trailing semicolon is
                    // kept. For example, cores at 5, 0 and -2 produce "5;0;-2;".
                    value += item.PerValue + ";";
                }
                UserOC.CPU_Preset = value;
            }

            // When the GPU is unsupported, both GPU presets are sent as 0.
            if (isSupGPU == Visibility.Visible)
            {
                UserOC.GPU_Core_Preset = (int)uxSlider.Value;
                UserOC.GPU_VRAM_Preset = (int)uxSlider1.Value;
            }
            else
            {
                UserOC.GPU_Core_Preset = 0;
                UserOC.GPU_VRAM_Preset = 0;
            }
            // If more than one fan radio is somehow checked, the priority is Advanced, then Boost,
            // then Auto.
            if (uxAdvancedRB.IsChecked == true)
            {
                UserOC.Fan = (int)Scenario_FanMode.ManualFanAdvanced;
            }
            else if (uxCoolerBoostRB.IsChecked == true)
            {
                UserOC.Fan = (int)Scenario_FanMode.ManualFanBoost;
            }
            else
            {
                UserOC.Fan = (int)Scenario_FanMode.ManualAutoFan;
            }

            // The JSON is encoded as ASCII, so any non-ASCII character becomes '?'. Array.Resize
            // keeps the two prefix bytes, and the payload is copied in starting at offset 2.
            byte[] temp = Encoding.ASCII.GetBytes(CS_CommonAPI.EX_JSON.JSONSerializer<User_DefalutData>(UserOC));
            Array.Resize<byte>(ref CMD_SetOC_Data, 2 + temp.Length);
            Array.Copy(temp, 0, CMD_SetOC_Data, 2, temp.Length);
            CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, CMD_SetOC_Data);


            fanValue = new Scenario_FanAdvanced();

            string cpuAdvanced = "";
            string gpuAdvanced = "";
            // CPU values each get a trailing semicolon and the final GPU semicolon is trimmed. The
            // result has the form "c0;…;c5;g0;…;g5", the same twelve-field layout checkStatus
            // parses.
            for (int i = 0; i < 6; i++)
            {
                Slider slider = ((Grid)uxCPU_Grid.Children[i]).Children[1] as Slider;
                cpuAdvanced += slider.Value + ";";
                slider = ((Grid)uxGPU_Grid.Children[i]).Children[1] as Slider;
                gpuAdvanced += slider.Value + ";";
            }
            gpuAdvanced = gpuAdvanced.TrimEnd(';');
            fanValue.Advanced = cpuAdvanced + gpuAdvanced;

            temp = Encoding.ASCII.GetBytes(CS_CommonAPI.EX_JSON.JSONSerializer<Scenario_FanAdvanced>(fanValue));
            // Connects to the named-pipe server and writes PL1/PL2 into the same Manual key that
            // getReg reads. SpinUntil with a predicate that always returns false simply blocks the
            // calling thread for about 1000 ms before the fan command is sent.
            if (ScenarioMode == 3 && this.IsSupportTDP)
            {
                NamedPipeClientLib.NativeNamedPipeClient.ConnectNamedPipeServer(IntPtr.Zero);
                NamedPipeClientLib.NativeNamedPipeClient.WriteRegistry(NamedPipeClientLib.NativeNamedPipeClient.RegistryRoot.LocalMachine, @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\Manual", "PL1", uxPL1Slider.Value.ToString());
                NamedPipeClientLib.NativeNamedPipeClient.WriteRegistry(NamedPipeClientLib.NativeNamedPipeClient.RegistryRoot.LocalMachine, @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\Manual", "PL2", uxPL2Slider.Value.ToString());
                System.Threading.SpinWait.SpinUntil(() => false, 1000);
            }
            Array.Resize<byte>(ref CMD_SetFanAdvanced, 2 + temp.Length);
            Array.Copy(temp, 0, CMD_SetFanAdvanced, 2, temp.Length);
            CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, CMD_SetFanAdvanced);

            // Hides the panel and asks MainUI to remove its pop-up mask, the same way
            // UxClose_Click does.
            Visibility = Visibility.Collapsed;
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
        }

        /// <summary>
        /// Reloads every tab from the registry: the CPU/GPU controls (plus PL outside mode 1), then
        /// the fan radio buttons using the same rules as checkFan, then the fan curve using the
        /// same key choice as the constructor.
        /// </summary>
        private void UxDiscardBtn_Click(object sender, RoutedEventArgs e)
        {
            checkOC_Satatus();
            if (ScenarioMode == 1)
            {
                int fanMode = C_Registry.GetKeyIntValue("Component\\Base Module\\1_Scenario\\", "Fan");
                switch (fanMode)
                {
                    case (int)Scenario_FanMode.ManualAutoFan:
                        uxAutoRB.IsChecked = true;
                        break;
                    case (int)Scenario_FanMode.ManualFanBoost:
                        uxCoolerBoostRB.IsChecked = true;
                        break;
                    case (int)Scenario_FanMode.ManualFanAdvanced:
                        uxAdvancedRB.IsChecked = true;
                        break;
                    default:
                        break;
                }
            }
            else
            {
               int fanMode = C_Registry.GetKeyIntValue("Component\\Base Module\\3_Scenario\\", "Fan");
                switch (fanMode)
                {
                    case (int)Scenario_FanMode.ManualAutoFan:
                        uxAutoRB.IsChecked = true;
                        break;
                    case (int)Scenario_FanMode.ManualFanBoost:
                        uxCoolerBoostRB.IsChecked = true;
                        break;
                    case (int)Scenario_FanMode.ManualFanAdvanced:
                        uxAdvancedRB.IsChecked = true;
                        break;
                    case 3:
                        uxAdvancedRB.IsChecked = true;
                        break;
                    default:
                        break;
                }
            }
            string temp = C_Registry.GetKeyValue("Component\\Base Module\\Scenario\\", "Default_Temp");
            string userFan = "";
            if (scenarioMode == 1)
            {
                userFan = C_Registry.GetKeyValue("Component\\Base Module\\Scenario\\", "User_Fan");
            }
            else if(IsSupportTDP)
            {
                userFan = C_Registry.GetKeyValue("Component\\Base Module\\Scenario\\", "Menu_Fan");
            }
            else
            {
                userFan = C_Registry.GetKeyValue("Component\\Base Module\\Scenario\\", "High_Fan");
            }
            checkStatus(temp, userFan);
        }

        /// <summary>
        /// Affects only the tab that is currently checked. CPU defaults come from the CPU_Preset{i}
        /// keys, GPU defaults from the *_Preset keys, the fan tab gets Auto plus the Default_Fan
        /// curve, and TDP gets the Defalut_PL1/PL2 values from the Manual key.
        /// </summary>
        private void UxDefaultBtn_Click(object sender, RoutedEventArgs e)
        {
            if (isSupCPU == Visibility.Visible)
            {
                if (CPU_RB.IsChecked == true)
                {
                    uxCPU_WP.Children.Clear();
                    int highMax = C_Registry.GetKeyIntValue("Component\\Base Module\\Scenario\\", "CPU_Maximum");
                    int highMin = C_Registry.GetKeyIntValue("Component\\Base Module\\Scenario\\", "CPU_Minimum");
                    // Uses the coreCount from the last checkOC_Satatus call. These rebuilt sliders
                    // use a different size and margin than the ones checkOC_Satatus creates.
                    for (int i = 0; i < coreCount; i++)
                    {
                        int defaultValue = C_Registry.GetKeyIntValue("Component\\Base Module\\Scenario\\", "CPU_Preset" + i);
                        uxSliderControl item = new uxSliderControl();
                        item.Width = 802;
                        item.Height = 128;
                        Thickness thickness1 = new Thickness(100, 0, 50, 90);
                        item.Margin = thickness1;
                        item.Name1 = (string)this.TryFindResource("String_CPU_Core1") + i;
                        item.MinValue = highMin;
                        item.MaxValue = highMax;
                        item.PerValue = defaultValue;

                        uxCPU_WP.Children.Add(item);
                    }
                }
            }

            if (isSupGPU == Visibility.Visible)
            {
                if (GPU_RB.IsChecked == true)
                {
                    uxSlider.Value = C_Registry.GetKeyIntValue("Component\\Base Module\\Scenario\\", "GPU_Core_Preset");
                    uxSlider1.Value = C_Registry.GetKeyIntValue("Component\\Base Module\\Scenario\\", "GPU_VRAM_Preset");
                }
            }
            if (Fan_RB.IsChecked == true)
            {
                uxAutoRB.IsChecked = true;
                string temp = C_Registry.GetKeyValue("Component\\Base Module\\Scenario\\", "Default_Temp");
                string fan = C_Registry.GetKeyValue("Component\\Base Module\\Scenario\\", "Default_Fan");
                checkStatus(temp, fan);
            }
            if (TDP_RB.IsChecked == true)
            {
                int tempInt = 0;
                int.TryParse(getReg("Defalut_PL1"), out tempInt);
                this.uxPL1Slider.Value = tempInt;
                tempInt = 0;
                int.TryParse(getReg("Defalut_PL2"), out tempInt);
                this.uxPL2Slider.Value = tempInt;
            }
        }

        /// <summary>
        /// Hides the panel without sending anything. Edited values remain in the controls until
        /// Discard or checkOC_Satatus reloads them.
        /// </summary>
        private void UxClose_Click(object sender, RoutedEventArgs e)
        {
            Visibility = Visibility.Collapsed;
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
        }

        /// <summary>
        /// The arrow buttons step by 1 and stop at the slider's Maximum or at 0. The slider's own
        /// Minimum coercion still applies below that.
        /// </summary>
        private void UxVramGPU_Right_Click(object sender, RoutedEventArgs e)
        {
            if (uxSlider1.Value >= uxSlider1.Maximum)
            {
                return;
            }
            uxSlider1.Value++;
        }

        private void UxVramGPU_Left_Click(object sender, RoutedEventArgs e)
        {
            if (uxSlider1.Value <= 0)
            {
                return;
            }
            uxSlider1.Value--;
        }

        private void UxCoreGPU_Rigth_Click(object sender, RoutedEventArgs e)
        {
            if (uxSlider.Value >= uxSlider.Maximum)
            {
                return;
            }
            uxSlider.Value++;
        }

        private void UxCoreGPU_Left_Click(object sender, RoutedEventArgs e)
        {
            if (uxSlider.Value <= 0)
            {
                return;
            }
            uxSlider.Value--;
        }

        /// <summary>
        /// Records the acknowledgement by writing GeneralSetting\Warning = "1" through the
        /// named-pipe client. This is the value checkOverclockingWarning tests on later opens.
        /// </summary>
        private void UxGetBtn_Click(object sender, RoutedEventArgs e)
        {
            NamedPipeClientLib.NativeNamedPipeClient.WriteRegistry(NamedPipeClientLib.NativeNamedPipeClient.RegistryRoot.LocalMachine, @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GeneralSetting", "Warning", "1");
            uxWarningGrid.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Keeps PL1 ≤ PL2 by pulling PL2 up. For example, with PL1 at 40 and PL2 at 50, moving PL1
        /// to 60 sets PL2 to 60. The PL2 handler then sees the values equal and assigns PL1 its own
        /// value, which ends the chain.
        /// </summary>
        private void UxPL1Slider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (this.uxPL1Slider.Value <= this.uxPL2Slider.Value)
            {
                return;
            }
            this.uxPL2Slider.Value = this.uxPL1Slider.Value;
        }
        /// <summary>
        /// The mirror case pulls PL1 down. For example, with PL1 at 40, moving PL2 to 30 sets PL1
        /// to 30. The PL1 handler then sees PL1 ≤ PL2 and returns.
        /// </summary>
        private void UxPL2Slider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (this.uxPL2Slider.Value <= this.uxPL1Slider.Value)
            {
                this.uxPL1Slider.Value = this.uxPL2Slider.Value;
            }
        }

        /// <summary>
        /// These four PL buttons step by 1 within 0 and Maximum. Every change goes through the
        /// ValueChanged coupling above.
        /// </summary>
        private void UxPL1_Left_Click(object sender, RoutedEventArgs e)
        {
            if (uxPL1Slider.Value <= 0)
            {
                return;
            }
            uxPL1Slider.Value--;
        }

        private void UxPL1_Rigth_Click(object sender, RoutedEventArgs e)
        {
            if (uxPL1Slider.Value >= uxPL1Slider.Maximum)
            {
                return;
            }
            uxPL1Slider.Value++;
        }

        private void UxPL2_Left_Click(object sender, RoutedEventArgs e)
        {
            if (uxPL2Slider.Value <= 0)
            {
                return;
            }
            uxPL2Slider.Value--;
        }

        private void UxPL2_Right_Click(object sender, RoutedEventArgs e)
        {
            if (uxPL2Slider.Value >= uxPL2Slider.Maximum)
            {
                return;
            }
            uxPL2Slider.Value++;
        }
    }


}
