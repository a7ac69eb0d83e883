/*
 * Switches the STRIKE700 UK keyboard control between its mapping, magnetic, test and setting
 * pages. It also restores the per-key status radio buttons from the current profile's JSON file.
 * Each page handler hides the other pages; the mapping, magnetic and setting handlers also end an
 * active hardware test and remove the low-level keyboard hook. The test handler installs that
 * hook, puts the device into test mode and starts a background task. The task polls key and depth
 * readings, throttles repaints and queues them on the UI dispatcher. It runs until another handler
 * clears _isTestMode, then calls CloseTestInfo.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Threading;
using System.Threading;
using Microsoft.Win32;
using System.Diagnostics;
using System.IO;
using Newtonsoft.Json;
using System.Threading.Tasks;


namespace UC_Gaming_Gear
{
    /// <summary>
    /// UC_Keyboard_STRIKE700_UK.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Keyboard_STRIKE700_UK : UserControl
    {
        /// <summary>
        /// Checks the status radio button matching the KeyStatus stored for rawId in the current
        /// profile's JSON. Unrecognised statuses and keys missing from the profile both select
        /// Default. When the file does not exist, no button is touched. Any exception is logged
        /// rather than thrown.
        /// </summary>
        private void RestoreKeyStatusUI(byte rawId)
        {
   
            try
            {
                int currentProfile = DataCenter._MainWindow.Device_Keyboard_Strike700.CurrentProfile;
                string filePath = GetProfileJsonPath(currentProfile);

                if (File.Exists(filePath))
                {
                    string json = File.ReadAllText(filePath);
                    KeyboardProfile data = JsonConvert.DeserializeObject<KeyboardProfile>(json);

                    // The profile matches keys by a "0x" plus two uppercase hex digits tag, e.g.
                    // rawId 10 gives "0x0A". The comparison ignores case, so "0x0a" in the file
                    // also matches.
                    string targetTag = $"0x{rawId:X2}";
                    var keyUnit = data.Keys.FirstOrDefault(k => k.HardwareID.Equals(targetTag, StringComparison.OrdinalIgnoreCase));

                    if (keyUnit != null)
                    {
                        switch (keyUnit.KeyStatus)
                        {
                            case "Default": Button_Default.IsChecked = true; break;
                            case "ComboKey": Button_ComboKey.IsChecked = true; break;
                            case "Macro": Button_Macro.IsChecked = true; break;
                            case "FunctionKey": Button_Function.IsChecked = true; break;
                            case "Disable": Button_Disable.IsChecked = true; break;
                            case "SnapKey": Button_Snapkey.IsChecked = true; break;
                            case "DKS": Button_DKS.IsChecked = true; break;
                            case "MT": Button_MT.IsChecked = true; break;
                            case "TGL": Button_TGL.IsChecked = true; break;
                            default: Button_Default.IsChecked = true; break;
                        }
                        // keystatus gets the raw stored string by reading the profile file a
                        // second time. It can therefore hold a value that none of the cases above
                        // matched, even though Default was checked.
                        keystatus = GetKeyStatusFromProfile(rawId);
                    }
                    else
                    {
                        Button_Default.IsChecked = true;
                    }
                }
            }
            catch (Exception ex) { DataCenter._MainWindow.ErrorLogMessagePrint("設定 KeyStatus UI(打勾) 失敗: " + ex.Message); }
        }
        /// <summary>
        /// Returns the stored KeyStatus for rawId. It returns "Default" when the file is missing,
        /// when the profile or its Keys list is null, or when reading or parsing throws (logged).
        /// </summary>
        private string GetKeyStatusFromProfile(byte rawId)
        {
            try
            {
                int currentProfile = DataCenter._MainWindow.Device_Keyboard_Strike700.CurrentProfile;
                string filePath = GetProfileJsonPath(currentProfile);

                if (File.Exists(filePath))
                {
                    string json = File.ReadAllText(filePath);
                    KeyboardProfile data = JsonConvert.DeserializeObject<KeyboardProfile>(json);

                    if (data != null && data.Keys != null)
                    {
                        string targetTag = $"0x{rawId:X2}";
                        var keyUnit = data.Keys.FirstOrDefault(k => k.HardwareID.Equals(targetTag, StringComparison.OrdinalIgnoreCase));
                        // The null-coalescing fallback covers both a key that is not in the
                        // profile and a key whose KeyStatus is null.
                        return keyUnit?.KeyStatus ?? "Default";
                    }

                }
            }
            catch (Exception ex) { DataCenter._MainWindow.ErrorLogMessagePrint("抓取 KeyStatus 失敗: " + ex.Message); }


            return "Default";
        }
        /// <summary>
        /// Leaves a key's sub-settings and returns to the mapping button group: every settings
        /// panel is hidden and every mode flag is cleared. The status radio buttons are then
        /// re-selected for the key at MappingLocation, so the page shows what the profile on disk
        /// holds for that key.
        /// </summary>
        private void Button_Click__KeyMapping_Back(object sender, RoutedEventArgs e)
        {
            BackKeyMapping.Visibility = Visibility.Hidden;
            SetKeyMapping.Visibility = Visibility.Hidden;

            Group_Button_KeyMapping.Visibility = Visibility.Visible;
            Group_Button_Magnetic.Visibility = Visibility.Hidden;

            Button_MappingButtons.Visibility = Visibility.Visible;

            Group_ComboKeys_Settings.Visibility = Visibility.Hidden;
            MacroProfile.Visibility = Visibility.Hidden;
            Group_Function_Settings.Visibility = Visibility.Hidden;
            Group_Snap_Settings.Visibility = Visibility.Hidden;
            Group_DKS_Settings.Visibility = Visibility.Hidden;
            Group_PressClick_Settings.Visibility = Visibility.Hidden;
            Group_ToggleSwitch_Settings.Visibility = Visibility.Hidden;

            _isComboKeyMode = false;
            _isMacroMode = false;
            _isFunctionMode = false;
            _isDKSMode = false;
            _isMTMode = false;
            _isTGLMode = false;
            _isSnapMode = false;
            _isFirstMapping = false;

            Btn_Key2.Content = FindResource("T_String_STRIKE700_Mapping_Assign") as string;
            Macro_error_Hint.Visibility = Visibility.Hidden;

            DataCenter._MainWindow.Device_Keyboard_Strike700.SnapKeyLocation = 0xFF;


            byte mapLocation = DataCenter._MainWindow.Device_Keyboard_Strike700.MappingLocation;
            // This runs after the mode flags above are cleared, so the re-selection happens with
            // every sub-mode off.
            RestoreKeyStatusUI(mapLocation);
            ClearAllVirtualKeyboardsUI();
        }

        /// <summary>
        /// Shows the mapping page. The rename block is shown only while MacroEdit is visible, and
        /// img_key follows _isFirstMapping. If a test is running, it is stopped before the key
        /// backgrounds are repainted.
        /// </summary>
        private void RaddioButton_Click_KeyMapping(object sender, RoutedEventArgs e)
        {
            Group_Button_KeyMapping.Visibility = Visibility.Visible;
            Group_Button_Magnetic.Visibility = Visibility.Hidden;

            Mapping_tab.Visibility = Visibility.Visible;
            Magnetic_tab.Visibility = Visibility.Hidden;
            Setting_tab.Visibility = Visibility.Hidden;
            Testing_tab.Visibility = Visibility.Hidden;
            Keyboard_figure.Visibility = Visibility.Visible;

            // 檢查左下角 MacroEdit 是否可見，並一併顯示重命名區塊
            if (MacroEdit.Visibility == Visibility.Visible)
            {
                Macro_Profile_Rename.Visibility = Visibility.Visible;
            }

            _isSettingMode = false;

            if (_isFirstMapping)
            {
                img_key.Visibility = Visibility.Visible;
            }
            else
            {
                img_key.Visibility = Visibility.Hidden;
            }


            Btn_Key2.Content = FindResource("T_String_STRIKE700_Mapping_Assign") as string;


            // Clearing _isTestMode is what ends the test handler's polling loop; that loop then
            // calls CloseTestInfo itself. The hook handle is reset to 0 so the test handler
            // installs a new hook on its next visit.
            if (_isTestMode)
            {
                DataCenter._MainWindow.Device_Keyboard_Strike700.SetTestModeStop();
                _isTestMode = false;

                if (HookHandle.m_KbdHookHandle != 0)
                {
                    HookHandle.UnhookWindowsHookEx(HookHandle.m_KbdHookHandle);
                    HookHandle.m_KbdHookHandle = 0;
                }
            }

            // Queued rather than called directly, so the repaint runs after this click handler has
            // returned.
            Application.Current.Dispatcher.BeginInvoke(new Action(() => { InitAllKeysBackground(); }));
        }

        /// <summary>
        /// Shows the magnetic page and ends any running test. On the first visit only, it reads the
        /// AA trigger mode from the device into the checkbox. It then selects the RT radio button
        /// from RTStab, which covers values 0 to 4; any other value selects RT_0.
        /// </summary>
        private void RaddioButton_Click_Magnetic(object sender, RoutedEventArgs e)
        {
            Group_Button_KeyMapping.Visibility = Visibility.Hidden;
            Group_Button_Magnetic.Visibility = Visibility.Visible;

            Mapping_tab.Visibility = Visibility.Hidden;
            Magnetic_tab.Visibility = Visibility.Visible;
            Setting_tab.Visibility = Visibility.Hidden;
            Testing_tab.Visibility = Visibility.Hidden;
            Keyboard_figure.Visibility = Visibility.Visible;

            // ★ 離開 Macro 頁面（進入 Magnetic）時，隱藏重命名區塊
            Macro_Profile_Rename.Visibility = Visibility.Hidden;

            _isSettingMode = false;

            if (_isFirstMagnetic)
            {
                img_key.Visibility = Visibility.Visible;
            }
            else
            {
                img_key.Visibility = Visibility.Hidden;
            }

            if (_isFirstMagneticClick)
            {
                // _isFirstMagneticClick is cleared afterwards, so later visits keep whatever the
                // checkbox currently shows instead of reading the device again.
                DataCenter._MainWindow.Device_Keyboard_Strike700.GetAATriggerMode();
                CheckBox_AATrigger.IsChecked = DataCenter._MainWindow.Device_Keyboard_Strike700.AATriggerMode==1;
                _isFirstMagneticClick = false;
            }

            if (_isTestMode)
            {
                DataCenter._MainWindow.Device_Keyboard_Strike700.SetTestModeStop();
                _isTestMode = false;

                if (HookHandle.m_KbdHookHandle != 0)
                {
                    HookHandle.UnhookWindowsHookEx(HookHandle.m_KbdHookHandle);
                    HookHandle.m_KbdHookHandle = 0;
                }
            }

            Thread.Sleep(10);

            // _isUpdatingUI is true only while the RT radio button below is being checked. Because
            // the handler runs on the UI thread, the queued InitAllKeysBackground executes after
            // the flag is already false again.
            _isUpdatingUI = true;

            switch (DataCenter._MainWindow.Device_Keyboard_Strike700.RTStab)
            {
                case 0x00:
                    RaddioButton_RT_0.IsChecked = true;
                    break;
                case 0x01:
                    RaddioButton_RT_1.IsChecked = true;
                    break;
                case 0x02:
                    RaddioButton_RT_2.IsChecked = true;
                    break;
                case 0x03:
                    RaddioButton_RT_3.IsChecked = true;
                    break;
                case 0x04:
                    RaddioButton_RT_4.IsChecked = true;
                    break;
                default:
                    RaddioButton_RT_0.IsChecked = true;
                    break;
            }

            Application.Current.Dispatcher.BeginInvoke(new Action(() => InitAllKeysBackground()));
            _isUpdatingUI = false;
        }

        /// <summary>
        /// Shows the test page and repaints the key backgrounds. If a test is already running, it
        /// returns straight away, so only one polling task and one hook exist at a time. Otherwise
        /// it resets the live key list, installs the hook, starts hardware test mode, resets the
        /// depth gauge and starts the polling task.
        /// </summary>
        private void RaddioButton_Click_Test(object sender, RoutedEventArgs e)
        {
            Group_Button_KeyMapping.Visibility = Visibility.Hidden;
            Group_Button_Magnetic.Visibility = Visibility.Hidden;

            Mapping_tab.Visibility = Visibility.Hidden;
            Magnetic_tab.Visibility = Visibility.Hidden;
            Setting_tab.Visibility = Visibility.Hidden;
            Testing_tab.Visibility = Visibility.Visible;
            Keyboard_figure.Visibility = Visibility.Visible;
            img_key.Visibility = Visibility.Hidden;
            Testing_tab.Visibility = Visibility.Visible;
            Macro_Profile_Rename.Visibility = Visibility.Hidden;

            InitAllKeysBackground();

            if (_isTestMode)
            {
                return; // 如果已經在測試模式，直接退出
            }
            _isTestMode = true;


            _isSettingMode = false;


            // 初始化 UI 綁定
            _liveKeys.Clear();
            // The list is bound only once; later visits clear and reuse the same collection, so
            // the binding stays valid.
            if (ic_LiveStatus.ItemsSource == null)
                ic_LiveStatus.ItemsSource = _liveKeys;

            // 掛載全域 Hook
            if (HookHandle.m_KbdHookHandle == 0)
            {
                using (Process curProcess = Process.GetCurrentProcess())
                using (ProcessModule curModule = curProcess.MainModule)
                {
                    // The delegate is kept in a static field so it stays referenced for as long as
                    // the native hook may call it. The module handle comes from this process's
                    // main module, and thread id 0 makes the WH_KEYBOARD_LL hook global.
                    HookHandle.m_KbdHookProc = new HookHandle.HookProc(KeyboardHookProc);
                    HookHandle.m_KbdHookHandle = HookHandle.SetWindowsHookEx(HookHandle.WH_KEYBOARD_LL, HookHandle.m_KbdHookProc, HookHandle.GetModuleHandle(curModule.ModuleName), 0);
                }
            }


            //強制硬體切換為 Test 模式 (連續發送模式)
            DataCenter._MainWindow.Device_Keyboard_Strike700.SetTestModeStart();

            // 初始化 UI 狀態
            ArrowTransform.Y = 0;
            border_DepthMask.Height = 0;

            // 假設深度對應區間: 0 ~ 3500 (3.5mm)
            double defaultDeadzone = 500.0; // 預設 500
            double maxDepth = 3500.0;
            // 323 is the gauge height for a full 3500 reading. The idle deadzone band is therefore
            // 500 / 3500 × 323 ≈ 46.1.
            rect_BottomDeadzone.Height = (defaultDeadzone / maxDepth) * 323.0;

            Task.Run(() =>
            {
                // lastDepth starts at -1, so the first reading counts as a change whenever its
                // depth is zero or more.
                byte lastKeyCode = 0;
                int lastDepth = -1;

                // 字典用來快取：Key=晶片 HardwareID, Value=應用程式紀錄的 DataGroup[9]
                Dictionary<byte, int> deadzoneCache = new Dictionary<byte, int>();

                // === 執行緒啟動時，讀取一次檔案作為快取 ===
                try
                {
                    // The deadzone cache is built once per test session. Profile edits made during
                    // a test show up only after leaving the test page and entering it again.
                    string filePath = GetProfileJsonPath(DataCenter._MainWindow.Device_Keyboard_Strike700.CurrentProfile);

                    if (File.Exists(filePath))
                    {
                        KeyboardProfile profile = JsonConvert.DeserializeObject<KeyboardProfile>(File.ReadAllText(filePath));
                        foreach (var key in profile.Keys)
                        {
                            if (key.DataGroups != null && key.DataGroups.Count > 9)
                            {
                                // Convert.ToByte with base 16 accepts the "0x" prefix, so "0x0A"
                                // becomes 10.
                                byte hwId = Convert.ToByte(key.HardwareID, 16);

                                // Index 9 exists only when Count > 9. The entry is read as
                                // space-separated hex bytes, low byte first: "F4 01" gives 0xF4 |
                                // 0x01 << 8 = 500, and a lone "32" gives 50. An empty entry splits
                                // to one empty part and stays 0. A parse error stops the whole
                                // loop, leaving only the entries cached so far.
                                string[] parts = key.DataGroups[9].Trim().Split(' ');
                                int val = 0;
                                if (parts.Length >= 2)
                                {
                                    byte lowByte = Convert.ToByte(parts[0], 16);
                                    byte highByte = Convert.ToByte(parts[1], 16);
                                    val = lowByte | (highByte << 8);
                                }
                                else if (parts.Length == 1 && !string.IsNullOrEmpty(parts[0]))
                                {
                                    val = Convert.ToByte(parts[0], 16);
                                }
                                // If the profile lists a hardware ID twice, the later key's value
                                // replaces the earlier one.
                                deadzoneCache[hwId] = val;
                            }
                        }
                    }
                }
                catch { DataCenter._MainWindow.ErrorLogMessagePrint("讀取 Deadzone 快取失敗"); }

                // Measures the time since the last queued repaint, so steady readings are painted
                // at most about once every 8 ms.
                Stopwatch refreshTimer = Stopwatch.StartNew();

                try
                {
                    // The loop has no delay of its own; it polls as fast as GetTestInfo returns
                    // and checks _isTestMode before each poll.
                    while (_isTestMode)
                    {
                        int currentDeadzone;
                        DataCenter._MainWindow.Device_Keyboard_Strike700.GetTestInfo();

                        byte currentKeyCode = DataCenter._MainWindow.Device_Keyboard_Strike700.CurrentTestKey;
                        // Depth is built from two bytes, low byte first: Depth_1 = 0xAC and
                        // Depth_2 = 0x0D give 0x0DAC = 3500, the full-scale value used below.
                        int currentDepth = DataCenter._MainWindow.Device_Keyboard_Strike700.CurrentTestDepth_1 |
                                          (DataCenter._MainWindow.Device_Keyboard_Strike700.CurrentTestDepth_2 << 8);

                        if (currentKeyCode != lastKeyCode || currentDepth != lastDepth)
                        {
                            bool isKeyChange = (currentKeyCode != lastKeyCode);

                            currentDeadzone = 0; // 預設為 0 (沒有按鍵時)
                            // A cached deadzone is used only while a key is pressed and its code
                            // appears in KeyMapping_UK.RawIds. Otherwise the lower band is drawn
                            // for a deadzone of 0.
                            if (currentDepth > 0)
                            {
                                byte matchedTag = currentKeyCode;
                                if (Array.IndexOf(KeyMapping_UK.RawIds, matchedTag) >= 0 && deadzoneCache.ContainsKey(matchedTag))
                                {
                                    currentDeadzone = deadzoneCache[matchedTag];
                                }
                            }


                            // A repaint is queued when 8 ms have passed, when depth is 20 or less
                            // so a release is shown without waiting, or when a different key is
                            // reported.
                            if (refreshTimer.ElapsedMilliseconds >= 8 || currentDepth <= 20 || isKeyChange)
                            {
                                refreshTimer.Restart();
                                // Only a painted reading is kept as the last one, so a depth
                                // skipped by the throttle is painted on a later poll even when it
                                // then stays the same.
                                lastKeyCode = currentKeyCode;
                                lastDepth = currentDepth;

                                // The catch covers only queuing the work. Exceptions thrown inside
                                // the lambda occur later on the UI thread and do not reach this
                                // handler.
                                try
                                {
                                    //使用非同步 (BeginInvoke) 搭配 Background 優先權
                                    this.Dispatcher.BeginInvoke(new Action(() =>
                                    {

                                        // 避免 20 的微小殘留
                                        if (currentDepth < 20)
                                        {
                                            // Readings of 1 to 19 are drawn as released, while 20
                                            // is still drawn as pressed. Only this iteration's
                                            // captured copy is zeroed; lastDepth keeps the raw
                                            // value.
                                            currentDepth = 0;
                                        }


                                        if (currentDepth > 0)
                                        {
                                            // Each pressed key's label is added once while any key
                                            // stays down, and the list is cleared once depth reads
                                            // 0. Codes without a label return "" and are never
                                            // added.
                                            string keyStr = GetKeyString(currentKeyCode);
                                            if (!string.IsNullOrEmpty(keyStr) && !_liveKeys.Contains(keyStr))
                                                _liveKeys.Add(keyStr);

                                            //箭頭向下移動
                                            ArrowTransform.Y = currentDepth / 100.0;

                                            //上遮罩高度隨深度增加
                                            double depthRatio = currentDepth / maxDepth;
                                            if (depthRatio > 1.0) depthRatio = 1.0;
                                            // Example: depth 1750 moves the arrow to 17.5 and
                                            // gives a ratio of 0.5, so the upper mask is 161.5
                                            // high. Readings above 3500 are held at the full 323.
                                            border_DepthMask.Height = depthRatio * 323.0;

                                            //下遮罩高度 (依據快取的 Deadzone 數值計算比例)
                                            double deadzoneRatio = (200.0 + currentDeadzone) / maxDepth;
                                            // The band starts 200 above the key's deadzone. A
                                            // deadzone of 500 gives (200 + 500) / 3500 = 0.2, so
                                            // the band is 64.6 high; values of 3300 or more are
                                            // clamped to full height.
                                            if (deadzoneRatio > 1.0) deadzoneRatio = 1.0;

                                            rect_BottomDeadzone.Height = deadzoneRatio * 323.0;
                                        }
                                        else
                                        {
                                            if (_liveKeys.Count > 0) 
                                                _liveKeys.Clear();

                                            ArrowTransform.Y = 0;
                                            border_DepthMask.Height = 0;
                                            // On release, the lower band goes back to the default
                                            // 500 rather than to the last key's cached deadzone.
                                            rect_BottomDeadzone.Height = (defaultDeadzone / maxDepth) * 323.0;
                                        }
                                    }), System.Windows.Threading.DispatcherPriority.Background);
                                }
                                catch (Exception ex)
                                {
                                    DataCenter._MainWindow.ErrorLogMessagePrint("UI 更新錯誤: " + ex.Message);
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    DataCenter._MainWindow.ErrorLogMessagePrint("測試迴圈發生致命例外: " + ex.Message);
                }
                finally
                {
                    // Runs once the loop ends, whether _isTestMode was cleared by another page
                    // handler or an exception escaped.
                    DataCenter._MainWindow.Device_Keyboard_Strike700.CloseTestInfo();
                }
            });
        }

        /// <summary>
        /// Shows the setting page and hides the keyboard figure. The early return when
        /// _isSettingMode is already set skips both stopping a test and the first-visit device
        /// reads. The other page handlers clear that flag, so returning here from another page runs
        /// the full path.
        /// </summary>
        private void RaddioButton_Click_Setting(object sender, RoutedEventArgs e)
        {
            Group_Button_KeyMapping.Visibility = Visibility.Hidden;
            Group_Button_Magnetic.Visibility = Visibility.Hidden;

            Mapping_tab.Visibility = Visibility.Hidden;
            Magnetic_tab.Visibility = Visibility.Hidden;
            Setting_tab.Visibility = Visibility.Visible;
            Testing_tab.Visibility = Visibility.Hidden;
            Keyboard_figure.Visibility = Visibility.Hidden;
            img_key.Visibility = Visibility.Hidden;

            Macro_Profile_Rename.Visibility = Visibility.Hidden;

            if (_isSettingMode)
                return;

            _isSettingMode = true;

            if (_isTestMode)
            {
                DataCenter._MainWindow.Device_Keyboard_Strike700.SetTestModeStop();
                _isTestMode = false;

                if (HookHandle.m_KbdHookHandle != 0)
                {
                    HookHandle.UnhookWindowsHookEx(HookHandle.m_KbdHookHandle);
                    HookHandle.m_KbdHookHandle = 0;
                }
            }

            if (_isFirstSetting)
            {
                DataCenter._MainWindow.Device_Keyboard_Strike700.GetLEDSleepMode();
                // The two LED off-time bytes read from the device are combined into minutes before
                // being shown in the text box.
                DataCenter._MainWindow.Device_Keyboard_Strike700.CurrentLEDOffTime= ConvertByteToMinutes(DataCenter._MainWindow.Device_Keyboard_Strike700.CurrentLEDOffTime_1, DataCenter._MainWindow.Device_Keyboard_Strike700.CurrentLEDOffTime_2);
                LEDOFFTime.Text = DataCenter._MainWindow.Device_Keyboard_Strike700.CurrentLEDOffTime.ToString();
                DataCenter._MainWindow.Device_Keyboard_Strike700.GetPollingRate();
                // The device's polling-rate value is used directly as the combo box index, so the
                // item order in the combo box must match the device's numbering.
                PollingRate_Combobox.SelectedIndex  = DataCenter._MainWindow.Device_Keyboard_Strike700.PollingRate;

                Thread.Sleep(10);
                _isFirstSetting = false;
            }
        }

        /// <summary>
        /// Maps UK hardware key codes to the labels shown in the live test list. Codes not listed,
        /// such as 0x06 or 0x0C, return an empty string, which the test loop skips.
        /// </summary>
        private string GetKeyString(byte keyCode)
        {
            switch (keyCode) // 這些都是 UK 專屬
            {
                case 0x01: return "Esc";
                case 0x02: return "Tab";
                case 0x03: return "Caps Lock";
                case 0x04: return "Left Shift";
                case 0x05: return "Left Ctrl";
                case 0x07: return "1";
                case 0x08: return "Q";
                case 0x09: return "A";
                case 0x0A: return "\\";
                case 0x0B: return "Left Win";
                case 0x0D: return "2";
                case 0x0E: return "W";
                case 0x0F: return "S";
                case 0x10: return "Z";
                case 0x11: return "Left Alt";
                case 0x13: return "3";
                case 0x14: return "E";
                case 0x15: return "D";
                case 0x16: return "X";
                case 0x19: return "4";
                case 0x1A: return "R";
                case 0x1B: return "F";
                case 0x1C: return "C";
                case 0x1F: return "5";
                case 0x20: return "T";
                case 0x21: return "G";
                case 0x22: return "V";
                case 0x25: return "6";
                case 0x26: return "Y";
                case 0x27: return "H";
                case 0x28: return "B";
                case 0x29: return "Space";
                case 0x2B: return "7";
                case 0x2C: return "U";
                case 0x2D: return "J";
                case 0x2E: return "N";
                case 0x31: return "8";
                case 0x32: return "I";
                case 0x33: return "K";
                case 0x34: return "M";
                case 0x37: return "9";
                case 0x38: return "O";
                case 0x39: return "L";
                case 0x3A: return ",";
                case 0x3B: return "Right Alt";
                case 0x3D: return "0";
                case 0x3E: return "P";
                case 0x3F: return ";";
                case 0x40: return ".";
                case 0x41: return "Fn";
                case 0x43: return "-";
                case 0x44: return "[";
                case 0x45: return "'";
                case 0x46: return "/";
                case 0x47: return "AI";
                case 0x49: return "=";
                case 0x4A: return "]";
                case 0x4B: return "#";
                case 0x4C: return "Right Shift";
                case 0x4D: return "Left";
                case 0x4F: return "Back space";
                case 0x51: return "Enter";
                case 0x52: return "Up";
                case 0x53: return "Down";
                case 0x55: return "Delete";
                case 0x56: return "Insert";
                case 0x57: return "Page Up";
                case 0x58: return "Page Down";
                case 0x59: return "Right";
                default: return "";
            }
        }
    }
}
