/*
 * Event handlers and worker routines for the mouse settings control. ComboBox_Profile_Change
 * switches the device to the chosen profile, restores the wireless low-battery OSD settings, and
 * rebuilds the Sensor and Button pages. Every control access in it goes through Dispatcher.Invoke.
 * ReadFeedbackData and Profilechange are the shared state: the profile switch, the Buttons page
 * and the Sensor page turn ReadFeedbackData on and off, and it gates the DPI-stage polling in
 * Illumination and Illumination_Loop. The button-setting handlers depend on call order: MouseEnter
 * records the hovered radio button with its path and line, Checked reads those fields and copies
 * them into the *_Checked fields, and Unchecked resets whatever those fields point to. The key,
 * clipboard and caret handlers keep the time text boxes numeric and draw a custom caret for them.
 */
using CS_CommonAPI;
using Microsoft.Win32;
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;

namespace UC_Gaming_Gear
{
    public partial class UC_GM31_GM31W_New : UserControl
    {
        /// <summary>
        /// Applies the profile index selected in ComboBox_Profile and then reloads the data and UI
        /// for it. Device work runs inline, with only control reads and writes sent to the
        /// dispatcher. An index outside 0–2 does nothing beyond the finally block.
        /// </summary>
        private void ComboBox_Profile_Change()
        {
            MainWindow UCNA = DataCenter._MainWindow;
            Class_Mouse_GM31_GM31W Device = UCNA.Device_Mouse_GM31_GM31W;

            try
            {
                // Each known model sends its own argument with CMD_SetLED_DPISync, and any other
                // type sends none. The finally block sends an empty argument, so the sync set here
                // lasts for the whole switch and is cleared on every exit path.
                switch (UCNA.MouseType)
                {
                    case MainWindow.EnumMouseType.GM31:
                        UCNA.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "0D31");
                        break;

                    case MainWindow.EnumMouseType.GM31W_Mouse:
                        UCNA.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "0D3B");
                        break;

                    case MainWindow.EnumMouseType.GM31W_Dongle:
                        UCNA.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "0D3C");
                        break;
                }

                // Leaves a fixed 200 ms gap between the sync command and the device traffic below.
                System.Threading.Thread.Sleep(200);

                UCNA.WriteLog("--------------------------------------------------------");
                UCNA.WriteLog("Change Profile " + Device.Profile.ToString());

                // SelectedIndex is read on the UI thread. The -1 default remains when nothing is
                // selected, and the range check below then skips all device work.
                int currentProfileIndex = -1;
                this.Dispatcher.Invoke(new Action(() =>
                {
                    currentProfileIndex = ComboBox_Profile.SelectedIndex;
                }));

                if (currentProfileIndex >= 0 && currentProfileIndex < 3)
                {
                    // While a switch is under way, ReadFeedbackData is false so the polling in
                    // Illumination and Illumination_Loop does not call GetSensor or overwrite the
                    // DPI stage mid-switch. Both flags are restored only at the end of this block.
                    Profilechange = true;
                    ReadFeedbackData = false;

                    Device.EnableRemoteControl();

                    // An active macro recording is cancelled and the macro editor hidden, because
                    // its contents belong to the profile being left.
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        CheckBox_MacroRecord.IsChecked = false;
                        Canvas_MacroSetting.Visibility = Visibility.Hidden;
                        CheckBox_MacroRecord.Visibility = Visibility.Hidden;
                    }));

                    // The profile command goes out only when the index differs from
                    // Device.Profile. Selecting the same index again skips the command but still
                    // rebuilds the UI below.
                    if (Device.Profile != currentProfileIndex)
                    {
                        UCNA.WriteLog("Profile change，send Profile command");
                        Device.Profile = (byte)currentProfileIndex;
                        Device.SetProfile(Device.Profile);
                    }
                    else
                    {
                        UCNA.WriteLog("Profile not change or first check");
                    }

                    //Set the Profile of the device
                    int currentProfile = currentProfileIndex + 1;

                    // Low-battery OSD settings exist only for the wireless variants, whether
                    // connected directly or through the dongle.
                    if (UCNA.MouseType == MainWindow.EnumMouseType.GM31W_Mouse || UCNA.MouseType == MainWindow.EnumMouseType.GM31W_Dongle)
                    {
                        UCNA.WriteLog("Read Low Battery OSD setting");

                        try
                        {
                            string keyPath = @"SOFTWARE\Wow6432Node\PELRAVEL\PELRAVEL Center\Component\Gaming Gear\Data\GM31W";

                            // The 64-bit registry view is opened explicitly, so the lookup does
                            // not depend on the bitness of the process. A missing key returns null
                            // and leaves the OSD controls unchanged.
                            using (RegistryKey key = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64).OpenSubKey(keyPath))
                            {
                                if (key != null)
                                {
                                    // Missing values fall back to "False" and "0". A profile with
                                    // no stored settings therefore shows OSD off, empty times of 0
                                    // and opacity 0.
                                    string osdOnOff = key.GetValue($"OSDOnOff_{currentProfile}")?.ToString() ?? "False";
                                    string showtime10 = key.GetValue($"Time_10_{currentProfile}")?.ToString() ?? "0";
                                    string showtime20 = key.GetValue($"Time_20_{currentProfile}")?.ToString() ?? "0";
                                    string showtime30 = key.GetValue($"Time_30_{currentProfile}")?.ToString() ?? "0";
                                    string showAlpha = key.GetValue($"Alpha_{currentProfile}")?.ToString() ?? "0";

                                    // A non-numeric Alpha value fails TryParse and leaves
                                    // alphaValue at 0.
                                    int.TryParse(showAlpha, out int alphaValue);

                                    // Scales the stored 0–255 alpha to a 0–100 percent slider
                                    // value. For example, 128 gives 128/255*100 = 50.2, which
                                    // rounds to 50, and 255 gives 100.
                                    int opacityValue = (int)Math.Round((alphaValue / 255.0) * 100);

                                    this.Dispatcher.Invoke(new Action(() =>
                                    {
                                        Timebox_10.Text = showtime10;
                                        Timebox_20.Text = showtime20;
                                        Timebox_30.Text = showtime30;

                                        Slider_OSD_Opacity.Value = opacityValue;

                                        // The comparison is exact and case-sensitive, matching the
                                        // "True" produced by bool.ToString. Any other text leaves
                                        // the box unchecked.
                                        CheckBox_LowbatteryOSD.IsChecked = (osdOnOff == "True");
                                    }));
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // Registry failures are logged and swallowed so the rest of the
                            // profile switch still runs.
                            UCNA.WriteLog("Read Registry Error: " + ex.Message);
                        }

                        UCNA.WriteLog("Finish");

                        // Reports the active profile to the client component without waiting for
                        // it. The payload is the CMD_SetLowbatteryProfile prefix followed by UTF-8
                        // text, for example "GM31W,2" for index 1. The send may complete after the
                        // UI rebuild below.
                        Task.Run(() =>
                        {
                            byte[] ProfileVal = Encoding.UTF8.GetBytes($"{"GM31W"},{currentProfile}");

                            // Sized to hold prefix plus text exactly. The two BlockCopy calls
                            // place the prefix at offset 0 and the text immediately after it.
                            byte[] CMD_SetLowbatteryProfile = new byte[DataCenter.CMD_SetLowbatteryProfile.Length + ProfileVal.Length];

                            Buffer.BlockCopy(DataCenter.CMD_SetLowbatteryProfile, 0, CMD_SetLowbatteryProfile, 0, DataCenter.CMD_SetLowbatteryProfile.Length);
                            Buffer.BlockCopy(ProfileVal, 0, CMD_SetLowbatteryProfile, DataCenter.CMD_SetLowbatteryProfile.Length, ProfileVal.Length);

                            C_Client.SendData(DataCenter.ComponentID, CMD_SetLowbatteryProfile);
                        });
                    }

                    // Device.Profile equals currentProfileIndex at this point. The first visit to
                    // a profile reads all its settings from the device, and Data_Init then makes
                    // later visits reuse the cached MouseData.
                    if (!Device.MouseData[Device.Profile].Data_Init)
                    {
                        UCNA.WriteLog("Current Profile is not initialized, read data from the device");

                        LoadDataFromDevice();

                        UCNA.WriteLog("Init Finish");

                        Device.MouseData[Device.Profile].Data_Init = true;
                    }
                    else
                    {
                        UCNA.WriteLog("Current Profile has been initialized");

                        // For an already-cached profile on the dongle, the stored polling rate is
                        // written again while the dongle is disconnected. The dongle is then
                        // reconnected twice, 30 ms apart. Remotecontrol is cleared first, right
                        // before EnableRemoteControl is called again.
                        if (UCNA.MouseType == MainWindow.EnumMouseType.GM31W_Dongle)
                        {
                            UCNA.WriteLog("Read Polling Rate data from the device and write the data to Dongle");
                            Device.SetDongleDisConnect();
                            Device.Remotecontrol = false;
                            Device.EnableRemoteControl();
                            Device.SetPollingRate(Device.MouseData[Device.Profile].PollingRate, true);
                            Device.SetDongleConnect();
                            System.Threading.Thread.Sleep(30);
                            Device.SetDongleConnect();
                        }
                    }

                    UCNA.WriteLog("Set the Sensor page UI...");
                    // Rebuilds the Sensor page from MouseData, which must be loaded by now. The
                    // call order above guarantees this.
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        UILoadDataFromProfile();
                    }));
                    UCNA.WriteLog("Finish");

                    UCNA.WriteLog("Set the Button page UI...");
                    // The Button page always starts on the first button after a switch, selecting
                    // its radio button and loading code 0xB0.
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        RadioButton_ButtonSetting1.IsChecked = true;
                        UILoadDataFromProfile_Button(0xB0);
                    }));
                    UCNA.WriteLog("Finish");

                    // Resumes DPI polling now that the new profile's data and UI are consistent.
                    ReadFeedbackData = true;

                    Profilechange = false;
                }
            }
            catch (System.Threading.ThreadAbortException)
            {
                UCNA.WriteLog("ComboBox_Profile_Change Thread Abort");
            }
            catch (Exception ex)
            {
                UCNA.WriteLog(string.Format("\n\n\t[ ERROR ]\n\tFunction : ComboBox_Profile_Change\n\tInnerException : {0}\n\tSource : {1}\n\tMessage : {2}\n", ex.InnerException, ex.Source, ex.Message));
            }
            finally
            {
                // The loading popup stays up while Thread_Reset is alive, so a reset in progress
                // keeps its own indicator.
                this.Dispatcher.Invoke(new Action(() =>
                {
                    if (Thread_Reset == null || !Thread_Reset.IsAlive)
                    {
                        UI_Popup_LoadImage.Visibility = Visibility.Hidden;
                    }
                }));

                UCNA.WriteLog("--------------------------------------------------------");

                UCNA.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "");
            }
        }
        /// <summary>
        /// Lets the time text boxes accept digits only. bPressShift is set here and cleared in
        /// TextBox_PreviewKeyUp, so Shift plus 1 (which would type "!") is blocked. Top-row and
        /// numpad digits, IME-processed numpad digits, Back, Delete, Left and Right pass. Every
        /// other key, including Tab, is swallowed.
        /// </summary>
        private void TextBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.LeftShift || e.Key == Key.RightShift)
            {
                bPressShift = true;
            }

            if (bPressShift == false)
            {
                if (
                    (e.Key >= Key.D0 && e.Key <= Key.D9) ||
                    (e.Key >= Key.NumPad0 && e.Key <= Key.NumPad9) ||
                    (e.ImeProcessedKey >= Key.NumPad0 && e.ImeProcessedKey <= Key.NumPad9) ||
                    (e.Key == Key.Back || e.Key == Key.Delete || e.Key == Key.Left || e.Key == Key.Right)
                  )
                {
                    return;
                }
            }

            e.Handled = true;
        }
        /// <summary>
        /// Blocks paste, copy and cut so text cannot enter the box without going through the key
        /// filter.
        /// </summary>
        private void TextBox_PreviewExecuted_CtrlV(object sender, ExecutedRoutedEventArgs e)
        {
            if (e.Command == ApplicationCommands.Paste || e.Command == ApplicationCommands.Copy || e.Command == ApplicationCommands.Cut)
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Marking the right-button release as handled keeps the context menu from opening, which
        /// closes the menu route to paste.
        /// </summary>
        private void TextBox_PreviewMouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// Releasing either Shift key re-enables digit entry in TextBox_PreviewKeyDown.
        /// </summary>
        private void TextBox_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.LeftShift || e.Key == Key.RightShift)
            {
                bPressShift = false;
            }
        }

        /// <summary>
        /// Creates a per-model folder named GearPath followed by the MouseType name, for example
        /// GearPath + "GM31W_Mouse". No separator is inserted, so GearPath is expected to end with
        /// one.
        /// </summary>
        private void DirectoryDetect()
        {
            if (Directory.Exists(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString()) == false)
            {
                Directory.CreateDirectory(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString());
            }
        }

        /// <summary>
        /// Shows the Button page and its Apply button and stops DPI polling while it is visible.
        /// The macro record box and rename box come back only if the macro editor was left open or
        /// the action selector is on entry 4.
        /// </summary>
        private void RadioButton_Buttons_Checked(object sender, RoutedEventArgs e)
        {
            ReadFeedbackData = false;

            Canvas_Button.Visibility = Visibility.Visible;
            Canvas_Sensor.Visibility = Visibility.Hidden;
            Canvas_POWER.Visibility = Visibility.Hidden;

            Button_Apply.Visibility = Visibility.Visible;
            Sensor_Apply.Visibility = Visibility.Hidden;
            Macro_Apply.Visibility = Visibility.Hidden;
            POWER_Apply.Visibility = Visibility.Hidden;

            if (Canvas_MacroSetting.Visibility == Visibility.Visible)
            {
                CheckBox_MacroRecord.Visibility = Visibility.Visible;
            }
            if (ComboBox_ActionsSelector.SelectedIndex == 4)
            {
                CheckBox_RenameMacro.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Shows the Sensor page, hides every macro control, and turns DPI polling back on so the
        /// stage display follows the device.
        /// </summary>
        private void RadioButton_Sensor_Checked(object sender, RoutedEventArgs e)
        {
            Canvas_Button.Visibility = Visibility.Hidden;
            Canvas_Sensor.Visibility = Visibility.Visible;
            Canvas_POWER.Visibility = Visibility.Hidden;

            Button_Apply.Visibility = Visibility.Hidden;
            Sensor_Apply.Visibility = Visibility.Visible;
            Macro_Apply.Visibility = Visibility.Hidden;
            POWER_Apply.Visibility = Visibility.Hidden;

            CheckBox_RenameMacro.Visibility = Visibility.Hidden;
            CheckBox_MacroRecord.Visibility = Visibility.Hidden;
            Canvas_MacroSetting.Visibility = Visibility.Hidden;

            ReadFeedbackData = true;
        }

        /// <summary>
        /// Shows the Power page. ReadFeedbackData is not touched, so polling keeps whatever state
        /// the previous page left.
        /// </summary>
        private void RadioButton_Power_Checked(object sender, RoutedEventArgs e)
        {
            Canvas_Button.Visibility = Visibility.Hidden;
            Canvas_Sensor.Visibility = Visibility.Hidden;
            Canvas_POWER.Visibility = Visibility.Visible;

            Button_Apply.Visibility = Visibility.Hidden;
            Sensor_Apply.Visibility = Visibility.Hidden;
            Macro_Apply.Visibility = Visibility.Hidden;
            POWER_Apply.Visibility = Visibility.Visible;

            CheckBox_RenameMacro.Visibility = Visibility.Hidden;
            CheckBox_MacroRecord.Visibility = Visibility.Hidden;
            Canvas_MacroSetting.Visibility = Visibility.Hidden;
        }

        internal void TextBox_SelectionChanged(object sender, RoutedEventArgs e)
        {
            ChangeCaretPos(sender as TextBox);
        }

        /// <summary>
        /// Positions Border_Caret over the text box's caret on Canvas_PopContent.
        /// GetRectFromCharacterIndex returns an empty rect with infinite coordinates when no layout
        /// is available, and then nothing moves. The border is 8 units shorter than the line and
        /// starts 4 below its top. For example, a line height of 24 gives a 16-unit caret centred
        /// on the line. It is made visible only while a box has focus.
        /// </summary>
        private void ChangeCaretPos(TextBox TextBoxBuffer)
        {
            Rect_Caret = TextBoxBuffer.GetRectFromCharacterIndex(TextBoxBuffer.CaretIndex);

            if (!(Double.IsInfinity(Rect_Caret.X) || Double.IsInfinity(Rect_Caret.Y)))
            {
                if (GetTextBoxFocus == true && Border_Caret.Visibility != Visibility.Visible)
                {
                    Border_Caret.Visibility = Visibility.Visible;
                }

                Point_Caret = TextBoxBuffer.TranslatePoint(new Point(0, 0), DataCenter._GM31_GM31W.Canvas_PopContent);
                Border_Caret.Height = Rect_Caret.Height - 8;
                Border_Caret.Margin = new Thickness(Point_Caret.X + Rect_Caret.X, Point_Caret.Y + Rect_Caret.Y + 4, 0, 0);
            }
        }

        internal void TextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            GetTextBoxFocus = true;
        }

        /// <summary>
        /// Hides the custom caret when focus leaves. ChangeCaretPos shows it again only after
        /// GetTextBoxFocus is set by TextBox_GotFocus.
        /// </summary>
        internal void TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            GetTextBoxFocus = false;
            Border_Caret.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// One-shot DPI stage refresh for all three models, bracketed by the same sync start and
        /// clear used in the profile switch. Illumination_Status is true only while it runs.
        /// </summary>
        public void Illumination()
        {

            switch (DataCenter._MainWindow.MouseType)
            {
                case MainWindow.EnumMouseType.GM31:
                    DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "0D31");
                    break;

                case MainWindow.EnumMouseType.GM31W_Mouse:
                    DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "0D3B");
                    break;

                case MainWindow.EnumMouseType.GM31W_Dongle:
                    DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "0D3C");
                    break;
            }

            Illumination_Status = true;
            Re_Illumination = false;

            if (DataCenter._MainWindow.MouseType == MainWindow.EnumMouseType.GM31 ||
                DataCenter._MainWindow.MouseType == MainWindow.EnumMouseType.GM31W_Mouse ||
                DataCenter._MainWindow.MouseType == MainWindow.EnumMouseType.GM31W_Dongle)
            {
                // Skipped during a profile switch or while the Buttons page is shown, since both
                // clear ReadFeedbackData.
                if (ReadFeedbackData == true)
                {
                    //Set DPI Stage UI
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        // Reads the sensor state, then adopts the device's current stage if it
                        // differs. For example, with DPILevel 1 and DPILevel_cur 3, the UI moves
                        // to stage 3 and both DPILevel and DPILevel_temp become 3. DPIData_temp is
                        // reassigned from DPIData, dropping any pending edit.
                        DataCenter._MainWindow.Device_Mouse_GM31_GM31W.GetSensor();

                        if (DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].DPILevel_cur != DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].DPILevel)
                        {
                            SetDPIStageUI(DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].DPILevel_cur);
                            DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].DPILevel = DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].DPILevel_temp = DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].DPILevel_cur;
                            DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].DPIData_temp = DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].DPIData;
                        }

                    }));
                }
            }

            Illumination_Status = false;

            DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "");
        }

        /// <summary>
        /// Polls the DPI stage once a second for as long as MouseType stays GM31. Because it loops
        /// and sleeps, it blocks the calling thread, and run on the UI thread it would freeze the
        /// window. Each pass does the same stage comparison as Illumination, gated by
        /// ReadFeedbackData.
        /// </summary>
        public void Illumination_Loop()
        {
            while (DataCenter._MainWindow.MouseType == MainWindow.EnumMouseType.GM31)
            {
                if (ReadFeedbackData == true)
                {
                    //Set DPI Stage UI
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        DataCenter._MainWindow.Device_Mouse_GM31_GM31W.GetSensor();

                        if (DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].DPILevel_cur != DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].DPILevel)
                        {
                            SetDPIStageUI(DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].DPILevel_cur);
                            DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].DPILevel = DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].DPILevel_temp = DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].DPILevel_cur;
                            DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].DPIData_temp = DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].DPIData;
                        }

                    }));
                }

                System.Threading.Thread.Sleep(1000);
            }

            // After the model changes, the input-reading thread is aborted and released only if
            // the device is no longer connected.
            if (DataCenter._MainWindow.Device_Mouse_GM31_GM31W.IsDeviceConnect() == false)
            {
                if (DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Thread_ReadInput != null)
                {
                    DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Thread_ReadInput.Abort();
                    DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Thread_ReadInput = null;
                }
            }
        }
        /// <summary>
        /// Runs after MouseEnter has stored radioButton, path and Line for the clicked button. If
        /// CheckButtonL returns false, the selection stays on the previous button.
        /// </summary>
        private void RadioButton_ButtonSetting_Checked(object sender, RoutedEventArgs e)
        {
            if (CheckButtonL() == true)
            {
                // Leaves the macro editor through the Back handler before switching buttons, so
                // the editor does not stay open for the wrong button.
                if (Canvas_MacroSetting.Visibility == Visibility.Visible)
                {
                    Button_Back_Click(null, null);
                    Canvas_MacroSetting.Visibility = Visibility.Hidden;
                    CheckBox_MacroRecord.Visibility = Visibility.Hidden;
                }

                // The radio button's position among the first five entries of Dict_RadioToPath
                // gives its code: the third entry gives 0xB2. The dictionary must hold at least
                // five entries, or ElementAt throws.
                for (int i = 0; i < 5; i++)
                {
                    if (radioButton == Dict_RadioToPath.ElementAt(i).Key)
                    {
                        DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Temp_ButtonNumber = (byte)(0xB0 + i);
                    }
                }

                // These become the selected button's elements, which the Unchecked handler and the
                // refusal branch below use later.
                radioButton_Checked = radioButton;
                path_Checked = path;
                Line_Check = Line;

                // Highlight colours by UI_Platform: 3 and 4 share one colour, 10, 11 and 12 each
                // have their own, and every other value gets the default. The fill is the
                // translucent version (alpha 30 or 77 of 255) of the opaque stroke and line
                // colour. The same table appears in the refusal branch and in MouseEnter, so all
                // three must change together.
                if (DataCenter.PlatformInfo.UI_Platform == 3 || DataCenter.PlatformInfo.UI_Platform == 4)
                {
                    path.Fill = new SolidColorBrush(Color.FromArgb((byte)30, (byte)126, (byte)87, (byte)197));
                    path.Stroke = new SolidColorBrush(Color.FromRgb((byte)126, (byte)87, (byte)197));
                    Line.Fill = new SolidColorBrush(Color.FromRgb((byte)126, (byte)87, (byte)197));
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 10)
                {
                    path.Fill = new SolidColorBrush(Color.FromArgb((byte)77, (byte)149, (byte)59, (byte)59));
                    path.Stroke = new SolidColorBrush(Color.FromRgb((byte)149, (byte)59, (byte)59));
                    Line.Fill = new SolidColorBrush(Color.FromRgb((byte)149, (byte)59, (byte)59));
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 11)
                {
                    path.Fill = new SolidColorBrush(Color.FromArgb((byte)77, (byte)238, (byte)153, (byte)26));
                    path.Stroke = new SolidColorBrush(Color.FromRgb((byte)238, (byte)153, (byte)26));
                    Line.Fill = new SolidColorBrush(Color.FromRgb((byte)238, (byte)153, (byte)26));
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 12)
                {
                    path.Fill = new SolidColorBrush(Color.FromArgb((byte)77, (byte)232, (byte)81, (byte)151));
                    path.Stroke = new SolidColorBrush(Color.FromRgb((byte)232, (byte)81, (byte)151));
                    Line.Fill = new SolidColorBrush(Color.FromRgb((byte)232, (byte)81, (byte)151));
                }
                else
                {
                    path.Fill = new SolidColorBrush(Color.FromArgb((byte)77, (byte)235, (byte)44, (byte)67));
                    path.Stroke = new SolidColorBrush(Color.FromArgb((byte)255, (byte)235, (byte)44, (byte)67));
                    Line.Fill = new SolidColorBrush(Color.FromRgb((byte)235, (byte)44, (byte)67));
                }

                // ButtonNumber is committed only after the checks pass and then drives the button
                // page reload.
                DataCenter._MainWindow.Device_Mouse_GM31_GM31W.ButtonNumber = DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Temp_ButtonNumber;
                UILoadDataFromProfile_Button(DataCenter._MainWindow.Device_Mouse_GM31_GM31W.ButtonNumber);
            }
            else
            {
                // Refusal path: re-highlights the previously selected button and resets
                // Temp_ButtonNumber to it. The pending choice is dropped and the Button page keeps
                // its data.
                if (DataCenter.PlatformInfo.UI_Platform == 3 || DataCenter.PlatformInfo.UI_Platform == 4)
                {
                    path_Checked.Fill = new SolidColorBrush(Color.FromArgb((byte)30, (byte)126, (byte)87, (byte)197));
                    path_Checked.Stroke = new SolidColorBrush(Color.FromRgb((byte)126, (byte)87, (byte)197));
                    Line_Check.Fill = new SolidColorBrush(Color.FromRgb((byte)126, (byte)87, (byte)197));
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 10)
                {
                    path_Checked.Fill = new SolidColorBrush(Color.FromArgb((byte)77, (byte)149, (byte)59, (byte)59));
                    path_Checked.Stroke = new SolidColorBrush(Color.FromRgb((byte)149, (byte)59, (byte)59));
                    Line_Check.Fill = new SolidColorBrush(Color.FromRgb((byte)149, (byte)59, (byte)59));
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 11)
                {
                    path_Checked.Fill = new SolidColorBrush(Color.FromArgb((byte)77, (byte)238, (byte)153, (byte)26));
                    path_Checked.Stroke = new SolidColorBrush(Color.FromRgb((byte)238, (byte)153, (byte)26));
                    Line_Check.Fill = new SolidColorBrush(Color.FromRgb((byte)238, (byte)153, (byte)26));
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 12)
                {
                    path_Checked.Fill = new SolidColorBrush(Color.FromArgb((byte)77, (byte)232, (byte)81, (byte)151));
                    path_Checked.Stroke = new SolidColorBrush(Color.FromRgb((byte)232, (byte)81, (byte)151));
                    Line_Check.Fill = new SolidColorBrush(Color.FromRgb((byte)232, (byte)81, (byte)151));
                }
                else
                {
                    path_Checked.Fill = new SolidColorBrush(Color.FromArgb((byte)77, (byte)235, (byte)44, (byte)67));
                    path_Checked.Stroke = new SolidColorBrush(Color.FromArgb((byte)255, (byte)235, (byte)44, (byte)67));
                    Line_Check.Fill = new SolidColorBrush(Color.FromRgb((byte)235, (byte)44, (byte)67));
                }

                DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Temp_ButtonNumber = DataCenter._MainWindow.Device_Mouse_GM31_GM31W.ButtonNumber;       
            }
        }
        /// <summary>
        /// Removes the highlight from whatever path_Checked and Line_Check last referred to, with a
        /// fully transparent fill and stroke and a grey line.
        /// </summary>
        private void RadioButton_ButtonSetting_Unchecked(object sender, RoutedEventArgs e)
        {
            path_Checked.Fill = new SolidColorBrush(Color.FromArgb((byte)0, (byte)255, (byte)255, (byte)255));
            path_Checked.Stroke = new SolidColorBrush(Color.FromArgb((byte)0, (byte)255, (byte)255, (byte)255));
            Line_Check.Fill = new SolidColorBrush(Color.FromRgb((byte)85, (byte)94, (byte)107));
        }

        /// <summary>
        /// Records the hovered radio button and its path and line for the Checked handler, then
        /// shows the hover highlight. A sender that is missing from either dictionary makes the
        /// lookup throw KeyNotFoundException.
        /// </summary>
        private void RadioButton_ButtonSetting_MouseEnter(object sender, MouseEventArgs e)
        {
            radioButton = sender as RadioButton;
            path = Dict_RadioToPath[radioButton];
            Line = Dict_RadioToLine[radioButton];

            if (DataCenter.PlatformInfo.UI_Platform == 3 || DataCenter.PlatformInfo.UI_Platform == 4)
            {
                path.Fill = new SolidColorBrush(Color.FromArgb((byte)30, (byte)126, (byte)87, (byte)197));
                path.Stroke = new SolidColorBrush(Color.FromRgb((byte)126, (byte)87, (byte)197));
                Line.Fill = new SolidColorBrush(Color.FromRgb((byte)126, (byte)87, (byte)197));
            }
            else if (DataCenter.PlatformInfo.UI_Platform == 10)
            {
                path.Fill = new SolidColorBrush(Color.FromArgb((byte)77, (byte)149, (byte)59, (byte)59));
                path.Stroke = new SolidColorBrush(Color.FromRgb((byte)149, (byte)59, (byte)59));
                Line.Fill = new SolidColorBrush(Color.FromRgb((byte)149, (byte)59, (byte)59));
            }
            else if (DataCenter.PlatformInfo.UI_Platform == 11)
            {
                path.Fill = new SolidColorBrush(Color.FromArgb((byte)77, (byte)238, (byte)153, (byte)26));
                path.Stroke = new SolidColorBrush(Color.FromRgb((byte)238, (byte)153, (byte)26));
                Line.Fill = new SolidColorBrush(Color.FromRgb((byte)238, (byte)153, (byte)26));
            }
            else if (DataCenter.PlatformInfo.UI_Platform == 12)
            {
                path.Fill = new SolidColorBrush(Color.FromArgb((byte)77, (byte)232, (byte)81, (byte)151));
                path.Stroke = new SolidColorBrush(Color.FromRgb((byte)232, (byte)81, (byte)151));
                Line.Fill = new SolidColorBrush(Color.FromRgb((byte)232, (byte)81, (byte)151));
            }
            else
            {
                path.Fill = new SolidColorBrush(Color.FromArgb((byte)77, (byte)235, (byte)44, (byte)67));
                path.Stroke = new SolidColorBrush(Color.FromArgb((byte)255, (byte)235, (byte)44, (byte)67));
                Line.Fill = new SolidColorBrush(Color.FromRgb((byte)235, (byte)44, (byte)67));
            }
        }
    }
}
