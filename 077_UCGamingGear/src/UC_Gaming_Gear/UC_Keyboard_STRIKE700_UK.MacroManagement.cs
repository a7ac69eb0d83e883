/*
 * Manages the keyboard's macro profiles, which are stored as JSON files named
 * Macro_{slot}_{uid}.json in ProfileFolder, where uid comes from GetComputerUID and slot is 0 to
 * 29. LoadExistingMacroProfiles fills _macroList from those files, and the rename, import and
 * export handlers look entries up in it by FileID and use _currentEditingFileID to pick the file
 * to change. The step editor works on the shared HookHandle.Keyboard_MacroAllStepList: deleting
 * and drag-reordering renumber each step's 1-based index, then revalidate. Import writes a new
 * slot file and then calls SyncSingleMacroToFirmware, which rebuilds the steps from that file and
 * sends them to the device in one to three packets.
 */
using HidSharp;
using Microsoft.Win32;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.IO;
using System.Linq;
using System.Reflection.Emit;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security.Cryptography;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Threading;

namespace UC_Gaming_Gear
{
    /// <summary>
    /// UC_Keyboard_STRIKE700_UK.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Keyboard_STRIKE700_UK : UserControl
    {
        /// <summary>
        /// Rebuilds _macroList from disk. Slots are scanned in ascending order, so the list is
        /// ordered by slot number, and missing files simply leave gaps.
        /// </summary>
        private void LoadExistingMacroProfiles()
        {
            _macroList.Clear();
            string currentFolder = ProfileFolder;
            // 1. 取得當前電腦的 UID (確保連動 json 抓取的是這台電腦專屬的檔案)

            string uid = GetComputerUID();

            // Slots 0 to 29 are the only ones looked at, which matches the 30-slot limit that the
            // import handler enforces.
            for (int i = 0; i < 30; i++)
            {

                // 2. 組合檔名，檢查《這台電腦》是否有這個專屬 ID 的巨集檔
                string macroFile = Path.Combine(currentFolder, $"Macro_{i}_{uid}.json");

                if (File.Exists(macroFile))
                {
                    // 預設值：防止讀取失敗時顯示空字串
                    string displayName = $"Macro Profile {i + 1}";
                    // The fallback ID is the slot number taken from the file name. It is used when
                    // the JSON can't be read or holds no usable ID.
                    int internalFileID = i;

                    // Any read or parse error is swallowed by the empty catch below, and the entry
                    // is still listed with the defaults set above.
                    try
                    {
                        string jsonStr = File.ReadAllText(macroFile);
                        MacroProfileData data = JsonConvert.DeserializeObject<MacroProfileData>(jsonStr);

                        if (data != null)
                        {
                            // 3. 讀取存進 JSON 裡面的暱稱
                            if (!string.IsNullOrEmpty(data.ProfileName))
                            {
                                // This value is overwritten in the else branch below. Whatever is
                                // chosen here, the branch further down makes the final decision on
                                // the name.
                                displayName = data.ProfileName;
                            }
                            // 👇 3. 抓內部編號 (如果不是 0 才蓋掉)
                            if (data.FileID != 0 || i == 0) internalFileID = data.FileID;

                            // 👇 4. 巨集專屬暱稱 (如果是空的，才用資源 key 組合預設名稱)
                            if (string.IsNullOrWhiteSpace(data.ProfileName))
                            {
                                // When the stored name is blank, a name is built from the
                                // localized prefix and a 1-based ID. With the prefix "Macro" and
                                // ID 3 this gives "Macro 4".
                                string macroPrefix = Application.Current.TryFindResource("T_String_Macro") as string;
                                if (string.IsNullOrEmpty(macroPrefix)) macroPrefix = "Macro";
                                displayName = $"{macroPrefix} {internalFileID + 1}";
                            }
                            else
                            {
                                // 如果有存過名字，直接拿來用
                                displayName = data.ProfileName;
                            }

                        }
                    }
                    catch {}

                    // An entry is added for every existing slot file, even one that failed to
                    // parse.
                    _macroList.Add(new MacroItem
                    {
                        Name = displayName,
                        FileID = internalFileID
                    });
                }
            }

        }

            /// <summary>
            /// Leaves the step editor and returns to the profile list, throwing away any unsaved
            /// steps that were recorded.
            /// </summary>
            private void Button_Click_MacroData_EdiBack(object sender, RoutedEventArgs e)
        {

            // 加上這行：如果還在錄製中就強行按停止（觸發 Checkbox 的錄製結束邏輯）
            if (CheckBox_MacroRecord.IsChecked == true)
            {
                // In WPF, setting IsChecked to false raises the checkbox's unchecked handling, so
                // the recording-stop logic runs before the step cache below is cleared.
                CheckBox_MacroRecord.IsChecked = false;
            }

            // 1. 清空底層接 Hook 的錄製快取
            HookHandle.Keyboard_MacroAllStepList.Clear();
            // The counter is reset together with the list so that the next recording starts from
            // an empty state.
            HookHandle.Keyboard_MacroCount = 0;

            // 2. 退回到巨集主畫面 (多設定檔列表)
            MacroEdit.Visibility = Visibility.Collapsed;
            // The rename bar is hidden here as well, so that it does not stay visible on the list
            // screen.
            Macro_Profile_Rename.Visibility = Visibility.Collapsed; // 退回時收起藍條
            MacroProfile.Visibility = Visibility.Visible;

            // 3. 設定後續按鈕的顯示狀態
            BackKeyMapping.Visibility = Visibility.Visible;
            // The mapping button is shown again, but it is only enabled when a profile row is
            // selected.
            SetKeyMapping.Visibility = Visibility.Visible;
            // 動態判斷：如果有選中的設定檔就亮起，沒選中就反灰
            SetKeyMapping.IsEnabled = (List_MacroDataProfile.SelectedIndex != -1);

            // 4. 收起儲存錯誤提示
            Macro_error_Hint.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Removes the step whose row button was clicked, then renumbers the remaining steps so
        /// their indexes stay contiguous from 1.
        /// </summary>
        private void BtnDeleteStep_Click(object sender, RoutedEventArgs e)
        {
            // 抓取使用者想刪除的那一行資料
            var btn = sender as FrameworkElement;
            var step = btn?.DataContext as HookHandle.MacroOneStep;
            // A sender without a step as its DataContext is ignored.
            if (step == null) return;
            // 從 Keyboard_MacroAllStepList 中刪除它
            HookHandle.Keyboard_MacroAllStepList.Remove(step);

            // 幫剩下的列重新上號碼牌
            for (int i = 0; i < HookHandle.Keyboard_MacroAllStepList.Count; i++)
            {
                // For example, deleting the second of four steps leaves three steps numbered 1, 2
                // and 3.
                HookHandle.Keyboard_MacroAllStepList[i].index = i + 1;
            }

            // 強刷畫面
            ListView_MacroSetting.Items.Refresh();
            // Validation runs after renumbering, and the Save button's state is read afterwards to
            // decide whether the error hint must be shown.
            ValidateMacroSteps();
            // 👇 刪除按鍵後也重算高度
            if (Button_MacroData_Save.IsEnabled == false)
            {
                Macro_error_Hint.Visibility = Visibility.Visible;
                // When the hint is shown, the list is set to 480 so that the hint has room below
                // it.
                ListView_MacroSetting.Height = 480;
            }
        }

        /// <summary>
        /// Starts a move drag with the clicked step as the payload. DoDragDrop does not return
        /// until the drag ends.
        /// </summary>
        private void MacroStep_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The step is taken from the row's DataContext, and clicks outside a step row start no
            // drag.
            var item = (sender as FrameworkElement)?.DataContext as HookHandle.MacroOneStep;
            if (item != null)
            {
                // 啟動拖曳動作
                DragDrop.DoDragDrop(sender as DependencyObject, item, DragDropEffects.Move);
            }
        }

        private void ListView_MacroSetting_DragOver(object sender, DragEventArgs e)
        {
            // 只要有拽住東西在上面就設為「可移動」
            e.Effects = DragDropEffects.Move;
            // Every drag over the list is accepted as a move, whatever data it carries.
            e.Handled = true;
        }

        /// <summary>
        /// Moves the dragged step to the position of the step it was dropped on, then renumbers the
        /// steps and revalidates them.
        /// </summary>
        private void ListView_MacroSetting_Drop(object sender, DragEventArgs e)
        {
            // 1. 取得正在拖曳的資料與目標位置
            var droppedData = e.Data.GetData(typeof(HookHandle.MacroOneStep)) as HookHandle.MacroOneStep;
            // The target is whatever step is bound to the element under the pointer, so a drop on
            // empty space gives null and does nothing.
            var targetItem = (e.OriginalSource as FrameworkElement)?.DataContext as HookHandle.MacroOneStep;

            // Dropping a step onto itself is ignored.
            if (droppedData != null && targetItem != null && droppedData != targetItem)
            {
                // 2. 在 Keyboard_MacroAllStepList 陣列中進行實體交換
                int removedIdx = HookHandle.Keyboard_MacroAllStepList.IndexOf(droppedData);
                // Both indexes are read before the move, so they describe the list as it was
                // before anything changed.
                int targetIdx = HookHandle.Keyboard_MacroAllStepList.IndexOf(targetItem);

                // 使用 Move 方法讓元素在 List 中上下移動
                HookHandle.Keyboard_MacroAllStepList.Move(removedIdx, targetIdx);

                // 3. 重新編排所有指令的 index (序號)
                for (int i = 0; i < HookHandle.Keyboard_MacroAllStepList.Count; i++)
                {
                    // For example, with steps A, B, C and D, dragging A onto C calls Move(0, 2),
                    // which gives B, C, A, D numbered 1 to 4.
                    HookHandle.Keyboard_MacroAllStepList[i].index = i + 1;
                }

                // 4. 強制刷新畫面讓使用者看到結果
                ListView_MacroSetting.Items.Refresh();
                ValidateMacroSteps();
                // 👇 拖曳防呆：位置交換後同樣重算高度
                if (Button_MacroData_Save.IsEnabled == false)
                {
                    // As with deletion, an invalid result shows the hint and sets the list height
                    // to 480.
                    Macro_error_Hint.Visibility = Visibility.Visible;
                    ListView_MacroSetting.Height = 480;
                }
            }
        }


        /// <summary>
        /// Blocks any typed input that contains a non-digit. The LostFocus handler below cleans up
        /// whatever text still reaches the box.
        /// </summary>
        private void DelayTextBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // Setting Handled to true stops the typed text from being inserted.
            e.Handled = new Regex("[^0-9]+").IsMatch(e.Text);
        }

        /// <summary>
        /// Normalizes the typed delay and stores it on the bound step. The box's text is not
        /// rewritten here.
        /// </summary>
        private void DelayTextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            var textBox = sender as TextBox;
            if (textBox == null) return;

            var step = textBox.DataContext as HookHandle.MacroOneStep;
            if (step != null)
            {
                // 1. 把文字框裡亂七八糟的東西(包含中文小數點)只留下數字
                string cleanStr = System.Text.RegularExpressions.Regex.Replace(textBox.Text, @"[^\d]", "");
                // An empty box is treated as 0.
                if (string.IsNullOrEmpty(cleanStr)) cleanStr = "0";

                // If the number is too large for an int, TryParse fails and the step keeps its
                // previous delay.
                if (int.TryParse(cleanStr, out int val))
                {
                    // 💡 核心：第一步的延遲必須強制歸零
                    if (step.index == 1)
                    {
                        // The first step always has a delay of 0, whatever was typed.
                        val = 0;
                    }
                    else
                    {
                        // 2. 把數字轉成「10 的倍數」(個位數強制轉成 0)
                        if (val < 10)
                        {
                            // For any step after the first, values from 0 to 9 are raised to 10.
                            val = 10; // 最小 10
                        }
                        else
                        {
                            // The value is rounded down to a multiple of 10, so 1234 becomes 1230.
                            val = val - (val % 10);
                        }
                    }

                    // 3. 最大值保護在 65530
                    if (val > 65530)
                    {
                        // For example, 99999 becomes 99990 after rounding and is then capped at
                        // 65530.
                        val = 65530;
                    }

                    // 4. 存回記憶體
                    step._delaytime = val;
                }
            }
        }

        /// <summary>
        /// Enters rename mode: the name box becomes editable, the save and cancel buttons replace
        /// the pencil, and an overlay blocks the rest of the screen until save or cancel is
        /// pressed.
        /// </summary>
        private void Button_Click_MacroNameEdit(object sender, RoutedEventArgs e)
        {
            // 開放輸入框
            TextBox_MacroName.IsReadOnly = false;

            // 🌟 切換按鈕狀態：顯示勾勾與叉叉，隱藏鉛筆
            Button_MacroData_MacroNameSave.Visibility = Visibility.Visible;
            Button_MacroData_MacroNameCancel.Visibility = Visibility.Visible;

            // 🌟 顯示遮罩，掩蓋畫面
            Border_MacroDisable_Rename.Visibility = Visibility.Visible;

            Button_MacroNameEdit.Visibility = Visibility.Collapsed;

            // 讓游標直接跳進去並選取全部文字
            TextBox_MacroName.Focus();
            TextBox_MacroName.SelectAll();

            // The rename panel's z-order is lowered to 0 while editing. Save and cancel both set
            // it back to 80.
            Panel.SetZIndex(StackPanel_Rename, 0);
        }

        private void Button_Click_MacroNameSave(object sender, RoutedEventArgs e)
        {
            // All the work is done in UpdateCurrentMacroName, including leaving rename mode.
            UpdateCurrentMacroName();
        }

        /// <summary>
        /// Discards the typed name by restoring the one held in _macroList for the profile being
        /// edited, then leaves rename mode.
        /// </summary>
        private void Button_Click_MacroNameCancel(object sender, RoutedEventArgs e)
        {
            // 🌟 直接從內存名冊裡把原本的名字抓回來還原
            if (_currentEditingFileID != -1)
            {
                // 在內存名冊中找到目前這個檔案的備份
                var originalItem = _macroList.FirstOrDefault(x => x.FileID == _currentEditingFileID);
                // If no entry matches the ID, the typed text stays in the box.
                if (originalItem != null)
                {
                    TextBox_MacroName.Text = originalItem.Name;
                }
            }

            // 恢復 UI 狀態：隱藏勾勾、叉叉，顯示鉛筆
            Button_MacroData_MacroNameSave.Visibility = Visibility.Collapsed;
            Button_MacroData_MacroNameCancel.Visibility = Visibility.Collapsed;

            // 🌟 隱藏遮罩
            Border_MacroDisable_Rename.Visibility = Visibility.Collapsed;
            Button_MacroNameEdit.Visibility = Visibility.Visible;

            // 關閉輸入框編輯權限
            TextBox_MacroName.IsReadOnly = true;

            // These UI steps mirror the ones at the end of UpdateCurrentMacroName.
            Panel.SetZIndex(StackPanel_Rename, 80);
        }

        private void TextBox_MacroName_LostFocus(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Left empty on purpose: the overlay only has to receive clicks so that they do not reach
        /// the controls beneath it.
        /// </summary>
        private void Border_MacroDisable_Rename_MouseLeftButtonDown(object sender, RoutedEventArgs e)
        {
            // 這是一個鐵壁，不做任何事，專門用來吸收使用者的滑鼠點擊，強制他們去按 Save 或 Cancel
        }

        // 🌟 實體存檔與更新方法
        private void UpdateCurrentMacroName()
        {
            // Both early returns leave the edit-mode UI (buttons, overlay, z-order) unchanged.
            if (_currentEditingFileID == -1) return;
            string newName = TextBox_MacroName.Text;
            if (string.IsNullOrWhiteSpace(newName)) return;

            // 1. 更新內存集合 (用 FileID 找)
            var item = _macroList.FirstOrDefault(x => x.FileID == _currentEditingFileID);
            if (item != null)
            {
                // The list entry is renamed first, so the screen shows the new name even if
                // writing the file fails later.
                item.Name = newName;
                List_MacroDataProfile.Items.Refresh();
            }

            // 2. 取得這台電腦的專屬 UID
            string uid = GetComputerUID();

            // 3. 讀取實體 JSON 進行修改
            string jsonPath = Path.Combine(ProfileFolder, $"Macro_{_currentEditingFileID}_{uid}.json");

            if (File.Exists(jsonPath))
            {
                try
                {
                    var jsonStr = File.ReadAllText(jsonPath);
                    // The file is read and rewritten with only ProfileName changed, so its steps
                    // and loop count are kept.
                    MacroProfileData data = JsonConvert.DeserializeObject<MacroProfileData>(jsonStr);
                    if (data != null)
                    {
                        data.ProfileName = newName;
                        string newJson = JsonConvert.SerializeObject(data, Formatting.Indented);
                        File.WriteAllText(jsonPath, newJson);
                    }
                }
                catch (Exception ex)
                {
                    // A write failure is only logged. The in-memory name has already changed at
                    // this point.
                    DataCenter._MainWindow.ErrorLogMessagePrint($"改名存檔失敗: {ex.Message}");
                }
            }

            // 恢復 UI 按鈕狀態：隱藏儲存與取消按鈕，顯示原本的編輯鉛筆按鈕
            Button_MacroData_MacroNameSave.Visibility = Visibility.Collapsed;
            Button_MacroData_MacroNameCancel.Visibility = Visibility.Collapsed;

            // 🌟 隱藏遮罩
            Border_MacroDisable_Rename.Visibility = Visibility.Collapsed;

            Button_MacroNameEdit.Visibility = Visibility.Visible;

            // 把輸入框關回唯讀
            TextBox_MacroName.IsReadOnly = true;

            Panel.SetZIndex(StackPanel_Rename, 80);

        }

        /// <summary>
        /// Reads a slot's JSON, converts its steps into the byte layout produced by
        /// ConvertToHexString, and writes it to the keyboard in packets. Any failure is logged
        /// rather than thrown.
        /// </summary>
        private void SyncSingleMacroToFirmware(int macroID)
        {
            try
            {
                string currentFolder = ProfileFolder;


                string uid = GetComputerUID();
                string jsonPath = Path.Combine(currentFolder, $"Macro_{macroID}_{uid}.json");

                // A missing slot file ends the method quietly, without logging anything.
                if (!File.Exists(jsonPath)) return;

                var jsonStr = File.ReadAllText(jsonPath);
                MacroProfileData data = JsonConvert.DeserializeObject<MacroProfileData>(jsonStr);

                if (data != null && data.UiSteps != null)
                {
                    // 🌟 第一步：把檔案裡存的資料轉成底層 MacroOneStep 清單
                    List<HookHandle.MacroOneStep> baseSteps = new List<HookHandle.MacroOneStep>();
                    foreach (var item in data.UiSteps)
                    {
                        // Each saved step becomes a HookHandle.MacroOneStep, and its index is
                        // numbered from 1 in file order.
                        var step = new HookHandle.MacroOneStep(item.Delay);
                        step.KeyboardHIDCode = (byte)item.Code; // 強制轉型 byte
                        step.instruction = item.Instr;
                        step.index = baseSteps.Count + 1;

                        baseSteps.Add(step);
                    }

                    // 🌟 第二步：直接呼叫底層方法！
                    List<string> allMacroSteps = ConvertToHexString(baseSteps);

                    // 🌟 第三步：把文字展開的指令轉成硬體可以接收的原始 Byte 陣列
                    byte[] macroKeyMapping = new byte[128];
                    int totalStepCount = 0;

                    // At most 128 bytes are kept, and totalStepCount counts bytes rather than
                    // macro steps.
                    for (int i = 0; i < allMacroSteps.Count && i < 128; i++)
                    {
                        macroKeyMapping[i] = System.Convert.ToByte(allMacroSteps[i], 16);
                        totalStepCount++;
                    }

                    // 🌟 第四步：換算迴圈次數
                    int repeatCount = 1;
                    // A loop count of zero or less is sent as 1.
                    if (data.LoopTime > 0) repeatCount = data.LoopTime;
                    ConvertLoopimeToBytes(repeatCount, out byte loopTimeHigh, out byte loopTimeLow);

                    // 🌟 第五步：下令發送給鍵盤寫入硬體！
                    if (totalStepCount < 55)
                    {
                        // Fewer than 55 bytes fit in one SetMacroData1 call. Its last argument is
                        // 1 when this call ends the sequence.
                        DataCenter._MainWindow.Device_Keyboard_Strike700.SetMacroData1((byte)macroID, loopTimeHigh, loopTimeLow, macroKeyMapping, 1);
                    }
                    else if (totalStepCount < 111)
                    {
                        // From 55 to 110 bytes, two calls are made and the second one carries the
                        // 1. For example, 60 bytes take this branch.
                        DataCenter._MainWindow.Device_Keyboard_Strike700.SetMacroData1((byte)macroID, loopTimeHigh, loopTimeLow, macroKeyMapping, 0);
                        // The sleeps block the calling thread for 200 ms between packets.
                        System.Threading.Thread.Sleep(200);
                        DataCenter._MainWindow.Device_Keyboard_Strike700.SetMacroData2((byte)macroID, macroKeyMapping, 1);
                    }
                    else
                    {
                        // From 111 to 128 bytes, SetMacroData3 sends the third part, and both
                        // earlier calls pass 0.
                        DataCenter._MainWindow.Device_Keyboard_Strike700.SetMacroData1((byte)macroID, loopTimeHigh, loopTimeLow, macroKeyMapping, 0);
                        System.Threading.Thread.Sleep(200);
                        DataCenter._MainWindow.Device_Keyboard_Strike700.SetMacroData2((byte)macroID, macroKeyMapping, 0);
                        System.Threading.Thread.Sleep(200);
                        DataCenter._MainWindow.Device_Keyboard_Strike700.SetMacroData3((byte)macroID, macroKeyMapping);
                    }

                    DataCenter._MainWindow.ProgramLogMessagePrint($"Macro {macroID} 同步成功");
                }
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint($"Macro {macroID} 同步失敗: {ex.Message}");
            }
        }

        // 🌟 匯出單一巨集設定檔
        private void BtnExportMacro_Click(object sender, RoutedEventArgs e)
        {
            // Exports the clicked profile's slot file, wrapped by EncodeProfile, to a path the
            // user chooses.
            var btn = sender as Button;
            var targetMacro = btn?.DataContext as MacroItem;
            string uid = GetComputerUID();

            // A button with no MacroItem bound to it does nothing.
            if (targetMacro == null) return;

            string sourcePath = Path.Combine(ProfileFolder, $"Macro_{targetMacro.FileID}_{uid}.json");

            if (!File.Exists(sourcePath))
            {
                DataCenter._MainWindow.ErrorLogMessagePrint("找不到該巨集的本機設定檔！", "匯出失敗");
                return;
            }

            // The suggested file name is the profile's display name.
            SaveFileDialog saveFileDialog = new SaveFileDialog
            {
                Filter = "json (*.json)|*.json",
                FileName = $"{targetMacro.Name}.json",
                Title = "PELRAVEL Center"
            };

            if (saveFileDialog.ShowDialog() == true)
            {
                try
                {
                    // 1. 讀取原始設定檔
                    string originalString = File.ReadAllText(sourcePath);

                    // 2. 呼叫 EncodeProfile 進行加密字串包裝
                    string finalString = EncodeProfile(originalString);
                    // An empty result from EncodeProfile is treated as a failure, and nothing is
                    // written.
                    if (string.IsNullOrEmpty(finalString))
                    {
                        DataCenter._MainWindow.ErrorLogMessagePrint("轉碼發生錯誤，巨集匯出失敗！", "匯出錯誤");
                        return;
                    }

                    // 3. 寫入使用者指定的外部使用者路徑
                    File.WriteAllText(saveFileDialog.FileName, finalString);

                    DataCenter._MainWindow.ProgramLogMessagePrint($"巨集「{targetMacro.Name}」匯出成功！", "匯出完成");
                }
                catch (Exception ex)
                {
                    DataCenter._MainWindow.ErrorLogMessagePrint($"匯出時發生錯誤：{ex.Message}", "錯誤");
                }
            }
        }

        // (匯入巨集設定檔)
        private void BtnImportMacro_Click(object sender, RoutedEventArgs e)
        {
            // Imports an encoded macro file into the lowest free slot, adds it to the list and
            // pushes it to the keyboard. All failures go to the catch, which shows a popup and
            // logs the error.
            OpenFileDialog openFileDialog = new OpenFileDialog
            {
                Filter = "json (*.json)|*.json",
                Title = "PELRAVEL Center"
            };

            string uid = GetComputerUID();

            if (openFileDialog.ShowDialog() == true)
            {
                try
                {
                    // 1. 讀取使用者選取的檔案，並進行解碼包裹
                    string encodedString = File.ReadAllText(openFileDialog.FileName);
                    // The file must decode through DecodeProfile to a non-empty string, or the
                    // import is rejected.
                    string jsonStr = DecodeProfile(encodedString);

                    if (string.IsNullOrEmpty(jsonStr))
                    {
                        throw new Exception("巨集匯入失敗：檔案格式不正確或已被竄改。");
                    }

                    // 2. 比對機型與驗證檔案標籤 (Step 1 防護)

                    var currentModel = DataCenter._MainWindow.KeyboardType.ToString();
                    JObject checkObj = JObject.Parse(jsonStr);

                    // Both tag properties are required, and a file missing either one is refused
                    // before it is deserialized.
                    if (checkObj["FileType"] == null || checkObj["KeyboardType"] == null)
                    {
                        throw new Exception("檔案格式錯誤：缺少必要的硬體身分證標籤，這不是一個有效的巨集檔。");
                    }

                    string importedType = checkObj["FileType"].ToString();
                    string importedModel = checkObj["KeyboardType"].ToString();

                    // Only files typed "Macro" whose model contains "STRIKE700_" are accepted, so
                    // full-key profiles are rejected here.
                    if (importedType != "Macro" || !importedModel.Contains("STRIKE700_"))
                    {
                        throw new Exception($"Macro匯入失敗，硬體不相容或誤選為全鍵設定檔！\n(檔案型號: {importedModel}, 檔案類型: {importedType})");
                    }

                    // 🌟 標籤審核全數通過！

                    // 3. 反序列化強型別巨集資料
                    MacroProfileData profileData = JsonConvert.DeserializeObject<MacroProfileData>(jsonStr);

                    // 4. 單純找空位 (不強制設定編號)
                    int newID = 0;
                    // Finds the lowest ID that is used neither in _macroList nor by a file on
                    // disk. For example, with list IDs 0, 1 and 3 and a file for slot 2, the
                    // result is 4.
                    while (true)
                    {
                        bool idExists = false;

                        // 檢查「內存」：清單中有沒有佔這個編號
                        foreach (var item in _macroList)
                        {
                            if (item.FileID == newID)
                            {
                                idExists = true;
                                break;
                            }
                        }

                        // 🌟 檢查「實體硬碟」：檢查當前畫面的資料夾裡有沒有對應這個編號的實體 JSON
                        if (File.Exists(Path.Combine(ProfileFolder, $"Macro_{newID}_{uid}.json")))
                        {
                            idExists = true;
                        }

                        if (!idExists)
                        {
                            break; // 找到一個兩邊都真正為空的空位，停下來寫進去
                        }
                        newID++;
                    }
                    // The search above has no upper bound, so the 30-slot limit is checked only
                    // after it finishes.
                    if (newID >= 30)
                    {
                        throw new Exception("巨集匯入失敗：巨集欄位 (0-29) 已全部使用。");
                    }

                    // 5. 貼上目前找到的空位編號
                    profileData.FileID = newID;

                    // 💡 如果匯入的檔案沒名字，幫他安一個巨集預設名
                    if (string.IsNullOrWhiteSpace(profileData.ProfileName) || profileData.ProfileName == " ")
                    {
                        string macroPrefix = Application.Current.TryFindResource("T_String_Macro_") as string;
                        if (string.IsNullOrEmpty(macroPrefix)) macroPrefix = "Macro";
                        // This default uses a different resource key from the load path and adds
                        // no space, so prefix "Macro" and ID 4 give "Macro5".
                        profileData.ProfileName = $"{macroPrefix}{newID + 1}";
                    }

                    string newFilePath = Path.Combine(ProfileFolder, $"Macro_{newID}_{uid}.json");

                    string newContent = JsonConvert.SerializeObject(profileData, Formatting.Indented);
                    // The saved JSON holds the decoded content, not the encoded form that was
                    // imported.
                    File.WriteAllText(newFilePath, newContent);

                    // 6. 更新內存中的 ListView 資料並刷新畫面
                    MacroItem newItem = new MacroItem
                    {
                        Name = profileData.ProfileName,
                        FileID = newID
                    };
                    _macroList.Add(newItem);
                    List_MacroDataProfile.Items.Refresh();

                    // ✨ 7. 鍵盤同步（把資料輸送給 STRIKE700 硬體）
                    SyncSingleMacroToFirmware(newID);

                    DataCenter._MainWindow.ProgramLogMessagePrint($"巨集「{profileData.ProfileName}」已成功匯入並同步至硬體！", "匯入完成");
                }
                catch (Exception ex)
                {
                    // On any failure, a generic error popup is shown on the main window in
                    // addition to the log entry.
                    DataCenter._MainWindow._content.Text = this.TryFindResource("StringDataError") as string;
                    DataCenter._MainWindow.grid_PopMessage.Visibility = Visibility.Visible;
                    DataCenter._MainWindow.ErrorLogMessagePrint("Macro匯入失敗：" + ex.Message, "錯誤");
                }
            }
        }

        // (從 DataCenter 定義的圖片路徑載入圖片)
        private BitmapImage LoadImageFromAPI(string relativePath)
        {
            // Builds an image from DataCenter.APIImagePath joined with the relative path.
            var bitmap = new BitmapImage();
            bitmap.BeginInit();
            // With OnLoad, the image data is read completely during EndInit, so the source is not
            // kept open afterwards.
            bitmap.CacheOption = BitmapCacheOption.OnLoad;
            bitmap.UriSource = new Uri(DataCenter.APIImagePath + relativePath, UriKind.RelativeOrAbsolute);
            bitmap.EndInit();
            // Freezing makes the bitmap read-only, so it can be used from threads other than the
            // one that created it.
            bitmap.Freeze();
            return bitmap;
        }
    }
}
