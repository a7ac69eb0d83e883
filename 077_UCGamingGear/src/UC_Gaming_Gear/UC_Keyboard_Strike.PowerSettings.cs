/*
 * Loads, edits and sends the keyboard's low-battery OSD settings and the LED sleep mode for the
 * selected profile, and handles the small input behaviours of the power page. GetLowBatteryOSD
 * reads one profile's values from the registry into the page and then tells the component which
 * profile is active. SaveLowBatteryOSD and ResetLowBatteryOSD build comma-separated UTF-8 payloads
 * behind a DataCenter command prefix and send them through C_Client. The three time boxes share
 * the static Showtime fields: focus handlers clamp input to 5..60 and restore the last accepted
 * value. Other handlers drive hover hints, sleep-mode messages and nested scrolling.
 */
using CS_CommonAPI;
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace UC_Gaming_Gear
{
    /// <summary>
    /// UC_Keyboard_Strike.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Keyboard_Strike : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Last accepted display times for the three boxes, always kept in 5..60 by the clamping
        /// code below. They are static, so every instance of this control shares them. They serve
        /// as the fallback when a box is left empty or holds text that cannot be parsed.
        /// </summary>
        public static int Showtime_30;
        public static int Showtime_20;
        public static int Showtime_10;

        /// <summary>
        /// Shows the loading overlay, reads the selected profile's OSD values from the registry and
        /// puts them into the page, then notifies the component of the profile. A profile outside
        /// 1..3 skips all reading and sending, but the overlay is still hidden in finally.
        /// </summary>
        private void GetLowBatteryOSD()
        {
            MainWindow _MainWindow = DataCenter._MainWindow;
            try
            {
                _MainWindow.WriteLog("--------------------------------------------------------");          
                int CurrentProfile = -1;
                // The profile and the overlay are UI objects, so they are reached through the
                // Dispatcher; this lets the method run off the UI thread.
                this.Dispatcher.Invoke(() =>
                {
                    _MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Visible;
                    // SelectedIndex is zero-based, so the first profile becomes 1; no selection
                    // (-1) gives 0 and fails the range check below.
                    CurrentProfile = ProfileModule.ComboBox_Profile.SelectedIndex + 1;
                });

                _MainWindow.WriteLog("Change Profile " + CurrentProfile.ToString());
                if (CurrentProfile >= 1 && CurrentProfile <= 3)
                {
                    _MainWindow.WriteLog("Read Low Battery OSD setting");
                    string tempPath = @"SOFTWARE\Wow6432Node\PELRAVEL\PELRAVEL Center\Component\Gaming Gear\Data\0x1620";
                    // The LocalMachine hive is opened in its 64-bit view, and the path itself
                    // names the Wow6432Node branch explicitly.
                    using (Microsoft.Win32.RegistryKey hkcu = Microsoft.Win32.RegistryKey.OpenBaseKey(Microsoft.Win32.RegistryHive.LocalMachine, Microsoft.Win32.RegistryView.Registry64))
                    using (Microsoft.Win32.RegistryKey pKey = hkcu.OpenSubKey(tempPath))
                    {
                        // A missing key only unticks the checkbox. The time boxes and slider keep
                        // whatever they showed before.
                        if (pKey != null)
                        {
                            string OSDOnOff = pKey.GetValue(string.Format("OSDOnOff_{0}", CurrentProfile))?.ToString();
                            // These locals hide the static int fields of the same names, so
                            // loading fills only the text boxes. The static fields change later,
                            // in the LostFocus handlers or SaveLowBatteryOSD.
                            string Showtime_10 = pKey.GetValue(string.Format("Time_10_{0}", CurrentProfile))?.ToString();
                            string Showtime_20 = pKey.GetValue(string.Format("Time_20_{0}", CurrentProfile))?.ToString();
                            string Showtime_30 = pKey.GetValue(string.Format("Time_30_{0}", CurrentProfile))?.ToString();
                            // A missing or non-numeric Alpha value leaves mAlpha at 0, so the
                            // slider shows 0.
                            int.TryParse(pKey.GetValue(string.Format("Alpha_{0}", CurrentProfile))?.ToString(), out int mAlpha);
                            // Converts a 0..255 alpha to a rounded percentage. For example, 204
                            // gives 204/255 = 0.8, which becomes 80, and 255 becomes 100.
                            double opacityValue = Math.Round(((double)mAlpha / 255) * 100);

                            
                            this.Dispatcher.Invoke(() =>
                            {
                                Timebox_10.Text = Showtime_10;
                                Timebox_20.Text = Showtime_20;
                                Timebox_30.Text = Showtime_30;
                                Slider_OSD_Opacity.Value = opacityValue;                                
                                // The registry value must read exactly "True" (case-sensitive) to
                                // tick the box; any other value or a missing value leaves it
                                // unticked.
                                CheckBox_LowbatteryOSD.IsChecked = OSDOnOff == "True";

                            });
                        }
                        else
                            this.Dispatcher.Invoke(() => CheckBox_LowbatteryOSD.IsChecked = Convert.ToBoolean(false));
                    }
                    _MainWindow.WriteLog("Finish");
                    // The profile notice is sent on a thread-pool task, so this method returns
                    // without waiting for the send. For profile 2 the payload text is "0x1620,2".
                    Task.Run(() =>
                    {
                        byte[] BINData_02 = System.Text.Encoding.UTF8.GetBytes(string.Format("0x1620,{0}", CurrentProfile));
                        // The command prefix and the text bytes are joined into one buffer: prefix
                        // first, payload right after it.
                        byte[] BINData_01 = new byte[DataCenter.CMD_SetLowbatteryProfile.Length + BINData_02.Length];
                        Buffer.BlockCopy(DataCenter.CMD_SetLowbatteryProfile, 0, BINData_01, 0, DataCenter.CMD_SetLowbatteryProfile.Length);
                        Buffer.BlockCopy(BINData_02, 0, BINData_01, DataCenter.CMD_SetLowbatteryProfile.Length, BINData_02.Length);
                        C_Client.SendData(DataCenter.ComponentID, BINData_01);
                    });
                }
            }
            catch (Exception ex)
            {
                _MainWindow.WriteLog($"\n\n\t[ ERROR ]\n\tDevice : {_MainWindow.KeyboardType}\n\tFunction : ComboBox_Profile_Change\n\tInnerException : {ex.InnerException}\n\tSource : {ex.Source}\n\tMessage : {ex.Message}\n");
            }    
            finally
            {
                // Runs on success, on error and on an out-of-range profile, so the overlay shown
                // at the start is always hidden again.
                this.Dispatcher.Invoke(() => 
                {
                    _MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Collapsed;
                });
                _MainWindow.WriteLog("--------------------------------------------------------");
            }
        }

        /// <summary>
        /// Collects the checkbox, profile, slider and time boxes, clamps the times, and sends
        /// either the full setting or only an off message. UI reads go through the Dispatcher, so
        /// the method can be called from a background thread.
        /// </summary>
        private void SaveLowBatteryOSD()
        {       
            this.Dispatcher.Invoke(() => OSDOnOff = Convert.ToBoolean(CheckBox_LowbatteryOSD.IsChecked));
            string profile = "";
            this.Dispatcher.Invoke(() => profile = (ProfileModule.ComboBox_Profile.SelectedIndex + 1).ToString());
            double value = 0;
            this.Dispatcher.Invoke(() => value = Slider_OSD_Opacity.Value);
            // Maps the slider percentage to alpha as value*255/100; for example, 40 becomes 102.
            // Any value other than these five leaves Transparent at its previous value.
            if (value == 20)
            {
                Transparent = 51;
            }
            else if (value == 40)
            {
                Transparent = 102;
            }
            else if (value == 60)
            {
                Transparent = 153;
            }
            else if (value == 80)
            {
                Transparent = 204;
            }
            else if (value == 100)
            {
                Transparent = 255;
            }
            this.Dispatcher.Invoke(() =>
            {
                // Each box is clamped to 5..60 and written back to the page as well as to its
                // static field. For example, "3" becomes 5 and "75" becomes 60.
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
            });
            // When enabled, the payload carries every field, for example
            // "0x1620,True,1,30,25,20,255". When disabled, it carries only the state and profile,
            // such as "0x1620,False,1".
            if (OSDOnOff)
            {
                byte[] BINData_02 = System.Text.Encoding.UTF8.GetBytes("0x1620," + OSDOnOff.ToString() + "," +
                    profile + "," +
                    Showtime_10.ToString() + "," +
                    Showtime_20.ToString() + "," +
                    Showtime_30.ToString() + "," +
                    Transparent.ToString());

                byte[] BINData_01 = new byte[DataCenter.CMD_SetLowbatteryTemp.Length + BINData_02.Length];
                // Copies the command prefix first, then the payload bytes offset by the prefix
                // length. This gives the same result as the two BlockCopy calls in
                // GetLowBatteryOSD.
                for (int i = 0; i < BINData_01.Length; i++)
                {
                    BINData_01[i] = i < DataCenter.CMD_SetLowbatteryTemp.Length ? DataCenter.CMD_SetLowbatteryTemp[i] : BINData_02[i - DataCenter.CMD_SetLowbatteryTemp.Length];
                }
                C_Client.SendData(DataCenter.ComponentID, BINData_01);
            }
            else
            {
                byte[] BINData_02 = System.Text.Encoding.UTF8.GetBytes("0x1620," + OSDOnOff.ToString() + "," + profile);
        
                byte[] BINData_01 = new byte[DataCenter.CMD_SetLowbatteryTemp.Length + BINData_02.Length];
                for (int i = 0; i < BINData_01.Length; i++)
                {
                    BINData_01[i] = i < DataCenter.CMD_SetLowbatteryTemp.Length ? DataCenter.CMD_SetLowbatteryTemp[i] : BINData_02[i - DataCenter.CMD_SetLowbatteryTemp.Length];
                }
                C_Client.SendData(DataCenter.ComponentID, BINData_01);
            }
        }


        /// <summary>
        /// Sends the default values (30, 25, 20, full alpha) for the profile with the OSD enabled,
        /// then sends an off message for the same profile. The device therefore ends with the
        /// defaults stored and the OSD switched off, matching the unticked checkbox set below.
        /// </summary>
        private void ResetLowBatteryOSD(int Profilenumber)
        {
            
            byte[] BINData_02 = System.Text.Encoding.UTF8.GetBytes("0x1620,True," + Profilenumber.ToString() + ",30,25,20,255");
            byte[] BINData_01 = new byte[DataCenter.CMD_SetLowbatteryTemp.Length + BINData_02.Length];
            for (int i = 0; i < BINData_01.Length; i++)
            {
                BINData_01[i] = i < DataCenter.CMD_SetLowbatteryTemp.Length ? DataCenter.CMD_SetLowbatteryTemp[i] : BINData_02[i - DataCenter.CMD_SetLowbatteryTemp.Length];
            }
            C_Client.SendData(DataCenter.ComponentID, BINData_01);

            BINData_02 = System.Text.Encoding.UTF8.GetBytes("0x1620,False," + Profilenumber.ToString() );
            BINData_01 = new byte[DataCenter.CMD_SetLowbatteryTemp.Length + BINData_02.Length];
            for (int i = 0; i < BINData_01.Length; i++)
            {
                BINData_01[i] = i < DataCenter.CMD_SetLowbatteryTemp.Length ? DataCenter.CMD_SetLowbatteryTemp[i] : BINData_02[i - DataCenter.CMD_SetLowbatteryTemp.Length];
            }
            C_Client.SendData(DataCenter.ComponentID, BINData_01);

            // InvokeAsync queues the UI reset and does not wait, so the page may update after this
            // method has returned.
            this.Dispatcher.InvokeAsync(() =>
            {
                Timebox_10.Text = "30";
                Timebox_20.Text = "25";
                Timebox_30.Text = "20";
                // Profilechange is set only when the slider will actually move from another value
                // to 100.
                if ( Slider_OSD_Opacity.Value != 100 )
                    Profilechange=true;
                Slider_OSD_Opacity.Value = 100;
                CheckBox_LowbatteryOSD.IsChecked = false;
                OSD_Alert_Message.Visibility = Visibility.Collapsed;
                // Tag "1" goes with the collapsed popup; the save handler below does the same.
                Button_OSDAlertSetting.Tag = "1";
                OSDOpacity_Popup.Visibility = Visibility.Collapsed;
                Button_OSDOpacitySetting.Tag = "1";
                               
            });
        }
        /// <summary>
        /// An indeterminate (null) checkbox leaves LEDSleepMode unchanged. Order: the mode is
        /// applied, then the device settings are saved, then the OSD settings are sent.
        /// </summary>
        private void Button_PowerSave_Click(object sender, RoutedEventArgs e)
        {
            if (CheckBox_LEDSleepMode.IsChecked == true)
            {
                DataCenter._MainWindow.Device_Keyboard_Strike.LEDSleepMode = 1;
            }
            else if (CheckBox_LEDSleepMode.IsChecked == false)
            {
                DataCenter._MainWindow.Device_Keyboard_Strike.LEDSleepMode = 2;
            }
            DataCenter._MainWindow.Device_Keyboard_Strike.SetLEDSleepMode();
            DataCenter._MainWindow.Device_Keyboard_Strike.Save();
            SaveLowBatteryOSD();
            
            // A popup is closed only when its visibility equals this control's own visibility,
            // which means it is shown while the page is shown.
            if (OSD_Alert_Message is not null)
                if (OSD_Alert_Message.Visibility == this.Visibility)
                {
                    OSD_Alert_Message.Visibility = Visibility.Collapsed;
                    Button_OSDAlertSetting.Tag = "1";
                }
            if (OSDOpacity_Popup is not null)
                if (OSDOpacity_Popup.Visibility == this.Visibility)
                {
                    OSDOpacity_Popup.Visibility = Visibility.Collapsed;
                    Button_OSDOpacitySetting.Tag = "1";
                }            
        }
            #region ShowFixText
        /// <summary>
        /// Hides the custom caret and validates the box. Empty text restores the last accepted
        /// time. Non-numeric text, or text outside the Int16 range such as "40000", throws and is
        /// restored in the catch. Other values are clamped to 5..60.
        /// </summary>
        private void Timebox_30_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                Caret_30.Visibility = System.Windows.Visibility.Collapsed;
                if (string.IsNullOrEmpty(Timebox_30.Text))
                {
                    Timebox_30.Text = Showtime_30.ToString();
                }
                else if (Convert.ToInt16(Timebox_30.Text) < 5)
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
            catch
            {
                Timebox_30.Text = Showtime_30.ToString();
            }
        }
        private void Timebox_30_GotFocus(object sender, RoutedEventArgs e)
        {
            // The custom caret is shown only while the box has focus; LostFocus hides it again.
            Caret_30.Visibility = System.Windows.Visibility.Visible;
        }
        private void Timebox_30_SelectionChanged(object sender, RoutedEventArgs e)
        {
            MoveCustomCaret_30();
        }
        /// <summary>
        /// Positions the caret element on its Canvas at the pixel location of the box's current
        /// caret index.
        /// </summary>
        private void MoveCustomCaret_30()
        {
            Point characterPosition = this.Timebox_30.GetRectFromCharacterIndex(this.Timebox_30.CaretIndex).Location;

            // Each axis is updated only when its coordinate is finite. An infinite coordinate is
            // skipped, so the caret keeps its last position on that axis.
            if (!Double.IsInfinity(characterPosition.X))
            {
                Canvas.SetLeft(this.Caret_30, characterPosition.X);
            }

            if (!Double.IsInfinity(characterPosition.Y))
            {
                Canvas.SetTop(this.Caret_30, characterPosition.Y);
            }
        }
        /// <summary>
        /// Same validation as the 30 box, using Showtime_20 as the fallback and the clamp target.
        /// </summary>
        private void Timebox_20_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                Caret_20.Visibility = System.Windows.Visibility.Collapsed;
                if (string.IsNullOrEmpty(Timebox_20.Text))
                {
                    Timebox_20.Text = Showtime_20.ToString();
                }
                else if (Convert.ToInt16(Timebox_20.Text) < 5)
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
            catch
            {
                Timebox_20.Text = Showtime_20.ToString();
            }
        }
        private void Timebox_20_GotFocus(object sender, RoutedEventArgs e)
        {
            Caret_20.Visibility = System.Windows.Visibility.Visible;
        }
        private void Timebox_20_SelectionChanged(object sender, RoutedEventArgs e)
        {
            MoveCustomCaret_20();
        }
        private void MoveCustomCaret_20()
        {
            Point characterPosition = this.Timebox_20.GetRectFromCharacterIndex(this.Timebox_20.CaretIndex).Location;

            if (!Double.IsInfinity(characterPosition.X))
            {
                Canvas.SetLeft(this.Caret_20, characterPosition.X);
            }

            if (!Double.IsInfinity(characterPosition.Y))
            {
                Canvas.SetTop(this.Caret_20, characterPosition.Y);
            }
        }
        /// <summary>
        /// Same validation as the 30 box, using Showtime_10 as the fallback and the clamp target.
        /// </summary>
        private void Timebox_10_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                Caret_10.Visibility = System.Windows.Visibility.Collapsed;
                if (string.IsNullOrEmpty(Timebox_10.Text))
                {
                    Timebox_10.Text=Showtime_10.ToString();
                }
                else if (Convert.ToInt16(Timebox_10.Text) < 5)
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
            catch
            {
                Timebox_10.Text = Showtime_10.ToString();
            }
           
        }
        private void Timebox_10_GotFocus(object sender, RoutedEventArgs e)
        {
            Caret_10.Visibility = System.Windows.Visibility.Visible;
        }
        private void Timebox_10_SelectionChanged(object sender, RoutedEventArgs e)
        {
            MoveCustomCaret_10();
        }
        private void MoveCustomCaret_10()
        {
            Point characterPosition = this.Timebox_10.GetRectFromCharacterIndex(this.Timebox_10.CaretIndex).Location;

            if (!Double.IsInfinity(characterPosition.X))
            {
                Canvas.SetLeft(this.Caret_10, characterPosition.X);
            }

            if (!Double.IsInfinity(characterPosition.Y))
            {
                Canvas.SetTop(this.Caret_10, characterPosition.Y);
            }
        }

        #endregion

        /// <summary>
        /// While bLEDSleepModeSelf is set, the check change shows no message; otherwise the main
        /// window's popup shows the sleep-on text.
        /// </summary>
        private void CheckBox_LEDSleepMode_Checked(object sender, RoutedEventArgs e)
        {

            if (this.bLEDSleepModeSelf)
            {
                return;
            }
            DataCenter._MainWindow._content.Text = this.TryFindResource("T_String_Keyboard_LEDAutoSleepModeOn_10") as string;
            DataCenter._MainWindow.grid_PopMessage.Visibility = System.Windows.Visibility.Visible;
        }

        /// <summary>
        /// Counterpart of the Checked handler: it shows the sleep-off text unless bLEDSleepModeSelf
        /// is set.
        /// </summary>
        private void CheckBox_LEDSleepMode_Unchecked(object sender, RoutedEventArgs e)
        {
            if (this.bLEDSleepModeSelf)
            {
                return;
            }
            DataCenter._MainWindow._content.Text = this.TryFindResource("T_String_LEDAutoSleepModeOff") as string;
            DataCenter._MainWindow.grid_PopMessage.Visibility = System.Windows.Visibility.Visible;
        }
        /// <summary>
        /// Only buttons tagged "Power" react. The hint shown depends on the keyboard type, and any
        /// other keyboard type shows nothing.
        /// </summary>
        private void Button_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            
                if ((sender as Button).Tag.Equals("Power"))
                {
                    if (DataCenter._MainWindow.KeyboardType == MainWindow.EnumKeyboardType.STRIKEPRO_Keyboard)
                        Power_Hint_W.Visibility = Visibility.Visible;
                    else if (DataCenter._MainWindow.KeyboardType == MainWindow.EnumKeyboardType.STRIKEPRO_Dongle)
                        Power_Hint_WD.Visibility = Visibility.Visible;
                }
            
            
        }
        /// <summary>
        /// Hides the same hint that MouseEnter showed for the current keyboard type.
        /// </summary>
        private void Button_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            
                if ((sender as Button).Tag.Equals("Power"))
                {
                    if (DataCenter._MainWindow.KeyboardType == MainWindow.EnumKeyboardType.STRIKEPRO_Keyboard)
                        Power_Hint_W.Visibility = Visibility.Collapsed;
                    else if (DataCenter._MainWindow.KeyboardType == MainWindow.EnumKeyboardType.STRIKEPRO_Dongle)
                        Power_Hint_WD.Visibility = Visibility.Collapsed;
                }
            
            
        }
        /// <summary>
        /// Walks up the visual tree from the child's parent until it finds an ancestor of type T.
        /// It returns null when no such ancestor exists, and it never returns the child itself. An
        /// exception is logged and yields default(T).
        /// </summary>
        private static T FindParent<T>(DependencyObject child)
         where T : DependencyObject
        {
            try
            {
                //Get the child's parent object
                DependencyObject parent = VisualTreeHelper.GetParent(child);
                //Check whether or not the parent is null (if there is no parent)
                while ((parent != null) && !(parent is T))
                {
                    //Go up another level in the visual tree
                    parent = VisualTreeHelper.GetParent(parent);
                }
                //The result needs to be cast to the desired type
                return parent as T;
            }
            catch (Exception exception)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint("FindParent", exception);
                return default(T);
            }
        }
        /// <summary>
        /// Lets an inner ScrollViewer scroll while it can. Once it reaches the end in the wheel's
        /// direction, the wheel movement is passed to the nearest enclosing ScrollViewer.
        /// </summary>
        private void sss_PreviewMouseWheel(object sender, System.Windows.Input.MouseWheelEventArgs e)
        {
            try
            {
                var _sender = sender as System.Windows.Controls.ScrollViewer;
                if (_sender is not null)
                {
                    double pPreVerticalOffset = _sender.VerticalOffset;
                    double pScrollableHeight = _sender.ScrollableHeight;
                    // A negative Delta means wheel down, which needs room below (offset <
                    // ScrollableHeight); a positive Delta needs room above (offset > 0).
                    bool flag = e.Delta < 0;
                    bool flag2 = e.Delta > 0;
                    if ((flag && pPreVerticalOffset < pScrollableHeight) || (flag2 && pPreVerticalOffset > 0.0))
                    {
                        return;
                    }
                    var p_Parent = FindParent<System.Windows.Controls.ScrollViewer>(_sender);
                    if (p_Parent is not null)
                    {
                        // Delta is divided by 3 using integer division. For example, a Delta of
                        // -120 moves the outer viewer 40 pixels down.
                        p_Parent.ScrollToVerticalOffset(p_Parent.VerticalOffset - e.Delta / 3);
                    }

                }


            }
            catch (Exception exception)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint("sss_PreviewMouseWheel", exception);
            }

        }

    }
}
