/*
 * Drives an information page for a gamepad: hovering over the trigger, highlight, vibration and
 * mapping buttons shows matching images and text panels, three of the four hover-enter handlers
 * report a named action through DataCenter._MainWindow.SendActionToSDK, and each of the three
 * radio-button clicks reports one too. On load it shows the firmware version, fills the trigger
 * dead-range values and the M1/M2 mapping labels from the device profile, and picks the device
 * picture by the reported color. When the profile is still null at load, it subscribes a deferred
 * handler to the proxy's OnProfileLoaded event and fills the values once that fires. Profile
 * values are written to the Info instance held in DataCenter._GC300W.GC300W_INFO rather than to
 * this.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using TELBELIO.PELRAVEL.NextGeneration.Core.Models.CommandModels;

namespace UC_Gaming_Gear
{
    public partial class Info : UserControl
    {
        public Info()
        {
            // InitializeComponent creates the elements declared in XAML; every named element the
            // handlers below touch exists only after this call.
            InitializeComponent();
        }

        #region Hover Events

        /// <summary>
        /// Shows both trigger images and both trigger info panels, then reports the trigger hover;
        /// the empty catch swallows any exception, including one from the SDK call, so a hover
        /// never surfaces an error.
        /// </summary>
        private void INFO_Trigger_Button_MouseEnter(object sender, MouseEventArgs e)
        {
            try
            {
                INFO_LefttTrigger_Image.Visibility = Visibility.Visible;
                INFO_RightTrigger_Image.Visibility = Visibility.Visible;
                INFO_LeftTriggerINFO.Visibility    = Visibility.Visible;
                INFO_RightTriggerINFO.Visibility   = Visibility.Visible;

                DataCenter._MainWindow.SendActionToSDK("Gampad_FORCEGC300W_INFO_Trigger");
            }
            catch { }
        }

        /// <summary>
        /// Hidden rather than Collapsed keeps the panels' layout space, so hovering in and out does
        /// not shift the surrounding controls; no SDK action is sent on leave.
        /// </summary>
        private void INFO_Trigger_Button_MouseLeave(object sender, MouseEventArgs e)
        {
            try
            {
                INFO_LefttTrigger_Image.Visibility = Visibility.Hidden;
                INFO_RightTrigger_Image.Visibility = Visibility.Hidden;
                INFO_LeftTriggerINFO.Visibility    = Visibility.Hidden;
                INFO_RightTriggerINFO.Visibility   = Visibility.Hidden;
            }
            catch { }
        }

        /// <summary>
        /// The highlight hover only toggles its image and panel; unlike the trigger, vibration and
        /// mapping hovers, it sends no SDK action.
        /// </summary>
        private void INFO_Highlight_Button_MouseEnter(object sender, MouseEventArgs e)
        {
            try
            {
                INFO_Highlight_Image.Visibility = Visibility.Visible;
                INFO_HighlightINFO.Visibility   = Visibility.Visible;
            }
            catch { }
        }

        private void INFO_Highlight_Button_MouseLeave(object sender, MouseEventArgs e)
        {
            try
            {
                INFO_Highlight_Image.Visibility = Visibility.Hidden;
                INFO_HighlightINFO.Visibility   = Visibility.Hidden;
            }
            catch { }
        }

        /// <summary>
        /// The impulse-motor hover shows both motor images and panels and reports itself as the
        /// "Vibration" action.
        /// </summary>
        private void INFO_Impulse_Button_MouseEnter(object sender, MouseEventArgs e)
        {
            try
            {
                INFO_LeftImpulseMotor_Image.Visibility  = Visibility.Visible;
                INFO_RightImpulseMotor_Image.Visibility = Visibility.Visible;
                INFO_RightImpulseMotorINFO.Visibility   = Visibility.Visible;
                INFO_LeftImpulseMotorINFO.Visibility    = Visibility.Visible;

                DataCenter._MainWindow.SendActionToSDK("Gampad_FORCEGC300W_INFO_Vibration");
            }
            catch { }
        }

        private void INFO_Impulse_Button_MouseLeave(object sender, MouseEventArgs e)
        {
            try
            {
                INFO_LeftImpulseMotor_Image.Visibility  = Visibility.Hidden;
                INFO_RightImpulseMotor_Image.Visibility = Visibility.Hidden;
                INFO_RightImpulseMotorINFO.Visibility   = Visibility.Hidden;
                INFO_LeftImpulseMotorINFO.Visibility    = Visibility.Hidden;
            }
            catch { }
        }

        private void INFO_Mapping_Button_MouseEnter(object sender, MouseEventArgs e)
        {
            try
            {
                INFO_Mapping_Image.Visibility = Visibility.Visible;
                INFO_MappingINFO.Visibility   = Visibility.Visible;

                DataCenter._MainWindow.SendActionToSDK("Gampad_FORCEGC300W_INFO_Mapping");
            }
            catch { }
        }

        /// <summary>
        /// Reverses the mapping hover by hiding its image and text panel; no SDK action is sent on
        /// leave.
        /// </summary>
        private void INFO_Mapping_Button_MouseLeave(object sender, MouseEventArgs e)
        {
            INFO_Mapping_Image.Visibility = Visibility.Hidden;
            INFO_MappingINFO.Visibility   = Visibility.Hidden;
        }
        #endregion

        #region Radio Button Click

        /// <summary>
        /// Mirrors the click onto the parent's radio button of the same name, then reports the
        /// switch. IsChecked is a nullable bool, so comparing with false matches only an unchecked
        /// button: a checked one is left as is, and so is a null (indeterminate) state.
        /// </summary>
        private void RadioButton_MAPPING_Click(object sender, RoutedEventArgs e)
        {
            if (DataCenter._GC300W.RadioButton_MAPPING.IsChecked == false)
                DataCenter._GC300W.RadioButton_MAPPING.IsChecked = true;

            DataCenter._MainWindow.SendActionToSDK("Gampad_FORCEGC300W_INFO_SwitchToMapping");
        }

        /// <summary>
        /// Same pattern as the mapping click, for the parent's vibration radio button and the
        /// vibration switch action.
        /// </summary>
        private void RadioButton_VIBRATION_Click(object sender, RoutedEventArgs e)
        {
            if (DataCenter._GC300W.RadioButton_VIBRATION.IsChecked == false)
                DataCenter._GC300W.RadioButton_VIBRATION.IsChecked = true;

            DataCenter._MainWindow.SendActionToSDK("Gampad_FORCEGC300W_INFO_SwitchToVibration");
        }

        /// <summary>
        /// Same pattern again, for the parent's trigger radio button and the trigger switch action.
        /// </summary>
        private void RadioButton_TRIGGER_Click(object sender, RoutedEventArgs e)
        {
            if (DataCenter._GC300W.RadioButton_TRIGGER.IsChecked == false)
                DataCenter._GC300W.RadioButton_TRIGGER.IsChecked = true;

            DataCenter._MainWindow.SendActionToSDK("Gampad_FORCEGC300W_INFO_SwitchToTrigger");
        }
        #endregion

        #region UserControl_Loaded
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Runs before the profile null check below; if entry.Profile is still null after
                // this call, filling the values waits for the OnProfileLoaded event instead.
                TELBELIO.PELRAVEL.NextGeneration.Core.Services.AppServices.Instance.LoadProfile(null);

                // Step 2: 套用韌體版本
                Label_Version.Text = (string)TryFindResource("T_String_FWVersion")
                                   + DataCenter._GC300W.entry.Proxy.DeviceInfo.Version.ToString();

                // Step 3: 套用 Profile 資料
                if (DataCenter._GC300W.entry.Profile == null)
                {
                    // The version label is already set at this point; only the profile-dependent
                    // values wait.
                    DataCenter._MainWindow?.ProgramLogMessagePrint(
                        "INFO UserControl_Loaded: Profile is null, waiting for OnProfileLoaded");

                    if (DataCenter._GC300W.entry?.Proxy != null)
                    {
                        // Removing before adding keeps at most one subscription of this handler,
                        // even though a WPF Loaded event can fire more than once, for example when
                        // the control is put back into the visual tree; removing a handler that is
                        // not attached does nothing.
                        DataCenter._GC300W.entry.Proxy.OnProfileLoaded -= OnProfileLoaded_Deferred;
                        DataCenter._GC300W.entry.Proxy.OnProfileLoaded += OnProfileLoaded_Deferred;
                    }
                }
                else
                {
                    // The profile is already present, so the values are filled now; UpdateLayout
                    // forces a synchronous layout pass so the new text is measured at once.
                    ApplyProfileData();
                    this.UpdateLayout();
                }
            }
            catch (Exception ex)
            {
                // Failures in the version, profile or subscription steps are logged under the
                // "_Trigger" tag and do not stop the color-image step below, which has its own
                // try.
                DataCenter._MainWindow.ErrorLogMessagePrint(
                    "GC300W_INFO_UserControl_Loaded_Trigger", ex);
            }

            // Step 4: 套用顏色影像
            try
            {
                // ApplyColorImage reads entry.Proxy.DeviceState outside its per-branch tries, so a
                // failure there lands here and is logged under the "_Color" tag.
                ApplyColorImage();
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint(
                    "GC300W_INFO_UserControl_Loaded_Color", ex);
            }
        }
        #endregion

        #region OnProfileLoaded Deferred Handler

        /// <summary>
        /// OnProfileLoaded deferred 路徑：當 Profile 在 UserControl_Loaded 時為 null，
        /// 等 OnProfileLoaded 觸發後再套用資料。
        /// 含 null guard，防止套用 null 資料。
        /// </summary>
        private void OnProfileLoaded_Deferred()
        {
            // BeginInvoke queues the work on this control's dispatcher and returns at once, so the
            // UI elements are touched on their own thread whichever thread raises OnProfileLoaded.
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                try
                {
                    // While the profile is still null the handler stays subscribed, so a later
                    // OnProfileLoaded tries again; only a pass that gets past this check
                    // unsubscribes it.
                    if (DataCenter._GC300W?.entry?.Profile == null)
                    {
                        DataCenter._MainWindow?.ProgramLogMessagePrint(
                            "INFO OnProfileLoaded_Deferred: Profile still null, skipping");
                        return;
                    }

                    // 移除一次性 handler，避免重複套用
                    if (DataCenter._GC300W.entry?.Proxy != null)
                        DataCenter._GC300W.entry.Proxy.OnProfileLoaded -= OnProfileLoaded_Deferred;

                    // Same fill and layout pass as the direct path in UserControl_Loaded.
                    ApplyProfileData();
                    this.UpdateLayout();
                }
                catch (Exception ex)
                {
                    DataCenter._MainWindow?.ErrorLogMessagePrint(
                        "GC300W_INFO_OnProfileLoaded_Deferred", ex);
                }
            }));
        }
        #endregion

        #region Helper: ApplyProfileData

        /// <summary>
        /// Returns early with nothing changed when the parent, its entry or the profile is null;
        /// otherwise writes into the GC300W_INFO instance held by the parent, which is the same
        /// object as this whenever this control is that instance.
        /// </summary>
        private void ApplyProfileData()
        {
            // Null guard
            if (DataCenter._GC300W?.entry?.Profile == null)
                return;

            // The start column shows each trigger's DeadRange and the end column its
            // EdgeDeadRange, L2 on the left and R2 on the right.
            DataCenter._GC300W.GC300W_INFO.INFO_LeftTriggerINFO_StartValue.Text =
                DataCenter._GC300W.entry.Profile.L2.BasicKeyProfile.DeadRange.ToString();

            DataCenter._GC300W.GC300W_INFO.INFO_LeftTriggerINFO_EndValue.Text =
                DataCenter._GC300W.entry.Profile.L2.BasicKeyProfile.EdgeDeadRange.ToString();

            DataCenter._GC300W.GC300W_INFO.INFO_RightTriggerINFO_StartValue.Text =
                DataCenter._GC300W.entry.Profile.R2.BasicKeyProfile.DeadRange.ToString();

            DataCenter._GC300W.GC300W_INFO.INFO_RightTriggerINFO_EndValue.Text =
                DataCenter._GC300W.entry.Profile.R2.BasicKeyProfile.EdgeDeadRange.ToString();

            // Logs the raw M1 and M2 key names before translation; if the indexer returns null, ?.
            // yields null and the log shows only the prefix, because concatenating null adds
            // nothing.
            DataCenter._MainWindow.ProgramLogMessagePrint(
                "INFO SelectedTarget = " + DataCenter._GC300W.entry.Profile["M1"]?.MapKeyName);
            DataCenter._MainWindow.ProgramLogMessagePrint(
                "INFO SelectedTarget_M2 = " + DataCenter._GC300W.entry.Profile["M2"]?.MapKeyName);

            // Dispatcher.Invoke runs synchronously, and inline when already on the UI thread, as
            // both callers are; a null MapKeyName reaches GetSelectString, whose switch sends null
            // to default and gives an empty label.
            this.Dispatcher.Invoke(new Action(() =>
            {
                DataCenter._GC300W.GC300W_INFO.INFO_Mapping_M1Value.Text =
                    GetSelectString(DataCenter._GC300W.entry.Profile["M1"]?.MapKeyName);

                DataCenter._GC300W.GC300W_INFO.INFO_Mapping_M2Value.Text =
                    GetSelectString(DataCenter._GC300W.entry.Profile["M2"]?.MapKeyName);
            }));
        }
        #endregion

        #region Helper: ApplyColorImage

        /// <summary>
        /// Only White selects ic_overview_w.png; Black and any other value, including an unset
        /// color, use ic_overview.png. Each branch logs the color it took before loading the image.
        /// </summary>
        private void ApplyColorImage()
        {
            switch (DataCenter._GC300W.entry.Proxy.DeviceState.Color)
            {
                case DeviceColor.Black:
                    DataCenter._MainWindow.ProgramLogMessagePrint("GC300W Color : Black");
                    try
                    {
                        // CacheOption and UriSource must be set between BeginInit and EndInit;
                        // with OnLoad the whole file is read during EndInit, so a bad path or file
                        // fails inside this try and is logged under "_Image".
                        BitmapImage bmp = new BitmapImage();
                        bmp.BeginInit();
                        bmp.CacheOption = BitmapCacheOption.OnLoad;
                        // The path is relative, built by appending the folder and file name to
                        // DataCenter.APIImagePath.
                        bmp.UriSource = new Uri(
                            DataCenter.APIImagePath + "GamePad\\GC300W\\ic_overview.png",
                            UriKind.Relative);
                        bmp.EndInit();
                        Device_Image.Source = bmp;
                    }
                    catch (Exception ex)
                    {
                        DataCenter._MainWindow.ErrorLogMessagePrint(
                            "GC300W_INFO_UserControl_Loaded_Image", ex);
                    }
                    break;

                case DeviceColor.White:
                    DataCenter._MainWindow.ProgramLogMessagePrint("GC300W Color : White");
                    try
                    {
                        BitmapImage bmp = new BitmapImage();
                        bmp.BeginInit();
                        bmp.CacheOption = BitmapCacheOption.OnLoad;
                        bmp.UriSource = new Uri(
                            DataCenter.APIImagePath + "GamePad\\GC300W\\ic_overview_w.png",
                            UriKind.Relative);
                        bmp.EndInit();
                        Device_Image.Source = bmp;
                    }
                    catch (Exception ex)
                    {
                        DataCenter._MainWindow.ErrorLogMessagePrint(
                            "GC300W_INFO_UserControl_Loaded_Image", ex);
                    }
                    break;

                default:
                    // A color matching neither case is logged as having no value and falls back to
                    // the same picture as Black.
                    DataCenter._MainWindow.ProgramLogMessagePrint("GC300W Color : No Color Value");
                    try
                    {
                        BitmapImage bmp = new BitmapImage();
                        bmp.BeginInit();
                        bmp.CacheOption = BitmapCacheOption.OnLoad;
                        bmp.UriSource = new Uri(
                            DataCenter.APIImagePath + "GamePad\\GC300W\\ic_overview.png",
                            UriKind.Relative);
                        bmp.EndInit();
                        Device_Image.Source = bmp;
                    }
                    catch (Exception ex)
                    {
                        DataCenter._MainWindow.ErrorLogMessagePrint(
                            "GC300W_INFO_UserControl_Loaded_Image", ex);
                    }
                    break;
            }
        }
        #endregion

        #region Helper: GetSelectString

        /// <summary>
        /// Translates a profile key name into a display label. Directions, Screenshot,
        /// ScreenRecording and "NC" come from the parent's string resources, and TryFindResource
        /// returns null for a missing key, so those cases can return null. Shoulder, trigger and
        /// stick-click names become LB, RB, LT, RT, LSB and RSB, for example "R2" gives "RT";
        /// "CRO", "CIR", "SQU" and "TRI" become A, B, X and Y; M1, M2 and the stick directions pass
        /// through unchanged. A null or unknown name gives an empty string.
        /// </summary>
        public string GetSelectString(string Target)
        {
            switch (Target)
            {
                case "Up":             return (string)DataCenter._GC300W.TryFindResource("T_String_GamingGear_ButtonUp");
                case "Down":           return (string)DataCenter._GC300W.TryFindResource("T_String_GamingGear_ButtonDown");
                case "Left":           return (string)DataCenter._GC300W.TryFindResource("T_String_GamingGear_ButtonLeft");
                case "Right":          return (string)DataCenter._GC300W.TryFindResource("T_String_GamingGear_ButtonRight");
                case "L1":             return "LB";
                case "R1":             return "RB";
                case "L2":             return "LT";
                case "R2":             return "RT";
                case "L3":             return "LSB";
                case "R3":             return "RSB";
                case "CRO":            return "A";
                case "CIR":            return "B";
                case "SQU":            return "X";
                case "TRI":            return "Y";
                case "M1":             return "M1";
                case "M2":             return "M2";
                case "LSDown":         return "LSDown";
                case "LSUp":           return "LSUp";
                case "LSLeft":         return "LSLeft";
                case "LSRight":        return "LSRight";
                case "RSDown":         return "RSDown";
                case "RSUp":           return "RSUp";
                case "RSLeft":         return "RSLeft";
                case "RSRight":        return "RSRight";
                case "Screenshot":     return (string)DataCenter._GC300W.TryFindResource("T_String_GamingGear_ScreenShot");
                case "ScreenRecording":return (string)DataCenter._GC300W.TryFindResource("T_String_GamingGear_ScreenRecording");
                case "NC":             return (string)DataCenter._GC300W.TryFindResource("T_String_GamingGear_Disable");
                default:               return "";
            }
        }
        #endregion
        /// <summary>
        /// Opens the button-test overlay on the parent and returns quietly if the parent is null.
        /// </summary>
        private void Button_Test_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (DataCenter._GC300W == null) return;

                // 產生 ButtonTest 覆蓋
                var bt = new ButtonTest();

                // 放到 GC300W 的 overlay 容器裡
                DataCenter._GC300W.Canvas_ButtonTestOverlay.Children.Clear();
                // Clearing before adding leaves exactly one ButtonTest in the overlay however many
                // times the button is clicked; the canvas is then made visible so it shows.
                DataCenter._GC300W.Canvas_ButtonTestOverlay.Children.Add(bt);
                DataCenter._GC300W.Canvas_ButtonTestOverlay.Visibility = Visibility.Visible;
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow?.ErrorLogMessagePrint("Info_Button_Test_Click", ex);
            }

        }
    }
}
