/*
 * Handles the Mystic Light panel's event handlers for profiles, the global LED switch, voice
 * command, Razer sync, monitor GlowSync, the All Sync/Party device selection, the NXG logo,
 * multi-colour swatches and the Off multi-select boxes. Most handlers do two things: they change
 * which controls are visible or enabled, and they write a key under the "LED" section through
 * MainData.SetRegKey. Several switches then poll a key from a background task until it reads back
 * empty, and only after that do they re-enable their controls through the Dispatcher. Shared flags
 * such as bInited, IsStackBtn, bSelectParty, bMultiSelectEvent and bUpdateCbGlowSync keep one
 * handler's programmatic changes from re-running the logic of another handler.
 */
using CS_CommonAPI;
using Newtonsoft.Json.Linq;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using UC_Dynamic.Animation_3rd;

namespace UC_Dynamic
{
    /// <summary>
    /// MainWindow.xaml 的互動邏輯
    /// </summary>
    public partial class MainWindow : UserControl
    {
        #region Profile

        /// <summary>
        /// Does nothing until bInited is set, so the initial checked state applied during setup
        /// does not trigger a profile load. Each of the three profile handlers differs only in the
        /// 1-based index it stores before loading that profile.
        /// </summary>
        private void RadioButton_Profile1_Checked(object sender, RoutedEventArgs e)
        {
            if (bInited)
            {
                CurrentProfileIndex = 1;
                // Raised before LoadProfile_Device so that the load runs with this flag on; the
                // other two profile handlers do the same.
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

        /// <summary>
        /// Enters name-editing mode for the selected profile. Raising canProfile to Z-index 999
        /// keeps the profile area above GlobalSwitchMask, which is shown over everything else.
        /// </summary>
        private void Button_ProfileEdit_Checked(object sender, RoutedEventArgs e)
        {
            this.Button_ProfileEdit.Style = this.TryFindResource("Style_Button_ProfileEditSave") as Style;
            GlobalSwitchMask.Visibility = Visibility.Visible;
            Panel.SetZIndex(canProfile, 999);
            // Seeds the editor with the combo box's current text. This throws if SelectedIndex is
            // -1, so a profile must be selected before editing.
            Text_ProfileEdit.Text = ComboBox_Profile.Items[ComboBox_Profile.SelectedIndex].ToString();
            border_ProfileEdit.Visibility = Visibility.Visible;
            Text_ProfileEdit.Visibility = Visibility.Visible;
            Text_ProfileEdit.Focus();
        }

        /// <summary>
        /// Leaves editing mode and saves the name. The UI is restored first, and then the name is
        /// written both to the config file and to the combo box.
        /// </summary>
        private void Button_ProfileEdit_Unchecked(object sender, RoutedEventArgs e)
        {
            this.Button_ProfileEdit.Style = this.TryFindResource("Style_Button_ProfileEdit") as Style;
            GlobalSwitchMask.Visibility = Visibility.Hidden;
            Panel.SetZIndex(canProfile, 0);
            Profile_Caret.Visibility = Visibility.Hidden;
            border_ProfileEdit.Visibility = Visibility.Hidden;
            Text_ProfileEdit.Visibility = Visibility.Hidden;
            
            // An empty name falls back to a default built from the selected index: with
            // SelectedIndex 1 the name becomes "Profile_2".
            if (Text_ProfileEdit.Text == "")
            {
                Text_ProfileEdit.Text = "Profile_" + (ComboBox_Profile.SelectedIndex + 1);
            }
            
            Class_INI ProfileCfg = new Class_INI("ProfileInfo.cfg");
            // Stored in ProfileInfo.cfg under the section "Profile_" plus CurrentProfileIndex, for
            // example "Profile_3", with the key ProfileName.
            ProfileCfg.IniWriteValue("Profile_" + CurrentProfileIndex, "ProfileName", Text_ProfileEdit.Text);
            // CurrentProfileIndex is 1-based and the combo box is 0-based, so profile 3 replaces
            // item 2. The item is then selected again at the same position.
            ComboBox_Profile.Items[(CurrentProfileIndex - 1)] = Text_ProfileEdit.Text;
            ComboBox_Profile.SelectedIndex = (CurrentProfileIndex - 1);
        }

        /// <summary>
        /// Recomputes the custom caret's position from the text box every time its selection moves,
        /// so the caret drawn in Profile_Caret follows the typing.
        /// </summary>
        internal void Text_ProfileEdit_SelectionChanged(object sender, RoutedEventArgs e)
        {
            ChangeProfileCaretPos(sender as TextBox);
        }

        private void Text_ProfileEdit_LostFocus(object sender, RoutedEventArgs e)
        {
            // Hiding the custom caret on focus loss keeps it from staying visible after the editor
            // is left.
            GetTextBoxFocus = false;
            Profile_Caret.Visibility = Visibility.Hidden;
        }

        private void Text_ProfileEdit_GotFocus(object sender, RoutedEventArgs e)
        {
            GetTextBoxFocus = true;
        }

        /// <summary>
        /// Swallows Space and IME-processed keys, so profile names cannot contain spaces and IME
        /// composition input never reaches the box.
        /// </summary>
        private void TextBox_ProfileEdit_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Space || e.Key == Key.ImeProcessed)
            {
                e.Handled = true;
            }   
        }

        /// <summary>
        /// Cancels paste, copy and cut before they execute, so only typed characters can end up in
        /// the profile name.
        /// </summary>
        private void Text_ProfileEdit_PreviewExecuted_CtrlV(object sender, ExecutedRoutedEventArgs e)
        {
            if (e.Command == ApplicationCommands.Paste || e.Command == ApplicationCommands.Copy || e.Command == ApplicationCommands.Cut)
            {
                e.Handled = true;
            }   
        }

        /// <summary>
        /// Marks right-button-up as handled so the click never reaches the text box, which keeps
        /// its context menu and clipboard commands from opening.
        /// </summary>
        private void TextBox_ProfileEdit_PreviewMouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        #endregion

        #region GlobalSwitch

        /// <summary>
        /// Turns the global LED switch on. The Mystic Light toggle and the setting button stay
        /// disabled until the GlobalSwitch key reads back empty, or until the poll gives up.
        /// </summary>
        private void CheckBox_GlobalSwitch_Checked(object sender, RoutedEventArgs e)
        {
            if (!bInited)
            {
            }
            else
            {
                MainData.Send_CollectInfo("Global Switch Checked");

                // The power-saving message opens only when bMouseHotkey_F22_PopWindows is set, the
                // message is not already shown, and one of the three main-device profile radios is
                // checked.
                if (this.bMouseHotkey_F22_PopWindows && this.grid_Message_Style2.Visibility == Visibility.Collapsed && (Convert.ToBoolean(RadioButton_MainDevicesProfile1.IsChecked) || Convert.ToBoolean(RadioButton_MainDevicesProfile2.IsChecked) || Convert.ToBoolean(RadioButton_MainDevicesProfile3.IsChecked)))
                {
                    this.grid_Message_Style2.Visibility = Visibility.Visible;
                    MainData.LogMessage.WriteErrLog("-CheckBox_GlobalSwitch_Checked Mouse PowerSaving Message PopWindows Open");
                }

                cb_MysticLight_OnOff.IsEnabled = false;
                SettingZone.bt_Setting.IsEnabled = false;
                // Ambient Link is allowed only while the global switch is on; the unchecked
                // handler disables it again.
                AmbientLight.IsEnabled = true;

                //Write to registry
                MainData.SetRegKey("LED", "GlobalSwitch", "True");
                // GlobalSwitch is the key that is polled below, while GlobalSwitchState is written
                // alongside it with the same value.
                MainData.SetRegKey("LED", "GlobalSwitchState", "True");

                Task.Factory.StartNew(() =>
                {
                    // Polls at most 141 times, every 50 ms, for roughly 7 seconds. It stops early
                    // once GetRegKey returns an empty string for GlobalSwitch, and it falls
                    // through to re-enable the controls either way.
                    for (int i = 0; i <= 140; i++)
                    {
                        if (MainData.GetRegKey("LED", "GlobalSwitch") == "")
                            break;

                        System.Threading.Thread.Sleep(50);
                    }

                    // The controls were disabled on the UI thread, so re-enabling them has to be
                    // marshalled back through the Dispatcher from the background task.
                    this.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        cb_MysticLight_OnOff.IsEnabled = true;
                        SettingZone.bt_Setting.IsEnabled = true;

                        // The mask is lifted only if voice mode is off. Icon_Voice_Checked shows
                        // the same mask, and with voice mode still on the mask stays in place.
                        if (SettingZone.icon_Voice.IsChecked == false)
                        {
                            GlobalSwitchMask.Visibility = Visibility.Hidden;
                        }
                    }));
                });
            }
        }

        /// <summary>
        /// Turns the global switch off. It closes any open power-saving message, disables Ambient
        /// Link and shows GlobalSwitchMask, then waits on the GlobalSwitch key in the same way as
        /// the checked handler.
        /// </summary>
        private void CheckBox_GlobalSwitch_Unchecked(object sender, RoutedEventArgs e)
        {
            if (!bInited)
            {
            }
            else
            {
                MainData.Send_CollectInfo("Global Switch Unchecked");

                if (this.grid_Message_Style2.Visibility == Visibility.Visible)
                {
                    this.grid_Message_Style2.Visibility = Visibility.Collapsed;
                    MainData.LogMessage.WriteErrLog("-CheckBox_GlobalSwitch_Unchecked Mouse PowerSaving Message PopWindows close");
                }
                        

                cb_MysticLight_OnOff.IsEnabled = false;
                SettingZone.bt_Setting.IsEnabled = false;
                AmbientLight.IsEnabled = false;
                GlobalSwitchMask.Visibility = Visibility.Visible;

                //Write to registry
                MainData.SetRegKey("LED", "GlobalSwitch", "False");
                MainData.SetRegKey("LED", "GlobalSwitchState", "False");

                Task.Factory.StartNew(() =>
                {
                    for (int i = 0; i <= 140; i++)
                    {
                        if (MainData.GetRegKey("LED", "GlobalSwitch") == "")
                            break;

                        System.Threading.Thread.Sleep(50);
                    }

                    // Only the two controls are re-enabled here. The mask stays visible while the
                    // switch is off, because only the checked path hides it.
                    this.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        cb_MysticLight_OnOff.IsEnabled = true;
                        SettingZone.bt_Setting.IsEnabled = true;
                    }));
                });
            }
        }

        /// <summary>
        /// Voice mode covers the panel with the same mask that the global switch uses.
        /// </summary>
        private void Icon_Voice_Checked(object sender, RoutedEventArgs e)
        {
            GlobalSwitchMask.Visibility = Visibility.Visible;
        }

        private void Icon_Voice_Unchecked(object sender, RoutedEventArgs e)
        {
            // The mask is removed when voice mode ends only if cb_MysticLight_OnOff is checked, so
            // turning voice off never uncovers a panel that should stay masked.
            if (cb_MysticLight_OnOff.IsChecked == true)
            {
                GlobalSwitchMask.Visibility = Visibility.Hidden;
            }
        }
        #endregion

        #region Digital LED VoiceCMD
        private void Cb_VoiceCMD_OnOff_Unchecked(object sender, RoutedEventArgs e)
        {
            // Records the voice command switch as "False" under the LED section.
            MainData.SetRegKey("LED", "VoiceMLSwitch", "False");

            Task.Factory.StartNew(() =>
            {
                System.Threading.Thread.Sleep(100);
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                }));
            });
        }

        private void Cb_VoiceCMD_OnOff_Checked(object sender, RoutedEventArgs e)
        {
            // MainData.RunKeeper is called before the switch is written as "True".
            MainData.RunKeeper();
            MainData.SetRegKey("LED", "VoiceMLSwitch", "True");

            Task.Factory.StartNew(() =>
            {
                System.Threading.Thread.Sleep(100);
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                }));
            });
        }

        private void Button_VoiceInfo_Click(object sender, RoutedEventArgs e)
        {
        }

        private void Button_VoiceInfo_Close_Click(object sender, RoutedEventArgs e)
        {
        }
        #endregion

        #region Razer Synapse
        /// <summary>
        /// Turns Razer sync on. It locks the switch and Apply until the RazerGameSense key reads
        /// back empty, and it disables Ambient Link while Razer sync is on.
        /// </summary>
        private void CheckBox_EnableSwitch_Checked(object sender, RoutedEventArgs e)
        {
            CheckBox_EnableSwitch.IsEnabled = false;
            Button_Apply.IsEnabled = false;
            AmbientLight.IsEnabled = false;
            bRazerSwitchChecked = true;

            MainData.SetRegKey("LED", "RazerGameSense", "ON");
            // Both keys get the same "ON" value, but only RazerGameSense is polled below.
            MainData.SetRegKey("LED", "RazerSwitch", "ON");

            Task.Factory.StartNew(() =>
            {
                // Waits up to 141 polls of 50 ms, about 7 seconds, for RazerGameSense to come back
                // empty, then re-enables the controls whether or not it did.
                for (int i = 0; i <= 140; i++)
                {
                    if (MainData.GetRegKey("LED", "RazerGameSense") == "")
                        break;

                    System.Threading.Thread.Sleep(50);
                }

                // Any exception from queueing the re-enable call is swallowed, so the background
                // task ends quietly.
                try
                {
                    this.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        CheckBox_EnableSwitch.IsEnabled = true;
                        Button_Apply.IsEnabled = true;
                    }));
                }
                catch { }
            });
        }

        /// <summary>
        /// Mirror of the checked handler. It writes "OFF" to both Razer keys, clears
        /// bRazerSwitchChecked and gives Ambient Link back.
        /// </summary>
        private void CheckBox_EnableSwitch_Unchecked(object sender, RoutedEventArgs e)
        {
            CheckBox_EnableSwitch.IsEnabled = false;
            Button_Apply.IsEnabled = false;
            AmbientLight.IsEnabled = true;
            bRazerSwitchChecked = false;

            MainData.SetRegKey("LED", "RazerGameSense", "OFF");
            MainData.SetRegKey("LED", "RazerSwitch", "OFF");

            Task.Factory.StartNew(() =>
            {
                for (int i = 0; i <= 140; i++)
                {
                    if (MainData.GetRegKey("LED", "RazerGameSense") == "")
                        break;

                    System.Threading.Thread.Sleep(50);
                }

                try
                {
                    this.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        CheckBox_EnableSwitch.IsEnabled = true;
                        Button_Apply.IsEnabled = true;
                    }));
                }
                catch { }
            });
        }
        /// <summary>
        /// Runs a loop every 3 seconds for as long as the first part item's ItemType contains "M0"
        /// or "V0", and shows or hides the Razer sync controls on each pass. It sleeps between
        /// passes and marshals its UI work through the Dispatcher, so it must be called off the UI
        /// thread; on the UI thread it would block.
        /// </summary>
        public void IlluminationMonitor_RazerCheck()
        {
            while (MainData.List_PartItem.Count > 0 && (MainData.List_PartItem[0].ItemType.IndexOf("M0") > -1 || MainData.List_PartItem[0].ItemType.IndexOf("V0") > -1))
            {
                // Refreshes MainData.bRazerDevice before the UI check that reads it is queued.
                MainData.CheckRazerByWMI();
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    try
                    {
                        Process[] razer = Process.GetProcessesByName("Razer Synapse 3");

                        // The switch is offered only when three things hold: a Razer device was
                        // detected, a process named "Razer Synapse 3" is running, and the first
                        // part item's first chipset is not SIO, SIO5565 or SIO6795.
                        if (MainData.bRazerDevice == true && razer.Length > 0 && MainData.List_PartItem[0].Chipest[0] != EnumChipest.SIO && MainData.List_PartItem[0].Chipest[0] != EnumChipest.SIO5565 && MainData.List_PartItem[0].Chipest[0] != EnumChipest.SIO6795)
                        {
                            CheckBox_EnableSwitch.Visibility = Visibility.Visible;
                            Img_RazerSync.Visibility = Visibility.Visible;
                        }
                        else
                        {
                            CheckBox_EnableSwitch.Visibility = Visibility.Hidden;
                            Img_RazerSync.Visibility = Visibility.Hidden;
                            // If any condition fails, the switch is hidden and also forced off, so
                            // bRazerSwitchChecked cannot stay true while the control is invisible.
                            CheckBox_EnableSwitch.IsChecked = false;
                            bRazerSwitchChecked = false;
                        }
                    }
                    catch { }

                }));

                System.Threading.Thread.Sleep(3000);
            }
        }
        #endregion

        #region Monitor GlowSync
        /// <summary>
        /// Asks for the monitor's GlowSync state and returns true only if the reply is "GlowSync".
        /// The request is written to Monitor_CMD and the reply is read from Monitor_Data, while a
        /// loading animation runs.
        /// </summary>
        private bool UpdateMonitorGlowSyncStatus()
        {
            MainData.SetRegKey("LED", "Monitor_CMD", "GlowSyncStatus");
            string _status = string.Empty;
            MainData.main_window.Canvas_Loading.Visibility = Visibility.Visible;
            MainData.main_window.story.Begin();

            bool bDone = false;
            Task.Factory.StartNew(() =>
            {
                // Polls Monitor_Data every 50 ms, at most 100 times or about 5 seconds, until it
                // matches "GlowSync", "On" or "Off" in any letter case.
                for (int i = 0; i < 100; i++)
                {
                    _status = MainData.GetRegKey("LED", "Monitor_Data");
                    if (_status.Equals("GlowSync", StringComparison.OrdinalIgnoreCase) || _status.Equals("On", StringComparison.OrdinalIgnoreCase) || _status.Equals("Off", StringComparison.OrdinalIgnoreCase))
                        break;

                    System.Threading.Thread.Sleep(50);
                }
                // Clears Monitor_Data after reading it, so the next request does not pick up this
                // reply. The key is cleared even after a timeout.
                MainData.SetRegKey("LED", "Monitor_Data", "");

                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    MainData.main_window.story.Stop();
                    MainData.main_window.Canvas_Loading.Visibility = Visibility.Collapsed;

                    // In GlowSync mode the monitor mask is shown and Apply is disabled. With "On",
                    // "Off" or no reply, both are reverted.
                    if (_status.Equals("GlowSync", StringComparison.OrdinalIgnoreCase))
                    {
                        MainData.main_window.MonitorGlowSyncMask.Visibility = Visibility.Visible;
                        Button_Apply.IsEnabled = false;
                        // bUpdateCbGlowSync is true only for the duration of the IsChecked
                        // assignment, which is exactly when the checkbox raises its Checked or
                        // Unchecked event synchronously.
                        bUpdateCbGlowSync = true;
                        cb_MysticLight_Monitor_GlowSync.IsChecked = true;
                        bUpdateCbGlowSync = false;
                    }
                    else
                    {
                        MainData.main_window.MonitorGlowSyncMask.Visibility = Visibility.Collapsed;
                        Button_Apply.IsEnabled = true;
                        bUpdateCbGlowSync = true;
                        cb_MysticLight_Monitor_GlowSync.IsChecked = false;
                        bUpdateCbGlowSync = false;
                    }
                }));

                // Set after the UI update is queued, not after it runs. The wait loop below
                // therefore ends as soon as polling finishes.
                bDone = true;
            });
            // This waits for up to about 5 seconds on the task while still processing window
            // messages, so the loading animation keeps rendering. The Dispatcher action queued
            // above may run before this method returns.
            for (int i = 0; i < 100; i++)
            {
                if (bDone.Equals(true))
                    break;

                WaitWithMessagePump(50);
            }

            // If both waits time out, _status is still whatever was last read or empty, and the
            // method returns false.
            if (_status.Equals("GlowSync", StringComparison.OrdinalIgnoreCase))
                return true;
            else
                return false;
        }

        /// <summary>
        /// Blocks the caller for about the given number of milliseconds without freezing the
        /// window. A nested DispatcherFrame keeps processing messages until a Background-priority
        /// timer stops itself and ends the frame.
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
            // PushFrame returns only after the timer sets Continue to false, so each call lasts
            // about one timer interval. Example: 50 ms here, times 100 iterations in the caller,
            // gives about 5 seconds.
            Dispatcher.PushFrame(frame);
        }
        #endregion

        #region RadioButton_SelectDevice
        private void CheckBox_SelectAll_Unchecked(object sender, RoutedEventArgs e)
        {
        }

        private void CheckBox_SelectAll_Checked(object sender, RoutedEventArgs e)
        {
            // Checking Select All clears every drawn selection rectangle through ClearAllRect.
            ClearAllRect();
        }

        /// <summary>
        /// Makes All Sync impossible for the user to uncheck directly: it re-checks itself unless
        /// IsStackBtn is set. Party_Checked sets IsStackBtn around its own uncheck to get past
        /// this.
        /// </summary>
        private void AllSync_Unchecked(object sender, RoutedEventArgs e)
        {
            if (!this.IsStackBtn)
            {
                this.AllSync.IsChecked = true;
                this.bAllSyncSwitchChecked = true;
            }
        }

        private void AllSync_Checked(object sender, RoutedEventArgs e)
        {
            // If per-key edits are unsaved, All Sync is not applied. The pending request is
            // recorded in bModified_PerKey_AllSync and the leave-page prompt is shown instead.
            if (DataCenter.bModified_PerKey == true)
            {
                DataCenter.bModified_PerKey_AllSync = true;
                Border_PopWindow_CheckifLeavePage.Visibility = Visibility.Visible;
                return;
            }

            tbFavoriteColor.Visibility = Visibility.Visible;
            canFavoriteColors.Visibility = Visibility.Visible;

            // On JargbV2 boards, the scan, setting and palette pages are collapsed and the
            // standard style, colour and device panel controls are shown again.
            if (MainData.bSupportJargbV2.Equals(true))
            {
                JargbV2_Scan_Grid.Visibility = Visibility.Collapsed;
                JargbV2_Setting_Grid.Visibility = Visibility.Collapsed;
                JargbV2_SettingPage_Basic.Visibility = Visibility.Collapsed;
                JargbV2_SettingPage_Advanced.Visibility = Visibility.Collapsed;
                JargbV2_Palette_Grid.Visibility = Visibility.Collapsed;

                rectMainStyleLine.Visibility = Visibility.Visible;
                tbxLEDStyle.Visibility = Visibility.Visible;
                ComboBox_Style.Visibility = Visibility.Visible;
                ColorPalette.Visibility = Visibility.Visible;
                ParameterScrollViewer.Visibility = Visibility.Visible;
                Canvas_DevicePanel.Visibility = Visibility.Visible;
            }

            this.bAllSyncSwitchChecked = true;

            bool FindSync = false;
            bool FindStack = false;
            
            #region Find StackButton
            // Scans every stack button, including the ABL device button checked below. FindStack
            // becomes true if any stack button is checked, and FindSync becomes true if any sync
            // box is unchecked.
            for (int i = 0; i < this.StackButtonArray.Length; i++)
            {
                if (this.StackButtonArray[i] != null)
                {
                    if (StackButtonArray[i].stack_button.IsChecked == true)
                        FindStack = true;
                    if (StackButtonArray[i].SyncCheck.IsChecked == false)
                        FindSync = true;
                }
            }

            if (FindStack == false)
            {
                if (Style_Button_ABLdevice.stack_button.IsChecked == true)
                    FindStack = true;
            }

            if (FindSync == false)
            {
                if (Style_Button_ABLdevice.SyncCheck.IsChecked == false)
                    FindSync = true;
            }
            #endregion Find Stack Button (if 檢查Indicator堆疊不疊燈)

            // If a stack button was checked, every sync box is turned on. Otherwise each box is
            // set to FindSync, so a partly checked set, such as on/off/on, becomes all on, and a
            // fully checked set becomes all off. Every stack button is then cleared.
            for (int i = 0; i < this.StackButtonArray.Length; i++)
            {
                if (this.StackButtonArray[i] != null)
                {
                    this.StackButtonArray[i].SyncCheck.Visibility = Visibility.Visible;

                    if (FindStack == false)
                        this.StackButtonArray[i].SyncCheck.IsChecked = FindSync;
                    else
                        this.StackButtonArray[i].SyncCheck.IsChecked = true;

                    this.StackButtonArray[i].SyncCheck.IsEnabled = true;

                    this.StackButtonArray[i].stack_button.IsChecked = false;
                }
            }

            if (FindStack == false)
                this.Style_Button_ABLdevice.SyncCheck.IsChecked = FindSync;
            else
                this.Style_Button_ABLdevice.SyncCheck.IsChecked = true;

            this.Style_Button_ABLdevice.SyncCheck.IsEnabled = true;
            this.Style_Button_ABLdevice.stack_button.IsChecked = false;

            // Switches the device area from the ABL device list to the Mystic Light device list.
            this.Main_ABL_Devices.Visibility = Visibility.Collapsed;
            this.Main_ML_Devices.Visibility = Visibility.Visible;

            //移到SetMiddleImage之前，不然Combobox會位移
            IsBtnChangeCombo = true;
            SetZoneAllSync();
            IsBtnChangeCombo = false;

            // Errors from SetMiddleImage are ignored, so the remaining All Sync state below is
            // still applied.
            try
            {
                SetMiddleImage("Sync", "", 0);
            }
            catch { }
            ColorPalette.SetSelectionEnable(4, false);
            // Clearing bSelectParty lets the next Party_Checked run its setup again.
            bSelectParty = false;

            // Sets CurrentPartTag to a fixed pipe-separated value for the All Sync selection.
            CurrentPartTag = "Style_Button_AllSync|AllSync|0|1";
        }

        /// <summary>
        /// Opening Ambient Link logs the click, calls MainData.RunKeeper, and then shows the
        /// element named test.
        /// </summary>
        public void AmbientLight_Checked(object sender, RoutedEventArgs e)
        {
            MainData.Send_CollectInfo("Ambient Link click");

            MainData.RunKeeper();
            this.test.Visibility = Visibility.Visible;
        }

        public void AmbientLight_Unchecked(object sender, RoutedEventArgs e)
        {
        }

        public void AmbientLight_Close()
        {
            
        }
        #endregion

        #region NXG
        /// <summary>
        /// Writes "*Enable" to a LightLogo key numbered by the offset of the first entry in
        /// tempList from the first part item whose MainDevice is "VID_1462&amp;PID_3FA4". Example:
        /// tempList[0].Index 5 and seqNXG 3 give "LightLogo2".
        /// </summary>
        private void Rdb_NXG_On_Checked(object sender, RoutedEventArgs e)
        {
            int seqNXG = MainData.List_PartItem.FindIndex(x =>
                    x.MainDevice == "VID_1462&PID_3FA4"
            );

            // Nothing is written when no such part item exists or tempList is empty, but the logo
            // images below are still updated.
            if (seqNXG > -1 && this.tempList.Count > 0)
                MainData.SetRegKey("LED", "LightLogo" + (this.tempList[0].Index - seqNXG), "*Enable");

            if (Panel_NXG25_Back != null)
            {
                Panel_NXG25_Back.logo_ON.Visibility = Visibility.Visible;
                Panel_NXG25_Back.logo_OFF.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Same key as the On handler, with "*Disable" written instead.
        /// </summary>
        private void Rdb_NXG_Off_Checked(object sender, RoutedEventArgs e)
        {
            int seqNXG = MainData.List_PartItem.FindIndex(x =>
                    x.MainDevice == "VID_1462&PID_3FA4"
            );

            if (seqNXG > -1 && this.tempList.Count > 0)
                MainData.SetRegKey("LED", "LightLogo" + (this.tempList[0].Index - seqNXG), "*Disable");

            if (Panel_NXG25_Back != null)
            {
                Panel_NXG25_Back.logo_ON.Visibility = Visibility.Hidden;
                Panel_NXG25_Back.logo_OFF.Visibility = Visibility.Visible;
            }
        }
        #endregion

        #region MultiColor
        /// <summary>
        /// Applies the palette's current RGB to every swatch, both in its fill and in
        /// Array_MultiColorValue, locks each swatch and refreshes the animation.
        /// Array_MultiColorValue must have at least as many entries as listMultiColors.
        /// </summary>
        private void MultiColorAll_Checked(object sender, RoutedEventArgs e)
        {
            this.bColorsAll = true;

            for (int i = 0; i < this.listMultiColors.Count; i++)
            {
                this.listMultiColors[i].IsEnabled = false;
                this.listMultiColors[i].Stroke = Brushes.White;
                this.listMultiColors[i].StrokeThickness = 2;
                this.listMultiColors[i].Fill = new SolidColorBrush(Color.FromRgb(ColorPalette.GetCurrentRGB[0], ColorPalette.GetCurrentRGB[1], ColorPalette.GetCurrentRGB[2]));
                this.Array_MultiColorValue[i][0] = ColorPalette.GetCurrentRGB[0];
                this.Array_MultiColorValue[i][1] = ColorPalette.GetCurrentRGB[1];
                this.Array_MultiColorValue[i][2] = ColorPalette.GetCurrentRGB[2];
            }
            SetAnimation();
        }

        /// <summary>
        /// Unlocks all swatches without restoring their earlier colours, so each keeps the shared
        /// colour it was given. The stroke resource then marks the swatch at
        /// CurrentMultiColorsIndex as the active one.
        /// </summary>
        private void MultiColorAll_Unchecked(object sender, RoutedEventArgs e)
        {
            this.bColorsAll = false;

            for (int i = 0; i < this.listMultiColors.Count; i++)
            {
                this.listMultiColors[i].IsEnabled = true;
                this.listMultiColors[i].Stroke = Brushes.White;
                this.listMultiColors[i].StrokeThickness = 2;
            }

            this.listMultiColors[this.CurrentMultiColorsIndex].Stroke = this.TryFindResource("ML_Main_MultiColor_Label_Foreground") as SolidColorBrush;
            this.listMultiColors[this.CurrentMultiColorsIndex].StrokeThickness = 2;
        }
        #endregion

        #region T1.1-OffMultiSelect
        /// <summary>
        /// Checking All checks Side, Front and Back. bMultiSelectEvent is true while a single box's
        /// handler is running, which stops this cascade when that handler sets All itself.
        /// </summary>
        private void OffMultiSelectAll_Checked(object sender, RoutedEventArgs e)
        {
            if (this.bInited && this.bMultiSelectEvent == false)
            {
                this.OffMultiSelectSide.IsChecked = true;
                this.OffMultiSelectFront.IsChecked = true;
                this.OffMultiSelectBack.IsChecked = true;
            }
        }

        private void OffMultiSelectAll_Unchecked(object sender, RoutedEventArgs e)
        {
            if (this.bInited && this.bMultiSelectEvent == false)
            {
                this.OffMultiSelectSide.IsChecked = false;
                this.OffMultiSelectBack.IsChecked = false;
                this.OffMultiSelectFront.IsChecked = false;
            }
        }

        /// <summary>
        /// Records one box in its flag and checks All once all three flags are true.
        /// bMultiSelectEvent is raised around this so the All handler does not re-check the three
        /// boxes.
        /// </summary>
        private void OffMultiSelect_Checked(object sender, RoutedEventArgs e)
        {
            if (this.bInited)
            {
                this.bMultiSelectEvent = true;

                switch (((CheckBox)(sender)).Name)
                {
                    case "OffMultiSelectFront":
                        this.bMultiSelectFront = true;
                        break;

                    case "OffMultiSelectSide":
                        this.bMultiSelectSide = true;
                        break;

                    case "OffMultiSelectBack":
                        this.bMultiSelectBack = true;
                        break;
                }

                if (this.bMultiSelectSide == true && this.bMultiSelectFront == true && this.bMultiSelectBack == true)
                {
                    this.OffMultiSelectAll.IsChecked = true;
                }

                this.bMultiSelectEvent = false;
            }
        }

        /// <summary>
        /// Clears the box's flag. If this leaves Side, Front and Back all false, it re-checks the
        /// same box, so at least one area always stays selected. All is unchecked whenever any flag
        /// is false.
        /// </summary>
        private void OffMultiSelect_Unchecked(object sender, RoutedEventArgs e)
        {
            if (this.bInited)
            {
                this.bMultiSelectEvent = true;
                CheckBox _cb = ((CheckBox)(sender));

                switch (_cb.Name)
                {
                    case "OffMultiSelectFront":
                        this.bMultiSelectFront = false;
                        break;

                    case "OffMultiSelectSide":
                        this.bMultiSelectSide = false;
                        break;

                    case "OffMultiSelectBack":
                        this.bMultiSelectBack = false;
                        break;
                }

                if (this.bMultiSelectSide == false && this.bMultiSelectFront == false && this.bMultiSelectBack == false)
                {
                    _cb.IsChecked = true;
                }

                if (this.bMultiSelectSide == false || this.bMultiSelectFront == false || this.bMultiSelectBack == false)
                {
                    this.OffMultiSelectAll.IsChecked = false;
                }

                this.bMultiSelectEvent = false;
            }
        }
        #endregion

        #region Main Device Zone
        #region CheckBox : Party
        private void Party_Unchecked(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Runs once per entry into Party mode; AllSync_Checked resets bSelectParty.
        /// </summary>
        private void Party_Checked(object sender, RoutedEventArgs e)
        {
            if (!bSelectParty)
            {
                bSelectParty = true;

                // IsStackBtn is raised so that AllSync_Unchecked accepts the uncheck below instead
                // of re-checking All Sync. It is cleared right after.
                this.IsStackBtn = true;
                for (int i = 0; i < this.StackButtonArray.Length; i++)
                {
                    if (this.StackButtonArray[i] != null)
                        this.StackButtonArray[i].stack_button.IsChecked = false;
                }
                this.AllSync.IsChecked = false;
                this.bAllSyncSwitchChecked = false;
                this.IsStackBtn = false;

                // Empties the device panel and hides the flip option before MiddleZoneState(true)
                // is called.
                this.Canvas_DevicePanel.Children.Clear();
                this.CheckBox_Flip.Visibility = Visibility.Collapsed;
                
                MiddleZoneState(true);
            }
        }
        #endregion
        #endregion
    }
}
