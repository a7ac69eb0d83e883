/*
 * Switches the VERSA300Elite mouse to the profile picked in the profile selector, then refreshes
 * the Sensor, Gear Mode and Button pages from that profile's data. ComboBox_Profile_Change sends
 * every UI change through Dispatcher.Invoke, so it can run on a worker thread. It sends the
 * profile to the device and reads the low-battery OSD settings from the registry. If the profile
 * is not yet initialized, it reads device data through LoadDataFromDevice. It then fills the pages
 * through UILoadDataFromProfile, UILoadDataFromProfile_DPI and UILoadDataFromProfile_Button. Each
 * of these reads the MouseData entry indexed by Device_Mouse.Profile, so Profile must be set
 * before any of them run. The button-setting handlers turn the checked radio button into a device
 * button code held in Temp_ButtonNumber and ButtonNumber, which the button decoder then reads.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Threading;
using Microsoft.Win32;
using CommonAPI;
using System.Threading;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Windows.Data;
using System.Windows.Forms;
using Application = System.Windows.Application;
using Binding = System.Windows.Data.Binding;
using System.Security.Cryptography;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using SharpDX.Multimedia;
using Point = System.Windows.Point;
using static System.Windows.Forms.VisualStyles.VisualStyleElement.TrackBar;
using MouseButton = System.Windows.Input.MouseButton;

#pragma warning disable 0168 //宣告卻未使用的變數
#pragma warning disable 1998 //非同步 Function 中沒有作用的 await 運算子會導致在完成編譯時將 CS1998 警告顯示於警示清單。

namespace UC_Gaming_Gear
{
    /// <summary>
    /// UC_VERSA300Elite.xaml 的互動邏輯
    /// </summary>
    public partial class UC_VERSA300Elite : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Applies the selected profile from start to finish. If the selector index is outside 0 to
        /// 2, nothing is changed, but the finally block still runs and hides the loading popup.
        /// Each Dispatcher.Invoke is synchronous, so a value read inside it is ready on the next
        /// line and the pages are filled in the order written.
        /// </summary>
        private void ComboBox_Profile_Change()
        {
            MainWindow Uc_Mainwidow = DataCenter._MainWindow;
            Class_Mouse_VERSA300Elite Device_Mouse = Uc_Mainwidow.Device_Mouse_VERSA300Elite;

            try
            {
                Uc_Mainwidow.ProgramLogMessagePrint("--------------------------------------------------------");
                Uc_Mainwidow.ProgramLogMessagePrint("Change Profile " + Device_Mouse.Profile.ToString());

                // 1) Main 執行緒安全地拿 SelectedIndex
                int selIndex = -1;

                // Shows the loading popup and reads the selector index in one synchronous UI call.
                // selIndex stays -1 when nothing is selected, and the range check below rejects
                // that.
                Dispatcher.Invoke(new Action(() =>
                {
                    Uc_Mainwidow.UI_Popup_LoadImage.Visibility = Visibility.Visible;
                    selIndex = ProfileModule.GetSelectedIndex();
                }));

                // Only indexes 0, 1 and 2 are accepted. Profilechange and ReadFeedbackData are
                // held in this state until the last page has been filled, at the end of this
                // block.
                if (selIndex >= 0 && selIndex <= 2)
                {
                    Profilechange = true;
                    ReadFeedbackData = false;

                    // 2) UI 清掉 macro 畫面（同樣回 main）
                    Dispatcher.Invoke(new Action(() =>
                    {
                        // Turns off record mode and hides the macro canvas and its checkbox, so
                        // the macro editor from the previous profile is not left open.
                        CheckBox_MacroRecord.IsChecked = false;
                        Canvas_MacroSetting.Visibility = Visibility.Hidden;
                        CheckBox_MacroRecord.Visibility = Visibility.Hidden;
                    }));

                    // 3) 改寫滑鼠的 Profile（device code，非 UI，不用 dispatcher）
                    if (Device_Mouse.Profile != (byte)selIndex)
                    {
                        Uc_Mainwidow.ProgramLogMessagePrint("Profile change，send Profile command");
                        // Profile is updated before SetProfile and before any MouseData lookup,
                        // because every later step indexes MouseData with it. An unchanged index
                        // sends no command.
                        Device_Mouse.Profile = (byte)selIndex;
                        Device_Mouse.SetProfile(Device_Mouse.Profile);
                    }
                    else
                    {
                        Uc_Mainwidow.ProgramLogMessagePrint("Profile not change or first check");
                    }

                    // Registry value names use 1-based numbers. Selector index 1 gives profileNum
                    // 2 and names such as Time_10_2 and Alpha_2.
                    int profileNum = selIndex + 1;

                    // 4) 讀 Low Battery OSD（登錄檔，非 UI，不用 dispatcher）
                    Uc_Mainwidow.ProgramLogMessagePrint("Read Low Battery OSD setting");

                    string osdSubKey = @"SOFTWARE\Wow6432Node\PELRAVEL\PELRAVEL Center\Component\Gaming Gear\Data\0x9E22";
                    // Opens the 64-bit view of HKEY_LOCAL_MACHINE explicitly. A missing subkey
                    // comes back as null rather than an exception and leads to the else branch.
                    using (RegistryKey bkey = RegistryKey.OpenBaseKey(
                               RegistryHive.LocalMachine, RegistryView.Registry64))
                    using (RegistryKey osdKey = bkey.OpenSubKey(osdSubKey))
                    {
                        if (osdKey != null)
                        {
                            // Each GetValue result is null when the value is absent. A null text
                            // is then assigned to the matching time box, which WPF shows as empty.
                            string osdOnOff = osdKey
                                .GetValue($"OSDOnOff_{profileNum}")?.ToString();
                            string t10 = osdKey
                                .GetValue($"Time_10_{profileNum}")?.ToString();
                            string t20 = osdKey
                                .GetValue($"Time_20_{profileNum}")?.ToString();
                            string t30 = osdKey
                                .GetValue($"Time_30_{profileNum}")?.ToString();

                            // A missing or non-numeric Alpha leaves alpha at 0. The stored 0–255
                            // alpha becomes a 0–100 percentage: 128 / 255 * 100 = 50.2, rounded to
                            // 50.
                            int.TryParse(osdKey
                                .GetValue($"Alpha_{profileNum}")?.ToString(), out int alpha);
                            double opacity = Math.Round(alpha / 255.0 * 100);

                            // UI 更新
                            Dispatcher.Invoke(new Action(() =>
                            {
                                Timebox_10.Text = t10;
                                Timebox_20.Text = t20;
                                Timebox_30.Text = t30;
                                Slider_OSD_Opacity.Value = opacity;
                                // Only the exact text True, as bool.ToString writes it, checks the
                                // box; any other text or a missing value clears it.
                                CheckBox_LowbatteryOSD.IsChecked =
                                    osdOnOff == "True";
                            }));
                        }
                        else
                        {
                            // 没有就关掉
                            Dispatcher.Invoke(() =>
                                CheckBox_LowbatteryOSD.IsChecked = false
                            );
                        }
                    }

                    Uc_Mainwidow.ProgramLogMessagePrint("Finish");
                    // Called whether or not the registry key existed, after the OSD controls have
                    // been set from it.
                    SaveLowBatteryOSD();

                    // 5) 讀 device 資料
                    if (bReset == false)
                    {
                        // Device reads are skipped entirely while bReset is true. Otherwise a
                        // profile whose Data_Init is false is read from the device once and then
                        // marked, so later switches to it use the cached MouseData.
                        if (!Device_Mouse.MouseData[(int)Device_Mouse.Profile]
                                 .Data_Init)
                        {
                            Uc_Mainwidow.ProgramLogMessagePrint(
                                "Current Profile is not initialized, read data from the device");
                            LoadDataFromDevice();
                            Uc_Mainwidow.ProgramLogMessagePrint("Init Finish");
                            Device_Mouse.MouseData[(int)Device_Mouse.Profile]
                                        .Data_Init = true;
                        }
                        else
                        {
                            Uc_Mainwidow.ProgramLogMessagePrint(
                                "Current Profile has been initialized");

                            // Dongle 的狀態在切 Profile 的時候不會改變，
                            // 所以切換 Profile 的時候要把該 Profile 儲存的 Polling Rate 資料寫給 Dongle。
                            if (Uc_Mainwidow.MouseType ==
                                MainWindow.EnumMouseType.VERSA300Elite_Dongle)
                            {
                                Uc_Mainwidow.ProgramLogMessagePrint(
                                    "Read Polling Rate data from the device and write the data to Dongle");

                                // The stored polling rate is re-sent with the dongle disconnected.
                                // Remote control is cleared and re-enabled, the rate is written,
                                // and then the dongle is reconnected; LoadDataFromDevice uses the
                                // same sequence.
                                Device_Mouse.SetDongleDisConnect();
                                Device_Mouse.Remotecontrol = false;
                                Device_Mouse.EnableRemoteControl();
                                Device_Mouse.SetPollingRate(
                                    Device_Mouse.MouseData[(int)Device_Mouse.Profile].PollingRate, true);
                                Device_Mouse.SetDongleConnect();

                                Uc_Mainwidow.ProgramLogMessagePrint("Finish");
                            }
                        }
                    }

                    // 6) 把新 Profile 的 device 資料灌進 UI
                    Uc_Mainwidow.ProgramLogMessagePrint("Set the Sensor page UI...");
                    // UILoadDataFromProfile writes to controls directly, so it must run inside the
                    // dispatcher.
                    Dispatcher.Invoke(new Action(() =>
                    {
                        UILoadDataFromProfile();
                    }));
                    Uc_Mainwidow.ProgramLogMessagePrint("Finish");

                    // 7) Gear Mode
                    Uc_Mainwidow.ProgramLogMessagePrint("Set the Gear Mode page UI...");
                    // Read outside the dispatcher, so the lambda below only captures a plain int.
                    int curMode = Device_Mouse.MouseData[
                        (int)Device_Mouse.Profile].GearMode;

                    Dispatcher.Invoke(new Action(() =>
                    {
                        System.Windows.Controls.Primitives.ToggleButton radioBtn = null;
                        Border line = null;

                        // Gear modes 1 and 2 map to their own buttons. Any other stored value,
                        // including 0, falls to mode 3.
                        switch (curMode)
                        {
                            case 1:
                                radioBtn = UI_GearMode_Mode1_Button;
                                line = UI_GearMode_Mode1_Line;
                                break;
                            case 2:
                                radioBtn = UI_GearMode_Mode2_Button;
                                line = UI_GearMode_Mode2_Line;
                                break;
                            default:
                                radioBtn = UI_GearMode_Mode3_Button;
                                line = UI_GearMode_Mode3_Line;
                                break;
                        }

                        // Setting IsChecked to true on a button that is already checked raises no
                        // Checked event. In that case the highlight brush is applied to the line
                        // and the text here directly.
                        if (radioBtn.IsChecked != true)
                        {
                            radioBtn.IsChecked = true;
                        }
                        else
                        {
                            var highlight = (SolidColorBrush)TryFindResource(
                                "Color_GG_GearModeMode_ToggleButton_Foreground_Focus");
                            line.Background = highlight;
                            radioBtn.Foreground = highlight;
                        }

                        // Angle snap is usable only in modes 1 and 2. Mode 3 switches its label to
                        // the disabled style and disables the checkbox.
                        bool enableSnap = (curMode == 1 || curMode == 2);
                        Textbolck_AngleSnap.Style = (Style)TryFindResource(
                            enableSnap ? "Gaming_Style_Sensor" : "Gaming_Style_Sensor_Disable");
                        CheckBox_AngleSnap.IsEnabled = enableSnap;
                    }));
                    Uc_Mainwidow.ProgramLogMessagePrint("Finish");


                    //// 切換Button Page再讀到Profile的按鍵資料
                    Uc_Mainwidow.ProgramLogMessagePrint("Set the Button page UI...");
                    Dispatcher.Invoke(new Action(() =>
                    {
                        // Always returns to the first button slot. Code 176 reads ButtonData[0] of
                        // the new profile.
                        RadioButton_ButtonSetting1.IsChecked = true;

                        UILoadDataFromProfile_Button(176);
                    }));
                    Uc_Mainwidow.ProgramLogMessagePrint("Finish");

                    // Feedback reading resumes and Profilechange clears only after every page has
                    // been filled.
                    ReadFeedbackData = true;
                    Profilechange = false;
                }
            }
            catch (ThreadAbortException)
            {
                Uc_Mainwidow.ProgramLogMessagePrint("ComboBox_Profile_Change Thread Abort");
            }
            catch (Exception exception)
            {
                Uc_Mainwidow.ErrorLogMessagePrint(
                    $"\n\n\t[ ERROR ]\n\tFunction : ComboBox_Profile_Change\n\tInnerException : {exception.InnerException}\n\tSource : {exception.Source}\n\tMessage : {exception.Message}\n");
            }
            finally
            {
                Dispatcher.Invoke(new Action(() =>
                {
                    // The popup is hidden only when no reset thread is alive, so it is not hidden
                    // while a reset is still running.
                    if (Thread_Reset == null || !Thread_Reset.IsAlive)
                        Uc_Mainwidow.UI_Popup_LoadImage.Visibility = Visibility.Hidden;
                }));
                Uc_Mainwidow.ProgramLogMessagePrint("--------------------------------------------------------");
            }
        }
        /// <summary>
        /// Reads the current profile's settings from the device into MouseData[Profile]. Remote
        /// control is enabled first, and each Get call fills fields of that entry. Errors are
        /// logged, not rethrown, so ComboBox_Profile_Change still marks the profile initialized
        /// afterwards.
        /// </summary>
        public void LoadDataFromDevice()
        {
            try
            {
                DataCenter._MainWindow.Device_Mouse_VERSA300Elite.EnableRemoteControl();
                {
                    // Sensor
                    DataCenter._MainWindow.Device_Mouse_VERSA300Elite.GetSensor_New();
                    DataCenter._MainWindow.Device_Mouse_VERSA300Elite.GetDPILevel();
                    DataCenter._MainWindow.Device_Mouse_VERSA300Elite.GetDPIValue();
                    // Seeds the DPI working values from the values just read, so the DPI page
                    // starts from what the device reported.
                    DataCenter._MainWindow.Device_Mouse_VERSA300Elite.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA300Elite.Profile].DPIData_Int_temp = DataCenter._MainWindow.Device_Mouse_VERSA300Elite.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA300Elite.Profile].DPIData_Int;
                    // Chained assignment: DPILevel_cur, the stage the device reported, is written
                    // to DPILevel_temp and then to DPILevel.
                    DataCenter._MainWindow.Device_Mouse_VERSA300Elite.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA300Elite.Profile].DPILevel = DataCenter._MainWindow.Device_Mouse_VERSA300Elite.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA300Elite.Profile].DPILevel_temp = DataCenter._MainWindow.Device_Mouse_VERSA300Elite.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA300Elite.Profile].DPILevel_cur;

                    // Button
                    DataCenter._MainWindow.Device_Mouse_VERSA300Elite.GetButtonData();
                    // MacroData is not indexed by profile and is loaded only while its list is
                    // empty.
                    if (DataCenter._MainWindow.Device_Mouse_VERSA300Elite.MacroData.Count == 0) DataCenter._MainWindow.Device_Mouse_VERSA300Elite.MacroDataToList();

                    // LED
                    DataCenter._MainWindow.Device_Mouse_VERSA300Elite.GetLEDSleepMode();

                    // GearMode
                    DataCenter._MainWindow.Device_Mouse_VERSA300Elite.GetGearMode_New();

                    // Polling Rate
                    if (DataCenter._MainWindow.MouseType == MainWindow.EnumMouseType.VERSA300Elite_Dongle)
                    {
                        // On the dongle the polling rate is read first. After a 10 ms pause it is
                        // written back through the dongle with the disconnect, remote-control, set
                        // and reconnect sequence.
                        DataCenter._MainWindow.Device_Mouse_VERSA300Elite.GetPollingRate(false);
                        System.Threading.Thread.Sleep(10);
                        DataCenter._MainWindow.Device_Mouse_VERSA300Elite.SetDongleDisConnect();
                        DataCenter._MainWindow.Device_Mouse_VERSA300Elite.Remotecontrol = false;
                        DataCenter._MainWindow.Device_Mouse_VERSA300Elite.EnableRemoteControl();
                        DataCenter._MainWindow.Device_Mouse_VERSA300Elite.SetPollingRate(DataCenter._MainWindow.Device_Mouse_VERSA300Elite.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA300Elite.Profile].PollingRate, true);
                        DataCenter._MainWindow.Device_Mouse_VERSA300Elite.SetDongleConnect();
                    }
                    else
                    {
                        DataCenter._MainWindow.Device_Mouse_VERSA300Elite.GetPollingRate(false);
                    }
                }
            }
            catch (Exception exception)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint(
                    $"\n\n\t[ ERROR ]\n\tFunction : LoadDataFromDevice\n\tInnerException : {exception.InnerException}\n\tSource : {exception.Source}\n\tMessage : {exception.Message}\n");
            }
        }
        /// <summary>
        /// Fills the Sensor page controls from MouseData[Profile] and must run on the UI thread.
        /// Polling rate is stored as a power of two, and its base-2 logarithm is the combo index: 1
        /// gives 0, 2 gives 1, 4 gives 2, 8 gives 3. The method ends by setting the DPI stage and
        /// calling UILoadDataFromProfile_DPI.
        /// </summary>
        public void UILoadDataFromProfile()
        {
            try
            {
                UIButtonStringChange();


                //Polling Rate
                ComboBox_PollingRateSwitch.SelectedIndex = (byte)Math.Log(DataCenter._MainWindow.Device_Mouse_VERSA300Elite.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA300Elite.Profile].PollingRate, 2);

                // Lift Distance
                if (DataCenter._MainWindow.Device_Mouse_VERSA300Elite.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA300Elite.Profile].Lift == 0)
                {
                    // Only a Lift of 0 selects the first entry; any nonzero value selects the
                    // second.
                    ComboBox_LiftSwitch.SelectedIndex = 0;
                }
                else
                {
                    ComboBox_LiftSwitch.SelectedIndex = 1;
                }


                // Angle Snap
                if (DataCenter._MainWindow.Device_Mouse_VERSA300Elite.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA300Elite.Profile].AngleSnap == 1)
                {
                    // AngleSnap 1 checks the box; every other value clears it.
                    CheckBox_AngleSnap.IsChecked = true;
                }
                else
                {
                    CheckBox_AngleSnap.IsChecked = false;
                }

                // Motion Sync
                if (DataCenter._MainWindow.Device_Mouse_VERSA300Elite.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA300Elite.Profile].MotionSync == 0)
                {
                    // Motion sync reads the opposite way from angle snap: a stored 0 checks the
                    // box and any other value clears it.
                    CheckBox_MotionSync.IsChecked = true;
                }
                else
                {
                    CheckBox_MotionSync.IsChecked = false;
                }


                // LED sleep mode is shown only for the dongle type. bSelf is true only around this
                // checkbox update.
                if (DataCenter._MainWindow.MouseType == MainWindow.EnumMouseType.VERSA300Elite_Dongle)
                {
                    bSelf = true;

                    // LED Sleep Mode
                    if (DataCenter._MainWindow.Device_Mouse_VERSA300Elite.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA300Elite.Profile].LEDSleepMode == 1)
                    {
                        CheckBox_LEDSleepMode.IsChecked = true;
                    }
                    else
                    {
                        CheckBox_LEDSleepMode.IsChecked = false;
                    }

                    bSelf = false;

                }

                // DPI Stage
                SetDPIStageUI(DataCenter._MainWindow.Device_Mouse_VERSA300Elite.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA300Elite.Profile].DPILevel_cur);
                // DPILevel_cur is 0-based and the log shows it 1-based, so level 2 prints DPI
                // Stage = 3.
                DataCenter._MainWindow.ProgramLogMessagePrint($"DPI Stage = {DataCenter._MainWindow.Device_Mouse_VERSA300Elite.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA300Elite.Profile].DPILevel_cur + 1}");


                UILoadDataFromProfile_DPI();
            }
            catch (Exception exception)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint(
                    $"\n\n\t[ ERROR ]\n\tFunction : UILoadDataFromProfile\n\tInnerException : {exception.InnerException}\n\tSource : {exception.Source}\n\tMessage : {exception.Message}\n");
            }

        }
        /// <summary>
        /// Decodes the stored assignment of one button slot into the action selector and its
        /// sub-selector. ButtonNumber 176 to 180 reaches ButtonData[0] to [4] through % 176, while
        /// 234, 232 and 233 reach ButtonData[5], [6] and [7]. These are the codes
        /// RadioButton_ButtonSetting_Checked assigns.
        /// </summary>
        private void UILoadDataFromProfile_Button(int ButtonNumber)
        {
            try
            {
                byte TempData = 0;

                if (ButtonNumber == 234)
                {
                    TempData = DataCenter._MainWindow.Device_Mouse_VERSA300Elite.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA300Elite.Profile].ButtonData[5];
                }
                else if (ButtonNumber == 232)
                {
                    TempData = DataCenter._MainWindow.Device_Mouse_VERSA300Elite.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA300Elite.Profile].ButtonData[6];
                }
                else if (ButtonNumber == 233)
                {
                    TempData = DataCenter._MainWindow.Device_Mouse_VERSA300Elite.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA300Elite.Profile].ButtonData[7];
                }
                else
                {
                    TempData = DataCenter._MainWindow.Device_Mouse_VERSA300Elite.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA300Elite.Profile].ButtonData[ButtonNumber % 176];
                }


                // Code ranges: 176–181 mouse function, 240–246 multimedia, 232–233 extra mouse
                // buttons, 234–235 DPI, 0–29 macro slot, 255 disabled. A code outside all of these
                // ranges leaves the selectors as they were.
                bool IsFunction = TempData >= 176 && TempData <= (176 + 5);
                bool IsMultimedia = TempData >= 240 && TempData <= (240 + 6);
                bool IsMouse2 = TempData >= 232 && TempData <= (232 + 1);
                bool IsDPI = TempData >= 234 && TempData <= (234 + 1);
                bool IsMacro = TempData >= 0 && TempData <= 29;
                bool IsDisable = TempData == 255;

                if (IsFunction)
                {
                    ComboBox_1_ActionsSelector.SelectedIndex = 1;
                    // Function code minus 176 is the mouse-button entry; for example 178 gives 2.
                    ComboBox_1_MouseButton.SelectedIndex = TempData % 176;
                }
                else if (IsMultimedia)
                {
                    ComboBox_1_ActionsSelector.SelectedIndex = 2;
                    ComboBox_1_Multimedia.SelectedIndex = TempData % 240;
                }
                else if (IsMouse2)
                {
                    ComboBox_1_ActionsSelector.SelectedIndex = 1;
                    // Codes 232 and 233 become mouse-button entries 5 and 6.
                    ComboBox_1_MouseButton.SelectedIndex = 5 + TempData % 232;
                }
                else if (IsDPI)
                {
                    ComboBox_1_ActionsSelector.SelectedIndex = 3;
                    // Code 234 selects DPI entry 0 and 235 selects entry 1.
                    ComboBox_1_DPIButton.SelectedIndex = TempData % 234;
                }
                else if (IsMacro)
                {
                    ComboBox_1_ActionsSelector.SelectedIndex = 4;
                    // The code itself is the macro index passed to MacroModule.
                    MacroModule.SetSelectedIndex(TempData);
                }
                else if (IsDisable)
                {
                    ComboBox_1_ActionsSelector.SelectedIndex = 5;
                }
            }
            catch (Exception exception)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint(
                    $"\n\n\t[ ERROR ]\n\tFunction : UILoadDataFromProfile_Button\n\tInnerException : {exception.InnerException}\n\tSource : {exception.Source}\n\tMessage : {exception.Message}\n");
            }
        }
        /// <summary>
        /// Fills the five DPI stage labels and the slider for the current profile, with bFeedback
        /// set to true while the controls are written.
        /// </summary>
        private void UILoadDataFromProfile_DPI()
        {
            try
            {
                bFeedback = true;

                // Raw values are converted with integer division, (raw + 1) / 2 * 100, so raw 15
                // and raw 16 both show 800.
                Textblock_DPI_1_ALL.Text = ((DataCenter._MainWindow.Device_Mouse_VERSA300Elite.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA300Elite.Profile].DPIData_Int[0] + 1) / 2 * 100).ToString();
                Textblock_DPI_2_ALL.Text = ((DataCenter._MainWindow.Device_Mouse_VERSA300Elite.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA300Elite.Profile].DPIData_Int[1] + 1) / 2 * 100).ToString();
                Textblock_DPI_3_ALL.Text = ((DataCenter._MainWindow.Device_Mouse_VERSA300Elite.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA300Elite.Profile].DPIData_Int[2] + 1) / 2 * 100).ToString();
                Textblock_DPI_4_ALL.Text = ((DataCenter._MainWindow.Device_Mouse_VERSA300Elite.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA300Elite.Profile].DPIData_Int[3] + 1) / 2 * 100).ToString();
                Textblock_DPI_5_ALL.Text = ((DataCenter._MainWindow.Device_Mouse_VERSA300Elite.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA300Elite.Profile].DPIData_Int[4] + 1) / 2 * 100).ToString();

                Class_Mouse_VERSA300Elite Versa300Elite = DataCenter._MainWindow.Device_Mouse_VERSA300Elite;
                int profile = Versa300Elite.Profile;
                // The slider uses the working copy and the working stage (DPIData_Int_temp and
                // DPILevel_temp), not DPILevel_cur.
                byte cur = Versa300Elite.MouseData[profile].DPILevel_temp;
                int dpiVal = Versa300Elite.MouseData[profile].DPIData_Int_temp[cur];

                // The slider counts in hundreds of DPI with no * 100: raw 31 gives 16, that is
                // 1600 DPI.
                Slider_DPI_All_NEW.Value = ((dpiVal + 1) / 2);

                // ---- 把 5 档 DPI 暂存值输出到日志 ----
                // (每换一个 Profile 都会走到这里；cur 会标出当前生效的那一档)
                try
                {
                    // Logging has its own try, so a failure here is logged and the outer flow
                    // still reaches bFeedback = false.
                    int[] dpiVals = Versa300Elite.MouseData[profile].DPIData_Int_temp;
                    System.Text.StringBuilder sbLog = new System.Text.StringBuilder();
                    sbLog.Append($"Profile[{profile}] DPI temps: ");
                    // Exactly five stages are read, so the working array must hold at least five
                    // entries.
                    for (int i = 0; i < 5; i++)
                    {
                        // Calling AppendLine before each entry puts every stage on its own line
                        // below the header.
                        sbLog.AppendLine();
                        int raw = dpiVals[i];
                        int realDpi = ((raw + 1) / 2) * 100;
                        if (i == cur)
                            sbLog.Append($"Stage{i + 1}: temp={raw} -> {realDpi} DPI -> (current)");
                        else
                            sbLog.Append($"Stage{i + 1}: temp={raw} -> {realDpi} DPI");
                    }
                    DataCenter._MainWindow.ProgramLogMessagePrint(sbLog.ToString());
                }
                catch (Exception logEx)
                {
                    DataCenter._MainWindow.ErrorLogMessagePrint("[DPI log error] " + logEx.Message);
                }

                bFeedback = false;
            }
            catch (Exception exception)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint(
                    $"\n\n\t[ ERROR ]\n\tFunction : UILoadDataFromProfile_DPI\n\tInnerException : {exception.InnerException}\n\tSource : {exception.Source}\n\tMessage : {exception.Message}\n");
            }
        }
        /// <summary>
        /// Draws the custom caret border over Canvas_PopContent at the caret position of the given
        /// text box.
        /// </summary>
        private void ChangeCaretPos(System.Windows.Controls.TextBox TextBoxBuffer)
        {
            Rect_Caret = TextBoxBuffer.GetRectFromCharacterIndex(TextBoxBuffer.CaretIndex);

            // When no position is available, GetRectFromCharacterIndex yields a rect with infinite
            // coordinates, as Rect.Empty has. The caret border is then left unchanged.
            if (!Double.IsInfinity(Rect_Caret.X) && !Double.IsInfinity(Rect_Caret.Y))
            {
                // The border is made visible only while GetTextBoxFocus is true.
                if (GetTextBoxFocus && Border_Caret.Visibility != Visibility.Visible) Border_Caret.Visibility = Visibility.Visible;
                // The text box origin in canvas coordinates; adding the caret rect offset to it
                // gives the caret's position on the canvas.
                Point_Caret = TextBoxBuffer.TranslatePoint(new Point(0, 0), DataCenter._VERSA300Elite.Canvas_PopContent);
                // The bar is 8 units shorter than the caret rect and moved down 4, trimming 4 at
                // the top and the bottom. A 24-high rect gives a 16-high bar starting 4 below the
                // rect's top.
                Border_Caret.Height = Rect_Caret.Height - 8;
                Border_Caret.Margin = new Thickness(Point_Caret.X + Rect_Caret.X, Point_Caret.Y + Rect_Caret.Y + 4, 0, 0);
            }
        }
        /// <summary>
        /// 按鍵設定分頁按鈕狀態切換函式
        /// </summary>

        private void RadioButton_ButtonSetting_Checked(object sender, RoutedEventArgs e)
        {
            // 目前滑鼠模式為非直通狀態 (滑鼠處於L開關模式)

            if (CheckButtonL())
            {
                // 宏錄製頁面目前顯示狀況才切換
                if (Canvas_MacroSetting.Visibility == Visibility.Visible)
                {
                    // Leaves the macro editor through the back-button handler before hiding it.
                    // This only happens when the macro canvas is open.
                    Button_Back_Click(null, null);
                    Canvas_MacroSetting.Visibility = Visibility.Hidden;
                    CheckBox_MacroRecord.Visibility = Visibility.Hidden;
                }

                // 記錄下當前按鈕物件代號
                for (int i = 0; i < 8; i++)
                {
                    // Scans the first eight entries of Dict_RadioToPath in enumeration order to
                    // find the radioButton field. Positions 0–4 give codes 176–180, 5 gives 234, 6
                    // gives 232 and 7 gives 233, which are the codes UILoadDataFromProfile_Button
                    // decodes. With no match, Temp_ButtonNumber keeps its value.
                    if (radioButton == Dict_RadioToPath.ElementAt(i).Key && i < 5) DataCenter._MainWindow.Device_Mouse_VERSA300Elite.Temp_ButtonNumber = (byte)(176 + i);
                    else if (radioButton == Dict_RadioToPath.ElementAt(i).Key && i == 5) DataCenter._MainWindow.Device_Mouse_VERSA300Elite.Temp_ButtonNumber = 234;
                    else if (radioButton == Dict_RadioToPath.ElementAt(i).Key && i == 6) DataCenter._MainWindow.Device_Mouse_VERSA300Elite.Temp_ButtonNumber = 232;
                    else if (radioButton == Dict_RadioToPath.ElementAt(i).Key && i == 7) DataCenter._MainWindow.Device_Mouse_VERSA300Elite.Temp_ButtonNumber = 233;
                }

                // 保存當前按鈕物件
                radioButton_Checked = radioButton;
                // path_Checked and Line_Check are what the Unchecked handler clears, so they must
                // be stored before another button is checked.
                path_Checked = path;
                Line_Check = Line;

                // 按鈕圖示上色
                if (DataCenter.PlatformInfo.UI_Platform == 3 || DataCenter.PlatformInfo.UI_Platform == 4)
                {
                    // Each UI_Platform value has one RGB. The path fill uses it at alpha 30 or 77
                    // of 255 as a tint, while the stroke and the line use it opaque.
                    path.Fill = new SolidColorBrush(Color.FromArgb(30, 126, 87, 197));
                    path.Stroke = new SolidColorBrush(Color.FromRgb(126, 87, 197));
                    Line.Fill = new SolidColorBrush(Color.FromRgb(126, 87, 197));
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 10)
                {
                    path.Fill = new SolidColorBrush(Color.FromArgb(77, 149, 59, 59));
                    path.Stroke = new SolidColorBrush(Color.FromRgb(149, 59, 59));
                    Line.Fill = new SolidColorBrush(Color.FromRgb(149, 59, 59));
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 11)
                {
                    path.Fill = new SolidColorBrush(Color.FromArgb(77, 238, 153, 26));
                    path.Stroke = new SolidColorBrush(Color.FromRgb(238, 153, 26));
                    Line.Fill = new SolidColorBrush(Color.FromRgb(238, 153, 26));
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 12)
                {
                    path.Fill = new SolidColorBrush(Color.FromArgb(77, 232, 81, 151));
                    path.Stroke = new SolidColorBrush(Color.FromRgb(232, 81, 151));
                    Line.Fill = new SolidColorBrush(Color.FromRgb(232, 81, 151));
                }
                else
                {
                    path.Fill = new SolidColorBrush(Color.FromArgb(77, 235, 44, 67));
                    path.Stroke = new SolidColorBrush(Color.FromArgb(255, 235, 44, 67));
                    Line.Fill = new SolidColorBrush(Color.FromRgb(235, 44, 67));
                }

                // 更新按鈕資訊
                DataCenter._MainWindow.Device_Mouse_VERSA300Elite.ButtonNumber = DataCenter._MainWindow.Device_Mouse_VERSA300Elite.Temp_ButtonNumber;
                // Commits Temp_ButtonNumber to ButtonNumber, then loads that slot so the button's
                // saved action is shown.
                UILoadDataFromProfile_Button(DataCenter._MainWindow.Device_Mouse_VERSA300Elite.ButtonNumber);

            }
            else
            {
                // 按鈕圖示上色
                if (DataCenter.PlatformInfo.UI_Platform == 3 || DataCenter.PlatformInfo.UI_Platform == 4)
                {
                    // When CheckButtonL fails the button is still painted the same way, but the
                    // selection is not committed.
                    path.Fill = new SolidColorBrush(Color.FromArgb(30, 126, 87, 197));
                    path.Stroke = new SolidColorBrush(Color.FromRgb(126, 87, 197));
                    Line.Fill = new SolidColorBrush(Color.FromRgb(126, 87, 197));
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 10)
                {
                    path.Fill = new SolidColorBrush(Color.FromArgb(77, 149, 59, 59));
                    path.Stroke = new SolidColorBrush(Color.FromRgb(149, 59, 59));
                    Line.Fill = new SolidColorBrush(Color.FromRgb(149, 59, 59));
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 11)
                {
                    path.Fill = new SolidColorBrush(Color.FromArgb(77, 238, 153, 26));
                    path.Stroke = new SolidColorBrush(Color.FromRgb(238, 153, 26));
                    Line.Fill = new SolidColorBrush(Color.FromRgb(238, 153, 26));
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 12)
                {
                    path.Fill = new SolidColorBrush(Color.FromArgb(77, 232, 81, 151));
                    path.Stroke = new SolidColorBrush(Color.FromRgb(232, 81, 151));
                    Line.Fill = new SolidColorBrush(Color.FromRgb(232, 81, 151));
                }
                else
                {
                    path.Fill = new SolidColorBrush(Color.FromArgb(77, 235, 44, 67));
                    path.Stroke = new SolidColorBrush(Color.FromArgb(255, 235, 44, 67));
                    Line.Fill = new SolidColorBrush(Color.FromRgb(235, 44, 67));
                }

                // Temp_ButtonNumber is set back to the committed ButtonNumber, and no new slot is
                // loaded.
                DataCenter._MainWindow.Device_Mouse_VERSA300Elite.Temp_ButtonNumber = DataCenter._MainWindow.Device_Mouse_VERSA300Elite.ButtonNumber;
            }
        }
        private void RadioButton_ButtonSetting_Unchecked(object sender, RoutedEventArgs e)
        {
            // Clears the highlight of the button stored by the Checked handler. The path fill and
            // stroke become fully transparent, and the line returns to the neutral rgb(85, 94,
            // 107).
            path_Checked.Fill = new SolidColorBrush(Color.FromArgb(0, 255, 255, 255));
            path_Checked.Stroke = new SolidColorBrush(Color.FromArgb(0, 255, 255, 255));
            Line_Check.Fill = new SolidColorBrush(Color.FromRgb(85, 94, 107));
        }
    }
}
