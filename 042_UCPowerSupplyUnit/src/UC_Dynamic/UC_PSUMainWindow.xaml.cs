/*
 * Code-behind for a user control that monitors and configures a power supply by sending text
 * commands through SendCMD. It shows live rail voltages, currents, power, efficiency, temperature
 * and fan speed, and it applies rail-protection and fan-mode choices. On first load a background
 * thread runs ScanDev, which reads the device settings and retries when the device is missing.
 * ScanDev then starts Monitor, a polling loop that hands each sample to GetPSUData on the UI
 * thread. A one-minute DispatcherTimer reloads usage statistics with ProfileRead and redraws the
 * chart and totals. Choices made in the UI go to the device as JSON, and the fan mode and value
 * are also kept in an INI profile so they can be sent again on the next load.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using System.Threading;
using System.ComponentModel;
using System.Management;
using System.IO;
using System.Diagnostics;
using Microsoft.Win32.SafeHandles;
using CS_CommonAPI;
using System.Windows.Automation;

namespace UC_Dynamic
{
    /// <summary>
    /// UC_PSUMainWindow.xaml 的互動邏輯
    /// </summary>
    public partial class UC_PSUMainWindow : UserControl
    {
        /// <summary>
        /// Dashboard page created in the constructor. CheckDisplayDeviceType and
        /// Calculator_Temperature change the visibility of its elements, so it must exist before
        /// either of them runs.
        /// </summary>
        public UC_Dashboard_Page _UC_Dashboard_Page;
        public static string sStyleKind = "Gaming";
        public static int iPageIndex = 0;
        public bool bConnected = false;
        /// <summary>
        /// Pause in milliseconds between polls in Monitor, so a sample is read about every three
        /// seconds plus the time the commands take.
        /// </summary>
        int Interval = 3000;
        /// <summary>
        /// Fan mode sent to the device: 1 for performance and 3 for customized. It is 0 when
        /// LoadFanSetting found no saved mode, and that value lets ScanDev adopt the mode the
        /// device reports.
        /// </summary>
        private byte Mode;
        /// <summary>
        /// Guards the one-time work in UserControl_Loaded, so the scan thread starts once and the
        /// timer Tick handler is attached once even when the control is loaded again.
        /// </summary>
        private bool bFirstLoad = true;
        /// <summary>
        /// True until the first sample reaches GetPSUData. That call syncs the rail and fan toggles
        /// with the stored flags and then clears this field.
        /// </summary>
        private bool UIfirstload = true;
        /// <summary>
        /// Alert codes in the GetPSUAlert status array are cast to this enum, so member order fixes
        /// the codes: OVP_12V is 0 and AC is 17. Inserting or reordering members changes which name
        /// a toast shows.
        /// </summary>
        private enum AlertStatus : byte
        {
            OVP_12V,
            OVP_5V,
            OVP_3_3V,
            UVP_12V,
            UVP_5V,
            UVP_3_3V,
            OCP_12V,
            OCP_5V,
            OCP_3_3V,
            OCP_12V1,
            OCP_12V2,
            OCP_12V3,
            OCP_12V4,
            OCP_12V5,
            OPP,
            OTP,
            Fan,
            AC,
        }
        /// <summary>
        /// Parameterless delegate used to pass ShowLoadingPage and HiddenLoadingPage to
        /// Dispatcher.Invoke from the background threads.
        /// </summary>
        private delegate void UpdateUIDispatcherDelegate();
        public const int PAGE_MAIN = 0;
        public const int PAGE_DASHBOARD = 1;
        /// <summary>
        /// Last nonzero power, efficiency and temperature readings, because GetPSUData keeps the
        /// previous value when the device reports 0. The temperature starts at 100, so before any
        /// sample the display shows 100, or 212 in Fahrenheit.
        /// </summary>
        public double dPowerOut_tfr = 0;
        public double dEff_tfr = 0;
        public double dTempValue_tfr = 100;
        /// <summary>
        /// Rail protection choice. bDCOutput_MultiSingle is the pending selection (true for multi
        /// rail), and the _Style flag is the choice last applied. Clicking a toggle shows Apply
        /// only while the two differ.
        /// </summary>
        private bool bDCOutput_MultiSingle = false;
        private bool bDCOutput_MultiSingle_Style = false;
        /// <summary>
        /// Cached rail readings from the last sample. cb_DC_Output_SelectionChanged shows the 12V,
        /// 5V and 3V totals from these when the selection changes.
        /// </summary>
        public double dDCout12V = 0;
        private double dDCout12I = 0;
        public double dDCout5V = 0;
        private double dDCout5I = 0;
        public double dDCout3V = 0;
        private double dDCout3I = 0;
        public double dDCout12V2V = 0;
        public double dDCout12V2I = 0;
        public double dDCout12V3V = 0;
        public double dDCout12V3I = 0;
        public double dDCout12V4V = 0;
        public double dDCout12V4I = 0;
        public double dDCout12V5V = 0;
        public double dDCout12V5I = 0;
        /// <summary>
        /// Count of consecutive samples in which power, efficiency or temperature read 0. Monitor
        /// drops such samples until the fifth one.
        /// </summary>
        private int CountData = 0;
        /// <summary>
        /// Fan speed in RPM from the last sample. The read-only bar width is 335 × rpm / 2500.
        /// </summary>
        public double dFanSpeed_tfr = 0;
        /// <summary>
        /// Fan mode flags. bFanSpeed_Cus is the chosen mode (true for customized), and the _Style
        /// flag is the mode last applied to the controls. Clicking a toggle shows Apply only while
        /// they differ.
        /// </summary>
        private bool bFanSpeed_Cus = false;
        private bool bFanSpeed_Cus_Style = false;
        /// <summary>
        /// Duty value sent with the customized fan mode; SendFanSetting converts it to a byte.
        /// </summary>
        private double dFanSpeed_Actual;
        /// <summary>
        /// Usage statistics from the GetProfileData reply, keyed by name. The chart reads its last
        /// eight values by position, so it needs at least eight entries.
        /// </summary>
        private Dictionary<string, float> Profile_Data;

        /// <summary>
        /// Slider value restored when the user switches fan mode. Change_FanMode_Style records it
        /// from the slider before it changes the controls.
        /// </summary>
        private double dFanSpeed_Custom = 50;
        private double dFanSpeed_Duty_Calc = 35;

        public ResourceDictionary resLanguageDictionary = new ResourceDictionary();
        public ResourceDictionary resCustomStyleDictionary = new ResourceDictionary();
        public ResourceDictionary resImageDictionary = new ResourceDictionary();
        public DateTime _dateTime = DateTime.Now;
        public Storyboard story = new Storyboard();

        /// <summary>
        /// Display LCID that picks the language resource file. It is replaced by 1033 when that
        /// file cannot be loaded.
        /// </summary>
        public uint iSystemDefaultLangID = DataCenter.PlatformInfo.DisplayLCID;

        public UC_PSUMainWindow()
        {
            InitializeComponent();

            try
            {
                // Setting Source loads the dictionary at once, so a missing language file throws
                // here and the catch falls back to the 1033 file.
                resLanguageDictionary.Source = new Uri(string.Format("pack://application:,,,/UC_Power Supply Unit;Component/Resources/Langs/{0}.xaml", (uint)iSystemDefaultLangID), UriKind.RelativeOrAbsolute);
                Log.RecordLogWriter("Lang: " + iSystemDefaultLangID.ToString());
            }
            catch (Exception ex)
            {
                try
                {
                    resLanguageDictionary.Source = new Uri("pack://application:,,,/UC_Power Supply Unit;Component/Resources/Langs/1033.xaml", UriKind.RelativeOrAbsolute);
                    iSystemDefaultLangID = 1033;
                    Log.RecordLogWriter("Use default Lang: " + iSystemDefaultLangID.ToString());
                }
                catch (Exception ex2)
                {
                    Log.RecordLogWriter("Lang error", true);
                }
            }

            // Merged into this control's resources so that TryFindResource in
            // Calculator_Temperature can find the unit strings.
            if (resLanguageDictionary.Source != null)
            {
                this.Resources.MergedDictionaries.Add(resLanguageDictionary);
            }

            if (resCustomStyleDictionary.Source != null)
            {
                this.Resources.MergedDictionaries.Add(resCustomStyleDictionary);
            }

            try
            {
                // UI_Platform values 1 to 4 choose the image set. Any other value leaves Source
                // unset, so no image dictionary is merged below.
                if (DataCenter.PlatformInfo.UI_Platform == 1)
                {
                    resImageDictionary.Source = new Uri("pack://application:,,,/UC_Power Supply Unit;Component/Resources/Img/GamingImage.xaml", UriKind.RelativeOrAbsolute);
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 2)
                {
                    resImageDictionary.Source = new Uri("pack://application:,,,/UC_Power Supply Unit;Component/Resources/Img/PrestigeImage.xaml", UriKind.RelativeOrAbsolute);
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 3)
                {
                    resImageDictionary.Source = new Uri("pack://application:,,,/UC_Power Supply Unit;Component/Resources/Img/EVA_Dark.xaml", UriKind.RelativeOrAbsolute);
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 4)
                {
                    resImageDictionary.Source = new Uri("pack://application:,,,/UC_Power Supply Unit;Component/Resources/Img/EVA_Light.xaml", UriKind.RelativeOrAbsolute);
                }
            }
            catch (Exception ex)
            {
                // If loading the chosen image set fails, the PrestigeImage dictionary is used
                // instead.
                resImageDictionary.Source = new Uri("pack://application:,,,/UC_Power Supply Unit;Component/Resources/Img/PrestigeImage.xaml", UriKind.RelativeOrAbsolute);
            }

            if (resImageDictionary.Source != null)
            {
                this.Resources.MergedDictionaries.Add(resImageDictionary);
            }

            // Copies the platform temperature unit, because Calculator_Temperature reads
            // DataCenter.PELRAVELTempUnit and not the platform value.
            DataCenter.PELRAVELTempUnit = DataCenter.PlatformInfo.Degree_Temperature;

            //Dashboard
            _UC_Dashboard_Page = new UC_Dashboard_Page(this);
            cv_Dashboard_Page.Children.Add(_UC_Dashboard_Page);

            //Display text information
            CheckDisplayDeviceType();

            //Connected device
            ConnectedInit();

            //2020 03/25 Loading Icon Rotation animation set up
            DoubleAnimation _Animation = new DoubleAnimation(0, 3600, new Duration(TimeSpan.FromSeconds(20)));
            // Rotating LCD_Loading from 0 to 3600 degrees over 20 seconds makes ten turns, or 180
            // degrees per second, repeated forever.
            RotateTransform _RotateTransform = new RotateTransform();
            LCD_Loading.RenderTransform = _RotateTransform;
            Storyboard.SetTarget(_Animation, LCD_Loading);
            Storyboard.SetTargetProperty(_Animation, new PropertyPath("RenderTransform.Angle"));
            _Animation.RepeatBehavior = RepeatBehavior.Forever;         // 动画重复行为： 重复    

            // The animation is only stored here; ShowLoadingPage starts it and HiddenLoadingPage
            // stops it.
            story.Children.Add(_Animation);
        }

        /// <summary>
        /// deviceModel 0 or 1 picks the title suffix and shows the matching dashboard grid; any
        /// other value leaves the title and grids as they are. This runs from the constructor and
        /// again on every Loaded.
        /// </summary>
        private void CheckDisplayDeviceType()
        {
            if (resLanguageDictionary != null)
            {
                switch (DataCenter.deviceModel)
                {
                    case 0:
                        {
                            // The title is the localized Str_lb_PSU string followed by the model
                            // text.
                            tb_Title_Name.Text = resLanguageDictionary["Str_lb_PSU"] + " - MEG Ai1000P PCIE5";
                            _UC_Dashboard_Page.gr_OW_1000.Visibility = Visibility.Visible;
                            _UC_Dashboard_Page.gr_OW_1300.Visibility = Visibility.Collapsed;
                        }
                        break;
                    case 1:
                        {
                            tb_Title_Name.Text = resLanguageDictionary["Str_lb_PSU"] + " - MEG Ai1300P PCIE5";
                            _UC_Dashboard_Page.gr_OW_1000.Visibility = Visibility.Collapsed;
                            _UC_Dashboard_Page.gr_OW_1300.Visibility = Visibility.Visible;
                        }
                        break;
                }
            }
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // One-time setup. The saved fan setting is loaded and sent before ScanDev starts, so
            // ScanDev sees Mode 1 or 3 and keeps it instead of adopting the device mode. The Tick
            // handler is attached only here because Loaded can fire again after Unloaded.
            if (bFirstLoad == true)
            {
                LoadFanSetting();
                // ScanDev can block for about 45 seconds while it retries, and it may start
                // Monitor. It therefore runs on a background thread that does not keep the process
                // alive.
                new Thread(ScanDev) { IsBackground = true }.Start();
                // Smart fan
                _timerProfile.Interval = new TimeSpan(0, 0, 1, 0);
                _timerProfile.Tick += _timerProfile_Tick;
                bFirstLoad = false;
            }
            Canvas_SmartMode.Visibility = Visibility.Visible;
            CheckDisplayDeviceType();
            // Refreshed on every load, so figures appear at once instead of after the first tick.
            // ProfileRead sends its command synchronously on the UI thread.
            ProfileRead();
            UpdateCalculateData();
            UpdateGraphic();
            // Restarted on every load because UserControl_Unloaded stops it.
            _timerProfile.Start();
            //Temperature
            Calculator_Temperature();
        }

        public DispatcherTimer _timerProfile = new DispatcherTimer();

        public Thread Thread_Monitor;

        //Smart fan
        View_SamrtFAN _View_SamrtFAN = new View_SamrtFAN();

        //INI File Process
        INI ini = new INI("Profile.cfg");

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            // Only the one-minute refresh stops here; the polling thread keeps running while the
            // control is unloaded.
            _timerProfile.Stop();
        }

        private void UserControl_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
        }

        private void Bt_Dashboard_Click(object sender, RoutedEventArgs e)
        {
            cv_Dashboard_Page.Visibility = Visibility.Visible;
        }

        private void Bt_Temperature_Click(object sender, RoutedEventArgs e)
        {
            Calculator_Temperature();
        }

        private void Calculator_Temperature()
        {
            // PELRAVELTempUnit 0 is Celsius and 1 is Fahrenheit. Any other value shows Celsius and
            // leaves the dashboard markers unchanged.
            if (DataCenter.PELRAVELTempUnit == 0)
            {
                // Convert.ToInt32 rounds halves to even, so 36.5 shows as 36, while the Fahrenheit
                // branch rounds halves away from zero.
                tb_content_Value_Temperature.Text = Convert.ToInt32(dTempValue_tfr).ToString();
                tb_Temperature_Unit.Text = TryFindResource("Str_tb_Unit_Celsius") as string;
                _UC_Dashboard_Page.tb_content_Mark_Temperature_F.Visibility = Visibility.Collapsed;
                _UC_Dashboard_Page.tb_content_Mark_Temperature_F_Upper_Limit.Visibility = Visibility.Collapsed;
                _UC_Dashboard_Page.tb_content_Mark_Temperature_F_Lower_Limit.Visibility = Visibility.Collapsed;
                _UC_Dashboard_Page.tb_content_Mark_Temperature_C.Visibility = Visibility.Visible;
                _UC_Dashboard_Page.tb_content_Mark_Temperature_C_Upper_Limit.Visibility = Visibility.Visible;
                _UC_Dashboard_Page.tb_content_Mark_Temperature_C_Lower_Limit.Visibility = Visibility.Visible;
            }
            else if (DataCenter.PELRAVELTempUnit == 1)
            {
                // Example: 40 °C gives 40 × 9 / 5 + 32 = 104, and 36.5 °C gives 97.7, shown as 98.
                tb_content_Value_Temperature.Text = Math.Round((dTempValue_tfr * 9 / 5) + 32, 0, MidpointRounding.AwayFromZero).ToString();
                tb_Temperature_Unit.Text = TryFindResource("Str_tb_Unit_Fahrenheit") as string;
                _UC_Dashboard_Page.tb_content_Mark_Temperature_F.Visibility = Visibility.Collapsed;
                _UC_Dashboard_Page.tb_content_Mark_Temperature_F.Visibility = Visibility.Visible;
                _UC_Dashboard_Page.tb_content_Mark_Temperature_F_Upper_Limit.Visibility = Visibility.Visible;
                _UC_Dashboard_Page.tb_content_Mark_Temperature_F_Lower_Limit.Visibility = Visibility.Visible;
                _UC_Dashboard_Page.tb_content_Mark_Temperature_C.Visibility = Visibility.Collapsed;
                _UC_Dashboard_Page.tb_content_Mark_Temperature_C_Upper_Limit.Visibility = Visibility.Collapsed;
                _UC_Dashboard_Page.tb_content_Mark_Temperature_C_Lower_Limit.Visibility = Visibility.Collapsed;
            }

            else
            {
                tb_content_Value_Temperature.Text = Convert.ToInt32(dTempValue_tfr).ToString();
                tb_Temperature_Unit.Text = TryFindResource("Str_tb_Unit_Celsius") as string;
            }
        }

        #region DC Output

        /// <summary>
        /// Runs when either rail toggle is clicked. It updates only the pending choice, the visible
        /// grid and the Apply button; nothing is sent to the device until Apply.
        /// </summary>
        private void bt_DCOutput_MultiSingleRail_Click(object sender, RoutedEventArgs e)
        {
            // ToString of a ComboBoxItem gives its type name, a colon and its content. Removing
            // the prefix leaves the content, which is compared with "12V" below.
            string DC_ouput_tag = cb_DC_Output.SelectedValue.ToString();
            DC_ouput_tag = DC_ouput_tag.Replace("System.Windows.Controls.ComboBoxItem: ", "");

            // With multi rail checked, the per-rail 12V grid shows only when 12V is selected; for
            // other selections the total grid stays.
            if (bt_DCOutput_MultiRail.IsChecked == true)
            {
                bDCOutput_MultiSingle = true;

                if (DC_ouput_tag == "12V")
                {
                    gr_DC_Output_12V.Visibility = Visibility.Visible;
                    gr_DC_Output_Total.Visibility = Visibility.Hidden;
                }
                else
                {
                    gr_DC_Output_12V.Visibility = Visibility.Hidden;
                    gr_DC_Output_Total.Visibility = Visibility.Visible;
                }

                // Here multi rail is checked. If the applied style is already multi rail, only the
                // disabled Applied button shows; otherwise Apply is offered.
                if (bDCOutput_MultiSingle_Style == true)
                {
                    bt_DC_Output_Apply.Visibility = Visibility.Hidden;
                    bt_DC_Output_Applied.Visibility = Visibility.Visible;
                    bt_DC_Output_Applied.IsEnabled = false;
                }
                else
                {
                    bt_DC_Output_Apply.Visibility = Visibility.Visible;
                    bt_DC_Output_Applied.Visibility = Visibility.Hidden;
                }
            }
            else
            {
                bDCOutput_MultiSingle = false;
                gr_DC_Output_12V.Visibility = Visibility.Hidden;
                gr_DC_Output_Total.Visibility = Visibility.Visible;

                // Mirror of the branch above: single rail is pending, so Apply shows when the
                // applied style is multi rail.
                if (bDCOutput_MultiSingle_Style == true)
                {
                    bt_DC_Output_Apply.Visibility = Visibility.Visible;
                    bt_DC_Output_Applied.Visibility = Visibility.Hidden;
                }
                else
                {
                    bt_DC_Output_Apply.Visibility = Visibility.Hidden;
                    bt_DC_Output_Applied.Visibility = Visibility.Visible;
                    bt_DC_Output_Applied.IsEnabled = false;
                }
            }
        }

        /// <summary>
        /// The selected item's Tag is "12", "5" or "3". The per-rail grid shows only for 12 with
        /// multi rail checked; otherwise the total grid shows the cached values for that rail.
        /// </summary>
        private void cb_DC_Output_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            object tag = (sender as ComboBox).SelectedItem as ComboBoxItem;
            tag = (tag as ComboBoxItem).Tag;

            // A null Tag leaves the grids unchanged.
            if (tag != null)
            {
                if (tag.ToString() == "12" && bt_DCOutput_MultiRail.IsChecked == true)
                {
                    gr_DC_Output_12V.Visibility = Visibility.Visible;
                    gr_DC_Output_Total.Visibility = Visibility.Hidden;
                }
                else
                {
                    gr_DC_Output_12V.Visibility = Visibility.Hidden;
                    gr_DC_Output_Total.Visibility = Visibility.Visible;
                    // The cached values come from the last sample in GetPSUData; before any sample
                    // they are 0.
                    if (tag.ToString() == "12")
                    {
                        tb_content_Value_Total_V.Text = dDCout12V.ToString() + " V";
                        tb_content_Value_Total_A.Text = dDCout12I.ToString() + " A";
                    }
                    else if (tag.ToString() == "5")
                    {
                        tb_content_Value_Total_V.Text = dDCout5V.ToString() + " V";
                        tb_content_Value_Total_A.Text = dDCout5I.ToString() + " A";
                    }
                    else if (tag.ToString() == "3")
                    {
                        tb_content_Value_Total_V.Text = dDCout3V.ToString() + " V";
                        tb_content_Value_Total_A.Text = dDCout3I.ToString() + " A";
                    }
                }
            }
        }

        /// <summary>
        /// The toggles switch to the applied style before the command is sent, and the reply from
        /// SendCMD is not checked.
        /// </summary>
        private void Bt_DC_Output_Apply_Click(object sender, RoutedEventArgs e)
        {     
            Change_MultiSingleRail_Style();

            // The pending rail choice goes to the device as the bOCP field of the serialized
            // object.
            var JsonObject = new SetOCP
            {
                bOCP = this.bDCOutput_MultiSingle
            };

            var ser = new System.Web.Script.Serialization.JavaScriptSerializer();
            string JsonStr = ser.Serialize(JsonObject);
            SendCMD(JsonStr);
        }

        /// <summary>
        /// Commits the pending rail choice: it checks the matching toggle, sets the applied style
        /// to match, and shows that choice's icon and grid with only the disabled Applied button.
        /// It runs after Apply and on the first sample, when bDCOutput_MultiSingle holds the value
        /// ScanDev read from the device.
        /// </summary>
        private void Change_MultiSingleRail_Style()
        {
            if (bDCOutput_MultiSingle == true)
            {
                bt_DCOutput_MultiRail.IsChecked = true;
                bDCOutput_MultiSingle_Style = true;
                icon_DCOutput_MultiRail.Visibility = Visibility.Visible;
                icon_DCOutput_SingleRail.Visibility = Visibility.Hidden;

                gr_DC_Output_12V.Visibility = Visibility.Visible;
                gr_DC_Output_Total.Visibility = Visibility.Hidden;

            }
            else
            {
                bt_DCOutput_SingleRail.IsChecked = true;
                bDCOutput_MultiSingle_Style = false;
                icon_DCOutput_MultiRail.Visibility = Visibility.Hidden;
                icon_DCOutput_SingleRail.Visibility = Visibility.Visible;

                gr_DC_Output_12V.Visibility = Visibility.Hidden;
                gr_DC_Output_Total.Visibility = Visibility.Visible;
            }
            bt_DC_Output_Applied.Visibility = Visibility.Visible;
            bt_DC_Output_Applied.IsEnabled = false;
            bt_DC_Output_Apply.Visibility = Visibility.Hidden;
        }

        #endregion

        #region FanSpeed

        /// <summary>
        /// Runs when either fan mode toggle is clicked. The slider is reset to the last applied
        /// custom value, and Apply is offered only when the chosen mode differs from the applied
        /// one.
        /// </summary>
        private void bt_FanSpeed_PerformanceCustomized_Click(object sender, RoutedEventArgs e)
        {
            Slider_FanSpeed.Value = dFanSpeed_Custom;
            if (bt_FanSpeed_Performance.IsChecked == true)
            {
                if (bFanSpeed_Cus_Style == true)
                {
                    bt_Fan_Speed_Apply.Visibility = Visibility.Visible;
                    bt_Fan_Speed_Applied.Visibility = Visibility.Hidden;
                }
                else
                {
                    bt_Fan_Speed_Apply.Visibility = Visibility.Hidden;
                    bt_Fan_Speed_Applied.Visibility = Visibility.Visible;
                    bt_Fan_Speed_Applied.IsEnabled = false;
                }

                Slider_FanSpeed.Visibility = Visibility.Hidden;
                Rt_FanSpeed_Background.Visibility = Visibility.Visible;
                // The performance bar is read-only and its width scales the last RPM reading: 1250
                // RPM gives 335 × 1250 / 2500 = 167.5.
                Rt_FanSpeed.Width = 335 * (dFanSpeed_tfr / 2500);
                Rt_FanSpeed.Visibility = Visibility.Visible;
            }
            else
            {
                if (bFanSpeed_Cus_Style == true)
                {
                    bt_Fan_Speed_Apply.Visibility = Visibility.Hidden;
                    bt_Fan_Speed_Applied.Visibility = Visibility.Visible;
                    bt_Fan_Speed_Applied.IsEnabled = false;
                }
                else
                {
                    bt_Fan_Speed_Apply.Visibility = Visibility.Visible;
                    bt_Fan_Speed_Applied.Visibility = Visibility.Hidden;
                }

                Slider_FanSpeed.Visibility = Visibility.Visible;
                Rt_FanSpeed_Background.Visibility = Visibility.Hidden;
                Rt_FanSpeed.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Releasing the slider always offers Apply, even when the value did not change.
        /// </summary>
        private void Slider_FanSpeed_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            bt_Fan_Speed_Apply.Visibility = Visibility.Visible;
            bt_Fan_Speed_Applied.Visibility = Visibility.Hidden;
        }

        private void Slider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Keeps the slider on whole numbers. Assigning the value raises ValueChanged again
            // only if it changed, so the second call finds an integer and stops. Convert.ToInt32
            // rounds halves to even, so 50.5 becomes 50.
            Slider_FanSpeed.Value = Convert.ToInt32(Slider_FanSpeed.Value);
        }

        /// <summary>
        /// Sets the mode from the checked toggle. With neither toggle checked, Mode and the duty
        /// keep their previous values and are sent again.
        /// </summary>
        private void Bt_Fan_Speed_Apply_Click(object sender, RoutedEventArgs e)
        {
            if (bt_FanSpeed_Performance.IsChecked == true)
            {
                Mode = 1;
                bFanSpeed_Cus = false;
            }
            else if (bt_FanSpeed_Customized.IsChecked == true)
            {
                Mode = 3;
                bFanSpeed_Cus = true;
                dFanSpeed_Actual = Slider_FanSpeed.Value;
            }

            SendFanSetting();
        }

        /// <summary>
        /// Applies the chosen fan mode to the controls and marks it as applied. The slider value is
        /// saved as the custom value first, because the customized branch then overwrites the
        /// slider with dFanSpeed_Actual.
        /// </summary>
        private void Change_FanMode_Style()
        {
            dFanSpeed_Custom = Convert.ToDouble(Slider_FanSpeed.Value);
            if (bFanSpeed_Cus == false)
            {
                Slider_FanSpeed.Visibility = Visibility.Hidden;
                Rt_FanSpeed_Background.Visibility = Visibility.Visible;
                Rt_FanSpeed.Width = 335 * (dFanSpeed_tfr / 2500);
                Rt_FanSpeed.Visibility = Visibility.Visible;
                bFanSpeed_Cus_Style = false;

                bt_FanSpeed_Performance.IsChecked = true;
                icon_FanSpeed_Per.Visibility = Visibility.Visible;
                icon_FanSpeed_Cus.Visibility = Visibility.Hidden;
            }
            else
            {
                Slider_FanSpeed.Visibility = this.Visibility = Visibility.Visible;
                Slider_FanSpeed.Value = dFanSpeed_Actual;
                Rt_FanSpeed_Background.Visibility = Visibility.Hidden;
                Rt_FanSpeed.Visibility = Visibility.Hidden;
                bFanSpeed_Cus_Style = true;

                bt_FanSpeed_Customized.IsChecked = true;
                icon_FanSpeed_Per.Visibility = Visibility.Hidden;
                icon_FanSpeed_Cus.Visibility = Visibility.Visible;
            }


            bt_Fan_Speed_Apply.Visibility = Visibility.Hidden;
            bt_Fan_Speed_Applied.Visibility = Visibility.Visible;
            bt_Fan_Speed_Applied.IsEnabled = false;
        }

        /// <summary>
        /// Reads the saved mode and value from the profile; Profile_Load returns an empty string
        /// when the file is missing or reading fails. A mode of 1 or 3 is sent to the device at
        /// once, and any other mode, including the default 0, sends nothing.
        /// </summary>
        private void LoadFanSetting()
        {
            Log.RecordLogWriter("Load setting profile.");

            if (Profile_Load("Setting", "FanMode") != string.Empty)
            {
                // A stored value that is not a number from 0 to 255 makes Convert.ToByte throw.
                Mode = Convert.ToByte(Profile_Load("Setting", "FanMode"));
                Log.RecordLogWriter("FanMode: " + Mode);
            }
            else
            {
                Log.RecordLogWriter("Not yet setting");
                Mode = 0;
            }

            if (Profile_Load("Setting", "FanModeValue") != string.Empty)
            {
                Slider_FanSpeed.Value = Convert.ToDouble(Profile_Load("Setting", "FanModeValue"));
            }
            else
            {
                // Without a stored value, the slider starts at 50.
                Slider_FanSpeed.Value = 50;
            }

            if (Mode == 1)
            {
                bFanSpeed_Cus = false;
                bt_FanSpeed_Performance.IsChecked = true;
                SendFanSetting();
            }
            else if (Mode == 3)
            {
                bFanSpeed_Cus = true;
                bt_FanSpeed_Customized.IsChecked = true;
                // In customized mode the stored slider value becomes the duty to send.
                dFanSpeed_Actual = Slider_FanSpeed.Value;
                SendFanSetting();
            }
        }

        /// <summary>
        /// Sends the mode and duty, then marks the mode as applied and stores both in the profile.
        /// Convert.ToByte rounds the duty and throws if it is below 0 or above 255. In performance
        /// mode the duty sent is whatever dFanSpeed_Actual last held.
        /// </summary>
        private void SendFanSetting()
        {
            var JsonObject = new SetFanMode
            {
                FanMode = Mode,
                FanSpeed = Convert.ToByte(dFanSpeed_Actual)
            };

            var ser = new System.Web.Script.Serialization.JavaScriptSerializer();
            string JsonStr = ser.Serialize(JsonObject);
            SendCMD(JsonStr);

            Change_FanMode_Style();
            Profile_Save("Setting", "FanMode", Mode.ToString());
            // The saved value is read from the slider after Change_FanMode_Style, which in
            // customized mode has set the slider to the duty just sent.
            Profile_Save("Setting", "FanModeValue", Slider_FanSpeed.Value.ToString());
        }

        #endregion

        #region Smart Fan
        /// <summary>
        /// Places the chart's eight points. Points 1 to 7 sit at x = i × 10 + 9.75 (9.75, 19.75 …
        /// 69.75) and take the last seven profile values in order; point 0 sits at x = 0 and takes
        /// the value before them. With 14 entries, points 1 to 7 read indices 7 to 13 and point 0
        /// reads index 6. Fewer than eight entries make ElementAt throw.
        /// </summary>
        private void Drow_the_Graphic_Point()
        {
            //Set up date.
            int JsonArray = Profile_Data.Count - 1;
            for (int i = 0; i < 7; i++)
            {
                _View_SamrtFAN.SetSmartBall(i + 1, System.Convert.ToDouble(i * 10 + 9.75), Profile_Data.ElementAt(JsonArray - (6 - i)).Value);
            }
            _View_SamrtFAN.SetSmartBall(0, 0, Profile_Data.ElementAt(JsonArray - 7).Value);
        }

        /// <summary>
        /// Adds a transparent 21×21 hit grid over each of points 1 to 7 so that hovering shows the
        /// point's value; point 0 gets none. Example for i = 0 and a value of 2.5: Left = 9.75 ×
        /// 14.1 − 14 = 123.475, and Top = 594 − 2.5 / 5 × 59.4 − 14 = 594 − 29.7 − 14 = 550.3.
        /// </summary>
        private void Add_Ball_MouseOver()
        {
            int JsonArray = Profile_Data.Count - 1;
            Thickness ball_t;
            for (int i = 0; i < 7; i++)
            {
                ball_t = new Thickness();
                ball_t.Left = System.Convert.ToDouble(i * 10 + 9.75) * 14.1 - 14;
                ball_t.Top = 594 - (System.Math.Round(Profile_Data.ElementAt(JsonArray - (6 - i)).Value / 5 * 59.4, 2)) - 14;
                Grid _grid = new Grid()
                {
                    Width = 21,
                    Height = 21,
                    Background = Brushes.Transparent,
                    Margin = ball_t,
                };
                _grid.MouseEnter += _grid_MouseEnter;
                _grid.MouseLeave += _grid_MouseLeave;
                Canvas_SmartMode.Children.Add(_grid);
            }
        }

        /// <summary>
        /// Recovers the value from the grid position by inverting the formula in
        /// Add_Ball_MouseOver. With Top 550.3, x = 564.3 and (594 − 564.3) / 59.4 × 5 = 2.5.
        /// Precision is limited by the two-decimal rounding used there.
        /// </summary>
        private void _grid_MouseEnter(object sender, MouseEventArgs e)
        {
            Grid _grid = sender as Grid;
            Thickness g_margin;
            g_margin = new Thickness();
            g_margin = _grid.Margin;
            var x = Math.Round(g_margin.Top + 14, 2);
            // The popup is placed above the point by its own height plus 28, and centered by
            // moving it left by half its width.
            g_margin.Top = g_margin.Top - (gr_Show_kWh_Value.Height + 28);
            tb_Show_kWh_Value.Text = (Math.Round((594 - x) / 59.4 * 5, 2)).ToString();
            g_margin.Left = g_margin.Left - gr_Show_kWh_Value.Width / 2;
            gr_Show_kWh_Value.Visibility = Visibility.Visible;
            gr_Show_kWh_Value.Margin = g_margin;
        }

        private void _grid_MouseLeave(object sender, MouseEventArgs e)
        {
            gr_Show_kWh_Value.Visibility = Visibility.Hidden;
        }

        #endregion

        #region Loading Page

        /// <summary>
        /// Called through Dispatcher.Invoke from ScanDev and Monitor when the device stops
        /// answering. It shows the overlay and starts the spinner storyboard.
        /// </summary>
        public void ShowLoadingPage()
        {
            Canvas_Loading.Visibility = Visibility.Visible;
            story.Begin();
        }

        /// <summary>
        /// Hides the overlay and stops the spinner, both after a reconnect and after the retries
        /// run out.
        /// </summary>
        public void HiddenLoadingPage()
        {
            Canvas_Loading.Visibility = Visibility.Collapsed;
            story.Stop();
        }

        #endregion

        #region C# API

        /// <summary>
        /// Synchronous request to the component named by DataCenter.ComponentID. The command text
        /// is encoded as ASCII, so any non-ASCII character becomes '?', and the reply bytes are
        /// decoded as UTF-8. Callers compare the reply with "Not connected device" to detect a
        /// missing device.
        /// </summary>
        public string SendCMD(String sCMD)
        {
            byte[] _DATA = Encoding.ASCII.GetBytes(sCMD);
            byte[] reVal = C_Client.SendData(DataCenter.ComponentID, _DATA);
            return Encoding.UTF8.GetString(reVal);
        }

        /// <summary>
        /// Runs on a background thread and asks for the device settings. If the device is missing,
        /// it shows the loading overlay and retries every 15 seconds, up to three times. A
        /// successful retry runs ScanDev again from the top, and three failures ask the main UI to
        /// hide this control. With settings in hand it applies them on the UI thread and starts
        /// Monitor.
        /// </summary>
        public void ScanDev()
        {
            try
            {
                string strRetVal = SendCMD("GetPSUSetting");
                if (strRetVal == "Not connected device")
                {
                    this.Dispatcher.Invoke(DispatcherPriority.Normal, new UpdateUIDispatcherDelegate(this.ShowLoadingPage));
                    Log.RecordLogWriter("Device not connected. Hide the UI.", true);
                    bool bConnectStatus = false;
                    int Count = 0;

                    while (!bConnectStatus)
                    {
                        // Trace: each failed retry adds 1 and sleeps 15 s. After the third, Count
                        // is 3 and the next pass takes the else branch, so the wait is about 45
                        // seconds in all.
                        if (Count < 3)
                        {
                            strRetVal = SendCMD("GetPSUSetting");
                            if (strRetVal == "Not connected device")
                            {
                                Count++;
                                Thread.Sleep(15000);
                            }
                            else
                            {
                                bConnectStatus = true;
                                this.Dispatcher.Invoke(DispatcherPriority.Normal, new UpdateUIDispatcherDelegate(this.HiddenLoadingPage));
                            }
                        }
                        else
                        {
                            bConnected = false;
                            bConnectStatus = true;
                            this.Dispatcher.Invoke(DispatcherPriority.Normal, new UpdateUIDispatcherDelegate(this.HiddenLoadingPage));
                        }
                    }
                    // Count 3 means the retries ran out, and Transfer_ToUI tells the main UI to
                    // hide this control. Otherwise the device answered, and ScanDev starts over to
                    // read its settings.
                    if (Count >= 3)
                    {
                        this.Dispatcher.Invoke(() => { DataCenter.Transfer_ToUI.Invoke("MainUI", DataCenter.CMD_Hide_PSU); });
                    }
                    else
                    {
                        ScanDev();
                    }
                }
                else
                {
                    var ser_setting = new System.Web.Script.Serialization.JavaScriptSerializer();
                    var GetPSUSetting = ser_setting.Deserialize<GetPSUSetting>(strRetVal);

                    if (strRetVal == "0")
                    {
                        Log.RecordLogWriter("Check tx of word.", true);
                    }
                    else
                    {
                        // Monitor keeps polling only while bConnected is true, so it is set before
                        // the thread starts.
                        bConnected = true;
                        this.Dispatcher.Invoke(() =>
                        {
                            try
                            {
                                bDCOutput_MultiSingle = GetPSUSetting._OCP;
                                // Mode 0 means no saved fan setting, so the device's own mode and
                                // duties are adopted and written to the profile. With any other
                                // Mode the device values are ignored; for 1 or 3, LoadFanSetting
                                // has already sent the saved setting.
                                if (Mode == 0)
                                {
                                    dFanSpeed_Duty_Calc = GetPSUSetting._ActualDuty;
                                    dFanSpeed_Actual = GetPSUSetting._ActualDuty;
                                    Log.RecordLogWriter("Fan mod = " + GetPSUSetting._Fan_Mode + " >> ScanDev");
                                    // A _Fan_Mode of 1 is performance; any other value is treated
                                    // as customized.
                                    if (GetPSUSetting._Fan_Mode == 1)
                                    {
                                        bFanSpeed_Cus = false;
                                        bt_FanSpeed_Performance.IsChecked = true;
                                    }
                                    else
                                    {
                                        bFanSpeed_Cus = true;
                                        bt_FanSpeed_Customized.IsChecked = true;
                                    }
                                    dFanSpeed_Custom = GetPSUSetting._CustomizeDuty;
                                    Slider_FanSpeed.Value = dFanSpeed_Custom;
                                    Change_FanMode_Style();
                                    Profile_Save("Setting", "FanMode", GetPSUSetting._Fan_Mode.ToString());
                                    Profile_Save("Setting", "FanModeValue", GetPSUSetting._CustomizeDuty.ToString());
                                }
                            }
                            catch (Exception ex)
                            {
                                Log.RecordLogWriter(ex.ToString(), true);
                            }
                        });
                        // Dispatcher.Invoke waits for the UI work above to finish before the
                        // polling thread is created.
                        Thread_Monitor = new Thread(Monitor);
                        Thread_Monitor.IsBackground = true;
                        Thread_Monitor.Start();
                    }
                }
            }
            catch (Exception ex)
            {
                // On this path bConnected is cleared and no polling thread is started, so the
                // readings never update. The controls fall back to performance mode with a custom
                // value of 50.
                bConnected = false;

                Log.RecordLogWriter("Get PSU Setting fail.", true);

                this.Dispatcher.Invoke(() =>
                {
                    bDCOutput_MultiSingle = false;
                    dFanSpeed_Duty_Calc = 0;
                    dFanSpeed_Actual = 0;
                    bFanSpeed_Cus = false;
                    dFanSpeed_Custom = 50;
                    Slider_FanSpeed.Value = dFanSpeed_Custom;
                    Change_FanMode_Style();
                });
            }
        }

        /// <summary>
        /// Polling loop on its own background thread. On each pass it fetches a sample and the
        /// alerts and hands them to GetPSUData on the UI thread, waiting for that call to finish.
        /// When the device is missing it shows the loading overlay and retries as ScanDev does;
        /// after three failed retries bConnected is false and the loop ends at the check below.
        /// </summary>
        private void Monitor()
        {
            while (true)
            {
                string strRetVal = SendCMD("GetPSUData");
                if (strRetVal == "Not connected device")
                {
                    Log.RecordLogWriter("Device not connected.", true);
                    this.Dispatcher.Invoke(DispatcherPriority.Normal, new UpdateUIDispatcherDelegate(this.ShowLoadingPage));
                    bool bConnectStatus = false;
                    int Count = 0;

                    while (!bConnectStatus)
                    {
                        if (Count < 3)
                        {
                            // Reconnection is tested with GetPSUSetting rather than GetPSUData.
                            strRetVal = SendCMD("GetPSUSetting");
                            if (strRetVal == "Not connected device")
                            {
                                Count++;
                                Thread.Sleep(15000);
                            }
                            else
                            {
                                bConnectStatus = true;
                                this.Dispatcher.Invoke(DispatcherPriority.Normal, new UpdateUIDispatcherDelegate(this.HiddenLoadingPage));
                                Log.RecordLogWriter("Device reconnect success.");
                            }
                        }
                        else
                        {
                            Log.RecordLogWriter("Device reconnect fail.", true);
                            bConnected = false;
                            _timerProfile.Stop();
                            bConnectStatus = true;
                            this.Dispatcher.Invoke(DispatcherPriority.Normal, new UpdateUIDispatcherDelegate(this.HiddenLoadingPage));
                            // break leaves only the retry loop. The outer loop then sees
                            // bConnected false, stops the timer and exits.
                            break;
                        }
                    }
                }

                if (bConnected == true)
                {
                    try
                    {
                        var ser = new System.Web.Script.Serialization.JavaScriptSerializer();
                        var GetPSUData = ser.Deserialize<GetPSUData>(strRetVal);
                        // An empty data array is logged and the sample is skipped. GetPSUData
                        // reads indices 0 to 19, so it needs at least 20 values.
                        if (GetPSUData._PSU_Data.Length == 0)
                        {
                            Log.RecordLogWriter("Receive PSU data array is empty.", true);
                        }
                        else
                        {
                            GetPSUData psuInfo = GetPSUData;
                            var ser_msg = new System.Web.Script.Serialization.JavaScriptSerializer();
                            string _strMsg = SendCMD("GetPSUAlert");
                            // Alerts are fetched with every sample, so toasts repeat on each poll
                            // for as long as the device reports alerts.
                            GetPSUAlert Msg = ser_msg.Deserialize<GetPSUAlert>(_strMsg);

                            // recive zero, stop and abandon 
                            if (psuInfo._PSU_Data[16] == 0 || psuInfo._PSU_Data[17] == 0 || psuInfo._PSU_Data[18] == 0)
                            {
                                // Example: four samples in a row with a zero power, efficiency or
                                // temperature are dropped. The fifth is shown, with GetPSUData
                                // keeping the previous values for the zero fields, and the count
                                // restarts. Any sample without zeros in those three fields resets
                                // the count.
                                Log.RecordLogWriter("Receive value is 0.");
                                CountData++;

                                if (CountData >= 5)
                                {
                                    Log.RecordLogWriter("Receive 0 over 5 times. Stop protect info");
                                    CountData = 0;

                                    this.Dispatcher.Invoke(() =>
                                    {
                                        this.GetPSUData(psuInfo, Msg);
                                    });
                                }
                            }
                            else
                            {
                                CountData = 0;
                                this.Dispatcher.Invoke(() =>
                                {
                                    this.GetPSUData(psuInfo, Msg);
                                });
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        Log.RecordLogWriter(ex.ToString(), true);
                    }
                }
                else
                {
                    _timerProfile.Stop();
                    break;
                }
                // The delay follows every pass, including passes that failed or were dropped.
                Thread.Sleep(Interval);
            }
        }
        #endregion

        #region function
        /// <summary>
        /// Updates the display from one sample on the UI thread. Index layout: 0–9 are voltage and
        /// current pairs for 12V1 to 12V5, 10–11 the 12V total, 12–13 the 5V rail, 14–15 the 3V
        /// rail, 16 output power, 17 efficiency, 18 temperature and 19 fan RPM. It also caches the
        /// rail values for the total view, raises a toast per alert and, on the first call, syncs
        /// the toggles.
        /// </summary>
        private void GetPSUData(GetPSUData psuInfo, GetPSUAlert Msg)
        {
            //psu power
            if (psuInfo._PSU_Data[16] != 0)
            {
                // A zero keeps the previous power value, so a dropped reading does not blank the
                // display. Convert.ToInt32 below rounds halves to even, so 450.5 shows as 450.
                dPowerOut_tfr = Convert.ToDouble(psuInfo._PSU_Data[16]);       
            }
            tb_content_Value_OutputWattage.Text = Convert.ToInt32(dPowerOut_tfr).ToString();

            //PSU Efficiency
            if (psuInfo._PSU_Data[17] != 0)
            {
                dEff_tfr = Convert.ToDouble(psuInfo._PSU_Data[17]);      
            }
            // Rounded to one decimal, so 92.46 shows as 92.5.
            tb_content_Value_PSUEfficiency.Text = Math.Round(dEff_tfr * 1, 1).ToString();

            //PSU Temperature
            if (psuInfo._PSU_Data[18] != 0)
            {
                dTempValue_tfr = Convert.ToDouble(psuInfo._PSU_Data[18]);
            }
            tb_content_Value_Temperature.Text = Convert.ToInt32(dTempValue_tfr).ToString();
            // Replaces the text just set with the value in the current unit.
            Calculator_Temperature();

            //Display output
            tb_content_Value_DC_Output_12V1_V.Text = Math.Round(psuInfo._PSU_Data[0], 1).ToString() + "V";
            tb_content_Value_DC_Output_12V1_A.Text = Math.Round(psuInfo._PSU_Data[1], 2).ToString() + "A";

            tb_content_Value_DC_Output_12V2_V.Text = Math.Round(psuInfo._PSU_Data[2], 1).ToString() + "V";
            tb_content_Value_DC_Output_12V2_A.Text = Math.Round(psuInfo._PSU_Data[3], 2).ToString() + "A";
            tb_content_Value_DC_Output_12V3_V.Text = Math.Round(psuInfo._PSU_Data[4], 1).ToString() + "V";
            tb_content_Value_DC_Output_12V3_A.Text = Math.Round(psuInfo._PSU_Data[5], 2).ToString() + "A";
            dDCout12V2V = Convert.ToDouble(psuInfo._PSU_Data[2]);
            dDCout12V2I = Convert.ToDouble(psuInfo._PSU_Data[3]);

            tb_content_Value_DC_Output_12V4_V.Text = Math.Round(psuInfo._PSU_Data[6], 1).ToString() + "V";
            tb_content_Value_DC_Output_12V4_A.Text = Math.Round(psuInfo._PSU_Data[7], 2).ToString() + "A";
            tb_content_Value_DC_Output_12V5_V.Text = Math.Round(psuInfo._PSU_Data[8], 1).ToString() + "V";
            tb_content_Value_DC_Output_12V5_A.Text = Math.Round(psuInfo._PSU_Data[9], 2).ToString() + "A";
            dDCout12V3V = Convert.ToDouble(psuInfo._PSU_Data[4]);
            dDCout12V3I = Convert.ToDouble(psuInfo._PSU_Data[5]);
            dDCout12V4V = Convert.ToDouble(psuInfo._PSU_Data[6]);
            dDCout12V4I = Convert.ToDouble(psuInfo._PSU_Data[7]);
            dDCout12V5V = Convert.ToDouble(psuInfo._PSU_Data[8]);
            dDCout12V5I = Convert.ToDouble(psuInfo._PSU_Data[9]);

            //DC Output 12 Vdc
            dDCout12V = Math.Round(psuInfo._PSU_Data[10], 1);
            // The 12V total voltage is kept to one decimal; the 12V current and the 5V and 3V
            // values are kept to two.
            dDCout12I = Math.Round(psuInfo._PSU_Data[11], 2);

            //DC Output 5 Vdc
            dDCout5V = Math.Round(psuInfo._PSU_Data[12], 2);
            dDCout5I = Math.Round(psuInfo._PSU_Data[13], 2);

            //DC Output 3 Vdc
            dDCout3V = Math.Round(psuInfo._PSU_Data[14], 2);
            dDCout3I = Math.Round(psuInfo._PSU_Data[15], 2);

            //FanSpeed RPM
            tb_content_Value_FanSpeed.Text = psuInfo._PSU_Data[19].ToString();
            dFanSpeed_tfr = psuInfo._PSU_Data[19];
            // Same scale as the performance bar: 2500 RPM fills the full 335 width.
            Rt_FanSpeed.Width = 335 * (dFanSpeed_tfr / 2500);

            // Only the 12V total is refreshed on each sample. The 5V and 3V totals change only
            // when the selection changes.
            object tag = (cb_DC_Output.SelectedItem as ComboBoxItem).Tag;
            if (tag.ToString() == "12")
            {
                tb_content_Value_Total_V.Text = (dDCout12V.ToString() + " V");
                tb_content_Value_Total_A.Text = (dDCout12I.ToString() + " A");

                tb_content_Value_Total_V.Visibility = Visibility.Visible;
                tb_content_Value_Total_A.Visibility = Visibility.Visible;
            }


            if (Msg._NoAlert == true)
            {
                Console.WriteLine("All OK");
            }
            else
            {
                // Each status code is cast to AlertStatus and its name shown as a toast, so 14
                // shows "OPP"; a code outside 0–17 shows as its number.
                for (int i = 0; i < Msg._Status.Length; i++)
                {
                    C_Toast.ShowToast(((AlertStatus)Msg._Status[i]).ToString());
                }
            }
            // First sample only. The toggles are set from the flags read by ScanDev or
            // LoadFanSetting, and both styles are applied, which leaves the Apply buttons hidden.
            if (UIfirstload == true)
            {
                if (bFanSpeed_Cus == false)
                {
                    Log.RecordLogWriter("Set Fan mode = 1");
                    bt_FanSpeed_Performance.IsChecked = true;
                }

                else
                {
                    Log.RecordLogWriter("Set Fan mode = 3");
                    bt_FanSpeed_Customized.IsChecked = true;
                }

                Change_MultiSingleRail_Style();
                Change_FanMode_Style();

                UIfirstload = false;
            }
        }

        /// <summary>
        /// Builds the usage chart from the constructor. The profile is read, the points placed, and
        /// the chart view added at the top left and clipped. The hit grids are added after the
        /// chart, so they lie above it and receive the mouse.
        /// </summary>
        public void ConnectedInit()
        {
            #region Smart fan
            ProfileRead();
            Drow_the_Graphic_Point();
            _View_SamrtFAN.HorizontalAlignment = HorizontalAlignment.Left;
            _View_SamrtFAN.VerticalAlignment = VerticalAlignment.Top;
            _View_SamrtFAN.ClipToBounds = true;
            Canvas_SmartMode.Children.Add(_View_SamrtFAN);
            Add_Ball_MouseOver();
            #endregion
        }

        #endregion

        /// <summary>
        /// Puts the display into a no-data state: every reading shows "--", the rail selector and
        /// all buttons are disabled, and the cached values are reset.
        /// </summary>
        private void Default_UI()
        {
            #region UI

            tb_content_Value_OutputWattage.Text = "--";
            tb_content_Value_PSUEfficiency.Text = "--";
            tb_content_Value_Temperature.Text = "--";
            tb_content_Value_DC_Output_12V1_V.Text = "--";
            tb_content_Value_DC_Output_12V1_A.Text = "--";
            tb_content_Value_DC_Output_12V2_V.Text = "--";
            tb_content_Value_DC_Output_12V2_A.Text = "--";
            tb_content_Value_DC_Output_12V3_V.Text = "--";
            tb_content_Value_DC_Output_12V3_A.Text = "--";
            tb_content_Value_DC_Output_12V4_V.Text = "--";
            tb_content_Value_DC_Output_12V4_A.Text = "--";
            tb_content_Value_FanSpeed.Text = "--";
            object tag = (cb_DC_Output.SelectedItem as ComboBoxItem).Tag;
            cb_DC_Output.IsEnabled = false;
            tb_content_Value_Total_V.Text = "--";
            tb_content_Value_Total_A.Text = "--";
            tb_content_Value_Total_V.Visibility = Visibility.Visible;
            tb_content_Value_Total_A.Visibility = Visibility.Visible;
            #endregion

            #region Button
            bt_DC_Output_Apply.IsEnabled = false;
            bt_DC_Output_Applied.IsEnabled = false;
            bt_Fan_Speed_Apply.IsEnabled = false;
            bt_Fan_Speed_Applied.IsEnabled = false;
            bt_DCOutput_MultiRail.IsEnabled = false;
            bt_DCOutput_SingleRail.IsEnabled = false;
            bt_FanSpeed_Performance.IsEnabled = false;
            bt_FanSpeed_Customized.IsEnabled = false;
            bt_Dashboard.IsEnabled = false;
            #endregion

            #region value
            dTempValue_tfr = 0;
            dFanSpeed_tfr = 0;
            dEff_tfr = 0.020;
            dDCout12V = 11;
            dDCout5V = 4;
            dDCout3V = 2;
            dDCout12V2V = 0;
            dDCout12V3V = 0;
            dDCout12V4V = 0;
            dDCout12V5V = 0;
            dPowerOut_tfr = 0;
            #endregion
        }

        // The placeholder profile, a fresh one on each call: it has 14 entries because the chart
        // reads the last eight. It also has no named keys, so UpdateCalculateData sees a zero first
        // value and takes the live-reading branch.
        private static Dictionary<string, float> NewPlaceholderProfileData() => new Dictionary<string, float>() { { "0", 0 }, { "1", 0 }, { "2", 0 }, { "3", 0 }, { "4", 0 }, { "5", 0 }, { "6", 0 }, { "7", 0 }, { "8", 0 }, { "9", 0 }, { "10", 0 }, { "11", 0 }, { "12", 0 }, { "13", 0 }, };

        /// <summary>
        /// Loads the usage statistics with GetProfileData. A disconnected device gives the
        /// placeholder profile. An exception is logged and keeps the previous profile, using the
        /// placeholder only when none exists yet.
        /// </summary>
        private void ProfileRead()
        {
            try
            {
                string strRetVal = SendCMD("GetProfileData");

                if (strRetVal != "Not connected device")
                {
                    var ser = new System.Web.Script.Serialization.JavaScriptSerializer();
                    var GetPSUData = ser.Deserialize<GetProfileData>(strRetVal);
                    Profile_Data = GetPSUData._Profile_Data;
                }
                else
                {
                    Profile_Data = NewPlaceholderProfileData();
                }
            }
            catch (Exception ex)
            {
                Log.RecordLogWriter(ex.ToString(), true);
                if (Profile_Data == null)
                {
                    Profile_Data = NewPlaceholderProfileData();
                }
            }
        }

        #region Profile

        /// <summary>
        /// Queues the INI write on the application dispatcher and returns at once, so it can be
        /// called from any thread. Queued writes run in order on the UI thread.
        /// </summary>
        public void Profile_Save(string _section, string _key, string _value)
        {
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                ini.IniWriteValue(_section, _key, _value);
            }));
        }
        /// <summary>
        /// Returns the value for the section and key. It returns an empty string when the profile
        /// file in the common application data folder is missing or reading throws, and callers
        /// treat that as "not set".
        /// </summary>
        public string Profile_Load(string _section, string _key)
        {
            try
            {
                // This path is used only to check that the file exists before reading.
                string sProfilePath = string.Format(@"{0}\MSI\PELRAVEL Center\Power Supply Unit\Profile\", Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData));
                string sFile = "Profile.cfg";
                if (!File.Exists(sProfilePath + sFile))
                {
                    Log.RecordLogWriter("[Profile] Not found the profile", true);
                    return string.Empty;
                }

                return ini.IniReadValue(_section, _key);
            }
            catch (Exception ex)
            {
                Log.RecordLogWriter("[Profile] LoadProfile fail." + ex, true);
                return string.Empty;
            }
        }
        #endregion

        #region Smart fan

        /// <summary>
        /// Runs every minute on the UI thread while the timer is started. It reloads the
        /// statistics, then updates the figures and the chart.
        /// </summary>
        private void _timerProfile_Tick(object sender, EventArgs e)
        {
            ProfileRead();
            UpdateCalculateData();
            UpdateGraphic();
        }

        /// <summary>
        /// Shows averages and totals from the profile, or live values when the profile's first
        /// entry is 0, as in the placeholder profile.
        /// </summary>
        private void UpdateCalculateData()
        {
            //Wattage_Total / count = AVGWattage
            //Wattage_Total /Wattage_in_Total = AVGEfficiency
            if (Profile_Data.ElementAt(0).Value != 0)
            {
                // The division is done in float, so a zero Count or Wattage_in_Total gives
                // Infinity or NaN instead of throwing.
                tb_content_Value_AVGWattage.Text = Math.Round(Profile_Data["Wattage_Total"] / Profile_Data["Count"], 2).ToString();
                tb_content_Value_AVGEfficiency.Text = Math.Round((Profile_Data["Wattage_Total"] / Profile_Data["Wattage_in_Total"]), 2).ToString();
                // Daily time is in seconds, so 5400 gives 1 hour and 30 minutes. date.Hours drops
                // whole days, so 90000 seconds shows 1 hour.
                int _DailyActivity_S = Convert.ToInt32(Profile_Data["Time_Daily"]);
                TimeSpan date = new TimeSpan(0, 0, _DailyActivity_S);
                tb_content_Value_DailyActivity_Hours.Text = date.Hours.ToString();
                tb_content_Value_DailyActivity_Minutes.Text = date.Minutes.ToString();
                int _TotalTime_S = Convert.ToInt32(Profile_Data["Time_Total"]);
                date = new TimeSpan(0, 0, _TotalTime_S);
                // TotalHours keeps whole days, so 90000 seconds shows 25.
                tb_content_Value_TotalTime.Text = ((int)date.TotalHours).ToString();
                // Convert.ToInt32 rounds the energy first. 1.4 rounds to 1 and is shown with three
                // decimals, while 1.6 rounds to 2 and is shown as a whole number.
                if (Convert.ToInt32(Profile_Data["kWh_Total"]) > 1)
                {
                    tb_content_Value_TotalKWH.Text = Math.Round(Profile_Data["kWh_Total"], 0).ToString();
                }
                else
                {
                    tb_content_Value_TotalKWH.Text = Math.Round(Profile_Data["kWh_Total"], 3).ToString();
                }

            }
            else
            {
                tb_content_Value_AVGWattage.Text = Math.Round(dPowerOut_tfr, 2).ToString();
                tb_content_Value_AVGEfficiency.Text = (dEff_tfr).ToString();
                tb_content_Value_DailyActivity_Hours.Text = "0";
                tb_content_Value_DailyActivity_Minutes.Text = "0";
                tb_content_Value_TotalTime.Text = "0";
                // Estimate from the live power: 600 W / 1000 / 60 = 0.01.
                tb_content_Value_TotalKWH.Text = Math.Round((dPowerOut_tfr / 1000) / 60, 3).ToString();
            }
        }

        /// <summary>
        /// Clearing the canvas removes the old chart and hit grids before they are added again, so
        /// the grids do not pile up with each refresh. Nothing is redrawn while no profile has been
        /// read.
        /// </summary>
        private void UpdateGraphic()
        {
            if (Profile_Data != null)
            {
                Canvas_SmartMode.Children.Clear();
                Drow_the_Graphic_Point();
                Canvas_SmartMode.Children.Add(_View_SamrtFAN);
                Add_Ball_MouseOver();
                GetDateAndCalculator();
            }
        }

        /// <summary>
        /// Labels the seven date slots from six days ago (tb_Per_Date_0) to today (tb_Per_Date_6).
        /// The invariant culture keeps '/' as the separator whatever the user's locale.
        /// </summary>
        private void GetDateAndCalculator()
        {
            DateTime time = DateTime.Now; // 今天


            tb_Per_Date_6.Text = time.ToString("MM/dd", CultureInfo.InvariantCulture);
            tb_Per_Date_5.Text = time.AddDays(-1).ToString("MM/dd", CultureInfo.InvariantCulture);
            tb_Per_Date_4.Text = time.AddDays(-2).ToString("MM/dd", CultureInfo.InvariantCulture);
            tb_Per_Date_3.Text = time.AddDays(-3).ToString("MM/dd", CultureInfo.InvariantCulture);
            tb_Per_Date_2.Text = time.AddDays(-4).ToString("MM/dd", CultureInfo.InvariantCulture);
            tb_Per_Date_1.Text = time.AddDays(-5).ToString("MM/dd", CultureInfo.InvariantCulture);
            tb_Per_Date_0.Text = time.AddDays(-6).ToString("MM/dd", CultureInfo.InvariantCulture);
        }

        #endregion

        #region Tips
        /// <summary>
        /// Hovering over the tip icon shows the info popup, and leaving hides it.
        /// </summary>
        private void cv_Tips_icon_MouseEnter(object sender, MouseEventArgs e)
        {
            bd_PopInfo.Visibility = Visibility.Visible;
        }

        private void cv_Tips_icon_MouseLeave(object sender, MouseEventArgs e)
        {
            bd_PopInfo.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// A click opens the port information panel.
        /// </summary>
        private void cv_Tips_icon_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            gr_PopPSUPortInfo.Visibility = Visibility.Visible;
        }
        #endregion
    }
}
