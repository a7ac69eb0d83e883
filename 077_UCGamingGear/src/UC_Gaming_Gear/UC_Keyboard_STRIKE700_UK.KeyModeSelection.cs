/*
 * Shows a popup above a hovered key that describes its current binding, classifies a key's saved
 * hex data groups into a status string, and handles check boxes that copy up to three selected key
 * ids into byte arrays on the device object. It also fills the combo and macro selectors from the
 * saved profile JSON. Each profile read deserializes the JSON file for the device's CurrentProfile
 * and finds the key by a HardwareID of the form "0xNN". The device object reached through
 * DataCenter._MainWindow holds the shared state: MappingLocation, ComboKey_Index, TGL_Mode and the
 * ComboKey arrays. The radio-button handlers set ComboKey_Index, and the check-box handlers then
 * use that index to choose which array to write.
 */
using HidSharp;
using Newtonsoft.Json;
using RawInput_dll;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace UC_Gaming_Gear
{
    /// <summary>
    /// UC_Keyboard_STRIKE700_UK.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Keyboard_STRIKE700_UK : UserControl
    {
        /// <summary>
        /// Builds the hover popup from the saved profile, not from unsaved UI state.
        /// GetKeyStatusFromProfile picks the branch, and each branch that needs details reads and
        /// deserializes the profile file again, so every hover costs a file read.
        /// </summary>
        private void RadioButton_MouseEnter(object sender, MouseEventArgs e)
        {
            RadioButton rb = sender as RadioButton;
            if (rb == null || rb.Tag == null) return;

            // This unboxing cast needs Tag to hold a boxed byte; any other type, even an int of
            // the same value, throws InvalidCastException.
            byte rawId = (byte)rb.Tag;

            // 1. 解析按鍵名稱 (Keyboard / Numpad)
            string keyName = (string)this.FindResource("T_String_STRIKE700_Mapping_Assign");
            KeyItemData_UK keyData = rb.DataContext as KeyItemData_UK;
            // The placeholder resource text stays only when the button's DataContext is not a
            // KeyItemData_UK.
            if (keyData != null) keyName = keyData.KeyName;

            // 2. 解析綁定狀態與值
            string status = GetKeyStatusFromProfile(rawId);

            // 預設狀態不顯示
            if (status == "Default")
            {
                // Default bindings get no popup, and the method returns before the popup text is
                // changed.
                HoverInfoPanel.Visibility = Visibility.Hidden;
                return;
            }

            // hasData stays false for any status not matched below, such as "Unknown"; the panel's
            // visibility is then left as it was.
            bool hasData = false;
            Hover_KeyName.Text = keyName;

            if (status == "ComboKey")
            {
                // "Fail" is shown when the file is missing, the key isn't found, parsing throws,
                // or none of the three ids maps to a known name.
                string comboDesc = "Fail";
                try
                {
                    int profileIndex = DataCenter._MainWindow.Device_Keyboard_Strike700.CurrentProfile;
                    string profileFile = GetProfileJsonPath(profileIndex);
                    if (File.Exists(profileFile))
                    {
                        KeyboardProfile profile = JsonConvert.DeserializeObject<KeyboardProfile>(File.ReadAllText(profileFile));
                        // The key is matched by HardwareID text built from the raw id: rawId 9
                        // gives "0x09", compared case-insensitively.
                        KeyUnit key = profile.Keys.FirstOrDefault(k => k.HardwareID.Equals($"0x{rawId:X2}", StringComparison.OrdinalIgnoreCase));

                        if (key != null && key.KeyStatus == "ComboKey" && key.DataGroups != null && key.DataGroups.Count > 0)
                        {
                            // Splits the first data group into tokens. Token 0 is skipped, and
                            // tokens 1 to 3 hold the combo key ids, the same positions the
                            // check-box handlers write from index 1.
                            string[] bytes = key.DataGroups[0].ToString().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                            List<string> comboNames = new List<string>();

                            // Example: "00 E0 04 00" yields 0xE0 and 0x04, and the trailing 00 is
                            // skipped. Each id is looked up in ComboKeyMapping_UK.RawIds, and the
                            // name at the same index in KeyNames is kept, so two names are joined
                            // with " + ". A non-hex token throws, is logged, and leaves "Fail".
                            for (int i = 1; i < bytes.Length && i < 4; i++)
                            {
                                byte b = Convert.ToByte(bytes[i], 16);
                                if (b != 0)
                                {
                                    int idx = Array.IndexOf(ComboKeyMapping_UK.RawIds, b);
                                    if (idx >= 0) comboNames.Add(ComboKeyMapping_UK.KeyNames[idx]);
                                }
                            }

                            if (comboNames.Count > 0) comboDesc = string.Join(" + ", comboNames);
                        }
                    }
                }
                catch (Exception ex) { DataCenter._MainWindow.ErrorLogMessagePrint("Combo 解析失敗: " + ex.Message); }

                Hover_BindDesc.Text = comboDesc;
                hasData = true;
            }
            else if (status == "Macro")
            {
                // Starts from the localized "Macro" string, or the literal "Macro" when the
                // resource is absent; this text stays unless a named macro is found.
                string fallbackMacro = (Application.Current.TryFindResource("T_String_Macro_") as string) ?? "Macro";
                try
                {
                    int profileIndex = DataCenter._MainWindow.Device_Keyboard_Strike700.CurrentProfile;
                    string profileFile = GetProfileJsonPath(profileIndex);
                    if (File.Exists(profileFile))
                    {
                        KeyboardProfile profile = JsonConvert.DeserializeObject<KeyboardProfile>(File.ReadAllText(profileFile));
                        KeyUnit key = profile.Keys.FirstOrDefault(k => k.HardwareID.Equals($"0x{rawId:X2}", StringComparison.OrdinalIgnoreCase));

                        if (key != null && key.DataGroups != null && key.DataGroups.Count > 0)
                        {
                            string[] bytes = key.DataGroups[0].ToString().Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                            if (bytes.Length >= 3)
                            {
                                // The third token, read as hex, is the macro's position in
                                // List_MacroDataProfile: "09 00 0A 00" gives index 10. Indexes
                                // outside the list keep the fallback text.
                                int macroIdx = Convert.ToInt32(bytes[2], 16);
                                if (List_MacroDataProfile != null && macroIdx >= 0 && macroIdx < List_MacroDataProfile.Items.Count)
                                {
                                    object macroItem = List_MacroDataProfile.Items[macroIdx];
                                    // The item's type isn't fixed here, so its Name property is
                                    // read by reflection. Items without that property keep the
                                    // fallback, and a null Name shows the unnamed-macro text.
                                    PropertyInfo nameProp = macroItem.GetType().GetProperty("Name");
                                    if (nameProp != null)
                                    {
                                        fallbackMacro = nameProp.GetValue(macroItem)?.ToString() ?? "未命名巨集";
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception ex) { DataCenter._MainWindow.ErrorLogMessagePrint("Macro 解析失敗: " + ex.Message); }

                Hover_BindDesc.Text = fallbackMacro;
                hasData = true;
            }
            else if (status == "FunctionKey")
            {
                string fallbackKey = "未設定功能";
                try
                {
                    int profileIndex = DataCenter._MainWindow.Device_Keyboard_Strike700.CurrentProfile;
                    string profileFile = GetProfileJsonPath(profileIndex);
                    if (File.Exists(profileFile))
                    {
                        KeyboardProfile profile = JsonConvert.DeserializeObject<KeyboardProfile>(File.ReadAllText(profileFile));
                        KeyUnit key = profile.Keys.FirstOrDefault(k => k.HardwareID.Equals($"0x{rawId:X2}", StringComparison.OrdinalIgnoreCase));

                        if (key != null && key.DataGroups != null && key.DataGroups.Count > 0)
                        {
                            string[] bytes = key.DataGroups[0].ToString().Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                            // Only a first group of exactly four tokens is matched against the
                            // function table.
                            if (bytes.Length == 4)
                            {
                                // Rebuilds the format used by FunctionKeyMapping.RawTags, so "03
                                // 00 B6 00" becomes "0x03,0x00,0xB6,0x00". RawTags and KeyNames
                                // are parallel arrays read at the same index i.
                                string fullTag = "0x" + bytes[0] + ",0x" + bytes[1] + ",0x" + bytes[2] + ",0x" + bytes[3];
                                for (int i = 0; i < FunctionKeyMapping.RawTags.Length; i++)
                                {
                                    if (FunctionKeyMapping.RawTags[i].Equals(fullTag, StringComparison.OrdinalIgnoreCase))
                                    {
                                        string resKey = FunctionKeyMapping.KeyNames[i];
                                        string resVal = Application.Current.TryFindResource(resKey) as string;
                                        // KeyNames holds resource keys. The localized string is
                                        // shown when found and non-empty; otherwise the key itself
                                        // is shown.
                                        fallbackKey = !string.IsNullOrEmpty(resVal) ? resVal : resKey;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception ex) { DataCenter._MainWindow.ErrorLogMessagePrint("Function 解析失敗: " + ex.Message); }

                Hover_BindDesc.Text = fallbackKey;
                hasData = true;
            }
            else if (status == "Disable")
            {
                Hover_BindDesc.Text = (Application.Current.TryFindResource("T_String_Disable") as string) ?? "Disable";
                hasData = true;
            }
            else if (status == "SnapKey")
            {
                // FindResource throws when the resource is missing, unlike TryFindResource, and
                // this call sits outside the try block.
                string snapTargetName = (string)this.FindResource("T_String_STRIKE700_Mapping_Assign");
                try
                {
                    int profileIndex = DataCenter._MainWindow.Device_Keyboard_Strike700.CurrentProfile;
                    string profileFile = GetProfileJsonPath(profileIndex);
                    if (File.Exists(profileFile))
                    {
                        KeyboardProfile profile = JsonConvert.DeserializeObject<KeyboardProfile>(File.ReadAllText(profileFile));
                        KeyUnit key = profile.Keys.FirstOrDefault(k => k.HardwareID.Equals($"0x{rawId:X2}", StringComparison.OrdinalIgnoreCase));

                        // DataGroups[13] 是 LayerControl01 (SnapKey 目標鍵)
                        if (key != null && key.DataGroups != null && key.DataGroups.Count > 13)
                        {
                            string[] snapBytes = key.DataGroups[13].ToString().Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                            if (snapBytes.Length >= 1 && snapBytes[0].ToUpper() != "FF")
                            {
                                byte targetRawId = Convert.ToByte(snapBytes[0], 16);
                                // 反查目標按鍵名稱
                                foreach (var item in Group_Button_KeyMapping.Items)
                                {
                                    KeyItemData_UK data = item as KeyItemData_UK;
                                    if (data != null && data.RawId == targetRawId)
                                    {
                                        snapTargetName = data.KeyName;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception ex) { DataCenter._MainWindow.ErrorLogMessagePrint("SnapKey 解析失敗: " + ex.Message); }

                // Shows the hovered key and its target joined by " / ", with the SOCD label as the
                // description.
                Hover_KeyName.Text = keyName + " / " + snapTargetName;
                Hover_BindDesc.Text = (Application.Current.TryFindResource("T_String_STRIKE700_Mapping_Snap_Key") as string) ?? "SOCD";
                hasData = true;
            }
            else if (status == "DKS")
            {
                Hover_BindDesc.Text = "Dynamic Key Stroke";
                hasData = true;
            }
            else if (status == "MT")
            {
                Hover_BindDesc.Text = "Press & Click";
                hasData = true;
            }
            else if (status == "TGL")
            {
                Hover_BindDesc.Text = "Toggle Switch";
                hasData = true;
            }

            if (hasData)
            {
                HoverInfoPanel.Visibility = Visibility.Visible;
                // Forces a layout pass so ActualWidth and ActualHeight are current for the panel
                // just made visible. Without it, the first hover would be placed using stale or
                // zero sizes.
                HoverInfoPanel.UpdateLayout();

                // 置中於按鈕正上方
                Point screenPt = rb.TransformToAncestor(this).Transform(new Point(0, 0));
                // The panel is placed by its top-left margin in this control's coordinates.
                // Example: a button at (100, 200) with width 40 and a 120 x 50 panel gives left
                // 100 + 20 - 60 = 60 and top 200 - 50 - 12 = 138, leaving a 12-unit gap above the
                // button. Negative values are not clamped.
                double centerX = screenPt.X + rb.ActualWidth / 2 - HoverInfoPanel.ActualWidth / 2;
                double topY = screenPt.Y - HoverInfoPanel.ActualHeight - 12;

                HoverInfoPanel.Margin = new Thickness(centerX, topY, 0, 0);
            }
        }

        /// <summary>
        /// Hides the popup when the pointer leaves any key; the texts and margin are left for the
        /// next hover to overwrite.
        /// </summary>
        private void RadioButton_MouseLeave(object sender, MouseEventArgs e)
        {
            HoverInfoPanel.Visibility = Visibility.Hidden;
        }

        // ==========================================
        //  原廠邏輯與核心解析區塊
        // ==========================================

        public byte Defaultmap(byte MappingLocation)
        {
            // Returns the byte an unassigned key at this mapping location sends. Locations not in
            // the table return 0x00, including 65 and 71, which IdentifyKeyStatus checks against
            // fixed patterns instead.
            switch (MappingLocation)
            {
                case 1: return 0x29;
                case 2: return 0x2B;
                case 3: return 0x39;
                case 4: return 0xE1;
                case 5: return 0xE0;
                case 7: return 0x1E;
                case 8: return 0x14;
                case 9: return 0x04;
                case 10: return 0x64;
                case 11: return 0xE3;
                case 13: return 0x1F;
                case 14: return 0x1A;
                case 15: return 0x16;
                case 16: return 0x1D;
                case 17: return 0xE2;
                case 19: return 0x20;
                case 20: return 0x08;
                case 21: return 0x07;
                case 22: return 0x1B;
                case 25: return 0x21;
                case 26: return 0x15;
                case 27: return 0x09;
                case 28: return 0x06;
                case 31: return 0x22;
                case 32: return 0x17;
                case 33: return 0x0A;
                case 34: return 0x19;
                case 37: return 0x23;
                case 38: return 0x1C;
                case 39: return 0x0B;
                case 40: return 0x05;
                case 41: return 0x2C;
                case 43: return 0x24;
                case 44: return 0x18;
                case 45: return 0x0D;
                case 46: return 0x11;
                case 49: return 0x25;
                case 50: return 0x0C;
                case 51: return 0x0E;
                case 52: return 0x10;
                case 55: return 0x26;
                case 56: return 0x12;
                case 57: return 0x0F;
                case 58: return 0x36;
                case 59: return 0xE6;
                case 61: return 0x27;
                case 62: return 0x13;
                case 63: return 0x33;
                case 64: return 0x37;
                case 67: return 0x2D;
                case 68: return 0x2F;
                case 69: return 0x34;
                case 70: return 0x38;
                case 73: return 0x2E;
                case 74: return 0x30;
                case 75: return 0x32;
                case 76: return 0xE5;
                case 77: return 0x50;
                case 79: return 0x2A;
                case 81: return 0x28;
                case 82: return 0x52;
                case 83: return 0x51;
                case 85: return 0x4C;
                case 86: return 0x49;
                case 87: return 0x4B;
                case 88: return 0x4E;
                case 89: return 0x4F;
                default: return 0x00;
            }
        }

        /// <summary>
        /// Classifies a key's data groups in a fixed order. The switch-config type in group 4 comes
        /// first, then all-zero groups, then the "09" macro prefix, then the location's default
        /// pattern, then the function-key list; anything else is ComboKey. A null list or fewer
        /// than five groups gives "Unknown".
        /// </summary>
        private string IdentifyKeyStatus(List<string> dataGroups, byte mappingLocation)
        {
            if (dataGroups == null || dataGroups.Count < 5) return "Unknown";
            string swInfo = dataGroups[4].Trim();
            // Only the first token of group 4 is read, as hex. An empty group counts as 0, which
            // matches no special type. A non-hex token throws FormatException, and nothing in this
            // method catches it.
            byte swConfigType = string.IsNullOrEmpty(swInfo) ? (byte)0 : Convert.ToByte(swInfo.Split(' ')[0], 16);

            // The high bit is ignored for these types: 0x02 and 0x82 both mean DKS, and the same
            // holds for MT, TGL and SnapKey.
            if (swConfigType == 0x02 || swConfigType == 0x82) return "DKS";
            if (swConfigType == 0x03 || swConfigType == 0x83) return "MT";
            if (swConfigType == 0x04 || swConfigType == 0x84 || swConfigType == 0x05 || swConfigType == 0x85) return "TGL";
            if (swConfigType == 0x07 || swConfigType == 0x87) return "SnapKey";

            string hw1 = dataGroups[0].ToUpper().Trim();
            string hw2 = dataGroups[1].ToUpper().Trim();
            string hw3 = dataGroups[2].ToUpper().Trim();
            string hw4 = dataGroups[3].ToUpper().Trim();
            string zero = "00 00 00 00";

            // This all-zero check runs before the default comparison. For a location Defaultmap
            // doesn't list, the expected default would be "00 00 00 00", so such keys read as
            // Disable, never Default.
            if (hw1 == zero && hw2 == zero && hw3 == zero && hw4 == zero) return "Disable";
            // Any first group starting with "09" counts as a macro, whatever the other groups
            // hold.
            if (hw1.StartsWith("09")) return "Macro";
            // Locations 71 and 65 are compared with fixed first-group patterns instead of a
            // Defaultmap lookup.
            if (mappingLocation == 71)
            {
                if (hw1 == "0A 18 00 00" && hw2 == zero && hw3 == zero && hw4 == zero) return "Default";
            }
            else if (mappingLocation == 65)
            {
                if (hw1 == "0A 01 00 00" && hw2 == zero && hw3 == zero && hw4 == zero) return "Default";
            }
            else
            {
                byte HIDmapping = Defaultmap(mappingLocation);
                // Example: location 9 maps to 0x04, so its default first group is "00 00 04 00",
                // and the other three groups must be zero. Comparisons use uppercased, trimmed
                // text, so the spacing between tokens must match exactly.
                string expectedHw1 = $"00 00 {HIDmapping:X2} 00".ToUpper();
                if (hw1 == expectedHw1 && hw2 == zero && hw3 == zero && hw4 == zero) return "Default";
            }

            // Only the first group is compared, and it must match exactly. At location 65, "0A 01
            // 00 00" has already returned "Default" above, so there it never reads as FunctionKey.
            string[] functionKeys = { "0A 01 00 00", "03 00 B6 00", "03 00 B5 00", "03 00 B7 00", "03 00 CD 00", "03 00 E2 00", "03 00 E9 00", "03 00 EA 00", "03 00 83 01", "03 00 92 01", "03 00 8A 01", "03 00 94 01", "03 00 21 02", "03 00 23 02", "03 00 6F 00", "03 00 70 00", "03 00 27 02", "00 00 E3 2E", "00 00 E3 2D", "06 80 00 00", "01 00 F1 00", "01 00 F0 00", "01 00 F2 00", "01 00 F5 01", "01 00 F5 FF", "01 00 F4 00", "01 00 F3 00" };
            if (functionKeys.Contains(hw1)) return "FunctionKey";

            // Any pattern not recognized above falls through to ComboKey.
            return "ComboKey";
        }

        /// <summary>
        /// Copies the ticked combo keys into the byte array chosen by ComboKey_Index.
        /// </summary>
        private void CheckBox_ComboKey_Select(object sender, System.Windows.RoutedEventArgs e)
        {
            var item = sender as CheckBox;
            if (item == null) return;
            List<byte> selectedKeys = GetComboSelectedKeys();
            // The Set button is enabled from the count taken before the three-key cap is applied.
            SetKeyMapping.IsEnabled = selectedKeys.Count > 0;

            // A fourth tick is undone by unchecking the sender and returning before any write, so
            // the array keeps the previous selection.
            if (selectedKeys.Count > 3) { item.IsChecked = false; return; }
            byte[] targetArray = null;
            // Indexes 0 to 7 select the plain combo array, DKS 1 to 4, MT 1 to 2, or TGL. Any
            // other index, or a null array, writes nothing.
            switch (DataCenter._MainWindow.Device_Keyboard_Strike700.ComboKey_Index)
            {
                case 0: targetArray = DataCenter._MainWindow.Device_Keyboard_Strike700.ComboKey; break;
                case 1: targetArray = DataCenter._MainWindow.Device_Keyboard_Strike700.ComboKey_DKS1; break;
                case 2: targetArray = DataCenter._MainWindow.Device_Keyboard_Strike700.ComboKey_DKS2; break;
                case 3: targetArray = DataCenter._MainWindow.Device_Keyboard_Strike700.ComboKey_DKS3; break;
                case 4: targetArray = DataCenter._MainWindow.Device_Keyboard_Strike700.ComboKey_DKS4; break;
                case 5: targetArray = DataCenter._MainWindow.Device_Keyboard_Strike700.ComboKey_MT1; break;
                case 6: targetArray = DataCenter._MainWindow.Device_Keyboard_Strike700.ComboKey_MT2; break;
                case 7: targetArray = DataCenter._MainWindow.Device_Keyboard_Strike700.ComboKey_TGL; break;
            }

            if (targetArray != null)
            {
                // The array is changed in place, so every holder of the same reference sees the
                // new keys. Byte 0 is cleared, and selections go into bytes 1 onward: picks 0x04
                // and 0x05 in a four-byte array give 00 04 05 00. The i + 1 bound drops keys that
                // would run past a shorter array.
                Array.Clear(targetArray, 0, targetArray.Length);
                for (int i = 0; i < selectedKeys.Count; i++) if (i + 1 < targetArray.Length) targetArray[i + 1] = selectedKeys[i];
                string hexResult = BitConverter.ToString(targetArray);
            }
        }

        /// <summary>
        /// Accepts only indexes 1 to 4. Any other index returns before arrays are touched or the
        /// DKS display is refreshed.
        /// </summary>
        private void CheckBox_DKS_Select(object sender, System.Windows.RoutedEventArgs e)
        {
            var item = sender as CheckBox;
            if (item == null) return;
            List<byte> selectedKeys = GetDKSSelectedKeys();
            // Same three-key cap as the combo handler: the extra tick is undone and nothing is
            // written.
            if (selectedKeys.Count > 3) { item.IsChecked = false; return; }

            byte[] targetArray = null;
            switch (DataCenter._MainWindow.Device_Keyboard_Strike700.ComboKey_Index)
            {
                case 1: targetArray = DataCenter._MainWindow.Device_Keyboard_Strike700.ComboKey_DKS1; break;
                case 2: targetArray = DataCenter._MainWindow.Device_Keyboard_Strike700.ComboKey_DKS2; break;
                case 3: targetArray = DataCenter._MainWindow.Device_Keyboard_Strike700.ComboKey_DKS3; break;
                case 4: targetArray = DataCenter._MainWindow.Device_Keyboard_Strike700.ComboKey_DKS4; break;
                default: return;
            }

            if (targetArray != null)
            {
                Array.Clear(targetArray, 0, targetArray.Length);
                for (int i = 0; i < selectedKeys.Count; i++) if (i + 1 < targetArray.Length) targetArray[i + 1] = selectedKeys[i];
                string hexResult = BitConverter.ToString(targetArray);
            }

            // 刷新 DKS UI
            Update_DKS_Display();
        }

        /// <summary>
        /// Handles Press &amp; Click keys for indexes 5 and 6. Other indexes still reach the
        /// display refresh at the end without any array being written.
        /// </summary>
        private void CheckBox_MT_Select(object sender, System.Windows.RoutedEventArgs e)
        {
            var item = sender as CheckBox;
            if (item == null) return;
            List<byte> selectedKeys = GetMTSelectedKeys();
            if (selectedKeys.Count > 3) { item.IsChecked = false; return; }

            byte currentIndex = DataCenter._MainWindow.Device_Keyboard_Strike700.ComboKey_Index;
            byte[] targetArray = null;

            // With nothing selected, the array reference is set to null rather than zeroed. It is
            // recreated as a new four-byte array once a key is picked again, so code that reads
            // ComboKey_MT1 or ComboKey_MT2 must allow null.
            if (selectedKeys.Count == 0)
            {
                switch (currentIndex)
                {
                    case 5: DataCenter._MainWindow.Device_Keyboard_Strike700.ComboKey_MT1 = null; break;
                    case 6: DataCenter._MainWindow.Device_Keyboard_Strike700.ComboKey_MT2 = null; break;
                }
            }
            else
            {
                switch (currentIndex)
                {
                    case 5:
                        if (DataCenter._MainWindow.Device_Keyboard_Strike700.ComboKey_MT1 == null) DataCenter._MainWindow.Device_Keyboard_Strike700.ComboKey_MT1 = new byte[4];
                        targetArray = DataCenter._MainWindow.Device_Keyboard_Strike700.ComboKey_MT1; break;
                    case 6:
                        if (DataCenter._MainWindow.Device_Keyboard_Strike700.ComboKey_MT2 == null) DataCenter._MainWindow.Device_Keyboard_Strike700.ComboKey_MT2 = new byte[4];
                        targetArray = DataCenter._MainWindow.Device_Keyboard_Strike700.ComboKey_MT2; break;
                }

                if (targetArray != null)
                {
                    Array.Clear(targetArray, 0, targetArray.Length);
                    for (int i = 0; i < selectedKeys.Count; i++) if (i + 1 < targetArray.Length) targetArray[i + 1] = selectedKeys[i];
                    string hexResult = BitConverter.ToString(targetArray);
                }
            }

            // 觸發 Press & Click UI 更新
            Update_MT_Display();
        }

        /// <summary>
        /// Writes ComboKey_TGL whatever ComboKey_Index is, and writes nothing while that array is
        /// null.
        /// </summary>
        private void CheckBox_TGL_Select(object sender, System.Windows.RoutedEventArgs e)
        {
            var item = sender as CheckBox;
            if (item == null) return;
            List<byte> selectedKeys = GetTGLSelectedKeys();
            if (selectedKeys.Count > 3) { item.IsChecked = false; return; }

            byte[] targetArray = DataCenter._MainWindow.Device_Keyboard_Strike700.ComboKey_TGL;
            if (targetArray != null)
            {
                Array.Clear(targetArray, 0, targetArray.Length);
                for (int i = 0; i < selectedKeys.Count; i++) if (i + 1 < targetArray.Length) targetArray[i + 1] = selectedKeys[i];
                string hexResult = BitConverter.ToString(targetArray);
            }

            // ==========================================
            // 自動聯動：當勾選組合鍵時，強制將「指定此鍵」設為選中
            // ==========================================
            if (RB_TGL_Assign != null)
            {
                // Any TGL tick also checks the assign radio button and calls its click handler
                // directly with null event args. That call sets ComboKey_Index from the button's
                // Tag after the array has already been written.
                RB_TGL_Assign.IsEnabled = true;
                RB_TGL_Assign.IsChecked = true;
                RadioButton_TGL_Click(RB_TGL_Assign, null);
            }

            // 觸發 Toggle Switch UI 更新
            Update_TGL_Display();
        }

        /// <summary>
        /// Changes the DKS group. The Tag is parsed as an integer and cast to byte for
        /// ComboKey_Index, which CheckBox_DKS_Select uses to pick ComboKey_DKS1 to DKS4. A
        /// non-numeric Tag makes int.Parse throw, and a value above 255 wraps in the byte cast.
        /// </summary>
        private void RadioButton_DKS_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            var item = sender as RadioButton;
            if (item != null && item.Tag != null)
            {
                int nIndex = int.Parse(item.Tag.ToString());
                DataCenter._MainWindow.Device_Keyboard_Strike700.ComboKey_Index = (byte)nIndex;

                // 換群時重新載入 UI，確保不顯示前一個群組的勾選殘留
                RefreshDKSUI();

                if (DKSKeys_Extended_ItemsControl != null) DKSKeys_Basic_ItemsControl.IsEnabled = true;
                if (DKSKeys_Extended_ItemsControl != null) DKSKeys_Extended_ItemsControl.IsEnabled = true;
            }
        }

        /// <summary>
        /// Works like the DKS handler for the Press &amp; Click groups; Tags 5 and 6 select the MT
        /// arrays in CheckBox_MT_Select.
        /// </summary>
        private void RadioButton_MT_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            var item = sender as RadioButton;
            if (item != null && item.Tag != null)
            {
                int nIndex = int.Parse(item.Tag.ToString());
                DataCenter._MainWindow.Device_Keyboard_Strike700.ComboKey_Index = (byte)nIndex;
                RefreshMTUI();
                if (MTKeys_Extended_ItemsControl != null) MTKeys_Basic_ItemsControl.IsEnabled = true;
                if (MTKeys_Extended_ItemsControl != null) MTKeys_Extended_ItemsControl.IsEnabled = true;
            }
        }

        /// <summary>
        /// Only records the index. CheckBox_TGL_Select also calls this with null args, so the
        /// handler must not read e.
        /// </summary>
        private void RadioButton_TGL_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            var item = sender as RadioButton;
            if (item != null && item.Tag != null)
            {
                int nIndex = int.Parse(item.Tag.ToString());
                DataCenter._MainWindow.Device_Keyboard_Strike700.ComboKey_Index = (byte)nIndex;
            }
        }

        /// <summary>
        /// Stores the toggle mode in TGL_Mode from the Tag, parsed the same way as the group index;
        /// ComboKey_Index is left unchanged.
        /// </summary>
        private void RadioButton_TGL_Mode_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            var item = sender as RadioButton;
            if (item != null && item.Tag != null)
            {
                int nIndex = int.Parse(item.Tag.ToString());
                DataCenter._MainWindow.Device_Keyboard_Strike700.TGL_Mode = (byte)nIndex;
                if (TGLKeys_Extended_ItemsControl != null) TGLKeys_Basic_ItemsControl.IsEnabled = true;
                if (TGLKeys_Extended_ItemsControl != null) TGLKeys_Extended_ItemsControl.IsEnabled = true;
            }
        }

        // ==========================================
        // 讀取 JSON 並回填按鍵狀態
        // ==========================================
        private void LoadComboDataToUI()
        {
            // The key being edited is the one at MappingLocation. Its first saved data group
            // supplies both the ComboKey array and the set of boxes to tick.
            byte physicalID = DataCenter._MainWindow.Device_Keyboard_Strike700.MappingLocation;
            List<byte> targetVirtualKeys = new List<byte>();

            // The lambda captures targetVirtualKeys by reference. The profile read below fills the
            // list before the lambda is called, so calling it earlier would clear every box.
            Action<ItemsControl> UpdateCheckBoxes = (itemsControl) =>
            {
                if (itemsControl == null) return;
                // UpdateLayout generates the item containers first. ContainerFromItem returns null
                // for any item still without one, and that item is skipped.
                itemsControl.UpdateLayout();
                foreach (var dataItem in itemsControl.Items)
                {
                    var container = itemsControl.ItemContainerGenerator.ContainerFromItem(dataItem) as ContentPresenter;
                    if (container != null)
                    {
                        // Expects the CheckBox to be the first visual child of the item's
                        // ContentPresenter; with any other template, cb is null and the item is
                        // left as it is.
                        var cb = VisualTreeHelper.GetChild(container, 0) as CheckBox;
                        if (cb != null)
                        {
                            // Every box is cleared before matching, so ticks left from a
                            // previously edited key don't remain.
                            cb.IsChecked = false;
                            byte targetRawId = ((ComboKeyItem_UK)dataItem).RawId;
                            if (targetVirtualKeys.Contains(targetRawId)) cb.IsChecked = true;
                        }
                    }
                }
            };

            try
            {
                int profileIndex = DataCenter._MainWindow.Device_Keyboard_Strike700.CurrentProfile;
                string profileFile = GetProfileJsonPath(profileIndex);
                if (File.Exists(profileFile))
                {
                    KeyboardProfile profile = JsonConvert.DeserializeObject<KeyboardProfile>(File.ReadAllText(profileFile));
                    string targetTag = $"0x{physicalID:X2}";
                    KeyUnit key = profile.Keys.FirstOrDefault(k => k.HardwareID.Equals(targetTag, StringComparison.OrdinalIgnoreCase));

                    if (key != null && key.DataGroups != null && key.DataGroups.Count > 0)
                    {
                        string[] groups = key.DataGroups[0].ToString().Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                        if (groups.Length >= 4)
                        {
                            try
                            {
                                // All four bytes, including byte 0, go into a new array that
                                // replaces the ComboKey reference. A parse error leaves the
                                // previous ComboKey in place.
                                byte[] targetArray = new byte[4];
                                targetArray[0] = Convert.ToByte(groups[0], 16);
                                targetArray[1] = Convert.ToByte(groups[1], 16);
                                targetArray[2] = Convert.ToByte(groups[2], 16);
                                targetArray[3] = Convert.ToByte(groups[3], 16);
                                DataCenter._MainWindow.Device_Keyboard_Strike700.ComboKey = targetArray;
                            }
                            catch { }
                        }
                        // Uses the same layout as the hover parser: tokens 1 to 3, with zeros
                        // skipped. "00 E0 04 00" ticks the boxes whose RawId is 0xE0 or 0x04. Each
                        // token is parsed on its own, so one bad token doesn't drop the others.
                        for (int i = 1; i < groups.Length && i < 4; i++)
                        {
                            try
                            {
                                byte combo = Convert.ToByte(groups[i], 16);
                                if (combo != 0) targetVirtualKeys.Add(combo);
                            }
                            catch { }
                        }
                    }
                }
            }
            catch (Exception ex) { DataCenter._MainWindow.ErrorLogMessagePrint("讀取 ComboKey JSON 失敗: " + ex.Message); }

            // If the file is missing or unreadable, the list stays empty and both lists end up
            // fully unchecked.
            UpdateCheckBoxes(ComboKeys_Basic_ItemsControl);
            UpdateCheckBoxes(ComboKeys_Extended_ItemsControl);

            // 直接讀取即時畫面的勾選狀態刷新 Done 按鍵
            List<string> checkedKeys = new List<string>();
            // The checked state is read back from the live boxes, not from targetVirtualKeys, so
            // saved ids with no matching box don't enable the Set button.
            if (ComboKeys_Basic_ItemsControl != null)
            {
                foreach (ComboKeyItem_UK dataItem in ComboKeys_Basic_ItemsControl.Items)
                {
                    var container = ComboKeys_Basic_ItemsControl.ItemContainerGenerator.ContainerFromItem(dataItem) as ContentPresenter;
                    if (container != null)
                    {
                        var cb = VisualTreeHelper.GetChild(container, 0) as CheckBox;
                        if (cb != null && cb.IsChecked == true) checkedKeys.Add(dataItem.KeyName);
                    }
                }
            }
            if (ComboKeys_Extended_ItemsControl != null)
            {
                foreach (ComboKeyItem_UK dataItem in ComboKeys_Extended_ItemsControl.Items)
                {
                    var container = ComboKeys_Extended_ItemsControl.ItemContainerGenerator.ContainerFromItem(dataItem) as ContentPresenter;
                    if (container != null)
                    {
                        var cb = VisualTreeHelper.GetChild(container, 0) as CheckBox;
                        if (cb != null && cb.IsChecked == true) checkedKeys.Add(dataItem.KeyName);
                    }
                }
            }

            if (SetKeyMapping != null) SetKeyMapping.IsEnabled = (checkedKeys.Count > 0);
        }

        private void LoadMacroDataToUI()
        {
            // Selects the macro saved for the key at MappingLocation and enables the Set button
            // only when a macro is selected.
            byte physicalID = DataCenter._MainWindow.Device_Keyboard_Strike700.MappingLocation;
            int targetMacroIndex = -1;

            try
            {
                int profileIndex = DataCenter._MainWindow.Device_Keyboard_Strike700.CurrentProfile;
                string profileFile = GetProfileJsonPath(profileIndex);
                if (File.Exists(profileFile))
                {
                    KeyboardProfile profile = JsonConvert.DeserializeObject<KeyboardProfile>(File.ReadAllText(profileFile));
                    string targetTag = $"0x{physicalID:X2}";
                    KeyUnit key = profile.Keys.FirstOrDefault(k => k.HardwareID.Equals(targetTag, StringComparison.OrdinalIgnoreCase));

                    if (key != null && key.DataGroups != null && key.DataGroups.Count > 0)
                    {
                        string[] groups = key.DataGroups[0].ToString().Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                        // The third token, read as hex, is the macro list index, as in the hover
                        // parser: "09 00 02 00" selects item 2.
                        if (groups.Length >= 3) targetMacroIndex = Convert.ToInt32(groups[2], 16);
                    }
                }
            }
            catch (Exception ex) { DataCenter._MainWindow.ErrorLogMessagePrint("讀取 Macro JSON 失敗: " + ex.Message); }

            if (List_MacroDataProfile != null)
            {
                // A missing file, a parse failure or an out-of-range index clears the selection to
                // -1, which also leaves the Set button disabled below.
                if (targetMacroIndex >= 0 && targetMacroIndex < List_MacroDataProfile.Items.Count)
                    List_MacroDataProfile.SelectedIndex = targetMacroIndex;
                else
                    List_MacroDataProfile.SelectedIndex = -1;
            }

            if (SetKeyMapping != null) SetKeyMapping.IsEnabled = (List_MacroDataProfile != null && List_MacroDataProfile.SelectedIndex != -1);
        }
    }
}
