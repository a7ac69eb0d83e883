using Microsoft.Win32;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using System.Windows.Threading;
using Application = System.Windows.Application;
using CheckBox = System.Windows.Controls.CheckBox;
using ComboBox = System.Windows.Controls.ComboBox;
using DataFormats = System.Windows.DataFormats;
using DragEventArgs = System.Windows.DragEventArgs;
using Label = System.Windows.Controls.Label;
using ListView = System.Windows.Controls.ListView;
using Path = System.IO.Path;
using RadioButton = System.Windows.Controls.RadioButton;
using Slider = System.Windows.Controls.Slider;
using TabControl = System.Windows.Controls.TabControl;
using Window = System.Windows.Window;
using HidSharp;
using Microsoft.CSharp;

namespace UC_Gaming_Gear
{
    /// <summary>
    /// Lógica de interacción para UC_Keyboard_STRIKE700_UK.xaml
    /// </summary>
    public partial class UC_Keyboard_STRIKE700_UK : UserControl
    {
        /// <summary>
        /// Handles a profile pick. It records the index, locks editing, shows the loading popup and
        /// switches the device before any background work starts, so SetProfile and CurrentProfile
        /// already agree when the sync runs.
        /// </summary>
        private void ComboBox_ProfileSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Selection changes that arrive during a rename are ignored, so the device profile is
            // not switched mid-rename; Profile_Combobox_DropDownOpened also keeps the list closed
            // then.
            if (_isRenamingProfile)
            {
                return;
            }
            // SelectedIndex is -1 when nothing is selected, and nothing is sent to the device in
            // that case.
            if (this.Profile_Combobox.SelectedIndex != -1)
            {
                _currentProfileIndex = this.Profile_Combobox.SelectedIndex;
                this.Profile_Combobox.IsEditable = false;
                if (DataCenter._MainWindow.UI_Popup_LoadImage != null)
                {
                    DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = System.Windows.Visibility.Visible;
                }
                DataCenter._MainWindow.Device_Keyboard_Strike700.SetProfile((byte)this.Profile_Combobox.SelectedIndex);
                DataCenter._MainWindow.Device_Keyboard_Strike700.CurrentProfile = (byte)this._currentProfileIndex;
                // Device writes and their pauses run on a worker thread so the UI is not blocked
                // behind the popup; the redraw and popup updates go back through the dispatcher.
                Task.Run(() =>
                {
                    try
                    {
                        // Each profile is replayed from JSON only on its first selection, because
                        // SyncJsonProfileToDevice clears the matching _isFirstP_ flag. Later picks
                        // of the same profile only redraw, and indices other than 0–2 never sync.
                        switch (_currentProfileIndex)
                        {
                            case 0:
                                if (_isFirstP_0)
                                {
                                    SyncJsonProfileToDevice(_currentProfileIndex);
                                }
                                break;
                            case 1:
                                if (_isFirstP_1)
                                {
                                    SyncJsonProfileToDevice(_currentProfileIndex);
                                }
                                break;
                            case 2:
                                if (_isFirstP_2)
                                {
                                    SyncJsonProfileToDevice(_currentProfileIndex);
                                }
                                break;
                        }
                        // Redrawing must happen on the UI thread. The finally hides the popup and
                        // logs the switch even if the redraw throws, so the popup cannot stay up
                        // after a UI error.
                        Application.Current.Dispatcher.BeginInvoke(new Action(delegate
                        {
                            try
                            {
                                InitAllKeysBackground();
                                RestoreKeyStatusUI(DataCenter._MainWindow.Device_Keyboard_Strike700.MappingLocation);
                            }
                            finally
                            {
                                if (DataCenter._MainWindow.UI_Popup_LoadImage != null)
                                {
                                    DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = System.Windows.Visibility.Hidden;
                                }
                                DataCenter._MainWindow.ProgramLogMessagePrint($"成功切換Profile{this._currentProfileIndex + 1}");
                            }
                        }));
                    }
                    catch (Exception ex)
                    {
                        // On a worker failure the message and stack trace are logged and the popup
                        // is hidden through the dispatcher. The device was already told to switch
                        // profile before the task started, so only the JSON replay and redraw are
                        // lost.
                        DataCenter._MainWindow.ErrorLogMessagePrint("【致命錯誤】Task 內部崩潰: " + ex.Message);
                        DataCenter._MainWindow.ErrorLogMessagePrint("【錯誤追蹤】: " + ex.StackTrace);
                        Application.Current.Dispatcher.BeginInvoke(new Action(delegate
                        {
                            if (DataCenter._MainWindow.UI_Popup_LoadImage != null)
                            {
                                DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = System.Windows.Visibility.Hidden;
                            }
                            return;
                        }));
                    }
                });
            }
        }

        /// <summary>
        /// Closes the drop-down as soon as it opens during a rename, pairing with the guard in
        /// ComboBox_ProfileSelectionChanged.
        /// </summary>
        private void Profile_Combobox_DropDownOpened(object sender, EventArgs e)
        {
            if (_isRenamingProfile)
            {
                Profile_Combobox.IsDropDownOpen = false;
            }
        }

        /// <summary>
        /// Reads a whole profile from the device into one 4736-byte image and saves it as this
        /// machine's JSON file for that profile. Sections are read in a fixed order and writeOffset
        /// grows by 64 per page, so each section starts at a known offset: key info at 0, mode at
        /// 2048, 256-byte sections at 2176, 2432, 2688, 2944, 3200, 3456 and 3712, 128-byte
        /// sections at 3968 and 4096, and the 512-byte slider section at 4224, ending exactly at
        /// 4736.
        /// </summary>
        private void DownloadProfileFromDevice(int currentProfileIndex)
        {
            byte[] cachedFullProfileData = new byte[4736];

            int writeOffset = 0;
            byte[] readBuffer;
            for (byte groupIndex = 0; groupIndex < 4; groupIndex++)
            {
                for (byte pageIndex = 0; pageIndex < 8; pageIndex++)
                {
                    DataCenter._MainWindow.Device_Keyboard_Strike700.GetAllKeyInfo((byte)currentProfileIndex, pageIndex, groupIndex, out readBuffer);

                    // Each reply has one leading byte before its 64 data bytes, so copying starts
                    // at index 1. A short or missing key-info reply leaves that slot zeroed, but
                    // writeOffset still advances, so later sections keep their offsets.
                    if (readBuffer != null && readBuffer.Length >= 65)
                    {
                        Array.Copy(readBuffer, 1, cachedFullProfileData, writeOffset, 64);
                    }

                    writeOffset += 64;
                }
            }

            // Four groups of eight pages fill 4 × 8 × 64 = 2048 bytes, so the magnetic sections
            // begin at offset 2048.
            for (byte groupIndex = 0; groupIndex < 2; groupIndex++)
            {
                DataCenter._MainWindow.Device_Keyboard_Strike700.GetAllMagnetic_Mode((byte)currentProfileIndex, groupIndex, out readBuffer);
                Array.Copy(readBuffer, 1, cachedFullProfileData, writeOffset, 64);
                writeOffset += 64;
            }

            for (byte pageIndex = 0; pageIndex < 4; pageIndex++)
            {
                DataCenter._MainWindow.Device_Keyboard_Strike700.GetAllMagnetic_PressTrigger((byte)currentProfileIndex, pageIndex, out readBuffer);
                Array.Copy(readBuffer, 1, cachedFullProfileData, writeOffset, 64);
                writeOffset += 64;
            }

            for (byte pageIndex = 0; pageIndex < 4; pageIndex++)
            {
                DataCenter._MainWindow.Device_Keyboard_Strike700.GetAllMagnetic_ReleaseTrigger((byte)currentProfileIndex, pageIndex, out readBuffer);
                Array.Copy(readBuffer, 1, cachedFullProfileData, writeOffset, 64);
                writeOffset += 64;
            }

            for (byte pageIndex = 0; pageIndex < 4; pageIndex++)
            {
                DataCenter._MainWindow.Device_Keyboard_Strike700.GetAllMagnetic_RTPressTrigger((byte)currentProfileIndex, pageIndex, out readBuffer);
                Array.Copy(readBuffer, 1, cachedFullProfileData, writeOffset, 64);
                writeOffset += 64;
            }

            for (byte pageIndex = 0; pageIndex < 4; pageIndex++)
            {
                DataCenter._MainWindow.Device_Keyboard_Strike700.GetAllMagnetic_RTReleaseTrigger((byte)currentProfileIndex, pageIndex, out readBuffer);
                Array.Copy(readBuffer, 1, cachedFullProfileData, writeOffset, 64);
                writeOffset += 64;
            }

            for (byte pageIndex = 0; pageIndex < 4; pageIndex++)
            {
                DataCenter._MainWindow.Device_Keyboard_Strike700.GetAllMagnetic_ButtonDeadzone((byte)currentProfileIndex, pageIndex, out readBuffer);
                Array.Copy(readBuffer, 1, cachedFullProfileData, writeOffset, 64);
                writeOffset += 64;
            }

            for (byte pageIndex = 0; pageIndex < 4; pageIndex++)
            {
                DataCenter._MainWindow.Device_Keyboard_Strike700.GetAllMagnetic_TopDeadzone((byte)currentProfileIndex, pageIndex, out readBuffer);
                Array.Copy(readBuffer, 1, cachedFullProfileData, writeOffset, 64);
                writeOffset += 64;
            }

            for (byte pageIndex = 0; pageIndex < 4; pageIndex++)
            {
                DataCenter._MainWindow.Device_Keyboard_Strike700.GetAllMagnetic_DKSDeep((byte)currentProfileIndex, pageIndex, out readBuffer);
                Array.Copy(readBuffer, 1, cachedFullProfileData, writeOffset, 64);
                writeOffset += 64;
            }

            // The two-page sections take 128 bytes each, covering 3968–4095 and 4096–4223.
            for (byte pageIndex = 0; pageIndex < 2; pageIndex++)
            {
                DataCenter._MainWindow.Device_Keyboard_Strike700.GetAllMagnetic_MTPressTime((byte)currentProfileIndex, pageIndex, out readBuffer);
                Array.Copy(readBuffer, 1, cachedFullProfileData, writeOffset, 64);
                writeOffset += 64;
            }

            for (byte pageIndex = 0; pageIndex < 2; pageIndex++)
            {
                DataCenter._MainWindow.Device_Keyboard_Strike700.GetAllMagnetic_SnapKey((byte)currentProfileIndex, pageIndex, out readBuffer);
                Array.Copy(readBuffer, 1, cachedFullProfileData, writeOffset, 64);
                writeOffset += 64;
            }

            // Eight slider pages fill the last 512 bytes, 4224–4735.
            for (byte pageIndex = 0; pageIndex < 8; pageIndex++)
            {
                DataCenter._MainWindow.Device_Keyboard_Strike700.GetAllMagnetic_DKSSliderValue((byte)currentProfileIndex, pageIndex, out readBuffer);
                Array.Copy(readBuffer, 1, cachedFullProfileData, writeOffset, 64);
                writeOffset += 64;
            }
            try
            {
                // The saved name comes from ProfileList when it has an entry for this index;
                // otherwise a single space is saved.
                string profileNameToSave = " ";
                if (this.ProfileList != null && currentProfileIndex < this.ProfileList.Count)
                {
                    profileNameToSave = this.ProfileList[currentProfileIndex].Name;
                }
                KeyboardProfile profile = new KeyboardProfile()
                {
                    ProfileID = currentProfileIndex,
                    ProfileName = profileNameToSave,
                    CreatedAt = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"),
                    KeyCount = 69,
                    Keys = new System.Collections.Generic.List<KeyUnit>()
                };
                // Builds one KeyUnit per layout key. Each key's bytes are picked out of every
                // section by its hardware ID, not by its layout position i.
                for (int i = 0; i < 69; i++)
                {
                    byte hardwareId = KeyMapping_UK.RawIds[i];
                    KeyUnit unit = new KeyUnit()
                    {
                        LocationID = i,
                        KeyName = KeyMapping_UK.KeyNames[i],
                        HardwareID = string.Format("0x{0:X2}", hardwareId),
                        DataGroups = new System.Collections.Generic.List<string>()
                    };

                    // Each group of eight pages forms a 512-byte block starting at p * 512, and
                    // the key's slice is taken from each block in turn with width 4, giving
                    // DataGroups entries 0–3.
                    for (int p = 0; p < 4; p++)
                    {
                        int subBlockOffset = p * 512;
                        unit.DataGroups.Add(GetHexFromBuffer(cachedFullProfileData, subBlockOffset, hardwareId, 4));
                    }

                    // RTToggle is read from the mode section at 2048 + hardwareId, and values
                    // above 121 count as on. The template flags "80" and "87" (128 and 135) read
                    // back as on, and "00" and "07" read back as off.
                    byte rtToggle = cachedFullProfileData[2048 + hardwareId];
                    unit.RTToggle = (rtToggle > 121) ? true : false;

                    // These ten entries follow the section order and become DataGroups indices
                    // 4–13. Index 13, from the section at 4096, is the one-byte entry
                    // SyncJsonProfileToDevice reads for snap keys.
                    unit.DataGroups.Add(GetHexFromBuffer(cachedFullProfileData, 2048, hardwareId, 1));
                    unit.DataGroups.Add(GetHexFromBuffer(cachedFullProfileData, 2176, hardwareId, 2));
                    unit.DataGroups.Add(GetHexFromBuffer(cachedFullProfileData, 2432, hardwareId, 2));
                    unit.DataGroups.Add(GetHexFromBuffer(cachedFullProfileData, 2688, hardwareId, 2));
                    unit.DataGroups.Add(GetHexFromBuffer(cachedFullProfileData, 2944, hardwareId, 2));
                    unit.DataGroups.Add(GetHexFromBuffer(cachedFullProfileData, 3200, hardwareId, 2));
                    unit.DataGroups.Add(GetHexFromBuffer(cachedFullProfileData, 3456, hardwareId, 2));
                    unit.DataGroups.Add(GetHexFromBuffer(cachedFullProfileData, 3712, hardwareId, 2));
                    unit.DataGroups.Add(GetHexFromBuffer(cachedFullProfileData, 3968, hardwareId, 1));
                    unit.DataGroups.Add(GetHexFromBuffer(cachedFullProfileData, 4096, hardwareId, 1));

                    // The slider section is four 128-byte slices, and the key's byte is taken from
                    // each. For example, hardware ID 9 reads offsets 4233, 4361, 4489 and 4617.
                    byte[] sliderBytes = new byte[4];
                    for (int s = 0; s < 4; s++)
                    {
                        int sliderOffset = 4224 + (s * 128) + hardwareId;
                        // A hardware ID above 127 would run past the buffer in the last slice
                        // (4224 + 384 + 128 = 4736), so such bytes stay zero instead of throwing.
                        if (sliderOffset < cachedFullProfileData.Length)
                        {
                            sliderBytes[s] = cachedFullProfileData[sliderOffset];
                        }
                    }
                    // BitConverter joins the bytes with dashes; replacing them gives the
                    // space-separated hex form the template files use, e.g. "00 00 00 00".
                    unit.DataGroups.Add(BitConverter.ToString(sliderBytes).Replace("-", " "));
                    // IdentifyKeyStatus works from the finished DataGroups list, so it must run
                    // after all fifteen entries are added.
                    unit.KeyStatus = IdentifyKeyStatus(unit.DataGroups, hardwareId);
                    profile.Keys.Add(unit);
                }
                string jsonOutput = JsonConvert.SerializeObject(profile, Formatting.Indented);
                // Overwrites any existing file for this profile and machine. A failure while
                // building or writing is only logged, and the caller gets no signal.
                File.WriteAllText(GetProfileJsonPath(currentProfileIndex), jsonOutput);
            }
            catch (System.Exception e)
            {
                DataCenter._MainWindow.ProgramLogMessagePrint("存檔錯誤: " + e.Message);
            }
        }

        /// <summary>
        /// Pushes one profile's JSON file to the device. A missing machine-specific file is first
        /// created from Default_Profile.json with the target index and a blank name. The file is
        /// then loaded twice and the default once, passed through RestoreSnapToDefault and
        /// MappingToProfile, the snap-key commands are sent one by one, and
        /// ApplyImportedMagneticSettings sends the rest.
        /// </summary>
        private void SyncJsonProfileToDevice(int targetIndex)
        {
            byte profileIndex = (byte)targetIndex;
            string uid = GetComputerUID();
            string targetJsonPath = GetProfileJsonPath(targetIndex);
            string defaultProfilePath = Path.Combine(ProfileFolder, "Default_Profile.json");
            // Clears the first-time flag before any file or device work, so a failed sync is not
            // retried on the next selection of this profile. The switch uses _currentProfileIndex,
            // which equals targetIndex when called from the selection handler.
            switch (_currentProfileIndex)
            {
                case 0:
                    if (_isFirstP_0)
                    {
                        _isFirstP_0 = false;
                    }
                    break;
                case 1:
                    if (_isFirstP_1)
                    {
                        _isFirstP_1 = false;
                    }
                    break;
                case 2:
                    if (_isFirstP_2)
                    {
                        _isFirstP_2 = false;
                    }
                    break;
            }
            if (!File.Exists(targetJsonPath))
            {
                // If the default file is missing or unreadable, the method returns quietly and
                // nothing is sent. If it deserialises to null, no file is created, and the later
                // read fails into the outer catch, where it is logged.
                try
                {
                    KeyboardProfile sourceProfile = JsonConvert.DeserializeObject<KeyboardProfile>(File.ReadAllText(defaultProfilePath));
                    if (sourceProfile != null)
                    {
                        sourceProfile.ProfileID = targetIndex;
                        sourceProfile.ProfileName = " ";
                        string newJson = JsonConvert.SerializeObject(sourceProfile, Formatting.Indented);
                        File.WriteAllText(targetJsonPath, newJson);
                        DataCenter._MainWindow.ProgramLogMessagePrint($"發現缺失 Profile_{targetIndex}.json，已自動使用 Default_Profile 建立！");
                    }
                }
                catch { return; }
            }
            try
            {
                // Deserialising the same text twice yields two independent objects, so nothing
                // done to currentProfile can alter deviceData, which drives the snap and magnetic
                // writes below.
                string deviceProfileJson = File.ReadAllText(targetJsonPath);
                KeyboardProfile currentProfile = JsonConvert.DeserializeObject<KeyboardProfile>(deviceProfileJson);
                KeyboardProfile deviceData = JsonConvert.DeserializeObject<KeyboardProfile>(deviceProfileJson);
                KeyboardProfile defaultProfile = JsonConvert.DeserializeObject<KeyboardProfile>(File.ReadAllText(defaultProfilePath));
                // A null result from any of the three loads leaves the device untouched.
                if (deviceData == null || defaultProfile == null || currentProfile == null)
                {
                    return;
                }
                RestoreSnapToDefault(currentProfile, defaultProfile);
                MappingToProfile(profileIndex, currentProfile, deviceData);
                // The pauses space the command batches; when called from the selection handler
                // they block only the worker thread.
                Thread.Sleep(250);
                // Snap keys are taken in Keys list order. Each command sends the key's hardware
                // ID, the first byte of DataGroups[13] (0xFF when the list is shorter) and a flag
                // that is 1 only on the last command; with four snap keys the flags are 0, 0, 0,
                // 1.
                List<KeyUnit> snapKeys = deviceData.Keys.Where(k => k.KeyStatus == "SnapKey").ToList();
                if (snapKeys.Count > 0)
                {
                    for (int i = 0; i < snapKeys.Count; i++)
                    {
                        var snapKey = snapKeys[i];
                        // HardwareID is stored as "0x.." text, and Convert.ToByte with base 16
                        // accepts that prefix.
                        byte hardwareId = Convert.ToByte(snapKey.HardwareID, 16);
                        byte extraData = 0xFF;
                        if (snapKey.DataGroups.Count > 13)
                        {
                            extraData = HexStringToByteArray(snapKey.DataGroups[13])[0];
                        }
                        byte chkValue = (i == snapKeys.Count - 1) ? (byte)0x01 : (byte)0x00;
                        DataCenter._MainWindow.Device_Keyboard_Strike700.SetSnapKey(hardwareId, extraData, chkValue);
                        Thread.Sleep(30);
                    }
                    Thread.Sleep(250);
                }
                // Runs after the snap commands and their final pause. A throw anywhere in this try
                // is logged as a sync failure, and the first-time flag stays cleared.
                ApplyImportedMagneticSettings(deviceData);
                DataCenter._MainWindow.ProgramLogMessagePrint($"Profile {targetIndex + 1} 同步硬體成功");
            }
            catch (System.Exception e)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint("同步硬體失敗: " + e.Message);
            }
        }

        /// <summary>
        /// Sets ProfileFolder under the machine-wide application data folder and makes sure the
        /// folder and the three template files exist. It must run before GetProfileJsonPath or
        /// SyncJsonProfileToDevice, which build their paths from ProfileFolder.
        /// </summary>
        private void EnsureEssentialProfilesExist()
        {
            ProfileFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),"PELRAVEL", "PELRAVEL Center", "Gaming Gear", "STRIKE 700 WIRELESS HE_UK");
            if (!Directory.Exists(ProfileFolder))
            {
                Directory.CreateDirectory(ProfileFolder);
            }
            // Existing templates are left as they are; only missing ones are generated.
            CreateProfileJsonIfNotExists("Default_Profile.json", "Default Profile", "Default");
            CreateProfileJsonIfNotExists("FPS.json", "FPS", "FPS");
            CreateProfileJsonIfNotExists("Rhythm Game.json", "Rhythm Game", "Rhythm");
        }

        /// <summary>
        /// Generates a 69-key template profile for mode "Default", "FPS" or "Rhythm"; any other
        /// mode value gets the same values as "Default". It writes nothing when the file already
        /// exists and logs success or failure. Each key gets fifteen DataGroups entries, matching
        /// the count and order DownloadProfileFromDevice produces.
        /// </summary>
        private void CreateProfileJsonIfNotExists(string fileName, string profileName, string mode)
        {
            string fullPath = Path.Combine(ProfileFolder, fileName);
            if (System.IO.File.Exists(fullPath))
            {
                return;
            }
            try
            {
                KeyboardProfile profile = new KeyboardProfile()
                {
                    ProfileID = 0,
                    ProfileName = profileName,
                    CreatedAt = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"),
                    KeyCount = 69,
                    Keys = new List<KeyUnit>()
                };
                for (int i = 0; i < 69; i++)
                {
                    byte hardwareId = KeyMapping_UK.RawIds[i];
                    // isRTEnabled is already true for every key in FPS and Rhythm, so those modes
                    // write an RT-on flag for all 69 keys. The key lists below only change the
                    // four limit strings.
                    bool isRTEnabled = mode == "FPS" || mode == "Rhythm";
                    string btLimit = "D0 07", mtA = "D0 07", rtPress = "2C 01", rtPressA = "2C 01", rtRelease = "2C 01";
                    string rtExtra = "00 00", wooting = "BC 02", smallwooting = "FF", activation = "Default";
                    if (mode == "FPS")
                    {
                        // The two FPS lists share no IDs, so a key gets at most one of the two
                        // limit sets.
                        byte[] smallPressKeys = { 8, 20, 28, 22, 5, 41 };
                        byte[] zeroPressKeys = { 14, 9, 15, 21, 4 };
                        if (smallPressKeys.Contains(hardwareId))
                        {
                            isRTEnabled = true;
                            btLimit = "64 00";
                            mtA = "64 00";
                            rtPress = "64 00";
                            rtPressA = "64 00";
                        }
                        else if (zeroPressKeys.Contains(hardwareId))
                        {
                            isRTEnabled = true;
                            btLimit = "C8 00";
                            mtA = "C8 00";
                            rtPress = "C8 00";
                            rtPressA = "C8 00";
                        }
                        // The four snap keys form two pairs, and each holds the other's ID in hex:
                        // 9 gets "15" (21) and 21 gets "09"; 14 gets "0F" (15) and 15 gets "0E"
                        // (14). All four are in zeroPressKeys, so they also get the "C8 00" limits
                        // and flag "87".
                        if (hardwareId == 9)
                        {
                            smallwooting = "15";
                            activation = "SnapKey";
                        }
                        else if (hardwareId == 21)
                        {
                            smallwooting = "09";
                            activation = "SnapKey";
                        }
                        else if (hardwareId == 14)
                        {
                            smallwooting = "0F";
                            activation = "SnapKey";
                        }
                        else if (hardwareId == 15)
                        {
                            smallwooting = "0E";
                            activation = "SnapKey";
                        }
                    }
                    else if (mode == "Rhythm")
                    {
                        byte[] rhythmKeys = { 8, 14, 20, 43, 49, 55, 41, 89, 3 };
                        if (rhythmKeys.Contains(hardwareId))
                        {
                            isRTEnabled = true;
                            btLimit = "64 00";
                            mtA = "64 00";
                            rtPress = "64 00";
                            rtPressA = "64 00";
                        }
                    }
                    // Four flag values are possible: snap with RT gives "87", snap without RT
                    // gives "07", RT only gives "80", and neither gives "00".
                    string rtFlagByte = "00";
                    if (activation == "SnapKey")
                    {
                        rtFlagByte = isRTEnabled ? "87" : "07";
                    }
                    else
                    {
                        rtFlagByte = isRTEnabled ? "80" : "00";
                    }
                    KeyUnit unit = new KeyUnit()
                    {
                        LocationID = i,
                        KeyName = KeyMapping_UK.KeyNames[i],
                        HardwareID = string.Format("0x{0:X2}", hardwareId),
                        RTToggle = isRTEnabled,
                        KeyStatus = activation,
                        DataGroups = new List<string>()
                    };
                    // Two hardware IDs get fixed first entries. Every other key's third byte comes
                    // from Defaultmap, written as two upper-case hex digits.
                    if (hardwareId == 0x47)
                    {
                        unit.DataGroups.Add("0A 18 00 00");
                    }
                    else if (hardwareId == 0x41)
                    {
                        unit.DataGroups.Add("0A 01 00 00");
                    }
                    else
                    {
                        unit.DataGroups.Add($"00 00 {Defaultmap(hardwareId):X2} 00");
                    }
                    // Entries 1–3 are empty key-info groups and 4 is the flag. Entries 5–12 hold
                    // the limit and extra strings, 13 holds the snap byte that
                    // SyncJsonProfileToDevice reads, and 14 holds four zero bytes, as in the
                    // downloaded layout.
                    unit.DataGroups.Add("00 00 00 00");
                    unit.DataGroups.Add("00 00 00 00");
                    unit.DataGroups.Add("00 00 00 00");
                    unit.DataGroups.Add(rtFlagByte);
                    unit.DataGroups.Add(btLimit);
                    unit.DataGroups.Add(mtA);
                    unit.DataGroups.Add(rtPress);
                    unit.DataGroups.Add(rtPressA);
                    unit.DataGroups.Add(rtRelease);
                    unit.DataGroups.Add(rtExtra);
                    unit.DataGroups.Add(wooting);
                    unit.DataGroups.Add("00");
                    unit.DataGroups.Add(smallwooting);
                    unit.DataGroups.Add("00 00 00 00");
                    profile.Keys.Add(unit);
                }
                string json = JsonConvert.SerializeObject(profile, Formatting.Indented);
                System.IO.File.WriteAllText(fullPath, json);
                DataCenter._MainWindow.ProgramLogMessagePrint("建 " + mode + ".json 成功");
            }
            catch (System.Exception e)
            {
                DataCenter._MainWindow.ProgramLogMessagePrint("建 " + mode + ".json 失敗：" + e.Message);
            }
        }

        /// <summary>
        /// Returns the machine name with every invalid file-name character turned into '_', or
        /// "DefaultPC" if reading the name throws. This keeps the profile files of different
        /// machines apart in the shared folder.
        /// </summary>
        private string GetComputerUID()
        {
            try
            {
                string idStr = System.Environment.MachineName;
                foreach (char invalidChar in System.IO.Path.GetInvalidFileNameChars())
                {
                    idStr = idStr.Replace(invalidChar, '_');
                }
                return idStr;
            }
            catch
            {
                return "DefaultPC";
            }
        }

        /// <summary>
        /// For example, index 1 on a machine named DESK gives ProfileFolder\Profile_1_DESK.json.
        /// ProfileFolder must be set first.
        /// </summary>
        private string GetProfileJsonPath(int profileIndex)
        {
            string uid = GetComputerUID();
            return Path.Combine(ProfileFolder, $"Profile_{profileIndex}_{uid}.json");
        }

        /// <summary>
        /// Builds the 69 key tiles from the parallel KeyMapping_UK arrays, which must each hold at
        /// least 69 entries. The same list instance backs the mapping, magnetic and test panels, so
        /// all three show the same item objects. IsIsoEnter is set from the key name alone.
        /// </summary>
        private void InitMappingButtons()
        {
            List<KeyItemData_UK> mappingKeyList = new List<KeyItemData_UK>();
            for (int i = 0; i < 69; i++)
            {
                bool isIsoEnter = (KeyMapping_UK.KeyNames[i] == "Enter");
                mappingKeyList.Add(new KeyItemData_UK
                {
                    X = KeyMapping_UK.KeyXPositions[i],
                    Y = KeyMapping_UK.KeyYPositions[i],
                    Width = KeyMapping_UK.KeyWidths[i],
                    Height = KeyMapping_UK.KeyHeights[i],
                    KeyName = KeyMapping_UK.KeyNames[i],
                    RawId = KeyMapping_UK.RawIds[i],
                    IsIsoEnter = isIsoEnter
                });
            }
            this.Group_Button_KeyMapping.ItemsSource = mappingKeyList;
            this.Group_Button_Magnetic.ItemsSource = mappingKeyList;
            this.Group_Button_Test.ItemsSource = mappingKeyList;
        }

        /// <summary>
        /// Builds function-key items with icons for the current theme: light mode uses the plain
        /// file name and dark mode the "_d" variant. Loaded images are cached in _strike700Images
        /// by file name, so rebuilding after a theme change loads each variant at most once.
        /// </summary>
        private void InitFunctionKeyButtons()
        {
            List<FunctionKeyItem> allModes = new List<FunctionKeyItem>();
            string imgSuffix = _isLightMode ? "" : "_d";
            for (int j = 0; j < FunctionKeyMapping.KeyNames.Length; j++)
            {
                string fileName = FunctionKeyMapping.IconNames[j] + imgSuffix + ".png";
                if (!_strike700Images.ContainsKey(fileName))
                {
                    _strike700Images[fileName] = LoadImageFromAPI("Keyboard\\Strike700\\" + fileName);
                }
                allModes.Add(new FunctionKeyItem
                {
                    KeyName = FunctionKeyMapping.KeyNames[j],
                    IconPath = this._strike700Images[fileName],
                    RawTag = FunctionKeyMapping.RawTags[j]
                });
            }
            // These resource keys pick the items for the mouse panel; every other function key
            // goes to the normal panel.
            string[] mouseNames = new string[]
            {
                "T_String_ButtonR",
                "T_String_ButtonL",
                "T_String_ButtonM",
                "T_String_ScrollUp",
                "T_String_ScrollDown",
                "T_String_STRIKE700_FunctionMapping_NextPage",
                "T_String_STRIKE700_FunctionMapping_PreviousPage"
            };
            List<FunctionKeyItem> mouseList = allModes.Where((FunctionKeyItem k) => mouseNames.Contains(k.KeyName)).ToList();
            List<FunctionKeyItem> normalList = allModes.Except(mouseList).ToList();
            this.FunctionKeys_Normal_ItemsControl.ItemsSource = normalList;
            this.FunctionKeys_Mouse_ItemsControl.ItemsSource = mouseList;
        }

        /// <summary>
        /// Pairs combo key names with raw IDs up to the shorter of the two arrays, then splits the
        /// list at 48 between the basic and extended panels.
        /// </summary>
        private void InitComboKeyButtons()
        {
            List<ComboKeyItem_UK> list = new List<ComboKeyItem_UK>();
            for (int k = 0; k < ComboKeyMapping_UK.RawIds.Length; k++)
            {
                if (k < ComboKeyMapping_UK.KeyNames.Length)
                {
                    list.Add(new ComboKeyItem_UK
                    {
                        KeyName = ComboKeyMapping_UK.KeyNames[k],
                        RawId = ComboKeyMapping_UK.RawIds[k]
                    });
                }
            }
            this.ComboKeys_Basic_ItemsControl.ItemsSource = list.Take(48).ToList();
            this.ComboKeys_Extended_ItemsControl.ItemsSource = list.Skip(48).ToList();
            // The DKS, MT and TGL panel pairs each get their own new item objects with the same
            // name and ID, so item state is not shared between panels or with the combo panels.
            List<ComboKeyItem_UK> tglList = list.Select((ComboKeyItem_UK k) => new ComboKeyItem_UK
            {
                KeyName = k.KeyName,
                RawId = k.RawId
            }).ToList();
            this.DKSKeys_Basic_ItemsControl.ItemsSource = tglList.Take(48).ToList();
            this.DKSKeys_Extended_ItemsControl.ItemsSource = tglList.Skip(48).ToList();
            List<ComboKeyItem_UK> mtList = list.Select((ComboKeyItem_UK k) => new ComboKeyItem_UK
            {
                KeyName = k.KeyName,
                RawId = k.RawId
            }).ToList();
            this.MTKeys_Basic_ItemsControl.ItemsSource = mtList.Take(48).ToList();
            this.MTKeys_Extended_ItemsControl.ItemsSource = mtList.Skip(48).ToList();
            List<ComboKeyItem_UK> snap_UList = list.Select((ComboKeyItem_UK k) => new ComboKeyItem_UK
            {
                KeyName = k.KeyName,
                RawId = k.RawId
            }).ToList();
            this.TGLKeys_Basic_ItemsControl.ItemsSource = snap_UList.Take(48).ToList();
            this.TGLKeys_Extended_ItemsControl.ItemsSource = snap_UList.Skip(48).ToList();
        }

        /// <summary>
        /// Splits snap keys at 47 rather than 48. RawTags is indexed up to the KeyNames length, so
        /// it must be at least as long.
        /// </summary>
        private void InitSnapKeyButtons()
        {
            List<SnapKeyItem> allSnapKeys = new List<SnapKeyItem>();
            for (int j = 0; j < SnapKeyMapping_UK.KeyNames.Length; j++)
            {
                allSnapKeys.Add(new SnapKeyItem
                {
                    KeyName = SnapKeyMapping_UK.KeyNames[j],
                    RawTag = SnapKeyMapping_UK.RawTags[j]
                });
            }
            this.SnapKeys_Basic_ItemsControl.ItemsSource = allSnapKeys.Take(47).ToList();
            this.SnapKeys_Extended_ItemsControl.ItemsSource = allSnapKeys.Skip(47).ToList();
        }

        /// <summary>
        /// Runs when a key tile is clicked. The tile's Tag holds its hardware ID, and
        /// MappingLocation tracks the selected key. The unboxing cast needs Tag to be a boxed byte
        /// and throws for any other type. The first click reveals the mapping buttons and the
        /// selected-key display.
        /// </summary>
        private void RadioButton_KeyboardButton_Click(object sender, RoutedEventArgs e)
        {
            RadioButton radioButton = sender as RadioButton;
            if (radioButton == null || radioButton.Tag == null)
            {
                return;
            }
            byte previousTag = DataCenter._MainWindow.Device_Keyboard_Strike700.MappingLocation;
            byte newTag = (byte)radioButton.Tag;

            if (_isFirstMapping)
            {
                this.Button_MappingButtons.Visibility = System.Windows.Visibility.Visible;
                this.img_key.Visibility = System.Windows.Visibility.Hidden;
                this._isFirstMapping = false;
                this.Group_SelectedKey.Visibility = System.Windows.Visibility.Visible;
                this.Btn_Key_Selected.Visibility = System.Windows.Visibility.Visible;
            }
            // Special case: the snap panel is open for a key that is not yet a snap key, and the
            // user clicks the key already chosen as its snap target. The pair is swapped:
            // SnapKeyLocation becomes the previously selected key, and MappingLocation moves to
            // the clicked one.
            if (this.Group_Snap_Settings.Visibility == System.Windows.Visibility.Visible && keystatus != "SnapKey" && newTag == DataCenter._MainWindow.Device_Keyboard_Strike700.SnapKeyLocation)
            {
                RestoreKeyStatusUI(newTag);
                DataCenter._MainWindow.Device_Keyboard_Strike700.SnapKeyLocation = previousTag;
                // Tags are formatted like the RawTag strings, e.g. ID 9 becomes "0x09", and
                // compared ignoring case.
                string tagA = string.Format("0x{0:X2}", previousTag);
                string tagB = string.Format("0x{0:X2}", newTag);
                // Only generated containers are updated, and the toggle is expected as each
                // container's first visual child; items without one are skipped.
                void SwapCheckUI(ItemsControl ic)
                {
                    if (ic == null)
                    {
                        return;
                    }
                    foreach (object item in ic.Items)
                    {
                        ContentPresenter container = ic.ItemContainerGenerator.ContainerFromItem(item) as ContentPresenter;
                        if (container != null)
                        {
                            ToggleButton checkBtn = VisualTreeHelper.GetChild(container, 0) as ToggleButton;
                            if (checkBtn != null)
                            {
                                if (((SnapKeyItem)item).RawTag.Equals(tagA, StringComparison.OrdinalIgnoreCase))
                                {
                                    checkBtn.IsChecked = true;
                                    if (this.Btn_Key2 != null)
                                    {
                                        this.Btn_Key2.Content = ((SnapKeyItem)item).KeyName;
                                    }
                                }
                                else if (((SnapKeyItem)item).RawTag.Equals(tagB, StringComparison.OrdinalIgnoreCase))
                                {
                                    checkBtn.IsChecked = false;
                                }
                            }
                        }
                    }
                }
                SwapCheckUI(this.SnapKeys_Basic_ItemsControl);
                SwapCheckUI(this.SnapKeys_Extended_ItemsControl);
                // If the key that is now the snap target already has a non-default status, the
                // assignment display is cleared and SetKeyMapping is disabled; otherwise
                // SetKeyMapping is re-enabled.
                if (GetKeyStatusFromProfile(previousTag) != "Default")
                {
                    ClearAllVirtualKeyboardsUI();
                    this.Btn_Key2.Content = (string)FindResource("T_String_STRIKE700_Mapping_Assign");
                    this.SetKeyMapping.IsEnabled = false;
                }
                else
                {
                    this.SetKeyMapping.IsEnabled = true;
                }
                DataCenter._MainWindow.Device_Keyboard_Strike700.MappingLocation = newTag;
                if (radioButton.DataContext is KeyItemData_UK newKeyData)
                {
                    this.Btn_Key.Content = newKeyData.KeyName;
                    this.Btn_Key1.Content = newKeyData.KeyName;
                }
                // Returns before keystatus is refreshed, so keystatus keeps the previous key's
                // status.
                return;
            }
            DataCenter._MainWindow.Device_Keyboard_Strike700.MappingLocation = newTag;
            if (radioButton.DataContext is KeyItemData_UK currentKeyData)
            {
                this.Btn_Key.Content = currentKeyData.KeyName;
                this.Btn_Key1.Content = currentKeyData.KeyName;
            }
            RestoreKeyStatusUI(newTag);
            // keystatus still holds the previously selected key's status here, so this branch also
            // runs when moving away from a snap key. _isSnapChange is reset, so that flag triggers
            // the branch only once.
            if (this.Button_MappingButtons.Visibility == System.Windows.Visibility.Visible || keystatus == "SnapKey" || this._isSnapChange)
            {
                this._isSnapChange = false;
                this.keystatus = GetKeyStatusFromProfile(newTag);
                ClearAllVirtualKeyboardsUI();
                LoadSnapDataToUI();
                // When neither the mapping buttons nor the snap panel is visible, the handler goes
                // back to the mapping view, checks the snap-key button and shows the wrong-mapping
                // hint instead of finishing.
                if (this.Button_MappingButtons.Visibility == System.Windows.Visibility.Collapsed && this.Group_Snap_Settings.Visibility == System.Windows.Visibility.Collapsed)
                {
                    Button_Click__KeyMapping_Back(null, null);
                    this.Button_Snapkey.IsChecked = true;
                    DataCenter._MainWindow._content.Text = this.TryFindResource("T_String_STRIKE700_Mapping_SnapKey_WrongMappingHint") as string;
                    DataCenter._MainWindow.grid_PopMessage.Visibility = System.Windows.Visibility.Visible;
                    return;
                }
            }
            // Reached on every path that does not return early, so keystatus then reflects the
            // clicked key.
            this.keystatus = GetKeyStatusFromProfile(newTag);
        }
    }
}
