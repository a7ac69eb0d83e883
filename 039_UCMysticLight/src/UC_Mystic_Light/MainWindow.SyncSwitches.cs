/*
 * Handles the lighting page's switches: profile selection and renaming, the global lighting
 * switch, voice control, the two sync checkboxes with their availability monitors, and the monitor
 * glow-sync status query. The global, EnableSwitch and SignalRGB toggles share one pattern: update
 * the UI at once, write a state or command string under the "LED" registry area through
 * MainData.SetRegKey, then poll a value on a worker task with Thread.Sleep and re-enable the
 * controls through the Dispatcher. While the poll runs the controls stay disabled, so the same
 * switch cannot be clicked again mid-change. The two IlluminationMonitor loops sleep between
 * cycles and post their UI work through the Dispatcher, so they belong on a worker thread, and the
 * bRazerCheck and bSignalRGBCheck flags end them.
 */
using CommonAPI;
using Microsoft.Win32;
using System;
using System.Diagnostics;
using System.IO.Ports;
using System.IO.Pipes;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Threading;

namespace UC_Mystic_Light
{
    public partial class MainWindow : UserControl
    {

        #region Q1: Profile Radio Buttons

        /// <summary>
        /// The three profile handlers differ only in the index they store. The bInited guard means
        /// a radio button checked before initialisation finishes only changes its own state and
        /// loads nothing.
        /// </summary>
        private void RadioButton_Profile1_Checked(object sender, RoutedEventArgs e)
        {
            if (bInited)
            {
                CurrentProfileIndex = 1;
                // The flag is set before LoadProfile_Device so that load runs with it already
                // true.
                bLoadProfilebyTxt = true;
                LoadProfile_Device();
            }
        }

        private void RadioButton_Profile2_Checked(object sender, RoutedEventArgs e)
        {
            if (bInited)
            {
                CurrentProfileIndex = 2;
                bLoadProfilebyTxt = true;
                LoadProfile_Device();
            }
        }

        private void RadioButton_Profile3_Checked(object sender, RoutedEventArgs e)
        {
            if (bInited)
            {
                CurrentProfileIndex = 3;
                bLoadProfilebyTxt = true;
                LoadProfile_Device();
            }
        }

        #endregion
        #region Button_ProfileEdit

        /// <summary>
        /// Enters rename mode: the edit button switches to its save style and the mask covers the
        /// rest of the window.
        /// </summary>
        private void Button_ProfileEdit_Checked(object sender, RoutedEventArgs e)
        {
            Button_ProfileEdit.Style = (Style)this.TryFindResource("Style_Button_ProfileEditSave");
            GlobalSwitchMask.Visibility = Visibility.Visible;
            // Raising canProfile to z-index 999 keeps the profile area above GlobalSwitchMask,
            // which was just made visible, so the text box can still be used.
            Panel.SetZIndex(canProfile, 999);
            // The text box starts with the name of the selected entry. This throws if
            // SelectedIndex is -1.
            Text_ProfileEdit.Text = ComboBox_Profile.Items[ComboBox_Profile.SelectedIndex].ToString();
            border_ProfileEdit.Visibility = Visibility.Visible;
            Text_ProfileEdit.Visibility = Visibility.Visible;
            Text_ProfileEdit.Focus();
        }

        /// <summary>
        /// Leaves rename mode and saves the name. The mask is hidden here without checking the
        /// global switch state.
        /// </summary>
        private void Button_ProfileEdit_Unchecked(object sender, RoutedEventArgs e)
        {
            Button_ProfileEdit.Style = (Style)this.TryFindResource("Style_Button_ProfileEdit");
            GlobalSwitchMask.Visibility = Visibility.Hidden;
            Panel.SetZIndex(canProfile, 0);
            Profile_Caret.Visibility = Visibility.Hidden;
            border_ProfileEdit.Visibility = Visibility.Hidden;
            Text_ProfileEdit.Visibility = Visibility.Hidden;
            // An empty name falls back to a default built from the selected position. For example,
            // SelectedIndex 1 gives "Profile_2".
            if (Text_ProfileEdit.Text == "") { Text_ProfileEdit.Text = "Profile_" + (ComboBox_Profile.SelectedIndex + 1).ToString(); }


            // The name is saved to ProfileInfo.cfg under section "Profile_<CurrentProfileIndex>".
            // The combo entry at CurrentProfileIndex - 1 is then replaced with the new text.
            Class_INI objIni = new Class_INI("ProfileInfo.cfg");
            objIni.IniWriteValue("Profile_" + CurrentProfileIndex.ToString(), "ProfileName", Text_ProfileEdit.Text);
            ComboBox_Profile.Items[CurrentProfileIndex - 1] = Text_ProfileEdit.Text;
            // SelectedIndex is set again after the entry is replaced, so the renamed profile stays
            // selected in the combo box.
            ComboBox_Profile.SelectedIndex = CurrentProfileIndex - 1;
        }

        /// <summary>
        /// Keeps the custom caret Profile_Caret placed to match the text box selection.
        /// </summary>
        internal void Text_ProfileEdit_SelectionChanged(object sender, RoutedEventArgs e)
        {
            ChangeProfileCaretPos(sender as TextBox);
        }

        private void Text_ProfileEdit_LostFocus(object sender, RoutedEventArgs e)
        {
            // GetTextBoxFocus records whether the name box has focus. The custom caret is hidden
            // whenever focus leaves the box.
            GetTextBoxFocus = false;
            Profile_Caret.Visibility = Visibility.Hidden;
        }

        private void Text_ProfileEdit_GotFocus(object sender, RoutedEventArgs e)
        {
            GetTextBoxFocus = true;
        }

        /// <summary>
        /// Marks the Space key as handled, so profile names cannot contain typed spaces.
        /// </summary>
        private void TextBox_ProfileEdit_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Space)
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Paste, copy and cut are all swallowed, so names can only be typed character by
        /// character. Together with the Space filter, this keeps spaces out of names.
        /// </summary>
        private void Text_ProfileEdit_PreviewExecuted_CtrlV(object sender, ExecutedRoutedEventArgs e)
        {
            if (e.Command == ApplicationCommands.Paste
                || e.Command == ApplicationCommands.Copy
                || e.Command == ApplicationCommands.Cut)
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Handling the right-button release in the preview phase means the text box gets no
        /// right-click handling of its own.
        /// </summary>
        private void TextBox_ProfileEdit_PreviewMouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }
        #endregion

        #region CheckBox_GlobalSwitch

        /// <summary>
        /// Turns lighting on. Both handlers in this region do nothing before bInited is set, so
        /// setting the box during startup writes no registry values.
        /// </summary>
        private void CheckBox_GlobalSwitch_Checked(object sender, RoutedEventArgs e)
        {
            if (bInited == true)
            {
                MainData.Send_CollectInfo("Global Switch Checked");

                // The popup opens only when the F22 popup flag is set, the message grid is
                // collapsed, and one of the three main-device profile radios is checked. The
                // collapsed check keeps an open popup from being opened a second time.
                if (bMouseHotkey_F22_PopWindows == true && grid_Message_Style2.Visibility == Visibility.Collapsed)
                {
                    if (this.RadioButton_MainDevicesProfile1.IsChecked == true || this.RadioButton_MainDevicesProfile2.IsChecked == true || this.RadioButton_MainDevicesProfile3.IsChecked == true)
                    {
                        grid_Message_Style2.Visibility = Visibility.Visible;
                        DataCenter.Transfer_ToUI.Invoke("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
                        MainData.LogMessage.WriteErrLog("-CheckBox_GlobalSwitch_Checked Mouse PowerSaving Message PopWindows Open");
                    }
                }

                // These two controls stay disabled until the worker below finishes its wait, which
                // keeps a second toggle from being sent while the first is in progress.
                cb_MysticLight_OnOff.IsEnabled = false;
                SettingZone.bt_Setting.IsEnabled = false;
                AmbientLight.IsEnabled = true;
                MainData.SetRegKey("LED", "GlobalSwitch", "True", RegistryValueKind.String);
                MainData.SetRegKey("LED", "GlobalSwitchState", "True", RegistryValueKind.String);

                // The gamepad LED is switched directly, and only when a part item with this
                // MainDevice string is in List_PartItem.
                if (MainData.List_PartItem.FindIndex(x => x.MainDevice == "VID_0DB0&PID_DDD1") != -1)
                {
                    Multimedia.Device_Gamepad.SetLedOn();
                }

                Task.Factory.StartNew(new Action(() =>
                {
                    // Waits until the GlobalSwitch value reads back as an empty string, which
                    // happens outside this method. Any other value keeps it waiting for at most
                    // 141 passes of 50 ms, about 7 seconds, before the controls are restored
                    // anyway.
                    for (int i = 0; MainData.GetRegKey("LED", "GlobalSwitch") != "" && i <= 140; i++)
                    {
                        Thread.Sleep(50);
                    }
                    this.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        cb_MysticLight_OnOff.IsEnabled = true;
                        SettingZone.bt_Setting.IsEnabled = true;
                        // While voice mode (icon_Voice) is checked, both masks stay visible. This
                        // matches Icon_Voice_Checked, which shows them.
                        if (SettingZone.icon_Voice.IsChecked == false)
                        {
                            GlobalSwitchMask.Visibility = Visibility.Hidden;
                            this.VoicemodMask.Visibility = Visibility.Hidden;
                        }
                        // Ambient mode follows the global switch only when the
                        // Style_Button_ABLdevice button is visible.
                        if (Style_Button_ABLdevice.Visibility == Visibility.Visible)
                        {
                            MainData.ambi_window.Panel_AmbiMode.AmbiModeSwitch(true);
                        }
                    }));
                }));
            }
        }

        /// <summary>
        /// Mirrors the Checked handler. The one addition is that both masks are shown at once, so
        /// the controls underneath cannot be clicked while lighting is off.
        /// </summary>
        private void CheckBox_GlobalSwitch_Unchecked(object sender, RoutedEventArgs e)
        {
            if (bInited == true)
            {
                MainData.Send_CollectInfo("Global Switch Unchecked");

                // Any open power-saving popup is closed and the main UI is told to hide its mask,
                // which undoes what the Checked handler may have opened.
                if (grid_Message_Style2.Visibility == Visibility.Visible)
                {
                    grid_Message_Style2.Visibility = Visibility.Collapsed;
                    DataCenter.Transfer_ToUI.Invoke("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
                    MainData.LogMessage.WriteErrLog("-CheckBox_GlobalSwitch_Unchecked Mouse PowerSaving Message PopWindows close");
                }
                cb_MysticLight_OnOff.IsEnabled = false;
                SettingZone.bt_Setting.IsEnabled = false;
                AmbientLight.IsEnabled = false;
                GlobalSwitchMask.Visibility = Visibility.Visible;
                this.VoicemodMask.Visibility = Visibility.Visible;
                MainData.SetRegKey("LED", "GlobalSwitch", "False", RegistryValueKind.String);
                MainData.SetRegKey("LED", "GlobalSwitchState", "False", RegistryValueKind.String);

                if (MainData.List_PartItem.FindIndex(x => x.MainDevice == "VID_0DB0&PID_DDD1") != -1)
                {
                    Multimedia.Device_Gamepad.SetLedOff();
                }

                Task.Factory.StartNew(new Action(() =>
                {
                    // Same wait as the Checked handler: up to about 7 seconds for GlobalSwitch to
                    // read back empty. The masks are not touched afterwards, so they stay up.
                    for (int i = 0; MainData.GetRegKey("LED", "GlobalSwitch") != "" && i <= 140; i++)
                    {
                        Thread.Sleep(50);
                    }
                    this.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        cb_MysticLight_OnOff.IsEnabled = true;
                        SettingZone.bt_Setting.IsEnabled = true;
                        if (Style_Button_ABLdevice.Visibility == Visibility.Visible)
                        {
                            MainData.ambi_window.Panel_AmbiMode.AmbiModeSwitch(false);
                        }
                    }));
                }));
            }
        }
        #endregion

        #region VoiceML

        private void Icon_Voice_Checked(object sender, RoutedEventArgs e)
        {
            GlobalSwitchMask.Visibility = Visibility.Visible;
            this.VoicemodMask.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// The masks are removed only while cb_MysticLight_OnOff is checked. With lighting off they
        /// stay, matching the state the global Unchecked handler leaves.
        /// </summary>
        private void Icon_Voice_Unchecked(object sender, RoutedEventArgs e)
        {
            if (cb_MysticLight_OnOff.IsChecked == true)
            {
                GlobalSwitchMask.Visibility = Visibility.Hidden;
                this.VoicemodMask.Visibility = Visibility.Hidden;
            }
        }

        private void Cb_VoiceCMD_OnOff_Unchecked(object sender, RoutedEventArgs e)
        {
            MainData.SetRegKey("LED", "VoiceMLSwitch", "False", RegistryValueKind.String);

            Task.Factory.StartNew(new Action(() =>
            {
                Thread.Sleep(100);
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                }));
            }));
        }

        private void Cb_VoiceCMD_OnOff_Checked(object sender, RoutedEventArgs e)
        {
            // MainData.RunKeeper is called before the switch is written as "True".
            MainData.RunKeeper();
            MainData.SetRegKey("LED", "VoiceMLSwitch", "True", RegistryValueKind.String);

            Task.Factory.StartNew(new Action(() =>
            {
                Thread.Sleep(100);
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                }));
            }));
        }

        #endregion

        #region CheckBox_EnableSwitch

        /// <summary>
        /// Turns on the sync behind CheckBox_EnableSwitch. It locks out the other two sync options
        /// and the apply button and covers the panel with Grid_RazerSync_Mask.
        /// </summary>
        private void CheckBox_EnableSwitch_Checked(object sender, RoutedEventArgs e)
        {
            CheckBox_EnableSwitch.IsEnabled = false;
            Button_Apply.IsEnabled = false;
            AmbientLight.IsEnabled = false;
            bRazerSwitchChecked = true;
            Button_Razer_Off.IsEnabled = false;
            Grid_RazerSync_Mask.Visibility = Visibility.Visible;
            SignalRGBSyncCheck.IsEnabled = false;
            GameSyncCheck.IsEnabled = false;

            // Two values are written. Only RazerGameSense is polled below for clearing;
            // RazerSwitch keeps the state.
            MainData.SetRegKey("LED", "RazerGameSense", "ON", RegistryValueKind.String);
            MainData.SetRegKey("LED", "RazerSwitch", "ON", RegistryValueKind.String);

            Task.Factory.StartNew(new Action(() =>
            {
                // Up to 141 passes of 50 ms, about 7 seconds, waiting for RazerGameSense to read
                // back empty.
                for (int i = 0; MainData.GetRegKey("LED", "RazerGameSense") != "" && i <= 140; i++)
                {
                    Thread.Sleep(50);
                }

                try
                {
                    // Only the checkbox, apply button and off button are restored. The mask and
                    // the other two sync checkboxes stay locked until the switch is turned off.
                    this.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        CheckBox_EnableSwitch.IsEnabled = true;
                        Button_Apply.IsEnabled = true;
                        Button_Razer_Off.IsEnabled = true;
                    }));
                }
                catch { }
            }));
            // This runs at once, without waiting for the worker task.
            MainData.Panel_Settings.CheckBox_KeepSwitch.IsChecked = true;
        }

        /// <summary>
        /// Turns the sync off. Ambient light is enabled right away, but the mask and the other sync
        /// checkboxes are released only after the RazerGameSense wait ends.
        /// </summary>
        private void CheckBox_EnableSwitch_Unchecked(object sender, RoutedEventArgs e)
        {
            CheckBox_EnableSwitch.IsEnabled = false;
            Button_Apply.IsEnabled = false;
            AmbientLight.IsEnabled = true;
            bRazerSwitchChecked = false;
            Button_Razer_Off.IsEnabled = false;
            MainData.SetRegKey("LED", "RazerGameSense", "OFF", RegistryValueKind.String);
            MainData.SetRegKey("LED", "RazerSwitch", "OFF", RegistryValueKind.String);

            Task.Factory.StartNew(new Action(() =>
            {
                for (int i = 0; MainData.GetRegKey("LED", "RazerGameSense") != "" && i <= 140; i++)
                {
                    Thread.Sleep(50);
                }

                try
                {
                    this.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        CheckBox_EnableSwitch.IsEnabled = true;
                        Button_Apply.IsEnabled = true;
                        Grid_RazerSync_Mask.Visibility = Visibility.Hidden;
                        SignalRGBSyncCheck.IsEnabled = true;
                        GameSyncCheck.IsEnabled = true;
                    }));
                }
                catch { }
            }));
        }

        /// <summary>
        /// Setting IsChecked to false raises CheckBox_EnableSwitch_Unchecked, which does the
        /// registry writes and the wait. Here the other two sync checkboxes are re-enabled right
        /// away, before that wait ends.
        /// </summary>
        private void Button_RazerSync_Off_Click(object sender, RoutedEventArgs e)
        {
            MainData.LogMessage.WriteErrLog("Button_RazerSync_Off_Click");
            Button_Razer_Off.IsEnabled = false;
            CheckBox_EnableSwitch.Focus();
            CheckBox_EnableSwitch.IsChecked = false;
            SignalRGBSyncCheck.IsEnabled = true;
            GameSyncCheck.IsEnabled = true;
        }

        /// <summary>
        /// Polls about every 3 seconds for as long as the first part item's ItemType contains "M0"
        /// or "V0". It returns quietly at once when List_PartItem is empty or that condition fails.
        /// </summary>
        public void IlluminationMonitor_RazerCheck()
        {
            string sLogMessage = string.Empty;
            while (MainData.List_PartItem.Count > 0 && (MainData.List_PartItem[0].ItemType.IndexOf("M0") > -1 || MainData.List_PartItem[0].ItemType.IndexOf("V0") > -1))
            {
                // bRazerCheck is tested before each cycle, inside the posted UI action, and every
                // 100 ms during the pause. Clearing it stops the loop within roughly 100 ms.
                if (bRazerCheck == false)
                {
                    return;
                }

                // CheckRazerByWMI runs on the calling thread. The posted action then reads
                // MainData.bRazerDevice.
                MainData.CheckRazerByWMI();
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    try
                    {
                        if (bRazerCheck == false)
                        {
                            return;
                        }

                        Process[] _processes = Process.GetProcessesByName("Razer Synapse 3");
                        Process[] _processes2 = Process.GetProcessesByName("RazerAppEngine");
                        sLogMessage = "Device Exist: " + MainData.bRazerDevice + ", Razer Synapse 3: " + _processes.Length + ", RazerAppEngine: " + _processes2.Length;
                        // A line is written to the log only when the device and process summary
                        // differs from the last one logged, so an unchanged state adds no entries.
                        if (sLastLogMessage != sLogMessage)
                        {
                            sLastLogMessage = sLogMessage;
                            MainData.LogMessage.WriteErrLog(sLogMessage);
                        }

                        // The switch is shown only when the device flag is set, at least one of
                        // the two named processes is running, and the first part's first chipset
                        // is none of SIO, SIO5565 or SIO6795. Any other result hides it and clears
                        // its checked state.
                        if (MainData.bRazerDevice && (_processes.Length > 0 || _processes2.Length > 0) && MainData.List_PartItem[0].Chipest[0] != EnumChipest.SIO && MainData.List_PartItem[0].Chipest[0] != EnumChipest.SIO5565 && MainData.List_PartItem[0].Chipest[0] != EnumChipest.SIO6795)
                        {
                            CheckBox_EnableSwitch.Visibility = Visibility.Visible;
                            this.Img_RazerSync.Visibility = Visibility.Visible;
                        }
                        else
                        {
                            CheckBox_EnableSwitch.Visibility = Visibility.Collapsed;
                            this.Img_RazerSync.Visibility = Visibility.Collapsed;
                            // This assignment raises the Unchecked handler if the box was checked,
                            // so hiding the switch also writes the OFF values to the registry.
                            CheckBox_EnableSwitch.IsChecked = false;
                            bRazerSwitchChecked = false;
                        }
                    }
                    catch { }
                }));
                // 30 sleeps of 100 ms give the 3-second cycle, while the stop flag is checked
                // between sleeps.
                for (int i6 = 0; i6 < 30; i6++)
                {
                    if (bRazerCheck == false)
                    {
                        return;
                    }
                    Thread.Sleep(100);
                }
            }
        }

        /// <summary>
        /// Watches whether a per-user registry key exists and switches the SignalRGB controls
        /// between a sync checkbox and a download link. It has the same loop condition, stop flag
        /// and 3-second cycle as IlluminationMonitor_RazerCheck.
        /// </summary>
        public void IlluminationMonitor_SignalRGBCheck()
        {
            string sLogMessage = string.Empty;
            // bLastSignalRGBStatus is captured by each posted action, so it carries state from one
            // cycle to the next. Because it starts false, a key that is already missing at startup
            // triggers none of the OFF writes.
            bool bLastSignalRGBStatus = false;

            while (MainData.List_PartItem.Count > 0 && (MainData.List_PartItem[0].ItemType.IndexOf("M0") > -1 || MainData.List_PartItem[0].ItemType.IndexOf("V0") > -1))
            {
                if (bSignalRGBCheck == false)
                {
                    return;
                }

                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    try
                    {
                        if (bSignalRGBCheck == false)
                        {
                            return;
                        }

                        bool bResult = false;
                        // The key counts as present when OpenSubKey returns non-null. Its values
                        // are not read.
                        using (RegistryKey rk = Registry.CurrentUser.OpenSubKey("Software\\WhirlwindFX\\SignalRgb"))
                        {
                            bResult = rk != null;
                        }

                        sLogMessage = "SignalRGB Exist: " + bResult;
                        if (sLastLogMessageSignalRGB != sLogMessage)
                        {
                            sLastLogMessageSignalRGB = sLogMessage;
                            MainData.LogMessage.WriteErrLog(sLogMessage);
                        }

                        // While the key exists the checkbox is shown. Img_SignalRGBSync stays
                        // visible either way and is only disabled when the key is missing.
                        if (bResult)
                        {
                            Img_SignalRGBSync.IsEnabled = true;
                            Img_SignalRGBSync.Visibility = Visibility.Visible;
                            SignalRGBSyncCheck.Visibility = Visibility.Visible;
                            SignalRGBDownloadURL.Visibility = Visibility.Collapsed;
                            bLastSignalRGBStatus = true;
                        }
                        else
                        {
                            Img_SignalRGBSync.IsEnabled = false;
                            Img_SignalRGBSync.Visibility = Visibility.Visible;
                            SignalRGBSyncCheck.Visibility = Visibility.Collapsed;
                            SignalRGBDownloadURL.Visibility = Visibility.Visible;

                            // The shutdown runs only when the key was found in an earlier cycle
                            // and is now gone. It runs once per disappearance because the flag is
                            // reset first.
                            if (bLastSignalRGBStatus)
                            {
                                bLastSignalRGBStatus = false;
                                // IsChecked is set from code while the box is normally unfocused,
                                // so the checkbox handlers return early. That is why the same
                                // registry writes are repeated here.
                                SignalRGBSyncCheck.IsChecked = false;
                                SignalRGBSyncCheck.IsEnabled = false;
                                Button_Apply.IsEnabled = false;
                                bSignalRGBSwitchChecked = false;
                                MainData.SetRegKey("LED", "SignalRGB_SwitchSense", "OFF", RegistryValueKind.String);
                                MainData.SetRegKey("LED", "SignalRGB_Switch", "OFF", RegistryValueKind.String);
                                MainData.SetRegKey("LED", "ML_CMD", "SignalRGB_Off", RegistryValueKind.String);

                                Task.Factory.StartNew(new Action(() =>
                                {
                                    // The wait allows 41 passes of 50 ms, about 2 seconds, for
                                    // SignalRGB_SwitchSense to read back empty.
                                    for (int i = 0; MainData.GetRegKey("LED", "SignalRGB_SwitchSense") != "" && i <= 40; i++)
                                    {
                                        Thread.Sleep(50);
                                    }

                                    try
                                    {
                                        this.Dispatcher.BeginInvoke(new Action(() =>
                                        {
                                            SignalRGBSyncCheck.IsEnabled = true;
                                            Button_Apply.IsEnabled = true;
                                            // The mask is removed only when Check_SignalRGB_Status
                                            // returns false.
                                            bool bStatus = Check_SignalRGB_Status();
                                            if (bStatus == false)
                                            {
                                                Grid_SignalRGB_Mask.Visibility = Visibility.Hidden;
                                            }
                                            GameSyncCheck.IsEnabled = true;
                                            CheckBox_EnableSwitch.IsEnabled = true;
                                        }));
                                    }
                                    catch { }
                                }));
                            }
                        }
                    }
                    catch { }
                }));
                for (int i6 = 0; i6 < 30; i6++)
                {
                    if (bSignalRGBCheck == false)
                    {
                        return;
                    }
                    Thread.Sleep(100);
                }
            }
        }
        #endregion

        #region CheckBox_SignalRGBSync

        /// <summary>
        /// The focus test makes this react only when the box has focus, as after a user click.
        /// Setting IsChecked from code while the box is unfocused does nothing here.
        /// </summary>
        private void CheckBox_SignalRGBSync_Checked(object sender, RoutedEventArgs e)
        {
            if (SignalRGBSyncCheck.IsFocused == false) { return; }
            SignalRGBSyncCheck.IsEnabled = false;
            Button_Apply.IsEnabled = false;
            bSignalRGBSwitchChecked = true;
            Button_Signal_Off.IsEnabled = false;
            GameSyncCheck.IsEnabled = false;
            CheckBox_EnableSwitch.IsEnabled = false;

            // When the device list value under Path_Reg_ML_LED is non-empty, dynamic lighting is
            // told to turn off for "ALL" devices. The list check goes through Class_Registry, not
            // MainData.GetRegKey.
            if (!string.IsNullOrEmpty(Class_Registry.GetKeyValue(DataCenter.Path_Reg_ML_LED, "List_DynamicLight_Devices_v2")))
            {
                MainData.SetRegKey("LED", "TurnOff_DynamicLighting_Device", "ALL", RegistryValueKind.String);
                this.Grid_DynamicLight_Mask.Visibility = Visibility.Hidden;
                // Writing 0 and then 1, with 10 ms pauses on the UI thread, means the DWord
                // changes even if it already held 1.
                MainData.SetRegKey("LED", "TurnOff_DynamicLighting", 0, RegistryValueKind.DWord);
                Thread.Sleep(10);
                MainData.SetRegKey("LED", "TurnOff_DynamicLighting", 1, RegistryValueKind.DWord);
                Thread.Sleep(10);
            }

            // SwitchSense is the value polled for clearing below. Switch keeps the state, and
            // ML_CMD carries the "SignalRGB_On" command.
            MainData.SetRegKey("LED", "SignalRGB_SwitchSense", "ON", RegistryValueKind.String);
            MainData.SetRegKey("LED", "SignalRGB_Switch", "ON", RegistryValueKind.String);
            MainData.SetRegKey("LED", "ML_CMD", "SignalRGB_On", RegistryValueKind.String);
            // The mask goes up only when Check_SignalRGB_Status returns true right after the
            // writes.
            bool bResult = Check_SignalRGB_Status();
            if (bResult)
            {
                Grid_SignalRGB_Mask.Visibility = Visibility.Visible;
            }

            Task.Factory.StartNew(new Action(() =>
            {
                // Up to 41 passes of 50 ms, about 2 seconds. Only the checkbox, apply button and
                // off button come back; GameSyncCheck and CheckBox_EnableSwitch stay disabled
                // until the sync is turned off.
                for (int i = 0; MainData.GetRegKey("LED", "SignalRGB_SwitchSense") != "" && i <= 40; i++)
                {
                    Thread.Sleep(50);
                }

                try
                {
                    this.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        SignalRGBSyncCheck.IsEnabled = true;
                        Button_Apply.IsEnabled = true;
                        Button_Signal_Off.IsEnabled = true;
                    }));
                }
                catch { }
            }));
            MainData.Panel_Settings.CheckBox_KeepSwitch.IsChecked = true;
        }

        /// <summary>
        /// Same focus test as the Checked handler. On the way off, the mask and the other two sync
        /// options are released after the wait.
        /// </summary>
        private void CheckBox_SignalRGBSync_Unchecked(object sender, RoutedEventArgs e)
        {
            if (SignalRGBSyncCheck.IsFocused == false) { return; }
            SignalRGBSyncCheck.IsEnabled = false;
            Button_Apply.IsEnabled = false;
            bSignalRGBSwitchChecked = false;
            MainData.SetRegKey("LED", "SignalRGB_SwitchSense", "OFF", RegistryValueKind.String);
            MainData.SetRegKey("LED", "SignalRGB_Switch", "OFF", RegistryValueKind.String);
            MainData.SetRegKey("LED", "ML_CMD", "SignalRGB_Off", RegistryValueKind.String);

            Task.Factory.StartNew(new Action(() =>
            {
                for (int i = 0; MainData.GetRegKey("LED", "SignalRGB_SwitchSense") != "" && i <= 40; i++)
                {
                    Thread.Sleep(50);
                }

                try
                {
                    this.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        SignalRGBSyncCheck.IsEnabled = true;
                        Button_Apply.IsEnabled = true;
                        Grid_SignalRGB_Mask.Visibility = Visibility.Hidden;
                        GameSyncCheck.IsEnabled = true;
                        CheckBox_EnableSwitch.IsEnabled = true;
                    }));
                }
                catch { }
            }));
        }
        #endregion

        #region SignalRGBDownloadURL_Click

        /// <summary>
        /// Opens the download page through the shell (UseShellExecute), and any launch error is
        /// swallowed.
        /// </summary>
        private async void SignalRGBDownloadURL_Click(object sender, RoutedEventArgs e)
        {
            var button = sender as Button;
            try
            {
                if (button != null) button.IsEnabled = false;
                string sSignalRGBdownloadURL = "https://signalrgb.com/download/msi";
                Process.Start(new ProcessStartInfo { FileName = sSignalRGBdownloadURL, UseShellExecute = true });
            }
            catch (Exception) { }
            finally
            {
                // The button stays disabled for 3 seconds whether or not the launch worked, so
                // repeated clicks during that time start nothing. The await resumes on the UI
                // thread, so re-enabling here is allowed.
                await Task.Delay(3000);
                if (button != null) button.IsEnabled = true;
            }
        }
        #endregion

        #region cb_MysticLight_Monitor_GlowSync
        /// <summary>
        /// Asks for the monitor's glow-sync state, updates cb_MysticLight_Monitor_GlowSync and the
        /// part's brightness, and returns true when the reply mentions GlowSync. It must be called
        /// on the UI thread, because it pumps messages while it waits.
        /// </summary>
        private bool UpdateMonitorGlowSyncandBrightness()
        {
            // The part index is the third '|' field of the current button's Tag. For example, Tag
            // "x|y|3" gives index 3 and the command "GlowSyncStatus|3".
            int _startIndex = Convert.ToInt32(CurrentTbtn.Tag.ToString().Split('|')[2]);

            MainData.SetRegKey("LED", "Monitor_CMD", "GlowSyncStatus|" + _startIndex.ToString(), RegistryValueKind.String);
            string _status = string.Empty;
            bool bDone = false;

            Task.Factory.StartNew(() =>
            {
                // Polls Monitor_Data for up to 40 passes of 50 ms, about 2 seconds. It stops early
                // when the text contains "GlowSync", "On" or "Off", compared without regard to
                // case.
                for (int a = 0; a < 40; a++)
                {
                    _status = MainData.GetRegKey("LED", "Monitor_Data");
                    if (!string.IsNullOrEmpty(_status) && (_status.IndexOf("GlowSync", StringComparison.OrdinalIgnoreCase) >= 0 || _status.IndexOf("On", StringComparison.OrdinalIgnoreCase) >= 0 || _status.IndexOf("Off", StringComparison.OrdinalIgnoreCase) >= 0))
                    {
                        break;
                    }
                    Thread.Sleep(50);
                }

                // Monitor_Data is cleared after each request, including a timed-out one, so the
                // next request does not read an old reply.
                MainData.SetRegKey("LED", "Monitor_Data", "", RegistryValueKind.String);

                if (!(string.IsNullOrEmpty(_status)))
                {
                    string[] array_status = _status.Split('|');
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        try
                        {
                            // Only an exact "GlowSync" first field counts as on; any other reply
                            // unchecks the box. bUpdateCbGlowSync is true only during the
                            // assignment, so code reacting to the change can tell it came from
                            // here.
                            if (array_status[0] == "GlowSync")
                            {
                                MainData.main_window.MonitorGlowSyncMask.Visibility = Visibility.Visible;
                                Button_Apply.IsEnabled = false;
                                bUpdateCbGlowSync = true;
                                cb_MysticLight_Monitor_GlowSync.IsChecked = true;
                                bUpdateCbGlowSync = false;
                            }
                            else
                            {
                                MainData.main_window.MonitorGlowSyncMask.Visibility = Visibility.Hidden;
                                Button_Apply.IsEnabled = true;
                                bUpdateCbGlowSync = true;
                                cb_MysticLight_Monitor_GlowSync.IsChecked = false;
                                bUpdateCbGlowSync = false;
                            }
                        }
                        catch (Exception) { }
                    }));

                    try
                    {
                        // 偵測到亮度
                        int _brightness = Convert.ToInt32(array_status[1]);
                        // The second field is stored as Brightness[1] of the part at _startIndex.
                        // For example, "GlowSync|80" checks the box and stores 80. A missing or
                        // non-numeric field is swallowed, and the stored brightness is left as it
                        // was.
                        MainData.List_PartItem[_startIndex].Brightness[1] = _brightness;
                    }
                    catch (Exception) { }
                }
                bDone = true;
            });

            // The calling thread waits for up to 100 checks at 50 ms, about 5 seconds, until the
            // task sets bDone. Window messages are still processed meanwhile, so the loading
            // animation keeps rendering and the queued Dispatcher action may run before this
            // returns.
            for (int i = 0; i < 100; i++)
            {
                if (bDone.Equals(true))
                {
                    break;
                }
                WaitWithMessagePump(50);
            }

            // This reads _status as the task last left it. If the wait timed out before a reply,
            // the result is usually false.
            if (_status.IndexOf("GlowSync", StringComparison.OrdinalIgnoreCase) >= 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Waits the given time without freezing the window. PushFrame runs a nested message loop
        /// until the Background-priority timer stops itself and ends the frame. Other event
        /// handlers can run during the wait, and it must be called on the thread that owns
        /// this.Dispatcher.
        /// </summary>
        private void WaitWithMessagePump(int milliseconds)
        {
            DispatcherFrame frame = new DispatcherFrame();
            DispatcherTimer timer = new DispatcherTimer(TimeSpan.FromMilliseconds(milliseconds), DispatcherPriority.Background, (s, e) =>
            {
                ((DispatcherTimer)s).Stop();
                frame.Continue = false;
            }, this.Dispatcher);
            timer.Start();
            Dispatcher.PushFrame(frame);
        }
        #endregion

        /// <summary>
        /// Queries whether the monitor's glow sync is on and blocks the calling thread for up to
        /// about 2 seconds while polling.
        /// </summary>
        private bool UpdateMonitorStatus()
        {
            try
            {
                // With no current button, the first stack button whose sMainDevice contains this
                // ID is clicked in code. If none matches, CurrentTbtn stays null, reading its Tag
                // throws, and the catch returns true.
                if (CurrentTbtn == null)
                {
                    for (int i = 0; i < StackButtonArray.Length; i++)
                    {
                        if (StackButtonArray[i] != null)
                        {
                            if (StackButtonArray[i].sMainDevice.Contains("VID_1462&PID_3FA4"))
                            {
                                stack_button_Click(StackButtonArray[i].stack_button, null);
                                break;
                            }
                        }
                    }
                }

                int _startIndex = 0;

                _startIndex = Convert.ToInt32(CurrentTbtn.Tag.ToString().Split('|')[2]);

                // The command value is emptied before the real request is written, so the value
                // changes even when the same request text was there before.
                if (MainData.GetRegKey("LED", "Monitor_CMD") != null)
                {
                    MainData.SetRegKey("LED", "Monitor_CMD", "", RegistryValueKind.String);
                }

                MainData.SetRegKey("LED", "Monitor_CMD", "GlowSyncStatus|" + _startIndex.ToString(), RegistryValueKind.String);
                string _status = string.Empty;
                bool _isEnabled = false;
                for (int a = 0; a < 40; a++)
                {
                    _status = MainData.GetRegKey("LED", "Monitor_Data");
                    if (!string.IsNullOrEmpty(_status))
                    {
                        // "Off" is tested before "GlowSync" and "On", so a reply containing both
                        // reads as disabled. If no reply comes within 40 passes of 50 ms, the
                        // result is false.
                        if (_status.IndexOf("Off", StringComparison.OrdinalIgnoreCase) >= 0)
                        {
                            _isEnabled = false;
                            break;
                        }
                        if (_status.IndexOf("GlowSync", StringComparison.OrdinalIgnoreCase) >= 0 || _status.IndexOf("On", StringComparison.OrdinalIgnoreCase) >= 0)
                        {
                            _isEnabled = true;
                            break;
                        }
                    }
                    Thread.Sleep(50);
                }

                MainData.SetRegKey("LED", "Monitor_Data", "", RegistryValueKind.String);

                if (_isEnabled == true)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                MainData.LogMessage.WriteErrLog("UpdateMonitorStatus Error:" + ex);
                return true;
            }
        }

        private void CheckBox_SelectAll_Unchecked(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Checking "select all" calls ClearAllRect.
        /// </summary>
        private void CheckBox_SelectAll_Checked(object sender, RoutedEventArgs e)
        {
            ClearAllRect();
        }
        #region CheckBox_AllSync_RedSwitch

        /// <summary>
        /// Unless IsStackBtn is true, the switch is put straight back to checked, which raises its
        /// Checked event, and bAllSyncSwitchChecked is kept true. The user therefore cannot turn it
        /// off by a click alone.
        /// </summary>
        private void AllSync_Unchecked(object sender, RoutedEventArgs e)
        {
            if (IsStackBtn != true)
            {
                AllSync.IsChecked = true;
                bAllSyncSwitchChecked = true;
            }
        }

        #endregion
    }
}
