/*
 * Switches the keyboard page between its mapping, magnetic, test and setting tabs by showing and
 * collapsing panels, and restores a key's saved mode in the mapping panel from the current
 * profile's JSON file. Every tab except test ends test mode if it is running: it stops the
 * device's test mode, clears _isTestMode, and removes the low-level keyboard hook from HookHandle.
 * The test tab does the reverse and starts a background loop that polls the device for the pressed
 * key and its travel depth and paints the result through the dispatcher until _isTestMode goes
 * false. The magnetic and setting tabs read device values only on their first visit, guarded by
 * first-visit flags.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Diagnostics;
using System.Runtime.Serialization.Json;
using System.Security.Cryptography;
using GongSolutions.Wpf.DragDrop;
using Newtonsoft.Json;
using System.IO;
using Windows.UI.Composition.Interactions;
using System.Media;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using SharpDX.XInput;

namespace UC_Gaming_Gear
{
    /// <summary>
    /// UC_Keyboard_Strike700.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Keyboard_STRIKE700 : UserControl
    {
        /// <summary>
        /// Finds the entry for rawId in the current profile's file and checks the mode radio button
        /// named by its KeyStatus. An unknown status checks Default, and so does a key with no
        /// entry. When the file does not exist, no button changes. Any exception is logged and
        /// leaves the buttons as they were.
        /// </summary>
        private void RestoreKeyStatusUI(byte rawId)
        {
            try
            {
                int profileNo = DataCenter._MainWindow.Device_Keyboard_Strike700.CurrentProfile;
                string jsonPath = GetProfileJsonPath(profileNo);

                if (File.Exists(jsonPath))
                {
                    // A file that deserializes to null, or has no Keys list, throws here and ends
                    // in the catch below.
                    var profile = JsonConvert.DeserializeObject<KeyboardProfile>(File.ReadAllText(jsonPath));
                    // HardwareID is matched as "0x" plus two uppercase hex digits, ignoring case,
                    // so rawId 10 gives "0x0A" and also matches a stored "0x0a".
                    string targetTag = $"0x{rawId:X2}";
                    var currentKeyData = profile.Keys.FirstOrDefault(k => k.HardwareID.Equals(targetTag, StringComparison.OrdinalIgnoreCase));

                    if (currentKeyData != null)
                    {
                        // 根據儲存的模式打勾
                        switch (currentKeyData.KeyStatus)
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

                        // Reads the same file a second time to fill keystatus, so the field holds
                        // the string the switch used, or "Default" when that string is null.
                        keystatus = GetKeyStatusFromProfile(rawId);
                    }
                    else { Button_Default.IsChecked = true; }
                }
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint("設定 KeyStatus UI(打勾) 失敗: " + ex.Message);
            }
        }

        /// <summary>
        /// Returns the saved KeyStatus for rawId in the current profile. It returns "Default" when
        /// the file is missing, the profile or its Keys is null, no key matches, or the matched
        /// status is null. It also returns "Default" after logging any exception.
        /// </summary>
        private string GetKeyStatusFromProfile(byte rawId)
        {
            try
            {
                int profileNo = DataCenter._MainWindow.Device_Keyboard_Strike700.CurrentProfile;
                string jsonPath = GetProfileJsonPath(profileNo);

                if (File.Exists(jsonPath))
                {
                    var json = File.ReadAllText(jsonPath);
                    var profile = JsonConvert.DeserializeObject<KeyboardProfile>(json);

                    if (profile != null && profile.Keys != null)
                    {
                        string targetTag = $"0x{rawId:X2}";
                        var keyData = profile.Keys.FirstOrDefault(k => k.HardwareID.Equals(targetTag, StringComparison.OrdinalIgnoreCase));

                        return keyData?.KeyStatus ?? "Default";
                    }
                }
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint("抓取 KeyStatus 失敗: " + ex.Message);
            }

            return "Default";
        }

        /// <summary>
        /// Leaves the per-key editor. It collapses every mode panel and clears every mode flag. It
        /// then re-checks the mode button of the key at MappingLocation from the saved profile, so
        /// choices that were made but not saved are no longer shown.
        /// </summary>
        private void Button_Click__KeyMapping_Back(object sender, RoutedEventArgs e)
        {
            // 恢復 UI 顯示
            BackKeyMapping.Visibility = Visibility.Collapsed;
            SetKeyMapping.Visibility = Visibility.Collapsed;
            Group_Button_KeyMapping.Visibility = Visibility.Visible;
            Group_Button_Magnetic.Visibility = Visibility.Collapsed;
            Button_MappingButtons.Visibility = Visibility.Visible;
            Group_ComboKeys_Settings.Visibility = Visibility.Collapsed;
            MacroProfile.Visibility = Visibility.Collapsed;
            Group_Function_Settings.Visibility = Visibility.Collapsed;
            Group_Snap_Settings.Visibility = Visibility.Collapsed;
            Group_DKS_Settings.Visibility = Visibility.Collapsed;
            Group_PressClick_Settings.Visibility = Visibility.Collapsed;
            Group_ToggleSwitch_Settings.Visibility = Visibility.Collapsed;

            _isComboKeyMode = false;
            _isMacroMode = false;
            _isFunctionMode = false;
            _isDKSMode = false;
            _isMTMode = false;
            _isTGLMode = false;
            _isSnapMode = false;

            _isFirstMapping = false;

            Btn_Key2.Content = this.FindResource("T_String_STRIKE700_Mapping_Assign");

            Macro_error_Hint.Visibility = Visibility.Collapsed;

            // Sets SnapKeyLocation to 255 before the saved state is restored.
            DataCenter._MainWindow.Device_Keyboard_Strike700.SnapKeyLocation = 255;
            byte currentMappingID = DataCenter._MainWindow.Device_Keyboard_Strike700.MappingLocation;

            RestoreKeyStatusUI(currentMappingID);
            ClearAllVirtualKeyboardsUI();
        }

        /// <summary>
        /// Shows the mapping tab and ends test mode if it was running, so the keyboard hook and the
        /// device test stream stop when leaving the test tab.
        /// </summary>
        private void RaddioButton_Click_KeyMapping(object sender, RoutedEventArgs e)
        {
            Group_Button_KeyMapping.Visibility = Visibility.Visible;
            Group_Button_Magnetic.Visibility = Visibility.Collapsed;
            Mapping_tab.Visibility = Visibility.Visible;
            Magnetic_tab.Visibility = Visibility.Collapsed;
            Setting_tab.Visibility = Visibility.Collapsed;
            Testing_tab.Visibility = Visibility.Collapsed;
            Keyboard_figure.Visibility = Visibility.Visible;

            // The rename panel returns only when the macro editor is still open on this tab; the
            // other tabs collapse it.
            if (MacroEdit.Visibility == Visibility.Visible) { Macro_Profile_Rename.Visibility = Visibility.Visible; }

            _isSettingMode = false;

            // The key image depends on _isFirstMapping, which the back button clears.
            if(_isFirstMapping)
            {
                img_key.Visibility = Visibility.Visible;
            }
            else
            {
                img_key.Visibility = Visibility.Collapsed;
            }

            Btn_Key2.Content = this.FindResource("T_String_STRIKE700_Mapping_Assign");

            // Clearing _isTestMode also ends the polling loop at its next check, and that loop's
            // finally calls CloseTestInfo. Zeroing the handle lets the test tab install the hook
            // again later.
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

            // Queued with BeginInvoke, so the key backgrounds are reset after this click handler
            // has returned.
            Application.Current.Dispatcher.BeginInvoke(new Action(() => { InitAllKeysBackground(); }));
        }


        /// <summary>
        /// Shows the magnetic tab. On the first visit it reads the AA trigger mode from the device.
        /// It stops test mode like the other tabs, then selects the RT radio button from the
        /// device's RTStab value.
        /// </summary>
        private void RaddioButton_Click_Magnetic(object sender, RoutedEventArgs e)
        {
            Group_Button_KeyMapping.Visibility = Visibility.Collapsed;
            Group_Button_Magnetic.Visibility = Visibility.Visible;
            Mapping_tab.Visibility = Visibility.Collapsed;
            Magnetic_tab.Visibility = Visibility.Visible;
            Setting_tab.Visibility = Visibility.Collapsed;
            Testing_tab.Visibility = Visibility.Collapsed;
            Keyboard_figure.Visibility = Visibility.Visible;

            Macro_Profile_Rename.Visibility = Visibility.Collapsed;

            _isSettingMode = false;

            if (_isFirstMagnetic)
            {
                img_key.Visibility = Visibility.Visible;               
            }
            else
            {              
                img_key.Visibility = Visibility.Collapsed;               
            }

            // The device is asked for the AA trigger mode only once per control instance. Later
            // visits keep whatever the checkbox holds.
            if (_isFirstMagneticClick)
            {
                DataCenter._MainWindow.Device_Keyboard_Strike700.GetAATriggerMode();
                CheckBox_AATrigger.IsChecked = DataCenter._MainWindow.Device_Keyboard_Strike700.AATriggerMode == 1;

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

            // _isUpdatingUI is raised only around the programmatic radio check and is lowered
            // again before the queued background reset runs.
            _isUpdatingUI = true;
            // RTStab values 0 to 4 select the matching button; any other value falls back to RT_0.
            switch (DataCenter._MainWindow.Device_Keyboard_Strike700.RTStab)
            {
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

            Application.Current.Dispatcher.BeginInvoke(new Action(() => { InitAllKeysBackground(); }));

            _isUpdatingUI = false;
        }

        #region TAB _ TEST

        /// <summary>
        /// Enters test mode. The panels and key backgrounds are reset on every click, even when
        /// test mode is already on.
        /// </summary>
        private void RaddioButton_Click_Test(object sender, RoutedEventArgs e)
        {
            Group_Button_KeyMapping.Visibility = Visibility.Collapsed;
            Group_Button_Magnetic.Visibility = Visibility.Collapsed;
            Mapping_tab.Visibility = Visibility.Collapsed;
            Magnetic_tab.Visibility = Visibility.Collapsed;
            Setting_tab.Visibility = Visibility.Collapsed;
            Testing_tab.Visibility = Visibility.Visible;
            Keyboard_figure.Visibility = Visibility.Visible;
            img_key.Visibility = Visibility.Collapsed;
            Testing_tab.Visibility = Visibility.Visible;

            Macro_Profile_Rename.Visibility = Visibility.Collapsed;

            InitAllKeysBackground();

            // A repeated click returns here, so a second hook or polling loop is never started.
            if (_isTestMode) return;
            _isTestMode = true;
            _isSettingMode = false;

            // _liveKeys is emptied for the new session and bound to the list only once, on the
            // first entry.
            _liveKeys.Clear();
            if (ic_LiveStatus.ItemsSource == null)
                ic_LiveStatus.ItemsSource = _liveKeys;

            // Installs a global low-level keyboard hook (thread id 0) that calls KeyboardHookProc.
            // The delegate is kept in HookHandle.m_KbdHookProc so it stays referenced for as long
            // as native code holds the hook.
            if (HookHandle.m_KbdHookHandle == 0)
            {
                using (Process curProcess = Process.GetCurrentProcess())
                using (ProcessModule curModule = curProcess.MainModule)
                {
                    HookHandle.m_KbdHookProc = new HookHandle.HookProc(KeyboardHookProc);
                    HookHandle.m_KbdHookHandle = HookHandle.SetWindowsHookEx(
                        HookHandle.WH_KEYBOARD_LL,
                        HookHandle.m_KbdHookProc,
                        HookHandle.GetModuleHandle(curModule.ModuleName),
                        0);
                }
            }

            // Device test mode starts only after the hook is in place.
            DataCenter._MainWindow.Device_Keyboard_Strike700.SetTestModeStart();

            // UI 預設初始化
            ArrowTransform.Y = 0;
            border_DepthMask.Height = 0;
            // Depths are on a 0 to 3500 scale drawn over 323 units of height. The default bottom
            // zone is 500 / 3500 * 323 = 46.1.
            double defaultDeadzone = 500.0;
            double maxDepth = 3500.0;
            rect_BottomDeadzone.Height = (defaultDeadzone / maxDepth) * 323.0;

            // Runs off the UI thread. It first builds a per-key deadzone table from the profile
            // file, then loops on device reads until _isTestMode is cleared.
            Task.Run(() =>
            {
                // lastDepth starts at -1, so the first reading always counts as a change, even for
                // key code 0 at depth 0.
                byte lastKeyCode = 0;
                int lastDepth = -1;

                Dictionary<byte, int> keyDeadzonesCache = new Dictionary<byte, int>();

                try
                {
                    string path = GetProfileJsonPath(DataCenter._MainWindow.Device_Keyboard_Strike700.CurrentProfile);
                    if (File.Exists(path))
                    {
                        var profile = JsonConvert.DeserializeObject<KeyboardProfile>(File.ReadAllText(path));

                        foreach (var key in profile.Keys)
                        {
                            // Only keys with at least 10 data groups have a deadzone. Group 9
                            // holds it as a little-endian byte pair, so "F4 01" gives 0xF4 + (0x01
                            // << 8) = 244 + 256 = 500. A single token is read as one byte.
                            if (key.DataGroups != null && key.DataGroups.Count > 9)
                            {
                                // Convert.ToByte with base 16 accepts the "0x" prefix that
                                // HardwareID carries, so "0x1A" gives 26.
                                byte id = Convert.ToByte(key.HardwareID, 16);
                                var parts = key.DataGroups[9].Trim().Split(' ');

                                int zone = 0;
                                if (parts.Length >= 2)
                                {
                                    byte low = Convert.ToByte(parts[0], 16);
                                    byte high = Convert.ToByte(parts[1], 16);
                                    zone = low + (high << 8);
                                }
                                else if (parts.Length == 1 && !string.IsNullOrEmpty(parts[0]))
                                {
                                    zone = Convert.ToByte(parts[0], 16);
                                }

                                keyDeadzonesCache[id] = zone;
                            }
                        }
                    }
                }
                catch
                {
                    // A parse or file error stops filling the table but not the test. Keys read
                    // before the error keep their entries, and every other key uses a deadzone of
                    // 0.
                    DataCenter._MainWindow.ErrorLogMessagePrint("讀取 Deadzone 快取失敗");
                }

                // Times the gap since the last painted reading, for the throttle below.
                Stopwatch sw = Stopwatch.StartNew();

                try
                {
                    // The loop has no delay of its own. Each pass asks the device for a fresh
                    // reading and exits when a tab handler clears _isTestMode.
                    while (_isTestMode)
                    {

                        DataCenter._MainWindow.Device_Keyboard_Strike700.GetTestInfo();

                        byte currentKeyCode = DataCenter._MainWindow.Device_Keyboard_Strike700.CurrentTestKey;
                        // The depth is two bytes, low byte first, so 0xAC and 0x0D give 172 + (13
                        // << 8) = 172 + 3328 = 3500.
                        int currentDepth = DataCenter._MainWindow.Device_Keyboard_Strike700.CurrentTestDepth_1 |
                                          (DataCenter._MainWindow.Device_Keyboard_Strike700.CurrentTestDepth_2 << 8);

                        // Readings that repeat the last painted key and depth are ignored, so
                        // nothing is posted to the UI while the key is held still.
                        if (currentKeyCode != lastKeyCode || currentDepth != lastDepth)
                        {
                            bool isKeyChanged = currentKeyCode != lastKeyCode;

                            int currentDeadzone = 0;
                            // A deadzone is looked up only for a pressed key that is in
                            // KeyMapping.RawIds and has a cached entry. Otherwise the zone drawn
                            // is the base 200 alone.
                            if (currentDepth > 0)
                            {
                                byte checkCode = currentKeyCode;

                                if (Array.IndexOf(KeyMapping.RawIds, checkCode) >= 0 && keyDeadzonesCache.ContainsKey(checkCode))
                                {
                                    currentDeadzone = keyDeadzonesCache[checkCode];
                                }
                            }

                            // A reading is painted when at least 8 ms have passed since the last
                            // paint, when the depth is 20 or less, or when the key changed. This
                            // limits paints during travel to about one per 8 ms, while a release
                            // or a new key is painted without waiting.
                            if ((sw.ElapsedMilliseconds >= 8 || currentDepth <= 20) || isKeyChanged)
                            {
                                sw.Restart();
                                // Only a painted reading is kept as the last one, so a depth
                                // skipped by the throttle is painted on a later poll even when it
                                // then stays the same.
                                lastKeyCode = currentKeyCode;
                                lastDepth = currentDepth;

                                try
                                {
                                    // currentDepth is declared inside the loop body, so each
                                    // posted lambda works on its own copy. Lowering it below 20
                                    // affects only that paint, not lastDepth. Background priority
                                    // lets input and rendering run first.
                                    this.Dispatcher.BeginInvoke(new Action(() =>
                                    {
                                        // Depths under 20 are drawn as released: the live key list
                                        // empties, the arrow and fill return to zero, and the
                                        // bottom zone goes back to the 500 default.
                                        if (currentDepth < 20) currentDepth = 0;

                                        if (currentDepth > 0)
                                        {
                                            string keyName = GetKeyString(currentKeyCode);
                                            // Codes that GetKeyString does not know give an empty
                                            // name and are not listed. A key already in the list
                                            // is not added twice.
                                            if (!string.IsNullOrEmpty(keyName) && !_liveKeys.Contains(keyName))
                                            {
                                                _liveKeys.Add(keyName);
                                            }

                                            // The arrow moves one unit per 100 depth, so a depth
                                            // of 3500 moves it 35.
                                            ArrowTransform.Y = currentDepth / 100.0;

                                            // Fill is clamped at full height, so a depth of 1750
                                            // fills 0.5 * 323 = 161.5, and anything over 3500
                                            // fills 323.
                                            double fillRatio = currentDepth / maxDepth;
                                            if (fillRatio > 1.0) fillRatio = 1.0;
                                            border_DepthMask.Height = fillRatio * 323.0;

                                            // The bottom zone is the key's deadzone plus 200. A
                                            // deadzone of 500 gives 700 / 3500 = 0.2, which is
                                            // 64.6 high. This is taller than the 46.1 drawn when
                                            // no key is pressed.
                                            double zoneRatio = (200 + currentDeadzone) / (double)maxDepth;

                                            if (zoneRatio > 1.0) zoneRatio = 1.0;

                                            rect_BottomDeadzone.Height = zoneRatio * 323.0;
                                        }
                                        else
                                        {
                                            if (_liveKeys.Count > 0) _liveKeys.Clear();
                                            ArrowTransform.Y = 0;
                                            border_DepthMask.Height = 0;

                                            rect_BottomDeadzone.Height = (defaultDeadzone / (double)maxDepth) * 323.0;
                                        }
                                    }), System.Windows.Threading.DispatcherPriority.Background);
                                }
                                catch (Exception uiEx)
                                {
                                    // A failure to post is logged and the loop carries on with the
                                    // next reading.
                                    DataCenter._MainWindow.ErrorLogMessagePrint("UI 更新錯誤: " + uiEx.Message);
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // An exception from the device calls ends the loop. The finally below runs on
                    // this path and on a normal exit.
                    DataCenter._MainWindow.ErrorLogMessagePrint("測試迴圈發生致命例外: " + ex.Message);
                }
                finally
                {
                    DataCenter._MainWindow.Device_Keyboard_Strike700.CloseTestInfo();
                }
            });
        }

        /// <summary>
        /// Maps the device's test key codes to display labels. Codes not listed, such as 6, 10 or
        /// 12, return an empty string, which the test painter skips.
        /// </summary>
        private string GetKeyString(byte keyCode)
        {
            switch (keyCode)
            {
                case 1: return "Esc";
                case 2: return "Tab";
                case 3: return "Caps Lock";
                case 4: return "Left Shift";
                case 5: return "Left Ctrl";
                case 7: return "1";
                case 8: return "Q";
                case 9: return "A";
                case 11: return "Left Win";
                case 13: return "2";
                case 14: return "W";
                case 15: return "S";
                case 16: return "Z";
                case 17: return "Left Alt";
                case 19: return "3";
                case 20: return "E";
                case 21: return "D";
                case 22: return "X";
                case 25: return "4";
                case 26: return "R";
                case 27: return "F";
                case 28: return "C";
                case 31: return "5";
                case 32: return "T";
                case 33: return "G";
                case 34: return "V";
                case 37: return "6";
                case 38: return "Y";
                case 39: return "H";
                case 40: return "B";
                case 41: return "Space";
                case 43: return "7";
                case 44: return "U";
                case 45: return "J";
                case 46: return "N";
                case 49: return "8";
                case 50: return "I";
                case 51: return "K";
                case 52: return "M";
                case 55: return "9";
                case 56: return "O";
                case 57: return "L";
                case 58: return ",";
                case 59: return "Right Alt";
                case 61: return "0";
                case 62: return "P";
                case 63: return ";";
                case 64: return ".";
                case 65: return "Fn";
                case 67: return "-";
                case 68: return "[";
                case 69: return "'";
                case 70: return "/";
                case 71: return "AI";
                case 73: return "=";
                case 74: return "]";
                case 76: return "Right Shift";
                case 77: return "Left";
                case 79: return "Back space";
                case 80: return "\\";
                case 81: return "Enter";
                case 82: return "Up";
                case 83: return "Down";
                case 85: return "Delete";
                case 86: return "Insert";
                case 87: return "Page Up";
                case 88: return "Page Down";
                case 89: return "Right";
                default: return "";
            }
        }
        #endregion
        #region TAB _ SETETING
        /// <summary>
        /// Shows the setting tab. The panels are set before the early return, so a repeated click
        /// still shows the right view. The device reads below happen only on the first entry.
        /// </summary>
        private void RaddioButton_Click_Setting(object sender, RoutedEventArgs e)
        {
            Group_Button_KeyMapping.Visibility = Visibility.Collapsed;
            Group_Button_Magnetic.Visibility = Visibility.Collapsed;
            Mapping_tab.Visibility = Visibility.Collapsed;
            Magnetic_tab.Visibility = Visibility.Collapsed;
            Setting_tab.Visibility = Visibility.Visible;
            Testing_tab.Visibility = Visibility.Collapsed;
            Keyboard_figure.Visibility = Visibility.Collapsed;
            img_key.Visibility = Visibility.Collapsed;

            Macro_Profile_Rename.Visibility = Visibility.Collapsed;

            // _isSettingMode is cleared by the mapping, magnetic and test tabs, so coming back
            // from them runs the test-mode shutdown again.
            if (_isSettingMode)
            {
                return;
            }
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

            // LED sleep time and polling rate are read from the device once per control instance.
            // The combo index is set straight from the PollingRate value, so the order of the
            // combo items must follow the device's numbering.
            if (_isFirstSetting)
            {
                DataCenter._MainWindow.Device_Keyboard_Strike700.GetLEDSleepMode();

                DataCenter._MainWindow.Device_Keyboard_Strike700.CurrentLEDOffTime = ConvertByteToMinutes(DataCenter._MainWindow.Device_Keyboard_Strike700.CurrentLEDOffTime_1, DataCenter._MainWindow.Device_Keyboard_Strike700.CurrentLEDOffTime_2);
                LEDOFFTime.Text = DataCenter._MainWindow.Device_Keyboard_Strike700.CurrentLEDOffTime.ToString();

                DataCenter._MainWindow.Device_Keyboard_Strike700.GetPollingRate();
                PollingRate_Combobox.SelectedIndex = DataCenter._MainWindow.Device_Keyboard_Strike700.PollingRate;

                Thread.Sleep(10);

                _isFirstSetting = false;
            }
        }
        #endregion

    }
}
