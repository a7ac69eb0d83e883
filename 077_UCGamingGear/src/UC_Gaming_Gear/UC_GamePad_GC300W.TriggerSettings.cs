/*
 * Handles the left and right trigger range settings of the GC300W gamepad control. SetTrigger
 * calls Thread_Trigger_Stop, may copy one range slider onto the other, turns the slider values
 * into inverted 0–100 bytes, writes them to the current profile and to the device, saves, shows
 * them as text, and finally calls Thread_Trigger_start. The sync checkbox handlers set the
 * Trigger_LeftSynctoRight and Trigger_RightSynctoLeft flags that SetTrigger reads. The mouse
 * handlers show and hide hint panels chosen by each button's Tag.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace UC_Gaming_Gear
{
    /// <summary>
    /// UC_GamePad_GC300W.xaml 的互動邏輯
    /// </summary>
    public partial class UC_GamePad_GC300W : UserControl
    {
        /// <summary>
        /// 設定LT&RT數據
        /// </summary>
        public void SetTrigger(object sender, EventArgs e)
        {
            // An exception anywhere below is logged and swallowed. If it is thrown after the stop
            // call, the body never reaches Thread_Trigger_start at the end.
            try
            {
                // The stop call comes first and its matching start call comes last. Any new step
                // that touches the sliders or the device belongs between them.
                Thread_Trigger_Stop();
                #region CHECKBOX
                // The left slider's values are clamped into the right slider's allowed range
                // before they are copied. For example, with a left UpperValue of 95 and a right
                // AllowedMaximum of 90, the right UpperValue becomes 90. The left flag is tested
                // first, so it wins if both flags are ever true.
                if (Trigger_LeftSynctoRight == true)
                {
                    // 太大
                    if (LeftTriggerRangeSlider.UpperValue > RightTriggerRangeSlider.AllowedMaximum)
                    {
                        // 調至允許最大值
                        RightTriggerRangeSlider.UpperValue = RightTriggerRangeSlider.AllowedMaximum;
                    }
                    // 太小
                    else if (LeftTriggerRangeSlider.UpperValue < RightTriggerRangeSlider.AllowedMinimum)
                    {
                        // 調至允許最小值
                        RightTriggerRangeSlider.UpperValue = RightTriggerRangeSlider.AllowedMinimum;
                    }
                    // 左邊Upper等於右邊Upper
                    else
                    {
                        // This is only reached when the left value lies within the right slider's
                        // allowed range, so it is copied exactly.
                        RightTriggerRangeSlider.UpperValue = LeftTriggerRangeSlider.UpperValue;
                    }

                    // 太小
                    if (LeftTriggerRangeSlider.LowerValue < RightTriggerRangeSlider.AllowedMinimum)
                    {
                        // 調至允許最小值
                        RightTriggerRangeSlider.LowerValue = RightTriggerRangeSlider.AllowedMinimum;
                    }
                    // 太大
                    else if (LeftTriggerRangeSlider.LowerValue > RightTriggerRangeSlider.AllowedMaximum)
                    {
                        // 調至允許最大值
                        RightTriggerRangeSlider.LowerValue = RightTriggerRangeSlider.AllowedMaximum;
                    }
                    // 左邊Lower等於右邊Lower
                    else
                    {
                        // The Lower value follows the same three-way clamp as the Upper value
                        // above. Each bound is applied on its own, so Upper and Lower can both end
                        // up on the same limit.
                        RightTriggerRangeSlider.LowerValue = LeftTriggerRangeSlider.LowerValue;
                    }
                }
                else if (Trigger_RightSynctoLeft == true)
                {
                    // 太大
                    if (RightTriggerRangeSlider.UpperValue > LeftTriggerRangeSlider.AllowedMaximum)
                    {
                        // 調至允許最大值
                        LeftTriggerRangeSlider.UpperValue = LeftTriggerRangeSlider.AllowedMaximum;
                    }
                    // 右邊Upper等於左邊Upper
                    else
                    {
                        // In this branch the Upper value is checked only against AllowedMaximum
                        // and the Lower value only against AllowedMinimum. Any other value is
                        // copied unchanged.
                        LeftTriggerRangeSlider.UpperValue = RightTriggerRangeSlider.UpperValue;
                    }

                    // 太小
                    if (RightTriggerRangeSlider.LowerValue < LeftTriggerRangeSlider.AllowedMinimum)
                    {
                        // 調至允許最小值
                        LeftTriggerRangeSlider.LowerValue = LeftTriggerRangeSlider.AllowedMinimum;
                    }
                    // 右邊Lower等於左邊Lower
                    else
                    {
                        LeftTriggerRangeSlider.LowerValue = RightTriggerRangeSlider.LowerValue;
                    }
                }
                #endregion

                #region UI更新
                // Dispatcher.Invoke blocks until the delegate has run on the UI thread. The
                // profile slot is picked by casting Profile to int. Slider values are inverted as
                // 100 − value, so the upper slider value gives StartValue. For example, Upper 80
                // and Lower 20 give StartValue 20 and EndValue 80. The (byte) cast truncates any
                // fraction.
                Dispatcher.Invoke(new Action(() =>
                {
                    DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_GC300W.Profile].LeftTrigger.StartValue = (byte)(100 - LeftTriggerRangeSlider.UpperValue);
                    DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_GC300W.Profile].LeftTrigger.EndValue = (byte)(100 - LeftTriggerRangeSlider.LowerValue);
                    DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_GC300W.Profile].RightTrigger.StartValue = (byte)(100 - RightTriggerRangeSlider.UpperValue);
                    DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_GC300W.Profile].RightTrigger.EndValue = (byte)(100 - RightTriggerRangeSlider.LowerValue);
                }));
                #endregion

                // The device values are built differently from the profile values. Each slider
                // value is first rounded to text with "F0" and then parsed back. For example,
                // Upper 79.4 becomes "79", so the device gets 21, while the profile above stores
                // (byte)20.6, which is 20. Convert.ToByte throws OverflowException if 100 − value
                // is negative, and the outer catch then handles it.
                DataCenter._MainWindow.Device_GamePad_GC300W.SetTriggerValue(Convert.ToByte(100 - Convert.ToInt32(LeftTriggerRangeSlider.UpperValue.ToString("F0"))),
                                                                             Convert.ToByte(100 - Convert.ToInt32(LeftTriggerRangeSlider.LowerValue.ToString("F0"))),
                                                                             Convert.ToByte(100 - Convert.ToInt32(RightTriggerRangeSlider.UpperValue.ToString("F0"))),
                                                                             Convert.ToByte(100 - Convert.ToInt32(RightTriggerRangeSlider.LowerValue.ToString("F0"))));
                // Only the left trigger is logged. The "Low" label shows the value derived from
                // UpperValue, which matches the inverted mapping.
                DataCenter._MainWindow.ProgramLogMessagePrint("Low : " + (100 - Convert.ToInt32(LeftTriggerRangeSlider.UpperValue.ToString("F0"))).ToString() + "/Upper : " + (100 - Convert.ToInt32(LeftTriggerRangeSlider.LowerValue.ToString("F0"))).ToString());
                // Save runs after both the profile fields and the device call have been updated.
                DataCenter._MainWindow.Device_GamePad_GC300W.Save();

                // UI更新
                Dispatcher.Invoke(new Action(() =>
                {
                    #region RANGE數值
                    // The text boxes show the bytes read back from the profile. They therefore
                    // show the truncated values written in the first Dispatcher block, not the
                    // rounded ones sent to the device.
                    INFO_LeftTriggerINFO_StartValue.Text = DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_GC300W.Profile].LeftTrigger.StartValue.ToString("F0");
                    INFO_LeftTriggerINFO_EndValue.Text = DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_GC300W.Profile].LeftTrigger.EndValue.ToString("F0");

                    INFO_RightTriggerINFO_StartValue.Text = DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_GC300W.Profile].RightTrigger.StartValue.ToString("F0");
                    INFO_RightTriggerINFO_EndValue.Text = DataCenter._MainWindow.Device_GamePad_GC300W.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_GC300W.Profile].RightTrigger.EndValue.ToString("F0");
                    #endregion
                }));

                // Thread_Trigger_start is reached only when every step above has succeeded.
                Thread_Trigger_start();
            }
            catch (Exception ex)
            {
                // The method name is passed along with the exception. Nothing is rethrown, so
                // callers never see the failure.
                DataCenter._MainWindow.ErrorLogMessagePrint("SetTrigger", ex);
            }
        }

        private void Trigger_Sync_Left_checkbox_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                // Checking left-to-right sync disables the right checkbox and shows a cover over
                // it. Through the UI, this keeps both sync flags from being set at once.
                Trigger_Sync_Right_checkbox.IsEnabled = false;
                Trigger_Hint_Right_Cover.Visibility = Visibility.Visible;
                Trigger_LeftSynctoRight = true;

                #region CHECKBOX
                // This is the same clamp-and-copy as in SetTrigger's left branch, applied the
                // moment the box is checked. This handler itself writes nothing to the profile or
                // the device.
                if (LeftTriggerRangeSlider.UpperValue > RightTriggerRangeSlider.AllowedMaximum)
                {
                    // 調至允許最大值
                    RightTriggerRangeSlider.UpperValue = RightTriggerRangeSlider.AllowedMaximum;
                }
                else if (LeftTriggerRangeSlider.UpperValue < RightTriggerRangeSlider.AllowedMinimum)
                {
                    // 調至允許最小值
                    RightTriggerRangeSlider.UpperValue = RightTriggerRangeSlider.AllowedMinimum;
                }
                // 左邊Upper等於右邊Upper
                else
                {
                    RightTriggerRangeSlider.UpperValue = LeftTriggerRangeSlider.UpperValue;
                }

                if (LeftTriggerRangeSlider.LowerValue < RightTriggerRangeSlider.AllowedMinimum)
                {
                    // 調至允許最小值
                    RightTriggerRangeSlider.LowerValue = RightTriggerRangeSlider.AllowedMinimum;
                }
                else if (LeftTriggerRangeSlider.LowerValue > RightTriggerRangeSlider.AllowedMaximum)
                {
                    // 調至允許最大值
                    RightTriggerRangeSlider.LowerValue = RightTriggerRangeSlider.AllowedMaximum;
                }
                // 左邊Lower等於右邊Lower
                else
                {
                    RightTriggerRangeSlider.LowerValue = LeftTriggerRangeSlider.LowerValue;
                }
                #endregion
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint("Trigger_Sync_Left_checkbox_Checked", ex);
            }
        }

        /// <summary>
        /// Unchecking only re-enables the other checkbox, hides the cover and clears the flag. The
        /// slider values that were copied before stay as they are.
        /// </summary>
        private void Trigger_Sync_Left_checkbox_Unchecked(object sender, RoutedEventArgs e)
        {
            try
            {
                Trigger_Sync_Right_checkbox.IsEnabled = true;
                Trigger_Hint_Right_Cover.Visibility = Visibility.Hidden;
                Trigger_LeftSynctoRight = false;
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint("Trigger_Sync_Left_checkbox_Unchecked", ex);
            }
        }

        /// <summary>
        /// This mirrors the left checkbox handler, with the right slider as the source and the left
        /// slider as the target.
        /// </summary>
        private void Trigger_Sync_Right_checkbox_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                Trigger_Sync_Left_checkbox.IsEnabled = false;
                Trigger_Hint_Left_Cover.Visibility = Visibility.Visible;
                Trigger_RightSynctoLeft = true;

                #region CHECKBOX
                // 太大
                if (RightTriggerRangeSlider.UpperValue > LeftTriggerRangeSlider.AllowedMaximum)
                {
                    // 調至允許最大值
                    LeftTriggerRangeSlider.UpperValue = LeftTriggerRangeSlider.AllowedMaximum;
                }
                // 右邊Upper等於左邊Upper
                else
                {
                    // As in SetTrigger's right branch, the Upper value is clamped only against the
                    // left slider's AllowedMaximum.
                    LeftTriggerRangeSlider.UpperValue = RightTriggerRangeSlider.UpperValue;
                }

                // 太小
                if (RightTriggerRangeSlider.LowerValue < LeftTriggerRangeSlider.AllowedMinimum)
                {
                    // 調至允許最小值
                    LeftTriggerRangeSlider.LowerValue = LeftTriggerRangeSlider.AllowedMinimum;
                }
                // 右邊Lower等於左邊Lower
                else
                {
                    // The Lower value is clamped only against the left slider's AllowedMinimum,
                    // and any other value is copied.
                    LeftTriggerRangeSlider.LowerValue = RightTriggerRangeSlider.LowerValue;
                }
                #endregion
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint("Trigger_Sync_Right_checkbox_Checked", ex);
            }
        }

        /// <summary>
        /// Unchecking restores the left checkbox and hides its cover. The slider values are left
        /// untouched.
        /// </summary>
        private void Trigger_Sync_Right_checkbox_Unchecked(object sender, RoutedEventArgs e)
        {
            try
            {
                Trigger_Sync_Left_checkbox.IsEnabled = true;
                Trigger_Hint_Left_Cover.Visibility = Visibility.Hidden;
                Trigger_RightSynctoLeft = false;
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint("Trigger_Sync_Right_checkbox_Unchecked", ex);
            }
        }

        /// <summary>
        /// Expects the sender to be a Button whose Tag is non-null, because Tag is compared with
        /// string tags through Equals. This handler has no try/catch, unlike the ones above.
        /// </summary>
        private void Button_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            Button btn = sender as Button;
            // For the "Power" tag, the wired and wireless game pad types each show their own hint
            // panel. Any other GamePadType shows no power hint.
            if (btn.Tag.Equals("Power")) { if (DataCenter._MainWindow.GamePadType == MainWindow.EnumGamePadType.Force_Pro_wired) { Power_Hint_W.Visibility = Visibility.Visible; } else if (DataCenter._MainWindow.GamePadType == MainWindow.EnumGamePadType.Force_Pro_wireless) { Power_Hint_WD.Visibility = Visibility.Visible; } }
            else if (btn.Tag.Equals("Vibration")) { Vibration_Hint.Visibility = Visibility.Visible; }
            else if (btn.Tag.Equals("Trigger")) { Trigger_Hint.Visibility = Visibility.Visible; }
            else if (btn.Tag.Equals("Mapping")) { Mapping_Hint.Visibility = Visibility.Visible; }
        }

        /// <summary>
        /// For the "Power" tag, both power panels are hidden, so no GamePadType check is needed
        /// here. Tags that match none of the four strings are ignored.
        /// </summary>
        private void Button_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            Button btn = sender as Button;
            if (btn.Tag.Equals("Power")) { Power_Hint_W.Visibility = Visibility.Hidden; Power_Hint_WD.Visibility = Visibility.Hidden; }
            else if (btn.Tag.Equals("Vibration")) { Vibration_Hint.Visibility = Visibility.Hidden; }
            else if (btn.Tag.Equals("Trigger")) { Trigger_Hint.Visibility = Visibility.Hidden; }
            else if (btn.Tag.Equals("Mapping")) { Mapping_Hint.Visibility = Visibility.Hidden; }
        }
    }
}
