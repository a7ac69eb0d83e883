/*
 * Keeps a WPF control for a mouse in step with one device object,
 * DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2, and reports profile changes from the control
 * back out. Each DataIn_ handler runs when device data arrives, moves onto the UI thread through
 * the Dispatcher, and copies one setting into controls: battery, profile, polling rate, angle
 * snap, lift-off, DPI, buttons, macro, motion sync and LED sleep. When the profile combo box
 * changes, the control sends the new profile to the device and loads that profile's low-battery
 * OSD values from the registry. It then sends a command with the 1-based profile number through
 * CS_CommonAPI.C_Client. Several class fields are shared between handlers: radioButton, path and
 * Line track the button being highlighted, Profile_temp remembers the last profile applied, and
 * bSelf is raised while code sets check boxes.
 */
using System;
using System.IO;
using System.Linq;
using System.Management;
using System.Net.NetworkInformation;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security.Principal;
using System.Text;
using System.Threading;
using System.Web.UI;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Media.Media3D;
using System.Windows.Shapes;
using System.Windows.Threading;
using HidSharp;
using Microsoft.Win32;
using Newtonsoft.Json.Converters;
using SharpDX.XInput;
using CheckBox = System.Windows.Controls.CheckBox;
using DataFormats = System.Windows.Forms.DataFormats;
using Image = System.Windows.Controls.Image;
using Path = System.IO.Path;
using RadioButton = System.Windows.Controls.RadioButton;
using TextBox = System.Windows.Controls.TextBox;

namespace UC_Gaming_Gear
{
    /// <summary>
    /// GM41W_STALKER2.xaml 的互動邏輯
    /// </summary>
    public partial class UC_GM41W_New_STALKER2 : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Uses the blocking Dispatcher.Invoke, so the event source waits until the UI has been
        /// updated.
        /// </summary>
        void DataIn_Battery(object sender, EventArgs e)
        {
            Dispatcher.Invoke(delegate
            {
                DataCenter._MainWindow.ProgramLogMessagePrint("Get Battery value reply : " + DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.Battrey + "%");

                // Shows the raw percentage with no "%" sign, and this happens outside the try
                // below.
                Textblock_Battery_ButtonPage.Text = DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.Battrey.ToString();

                try
                {
                    // A mouse type not listed in the switch gets the number only, with no icon
                    // change and no device-card update.
                    switch (DataCenter._MainWindow.MouseType)
                    {
                        case MainWindow.EnumMouseType.GM41Wired_STALKER2:
                            // The wired model always shows the charging icon, whatever bCharging
                            // holds.
                            UI_Button_Battery_Chargeing_Icon.Visibility = Visibility.Visible;
                            UI_Button_Battery_Icon.Visibility = Visibility.Collapsed;
                            // The foreach casts every panel child to UC_DeviceCard, so a child of
                            // any other type throws InvalidCastException, which the catch below
                            // logs.
                            if (DataCenter._MainWindow.UC_DeviceCardPanel.Children.Count != 0)
                            {
                                foreach (UC_DeviceCard item in DataCenter._MainWindow.UC_DeviceCardPanel.Children)
                                {
                                    if (item.DeviceType == MainWindow.EnumDeviceType.Mouse && item.MouseType == MainWindow.EnumMouseType.GM41Wired_STALKER2)
                                    {
                                        // Wired cards are always told the mouse is charging.
                                        item.SetBattery(DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.Battrey, true);
                                    }
                                }
                            }
                            break;

                        case MainWindow.EnumMouseType.GM41Wireless_STALKER2:
                            // When not charging, a battery icon is picked by range, and each range
                            // shows the icon for its upper bound.
                            if (DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.bCharging == false)
                            {
                                UI_Button_Battery_Chargeing_Icon.Visibility = Visibility.Collapsed;
                                UI_Button_Battery_Icon.Visibility = Visibility.Visible;
                                // Ranges: 0 gives the empty icon, 81 and up the full one, 61–80
                                // "80", 41–60 "60", 21–40 "40", 1–20 "20". For example, 65 fails
                                // the check for more than 80, passes the check for more than 60,
                                // and shows the 80 icon.
                                if (DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.Battrey == 0)
                                {
                                    UI_Button_Battery_Icon.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/Battery/ic_EP_battery_0.png"));
                                }
                                else if (DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.Battrey > 80)
                                {
                                    UI_Button_Battery_Icon.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/Battery/ic_EP_battery_100.png"));
                                }
                                else if (DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.Battrey > 60)
                                {
                                    UI_Button_Battery_Icon.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/Battery/ic_EP_battery_80.png"));
                                }
                                else if (DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.Battrey > 40)
                                {
                                    UI_Button_Battery_Icon.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/Battery/ic_EP_battery_60.png"));
                                }
                                else if (DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.Battrey > 20)
                                {
                                    UI_Button_Battery_Icon.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/Battery/ic_EP_battery_40.png"));
                                }
                                else if (DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.Battrey >= 1)
                                {
                                    UI_Button_Battery_Icon.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/Battery/ic_EP_battery_20.png"));
                                }
                            }
                            else
                            {
                                // This code already runs inside a Dispatcher.Invoke delegate, so
                                // InvokeAsync queues the icon swap to run after the current
                                // delegate finishes.
                                this.Dispatcher.InvokeAsync(() => 
                                {
                                    UI_Button_Battery_Chargeing_Icon.Visibility = Visibility.Visible;
                                    UI_Button_Battery_Icon.Visibility = Visibility.Collapsed;
                                });

                            }
                            if (DataCenter._MainWindow.UC_DeviceCardPanel.Children.Count != 0)
                            {
                                foreach (UC_DeviceCard item in DataCenter._MainWindow.UC_DeviceCardPanel.Children)
                                {
                                    if (item.DeviceType == MainWindow.EnumDeviceType.Mouse && item.MouseType == MainWindow.EnumMouseType.GM41Wireless_STALKER2)
                                    {
                                        // Wireless cards get both the level and the real charging
                                        // flag, unlike the wired branch.
                                        item.SetBattery(DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.Battrey, DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.bCharging);
                                    }
                                }
                            }
                            break;
                    }
                }
                catch (Exception ex)
                {
                    DataCenter._MainWindow.ErrorLogMessagePrint("GM41W DataIn_Battery", ex);
                }

            });
        }
        /// <summary>
        /// Acts only when the reported profile differs from Profile_temp, so repeated reports of
        /// the same profile do nothing.
        /// </summary>
        void DataIn_Profile(object sender, EventArgs e)
        {
            this.Dispatcher.InvokeAsync(delegate
            {
                if (DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.Profile != Profile_temp)
                {
                    // Device profiles are 0-based, matching the combo box index.
                    ProfileModule.ComboBox_Profile.SelectedIndex = DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.Profile;
                    // Selection resets to the first button setting, and its outline and line
                    // shapes are taken from the two dictionaries into the shared fields.
                    radioButton = RadioButton_ButtonSetting1;
                    path = (System.Windows.Shapes.Path)Dict_RadioToPath[radioButton];
                    Line = (System.Windows.Shapes.Path)Dict_RadioToLine[radioButton];
                    radioButton.IsChecked = true;
                    // Profile_temp is updated before the send, so a send that throws does not
                    // cause the same profile to be handled again.
                    Profile_temp = DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.Profile;

                    // The payload is UTF-8 text with the 1-based profile number; device profile 1
                    // becomes "GM41W,2".
                    byte[] profile_data = Encoding.UTF8.GetBytes("GM41W," + (ProfileModule.ComboBox_Profile.SelectedIndex + 1));
                    byte[] send_cmd = new byte[DataCenter.CMD_SetLowbatteryProfile.Length + profile_data.Length];

                    // Joins the prefix and payload: indexes below the prefix length copy the
                    // prefix, and later ones copy the payload shifted back by that length. With a
                    // 4-byte prefix and "GM41W,2", the result has 11 bytes and send_cmd[4] is 'G'.
                    for (int i = 0; i < send_cmd.Length; i++)
                    {
                        send_cmd[i] = i < DataCenter.CMD_SetLowbatteryProfile.Length ? DataCenter.CMD_SetLowbatteryProfile[i] : profile_data[i - DataCenter.CMD_SetLowbatteryProfile.Length];
                    }
                    CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, send_cmd);
                }

            });
        }
        void DataIn_PollingRate(object sender, EventArgs e)
        {
            this.Dispatcher.InvokeAsync(delegate
            {
                // The rate is read as a power of two and its base-2 log becomes the combo index,
                // so 8 gives log 3 and index 3. A value that is not a power of two is cut down by
                // the byte cast.
                ComboBox_PollingRateSwitch.SelectedIndex = (byte)Math.Log(DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.PollingRate, 2);
            });
        }
        void DataIn_AngleSnap(object sender, EventArgs e)
        {
            this.Dispatcher.InvokeAsync(delegate
            {
                // Any nonzero value counts as on.
                CheckBox_AngleSnap.IsChecked = DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.AngleSnap == 0 ? false : true;
            });
        }
        void DataIn_LOD(object sender, EventArgs e)
        {
            this.Dispatcher.InvokeAsync(delegate
            {
                // The device's LOD is 1-based and the combo box is 0-based, so LOD 2 selects index
                // 1 and LOD 0 gives -1, which clears the selection.
                ComboBox_LiftSwitch.SelectedIndex = DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.LOD - 1;
            });
        }
        void DataIn_DpiIndex(object sender, EventArgs e)
        {
            this.Dispatcher.InvokeAsync(delegate
            {
                // DpiIndex holds one value per DPI level, in units of 100 DPI, and is indexed by
                // the current DpiLevel.
                Slider_DPI_All_NEW.Value = DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.DpiIndex[DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.DpiLevel]; // 設定 DPI Slider 數值
                // A stored value of 200 also ticks the 20000 DPI check box, and any other value
                // clears it.
                if (DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.DpiIndex[DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.DpiLevel] == 200)
                {
                    DPI_All_SliderValue.Text = "20000";
                    CheckBox_DPI20000.IsChecked = true;
                }
                else
                {
                    CheckBox_DPI20000.IsChecked = false;
                }
                // The text shows the slider value times 100, so 16 displays "1600".
                DPI_All_SliderValue.Text = (Slider_DPI_All_NEW.Value * 100).ToString();  // 設定 DPI Slider 數值提示框
            });
        }
        void DataIn_DpiLevel(object sender, EventArgs e)
        {
            this.Dispatcher.InvokeAsync(delegate
            {
                // Levels 0–4 map to radio buttons 1–5, and any other level leaves all of them
                // unchanged.
                switch (DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.DpiLevel)
                {
                    case 0:
                        RadioButton_DPI_1.IsChecked = true;
                        break;
                    case 1:
                        RadioButton_DPI_2.IsChecked = true;
                        break;
                    case 2:
                        RadioButton_DPI_3.IsChecked = true;
                        break;
                    case 3:
                        RadioButton_DPI_4.IsChecked = true;
                        break;
                    case 4:
                        RadioButton_DPI_5.IsChecked = true;
                        break;
                }
                Slider_DPI_All_NEW.Value = DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.DpiIndex[DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.DpiLevel]; // 設定 DPI Slider 數值、DPI Slider 數值提示框
                if (DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.DpiIndex[DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.DpiLevel] == 200)
                {
                    DPI_All_SliderValue.Text = "20000";
                    CheckBox_DPI20000.IsChecked = true;
                }
                else
                {
                    CheckBox_DPI20000.IsChecked = false;
                }
                DPI_All_SliderValue.Text = (Slider_DPI_All_NEW.Value * 100).ToString();  // 設定 DPI Slider 數值提示框
            });
        }
        /// <summary>
        /// Every event relabels all five buttons because any button's binding may have changed.
        /// </summary>
        void DataIn_Button(object sender, Class_Mouse_GM41W_STALKER2.ButtonDataEventArgs e)
        {
            this.Dispatcher.InvokeAsync(delegate
            {
                for (int i = 0; i < 5; i++)
                {
                    UILoadData_ButtonString(i);
                }
                // The editing combo boxes are reloaded only when the reported button is the one
                // currently open for editing.
                if (e.ButtonNum == DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.SelectedButton)
                {
                    UILoadData_ButtonComboBox(DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.SelectedButton);
                }
            });
        }
        /// <summary>
        /// MacroData is read as 3-byte records, at most 120 of them, and the length is the number
        /// of records before the first one whose first byte is 0x00 or 0xFF.
        /// </summary>
        void DataIn_Macro(object sender, EventArgs e)
        {
            this.Dispatcher.InvokeAsync(delegate
            {
                byte i = 0;
                // Example: if records 0 and 1 start with real values and record 2 starts with
                // 0x00, the loop stops with i = 2. With no end marker, i reaches 120, so MacroData
                // must then hold at least 358 bytes.
                for (; i < 120; i++)
                {
                    if (DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.MacroData[i * 3] == 0x00 || DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.MacroData[i * 3] == 0xff)
                    {
                        break;
                    }
                }
                DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.GM41WMacroLength = i;
                ShowMacro();
            });
        }
        void DataIn_Motion_Sync(object sender, EventArgs e)
        {
            this.Dispatcher.InvokeAsync(delegate
            {
                // bSelf stays raised while the check box is set; ComboBox_Profile_SelectionChanged
                // returns at once while it is raised.
                bSelf = true;
                // Only a value of exactly 1 counts as on, unlike angle snap, where any nonzero
                // value does.
                if (DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.bMotionSync == 1)
                {
                    CheckBox_MotionSync.IsChecked = true;
                }
                else
                {
                    CheckBox_MotionSync.IsChecked = false;
                }
                bSelf = false;
            });
        }
        void DataIn_LED_Sleep_Mode(object sender, EventArgs e)
        {
            this.Dispatcher.InvokeAsync(delegate
            {
                // Same bSelf bracket and same exactly-1 rule as motion sync.
                bSelf = true;
                if (DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.bLEDSleepMode == 1)
                {
                    CheckBox_LEDSleepMode.IsChecked = true;
                }
                else
                {
                    CheckBox_LEDSleepMode.IsChecked = false;
                }
                bSelf = false;
            });
        }

        /// <summary>
        /// Blocks the calling thread, checking every 200 ms, for as long as the main window's mouse
        /// type is either model. So it can finish only when another thread changes MouseType.
        /// </summary>
        void GM41W()
        {
            // 阻止切 State
            while (DataCenter._MainWindow.MouseType == MainWindow.EnumMouseType.GM41Wired_STALKER2 || DataCenter._MainWindow.MouseType == MainWindow.EnumMouseType.GM41Wireless_STALKER2)
            {
                Thread.Sleep(200);
            }
            // The read thread is stopped only when the device is no longer connected; if it is
            // still connected, the thread keeps running.
            if (DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.IsDeviceConnect() == false)
            {
                if (DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.Thread_ReadInput != null)
                {
                    // Thread.Abort raises ThreadAbortException in the read thread, and the
                    // reference is then cleared so a later check sees no thread.
                    DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.Thread_ReadInput.Abort();
                    DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.Thread_ReadInput = null;
                }
            }
           
        }

        #region [Marco program]

        internal void TextBox_SelectionChanged(object sender, RoutedEventArgs e)
        {
            ChangeCaretPos(sender as TextBox);
        }

        /// <summary>
        /// Draws a separate caret Border over the text box, placed by the caret's character
        /// rectangle.
        /// </summary>
        private void ChangeCaretPos(TextBox TextBoxBuffer)
        {
            Rect_Caret = TextBoxBuffer.GetRectFromCharacterIndex(TextBoxBuffer.CaretIndex);
            // When the text box has no layout yet, the caret rectangle has infinite coordinates,
            // and the method returns without moving the caret.
            if (double.IsInfinity(Rect_Caret.X) == true || double.IsInfinity(Rect_Caret.Y) == true)
            {
                return;
            }
            // The caret is shown only while GetTextBoxFocus is set; TextBox_LostFocus hides it
            // again.
            if (GetTextBoxFocus == true)
            {
                if (Border_Caret.Visibility != Visibility.Visible)
                {
                    Border_Caret.Visibility = Visibility.Visible;
                }
            }
            // Finds the text box origin in the canvas coordinates of
            // DataCenter._GM41W_STALKER2.Canvas_PopContent and adds the caret offset to it.
            Point_Caret = TextBoxBuffer.TranslatePoint(new Point(0, 0), DataCenter._GM41W_STALKER2.Canvas_PopContent);
            // Takes 8 off the height and moves the top down by 4, so the caret sits 4 px in from
            // the top and bottom of the line. A 24 px line gives a 16 px caret starting 4 px down.
            Border_Caret.Height = Rect_Caret.Height - 8;
            Border_Caret.Margin = new Thickness(Point_Caret.X + Rect_Caret.X, Point_Caret.Y + Rect_Caret.Y + 4, 0, 0);
        }
        internal void TextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            GetTextBoxFocus = true;
        }

        internal void TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            GetTextBoxFocus = false;
            Border_Caret.Visibility = Visibility.Hidden;
        }
        #endregion

        #region [Pane - Profile]
        /// <summary>
        /// Can run off the UI thread, so every control access goes through Dispatcher.Invoke.
        /// </summary>
        private void ComboBox_Profile_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            MainWindow MW = DataCenter._MainWindow;
            Class_Mouse_GM41W_STALKER2 M = MW.Device_Mouse_GM41W_STALKER2;

            try
            {
                // Returns early while bSelf is raised, when a setting is being applied from the
                // device.
                if (bSelf == true)
                {
                    return;
                }

                int profile = -1;

                this.Dispatcher.Invoke(delegate
                {
                    profile = ProfileModule.ComboBox_Profile.SelectedIndex;
                });

                // Only indexes 0–2 are handled; -1 (no selection) and anything higher are ignored.
                if (profile >= 0 && profile < 3)
                {
                    // Profilechange stays true from here until the work below finishes.
                    Profilechange = true;

                    this.Dispatcher.Invoke(delegate
                    {
                        // Unchecks the remembered button radio and checked radio, stops macro
                        // recording, and leaves the macro editor if it is open, so no editing
                        // state carries over to the new profile.
                        radioButton.IsChecked = false;
                        radioButton_Checked.IsChecked = false;
                        CheckBox_MacroRecord.IsChecked = false;
                        if (Canvas_MacroSetting.Visibility == Visibility.Visible)
                        {
                            Button_Back_Click(null, null);
                        }
                    });

                    // M.Profile is set before SetProfile, and the device command is sent only when
                    // the index really differs.
                    if (M.Profile != profile)
                    {
                        MW.ProgramLogMessagePrint("Profile change，send Profile command");
                        M.Profile = Convert.ToByte(profile);
                        M.SetProfile();
                    }
                    else
                    {
                        MW.ProgramLogMessagePrint("Profile not change or first check");
                    }

                    // Registry values are numbered 1–3, one higher than the combo index, so index
                    // 0 reads the "_1" values.
                    int lowBatteryModeNum = profile + 1;
                    MW.ProgramLogMessagePrint("Read Low Battery OSD setting");
                    
                    string subKeyPath = @"SOFTWARE\Wow6432Node\PELRAVEL\PELRAVEL Center\Component\Gaming Gear\Data\0x4518";
                    // Opens the 64-bit view of HKLM. If the key is missing, only the OSD check box
                    // is cleared and the time boxes and opacity slider keep their old values.
                    using (RegistryKey key = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64).OpenSubKey(subKeyPath))
                    {
                        if (key != null && (lowBatteryModeNum >= 1 && lowBatteryModeNum <= 3))  
                        {
                            // A missing value gives null through ?., and the time boxes then show
                            // empty text.
                            string osdOnOff = key.GetValue($"OSDOnOff_{lowBatteryModeNum}")?.ToString();
                            string showtime10 = key.GetValue($"Time_10_{lowBatteryModeNum}")?.ToString();
                            string showtime20 = key.GetValue($"Time_20_{lowBatteryModeNum}")?.ToString();
                            string showtime30 = key.GetValue($"Time_30_{lowBatteryModeNum}")?.ToString();
                            string alphaStr = key.GetValue($"Alpha_{lowBatteryModeNum}")?.ToString();

                            // A failed or null parse leaves alphaValue at 0.
                            int.TryParse(alphaStr, out int alphaValue);


                            // Turns alpha 0–255 into a percentage: 128 gives 50.196, which rounds
                            // to 50, and 255 gives 100.
                            double opacityValue = Math.Round(alphaValue / 255.0 * 100);
                            
                            this.Dispatcher.Invoke(() =>
                            {
                                Timebox_10.Text = showtime10;
                                Timebox_20.Text = showtime20;
                                Timebox_30.Text = showtime30;
                                Slider_OSD_Opacity.Value = opacityValue;
                                // Checked only when the stored text is exactly "True".
                                CheckBox_LowbatteryOSD.IsChecked = (osdOnOff == "True");
                            });
                        }
                        else
                        {
                            this.Dispatcher.Invoke(() => CheckBox_LowbatteryOSD.IsChecked = false);
                        }
                    }

                    // Same prefix-plus-text layout as DataIn_Profile, joined with two block
                    // copies; profile index 2 sends the text "0x4518,3" after the prefix.
                    byte[] profile_data = Encoding.UTF8.GetBytes("0x4518," + lowBatteryModeNum);
                    byte[] send_cmd = new byte[DataCenter.CMD_SetLowbatteryProfile.Length + profile_data.Length];

                    Buffer.BlockCopy(DataCenter.CMD_SetLowbatteryProfile, 0, send_cmd, 0, DataCenter.CMD_SetLowbatteryProfile.Length);
                    Buffer.BlockCopy(profile_data, 0, send_cmd, DataCenter.CMD_SetLowbatteryProfile.Length, profile_data.Length);

                    CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, send_cmd);

                    // DPI controls are reloaded from the new profile, and the command area is
                    // enabled once the switch has completed.
                    this.Dispatcher.Invoke(delegate
                    {
                        UILoadDataFromProfile_DPI();
                        Canvas_Commands_MainItem.IsEnabled = true;
                    });
                    Profilechange = false;
                }

            }

            catch (ThreadAbortException)
            {
                MW.ProgramLogMessagePrint("ComboBox_Profile_Change Thread Abort");

            }
            catch (Exception ex)
            {
                MW.ErrorLogMessagePrint(string.Format("\n\n\t[ ERROR ]\n\tFunction : ComboBox_Profile_Change\n\tInnerException : {0}\n\tSource : {1}\n\tMessage : {2}\n", ex.InnerException, ex.Source, ex.Message));
            }
            finally
            {
                // The separator is written on every path, including the early return for bSelf.
                MW.ProgramLogMessagePrint("--------------------------------------------------------");
            }
        }


        #endregion

        #region [Pane - Button Page]
        /// <summary>
        /// Column "button" of ButtonData holds that button's binding: row 1 is the action type, row
        /// 2 a number, row 3 the data byte and row 4 the DPI queue slot.
        /// </summary>
        private void UILoadData_ButtonComboBox(int button)
        {
            byte type = DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.ButtonData[1, button];
            byte num = DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.ButtonData[2, button];
            byte data = DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.ButtonData[3, button];
            byte dpiQueue = DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.ButtonData[4, button];

            // All sub-selectors are reset to 0 first, so a value from the button shown before does
            // not remain.
            ComboBox_MouseButton.SelectedIndex = 0;
            ComboBox_Multimedia.SelectedIndex = 0;
            MacroModule.ComboBox_MacroSwitch.SelectedIndex = 0;
            ComboBox_DPIButton.SelectedIndex = 0;

            switch (type)
            {
                case 0x06:
                    ComboBox_ActionsSelector.SelectedIndex = 0;
                    break;

                case 0x07:
                    ComboBox_ActionsSelector.SelectedIndex = 1;
                    // The data byte is a one-bit button mask and its log2 gives the index: 0x01→0,
                    // 0x02→1, 0x04→2, 0x08→3, 0x10→4. Zero gives 7, and 0x03 gives log 1.58, which
                    // truncates to 1.
                    ComboBox_MouseButton.SelectedIndex = (byte)(data == 0x00 ? 7 : Math.Log(data, 2));
                    break;

                case 0x08:
                    ComboBox_ActionsSelector.SelectedIndex = 1;
                    // Scroll maps data below 0xFF to index 5 and 0xFF to 6.
                    ComboBox_MouseButton.SelectedIndex = data < 0xff ? 5 : 6;
                    break;

                case 0x0A:
                    ComboBox_ActionsSelector.SelectedIndex = 2;
                    // These are the same codes that UILoadData_ButtonString labels as play/pause,
                    // stop, previous, next, volume up, volume down and mute; any other code keeps
                    // index 0.
                    switch (data)
                    {
                        case 0xCD: ComboBox_Multimedia.SelectedIndex = 0; break;
                        case 0xB7: ComboBox_Multimedia.SelectedIndex = 1; break;
                        case 0xB6: ComboBox_Multimedia.SelectedIndex = 2; break;
                        case 0xB5: ComboBox_Multimedia.SelectedIndex = 3; break;
                        case 0xE9: ComboBox_Multimedia.SelectedIndex = 4; break;
                        case 0xEA: ComboBox_Multimedia.SelectedIndex = 5; break;
                        case 0xE2: ComboBox_Multimedia.SelectedIndex = 6; break;
                    }
                    break;

                case 0x0B:
                    ComboBox_ActionsSelector.SelectedIndex = 3;
                    // The macro number is 1-based, so macro 1 selects index 0 and a 0 gives -1,
                    // which clears the selection.
                    MacroModule.ComboBox_MacroSwitch.SelectedIndex = num - 1;
                    break;

                case 0x0C:
                    ComboBox_ActionsSelector.SelectedIndex = 4;
                    switch (data)
                    {
                        case 0x03: ComboBox_DPIButton.SelectedIndex = 0; break;
                        case 0x01: ComboBox_DPIButton.SelectedIndex = 1; break;
                        case 0x02: ComboBox_DPIButton.SelectedIndex = 2; break;
                        // The five direct DPI slots follow the three fixed entries, so queue 0–4
                        // maps to index 3–7; queue 2 gives 5.
                        case 0x04: ComboBox_DPIButton.SelectedIndex = dpiQueue + 3; break;
                    }
                    break;

                // Type 0x09, and any type not listed, leaves ComboBox_ActionsSelector as it was.
                case 0x09:
                    break;
            }
        }
        /// <summary>
        /// Builds the display label for one button from the same ButtonData rows and writes it to
        /// that button's radio button.
        /// </summary>
        private void UILoadData_ButtonString(int button)
        {
            byte type = DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.ButtonData[1, button];
            byte num = DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.ButtonData[2, button];
            byte data = DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.ButtonData[3, button];
            byte dpiQueue = DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.ButtonData[4, button];

            string str = "";


            switch (type)
            {
                // Type 0x06 means the button's own default, labelled by its position: 0 left, 1
                // right, 2 middle, 3 back, 4 forward.
                case 0x06:
                    switch (button)
                    {
                        case 0:
                            str = TryFindResource("T_String_ButtonL") as string;
                            break;

                        case 1:
                            str = TryFindResource("T_String_ButtonR") as string;
                            break;

                        case 2:
                            str = TryFindResource("T_String_ButtonM") as string;
                            break;

                        case 3:
                            str = TryFindResource("T_String_Backward") as string;
                            break;

                        case 4:
                            str = TryFindResource("T_String_Forward") as string;
                            break;
                    }
                    break;

                case 0x07:
                    switch (data)
                    {
                        case 0x01:
                            str = TryFindResource("T_String_ButtonL") as string;
                            break;
                        case 0x02:
                            str = TryFindResource("T_String_ButtonR") as string;
                            break;
                        case 0x04:
                            str = TryFindResource("T_String_ButtonM") as string;
                            break;
                        // Masks with more than one bit set, such as 0x03, leave the label empty.
                        case 0x03:
                        case 0x05:
                        case 0x06:
                        case 0x07:
                            break;
                        case 0x08:
                            str = TryFindResource("T_String_Backward") as string;
                            break;
                        case 0x10:
                            str = TryFindResource("T_String_Forward") as string;
                            break;
                        case 0x00:
                            str = TryFindResource("T_String_Disable") as string;
                            break;
                    }
                    break;

                case 0x08:
                    // The label uses a 0x80 threshold: 0x01 reads as scroll up and 0xFF as scroll
                    // down.
                    str = data < 0x80 ? TryFindResource("T_String_ScrollUp") as string : TryFindResource("T_String_ScrollDown") as string;
                    break;

                case 0x0a:
                    switch (data)
                    {
                        case 0xCD:
                            str = TryFindResource("T_String_PlayPause") as string;
                            break;
                        case 0xB7:
                            str = TryFindResource("T_String_Stop") as string;
                            break;
                        case 0xB6:
                            str = TryFindResource("T_String_PreTrack") as string;
                            break;
                        case 0xB5:
                            str = TryFindResource("T_String_NextTrack") as string;
                            break;
                        case 0xE9:
                            str = TryFindResource("T_String_VolumeUp") as string;
                            break;
                        case 0xEA:
                            str = TryFindResource("T_String_VolumeDown") as string;
                            break;
                        case 0xE2:
                            str = TryFindResource("T_String_Mute") as string;
                            break;
                    }
                    break;

                case 0x0B:
                    // The macro name is taken by 1-based number. A 0 leaves the label empty; a
                    // number past the end of the name list throws.
                    str = num > 0 ? DataCenter._MainWindow.Device_Mouse_GM41W_STALKER2.DeviceNameData_Show.MacroName.ElementAt(num - 1) : "";
                    break;

                case 0x0C:
                    switch (data)
                    {
                        case 0x03:
                            // Concatenating with the second resource lookup turns it into text; a
                            // missing resource adds nothing.
                            str = TryFindResource("T_Strings_Default") as string + TryFindResource("T_String_DPI");
                            break;
                        case 0x01:
                            str = TryFindResource("T_String_CycleDPIlevelPlus") as string;
                            break;
                        case 0x02:
                            str = TryFindResource("T_String_CycleDPIlevelMinus") as string;
                            break;
                        case 0x04:
                            // DPI slots 0–4 are shown as the short-switch label, "_", and level
                            // 1–5.
                            switch (dpiQueue)
                            {
                                case 0x00:
                                    str = TryFindResource("T_String_DPIShortSwitch") as string + "_" + TryFindResource("T_String_DPILevel1");
                                    break;
                                case 0x01:
                                    str = TryFindResource("T_String_DPIShortSwitch") as string + "_" + TryFindResource("T_String_DPILevel2");
                                    break;
                                case 0x02:
                                    str = TryFindResource("T_String_DPIShortSwitch") as string + "_" + TryFindResource("T_String_DPILevel3");
                                    break;
                                case 0x03:
                                    str = TryFindResource("T_String_DPIShortSwitch") as string + "_" + TryFindResource("T_String_DPILevel4");
                                    break;
                                case 0x04:
                                    str = TryFindResource("T_String_DPIShortSwitch") as string + "_" + TryFindResource("T_String_DPILevel5");
                                    break;
                            }
                            break;
                    }
                    break;
            }

            // The button index picks a dictionary key by enumeration position, so the order in
            // which Dict_RadioToPath was filled decides which radio button gets each label. All
            // three branches write the same way.
            if (button == 3)
            {
                Dict_RadioToPath.ElementAt(button).Key.Content = str;
                return;
            }
            if (button == 4)
            {
                Dict_RadioToPath.ElementAt(button).Key.Content = str;
                return;
            }
            Dict_RadioToPath.ElementAt(button).Key.Content = str;
        }
        #endregion
        /// <summary>
        /// Hover handler: it remembers the hovered radio button and its shapes in the shared fields
        /// that DataIn_Profile and the profile handler also use, then tints them.
        /// </summary>
        void RadioButton_ButtonSetting_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            radioButton = sender as RadioButton;
            path = Dict_RadioToPath[radioButton];
            Line = (System.Windows.Shapes.Path)Dict_RadioToLine[radioButton];
            // Each UI_Platform value picks one colour: the outline fill uses that colour partly
            // transparent (alpha 30 or 77 of 255), and the stroke and line use it fully opaque.
            if (DataCenter.PlatformInfo.UI_Platform == 3 || DataCenter.PlatformInfo.UI_Platform == 4)
            {
                path.Fill = new SolidColorBrush(Color.FromArgb((byte)30, (byte)126, (byte)87, (byte)197));

                path.Stroke = new SolidColorBrush(Color.FromRgb((byte)126, (byte)87, (byte)197));
                Line.Fill = new SolidColorBrush(Color.FromRgb((byte)126, (byte)87, (byte)197));
                return;
            }
            if (DataCenter.PlatformInfo.UI_Platform == 10)
            {
                path.Fill = new SolidColorBrush(Color.FromArgb((byte)77, (byte)149, (byte)59, (byte)59));

                path.Stroke = new SolidColorBrush(Color.FromRgb((byte)149, (byte)59, (byte)59));
                Line.Fill = new SolidColorBrush(Color.FromRgb((byte)149, (byte)59, (byte)59));
                return;
            }
            if (DataCenter.PlatformInfo.UI_Platform == 11)
            {
                path.Fill = new SolidColorBrush(Color.FromArgb((byte)77, (byte)238, (byte)153, (byte)26));

                path.Stroke = new SolidColorBrush(Color.FromRgb((byte)238, (byte)153, (byte)26));
                Line.Fill = new SolidColorBrush(Color.FromRgb((byte)238, (byte)153, (byte)26));
                return;
            }
            if (DataCenter.PlatformInfo.UI_Platform == 12)
            {
                path.Fill = new SolidColorBrush(Color.FromArgb((byte)77, (byte)232, (byte)81, (byte)151));

                path.Stroke = new SolidColorBrush(Color.FromRgb((byte)232, (byte)81, (byte)151));
                Line.Fill = new SolidColorBrush(Color.FromRgb((byte)232, (byte)81, (byte)151));
                return;
            }
            // Any platform value not matched above uses this colour.
            path.Fill = new SolidColorBrush(Color.FromArgb((byte)77, (byte)235, (byte)44, (byte)67));
            path.Stroke = new SolidColorBrush(Color.FromArgb((byte)255, (byte)235, (byte)44, (byte)67));
            Line.Fill = new SolidColorBrush(Color.FromRgb((byte)235, (byte)44, (byte)67));
        }
        
    }
}
