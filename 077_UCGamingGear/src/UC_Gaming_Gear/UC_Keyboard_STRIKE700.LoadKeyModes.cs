/*
 * Reads one key's saved settings from the current profile's JSON file and shows them on the
 * STRIKE700 mapping page, then reads the user's picks back off that page. Each Load method takes
 * the key id from MappingLocation and the profile number from CurrentProfile, re-reads the file,
 * and finds the KeyUnit whose HardwareID equals the id as "0x" plus two hex digits. It parses that
 * unit's space-separated hex DataGroups into fields of the shared Device_Keyboard_Strike700
 * object, then marks toggles, checkboxes, sliders and labels to match. RefreshDKSUI and
 * RefreshMTUI draw only from those fields, using ComboKey_Index to choose which array's checkboxes
 * to tick. The Get*SelectedKeys helpers walk the same item containers and return the ids of
 * checked boxes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Newtonsoft.Json;

namespace UC_Gaming_Gear
    {
    public partial class UC_Keyboard_STRIKE700 : UserControl
        {
        /// <summary>
        /// Finds the function-key entry for the current key by matching DataGroups[0] against
        /// FunctionKeyMapping.RawTags. At most one toggle in the two function lists ends up
        /// checked, and SetKeyMapping is enabled only when one is. Unlike the DKS, MT and TGL
        /// loaders, it does not look at the unit's KeyStatus.
        /// </summary>
        private void LoadFunctionDataToUI()
            {
            // 1. 取得當前設備 ID
            byte currentRawId = DataCenter._MainWindow.Device_Keyboard_Strike700.MappingLocation;
            // Stays empty when nothing matches, and then every toggle is left unchecked.
            string targetKeyName = "";
            try
                {
                // Works on the profile that is active on the device. The file is read again on
                // every call, so edits saved to it show up on the next load.
                int currentProfileIndex = DataCenter._MainWindow.Device_Keyboard_Strike700.CurrentProfile;
                string profilePath = GetProfileJsonPath(currentProfileIndex);
                if (File.Exists(profilePath))
                    {
                    string jsonContent = File.ReadAllText(profilePath);
                    KeyboardProfile profile = JsonConvert.DeserializeObject<KeyboardProfile>(jsonContent);

                    // 尋找當前設備的 KeyUnit
                    string targetTag = string.Format("0x{0:X2}", currentRawId);
                    // The id is formatted as uppercase hex, e.g. MappingLocation 0x1A gives
                    // "0x1A". The compare ignores case, so "0x1a" in the file also matches. If
                    // several entries share the id, only the first is used. A null profile or Keys
                    // list throws here, and the exception is logged by the catch below.
                    KeyUnit matchedUnit = profile.Keys.FirstOrDefault(k => k.HardwareID.Equals(targetTag, StringComparison.OrdinalIgnoreCase));

                    // A missing unit or empty DataGroups skips parsing, so targetKeyName stays
                    // empty.
                    if (matchedUnit != null && matchedUnit.DataGroups != null && matchedUnit.DataGroups.Count > 0)
                        {
                        // 取得索引 0 的陣列內容，例如 "B0 FF FF FF"
                        string rawGroup0 = matchedUnit.DataGroups[0].ToString();
                        // Trim plus RemoveEmptyEntries keeps extra spaces from producing empty
                        // tokens.
                        string[] bytes = rawGroup0.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);

                        // Any group that does not have exactly four tokens is ignored as a whole:
                        // ComboKey_Func keeps its old value and nothing is checked.
                        if (bytes.Length == 4)
                            {
                            // 儲存組合鍵數值到架構中
                            try
                                {
                                // All four bytes are parsed before the array is assigned. If any
                                // token is not valid hex, the conversion throws and ComboKey_Func
                                // is left as it was. Name matching below still runs on the raw
                                // text.
                                byte[] byteArray = new byte[4];
                                byteArray[0] = Convert.ToByte(bytes[0], 16);
                                byteArray[1] = Convert.ToByte(bytes[1], 16);
                                byteArray[2] = Convert.ToByte(bytes[2], 16);
                                byteArray[3] = Convert.ToByte(bytes[3], 16);
                                DataCenter._MainWindow.Device_Keyboard_Strike700.ComboKey_Func = byteArray;
                                }
                            catch { /* 忽略轉換例外 */ }

                            // 將 "B0 FF FF FF" 轉換為 JSON 資料字典的格式，如 "0xB0,0xFF,0xFF,0xFF"
                            string parsedFormat = "0x" + bytes[0] + ",0x" + bytes[1] + ",0x" + bytes[2] + ",0x" + bytes[3];

                            // RawTags and KeyNames are parallel arrays, so index i of one belongs
                            // to index i of the other. The first tag equal to parsedFormat,
                            // ignoring case, wins.
                            for (int i = 0; i < FunctionKeyMapping.RawTags.Length; i++)
                                {
                                if (FunctionKeyMapping.RawTags[i].Equals(parsedFormat, StringComparison.OrdinalIgnoreCase))
                                    {
                                    targetKeyName = FunctionKeyMapping.KeyNames[i];
                                    break;
                                    }
                                }
                            }
                        }
                    }
                }
            catch (Exception ex)
                {
                // After a failure the method still goes on to clear all toggles and disable
                // SetKeyMapping, because targetKeyName is still empty.
                DataCenter._MainWindow.ErrorLogMessagePrint("讀取 Function JSON 失敗: " + ex.Message);
                }
            // Captured by the local function so that a match in either list enables SetKeyMapping.
            bool isAnyChecked = false;
            // Unchecks every toggle in the list, then checks the one whose item KeyName equals
            // targetKeyName.
            void UpdateToggles(ItemsControl itemsControl)
                {
                if (itemsControl == null) return;

                // Forces a layout pass so item containers exist before ContainerFromItem is
                // called. Items without a container are skipped silently.
                itemsControl.UpdateLayout();

                foreach (var item in itemsControl.Items)
                    {
                    // Expects the default ContentPresenter containers; any other container type
                    // casts to null and the item is skipped.
                    var container = itemsControl.ItemContainerGenerator.ContainerFromItem(item) as ContentPresenter;
                    if (container != null)
                        {
                        // The ToggleButton must be the first visual child of the presenter, as the
                        // item template builds it.
                        var toggle = VisualTreeHelper.GetChild(container, 0) as System.Windows.Controls.Primitives.ToggleButton;
                        if (toggle != null)
                            {
                            // 1. 初始狀態：先全部關閉
                            toggle.IsChecked = false;

                            // 2. 設定判斷邏輯
                            string currentItemName = "";

                            // 取得此項目的名稱 (KeyName)
                            var prop = item.GetType().GetProperty("KeyName");
                            // The property is read by reflection because the items are untyped
                            // here. An item without a string KeyName gets an empty or null name
                            // and can never match.
                            if (prop != null) currentItemName = prop.GetValue(item) as string;

                            // A. 檢查合併鍵
                            if (!string.IsNullOrEmpty(targetKeyName) && currentItemName == targetKeyName)
                                {
                                toggle.IsChecked = true;
                                isAnyChecked = true;
                                }
                            }
                        }
                    }
                }

            // 3. 執行更新
            UpdateToggles(FunctionKeys_Normal_ItemsControl);
            // Runs after the Normal list, but isAnyChecked is shared, so a match in either list
            // counts.
            UpdateToggles(FunctionKeys_Mouse_ItemsControl);

            // 4. 強制刷新 SetKeyMapping 按鈕狀態
            if (SetKeyMapping != null)
                {
                // Disabled whenever no toggle matched, including after a read error.
                SetKeyMapping.IsEnabled = isAnyChecked;
                }
            }
        /// <summary>
        /// Loads the snap partner of the current key from DataGroups[13] and decides which snap
        /// toggles may be picked. It also writes SnapKeyLocation, sets the Btn_Key2 label and
        /// enables SetKeyMapping only when a partner is shown.
        /// </summary>
        private void LoadSnapDataToUI()
            {
            // 1. 取得當前設備 ID 與預設字串
            byte currentRawId = DataCenter._MainWindow.Device_Keyboard_Strike700.MappingLocation;
            // Holds the partner tag as "0x" plus the first token of group 13. It stays empty when
            // there is no partner.
            string targetSnapTag = "";
            // Default label for Btn_Key2. It is replaced by the partner's KeyName only when a
            // toggle gets checked.
            string targetKeyName = (string)this.FindResource("T_String_STRIKE700_Mapping_Assign");

            // Stays 0xFF when the file, the unit or group 13 is missing, or when its first token
            // is FF.
            byte targetSnapByte = 0xFF; // 預設 FF，代表無設定

            try
                {
                int currentProfileIndex = DataCenter._MainWindow.Device_Keyboard_Strike700.CurrentProfile;
                string profilePath = GetProfileJsonPath(currentProfileIndex);

                if (File.Exists(profilePath))
                    {
                    string jsonContent = File.ReadAllText(profilePath);
                    KeyboardProfile profile = JsonConvert.DeserializeObject<KeyboardProfile>(jsonContent);

                    // 尋找當前設備的 KeyUnit
                    string targetTag = string.Format("0x{0:X2}", currentRawId);
                    KeyUnit matchedUnit = profile.Keys.FirstOrDefault(k => k.HardwareID.Equals(targetTag, StringComparison.OrdinalIgnoreCase));

                    // 使用 DataGroups[13] (原本的 RawArray[32])
                    if (matchedUnit != null && matchedUnit.DataGroups != null && matchedUnit.DataGroups.Count > 13)
                        {
                        // Requires at least 14 groups, since index 13 is read.
                        string rawArray = matchedUnit.DataGroups[13];
                        string[] bytes = rawArray.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);

                        if (bytes.Length > 0)
                            {
                            // Only the first token of the group matters for the partner.
                            string b4 = bytes[0]; // 取得切換鍵第一個 Byte

                            // ToUpper makes "ff" count as no partner too.
                            if (b4.ToUpper() != "FF")
                                {
                                targetSnapTag = "0x" + b4;
                                targetSnapByte = Convert.ToByte(b4, 16);
                                }
                            }
                        }
                    }
                }
            catch (Exception ex)
                {
                DataCenter._MainWindow.ErrorLogMessagePrint("讀取 SnapKey JSON 失敗: " + ex.Message);
                }

            // Runs whether or not the read succeeded, so a failed load stores 0xFF.
            DataCenter._MainWindow.Device_Keyboard_Strike700.SnapKeyLocation = targetSnapByte;

            bool isAnyChecked = false;

            void UpdateToggles(ItemsControl itemsControl)
                {
                if (itemsControl == null) return;

                itemsControl.UpdateLayout();

                // Every item in these lists must be a SnapKeyItem; the typed foreach cast throws
                // otherwise.
                foreach (SnapKeyItem item in itemsControl.Items)
                    {
                    var container = itemsControl.ItemContainerGenerator.ContainerFromItem(item) as ContentPresenter;
                    if (container != null)
                        {
                        var toggle = VisualTreeHelper.GetChild(container, 0) as System.Windows.Controls.Primitives.ToggleButton;
                        if (toggle != null)
                            {
                            // 1. 初始狀態：先全部關閉
                            toggle.IsChecked = false;

                            // 2. 設定判斷邏輯

                            // A. 檢查切換鍵位置
                            try
                                {
                                // RawTag such as "0x2C" becomes byte 0x2C after the prefix is
                                // removed. That byte is used to look up the key's own status in
                                // the profile.
                                byte byte_Data = Convert.ToByte(item.RawTag.Replace("0x", "").Trim(), 16);
                                string key_Status = GetKeyStatusFromProfile(byte_Data);

                                // Case-insensitive compare against "0x" plus the token as written,
                                // e.g. token "2c" gives "0x2c", which matches RawTag "0x2C".
                                bool shouldCheck = (!string.IsNullOrEmpty(targetSnapTag) &&
                                    item.RawTag.Equals(targetSnapTag, StringComparison.OrdinalIgnoreCase));

                                //      切換至 Snap else default

                                if (this.keystatus == "SnapKey")
                                    {
                                    // In SnapKey mode only the stored partner stays usable and
                                    // checked. Every other toggle is disabled and drawn at 0.3
                                    // opacity.
                                    if (shouldCheck)
                                        {
                                        toggle.IsEnabled = true;
                                        toggle.Opacity = 1;
                                        toggle.IsChecked = true;
                                        isAnyChecked = true;
                                        targetKeyName = item.KeyName;
                                        // Signals elsewhere in the class that a stored snap
                                        // partner was found.
                                        this._isSnapChange = true;
                                        }
                                    else
                                        {
                                        toggle.IsEnabled = false;
                                        toggle.Opacity = 0.3;
                                        }
                                    }
                                else
                                    {
                                    // Outside SnapKey mode nothing is checked, so SetKeyMapping
                                    // ends disabled. Keys whose own profile status is anything
                                    // other than "Default" are dimmed and disabled.
                                    if (key_Status != "Default")
                                        {
                                        toggle.IsEnabled = false;
                                        toggle.Opacity = 0.3;
                                        }
                                    else
                                        {
                                        toggle.IsEnabled = true;
                                        toggle.Opacity = 1;
                                        }
                                    }
                                }
                            catch
                                {
                                // A RawTag that fails to parse, or a failed status lookup, leaves
                                // the toggle enabled at full opacity.
                                toggle.IsEnabled = true;
                                toggle.Opacity = 1;
                                }
                            }
                        }
                    }
                }

            // 3. 執行更新
            UpdateToggles(SnapKeys_Basic_ItemsControl);
            // Runs after the basic list; both lists share targetKeyName and isAnyChecked.
            UpdateToggles(SnapKeys_Extended_ItemsControl);

            // Shows the matched partner's name, or the assign prompt when none was checked.
            if (Btn_Key2 != null) Btn_Key2.Content = targetKeyName;

            // 4. 強制刷新 SetKeyMapping 按鈕
            if (SetKeyMapping != null)
                {
                // Enabled only when a stored partner was found while in SnapKey mode.
                SetKeyMapping.IsEnabled = isAnyChecked;
                }
            }
        /// <summary>
        /// Fills the four DKS arrays, the press depth and the bar values from the profile, then
        /// redraws through RefreshDKSUI.
        /// </summary>
        private void LoadDKSDataToUI()
            {
            // d is the shared device object. The arrays and values written to it are what
            // RefreshDKSUI reads.
            var d = DataCenter._MainWindow.Device_Keyboard_Strike700;
            byte currentRawId = d.MappingLocation;

            try
                {
                int profileIdx = d.CurrentProfile;
                string profilePath = GetProfileJsonPath(profileIdx);

                if (File.Exists(profilePath))
                    {
                    // 將 JSON 反序列化為設定檔物件
                    string jsonContent = File.ReadAllText(profilePath);
                    KeyboardProfile profile = JsonConvert.DeserializeObject<KeyboardProfile>(jsonContent);

                    // 尋找當前設備的 KeyUnit
                    string targetTag = string.Format("0x{0:X2}", currentRawId);
                    KeyUnit matchedUnit = profile.Keys.FirstOrDefault(k => k.HardwareID.Equals(targetTag, StringComparison.OrdinalIgnoreCase));

                    // 初始化 DKS 陣列 (共 4 組)
                    if (d.ComboKey_DKS1 == null) d.ComboKey_DKS1 = new byte[4];
                    // The arrays are created and cleared only when the profile file exists. A
                    // missing file leaves the previous arrays, depth and bar values on screen.
                    if (d.ComboKey_DKS2 == null) d.ComboKey_DKS2 = new byte[4];
                    if (d.ComboKey_DKS3 == null) d.ComboKey_DKS3 = new byte[4];
                    if (d.ComboKey_DKS4 == null) d.ComboKey_DKS4 = new byte[4];
                    // The jagged array holds references to the device's own arrays, so writes
                    // through dksTargets land in ComboKey_DKS1 to ComboKey_DKS4.
                    byte[][] dksTargets = { d.ComboKey_DKS1, d.ComboKey_DKS2, d.ComboKey_DKS3, d.ComboKey_DKS4 };
                    for (int i = 0; i < 4; i++)
                        {
                        // Starts from zeros so that stale keys from an earlier key or mode do not
                        // survive.
                        Array.Clear(dksTargets[i], 0, 4);
                        }

                    // 解析 JSON 資料
                    if (matchedUnit != null && matchedUnit.DataGroups != null)
                        {
                        // 只有設備當前狀態為 DKS 時，我們才信任並讀取 DKS 組合鍵陣列
                        if (matchedUnit.KeyStatus == "DKS")
                            {
                            // Groups 0 to 3 map to DKS1 to DKS4. This happens only when KeyStatus
                            // is "DKS"; otherwise the arrays stay all zero.
                            for (int i = 0; i < 4; i++)
                                {
                                if (i < matchedUnit.DataGroups.Count)
                                    {
                                    string rawGroup = matchedUnit.DataGroups[i].ToString();
                                    string[] bytes = rawGroup.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);

                                    // 略過第一個 byte (Function Type)
                                    for (int j = 1; j < bytes.Length && j < 4; j++)
                                        {
                                        // Starts at j = 1, so index 0 stays 0 and at most three
                                        // key bytes are kept. For example, "0A 04 05 06" gives [0,
                                        // 0x04, 0x05, 0x06].
                                        dksTargets[i][j] = Convert.ToByte(bytes[j], 16);
                                        }
                                    }
                                }
                            }

                        // 讀取下壓深度
                        if (matchedUnit.DataGroups.Count > 11)
                            {
                            // The depth is read whatever the KeyStatus. The tokens are split on
                            // single spaces without dropping empty entries, so they must be
                            // separated by exactly one space.
                            string depthHex = matchedUnit.DataGroups[11].Trim();
                            string[] depthBytes = depthHex.Split(' ');

                            if (depthBytes.Length >= 2)
                                {
                                d.PressDeep_L = Convert.ToByte(depthBytes[0], 16);
                                // The first token is the low byte and the second the high byte.
                                // For example, "E8 03" gives L 0xE8 and H 0x03, which RefreshDKSUI
                                // shows as 1000, i.e. 1mm.
                                d.PressDeep_H = Convert.ToByte(depthBytes[1], 16);
                                }
                            }
                        if (matchedUnit.DataGroups.Count > 14)
                            {
                            // Group 14 supplies up to four bar bytes. d.bar is not allocated here,
                            // so it must already hold at least four entries.
                            string barHex = matchedUnit.DataGroups[14].Trim();
                            string[] barBytes = barHex.Split(' ');
                            for (int i = 0; i < barBytes.Length && i < 4; i++)
                                {
                                d.bar[i] = Convert.ToByte(barBytes[i], 16);
                                }
                            }
                        }
                    }
                }
            catch (Exception ex)
                {
                // The error is logged and the UI still refreshes from whatever the device fields
                // hold.
                DataCenter._MainWindow.ErrorLogMessagePrint("DKS 載入 JSON 失敗: " + ex.Message);
                }

            // ==================== 更新 UI ====================
            RefreshDKSUI();
            }
        /// <summary>
        /// Redraws the DKS page from the device fields alone, without reading the file. It also
        /// runs after a load, and the UI can then be refreshed without touching the profile.
        /// </summary>
        private void RefreshDKSUI()
            {
            Class_Keyboard_Strike700 d = DataCenter._MainWindow.Device_Keyboard_Strike700;

            // --- 1. 刷新壓力滑桿與按鈕 ---
            int depthVal = (d.PressDeep_H << 8) | d.PressDeep_L;
            // Depth is a 16-bit value of H * 256 + L. For example, H 0x01 and L 0xF4 give 500 on
            // the slider.
            if (DKS_Slider != null) DKS_Slider.Value = depthVal;
            // The value is taken as thousandths of a millimetre, so 500 shows as "0.5mm". The
            // number is formatted with the current culture's decimal separator.
            float mmVal = depthVal / 1000f;
            DKS_Slider_press_1.Content = string.Format("{0}mm", mmVal);
            DKS_Slider_press_2.Content = string.Format("{0}mm", mmVal);

            // --- 2. 刷新層級長條 (Bar) ---
            if (Slider1 != null) Slider1.Value = d.bar[0];
            // d.bar[0] to d.bar[3] feed Slider1 to Slider4 in order.
            if (Slider2 != null) Slider2.Value = d.bar[1];
            if (Slider3 != null) Slider3.Value = d.bar[2];
            if (Slider4 != null) Slider4.Value = d.bar[3];

            // --- 3. 刷新按鍵組合鍵 ---
            byte[] currentData = null; // currentData 用來記錄"目前該顯示在 UI 上的這組鍵"
            // Captures currentData by reference. The switch below assigns it before the two calls,
            // so the checkboxes reflect the group chosen by ComboKey_Index.
            void UpdateCheckBoxes(ItemsControl itemsControl)
                {
                if (itemsControl == null) return;
                itemsControl.UpdateLayout();
                foreach (ComboKeyItem item in itemsControl.Items)
                    {
                    var container = itemsControl.ItemContainerGenerator.ContainerFromItem(item) as ContentPresenter;
                    if (container != null)
                        {
                        var cb = VisualTreeHelper.GetChild(container, 0) as CheckBox;
                        if (cb != null)
                            {
                            cb.IsChecked = false;
                            // 比對陣列是否包含此按鍵
                            if (currentData != null)
                                {
                                // Index 0 is skipped to match the loader, which leaves it 0. Zero
                                // bytes are ignored, so empty slots never tick an item whose RawId
                                // is 0.
                                for (int i = 1; i < currentData.Length; i++)
                                    {
                                    if (currentData[i] != 0 && currentData[i] == item.RawId)
                                        {
                                        cb.IsChecked = true;
                                        break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            // Turns a group into names joined by " + ", e.g. two known ids give "Name1 + Name2".
            // Ids missing from ComboKeyMapping are dropped, and an empty or null group shows the
            // assign prompt.
            string GetKeysString(byte[] data)
                {
                if (data == null) return (string)this.FindResource("T_String_STRIKE700_Mapping_Assign");
                List<string> keys = new List<string>();
                for (int i = 1; i < data.Length; i++)
                    {
                    if (data[i] != 0)
                        {
                        // RawIds and KeyNames are parallel arrays, so the index of the id is also
                        // the index of its name.
                        int idx = Array.IndexOf(ComboKeyMapping.RawIds, data[i]);
                        if (idx >= 0) keys.Add(ComboKeyMapping.KeyNames[idx]);
                        }
                    }
                return keys.Count > 0 ? string.Join(" + ", keys) : (string)this.FindResource("T_String_STRIKE700_Mapping_Assign");
                }

            // Only 1 to 4 select a group. Any other index leaves currentData null, and every
            // checkbox is cleared.
            switch (d.ComboKey_Index)
                {
                case 1: currentData = d.ComboKey_DKS1; break;
                case 2: currentData = d.ComboKey_DKS2; break;
                case 3: currentData = d.ComboKey_DKS3; break;
                case 4: currentData = d.ComboKey_DKS4; break;
                }

            UpdateCheckBoxes(DKSKeys_Basic_ItemsControl);
            UpdateCheckBoxes(DKSKeys_Extended_ItemsControl);

            // --- 4. 刷新總顯示文字 ---
            if (Text_DKS_1 != null) Text_DKS_1.Text = GetKeysString(d.ComboKey_DKS1);
            // Every label shows its own group, whichever group is selected for editing.
            if (Text_DKS_2 != null) Text_DKS_2.Text = GetKeysString(d.ComboKey_DKS2);
            if (Text_DKS_3 != null) Text_DKS_3.Text = GetKeysString(d.ComboKey_DKS3);
            if (Text_DKS_4 != null) Text_DKS_4.Text = GetKeysString(d.ComboKey_DKS4);

            // Called last, after the fields and controls have been updated.
            Update_DKS_Display();
            }
        /// <summary>
        /// Fills the two MT arrays and the press time from the profile, then redraws through
        /// RefreshMTUI.
        /// </summary>
        private void LoadMTDataToUI()
            {
            var d = DataCenter._MainWindow.Device_Keyboard_Strike700;
            byte currentRawId = d.MappingLocation;

            try
                {
                int profileIdx = d.CurrentProfile;
                string profilePath = GetProfileJsonPath(profileIdx);

                if (File.Exists(profilePath))
                    {
                    string jsonContent = File.ReadAllText(profilePath);
                    KeyboardProfile profile = JsonConvert.DeserializeObject<KeyboardProfile>(jsonContent);

                    string targetTag = string.Format("0x{0:X2}", currentRawId);
                    KeyUnit matchedUnit = profile.Keys.FirstOrDefault(k => k.HardwareID.Equals(targetTag, StringComparison.OrdinalIgnoreCase));
                    // As with DKS, the reset happens only when the profile file exists.
                    if (d.ComboKey_MT1 == null) d.ComboKey_MT1 = new byte[4];
                    if (d.ComboKey_MT2 == null) d.ComboKey_MT2 = new byte[4];
                    Array.Clear(d.ComboKey_MT1, 0, 4);
                    Array.Clear(d.ComboKey_MT2, 0, 4);
                    // Zero here means the press time is shown as the 200ms default.
                    d.PressTime = 0;

                    if (matchedUnit != null && matchedUnit.DataGroups != null)
                        {
                        // 嚴格檢查：只有當前狀態正是 MT 時，才信任並解析 MT 的陣列
                        if (matchedUnit.KeyStatus == "MT")
                            {
                            // Group 0 fills MT1 (Text_Press) and group 1 fills MT2 (Text_Click).
                            // The first token of each is skipped, keeping at most three key bytes.
                            byte[][] mtTargets = { d.ComboKey_MT1, d.ComboKey_MT2 };
                            for (int i = 0; i < 2; i++)
                                {
                                if (i < matchedUnit.DataGroups.Count)
                                    {
                                    string[] bytes = matchedUnit.DataGroups[i].ToString().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                                    for (int j = 1; j < bytes.Length && j < 4; j++)
                                        mtTargets[i][j] = Convert.ToByte(bytes[j], 16);
                                    }
                                }
                            }

                        // 讀取按壓時間
                        if (matchedUnit.DataGroups.Count > 12)
                            {
                            // The press time is read whatever the KeyStatus. Only the first token
                            // of group 12 is used.
                            string[] ptBytes = matchedUnit.DataGroups[12].Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                            if (ptBytes.Length >= 1) d.PressTime = Convert.ToByte(ptBytes[0], 16);
                            }
                        }
                    }
                }
            catch (Exception ex)
                {
                DataCenter._MainWindow.ErrorLogMessagePrint("MT 載入 JSON 失敗: " + ex.Message);
                }

            // ==================== 更新 UI ====================
            RefreshMTUI();
            }
        /// <summary>
        /// Redraws the MT page from the device fields alone: press time, checkboxes for the
        /// selected group, and the two labels.
        /// </summary>
        private void RefreshMTUI()
            {
            Class_Keyboard_Strike700 d = DataCenter._MainWindow.Device_Keyboard_Strike700;

            // --- 1. 刷新滑桿與時間 ---
            int timeMs = d.PressTime * 10;
            // PressTime counts 10ms steps, e.g. 0x14 = 20 gives 200ms. The highest byte, 255,
            // gives 2550ms.
            if (timeMs == 0) timeMs = 200; // 0 表示預設 200ms
            if (MT_Slider != null) MT_Slider.Value = timeMs;
            if (MT_Slider_TextBlock != null) MT_Slider_TextBlock.Text = string.Format("{0}ms", timeMs);

            // --- 2. 刷新按鍵組合鍵 ---
            byte[] currentData = null;
            // Same closure rule as in RefreshDKSUI: currentData is set by the switch below before
            // these calls run.
            void UpdateCheckBoxes(ItemsControl itemsControl)
                {
                if (itemsControl == null) return;
                itemsControl.UpdateLayout();
                foreach (ComboKeyItem item in itemsControl.Items)
                    {
                    var container = itemsControl.ItemContainerGenerator.ContainerFromItem(item) as ContentPresenter;
                    if (container != null)
                        {
                        var cb = VisualTreeHelper.GetChild(container, 0) as CheckBox;
                        if (cb != null)
                            {
                            cb.IsChecked = false;
                            if (currentData != null)
                                {
                                for (int i = 1; i < currentData.Length; i++)
                                    {
                                    if (currentData[i] != 0 && currentData[i] == item.RawId)
                                        {
                                        cb.IsChecked = true; break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            string GetKeysString(byte[] data)
                {
                if (data == null) return (string)this.FindResource("T_String_STRIKE700_Mapping_Assign");
                List<string> keys = new List<string>();
                for (int i = 1; i < data.Length; i++)
                    {
                    if (data[i] != 0)
                        {
                        int idx = Array.IndexOf(ComboKeyMapping.RawIds, data[i]);
                        if (idx >= 0) keys.Add(ComboKeyMapping.KeyNames[idx]);
                        }
                    }
                return keys.Count > 0 ? string.Join(" + ", keys) : (string)this.FindResource("T_String_STRIKE700_Mapping_Assign");
                }

            // Only 1 and 2 are valid for MT. A leftover index of 3 or 4 leaves currentData null,
            // so no box is ticked.
            switch (d.ComboKey_Index)
                {
                case 1: currentData = d.ComboKey_MT1; break;
                case 2: currentData = d.ComboKey_MT2; break;
                }

            UpdateCheckBoxes(MTKeys_Basic_ItemsControl);
            UpdateCheckBoxes(MTKeys_Extended_ItemsControl);

            // Text_Press always shows MT1 and Text_Click always shows MT2.
            if (Text_Press != null) Text_Press.Text = GetKeysString(d.ComboKey_MT1);
            if (Text_Click != null) Text_Click.Text = GetKeysString(d.ComboKey_MT2);
            }
        /// <summary>
        /// Loads the toggle key group and mode, ticks the matching checkboxes, and calls
        /// Update_TGL_Display at the end.
        /// </summary>
        private void LoadTGLDataToUI()
            {
            var d = DataCenter._MainWindow.Device_Keyboard_Strike700;
            byte currentRawId = d.MappingLocation;
            // Cleared before the try, unlike DKS and MT, so a missing file or a read error also
            // leaves the TGL group empty.
            if (d.ComboKey_TGL == null) d.ComboKey_TGL = new byte[4];
            Array.Clear(d.ComboKey_TGL, 0, 4);

            // 重置 Radio Button 狀態，準備讀取新值
            if (RB_TGL_Mode_LongPress != null) RB_TGL_Mode_LongPress.IsChecked = false;
            // Both radios start unchecked. A stored mode outside the listed values leaves them
            // that way unless the step below applies.
            if (RB_TGL_Mode_RapidFire != null) RB_TGL_Mode_RapidFire.IsChecked = false;

            try
                {
                int profileIdx = d.CurrentProfile;
                string profilePath = GetProfileJsonPath(profileIdx);

                if (File.Exists(profilePath))
                    {
                    string jsonContent = File.ReadAllText(profilePath);
                    KeyboardProfile profile = JsonConvert.DeserializeObject<KeyboardProfile>(jsonContent);

                    string targetTag = string.Format("0x{0:X2}", currentRawId);
                    KeyUnit matchedUnit = profile.Keys.FirstOrDefault(k => k.HardwareID.Equals(targetTag, StringComparison.OrdinalIgnoreCase));
                    if (matchedUnit != null && matchedUnit.DataGroups != null)
                        {
                        // Group data is used only when the unit's status is "TGL".
                        if (matchedUnit.KeyStatus == "TGL")
                            {
                            // 讀取組合鍵矩陣 (index 0)
                            if (matchedUnit.DataGroups.Count > 0)
                                {
                                string[] bytes = matchedUnit.DataGroups[0].ToString().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                                // Index 0 is skipped, as in the other loaders, so at most three
                                // key bytes are kept.
                                for (int i = 1; i < bytes.Length && i < 4; i++)
                                    {
                                    d.ComboKey_TGL[i] = Convert.ToByte(bytes[i], 16);
                                    }
                                }

                            // 讀取模式 (index 4，後段資料)
                            if (matchedUnit.DataGroups.Count > 4)
                                {
                                // The whole group 4 string is parsed as one hex byte, so it must
                                // be a single token. An empty string counts as 0, which checks
                                // neither radio.
                                string modeHex = matchedUnit.DataGroups[4].Trim();

                                // 有些裝置沒設定時可能是空白，預設視為 00
                                byte mode = string.IsNullOrEmpty(modeHex) ? (byte)0x00 : Convert.ToByte(modeHex, 16);

                                // 反向對應：04/84 -> LongPress, 05/85 -> RapidFire
                                if (mode == 0x04 || mode == 0x84)
                                    {
                                    // Any mode byte other than the four listed checks neither
                                    // radio.
                                    if (RB_TGL_Mode_LongPress != null) RB_TGL_Mode_LongPress.IsChecked = true;
                                    }
                                else if (mode == 0x05 || mode == 0x85)
                                    {
                                    if (RB_TGL_Mode_RapidFire != null) RB_TGL_Mode_RapidFire.IsChecked = true;
                                    }
                                }
                            }
                        }
                    }
                }
            catch (Exception ex)
                {
                DataCenter._MainWindow.ErrorLogMessagePrint("TGL 載入 JSON 失敗: " + ex.Message);
                }

            // keystatus is this control's own current mode, not the unit's KeyStatus. When it is
            // not TGL, LongPress is checked and its click handler runs with null event args.
            // RB_TGL_Mode_LongPress is not null-checked on this path.
            if (keystatus != "TGL")
                {
                RB_TGL_Mode_LongPress.IsChecked = true;
                RadioButton_TGL_Mode_Click(RB_TGL_Mode_LongPress, null);
                }
            // ==================== 更新 UI ====================
            byte[] currentData = d.ComboKey_TGL;
            // Only one group exists in TGL mode, so currentData is always ComboKey_TGL and no
            // index switch is needed.
            void UpdateCheckBoxes(ItemsControl itemsControl)
                {
                if (itemsControl == null) return;
                itemsControl.UpdateLayout();
                foreach (ComboKeyItem item in itemsControl.Items)
                    {
                    var container = itemsControl.ItemContainerGenerator.ContainerFromItem(item) as ContentPresenter;
                    if (container != null)
                        {
                        var cb = VisualTreeHelper.GetChild(container, 0) as CheckBox;
                        if (cb != null)
                            {
                            cb.IsChecked = false;
                            if (currentData != null)
                                {
                                for (int i = 1; i < currentData.Length; i++)
                                    {
                                    if (currentData[i] != 0 && currentData[i] == item.RawId)
                                        {
                                        cb.IsChecked = true; break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

            UpdateCheckBoxes(TGLKeys_Basic_ItemsControl);
            UpdateCheckBoxes(TGLKeys_Extended_ItemsControl);

            // Runs after the checkboxes so that they reflect the loaded group.
            Update_TGL_Display();
            }

        // ==================== 從 UI 介面取得游標被選中按鍵 ====================
        #region Tool functions
        List<byte> GetComboSelectedKeys()// 組合鍵
            {
            // Ids come from each checkbox's Tag, which must hold a boxed byte; unboxing any other
            // type throws. No layout pass is forced here, so only items that already have
            // containers are counted.
            List<byte> selectedBytes = new List<byte>();
            void ScanItemsControl(ItemsControl itemsControl)
                {
                if (itemsControl == null) return;

                foreach (var item in itemsControl.Items)
                    {
                    var container = itemsControl.ItemContainerGenerator.ContainerFromItem(item) as ContentPresenter;
                    if (container != null)
                        {
                        var checkBox = VisualTreeHelper.GetChild(container, 0) as CheckBox;
                        if (checkBox != null && checkBox.IsChecked == true && checkBox.Tag != null)
                            {
                            selectedBytes.Add((byte)checkBox.Tag);
                            }
                        }
                    }
                }
            // Basic ids come first, then extended ids, each in list order, whatever order they
            // were clicked in.
            ScanItemsControl(ComboKeys_Basic_ItemsControl);
            ScanItemsControl(ComboKeys_Extended_ItemsControl);

            return selectedBytes;
            }
        /// <summary>
        /// Collects the RawId of each checked box in the DKS basic list, then the extended list.
        /// Both lists must be non-null here, and no limit on the count is applied.
        /// </summary>
        List<byte> GetDKSSelectedKeys() // 鍵盤專用
            {
            List<byte> selectedBytes = new List<byte>();

            // 1. 讀取 basic_keys
            foreach (ComboKeyItem item in DKSKeys_Basic_ItemsControl.Items)
                {
                var container = DKSKeys_Basic_ItemsControl.ItemContainerGenerator.ContainerFromItem(item) as ContentPresenter;
                if (container != null)
                    {
                    var checkBox = VisualTreeHelper.GetChild(container, 0) as CheckBox;
                    if (checkBox != null && checkBox.IsChecked == true)
                        {
                        selectedBytes.Add(item.RawId);
                        }
                    }
                }

            // 2. 讀取 extended_keys
            foreach (ComboKeyItem item in DKSKeys_Extended_ItemsControl.Items)
                {
                var container = DKSKeys_Extended_ItemsControl.ItemContainerGenerator.ContainerFromItem(item) as ContentPresenter;
                if (container != null)
                    {
                    var checkBox = VisualTreeHelper.GetChild(container, 0) as CheckBox;
                    if (checkBox != null && checkBox.IsChecked == true)
                        {
                        selectedBytes.Add(item.RawId);
                        }
                    }
                }

            return selectedBytes;
            }
        /// <summary>
        /// Same collection as for DKS, over the two MT lists.
        /// </summary>
        List<byte> GetMTSelectedKeys() // 鍵盤專用
            {
            List<byte> selectedBytes = new List<byte>();

            // 1. 讀取 basic_keys
            foreach (ComboKeyItem item in MTKeys_Basic_ItemsControl.Items)
                {
                var container = MTKeys_Basic_ItemsControl.ItemContainerGenerator.ContainerFromItem(item) as ContentPresenter;
                if (container != null)
                    {
                    var checkBox = VisualTreeHelper.GetChild(container, 0) as CheckBox;
                    if (checkBox != null && checkBox.IsChecked == true)
                        {
                        selectedBytes.Add(item.RawId);
                        }
                    }
                }

            // 2. 讀取 extended_keys
            foreach (ComboKeyItem item in MTKeys_Extended_ItemsControl.Items)
                {
                var container = MTKeys_Extended_ItemsControl.ItemContainerGenerator.ContainerFromItem(item) as ContentPresenter;
                if (container != null)
                    {
                    var checkBox = VisualTreeHelper.GetChild(container, 0) as CheckBox;
                    if (checkBox != null && checkBox.IsChecked == true)
                        {
                        selectedBytes.Add(item.RawId);
                        }
                    }
                }

            return selectedBytes;
            }
        /// <summary>
        /// Same collection as for DKS, over the two TGL lists.
        /// </summary>
        List<byte> GetTGLSelectedKeys() // 鍵盤專用
            {
            List<byte> selectedBytes = new List<byte>();

            // 1. 讀取 basic_keys
            foreach (ComboKeyItem item in TGLKeys_Basic_ItemsControl.Items)
                {
                var container = TGLKeys_Basic_ItemsControl.ItemContainerGenerator.ContainerFromItem(item) as ContentPresenter;
                if (container != null)
                    {
                    var checkBox = VisualTreeHelper.GetChild(container, 0) as CheckBox;
                    if (checkBox != null && checkBox.IsChecked == true)
                        {
                        selectedBytes.Add(item.RawId);
                        }
                    }
                }

            // 2. 讀取 extended_keys
            foreach (ComboKeyItem item in TGLKeys_Extended_ItemsControl.Items)
                {
                var container = TGLKeys_Extended_ItemsControl.ItemContainerGenerator.ContainerFromItem(item) as ContentPresenter;
                if (container != null)
                    {
                    var checkBox = VisualTreeHelper.GetChild(container, 0) as CheckBox;
                    if (checkBox != null && checkBox.IsChecked == true)
                        {
                        selectedBytes.Add(item.RawId);
                        }
                    }
                }

            return selectedBytes;
            }
        #endregion
        }
    }
