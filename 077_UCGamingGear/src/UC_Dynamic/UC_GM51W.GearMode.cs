/*
 * Implements the gear-mode panel of the GM51W control and positions a custom caret for one text
 * box. The three mode toggle buttons and the slider mirror each other, and the chosen mode is only
 * staged in the current profile's GearMode_Temp. The Apply button commits the staged mode on a
 * worker thread, which writes it to the device, adjusts angle snap, and saves. A loading popup
 * covers the control for the duration. UI changes from the worker go through the Dispatcher, and
 * ReadFeedbackData is off while the apply runs.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace UC_Dynamic
{
    /// <summary>
    /// UC_GM51W.xaml 的互動邏輯
    /// </summary>
    public partial class UC_GM51W : UserControl
    {
        #region UI_DPI
        /// <summary>
        /// Draws Caret_10 on its canvas at the text box's caret position, in place of the native
        /// caret.
        /// </summary>
        private void MoveCustomCaret_10()
        {
            //這是為了神奇字串 所以自製游標
            Point c = Timebox_10.GetRectFromCharacterIndex(Timebox_10.CaretIndex).Location;
            // GetRectFromCharacterIndex can return an empty rect, whose coordinates are infinite,
            // such as before layout has run. Each axis is checked separately so the caret keeps
            // its last valid position.
            if (!double.IsInfinity(c.X)) Canvas.SetLeft(Caret_10, c.X);
            if (!double.IsInfinity(c.Y)) Canvas.SetTop(Caret_10, c.Y);
        }
        #endregion

        #region UI_GearMode
        /// <summary>
        /// Shows the loading popup, pauses feedback reading and locks the popup canvas before
        /// starting the worker. ApplyGearMode undoes all three when it finishes.
        /// </summary>
        private void GearMode_Apply_Click(object sender, RoutedEventArgs e)
        {
            DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Visible;
            ReadFeedbackData = false;
            Canvas_PopContent.IsEnabled = false;
            if (Thread_GearMode == null)
            {
                Thread_GearMode = new System.Threading.Thread(ApplyGearMode);
                Thread_GearMode.Start();
            }
            else
            {
                // A second click while an apply is still running aborts that worker and starts a
                // fresh one. Only one ApplyGearMode thread is tracked at a time.
                if (Thread_GearMode.IsAlive) Thread_GearMode.Abort();
                Thread_GearMode = null;
                Thread_GearMode = new System.Threading.Thread(ApplyGearMode);
                Thread_GearMode.Start();
            }

        }
        /// <summary>
        /// Runs on the worker thread started by GearMode_Apply_Click. It commits the staged mode,
        /// sends it to the device and syncs angle snap. Every control access is wrapped in
        /// Dispatcher.InvokeAsync.
        /// </summary>
        private void ApplyGearMode()
        {
            // Copies the staged value into GearMode before sending it, so the device and the saved
            // profile get the same value.
            DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[DataCenter._MainWindow.Device_Mouse_GM51W.Profile].GearMode = DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[DataCenter._MainWindow.Device_Mouse_GM51W.Profile].GearMode_Temp;
            DataCenter._MainWindow.Device_Mouse_GM51W.SetGearMode(DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[DataCenter._MainWindow.Device_Mouse_GM51W.Profile].GearMode);
            // In mode 3 angle snap is not allowed. If the staged angle snap is on, it is cleared
            // and pushed to the device with SetSensor before the checkbox is greyed out.
            if (DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[DataCenter._MainWindow.Device_Mouse_GM51W.Profile].GearMode == 3)
            {
                if (DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[DataCenter._MainWindow.Device_Mouse_GM51W.Profile].AngleSnap_temp == 1)
                {
                    DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[DataCenter._MainWindow.Device_Mouse_GM51W.Profile].AngleSnap_temp = 0;
                    DataCenter._MainWindow.Device_Mouse_GM51W.SetSensor();
                }
                this.Dispatcher.InvokeAsync(() =>
                {
                    Textbolck_AngleSnap.Style = (System.Windows.Style)this.TryFindResource("Gaming_Style_Sensor_Disable");
                    CheckBox_AngleSnap.IsChecked = false;
                    CheckBox_AngleSnap.IsEnabled = false;
                });
            }
            else if (!(DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[DataCenter._MainWindow.Device_Mouse_GM51W.Profile].GearMode == 3))
            {
                // In any other mode the sensor settings are read back with GetSensor. The checkbox
                // is then re-enabled and shows the profile's AngleSnap_temp.
                DataCenter._MainWindow.Device_Mouse_GM51W.GetSensor();
                this.Dispatcher.InvokeAsync(() =>
                {
                    Textbolck_AngleSnap.Style = (System.Windows.Style)this.TryFindResource("Gaming_Style_Sensor");
                    CheckBox_AngleSnap.IsEnabled = true;
                    if (DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[DataCenter._MainWindow.Device_Mouse_GM51W.Profile].AngleSnap_temp == 1)
                    {
                        CheckBox_AngleSnap.IsChecked = true;
                    }
                    else
                    {
                        CheckBox_AngleSnap.IsChecked = false;
                    }
                });
            }
            // Saves only after the device calls above have returned. The final dispatcher call is
            // queued after the branch's UI update, so the panel unlocks only once the checkbox
            // state is set.
            DataCenter._MainWindow.Device_Mouse_GM51W.Save();
            this.Dispatcher.InvokeAsync(() =>
            {
                Canvas_PopContent.IsEnabled = true;
                ReadFeedbackData = true;
                DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Hidden;
            });
        }

        /// <summary>
        /// Mode的數字變動時 UI要改變
        /// </summary>
        private void Slider_GearMode_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // The slider runs opposite to the stored mode. Slider 3 selects the Mode1 button
            // (GearMode_Temp 1), and slider 1 selects Mode3 (GearMode_Temp 3). Only the exact
            // values 1, 2 and 3 match a case; any other value leaves the buttons unchanged.
            switch (Slider_GearMode.Value)
            {
                case 3:
                    // The null checks cover the event firing before the buttons exist, for example
                    // while the control is still being built.
                    if (UI_GearMode_Mode1_Button != null) UI_GearMode_Mode1_Button.IsChecked = true;
                    break;
                case 2:
                    if (UI_GearMode_Mode2_Button != null) UI_GearMode_Mode2_Button.IsChecked = true;
                    break;
                case 1:
                    if (UI_GearMode_Mode3_Button != null) UI_GearMode_Mode3_Button.IsChecked = true;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Hover turns the mode's line to the focus color. MouseLeave turns it back only when that
        /// button is not checked.
        /// </summary>
        private void UI_GearMode_Mode1_Button_MouseEnter(object sender, MouseEventArgs e)
        {
            UI_GearMode_Mode1_Line.Background = (SolidColorBrush)this.TryFindResource("Color_GG_GearModeMode_ToggleButton_Foreground_Focus");
        }

        private void UI_GearMode_Mode1_Button_MouseLeave(object sender, MouseEventArgs e)
        {
            // IsChecked == false is false for a null (indeterminate) state, so the line keeps the
            // focus color in that case too.
            if (UI_GearMode_Mode1_Button.IsChecked == false) UI_GearMode_Mode1_Line.Background = (SolidColorBrush)this.TryFindResource("Color_GG_GearModeMode_ToggleButton_Foreground");
        }

        private void UI_GearMode_Mode2_Button_MouseEnter(object sender, MouseEventArgs e)
        {
            UI_GearMode_Mode2_Line.Background = (SolidColorBrush)this.TryFindResource("Color_GG_GearModeMode_ToggleButton_Foreground_Focus");
        }

        private void UI_GearMode_Mode2_Button_MouseLeave(object sender, MouseEventArgs e)
        {
            if (UI_GearMode_Mode2_Button.IsChecked == false) UI_GearMode_Mode2_Line.Background = (SolidColorBrush)this.TryFindResource("Color_GG_GearModeMode_ToggleButton_Foreground");
        }

        private void UI_GearMode_Mode3_Button_MouseEnter(object sender, MouseEventArgs e)
        {
            UI_GearMode_Mode3_Line.Background = (SolidColorBrush)this.TryFindResource("Color_GG_GearModeMode_ToggleButton_Foreground_Focus");
        }

        private void UI_GearMode_Mode3_Button_MouseLeave(object sender, MouseEventArgs e)
        {
            if (UI_GearMode_Mode3_Button.IsChecked == false) UI_GearMode_Mode3_Line.Background = (SolidColorBrush)this.TryFindResource("Color_GG_GearModeMode_ToggleButton_Foreground");
        }

        /// <summary>
        /// Selecting Mode1 sets the slider to 3. That raises ValueChanged, which sets this button's
        /// IsChecked to true again, a no-op because it is already checked.
        /// </summary>
        private void UI_GearMode_Mode1_Button_Checked(object sender, RoutedEventArgs e)
        {
            Slider_GearMode.Value = 3;
            // Disabling the checked button stops a second click from unchecking it, so one mode
            // always stays selected.
            UI_GearMode_Mode1_Button.IsEnabled = false;
            // Unchecking the other two buttons runs their Unchecked handlers, which re-enable them
            // and restore their normal colors.
            UI_GearMode_Mode2_Button.IsChecked = false;
            UI_GearMode_Mode3_Button.IsChecked = false;
            GearMode_Image_GearMode1.Visibility = Visibility.Visible;
            UI_GearMode_Mode1_Line.Background = (SolidColorBrush)this.TryFindResource("Color_GG_GearModeMode_ToggleButton_Foreground_Focus");
            UI_GearMode_Mode1_Button.Foreground = (SolidColorBrush)this.TryFindResource("Color_GG_GearModeMode_ToggleButton_Foreground_Focus");
            GearMode_Text_GearMode1.Foreground = (SolidColorBrush)this.TryFindResource("Color_GG_GearModeMode_Text_Focus_Mode1");
            // Only the staged value changes here; the device gets it when GearMode_Apply_Click
            // runs ApplyGearMode.
            DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[DataCenter._MainWindow.Device_Mouse_GM51W.Profile].GearMode_Temp = 1;
        }
        /// <summary>
        /// Same as Mode1, with slider value 2 and staged mode 2.
        /// </summary>
        private void UI_GearMode_Mode2_Button_Checked(object sender, RoutedEventArgs e)
        {
            Slider_GearMode.Value = 2;
            UI_GearMode_Mode2_Button.IsEnabled = false;
            UI_GearMode_Mode1_Button.IsChecked = false;
            UI_GearMode_Mode3_Button.IsChecked = false;
            GearMode_Image_GearMode2.Visibility = Visibility.Visible;
            UI_GearMode_Mode2_Line.Background = (SolidColorBrush)this.TryFindResource("Color_GG_GearModeMode_ToggleButton_Foreground_Focus");
            UI_GearMode_Mode2_Button.Foreground = (SolidColorBrush)this.TryFindResource("Color_GG_GearModeMode_ToggleButton_Foreground_Focus");
            GearMode_Text_GearMode2.Foreground = (SolidColorBrush)this.TryFindResource("Color_GG_GearModeMode_Text_Focus_Mode2");
            DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[DataCenter._MainWindow.Device_Mouse_GM51W.Profile].GearMode_Temp = 2;
        }
        /// <summary>
        /// Same as Mode1, with slider value 1 and staged mode 3. Applying mode 3 turns angle snap
        /// off.
        /// </summary>
        private void UI_GearMode_Mode3_Button_Checked(object sender, RoutedEventArgs e)
        {
            Slider_GearMode.Value = 1;
            UI_GearMode_Mode3_Button.IsEnabled = false;
            UI_GearMode_Mode2_Button.IsChecked = false;
            UI_GearMode_Mode1_Button.IsChecked = false;
            GearMode_Image_GearMode3.Visibility = Visibility.Visible;
            UI_GearMode_Mode3_Line.Background = (SolidColorBrush)this.TryFindResource("Color_GG_GearModeMode_ToggleButton_Foreground_Focus");
            UI_GearMode_Mode3_Button.Foreground = (SolidColorBrush)this.TryFindResource("Color_GG_GearModeMode_ToggleButton_Foreground_Focus");
            GearMode_Text_GearMode3.Foreground = (SolidColorBrush)this.TryFindResource("Color_GG_GearModeMode_Text_Focus_Mode3");
            DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[DataCenter._MainWindow.Device_Mouse_GM51W.Profile].GearMode_Temp = 3;
        }

        /// <summary>
        /// Reverses what the Checked handler did. The button becomes clickable again and its image,
        /// line and text go back to the regular look.
        /// </summary>
        private void UI_GearMode_Mode1_Button_Unchecked(object sender, RoutedEventArgs e)
        {
            UI_GearMode_Mode1_Button.IsEnabled = true;
            GearMode_Image_GearMode1.Visibility = Visibility.Hidden;
            UI_GearMode_Mode1_Line.Background = (SolidColorBrush)this.TryFindResource("Color_GG_GearModeMode_ToggleButton_Foreground");
            UI_GearMode_Mode1_Button.Foreground = (SolidColorBrush)this.TryFindResource("Color_GG_GearModeMode_ToggleButton_Foreground");
            GearMode_Text_GearMode1.Foreground = (SolidColorBrush)this.TryFindResource("Color_GG_GearModeMode_Text_Regular");
        }

        /// <summary>
        /// Same reset for Mode2, run when another mode's Checked handler unchecks it.
        /// </summary>
        private void UI_GearMode_Mode2_Button_Unchecked(object sender, RoutedEventArgs e)
        {
            UI_GearMode_Mode2_Button.IsEnabled = true;
            GearMode_Image_GearMode2.Visibility = Visibility.Hidden;
            UI_GearMode_Mode2_Line.Background = (SolidColorBrush)this.TryFindResource("Color_GG_GearModeMode_ToggleButton_Foreground");
            UI_GearMode_Mode2_Button.Foreground = (SolidColorBrush)this.TryFindResource("Color_GG_GearModeMode_ToggleButton_Foreground");
            GearMode_Text_GearMode2.Foreground = (SolidColorBrush)this.TryFindResource("Color_GG_GearModeMode_Text_Regular");
        }

        /// <summary>
        /// Same reset for Mode3, run when another mode's Checked handler unchecks it.
        /// </summary>
        private void UI_GearMode_Mode3_Button_Unchecked(object sender, RoutedEventArgs e)
        {
            UI_GearMode_Mode3_Button.IsEnabled = true;
            GearMode_Image_GearMode3.Visibility = Visibility.Hidden;
            UI_GearMode_Mode3_Line.Background = (SolidColorBrush)this.TryFindResource("Color_GG_GearModeMode_ToggleButton_Foreground");
            UI_GearMode_Mode3_Button.Foreground = (SolidColorBrush)this.TryFindResource("Color_GG_GearModeMode_ToggleButton_Foreground");
            GearMode_Text_GearMode3.Foreground = (SolidColorBrush)this.TryFindResource("Color_GG_GearModeMode_Text_Regular");
        }
        #endregion
    }
}
