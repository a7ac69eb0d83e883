/*
 * Backs the STRIKE700 keyboard page's magnetic-switch tools: a reset that writes default trigger
 * values for the selected keys, a two-stage calibration flow, hover hints, the DKS depth panel and
 * the polling-rate picker. The reset edits the current profile's JSON in memory, sends the same
 * defaults to the device, saves the JSON, then calls UpdateSlidersFromKey to reload the panel from
 * the saved file. Calibration shares the _isCalibrating flag across handlers.
 * Button_Calibration_Click starts the minimum stage. Btn_CalibStart_Click starts a background
 * polling loop. Btn_CloseOverlay_Click clears the flag to end that loop. Most handlers reach the
 * device through DataCenter._MainWindow.Device_Keyboard_Strike700.
 */
using static UC_Gaming_Gear.UC_Keyboard_STRIKE700_UK;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Newtonsoft.Json;
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using System.Threading.Tasks;
using Color = System.Windows.Media.Color;
using ColorConverter = System.Windows.Media.ColorConverter;
using Colors = System.Windows.Media.Colors;
using FontFamily = System.Windows.Media.FontFamily;
using Point = System.Windows.Point;
using Brush = System.Windows.Media.Brush;
using Application = System.Windows.Application;
using Image = System.Windows.Controls.Image;

namespace UC_Gaming_Gear
{
    public partial class UC_Keyboard_STRIKE700 : UserControl
    {
        /// <summary>
        /// Resets every selected key to fixed magnetic defaults and turns Rapid Trigger off for
        /// each one. It does nothing when nothing is selected. A single key gets one command per
        /// setting. Several keys get stacked batch payloads.
        /// </summary>
        private async void Button_Magnetic_Reset_Key_Click(object sender, RoutedEventArgs e)
        {
            if (_currentSelectedCount == 0 || _currentSelectedTags.Count == 0)
                return;

            // 顯示 Loading
            if (DataCenter._MainWindow.UI_Popup_LoadImage != null)
                DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Visible;
            // The short await lets WPF draw the loading popup before the handler runs its
            // synchronous file and HID work.
            await Task.Delay(30);

            // Every exit from here, including the early return when the profile file is missing,
            // passes through the finally block that hides the loading popup.
            try
            {
                // ==========================================
                // 1. 設定重置的目標參數 (UI 數值)
                // ==========================================
                int targetPress = 2000;    // D0 07
                // These UI values match the byte pairs below read little-endian: D0 07 is 0x07D0,
                // which is 2000, and 2C 01 is 0x012C, which is 300.
                int targetRelease = 2000;  // D0 07
                int targetRTPress = 300;   // 2C 01
                int targetRTRelease = 300; // Apply 放開不觸發: 2C 01
                int targetDead = 300;      // 2C 01
                int targetTop = 0;         // 00 00

                // HID 封包 Byte 陣列定義
                byte[] pressBytes = new byte[] { 0xD0, 0x07 };
                // Each pair is low byte then high byte. The SetOneMagnetic_* calls take them in
                // that order.
                byte[] releaseBytes = new byte[] { 0xD0, 0x07 };
                byte[] rtPressBytes = new byte[] { 0x2C, 0x01 };
                byte[] rtReleaseBytes = new byte[] { 0x2C, 0x01 };
                // The single-key path sends this one pair for the button deadzone. The top
                // deadzone value is only written to the slider and the JSON here.
                byte[] deadTopBytes = new byte[] { 0x2C, 0x01 };

                // 更新左側滑桿視覺
                PressTrigger_Slider.Value = targetPress;
                // The sliders are set before the profile file is checked, so the panel shows the
                // defaults even if the method returns at the File.Exists test.
                ReleaseTrigger_Slider.Value = targetRelease;
                RTPressTrigger_Slider.Value = targetRTPress;
                RTReleaseTrigger_Slider.Value = targetRTRelease;
                Button_Deadzone_Slider.Value = targetDead;
                Top_Deadzone_Slider.Value = targetTop;

                // 雙按鈕 UI
                if (CheckBox_RT_Switch != null) CheckBox_RT_Switch.IsChecked = false;
                if (CheckBox_ReleaseSwitch != null) CheckBox_ReleaseSwitch.IsChecked = false;

                // The profile JSON is loaded fresh on each reset and written back at the end only
                // if at least one key was changed.
                string fullPath = GetProfileJsonPath(DataCenter._MainWindow.Device_Keyboard_Strike700.CurrentProfile);
                if (!File.Exists(fullPath)) return;

                string json = File.ReadAllText(fullPath);
                KeyboardProfile profiles = JsonConvert.DeserializeObject<KeyboardProfile>(json);

                bool isJsonDirty = false;
                // Maps each key's numeric hardware id to its new one-byte mode. The single-key
                // path uses it to decide whether to send a mode command.
                Dictionary<int, byte[]> modezListforMultiSend = new Dictionary<int, byte[]>();

                // ==========================================
                // 2. 更新 JSON 記憶體與 RT 清理
                // ==========================================
                foreach (string tagStr in _currentSelectedTags)
                {
                    // Selected tags are matched to profile keys by an exact string compare with
                    // HardwareID. A tag with no match is skipped and gets no JSON change.
                    var keyUnit = profiles.Keys.FirstOrDefault(k => k.HardwareID == tagStr);
                    if (keyUnit != null && keyUnit.DataGroups != null && keyUnit.DataGroups.Count > 4)
                    {
                        // DataGroups[4] holds the mode byte as hex text. An empty string counts as
                        // mode 0.
                        string modeStr = keyUnit.DataGroups[4].Trim();
                        int modeVal = !string.IsNullOrEmpty(modeStr) ? Convert.ToByte(modeStr, 16) : 0;
                        // Clearing bit 0x80 turns RT off and keeps the other mode bits. For
                        // example 0x83 becomes 0x03. UpdateSlidersFromKey reads this same bit as
                        // the RT state.
                        byte newMode = (byte)(modeVal & ~0x80);

                        // Tags are hex strings, so "1A" gives raw id 26.
                        int rawId = Convert.ToInt32(tagStr, 16);
                        modezListforMultiSend[rawId] = new byte[] { newMode };

                        keyUnit.RTToggle = false;
                        keyUnit.DataGroups[4] = newMode.ToString("X2");
                        // Columns 5 to 10 get the same little-endian strings as the byte arrays
                        // above: press, release, RT press, RT release, button deadzone and top
                        // deadzone.
                        keyUnit.DataGroups[5] = "D0 07";
                        keyUnit.DataGroups[6] = "D0 07";
                        keyUnit.DataGroups[7] = "2C 01";
                        keyUnit.DataGroups[8] = "2C 01";
                        keyUnit.DataGroups[9] = "2C 01"; 
                        keyUnit.DataGroups[10] = "00 00"; 

                        isJsonDirty = true;
                    }
                }

                // ==========================================
                // 3. 批次下發 Payload
                // ==========================================
                
                // 單顆按鍵處理
                if (_currentSelectedCount == 1)
                {
                    // A tag above "FF" makes Convert.ToByte throw an OverflowException. The catch
                    // block then logs it.
                    byte rawId = Convert.ToByte(_currentSelectedTags[0], 16);

                    // The byte id widens to int for the lookup. The mode is sent only if the key
                    // was found in the profile, but the trigger values below are always sent.
                    if (modezListforMultiSend.ContainsKey(rawId))
                    {
                        DataCenter._MainWindow.Device_Keyboard_Strike700.SetOneMagnetic_Mode(rawId, 1, false, modezListforMultiSend[rawId][0]);
                        // These sleeps put a gap between HID writes. They run on the UI thread,
                        // which stays blocked until the sequence ends.
                        Thread.Sleep(20);
                    }

                    DataCenter._MainWindow.Device_Keyboard_Strike700.SetOneMagnetic_PressTrigger(rawId, 1, pressBytes[0], pressBytes[1]);
                    Thread.Sleep(10);

                    DataCenter._MainWindow.Device_Keyboard_Strike700.SetOneMagnetic_ReleaseTrigger(rawId, 1, releaseBytes[0], releaseBytes[1]);
                    Thread.Sleep(10);

                    DataCenter._MainWindow.Device_Keyboard_Strike700.SetOneMagnetic_RTPressTrigger(rawId, 1, rtPressBytes[0], rtPressBytes[1]);
                    Thread.Sleep(10);

                    DataCenter._MainWindow.Device_Keyboard_Strike700.SetOneMagnetic_RTReleaseTrigger(rawId, 1, rtReleaseBytes[0], rtReleaseBytes[1]);
                    Thread.Sleep(10);

                    DataCenter._MainWindow.Device_Keyboard_Strike700.SetOneMagnetic_ButtonDeadzone(rawId, 1, deadTopBytes[0], deadTopBytes[1]);
                    Thread.Sleep(20);
                }
                // 多顆按鍵處理
                else
                {
                    // Builds the stacked mode payload for the selected keys and passes false as
                    // its first argument.
                    byte[] stackedModeBytes = GetStackedList_1Byte_FromJSON(false, _currentSelectedTags);

                    // The mode payload always goes out as three 56-byte chunks, 168 bytes in all,
                    // and any unused bytes stay zero. A 128-byte payload, for example, fills chunk
                    // 0 with bytes 0–55 and chunk 1 with 56–111. Chunk 2 gets 112–127 followed by
                    // 40 zeros.
                    for (int chunk = 0; chunk < 3; chunk++)
                    {
                        byte[] stackedModeBytesChunk = new byte[56];
                        int startIdx = chunk * 56;
                        // This check keeps a short payload from giving Array.Copy a negative
                        // length. The chunk past the end is then sent as all zeros.
                        if (startIdx < stackedModeBytes.Length)
                        {
                            int length = Math.Min(56, stackedModeBytes.Length - startIdx);
                            Array.Copy(stackedModeBytes, startIdx, stackedModeBytesChunk, 0, length);
                        }
                        // Only the third chunk carries the final flag 1.
                        byte isFinal = (byte)(chunk == 2 ? 1 : 0);
                        DataCenter._MainWindow.Device_Keyboard_Strike700.SetAllMagnetic_Mode((byte)chunk, isFinal, stackedModeBytesChunk);
                        Thread.Sleep(20);
                    }

                    // Each call gets the DataGroups column index and the reset value for that
                    // column, in the same column order the JSON update uses.
                    byte[] pressPayload = GetStackedList_2Byte_FromJSON(5, targetPress, _currentSelectedTags);
                    byte[] releasePayload = GetStackedList_2Byte_FromJSON(6, targetRelease, _currentSelectedTags);
                    byte[] rtPressPayload = GetStackedList_2Byte_FromJSON(7, targetRTPress, _currentSelectedTags);
                    byte[] rtReleasePayload = GetStackedList_2Byte_FromJSON(8, targetRTRelease, _currentSelectedTags);
                    
                    // 提取死區數據
                    byte[] deadTopPayload = GetStackedList_2Byte_FromJSON(9, targetDead, _currentSelectedTags);

                    // Each batch is sent through the matching SetAllMagnetic_* method, in the same
                    // order as the single-key path: press, release, RT press, RT release,
                    // deadzone.
                    ExecuteBatchSend_Sequence(pressPayload, DataCenter._MainWindow.Device_Keyboard_Strike700.SetAllMagnetic_PressTrigger, 1);
                    Thread.Sleep(20);
                    ExecuteBatchSend_Sequence(releasePayload, DataCenter._MainWindow.Device_Keyboard_Strike700.SetAllMagnetic_ReleaseTrigger, 1);
                    Thread.Sleep(20);
                    ExecuteBatchSend_Sequence(rtPressPayload, DataCenter._MainWindow.Device_Keyboard_Strike700.SetAllMagnetic_RTPressTrigger, 1);
                    Thread.Sleep(20);
                    ExecuteBatchSend_Sequence(rtReleasePayload, DataCenter._MainWindow.Device_Keyboard_Strike700.SetAllMagnetic_RTReleaseTrigger, 1);
                    Thread.Sleep(20);
                    ExecuteBatchSend_Sequence(deadTopPayload, DataCenter._MainWindow.Device_Keyboard_Strike700.SetAllMagnetic_ButtonDeadzone, 1);
                    Thread.Sleep(20);
                }

                // ==========================================
                // 4. 儲存 JSON
                // ==========================================
                if (isJsonDirty)
                {
                    // The whole profile is written back with indented formatting, which replaces
                    // the file's contents.
                    string newJson = JsonConvert.SerializeObject(profiles, Formatting.Indented);
                    File.WriteAllText(fullPath, newJson);
                }

                DataCenter._MainWindow.ProgramLogMessagePrint($"已重置 {_currentSelectedCount} 顆按鍵的磁軸，並安全關閉 RT。");

                // ==========================================
                // 以第一顆選取的按鍵更新 UI
                // ==========================================
                string editTargetTag = _currentSelectedTags[0];
                // This reloads the sliders and both toggles from the file just saved, using the
                // first selected tag. It brings the checkboxes and enabled grids in line with the
                // reset.
                UpdateSlidersFromKey(editTargetTag);
            }
            catch (Exception ex)
            {
                // Any failure, from JSON parsing through hex conversion to HID calls, is logged by
                // message only. JSON edits made before the failure are not saved.
                DataCenter._MainWindow.ErrorLogMessagePrint($"重置磁軸設定錯誤: {ex.Message}");
            }
            finally
            {
                if (DataCenter._MainWindow.UI_Popup_LoadImage != null)
                    DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Collapsed;
            }
        }
        /// <summary>
        /// Starts the first calibration stage. It is ignored on a dongle connection and while a
        /// polling run is active. The minimum stage runs for a fixed 2 seconds, then the maximum
        /// stage is enabled.
        /// </summary>
        private async void Button_Calibration_Click(object sender, RoutedEventArgs e)
        {
            if (DataCenter._MainWindow.Device_Keyboard_Strike700._is_dongle) return;
            
        // _isCalibrating is set by Btn_CalibStart_Click and cleared by Btn_CloseOverlay_Click, so
        // the instructions cannot be reopened while the polling loop runs.
        if (_isCalibrating) return;

        CalibrationInstructionOverlay.Visibility = Visibility.Visible;
        // Start stays disabled until the 2-second minimum stage ends, so polling cannot begin
        // early.
        Btn_CalibStart.IsEnabled = false;
        // 動態更新倒數字串
        string waitText = Application.Current.TryFindResource("T_String_STRIKE700_Calibration_Wait_2s") as string;
        Btn_CalibStart.Content = !string.IsNullOrEmpty(waitText) ? waitText : "Wait (2s)...";

        // Mode 1 starts the stage and mode 0 ends it. The await keeps the UI responsive during the
        // wait.
        DataCenter._MainWindow.Device_Keyboard_Strike700.SetMiniCalibration(1);
        await Task.Delay(2000);
        DataCenter._MainWindow.Device_Keyboard_Strike700.SetMiniCalibration(0);
        // If Btn_CalibCancel_Click hid the overlay during the wait, the maximum stage is not
        // started.
        if (CalibrationInstructionOverlay.Visibility == Visibility.Visible)
            DataCenter._MainWindow.Device_Keyboard_Strike700.SetMaxCalibration(1);
        
        string startText = Application.Current.TryFindResource("T_String_GamingGear_Start") as string;
        Btn_CalibStart.Content = !string.IsNullOrEmpty(startText) ? startText : "Start";
        Btn_CalibStart.IsEnabled = true;
        }

        /// <summary>
        /// Hides the instructions and turns off both calibration stages. This also covers a cancel
        /// that comes during the 2-second wait.
        /// </summary>
        private void Btn_CalibCancel_Click(object sender, RoutedEventArgs e)
        {
        CalibrationInstructionOverlay.Visibility = Visibility.Collapsed;
        DataCenter._MainWindow.Device_Keyboard_Strike700.SetMiniCalibration(0);
        DataCenter._MainWindow.Device_Keyboard_Strike700.SetMaxCalibration(0);
        }

        /// <summary>
        /// Shows the full calibration view and polls key travel in the background until the overlay
        /// is closed. A key is highlighted once its reading reaches the threshold.
        /// </summary>
        private async void Btn_CalibStart_Click(object sender, RoutedEventArgs e)
        {
        CalibrationInstructionOverlay.Visibility = Visibility.Collapsed;
        CalibrationFullDisplay.Visibility = Visibility.Visible;
        _isCalibrating = true;

        // The 68 key models are built from the parallel KeyMapping arrays only on the first run.
        // Later runs clear the highlights on the existing models, which keeps the same
        // ItemsSource.
        if (CalibKeysList.Count == 0)
        {
            for (int i = 0; i < 68; i++)
            {
                CalibKeysList.Add(new CalibKeyModel
                {
                    KeyName = KeyMapping.KeyNames[i], RawId = KeyMapping.RawIds[i],
                    X = KeyMapping.KeyXPositions[i], Y = KeyMapping.KeyYPositions[i],
                    Width = KeyMapping.KeyWidths[i], Height = KeyMapping.KeyHeights[i],
                    BgColor = "Transparent", TextColor = "Transparent"
                });
            }
            ic_CalibKeys.ItemsSource = CalibKeysList;
        }
        else
        {
            foreach (var k in CalibKeysList) { k.BgColor = "Transparent"; k.TextColor = "Transparent"; }
        }

        // The polling loop runs on a thread-pool thread so the await does not block the UI. The
        // handler finishes when _isCalibrating turns false.
        await Task.Run(() =>
        {
            // The set is created per run, so each key is highlighted at most once per session.
            HashSet<int> triggeredKeys = new HashSet<int>();
            while (_isCalibrating)
            {
                // Four batches of 32 readings cover raw ids 0 to 127. A null or short reply makes
                // that batch be skipped for this round.
                for (byte batch = 0; batch < 4; batch++)
                {
                    byte[] rawData = DataCenter._MainWindow.Device_Keyboard_Strike700.GetPollingCalibration(batch);
                    if (rawData == null || rawData.Length < 65) continue;

                    for (int i = 0; i < 32; i++)
                    {
                        int currentRawId = batch * 32 + i;
                        // Each reading is two bytes after a one-byte lead-in, low byte first.
                        // Entry i uses bytes 1+2i and 2+2i, so the bytes E4 0C give 0x0CE4, which
                        // is 3300, and mark the key.
                        int rawValue = rawData[2 + i * 2] << 8 | rawData[1 + i * 2];
                        if (rawValue >= 3300)
                        {
                            // currentRawId never exceeds 127, so it fits in a byte and matches the
                            // byte RawId on the models.
                            byte triggeredId = (byte)currentRawId;
                            if (!triggeredKeys.Contains(triggeredId))
                            {
                                triggeredKeys.Add(triggeredId);
                                // CalibKeysList is bound to the UI, so its models are changed
                                // through the dispatcher. A raw id with no model is ignored.
                                Application.Current.Dispatcher.Invoke(() =>
                                {
                                    var matchedKey = CalibKeysList.FirstOrDefault(k => k.RawId == triggeredId);
                                    if (matchedKey != null) { matchedKey.BgColor = "#993D40D6"; matchedKey.TextColor = "White"; }
                                });
                            }
                        }
                    }
                }
                // One round polls all four batches, then waits 300 ms. After _isCalibrating is
                // cleared, the loop can still finish its current round.
                Thread.Sleep(300);
            }
        });
        }

        /// <summary>
        /// Ends calibration. Clearing the flag lets the background loop exit after its current
        /// round, and SetMaxCalibration(0) turns off the maximum stage.
        /// </summary>
        private void Btn_CloseOverlay_Click(object sender, RoutedEventArgs e)
        {
            _isCalibrating = false;
            CalibrationFullDisplay.Visibility = Visibility.Collapsed;
            DataCenter._MainWindow.Device_Keyboard_Strike700.SetMaxCalibration(0);
            DataCenter._MainWindow.ProgramLogMessagePrint("校準已結束，返回主介面。");
        }
        /// <summary>
        /// Loads one key's values from the profile JSON into the sliders and the RT toggles. It
        /// returns without change if the file is missing or the key is not found. Any parse error
        /// is logged.
        /// </summary>
        private void UpdateSlidersFromKey(string targetTag)
        {
            string fullPath = GetProfileJsonPath(DataCenter._MainWindow.Device_Keyboard_Strike700.CurrentProfile);
            if (!File.Exists(fullPath)) return;

            try
            {
                string json = File.ReadAllText(fullPath);
                var profiles = JsonConvert.DeserializeObject<KeyboardProfile>(json);
                var keyUnit = profiles.Keys.FirstOrDefault(k => k.HardwareID == targetTag);

                // Columns 4 to 10 are read below, so a key needs more than 10 groups.
                if (keyUnit != null && keyUnit.DataGroups.Count > 10)
                {
                    Func<string, double> parseHex = valStr =>
                    {
                        // A two-byte string with a space is little-endian, so "2C 01" gives 300,
                        // the same value the reset puts on the slider. Single hex tokens are
                        // scaled by 10.
                        var parts = valStr.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                        // For example "D0 07" gives 2000.
                        if (parts.Length == 2 && byte.TryParse(parts[0], System.Globalization.NumberStyles.HexNumber, null, out byte lo) && byte.TryParse(parts[1], System.Globalization.NumberStyles.HexNumber, null, out byte hi)) return hi << 8 | lo;
                        // A single hex token in byte range is scaled by 10, so "1E" gives 300.
                        if (byte.TryParse(valStr, System.Globalization.NumberStyles.HexNumber, null, out byte b)) return b * 10.0;
                        // Hex values above FF fall through to here, so "1F4" is 500 and gives
                        // 5000. Text that is not hex gives 0.
                        if (int.TryParse(valStr, System.Globalization.NumberStyles.HexNumber, null, out int i)) return i * 10.0;
                        return 0;
                    };

                    // 解析 RTToggle (決定是否開啟 RT 開關)
                    string modeStr = keyUnit.DataGroups[4].Trim();
                    // A mode string that is not hex throws here and sends control to the catch
                    // block.
                    int modeVal = !string.IsNullOrEmpty(modeStr) ? Convert.ToByte(modeStr, 16) : 0;
                    bool isRT_On = (modeVal & 0x80) != 0;

                    // 解析 AntiAccidental_Toggle (決定是否開啟放開不觸發)
                    string rtPressStr = keyUnit.DataGroups[7].Trim();
                    string rtReleaseStr = keyUnit.DataGroups[8].Trim();
                    // The release-lock option counts as on only when the RT press and RT release
                    // texts differ. After a reset both are "2C 01", so it reads as off.
                    bool isAntiAccidental_On = (rtPressStr != rtReleaseStr);

                    // 更新 UI (只接收兩個布林值)
                    UpdateRT_UI_State(isRT_On, isAntiAccidental_On);

                    PressTrigger_Slider.Value = parseHex(keyUnit.DataGroups[5]);
                    ReleaseTrigger_Slider.Value = parseHex(keyUnit.DataGroups[6]);
                    RTPressTrigger_Slider.Value = parseHex(keyUnit.DataGroups[7]);
                    RTReleaseTrigger_Slider.Value = parseHex(keyUnit.DataGroups[8]);
                    Button_Deadzone_Slider.Value = parseHex(keyUnit.DataGroups[9]);
                    Top_Deadzone_Slider.Value = parseHex(keyUnit.DataGroups[10]);
                }
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint($"UpdateSlidersFromKey 讀取失敗: {ex.Message}");
            }
        }
        /// <summary>
        /// Sets both toggles and the panels that depend on them. With RT off, the standard release
        /// panel is enabled and all RT controls are disabled. RT release is enabled only when both
        /// flags are true.
        /// </summary>
        private void UpdateRT_UI_State(bool isRT_On, bool isRelease_On)
        {
            // 直接設定兩個開關狀態
            CheckBox_RT_Switch.IsChecked = isRT_On;
            // Unlike the grids, the two checkboxes are used without a null check.
            CheckBox_ReleaseSwitch.IsChecked = isRelease_On;

            if (Grid_RTPress != null)
                Grid_RTPress.IsEnabled = isRT_On;

            if (Grid_RTRelease != null)
                Grid_RTRelease.IsEnabled = isRT_On && isRelease_On;

            if (Grid_StandardRelease != null)
                Grid_StandardRelease.IsEnabled = !isRT_On;

            // The release-lock checkbox can be changed only while RT is on.
            CheckBox_ReleaseSwitch.IsEnabled = isRT_On;
        }
        
        // ==========================================
        // 放開不觸發 提示框
        // ==========================================
        private void Btn_RTStab_Notice_MouseEnter(object sender, MouseEventArgs e)
        {
            // Shows the RT stability hint below its button, with its right edge lined up to the
            // button's right edge.
            var Btn_RTStab_Notice = sender as Button;
            // 取得父容器作為定位參考基準
            var parentGrid = RTStab_Hint.Parent as FrameworkElement; 
            if (Btn_RTStab_Notice != null && parentGrid != null && RTStab_Hint != null)
            {
                // 取得按鈕在父層中的精確座標
                var point = Btn_RTStab_Notice.TranslatePoint(new Point(0, 0), parentGrid);
                // ==========================================
                // 動態取得提示框自身寬度，並扣除 X 軸偏移量
                // 這樣就能保證提示框「右緣」與按鈕「右緣」完美對齊
                // ==========================================
                double targetWidth = RTStab_Hint.Width;
                // For example, a button at X 500 and 40 wide with a 300-wide hint gives X 240.
                double tooltipX = point.X + Btn_RTStab_Notice.ActualWidth - targetWidth;
                // Y 軸定位：按鈕底部 + 20 的間距
                double tooltipY = point.Y + Btn_RTStab_Notice.ActualHeight + 20;
                // 設定提示框位置與顯示
                RTStab_Hint.Margin = new Thickness(tooltipX, tooltipY, 0, 0);
                RTStab_Hint.Visibility = Visibility.Visible;
            }
        }
        private void Btn_RTStab_Notice_MouseLeave(object sender, MouseEventArgs e)
        {
            if (RTStab_Hint != null)
            {
                RTStab_Hint.Visibility = Visibility.Collapsed;
            }
        }
        // ==========================================
        // 防手誤功能 提示框
        // ==========================================
        private void Btn_AntiAccidental_Notice_MouseEnter(object sender, MouseEventArgs e)
        {
            // Shows the anti-accidental hint below its button, with its left edge lined up to the
            // button's left edge.
            var btn = sender as Button;
            var parentGrid = AntiAccidental_Hint.Parent as FrameworkElement;
            if (btn != null && parentGrid != null && AntiAccidental_Hint != null)
            {
                var point = btn.TranslatePoint(new Point(0, 0), parentGrid);
                
                double tooltipX = point.X;
                // 強制限制座標最大值為 2000，避免超出窗體邊界導致圖文框消失
                if (tooltipX > 2000) tooltipX = 2000; 
                
                // The hint sits 20 units below the button's bottom edge.
                double tooltipY = point.Y + btn.ActualHeight + 20;

                AntiAccidental_Hint.Margin = new Thickness(tooltipX, tooltipY, 0, 0);
                AntiAccidental_Hint.Visibility = Visibility.Visible;
            }
        }
        private void Btn_AntiAccidental_Notice_MouseLeave(object sender, MouseEventArgs e)
        {
            if (AntiAccidental_Hint != null)
            {
                AntiAccidental_Hint.Visibility = Visibility.Collapsed;
            }
        }
        /// <summary>
        /// Shows the Rapid Trigger hint under its button, using the same margin placement as the
        /// other hints.
        /// </summary>
        private void Btn_RapidTrigger_Notice_MouseEnter(object sender, MouseEventArgs e)
        {
            var Btn_RapidTrigger_Notice = sender as Button;
            // 取得父容器作為定位參考基準
            var parentGrid = RapidTrigger_Hint.Parent as FrameworkElement; 
            if (Btn_RapidTrigger_Notice != null && parentGrid != null && RapidTrigger_Hint != null)
            {
                // 取得按鈕在父層中的精確座標
                var point = Btn_RapidTrigger_Notice.TranslatePoint(new Point(0, 0), parentGrid);
                // X 軸定位：與按鈕左緣對齊
                double tooltipX = point.X;
                // Y 軸定位：按鈕底部 + 20 的間距
                double tooltipY = point.Y + Btn_RapidTrigger_Notice.ActualHeight + 20;
                // 設定提示框位置與顯示
                RapidTrigger_Hint.Margin = new Thickness(tooltipX, tooltipY, 0, 0);
                RapidTrigger_Hint.Visibility = Visibility.Visible;
            }
        }
        private void Btn_RapidTrigger_Notice_MouseLeave(object sender, MouseEventArgs e)
        {
            if (RapidTrigger_Hint != null)
            {
                RapidTrigger_Hint.Visibility = Visibility.Collapsed;
            }
        }
        /// <summary>
        /// Opens the DKS depth panel and stores the slider's whole value as two bytes on the device
        /// object. Nothing is sent to the device here.
        /// </summary>
        private void Button_DKS_Slider_Click(object sender, RoutedEventArgs e)
        {
            // 取得 10 進位整數值供底層 HID 指令發送
            int pressDepthInteger = (int)DKS_Slider.Value;
            // UI 文字顯示仍需除以 1000
            float pressDepth = (float)(DKS_Slider.Value - DKS_Slider.Value % 10) / 1000f;
            
            _backupDKSSliderValue = DKS_Slider.Value;
            // The value is split low byte and high byte: 1500 is 0x05DC, so L is 0xDC and H is
            // 0x05.
            DataCenter._MainWindow.Device_Keyboard_Strike700.PressDeep_L = (byte)(pressDepthInteger & 0xFF);
            DataCenter._MainWindow.Device_Keyboard_Strike700.PressDeep_H = (byte)((pressDepthInteger >> 8) & 0xFF);
            
            if (DKS_Slider_TextBlock != null)
                DKS_Slider_TextBlock.Text = $"{pressDepth}mm";
            if (DKSSlider != null)
                DKSSlider.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Puts the slider back to the value saved when the panel opened. PressDeep_L and
        /// PressDeep_H are not changed here.
        /// </summary>
        private void Button_DKS_Slider_Cancel_Click(object sender, RoutedEventArgs e)
        {
            DKS_Slider.Value = _backupDKSSliderValue;
            DKSSlider.Visibility = Visibility.Collapsed;
        }
        /// <summary>
        /// Apply only closes the panel. The slider value and the bytes set when it opened stay as
        /// they are.
        /// </summary>
        private void Button_DKS_Slider_Apply_Click(object sender, RoutedEventArgs e)
        {
            DKSSlider.Visibility = Visibility.Collapsed;
        }
        private void Btn_DKS_Notice_MouseEnter(object sender, MouseEventArgs e)
        {
            var suggestion_btn = sender as Button;
            var parentGrid = DKS_Hint.Parent as FrameworkElement;
            if (suggestion_btn != null && parentGrid != null && DKS_Hint != null)
            {
                var point = suggestion_btn.TranslatePoint(new Point(0, 0), parentGrid);
                
                // The hint opens to the right of the button and 50 units below its top.
                double tooltipX = point.X + suggestion_btn.ActualWidth;
                double tooltipY = point.Y + 50;
                
                // 強制限制座標最大值為 2100，避免超出窗體邊界導致圖文框消失
                if (tooltipX > 2100) tooltipX = 2100;

                DKS_Hint.Margin = new Thickness(tooltipX, tooltipY, 0, 0);
                DKS_Hint.Visibility = Visibility.Visible;
            }
        }
        private void Btn_DKS_Notice_MouseLeave(object sender, MouseEventArgs e)
        {
            if(DKS_Hint != null)
            {
                DKS_Hint.Visibility = Visibility.Collapsed;
            }
        }
        /// <summary>
        /// These two notice buttons use Popup controls, so they only open and close with IsOpen and
        /// need no position math.
        /// </summary>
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
        /// Asks the device for its polling rate, then shows the device object's PollingRate value
        /// as the combo box index.
        /// </summary>
        private void GetPollingRate_Click(object sender, RoutedEventArgs e)
        {
            DataCenter._MainWindow.Device_Keyboard_Strike700.GetPollingRate();
            PollingRate_Combobox.SelectedIndex = DataCenter._MainWindow.Device_Keyboard_Strike700.PollingRate;
        }
        /// <summary>
        /// The selected index is used directly as the polling-rate code stored and sent to the
        /// device. The item text is used only for the log line.
        /// </summary>
        private void Combobox_PollingRate_Change(object sender, RoutedEventArgs e)
        {
            if (PollingRate_Combobox.SelectedItem is ComboBoxItem item)
            {
                DataCenter._MainWindow.Device_Keyboard_Strike700.PollingRate = (byte)PollingRate_Combobox.SelectedIndex;
                DataCenter._MainWindow.Device_Keyboard_Strike700.SetPollingRate(DataCenter._MainWindow.Device_Keyboard_Strike700.PollingRate);
                string selectedText = item.Content?.ToString() ?? "Error";
                DataCenter._MainWindow.ProgramLogMessagePrint("切換PollingRate至: " + selectedText);
            }
        }
    }
}
