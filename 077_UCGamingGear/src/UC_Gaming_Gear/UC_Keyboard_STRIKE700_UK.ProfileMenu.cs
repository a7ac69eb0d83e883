/*
 * Manages the keyboard's profile slots from this control: first-run setup, renaming the selected
 * slot, exporting and importing encoded profile files, picking a game mode and resetting one slot.
 * Each slot is stored as indented JSON at GetProfileJsonPath, and Default_Profile.json in
 * ProfileFolder is the baseline. Custom setup, reset and import share one background sequence:
 * switch the device to the slot, restore snap keys, send key-mapping groups 0 to 3, then send
 * magnetic settings, rewrite the slot file and update the combo box on the UI thread. They share
 * _currentProfileIndex, ProfileList, _isRenamingProfile and _pendingGameMode.
 */
using CommonAPI;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.Win32;
using System.IO;

namespace UC_Gaming_Gear
{
    /// <summary>
    /// UC_Keyboard_STRIKE700_UK.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Keyboard_STRIKE700_UK : UserControl
    {
        /// <summary>
        /// Chooses slot 0, closes the first-setup overlay and rebuilds that slot from
        /// Default_Profile.json under the name "Custom Profile", sending the defaults to the device
        /// first. The work runs on a thread-pool thread while the loading image is shown. The
        /// finally block hides the image through the dispatcher whether the work finished, returned
        /// early or threw.
        /// </summary>
        private async void Btn_FirstSetup_Custom_Click(object sender, RoutedEventArgs e)
        {
            Profile_Combobox.SelectedIndex = 0;
            _currentProfileIndex = Profile_Combobox.SelectedIndex;

            CloseFirstSetupOverlay();
            if (DataCenter._MainWindow.UI_Popup_LoadImage != null)
            {
                DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Visible;
            }
            // targetIndex and pId are captured before Task.Run, so the background work keeps the
            // slot chosen at click time. The byte cast keeps only the low 8 bits, so slot 0 gives
            // pId 0.
            int targetIndex = _currentProfileIndex;
            byte pId = (byte)targetIndex;

            try
            {
                await Task.Run(() =>
                {
                    string currentJsonPath = GetProfileJsonPath(targetIndex);
                    string defaultJsonPath = Path.Combine(ProfileFolder, "Default_Profile.json");

                    // If either file is missing, the lambda returns without sending device
                    // commands, writing a file or logging anything. The loading image is still
                    // hidden by finally.
                    if (!File.Exists(currentJsonPath) || !File.Exists(defaultJsonPath))
                    {
                        return;
                    }

                    KeyboardProfile currentProfile = JsonConvert.DeserializeObject<KeyboardProfile>(File.ReadAllText(currentJsonPath));
                    KeyboardProfile defaultProfile = JsonConvert.DeserializeObject<KeyboardProfile>(File.ReadAllText(defaultJsonPath));
                    if (currentProfile == null || defaultProfile == null) return;

                    // SetProfile selects the target slot before any other command is sent. The 50
                    // ms pause separates the slot switch from what follows.
                    DataCenter._MainWindow.Device_Keyboard_Strike700.SetProfile(pId);
                    Thread.Sleep(50);

                    // The order is snap keys first, then mapping groups, then magnetic tables, and
                    // all of them go to the slot selected above. Snap keys are taken from the
                    // current JSON, but their values come from the defaults.
                    RestoreSnapToDefault(currentProfile, defaultProfile);
                    // The mapping packets are built from defaultProfile's keys. The changes
                    // MappingToProfile makes to currentProfile are not saved here, because the
                    // file written below is serialized from defaultProfile.
                    MappingToProfile(pId, currentProfile, defaultProfile);
                    RestoreMagneticToDefault(defaultProfile);

                    string newName = "Custom Profile";
                    // The default object becomes the new slot content: its ID is set to the slot
                    // index and its name to "Custom Profile". Only the slot's file is overwritten;
                    // Default_Profile.json stays as it is.
                    defaultProfile.ProfileID = targetIndex;
                    defaultProfile.ProfileName = newName;

                    string newJson = JsonConvert.SerializeObject(defaultProfile, Formatting.Indented);
                    File.WriteAllText(currentJsonPath, newJson);

                    // Dispatcher.Invoke blocks the worker thread until the combo box and key
                    // backgrounds are updated, because WPF controls may only be changed on their
                    // own thread.
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        // The range check protects ProfileList when the slot index is -1 or past
                        // the end of the list.
                        if (targetIndex >= 0 && targetIndex < ProfileList.Count)
                        {
                            ProfileList[targetIndex].Name = newName;
                            // Refresh makes the combo box read its items again, so the changed
                            // Name is shown.
                            Profile_Combobox.Items.Refresh();

                            // Detaching the handler around the SelectedIndex assignment stops
                            // ComboBox_ProfileSelectionChanged from running for this programmatic
                            // reselection.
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
                // Any exception from the file reads, JSON parsing or device calls inside Task.Run
                // reaches this catch through await. Only its message is logged.
                DataCenter._MainWindow.ProgramLogMessagePrint("設定 Custom Profile 失敗: " + ex.Message);
            }
            finally
            {
                Application.Current.Dispatcher.Invoke(() => {
                    if (DataCenter._MainWindow.UI_Popup_LoadImage != null)
                        DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Hidden;
                });
            }
        }

        /// <summary>
        /// Skip also picks slot 0 and closes the overlay. It then calls the single-slot reset
        /// directly with null arguments, so slot 0 is restored to the defaults with a blank name
        /// and no confirmation popup appears.
        /// </summary>
        private void Btn_FirstSetup_Skip_Click(object sender, RoutedEventArgs e)
        {
            Profile_Combobox.SelectedIndex = 0;
            _currentProfileIndex = Profile_Combobox.SelectedIndex;
            CloseFirstSetupOverlay();
            Button_Reset_One_Profile_PopupYes_Click(null, null);
        }
        /// <summary>
        /// Left empty; clicks on the border shown during renaming do nothing here.
        /// </summary>
        private void Border_Disable_Rename_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {

        }
        /// <summary>
        /// Enters rename mode. The combo box becomes editable, its inner text box is styled, and
        /// the edit and menu buttons are swapped for save and cancel while Border_Disable_Rename is
        /// shown.
        /// </summary>
        private void Button_Click_ProfileNameEdit(object sender, RoutedEventArgs e)
        {
            Profile_Combobox.IsEditable = true;
            _isRenamingProfile = true;
            Profile_Combobox.Focus();
            // ApplyTemplate makes sure the template is built, so FindName can find
            // PART_EditableTextBox, the editable part of a standard WPF ComboBox template.
            Profile_Combobox.ApplyTemplate();
            var innerTextBox = Profile_Combobox.Template.FindName("PART_EditableTextBox", Profile_Combobox) as TextBox;
            if (innerTextBox != null)
            {
                innerTextBox.FontSize = 32;
                innerTextBox.VerticalAlignment = VerticalAlignment.Center;
                innerTextBox.VerticalContentAlignment = VerticalAlignment.Center;
                innerTextBox.Margin = new Thickness(10, -8, 0, 0);
                innerTextBox.Padding = new Thickness(0);
                // Focus and SelectAll are posted at Input priority. That priority runs after
                // pending layout and render work, so the whole current name ends up selected,
                // ready to be typed over.
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    innerTextBox.Focus();
                    innerTextBox.SelectAll();
                }), System.Windows.Threading.DispatcherPriority.Input);
            }
            else
            {
                Profile_Combobox.Focus();
            }
            Button_Profile_ProfileNameEdit.Visibility = Visibility.Hidden;
            Btn_OpenMenu.Visibility = Visibility.Hidden;
            Button_Profile_ProfileNameSave.Visibility = Visibility.Visible;
            Button_Profile_ProfileNameCancel.Visibility = Visibility.Visible;
            Border_Disable_Rename.Visibility = Visibility.Visible;
        }
        /// <summary>
        /// Save clears the rename flag. SaveCurrentProfileName runs only while the box is still
        /// editable, so a later click after rename mode has ended does nothing.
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
        /// Cancel puts the stored name of _currentProfileIndex back into the text and restores the
        /// normal button layout. Nothing is written to disk.
        /// </summary>
        private void Button_Click_ProfileNameCancel(object sender, RoutedEventArgs e)
        {
            _isRenamingProfile = false;
            if (Profile_Combobox.IsEditable)
            {
                int idx = _currentProfileIndex;
                if (idx >= 0 && idx < ProfileList.Count)
                {
                    Profile_Combobox.Text = ProfileList[idx].Name;
                }
                Profile_Combobox.IsEditable = false;
                Button_Profile_ProfileNameSave.Visibility = Visibility.Hidden;
                Button_Profile_ProfileNameCancel.Visibility = Visibility.Hidden;
                Button_Profile_ProfileNameEdit.Visibility = Visibility.Visible;
                Btn_OpenMenu.Visibility = Visibility.Visible;

                if (Border_Disable_Rename != null)
                    Border_Disable_Rename.Visibility = Visibility.Hidden;
            }
        }
        private void Profile_Combobox_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {

        }
        /// <summary>
        /// Every key press clears _isRenamingProfile and limits the inner TextBox, which is the
        /// event's OriginalSource, to 11 characters. For example, once "ABCDEFGHIJK" is typed,
        /// further characters are refused.
        /// </summary>
        private void Profile_Combobox_KeyDown(object sender, KeyEventArgs e)
        {
            _isRenamingProfile = false;
            TextBox innerTextBox = e.OriginalSource as TextBox;
            if (innerTextBox != null && innerTextBox.MaxLength != 11)
            {
                innerTextBox.MaxLength = 11;
            }
            // Return commits the name the same way the Save button does, then clears keyboard
            // focus from the box.
            if (e.Key == Key.Return)
            {
                if (Profile_Combobox.IsEditable)
                {
                    SaveCurrentProfileName();
                    Keyboard.ClearFocus();
                }
            }
        }
        /// <summary>
        /// Commits the editable combo box text as the current slot's name, both in ProfileList and
        /// in the slot's JSON file, and then leaves rename mode.
        /// </summary>
        private void SaveCurrentProfileName()
        {
            _isRenamingProfile = false;
            int idx = _currentProfileIndex;
            // With an out-of-range index, the method returns before any of the rename-mode
            // controls below are changed.
            if (idx < 0 || idx >= ProfileList.Count)
                return;

            ProfileDisplayItem item = ProfileList[idx];
            // The text is trimmed, so "  Aim  " is saved as "Aim".
            string newName = Profile_Combobox.Text.Trim();

            // If the trimmed text is empty or unchanged, rename mode ends without touching the
            // file. For example, "   " trims to "" and the old name stays in ProfileList.
            if (string.IsNullOrEmpty(newName) || newName == item.Name)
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

            // The in-memory name changes first. The selection is then set again with the handler
            // detached, so the combo box stays on the same slot.
            item.Name = newName;
            Profile_Combobox.SelectionChanged -= ComboBox_ProfileSelectionChanged;
            Profile_Combobox.SelectedIndex = idx;
            Profile_Combobox.SelectionChanged += ComboBox_ProfileSelectionChanged;
            // In the stored JSON only ProfileName changes: the file is read, deserialized into
            // KeyboardProfile and written back indented. If the file is missing, the new name
            // lives only in ProfileList. Errors are logged, and the UI still leaves rename mode
            // below.
            string jsonPath = GetProfileJsonPath(idx);
            if (File.Exists(jsonPath))
            {
                try
                {
                    string jsonString = File.ReadAllText(jsonPath);
                    KeyboardProfile profileData = JsonConvert.DeserializeObject<KeyboardProfile>(jsonString);
                    if (profileData != null)
                    {
                        profileData.ProfileName = newName;

                        string updatedJson = JsonConvert.SerializeObject(profileData, Formatting.Indented);
                        File.WriteAllText(jsonPath, updatedJson);
                    }
                }
                catch (Exception ex)
                {
                    DataCenter._MainWindow.ErrorLogMessagePrint("改名存檔失敗: " + ex.Message);
                }
            }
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
            MenuPopup.IsOpen = true;
        }
        /// <summary>
        /// Export reads the current slot's JSON from disk, encodes it with EncodeProfile and writes
        /// the encoded text to the file the user chooses. Only the saved file content is exported.
        /// </summary>
        private void Btn_Menu_Export_Click(object sender, RoutedEventArgs e)
        {
            MenuPopup.IsOpen = false;
            try
            {
                int targetIndex = _currentProfileIndex;
                string jsonPath = GetProfileJsonPath(targetIndex);
                if (!File.Exists(jsonPath))
                {
                    DataCenter._MainWindow.ErrorLogMessagePrint("找不到目前的設定檔，無法匯出！", "匯出失敗");
                    return;
                }
                SaveFileDialog saveFileDialog = new SaveFileDialog();
                saveFileDialog.Filter = "json (*.json)|*.json|All Files (*.*)|*.*";
                string defaultName = ProfileList[targetIndex].Name;
                // A name of a single space marks a reset slot, because reset writes " ". For such
                // a slot the suggested name is the T_String_Profile_ resource plus the 1-based
                // slot number, so index 2 gives "<resource>_3.json". If the resource is missing,
                // TryFindResource returns null and the name starts with "_3".
                if (defaultName == " ")
                {
                    string baseName = Application.Current.TryFindResource("T_String_Profile_") as string;
                    defaultName = baseName + string.Format("_{0}", _currentProfileIndex + 1);
                }
                saveFileDialog.FileName = defaultName + ".json";     
                saveFileDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
                saveFileDialog.Title = "PELRAVEL Center";
                if (saveFileDialog.ShowDialog() == true)
                {
                    string exportPath = saveFileDialog.FileName;
                    string jsonString = File.ReadAllText(jsonPath);
                    // EncodeProfile signals failure with null, which is checked below. Only the
                    // encoded text is ever written to the export file.
                    string encryptedText = EncodeProfile(jsonString);
                    if (encryptedText == null)
                    {
                        DataCenter._MainWindow.ErrorLogMessagePrint("轉碼發生錯誤，匯出失敗！", "匯出錯誤");
                        return;
                    }
                    File.WriteAllText(exportPath, encryptedText);
                    DataCenter._MainWindow.ProgramLogMessagePrint("匯出成功！\n檔案已儲存至：\n" + exportPath, "匯出完成");
                }
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint("匯出時發生錯誤：" + ex.Message, "匯出錯誤");
            }
        }
        /// <summary>
        /// Import decodes a file the user picks, validates it, sends it to the device slot and
        /// saves it over the slot's JSON. The loading image is shown only after the dialog and the
        /// file checks pass.
        /// </summary>
        private async void Btn_Menu_Import_Click(object sender, RoutedEventArgs e)
        {
            MenuPopup.IsOpen = false;
            int targetIndex = _currentProfileIndex;
            byte pId = (byte)targetIndex;
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.Filter = "json (*.json)|*.json|All Files (*.*)|*.*";
            openFileDialog.Title = "PELRAVEL Center";
            if (openFileDialog.ShowDialog() != true)
                return;

            string importPath = openFileDialog.FileName;
            string currentJsonPath = GetProfileJsonPath(targetIndex);
            string defaultJsonPath = Path.Combine(ProfileFolder, "Default_Profile.json");
            // Both the slot file and the defaults file must exist. Otherwise the method returns
            // quietly, before the loading image is shown.
            if (!File.Exists(currentJsonPath) || !File.Exists(defaultJsonPath))
                return;
            Stopwatch importStopwatch = new Stopwatch();
            importStopwatch.Start();
            if (DataCenter._MainWindow.UI_Popup_LoadImage != null)
            {
                DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Visible;
            }

            try
            {
                KeyboardProfile importedProfile = null;
                var keyType = DataCenter._MainWindow.KeyboardType.ToString();

                // The lambda assigns importedProfile, which is declared outside it, so the UI code
                // after await can read the result.
                await Task.Run(() =>
                {
                    KeyboardProfile currentProfile = JsonConvert.DeserializeObject<KeyboardProfile>(File.ReadAllText(currentJsonPath));
                    KeyboardProfile defaultProfile = JsonConvert.DeserializeObject<KeyboardProfile>(File.ReadAllText(defaultJsonPath));

                    string encryptedText = File.ReadAllText(importPath);
                    string decryptedJson = DecodeProfile(encryptedText);

                    // A null or empty result from DecodeProfile is treated as a damaged or altered
                    // file. The exception's message reaches the user through the catch below.
                    if (string.IsNullOrEmpty(decryptedJson))
                        throw new Exception("匯入失敗：檔案格式不正確或已被竄改。");

                    // The raw JSON is checked before it is deserialized. FileType must be
                    // "Profile", KeyboardType must contain the model prefix tested below, Keys
                    // must be present and KeyCount must read "69". A numeric 69 also gives "69"
                    // through ToString.
                    JObject root = JObject.Parse(decryptedJson);
                    if (root["FileType"] == null || root["KeyboardType"] == null)
                        throw new Exception("檔案格式錯誤：缺少必要的硬體身分證或按鍵設定。");
                    string fileType = root["FileType"].ToString();
                    string deviceType = root["KeyboardType"].ToString();

                    // isDataValid already includes the other two flags, so the throw happens
                    // exactly when isDataValid is false. A missing KeyCount is only read when Keys
                    // is present, and then it also ends in the catch below.
                    bool isContentValid = fileType == "Profile";
                    bool isDeviceMatch = deviceType.Contains("STRIKE700_");
                    bool isDataValid = isContentValid && isDeviceMatch && root["Keys"] != null && root["KeyCount"].ToString() == "69";
                    if (!isDeviceMatch || !isDataValid || !isContentValid)
                        throw new Exception($"Profile匯入失敗，硬體不相容或誤選巨集檔！\n(檔案型號: {deviceType}, 檔案類型: {fileType})");

                    importedProfile = JsonConvert.DeserializeObject<KeyboardProfile>(decryptedJson);

                    // Snap keys of the current slot are restored from the defaults, but mapping
                    // groups 0 to 3 are sent from the imported file. 250 ms pauses follow the
                    // mapping and the snap-key batch.
                    if (defaultProfile != null && currentProfile != null)
                    {
                        DataCenter._MainWindow.Device_Keyboard_Strike700.SetProfile(pId);
                        Thread.Sleep(50);
                        RestoreSnapToDefault(currentProfile, defaultProfile);
                        MappingToProfile(pId, currentProfile, importedProfile);
                        Thread.Sleep(250);

                        // Each key marked SnapKey in the import is sent 30 ms apart. Its
                        // activation byte is the first byte of data group 13, or 0xFF when the key
                        // has 13 or fewer groups. Only the last call gets final flag 1, so three
                        // keys send the flags 0, 0, 1.
                        List<KeyUnit> snapKeysImport = importedProfile.Keys.Where(k => k.KeyStatus == "SnapKey").ToList();
                        if (snapKeysImport.Count > 0)
                        {
                            for (int i = 0; i < snapKeysImport.Count; i++)
                            {
                                KeyUnit key = snapKeysImport[i];
                                // HardwareID is hex text, so "1A" becomes 26. A value above FF
                                // makes Convert.ToByte throw, which aborts the import.
                                byte targetID = Convert.ToByte(key.HardwareID, 16);
                                byte actValue = 0xFF;
                                if (key.DataGroups.Count > 13)
                                {
                                    byte[] actBytes = HexStringToByteArray(key.DataGroups[13]);
                                    actValue = actBytes[0];
                                }
                                byte isFinalSnap = (i == snapKeysImport.Count - 1) ? (byte)1 : (byte)0;
                                DataCenter._MainWindow.Device_Keyboard_Strike700.SetSnapKey(targetID, actValue, isFinalSnap);
                                Thread.Sleep(30);
                            }
                            Thread.Sleep(250);
                        }
                        ApplyImportedMagneticSettings(importedProfile);
                        // The import is saved under this slot's ID. A blank or whitespace-only
                        // name becomes " ", the same marker that reset uses.
                        importedProfile.ProfileID = targetIndex;
                        if (string.IsNullOrWhiteSpace(importedProfile.ProfileName))
                            importedProfile.ProfileName = " ";
                        string newJson = JsonConvert.SerializeObject(importedProfile, Formatting.Indented);
                        File.WriteAllText(currentJsonPath, newJson);
                    }
                });
                // This runs on the UI thread after await. It updates the slot name and the
                // selection, then logs the elapsed time with two decimals (for example "2.37") and
                // redraws the key backgrounds.
                if (importedProfile != null && targetIndex >= 0 && targetIndex < ProfileList.Count)
                {
                    ProfileList[targetIndex].Name = importedProfile.ProfileName;
                    Profile_Combobox.Items.Refresh();
                    Profile_Combobox.SelectionChanged -= ComboBox_ProfileSelectionChanged;
                    Profile_Combobox.SelectedIndex = targetIndex;
                    Profile_Combobox.SelectionChanged += ComboBox_ProfileSelectionChanged;
                    importStopwatch.Stop();
                    DataCenter._MainWindow.ProgramLogMessagePrint(
                        $"「{importedProfile.ProfileName}」匯入成功！\n總共耗時: {importStopwatch.Elapsed.TotalSeconds:F2} 秒");
                    InitAllKeysBackground();
                }
            }
            catch (Exception ex)
            {
                // On failure the loading image is hidden, the main window's popup shows the
                // StringDataError text, and the exception message is logged. Device commands sent
                // before the exception are not undone.
                if (DataCenter._MainWindow.UI_Popup_LoadImage != null)
                    DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Hidden;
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
        /// FPS and Rhythm only record the pending mode and open the confirmation overlay.
        /// ApplyGameProfile runs only if Yes is pressed.
        /// </summary>
        private void Btn_Menu_FPS_Click(object sender, RoutedEventArgs e)
        {
            MenuPopup.IsOpen = false;
            _pendingGameMode = "FPS";
            GameMode_PopupOverlay.Visibility = Visibility.Visible;
        }

        private void Btn_Menu_Rhythm_Click(object sender, RoutedEventArgs e)
        {
            MenuPopup.IsOpen = false;
            _pendingGameMode = "Rhythm";
            GameMode_PopupOverlay.Visibility = Visibility.Visible;
        }
        private void Btn_Menu_ResetOneProfile_Click(object sender, RoutedEventArgs e)
        {
            MenuPopup.IsOpen = false;
            Reset_One_Profile_PopupOverlay.Visibility = Visibility.Visible;
        }
        private void Button_GameMode_PopupCancel_Click(object sender, RoutedEventArgs e)
        {
            GameMode_PopupOverlay.Visibility = Visibility.Hidden;
            _pendingGameMode = "";
        }
        /// <summary>
        /// Yes applies the pending mode once and then clears it. An empty pending mode does
        /// nothing.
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
        private void Button_Reset_One_Profile_PopupCancel_Click(object sender, RoutedEventArgs e)
        {
            Reset_One_Profile_PopupOverlay.Visibility = Visibility.Hidden;
        }
        /// <summary>
        /// Reset runs the same device sequence as custom setup but names the slot " ". It also
        /// restores the key status UI from MappingLocation. Skip calls it directly, with null
        /// arguments.
        /// </summary>
        private async void Button_Reset_One_Profile_PopupYes_Click(object sender, RoutedEventArgs e)
        {
            Reset_One_Profile_PopupOverlay.Visibility = Visibility.Hidden;
            if (DataCenter._MainWindow.UI_Popup_LoadImage != null)
            {
                DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Visible;
            }
            int targetIndex = _currentProfileIndex;
            byte pId = (byte)targetIndex;

            try
            {
                await Task.Run(() =>
                {
                    Stopwatch swTotal = new Stopwatch();
                    swTotal.Start();

                    string currentJsonPath = GetProfileJsonPath(targetIndex);
                    string defaultJsonPath = Path.Combine(ProfileFolder, "Default_Profile.json");

                    // Missing files or null deserialization make the lambda return normally, so
                    // the success message after await is still logged.
                    if (!File.Exists(currentJsonPath) || !File.Exists(defaultJsonPath))
                        return;

                    KeyboardProfile currentProfile = JsonConvert.DeserializeObject<KeyboardProfile>(File.ReadAllText(currentJsonPath));
                    KeyboardProfile defaultProfile = JsonConvert.DeserializeObject<KeyboardProfile>(File.ReadAllText(defaultJsonPath));

                    if (currentProfile == null || defaultProfile == null) return;

                    DataCenter._MainWindow.Device_Keyboard_Strike700.SetProfile(pId);
                    Thread.Sleep(50);

                    RestoreSnapToDefault(currentProfile, defaultProfile);
                    MappingToProfile(pId, currentProfile, defaultProfile);
                    RestoreMagneticToDefault(defaultProfile);

                    string resetName = " ";
                    defaultProfile.ProfileID = targetIndex;
                    defaultProfile.ProfileName = resetName;

                    string newJson = JsonConvert.SerializeObject(defaultProfile, Formatting.Indented);
                    File.WriteAllText(currentJsonPath, newJson);
                    swTotal.Stop();

                    Application.Current.Dispatcher.Invoke(() => {
                        if (targetIndex >= 0 && targetIndex < ProfileList.Count)
                        {
                            ProfileList[targetIndex].Name = resetName;
                            Profile_Combobox.Items.Refresh();
                            Profile_Combobox.SelectionChanged -= ComboBox_ProfileSelectionChanged;
                            Profile_Combobox.SelectedIndex = targetIndex;
                            Profile_Combobox.SelectionChanged += ComboBox_ProfileSelectionChanged;
                        }
                        InitAllKeysBackground();
                        RestoreKeyStatusUI(DataCenter._MainWindow.Device_Keyboard_Strike700.MappingLocation);
                    });
                });
                DataCenter._MainWindow.ProgramLogMessagePrint("One Profile Reset Successful");
            }
            catch (Exception)
            {
                // The exception's details are dropped; only a fixed failure line is logged.
                DataCenter._MainWindow.ErrorLogMessagePrint("One Profile Reset Fail");
            }
            finally
            {
                Application.Current.Dispatcher.Invoke(() => {
                    if (DataCenter._MainWindow.UI_Popup_LoadImage != null)
                        DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Hidden;
                });
            }
        }
        /// <summary>
        /// Copies the key name, status, RTToggle and groups 0 to 3 from the third argument into
        /// matching keys of currentProfile, matched by HardwareID. For each group it then builds a
        /// byte table from the third argument's keys and sends it in 56-byte packets. ToDictionary
        /// throws if HardwareIDs repeat.
        /// </summary>
        private void MappingToProfile(byte pId, KeyboardProfile currentProfile, KeyboardProfile defaultProfile)
        {
            ////Mapping Key Functions
            Dictionary<string, KeyUnit> defaultDict = defaultProfile.Keys.ToDictionary(k => k.HardwareID);
            foreach (var key in currentProfile.Keys)
            {
                KeyUnit defaultKey;
                if (defaultDict.TryGetValue(key.HardwareID, out defaultKey))
                {
                    key.KeyName = defaultKey.KeyName;
                    key.KeyStatus = defaultKey.KeyStatus;
                    key.RTToggle = defaultKey.RTToggle;
                    key.DataGroups[0] = defaultKey.DataGroups[0];
                    key.DataGroups[1] = defaultKey.DataGroups[1];
                    key.DataGroups[2] = defaultKey.DataGroups[2];
                    key.DataGroups[3] = defaultKey.DataGroups[3];
                }
            }
            // 360 bytes give 90 slots of 4 bytes each. A key whose HardwareID is above 0x59 (89)
            // fails the bounds check and is left out.
            int totalBytes = 360;
            ////Group 0 ~ 3
            for (byte groupIdx = 0; groupIdx < 4; groupIdx++)
            {
                byte[] buffer = new byte[totalBytes];
                foreach (var key in defaultProfile.Keys)
                {
                    try
                    {
                        int keyId = Convert.ToInt32(key.HardwareID, 16);
                        int startIndex = keyId * 4;
                        if (startIndex + 3 < buffer.Length && key.DataGroups.Count > groupIdx)
                        {
                            // Group strings are space-separated hex bytes. "01 04 00 00" writes
                            // 0x01, 0x04, 0x00, 0x00 at keyId*4. With fewer than four parts the
                            // slot stays zero, and any parse error quietly skips that key.
                            string[] parts = key.DataGroups[groupIdx].Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);

                            if (parts.Length >= 4)
                            {
                                buffer[startIndex] = Convert.ToByte(parts[0], 16);
                                buffer[startIndex + 1] = Convert.ToByte(parts[1], 16);
                                buffer[startIndex + 2] = Convert.ToByte(parts[2], 16);
                                buffer[startIndex + 3] = Convert.ToByte(parts[3], 16);
                            }
                        }
                    }
                    catch { }
                }

                // Offsets 0, 56 and so on up to 336 give 7 packets per group: six of 56 bytes and
                // one of 24 bytes, each zero-padded to 56. pktCount restarts for every group. Only
                // the last packet of group 3, the 28th in all, has finishFlag 1.
                byte pktCount = 0;
                for (int offset = 0; offset < totalBytes; offset += 56)
                {
                    int remaining = totalBytes - offset;
                    byte currentPayloadLen = (byte)(remaining >= 56 ? 56 : remaining);
                    byte finishFlag = (groupIdx == 3 && remaining <= 56) ? (byte)1 : (byte)0;

                    byte[] subBuffer = new byte[56];
                    Array.Copy(buffer, offset, subBuffer, 0, currentPayloadLen);

                    DataCenter._MainWindow.Device_Keyboard_Strike700.SetAllKeyMappingBatch(pId, groupIdx, pktCount, currentPayloadLen, finishFlag, subBuffer);
                    pktCount++;
                }
            }
        }
        /// <summary>
        /// For each SnapKey in currentProfile, sends the activation byte of the same key in the
        /// defaults. That is 0xFF if the default key is missing or has 13 or fewer groups, and 0 if
        /// group 13 is blank. Only the last call is flagged final, and nothing is sent when there
        /// are no snap keys.
        /// </summary>
        private void RestoreSnapToDefault(KeyboardProfile currentProfile, KeyboardProfile defaultProfile)
        {
            var snapKeys = currentProfile.Keys.Where(k => k.KeyStatus == "SnapKey").ToList();
            if (snapKeys.Count == 0) return;

            for (int i = 0; i < snapKeys.Count; i++)
            {
                var currentKey = snapKeys[i];
                byte targetID = Convert.ToByte(currentKey.HardwareID, 16);
                var defaultKey = defaultProfile.Keys.FirstOrDefault(k => k.HardwareID == currentKey.HardwareID);

                byte actValue = 0xFF;
                if (defaultKey != null && defaultKey.DataGroups.Count > 13)
                {
                    byte[] actBytes = HexStringToByteArray(defaultKey.DataGroups[13]);
                    actValue = actBytes[0];
                }
                byte isFinalSnap = (i == snapKeys.Count - 1) ? (byte)1 : (byte)0;
                DataCenter._MainWindow.Device_Keyboard_Strike700.SetSnapKey(targetID, actValue, isFinalSnap);
                Thread.Sleep(30);
            }
        }
        /// <summary>
        /// Builds one table per magnetic parameter, indexed by HardwareID, from the given profile
        /// and sends each table in fixed pages. 1-byte tables are 168 bytes (3 pages), 2-byte
        /// tables 280 bytes (5 pages), and the four-byte table 560 bytes (10 pages).
        /// </summary>
        private void RestoreMagneticToDefault(KeyboardProfile profileData)
        {
            byte[] allGroup = new byte[168];
            byte[] allSuGSWplus = new byte[168];
            byte[] allSuACT = new byte[168];

            // Keys that don't fill a slot keep 0xFF in the activation table and 0 in every other
            // table.
            for (int i = 0; i < 168; i++) allSuACT[i] = 0xFF;

            byte[] sudDSTbuf = new byte[280];
            byte[] sudDDTbuf = new byte[280];
            byte[] sudRSTbuf = new byte[280];
            byte[] sudRRTbuf = new byte[280];
            byte[] sudPDTbuf = new byte[280];
            byte[] sudPRTbuf = new byte[280];
            byte[] sudHODbuf = new byte[280];
            byte[] sudHRTbuf = new byte[560];

            foreach (KeyUnit key in profileData.Keys)
            {
                // Only hex IDs 0 to 127 are placed; higher IDs are ignored. Each placed key is
                // expected to have data groups 4 through 14.
                int hwId = Convert.ToInt32(key.HardwareID, 16);                  
                if (hwId <= 127)
                {
                    allGroup[hwId] = HexStringToByteArray(key.DataGroups[4])[0];
                    allSuGSWplus[hwId] = HexStringToByteArray(key.DataGroups[12])[0];
                    allSuACT[hwId] = HexStringToByteArray(key.DataGroups[13])[0];

                    // Writes a 2-byte value at hwId*2. For hwId 5, "00 64" sets buf[10]=0x00 and
                    // buf[11]=0x64. With fewer than two bytes the slot stays zero.
                    Action<int, byte[]> FillTarget = (int dataIndex, byte[] targetBuf) =>
                    {
                        byte[] bytes = HexStringToByteArray(key.DataGroups[dataIndex]);
                        if (bytes.Length >= 2)
                        {
                            targetBuf[hwId * 2] = bytes[0];
                            targetBuf[(hwId * 2) + 1] = bytes[1];
                        }
                    };
                    FillTarget(5, sudDSTbuf);
                    FillTarget(6, sudDDTbuf);
                    FillTarget(7, sudRSTbuf);
                    FillTarget(8, sudRRTbuf);
                    FillTarget(9, sudPDTbuf);
                    FillTarget(10, sudPRTbuf);
                    FillTarget(11, sudHODbuf);

                    // The four bytes are split across four planes of 128. For hwId 5 they go to
                    // indexes 5, 133, 261 and 389, and bytes 512 to 559 stay zero.
                    byte[] hrtBytes = HexStringToByteArray(key.DataGroups[14]);
                    if (hrtBytes.Length >= 4)
                    {
                        sudHRTbuf[hwId] = hrtBytes[0];
                        sudHRTbuf[128 + hwId] = hrtBytes[1];
                        sudHRTbuf[256 + hwId] = hrtBytes[2];
                        sudHRTbuf[384 + hwId] = hrtBytes[3];
                    }
                }
            }
            // The tables are sent in this order, and only the last call passes true, so the finish
            // flag appears once, on the final page of the last table.
            SendMagneticBatchFixed(0x07, 3, allGroup, false);
            SendMagneticBatchFixed(0x05, 3, allSuGSWplus, false);
            SendMagneticBatchFixed(0x00, 5, sudDSTbuf, false);
            SendMagneticBatchFixed(0x01, 5, sudDDTbuf, false);
            SendMagneticBatchFixed(0x02, 5, sudRSTbuf, false);
            SendMagneticBatchFixed(0x03, 5, sudRRTbuf, false);
            SendMagneticBatchFixed(0x06, 5, sudPDTbuf, false);
            SendMagneticBatchFixed(0xFB, 5, sudPRTbuf, false);
            SendMagneticBatchFixed(0x04, 5, sudHODbuf, false);
            SendMagneticBatchFixed(0x0A, 10, sudHRTbuf, true);
        }
        /// <summary>
        /// Sends totalPages pages of 56 bytes each. A page past the end of the buffer is sent as
        /// zeros, and a partial page is zero-padded. A 168-byte buffer over 3 pages fills all of
        /// them.
        /// </summary>
        private void SendMagneticBatchFixed(byte paramType, int totalPages, byte[] buffer, bool isFinalBatch)
        {
            for (byte pageIndex = 0; pageIndex < totalPages; pageIndex++)
            {
                int offset = pageIndex * 56;
                byte[] pagePayload = new byte[56];

                if (offset < buffer.Length)
                {
                    int length = Math.Min(56, buffer.Length - offset);
                    Array.Copy(buffer, offset, pagePayload, 0, length);
                }

                // The finish flag is 1 only on the last page, and only when isFinalBatch is true.
                byte finishFlag = (isFinalBatch && pageIndex == totalPages - 1) ? (byte)0x01 : (byte)0x00;

                DataCenter._MainWindow.Device_Keyboard_Strike700.SetAllMagneticBatch(paramType, pageIndex, finishFlag, pagePayload);
            }
        }
        /// <summary>
        /// Parses space-separated hex bytes, so "0A  FF" gives [0x0A, 0x00, 0xFF], because the
        /// empty part fails to parse and becomes 0. Blank input returns four zero bytes, so callers
        /// that read [0] or need a length of at least 4 still work. Values above FF also become 0.
        /// </summary>
        private byte[] HexStringToByteArray(string hex)
        {
            if (string.IsNullOrWhiteSpace(hex))
                return new byte[4];

            string[] parts = hex.Trim().Split(' ');
            byte[] ret = new byte[parts.Length];
            for (int i = 0; i < parts.Length; i++)
            {
                try
                {
                    ret[i] = Convert.ToByte(parts[i], 16);
                }
                catch
                {
                    ret[i] = 0;
                }
            }
            return ret;
        }
    }
}
