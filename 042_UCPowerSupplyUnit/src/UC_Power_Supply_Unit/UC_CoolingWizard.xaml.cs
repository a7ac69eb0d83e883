/*
 * Shows and sets a power supply's fan mode and fan speed in a WPF user control. The constructor
 * merges language and image resources chosen from platform info and puts panel info into Tag. On
 * Loaded, if the device is connected, it fetches the saved profile object and copies the entry at
 * DataCenter.iCurIndex into currentObj. It then refreshes the controls, sends the fan setting to
 * the device, and may restart a background Monitor thread that polls readings every 1.5 s and
 * hands them to the UI thread. Button and slider handlers edit currentObj in memory, and
 * CheckSettingToShowMessage tells the "Cooling Wizard" module whether currentObj differs from the
 * stored profile entry.
 */
using System;
using System.Globalization;
using System.Web.Script.Serialization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using System.Windows.Media.Animation;
using System.Text;
using System.Windows.Automation;
using System.Linq;
using System.Collections.Generic;
using System.Threading;
using System.Xml.XPath;

namespace UC_Power_Supply_Unit
{
    public partial class UC_CoolingWizard : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Filled in the constructor with the component name, the main grid's size and the
        /// connection state, then assigned to Tag.
        /// </summary>
        public CS_CommonAPI.CoolingWizard_PanelInfo _PanelInfo;
        /// <summary>
        /// Read only by UpdateUI, and only when no profile object or current object is available.
        /// </summary>
        private GetPSUSetting _PSUSetting;
        /// <summary>
        /// Display LCID used to pick the language file; replaced by 1033 only when loading that
        /// file throws and the 1033 file loads.
        /// </summary>
        public uint iSystemDefaultLangID = DataCenter.PlatformInfo.DisplayLCID;
        public System.Windows.ResourceDictionary resLanguageDictionary = new System.Windows.ResourceDictionary();
        public System.Windows.ResourceDictionary resCustomStyleDictionary = new System.Windows.ResourceDictionary();
        public System.Windows.ResourceDictionary resImageDictionary = new System.Windows.ResourceDictionary();

        /// <summary>
        /// Polling thread that runs Monitor; aborted on Unloaded.
        /// </summary>
        public Thread Thread_Monitor;

        /// <summary>
        /// Fan mode compared against FanMode values; SendFanSetting sends it to the device and
        /// writes it to the ini file.
        /// </summary>
        private int cw_FanMode;
        /// <summary>
        /// Last fan speed reading (data index 19) taken from Monitor; it sets the bar width
        /// whenever Performance mode is shown.
        /// </summary>
        public double dFanSpeed_tfr;
        /// <summary>
        /// Duty copied from currentObj by UpdateUI; SendFanSetting uses it only when no current
        /// object exists.
        /// </summary>
        private double dFanSpeed_Actual;

        public Profile_CW_Obj _profileCWObj;
        /// <summary>
        /// Set at the end of the constructor; Loaded does nothing while it is false.
        /// </summary>
        private bool bInit;

        /// <summary>
        /// Backing store for Profile_Save; every write goes to Profile.cfg.
        /// </summary>
        private INI ini = new INI("Profile.cfg");

        public UC_CoolingWizard()
        {
            this.InitializeComponent();

            try
            {
                // Setting Source loads the dictionary at once, so a missing language file throws
                // here and control moves to the 1033 fallback.
                resLanguageDictionary.Source = new Uri(string.Format("pack://application:,,,/UC_Power Supply Unit;Component/Resources/Langs/{0}.xaml", iSystemDefaultLangID), UriKind.RelativeOrAbsolute);
                Log.RecordCWLogWriter("Lang: " + iSystemDefaultLangID.ToString(), false);
            }
            catch (Exception)
            {
                try
                {
                    resLanguageDictionary.Source = new Uri(string.Format("pack://application:,,,/UC_Power Supply Unit;Component/Resources/Langs/{0}.xaml", "1033"), UriKind.RelativeOrAbsolute);
                    // Changed only after the 1033 dictionary has loaded, so the logged ID matches
                    // the language in use.
                    iSystemDefaultLangID = 1033;
                    Log.RecordCWLogWriter("Use default Lang: " + iSystemDefaultLangID.ToString(), false);
                }
                catch (Exception)
                {
                    Log.RecordCWLogWriter("Lang error", true);
                }
            }

            // Merged only when a Source was assigned, so a failed load adds nothing.
            if (resLanguageDictionary.Source != null)
                this.Resources.MergedDictionaries.Add(resLanguageDictionary);
            if (resCustomStyleDictionary.Source != null)
                this.Resources.MergedDictionaries.Add(resCustomStyleDictionary);

            try
            {
                // Platforms 1, 6, 14, 16 and 21 get the Gaming image set, and 2, 5, 9, 13, 15 and
                // 22 get Prestige. Platforms 3, 4, 7, 10, 11 and 12 each get their own set, and
                // any other value or an exception falls back to Prestige.
                if (DataCenter.PlatformInfo.UI_Platform == 1 || DataCenter.PlatformInfo.UI_Platform == 6 || DataCenter.PlatformInfo.UI_Platform == 14 || DataCenter.PlatformInfo.UI_Platform == 16 || DataCenter.PlatformInfo.UI_Platform == 21)
                {
                    resImageDictionary.Source = new Uri(String.Format("pack://application:,,,/UC_Power Supply Unit;Component/Resources/Img/{0}.xaml", "GamingImage"), UriKind.RelativeOrAbsolute);
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 2 || DataCenter.PlatformInfo.UI_Platform == 5 || DataCenter.PlatformInfo.UI_Platform == 9 || DataCenter.PlatformInfo.UI_Platform == 13 || DataCenter.PlatformInfo.UI_Platform == 15 || DataCenter.PlatformInfo.UI_Platform == 22)
                {
                    resImageDictionary.Source = new Uri(String.Format("pack://application:,,,/UC_Power Supply Unit;Component/Resources/Img/{0}.xaml", "PrestigeImage"), UriKind.RelativeOrAbsolute);
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 3)//EVA_Dark UI
                {
                    resImageDictionary.Source = new Uri(String.Format("pack://application:,,,/UC_Power Supply Unit;Component/Resources/Img/{0}.xaml", "EVA_Dark"), UriKind.RelativeOrAbsolute);
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 4)//EVA_Light UI
                {
                    resImageDictionary.Source = new Uri(String.Format("pack://application:,,,/UC_Power Supply Unit;Component/Resources/Img/{0}.xaml", "EVA_Light"), UriKind.RelativeOrAbsolute);
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 7)//HighContrast UI
                {
                    resImageDictionary.Source = new Uri(String.Format("pack://application:,,,/UC_Power Supply Unit;Component/Resources/Img/{0}.xaml", "HighContrast"), UriKind.RelativeOrAbsolute);
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 10)//Monster
                {
                    resImageDictionary.Source = new Uri(String.Format("pack://application:,,,/UC_Power Supply Unit;Component/Resources/Img/{0}.xaml", "MonsterHunter"), UriKind.RelativeOrAbsolute);
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 11)//Stalker2
                {
                    resImageDictionary.Source = new Uri(String.Format("pack://application:,,,/UC_Power Supply Unit;Component/Resources/Img/{0}.xaml", "Stalker2"), UriKind.RelativeOrAbsolute);
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 12)//ToyStory
                {
                    resImageDictionary.Source = new Uri(String.Format("pack://application:,,,/UC_Power Supply Unit;Component/Resources/Img/{0}.xaml", "ToyStory"), UriKind.RelativeOrAbsolute);
                }
                else
                {
                    resImageDictionary.Source = new Uri(String.Format("pack://application:,,,/UC_Power Supply Unit;Component/Resources/Img/{0}.xaml", "PrestigeImage"), UriKind.RelativeOrAbsolute);
                }
            }
            catch (Exception)
            {
                resImageDictionary.Source = new Uri(String.Format("pack://application:,,,/UC_Power Supply Unit;Component/Resources/Img/{0}.xaml", "PrestigeImage"), UriKind.RelativeOrAbsolute);
            }
            if (resImageDictionary.Source != null)
            {
                this.Resources.MergedDictionaries.Add(resImageDictionary);
                // Passes the chosen image source to DataCenter as the application theme.
                DataCenter.SetApplicationTheme(resImageDictionary.Source);
            }

            // Sets the title before Loaded runs; Loaded calls it again once the connection is
            // known.
            this.CheckDisplayDeviceType();

            _PanelInfo.Component = DataCenter.ComponentName; //Module Name
            // These are the declared Width and Height of the grid, not measured sizes; WPF reports
            // NaN if the XAML leaves them unset.
            _PanelInfo.dblWidth = this.gr_PSU_CW_Main.Width;
            _PanelInfo.dblHeight = this.gr_PSU_CW_Main.Height;
            this._PanelInfo.IsSupport = DataCenter.bUSBConnected;
            this.Tag = _PanelInfo;

            bInit = true;

            // Empty placeholder so handlers that null-check _profileCWObj and currentObj work
            // before Loaded fetches the real profile.
            _profileCWObj = new Profile_CW_Obj();
            _profileCWObj.dic_profileData = new Dictionary<string, ProfileData>();
            _profileCWObj.currentObj = new CurrentObj();

            Log.RecordCWLogWriter("Init finish.", false);
        }

        private void UserContro_Loaded(object sender, RoutedEventArgs e)
        {
            Log.RecordCWLogWriter("****** CW loaded ******", false);

            // Guards against a Loaded event before construction finished.
            if (!bInit)
            {
                return;
            }
            else
            {
                // With no connection the profile is not fetched, nothing is sent, and no monitor
                // thread is started.
                if (DataCenter.bUSBConnected)
                {
                    this.CheckDisplayDeviceType();
                    // Runs on every Loaded, so each time the control is shown the stored profile
                    // is re-read and the fan setting is sent to the device again.
                    InitProfile();
                    Log.RecordCWLogWriter("Init title and profile.", false);
                }
                else
                {
                    return;
                }
            }

            if (DataCenter.deviceModel != (int)DeviceModel.None)
            {
                // Acts on the instance stored in DataCenter, not necessarily this one, and only
                // when that instance already has a thread object. If Thread_Monitor is null,
                // nothing starts. A finished thread cannot be started again, so a new Thread
                // object is created when the old one is no longer alive.
                if (DataCenter._UC_CoolingWizard != null && DataCenter._UC_CoolingWizard.Thread_Monitor != null)
                {
                    if (!DataCenter._UC_CoolingWizard.Thread_Monitor.IsAlive)
                    {
                        DataCenter._UC_CoolingWizard.Thread_Monitor = new Thread(DataCenter._UC_CoolingWizard.Monitor);
                        DataCenter._UC_CoolingWizard.Thread_Monitor.IsBackground = true;
                        DataCenter._UC_CoolingWizard.Thread_Monitor.Start();
                    }

                    Log.RecordCWLogWriter("Start the thread monitor.", false);

                    // Message payload is the component name, a semicolon, and a flag; 0 reports no
                    // unsaved changes.
                    DataCenter.Transfer_ToModule("Cooling Wizard", "AlertNotSaveStatus", DataCenter.ComponentName + ";0");
                    Log.RecordCWLogWriter("[Debug] don't need to alert not save status message. (Loaded)", false);
                }
            }
        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            // Stops this instance's polling loop; a later Loaded sees IsAlive false and creates a
            // fresh thread.
            if (Thread_Monitor != null && Thread_Monitor.IsAlive)
            {
                Thread_Monitor.Abort();
            }
        }

        public void CheckDisplayDeviceType()
        {
            // A marketing name from the API takes priority over the model-based titles.
            if (!string.IsNullOrEmpty(DataCenter.sMKT_Name))
            {
                this.tb_PSU_CW_Title.Text = DataCenter.sMKT_Name;
                Log.RecordCWLogWriter("Display MKT Name by API.", false);
            }
            else
            {
                switch (DataCenter.deviceModel)
                {
                    case (int)DeviceModel.MEG_Ai1000P_PCIE5:
                        this.tb_PSU_CW_Title.Text = "MEG Ai1000P PCIE5";
                        break;
                    case (int)DeviceModel.MEG_Ai1300P_PCIE5:
                        this.tb_PSU_CW_Title.Text = "MEG Ai1300P PCIE5";
                        break;
                    default:
                        // TryFindResource returns null when the key is missing, and the as cast
                        // gives null for a non-string resource, so the title can end up empty.
                        this.tb_PSU_CW_Title.Text = this.TryFindResource("Str_lb_PSU") as string;
                        break;
                }
                Log.RecordCWLogWriter("Display MKT Name by checking PID.", false);
            }
        }

        public void UpdateUI()
        {
            // Copies mode and duty into fields first so SendFanSetting, which reads cw_FanMode,
            // sends what the UI shows.
            if (_profileCWObj != null && _profileCWObj.currentObj != null)
            {
                cw_FanMode = _profileCWObj.currentObj.mode;
                dFanSpeed_Actual = _profileCWObj.currentObj.fanDuty;

                // Invoke runs the update on the UI thread and waits, so this method can be called
                // from any thread.
                this.Dispatcher.Invoke(new Action(() =>
                {
                    switch (cw_FanMode)
                    {
                        case (int)FanMode.Performance:
                        // Performance and any unknown mode share this branch.
                        default:
                            bt_FanSpeed_Performance.IsChecked = true;
                            Slider_PSU_CW_FanSpeed.Visibility = Visibility.Hidden;
                            Rt_FanSpeed_Background.Visibility = Visibility.Visible;
                            // The bar is 503 px at 2500 and scales linearly. For example, a
                            // reading of 1250 gives 503 × 0.5 = 251.5 px, and readings above 2500
                            // draw wider than 503.
                            Rt_FanSpeed.Width = (503) * (dFanSpeed_tfr / 2500);
                            Rt_FanSpeed.Visibility = Visibility.Visible;
                            tb_content_Fan_Speed_Hint.Visibility = Visibility.Collapsed;
                            tb_content_Fan_Speed_Hint_Auto.Visibility = Visibility.Visible;
                            break;

                        case (int)FanMode.Customized:
                            bt_FanSpeed_Customized.IsChecked = true;
                            // The chained assignment also makes the whole control visible, not
                            // just the slider.
                            Slider_PSU_CW_FanSpeed.Visibility = this.Visibility = Visibility.Visible;
                            // Setting Value raises ValueChanged, which truncates it and writes it
                            // back into currentObj.fanDuty.
                            Slider_PSU_CW_FanSpeed.Value = dFanSpeed_Actual;
                            Rt_FanSpeed_Background.Visibility = Visibility.Hidden;
                            Rt_FanSpeed.Visibility = Visibility.Hidden;
                            tb_content_Fan_Speed_Hint.Visibility = Visibility.Visible;
                            tb_content_Fan_Speed_Hint_Auto.Visibility = Visibility.Collapsed;
                            break;
                    }
                }
                ));
                Log.RecordCWLogWriter("Update UI as current obj setting.", false);
            }
            else
            {
                // Fallback when no profile object exists; it takes mode and duties from
                // _PSUSetting instead.
                Log.RecordCWLogWriter("Update UI fail. Object reference not set to an instance of an object.", true);
                cw_FanMode = _PSUSetting._Fan_Mode;
                dFanSpeed_Actual = _PSUSetting._ActualDuty;
                this.Dispatcher.Invoke(new Action(() =>
                {
                    switch (_PSUSetting._Fan_Mode)
                    {
                        case (int)FanMode.Performance:
                        default:
                            bt_FanSpeed_Performance.IsChecked = true;
                            Slider_PSU_CW_FanSpeed.Visibility = Visibility.Hidden;
                            Rt_FanSpeed_Background.Visibility = Visibility.Visible;
                            Rt_FanSpeed.Width = (503) * (dFanSpeed_tfr / 2500);
                            Rt_FanSpeed.Visibility = Visibility.Visible;
                            tb_content_Fan_Speed_Hint.Visibility = Visibility.Collapsed;
                            tb_content_Fan_Speed_Hint_Auto.Visibility = Visibility.Visible;
                            break;

                        case (int)FanMode.Customized:
                            bt_FanSpeed_Customized.IsChecked = true;
                            Slider_PSU_CW_FanSpeed.Visibility = this.Visibility = Visibility.Visible;
                            Slider_PSU_CW_FanSpeed.Value = _PSUSetting._CustomizeDuty;
                            Rt_FanSpeed_Background.Visibility = Visibility.Hidden;
                            Rt_FanSpeed.Visibility = Visibility.Hidden;
                            tb_content_Fan_Speed_Hint_Auto.Visibility = Visibility.Collapsed;
                            tb_content_Fan_Speed_Hint.Visibility = Visibility.Visible;
                            break;
                    }
                }
                ));
            }

        }

        /// <summary>
        /// Polls the device every 1500 ms in an endless loop. The loop leaves only when the reply
        /// is exactly "Not connected device", or when the thread is aborted.
        /// </summary>
        public void Monitor()
        {
            int loop = 0;
            string psuAPI;
            GetPSUData psuInfo;
            GetPSUAlert Msg;

            while (true)
            {
                psuAPI = this.SendCMD("GetPSUData");

                if (psuAPI == "Not connected device")
                {
                    DataCenter.bUSBConnected = false;
                    Log.RecordCWLogWriter("Device not connected.", true);
                    break;
                }
                else
                {
                    // An empty reply, any reply containing "null", or the two-character text
                    // backslash-zero marks the device as disconnected for this tick. The loop
                    // keeps polling in those cases.
                    if (string.IsNullOrEmpty(psuAPI))
                    {
                        DataCenter.bUSBConnected = false;
                    }
                    else if (psuAPI.IndexOf("null") >= 0)
                    {
                        DataCenter.bUSBConnected = false;
                    }
                    else if (psuAPI == "\\0")
                    {
                        DataCenter.bUSBConnected = false;
                    }
                    else
                    {
                        DataCenter.bUSBConnected = true;
                    }
                }

                if (DataCenter.bUSBConnected)
                {
                    try
                    {
                        JavaScriptSerializer js = new JavaScriptSerializer();
                        // The reply is JSON; a malformed reply throws and is logged in the catch
                        // below.
                        psuInfo = js.Deserialize<GetPSUData>(psuAPI);

                        if (psuInfo._PSU_Data.Length == 0)
                        {
                            Log.RecordCWLogWriter("Receive PSU data array is empty.", true);
                        }
                        else
                        {
                            GetPSUData psu = psuInfo;
                            // The alert query is sent on every tick that has data, before the zero
                            // check.
                            string PSU_Protect = this.SendCMD("GetPSUAlert");
                            JavaScriptSerializer js1 = new JavaScriptSerializer();
                            Msg = js1.Deserialize<GetPSUAlert>(PSU_Protect);

                            // A zero at index 16, 17 or 18 counts as a strike, and a nonzero
                            // reading resets the count. After five zero ticks in a row the UI
                            // updates once and the count restarts. So zero readings reach the
                            // screen at most every fifth tick, about every 7.5 s.
                            if (psu._PSU_Data[16] == 0 || psu._PSU_Data[17] == 0 || psu._PSU_Data[18] == 0)
                            {
                                Log.RecordCWLogWriter("Receive value is 0.", false);
                                loop++;
                                if (loop >= 5)
                                {
                                    Log.RecordCWLogWriter("Receive 0 over 5 times. Stop protect info", false);
                                    loop = 0;
                                    this.Dispatcher.Invoke(new Action(() =>
                                    {
                                        // Invoke runs on the UI thread and blocks this thread
                                        // until the controls are updated.
                                        this.GetPSUData(psu, Msg);
                                    }
                                    ));
                                }
                            }
                            else
                            {
                                loop = 0;
                                this.Dispatcher.Invoke(new Action(() =>
                                {
                                    // Normal readings update the UI on every tick.
                                    this.GetPSUData(psu, Msg);
                                }
                                ));
                            }

                        }
                    }
                    catch (Exception e)
                    {
                        // Failures such as bad JSON or a data array shorter than 20 entries are
                        // logged, and polling continues.
                        Log.RecordCWLogWriter("CoolWizard Monitor Exception: " + e.ToString(), true);
                    }
                }
                // The sleep runs even while disconnected, so the device is re-queried every 1.5 s.
                Thread.Sleep(1500);
            }
        }

        /// <summary>
        /// Must run on the UI thread, because it writes controls. Monitor calls it through the
        /// dispatcher.
        /// </summary>
        private void GetPSUData(GetPSUData psuInfo, GetPSUAlert Msg)
        {
            // Math.Round uses banker's rounding, so 1234.5 shows as 1234 and 1235.5 as 1236. The
            // invariant culture keeps the digits free of local formatting.
            tb_PSU_CW_SpeedValue.Text = string.Format(CultureInfo.InvariantCulture, "{0:0}", Math.Round(psuInfo._PSU_Data[19], 0));
            // Stored so mode switches and UpdateUI can redraw the bar without waiting for the next
            // poll.
            dFanSpeed_tfr = psuInfo._PSU_Data[19];
            Rt_FanSpeed.Width = (503) * (psuInfo._PSU_Data[19] / 2500);
        }

        public void InitProfile()
        {
            // Either replaces _profileCWObj with the fetched object or fills it with defaults.
            this.GetProfileObj();

            // Also catches a deserializer result that is null or lacks members.
            if (_profileCWObj != null && _profileCWObj.currentObj != null && _profileCWObj.dic_profileData != null)
            {
                // The order matters. Sync fills currentObj, UpdateUI copies its mode into
                // cw_FanMode, and only then does SendFanSetting send cw_FanMode. Sending first
                // would transmit a stale mode.
                SyncProfileToCurrentObj();
                UpdateUI();
                SendFanSetting();
            }
            else
            {
                Log.RecordCWLogWriter("Get profile obj fail. Object reference not set to an instance of an object.", true);
                // Defaults put currentObj on index 0 without consulting DataCenter.iCurIndex.
                this.SetProfileObjAsDefault();
                UpdateUI();
                SendFanSetting();
            }
        }

        public void GetProfileObj()
        {
            // This call is outside the try, so a failure in the client call propagates to the
            // caller.
            byte[] tfrData = CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_GetProfileObj);
            string result = Encoding.UTF8.GetString(tfrData);

            try
            {
                // The reply is read as UTF-8 JSON; a parse exception switches to defaults instead
                // of propagating.
                _profileCWObj = JsonClass.JavaScriptDeserialize<Profile_CW_Obj>(result);
                Log.RecordCWLogWriter("Get profile from API. " + result, false);
            }
            catch (Exception ex)
            {
                this.SetProfileObjAsDefault();
                Log.RecordCWLogWriter("GetProfileObj fail. " + ex.Message, true);
            }
        }

        public void SetProfileObjAsDefault()
        {
            // Reuses an existing object and replaces both its members, so earlier profile data is
            // discarded.
            if (_profileCWObj == null)
            {
                _profileCWObj = new Profile_CW_Obj();
            }

            _profileCWObj.dic_profileData = new Dictionary<string, ProfileData>();
            _profileCWObj.currentObj = new CurrentObj();

            // Builds five entries keyed "0" to "4", each with mode 1 and duty 50, added in that
            // order.
            for (int i = 0; i < 5; i++)
            {
                ProfileData pData = new ProfileData();
                pData.mode = 1;
                pData.fanDuty = 50; //0x32
                _profileCWObj.dic_profileData.Add(i.ToString(), pData);
            }

            _profileCWObj.currentObj.index = 0;
            _profileCWObj.currentObj.mode = 1;
            _profileCWObj.currentObj.fanDuty = 50; //0x32
            Log.RecordCWLogWriter("Set profile obj as default. Mode = 1, Customize duty = 0x32", false);
        }

        public void SyncProfileToCurrentObj()
        {
            if (_profileCWObj != null)
            {
                // The count check keeps ElementAt within range for the current index.
                if (_profileCWObj.dic_profileData.Count != 0 && _profileCWObj.dic_profileData.Count > DataCenter.iCurIndex)
                {
                    // Picks the entry by its position in the dictionary's enumeration, not by key
                    // lookup, so the key text plays no part.
                    _profileCWObj.currentObj.mode = _profileCWObj.dic_profileData.ElementAt(DataCenter.iCurIndex).Value.mode;
                    _profileCWObj.currentObj.fanDuty = _profileCWObj.dic_profileData.ElementAt(DataCenter.iCurIndex).Value.fanDuty;
                    _profileCWObj.currentObj.index = DataCenter.iCurIndex;
                    Log.RecordCWLogWriter("Set cuurent obj as profile(" + DataCenter.iCurIndex + ") value", false);
                }
                else
                {
                    // In this case currentObj is left as it was, whatever the log text says.
                    Log.RecordCWLogWriter("The profile is not found index: " + DataCenter.iCurIndex + ". Set cuurent obj as default.", false);
                }
            }
        }

        private void Slider_PSU_CW_FanSpeed_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            // Re-checks the unsaved status once the user releases the slider, not on every value
            // step.
            this.CheckSettingToShowMessage();
        }

        private void Slider_PSU_CW_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Drops the fraction; for example 37.8 becomes 37. Writing the value raises
            // ValueChanged once more, but the second pass changes nothing, so it stops there.
            Slider_PSU_CW_FanSpeed.Value = (int)Slider_PSU_CW_FanSpeed.Value;

            if (_profileCWObj != null && _profileCWObj.currentObj != null)
            {
                // Duty is kept as a byte in currentObj.
                _profileCWObj.currentObj.fanDuty = (byte)Slider_PSU_CW_FanSpeed.Value;
            }
        }

        private void bt_PSU_CW_FanMode_Click(object sender, RoutedEventArgs e)
        {
            // One handler serves both radio buttons and tells them apart by Name. Any name other
            // than bt_FanSpeed_Performance takes the Customized path.
            string btName = (sender as RadioButton).Name;
            if (btName == "bt_FanSpeed_Performance")
            {
                Slider_PSU_CW_FanSpeed.Visibility = System.Windows.Visibility.Hidden;
                Rt_FanSpeed_Background.Visibility = Visibility.Visible;
                // Redraws the bar from the last polled reading, using the same 503/2500 scale as
                // GetPSUData.
                Rt_FanSpeed.Width = (503) * (dFanSpeed_tfr / 2500);
                Rt_FanSpeed.Visibility = Visibility.Visible;

                if (_profileCWObj != null && _profileCWObj.currentObj != null)
                {
                    _profileCWObj.currentObj.mode = (int)FanMode.Performance;
                    cw_FanMode = (int)FanMode.Performance;
                }

                tb_content_Fan_Speed_Hint.Visibility = Visibility.Collapsed;
                tb_content_Fan_Speed_Hint_Auto.Visibility = Visibility.Visible;
            }
            else
            {
                if (_profileCWObj != null && _profileCWObj.currentObj != null)
                {
                    _profileCWObj.currentObj.mode = (int)FanMode.Customized;
                    cw_FanMode = (int)FanMode.Customized;
                }
                else
                {
                    // Rebuilds the profile so the fanDuty read below has a current object to come
                    // from.
                    this.InitProfile();
                }

                // Switching modes here changes only currentObj and the controls; the device
                // receives the new setting only through SendFanSetting.
                Slider_PSU_CW_FanSpeed.Visibility = this.Visibility = System.Windows.Visibility.Visible;
                // Setting Value raises ValueChanged, which writes the truncated duty back into
                // currentObj.
                Slider_PSU_CW_FanSpeed.Value = (double)_profileCWObj.currentObj.fanDuty;
                Rt_FanSpeed_Background.Visibility = Visibility.Hidden;
                Rt_FanSpeed.Visibility = Visibility.Hidden;

                tb_content_Fan_Speed_Hint.Visibility = Visibility.Visible;
                tb_content_Fan_Speed_Hint_Auto.Visibility = Visibility.Collapsed;
            }

            // Updates the unsaved status after every mode click.
            this.CheckSettingToShowMessage();
        }

        public void SendFanSetting()
        {
            SetFanMode uiset = null;

            if (_profileCWObj != null && _profileCWObj.currentObj != null)
            {
                // Mode comes from cw_FanMode, not from currentObj.mode, so callers must update
                // cw_FanMode first, as UpdateUI and the mode handler do.
                uiset = new SetFanMode
                {
                    FanMode = (byte)cw_FanMode,
                    FanSpeed = (byte)_profileCWObj.currentObj.fanDuty
                };
            }
            else
            {
                // Convert.ToByte rounds to the nearest whole number and throws OverflowException
                // for values outside 0 to 255.
                uiset = new SetFanMode
                {
                    FanMode = (byte)cw_FanMode,
                    FanSpeed = Convert.ToByte(dFanSpeed_Actual)
                };
            }
            JavaScriptSerializer js = new JavaScriptSerializer();
            string json = js.Serialize(uiset);

            // The JSON text is sent as a command on the same channel as the polling queries, and
            // the reply is ignored.
            SendCMD(json);

            Profile_Save("Setting", "FanMode", cw_FanMode.ToString());
            // Stores the slider's value, which in Performance mode still holds the last customized
            // duty.
            Profile_Save("Setting", "FanModeValue", Slider_PSU_CW_FanSpeed.Value.ToString());
        }

        public string SendCMD(string sCMD)
        {
            // ASCII encoding turns any non-ASCII character into a question mark before sending.
            byte[] tfrData = Encoding.ASCII.GetBytes(sCMD);
            // Both the monitor thread and the UI thread call this method.
            byte[] result = CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, tfrData);

            return Encoding.UTF8.GetString(result);
        }

        public void Profile_Save(string _section, string _key, string _value)
        {
            // BeginInvoke queues the write on the application dispatcher and returns at once.
            // Values are captured when called, and writes queued at the same priority run in call
            // order.
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                ini.IniWriteValue(_section, _key, _value);
            }));

        }

        public void CheckSettingToShowMessage()
        {
            // With no profile data, or an index past the end, nothing is sent and the previous
            // status stays.
            if (_profileCWObj != null && _profileCWObj.currentObj != null && _profileCWObj.dic_profileData != null && _profileCWObj.dic_profileData.Count > DataCenter.iCurIndex)
            {
                ProfileData pData = _profileCWObj.dic_profileData.ElementAt(DataCenter.iCurIndex).Value;

                // Compares currentObj with the stored entry at the current index. For example, a
                // stored duty of 50 with the slider moved to 60 sends ";1", and moving it back to
                // 50 in the same mode sends ";0".
                if (pData.fanDuty == _profileCWObj.currentObj.fanDuty && pData.mode == _profileCWObj.currentObj.mode)
                {
                    if (_profileCWObj.currentObj.mode == pData.mode)
                    {
                        DataCenter.Transfer_ToModule("Cooling Wizard", "AlertNotSaveStatus", DataCenter.ComponentName + ";0");
                        Log.RecordCWLogWriter("[Debug] The setting values and mode is the same. Don't need to alert not save status message.", false);
                    }
                    else
                    {
                        DataCenter.Transfer_ToModule("Cooling Wizard", "AlertNotSaveStatus", DataCenter.ComponentName + ";1");
                        Log.RecordCWLogWriter("[Debug] The setting values is the same. But the mode was changed. Show the save status message.", false);
                    }
                }
                else
                {
                    DataCenter.Transfer_ToModule("Cooling Wizard", "AlertNotSaveStatus", DataCenter.ComponentName + ";1");
                    Log.RecordCWLogWriter("[Debug] The setting values was changed. Show the save status message.", false);
                }
            }
        }
    }
}
