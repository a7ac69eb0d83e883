/*
 * Turns the key-mapping choice made in the STRIKE700 editor into device commands and a matching
 * entry in the profile's JSON file. KeyMapping_Set_Click reads the selected key's RTToggle from
 * the JSON and picks a branch from the mode flags. The branch sends that mode's Set* calls and
 * collects the same bytes in a slot-indexed dictionary, which UpdateLocalJson merges into the
 * key's DataGroups. Snap pairing writes both keys. Each branch clears its own flag, and the editor
 * panels are then hidden and the key background refreshed. ResetKeyToDefaultHardware and
 * DeletMacroKeyToDefault restore a key's default slot-0 data and zero slots 1 to 3; keys 0x47 and
 * 0x41 get fixed function codes instead of a Defaultmap value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Forms;
using System.IO;
using static UC_Gaming_Gear.DataCenter;
using Newtonsoft.Json;

namespace UC_Gaming_Gear
{
    /// <summary>
    /// UC_Keyboard_STRIKE700.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Keyboard_STRIKE700 : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Saves the pending mapping for MappingLocation. Device writes and JSON updates both
        /// happen inside this call on the UI thread, and on the snap-pairing path the thread is
        /// also paused. The status byte stored in slot 4 carries the mode in its low bits plus 0x80
        /// when RTToggle is on; DKS with RTToggle on, for example, is stored as 0x82.
        /// </summary>
        private void KeyMapping_Set_Click(object sender, RoutedEventArgs e)
        {
            // MappingLocation 0 is treated as no key: the handler returns before any device write,
            // JSON change or UI change.
            if (DataCenter._MainWindow.Device_Keyboard_Strike700.MappingLocation == 0) return;
            // Profile status of the partner key named by SnapKeyLocation, read before anything is
            // written; only the snap check below uses it.
            string currentHardwareStatus = GetKeyStatusFromProfile(DataCenter._MainWindow.Device_Keyboard_Strike700.SnapKeyLocation);
            string keyName = GetKeyString(DataCenter._MainWindow.Device_Keyboard_Strike700.MappingLocation);

            // keystatus is a member holding the selected key's status as it stands when the click
            // arrives. If that key is already a SnapKey and snap mode is chosen again, the editor
            // just goes back and logs, and _isSnapMode is left set.
            if (keystatus == "SnapKey" && _isSnapMode == true)
            {
                Button_Click__KeyMapping_Back(null, null);
                DataCenter._MainWindow.ProgramLogMessagePrint("按鍵以綁定SnapKey");
                return;
            }
            // In snap mode, any partner status other than "Default" stops the save, returns to
            // the mapping view, and shows the wrong-mapping hint popup with the snap button still
            // checked.
            if (_isSnapMode == true && currentHardwareStatus != "Default")
            {
                DataCenter._MainWindow.ProgramLogMessagePrint(string.Format("按鍵{0}以綁訂其他功能，無法設定", DataCenter._MainWindow.Device_Keyboard_Strike700.SnapKeyLocation));
                _isSnapMode = false;
                this.Button_Click__KeyMapping_Back(null, null);
                this.Button_Snapkey.IsChecked = true;
                DataCenter._MainWindow._content.Text = this.TryFindResource("T_String_STRIKE700_Mapping_SnapKey_WrongMappingHint") as string;
                DataCenter._MainWindow.grid_PopMessage.Visibility = System.Windows.Visibility.Visible;
                return;
            }

            // mappedValue stays empty except in function mode, where it carries the hex text
            // passed to UpdateKeyBackground at the end.
            string originalTargetStatus = "";
            string mappedValue = "";

            // The first set flag wins, in this order, and keystatus is overwritten with that
            // mode's name; if no flag is set, keystatus keeps its earlier value.
            if (this._isComboKeyMode) keystatus = "ComboKey";
            else if (this._isMacroMode) keystatus = "Macro";
            else if (this._isFunctionMode) keystatus = "FunctionKey";
            else if (this._isDKSMode) keystatus = "DKS";
            else if (this._isMTMode) keystatus = "MT";
            else if (this._isTGLMode) keystatus = "TGL";
            else if (this._isSnapMode) keystatus = "SnapKey";

            // Captured here because the branches below clear their flags. It decides the
            // background refresh at the end and can be the old keystatus when no mode was active.
            originalTargetStatus = keystatus;

            // RTToggle comes from the JSON as stored before this save, so the new mapping keeps
            // the key's existing RTToggle. A missing file, a missing entry, or any read or parse
            // exception leaves it false.
            bool rtToggleValue = false;
            try
            {
                string path = GetProfileJsonPath(DataCenter._MainWindow.Device_Keyboard_Strike700.CurrentProfile);
                if (File.Exists(path))
                {
                    var ref_ = JsonConvert.DeserializeObject<KeyboardProfile>(File.ReadAllText(path));
                    byte hwId = DataCenter._MainWindow.Device_Keyboard_Strike700.MappingLocation;
                    // Keys are matched by HardwareID text in two-digit hex form, ignoring case:
                    // location 0x47 matches "0x47", and location 5 matches "0x05".
                    var keyEntry = ref_.Keys.FirstOrDefault(k => k.HardwareID.Equals($"0x{hwId:X2}", StringComparison.OrdinalIgnoreCase));
                    if (keyEntry != null) rtToggleValue = keyEntry.RTToggle;
                }
            }
            catch { rtToggleValue = false; }
            byte snapdata = 0xFF;
            DataCenter._MainWindow.Device_Keyboard_Strike700.GetSnapKey(DataCenter._MainWindow.Device_Keyboard_Strike700.MappingLocation, out snapdata);

            // Maps a slot index to the bytes for the mapped key's DataGroups. In this file, slots
            // 0 to 3 hold key actions, 4 the status byte, 11 the DKS press depth, 12 the MT press
            // time, 13 the snap partner and 14 the DKS bar. Dictionary.Add throws on a repeated
            // index, so two branches both adding slot 0 in one call would fail.
            var FWupdate = new Dictionary<int, byte[]>();

            if (this._isComboKeyMode == true)
            {
                DataCenter._MainWindow.Device_Keyboard_Strike700.SetDefaultMagnetic(DataCenter._MainWindow.Device_Keyboard_Strike700.MappingLocation, rtToggleValue);
                // SetDefaultMagnetic runs first with the stored RTToggle; then the combo goes to
                // slot 0 (the last argument) with the flag argument 1.
                DataCenter._MainWindow.Device_Keyboard_Strike700.SetComboKey(DataCenter._MainWindow.Device_Keyboard_Strike700.MappingLocation, DataCenter._MainWindow.Device_Keyboard_Strike700.CurrentProfile, DataCenter._MainWindow.Device_Keyboard_Strike700.ComboKey, 1, 0);
                FWupdate.Add(0, DataCenter._MainWindow.Device_Keyboard_Strike700.ComboKey);
                // Status byte 0x00 for a combo, or 0x80 with RTToggle.
                FWupdate.Add(4, new byte[] { rtToggleValue ? (byte)0x80 : (byte)0x00 });
                DataCenter._MainWindow.ProgramLogMessagePrint("按鍵[" + keyName + "] Map ComboKey " + BitConverter.ToString(DataCenter._MainWindow.Device_Keyboard_Strike700.ComboKey));
                this._isComboKeyMode = false;
            }
            if (this._isMacroMode == true)
            {
                DataCenter._MainWindow.Device_Keyboard_Strike700.SetDefaultMagnetic(DataCenter._MainWindow.Device_Keyboard_Strike700.MappingLocation, rtToggleValue);
                // With no macro selected, only SetDefaultMagnetic is sent and no JSON slots are
                // staged, yet the panels still close and the flag is still cleared.
                MacroItem selected = List_MacroDataProfile.SelectedItem as MacroItem;

                if (selected != null)
                {
                    // The combo box index is cast straight to a byte, so index 2 sends mode 2.
                    byte mode = (byte)Button_ComboBox_MarcoMode.SelectedIndex;
                    byte id = (byte)selected.FileID;

                    DataCenter._MainWindow.Device_Keyboard_Strike700.SetMacro(
                        DataCenter._MainWindow.Device_Keyboard_Strike700.MappingLocation,
                        DataCenter._MainWindow.Device_Keyboard_Strike700.CurrentProfile,
                        mode,
                        id
                    );
                    // After SetMacro binds the key, the selected macro's content is pushed with
                    // SyncSingleMacroToFirmware under the same file ID.
                    SyncSingleMacroToFirmware(id);

                    // Slot 0 is stored as 09, mode, macro ID, 00; mode 1 with ID 3 is stored as
                    // "09 01 03 00".
                    FWupdate.Add(0, new byte[] { 0x09, mode, id, 0x00 });
                    FWupdate.Add(4, new byte[] { rtToggleValue ? (byte)0x80 : (byte)0x00 });
                }

                MacroEdit.Visibility = System.Windows.Visibility.Hidden;
                Macro_Profile_Rename.Visibility = System.Windows.Visibility.Hidden;


                DataCenter._MainWindow.ProgramLogMessagePrint($"按鍵[{keyName}] Map Macro {Button_ComboBox_MarcoMode.SelectedIndex}");
                this._isMacroMode = false;
            }
            if (this._isFunctionMode == true)
            {
                DataCenter._MainWindow.Device_Keyboard_Strike700.SetDefaultMagnetic(DataCenter._MainWindow.Device_Keyboard_Strike700.MappingLocation, rtToggleValue);
                // ComboKey_Func goes to slot 0 through SetFunctionKey with flag argument 1, and
                // the status byte is stored as for a combo.
                DataCenter._MainWindow.Device_Keyboard_Strike700.SetFunctionKey(DataCenter._MainWindow.Device_Keyboard_Strike700.MappingLocation, DataCenter._MainWindow.Device_Keyboard_Strike700.CurrentProfile,
                                                                                DataCenter._MainWindow.Device_Keyboard_Strike700.ComboKey_Func, 1, 0);
                FWupdate.Add(0, DataCenter._MainWindow.Device_Keyboard_Strike700.ComboKey_Func);
                FWupdate.Add(4, new byte[] { rtToggleValue ? (byte)0x80 : (byte)0x00 });
                // Hex with spaces: {0x0A, 0x18, 0, 0} becomes "0A 18 00 00", the same form
                // UpdateLocalJson stores.
                mappedValue = BitConverter.ToString(DataCenter._MainWindow.Device_Keyboard_Strike700.ComboKey_Func).Replace("-", " ");
                DataCenter._MainWindow.ProgramLogMessagePrint("按鍵[" + keyName + "] Map FunctionKey " + BitConverter.ToString(DataCenter._MainWindow.Device_Keyboard_Strike700.ComboKey_Func));
                this._isFunctionMode = false;
            }
            if (this._isDKSMode == true)
            {
                // The four DKS actions go to slots 0 to 3, and only the call for slot 3 passes 1
                // as the flag argument.
                DataCenter._MainWindow.Device_Keyboard_Strike700.SetComboKey(DataCenter._MainWindow.Device_Keyboard_Strike700.MappingLocation, DataCenter._MainWindow.Device_Keyboard_Strike700.CurrentProfile, DataCenter._MainWindow.Device_Keyboard_Strike700.ComboKey_DKS1, 0, 0);
                DataCenter._MainWindow.Device_Keyboard_Strike700.SetComboKey(DataCenter._MainWindow.Device_Keyboard_Strike700.MappingLocation, DataCenter._MainWindow.Device_Keyboard_Strike700.CurrentProfile, DataCenter._MainWindow.Device_Keyboard_Strike700.ComboKey_DKS2, 0, 1);
                DataCenter._MainWindow.Device_Keyboard_Strike700.SetComboKey(DataCenter._MainWindow.Device_Keyboard_Strike700.MappingLocation, DataCenter._MainWindow.Device_Keyboard_Strike700.CurrentProfile, DataCenter._MainWindow.Device_Keyboard_Strike700.ComboKey_DKS3, 0, 2);
                DataCenter._MainWindow.Device_Keyboard_Strike700.SetComboKey(DataCenter._MainWindow.Device_Keyboard_Strike700.MappingLocation, DataCenter._MainWindow.Device_Keyboard_Strike700.CurrentProfile, DataCenter._MainWindow.Device_Keyboard_Strike700.ComboKey_DKS4, 1, 3);
                // SetDKS1 carries the RTToggle, SetDKS2 the press depth as low and high bytes, and
                // SetDKS3 the bar bytes.
                DataCenter._MainWindow.Device_Keyboard_Strike700.SetDKS1(DataCenter._MainWindow.Device_Keyboard_Strike700.MappingLocation, rtToggleValue);
                DataCenter._MainWindow.Device_Keyboard_Strike700.SetDKS2(DataCenter._MainWindow.Device_Keyboard_Strike700.MappingLocation, DataCenter._MainWindow.Device_Keyboard_Strike700.PressDeep_L, DataCenter._MainWindow.Device_Keyboard_Strike700.PressDeep_H);
                DataCenter._MainWindow.Device_Keyboard_Strike700.SetDKS3(DataCenter._MainWindow.Device_Keyboard_Strike700.MappingLocation, DataCenter._MainWindow.Device_Keyboard_Strike700.bar);

                FWupdate.Add(0, DataCenter._MainWindow.Device_Keyboard_Strike700.ComboKey_DKS1);
                FWupdate.Add(1, DataCenter._MainWindow.Device_Keyboard_Strike700.ComboKey_DKS2);
                FWupdate.Add(2, DataCenter._MainWindow.Device_Keyboard_Strike700.ComboKey_DKS3);
                FWupdate.Add(3, DataCenter._MainWindow.Device_Keyboard_Strike700.ComboKey_DKS4);
                // Status 0x02 for DKS, or 0x82 with RTToggle.
                FWupdate.Add(4, new byte[] { rtToggleValue ? (byte)0x82 : (byte)0x02 });
                // Depth is stored low byte first in slot 11, and the log shows L + (H << 8); L
                // 0x2C with H 0x01 logs as 300.
                FWupdate.Add(11, new byte[] { DataCenter._MainWindow.Device_Keyboard_Strike700.PressDeep_L, DataCenter._MainWindow.Device_Keyboard_Strike700.PressDeep_H });
                FWupdate.Add(14, DataCenter._MainWindow.Device_Keyboard_Strike700.bar);

                DataCenter._MainWindow.ProgramLogMessagePrint("按鍵[" + keyName + "] Map DKS \n\t" +
                    BitConverter.ToString(DataCenter._MainWindow.Device_Keyboard_Strike700.ComboKey_DKS1) + "\n\t" +
                    BitConverter.ToString(DataCenter._MainWindow.Device_Keyboard_Strike700.ComboKey_DKS2) + "\n\t" +
                    BitConverter.ToString(DataCenter._MainWindow.Device_Keyboard_Strike700.ComboKey_DKS3) + "\n\t" +
                    BitConverter.ToString(DataCenter._MainWindow.Device_Keyboard_Strike700.ComboKey_DKS4) + $"\n\t深度:{DataCenter._MainWindow.Device_Keyboard_Strike700.PressDeep_L + (DataCenter._MainWindow.Device_Keyboard_Strike700.PressDeep_H << 8)}" + "\n\tSldebarvalue:" + BitConverter.ToString(DataCenter._MainWindow.Device_Keyboard_Strike700.bar) + " ");
                this._isDKSMode = false;
            }
            if (this._isMTMode == true)
            {
                // An MT action whose first four bytes read as zero is treated as unset and
                // replaced by the key's own default. BitConverter.ToInt32 throws if the array is
                // shorter than four bytes.
                if (BitConverter.ToInt32(DataCenter._MainWindow.Device_Keyboard_Strike700.ComboKey_MT1, 0) == 0)
                {
                    // Keys 0x47 and 0x41 get fixed function-key codes through Func instead of a
                    // Defaultmap value, and Func on the device object is overwritten along the
                    // way.
                    if (DataCenter._MainWindow.Device_Keyboard_Strike700.MappingLocation == 0x47)
                    {
                        DataCenter._MainWindow.Device_Keyboard_Strike700.Func = new byte[] { 0x0A, 0x18, 0x00, 0x00 };
                        DataCenter._MainWindow.Device_Keyboard_Strike700.SetFunctionKey(DataCenter._MainWindow.Device_Keyboard_Strike700.MappingLocation, DataCenter._MainWindow.Device_Keyboard_Strike700.CurrentProfile, DataCenter._MainWindow.Device_Keyboard_Strike700.Func, 0, 0);
                        FWupdate.Add(0, DataCenter._MainWindow.Device_Keyboard_Strike700.Func);
                    }
                    else if (DataCenter._MainWindow.Device_Keyboard_Strike700.MappingLocation == 0x41)
                    {
                        DataCenter._MainWindow.Device_Keyboard_Strike700.Func = new byte[] { 0x0A, 0x01, 0x00, 0x00 };
                        DataCenter._MainWindow.Device_Keyboard_Strike700.SetFunctionKey(DataCenter._MainWindow.Device_Keyboard_Strike700.MappingLocation, DataCenter._MainWindow.Device_Keyboard_Strike700.CurrentProfile, DataCenter._MainWindow.Device_Keyboard_Strike700.Func, 0, 0);
                        FWupdate.Add(0, DataCenter._MainWindow.Device_Keyboard_Strike700.Func);
                    }
                    else
                    {
                        // Every other key falls back to a combo whose byte 2 is the Defaultmap
                        // code for this location.
                        byte[] map = { 0x00, 0x00, Defaultmap(DataCenter._MainWindow.Device_Keyboard_Strike700.MappingLocation), 0x00 };
                        DataCenter._MainWindow.Device_Keyboard_Strike700.SetComboKey(DataCenter._MainWindow.Device_Keyboard_Strike700.MappingLocation, DataCenter._MainWindow.Device_Keyboard_Strike700.CurrentProfile, map, 1, 0);
                        FWupdate.Add(0, map);
                    }
                }
                else
                {
                    DataCenter._MainWindow.Device_Keyboard_Strike700.SetComboKey(DataCenter._MainWindow.Device_Keyboard_Strike700.MappingLocation, DataCenter._MainWindow.Device_Keyboard_Strike700.CurrentProfile, DataCenter._MainWindow.Device_Keyboard_Strike700.ComboKey_MT1, 0, 0);
                    FWupdate.Add(0, DataCenter._MainWindow.Device_Keyboard_Strike700.ComboKey_MT1);
                }
                // The same fallback applies to the second MT action, which is written to slot 1
                // with flag argument 1.
                if (BitConverter.ToInt32(DataCenter._MainWindow.Device_Keyboard_Strike700.ComboKey_MT2, 0) == 0)
                {
                    if (DataCenter._MainWindow.Device_Keyboard_Strike700.MappingLocation == 0x47)
                    {
                        DataCenter._MainWindow.Device_Keyboard_Strike700.Func = new byte[] { 0x0A, 0x18, 0x00, 0x00 };
                        DataCenter._MainWindow.Device_Keyboard_Strike700.SetFunctionKey(DataCenter._MainWindow.Device_Keyboard_Strike700.MappingLocation, DataCenter._MainWindow.Device_Keyboard_Strike700.CurrentProfile, DataCenter._MainWindow.Device_Keyboard_Strike700.Func, 1, 1);
                        FWupdate.Add(1, DataCenter._MainWindow.Device_Keyboard_Strike700.Func);
                    }
                    else if (DataCenter._MainWindow.Device_Keyboard_Strike700.MappingLocation == 0x41)
                    {
                        DataCenter._MainWindow.Device_Keyboard_Strike700.Func = new byte[] { 0x0A, 0x01, 0x00, 0x00 };
                        DataCenter._MainWindow.Device_Keyboard_Strike700.SetFunctionKey(DataCenter._MainWindow.Device_Keyboard_Strike700.MappingLocation, DataCenter._MainWindow.Device_Keyboard_Strike700.CurrentProfile, DataCenter._MainWindow.Device_Keyboard_Strike700.Func, 1, 1);
                        FWupdate.Add(1, DataCenter._MainWindow.Device_Keyboard_Strike700.Func);
                    }
                    else
                    {
                        byte[] map = { 0x00, 0x00, Defaultmap(DataCenter._MainWindow.Device_Keyboard_Strike700.MappingLocation), 0x00 };
                        DataCenter._MainWindow.Device_Keyboard_Strike700.SetComboKey(DataCenter._MainWindow.Device_Keyboard_Strike700.MappingLocation, DataCenter._MainWindow.Device_Keyboard_Strike700.CurrentProfile, map, 1, 1);
                        FWupdate.Add(1, map);
                    }
                }
                else
                {
                    DataCenter._MainWindow.Device_Keyboard_Strike700.SetComboKey(DataCenter._MainWindow.Device_Keyboard_Strike700.MappingLocation, DataCenter._MainWindow.Device_Keyboard_Strike700.CurrentProfile, DataCenter._MainWindow.Device_Keyboard_Strike700.ComboKey_MT2, 1, 1);
                    FWupdate.Add(1, DataCenter._MainWindow.Device_Keyboard_Strike700.ComboKey_MT2);
                }
                // SetMT1 carries the RTToggle, and SetMT2 carries PressTime, which is also stored
                // in slot 12.
                DataCenter._MainWindow.Device_Keyboard_Strike700.SetMT1(DataCenter._MainWindow.Device_Keyboard_Strike700.MappingLocation, rtToggleValue);
                DataCenter._MainWindow.Device_Keyboard_Strike700.SetMT2(DataCenter._MainWindow.Device_Keyboard_Strike700.MappingLocation, DataCenter._MainWindow.Device_Keyboard_Strike700.PressTime);

                // Status 0x03 for MT, or 0x83 with RTToggle.
                FWupdate.Add(4, new byte[] { rtToggleValue ? (byte)0x83 : (byte)0x03 });
                FWupdate.Add(12, new byte[] { DataCenter._MainWindow.Device_Keyboard_Strike700.PressTime });

                DataCenter._MainWindow.ProgramLogMessagePrint("按鍵[" + keyName + "] Map DKS \n\t" +
                    BitConverter.ToString(DataCenter._MainWindow.Device_Keyboard_Strike700.ComboKey_MT1) + "\n\t" +
                    BitConverter.ToString(DataCenter._MainWindow.Device_Keyboard_Strike700.ComboKey_MT2) + $"\n\t時間:{DataCenter._MainWindow.Device_Keyboard_Strike700.PressTime} ");
                this._isMTMode = false;
            }
            if (this._isTGLMode == true)
            {
                // TGL uses a single action in slot 0, with the same zero-means-default fallback as
                // MT.
                if (BitConverter.ToInt32(DataCenter._MainWindow.Device_Keyboard_Strike700.ComboKey_TGL, 0) == 0)
                {
                    if (DataCenter._MainWindow.Device_Keyboard_Strike700.MappingLocation == 0x47)
                    {
                        DataCenter._MainWindow.Device_Keyboard_Strike700.Func = new byte[] { 0x0A, 0x18, 0x00, 0x00 };
                        DataCenter._MainWindow.Device_Keyboard_Strike700.SetFunctionKey(DataCenter._MainWindow.Device_Keyboard_Strike700.MappingLocation, DataCenter._MainWindow.Device_Keyboard_Strike700.CurrentProfile, DataCenter._MainWindow.Device_Keyboard_Strike700.Func, 1, 0);
                        FWupdate.Add(0, DataCenter._MainWindow.Device_Keyboard_Strike700.Func);
                    }
                    else if (DataCenter._MainWindow.Device_Keyboard_Strike700.MappingLocation == 0x41)
                    {
                        DataCenter._MainWindow.Device_Keyboard_Strike700.Func = new byte[] { 0x0A, 0x01, 0x00, 0x00 };
                        DataCenter._MainWindow.Device_Keyboard_Strike700.SetFunctionKey(DataCenter._MainWindow.Device_Keyboard_Strike700.MappingLocation, DataCenter._MainWindow.Device_Keyboard_Strike700.CurrentProfile, DataCenter._MainWindow.Device_Keyboard_Strike700.Func, 1, 0);
                        FWupdate.Add(0, DataCenter._MainWindow.Device_Keyboard_Strike700.Func);
                    }
                    else
                    {
                        byte[] map = { 0x00, 0x00, Defaultmap(DataCenter._MainWindow.Device_Keyboard_Strike700.MappingLocation), 0x00 };
                        DataCenter._MainWindow.Device_Keyboard_Strike700.SetComboKey(DataCenter._MainWindow.Device_Keyboard_Strike700.MappingLocation, DataCenter._MainWindow.Device_Keyboard_Strike700.CurrentProfile, map, 1, 0);
                        FWupdate.Add(0, map);
                    }
                }
                else
                {
                    DataCenter._MainWindow.Device_Keyboard_Strike700.SetComboKey(DataCenter._MainWindow.Device_Keyboard_Strike700.MappingLocation, DataCenter._MainWindow.Device_Keyboard_Strike700.CurrentProfile, DataCenter._MainWindow.Device_Keyboard_Strike700.ComboKey_TGL, 1, 0);
                    FWupdate.Add(0, DataCenter._MainWindow.Device_Keyboard_Strike700.ComboKey_TGL);
                }
                // TGL_Mode 0x04 selects the long-press command; every other value uses the click
                // command.
                if (DataCenter._MainWindow.Device_Keyboard_Strike700.TGL_Mode == 0x04)
                {
                    DataCenter._MainWindow.Device_Keyboard_Strike700.SetTGL_LongPress(DataCenter._MainWindow.Device_Keyboard_Strike700.MappingLocation, rtToggleValue);
                }
                else
                {
                    DataCenter._MainWindow.Device_Keyboard_Strike700.SetTGL_Click(DataCenter._MainWindow.Device_Keyboard_Strike700.MappingLocation, rtToggleValue);
                }
                // The status byte is TGL_Mode plus 0x80 for RTToggle, so mode 0x04 with RTToggle
                // on is stored as 0x84.
                FWupdate.Add(4, new byte[] { (byte)(DataCenter._MainWindow.Device_Keyboard_Strike700.TGL_Mode + (rtToggleValue ? 0x80 : 0x00)) });
                DataCenter._MainWindow.ProgramLogMessagePrint("按鍵[" + keyName + "] Map DKS " + $"\n\t模式{DataCenter._MainWindow.Device_Keyboard_Strike700.TGL_Mode}" + "\n\t時間:" + BitConverter.ToString(DataCenter._MainWindow.Device_Keyboard_Strike700.ComboKey_TGL) + " ");
                this._isTGLMode = false;
            }
            // A snap-only save leaves this dictionary empty and writes the JSON in its own block
            // below.
            if (FWupdate.Count > 0)
            {
                UpdateLocalJson(DataCenter._MainWindow.Device_Keyboard_Strike700.CurrentProfile, DataCenter._MainWindow.Device_Keyboard_Strike700.MappingLocation, FWupdate);
            }
            
            // Snap pairing binds MappingLocation and SnapKeyLocation to each other on the device
            // and in the JSON.
            if (this._isSnapMode)
            {
                var updates = new Dictionary<int, byte[]>();
                // The key is first reset to its default layout on the device with stopFlag 1, and
                // the same default data is staged for slots 0 to 3, so the JSON drops any earlier
                // combo, DKS or MT actions.
                if (keystatus != "Default" && keystatus != "Default")
                {
                    this.ResetKeyToDefaultHardware(DataCenter._MainWindow.Device_Keyboard_Strike700.MappingLocation, DataCenter._MainWindow.Device_Keyboard_Strike700.CurrentProfile, rtToggleValue, 1);
                    // One zeroed array serves slots 1 to 3, and each is stored as "00 00 00 00".
                    byte[] nullDK = new byte[4];
                    switch (DataCenter._MainWindow.Device_Keyboard_Strike700.MappingLocation)
                    {
                        case 0x41:
                            DataCenter._MainWindow.Device_Keyboard_Strike700.Func = new byte[] { 0x0A, 0x01, 0x00, 0x00 };
                            updates.Add(0, DataCenter._MainWindow.Device_Keyboard_Strike700.Func);
                            break;
                        case 0x47:
                            DataCenter._MainWindow.Device_Keyboard_Strike700.Func = new byte[] { 0x0A, 0x18, 0x00, 0x00 };
                            updates.Add(0, DataCenter._MainWindow.Device_Keyboard_Strike700.Func);
                            break;
                        default:
                            byte[] keyData = { 0x00, 0x00, Defaultmap(DataCenter._MainWindow.Device_Keyboard_Strike700.MappingLocation), 0x00 };
                            updates.Add(0, keyData);
                            break;

                    }
                    updates.Add(1, nullDK);
                    updates.Add(2, nullDK);
                    updates.Add(3, nullDK);
                    // Blocks the UI thread for 250 ms after the reset, on top of the 50 ms inside
                    // ResetKeyToDefaultHardware, before the snap commands are sent.
                    Thread.Sleep(250);
                }

                // Both keys are switched to snap mode. Then each SetSnapKey call names the other
                // key as partner, with last argument 0 for the mapped key and 1 for the partner.
                DataCenter._MainWindow.Device_Keyboard_Strike700.SetSnapMode(DataCenter._MainWindow.Device_Keyboard_Strike700.MappingLocation, rtToggleValue);
                DataCenter._MainWindow.Device_Keyboard_Strike700.SetSnapMode(DataCenter._MainWindow.Device_Keyboard_Strike700.SnapKeyLocation, rtToggleValue);
                DataCenter._MainWindow.Device_Keyboard_Strike700.SetSnapKey(DataCenter._MainWindow.Device_Keyboard_Strike700.MappingLocation, DataCenter._MainWindow.Device_Keyboard_Strike700.SnapKeyLocation, 0);
                DataCenter._MainWindow.Device_Keyboard_Strike700.SetSnapKey(DataCenter._MainWindow.Device_Keyboard_Strike700.SnapKeyLocation, DataCenter._MainWindow.Device_Keyboard_Strike700.MappingLocation, 1);
                // Status 0x07, or 0x87 with RTToggle, and slot 13 holds the partner's location.
                updates.Add(4, new byte[] { rtToggleValue ? (byte)0x87 : (byte)0x07 });
                updates.Add(13, new byte[] { DataCenter._MainWindow.Device_Keyboard_Strike700.SnapKeyLocation });
                UpdateLocalJson(DataCenter._MainWindow.Device_Keyboard_Strike700.CurrentProfile,
                       DataCenter._MainWindow.Device_Keyboard_Strike700.MappingLocation, updates);
                // The partner gets only the status byte and a slot 13 pointing back; its slots 0
                // to 3 in the JSON are left as they were. The file is read and written again here,
                // so this second update sees the first.
                var updates2 = new Dictionary<int, byte[]>();
                updates2.Add(4, new byte[] { rtToggleValue ? (byte)0x87 : (byte)0x07 });
                updates2.Add(13, new byte[] { DataCenter._MainWindow.Device_Keyboard_Strike700.MappingLocation });
                UpdateLocalJson(DataCenter._MainWindow.Device_Keyboard_Strike700.CurrentProfile,
                       DataCenter._MainWindow.Device_Keyboard_Strike700.SnapKeyLocation, updates2);
                DataCenter._MainWindow.ProgramLogMessagePrint("按鍵按鍵[" + keyName + "]已和按鍵" + this.GetKeyString(DataCenter._MainWindow.Device_Keyboard_Strike700.SnapKeyLocation) + "綁定");
                this._isSnapMode = false;
            }
            // Closes every mapping panel and the Set and Back buttons and brings back the mapping
            // button grid, whichever branch ran.
            this.Group_ComboKeys_Settings.Visibility = System.Windows.Visibility.Hidden;

            this.MacroProfile.Visibility = System.Windows.Visibility.Hidden;
            this.Button_MappingButtons.Visibility = System.Windows.Visibility.Visible;
            this.SetKeyMapping.Visibility = System.Windows.Visibility.Hidden;
            this.BackKeyMapping.Visibility = System.Windows.Visibility.Hidden;

            this.Group_Function_Settings.Visibility = System.Windows.Visibility.Hidden;
            this.Group_Snap_Settings.Visibility = System.Windows.Visibility.Hidden;
            this.Group_DKS_Settings.Visibility = System.Windows.Visibility.Hidden;
            this.Group_PressClick_Settings.Visibility = System.Windows.Visibility.Hidden;
            this.Group_ToggleSwitch_Settings.Visibility = System.Windows.Visibility.Hidden;

            RestoreKeyStatusUI(DataCenter._MainWindow.Device_Keyboard_Strike700.MappingLocation);

            // An empty captured status skips the background update.
            if (!string.IsNullOrEmpty(originalTargetStatus))
            {
                UpdateKeyBackground(DataCenter._MainWindow.Device_Keyboard_Strike700.MappingLocation, originalTargetStatus, mappedValue);
                // 0xFF is the same value ResetKeyToDefaultHardware writes as the cleared partner;
                // with it, no second key is painted.
                if (originalTargetStatus == "SnapKey" && DataCenter._MainWindow.Device_Keyboard_Strike700.SnapKeyLocation != 0xff)
                {
                    UpdateKeyBackground(DataCenter._MainWindow.Device_Keyboard_Strike700.SnapKeyLocation, originalTargetStatus, "");
                }
            }
        }

        /// <summary>
        /// Sends a key's default layout for profile pId. The snap partner is cleared with 0xFF, the
        /// default magnetic setting is sent with localRTToggle, slot 0 gets the default action, and
        /// slots 1 to 3 are zeroed. stopFlag is passed only on the slot 3 write. No JSON is
        /// written; callers stage the matching DataGroups themselves.
        /// </summary>
        private void ResetKeyToDefaultHardware(byte hwId, byte pId, bool localRTToggle, byte stopFlag)
        {
            const byte DisableMarker = 0xff;
            byte[] nullCombo = new byte[4];

            // Keys 0x47 and 0x41 restore slot 0 through SetFunctionKey with fixed codes; every
            // other key gets a combo whose byte 2 is Defaultmap(hwId).
            if (hwId == 0x47)
            {
                byte[] funcReset = { 0x0a, 0x18, 0x00, 0x00 };
                DataCenter._MainWindow.Device_Keyboard_Strike700.SetSnapKey(hwId, DisableMarker, 0);
                DataCenter._MainWindow.Device_Keyboard_Strike700.SetDefaultMagnetic(hwId, localRTToggle);
                DataCenter._MainWindow.Device_Keyboard_Strike700.SetFunctionKey(hwId, pId, funcReset, 0, 0);
                DataCenter._MainWindow.Device_Keyboard_Strike700.SetComboKey(hwId, pId, nullCombo, 0, 1);
                DataCenter._MainWindow.Device_Keyboard_Strike700.SetComboKey(hwId, pId, nullCombo, 0, 2);
                DataCenter._MainWindow.Device_Keyboard_Strike700.SetComboKey(hwId, pId, nullCombo, stopFlag, 3);
            }
            else if (hwId == 0x41)
            {
                byte[] funcReset = { 0x0a, 0x01, 0x00, 0x00 };
                DataCenter._MainWindow.Device_Keyboard_Strike700.SetSnapKey(hwId, DisableMarker, 0);
                DataCenter._MainWindow.Device_Keyboard_Strike700.SetDefaultMagnetic(hwId, localRTToggle);
                DataCenter._MainWindow.Device_Keyboard_Strike700.SetFunctionKey(hwId, pId, funcReset, 0, 0);
                DataCenter._MainWindow.Device_Keyboard_Strike700.SetComboKey(hwId, pId, nullCombo, 0, 1);
                DataCenter._MainWindow.Device_Keyboard_Strike700.SetComboKey(hwId, pId, nullCombo, 0, 2);
                DataCenter._MainWindow.Device_Keyboard_Strike700.SetComboKey(hwId, pId, nullCombo, stopFlag, 3);
            }
            else
            {
                byte[] mapped = { 0x00, 0x00, Defaultmap(hwId), 0x00 };
                DataCenter._MainWindow.Device_Keyboard_Strike700.SetSnapKey(hwId, DisableMarker, 0);
                DataCenter._MainWindow.Device_Keyboard_Strike700.SetDefaultMagnetic(hwId, localRTToggle);
                DataCenter._MainWindow.Device_Keyboard_Strike700.SetComboKey(hwId, pId, mapped, 0, 0);
                DataCenter._MainWindow.Device_Keyboard_Strike700.SetComboKey(hwId, pId, nullCombo, 0, 1);
                DataCenter._MainWindow.Device_Keyboard_Strike700.SetComboKey(hwId, pId, nullCombo, 0, 2);
                DataCenter._MainWindow.Device_Keyboard_Strike700.SetComboKey(hwId, pId, nullCombo, stopFlag, 3);
            }
            // Pauses 50 ms after the last write before returning to the caller.
            Thread.Sleep(50);
        }

        /// <summary>
        /// Restores slot 0 to the default and zeroes slots 1 to 3 like ResetKeyToDefaultHardware.
        /// Unlike it, this leaves the snap partner and magnetic settings alone, writes no JSON and
        /// does not pause.
        /// </summary>
        private void DeletMacroKeyToDefault(byte hwId, byte pId, byte stopFlag)
        {
            byte[] nullCombo = new byte[4];

            // The branch is chosen from the control's current MappingLocation while every write
            // targets hwId, so the fixed function codes are used only when MappingLocation is 0x47
            // or 0x41, whatever hwId is.
            switch (DataCenter._MainWindow.Device_Keyboard_Strike700.MappingLocation)
            {
                case 0x47:
                    byte[] funcReset47 = { 0x0a, 0x18, 0x00, 0x00 };
                    DataCenter._MainWindow.Device_Keyboard_Strike700.SetFunctionKey(hwId, pId, funcReset47, 0, 0);
                    break;
                case 0x41:
                    byte[] funcReset41 = { 0x0a, 0x01, 0x00, 0x00 };
                    DataCenter._MainWindow.Device_Keyboard_Strike700.SetFunctionKey(hwId, pId, funcReset41, 0, 0);
                    break;
                default:
                    byte[] mapped = { 0x00, 0x00, Defaultmap(hwId), 0x00 };
                    DataCenter._MainWindow.Device_Keyboard_Strike700.SetComboKey(hwId, pId, mapped, 0, 0);
                    break;
            }
            DataCenter._MainWindow.Device_Keyboard_Strike700.SetComboKey(hwId, pId, nullCombo, 0, 1);
            DataCenter._MainWindow.Device_Keyboard_Strike700.SetComboKey(hwId, pId, nullCombo, 0, 2);
            DataCenter._MainWindow.Device_Keyboard_Strike700.SetComboKey(hwId, pId, nullCombo, stopFlag, 3);
        }

        /// <summary>
        /// Merges slot updates into one key's entry of a profile JSON and rewrites the file. The
        /// key is found by the same two-digit hex HardwareID match as the handler. A missing file
        /// or entry returns without writing, and any exception is logged instead of thrown, so
        /// device writes already sent stay in place.
        /// </summary>
        private void UpdateLocalJson(int profileId, int keyLocation, Dictionary<int, byte[]> updates)
        {
            try
            {
                string path = GetProfileJsonPath(profileId);
                if (!File.Exists(path)) return;

                var ref_ = JsonConvert.DeserializeObject<KeyboardProfile>(File.ReadAllText(path));
                var keyEntry = ref_.Keys.FirstOrDefault(k => k.HardwareID.Equals($"0x{keyLocation:X2}", StringComparison.OrdinalIgnoreCase));

                if (keyEntry != null)
                {
                    foreach (var update in updates)
                    {
                        int index = update.Key;
                        byte[] bytes = update.Value;
                        // Pads DataGroups with zero groups until the index exists; writing index
                        // 14 into 5 groups appends 10 groups, filling indices 5 to 14.
                        while (keyEntry.DataGroups.Count <= index)
                        {
                            keyEntry.DataGroups.Add("00 00 00 00");
                        }
                        // Stored as uppercase hex separated by spaces; a one-byte status such as
                        // 0x87 becomes "87".
                        keyEntry.DataGroups[index] = BitConverter.ToString(bytes).Replace("-", " ");
                    }
                    // RTToggle follows the status byte. Any first byte above 0x79 gives true,
                    // which covers every value with 0x80 set, while 0x07 gives false. Only updates
                    // that include slot 4 change it.
                    if (updates.ContainsKey(4))
                    {
                        byte[] rtVal = updates[4];
                        if (rtVal != null && rtVal.Length > 0)
                        {
                            keyEntry.RTToggle = (rtVal[0] > 0x79);
                        }
                    }
                    // KeyStatus is recomputed from all data groups after the merge, not taken from
                    // the caller's mode.
                    keyEntry.KeyStatus = IdentifyKeyStatus(keyEntry.DataGroups, (byte)keyLocation);
                    string json = JsonConvert.SerializeObject(ref_, Formatting.Indented);
                    // The whole profile is serialized again with indentation and overwrites the
                    // file.
                    File.WriteAllText(path, json);
                }
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint("更新 JSON 失敗: " + ex.Message);
            }
        }
    }
}
