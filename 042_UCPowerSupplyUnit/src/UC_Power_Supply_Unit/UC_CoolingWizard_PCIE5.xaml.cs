/*
 * Drives a WPF panel that shows a power supply's fan speed and lets the user choose between an
 * automatic fan mode, a customized fan duty and a zero-fan switch. The constructor merges the
 * language and theme resource dictionaries and reads the zero-fan flag from the registry. The
 * Loaded handler then pulls the profile object through C_Client, copies the selected profile into
 * currentObj, refreshes the controls and sends the zero-fan and fan-mode JSON commands to the
 * device. A background Monitor loop polls the device every 1.5 seconds and hands the fan speed to
 * the UI thread, where it sizes a bar. User edits change currentObj and cw_FanMode in place and
 * report through DataCenter.Transfer_ToModule whether they differ from the stored profile.
 */
using CS_CommonAPI;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Management;
using System.Text;
using System.Web.Script.Serialization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace UC_Power_Supply_Unit
{
    /// <summary>
    /// UC_CoolingWizard_PCIE5.xaml 的互動邏輯
    /// </summary>
    public partial class UC_CoolingWizard_PCIE5 : UserControl
    {
        /// <summary>
        /// Handed to the host through this.Tag at the end of the constructor. It carries the
        /// component name, the main grid's size and whether the device was connected at that
        /// moment.
        /// </summary>
        public CoolingWizard_PanelInfo _PanelInfo = new CoolingWizard_PanelInfo();
        private GetPSUSetting _PSUSetting;
        public System.Threading.Thread Thread_Monitor;
        /// <summary>
        /// Read once at construction; the constructor resets it to 1033 when the language resource
        /// for this ID cannot be loaded.
        /// </summary>
        public uint iSystemDefaultLangID = DataCenter.PlatformInfo.DisplayLCID;
        public ResourceDictionary resLanguageDictionary = new ResourceDictionary();
        public ResourceDictionary resCustomStyleDictionary = new ResourceDictionary();
        public ResourceDictionary resImageDictionary = new ResourceDictionary();

        /// <summary>
        /// Fan mode last applied to the controls: 3 selects the customized slider and any other
        /// value selects the automatic bar. SendFanSetting sends it to the device as a byte and
        /// saves it to Profile.cfg.
        /// </summary>
        private int cw_FanMode = 0;
        /// <summary>
        /// Latest fan speed from the monitor loop. The automatic bar width is 503 * dFanSpeed_tfr /
        /// 2500, so 2500 fills 503 units and 1250 gives 251.5.
        /// </summary>
        public double dFanSpeed_tfr = 0;
        /// <summary>
        /// Duty copied from currentObj by UpdateUI; SendFanSetting uses it only when no profile
        /// object is available.
        /// </summary>
        private double dFanSpeed_Actual = 0;
        public Profile_CW_Obj _profileCWObj;

        /// <summary>
        /// INI file that Profile_Save writes the last fan mode and slider value into.
        /// </summary>
        private INI ini = new INI("Profile.cfg");        
        
        /// <summary>
        /// Set near the end of the constructor; the Loaded handler does nothing until it is true.
        /// </summary>
        private bool bInit = false;
        /// <summary>
        /// Zero-fan flag sent by SendFanSetting. It is set from the registry in the constructor and
        /// from the checkbox click, and is not read back from the device.
        /// </summary>
        private bool bZeroFanSwitch = false;

        public UC_CoolingWizard_PCIE5()
        {
            InitializeComponent();

            //定義Language
            try
            {
                // Setting Source loads the dictionary at once, so a missing file for this language
                // ID throws here and drops to the US-English fallback below.
                resLanguageDictionary.Source = new Uri(string.Format("pack://application:,,,/UC_Power Supply Unit;Component/Resources/Langs/{0}.xaml", iSystemDefaultLangID), UriKind.RelativeOrAbsolute);
                Log.RecordCWLogWriter("Lang: " + iSystemDefaultLangID.ToString(), false);
            }
            catch (Exception)
            {
                try
                {
                    resLanguageDictionary.Source = new Uri(string.Format("pack://application:,,,/UC_Power Supply Unit;Component/Resources/Langs/1033.xaml"), UriKind.RelativeOrAbsolute);
                    // Kept in step with the dictionary actually loaded, so later code sees the
                    // fallback ID.
                    iSystemDefaultLangID = 1033;    //English-US
                    Log.RecordCWLogWriter("Use default Lang: " + iSystemDefaultLangID.ToString(), false);

                }
                catch (Exception)
                {
                    Log.RecordCWLogWriter("Lang error", true);
                }
            }
            // Source stays null only if both loads failed; the control then has no language
            // strings merged instead of failing construction.
            if (resLanguageDictionary.Source != null)
            {
                this.Resources.MergedDictionaries.Add(resLanguageDictionary);
            }

            //定義CustomStyle Button style & TabItem style
            if (resCustomStyleDictionary.Source != null)
            {
                this.Resources.MergedDictionaries.Add(resCustomStyleDictionary);
            }

            try
            {
                // Picks a theme image dictionary by DataCenter.PlatformInfo.UI_Platform. Each
                // group of codes shares one dictionary, and unknown codes or any exception fall
                // back to PrestigeImage.xaml.
                if (DataCenter.PlatformInfo.UI_Platform == 0x1 || DataCenter.PlatformInfo.UI_Platform == 0x6 || DataCenter.PlatformInfo.UI_Platform == 0x0E || DataCenter.PlatformInfo.UI_Platform == 0x10 || DataCenter.PlatformInfo.UI_Platform == 0x15)
                {
                    resImageDictionary.Source = new Uri(string.Format("pack://application:,,,/UC_Power Supply Unit;Component/Resources/Img/GamingImage.xaml"), UriKind.RelativeOrAbsolute);
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 0x2 || DataCenter.PlatformInfo.UI_Platform == 0x5 || DataCenter.PlatformInfo.UI_Platform == 0x09 || DataCenter.PlatformInfo.UI_Platform == 0x0D || DataCenter.PlatformInfo.UI_Platform == 0x0F || DataCenter.PlatformInfo.UI_Platform == 0x16)
                {
                    resImageDictionary.Source = new Uri(string.Format("pack://application:,,,/UC_Power Supply Unit;Component/Resources/Img/PrestigeImage.xaml"), UriKind.RelativeOrAbsolute);
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 0x3)
                {
                    resImageDictionary.Source = new Uri(string.Format("pack://application:,,,/UC_Power Supply Unit;Component/Resources/Img/EVA_Dark.xaml"), UriKind.RelativeOrAbsolute);
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 0x4)
                {
                    resImageDictionary.Source = new Uri(string.Format("pack://application:,,,/UC_Power Supply Unit;Component/Resources/Img/EVA_Light.xaml"), UriKind.RelativeOrAbsolute);
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 0x7)
                {
                    resImageDictionary.Source = new Uri(string.Format("pack://application:,,,/UC_Power Supply Unit;Component/Resources/Img/HighContrast.xaml"), UriKind.RelativeOrAbsolute);
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 0x0A)
                {
                    resImageDictionary.Source = new Uri(string.Format("pack://application:,,,/UC_Power Supply Unit;Component/Resources/Img/MonsterHunter.xaml"), UriKind.RelativeOrAbsolute);
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 0x0B)
                {
                    resImageDictionary.Source = new Uri(string.Format("pack://application:,,,/UC_Power Supply Unit;Component/Resources/Img/Stalker2.xaml"), UriKind.RelativeOrAbsolute);
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 0x0C)
                {
                    resImageDictionary.Source = new Uri(string.Format("pack://application:,,,/UC_Power Supply Unit;Component/Resources/Img/ToyStory.xaml"), UriKind.RelativeOrAbsolute);
                }               
                else { resImageDictionary.Source = new Uri(string.Format("pack://application:,,,/UC_Power Supply Unit;Component/Resources/Img/PrestigeImage.xaml"), UriKind.RelativeOrAbsolute); }
            }
            catch (Exception)
            {
                resImageDictionary.Source = new Uri(string.Format("pack://application:,,,/UC_Power Supply Unit;Component/Resources/Img/PrestigeImage.xaml"), UriKind.RelativeOrAbsolute);
            }            
            if (resImageDictionary.Source != null)
            {
                this.Resources.MergedDictionaries.Add(resImageDictionary);
                DataCenter.SetApplicationTheme(resImageDictionary.Source);
            }
            
            //Check device Type, and display corresponding image.
            CheckDisplayDeviceType();

            _PanelInfo.Component = DataCenter.ComponentName;
            // Width and Height are the grid's declared sizes; in WPF they read as NaN if the XAML
            // leaves them unset.
            _PanelInfo.dblWidth = gr_PSU_CW_Main.Width; 
            _PanelInfo.dblHeight = gr_PSU_CW_Main.Height; 
            // Snapshot of the connection flag; later changes made by Monitor do not update
            // _PanelInfo.
            _PanelInfo.IsSupport = DataCenter.bUSBConnected;
            this.Tag = _PanelInfo;
            
            bInit = true;
            //Default Profile_CW_Obj
            _profileCWObj = new Profile_CW_Obj();
            _profileCWObj.dic_profileData = new Dictionary<string, ProfileData>();
            _profileCWObj.currentObj = new CurrentObj();

            // Syncs the checkbox with the stored ZeroFanMode value. Assigning IsChecked in code
            // raises no Click event, so bZeroFanSwitch is set alongside it. Any value other than
            // "1" or "0", or a box that already matches, leaves the flag at its current value.
            string sZeroFanModeData = C_Registry.GetKeyValue(@"Component\Power Supply Unit", "ZeroFanMode");
            if (sZeroFanModeData == @"1" && cb_Zero_Fan_Switch.IsChecked == false)
            {
                cb_Zero_Fan_Switch.IsChecked = true;
                bZeroFanSwitch = true;
            }
            else if (sZeroFanModeData == @"0" && cb_Zero_Fan_Switch.IsChecked == true)
            {
                cb_Zero_Fan_Switch.IsChecked = false;
                bZeroFanSwitch = false;
            }

            Log.RecordCWLogWriter("Init finish.", false);
        }

        /// <summary>
        /// Loaded can fire each time the control enters the visual tree, so the title and profile
        /// are refreshed every time the panel is shown.
        /// </summary>
        private void UserContro_Loaded(object sender, RoutedEventArgs e)
        {
            Log.RecordCWLogWriter("****** CW loaded ******", false);
            if(!bInit)
            {
                return;
            }

            // Without a device nothing is read or sent, and the monitor is not restarted.
            if(DataCenter.bUSBConnected == false) 
            { 
                return; 
            }

            CheckDisplayDeviceType();
            InitProfile();
            Log.RecordCWLogWriter("Init title and profile.", false);

            // Works on the instance stored in DataCenter, which may not be this one. A new thread
            // replaces the old one only when a thread was created before and has ended, so nothing
            // starts here while Thread_Monitor is still null. A deviceModel of 99 skips both the
            // restart and the status message.
            if (DataCenter.deviceModel != 99 && DataCenter._UC_CoolingWizard_PCIE5 != null && DataCenter._UC_CoolingWizard_PCIE5.Thread_Monitor != null)
            {                
                if (DataCenter._UC_CoolingWizard_PCIE5.Thread_Monitor.IsAlive == false)
                {
                    DataCenter._UC_CoolingWizard_PCIE5.Thread_Monitor = new System.Threading.Thread(DataCenter._UC_CoolingWizard_PCIE5.Monitor);
                    DataCenter._UC_CoolingWizard_PCIE5.Thread_Monitor.IsBackground = true;
                    DataCenter._UC_CoolingWizard_PCIE5.Thread_Monitor.Start();
                }
                Log.RecordCWLogWriter("Start the thread monitor.", false);

                // Tells the host that the settings match the saved profile (the ;0 suffix), since
                // they were just loaded from it.
                DataCenter.Transfer_ToModule.Invoke("Cooling Wizard", "AlertNotSaveStatus", DataCenter.ComponentName + ";0");
                Log.RecordCWLogWriter("[Debug] don't need to alert not save status message. (Loaded)", false);
            }
        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            // Stops only this instance's own monitor thread; the thread restarted in Loaded
            // belongs to the DataCenter instance.
            if (Thread_Monitor != null)
            {
                if (Thread_Monitor.IsAlive == true)
                {
                    Thread_Monitor.Abort();
                }
            }
        }

        #region HW function
        /**************************/
        /********* HW *************/
        /**************************/
        public void CheckDisplayDeviceType()
        {
            // A marketing name from DataCenter wins. Otherwise the title comes from deviceModel
            // codes 0 to 4, and any other code uses the localized Str_lb_PSU resource, which
            // becomes null if that key is missing.
            if (!string.IsNullOrEmpty(DataCenter.sMKT_Name))
            {
                tb_PSU_CW_Title.Text = DataCenter.sMKT_Name;
                Log.RecordCWLogWriter("Display MKT Name by API.", false);
                return;
            }
            switch (DataCenter.deviceModel)
            {
                case 0:
                    tb_PSU_CW_Title.Text = "MEG Ai1000P PCIE5";
                    break;
                case 1:
                    tb_PSU_CW_Title.Text = "MEG Ai1300P PCIE5";
                    break;
                case 2:
                    tb_PSU_CW_Title.Text = "MEG Ai1600P PCIE5";
                    break;
                case 3:
                    tb_PSU_CW_Title.Text = "MEG Ai1300TS PCIE5";
                    break;
                case 4:
                    tb_PSU_CW_Title.Text = "MEG Ai1600TS PCIE5";
                    break;
                default:
                    tb_PSU_CW_Title.Text = TryFindResource("Str_lb_PSU") as string;                    
                    break;
            } 
            Log.RecordCWLogWriter("Display MKT Name by checking PID.", false);
        }

        public void UpdateUI()
        {
            // Prefers currentObj. When the profile object is absent it falls back to the
            // _PSUSetting values and puts _CustomizeDuty on the slider instead of the actual duty.
            if (_profileCWObj != null && _profileCWObj.currentObj != null)
            {
                cw_FanMode = _profileCWObj.currentObj.mode;
                dFanSpeed_Actual = _profileCWObj.currentObj.fanDuty;
                // Dispatcher.Invoke runs the control updates on the UI thread and blocks the
                // caller until they finish, so UpdateUI can be called from a worker thread.
                this.Dispatcher.Invoke(() => 
                {
                    // Mode 3 shows the slider with the stored duty and hides the speed bar. Every
                    // other mode, including 0 and 1, checks the automatic button and shows the bar
                    // sized from the last monitored speed.
                    switch (cw_FanMode)
                    {
                        case 3:
                            bt_FanSpeed_Customized_PCIE5.IsChecked = true;
                            // The chained assignment sets both the slider and this whole control
                            // to Visible.
                            Slider_PSU_CW_FanSpeed_PCIE5.Visibility = this.Visibility =Visibility.Visible;
                            Slider_PSU_CW_FanSpeed_PCIE5.Value = dFanSpeed_Actual;
                            Rt_FanSpeed_Background.Visibility = Visibility.Hidden;
                            Rt_FanSpeed.Visibility = Visibility.Hidden;
                            tb_content_Fan_Speed_Hint.Visibility = Visibility.Visible;
                            tb_content_Fan_Speed_Hint_Auto.Visibility = Visibility.Collapsed;
                            break;
                        default:
                            bt_FanSpeed_Performance_PCIE5.IsChecked = true;
                            Slider_PSU_CW_FanSpeed_PCIE5.Visibility = Visibility.Hidden;
                            Rt_FanSpeed_Background.Visibility = Visibility.Visible;
                            // Bar width uses the last monitored speed, not the duty: a speed of
                            // 500 gives 503 * 0.2 = 100.6.
                            Rt_FanSpeed.Width = 503 * (dFanSpeed_tfr / 2500);
                            Rt_FanSpeed.Visibility = Visibility.Visible;
                            tb_content_Fan_Speed_Hint.Visibility = Visibility.Collapsed;
                            tb_content_Fan_Speed_Hint_Auto.Visibility = Visibility.Visible;
                            break;
                    }
                });
                Log.RecordCWLogWriter("Update UI as current obj setting.", false);
            }
            else
            {
                Log.RecordCWLogWriter("Update UI fail. " + "Object reference not set to an instance of an object.", true);
                cw_FanMode = _PSUSetting._Fan_Mode;
                dFanSpeed_Actual = _PSUSetting._ActualDuty;
                this.Dispatcher.Invoke(() =>
                {
                    switch (_PSUSetting._Fan_Mode)
                    {
                        case 3:
                            bt_FanSpeed_Customized_PCIE5.IsChecked = true;
                            Slider_PSU_CW_FanSpeed_PCIE5.Visibility = this.Visibility = Visibility.Visible;
                            Slider_PSU_CW_FanSpeed_PCIE5.Value = _PSUSetting._CustomizeDuty;
                            Rt_FanSpeed_Background.Visibility = Visibility.Hidden;
                            Rt_FanSpeed.Visibility = Visibility.Hidden;
                            tb_content_Fan_Speed_Hint_Auto.Visibility = Visibility.Collapsed;
                            tb_content_Fan_Speed_Hint.Visibility = Visibility.Visible;
                            break;
                        default:
                            bt_FanSpeed_Performance_PCIE5.IsChecked = true;
                            Slider_PSU_CW_FanSpeed_PCIE5.Visibility = Visibility.Hidden;
                            Rt_FanSpeed_Background.Visibility = Visibility.Visible;
                            Rt_FanSpeed.Width = 503 * (dFanSpeed_tfr / 2500);
                            Rt_FanSpeed.Visibility = Visibility.Visible;
                            tb_content_Fan_Speed_Hint_Auto.Visibility = Visibility.Visible;
                            tb_content_Fan_Speed_Hint.Visibility = Visibility.Collapsed;
                            break;
                    }
                });
            }
        }

        public void Monitor()
        { 
            // Counts consecutive samples with a zero reading. It resets on any good sample and
            // after forcing an update at five.
            int iFailCounter = 0;
            // Leaves the loop only on the exact "Not connected device" reply. Other bad replies
            // just mark the device disconnected and polling continues.
            while (true)
            {
                string sPSUData = SendCMD("GetPSUPCIE5Data");

                if (sPSUData == "Not connected device")
                {
                    DataCenter.bUSBConnected = false;
                    Log.RecordCWLogWriter("Device not connected.", true);
                    break;
                }

                // An empty reply, a reply containing the text "null", or the two-character string
                // backslash-zero counts as disconnected. Any other reply counts as connected and
                // is parsed as JSON.
                if (String.IsNullOrEmpty(sPSUData))
                { DataCenter.bUSBConnected = false; }
                else if (sPSUData.IndexOf("null") >= 0)
                { DataCenter.bUSBConnected = false; }
                else if (sPSUData == "\\0")
                { DataCenter.bUSBConnected = false; }
                else
                { DataCenter.bUSBConnected = true; }

                if (DataCenter.bUSBConnected)
                {
                    try
                    {
                        JavaScriptSerializer json_serializer = new JavaScriptSerializer();
                        DataCenter.PSU_All psuInfo = json_serializer.Deserialize<DataCenter.PSU_All>(sPSUData);

                        // A sample with zero efficiency or zero output power is skipped entirely,
                        // without touching the fail counter.
                        if (psuInfo.Eff == 0 || psuInfo.P_Out == 0)
                        {
                            Log.RecordCWLogWriter("Receive PSU data array is empty.", true);
                        }
                        else
                        {
                            DataCenter.PSU_All showPSUInfo = psuInfo;

                            // The alert reply is fetched and parsed for each accepted sample and
                            // passed on with it to the UI update.
                            string sPSUAlert = SendCMD("GetPSUAlert");
                            JavaScriptSerializer json_serializer_GetPSUSetting = new JavaScriptSerializer();
                            GetPSUAlert_PCIE5 PSUalert = json_serializer_GetPSUSetting.Deserialize<GetPSUAlert_PCIE5>(sPSUAlert);

                            // Eff and P_Out are already non-zero here, so only a zero Temp reaches
                            // this branch. Five such samples in a row still push the latest sample
                            // to the UI and restart the count: with Temp 0 at polls 1 to 5, the
                            // display updates only at poll 5.
                            if (psuInfo.P_Out == 0 || psuInfo.Eff == 0 || psuInfo.Temp == 0)
                            {
                                Log.RecordCWLogWriter("Receive value is 0.", false);
                                iFailCounter++;

                                if (iFailCounter >= 5)
                                {
                                    Log.RecordCWLogWriter("Receive 0 over 5 times. Stop protect info", false);
                                    iFailCounter = 0;

                                    // Invoke blocks this thread until the UI thread has applied
                                    // the sample, so a busy UI delays the next poll.
                                    this.Dispatcher.Invoke(() =>
                                    {
                                        GetPSUData(showPSUInfo, PSUalert);
                                    });
                                }
                            }
                            else
                            {
                                iFailCounter = 0;

                                this.Dispatcher.Invoke(() =>
                                {
                                    GetPSUData(showPSUInfo, PSUalert);
                                });
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Parse or command failures are logged, and the loop continues with the
                        // next poll.
                        Log.RecordCWLogWriter("CoolWizard Monitor Exception: " + ex.ToString(), true);
                    }
                }
                
                // Fixed 1.5-second gap between polls, applied after both good and bad replies.
                System.Threading.Thread.Sleep(1500);
            }
        }
        /// <summary>
        /// Must run on the UI thread; Monitor calls it through Dispatcher.Invoke. Fan_Speed is
        /// rounded to a whole number with invariant formatting for the label and stored in
        /// dFanSpeed_tfr for later bar redraws.
        /// </summary>
        private void GetPSUData(DataCenter.PSU_All psuInfo, GetPSUAlert_PCIE5 PSUalert)
        {
            //Show value
            tb_PSU_CW_SpeedValue.Text = string.Format(CultureInfo.InvariantCulture, "{0:0}", Math.Round(psuInfo.Fan_Speed, 0));
            // Kept so that mode switches and UpdateUI can redraw the bar without waiting for the
            // next poll.
            dFanSpeed_tfr = psuInfo.Fan_Speed;
            Rt_FanSpeed.Width = 503 * (psuInfo.Fan_Speed / 2500);
        }

        /// <summary>
        /// Both branches end the same way: currentObj is filled, the controls are refreshed, and
        /// the zero-fan and fan settings are sent to the device. Each call therefore pushes the
        /// profile to the hardware.
        /// </summary>
        public void InitProfile()
        {
            //Show Profile
            GetProfileObj();
            // GetProfileObj can leave _profileCWObj or its members null when the reply parses to
            // an object without them. That case falls back to the five default profiles.
            if (_profileCWObj != null && _profileCWObj.currentObj != null && _profileCWObj.dic_profileData != null)
            {
                SyncProfileToCurrentObj();
                UpdateUI();
                SendFanSetting();
            }
            else
            {
                Log.RecordCWLogWriter("Get profile obj fail. " + "Object reference not set to an instance of an object.", true);
                SetProfileObjAsDefault();
                UpdateUI();
                SendFanSetting();
            }
        }

        public void GetProfileObj()
        {
            // The reply bytes are decoded as UTF-8 JSON. A parse failure resets to the defaults
            // instead of keeping the previous object.
            byte[] cmd = C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_GetProfileObj);
            string receive = Encoding.UTF8.GetString(cmd);
            try
            {
                _profileCWObj = JsonClass.JavaScriptDeserialize<Profile_CW_Obj>(receive);
                Log.RecordCWLogWriter("Get profile from API. " + receive, false);
            }
            catch (Exception ex)
            {
                SetProfileObjAsDefault();
                Log.RecordCWLogWriter("GetProfileObj fail. " + ex.Message, true);
            }
        }

        /// <summary>
        /// Builds five profiles keyed "0" to "4", each with mode 1 and duty 0x32 (50), and selects
        /// index 0 with the same values.
        /// </summary>
        public void SetProfileObjAsDefault()
        {
            _profileCWObj = new Profile_CW_Obj();
            _profileCWObj.dic_profileData = new Dictionary<string, ProfileData>();
            _profileCWObj.currentObj = new CurrentObj();
            for (int id = 0; id < 5; id++)
            {
                ProfileData profile = new ProfileData();
                profile.mode = 0x01;
                profile.fanDuty = 0x32;
                _profileCWObj.dic_profileData.Add(id.ToString(), profile);
            }
            _profileCWObj.currentObj.index = 0;
            _profileCWObj.currentObj.mode = 0x01;
            _profileCWObj.currentObj.fanDuty = 0x32;
            Log.RecordCWLogWriter("Set profile obj as default. Mode = 1, Customize duty = 0x32", false);
        }

        /// <summary>
        /// Copies the mode and duty of the profile at position DataCenter.iCurIndex into
        /// currentObj. The position follows the dictionary's enumeration order, and an index at or
        /// past the count leaves currentObj unchanged.
        /// </summary>
        public void SyncProfileToCurrentObj()
        {
            if (_profileCWObj.dic_profileData.Count != 0 && _profileCWObj.dic_profileData.Count > DataCenter.iCurIndex)
            {
                _profileCWObj.currentObj.mode = _profileCWObj.dic_profileData.ElementAt(DataCenter.iCurIndex).Value.mode;
                _profileCWObj.currentObj.fanDuty = _profileCWObj.dic_profileData.ElementAt(DataCenter.iCurIndex).Value.fanDuty;
                _profileCWObj.currentObj.index = DataCenter.iCurIndex;
                Log.RecordCWLogWriter("Set cuurent obj as profile(" + DataCenter.iCurIndex + ") value", false);
            }
            else
            {
                Log.RecordCWLogWriter("The profile is not found index: " + DataCenter.iCurIndex + ". Set cuurent obj as default.", false);
            }
        }

        //Slider_PSU_CW_FanSpeed.PreviewMouseUp
        private void Slider_PSU_CW_FanSpeed_PCIE5_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            // Re-evaluates the unsaved-changes status once the drag ends, rather than at every
            // value step.
            CheckSettingToShowMessage();
        }

        private void Slider_PSU_CW_FanSpeed_PCIE5_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Truncates the slider value to a whole number. Writing Value back raises this handler
            // again, and that second run changes nothing. The byte cast below expects the slider
            // range to stay within 0 to 255.
            Slider_PSU_CW_FanSpeed_PCIE5.Value = (int)Slider_PSU_CW_FanSpeed_PCIE5.Value;
            if (_profileCWObj != null && _profileCWObj.currentObj != null)
            {
                // Only currentObj changes here; nothing is sent to the device until SendFanSetting
                // runs.
                _profileCWObj.currentObj.fanDuty = (byte)Slider_PSU_CW_FanSpeed_PCIE5.Value;
            }
        }

        //bt_PSU_CW_FanMode_PCIE5_
        private void bt_PSU_CW_FanMode_PCIE5_Click(object sender, RoutedEventArgs e)
        {
            // Branches on the sender's name, so any radio button other than the performance one is
            // treated as the customize choice.
            string name = (sender as RadioButton).Name;
            switch (name)
            {
                //bt_CW_Performance
                case "bt_FanSpeed_Performance_PCIE5":
                    Slider_PSU_CW_FanSpeed_PCIE5.Visibility = Visibility.Hidden;
                    Rt_FanSpeed_Background.Visibility = Visibility.Visible;
                    Rt_FanSpeed.Width = 503 * (dFanSpeed_tfr / 2500);
                    Rt_FanSpeed.Visibility = Visibility.Visible;
                    if (_profileCWObj != null && _profileCWObj.currentObj != null)
                    {
                        // Mode 1 is the value stored for the automatic choice; UpdateUI treats any
                        // mode other than 3 the same way.
                        _profileCWObj.currentObj.mode = 1;
                        cw_FanMode = 1;
                    }
                    tb_content_Fan_Speed_Hint.Visibility = Visibility.Collapsed;
                    tb_content_Fan_Speed_Hint_Auto.Visibility = Visibility.Visible;
                    break;
                //bt_CW_Customize
                default:
                    if (_profileCWObj != null && _profileCWObj.currentObj != null)
                    {
                        _profileCWObj.currentObj.mode = 3;
                        cw_FanMode = 3;
                    }
                    else
                    {
                        // With no profile object, the profile is reloaded and sent to the device.
                        // The mode then comes from the reloaded profile instead of being set to 3.
                        InitProfile();
                    }
                    Slider_PSU_CW_FanSpeed_PCIE5.Visibility = this.Visibility = Visibility.Visible;
                    // Puts the stored duty back on the slider, which writes it into currentObj
                    // again through ValueChanged.
                    Slider_PSU_CW_FanSpeed_PCIE5.Value = _profileCWObj.currentObj.fanDuty;
                    Rt_FanSpeed_Background.Visibility = Visibility.Hidden;
                    Rt_FanSpeed.Visibility = Visibility.Hidden;
                    tb_content_Fan_Speed_Hint.Visibility = Visibility.Visible;
                    tb_content_Fan_Speed_Hint_Auto.Visibility = Visibility.Collapsed;
                    break;
            }
            // Runs after either choice, so the host learns whether the new mode differs from the
            // saved profile.
            CheckSettingToShowMessage();     
        }

        /// <summary>
        /// Sends two commands in order, first the zero-fan flag and then the fan mode with its
        /// duty, and then queues both values for Profile.cfg. The mode comes from cw_FanMode, so
        /// UpdateUI or a mode click must have set it first.
        /// </summary>
        public void SendFanSetting()
        {            
            JavaScriptSerializer json_SetZeroFan = new JavaScriptSerializer();
            if (bZeroFanSwitch)
            {
                SetZeroFan_PCIE5 ZeroFan = new SetZeroFan_PCIE5() { bZeroFan = true };
                string SetZeroFanJson = json_SetZeroFan.Serialize(ZeroFan);
                SendCMD(SetZeroFanJson);
            }
            else
            {
                SetZeroFan_PCIE5 ZeroFan = new SetZeroFan_PCIE5() { bZeroFan = false };
                string SetZeroFanJson = json_SetZeroFan.Serialize(ZeroFan);
                SendCMD(SetZeroFanJson);
            }

            SetFanMode setfanmode = null;
            if (_profileCWObj != null && _profileCWObj.currentObj != null)
            {
                // The duty normally comes from currentObj. dFanSpeed_Actual is used only when
                // there is no profile object, and Convert.ToByte rounds it and throws if it falls
                // outside 0 to 255.
                setfanmode = new SetFanMode() { FanMode = (byte)cw_FanMode, FanSpeed = _profileCWObj.currentObj.fanDuty };
            }
            else
            {
                setfanmode = new SetFanMode() { FanMode = (byte)cw_FanMode, FanSpeed = Convert.ToByte(dFanSpeed_Actual) };
            }

            JavaScriptSerializer json_SetFanMode = new JavaScriptSerializer();
            string sendStr_SetFanMode = json_SetFanMode.Serialize(setfanmode);
            SendCMD(sendStr_SetFanMode);

            Profile_Save("Setting", "FanMode", cw_FanMode.ToString());
            // The saved value is the slider's position, not currentObj.fanDuty.
            Profile_Save("Setting", "FanModeValue", Slider_PSU_CW_FanSpeed_PCIE5.Value.ToString());
        }

        /// <summary>
        /// Encodes the command as ASCII, so any non-ASCII character is sent as '?', and decodes the
        /// reply as UTF-8. Each call returns only when C_Client.SendData has returned its reply
        /// bytes.
        /// </summary>
        public string SendCMD(string sCMD)
        {
            byte[] send = Encoding.ASCII.GetBytes(sCMD);
            byte[] receive = C_Client.SendData(DataCenter.ComponentID, send);
            return Encoding.UTF8.GetString(receive);
        }
      
        //Profile_Save
        public void Profile_Save(string _section, string _key, string _value)         //Save Profile
        {
            // BeginInvoke queues the write on the application's UI thread and returns at once. The
            // writes therefore happen after the caller finishes, in the order they were queued.
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                ini.IniWriteValue(_section, _key, _value);
            }));
        }
        #endregion

        /***********************************/
        /********* Not save status *********/
        /***********************************/
        //判斷當前設定是否與profile值相同，相同則隱藏提示
        public void CheckSettingToShowMessage()
        {
            // Compares currentObj with the profile at DataCenter.iCurIndex and reports the result
            // to the host through AlertNotSaveStatus: ";0" when duty and mode both match, ";1"
            // when either one differs. The zero-fan switch is not part of the comparison. For
            // example, a profile with mode 1 and duty 50 against a currentObj with mode 3 and duty
            // 50 sends ";1".
            if (_profileCWObj != null && _profileCWObj.currentObj != null && _profileCWObj.dic_profileData != null && _profileCWObj.dic_profileData.Count > DataCenter.iCurIndex)
            {
                // ElementAt follows the dictionary's enumeration order, not the key text.
                // When DataCenter.iCurIndex is not smaller than the profile count, no status is sent.
                ProfileData cur_profile = _profileCWObj.dic_profileData.ElementAt(DataCenter.iCurIndex).Value;
                if (cur_profile.fanDuty == _profileCWObj.currentObj.fanDuty && cur_profile.mode == _profileCWObj.currentObj.mode)
                {
                    if (_profileCWObj.currentObj.mode == cur_profile.mode)
                    {
                        DataCenter.Transfer_ToModule.Invoke("Cooling Wizard", "AlertNotSaveStatus", DataCenter.ComponentName + ";0");              //Profile_False
                        Log.RecordCWLogWriter("[Debug] The setting values and mode is the same. Don't need to alert not save status message.", false);
                    }
                    else
                    {
                        DataCenter.Transfer_ToModule.Invoke("Cooling Wizard", "AlertNotSaveStatus", DataCenter.ComponentName + ";1");              //Profile_True
                        Log.RecordCWLogWriter("[Debug] The setting values is the same. But the mode was changed. Show the save status message.", false);
                    }
                }
                else
                {
                    DataCenter.Transfer_ToModule.Invoke("Cooling Wizard", "AlertNotSaveStatus", DataCenter.ComponentName + ";1");              //Profile_True
                    Log.RecordCWLogWriter("[Debug] The setting values was changed. Show the save status message.", false);
                }               
            }
        }

        private void Cb_Zero_Fan_Switch_Click(object sender, RoutedEventArgs e)
        {
            // Only records the choice. The device learns it on the next SendFanSetting, and the
            // registry value read at start-up is not changed here. An indeterminate (null)
            // IsChecked counts as off.
            if ((sender as CheckBox).IsChecked == true)
            {
                bZeroFanSwitch = true;
            }
            else
            {
                bZeroFanSwitch = false;
            }
        }
    }
}
