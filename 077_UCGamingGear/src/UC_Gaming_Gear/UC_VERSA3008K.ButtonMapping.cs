/*
 * Part of the VERSA3008K user control that handles the button-mapping page. It also switches
 * between the Buttons, Sensor and Power panels, runs a device reset, and opens the macro editor.
 * Selection changes in the action, mouse-button, multimedia and macro combo boxes become one-byte
 * codes, which ModifyButtonData_New stores in the chosen profile's ButtonData_Temp. A reset runs
 * on a worker thread: it sends the reset command, rebuilds the default profile and macro names,
 * then polls the DPI stage until it reads the same value several times. The shared flags
 * firstload, bReset and IsReset suppress button writes while the UI is being filled in code, and
 * ReadFeedbackData switches Illumination's DPI polling on and off.
 */
using CommonAPI;
using Microsoft.Win32;
using Newtonsoft.Json;
using System;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Management;
using System.Threading;
using System.Web.Script.Serialization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using static System.Net.Mime.MediaTypeNames;

namespace UC_Gaming_Gear
{
    /// <summary>
    /// UC_VERSA3008K.xaml 的互動邏輯
    /// </summary>
    public partial class UC_VERSA3008K : UserControl
    {
        /// <summary>
        /// Polls the device's current DPI stage, but only when the connected type is a VERSA3008K
        /// dongle or wired mouse and ReadFeedbackData is on. Any exception is written to the error
        /// log instead of being thrown.
        /// </summary>
        public void Illumination()
        {
            try
            {
                Illumination_Status = true;

                Re_Illumination = false;

                if (DataCenter._MainWindow.MouseType == MainWindow.EnumMouseType.VERSA3008K_Dongle || DataCenter._MainWindow.MouseType == MainWindow.EnumMouseType.VERSA3008K_Mouse)
                {

                    if (ReadFeedbackData)
                    {
                        bool isApplyingSensor = false;
                        // Thread_Sensor is read through the dispatcher, and polling is skipped
                        // while that worker is alive, so the device is not queried during a sensor
                        // apply.
                        Dispatcher.Invoke(() => { isApplyingSensor = Thread_Sensor != null && Thread_Sensor.IsAlive; });
                        if (isApplyingSensor)
                        {
                            return;
                        }
                        // Refreshes DPILevel_cur for the active profile from the device.
                        DataCenter._MainWindow.Device_Mouse_VERSA3008K.GetDPIValue();

                        if (DataCenter._MainWindow.Device_Mouse_VERSA3008K.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA3008K.Profile].DPILevel_cur != DataCenter._MainWindow.Device_Mouse_VERSA3008K.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA3008K.Profile].DPILevel)
                        {
                            if (DataCenter._MainWindow.MouseType == MainWindow.EnumMouseType.VERSA3008K_Mouse || DataCenter._MainWindow.MouseType == MainWindow.EnumMouseType.VERSA3008K_Dongle)
                                return;
                            Dispatcher.Invoke((Action)(() => {
                                SetDPIStageUI(DataCenter._MainWindow.Device_Mouse_VERSA3008K.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA3008K.Profile].DPILevel_cur);
                                DataCenter._MainWindow.Device_Mouse_VERSA3008K.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA3008K.Profile].DPILevel = DataCenter._MainWindow.Device_Mouse_VERSA3008K.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA3008K.Profile].DPILevel_temp = DataCenter._MainWindow.Device_Mouse_VERSA3008K.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA3008K.Profile].DPILevel_cur;
                                DataCenter._MainWindow.Device_Mouse_VERSA3008K.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA3008K.Profile].DPIData_Int_temp = DataCenter._MainWindow.Device_Mouse_VERSA3008K.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA3008K.Profile].DPIData_Int;
                            }));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The log line holds the function name, inner exception, source and message, each
                // on its own tab-indented line.
                DataCenter._MainWindow.ErrorLogMessagePrint("\n\n\t[ ERROR ]\n\tFunction : Illumination\n\t" + "InnerException : " + ex.InnerException + "\n\t" + "Source : " + ex.Source + "\n\t" + "Message : " + ex.Message + "\n");
            }
        }
        /// <summary>
        /// Checks the DPI stage radio button that matches a one-based stage from 1 to 5. Any other
        /// value checks nothing. bFeedback is true only while the check is set from code, and
        /// Dispatcher.Invoke is synchronous, so the flag is false again before the method returns.
        /// </summary>
        private void SetDPIStageUI(byte stage)
        {
            Dispatcher.Invoke((Action)(() => {
                bFeedback = true;
                switch (stage)
                {
                    case 1:
                        RadioButton_DPI_1.IsChecked = true;
                        break;
                    case 2:
                        RadioButton_DPI_2.IsChecked = true;
                        break;
                    case 3:
                        RadioButton_DPI_3.IsChecked = true;
                        break;
                    case 4:
                        RadioButton_DPI_4.IsChecked = true;
                        break;
                    case 5:
                        RadioButton_DPI_5.IsChecked = true;
                        break;
                }
                bFeedback = false;
            }));
        }
        /// <summary>
        /// Shows the button panel and its Apply button and turns ReadFeedbackData off, which stops
        /// Illumination's DPI polling while this tab is open.
        /// </summary>
        private void RadioButton_Buttons_Checked(object sender, RoutedEventArgs e)
        {
            ReadFeedbackData = false;
            Canvas_Button.Visibility = Visibility.Visible;
            Canvas_Sensor.Visibility = Visibility.Hidden;
            Canvas_POWER.Visibility = Visibility.Hidden;
            Button_Apply.Visibility = Visibility.Visible;
            Sensor_Apply.Visibility = Visibility.Hidden;
            POWER_Apply.Visibility = Visibility.Hidden;

            Macro_Apply.Visibility = Visibility.Hidden;
            // The macro record checkbox comes back only if the macro editor was left open. The
            // macro selector comes back only when the action selector is on its macro entry (index
            // 3).
            if (Canvas_MacroSetting.Visibility == Visibility.Visible)
            {
                CheckBox_MacroRecord.Visibility = Visibility.Visible;
            }

            if (ComboBox_1_ActionsSelector.SelectedIndex == 3)
            {
                MacroModule.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Shows the sensor panel and hides every macro element. It is the only tab handler here
        /// that turns ReadFeedbackData back on, so DPI polling runs only on this tab.
        /// </summary>
        private void RadioButton_Sensor_Checked(object sender, RoutedEventArgs e)
        {
            Canvas_Button.Visibility = Visibility.Hidden;
            Canvas_Sensor.Visibility = Visibility.Visible;
            Canvas_POWER.Visibility = Visibility.Hidden;
            Button_Apply.Visibility = Visibility.Hidden;
            Sensor_Apply.Visibility = Visibility.Visible;
            POWER_Apply.Visibility = Visibility.Hidden;

            Macro_Apply.Visibility = Visibility.Hidden;
            MacroModule.Visibility = Visibility.Hidden;
            CheckBox_MacroRecord.Visibility = Visibility.Hidden;
            Canvas_MacroSetting.Visibility = Visibility.Hidden;

            ReadFeedbackData = true;
        }


        /// <summary>
        /// Shows the power panel and hides the macro elements. ReadFeedbackData is left as it was.
        /// </summary>
        private void RadioButton_power_Checked(object sender, RoutedEventArgs e)
        {

            Canvas_Button.Visibility = Visibility.Hidden;
            Canvas_Sensor.Visibility = Visibility.Hidden;
            Canvas_POWER.Visibility = Visibility.Visible;
            Button_Apply.Visibility = Visibility.Hidden;
            Sensor_Apply.Visibility = Visibility.Hidden;
            POWER_Apply.Visibility = Visibility.Visible;

            Macro_Apply.Visibility = Visibility.Hidden;
            MacroModule.Visibility = Visibility.Hidden;
            CheckBox_MacroRecord.Visibility = Visibility.Hidden;
            Canvas_MacroSetting.Visibility = Visibility.Hidden;
        }
        private void RadioButton_power_Unchecked(object sender, RoutedEventArgs e)
        {
            // Close any open OSD panels when leaving Power Saving page
            if (OSD_Alert_Message != null)
            {
                // The popups and their toggle buttons are each null-checked, and each toggle's Tag
                // is reset to "1" together with hiding its panel.
                OSD_Alert_Message.Visibility = Visibility.Hidden;
                if (Button_OSDAlertSetting != null)
                    Button_OSDAlertSetting.Tag = "1";
            }
            if (OSDOpacity_Popup != null)
            {
                OSDOpacity_Popup.Visibility = Visibility.Hidden;
                if (Button_OSDOpacitySetting != null)
                    Button_OSDOpacitySetting.Tag = "1";
            }
        }

        /// <summary>
        /// Clears the main window's content canvas and hides its popup grid, then sends the
        /// DPI-sync LED command with an empty argument.
        /// </summary>
        private void Button_Close_Click(object sender, RoutedEventArgs e)
        {
            // 關閉視窗，回到連線畫面
            DataCenter._MainWindow.Canvas_Main.Children.Clear();
            DataCenter._MainWindow.grid_pop_window.Visibility = Visibility.Hidden;

            DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "");

            // Setting both types to Error makes Illumination's type check fail from here on.
            DataCenter._MainWindow.DeviceType = MainWindow.EnumDeviceType.Error;
            DataCenter._MainWindow.MouseType = MainWindow.EnumMouseType.Error;

            // 終止滑鼠的背景執行緒
            if (DataCenter._MainWindow.Thread_Mouse != null)
            {
                // The mouse background thread is aborted only if it is still running. The field is
                // cleared either way, so a later connection starts a fresh one.
                if (DataCenter._MainWindow.Thread_Mouse.IsAlive)
                    DataCenter._MainWindow.Thread_Mouse.Abort();

                DataCenter._MainWindow.Thread_Mouse = null;
            }
        }

        /// <summary>
        /// Starts entry on a new background thread and stores it through ref, so the caller's field
        /// holds the new thread. Returns false and starts nothing while the existing thread is
        /// alive. A null or finished thread is replaced.
        /// </summary>
        private bool TryStartWorker(ref Thread worker, ThreadStart entry, ThreadPriority priority = ThreadPriority.Normal)
        {
            if (worker != null && worker.IsAlive)
            {
                return false;
            }

            worker = new Thread(entry);
            // A background thread does not keep the process running when the window closes.
            worker.IsBackground = true;
            worker.Priority = priority;
            worker.Start();
            return true;
        }
        /// <summary>
        /// Resets the macro step counter and binds the list view to the shared step list before
        /// emptying it, so the view shows the cleared list.
        /// </summary>
        private void Button_Clear_Click(object sender, RoutedEventArgs e)
        {
            HookHandle.Mouse_MacroCount = 0;
            ListView_MacroSetting.ItemsSource = HookHandle.Mouse_MacroAllStepList;
            HookHandle.Mouse_MacroAllStepList.Clear();
            HookHandle.Mouse_myStringLists.Clear();
        }

        /// <summary>
        /// Shows the loading popup and closes the macro editor first if it is open. Then it stops
        /// DPI polling and runs ResetClick on a highest-priority worker. A second click while that
        /// worker runs is only logged.
        /// </summary>
        public void Button_Reset_Click(object sender, RoutedEventArgs e)
        {
            DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = System.Windows.Visibility.Visible;
            if (Canvas_MacroSetting.Visibility == Visibility.Visible)
            {
                Button_Back_Click(sender, e);
            }
            ReadFeedbackData = false;
            if (!TryStartWorker(ref Thread_Reset, new ThreadStart(ResetClick), ThreadPriority.Highest))
            {
                DataCenter._MainWindow.ProgramLogMessagePrint("Reset thread is running, skip duplicate reset request.");
            }
        }
        /// <summary>
        /// Runs on the reset worker thread. IsReset stays true for the whole run, which blocks
        /// ModifyButtonData_New and the multimedia handler.
        /// </summary>
        internal void ResetClick()
        {
            DataCenter._MainWindow.ProgramLogMessagePrint("========================================================");
            DataCenter._MainWindow.ProgramLogMessagePrint("Device Reset");

            IsReset = true;

            int iProfile = DataCenter._MainWindow.Device_Mouse_VERSA3008K.Profile;

            // Only the dongle reads battery and firmware version (argument true) before the reset
            // command.
            if (DataCenter._MainWindow.MouseType == MainWindow.EnumMouseType.VERSA3008K_Dongle)
            {
                DataCenter._MainWindow.Device_Mouse_VERSA3008K.GetBatteryandFWVersion(true);
            }


            DataCenter._MainWindow.ProgramLogMessagePrint("Send Reset command");
            // A wired mouse is reset with Reset(false) and a dongle with Reset(true). Any other
            // type sends no reset command but still goes through ResetUI.
            switch (DataCenter._MainWindow.MouseType)
            {
                case MainWindow.EnumMouseType.VERSA3008K_Mouse:
                    DataCenter._MainWindow.Device_Mouse_VERSA3008K.Reset(false);
                    break;
                case MainWindow.EnumMouseType.VERSA3008K_Dongle:
                    DataCenter._MainWindow.Device_Mouse_VERSA3008K.Reset(true);
                    break;
            }

            // Waits 400 ms after the command before rebuilding the UI.
            Thread.Sleep(400);

            DataCenter._MainWindow.ProgramLogMessagePrint("Finish");

            ResetUI();

            Dispatcher.Invoke(new Action(() =>
            {
                DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Hidden;
                ReadFeedbackData = true;
            }));
            DataCenter._MainWindow.ProgramLogMessagePrint("Device Reset Finish");

            IsReset = false;
        }

        /// <summary>
        /// Rebuilds the UI after a reset and re-reads the DPI stage. It is meant for a worker
        /// thread: it blocks on Thread_Profile and sleeps between device reads, and each UI change
        /// goes through Dispatcher.Invoke.
        /// </summary>
        public void ResetUI()
        {
            DataCenter._MainWindow.ProgramLogMessagePrint("========================================================");
            IsReset = true;
            DataCenter._MainWindow.ProgramLogMessagePrint("Reset Low battery OSD");
            // Calls ResetLowBatteryOSD with 3, 2 and 1, in that order.
            for (int i = 3; i > 0; i--)
            {
                ResetLowBatteryOSD(i);
            }
            DataCenter._MainWindow.ProgramLogMessagePrint("Finish");

            DataCenter._MainWindow.ProgramLogMessagePrint("Reset UI");

            Dispatcher.Invoke(new Action(() =>
            {

                // Setting the multimedia index here does not write a button code, because IsReset
                // is true and that handler checks it. The profile module's saved z-index is
                // restored only if the macro editor border was showing.
                ComboBox_1_Multimedia.SelectedIndex = 0;
                if (MacroSettingBorder.Visibility == Visibility.Visible)
                {
                    MacroSettingBorder.Visibility = Visibility.Hidden;
                    Panel.SetZIndex(ProfileModule, Zindex_temp);
                }
            }));

            Dispatcher.Invoke(new Action(() =>
            {
                radioButton_Checked.IsChecked = false;
            }));


            // Keep UI in Reset mode until profile/macro text and selections are fully consistent.
            Dispatcher.Invoke(new Action(() =>
            {
                // The profile combo box is detached before its backing name array is rewritten in
                // the loops below.
                ProfileModule.ComboBox_Profile.ItemsSource = null;
            }));

            //改回原FLAH裡的名字
            for (int i = 0; i < DataCenter._MainWindow.Device_Mouse_VERSA3008K.DeviceNameData.ProfileName.Length; i++)
            {
                // Stored profile and macro names become empty strings. The displayed names are
                // rebuilt from localized resources. If a resource is missing, TryFindResource
                // yields null, which concatenates as an empty string, giving for example " 1".
                DataCenter._MainWindow.Device_Mouse_VERSA3008K.DeviceNameData.ProfileName[i] = "";
            }

            for (int i = 0; i < DataCenter._MainWindow.Device_Mouse_VERSA3008K.DeviceNameData_Show.ProfileName.Length; i++)
            {
                DataCenter._MainWindow.Device_Mouse_VERSA3008K.DeviceNameData_Show.ProfileName[i] = this.TryFindResource("T_String_Profile_") as string + " " + (i + 1).ToString();
            }

            for (int i = 0; i < DataCenter._MainWindow.Device_Mouse_VERSA3008K.DeviceNameData.MacroName.Length; i++)
            {
                DataCenter._MainWindow.Device_Mouse_VERSA3008K.DeviceNameData.MacroName[i] = "";
            }

            for (int i = 0; i < DataCenter._MainWindow.Device_Mouse_VERSA3008K.DeviceNameData_Show.MacroName.Length; i++)
            {
                // i % 7 + 1 numbers each block of seven macros 1 to 7. For example, i = 0 gives 1,
                // i = 6 gives 7 and i = 7 gives 1 again.
                DataCenter._MainWindow.Device_Mouse_VERSA3008K.DeviceNameData_Show.MacroName[i] = this.TryFindResource("T_String_Macro_") as string + " " + ((i % 7) + 1).ToString();
            }


            // Persist reset-applied default names so profile/macro UI matches.
            NameDataManagement.SaveNameData(devicename, DataCenter._MainWindow.Device_Mouse_VERSA3008K.DeviceNameData);

            Dispatcher.Invoke(new Action(() =>
            {
                // Setting SelectedIndex to -1 and then to 0 forces a selection change even if
                // index 0 was already selected.
                bReset = true; // guard events during list/index reset
                ProfileModule.ComboBox_Profile.ItemsSource = DataCenter._MainWindow.Device_Mouse_VERSA3008K.DeviceNameData_Show.ProfileName;
                ProfileModule.ComboBox_Profile.SelectedIndex = -1;
                ProfileModule.ComboBox_Profile.SelectedIndex = 0;
                MacroModule.ComboBox_MacroSwitch.Items.Clear();

                byte currentProfile = DataCenter._MainWindow.Device_Mouse_VERSA3008K.Profile;
                int macroStart;
                int macroCount;

                // Each profile owns seven consecutive macro names: profile 0 uses indices 0 to 6,
                // profile 1 uses 7 to 13, and any other profile uses 14 to 20.
                switch (currentProfile)
                {
                    case 0:
                        macroStart = 0;
                        macroCount = 7;
                        break;
                    case 1:
                        macroStart = 7;
                        macroCount = 7;
                        break;
                    default:
                        macroStart = 14;
                        macroCount = 7;
                        break;
                }

                for (int i = macroStart; i < macroStart + macroCount; i++)
                {
                    MacroModule.ComboBox_MacroSwitch.Items.Add(DataCenter._MainWindow.Device_Mouse_VERSA3008K.DeviceNameData_Show.MacroName[i]);
                }

                // ComboBox_MacroSwitch_SelectionChanged checks bReset, so selecting the first
                // macro here writes no button code.
                MacroModule.ComboBox_MacroSwitch.SelectedIndex = 0;
                bReset = false;
            }));

            // Polls every 200 ms until Thread_Profile finishes. Thread_Profile must not be null at
            // this point.
            while (Thread_Profile.IsAlive)
            {
                Thread.Sleep(200);
            }

            Dispatcher.Invoke(new Action(() =>
            {
                // If this raises Checked, the Buttons tab handler also sets ReadFeedbackData false
                // until the end of this method.
                RadioButton_Buttons.IsChecked = true;
            }));

            DataCenter._MainWindow.ProgramLogMessagePrint("Wait for FW to settle after Reset, then re-read DPI");

            // Waits 800 ms before the first DPI read.
            Thread.Sleep(800);

            // previousRead starts at 0xFF so the first read never counts as a match. A stage
            // counts as settled after three equal reads in a row within 1 to 5. For example, reads
            // 2, 4, 4, 4 reset the count twice, then reach 1 and 2, and settle on 4 at the fourth
            // read.
            byte settledDPILevel = 0;
            byte previousRead = 0xFF;
            int stableCount = 0;
            for (int i = 0; i < 10; i++)
            {
                DataCenter._MainWindow.Device_Mouse_VERSA3008K.GetDPIValue();
                byte currentRead = DataCenter._MainWindow.Device_Mouse_VERSA3008K.MouseData[
                    (int)DataCenter._MainWindow.Device_Mouse_VERSA3008K.Profile
                ].DPILevel_cur;

                DataCenter._MainWindow.ProgramLogMessagePrint(
                    string.Format("DPI stability check [{0}/{1}]: Level={2} (prev={3})",
                                  i + 1, 10, currentRead, previousRead));

                if (currentRead == previousRead && currentRead >= 1 && currentRead <= 5)
                {
                    stableCount++;
                    if (stableCount >= 2)
                    {
                        settledDPILevel = currentRead;
                        DataCenter._MainWindow.ProgramLogMessagePrint(
                            "DPI value stabilized at Level: " + settledDPILevel);
                        break;
                    }
                }
                else
                {
                    stableCount = 0;
                }

                previousRead = currentRead;
                // At most ten reads, with 300 ms between them and no sleep after the last read.
                if (i < 9)
                    Thread.Sleep(300);
            }

            // Fall back to the last read value when the level did not stabilize.
            if (settledDPILevel == 0 || settledDPILevel > 5)
            {
                // If no stage settled, the last DPILevel_cur read is used. Stage 3 is used only
                // when that value is also outside 1 to 5.
                settledDPILevel = DataCenter._MainWindow.Device_Mouse_VERSA3008K.MouseData[
                    (int)DataCenter._MainWindow.Device_Mouse_VERSA3008K.Profile
                ].DPILevel_cur;
                DataCenter._MainWindow.ProgramLogMessagePrint(
                    "DPI did not stabilize, using last read value: Level=" + settledDPILevel);

                // Only default when FW truly has no valid data.
                if (settledDPILevel < 1 || settledDPILevel > 5)
                {
                    settledDPILevel = 3;
                }
            }

            // DPILevel and DPILevel_temp both receive the settled stage, so the pending value
            // matches the device.
            DataCenter._MainWindow.Device_Mouse_VERSA3008K.MouseData[
                (int)DataCenter._MainWindow.Device_Mouse_VERSA3008K.Profile
            ].DPILevel = settledDPILevel;

            DataCenter._MainWindow.Device_Mouse_VERSA3008K.MouseData[
                (int)DataCenter._MainWindow.Device_Mouse_VERSA3008K.Profile
            ].DPILevel_temp = settledDPILevel;

            // SetDPIStageUI is called from inside a dispatcher callback, where its own Invoke runs
            // inline on the UI thread.
            Dispatcher.Invoke(new Action(() =>
            {
                SetDPIStageUI(settledDPILevel);
                UILoadDataFromProfile_DPI();
            }));

            DataCenter._MainWindow.ProgramLogMessagePrint("DPI settled at Level: " + settledDPILevel);

            Dispatcher.Invoke(new Action(() =>
            {
                DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Hidden;
                ReadFeedbackData = true;
            }));
            DataCenter._MainWindow.ProgramLogMessagePrint("Device Reset Finish");

            IsReset = false;
        }
        /// <summary>
        ///     滑鼠按鍵功能
        /// </summary>
        private void ButtonFunction_Buttons()
        {
            // The mouse-button combo position maps straight onto codes from 208. For example,
            // index 0 gives 208 (0xD0) and index 8 gives 216 (0xD8).
            byte Data = (byte)(208 + ComboBox_1_MouseButton.SelectedIndex);

            ModifyButtonData_New(Data);
        }
        /// <summary>
        /// Converts a button ID into its slot in ButtonData_Temp. Any ID not mapped below, 214
        /// included, falls to slot 0.
        /// </summary>
        private byte GetButtonIndex(byte buttonNumber)
        {
            // Map API button IDs to actual array indices
            if (buttonNumber >= 208 && buttonNumber <= 213) return (byte)(buttonNumber - 208);  // 0-5
            if (buttonNumber == 215) return 6;  // DPI Change
            if (buttonNumber == 216) return 7;  // GM Switch
            return 0;  // Default to Left Click for invalid values
        }

        /// <summary>
        /// Maps IDs 208 to 216 onto combo positions 0 to 8, so 212 gives 4. Any other ID gives 0.
        /// </summary>
        private int GetComboBoxMouseButtonIndex(byte buttonNumber)
        {
            // Maps a real button ID to the ComboBox_1_MouseButton display position.
            if (buttonNumber >= 208 && buttonNumber <= 216) return buttonNumber - 208;
            return 0;
        }
        /// <summary>
        /// Stores a one-byte button code into ButtonData_Temp for the button named by ButtonNumber.
        /// Nothing is written during first load or while bReset or IsReset is set.
        /// </summary>
        private void ModifyButtonData_New(byte Data)
        {
            if (firstload || bReset || IsReset)
            {
                return;
            }

            // ButtonNumber : 208(0xd0) ~ 216(0xd8) valid range check
            if (DataCenter._MainWindow.Device_Mouse_VERSA3008K.ButtonNumber < 208 || DataCenter._MainWindow.Device_Mouse_VERSA3008K.ButtonNumber > 216)
                return;

            // Re-read the actual UI profile index
            byte targetProfile = DataCenter._MainWindow.Device_Mouse_VERSA3008K.Profile;
            // The profile combo box is read on the UI thread. Device Profile is used only when the
            // combo is null or has no selection.
            Dispatcher.Invoke(new Action(() =>
            {
                if (ProfileModule.ComboBox_Profile != null && ProfileModule.ComboBox_Profile.SelectedIndex >= 0)
                    targetProfile = (byte)ProfileModule.ComboBox_Profile.SelectedIndex;
            }));

            // Use actual button ID -> array index mapping instead of assuming sequential order
            byte buttonIndex = GetButtonIndex(DataCenter._MainWindow.Device_Mouse_VERSA3008K.ButtonNumber);

            // Array covers 8 entries (0-7), buttonIndex >= 8 is out of range
            if (buttonIndex >= 8) return;

            // Only the pending copy is changed here.
            DataCenter._MainWindow.Device_Mouse_VERSA3008K.MouseData[(int)targetProfile].ButtonData_Temp[(int)buttonIndex] = Data;
        }


        /// <summary>
        /// Validates the DPI text box against the slider and copies the value into the DPI slot of
        /// the current stage.
        /// </summary>
        private void ModifyDpiIndex_temp()
        {
            if (!int.TryParse(DPI_All_SliderValue.Text, out _))
            {
                // Text that does not parse is replaced by the slider value times 100. For example,
                // a slider at 16 gives "1600".
                DPI_All_SliderValue.Text = (Slider_DPI_All_NEW.Value * 100).ToString();
            }
            else
            {
                // The slider is clamped to DPI_min to DPI_Max in hundreds. Empty text, or text that
                // is not a number in Int32 range, was refilled from the slider above.
                if (System.Convert.ToInt32(DPI_All_SliderValue.Text) / 100 > DPI_Max)
                {
                    Slider_DPI_All_NEW.Value = DPI_Max;
                }
                if (System.Convert.ToInt32(DPI_All_SliderValue.Text) / 100 < DPI_min)
                {
                    Slider_DPI_All_NEW.Value = DPI_min;
                }
            }

            // Only the label of the checked stage mirrors the text box.
            if (RadioButton_DPI_1.IsChecked == true) { Textblock_DPI_1_ALL.Text = DPI_All_SliderValue.Text; }
            if (RadioButton_DPI_2.IsChecked == true) { Textblock_DPI_2_ALL.Text = DPI_All_SliderValue.Text; }
            if (RadioButton_DPI_3.IsChecked == true) { Textblock_DPI_3_ALL.Text = DPI_All_SliderValue.Text; }
            if (RadioButton_DPI_4.IsChecked == true) { Textblock_DPI_4_ALL.Text = DPI_All_SliderValue.Text; }
            if (RadioButton_DPI_5.IsChecked == true) { Textblock_DPI_5_ALL.Text = DPI_All_SliderValue.Text; }


            // The stage comes from DPILevel_temp. A value outside 1 to 5 is replaced by 3 and
            // saved back, so stage 3 maps to array index 2.
            byte dpiSelected = DataCenter._MainWindow.Device_Mouse_VERSA3008K.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA3008K.Profile].DPILevel_temp;
            if (dpiSelected < 1 || dpiSelected > 5)
            {
                dpiSelected = 3;
                DataCenter._MainWindow.Device_Mouse_VERSA3008K.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA3008K.Profile].DPILevel_temp = dpiSelected;
            }

            int dpiIndex = dpiSelected - 1;
            if (dpiIndex < 0 || dpiIndex >= 5) return;

            // Versa 3008K uses single DPI Level writing. Ignore legacy 3-stage settings and only write the current DPI Level.
            int value;
            if (!int.TryParse(DPI_All_SliderValue.Text, out value))
            {
                value = Convert.ToInt32(Slider_DPI_All_NEW.Value * 100);
            }
            // The stored value is clamped in DPI units. For example, with DPI_Max 160 the text
            // "16050" becomes 16000.
            if (value < DPI_min * 100) value = DPI_min * 100;
            if (value > DPI_Max * 100) value = DPI_Max * 100;

            // The same value goes into both DPIData_Int and DPIData_Int_temp at the stage's index.
            DataCenter._MainWindow.Device_Mouse_VERSA3008K.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA3008K.Profile].DPIData_Int[dpiIndex] = value;
            DataCenter._MainWindow.Device_Mouse_VERSA3008K.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA3008K.Profile].DPIData_Int_temp[dpiIndex] = value;
        }

        /// <summary>
        /// The wheel moves the selection one item: wheel up (positive Delta) moves toward index 0
        /// and wheel down moves toward the last item, stopping at both ends. Marking the event
        /// handled keeps the wheel from also scrolling the page.
        /// </summary>
        private void ComboBox_ActionsSelector_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            ComboBox comboBox = sender as ComboBox;
            int currentSelection = comboBox.SelectedIndex;
            int itemCount = comboBox.Items.Count - 1;

            if (e.Delta > 0)
            {
                if (currentSelection > 0)
                {
                    comboBox.SelectedIndex = currentSelection - 1;
                }
            }
            else if (e.Delta < 0)
            {
                if (currentSelection < itemCount)
                {
                    comboBox.SelectedIndex = currentSelection + 1;
                }
            }

            e.Handled = true;
        }
        /// <summary>
        /// Index 0 restores the button's default code before the sub-panels are hidden. Indices 1
        /// to 3 each show their panel and write that panel's current code at once.
        /// </summary>
        private void ComboBox_ActionsSelector_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (ComboBox_1_ActionsSelector.SelectedIndex == 0)
            {
                ButtonFunction_DefaultTemp();
            }

            Canvas_1_MouseButtons.Visibility = Visibility.Hidden;
            Canvas_1_Multimedia.Visibility = Visibility.Hidden;
            Canvas_Macro.Visibility = Visibility.Hidden;
            MacroModule.Visibility = Visibility.Hidden;

            switch (ComboBox_1_ActionsSelector.SelectedIndex)
            {
                case 1:
                    Canvas_1_MouseButtons.Visibility = Visibility.Visible;
                    ButtonFunction_Buttons();
                    break;
                case 2:
                    Canvas_1_Multimedia.Visibility = Visibility.Visible;
                    ButtonFunction_Multimedia();
                    break;
                case 3:
                    Canvas_Macro.Visibility = Visibility.Visible;
                    MacroModule.Visibility = Visibility.Visible;
                    ButtonFunction_Macro();
                    break;

            }
        }

        //鍵盤壓打
        private void ButtonFunction_Macro()
        {
            bool Check = false;

            byte lastIndex;
            switch (DataCenter._MainWindow.Device_Mouse_VERSA3008K.Profile)
            {
                case 0:
                    lastIndex = 1;
                    break;
                case 1:
                    lastIndex = 8;
                    break;
                default:
                    lastIndex = 15;
                    break;
            }

            DataCenter._MainWindow.Device_Mouse_VERSA3008K.MacroIndex = (byte)(lastIndex + MacroModule.ComboBox_MacroSwitch.SelectedIndex);
            byte Macrovalue = DataCenter._MainWindow.Device_Mouse_VERSA3008K.MacroIndex;

            // All eight button slots of the current profile are checked. The code is written only
            // if no slot already holds this macro value.
            for (int i = 0; i < 8; i++)
            {
                if (DataCenter._MainWindow.Device_Mouse_VERSA3008K.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA3008K.Profile].ButtonData_Temp[i] == Macrovalue)
                {
                    Check = true;
                }
            }


            if (Check == false)
            {
                ModifyButtonData_New(Macrovalue);
            }
        }


        private void ButtonFunction_DPIButton()
        {
        }
        /// <summary>
        /// Writes the button's own ID as its code, so button 210 gets 210.
        /// </summary>
        public void ButtonFunction_DefaultTemp()
        {
            byte Data = DataCenter._MainWindow.Device_Mouse_VERSA3008K.ButtonNumber;

            ModifyButtonData_New(Data);
        }

        /// <summary>
        /// Code-driven selection changes during first load or list rebuilds are ignored.
        /// ModifyButtonData_New also checks IsReset.
        /// </summary>
        private void ComboBox_MouseButton_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!firstload && !bReset)
            {
                ButtonFunction_Buttons();
            }
        }

        private void ButtonFunction_Multimedia()
        {

            // Each multimedia combo position has a fixed code. For example, position 3 gives 0xEF.
            // A position outside 0 to 6, such as -1, keeps 0xEE.
            byte Data = 0xEE;   //Multimedia Start Value

            switch (ComboBox_1_Multimedia.SelectedIndex)
            {
                case 0:
                    Data = 0xEE;
                    break;
                case 1:
                    Data = 0xEC;
                    break;
                case 2:
                    Data = 0xED;
                    break;
                case 3:
                    Data = 0xEF;
                    break;
                case 4:
                    Data = 0xEB;
                    break;
                case 5:
                    Data = 0xE9;
                    break;
                case 6:
                    Data = 0xEA;
                    break;
            }

            ModifyButtonData_New(Data);
        }
        /// <summary>
        /// Same guard as ComboBox_MouseButton_SelectionChanged.
        /// </summary>
        private void ComboBox_1_MouseButton_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!firstload && !bReset)
            {
                ButtonFunction_Buttons();
            }
        }

        /// <summary>
        /// Same one-step wheel behavior as the action selector, for the mouse-button list.
        /// </summary>
        private void ComboBox_1_MouseButton_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            ComboBox comboBox = sender as ComboBox;
            int currentSelection = comboBox.SelectedIndex;
            int itemCount = comboBox.Items.Count - 1;

            if (e.Delta > 0)
            {
                if (currentSelection > 0)
                {
                    comboBox.SelectedIndex = currentSelection - 1;
                }
            }
            else if (e.Delta < 0)
            {
                if (currentSelection < itemCount)
                {
                    comboBox.SelectedIndex = currentSelection + 1;
                }
            }

            e.Handled = true;
        }

        /// <summary>
        /// This guard checks IsReset rather than bReset, which is what blocks the write when
        /// ResetUI sets index 0.
        /// </summary>
        private void ComboBox_1_Multimedia_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (firstload == false && IsReset == false)
            {
                ButtonFunction_Multimedia();
            }
        }

        /// <summary>
        /// One-step wheel selection for the multimedia list, clamped at both ends.
        /// </summary>
        private void ComboBox_1_Multimedia_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            ComboBox comboBox = sender as ComboBox;
            int currentSelection = comboBox.SelectedIndex;
            int itemCount = comboBox.Items.Count - 1;

            if (e.Delta > 0)
            {
                if (currentSelection > 0)
                {
                    comboBox.SelectedIndex = currentSelection - 1;
                }
            }
            else if (e.Delta < 0)
            {
                if (currentSelection < itemCount)
                {
                    comboBox.SelectedIndex = currentSelection + 1;
                }
            }

            e.Handled = true;
        }


        private void ComboBox_1_DPIButton_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (firstload == false && IsReset == false)
            {
                ButtonFunction_DPIButton();
            }
        }

        /// <summary>
        /// One-step wheel selection for the DPI-button list, clamped at both ends.
        /// </summary>
        private void ComboBox_1_DPIButton_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            ComboBox comboBox = sender as ComboBox;
            int currentSelection = comboBox.SelectedIndex;
            int itemCount = comboBox.Items.Count - 1;

            if (e.Delta > 0)
            {
                if (currentSelection > 0)
                {
                    comboBox.SelectedIndex = currentSelection - 1;
                }
            }
            else if (e.Delta < 0)
            {
                if (currentSelection < itemCount)
                {
                    comboBox.SelectedIndex = currentSelection + 1;
                }
            }

            e.Handled = true;
        }

        /// <summary>
        /// Skipped while ResetUI repopulates the macro list.
        /// </summary>
        private void ComboBox_MacroSwitch_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (bReset == false)
            {
                ButtonFunction_Macro();
            }
        }

        /// <summary>
        /// Shows the loading popup and runs Macro_Editor_Click_Event on a new thread. A
        /// still-running earlier editor thread is aborted before the new one starts.
        /// </summary>
        private void GM51_Button_Macro_Editor_Click(object sender, RoutedEventArgs e)
        {
            DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Visible;
            MacroModule.Visibility = Visibility.Hidden;

            if (Thread_Marco == null)
            {
                Thread_Marco = new Thread(Macro_Editor_Click_Event);
                Thread_Marco.Start();
            }
            else if (Thread_Marco != null)
            {
                if (Thread_Marco.IsAlive)
                {
                    Thread_Marco.Abort();
                }
                Thread_Marco = new Thread(Macro_Editor_Click_Event);
                Thread_Marco.Start();
            }
        }

        private void Macro_Editor_Click_Event()
        {
            // UI platform 2 gets a white editor background.
            if (DataCenter.PlatformInfo.UI_Platform == 2)
            {
                Dispatcher.Invoke(new Action(() =>
                {
                    Canvas_MacroSetting.Background = new SolidColorBrush(System.Windows.Media.Color.FromRgb(255, 255, 255));
                }));
            }

            int selectedMacroIndex = 0;

            // The old step lists are cleared and bound to the list view before the editor opens.
            // The profile module's z-index is saved in Zindex_temp, which ResetUI restores, and is
            // then set to -1. The selected macro slot is read here, and no selection means slot 0.
            Dispatcher.Invoke(new Action(() =>
            {
                // Clear old macro recordings so new sequence can accumulate
                HookHandle.Mouse_MacroAllStepList.Clear();
                HookHandle.Mouse_myStringLists.Clear();

                Macro_Apply.Visibility = Visibility.Visible;
                Button_Apply.Visibility = Visibility.Hidden;
                MacroModule.Visibility = Visibility.Hidden;
                Button_Default.Visibility = Visibility.Hidden;
                Button_Clear.Visibility = Visibility.Visible;
                Canvas_MacroSetting.Visibility = Visibility.Visible;
                MacroSettingBorder.Visibility = Visibility.Visible;
                Zindex_temp = Panel.GetZIndex(ProfileModule);
                Panel.SetZIndex(ProfileModule, -1);
                CheckBox_MacroRecord.Visibility = Visibility.Visible;
                // Ensure internal recording starts from Delay Time
                RadioButton_RecordDelayTime.IsChecked = true;
                this.ListView_MacroSetting.ItemsSource = HookHandle.Mouse_MacroAllStepList;
                if (MacroModule.ComboBox_MacroSwitch.SelectedIndex >= 0)
                {
                    selectedMacroIndex = MacroModule.ComboBox_MacroSwitch.SelectedIndex;
                }
            }));

            // Uses the same per-profile base as ButtonFunction_Macro, so the editor opens the
            // macro code that would be assigned.
            byte lastIndex;
            switch (DataCenter._MainWindow.Device_Mouse_VERSA3008K.Profile)
            {
                case 0:
                    lastIndex = 1;
                    break;
                case 1:
                    lastIndex = 8;
                    break;
                default:
                    lastIndex = 15;
                    break;
            }
            DataCenter._MainWindow.Device_Mouse_VERSA3008K.MacroIndex = (byte)(lastIndex + selectedMacroIndex);
            // GetMacro runs for the MacroIndex set above, then ShowMacro runs before the loading
            // popup is hidden.
            DataCenter._MainWindow.Device_Mouse_VERSA3008K.GetMacro();
            ShowMacro();

            Dispatcher.Invoke((Action)(() =>
            {
                DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Hidden;
            }));
        }
    }
}
