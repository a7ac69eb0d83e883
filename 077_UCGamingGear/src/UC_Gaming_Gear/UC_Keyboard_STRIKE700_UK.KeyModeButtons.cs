/*
 * Builds the text summaries for the multi-key panels and handles the mode buttons of the key
 * mapping view. The three Update_*_Display methods read which CheckBoxes are ticked in a basic and
 * an extended ItemsControl. They write a joined summary into the text block picked by
 * ComboKey_Index on Device_Keyboard_Strike700, then enable or disable SetKeyMapping. The Default
 * and Disable handlers send device commands and rewrite the current profile's local JSON entry for
 * MappingLocation and, when present, its snap partner. The other mode handlers only swap panel
 * visibility, set a mode flag and load saved data. All handlers share the keystatus string, which
 * records the mode already stored for the key and is set only after a successful write.
 */
using CommonAPI;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Runtime;
using System.Security.Cryptography;
using System.Security.Policy;
using System.Security.RightsManagement;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

namespace UC_Gaming_Gear
{
    /// <summary>
    /// New mapping UI for STRIKE700_UK
    /// </summary>
    public partial class UC_Keyboard_STRIKE700_UK : UserControl
    {
        //連線毫秒
        private const int BOOTSLOT_UC_CONNECT_FLOW = 30;

        #region Functions
        /// <summary>
        /// DKS
        /// </summary>
        private void Update_DKS_Display()
        {
            // 建立基礎 List 並辨識 Extended 按鈕
            List<string> selectedKeys = new List<string>();


            // 1. 處理 Basic_Keys_ItemsControl (查找動態生成的 CheckBoxes)
            foreach (var item in DKSKeys_Basic_ItemsControl.Items)
            {
                // Items that are not ComboKeyItem_UK are skipped, so only typed key entries can
                // add to the summary.
                if (item is ComboKeyItem_UK keyItem)
                {
                    // 使用已知的 ItemContainerStyle，動態查找 CheckBox
                    // 這裡使用 ItemsControl 的 ContainerFromItem 方法
                    var container = DKSKeys_Basic_ItemsControl.ItemContainerGenerator.ContainerFromItem(item) as ContentPresenter;

                    if (container != null)
                    {
                        // The item template must put the CheckBox as the container's first visual
                        // child; if that child is anything else the cast gives null and the key is
                        // ignored.
                        var checkBox = System.Windows.Media.VisualTreeHelper.GetChild(container, 0) as CheckBox;

                        // IsChecked is a nullable bool, so the explicit comparison with true
                        // treats both unchecked and indeterminate as not selected.
                        if (checkBox is not null && checkBox.IsChecked == true)
                        {
                            // Basic keys are collected before extended keys, each in item order,
                            // and that order is kept in the displayed text.
                            selectedKeys.Add(keyItem.KeyName);
                        }

                    }
                }
            }

            // 2. 處理 Extended_Keys_ItemsControl
            foreach (var item in DKSKeys_Extended_ItemsControl.Items)
            {
                if (item is ComboKeyItem_UK keyItem)
                {
                    var container = DKSKeys_Extended_ItemsControl.ItemContainerGenerator.ContainerFromItem(item) as ContentPresenter;

                    if (container != null)
                    {
                        var checkBox = System.Windows.Media.VisualTreeHelper.GetChild(container, 0) as CheckBox;

                        if (checkBox is not null && checkBox.IsChecked == true)
                        {
                            selectedKeys.Add(keyItem.KeyName);
                        }
                    }
                }
            }

            // 3. 格式化最終文本
            string finalText;
            // With ticked keys "Ctrl" and "A" the summary becomes "Ctrl + A". With nothing ticked
            // it falls back to the localized resource below.
            if (selectedKeys.Count > 0)
            {
                finalText = string.Join(" + ", selectedKeys);
            }
            else
            {
                // 沒有選中的按鍵時，顯示 "未指派"
                finalText = (string)this.FindResource("T_String_STRIKE700_Mapping_Assign"); // "未指派"
            }

            // 根據當前選中的 Index 更新對應的 TextBlock
            switch (DataCenter._MainWindow.Device_Keyboard_Strike700.ComboKey_Index)
            {
                // Only slots 1 to 4 belong to this panel. Any other index, such as 0 set on
                // entering combo mode or 5 and 6 used by the MT panel, changes no text block here.
                case 1:
                    if (Text_DKS_1 != null) Text_DKS_1.Text = finalText;
                    break;
                case 2:
                    if (Text_DKS_2 != null) Text_DKS_2.Text = finalText;
                    break;
                case 3:
                    if (Text_DKS_3 != null) Text_DKS_3.Text = finalText;
                    break;
                case 4:
                    if (Text_DKS_4 != null) Text_DKS_4.Text = finalText;
                    break;
            }

            // 啟用/禁用確認按鈕
            if (SetKeyMapping != null)
            {
                // 檢查所有 4 組祖合鍵是否都未被選中的狀態 (數量皆為 0)
                var dksSettings = DataCenter._MainWindow.Device_Keyboard_Strike700;
                // 讀取當前 4 個 DKS 的選中數量
                int dks1Count = dksSettings.ComboKey_DKS1?.Count(b => b != 0) ?? 0;
                // Each stored array is counted by its non-zero bytes, and a null array counts as
                // 0. For example, {0x04, 0x00, 0x00, 0x00} gives a count of 1.
                int dks2Count = dksSettings.ComboKey_DKS2?.Count(b => b != 0) ?? 0;
                int dks3Count = dksSettings.ComboKey_DKS3?.Count(b => b != 0) ?? 0;
                int dks4Count = dksSettings.ComboKey_DKS4?.Count(b => b != 0) ?? 0;

                // 當前編輯中的 DKS 以 UI 實時選中的數量取代
                switch (dksSettings.ComboKey_Index)
                {
                    // The slot being edited uses the live checkbox count, so unsaved edits decide
                    // the button state. If DKS1 is stored with 2 keys, ComboKey_Index is 1 and the
                    // user unticks every key, then dks1Count becomes 0.
                    case 1: dks1Count = selectedKeys.Count; break;
                    case 2: dks2Count = selectedKeys.Count; break;
                    case 3: dks3Count = selectedKeys.Count; break;
                    case 4: dks4Count = selectedKeys.Count; break;
                }

                // 啟用條件：至少有一組祖合鍵被設置了
                bool isAnyDKSAssigned = (dks1Count > 0 || dks2Count > 0 || dks3Count > 0 || dks4Count > 0);

                // The confirm button stays enabled while any of the four slots has at least one
                // key. In the example above it stays enabled only if DKS2, DKS3 or DKS4 still has
                // stored keys.
                SetKeyMapping.IsEnabled = isAnyDKSAssigned;
            }
        }

        /// <summary>
        /// MT
        /// </summary>
        private void Update_MT_Display()
        {
            // Same collection pattern as the DKS panel, but the null-conditional check folds the
            // null test and the IsChecked test into one condition.
            List<string> selectedKeys = new List<string>();

            // 1. 繪製 MT_KEYS_BASIC
            foreach (var item in MTKeys_Basic_ItemsControl.Items)
            {
                // Non-ComboKeyItem_UK entries in the basic list are ignored.
                if (item is ComboKeyItem_UK keyItem)
                {
                    var container = MTKeys_Basic_ItemsControl.ItemContainerGenerator.ContainerFromItem(item) as ContentPresenter;

                    // A key whose container is not yet generated is not counted.
                    if (container != null)
                    {
                        var checkBox = System.Windows.Media.VisualTreeHelper.GetChild(container, 0) as CheckBox;

                        if (checkBox?.IsChecked == true)
                        {
                            selectedKeys.Add(keyItem.KeyName);
                        }
                    }
                }
            }

            // 2. 繪製 MT_KEYS_EXTENDED
            foreach (var item in MTKeys_Extended_ItemsControl.Items)
            {
                // The extended list is scanned after the basic one, so its keys come last in the
                // summary.
                if (item is ComboKeyItem_UK keyItem)
                {
                    var container = MTKeys_Extended_ItemsControl.ItemContainerGenerator.ContainerFromItem(item) as ContentPresenter;

                    // Containers that are not yet generated are skipped, as in the basic list.
                    if (container != null)
                    {
                        var checkBox = System.Windows.Media.VisualTreeHelper.GetChild(container, 0) as CheckBox;

                        if (checkBox?.IsChecked == true)
                        {
                            selectedKeys.Add(keyItem.KeyName);
                        }
                    }
                }
            }

            // 3. 格式化最終文本
            string finalText;
            // Joined with " + " the same way as the DKS summary.
            if (selectedKeys.Count > 0)
            {
                finalText = string.Join(" + ", selectedKeys);
            }
            else
            {
                // The same unassigned resource string is shared by all three panels.
                finalText = (string)this.FindResource("T_String_STRIKE700_Mapping_Assign"); // "未指派"
            }

            // 只更新當前選中的文本框
            switch (DataCenter._MainWindow.Device_Keyboard_Strike700.ComboKey_Index)
            {
                // Index 5 targets Text_Press and index 6 targets Text_Click. The switch at 212
                // uses the same pairing, matching 5 with ComboKey_MT1 and 6 with ComboKey_MT2.
                case 5:
                    if (Text_Press != null) Text_Press.Text = finalText;
                    break;
                case 6:
                    if (Text_Click != null) Text_Click.Text = finalText;
                    break;
            }

            // 啟用/禁用確認按鈕 (規則 1.5)
            if (SetKeyMapping != null)
            {
                // Stored counts are the non-zero bytes of each saved array, and a null array
                // counts as 0.
                int basicCount = DataCenter._MainWindow.Device_Keyboard_Strike700.ComboKey_MT1?.Count(b => b != 0) ?? 0;
                int extCount = DataCenter._MainWindow.Device_Keyboard_Strike700.ComboKey_MT2?.Count(b => b != 0) ?? 0;

                // 啟用條件只依賴於當前編輯的組
                switch (DataCenter._MainWindow.Device_Keyboard_Strike700.ComboKey_Index)
                {
                    case 5:
                        // While slot 5 is being edited, its stored count is replaced by the live
                        // selection, so clearing every box while MT2 is also empty disables the
                        // button.
                        basicCount = selectedKeys.Count; // 使用 UI 實時選中的數量
                        break;
                    case 6:
                        // Slot 6 likewise takes the live count, and the MT1 count still comes from
                        // stored data.
                        extCount = selectedKeys.Count; // 使用 UI 實時選中的數量
                        break;
                }

                // 啟用條件：至少有一個按鍵被設置了
                SetKeyMapping.IsEnabled = (basicCount > 0 || extCount > 0);
            }
        }

        /// <summary>
        /// TGL
        /// </summary>
        private void Update_TGL_Display()
        {
            // The TGL panel has a single target text block, so ComboKey_Index is not consulted
            // here.
            List<string> selectedKeys = new List<string>();

            // 1. 繪製 TGL_KEYS_BASIC
            foreach (var item in TGLKeys_Basic_ItemsControl.Items)
            {
                // Entries of other types in the basic list are skipped.
                if (item is ComboKeyItem_UK keyItem)
                {
                    var container = TGLKeys_Basic_ItemsControl.ItemContainerGenerator.ContainerFromItem(item) as ContentPresenter;

                    if (container != null)
                    {
                        // The CheckBox must be the first visual child of the generated container.
                        var checkBox = System.Windows.Media.VisualTreeHelper.GetChild(container, 0) as CheckBox;

                        if (checkBox?.IsChecked == true)
                        {
                            selectedKeys.Add(keyItem.KeyName);
                        }
                    }
                }
            }

            // 2. 繪製 TGL_KEYS_EXTENDED
            foreach (var item in TGLKeys_Extended_ItemsControl.Items)
            {
                if (item is ComboKeyItem_UK keyItem)
                {
                    // Extended keys are appended after the basic keys.
                    var container = TGLKeys_Extended_ItemsControl.ItemContainerGenerator.ContainerFromItem(item) as ContentPresenter;

                    if (container != null)
                    {
                        var checkBox = System.Windows.Media.VisualTreeHelper.GetChild(container, 0) as CheckBox;

                        if (checkBox?.IsChecked == true)
                        {
                            selectedKeys.Add(keyItem.KeyName);
                        }
                    }
                }
            }

            // 3. 格式化最終文本
            string finalText;
            // One ticked key gives just its name, and two give "X + Y".
            if (selectedKeys.Count > 0)
            {
                finalText = string.Join(" + ", selectedKeys);
            }
            else
            {
                finalText = (string)this.FindResource("T_String_STRIKE700_Mapping_Assign"); // "未指派"
            }

            // 只更新當前選中的文本框 (只有一個)
            if (Text_TGL != null) Text_TGL.Text = finalText;

            // 啟用/禁用確認按鈕 (規則 1.5)
            if (SetKeyMapping != null)
            {
                // Enabling depends only on the live selection, since no stored array is read for
                // this panel.
                SetKeyMapping.IsEnabled = (selectedKeys.Count > 0);
            }
        }
        #endregion

        #region Button Click Handlers - Setting Mode

        // === Default 按鈕 ===
        private async void Button_Click_Default(object sender, RoutedEventArgs e)
        {
            // Re-clicking Default on a key already in that state returns before any device call or
            // popup.
            if (keystatus == "Default") return;
            // The profile is fetched and the loading popup is shown before the short awaited
            // delay.
            DataCenter._MainWindow.Device_Keyboard_Strike700.GetProfile();
            if (DataCenter._MainWindow.UI_Popup_LoadImage is not null) { DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = System.Windows.Visibility.Visible; }

            // The await uses BOOTSLOT_UC_CONNECT_FLOW (30 ms). Because this is a WPF click
            // handler, the rest of the method resumes on the UI thread and can touch controls
            // directly.
            await Task.Delay(UC_Keyboard_STRIKE700_UK.BOOTSLOT_UC_CONNECT_FLOW);

            try
            {
                byte Snaptemp;
                // This single zeroed 4-byte array is stored under slots 1, 2 and 3 of each
                // dictionary, so all three entries share one instance.
                byte[] defaultempty = new byte[4];

                // 讀取Snap設定
                DataCenter._MainWindow.Device_Keyboard_Strike700.GetSnapKey(DataCenter._MainWindow.Device_Keyboard_Strike700.MappingLocation, out Snaptemp);

                // ===1. 處理主鍵===
                // 讀取原本的 RT 設定
                bool savedRT = false;
                // Any read or parse error, including a profile with no Keys list, leaves savedRT
                // false, and so does a missing JSON file.
                try
                {
                    string jsonPath = GetProfileJsonPath(DataCenter._MainWindow.Device_Keyboard_Strike700.CurrentProfile);
                    if (System.IO.File.Exists(jsonPath))
                    {
                        string jsonContent = System.IO.File.ReadAllText(jsonPath);
                        KeyboardProfile profile4 = JsonConvert.DeserializeObject<KeyboardProfile>(jsonContent);
                        byte masterHwId = DataCenter._MainWindow.Device_Keyboard_Strike700.MappingLocation;
                        // HardwareID is matched as "0x" plus two uppercase hex digits, ignoring
                        // case. MappingLocation 0x0A becomes "0x0A" and also matches a stored
                        // "0x0a".
                        KeyUnit key = profile4.Keys.FirstOrDefault(k => k.HardwareID.Equals($"0x{masterHwId:X2}", StringComparison.OrdinalIgnoreCase));
                        if (key != null) savedRT = key.RTToggle;
                    }
                }
                catch { savedRT = false; }

                Dictionary<int, byte[]> jsonMaster = new Dictionary<int, byte[]>();
                // The RT flag is stored in JSON slot 4 as one byte: 0x80 when set, 0x00 when not.
                byte rtbit = savedRT ? (byte)0x80 : (byte)0x00;

                // **呼叫 FW API (Hardware Reset)**
                ResetKeyToDefaultHardware(DataCenter._MainWindow.Device_Keyboard_Strike700.MappingLocation, DataCenter._MainWindow.Device_Keyboard_Strike700.CurrentProfile, savedRT, 1);

                // 設定 JSON 資料
                switch (DataCenter._MainWindow.Device_Keyboard_Strike700.MappingLocation)
                {
                    // For 0x41 and 0x47 the array is also assigned to
                    // Device_Keyboard_Strike700.Func before it is recorded as slot 0. Every other
                    // location gets {0x00, 0x00, Defaultmap(location), 0x00} and leaves Func
                    // unchanged.
                    case 0x41: // 'A'
                        DataCenter._MainWindow.Device_Keyboard_Strike700.Func = new byte[] { 0x0A, 0x01, 0x00, 0x00 };
                        jsonMaster.Add(0, DataCenter._MainWindow.Device_Keyboard_Strike700.Func);
                        break;
                    case 0x47: // 'G'
                        DataCenter._MainWindow.Device_Keyboard_Strike700.Func = new byte[] { 0x0A, 0x18, 0x00, 0x00 };
                        jsonMaster.Add(0, DataCenter._MainWindow.Device_Keyboard_Strike700.Func);
                        break;
                    default:
                        byte[] resetbytes = new byte[] { 0x00, 0x00, Defaultmap(DataCenter._MainWindow.Device_Keyboard_Strike700.MappingLocation), 0x00 };
                        jsonMaster.Add(0, resetbytes);
                        break;
                }

                // Slots 1 to 3 are cleared, slot 4 carries the RT byte and slot 13 gets 0xFF.
                // Dictionary.Add would throw on a repeated slot number, so each slot is added
                // once.
                jsonMaster.Add(1, defaultempty);
                jsonMaster.Add(2, defaultempty);
                jsonMaster.Add(3, defaultempty);
                jsonMaster.Add(4, new byte[] { rtbit });
                jsonMaster.Add(13, new byte[] { 0xFF });

                // The JSON write happens after the device reset call above, so an exception from
                // the reset skips both the JSON update and the UI update.
                UpdateLocalJson(DataCenter._MainWindow.Device_Keyboard_Strike700.CurrentProfile, DataCenter._MainWindow.Device_Keyboard_Strike700.MappingLocation, jsonMaster);
                string masterKeyName = GetKeyString(DataCenter._MainWindow.Device_Keyboard_Strike700.MappingLocation);
                DataCenter._MainWindow.ProgramLogMessagePrint($"按鍵[{masterKeyName}] Map Default");

                // ===2. 處理副鍵 (Snap Key)===
                if (Snaptemp != 0xFF)
                {
                    // 讀取原本的 RT 設定 (副鍵)
                    bool savedRT_Snap = false;
                    // The profile file is read again after the main key's JSON update, and the
                    // partner's RT flag comes from its own entry.
                    try
                    {
                        string jsonPathSnap = GetProfileJsonPath(DataCenter._MainWindow.Device_Keyboard_Strike700.CurrentProfile);
                        if (System.IO.File.Exists(jsonPathSnap))
                        {
                            KeyboardProfile profile2 = JsonConvert.DeserializeObject<KeyboardProfile>(System.IO.File.ReadAllText(jsonPathSnap));
                            // The partner is looked up with the same "0x" plus two-hex-digit
                            // format as the main key.
                            var snapKey = profile2.Keys.FirstOrDefault(k => k.HardwareID.Equals($"0x{Snaptemp:X2}", StringComparison.OrdinalIgnoreCase));
                            if (snapKey != null) savedRT_Snap = snapKey.RTToggle;
                        }
                    }
                    catch { savedRT_Snap = false; }

                    Dictionary<int, byte[]> jsonSnap = new Dictionary<int, byte[]>();
                    byte rtbit_Snap = savedRT_Snap ? (byte)0x80 : (byte)0x00;

                    // **呼叫 FW API (Hardware Reset)**
                    ResetKeyToDefaultHardware(Snaptemp, DataCenter._MainWindow.Device_Keyboard_Strike700.CurrentProfile, savedRT_Snap, 1);

                    // The partner gets the same slot-0 choice as the main key, including the Func
                    // assignment for 0x41 and 0x47.
                    switch (Snaptemp)
                    {
                        case 0x41: // 'A'
                            DataCenter._MainWindow.Device_Keyboard_Strike700.Func = new byte[] { 0x0A, 0x01, 0x00, 0x00 };
                            jsonSnap.Add(0, DataCenter._MainWindow.Device_Keyboard_Strike700.Func);
                            break;
                        case 0x47: // 'G'
                            DataCenter._MainWindow.Device_Keyboard_Strike700.Func = new byte[] { 0x0A, 0x18, 0x00, 0x00 };
                            jsonSnap.Add(0, DataCenter._MainWindow.Device_Keyboard_Strike700.Func);
                            break;
                        default:
                            byte[] resetbytes = new byte[] { 0x00, 0x00, Defaultmap(Snaptemp), 0x00 };
                            jsonSnap.Add(0, resetbytes);
                            break;
                    }

                    // Slot layout matches the main key: three empty slots, the RT byte in 4 and
                    // 0xFF in 13.
                    jsonSnap.Add(1, defaultempty);
                    jsonSnap.Add(2, defaultempty);
                    jsonSnap.Add(3, defaultempty);
                    jsonSnap.Add(4, new byte[] { rtbit_Snap });
                    jsonSnap.Add(13, new byte[] { 0xFF });

                    UpdateLocalJson(DataCenter._MainWindow.Device_Keyboard_Strike700.CurrentProfile, Snaptemp, jsonSnap);

                    // Only the partner is shown as Default here. The main key's background is
                    // updated after this block.
                    UpdateKeyBackground(Snaptemp, "Default", "");
                    string snapKeyName = GetKeyString(Snaptemp);
                    DataCenter._MainWindow.ProgramLogMessagePrint($"按鍵[{snapKeyName}] Map Default");
                }

                // ===3. UI 更新 ===
                UpdateKeyBackground(DataCenter._MainWindow.Device_Keyboard_Strike700.MappingLocation, "Default", "");
                ClearAllVirtualKeyboardsUI();
                keystatus = "Default";
            }
            catch (Exception ex)
            {
                // Only the exception message is logged, and the finally block still hides the
                // popup.
                DataCenter._MainWindow.ErrorLogMessagePrint($"Button_Click_Default 錯誤: {ex.Message}");
            }
            finally
            {
                if (DataCenter._MainWindow.UI_Popup_LoadImage is not null) { DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = System.Windows.Visibility.Collapsed; }
            }
        }

        // === ComboKey 按鈕 ===
        private void Button_Click_ComboKey(object sender, RoutedEventArgs e)
        {
            // A key already in SnapKey mode cannot enter another mapping mode. The snap button is
            // re-checked, a hint is shown, and no mode flag or panel changes.
            if (keystatus == "SnapKey")
            {
                Button_Snapkey.IsChecked = true;
                DataCenter._MainWindow._content.Text = TryFindResource("T_String_STRIKE700_Mapping_SnapKey_WrongMappingHint") as string;
                DataCenter._MainWindow.grid_PopMessage.Visibility = Visibility.Visible;
                return;
            }

            _isComboKeyMode = true;
            // Index 0 matches none of the display switches, so no slot text changes until a slot
            // is chosen.
            DataCenter._MainWindow.Device_Keyboard_Strike700.ComboKey_Index = 0;
            Button_MappingButtons.Visibility = System.Windows.Visibility.Collapsed;
            Group_ComboKeys_Settings.Visibility = System.Windows.Visibility.Visible;
            SetKeyMapping.Visibility = System.Windows.Visibility.Visible;
            BackKeyMapping.Visibility = System.Windows.Visibility.Visible;

            // The current selection is fetched before the confirm button state is set.
            GetComboSelectedKeys();
            // Confirm starts enabled only when the key is already stored as ComboKey.
            SetKeyMapping.IsEnabled = (keystatus == "ComboKey");

            // A key in another mode gets a cleared keyboard UI, and a ComboKey key gets its stored
            // data loaded; exactly one of the two branches runs.
            if (keystatus != "ComboKey")
            {
                ClearAllVirtualKeyboardsUI();
            }

            if (keystatus == "ComboKey")
            {
                LoadComboDataToUI();
            }
        }

        // === Macro 按鈕 ===
        private void Button_Click_Macro(object sender, RoutedEventArgs e)
        {
            if (keystatus == "SnapKey")
            {
                Button_Snapkey.IsChecked = true;
                DataCenter._MainWindow._content.Text = TryFindResource("T_String_STRIKE700_Mapping_SnapKey_WrongMappingHint") as string;
                DataCenter._MainWindow.grid_PopMessage.Visibility = Visibility.Visible;
                return;
            }

            _isMacroMode = true;
            Button_MappingButtons.Visibility = System.Windows.Visibility.Collapsed;
            MacroProfile.Visibility = System.Windows.Visibility.Visible;
            SetKeyMapping.Visibility = System.Windows.Visibility.Visible;
            BackKeyMapping.Visibility = System.Windows.Visibility.Visible;

            SetKeyMapping.IsEnabled = (keystatus == "Macro");
            // Adding and importing macros are allowed while fewer than 30 macros exist. At 30 both
            // buttons are disabled.
            Macro_Add_Button.IsEnabled = _macroList.Count < 30;
            BtnImportMacro.IsEnabled = _macroList.Count < 30;

            // Unlike the ComboKey and Function handlers, the keyboards are cleared every time, and
            // stored macro data is loaded afterwards.
            ClearAllVirtualKeyboardsUI();

            if (keystatus == "Macro")
            {
                LoadMacroDataToUI();
            }
        }

        // === Function 按鈕 ===
        private void Button_Click_Function(object sender, RoutedEventArgs e)
        {
            if (keystatus == "SnapKey")
            {
                Button_Snapkey.IsChecked = true;
                DataCenter._MainWindow._content.Text = TryFindResource("T_String_STRIKE700_Mapping_SnapKey_WrongMappingHint") as string;
                DataCenter._MainWindow.grid_PopMessage.Visibility = Visibility.Visible;
                return;
            }

            _isFunctionMode = true;
            Button_MappingButtons.Visibility = System.Windows.Visibility.Collapsed;
            Group_Function_Settings.Visibility = System.Windows.Visibility.Visible;
            SetKeyMapping.Visibility = System.Windows.Visibility.Visible;
            BackKeyMapping.Visibility = System.Windows.Visibility.Visible;

            // The stored status string for this mode is "FunctionKey", not "Function".
            SetKeyMapping.IsEnabled = (keystatus == "FunctionKey");

            if (keystatus != "FunctionKey")
            {
                ClearAllVirtualKeyboardsUI();
            }
            if (keystatus == "FunctionKey")
            {
                LoadFunctionDataToUI();
            }
        }

        // === disable 按鈕 ===
        private async void Button_Click_Disable(object sender, RoutedEventArgs e)
        {
            // Same guard as Default: a key already disabled returns at once.
            if (keystatus == "Disable") return;
            DataCenter._MainWindow.Device_Keyboard_Strike700.GetProfile();
            if (DataCenter._MainWindow.UI_Popup_LoadImage is not null) { DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = System.Windows.Visibility.Visible; }

            // Same 30 ms awaited delay after GetProfile as the Default handler.
            await Task.Delay(UC_Keyboard_STRIKE700_UK.BOOTSLOT_UC_CONNECT_FLOW);
            try
            {
                byte Snaptemp;
                bool savedRT = false;
                byte[] defaultempty = new byte[4];
                // 讀取Snap設定
                DataCenter._MainWindow.Device_Keyboard_Strike700.GetSnapKey(DataCenter._MainWindow.Device_Keyboard_Strike700.MappingLocation, out Snaptemp);

                // 讀取該位置當前的 RT 狀態
                try
                {
                    string jsonPath = GetProfileJsonPath(DataCenter._MainWindow.Device_Keyboard_Strike700.CurrentProfile);
                    if (System.IO.File.Exists(jsonPath))
                    {
                        string jsonContent = System.IO.File.ReadAllText(jsonPath);
                        KeyboardProfile profile = JsonConvert.DeserializeObject<KeyboardProfile>(jsonContent);
                        byte masterHwId = DataCenter._MainWindow.Device_Keyboard_Strike700.MappingLocation;
                        KeyUnit key = profile.Keys.FirstOrDefault(k => k.HardwareID.Equals($"0x{masterHwId:X2}", StringComparison.OrdinalIgnoreCase));
                        if (key != null) savedRT = key.RTToggle;
                    }
                }
                catch { savedRT = false; }

                // 1. 寫入主鍵
                DataCenter._MainWindow.Device_Keyboard_Strike700.SetSnapKey(DataCenter._MainWindow.Device_Keyboard_Strike700.MappingLocation, 0xFF, 0x00);
                DataCenter._MainWindow.Device_Keyboard_Strike700.SetDefaultMagnetic(DataCenter._MainWindow.Device_Keyboard_Strike700.MappingLocation, savedRT);
                // All four combination slots 0 to 3 are written with the zeroed array. Only the
                // last call passes 0x01 as its fourth argument.
                DataCenter._MainWindow.Device_Keyboard_Strike700.SetComboKey(DataCenter._MainWindow.Device_Keyboard_Strike700.MappingLocation, DataCenter._MainWindow.Device_Keyboard_Strike700.CurrentProfile, defaultempty, 0x00, 0x00);//combine key 0
                DataCenter._MainWindow.Device_Keyboard_Strike700.SetComboKey(DataCenter._MainWindow.Device_Keyboard_Strike700.MappingLocation, DataCenter._MainWindow.Device_Keyboard_Strike700.CurrentProfile, defaultempty, 0x00, 0x01);//combine key 1
                DataCenter._MainWindow.Device_Keyboard_Strike700.SetComboKey(DataCenter._MainWindow.Device_Keyboard_Strike700.MappingLocation, DataCenter._MainWindow.Device_Keyboard_Strike700.CurrentProfile, defaultempty, 0x00, 0x02);//combine key 2
                DataCenter._MainWindow.Device_Keyboard_Strike700.SetComboKey(DataCenter._MainWindow.Device_Keyboard_Strike700.MappingLocation, DataCenter._MainWindow.Device_Keyboard_Strike700.CurrentProfile, defaultempty, 0x01, 0x03);//combine key 3

                Dictionary<int, byte[]> jsonMaster = new Dictionary<int, byte[]>();
                byte rtbit = savedRT ? (byte)0x80 : (byte)0x00;
                // Unlike Default, slot 0 is also written as zeros; the RT byte and the 0xFF in
                // slot 13 are kept.
                jsonMaster.Add(0, defaultempty);
                jsonMaster.Add(1, defaultempty);
                jsonMaster.Add(2, defaultempty);
                jsonMaster.Add(3, defaultempty);
                jsonMaster.Add(4, new byte[] { rtbit });
                jsonMaster.Add(13, new byte[] { 0xFF });
                UpdateLocalJson(DataCenter._MainWindow.Device_Keyboard_Strike700.CurrentProfile, DataCenter._MainWindow.Device_Keyboard_Strike700.MappingLocation, jsonMaster);

                string masterKeyName = GetKeyString(DataCenter._MainWindow.Device_Keyboard_Strike700.MappingLocation);
                DataCenter._MainWindow.ProgramLogMessagePrint($"按鍵[{masterKeyName}] Map Disable");

                // 處理副鍵
                if (Snaptemp != 0xFF)
                {
                    // The partner's RT flag is read separately from its own JSON entry, and any
                    // error leaves it false.
                    bool snapSavedRT = false;
                    try
                    {
                        string KeepPath = GetProfileJsonPath(DataCenter._MainWindow.Device_Keyboard_Strike700.CurrentProfile);
                        if (System.IO.File.Exists(KeepPath))
                        {
                            string jsonContent = System.IO.File.ReadAllText(KeepPath);
                            KeyboardProfile profile = JsonConvert.DeserializeObject<KeyboardProfile>(jsonContent);
                            KeyUnit key = profile.Keys.FirstOrDefault(k => k.HardwareID.Equals($"0x{Snaptemp:X2}", StringComparison.OrdinalIgnoreCase));
                            if (key != null) snapSavedRT = key.RTToggle;
                        }
                    }
                    catch { snapSavedRT = false; }

                    // The partner is reset to default rather than disabled, as its log line and
                    // background show.
                    ResetKeyToDefaultHardware(Snaptemp, DataCenter._MainWindow.Device_Keyboard_Strike700.CurrentProfile, snapSavedRT, 1);

                    Dictionary<int, byte[]> jsonSnap = new Dictionary<int, byte[]>();
                    byte Snaprtbit = snapSavedRT ? (byte)0x80 : (byte)0x00;
                    // Slot-0 bytes follow the same three cases as Default, but Func is not
                    // assigned here.
                    if (Snaptemp == 0x47) // 'G'
                        jsonSnap.Add(0, new byte[] { 0x0A, 0x18, 0x00, 0x00 });
                    else if (Snaptemp == 0x41) // 'A'
                        jsonSnap.Add(0, new byte[] { 0x0A, 0x01, 0x00, 0x00 });
                    else
                        jsonSnap.Add(0, new byte[] { 0x00, 0x00, Defaultmap(Snaptemp), 0x00 });
                    jsonSnap.Add(1, defaultempty);
                    jsonSnap.Add(2, defaultempty);
                    jsonSnap.Add(3, defaultempty);
                    jsonSnap.Add(4, new byte[] { Snaprtbit });
                    jsonSnap.Add(13, new byte[] { 0xFF });
                    UpdateLocalJson(DataCenter._MainWindow.Device_Keyboard_Strike700.CurrentProfile, Snaptemp, jsonSnap);
                    UpdateKeyBackground(Snaptemp, "Default", "");

                    string snapKeyName = GetKeyString(Snaptemp);
                    DataCenter._MainWindow.ProgramLogMessagePrint($"按鍵[{snapKeyName}] Map Default");
                }

                // The main key is marked Disable and the partner Default, and keystatus changes
                // only after both writes succeed.
                UpdateKeyBackground(DataCenter._MainWindow.Device_Keyboard_Strike700.MappingLocation, "Disable", "");
                ClearAllVirtualKeyboardsUI();
                keystatus = "Disable";
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint($"Button_Click_Disable 錯誤: {ex.Message}");
            }
            finally
            {
                if (DataCenter._MainWindow.UI_Popup_LoadImage is not null) { DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = System.Windows.Visibility.Collapsed; }
            }
        }

        // === DKS 按鈕 ==
        private void Button_Click_DKS(object sender, RoutedEventArgs e)
        {
            // Same SnapKey guard as the other mapping modes.
            if (keystatus == "SnapKey")
            {
                Button_Snapkey.IsChecked = true;
                DataCenter._MainWindow._content.Text = TryFindResource("T_String_STRIKE700_Mapping_SnapKey_WrongMappingHint") as string;
                DataCenter._MainWindow.grid_PopMessage.Visibility = Visibility.Visible;
                return;
            }

            _isDKSMode = true;
            Button_MappingButtons.Visibility = System.Windows.Visibility.Collapsed;
            Group_DKS_Settings.Visibility = System.Windows.Visibility.Visible;
            SetKeyMapping.Visibility = System.Windows.Visibility.Visible;
            BackKeyMapping.Visibility = System.Windows.Visibility.Visible;

            SetKeyMapping.IsEnabled = (keystatus == "DKS");
            // Both DKS key lists start disabled on entry, before saved data is loaded and the
            // first slot is selected.
            DKSKeys_Basic_ItemsControl.IsEnabled = false;
            DKSKeys_Extended_ItemsControl.IsEnabled= false;
            ClearAllVirtualKeyboardsUI();
            LoadDKSDataToUI();
            // 進入 DKS 視窗後，強制載入第一個設定和畫面
            if (RadioButton_DKS_1 != null)
            {
                RadioButton_DKS_1.IsChecked = true;
                // The slot handler is called directly with null event args, so it must not read
                // its RoutedEventArgs. This makes slot 1 the initial ComboKey_Index source for
                // Update_DKS_Display.
                RadioButton_DKS_Click(RadioButton_DKS_1, null);
            }

        }

        // === MT 按鈕 ===
        private void Button_Click_MT(object sender, RoutedEventArgs e)
        {
            if (keystatus == "SnapKey")
            {
                Button_Snapkey.IsChecked = true;
                DataCenter._MainWindow._content.Text = TryFindResource("T_String_STRIKE700_Mapping_SnapKey_WrongMappingHint") as string;
                DataCenter._MainWindow.grid_PopMessage.Visibility = Visibility.Visible;
                return;
            }

            _isMTMode = true;
            Button_MappingButtons.Visibility = System.Windows.Visibility.Collapsed;
            Group_PressClick_Settings.Visibility = System.Windows.Visibility.Visible;
            SetKeyMapping.Visibility = System.Windows.Visibility.Visible;
            BackKeyMapping.Visibility = System.Windows.Visibility.Visible;

            SetKeyMapping.IsEnabled = (keystatus == "MT");
            // The MT key lists are usable at once only when the key is already stored as MT.
            MTKeys_Basic_ItemsControl.IsEnabled = (keystatus == "MT");
            MTKeys_Extended_ItemsControl.IsEnabled = (keystatus == "MT");
            ClearAllVirtualKeyboardsUI();
            LoadMTDataToUI();
        }

        // === TGL 按鈕 ===
        private void Button_Click_TGL(object sender, RoutedEventArgs e)
        {
            if (keystatus == "SnapKey")
            {
                Button_Snapkey.IsChecked = true;
                DataCenter._MainWindow._content.Text = TryFindResource("T_String_STRIKE700_Mapping_SnapKey_WrongMappingHint") as string;
                DataCenter._MainWindow.grid_PopMessage.Visibility = Visibility.Visible;
                return;
            }

            _isTGLMode = true;
            Button_MappingButtons.Visibility = System.Windows.Visibility.Collapsed;
            Group_ToggleSwitch_Settings.Visibility = System.Windows.Visibility.Visible;
            SetKeyMapping.Visibility = System.Windows.Visibility.Visible;
            BackKeyMapping.Visibility = System.Windows.Visibility.Visible;

            SetKeyMapping.IsEnabled = (keystatus == "TGL");
            ClearAllVirtualKeyboardsUI();
            // Keyboards are cleared before the saved TGL data is loaded.
            LoadTGLDataToUI();
        }

        // === Snap 按鈕 ===
        private void Button_Click_Snapkey(object sender, RoutedEventArgs e)
        {
            // This handler has no SnapKey guard, since it is the mode the other handlers send the
            // user back to.
            _isSnapMode = true;
            Button_MappingButtons.Visibility = System.Windows.Visibility.Collapsed;
            Group_Snap_Settings.Visibility = System.Windows.Visibility.Visible;
            SetKeyMapping.Visibility = System.Windows.Visibility.Visible;
            BackKeyMapping.Visibility = System.Windows.Visibility.Visible;

            // Confirm starts enabled only for a key already stored as SnapKey.
            SetKeyMapping.IsEnabled = (keystatus == "SnapKey");
            ClearAllVirtualKeyboardsUI();
            LoadSnapDataToUI();
        }
        #endregion
    }
}
