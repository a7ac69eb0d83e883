/*
 * Resets magnetic-switch settings for the selected keys, runs the two-step calibration overlay,
 * reads a key's stored values back into the sliders and RT checkboxes, and handles the hint,
 * DKS-depth and polling-rate controls. A reset sets the sliders to fixed values, rewrites groups 4
 * to 10 of each selected key in the current profile's JSON, sends the same values to the keyboard,
 * saves the JSON and then reloads the panel from that file. Calibration passes through three
 * handlers that share _calibRun and _isCalibrating: Calibrate starts a timed minimum stage, Start
 * polls raw readings on a worker thread, and Close clears the flag so the polling loop ends.
 */
using CS_CommonAPI;
using Microsoft.CSharp.RuntimeBinder;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Security.Cryptography;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Threading;


namespace UC_Gaming_Gear
{
    // ==========================================
    // UC_Keyboard_STRIKE700_UK.xaml.cs (UK/ISO 獨立物理檔)
    // ==========================================
    public partial class UC_Keyboard_STRIKE700_UK : UserControl
    {
        /// <summary>
        /// Puts every selected key back to press 2000, release 2000, RT press 300, RT release 300,
        /// deadzone 300 and top deadzone 0, with RT switched off. Keys are written one by one when
        /// a single key is selected and as stacked batch packets otherwise. The finally block hides
        /// the loading popup on every exit, including the early return when the profile file is
        /// missing.
        /// </summary>
        private async void Button_Magnetic_Reset_Key_Click(object sender, RoutedEventArgs e)
        {
            // With no key selected nothing is changed, and the popup is never shown.
            if (_currentSelectedCount == 0 || _currentSelectedTags.Count == 0) return;

            if (DataCenter._MainWindow.UI_Popup_LoadImage != null)
            {
                DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Visible;
            }

            // Yielding here lets the dispatcher draw the loading popup. The rest of the handler
            // runs on the UI thread, and the Thread.Sleep calls between device writes block it.
            await Task.Delay(30);

            try
            {
                // [核心防呆] 在組裝 Batch 指令前，強制把執行期的欄位數值與一鍵重置預設值重新索引，
                // 確保被使用者拖動過的 Slider 不會影響重置指令。
                int uiPress = 2000;
                int uiRelease = 2000;
                int uiRTPress = 300;
                int uiRTRelease = 300;
                int uiDeadzone = 300;
                int uiTopDeadzone = 0;

                // Each pair holds the low byte first: 2000 is 0x07D0 and is stored as {0xD0,
                // 0x07}, and 300 is 0x012C, stored as {0x2C, 0x01}. This is the same byte order as
                // the JSON strings written below.
                byte[] hexPress = new byte[] { 0xD0, 0x07 };    // 2000 -> 07 D0 (K_rt_actuation1)
                byte[] hexRelease = new byte[] { 0xD0, 0x07 };  // 2000 -> 07 D0 (K_rt_release1)
                byte[] hexRTPress = new byte[] { 0x2C, 0x01 };  // 300  -> 01 2C (K_rt_actuation2)
                byte[] hexRTRelease = new byte[] { 0x2C, 0x01 }; // 300  -> 01 2C (K_rt_release2)
                byte[] hexDeadzone = new byte[] { 0x2C, 0x01 };  // 300  -> 01 2C (K_Deadzone)
                byte[] hexTopDeadzone = new byte[] { 0x00, 0x00 }; // 0    -> 2Byte EMPTY

                // 陣列模式全面對齊
                PressTrigger_Slider.Value = uiPress;
                // The sliders are reset before the profile is checked, so they show the defaults
                // even when the method returns early without touching the device.
                ReleaseTrigger_Slider.Value = uiRelease;
                RTPressTrigger_Slider.Value = uiRTPress;
                RTReleaseTrigger_Slider.Value = uiRTRelease;
                Button_Deadzone_Slider.Value = uiDeadzone;
                Top_Deadzone_Slider.Value = uiTopDeadzone;

                // Unchecking both switches matches the RTToggle = false that is written to each
                // key's JSON entry below.
                if (CheckBox_RT_Switch != null) CheckBox_RT_Switch.IsChecked = false;
                if (CheckBox_ReleaseSwitch != null) CheckBox_ReleaseSwitch.IsChecked = false;

                int profIndex = DataCenter._MainWindow.Device_Keyboard_Strike700.CurrentProfile;
                string jsonPath = GetProfileJsonPath(profIndex);
                // A missing profile file ends the reset here, so no command reaches the keyboard.
                if (!File.Exists(jsonPath)) return;

                string jsonContent = File.ReadAllText(jsonPath);
                KeyboardProfile profileObj = Newtonsoft.Json.JsonConvert.DeserializeObject<KeyboardProfile>(jsonContent);
                bool isProfileModified = false;

                // Maps each key ID, parsed from its hex tag, to its mode byte with bit 7 cleared.
                // Only the single-key path reads this map.
                Dictionary<int, byte[]> rtModePayloadMap = new Dictionary<int, byte[]>();

                // 階段一：記憶體狀態同步 (含 DataGroups[4] 之 Bit 7 置零防呆強行寫入 JSON 與字典)
                foreach (string tagStr in _currentSelectedTags)
                {
                    // Keys are matched on the exact HardwareID string. A key with no matching
                    // entry, or with five or fewer groups, gets no map entry and no JSON change.
                    var unit = profileObj.Keys.FirstOrDefault(k => k.HardwareID == tagStr);
                    if (unit != null && unit.DataGroups != null && unit.DataGroups.Count > 4)
                    {
                        string keyCode4Str = unit.DataGroups[4].Trim();
                        // An empty group counts as 0. For example, "C5" parses to 0xC5, and 0xC5 &
                        // 0x7F = 0x45: bit 7, the bit the slider reader treats as the RT flag, is
                        // cleared and the low seven bits are kept.
                        byte curKeyCode4 = string.IsNullOrEmpty(keyCode4Str) ? (byte)0x00 : Convert.ToByte(keyCode4Str, 16);
                        byte clearedBit7 = (byte)(curKeyCode4 & 0x7F);
                        // The tag is read as hex, so "1A" becomes key ID 26.
                        int targetKeyID = Convert.ToInt32(tagStr, 16);

                        // 填充 Batch 狀態陣列：置位元第 7 位清為 0
                        rtModePayloadMap[targetKeyID] = new byte[] { clearedBit7 };

                        // 直接覆寫 JSON 實體快取，確保斷線重啟後永久保持防呆
                        unit.RTToggle = false;
                        // X2 writes two upper-case hex digits, for example "45".
                        // UpdateSlidersFromKey parses that form back.
                        unit.DataGroups[4] = clearedBit7.ToString("X2");
                        // Each value is stored as two space-separated bytes with the low byte
                        // first. The slider reader turns "D0 07" into 0xD0 | 0x07 << 8 = 2000.
                        unit.DataGroups[5] = "D0 07"; // Press
                        unit.DataGroups[6] = "D0 07"; // Release
                        unit.DataGroups[7] = "2C 01"; // RT Press
                        unit.DataGroups[8] = "2C 01"; // RT Release
                        unit.DataGroups[9] = "2C 01"; // Deadzone
                        unit.DataGroups[10] = "00 00"; // Top Deadzone
                        isProfileModified = true;
                    }
                }

                // 階段二：安全序列下發決策器 (Single vs Batch)
                if (_currentSelectedCount == 1)
                {
                    // For tags up to "FF", the byte converts implicitly to the same int key stored
                    // above. A larger tag makes Convert.ToByte throw, and the catch block logs the
                    // error.
                    byte targetByte = Convert.ToByte(_currentSelectedTags[0], 16);

                    // The mode byte is sent only when the key was found in the profile. The five
                    // trigger values below are sent either way.
                    if (rtModePayloadMap.ContainsKey(targetByte))
                    {
                        // The mode write goes first with a 20 ms pause after it. Then press,
                        // release, RT press, RT release and deadzone follow, with 10 ms between
                        // them.
                        DataCenter._MainWindow.Device_Keyboard_Strike700.SetOneMagnetic_Mode(targetByte, 0x01, false, rtModePayloadMap[targetByte][0]);
                        System.Threading.Thread.Sleep(20);
                    }

                    DataCenter._MainWindow.Device_Keyboard_Strike700.SetOneMagnetic_PressTrigger(targetByte, 0x01, hexPress[0], hexPress[1]);
                    System.Threading.Thread.Sleep(10);
                    DataCenter._MainWindow.Device_Keyboard_Strike700.SetOneMagnetic_ReleaseTrigger(targetByte, 0x01, hexRelease[0], hexRelease[1]);
                    System.Threading.Thread.Sleep(10);
                    DataCenter._MainWindow.Device_Keyboard_Strike700.SetOneMagnetic_RTPressTrigger(targetByte, 0x01, hexRTPress[0], hexRTPress[1]);
                    System.Threading.Thread.Sleep(10);
                    DataCenter._MainWindow.Device_Keyboard_Strike700.SetOneMagnetic_RTReleaseTrigger(targetByte, 0x01, hexRTRelease[0], hexRTRelease[1]);
                    System.Threading.Thread.Sleep(10);
                    DataCenter._MainWindow.Device_Keyboard_Strike700.SetOneMagnetic_ButtonDeadzone(targetByte, 0x01, hexDeadzone[0], hexDeadzone[1]);
                    System.Threading.Thread.Sleep(20);
                }
                else
                {
                    // The helper receives false and the selected tags. Its result is sent in fixed
                    // 56-byte packs.
                    byte[] rtModeMaskArray = GetStackedList_1Byte_FromJSON(false, _currentSelectedTags);
                    // Three packs start at offsets 0, 56 and 112, which covers 168 bytes. For a
                    // 130-byte array, pack 2 gets bytes 112 to 129 followed by 38 zero bytes. A
                    // pack whose offset lies past the end is sent as all zeros.
                    for (byte packID = 0; packID < 3; packID++)
                    {
                        byte[] subChunk = new byte[56];
                        int offset = packID * 56;
                        if (offset < rtModeMaskArray.Length)
                        {
                            int length = Math.Min(56, rtModeMaskArray.Length - offset);
                            Array.Copy(rtModeMaskArray, offset, subChunk, 0, length);
                        }

                        // [優化] 批次下發的 LP 位置標定，僅在最後一個 Pack (packID == 2) 的結尾掛載 0x01
                        byte lpMark = (byte)(packID == 2 ? 0x01 : 0x00);
                        // Each pack gets a 20 ms pause before the next one is written.
                        DataCenter._MainWindow.Device_Keyboard_Strike700.SetAllMagnetic_Mode(packID, lpMark, subChunk);
                        System.Threading.Thread.Sleep(20);
                    }

                    // Each stacked array is built from a JSON group index (5 to 9) and the
                    // matching reset value. The arrays are sent in the same order as on the
                    // single-key path, with 20 ms between settings.
                    byte[] pressArray = GetStackedList_2Byte_FromJSON(5, uiPress, _currentSelectedTags);
                    byte[] releaseArray = GetStackedList_2Byte_FromJSON(6, uiRelease, _currentSelectedTags);
                    byte[] rtPressArray = GetStackedList_2Byte_FromJSON(7, uiRTPress, _currentSelectedTags);
                    byte[] rtReleaseArray = GetStackedList_2Byte_FromJSON(8, uiRTRelease, _currentSelectedTags);
                    byte[] deadzoneArray = GetStackedList_2Byte_FromJSON(9, uiDeadzone, _currentSelectedTags);

                    ExecuteBatchSend_Sequence(pressArray, DataCenter._MainWindow.Device_Keyboard_Strike700.SetAllMagnetic_PressTrigger, 0x01);
                    System.Threading.Thread.Sleep(20);
                    ExecuteBatchSend_Sequence(releaseArray, DataCenter._MainWindow.Device_Keyboard_Strike700.SetAllMagnetic_ReleaseTrigger, 0x01);
                    System.Threading.Thread.Sleep(20);
                    ExecuteBatchSend_Sequence(rtPressArray, DataCenter._MainWindow.Device_Keyboard_Strike700.SetAllMagnetic_RTPressTrigger, 0x01);
                    System.Threading.Thread.Sleep(20);
                    ExecuteBatchSend_Sequence(rtReleaseArray, DataCenter._MainWindow.Device_Keyboard_Strike700.SetAllMagnetic_RTReleaseTrigger, 0x01);
                    System.Threading.Thread.Sleep(20);
                    ExecuteBatchSend_Sequence(deadzoneArray, DataCenter._MainWindow.Device_Keyboard_Strike700.SetAllMagnetic_ButtonDeadzone, 0x01);
                    System.Threading.Thread.Sleep(20);
                }

                if (isProfileModified)
                {
                    // The file is saved only after every device write has returned. An exception
                    // before this point skips the save, so the file keeps its old values even if
                    // some writes already reached the keyboard.
                    string updatedContent = Newtonsoft.Json.JsonConvert.SerializeObject(profileObj, Newtonsoft.Json.Formatting.Indented);
                    File.WriteAllText(jsonPath, updatedContent);
                }

                DataCenter._MainWindow.ProgramLogMessagePrint($"已重置 {_currentSelectedCount} 顆按鍵的磁軸，並安全關閉 RT。");

                // [優化 UX] 強制刷新底部磁軸面板 (防呆 RT 開關視覺脫鉤)，面板將停留在剛剛重置完的按鍵上
                string firstTag = _currentSelectedTags[0];
                // This re-reads the file that was just saved, so the panel shows the stored state
                // of the first selected key. If no key matched, the file was not rewritten, and
                // the sliders are overwritten with that key's old stored values.
                UpdateSlidersFromKey(firstTag);
            }
            catch (Exception ex)
            {
                // Any file, parse or device failure is logged by its message only. Changes already
                // made to the sliders and the device stay as they are.
                DataCenter._MainWindow.ErrorLogMessagePrint("重置磁軸設定錯誤: " + ex.Message);
            }
            finally
            {
                if (DataCenter._MainWindow.UI_Popup_LoadImage != null)
                {
                    DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Hidden;
                }
            }
        }

        /// <summary>
        /// Starts the first calibration step. It is refused entirely in dongle mode, and it is
        /// ignored while a Start polling loop is running. Minimum calibration is switched on for 2
        /// s and then off, and then maximum calibration is switched on and the Start button is
        /// enabled.
        /// </summary>
        private async void Button_Calibration_Click(object sender, RoutedEventArgs e)
        {
            if (DataCenter._MainWindow.Device_Keyboard_Strike700._is_dongle == true)
            {
                // Dongle 模式下完全禁止進入校準流程，物理徹底攔截
                return;
            }
            if (_isCalibrating) return;

            CalibrationInstructionOverlay.Visibility = Visibility.Visible;
            Btn_CalibStart.IsEnabled = false;

            // A missing resource yields null through the as cast, and the English text is used
            // instead.
            string waitStr = Application.Current.TryFindResource("T_String_STRIKE700_Calibration_Wait_2s") as string;
            Btn_CalibStart.Content = !string.IsNullOrEmpty(waitStr) ? waitStr : "Wait (2s)...";

            // Each click takes a new run number. Cancel, or a second Calibrate click within the 2
            // s, raises _calibRun, so this older continuation fails the check below and returns
            // without starting the maximum stage. Cancel has already switched both stages off.
            int run = ++_calibRun;
            DataCenter._MainWindow.Device_Keyboard_Strike700.SetMiniCalibration(0x01);
            await Task.Delay(2000);
            if (run != _calibRun) return;
            DataCenter._MainWindow.Device_Keyboard_Strike700.SetMiniCalibration(0x00);

            DataCenter._MainWindow.Device_Keyboard_Strike700.SetMaxCalibration(0x01);

            string startStr = Application.Current.TryFindResource("T_String_GamingGear_Start") as string;
            Btn_CalibStart.Content = !string.IsNullOrEmpty(startStr) ? startStr : "Start";
            Btn_CalibStart.IsEnabled = true;
        }

        /// <summary>
        /// Hides the instructions and bumps _calibRun so that a pending Calibrate continuation
        /// stops. It then sends 0x00 for both calibration stages.
        /// </summary>
        private void Btn_CalibCancel_Click(object sender, RoutedEventArgs e)
        {
            CalibrationInstructionOverlay.Visibility = Visibility.Hidden;
            _calibRun++;
            DataCenter._MainWindow.Device_Keyboard_Strike700.SetMiniCalibration(0x00);
            DataCenter._MainWindow.Device_Keyboard_Strike700.SetMaxCalibration(0x00);
        }

        /// <summary>
        /// Shows the full-screen key map and polls the keyboard on a pool thread until
        /// Btn_CloseOverlay_Click clears _isCalibrating. The await returns only after that.
        /// </summary>
        private async void Btn_CalibStart_Click(object sender, RoutedEventArgs e)
        {
            CalibrationInstructionOverlay.Visibility = Visibility.Hidden;
            CalibrationFullDisplay.Visibility = Visibility.Visible;
            _isCalibrating = true;

            // The 69 models are built once from the KeyMapping_UK arrays, all read at the same
            // index. Later runs only reset the colours, and ItemsSource is assigned only on the
            // first build.
            if (CalibKeysList.Count == 0)
            {
                for (int i = 0; i < 69; i++)
                {
                    // Only the entry named exactly "Enter" is flagged as the ISO Enter shape.
                    bool isEnterKey = KeyMapping_UK.KeyNames[i] == "Enter";

                    CalibKeysList.Add(new CalibKeyModel
                    {
                        KeyName = KeyMapping_UK.KeyNames[i],
                        RawId = KeyMapping_UK.RawIds[i],
                        X = KeyMapping_UK.KeyXPositions[i],
                        Y = KeyMapping_UK.KeyYPositions[i],
                        Width = KeyMapping_UK.KeyWidths[i],
                        Height = KeyMapping_UK.KeyHeights[i],
                        BgColor = "Transparent",
                        TextColor = "Transparent",
                        IsIsoEnter = isEnterKey
                    });
                }
                ic_CalibKeys.ItemsSource = CalibKeysList;
            }
            else
            {
                foreach (var key in CalibKeysList)
                {
                    key.BgColor = "Transparent";
                    key.TextColor = "Transparent";
                }
            }

            await Task.Run(() =>
            {
                // The set is local to this run, so each key is highlighted at most once per run,
                // and a new Start begins with an empty set.
                HashSet<byte> alreadyTriggered = new HashSet<byte>();
                while (_isCalibrating)
                {
                    // Four requests of 32 keys each cover IDs 0 to 127, where key = pollByte * 32
                    // + i. For example, pollByte 2 and i 5 give key 69.
                    for (byte pollByte = 0; pollByte <= 0x03; pollByte++)
                    {
                        byte[] pollReport = DataCenter._MainWindow.Device_Keyboard_Strike700.GetPollingCalibration(pollByte);
                        // A full report is needed because the last value read ends at index 2 + 31
                        // * 2 = 64. Null or shorter reports are skipped.
                        if (pollReport != null && pollReport.Length >= 65)
                        {
                            for (int i = 0; i < 32; i++)
                            {
                                int key = (pollByte * 32 + i);
                                // Index 0 is skipped, and each value is two bytes, low byte at 1 +
                                // 2i and high byte at 2 + 2i. Because << binds tighter than |,
                                // bytes E4 and 0C give 0x0CE4 = 3300.
                                int mv = pollReport[2 + i * 2] << 8 | pollReport[1 + i * 2];

                                // A reading of 3300 or more counts as the key being pressed.
                                if (mv >= 3300)
                                {
                                    byte triggeredId = (byte)key;
                                    if (!alreadyTriggered.Contains(triggeredId))
                                    {
                                        alreadyTriggered.Add(triggeredId);
                                        // The loop runs off the UI thread, so the models are
                                        // changed through the dispatcher. An ID without a model is
                                        // still added to the set and is never looked up again.
                                        Application.Current.Dispatcher.Invoke(() =>
                                        {
                                            var targetKey = CalibKeysList.FirstOrDefault(k => k.RawId == triggeredId);
                                            if (targetKey != null)
                                            {
                                                targetKey.BgColor = "#993D40D6";
                                                targetKey.TextColor = "White";
                                            }
                                        });
                                    }
                                }
                            }
                        }
                    }
                    // _isCalibrating is checked only between full sweeps, so one more sweep may
                    // run after Close.
                    Thread.Sleep(300);
                }
            });
        }

        /// <summary>
        /// Clearing the flag ends the Start polling loop, and the maximum calibration stage is
        /// switched off.
        /// </summary>
        private void Btn_CloseOverlay_Click(object sender, RoutedEventArgs e)
        {
            _isCalibrating = false;
            CalibrationFullDisplay.Visibility = Visibility.Hidden;
            DataCenter._MainWindow.Device_Keyboard_Strike700.SetMaxCalibration(0x00);
            DataCenter._MainWindow.ProgramLogMessagePrint("校準已結束，返回主介面。");
        }

        /// <summary>
        /// Loads the current profile from disk and finds the key by its exact tag. RT counts as on
        /// when bit 7 of group 4 is set; for example, "85" is on. The separate release is on when
        /// the trimmed group 7 and group 8 strings differ, compared as raw text. Nothing changes if
        /// the file is missing or the key has 10 or fewer groups.
        /// </summary>
        private void UpdateSlidersFromKey(string targetTag)
        {
            string profilePath = GetProfileJsonPath(DataCenter._MainWindow.Device_Keyboard_Strike700.CurrentProfile);
            if (!File.Exists(profilePath)) return;

            try
            {
                string jsonContent = File.ReadAllText(profilePath);
                KeyboardProfile profileObj = Newtonsoft.Json.JsonConvert.DeserializeObject<KeyboardProfile>(jsonContent);
                KeyUnit unit = profileObj.Keys.FirstOrDefault(k => k.HardwareID == targetTag);

                if (unit != null && unit.DataGroups.Count > 10)
                {
                    // A value of two space-separated bytes is low byte first, so "2C 01" gives 300,
                    // the same value the reset puts on the slider.
                    Func<string, double> parseHex = (str) =>
                    {
                        string[] parts = str.Trim().Split(' ');
                        if (parts.Length == 2) return Convert.ToByte(parts[0], 16) | (Convert.ToByte(parts[1], 16) << 8);
                        // Any other shape is parsed as one hex number, so "7D0" gives 2000.
                        return (double)Convert.ToInt32(str.Trim(), 16);
                    };

                    string keyCode4Str = unit.DataGroups[4].Trim();
                    byte curKeyCode4 = string.IsNullOrEmpty(keyCode4Str) ? (byte)0x00 : Convert.ToByte(keyCode4Str, 16);
                    bool isRT_On = ((curKeyCode4 & 0x80) != 0);

                    string strRTPress = unit.DataGroups[7].Trim();
                    string strRTRelease = unit.DataGroups[8].Trim();
                    bool isRelease_On = (strRTPress != strRTRelease);

                    // The checkboxes and grid enabling are set before the slider values.
                    UpdateRT_UI_State(isRT_On, isRelease_On);

                    PressTrigger_Slider.Value = parseHex(unit.DataGroups[5]);
                    ReleaseTrigger_Slider.Value = parseHex(unit.DataGroups[6]);
                    RTPressTrigger_Slider.Value = parseHex(unit.DataGroups[7]);
                    RTReleaseTrigger_Slider.Value = parseHex(unit.DataGroups[8]);
                    Button_Deadzone_Slider.Value = parseHex(unit.DataGroups[9]);
                    Top_Deadzone_Slider.Value = parseHex(unit.DataGroups[10]);
                }
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint("UpdateSlidersFromKey 讀取失敗: " + ex.Message);
            }
        }

        /// <summary>
        /// RT press is usable only with RT on, RT release only when both flags are on, and standard
        /// release only with RT off. The release checkbox can be toggled only while RT is on.
        /// </summary>
        private void UpdateRT_UI_State(bool isRT_On, bool isRelease_On)
        {
            CheckBox_RT_Switch.IsChecked = isRT_On;
            CheckBox_ReleaseSwitch.IsChecked = isRelease_On;
            if (Grid_RTPress != null) Grid_RTPress.IsEnabled = isRT_On;
            if (Grid_RTRelease != null) Grid_RTRelease.IsEnabled = (isRT_On && isRelease_On);
            if (Grid_StandardRelease != null) Grid_StandardRelease.IsEnabled = !isRT_On;

            // 鎖定雙擊 checkbox 切換死結
            CheckBox_ReleaseSwitch.IsEnabled = isRT_On;
        }

        /// <summary>
        /// Moves the hint by its margin in its parent's coordinates so its right edge lines up with
        /// the button's right edge, 20 below the button. For example, a button at X 500 with width
        /// 40 and a hint of width 300 gives a left margin of 240.
        /// </summary>
        private void Btn_RTStab_Notice_MouseEnter(object sender, MouseEventArgs e)
        {
            Button btn = sender as Button;
            FrameworkElement parent = RTStab_Hint.Parent as FrameworkElement;
            if (btn != null && parent != null && RTStab_Hint != null)
            {
                Point pt = btn.TranslatePoint(new Point(0, 0), parent);
                double newX = pt.X + btn.ActualWidth - RTStab_Hint.Width;
                double newY = pt.Y + btn.ActualHeight + 20;
                RTStab_Hint.Margin = new Thickness(newX, newY, 0, 0);
                RTStab_Hint.Visibility = Visibility.Visible;
            }
        }

        private void Btn_RTStab_Notice_MouseLeave(object sender, MouseEventArgs e)
        {
            if (RTStab_Hint != null)
                RTStab_Hint.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Aligns the hint's left edge with the button, 20 below it, and caps the left margin at
        /// 2000.
        /// </summary>
        private void Btn_AntiAccidental_Notice_MouseEnter(object sender, MouseEventArgs e)
        {
            Button btn = sender as Button;
            FrameworkElement parent = AntiAccidental_Hint.Parent as FrameworkElement;
            if (btn != null && parent != null && AntiAccidental_Hint != null)
            {
                Point pt = btn.TranslatePoint(new Point(0, 0), parent);
                double newX = pt.X;
                if (newX > 2000) newX = 2000;
                double newY = pt.Y + btn.ActualHeight + 20;
                AntiAccidental_Hint.Margin = new Thickness(newX, newY, 0, 0);
                AntiAccidental_Hint.Visibility = Visibility.Visible;
            }
        }

        private void Btn_AntiAccidental_Notice_MouseLeave(object sender, MouseEventArgs e)
        {
            if (AntiAccidental_Hint != null)
                AntiAccidental_Hint.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Aligns the hint's left edge with the button, 20 below it, with no cap.
        /// </summary>
        private void Btn_RapidTrigger_Notice_MouseEnter(object sender, MouseEventArgs e)
        {
            Button btn = sender as Button;
            FrameworkElement parent = RapidTrigger_Hint.Parent as FrameworkElement;
            if (btn != null && parent != null && RapidTrigger_Hint != null)
            {
                Point pt = btn.TranslatePoint(new Point(0, 0), parent);
                double newX = pt.X;
                double newY = pt.Y + btn.ActualHeight + 20;
                RapidTrigger_Hint.Margin = new Thickness(newX, newY, 0, 0);
                RapidTrigger_Hint.Visibility = Visibility.Visible;
            }
        }

        private void Btn_RapidTrigger_Notice_MouseLeave(object sender, MouseEventArgs e)
        {
            if (RapidTrigger_Hint != null)
                RapidTrigger_Hint.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Opens the DKS depth panel. The slider value is cut to an int and split into the low and
        /// high bytes, so 1250 gives 0xE2 and 0x04. The label rounds down to a multiple of 10 and
        /// divides by 1000, so 1257 shows "1.25mm". The value is kept so that Cancel can restore
        /// it.
        /// </summary>
        private void Button_DKS_Slider_Click(object sender, RoutedEventArgs e)
        {
            int hexVal = (int)DKS_Slider.Value;
            float mmVal = ((float)(DKS_Slider.Value - DKS_Slider.Value % 10) / 1000);
            _backupDKSSliderValue = DKS_Slider.Value;

            DataCenter._MainWindow.Device_Keyboard_Strike700.PressDeep_L = (byte)(hexVal & 0xFF);
            DataCenter._MainWindow.Device_Keyboard_Strike700.PressDeep_H = (byte)((hexVal >> 8) & 0xFF);

            if (DKS_Slider_TextBlock != null)
                DKS_Slider_TextBlock.Text = string.Format("{0}mm", mmVal);

            if (DKSSlider != null)
                DKSSlider.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Puts back the slider value saved when the panel was opened.
        /// </summary>
        private void Button_DKS_Slider_Cancel_Click(object sender, RoutedEventArgs e)
        {
            DKS_Slider.Value = _backupDKSSliderValue;
            DKSSlider.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Only hides the panel. The depth bytes were already set when the panel opened.
        /// </summary>
        private void Button_DKS_Slider_Apply_Click(object sender, RoutedEventArgs e)
        {
            DKSSlider.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Places the hint just past the button's right edge, 50 below its top, with the left
        /// margin capped at 2100.
        /// </summary>
        private void Btn_DKS_Notice_MouseEnter(object sender, MouseEventArgs e)
        {
            Button btn = sender as Button;
            FrameworkElement parent = DKS_Hint.Parent as FrameworkElement;
            if (btn != null && parent != null && DKS_Hint != null)
            {
                Point pt = btn.TranslatePoint(new Point(0, 0), parent);
                double newX = pt.X + btn.ActualWidth;
                double newY = pt.Y + 50;
                if (newX > 2100) newX = 2100;
                DKS_Hint.Margin = new Thickness(newX, newY, 0, 0);
                DKS_Hint.Visibility = Visibility.Visible;
            }
        }

        private void Btn_DKS_Notice_MouseLeave(object sender, MouseEventArgs e)
        {
            if (DKS_Hint != null)
                DKS_Hint.Visibility = Visibility.Hidden;
        }

        private void Btn_DKS_Slider_Notice_MouseEnter(object sender, MouseEventArgs e)
        {
            if (DKS_Slider_Hint_Popup != null) DKS_Slider_Hint_Popup.IsOpen = true;
        }

        private void Btn_DKS_Slider_Notice_MouseLeave(object sender, MouseEventArgs e)
        {
            if (DKS_Slider_Hint_Popup != null) DKS_Slider_Hint_Popup.IsOpen = false;
        }

        private void Btn_Deadzone_Notice_MouseEnter(object sender, MouseEventArgs e)
        {
            if (Deadzone_Hint_Popup != null) Deadzone_Hint_Popup.IsOpen = true;
        }

        private void Btn_Deadzone_Notice_MouseLeave(object sender, MouseEventArgs e)
        {
            if (Deadzone_Hint_Popup != null) Deadzone_Hint_Popup.IsOpen = false;
        }

        /// <summary>
        /// Reads the rate from the device and uses PollingRate directly as the list index, so the
        /// list items must follow the device's value order.
        /// </summary>
        private void GetPollingRate_Click(object sender, RoutedEventArgs e)
        {
            DataCenter._MainWindow.Device_Keyboard_Strike700.GetPollingRate();
            PollingRate_Combobox.SelectedIndex = DataCenter._MainWindow.Device_Keyboard_Strike700.PollingRate;
        }

        /// <summary>
        /// Stores the selected index as the device value, sends it, and logs the item's text, or
        /// "Error" when the content is null.
        /// </summary>
        private void Combobox_PollingRate_Change(object sender, RoutedEventArgs e)
        {
             if (PollingRate_Combobox.SelectedItem is ComboBoxItem selectedItem)
            {
                DataCenter._MainWindow.Device_Keyboard_Strike700.PollingRate =
                    (byte)PollingRate_Combobox.SelectedIndex;
                DataCenter._MainWindow.Device_Keyboard_Strike700.SetPollingRate(
                    DataCenter._MainWindow.Device_Keyboard_Strike700.PollingRate);
                string selectParam = selectedItem.Content?.ToString() ?? "Error";
                DataCenter._MainWindow.ProgramLogMessagePrint($"切換PollingRate至: {selectParam}");
            }
        }
    }
}
