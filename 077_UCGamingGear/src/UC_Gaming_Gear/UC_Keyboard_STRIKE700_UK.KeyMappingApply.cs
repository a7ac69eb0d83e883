/*
 * Applies the mapping chosen in the STRIKE700 key-mapping panel to the keyboard and mirrors it
 * into the current profile's JSON file. KeyMapping_Set_Click first checks for snap-key conflicts.
 * It then sends the device commands for the active mode (combo, macro, function, DKS, MT, toggle
 * or snap) and collects the matching data groups in a dictionary keyed by group index.
 * UpdateLocalJson writes that dictionary into the key's entry and recomputes its status.
 * Afterwards the handler closes the panels and repaints the key. ResetKeyToDefaultHardware and
 * DeletMacroKeyToDefault write a key's default payloads back to the device.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Newtonsoft.Json;

namespace UC_Gaming_Gear
{
    public partial class UC_Keyboard_STRIKE700_UK : UserControl
    {
        /// <summary>
        /// Reads the selected key from MappingLocation and one or more mode flags (_isComboKeyMode
        /// and the others), and clears each flag it handles. Each mode block sends its device
        /// writes before the shared dictionary is flushed to JSON. Snap mode is handled last and
        /// writes JSON for both linked keys.
        /// </summary>
        private void KeyMapping_Set_Click(object sender, RoutedEventArgs e)
        {
            // A location of 0 means no key is selected, so nothing is sent or saved.
            if (DataCenter._MainWindow.Device_Keyboard_Strike700.MappingLocation == 0) { return; }
            
            // --- 衝突檢查 ---
            string CursnapStatus = GetKeyStatusFromProfile(DataCenter._MainWindow.Device_Keyboard_Strike700.SnapKeyLocation);
            // Used only for log text and the snap-conflict message.
            string LocalKeyName = GetKeyString(DataCenter._MainWindow.Device_Keyboard_Strike700.MappingLocation);
            // At this point keystatus still holds the value it had before this handler reassigns
            // it below. If the key is already a snap key and snap mode is requested again, the
            // panel is backed out and nothing is sent.
            if (keystatus == "SnapKey" && _isSnapMode == true)
            {
                // Passing nulls is enough because the back handler is called here only for its UI
                // reset.
                Button_Click__KeyMapping_Back(null, null);
                DataCenter._MainWindow.ProgramLogMessagePrint($"按鍵以綁定SnapKey");
                return;
            }   
            else if (_isSnapMode == true && CursnapStatus != "Default")
            {
                // The partner key's status comes from the profile JSON. Any status other than
                // "Default" means that key already has a function, so the binding is refused
                // before any device command is sent.
                DataCenter._MainWindow.ProgramLogMessagePrint($"按鍵{DataCenter._MainWindow.Device_Keyboard_Strike700.SnapKeyLocation}以綁訂其他功能，無法設定");
                // Snap mode is cleared before the back handler runs and the snap toggle is
                // re-checked, which leaves the user in the snap selection.
                _isSnapMode = false;
                Button_Click__KeyMapping_Back(null, null);
                Button_Snapkey.IsChecked = true;

                // Shows a popup with a localized hint resource. If the resource is missing, the
                // text is set to null.
                DataCenter._MainWindow._content.Text = TryFindResource("T_String_STRIKE700_Mapping_SnapKey_WrongMappingHint") as string;
                DataCenter._MainWindow.grid_PopMessage.Visibility = Visibility.Visible;
                return;
            }

            // 初始化變量，供後續背景色更新使用
            string targetStatus = ""; 
            // Filled only by function mode. It is passed to UpdateKeyBackground as space-separated
            // hex such as "0A 18 00 00".
            string hexValue = "";
            // The first flag found true in this chain decides the new status. If no flag is set,
            // keystatus keeps its previous value.
            if (_isComboKeyMode == true)
            {
                keystatus = "ComboKey";
            }
            else if (_isMacroMode == true)
            {
                keystatus = "Macro";
            }
            else if (_isFunctionMode == true)
            {
                keystatus = "FunctionKey";
            }
            else if (_isDKSMode == true)
            {
                keystatus = "DKS";
            }
            else if (_isMTMode == true)
            {
                keystatus = "MT";
            }
            else if (_isTGLMode == true)
            {
                keystatus = "TGL";
            }
            else if (_isSnapMode == true)
            {
                keystatus = "SnapKey";
            }
            // Captured now because every mode flag is reset to false by the blocks below, while
            // the background update at the end still needs the status.
            targetStatus = keystatus;

            // 先讀取配置狀態 RT 模式
            bool localRTToggle = false;
            // The key's saved RTToggle is read before any command so that each Set... call and
            // each mode byte keeps the key's rapid-trigger setting.
            try {
                string jsonPath = GetProfileJsonPath(DataCenter._MainWindow.Device_Keyboard_Strike700.CurrentProfile);
                // A missing file, a key that is not found, or any exception leaves localRTToggle
                // false.
                if (File.Exists(jsonPath)) {
                    string jsonContent = File.ReadAllText(jsonPath);
                    var localConfig = JsonConvert.DeserializeObject<KeyboardProfile>(jsonContent);
                    byte hwId = DataCenter._MainWindow.Device_Keyboard_Strike700.MappingLocation;
                    // Profile keys are matched by a text ID of the form "0x" plus two uppercase
                    // hex digits, compared case-insensitively. For example, hwId 0x47 gives
                    // "0x47".
                    var currentKey = localConfig.Keys.FirstOrDefault(k => k.HardwareID.Equals($"0x{hwId:X2}", StringComparison.OrdinalIgnoreCase));
                    if (currentKey != null) localRTToggle = currentKey.RTToggle;
                }
            } catch { localRTToggle = false; }

            byte SnapLocation = 0xFF;
            // Asks the device for the key's current snap partner through the out parameter.
            DataCenter._MainWindow.Device_Keyboard_Strike700.GetSnapKey(DataCenter._MainWindow.Device_Keyboard_Strike700.MappingLocation, out SnapLocation);
           // 準備 JSON 更新緩衝區
            Dictionary<int, byte[]> jsonUpdates = new Dictionary<int, byte[]>();

            // Group 0 holds the key's primary 4-byte action and group 4 holds the mode byte. For
            // combo, macro and function mapping the mode byte is 0 plus 0x80 when RT is on, so it
            // is 0x00 or 0x80. Dictionary.Add throws on a repeated index, so these blocks expect
            // only one mode flag to be set.
            if (_isComboKeyMode == true)
            {
                // Returns the key to default magnetic behaviour before writing the combo action.
                DataCenter._MainWindow.Device_Keyboard_Strike700.SetDefaultMagnetic(DataCenter._MainWindow.Device_Keyboard_Strike700.MappingLocation, localRTToggle); //default值使用json保存的RTToggle;
                DataCenter._MainWindow.Device_Keyboard_Strike700.SetComboKey(DataCenter._MainWindow.Device_Keyboard_Strike700.MappingLocation, DataCenter._MainWindow.Device_Keyboard_Strike700.CurrentProfile, DataCenter._MainWindow.Device_Keyboard_Strike700.ComboKey, 1, 0);

                // The array reference is stored, and UpdateLocalJson turns it into text later. Any
                // change to ComboKey before then would show up in the JSON.
                jsonUpdates.Add(0, DataCenter._MainWindow.Device_Keyboard_Strike700.ComboKey);
                // 0x80 is the RT bit of the mode byte. UpdateLocalJson reads it back through its
                // threshold test.
                jsonUpdates.Add(4, new byte[] { (byte)((localRTToggle ? 0x80 : 0))});
                DataCenter._MainWindow.ProgramLogMessagePrint("按鍵[" + LocalKeyName + "] Map ComboKey " +BitConverter.ToString(DataCenter._MainWindow.Device_Keyboard_Strike700.ComboKey));
                _isComboKeyMode = false;
            }
            // Requires a MacroItem to be selected. Without one, the device is set to default
            // magnetic, the log line is still printed, and no macro command or JSON update is
            // made.
            if (_isMacroMode == true)
            {
                DataCenter._MainWindow.Device_Keyboard_Strike700.SetDefaultMagnetic(DataCenter._MainWindow.Device_Keyboard_Strike700.MappingLocation, localRTToggle); //default值使用json保存的RTToggle;
                
                // 宏邏輯部分
                if (List_MacroDataProfile.SelectedItem is MacroItem m)
                {
                    // FileID is cut to one byte for both the device command and the JSON group.
                    byte fileCode = (byte)m.FileID;
                    // The macro mode is the combo box index cast to a byte. Index 0 becomes 0.
                    byte modeEnum = (byte)Button_ComboBox_MarcoMode.SelectedIndex;

                    // 1. 發送 USB 指令映射宏
                    DataCenter._MainWindow.Device_Keyboard_Strike700.SetMacro(DataCenter._MainWindow.Device_Keyboard_Strike700.MappingLocation, 
                                                                 DataCenter._MainWindow.Device_Keyboard_Strike700.CurrentProfile, 
                                                                 modeEnum, 
                                                                 (byte)m.FileID);

                    // 2. 格式 B 數據同步：執行自動化同步與檢查邏輯
                    SyncSingleMacroToFirmware(fileCode);
                    // 3. 記錄到 JSON 更新緩衝區
                    jsonUpdates.Add(0, new byte[] { 0x09, modeEnum, fileCode, 0 });
                    // Group 0 for a macro is {0x09, mode, file, 0}. For example, mode 1 and file 3
                    // are stored as "09 01 03 00".
                    jsonUpdates.Add(4, new byte[] { (byte)((localRTToggle ? 0x80 : 0))});
                }
                // Closes the macro editor and the rename box whether or not a macro was selected.
                MacroEdit.Visibility = Visibility.Hidden; Macro_Profile_Rename.Visibility = Visibility.Hidden;
                
                DataCenter._MainWindow.ProgramLogMessagePrint($"按鍵[{LocalKeyName}] Map Macro {Button_ComboBox_MarcoMode.SelectedIndex}");
                _isMacroMode = false;
            }
            // Function mode writes ComboKey_Func as slot 0 with flag 1, and its hex text is the
            // only hexValue passed to the background update.
            if (_isFunctionMode == true)
            {
                DataCenter._MainWindow.Device_Keyboard_Strike700.SetDefaultMagnetic(DataCenter._MainWindow.Device_Keyboard_Strike700.MappingLocation, localRTToggle); //default值使用json保存的RTToggle;

                DataCenter._MainWindow.Device_Keyboard_Strike700.SetFunctionKey(DataCenter._MainWindow.Device_Keyboard_Strike700.MappingLocation, DataCenter._MainWindow.Device_Keyboard_Strike700.CurrentProfile, DataCenter._MainWindow.Device_Keyboard_Strike700.ComboKey_Func, 1, 0);

                jsonUpdates.Add(0, DataCenter._MainWindow.Device_Keyboard_Strike700.ComboKey_Func);
                jsonUpdates.Add(4, new byte[] { (byte)((localRTToggle ? 0x80 : 0))});

                hexValue = BitConverter.ToString(DataCenter._MainWindow.Device_Keyboard_Strike700.ComboKey_Func).Replace("-", " ");
                DataCenter._MainWindow.ProgramLogMessagePrint("按鍵[" + LocalKeyName + "] Map FunctionKey " + BitConverter.ToString(DataCenter._MainWindow.Device_Keyboard_Strike700.ComboKey_Func));
                _isFunctionMode = false;
            }
            // DKS writes four action slots 0 to 3, each with a step index as the last argument.
            // Only the fourth write passes 1 in the flag position, which matches the stopFlag
            // pattern used in ResetKeyToDefaultHardware.
            if (_isDKSMode == true)
            {
                // 發送 USB 指令
                DataCenter._MainWindow.Device_Keyboard_Strike700.SetComboKey(DataCenter._MainWindow.Device_Keyboard_Strike700.MappingLocation, DataCenter._MainWindow.Device_Keyboard_Strike700.CurrentProfile, DataCenter._MainWindow.Device_Keyboard_Strike700.ComboKey_DKS1, 0, 0);
                DataCenter._MainWindow.Device_Keyboard_Strike700.SetComboKey(DataCenter._MainWindow.Device_Keyboard_Strike700.MappingLocation, DataCenter._MainWindow.Device_Keyboard_Strike700.CurrentProfile, DataCenter._MainWindow.Device_Keyboard_Strike700.ComboKey_DKS2, 0, 1);
                DataCenter._MainWindow.Device_Keyboard_Strike700.SetComboKey(DataCenter._MainWindow.Device_Keyboard_Strike700.MappingLocation, DataCenter._MainWindow.Device_Keyboard_Strike700.CurrentProfile, DataCenter._MainWindow.Device_Keyboard_Strike700.ComboKey_DKS3, 0, 2);
                DataCenter._MainWindow.Device_Keyboard_Strike700.SetComboKey(DataCenter._MainWindow.Device_Keyboard_Strike700.MappingLocation, DataCenter._MainWindow.Device_Keyboard_Strike700.CurrentProfile, DataCenter._MainWindow.Device_Keyboard_Strike700.ComboKey_DKS4, 1, 3);
                // SetDKS1 carries the RT setting, SetDKS2 the press depth as low and high bytes,
                // and SetDKS3 the bar bytes.
                DataCenter._MainWindow.Device_Keyboard_Strike700.SetDKS1(DataCenter._MainWindow.Device_Keyboard_Strike700.MappingLocation, localRTToggle); //default值使用json保存的RTToggle;
                DataCenter._MainWindow.Device_Keyboard_Strike700.SetDKS2(DataCenter._MainWindow.Device_Keyboard_Strike700.MappingLocation, DataCenter._MainWindow.Device_Keyboard_Strike700.PressDeep_L, DataCenter._MainWindow.Device_Keyboard_Strike700.PressDeep_H);
                DataCenter._MainWindow.Device_Keyboard_Strike700.SetDKS3(DataCenter._MainWindow.Device_Keyboard_Strike700.MappingLocation, DataCenter._MainWindow.Device_Keyboard_Strike700.bar);

                // 嵌入 JSON 緩衝區
                jsonUpdates.Add(0, DataCenter._MainWindow.Device_Keyboard_Strike700.ComboKey_DKS1);
                jsonUpdates.Add(1, DataCenter._MainWindow.Device_Keyboard_Strike700.ComboKey_DKS2);
                jsonUpdates.Add(2, DataCenter._MainWindow.Device_Keyboard_Strike700.ComboKey_DKS3);
                jsonUpdates.Add(3, DataCenter._MainWindow.Device_Keyboard_Strike700.ComboKey_DKS4);
                // The DKS mode byte is 2, or 2 + 0x80 = 0x82 (130) with RT on.
                jsonUpdates.Add(4, new byte[] { (byte)(2 + (localRTToggle ? 0x80 : 0)) });
                // Group 11 stores depth low byte then high byte. For example, low 0x2C and high
                // 0x01 is logged as 44 + (1 << 8) = 300.
                jsonUpdates.Add(11, new byte[] { DataCenter._MainWindow.Device_Keyboard_Strike700.PressDeep_L, DataCenter._MainWindow.Device_Keyboard_Strike700.PressDeep_H });
                // Group 14 stores the bar array as given, so its length follows that array.
                jsonUpdates.Add(14, DataCenter._MainWindow.Device_Keyboard_Strike700.bar);

                DataCenter._MainWindow.ProgramLogMessagePrint("按鍵[" + LocalKeyName + "] Map DKS \n\t" + BitConverter.ToString(DataCenter._MainWindow.Device_Keyboard_Strike700.ComboKey_DKS1) + "\n\t" + BitConverter.ToString(DataCenter._MainWindow.Device_Keyboard_Strike700.ComboKey_DKS2) + "\n\t" + BitConverter.ToString(DataCenter._MainWindow.Device_Keyboard_Strike700.ComboKey_DKS3) + "\n\t" + BitConverter.ToString(DataCenter._MainWindow.Device_Keyboard_Strike700.ComboKey_DKS4) + $"\n\t深度:{DataCenter._MainWindow.Device_Keyboard_Strike700.PressDeep_L + (DataCenter._MainWindow.Device_Keyboard_Strike700.PressDeep_H << 8)}" + $"\n\tSldebarvalue:" + BitConverter.ToString(DataCenter._MainWindow.Device_Keyboard_Strike700.bar) + " ");
                
                _isDKSMode = false;
            }
            // MT uses two slots. Slot 0 comes from ComboKey_MT1 and slot 1 from ComboKey_MT2. Each
            // empty slot is replaced by the key's default action.
            if (_isMTMode == true)
            {
                // A slot counts as empty when its first four bytes read as a zero Int32. The array
                // needs at least four bytes for this read.
                if (BitConverter.ToInt32(DataCenter._MainWindow.Device_Keyboard_Strike700.ComboKey_MT1, 0) == 0)
                {
                    // Keys 0x47 and 0x41 have function payloads as their defaults, {0x0A,0x18,0,0}
                    // and {0x0A,0x01,0,0}, and are sent with SetFunctionKey. Every other key is
                    // sent its Defaultmap code in byte 2 with SetComboKey.
                    if (DataCenter._MainWindow.Device_Keyboard_Strike700.MappingLocation == 0x47)
                    {
                        // The shared Func field is overwritten here, so its earlier content is
                        // lost.
                        DataCenter._MainWindow.Device_Keyboard_Strike700.Func = new byte[] { 0x0A, 0x18, 0x00, 0x00 };
                        DataCenter._MainWindow.Device_Keyboard_Strike700.SetFunctionKey(DataCenter._MainWindow.Device_Keyboard_Strike700.MappingLocation, DataCenter._MainWindow.Device_Keyboard_Strike700.CurrentProfile, DataCenter._MainWindow.Device_Keyboard_Strike700.Func, 0, 0);
                        jsonUpdates.Add(0, DataCenter._MainWindow.Device_Keyboard_Strike700.Func);
                    }
                    else if (DataCenter._MainWindow.Device_Keyboard_Strike700.MappingLocation == 0x41)
                    {
                        DataCenter._MainWindow.Device_Keyboard_Strike700.Func = new byte[] { 0x0A, 0x01, 0x00, 0x00 };
                        DataCenter._MainWindow.Device_Keyboard_Strike700.SetFunctionKey(DataCenter._MainWindow.Device_Keyboard_Strike700.MappingLocation, DataCenter._MainWindow.Device_Keyboard_Strike700.CurrentProfile, DataCenter._MainWindow.Device_Keyboard_Strike700.Func, 0, 0);
                        jsonUpdates.Add(0, DataCenter._MainWindow.Device_Keyboard_Strike700.Func);
                    }
                    else
                    {
                        // Byte 2 of a plain default action holds the key's default code from
                        // Defaultmap.
                        byte[] defaultBytes = new byte[] { 0x00, 0x00, Defaultmap(DataCenter._MainWindow.Device_Keyboard_Strike700.MappingLocation), 0x00 };
                        DataCenter._MainWindow.Device_Keyboard_Strike700.SetComboKey(DataCenter._MainWindow.Device_Keyboard_Strike700.MappingLocation, DataCenter._MainWindow.Device_Keyboard_Strike700.CurrentProfile, defaultBytes, 1, 0);
                        jsonUpdates.Add(0, defaultBytes);
                    }
                }
                else
                {
                    DataCenter._MainWindow.Device_Keyboard_Strike700.SetComboKey(DataCenter._MainWindow.Device_Keyboard_Strike700.MappingLocation, DataCenter._MainWindow.Device_Keyboard_Strike700.CurrentProfile, DataCenter._MainWindow.Device_Keyboard_Strike700.ComboKey_MT1, 0, 0);
                    jsonUpdates.Add(0, DataCenter._MainWindow.Device_Keyboard_Strike700.ComboKey_MT1);
                }

                // Same fallback as slot 0, but every write here targets step 1 and passes 1 in the
                // flag position.
                if (BitConverter.ToInt32(DataCenter._MainWindow.Device_Keyboard_Strike700.ComboKey_MT2, 0) == 0)
                {
                    if (DataCenter._MainWindow.Device_Keyboard_Strike700.MappingLocation == 0x47)
                    {
                        DataCenter._MainWindow.Device_Keyboard_Strike700.Func = new byte[] { 0x0A, 0x18, 0x00, 0x00 };
                        DataCenter._MainWindow.Device_Keyboard_Strike700.SetFunctionKey(DataCenter._MainWindow.Device_Keyboard_Strike700.MappingLocation, DataCenter._MainWindow.Device_Keyboard_Strike700.CurrentProfile, DataCenter._MainWindow.Device_Keyboard_Strike700.Func, 1, 1);
                        jsonUpdates.Add(1, DataCenter._MainWindow.Device_Keyboard_Strike700.Func);
                    }
                    else if (DataCenter._MainWindow.Device_Keyboard_Strike700.MappingLocation == 0x41)
                    {
                        DataCenter._MainWindow.Device_Keyboard_Strike700.Func = new byte[] { 0x0A, 0x01, 0x00, 0x00 };
                        DataCenter._MainWindow.Device_Keyboard_Strike700.SetFunctionKey(DataCenter._MainWindow.Device_Keyboard_Strike700.MappingLocation, DataCenter._MainWindow.Device_Keyboard_Strike700.CurrentProfile, DataCenter._MainWindow.Device_Keyboard_Strike700.Func, 1, 1);
                        jsonUpdates.Add(1, DataCenter._MainWindow.Device_Keyboard_Strike700.Func);
                    }
                    else
                    {
                        byte[] defaultBytes = new byte[] { 0x00, 0x00, Defaultmap(DataCenter._MainWindow.Device_Keyboard_Strike700.MappingLocation), 0x00 };
                        DataCenter._MainWindow.Device_Keyboard_Strike700.SetComboKey(DataCenter._MainWindow.Device_Keyboard_Strike700.MappingLocation, DataCenter._MainWindow.Device_Keyboard_Strike700.CurrentProfile, defaultBytes, 1, 1);
                        jsonUpdates.Add(1, defaultBytes);
                    }
                }
                else
                {
                    DataCenter._MainWindow.Device_Keyboard_Strike700.SetComboKey(DataCenter._MainWindow.Device_Keyboard_Strike700.MappingLocation, DataCenter._MainWindow.Device_Keyboard_Strike700.CurrentProfile, DataCenter._MainWindow.Device_Keyboard_Strike700.ComboKey_MT2, 1, 1);
                    jsonUpdates.Add(1, DataCenter._MainWindow.Device_Keyboard_Strike700.ComboKey_MT2);
                }
                
                // SetMT1 carries the RT setting and SetMT2 the hold time.
                DataCenter._MainWindow.Device_Keyboard_Strike700.SetMT1(DataCenter._MainWindow.Device_Keyboard_Strike700.MappingLocation, localRTToggle); //default值使用json保存的RTToggle;
                DataCenter._MainWindow.Device_Keyboard_Strike700.SetMT2(DataCenter._MainWindow.Device_Keyboard_Strike700.MappingLocation, DataCenter._MainWindow.Device_Keyboard_Strike700.PressTime);

                // The MT mode byte is 3, or 0x83 with RT on. Group 12 stores the one-byte press
                // time.
                jsonUpdates.Add(4, new byte[] { (byte)(3 + (localRTToggle ? 0x80 : 0)) });
                jsonUpdates.Add(12, new byte[] { DataCenter._MainWindow.Device_Keyboard_Strike700.PressTime });

                DataCenter._MainWindow.ProgramLogMessagePrint("按鍵[" + LocalKeyName + "] Map DKS \n\t" + BitConverter.ToString(DataCenter._MainWindow.Device_Keyboard_Strike700.ComboKey_MT1) + "\n\t" + BitConverter.ToString(DataCenter._MainWindow.Device_Keyboard_Strike700.ComboKey_MT2) + $"\n\t時間:{DataCenter._MainWindow.Device_Keyboard_Strike700.PressTime} "); 
                
                _isMTMode = false;
            }
            // Toggle mapping writes only slot 0, using ComboKey_TGL or the same default fallback
            // as MT when it is all zero.
            if (_isTGLMode == true)
            {
                if (BitConverter.ToInt32(DataCenter._MainWindow.Device_Keyboard_Strike700.ComboKey_TGL, 0) == 0)
                {
                    if (DataCenter._MainWindow.Device_Keyboard_Strike700.MappingLocation == 0x47)
                    {
                        DataCenter._MainWindow.Device_Keyboard_Strike700.Func = new byte[] { 0x0A, 0x18, 0x00, 0x00 };
                        DataCenter._MainWindow.Device_Keyboard_Strike700.SetFunctionKey(DataCenter._MainWindow.Device_Keyboard_Strike700.MappingLocation, DataCenter._MainWindow.Device_Keyboard_Strike700.CurrentProfile, DataCenter._MainWindow.Device_Keyboard_Strike700.Func, 1, 0);
                        jsonUpdates.Add(0, DataCenter._MainWindow.Device_Keyboard_Strike700.Func);
                    }
                    else if (DataCenter._MainWindow.Device_Keyboard_Strike700.MappingLocation == 0x41)
                    {
                        DataCenter._MainWindow.Device_Keyboard_Strike700.Func = new byte[] { 0x0A, 0x01, 0x00, 0x00 };
                        DataCenter._MainWindow.Device_Keyboard_Strike700.SetFunctionKey(DataCenter._MainWindow.Device_Keyboard_Strike700.MappingLocation, DataCenter._MainWindow.Device_Keyboard_Strike700.CurrentProfile, DataCenter._MainWindow.Device_Keyboard_Strike700.Func, 1, 0);
                        jsonUpdates.Add(0, DataCenter._MainWindow.Device_Keyboard_Strike700.Func);
                    }
                    else
                    {
                        byte[] defaultBytes = new byte[] { 0x00, 0x00, Defaultmap(DataCenter._MainWindow.Device_Keyboard_Strike700.MappingLocation), 0x00 };
                        DataCenter._MainWindow.Device_Keyboard_Strike700.SetComboKey(DataCenter._MainWindow.Device_Keyboard_Strike700.MappingLocation, DataCenter._MainWindow.Device_Keyboard_Strike700.CurrentProfile, defaultBytes, 1, 0);
                        jsonUpdates.Add(0, defaultBytes);
                    }
                }
                else
                {
                    DataCenter._MainWindow.Device_Keyboard_Strike700.SetComboKey(DataCenter._MainWindow.Device_Keyboard_Strike700.MappingLocation, DataCenter._MainWindow.Device_Keyboard_Strike700.CurrentProfile, DataCenter._MainWindow.Device_Keyboard_Strike700.ComboKey_TGL, 1, 0);
                    jsonUpdates.Add(0, DataCenter._MainWindow.Device_Keyboard_Strike700.ComboKey_TGL);
                }

                // TGL_Mode 4 selects the long-press variant and any other value selects click.
                if (DataCenter._MainWindow.Device_Keyboard_Strike700.TGL_Mode == 4) { DataCenter._MainWindow.Device_Keyboard_Strike700.SetTGL_LongPress(DataCenter._MainWindow.Device_Keyboard_Strike700.MappingLocation, localRTToggle); }
                else { DataCenter._MainWindow.Device_Keyboard_Strike700.SetTGL_Click(DataCenter._MainWindow.Device_Keyboard_Strike700.MappingLocation, localRTToggle); }

                // The mode byte here is TGL_Mode itself plus 0x80 for RT, so the JSON keeps which
                // toggle variant was chosen. For example, mode 4 with RT on is stored as 0x84.
                jsonUpdates.Add(4, new byte[] { (byte)(DataCenter._MainWindow.Device_Keyboard_Strike700.TGL_Mode + (localRTToggle ? 0x80 : 0x00)) });
                DataCenter._MainWindow.ProgramLogMessagePrint("按鍵[" + LocalKeyName + "] Map DKS " + $"\n\t模式{DataCenter._MainWindow.Device_Keyboard_Strike700.TGL_Mode}" + $"\n\t時間:" + BitConverter.ToString(DataCenter._MainWindow.Device_Keyboard_Strike700.ComboKey_TGL) + " "); 

                _isTGLMode = false;
            }
            // All non-snap updates reach the file in one read-modify-write. An empty dictionary
            // means no mode wrote anything, and the file is not touched.
            if (jsonUpdates.Count > 0){UpdateLocalJson(DataCenter._MainWindow.Device_Keyboard_Strike700.CurrentProfile, DataCenter._MainWindow.Device_Keyboard_Strike700.MappingLocation, jsonUpdates);}
            // The snap flag is not cleared by the blocks above, so this runs only when snap was
            // the requested mode. It writes the two keys' JSON entries separately.
            if (_isSnapMode == true)
            {
                // 1. 定義緩衝區字典
                Dictionary<int, byte[]> srcUpdates = new Dictionary<int, byte[]>();
                // tgtUpdates is written to the partner key's entry, not to the mapped key's.
                Dictionary<int, byte[]> tgtUpdates = new Dictionary<int, byte[]>();

                // --- Step 1: 清除原始按鍵 (硬體清空) ---
                if (keystatus != "Default" && keystatus != "Default")
                {
                    // The source key is first reset on the device, with stopFlag 1 on its last
                    // slot write. Its JSON slots are then set to the same defaults so that the
                    // file matches the hardware.
                    ResetKeyToDefaultHardware(DataCenter._MainWindow.Device_Keyboard_Strike700.MappingLocation, DataCenter._MainWindow.Device_Keyboard_Strike700.CurrentProfile, localRTToggle, 1);
                    // The same zero array is stored for slots 1 to 3. This is harmless because
                    // UpdateLocalJson turns each one into text.
                    byte[] buffer = new byte[] { 0x00, 0x00, 0x00, 0x00 };
                    switch (DataCenter._MainWindow.Device_Keyboard_Strike700.MappingLocation)
                    {
                        case 0x41:
                            DataCenter._MainWindow.Device_Keyboard_Strike700.Func = new byte[] { 0x0A, 0x01, 0x00, 0x00 };
                            srcUpdates.Add(0, DataCenter._MainWindow.Device_Keyboard_Strike700.Func);
                            break;
                        case 0x47:
                            DataCenter._MainWindow.Device_Keyboard_Strike700.Func = new byte[] { 0x0A, 0x18, 0x00, 0x00 };
                            srcUpdates.Add(0, DataCenter._MainWindow.Device_Keyboard_Strike700.Func);
                            break;
                        default:
                            byte[] defaultBuffer = new byte[] { 0x00, 0x00, Defaultmap(DataCenter._MainWindow.Device_Keyboard_Strike700.MappingLocation), 0x00 };
                            srcUpdates.Add(0, defaultBuffer);
                            break;
                    }
                    srcUpdates.Add(1, buffer);
                    srcUpdates.Add(2, buffer);
                    srcUpdates.Add(3, buffer);
                    // Blocks the UI thread for 250 ms between the reset writes and the snap
                    // commands.
                    System.Threading.Thread.Sleep(250);
                }
                // Both keys are put into snap mode with the source key's RT setting. The partner's
                // own saved RT value is not read.
                DataCenter._MainWindow.Device_Keyboard_Strike700.SetSnapMode(DataCenter._MainWindow.Device_Keyboard_Strike700.MappingLocation, localRTToggle); //default值使用json保存的RTToggle;
                DataCenter._MainWindow.Device_Keyboard_Strike700.SetSnapMode(DataCenter._MainWindow.Device_Keyboard_Strike700.SnapKeyLocation, localRTToggle); //default值使用json保存的RTToggle;
                // Each key is linked to the other. The last argument is 0 for the mapped key and 1
                // for the partner.
                DataCenter._MainWindow.Device_Keyboard_Strike700.SetSnapKey(DataCenter._MainWindow.Device_Keyboard_Strike700.MappingLocation, DataCenter._MainWindow.Device_Keyboard_Strike700.SnapKeyLocation, 0);
                DataCenter._MainWindow.Device_Keyboard_Strike700.SetSnapKey(DataCenter._MainWindow.Device_Keyboard_Strike700.SnapKeyLocation, DataCenter._MainWindow.Device_Keyboard_Strike700.MappingLocation, 1);

                // 存入緩衝區
                srcUpdates.Add(4, new byte[] { (byte)(7 + (localRTToggle ? 0x80 : 0)) });
                // Group 13 stores the partner location. For example, linking 0x1A with 0x1B stores
                // "1B" on 0x1A and "1A" on 0x1B, and both get mode byte 7 or 0x87.
                srcUpdates.Add(13, new byte[] { DataCenter._MainWindow.Device_Keyboard_Strike700.SnapKeyLocation });
                UpdateLocalJson(DataCenter._MainWindow.Device_Keyboard_Strike700.CurrentProfile, DataCenter._MainWindow.Device_Keyboard_Strike700.MappingLocation, srcUpdates);
                tgtUpdates.Add(4, new byte[] { (byte)(7 + (localRTToggle ? 0x80 : 0)) });
                tgtUpdates.Add(13, new byte[] { DataCenter._MainWindow.Device_Keyboard_Strike700.MappingLocation });
                UpdateLocalJson(DataCenter._MainWindow.Device_Keyboard_Strike700.CurrentProfile, DataCenter._MainWindow.Device_Keyboard_Strike700.SnapKeyLocation, tgtUpdates);

                DataCenter._MainWindow.ProgramLogMessagePrint($"按鍵按鍵[" + LocalKeyName + "]已和按鍵" + GetKeyString(DataCenter._MainWindow.Device_Keyboard_Strike700.SnapKeyLocation) + $"綁定");
                _isSnapMode = false;
            }
            
            // Closes every mode settings panel and shows the mapping buttons again, whichever mode
            // was applied.
            Group_ComboKeys_Settings.Visibility = Visibility.Hidden;
            MacroProfile.Visibility = Visibility.Hidden;
            Button_MappingButtons.Visibility = Visibility.Visible;
            SetKeyMapping.Visibility = Visibility.Hidden;
            BackKeyMapping.Visibility = Visibility.Hidden;
            Group_Function_Settings.Visibility = Visibility.Hidden;
            Group_Snap_Settings.Visibility = Visibility.Hidden;
            Group_DKS_Settings.Visibility = Visibility.Hidden;
            Group_PressClick_Settings.Visibility = Visibility.Hidden;
            Group_ToggleSwitch_Settings.Visibility = Visibility.Hidden;
            // 恢復鍵盤按鍵的狀態
            RestoreKeyStatusUI(DataCenter._MainWindow.Device_Keyboard_Strike700.MappingLocation);

            // --- 2. 更新 UI 背景 (基於已發送的指令推導狀態) ---
            if (!string.IsNullOrEmpty(targetStatus))
            {
                // Repaints from targetStatus, the status captured before the flags were cleared.
                // An empty status skips the repaint.
                UpdateKeyBackground(DataCenter._MainWindow.Device_Keyboard_Strike700.MappingLocation, targetStatus, hexValue);
                
                // 針對 SnapKey 的綁定，必須同時更新被綁定的目標按鍵外觀
                if (targetStatus == "SnapKey" && DataCenter._MainWindow.Device_Keyboard_Strike700.SnapKeyLocation != 0xFF)
                {
                    // 0xFF means no partner, so only a real snap partner is repainted.
                    UpdateKeyBackground(DataCenter._MainWindow.Device_Keyboard_Strike700.SnapKeyLocation, targetStatus, "");
                }
            }
        }
        /// <summary>
        /// Returns one key to its default mapping on the device. It clears the snap link by
        /// pointing it at 0xFF, restores default magnetic settings with the given RT flag, writes
        /// the default action to slot 0, and zeroes slots 1 to 3. stopFlag is passed only on the
        /// slot 3 write.
        /// </summary>
        private void ResetKeyToDefaultHardware(byte hwId, byte pId, bool localRTToggle, byte stopFlag)
        {
            // Four zero bytes are used for every unused slot.
            byte[] defaultBuffer = new byte[] { 0x00, 0x00, 0x00, 0x00 };
            // 這裡統一處理 Fn 鍵或普通鍵的回歸
            if (hwId == 0x47)
            {
                byte[] defaultFunc = new byte[] { 0x0A, 0x18, 0x00, 0x00 };

                // Keys 0x47 and 0x41 get their slot 0 default through SetFunctionKey with a
                // function payload rather than a plain key code.
                DataCenter._MainWindow.Device_Keyboard_Strike700.SetSnapKey(hwId, 0xFF, 0);
                DataCenter._MainWindow.Device_Keyboard_Strike700.SetDefaultMagnetic(hwId, localRTToggle); //default值使用json保存的RTToggle;
                DataCenter._MainWindow.Device_Keyboard_Strike700.SetFunctionKey(hwId, pId, defaultFunc, 0, 0);
                DataCenter._MainWindow.Device_Keyboard_Strike700.SetComboKey(hwId, pId, defaultBuffer, 0, 1);
                DataCenter._MainWindow.Device_Keyboard_Strike700.SetComboKey(hwId, pId, defaultBuffer, 0, 2);
                DataCenter._MainWindow.Device_Keyboard_Strike700.SetComboKey(hwId, pId, defaultBuffer, stopFlag, 3);
            }
            else if (hwId == 0x41)
            {
                byte[] defaultFunc = new byte[] { 0x0A, 0x01, 0x00, 0x00 };

                DataCenter._MainWindow.Device_Keyboard_Strike700.SetSnapKey(hwId, 0xFF, 0);
                DataCenter._MainWindow.Device_Keyboard_Strike700.SetDefaultMagnetic(hwId, localRTToggle); //default值使用json保存的RTToggle;
                DataCenter._MainWindow.Device_Keyboard_Strike700.SetFunctionKey(hwId, pId, defaultFunc, 0, 0);
                DataCenter._MainWindow.Device_Keyboard_Strike700.SetComboKey(hwId, pId, defaultBuffer, 0, 1);
                DataCenter._MainWindow.Device_Keyboard_Strike700.SetComboKey(hwId, pId, defaultBuffer, 0, 2);
                DataCenter._MainWindow.Device_Keyboard_Strike700.SetComboKey(hwId, pId, defaultBuffer, stopFlag, 3);
            }
            else
            {
                // Other keys get {0, 0, Defaultmap(hwId), 0} in slot 0 through SetComboKey.
                byte[] defaultMap = new byte[] { 0x00, 0x00, Defaultmap(hwId), 0x00 };

                DataCenter._MainWindow.Device_Keyboard_Strike700.SetSnapKey(hwId, 0xFF, 0);
                DataCenter._MainWindow.Device_Keyboard_Strike700.SetDefaultMagnetic(hwId, localRTToggle); //default值使用json保存的RTToggle;
                DataCenter._MainWindow.Device_Keyboard_Strike700.SetComboKey(hwId, pId, defaultMap, 0, 0);
                DataCenter._MainWindow.Device_Keyboard_Strike700.SetComboKey(hwId, pId, defaultBuffer, 0, 1);
                DataCenter._MainWindow.Device_Keyboard_Strike700.SetComboKey(hwId, pId, defaultBuffer, 0, 2);
                DataCenter._MainWindow.Device_Keyboard_Strike700.SetComboKey(hwId, pId, defaultBuffer, stopFlag, 3);
            }
            // Pauses 50 ms after the reset commands before returning.
            System.Threading.Thread.Sleep(50);
        }
        /// <summary>
        /// Writes the default action and empty slots to the device, like ResetKeyToDefaultHardware,
        /// but leaves the snap link and magnetic settings untouched.
        /// </summary>
        private void DeletMacroKeyToDefault(byte hwId, byte pId, byte stopFlag)
        {
            byte[] defaultBuffer = new byte[] { 0x00, 0x00, 0x00, 0x00 };

            // The slot 0 payload is chosen from the currently selected MappingLocation, while
            // every write goes to hwId.
            switch (DataCenter._MainWindow.Device_Keyboard_Strike700.MappingLocation)
            {
                case 0x47:
                    byte[] defaultFunc = new byte[] { 0x0A, 0x18, 0x00, 0x00 };
                    DataCenter._MainWindow.Device_Keyboard_Strike700.SetFunctionKey(hwId, pId, defaultFunc, 0, 0);
                    break;
                case 0x41:
                    byte[] defaultFunc1 = new byte[] { 0x0A, 0x01, 0x00, 0x00 };
                    DataCenter._MainWindow.Device_Keyboard_Strike700.SetFunctionKey(hwId, pId, defaultFunc1, 0, 0);
                    break;
                default:
                    byte[] defaultMap = new byte[] { 0x00, 0x00, Defaultmap(hwId), 0x00 };
                    DataCenter._MainWindow.Device_Keyboard_Strike700.SetComboKey(hwId, pId, defaultMap, 0, 0);
                    break;
            }
            // Slots 1 to 3 are zeroed and stopFlag is sent on the last one.
            DataCenter._MainWindow.Device_Keyboard_Strike700.SetComboKey(hwId, pId, defaultBuffer, 0, 1);
            DataCenter._MainWindow.Device_Keyboard_Strike700.SetComboKey(hwId, pId, defaultBuffer, 0, 2);
            DataCenter._MainWindow.Device_Keyboard_Strike700.SetComboKey(hwId, pId, defaultBuffer, stopFlag, 3);
        }
        /// <summary>
        /// Patches one key entry in the profile JSON. Each dictionary entry replaces the data group
        /// at its index with the bytes as space-separated hex. The status is then recomputed and
        /// the whole file is rewritten.
        /// </summary>
        private void UpdateLocalJson(int profileId, int keyLocation, Dictionary<int, byte[]> updates)
        {
            try
            {
                string jsonPath = GetProfileJsonPath(profileId);
                // A missing profile file is skipped without any log.
                if (!File.Exists(jsonPath)) return;

                string jsonContent = File.ReadAllText(jsonPath);
                KeyboardProfile profile = JsonConvert.DeserializeObject<KeyboardProfile>(jsonContent);

                // Matches the key the same way KeyMapping_Set_Click does, by "0x" plus two
                // uppercase hex digits. If no key matches, nothing is written.
                KeyUnit key = profile.Keys.FirstOrDefault(k => k.HardwareID.Equals($"0x{keyLocation:X2}", StringComparison.OrdinalIgnoreCase));
                if (key != null)
                {
                    foreach (var update in updates)
                    {
                        int idx = update.Key;
                        byte[] data = update.Value;

                        // Short group lists are padded so the index exists. For example, writing
                        // index 14 into a list of 5 first appends ten "00 00 00 00" entries.
                        while (key.DataGroups.Count <= idx) { key.DataGroups.Add("00 00 00 00"); }
                        // BitConverter gives "0A-18-00-00", which is stored as "0A 18 00 00". A
                        // one-byte entry such as the mode byte becomes "82".
                        key.DataGroups[idx] = BitConverter.ToString(data).Replace("-", " ");
                    }

                    // 當更新包含模式位元組 [4] 時，同時更新 RTToggle 狀態
                    if (updates.ContainsKey(4))
                    {
                        // Only the first byte of group 4 is checked.
                        byte[] modeData = updates[4];
                        if (modeData != null && modeData.Length > 0)
                        {
                            // Mode bytes with the 0x80 RT bit are at least 128, and the plain mode
                            // values used above (0, 2, 3, 7) are below the threshold. So 0x82
                            // (130) gives true and 0x03 gives false.
                            key.RTToggle = modeData[0] > 121;
                        }
                    }
                    
                    // The status is derived from the updated groups rather than passed in, so it
                    // follows whatever groups are now stored.
                    key.KeyStatus = IdentifyKeyStatus(key.DataGroups, (byte)keyLocation);
                    
                    string newJson = JsonConvert.SerializeObject(profile, Formatting.Indented);
                    // The whole profile is serialized with indentation and overwrites the file.
                    File.WriteAllText(jsonPath, newJson);
                }
            }
            catch (Exception ex)
            {
                // Read, parse, lookup and write errors are logged and not rethrown, so the device
                // may hold settings that the file does not.
                DataCenter._MainWindow.ErrorLogMessagePrint("更新 JSON 失敗: " + ex.Message);
            }
        }
    }
}
