/*
 * Moves one mouse's per-profile settings between the device object, the Windows registry and this
 * control's widgets. A profile change starts on the UI thread and then runs on a worker thread.
 * That worker sends the profile command, reads the low-battery OSD values from the registry, and
 * reads device data the first time a profile is used. It then refreshes the sensor, gear-mode and
 * button pages through Dispatcher.Invoke. All state lives in the shared device object reached
 * through DataCenter._MainWindow and is indexed by its current Profile, so Profile must be set
 * before any of the loaders run. Other helpers pack recorded macro steps into device byte rows,
 * label the eight buttons, step combo boxes with the mouse wheel and place a drawn caret.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Media;
using System.Threading;
using System.Windows.Media;
using RawInput_dll;
using Newtonsoft.Json;

namespace UC_Gaming_Gear
{
    /// <summary>
    /// VERSA300Elite_MLG.xaml 的互動邏輯
    /// </summary>
    public partial class UC_VERSA300Elite_MLG : UserControl
    {
        /// <summary>
        /// 設定巨集資料
        /// </summary>
        private void VERSA300Elite_MacroData() //To Device
        {
            // Wipes all 30 rows of 40 bytes first, so a shorter macro leaves no bytes from an
            // earlier, longer one. The layout holds 10 steps of 4 bytes per row, 300 steps in all.
            for (int x = 0; x < 30; x++)//清空，避免殘留資料
            {
                Array.Clear(DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.MacroData[x], 0, 40);
            }

            // The step count written here is the number of entries in the recorded list, not the
            // highest step index.
            DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.GM51WMacroLength = (byte)(HookHandle.Mouse_MacroAllStepList.Count);

            foreach (var item in HookHandle.Mouse_MacroAllStepList)
            {
                // Steps are 1-based and 4 bytes wide, so step index n goes to row (n-1)/10 at byte
                // ((n-1)%10)*4. For example, index 13 lands in row 1 at byte 8. Byte 0 of the slot
                // is the HID code and byte 1 is the press or release action.
                DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.MacroData[(item.index - 1) / 10][((item.index - 1) % 10) * 4] = (byte)(item.MouseHIDCode);
                
                // The action is chosen by finding the localized "press" resource text inside the
                // step's instruction string, so it depends on the active language resources. Any
                // step without that text is written as a release.
                if (item.instruction.IndexOf(TryFindResource("T_String_Press") as string) > -1)
                {
                    DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.MacroData[(item.index - 1) / 10][1 + ((item.index - 1) % 10) * 4] = 0x3C;//動作為按下
                }
                else
                {
                    DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.MacroData[(item.index - 1) / 10][1 + ((item.index - 1) % 10) * 4] = 0x5C;//動作為放開
                }
                // Rebuilds the 16-bit delay from its two bytes, forces 0 up to 1, caps it at 16000
                // and then doubles it. For example, high 1 and low 44 give 300, which becomes 600.
                int delay = ((((item.delayHighByte * 256) + item.delayLowByte))); 
                if (delay == 0)
                {
                    delay = 1;
                }
                if (delay >= 16000)
                {
                    delay = 16000;
                }
                delay *= 2;

                // A step's delay is stored in the previous step's bytes 2 and 3. The delay
                // recorded on step 1 is therefore never written, and the last step's delay bytes
                // stay zero from the clear above.
                if (item.index > 1) //將作前一筆按鍵的延遲時間
                {
                    // Little-endian split of the doubled delay. 600 is written as low 88 and high
                    // 2, in the slot of step index-1. For index 13 that is row 1, bytes 6 and 7.
                    DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.MacroData[(item.index - 2) / 10][2 + ((item.index - 2) % 10) * 4] = (byte)(delay % 256);
                    DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.MacroData[(item.index - 2) / 10][3 + ((item.index - 2) % 10) * 4] = (byte)(delay / 256);

                }
            }
        }
        /// <summary>
        /// Refreshes the labels of all eight button radio buttons from the current profile's
        /// ButtonData.
        /// </summary>
        void UIButtonStringChange()
        {
            for ( int ButtonNumber = 0; ButtonNumber < 8; ButtonNumber++)
            {
                ButtonSetting_ChangeButtonString(ButtonNumber);
            }
        }
        /// <summary>
        /// Turns one stored button code into display text. Known function codes map to localized
        /// resources, and any other value is used as an index into the macro name list.
        /// </summary>
        void ButtonSetting_ChangeButtonString(int ButtonNumber)
        {
            string ButtonString = "";

            // Reads the raw byte for this button position from the current profile. Profile must
            // already point at a valid MouseData entry.
            switch (DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.Profile].ButtonData[ButtonNumber])
            {
                case 0xB0:
                    ButtonString = TryFindResource("T_String_ButtonL") as string;
                    break;
                case 0xB1:
                    ButtonString = TryFindResource("T_String_ButtonR") as string;
                    break;
                case 0xB2:
                    ButtonString = TryFindResource("T_String_ButtonM") as string;
                    break;
                case 0xB3:
                    ButtonString = TryFindResource("T_String_Backward") as string;
                    break;
                case 0xB4:
                    ButtonString = TryFindResource("T_String_Forward") as string;
                    break;
                case 0xFF:
                    ButtonString = TryFindResource("T_String_Disable") as string;
                    break;
                case 0xF0:
                    ButtonString = TryFindResource("T_String_PlayPause") as string;
                    break;
                case 0xF1:
                    ButtonString = TryFindResource("T_String_Stop") as string;
                    break;
                case 0xF2:
                    ButtonString = TryFindResource("T_String_PreTrack") as string;
                    break;
                case 0xF3:
                    ButtonString = TryFindResource("T_String_NextTrack") as string;
                    break;
                case 0xF4:
                    ButtonString = TryFindResource("T_String_Mute") as string;
                    break;
                case 0xF5:
                    ButtonString = TryFindResource("T_String_VolumeDown") as string;
                    break;
                case 0xF6:
                    ButtonString = TryFindResource("T_String_VolumeUp") as string;
                    break;
                case 0xE8:
                    ButtonString = TryFindResource("T_String_ScrollUp") as string;
                    break;
                case 0xE9:
                    ButtonString = TryFindResource("T_String_ScrollDown") as string;
                    break;
                case 0xEA:
                    ButtonString = TryFindResource("T_String_CycleDPIlevelPlus") as string;
                    break;
                case 0xEB:
                    ButtonString = TryFindResource("T_String_CycleDPIlevelMinus") as string;
                    break;
                // Values with no named case are treated as macro numbers. The byte is used
                // directly as the MacroName index, so code 3 shows the fourth macro name.
                default:
                    ButtonString = DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.DeviceNameData_Show.MacroName[DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.Profile].ButtonData[ButtonNumber]];
                    break;
            }

            // Takes the dictionary entry at the same ordinal position as the button number and
            // writes the text into its radio button key.
            Dict_RadioToPath.ElementAt(ButtonNumber).Key.Content = ButtonString;
        }


        private void ComboBox_PollingRateSwitch_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }
        /// <summary>
        /// Lets the mouse wheel step through the polling rate list one item at a time and stops at
        /// both ends.
        /// </summary>
        private void ComboBox_PollingRateSwitch_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            ComboBox comboBox = sender as ComboBox;

            int selectedIndex = comboBox.SelectedIndex;
            int count = comboBox.Items.Count - 1;

            // A positive Delta (wheel up) moves to the previous item and a negative one to the
            // next. A zero Delta changes nothing.
            if (e.Delta > 0)
            {
                if (selectedIndex > 0)
                {
                    comboBox.SelectedIndex--;
                }
            }
            else if (e.Delta < 0)
            {
                if (selectedIndex < count)
                {
                    comboBox.SelectedIndex++;
                }
            }
            // Marking the preview event handled stops the bubbling MouseWheel event, so neither
            // the ComboBox nor a parent scroll viewer acts on the same wheel notch.
            e.Handled = true;
        }
        private void ComboBox_LiftSwitch_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }
        /// <summary>
        /// Same wheel stepping as the polling rate box, applied to the lift-off distance list.
        /// </summary>
        private void ComboBox_LiftSwitch_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {

            ComboBox comboBox = sender as ComboBox;

            int selectedIndex = comboBox.SelectedIndex;
            int count = comboBox.Items.Count - 1;

            if (e.Delta > 0)
            {
                if (selectedIndex > 0)
                {
                    comboBox.SelectedIndex--;
                }
            }
            else if (e.Delta < 0)
            {
                if (selectedIndex < count)
                {
                    comboBox.SelectedIndex++;
                }
            }
            e.Handled = true;
        }
        private void CheckBox_AngleSnap_Checked(object sender, RoutedEventArgs e)
        {
        }
        private void CheckBox_AngleSnap_Unchecked(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Shows the popup message for LED auto-sleep being turned on, but only when the user
        /// clicked the box.
        /// </summary>
        private void CheckBox_LEDSleepMode_Checked(object sender, RoutedEventArgs e)
        {
            // bSelf is raised by UILoadDataFromProfile while it sets IsChecked from stored data,
            // so loading a profile does not pop up this message.
            if (bSelf) { 
                return;
            }
            
                DataCenter._MainWindow._content.Text = TryFindResource("T_String_LEDAutoSleepModeOn") as string;
                DataCenter._MainWindow.grid_PopMessage.Visibility = Visibility.Visible;
           
        }

        /// <summary>
        /// Counterpart of the checked handler. It shows the auto-sleep "off" message unless the
        /// change came from loading a profile.
        /// </summary>
        private void CheckBox_LEDSleepMode_Unchecked(object sender, RoutedEventArgs e)
        {
            if (bSelf)
                return;
            
                DataCenter._MainWindow._content.Text = TryFindResource("T_String_LEDAutoSleepModeOff") as string;
                DataCenter._MainWindow.grid_PopMessage.Visibility = Visibility.Visible;
           
        }

        /// <summary>
        /// Starts the profile switch on a dedicated high-priority thread, so the device I/O does
        /// not block the UI thread.
        /// </summary>
        private void ComboBox_Profile_SelectionChanged(object sender, SelectionChangedEventArgs e)
        { 
            if (ProfileModule.GetSelectedIndex() >= 0)
            {
                // The loading popup is shown at once for a profile that has not been read yet,
                // because that switch includes a full device read.
                if (DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.MouseData[ProfileModule.GetSelectedIndex()].Data_Init == false)
                {
                    DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Visible;
                }
                
                if (Thread_Profile == null)
                {
                    Thread_Profile = new Thread(ComboBox_Profile_Change);
                    Thread_Profile.Priority = ThreadPriority.Highest;
                    Thread_Profile.Start();
                }
                else
                {
                    // A switch still running is aborted before a new one starts, so only one
                    // worker ever drives the device. The worker catches ThreadAbortException and
                    // still hides the popup in its finally block.
                    if (Thread_Profile.IsAlive)
                    {
                        Thread_Profile.Abort();
                    }
                    Thread_Profile = null;
                    Thread_Profile = new Thread(ComboBox_Profile_Change);
                    Thread_Profile.Priority = ThreadPriority.Highest;
                    Thread_Profile.Start();
                }
            }
        }
        /// <summary>
        /// Runs off the UI thread, so every control access below goes through Dispatcher.Invoke,
        /// which blocks until the UI work is done. Its order is: send the profile command, load the
        /// OSD registry values, read the device or resync the dongle, then redraw each settings
        /// page.
        /// </summary>
        private void ComboBox_Profile_Change()
        //修改切換Profile的流程：切換->發送Command->讀取Device Data 片段切換的判斷 執行緒保護
        {
            MainWindow MW = DataCenter._MainWindow;
            Class_Mouse_VERSA300Elite_MLG VERSA300Elite_MLG = MW.Device_Mouse_VERSA300Elite_MLG;

            try
            {
                MW.ProgramLogMessagePrint("--------------------------------------------------------");
                MW.ProgramLogMessagePrint($"Change Profile {VERSA300Elite_MLG.Profile.ToString()}");

                // The combo box index can only be read on the UI thread, so it is copied out
                // through a synchronous Invoke. If no item is selected it stays -1 and the whole
                // switch is skipped.
                int Profile_index = -1;
                Dispatcher.Invoke(() =>
                {
                    MW.UI_Popup_LoadImage.Visibility = Visibility.Visible;
                    Profile_index = ProfileModule.GetSelectedIndex();
                });
  
                if (Profile_index >= 0 && Profile_index < 3)
                {
                    // These two flags are set for the duration of the switch and restored at the
                    // end of this block.
                    Profilechange = true;
                    ReadFeedbackData = false;
                    // Any macro recording in progress is switched off and its UI hidden before the
                    // profile underneath it changes.
                    Dispatcher.Invoke(() =>
                    {
                        //巨集錄製狀態轉換到其他Profile需關閉
                        CheckBox_MacroRecord.IsChecked = false;
                        Canvas_MacroSetting.Visibility = Visibility.Hidden;
                        CheckBox_MacroRecord.Visibility = Visibility.Hidden;

                    });

                    // The profile command is sent to the device only when the index really
                    // differs. Re-selecting the same profile, or the first check, only refreshes
                    // the UI.
                    if (VERSA300Elite_MLG.Profile != (byte)Profile_index)
                    {
                        MW.ProgramLogMessagePrint("Profile change，send Profile command");
                        VERSA300Elite_MLG.Profile = (byte)Profile_index;
                        VERSA300Elite_MLG.SetProfile(VERSA300Elite_MLG.Profile);
                    }
                    else
                    {
                        MW.ProgramLogMessagePrint("Profile not change or first check");
                    }

                    //-------------------- Read Low Battery OSD -------------------------;
                    int currentProfile = -1;
                    Dispatcher.Invoke(() =>
                    {
                         // Registry value names use 1-based profile numbers, while the combo box
                         // index is 0-based.
                         currentProfile = ProfileModule.GetSelectedIndex() + 1;
                    });


                    MW.ProgramLogMessagePrint("Read Low Battery OSD setting");


                   
                    string regPath = @"SOFTWARE\Wow6432Node\PELRAVEL\PELRAVEL Center\Component\Gaming Gear\Data\0xE52E";

                    // The 64-bit registry view is opened explicitly, so the same key is read
                    // whether this process runs as 32-bit or 64-bit.
                    using (var baseKey = Microsoft.Win32.RegistryKey.OpenBaseKey(
                            Microsoft.Win32.RegistryHive.LocalMachine,
                            Microsoft.Win32.RegistryView.Registry64))
                    using (var key = baseKey.OpenSubKey(regPath))
                    {
                        // If the key is missing or the number is outside 1..3, the OSD checkbox is
                        // just cleared and the time and opacity boxes keep their old values.
                        if (key != null && currentProfile >= 1 && currentProfile <= 3)
                        {
                            string OSDOnOff = key.GetValue($"OSDOnOff_{currentProfile}")?.ToString();
                            string Showtime10 = key.GetValue($"Time_10_{currentProfile}")?.ToString();
                            string Showtime20 = key.GetValue($"Time_20_{currentProfile}")?.ToString();
                            string Showtime30 = key.GetValue($"Time_30_{currentProfile}")?.ToString();
                            int Opacity;
                            // A missing or non-numeric alpha value leaves Opacity at 0, so the
                            // slider shows 0.
                            int.TryParse(key.GetValue($"Alpha_{currentProfile}")?.ToString(), out Opacity);

                            //根據此profile 讀取OSD提示模式與主界面顯示模式
                            double OpacityValue = Math.Round(Opacity / 255.0 * 100);

                            Dispatcher.Invoke(new Action(() =>
                            {
                                Timebox_10.Text = Showtime10;
                                Timebox_20.Text = Showtime20;
                                Timebox_30.Text = Showtime30;
                                Slider_OSD_Opacity.Value = OpacityValue;
                                // The stored flag is compared to the exact text "True". Any other
                                // text, or a missing value, leaves the box unchecked.
                                CheckBox_LowbatteryOSD.IsChecked = (OSDOnOff == "True"); 
                            }));
                        }
                        else
                        {
                            Dispatcher.Invoke(() => CheckBox_LowbatteryOSD.IsChecked = false);
                        }
                    }
                    //--------------------   END  -------------------------;

                    MW.ProgramLogMessagePrint("Finish");
                    // Called after the synchronous Invoke above, so it runs with the controls
                    // already holding this profile's registry values.
                    SaveLowBatteryOSD();//存Profile切換後的設定

                    //reset時，     不影響UI
                    if (bReset == false)
                    {
                        // The first visit to a profile pulls everything from the device and then
                        // marks it initialised, so later switches to it reuse the cached
                        // MouseData.
                        if (VERSA300Elite_MLG.MouseData[(int)VERSA300Elite_MLG.Profile].Data_Init == false)//未init
                        {
                            MW.ProgramLogMessagePrint("Current Profile is not initialized, read data from the device");


                            LoadDataFromDevice();


                            MW.ProgramLogMessagePrint("Init Finish");
                            VERSA300Elite_MLG.MouseData[(int)VERSA300Elite_MLG.Profile].Data_Init = true;
                        }
                        //已Init時需發送切換 但是, Dongle需回報PollingRate回報
                        else
                        {
                            MW.ProgramLogMessagePrint("Current Profile has been initialized");

                            //Dongle需回報PollingRate給滑鼠與Dongle
                            if (MW.MouseType == MainWindow.EnumMouseType.VERSA300Elite_MLG_Dongle)
                            {
                                MW.ProgramLogMessagePrint("Read Polling Rate data from the device and write the data to Dongle");

                                VERSA300Elite_MLG.SetDongleDisConnect();
                                VERSA300Elite_MLG.Remotecontrol = false;
                                VERSA300Elite_MLG.EnableRemoteControl();

                                VERSA300Elite_MLG.SetPollingRate(VERSA300Elite_MLG.MouseData[(int)VERSA300Elite_MLG.Profile].PollingRate, true);

                                VERSA300Elite_MLG.SetDongleConnect();

                                MW.ProgramLogMessagePrint("Finish");
                            }
                        }
                    }

                    MW.ProgramLogMessagePrint("Set the Sensor page UI...");

                    Dispatcher.Invoke(new Action(() =>
                    {
                        UILoadDataFromProfile();
                    }));

                    MW.ProgramLogMessagePrint("Finish");

                    MW.ProgramLogMessagePrint("Set the Gear Mode page UI...");

                    // Any gear mode other than 1 or 2 selects the mode 3 controls below.
                    int GearMode = VERSA300Elite_MLG.MouseData[(int)VERSA300Elite_MLG.Profile].GearMode;
                    Dispatcher.Invoke(new Action(() =>
                    {
                        ToggleButton UI_GearMode_Mode_Button = GearMode == 1 ? UI_GearMode_Mode1_Button : GearMode == 2 ? UI_GearMode_Mode2_Button : UI_GearMode_Mode3_Button;
                        Border ColorLine = GearMode == 1 ? UI_GearMode_Mode1_Line : GearMode == 2 ? UI_GearMode_Mode2_Line : UI_GearMode_Mode3_Line;
                        // Setting IsChecked to true when it is already true raises no Checked
                        // event, so the focus colour is painted here directly in that case.
                        if (UI_GearMode_Mode_Button.IsChecked == true)
                        {
                            SolidColorBrush BackgroundColor = TryFindResource("Color_GG_GearModeMode_ToggleButton_Foreground_Focus") as SolidColorBrush;
                            ColorLine.Background = BackgroundColor;
                            UI_GearMode_Mode_Button.Foreground = BackgroundColor;
                        }
                        else
                        {
                            UI_GearMode_Mode_Button.IsChecked = true;
                        }
                        // Angle snap is only offered in gear modes 1 and 2. In any other mode its
                        // label is greyed and the checkbox is disabled.
                        bool bEnabled = (GearMode == 1 || GearMode == 2);
                        Textbolck_AngleSnap.Style = TryFindResource(bEnabled ? "Gaming_Style_Sensor" : "Gaming_Style_Sensor_Disable") as Style;
                        CheckBox_AngleSnap.IsEnabled = bEnabled;

                    }));
                    MW.ProgramLogMessagePrint("Finish");

                    MW.ProgramLogMessagePrint("Set the Button page UI...");

                    //依照Profile顯示的資料，切換到對應的設定


                    Dispatcher.Invoke(new Action(() =>
                    {
                        // The button page always reopens on the first button. Code 0xB0 maps to
                        // ButtonData[0] in UILoadDataFromProfile_Button.
                        RadioButton_ButtonSetting1.IsChecked = true;
                        UILoadDataFromProfile_Button(0xB0);
                    }));

                    MW.ProgramLogMessagePrint("Finish");


                    // Reached only when the whole switch completes. An exception or abort skips
                    // these two restores.
                    ReadFeedbackData = true;
                    Profilechange = false;
                }
            }
            catch (ThreadAbortException)
            {
                MW.ProgramLogMessagePrint($"ComboBox_Profile_Change Thread Abort");
            }
            catch (Exception ex)
            {
                MW.ErrorLogMessagePrint($"\n\n\t[ ERROR ]\n\tFunction : ComboBox_Profile_Change\n\tInnerException : {ex.InnerException}\n\tSource : {ex.Source}\n\tMessage : {ex.Message}\n");
            }
            finally
            {
                // The loading popup stays up if a reset thread is still running, so that thread's
                // own loading state is not hidden early.
                Dispatcher.Invoke(new Action(() =>
                {
                    if (Thread_Reset == null || !Thread_Reset.IsAlive)
                    {
                        MW.UI_Popup_LoadImage.Visibility = Visibility.Hidden;//關閉Loading視窗
                    }
                }));
                MW.ProgramLogMessagePrint("--------------------------------------------------------");
            }

        }
 


        /// <summary>
        /// Reads one profile's full state from the device into MouseData at the current Profile
        /// index. The caller must set Profile first, and the call order is the device query order.
        /// </summary>
        public void LoadDataFromDevice()
        {
            try
            {
                DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.EnableRemoteControl();

                //讀取Sensor
                DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.GetSensor_New();
                //讀取DPILevel
                DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.GetDPILevel();
                //讀取個Level的DPI值
                DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.GetDPIValue();

                // Seeds the editable DPI values with the ones just read.
                DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.Profile].DPIData_Int_temp = DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.Profile].DPIData_Int;

                // The chained assignment copies the current DPI level reported by the device into
                // both DPILevel and DPILevel_temp.
                DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.Profile].DPILevel = DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.Profile].DPILevel_temp = DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.Profile].DPILevel_cur;

                //讀取Button
                DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.GetButtonData();

                //讀取巨集
                if (DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.MacroData.Count == 0)//沒有巨集資料才去新增，避免重Reset後數據不同步
                {
                    DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.MacroDataToList();
                }

                DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.GetLEDSleepMode();
                DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.GetGearMode_New();
                //Dongle模式，讀取滑鼠回報
                if (DataCenter._MainWindow.MouseType == MainWindow.EnumMouseType.VERSA300Elite_MLG_Dongle)
                {
                    // The dongle path reads the polling rate and waits 10 ms. It then writes the
                    // profile's polling rate back between a dongle disconnect and a reconnect, the
                    // same sequence the profile switch uses for initialised profiles.
                    DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.GetPollingRate(false);//Dongle初始化，不回讀取rfPollingRate，當作未連線狀態
                    System.Threading.Thread.Sleep(10);
                    DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.SetDongleDisConnect();
                    DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.Remotecontrol = false;
                    DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.EnableRemoteControl();

                    DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.SetPollingRate(DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.Profile].PollingRate, true);

                    DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.SetDongleConnect();

                }
                else //有線模式
                {
                    // In wired mode only the polling rate is read, with no dongle reconnect.
                    DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.GetPollingRate(false);
                }
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint($"\n\n\t[ ERROR ]\n\tFunction : LoadDataFromDevice\n\tInnerException : {ex.InnerException}\n\tSource : {ex.Source}\n\tMessage : {ex.Message}\n");
            }
        }
        /// <summary>
        /// Pushes the current profile's cached sensor values into the sensor page controls. It must
        /// run on the UI thread, and the profile switch calls it through Dispatcher.Invoke.
        /// </summary>
        public void UILoadDataFromProfile()
        {
            try
            {
                // Stored polling rate values are powers of two and the list index is their base-2
                // log. For example, a value of 8 selects index 3, and 1 selects index 0.
                UIButtonStringChange();
                // Polling Rate 將 2^index = PR
                ComboBox_PollingRateSwitch.SelectedIndex = (int)(byte)Math.Log((double)DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.Profile].PollingRate, 2);

                //Lift
                if (DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.Profile].Lift == 0)
                {
                    ComboBox_LiftSwitch.SelectedIndex = 0;
                }
                else
                {
                    ComboBox_LiftSwitch.SelectedIndex = 1;
                }

                CheckBox_AngleSnap.IsChecked = DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.Profile].AngleSnap == 1;
                // Motion sync is shown as checked when the stored value is 0, the opposite of
                // angle snap, which is checked on 1.
                CheckBox_MotionSync.IsChecked = DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.Profile].MotionSync == 0;
                if (DataCenter._MainWindow.MouseType == MainWindow.EnumMouseType.VERSA300Elite_MLG_Dongle)
                {
                    // bSelf brackets the programmatic change, so the LED sleep handlers skip their
                    // popup message. This setting is only shown for the dongle type.
                    bSelf = true;
                    CheckBox_LEDSleepMode.IsChecked = DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.Profile].LEDSleepMode == 0x01;
                    bSelf = false;
                }

                SetDPIStageUI(DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.Profile].DPILevel_cur);
                // DPILevel_cur is 0-based, so the log prints it plus one.
                DataCenter._MainWindow.ProgramLogMessagePrint($"DPI Stage = {DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.Profile].DPILevel_cur + 1}");
                UILoadDataFromProfile_DPI();

            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint($"\n\n\t[ ERROR ]\n\tFunction : UILoadDataFromProfile\n\tInnerException : {ex.InnerException}\n\tSource : {ex.Source}\n\tMessage : {ex.Message}\n");
            }
        }

        /// <summary>
        /// Selects the action editor entries for one button. The parameter is the button's default
        /// code, not an index into ButtonData.
        /// </summary>
        private void UILoadDataFromProfile_Button(int ButtonNumber)
        {
            try
            {
                byte data = 0;
                //三個物理按鍵獨立出來，因為跟資料串的順序不一致
                if (ButtonNumber == 0xEA)
                {
                    data = DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.Profile].ButtonData[5];
                }
                else if (ButtonNumber == 0xE8)
                {
                    data = DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.Profile].ButtonData[6];
                }
                else if (ButtonNumber == 0xE9)
                {
                    data = DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.Profile].ButtonData[7];
                }
                else
                {
                    data = DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.Profile].ButtonData[ButtonNumber % 0xB0];
                }

                //xB0 - xB5 滑鼠功能
                //xF0 - xF6  多媒體功能
                //xE8 - xE9  滾輪功能
                //x00 - x1D   巨集功能
                //xEA - xEB    DPI功能
                //xFF         Disable功能

                bool isMouseButton = (data >= 0xB0) && (data <= 0xB5);
                // Each stored byte falls into at most one of these ranges. A value outside all of
                // them leaves the action selectors as they were.
                bool isMultimedia = (data >= 0xF0) && (data <= 0xF6);
                bool isScroll = (data >= 0xE8) && (data <= 0xE9);
                bool isDPIButton = (data >= 0xEA) && (data <= 0xEB);
                bool isMacroButton = (data >= 0x00) && (data <= 0x1D);
                bool isDisable = (data == 0xFF);

                if (isMouseButton)
                {
                    ComboBox_1_ActionsSelector.SelectedIndex = 1;
                    // Mouse button codes index the mouse button list from 0xB0, so 0xB3 selects
                    // item 3.
                    ComboBox_1_MouseButton.SelectedIndex = data % 0xB0;
                }
                else if (isMultimedia)
                {
                    ComboBox_1_ActionsSelector.SelectedIndex = 2;
                    ComboBox_1_Multimedia.SelectedIndex = data % 0xF0;
                }
                else if (isScroll)
                {
                    ComboBox_1_ActionsSelector.SelectedIndex = 1;
                    // Scroll codes share the mouse button list, placed after the buttons. 0xE8
                    // selects item 5 and 0xE9 selects item 6.
                    ComboBox_1_MouseButton.SelectedIndex = 5 + data % 0xE8;
                }
                else if (isDPIButton)
                {
                    ComboBox_1_ActionsSelector.SelectedIndex = 3;
                    ComboBox_1_DPIButton.SelectedIndex = data % 0xEA;
                }
                else if (isMacroButton)
                {
                    ComboBox_1_ActionsSelector.SelectedIndex = 4;
                    // Macro codes are passed straight to the macro picker as its index.
                    MacroModule.SetSelectedIndex(data);
                }
                else if (isDisable)
                {
                    ComboBox_1_ActionsSelector.SelectedIndex = 5;
                }
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint($"\n\n\t[ ERROR ]\n\tFunction : UILoadDataFromProfile_Button\n\tInnerException : {ex.InnerException}\n\tSource : {ex.Source}\n\tMessage : {ex.Message}\n");
            }
        }
        /// <summary>
        /// Shows the five DPI stages as text and moves the single DPI slider to the current stage,
        /// while bFeedback is raised.
        /// </summary>
        private void UILoadDataFromProfile_DPI()
        {
            try
            {
                bFeedback = true; //構造要求比較 程式效率要求不高，暫時以bool值來達到效果

                // Stored DPI values are in half-steps of 100 DPI, and integer division rounds odd
                // values up. Raw 15 shows 800, and raw 16 also shows 800 (17/2 = 8).
                Textblock_DPI_1_ALL.Text = (((DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.Profile].DPIData_Int[0] + 1) / 2) * 100).ToString();
                Textblock_DPI_2_ALL.Text = (((DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.Profile].DPIData_Int[1] + 1) / 2) * 100).ToString();
                Textblock_DPI_3_ALL.Text = (((DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.Profile].DPIData_Int[2] + 1) / 2) * 100).ToString();
                Textblock_DPI_4_ALL.Text = (((DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.Profile].DPIData_Int[3] + 1) / 2) * 100).ToString();
                Textblock_DPI_5_ALL.Text = (((DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.Profile].DPIData_Int[4] + 1) / 2) * 100).ToString();

                // 取當前 Profile
                var mouse = DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG;
                int profile = mouse.Profile;
                // Stage and value are taken from the temp copies seeded in LoadDataFromDevice, not
                // from DPILevel_cur.
                byte curLevel = mouse.MouseData[profile].DPILevel_temp;     // 0..4
                int curDpiRaw = mouse.MouseData[profile].DPIData_Int_temp[curLevel];

                // 只更新這一個 Slider（不會清掉其他 Slider）
                Slider_DPI_All_NEW.Value = (curDpiRaw + 1) / 2;

                // Logging failures are caught on their own, so a bad log line cannot skip the
                // lowering of bFeedback below.
                try
                {
                    // --------- 建立單行訊息 ----------
                    var dpiArr = mouse.MouseData[profile].DPIData_Int_temp; 
                    var sb = new System.Text.StringBuilder();
                    sb.Append($"Profile[{profile}] DPI temps: ");

                    // Each stage gets its own line with raw value, converted DPI and a marker on
                    // the current stage.
                    for (int i = 0; i < 5; i++)
                    {
                        sb.AppendLine();
                        int rawVal = dpiArr[i];
                        int realDpiVal = ((rawVal + 1) / 2) * 100;

                        if (i == curLevel)
                            sb.AppendFormat("Stage{0}: temp={1} -> {2} DPI -> (current)",
                                            i + 1, rawVal, realDpiVal);
                        else
                            sb.AppendFormat("Stage{0}: temp={1} -> {2} DPI", i + 1, rawVal, realDpiVal);

                    }

                    // 輸出 log
                    DataCenter._MainWindow.ProgramLogMessagePrint(sb.ToString());
                }
                catch (Exception ex)
                {
                    DataCenter._MainWindow.ProgramLogMessagePrint("[DPI log error] " + ex.Message);
                }

                bFeedback = false; //故, 每次更新UI時需加入
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint($"\n\n\t[ ERROR ]\n\tFunction : UILoadDataFromProfile_DPI\n\tInnerException : {ex.InnerException}\n\tSource : {ex.Source}\n\tMessage : {ex.Message}\n");
            }
        }

        /// <summary>
        /// Moves the drawn caret border to the text box's caret position, in the coordinates of the
        /// shared popup canvas.
        /// </summary>
        private void ChangeCaretPos(TextBox TextBoxBuffer)
        {
            Rect_Caret = TextBoxBuffer.GetRectFromCharacterIndex(TextBoxBuffer.CaretIndex);
            // Positioning is skipped when the rectangle has infinite coordinates, as Rect.Empty
            // does. This happens when the character position has no layout yet.
            if (!double.IsInfinity(Rect_Caret.X) && !double.IsInfinity(Rect_Caret.Y))
            {
                // The border is only made visible while the text box holds focus, but its position
                // is updated either way.
                if (GetTextBoxFocus && Border_Caret.Visibility != Visibility.Visible)
                {
                    Border_Caret.Visibility = Visibility.Visible;
                }
                Point_Caret = TextBoxBuffer.TranslatePoint(new Point(0, 0), DataCenter._VERSA300Elite_MLG.Canvas_PopContent);
                Border_Caret.Height = Rect_Caret.Height - 8;
                // The caret is inset 4 px from the top and 8 px shorter than the character
                // rectangle, so it stays centred vertically on the text line.
                Border_Caret.Margin = new Thickness(Point_Caret.X + Rect_Caret.X, Point_Caret.Y + Rect_Caret.Y + 4, 0, 0);
            }
        }

    }
}
