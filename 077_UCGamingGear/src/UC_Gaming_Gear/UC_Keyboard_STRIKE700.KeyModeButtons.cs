/*
 * Lets the user pick a mapping mode for one key on the STRIKE700 keyboard and apply it. Each mode
 * button first checks the shared `keystatus` string and refuses every mode but Snap while the key
 * is in SnapKey status. Otherwise it sets its mode flag, swaps the main button panel for that
 * mode's settings group, shows Set and Back, and reloads that mode's stored selections. The DKS,
 * MT and TGL display methods rebuild their slot labels and the Set button state from whichever
 * virtual-keyboard CheckBoxes are checked. The Default and Disable handlers reset the key selected
 * by `MappingLocation` on the device, write the result into the current profile's JSON, and repeat
 * the reset for any key linked to it by Snap.
 */
using CommonAPI;
using HidSharp;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Media;

namespace UC_Gaming_Gear
{
    /// <summary>
    /// UC_Keyboard_STRIKE700.xaml 的互動代碼
    /// 192.1    新增 TGL (Toggle) UI 顯示邏輯
    /// </summary>
    public partial class UC_Keyboard_STRIKE700 : UserControl
    {
        /// <summary>
        /// 1.1 更新 DKS 常規與延伸區域的顯示文字 (通用邏輯)
        /// 動態從視覺樹掃描 CheckBox，無視 ViewModel 屬性。
        /// </summary>
        private void Update_DKS_Display()
        {
            // Holds the KeyName of every checked key in Items order, basic list first, so that
            // order becomes the order of names in the label.
            List<string> currentKeys = new List<string>();

            // 定義一個本地函式來掃描 ItemsControl
            void ScanItems(ItemsControl control)
            {
                // Only ComboKeyItem entries with a generated container are read; ContainerFromItem
                // returns null for an item that has no container yet, so that key is skipped and
                // counts as unchecked.
                foreach (var item in control.Items)
                {
                    if (item is ComboKeyItem keyItem)
                    {
                        // 獲取對應的容器
                        var container = control.ItemContainerGenerator.ContainerFromItem(item) as ContentPresenter;
                        if (container != null)
                        {
                            // 視覺樹掃描：ContentPresenter -> ToggleButton (CheckBox)
                            // ItemTemplate 是 {StaticResource VirtualKeyboardToggle}，根節點必定是 CheckBox
                            if (VisualTreeHelper.GetChild(container, 0) is CheckBox cb)
                            {
                                // IsChecked is a nullable bool, so comparing it with true treats
                                // both false and the indeterminate null as unchecked.
                                if (cb.IsChecked == true)
                                {
                                    currentKeys.Add(keyItem.KeyName);
                                }
                            }
                        }
                    }
                }
            }

            // 掃描兩個區域
            ScanItems(DKSKeys_Basic_ItemsControl);
            // The extended list is scanned after the basic one, so its keys come later in the
            // text. With two checked keys named A and B the label reads "A + B". With none checked
            // it shows the T_String_STRIKE700_Mapping_Assign resource, and FindResource throws if
            // that key cannot be found.
            ScanItems(DKSKeys_Extended_ItemsControl);

            // 決定顯示文字
            string displayText = currentKeys.Count > 0 ? string.Join(" + ", currentKeys) : this.FindResource("T_String_STRIKE700_Mapping_Assign") as string;

            // 更新目前的槽位文字
            int index = DataCenter._MainWindow.Device_Keyboard_Strike700.ComboKey_Index;
            // ComboKey_Index picks which of the four DKS slot labels gets the text. Any other
            // value, such as the 0 set on entering combo mode or the 5 and 6 used by MT, updates
            // no label, but the Set button state below is still recomputed.
            switch (index)
            {
                case 1:
                    // Each named label is null-checked, so a slot whose element has not been
                    // created yet is skipped without an error.
                    if (Text_DKS_1 != null) Text_DKS_1.Text = displayText;
                    break;
                case 2:
                    if (Text_DKS_2 != null) Text_DKS_2.Text = displayText;
                    break;
                case 3:
                    if (Text_DKS_3 != null) Text_DKS_3.Text = displayText;
                    break;
                case 4:
                    if (Text_DKS_4 != null) Text_DKS_4.Text = displayText;
                    break;
            }

            // 更新 Set 按鈕狀態：只要任何一個組合有按键就開啟
            if (SetKeyMapping != null)
            {
                // 檢查四個槽位是否有任何按鍵被設定
                var k = DataCenter._MainWindow.Device_Keyboard_Strike700;
                // A stored slot counts as set when any of its bytes is non-zero, and a null slot
                // counts as 0. For example, a slot holding 0x04, 0x00, 0x00, 0x00 gives a count of
                // 1.
                int c1 = k.ComboKey_DKS1?.Count(b => b != 0x00) ?? 0;
                int c2 = k.ComboKey_DKS2?.Count(b => b != 0x00) ?? 0;
                int c3 = k.ComboKey_DKS3?.Count(b => b != 0x00) ?? 0;
                int c4 = k.ComboKey_DKS4?.Count(b => b != 0x00) ?? 0;

                // 將當前畫面選中的數量更新到對應槽位變數
                switch (k.ComboKey_Index)
                {
                    // The slot being edited is counted from the live checkboxes instead of its
                    // stored bytes. Clearing every box in that slot therefore disables Set when
                    // the other three stored slots are empty, even if the slot itself held keys
                    // before.
                    case 1: c1 = currentKeys.Count; break;
                    case 2: c2 = currentKeys.Count; break;
                    case 3: c3 = currentKeys.Count; break;
                    case 4: c4 = currentKeys.Count; break;
                }

                // Set stays usable as long as at least one of the four DKS slots, stored or being
                // edited, holds a key.
                SetKeyMapping.IsEnabled = (c1 != 0 || c2 != 0 || c3 != 0 || c4 != 0);
            }
        }

        /// <summary>
        /// 1.1 更新 MT (多段控制) 顯示文字
        /// </summary>
        private void Update_MT_Display()
        {
            // Collects checked key names from the MT key lists in the same way as the DKS scan,
            // basic list first.
            List<string> currentKeys = new List<string>();

            // 掃描 Basic 與 Extended 區域
            void ScanItems(ItemsControl control)
            {
                foreach (var item in control.Items)
                {
                    if (item is ComboKeyItem keyItem)
                    {
                        var container = control.ItemContainerGenerator.ContainerFromItem(item) as ContentPresenter;
                        // Skips an item when its container is not generated yet or the container's
                        // first visual child is not a CheckBox.
                        if (container != null && VisualTreeHelper.GetChild(container, 0) is CheckBox cb)
                        {
                            if (cb.IsChecked == true) currentKeys.Add(keyItem.KeyName);
                        }
                    }
                }
            }

            ScanItems(MTKeys_Basic_ItemsControl);
            // The joined names, or the assign-resource text when nothing is checked, go to
            // whichever MT label the current index selects.
            ScanItems(MTKeys_Extended_ItemsControl);

            string displayText = currentKeys.Count > 0 ? string.Join(" + ", currentKeys) : this.FindResource("T_String_STRIKE700_Mapping_Assign") as string;

            // 根據當前選中的 Index (5: Press, 6: Click) 更新對應文字
            int index = DataCenter._MainWindow.Device_Keyboard_Strike700.ComboKey_Index;
            // Index 5 writes to Text_Press and index 6 to Text_Click. Any other index leaves both
            // labels as they were.
            if (index == 5 && Text_Press != null) Text_Press.Text = displayText;
            if (index == 6 && Text_Click != null) Text_Click.Text = displayText;

            // 更新按鈕狀態
            if (SetKeyMapping != null)
            {
                // 只要 MT1 或 MT2 有任何一個被設定，就允許按下 Set
                int mt1Count = DataCenter._MainWindow.Device_Keyboard_Strike700.ComboKey_MT1?.Count(b => b != 0x00) ?? 0;
                // Stored MT slots are counted by non-zero bytes, and a null slot counts as 0, the
                // same rule used for the DKS slots.
                int mt2Count = DataCenter._MainWindow.Device_Keyboard_Strike700.ComboKey_MT2?.Count(b => b != 0x00) ?? 0;

                // 加上當前正在編輯的狀態判斷
                if (DataCenter._MainWindow.Device_Keyboard_Strike700.ComboKey_Index == 5) mt1Count = currentKeys.Count;
                // The slot being edited (5 for MT1, 6 for MT2) is replaced by the live checkbox
                // count, so unsaved ticks count and unsaved clears count as empty.
                if (DataCenter._MainWindow.Device_Keyboard_Strike700.ComboKey_Index == 6) mt2Count = currentKeys.Count;

                // Set is enabled when either MT slot, stored or live, has a key.
                SetKeyMapping.IsEnabled = (mt1Count != 0 || mt2Count != 0);
            }
        }

        /// <summary>
        /// 1.1 更新 TGL (Toggle switch) 顯示文字
        /// </summary>
        private void Update_TGL_Display()
        {
            // Collects checked key names from the TGL key lists, basic list first. The list feeds
            // the single Text_TGL label and the Set button state.
            List<string> currentKeys = new List<string>();

            // 掃描邏輯本地函式
            void ScanItems(ItemsControl control)
            {
                foreach (var item in control.Items)
                {
                    if (item is ComboKeyItem keyItem)
                    {
                        var container = control.ItemContainerGenerator.ContainerFromItem(item) as ContentPresenter;
                        if (container != null && VisualTreeHelper.GetChild(container, 0) is CheckBox cb)
                        {
                            if (cb.IsChecked == true) currentKeys.Add(keyItem.KeyName);
                        }
                    }
                }
            }

            // 掃描 TGL 專屬的 ItemsControl
            ScanItems(TGLKeys_Basic_ItemsControl);
            // Only these two lists are read. There is no slot index here, so the result always
            // goes to Text_TGL.
            ScanItems(TGLKeys_Extended_ItemsControl);

            // 決定顯示文字
            string displayText = currentKeys.Count > 0
                ? string.Join(" + ", currentKeys)
                : this.FindResource("T_String_STRIKE700_Mapping_Assign") as string;

            // 更新 UI 文字區塊
            if (Text_TGL != null)
            {
                // Shows either the joined key names or the assign-resource text when nothing is
                // checked.
                Text_TGL.Text = displayText;
            }

            // 更新按鈕狀態：選中任何 CB 就點亮 SET
            if (SetKeyMapping != null)
            {
                // Unlike DKS and MT, only the checkboxes currently on screen decide this. No
                // stored TGL bytes are consulted, so Set goes grey as soon as every box is
                // cleared.
                SetKeyMapping.IsEnabled = currentKeys.Count > 0;
            }
        }

        /// <summary>
        /// 將鍵盤組合按键設定還原成工廠預設 (Default)
        /// 包含：更新 UI 視覺、還原 _scanCodeKeyboard 緩存、寫入存檔
        /// </summary>
        private async void Button_Click_Default(object sender, RoutedEventArgs e)
        {
            // 0. 檢查狀態防止重複執行
            if (keystatus == "Default")
            {
                // A key already in Default status returns at once, so nothing is rewritten,
                // nothing is logged and the loading overlay never appears.
                return;
            }
            // GetProfile runs before the overlay appears and outside the try block below, so an
            // exception it throws is not caught by this handler's catch.
            DataCenter._MainWindow.Device_Keyboard_Strike700.GetProfile();
            // 1. 顯示讀取中介面
            if (DataCenter._MainWindow.UI_Popup_LoadImage != null)
                DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Visible;

            // The short await returns control to the WPF dispatcher, so the overlay can be drawn
            // before the synchronous device and file work that follows.
            await Task.Delay(30);

            // The finally block hides the overlay whether the reset succeeds or throws. Errors are
            // logged by message only.
            try
            {
                // 2. 順便檢查 Snap 存檔中是否有被當前按鍵綁定的內容，若有也一併還原
                DataCenter._MainWindow.Device_Keyboard_Strike700.GetSnapKey(DataCenter._MainWindow.Device_Keyboard_Strike700.MappingLocation, out byte Snaptemp);

                // One four-byte zero array is reused for entries 1 to 3 in both cache dictionaries
                // of this handler.
                byte[] emptyScanCodes = new byte[] { 0x00, 0x00, 0x00, 0x00 };

                // 3. 從存檔讀取當前按鍵的 RT Toggle 狀態
                bool isTglChecked = false;
                // If the profile file is missing, has no entry for this key, or cannot be read or
                // parsed, the toggle state falls back to false instead of aborting the reset.
                try
                {
                    string jsonPath = GetProfileJsonPath(DataCenter._MainWindow.Device_Keyboard_Strike700.CurrentProfile);
                    if (File.Exists(jsonPath))
                    {
                        KeyboardProfile profile = JsonConvert.DeserializeObject<KeyboardProfile>(File.ReadAllText(jsonPath));
                        byte masterHwId = DataCenter._MainWindow.Device_Keyboard_Strike700.MappingLocation;
                        // Keys are matched by HardwareID text of the form 0x plus two uppercase
                        // hex digits, compared case-insensitively. For example, location 0x2A
                        // matches both "0x2A" and "0x2a"; FirstOrDefault picks the first match.
                        KeyUnit unit = profile.Keys.FirstOrDefault(k => k.HardwareID.Equals(string.Format("0x{0:X2}", masterHwId), StringComparison.OrdinalIgnoreCase));
                        if (unit != null)
                        {
                            isTglChecked = unit.RTToggle;
                        }
                    }
                }
                catch
                {
                    isTglChecked = false;
                }

                // 4. 生成對應的 _scanCodeKeyboard 緩存資料，並將硬體還原為工廠預設
                Dictionary<int, byte[]> ScanCodedata = new Dictionary<int, byte[]>();
                // The RT toggle state is kept through the reset as a single-byte entry 4: 0x80
                // when the toggle is set, 0x00 when it is not.
                byte toggleFlag = (isTglChecked == true) ? (byte)0x80 : (byte)0x00;

                // The device is reset before the cache dictionary is built and before the JSON is
                // written, so if this call throws, the profile file stays unchanged.
                ResetKeyToDefaultHardware(DataCenter._MainWindow.Device_Keyboard_Strike700.MappingLocation,
                                          DataCenter._MainWindow.Device_Keyboard_Strike700.CurrentProfile,
                                          isTglChecked, 1);

                byte location = DataCenter._MainWindow.Device_Keyboard_Strike700.MappingLocation;
                // Locations 0x41 and 0x47 get fixed four-byte entries that are also stored in the
                // device object's Func. Every other location gets Defaultmap(location) in byte 2,
                // with the other bytes zero.
                if (location == (byte)0x41)
                {
                    DataCenter._MainWindow.Device_Keyboard_Strike700.Func = new byte[] { 0x0A, 0x01, 0x00, 0x00 };
                    ScanCodedata.Add(0, DataCenter._MainWindow.Device_Keyboard_Strike700.Func);
                }
                else if (location == (byte)0x47)
                {
                    DataCenter._MainWindow.Device_Keyboard_Strike700.Func = new byte[] { 0x0A, 0x18, 0x00, 0x00 };
                    ScanCodedata.Add(0, DataCenter._MainWindow.Device_Keyboard_Strike700.Func);
                }
                else
                {
                    ScanCodedata.Add(0, new byte[] { 0x00, 0x00, Defaultmap(location), 0x00 });
                }
                // Entries 1 to 3 are cleared, so any earlier combo data for this key is dropped
                // from the cache.
                ScanCodedata.Add(1, emptyScanCodes);
                ScanCodedata.Add(2, emptyScanCodes);
                ScanCodedata.Add(3, emptyScanCodes);
                ScanCodedata.Add(4, new byte[] { toggleFlag });
                // Entry 13 is set to a single 0xFF byte, the same value the Disable handler writes
                // there.
                ScanCodedata.Add(13, new byte[] { 0xFF });

                // Writes the index-keyed entries for this location into the current profile's
                // local JSON.
                UpdateLocalJson(DataCenter._MainWindow.Device_Keyboard_Strike700.CurrentProfile,
                               DataCenter._MainWindow.Device_Keyboard_Strike700.MappingLocation,
                                ScanCodedata);

                string keyInfo = GetKeyString((byte)DataCenter._MainWindow.Device_Keyboard_Strike700.MappingLocation);

                // The log line uses the key's display string from GetKeyString rather than the raw
                // hardware ID.
                DataCenter._MainWindow.ProgramLogMessagePrint($"按鍵[{keyInfo}] Map Default");

                // 5. 處理連動的 Snap 綁定（如果當前按鍵有 Snap 設定）
                if (Snaptemp != 0xFF)
                {
                    // The snap key's toggle state is read the same way as the main key's, but the
                    // profile file is read again after the main key's entries were written.
                    bool isSnapTglChecked = false;
                    try
                    {
                        string snapJsonPath = GetProfileJsonPath(DataCenter._MainWindow.Device_Keyboard_Strike700.CurrentProfile);
                        if (File.Exists(snapJsonPath))
                        {
                            KeyUnit snapUnit = JsonConvert.DeserializeObject<KeyboardProfile>(File.ReadAllText(snapJsonPath)).Keys
                                .FirstOrDefault(k => k.HardwareID.Equals(string.Format("0x{0:X2}", Snaptemp), StringComparison.OrdinalIgnoreCase));
                            if (snapUnit != null)
                            {
                                isSnapTglChecked = snapUnit.RTToggle;
                            }
                        }
                    }
                    catch
                    {
                        isSnapTglChecked = false;
                    }

                    Dictionary<int, byte[]> snapScanCodedata = new Dictionary<int, byte[]>();
                    // As for the main key, the snap key's toggle state is kept through its reset
                    // as 0x80 or 0x00 in entry 4.
                    byte toggleFlagSnap = isSnapTglChecked ? (byte)0x80 : (byte)0x00;

                    // 恢復 Snap 目標鍵為工廠模式
                    ResetKeyToDefaultHardware(Snaptemp, DataCenter._MainWindow.Device_Keyboard_Strike700.CurrentProfile, isSnapTglChecked, 1);

                    // The same 0x41 and 0x47 rule is applied to the linked key. When it is one of
                    // those two, Func is overwritten again and ends up holding the linked key's
                    // entry.
                    if (Snaptemp == (byte)0x41)
                    {
                        DataCenter._MainWindow.Device_Keyboard_Strike700.Func = new byte[] { 0x0A, 0x01, 0x00, 0x00 };
                        snapScanCodedata.Add(0, DataCenter._MainWindow.Device_Keyboard_Strike700.Func);
                    }
                    else if (Snaptemp == (byte)0x47)
                    {
                        DataCenter._MainWindow.Device_Keyboard_Strike700.Func = new byte[] { 0x0A, 0x18, 0x00, 0x00 };
                        snapScanCodedata.Add(0, DataCenter._MainWindow.Device_Keyboard_Strike700.Func);
                    }
                    else
                    {
                        snapScanCodedata.Add(0, new byte[] { 0x00, 0x00, Defaultmap(Snaptemp), 0x00 });
                    }
                    snapScanCodedata.Add(1, emptyScanCodes);
                    snapScanCodedata.Add(2, emptyScanCodes);
                    snapScanCodedata.Add(3, emptyScanCodes);
                    snapScanCodedata.Add(4, new byte[] { toggleFlagSnap });
                    snapScanCodedata.Add(13, new byte[] { 0xFF });

                    // The linked key is written to JSON and redrawn as Default before the current
                    // key's own background is updated below.
                    UpdateLocalJson(DataCenter._MainWindow.Device_Keyboard_Strike700.CurrentProfile, Snaptemp, snapScanCodedata);
                    UpdateKeyBackground(Snaptemp, "Default", "");

                    string snapKeyInfo = GetKeyString(Snaptemp);
                    // A separate log line is written for the linked key, so one click can produce
                    // two "Map Default" entries.
                    DataCenter._MainWindow.ProgramLogMessagePrint($"按鍵[{snapKeyInfo}] Map Default");
                }

                // 6. 更新當前按鍵 UI 顯示

                UpdateKeyBackground(DataCenter._MainWindow.Device_Keyboard_Strike700.MappingLocation, "Default", "");

                // 7. 清空所有虛擬鍵盤 UI 的選取狀態並重置全域狀態
                ClearAllVirtualKeyboardsUI();
                // Status changes only after every step succeeds. After an exception it keeps its
                // old value, so the early-return guard does not block a retry.
                keystatus = "Default";
            }
            catch (Exception ex)
            {
                // Any exception from the steps above ends up here. Steps that already ran, such as
                // the hardware reset, are not rolled back.
                DataCenter._MainWindow.ErrorLogMessagePrint("Button_Click_Default 錯誤: " + ex.Message);
            }
            finally
            {
                // The overlay null check matches the one used when showing it, so a missing
                // overlay is ignored in both places.
                if (DataCenter._MainWindow.UI_Popup_LoadImage != null)
                    DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Opens the combo-key editor for the selected key. If the key already has combo status,
        /// its stored selection is restored; otherwise the virtual keyboards start empty.
        /// </summary>
        private void Button_Click_ComboKey(object sender, RoutedEventArgs e)
        {
            // 2.0 若當前狀態為快捷鍵，禁止切換至組合按键
            if (keystatus == "SnapKey")
            {
                // While the key is in SnapKey status, the switch is refused: the Snap button is
                // checked again and the shared popup shows the hint. TryFindResource returns null
                // for a missing key instead of throwing.
                Button_Snapkey.IsChecked = true;
                DataCenter._MainWindow._content.Text = this.TryFindResource("T_String_STRIKE700_Mapping_SnapKey_WrongMappingHint") as string;
                DataCenter._MainWindow.grid_PopMessage.Visibility = Visibility.Visible;
                return;
            }

            // 啟動組合按鍵模式
            _isComboKeyMode = true;

            // Index 0 matches none of the DKS slot cases 1 to 4 or the MT cases 5 and 6, so no
            // slot label is updated while in combo mode.
            DataCenter._MainWindow.Device_Keyboard_Strike700.ComboKey_Index = 0;

            // 隱藏主按鈕面板，顯示對應的設定區域
            Button_MappingButtons.Visibility = Visibility.Hidden;
            // The settings group takes the place of the main mode buttons; the Back button is
            // shown so the user can leave this view.
            Group_ComboKeys_Settings.Visibility = Visibility.Visible;

            // 顯示確認與返回按鈕
            SetKeyMapping.Visibility = Visibility.Visible;
            BackKeyMapping.Visibility = Visibility.Visible;

            // GetComboSelectedKeys runs before the Set state is decided and before the virtual
            // keyboards are cleared or reloaded.
            GetComboSelectedKeys();

            // 僅當目前已套用的模式為組合按键時，才需要反灰以防重複設定
            // 在編輯模式下保持可用，否則使用者無法進入虛擬鍵盤點選按鍵
            SetKeyMapping.IsEnabled = (keystatus == "ComboKey");

            // 若不是專屬於此類，才刷新虛擬鍵盤狀態
            if (keystatus != "ComboKey")
            {
                // These two branches are exclusive: a key with another status gets empty
                // keyboards, and a combo key gets its stored keys reloaded instead.
                ClearAllVirtualKeyboardsUI();
            }

            // 若是重新載入此模式，恢復選取狀態
            if (keystatus == "ComboKey")
            {
                LoadComboDataToUI();
            }
        }
        /// <summary>
        /// Opens the macro editor, blocked in the same way as the other modes while the key is in
        /// SnapKey status.
        /// </summary>
        private void Button_Click_Macro(object sender, RoutedEventArgs e)
        {
            if (keystatus == "SnapKey")
            {
                Button_Snapkey.IsChecked = true;
                DataCenter._MainWindow._content.Text = this.TryFindResource("T_String_STRIKE700_Mapping_SnapKey_WrongMappingHint") as string;
                DataCenter._MainWindow.grid_PopMessage.Visibility = Visibility.Visible;
                return;
            }
            // 啟動巨集模式
            _isMacroMode = true;
            Button_MappingButtons.Visibility = Visibility.Hidden;
            MacroProfile.Visibility = Visibility.Visible;

            // 顯示確認與返回按鈕
            SetKeyMapping.Visibility = Visibility.Visible;
            BackKeyMapping.Visibility = Visibility.Visible;

            // 僅當已在巨集模式時才需重新反灰，否則在編輯模式下保持可用
            SetKeyMapping.IsEnabled = (keystatus == "Macro");
            // Adding and importing are allowed only while the list holds fewer than 30 macros. At
            // 30 or more, both buttons are disabled.
            Macro_Add_Button.IsEnabled = _macroList.Count < 30;
            BtnImportMacro.IsEnabled = _macroList.Count < 30;
            // Unlike the combo and function modes, the virtual keyboards are always cleared here,
            // even before the stored macro data is reloaded.
            ClearAllVirtualKeyboardsUI();
            if (keystatus == "Macro")
            {
                LoadMacroDataToUI();
            }
        }
        /// <summary>
        /// Opens the function-key editor, with the same SnapKey guard and the same clear-or-reload
        /// rule as combo mode.
        /// </summary>
        private void Button_Click_Function(object sender, RoutedEventArgs e)
        {
            if (keystatus == "SnapKey")
            {
                Button_Snapkey.IsChecked = true;
                DataCenter._MainWindow._content.Text = this.TryFindResource("T_String_STRIKE700_Mapping_SnapKey_WrongMappingHint") as string;
                DataCenter._MainWindow.grid_PopMessage.Visibility = Visibility.Visible;
                return;
            }
            _isFunctionMode = true;
            Button_MappingButtons.Visibility = Visibility.Hidden;
            Group_Function_Settings.Visibility = Visibility.Visible;
            SetKeyMapping.Visibility = Visibility.Visible;
            BackKeyMapping.Visibility = Visibility.Visible;

            // Set starts enabled only when the key's status is already FunctionKey.
            SetKeyMapping.IsEnabled = (keystatus == "FunctionKey");
            if (keystatus != "FunctionKey")
            {
                ClearAllVirtualKeyboardsUI();
            }
            // 若是重新載入此模式，恢復選取狀態
            if (keystatus == "FunctionKey")
            {
                // Stored function data is loaded only for a key whose status is already
                // FunctionKey.
                LoadFunctionDataToUI();
            }

        }
        /// <summary>
        /// 將按鍵按鍵功能設定為 Disable (0xFF 佔位符)
        /// 並同步更新硬體存檔、掃描碼緩存、按鍵 UI 與快捷鍵 UI。
        /// </summary>
        private async void Button_Click_Disable(object sender, RoutedEventArgs e)
        {
            // 0. 檢查狀態防止重複執行
            if (keystatus == "Disable")
            {
                // A key already disabled returns at once, without touching the device, the JSON or
                // the overlay.
                return;
            }
            // As in the Default handler, GetProfile runs outside the try block, so an exception it
            // throws is not caught here.
            DataCenter._MainWindow.Device_Keyboard_Strike700.GetProfile();
            // 1. 顯示讀取中介面
            if (DataCenter._MainWindow.UI_Popup_LoadImage != null)
                DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Visible;
            // The short await gives the dispatcher a chance to draw the overlay before the
            // synchronous work below.
            await Task.Delay(30);
            try
            {
                // 2. 順便檢查 Snap 存檔中是否有被當前按鍵綁定的內容，若有也一併清空
                DataCenter._MainWindow.Device_Keyboard_Strike700.GetSnapKey(DataCenter._MainWindow.Device_Keyboard_Strike700.MappingLocation, out byte Snaptemp);

                // The toggle state is read from the profile JSON exactly as in the Default
                // handler, falling back to false on any failure.
                bool isTglChecked = false;
                byte[] emptyScanCodes = new byte[] { 0x00, 0x00, 0x00, 0x00 };

                // 從存檔讀取當前按鍵的 RT Toggle 狀態
                try
                {
                    string jsonPath = GetProfileJsonPath(DataCenter._MainWindow.Device_Keyboard_Strike700.CurrentProfile);
                    if (File.Exists(jsonPath))
                    {
                        KeyboardProfile profile = JsonConvert.DeserializeObject<KeyboardProfile>(File.ReadAllText(jsonPath));
                        byte masterHwId = DataCenter._MainWindow.Device_Keyboard_Strike700.MappingLocation;
                        // HardwareID is matched case-insensitively against the 0x plus two
                        // uppercase hex digit form of the location.
                        KeyUnit unit = profile.Keys.FirstOrDefault(k => k.HardwareID.Equals(string.Format("0x{0:X2}", masterHwId), StringComparison.OrdinalIgnoreCase));
                        if (unit != null)
                        {
                            isTglChecked = unit.RTToggle;
                        }
                    }
                }
                catch
                {
                    isTglChecked = false;
                }

                // 3. 處理當前按鍵的實體與存檔資料
                DataCenter._MainWindow.Device_Keyboard_Strike700.SetSnapKey(
                    DataCenter._MainWindow.Device_Keyboard_Strike700.MappingLocation,
                    0xFF,
                    0);

                // The key's Snap link is cleared first, by the SetSnapKey call just above with
                // 0xFF, the same value GetSnapKey returns for no link. The magnetic settings are
                // then reset to default while keeping the toggle state read from JSON.
                DataCenter._MainWindow.Device_Keyboard_Strike700.SetDefaultMagnetic(
                    DataCenter._MainWindow.Device_Keyboard_Strike700.MappingLocation,
                    isTglChecked);
                // 將該按鈕硬體定義變為 Disable
                DataCenter._MainWindow.Device_Keyboard_Strike700.SetComboKey(
                    DataCenter._MainWindow.Device_Keyboard_Strike700.MappingLocation,
                    DataCenter._MainWindow.Device_Keyboard_Strike700.CurrentProfile,
                    emptyScanCodes, 0, 0);
                // Indices 0 to 3 each receive the zero array through separate SetComboKey calls,
                // made in ascending order of the last argument.
                DataCenter._MainWindow.Device_Keyboard_Strike700.SetComboKey(
                    DataCenter._MainWindow.Device_Keyboard_Strike700.MappingLocation,
                    DataCenter._MainWindow.Device_Keyboard_Strike700.CurrentProfile,
                    emptyScanCodes, 0, 1);
                DataCenter._MainWindow.Device_Keyboard_Strike700.SetComboKey(
                    DataCenter._MainWindow.Device_Keyboard_Strike700.MappingLocation,
                    DataCenter._MainWindow.Device_Keyboard_Strike700.CurrentProfile,
                    emptyScanCodes, 0, 2);
                DataCenter._MainWindow.Device_Keyboard_Strike700.SetComboKey(
                    DataCenter._MainWindow.Device_Keyboard_Strike700.MappingLocation,
                    DataCenter._MainWindow.Device_Keyboard_Strike700.CurrentProfile,
                    emptyScanCodes, 1, 3);

                // 4. 生成對應的 _scanCodeKeyboard 緩存資料
                Dictionary<int, byte[]> ScanCodedata = new Dictionary<int, byte[]>();
                // The toggle flag is kept in entry 4 as 0x80 or 0x00, as in the Default handler.
                byte toggleFlag = (isTglChecked == true) ? (byte)0x80 : (byte)0x00;

                // Unlike the Default handler, entry 0 is all zeros instead of a default mapping.
                // This zero entry is what the cache holds for a disabled key.
                ScanCodedata.Add(0, emptyScanCodes);
                ScanCodedata.Add(1, emptyScanCodes);
                ScanCodedata.Add(2, emptyScanCodes);
                ScanCodedata.Add(3, emptyScanCodes);
                ScanCodedata.Add(4, new byte[] { toggleFlag });
                ScanCodedata.Add(13, new byte[] { 0xFF }); // 關鍵：將掃描碼緩存設為 0xFF

                // The cache entries for the disabled key are written to the current profile's JSON
                // before the linked key is handled.
                UpdateLocalJson(DataCenter._MainWindow.Device_Keyboard_Strike700.CurrentProfile,
                               DataCenter._MainWindow.Device_Keyboard_Strike700.MappingLocation,
                               ScanCodedata);

                string keyInfo = GetKeyString(DataCenter._MainWindow.Device_Keyboard_Strike700.MappingLocation);

                // The log line uses the key's display string from GetKeyString.
                DataCenter._MainWindow.ProgramLogMessagePrint($"按鍵[{keyInfo}] Map Disable");

                // 5. 處理連動的 Snap 綁定（如果當前按鍵有 Snap 設定）
                if (Snaptemp != 0xFF)
                {
                    // The linked key is restored to its factory mapping, not disabled. Its own
                    // toggle state is read from the profile file again.
                    bool isSnapTglChecked = false;
                    try
                    {
                        string snapJsonPath = GetProfileJsonPath(DataCenter._MainWindow.Device_Keyboard_Strike700.CurrentProfile);
                        if (File.Exists(snapJsonPath))
                        {
                            KeyUnit snapUnit = JsonConvert.DeserializeObject<KeyboardProfile>(File.ReadAllText(snapJsonPath)).Keys
                                .FirstOrDefault(k => k.HardwareID.Equals(string.Format("0x{0:X2}", Snaptemp), StringComparison.OrdinalIgnoreCase));
                            if (snapUnit != null)
                            {
                                isSnapTglChecked = snapUnit.RTToggle;
                            }
                        }
                    }
                    catch
                    {
                        isSnapTglChecked = false;
                    }

                    // 恢復 Snap 目標鍵為工廠模式
                    ResetKeyToDefaultHardware(Snaptemp, DataCenter._MainWindow.Device_Keyboard_Strike700.CurrentProfile, isSnapTglChecked, 1);

                    Dictionary<int, byte[]> snapScanCodedata = new Dictionary<int, byte[]>();
                    byte toggleFlagSnap = isSnapTglChecked ? (byte)0x80 : (byte)0x00;

                    // Same entries as the Default handler gives these locations, though 0x47 is
                    // tested first here. Func is not written in this branch.
                    if (Snaptemp == (byte)0x47) snapScanCodedata.Add(0, new byte[] { 0x0A, 0x18, 0x00, 0x00 });
                    else if (Snaptemp == (byte)0x41) snapScanCodedata.Add(0, new byte[] { 0x0A, 0x01, 0x00, 0x00 });
                    else snapScanCodedata.Add(0, new byte[] { 0x00, 0x00, Defaultmap(Snaptemp), 0x00 });

                    snapScanCodedata.Add(1, emptyScanCodes);
                    snapScanCodedata.Add(2, emptyScanCodes);
                    snapScanCodedata.Add(3, emptyScanCodes);
                    snapScanCodedata.Add(4, new byte[] { toggleFlagSnap });
                    snapScanCodedata.Add(13, new byte[] { 0xFF });

                    UpdateLocalJson(DataCenter._MainWindow.Device_Keyboard_Strike700.CurrentProfile, Snaptemp, snapScanCodedata);
                    // The linked key is redrawn as Default, while the current key is redrawn as
                    // Disable further down.
                    UpdateKeyBackground(Snaptemp, "Default", "");

                    string snapKeyInfo = GetKeyString(Snaptemp);
                    DataCenter._MainWindow.ProgramLogMessagePrint($"按鍵[{snapKeyInfo}] Map Default");
                }

                // 6. 更新當前按鍵 UI 顯示為 Disabled

                UpdateKeyBackground(DataCenter._MainWindow.Device_Keyboard_Strike700.MappingLocation, "Disable", "");

                // 7. 清空所有虛擬鍵盤 UI 的選取狀態並重置全域狀態
                ClearAllVirtualKeyboardsUI();
                // Status changes only after all steps succeed. After a failure the old status
                // stays, so the guard at the top still lets the user retry.
                keystatus = "Disable";
            }
            catch (Exception ex)
            {
                // Errors are logged by message only. Device calls that already ran are not undone.
                DataCenter._MainWindow.ErrorLogMessagePrint("Button_Click_Disable 錯誤: " + ex.Message);
            }
            finally
            {
                // 隱藏載入圖層
                if (DataCenter._MainWindow.UI_Popup_LoadImage != null)
                    DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Opens the DKS editor. It always reloads stored DKS data and then selects the first slot.
        /// </summary>
        private void Button_Click_DKS(object sender, RoutedEventArgs e)
        {
            if (keystatus == "SnapKey")
            {
                Button_Snapkey.IsChecked = true;
                DataCenter._MainWindow._content.Text = this.TryFindResource("T_String_STRIKE700_Mapping_SnapKey_WrongMappingHint") as string;
                DataCenter._MainWindow.grid_PopMessage.Visibility = Visibility.Visible;
                return;
            }
            // The settings group takes the place of the main mode buttons.
            _isDKSMode = true;
            Button_MappingButtons.Visibility = Visibility.Hidden;
            Group_DKS_Settings.Visibility = Visibility.Visible;
            SetKeyMapping.Visibility = Visibility.Visible;
            BackKeyMapping.Visibility = Visibility.Visible;

            // 依據現在狀態是否為 DKS 來鎖定介面
            SetKeyMapping.IsEnabled = (keystatus == "DKS");
            // Both DKS key lists are disabled on entry, whatever the current status.
            DKSKeys_Basic_ItemsControl.IsEnabled = false;
            DKSKeys_Extended_ItemsControl.IsEnabled = false;

            // The keyboards are cleared before LoadDKSDataToUI, so the loaded data is not
            // overwritten by the clear.
            ClearAllVirtualKeyboardsUI();

            // 2. 每次進入 DKS 模式時，都去資料來源撈取最新值填入 UI
            LoadDKSDataToUI();

            // 3. 預設觸發第一個 DKS 槽位 (RadioButton_DKS_1) 的顯示與數據同步
            if (RadioButton_DKS_1 != null)
            {
                // Checking the first slot and calling its click handler directly, with null event
                // args, runs the same slot handling as a real click. That handler must accept a
                // null RoutedEventArgs.
                RadioButton_DKS_1.IsChecked = true;
                RadioButton_DKS_Click(RadioButton_DKS_1, null);
            }

        }
        /// <summary>
        /// Opens the MT (press/click) editor, with the same SnapKey guard as the other modes.
        /// </summary>
        private void Button_Click_MT(object sender, RoutedEventArgs e)
        {
            if (keystatus == "SnapKey")
            {
                Button_Snapkey.IsChecked = true;
                DataCenter._MainWindow._content.Text = this.TryFindResource("T_String_STRIKE700_Mapping_SnapKey_WrongMappingHint") as string;
                DataCenter._MainWindow.grid_PopMessage.Visibility = Visibility.Visible;
                return;
            }
            _isMTMode = true;
            Button_MappingButtons.Visibility = Visibility.Hidden;
            Group_PressClick_Settings.Visibility = Visibility.Visible;
            SetKeyMapping.Visibility = Visibility.Visible;
            BackKeyMapping.Visibility = Visibility.Visible;

            // Set starts enabled only when the key's status is already MT.
            SetKeyMapping.IsEnabled = (keystatus == "MT");
            // The MT key lists are usable only when the key's status is already MT.
            MTKeys_Basic_ItemsControl.IsEnabled = (keystatus == "MT");
            MTKeys_Extended_ItemsControl.IsEnabled = (keystatus == "MT");
            // The keyboards are cleared before LoadMTDataToUI runs, so the loaded data is not
            // wiped afterwards.
            ClearAllVirtualKeyboardsUI();

            // 載入 MT 資料
            LoadMTDataToUI();
        }
        /// <summary>
        /// Opens the toggle-switch editor, with the same SnapKey guard as the other modes.
        /// </summary>
        private void Button_Click_TGL(object sender, RoutedEventArgs e)
        {
            if (keystatus == "SnapKey")
            {
                Button_Snapkey.IsChecked = true;
                DataCenter._MainWindow._content.Text = this.TryFindResource("T_String_STRIKE700_Mapping_SnapKey_WrongMappingHint") as string;
                DataCenter._MainWindow.grid_PopMessage.Visibility = Visibility.Visible;
                return;
            }
            _isTGLMode = true;
            Button_MappingButtons.Visibility = Visibility.Hidden;
            Group_ToggleSwitch_Settings.Visibility = Visibility.Visible;
            SetKeyMapping.Visibility = Visibility.Visible;
            BackKeyMapping.Visibility = Visibility.Visible;

            // Set starts enabled only when the key's status is already TGL.
            SetKeyMapping.IsEnabled = (keystatus == "TGL");
            // The keyboards are cleared before the stored TGL data is loaded, so the loaded data
            // is not wiped afterwards.
            ClearAllVirtualKeyboardsUI();

            // 載入 TGL 資料
            LoadTGLDataToUI();
        }

        /// <summary>
        /// Opens the Snap editor. It has no SnapKey guard, because the other mode buttons redirect
        /// here while the key is in SnapKey status.
        /// </summary>
        private void Button_Click_Snapkey(object sender, RoutedEventArgs e)
        {
            _isSnapMode = true;
            Button_MappingButtons.Visibility = Visibility.Hidden;
            Group_Snap_Settings.Visibility = Visibility.Visible;
            SetKeyMapping.Visibility = Visibility.Visible;
            BackKeyMapping.Visibility = Visibility.Visible;

            // Set starts enabled only when the key's status is already SnapKey.
            SetKeyMapping.IsEnabled = (keystatus == "SnapKey");

            // The virtual keyboards are cleared before LoadSnapDataToUI fills in the stored Snap
            // data.
            ClearAllVirtualKeyboardsUI();

            // 載入 Snap 資料
            LoadSnapDataToUI();
        }
    }
}
