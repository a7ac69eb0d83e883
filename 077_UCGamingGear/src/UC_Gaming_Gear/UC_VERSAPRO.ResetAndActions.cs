/*
 * Holds the Gear Mode tab display, panel close, device reset and the mapping from
 * button-assignment combo boxes to the byte codes stored for the selected button of the current
 * profile. Each ButtonFunction_* method turns a combo selection into a code, and
 * ModifyButtonData_New writes that code into PELRAVELProtocol_ButtonData_Temp at slot ButtonNumber
 * % 176 of the profile picked by Profile. A reset runs ResetClick on a background thread. That
 * thread sends the device commands, blanks the profile and macro names, saves them, then moves
 * every control change onto the UI thread through Dispatcher.Invoke. The shared flags
 * ReadFeedbackData, IsReset, bReset and firstload are switched around these steps so that
 * selection handlers don't write button data while the reset sets the combo boxes itself.
 */
using CS_CommonAPI;
using RawInput_dll;
using SharpDX.XInput;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Web.Script.Serialization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using IOPath = System.IO.Path;

namespace UC_Gaming_Gear
{
    public partial class UC_VERSAPRO : System.Windows.Controls.UserControl
    {
        #region GearMode

        /// <summary>
        /// Reads GearMode of the current profile and highlights the matching mode button, its line
        /// and its instruction text with the focus brush. Mode 3 also greys out and disables the
        /// angle-snap option, while the other modes enable it. A second, independent block then
        /// shows only the Gear Mode canvas and its Apply button, and sets ReadFeedbackData back to
        /// true.
        /// </summary>
        private void RadioButton_GearMode_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                // MouseData is indexed by Profile. An index out of range throws, the catch at the
                // end of this block logs it, and the highlighting is skipped, but the canvas
                // switch below still runs.
                switch (DataCenter._MainWindow.Device_Mouse_VERSAPROW.MouseData[(int) DataCenter._MainWindow.Device_Mouse_VERSAPROW.Profile].GearMode)
                {
                    // Any GearMode other than 1, 2 or 3 (for example 0) takes this branch, which
                    // does the same work as case 2.
                    default:
                        this.Dispatcher.Invoke(delegate
                        {
                            bool valueOrDefault = UI_GearMode_Mode2_Button.IsChecked.GetValueOrDefault();
                            // The focus brush is applied only when the matching button is already
                            // checked. Otherwise the button is checked instead and no colour is
                            // set in this pass.
                            if (valueOrDefault)
                            {
                                // TryFindResource returns null for a missing key, and casting null
                                // to SolidColorBrush gives null, so a missing resource clears the
                                // brush instead of throwing.
                                UI_GearMode_Mode2_Line.Background = (SolidColorBrush) TryFindResource("Color_GG_GearModeMode_ToggleButton_Foreground_Focus");
                                UI_GearMode_Mode2_Button.Foreground = (SolidColorBrush) TryFindResource("Color_GG_GearModeMode_ToggleButton_Foreground_Focus");
                                UI_GearII_instructions.Foreground = (SolidColorBrush) TryFindResource("Color_GG_GearModeMode_ToggleButton_Foreground_Focus");
                            }
                            else
                            {
                                UI_GearMode_Mode2_Button.IsChecked = new bool?(true);
                            }

                            Textbolck_AngleSnap.Style = (Style) TryFindResource("Gaming_Style_Sensor");
                            CheckBox_AngleSnap.IsEnabled = true;
                        });
                        break;
                    case 1:
                        this.Dispatcher.Invoke(delegate
                        {
                            bool valueOrDefault = UI_GearMode_Mode1_Button.IsChecked.GetValueOrDefault();
                            if (valueOrDefault)
                            {
                                UI_GearMode_Mode1_Line.Background = (SolidColorBrush) TryFindResource("Color_GG_GearModeMode_ToggleButton_Foreground_Focus");
                                UI_GearMode_Mode1_Button.Foreground = (SolidColorBrush) TryFindResource("Color_GG_GearModeMode_ToggleButton_Foreground_Focus");
                                UI_GearI_instructions.Foreground = (SolidColorBrush) TryFindResource("Color_GG_GearModeMode_ToggleButton_Foreground_Focus");
                            }
                            else
                            {
                                UI_GearMode_Mode1_Button.IsChecked = new bool?(true);
                            }

                            Textbolck_AngleSnap.Style = (Style) TryFindResource("Gaming_Style_Sensor");
                            CheckBox_AngleSnap.IsEnabled = true;
                        });
                        break;
                    case 2:
                        this.Dispatcher.Invoke(delegate
                        {
                            bool valueOrDefault = UI_GearMode_Mode2_Button.IsChecked.GetValueOrDefault();
                            if (valueOrDefault)
                            {
                                UI_GearMode_Mode2_Line.Background = (SolidColorBrush) TryFindResource("Color_GG_GearModeMode_ToggleButton_Foreground_Focus");
                                UI_GearMode_Mode2_Button.Foreground = (SolidColorBrush) TryFindResource("Color_GG_GearModeMode_ToggleButton_Foreground_Focus");
                                UI_GearII_instructions.Foreground = (SolidColorBrush) TryFindResource("Color_GG_GearModeMode_ToggleButton_Foreground_Focus");
                            }
                            else
                            {
                                UI_GearMode_Mode2_Button.IsChecked = new bool?(true);
                            }

                            Textbolck_AngleSnap.Style = (Style) TryFindResource("Gaming_Style_Sensor");
                            CheckBox_AngleSnap.IsEnabled = true;
                        });
                        break;
                    case 3:
                        this.Dispatcher.Invoke(delegate
                        {
                            bool valueOrDefault = UI_GearMode_Mode3_Button.IsChecked.GetValueOrDefault();
                            if (valueOrDefault)
                            {
                                UI_GearMode_Mode3_Line.Background = (SolidColorBrush) TryFindResource("Color_GG_GearModeMode_ToggleButton_Foreground_Focus");
                                UI_GearMode_Mode3_Button.Foreground = (SolidColorBrush) TryFindResource("Color_GG_GearModeMode_ToggleButton_Foreground_Focus");
                                UI_GearIII_instructions.Foreground = (SolidColorBrush) TryFindResource("Color_GG_GearModeMode_ToggleButton_Foreground_Focus");
                            }
                            else
                            {
                                UI_GearMode_Mode3_Button.IsChecked = new bool?(true);
                            }

                            // Gear mode 3 is the only case that swaps in the disabled sensor style
                            // and turns the angle-snap check box off.
                            Textbolck_AngleSnap.Style = (Style) TryFindResource("Gaming_Style_Sensor_Disable");
                            CheckBox_AngleSnap.IsEnabled = false;
                        });
                        break;
                }
            }
            catch (Exception ex)
            {
                // Concatenating a null InnerException yields an empty string, so the log line is
                // still built when there is no inner exception.
                DataCenter._MainWindow.ErrorLogMessagePrint("\n\n\t[ ERROR ]\n\tFunction : RadioButton_GearMode_Checked\n\tInnerException : " + ex.InnerException + "\n\tSource : " + ex.Source + "\n\tMessage : " + ex.Message + "\n");
            }

            // This is a separate try so a failure in the highlighting cannot stop the tab from
            // switching to Gear Mode.
            try
            {
                Canvas_Button.Visibility = Visibility.Hidden;
                Canvas_Sensor.Visibility = Visibility.Hidden;
                Canvas_GearMode.Visibility = Visibility.Visible;
                Canvas_POWER.Visibility = Visibility.Hidden;

                Button_Apply.Visibility = Visibility.Hidden;
                Sensor_Apply.Visibility = Visibility.Hidden;
                POWER_Apply.Visibility = Visibility.Hidden;
                GearMode_Apply.Visibility = Visibility.Visible;
                Macro_Apply.Visibility = Visibility.Hidden;

                CheckBox_RenameMacro.Visibility = Visibility.Hidden;
                CheckBox_MacroRecord.Visibility = Visibility.Hidden;
                Canvas_MacroSetting.Visibility = Visibility.Hidden;


                // ResetClick clears this flag for its duration. Opening this tab turns it back on.
                ReadFeedbackData = true;
            }
            catch (Exception ex2)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint("\n\n\t[ ERROR ]\n\tFunction : RadioButton_GearMode_Checked UI\n\tInnerException : " + ex2.InnerException + "\n\tSource : " + ex2.Source + "\n\tMessage : " + ex2.Message + "\n");
            }
        }

        #endregion

        /// <summary>
        /// Empties the main canvas, hides the popup grid, sends the DPI-sync LED command with an
        /// empty argument and marks both device and mouse type as Error. It then stops the mouse
        /// thread.
        /// </summary>
        private void Button_Close_Click(object sender, RoutedEventArgs e)
        {
            DataCenter._MainWindow.Canvas_Main.Children.Clear();
            DataCenter._MainWindow.grid_pop_window.Visibility = Visibility.Hidden;
            DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "");

            // With MouseType set to Error, a later ResetClick matches neither switch case and
            // sends no Reset command.
            DataCenter._MainWindow.DeviceType = MainWindow.EnumDeviceType.Error;
            DataCenter._MainWindow.MouseType = MainWindow.EnumMouseType.Error;

            if (DataCenter._MainWindow.Thread_Mouse != null)
            {
                if (DataCenter._MainWindow.Thread_Mouse.IsAlive)
                {
                    // The thread is aborted only while alive, and the reference is always dropped
                    // so that the next open starts from null.
                    DataCenter._MainWindow.Thread_Mouse.Abort();
                }
                DataCenter._MainWindow.Thread_Mouse = null;
            }
        }

        #region Macro

        /// <summary>
        /// Zeroes the macro step counter and empties both macro lists held by HookHandle.
        /// </summary>
        private void Button_Clear_Click(object sender, RoutedEventArgs e)
        {
            HookHandle.Mouse_MacroCount = 0;
            // The list view is pointed at the step list before it is cleared, so the view shows
            // that same list object, now empty.
            ListView_MacroSetting.ItemsSource = HookHandle.Mouse_MacroAllStepList;
            HookHandle.Mouse_MacroAllStepList.Clear();
            HookHandle.Mouse_myStringLists.Clear();
        }

        #endregion
        /// <summary>
        /// Shows the loading popup, leaves the macro editor if it is open, stops feedback reading
        /// and runs ResetClick on a new highest-priority thread. A reset still running from an
        /// earlier click is aborted first, so at most one reset thread remains referenced.
        /// </summary>
        private void Button_Reset_Click(object sender, RoutedEventArgs e)
        {
            DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Visible;
            if (Canvas_MacroSetting.Visibility == Visibility.Visible)
            {
                // Closing the macro editor first means the reset starts from the normal button
                // view.
                Button_Back_Click(sender, e);
            }
            ReadFeedbackData = false;
            if (Thread_Reset == null)
            {
                Thread_Reset = new Thread(new ThreadStart(ResetClick));
                Thread_Reset.Priority = ThreadPriority.Highest;
                Thread_Reset.Start();
                return;
            }
            if (Thread_Reset.IsAlive)
            {
                Thread_Reset.Abort();
            }
            Thread_Reset = new Thread(new ThreadStart(ResetClick));
            Thread_Reset.Priority = ThreadPriority.Highest;
            Thread_Reset.Start();
        }

        /// <summary>
        /// Runs on the reset thread, which is why every control access below goes through
        /// Dispatcher.Invoke. The order of work is: device reset, then save, then disable remote
        /// control, then the three low-battery OSD resets, then UI defaults, then name data, then
        /// profile reload, and finally return to the Buttons tab. IsReset is true for the whole
        /// run.
        /// </summary>
        private void ResetClick()
        {
            DataCenter._MainWindow.ProgramLogMessagePrint("========================================================");
            DataCenter._MainWindow.ProgramLogMessagePrint("Device Reset");
            // While IsReset is true, the Multimedia and DPI button selection handlers skip
            // writing, so setting their combo boxes to 0 below changes no button data.
            IsReset = true;

            DataCenter._MainWindow.ProgramLogMessagePrint("Send Reset command");
            // Only the wireless mouse and dongle types send Reset, with true for the dongle. Any
            // other MouseType sends nothing here but still reaches Save.
            switch (DataCenter._MainWindow.MouseType)
            {
                case MainWindow.EnumMouseType.VERSAPRO_WIRELESS_Mouse:
                    DataCenter._MainWindow.Device_Mouse_VERSAPROW.Reset(false);
                    break;
                case MainWindow.EnumMouseType.VERSAPRO_WIRELESS_Dongle:
                    DataCenter._MainWindow.Device_Mouse_VERSAPROW.Reset(true);
                    break;
            }
            // The 50 ms and 100 ms pauses space the reset, save and remote-control commands apart
            // on the device.
            Thread.Sleep(50);
            DataCenter._MainWindow.ProgramLogMessagePrint("Finish");
            DataCenter._MainWindow.ProgramLogMessagePrint("Save current setting");
            DataCenter._MainWindow.Device_Mouse_VERSAPROW.Save();
            Thread.Sleep(100);
            DataCenter._MainWindow.ProgramLogMessagePrint("Finish");
            DataCenter._MainWindow.Device_Mouse_VERSAPROW.DisableRemoteControl();

            #region Reset Low battery OSD
            DataCenter._MainWindow.ProgramLogMessagePrint("Reset Low battery OSD");
            // Counts down, calling ResetLowBatteryOSD with 3, 2 and then 1.
            for (int j = 3; j > 0; j--)
            {
                ResetLowBatteryOSD(j);

            }
            DataCenter._MainWindow.ProgramLogMessagePrint("Finish");
            #endregion
            DataCenter._MainWindow.ProgramLogMessagePrint("Reset UI");
            this.Dispatcher.Invoke(new Action(delegate ()
            {
                // These writes raise SelectionChanged, but their handlers are gated by IsReset,
                // which is still true.
                ComboBox_1_DPIButton.SelectedIndex = 0;
                ComboBox_1_Multimedia.SelectedIndex = 0;

                #region Macro

                if (MacroSettingBorder.Visibility == Visibility.Visible)
                {

                    MacroSettingBorder.Visibility = Visibility.Hidden;
                    // Hiding the macro settings border also restores StackPanel_Rename to the
                    // z-index kept in Zindex_temp.
                    System.Windows.Controls.Panel.SetZIndex(StackPanel_Rename, Zindex_temp);
                }
                #endregion
            }));

            this.Dispatcher.Invoke(delegate
            {
                radioButton_Checked.IsChecked = new bool?(false);
            });
            this.Dispatcher.Invoke(new Action(delegate ()
            {
                // The combo box is detached before the name arrays are rewritten. An array sends
                // no change notifications, so binding it again below is what makes the new strings
                // appear.
                ComboBox_Profile.ItemsSource = null;
            }));

            // The stored names are blanked, while the shown names get defaults. For i = 0 the
            // shown name is the T_String_Profile_ resource text followed by " 1". If that resource
            // is missing, the as-cast gives null and the name is just " 1".
            for (int i = 0; i < DataCenter._MainWindow.Device_Mouse_VERSAPROW.DeviceNameData.ProfileName.Length; i++)
            {
                DataCenter._MainWindow.Device_Mouse_VERSAPROW.DeviceNameData.ProfileName[i] = "";
            }

            for (int i = 0; i < DataCenter._MainWindow.Device_Mouse_VERSAPROW.DeviceNameData_Show.ProfileName.Length; i++)
            {
                DataCenter._MainWindow.Device_Mouse_VERSAPROW.DeviceNameData_Show.ProfileName[i] = (TryFindResource("T_String_Profile_") as string) + " " + (i + 1);
            }

            #region Macro

            // Macro names follow the same rule: blank stored names, and numbered defaults from
            // T_String_Macro_ for display.
            for (int i = 0; i < DataCenter._MainWindow.Device_Mouse_VERSAPROW.DeviceNameData.MacroName.Length; i++)
            {
                DataCenter._MainWindow.Device_Mouse_VERSAPROW.DeviceNameData.MacroName[i] = "";
            }

            for (int i = 0; i < DataCenter._MainWindow.Device_Mouse_VERSAPROW.DeviceNameData_Show.MacroName.Length; i++)
            {
                DataCenter._MainWindow.Device_Mouse_VERSAPROW.DeviceNameData_Show.MacroName[i] = (TryFindResource("T_String_Macro_") as string) + " " + (i + 1);
            }

            #endregion

            // Only DeviceNameData, the blanked names, is persisted, under a key built from the
            // MouseType name. The shown defaults are rebuilt on each reset and are not saved here.
            NameDataManagement.SaveNameData(DataCenter._MainWindow.MouseType.ToString(), DataCenter._MainWindow.Device_Mouse_VERSAPROW.DeviceNameData);

            this.Dispatcher.Invoke(new Action(delegate ()
            {
                // bReset stops ComboBox_MacroSwitch_SelectionChanged from writing a macro number
                // while the macro list is rebound and its selection set.
                bReset = true;
                ComboBox_Profile.ItemsSource = DataCenter._MainWindow.Device_Mouse_VERSAPROW.DeviceNameData_Show.ProfileName;
                // Going through -1 before 0 forces a SelectionChanged even when index 0 was
                // already selected, so the profile-change logic always runs.
                ComboBox_Profile.SelectedIndex = -1;
                ComboBox_Profile.SelectedIndex = 0;

                #region Macro

                ComboBox_MacroSwitch.ItemsSource = null;
                ComboBox_MacroSwitch.ItemsSource = DataCenter._MainWindow.Device_Mouse_VERSAPROW.DeviceNameData_Show.MacroName;
                ComboBox_MacroSwitch.SelectedIndex = 0;
                #endregion
   
                bReset = false;
            }));
            // The loop polls every 200 ms until Thread_Profile finishes. It needs Thread_Profile
            // to be non-null by this point.
            DirectoryDetect();

            while (Thread_Profile.IsAlive)
            {
                Thread.Sleep(200);
            }
            this.Dispatcher.Invoke(delegate
            {
                // The tab returns to Buttons only after the profile thread has ended, so the tab
                // shows the reloaded data.
                RadioButton_Buttons.IsChecked = new bool?(true);
            });
            this.Dispatcher.Invoke(new Action(delegate ()
            {
                DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Hidden;
                ReadFeedbackData = true;
            }));
            DataCenter._MainWindow.ProgramLogMessagePrint("Device Reset Finish");
            // IsReset is cleared only after the popup is hidden and feedback reading is back on,
            // which keeps the selection handlers gated until the end.
            IsReset = false;

        }

        /// <summary>
        /// Performs the name and UI part of ResetClick without the device Reset, Save or
        /// DisableRemoteControl commands. It is public, and it uses Dispatcher.Invoke for every
        /// control change. At the end it hides the loading popup and enables ReadFeedbackData, but
        /// it neither shows the popup nor clears that flag at the start.
        /// </summary>
        public void ResetUI()
        {
            DataCenter._MainWindow.ProgramLogMessagePrint("========================================================");
            DataCenter._MainWindow.ProgramLogMessagePrint("Device Reset");
            IsReset = true;
            #region Reset Low battery OSD
            DataCenter._MainWindow.ProgramLogMessagePrint("Reset Low battery OSD");
            // Counts down, calling ResetLowBatteryOSD with 3, 2 and then 1, the same as the device
            // reset.
            for (int j = 3; j > 0; j--)
            {
                ResetLowBatteryOSD(j);

            }
            DataCenter._MainWindow.ProgramLogMessagePrint("Finish");
            #endregion
            DataCenter._MainWindow.ProgramLogMessagePrint("Reset UI");
            this.Dispatcher.Invoke(new Action(delegate ()
            {
                ComboBox_1_DPIButton.SelectedIndex = 0;
                ComboBox_1_Multimedia.SelectedIndex = 0;
                #region Macro

                if (MacroSettingBorder.Visibility == Visibility.Visible)
                {

                    MacroSettingBorder.Visibility = Visibility.Hidden;
                    System.Windows.Controls.Panel.SetZIndex(StackPanel_Rename, Zindex_temp);
                }
                #endregion
            }));
            this.Dispatcher.Invoke(delegate
            {
                radioButton_Checked.IsChecked = new bool?(false);
            });
            this.Dispatcher.Invoke(new Action(delegate ()
            {
                ComboBox_Profile.ItemsSource = null;
            }));
            for (int i = 0; i < DataCenter._MainWindow.Device_Mouse_VERSAPROW.DeviceNameData.ProfileName.Length; i++)
            {
                DataCenter._MainWindow.Device_Mouse_VERSAPROW.DeviceNameData.ProfileName[i] = "";
            }

            for (int i = 0; i < DataCenter._MainWindow.Device_Mouse_VERSAPROW.DeviceNameData_Show.ProfileName.Length; i++)
            {
                DataCenter._MainWindow.Device_Mouse_VERSAPROW.DeviceNameData_Show.ProfileName[i] = (TryFindResource("T_String_Profile_") as string) + " " + (i + 1);
            }
            #region Macro
            for (int i = 0; i < DataCenter._MainWindow.Device_Mouse_VERSAPROW.DeviceNameData.MacroName.Length; i++)
            {
                DataCenter._MainWindow.Device_Mouse_VERSAPROW.DeviceNameData.MacroName[i] = "";
            }

            for (int i = 0; i < DataCenter._MainWindow.Device_Mouse_VERSAPROW.DeviceNameData_Show.MacroName.Length; i++)
            {
                DataCenter._MainWindow.Device_Mouse_VERSAPROW.DeviceNameData_Show.MacroName[i] = (TryFindResource("T_String_Macro_") as string) + " " + (i + 1);
            }

            #endregion

            NameDataManagement.SaveNameData(DataCenter._MainWindow.MouseType.ToString(), DataCenter._MainWindow.Device_Mouse_VERSAPROW.DeviceNameData);
            this.Dispatcher.Invoke(new Action(delegate ()
            {
                // The same bReset guard and the -1 then 0 selection trick as in ResetClick apply
                // here.
                bReset = true;
                ComboBox_Profile.ItemsSource = DataCenter._MainWindow.Device_Mouse_VERSAPROW.DeviceNameData_Show.ProfileName;
                ComboBox_Profile.SelectedIndex = -1;
                ComboBox_Profile.SelectedIndex = 0;
                #region Macro
                ComboBox_MacroSwitch.ItemsSource = null;
                ComboBox_MacroSwitch.ItemsSource = DataCenter._MainWindow.Device_Mouse_VERSAPROW.DeviceNameData_Show.MacroName;
                ComboBox_MacroSwitch.SelectedIndex = 0;
                #endregion
                bReset = false;
            }));
            DirectoryDetect();

            // The loop waits until the profile thread ends, polling every 200 ms, before switching
            // to the Buttons tab.
            while (Thread_Profile.IsAlive)
            {
                Thread.Sleep(200);
            }
            this.Dispatcher.Invoke(delegate
            {
                RadioButton_Buttons.IsChecked = new bool?(true);
            });
            this.Dispatcher.Invoke(new Action(delegate ()
            {
                DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Hidden;
                ReadFeedbackData = true;
            }));
            DataCenter._MainWindow.ProgramLogMessagePrint("Device Reset Finish");
            IsReset = false;

        }

        /// <summary>
        /// Maps the mouse-button combo index to a code. Indexes 0 to 4 give 176 to 180 (index 2
        /// gives 178). Indexes 5 and 6 give 232 and 233, 7 and 8 give 181 and 182, and 9 and 10
        /// give 185 and 186. Index -1 falls in the first branch and gives 175. Any index above 10
        /// leaves the code at 0.
        /// </summary>
        private void ButtonFunction_Buttons()
        {
            byte buttonCode = 0;
            if (ComboBox_1_MouseButton.SelectedIndex < 5)
            {
                buttonCode = (byte)(176 + ComboBox_1_MouseButton.SelectedIndex);
            }
            else if (ComboBox_1_MouseButton.SelectedIndex == 5)
            {
                buttonCode = 232;
            }
            else if (ComboBox_1_MouseButton.SelectedIndex == 6)
            {
                buttonCode = 233;
            }
            else if (ComboBox_1_MouseButton.SelectedIndex == 7)
            {
                buttonCode = 181;
            }
            else if (ComboBox_1_MouseButton.SelectedIndex == 8)
            {
                buttonCode = 182;
            }
            else if (ComboBox_1_MouseButton.SelectedIndex == 9)
            {
                buttonCode = 185;
            }
            else if (ComboBox_1_MouseButton.SelectedIndex == 10)
            {
                buttonCode = 186;
            }
            ModifyButtonData_New(buttonCode);
        }

        /// <summary>
        /// Indexes below 98 map to 4 + index, so index 0 gives 4 and index 97 gives 101. From 98 up
        /// they map to 0xA0 + (index - 98), so 98 gives 160 and 99 gives 161. Index -1 gives 3.
        /// Above index 193 (which gives 255), the unchecked byte cast wraps to 0.
        /// </summary>
        private void KeyboardFunction_Buttons()
        {
            byte buttonCode;
            int sourceIndex = ComboBox_1_KeyboardButton.SelectedIndex;

            if (sourceIndex >= 98)
            {
                buttonCode = (byte)(0xA0 + (sourceIndex - 98));
            }
            else
            {
                buttonCode = (byte)(4 + sourceIndex);
            }

            ModifyButtonData_New(buttonCode);
        }

        /// <summary>
        /// Writes the button's own ButtonNumber, truncated to a byte, as its code. The Actions
        /// selector uses this for index 0.
        /// </summary>
        public void ButtonFunction_DefaultTemp()
        {
            byte buttonDefault = (byte)DataCenter._MainWindow.Device_Mouse_VERSAPROW.ButtonNumber;
            ModifyButtonData_New(buttonDefault);
        }

        /// <summary>
        /// Writes only to the pending PELRAVELProtocol_ButtonData_Temp array of the current
        /// profile, not to PELRAVELProtocol_ButtonData. The slot is ButtonNumber % 176, so
        /// ButtonNumber 178 writes slot 2. ButtonFunction_Macro reads the same slot.
        /// </summary>
        private void ModifyButtonData_New(byte Data)
        {
            DataCenter._MainWindow.Device_Mouse_VERSAPROW.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSAPROW.Profile].PELRAVELProtocol_ButtonData_Temp[DataCenter._MainWindow.Device_Mouse_VERSAPROW.ButtonNumber % 176] = Data;
        }


        /// <summary>
        /// Checks the DPI text box against the slider limits, then copies the text into the label
        /// of every checked DPI level radio. It then stores the slider value, not the text, into
        /// DPIData_Int and DPIData_Int_temp at index DPILevel_temp of the current profile.
        /// </summary>
        private void ModifyDpiIndex_temp()
        {
            if (!int.TryParse(DPI_All_SliderValue.Text, out _))
            {
                // An empty box, or text that is not a number in Int32 range, is refilled from the
                // slider scaled by 100. The checks below compare a divided-by-100 value to DPI_Max
                // but an unscaled value to DPI_min.
                DPI_All_SliderValue.Text = (Slider_DPI_All_NEW.Value * 100.0).ToString();
            }
            else
            {
                // Integer division truncates, so "2650" and "2600" both compare as 26.
                if (Convert.ToInt32(DPI_All_SliderValue.Text) / 100 > DPI_Max)
                {
                    // Only the slider is clamped. The text keeps its value and is what the labels
                    // below receive.
                    Slider_DPI_All_NEW.Value = DPI_Max;
                }
                if (Convert.ToInt32(DPI_All_SliderValue.Text) < DPI_min)
                {
                    Slider_DPI_All_NEW.Value = DPI_min;
                }
            }
            // Each radio is checked independently, so every checked level gets the text.
            if (RadioButton_DPI_1.IsChecked.GetValueOrDefault())
            {
                Textblock_DPI_1_ALL.Text = DPI_All_SliderValue.Text;
            }
            if (RadioButton_DPI_2.IsChecked.GetValueOrDefault())
            {
                Textblock_DPI_2_ALL.Text = DPI_All_SliderValue.Text;
            }
            if (RadioButton_DPI_3.IsChecked.GetValueOrDefault())
            {
                Textblock_DPI_3_ALL.Text = DPI_All_SliderValue.Text;
            }
            if (RadioButton_DPI_4.IsChecked.GetValueOrDefault())
            {
                Textblock_DPI_4_ALL.Text = DPI_All_SliderValue.Text;
            }
            if (RadioButton_DPI_5.IsChecked.GetValueOrDefault())
            {
                Textblock_DPI_5_ALL.Text = DPI_All_SliderValue.Text;
            }
            // A chained assignment stores one value in both arrays. Convert.ToInt32 on a double
            // rounds half to even, so 2.5 becomes 2 and 3.5 becomes 4.
            DataCenter._MainWindow.Device_Mouse_VERSAPROW.MouseData[(int) DataCenter._MainWindow.Device_Mouse_VERSAPROW.Profile].DPIData_Int[(int)DataCenter._MainWindow.Device_Mouse_VERSAPROW.MouseData[(int) DataCenter._MainWindow.Device_Mouse_VERSAPROW.Profile].DPILevel_temp] = (DataCenter._MainWindow.Device_Mouse_VERSAPROW.MouseData[(int) DataCenter._MainWindow.Device_Mouse_VERSAPROW.Profile].DPIData_Int_temp[(int)DataCenter._MainWindow.Device_Mouse_VERSAPROW.MouseData[(int) DataCenter._MainWindow.Device_Mouse_VERSAPROW.Profile].DPILevel_temp] = Convert.ToInt32(Slider_DPI_All_NEW.Value));
        }

        /// <summary>
        /// Wheel up (Delta &gt; 0) steps to the previous item and wheel down steps to the next,
        /// stopping at the first and last items. From -1, wheel down selects 0. An empty list gives
        /// maxIndex -1, so nothing moves. Marking the event handled stops the default wheel
        /// behaviour.
        /// </summary>
        private void ComboBox_ActionsSelector_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            ComboBox ActionsSelector = sender as ComboBox;

            int currentIndex = ActionsSelector.SelectedIndex;
            int maxIndex = ActionsSelector.Items.Count - 1;
            if (e.Delta > 0)
            {
                if (currentIndex > 0)
                {
                    ActionsSelector.SelectedIndex--;
                }
            }
            else if (e.Delta < 0)
            {
                if (currentIndex < maxIndex)
                {
                    ActionsSelector.SelectedIndex++;
                }
            }
            e.Handled = true;
        }

        /// <summary>
        /// Index 0 first restores the default code. Every sub-panel is then hidden and only the one
        /// for the chosen action is shown, and the matching code is written. Index 6 writes 255
        /// directly.
        /// </summary>
        private void ComboBox_ActionsSelector_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (ComboBox_1_ActionsSelector.SelectedIndex == 0)
            {
                ButtonFunction_DefaultTemp();
            }
            Canvas_1_MouseButtons.Visibility = Visibility.Hidden;
            Canvas_1_KeyboardButtons.Visibility = Visibility.Hidden;
            Canvas_1_Multimedia.Visibility = Visibility.Hidden;
            Canvas_1_DPIButton.Visibility = Visibility.Hidden;
            Canvas_Macro.Visibility = Visibility.Hidden;
            CheckBox_RenameMacro.Visibility = Visibility.Hidden;

            switch (ComboBox_1_ActionsSelector.SelectedIndex)
            {
                case 0:
                    break;
                case 1:
                    Canvas_1_MouseButtons.Visibility = Visibility.Visible;
                    ButtonFunction_Buttons();
                    break;
                case 2:
                    Canvas_1_KeyboardButtons.Visibility = Visibility.Visible;
                    KeyboardFunction_Buttons();
                    break;
                case 3:
                    Canvas_1_Multimedia.Visibility = Visibility.Visible;
                    // A Multimedia code is written only when an item is selected.
                    // ButtonFunction_Multimedia checks this too.
                    if (ComboBox_1_Multimedia.SelectedIndex >= 0)
                    {
                        ButtonFunction_Multimedia();
                    }
                    break;
                case 4:
                    Canvas_1_DPIButton.Visibility = Visibility.Visible;
                    ButtonFunction_DPIButton();
                    break;
                case 5:

                    #region Macro Control
                    Canvas_Macro.Visibility = Visibility.Visible;
                    CheckBox_RenameMacro.Visibility = Visibility.Visible;

                    this.Dispatcher.Invoke(new Action(delegate ()
                    {
                        // This looks at slot 0 of the applied button data, whatever the current
                        // ButtonNumber is. A value outside 1 to 30 makes MacroSwitch go through -1
                        // to 0, which raises SelectionChanged and, unless bReset is set, writes
                        // macro number 1.
                        if (DataCenter._MainWindow.Device_Mouse_VERSAPROW.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSAPROW.Profile].PELRAVELProtocol_ButtonData[0] > 30 || DataCenter._MainWindow.Device_Mouse_VERSAPROW.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSAPROW.Profile].PELRAVELProtocol_ButtonData[0] < 1)
                        {
                            ComboBox_MacroSwitch.SelectedIndex = -1;
                            ComboBox_MacroSwitch.SelectedIndex = 0;
                        }
                    }));
                    #endregion
                    break;
                case 6:
                    ModifyButtonData_New(255);
                    break;
            }
        }


        #region Macro Changed

        /// <summary>
        /// Writes a macro number only when the Macro action (index 5) is chosen and a macro is
        /// selected. The number is the selected index + 1, so index 0 gives 1. Nothing is written
        /// when the slot already holds that number.
        /// </summary>
        private void ButtonFunction_Macro()
        {
            if (ComboBox_1_ActionsSelector.SelectedIndex != 5)
            {
                return;
            }

            if (ComboBox_MacroSwitch.SelectedIndex < 0)
            {
                return;
            }

            int buttonNumberInt = DataCenter._MainWindow.Device_Mouse_VERSAPROW.ButtonNumber % 176;

            byte macroNumber = (byte)(ComboBox_MacroSwitch.SelectedIndex + 1);

            if (DataCenter._MainWindow.Device_Mouse_VERSAPROW.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSAPROW.Profile].PELRAVELProtocol_ButtonData_Temp[buttonNumberInt] == macroNumber)
            {
                return;
            }
            ModifyButtonData_New(macroNumber);
        }
        #endregion


        /// <summary>
        /// DPI button codes start at 0xEA, so index 0 gives 234 and index 1 gives 235. No selection
        /// writes nothing.
        /// </summary>
        private void ButtonFunction_DPIButton()
        {
            if (ComboBox_1_DPIButton.SelectedIndex < 0)
            {
                return;
            }
            byte buttonCode = (byte)(0xEA + ComboBox_1_DPIButton.SelectedIndex);
            ModifyButtonData_New(buttonCode);
        }

        private void ComboBox_MouseButton_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ButtonFunction_Buttons();
        }

        /// <summary>
        /// Multimedia codes start at 0xF0, so index 0 gives 240 and index 15 gives 255. Index 16
        /// would wrap to 0 in the byte cast.
        /// </summary>
        private void ButtonFunction_Multimedia()
        {
            if (ComboBox_1_Multimedia.SelectedIndex < 0)
            {
                return;
            }
            byte buttonCode = (byte)(0xF0 + ComboBox_1_Multimedia.SelectedIndex);
            ModifyButtonData_New(buttonCode);
        }

        private void ComboBox_1_MouseButton_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ButtonFunction_Buttons();
        }

        /// <summary>
        /// Same wheel stepping and clamping as the Actions selector. Any code write comes from the
        /// SelectionChanged handler.
        /// </summary>
        private void ComboBox_1_MouseButton_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            ComboBox ActionsSelector = sender as ComboBox;

            int currentIndex = ActionsSelector.SelectedIndex;
            int maxIndex = ActionsSelector.Items.Count - 1;
            if (e.Delta > 0)
            {
                if (currentIndex > 0)
                {
                    ActionsSelector.SelectedIndex--;
                }
            }
            else if (e.Delta < 0)
            {
                if (currentIndex < maxIndex)
                {
                    ActionsSelector.SelectedIndex++;
                }
            }
            e.Handled = true;
        }

        private void ComboBox_1_KeyboardButton_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            KeyboardFunction_Buttons();
        }

        /// <summary>
        /// Besides the usual stepping, this writes the keyboard code right after the index moves. A
        /// wheel turn at either end moves nothing and writes nothing.
        /// </summary>
        private void ComboBox_1_KeyboardButton_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            ComboBox ActionsSelector = sender as ComboBox;

            int currentIndex = ActionsSelector.SelectedIndex;
            int maxIndex = ActionsSelector.Items.Count - 1;
            bool success = false;

            if (e.Delta > 0)
            {
                if (currentIndex > 0)
                {
                    ActionsSelector.SelectedIndex--;
                    success = true;
                }
            }
            else if (e.Delta < 0)
            {
                if (currentIndex < maxIndex)
                {
                    ActionsSelector.SelectedIndex++;
                    success = true;
                }
            }

            if (success)
            {
                KeyboardFunction_Buttons();
            }
            e.Handled = true;
        }


        /// <summary>
        /// Skipped during first load and during a reset, so setting the combo box in code does not
        /// change button data.
        /// </summary>
        private void ComboBox_1_Multimedia_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!firstload && !IsReset)
            {
                ButtonFunction_Multimedia();
            }
        }

        private void ComboBox_1_Multimedia_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            ComboBox ActionsSelector = sender as ComboBox;

            int currentIndex = ActionsSelector.SelectedIndex;
            int maxIndex = ActionsSelector.Items.Count - 1;
            if (e.Delta > 0)
            {
                if (currentIndex > 0)
                {
                    ActionsSelector.SelectedIndex--;
                }
            }
            else if (e.Delta < 0)
            {
                if (currentIndex < maxIndex)
                {
                    ActionsSelector.SelectedIndex++;
                }
            }
            e.Handled = true;
        }

        private void ComboBox_1_DPIButton_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Uses the same firstload and IsReset gate as the Multimedia handler.
            if (!firstload && !IsReset)
            {
                ButtonFunction_DPIButton();
            }
        }

        private void ComboBox_1_DPIButton_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            ComboBox ActionsSelector = sender as ComboBox;

            int currentIndex = ActionsSelector.SelectedIndex;
            int maxIndex = ActionsSelector.Items.Count - 1;
            if (e.Delta > 0)
            {
                if (currentIndex > 0)
                {
                    ActionsSelector.SelectedIndex--;
                }
            }
            else if (e.Delta < 0)
            {
                if (currentIndex < maxIndex)
                {
                    ActionsSelector.SelectedIndex++;
                }
            }
            e.Handled = true;
        }

        /// <summary>
        /// bReset is true while a reset rebinds the macro list, which keeps that rebinding from
        /// writing a macro number.
        /// </summary>
        private void ComboBox_MacroSwitch_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!bReset)
            {
                ButtonFunction_Macro();
            }
        }

        /// <summary>
        /// Shows the loading popup and runs Macro_Editor_Click_Event on a new thread at default
        /// priority. A live earlier thread is aborted first, so only one editor thread stays
        /// referenced.
        /// </summary>
        private void GM51_Button_Macro_Editor_Click(object sender, RoutedEventArgs e)
        {
            DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Visible;
            if (Thread_Marco == null)
            {
                Thread_Marco = new Thread(Macro_Editor_Click_Event);
                Thread_Marco.Start();
                return;
            }
            if (Thread_Marco.IsAlive)
            {
                Thread_Marco.Abort();
            }
            Thread_Marco = new Thread(Macro_Editor_Click_Event);
            Thread_Marco.Start();
        }

    }
}
