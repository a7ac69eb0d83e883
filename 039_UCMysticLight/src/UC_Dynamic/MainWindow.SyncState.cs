/*
 * Switches the lighting panel to the group of parts named by a stack button's tag, and handles
 * picking a single zone within that group. SetSyncState unchecks the other stack buttons and the
 * ABL device button, copies a run of entries from MainData.List_PartItem into tempList, and builds
 * up to ten device buttons and the device combo box from it. For a one-entry group it works out a
 * display label instead, sometimes from raw BIOS bytes read through GetMKT. Both methods share
 * fields such as tempList, DeviceButtonArray, CurrentPartStartIndex and the select-all flags.
 * PartName_Checked runs from the buttons SetSyncState builds and moves the color palette to the
 * chosen zone's stored RGB values.
 */
using CommonExLib;
using CS_CommonAPI;
using LightingServicesInterface;
using System;
using System.Dynamic;
using System.Linq;
using System.Management;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;
using UC_DeviceControl;

namespace UC_Dynamic {
    /// <summary>
    /// MainWindow.xaml 的互動邏輯
    /// </summary>
    public partial class MainWindow : UserControl {
        /// <summary>
        /// Expects tBtn.Tag to be a string of at least four '|'-separated fields: a kind (tested
        /// for "VGA"), a main device id matched against MainDevice and the device switches below, a
        /// start index into MainData.List_PartItem, and a count. For example "VGA|dev|4|3" selects
        /// up to three entries starting at index 4. A tag with too few fields, or with non-numeric
        /// third or fourth fields, throws only after the button and panel states set above have
        /// already changed.
        /// </summary>
        public void SetSyncState(ToggleButton tBtn) {
            tBtn.IsChecked = true;
            AllSync.IsChecked = false;
            bAllSyncSwitchChecked = false;
            bSelectParty = false;
            for (int i = 0; i < StackButtonArray.Length; i++) {
                if (StackButtonArray[i] != null) {
                    // Tag is typed object, so != compares references; only a stack button whose
                    // Tag is the same object as tBtn.Tag counts as the selected one and has its
                    // select-all state copied into the shared checkbox and
                    // bSelectAllSwitchChecked.
                    if (StackButtonArray[i].stack_button.Tag != tBtn.Tag) {
                        StackButtonArray[i].stack_button.IsChecked = false;
                    } else {
                        CheckBox_SelectAll.SelectAll.IsChecked = StackButtonArray[i].bSelectAll;
                        bSelectAllSwitchChecked = StackButtonArray[i].bSelectAll;
                        CheckBox_SelectAll.SetState(StackButtonArray[i].bSelectAll);
                    }
                    // The sync checkbox of every stack button is disabled, whichever one is
                    // selected.
                    StackButtonArray[i].SyncCheck.IsEnabled = false;
                }
            }

            // The ABL device button and its panel are switched off so that only the ML device
            // panel is visible.
            Style_Button_ABLdevice.stack_button.IsChecked = false;
            Style_Button_ABLdevice.SyncCheck.IsEnabled = false;
            Main_ABL_Devices.Visibility = System.Windows.Visibility.Collapsed;
            Main_ML_Devices.Visibility = System.Windows.Visibility.Visible;

            string[] tags = tBtn.Tag.ToString().Split('|');

            // iPartIndex is the cursor for the copy loop and may be relocated below, while
            // CurrentPartStartIndex keeps the raw tag value and is moved only by the VGA step.
            int iPartIndex = Convert.ToInt32(tags[2]);
            CurrentPartStartIndex = Convert.ToInt32(tags[2]);
            int iCount = Convert.ToInt32(tags[3]);
            CurrentPartTag = tBtn.Tag.ToString();

            // Read before ComboBox_Device.Items is cleared further down, because clearing the
            // items drops the selection; the 0B41 case uses this saved index to restore the second
            // entry.
            CurrentPart_DeviceIndex = ComboBox_Device.SelectedIndex;

            // A failure while setting the middle image is swallowed so the rest of the switch
            // still runs.
            try {
                SetMiddleImage(tags[0].ToString(), tags[1].ToString(), iPartIndex);
            } catch { }

            // A fresh array on each call drops the previous group's buttons, and tempList is
            // cleared so entries from the last selection do not carry over.
            DeviceButtonArray = new UserControl_DeviceBTN[DeviceButtonArraySize];
            tempList.Clear();

            // When the tag's start index lies past the end of the list, the first entry whose
            // MainDevice equals tags[1] is used instead, or index 0 if none matches; an exception
            // from the search falls back to the last index.
            if (iPartIndex >= MainData.List_PartItem.Count) {
                try {
                    iPartIndex = MainData.List_PartItem.FindIndex(x => x.MainDevice == tags[1]);
                    if (iPartIndex < 0) {
                        iPartIndex = 0;
                    }
                } catch (Exception) {
                    iPartIndex = MainData.List_PartItem.Count - 1;
                }
            }

            // Copies iCount consecutive entries but skips positions past the end, so start 4 and
            // count 3 on a list of 6 entries yields only entries 4 and 5.
            for (int i = 0; i < iCount; i++) {
                if (iPartIndex < MainData.List_PartItem.Count) {
                    tempList.Add(MainData.List_PartItem[iPartIndex]);
                }
                iPartIndex++;
            }

            // For a kind containing "VGA" with more than one entry, the first entry is dropped and
            // CurrentPartStartIndex advances by one to stay aligned with tempList[0]; a
            // single-entry VGA group is kept as it is.
            if (tags[0].ToString().IndexOf("VGA") > -1 && tempList.Count > 1) {
                tempList.RemoveAt(0);
                CurrentPartStartIndex++;
            }

            IsBtnChangeCombo = false;

            // At most ten buttons are built however long tempList is; positions 0 to 4 get 0 as
            // the first constructor argument and 5 to 9 get 1. Each button is stored at the same
            // index as its tempList entry, so DeviceButtonArray[i] and tempList[i] describe the
            // same part.
            for (int i = 0; i < 10; i++) {
                if (i < tempList.Count) {
                    UserControl_DeviceBTN deviceButton = new UserControl_DeviceBTN(i < 5 ? 0 : 1, tempList[i].Index, tempList[i].ShowName, false);
                    // Buttons start unselected; the select-all block at the end of the method then
                    // flags each one.
                    deviceButton.bSelectAll = false;
                    deviceButton.Height = 65;
                    deviceButton.PartName.Checked += PartName_Checked;
                    deviceButton.MouseEnterCallback += DeviceMouseEnter;
                    deviceButton.MouseLeaveCallback += DeviceMouseLeave;
                    deviceButton.CheckedCallback += DeviceChecked;
                    deviceButton.Margin = new Thickness(0, 0, 0, 0);
                    DeviceButtonArray[i] = deviceButton;
                }
            }

            ComboBox_Device.Items.Clear();

            // Combo entries follow tempList order, so combo index i matches tempList[i]. For two
            // main device ids the entry named "JARGB_V2_3" is listed as "JWB1"; any exception
            // while comparing falls back to the plain ShowName.
            for (int i = 0; i < tempList.Count; i++) {
                try {
                    if ((tags[1].ToString().Equals("MS-7D70_1") || tags[1].ToString().Equals("MS-7D89_1"))) {
                        if (tempList[i].ShowName.Equals("JARGB_V2_3"))
                            ComboBox_Device.Items.Add("JWB1");
                        else
                            ComboBox_Device.Items.Add(tempList[i].ShowName);
                    } else
                        ComboBox_Device.Items.Add(tempList[i].ShowName);
                } catch {
                    ComboBox_Device.Items.Add(tempList[i].ShowName);
                }
            }

            // Multi-entry groups show the combo box. The 0B41 device gets no "SELECT ALL" entry
            // and keeps index 1 only if that was selected before this call, otherwise 0; every
            // other device gets "SELECT ALL" appended last and selected, so three entries plus it
            // give SelectedIndex 3.
            if (iCount > 1) {
                switch (tags[1]) {
                    case "VID_0DB0&PID_0B41":
                        if (CurrentPart_DeviceIndex == 1) {
                            ComboBox_Device_B926.Visibility = System.Windows.Visibility.Hidden;
                            ComboBox_Device.Visibility = System.Windows.Visibility.Visible;
                            ComboBox_Device.IsEnabled = true;
                            ComboBox_Device.SelectedIndex = 1;
                        } else {
                            ComboBox_Device_B926.Visibility = System.Windows.Visibility.Hidden;
                            ComboBox_Device.Visibility = System.Windows.Visibility.Visible;
                            ComboBox_Device.IsEnabled = true;
                            ComboBox_Device.SelectedIndex = 0;
                        }
                        break;
                    default:
                        ComboBox_Device_B926.Visibility = System.Windows.Visibility.Hidden;
                        ComboBox_Device.Visibility = System.Windows.Visibility.Visible;
                        ComboBox_Device.IsEnabled = true;
                        ComboBox_Device.Items.Add("SELECT ALL");
                        ComboBox_Device.SelectedIndex = ComboBox_Device.Items.Count - 1;
                        break;
                }
            } else {
                // A single-entry group hides and disables the combo and shows a label in
                // TextBlock_Device instead; if the BIOS read throws, RAWBIOSData keeps its
                // previous value.
                ComboBox_Device.Visibility = System.Windows.Visibility.Hidden;
                ComboBox_Device.IsEnabled = false;
                try {
                    RAWBIOSData = EX_WMI.QueryBIOSData();
                } catch { }
                byte ProjectType = 0;
                string mkt = "";
                // Walks the bytes as a chain of records: byte 0 is the record type, byte 1 the
                // length of its fixed part, and the fixed part is followed by zero-terminated
                // strings closed by two adjacent zero bytes.
                if (RAWBIOSData != null) {
                    int i_len = RAWBIOSData.Length - 1;
                    int i_index_tmp = 0;
                    int i_index = 0;
                    int i_type = 0;
                    int i_size = 0;

                    while (i_index < i_len) {
                        // i_index_tmp keeps the record start so fields of the fixed part can still
                        // be read by offset after i_index has moved past them.
                        i_index_tmp = i_index;
                        i_type = RAWBIOSData[i_index_tmp];
                        i_size = RAWBIOSData[i_index_tmp + 1];
                        i_index += i_size;

                        // The first type-3 record ends the walk: its byte at offset 5 sets the
                        // platform type to AMD_EC when it equals 0x0A or 0x1F, and no later record
                        // is read. Records of type 1 or 2 therefore only count if they come before
                        // it.
                        if (i_type == 3) {
                            ProjectType = RAWBIOSData[i_index_tmp + 5];
                            if (ProjectType == 0x0A || ProjectType == 0x1F) { //10  & 31 
                                DataCenter.PlatformInfo.PlatformType = Enum_Platform.AMD_EC;
                            }
                            break;
                        }

                        // Skips the record's string area by looking for two adjacent zero bytes
                        // and stepping past them, so i_index lands on the next record; strings
                        // "AB\0CD\0\0" leave i_index just after the last zero.
                        while (i_index < i_len) {
                            if (RAWBIOSData[i_index] == 0x0 && RAWBIOSData[i_index + 1] == 0x0) {
                                i_index += 2;
                                break;
                            }
                            i_index++;
                        }

                        // For a type-1 record, byte 4 picks which string to extract. GetMKT gets
                        // the start of the string area and i_index - 1, the position of the final
                        // zero, which its exclusive loop stops before. mkt is read only by the
                        // PID_1565 case below.
                        if (i_type == 1) {
                            ProjectType = RAWBIOSData[i_index_tmp + 4];
                            mkt = GetMKT(Convert.ToInt32(ProjectType), i_index_tmp + i_size, i_index - 1);
                        } else if (i_type == 2) {
                            ProjectType = RAWBIOSData[i_index_tmp + 4];
                            GetMKT(Convert.ToInt32(ProjectType), i_index_tmp + i_size, i_index - 1);
                        }
                    }
                }

                // Chooses the label for the single entry by its main device id; several cases read
                // a stored name from the "LED" registry section through MainData.GetRegKey and
                // fall back to the entry's ShowName.
                switch (tags[1].ToString()) {
                    case "VID_1462&PID_3FA4":
                        string Mag_ModelIndex = "";
                        // The registry key suffix is tempList[0].Index minus the position of the
                        // first entry with this device id, so Index 7 with the first match at 5
                        // reads "MAG_ModelIndex2". If no entry matches, no key is read.
                        int list_index = MainData.List_PartItem.FindIndex(x => x.MainDevice == "VID_1462&PID_3FA4");
                        if (list_index > -1) {
                            Mag_ModelIndex = MainData.GetRegKey("LED", "MAG_ModelIndex" + (tempList[0].Index - list_index).ToString());
                        }
                        // 0x35 is the default when no stored value is found or it cannot be
                        // parsed. The stored value is decimal text, so "53" selects case 0x35 and
                        // "0" selects case 0x00; a value with no case shows the entry's ShowName.
                        int index_ = 0x35;
                        try {
                            if (Mag_ModelIndex != "")
                                index_ = Convert.ToInt32(Mag_ModelIndex);
                        } catch { }
                        switch (index_) {
                            case 0x00:
                                // Case 0x00 splits on a second stored value: "14" only sets one
                                // label, and anything else sets another label and shows the on/off
                                // radio pair, with Off checked when the LightLogo value contains
                                // "Disable".
                                if (MainData.GetRegKey("LED", "MAG_HighVersion" + (tempList[0].Index - list_index).ToString()) == "14") {
                                    TextBlock_Device.Text = "Oculux NXG253R";
                                } else {
                                    TextBlock_Device.Text = "Optix NXG25";
                                    if (MainData.GetRegKey("LED", "LightLogo" + (tempList[0].Index - list_index).ToString()).IndexOf("Disable") > -1) {
                                        rdb_NXG_Off.IsChecked = true;
                                    } else {
                                        rdb_NXG_On.IsChecked = true;
                                    }
                                    border_NXG.Visibility = System.Windows.Visibility.Visible;
                                    rdb_NXG_On.Visibility = System.Windows.Visibility.Visible;
                                    border_NXG_On.Visibility = System.Windows.Visibility.Visible;
                                    rdb_NXG_Off.Visibility = System.Windows.Visibility.Visible;
                                    border_NXG_Off.Visibility = System.Windows.Visibility.Visible;
                                }
                                break;
                            case 0x34:
                                TextBlock_Device.Text = "Optix MAG241CR";
                                break;
                            case 0x42:
                                TextBlock_Device.Text = "Optix MAG251RX";
                                break;
                            case 0x3C:
                                TextBlock_Device.Text = "Optix MAG271R";
                                break;
                            case 0x35:
                                TextBlock_Device.Text = "Optix MAG271CR";
                                break;
                            case 0x36:
                                TextBlock_Device.Text = "Optix MAG271CQR";
                                break;
                            case 0x55:
                                TextBlock_Device.Text = "Optix MAG273R";
                                break;
                            case 0x46:
                                TextBlock_Device.Text = "Optix MAG272R";
                                break;
                            case 0x47:
                                TextBlock_Device.Text = "Optix MAG272QR";
                                break;
                            case 0x5A:
                                TextBlock_Device.Text = "Optix MAG274R";
                                break;
                            case 0x50:
                                TextBlock_Device.Text = "Optix MAG272CR";
                                break;
                            case 0x45:
                                TextBlock_Device.Text = "Optix MAG272CQR";
                                break;
                            case 0x44:
                                TextBlock_Device.Text = "Optix MAG272CRX";
                                break;
                            case 0x3A:
                                TextBlock_Device.Text = "Optix MAG321CQR";
                                break;
                            case 0x3B:
                                TextBlock_Device.Text = "Optix MAG321CURV";
                                break;
                            case 0x4A:
                                TextBlock_Device.Text = "Optix MAG322CR";
                                break;
                            case 0x3D:
                                TextBlock_Device.Text = "Optix MAG322CQRV";
                                break;
                            case 0x48:
                                TextBlock_Device.Text = "Optix MAG322CQR";
                                break;
                            case 0x57:
                                TextBlock_Device.Text = "Creator PS321QR";
                                break;
                            case 0x58:
                                TextBlock_Device.Text = "Creator PS321URV";
                                break;
                            case 0x52:
                                TextBlock_Device.Text = "Optix MAG301CR";
                                break;
                            case 0x56:
                                TextBlock_Device.Text = "Optix MAG240CR";
                                break;
                            case 0x5B:
                                TextBlock_Device.Text = "MPG ARTYMIS 273CQR";
                                break;
                            case 0x5C:
                                TextBlock_Device.Text = "MPG ARTYMIS 273CQRX-QD";
                                break;
                            case 0x5D:
                                TextBlock_Device.Text = "MPG ARTYMIS 323CQR";
                                break;
                            case 0x4D:
                                TextBlock_Device.Text = "Optix MAG270CR";
                                break;
                            case 0x62:
                                TextBlock_Device.Text = "MPG ARTYMIS 343CQR";
                                break;
                            case 0x60:
                                TextBlock_Device.Text = "Optix MAG271VCR";
                                break;
                            case 0x66:
                                TextBlock_Device.Text = "Optix AG321CR";
                                break;
                            case 0x67:
                                TextBlock_Device.Text = "Optix AG321CQR";
                                break;
                            case 0x63:
                                TextBlock_Device.Text = "Optix MAG273QR";
                                break;
                            case 0x68:
                                TextBlock_Device.Text = "MAG ARTYMIS 324CP";
                                break;
                            case 0x76:
                                TextBlock_Device.Text = "Optix MPG321QRF";
                                break;
                            case 0x64:
                                TextBlock_Device.Text = "Optix MAG274QRF";
                                break;
                            case 0x65:
                                TextBlock_Device.Text = "Optix MAG274QRF-QD";
                                break;
                            case 0x77:
                                TextBlock_Device.Text = "Optix MPG321UR-QD";
                                break;
                            case 0x71:
                                TextBlock_Device.Text = "Optix MPG341QR";
                                break;
                            case 0x7B:
                                TextBlock_Device.Text = "Optix MAG321QR";
                                break;
                            case 0x6E:
                                TextBlock_Device.Text = "Optix MAG301RF";
                                break;
                            case 0x70:
                                TextBlock_Device.Text = "Optix MAG275R";
                                break;
                            case 0x6F:
                                TextBlock_Device.Text = "Optix MAG245R";
                                break;
                            case 0x7E:
                                TextBlock_Device.Text = "Optix MAG275R2";
                                break;
                            case 0x7D:
                                TextBlock_Device.Text = "Optix MAG245R2";
                                break;
                            case 0x82:
                                TextBlock_Device.Text = "MPG ARTYMIS 273CQR-QD";
                                break;
                            case 0x83:
                                TextBlock_Device.Text = "Optix MPG321UR-QD Xbox Edition";
                                break;
                            case 0x7C:
                                TextBlock_Device.Text = "Optix MAG274QRX";
                                break;
                            case 0x80:
                                TextBlock_Device.Text = "Optix MAG281URF";
                                break;
                            case 0x81:
                                TextBlock_Device.Text = "Optix MAG281URV";
                                break;
                            case 0x61:
                                TextBlock_Device.Text = "MAG273CQR";
                                break;
                            case 0x8b:
                                TextBlock_Device.Text = "MAG401QR";
                                break;
                            case 0x8e:
                                TextBlock_Device.Text = "MAG321QR-QD";
                                break;
                            case 0x90:
                                TextBlock_Device.Text = "MEG 342C QD-OLED";
                                break;
                            default:
                                TextBlock_Device.Text = tempList[0].ShowName;
                                break;
                        }

                        break;
                    // Each of these six cases reads its own registry value and shows it when it is
                    // non-empty, otherwise the entry's ShowName.
                    case "CORSAIR VENGEANCE RGB PRO":
                        string memData = MainData.GetRegKey("LED", "CorsairDeviceMemoryModule");
                        if (string.IsNullOrEmpty(memData))
                            TextBlock_Device.Text = tempList[0].ShowName;
                        else
                            TextBlock_Device.Text = memData;
                        break;
                    case "VID_1B1C&PID_1BKB":
                        string kbData = MainData.GetRegKey("LED", "CorsairDeviceKeyboard");
                        if (string.IsNullOrEmpty(kbData))
                            TextBlock_Device.Text = tempList[0].ShowName;
                        else
                            TextBlock_Device.Text = kbData;
                        break;
                    case "VID_1B1C&PID_1BMS":
                        string mouseData = MainData.GetRegKey("LED", "CorsairDeviceMouse");
                        if (string.IsNullOrEmpty(mouseData))
                            TextBlock_Device.Text = tempList[0].ShowName;
                        else
                            TextBlock_Device.Text = mouseData;
                        break;
                    case "VID_1B1C&PID_1BHS":
                        string headsetData = MainData.GetRegKey("LED", "CorsairDeviceHeadset");
                        if (string.IsNullOrEmpty(headsetData))
                            TextBlock_Device.Text = tempList[0].ShowName;
                        else
                            TextBlock_Device.Text = headsetData;
                        break;
                    case "VID_1B1C&PID_1BST":
                        string headsetStandData = MainData.GetRegKey("LED", "CorsairDeviceHeadsetStand");
                        if (string.IsNullOrEmpty(headsetStandData))
                            TextBlock_Device.Text = tempList[0].ShowName;
                        else
                            TextBlock_Device.Text = headsetStandData;
                        break;
                    case "VID_1B1C&PID_1BMM":
                        string mouseMatData = MainData.GetRegKey("LED", "CorsairDeviceMouseMat");
                        if (string.IsNullOrEmpty(mouseMatData))
                            TextBlock_Device.Text = tempList[0].ShowName;
                        else
                            TextBlock_Device.Text = mouseMatData;
                        break;
                    // The 1562 and 1601 cases show the platform MKT. The 1565 case shows the mkt
                    // parsed above, which stays empty if no type-1 record was found or its index
                    // fell outside the record's strings.
                    case "VID_1462&PID_1562":
                        TextBlock_Device.Text = DataCenter.PlatformInfo.MKT;
                        break;
                    case "VID_1462&PID_1565":
                        // The 1565 and 1601 cases hide tbLED and the normal label border, show the
                        // per-key border, and write the same text into both label blocks.
                        tbLED.Visibility = System.Windows.Visibility.Collapsed;
                        Border_tbDevice.Visibility = System.Windows.Visibility.Collapsed;
                        Border_tbDevice_PerKey.Visibility = System.Windows.Visibility.Visible;
                        TextBlock_Device_PerKey.Text = mkt;
                        TextBlock_Device.Text = mkt;
                        break;
                    case "VID_1462&PID_1601":
                        tbLED.Visibility = System.Windows.Visibility.Collapsed;
                        Border_tbDevice.Visibility = System.Windows.Visibility.Collapsed;
                        Border_tbDevice_PerKey.Visibility = System.Windows.Visibility.Visible;
                        TextBlock_Device_PerKey.Text = DataCenter.PlatformInfo.MKT;
                        TextBlock_Device.Text = DataCenter.PlatformInfo.MKT;
                        break;
                    // Only the exact value "2" selects the first fixed label; a missing or
                    // different value selects the second.
                    case "VID_0DB0&PID_B130":
                        string Coreliquid_FanType = MainData.GetRegKey("LED", "Coreliquid_FanType");
                        if (Coreliquid_FanType == "2")
                            TextBlock_Device.Text = "MPG CORELIQUID K240";
                        else
                            TextBlock_Device.Text = "MPG CORELIQUID K360";
                        break;
                    default:
                        // Without an entry the label keeps its previous text.
                        if (tempList.Count > 0) {
                            TextBlock_Device.Text = tempList[0].ShowName;
                        }
                        break;
                }

                // Selects the single combo entry even though the combo stays hidden.
                ComboBox_Device.SelectedIndex = 0;
            }
            // Select-all is checked on every path, and bSelectAllSwitchChecked becomes false only
            // for the 0B41 device and true for all others, replacing the value copied from the
            // stack button earlier.
            CheckBox_SelectAll.SelectAll.IsChecked = true;

            if (tags[1].ToString() == "VID_0DB0&PID_0B41") {
                bSelectAllSwitchChecked = false;// = 0x926選多個燈區ALLDEVICE會連動
            } else {
                bSelectAllSwitchChecked = true;
            }

            // IsChecked was set to true just above, so the true branch runs on each call: every
            // built device button is unchecked, put in the off state and flagged bSelectAll, and
            // then ClearAllRect runs.
            switch (CheckBox_SelectAll.SelectAll.IsChecked) {
                case true:
                    for (int i = 0; i < DeviceButtonArray.Length; i++) {
                        if (DeviceButtonArray[i] != null) {
                            DeviceButtonArray[i].PartName.IsChecked = false;
                            DeviceButtonArray[i].SetState(false);
                            DeviceButtonArray[i].bSelectAll = true;
                        }
                    }
                    ClearAllRect();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Returns the zero-terminated ASCII string at zero-based position iIndex among RAWBIOSData
        /// from iStart up to but not including iEnd, counting one string per zero byte. For
        /// "AB\0CD\0", iIndex 0 gives "AB" and 1 gives "CD". Returns "" when the data is null or
        /// there are fewer strings; a zero right at iStart counts as an empty string at position 0.
        /// </summary>
        private static string GetMKT(int iIndex, int iStart, int iEnd) {
            if (RAWBIOSData != null) {
                int i_count = 0;
                int i_start = 0;
                for (int i = iStart; i < iEnd; i++) {
                    if (RAWBIOSData[i] == 0x0) {
                        if (iIndex == i_count) {
                            return Encoding.ASCII.GetString(RAWBIOSData, i_start, i - i_start);
                        }
                        i_start = i + 1;
                        i_count++;
                    }
                }
            }
            return "";
        }

        private void PartName_Checked(object sender, RoutedEventArgs e) {
            // IsPartEvent guards against re-entry: the IsChecked changes made below raise Checked
            // again on these checkboxes, and with the flag false those nested calls do nothing. It
            // is set back to true only at the end.
            if (IsPartEvent) {
                IsPartEvent = false;
                // Unchecks every zone button, then runs the left-button-up handler, with null
                // arguments, of the button whose iListIndex equals the sender's Tag, so that
                // handler has to accept a null sender and args.
                for (int i = 0; i < DeviceButtonArray.Length; i++) {
                    if (DeviceButtonArray[i] != null) {
                        DeviceButtonArray[i].PartName.IsChecked = false;
                        DeviceButtonArray[i].SetState(false);
                        if (DeviceButtonArray[i].iListIndex == Convert.ToInt32(((CheckBox)sender).Tag)) {
                            DeviceButtonArray[i].UserControl_MouseLeftButtonUp_1(null, null);
                        }
                    }
                }
                // The sender is checked again because the loop above cleared it; its Tag, read as
                // a number, also drives SetStyleZone and later SetFlipSide.
                CheckBox button = sender as CheckBox;
                button.IsChecked = true;
                SetStyleZone(Convert.ToInt32(button.Tag));

                //***********************  顏色設定**************************
                if (MainData.List_PartItem[CurrentPartIndex].RGBMode == true) {
                    ColorPalette.ColorBlockFocus = 4;
                    ColorPalette.RainbowColor.IsChecked = true;
                }

                // IsTextChangeEvent is true only while the three channel text boxes are written.
                this.IsTextChangeEvent = true;
                ColorPalette.Text_ColorR.Text = MainData.List_PartItem[CurrentPartIndex].RGBValue[0].ToString();
                ColorPalette.Text_ColorG.Text = MainData.List_PartItem[CurrentPartIndex].RGBValue[1].ToString();
                ColorPalette.Text_ColorB.Text = MainData.List_PartItem[CurrentPartIndex].RGBValue[2].ToString();
                this.IsTextChangeEvent = false;
                if (tempList.Count > 0) {
                    // && binds tighter than ||, so this branch runs for an SIO6795 gaming-LED
                    // entry or for any of three main device ids. It maps the color to a preset by
                    // testing each channel for exactly 255: all three give 6, red and green 1, red
                    // and blue 5, green and blue 3, red alone 0, green alone 2, blue alone 4, none
                    // 0. So (255,0,255) gives 5 and (254,255,0) gives 2.
                    if (tempList[0].Chipest[0] == EnumChipest.SIO6795 && tempList[0].DeviceName[0] == EnumDeviceName.MB_Gaming_LED || (tempList[0].MainDevice == "VID_0DB0&PID_0D50" || tempList[0].MainDevice == "VID_0DB0&PID_0D11" || tempList[0].MainDevice == "VID_0DB0&PID_0B30")) {
                        if (MainData.List_PartItem[CurrentPartIndex].RGBValue[0] == 255) {
                            if (MainData.List_PartItem[CurrentPartIndex].RGBValue[1] == 255) {
                                if (MainData.List_PartItem[CurrentPartIndex].RGBValue[2] == 255)
                                    ColorPalette2.GridViewSelectIndex = 6;
                                else
                                    ColorPalette2.GridViewSelectIndex = 1;
                            } else
                            if (MainData.List_PartItem[CurrentPartIndex].RGBValue[2] == 255) {
                                ColorPalette2.GridViewSelectIndex = 5;
                            } else
                                ColorPalette2.GridViewSelectIndex = 0;
                        } else if (MainData.List_PartItem[CurrentPartIndex].RGBValue[1] == 255) {
                            if (MainData.List_PartItem[CurrentPartIndex].RGBValue[2] == 255) {
                                ColorPalette2.GridViewSelectIndex = 3;
                            } else
                                ColorPalette2.GridViewSelectIndex = 2;
                        } else if (MainData.List_PartItem[CurrentPartIndex].RGBValue[2] == 255) {
                            ColorPalette2.GridViewSelectIndex = 4;
                        } else
                            ColorPalette2.GridViewSelectIndex = 0;

                        // For the 0D11 device, rainbow mode overrides the preset with 7.
                        if (tempList[0].MainDevice == "VID_0DB0&PID_0D11") {
                            if (MainData.List_PartItem[CurrentPartIndex].RGBMode == true) {
                                ColorPalette2.GridViewSelectIndex = 7;
                            }
                        }
                    } else if (tempList[0].MainDevice == "VID_0DB0&PID_0D2E") {
                        if (MainData.List_PartItem[CurrentPartIndex].RGBValue[0] == 255) {
                            if (MainData.List_PartItem[CurrentPartIndex].RGBValue[1] == 255) {
                                if (MainData.List_PartItem[CurrentPartIndex].RGBValue[2] == 255)
                                    ColorPalette2.GridViewSelectIndex = 7;
                                else
                                    ColorPalette2.GridViewSelectIndex = 2;
                            } else if (MainData.List_PartItem[CurrentPartIndex].RGBValue[1] == 128) {
                                ColorPalette2.GridViewSelectIndex = 1;
                            } else {
                                switch (MainData.List_PartItem[CurrentPartIndex].RGBValue[2]) {
                                    case 255:
                                        ColorPalette2.GridViewSelectIndex = 6;
                                        break;
                                    default:
                                        ColorPalette2.GridViewSelectIndex = 0;
                                        break;
                                }
                            }
                        } else {
                            switch (MainData.List_PartItem[CurrentPartIndex].RGBValue[1]) {
                                case 255:
                                    switch (MainData.List_PartItem[CurrentPartIndex].RGBValue[2]) {
                                        case 255:
                                            ColorPalette2.GridViewSelectIndex = 4;
                                            break;
                                        default:
                                            ColorPalette2.GridViewSelectIndex = 3;
                                            break;
                                    }
                                    break;
                                default:
                                    switch (MainData.List_PartItem[CurrentPartIndex].RGBValue[2]) {
                                        case 255:
                                            ColorPalette2.GridViewSelectIndex = 5;
                                            break;
                                        default:
                                            ColorPalette2.GridViewSelectIndex = 0;
                                            break;
                                    }
                                    break;
                            }
                        }
                    }
                }

                // The flip side and animation are updated for the same zone, and only then is the
                // handler re-enabled.
                SetFlipSide(Convert.ToInt32(button.Tag));
                SetAnimation();
                IsPartEvent = true;
            }
        }
    }
}
