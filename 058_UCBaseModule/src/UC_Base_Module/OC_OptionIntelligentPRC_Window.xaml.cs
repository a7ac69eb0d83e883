/*
 * Backs a settings pop-up with tabs for per-core CPU sliders, GPU Dynamic and Thermal sliders, two
 * power-limit sliders and twelve fan sliders, all filled from registry values. The constructor
 * stores the support flags and scenario mode, then checkOC_Satatus builds the CPU core sliders,
 * loads GPU and power-limit values and calls checkFan to pick the fan mode. checkStatus spreads a
 * semicolon-separated temperature row and fan row over six CPU and six GPU fan sliders. Saving
 * packs the fan sliders into a JSON payload behind a two-byte header for C_Client, writes power
 * values over the named pipe in scenario 3, and then hides the pop-up. Discard and Default reload
 * the same controls from stored or preset registry values, and the arrow buttons and PL handlers
 * keep slider values in step.
 */
using Microsoft.Win32;
using System;
using System.ComponentModel;
using System.Linq;
using System.Management;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;


namespace UC_Base_Module
{
    /// <summary>
    /// OC_OptionIntelligentPRC_Window.xaml 的互動邏輯
    /// </summary>
    public partial class OC_OptionIntelligentPRC_Window : UserControl
    {
        // ************************用C#事件觸發OnPropertyChanged**********************
        public event PropertyChangedEventHandler PropertyChanged = (b, e) => { };

        /// <summary>
        /// Raises PropertyChanged for the given property name so that bindings to the Location and
        /// Slider6 properties refresh.
        /// </summary>
        protected virtual void OnPropertyChanged(string prop)
        {
            // No null check is needed here, because the event is created with a no-op handler and
            // so always has at least one subscriber.
            PropertyChanged(this, new PropertyChangedEventArgs(prop));
        }
        // **********************************************************************************

        private bool uc_isDark = true;
        /// <summary>
        /// Backing field for IsDark; the theme methods take their own isDark argument instead of
        /// reading this field.
        /// </summary>
        private bool isDark = true;
        private Scenario_FanAdvanced fanValue;
        private User_DefalutData UserOC;
        private Visibility isSupCPU;
        private Visibility isSupGPU;
        /// <summary>
        /// Scenario number that every loader and the save handler branch on: 1 picks the High/User
        /// registry rows, 3 adds the power writes on save, and 5 hides uxHightModeSP.
        /// </summary>
        private int scenarioMode;
        /// <summary>
        /// Physical core count, summed from WMI in checkOC_Satatus; UxDefaultBtn_Click reuses it,
        /// so it holds 0 until checkOC_Satatus has run with CPU support.
        /// </summary>
        private int coreCount;
        private bool IsSupportTDP;
        /// <summary>
        /// Starts at 100 and raises PropertyChanged when it is set through Slider6_Temp.
        /// </summary>
        private int slider6_Temp = 100;

        /// <summary>
        /// Twelve temperature values, each starting at 0, exposed through Location properties that
        /// raise PropertyChanged on every set.
        /// </summary>
        private double location_1_Temp = 0;
        private double location_2_Temp = 0;
        private double location_3_Temp = 0;
        private double location_4_Temp = 0;
        private double location_5_Temp = 0;
        private double location_6_Temp = 0;
        private double location_7_Temp = 0;
        private double location_8_Temp = 0;
        private double location_9_Temp = 0;
        private double location_10_Temp = 0;
        private double location_11_Temp = 0;
        private double location_12_Temp = 0;

        /// <summary>
        /// Plain accessor that raises no change notification.
        /// </summary>
        public bool IsDark
        {
            get { return isDark; }
            set { isDark = value; }
        }

        /// <summary>
        /// Setting this only stores the number; the controls are rebuilt only when checkOC_Satatus,
        /// checkFan or checkStatus run again.
        /// </summary>
        public int ScenarioMode
        {
            get { return scenarioMode; }
            set
            {
                scenarioMode = value;
            }
        }

        public int Slider6_Temp
        {
            get { return slider6_Temp; }
            set
            {
                slider6_Temp = value;
                OnPropertyChanged("Slider6_Temp");
            }
        }

        public double Location1Temp
        {
            get { return location_1_Temp; }
            set
            {
                location_1_Temp = value;
                OnPropertyChanged("Location1Temp");
            }
        }

        public double Location_2_Temp
        {
            get { return location_2_Temp; }
            set
            {
                location_2_Temp = value;
                OnPropertyChanged("Location_2_Temp");
            }
        }

        public double Location_3_Temp
        {
            get { return location_3_Temp; }
            set
            {
                location_3_Temp = value;
                OnPropertyChanged("Location_3_Temp");
            }
        }

        public double Location_4_Temp
        {
            get { return location_4_Temp; }
            set
            {
                location_4_Temp = value;
                OnPropertyChanged("Location_4_Temp");
            }
        }

        public double Location_5_Temp
        {
            get { return location_5_Temp; }
            set
            {
                location_5_Temp = value;
                OnPropertyChanged("Location_5_Temp");
            }
        }

        public double Location_6_Temp
        {
            get { return location_6_Temp; }
            set
            {
                location_6_Temp = value;
                OnPropertyChanged("Location_6_Temp");
            }
        }

        public double Location_7_Temp
        {
            get { return location_7_Temp; }
            set
            {
                location_7_Temp = value;
                OnPropertyChanged("Location_7_Temp");
            }
        }

        public double Location_8_Temp
        {
            get { return location_8_Temp; }
            set
            {
                location_8_Temp = value;
                OnPropertyChanged("Location_8_Temp");
            }
        }

        public double Location_9_Temp
        {
            get { return location_9_Temp; }
            set
            {
                location_9_Temp = value;
                OnPropertyChanged("Location_9_Temp");
            }
        }

        public double Location_10_Temp
        {
            get { return location_10_Temp; }
            set
            {
                location_10_Temp = value;
                OnPropertyChanged("Location_10_Temp");
            }
        }

        public double Location_11_Temp
        {
            get { return location_11_Temp; }
            set
            {
                location_11_Temp = value;
                OnPropertyChanged("Location_11_Temp");
            }
        }

        public double Location_12_Temp
        {
            get { return location_12_Temp; }
            set
            {
                location_12_Temp = value;
                OnPropertyChanged("Location_12_Temp");
            }
        }

        /// <summary>
        /// Two-byte command headers sent through C_Client; a payload is appended after the two
        /// header bytes before sending.
        /// </summary>
        private static byte[] CMD_GetOC_Data = new byte[] { 0x00, 0x07 };
        private static byte[] CMD_SetOC_Data = new byte[] { 0x00, 0x08 };
        /// <summary>
        /// Not readonly, because UxSaveBtn_Click replaces it with a resized copy that carries the
        /// fan payload.
        /// </summary>
        private static byte[] CMD_SetFanAdvanced = new byte[] { 0x00, 0x15 };

        /// <summary>
        /// Order matters: the TDP flag, support flags and ScenarioMode must be stored before
        /// checkOC_Satatus, because it reads all three to build tabs and sliders.
        /// </summary>
        public OC_OptionIntelligentPRC_Window(Visibility isSupportCPU, Visibility isSupportGPU, int Mode, bool isSupportTDP = false)
        {
            this.InitializeComponent();
            IsSupportTDP = isSupportTDP;
            // Applies the current UI language to this control's resources, including the core
            // label string used when naming the CPU sliders.
            C_Localization.ChangeToSelectedLanguage(C_Localization.GetCurrentUILanguageResourceName(), this);   // 切換介面語言走這行
            isSupCPU = isSupportCPU;
            isSupGPU = isSupportGPU;
            ScenarioMode = Mode;
            checkOC_Satatus();

            // Default_Temp supplies the temperature points that checkStatus uses to place the
            // twelve fan sliders; the fan row chosen next depends on the scenario and TDP support.
            string defalutTemp = CS_CommonAPI.C_Registry.GetKeyValue(@"Component\Base Module\Scenario\", "Default_Temp");
            string userFans = "";
            if (scenarioMode == 1)
            {
                userFans = CS_CommonAPI.C_Registry.GetKeyValue(@"Component\Base Module\Scenario\", "User_Fan");
                TDP_RB.Visibility = Visibility.Collapsed;
            }
            else if (IsSupportTDP)
            {
                TDP_RB.Visibility = Visibility.Visible;
                userFans = CS_CommonAPI.C_Registry.GetKeyValue(@"Component\Base Module\Scenario\", "Menu_Fan");

            }
            else
            {
                userFans = CS_CommonAPI.C_Registry.GetKeyValue(@"Component\Base Module\Scenario\", "High_Fan");
            }

            // With power-limit support, the PL sliders are filled from the Manual key; a missing
            // or non-numeric value gives 0 for that value, minimum or maximum.
            if (IsSupportTDP)
            {
                int pl = 0;
                int.TryParse(getReg("PL1"), out pl);
                uxPL1Slider.Value = pl;

                pl = 0;
                int.TryParse(getReg("PL2"), out pl);
                uxPL2Slider.Value = pl;

                pl = 0;
                int.TryParse(getReg("Max_PL1"), out pl);
                uxPL1Slider.Maximum = pl;

                pl = 0;
                int.TryParse(getReg("Max_PL2"), out pl);
                uxPL2Slider.Maximum = pl;

                pl = 0;
                int.TryParse(getReg("Min_PL1"), out pl);
                uxPL1Slider.Minimum = pl;

                pl = 0;
                int.TryParse(getReg("Min_PL2"), out pl);
                uxPL2Slider.Minimum = pl;

                // The coupling handlers are attached only after the stored values are loaded, so
                // the initial assignments are not adjusted by the PL1 <= PL2 rule.
                uxPL1Slider.ValueChanged += UxPL1Slider_ValueChanged;
                uxPL2Slider.ValueChanged += UxPL2Slider_ValueChanged; ;

                // Tab choice prefers CPU, then GPU, then Fan; the overclocking warning stays up
                // for the CPU and GPU tabs unless it was acknowledged, and it is hidden for the
                // Fan tab.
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

            // Fills the twelve fan sliders after the tabs are chosen; an empty or short registry
            // row makes int.Parse or the index throw here.
            checkStatus(defalutTemp, userFans);
            // This runs last, so when power limits are supported outside scenario 1 the Power Limit
            // tab ends up selected. The radio group OC_Tab unchecks the others.
            if (IsSupportTDP && scenarioMode != 1)
                TDP_RB.IsChecked = true;

        }



        /// <summary>
        /// Reads a value under the Manual key of the 32-bit registry view; a missing key makes
        /// GetValue return null, the ToString throws, and the catch turns that into an empty
        /// string.
        /// </summary>
        private static string getReg(string Key)
        {
            string re = "";
            try
            {
                re = Microsoft.Win32.Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\Manual", Key, "").ToString();
            }
            catch { }

            return re;
        }

        /// <summary>
        /// Hides the warning grid once the Warning flag is 1, the value that UxGetBtn_Click writes
        /// when the user acknowledges the warning.
        /// </summary>
        private void checkOverclockingWarning()
        {
            if (CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\Base Module\GeneralSetting", "Warning").ToString() == "1")
            {
                uxWarningGrid.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Both strings must hold at least twelve semicolon-separated integers: entries 0-5 feed
        /// the CPU fan grid and entries 6-11 feed the GPU fan grid.
        /// </summary>
        private void checkStatus(string temp, string userFan) //Integrate registry value to status
        {
            string[] value_1 = temp.Split(';');

            string[] value = userFan.Split(';');

            // 0 == 自動 1==手動
            int fanType = 2;

            // fanType stays 2 when the Fan value reads as -1; only a value of 1 hides the GPU fan
            // grid.
            if (CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\Base Module\GeneralSetting", "Fan") != -1)
            {
                fanType = CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\Base Module\GeneralSetting", "Fan");

            }

            if (fanType == 1)
            {
                uxGPU_Grid.Visibility = Visibility.Hidden;

            }

            // Each child of uxCPU_Grid and uxGPU_Grid must be a Grid whose first child is a
            // Slider, or the casts give null and the code throws.
            for (int i = 0; i < 6; i++)
            {
                Grid item = uxCPU_Grid.Children[i] as Grid;
                Slider sld = item.Children[0] as Slider;

                int temp_ = int.Parse(value_1[i]);
                // Temperatures at or below 40 are placed as 40, so the lowest point sits at X 76;
                // the raw value still goes to DataContext.
                if (int.Parse(value_1[i]) <= 40)
                {
                    temp_ = 40;
                }

                TransformGroup myTransformGroup = item.RenderTransform as TransformGroup;
                if (myTransformGroup != null)
                {
                    foreach (Transform transform in myTransformGroup.Children)
                    {
                        TranslateTransform translateTransform = transform as TranslateTransform;
                        if (translateTransform != null)
                        {
                            // Each degree above 40 moves the slider's grid 25 units right; for
                            // example, a temperature of 50 gives 76 + (50 - 40) * 25 = 326.
                            translateTransform.X = 76 + (temp_ - 40) * 25;
                        }
                    }
                }


                sld.DataContext = int.Parse(value_1[i]);
                // Outside scenario 1 the sliders get SliderStyle3, and in scenario 1 they get
                // SliderStyle1.
                if (scenarioMode != 1)
                {
                    Style SliderStyle = this.FindResource("SliderStyle3") as Style;
                    sld.Style = SliderStyle;
                }
                else
                {
                    Style SliderStyle = this.FindResource("SliderStyle1") as Style;
                    sld.Style = SliderStyle;
                }
                // The slider value comes from the fan row at the same index, while DataContext
                // holds the matching temperature.
                sld.Value = int.Parse(value[i]);



                // The GPU slider at the same index reads entry i + 6 of both rows.
                item = uxGPU_Grid.Children[i] as Grid;
                sld = item.Children[0] as Slider;

                temp_ = int.Parse(value_1[i + 6]);
                if (int.Parse(value_1[i + 6]) <= 40)
                {
                    temp_ = 40;
                }

                myTransformGroup = item.RenderTransform as TransformGroup;
                if (myTransformGroup != null)
                {
                    foreach (Transform transform in myTransformGroup.Children)
                    {
                        TranslateTransform translateTransform = transform as TranslateTransform;
                        if (translateTransform != null)
                        {
                            translateTransform.X = 76 + (temp_ - 40) * 25;
                        }
                    }
                }



                sld.Value = int.Parse(value[i + 6]);
                sld.DataContext = int.Parse(value_1[i + 6]);

                if (scenarioMode != 1)
                {
                    Style SliderStyle = this.FindResource("SliderStyle3") as Style;
                    sld.Style = SliderStyle;
                }
                else
                {
                    Style SliderStyle = this.FindResource("SliderStyle1") as Style;
                    sld.Style = SliderStyle;
                }

            }
        }
        public void changeLanguage()
        {
            C_Localization.ChangeToSelectedLanguage(C_Localization.GetCurrentUILanguageResourceName(), this);
        }
        /// <summary>
        /// Re-runs tab setup after TDP support is known. The argument decides only whether the
        /// power-limit tab is shown; the fan-row choice below still reads the IsSupportTDP field
        /// set in the constructor.
        /// </summary>
        public void SupportTDP(bool isSupportTDP = false)
        {
            if (isSupportTDP)
            {
                string defalutTemp = CS_CommonAPI.C_Registry.GetKeyValue(@"Component\Base Module\Scenario\", "Default_Temp");
                string userFans = "";
                if (scenarioMode == 1)
                {
                    userFans = CS_CommonAPI.C_Registry.GetKeyValue(@"Component\Base Module\Scenario\", "User_Fan");
                }

                else if (IsSupportTDP)
                {
                    userFans = CS_CommonAPI.C_Registry.GetKeyValue(@"Component\Base Module\Scenario\", "Menu_Fan");
                }
                else
                {
                    userFans = CS_CommonAPI.C_Registry.GetKeyValue(@"Component\Base Module\Scenario\", "High_Fan");

                }
                checkStatus(defalutTemp, userFans);

                // Outside scenario 1, only the power-limit tab stays visible and selected, and the
                // method returns before the CPU/GPU/Fan selection below.
                if (scenarioMode != 1)
                {
                    TDP_RB.Visibility = Visibility.Visible;
                    GPU_RB.Visibility = Visibility.Collapsed;
                    CPU_RB.Visibility = Visibility.Collapsed;
                    TDP_RB.IsChecked = true;
                    return;
                }
                else
                {
                    TDP_RB.Visibility = Visibility.Collapsed;
                }
            }
            else
            {
                TDP_RB.Visibility = Visibility.Collapsed;
            }
            // Falls back through CPU, GPU and Fan in that order and checks the first one that is
            // supported.
            if (isSupCPU == Visibility.Visible)
            {

                CPU_RB.Visibility = Visibility.Visible;
                CPU_RB.IsChecked = true;
            }
            else if (isSupGPU == Visibility.Visible)
            {
                GPU_RB.Visibility = Visibility.Visible;
                GPU_RB.IsChecked = true;
            }
            else
            {
                Fan_RB.IsChecked = true;
            }
        }
        /// <summary>
        /// Rebuilds the CPU core sliders and reloads the GPU and power-limit values for the current
        /// ScenarioMode, then finishes with checkFan; both the constructor and UxDiscardBtn_Click
        /// call it.
        /// </summary>
        public void checkOC_Satatus()
        {
            if (ScenarioMode == 5)  //高效模式
            {
                uxHightModeSP.Visibility = Visibility.Hidden;
            }
            // The core panel is cleared and the core count reset before counting, so repeated
            // calls do not add duplicate sliders or a doubled count.
            if (isSupCPU == Visibility.Visible)
            {
                uxCPU_WP.Children.Clear();
                coreCount = 0;
                //Preset register   
                int cpu_Max;
                int cpu_Min;
                ManagementObjectSearcher mSearcher = new ManagementObjectSearcher("Select * from Win32_Processor");
                // NumberOfCores is summed over every processor that WMI reports, so a machine with
                // two sockets gets sliders for both.
                foreach (ManagementObject result in mSearcher.Get())
                {
                    coreCount += Convert.ToInt32(result["NumberOfCores"]);
                }
                cpu_Max = CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\Base Module\Scenario\", "CPU_Maximum");
                cpu_Min = CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\Base Module\Scenario\", "CPU_Minimum");
                // One slider per core, named with the localized core label plus the index; for
                // example, core 3 gets the label followed by 3, using High_CPU_Core_3 in scenario
                // 1 and User_CPU_Core_3 otherwise.
                for (int desCore = 0; desCore < coreCount; desCore++)
                {
                    int temp;

                    if (ScenarioMode == 1)
                    {
                        temp = CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\Base Module\Scenario\", $"High_CPU_Core_{desCore}");
                    }
                    else
                    {
                        temp = CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\Base Module\Scenario\", $"User_CPU_Core_{desCore}");
                        // uxHightModeSP is collapsed outside scenario 1 only when at least one
                        // core slider is built.
                        uxHightModeSP.Visibility = Visibility.Collapsed;
                    }
                    uxSliderControl cccpu11 = new uxSliderControl();
                    cccpu11.Width = 550;
                    cccpu11.Height = 165;
                    Thickness m4 = new Thickness(78, 0, 0, 90);
                    cccpu11.Margin = m4;
                    cccpu11.Name1 = $"{this.TryFindResource("String_CPU_Core1")}" + desCore;
                    cccpu11.MinValue = cpu_Min;
                    cccpu11.MaxValue = cpu_Max;
                    cccpu11.PerValue = temp;
                    uxCPU_WP.Children.Add(cccpu11);
                }
                // In scenario 1 the CPU tab is shown; otherwise it is collapsed only when TDP is
                // supported, and it keeps its current visibility in the remaining case.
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
                //Power
                if (ScenarioMode != 1)
                {
                    uxSlider.Value = CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\Base Module\Manual\", "Dynamic");
                    uxSlider1.Value = CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\Base Module\Manual\", "Thermal");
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

            // Outside scenario 1 the PL sliders reload PL1 and PL2, with 0 for a missing or
            // non-numeric value.
            if (ScenarioMode != 1)
            {
                int pl = 0;
                int.TryParse(getReg("PL1"), out pl);
                uxPL1Slider.Value = pl;

                pl = 0;
                int.TryParse(getReg("PL2"), out pl);
                uxPL2Slider.Value = pl;

            }

            checkFan();
        }
        /// <summary>
        /// Selects the fan-mode radio button from the stored Fan value: 0 selects Auto, 1 selects
        /// Advanced and 2 selects Cooler Boost. Outside scenario 1 the value 3 also selects
        /// Advanced, and any other value leaves the buttons as they are.
        /// </summary>
        public void checkFan()
        {
            if (ScenarioMode == 1)
            {
                int scenario = CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\Base Module\1_Scenario\", "Fan");
                switch (scenario)
                {
                    case 0:
                        uxAutoRB.IsChecked = true;
                        break;
                    case 2:
                        uxCoolerBoostRB.IsChecked = true;
                        break;
                    case 1:
                        uxAdvancedRB.IsChecked = true;
                        break;
                }
            }
            else
            {

                int scenario = CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\Base Module\3_Scenario\", "Fan");
                switch (scenario)
                {
                    case 0:
                        uxAutoRB.IsChecked = true;
                        break;
                    case 2:
                        uxCoolerBoostRB.IsChecked = true;
                        break;
                    case 1:
                        uxAdvancedRB.IsChecked = true;
                        break;
                    case 3:
                        uxAdvancedRB.IsChecked = true;
                        break;
                }
            }
        }
        /// <summary>
        /// Saves the twelve fan slider values. The power-limit and GPU values are written only in
        /// scenario 3, before the fan command is sent.
        /// </summary>
        private void UxSaveBtn_Click(object sender, RoutedEventArgs e)
        {

            fanValue = new Scenario_FanAdvanced();
            string cpu = "";
            string gpu = "";


            // Builds "c0;...;c5;" from the CPU sliders and "g0;...;g5" from the GPU sliders; the
            // CPU part keeps its trailing semicolon, so joining the two gives twelve values in the
            // order checkStatus reads back.
            for (int i = 0; i < 6; i++)
            {
                Grid item = uxCPU_Grid.Children[i] as Grid;
                Slider sld = item.Children[0] as Slider;
                cpu = cpu + sld.Value + ";";
                item = uxGPU_Grid.Children[i] as Grid;
                sld = item.Children[0] as Slider;
                gpu = gpu + sld.Value + ";";
            }
            gpu = gpu.TrimEnd(';');
            fanValue.Advanced = cpu + gpu;
            // The JSON text is sent as ASCII bytes, so any non-ASCII character in it would turn
            // into a question mark.
            byte[] sendFansValue = Encoding.ASCII.GetBytes(CS_CommonAPI.EX_JSON.JSONSerializer(fanValue));

            // ipc傳送顯存和Power值

            if (ScenarioMode == 3)
            {
                // Each value is written through the pipe client to the Manual key; IntPtr.Zero is
                // passed as the connection argument.
                NamedPipeClientLib.NativeNamedPipeClient.ConnectNamedPipeServer(IntPtr.Zero);
                NamedPipeClientLib.NativeNamedPipeClient.WriteRegistry(NamedPipeClientLib.NativeNamedPipeClient.RegistryRoot.LocalMachine, @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\Manual", "PL1", uxPL1Slider.Value.ToString());
                NamedPipeClientLib.NativeNamedPipeClient.WriteRegistry(NamedPipeClientLib.NativeNamedPipeClient.RegistryRoot.LocalMachine, @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\Manual", "PL2", uxPL2Slider.Value.ToString());
                NamedPipeClientLib.NativeNamedPipeClient.WriteRegistry(NamedPipeClientLib.NativeNamedPipeClient.RegistryRoot.LocalMachine, @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\Manual", "Dynamic", uxSlider.Value.ToString());
                NamedPipeClientLib.NativeNamedPipeClient.WriteRegistry(NamedPipeClientLib.NativeNamedPipeClient.RegistryRoot.LocalMachine, @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\Manual", "Thermal", uxSlider1.Value.ToString());

                // Blocks the calling UI thread for about one second, because the condition never
                // becomes true and SpinUntil returns only at its timeout.
                SpinWait.SpinUntil(() => false, 1000);
            }

            // Array.Resize keeps the two header bytes and sets the length to 2 plus the payload
            // size; for example, a 40-byte payload gives a 42-byte command. The copy then fills
            // bytes 2 onward, so each save sends exactly its own payload.
            Array.Resize(ref CMD_SetFanAdvanced, 2 + sendFansValue.Length);
            Array.Copy(sendFansValue, 0, CMD_SetFanAdvanced, 2, sendFansValue.Length);
            CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, CMD_SetFanAdvanced);

            // Hides the pop-up and tells MainUI to remove its mask, the same ending as
            // UxClose_Click.
            this.Visibility = Visibility.Collapsed;
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
        }
        /// <summary>
        /// Restores the controls from the registry. checkOC_Satatus already runs checkFan, so the
        /// fan-mode switch below gives the same selection again before the fan sliders are
        /// reloaded.
        /// </summary>
        private void UxDiscardBtn_Click(object sender, RoutedEventArgs e)
        {

            checkOC_Satatus();

            if (ScenarioMode == 1)
            {
                int scenario = CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\Base Module\1_Scenario\", "Fan");
                switch (scenario)
                {
                    case 0:
                        uxAutoRB.IsChecked = true;
                        break;
                    case 2:
                        uxCoolerBoostRB.IsChecked = true;
                        break;
                    case 1:
                        uxAdvancedRB.IsChecked = true;
                        break;
                }
            }
            else
            {

                int scenario = CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\Base Module\3_Scenario\", "Fan");
                switch (scenario)
                {
                    case 0:
                        uxAutoRB.IsChecked = true;
                        break;
                    case 2:
                        uxCoolerBoostRB.IsChecked = true;
                        break;
                    case 1:
                        uxAdvancedRB.IsChecked = true;
                        break;
                    case 3:
                        uxAdvancedRB.IsChecked = true;
                        break;

                }
            }

            string defalutTemp = CS_CommonAPI.C_Registry.GetKeyValue(@"Component\Base Module\Scenario\", "Default_Temp");
            string userFans = "";
            if (scenarioMode == 1)
            {
                userFans = CS_CommonAPI.C_Registry.GetKeyValue(@"Component\Base Module\Scenario\", "User_Fan");
            }

            else if (IsSupportTDP)
            {
                userFans = CS_CommonAPI.C_Registry.GetKeyValue(@"Component\Base Module\Scenario\", "Menu_Fan");
            }
            else
            {
                userFans = CS_CommonAPI.C_Registry.GetKeyValue(@"Component\Base Module\Scenario\", "High_Fan");

            }
            checkStatus(defalutTemp, userFans);

        }
        /// <summary>
        /// Resets only the tabs whose radio button is checked, loading preset values rather than
        /// the saved ones.
        /// </summary>
        private void UxDefaultBtn_Click(object sender, RoutedEventArgs e)
        {
            if (isSupCPU == Visibility.Visible)
            {
                if (CPU_RB.IsChecked == true)
                {
                    uxCPU_WP.Children.Clear();
                    //Preset register   
                    int cpu_Max;
                    int cpu_Min;

                    cpu_Max = CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\Base Module\Scenario\", "CPU_Maximum");
                    cpu_Min = CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\Base Module\Scenario\", "CPU_Minimum");

                    // Uses the coreCount from the last checkOC_Satatus; each slider gets the
                    // CPU_Preset value for its index and a larger size and margin than the sliders
                    // checkOC_Satatus builds.
                    for (int desCore = 0; desCore < coreCount; desCore++)
                    {
                        int temp = CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\Base Module\Scenario\", "CPU_Preset" + desCore);


                        uxSliderControl cccpu11 = new uxSliderControl();
                        cccpu11.Width = 802;
                        cccpu11.Height = 128;
                        Thickness m4 = new Thickness(100, 0, 50, 90);
                        cccpu11.Margin = m4;
                        cccpu11.Name1 = $"{this.TryFindResource("String_CPU_Core1")}" + desCore;
                        cccpu11.MinValue = cpu_Min;
                        cccpu11.MaxValue = cpu_Max;
                        cccpu11.PerValue = temp;
                        uxCPU_WP.Children.Add(cccpu11);
                    }
                }
            }
            if (GPU_RB_PRC.IsChecked == true)
            {
                //Power
                uxSlider.Value = CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\Base Module\Manual\", "Defalut_Dynamic");
                uxSlider1.Value = CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\Base Module\Manual\", "Defalut_Thermal");
            }
            // For the Fan tab, the mode goes to Auto and the sliders load the Default_Fan row,
            // which checkStatus splits like any other fan row.
            if (Fan_RB.IsChecked == true)
            {
                uxAutoRB.IsChecked = true;
                string defalutTemp = CS_CommonAPI.C_Registry.GetKeyValue(@"Component\Base Module\Scenario\", "Default_Temp");
                string userFans = CS_CommonAPI.C_Registry.GetKeyValue(@"Component\Base Module\Scenario\", "Default_Fan");
                checkStatus(defalutTemp, userFans);
            }

            // For the power-limit tab, the sliders load the default PL values from the Manual key,
            // with 0 when a value is missing. The PL handlers may raise PL2 or lower PL1 to keep
            // PL1 at or below PL2.
            if (TDP_RB.IsChecked == true)
            {
                int pl = 0;
                int.TryParse(getReg("Defalut_PL1"), out pl);
                uxPL1Slider.Value = pl;

                pl = 0;
                int.TryParse(getReg("Defalut_PL2"), out pl);
                uxPL2Slider.Value = pl;

            }



        }
        /// <summary>
        /// Closes without saving; the controls keep their edits until Discard or a reload runs.
        /// </summary>
        private void UxClose_Click(object sender, RoutedEventArgs e)
        {
            this.Visibility = Visibility.Collapsed;
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
        }
        /// <summary>
        /// Arrow buttons step a slider by 1: the right button stops at Maximum and the left button
        /// stops at 0, while the slider itself still limits the value to its Minimum.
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

        private void UxGetBtn_Click(object sender, RoutedEventArgs e)
        {
            //Ipc通知客戶端Prc更新
            NamedPipeClientLib.NativeNamedPipeClient.WriteRegistry(NamedPipeClientLib.NativeNamedPipeClient.RegistryRoot.LocalMachine, @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GeneralSetting", "Warning", "1");

            uxWarningGrid.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Keeps PL1 at or below PL2; for example, moving PL1 to 60 while PL2 is 50 raises PL2 to
        /// 60.
        /// </summary>
        private void UxPL1Slider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (uxPL1Slider.Value > uxPL2Slider.Value)
            {
                uxPL2Slider.Value = uxPL1Slider.Value;
            }

        }

        /// <summary>
        /// Mirror rule for PL2: lowering it below PL1 pulls PL1 down to the same value. Each
        /// handler changes the other slider only in the direction that already satisfies the other
        /// handler, so they do not bounce back and forth.
        /// </summary>
        private void UxPL2Slider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (uxPL2Slider.Value < uxPL1Slider.Value)
            {
                uxPL1Slider.Value = uxPL2Slider.Value;
            }
        }

        /// <summary>
        /// Same one-step arrow rule as the GPU buttons, applied to the power-limit sliders.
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

        /// <summary>
        /// Applies the theme to this control and then to each per-core slider; every child of
        /// uxCPU_WP must be a uxSliderControl, or the foreach cast throws.
        /// </summary>
        public void ChengeUI_Color(bool isDark)
        {
            C_Localization.ChangeUI_Color(isDark, this);

            foreach (uxSliderControl uC_FanSliderControl in uxCPU_WP.Children)
            {
                uC_FanSliderControl.ChengeUI_Color(isDark);
            }
        }
        /// <summary>
        /// Same two-step theming as ChengeUI_Color, using the NORDEVEX color set.
        /// </summary>
        public void ChengeUI_NORDEVEXColor(bool isDark)
        {
            C_Localization.ChangeUI_NORDEVEX_Color(isDark, this);

            foreach (uxSliderControl uC_FanSliderControl in uxCPU_WP.Children)
            {
                uC_FanSliderControl.ChengeUI_NORDEVEXColor(isDark);
            }
        }

        /// <summary>
        /// Empty handler wired to the popup's Closed event; closing the popup does nothing here.
        /// </summary>
        private void UxPopup5_Closed(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Empty click handler; clicking this header does nothing here.
        /// </summary>
        private void HeaderSite_Click_6(object sender, RoutedEventArgs e)
        {

        }
    }
}
