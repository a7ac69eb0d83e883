/*
 * Handles several jobs for the STRIKE700 keyboard control: it wipes every key-assignment panel,
 * handles the Snap and Function key pickers, polls the battery in the background, runs a factory
 * reset and sets up profiles on first run. All of them read and write the single device object at
 * DataCenter._MainWindow.Device_Keyboard_Strike700, so its buffers and cached readings are state
 * they share. The battery loop runs off the UI thread and skips a poll whenever any of the
 * control's mode flags is set, so setting _isUpdatingUI or a mode flag also pauses polling. A
 * factory reset first resets the device, rewrites the profile files, resyncs macros and reads
 * settings back on a worker thread, then copies those readings into the controls on the UI thread.
 * InitProfileComboBox builds the three profile entries, and if it had to create any profile file
 * it resets the device, may run calibration and shows the first-setup overlay, whose FPS and
 * Rhythm buttons apply a game profile.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;

namespace UC_Gaming_Gear {

    public partial class UC_Keyboard_STRIKE700_UK : UserControl {
        // Helper: 統一清除所有虛擬按鍵面板的 UI 與後端 Buffer
        private void ClearAllVirtualKeyboardsUI() {
            // Every buffer and field cleared below belongs to this one device object, which the UI
            // also reads when sending mappings, so the clears change what a later mapping sends.
            Class_Keyboard_Strike700 keyboardDevice = DataCenter._MainWindow.Device_Keyboard_Strike700;
            // 1. 重置後端 Buffer
            if (keyboardDevice.ComboKey != null) {
                // Only ComboKey is zeroed over its full length. Each of the buffers below has just
                // its first four entries zeroed, and any bytes past index 3 keep their values.
                Array.Clear(keyboardDevice.ComboKey, 0, keyboardDevice.ComboKey.Length);
            }
            if (keyboardDevice.ComboKey_DKS1 != null) {
                Array.Clear(keyboardDevice.ComboKey_DKS1, 0, 4);
            }
            if (keyboardDevice.ComboKey_DKS2 != null) {
                Array.Clear(keyboardDevice.ComboKey_DKS2, 0, 4);
            }
            if (keyboardDevice.ComboKey_DKS3 != null) {
                Array.Clear(keyboardDevice.ComboKey_DKS3, 0, 4);
            }
            if (keyboardDevice.ComboKey_DKS4 != null) {
                Array.Clear(keyboardDevice.ComboKey_DKS4, 0, 4);
            }
            if (keyboardDevice.ComboKey_MT1 != null) {
                Array.Clear(keyboardDevice.ComboKey_MT1, 0, 4);
            }
            if (keyboardDevice.ComboKey_MT2 != null) {
                Array.Clear(keyboardDevice.ComboKey_MT2, 0, 4);
            }
            if (keyboardDevice.ComboKey_TGL != null) {
                Array.Clear(keyboardDevice.ComboKey_TGL, 0, 4);
            }
            if (keyboardDevice.ComboKey_Func != null) {
                Array.Clear(keyboardDevice.ComboKey_Func, 0, 4);
            }
            if (keyboardDevice.bar != null) {
                Array.Clear(keyboardDevice.bar, 0, 4);
            }
            // The press-depth high and low bytes and the press time go back to 0 along with the
            // buffers.
            keyboardDevice.PressDeep_H = 0;
            keyboardDevice.PressDeep_L = 0;
            keyboardDevice.PressTime = 0;
            // 2. 清除 DKS 綁定表面 (ToggleButtons)
            ClearItemsControlToggles(DKSKeys_Basic_ItemsControl);
            // Each ItemsControl that lists keys is passed to ClearItemsControlToggles, so only
            // toggles whose containers have already been generated get unchecked.
            ClearItemsControlToggles(DKSKeys_Extended_ItemsControl);
            if (Text_DKS_1 != null) {
                // FindResource throws if the resource key is missing, so every label reset in this
                // method depends on T_String_STRIKE700_Mapping_Assign being defined in a reachable
                // resource dictionary.
                Text_DKS_1.Text = (string)FindResource("T_String_STRIKE700_Mapping_Assign");
            }
            if (Text_DKS_2 != null) {
                Text_DKS_2.Text = (string)FindResource("T_String_STRIKE700_Mapping_Assign");
            }
            if (Text_DKS_3 != null) {
                Text_DKS_3.Text = (string)FindResource("T_String_STRIKE700_Mapping_Assign");
            }
            if (Text_DKS_4 != null) {
                Text_DKS_4.Text = (string)FindResource("T_String_STRIKE700_Mapping_Assign");
            }
            // The radio is unchecked only when the TextBlock's logical parent is the RadioButton
            // itself; if the text sits inside another panel, the radio keeps its checked state.
            if (Text_DKS_1 != null && Text_DKS_1.Parent is RadioButton rbDKS1) {
                rbDKS1.IsChecked = false;
            }
            if (Text_DKS_2 != null && Text_DKS_2.Parent is RadioButton rbDKS2) {
                rbDKS2.IsChecked = false;
            }
            if (Text_DKS_3 != null && Text_DKS_3.Parent is RadioButton rbDKS3) {
                rbDKS3.IsChecked = false;
            }
            if (Text_DKS_4 != null && Text_DKS_4.Parent is RadioButton rbDKS4) {
                rbDKS4.IsChecked = false;
            }
            // 3. 重置 DKS 觸發深度 Slider UI
            if (Slider1 != null) {
                // Each slider is reset only if it exists; setting Value to 0 may still be clamped
                // to the slider's Minimum.
                Slider1.Value = 0;
            }
            if (Slider2 != null) {
                Slider2.Value = 0;
            }
            if (Slider3 != null) {
                Slider3.Value = 0;
            }
            if (Slider4 != null) {
                Slider4.Value = 0;
            }
            // The two press-depth labels get the fixed text "0.7mm" instead of a value read from
            // the sliders. string.Format uses the current culture, so a comma decimal separator
            // shows on some locales.
            DKS_Slider_press_1.Content = string.Format("{0}mm", 0.7);
            DKS_Slider_press_2.Content = string.Format("{0}mm", 0.7);
            // 4. 清除 MT 綁定表面 (ToggleButtons)
            ClearItemsControlToggles(MTKeys_Basic_ItemsControl);
            // Same toggle clearing as the DKS panels, for the MT basic and extended key lists.
            ClearItemsControlToggles(MTKeys_Extended_ItemsControl);
            if (Text_Press != null) {
                Text_Press.Text = (string)FindResource("T_String_STRIKE700_Mapping_Assign");
            }
            if (Text_Click != null) {
                Text_Click.Text = (string)FindResource("T_String_STRIKE700_Mapping_Assign");
            }
            // This repeats the text reset above, but the radio is unchecked only when the text
            // sits directly in a RadioButton.
            if (Text_Press != null && Text_Press.Parent is RadioButton rbMTP0) {
                Text_Press.Text = (string)FindResource("T_String_STRIKE700_Mapping_Assign");
                rbMTP0.IsChecked = false;
            }
            if (Text_Click != null && Text_Click.Parent is RadioButton rbMTP1) {
                Text_Click.Text = (string)FindResource("T_String_STRIKE700_Mapping_Assign");
                rbMTP1.IsChecked = false;
            }
            // 5. 清除 TGL 切換綁定面板 (ToggleButtons & Radio)
            ClearItemsControlToggles(TGLKeys_Basic_ItemsControl);
            // TGL panel: key lists, assign label, the assign radio and both mode radios are all
            // cleared, leaving no mode chosen.
            ClearItemsControlToggles(TGLKeys_Extended_ItemsControl);
            if (Text_TGL != null) {
                Text_TGL.Text = (string)FindResource("T_String_STRIKE700_Mapping_Assign");
            }
            if (RB_TGL_Assign != null) {
                RB_TGL_Assign.IsChecked = false;
            }
            if (RB_TGL_Mode_LongPress != null) {
                RB_TGL_Mode_LongPress.IsChecked = false;
            }
            if (RB_TGL_Mode_RapidFire != null) {
                RB_TGL_Mode_RapidFire.IsChecked = false;
            }
            if (List_MacroDataProfile != null) {
                // SelectedIndex -1 removes any selection from the macro profile list.
                List_MacroDataProfile.SelectedIndex = -1;
            }
            // 6. 清除 SNAP 面板 (ToggleButtons & 按鈕)
            ClearItemsControlToggles(SnapKeys_Basic_ItemsControl);
            // For Snap, clearing the toggles plus the Btn_Key2 caption is the whole reset;
            // SnapKeyLocation on the device is not changed here.
            ClearItemsControlToggles(SnapKeys_Extended_ItemsControl);
            if (Btn_Key2 != null) {
                Btn_Key2.Content = (string)FindResource("T_String_STRIKE700_Mapping_Assign");
            }
            // 7. 清除 Combo 鍵盤組合鍵 (ToggleButtons)
            ClearItemsControlToggles(ComboKeys_Basic_ItemsControl);
            // The combo key lists lose their toggles here, while their backing buffer was zeroed
            // in step 1.
            ClearItemsControlToggles(ComboKeys_Extended_ItemsControl);
            // 8. 清除 Function 面板
            ClearItemsControlToggles(FunctionKeys_Normal_ItemsControl);
            // Both function key lists, normal and mouse, are cleared last.
            ClearItemsControlToggles(FunctionKeys_Mouse_ItemsControl);
        }

        // 輔助：勾除 ItemsControl 內的 ToggleButton 勾選狀態
        private void ClearItemsControlToggles(ItemsControl itemsControl) {
            // A null ItemsControl is ignored, so callers may pass controls that are not yet
            // loaded.
            if (itemsControl == null) {
                return;
            }
            foreach (object item in itemsControl.Items) {
                // ContainerFromItem returns null for items whose containers were never generated
                // (virtualized or not yet rendered), so those are skipped. The template must make
                // the ToggleButton the first visual child of the ContentPresenter, or the item is
                // left as it is.
                if (itemsControl.ItemContainerGenerator.ContainerFromItem(item) is ContentPresenter container && VisualTreeHelper.GetChild(container, 0) is ToggleButton tb) {
                    tb.IsChecked = false;
                }
            }
        }
        // 切換時自動還原目標面板的標記 UI
        private void LoadCurrentKeyDataToUI(string status) {
            // Dispatches on an exact, case-sensitive status string; any value not listed does
            // nothing.
            switch (status) {
                case "ComboKey":
                    LoadComboDataToUI();
                    break;
                case "Macro":
                    LoadMacroDataToUI();
                    break;
                case "FunctionKey":
                    LoadFunctionDataToUI();
                    break;
                case "SnapKey":
                    LoadSnapDataToUI();
                    break;
                case "DKS":
                    LoadDKSDataToUI();
                    break;
                case "MT":
                    LoadMTDataToUI();
                    break;
                case "TGL":
                    LoadTGLDataToUI();
                    break;
            }
        }
        private void RadioButton_Snap_Click(object sender, RoutedEventArgs e) {
            ToggleButton radio = sender as ToggleButton;
            // The old location is saved first so it can be restored if the new choice is rejected
            // below.
            byte previousLocation = DataCenter._MainWindow.Device_Keyboard_Strike700.SnapKeyLocation;
            if (radio != null && radio.Tag != null) {
                string str = radio.Tag.ToString();
                // The Tag is parsed as hexadecimal, so a Tag of "1A" stores 26.
                DataCenter._MainWindow.Device_Keyboard_Strike700.SnapKeyLocation = Convert.ToByte(str, 16);
            }
            // A key cannot be its own Snap partner. For example, with MappingLocation 0x1A and a
            // click on Tag "1A", the click is undone: the radio is unchecked, the old location
            // comes back, and the old button is checked again unless the old value was 0xFF.
            if (DataCenter._MainWindow.Device_Keyboard_Strike700.MappingLocation == DataCenter._MainWindow.Device_Keyboard_Strike700.SnapKeyLocation) {
                radio.IsChecked = false;
                DataCenter._MainWindow.Device_Keyboard_Strike700.SnapKeyLocation = previousLocation;
                if (previousLocation != byte.MaxValue) {
                    ToggleButton previousButton = FindToggleButtonByTag(Group_Snap_Settings, previousLocation);
                    if (previousButton != null) {
                        previousButton.IsChecked = true;
                    }
                }
                return;
            }
            // The second-key button shows the chosen key's caption. Mapping is enabled only while
            // the location is not 0xFF, the value this method treats as "none".
            Btn_Key2.Content = radio.Content;
            SetKeyMapping.IsEnabled = DataCenter._MainWindow.Device_Keyboard_Strike700.SnapKeyLocation != byte.MaxValue;
        }

        /// <summary>
        /// Searches the visual tree depth-first in child order and returns the first ToggleButton
        /// whose hex Tag equals the target. Tags have a lowercase "0x" and surrounding spaces
        /// removed before parsing, and any tag that fails to parse is skipped by the empty catch.
        /// </summary>
        private ToggleButton FindToggleButtonByTag(DependencyObject parent, byte targetTagValue) {
            if (parent == null) {
                return null;
            }
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++) {
                DependencyObject child = VisualTreeHelper.GetChild(parent, i);
                if (child is ToggleButton toggle && toggle.Tag != null) {
                    try {
                        if (Convert.ToByte(toggle.Tag.ToString().Replace("0x", "").Trim(), 16) == targetTagValue) {
                            return toggle;
                        }
                    } catch {
                    }
                }
                // The search goes into every child, including ToggleButtons whose tag did not
                // match, so nested buttons are found too.
                ToggleButton found = FindToggleButtonByTag(child, targetTagValue);
                if (found != null) {
                    return found;
                }
            }
            return null;
        }

        private void RadioButton_Function_Click(object sender, RoutedEventArgs e) {
            RadioButton radio = sender as RadioButton;
            // The Tag becomes exactly four bytes. The function buffer is created on first use, and
            // all four slots are overwritten, so a Tag with fewer parts leaves zeros in the slots
            // after them.
            byte[] keys = CovertFunctionTag(radio.Tag.ToString());
            if (DataCenter._MainWindow.Device_Keyboard_Strike700.ComboKey_Func == null) {
                DataCenter._MainWindow.Device_Keyboard_Strike700.ComboKey_Func = new byte[4];
            }
            for (int z = 0; z < 4; z++) {
                DataCenter._MainWindow.Device_Keyboard_Strike700.ComboKey_Func[z] = keys[z];
            }
            SetKeyMapping.IsEnabled = true;
        }

        /// <summary>
        /// Splits on commas and parses up to four hex parts, with an optional 0x/0X prefix. For
        /// example, "0x01, 0x2C" gives {0x01, 0x2C, 0, 0}, parts past the fourth are ignored, a
        /// part that fails to parse gives 0, and an empty or null string gives four zeros.
        /// </summary>
        private byte[] CovertFunctionTag(string tagString) {
            byte[] keys = new byte[4];
            if (string.IsNullOrEmpty(tagString)) {
                return keys;
            }
            string[] parts = tagString.Split(',');
            for (int i = 0; i < parts.Length && i < 4; i++) {
                string part = parts[i].Trim();
                if (part.StartsWith("0x", StringComparison.OrdinalIgnoreCase)) {
                    part = part.Substring(2);
                }
                try {
                    keys[i] = Convert.ToByte(part, 16);
                } catch {
                    keys[i] = 0x00;
                }
            }
            return keys;
        }
        /// <summary>
        /// Blocks with Thread.Sleep, so it must run on a background thread. It waits 20 s, then
        /// every 50 s reads the battery if polling is allowed, logs only when the percentage
        /// changes and pushes the value and icon to the UI. A ThreadInterruptedException or any
        /// other exception outside the inner try ends the loop for good.
        /// </summary>
        private void STRIKE700_UC_BatteryPolling(object obj) {
            try {
                Thread.Sleep(20000);
                DataCenter._MainWindow.ProgramLogMessagePrint("20秒以過，開始電量輪循");
                // 使用 int? 來追蹤上一次的電量
                int? lastBattery = null;
                while (true) {
                    if (IsSafeToPollBattery) {
                        try {
                            DataCenter._MainWindow.Device_Keyboard_Strike700.GetBattery();
                            int currentBattery = DataCenter._MainWindow.Device_Keyboard_Strike700.CurrentBattery;
                            if (!lastBattery.HasValue || lastBattery.Value != currentBattery) {
                                string oldVal = lastBattery.HasValue ? $"{lastBattery.Value}%" : "N/A";
                                DataCenter._MainWindow.ProgramLogMessagePrint($"電量變動: {oldVal} -> {currentBattery}%");
                                lastBattery = currentBattery;
                            }
                            // Dispatcher.Invoke is synchronous, so this thread waits until the UI
                            // thread has updated the text and the icon.
                            Dispatcher.Invoke(delegate {
                                TextBox_Battery.Text = $"{currentBattery}%";
                                Battery_icon();
                            });
                        } catch (Exception ex) {
                            DataCenter._MainWindow.ProgramLogMessagePrint("[電池讀取錯誤] " + ex.Message);
                        }
                    }
                    // The 50 s wait happens whether or not a poll ran, so once a blocking mode
                    // ends, the next read can be up to 50 s away.
                    Thread.Sleep(50000);
                }
            } catch (Exception ex3) {
                DataCenter._MainWindow.ProgramLogMessagePrint("[電池輪詢錯誤] " + ex3.Message);
            }
        }
        /// <summary>
        /// True only when every listed flag is false; any one set flag, including _is_init during
        /// the first connection scan, skips that poll.
        /// </summary>
        private bool IsSafeToPollBattery {
            get
            {
                // 在「設定模式」、「校正中」或「鍵位設定中」都應暫停
                return !_isComboKeyMode
                    && !_isMacroMode
                    && !_isFunctionMode
                    && !_isDKSMode
                    && !_isMTMode
                    && !_isTGLMode
                    && !_isSnapMode
                    && !_isUpdatingUI // <--- 1. 防禦 UI 繪製階段
                    && !_isTestMode   // <--- 2. 防禦 Key Test 模式
                    && !_isCalibrating  // <--- 3. 防禦 Calibration 校正模式
                    && !_isSyncing // <--- 防禦大批量同步
                    && !_isSettingMode  // <--- 設定視窗鎖
                    && !_is_init;       // <--- 初始連線掃描期
            }
        }
        /// <summary>
        /// Shows only the charging icon while the device reports charging. Otherwise the level
        /// picks an image: 81 and up gives 100, 61 to 80 gives 80, 41 to 60 gives 60, 21 to 40
        /// gives 40, 1 to 20 gives 20 and 0 gives 0. A negative value leaves the image unchanged.
        /// </summary>
        private void Battery_icon() {
            int battery = DataCenter._MainWindow.Device_Keyboard_Strike700.CurrentBattery;
            if (DataCenter._MainWindow.Device_Keyboard_Strike700._is_Charge) {
                UI_Button_Battery_Chargeing_Icon.Visibility = Visibility.Visible;
                UI_Button_Battery_Icon.Visibility = Visibility.Hidden;
            } else {
                UI_Button_Battery_Chargeing_Icon.Visibility = Visibility.Hidden;
                UI_Button_Battery_Icon.Visibility = Visibility.Visible;
                // Platform value 12 picks the same thresholds but images from a different folder.
                if (DataCenter.PlatformInfo.UI_Platform == 12u) {
                    if (battery == 0) {
                        UI_Button_Battery_Icon.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/ToyStory/ic_EP_battery_0.png"));
                    } else if (battery > 80) {
                        UI_Button_Battery_Icon.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/ToyStory/ic_EP_battery_100.png"));
                    } else if (battery > 60) {
                        UI_Button_Battery_Icon.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/ToyStory/ic_EP_battery_80.png"));
                    } else if (battery > 40) {
                        UI_Button_Battery_Icon.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/ToyStory/ic_EP_battery_60.png"));
                    } else if (battery > 20) {
                        UI_Button_Battery_Icon.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/ToyStory/ic_EP_battery_40.png"));
                    } else if (battery >= 1) {
                        UI_Button_Battery_Icon.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/ToyStory/ic_EP_battery_20.png"));
                    }
                } else if (battery == 0) {
                    UI_Button_Battery_Icon.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/Battery/ic_EP_battery_0.png"));
                } else if (battery > 80) {
                    UI_Button_Battery_Icon.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/Battery/ic_EP_battery_100.png"));
                } else if (battery > 60) {
                    UI_Button_Battery_Icon.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/Battery/ic_EP_battery_80.png"));
                } else if (battery > 40) {
                    UI_Button_Battery_Icon.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/Battery/ic_EP_battery_60.png"));
                } else if (battery > 20) {
                    UI_Button_Battery_Icon.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/Battery/ic_EP_battery_40.png"));
                } else if (battery >= 1) {
                    UI_Button_Battery_Icon.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/Battery/ic_EP_battery_20.png"));
                }
            }
        }
        private void Button_Reset_Click(object sender, RoutedEventArgs e) {
            // Only shows the confirmation overlay; the reset itself happens in the Yes handler,
            // and Cancel simply collapses the overlay.
            ResetPopupOverlay.Visibility = Visibility.Visible;
        }
        private void Button_Reset_PopupCancel_Click(object sender, RoutedEventArgs e) {
            ResetPopupOverlay.Visibility = Visibility.Collapsed;
        }
        private async void Button_Reset_PopupYes_Click(object sender, RoutedEventArgs e) {
            // Test mode is stopped on the device and the keyboard hook is removed before
            // resetting. The handle is zeroed so it is not unhooked again later.
            if (_isTestMode) {
                DataCenter._MainWindow.Device_Keyboard_Strike700.SetTestModeStop();
                if (HookHandle.m_KbdHookHandle != 0) {
                    HookHandle.UnhookWindowsHookEx(HookHandle.m_KbdHookHandle);
                    HookHandle.m_KbdHookHandle = 0;
                }
            }
            // This sleep blocks the UI thread for 20 ms before the overlay changes.
            Thread.Sleep(20);
            ResetPopupOverlay.Visibility = Visibility.Collapsed;
            if (DataCenter._MainWindow.UI_Popup_LoadImage != null) {
                DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Visible;
            }
            // Device commands and file work run on the thread pool so the UI stays responsive.
            // After the await, the rest of the method runs back on the UI thread.
            await Task.Run(delegate {
                // Every profile file is rewritten from Default_Profile.json with its own index as
                // ProfileID and a blank name. If the template is missing or holds "{}", the files
                // are left untouched and only the device reset happens.
                DataCenter._MainWindow.Device_Keyboard_Strike700.Reset(IsDongle);
                string path = System.IO.Path.Combine(ProfileFolder, "Default_Profile.json");
                string defaultJson = "{}";
                if (System.IO.File.Exists(path)) {
                    defaultJson = System.IO.File.ReadAllText(path);
                }
                for (int x = 0; x < ProfileList.Count; x++) {
                    string targetPath = GetProfileJsonPath(x);
                    if (!string.IsNullOrEmpty(defaultJson) && defaultJson != "{}") {
                        try {
                            // The template is parsed again for each profile, and a parse failure
                            // is logged as a failure for that profile only.
                            KeyboardProfile jsonObj = Newtonsoft.Json.JsonConvert.DeserializeObject<KeyboardProfile>(defaultJson);
                            if (jsonObj != null) {
                                jsonObj.ProfileID = x;
                                jsonObj.ProfileName = " ";
                                string formattedJson = Newtonsoft.Json.JsonConvert.SerializeObject(jsonObj, Newtonsoft.Json.Formatting.Indented);
                                System.IO.File.WriteAllText(targetPath, formattedJson);
                            }
                            DataCenter._MainWindow.ProgramLogMessagePrint("Reset to Factory Successful");
                        } catch {
                            DataCenter._MainWindow.ErrorLogMessagePrint("Reset to Factory Fail");
                        }
                    }
                }
                // Each macro is sent back to the firmware with a 100 ms gap between sends.
                foreach (MacroItem z in _macroList) {
                    SyncSingleMacroToFirmware(z.FileID);
                    Thread.Sleep(100);
                }
                // Polling rate, LED sleep and AA trigger are read back here so the UI code after
                // the await shows the device's post-reset values.
                DataCenter._MainWindow.Device_Keyboard_Strike700.GetPollingRate();
                DataCenter._MainWindow.Device_Keyboard_Strike700.GetLEDSleepMode();
                DataCenter._MainWindow.Device_Keyboard_Strike700.GetAATriggerMode();
                _isFirstP_0 = false;
                _isFirstP_1 = false;
                _isFirstP_2 = false;
            });
            // From here on the code runs on the UI thread and copies the reset state into the
            // controls.
            InitAllKeysBackground();
            for (int q = 0; q < ProfileList.Count; q++) {
                // Names are blanked to match the rewritten files, and Items.Refresh rebuilds the
                // combobox item views so the new names show.
                ProfileList[q].Name = " ";
            }
            Profile_Combobox.Items.Refresh();
            Profile_Combobox.SelectedIndex = 0;
            // The polling-rate value is used directly as the combobox index, so the item order
            // must match the device's numbering.
            PollingRate_Combobox.SelectedIndex = (int)DataCenter._MainWindow.Device_Keyboard_Strike700.PollingRate;
            // The LED-off time is rebuilt from its two stored bytes by ConvertByteToMinutes before
            // it is shown.
            DataCenter._MainWindow.Device_Keyboard_Strike700.CurrentLEDOffTime = ConvertByteToMinutes(DataCenter._MainWindow.Device_Keyboard_Strike700.CurrentLEDOffTime_1, DataCenter._MainWindow.Device_Keyboard_Strike700.CurrentLEDOffTime_2);
            LEDOFFTime.Text = DataCenter._MainWindow.Device_Keyboard_Strike700.CurrentLEDOffTime.ToString();
            // _isUpdatingUI is held while the checkbox and radios are set, which also keeps
            // battery polling paused; it is cleared once the RT radio is chosen.
            _isUpdatingUI = true;
            CheckBox_AATrigger.IsChecked = (DataCenter._MainWindow.Device_Keyboard_Strike700.AATriggerMode == 1);

            RestoreKeyStatusUI(DataCenter._MainWindow.Device_Keyboard_Strike700.MappingLocation);
            // RT 組別 UI (0~4 直接對應)
            switch (DataCenter._MainWindow.Device_Keyboard_Strike700.RTStab) {
                // RTStab values 0 to 4 map to their own radio, and any other value falls back to
                // RT_0.
                case 0:
                    RaddioButton_RT_0.IsChecked = true;
                    break;
                case 1:
                    RaddioButton_RT_1.IsChecked = true;
                    break;
                case 2:
                    RaddioButton_RT_2.IsChecked = true;
                    break;
                case 3:
                    RaddioButton_RT_3.IsChecked = true;
                    break;
                case 4:
                    RaddioButton_RT_4.IsChecked = true;
                    break;
                default:
                    RaddioButton_RT_0.IsChecked = true;
                    break;
            }
            _isUpdatingUI = false;
            if (DataCenter._MainWindow.UI_Popup_LoadImage != null) {
                DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Collapsed;
            }
            // The flag is cleared first, and then the test-mode click handler is called with null
            // sender and args so it runs again after the reset.
            if (_isTestMode) {
                _isTestMode = false;
                RaddioButton_Click_Test(null, null);
            }
        }

        /// <summary>
        /// Builds the three profile entries. A missing profile file is created from the template,
        /// and each entry's name comes from its file, or " " if the file has none. It then selects
        /// the profile the hardware reports, and if any file was created it resets the device and
        /// shows first-time setup.
        /// </summary>
        private async Task InitProfileComboBox() {
            ProfileList.Clear();
            // GetComputerUID runs before any profile path is built in the loop below.
            GetComputerUID();
            bool isAnyProfileCreated = false;
            for (int i = 0; i < 3; i++) {
                string displayName = " ";
                string actualPath = GetProfileJsonPath(i);
                string defaultTemplatePath = System.IO.Path.Combine(ProfileFolder, "Default_Profile.json");
                // A file is created only when it is missing and the template exists. The created
                // flag is set once the template reads and parses without an exception, even if
                // deserialization gave null and nothing was written.
                if (!System.IO.File.Exists(actualPath) && System.IO.File.Exists(defaultTemplatePath)) {
                    try {
                        string templateJson = System.IO.File.ReadAllText(defaultTemplatePath);
                        KeyboardProfile jsonObj = Newtonsoft.Json.JsonConvert.DeserializeObject<KeyboardProfile>(templateJson);
                        if (jsonObj != null) {
                            jsonObj.ProfileID = i;
                            jsonObj.ProfileName = " ";
                            string formattedJson = Newtonsoft.Json.JsonConvert.SerializeObject(jsonObj, Newtonsoft.Json.Formatting.Indented);
                            System.IO.File.WriteAllText(actualPath, formattedJson);
                        }
                        isAnyProfileCreated = true;
                        DataCenter._MainWindow.ProgramLogMessagePrint($"沒有第{i + 1}個Profile，建立成功");
                    } catch {
                        DataCenter._MainWindow.ErrorLogMessagePrint($"沒有第{i + 1}個Profile，建立失敗");
                    }
                }
                if (System.IO.File.Exists(actualPath)) {
                    try {
                        string json = System.IO.File.ReadAllText(actualPath);
                        KeyboardProfile profile = Newtonsoft.Json.JsonConvert.DeserializeObject<KeyboardProfile>(json);
                        // A missing, empty or unreadable name leaves the display name as " ".
                        if (profile != null && !string.IsNullOrEmpty(profile.ProfileName)) {
                            displayName = profile.ProfileName;
                        }
                    } catch {
                    }
                }
                ProfileList.Add(new ProfileDisplayItem {
                    Index = i,
                    Name = displayName
                });
            }
            Profile_Combobox.ItemsSource = ProfileList;
            DataCenter._MainWindow.Device_Keyboard_Strike700.GetProfile();
            int hwIndex = DataCenter._MainWindow.Device_Keyboard_Strike700.CurrentProfile;
            // The index reported by the hardware is used only if it is 0, 1 or 2; anything else
            // selects profile 0.
            if (hwIndex >= 0 && hwIndex < 3) {
                Profile_Combobox.SelectedIndex = hwIndex;
            } else {
                Profile_Combobox.SelectedIndex = 0;
            }
            if (isAnyProfileCreated) {
                DataCenter._MainWindow.Device_Keyboard_Strike700.Reset(IsDongle);
                _isFirstP_0 = _isFirstP_1 = _isFirstP_2 = false;
                // Calibration runs, and is awaited, only on a wired connection; through the dongle
                // it is skipped and the setup overlay shows at once.
                if (CalibrationFullDisplay != null && !DataCenter._MainWindow.Device_Keyboard_Strike700._is_dongle) {
                    CalibrationFullDisplay.Visibility = Visibility.Visible;
                    await StartFirstTimeCalibrationAsync();
                }
                FirstTimeProfileSetupDisplay.Visibility = Visibility.Visible;
                isAnyProfileCreated = false;
            }
        }
        /// <summary>
        /// Hides the load popup and shows a loading overlay. It turns minimum calibration on for 2
        /// seconds and then off, starts maximum calibration, shows the full calibration view and
        /// calls the calibration start handler with null arguments.
        /// </summary>
        private async Task StartFirstTimeCalibrationAsync() {
            if (DataCenter._MainWindow.UI_Popup_LoadImage != null) {
                DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Collapsed;
            }
            if (CalibrationFirstLoadingOverlay != null) {
                CalibrationFirstLoadingOverlay.Visibility = Visibility.Visible;
            }
            DataCenter._MainWindow.Device_Keyboard_Strike700.SetMiniCalibration(1);
            await Task.Delay(2000);
            DataCenter._MainWindow.Device_Keyboard_Strike700.SetMiniCalibration(0);
            DataCenter._MainWindow.Device_Keyboard_Strike700.SetMaxCalibration(1);
            if (CalibrationFirstLoadingOverlay != null) {
                CalibrationFirstLoadingOverlay.Visibility = Visibility.Collapsed;
            }
            if (CalibrationFullDisplay != null) {
                CalibrationFullDisplay.Visibility = Visibility.Visible;
            }
            Btn_CalibStart_Click(null, null);
        }
        /// <summary>
        /// While the image is visible it spins around its centre, one full turn every 3 seconds,
        /// forever. Each time it becomes visible it gets a new RotateTransform. When hidden,
        /// passing null to BeginAnimation removes the animation and the image is disabled.
        /// </summary>
        private void UI_ScanImage_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e) {
            if (!(sender is Image img)) {
                return;
            }
            if ((bool)e.NewValue) {
                DoubleAnimation rotateAnimation = new DoubleAnimation(0.0, 360.0, new Duration(TimeSpan.FromSeconds(3.0))) {
                    RepeatBehavior = RepeatBehavior.Forever
                };
                img.RenderTransformOrigin = new Point(0.5, 0.5);
                RotateTransform rotateTransform = new RotateTransform();
                img.RenderTransform = rotateTransform;
                rotateTransform.BeginAnimation(RotateTransform.AngleProperty, rotateAnimation);
                img.IsEnabled = true;
            } else {
                if (img.RenderTransform is RotateTransform rotateTransform2) {
                    rotateTransform2.BeginAnimation(RotateTransform.AngleProperty, null);
                }
                img.IsEnabled = false;
            }
        }
        /// <summary>
        /// Hides the first-setup overlay and shows the keyboard figure and the rename panel, each
        /// only if it exists.
        /// </summary>
        private void CloseFirstSetupOverlay() {
            FirstTimeProfileSetupDisplay.Visibility = Visibility.Collapsed;
            if (Keyboard_figure != null) {
                Keyboard_figure.Visibility = Visibility.Visible;
            }
            if (StackPanel_Rename != null) {
                StackPanel_Rename.Visibility = Visibility.Visible;
            }
        }
        /// <summary>
        /// First-setup FPS choice: forces profile 0, records it as the current index, closes the
        /// overlay and applies the "FPS" game profile. The pending mode is then cleared.
        /// </summary>
        private void Btn_FirstSetup_FPS_Click(object sender, RoutedEventArgs e) {
            Profile_Combobox.SelectedIndex = 0;
            _currentProfileIndex = Profile_Combobox.SelectedIndex;
            CloseFirstSetupOverlay();
            _pendingGameMode = "FPS";
            if (!string.IsNullOrEmpty(_pendingGameMode)) {
                ApplyGameProfile(_pendingGameMode);
                _pendingGameMode = "";
            }
        }

        /// <summary>
        /// Same flow as the FPS button, applying the "Rhythm" game profile to profile 0.
        /// </summary>
        private void Btn_FirstSetup_Rhythm_Click(object sender, RoutedEventArgs e) {
            Profile_Combobox.SelectedIndex = 0;
            _currentProfileIndex = Profile_Combobox.SelectedIndex;
            CloseFirstSetupOverlay();
            _pendingGameMode = "Rhythm";
            if (!string.IsNullOrEmpty(_pendingGameMode)) {
                ApplyGameProfile(_pendingGameMode);
                _pendingGameMode = "";
            }
        }
    }
}
