/*
 * Switches the mouse to the profile picked in ComboBox_Profile, refreshes the page from that
 * profile's data, and handles inline renaming of profiles and macros. ComboBox_Profile_Change is
 * the entry point: it selects the profile on the device, loads per-profile on-screen-display
 * settings from the registry when a dongle is used, reads the profile from the device the first
 * time it is used, then fills the controls through UILoadDataFromProfile, the gear-mode switch and
 * UILoadDataFromProfile_Button. The Profilechange and ReadFeedbackData flags bracket that whole
 * sequence. Renaming follows a Checked → GotFocus → keys → Unchecked order, and the Unchecked
 * handler writes every profile name to a text file.
 */
using System;
using System.IO;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;

namespace UC_Dynamic
{
    /// <summary>
    /// UC_GM51W.xaml 的互動邏輯
    /// </summary>
    public partial class UC_GM51W : UserControl, IComponentConnector
    {
        /// <summary>
        /// Every control read or write goes through Dispatcher.Invoke, which runs synchronously, so
        /// this method can be run off the UI thread. The loading popup is shown first and hidden at
        /// the end unless IsReset is set, and the selected index is read in the same call. Only
        /// indexes 0 to 2 do any work. An empty selection (-1) only shows and then hides the popup.
        /// </summary>
        private void ComboBox_Profile_Change()
        {
            int SelectedIndex = -1;
            this.Dispatcher.Invoke(new Action(delegate
            {
                DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Visible;
                SelectedIndex = ComboBox_Profile.SelectedIndex;
            }));
            if (SelectedIndex >= 0 && SelectedIndex < 3)
            {
                // Profilechange is true and ReadFeedbackData is false for the whole reload, and
                // both are restored at the end of this block. If the code in between throws, they
                // keep these values.
                Profilechange = true;
                ReadFeedbackData = false;
                this.Dispatcher.Invoke(new Action(delegate
                {
                    // Macro recording is switched off and its panel is hidden on every profile
                    // change, so a recording never carries over to another profile.
                    CheckBox_MacroRecord.IsChecked = false;
                    Canvas_MacroSetting.Visibility = Visibility.Collapsed;
                    CheckBox_MacroRecord.Visibility = Visibility.Collapsed;
                }));
                // The profile is sent to the device only when it differs from the cached Profile,
                // so selecting the current profile again causes no device write.
                if (DataCenter._MainWindow.Device_Mouse_GM51W.Profile != SelectedIndex)
                {
                    DataCenter._MainWindow.Device_Mouse_GM51W.Profile = (byte)SelectedIndex;
                    DataCenter._MainWindow.Device_Mouse_GM51W.SetProfile(DataCenter._MainWindow.Device_Mouse_GM51W.Profile);
                }
                // currentprofile is 1-based (index 0 → 1). It is used both for the registry value
                // suffixes and in the command text sent below.
                int currentprofile = -1;
                this.Dispatcher.Invoke(new Action(delegate
                {
                    currentprofile = ComboBox_Profile.SelectedIndex + 1;
                }));
                if (DataCenter._MainWindow.MouseType == MainWindow.EnumMouseType.GM51W_Dongle)
                {
                    // The three branches differ only in the suffix of the value names (_1, _2,
                    // _3). OpenSubKey returns null for a missing key, and GetValue returns null
                    // for a missing value, and both are dereferenced directly here. This means the
                    // key and all five values must exist for the profile.
                    if(currentprofile == 1)
                    {
                        Microsoft.Win32.RegistryKey subKey = Microsoft.Win32.RegistryKey.OpenBaseKey(Microsoft.Win32.RegistryHive.LocalMachine, Microsoft.Win32.RegistryView.Registry64).OpenSubKey("SOFTWARE\\Wow6432Node\\PELRAVEL\\PELRAVEL Center\\Component\\Gaming Gear\\Data\\0x0D5C".Replace("\\", "\\\\"));
                        string Showtime_Selected_str = subKey.GetValue("OSDOnOff_1").ToString();
                        string Showtime_10_str = subKey.GetValue("Time_10_1").ToString();
                        string Showtime_20_str = subKey.GetValue("Time_20_1").ToString();
                        string Showtime_30_str = subKey.GetValue("Time_30_1").ToString();
                        this.Dispatcher.Invoke(new Action(delegate
                        {
                            Timebox_10.Text = Showtime_10_str;
                            Timebox_20.Text = Showtime_20_str;
                            Timebox_30.Text = Showtime_30_str;
                        }));
                        string alpha = subKey.GetValue("Alpha_1").ToString();
                        int alphavalue = Convert.ToInt32(alpha);
                        // The stored alpha is mapped to a slider position: 0x33→20, 0x66→40,
                        // 0x99→60, 0xCC→80, 0xFF→100. Any other value leaves the slider where it
                        // was.
                        if (alphavalue == 0x33)
                            this.Dispatcher.Invoke(new Action(delegate
                            {
                                Slider_OSD_Opacity.Value = 20;
                            }));
                        else if (alphavalue == 0x66)
                            this.Dispatcher.Invoke(new Action(delegate
                            {
                                Slider_OSD_Opacity.Value = 40;
                            }));
                        else if (alphavalue == 0x99)
                            this.Dispatcher.Invoke(new Action(delegate
                            {
                                Slider_OSD_Opacity.Value = 60;
                            }));
                        else if (alphavalue == 0xCC)
                            this.Dispatcher.Invoke(new Action(delegate
                            {
                                Slider_OSD_Opacity.Value = 80;
                            }));
                        else if (alphavalue == 0xFF)
                            this.Dispatcher.Invoke(new Action(delegate
                            {
                                Slider_OSD_Opacity.Value = 100;
                            }));

                        // The string comparison with "True" is exact. Any other stored text,
                        // including "true", unchecks the low-battery option.
                        if (Showtime_Selected_str == "True")
                            this.Dispatcher.Invoke(new Action(delegate
                            {
                                CheckBox_LowbatteryOSD.IsChecked = true;
                            }));
                        else
                            this.Dispatcher.Invoke(new Action(delegate
                            {
                                CheckBox_LowbatteryOSD.IsChecked = false;
                            }));
                    }
                    else if (currentprofile == 2)
                    {
                        Microsoft.Win32.RegistryKey subKey = Microsoft.Win32.RegistryKey.OpenBaseKey(Microsoft.Win32.RegistryHive.LocalMachine, Microsoft.Win32.RegistryView.Registry64).OpenSubKey("SOFTWARE\\Wow6432Node\\PELRAVEL\\PELRAVEL Center\\Component\\Gaming Gear\\Data\\0x0D5C".Replace("\\", "\\\\"));
                        string Showtime_Selected_str = subKey.GetValue("OSDOnOff_2").ToString();
                        string Showtime_10_str = subKey.GetValue("Time_10_2").ToString();
                        string Showtime_20_str = subKey.GetValue("Time_20_2").ToString();
                        string Showtime_30_str = subKey.GetValue("Time_30_2").ToString();
                        this.Dispatcher.Invoke(new Action(delegate
                        {
                            Timebox_10.Text = Showtime_10_str;
                            Timebox_20.Text = Showtime_20_str;
                            Timebox_30.Text = Showtime_30_str;
                        }));
                        string alpha = subKey.GetValue("Alpha_2").ToString();
                        int alphavalue = Convert.ToInt32(alpha);
                        // Same alpha-to-slider mapping as for profile 1, read from Alpha_2.
                        if (alphavalue == 0x33)
                            this.Dispatcher.Invoke(new Action(delegate
                            {
                                Slider_OSD_Opacity.Value = 20;
                            }));
                        else if (alphavalue == 0x66)
                            this.Dispatcher.Invoke(new Action(delegate
                            {
                                Slider_OSD_Opacity.Value = 40;
                            }));
                        else if (alphavalue == 0x99)
                            this.Dispatcher.Invoke(new Action(delegate
                            {
                                Slider_OSD_Opacity.Value = 60;
                            }));
                        else if (alphavalue == 0xCC)
                            this.Dispatcher.Invoke(new Action(delegate
                            {
                                Slider_OSD_Opacity.Value = 80;
                            }));
                        else if (alphavalue == 0xFF)
                            this.Dispatcher.Invoke(new Action(delegate
                            {
                                Slider_OSD_Opacity.Value = 100;
                            }));

                        if (Showtime_Selected_str == "True")
                            this.Dispatcher.Invoke(new Action(delegate
                            {
                                CheckBox_LowbatteryOSD.IsChecked = true;
                            }));
                        else
                            this.Dispatcher.Invoke(new Action(delegate
                            {
                                CheckBox_LowbatteryOSD.IsChecked = false;
                            }));
                    }
                    else if (currentprofile == 3)
                    {
                        Microsoft.Win32.RegistryKey subKey = Microsoft.Win32.RegistryKey.OpenBaseKey(Microsoft.Win32.RegistryHive.LocalMachine, Microsoft.Win32.RegistryView.Registry64).OpenSubKey("SOFTWARE\\Wow6432Node\\PELRAVEL\\PELRAVEL Center\\Component\\Gaming Gear\\Data\\0x0D5C".Replace("\\", "\\\\"));
                        string Showtime_Selected_str = subKey.GetValue("OSDOnOff_3").ToString();
                        string Showtime_10_str = subKey.GetValue("Time_10_3").ToString();
                        string Showtime_20_str = subKey.GetValue("Time_20_3").ToString();
                        string Showtime_30_str = subKey.GetValue("Time_30_3").ToString();
                        this.Dispatcher.Invoke(new Action(delegate
                        {
                            Timebox_10.Text = Showtime_10_str;
                            Timebox_20.Text = Showtime_20_str;
                            Timebox_30.Text = Showtime_30_str;
                        }));
                        string alpha = subKey.GetValue("Alpha_3").ToString();
                        int alphavalue = Convert.ToInt32(alpha);
                        // Same alpha-to-slider mapping as for profile 1, read from Alpha_3.
                        if (alphavalue == 0x33)
                            this.Dispatcher.Invoke(new Action(delegate
                            {
                                Slider_OSD_Opacity.Value = 20;
                            }));
                        else if (alphavalue == 0x66)
                            this.Dispatcher.Invoke(new Action(delegate
                            {
                                Slider_OSD_Opacity.Value = 40;
                            }));
                        else if (alphavalue == 0x99)
                            this.Dispatcher.Invoke(new Action(delegate
                            {
                                Slider_OSD_Opacity.Value = 60;
                            }));
                        else if (alphavalue == 0xCC)
                            this.Dispatcher.Invoke(new Action(delegate
                            {
                                Slider_OSD_Opacity.Value = 80;
                            }));
                        else if (alphavalue == 0xFF)
                            this.Dispatcher.Invoke(new Action(delegate
                            {
                                Slider_OSD_Opacity.Value = 100;
                            }));

                        if (Showtime_Selected_str == "True")
                            this.Dispatcher.Invoke(new Action(delegate
                            {
                                CheckBox_LowbatteryOSD.IsChecked = true;
                            }));
                        else
                            this.Dispatcher.Invoke(new Action(delegate
                            {
                                CheckBox_LowbatteryOSD.IsChecked = false;
                            }));
                    }

                    // This task is started without being awaited, so the send can finish after the
                    // rest of this method has already run.
                    Task.Run(() => {
                        // The message is the CMD_SetLowbatteryProfile bytes followed by the UTF-8
                        // text "0x0D5C,<profile>". For profile 2 the appended text is "0x0D5C,2",
                        // which is 8 bytes.
                        byte[] dataBytes = Encoding.UTF8.GetBytes("0x0D5C," + currentprofile.ToString());
                        byte[] sendBytes = new byte[DataCenter.CMD_SetLowbatteryProfile.Length + dataBytes.Length];
                        // Each index below the prefix length copies from the command. Every later
                        // index copies from dataBytes, offset by the prefix length.
                        for (int i = 0; i < sendBytes.Length; i++)
                        {
                            sendBytes[i] = i < DataCenter.CMD_SetLowbatteryProfile.Length ? DataCenter.CMD_SetLowbatteryProfile[i] : dataBytes[i - DataCenter.CMD_SetLowbatteryProfile.Length];
                        }
                        CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, sendBytes);
                    });
                }

                // Data_Init makes the full device read happen only the first time each profile is
                // shown. Later switches reuse the cached MouseData and, on a dongle, only re-apply
                // the stored polling rate.
                if (!DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[(int)DataCenter._MainWindow.Device_Mouse_GM51W.Profile].Data_Init)
                {
                    DataCenter._MainWindow.WriteLog("LoadDataFromDevice");
                    LoadDataFromDevice();
                    DataCenter._MainWindow.WriteLog("LoadDataFromDevice - End");
                    DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[(int)DataCenter._MainWindow.Device_Mouse_GM51W.Profile].Data_Init = true;
                }
                else
                {
                    if (DataCenter._MainWindow.MouseType == MainWindow.EnumMouseType.GM51W_Dongle)
                    {
                        DataCenter._MainWindow.Device_Mouse_GM51W.SetDongleDisConnect();
                        DataCenter._MainWindow.Device_Mouse_GM51W.SetPollingRate(DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[(int)DataCenter._MainWindow.Device_Mouse_GM51W.Profile].PollingRate, true);
                    }
                }

                DataCenter._MainWindow.WriteLog("UILoadDataFromProfile");
                // UILoadDataFromProfile touches controls directly, so it must run on the UI
                // thread.
                this.Dispatcher.Invoke(new Action(delegate
                {
                    UILoadDataFromProfile();
                }));
                DataCenter._MainWindow.WriteLog("GearMode");
                // If the matching toggle is already checked, setting IsChecked again raises no
                // Checked event, so the focus brush is applied here by hand. Otherwise checking it
                // raises the event. Modes 1 and 2 enable angle snap. Mode 3 and any unexpected
                // value select mode 3 and disable it.
                switch (DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[(int)DataCenter._MainWindow.Device_Mouse_GM51W.Profile].GearMode)
                {
                    case 1:
                        this.Dispatcher.Invoke(new Action(delegate
                        {
                            if (UI_GearMode_Mode1_Button.IsChecked == true)
                            {
                                UI_GearMode_Mode1_Line.Background = TryFindResource("Color_GG_GearModeMode_ToggleButton_Foreground_Focus") as SolidColorBrush;
                                UI_GearMode_Mode1_Button.Foreground = TryFindResource("Color_GG_GearModeMode_ToggleButton_Foreground_Focus") as SolidColorBrush;
                            }
                            else
                                UI_GearMode_Mode1_Button.IsChecked = true;
                            Textbolck_AngleSnap.Style = TryFindResource("Gaming_Style_Sensor") as Style;
                            CheckBox_AngleSnap.IsEnabled = true;
                        }));
                        break;
                    case 2:
                        this.Dispatcher.Invoke(new Action(delegate
                        {
                            if (UI_GearMode_Mode2_Button.IsChecked == true)
                            {
                                UI_GearMode_Mode2_Line.Background = TryFindResource("Color_GG_GearModeMode_ToggleButton_Foreground_Focus") as SolidColorBrush;
                                UI_GearMode_Mode2_Button.Foreground = TryFindResource("Color_GG_GearModeMode_ToggleButton_Foreground_Focus") as SolidColorBrush;
                            }
                            else
                                UI_GearMode_Mode2_Button.IsChecked = true;
                            Textbolck_AngleSnap.Style = TryFindResource("Gaming_Style_Sensor") as Style;
                            CheckBox_AngleSnap.IsEnabled = true;
                        }));
                        break;
                    case 3:
                        this.Dispatcher.Invoke(new Action(delegate
                        {
                            if (UI_GearMode_Mode3_Button.IsChecked == true)
                            {
                                UI_GearMode_Mode3_Line.Background = TryFindResource("Color_GG_GearModeMode_ToggleButton_Foreground_Focus") as SolidColorBrush;
                                UI_GearMode_Mode3_Button.Foreground = TryFindResource("Color_GG_GearModeMode_ToggleButton_Foreground_Focus") as SolidColorBrush;
                            }
                            else
                                UI_GearMode_Mode3_Button.IsChecked = true;
                            Textbolck_AngleSnap.Style = TryFindResource("Gaming_Style_Sensor_Disable") as Style;
                            CheckBox_AngleSnap.IsEnabled = false;
                        }));
                        break;
                    default:
                        this.Dispatcher.Invoke(new Action(delegate
                        {
                            if (UI_GearMode_Mode3_Button.IsChecked == true)
                            {
                                UI_GearMode_Mode3_Line.Background = TryFindResource("Color_GG_GearModeMode_ToggleButton_Foreground_Focus") as SolidColorBrush;
                                UI_GearMode_Mode3_Button.Foreground = TryFindResource("Color_GG_GearModeMode_ToggleButton_Foreground_Focus") as SolidColorBrush;
                            }
                            else
                                UI_GearMode_Mode3_Button.IsChecked = true;
                            Textbolck_AngleSnap.Style = TryFindResource("Gaming_Style_Sensor_Disable") as Style;
                            CheckBox_AngleSnap.IsEnabled = false;
                        }));
                        break;
                }

                // UI參數調整
                DataCenter._MainWindow.WriteLog("UI參數調整");
                // Button setting 1 is selected and button 176 is loaded. Inside
                // UILoadDataFromProfile_Button, 176 % 176 gives ButtonData[0].
                this.Dispatcher.Invoke(new Action(delegate
                {
                    RadioButton_ButtonSetting1.IsChecked = true;
                    UILoadDataFromProfile_Button(176);
                }));
                ReadFeedbackData = true;
                Profilechange = false;
            }

            this.Dispatcher.Invoke(new Action(delegate
            {
                if (!IsReset)
                    DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Collapsed;
            }));
        }

        /// <summary>
        /// Reads the current profile from the device into MouseData. GetSensor runs first, and the
        /// DPI working fields (_temp) are then taken from what it left in MouseData. The DPI level
        /// is set from DPILevel_cur into both DPILevel and DPILevel_temp. The macro list is built
        /// only while MacroData is empty, so it is filled once and shared across profiles.
        /// </summary>
        private void LoadDataFromDevice()
        {
            DataCenter._MainWindow.Device_Mouse_GM51W.GetSensor();
            DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[(int)DataCenter._MainWindow.Device_Mouse_GM51W.Profile].DPIData_Zoom_temp = DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[(int)DataCenter._MainWindow.Device_Mouse_GM51W.Profile].DPIData_Zoom;
            DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[(int)DataCenter._MainWindow.Device_Mouse_GM51W.Profile].DPIData_temp = DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[(int)DataCenter._MainWindow.Device_Mouse_GM51W.Profile].DPIData;
            DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[(int)DataCenter._MainWindow.Device_Mouse_GM51W.Profile].DPILevel = DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[(int)DataCenter._MainWindow.Device_Mouse_GM51W.Profile].DPILevel_temp = DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[(int)DataCenter._MainWindow.Device_Mouse_GM51W.Profile].DPILevel_cur;
            DataCenter._MainWindow.Device_Mouse_GM51W.GetButtonData();
            if (DataCenter._MainWindow.Device_Mouse_GM51W.MacroData.Count == 0)
                DataCenter._MainWindow.Device_Mouse_GM51W.MacroDataToList();
            DataCenter._MainWindow.Device_Mouse_GM51W.GetLEDSleepMode();
            DataCenter._MainWindow.Device_Mouse_GM51W.GetGearMode();
            // On a dongle the polling rate is read, then after a 10 ms pause the dongle is
            // disconnected and the same rate is written back with the true flag. Other mouse types
            // only read it.
            if (DataCenter._MainWindow.MouseType == MainWindow.EnumMouseType.GM51W_Dongle)
            {
                DataCenter._MainWindow.Device_Mouse_GM51W.GetPollingRate(false);
                Thread.Sleep(10);
                DataCenter._MainWindow.Device_Mouse_GM51W.SetDongleDisConnect();
                DataCenter._MainWindow.Device_Mouse_GM51W.SetPollingRate(DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[(int)DataCenter._MainWindow.Device_Mouse_GM51W.Profile].PollingRate, true);
            }
            else
                DataCenter._MainWindow.Device_Mouse_GM51W.GetPollingRate(false);
        }

        /// <summary>
        /// Fills the profile controls from the cached MouseData of the current profile. It must run
        /// on the UI thread.
        /// </summary>
        private void UILoadDataFromProfile()
        {
            UIButtonStringChange();
            // The ComboBox index is the base-2 logarithm of PollingRate, truncated to byte. For
            // example, 1→0, 2→1, 4→2, 8→3. A value that is not a power of two rounds down.
            ComboBox_PollingRateSwitch.SelectedIndex = (byte)Math.Log(DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[(int)DataCenter._MainWindow.Device_Mouse_GM51W.Profile].PollingRate, 2);
            // A Lift value of 2 selects entry 0. Every other value selects entry 1.
            if (DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[(int)DataCenter._MainWindow.Device_Mouse_GM51W.Profile].Lift == 2)
                ComboBox_LiftSwitch.SelectedIndex = 0;
            else
                ComboBox_LiftSwitch.SelectedIndex = 1;
            CheckBox_AngleSnap.IsChecked = DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[(int)DataCenter._MainWindow.Device_Mouse_GM51W.Profile].AngleSnap == 1;
            // The check is inverted relative to the stored value: MotionSync 0 shows as checked,
            // and any other value shows as unchecked.
            CheckBox_MotionSync.IsChecked = DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[(int)DataCenter._MainWindow.Device_Mouse_GM51W.Profile].MotionSync == 0;
            if (DataCenter._MainWindow.MouseType == MainWindow.EnumMouseType.GM51W_Dongle)
            {
                // bSelf is true only while this assignment runs, which marks the LED sleep
                // checkbox change as coming from this load.
                bSelf = true;
                CheckBox_LEDSleepMode.IsChecked = (DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[(int)DataCenter._MainWindow.Device_Mouse_GM51W.Profile].LEDSleepMode == 1);
                bSelf = false;
            }
            UILoadDataFromProfile_DPI_New();
        }

        /// <summary>
        /// Decodes one stored button code into the action selector and its sub-list. ButtonNumber
        /// is reduced modulo 176, so 176 maps to ButtonData[0]. The ranges do not overlap. A code
        /// outside all of them, for example 0x20 or 0xEC, leaves the controls unchanged.
        /// </summary>
        private void UILoadDataFromProfile_Button(int ButtonNumber)
        {
            byte CurValue = DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[(int)DataCenter._MainWindow.Device_Mouse_GM51W.Profile].ButtonData[ButtonNumber % 176];

            bool bMouseButton = ((CurValue >= 0xB0) && (CurValue <= 0xB5));
            bool bMultimedia = ((CurValue >= 0xF0) && (CurValue <= 0xF6));
            bool bDPI = ((CurValue >= 0xEA) && (CurValue <= 0xEB));
            bool bLeftRightSwap = (CurValue == 0xE8 || CurValue == 0xE9);
            bool bMacro = (CurValue >= 0x00) && (CurValue <= 0x1D);
            bool bNull = (CurValue == 255);
            if (bMouseButton)
            {
                ComboBox_1_ActionsSelector.SelectedIndex = (int)Device_Mouse_GM51W.MouseAction.Mouse;
                // Mouse button codes 0xB0–0xB5 become indexes 0–5. For example, 0xB2 (178) % 176
                // gives 2.
                ComboBox_1_MouseButton.SelectedIndex = CurValue % 176;
            }
            else if (bMultimedia)
            {
                ComboBox_1_ActionsSelector.SelectedIndex = (int)Device_Mouse_GM51W.MouseAction.Multimedia;
                // Multimedia codes 0xF0–0xF6 become indexes 0–6. For example, 0xF3 (243) % 240
                // gives 3.
                ComboBox_1_Multimedia.SelectedIndex = CurValue % 240;
            }
            else if (bLeftRightSwap)
            {
                ComboBox_1_ActionsSelector.SelectedIndex = (int)Device_Mouse_GM51W.MouseAction.Mouse;
                // The two swap codes are placed after the six mouse buttons in the same list: 0xE8
                // (232) → 0 + 5 = 5, and 0xE9 → 6.
                ComboBox_1_MouseButton.SelectedIndex = (CurValue % 232) + 5;
            }
            else if (bDPI)
            {
                ComboBox_1_ActionsSelector.SelectedIndex = (int)Device_Mouse_GM51W.MouseAction.DPILoop;
                // DPI codes become 0xEA (234) → 0 and 0xEB → 1.
                ComboBox_1_DPIButton.SelectedIndex = CurValue % 234;
            }
            else if (bMacro)
            {
                ComboBox_1_ActionsSelector.SelectedIndex = (int)Device_Mouse_GM51W.MouseAction.MacroKey;
                // Macro codes 0x00–0x1D are used directly as the macro index, 0–29.
                ComboBox_MacroSwitch.SelectedIndex = CurValue;
            }
            else if (bNull)
                ComboBox_1_ActionsSelector.SelectedIndex = (int)Device_Mouse_GM51W.MouseAction.None;
        }

        /// <summary>
        /// Places the DPI slider for the current level. The slider step depends on that level's
        /// zoom byte, and the text box shows the slider value × 100. bFeedback is true only while
        /// these controls are being written.
        /// </summary>
        private void UILoadDataFromProfile_DPI_New()
        {
            bFeedback = true;
            byte DPILevel = DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[(int)DataCenter._MainWindow.Device_Mouse_GM51W.Profile].DPIData_temp[DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[(int)DataCenter._MainWindow.Device_Mouse_GM51W.Profile].DPILevel_temp];
            switch (DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[(int)DataCenter._MainWindow.Device_Mouse_GM51W.Profile].DPIData_Zoom_temp[DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[(int)DataCenter._MainWindow.Device_Mouse_GM51W.Profile].DPILevel_temp])
            {
                case 17:
                    // For zoom 17 the step is doubled. For example, DPI byte 9 gives slider 20 and
                    // text "2000".
                    Slider_DPI_All._slider.Value = (DPILevel + 1) * 2;
                    ComboBox_DPISwitch.SelectedIndex = (int)DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[(int)DataCenter._MainWindow.Device_Mouse_GM51W.Profile].DPILevel_temp;
                    Slider_DPI_All.TextBox_DPI.Text = (Slider_DPI_All._slider.Value * 100).ToString();
                    break;
                case 102:
                    // For zoom 102 the step is ×7. For example, DPI byte 9 gives slider 70 and
                    // text "7000".
                    Slider_DPI_All._slider.Value = (DPILevel + 1) * 7;
                    ComboBox_DPISwitch.SelectedIndex = (int)DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[(int)DataCenter._MainWindow.Device_Mouse_GM51W.Profile].DPILevel_temp;
                    Slider_DPI_All.TextBox_DPI.Text = (Slider_DPI_All._slider.Value * 100).ToString();
                    break;
                case 255:
                    // For zoom 255 the DPI byte is ignored, and the slider is fixed at 257, shown
                    // as "25700".
                    Slider_DPI_All._slider.Value = 257;
                    ComboBox_DPISwitch.SelectedIndex = (int)DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[(int)DataCenter._MainWindow.Device_Mouse_GM51W.Profile].DPILevel_temp;
                    Slider_DPI_All.TextBox_DPI.Text = (Slider_DPI_All._slider.Value * 100).ToString();
                    break;
                default:
                    // For any other zoom the slider is DPI byte + 1. For example, 15 gives 16 and
                    // text "1600".
                    Slider_DPI_All._slider.Value = DPILevel + 1;
                    ComboBox_DPISwitch.SelectedIndex = (int)DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[(int)DataCenter._MainWindow.Device_Mouse_GM51W.Profile].DPILevel_temp;
                    Slider_DPI_All.TextBox_DPI.Text = (Slider_DPI_All._slider.Value * 100).ToString();
                    break;
            }
            bFeedback = false;
        }
        /// <summary>
        /// Selects the current DPI level in the ComboBox and refreshes the text box from the
        /// slider's current value, without moving the slider itself.
        /// </summary>
        private void UILoadDataFromProfile_DPI()
        {
            bFeedback = true;
            byte DPILevel = DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[(int)DataCenter._MainWindow.Device_Mouse_GM51W.Profile].DPIData_temp[DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[(int)DataCenter._MainWindow.Device_Mouse_GM51W.Profile].DPILevel_temp];
            byte ZoomDPILevel = DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[(int)DataCenter._MainWindow.Device_Mouse_GM51W.Profile].DPIData_Zoom_temp[DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[(int)DataCenter._MainWindow.Device_Mouse_GM51W.Profile].DPILevel_temp];
            ComboBox_DPISwitch.SelectedIndex = (int)DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[(int)DataCenter._MainWindow.Device_Mouse_GM51W.Profile].DPILevel_temp;
            Slider_DPI_All.TextBox_DPI.Text = (Slider_DPI_All._slider.Value * 100).ToString();
            bFeedback = false;
        }
        #region Editable
        /// <summary>
        /// Starts renaming the selected profile. IsEdit is set before Focus, so the LostFocus
        /// handler will not hide the box while editing. The Focus call triggers
        /// TextBox_Rename_GotFocus, which loads the current name and selects all of it. The macro
        /// rename and macro record controls are disabled until editing ends.
        /// </summary>
        private void Button_Rename_Checked(object sender, RoutedEventArgs e)
        {
            
            IsEdit = true;
            Button_Rename.Style = this.TryFindResource("Gaming_Style_Button_Profile_Edit_save") as Style;
            TextBox_Rename.Margin = new Thickness(-630, 0, 0, 0);
            Border_Disable.Visibility = Visibility.Visible;
            Border_Disable_RenameMacro.Visibility = Visibility.Visible;
            BottomLine.Visibility = Visibility.Visible;
            CheckBox_RenameMacro.IsEnabled = false;
            CheckBox_MacroRecord.IsEnabled = false;
            TextBox_Rename.Visibility = Visibility.Visible;
            TextBox_Rename.Focus();
        }

        /// <summary>
        /// Commits a profile rename. This runs when the button is unchecked, including through
        /// Return or Tab in the text box. An empty name falls back to the profile-string resource
        /// plus the 1-based number, so index 1 gets that text followed by "2".
        /// </summary>
        private void Button_Rename_Unchecked(object sender, RoutedEventArgs e)
        {
            IsEdit = false;
            Button_Rename.Style = this.TryFindResource("Gaming_Style_Button_Profile_Edit") as Style;
            Border_Disable.Visibility = Visibility.Collapsed;
            Border_Disable_RenameMacro.Visibility = Visibility.Collapsed;
            BottomLine.Visibility = Visibility.Collapsed;
            CheckBox_RenameMacro.IsEnabled = true;
            CheckBox_MacroRecord.IsEnabled = true;

            TextBox_Rename.Visibility = Visibility.Collapsed;
            if (TextBox_Rename.Text == "")
                TextBox_Rename.Text = this.TryFindResource("T_String_Profile_") as string + (ComboBox_Profile.SelectedIndex + 1).ToString();
            // The index is saved before ItemsSource is cleared, because clearing the source drops
            // the selection. Re-binding afterwards makes the ComboBox rebuild its items from the
            // edited ListData.
            int Index = ComboBox_Profile.SelectedIndex;
            ComboBox_Profile.ItemsSource = null;

            ListData[Index].Value = TextBox_Rename.Text;

            DirectoryDetect();
            // The path is GearPath + MouseType + "\\" + MouseType + "_Profile", for example a
            // GM51W_Dongle folder holding GM51W_Dongle_Profile. FileMode.Create replaces the whole
            // file, and every profile name is rewritten one per line in ListData order.
            using (FileStream fs = new FileStream(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + "\\" + DataCenter._MainWindow.MouseType.ToString() + "_Profile", FileMode.Create))
            {
                using (StreamWriter sw = new StreamWriter(fs))
                {   //建立 StreamWriter 物件寫入檔案
                    for (int i = 0; i < ListData.Count; i++)
                        sw.WriteLine(ListData[i].Value);
                }
                fs.Close();
            }

            ComboBox_Profile.ItemsSource = ListData;
            ComboBox_Profile.SelectedIndex = Index;

            // The box is cleared so the next GotFocus reloads the name fresh from ListData.
            TextBox_Rename.Text = "";
            Border_Caret.Visibility = Visibility.Collapsed;
        }

        private void TextBox_Rename_SelectionChanged(object sender, RoutedEventArgs e)
        {
            // The custom caret is repositioned on every selection or caret move.
            ChangeCaretPos(sender as TextBox);
        }

        private void TextBox_Rename_GotFocus(object sender, RoutedEventArgs e)
        {
            // GetTextBoxFocus lets ChangeCaretPos show the custom caret only while the box has
            // focus.
            GetTextBoxFocus = true;
            TextBox_Rename.Text = ListData[ComboBox_Profile.SelectedIndex].Value;
            TextBox_Rename.Select(0, TextBox_Rename.Text.Length);
        }

        private void TextBox_Rename_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Space and IME composition keys are swallowed, so names cannot be typed with spaces
            // or through an IME.
            if (e.Key == Key.Space || e.Key == Key.ImeProcessed)
                e.Handled = true;
            // Return or Tab ends editing by unchecking the button, which runs the commit in
            // Button_Rename_Unchecked.
            if (e.Key == Key.Return || e.Key == Key.Tab)
                Button_Rename.IsChecked = false;
        }

        private void TextBox_Rename_PreviewExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            // Paste, copy and cut are cancelled, so text can only enter the name by typing.
            if (e.Command == ApplicationCommands.Paste || e.Command == ApplicationCommands.Copy || e.Command == ApplicationCommands.Cut) e.Handled = true;
        }

        private void TextBox_Rename_PreviewMouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Every right-button release is marked handled, so the TextBox never processes it.
            e.Handled = true;
        }

        private void TextBox_Rename_LostFocus(object sender, RoutedEventArgs e)
        {
            GetTextBoxFocus = false;
            // The box is hidden only when focus is lost outside edit mode. While IsEdit is true it
            // stays open until the button is unchecked.
            if (TextBox_Rename.Visibility == Visibility.Visible && !IsEdit)
            {
                Border_Caret.Visibility = Visibility.Collapsed;
                TextBox_Rename.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Draws a custom caret as a border on the Canvas_PopContent of DataCenter._GM51W, aligned
        /// with the text box's real caret.
        /// </summary>
        private void ChangeCaretPos(TextBox TextBoxBuffer)
        {
            Rect_Caret = TextBoxBuffer.GetRectFromCharacterIndex(TextBoxBuffer.CaretIndex);
            // GetRectFromCharacterIndex can return an empty rect with infinite X and Y before the
            // text is laid out. In that case the caret is left untouched.
            if (!Double.IsInfinity(Rect_Caret.X) && !Double.IsInfinity(Rect_Caret.Y))
            {
                if (GetTextBoxFocus && Border_Caret.Visibility != Visibility.Visible)
                {
                    Border_Caret.Visibility = Visibility.Visible;
                }
                Point_Caret = TextBoxBuffer.TranslatePoint(new Point(0, 0), DataCenter._GM51W.Canvas_PopContent);
                // The border is inset 4 units at the top and bottom. For example, a 24-high caret
                // rect gives a 16-high border placed 4 below the rect's top.
                Border_Caret.Height = Rect_Caret.Height - 8;
                Border_Caret.Margin = new Thickness(Point_Caret.X + Rect_Caret.X, Point_Caret.Y + Rect_Caret.Y + 4, 0, 0);
            }
        }

        /// <summary>
        /// Starts renaming a macro, in the same way as the profile rename. IsEdit is set first, the
        /// macro editor button is hidden, profile rename and macro record are disabled, and the
        /// macro name box is shown and focused.
        /// </summary>
        private void CheckBox_RenameMacro_Checked(object sender, RoutedEventArgs e)
        {
            IsEdit = true;
            CheckBox_RenameMacro.Style = this.TryFindResource("Gaming_Style_Button_Profile_Edit_save") as Style;
            GM51W_Button_Macro_Editor.Visibility = Visibility.Collapsed;
            Border_Disable_Rename.Visibility = Visibility.Visible;
            BottomLine.Visibility = Visibility.Visible;
            Button_Rename.IsEnabled = false;
            CheckBox_MacroRecord.IsEnabled = false;
            TextBox_RenameMacro.Visibility = Visibility.Visible;
            TextBox_RenameMacro.Focus();
        }

        #endregion
    }
}
