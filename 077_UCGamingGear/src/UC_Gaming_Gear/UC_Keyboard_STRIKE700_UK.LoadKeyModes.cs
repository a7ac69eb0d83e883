/*
 * Loads one key's saved settings from the current profile's JSON file into this control's
 * Function, SnapKey, DKS, MT and TGL editing panels, and reads back the keys the user has ticked.
 * Each Load method follows the same path: read the profile chosen by CurrentProfile, find the key
 * whose HardwareID matches MappingLocation, decode the hex text in its DataGroups, store the bytes
 * on the shared Device_Keyboard_Strike700 object, then update the on-screen toggles and labels.
 * The DKS and MT loaders fill the shared byte buffers first and then call their Refresh method,
 * which draws the panel from those buffers alone. The Get*SelectedKeys methods do the reverse,
 * reading checkbox state from the item containers.
 */
using Microsoft.Win32;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;

namespace UC_Gaming_Gear
{
    public partial class UC_Keyboard_STRIKE700_UK : UserControl
    {
        /// <summary>
        /// Finds the Function binding stored in the first data group of the current key, saves its
        /// four bytes to ComboKey_Func, and checks the one Function toggle whose name matches. The
        /// Apply button is enabled only when a toggle was checked.
        /// </summary>
        private void LoadFunctionDataToUI()
        {
            // dc is the shared device state; MappingLocation holds the raw hardware id of the key
            // being edited, and the later sections read and write fields on this same object.
            var dc = DataCenter._MainWindow.Device_Keyboard_Strike700;
            byte currentRawId = dc.MappingLocation;
            // Stays empty unless the stored bytes match an entry in FunctionKeyMapping, so every
            // toggle then ends up unchecked.
            string targetKeyName = "";

            // 1. 讀取 JSON 組合件
            try
            {
                int profileId = DataCenter._MainWindow.Device_Keyboard_Strike700.CurrentProfile;
                string fullPath = GetProfileJsonPath(profileId);
                if (File.Exists(fullPath))
                {
                    var data = JsonConvert.DeserializeObject<KeyboardProfile>(File.ReadAllText(fullPath));
                    // The id is formatted as two upper-case hex digits with a 0x prefix, so
                    // MappingLocation 0x1A gives "0x1A"; the comparison ignores case, so a stored
                    // "0x1a" also matches.
                    string targetTag = string.Format("0x{0:X2}", currentRawId);
                    var currentKeyUnit = data.Keys.FirstOrDefault(k => k.HardwareID.Equals(targetTag, StringComparison.OrdinalIgnoreCase));

                    if (currentKeyUnit != null && currentKeyUnit.DataGroups != null && currentKeyUnit.DataGroups.Count > 0)
                    {
                        // Only group 0 holds the Function value, and it must split into exactly
                        // four space-separated hex tokens, for example "02 00 3A 00".
                        string groupStr = currentKeyUnit.DataGroups[0].ToString().Trim();
                        string[] parts = groupStr.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);

                        if (parts.Length == 4)
                        {
                            // 解析為 4 個 byte 存入
                            try
                            {
                                byte[] bytes = new byte[4];
                                bytes[0] = Convert.ToByte(parts[0], 16);
                                bytes[1] = Convert.ToByte(parts[1], 16);
                                bytes[2] = Convert.ToByte(parts[2], 16);
                                bytes[3] = Convert.ToByte(parts[3], 16);
                                dc.ComboKey_Func = bytes;
                            }
                            catch { }

                            // Rebuilds the tokens into the comma-separated form used by RawTags;
                            // "02 00 3A 00" becomes "0x02,0x00,0x3A,0x00". The match ignores case,
                            // and the loop stops at the first matching index, whose KeyNames entry
                            // at the same position is taken.
                            string cleanStr = $"0x{parts[0]},0x{parts[1]},0x{parts[2]},0x{parts[3]}";
                            for (int i = 0; i < FunctionKeyMapping.RawTags.Length; i++)
                            {
                                if (FunctionKeyMapping.RawTags[i].Equals(cleanStr, StringComparison.OrdinalIgnoreCase))
                                {
                                    targetKeyName = FunctionKeyMapping.KeyNames[i];
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex) { DataCenter._MainWindow.ErrorLogMessagePrint("讀取 Function JSON 失敗: " + ex.Message); }

            // 整理 UI 顯示
            bool hasAnyCheck = false;

            // Shared by the Normal and Mouse lists; it captures targetKeyName and sets the outer
            // hasAnyCheck, so the two calls below together decide the Apply state.
            void UpdateToggles(ItemsControl itemsControl)
            {
                if (itemsControl == null) return;

                // Forces layout so each item's ContentPresenter exists before ContainerFromItem is
                // asked for it; without it, items not yet rendered return null and are skipped.
                itemsControl.UpdateLayout();

                foreach (var item in itemsControl.Items)
                {
                    var container = itemsControl.ItemContainerGenerator.ContainerFromItem(item) as ContentPresenter;

                    if (container != null)
                    {
                        // 抓取內部的 ToggleButton
                        var toggle = VisualTreeHelper.GetChild(container, 0) as System.Windows.Controls.Primitives.ToggleButton;

                        if (toggle != null)
                        {
                            // 先全部重置為 false
                            toggle.IsChecked = false;

                            // 取得按鍵名稱 (反射，相容 Normal 與 Mouse 的資料模型)
                            string keyName = "";
                            // The item types in the two lists differ, so the name is read by
                            // reflection; an item without a KeyName property keeps an empty name
                            // and is never checked.
                            var pInfo = item.GetType().GetProperty("KeyName");
                            if (pInfo != null)
                                keyName = pInfo.GetValue(item) as string;

                            // 進行比對
                            if (!string.IsNullOrEmpty(targetKeyName) && keyName == targetKeyName)
                            {
                                toggle.IsChecked = true;
                                hasAnyCheck = true;
                            }
                        }
                    }
                }
            }

            // Both lists are reset on every load; if a name occurs in both, both toggles are
            // checked.
            UpdateToggles(FunctionKeys_Normal_ItemsControl);
            UpdateToggles(FunctionKeys_Mouse_ItemsControl);

            // 根據有無選取來更新 Apply 按鈕
            if (SetKeyMapping != null) SetKeyMapping.IsEnabled = hasAnyCheck;
        }


        /// <summary>
        /// Reads the SnapKey partner stored in data group 13 of the current key and saves its
        /// location to SnapKeyLocation (0xFF when there is none). It then sets each SnapKey toggle
        /// to checked, enabled or greyed out from that key's own status in the profile, and shows
        /// the partner's name on Btn_Key2.
        /// </summary>
        private void LoadSnapDataToUI()
        {
            var dc = DataCenter._MainWindow.Device_Keyboard_Strike700;
            byte currentRawId = dc.MappingLocation;
            string targetSnapTag = "";
            // Default caption for the preview button; it is replaced only when a SnapKey toggle is
            // checked below.
            string targetKeyName = (string)this.FindResource("T_String_STRIKE700_Mapping_Assign");
            byte targetSnapLoc = 0xFF;

            // 1. 讀取 JSON (抓取 Data[13])
            try
            {
                int profileId = DataCenter._MainWindow.Device_Keyboard_Strike700.CurrentProfile;
                string fullPath = GetProfileJsonPath(profileId);
                if (File.Exists(fullPath))
                {
                    var data = JsonConvert.DeserializeObject<KeyboardProfile>(File.ReadAllText(fullPath));
                    string targetTag = string.Format("0x{0:X2}", currentRawId);
                    var currentKeyUnit = data.Keys.FirstOrDefault(k => k.HardwareID.Equals(targetTag, StringComparison.OrdinalIgnoreCase));

                    if (currentKeyUnit != null && currentKeyUnit.DataGroups != null && currentKeyUnit.DataGroups.Count > 13)
                    {
                        // SnapKey 硬體碼存在 Data[13]
                        string[] parts = currentKeyUnit.DataGroups[13].Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                        // A first token of "FF", in any case, means no partner is set, so the tag
                        // stays empty and the location stays 0xFF.
                        if (parts.Length > 0 && parts[0].ToUpper() != "FF")
                        {
                            targetSnapTag = $"0x{parts[0]}";
                            targetSnapLoc = Convert.ToByte(parts[0], 16);
                        }
                    }
                }
            }
            catch (Exception ex) { DataCenter._MainWindow.ErrorLogMessagePrint("讀取 SnapKey JSON 失敗: " + ex.Message); }

            // Written even when the file is missing or parsing failed, so the shared state never
            // keeps a partner from a previously edited key.
            dc.SnapKeyLocation = targetSnapLoc;
            bool hasAnyCheck = false;

            void UpdateToggles(ItemsControl itemsControl)
            {
                if (itemsControl == null) return;

                // 強制更新版面，確保容器 (ContentPresenter) 已經被實例化
                itemsControl.UpdateLayout();

                // The foreach casts each item to SnapKeyItem, so these lists must hold only that
                // type.
                foreach (SnapKeyItem item in itemsControl.Items)
                {
                    // 取得該項目的容器，並取得裡面的按鈕
                    var container = itemsControl.ItemContainerGenerator.ContainerFromItem(item) as ContentPresenter;

                    if (container != null)
                    {
                        // 使用 ToggleButton 基底類別以相容現有格線與下拉清單
                        var toggle = VisualTreeHelper.GetChild(container, 0) as System.Windows.Controls.Primitives.ToggleButton;

                        if (toggle != null)
                        {
                            // 每次都先把所有按鍵重置為未勾選
                            toggle.IsChecked = false;

                            try
                            {
                                // RawTag is text such as "0x2C"; removing "0x" and parsing base 16
                                // gives 44, which GetKeyStatusFromProfile uses to look up that
                                // key's current status.
                                byte rawId = Convert.ToByte(item.RawTag.Replace("0x", "").Trim(), 16);
                                string keyStatus = GetKeyStatusFromProfile(rawId);

                                bool isSelected = (!string.IsNullOrEmpty(targetSnapTag) && item.RawTag.Equals(targetSnapTag, StringComparison.OrdinalIgnoreCase));

                                // A key already in SnapKey mode can be picked only if it is this
                                // key's stored partner; that one is enabled, checked, and its name
                                // taken for the preview. Any other SnapKey key is greyed to 0.3
                                // opacity and disabled.
                                if (keystatus == "SnapKey")
                                {
                                    if (isSelected)
                                    {
                                        // === 這一顆是目標 snapkey：強制解鎖 + 打勾 ===
                                        toggle.IsEnabled = true;
                                        toggle.Opacity = 1.0;
                                        toggle.IsChecked = true;
                                        hasAnyCheck = true;
                                        targetKeyName = item.KeyName;
                                        // Set only when the stored partner is found and checked.
                                        _isSnapChange = true;
                                    }
                                    else
                                    {
                                        toggle.IsEnabled = false;
                                        toggle.Opacity = 0.3;
                                    }
                                }
                                else if (keyStatus != "Default")
                                {
                                    // Keys in any status other than Default are busy with another
                                    // function, so they cannot be chosen as partners.
                                    toggle.IsEnabled = false;
                                    toggle.Opacity = 0.3;
                                }
                                else
                                {
                                    toggle.IsEnabled = true;
                                    toggle.Opacity = 1.0;
                                }
                            }
                            catch
                            {
                                // If the tag cannot be parsed or the status lookup throws, the
                                // toggle is left usable rather than locked.
                                toggle.IsEnabled = true;
                                toggle.Opacity = 1.0;
                            }
                        }
                    }
                }
            }

            UpdateToggles(SnapKeys_Basic_ItemsControl);
            UpdateToggles(SnapKeys_Extended_ItemsControl);

            // 更新右側預覽大按鈕
            if (Btn_Key2 != null) Btn_Key2.Content = targetKeyName;

            // 根據有無選取來更新 Apply 按鈕
            if (SetKeyMapping != null) SetKeyMapping.IsEnabled = hasAnyCheck;
        }


        /// <summary>
        /// Rebuilds the four DKS combo buffers, the press depth and the four bar values from the
        /// current key's profile entry, then redraws the DKS panel from that state.
        /// </summary>
        private void LoadDKSDataToUI()
        {
            var dc = DataCenter._MainWindow.Device_Keyboard_Strike700;
            byte currentRawId = dc.MappingLocation;

            try
            {
                int profileId = DataCenter._MainWindow.Device_Keyboard_Strike700.CurrentProfile;
                string fullPath = GetProfileJsonPath(profileId);
                if (File.Exists(fullPath))
                {
                    var data = JsonConvert.DeserializeObject<KeyboardProfile>(File.ReadAllText(fullPath));
                    var currentKeyUnit = data.Keys.FirstOrDefault(k => k.HardwareID.Equals(string.Format("0x{0:X2}", currentRawId), StringComparison.OrdinalIgnoreCase));

                    // 1. 清空 Class 暫存
                    if (dc.ComboKey_DKS1 == null) dc.ComboKey_DKS1 = new byte[4];
                    if (dc.ComboKey_DKS2 == null) dc.ComboKey_DKS2 = new byte[4];
                    if (dc.ComboKey_DKS3 == null) dc.ComboKey_DKS3 = new byte[4];
                    if (dc.ComboKey_DKS4 == null) dc.ComboKey_DKS4 = new byte[4];
                    byte[][] dksArrays = { dc.ComboKey_DKS1, dc.ComboKey_DKS2, dc.ComboKey_DKS3, dc.ComboKey_DKS4 };
                    for (int i = 0; i < 4; i++)
                    {
                        Array.Clear(dksArrays[i], 0, 4);
                    }

                    if (currentKeyUnit != null && currentKeyUnit.DataGroups != null)
                    {
                        if (currentKeyUnit.KeyStatus == "DKS")
                        {
                            // Groups 0 to 3 feed buffers DKS1 to DKS4. Only tokens 1 to 3 are
                            // copied and byte 0 stays zero, so "00 04 16 00" gives {0, 0x04, 0x16,
                            // 0x00}.
                            for (int i = 0; i < 4; i++)
                            {
                                if (i < currentKeyUnit.DataGroups.Count)
                                {
                                    string[] parts = currentKeyUnit.DataGroups[i].ToString().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                                    for (int j = 1; j < parts.Length && j < 4; j++)
                                    {
                                        dksArrays[i][j] = Convert.ToByte(parts[j], 16);
                                    }
                                }
                            }
                        }
                        
                        // Group 11 holds the press depth as two hex bytes, low first then high;
                        // PressDeep is not cleared first, so without this group the previous value
                        // remains.
                        if (currentKeyUnit.DataGroups.Count > 11)
                        {
                            string[] pdParts = currentKeyUnit.DataGroups[11].Trim().Split(' ');
                            if (pdParts.Length >= 2)
                            {
                                dc.PressDeep_L = Convert.ToByte(pdParts[0], 16);
                                dc.PressDeep_H = Convert.ToByte(pdParts[1], 16);
                            }
                        }
                        // Group 14 supplies up to four bytes for dc.bar, which RefreshDKSUI shows
                        // on Slider1 to Slider4.
                        if (currentKeyUnit.DataGroups.Count > 14)
                        {
                            string[] barParts = currentKeyUnit.DataGroups[14].Trim().Split(' ');
                            for (int i = 0; i < barParts.Length && i < 4; i++) dc.bar[i] = Convert.ToByte(barParts[i], 16);
                        }
                    }
                }
            }
            catch (Exception ex) { DataCenter._MainWindow.ErrorLogMessagePrint("DKS 載入 JSON 失敗: " + ex.Message); }

            // 恢復 UI 顯示
            RefreshDKSUI();
        }

        /// <summary>
        /// Draws the DKS panel only from the shared device state: press depth slider and labels,
        /// the four bar sliders, the checkboxes for the combo chosen by ComboKey_Index, and the
        /// text for all four combos. It can be called without reloading the file.
        /// </summary>
        private void RefreshDKSUI()
        {
            var dc = DataCenter._MainWindow.Device_Keyboard_Strike700;
            // Combines the two bytes into one 16-bit value, shown in millimetres after dividing by
            // 1000; H 0x01 and L 0xF4 give 500, shown as "0.5mm".
            int pVal = (dc.PressDeep_H << 8) | dc.PressDeep_L;

            if (DKS_Slider != null) DKS_Slider.Value = pVal;
            float floatValue = (float)pVal / 1000.0f;
            DKS_Slider_press_1.Content = $"{floatValue}mm";
            DKS_Slider_press_2.Content = $"{floatValue}mm";
            if (Slider1 != null) Slider1.Value = dc.bar[0];
            if (Slider2 != null) Slider2.Value = dc.bar[1];
            if (Slider3 != null) Slider3.Value = dc.bar[2];
            if (Slider4 != null) Slider4.Value = dc.bar[3];

            // Filled by the switch below before UpdateCheckBoxes runs; the local function reads it
            // when called, not when declared, so the switch must stay ahead of the calls.
            byte[] currentData = null;

            void UpdateCheckBoxes(ItemsControl itemsControl)
            {
                if (itemsControl == null) return;

                // 強制 WPF 立即渲染版面，生出所有的容器
                itemsControl.UpdateLayout();

                foreach (ComboKeyItem_UK item in itemsControl.Items)
                {
                    // 尋找該項目的實體容器
                    var container = itemsControl.ItemContainerGenerator.ContainerFromItem(item) as ContentPresenter;

                    if (container != null)
                    {
                        var checkBox = VisualTreeHelper.GetChild(container, 0) as CheckBox;
                        if (checkBox != null)
                        {
                            checkBox.IsChecked = false; // 先全部取消

                            // 如果該段 DKS 陣列有資料，進行高亮比對
                            if (currentData != null)
                            {
                                for (int i = 1; i < currentData.Length; i++)
                                {
                                    byte item_id = currentData[i];
                                    // Byte 0 is skipped and zero bytes mean an empty slot, so a
                                    // checkbox is checked only when its RawId is in bytes 1 to 3
                                    // of the selected buffer.
                                    if (item_id != 0 && item_id == item.RawId)
                                    {
                                        checkBox.IsChecked = true;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Turns bytes 1 to 3 of a buffer into key names joined with " + ", for example two
            // known ids give "NameA + NameB". Ids missing from ComboKeyMapping_UK.RawIds are
            // skipped, and a null or empty buffer gives the Assign caption.
            string GetKeysString(byte[] data)
            {
                if (data == null) return (string)this.FindResource("T_String_STRIKE700_Mapping_Assign");

                List<string> keys = new List<string>();
                for (int i = 1; i < data.Length; i++) // 從 index 1 開始
                {
                    if (data[i] != 0)
                    {
                        int idx = Array.IndexOf(ComboKeyMapping_UK.RawIds, data[i]);
                        if (idx >= 0) keys.Add(ComboKeyMapping_UK.KeyNames[idx]);
                    }
                }

                return keys.Count > 0 ? string.Join(" + ", keys) : (string)this.FindResource("T_String_STRIKE700_Mapping_Assign");
            }

            // Only values 1 to 4 pick a buffer; any other index leaves currentData null, so every
            // checkbox is shown unchecked.
            switch (dc.ComboKey_Index)
            {
                case 1: currentData = dc.ComboKey_DKS1; break;
                case 2: currentData = dc.ComboKey_DKS2; break;
                case 3: currentData = dc.ComboKey_DKS3; break;
                case 4: currentData = dc.ComboKey_DKS4; break;
            }

            UpdateCheckBoxes(DKSKeys_Basic_ItemsControl);
            UpdateCheckBoxes(DKSKeys_Extended_ItemsControl);

            // 更新文字
            if (Text_DKS_1 != null) Text_DKS_1.Text = GetKeysString(dc.ComboKey_DKS1);
            if (Text_DKS_2 != null) Text_DKS_2.Text = GetKeysString(dc.ComboKey_DKS2);
            if (Text_DKS_3 != null) Text_DKS_3.Text = GetKeysString(dc.ComboKey_DKS3);
            if (Text_DKS_4 != null) Text_DKS_4.Text = GetKeysString(dc.ComboKey_DKS4);

            // Called last, after the labels and checkboxes above are set.
            Update_DKS_Display();
        }

        /// <summary>
        /// Rebuilds the two MT combo buffers and PressTime from the current key's profile entry,
        /// then redraws the MT panel.
        /// </summary>
        private void LoadMTDataToUI()
        {
            var dc = DataCenter._MainWindow.Device_Keyboard_Strike700;
            byte currentRawId = dc.MappingLocation;

            try
            {
                int profileId = DataCenter._MainWindow.Device_Keyboard_Strike700.CurrentProfile;
                string fullPath = GetProfileJsonPath(profileId);
                if (File.Exists(fullPath))
                {
                    var data = JsonConvert.DeserializeObject<KeyboardProfile>(File.ReadAllText(fullPath));
                    var currentKeyUnit = data.Keys.FirstOrDefault(k => k.HardwareID.Equals(string.Format("0x{0:X2}", currentRawId), StringComparison.OrdinalIgnoreCase));

                    // As in the DKS loader, the buffers are zeroed only once the file has been
                    // read; PressTime is also reset so that a key without group 12 falls back to
                    // the default shown by RefreshMTUI.
                    if (dc.ComboKey_MT1 == null) dc.ComboKey_MT1 = new byte[4];
                    if (dc.ComboKey_MT2 == null) dc.ComboKey_MT2 = new byte[4];
                    Array.Clear(dc.ComboKey_MT1, 0, 4);
                    Array.Clear(dc.ComboKey_MT2, 0, 4);

                    dc.PressTime = 0;

                    if (currentKeyUnit != null && currentKeyUnit.DataGroups != null)
                    {
                        if (currentKeyUnit.KeyStatus == "MT")
                        {
                            // Group 0 fills ComboKey_MT1 and group 1 fills ComboKey_MT2, each from
                            // tokens 1 to 3 with byte 0 left zero; RefreshMTUI shows them as
                            // Text_Press and Text_Click.
                            byte[][] mtArrays = { dc.ComboKey_MT1, dc.ComboKey_MT2 };
                            for (int i = 0; i < 2; i++)
                            {
                                if (i < currentKeyUnit.DataGroups.Count)
                                {
                                    string[] parts = currentKeyUnit.DataGroups[i].ToString().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                                    for (int j = 1; j < parts.Length && j < 4; j++)
                                    {
                                        mtArrays[i][j] = Convert.ToByte(parts[j], 16);
                                    }
                                }
                            }
                        }

                        if (currentKeyUnit.DataGroups.Count > 12)
                        {
                            // Only the first token of group 12 is used, as one hex byte.
                            string[] ptParts = currentKeyUnit.DataGroups[12].Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                            if (ptParts.Length >= 1)
                                dc.PressTime = Convert.ToByte(ptParts[0], 16);
                        }
                    }
                }
            }
            catch (Exception ex) { DataCenter._MainWindow.ErrorLogMessagePrint("MT 載入 JSON 失敗: " + ex.Message); }

            RefreshMTUI();
        }

        /// <summary>
        /// Draws the MT panel from the shared state: the time slider and its text, the checkboxes
        /// of the combo chosen by ComboKey_Index, and the names in both combos.
        /// </summary>
        private void RefreshMTUI()
        {
            var dc = DataCenter._MainWindow.Device_Keyboard_Strike700;

            // PressTime counts 10 ms steps, so 0x14 (20) shows 200ms and 0x32 (50) shows 500ms;
            // the highest byte value, 255, gives 2550. Zero is shown as 200 ms.
            int mtVal = dc.PressTime * 10;
            if (mtVal == 0) mtVal = 200;

            if (MT_Slider != null) MT_Slider.Value = mtVal;
            if (MT_Slider_TextBlock != null) MT_Slider_TextBlock.Text = $"{mtVal}ms";

            byte[] currentData = null;

            void UpdateCheckBoxes(ItemsControl itemsControl)
            {
                if (itemsControl == null) return;
                itemsControl.UpdateLayout();

                foreach (ComboKeyItem_UK item in itemsControl.Items)
                {
                    var container = itemsControl.ItemContainerGenerator.ContainerFromItem(item) as ContentPresenter;
                    if (container != null)
                    {
                        var checkBox = VisualTreeHelper.GetChild(container, 0) as CheckBox;
                        if (checkBox != null)
                        {
                            checkBox.IsChecked = false;
                            if (currentData != null)
                            {
                                for (int i = 1; i < currentData.Length; i++)
                                {
                                    byte item_id = currentData[i];
                                    if (item_id != 0 && item_id == item.RawId)
                                    {
                                        checkBox.IsChecked = true;
                                        break;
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
                        int idx = Array.IndexOf(ComboKeyMapping_UK.RawIds, data[i]);
                        if (idx >= 0) keys.Add(ComboKeyMapping_UK.KeyNames[idx]);
                    }
                }
                return keys.Count > 0 ? string.Join(" + ", keys) : (string)this.FindResource("T_String_STRIKE700_Mapping_Assign");
            }

            // Only indexes 1 and 2 exist for MT; any other value leaves currentData null and
            // clears every checkbox.
            switch (dc.ComboKey_Index)
            {
                case 1: currentData = dc.ComboKey_MT1; break;
                case 2: currentData = dc.ComboKey_MT2; break;
            }

            UpdateCheckBoxes(MTKeys_Basic_ItemsControl);
            UpdateCheckBoxes(MTKeys_Extended_ItemsControl);

            if (Text_Press != null) Text_Press.Text = GetKeysString(dc.ComboKey_MT1);
            if (Text_Click != null) Text_Click.Text = GetKeysString(dc.ComboKey_MT2);
        }

        /// <summary>
        /// Loads the TGL combo from group 0 and the TGL mode from group 4 of the current key, sets
        /// the LongPress or RapidFire radio button, and ticks the matching key checkboxes.
        /// </summary>
        private void LoadTGLDataToUI()
        {
            var dc = DataCenter._MainWindow.Device_Keyboard_Strike700;
            byte currentRawId = dc.MappingLocation;

            // Unlike the DKS and MT loaders, the buffer and both radio buttons are reset before
            // the file is read, so a missing file or failed parse leaves a blank TGL setup.
            if (dc.ComboKey_TGL == null) dc.ComboKey_TGL = new byte[4];
            Array.Clear(dc.ComboKey_TGL, 0, 4);
            if (RB_TGL_Mode_LongPress != null) RB_TGL_Mode_LongPress.IsChecked = false;
            if (RB_TGL_Mode_RapidFire != null) RB_TGL_Mode_RapidFire.IsChecked = false;

            // 1. 讀取 JSON (抓取 Data[0] 組合鍵與 Data[4] 模式)
            try
            {
                int profileId = DataCenter._MainWindow.Device_Keyboard_Strike700.CurrentProfile;
                string fullPath = GetProfileJsonPath(profileId);
                if (File.Exists(fullPath))
                {
                    var data = JsonConvert.DeserializeObject<KeyboardProfile>(File.ReadAllText(fullPath));
                    var currentKeyUnit = data.Keys.FirstOrDefault(k => k.HardwareID.Equals(string.Format("0x{0:X2}", currentRawId), StringComparison.OrdinalIgnoreCase));

                    if (currentKeyUnit != null && currentKeyUnit.DataGroups != null)
                    {
                        if (currentKeyUnit.KeyStatus == "TGL")
                        {
                            // 解析 大段：組合鍵
                            if (currentKeyUnit.DataGroups.Count > 0)
                            {
                                string[] parts = currentKeyUnit.DataGroups[0].ToString().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                                for (int j = 1; j < parts.Length && j < 4; j++)
                                    dc.ComboKey_TGL[j] = Convert.ToByte(parts[j], 16);
                            }

                            // 解析 大段：模式
                            if (currentKeyUnit.DataGroups.Count > 4)
                            {
                                // The whole trimmed group is parsed as one hex byte; an empty
                                // group counts as 0, which matches neither mode.
                                string modeStr = currentKeyUnit.DataGroups[4].Trim();
                                byte modeVal = string.IsNullOrEmpty(modeStr) ? (byte)0 : Convert.ToByte(modeStr, 16);

                                // 4 and 0x84 select LongPress, 5 and 0x85 select RapidFire; each
                                // pair differs only in bit 0x80. Any other value leaves both radio
                                // buttons unchecked.
                                if (modeVal == 4 || modeVal == 0x84) { if (RB_TGL_Mode_LongPress != null) RB_TGL_Mode_LongPress.IsChecked = true; }
                                else if (modeVal == 5 || modeVal == 0x85) { if (RB_TGL_Mode_RapidFire != null) RB_TGL_Mode_RapidFire.IsChecked = true; }
                            }
                        }
                    }
                }
            }
            catch (Exception ex) { DataCenter._MainWindow.ErrorLogMessagePrint("TGL 載入 JSON 失敗: " + ex.Message); }

            // 預設值防呆：如果目前還不是 TGL 狀態，幫他預設選上 LongPress 並觸發變色
            if (keystatus != "TGL")
            {
                RB_TGL_Mode_LongPress.IsChecked = true;
                // Calls the radio button's click handler directly with null event arguments, so
                // its display changes run as if the user had clicked LongPress.
                RadioButton_TGL_Mode_Click(RB_TGL_Mode_LongPress, null);
            }

            // 渲染 ItemsControl 與 Label 顯示
            void UpdateToggles(ItemsControl itemsControl)
            {
                if (itemsControl == null) return;

                itemsControl.UpdateLayout();

                foreach (var item in itemsControl.Items)
                {
                    var container = itemsControl.ItemContainerGenerator.ContainerFromItem(item) as ContentPresenter;

                    if (container != null)
                    {
                        var checkBox = VisualTreeHelper.GetChild(container, 0) as CheckBox;

                        if (checkBox != null)
                        {
                            checkBox.IsChecked = false; // 先清空

                            for (int i = 1; i < dc.ComboKey_TGL.Length; i++)
                            {
                                // Matches against the checkbox Tag unboxed as a byte, not the
                                // item's RawId as the DKS and MT panels do, so each checkbox's Tag
                                // must hold a boxed byte.
                                if (dc.ComboKey_TGL[i] != 0 && dc.ComboKey_TGL[i] == (byte)checkBox.Tag)
                                {
                                    checkBox.IsChecked = true;
                                    break;
                                }
                            }
                        }
                    }
                }
            }

            UpdateToggles(TGLKeys_Basic_ItemsControl);
            UpdateToggles(TGLKeys_Extended_ItemsControl);
            // Runs after both lists are ticked, so it sees the final state.
            Update_TGL_Display();
        }


        //------------------------------------抓取選取的按鍵-------------------------------------
        private List<byte> GetComboSelectedKeys()
        {
            // Reads checkbox state from the Combo lists, Basic first, then Extended, in item
            // order, taking each id from the checkbox Tag; a null Tag is skipped and duplicates
            // are kept.
            List<byte> selectedBytes = new List<byte>();
            void ScanItemsControl(ItemsControl itemsControl)
            {
                // No UpdateLayout here, so items whose containers were never generated are not
                // read.
                if (itemsControl == null) return;
                foreach (var item in itemsControl.Items)
                {
                    var container = itemsControl.ItemContainerGenerator.ContainerFromItem(item) as System.Windows.Controls.ContentPresenter;
                    if (container != null)
                    {
                        var checkBox = System.Windows.Media.VisualTreeHelper.GetChild(container, 0) as System.Windows.Controls.CheckBox;
                        if (checkBox != null && checkBox.IsChecked == true && checkBox.Tag != null)
                        {
                            selectedBytes.Add((byte)checkBox.Tag);
                        }
                    }
                }
            }
            ScanItemsControl(ComboKeys_Basic_ItemsControl);
            ScanItemsControl(ComboKeys_Extended_ItemsControl);
            return selectedBytes;
        }
        /// <summary>
        /// Collects the RawId of every checked item in the DKS Basic list, then the Extended list,
        /// keeping item order; each item must be a ComboKeyItem_UK or the cast throws.
        /// </summary>
        private List<byte> GetDKSSelectedKeys()
        {
            var selectedKeys = new List<byte>();
            foreach (var item in DKSKeys_Basic_ItemsControl.Items)
            {
                var container = DKSKeys_Basic_ItemsControl.ItemContainerGenerator.ContainerFromItem(item) as System.Windows.Controls.ContentPresenter;
                if (container != null)
                {
                    var checkBox = System.Windows.Media.VisualTreeHelper.GetChild(container, 0) as System.Windows.Controls.CheckBox;
                    if (checkBox != null && checkBox.IsChecked == true)
                    {
                        selectedKeys.Add(((ComboKeyItem_UK)item).RawId);
                    }
                }
            }
            foreach (var item in DKSKeys_Extended_ItemsControl.Items)
            {
                var container = DKSKeys_Extended_ItemsControl.ItemContainerGenerator.ContainerFromItem(item) as System.Windows.Controls.ContentPresenter;
                if (container != null)
                {
                    var checkBox = System.Windows.Media.VisualTreeHelper.GetChild(container, 0) as System.Windows.Controls.CheckBox;
                    if (checkBox != null && checkBox.IsChecked == true)
                    {
                        selectedKeys.Add(((ComboKeyItem_UK)item).RawId);
                    }
                }
            }
            return selectedKeys;
        }
        /// <summary>
        /// Same scan as the DKS version over the MT lists; the result holds the ids in
        /// Basic-then-Extended order and can be empty.
        /// </summary>
        private List<byte> GetMTSelectedKeys()
        {
            var selectedKeys = new List<byte>();
            foreach (var item in MTKeys_Basic_ItemsControl.Items)
            {
                var container = MTKeys_Basic_ItemsControl.ItemContainerGenerator.ContainerFromItem(item) as System.Windows.Controls.ContentPresenter;
                if (container != null)
                {
                    var checkBox = System.Windows.Media.VisualTreeHelper.GetChild(container, 0) as System.Windows.Controls.CheckBox;
                    if (checkBox != null && checkBox.IsChecked == true)
                    {
                        selectedKeys.Add(((ComboKeyItem_UK)item).RawId);
                    }
                }
            }
            foreach (var item in MTKeys_Extended_ItemsControl.Items)
            {
                var container = MTKeys_Extended_ItemsControl.ItemContainerGenerator.ContainerFromItem(item) as System.Windows.Controls.ContentPresenter;
                if (container != null)
                {
                    var checkBox = System.Windows.Media.VisualTreeHelper.GetChild(container, 0) as System.Windows.Controls.CheckBox;
                    if (checkBox != null && checkBox.IsChecked == true)
                    {
                        selectedKeys.Add(((ComboKeyItem_UK)item).RawId);
                    }
                }
            }
            return selectedKeys;
        }
        /// <summary>
        /// Same scan over the TGL lists, but it returns each item's RawId, whereas LoadTGLDataToUI
        /// ticked the boxes by comparing against the checkbox Tag.
        /// </summary>
        private List<byte> GetTGLSelectedKeys()
        {
            List<byte> selectedKeys = new List<byte>();

            // 1. 掃描 Basic_ItemsControl
            foreach (var item in TGLKeys_Basic_ItemsControl.Items)
            {
                var container = TGLKeys_Basic_ItemsControl.ItemContainerGenerator.ContainerFromItem(item) as System.Windows.Controls.ContentPresenter;
                if (container != null)
                {
                    var checkBox = System.Windows.Media.VisualTreeHelper.GetChild(container, 0) as System.Windows.Controls.CheckBox;
                    if (checkBox != null && checkBox.IsChecked == true)
                    {
                        selectedKeys.Add(((ComboKeyItem_UK)item).RawId);
                    }
                }
            }

            // 2. 掃描 Extended_ItemsControl
            foreach (var item in TGLKeys_Extended_ItemsControl.Items)
            {
                var container = TGLKeys_Extended_ItemsControl.ItemContainerGenerator.ContainerFromItem(item) as System.Windows.Controls.ContentPresenter;
                if (container != null)
                {
                    var checkBox = System.Windows.Media.VisualTreeHelper.GetChild(container, 0) as System.Windows.Controls.CheckBox;
                    if (checkBox != null && checkBox.IsChecked == true)
                    {
                        selectedKeys.Add(((ComboKeyItem_UK)item).RawId);
                    }
                }
            }

            return selectedKeys;
        }
    }
}
