/*
 * Drives the key-mapping page of the keyboard control: a hover panel describes what a key is bound
 * to, a classifier turns a key's stored data groups into a status string, and checkbox and radio
 * handlers fill the device's combo, DKS, MT and TGL buffers. Most readers re-read the current
 * profile's JSON file from disk, find the key whose HardwareID equals the raw ID formatted as "0x"
 * plus two upper-case hex digits, and parse its space-separated hex data groups. Shared state
 * lives on DataCenter._MainWindow.Device_Keyboard_Strike700: CurrentProfile picks the JSON file,
 * MappingLocation picks the key being edited, and ComboKey_Index picks which byte buffer a
 * checkbox handler writes. The radio handlers that set ComboKey_Index therefore have to run before
 * the checkbox handlers, or selections land in the buffer of the previously chosen slot. The two
 * loaders restore checkbox state and macro selection from the same JSON so the UI matches what is
 * stored.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using Newtonsoft.Json;

namespace UC_Gaming_Gear
{
    /// <summary>
    /// UC_Keyboard_STRIKE700.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Keyboard_STRIKE700 : UserControl
    {
        /// <summary>
        /// Builds the hover panel for a key button. The status from GetKeyStatusFromProfile picks a
        /// branch, and each branch re-reads the profile JSON to describe the binding. The panel is
        /// then placed centred above the button. A status that no branch matches leaves hasContent
        /// false, so the panel's visibility and position are not changed here.
        /// </summary>
        private void RadioButton_MouseEnter(object sender, MouseEventArgs e)
        {
            // Tag is expected to hold a boxed byte; the unboxing cast below throws
            // InvalidCastException if it holds any other type, such as a boxed int.
            if (!(sender is RadioButton rb) || rb.Tag == null) return;

            byte rawId = (byte)rb.Tag;

            // 🌟 關鍵補充：找出這顆被盤面點擊的按鈕 (Origin Key)
            // Group_Button_KeyMapping.Items 被轉換為 KeyItemData，因此這裡取出的型別需為 KeyItemData
            string originKeyName = (string)FindResource("T_String_STRIKE700_Mapping_Assign"); // 預設文字
            // When the button's DataContext is not a KeyItemData, the localized assign text stays
            // as the key name.
            if (rb.DataContext is KeyItemData currentKeyData)
            {
                originKeyName = currentKeyData.KeyName;
            }

            // Checked before any text is written, so a Default key never shows stale panel text.
            string status = GetKeyStatusFromProfile(rawId);

            // 預設按鍵 (Default)：不顯示浮動框
            if (status == "Default")
            {
                HoverInfoPanel.Visibility = Visibility.Collapsed;
                return;
            }

            // Gates the visibility and positioning step at the end; only the branches below set
            // it.
            bool hasContent = false;

            // 設定按鍵名稱
            Hover_KeyName.Text = originKeyName;

            // 2. 根據類型設定詳細資訊
            if (status == "ComboKey")
            {
                // Stays "Fail" when the file is missing, the key is absent, the file no longer
                // says ComboKey, or no payload byte is found in ComboKeyMapping.
                string comboDesc = "Fail";
                try
                {
                    // Each hover re-reads and deserializes the whole profile file; nothing is
                    // cached between hovers.
                    int profileIdx = DataCenter._MainWindow.Device_Keyboard_Strike700.CurrentProfile;
                    string jsonPath = GetProfileJsonPath(profileIdx);
                    if (File.Exists(jsonPath))
                    {
                        string jsonContent = File.ReadAllText(jsonPath);
                        KeyboardProfile profile = JsonConvert.DeserializeObject<KeyboardProfile>(jsonContent);
                        // Example: rawId 0x1E gives "0x1E"; the case-insensitive match below also
                        // accepts "0x1e" in the file.
                        string targetTag = string.Format("0x{0:X2}", rawId);
                        // A null Keys list or a null HardwareID throws here; the catch below logs
                        // it and the default text is kept.
                        KeyUnit targetKey = profile.Keys.FirstOrDefault(k => k.HardwareID.Equals(targetTag, StringComparison.OrdinalIgnoreCase));

                        if (targetKey != null && targetKey.KeyStatus == "ComboKey" && targetKey.DataGroups != null && targetKey.DataGroups.Count > 0)
                        {
                            // Byte 0 of group 0 is skipped and bytes 1 to 3 hold up to three key
                            // raw IDs. For "00 E1 04 00" the loop visits E1, 04 and 00, and the
                            // trailing 00 is skipped as an empty slot.
                            string[] parts = targetKey.DataGroups[0].ToString().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                            List<string> comboKeyNames = new List<string>();

                            // 處理最多 3 顆 (Payload 1~3)
                            for (int i = 1; i < parts.Length && i < 4; i++)
                            {
                                // A part that is not valid hex throws here and ends the whole
                                // description in the catch, so the text stays "Fail".
                                byte rawIdPayload = Convert.ToByte(parts[i], 16);
                                if (rawIdPayload == 0) continue;
                                // RawIds and KeyNames are used as parallel arrays; an ID missing
                                // from RawIds is dropped without a message. Two found IDs give
                                // "name1 + name2".
                                int mapIdx = Array.IndexOf(ComboKeyMapping.RawIds, rawIdPayload);
                                if (mapIdx >= 0)
                                {
                                    comboKeyNames.Add(ComboKeyMapping.KeyNames[mapIdx]);
                                }
                            }

                            if (comboKeyNames.Count > 0)
                            {
                                comboDesc = string.Join(" + ", comboKeyNames);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    DataCenter._MainWindow.ErrorLogMessagePrint("Combo 解析失敗: " + ex.Message);
                }
                Hover_BindDesc.Text = comboDesc;
                hasContent = true;
            }
            else if (status == "Macro")
            {
                // Falls back to "Macro" when the resource is missing or is not a string.
                string macroName = Application.Current.TryFindResource("T_String_Macro_") as string ?? "Macro";
                try
                {
                    int profileIdx = DataCenter._MainWindow.Device_Keyboard_Strike700.CurrentProfile;
                    string jsonPath = GetProfileJsonPath(profileIdx);
                    if (File.Exists(jsonPath))
                    {
                        string jsonContent = File.ReadAllText(jsonPath);
                        KeyboardProfile profile = JsonConvert.DeserializeObject<KeyboardProfile>(jsonContent);
                        string targetTag = string.Format("0x{0:X2}", rawId);
                        KeyUnit targetKey = profile.Keys.FirstOrDefault(k => k.HardwareID.Equals(targetTag, StringComparison.OrdinalIgnoreCase));

                        if (targetKey != null && targetKey.DataGroups != null && targetKey.DataGroups.Count > 0)
                        {
                            // Byte 2 of group 0 is the macro's index in List_MacroDataProfile. For
                            // "09 00 03 00" it is 3. The leading 09 is the marker that
                            // IdentifyKeyStatus uses to report Macro.
                            string[] parts = targetKey.DataGroups[0].ToString().Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                            if (parts.Length >= 3)
                            {
                                int macroIndex = Convert.ToInt32(parts[2], 16);
                                // An index outside the list keeps the default name rather than
                                // throwing.
                                if (List_MacroDataProfile != null && macroIndex >= 0 && macroIndex < List_MacroDataProfile.Items.Count)
                                {
                                    object selectedMacro = List_MacroDataProfile.Items[macroIndex];
                                    // The list items are read as object, so the name comes through
                                    // reflection. An item without a Name property keeps the
                                    // default, and a null Name shows the fixed fallback text.
                                    var nameProp = selectedMacro.GetType().GetProperty("Name");
                                    if (nameProp != null)
                                    {
                                        macroName = nameProp.GetValue(selectedMacro)?.ToString() ?? "未命名巨集";
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    DataCenter._MainWindow.ErrorLogMessagePrint("Macro 解析失敗: " + ex.Message);
                }
                Hover_BindDesc.Text = macroName;
                hasContent = true;
            }
            else if (status == "FunctionKey")
            {
                string funcName = "未設定功能";
                try
                {
                    int profileIdx = DataCenter._MainWindow.Device_Keyboard_Strike700.CurrentProfile;
                    string jsonPath = GetProfileJsonPath(profileIdx);
                    if (File.Exists(jsonPath))
                    {
                        string jsonContent = File.ReadAllText(jsonPath);
                        KeyboardProfile profile = JsonConvert.DeserializeObject<KeyboardProfile>(jsonContent);
                        string targetTag = string.Format("0x{0:X2}", rawId);
                        KeyUnit targetKey = profile.Keys.FirstOrDefault(k => k.HardwareID.Equals(targetTag, StringComparison.OrdinalIgnoreCase));

                        if (targetKey != null && targetKey.DataGroups != null && targetKey.DataGroups.Count > 0)
                        {
                            string[] parts = targetKey.DataGroups[0].ToString().Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                            // Only an exact four-byte group is compared. "03 00 B6 00" becomes
                            // "0x03,0x00,0xB6,0x00", and the case-insensitive compare below
                            // tolerates lower-case hex in the file.
                            if (parts.Length == 4)
                            {
                                string key = "0x" + parts[0] + ",0x" + parts[1] + ",0x" + parts[2] + ",0x" + parts[3];
                                // RawTags and KeyNames are parallel arrays; the first matching tag
                                // wins, and with no match the "not set" text stays.
                                for (int i = 0; i < FunctionKeyMapping.RawTags.Length; i++)
                                {
                                    if (FunctionKeyMapping.RawTags[i].Equals(key, StringComparison.OrdinalIgnoreCase))
                                    {
                                        // 尋找對應化的 Application.Resources 文字
                                        string internalName = FunctionKeyMapping.KeyNames[i];
                                        // The KeyNames entry doubles as a resource key; a missing
                                        // or empty resource shows the internal name itself.
                                        string localized = Application.Current.TryFindResource(internalName) as string;
                                        funcName = !string.IsNullOrEmpty(localized) ? localized : internalName;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    DataCenter._MainWindow.ErrorLogMessagePrint("Function 解析失敗: " + ex.Message);
                }
                Hover_BindDesc.Text = funcName;
                hasContent = true;
            }
            else if (status == "Disable")
            {
                // Needs no file read, because the status alone says the key is disabled.
                Hover_BindDesc.Text = Application.Current.TryFindResource("T_String_Disable") as string ?? "Disable";
                hasContent = true;
            }
            else if (status == "SnapKey")
            {
                // Kept as the target name when no target is found, so the panel then reads "origin
                // / assign text".
                string snapTargetKeyName = (string)FindResource("T_String_STRIKE700_Mapping_Assign"); // 先給預設值
                try
                {
                    int profileIdx = DataCenter._MainWindow.Device_Keyboard_Strike700.CurrentProfile;
                    string jsonPath = GetProfileJsonPath(profileIdx);
                    if (File.Exists(jsonPath))
                    {
                        string jsonContent = File.ReadAllText(jsonPath);
                        KeyboardProfile profile = JsonConvert.DeserializeObject<KeyboardProfile>(jsonContent);
                        string targetTag = string.Format("0x{0:X2}", rawId);
                        KeyUnit targetKey = profile.Keys.FirstOrDefault(k => k.HardwareID.Equals(targetTag, StringComparison.OrdinalIgnoreCase));

                        // Snap-key data needs at least 14 groups. Group 13's first byte is the
                        // target raw ID, and "FF" (in any case, because of ToUpper) means no
                        // target.
                        if (targetKey != null && targetKey.DataGroups != null && targetKey.DataGroups.Count > 13)
                        {
                            // 第 14 組資料 (Index 13) 即為 Snap Key 順位 1 的目標按鍵映射
                            string[] parts = targetKey.DataGroups[13].ToString().Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                            if (parts.Length > 0 && parts[0].ToUpper() != "FF")
                            {
                                byte targetRawId = Convert.ToByte(parts[0], 16);
                                // Turns the target raw ID into a display name by scanning the
                                // key-mapping buttons' KeyItemData; a raw ID with no button keeps
                                // the default name.
                                foreach (var item in Group_Button_KeyMapping.Items)
                                {
                                    if (item is KeyItemData kd && kd.RawId == targetRawId)
                                    {
                                        snapTargetKeyName = kd.KeyName;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    DataCenter._MainWindow.ErrorLogMessagePrint("SnapKey 解析失敗: " + ex.Message);
                }

                // 覆蓋當前頂部的主控按鍵文字，直接重新組裝顯示為 Origin 跟 Target
                Hover_KeyName.Text = originKeyName + " / " + snapTargetKeyName;
                // The key-name line above replaces the plain name set earlier with "origin /
                // target". The description falls back to "SOCD" when the resource is missing.
                Hover_BindDesc.Text = Application.Current.TryFindResource("T_String_STRIKE700_Mapping_Snap_Key") as string ?? "SOCD";
                hasContent = true;
            }
            else if (status == "DKS")
            {
                // DKS, MT and TGL show fixed English text with no resource lookup and no file
                // read.
                Hover_BindDesc.Text = "Dynamic Key Stroke";
                hasContent = true;
            }
            else if (status == "MT")
            {
                Hover_BindDesc.Text = "Press & Click";
                hasContent = true;
            }
            else if (status == "TGL")
            {
                Hover_BindDesc.Text = "Toggle Switch";
                hasContent = true;
            }

            // 3. 計算位置與顯示
            if (hasContent)
            {
                // The panel must be visible and laid out before its ActualWidth and ActualHeight
                // are read. A collapsed element measures as zero, which would misplace it on its
                // first showing.
                HoverInfoPanel.Visibility = Visibility.Visible;
                HoverInfoPanel.UpdateLayout();
                // Gets the button's top-left corner in this control's coordinates;
                // TransformToAncestor throws if the button is not a visual descendant of this
                // control.
                Point positionInBase = rb.TransformToAncestor(this).Transform(new Point(0, 0));
                // Centres the panel over the button. Example: X 100, button width 40, panel width
                // 120 gives left 100 + 20 - 60 = 60. Top puts the panel's bottom edge 12 units
                // above the button, and the offset is applied through Margin.
                double left = positionInBase.X + (rb.ActualWidth / 2) - (HoverInfoPanel.ActualWidth / 2);
                double top = positionInBase.Y - HoverInfoPanel.ActualHeight - 12;
                HoverInfoPanel.Margin = new Thickness(left, top, 0, 0);
            }
        }

        /// <summary>
        /// Collapses the panel on every leave, whatever status the key had.
        /// </summary>
        private void RadioButton_MouseLeave(object sender, MouseEventArgs e)
        {
            // 滑鼠離開時隱藏任何跳窗
            HoverInfoPanel.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Maps a key position to the key code a Default key holds, which IdentifyKeyStatus expects
        /// at byte 2 of the primary group ("00 00 XX 00"). Positions not listed, such as 6, 10 or
        /// 12, return 0x00.
        /// </summary>
        public byte Defaultmap(byte MappingLocation)
        {
            switch (MappingLocation)
            {
                case 1:   return 0x29; // Esc 
                case 2:   return 0x2B; // Tab 
                case 3:   return 0x39; // CapsLock 
                case 4:   return 0xE1; // LeftShift
                case 5:   return 0xE0; // LeftCtl 
                case 7:   return 0x1E; // 1 
                case 8:   return 0x14; // Q 
                case 9:   return 0x04; // A 
                case 11:  return 0xE3; // LeftWin 
                case 13:  return 0x1F; // 2 
                case 14:  return 0x1A; // W 
                case 15:  return 0x16; // S 
                case 16:  return 0x1D; // Z 
                case 17:  return 0xE2; // LeftAlt 
                case 19:  return 0x20; // 3 
                case 20:  return 0x08; // E 
                case 21:  return 0x07; // D 
                case 22:  return 0x1B; // X 
                case 25:  return 0x21; // 4 
                case 26:  return 0x15; // R 
                case 27:  return 0x09; // F 
                case 28:  return 0x06; // C 
                case 31:  return 0x22; // 5 
                case 32:  return 0x17; // T 
                case 33:  return 0x0A; // G 
                case 34:  return 0x19; // V 
                case 37:  return 0x23; // 6 
                case 38:  return 0x1C; // Y 
                case 39:  return 0x0B; // H 
                case 40:  return 0x05; // B 
                case 41:  return 0x2C; // Space 
                case 43:  return 0x24; // 7 
                case 44:  return 0x18; // U 
                case 45:  return 0x0D; // J 
                case 46:  return 0x11; // N 
                case 49:  return 0x25; // 8 
                case 50:  return 0x0C; // I 
                case 51:  return 0x0E; // K 
                case 52:  return 0x10; // M 
                case 55:  return 0x26; // 9 
                case 56:  return 0x12; // O 
                case 57:  return 0x0F; // L 
                case 58:  return 0x36; // Comma 
                case 59:  return 0xE6; // RightAlt 
                case 61:  return 0x27; // 0 
                case 62:  return 0x13; // P 
                case 63:  return 0x33; // Semicolon
                case 64:  return 0x37; // Period 
                // Position 65 is 0x41, which IdentifyKeyStatus handles as a special case before
                // calling this method, so this entry does not affect that check.
                case 65:  return 0x00; // Fn 
                case 67:  return 0x2D; // Minus 
                case 68:  return 0x2F; // LeftBracket 
                case 69:  return 0x34; // Quote 
                case 70:  return 0x38; // Slash 
                case 73:  return 0x2E; // Equals 
                case 74:  return 0x30; // RightBracket 
                case 76:  return 0xE5; // RightShift 
                case 77:  return 0x50; // LeftArrow 
                case 79:  return 0x2A; // BackSpace 
                case 80:  return 0x31; // Backslash
                case 81:  return 0x28; // Enter 
                case 82:  return 0x52; // UpArrow 
                case 83:  return 0x51; // DownArrow 
                case 85:  return 0x4C; // Delete 
                case 86:  return 0x49; // Insert 
                case 87:  return 0x4B; // PageUp 
                case 88:  return 0x4E; // PageDown 
                case 89:  return 0x4F; // RigntArrow 
                default:  return 0x00;
            }
        }

        /// <summary>
        /// 透過解析第 5 個資料群組 (Index 4) 的指標與特徵，精準辨別映射類型
        /// </summary>
        private string IdentifyKeyStatus(List<string> dataGroups, byte mappingLocation)
        {
            // Returns "Unknown" when there are fewer than five groups; RadioButton_MouseEnter has
            // no branch for it, so no panel appears.
            if (dataGroups == null || dataGroups.Count < 5) return "Unknown";

            string rawData = dataGroups[4].Trim();
            // The pointer is the first byte of group 4, and an empty group counts as 0. Non-hex
            // text throws, and with no catch in this method the exception reaches the caller.
            byte pointer = string.IsNullOrEmpty(rawData) ? (byte)0 : Convert.ToByte(rawData.Split(' ')[0], 16);

            // 1. 功能指派指標判定 (0x02 DKS, 0x03 MT, 0x04/0x05 TGL, 0x07 SnapKey)
            // 如果最高位元有 1 (0x80)，代表 Shift 保護啟用，需先剝離後再比對系統功能
            byte baseType = (byte)(pointer & 0x7F);

            // These pointer checks come first, so DKS, MT, TGL and SnapKey win whatever groups 0
            // to 3 hold. Example: pointer 0x82 masks to 0x02 and gives DKS, and 0x87 gives
            // SnapKey.
            if (baseType == 0x02) return "DKS";
            if (baseType == 0x03) return "MT";
            if (baseType == 0x04 || baseType == 0x05) return "TGL";
            if (baseType == 0x07) return "SnapKey";

            // 2. 檢查是否為 Disable (完全無指派、無組合鍵與無巨集，全為 00)
            string pKey = dataGroups[0].ToUpper().Trim();
            // Comparisons are exact text matches after ToUpper and Trim, so a group written with
            // extra inner spaces never equals zeroStr or a table entry.
            string comboK = dataGroups[1].ToUpper().Trim();
            string seqK = dataGroups[2].ToUpper().Trim();
            string overK = dataGroups[3].ToUpper().Trim();
            string zeroStr = "00 00 00 00";

            // Tested before Default. A position whose default code is 0x00, such as an unlisted
            // position, therefore reports Disable even when it holds its default.
            if (pKey == zeroStr && comboK == zeroStr && seqK == zeroStr && overK == zeroStr)
                return "Disable";

            // 3. 檢查是否為 Macro 巨集 (Primary Key 指標為 0x09 開頭)
            if (pKey.StartsWith("09")) return "Macro";

            // 4. 檢查是否為標準 Default 默認按鍵 (對比預設指派表)
            if (mappingLocation == 0x47) // Fn0 特殊 Fn Key (44 A2 + Shift)
            {
                // Position 0x47 (71) counts as Default only with primary "0A 18 00 00" and the
                // other three groups all zero.
                if (pKey == "0A 18 00 00" && comboK == zeroStr && seqK == zeroStr && overK == zeroStr)
                    return "Default";
            }
            else if (mappingLocation == 0x41) // Fn1 特殊 Fn Key (44 D1 + Shift)
            {
                // Position 0x41 (65) is Default with primary "0A 01 00 00". The same text is the
                // F1 entry of the function table, so at any other position that primary reports
                // FunctionKey instead.
                if (pKey == "0A 01 00 00" && comboK == zeroStr && seqK == zeroStr && overK == zeroStr)
                    return "Default";
            }
            else
            {
                // Example: position 9 gives 0x04, so the expected primary is "00 00 04 00".
                byte standardVk = Defaultmap(mappingLocation);

                // 🌟 其他一般常規按鍵，檢查 Primary Key 是否為該位置的預設鍵碼
                string expectedKey = $"00 00 {standardVk:X2} 00".ToUpper();
                // Any non-zero combo, sequence or override group stops the key from being Default,
                // even when the primary matches.
                if (pKey == expectedKey && comboK == zeroStr && seqK == zeroStr && overK == zeroStr)
                {
                    return "Default";
                }
            }

            // 6. 🌟 功能型按鍵判定：若 Primary Key 配置了系統 F1~F24 專用功能傳值（部分機種使用波浪號 0x35），精準判定為 FunctionKey
            string[] funcPrimaryKeys = new string[] {
            "0A 01 00 00", // F1
            "03 00 B6 00", // F2
            "03 00 B5 00", // F3
            "03 00 B7 00", // F4
            "03 00 CD 00", // F5
            "03 00 E2 00", // F6
            "03 00 E9 00", // F7
            "03 00 EA 00", // F8
            "03 00 83 01", // F9
            "03 00 92 01", // F10
            "03 00 8A 01", // F11
            "03 00 94 01", // F12
            "03 00 21 02", // F13
            "03 00 23 02", // F14
            "03 00 6F 00", // F15
            "03 00 70 00", // F16
            "03 00 27 02", // F24
            "00 00 E3 2E", // F17 兼容波浪號 0x35 組態
            "00 00 E3 2D", // F18 兼容波浪號 0x35 組態
            "06 80 00 00", // 影片 (Video)
            "01 00 F1 00", // 開啟 5x3 (Item Explorer)
            "01 00 F0 00", // 開啟 5x4 (Item Explorer)
            "01 00 F2 00", // 開 /關 滑鼠燈 (Crosshair)
            "01 00 F5 01", // 光影效果增強
            "01 00 F5 FF", // 光影效果-10
            "01 00 F4 00", // 器械選單
            "01 00 F3 00"  // 配置檔案 1/2/3
        };

            // Exact text lookup of the primary group in the table above. Anything still unmatched
            // falls to ComboKey, including a plain key moved to another position, such as "00 00
            // 04 00" held at position 8.
            if (funcPrimaryKeys.Contains(pKey))
                return "FunctionKey";

            // 5. 其餘非空之配置，判定為組合鍵單一綁定
            return "ComboKey";
        }

        #region 單一鍵

        /// <summary>
        /// Rewrites the combo buffer picked by ComboKey_Index from the checkboxes ticked now.
        /// Indexes 0 to 7 cover the single-key, DKS, MT and TGL buffers.
        /// </summary>
        private void CheckBox_ComboKey_Select(object sender, RoutedEventArgs e)
        {
            CheckBox triggerCheckBox = sender as CheckBox;
            if (triggerCheckBox == null) return;

            // 獲取當前面板上所有勾選的按鍵 ID
            List<byte> selectedSortedKeys = GetComboSelectedKeys();

            // 啟用設定按鈕
            SetKeyMapping.IsEnabled = selectedSortedKeys.Count > 0;

            // 🌟 第 4 顆防護：若超過 3 顆，直接將當前勾選撤銷（拒絕互動）
            if (selectedSortedKeys.Count > 3)
            {
                // Unticking the checkbox that was just ticked rejects a fourth key. SetKeyMapping
                // was enabled above from the count of four, before this limit check ran.
                triggerCheckBox.IsChecked = false;
                return;
            }

            byte[] targetBuffer = null;
            // An index outside 0 to 7 returns without touching any buffer.
            switch (DataCenter._MainWindow.Device_Keyboard_Strike700.ComboKey_Index)
            {
                case 0: targetBuffer = DataCenter._MainWindow.Device_Keyboard_Strike700.ComboKey; break;
                case 1: targetBuffer = DataCenter._MainWindow.Device_Keyboard_Strike700.ComboKey_DKS1; break;
                case 2: targetBuffer = DataCenter._MainWindow.Device_Keyboard_Strike700.ComboKey_DKS2; break;
                case 3: targetBuffer = DataCenter._MainWindow.Device_Keyboard_Strike700.ComboKey_DKS3; break;
                case 4: targetBuffer = DataCenter._MainWindow.Device_Keyboard_Strike700.ComboKey_DKS4; break;
                case 5: targetBuffer = DataCenter._MainWindow.Device_Keyboard_Strike700.ComboKey_MT1; break;
                case 6: targetBuffer = DataCenter._MainWindow.Device_Keyboard_Strike700.ComboKey_MT2; break;
                case 7: targetBuffer = DataCenter._MainWindow.Device_Keyboard_Strike700.ComboKey_TGL; break;
                default: return;
            }

            if (targetBuffer != null)
            {
                // The buffer is cleared and refilled from index 1, so byte 0 is always left as 0.
                // Example: selection [0x04, 0xE1] in a four-byte buffer gives {00, 04, E1, 00}.
                // The length guard drops keys that do not fit.
                Array.Clear(targetBuffer, 0, targetBuffer.Length);
                for (int i = 0; i < selectedSortedKeys.Count; i++)
                {
                    if (i + 1 < targetBuffer.Length)
                    {
                        targetBuffer[i + 1] = selectedSortedKeys[i];
                    }
                }
            }

        }

        #endregion

        #region DKS

        /// <summary>
        /// Same write pattern as the single-key handler, but only DKS slots 1 to 4 are accepted.
        /// Update_DKS_Display runs only after a write, not on the over-limit or unknown-index
        /// returns.
        /// </summary>
        private void CheckBox_DKS_Select(object sender, RoutedEventArgs e)
        {
            CheckBox triggerCheckBox = sender as CheckBox;
            if (triggerCheckBox == null) return;

            List<byte> selectedRawIds = GetDKSSelectedKeys();

            // 防護機制：防止選取超過 3 顆
            if (selectedRawIds.Count > 3)
            {
                triggerCheckBox.IsChecked = false;
                return;
            }

            byte[] targetBuffer = null;
            switch (DataCenter._MainWindow.Device_Keyboard_Strike700.ComboKey_Index)
            {
                case 1: targetBuffer = DataCenter._MainWindow.Device_Keyboard_Strike700.ComboKey_DKS1; break;
                case 2: targetBuffer = DataCenter._MainWindow.Device_Keyboard_Strike700.ComboKey_DKS2; break;
                case 3: targetBuffer = DataCenter._MainWindow.Device_Keyboard_Strike700.ComboKey_DKS3; break;
                case 4: targetBuffer = DataCenter._MainWindow.Device_Keyboard_Strike700.ComboKey_DKS4; break;
                default: return;
            }

            if (targetBuffer != null)
            {
                Array.Clear(targetBuffer, 0, targetBuffer.Length);
                for (int i = 0; i < selectedRawIds.Count; i++)
                {
                    if (i + 1 < targetBuffer.Length)
                    {
                        targetBuffer[i + 1] = selectedRawIds[i];
                    }
                }
            }

            Update_DKS_Display();
        }

        #endregion

        #region MT

        /// <summary>
        /// Writes the MT slot picked by ComboKey_Index (5 or 6). An empty selection sets that
        /// slot's buffer to null instead of zeroing it. Update_MT_Display runs on every path except
        /// the over-limit return.
        /// </summary>
        private void CheckBox_MT_Select(object sender, RoutedEventArgs e)
        {
            CheckBox triggerCheckBox = sender as CheckBox;
            if (triggerCheckBox == null) return;

            List<byte> selectedRawIds = GetMTSelectedKeys();

            // 防護機制：最多 3 顆
            if (selectedRawIds.Count > 3)
            {
                triggerCheckBox.IsChecked = false;
                return;
            }

            byte selectedIndex = DataCenter._MainWindow.Device_Keyboard_Strike700.ComboKey_Index;
            byte[] targetBuffer = null;

            // 當未選取任何按鍵時，清除緩衝區指標供判定 Disable
            if (selectedRawIds.Count == 0)
            {
                switch (selectedIndex)
                {
                    // After this line, readers of ComboKey_MT1 and ComboKey_MT2 must allow for
                    // null.
                    case 5: DataCenter._MainWindow.Device_Keyboard_Strike700.ComboKey_MT1 = null; break;
                    case 6: DataCenter._MainWindow.Device_Keyboard_Strike700.ComboKey_MT2 = null; break;
                }
            }
            else
            {
                switch (selectedIndex)
                {
                    case 5:
                        // The buffer is created on demand as four bytes, which holds byte 0 plus
                        // up to three key IDs.
                        if (DataCenter._MainWindow.Device_Keyboard_Strike700.ComboKey_MT1 == null)
                            DataCenter._MainWindow.Device_Keyboard_Strike700.ComboKey_MT1 = new byte[4];
                        targetBuffer = DataCenter._MainWindow.Device_Keyboard_Strike700.ComboKey_MT1;
                        break;
                    case 6:
                        if (DataCenter._MainWindow.Device_Keyboard_Strike700.ComboKey_MT2 == null)
                            DataCenter._MainWindow.Device_Keyboard_Strike700.ComboKey_MT2 = new byte[4];
                        targetBuffer = DataCenter._MainWindow.Device_Keyboard_Strike700.ComboKey_MT2;
                        break;
                }

                if (targetBuffer != null)
                {
                    Array.Clear(targetBuffer, 0, targetBuffer.Length);
                    for (int i = 0; i < selectedRawIds.Count; i++)
                    {
                        if (i + 1 < targetBuffer.Length)
                        {
                            targetBuffer[i + 1] = selectedRawIds[i];
                        }
                    }
                }
            }

            Update_MT_Display();
        }

        #endregion

        #region TGL

        /// <summary>
        /// Always writes ComboKey_TGL, whatever ComboKey_Index is. It then makes the TGL assign
        /// radio selected and current, and refreshes the TGL display.
        /// </summary>
        private void CheckBox_TGL_Select(object sender, RoutedEventArgs e)
        {
            CheckBox triggerCheckBox = sender as CheckBox;
            if (triggerCheckBox == null) return;

            // 取得目前勾選的按鍵組合
            List<byte> selectedSortedKeys = GetTGLSelectedKeys();

            // 防護機制：最多 3 顆
            if (selectedSortedKeys.Count > 3)
            {
                triggerCheckBox.IsChecked = false;
                return;
            }

            // A null TGL buffer skips the write, but the radio and display steps below still run.
            byte[] targetBuffer = DataCenter._MainWindow.Device_Keyboard_Strike700.ComboKey_TGL;
            if (targetBuffer != null)
            {
                Array.Clear(targetBuffer, 0, targetBuffer.Length);
                for (int i = 0; i < selectedSortedKeys.Count; i++)
                {
                    if (i + 1 < targetBuffer.Length)
                    {
                        targetBuffer[i + 1] = selectedSortedKeys[i];
                    }
                }
            }

            if (RB_TGL_Assign != null)
            {
                RB_TGL_Assign.IsEnabled = true;                // 解除 UI 鎖定
                RB_TGL_Assign.IsChecked = true;               // 強制選中 TGL 指派按鍵
                // Setting IsChecked in code does not raise Click, so the handler is called
                // directly to set ComboKey_Index from RB_TGL_Assign's Tag.
                RadioButton_TGL_Click(RB_TGL_Assign, null);   // 🌟 立即觸發切換，確保 ComboKeyIndex 依 TGL 指派按鍵更新
            }

            Update_TGL_Display();
        }
        #endregion

        #region RadioButton DKS

        /// <summary>
        /// The slot number comes from the radio's Tag, and a non-numeric Tag makes int.Parse throw.
        /// The index is stored before RefreshDKSUI, so the refresh reads the newly chosen slot.
        /// </summary>
        private void RadioButton_DKS_Click(object sender, RoutedEventArgs e)
        {
            if (sender is RadioButton rb && rb.Tag != null)
            {
                int profileIndex = int.Parse(rb.Tag.ToString());
                DataCenter._MainWindow.Device_Keyboard_Strike700.ComboKey_Index = (byte)profileIndex;
                RefreshDKSUI();

                if (DKSKeys_Extended_ItemsControl != null)
                    DKSKeys_Basic_ItemsControl.IsEnabled = true;

                if (DKSKeys_Extended_ItemsControl != null)
                    DKSKeys_Extended_ItemsControl.IsEnabled = true;
            }
        }

        #endregion

        #region RadioButton MT

        /// <summary>
        /// Same as the DKS radio: the index is stored first, then RefreshMTUI runs and the MT key
        /// lists are enabled.
        /// </summary>
        private void RadioButton_MT_Click(object sender, RoutedEventArgs e)
        {
            if (sender is RadioButton rb && rb.Tag != null)
            {
                int profileIndex = int.Parse(rb.Tag.ToString());
                DataCenter._MainWindow.Device_Keyboard_Strike700.ComboKey_Index = (byte)profileIndex;
                RefreshMTUI();

                if (MTKeys_Extended_ItemsControl != null)
                    MTKeys_Basic_ItemsControl.IsEnabled = true;

                if (MTKeys_Extended_ItemsControl != null)
                    MTKeys_Extended_ItemsControl.IsEnabled = true;
            }
        }

        #endregion

        #region RadioButton TGL

        /// <summary>
        /// Only records the chosen TGL slot in ComboKey_Index; nothing is refreshed or enabled
        /// here.
        /// </summary>
        private void RadioButton_TGL_Click(object sender, RoutedEventArgs e)
        {
            if (sender is RadioButton rb && rb.Tag != null)
            {
                int profileIndex = int.Parse(rb.Tag.ToString());
                DataCenter._MainWindow.Device_Keyboard_Strike700.ComboKey_Index = (byte)profileIndex;
            }
        }

        /// <summary>
        /// Stores the Tag in TGL_Mode, not ComboKey_Index, then enables the TGL key lists.
        /// </summary>
        private void RadioButton_TGL_Mode_Click(object sender, RoutedEventArgs e)
        {
            if (sender is RadioButton rb && rb.Tag != null)
            {
                int profileIndex = int.Parse(rb.Tag.ToString());
                DataCenter._MainWindow.Device_Keyboard_Strike700.TGL_Mode = (byte)profileIndex;

                if (TGLKeys_Extended_ItemsControl != null)
                    TGLKeys_Basic_ItemsControl.IsEnabled = true;

                if (TGLKeys_Extended_ItemsControl != null)
                    TGLKeys_Extended_ItemsControl.IsEnabled = true;
            }
        }

        #endregion

        #region LoadComboDataToUI

        /// <summary>
        /// Restores the combo checkboxes for the key at MappingLocation. It reads group 0 from the
        /// profile JSON, puts its four bytes back into ComboKey, ticks the checkboxes whose RawId
        /// appears in bytes 1 to 3, and enables SetKeyMapping only when something ends up ticked.
        /// </summary>
        private void LoadComboDataToUI()
        {
            byte targetKeyMappingID = DataCenter._MainWindow.Device_Keyboard_Strike700.MappingLocation;
            List<byte> targetVirtualKeys = new List<byte>();

            // 🌟 通用掃描輔助函式
            void UpdateCheckBoxes(ItemsControl itemsControl)
            {
                // The local function reads targetVirtualKeys as captured state, so it must run
                // after the parse step below.
                if (itemsControl == null) return;
                // Forces item containers to be generated; ContainerFromItem returns null for items
                // without a container, and such items would be skipped.
                itemsControl.UpdateLayout();
                foreach (var item in itemsControl.Items)
                {
                    if (itemsControl.ItemContainerGenerator.ContainerFromItem(item) is ContentPresenter container)
                    {
                        if (VisualTreeHelper.GetChild(container, 0) is CheckBox cb)
                        {
                            // Every checkbox is cleared first, so boxes ticked for the previously
                            // edited key do not carry over.
                            cb.IsChecked = false; // 讀取前先全部重置
                            if (item is ComboKeyItem c && targetVirtualKeys.Contains(c.RawId))
                            {
                                cb.IsChecked = true;
                            }
                        }
                    }
                }
            }

            // 1. 透過 MappingLocation 精準找回並解析 JSON 緩衝區
            try
            {
                int profileIndex = DataCenter._MainWindow.Device_Keyboard_Strike700.CurrentProfile;
                string jsonPath = GetProfileJsonPath(profileIndex);
                if (File.Exists(jsonPath))
                {
                    string jsonContent = File.ReadAllText(jsonPath);
                    KeyboardProfile profile = JsonConvert.DeserializeObject<KeyboardProfile>(jsonContent);
                    string targetTag = string.Format("0x{0:X2}", targetKeyMappingID);
                    KeyUnit targetKey = profile.Keys.FirstOrDefault(k => k.HardwareID.Equals(targetTag, StringComparison.OrdinalIgnoreCase));

                    if (targetKey != null && targetKey.DataGroups != null && targetKey.DataGroups.Count > 0)
                    {
                        string[] parts = targetKey.DataGroups[0].ToString().Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                        if (parts.Length >= 4)
                        {
                            // 🌟 將 JSON 檔案中的組合鍵 4 Bytes 重新寫回全域變數陣列，恢復 UI 狀態能夠存取的正確緩衝區
                            try
                            {
                                // Assigns a new array to ComboKey rather than filling the existing
                                // one. If any part fails to parse, the empty catch leaves the old
                                // ComboKey in place.
                                byte[] comboBuffer = new byte[4];
                                comboBuffer[0] = Convert.ToByte(parts[0], 16);
                                comboBuffer[1] = Convert.ToByte(parts[1], 16);
                                comboBuffer[2] = Convert.ToByte(parts[2], 16);
                                comboBuffer[3] = Convert.ToByte(parts[3], 16);

                                DataCenter._MainWindow.Device_Keyboard_Strike700.ComboKey = comboBuffer;
                            }
                            catch { }
                        }

                        // 解析 Index 1 ~ 3 內部的有效按鍵組合
                        for (int i = 1; i < parts.Length && i < 4; i++)
                        {
                            try
                            {
                                // Each byte is parsed on its own: a bad part is skipped, and 0
                                // marks an empty slot. This loop also runs when group 0 has fewer
                                // than four parts.
                                byte id = Convert.ToByte(parts[i], 16);
                                if (id != 0) targetVirtualKeys.Add(id);
                            }
                            catch { }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint("讀取 ComboKey JSON 失敗: " + ex.Message);
            }

            // 2. 輪詢兩組控制項完成打勾
            UpdateCheckBoxes(ComboKeys_Basic_ItemsControl);
            UpdateCheckBoxes(ComboKeys_Extended_ItemsControl);

            // 🌟 3. 重新計算勾選項，安全啟用 SetKeyMapping 按鈕
            List<string> activeComboNames = new List<string>();

            // Recounts ticked boxes in both lists after the update; only the count is used, to
            // enable SetKeyMapping.
            if (ComboKeys_Basic_ItemsControl != null)
            {
                foreach (var item in ComboKeys_Basic_ItemsControl.Items)
                {
                    if (ComboKeys_Basic_ItemsControl.ItemContainerGenerator.ContainerFromItem(item) is ContentPresenter container)
                    {
                        if (VisualTreeHelper.GetChild(container, 0) is CheckBox cb && cb.IsChecked == true)
                            activeComboNames.Add(((ComboKeyItem)item).KeyName);
                    }
                }
            }
            if (ComboKeys_Extended_ItemsControl != null)
            {
                foreach (var item in ComboKeys_Extended_ItemsControl.Items)
                {
                    if (ComboKeys_Extended_ItemsControl.ItemContainerGenerator.ContainerFromItem(item) is ContentPresenter container)
                    {
                        if (VisualTreeHelper.GetChild(container, 0) is CheckBox cb && cb.IsChecked == true)
                            activeComboNames.Add(((ComboKeyItem)item).KeyName);
                    }
                }
            }

            if (SetKeyMapping != null)
            {
                SetKeyMapping.IsEnabled = activeComboNames.Count > 0; // 🌟 讀取完成後，安全啟用按鈕
            }
        }

        #endregion

        #region LoadMacroDataToUI

        /// <summary>
        /// Restores the macro selection for the key at MappingLocation from byte 2 of group 0. The
        /// index stays -1 when the file or key is missing or parsing fails, and the list selection
        /// is cleared in that case.
        /// </summary>
        private void LoadMacroDataToUI()
        {
            byte targetKeyMappingID = DataCenter._MainWindow.Device_Keyboard_Strike700.MappingLocation;
            int storedMacroIndex = -1;

            // 1. 解析十四段指派資料中的索引位置 (讀取 DataGroups[0] 的 Index 2)
            try
            {
                int profileIndex = DataCenter._MainWindow.Device_Keyboard_Strike700.CurrentProfile;
                string jsonPath = GetProfileJsonPath(profileIndex);
                if (File.Exists(jsonPath))
                {
                    string jsonContent = File.ReadAllText(jsonPath);
                    KeyboardProfile profile = JsonConvert.DeserializeObject<KeyboardProfile>(jsonContent);
                    string targetTag = string.Format("0x{0:X2}", targetKeyMappingID);
                    KeyUnit targetKey = profile.Keys.FirstOrDefault(k => k.HardwareID.Equals(targetTag, StringComparison.OrdinalIgnoreCase));

                    if (targetKey != null && targetKey.DataGroups != null && targetKey.DataGroups.Count > 0)
                    {
                        string[] parts = targetKey.DataGroups[0].ToString().Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                        if (parts.Length >= 3)
                        {
                            // Example: "09 00 05 00" gives 5. The byte is read without checking
                            // that the key's status is Macro.
                            storedMacroIndex = Convert.ToInt32(parts[2], 16);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint("讀取 Macro JSON 失敗: " + ex.Message);
            }

            // 2. 依據檔案索引，精準勾選左側 List_MacroDataProfile 清單
            if (List_MacroDataProfile != null)
            {
                // 安全防護：確認索引值在清單合法範圍內
                if (storedMacroIndex >= 0 && storedMacroIndex < List_MacroDataProfile.Items.Count)
                {
                    List_MacroDataProfile.SelectedIndex = storedMacroIndex;
                }
                else
                {
                    List_MacroDataProfile.SelectedIndex = -1; // 若無綁定資料則保持清空未選取狀態
                }
            }

            // 🌟 僅在左側清單已選取巨集時啟用設定按鈕
            if (SetKeyMapping != null)
            {
                // Enabled only while a macro is selected, which after an out-of-range or missing
                // index is never the case.
                SetKeyMapping.IsEnabled = List_MacroDataProfile != null && List_MacroDataProfile.SelectedIndex != -1;
            }
        }

        #endregion
    }
}
