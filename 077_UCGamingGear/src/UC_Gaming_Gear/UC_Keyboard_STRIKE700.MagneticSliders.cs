/*
 * Handles the magnetic-switch settings panel of the keyboard control: the trigger and deadzone
 * sliders, the RT text boxes, and select-all and clear for the key grid. Each commit follows the
 * same path. Values are read and clamped on the UI thread and split into low and high bytes. A
 * single selected key gets per-key commands addressed by its hex tag. Several keys get
 * whole-keyboard tables, built from the stored profile JSON with the selected slots overwritten
 * and sent in five 56-byte chunks. Afterwards UpdateLocalJson writes the new bytes for every
 * selected tag. The methods share _currentSelectedTags, _currentSelectedCount and the _isSyncing
 * re-entrancy flag.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.IO;
using System.Collections.Concurrent;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Input;
using Newtonsoft.Json;

namespace UC_Gaming_Gear
{
    public partial class UC_Keyboard_STRIKE700 : UserControl
    {
        #region Deadzone_Apply
        /// <summary>
        /// Commits all four deadzone and trigger values at once. The pauses between commands run on
        /// the thread that resumed after the Task.Delay, which is the UI thread here.
        /// </summary>
        private async void Button_Deadzone_Apply_Click(object sender, RoutedEventArgs e)
        {
            // 1. UI 準備：顯示讀取圈圈
            if (DataCenter._MainWindow.UI_Popup_LoadImage != null)
                DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Visible;

            // 極短暫延遲，強制 UI 刷新
            await Task.Delay(50);

            // All work after the spinner appears sits in this try, so the finally hides the
            // spinner on every exit. That includes the early return for an empty selection and
            // anything logged by the outer catch.
            try
            {
                // 3. 業務邏輯
                DeadzoneSlider.Visibility = Visibility.Hidden;

                // With no key selected the method returns here, before any slider is corrected,
                // any command is sent or any JSON is written. The deadzone panel has already been
                // hidden at that point.
                if (_currentSelectedCount == 0) return;

                // --- 讀取數值 (UI Thread) ---
                int t_Bottom = (int)Math.Round(Button_Deadzone_Slider.Value); // Button DZ
                // Both deadzones are read once and rounded to whole units. The same numbers feed
                // the clamps, the byte split and the JSON entries below.
                int t_Top = (int)Math.Round(Top_Deadzone_Slider.Value);       // Top DZ

                // 計算物理底線 (3300 - BottomDZ)
                int physicalEnd = 3300 - t_Bottom;

                // ★★★ 防呆機制：UI 強制修正 ★★★
                // 1. Press 不能小於 Top
                if (PressTrigger_Slider.Value < t_Top)
                {
                    // Example: top deadzone 400 and press slider at 250. Press is raised to 400
                    // before t_Press reads it, so the corrected value is the one sent and saved.
                    PressTrigger_Slider.Value = t_Top;
                }
                // 2. Release 不能大於 物理底線
                if (ReleaseTrigger_Slider.Value > physicalEnd)
                {
                    // Example: bottom deadzone 300 gives a limit of 3000, so a release slider at
                    // 3100 is lowered to 3000 before it is read below.
                    ReleaseTrigger_Slider.Value = physicalEnd;
                }

                // --- 封包轉 Byte (確保只做一次) ---
                // Button DZ (2 Bytes: Low, High)
                byte t_Button_L = (byte)(t_Bottom & 0xFF);
                // Values are split low byte first. For example, 1500 is 0x05DC, giving low 0xDC
                // and high 0x05. Only bits 0 to 15 survive, so anything above 65535 loses its
                // upper bits.
                byte t_Button_H = (byte)((t_Bottom >> 8) & 0xFF);

                // Top DZ (2 Bytes: Low, High)
                byte t_Top_L = (byte)(t_Top & 0xFF);
                // The top deadzone bytes are used only for the JSON update at the end. Neither
                // send branch below issues a command for the top deadzone.
                byte t_Top_H = (byte)((t_Top >> 8) & 0xFF);

                // Press Trigger (2 Bytes)
                int t_Press = (int)Math.Round(PressTrigger_Slider.Value);
                // Press is read after the clamp above, so a corrected press value is the one
                // encoded.
                byte t_Press_L = (byte)(t_Press & 0xFF);
                byte t_Press_H = (byte)((t_Press >> 8) & 0xFF);

                // Release Trigger (2 Bytes)
                int t_Release = (int)Math.Round(ReleaseTrigger_Slider.Value);
                byte t_Release_L = (byte)(t_Release & 0xFF);
                byte t_Release_H = (byte)((t_Release >> 8) & 0xFF);

                // --- 執行發送 (Single vs Multi) ---
                if (_currentSelectedCount == 1)
                {
                    // The single tag is a hex string such as "0x1A" and becomes the key id for
                    // each per-key command. Convert.ToByte with base 16 accepts the "0x" prefix
                    // and throws on non-hex text or values above 0xFF.
                    byte id = System.Convert.ToByte(_currentSelectedTags[0], 16);

                    // Button DZ
                    DataCenter._MainWindow.Device_Keyboard_Strike700.SetOneMagnetic_ButtonDeadzone(id, 1, t_Button_L, t_Button_H);
                    // The order is deadzone, then press, then release, each with 1 as the second
                    // argument and a 15 ms pause after it.
                    System.Threading.Thread.Sleep(15);

                    // Press Trigger
                    DataCenter._MainWindow.Device_Keyboard_Strike700.SetOneMagnetic_PressTrigger(id, 1, t_Press_L, t_Press_H);
                    System.Threading.Thread.Sleep(15);

                    // Release Trigger
                    DataCenter._MainWindow.Device_Keyboard_Strike700.SetOneMagnetic_ReleaseTrigger(id, 1, t_Release_L, t_Release_H);
                    System.Threading.Thread.Sleep(15);
                }
                else if (_currentSelectedCount > 1)
                {
                    // Failures in the multi-key sends are logged with their own message, and
                    // execution still continues to the JSON update. A failure in the single-key
                    // branch jumps to the outer catch instead and skips that update.
                    try
                    {
                        // 1. Button Deadzone
                        byte[] t_Button_Batch = GetStackedList_2Byte_FromJSON(9, t_Bottom, _currentSelectedTags);
                        // Each batch is a whole-keyboard table from the stored profile, with the
                        // selected keys' two bytes replaced by the UI value. If the profile cannot
                        // be read the table is null. That batch then sends nothing, and the next
                        // batches are still attempted.
                        ExecuteBatchSend_Sequence(t_Button_Batch, DataCenter._MainWindow.Device_Keyboard_Strike700.SetAllMagnetic_ButtonDeadzone, 1);
                        // This 20 ms pause comes on top of the 10 ms that
                        // ExecuteBatchSend_Sequence waits after each of its five chunks.
                        System.Threading.Thread.Sleep(20);

                        // 2. Press Trigger
                        byte[] t_Press_Batch = GetStackedList_2Byte_FromJSON(5, t_Press, _currentSelectedTags);
                        ExecuteBatchSend_Sequence(t_Press_Batch, DataCenter._MainWindow.Device_Keyboard_Strike700.SetAllMagnetic_PressTrigger, 1);
                        System.Threading.Thread.Sleep(20);

                        // 3. Release Trigger
                        byte[] t_Release_Batch = GetStackedList_2Byte_FromJSON(6, t_Release, _currentSelectedTags);
                        ExecuteBatchSend_Sequence(t_Release_Batch, DataCenter._MainWindow.Device_Keyboard_Strike700.SetAllMagnetic_ReleaseTrigger, 1);
                        System.Threading.Thread.Sleep(20);
                    }
                    catch (Exception ex)
                    {
                        DataCenter._MainWindow.ErrorLogMessagePrint("Apply多鍵異常: " + ex.Message);
                    }
                }

                // --- 更新本地 JSON ---
                Dictionary<int, byte[]> t_Dict_Update = new Dictionary<int, byte[]>
                {
                    { 9, new byte[] { t_Button_L, t_Button_H } }, // Button DZ
                    { 10, new byte[] { t_Top_L, t_Top_H } },       // Top DZ
                    { 5, new byte[] { t_Press_L, t_Press_H } },   // Press
                    { 6, new byte[] { t_Release_L, t_Release_H } }// Release
                };

                // The JSON write comes after the device commands. The batches above were therefore
                // built from the values already on disk for the unselected keys.
                int currentProfile = DataCenter._MainWindow.Device_Keyboard_Strike700.CurrentProfile;

                // Every selected key receives the same four entries, for groups 9, 10, 5 and 6.
                foreach (string tag in _currentSelectedTags)
                {
                    // Each tag is parsed back from hex into the key index that addresses its
                    // profile entry.
                    int itemIndex = Convert.ToInt32(tag, 16);
                    UpdateLocalJson(currentProfile, itemIndex, t_Dict_Update);
                }
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint("Apply 發生錯誤: " + ex.Message);
            }
            finally
            {
                // ★ 3. UI 還原
                if (DataCenter._MainWindow.UI_Popup_LoadImage != null)
                    DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Collapsed;
            }
        }
        #endregion

        #region Magnetic_Slider
        // 請確保 XAML 裡的 Slider 有綁定這個事件：DragCompleted="Slider_DragCompleted"
        private async void Slider_DragCompleted(object sender, MouseButtonEventArgs e)
        {
            // Commits the one slider that was released. RTTextBox_LostFocus also calls this
            // directly with a null event argument, which this method never reads. A sender that is
            // not a Slider returns before the spinner is shown.
            if (!(sender is Slider slider)) return;

            // 1. 立即顯示讀取圈圈
            if (DataCenter._MainWindow.UI_Popup_LoadImage != null)
                DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Visible;

            // The await on Task.Run brings any exception the lambda does not catch back here. The
            // finally then hides the spinner after the background work ends or fails.
            try
            {
                string sliderName = slider.Name;

                // ★★★ 在主執行緒先讀取並鎖死 Top 與 Button DZ 的數值，避免跨執行緒 UI 崩潰 ★★★
                int topDZ = (int)Math.Round(Top_Deadzone_Slider.Value);
                int t_Bottom = (int)Math.Round(Button_Deadzone_Slider.Value);
                // Example: bottom deadzone 300 gives physicalEnd 3000. These locals are captured
                // on the UI thread so that the background lambda never touches the sliders.
                int physicalEnd = 3300 - t_Bottom;

                // Only the slider being committed is clamped here. A deadzone change corrects the
                // other trigger slider further down.
                if (sliderName == "PressTrigger_Slider" && slider.Value < topDZ)
                {
                    slider.Value = topDZ;
                }
                if (sliderName == "ReleaseTrigger_Slider" && slider.Value > physicalEnd)
                {
                    slider.Value = physicalEnd;
                }

                // 2. 取得數值
                double rawValue = slider.Value;
                // Example: 1500 gives deepL 0xDC and deepH 0x05. valBytes keeps the low-first
                // order that the JSON entries use.
                int intValue = (int)Math.Round(rawValue);
                byte deepH = (byte)((intValue >> 8) & 0xFF);
                byte deepL = (byte)(intValue & 0xFF);
                byte[] valBytes = { deepL, deepH };

                // 3. 判斷是否為 Linked Mode (連動模式)
                bool isSeparateMode = CheckBox_ReleaseSwitch.IsChecked ?? false;
                // Linked mode means the release-switch checkbox is not checked. A null checkbox
                // state counts as not checked.
                bool isLinkedMode = !isSeparateMode;

                // ★ RT 模式下: 若為 Press，順手同步 Release Slider 的 UI 值
                if (sliderName == "RTPressTrigger_Slider" && isLinkedMode)
                {
                    // In linked mode the RT release slider copies the RT press value. Both RT
                    // commands and both JSON groups 7 and 8 below then get that same value.
                    RTReleaseTrigger_Slider.Value = rawValue;
                }

                // 4. ★★★ 防禦性連動處理與標記 (必須在 Task.Run "外部" 處理) ★★★
                bool needsReleasePush = false;
                // These flags record whether a deadzone change pushed a trigger out of range, so
                // the background code also sends and saves the corrected trigger. They are set
                // here and only read inside the lambda.
                bool needsPressPush = false;

                if (sliderName == "Button_Deadzone_Slider")
                {
                    // 檢查並修正 Release 是否超出邊界
                    if (ReleaseTrigger_Slider.Value > physicalEnd)
                    {
                        // Example: bottom deadzone dragged to 500 gives physicalEnd 2800. A
                        // release slider at 2900 is lowered to 2800, and 2800 is what gets pushed
                        // and cached.
                        ReleaseTrigger_Slider.Value = physicalEnd;
                        needsReleasePush = true; // 標記需要連動發送 Release
                    }
                }
                else if (sliderName == "Top_Deadzone_Slider")
                {
                    // 檢查並修正 Press 是否超出邊界
                    if (PressTrigger_Slider.Value < topDZ)
                    {
                        // Example: top deadzone 600 with press at 450. Press becomes 600, and
                        // topDZ is later encoded as the press value to send and cache.
                        PressTrigger_Slider.Value = topDZ;
                        needsPressPush = true; // 標記需要連動發送 Press
                    }
                }

                // 5. 安全地複製當前狀態給背景執行緒 (防禦 UI 存取違規)
                int selectedCount = _currentSelectedCount;
                // The selection is copied so that changes to _currentSelectedTags during the
                // background work do not change which keys are sent or saved. A null field becomes
                // an empty list. The count still comes from _currentSelectedCount.
                List<string> selectedTags = _currentSelectedTags != null ? new List<string>(_currentSelectedTags) : new List<string>();
                // The profile is captured now, so the JSON writes in the lambda target it even if
                // the current profile changes in the meantime.
                int currentProfile = DataCenter._MainWindow.Device_Keyboard_Strike700.CurrentProfile;

                // ★★★ 6: 啟動背景執行緒發送硬體指令 ★★★
                await Task.Run(() =>
                {
                    // This lambda runs on a thread-pool thread. It reads no slider or checkbox,
                    // only the captured locals plus the device object and the error logger.
                    if (selectedCount == 1)
                    {
                        // --- 單鍵模式 (背景發送) ---
                        byte id = System.Convert.ToByte(selectedTags[0], 16);

                        switch (sliderName)
                        {
                            case "RTPressTrigger_Slider":
                                // In linked mode, press is sent with flag 0 and release follows 10
                                // ms later with flag 1, so only the last command of the pair
                                // carries 1. In separate mode press is sent alone with flag 1.
                                if (isLinkedMode)
                                {
                                    DataCenter._MainWindow.Device_Keyboard_Strike700.SetOneMagnetic_RTPressTrigger(id, 0, deepL, deepH);
                                    System.Threading.Thread.Sleep(10);
                                    DataCenter._MainWindow.Device_Keyboard_Strike700.SetOneMagnetic_RTReleaseTrigger(id, 1, deepL, deepH);
                                }
                                else
                                    DataCenter._MainWindow.Device_Keyboard_Strike700.SetOneMagnetic_RTPressTrigger(id, 1, deepL, deepH);
                                break;
                            case "RTReleaseTrigger_Slider":
                                DataCenter._MainWindow.Device_Keyboard_Strike700.SetOneMagnetic_RTReleaseTrigger(id, 1, deepL, deepH);
                                break;
                            case "PressTrigger_Slider":
                                DataCenter._MainWindow.Device_Keyboard_Strike700.SetOneMagnetic_PressTrigger(id, 1, deepL, deepH);
                                break;
                            case "ReleaseTrigger_Slider":
                                DataCenter._MainWindow.Device_Keyboard_Strike700.SetOneMagnetic_ReleaseTrigger(id, 1, deepL, deepH);
                                break;
                            case "Button_Deadzone_Slider":
                                DataCenter._MainWindow.Device_Keyboard_Strike700.SetOneMagnetic_ButtonDeadzone(id, 1, deepL, deepH);
                                // A single-key bottom deadzone change is sent first. The corrected
                                // release, encoded from physicalEnd, follows immediately with no
                                // pause in between.
                                if (needsReleasePush)
                                {
                                    byte rH = (byte)((physicalEnd >> 8) & 0xFF);
                                    byte rL = (byte)(physicalEnd & 0xFF);
                                    DataCenter._MainWindow.Device_Keyboard_Strike700.SetOneMagnetic_ReleaseTrigger(id, 1, rL, rH);
                                }
                                break;
                            case "Top_Deadzone_Slider":
                                // A single-key top deadzone change sends nothing for the deadzone
                                // itself. Only a flagged press correction is sent.
                                if (needsPressPush)
                                {
                                    byte pH = (byte)((topDZ >> 8) & 0xFF);
                                    byte pL = (byte)(topDZ & 0xFF);
                                    DataCenter._MainWindow.Device_Keyboard_Strike700.SetOneMagnetic_PressTrigger(id, 1, pL, pH);
                                }
                                break;
                        }
                        // This 20 ms pause follows whichever single-key command ran, before the
                        // JSON update.
                        System.Threading.Thread.Sleep(20);
                    }
                    else if (selectedCount > 1)
                    {
                        // --- 多鍵模式 (背景發送) ---
                        try
                        {
                            // A value of -1 with a null sendCmd means no generic batch is sent.
                            // Top_Deadzone_Slider leaves them that way, so only its optional press
                            // batch goes out.
                            int dataGroupIndex = -1;
                            Action<byte, byte, byte[]> sendCmd = null;

                            switch (sliderName)
                            {
                                case "PressTrigger_Slider":
                                    dataGroupIndex = 5;
                                    sendCmd = DataCenter._MainWindow.Device_Keyboard_Strike700.SetAllMagnetic_PressTrigger;
                                    break;
                                case "ReleaseTrigger_Slider":
                                    dataGroupIndex = 6;
                                    sendCmd = DataCenter._MainWindow.Device_Keyboard_Strike700.SetAllMagnetic_ReleaseTrigger;
                                    break;
                                case "RTPressTrigger_Slider":
                                    dataGroupIndex = 7;
                                    sendCmd = DataCenter._MainWindow.Device_Keyboard_Strike700.SetAllMagnetic_RTPressTrigger;
                                    break;
                                case "RTReleaseTrigger_Slider":
                                    dataGroupIndex = 8;
                                    sendCmd = DataCenter._MainWindow.Device_Keyboard_Strike700.SetAllMagnetic_RTReleaseTrigger;
                                    break;
                                case "Button_Deadzone_Slider":
                                    dataGroupIndex = 9;
                                    sendCmd = DataCenter._MainWindow.Device_Keyboard_Strike700.SetAllMagnetic_ButtonDeadzone;

                                    // For the bottom deadzone, the corrected release batch goes
                                    // out before the deadzone batch from the generic step below.
                                    // That is the reverse of the single-key order.
                                    if (needsReleasePush)
                                    {
                                        byte[] t_Rel_Batch = GetStackedList_2Byte_FromJSON(6, physicalEnd, selectedTags);
                                        ExecuteBatchSend_Sequence(t_Rel_Batch, DataCenter._MainWindow.Device_Keyboard_Strike700.SetAllMagnetic_ReleaseTrigger, 1);
                                        System.Threading.Thread.Sleep(20);
                                    }
                                    break;
                                case "Top_Deadzone_Slider":
                                    if (needsPressPush)
                                    {
                                        byte[] t_Press_Batch = GetStackedList_2Byte_FromJSON(5, topDZ, selectedTags);
                                        ExecuteBatchSend_Sequence(t_Press_Batch, DataCenter._MainWindow.Device_Keyboard_Strike700.SetAllMagnetic_PressTrigger, 1);
                                        System.Threading.Thread.Sleep(20);
                                    }
                                    break;
                            }

                            // This generic step sends the dragged slider's own group for every
                            // case that set both the index and the command.
                            if (dataGroupIndex != -1 && sendCmd != null)
                            {
                                // In linked RT mode the group 7 table ends with flag 0 and the
                                // group 8 table with flag 1. Both carry the same value in the
                                // selected slots.
                                if (sliderName == "RTPressTrigger_Slider" && isLinkedMode)
                                {
                                    byte[] t_Press_Batch = GetStackedList_2Byte_FromJSON(7, intValue, selectedTags);
                                    ExecuteBatchSend_Sequence(t_Press_Batch, DataCenter._MainWindow.Device_Keyboard_Strike700.SetAllMagnetic_RTPressTrigger, 0);
                                    System.Threading.Thread.Sleep(20);
                                    byte[] t_Release_Batch = GetStackedList_2Byte_FromJSON(8, intValue, selectedTags);
                                    ExecuteBatchSend_Sequence(t_Release_Batch, DataCenter._MainWindow.Device_Keyboard_Strike700.SetAllMagnetic_RTReleaseTrigger, 1);
                                    System.Threading.Thread.Sleep(500);
                                }
                                else
                                {
                                    // Example: release slider at 2000 builds a group 6 table. The
                                    // selected slots become D0 07 and every other key keeps its
                                    // profile bytes.
                                    byte[] batchData = GetStackedList_2Byte_FromJSON(dataGroupIndex, intValue, selectedTags);
                                    ExecuteBatchSend_Sequence(batchData, sendCmd, 1);
                                    System.Threading.Thread.Sleep(500);
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // Errors are logged here, and the JSON update below still runs for the
                            // selected keys.
                            DataCenter._MainWindow.ErrorLogMessagePrint("多鍵發送異常: " + ex.Message);
                        }
                    }

                    // 7: 更新本地 JSON 快取
                    if (selectedCount > 0)
                    {
                        // Only changed groups are written: the dragged slider's group plus any
                        // trigger a deadzone change corrected. The keys are the same group numbers
                        // used for the batches, with 10 holding the top deadzone.
                        Dictionary<int, byte[]> updateData = new Dictionary<int, byte[]>();

                        switch (sliderName)
                        {
                            case "PressTrigger_Slider":
                                updateData.Add(5, valBytes);
                                break;
                            case "ReleaseTrigger_Slider":
                                updateData.Add(6, valBytes);
                                break;
                            case "RTPressTrigger_Slider":
                                updateData.Add(7, valBytes);
                                // In linked mode group 8 also receives the press bytes, matching
                                // the UI copy made earlier.
                                if (isLinkedMode) updateData.Add(8, valBytes);
                                break;
                            case "RTReleaseTrigger_Slider":
                                updateData.Add(8, valBytes);
                                break;
                            case "Button_Deadzone_Slider":
                                updateData.Add(9, valBytes);
                                if (needsReleasePush)
                                {
                                    byte rH = (byte)((physicalEnd >> 8) & 0xFF);
                                    byte rL = (byte)(physicalEnd & 0xFF);
                                    // The cached release bytes come from physicalEnd, the same
                                    // value pushed to the device.
                                    updateData.Add(6, new byte[] { rL, rH }); // 更新快取
                                }
                                break;
                            case "Top_Deadzone_Slider":
                                updateData.Add(10, valBytes);
                                if (needsPressPush)
                                {
                                    byte pH = (byte)((topDZ >> 8) & 0xFF);
                                    byte pL = (byte)(topDZ & 0xFF);
                                    updateData.Add(5, new byte[] { pL, pH }); // 更新快取
                                }
                                break;
                        }

                        // A slider name outside these cases leaves the dictionary empty, and no
                        // JSON is written.
                        if (updateData.Count > 0)
                        {
                            foreach (string tag in selectedTags)
                            {
                                int index = Convert.ToInt32(tag, 16);
                                UpdateLocalJson(currentProfile, index, updateData);
                            }
                        }
                    }
                });
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint("Slider_DragCompleted 發生錯誤: " + ex.Message);
            }
            finally
            {
                if (DataCenter._MainWindow.UI_Popup_LoadImage != null)
                    DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Converts both deadzones to offsets on a 312-pixel scale with 3300 as full scale. For
        /// example, a top deadzone of 330 gives 31.2. The press slider's Tag receives the top
        /// offset as a double, and the release slider's Uid receives the bottom offset as a string.
        /// </summary>
        private void UpdateDeadzoneVisuals()
        {
            // If any of the four sliders is still null the method does nothing, so it can run
            // before all of them are assigned.
            if (Top_Deadzone_Slider == null || Button_Deadzone_Slider == null) return;
            if (PressTrigger_Slider == null || ReleaseTrigger_Slider == null) return;

            double fullScaleValue = 3300.0;
            double pixelHeight = 312.0;

            double visualPressY = (Top_Deadzone_Slider.Value / fullScaleValue) * pixelHeight;
            double visualReleaseY = (Button_Deadzone_Slider.Value / fullScaleValue) * pixelHeight;

            PressTrigger_Slider.Tag = visualPressY;
            ReleaseTrigger_Slider.Uid = visualReleaseY.ToString();
        }

        /// <summary>
        /// Mirrors an RT slider into its text box in millimetres with three decimals. For example,
        /// 1234 is shown as "1.234". While _isSyncing is set by the text-box handler, this handler
        /// returns without rewriting the text.
        /// </summary>
        private void RTSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (_isSyncing) return;
            _isSyncing = true;

            var s = sender as Slider;
            if (s != null)
            {
                // ★ 1. Silder 在這裡只負責更新「純數字」
                double sliderVal = Math.Round(s.Value) / 1000.0;

                if (s.Name == "RTPressTrigger_Slider" && RTPressTrigger_TextBox != null)
                {
                    RTPressTrigger_TextBox.Text = sliderVal.ToString("0.000");
                }
                else if (s.Name == "RTReleaseTrigger_Slider" && RTReleaseTrigger_TextBox != null)
                {
                    RTReleaseTrigger_TextBox.Text = sliderVal.ToString("0.000");
                }
            }
            _isSyncing = false;
        }

        /// <summary>
        /// Enter drops keyboard focus from the text box. Every other key passes through unchanged.
        /// </summary>
        private void RTTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                Keyboard.ClearFocus();
            }
        }

        /// <summary>
        /// Commits an edited RT text box. The typed value is rounded, clamped, written to its
        /// slider and passed on for sending and saving.
        /// </summary>
        private void RTTextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            var s = sender as TextBox;
            if (s == null) return;
            // If a sync is already running, the method returns without parsing and leaves the text
            // as it is.
            if (_isSyncing) return;
            _isSyncing = true;

            // ★ 1. TextBox 負責發起數值亂碼過濾
            if (double.TryParse(s.Text, out double val))
            {
                // 負責四捨五入到 0.001
                double roundedVal = Math.Round(val * 1000);
                // 防呆：確保數值在 1~2000 之間
                if (roundedVal < 1) roundedVal = 1;
                // Examples: "0.5" becomes 500. "3" becomes 3000, then 2000, shown as "2.000".
                // "0.0004" rounds to 0, then becomes 1, shown as "0.001".
                if (roundedVal > 2000) roundedVal = 2000;

                // A text box whose name contains "Press" drives the RT press slider, and every
                // other one drives RT release.
                Slider targetSlider = s.Name.Contains("Press") ? RTPressTrigger_Slider : RTReleaseTrigger_Slider;

                // With _isSyncing set, RTSlider_ValueChanged returns at once if it fires for this
                // change, so the text is formatted on the next line instead.
                targetSlider.Value = roundedVal;
                // Slider_DragCompleted is then called without being awaited. Its clamping and
                // capture run before it returns, and _isSyncing is cleared while its device
                // commands may still be in progress.
                s.Text = (roundedVal / 1000.0).ToString("0.000");
                // ★ 2. 強制呼叫狀態機進行發送與保存
                Slider_DragCompleted(targetSlider, null);
            }
            else
            {
                Slider targetSlider = s.Name.Contains("Press") ? RTPressTrigger_Slider : RTReleaseTrigger_Slider;
                // Unparsable text is replaced by the slider's current value. Nothing is sent or
                // saved.
                s.Text = (Math.Round(targetSlider.Value) / 1000.0).ToString("0.000");
            }
            _isSyncing = false;
        }

        private void VerticalSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // A re-entrant call returns before everything, including the stem and deadzone visuals
            // at the end.
            if (_isSyncing) return;

            if (sender is Slider s)
            {
                // The flag is set before clamping. Setting s.Value can raise this handler again,
                // and that inner call returns at the guard while this one continues with the
                // clamped value.
                _isSyncing = true; // 保護 Silder 內部文字的不被錯誤覆蓋

                try
                {
                    string name = s.Name;

                    // 1. 數值防穿透
                    if (Top_Deadzone_Slider != null && Button_Deadzone_Slider != null)
                    {
                        double topDZ = Top_Deadzone_Slider.Value;
                        double bottomDZ = Button_Deadzone_Slider.Value;
                        // Example: top 200 and bottom 300 keep press at 200 or above and release
                        // at 3000 or below.
                        double maxReleaseLimit = 3300 - bottomDZ;

                        if (name == "PressTrigger_Slider" && s.Value < topDZ) s.Value = topDZ;
                        else if (name == "ReleaseTrigger_Slider" && s.Value > maxReleaseLimit) s.Value = maxReleaseLimit;
                    }

                    // 2. ★ 只更新純數字文字區塊 (距離 mm)
                    double displayMM = Math.Round(s.Value) / 1000.0;
                    // One decimal is shown, so 1500 reads "1.5 mm". The slider name picks which
                    // text block is updated.
                    if (name == "PressTrigger_Slider" && PressTrigger_Slider_TextBlock != null)
                        PressTrigger_Slider_TextBlock.Text = displayMM.ToString("0.0") + " mm";
                    else if (name == "ReleaseTrigger_Slider" && ReleaseTrigger_Slider_TextBlock != null)
                        ReleaseTrigger_Slider_TextBlock.Text = displayMM.ToString("0.0") + " mm";
                    else if (name == "Top_Deadzone_Slider" && Top_Deadzone_Slider_TextBlock != null)
                        Top_Deadzone_Slider_TextBlock.Text = displayMM.ToString("0.0") + " mm";
                    else if (name == "Button_Deadzone_Slider" && Button_Deadzone_Slider_TextBlock != null)
                        Button_Deadzone_Slider_TextBlock.Text = displayMM.ToString("0.0") + " mm";
                }
                finally
                {
                    // The finally clears the flag even if a text update throws.
                    _isSyncing = false;
                }
            }

            // 3. 軸體與死區視覺更新 (不經過任何文字修改邏輯)
            if (SwitchStemTransform != null && PressTrigger_Slider != null)
            {
                // On every non-re-entrant call, whichever slider changed, the stem offset is set
                // to the press value divided by 100 (1500 gives 15), and the deadzone offsets are
                // recomputed.
                double currentDistanceMM = PressTrigger_Slider.Value;
                SwitchStemTransform.Y = currentDistanceMM / 100.0;
            }
            UpdateDeadzoneVisuals();
        }
        #endregion

        #region Magnetic_Button
        /// <summary>
        /// [STRIKE700 專屬] 執行多鍵批次發送 (5 次 56 bytes，確保大數據封包正確)
        /// </summary>
        /// <param name="dataList">從 JSON 堆疊產出的大封包 (最大應為 300 bytes)</param>
        /// <param name="sendCmd">這是一個委派，它將指向 Device_Keyboard_Strike700 的實際發送指令</param>
        /// <param name="finalStopValue">最後一組封包的停止標記值</param>
        private void ExecuteBatchSend_Sequence(byte[] dataList, Action<byte, byte, byte[]> sendCmd, byte finalStopValue)
        {
            // A null table, from a profile that could not be read, sends nothing.
            if (dataList == null) return;
            // STRIKE700 必須做 5 次，每次 56 bytes (0, 1, 2, 3, 4)
            for (int cycle = 0; cycle < 5; cycle++)
            {
                // Each chunk is a freshly zeroed 56-byte array. Five chunks cover offsets 0 to 279
                // of dataList. For the 168-byte one-byte table, chunks 0 to 2 hold all of it and
                // chunks 3 and 4 are all zero.
                byte[] chunk = new byte[56];
                // Example: cycle 2 covers offsets 112 to 167.
                int offset = cycle * 56;

                // An offset past the end still sends an all-zero chunk, so every call issues
                // exactly five commands.
                if (offset < dataList.Length)
                {
                    // 安全複製，防止資料不足時發生 OutOfBounds
                    Array.Copy(dataList, offset, chunk, 0, Math.Min(56, dataList.Length - offset));
                }

                // 判斷是否為停止封包 (只有最後一組 4 使用 finalStopValue)
                byte stopSign = (cycle == 4) ? finalStopValue : (byte)0;

                // 直接發送 (Cycle, StopSign, Data)
                sendCmd((byte)cycle, stopSign, chunk);

                // After each chunk comes a 10 ms pause, about 50 ms per call. Only cycle 4 carries
                // finalStopValue; cycles 0 to 3 carry 0.
                System.Threading.Thread.Sleep(10);
            }
        }

        /// <summary>
        /// 取得 1byte 軸體指令封包 (單鍵讀 -> 0x80 | Bit7)
        /// </summary>
        public byte[] GetStackedList_1Byte_FromJSON(bool enableRT, List<string> selectedTags)
        {
            // Holds one byte per hardware id, for ids 0 to 167. Keys absent from the profile stay
            // 0. Unlike the two-byte builder, failures are thrown rather than returned as null, so
            // callers must catch them.
            byte[] dataList = new byte[168];

            // 1. 優先讀取 JSON
            try
            {
                int currentProfile = DataCenter._MainWindow.Device_Keyboard_Strike700.CurrentProfile;
                // The path follows whichever profile is current at call time.
                string filePath = GetProfileJsonPath(currentProfile);

                if (File.Exists(filePath))
                {
                    string json = File.ReadAllText(filePath);
                    KeyboardProfile profileData = JsonConvert.DeserializeObject<KeyboardProfile>(json);

                    if (profileData != null && profileData.Keys != null)
                    {
                        foreach (var unit in profileData.Keys)
                        {
                            // HardwareID is hex text, and a "0x" prefix is accepted. A parse
                            // failure lands in the catch below.
                            int index = Convert.ToInt32(unit.HardwareID, 16);
                            // The 168-byte buffer takes one byte per key. Keys with a HardwareID
                            // of 168 or above are skipped rather than written. A key without
                            // group 4, or any read or parse failure, stops the batch.
                            if (index < dataList.Length)
                            {
                                if (unit.DataGroups == null || unit.DataGroups.Count <= 4)
                                    throw new InvalidDataException("Missing data group 4 for " + unit.HardwareID);
                                // ★ STRIKE700 開關在 Index 4，不是 5 (5 是 Press Trigger)
                                byte val = Convert.ToByte(unit.DataGroups[4], 16);
                                // Group 4 is parsed as a single hex byte and stored at the key's
                                // own index.
                                dataList[index] = val;
                            }
                        }
                    }
                    else
                    {
                        throw new InvalidDataException("Profile has no keys.");
                    }
                }
                else
                {
                    throw new FileNotFoundException("Profile file not found.", filePath);
                }
            }
            catch (Exception ex)
            {
                // This wrapping also covers the method's own FileNotFoundException and
                // InvalidDataException. Callers always see InvalidDataException with the cause as
                // InnerException.
                throw new InvalidDataException("Profile data could not be read: " + ex.Message, ex);
            }

            // 2. 應用當前多選狀態
            foreach (string tag in selectedTags)
            {
                // Tags are parsed outside the try, so a bad tag throws FormatException directly,
                // unwrapped.
                int index = Convert.ToInt32(tag, 16);
                if (index < dataList.Length)
                {
                    // Bits 0 to 6 are kept and bit 7 is set from enableRT. For example, stored
                    // 0x05 with RT on gives 0x85, and stored 0x85 with RT off gives 0x05.
                    byte baseVal = (byte)(dataList[index] & 0x7F);

                    if (enableRT)
                        dataList[index] = (byte)(baseVal | 0x80);
                    else
                        dataList[index] = baseVal;
                }
            }

            return dataList;
        }

        /// <summary>
        /// 取得 2 byte 參數封包 (讀 JSON -> 應用 UI 值)
        /// </summary>
        public byte[] GetStackedList_2Byte_FromJSON(int dataGroupIndex, int uiValue, List<string> _currentSelectedTags)
        {
            // Each key owns two slots starting at HardwareID times 2, which fits ids 0 to 149. The
            // parameter shadows the field of the same name, so the list the caller passes is the
            // one used.
            byte[] dataList = new byte[300]; // 支援多鍵封包長度

            // 1. 先讀取 JSON (作為底層基礎)
            try
            {
                int currentProfile = DataCenter._MainWindow.Device_Keyboard_Strike700.CurrentProfile;
                string filePath = GetProfileJsonPath(currentProfile);

                if (File.Exists(filePath))
                {
                    string json = File.ReadAllText(filePath);
                    KeyboardProfile profileData = JsonConvert.DeserializeObject<KeyboardProfile>(json);

                    if (profileData != null && profileData.Keys != null)
                    {
                        foreach (var unit in profileData.Keys)
                        {
                            // 對應 Strike700 的 2 Byte Index (HardwareID * 2)
                            int index = Convert.ToInt32(unit.HardwareID, 16) * 2;
                            // The key's DataGroups entry is read as a space-separated pair of hex
                            // byte strings, low first. An entry without the group or with fewer
                            // than two bytes, or any read or parse failure, stops the batch.
                            if (index + 1 < dataList.Length)
                            {
                                // A key is checked only if its slots fit in the table. Keys that
                                // do not fit are skipped before their groups are read.
                                if (unit.DataGroups == null || unit.DataGroups.Count <= dataGroupIndex)
                                    throw new InvalidDataException("Missing data group " + dataGroupIndex + " for " + unit.HardwareID);
                                string valStr = unit.DataGroups[dataGroupIndex];
                                // Example: "DC 05" gives low 0xDC and high 0x05, which is 1500.
                                // Tokens after the second are ignored. A doubled space yields an
                                // empty token, and parsing it fails.
                                string[] bytes = valStr.Split(' ');
                                if (bytes.Length >= 2)
                                {
                                    dataList[index] = Convert.ToByte(bytes[0], 16);   // Low
                                    dataList[index + 1] = Convert.ToByte(bytes[1], 16); // High
                                }
                                else
                                {
                                    throw new InvalidDataException("Incomplete data group " + dataGroupIndex + " for " + unit.HardwareID);
                                }
                            }
                        }
                    }
                    else
                    {
                        throw new InvalidDataException("Profile has no keys.");
                    }
                }
                else
                {
                    throw new FileNotFoundException("Profile file not found.", filePath);
                }
            }
            catch (Exception ex)
            {
                // No table is returned, so ExecuteBatchSend_Sequence sends nothing for this batch.
                DataCenter._MainWindow.ErrorLogMessagePrint("Profile data could not be read: " + ex.Message);
                // The failure is logged and null returned. No table is half-filled from a partly
                // read profile.
                return null;
            }

            // 2. 將當前 UI 的數值寫入選中的索引
            byte uiLow = (byte)(uiValue & 0xFF);
            // The same low-first split is used here. Values above 65535 lose their upper bits.
            byte uiHigh = (byte)((uiValue >> 8) & 0xFF);

            foreach (string tag in _currentSelectedTags)
            {
                int itemIndex = Convert.ToInt32(tag, 16) * 2;
                // Tags whose slots fall outside the table are skipped without error.
                if (itemIndex + 1 < dataList.Length)
                {
                    dataList[itemIndex] = uiLow;
                    dataList[itemIndex + 1] = uiHigh;
                }
            }
            return dataList;
        }


        // 全選按鈕
        private void Button_SelectAll_Click(object sender, RoutedEventArgs e)
        {
            // 1. 清除舊狀態
            _currentSelectedTags.Clear();
            // The count is zeroed here and rebuilt from the list after the loop.
            _currentSelectedCount = 0;

            // 2. 強制啟用設定面板 (因為全選代表要改整組，所以一定要啟用)
            SetSettingsPanelEnabled(true);

            // 3. 特殊處理：如果是第一次點擊，強制秀出游標、隱藏底圖
            if (_isFirstMagnetic)
            {
                // The cursor is shown and the base image hidden only on the first use of the
                // magnetic view.
                Button_MagneticButtons.Visibility = Visibility.Visible;
                img_key.Visibility = Visibility.Collapsed;
                UpdateRT_UI_State(false, false);
                _isFirstMagnetic = false;
            }

            // 4. 遍歷 ItemsControl 的所有項目，強制打勾
            foreach (var item in Group_Button_Magnetic.Items)
            {
                // 取得對應的 UI 容器
                var container = Group_Button_Magnetic.ItemContainerGenerator.ContainerFromItem(item) as ContentPresenter;
                // ContainerFromItem returns null for items with no generated container. Such items
                // are neither ticked nor added to the selection.
                if (container != null)
                {
                    // 透過 VisualTree 抓到內部的 CheckBox
                    var checkBox = VisualTreeHelper.GetChild(container, 0) as CheckBox;
                    // Only a container whose first visual child is a CheckBox takes part.
                    if (checkBox != null)
                    {
                        // 強制設為 true
                        checkBox.IsChecked = true;

                        // 以 Tag 紀錄選取的按鍵
                        if (checkBox.Tag != null)
                        {
                            // Tag must hold a boxed byte. Unboxing anything else throws
                            // InvalidCastException, which this method does not catch. For example,
                            // 26 becomes "0x1A", the form the hex parsers elsewhere read back.
                            byte id = (byte)checkBox.Tag;
                            string hexTag = $"0x{id:X2}";
                            _currentSelectedTags.Add(hexTag);
                        }
                    }
                }
            }
            // Count and label come from the rebuilt list, so a box with a null Tag is ticked but
            // not counted.
            _currentSelectedCount = _currentSelectedTags.Count;
            txt_SelectedCount.Text = _currentSelectedCount.ToString();
        }

        // 清除選取按鈕
        private void Button_ClearAll_Click(object sender, RoutedEventArgs e)
        {
            // 遍歷 ItemsControl 的所有項目，強制取消打勾
            foreach (var item in Group_Button_Magnetic.Items)
            {
                // Items without a generated container keep whatever check state they had.
                var container = Group_Button_Magnetic.ItemContainerGenerator.ContainerFromItem(item) as ContentPresenter;
                if (container != null)
                {
                    var checkBox = VisualTreeHelper.GetChild(container, 0) as CheckBox;
                    if (checkBox != null)
                    {
                        // 強制設為 false
                        checkBox.IsChecked = false;
                    }
                }
            }

            // 確保清空與自我修復
            _currentSelectedTags.Clear();
            // The selection list is emptied after the boxes are unticked. _isFirstMagnetic is left
            // as it was, so select-all's first-use reveal does not run again.
            _currentSelectedCount = 0;

            // 取消選取後，強制關閉設定面板變成半透明
            SetSettingsPanelEnabled(false);

            txt_SelectedCount.Text = _currentSelectedCount.ToString();
        }
        #endregion
    }
}
