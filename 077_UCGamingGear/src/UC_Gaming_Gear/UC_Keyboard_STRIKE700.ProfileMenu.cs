/*
 * Handles the profile menu of the STRIKE700 keyboard page: first-run setup, renaming, export and
 * import of profile files, game-mode requests, and resetting one profile. Reset, first setup and
 * import share one sequence run on a background task: select the hardware profile, clear current
 * snap keys, send the four key-mapping tables, send magnetic settings, then write the profile JSON
 * for that slot. Each of these reads the slot's JSON plus Default_Profile.json from ProfileFolder
 * and does nothing if either is absent. UI updates return to the dispatcher, with SelectionChanged
 * detached while SelectedIndex is set in code.
 */
using CommonAPI;
using Microsoft.Win32;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Management;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace UC_Gaming_Gear
{
    public partial class UC_Keyboard_STRIKE700 : UserControl
    {
        #region ProfileMenu

        /// <summary>
        /// First-run choice that fills profile slot 0 with the default key, snap and magnetic data
        /// and names it "Custom Profile", both on the device and in the slot's JSON file.
        /// </summary>
        private async void Btn_FirstSetup_Custom_Click(object sender, RoutedEventArgs e)
        {
            // 1. 先回復 UI 狀態
            Profile_Combobox.SelectedIndex = 0;
            // Every later step uses this index, so first setup always targets slot 0.
            _currentProfileIndex = Profile_Combobox.SelectedIndex;

            CloseFirstSetupOverlay();

            // ★ 顯示讀取圖層
            if (DataCenter._MainWindow.UI_Popup_LoadImage != null)
                DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Visible;

            // ★ 鎖定當前操作的目標 ID (避免使用者快速切換視窗)
            int targetIndex = _currentProfileIndex;
            // The slot index doubles as the hardware profile number sent to the device, so slot 0
            // becomes profile byte 0x00.
            byte pId = (byte)targetIndex;

            try
            {
                // ★ 將硬體指令的邏輯扔進背景
                await Task.Run(() =>
                {
                    // Paths are resolved inside the task, but from the targetIndex copied above,
                    // so switching profiles in the UI meanwhile does not change the target.
                    string targetPath = GetProfileJsonPath(targetIndex);
                    string defaultPath = Path.Combine(ProfileFolder, "Default_Profile.json");

                    // If either file is missing the task ends quietly, and the finally block still
                    // hides the loading layer.
                    if (!File.Exists(targetPath) || !File.Exists(defaultPath)) return;

                    string currentJson = File.ReadAllText(targetPath);
                    string defaultJson = File.ReadAllText(defaultPath);

                    KeyboardProfile currentProfile = JsonConvert.DeserializeObject<KeyboardProfile>(currentJson);
                    KeyboardProfile defaultProfile = JsonConvert.DeserializeObject<KeyboardProfile>(defaultJson);

                    // A file that deserializes to null (for example one holding only "null") also
                    // stops the work before any device command is sent.
                    if (currentProfile == null || defaultProfile == null) return;

                    // ==========================================================
                    // 執行原本需要重置的邏輯 
                    // ==========================================================
                    DataCenter._MainWindow.Device_Keyboard_Strike700.SetProfile(pId);
                    // Short pause after switching profile so the device handles the switch before
                    // the mapping packets arrive.
                    System.Threading.Thread.Sleep(50);

                    // Must run before MappingToProfile: that method overwrites currentProfile's
                    // KeyStatus with the default, and after that the keys that were SnapKey could
                    // no longer be found.
                    RestoreSnapToDefault(currentProfile, defaultProfile);
                    // Sends the default profile's first four DataGroups as the key-mapping tables.
                    MappingToProfile(pId, currentProfile, defaultProfile);
                    // Sends the default profile's magnetic parameters from DataGroups 4 to 14.
                    RestoreMagneticToDefault(defaultProfile);

                    // 存檔
                    string newName = "Custom Profile";

                    // The saved document is the default profile renamed and renumbered for this
                    // slot, so the slot's earlier key data is replaced entirely.
                    defaultProfile.ProfileID = targetIndex;
                    defaultProfile.ProfileName = newName;

                    string updatedJson = JsonConvert.SerializeObject(defaultProfile, Formatting.Indented);
                    File.WriteAllText(targetPath, updatedJson);

                    // 回到 UI 執行緒更新
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        // Guards ProfileList in case the list is shorter than the index copied
                        // earlier.
                        if (targetIndex >= 0 && targetIndex < ProfileList.Count)
                        {
                            ProfileList[targetIndex].Name = newName;
                            Profile_Combobox.Items.Refresh();

                            // Detaching the handler keeps ComboBox_ProfileSelectionChanged from
                            // running when SelectedIndex is set here in code.
                            Profile_Combobox.SelectionChanged -= ComboBox_ProfileSelectionChanged;
                            Profile_Combobox.SelectedIndex = targetIndex;
                            Profile_Combobox.SelectionChanged += ComboBox_ProfileSelectionChanged;
                        }
                        InitAllKeysBackground();
                    });
                });
            }
            catch (Exception ex)
            {
                // Exceptions thrown in the task, such as bad JSON or device errors, come back
                // through await and are logged with their message.
                DataCenter._MainWindow.ProgramLogMessagePrint("設定 Custom Profile 失敗: " + ex.Message);
            }
            finally
            {
                // ★ 關閉讀取圖層 (一定要在 UI 執行緒執行)
                Application.Current.Dispatcher.Invoke(() =>
                {
                    // Invoke keeps this on the UI thread whichever thread the continuation runs
                    // on.
                    if (DataCenter._MainWindow.UI_Popup_LoadImage != null)
                        DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Hidden;
                });
            }
        }

        /// <summary>
        /// Skipping first setup still resets slot 0, through the same handler as the "reset one
        /// profile" confirm button, so the slot ends up with default data and the blank name " ".
        /// </summary>
        private void Btn_FirstSetup_Skip_Click(object sender, RoutedEventArgs e)
        {
            // 1. 直接關閉 Overlay
            Profile_Combobox.SelectedIndex = 0;
            _currentProfileIndex = Profile_Combobox.SelectedIndex;
            CloseFirstSetupOverlay();

            // The handler ignores its sender and event arguments, so nulls are accepted here.
            Button_Reset_One_Profile_PopupYes_Click(null, null);
        }

        private void Border_Disable_Rename_MouseLeftButtonDown(object sender, MouseButtonEventArgs e) { }

        /// <summary>
        /// Puts the profile ComboBox into edit mode so the selected profile's name can be typed
        /// over, and swaps the edit and menu buttons for save and cancel.
        /// </summary>
        private void Button_Click_ProfileNameEdit(object sender, RoutedEventArgs e)
        {
            // 1. 解除唯讀並設定狀態
            Profile_Combobox.IsEditable = true;
            _isRenamingProfile = true; // 標記進入改名模式

            // 2. 立即強行獲取焦點
            Profile_Combobox.Focus();

            // 3. 直接從樣版中抓出內部的 TextBox (徹底不走 VisualTree 搜尋)
            Profile_Combobox.ApplyTemplate();
            // ApplyTemplate beforehand makes sure the template parts exist; PART_EditableTextBox
            // is the standard name of the text box inside an editable WPF ComboBox.
            TextBox innerTextBox = Profile_Combobox.Template.FindName("PART_EditableTextBox", Profile_Combobox) as TextBox;

            if (innerTextBox != null)
            {
                // The text box style is set in code each time edit mode opens.
                innerTextBox.FontSize = 32; //設定字體大小
                innerTextBox.VerticalAlignment = VerticalAlignment.Center;
                innerTextBox.VerticalContentAlignment = VerticalAlignment.Center;
                innerTextBox.Margin = new Thickness(10, -8, 0, 0);
                innerTextBox.Padding = new Thickness(0);

                // 使用 BeginInvoke 確保在 UI 渲染層級最安全的時刻獲取焦點
                Application.Current.Dispatcher.BeginInvoke((Action)(() =>
                {
                    // 先 Focus 再 SelectAll，觸發底色反黑
                    innerTextBox.Focus();
                    // Queued at Input priority so Focus and SelectAll run after this handler
                    // returns and the editable template has been laid out; selecting all lets
                    // typing replace the old name.
                    innerTextBox.SelectAll();
                }), System.Windows.Threading.DispatcherPriority.Input);
            }
            else
            {
                // 萬一抓不到，退而求其次直接讓 ComboBox 獲取焦點
                Profile_Combobox.Focus();
            }

            // 4. UI 狀態切換
            Button_Profile_ProfileNameEdit.Visibility = Visibility.Hidden;
            Btn_OpenMenu.Visibility = Visibility.Hidden;
            Button_Profile_ProfileNameSave.Visibility = Visibility.Visible;
            Button_Profile_ProfileNameCancel.Visibility = Visibility.Visible;
            // Border_Disable_Rename is shown while editing and hidden again by save, cancel and
            // the no-change path of SaveCurrentProfileName.
            Border_Disable_Rename.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Save button; it only acts while the ComboBox is still editable, so a second click after
        /// editing ends does nothing.
        /// </summary>
        private void Button_Click_ProfileNameSave(object sender, RoutedEventArgs e)
        {
            _isRenamingProfile = false;
            if (Profile_Combobox.IsEditable)
            {
                SaveCurrentProfileName();
            }
        }

        /// <summary>
        /// Leaves edit mode without saving, restoring the text from ProfileList and resetting the
        /// buttons as SaveCurrentProfileName does.
        /// </summary>
        private void Button_Click_ProfileNameCancel(object sender, RoutedEventArgs e)
        {
            _isRenamingProfile = false;
            if (Profile_Combobox.IsEditable)
            {
                // 1. 恢復原本的名字
                int currentIndex = _currentProfileIndex;
                if (currentIndex >= 0 && currentIndex < ProfileList.Count)
                {
                    // An out-of-range index skips the restore, but edit mode is still closed
                    // below.
                    Profile_Combobox.Text = ProfileList[currentIndex].Name;
                }

                // 2. 關閉編輯模式
                Profile_Combobox.IsEditable = false;

                // 3. 恢復按鈕顯示狀態
                Button_Profile_ProfileNameSave.Visibility = Visibility.Hidden;
                Button_Profile_ProfileNameCancel.Visibility = Visibility.Hidden;
                Button_Profile_ProfileNameEdit.Visibility = Visibility.Visible;
                Btn_OpenMenu.Visibility = Visibility.Visible;
                if (Border_Disable_Rename != null)
                    Border_Disable_Rename.Visibility = Visibility.Hidden;
            }
        }

        private void Profile_Combobox_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e) { }

        /// <summary>
        /// Each key press in the ComboBox clears the renaming flag and enforces an 11-character
        /// limit on the text box that raised the event.
        /// </summary>
        private void Profile_Combobox_KeyDown(object sender, KeyEventArgs e)
        {
            _isRenamingProfile = false;
            // 確保限制長度
            if (e.OriginalSource is TextBox tb && tb.MaxLength != 11)
                tb.MaxLength = 11;

            // Enter commits the name the same way as the save button; ClearFocus then moves
            // keyboard focus out of the text box.
            if (e.Key == Key.Return)
            {
                // 按 Enter 送出，觸發你原本的存檔邏輯
                if (Profile_Combobox.IsEditable)
                {
                    // Called only while editable, so Enter in normal selection mode is ignored.
                    SaveCurrentProfileName();
                    // 強制清除焦點，讓 UI 立即關閉 TextBox
                    Keyboard.ClearFocus();
                }
            }
        }

        // 把存檔邏輯拆出來，讓 Save 按鈕和 Enter 都可以呼叫
        private void SaveCurrentProfileName()
        {
            // Shared by the save button and Enter; writes the trimmed ComboBox text as the
            // profile's name in memory and in its JSON file, then leaves edit mode.
            _isRenamingProfile = false;
            int index = _currentProfileIndex;
            // An index outside ProfileList returns at once and leaves edit mode open.
            if (index < 0 || index >= ProfileList.Count) return;

            var currentItem = ProfileList[index];
            string newName = Profile_Combobox.Text.Trim();

            // An empty name after Trim, or the unchanged name, only closes edit mode; nothing is
            // written, so "  " keeps the old name.
            if (string.IsNullOrEmpty(newName) || newName == currentItem.Name)
            {
                Profile_Combobox.IsEditable = false;
                Button_Profile_ProfileNameSave.Visibility = Visibility.Hidden;
                Button_Profile_ProfileNameCancel.Visibility = Visibility.Hidden;
                Button_Profile_ProfileNameEdit.Visibility = Visibility.Visible;
                Btn_OpenMenu.Visibility = Visibility.Visible;
                if (Border_Disable_Rename != null)
                    Border_Disable_Rename.Visibility = Visibility.Hidden;
                return;
            }
            // ProfileList is updated before the file, so the ComboBox shows the new name even if
            // the write below fails.
            currentItem.Name = newName;

            // Re-selecting the index with the handler detached puts the edited item back without
            // triggering the selection logic.
            Profile_Combobox.SelectionChanged -= ComboBox_ProfileSelectionChanged;
            Profile_Combobox.SelectedIndex = index;
            Profile_Combobox.SelectionChanged += ComboBox_ProfileSelectionChanged;

            // Only ProfileName is changed in the stored JSON; all key data is deserialized and
            // written back as it was.
            string jsonPath = GetProfileJsonPath(index);
            if (File.Exists(jsonPath))
            {
                try
                {
                    var profileData = JsonConvert.DeserializeObject<KeyboardProfile>(File.ReadAllText(jsonPath));
                    if (profileData != null)
                    {
                        // Read, parse or write failures are logged and edit mode still closes
                        // below.
                        profileData.ProfileName = newName;
                        var updatedJson = JsonConvert.SerializeObject(profileData, Formatting.Indented);
                        File.WriteAllText(jsonPath, updatedJson);
                    }
                }
                catch (Exception ex) { DataCenter._MainWindow.ErrorLogMessagePrint("改名存檔失敗: " + ex.Message); }
            }

            // Same UI reset as the no-change path above.
            Profile_Combobox.IsEditable = false;
            Button_Profile_ProfileNameSave.Visibility = Visibility.Hidden;
            Button_Profile_ProfileNameCancel.Visibility = Visibility.Hidden;
            Button_Profile_ProfileNameEdit.Visibility = Visibility.Visible;
            Btn_OpenMenu.Visibility = Visibility.Visible;
            if (Border_Disable_Rename != null)
                Border_Disable_Rename.Visibility = Visibility.Hidden;
        }

        private void Btn_OpenMenu_Click(object sender, RoutedEventArgs e)
        {
            // 直接開啟 Popup
            MenuPopup.IsOpen = true;
        }

        /// <summary>
        /// Writes the current slot's JSON, passed through EncodeProfile, to a user-chosen file,
        /// defaulting to the Desktop and to the profile name.
        /// </summary>
        private void Btn_Menu_Export_Click(object sender, RoutedEventArgs e)
        {
            MenuPopup.IsOpen = false;

            try
            {
                int currentIndex = _currentProfileIndex;
                string sourceJsonPath = GetProfileJsonPath(currentIndex);

                if (!File.Exists(sourceJsonPath))
                {
                    DataCenter._MainWindow.ErrorLogMessagePrint($"找不到目前的設定檔，無法匯出！", "匯出失敗");
                    return;
                }

                SaveFileDialog saveFileDialog = new SaveFileDialog();
                saveFileDialog.Filter = "json (*.json)|*.json|All Files (*.*)|*.*";

                // ProfileList is indexed directly; an index outside the list throws and ends up in
                // the catch below.
                string currentProfileName = ProfileList[currentIndex].Name;

                // A single space is the name reset profiles receive, so it is replaced with the
                // localized profile label plus the 1-based slot number; slot index 2 gives
                // "<label>_3.json".
                if (currentProfileName == " ")
                    currentProfileName = (Application.Current.TryFindResource("T_String_Profile_") as string) + string.Format("_{0}", _currentProfileIndex + 1);

                saveFileDialog.FileName = $"{currentProfileName}.json";
                saveFileDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);

                // 使用你原本的客製化標題
                saveFileDialog.Title = "PELRAVEL Center";

                // ShowDialog returns a nullable bool; only an explicit true proceeds.
                if (saveFileDialog.ShowDialog() == true)
                {
                    string exportPath = saveFileDialog.FileName;

                    // The file is encoded only after the user confirms, and a null result aborts
                    // without creating the export file.
                    string encodedContent = EncodeProfile(File.ReadAllText(sourceJsonPath));

                    if (encodedContent == null)
                    {
                        DataCenter._MainWindow.ErrorLogMessagePrint($"轉碼發生錯誤，匯出失敗！", "匯出錯誤");
                        return;
                    }

                    // The encoded text is written as-is, overwriting an existing file at that
                    // path.
                    File.WriteAllText(exportPath, encodedContent);
                    DataCenter._MainWindow.ProgramLogMessagePrint($"匯出成功！\n檔案已儲存至：\n{exportPath}", "匯出完成");
                }
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint($"匯出時發生錯誤：{ex.Message}", "匯出錯誤");
            }
        }

        /// <summary>
        /// Loads an exported file, checks it is a 68-key STRIKE700 profile, applies its mapping,
        /// snap and magnetic data to the current slot on the device and saves it as that slot's
        /// JSON.
        /// </summary>
        private async void Btn_Menu_Import_Click(object sender, RoutedEventArgs e)
        {
            MenuPopup.IsOpen = false;

            // ★ 仿照 FirstSetup，立刻鎖定當下的目標 ID 與 Index
            int targetIndex = _currentProfileIndex;
            // Captured before the dialog opens, so the slot chosen at click time is the one
            // overwritten.
            byte pId = (byte)targetIndex;

            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.Filter = "json (*.json)|*.json|All Files (*.*)|*.*";
            openFileDialog.Title = "PELRAVEL Center";

            // Negating the nullable result: false becomes true and returns, and true continues.
            if (!openFileDialog.ShowDialog() == true) return;

            string importPath = openFileDialog.FileName;
            string currentJsonPath = GetProfileJsonPath(targetIndex);
            string defaultJsonPath = Path.Combine(ProfileFolder, "Default_Profile.json");

            // Checked before the loading layer appears, so a missing slot or default file returns
            // with no message.
            if (!File.Exists(currentJsonPath) || !File.Exists(defaultJsonPath)) return;

            // Times the whole import, including device waits, for the success message.
            Stopwatch sw = new Stopwatch();
            sw.Start();

            // ★ 加入讀取動畫遮罩
            if (DataCenter._MainWindow.UI_Popup_LoadImage != null)
                DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Visible;

            try
            {
                // ★ 將耗時的硬體指令 & IO 操作丟入背景執行緒
                KeyboardProfile importedProfile = null;
                string deviceMode = DataCenter._MainWindow.KeyboardType.ToString();

                // Decoding, validation, device commands and the file write all run off the UI
                // thread; any exception thrown inside surfaces at this await.
                await Task.Run(() =>
                {
                    KeyboardProfile currentProfile = JsonConvert.DeserializeObject<KeyboardProfile>(File.ReadAllText(currentJsonPath));
                    KeyboardProfile defaultProfile = JsonConvert.DeserializeObject<KeyboardProfile>(File.ReadAllText(defaultJsonPath));

                    string decodedJson = DecodeProfile(File.ReadAllText(importPath));
                    // DecodeProfile's null or empty result is treated as an invalid or altered
                    // file.
                    if (string.IsNullOrEmpty(decodedJson))
                        throw new Exception("匯入失敗：檔案格式不正確或已被竄改。");

                    // Validation uses a raw JObject first, so required fields can be checked
                    // before mapping to KeyboardProfile.
                    JObject parsedJO = JObject.Parse(decodedJson);
                    if (parsedJO["FileType"] == null || parsedJO["KeyboardType"] == null)
                        throw new Exception("檔案格式錯誤：缺少必要的硬體身分證或按鍵設定。");

                    string fileType = parsedJO["FileType"].ToString();
                    string fileKeyboardType = parsedJO["KeyboardType"].ToString();

                    string KType = "STRIKE700_";

                    // The file is accepted only when FileType is "Profile", KeyboardType contains
                    // "STRIKE700_", Keys exists and KeyCount renders as "68"; this rejects macro
                    // files and other models.
                    if (fileType != "Profile" || !fileKeyboardType.Contains(KType) || parsedJO["Keys"] == null || parsedJO["KeyCount"].ToString() != "68")
                        throw new Exception($"Profile匯入失敗，硬體不相容或誤選巨集檔！\n(檔案型號: {fileKeyboardType}, 檔案類型: {fileType})");

                    // Assigned before the null check below, so importedProfile is set even if that
                    // check returns early.
                    importedProfile = JsonConvert.DeserializeObject<KeyboardProfile>(decodedJson);

                    if (defaultProfile == null || currentProfile == null) return; // 錯誤攔截

                    // ==========================================================
                    // 以下是原本需要卡住畫面的硬體指令 (已搬到背景執行緒)
                    // ==========================================================
                    DataCenter._MainWindow.Device_Keyboard_Strike700.SetProfile(pId);
                    // Same profile-select, pause and snap-clear sequence as reset; snap clearing
                    // reads currentProfile before MappingToProfile changes its KeyStatus.
                    System.Threading.Thread.Sleep(50);

                    RestoreSnapToDefault(currentProfile, defaultProfile);
                    // The imported profile supplies the mapping tables sent to the device.
                    MappingToProfile(pId, currentProfile, importedProfile);

                    // Longer pause after the roughly 28 mapping packets before snap commands
                    // start.
                    System.Threading.Thread.Sleep(250);

                    // Snap keys from the imported file are applied one at a time with their own
                    // setting, mirroring RestoreSnapToDefault but with imported data.
                    var importSnapKeys = importedProfile.Keys.Where(k => k.KeyStatus == "SnapKey").ToList();
                    if (importSnapKeys.Count > 0)
                    {
                        for (int i = 0; i < importSnapKeys.Count; i++)
                        {
                            KeyUnit importKey = importSnapKeys[i];
                            // HardwareID is a hex string, so "1A" gives key id 26.
                            byte keyId = Convert.ToByte(importKey.HardwareID, 16);
                            byte subSetting = 0xFF;
                            // The snap sub-setting is the first byte of DataGroups[13]; without
                            // that group 0xFF is sent.
                            if (importKey.DataGroups.Count > 13)
                            {
                                byte[] subData = HexStringToByteArray(importKey.DataGroups[13]);
                                if (subData.Length >= 1) subSetting = subData[0];
                            }
                            // Only the last snap command has the last-command flag; with three
                            // snap keys the flags are 0, 0, 1.
                            byte isLastCommand = (byte)(i == importSnapKeys.Count - 1 ? 0x01 : 0x00);

                            DataCenter._MainWindow.Device_Keyboard_Strike700.SetSnapKey(keyId, subSetting, isLastCommand);
                            System.Threading.Thread.Sleep(30);
                        }
                        System.Threading.Thread.Sleep(250);
                    }

                    // Magnetic settings come from the imported profile rather than the defaults.
                    ApplyImportedMagneticSettings(importedProfile);

                    // 存檔
                    importedProfile.ProfileID = targetIndex;
                    // A blank imported name is stored as a single space, the same name a reset
                    // slot has, which export then replaces with the localized label.
                    if (string.IsNullOrWhiteSpace(importedProfile.ProfileName)) importedProfile.ProfileName = " ";
                    string updatedJson = JsonConvert.SerializeObject(importedProfile, Formatting.Indented);
                    File.WriteAllText(currentJsonPath, updatedJson);
                });

                // ★ IO 存檔結束後，安全地回到主執行緒更新 UI 名稱與提示
                if (importedProfile != null && targetIndex >= 0 && targetIndex < ProfileList.Count)
                {
                    // After the await the method continues on the UI thread, so ProfileList and
                    // the ComboBox are updated directly without Dispatcher.
                    ProfileList[targetIndex].Name = importedProfile.ProfileName;
                    Profile_Combobox.Items.Refresh();
                    Profile_Combobox.SelectionChanged -= ComboBox_ProfileSelectionChanged;
                    Profile_Combobox.SelectedIndex = targetIndex;
                    Profile_Combobox.SelectionChanged += ComboBox_ProfileSelectionChanged;

                    sw.Stop();
                    DataCenter._MainWindow.ProgramLogMessagePrint($"「{importedProfile.ProfileName}」匯入成功！\n總共耗時: {sw.Elapsed.TotalSeconds:F2} 秒");
                    InitAllKeysBackground();
                }
            }
            catch (Exception ex)
            {
                // The loading layer is hidden before the error popup appears; finally hides it
                // again, which has no further effect.
                if (DataCenter._MainWindow.UI_Popup_LoadImage != null)
                    DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Hidden;

                // The popup shows the localized generic data-error text, while the specific reason
                // goes to the error log.
                DataCenter._MainWindow._content.Text = this.TryFindResource("StringDataError") as string;
                DataCenter._MainWindow.grid_PopMessage.Visibility = Visibility.Visible;
                DataCenter._MainWindow.ErrorLogMessagePrint(ex.Message, "Profile匯入失敗");
            }
            finally
            {
                if (DataCenter._MainWindow.UI_Popup_LoadImage != null)
                    DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Game-mode entries only store the requested mode and show the confirmation overlay; the
        /// mode is applied by the Yes handler.
        /// </summary>
        private void Btn_Menu_FPS_Click(object sender, RoutedEventArgs e)
        {
            MenuPopup.IsOpen = false;
            _pendingGameMode = "FPS";
            GameMode_PopupOverlay.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Same as FPS, with "Rhythm" as the pending mode.
        /// </summary>
        private void Btn_Menu_Rhythm_Click(object sender, RoutedEventArgs e)
        {
            MenuPopup.IsOpen = false;
            _pendingGameMode = "Rhythm";
            GameMode_PopupOverlay.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Opens the reset confirmation; the reset itself is in
        /// Button_Reset_One_Profile_PopupYes_Click.
        /// </summary>
        private void Btn_Menu_ResetOneProfile_Click(object sender, RoutedEventArgs e)
        {
            MenuPopup.IsOpen = false;
            Reset_One_Profile_PopupOverlay.Visibility = Visibility.Visible;
        }

        #endregion // End ProfileMenu

        #region Reset_One_Profile_PopupWindow

        /// <summary>
        /// Cancelling clears the pending mode so a later Yes click cannot apply it.
        /// </summary>
        private void Button_GameMode_PopupCancel_Click(object sender, RoutedEventArgs e)
        {
            GameMode_PopupOverlay.Visibility = Visibility.Hidden;
            _pendingGameMode = "";
        }

        /// <summary>
        /// Applies the stored game mode once and clears it; an empty pending mode only closes the
        /// overlay.
        /// </summary>
        private void Button_GameMode_PopupYes_Click(object sender, RoutedEventArgs e)
        {
            GameMode_PopupOverlay.Visibility = Visibility.Hidden;
            if (!string.IsNullOrEmpty(_pendingGameMode))
            {
                ApplyGameProfile(_pendingGameMode);
                _pendingGameMode = "";
            }
        }

        /// <summary>
        /// Cancel only hides the confirmation; nothing has been sent or written yet.
        /// </summary>
        private void Button_Reset_One_Profile_PopupCancel_Click(object sender, RoutedEventArgs e) => Reset_One_Profile_PopupOverlay.Visibility = Visibility.Hidden;

        /// <summary>
        /// Resets the current slot to the default profile on the device and on disk, names it " ",
        /// then refreshes key visuals and key status UI; also run directly by first-setup Skip.
        /// </summary>
        private async void Button_Reset_One_Profile_PopupYes_Click(object sender, RoutedEventArgs e)
        {
            // 1. 關閉確認視窗
            Reset_One_Profile_PopupOverlay.Visibility = Visibility.Hidden;

            // ★ 顯示讀取圖層
            if (DataCenter._MainWindow.UI_Popup_LoadImage != null)
                DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Visible;

            // ★ 鎖定當前操作目標
            int targetIndex = _currentProfileIndex;
            // Locked before the task starts so a selection change during the reset cannot retarget
            // it.
            byte pId = (byte)targetIndex;

            try
            {
                // ★ 將所有底層的硬體指令與檔案讀寫放到背景執行緒
                await Task.Run(() =>
                {
                    // The stopwatch is stopped but its result is not reported by this method.
                    Stopwatch stopwatch = new Stopwatch();
                    stopwatch.Start();

                    string resetTargetPath = GetProfileJsonPath(targetIndex);
                    string resetDefaultPath = Path.Combine(ProfileFolder, "Default_Profile.json");

                    // Missing files end the task quietly; the success log line below still prints.
                    if (!File.Exists(resetTargetPath) || !File.Exists(resetDefaultPath)) return;

                    string resetCurrentJson = File.ReadAllText(resetTargetPath);
                    string resetDefaultJson = File.ReadAllText(resetDefaultPath);

                    KeyboardProfile currentProfile = JsonConvert.DeserializeObject<KeyboardProfile>(resetCurrentJson);
                    KeyboardProfile defaultProfile = JsonConvert.DeserializeObject<KeyboardProfile>(resetDefaultJson);

                    if (currentProfile == null || defaultProfile == null) return;

                    // ==========================================================
                    // 以下是需要阻塞的硬體指令 (已搬到背景執行緒)
                    // ==========================================================
                    DataCenter._MainWindow.Device_Keyboard_Strike700.SetProfile(pId);
                    System.Threading.Thread.Sleep(50);

                    // Same order as first setup: clear snap keys using current data, then send
                    // mapping and magnetic settings from the defaults.
                    RestoreSnapToDefault(currentProfile, defaultProfile);
                    MappingToProfile(pId, currentProfile, defaultProfile);
                    RestoreMagneticToDefault(defaultProfile);

                    // 存檔
                    string resetName = " ";
                    defaultProfile.ProfileID = targetIndex;
                    // The single space marks a reset slot; export and import treat this value
                    // specially.
                    defaultProfile.ProfileName = resetName;
                    string updatedJson = JsonConvert.SerializeObject(defaultProfile, Formatting.Indented);
                    File.WriteAllText(resetTargetPath, updatedJson);

                    stopwatch.Stop();

                    // 回到 UI 執行緒執行名稱更新與畫面刷新
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        if (targetIndex >= 0 && targetIndex < ProfileList.Count)
                        {
                            ProfileList[targetIndex].Name = resetName;
                            Profile_Combobox.Items.Refresh();
                            Profile_Combobox.SelectionChanged -= ComboBox_ProfileSelectionChanged;
                            Profile_Combobox.SelectedIndex = targetIndex;
                            Profile_Combobox.SelectionChanged += ComboBox_ProfileSelectionChanged;
                        }

                        InitAllKeysBackground();
                        // Unlike first setup, the reset also refreshes key status UI from the
                        // device object's MappingLocation.
                        RestoreKeyStatusUI(DataCenter._MainWindow.Device_Keyboard_Strike700.MappingLocation);
                    });
                });

                // Printed after the await completes without an exception.
                DataCenter._MainWindow.ProgramLogMessagePrint("One Profile Reset Successful");
            }
            catch (Exception)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint("One Profile Reset Fail");
            }
            finally
            {
                // ★ 關閉讀取圖層
                Application.Current.Dispatcher.Invoke(() =>
                {
                    if (DataCenter._MainWindow.UI_Popup_LoadImage != null)
                        DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Hidden;
                });
            }
        }
        #endregion // End Reset_One_Profile_PopupWindow

        /// <summary>
        /// Copies default key names, status, RTToggle and DataGroups 0 to 3 into currentProfile,
        /// then sends four key-mapping tables built from the third argument, which import passes as
        /// the imported profile.
        /// </summary>
        private void MappingToProfile(byte pId, KeyboardProfile currentProfile, KeyboardProfile defaultProfile)
        {
            // 1. 為了效能咱們先把 Default 邏輯建好
            var defaultDict = defaultProfile.Keys.ToDictionary(k => k.HardwareID, k => k);

            // 2. 刷新 currentProfile 裡的所有欄位
            foreach (var currentKey in currentProfile.Keys)
            {
                // ToDictionary throws on duplicate HardwareIDs in the source profile; keys of
                // currentProfile with no match are left as they are.
                if (defaultDict.TryGetValue(currentKey.HardwareID, out var defKeyData))
                {
                    currentKey.KeyName = defKeyData.KeyName;
                    currentKey.KeyStatus = defKeyData.KeyStatus;
                    currentKey.RTToggle = defKeyData.RTToggle;
                    // Each matched key must already have at least four DataGroups, or the
                    // assignment throws.
                    currentKey.DataGroups[0] = defKeyData.DataGroups[0];
                    currentKey.DataGroups[1] = defKeyData.DataGroups[1];
                    currentKey.DataGroups[2] = defKeyData.DataGroups[2];
                    currentKey.DataGroups[3] = defKeyData.DataGroups[3];
                }
            }

            // 3. 準備硬體寫入
            int totalBytes = 72 * 5;
            // Table p is built from DataGroups[p] of every key, four bytes per key.
            for (byte p = 0; p < 4; p++) // 分別處理四張大表
            {
                // 72 * 5 = 360 bytes, four per key, which holds hardware IDs 0 to 89; keys not
                // listed stay zero.
                byte[] pool = new byte[totalBytes];
                foreach (var key in defaultProfile.Keys)
                {
                    try
                    {
                        // Each key's slot starts at four times its hex HardwareID, so "1A" (26)
                        // fills bytes 104 to 107.
                        int offset = Convert.ToInt32(key.HardwareID, 16) * 4;
                        // IDs beyond the table and keys lacking group p are skipped.
                        if (offset + 3 < pool.Length && key.DataGroups.Count > p)
                        {
                            // Only the first four hex tokens of the group are used; fewer than
                            // four leaves the slot zero.
                            string[] hex = key.DataGroups[p].Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                            if (hex.Length >= 4)
                            {
                                pool[offset] = Convert.ToByte(hex[0], 16);
                                pool[offset + 1] = Convert.ToByte(hex[1], 16);
                                pool[offset + 2] = Convert.ToByte(hex[2], 16);
                                pool[offset + 3] = Convert.ToByte(hex[3], 16);
                            }
                        }
                    }
                    catch { }
                }

                // 使用 56-byte 標準分包與正確的 method byte
                byte method = 0x00;
                // 360 bytes split into 56-byte packets: six full packets and a final packet of 24,
                // so seven per table and 28 in total.
                for (int offset = 0; offset < totalBytes; offset += 56)
                {
                    int remaining = totalBytes - offset;
                    // The length byte tells the device how much of the fixed 56-byte buffer is
                    // valid: 56, then 24 for the packet at offset 336.
                    byte length = (byte)(remaining >= 56 ? 56 : remaining);
                    // Only the final packet of table 3 carries the last flag, marking the end of
                    // all four tables.
                    byte isLast = (byte)(p == 3 && remaining <= 56 ? 0x01 : 0x00);

                    // The buffer is always 56 bytes; the 24-byte final packet is zero-padded.
                    byte[] buffer = new byte[56];
                    System.Array.Copy(pool, offset, buffer, 0, length);

                    // method is the packet number within the current table, 0 to 6, reset for each
                    // table.
                    DataCenter._MainWindow.Device_Keyboard_Strike700.SetAllKeyMappingBatch(pId, (byte)p, method, length, isLast, buffer);
                    method++;
                }
            }
        }

        /// <summary>
        /// Sends a SnapKey command for every key currently in SnapKey status, using the default
        /// profile's sub-setting for that key, and sends nothing when there are none.
        /// </summary>
        private void RestoreSnapToDefault(KeyboardProfile currentProfile, KeyboardProfile defaultProfile)
        {
            // Reads KeyStatus from currentProfile, so this must run before MappingToProfile
            // replaces it.
            var snapKeys = currentProfile.Keys.Where(k => k.KeyStatus == "SnapKey").ToList();
            if (snapKeys.Count == 0) return; // 如果沒有 Snap 鍵，直接略過，省去多餘的 IC 指令

            for (int i = 0; i < snapKeys.Count; i++)
            {
                var currentKey = snapKeys[i];
                // Hex HardwareID to byte; a value over FF or non-hex text throws and stops the
                // sequence.
                byte keyId = Convert.ToByte(currentKey.HardwareID, 16);

                // 從預設資料中抓取預設的 subSetting
                var defaultKeyUnit = defaultProfile.Keys.FirstOrDefault(k => k.HardwareID == currentKey.HardwareID);

                byte subSetting = 0xFF; // 預設後備值
                // The first byte of the default key's DataGroups[13] is the sub-setting; a key
                // absent from defaults, or one with fewer groups, gets 0xFF.
                if (defaultKeyUnit != null && defaultKeyUnit.DataGroups.Count > 13)
                {
                    byte[] subData = HexStringToByteArray(defaultKeyUnit.DataGroups[13]);
                    if (subData.Length >= 1) subSetting = subData[0];
                }

                // The final command carries the last flag so the device knows the snap batch is
                // complete.
                byte isLastCommand = (byte)(i == snapKeys.Count - 1 ? 0x01 : 0x00);

                // 下達單顆按鍵的指令
                DataCenter._MainWindow.Device_Keyboard_Strike700.SetSnapKey(keyId, subSetting, isLastCommand);

                // 給予硬體一點處理指令的時間
                System.Threading.Thread.Sleep(30);
            }
        }

        /// <summary>
        /// Builds per-parameter byte tables indexed by hardware ID from the profile's DataGroups 4
        /// to 14 and sends them as magnetic batches, ending with the four-plane table flagged as
        /// final.
        /// </summary>
        private void RestoreMagneticToDefault(KeyboardProfile profileData)
        {
            // One byte per key, 168 bytes, sent as three 56-byte pages; IDs 128 and above are
            // skipped so only 128 slots are filled.
            byte[] triggerBuffer = new byte[3 * 56];
            byte[] rtsBuffer = new byte[3 * 56];
            byte[] waveBuffer = new byte[3 * 56];

            // Keys missing from the profile keep 0xFF in the wave table instead of zero.
            for (int i = 0; i < 3 * 56; i++) waveBuffer[i] = 0xFF;

            // Two-byte parameters occupy 280 bytes (five pages); o holds four 128-byte planes in
            // 560 bytes (ten pages).
            byte[] s = new byte[5 * 56]; byte[] rd = new byte[5 * 56]; byte[] rh = new byte[5 * 56];
            byte[] f = new byte[5 * 56]; byte[] c = new byte[5 * 56]; byte[] rl = new byte[5 * 56];
            byte[] rb = new byte[5 * 56]; byte[] o = new byte[10 * 56];

            foreach (var key in profileData.Keys)
            {
                // Every key needs DataGroups up to index 14; a shorter list throws here and the
                // exception goes to the caller's catch.
                int hwId = Convert.ToInt32(key.HardwareID, 16);
                // Skipping IDs above 127 keeps hwId * 2 + 1 within 255 and each plane of o within
                // 128 bytes.
                if (hwId > 127) continue;

                // HexStringToByteArray returns four zero bytes for a blank group, so [0] is always
                // present and a blank value sends 0.
                triggerBuffer[hwId] = HexStringToByteArray(key.DataGroups[4])[0];
                rtsBuffer[hwId] = HexStringToByteArray(key.DataGroups[12])[0];
                waveBuffer[hwId] = HexStringToByteArray(key.DataGroups[13])[0];

                // Copies the first two bytes of a group to positions hwId*2 and hwId*2+1; key 10
                // with "0C 01" writes 0x0C at 20 and 0x01 at 21, and fewer than two bytes leaves
                // zeros.
                Action<int, byte[]> extract = (dataIdx, targetBuf) => {
                    byte[] val = HexStringToByteArray(key.DataGroups[dataIdx]);
                    if (val.Length >= 2) { targetBuf[hwId * 2] = val[0]; targetBuf[hwId * 2 + 1] = val[1]; }
                };

                // Groups 5 to 11 map to one two-byte table each.
                extract(5, s); extract(6, rd); extract(7, rh);
                extract(8, f); extract(9, c); extract(10, rl);
                extract(11, rb);

                // Group 14's four bytes are split across planes, so for key 3 they land at 3, 131,
                // 259 and 387.
                byte[] p3Bytes = HexStringToByteArray(key.DataGroups[14]);
                // Fewer than four bytes leaves the key zero in all four planes.
                if (p3Bytes.Length >= 4) { o[hwId] = p3Bytes[0]; o[128 + hwId] = p3Bytes[1]; o[256 + hwId] = p3Bytes[2]; o[384 + hwId] = p3Bytes[3]; }
            }

            // --- 寫入順序 ---
            SendMagneticBatchFixed(0x07, 3, triggerBuffer, false);
            // Sending order differs from both the group order and the parameter codes: 0x07, 0x05,
            // then 0x00 to 0x03, 0x06, 0xFB, 0x04, and 0x0A last.
            SendMagneticBatchFixed(0x05, 3, rtsBuffer, false);

            // Every batch before the last passes false, so no page is flagged until the final
            // table.
            SendMagneticBatchFixed(0x00, 5, s, false);
            SendMagneticBatchFixed(0x01, 5, rd, false);
            SendMagneticBatchFixed(0x02, 5, rh, false);
            SendMagneticBatchFixed(0x03, 5, f, false);
            SendMagneticBatchFixed(0x06, 5, c, false);
            SendMagneticBatchFixed(0xFB, 5, rl, false);
            SendMagneticBatchFixed(0x04, 5, rb, false);

            // ★ 最後發送清單，並標記為最後一批
            SendMagneticBatchFixed(0x0A, 10, o, true);
        }

        /// <summary>
        /// Sends a buffer as totalPages fixed 56-byte pages tagged with the parameter type and page
        /// number, flagging only the final page of a final batch.
        /// </summary>
        private void SendMagneticBatchFixed(byte paramType, int totalPages, byte[] buffer, bool isFinalBatch)
        {
            for (byte page = 0; page < totalPages; page++)
            {
                // Page n covers buffer bytes n*56 to n*56+55; page 4 of a 280-byte buffer starts
                // at 224.
                int offset = page * 56;
                byte[] pageData = new byte[56];
                // Pages past the end of the buffer are sent as all zeros, and a short tail is
                // zero-padded.
                if (offset < buffer.Length)
                {
                    int length = Math.Min(56, buffer.Length - offset);
                    Array.Copy(buffer, offset, pageData, 0, length);
                }
                // With isFinalBatch, only page totalPages - 1 is flagged; for the 10-page table
                // that is page 9.
                byte isLast = (byte)((isFinalBatch && page == totalPages - 1) ? 0x01 : 0x00);
                DataCenter._MainWindow.Device_Keyboard_Strike700.SetAllMagneticBatch(paramType, page, isLast, pageData);
            }
        }

        /// <summary>
        /// Turns space-separated hex such as "1E 00 FF" into the bytes 0x1E, 0x00, 0xFF; callers
        /// index the result directly.
        /// </summary>
        private byte[] HexStringToByteArray(string hex)
        {
            // Null, empty or whitespace input yields four zero bytes, so callers can read up to
            // index 3 without a length check.
            if (string.IsNullOrWhiteSpace(hex)) return new byte[4];
            // Splitting on single spaces turns a double space into an empty token, which becomes
            // 0; "0A  0B" gives 0x0A, 0x00, 0x0B.
            string[] hexStrings = hex.Trim().Split(' ');
            byte[] buffer = new byte[hexStrings.Length];
            for (int i = 0; i < hexStrings.Length; i++)
            {
                // A token that is not valid hex or exceeds FF is stored as 0 instead of throwing.
                try { buffer[i] = Convert.ToByte(hexStrings[i], 16); }
                catch { buffer[i] = 0; }
            }
            return buffer;
        }
    }
}
