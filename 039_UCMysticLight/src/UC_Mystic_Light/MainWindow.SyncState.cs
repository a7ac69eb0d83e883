/*
 * Switches the lighting panel to the device group picked by a group toggle button. It unchecks the
 * other group buttons and splits the button's '|'-separated tag into a style name, a main device
 * id, a start index and a count. That slice of MainData.List_PartItem is copied into tempList,
 * which then feeds the device icon buttons, the device combo box and the shown device name. Names
 * come from registry values, and the saved combo choice comes from a per-profile INI file. The
 * results stay in window fields such as CurrentPartStartIndex, CurrentPartTag,
 * CurrentPart_DeviceIndex, DeviceButtonArray and bSelectAllSwitchChecked, where other handlers of
 * the window read them. The call ends with the group in select-all state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Resources;
using System.Windows.Media.Animation;
using System.Windows.Controls.Primitives;
using System.Linq.Expressions;
using System.Management;
using System.Timers;
using System.Windows.Threading;
using CS_CommonAPI;
using Microsoft.Win32;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security.Principal;
using Newtonsoft.Json;
using System.Runtime.Serialization.Json;

namespace UC_Mystic_Light
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Expects tBtn.Tag to hold at least four '|' fields: style button name, main device id,
        /// start index into MainData.List_PartItem and device count. If a field is missing,
        /// IndexOutOfRangeException is thrown; if the index or count is not numeric,
        /// Convert.ToInt32 throws. Either way the group buttons have already been changed, but the
        /// device list has not yet been rebuilt.
        /// </summary>
        public void SetSyncState(System.Windows.Controls.Primitives.ToggleButton tBtn)
        {
            tBtn.IsChecked = true;
            // Choosing a single group always turns off all-sync and party selection, both on
            // screen and in the fields that mirror them.
            this.AllSync.IsChecked = false;
            this.bAllSyncSwitchChecked = false;
            this.bSelectParty = false;
            int startIndex, deciceCount;
            for (int i = 0; i < this.StackButtonArray.Length; i++)
            {
                if (this.StackButtonArray[i] != null)
                {
                    // Tag is typed object, so != here compares references, not string contents;
                    // only the button whose Tag is the same object as tBtn.Tag counts as the
                    // chosen one, and every other button is unchecked.
                    if (StackButtonArray[i].stack_button.Tag != tBtn.Tag)
                    {
                        this.StackButtonArray[i].stack_button.IsChecked = false;
                    }
                    else
                    {
                        // The chosen group's remembered select-all flag is copied into the check
                        // box, into bSelectAllSwitchChecked and into the check box's drawn state,
                        // so all three agree before the device list is rebuilt.
                        this.CheckBox_SelectAll.SelectAll.IsChecked = StackButtonArray[i].bSelectAll;
                        bSelectAllSwitchChecked = StackButtonArray[i].bSelectAll;
                        this.CheckBox_SelectAll.SetState(StackButtonArray[i].bSelectAll);
                    }
                    // The sync check is disabled on every group button, including the chosen one,
                    // while a single group is being edited.
                    this.StackButtonArray[i].SyncCheck.IsEnabled = false;
                }
            }
            // The ABL device button is not part of StackButtonArray, so it is unchecked and its
            // sync check disabled here, and its device panel is swapped out for the main device
            // panel.
            this.Style_Button_ABLdevice.stack_button.IsChecked = false;
            this.Style_Button_ABLdevice.SyncCheck.IsEnabled = false;
            this.Main_ABL_Devices.Visibility = Visibility.Collapsed;
            this.Main_ML_Devices.Visibility = Visibility.Visible;
            string[] tags = tBtn.Tag.ToString().Split(new char[]
            {
                '|'
            });
            // startIndex is a local copy because it may be corrected below. CurrentPartStartIndex
            // gets the same value but is also shifted by the VGA rule, so the two can differ.
            startIndex = Convert.ToInt32(tags[2]);
            CurrentPartStartIndex = Convert.ToInt32(tags[2]);
            deciceCount = Convert.ToInt32(tags[3]);
            CurrentPartTag = tBtn.Tag.ToString();
            // The combo's index is read before the combo is cleared further down, so it holds the
            // selection from the group shown before; the two-area cases below use it to choose
            // area 0 or 1.
            CurrentPart_DeviceIndex = this.ComboBox_Device.SelectedIndex;
            try
            {
                // A failure while drawing the centre image is only logged; the device list is
                // still rebuilt.
                this.SetMiddleImage(tags[0].ToString(), tags[1].ToString(), startIndex);
            }
            catch (Exception ex)
            {
                MainData.LogMessage.WriteErrLog("-SetMiddleImage Error:" + ex.ToString());
            }
            // A fresh array is made on every call, so buttons from the previous group are dropped
            // rather than reused; slots beyond tempList stay null.
            this.DeviceButtonArray = new UserControl_DeviceBTN[DeviceButtonArraySize];
            tempList.Clear();
            // A stale start index is recovered by device id. Example: the tag says 12 but the list
            // holds 8 items, so the first item whose MainDevice equals tags[1] is used, and 0 is
            // used if none matches.
            if (startIndex >= MainData.List_PartItem.Count)
            {
                try
                {
                    startIndex = MainData.List_PartItem.FindIndex(x => x.MainDevice == tags[1]);
                    if (startIndex < 0) { startIndex = 0; }
                }
                catch (Exception) { startIndex = (MainData.List_PartItem.Count - 1); }
                CurrentPartStartIndex = startIndex;
            }
            // Copies at most deciceCount items and skips positions past the list end. Example:
            // start 3, count 4, list of 5 gives j = 3 and 4 copied and j = 5 and 6 skipped, so
            // tempList holds 2 items.
            for (int i = 0, j = startIndex; i < deciceCount; i++, j++)
            {
                if (j < MainData.List_PartItem.Count)
                {
                    tempList.Add(MainData.List_PartItem[j]);
                }
            }
            // For a style name containing "VGA" with more than one item, the first item is dropped
            // and the start index moves with it. Example: 3 items starting at 3 become 2 items
            // starting at 4.
            if (tags[0].ToString().IndexOf("VGA") > -1 && tempList.Count > 1)
            {
                tempList.RemoveAt(0);
                CurrentPartStartIndex += 1;
            }            
            // Cleared before the combo is repopulated below, since other handlers of the window
            // read this flag when the combo changes.
            IsBtnChangeCombo = false;

            // At most ten buttons are made: slots 0 to 4 get row 0 and slots 5 to 9 row 1; any
            // tempList item past the tenth gets no button.
            for (int j = 0; j < 10; j++) //繪製deviceiconbtn
            {
                if (j < tempList.Count)
                {
                    UserControl_DeviceBTN ct = new UserControl_DeviceBTN((j < 5) ? 0 : 1, tempList[j].Index, tempList[j].ShowName, false);
                    ct.bSelectAll = false;
                    ct.Height = 65;
                    // Each button is wired to the window's check, hover-in, hover-out and
                    // selection handlers, so those handlers see every device of the new group.
                    ct.PartName.Checked += new RoutedEventHandler(this.PartName_Checked);
                    ct.MouseEnterCallback += new Func<object>(this.DeviceMouseEnter);
                    ct.MouseLeaveCallback += new Func<object>(this.DeviceMouseLeave);
                    ct.CheckedCallback += new Func<object>(this.DeviceChecked);
                    ct.Margin = new Thickness(0, 0, 0, 0);
                    this.DeviceButtonArray[j] = ct;
                }
            }

            // Only the DRAM style does any work here; every other listed style leaves tempList
            // unchanged.
            switch (tags[0].ToString())
            {
                case "Style_Button_Mouse":
                    break;
                case "Style_Button_EarphoneStand":
                    
                    break;
                case "Style_Button_Monitor":
                    break;
                case "Style_Button_MB":
                    
                    break;
                case "Style_Button_VGA":
                    
                    break;
                case "Style_Button_Fan":
                    break;
                case "Style_Button_SLI":
                    
                    break;
                case "Style_Button_KeyBoard":
                    break;
                case "Style_Button_Earphone":
                    
                    break;
                case "Style_Button_Mousemat":
                    
                    break;
                case "Style_Button_DRAM":
                    {
                        // Checks module slots 0 to 3 in order. The first manufacturer value that
                        // is not empty, null or "NULL" renames tempList[0], which the combo and
                        // name text below then show, and the device combo is hidden.
                        for (int i = 0; i < 4; i++)
                        {
                            string ManufacturerValue = MainData.GetRegKey("LED", "App.DRAM_DRAM_ModuleManufacturer_" + i);
                            if (ManufacturerValue != "" && ManufacturerValue != null && ManufacturerValue != "NULL") {
                                tempList[0].ShowName = ManufacturerValue;
                                ComboBox_Device.Visibility = Visibility.Collapsed;
                                break;
                            }                            
                        }
                        break;
                    }
            }

            // The combo is cleared and refilled from tempList on every call, so its entries always
            // match the current group.
            this.ComboBox_Device.Items.Clear();
            for (int i = 0; i < tempList.Count; i++)
            {
                try
                {
                    // Only the displayed label changes for these two board ids; tempList keeps the
                    // original ShowName that the other code reads.
                    if (tags[1].ToString().Equals("MS-7D70_1") || tags[1].ToString().Equals("MS-7D89_1"))
                    {
                        //JARGB_V2_3 replace to JWB1
                        if (tempList[i].ShowName.Equals("JARGB_V2_3"))
                            this.ComboBox_Device.Items.Add("JWB1");
                        else
                            this.ComboBox_Device.Items.Add(tempList[i].ShowName);
                    }
                    else if (tags[1].ToString().Equals("VID_0DB0&PID_32C0") || tags[1].ToString().Equals("VID_0DB0&PID_8E9A"))
                    {
                        //add two mode weapon mouse
                        this.ComboBox_Device.Items.Add(Class_STRIKE_700_WIRELESS_8K_HE.Area1);
                        // For the two-area mouse ids, each tempList item adds both area entries.
                        // One device therefore gives two combo entries, index 0 for area 1 and
                        // index 1 for area 2.
                        this.ComboBox_Device.Items.Add(Class_STRIKE_700_WIRELESS_8K_HE.Area2);
                    }
                    else
                        this.ComboBox_Device.Items.Add(tempList[i].ShowName);
                }
                catch
                {
                    // Any exception while matching ids falls back to adding the plain ShowName, so
                    // every tempList item still gets an entry.
                    this.ComboBox_Device.Items.Add(tempList[i].ShowName);
                }
            }

            // The branch depends on the count written in the tag, not on tempList.Count. A group
            // whose slice was cut short at the list end still takes the multi-device path.
            if (deciceCount > 1)
            {
                // Takes this path only when the first listed chipset is NUC126_MB800 and the item
                // type is "M01". These boards get no SELECT ALL entry, and the board panel is
                // reloaded instead.
                if (MainData.List_PartItem[CurrentPartStartIndex].Chipest != null &&
                    MainData.List_PartItem[CurrentPartStartIndex].Chipest[0] == EnumChipest.NUC126_MB800 && MainData.List_PartItem[CurrentPartStartIndex].ItemType.Equals("M01"))
                {
                    Border_tbDevice.Visibility = Visibility.Collapsed;
                    Border_tbDevice_PerKey.Visibility = Visibility.Collapsed;

                    ComboBox_Device_B926.Visibility = Visibility.Hidden;
                    ComboBox_Device.Visibility = Visibility.Visible;
                    MainData.LogMessage.WriteErrLog("-ComboBox_Device: Visible");
                    ComboBox_Device.IsEnabled = true;

                    // The saved choice is read per profile; when the key is absent, the default is
                    // the last combo index.
                    Class_INI CI_Currentindex = new Class_INI("Profile_" + CurrentProfileIndex + ".cfg");
                    // Out-of-range saved values are clamped to the last entry. Example: 3 entries
                    // with a stored 5, or a stored -1, both give index 2.
                    int DeviceIndex = Convert.ToInt32(CI_Currentindex.IniReadValue("CurrentDeviceIndex", "CurrentDeviceIndex", (ComboBox_Device.Items.Count - 1).ToString()));
                    if (DeviceIndex < 0)
                    {
                        DeviceIndex = (ComboBox_Device.Items.Count - 1);
                    }

                    if (DeviceIndex >= ComboBox_Device.Items.Count)
                    {
                        DeviceIndex = (ComboBox_Device.Items.Count - 1);
                    }
                    ComboBox_Device.SelectedIndex = DeviceIndex;

                    // ChangeDeviceIndex is true only while UI_Loaded runs, so the panel can tell
                    // this reload apart from its normal load.
                    this.Panel_MB_800.UpdateStyleZone();
                    this.Panel_MB_800.ChangeDeviceIndex = true;
                    this.Panel_MB_800.UI_Loaded();
                    this.Panel_MB_800.ChangeDeviceIndex = false;
                }
                else if (tags[1] == "VID_0DB0&PID_0B41") 
                {
                    // Restores area 2 only when the previous combo index was 1. Any other earlier
                    // value, including -1 for an empty combo, selects area 1.
                    if (CurrentPart_DeviceIndex == 1)
                    {
                        ComboBox_Device_B926.Visibility = Visibility.Hidden;
                        ComboBox_Device.Visibility = Visibility.Visible;
                        ComboBox_Device.IsEnabled = true;
                        this.ComboBox_Device.SelectedIndex = 1;
                    }
                    else
                    {
                        ComboBox_Device_B926.Visibility = Visibility.Hidden;
                        ComboBox_Device.Visibility = Visibility.Visible;
                        ComboBox_Device.IsEnabled = true;
                        this.ComboBox_Device.SelectedIndex = 0;
                    }
                }
                else
                {
                    ComboBox_Device_B926.Visibility = Visibility.Hidden;
                    ComboBox_Device.Visibility = Visibility.Visible;
                    ComboBox_Device.IsEnabled = true;
                    // SELECT ALL is appended after the devices, so the default last index means
                    // select all. Example: 3 devices give 4 entries and a default of 3; a stored 7
                    // or -1 also becomes 3.
                    this.ComboBox_Device.Items.Add("SELECT ALL");
                    Class_INI CI_Currentindex = new Class_INI("Profile_" + CurrentProfileIndex + ".cfg");
                    int DeviceIndex = Convert.ToInt32(CI_Currentindex.IniReadValue("CurrentDeviceIndex", "CurrentDeviceIndex", (ComboBox_Device.Items.Count - 1).ToString()));
                    if (DeviceIndex < 0)
                    {
                        DeviceIndex = (ComboBox_Device.Items.Count - 1);
                    }

                    if (DeviceIndex >= ComboBox_Device.Items.Count)
                    {
                        DeviceIndex = (ComboBox_Device.Items.Count - 1);
                    }
                    ComboBox_Device.SelectedIndex = DeviceIndex;
                }
            }
            else
            {
                // With a single device the combo is hidden and disabled, and the switch below only
                // decides which name, and which name header, is shown.
                this.ComboBox_Device.Visibility = System.Windows.Visibility.Collapsed;
                ComboBox_Device.IsEnabled = false;
                switch (tags[1].ToString())
                {
                    case "VID_1462&PID_3FA4":
                        {
                            string orionModelName="";
                            string orionCMD = "";
                            // MagIndex is the position of the first part item with this id.
                            // Subtracting it from the device's Index gives a per-unit key suffix,
                            // so several units of this type read separate registry values.
                            int MagIndex = MainData.List_PartItem.FindIndex(x => x.MainDevice == "VID_1462&PID_3FA4");
                            if (MagIndex > -1) {
                                orionModelName = MainData.GetRegKey("LED", "MAG_ModelIndex" + (tempList[0].Index - MagIndex));
                            }
                            // Example: Index 6 with MagIndex 4 reads the suffix 2 keys, and a
                            // non-empty name value becomes the shown text before the model mapping
                            // runs.
                            orionCMD = MainData.GetRegKey("LED", "MAG_ModelName" + (tempList[0].Index - MagIndex));
                            if (!string.IsNullOrEmpty(orionCMD))
                            {
                                TextBlock_Device.Text = orionCMD;
                            }
                            // The model number defaults to 53 when the registry value is empty or
                            // is not a number; the empty catch swallows the conversion error.
                            int modelidx = 53;
                            try
                            {
                                if (orionModelName != "")
                                {
                                    modelidx = Convert.ToInt32(orionModelName);
                                }
                            }
                            catch
                            {

                            }
                            // Maps the stored model number to a display name. A number with no
                            // case keeps whatever text was set earlier, from the registry name
                            // above or from the previous group.
                            switch (modelidx)//mapping
                            {
                                case 0:
                                    {
                                        // Model 0 is split on the high-version value: "14" gets
                                        // one name and any other value gets the other. Only that
                                        // second kind shows the logo light controls.
                                        if (MainData.GetRegKey("LED", "MAG_HighVersion" + (tempList[0].Index - MagIndex)) == "14")
                                        {
                                            TextBlock_Device.Text = "Oculux NXG253R";
                                        }
                                        else
                                        {
                                            TextBlock_Device.Text = "Optix NXG25";
                                            // The Off radio is checked when the logo value
                                            // contains "Disable", otherwise On. The border and
                                            // both radios with their borders are then made
                                            // visible.
                                            if (MainData.GetRegKey("LED", "LightLogo" + (tempList[0].Index - MagIndex)).IndexOf("Disable") > -1)
                                            {
                                                this.rdb_NXG_Off.IsChecked = true;
                                            }
                                            else
                                            {
                                                this.rdb_NXG_On.IsChecked = true;
                                            }
                                            this.border_NXG.Visibility = System.Windows.Visibility.Visible;
                                            this.rdb_NXG_On.Visibility = System.Windows.Visibility.Visible;
                                            this.border_NXG_On.Visibility = System.Windows.Visibility.Visible;
                                            this.rdb_NXG_Off.Visibility = System.Windows.Visibility.Visible;
                                            this.border_NXG_Off.Visibility = System.Windows.Visibility.Visible;
                                        }
                                        break;
                                    }
                                case 52: { TextBlock_Device.Text = "Optix MAG241CR"; break; }
                                case 66: { TextBlock_Device.Text = "Optix MAG251RX"; break; }
                                case 60: { TextBlock_Device.Text = "Optix MAG271R"; break; }
                                case 53: { TextBlock_Device.Text = "Optix MAG271CR"; break; }
                                case 54: { TextBlock_Device.Text = "Optix MAG271CQR"; break; }
                                case 85: { TextBlock_Device.Text = "Optix MAG273R"; break; }
                                case 70: { TextBlock_Device.Text = "Optix MAG272R"; break; }
                                case 71: { TextBlock_Device.Text = "Optix MAG272QR"; break; }
                                case 90: { TextBlock_Device.Text = "Optix MAG274R"; break; }
                                case 80: { TextBlock_Device.Text = "Optix MAG272CR"; break; }
                                case 69: { TextBlock_Device.Text = "Optix MAG272CQR"; break; }
                                case 68: { TextBlock_Device.Text = "Optix MAG272CRX"; break; }
                                case 58: { TextBlock_Device.Text = "Optix MAG321CQR"; break; }
                                case 59: { TextBlock_Device.Text = "Optix MAG321CURV"; break; }
                                case 74: { TextBlock_Device.Text = "Optix MAG322CR"; break; }
                                case 61: { TextBlock_Device.Text = "Optix MAG322CQRV"; break; }
                                case 72: { TextBlock_Device.Text = "Optix MAG322CQR"; break; }
                                case 87: { TextBlock_Device.Text = "Creator PS321QR"; break; }
                                case 88: { TextBlock_Device.Text = "Creator PS321URV"; break; }
                                case 82: { TextBlock_Device.Text = "Optix MAG301CR"; break; }
                                case 86: { TextBlock_Device.Text = "Optix MAG240CR"; break; }
                                case 91: { TextBlock_Device.Text = "MPG ARTYMIS 273CQR"; break; }
                                case 92: { TextBlock_Device.Text = "MPG ARTYMIS 273CQRX-QD"; break; }
                                case 93: { TextBlock_Device.Text = "MPG ARTYMIS 323CQR"; break; }
                                case 77: { TextBlock_Device.Text = "Optix MAG270CR"; break; }
                                case 98: { TextBlock_Device.Text = "MPG ARTYMIS 343CQR"; break; }
                                case 96: { TextBlock_Device.Text = "Optix MAG271VCR"; break; }
                                case 102: { TextBlock_Device.Text = "Optix AG321CR"; break; }
                                case 103: { TextBlock_Device.Text = "Optix AG321CQR"; break; }
                                case 99: { TextBlock_Device.Text = "Optix MAG273QR"; break; }
                                case 104: { TextBlock_Device.Text = "MAG ARTYMIS 324CP"; break; }
                                case 118: { TextBlock_Device.Text = "Optix MPG321QRF"; break; }
                                case 100: { TextBlock_Device.Text = "Optix MAG274QRF"; break; }
                                case 101: { TextBlock_Device.Text = "Optix MAG274QRF-QD"; break; }
                                case 119: { TextBlock_Device.Text = "Optix MPG321UR-QD"; break; }
                                case 113: { TextBlock_Device.Text = "Optix MPG341QR"; break; }
                                case 123: { TextBlock_Device.Text = "Optix MAG321QR"; break; }
                                case 110: { TextBlock_Device.Text = "Optix MAG301RF"; break; }
                                case 112: { TextBlock_Device.Text = "Optix MAG275R"; break; }
                                case 111: { TextBlock_Device.Text = "Optix MAG245R"; break; }
                                case 126: { TextBlock_Device.Text = "Optix MAG275R2"; break; }
                                case 125: { TextBlock_Device.Text = "Optix MAG245R2"; break; }
                                case 130: { TextBlock_Device.Text = "MPG ARTYMIS 273CQR-QD"; break; }
                                case 131: { TextBlock_Device.Text = "Optix MPG321UR-QD Xbox Edition"; break; }
                                case 124: { TextBlock_Device.Text = "Optix MAG274QRX"; break; }
                                case 128: { TextBlock_Device.Text = "Optix MAG281URF"; break; }
                                case 129: { TextBlock_Device.Text = "Optix MAG281URV"; break; }
                                case 97: { TextBlock_Device.Text = "MAG273CQR"; break; }
                                case 139: { TextBlock_Device.Text = "MAG401QR"; break; }
                                case 142: { TextBlock_Device.Text = "MAG321QR-QD"; break; }
                                case 144: { TextBlock_Device.Text = "MEG 342C QD-OLED"; break; }
                                case 146: { TextBlock_Device.Text = "MAG 325CQRF-QD"; break; }
                                case 147: { TextBlock_Device.Text = "MAG 275CQRF-QD"; break; }
                                case 143: { TextBlock_Device.Text = "MAG 275CQRXF"; break; }
                                case 145: { TextBlock_Device.Text = "MAG 325CQRXF"; break; }
                                case 158: { TextBlock_Device.Text = "MPG 271QRX QD-OLED"; break; }
                                case 157: { TextBlock_Device.Text = "MPG 274URF QD"; break; }
                                case 159: { TextBlock_Device.Text = "MPG 321URX QD-OLED"; break; }
                                case 154: { TextBlock_Device.Text = "MAG 274QRF QD E2"; break; }
                                case 166: { TextBlock_Device.Text = "MAG 274QRF QD E2 MONSTER HUNTER EDITION"; break; }
                            }
                            //Add the correct name in "PER-KEY RGB Settings" area.
                            this.tbLED.Visibility = Visibility.Collapsed;
                            // The name moves from the plain header to the per-key header, and the
                            // per-key text copies whatever the mapping left in TextBlock_Device.
                            this.Border_tbDevice.Visibility = Visibility.Collapsed;
                            this.Border_tbDevice_PerKey.Visibility = Visibility.Visible;
                            TextBlock_Device_PerKey.Text = this.TextBlock_Device.Text;
                            break;
                        }
                    case "CORSAIR VENGEANCE RGB PRO":
                        {
                            // These cases each read one per-type registry value and show it. When
                            // it is null or empty, they fall back to the first device's ShowName.
                            string DeviceName = MainData.GetRegKey("LED", "CorsairDeviceMemoryModule");
                            if (string.IsNullOrEmpty(DeviceName))
                            {
                                TextBlock_Device.Text = tempList[0].ShowName;
                            }
                            else
                            {
                                TextBlock_Device.Text = DeviceName;
                            }
                            break;
                        }
                    case "VID_1B1C&PID_1BKB":
                        {
                            string DeviceName = MainData.GetRegKey("LED", "CorsairDeviceKeyboard");
                            if (string.IsNullOrEmpty(DeviceName))
                            {
                                TextBlock_Device.Text = tempList[0].ShowName;
                            }
                            else
                            {
                                TextBlock_Device.Text = DeviceName;
                            }
                            break;
                        }
                    case "VID_1B1C&PID_1BMS":
                        {
                            string DeviceName = MainData.GetRegKey("LED", "CorsairDeviceMouse");
                            if (string.IsNullOrEmpty(DeviceName))
                            {
                                TextBlock_Device.Text = tempList[0].ShowName;
                            }
                            else
                            {
                                TextBlock_Device.Text = DeviceName;
                            }
                            break;
                        }
                    case "VID_1B1C&PID_1BHS":
                        {
                            string DeviceName = MainData.GetRegKey("LED", "CorsairDeviceHeadset");
                            if (string.IsNullOrEmpty(DeviceName))
                            {
                                TextBlock_Device.Text = tempList[0].ShowName;
                            }
                            else
                            {
                                TextBlock_Device.Text = DeviceName;
                            }
                            break;
                        }
                    case "VID_1B1C&PID_1BST":
                        {
                            string DeviceName = MainData.GetRegKey("LED", "CorsairDeviceHeadsetStand");
                            if (string.IsNullOrEmpty(DeviceName))
                            {
                                TextBlock_Device.Text = tempList[0].ShowName;
                            }
                            else
                            {
                                TextBlock_Device.Text = DeviceName;
                            }
                            break;
                        }
                    case "VID_1B1C&PID_1BMM":
                        {
                            string DeviceName = MainData.GetRegKey("LED", "CorsairDeviceMouseMat");
                            if (string.IsNullOrEmpty(DeviceName))
                            {
                                TextBlock_Device.Text = tempList[0].ShowName;
                            }
                            else
                            {
                                TextBlock_Device.Text = DeviceName;
                            }
                            break;
                        }
                    case "VID_1462&PID_1562":
                        // This id takes its name from the platform's MKT value rather than from
                        // the device list.
                        TextBlock_Device.Text = DataCenter.PlatformInfo.MKT;
                        break;
                    case "VID_1462&PID_1565":
                    case "VID_1462&PID_1601":
                    case "VID_0DB0&PID_1602":
                    case "VID_0DB0&PID_1604":
                    case "VID_0DB0&PID_1606":
                    case "VID_0DB0&PID_1608":
                    case "VID_0DB0&PID_2633":
                    case "VID_1462&PID_1603":
                    case "VID_0DB0&PID_1607":
                    case "VID_0DB0&PID_1801":
                    case "VID_0DB0&PID_2654":
                    case "VID_0DB0&PID_1605":
                        // These ids use the per-key header and show the platform MKT name in both
                        // name texts.
                        tbLED.Visibility = Visibility.Collapsed;
                        Border_tbDevice.Visibility = Visibility.Collapsed;
                        Border_tbDevice_PerKey.Visibility = Visibility.Visible;
                        TextBlock_Device_PerKey.Text = DataCenter.PlatformInfo.MKT;
                        TextBlock_Device.Text = DataCenter.PlatformInfo.MKT;
                        break;
                    case "VID_0DB0&PID_B231":
                    case "VID_0DB0&PID_1620":
                        tbLED.Visibility = Visibility.Collapsed;
                        Border_tbDevice.Visibility = Visibility.Collapsed;
                        Border_tbDevice_PerKey.Visibility = Visibility.Visible;
                        // Only the per-key text is set here; TextBlock_Device keeps its previous
                        // content.
                        TextBlock_Device_PerKey.Text = tempList[0].ShowName;
                        break;
                    case "VID_0DB0&PID_32C0"://PELRAVEL CLUTCH GM41 LIGHTWEIGHT RGB WIRELESS
                    case "VID_0DB0&PID_8E9A"://PELRAVEL CLUTCH GM51
                        tbLED.Visibility = Visibility.Collapsed;
                        Border_tbDevice.Visibility = Visibility.Collapsed;
                        Border_tbDevice_PerKey.Visibility = Visibility.Visible;
                        TextBlock_Device_PerKey.Text = tempList[0].ShowName;
                        //add two mode weapon mouse
                        if (CurrentPart_DeviceIndex == 1)
                        {
                            // Unlike the other single-device cases, these ids show and enable the
                            // combo again, because their one device is listed as two areas.
                            ComboBox_Device_B926.Visibility = Visibility.Hidden;
                            ComboBox_Device.Visibility = Visibility.Visible;
                            ComboBox_Device.IsEnabled = true;
                            this.ComboBox_Device.SelectedIndex = 1;
                        }
                        else
                        {
                            ComboBox_Device_B926.Visibility = Visibility.Hidden;
                            ComboBox_Device.Visibility = Visibility.Visible;
                            ComboBox_Device.IsEnabled = true;
                            this.ComboBox_Device.SelectedIndex = 0;
                        }
                        break;
                    case "VID_0DB0&PID_361A"://VIGOR GM20
                    case "VID_0DB0&PID_1FC6"://VIGOR GM20 PRO
                        tbLED.Visibility = Visibility.Collapsed;
                        Border_tbDevice.Visibility = Visibility.Collapsed;
                        Border_tbDevice_PerKey.Visibility = Visibility.Visible;
                        TextBlock_Device_PerKey.Text = tempList[0].ShowName;
                        break;
                    case "VID_0DB0&PID_8BA3"://PRO C71P KEYBOARD
                    case "VID_0DB0&PID_E77E"://PRO C71P KEYBOARD ASIA
                        tbLED.Visibility = Visibility.Collapsed;
                        Border_tbDevice.Visibility = Visibility.Collapsed;
                        Border_tbDevice_PerKey.Visibility = Visibility.Visible;
                        TextBlock_Device_PerKey.Text = tempList[0].ShowName;
                        break;
                    case "VID_0DB0&PID_1188"://VIGOR GK30
                        tbLED.Visibility = Visibility.Collapsed;
                        Border_tbDevice.Visibility = Visibility.Collapsed;
                        Border_tbDevice_PerKey.Visibility = Visibility.Visible;
                        TextBlock_Device_PerKey.Text = tempList[0].ShowName;
                        break;
                    case "VID_04D9&PID_A31C"://mouse M99
                        tbLED.Visibility = Visibility.Collapsed;
                        Border_tbDevice.Visibility = Visibility.Collapsed;
                        Border_tbDevice_PerKey.Visibility = Visibility.Visible;
                        // These ids show a fixed per-key label instead of a name from the device
                        // list.
                        TextBlock_Device_PerKey.Text = "M99 Pro";
                        break;
                    case "VID_0DB0&PID_40C1"://PELRAVEL Liberator
                    case "VID_0DB0&PID_4C42":
                    case "VID_0DB0&PID_EA38":
                        tbLED.Visibility = Visibility.Collapsed;
                        Border_tbDevice.Visibility = Visibility.Collapsed;
                        Border_tbDevice_PerKey.Visibility = Visibility.Visible;
                        TextBlock_Device_PerKey.Text = "PELRAVEL Liberator";
                        break;
                    case "VID_0DB0&PID_DDD1"://Force Pro Wireless
                        tbLED.Visibility = Visibility.Collapsed;
                        Border_tbDevice.Visibility = Visibility.Collapsed;
                        Border_tbDevice_PerKey.Visibility = Visibility.Visible;
                        TextBlock_Device_PerKey.Text = "FORCE PRO WIRELESS";
                        break;
                    case "VID_0DB0&PID_B130":
                        // A fan type of "2" selects the smaller name; any other value, empty
                        // included, selects the larger one.
                        if (MainData.GetRegKey("LED", "Coreliquid_FanType") == "2")
                        {
                            TextBlock_Device.Text = "MPG CORELIQUID K240";
                            break;
                        }
                        else
                        {
                            TextBlock_Device.Text = "MPG CORELIQUID K360";
                            break;
                        }
                    case "2FDB11F0-F1B9-47FE-A96F-1620D200F834":
                        {
                            // The registry key has the same text as the device id. When the value
                            // is null or empty, the ShowName is used instead.
                            string cmd = MainData.GetRegKey("LED","2FDB11F0-F1B9-47FE-A96F-1620D200F834");
                            if (string.IsNullOrEmpty(cmd))
                            {
                                TextBlock_Device.Text = tempList[0].ShowName;
                            }
                            else
                            {
                                TextBlock_Device.Text = cmd;
                            }
                            break;
                        }
                    case "08AB2783-9741-4F2E-88A0-7250094B84F0":
                        {
                            string cpi = MainData.GetRegKey("LED", "08AB2783-9741-4F2E-88A0-7250094B84F0");
                            if (string.IsNullOrEmpty(cpi))
                            {
                                TextBlock_Device.Text = tempList[0].ShowName;
                            }
                            else
                            {
                                TextBlock_Device.Text = cpi;
                            }
                            break;
                        }
                    case "Kingston Fury Beast SE DDR4 RGB":
                    case "Kingston Fury Beast DDR5 RGB":
                        {
                            // Both memory ids share one registry name key and fall back to
                            // ShowName when it is null or empty.
                            string Model = MainData.GetRegKey("LED", "App.Kingston.Name");
                            if (string.IsNullOrEmpty(Model))
                            {
                                TextBlock_Device.Text = tempList[0].ShowName;
                            }
                            else
                            {
                                TextBlock_Device.Text = Model;
                            }
                            break;
                        }
                    case "VID_0DB0&PID_1F1E":
                        {
                            // For this id the name, style, colour palette, favourite colour and
                            // apply controls are all hidden, so no lighting settings are offered
                            // here.
                            this.tbLED.Visibility = Visibility.Collapsed;
                            this.rectMainStyleLine.Visibility = Visibility.Collapsed;
                            this.ComboBox_Device.Visibility = Visibility.Collapsed;
                            this.TextBlock_Device.Visibility = Visibility.Collapsed;
                            this.Border_tbDevice.Visibility = Visibility.Collapsed;
                            this.Border_tbxLEDStyle.Visibility = Visibility.Collapsed;
                            this.ComboBox_Style.Visibility = Visibility.Collapsed;
                            this.ColorPalette.Visibility = Visibility.Collapsed;
                            this.tbFavoriteColor.Visibility = Visibility.Collapsed;
                            this.Button_Apply.Visibility = Visibility.Collapsed;
                            break;
                        }
                    case "VID_0DB0&PID_0D4B":
                    case "VID_0DB0&PID_0D4C":
                    case "VID_0DB0&PID_04E2":
                    case "VID_0DB0&PID_4518":
                        {
                            // Four ids share one registry name key, with ShowName as the fallback.
                            string Model = MainData.GetRegKey("LED", "GM41W_ShowName");
                            if (string.IsNullOrEmpty(Model))
                            {
                                TextBlock_Device.Text = tempList[0].ShowName;
                            }
                            else
                            {
                                TextBlock_Device.Text = Model;
                            }
                            break;
                        }
                    case "VID_0DB0&PID_C9EB":
                        tbLED.Visibility = Visibility.Collapsed;
                        Border_tbDevice.Visibility = Visibility.Collapsed;
                        Border_tbDevice_PerKey.Visibility = Visibility.Visible;
                        TextBlock_Device_PerKey.Text = "PELRAVEL Power Supply Unit";
                        break;
                    default:
                        // An empty tempList leaves both name texts as they were, because there is
                        // no item to read a name from.
                        if (tempList.Count > 0)
                        {
                            TextBlock_Device.Text = tempList[0].ShowName;
                            TextBlock_Device_PerKey.Text = this.TextBlock_Device.Text;
                        }
                        break;
                }

                // After the name is chosen, the hidden combo is reset to its first entry.
                ComboBox_Device.SelectedIndex = 0;  
                
            }

            // The select-all box is checked every time a group is chosen, replacing the per-group
            // flag that was restored into it by the loop near the top.
            this.CheckBox_SelectAll.SelectAll.IsChecked = true;
            //Keyboard
            if (tags[1].ToString() == "VID_0DB0&PID_0B41")
            {
                // For this one id the select-all switch field starts off; every other id starts
                // with it on.
                bSelectAllSwitchChecked = false;
            }
            else
            {
                bSelectAllSwitchChecked = true;
            }

            if (this.CheckBox_SelectAll.SelectAll.IsChecked.GetValueOrDefault())
            {
                // Clears each device button's own check and marks it as covered by select-all,
                // then clears the drawn selection rectangles, so no single device remains picked.
                for (int k = 0; k < this.DeviceButtonArray.Length; k++)
                {
                    if (this.DeviceButtonArray[k] != null)
                    {
                        this.DeviceButtonArray[k].PartName.IsChecked = false;
                        this.DeviceButtonArray[k].SetState(false);
                        this.DeviceButtonArray[k].bSelectAll = true;
                    }
                }
                this.ClearAllRect();
            }
        }
    }
}
