/*
 * Manages keyboard macro profiles kept as JSON files in ProfileFolder, named
 * Macro_{slot}_{UID}.json for the fixed slots 0–29, and mirrored in _macroList for the profile
 * list. LoadExistingMacroProfiles builds that list from disk; rename, export and import all read
 * or write the same files, matching list entries by FileID. The step editor works on the shared
 * HookHandle.Keyboard_MacroAllStepList, renumbering steps 1..n after each delete or drag and
 * normalizing delays when a delay box loses focus. Import decodes and checks a file, claims the
 * lowest free slot, saves it, then calls SyncSingleMacroToFirmware, which sends the steps to the
 * keyboard in one to three packets.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Management;
using System.Security.Cryptography;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Threading;
using Microsoft.Win32;
using Newtonsoft.Json;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media.Effects;
using System.Windows.Media.Imaging;
using System.Threading;
using Newtonsoft.Json.Linq;
using System.Xml.Linq;

namespace UC_Gaming_Gear
{
    /// <summary>
    /// UC_Keyboard_STRIKE700.xaml 的交互逻辑
    /// </summary>
    public partial class UC_Keyboard_STRIKE700 : UserControl
    {
        #region Macro 區

        /// <summary>
        /// 掃描硬碟中的巨集檔並恢復名稱
        /// </summary>
        private void LoadExistingMacroProfiles()
        {
            // The list is rebuilt from scratch, so a profile whose file was deleted disappears and
            // none appear twice.
            _macroList.Clear();
            string path = ProfileFolder;
            // The UID is part of every macro file name, so only files written for this computer's
            // UID are found.
            string UID = GetComputerUID();
            const int total = 30; // Macro 0-29 (fixed slots)
            for (int i = 0; i < total; i++)
            {
                // Slots with no file are skipped, so the list can have gaps, e.g. only slots 0, 2
                // and 5.
                string fileName = Path.Combine(path, $"Macro_{i}_{UID}.json");
                if (File.Exists(fileName))
                {
                    string displayName = $"Macro Profile {i + 1}";
                    // Default values used when the file cannot be parsed: the name "Macro Profile
                    // {i+1}" and the slot number from the file name.
                    int fileId = i; // 預設使用迴圈索引

                    try
                    {
                        string jsonContent = File.ReadAllText(fileName);
                        var data = JsonConvert.DeserializeObject<MacroProfileData>(jsonContent);
                        if (data != null)
                        {
                            // 找出名稱
                            if (!string.IsNullOrEmpty(data.ProfileName))
                                displayName = data.ProfileName;

                            // 優先使用 JSON 內部記錄的 ID，若為 0 則保持檔名解析出的 ID
                            if (data.FileID != 0 || i == 0)
                            {
                                // The JSON FileID is taken unless it is 0 in a slot other than 0.
                                // Example: Macro_4 holding FileID 0 keeps fileId 4, while Macro_0
                                // always takes its stored value.
                                fileId = data.FileID;
                            }
                            if (string.IsNullOrWhiteSpace(data.ProfileName))
                            {
                                // 用資源 key 找「Macro」字串(多語系)，取不到 fallback 英文
                                string macroLabel = Application.Current.TryFindResource("T_String_Macro") as string;
                                if (string.IsNullOrEmpty(macroLabel))
                                    macroLabel = "Macro";
                                // Example: a blank ProfileName in slot 4 with no translated
                                // resource gives "Macro 5", with a space between the label and the
                                // number.
                                displayName = $"{macroLabel} {fileId + 1}";
                            }
                            else
                            {
                                displayName = data.ProfileName;
                            }
                        }
                    }
                    catch { /* 忽略解析錯誤，使用預設名稱與檔名索引 */ }

                    // The item's FileID is the key that rename, export and import later use to
                    // find both the list entry and its file.
                    _macroList.Add(new MacroItem { Name = displayName, FileID = fileId });
                }
            }
        }

        /// <summary>
        /// Leaves the macro step editor and returns to the profile panel, discarding the steps
        /// being edited.
        /// </summary>
        private void Button_Click_MacroData_EdiBack(object sender, RoutedEventArgs e)
        {
            // 防止按下 Back 的瞬間錄製還開著
            if (CheckBox_MacroRecord.IsChecked == true)
            {
                // Recording is turned off before the step list is cleared, so no step is recorded
                // into the list just after it is emptied.
                CheckBox_MacroRecord.IsChecked = false;
            }

            // The step list and step count are shared static state in HookHandle, so clearing them
            // here resets them for the next macro edit.
            HookHandle.Keyboard_MacroAllStepList.Clear();
            HookHandle.Keyboard_MacroCount = 0;

            MacroEdit.Visibility = Visibility.Collapsed;
            Macro_Profile_Rename.Visibility = Visibility.Collapsed;

            // 啟用 SetKeyMapping 與 EditMacro
            MacroProfile.Visibility = Visibility.Visible;        // Macro 編輯盤
            BackKeyMapping.Visibility = Visibility.Visible;
            SetKeyMapping.Visibility = Visibility.Visible;
            // Key mapping can be set only while a profile is selected in the list (SelectedIndex
            // -1 means none).
            SetKeyMapping.IsEnabled = (List_MacroDataProfile.SelectedIndex != -1);

            Macro_error_Hint.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Deletes the step whose row button was clicked; the step comes from the button's
        /// DataContext.
        /// </summary>
        private void BtnDeleteStep_Click(object sender, RoutedEventArgs e)
        {
            // 取得被點擊按鈕所綁定的資料物件
            if ((sender as FrameworkElement)?.DataContext is HookHandle.MacroOneStep stepToDelete)
            {
                // 1. 從清單中移除
                HookHandle.Keyboard_MacroAllStepList.Remove(stepToDelete);

                // 2. 重新校正所有步驟的 Index 編號 (刪除後 2,3,4,5 要變成 1,2,3,4)
                for (int i = 0; i < HookHandle.Keyboard_MacroAllStepList.Count; i++)
                {
                    // Renumbering keeps index contiguous from 1. Example: deleting step 2 of 5
                    // turns the remaining 1,3,4,5 into 1,2,3,4. The delay rule in
                    // DelayTextBox_LostFocus treats index 1 specially, so a step that becomes
                    // first is affected.
                    HookHandle.Keyboard_MacroAllStepList[i].index = i + 1;
                }

                // 3. 更新清單與按鈕狀態
                ListView_MacroSetting.Items.Refresh();

                // The Save button's enabled state, read right after validation, decides whether
                // the error hint appears.
                ValidateMacroSteps();
                if (!Button_MacroData_Save.IsEnabled)
                {
                    Macro_error_Hint.Visibility = Visibility.Visible;
                    // The list shrinks to 480 to leave room for the error hint.
                    ListView_MacroSetting.Height = 480;
                }
            }
        }

        /// <summary>
        /// Starts a drag for the clicked step row, with the step object as the drag data read later
        /// by ListView_MacroSetting_Drop.
        /// </summary>
        private void MacroStep_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // 當使用者按下某一行時，啟動拖曳事件
            if ((sender as FrameworkElement)?.DataContext is HookHandle.MacroOneStep stepToDrag)
            {
                // 發起拖曳操作，並告訴系統拖曳的資料是這個步驟物件
                DragDrop.DoDragDrop(sender as DependencyObject, stepToDrag, DragDropEffects.Move);
            }
        }

        /// <summary>
        /// Allows the Move effect over the list for any dragged data, so the cursor shows a move
        /// icon.
        /// </summary>
        private void ListView_MacroSetting_DragOver(object sender, DragEventArgs e)
        {
            e.Effects = DragDropEffects.Move; // 顯示為移動圖示
            e.Handled = true;
        }

        /// <summary>
        /// Reorders steps by dropping one row onto another.
        /// </summary>
        private void ListView_MacroSetting_Drop(object sender, DragEventArgs e)
        {
            // 取得被拖曳的項目
            var droppedData = e.Data.GetData(typeof(HookHandle.MacroOneStep)) as HookHandle.MacroOneStep;
            // 取得放下的目標項目
            var target = (e.OriginalSource as FrameworkElement)?.DataContext as HookHandle.MacroOneStep;

            // Nothing happens unless the drop lands on a different step row, so a drop on empty
            // list space or on the same row changes nothing.
            if (droppedData != null && target != null && droppedData != target)
            {
                // Position of the dragged step. Example: dragging the step at position 0 onto the
                // one at position 3 moves it to position 3, and the steps in between shift up by
                // one.
                int removedIdx = HookHandle.Keyboard_MacroAllStepList.IndexOf(droppedData);
                int targetIdx = HookHandle.Keyboard_MacroAllStepList.IndexOf(target);

                // 直接在集合中移動位置，UI 會自動更新
                HookHandle.Keyboard_MacroAllStepList.Move(removedIdx, targetIdx);

                // 重新校正 index 順序
                for (int i = 0; i < HookHandle.Keyboard_MacroAllStepList.Count; i++)
                {
                    // Same renumbering as after a delete, so index again runs 1..n in the new
                    // order.
                    HookHandle.Keyboard_MacroAllStepList[i].index = i + 1;
                }
                ListView_MacroSetting.Items.Refresh();

                ValidateMacroSteps();
                if (!Button_MacroData_Save.IsEnabled)
                {
                    Macro_error_Hint.Visibility = Visibility.Visible;
                    ListView_MacroSetting.Height = 480;
                }
            }
        }

        /// <summary>
        /// Blocks typed characters that are not digits. Pasted text does not raise this event, so
        /// DelayTextBox_LostFocus filters the text again.
        /// </summary>
        private void DelayTextBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // 只允許輸入數字
            e.Handled = new Regex("[^0-9]+").IsMatch(e.Text);
        }

        /// <summary>
        /// Applies the delay rules to a step when its delay box loses focus.
        /// </summary>
        private void DelayTextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            if (!(sender is TextBox textBox)) return;

            // 取得綁定的資料模型 (MacroOneStep)
            if (textBox.DataContext is HookHandle.MacroOneStep step)
            {
                // 1. 強制過濾：只保留正整數（防止非數字或負數）
                string digitsOnly = Regex.Replace(textBox.Text, @"[^\d]", "");
                // An empty or all-non-digit entry counts as 0, which then becomes 0 for the first
                // step and 10 for any other step.
                if (string.IsNullOrEmpty(digitsOnly))
                {
                    digitsOnly = "0";
                }

                // A digit string too long for int fails TryParse, and the step's delay is then
                // left unchanged.
                if (int.TryParse(digitsOnly, out int val))
                {
                    // 2. 邏輯限制：
                    // 若是第一步(index=1)，強制設為 0
                    if (step.index == 1)
                    {
                        // The first step always gets delay 0, whatever was typed.
                        val = 0;
                    }
                    else
                    {
                        // 若不是第一步，最小限制 10ms
                        if (val < 10) val = 10;

                        // 3. 捨去到十的倍數 (例如 18 -> 10, 23 -> 20)
                        val = val - (val % 10);
                    }

                    // 上限 65530
                    if (val > 65530) val = 65530;

                    // 更新資料模型
                    step._delaytime = val;
                }
            }
        }

        #region Macro Profile Rename 事件

        #region 巨集改名 UI 事件
        /// <summary>
        /// 進入改名模式
        /// </summary>
        private void Button_Click_MacroNameEdit(object sender, RoutedEventArgs e)
        {
            // 進入編輯模式視覺化
            TextBox_MacroName.IsReadOnly = false;
            // Shows Save and Cancel for the rename and the disabling overlay. Both buttons end
            // edit mode and undo these changes.
            Button_MacroData_MacroNameSave.Visibility = Visibility.Visible;
            Button_MacroData_MacroNameCancel.Visibility = Visibility.Visible;
            Border_MacroDisable_Rename.Visibility = Visibility.Visible;

            // The Edit button is hidden while editing, so rename mode cannot be entered twice.
            Button_MacroNameEdit.Visibility = Visibility.Collapsed;
            // 提升層級並抓焦點
            TextBox_MacroName.Focus();
            TextBox_MacroName.SelectAll();
            // The rename panel goes to z-index 0 while editing. Save and Cancel put it back at 80.
            Panel.SetZIndex(StackPanel_Rename, 0);

        }
        /// <summary>
        /// 使用者按下「儲存」按鈕
        /// </summary>
        private void Button_Click_MacroNameSave(object sender, RoutedEventArgs e)
        {
            // All work happens in UpdateCurrentMacroName, including leaving edit mode on success.
            UpdateCurrentMacroName();
        }

        /// <summary>
        /// 使用者按下「取消」按鈕
        /// </summary>
        private void Button_Click_MacroNameCancel(object sender, RoutedEventArgs e)
        {
            // -1 means no profile is being edited, and then only the edit-mode reset below runs.
            if (_currentEditingFileID != -1)
            {
                // The list entry, not the file, holds the name that is restored into the text box.
                var item = _macroList.FirstOrDefault(x => x.FileID == _currentEditingFileID);
                if (item != null)
                {
                    // 將輸入框文字重設回 ListBox 裡的原名字
                    this.TextBox_MacroName.Text = item.Name;
                }
            }

            // 退出編輯模式
            Button_MacroData_MacroNameSave.Visibility = Visibility.Collapsed;
            // Same reset of the rename controls as at the end of UpdateCurrentMacroName.
            Button_MacroData_MacroNameCancel.Visibility = Visibility.Collapsed;
            Border_MacroDisable_Rename.Visibility = Visibility.Collapsed;

            Button_MacroNameEdit.Visibility = Visibility.Visible;
            TextBox_MacroName.IsReadOnly = true;

            // 退回原位
            Panel.SetZIndex(StackPanel_Rename, 80);
        }

        /// <summary>
        /// Empty handler: losing focus neither saves nor cancels the rename.
        /// </summary>
        private void TextBox_MacroName_LostFocus(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Empty handler: clicking the rename overlay does nothing.
        /// </summary>
        private void Border_MacroDisable_Rename_MouseLeftButtonDown(object sender, RoutedEventArgs e)
        {
        }

        #endregion
        #region Macro改名檔案更新

        /// <summary>
        /// 更新巨集名稱並存檔，然後離開編輯模式
        /// </summary>
        private void UpdateCurrentMacroName()
        {
            // With no profile being edited, or with a blank name, the method returns before the
            // edit-mode reset at its end, so the rename controls stay open.
            if (_currentEditingFileID == -1) return;

            string newName = TextBox_MacroName.Text;
            if (string.IsNullOrWhiteSpace(newName)) return;

            // 1. 更新 ListBox 裡面的 UI
            var item = _macroList.FirstOrDefault(x => x.FileID == _currentEditingFileID);
            if (item != null)
            {
                // The list entry is renamed even when the JSON file below is missing, in which
                // case the change lives only in memory until the next load.
                item.Name = newName;
                this.List_MacroDataProfile.Items.Refresh();
            }

            // 2. 更新實體 JSON 檔案與內部資訊(如果檔案存在)
            string UID = GetComputerUID();
            // The file is found by the same slot-and-UID name pattern that
            // LoadExistingMacroProfiles scans.
            string fileName = Path.Combine(ProfileFolder, $"Macro_{_currentEditingFileID}_{UID}.json");

            if (File.Exists(fileName))
            {
                // The file is read, changed and rewritten as a whole, so only ProfileName changes;
                // all other stored fields are written back as deserialized.
                try
                {
                    // A. 讀取並解析原本的 JSON
                    string jsonContent = File.ReadAllText(fileName);
                    var data = JsonConvert.DeserializeObject<MacroProfileData>(jsonContent);

                    if (data != null)
                    {
                        // B. 覆蓋設定檔內的名稱
                        data.ProfileName = newName;

                        // C. 序列化回 JSON 並存檔
                        string updatedJson = JsonConvert.SerializeObject(data, Newtonsoft.Json.Formatting.Indented);
                        File.WriteAllText(fileName, updatedJson);
                    }
                }
                catch (Exception ex)
                {
                    // A read or write error is only logged, and edit mode is still left.
                    DataCenter._MainWindow.ErrorLogMessagePrint($"改名存檔失敗: {ex.Message}");
                }
            }
            // 離開編輯模式
            Button_MacroData_MacroNameSave.Visibility = Visibility.Collapsed;
            Button_MacroData_MacroNameCancel.Visibility = Visibility.Collapsed;
            Border_MacroDisable_Rename.Visibility = Visibility.Collapsed;
            Button_MacroNameEdit.Visibility = Visibility.Visible;

            TextBox_MacroName.IsReadOnly = true;
            // 退回原位
            Panel.SetZIndex(StackPanel_Rename, 80);
        }

        #endregion
        #endregion

        /// <summary>
        /// Sends one saved macro slot to the keyboard: reads its JSON, rebuilds the steps, converts
        /// them to bytes and writes them in one to three packets.
        /// </summary>
        private void SyncSingleMacroToFirmware(int macroID)
        {
            try
            {
                string path = ProfileFolder;
                string UID = GetComputerUID();
                string fileName = Path.Combine(path, $"Macro_{macroID}_{UID}.json");

                // A slot with no file is skipped silently.
                if (!File.Exists(fileName)) return; // 快速過濾，效能最快

                // 讀取檔案並解析
                var data = JsonConvert.DeserializeObject<MacroProfileData>(File.ReadAllText(fileName));

                // A file that parses to null, or has no step list, sends nothing and logs nothing.
                if (data != null && data.UiSteps != null) // 確保是有效設定檔且裡面有步驟
                {
                    // --- 1. 將裡面的步驟解析成 MacroOneStep & 寫入資料集 ---
                    List<HookHandle.MacroOneStep> LocalMacroSteps = new List<HookHandle.MacroOneStep>();
                    foreach (var s in data.UiSteps)
                    {
                        // Steps are numbered 1..n in file order, the same numbering the editor
                        // keeps.
                        var step = new HookHandle.MacroOneStep(s.Delay)
                        {
                            KeyboardHIDCode = (byte)s.Code,
                            instruction = s.Instr,
                            index = LocalMacroSteps.Count + 1
                        };
                        LocalMacroSteps.Add(step);
                    }

                    // --- 2. 轉換為 Packet-ready 的 16進位字串清單 ---
                    var stepHexList = ConvertToHexString(LocalMacroSteps);

                    // --- 3. 寫入硬體 (分頁邏輯) ---
                    byte[] MacroData = new byte[128];
                    int validDataCount = 0;

                    // At most 128 bytes are sent; any further hex entries are dropped. Each entry
                    // is parsed as base 16, and an invalid entry throws into the catch below.
                    for (int i = 0; i < stepHexList.Count && i < 128; i++)
                    {
                        MacroData[i] = Convert.ToByte(stepHexList[i], 16);
                        validDataCount++;
                    }

                    int looptime = 1; // 預設為 1
                    // A LoopTime of 0 or below is sent as 1.
                    if (data.LoopTime > 0) looptime = data.LoopTime;

                    ConvertLoopimeToBytes(looptime, out byte Loop1, out byte Loop2);

                    // The byte count picks the packet count: under 55 gives one packet, 55–110
                    // gives two, 111–128 gives three. Example: 60 bytes gives SetMacroData1 and
                    // then SetMacroData2.
                    if (validDataCount < 55) // 容量
                    {
                        // The final argument is 1 on the packet call that ends the sequence and 0
                        // when another call follows.
                        DataCenter._MainWindow.Device_Keyboard_Strike700.SetMacroData1((byte)macroID, Loop1, Loop2, MacroData, 1);
                    }
                    else if (validDataCount < 111) // 雙分割容量
                    {
                        DataCenter._MainWindow.Device_Keyboard_Strike700.SetMacroData1((byte)macroID, Loop1, Loop2, MacroData, 0);
                        // A 200 ms pause separates packets. It blocks the calling thread, which is
                        // the UI thread when called from an import click.
                        Thread.Sleep(200);
                        DataCenter._MainWindow.Device_Keyboard_Strike700.SetMacroData2((byte)macroID, MacroData, 1);
                    }
                    else // 三分割
                    {
                        DataCenter._MainWindow.Device_Keyboard_Strike700.SetMacroData1((byte)macroID, Loop1, Loop2, MacroData, 0);
                        Thread.Sleep(200);
                        DataCenter._MainWindow.Device_Keyboard_Strike700.SetMacroData2((byte)macroID, MacroData, 0);
                        Thread.Sleep(200);
                        DataCenter._MainWindow.Device_Keyboard_Strike700.SetMacroData3((byte)macroID, MacroData);
                    }

                    // 寫入成功提示
                    DataCenter._MainWindow.ProgramLogMessagePrint($"Macro {macroID} 同步成功");
                }
            }
            catch (Exception ex)
            {
                // 捕捉在寫入時發生的錯誤，並記錄到錯誤日誌
                DataCenter._MainWindow.ErrorLogMessagePrint($"Macro {macroID} 同步失敗: {ex.Message}");
            }
        }

        /// <summary>
        /// Exports a profile's stored JSON through EncodeProfile to a file the user picks.
        /// </summary>
        private void BtnExportMacro_Click(object sender, RoutedEventArgs e)
        {
            var item = (sender as Button)?.DataContext as MacroItem;
            string UID = GetComputerUID();
            // The macro entry comes from the clicked row button's DataContext.
            if (item == null) return;

            string path = ProfileFolder;
            string fileName = Path.Combine(path, $"Macro_{item.FileID}_{UID}.json");

            // Only profiles that have a file on disk can be exported.
            if (!File.Exists(fileName))
            {
                DataCenter._MainWindow.ErrorLogMessagePrint("找不到該巨集的本機設定檔！", "匯出失敗");
                return;
            }

            SaveFileDialog saveFileDialog1 = new SaveFileDialog();
            saveFileDialog1.Filter = "json (*.json)|*.json";
            // The suggested file name is the profile's display name.
            saveFileDialog1.FileName = item.Name + ".json";
            saveFileDialog1.Title = "PELRAVEL Center";

            if (saveFileDialog1.ShowDialog() == true)
            {
                try
                {
                    // 直接「搬運」磁碟中已存在且完整的 JSON 字串
                    string rawJson = File.ReadAllText(fileName);

                    // 取出 序列化字串 => 轉碼
                    string encodedContent = EncodeProfile(rawJson);
                    // An empty encode result counts as failure, and no file is written.
                    if (string.IsNullOrEmpty(encodedContent))
                    {
                        DataCenter._MainWindow.ErrorLogMessagePrint("轉碼發生錯誤，巨集匯出失敗！", "匯出錯誤");
                        return;
                    }

                    // 寫入使用者選擇的路徑
                    // *禁止加上封包字頭 "EncodedProfile:"，否則載入器會因 JSON 解析錯誤而拋出分頁崩潰。
                    File.WriteAllText(saveFileDialog1.FileName, encodedContent);
                    // The exported file holds only the encoded text, which BtnImportMacro_Click
                    // decodes with DecodeProfile.
                    DataCenter._MainWindow.ProgramLogMessagePrint($"巨集「{item.Name}」匯出成功！", "匯出完成");
                }
                catch (Exception ex)
                {
                    DataCenter._MainWindow.ErrorLogMessagePrint("匯出時發生錯誤：" + ex.Message, "錯誤");
                }
            }
        }

        /// <summary>
        /// Imports an exported macro into the first free slot, saves it locally and sends it to the
        /// keyboard.
        /// </summary>
        private void BtnImportMacro_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.Filter = "json (*.json)|*.json";
            openFileDialog.Title = "PELRAVEL Center";

            string UID = GetComputerUID();
            if (openFileDialog.ShowDialog() == true)
            {
                try
                {
                    // Any exception from here on is caught at the end, which shows a popup and
                    // logs the message.
                    string jsonContent = File.ReadAllText(openFileDialog.FileName);

                    // 3. 解碼 (解碼出來的字串格式應與原本存檔時的字串完全相同)
                    string decryptedJson = DecodeProfile(jsonContent);
                    //解密防傷害安全保護罩
                    if (string.IsNullOrEmpty(decryptedJson))
                    {
                        // DecodeProfile returning empty is treated as a bad or altered file.
                        throw new Exception("巨集匯入失敗：檔案格式不正確或已被竄改。");
                    }
                    // --- 🔍 執行型號與類型驗證🔍 ---
                    var currentModel = DataCenter._MainWindow.KeyboardType.ToString();
                    // 先檢查關鍵字彙是否存在，取代直接用 R["xx"]
                    var obj = JObject.Parse(decryptedJson);
                    // Both tags must be present before ToString is called on them below.
                    if (obj["FileType"] == null || obj["KeyboardType"] == null)
                    {
                        throw new Exception("檔案格式錯誤：缺少必要的硬體身分證標籤，這不是一個有效的巨集檔。");
                    }

                    string fileType = obj["FileType"].ToString();
                    string fileModel = obj["KeyboardType"].ToString();

                    // Only macro files whose keyboard model contains "STRIKE700_" are accepted, so
                    // a full-key profile or another model's file is rejected.
                    if (fileType != "Macro" || !fileModel.Contains("STRIKE700_")) // 使用 Contains 防止型號微小變體不影響
                    {
                        throw new Exception(
                            "Macro匯入失敗，硬體不相容或誤選為全鍵設定檔！\n" +
                            $"(檔案型號: {fileModel}, 檔案類型: {fileType})");
                    }

                    var data = JsonConvert.DeserializeObject<MacroProfileData>(decryptedJson);

                    // Searches upward from 0 for the lowest slot used neither in _macroList nor on
                    // disk. Example: with slots 0, 1 and 3 taken, 2 is chosen.
                    int emptyfileid = 0;
                    while (true)
                    {
                        bool isIDUsed = false;

                        //檢查 app 記憶體清單 (ListView 上是不是已經有人用了 0 ?)
                        foreach (var su in _macroList)
                        {
                            if (su.FileID == emptyfileid)
                            {
                                isIDUsed = true;
                                break; // 有發現重複
                            }

                        }

                        // The disk check also catches files that exist but are not in the list.
                        string checkPath = Path.Combine(ProfileFolder, $"Macro_{emptyfileid}_{UID}.json");
                        if (File.Exists(checkPath))
                        {
                            isIDUsed = true;
                        }

                        // 如果完全沒人用這個 0 號為止
                        if (!isIDUsed)
                        {
                            break; // 跳出迴圈 0號是安全的
                        }
                        else
                        {
                            // 這個號碼被佔用了 去試下一個號碼 1
                            emptyfileid++;
                        }
                    }
                    // The search can return 30 or more only when slots 0–29 are all taken, and
                    // then the import fails.
                    if (emptyfileid >= 30)
                    {
                        throw new Exception("巨集匯入失敗：巨集欄位 (0-29) 已全部使用。");
                    }
                    // --- 強制劫持狀態 ---
                    data.FileID = emptyfileid; // 設定匯入後的 FileID，確保檔名可解析
                    var safename = data.ProfileName;
                    if (string.IsNullOrWhiteSpace(data.ProfileName) || data.ProfileName == " ")
                    {
                        // 用資源 key 找「Macro_」字串(多語系)，取不到 fallback 英文
                        string macroLabel = Application.Current.TryFindResource("T_String_Macro_") as string;
                        if (string.IsNullOrEmpty(macroLabel))
                            macroLabel = "Macro";
                        // Example: a blank name imported into slot 2 becomes "Macro3" (no space)
                        // with this resource key, unlike the "Macro 3" form used on load.
                        data.ProfileName = $"{macroLabel}{emptyfileid + 1}";
                    }
                    string saveFilePath = Path.Combine(ProfileFolder, $"Macro_{emptyfileid}_{UID}.json");
                    string updatedJson = JsonConvert.SerializeObject(data, Newtonsoft.Json.Formatting.Indented);
                    // The file is saved as plain indented JSON in the claimed slot, in the same
                    // form the loader and rename code read.
                    File.WriteAllText(saveFilePath, updatedJson);
                    var profileitem = new MacroItem()
                    {
                        Name = data.ProfileName,
                        FileID = emptyfileid
                    };
                    _macroList.Add(profileitem);
                    // The new entry goes at the end of the list, whatever its slot number.
                    List_MacroDataProfile.Items.Refresh();

                    //確定有成功寫入記憶體再同步到硬體韌體
                    SyncSingleMacroToFirmware(emptyfileid);

                    // 並且打印成功log
                    DataCenter._MainWindow.ProgramLogMessagePrint($"巨集「{data.ProfileName}」已成功匯入並同步至硬體！", "匯入完成");
                }
                catch (Exception ex)
                {
                    // On failure a popup shows the "StringDataError" resource text, and the
                    // detailed message is logged.
                    DataCenter._MainWindow._content.Text = this.TryFindResource("StringDataError") as string;
                    DataCenter._MainWindow.grid_PopMessage.Visibility = Visibility.Visible;
                    DataCenter._MainWindow.ErrorLogMessagePrint("Macro匯入失敗：" + ex.Message, "錯誤");
                }
            }
        }
        #endregion
        // 輔助方法：從 API 讀取圖片
        private BitmapImage LoadImageFromAPI(string relativePath)
        {
            // Builds a frozen bitmap from DataCenter.APIImagePath plus the relative path.
            BitmapImage img = new BitmapImage();
            img.BeginInit();
            // OnLoad reads the whole image during EndInit, so no source stream stays open after
            // this call.
            img.CacheOption = BitmapCacheOption.OnLoad;
            img.UriSource = new Uri(DataCenter.APIImagePath + relativePath, UriKind.RelativeOrAbsolute);
            img.EndInit();
            // Freezing makes the image read-only and usable from threads other than the one that
            // created it.
            img.Freeze();
            return img;
        }
    }
}
