/*
 * Ties the gamepad settings page to the device and its low-battery OSD (on-screen display)
 * settings. Device-version and selected-control switches swap which info buttons show and which
 * chart point feeds the two stick sliders. A timer polls the first Windows.Gaming.Input gamepad
 * into two test circles and raises a warning when a drawn radius runs too far out. Changing the
 * opacity slider, pressing Apply or switching profile all end in SaveLowBatteryOSD, which reads
 * the checkbox, slider and three time boxes on the UI thread and sends one text command. Profile
 * changes run on worker threads, chained so that one finishes before the next starts, and refill
 * the OSD controls from per-profile registry values.
 */
using CS_CommonAPI;
using HidSharp;
using Microsoft.Win32;
using Newtonsoft.Json;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Threading;
using System.Windows.Media;
using System.Windows.Input;
using System.Windows.Media.Effects;
using System.Drawing; // 引用Graphics物件
using System.Windows.Resources; // 引用Stream物件
using System.ComponentModel;
using System.Collections.Concurrent;
using GongSolutions.Wpf.DragDrop;
using System.Linq;
using System.Diagnostics;
using System.IO.Compression;
using System.Web.Script.Serialization;
using System.Data;

namespace UC_Gaming_Gear
{
    /// <summary>
    /// UC_GamePad_GC300W.xaml 的互動邏輯
    /// </summary>
    public partial class UC_GamePad_GC300W : UserControl
    {
        #region UI Changes

        /// <summary>
        /// Shows one of two sets of info buttons (stick, mapping, impulse trigger and motor) and
        /// hides the other, based on the device version byte. A version matching neither case
        /// leaves every button as it was.
        /// </summary>
        private void ChangeUIByDeviceVersion()
        {
            switch (DataCenter._MainWindow.Device_GamePad_GC300W.DeviceVersion)
            {
                // For the PC version the plain buttons show and their suffixed twins hide; the
                // next case does the reverse.
                case (byte)E_DeviceVersion.PC:
                    INFO_LeftStick_Button.Visibility = Visibility.Visible;
                    INFO_RightStick_Button.Visibility = Visibility.Visible;
                    INFO_LeftStick_Button_STALKER2.Visibility = Visibility.Hidden;
                    INFO_RightStick_Button_STALKER2.Visibility = Visibility.Hidden;

                    INFO_RightMapping_Button.Visibility = Visibility.Visible;
                    INFO_LeftMapping_Button.Visibility = Visibility.Visible;
                    INFO_RightMapping_Button_STALKER2.Visibility = Visibility.Hidden;
                    INFO_LeftMapping_Button_STALKER2.Visibility = Visibility.Hidden;

                    INFO_RightImpulseTrigger_Button.Visibility = Visibility.Visible;
                    INFO_LeftImpulseTrigger_Button.Visibility = Visibility.Visible;
                    INFO_RightImpulseMotor_Button.Visibility = Visibility.Visible;
                    INFO_LeftImpulseMotor_Button.Visibility = Visibility.Visible;
                    INFO_RightImpulseTrigger_Button_STALKER2.Visibility = Visibility.Hidden;
                    INFO_LeftImpulseTrigger_Button_STALKER2.Visibility = Visibility.Hidden;
                    INFO_RightImpulseMotor_Button_STALKER2.Visibility = Visibility.Hidden;
                    INFO_LeftImpulseMotor_Button_STALKER2.Visibility = Visibility.Hidden;
                    break;
                case (byte)E_DeviceVersion.STALKER2://STALKER 2
                    INFO_LeftStick_Button.Visibility = Visibility.Hidden;
                    INFO_RightStick_Button.Visibility = Visibility.Hidden;
                    INFO_LeftStick_Button_STALKER2.Visibility = Visibility.Visible;
                    INFO_RightStick_Button_STALKER2.Visibility = Visibility.Visible;

                    INFO_RightMapping_Button.Visibility = Visibility.Hidden;
                    INFO_LeftMapping_Button.Visibility = Visibility.Hidden;
                    INFO_RightMapping_Button_STALKER2.Visibility = Visibility.Visible;
                    INFO_LeftMapping_Button_STALKER2.Visibility = Visibility.Visible;

                    INFO_RightImpulseTrigger_Button.Visibility = Visibility.Hidden;
                    INFO_LeftImpulseTrigger_Button.Visibility = Visibility.Hidden;
                    INFO_RightImpulseMotor_Button.Visibility = Visibility.Hidden;
                    INFO_LeftImpulseMotor_Button.Visibility = Visibility.Hidden;
                    INFO_RightImpulseTrigger_Button_STALKER2.Visibility = Visibility.Visible;
                    INFO_LeftImpulseTrigger_Button_STALKER2.Visibility = Visibility.Visible;
                    INFO_RightImpulseMotor_Button_STALKER2.Visibility = Visibility.Visible;
                    INFO_LeftImpulseMotor_Button_STALKER2.Visibility = Visibility.Visible;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Copies the chart point named by Currentcontrol into the sliders: X goes to the dead zone
        /// slider and Y to the outer threshold slider. Any other Currentcontrol value leaves both
        /// sliders unchanged.
        /// </summary>
        public void ChangeUIShow()
        {
            switch (Currentcontrol)
            {
                case "PointA":
                    STICK_Slider_DeadZone.Value = STICK_ValueChart.CenterA.X;
                    STICK_Slider_OuterThreshold.Value = STICK_ValueChart.CenterA.Y;
                    break;
                case "PointB":
                    STICK_Slider_DeadZone.Value = STICK_ValueChart.CenterB.X;
                    STICK_Slider_OuterThreshold.Value = STICK_ValueChart.CenterB.Y;
                    break;
                case "PointC":
                    STICK_Slider_DeadZone.Value = STICK_ValueChart.CenterC.X;
                    STICK_Slider_OuterThreshold.Value = STICK_ValueChart.CenterC.Y;
                    break;
            }
        }

        private void INFO_Stick_Button_Click(object sender, RoutedEventArgs e)
        {

        }

        #endregion

        #region Canvas

        /// <summary>
        /// Rescans the whole Gamepads collection under myLock rather than adding only the event
        /// argument, so pads already present are picked up too. The Contains check keeps each pad
        /// in myGamepads once.
        /// </summary>
        private void Gamepad_GamepadAdded(object sender, Windows.Gaming.Input.Gamepad e)
        {
            lock (myLock)
            {
                foreach (var gamepad in Windows.Gaming.Input.Gamepad.Gamepads)
                {
                    if (!myGamepads.Contains(gamepad))
                        myGamepads.Add(gamepad);
                }
            }
        }
        private void Gamepad_GamepadRemoved(object sender, Windows.Gaming.Input.Gamepad e)
        {
        }

        /// <summary>
        /// Runs on each timer tick and reads only the first connected gamepad, so with several pads
        /// attached only that one is tested. With no pad connected the tick does nothing.
        /// </summary>
        private void dispatcherTimer_Tick(object sender, object e)
        {
            if (Windows.Gaming.Input.Gamepad.Gamepads.Count > 0)
            {
                controller = Windows.Gaming.Input.Gamepad.Gamepads.First();
                var reading = controller.GetCurrentReading();
                // Thumbstick readings from Windows.Gaming.Input run from -1 to 1 on each axis and
                // go straight to the test circle, which draws them.
                TestCircle_Left.UpdatejoystickXY(reading.LeftThumbstickX, reading.LeftThumbstickY);
                TestCircle_Right.UpdatejoystickXY(reading.RightThumbstickX, reading.RightThumbstickY);

                // Once the left circle's canvas holds at least 40 children, the drawing is closed
                // and its sectors are checked. FinishDraw runs again on every later tick while the
                // count stays at 40 or more.
                if (TestCircle_Left.ColorCanvas.Children.Count >= 40)
                {
                    TestCircle_Left.FinishDraw();
                    // Any sector whose radius exceeds 200 * 1.1 = 220 counts as overshooting. For
                    // example, a sector of radius 230 fails and one of 215 passes.
                    var Radius = TestCircle_Left.SectorList.Where(w => w.Radius > 200 * 1.1);
                    if (Radius.Any())
                    {
                        // The warning and the failed hint are only ever shown here, never hidden,
                        // so one failing stick keeps them up even if the other passes.
                        Gamepad_Warn.Visibility = Visibility.Visible;
                        TEST_Hint.Visibility = Visibility.Hidden;
                        TEST_Hint_Failed.Visibility = Visibility.Visible;
                    }
                }

                // Applies the same 40-child limit and 220 radius check to the right stick, sharing
                // the same warning controls.
                if (TestCircle_Right.ColorCanvas.Children.Count >= 40)
                {
                    TestCircle_Right.FinishDraw();
                    var Radius = TestCircle_Right.SectorList.Where(w => w.Radius > 200 * 1.1);
                    if (Radius.Any())
                    {
                        Gamepad_Warn.Visibility = Visibility.Visible;
                        TEST_Hint.Visibility = Visibility.Hidden;
                        TEST_Hint_Failed.Visibility = Visibility.Visible;
                    }
                }
            }
        }
        #endregion

        #region OSD

        /// <summary>
        /// Turning the OSD on reveals the opacity and alert setting controls only for the two
        /// Force_Pro gamepad types; for other types checking the box shows nothing.
        /// </summary>
        private void CheckBox_LowbatteryOSD_Checked(object sender, RoutedEventArgs e)
        {
            if (DataCenter._MainWindow.GamePadType == MainWindow.EnumGamePadType.Force_Pro_wireless ||
                    DataCenter._MainWindow.GamePadType == MainWindow.EnumGamePadType.Force_Pro_wired)
            {
                // The null checks let this handler run before these named elements have been
                // created, for example while the XAML is still loading.
                if (Textblock_OSDOpacitySetting != null)
                    Textblock_OSDOpacitySetting.Visibility = Visibility.Visible;
                if (Button_OSDOpacitySetting != null)
                    Button_OSDOpacitySetting.Visibility = Visibility.Visible;
                if (Textblock_OSDAlertSetting != null)
                    Textblock_OSDAlertSetting.Visibility = Visibility.Visible;
                if (Button_OSDAlertSetting != null)
                    Button_OSDAlertSetting.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Turning the OSD off hides the setting buttons for every gamepad type. It also closes
        /// both popups, whatever their toggle state.
        /// </summary>
        private void CheckBox_LowbatteryOSD_Unchecked(object sender, RoutedEventArgs e)
        {
            if (Textblock_OSDOpacitySetting != null)
                Textblock_OSDOpacitySetting.Visibility = Visibility.Hidden;
            if (Button_OSDOpacitySetting != null)
                Button_OSDOpacitySetting.Visibility = Visibility.Hidden;
            if (Textblock_OSDAlertSetting != null)
                Textblock_OSDAlertSetting.Visibility = Visibility.Hidden;
            if (Button_OSDAlertSetting != null)
                Button_OSDAlertSetting.Visibility = Visibility.Hidden;
            // The popups are hidden here but their buttons' Tag values are not reset to "1", so
            // the next button click may take the hide branch first.
            if (OSDOpacity_Popup != null)
                OSDOpacity_Popup.Visibility = Visibility.Hidden;
            if (OSD_Alert_Message != null)
                OSD_Alert_Message.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Filters keys for the time boxes. Backspace, Left, Right, number-pad digits and top-row
        /// digits pressed without exactly Shift alone are let through by leaving Handled false.
        /// </summary>
        private void Timebox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            var GridBox = sender as TextBox;
            if (e.Key == Key.Back || e.Key == Key.Right || e.Key == Key.Left)
            {
                e.Handled = false;
            }
            else if (e.Key >= Key.NumPad0 && e.Key <= Key.NumPad9)
            {
                e.Handled = false;
            }
            else if (e.Key >= Key.D0 && e.Key <= Key.D9 && e.KeyboardDevice.Modifiers != ModifierKeys.Shift)
            {
                if (GridBox.Text.Contains(".") && e.Key == Key.OemPeriod)
                {
                    e.Handled = true;
                }
                else
                {
                    e.Handled = false;
                }
            }
            else
            {
                // Every other key is swallowed, including letters, Shift plus a digit and the
                // decimal point, so typing alone yields whole numbers. Pasting is not filtered
                // here.
                e.Handled = true;
            }
        }

        /// <summary>
        /// The button's Tag stores the popup state: "1" means closed, so a click opens the alert
        /// message and stores "2". Any other Tag value takes the else branch, closes the message
        /// and stores "1".
        /// </summary>
        private void Button_OSDAlertSetting_Click(object sender, RoutedEventArgs e)
        {
            if(Button_OSDAlertSetting.Tag.Equals("1"))
            {
                OSD_Alert_Message.Visibility = Visibility.Visible;
                Button_OSDAlertSetting.Tag = "2";
            }
            else
            {
                OSD_Alert_Message.Visibility = Visibility.Hidden;
                Button_OSDAlertSetting.Tag = "1";
            }

        }

        /// <summary>
        /// Opens or closes the opacity popup with the same Tag scheme as the alert button.
        /// </summary>
        private void Button_OSDOpacitySetting_Click(object sender, RoutedEventArgs e)
        {
            if (Button_OSDOpacitySetting.Tag.Equals("1"))
            {
                OSDOpacity_Popup.Visibility = Visibility.Visible;
                Button_OSDOpacitySetting.Tag = "2";
            }
            else
            {
                OSDOpacity_Popup.Visibility = Visibility.Hidden;
                Button_OSDOpacitySetting.Tag = "1";
            }

        }

        /// <summary>
        /// Setting Value inside this handler raises ValueChanged again, so a value below 20
        /// re-enters this method at 20 before the outer call goes on.
        /// </summary>
        private void Slider_OSD_Opacity_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            //2025 / 6 / 13 STALKER 不能小於20%
            if (Slider_OSD_Opacity.Value < 20)
                Slider_OSD_Opacity.Value = 20;

            // A preview OSD is shown only when _osd exists and _ListDevice is empty.
            if (_osd != null && _ListDevice.Count == 0)
            {
                _Color = System.Drawing.Color.Red;
                image = image_M_OSD;
                // Maps the percentage to an alpha byte as percent × 255 / 100, for example 60 →
                // 153. A value that is not a multiple of 20 matches no branch, so Transparent
                // keeps its previous value.
                if (Slider_OSD_Opacity.Value == 20)
                {
                    Transparent = 51;
                }
                else if (Slider_OSD_Opacity.Value == 40)
                {
                    Transparent = 102;
                }
                else if (Slider_OSD_Opacity.Value == 60)
                {
                    Transparent = 153;
                }
                else if (Slider_OSD_Opacity.Value == 80)
                {
                    Transparent = 204;
                }
                else if (Slider_OSD_Opacity.Value == 100)
                {
                    Transparent = 255;
                }
                // Profilechange suppresses the preview for a single value change caused by code,
                // such as loading a profile or resetting. It is cleared below, so the next user
                // drag previews again.
                if (!Profilechange)
                    _osd.Show_New(Transparent, 3000, "Mouse_OSD", 0);
            }
            Profilechange = false;
            // The new opacity is sent to the device on every value change, whether or not the
            // preview was shown.
            SaveLowBatteryOSD();
        }
        /// <summary>
        /// Builds and sends the low-battery OSD command from the current UI state. It can be called
        /// from the UI thread or from worker threads. Dispatcher.Invoke is used for every control
        /// read and runs synchronously, so the locals are filled before they are used below.
        /// </summary>
        private void SaveLowBatteryOSD()
        {
            this.Dispatcher.Invoke(() => { OSDOnOff = Convert.ToBoolean(CheckBox_LowbatteryOSD.IsChecked); });
            string Profile = "";
            // The profile field is 1-based: ComboBox index 0 becomes "1", and an index of -1 would
            // give "0".
            this.Dispatcher.Invoke(() => { Profile = $"{(ComboBox_Profile.SelectedIndex + 1)}"; });
            double Value = 0;
            this.Dispatcher.Invoke(() => { Value = Convert.ToDouble(Slider_OSD_Opacity.Value); });
            // Applies the same percent-to-alpha mapping as the slider handler. A value outside the
            // five steps leaves Transparent as it was.
            if (Value == 20) { Transparent = 51; }
            else if (Value == 40) { Transparent = 102; }
            else if (Value == 60) { Transparent = 153; }
            else if (Value == 80) { Transparent = 204; }
            else if (Value == 100) { Transparent = 255; }
            // Clamps each time box to 5..60 and writes the clamped text back, for example "3" → 5
            // and "75" → 60. Text that is empty or not a number makes Convert.ToInt16 throw, and
            // the exception leaves this method for its caller to handle.
            this.Dispatcher.Invoke(() => { if (Convert.ToInt16(Timebox_10.Text) < 5) { Timebox_10.Text = "5"; Showtime_10 = 5; } else if (Convert.ToInt16(Timebox_10.Text) > 60) { Timebox_10.Text = "60"; Showtime_10 = 60; } else { Showtime_10 = Convert.ToInt16(Timebox_10.Text); } });
            this.Dispatcher.Invoke(() => { if (Convert.ToInt16(Timebox_20.Text) < 5) { Timebox_20.Text = "5"; Showtime_20 = 5; } else if (Convert.ToInt16(Timebox_20.Text) > 60) { Timebox_20.Text = "60"; Showtime_20 = 60; } else { Showtime_20 = Convert.ToInt16(Timebox_20.Text); } });
            this.Dispatcher.Invoke(() => { if (Convert.ToInt16(Timebox_30.Text) < 5) { Timebox_30.Text = "5"; Showtime_30 = 5; } else if (Convert.ToInt16(Timebox_30.Text) > 60) { Timebox_30.Text = "60"; Showtime_30 = 60; } else { Showtime_30 = Convert.ToInt16(Timebox_30.Text); } });

            // OSDOnOff was set inside Invoke above, so this test sees the checkbox state read a
            // moment earlier.
            if (OSDOnOff == true)
            {
                // When the OSD is on, the payload is seven comma-separated UTF-8 fields: the fixed
                // tag, "True", the profile, the three times and the alpha. With profile 2, times
                // 30/25/20 and opacity 100 it reads "0xEE5F,True,2,30,25,20,255".
                byte[] OSD_data = System.Text.Encoding.UTF8.GetBytes("0xEE5F," + OSDOnOff.ToString() + "," + Profile + "," + Showtime_10.ToString() + "," + Showtime_20.ToString() + "," + Showtime_30.ToString() + "," + Transparent.ToString());

                // The command is the CMD_SetLowbatteryTemp prefix followed directly by the payload
                // bytes. The loop copies the prefix into the first part of the array and the
                // payload into the rest.
                byte[] OSDtemp = new byte[DataCenter.CMD_SetLowbatteryTemp.Length + OSD_data.Length];
                for (int i = 0; i < OSDtemp.Length; i++)
                {
                    OSDtemp[i] = (i < DataCenter.CMD_SetLowbatteryTemp.Length) ? DataCenter.CMD_SetLowbatteryTemp[i] : OSD_data[i - DataCenter.CMD_SetLowbatteryTemp.Length];
                }
                C_Client.SendData(DataCenter.ComponentID, OSDtemp);
            }
            else
            {
                // When the OSD is off, only the tag, "False" and the profile are sent, and the
                // times and alpha stay out of the message.
                byte[] OSD_data = System.Text.Encoding.UTF8.GetBytes("0xEE5F," + OSDOnOff.ToString() + "," + Profile);

                byte[] OSDtemp = new byte[DataCenter.CMD_SetLowbatteryTemp.Length + OSD_data.Length];
                for (int i = 0; i < OSDtemp.Length; i++)
                {
                    OSDtemp[i] = (i < DataCenter.CMD_SetLowbatteryTemp.Length) ? DataCenter.CMD_SetLowbatteryTemp[i] : OSD_data[i - DataCenter.CMD_SetLowbatteryTemp.Length];
                }
                C_Client.SendData(DataCenter.ComponentID, OSDtemp);
            }
        }
        /// <summary>
        /// Sends the default settings (times 30, 25 and 20, alpha 255) for the given profile,
        /// followed at once by an off command for it. It then resets the controls to match on the
        /// UI thread.
        /// </summary>
        private void ResetLowBatteryOSD(int Profilenumber)
        {
            byte[] OSD_data = System.Text.Encoding.UTF8.GetBytes("0xEE5F,True," + Profilenumber.ToString() + ",30,25,20,255");
            byte[] OSDtemp = new byte[DataCenter.CMD_SetLowbatteryTemp.Length + OSD_data.Length];
            for (int i = 0; i < OSDtemp.Length; i++)
            {
                OSDtemp[i] = (i < DataCenter.CMD_SetLowbatteryTemp.Length) ? DataCenter.CMD_SetLowbatteryTemp[i] : OSD_data[i - DataCenter.CMD_SetLowbatteryTemp.Length];
            }
            C_Client.SendData(DataCenter.ComponentID, OSDtemp);

            OSD_data = System.Text.Encoding.UTF8.GetBytes("0xEE5F,False," + Profilenumber.ToString());
            OSDtemp = new byte[DataCenter.CMD_SetLowbatteryTemp.Length + OSD_data.Length];
            for (int i = 0; i < OSDtemp.Length; i++)
            {
                OSDtemp[i] = (i < DataCenter.CMD_SetLowbatteryTemp.Length) ? DataCenter.CMD_SetLowbatteryTemp[i] : OSD_data[i - DataCenter.CMD_SetLowbatteryTemp.Length];
            }
            C_Client.SendData(DataCenter.ComponentID, OSDtemp);

            // Runs asynchronously, so the sends above do not wait on the UI. Unchecking the box
            // first means the save that the slider change triggers sends an off command.
            // Profilechange is set only when the slider will actually move to 100, because no
            // ValueChanged event, and so no reset of the flag, happens otherwise.
            this.Dispatcher.InvokeAsync(() => { Timebox_10.Text = "30"; Timebox_20.Text = "25"; Timebox_30.Text = "20"; CheckBox_LowbatteryOSD.IsChecked = false; if (Slider_OSD_Opacity.Value != 100) { Profilechange = true; } Slider_OSD_Opacity.Value = 100; OSD_Alert_Message.Visibility = Visibility.Hidden; Button_OSDAlertSetting.Tag = "1"; OSDOpacity_Popup.Visibility = Visibility.Hidden; Button_OSDOpacitySetting.Tag = "1"; });
        }

        /// <summary>
        /// On leaving the box, empty text restores the last accepted Showtime_30. Numbers are
        /// clamped to 5..60 and stored. Text that does not parse as a 16-bit integer, such as
        /// "99999", lands in the catch and also restores the last value.
        /// </summary>
        private void Timebox_30_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                Caret_30.Visibility = Visibility.Hidden;
                if (String.IsNullOrEmpty(Timebox_30.Text))
                {
                    Timebox_30.Text = Showtime_30.ToString();
                }
                else
                {
                    if (Convert.ToInt16(Timebox_30.Text) < 5)
                    {
                        Timebox_30.Text = "5";
                        Showtime_30 = 5;
                    }
                    else if (Convert.ToInt16(Timebox_30.Text) > 60)
                    {
                        Timebox_30.Text = "60";
                        Showtime_30 = 60;
                    }
                    else
                    {
                        Showtime_30 = Convert.ToInt16(Timebox_30.Text);
                    }
                }
            }
            catch
            {
                Timebox_30.Text = Showtime_30.ToString();
            }
        }

        private void Timebox_30_GotFocus(object sender, RoutedEventArgs e)
        {
            Caret_30.Visibility = Visibility.Visible;
        }

        private void Timebox_30_SelectionChanged(object sender, RoutedEventArgs e)
        {
            MoveCustomCaret_30();
        }

        /// <summary>
        /// Places the custom caret at the pixel position of the text caret. Before layout,
        /// GetRectFromCharacterIndex can return a rectangle with infinite coordinates, and those
        /// coordinates are skipped so the caret keeps its old place.
        /// </summary>
        private void MoveCustomCaret_30()
        {
            var rect = Timebox_30.GetRectFromCharacterIndex(Timebox_30.CaretIndex);
            var position = rect.Location;
            if (!double.IsInfinity(position.X))
                Canvas.SetLeft(Caret_30, position.X);
            if (!double.IsInfinity(position.Y))
                Canvas.SetTop(Caret_30, position.Y);
        }

        /// <summary>
        /// Same empty, clamp and restore rules as the 30 box, applied to Timebox_20 and
        /// Showtime_20.
        /// </summary>
        private void Timebox_20_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                Caret_20.Visibility = Visibility.Hidden;
                if (String.IsNullOrEmpty(Timebox_20.Text))
                {
                    Timebox_20.Text = Showtime_20.ToString();
                }
                else
                {
                    if (Convert.ToInt16(Timebox_20.Text) < 5)
                    {
                        Timebox_20.Text = "5";
                        Showtime_20 = 5;
                    }
                    else if (Convert.ToInt16(Timebox_20.Text) > 60)
                    {
                        Timebox_20.Text = "60";
                        Showtime_20 = 60;
                    }
                    else
                    {
                        Showtime_20 = Convert.ToInt16(Timebox_20.Text);
                    }
                }
            }
            catch
            {
                Timebox_20.Text = Showtime_20.ToString();
            }
        }

        private void Timebox_20_GotFocus(object sender, RoutedEventArgs e)
        {
            Caret_20.Visibility = Visibility.Visible;
        }

        private void Timebox_20_SelectionChanged(object sender, RoutedEventArgs e)
        {
            MoveCustomCaret_20();
        }

        private void MoveCustomCaret_20()
        {
            var rect = Timebox_20.GetRectFromCharacterIndex(Timebox_20.CaretIndex);
            var position = rect.Location;
            if (!double.IsInfinity(position.X))
                Canvas.SetLeft(Caret_20, position.X);
            if (!double.IsInfinity(position.Y))
                Canvas.SetTop(Caret_20, position.Y);
        }

        /// <summary>
        /// Same empty, clamp and restore rules as the 30 box, applied to Timebox_10 and
        /// Showtime_10.
        /// </summary>
        private void Timebox_10_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                Caret_10.Visibility = Visibility.Hidden;
                if (String.IsNullOrEmpty(Timebox_10.Text))
                {
                    Timebox_10.Text = Showtime_10.ToString();
                }
                else
                {
                    if (Convert.ToInt16(Timebox_10.Text) < 5)
                    {
                        Timebox_10.Text = "5";
                        Showtime_10 = 5;
                    }
                    else if (Convert.ToInt16(Timebox_10.Text) > 60)
                    {
                        Timebox_10.Text = "60";
                        Showtime_10 = 60;
                    }
                    else
                    {
                        Showtime_10 = Convert.ToInt16(Timebox_10.Text);
                    }
                }
            }
            catch
            {
                Timebox_10.Text = Showtime_10.ToString();
            }
        }

        private void Timebox_10_GotFocus(object sender, RoutedEventArgs e)
        {
            Caret_10.Visibility = Visibility.Visible;
        }

        private void Timebox_10_SelectionChanged(object sender, RoutedEventArgs e)
        {
            MoveCustomCaret_10();
        }

        private void MoveCustomCaret_10()
        {
            var rect = Timebox_10.GetRectFromCharacterIndex(Timebox_10.CaretIndex);
            var position = rect.Location;
            if (!double.IsInfinity(position.X))
                Canvas.SetLeft(Caret_10, position.X);
            if (!double.IsInfinity(position.Y))
                Canvas.SetTop(Caret_10, position.Y);
        }
        #endregion

        #region PowerBank
        /// <summary>
        /// Shows the loading image and runs ApplyPower on a new thread, so the device send and its
        /// pause stay off the UI thread.
        /// </summary>
        private void Button_PowerApply_Click(object sender, RoutedEventArgs e)
        {
            DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Visible;
            if (Thread_Power == null)
            {
                Thread_Power = new Thread(ApplyPower);
                Thread_Power.Start();
            }
            else
            {
                // A still-running earlier apply is aborted before the replacement starts, so only
                // the newest apply reaches its end.
                if (Thread_Power.IsAlive)
                {
                    Thread_Power.Abort();
                }
                Thread_Power = new Thread(ApplyPower);
                Thread_Power.Start();

            }
        }

        /// <summary>
        /// Sends the current OSD settings and keeps the loading image up for one extra second. It
        /// then hides the image and re-enables Canvas_PopContent on the UI thread.
        /// </summary>
        private void ApplyPower()
        {
            try
            {
                DataCenter._MainWindow.ProgramLogMessagePrint("Save the current setting of low battery OSD");
                SaveLowBatteryOSD();
                DataCenter._MainWindow.ProgramLogMessagePrint("Finish");

                Thread.Sleep(1000);
                this.Dispatcher.Invoke(() =>
                {
                    DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Hidden;
                    Canvas_PopContent.IsEnabled = true;
                });
            }
            catch (Exception ex)
            {
                // On failure, such as a time box that cannot be parsed, the image is hidden and
                // the error is logged. Canvas_PopContent is left in whatever enabled state it
                // already had.
                this.Dispatcher.Invoke(() =>
                {
                    DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Hidden;
                });
                DataCenter._MainWindow.ErrorLogMessagePrint("Function : ApplyPower\n" +
                    "\tInnerException : " + ex.InnerException + "\n" +
                    "\tSource : " + ex.Source + "\n" +
                    "\tMessage : " + ex.Message + "\n");
            }
        }
        #endregion

        #region Profile
        private void ComboBox_Profile_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // An index of -1, which occurs when the selection is cleared, starts no thread.
                if (ComboBox_Profile.SelectedIndex >= 0)
                {
                    DataCenter._MainWindow.ProgramLogMessagePrint("1");
                    DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Visible;
                    // Only one profile-change thread talks to the device at a time. A newer
                    // selection waits for the running one to finish, then starts again.
                    if (Thread_Profile == null)
                    {
                        DataCenter._MainWindow.ProgramLogMessagePrint("2");
                        Thread_Profile = new Thread(ComboBox_Profile_Change);
                        Thread_Profile.Priority = ThreadPriority.Highest;
                        Thread_Profile.Start();
                    }
                    else
                    {
                        DataCenter._MainWindow.ProgramLogMessagePrint("3");
                        // The previous thread is kept in a local so the new lambda joins that
                        // exact thread even after the field is replaced. Quick successive picks
                        // therefore form a chain in which each thread waits for the one before it.
                        Thread Thread_Previous = Thread_Profile;
                        Thread_Profile = null;
                        if (Thread_Previous.IsAlive)
                        {
                            Thread_Profile = new Thread(() => { Thread_Previous.Join(); ComboBox_Profile_Change(); });
                        }
                        else
                        {
                            Thread_Profile = new Thread(ComboBox_Profile_Change);
                        }
                        Thread_Profile.Priority = ThreadPriority.Highest;
                        Thread_Profile.Start();
                    }
                }
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint("\n\n\t[ ERROR ]\n" +
                        "\tFunction : ComboBox_Profile_SelectionChanged\n" +
                        "\tStackTrace : " + ex.StackTrace + "\n" +
                        "\tSource : " + ex.Source + "\n" +
                        "\tMessage : " + ex.Message + "\n");
            }
        }

        /// <summary>
        /// Performs a profile switch. It sends the profile to the device if it differs, reads the
        /// device state back, loads that profile's OSD settings from the registry into the
        /// controls, and sends them back to the device through SaveLowBatteryOSD.
        /// </summary>
        private void ComboBox_Profile_Change()
        {
            var MainWindow = DataCenter._MainWindow;
            var GC300W = MainWindow.Device_GamePad_GC300W;

            try
            {
                MainWindow.ProgramLogMessagePrint("--------------------------------------------------------");
                MainWindow.ProgramLogMessagePrint("Change Profile " + GC300W.Profile.ToString());

                // The index is read on the UI thread when this thread runs, not when it was
                // started. Chained threads therefore all act on the latest selection.
                int index = -1;
                this.Dispatcher.Invoke(() =>
                {
                    MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Visible;
                    index = ComboBox_Profile.SelectedIndex;
                });

                // Only indexes 0 to 2 are handled; any other index skips straight to the finally
                // block.
                if (index >= 0 && index < 3)
                {
                    // These flags stay set while the profile loads. Only the normal path clears
                    // them at the end, because the catch blocks and finally do not touch them.
                    Profilechange = true;
                    ReadFeedbackData = false;

                    /// 當切換Profile時，須要傳送切Profile的CMD給設備
                    /// 而切換Profile後，需要重新讀取資料更新UI
                    if (GC300W.Profile != index)
                    {
                        MainWindow.ProgramLogMessagePrint("Profile change，send Profile  command");
                        GC300W.Profile = (byte)index;
                        // GC300W.Profile is stored 0-based but the device command is 1-based. For
                        // example, index 2 is stored as 2 and sent as SetProfile(3).
                        GC300W.SetProfile((byte)(GC300W.Profile + 1));//0,1,2 +1 Profile 1,2,3
                        GC300W.Save();
                    }
                    else
                    {
                        MainWindow.ProgramLogMessagePrint("Profile not change or first check");
                    }


                    int Profile_Current = -1;
                    this.Dispatcher.Invoke(() => { Profile_Current = ComboBox_Profile.SelectedIndex + 1; });

                    try
                    {
                        // Reads the device state in a fixed order, with short sleeps between
                        // requests. A failure in any read is logged and the method goes on to the
                        // OSD settings with whatever was read before it.
                        GC300W.GatDeviceID();
                        Thread.Sleep(50);
                        GC300W.ReadDeviceVersion();
                        Thread.Sleep(50);
                        GC300W.GetFWVersionValue();
                        Thread.Sleep(10);
                        GC300W.GetProfile();
                        Thread.Sleep(10);
                        GC300W.GetBatteryValue();//Battery
                        Thread.Sleep(10);
                        GC300W.GetTriggerValue();
                        Thread.Sleep(10);
                        GC300W.GetTrigger_status_Value();
                        Thread.Sleep(10);
                        GC300W.GetStickValue(1);
                        Thread.Sleep(10);
                        GC300W.GetStickValue(2);
                        Thread.Sleep(10);
                        GC300W.GetVibrationValue();
                        Thread.Sleep(10);
                        GC300W.GetButtonsValue();
                        Thread.Sleep(10);
                        GC300W.GatAutoCalibration();
                        // After the reads, the chart's X range is taken from the two stick sliders
                        // on the UI thread.
                        this.Dispatcher.Invoke(() =>
                        {
                            STICK_ValueChart.XMin = STICK_Slider_DeadZone.Value;
                            STICK_ValueChart.XMax = STICK_Slider_OuterThreshold.Value;
                        });
                    }
                    catch (Exception ex)
                    {
                        MainWindow.ErrorLogMessagePrint("UserControl_Loaded : Get Data ", ex);
                    }

                    MainWindow.ProgramLogMessagePrint("Read Low Battery OSD setting");

                    // Opens the key in the 64-bit registry view, and the path itself names the
                    // Wow6432Node branch. A missing key gives null, which the check below turns
                    // into an unchecked OSD box.
                    string SubKeyAddress = @"SOFTWARE\Wow6432Node\PELRAVEL\PELRAVEL Center\Component\Gaming Gear\Data\0xC0F0";

                    using (RegistryKey Key = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64)
                                                .OpenSubKey(SubKeyAddress))
                    {
                        if (Key != null && Profile_Current >= 1 && Profile_Current <= 3)
                        {
                            // Values are stored per profile with the profile number as a suffix,
                            // for example "Time_10_2". A missing value gives the default time
                            // for that box.
                            string osdOnOff = Key.GetValue($"OSDOnOff_{Profile_Current}")?.ToString();
                            // Missing time values fall back to 30, 25 and 20, the same defaults
                            // that ResetLowBatteryOSD sends.
                            string time10 = Key.GetValue($"Time_10_{Profile_Current}")?.ToString() ?? "30";
                            string time20 = Key.GetValue($"Time_20_{Profile_Current}")?.ToString() ?? "25";
                            string time30 = Key.GetValue($"Time_30_{Profile_Current}")?.ToString() ?? "20";
                            // A missing or non-numeric alpha leaves alpha at 0, which becomes
                            // opacity 0. The slider handler then raises that to 20.
                            int.TryParse(Key.GetValue($"Alpha_{Profile_Current}")?.ToString(), out int alpha);
                            // Turns the stored alpha byte back into a percentage, for example 153
                            // / 255 × 100 = 60 and 255 → 100.
                            double opacityValue = Math.Round((alpha / 255.0) * 100);

                            this.Dispatcher.Invoke(() =>
                            {
                                Timebox_10.Text = time10;//Showtime_10
                                Timebox_20.Text = time20;//Showtime_20
                                Timebox_30.Text = time30;//Showtime_30
                                Slider_OSD_Opacity.Value = opacityValue;//Transparent
                                // Only the exact string "True" checks the box; any other stored
                                // text, or no value at all, leaves it unchecked.
                                CheckBox_LowbatteryOSD.IsChecked = osdOnOff == "True";//OSDOnOff
                            });

                        }
                        else
                        {
                            // With no key found, only the checkbox is reset; the time boxes and
                            // slider keep the values from the previous profile.
                            this.Dispatcher.Invoke(() => CheckBox_LowbatteryOSD.IsChecked = false);
                        }
                    }

                    MainWindow.ProgramLogMessagePrint("Finish");

                    // Sends the settings just loaded back to the device. Registry time text that
                    // does not parse throws here and is caught by the outer handler below.
                    SaveLowBatteryOSD();

                    // When bReset is false, the profile's Data_Init flag is set on the first
                    // visit, and the step only writes to the log.
                    if (!bReset)
                    {
                        if (!GC300W.GamePad_Profile[GC300W.Profile].Data_Init)
                        {
                            MainWindow.ProgramLogMessagePrint("Current Profile is not initialized, read data from the device");

                            MainWindow.ProgramLogMessagePrint("Init Finish");
                            GC300W.GamePad_Profile[GC300W.Profile].Data_Init = true;
                        }
                        else
                        {
                            MainWindow.ProgramLogMessagePrint("Current Profile has been initialized");
                        }
                    }

                    MainWindow.ProgramLogMessagePrint("Set the Sensor page UI...");

                    MainWindow.ProgramLogMessagePrint("Finish");

                    ReadFeedbackData = true;
                    Profilechange = false;
                }
            }
            catch (ThreadAbortException)
            {
                MainWindow.ProgramLogMessagePrint("ComboBox_Profile_Change Thread Abort");
            }
            catch (Exception ex)
            {
                MainWindow.ErrorLogMessagePrint(string.Format(
                    "\n\n\t[ ERROR ]\n\tFunction : ComboBox_Profile_Change\n" +
                    "\tInnerException : {0}\n\tSource : {1}\n\tMessage : {2}\n",
                    ex.InnerException, ex.Source, ex.Message));
            }
            finally
            {
                // Always hides the loading image, on success, error or abort, so a failed switch
                // does not leave the page covered.
                this.Dispatcher.Invoke(() =>
                {
                    MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Hidden;
                });
                MainWindow.ProgramLogMessagePrint("--------------------------------------------------------");
            }
        }
        #endregion
    }
}
