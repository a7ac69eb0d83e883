/*
 * Handles the mouse panel's profile switch, per-button action editing and apply, hover and
 * selection highlighting of the button diagram, and the sensor and polling-rate controls. Button
 * settings live in 2D byte arrays indexed [row, button]: row 1 is the action code, row 2 the macro
 * number, row 3 the data byte and row 4 an extra byte. UILoadData_ButtonComboBox and
 * UILoadData_ButtonString decode the device's ButtonData into the UI,
 * ComboBox_ButtonSetting_SelectionChanged encodes UI choices into ButtonData_Buffer, and
 * Button_Apply_Click merges that buffer over the device copy before ApplyButton sends it on a
 * worker thread. The shared fields radioButton, path and Line track the hovered button and are set
 * by MouseEnter; the Checked handler reads them instead of its sender, and radioButton_Checked,
 * path_Checked and Line_Check keep the selected button for the Unchecked handler. A button's index
 * is its enumeration position in Dict_RadioToPath throughout.
 */
using CS_CommonAPI;
using HidSharp;
using TELBELIO.PELRAVEL.NextGeneration.Core.Architecture.Logs;
using Microsoft.Win32;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;
using System;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace UC_Gaming_Gear
{
    /// <summary>
    /// UC_GM41W.xaml 的互動邏輯
    /// </summary>
    ///
    public partial class UC_GM41W_New : UserControl
    {
        #region Profile Change
        /// <summary>
        /// Switches the active profile (combo index 0 to 2), resets button editing, sends the
        /// profile to the mouse only when it changed, loads that profile's low-battery OSD settings
        /// from the registry into the UI, sends a message through C_Client and reloads the DPI UI.
        /// Every UI access goes through Dispatcher.Invoke, so the handler works on the UI thread or
        /// on a worker.
        /// </summary>
        private void ComboBox_Profile_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var main = DataCenter._MainWindow;
            Class_Mouse_GM41W Mouse = main.Device_Mouse_GM41W;

            try
            {
                // When bSelf is true the handler does nothing; only the separator line in the
                // finally block is logged.
                if (bSelf) return;

                // Stays -1 when the combo has no selection, which fails the range check below and
                // skips all work.
                int selectedIndex = -1;
                this.Dispatcher.Invoke(() =>
                {
                    selectedIndex = ProfileModule.ComboBox_Profile.SelectedIndex;
                });

                // Only indexes 0, 1 and 2 are handled; any other value leaves the device and the
                // UI untouched.
                if (selectedIndex >= 0 && selectedIndex < 3)
                {
                    // Profilechange is true while the steps below run and is set back to false
                    // only after the DPI reload at the end of this block.
                    Profilechange = true;
                    // Discards unsaved button edits and deselects the button diagram, so nothing
                    // from the previous profile's editing carries over; an open macro recording
                    // page is closed through the same path as its back button.
                    this.Dispatcher.Invoke(() =>
                    {
                        // Macro檔
                        ClearButtonDataBuffer();

                        radioButton.IsChecked = false;
                        radioButton_Checked.IsChecked = false;

                        CheckBox_MacroRecord.IsChecked = false;

                        if (Canvas_MacroSetting.Visibility == Visibility.Visible)
                        {
                            Button_Back_Click(null, null);
                        }
                    });
                    // Mouse.Profile holds the profile last sent, so the command goes out only on a
                    // real change; selecting the same index again only refreshes the UI.
                    if (Mouse.Profile != selectedIndex)
                    {
                        main.ProgramLogMessagePrint($"Profile change，send Profile command");
                        Mouse.Profile = (byte)selectedIndex;
                        Mouse.SetProfile();
                    }
                    else
                    {
                        // value not changed or first time initializing
                        main.ProgramLogMessagePrint($"Profile not change or first check");
                    }

                    // Registry value names use 1-based suffixes: combo index 0 reads OSDOnOff_1,
                    // Time_10_1, Alpha_1 and so on.
                    int profileId = selectedIndex + 1;
                    main.ProgramLogMessagePrint($"Read Low Battery OSD setting");

                    const string subKeyPath = @"SOFTWARE\Wow6432Node\PELRAVEL\PELRAVEL Center\Component\Gaming Gear\Data\GM41W";

                    // Opened through the 64-bit view of LocalMachine; OpenSubKey returns null when
                    // the key is absent, which the else branch handles.
                    using (RegistryKey parentKey = RegistryKey.OpenBaseKey(
                        RegistryHive.LocalMachine, RegistryView.Registry64).OpenSubKey(subKeyPath))
                    {
                        if (parentKey != null && profileId >= 1 && profileId <= 3)
                        {
                            // Missing values become null through ?.ToString() instead of throwing.
                            string osdOnOffValue = parentKey.GetValue($"OSDOnOff_{profileId}")?.ToString();

                            string showtime10Value = parentKey.GetValue($"Time_10_{profileId}")?.ToString();
                            string showtime20Value = parentKey.GetValue($"Time_20_{profileId}")?.ToString();
                            string showtime30Value = parentKey.GetValue($"Time_30_{profileId}")?.ToString();

                            string alphaValueStr = parentKey.GetValue($"Alpha_{profileId}")?.ToString();
                            // A missing or non-numeric alpha leaves alphaValue at 0, which gives
                            // an opacity of 0.
                            int.TryParse(alphaValueStr, out int alphaValue);

                            // Converts the stored 0 to 255 alpha to a 0 to 100 slider value: alpha
                            // 128 gives 128 / 255 * 100 = 50.2, rounded to 50; 255 gives 100.
                            double opacityValue = Math.Round(alphaValue / 255.0 * 100);

                            this.Dispatcher.Invoke(() =>
                            {
                                Timebox_10.Text = showtime10Value;
                                Timebox_20.Text = showtime20Value;
                                Timebox_30.Text = showtime30Value;
                                Slider_OSD_Opacity.Value = opacityValue;

                                // Only the exact string True checks the box; any other text,
                                // including null, unchecks it.
                                CheckBox_LowbatteryOSD.IsChecked = (osdOnOffValue == "True");
                            });
                        }
                        else
                        {
                            // Without the key only the OSD checkbox is reset; the time boxes and
                            // the opacity slider keep what they showed before.
                            this.Dispatcher.Invoke(() =>
                            {
                                CheckBox_LowbatteryOSD.IsChecked = false;
                            });
                        }
                    }

                    // The payload is the CMD_SetLowbatteryProfile bytes followed by the UTF-8 text
                    // GM41W, and the 1-based profile id, e.g. index 1 gives GM41W,2; it is sent
                    // even when the registry key was missing.
                    byte[] profileData = Encoding.UTF8.GetBytes("GM41W," + profileId.ToString());
                    // Sized to hold prefix and text back to back; the two BlockCopy calls fill it
                    // in that order.
                    byte[] dataToSend = new byte[DataCenter.CMD_SetLowbatteryProfile.Length + profileData.Length];
                    Buffer.BlockCopy(DataCenter.CMD_SetLowbatteryProfile, 0, dataToSend, 0, DataCenter.CMD_SetLowbatteryProfile.Length);
                    Buffer.BlockCopy(profileData, 0, dataToSend, DataCenter.CMD_SetLowbatteryProfile.Length, profileData.Length);
                    C_Client.SendData(DataCenter.ComponentID, dataToSend);

                    // The new profile's DPI data is loaded and the command area re-enabled only
                    // after the profile command and the OSD message have gone out.
                    this.Dispatcher.Invoke(() =>
                    {
                        UILoadDataFromProfile_DPI();
                        Canvas_Commands_MainItem.IsEnabled = true;
                    });

                    Profilechange = false;
                }
            }
            catch (System.Threading.ThreadAbortException) // Add for Solving Thread Abort出錯問題
            {
                // A thread abort is logged as program output rather than as an error; the runtime
                // raises it again when this catch block ends.
                main.ProgramLogMessagePrint($"ComboBox_Profile_Change Thread Abort");
            }
            catch (Exception ex)
            {
                // Any other failure is logged with inner exception, source and message and then
                // swallowed; the steps after the failing one, including resetting Profilechange,
                // do not run.
                main.ErrorLogMessagePrint("\n\n\t[ ERROR ]" +
                    $"\n\tFunction : ComboBox_Profile_Change" +
                    $"\n\tInnerException : {ex.InnerException}" +
                    $"\n\tSource : {ex.Source}" +
                    $"\n\tMessage : {ex.Message}\n");
            }
            finally
            {
                // Runs on every exit, including the early return when bSelf is set, so each call
                // ends with a separator line in the program log.
                main.ProgramLogMessagePrint($"--------------------------------------------------------");
            }

        }

        #endregion Profile Change

        #region Setting Button - UI Data Initial(by Profile).
        /// <summary>
        /// Initial UI button data from device.
        /// </summary>
        private void UILoadData_ButtonComboBox(int button)
        {
            // Decodes column button of the device's ButtonData into the action combos, using rows
            // 1 to 4; row 0 is not read here. It sets selections directly, so it must run on the
            // UI thread.
            byte actions = DataCenter._MainWindow.Device_Mouse_GM41W.ButtonData[1, button];
            byte macroIndex = DataCenter._MainWindow.Device_Mouse_GM41W.ButtonData[2, button];
            byte data_byte = DataCenter._MainWindow.Device_Mouse_GM41W.ButtonData[3, button];
            byte multi_byte = DataCenter._MainWindow.Device_Mouse_GM41W.ButtonData[4, button];

            // Sub-combos are reset to their first entry first, so values from the button shown
            // before do not linger in combos the new action does not use; an unknown action code
            // leaves ComboBox_ActionsSelector as it was.
            ComboBox_MouseButton.SelectedIndex = 0;
            ComboBox_Multimedia.SelectedIndex = 0;
            MacroModule.ComboBox_MacroSwitch.SelectedIndex = 0;
            ComboBox_DPIButton.SelectedIndex = 0;

            switch (actions)
            {
                case (byte)0x06:
                    // default
                    ComboBox_ActionsSelector.SelectedIndex = 0;
                    break;

                case (byte)0x07:
                    // change button
                    ComboBox_ActionsSelector.SelectedIndex = 1;
                    // Inverse of the encoder in ComboBox_ButtonSetting_SelectionChanged, where
                    // list index n becomes the bit 1 << n: data 0x08 gives log2 = 3, index 3; 0x10
                    // gives index 4. Data 0 is the separate entry at index 7.
                    ComboBox_MouseButton.SelectedIndex = (data_byte == 0) ? 7 : (int)Math.Log(data_byte, 2);
                    break;

                case (byte)0x08:
                    // wheel
                    ComboBox_ActionsSelector.SelectedIndex = 1;
                    // Both wheel entries share action 0x08; the encoder writes 0x01 for index 5
                    // and 0xFF for index 6, so only exactly 0xFF selects index 6.
                    ComboBox_MouseButton.SelectedIndex = (data_byte < 0xFF) ? 5 : 6;
                    break;

                case (byte)0x0a:
                    // media
                    ComboBox_ActionsSelector.SelectedIndex = 2;
                    // The same seven codes, in the same order, as the encoder's multimedia table;
                    // an unlisted code keeps index 0 from the reset above.
                    switch (data_byte)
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

                case (byte)0x0b:
                    // macro
                    ComboBox_ActionsSelector.SelectedIndex = 3;
                    // Macro numbers are stored 1-based and list positions are 0-based: stored 1
                    // selects index 0.
                    MacroModule.ComboBox_MacroSwitch.SelectedIndex = macroIndex - 1;
                    break;

                case (byte)0x0c:
                    // dpi button
                    ComboBox_ActionsSelector.SelectedIndex = 4;
                    // Indexes 0 to 2 are default, plus and minus; from index 3 on each entry is a
                    // direct DPI level, so extra byte 0 maps to index 3 and 4 to index 7, the
                    // inverse of SelectedIndex - 3 in the encoder.
                    switch (data_byte)
                    {
                        case 0x03: ComboBox_DPIButton.SelectedIndex = 0; break;
                        case 0x01: ComboBox_DPIButton.SelectedIndex = 1; break;
                        case 0x02: ComboBox_DPIButton.SelectedIndex = 2; break;
                        case 0x04: ComboBox_DPIButton.SelectedIndex = multi_byte + 3; break;
                    }
                    break;
            }
        }
        #endregion Setting Button - UI Data Initial(by Profile).

        #region Setting Button - UI String
        /// <summary>
        /// Builds the diagram label for one button from the same four ButtonData rows and writes it
        /// into that button's radio button. Texts come from resource keys through TryFindResource;
        /// a missing key gives null through the as cast.
        /// </summary>
        private void UILoadData_ButtonString(int button)
        {
            byte actions = DataCenter._MainWindow.Device_Mouse_GM41W.ButtonData[1, button];
            byte macroIndex = DataCenter._MainWindow.Device_Mouse_GM41W.ButtonData[2, button];
            byte data_byte = DataCenter._MainWindow.Device_Mouse_GM41W.ButtonData[3, button];
            byte multi_byte = DataCenter._MainWindow.Device_Mouse_GM41W.ButtonData[4, button];
            string ButtonText = "";
            switch (actions)
            {
                // For the default action the label depends only on the column: columns 0 to 4 use
                // the same keys the remap case uses for data 0x01, 0x02, 0x04, 0x08 and 0x10, and
                // any other column leaves the text empty.
                case (byte)0x06:
                    // default
                    switch (button)
                    {
                        case 0: ButtonText = (TryFindResource("T_String_ButtonL") as string); break;
                        case 1: ButtonText = (TryFindResource("T_String_ButtonR") as string); break;
                        case 2: ButtonText = (TryFindResource("T_String_ButtonM") as string); break;
                        case 3: ButtonText = (TryFindResource("T_String_Backward") as string); break;
                        case 4: ButtonText = (TryFindResource("T_String_Forward") as string); break;
                    }
                    break;

                // Data values outside this table, such as several bits at once, leave the label
                // empty.
                case (byte)0x07:
                    // mouse button
                    switch (data_byte)
                    {
                        case 0x01: ButtonText = (TryFindResource("T_String_ButtonL") as string); break;
                        case 0x02: ButtonText = (TryFindResource("T_String_ButtonR") as string); break;
                        case 0x04: ButtonText = (TryFindResource("T_String_ButtonM") as string); break;
                        case 0x08: ButtonText = (TryFindResource("T_String_Backward") as string); break;
                        case 0x10: ButtonText = (TryFindResource("T_String_Forward") as string); break;
                        case 0x00: ButtonText = (TryFindResource("T_String_Disable") as string); break;
                    }
                    break;

                // This label splits at 0x80, while the combo loader splits at 0xFF; for the
                // encoder's values 0x01 and 0xFF both pick the same direction.
                case (byte)0x08:
                    // wheel
                    ButtonText = data_byte < 0x80 ? (TryFindResource("T_String_ScrollUp") as string) : (TryFindResource("T_String_ScrollDown") as string);
                    break;

                case (byte)0x0a:
                    // multimedia
                    switch (data_byte)
                    {
                        case 0xCD: ButtonText = (TryFindResource("T_String_PlayPause") as string); break;
                        case 0xB7: ButtonText = (TryFindResource("T_String_Stop") as string); break;
                        case 0xB6: ButtonText = (TryFindResource("T_String_PreTrack") as string); break;
                        case 0xB5: ButtonText = (TryFindResource("T_String_NextTrack") as string); break;
                        case 0xE9: ButtonText = (TryFindResource("T_String_VolumeUp") as string); break;
                        case 0xEA: ButtonText = (TryFindResource("T_String_VolumeDown") as string); break;
                        case 0xE2: ButtonText = (TryFindResource("T_String_Mute") as string); break;
                    }

                    break;

                // A stored macro number of 0 gives an empty label; otherwise the name is taken
                // 1-based from MacroName, so 2 shows the second name.
                case (byte)0x0b:
                    // macro
                    ButtonText = macroIndex > 0 ? DataCenter._MainWindow.Device_Mouse_GM41W.DeviceNameData_Show.MacroName.ElementAt<string>(macroIndex - 1) : "";
                    break;

                // The 0x03 label joins two resource strings with no separator; 0x04 joins the
                // short-switch text and a level name with an underscore, extra byte 0 to 4 giving
                // levels 1 to 5.
                case (byte)0x0c:
                    switch (data_byte)
                    {
                        case 0x03: ButtonText = $"{(TryFindResource("T_Strings_Default") as string)}" + $"{(TryFindResource("T_String_DPI") as string)}"; break;
                        case 0x01: ButtonText = $"{(TryFindResource("T_String_CycleDPIlevelPlus") as string)}"; break;
                        case 0x02: ButtonText = $"{(TryFindResource("T_String_CycleDPIlevelMinus") as string)}"; break;
                        case 0x04:
                            switch (multi_byte)
                            {
                                case 0x00: ButtonText = $"{(TryFindResource("T_String_DPIShortSwitch") as string)}" + "_" + $"{(TryFindResource("T_String_DPILevel1") as string)}"; break;
                                case 0x01: ButtonText = $"{(TryFindResource("T_String_DPIShortSwitch") as string)}" + "_" + $"{(TryFindResource("T_String_DPILevel2") as string)}"; break;
                                case 0x02: ButtonText = $"{(TryFindResource("T_String_DPIShortSwitch") as string)}" + "_" + $"{(TryFindResource("T_String_DPILevel3") as string)}"; break;
                                case 0x03: ButtonText = $"{(TryFindResource("T_String_DPIShortSwitch") as string)}" + "_" + $"{(TryFindResource("T_String_DPILevel4") as string)}"; break;
                                case 0x04: ButtonText = $"{(TryFindResource("T_String_DPIShortSwitch") as string)}" + "_" + $"{(TryFindResource("T_String_DPILevel5") as string)}"; break;
                            }
                            break;
                    }
                    break;
            }

            // Every branch writes to the radio button at position button in Dict_RadioToPath's
            // enumeration, so that order must match button columns 0 to 4.
            if (button == 3)
            {
                Dict_RadioToPath.ElementAt(button).Key.Content = ButtonText;
            }
            else if (button == 4)
            {
                Dict_RadioToPath.ElementAt(button).Key.Content = ButtonText;
            }
            else
            {
                Dict_RadioToPath.ElementAt(button).Key.Content = ButtonText;
            }
        }
        #endregion Setting Button - UI String
        #region Setting Button - Mouse Entry.
        /// <summary>
        /// Stores the hovered radio button and its diagram path and line in the shared fields, then
        /// highlights them. The Checked handler reads these fields rather than its sender, so a
        /// click applies to the button that MouseEnter stored last.
        /// </summary>
        private void RadioButton_ButtonSetting_MouseEnter(object sender, MouseEventArgs e)
        {
            radioButton = (RadioButton)sender;
            path = Dict_RadioToPath[radioButton];
            Line = Dict_RadioToLine[radioButton];

            // Each UI_Platform value picks one accent color: the path fill uses it with a low
            // alpha (0x1e for platforms 3 and 4, 0x4d otherwise) and stroke and line use it
            // opaque. RadioButton_ButtonSetting_Checked repeats the same table, so both must
            // change together.
            if (DataCenter.PlatformInfo.UI_Platform == 3 || DataCenter.PlatformInfo.UI_Platform == 4)
            {
                path.Fill = new SolidColorBrush(Color.FromArgb(0x1e, 0x7e, 0x57, 0xc5));
                path.Stroke = new SolidColorBrush(Color.FromRgb(0x7e, 0x57, 0xc5));
                Line.Fill = new SolidColorBrush(Color.FromRgb(0x7e, 0x57, 0xc5));
            }
            else if (DataCenter.PlatformInfo.UI_Platform == 10)
            {
                path.Fill = new SolidColorBrush(Color.FromArgb(0x4d, 0x95, 0x3b, 0x3b));
                path.Stroke = new SolidColorBrush(Color.FromRgb(0x95, 0x3b, 0x3b));
                Line.Fill = new SolidColorBrush(Color.FromRgb(0x95, 0x3b, 0x3b));
            }
            else if (DataCenter.PlatformInfo.UI_Platform == 11)
            {
                path.Fill = new SolidColorBrush(Color.FromArgb(0x4d, 0xee, 0x99, 0x1a));
                path.Stroke = new SolidColorBrush(Color.FromRgb(0xee, 0x99, 0x1a));
                Line.Fill = new SolidColorBrush(Color.FromRgb(0xee, 0x99, 0x1a));
            }
            else if (DataCenter.PlatformInfo.UI_Platform == 12)
            {
                path.Fill = new SolidColorBrush(Color.FromArgb(0x4d, 0xe8, 0x51, 0x97));
                path.Stroke = new SolidColorBrush(Color.FromRgb(0xe8, 0x51, 0x97));
                Line.Fill = new SolidColorBrush(Color.FromRgb(0xe8, 0x51, 0x97));
            }
            else
            {
                path.Fill = new SolidColorBrush(Color.FromArgb(0x4d, 0xeb, 0x2c, 0x43));
                path.Stroke = new SolidColorBrush(Color.FromArgb(0xff, 0xeb, 0x2c, 0x43));
                Line.Fill = new SolidColorBrush(Color.FromRgb(0xeb, 0x2c, 0x43));
            }

        }
        #endregion Mouse Entry.

        #region Setting Button - Mouse Leave.
        private void RadioButton_ButtonSetting_MouseLeave(object sender, MouseEventArgs e)
        {
            // The checked button keeps its highlight; any other button returns to a transparent
            // path and the gray line color that the Unchecked handler also uses.
            if (radioButton.IsChecked == false)
            {
                path.Fill = new SolidColorBrush(Color.FromArgb(0x00, 0xff, 0xff, 0xff));
                path.Stroke = new SolidColorBrush(Color.FromArgb(0x00, 0xff, 0xff, 0xff));
                Line.Fill = new SolidColorBrush(Color.FromRgb(0x55, 0x5e, 0x6b));
            }

            // After leaving, the shared fields fall back to RadioButton_ButtonSetting1 rather than
            // null, so radioButton, path and Line point at that button until the next MouseEnter.
            radioButton = this.RadioButton_ButtonSetting1;
            path = Dict_RadioToPath[radioButton];
            Line = Dict_RadioToLine[radioButton];

        }
        #endregion Setting Button - Mouse Leave.
        #region Setting Button - Checked.
        /// <summary>
        /// Selects a button for editing: closes an open macro recording page, resolves the button
        /// index, remembers the selected trio for the Unchecked handler, applies the highlight and
        /// loads that button's settings into the combos.
        /// </summary>
        private void RadioButton_ButtonSetting_Checked(object sender, RoutedEventArgs e)
        {
            if (Canvas_MacroSetting.Visibility == Visibility.Visible)
            {
                // 返回鍵
                Button_Back_Click(null, null);
                // 巨集錄製頁面關閉
                Canvas_MacroSetting.Visibility = Visibility.Hidden;
            }

            // The index is the enumeration position in Dict_RadioToPath whose key equals the
            // radioButton field; if none of the first five matches, SelectedButton keeps its
            // previous value.
            for (int i = 0; i < 5; i++)
            {
                if (radioButton == Dict_RadioToPath.ElementAt(i).Key)
                {
                    DataCenter._MainWindow.Device_Mouse_GM41W.SelectedButton = i; // Get button index.
                }
            }

            // These copies let RadioButton_ButtonSetting_Unchecked clear this button's highlight
            // even after MouseLeave has moved the shared fields to RadioButton_ButtonSetting1.
            radioButton_Checked = radioButton;
            path_Checked = path;
            Line_Check = Line;

            // 背景色設定
            if (DataCenter.PlatformInfo.UI_Platform == 3 || DataCenter.PlatformInfo.UI_Platform == 4)
            {
                path.Fill = new SolidColorBrush(Color.FromArgb(0x1e, 0x7e, 0x57, 0xc5));
                path.Stroke = new SolidColorBrush(Color.FromRgb(0x7e, 0x57, 0xc5));
                Line.Fill = new SolidColorBrush(Color.FromRgb(0x7e, 0x57, 0xc5));
            }
            else if (DataCenter.PlatformInfo.UI_Platform == 10)
            {
                path.Fill = new SolidColorBrush(Color.FromArgb(0x4d, 0x95, 0x3b, 0x3b));
                path.Stroke = new SolidColorBrush(Color.FromRgb(0x95, 0x3b, 0x3b));
                Line.Fill = new SolidColorBrush(Color.FromRgb(0x95, 0x3b, 0x3b));
            }
            else if (DataCenter.PlatformInfo.UI_Platform == 11)
            {
                path.Fill = new SolidColorBrush(Color.FromArgb(0x4d, 0xee, 0x99, 0x1a));
                path.Stroke = new SolidColorBrush(Color.FromRgb(0xee, 0x99, 0x1a));
                Line.Fill = new SolidColorBrush(Color.FromRgb(0xee, 0x99, 0x1a));
            }
            else if (DataCenter.PlatformInfo.UI_Platform == 12)
            {
                path.Fill = new SolidColorBrush(Color.FromArgb(0x4d, 0xe8, 0x51, 0x97));
                path.Stroke = new SolidColorBrush(Color.FromRgb(0xe8, 0x51, 0x97));
                Line.Fill = new SolidColorBrush(Color.FromRgb(0xe8, 0x51, 0x97));
            }
            else
            {
                path.Fill = new SolidColorBrush(Color.FromArgb(0x4d, 0xeb, 0x2c, 0x43));
                path.Stroke = new SolidColorBrush(Color.FromArgb(0xff, 0xeb, 0x2c, 0x43));
                Line.Fill = new SolidColorBrush(Color.FromRgb(0xeb, 0x2c, 0x43));
            }

            // Reads the device copy ButtonData, not ButtonData_Buffer, so the combos show the last
            // applied setting.
            UILoadData_ButtonComboBox(DataCenter._MainWindow.Device_Mouse_GM41W.SelectedButton);
        }
        #endregion Setting Button - Checked.

        #region Setting Button - Unchecked.
        private void RadioButton_ButtonSetting_Unchecked(object sender, RoutedEventArgs e)
        {
            // Clears the highlight of the button saved by the Checked handler; path_Checked and
            // Line_Check are only set there, so this relies on an earlier Checked event.
            path_Checked.Fill = new SolidColorBrush(Color.FromArgb(0x00, 0xff, 0xff, 0xff));
            path_Checked.Stroke = new SolidColorBrush(Color.FromArgb(0x00, 0xff, 0xff, 0xff));
            Line_Check.Fill = new SolidColorBrush(Color.FromRgb(0x55, 0x5e, 0x6b));
        }
        #endregion Setting Button - Unchecked.

        #region Setting Buttons - Checked.
        private void RadioButton_Buttons_Checked(object sender, RoutedEventArgs e)
        {
            // Shows the button settings page and hides the sensor and power pages; the macro list
            // appears when action index 3 is selected, and which apply button appears depends on
            // whether the macro recording page is open.
            Canvas_Sensor.Visibility = Visibility.Hidden;
            Canvas_Button.Visibility = Visibility.Visible;
            Canvas_POWER.Visibility = Visibility.Hidden;

            // 巨集設定部分
            if (ComboBox_ActionsSelector.SelectedIndex == 3)
            {
                MacroModule.Visibility = Visibility.Visible;
            }

            // 巨集錄製部分
            if (Canvas_MacroSetting.Visibility == Visibility.Visible)
            {
                MacroModule.Visibility = Visibility.Hidden;
                CheckBox_MacroRecord.Visibility = Visibility.Visible;
                Macro_Apply.Visibility = Visibility.Visible;
            }
            else
            {
                Button_Apply.Visibility = Visibility.Visible;
            }
        }
        #endregion Setting Buttons - Checked.

        #region Setting Buttons - Change ComboBox
        private void ComboBox_ButtonSetting_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Encodes the current action combos into ButtonData_Buffer for the selected button;
            // nothing reaches the device until Button_Apply_Click. Returns early while the sender
            // combo is not yet initialized, so control setup writes nothing.
            if (!(sender as ComboBox).IsInitialized) return;

            // ActionSelected_temp holds the last action index; all sub-panels are hidden only when
            // it changes, and the switch below shows again the panel for the current action.
            if (ComboBox_ActionsSelector.SelectedIndex != ActionSelected_temp)
            {
                Canvas_MouseButtons.Visibility = Visibility.Hidden;
                Canvas_Multimedia.Visibility = Visibility.Hidden;
                Canvas_DPIButton.Visibility = Visibility.Hidden;
                Canvas_Macro.Visibility = Visibility.Hidden;
                MacroModule.Visibility = Visibility.Hidden;

                ActionSelected_temp = ComboBox_ActionsSelector.SelectedIndex;
            }

            // These defaults remain for action index 0 and any unmatched index: Function.Default
            // with all three bytes zero.
            Function fn = Function.Default;
            byte macroValue = 0x00;
            byte dataValue = 0x00;
            byte multiValue = 0x00;

            switch (ComboBox_ActionsSelector.SelectedIndex)
            {
                case 1:
                    Canvas_MouseButtons.Visibility = Visibility.Visible;
                    fn = Function.Change;

                    // Indexes 0 to 4 set the single bit 1 << index, 5 and 6 switch the function to
                    // Wheel, and 7 writes data 0.
                    switch (ComboBox_MouseButton.SelectedIndex)
                    {
                        case 0: dataValue = 0x01; break;
                        case 1: dataValue = 0x02; break;
                        case 2: dataValue = 0x04; break;
                        case 3: dataValue = 0x08; break;
                        case 4: dataValue = 0x10; break;
                        case 5: fn = Function.Wheel; dataValue = 0x01; break; // 滾輪上
                        case 6: fn = Function.Wheel; dataValue = 0xff; break; // 滾輪下
                        case 7: dataValue = 0x00; break;
                    }
                    break;

                case 2:
                    Canvas_Multimedia.Visibility = Visibility.Visible;
                    fn = Function.Media;

                    switch (ComboBox_Multimedia.SelectedIndex)
                    {
                        case 0: dataValue = 0xCD; break;
                        case 1: dataValue = 0xB7; break;
                        case 2: dataValue = 0xB6; break;
                        case 3: dataValue = 0xB5; break;
                        case 4: dataValue = 0xE9; break;
                        case 5: dataValue = 0xEA; break;
                        case 6: dataValue = 0xE2; break;
                    }
                    break;

                case 3:
                    Canvas_Macro.Visibility = Visibility.Visible;
                    MacroModule.Visibility = Visibility.Visible;

                    fn = Function.Macro;
                    // Stored 1-based: list index 0 becomes macro 1, the inverse of macroIndex - 1
                    // in the loader.
                    macroValue = (byte)(MacroModule.ComboBox_MacroSwitch.SelectedIndex + 1);
                    dataValue = 0x01;
                    break;

                case 4:
                    Canvas_DPIButton.Visibility = Visibility.Visible;

                    fn = Function.Dpi;

                    switch (ComboBox_DPIButton.SelectedIndex)
                    {
                        case 0:
                            dataValue = 0x03; // Defualt
                            break;

                        case 1:
                            dataValue = 0x01; // Plus
                            break;

                        case 2:
                            dataValue = 0x02; // Minus
                            break;

                        // Every index from 3 up is a DPI level switch with the level in the extra
                        // byte: index 3 gives 0, index 5 gives 2.
                        default:
                            dataValue = 0x04; // Switch DPI
                            multiValue = (byte)(ComboBox_DPIButton.SelectedIndex - 3); // DPI setting
                            break;
                    }

                    break;
            }

            // The column is SelectedButton as set by the Checked handler; rows follow the same
            // layout as the device's ButtonData.
            int sb = DataCenter._MainWindow.Device_Mouse_GM41W.SelectedButton;
            ButtonData_Buffer[1, sb] = (byte)fn;
            ButtonData_Buffer[2, sb] = macroValue;
            ButtonData_Buffer[3, sb] = dataValue;
            ButtonData_Buffer[4, sb] = multiValue;

            // The macro number is also copied to MacroIndex_temp, which is 0 for actions other
            // than macro.
            DataCenter._MainWindow.Device_Mouse_GM41W.MacroIndex_temp = macroValue;
        }
        #endregion Setting Buttons - Change ComboBox

        #region Setting Button - Apply.
        /// <summary>
        /// Merges pending edits over a copy of the device's button data, refuses to apply when no
        /// button still acts as left click, stores the result on the device object and sends it on
        /// a worker thread while the popup content is disabled.
        /// </summary>
        private void Button_Apply_Click(object sender, RoutedEventArgs e)
        {
            
            // ① 從裝置讀出「現在」的資料，當作底稿
            byte[,] baseData = (byte[,])DataCenter._MainWindow.Device_Mouse_GM41W.ButtonData.Clone();

            // ② 只把 Buffer 裡有值的格子蓋進去
            int buttonCount = baseData.GetLength(1);

            // A buffer column whose four rows are all zero counts as unedited and keeps the device
            // value; any non-zero byte replaces all four rows of that column. Example: if only
            // column 2 was edited, columns 0, 1, 3 and 4 come from the device copy.
            for (int col = 0; col < buttonCount; col++)
            {
                if (ButtonData_Buffer[1, col] != 0 ||
                        ButtonData_Buffer[2, col] != 0 ||
                        ButtonData_Buffer[3, col] != 0 ||
                        ButtonData_Buffer[4, col] != 0)
                {
                    baseData[1, col] = ButtonData_Buffer[1, col];
                    baseData[2, col] = ButtonData_Buffer[2, col];
                    baseData[3, col] = ButtonData_Buffer[3, col];
                    baseData[4, col] = ButtonData_Buffer[4, col];
                }
            }

           // Validation runs on the merged candidate before any state changes, so a rejected apply
           // leaves ButtonData and the buffer as they were.
           if(!CheckLBWithCandidate(baseData)) { return; }
           
            // ③ 存回裝置物件的暫存區
            DataCenter._MainWindow.Device_Mouse_GM41W.ButtonData_Temp = baseData;
            // ButtonData_Temp holds the merged array itself and ButtonData gets its own clone, so
            // later writes to one do not reach the other.
            DataCenter._MainWindow.Device_Mouse_GM41W.ButtonData = (byte[,])baseData.Clone();

            // ⑥ UI 鎖定並送 Command
            Canvas_PopContent.IsEnabled = false;
            // Unchecking fires the Unchecked handler, which clears the selected highlight;
            // ApplyButton checks the selected button again afterwards.
            radioButton_Checked.IsChecked = false;

            // SetButton runs on a new thread so the UI stays responsive while the command goes
            // out.
            Thread thread = new Thread(ApplyButton);
            thread.Start();
        
        }

        /// <summary>
        /// Sends the stored button data with SetButton, waits 100 ms, then on the UI thread selects
        /// again the button given by SelectedButton and re-enables the popup content. An
        /// out-of-range index logs a warning and returns, leaving Canvas_PopContent as it is.
        /// </summary>
        private void ApplyButton()
        {
            DataCenter._MainWindow.Device_Mouse_GM41W.SetButton();
            System.Threading.Thread.Sleep(100);

            this.Dispatcher.Invoke(() =>
            {
                // 永遠抓「目前 UI 上被勾選的那一顆按鍵」
                int sel = DataCenter._MainWindow.Device_Mouse_GM41W.SelectedButton;
                // 先確認索引一定在字典裡
                if (sel < 0 || sel >= Dict_RadioToPath.Count)
                {
                    TELBELIO.PELRAVEL.NextGeneration.Core.Architecture.Logs.Logger.Warn(
                        $"ApplyButton: SelectedButton={sel} 超出範圍 (0~{Dict_RadioToPath.Count - 1})");
                    return;
                }

                // ① 先執行切換按鍵的程式碼
                radioButton = Dict_RadioToPath.ElementAt(sel).Key; ;

                // ② 然後再去做主運程式碼
                path = Dict_RadioToPath[radioButton];
                Line = Dict_RadioToLine[radioButton];
                // The shared fields are set just above because the Checked handler reads
                // radioButton, path and Line rather than its sender.
                radioButton.IsChecked = true;

                Canvas_PopContent.IsEnabled = true;
            });
        }
        /// <summary>
        /// True when column 0 still has action 0x06, or when any column has action 0x07 with data
        /// 0x01, the left-click entry of the remap table. Example: column 0 remapped to 0x02 and
        /// column 1 remapped to 0x01 still passes.
        /// </summary>
        private bool HasLeftClick(byte[,] data)
        {
            int cols = data.GetLength(1);
            if (data[1, 0] == 0x06)
            {
                return true;
            }
            for (int b = 0; b < cols; b++)
            {
                if (data[1, b] == 0x07 && data[3, b] == 0x01)
                {
                    return true;                       
                }
            }
            return false;
        }
        /// <summary>
        /// On failure shows the T_String_NeedbuttonL text in the main window's popup and re-enables
        /// Canvas_PopContent, returning false so Button_Apply_Click stops.
        /// </summary>
        private bool CheckLBWithCandidate(byte[,] candidate)
        {
            if (HasLeftClick(candidate))
            {
                return true;
            }
            DataCenter._MainWindow._content.Text = TryFindResource("T_String_NeedbuttonL") as string;
            DataCenter._MainWindow.grid_PopMessage.Visibility = Visibility.Visible;
            Canvas_PopContent.IsEnabled = true;
            return false;
        }
        #endregion Setting Button - Apply.

        #region Sensor Button - Checked.
        private void RadioButton_Sensor_Checked(object sender, RoutedEventArgs e)
        {
            // Shows only the sensor page, hiding the button page, macro list, record checkbox,
            // macro recording page, macro apply button and power page.
            MacroModule.Visibility = Visibility.Hidden;
            CheckBox_MacroRecord.Visibility = Visibility.Hidden;
            Canvas_Button.Visibility = Visibility.Hidden;
            Canvas_MacroSetting.Visibility = Visibility.Hidden;
            Macro_Apply.Visibility = Visibility.Hidden;

            Canvas_Sensor.Visibility = Visibility.Visible;
            Canvas_POWER.Visibility = Visibility.Hidden;
        }
        #endregion Sensor Button - Checked.

        private void ComboBox_PollingRateSwitch_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The polling rate code is 2 raised to the list index: index 0 gives 1 and index 3
            // gives 8. Only PollingRate_temp is set; nothing is sent from here.
            DataCenter._MainWindow.Device_Mouse_GM41W.PollingRate_temp = (byte)Math.Pow(2, ComboBox_PollingRateSwitch.SelectedIndex);
        }
    }
}
