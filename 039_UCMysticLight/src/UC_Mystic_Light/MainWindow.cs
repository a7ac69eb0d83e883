using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace UC_Mystic_Light
{
    public partial class MainWindow : UserControl
    {
        /// <summary>
        /// One handler serves every combo box listed below. Several branches change other combo
        /// boxes' selections, which raises this handler again before the outer call has finished.
        /// ComboBox_Style_WorkingFlag and bB926_Event are set around such nested changes and
        /// checked by the branch that receives them. A sender whose Name matches no branch does
        /// nothing.
        /// </summary>
        private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // A selection of -1 means nothing is selected, for example while a combo box has no
            // items. Such events are dropped here before any branch runs, so no branch below has
            // to handle an index of -1. The cast assumes the sender is always a ComboBox.
            if ((sender as ComboBox).SelectedIndex > -1)
            {
                // Dispatch is by the control's Name string, so renaming a combo box in its markup
                // changes which branch it reaches, or sends it to none.
                string name = (sender as ComboBox).Name;
                if (name == "ComboBox_Profile")
                {
                    // Profile selections are ignored until bInited is set, so a selection made
                    // while the control is still being filled does not start a profile load.
                    if (!bInited)
                    {
                        return;
                    }
                    // The combo is zero-based while profiles are numbered from one: the first
                    // entry (index 0) sets CurrentProfileIndex to 1. Later branches index
                    // ProfileData with CurrentProfileIndex - 1 and return early when the number is
                    // 0.
                    this.CurrentProfileIndex = this.ComboBox_Profile.SelectedIndex + 1;
                    // Set before LoadProfile_Device is called, so the flag is already true during
                    // that call; nothing in this handler sets it back.
                    this.bLoadProfilebyTxt = true;
                    // Runs after CurrentProfileIndex holds the new profile number, so the load
                    // uses the newly chosen profile.
                    this.LoadProfile_Device();
                }
                else if (name == "ComboBox_Device_B926")
                {
                    // Uses the same bInited gate as the profile branch: part selections made
                    // before initialization are ignored.
                    if (!bInited)
                    {
                        return;
                    }
                    // Index 0 means all parts at once. Any higher index names one part, whose
                    // stored color is one row lower in Array_B926MultiColorValue. Example: index 3
                    // sets CurrentB926PartIndex to 3 and reads row 2.
                    if (this.ComboBox_Device_B926.SelectedIndex > 0)
                    {
                        this.CurrentB926PartIndex = this.ComboBox_Device_B926.SelectedIndex;
                        // Choosing a single part clears select-all. The checkbox and
                        // bSelectAllSwitchChecked are always set together in this handler, so the
                        // two never disagree.
                        this.CheckBox_SelectAll.SelectAll.IsChecked = new bool?(false);
                        this.bSelectAllSwitchChecked = false;
                        // The three text writes are wrapped in an IsTextChangeEvent true/false
                        // pair. Every programmatic RGB text write in this handler uses the same
                        // pair, and the flag goes back to false right after.
                        this.IsTextChangeEvent = true;
                        // Each row holds red, green and blue at positions 0, 1 and 2; the row is
                        // chosen with CurrentB926PartIndex - 1.
                        this.ColorPalette.Text_ColorR.Text = this.Array_B926MultiColorValue[this.CurrentB926PartIndex - 1][0].ToString();
                        this.ColorPalette.Text_ColorG.Text = this.Array_B926MultiColorValue[this.CurrentB926PartIndex - 1][1].ToString();
                        this.ColorPalette.Text_ColorB.Text = this.Array_B926MultiColorValue[this.CurrentB926PartIndex - 1][2].ToString();
                        this.IsTextChangeEvent = false;
                    }
                    else
                    {
                        // Index 0 covers all parts, so select-all is switched on and the color
                        // boxes keep whatever they showed before.
                        this.CheckBox_SelectAll.SelectAll.IsChecked = new bool?(true);
                        this.bSelectAllSwitchChecked = true;
                    }
                    // Called on both paths, so the preview follows the new part selection either
                    // way.
                    this.SetAnimation();
                }
                else if (name == "ComboBox_Device")
                {
                    // Stays 0 whenever select-all is chosen outside the multi-entry case. The zone
                    // and flip-side calls below then use the first list entry.
                    int deviceIndex = 0;
                    // With more than one entry and a selection inside the list, the selected entry
                    // becomes deviceIndex. Only the "SELECT ALL" entry of a NUC126_MB800 list
                    // switches select-all on. Example: 3 entries and index 1 give deviceIndex 1
                    // with select-all off.
                    if (this.tempList.Count > 1 && this.ComboBox_Device.SelectedIndex < this.tempList.Count)
                    {
                        // The all-device row is recognized only by the exact ShowName "SELECT ALL"
                        // together with the NUC126_MB800 chip of the chosen entry.
                        if (this.tempList[this.ComboBox_Device.SelectedIndex].Chipest[0] == EnumChipest.NUC126_MB800 && this.tempList[this.ComboBox_Device.SelectedIndex].ShowName == "SELECT ALL")
                        {
                            deviceIndex = this.ComboBox_Device.SelectedIndex;
                            this.CheckBox_SelectAll.SelectAll.IsChecked = new bool?(true);
                            this.bSelectAllSwitchChecked = true;
                        }
                        else
                        {
                            // Any other entry stands for one device, so select-all is switched off
                            // while deviceIndex still follows the combo.
                            deviceIndex = this.ComboBox_Device.SelectedIndex;
                            this.CheckBox_SelectAll.SelectAll.IsChecked = new bool?(false);
                            this.bSelectAllSwitchChecked = false;
                        }
                    }
                    else
                    {
                        // This branch covers a single entry, or an index past the end of the list.
                        // Two specific MainDevice values still take the combo index with
                        // select-all off; every other case switches select-all on and keeps
                        // deviceIndex at 0. The Count test prevents tempList[0] from being read on
                        // an empty list.
                        if (this.tempList.Count > 0 && (this.tempList[0].MainDevice == "VID_0DB0&PID_32C0" || this.tempList[0].MainDevice == "VID_0DB0&PID_8E9A"))
                        {
                            deviceIndex = this.ComboBox_Device.SelectedIndex;
                            this.CheckBox_SelectAll.SelectAll.IsChecked = new bool?(false);
                            this.bSelectAllSwitchChecked = false;
                        }
                        else
                        {
                            // An empty list, or any device other than the two named above, falls
                            // into select-all.
                            this.CheckBox_SelectAll.SelectAll.IsChecked = new bool?(true);
                            this.bSelectAllSwitchChecked = true;
                        }
                    }
                    // CurrentPart_DeviceIndex always takes the raw combo index, whichever path
                    // decided select-all.
                    this.CurrentPart_DeviceIndex = this.ComboBox_Device.SelectedIndex;
                    // All the panel visibility switching below happens only when bSupportJargbV2
                    // is set. Without it, visibilities stay as the previous selection left them
                    // and only the zone, color and animation steps after this block run.
                    if (MainData.bSupportJargbV2)
                    {
                        // The selected entry is treated as a JARGB V2 port when its ItemType
                        // contains "M0" and its ShowName contains "JARGB_V2_", or contains "EZ
                        // Conn" on a NUC126_MB800 chip. The Count checks run before tempList is
                        // indexed.
                        if (this.tempList != null && this.tempList.Count != 0 && this.tempList.Count > this.ComboBox_Device.SelectedIndex && this.tempList[this.ComboBox_Device.SelectedIndex].ItemType.Contains("M0") && (this.tempList[this.ComboBox_Device.SelectedIndex].ShowName.Contains("JARGB_V2_") || (this.tempList[this.ComboBox_Device.SelectedIndex].ShowName.Contains("EZ Conn") && this.tempList[this.ComboBox_Device.SelectedIndex].Chipest[0] == EnumChipest.NUC126_MB800)))
                        {
                            // Default port number. The outer condition guarantees that one of the
                            // two name tests below matches, so one of them always replaces it.
                            int jargbPort = 1;
                            if (this.tempList[this.ComboBox_Device.SelectedIndex].ShowName.Contains("JARGB_V2_"))
                            {
                                // Reads the single character right after the nine-character
                                // "JARGB_V2_" prefix as the port number, which assumes the name
                                // begins with that prefix: "JARGB_V2_2" gives 2. Convert.ToInt32
                                // throws if that character is not a digit.
                                jargbPort = Convert.ToInt32(this.tempList[this.ComboBox_Device.SelectedIndex].ShowName.Substring(9, 1));
                            }
                            else if (this.tempList[this.ComboBox_Device.SelectedIndex].ShowName.Contains("EZ Conn"))
                            {
                                // An EZ Conn entry always uses port 4, so it reads the stored
                                // values of port 4.
                                jargbPort = 4;
                            }
                            // Stored values are named by port and profile: port 2 in profile 3
                            // reads "MB_JARGB_V2_Support2_3". The support, info and page values
                            // read here decide which layout is shown below.
                            string supportKey = MainData.GetRegKey("LED", "MB_JARGB_V2_Support" + jargbPort.ToString() + "_" + this.CurrentProfileIndex.ToString());
                            string infoKey = MainData.GetRegKey("LED", "MB_JARGB_V2_Info" + jargbPort.ToString() + "_" + this.CurrentProfileIndex.ToString());
                            string pageKey = MainData.GetRegKey("LED", "MB_JARGB_V2_Page" + jargbPort.ToString() + "_" + this.CurrentProfileIndex.ToString());
                            MainData.GetRegKey("LED", "MB_JARGB_V2_Advanced" + jargbPort.ToString() + "_" + this.CurrentProfileIndex.ToString());
                            // Ports are numbered from 1 and the per-port settings lists from 0, so
                            // port 4 uses index 3.
                            int jargbIndex = jargbPort - 1;
                            // When neither info nor support is stored, the port has not been set
                            // up for this profile. Only the scan grid is shown, and the settings
                            // pages and Apply stay hidden.
                            if (infoKey.Equals(string.Empty) && supportKey.Equals(string.Empty))
                            {
                                this.JargbV2_Scan_Grid.Visibility = Visibility.Visible;
                                this.JargbV2_Setting_Grid.Visibility = Visibility.Collapsed;
                                this.JargbV2_SettingPage_Basic.Visibility = Visibility.Collapsed;
                                this.JargbV2_SettingPage_Advanced.Visibility = Visibility.Collapsed;
                                this.JargbV2_Palette_Grid.Visibility = Visibility.Collapsed;
                                this.Grid_MB800_CPUTemp.Visibility = Visibility.Collapsed;
                                this.Button_Apply.Visibility = Visibility.Collapsed;
                            }
                            else
                            {
                                // Both per-port lists are emptied before
                                // ParserJargbV2InfoToLed_Settings reads the stored info string, so
                                // that call starts from empty lists for this port.
                                MainData.Led_Settings[jargbIndex].Clear();
                                MainData.Led_Settings_MB800[jargbIndex].Clear();
                                this.ParserJargbV2InfoToLed_Settings(jargbIndex, infoKey);
                                this.JargbV2_Scan_Grid.Visibility = Visibility.Collapsed;
                                // Runs after the info string has been parsed into the port's
                                // lists, and receives the same zero-based port index.
                                this.JARGB_V2_GeneraterBasicUI(jargbIndex);
                                // A support value containing "FALSE", or no value at all, selects
                                // the Gen1 layout with only the basic page. Any other value
                                // selects Gen2 with Basic and Advanced choices. This test is also
                                // reached when info is stored but support is empty.
                                if (supportKey.Contains("FALSE") || string.IsNullOrEmpty(supportKey))
                                {
                                    this.JargbV2_Setting_Grid.Visibility = Visibility.Collapsed;
                                    this.JargbV2_Basic_Gen1_Grid.Visibility = Visibility.Visible;
                                    this.JargbV2_Basic_Gen2_Grid.Visibility = Visibility.Hidden;
                                    this.JargbV2_SettingPage_Basic.Visibility = Visibility.Visible;
                                    this.JargbV2_SettingPage_Advanced.Visibility = Visibility.Hidden;
                                    // The entry's own RGBValue is copied into the JARGB palette. A
                                    // failure is only written to the console, and because the
                                    // catch swallows it the flag is still reset afterwards.
                                    this.IsTextChangeEvent = true;
                                    try
                                    {
                                        this.JargbV2_ColorPalette.Text_ColorR.Text = this.tempList[this.ComboBox_Device.SelectedIndex].RGBValue[0].ToString();
                                        this.JargbV2_ColorPalette.Text_ColorG.Text = this.tempList[this.ComboBox_Device.SelectedIndex].RGBValue[1].ToString();
                                        this.JargbV2_ColorPalette.Text_ColorB.Text = this.tempList[this.ComboBox_Device.SelectedIndex].RGBValue[2].ToString();
                                    }
                                    catch
                                    {
                                        Console.WriteLine("Combobox_SelectionChanged JARGB_V2 copy Color RGB");
                                    }
                                    this.IsTextChangeEvent = false;
                                }
                                else
                                {
                                    this.JargbV2_Setting_Grid.Visibility = Visibility.Visible;
                                    this.JargbV2_Basic_RadioButton.Visibility = Visibility.Visible;
                                    this.JargbV2_Advanced_RadioButton.Visibility = Visibility.Visible;
                                    this.JargbV2_Basic_Gen1_Grid.Visibility = Visibility.Hidden;
                                    this.JargbV2_Basic_Gen2_Grid.Visibility = Visibility.Visible;
                                    // A stored page of "Advanced" reopens the advanced page.
                                    // BtnPopSave_Click is then called directly with a null sender
                                    // and null arguments, so that handler runs without any event
                                    // source.
                                    if (pageKey.Equals("Advanced"))
                                    {
                                        this.JargbV2_Advanced_RadioButton.IsChecked = new bool?(true);
                                        this.JargbV2_SettingPage_Basic.Visibility = Visibility.Hidden;
                                        this.JargbV2_SettingPage_Advanced.Visibility = Visibility.Visible;
                                        this.BtnPopSave_Click(null, null);
                                    }
                                    else
                                    {
                                        // Any other stored page value, including an empty one,
                                        // opens the basic page with its radio button checked.
                                        this.JargbV2_Basic_RadioButton.IsChecked = new bool?(true);
                                        this.JargbV2_SettingPage_Basic.Visibility = Visibility.Visible;
                                        this.JargbV2_SettingPage_Advanced.Visibility = Visibility.Hidden;
                                    }
                                }
                                // Shared by Gen1 and Gen2: the JARGB palette grid and the
                                // CPU-temperature grid stay hidden, while Apply is shown and
                                // enabled.
                                this.JargbV2_Palette_Grid.Visibility = Visibility.Collapsed;
                                this.Grid_MB800_CPUTemp.Visibility = Visibility.Collapsed;
                                this.Button_Apply.Visibility = Visibility.Visible;
                                this.Button_Apply.IsEnabled = true;
                            }
                            // Whether or not the port has been scanned, the standard style,
                            // palette, parameter, favorite-color and device-panel controls are
                            // hidden, because the JARGB grids take their place.
                            this.rectMainStyleLine.Visibility = Visibility.Collapsed;
                            this.tbxLEDStyle.Visibility = Visibility.Collapsed;
                            this.ComboBox_Style.Visibility = Visibility.Collapsed;
                            this.ColorPalette.Visibility = Visibility.Collapsed;
                            this.ParameterScrollViewer.Visibility = Visibility.Collapsed;
                            this.tbFavoriteColor.Visibility = Visibility.Collapsed;
                            this.canFavoriteColors.Visibility = Visibility.Collapsed;
                            this.Canvas_DevicePanel.Visibility = Visibility.Collapsed;
                        }
                        else
                        {
                            // A non-JARGB entry hides every JARGB grid and brings back the
                            // standard controls, including Apply. The checks below then hide some
                            // of them again for particular devices.
                            this.JargbV2_Scan_Grid.Visibility = Visibility.Collapsed;
                            this.JargbV2_Setting_Grid.Visibility = Visibility.Collapsed;
                            this.JargbV2_SettingPage_Basic.Visibility = Visibility.Collapsed;
                            this.JargbV2_SettingPage_Advanced.Visibility = Visibility.Collapsed;
                            this.JargbV2_Palette_Grid.Visibility = Visibility.Collapsed;
                            this.Grid_MB800_CPUTemp.Visibility = Visibility.Collapsed;
                            this.rectMainStyleLine.Visibility = Visibility.Visible;
                            this.tbxLEDStyle.Visibility = Visibility.Visible;
                            this.ComboBox_Style.Visibility = Visibility.Visible;
                            this.ColorPalette.Visibility = Visibility.Visible;
                            this.ParameterScrollViewer.Visibility = Visibility.Visible;
                            this.tbFavoriteColor.Visibility = Visibility.Visible;
                            this.canFavoriteColors.Visibility = Visibility.Visible;
                            this.Canvas_DevicePanel.Visibility = Visibility.Visible;
                            this.Button_Apply.Visibility = Visibility.Visible;
                            // These tests read List_PartItem[CurrentPartStartIndex], not the combo
                            // index. They form one else-if chain, so a part that fits two
                            // conditions gets only the first one's changes.
                            if (MainData.List_PartItem[this.CurrentPartStartIndex].Chipest[0] == EnumChipest.SIO6795 && MainData.List_PartItem[this.CurrentPartStartIndex].DeviceName[0] == EnumDeviceName.MB_Gaming_LED)
                            {
                                // This chip and device-name pair uses the alternate ColorPalette2
                                // instead of the standard palette.
                                this.ColorPalette.Visibility = Visibility.Collapsed;
                                this.ColorPalette2.Visibility = Visibility.Visible;
                            }
                            else if (MainData.List_PartItem[this.CurrentPartStartIndex].MainDevice == "VID_0DB0&PID_0B41" && MainData.List_PartItem[this.CurrentPartStartIndex].ShowName == Multimedia.GK41_ShowName_Side)
                            {
                                // A part of this MainDevice whose ShowName equals
                                // Multimedia.GK41_ShowName_Side also switches to ColorPalette2.
                                this.ColorPalette.Visibility = Visibility.Collapsed;
                                this.ColorPalette2.Visibility = Visibility.Visible;
                            }
                            else if (MainData.List_PartItem[this.CurrentPartStartIndex].MainDevice == "VID_0DB0&PID_0D50" || MainData.List_PartItem[this.CurrentPartStartIndex].MainDevice == "VID_0DB0&PID_0D11" || MainData.List_PartItem[this.CurrentPartStartIndex].MainDevice == "VID_0DB0&PID_0B30" || MainData.List_PartItem[this.CurrentPartStartIndex].MainDevice == "VID_0DB0&PID_0D2E")
                            {
                                // Four more MainDevice values swap the standard palette for
                                // ColorPalette2 in the same way.
                                this.ColorPalette.Visibility = Visibility.Collapsed;
                                this.ColorPalette2.Visibility = Visibility.Visible;
                            }
                            else if (MainData.List_PartItem[this.CurrentPartStartIndex].MainDevice == "VID_0DB0&PID_1F1E")
                            {
                                // For this MainDevice nearly the whole header is hidden: LED
                                // label, style line, device picker with its label and border,
                                // style border and picker, palette, favorite label and Apply.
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
                            }
                            else if (MainData.List_PartItem[this.CurrentPartStartIndex].MainDevice == "VID_0DB0&PID_B231" || MainData.List_PartItem[this.CurrentPartStartIndex].MainDevice == "VID_0DB0&PID_1620" || MainData.List_PartItem[this.CurrentPartStartIndex].MainDevice == "VID_0DB0&PID_32C0" || MainData.List_PartItem[this.CurrentPartStartIndex].MainDevice == "VID_0DB0&PID_8E9A" || MainData.List_PartItem[this.CurrentPartStartIndex].MainDevice == "VID_0DB0&PID_361A" || MainData.List_PartItem[this.CurrentPartStartIndex].MainDevice == "VID_0DB0&PID_1FC6" || MainData.List_PartItem[this.CurrentPartStartIndex].MainDevice == "VID_0DB0&PID_8BA3" || MainData.List_PartItem[this.CurrentPartStartIndex].MainDevice == "VID_0DB0&PID_E77E")
                            {
                                // For this group of MainDevice values only the standard palette
                                // and the style line are hidden; the style picker stays visible.
                                this.ColorPalette.Visibility = Visibility.Collapsed;
                                this.rectMainStyleLine.Visibility = Visibility.Collapsed;
                            }
                            else if (MainData.List_PartItem[this.CurrentPartStartIndex].ItemType == "T17")
                            {
                                // Parts whose ItemType is exactly "T17" lose only the standard
                                // palette.
                                this.ColorPalette.Visibility = Visibility.Collapsed;
                            }
                        }
                    }
                    // deviceIndex is checked against tempList before the entry's Index is read, so
                    // an empty or shorter list skips SetStyleZone instead of throwing.
                    if (deviceIndex >= 0 && this.tempList != null && deviceIndex < this.tempList.Count)
                    {
                        this.SetStyleZone(this.tempList[deviceIndex].Index);
                    }
                    // If the current part is in RGBMode, the palette's focus moves to block 4 and
                    // the rainbow option is ticked before the colors are written.
                    if (MainData.List_PartItem[this.CurrentPartIndex].RGBMode)
                    {
                        this.ColorPalette.ColorBlockFocus = 4;
                        this.ColorPalette.RainbowColor.IsChecked = new bool?(true);
                    }
                    // The text boxes show the current part's stored RGB. This uses
                    // CurrentPartIndex, not deviceIndex.
                    this.IsTextChangeEvent = true;
                    this.ColorPalette.Text_ColorR.Text = MainData.List_PartItem[this.CurrentPartIndex].RGBValue[0].ToString();
                    this.ColorPalette.Text_ColorG.Text = MainData.List_PartItem[this.CurrentPartIndex].RGBValue[1].ToString();
                    this.ColorPalette.Text_ColorB.Text = MainData.List_PartItem[this.CurrentPartIndex].RGBValue[2].ToString();
                    this.IsTextChangeEvent = false;
                    // Chooses which ColorPalette2 cell to highlight from the stored color, for
                    // lists whose first entry uses that palette.
                    if (this.tempList.Count > 0)
                    {
                        // For these devices each channel is tested against 255: (255,255,255)→6,
                        // (255,255,x)→1, (255,x,255)→5, (x,255,255)→3, (x,255,x)→2, (x,x,255)→4.
                        // Red alone and a color with no channel at 255 both give 0. Only exactly
                        // 255 counts, so (254,255,0) gives 2.
                        if ((this.tempList[0].Chipest[0] == EnumChipest.SIO6795 && this.tempList[0].DeviceName[0] == EnumDeviceName.MB_Gaming_LED) || this.tempList[0].MainDevice == "VID_0DB0&PID_0D50" || this.tempList[0].MainDevice == "VID_0DB0&PID_0D11" || this.tempList[0].MainDevice == "VID_0DB0&PID_0B30")
                        {
                            // Red at 255 makes the first split; green and blue then choose among
                            // cells 6, 1, 5 and 0.
                            if (MainData.List_PartItem[this.CurrentPartIndex].RGBValue[0] == 255)
                            {
                                if (MainData.List_PartItem[this.CurrentPartIndex].RGBValue[1] == 255)
                                {
                                    if (MainData.List_PartItem[this.CurrentPartIndex].RGBValue[2] == 255)
                                    {
                                        this.ColorPalette2.GridViewSelectIndex = 6;
                                    }
                                    else
                                    {
                                        this.ColorPalette2.GridViewSelectIndex = 1;
                                    }
                                }
                                else if (MainData.List_PartItem[this.CurrentPartIndex].RGBValue[2] == 255)
                                {
                                    this.ColorPalette2.GridViewSelectIndex = 5;
                                }
                                else
                                {
                                    this.ColorPalette2.GridViewSelectIndex = 0;
                                }
                            }
                            else if (MainData.List_PartItem[this.CurrentPartIndex].RGBValue[1] == 255)
                            {
                                // Red below 255 with green at 255: blue at 255 gives cell 3,
                                // otherwise cell 2.
                                if (MainData.List_PartItem[this.CurrentPartIndex].RGBValue[2] == 255)
                                {
                                    this.ColorPalette2.GridViewSelectIndex = 3;
                                }
                                else
                                {
                                    this.ColorPalette2.GridViewSelectIndex = 2;
                                }
                            }
                            else if (MainData.List_PartItem[this.CurrentPartIndex].RGBValue[2] == 255)
                            {
                                // Blue is the only channel at 255, which gives cell 4.
                                this.ColorPalette2.GridViewSelectIndex = 4;
                            }
                            else
                            {
                                // No channel is exactly 255, so cell 0 is shared with pure red.
                                this.ColorPalette2.GridViewSelectIndex = 0;
                            }
                            // For one MainDevice, RGBMode overrides the mapped cell with 7. This
                            // check runs after the mapping, so a white color in RGBMode ends on 7
                            // rather than 6.
                            if (this.tempList[0].MainDevice == "VID_0DB0&PID_0D11" && MainData.List_PartItem[this.CurrentPartIndex].RGBMode)
                            {
                                this.ColorPalette2.GridViewSelectIndex = 7;
                            }
                        }
                        else if (this.tempList[0].MainDevice == "VID_0DB0&PID_0D2E")
                        {
                            // This device uses its own cell layout, and a green of 128 counts when
                            // red is 255. (255,255,255)→7, (255,255,x)→2, (255,128,x)→1,
                            // (255,x,255)→6, (255,x,x)→0, (x,255,255)→4, (x,255,x)→3, (x,x,255)→5.
                            // Green 128 is tested before blue, so (255,128,255)→1. With no channel
                            // at 255 cell 0 is selected.
                            if (MainData.List_PartItem[this.CurrentPartIndex].RGBValue[0] == 255)
                            {
                                if (MainData.List_PartItem[this.CurrentPartIndex].RGBValue[1] == 255)
                                {
                                    if (MainData.List_PartItem[this.CurrentPartIndex].RGBValue[2] == 255)
                                    {
                                        this.ColorPalette2.GridViewSelectIndex = 7;
                                    }
                                    else
                                    {
                                        this.ColorPalette2.GridViewSelectIndex = 2;
                                    }
                                }
                                else if (MainData.List_PartItem[this.CurrentPartIndex].RGBValue[1] == 128)
                                {
                                    this.ColorPalette2.GridViewSelectIndex = 1;
                                }
                                else if (MainData.List_PartItem[this.CurrentPartIndex].RGBValue[2] == 255)
                                {
                                    this.ColorPalette2.GridViewSelectIndex = 6;
                                }
                                else
                                {
                                    this.ColorPalette2.GridViewSelectIndex = 0;
                                }
                            }
                            else if (MainData.List_PartItem[this.CurrentPartIndex].RGBValue[1] == 255)
                            {
                                if (MainData.List_PartItem[this.CurrentPartIndex].RGBValue[2] == 255)
                                {
                                    this.ColorPalette2.GridViewSelectIndex = 4;
                                }
                                else
                                {
                                    this.ColorPalette2.GridViewSelectIndex = 3;
                                }
                            }
                            else if (MainData.List_PartItem[this.CurrentPartIndex].RGBValue[2] == 255)
                            {
                                this.ColorPalette2.GridViewSelectIndex = 5;
                            }
                            else
                            {
                                this.ColorPalette2.GridViewSelectIndex = 0;
                            }
                        }
                        else if (this.tempList[0].MainDevice == "VID_0DB0&PID_0B41")
                        {
                            // Here deviceIndex is the combo index, so the second entry (index 1)
                            // shows the side panel. The canvas is emptied and refilled with
                            // Panel_GK41_Side, ColorPalette2 takes over with color type 2, and the
                            // device is put into side mode.
                            if (deviceIndex == 1)
                            {
                                this.Canvas_DevicePanel.Children.Clear();
                                // If the side panel was never created, the canvas is simply left
                                // empty.
                                if (this.Panel_GK41_Side != null)
                                {
                                    this.Canvas_DevicePanel.Children.Add(this.Panel_GK41_Side);
                                }
                                this.ColorPalette.Visibility = Visibility.Collapsed;
                                this.ColorPalette2.Visibility = Visibility.Visible;
                                this.ColorPalette2.SetColorType(2);
                                Multimedia.Device_GK41.SideMode = true;
                            }
                            else
                            {
                                // Every other entry restores the main panel and the standard
                                // palette, and turns side mode off.
                                this.Canvas_DevicePanel.Children.Clear();
                                if (this.Panel_GK41 != null)
                                {
                                    this.Canvas_DevicePanel.Children.Add(this.Panel_GK41);
                                }
                                this.ColorPalette.Visibility = Visibility.Visible;
                                this.ColorPalette2.Visibility = Visibility.Collapsed;
                                Multimedia.Device_GK41.SideMode = false;
                            }
                        }
                        else if (this.tempList[0].MainDevice == Class_STRIKE_700_WIRELESS_8K_HE.DeviceID)
                        {
                            // When the first entry is this class's DeviceID, its panel
                            // re-initializes its style buttons on every device change.
                            this.Panel_STRIKE_700_WIRELESS_8K_HE.Button_Style_Init();
                        }
                    }
                    // The MB800 panel is refreshed when the first list entry is on that chip, the
                    // first part's ItemType contains "M01", the panel exists and bleaveallsync is
                    // off.
                    if (this.tempList[0].Chipest[0] == EnumChipest.NUC126_MB800 && MainData.List_PartItem[0].ItemType.Contains("M01") && this.Panel_MB_800 != null && !this.bleaveallsync)
                    {
                        this.Panel_MB_800.UpdateStyleZone();
                        // ChangeDeviceIndex is true only while UI_Loaded runs, and is set back to
                        // false straight after.
                        this.Panel_MB_800.ChangeDeviceIndex = true;
                        this.Panel_MB_800.UI_Loaded();
                        this.Panel_MB_800.ChangeDeviceIndex = false;
                    }
                    // Uses the same bounds check as the SetStyleZone call, and now sets the flip
                    // side for the chosen entry.
                    if (deviceIndex >= 0 && this.tempList != null && deviceIndex < this.tempList.Count)
                    {
                        this.SetFlipSide(this.tempList[deviceIndex].Index);
                    }
                    // The preview is refreshed once all device state above has been set.
                    this.SetAnimation();
                }
                else if (name == "ComboBox_Style")
                {
                    // ComboBox_Style_WorkingFlag stays true while this branch runs. The direction
                    // branch, reached when this branch selects a cmbDirection entry, checks it and
                    // skips SetAnimation meanwhile. It is cleared at the end of the branch and
                    // before the Director return.
                    this.ComboBox_Style_WorkingFlag = true;
                    // Lists whose first entry is on the NUC126_B926 chip take this path; every
                    // other list takes the path further down.
                    if (this.tempList.Count > 0 && this.tempList[0].Chipest[0] == EnumChipest.NUC126_B926)
                    {
                        // While bB926_Event is set, B926 style events are dropped. It is raised
                        // around the programmatic device reset further down.
                        if (this.bB926_Event)
                        {
                            return;
                        }
                        // An unchecked AllSync means a per-device style; a checked one means the
                        // index refers to listAllSyncStyles. The nullable is read with .Value, so
                        // IsChecked must not be null.
                        bool? isChecked = this.AllSync.IsChecked;
                        if (!isChecked.Value)
                        {
                            // Each style change first clears the block focus (-1), the favorites
                            // and the rainbow option, so the checks below start from a neutral
                            // palette.
                            this.CurrentStyleIndex = this.ComboBox_Style.SelectedIndex;
                            this.ColorPalette.ColorBlockFocus = -1;
                            this.CancelAllFavoriteSelection();
                            this.ColorPalette.RainbowColor.IsChecked = new bool?(false);
                            // Filter_Device of 2 disables the palette for every style. Otherwise
                            // it is disabled only when the style's StyleID appears in
                            // Filter_Style. Example: Filter_Style {3, 7} with StyleID 7 disables
                            // it, StyleID 4 enables it, and an empty Filter_Style always enables
                            // it.
                            if (MainData.List_PartItem[0].Filter_Device == 2)
                            {
                                this.ColorPaletteEnable(false);
                            }
                            else
                            {
                                bool enable = true;
                                // Stops at the first matching filter entry; the number of matches
                                // makes no difference.
                                for (int i = 0; i < MainData.List_PartItem[0].Filter_Style.Count; i++)
                                {
                                    if (MainData.List_PartItem[0].Filter_Style[i] == MainData.List_PartItem[0].StyleID[this.CurrentStyleIndex])
                                    {
                                        enable = false;
                                        break;
                                    }
                                }
                                this.ColorPaletteEnable(enable);
                            }
                            // These checks are called after CurrentStyleIndex and the palette
                            // state have been set.
                            this.CheckSupportSpeedBright();
                            this.CheckSupportRainbowSelect();
                            this.CheckSupportB926MultiColors();
                            // On this chip the cycle-number control is hidden for every style.
                            this.canCycleNumber.Visibility = Visibility.Collapsed;
                            // When the platform MKT string contains "P100X", the part picker is
                            // hidden and the text label is shown, whatever the style.
                            if (DataCenter.PlatformInfo.MKT.IndexOf("P100X") > -1)
                            {
                                this.ComboBox_Device.Visibility = Visibility.Hidden;
                                this.TextBlock_Device.Visibility = Visibility.Visible;
                            }
                            else if (MainData.List_PartItem[0].Style[this.CurrentStyleIndex] == EnumStyle.NoAnimation || MainData.List_PartItem[0].Style[this.CurrentStyleIndex] == EnumStyle.Breathing)
                            {
                                this.ComboBox_Device.Visibility = Visibility.Visible;
                                this.TextBlock_Device.Visibility = Visibility.Hidden;
                                this.bB926_Event = true;
                                // If this assignment changes the index, it raises SelectionChanged
                                // for ComboBox_Device, which runs that branch before this one
                                // continues.
                                this.ComboBox_Device.SelectedIndex = 0;
                                this.bB926_Event = false;
                            }
                            else
                            {
                                // All other styles hide the part picker and show the label
                                // instead.
                                this.ComboBox_Device.Visibility = Visibility.Hidden;
                                this.TextBlock_Device.Visibility = Visibility.Visible;
                            }
                            // Only the per-device B926 path refreshes the preview here; the
                            // all-sync path below does not call SetAnimation.
                            this.SetAnimation();
                        }
                        else
                        {
                            // Same reset of focus, favorites and rainbow as the per-device path,
                            // but the index is then read against the all-sync list.
                            this.CurrentStyleIndex = this.ComboBox_Style.SelectedIndex;
                            this.ColorPalette.ColorBlockFocus = -1;
                            this.CancelAllFavoriteSelection();
                            this.ColorPalette.RainbowColor.IsChecked = new bool?(false);
                            // An index past the all-sync list falls back to its first style: with
                            // 6 names, index 6 becomes 0.
                            if (this.CurrentStyleIndex >= this.listAllSyncStyles.Count)
                            {
                                this.CurrentStyleIndex = 0;
                            }
                            string text = this.listAllSyncStyles[this.CurrentStyleIndex];
                            // The palette is disabled for styles named Off, Lapped, ColorShift,
                            // MusicMovie, Rainbow, CPUTemp and Sequence. Any other name, including
                            // one not listed here, enables it.
                            switch (text)
                            {
                                case "Off":
                                case "Lapped":
                                case "ColorShift":
                                case "MusicMovie":
                                case "Rainbow":
                                case "CPUTemp":
                                case "Sequence":
                                    this.ColorPaletteEnable(false);
                                    break;
                                default:
                                    this.ColorPaletteEnable(true);
                                    break;
                            }
                            // The all-sync choice is stored separately from CurrentStyleIndex.
                            this.CurrentAllSyncStyleIndex = this.CurrentStyleIndex;
                        }
                    }
                    else
                    {
                        if (this.ComboBox_Style.SelectedIndex < 0)
                        {
                            return;
                        }
                        // Stored before the AllSync test, so both paths below work with the new
                        // index.
                        this.CurrentStyleIndex = this.ComboBox_Style.SelectedIndex;
                        // Same AllSync split as the B926 path. Unchecked runs the per-device
                        // blocks; checked only clamps and records the all-sync index.
                        bool? isChecked = this.AllSync.IsChecked;
                        if (!isChecked.Value)
                        {
                            // The three device RGB flags are cleared on every style change. They
                            // are set again only when the matching device block below applies a
                            // style to its device.
                            this.ColorPalette.ColorBlockFocus = -1;
                            this.CancelAllFavoriteSelection();
                            this.bGM51_RGB = false;
                            this.bVERSA300Elite_RGB = false;
                            this.bVERSA_WIRELESS_MLG_EDITION_RGB = false;
                            this.ColorPalette.RainbowColor.IsChecked = new bool?(false);
                            // The Director entry is found by its text: the item's ToString is
                            // compared with the localized StringLabelDirector resource from
                            // MainData.main_entry. A null resource makes the cast give null, so
                            // the test fails.
                            if (this.ComboBox_Style.Items[this.ComboBox_Style.SelectedIndex] != null && this.ComboBox_Style.Items[this.ComboBox_Style.SelectedIndex].ToString() == (string)MainData.main_entry.TryFindResource("StringLabelDirector"))
                            {
                                // When DataCenter.b7D62_4483 is true, the OLED3 button and its
                                // border are hidden as well.
                                if (DataCenter.b7D62_4483)
                                {
                                    this.Button_OLED3.Visibility = Visibility.Collapsed;
                                    this.Border_tbOLED3.Visibility = Visibility.Collapsed;
                                }
                                // Director mode disables and hides the color, favorite, fade,
                                // speed, brightness, direction, cycle and multicolor controls and
                                // unticks MultiColorAll. It then initializes Panel_MixEffect and
                                // shows grid_option in place of the device canvas.
                                this.ColorPaletteEnable(false);
                                this.ColorPalette.SetSelectionEnable(4, false);
                                this.ColorPalette.Visibility = Visibility.Collapsed;
                                this.ColorPalette2.Visibility = Visibility.Collapsed;
                                this.tbFavoriteColor.Visibility = Visibility.Collapsed;
                                this.canFavoriteColors.Visibility = Visibility.Collapsed;
                                this.Slider_FadeOut.Visibility = Visibility.Collapsed;
                                this.Slider_Speed.Visibility = Visibility.Collapsed;
                                this.Slider_Brightness.Visibility = Visibility.Collapsed;
                                this.canComboDirection.Visibility = Visibility.Collapsed;
                                this.canCycleNumber.Visibility = Visibility.Collapsed;
                                this.canMultiColors.Visibility = Visibility.Collapsed;
                                this.MultiColorAll.Visibility = Visibility.Collapsed;
                                this.lblCAll.Visibility = Visibility.Collapsed;
                                this.MultiColorAll.IsChecked = new bool?(false);
                                this.canCPUTemp_MultiColors.Visibility = Visibility.Collapsed;
                                this.rectMainStyleLine.Visibility = Visibility.Collapsed;
                                MainData.Panel_MixEffect.Initial();
                                this.grid_option.Visibility = Visibility.Visible;
                                this.Canvas_DevicePanel.Visibility = Visibility.Collapsed;
                                // The flag is cleared before returning, and none of the device
                                // blocks below run for Director.
                                this.ComboBox_Style_WorkingFlag = false;
                                return;
                            }
                            // Any non-Director style restores the device canvas and hides the
                            // option grid, undoing the Director layout.
                            this.grid_option.Visibility = Visibility.Collapsed;
                            this.Canvas_DevicePanel.Visibility = Visibility.Visible;
                            try
                            {
                                // A JARGB V2 or EZ Conn entry in the device combo hides the
                                // canvas, palette and style line. Unlike the device branch, EZ
                                // Conn matches here on any chip.
                                if (this.tempList != null && this.tempList.Count != 0 && this.tempList.Count > this.ComboBox_Device.SelectedIndex && this.tempList[this.ComboBox_Device.SelectedIndex].ItemType.Contains("M0") && (this.tempList[this.ComboBox_Device.SelectedIndex].ShowName.Contains("JARGB_V2_") || this.tempList[this.ComboBox_Device.SelectedIndex].ShowName.Contains("EZ Conn")))
                                {
                                    this.Canvas_DevicePanel.Visibility = Visibility.Collapsed;
                                    this.ColorPalette.Visibility = Visibility.Collapsed;
                                    this.rectMainStyleLine.Visibility = Visibility.Collapsed;
                                }
                                else if (this.tempList != null && this.tempList.Count != 0 && this.tempList[0].ItemType.Contains("M01") && this.ColorPalette2.Visibility != Visibility.Visible)
                                {
                                    this.ColorPalette.Visibility = Visibility.Visible;
                                    this.rectMainStyleLine.Visibility = Visibility.Visible;
                                }
                            }
                            catch
                            {
                            }
                            // Same device and style filters as the B926 path, applied to the
                            // current part instead of part 0.
                            if (MainData.List_PartItem[this.CurrentPartIndex].Filter_Device == 2)
                            {
                                this.ColorPaletteEnable(false);
                            }
                            else
                            {
                                bool enableColor = true;
                                for (int filterIndex = 0; filterIndex < MainData.List_PartItem[this.CurrentPartIndex].Filter_Style.Count; filterIndex++)
                                {
                                    if (MainData.List_PartItem[this.CurrentPartIndex].Filter_Style[filterIndex] == MainData.List_PartItem[this.CurrentPartIndex].StyleID[this.CurrentStyleIndex])
                                    {
                                        enableColor = false;
                                        break;
                                    }
                                }
                                this.ColorPaletteEnable(enableColor);
                            }
                            // For ITE9 parts, style index 1 gets a fresh list of two directions,
                            // and then the saved "VGA DIRECTION" value is restored.
                            if (this.CurrentPartIndex >= 0 && MainData.List_PartItem[this.CurrentPartIndex].Chipest[0] == EnumChipest.ITE9)
                            {
                                if (this.CurrentStyleIndex == 1)
                                {
                                    this.cmbDirection.Items.Clear();
                                    this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelLeftToRight") as string);
                                    this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelRightToLeft") as string);
                                    // Selecting index 0 right after the refill raises the
                                    // direction branch, which skips SetAnimation while the working
                                    // flag is set.
                                    this.cmbDirection.SelectedIndex = 0;
                                }
                                int savedDirection = 0;
                                // The saved direction is used only if it parses and fits the
                                // current list: "1" with two items selects 1, while "4" or text
                                // that does not parse falls back to 0. For styles other than 1,
                                // the list from an earlier style is kept and checked in the same
                                // way.
                                bool result = int.TryParse(MainData.GetRegKey("LED", "VGA DIRECTION"), out savedDirection);
                                if (result == true && this.cmbDirection.Items.Count > savedDirection)
                                {
                                    this.cmbDirection.SelectedIndex = savedDirection;
                                }
                                else
                                {
                                    this.cmbDirection.SelectedIndex = 0;
                                }
                                // For these animated styles, a part in RGBMode also ticks the
                                // rainbow option. The option was cleared at the start of this
                                // path.
                                EnumStyle iteStyle = MainData.List_PartItem[this.CurrentPartIndex].Style[this.CurrentStyleIndex];
                                if (iteStyle == EnumStyle.Wave || iteStyle == EnumStyle.ColorCycle || iteStyle == EnumStyle.Flowing || iteStyle == EnumStyle.Rhythm || iteStyle == EnumStyle.Stack || iteStyle == EnumStyle.Whirling || iteStyle == EnumStyle.Twisting || iteStyle == EnumStyle.Meteor || iteStyle == EnumStyle.Marquee)
                                {
                                    if (MainData.List_PartItem[this.CurrentPartIndex].RGBMode)
                                    {
                                        this.ColorPalette.RainbowColor.IsChecked = new bool?(true);
                                    }
                                }
                            }
                            // Sync path for this MainDevice, used when IsSyncGm50 is set and the
                            // part has LEDEffect. If CheckProfile returns false,
                            // GM50_UILoadDataFromProfile_LED2 loads the style's values. In every
                            // case the text boxes, ColorPalette2 cell, sliders, fade-out and
                            // direction are then filled.
                            if (this.CurrentPartIndex >= 0 && this.IsSyncGm50 && MainData.List_PartItem[this.CurrentPartIndex].MainDevice == "VID_0DB0&PID_0D50" && MainData.List_PartItem[this.CurrentPartIndex].LEDEffect)
                            {
                                // CheckProfile's result here only decides whether the fallback
                                // loader runs.
                                if (!this.profileFunction.CheckProfile("VID_0DB0&PID_0D50", false))
                                {
                                    Multimedia.GM50_UILoadDataFromProfile_LED2(this.CurrentStyleIndex);
                                }
                                // The loader has already run at this point, so the text boxes show
                                // the values it left in List_PartItem.
                                this.IsTextChangeEvent = true;
                                this.ColorPalette.Text_ColorR.Text = MainData.List_PartItem[this.CurrentPartIndex].RGBValue[0].ToString();
                                this.ColorPalette.Text_ColorG.Text = MainData.List_PartItem[this.CurrentPartIndex].RGBValue[1].ToString();
                                this.ColorPalette.Text_ColorB.Text = MainData.List_PartItem[this.CurrentPartIndex].RGBValue[2].ToString();
                                this.IsTextChangeEvent = false;
                                // Same 255-per-channel cell mapping as the device branch, for
                                // example (0,255,255) gives 3 and (255,255,0) gives 1.
                                if (MainData.List_PartItem[this.CurrentPartIndex].RGBValue[0] == 255)
                                {
                                    if (MainData.List_PartItem[this.CurrentPartIndex].RGBValue[1] == 255)
                                    {
                                        if (MainData.List_PartItem[this.CurrentPartIndex].RGBValue[2] == 255)
                                        {
                                            this.ColorPalette2.GridViewSelectIndex = 6;
                                        }
                                        else
                                        {
                                            this.ColorPalette2.GridViewSelectIndex = 1;
                                        }
                                    }
                                    else if (MainData.List_PartItem[this.CurrentPartIndex].RGBValue[2] == 255)
                                    {
                                        this.ColorPalette2.GridViewSelectIndex = 5;
                                    }
                                    else
                                    {
                                        this.ColorPalette2.GridViewSelectIndex = 0;
                                    }
                                }
                                else if (MainData.List_PartItem[this.CurrentPartIndex].RGBValue[1] == 255)
                                {
                                    if (MainData.List_PartItem[this.CurrentPartIndex].RGBValue[2] == 255)
                                    {
                                        this.ColorPalette2.GridViewSelectIndex = 3;
                                    }
                                    else
                                    {
                                        this.ColorPalette2.GridViewSelectIndex = 2;
                                    }
                                }
                                else if (MainData.List_PartItem[this.CurrentPartIndex].RGBValue[2] == 255)
                                {
                                    this.ColorPalette2.GridViewSelectIndex = 4;
                                }
                                else
                                {
                                    this.ColorPalette2.GridViewSelectIndex = 0;
                                }
                                // Index 1 of Brightness and Speed holds the value shown. A stored
                                // value of 0 or less is shown as 1, so these sliders never receive
                                // 0.
                                if (MainData.List_PartItem[this.CurrentPartIndex].Brightness[1] > 0)
                                {
                                    this.Slider_Brightness.SetFeedBackValue(MainData.List_PartItem[this.CurrentPartIndex].Brightness[1]);
                                }
                                else
                                {
                                    this.Slider_Brightness.SetFeedBackValue(1);
                                }
                                // Same floor of 1 as brightness: a stored speed of 0 is passed as
                                // 1.
                                if (MainData.List_PartItem[this.CurrentPartIndex].Speed[1] > 0)
                                {
                                    this.Slider_Speed.SetFeedBackValue(MainData.List_PartItem[this.CurrentPartIndex].Speed[1]);
                                }
                                else
                                {
                                    this.Slider_Speed.SetFeedBackValue(1);
                                }
                                // This fade-out is passed exactly as stored, without the +1 that
                                // the GK blocks below add.
                                this.Slider_FadeOut.SetFeedBackValue(Multimedia.GM50_Fadeout);
                                int currentStyleIndex = this.CurrentStyleIndex;
                                // Style indices 4 to 7 get their own direction lists. Any other
                                // index leaves cmbDirection holding whatever an earlier style put
                                // there.
                                switch (currentStyleIndex)
                                {
                                    case 4:
                                        this.cmbDirection.Items.Clear();
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelCounterclockwise") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelClockwise") as string);
                                        break;
                                    case 5:
                                        this.cmbDirection.Items.Clear();
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelCounterclockwise") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelClockwise") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelClockwiseAndCounterclockwise") as string);
                                        break;
                                    case 6:
                                        this.cmbDirection.Items.Clear();
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelLeftToRight") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelRightToLeft") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelRightToLeftRepeat") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelLeftRightToMidSameTime") as string);
                                        break;
                                    case 7:
                                        this.cmbDirection.Items.Clear();
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelStartToEnd") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelEndToStart") as string);
                                        break;
                                }
                                // Restores GM50_Direction. The direction branch writes the same
                                // index to every Multimedia direction field, so this value may
                                // have been set while another device was selected.
                                this.cmbDirection.SelectedIndex = Multimedia.GM50_Direction;
                            }
                            else if (MainData.List_PartItem[this.CurrentPartIndex].MainDevice == "VID_0DB0&PID_0D50")
                            {
                                // Without sync or LEDEffect the values are shown only when
                                // CheckProfile returns true. No loader runs, and the direction is
                                // set to the first entry instead of being restored.
                                if (this.profileFunction.CheckProfile("VID_0DB0&PID_0D50", false))
                                {
                                    this.IsTextChangeEvent = true;
                                    this.ColorPalette.Text_ColorR.Text = MainData.List_PartItem[this.CurrentPartIndex].RGBValue[0].ToString();
                                    this.ColorPalette.Text_ColorG.Text = MainData.List_PartItem[this.CurrentPartIndex].RGBValue[1].ToString();
                                    this.ColorPalette.Text_ColorB.Text = MainData.List_PartItem[this.CurrentPartIndex].RGBValue[2].ToString();
                                    this.IsTextChangeEvent = false;
                                    if (MainData.List_PartItem[this.CurrentPartIndex].RGBValue[0] == 255)
                                    {
                                        if (MainData.List_PartItem[this.CurrentPartIndex].RGBValue[1] == 255)
                                        {
                                            if (MainData.List_PartItem[this.CurrentPartIndex].RGBValue[2] == 255)
                                            {
                                                this.ColorPalette2.GridViewSelectIndex = 6;
                                            }
                                            else
                                            {
                                                this.ColorPalette2.GridViewSelectIndex = 1;
                                            }
                                        }
                                        else if (MainData.List_PartItem[this.CurrentPartIndex].RGBValue[2] == 255)
                                        {
                                            this.ColorPalette2.GridViewSelectIndex = 5;
                                        }
                                        else
                                        {
                                            this.ColorPalette2.GridViewSelectIndex = 0;
                                        }
                                    }
                                    else if (MainData.List_PartItem[this.CurrentPartIndex].RGBValue[1] == 255)
                                    {
                                        if (MainData.List_PartItem[this.CurrentPartIndex].RGBValue[2] == 255)
                                        {
                                            this.ColorPalette2.GridViewSelectIndex = 3;
                                        }
                                        else
                                        {
                                            this.ColorPalette2.GridViewSelectIndex = 2;
                                        }
                                    }
                                    else if (MainData.List_PartItem[this.CurrentPartIndex].RGBValue[2] == 255)
                                    {
                                        this.ColorPalette2.GridViewSelectIndex = 4;
                                    }
                                    else
                                    {
                                        this.ColorPalette2.GridViewSelectIndex = 0;
                                    }
                                    if (MainData.List_PartItem[this.CurrentPartIndex].Brightness[1] > 0)
                                    {
                                        this.Slider_Brightness.SetFeedBackValue(MainData.List_PartItem[this.CurrentPartIndex].Brightness[1]);
                                    }
                                    else
                                    {
                                        this.Slider_Brightness.SetFeedBackValue(1);
                                    }
                                    if (MainData.List_PartItem[this.CurrentPartIndex].Speed[1] > 0)
                                    {
                                        this.Slider_Speed.SetFeedBackValue(MainData.List_PartItem[this.CurrentPartIndex].Speed[1]);
                                    }
                                    else
                                    {
                                        this.Slider_Speed.SetFeedBackValue(1);
                                    }
                                    this.Slider_FadeOut.SetFeedBackValue(Multimedia.GM50_Fadeout);
                                }
                                // Uses the same style-to-direction table as the sync path above.
                                int currentStyleIndex = this.CurrentStyleIndex;
                                switch (currentStyleIndex)
                                {
                                    case 4:
                                        this.cmbDirection.Items.Clear();
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelCounterclockwise") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelClockwise") as string);
                                        break;
                                    case 5:
                                        this.cmbDirection.Items.Clear();
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelCounterclockwise") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelClockwise") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelClockwiseAndCounterclockwise") as string);
                                        break;
                                    case 6:
                                        this.cmbDirection.Items.Clear();
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelLeftToRight") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelRightToLeft") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelRightToLeftRepeat") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelLeftRightToMidSameTime") as string);
                                        break;
                                    case 7:
                                        this.cmbDirection.Items.Clear();
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelStartToEnd") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelEndToStart") as string);
                                        break;
                                }
                                // The first entry is always selected on this path, whatever
                                // direction was remembered.
                                this.cmbDirection.SelectedIndex = 0;
                            }
                            // The per-key device is handled only while the user is working the
                            // style combo (drop-down open or focused) and no magic-wand process is
                            // running. The default advanced style UI is loaded first.
                            if (MainData.List_PartItem[this.CurrentPartIndex].MainDevice == "VID_1462&PID_1565" && !this.bMagicWandProcess && (this.ComboBox_Style.IsDropDownOpen || this.ComboBox_Style.IsFocused))
                            {
                                this.Panel_PerKey.LoadPerKey_Advanced_Style_UI_Default();
                                // The device's position in List_PartItem (first match by
                                // MainDevice) is used as its index in the profile's DeviceData, so
                                // the two lists must keep the same order.
                                int index = MainData.List_PartItem.FindIndex((PartItem x) => x.MainDevice == MainData.List_PartItem[this.CurrentPartIndex].MainDevice);
                                // CurrentProfileIndex - 1 turns the one-based profile number into
                                // a list index; a profile number of 0 would give -1.
                                int styleSelectIndex = Class_PerKey.List_Profile_PerKey.ProfileData[this.CurrentProfileIndex - 1].DeviceData[index].StyleSelectIndex;
                                DeviceSetting deviceSetting = Class_PerKey.List_Profile_PerKey.ProfileData[this.CurrentProfileIndex - 1].DeviceData[index];
                                // Stops at the first selected key, locks the UI and applies the
                                // effect once. If no key is selected, nothing is applied.
                                for (int i = 0; i < deviceSetting.StyleData[styleSelectIndex].PerKey_Cust_Item.List_PerKey_KeySetting.Count; i++)
                                {
                                    if (deviceSetting.StyleData[styleSelectIndex].PerKey_Cust_Item.List_PerKey_KeySetting[i].isKeySelected)
                                    {
                                        this.PerKey_UI_Lock();
                                        this.Panel_PerKey.PerKey_SetEffect();
                                        break;
                                    }
                                }
                            }
                            if (MainData.List_PartItem[this.CurrentPartIndex].MainDevice == Class_24Zone.DeviceID && !this.bMagicWandProcess && (this.ComboBox_Style.IsDropDownOpen || this.ComboBox_Style.IsFocused))
                            {
                                this.Panel_24Zone.LoadPerKey_Advanced_Style_UI_Default();
                                // Same lookup by first MainDevice match, here used to index the
                                // 24-zone profile list.
                                int index = MainData.List_PartItem.FindIndex((PartItem x) => x.MainDevice == MainData.List_PartItem[this.CurrentPartIndex].MainDevice);
                                int styleSelectIndex = Class_24Zone.List_Profile_24Zone[this.CurrentProfileIndex - 1].DeviceData[index].StyleSelectIndex;
                                Device_Customized_Setting device_Customized_Setting = Class_24Zone.List_Profile_24Zone[this.CurrentProfileIndex - 1].DeviceData[index].StyleData[styleSelectIndex].Device_Customized_Setting;
                                // As with the per-key device, a single selected key is enough to
                                // lock the UI and call Device_SetEffect.
                                for (int i = 0; i < device_Customized_Setting.List_KeySetting.Count; i++)
                                {
                                    if (device_Customized_Setting.List_KeySetting[i].isKeySelected)
                                    {
                                        this.PerKey_UI_Lock();
                                        this.Panel_24Zone.Device_SetEffect();
                                        break;
                                    }
                                }
                            }
                            if (MainData.List_PartItem[this.CurrentPartIndex].MainDevice == "VID_0DB0&PID_1801" || MainData.List_PartItem[this.CurrentPartIndex].MainDevice == "VID_0DB0&PID_2654")
                            {
                                // For these two MainDevice values the 25-zone panel reacts only to
                                // user-driven style changes that are not part of a magic-wand
                                // process.
                                if (!this.bMagicWandProcess && (this.ComboBox_Style.IsDropDownOpen || this.ComboBox_Style.IsFocused))
                                {
                                    // The combo index is stored as the customized style before the
                                    // panel's load and sync calls.
                                    DataCenter.Current_Cust_StyleSelectedIndex = this.ComboBox_Style.SelectedIndex;
                                    this.Panel_25Zone.LoadUI_StyleSetting_Customized();
                                    this.Panel_25Zone.SyncSettingtoUI();
                                    // Scans DataCenter's current key list; the first selected key
                                    // locks the UI and lights the device, then the loop ends.
                                    for (int i = 0; i < DataCenter.CurrentList_Cust_KeySetting.Count; i++)
                                    {
                                        if (DataCenter.CurrentList_Cust_KeySetting[i].isKeySelected)
                                        {
                                            DataCenter.ML_LockUI();
                                            this.Panel_25Zone.Set_Device_Light();
                                            break;
                                        }
                                    }
                                }
                            }
                            // Same sequence for the 26-zone device, sharing DataCenter's style
                            // index and key list.
                            if (MainData.List_PartItem[this.CurrentPartIndex].MainDevice == Class_26Zone.DeviceID && !this.bMagicWandProcess && (this.ComboBox_Style.IsDropDownOpen || this.ComboBox_Style.IsFocused))
                            {
                                DataCenter.Current_Cust_StyleSelectedIndex = this.ComboBox_Style.SelectedIndex;
                                this.Panel_26Zone.LoadUI_StyleSetting_Customized();
                                this.Panel_26Zone.SyncSettingtoUI();
                                for (int i = 0; i < DataCenter.CurrentList_Cust_KeySetting.Count; i++)
                                {
                                    if (DataCenter.CurrentList_Cust_KeySetting[i].isKeySelected)
                                    {
                                        DataCenter.ML_LockUI();
                                        this.Panel_26Zone.Set_Device_Light();
                                        break;
                                    }
                                }
                            }
                            // Path for MainDevice 0750 when the part has LEDEffect; no IsSync flag
                            // is checked. UiLoadDataFromProfile_GH50 runs when CheckProfile
                            // returns false, then the text boxes and sliders are filled. This
                            // device gets no fade-out, palette cell or direction handling.
                            if (this.CurrentPartIndex >= 0 && MainData.List_PartItem[this.CurrentPartIndex].MainDevice == "VID_0DB0&PID_0750" && MainData.List_PartItem[this.CurrentPartIndex].LEDEffect)
                            {
                                if (!this.profileFunction.CheckProfile("VID_0DB0&PID_0750", false))
                                {
                                    Multimedia.UiLoadDataFromProfile_GH50();
                                }
                                this.IsTextChangeEvent = true;
                                this.ColorPalette.Text_ColorR.Text = MainData.List_PartItem[this.CurrentPartIndex].RGBValue[0].ToString();
                                this.ColorPalette.Text_ColorG.Text = MainData.List_PartItem[this.CurrentPartIndex].RGBValue[1].ToString();
                                this.ColorPalette.Text_ColorB.Text = MainData.List_PartItem[this.CurrentPartIndex].RGBValue[2].ToString();
                                this.IsTextChangeEvent = false;
                                if (MainData.List_PartItem[this.CurrentPartIndex].Brightness[1] > 0)
                                {
                                    this.Slider_Brightness.SetFeedBackValue(MainData.List_PartItem[this.CurrentPartIndex].Brightness[1]);
                                }
                                else
                                {
                                    this.Slider_Brightness.SetFeedBackValue(1);
                                }
                                if (MainData.List_PartItem[this.CurrentPartIndex].Speed[1] > 0)
                                {
                                    this.Slider_Speed.SetFeedBackValue(MainData.List_PartItem[this.CurrentPartIndex].Speed[1]);
                                }
                                else
                                {
                                    this.Slider_Speed.SetFeedBackValue(1);
                                }
                            }
                            else if (MainData.List_PartItem[this.CurrentPartIndex].MainDevice == "VID_0DB0&PID_0750" && this.profileFunction.CheckProfile("VID_0DB0&PID_0750", false))
                            {
                                // Without LEDEffect, the stored values are shown only because
                                // CheckProfile returned true in the else-if condition.
                                this.IsTextChangeEvent = true;
                                this.ColorPalette.Text_ColorR.Text = MainData.List_PartItem[this.CurrentPartIndex].RGBValue[0].ToString();
                                this.ColorPalette.Text_ColorG.Text = MainData.List_PartItem[this.CurrentPartIndex].RGBValue[1].ToString();
                                this.ColorPalette.Text_ColorB.Text = MainData.List_PartItem[this.CurrentPartIndex].RGBValue[2].ToString();
                                this.IsTextChangeEvent = false;
                                if (MainData.List_PartItem[this.CurrentPartIndex].Brightness[1] > 0)
                                {
                                    this.Slider_Brightness.SetFeedBackValue(MainData.List_PartItem[this.CurrentPartIndex].Brightness[1]);
                                }
                                else
                                {
                                    this.Slider_Brightness.SetFeedBackValue(1);
                                }
                                if (MainData.List_PartItem[this.CurrentPartIndex].Speed[1] > 0)
                                {
                                    this.Slider_Speed.SetFeedBackValue(MainData.List_PartItem[this.CurrentPartIndex].Speed[1]);
                                }
                                else
                                {
                                    this.Slider_Speed.SetFeedBackValue(1);
                                }
                            }
                            // For MainDevice 0B30, CheckProfile is called with the first list
                            // entry's MainDevice, and GK30_LoadDataFromProfile runs when it
                            // returns false. The text boxes are not written here, only the
                            // ColorPalette2 cell and the sliders.
                            if (this.CurrentPartIndex >= 0 && MainData.List_PartItem[this.CurrentPartIndex].MainDevice == "VID_0DB0&PID_0B30")
                            {
                                if (!this.profileFunction.CheckProfile(this.tempList[0].MainDevice, false))
                                {
                                    Multimedia.GK30_LoadDataFromProfile();
                                }
                                // Same 255-per-channel mapping, for example (255,0,255) gives 5
                                // and (0,0,255) gives 4.
                                if (MainData.List_PartItem[this.CurrentPartIndex].RGBValue[0] == 255)
                                {
                                    if (MainData.List_PartItem[this.CurrentPartIndex].RGBValue[1] == 255)
                                    {
                                        if (MainData.List_PartItem[this.CurrentPartIndex].RGBValue[2] == 255)
                                        {
                                            this.ColorPalette2.GridViewSelectIndex = 6;
                                        }
                                        else
                                        {
                                            this.ColorPalette2.GridViewSelectIndex = 1;
                                        }
                                    }
                                    else if (MainData.List_PartItem[this.CurrentPartIndex].RGBValue[2] == 255)
                                    {
                                        this.ColorPalette2.GridViewSelectIndex = 5;
                                    }
                                    else
                                    {
                                        this.ColorPalette2.GridViewSelectIndex = 0;
                                    }
                                }
                                else if (MainData.List_PartItem[this.CurrentPartIndex].RGBValue[1] == 255)
                                {
                                    if (MainData.List_PartItem[this.CurrentPartIndex].RGBValue[2] == 255)
                                    {
                                        this.ColorPalette2.GridViewSelectIndex = 3;
                                    }
                                    else
                                    {
                                        this.ColorPalette2.GridViewSelectIndex = 2;
                                    }
                                }
                                else if (MainData.List_PartItem[this.CurrentPartIndex].RGBValue[2] == 255)
                                {
                                    this.ColorPalette2.GridViewSelectIndex = 4;
                                }
                                else
                                {
                                    this.ColorPalette2.GridViewSelectIndex = 0;
                                }
                                // Brightness and speed use the usual floor of 1; no fade-out or
                                // direction is set for this device.
                                if (MainData.List_PartItem[this.CurrentPartIndex].Brightness[1] > 0)
                                {
                                    this.Slider_Brightness.SetFeedBackValue(MainData.List_PartItem[this.CurrentPartIndex].Brightness[1]);
                                }
                                else
                                {
                                    this.Slider_Brightness.SetFeedBackValue(1);
                                }
                                if (MainData.List_PartItem[this.CurrentPartIndex].Speed[1] > 0)
                                {
                                    this.Slider_Speed.SetFeedBackValue(MainData.List_PartItem[this.CurrentPartIndex].Speed[1]);
                                }
                                else
                                {
                                    this.Slider_Speed.SetFeedBackValue(1);
                                }
                            }
                            // Sync path for MainDevice 0D11 under IsSyncGm11. Here the loader
                            // depends on bRdbProfileLoadFlag instead of CheckProfile. After the
                            // usual mapping, RGBMode forces cell 7.
                            if (this.CurrentPartIndex >= 0 && this.IsSyncGm11 && MainData.List_PartItem[this.CurrentPartIndex].MainDevice == "VID_0DB0&PID_0D11" && MainData.List_PartItem[this.CurrentPartIndex].LEDEffect)
                            {
                                // The loader is skipped while bRdbProfileLoadFlag is set, so the
                                // part keeps the values it already holds.
                                if (!this.bRdbProfileLoadFlag)
                                {
                                    Multimedia.GM11_LoadDataFromProfile2(this.CurrentStyleIndex);
                                }
                                this.IsTextChangeEvent = true;
                                this.ColorPalette.Text_ColorR.Text = MainData.List_PartItem[this.CurrentPartIndex].RGBValue[0].ToString();
                                this.ColorPalette.Text_ColorG.Text = MainData.List_PartItem[this.CurrentPartIndex].RGBValue[1].ToString();
                                this.ColorPalette.Text_ColorB.Text = MainData.List_PartItem[this.CurrentPartIndex].RGBValue[2].ToString();
                                this.IsTextChangeEvent = false;
                                // Usual mapping first; the RGBMode test below can still replace
                                // the result.
                                if (MainData.List_PartItem[this.CurrentPartIndex].RGBValue[0] == 255)
                                {
                                    if (MainData.List_PartItem[this.CurrentPartIndex].RGBValue[1] == 255)
                                    {
                                        if (MainData.List_PartItem[this.CurrentPartIndex].RGBValue[2] == 255)
                                        {
                                            this.ColorPalette2.GridViewSelectIndex = 6;
                                        }
                                        else
                                        {
                                            this.ColorPalette2.GridViewSelectIndex = 1;
                                        }
                                    }
                                    else if (MainData.List_PartItem[this.CurrentPartIndex].RGBValue[2] == 255)
                                    {
                                        this.ColorPalette2.GridViewSelectIndex = 5;
                                    }
                                    else
                                    {
                                        this.ColorPalette2.GridViewSelectIndex = 0;
                                    }
                                }
                                else if (MainData.List_PartItem[this.CurrentPartIndex].RGBValue[1] == 255)
                                {
                                    if (MainData.List_PartItem[this.CurrentPartIndex].RGBValue[2] == 255)
                                    {
                                        this.ColorPalette2.GridViewSelectIndex = 3;
                                    }
                                    else
                                    {
                                        this.ColorPalette2.GridViewSelectIndex = 2;
                                    }
                                }
                                else if (MainData.List_PartItem[this.CurrentPartIndex].RGBValue[2] == 255)
                                {
                                    this.ColorPalette2.GridViewSelectIndex = 4;
                                }
                                else
                                {
                                    this.ColorPalette2.GridViewSelectIndex = 0;
                                }
                                // Overrides the mapped cell: white in RGBMode shows 7, not 6.
                                if (MainData.List_PartItem[this.CurrentPartIndex].RGBMode)
                                {
                                    this.ColorPalette2.GridViewSelectIndex = 7;
                                }
                                if (MainData.List_PartItem[this.CurrentPartIndex].Brightness[1] > 0)
                                {
                                    this.Slider_Brightness.SetFeedBackValue(MainData.List_PartItem[this.CurrentPartIndex].Brightness[1]);
                                }
                                else
                                {
                                    this.Slider_Brightness.SetFeedBackValue(1);
                                }
                                if (MainData.List_PartItem[this.CurrentPartIndex].Speed[1] > 0)
                                {
                                    this.Slider_Speed.SetFeedBackValue(MainData.List_PartItem[this.CurrentPartIndex].Speed[1]);
                                }
                                else
                                {
                                    this.Slider_Speed.SetFeedBackValue(1);
                                }
                                int currentStyleIndex = this.CurrentStyleIndex;
                                // Styles 1, 5 and 6 get two entries, and style 4 gets three
                                // including Bounce. Other indices keep the previous list.
                                if (currentStyleIndex != 1 && currentStyleIndex != 5 && currentStyleIndex != 6)
                                {
                                    if (currentStyleIndex == 4)
                                    {
                                        this.cmbDirection.Items.Clear();
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelUpDownToMid") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelDownUpToMid") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelBounce") as string);
                                    }
                                }
                                else
                                {
                                    this.cmbDirection.Items.Clear();
                                    this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelUpDownToMid") as string);
                                    this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelDownUpToMid") as string);
                                }
                                // Restores GM11_Direction, which every direction change overwrites
                                // no matter which device is selected.
                                this.cmbDirection.SelectedIndex = Multimedia.GM11_Direction;
                            }
                            else if (MainData.List_PartItem[this.CurrentPartIndex].MainDevice == "VID_0DB0&PID_0D11")
                            {
                                // Without sync, the loader still runs unless bRdbProfileLoadFlag
                                // is set, but the text boxes and sliders are left untouched.
                                if (!this.bRdbProfileLoadFlag)
                                {
                                    Multimedia.GM11_LoadDataFromProfile2(this.CurrentStyleIndex);
                                }
                                // Same direction table as the sync path.
                                int currentStyleIndex = this.CurrentStyleIndex;
                                if (currentStyleIndex != 1 && currentStyleIndex != 5 && currentStyleIndex != 6)
                                {
                                    if (currentStyleIndex == 4)
                                    {
                                        this.cmbDirection.Items.Clear();
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelUpDownToMid") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelDownUpToMid") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelBounce") as string);
                                    }
                                }
                                else
                                {
                                    this.cmbDirection.Items.Clear();
                                    this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelUpDownToMid") as string);
                                    this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelDownUpToMid") as string);
                                }
                                // The first entry is selected rather than the remembered
                                // direction.
                                this.cmbDirection.SelectedIndex = 0;
                            }
                            // GM30 sync path (IsSyncGm30 with LEDEffect). It runs the fallback
                            // loader when CheckProfile returns false, then sets colors, sliders,
                            // the stored GM30 fade-out, rainbow for RGBMode, and a direction list
                            // for styles 3 to 7.
                            if (this.CurrentPartIndex >= 0 && this.IsSyncGm30 && MainData.List_PartItem[this.CurrentPartIndex].MainDevice == "VID_0DB0&PID_0D30" && MainData.List_PartItem[this.CurrentPartIndex].LEDEffect)
                            {
                                if (!this.profileFunction.CheckProfile("VID_0DB0&PID_0D30", false))
                                {
                                    Multimedia.GM30_LoadDataFromProfile2(this.CurrentStyleIndex);
                                }
                                this.IsTextChangeEvent = true;
                                this.ColorPalette.Text_ColorR.Text = MainData.List_PartItem[this.CurrentPartIndex].RGBValue[0].ToString();
                                this.ColorPalette.Text_ColorG.Text = MainData.List_PartItem[this.CurrentPartIndex].RGBValue[1].ToString();
                                this.ColorPalette.Text_ColorB.Text = MainData.List_PartItem[this.CurrentPartIndex].RGBValue[2].ToString();
                                this.IsTextChangeEvent = false;
                                if (MainData.List_PartItem[this.CurrentPartIndex].Brightness[1] > 0)
                                {
                                    this.Slider_Brightness.SetFeedBackValue(MainData.List_PartItem[this.CurrentPartIndex].Brightness[1]);
                                }
                                else
                                {
                                    this.Slider_Brightness.SetFeedBackValue(1);
                                }
                                if (MainData.List_PartItem[this.CurrentPartIndex].Speed[1] > 0)
                                {
                                    this.Slider_Speed.SetFeedBackValue(MainData.List_PartItem[this.CurrentPartIndex].Speed[1]);
                                }
                                else
                                {
                                    this.Slider_Speed.SetFeedBackValue(1);
                                }
                                // GM30 fade-out is passed as stored, with no offset.
                                this.Slider_FadeOut.SetFeedBackValue(Multimedia.GM30_Fadeout);
                                // Rainbow is only ever ticked here, never unticked; it was cleared
                                // at the start of this path.
                                if (MainData.List_PartItem[this.CurrentPartIndex].RGBMode)
                                {
                                    this.ColorPalette.RainbowColor.IsChecked = new bool?(true);
                                }
                                int currentStyleIndex = this.CurrentStyleIndex;
                                // Style 3 gets top/bottom, 4 the two rotations, 5 adds
                                // back-and-forth, 6 vertical plus back-and-forth, and 7 center
                                // point or random.
                                switch (currentStyleIndex)
                                {
                                    case 3:
                                        this.cmbDirection.Items.Clear();
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelTopToBottom") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelBottomToTop") as string);
                                        break;
                                    case 4:
                                        this.cmbDirection.Items.Clear();
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelClockwise") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelCounterclockwise") as string);
                                        break;
                                    case 5:
                                        this.cmbDirection.Items.Clear();
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelClockwise") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelCounterclockwise") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelBackAndForth") as string);
                                        break;
                                    case 6:
                                        this.cmbDirection.Items.Clear();
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelTopToBottom") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelBottomToTop") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelBackAndForth") as string);
                                        break;
                                    case 7:
                                        this.cmbDirection.Items.Clear();
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelCenterPointInButtonPosition") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("StringStyleRandom") as string);
                                        break;
                                }
                                // Restores GM30_Direction; an index beyond the list just built is
                                // not checked here.
                                this.cmbDirection.SelectedIndex = Multimedia.GM30_Direction;
                            }
                            else if (MainData.List_PartItem[this.CurrentPartIndex].MainDevice == "VID_0DB0&PID_0D30")
                            {
                                // Without sync, values, fade-out and rainbow are shown only when
                                // CheckProfile returns true. The same direction table is used,
                                // then the first entry is selected.
                                if (this.profileFunction.CheckProfile("VID_0DB0&PID_0D30", false))
                                {
                                    this.IsTextChangeEvent = true;
                                    this.ColorPalette.Text_ColorR.Text = MainData.List_PartItem[this.CurrentPartIndex].RGBValue[0].ToString();
                                    this.ColorPalette.Text_ColorG.Text = MainData.List_PartItem[this.CurrentPartIndex].RGBValue[1].ToString();
                                    this.ColorPalette.Text_ColorB.Text = MainData.List_PartItem[this.CurrentPartIndex].RGBValue[2].ToString();
                                    this.IsTextChangeEvent = false;
                                    if (MainData.List_PartItem[this.CurrentPartIndex].Brightness[1] > 0)
                                    {
                                        this.Slider_Brightness.SetFeedBackValue(MainData.List_PartItem[this.CurrentPartIndex].Brightness[1]);
                                    }
                                    else
                                    {
                                        this.Slider_Brightness.SetFeedBackValue(1);
                                    }
                                    if (MainData.List_PartItem[this.CurrentPartIndex].Speed[1] > 0)
                                    {
                                        this.Slider_Speed.SetFeedBackValue(MainData.List_PartItem[this.CurrentPartIndex].Speed[1]);
                                    }
                                    else
                                    {
                                        this.Slider_Speed.SetFeedBackValue(1);
                                    }
                                    this.Slider_FadeOut.SetFeedBackValue(Multimedia.GM30_Fadeout);
                                    if (MainData.List_PartItem[this.CurrentPartIndex].RGBMode)
                                    {
                                        this.ColorPalette.RainbowColor.IsChecked = new bool?(true);
                                    }
                                }
                                int currentStyleIndex = this.CurrentStyleIndex;
                                switch (currentStyleIndex)
                                {
                                    case 3:
                                        this.cmbDirection.Items.Clear();
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelTopToBottom") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelBottomToTop") as string);
                                        break;
                                    case 4:
                                        this.cmbDirection.Items.Clear();
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelClockwise") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelCounterclockwise") as string);
                                        break;
                                    case 5:
                                        this.cmbDirection.Items.Clear();
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelClockwise") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelCounterclockwise") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelBackAndForth") as string);
                                        break;
                                    case 6:
                                        this.cmbDirection.Items.Clear();
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelTopToBottom") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelBottomToTop") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelBackAndForth") as string);
                                        break;
                                    case 7:
                                        this.cmbDirection.Items.Clear();
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelCenterPointInButtonPosition") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("StringStyleRandom") as string);
                                        break;
                                }
                                // The first entry, whatever direction was remembered.
                                this.cmbDirection.SelectedIndex = 0;
                            }
                            // GM31 sync path with its own flag and loader. Only text boxes and
                            // sliders are filled; this device gets no fade-out, palette cell or
                            // direction list.
                            if (this.CurrentPartIndex >= 0 && this.IsSyncGm31 && MainData.List_PartItem[this.CurrentPartIndex].MainDevice == "VID_0DB0&PID_0D31" && MainData.List_PartItem[this.CurrentPartIndex].LEDEffect)
                            {
                                // The fallback loader receives the current style index and runs
                                // only when CheckProfile returns false.
                                if (!this.profileFunction.CheckProfile("VID_0DB0&PID_0D31", false))
                                {
                                    Multimedia.GM31_LoadDataFromProfile2(this.CurrentStyleIndex);
                                }
                                this.IsTextChangeEvent = true;
                                this.ColorPalette.Text_ColorR.Text = MainData.List_PartItem[this.CurrentPartIndex].RGBValue[0].ToString();
                                this.ColorPalette.Text_ColorG.Text = MainData.List_PartItem[this.CurrentPartIndex].RGBValue[1].ToString();
                                this.ColorPalette.Text_ColorB.Text = MainData.List_PartItem[this.CurrentPartIndex].RGBValue[2].ToString();
                                this.IsTextChangeEvent = false;
                                // Usual floor of 1 for brightness and speed.
                                if (MainData.List_PartItem[this.CurrentPartIndex].Brightness[1] > 0)
                                {
                                    this.Slider_Brightness.SetFeedBackValue(MainData.List_PartItem[this.CurrentPartIndex].Brightness[1]);
                                }
                                else
                                {
                                    this.Slider_Brightness.SetFeedBackValue(1);
                                }
                                if (MainData.List_PartItem[this.CurrentPartIndex].Speed[1] > 0)
                                {
                                    this.Slider_Speed.SetFeedBackValue(MainData.List_PartItem[this.CurrentPartIndex].Speed[1]);
                                }
                                else
                                {
                                    this.Slider_Speed.SetFeedBackValue(1);
                                }
                            }
                            else if (MainData.List_PartItem[this.CurrentPartIndex].MainDevice == "VID_0DB0&PID_0D31" && this.profileFunction.CheckProfile("VID_0DB0&PID_0D31", false))
                            {
                                // Without sync, GM31 values are shown only when CheckProfile in
                                // the else-if condition returned true.
                                this.IsTextChangeEvent = true;
                                this.ColorPalette.Text_ColorR.Text = MainData.List_PartItem[this.CurrentPartIndex].RGBValue[0].ToString();
                                this.ColorPalette.Text_ColorG.Text = MainData.List_PartItem[this.CurrentPartIndex].RGBValue[1].ToString();
                                this.ColorPalette.Text_ColorB.Text = MainData.List_PartItem[this.CurrentPartIndex].RGBValue[2].ToString();
                                this.IsTextChangeEvent = false;
                                if (MainData.List_PartItem[this.CurrentPartIndex].Brightness[1] > 0)
                                {
                                    this.Slider_Brightness.SetFeedBackValue(MainData.List_PartItem[this.CurrentPartIndex].Brightness[1]);
                                }
                                else
                                {
                                    this.Slider_Brightness.SetFeedBackValue(1);
                                }
                                if (MainData.List_PartItem[this.CurrentPartIndex].Speed[1] > 0)
                                {
                                    this.Slider_Speed.SetFeedBackValue(MainData.List_PartItem[this.CurrentPartIndex].Speed[1]);
                                }
                                else
                                {
                                    this.Slider_Speed.SetFeedBackValue(1);
                                }
                            }
                            // GM31W has the same shape as GM31, with its own sync flag, device id
                            // and loader.
                            if (this.CurrentPartIndex >= 0 && this.IsSyncGm31W && MainData.List_PartItem[this.CurrentPartIndex].MainDevice == "VID_0DB0&PID_0D3B" && MainData.List_PartItem[this.CurrentPartIndex].LEDEffect)
                            {
                                // Fallback loader for GM31W, keyed by the current style index.
                                if (!this.profileFunction.CheckProfile("VID_0DB0&PID_0D3B", false))
                                {
                                    Multimedia.GM31W_LoadDataFromProfile2(this.CurrentStyleIndex);
                                }
                                this.IsTextChangeEvent = true;
                                this.ColorPalette.Text_ColorR.Text = MainData.List_PartItem[this.CurrentPartIndex].RGBValue[0].ToString();
                                this.ColorPalette.Text_ColorG.Text = MainData.List_PartItem[this.CurrentPartIndex].RGBValue[1].ToString();
                                this.ColorPalette.Text_ColorB.Text = MainData.List_PartItem[this.CurrentPartIndex].RGBValue[2].ToString();
                                this.IsTextChangeEvent = false;
                                if (MainData.List_PartItem[this.CurrentPartIndex].Brightness[1] > 0)
                                {
                                    this.Slider_Brightness.SetFeedBackValue(MainData.List_PartItem[this.CurrentPartIndex].Brightness[1]);
                                }
                                else
                                {
                                    this.Slider_Brightness.SetFeedBackValue(1);
                                }
                                if (MainData.List_PartItem[this.CurrentPartIndex].Speed[1] > 0)
                                {
                                    this.Slider_Speed.SetFeedBackValue(MainData.List_PartItem[this.CurrentPartIndex].Speed[1]);
                                }
                                else
                                {
                                    this.Slider_Speed.SetFeedBackValue(1);
                                }
                            }
                            else if (MainData.List_PartItem[this.CurrentPartIndex].MainDevice == "VID_0DB0&PID_0D3B" && this.profileFunction.CheckProfile("VID_0DB0&PID_0D3B", false))
                            {
                                // Non-sync GM31W shows its values only after a successful
                                // CheckProfile.
                                this.IsTextChangeEvent = true;
                                this.ColorPalette.Text_ColorR.Text = MainData.List_PartItem[this.CurrentPartIndex].RGBValue[0].ToString();
                                this.ColorPalette.Text_ColorG.Text = MainData.List_PartItem[this.CurrentPartIndex].RGBValue[1].ToString();
                                this.ColorPalette.Text_ColorB.Text = MainData.List_PartItem[this.CurrentPartIndex].RGBValue[2].ToString();
                                this.IsTextChangeEvent = false;
                                if (MainData.List_PartItem[this.CurrentPartIndex].Brightness[1] > 0)
                                {
                                    this.Slider_Brightness.SetFeedBackValue(MainData.List_PartItem[this.CurrentPartIndex].Brightness[1]);
                                }
                                else
                                {
                                    this.Slider_Brightness.SetFeedBackValue(1);
                                }
                                if (MainData.List_PartItem[this.CurrentPartIndex].Speed[1] > 0)
                                {
                                    this.Slider_Speed.SetFeedBackValue(MainData.List_PartItem[this.CurrentPartIndex].Speed[1]);
                                }
                                else
                                {
                                    this.Slider_Speed.SetFeedBackValue(1);
                                }
                            }
                            // GM41 has the same shape again: fallback loader, text boxes and
                            // sliders, with no direction or fade-out handling.
                            if (this.CurrentPartIndex >= 0 && this.IsSyncGm41 && MainData.List_PartItem[this.CurrentPartIndex].MainDevice == "VID_0DB0&PID_0D41" && MainData.List_PartItem[this.CurrentPartIndex].LEDEffect)
                            {
                                // GM41 fallback loader, run only when CheckProfile returns false.
                                if (!this.profileFunction.CheckProfile("VID_0DB0&PID_0D41", false))
                                {
                                    Multimedia.GM41_LoadDataFromProfile2(this.CurrentStyleIndex);
                                }
                                this.IsTextChangeEvent = true;
                                this.ColorPalette.Text_ColorR.Text = MainData.List_PartItem[this.CurrentPartIndex].RGBValue[0].ToString();
                                this.ColorPalette.Text_ColorG.Text = MainData.List_PartItem[this.CurrentPartIndex].RGBValue[1].ToString();
                                this.ColorPalette.Text_ColorB.Text = MainData.List_PartItem[this.CurrentPartIndex].RGBValue[2].ToString();
                                this.IsTextChangeEvent = false;
                                if (MainData.List_PartItem[this.CurrentPartIndex].Brightness[1] > 0)
                                {
                                    this.Slider_Brightness.SetFeedBackValue(MainData.List_PartItem[this.CurrentPartIndex].Brightness[1]);
                                }
                                else
                                {
                                    this.Slider_Brightness.SetFeedBackValue(1);
                                }
                                if (MainData.List_PartItem[this.CurrentPartIndex].Speed[1] > 0)
                                {
                                    this.Slider_Speed.SetFeedBackValue(MainData.List_PartItem[this.CurrentPartIndex].Speed[1]);
                                }
                                else
                                {
                                    this.Slider_Speed.SetFeedBackValue(1);
                                }
                            }
                            else if (MainData.List_PartItem[this.CurrentPartIndex].MainDevice == "VID_0DB0&PID_0D41" && this.profileFunction.CheckProfile("VID_0DB0&PID_0D41", false))
                            {
                                // Non-sync GM41 shows stored values only when CheckProfile
                                // returned true.
                                this.IsTextChangeEvent = true;
                                this.ColorPalette.Text_ColorR.Text = MainData.List_PartItem[this.CurrentPartIndex].RGBValue[0].ToString();
                                this.ColorPalette.Text_ColorG.Text = MainData.List_PartItem[this.CurrentPartIndex].RGBValue[1].ToString();
                                this.ColorPalette.Text_ColorB.Text = MainData.List_PartItem[this.CurrentPartIndex].RGBValue[2].ToString();
                                this.IsTextChangeEvent = false;
                                if (MainData.List_PartItem[this.CurrentPartIndex].Brightness[1] > 0)
                                {
                                    this.Slider_Brightness.SetFeedBackValue(MainData.List_PartItem[this.CurrentPartIndex].Brightness[1]);
                                }
                                else
                                {
                                    this.Slider_Brightness.SetFeedBackValue(1);
                                }
                                if (MainData.List_PartItem[this.CurrentPartIndex].Speed[1] > 0)
                                {
                                    this.Slider_Speed.SetFeedBackValue(MainData.List_PartItem[this.CurrentPartIndex].Speed[1]);
                                }
                                else
                                {
                                    this.Slider_Speed.SetFeedBackValue(1);
                                }
                            }
                            // For MainDevice 0D4B, neither LEDEffect nor any sync flag is checked.
                            if (this.CurrentPartIndex >= 0 && MainData.List_PartItem[this.CurrentPartIndex].MainDevice == "VID_0DB0&PID_0D4B")
                            {
                                // CheckProfile is called but its result is ignored; the part's
                                // values are shown every time.
                                this.profileFunction.CheckProfile("VID_0DB0&PID_0D4B", false);
                                this.IsTextChangeEvent = true;
                                this.ColorPalette.Text_ColorR.Text = MainData.List_PartItem[this.CurrentPartIndex].RGBValue[0].ToString();
                                this.ColorPalette.Text_ColorG.Text = MainData.List_PartItem[this.CurrentPartIndex].RGBValue[1].ToString();
                                this.ColorPalette.Text_ColorB.Text = MainData.List_PartItem[this.CurrentPartIndex].RGBValue[2].ToString();
                                this.IsTextChangeEvent = false;
                                if (MainData.List_PartItem[this.CurrentPartIndex].Brightness[1] > 0)
                                {
                                    this.Slider_Brightness.SetFeedBackValue(MainData.List_PartItem[this.CurrentPartIndex].Brightness[1]);
                                }
                                else
                                {
                                    this.Slider_Brightness.SetFeedBackValue(1);
                                }
                                if (MainData.List_PartItem[this.CurrentPartIndex].Speed[1] > 0)
                                {
                                    this.Slider_Speed.SetFeedBackValue(MainData.List_PartItem[this.CurrentPartIndex].Speed[1]);
                                }
                                else
                                {
                                    this.Slider_Speed.SetFeedBackValue(1);
                                }
                            }
                            // GM51 sync path, used under IsSyncGm51 with LEDEffect.
                            if (this.CurrentPartIndex >= 0 && this.IsSyncGm51 && MainData.List_PartItem[this.CurrentPartIndex].MainDevice == "VID_0DB0&PID_0D51" && MainData.List_PartItem[this.CurrentPartIndex].LEDEffect)
                            {
                                int styleDataIndex = -1;
                                int deviceDataIndex = -1;
                                // A profile number of 0 ends the whole handler here, so no later
                                // device block, support check or SetAnimation runs.
                                if (this.CurrentProfileIndex == 0)
                                {
                                    return;
                                }
                                // A null DeviceData list is handled like a device with no profile
                                // entry (-1).
                                if (this.profileFunction.profile.ProfileData[this.CurrentProfileIndex - 1].DeviceData == null)
                                {
                                    deviceDataIndex = -1;
                                }
                                else
                                {
                                    // Finds this device's saved settings by matching DeviceName to
                                    // its MainDevice string.
                                    deviceDataIndex = this.profileFunction.profile.ProfileData[this.CurrentProfileIndex - 1].DeviceData.FindIndex((DeviceSetting x) => x.DeviceName.Equals("VID_0DB0&PID_0D51"));
                                }
                                // Device-side work happens only for user-driven style changes
                                // (combo open or focused) that do not come from a hotkey.
                                if ((this.ComboBox_Style.IsDropDownOpen || this.ComboBox_Style.IsFocused) && !this.bHotkey)
                                {
                                    // Item 8 opens the customize panel. The panel is created once
                                    // and kept, the device is initialized, and the panel is placed
                                    // alone on the per-key canvas before the UI is locked.
                                    if (this.CurrentStyleIndex == 8)
                                    {
                                        if (this.Panel_GM51_Customize == null)
                                        {
                                            this.Panel_GM51_Customize = new UC_Mystic_Light.Animation_3rd.UC_Panel_GM51_Customize();
                                        }
                                        this.bGM51W_Customize = true;
                                        Multimedia.Device_GM51.Init();
                                        this.Canvas_DevicePanel_PerKey.Children.Clear();
                                        this.Canvas_DevicePanel_PerKey.Children.Add(this.Panel_GM51_Customize);
                                        this.Panel_GM51_Customize.UI_Loaded();
                                        this.PerKey_UI_Lock();
                                    }
                                    else
                                    {
                                        // Converts the combo item index into the device's own
                                        // style byte, which every call that follows uses.
                                        byte style = Multimedia.Device_GM51.SwitchItemToStyle((byte)this.CurrentStyleIndex);
                                        // With no profile entry for the device, or none for this
                                        // style, the style is read from the device. With an entry,
                                        // profile data is loaded into the part first and the
                                        // device then reads the profile style.
                                        if (deviceDataIndex.Equals(-1))
                                        {
                                            Multimedia.Device_GM51.GetStyle(style);
                                        }
                                        else
                                        {
                                            // StyleSetting entries are matched by StyleIndex equal
                                            // to the combo index, not by the converted style byte.
                                            styleDataIndex = this.profileFunction.profile.ProfileData[this.CurrentProfileIndex - 1].DeviceData[deviceDataIndex].StyleData.FindIndex((StyleSetting x) => x.StyleIndex.Equals(this.CurrentStyleIndex));
                                            if (styleDataIndex.Equals(-1))
                                            {
                                                Multimedia.Device_GM51.GetStyle(style);
                                            }
                                            else
                                            {
                                                this.profileFunction.LoadProfileData(this.CurrentPartIndex, this.CurrentProfileIndex - 1, deviceDataIndex, styleDataIndex);
                                                Multimedia.Device_GM51.GetProfileStyle(this.CurrentPartIndex, style);
                                            }
                                        }
                                        // Whatever the source, the device then receives
                                        // SetInitStyle with the same byte, and bGM51_RGB records
                                        // that a device style was applied.
                                        Multimedia.Device_GM51.SetInitStyle(style);
                                        this.bGM51_RGB = true;
                                        this.PerKey_UI_Lock();
                                    }
                                }
                                // Runs for every GM51 style change, user-driven or not. Profile
                                // data is loaded when an entry exists; otherwise
                                // GM51_LoadDataFromProfile2 runs unless bRdbProfileLoadFlag is
                                // set.
                                if (deviceDataIndex.Equals(-1))
                                {
                                    if (!this.bRdbProfileLoadFlag)
                                    {
                                        Multimedia.GM51_LoadDataFromProfile2(this.CurrentStyleIndex);
                                    }
                                }
                                else
                                {
                                    styleDataIndex = this.profileFunction.profile.ProfileData[this.CurrentProfileIndex - 1].DeviceData[deviceDataIndex].StyleData.FindIndex((StyleSetting x) => x.StyleIndex.Equals(this.CurrentStyleIndex));
                                    if (styleDataIndex.Equals(-1))
                                    {
                                        if (!this.bRdbProfileLoadFlag)
                                        {
                                            Multimedia.GM51_LoadDataFromProfile2(this.CurrentStyleIndex);
                                        }
                                    }
                                    else
                                    {
                                        this.profileFunction.LoadProfileData(this.CurrentPartIndex, this.CurrentProfileIndex - 1, deviceDataIndex, styleDataIndex);
                                    }
                                }
                                // The part now holds profile or loader values, which are copied
                                // into the text boxes.
                                this.IsTextChangeEvent = true;
                                this.ColorPalette.Text_ColorR.Text = MainData.List_PartItem[this.CurrentPartIndex].RGBValue[0].ToString();
                                this.ColorPalette.Text_ColorG.Text = MainData.List_PartItem[this.CurrentPartIndex].RGBValue[1].ToString();
                                this.ColorPalette.Text_ColorB.Text = MainData.List_PartItem[this.CurrentPartIndex].RGBValue[2].ToString();
                                this.IsTextChangeEvent = false;
                                if (MainData.List_PartItem[this.CurrentPartIndex].Brightness[1] > 0)
                                {
                                    this.Slider_Brightness.SetFeedBackValue(MainData.List_PartItem[this.CurrentPartIndex].Brightness[1]);
                                }
                                else
                                {
                                    this.Slider_Brightness.SetFeedBackValue(1);
                                }
                                if (MainData.List_PartItem[this.CurrentPartIndex].Speed[1] > 0)
                                {
                                    this.Slider_Speed.SetFeedBackValue(MainData.List_PartItem[this.CurrentPartIndex].Speed[1]);
                                }
                                else
                                {
                                    this.Slider_Speed.SetFeedBackValue(1);
                                }
                                // GM51 fade-out is passed exactly as stored.
                                this.Slider_FadeOut.SetFeedBackValue(Multimedia.GM51_Fadeout);
                                if (MainData.List_PartItem[this.CurrentPartIndex].RGBMode)
                                {
                                    this.ColorPalette.RainbowColor.IsChecked = new bool?(true);
                                }
                                int currentStyleIndex = this.CurrentStyleIndex;
                                // Style 4 gets four directions and style 7 gets five; other
                                // indices keep the previous list.
                                if (currentStyleIndex != 4)
                                {
                                    if (currentStyleIndex == 7)
                                    {
                                        this.cmbDirection.Items.Clear();
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelRightToLeft") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelLeftToRight") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelLeftRightToMid") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelTopToBottom") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelBottomToTop") as string);
                                    }
                                }
                                else
                                {
                                    this.cmbDirection.Items.Clear();
                                    this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelLeftToRight") as string);
                                    this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelRightToLeft") as string);
                                    this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelTopToBottom") as string);
                                    this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelBottomToTop") as string);
                                }
                                // Restores GM51_Direction; the direction branch sends it to the
                                // device only on a user-driven change.
                                this.cmbDirection.SelectedIndex = Multimedia.GM51_Direction;
                            }
                            else if (MainData.List_PartItem[this.CurrentPartIndex].MainDevice == "VID_0DB0&PID_0D51")
                            {
                                // Without sync, values are shown only when CheckProfile returns
                                // true. The direction lists use the UpToDown and DownToUp resource
                                // keys instead of TopToBottom and BottomToTop, and the first entry
                                // is selected.
                                if (this.profileFunction.CheckProfile("VID_0DB0&PID_0D51", false))
                                {
                                    this.IsTextChangeEvent = true;
                                    this.ColorPalette.Text_ColorR.Text = MainData.List_PartItem[this.CurrentPartIndex].RGBValue[0].ToString();
                                    this.ColorPalette.Text_ColorG.Text = MainData.List_PartItem[this.CurrentPartIndex].RGBValue[1].ToString();
                                    this.ColorPalette.Text_ColorB.Text = MainData.List_PartItem[this.CurrentPartIndex].RGBValue[2].ToString();
                                    this.IsTextChangeEvent = false;
                                    if (MainData.List_PartItem[this.CurrentPartIndex].Brightness[1] > 0)
                                    {
                                        this.Slider_Brightness.SetFeedBackValue(MainData.List_PartItem[this.CurrentPartIndex].Brightness[1]);
                                    }
                                    else
                                    {
                                        this.Slider_Brightness.SetFeedBackValue(1);
                                    }
                                    if (MainData.List_PartItem[this.CurrentPartIndex].Speed[1] > 0)
                                    {
                                        this.Slider_Speed.SetFeedBackValue(MainData.List_PartItem[this.CurrentPartIndex].Speed[1]);
                                    }
                                    else
                                    {
                                        this.Slider_Speed.SetFeedBackValue(1);
                                    }
                                    this.Slider_FadeOut.SetFeedBackValue(Multimedia.GM51_Fadeout);
                                    if (MainData.List_PartItem[this.CurrentPartIndex].RGBMode)
                                    {
                                        this.ColorPalette.RainbowColor.IsChecked = new bool?(true);
                                    }
                                }
                                int currentStyleIndex = this.CurrentStyleIndex;
                                if (currentStyleIndex != 4)
                                {
                                    if (currentStyleIndex == 7)
                                    {
                                        this.cmbDirection.Items.Clear();
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelRightToLeft") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelLeftToRight") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelLeftRightToMid") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelUpToDown") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelDownToUp") as string);
                                    }
                                }
                                else
                                {
                                    this.cmbDirection.Items.Clear();
                                    this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelLeftToRight") as string);
                                    this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelRightToLeft") as string);
                                    this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelUpToDown") as string);
                                    this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelDownToUp") as string);
                                }
                                this.cmbDirection.SelectedIndex = 0;
                            }
                            // GM51W has the same layout as GM51, with its own flag, panel,
                            // Multimedia device, fade-out and direction. It sets bGM51W_Customize
                            // for item 8 and bGM51_RGB when it applies a style.
                            if (this.CurrentPartIndex >= 0 && this.IsSyncGm51W && MainData.List_PartItem[this.CurrentPartIndex].MainDevice == "VID_0DB0&PID_0D5B" && MainData.List_PartItem[this.CurrentPartIndex].LEDEffect)
                            {
                                int styleDataIndex = -1;
                                int deviceDataIndex = -1;
                                // Same early exit as GM51 when no profile is selected.
                                if (this.CurrentProfileIndex == 0)
                                {
                                    return;
                                }
                                if (this.profileFunction.profile.ProfileData[this.CurrentProfileIndex - 1].DeviceData == null)
                                {
                                    deviceDataIndex = -1;
                                }
                                else
                                {
                                    deviceDataIndex = this.profileFunction.profile.ProfileData[this.CurrentProfileIndex - 1].DeviceData.FindIndex((DeviceSetting x) => x.DeviceName.Equals("VID_0DB0&PID_0D5B"));
                                }
                                if ((this.ComboBox_Style.IsDropDownOpen || this.ComboBox_Style.IsFocused) && !this.bHotkey)
                                {
                                    // Item 8 places the GM51W customize panel, created once and
                                    // kept, on the per-key canvas.
                                    if (this.CurrentStyleIndex == 8)
                                    {
                                        if (this.Panel_GM51W_Customize == null)
                                        {
                                            this.Panel_GM51W_Customize = new UC_Mystic_Light.Animation_3rd.UC_Panel_GM51W_Customize();
                                        }
                                        this.bGM51W_Customize = true;
                                        Multimedia.Device_GM51W.Init();
                                        this.Canvas_DevicePanel_PerKey.Children.Clear();
                                        this.Canvas_DevicePanel_PerKey.Children.Add(this.Panel_GM51W_Customize);
                                        this.Panel_GM51W_Customize.UI_Loaded();
                                        this.PerKey_UI_Lock();
                                    }
                                    else
                                    {
                                        // The style byte comes from GM51W's own item-to-style
                                        // mapping.
                                        byte style = Multimedia.Device_GM51W.SwitchItemToStyle((byte)this.CurrentStyleIndex);
                                        if (deviceDataIndex.Equals(-1))
                                        {
                                            Multimedia.Device_GM51W.GetStyle(style);
                                        }
                                        else
                                        {
                                            styleDataIndex = this.profileFunction.profile.ProfileData[this.CurrentProfileIndex - 1].DeviceData[deviceDataIndex].StyleData.FindIndex((StyleSetting x) => x.StyleIndex.Equals(this.CurrentStyleIndex));
                                            if (styleDataIndex.Equals(-1))
                                            {
                                                Multimedia.Device_GM51W.GetStyle(style);
                                            }
                                            else
                                            {
                                                this.profileFunction.LoadProfileData(this.CurrentPartIndex, this.CurrentProfileIndex - 1, deviceDataIndex, styleDataIndex);
                                                Multimedia.Device_GM51W.GetProfileStyle(this.CurrentPartIndex, style);
                                            }
                                        }
                                        Multimedia.Device_GM51W.SetInitStyle(style);
                                        this.bGM51_RGB = true;
                                        this.PerKey_UI_Lock();
                                    }
                                }
                                // Loads part data from the profile if this style is stored there,
                                // otherwise from the GM51W loader unless bRdbProfileLoadFlag is
                                // set.
                                if (deviceDataIndex.Equals(-1))
                                {
                                    if (!this.bRdbProfileLoadFlag)
                                    {
                                        Multimedia.GM51W_LoadDataFromProfile2(this.CurrentStyleIndex);
                                    }
                                }
                                else
                                {
                                    styleDataIndex = this.profileFunction.profile.ProfileData[this.CurrentProfileIndex - 1].DeviceData[deviceDataIndex].StyleData.FindIndex((StyleSetting x) => x.StyleIndex.Equals(this.CurrentStyleIndex));
                                    if (styleDataIndex.Equals(-1))
                                    {
                                        if (!this.bRdbProfileLoadFlag)
                                        {
                                            Multimedia.GM51W_LoadDataFromProfile2(this.CurrentStyleIndex);
                                        }
                                    }
                                    else
                                    {
                                        this.profileFunction.LoadProfileData(this.CurrentPartIndex, this.CurrentProfileIndex - 1, deviceDataIndex, styleDataIndex);
                                    }
                                }
                                this.IsTextChangeEvent = true;
                                this.ColorPalette.Text_ColorR.Text = MainData.List_PartItem[this.CurrentPartIndex].RGBValue[0].ToString();
                                this.ColorPalette.Text_ColorG.Text = MainData.List_PartItem[this.CurrentPartIndex].RGBValue[1].ToString();
                                this.ColorPalette.Text_ColorB.Text = MainData.List_PartItem[this.CurrentPartIndex].RGBValue[2].ToString();
                                this.IsTextChangeEvent = false;
                                if (MainData.List_PartItem[this.CurrentPartIndex].Brightness[1] > 0)
                                {
                                    this.Slider_Brightness.SetFeedBackValue(MainData.List_PartItem[this.CurrentPartIndex].Brightness[1]);
                                }
                                else
                                {
                                    this.Slider_Brightness.SetFeedBackValue(1);
                                }
                                if (MainData.List_PartItem[this.CurrentPartIndex].Speed[1] > 0)
                                {
                                    this.Slider_Speed.SetFeedBackValue(MainData.List_PartItem[this.CurrentPartIndex].Speed[1]);
                                }
                                else
                                {
                                    this.Slider_Speed.SetFeedBackValue(1);
                                }
                                // GM51W fade-out, as stored.
                                this.Slider_FadeOut.SetFeedBackValue(Multimedia.GM51W_Fadeout);
                                if (MainData.List_PartItem[this.CurrentPartIndex].RGBMode)
                                {
                                    this.ColorPalette.RainbowColor.IsChecked = new bool?(true);
                                }
                                int currentStyleIndex = this.CurrentStyleIndex;
                                if (currentStyleIndex != 4)
                                {
                                    if (currentStyleIndex == 7)
                                    {
                                        this.cmbDirection.Items.Clear();
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelRightToLeft") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelLeftToRight") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelLeftRightToMid") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelTopToBottom") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelBottomToTop") as string);
                                    }
                                }
                                else
                                {
                                    this.cmbDirection.Items.Clear();
                                    this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelLeftToRight") as string);
                                    this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelRightToLeft") as string);
                                    this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelTopToBottom") as string);
                                    this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelBottomToTop") as string);
                                }
                                // Restores GM51W_Direction.
                                this.cmbDirection.SelectedIndex = Multimedia.GM51W_Direction;
                            }
                            else if (MainData.List_PartItem[this.CurrentPartIndex].MainDevice == "VID_0DB0&PID_0D5B")
                            {
                                // Non-sync GM51W: values shown only when CheckProfile returns
                                // true, then the first direction is selected.
                                if (this.profileFunction.CheckProfile("VID_0DB0&PID_0D5B", false))
                                {
                                    this.IsTextChangeEvent = true;
                                    this.ColorPalette.Text_ColorR.Text = MainData.List_PartItem[this.CurrentPartIndex].RGBValue[0].ToString();
                                    this.ColorPalette.Text_ColorG.Text = MainData.List_PartItem[this.CurrentPartIndex].RGBValue[1].ToString();
                                    this.ColorPalette.Text_ColorB.Text = MainData.List_PartItem[this.CurrentPartIndex].RGBValue[2].ToString();
                                    this.IsTextChangeEvent = false;
                                    if (MainData.List_PartItem[this.CurrentPartIndex].Brightness[1] > 0)
                                    {
                                        this.Slider_Brightness.SetFeedBackValue(MainData.List_PartItem[this.CurrentPartIndex].Brightness[1]);
                                    }
                                    else
                                    {
                                        this.Slider_Brightness.SetFeedBackValue(1);
                                    }
                                    if (MainData.List_PartItem[this.CurrentPartIndex].Speed[1] > 0)
                                    {
                                        this.Slider_Speed.SetFeedBackValue(MainData.List_PartItem[this.CurrentPartIndex].Speed[1]);
                                    }
                                    else
                                    {
                                        this.Slider_Speed.SetFeedBackValue(1);
                                    }
                                    this.Slider_FadeOut.SetFeedBackValue(Multimedia.GM51W_Fadeout);
                                    if (MainData.List_PartItem[this.CurrentPartIndex].RGBMode)
                                    {
                                        this.ColorPalette.RainbowColor.IsChecked = new bool?(true);
                                    }
                                }
                                int currentStyleIndex = this.CurrentStyleIndex;
                                if (currentStyleIndex != 4)
                                {
                                    if (currentStyleIndex == 7)
                                    {
                                        this.cmbDirection.Items.Clear();
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelRightToLeft") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelLeftToRight") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelLeftRightToMid") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelUpToDown") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelDownToUp") as string);
                                    }
                                }
                                else
                                {
                                    this.cmbDirection.Items.Clear();
                                    this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelLeftToRight") as string);
                                    this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelRightToLeft") as string);
                                    this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelUpToDown") as string);
                                    this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelDownToUp") as string);
                                }
                                this.cmbDirection.SelectedIndex = 0;
                            }
                            // VERSA300Elite follows the GM51 layout. Its profile lookup uses
                            // Class_VERSA300Elite.DeviceID, item 8 opens its customize panel,
                            // other styles go to the device, and bVERSA300Elite_RGB is set when a
                            // style is applied.
                            if (this.CurrentPartIndex >= 0 && this.IsSyncVERSA300Elite && MainData.List_PartItem[this.CurrentPartIndex].MainDevice == Class_VERSA300Elite.DeviceID && MainData.List_PartItem[this.CurrentPartIndex].LEDEffect)
                            {
                                int styleDataIndex = -1;
                                int deviceDataIndex = -1;
                                // Profile number 0 ends the handler here too.
                                if (this.CurrentProfileIndex == 0)
                                {
                                    return;
                                }
                                if (this.profileFunction.profile.ProfileData[this.CurrentProfileIndex - 1].DeviceData == null)
                                {
                                    deviceDataIndex = -1;
                                }
                                else
                                {
                                    deviceDataIndex = this.profileFunction.profile.ProfileData[this.CurrentProfileIndex - 1].DeviceData.FindIndex((DeviceSetting x) => x.DeviceName.Equals(Class_VERSA300Elite.DeviceID));
                                }
                                if ((this.ComboBox_Style.IsDropDownOpen || this.ComboBox_Style.IsFocused) && !this.bHotkey)
                                {
                                    // Item 8 opens the VERSA300Elite customize panel and sets
                                    // bVERSA300Elite_Customize.
                                    if (this.CurrentStyleIndex == 8)
                                    {
                                        if (this.Panel_VERSA300Elite_Customize == null)
                                        {
                                            this.Panel_VERSA300Elite_Customize = new UC_Mystic_Light.Animation_3rd.UC_Panel_VERSA300Elite_Customize();
                                        }
                                        this.bVERSA300Elite_Customize = true;
                                        Multimedia.Device_VERSA300Elite.Init();
                                        this.Canvas_DevicePanel_PerKey.Children.Clear();
                                        this.Canvas_DevicePanel_PerKey.Children.Add(this.Panel_VERSA300Elite_Customize);
                                        this.Panel_VERSA300Elite_Customize.UI_Loaded();
                                        this.PerKey_UI_Lock();
                                    }
                                    else
                                    {
                                        // The style byte comes from this device's item-to-style
                                        // mapping.
                                        byte style = Multimedia.Device_VERSA300Elite.SwitchItemToStyle((byte)this.CurrentStyleIndex);
                                        if (deviceDataIndex.Equals(-1))
                                        {
                                            Multimedia.Device_VERSA300Elite.GetStyle(style);
                                        }
                                        else
                                        {
                                            styleDataIndex = this.profileFunction.profile.ProfileData[this.CurrentProfileIndex - 1].DeviceData[deviceDataIndex].StyleData.FindIndex((StyleSetting x) => x.StyleIndex.Equals(this.CurrentStyleIndex));
                                            if (styleDataIndex.Equals(-1))
                                            {
                                                Multimedia.Device_VERSA300Elite.GetStyle(style);
                                            }
                                            else
                                            {
                                                this.profileFunction.LoadProfileData(this.CurrentPartIndex, this.CurrentProfileIndex - 1, deviceDataIndex, styleDataIndex);
                                                Multimedia.Device_VERSA300Elite.GetProfileStyle(this.CurrentPartIndex, style);
                                            }
                                        }
                                        Multimedia.Device_VERSA300Elite.SetInitStyle(style);
                                        this.bVERSA300Elite_RGB = true;
                                        this.PerKey_UI_Lock();
                                    }
                                }
                                // Same choice between profile data and the device's loader as the
                                // GM51 block.
                                if (deviceDataIndex.Equals(-1))
                                {
                                    if (!this.bRdbProfileLoadFlag)
                                    {
                                        Multimedia.VERSA300Elite_LoadDataFromProfile2(this.CurrentStyleIndex);
                                    }
                                }
                                else
                                {
                                    styleDataIndex = this.profileFunction.profile.ProfileData[this.CurrentProfileIndex - 1].DeviceData[deviceDataIndex].StyleData.FindIndex((StyleSetting x) => x.StyleIndex.Equals(this.CurrentStyleIndex));
                                    if (styleDataIndex.Equals(-1))
                                    {
                                        if (!this.bRdbProfileLoadFlag)
                                        {
                                            Multimedia.VERSA300Elite_LoadDataFromProfile2(this.CurrentStyleIndex);
                                        }
                                    }
                                    else
                                    {
                                        this.profileFunction.LoadProfileData(this.CurrentPartIndex, this.CurrentProfileIndex - 1, deviceDataIndex, styleDataIndex);
                                    }
                                }
                                this.IsTextChangeEvent = true;
                                this.ColorPalette.Text_ColorR.Text = MainData.List_PartItem[this.CurrentPartIndex].RGBValue[0].ToString();
                                this.ColorPalette.Text_ColorG.Text = MainData.List_PartItem[this.CurrentPartIndex].RGBValue[1].ToString();
                                this.ColorPalette.Text_ColorB.Text = MainData.List_PartItem[this.CurrentPartIndex].RGBValue[2].ToString();
                                this.IsTextChangeEvent = false;
                                if (MainData.List_PartItem[this.CurrentPartIndex].Brightness[1] > 0)
                                {
                                    this.Slider_Brightness.SetFeedBackValue(MainData.List_PartItem[this.CurrentPartIndex].Brightness[1]);
                                }
                                else
                                {
                                    this.Slider_Brightness.SetFeedBackValue(1);
                                }
                                if (MainData.List_PartItem[this.CurrentPartIndex].Speed[1] > 0)
                                {
                                    this.Slider_Speed.SetFeedBackValue(MainData.List_PartItem[this.CurrentPartIndex].Speed[1]);
                                }
                                else
                                {
                                    this.Slider_Speed.SetFeedBackValue(1);
                                }
                                // VERSA300Elite fade-out, as stored.
                                this.Slider_FadeOut.SetFeedBackValue(Multimedia.VERSA300Elite_Fadeout);
                                if (MainData.List_PartItem[this.CurrentPartIndex].RGBMode)
                                {
                                    this.ColorPalette.RainbowColor.IsChecked = new bool?(true);
                                }
                                int currentStyleIndex = this.CurrentStyleIndex;
                                if (currentStyleIndex != 4)
                                {
                                    if (currentStyleIndex == 7)
                                    {
                                        this.cmbDirection.Items.Clear();
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelRightToLeft") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelLeftToRight") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelLeftRightToMid") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelTopToBottom") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelBottomToTop") as string);
                                    }
                                }
                                else
                                {
                                    this.cmbDirection.Items.Clear();
                                    this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelLeftToRight") as string);
                                    this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelRightToLeft") as string);
                                    this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelTopToBottom") as string);
                                    this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelBottomToTop") as string);
                                }
                                // Restores VERSA300Elite_Direction.
                                this.cmbDirection.SelectedIndex = Multimedia.VERSA300Elite_Direction;
                            }
                            else if (MainData.List_PartItem[this.CurrentPartIndex].MainDevice == Class_VERSA300Elite.DeviceID)
                            {
                                // Non-sync: values shown only after CheckProfile with the class
                                // DeviceID returns true.
                                if (this.profileFunction.CheckProfile(Class_VERSA300Elite.DeviceID, false))
                                {
                                    this.IsTextChangeEvent = true;
                                    this.ColorPalette.Text_ColorR.Text = MainData.List_PartItem[this.CurrentPartIndex].RGBValue[0].ToString();
                                    this.ColorPalette.Text_ColorG.Text = MainData.List_PartItem[this.CurrentPartIndex].RGBValue[1].ToString();
                                    this.ColorPalette.Text_ColorB.Text = MainData.List_PartItem[this.CurrentPartIndex].RGBValue[2].ToString();
                                    this.IsTextChangeEvent = false;
                                    if (MainData.List_PartItem[this.CurrentPartIndex].Brightness[1] > 0)
                                    {
                                        this.Slider_Brightness.SetFeedBackValue(MainData.List_PartItem[this.CurrentPartIndex].Brightness[1]);
                                    }
                                    else
                                    {
                                        this.Slider_Brightness.SetFeedBackValue(1);
                                    }
                                    if (MainData.List_PartItem[this.CurrentPartIndex].Speed[1] > 0)
                                    {
                                        this.Slider_Speed.SetFeedBackValue(MainData.List_PartItem[this.CurrentPartIndex].Speed[1]);
                                    }
                                    else
                                    {
                                        this.Slider_Speed.SetFeedBackValue(1);
                                    }
                                    this.Slider_FadeOut.SetFeedBackValue(Multimedia.VERSA300Elite_Fadeout);
                                    if (MainData.List_PartItem[this.CurrentPartIndex].RGBMode)
                                    {
                                        this.ColorPalette.RainbowColor.IsChecked = new bool?(true);
                                    }
                                }
                                int currentStyleIndex = this.CurrentStyleIndex;
                                if (currentStyleIndex != 4)
                                {
                                    if (currentStyleIndex == 7)
                                    {
                                        this.cmbDirection.Items.Clear();
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelRightToLeft") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelLeftToRight") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelLeftRightToMid") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelUpToDown") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelDownToUp") as string);
                                    }
                                }
                                else
                                {
                                    this.cmbDirection.Items.Clear();
                                    this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelLeftToRight") as string);
                                    this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelRightToLeft") as string);
                                    this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelUpToDown") as string);
                                    this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelDownToUp") as string);
                                }
                                this.cmbDirection.SelectedIndex = 0;
                            }
                            // VERSA_WIRELESS_MLG_EDITION follows the same layout, with its
                            // DeviceID, customize panel, loader and
                            // bVERSA_WIRELESS_MLG_EDITION_RGB flag.
                            if (this.CurrentPartIndex >= 0 && this.IsSyncVERSA_WIRELESS_MLG_EDITION && MainData.List_PartItem[this.CurrentPartIndex].MainDevice == Class_VERSA_WIRELESS_MLG_EDITION.DeviceID && MainData.List_PartItem[this.CurrentPartIndex].LEDEffect)
                            {
                                int styleDataIndex = -1;
                                int deviceDataIndex = -1;
                                // Profile number 0 ends the handler.
                                if (this.CurrentProfileIndex == 0)
                                {
                                    return;
                                }
                                if (this.profileFunction.profile.ProfileData[this.CurrentProfileIndex - 1].DeviceData == null)
                                {
                                    deviceDataIndex = -1;
                                }
                                else
                                {
                                    deviceDataIndex = this.profileFunction.profile.ProfileData[this.CurrentProfileIndex - 1].DeviceData.FindIndex((DeviceSetting x) => x.DeviceName.Equals(Class_VERSA_WIRELESS_MLG_EDITION.DeviceID));
                                }
                                if ((this.ComboBox_Style.IsDropDownOpen || this.ComboBox_Style.IsFocused) && !this.bHotkey)
                                {
                                    // Item 8 opens this device's customize panel on the per-key
                                    // canvas.
                                    if (this.CurrentStyleIndex == 8)
                                    {
                                        if (this.Panel_VERSA_WIRELESS_MLG_EDITION_Customize == null)
                                        {
                                            this.Panel_VERSA_WIRELESS_MLG_EDITION_Customize = new UC_Mystic_Light.Animation_3rd.UC_Panel_VERSA_WIRELESS_MLG_EDITION_Customize();
                                        }
                                        this.bVERSA_WIRELESS_MLG_EDITION_Customize = true;
                                        Multimedia.Device_VERSA_WIRELESS_MLG_EDITION.Init();
                                        this.Canvas_DevicePanel_PerKey.Children.Clear();
                                        this.Canvas_DevicePanel_PerKey.Children.Add(this.Panel_VERSA_WIRELESS_MLG_EDITION_Customize);
                                        this.Panel_VERSA_WIRELESS_MLG_EDITION_Customize.UI_Loaded();
                                        this.PerKey_UI_Lock();
                                    }
                                    else
                                    {
                                        // The style byte comes from this device's own mapping.
                                        byte style = Multimedia.Device_VERSA_WIRELESS_MLG_EDITION.SwitchItemToStyle((byte)this.CurrentStyleIndex);
                                        if (deviceDataIndex.Equals(-1))
                                        {
                                            Multimedia.Device_VERSA_WIRELESS_MLG_EDITION.GetStyle(style);
                                        }
                                        else
                                        {
                                            styleDataIndex = this.profileFunction.profile.ProfileData[this.CurrentProfileIndex - 1].DeviceData[deviceDataIndex].StyleData.FindIndex((StyleSetting x) => x.StyleIndex.Equals(this.CurrentStyleIndex));
                                            if (styleDataIndex.Equals(-1))
                                            {
                                                Multimedia.Device_VERSA_WIRELESS_MLG_EDITION.GetStyle(style);
                                            }
                                            else
                                            {
                                                this.profileFunction.LoadProfileData(this.CurrentPartIndex, this.CurrentProfileIndex - 1, deviceDataIndex, styleDataIndex);
                                                Multimedia.Device_VERSA_WIRELESS_MLG_EDITION.GetProfileStyle(this.CurrentPartIndex, style);
                                            }
                                        }
                                        Multimedia.Device_VERSA_WIRELESS_MLG_EDITION.SetInitStyle(style);
                                        this.bVERSA_WIRELESS_MLG_EDITION_RGB = true;
                                        this.PerKey_UI_Lock();
                                    }
                                }
                                // Profile data if the style is stored, otherwise this device's
                                // loader unless bRdbProfileLoadFlag is set.
                                if (deviceDataIndex.Equals(-1))
                                {
                                    if (!this.bRdbProfileLoadFlag)
                                    {
                                        Multimedia.VERSA_WIRELESS_MLG_EDITION_LoadDataFromProfile2(this.CurrentStyleIndex);
                                    }
                                }
                                else
                                {
                                    styleDataIndex = this.profileFunction.profile.ProfileData[this.CurrentProfileIndex - 1].DeviceData[deviceDataIndex].StyleData.FindIndex((StyleSetting x) => x.StyleIndex.Equals(this.CurrentStyleIndex));
                                    if (styleDataIndex.Equals(-1))
                                    {
                                        if (!this.bRdbProfileLoadFlag)
                                        {
                                            Multimedia.VERSA_WIRELESS_MLG_EDITION_LoadDataFromProfile2(this.CurrentStyleIndex);
                                        }
                                    }
                                    else
                                    {
                                        this.profileFunction.LoadProfileData(this.CurrentPartIndex, this.CurrentProfileIndex - 1, deviceDataIndex, styleDataIndex);
                                    }
                                }
                                this.IsTextChangeEvent = true;
                                this.ColorPalette.Text_ColorR.Text = MainData.List_PartItem[this.CurrentPartIndex].RGBValue[0].ToString();
                                this.ColorPalette.Text_ColorG.Text = MainData.List_PartItem[this.CurrentPartIndex].RGBValue[1].ToString();
                                this.ColorPalette.Text_ColorB.Text = MainData.List_PartItem[this.CurrentPartIndex].RGBValue[2].ToString();
                                this.IsTextChangeEvent = false;
                                if (MainData.List_PartItem[this.CurrentPartIndex].Brightness[1] > 0)
                                {
                                    this.Slider_Brightness.SetFeedBackValue(MainData.List_PartItem[this.CurrentPartIndex].Brightness[1]);
                                }
                                else
                                {
                                    this.Slider_Brightness.SetFeedBackValue(1);
                                }
                                if (MainData.List_PartItem[this.CurrentPartIndex].Speed[1] > 0)
                                {
                                    this.Slider_Speed.SetFeedBackValue(MainData.List_PartItem[this.CurrentPartIndex].Speed[1]);
                                }
                                else
                                {
                                    this.Slider_Speed.SetFeedBackValue(1);
                                }
                                this.Slider_FadeOut.SetFeedBackValue(Multimedia.VERSA_WIRELESS_MLG_EDITION_Fadeout);
                                if (MainData.List_PartItem[this.CurrentPartIndex].RGBMode)
                                {
                                    this.ColorPalette.RainbowColor.IsChecked = new bool?(true);
                                }
                                int currentStyleIndex = this.CurrentStyleIndex;
                                if (currentStyleIndex != 4)
                                {
                                    if (currentStyleIndex == 7)
                                    {
                                        this.cmbDirection.Items.Clear();
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelRightToLeft") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelLeftToRight") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelLeftRightToMid") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelTopToBottom") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelBottomToTop") as string);
                                    }
                                }
                                else
                                {
                                    this.cmbDirection.Items.Clear();
                                    this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelLeftToRight") as string);
                                    this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelRightToLeft") as string);
                                    this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelTopToBottom") as string);
                                    this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelBottomToTop") as string);
                                }
                                // Restores VERSA_WIRELESS_MLG_EDITION_Direction.
                                this.cmbDirection.SelectedIndex = Multimedia.VERSA_WIRELESS_MLG_EDITION_Direction;
                            }
                            else if (MainData.List_PartItem[this.CurrentPartIndex].MainDevice == Class_VERSA_WIRELESS_MLG_EDITION.DeviceID)
                            {
                                // Non-sync: values shown only when CheckProfile returns true; the
                                // first direction is selected.
                                if (this.profileFunction.CheckProfile(Class_VERSA_WIRELESS_MLG_EDITION.DeviceID, false))
                                {
                                    this.IsTextChangeEvent = true;
                                    this.ColorPalette.Text_ColorR.Text = MainData.List_PartItem[this.CurrentPartIndex].RGBValue[0].ToString();
                                    this.ColorPalette.Text_ColorG.Text = MainData.List_PartItem[this.CurrentPartIndex].RGBValue[1].ToString();
                                    this.ColorPalette.Text_ColorB.Text = MainData.List_PartItem[this.CurrentPartIndex].RGBValue[2].ToString();
                                    this.IsTextChangeEvent = false;
                                    if (MainData.List_PartItem[this.CurrentPartIndex].Brightness[1] > 0)
                                    {
                                        this.Slider_Brightness.SetFeedBackValue(MainData.List_PartItem[this.CurrentPartIndex].Brightness[1]);
                                    }
                                    else
                                    {
                                        this.Slider_Brightness.SetFeedBackValue(1);
                                    }
                                    if (MainData.List_PartItem[this.CurrentPartIndex].Speed[1] > 0)
                                    {
                                        this.Slider_Speed.SetFeedBackValue(MainData.List_PartItem[this.CurrentPartIndex].Speed[1]);
                                    }
                                    else
                                    {
                                        this.Slider_Speed.SetFeedBackValue(1);
                                    }
                                    this.Slider_FadeOut.SetFeedBackValue(Multimedia.VERSA_WIRELESS_MLG_EDITION_Fadeout);
                                    if (MainData.List_PartItem[this.CurrentPartIndex].RGBMode)
                                    {
                                        this.ColorPalette.RainbowColor.IsChecked = new bool?(true);
                                    }
                                }
                                int currentStyleIndex = this.CurrentStyleIndex;
                                if (currentStyleIndex != 4)
                                {
                                    if (currentStyleIndex == 7)
                                    {
                                        this.cmbDirection.Items.Clear();
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelRightToLeft") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelLeftToRight") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelLeftRightToMid") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelUpToDown") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelDownToUp") as string);
                                    }
                                }
                                else
                                {
                                    this.cmbDirection.Items.Clear();
                                    this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelLeftToRight") as string);
                                    this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelRightToLeft") as string);
                                    this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelUpToDown") as string);
                                    this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelDownToUp") as string);
                                }
                                this.cmbDirection.SelectedIndex = 0;
                            }
                            // MainDevice 0D2E gets direction lists for styles 4 to 7. This runs
                            // whatever the sync flag or LEDEffect is.
                            if (this.CurrentPartIndex >= 0 && MainData.List_PartItem[this.CurrentPartIndex].MainDevice == "VID_0DB0&PID_0D2E")
                            {
                                int currentStyleIndex = this.CurrentStyleIndex;
                                switch (currentStyleIndex)
                                {
                                    case 4:
                                        this.cmbDirection.Items.Clear();
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelRightToLeft") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelLeftToRight") as string);
                                        break;
                                    case 5:
                                        this.cmbDirection.Items.Clear();
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelCounterclockwise") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelClockwise") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelBackAndForth") as string);
                                        break;
                                    case 6:
                                        this.cmbDirection.Items.Clear();
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelLeftToRight") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelRightToLeft") as string);
                                        break;
                                    case 7:
                                        this.cmbDirection.Items.Clear();
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelDiffusion") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelConvergence") as string);
                                        break;
                                }
                                // GM20E_Direction is restored only if it fits the new list: a
                                // stored 2 with style 4's two entries falls back to 0.
                                if (this.cmbDirection.Items.Count > Multimedia.GM20E_Direction)
                                {
                                    this.cmbDirection.SelectedIndex = Multimedia.GM20E_Direction;
                                }
                                else
                                {
                                    this.cmbDirection.SelectedIndex = 0;
                                }
                            }
                            // GK50LP sync path (IsSyncGk50LP with LEDEffect). It runs the fallback
                            // loader, fills values, sets fade-out plus one and rainbow, and builds
                            // direction lists for styles 4 to 9.
                            if (this.CurrentPartIndex >= 0 && this.IsSyncGk50LP && MainData.List_PartItem[this.CurrentPartIndex].MainDevice == "VID_0DB0&PID_0B5A" && MainData.List_PartItem[this.CurrentPartIndex].LEDEffect)
                            {
                                if (!this.profileFunction.CheckProfile("VID_0DB0&PID_0B5A", false))
                                {
                                    Multimedia.GK50LP_LoadDataFromProfile2(this.CurrentStyleIndex);
                                }
                                this.IsTextChangeEvent = true;
                                this.ColorPalette.Text_ColorR.Text = MainData.List_PartItem[this.CurrentPartIndex].RGBValue[0].ToString();
                                this.ColorPalette.Text_ColorG.Text = MainData.List_PartItem[this.CurrentPartIndex].RGBValue[1].ToString();
                                this.ColorPalette.Text_ColorB.Text = MainData.List_PartItem[this.CurrentPartIndex].RGBValue[2].ToString();
                                this.IsTextChangeEvent = false;
                                if (MainData.List_PartItem[this.CurrentPartIndex].Brightness[1] > 0)
                                {
                                    this.Slider_Brightness.SetFeedBackValue(MainData.List_PartItem[this.CurrentPartIndex].Brightness[1]);
                                }
                                else
                                {
                                    this.Slider_Brightness.SetFeedBackValue(1);
                                }
                                if (MainData.List_PartItem[this.CurrentPartIndex].Speed[1] > 0)
                                {
                                    this.Slider_Speed.SetFeedBackValue(MainData.List_PartItem[this.CurrentPartIndex].Speed[1]);
                                }
                                else
                                {
                                    this.Slider_Speed.SetFeedBackValue(1);
                                }
                                // The slider receives the stored fade-out plus one: a stored 0 is
                                // passed as 1 and a stored 3 as 4.
                                this.Slider_FadeOut.SetFeedBackValue(Multimedia.GK50LP_Fadeout + 1);
                                if (MainData.List_PartItem[this.CurrentPartIndex].RGBMode)
                                {
                                    this.ColorPalette.RainbowColor.IsChecked = new bool?(true);
                                }
                                int currentStyleIndex = this.CurrentStyleIndex;
                                // Style 4 gets four-way directions, 5 five including rotations, 6
                                // rotations with follow variants, 7 and 8 share
                                // diffusion/convergence, and 9 gets zone or per-key.
                                switch (currentStyleIndex)
                                {
                                    case 4:
                                        this.cmbDirection.Items.Clear();
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelLeftToRight") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelRightToLeft") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelUpToDown") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelDownToUp") as string);
                                        break;
                                    case 5:
                                        this.cmbDirection.Items.Clear();
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelLeftToRight") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelRightToLeft") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelLeftRightToMid") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelClockwise") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelCounterclockwise") as string);
                                        break;
                                    case 6:
                                        this.cmbDirection.Items.Clear();
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelClockwise") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelCounterclockwise") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelFollowClockwise") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelFollowCounterclockwise") as string);
                                        break;
                                    case 7:
                                    case 8:
                                        this.cmbDirection.Items.Clear();
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelDiffusion") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelConvergence") as string);
                                        break;
                                    case 9:
                                        this.cmbDirection.Items.Clear();
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelZone") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelPer-Key") as string);
                                        break;
                                }
                                // Restores GK50LP_Direction.
                                this.cmbDirection.SelectedIndex = Multimedia.GK50LP_Direction;
                            }
                            else if (MainData.List_PartItem[this.CurrentPartIndex].MainDevice == "VID_0DB0&PID_0B5A")
                            {
                                // Non-sync GK50LP: values, fade-out plus one and rainbow are shown
                                // only when CheckProfile returns true.
                                if (this.profileFunction.CheckProfile("VID_0DB0&PID_0B5A", false))
                                {
                                    this.IsTextChangeEvent = true;
                                    this.ColorPalette.Text_ColorR.Text = MainData.List_PartItem[this.CurrentPartIndex].RGBValue[0].ToString();
                                    this.ColorPalette.Text_ColorG.Text = MainData.List_PartItem[this.CurrentPartIndex].RGBValue[1].ToString();
                                    this.ColorPalette.Text_ColorB.Text = MainData.List_PartItem[this.CurrentPartIndex].RGBValue[2].ToString();
                                    this.IsTextChangeEvent = false;
                                    if (MainData.List_PartItem[this.CurrentPartIndex].Brightness[1] > 0)
                                    {
                                        this.Slider_Brightness.SetFeedBackValue(MainData.List_PartItem[this.CurrentPartIndex].Brightness[1]);
                                    }
                                    else
                                    {
                                        this.Slider_Brightness.SetFeedBackValue(1);
                                    }
                                    if (MainData.List_PartItem[this.CurrentPartIndex].Speed[1] > 0)
                                    {
                                        this.Slider_Speed.SetFeedBackValue(MainData.List_PartItem[this.CurrentPartIndex].Speed[1]);
                                    }
                                    else
                                    {
                                        this.Slider_Speed.SetFeedBackValue(1);
                                    }
                                    this.Slider_FadeOut.SetFeedBackValue(Multimedia.GK50LP_Fadeout + 1);
                                    if (MainData.List_PartItem[this.CurrentPartIndex].RGBMode)
                                    {
                                        this.ColorPalette.RainbowColor.IsChecked = new bool?(true);
                                    }
                                }
                                int currentStyleIndex = this.CurrentStyleIndex;
                                // Same style-to-direction table as the sync path.
                                switch (currentStyleIndex)
                                {
                                    case 4:
                                        this.cmbDirection.Items.Clear();
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelLeftToRight") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelRightToLeft") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelUpToDown") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelDownToUp") as string);
                                        break;
                                    case 5:
                                        this.cmbDirection.Items.Clear();
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelLeftToRight") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelRightToLeft") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelLeftRightToMid") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelClockwise") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelCounterclockwise") as string);
                                        break;
                                    case 6:
                                        this.cmbDirection.Items.Clear();
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelClockwise") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelCounterclockwise") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelFollowClockwise") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelFollowCounterclockwise") as string);
                                        break;
                                    case 7:
                                    case 8:
                                        this.cmbDirection.Items.Clear();
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelDiffusion") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelConvergence") as string);
                                        break;
                                    case 9:
                                        this.cmbDirection.Items.Clear();
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelZone") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelPer-Key") as string);
                                        break;
                                }
                                // The first entry is selected here instead of the remembered
                                // direction.
                                this.cmbDirection.SelectedIndex = 0;
                            }
                            // GK41 sync path. Top parts get color, sliders, fade-out plus one,
                            // rainbow set on or off, and a direction list; Side parts get the
                            // ColorPalette2 radio and the sliders.
                            if (this.CurrentPartIndex >= 0 && this.IsSyncGk41 && MainData.List_PartItem[this.CurrentPartIndex].MainDevice == "VID_0DB0&PID_0B41" && MainData.List_PartItem[this.CurrentPartIndex].LEDEffect)
                            {
                                // The profile key is MainDevice plus "_" plus ShowName, so each
                                // named part of this device has its own profile entry.
                                if (!this.profileFunction.CheckProfile("VID_0DB0&PID_0B41_" + MainData.List_PartItem[this.CurrentPartIndex].ShowName, false))
                                {
                                    Multimedia.GK41_LoadDataFromProfile2(this.CurrentStyleIndex);
                                }
                                // Only names containing "Top" take the full path. A name
                                // containing neither Top nor Side gets nothing beyond the loader
                                // call.
                                if (MainData.List_PartItem[this.CurrentPartIndex].ShowName.Contains("Top"))
                                {
                                    this.IsTextChangeEvent = true;
                                    this.ColorPalette.Text_ColorR.Text = MainData.List_PartItem[this.CurrentPartIndex].RGBValue[0].ToString();
                                    this.ColorPalette.Text_ColorG.Text = MainData.List_PartItem[this.CurrentPartIndex].RGBValue[1].ToString();
                                    this.ColorPalette.Text_ColorB.Text = MainData.List_PartItem[this.CurrentPartIndex].RGBValue[2].ToString();
                                    this.IsTextChangeEvent = false;
                                    if (MainData.List_PartItem[this.CurrentPartIndex].Brightness[1] > 0)
                                    {
                                        this.Slider_Brightness.SetFeedBackValue(MainData.List_PartItem[this.CurrentPartIndex].Brightness[1]);
                                    }
                                    else
                                    {
                                        this.Slider_Brightness.SetFeedBackValue(1);
                                    }
                                    if (MainData.List_PartItem[this.CurrentPartIndex].Speed[1] > 0)
                                    {
                                        this.Slider_Speed.SetFeedBackValue(MainData.List_PartItem[this.CurrentPartIndex].Speed[1]);
                                    }
                                    else
                                    {
                                        this.Slider_Speed.SetFeedBackValue(1);
                                    }
                                    this.Slider_FadeOut.SetFeedBackValue(Multimedia.GK41_Fadeout + 1);
                                    // Unlike most blocks, rainbow is set both ways here, so the
                                    // part's RGBMode always decides it.
                                    if (MainData.List_PartItem[this.CurrentPartIndex].RGBMode)
                                    {
                                        this.ColorPalette.RainbowColor.IsChecked = new bool?(true);
                                    }
                                    else
                                    {
                                        this.ColorPalette.RainbowColor.IsChecked = new bool?(false);
                                    }
                                    // The direction list is chosen from the part's EnumStyle, not
                                    // from the combo index. Beat and unlisted styles keep the
                                    // previous list.
                                    EnumStyle enumStyle = MainData.List_PartItem[this.CurrentPartIndex].Style[this.CurrentStyleIndex];
                                    switch (enumStyle)
                                    {
                                        case EnumStyle.Wave:
                                            this.cmbDirection.Items.Clear();
                                            this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelLeftToRight") as string);
                                            this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelRightToLeft") as string);
                                            this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelUpToDown") as string);
                                            this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelDownToUp") as string);
                                            break;
                                        case EnumStyle.Radar:
                                            this.cmbDirection.Items.Clear();
                                            this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelLeftToRight") as string);
                                            this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelRightToLeft") as string);
                                            this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelLeftRightToMid") as string);
                                            this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelClockwise") as string);
                                            this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelCounterclockwise") as string);
                                            break;
                                        case EnumStyle.Whirlpool:
                                            this.cmbDirection.Items.Clear();
                                            this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelClockwise") as string);
                                            this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelCounterclockwise") as string);
                                            this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelFollowClockwise") as string);
                                            this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelFollowCounterclockwise") as string);
                                            break;
                                        case EnumStyle.Horizon:
                                        case EnumStyle.Ripple:
                                            this.cmbDirection.Items.Clear();
                                            this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelDiffusion") as string);
                                            this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelConvergence") as string);
                                            break;
                                        case EnumStyle.Reactive:
                                            this.cmbDirection.Items.Clear();
                                            this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelZone") as string);
                                            this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelPer-Key") as string);
                                            break;
                                        case EnumStyle.Beat:
                                            break;
                                    }
                                    // Restores GK41_Direction.
                                    this.cmbDirection.SelectedIndex = Multimedia.GK41_Direction;
                                }
                                else
                                {
                                    // A Side part ticks the child at position CurrentSideColor in
                                    // ColorPalette2's Canvas_C8_GK41. That child must be a
                                    // RadioButton, or the cast gives null.
                                    if (MainData.List_PartItem[this.CurrentPartIndex].ShowName.Contains("Side"))
                                    {
                                        (this.ColorPalette2.Canvas_C8_GK41.Children[(int)Multimedia.Device_GK41.CurrentSideColor] as RadioButton).IsChecked = new bool?(true);
                                        if (MainData.List_PartItem[this.CurrentPartIndex].Brightness[1] > 0)
                                        {
                                            this.Slider_Brightness.SetFeedBackValue(MainData.List_PartItem[this.CurrentPartIndex].Brightness[1]);
                                        }
                                        else
                                        {
                                            this.Slider_Brightness.SetFeedBackValue(1);
                                        }
                                        if (MainData.List_PartItem[this.CurrentPartIndex].Speed[1] > 0)
                                        {
                                            this.Slider_Speed.SetFeedBackValue(MainData.List_PartItem[this.CurrentPartIndex].Speed[1]);
                                        }
                                        else
                                        {
                                            this.Slider_Speed.SetFeedBackValue(1);
                                        }
                                    }
                                }
                            }
                            else if (MainData.List_PartItem[this.CurrentPartIndex].MainDevice == "VID_0DB0&PID_0B41")
                            {
                                // Non-sync GK41 runs its loader whenever bRdbProfileLoadFlag is
                                // off, even if a profile entry exists.
                                if (!this.bRdbProfileLoadFlag)
                                {
                                    Multimedia.GK41_LoadDataFromProfile2(this.CurrentStyleIndex);
                                }
                                // Values, fade-out plus one and rainbow are shown only when
                                // CheckProfile with the part-specific key returns true.
                                if (this.profileFunction.CheckProfile("VID_0DB0&PID_0B41_" + MainData.List_PartItem[this.CurrentPartIndex].ShowName, false))
                                {
                                    this.IsTextChangeEvent = true;
                                    this.ColorPalette.Text_ColorR.Text = MainData.List_PartItem[this.CurrentPartIndex].RGBValue[0].ToString();
                                    this.ColorPalette.Text_ColorG.Text = MainData.List_PartItem[this.CurrentPartIndex].RGBValue[1].ToString();
                                    this.ColorPalette.Text_ColorB.Text = MainData.List_PartItem[this.CurrentPartIndex].RGBValue[2].ToString();
                                    this.IsTextChangeEvent = false;
                                    if (MainData.List_PartItem[this.CurrentPartIndex].Brightness[1] > 0)
                                    {
                                        this.Slider_Brightness.SetFeedBackValue(MainData.List_PartItem[this.CurrentPartIndex].Brightness[1]);
                                    }
                                    else
                                    {
                                        this.Slider_Brightness.SetFeedBackValue(1);
                                    }
                                    if (MainData.List_PartItem[this.CurrentPartIndex].Speed[1] > 0)
                                    {
                                        this.Slider_Speed.SetFeedBackValue(MainData.List_PartItem[this.CurrentPartIndex].Speed[1]);
                                    }
                                    else
                                    {
                                        this.Slider_Speed.SetFeedBackValue(1);
                                    }
                                    this.Slider_FadeOut.SetFeedBackValue(Multimedia.GK41_Fadeout + 1);
                                    if (MainData.List_PartItem[this.CurrentPartIndex].RGBMode)
                                    {
                                        this.ColorPalette.RainbowColor.IsChecked = new bool?(true);
                                    }
                                }
                                // Top parts build their list from EnumStyle and restore
                                // GK41_Direction instead of resetting it to 0.
                                if (MainData.List_PartItem[this.CurrentPartIndex].ShowName.Contains("Top"))
                                {
                                    EnumStyle enumStyle = MainData.List_PartItem[this.CurrentPartIndex].Style[this.CurrentStyleIndex];
                                    switch (enumStyle)
                                    {
                                        case EnumStyle.Wave:
                                            this.cmbDirection.Items.Clear();
                                            this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelLeftToRight") as string);
                                            this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelRightToLeft") as string);
                                            this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelUpToDown") as string);
                                            this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelDownToUp") as string);
                                            break;
                                        case EnumStyle.Radar:
                                            this.cmbDirection.Items.Clear();
                                            this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelLeftToRight") as string);
                                            this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelRightToLeft") as string);
                                            this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelLeftRightToMid") as string);
                                            this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelClockwise") as string);
                                            this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelCounterclockwise") as string);
                                            break;
                                        case EnumStyle.Whirlpool:
                                            this.cmbDirection.Items.Clear();
                                            this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelClockwise") as string);
                                            this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelCounterclockwise") as string);
                                            this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelFollowClockwise") as string);
                                            this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelFollowCounterclockwise") as string);
                                            break;
                                        case EnumStyle.Horizon:
                                        case EnumStyle.Ripple:
                                            this.cmbDirection.Items.Clear();
                                            this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelDiffusion") as string);
                                            this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelConvergence") as string);
                                            break;
                                        case EnumStyle.Reactive:
                                            this.cmbDirection.Items.Clear();
                                            this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelZone") as string);
                                            this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelPer-Key") as string);
                                            break;
                                        case EnumStyle.Beat:
                                            break;
                                    }
                                    this.cmbDirection.SelectedIndex = Multimedia.GK41_Direction;
                                }
                                else if (MainData.List_PartItem[this.CurrentPartIndex].ShowName.Contains("Side"))
                                {
                                    (this.ColorPalette2.Canvas_C8_GK41.Children[(int)Multimedia.Device_GK41.CurrentSideColor] as RadioButton).IsChecked = new bool?(true);
                                }
                            }
                            // GK41Lite path for MainDevice 0B4A under IsSyncGk41Lite. The loader
                            // also receives the device id.
                            if (this.CurrentPartIndex >= 0 && this.IsSyncGk41Lite && MainData.List_PartItem[this.CurrentPartIndex].MainDevice == "VID_0DB0&PID_0B4A" && MainData.List_PartItem[this.CurrentPartIndex].LEDEffect)
                            {
                                if (!this.profileFunction.CheckProfile("VID_0DB0&PID_0B4A", false))
                                {
                                    Multimedia.GK41Lite_LoadDataFromProfile2(this.CurrentStyleIndex, "VID_0DB0&PID_0B4A");
                                }
                                this.IsTextChangeEvent = true;
                                // The text boxes get fixed 255 values instead of the part's stored
                                // RGB.
                                this.ColorPalette.Text_ColorR.Text = "255";
                                this.ColorPalette.Text_ColorG.Text = "255";
                                this.ColorPalette.Text_ColorB.Text = "255";
                                this.IsTextChangeEvent = false;
                                if (MainData.List_PartItem[this.CurrentPartIndex].Brightness[1] > 0)
                                {
                                    this.Slider_Brightness.SetFeedBackValue(MainData.List_PartItem[this.CurrentPartIndex].Brightness[1]);
                                }
                                else
                                {
                                    this.Slider_Brightness.SetFeedBackValue(1);
                                }
                                if (MainData.List_PartItem[this.CurrentPartIndex].Speed[1] > 0)
                                {
                                    this.Slider_Speed.SetFeedBackValue(MainData.List_PartItem[this.CurrentPartIndex].Speed[1]);
                                }
                                else
                                {
                                    this.Slider_Speed.SetFeedBackValue(1);
                                }
                                // The slider receives GK41Lite fade-out plus one.
                                this.Slider_FadeOut.SetFeedBackValue(Multimedia.GK41Lite_Fadeout + 1);
                                if (MainData.List_PartItem[this.CurrentPartIndex].RGBMode)
                                {
                                    this.ColorPalette.RainbowColor.IsChecked = new bool?(true);
                                }
                                else
                                {
                                    this.ColorPalette.RainbowColor.IsChecked = new bool?(false);
                                }
                                // Directions chosen by EnumStyle, as for GK41; Beat keeps the
                                // previous list.
                                EnumStyle enumStyle = MainData.List_PartItem[this.CurrentPartIndex].Style[this.CurrentStyleIndex];
                                switch (enumStyle)
                                {
                                    case EnumStyle.Wave:
                                        this.cmbDirection.Items.Clear();
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelLeftToRight") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelRightToLeft") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelUpToDown") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelDownToUp") as string);
                                        break;
                                    case EnumStyle.Radar:
                                        this.cmbDirection.Items.Clear();
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelLeftToRight") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelRightToLeft") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelLeftRightToMid") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelClockwise") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelCounterclockwise") as string);
                                        break;
                                    case EnumStyle.Whirlpool:
                                        this.cmbDirection.Items.Clear();
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelClockwise") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelCounterclockwise") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelFollowClockwise") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelFollowCounterclockwise") as string);
                                        break;
                                    case EnumStyle.Horizon:
                                    case EnumStyle.Ripple:
                                        this.cmbDirection.Items.Clear();
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelDiffusion") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelConvergence") as string);
                                        break;
                                    case EnumStyle.Reactive:
                                        this.cmbDirection.Items.Clear();
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelZone") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelPer-Key") as string);
                                        break;
                                    case EnumStyle.Beat:
                                        break;
                                }
                                // Restores GK41Lite_Direction, which 3C16 shares.
                                this.cmbDirection.SelectedIndex = Multimedia.GK41Lite_Direction;
                            }
                            else if (MainData.List_PartItem[this.CurrentPartIndex].MainDevice == "VID_0DB0&PID_0B4A")
                            {
                                // Without sync, only brightness, speed and fade-out are shown, and
                                // only after CheckProfile returns true.
                                if (this.profileFunction.CheckProfile("VID_0DB0&PID_0B4A", false))
                                {
                                    if (MainData.List_PartItem[this.CurrentPartIndex].Brightness[1] > 0)
                                    {
                                        this.Slider_Brightness.SetFeedBackValue(MainData.List_PartItem[this.CurrentPartIndex].Brightness[1]);
                                    }
                                    else
                                    {
                                        this.Slider_Brightness.SetFeedBackValue(1);
                                    }
                                    if (MainData.List_PartItem[this.CurrentPartIndex].Speed[1] > 0)
                                    {
                                        this.Slider_Speed.SetFeedBackValue(MainData.List_PartItem[this.CurrentPartIndex].Speed[1]);
                                    }
                                    else
                                    {
                                        this.Slider_Speed.SetFeedBackValue(1);
                                    }
                                    this.Slider_FadeOut.SetFeedBackValue(Multimedia.GK41Lite_Fadeout + 1);
                                }
                                // The direction list is built from EnumStyle even without sync.
                                EnumStyle enumStyle = MainData.List_PartItem[this.CurrentPartIndex].Style[this.CurrentStyleIndex];
                                switch (enumStyle)
                                {
                                    case EnumStyle.Wave:
                                        this.cmbDirection.Items.Clear();
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelLeftToRight") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelRightToLeft") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelUpToDown") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelDownToUp") as string);
                                        break;
                                    case EnumStyle.Radar:
                                        this.cmbDirection.Items.Clear();
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelLeftToRight") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelRightToLeft") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelLeftRightToMid") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelClockwise") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelCounterclockwise") as string);
                                        break;
                                    case EnumStyle.Whirlpool:
                                        this.cmbDirection.Items.Clear();
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelClockwise") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelCounterclockwise") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelFollowClockwise") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelFollowCounterclockwise") as string);
                                        break;
                                    case EnumStyle.Horizon:
                                    case EnumStyle.Ripple:
                                        this.cmbDirection.Items.Clear();
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelDiffusion") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelConvergence") as string);
                                        break;
                                    case EnumStyle.Reactive:
                                        this.cmbDirection.Items.Clear();
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelZone") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelPer-Key") as string);
                                        break;
                                    case EnumStyle.Beat:
                                        break;
                                }
                                // Even without sync, the shared GK41Lite_Direction is restored
                                // rather than reset.
                                this.cmbDirection.SelectedIndex = Multimedia.GK41Lite_Direction;
                            }
                            // MainDevice 3C16 uses the same IsSyncGk41Lite flag, loader, fade-out
                            // and direction field as 0B4A, and passes its own id to the loader and
                            // to CheckProfile.
                            if (this.CurrentPartIndex >= 0 && this.IsSyncGk41Lite && MainData.List_PartItem[this.CurrentPartIndex].MainDevice == "VID_0DB0&PID_3C16" && MainData.List_PartItem[this.CurrentPartIndex].LEDEffect)
                            {
                                if (!this.profileFunction.CheckProfile("VID_0DB0&PID_3C16", false))
                                {
                                    Multimedia.GK41Lite_LoadDataFromProfile2(this.CurrentStyleIndex, "VID_0DB0&PID_3C16");
                                }
                                this.IsTextChangeEvent = true;
                                // Same fixed 255 text values as 0B4A.
                                this.ColorPalette.Text_ColorR.Text = "255";
                                this.ColorPalette.Text_ColorG.Text = "255";
                                this.ColorPalette.Text_ColorB.Text = "255";
                                this.IsTextChangeEvent = false;
                                if (MainData.List_PartItem[this.CurrentPartIndex].Brightness[1] > 0)
                                {
                                    this.Slider_Brightness.SetFeedBackValue(MainData.List_PartItem[this.CurrentPartIndex].Brightness[1]);
                                }
                                else
                                {
                                    this.Slider_Brightness.SetFeedBackValue(1);
                                }
                                if (MainData.List_PartItem[this.CurrentPartIndex].Speed[1] > 0)
                                {
                                    this.Slider_Speed.SetFeedBackValue(MainData.List_PartItem[this.CurrentPartIndex].Speed[1]);
                                }
                                else
                                {
                                    this.Slider_Speed.SetFeedBackValue(1);
                                }
                                // Shared GK41Lite fade-out, plus one.
                                this.Slider_FadeOut.SetFeedBackValue(Multimedia.GK41Lite_Fadeout + 1);
                                if (MainData.List_PartItem[this.CurrentPartIndex].RGBMode)
                                {
                                    this.ColorPalette.RainbowColor.IsChecked = new bool?(true);
                                }
                                else
                                {
                                    this.ColorPalette.RainbowColor.IsChecked = new bool?(false);
                                }
                                // Same EnumStyle table as 0B4A.
                                EnumStyle enumStyle = MainData.List_PartItem[this.CurrentPartIndex].Style[this.CurrentStyleIndex];
                                switch (enumStyle)
                                {
                                    case EnumStyle.Wave:
                                        this.cmbDirection.Items.Clear();
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelLeftToRight") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelRightToLeft") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelUpToDown") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelDownToUp") as string);
                                        break;
                                    case EnumStyle.Radar:
                                        this.cmbDirection.Items.Clear();
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelLeftToRight") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelRightToLeft") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelLeftRightToMid") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelClockwise") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelCounterclockwise") as string);
                                        break;
                                    case EnumStyle.Whirlpool:
                                        this.cmbDirection.Items.Clear();
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelClockwise") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelCounterclockwise") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelFollowClockwise") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelFollowCounterclockwise") as string);
                                        break;
                                    case EnumStyle.Horizon:
                                    case EnumStyle.Ripple:
                                        this.cmbDirection.Items.Clear();
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelDiffusion") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelConvergence") as string);
                                        break;
                                    case EnumStyle.Reactive:
                                        this.cmbDirection.Items.Clear();
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelZone") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelPer-Key") as string);
                                        break;
                                    case EnumStyle.Beat:
                                        break;
                                }
                                // Restores the shared GK41Lite_Direction.
                                this.cmbDirection.SelectedIndex = Multimedia.GK41Lite_Direction;
                            }
                            else if (MainData.List_PartItem[this.CurrentPartIndex].MainDevice == "VID_0DB0&PID_3C16")
                            {
                                // Non-sync 3C16: sliders and fade-out only, after CheckProfile
                                // returns true.
                                if (this.profileFunction.CheckProfile("VID_0DB0&PID_3C16", false))
                                {
                                    if (MainData.List_PartItem[this.CurrentPartIndex].Brightness[1] > 0)
                                    {
                                        this.Slider_Brightness.SetFeedBackValue(MainData.List_PartItem[this.CurrentPartIndex].Brightness[1]);
                                    }
                                    else
                                    {
                                        this.Slider_Brightness.SetFeedBackValue(1);
                                    }
                                    if (MainData.List_PartItem[this.CurrentPartIndex].Speed[1] > 0)
                                    {
                                        this.Slider_Speed.SetFeedBackValue(MainData.List_PartItem[this.CurrentPartIndex].Speed[1]);
                                    }
                                    else
                                    {
                                        this.Slider_Speed.SetFeedBackValue(1);
                                    }
                                    this.Slider_FadeOut.SetFeedBackValue(Multimedia.GK41Lite_Fadeout + 1);
                                }
                                // The list is still built from EnumStyle.
                                EnumStyle enumStyle = MainData.List_PartItem[this.CurrentPartIndex].Style[this.CurrentStyleIndex];
                                switch (enumStyle)
                                {
                                    case EnumStyle.Wave:
                                        this.cmbDirection.Items.Clear();
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelLeftToRight") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelRightToLeft") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelUpToDown") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelDownToUp") as string);
                                        break;
                                    case EnumStyle.Radar:
                                        this.cmbDirection.Items.Clear();
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelLeftToRight") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelRightToLeft") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelLeftRightToMid") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelClockwise") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelCounterclockwise") as string);
                                        break;
                                    case EnumStyle.Whirlpool:
                                        this.cmbDirection.Items.Clear();
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelClockwise") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelCounterclockwise") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelFollowClockwise") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelFollowCounterclockwise") as string);
                                        break;
                                    case EnumStyle.Horizon:
                                    case EnumStyle.Ripple:
                                        this.cmbDirection.Items.Clear();
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelDiffusion") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelConvergence") as string);
                                        break;
                                    case EnumStyle.Reactive:
                                        this.cmbDirection.Items.Clear();
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelZone") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelPer-Key") as string);
                                        break;
                                    case EnumStyle.Beat:
                                        break;
                                }
                                // Restores GK41Lite_Direction here too.
                                this.cmbDirection.SelectedIndex = Multimedia.GK41Lite_Direction;
                            }
                            // GK50E sync path. It has the same shape and direction table as
                            // GK50LP, with its own flag, loader, fade-out and direction field.
                            if (this.CurrentPartIndex >= 0 && this.IsSyncGk50E && MainData.List_PartItem[this.CurrentPartIndex].MainDevice == "VID_0DB0&PID_0B5B" && MainData.List_PartItem[this.CurrentPartIndex].LEDEffect)
                            {
                                if (!this.profileFunction.CheckProfile("VID_0DB0&PID_0B5B", false))
                                {
                                    Multimedia.GK50E_LoadDataFromProfile2(this.CurrentStyleIndex);
                                }
                                this.IsTextChangeEvent = true;
                                this.ColorPalette.Text_ColorR.Text = MainData.List_PartItem[this.CurrentPartIndex].RGBValue[0].ToString();
                                this.ColorPalette.Text_ColorG.Text = MainData.List_PartItem[this.CurrentPartIndex].RGBValue[1].ToString();
                                this.ColorPalette.Text_ColorB.Text = MainData.List_PartItem[this.CurrentPartIndex].RGBValue[2].ToString();
                                this.IsTextChangeEvent = false;
                                if (MainData.List_PartItem[this.CurrentPartIndex].Brightness[1] > 0)
                                {
                                    this.Slider_Brightness.SetFeedBackValue(MainData.List_PartItem[this.CurrentPartIndex].Brightness[1]);
                                }
                                else
                                {
                                    this.Slider_Brightness.SetFeedBackValue(1);
                                }
                                if (MainData.List_PartItem[this.CurrentPartIndex].Speed[1] > 0)
                                {
                                    this.Slider_Speed.SetFeedBackValue(MainData.List_PartItem[this.CurrentPartIndex].Speed[1]);
                                }
                                else
                                {
                                    this.Slider_Speed.SetFeedBackValue(1);
                                }
                                // GK50E fade-out plus one: stored 2 is passed as 3.
                                this.Slider_FadeOut.SetFeedBackValue(Multimedia.GK50E_Fadeout + 1);
                                if (MainData.List_PartItem[this.CurrentPartIndex].RGBMode)
                                {
                                    this.ColorPalette.RainbowColor.IsChecked = new bool?(true);
                                }
                                int currentStyleIndex = this.CurrentStyleIndex;
                                // Styles 4 to 9 use the same lists as GK50LP; 7 and 8 share one
                                // list.
                                switch (currentStyleIndex)
                                {
                                    case 4:
                                        this.cmbDirection.Items.Clear();
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelLeftToRight") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelRightToLeft") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelUpToDown") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelDownToUp") as string);
                                        break;
                                    case 5:
                                        this.cmbDirection.Items.Clear();
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelLeftToRight") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelRightToLeft") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelLeftRightToMid") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelClockwise") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelCounterclockwise") as string);
                                        break;
                                    case 6:
                                        this.cmbDirection.Items.Clear();
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelClockwise") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelCounterclockwise") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelFollowClockwise") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelFollowCounterclockwise") as string);
                                        break;
                                    case 7:
                                    case 8:
                                        this.cmbDirection.Items.Clear();
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelDiffusion") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelConvergence") as string);
                                        break;
                                    case 9:
                                        this.cmbDirection.Items.Clear();
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelZone") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelPer-Key") as string);
                                        break;
                                }
                                // Restores GK50E_Direction.
                                this.cmbDirection.SelectedIndex = Multimedia.GK50E_Direction;
                            }
                            else if (MainData.List_PartItem[this.CurrentPartIndex].MainDevice == "VID_0DB0&PID_0B5B")
                            {
                                // Non-sync GK50E: values shown only after CheckProfile returns
                                // true.
                                if (this.profileFunction.CheckProfile("VID_0DB0&PID_0B5B", false))
                                {
                                    this.IsTextChangeEvent = true;
                                    this.ColorPalette.Text_ColorR.Text = MainData.List_PartItem[this.CurrentPartIndex].RGBValue[0].ToString();
                                    this.ColorPalette.Text_ColorG.Text = MainData.List_PartItem[this.CurrentPartIndex].RGBValue[1].ToString();
                                    this.ColorPalette.Text_ColorB.Text = MainData.List_PartItem[this.CurrentPartIndex].RGBValue[2].ToString();
                                    this.IsTextChangeEvent = false;
                                    if (MainData.List_PartItem[this.CurrentPartIndex].Brightness[1] > 0)
                                    {
                                        this.Slider_Brightness.SetFeedBackValue(MainData.List_PartItem[this.CurrentPartIndex].Brightness[1]);
                                    }
                                    else
                                    {
                                        this.Slider_Brightness.SetFeedBackValue(1);
                                    }
                                    if (MainData.List_PartItem[this.CurrentPartIndex].Speed[1] > 0)
                                    {
                                        this.Slider_Speed.SetFeedBackValue(MainData.List_PartItem[this.CurrentPartIndex].Speed[1]);
                                    }
                                    else
                                    {
                                        this.Slider_Speed.SetFeedBackValue(1);
                                    }
                                    this.Slider_FadeOut.SetFeedBackValue(Multimedia.GK50E_Fadeout + 1);
                                    if (MainData.List_PartItem[this.CurrentPartIndex].RGBMode)
                                    {
                                        this.ColorPalette.RainbowColor.IsChecked = new bool?(true);
                                    }
                                }
                                int currentStyleIndex = this.CurrentStyleIndex;
                                // Same direction table as the sync path.
                                switch (currentStyleIndex)
                                {
                                    case 4:
                                        this.cmbDirection.Items.Clear();
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelLeftToRight") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelRightToLeft") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelUpToDown") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelDownToUp") as string);
                                        break;
                                    case 5:
                                        this.cmbDirection.Items.Clear();
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelLeftToRight") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelRightToLeft") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelLeftRightToMid") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelClockwise") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelCounterclockwise") as string);
                                        break;
                                    case 6:
                                        this.cmbDirection.Items.Clear();
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelClockwise") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelCounterclockwise") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelFollowClockwise") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelFollowCounterclockwise") as string);
                                        break;
                                    case 7:
                                    case 8:
                                        this.cmbDirection.Items.Clear();
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelDiffusion") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelConvergence") as string);
                                        break;
                                    case 9:
                                        this.cmbDirection.Items.Clear();
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelZone") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelPer-Key") as string);
                                        break;
                                }
                                // The first direction is selected.
                                this.cmbDirection.SelectedIndex = 0;
                            }
                            // GK50LP_TKL sync path, with its own flag, loader, fade-out and
                            // direction field.
                            if (this.CurrentPartIndex >= 0 && this.IsSyncGk50LP_TKL && MainData.List_PartItem[this.CurrentPartIndex].MainDevice == "VID_0DB0&PID_0B5C" && MainData.List_PartItem[this.CurrentPartIndex].LEDEffect)
                            {
                                if (!this.profileFunction.CheckProfile("VID_0DB0&PID_0B5C", false))
                                {
                                    Multimedia.GK50LP_TKL_LoadDataFromProfile2(this.CurrentStyleIndex);
                                }
                                this.IsTextChangeEvent = true;
                                this.ColorPalette.Text_ColorR.Text = MainData.List_PartItem[this.CurrentPartIndex].RGBValue[0].ToString();
                                this.ColorPalette.Text_ColorG.Text = MainData.List_PartItem[this.CurrentPartIndex].RGBValue[1].ToString();
                                this.ColorPalette.Text_ColorB.Text = MainData.List_PartItem[this.CurrentPartIndex].RGBValue[2].ToString();
                                this.IsTextChangeEvent = false;
                                if (MainData.List_PartItem[this.CurrentPartIndex].Brightness[1] > 0)
                                {
                                    this.Slider_Brightness.SetFeedBackValue(MainData.List_PartItem[this.CurrentPartIndex].Brightness[1]);
                                }
                                else
                                {
                                    this.Slider_Brightness.SetFeedBackValue(1);
                                }
                                if (MainData.List_PartItem[this.CurrentPartIndex].Speed[1] > 0)
                                {
                                    this.Slider_Speed.SetFeedBackValue(MainData.List_PartItem[this.CurrentPartIndex].Speed[1]);
                                }
                                else
                                {
                                    this.Slider_Speed.SetFeedBackValue(1);
                                }
                                // Fade-out plus one.
                                this.Slider_FadeOut.SetFeedBackValue(Multimedia.GK50LP_TKL_Fadeout + 1);
                                if (MainData.List_PartItem[this.CurrentPartIndex].RGBMode)
                                {
                                    this.ColorPalette.RainbowColor.IsChecked = new bool?(true);
                                }
                                int currentStyleIndex = this.CurrentStyleIndex;
                                // Same style 4 to 9 table as GK50LP.
                                switch (currentStyleIndex)
                                {
                                    case 4:
                                        this.cmbDirection.Items.Clear();
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelLeftToRight") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelRightToLeft") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelUpToDown") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelDownToUp") as string);
                                        break;
                                    case 5:
                                        this.cmbDirection.Items.Clear();
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelLeftToRight") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelRightToLeft") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelLeftRightToMid") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelClockwise") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelCounterclockwise") as string);
                                        break;
                                    case 6:
                                        this.cmbDirection.Items.Clear();
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelClockwise") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelCounterclockwise") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelFollowClockwise") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelFollowCounterclockwise") as string);
                                        break;
                                    case 7:
                                    case 8:
                                        this.cmbDirection.Items.Clear();
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelDiffusion") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelConvergence") as string);
                                        break;
                                    case 9:
                                        this.cmbDirection.Items.Clear();
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelZone") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelPer-Key") as string);
                                        break;
                                }
                                // Restores GK50LP_TKL_Direction.
                                this.cmbDirection.SelectedIndex = Multimedia.GK50LP_TKL_Direction;
                            }
                            else if (MainData.List_PartItem[this.CurrentPartIndex].MainDevice == "VID_0DB0&PID_0B5C")
                            {
                                // Non-sync: values shown only when CheckProfile returns true.
                                if (this.profileFunction.CheckProfile("VID_0DB0&PID_0B5C", false))
                                {
                                    this.IsTextChangeEvent = true;
                                    this.ColorPalette.Text_ColorR.Text = MainData.List_PartItem[this.CurrentPartIndex].RGBValue[0].ToString();
                                    this.ColorPalette.Text_ColorG.Text = MainData.List_PartItem[this.CurrentPartIndex].RGBValue[1].ToString();
                                    this.ColorPalette.Text_ColorB.Text = MainData.List_PartItem[this.CurrentPartIndex].RGBValue[2].ToString();
                                    this.IsTextChangeEvent = false;
                                    if (MainData.List_PartItem[this.CurrentPartIndex].Brightness[1] > 0)
                                    {
                                        this.Slider_Brightness.SetFeedBackValue(MainData.List_PartItem[this.CurrentPartIndex].Brightness[1]);
                                    }
                                    else
                                    {
                                        this.Slider_Brightness.SetFeedBackValue(1);
                                    }
                                    if (MainData.List_PartItem[this.CurrentPartIndex].Speed[1] > 0)
                                    {
                                        this.Slider_Speed.SetFeedBackValue(MainData.List_PartItem[this.CurrentPartIndex].Speed[1]);
                                    }
                                    else
                                    {
                                        this.Slider_Speed.SetFeedBackValue(1);
                                    }
                                    this.Slider_FadeOut.SetFeedBackValue(Multimedia.GK50LP_TKL_Fadeout + 1);
                                    if (MainData.List_PartItem[this.CurrentPartIndex].RGBMode)
                                    {
                                        this.ColorPalette.RainbowColor.IsChecked = new bool?(true);
                                    }
                                }
                                int currentStyleIndex = this.CurrentStyleIndex;
                                // Same table, then the first entry.
                                switch (currentStyleIndex)
                                {
                                    case 4:
                                        this.cmbDirection.Items.Clear();
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelLeftToRight") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelRightToLeft") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelUpToDown") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelDownToUp") as string);
                                        break;
                                    case 5:
                                        this.cmbDirection.Items.Clear();
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelLeftToRight") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelRightToLeft") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelLeftRightToMid") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelClockwise") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelCounterclockwise") as string);
                                        break;
                                    case 6:
                                        this.cmbDirection.Items.Clear();
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelClockwise") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelCounterclockwise") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelFollowClockwise") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelFollowCounterclockwise") as string);
                                        break;
                                    case 7:
                                    case 8:
                                        this.cmbDirection.Items.Clear();
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelDiffusion") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelConvergence") as string);
                                        break;
                                    case 9:
                                        this.cmbDirection.Items.Clear();
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelZone") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelPer-Key") as string);
                                        break;
                                }
                                // Non-sync always starts at the first direction.
                                this.cmbDirection.SelectedIndex = 0;
                            }
                            // GK50E_TKL sync path, with its own flag, loader, fade-out and
                            // direction field.
                            if (this.CurrentPartIndex >= 0 && this.IsSyncGk50E_TKL && MainData.List_PartItem[this.CurrentPartIndex].MainDevice == "VID_0DB0&PID_0B5D" && MainData.List_PartItem[this.CurrentPartIndex].LEDEffect)
                            {
                                if (!this.profileFunction.CheckProfile("VID_0DB0&PID_0B5D", false))
                                {
                                    Multimedia.GK50E_TKL_LoadDataFromProfile2(this.CurrentStyleIndex);
                                }
                                this.IsTextChangeEvent = true;
                                this.ColorPalette.Text_ColorR.Text = MainData.List_PartItem[this.CurrentPartIndex].RGBValue[0].ToString();
                                this.ColorPalette.Text_ColorG.Text = MainData.List_PartItem[this.CurrentPartIndex].RGBValue[1].ToString();
                                this.ColorPalette.Text_ColorB.Text = MainData.List_PartItem[this.CurrentPartIndex].RGBValue[2].ToString();
                                this.IsTextChangeEvent = false;
                                if (MainData.List_PartItem[this.CurrentPartIndex].Brightness[1] > 0)
                                {
                                    this.Slider_Brightness.SetFeedBackValue(MainData.List_PartItem[this.CurrentPartIndex].Brightness[1]);
                                }
                                else
                                {
                                    this.Slider_Brightness.SetFeedBackValue(1);
                                }
                                if (MainData.List_PartItem[this.CurrentPartIndex].Speed[1] > 0)
                                {
                                    this.Slider_Speed.SetFeedBackValue(MainData.List_PartItem[this.CurrentPartIndex].Speed[1]);
                                }
                                else
                                {
                                    this.Slider_Speed.SetFeedBackValue(1);
                                }
                                // Fade-out plus one.
                                this.Slider_FadeOut.SetFeedBackValue(Multimedia.GK50E_TKL_Fadeout + 1);
                                if (MainData.List_PartItem[this.CurrentPartIndex].RGBMode)
                                {
                                    this.ColorPalette.RainbowColor.IsChecked = new bool?(true);
                                }
                                int currentStyleIndex = this.CurrentStyleIndex;
                                // Same style 4 to 9 table.
                                switch (currentStyleIndex)
                                {
                                    case 4:
                                        this.cmbDirection.Items.Clear();
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelLeftToRight") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelRightToLeft") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelUpToDown") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelDownToUp") as string);
                                        break;
                                    case 5:
                                        this.cmbDirection.Items.Clear();
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelLeftToRight") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelRightToLeft") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelLeftRightToMid") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelClockwise") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelCounterclockwise") as string);
                                        break;
                                    case 6:
                                        this.cmbDirection.Items.Clear();
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelClockwise") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelCounterclockwise") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelFollowClockwise") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelFollowCounterclockwise") as string);
                                        break;
                                    case 7:
                                    case 8:
                                        this.cmbDirection.Items.Clear();
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelDiffusion") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelConvergence") as string);
                                        break;
                                    case 9:
                                        this.cmbDirection.Items.Clear();
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelZone") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelPer-Key") as string);
                                        break;
                                }
                                // Restores GK50E_TKL_Direction.
                                this.cmbDirection.SelectedIndex = Multimedia.GK50E_TKL_Direction;
                            }
                            else if (MainData.List_PartItem[this.CurrentPartIndex].MainDevice == "VID_0DB0&PID_0B5D")
                            {
                                // Non-sync: values shown only after CheckProfile returns true.
                                if (this.profileFunction.CheckProfile("VID_0DB0&PID_0B5D", false))
                                {
                                    this.IsTextChangeEvent = true;
                                    this.ColorPalette.Text_ColorR.Text = MainData.List_PartItem[this.CurrentPartIndex].RGBValue[0].ToString();
                                    this.ColorPalette.Text_ColorG.Text = MainData.List_PartItem[this.CurrentPartIndex].RGBValue[1].ToString();
                                    this.ColorPalette.Text_ColorB.Text = MainData.List_PartItem[this.CurrentPartIndex].RGBValue[2].ToString();
                                    this.IsTextChangeEvent = false;
                                    if (MainData.List_PartItem[this.CurrentPartIndex].Brightness[1] > 0)
                                    {
                                        this.Slider_Brightness.SetFeedBackValue(MainData.List_PartItem[this.CurrentPartIndex].Brightness[1]);
                                    }
                                    else
                                    {
                                        this.Slider_Brightness.SetFeedBackValue(1);
                                    }
                                    if (MainData.List_PartItem[this.CurrentPartIndex].Speed[1] > 0)
                                    {
                                        this.Slider_Speed.SetFeedBackValue(MainData.List_PartItem[this.CurrentPartIndex].Speed[1]);
                                    }
                                    else
                                    {
                                        this.Slider_Speed.SetFeedBackValue(1);
                                    }
                                    this.Slider_FadeOut.SetFeedBackValue(Multimedia.GK50E_TKL_Fadeout + 1);
                                    if (MainData.List_PartItem[this.CurrentPartIndex].RGBMode)
                                    {
                                        this.ColorPalette.RainbowColor.IsChecked = new bool?(true);
                                    }
                                }
                                int currentStyleIndex = this.CurrentStyleIndex;
                                // Same direction table.
                                switch (currentStyleIndex)
                                {
                                    case 4:
                                        this.cmbDirection.Items.Clear();
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelLeftToRight") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelRightToLeft") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelUpToDown") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelDownToUp") as string);
                                        break;
                                    case 5:
                                        this.cmbDirection.Items.Clear();
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelLeftToRight") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelRightToLeft") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelLeftRightToMid") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelClockwise") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelCounterclockwise") as string);
                                        break;
                                    case 6:
                                        this.cmbDirection.Items.Clear();
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelClockwise") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelCounterclockwise") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelFollowClockwise") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelFollowCounterclockwise") as string);
                                        break;
                                    case 7:
                                    case 8:
                                        this.cmbDirection.Items.Clear();
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelDiffusion") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelConvergence") as string);
                                        break;
                                    case 9:
                                        this.cmbDirection.Items.Clear();
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelZone") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelPer-Key") as string);
                                        break;
                                }
                                // The first direction is selected.
                                this.cmbDirection.SelectedIndex = 0;
                            }
                            // GK71 sync path, with its own flag, loader, fade-out and direction
                            // field.
                            if (this.CurrentPartIndex >= 0 && this.IsSyncGk71 && MainData.List_PartItem[this.CurrentPartIndex].MainDevice == "VID_0DB0&PID_0B7A" && MainData.List_PartItem[this.CurrentPartIndex].LEDEffect)
                            {
                                if (!this.profileFunction.CheckProfile("VID_0DB0&PID_0B7A", false))
                                {
                                    Multimedia.GK71_LoadDataFromProfile2(this.CurrentStyleIndex);
                                }
                                this.IsTextChangeEvent = true;
                                this.ColorPalette.Text_ColorR.Text = MainData.List_PartItem[this.CurrentPartIndex].RGBValue[0].ToString();
                                this.ColorPalette.Text_ColorG.Text = MainData.List_PartItem[this.CurrentPartIndex].RGBValue[1].ToString();
                                this.ColorPalette.Text_ColorB.Text = MainData.List_PartItem[this.CurrentPartIndex].RGBValue[2].ToString();
                                this.IsTextChangeEvent = false;
                                if (MainData.List_PartItem[this.CurrentPartIndex].Brightness[1] > 0)
                                {
                                    this.Slider_Brightness.SetFeedBackValue(MainData.List_PartItem[this.CurrentPartIndex].Brightness[1]);
                                }
                                else
                                {
                                    this.Slider_Brightness.SetFeedBackValue(1);
                                }
                                if (MainData.List_PartItem[this.CurrentPartIndex].Speed[1] > 0)
                                {
                                    this.Slider_Speed.SetFeedBackValue(MainData.List_PartItem[this.CurrentPartIndex].Speed[1]);
                                }
                                else
                                {
                                    this.Slider_Speed.SetFeedBackValue(1);
                                }
                                // GK71 fade-out plus one.
                                this.Slider_FadeOut.SetFeedBackValue(Multimedia.GK71_Fadeout + 1);
                                if (MainData.List_PartItem[this.CurrentPartIndex].RGBMode)
                                {
                                    this.ColorPalette.RainbowColor.IsChecked = new bool?(true);
                                }
                                int currentStyleIndex = this.CurrentStyleIndex;
                                // Same style 4 to 9 table as the other GK blocks.
                                switch (currentStyleIndex)
                                {
                                    case 4:
                                        this.cmbDirection.Items.Clear();
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelLeftToRight") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelRightToLeft") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelUpToDown") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelDownToUp") as string);
                                        break;
                                    case 5:
                                        this.cmbDirection.Items.Clear();
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelLeftToRight") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelRightToLeft") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelLeftRightToMid") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelClockwise") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelCounterclockwise") as string);
                                        break;
                                    case 6:
                                        this.cmbDirection.Items.Clear();
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelClockwise") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelCounterclockwise") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelFollowClockwise") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelFollowCounterclockwise") as string);
                                        break;
                                    case 7:
                                    case 8:
                                        this.cmbDirection.Items.Clear();
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelDiffusion") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelConvergence") as string);
                                        break;
                                    case 9:
                                        this.cmbDirection.Items.Clear();
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelZone") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelPer-Key") as string);
                                        break;
                                }
                                // Restores GK71_Direction.
                                this.cmbDirection.SelectedIndex = Multimedia.GK71_Direction;
                            }
                            else if (MainData.List_PartItem[this.CurrentPartIndex].MainDevice == "VID_0DB0&PID_0B7A")
                            {
                                // Non-sync GK71: values shown only after CheckProfile returns
                                // true.
                                if (this.profileFunction.CheckProfile("VID_0DB0&PID_0B7A", false))
                                {
                                    this.IsTextChangeEvent = true;
                                    this.ColorPalette.Text_ColorR.Text = MainData.List_PartItem[this.CurrentPartIndex].RGBValue[0].ToString();
                                    this.ColorPalette.Text_ColorG.Text = MainData.List_PartItem[this.CurrentPartIndex].RGBValue[1].ToString();
                                    this.ColorPalette.Text_ColorB.Text = MainData.List_PartItem[this.CurrentPartIndex].RGBValue[2].ToString();
                                    this.IsTextChangeEvent = false;
                                    if (MainData.List_PartItem[this.CurrentPartIndex].Brightness[1] > 0)
                                    {
                                        this.Slider_Brightness.SetFeedBackValue(MainData.List_PartItem[this.CurrentPartIndex].Brightness[1]);
                                    }
                                    else
                                    {
                                        this.Slider_Brightness.SetFeedBackValue(1);
                                    }
                                    if (MainData.List_PartItem[this.CurrentPartIndex].Speed[1] > 0)
                                    {
                                        this.Slider_Speed.SetFeedBackValue(MainData.List_PartItem[this.CurrentPartIndex].Speed[1]);
                                    }
                                    else
                                    {
                                        this.Slider_Speed.SetFeedBackValue(1);
                                    }
                                    this.Slider_FadeOut.SetFeedBackValue(Multimedia.GK71_Fadeout + 1);
                                    if (MainData.List_PartItem[this.CurrentPartIndex].RGBMode)
                                    {
                                        this.ColorPalette.RainbowColor.IsChecked = new bool?(true);
                                    }
                                }
                                int currentStyleIndex = this.CurrentStyleIndex;
                                // Same table.
                                switch (currentStyleIndex)
                                {
                                    case 4:
                                        this.cmbDirection.Items.Clear();
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelLeftToRight") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelRightToLeft") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelUpToDown") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelDownToUp") as string);
                                        break;
                                    case 5:
                                        this.cmbDirection.Items.Clear();
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelLeftToRight") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelRightToLeft") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelLeftRightToMid") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelClockwise") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelCounterclockwise") as string);
                                        break;
                                    case 6:
                                        this.cmbDirection.Items.Clear();
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelClockwise") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelCounterclockwise") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelFollowClockwise") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelFollowCounterclockwise") as string);
                                        break;
                                    case 7:
                                    case 8:
                                        this.cmbDirection.Items.Clear();
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelDiffusion") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelConvergence") as string);
                                        break;
                                    case 9:
                                        this.cmbDirection.Items.Clear();
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelZone") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelPer-Key") as string);
                                        break;
                                }
                                // The first direction is selected.
                                this.cmbDirection.SelectedIndex = 0;
                            }
                            // STRIKE600 sync path, keyed by Class_STRIKE600.DeviceID, with its own
                            // loader, fade-out and direction field.
                            if (this.CurrentPartIndex >= 0 && this.IsSyncSTRIKE600 && MainData.List_PartItem[this.CurrentPartIndex].MainDevice == Class_STRIKE600.DeviceID && MainData.List_PartItem[this.CurrentPartIndex].LEDEffect)
                            {
                                if (!this.profileFunction.CheckProfile(Class_STRIKE600.DeviceID, false))
                                {
                                    Multimedia.STRIKE600_LoadDataFromProfile2(this.CurrentStyleIndex);
                                }
                                this.IsTextChangeEvent = true;
                                this.ColorPalette.Text_ColorR.Text = MainData.List_PartItem[this.CurrentPartIndex].RGBValue[0].ToString();
                                this.ColorPalette.Text_ColorG.Text = MainData.List_PartItem[this.CurrentPartIndex].RGBValue[1].ToString();
                                this.ColorPalette.Text_ColorB.Text = MainData.List_PartItem[this.CurrentPartIndex].RGBValue[2].ToString();
                                this.IsTextChangeEvent = false;
                                if (MainData.List_PartItem[this.CurrentPartIndex].Brightness[1] > 0)
                                {
                                    this.Slider_Brightness.SetFeedBackValue(MainData.List_PartItem[this.CurrentPartIndex].Brightness[1]);
                                }
                                else
                                {
                                    this.Slider_Brightness.SetFeedBackValue(1);
                                }
                                if (MainData.List_PartItem[this.CurrentPartIndex].Speed[1] > 0)
                                {
                                    this.Slider_Speed.SetFeedBackValue(MainData.List_PartItem[this.CurrentPartIndex].Speed[1]);
                                }
                                else
                                {
                                    this.Slider_Speed.SetFeedBackValue(1);
                                }
                                // STRIKE600 fade-out plus one.
                                this.Slider_FadeOut.SetFeedBackValue(Multimedia.STRIKE600_Fadeout + 1);
                                if (MainData.List_PartItem[this.CurrentPartIndex].RGBMode)
                                {
                                    this.ColorPalette.RainbowColor.IsChecked = new bool?(true);
                                }
                                int currentStyleIndex = this.CurrentStyleIndex;
                                // Same style 4 to 9 table as the GK blocks.
                                switch (currentStyleIndex)
                                {
                                    case 4:
                                        this.cmbDirection.Items.Clear();
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelLeftToRight") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelRightToLeft") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelUpToDown") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelDownToUp") as string);
                                        break;
                                    case 5:
                                        this.cmbDirection.Items.Clear();
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelLeftToRight") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelRightToLeft") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelLeftRightToMid") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelClockwise") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelCounterclockwise") as string);
                                        break;
                                    case 6:
                                        this.cmbDirection.Items.Clear();
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelClockwise") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelCounterclockwise") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelFollowClockwise") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelFollowCounterclockwise") as string);
                                        break;
                                    case 7:
                                    case 8:
                                        this.cmbDirection.Items.Clear();
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelDiffusion") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelConvergence") as string);
                                        break;
                                    case 9:
                                        this.cmbDirection.Items.Clear();
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelZone") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelPer-Key") as string);
                                        break;
                                }
                                // Restores STRIKE600_Direction.
                                this.cmbDirection.SelectedIndex = Multimedia.STRIKE600_Direction;
                            }
                            else if (MainData.List_PartItem[this.CurrentPartIndex].MainDevice == Class_STRIKE600.DeviceID)
                            {
                                // Non-sync: values shown only when CheckProfile returns true.
                                if (this.profileFunction.CheckProfile(Class_STRIKE600.DeviceID, false))
                                {
                                    this.IsTextChangeEvent = true;
                                    this.ColorPalette.Text_ColorR.Text = MainData.List_PartItem[this.CurrentPartIndex].RGBValue[0].ToString();
                                    this.ColorPalette.Text_ColorG.Text = MainData.List_PartItem[this.CurrentPartIndex].RGBValue[1].ToString();
                                    this.ColorPalette.Text_ColorB.Text = MainData.List_PartItem[this.CurrentPartIndex].RGBValue[2].ToString();
                                    this.IsTextChangeEvent = false;
                                    if (MainData.List_PartItem[this.CurrentPartIndex].Brightness[1] > 0)
                                    {
                                        this.Slider_Brightness.SetFeedBackValue(MainData.List_PartItem[this.CurrentPartIndex].Brightness[1]);
                                    }
                                    else
                                    {
                                        this.Slider_Brightness.SetFeedBackValue(1);
                                    }
                                    if (MainData.List_PartItem[this.CurrentPartIndex].Speed[1] > 0)
                                    {
                                        this.Slider_Speed.SetFeedBackValue(MainData.List_PartItem[this.CurrentPartIndex].Speed[1]);
                                    }
                                    else
                                    {
                                        this.Slider_Speed.SetFeedBackValue(1);
                                    }
                                    this.Slider_FadeOut.SetFeedBackValue(Multimedia.STRIKE600_Fadeout + 1);
                                    if (MainData.List_PartItem[this.CurrentPartIndex].RGBMode)
                                    {
                                        this.ColorPalette.RainbowColor.IsChecked = new bool?(true);
                                    }
                                }
                                int currentStyleIndex = this.CurrentStyleIndex;
                                // Same table.
                                switch (currentStyleIndex)
                                {
                                    case 4:
                                        this.cmbDirection.Items.Clear();
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelLeftToRight") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelRightToLeft") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelUpToDown") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelDownToUp") as string);
                                        break;
                                    case 5:
                                        this.cmbDirection.Items.Clear();
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelLeftToRight") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelRightToLeft") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelLeftRightToMid") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelClockwise") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelCounterclockwise") as string);
                                        break;
                                    case 6:
                                        this.cmbDirection.Items.Clear();
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelClockwise") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelCounterclockwise") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelFollowClockwise") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelFollowCounterclockwise") as string);
                                        break;
                                    case 7:
                                    case 8:
                                        this.cmbDirection.Items.Clear();
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelDiffusion") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelConvergence") as string);
                                        break;
                                    case 9:
                                        this.cmbDirection.Items.Clear();
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelZone") as string);
                                        this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelPer-Key") as string);
                                        break;
                                }
                                // The first direction is selected.
                                this.cmbDirection.SelectedIndex = 0;
                            }
                            // MainDevice 3FA4 with LEDEffect: a model index is read from stored
                            // values and used to build the profile key. The whole sequence is
                            // inside a try, and any failure only writes an error log line.
                            if (this.CurrentPartIndex >= 0 && MainData.List_PartItem[this.CurrentPartIndex].MainDevice == "VID_1462&PID_3FA4" && MainData.List_PartItem[this.CurrentPartIndex].LEDEffect)
                            {
                                try
                                {
                                    string regKey = "";
                                    // Finds the first part of this MainDevice; each later part is
                                    // counted from it.
                                    int firstPartIndex = MainData.List_PartItem.FindIndex((PartItem x) => x.MainDevice == "VID_1462&PID_3FA4");
                                    if (firstPartIndex > -1)
                                    {
                                        string key = "LED";
                                        string key2 = "MAG_ModelIndex";
                                        // The offset picks the stored value: first part at 4 and
                                        // current part at 6 give offset 2, so "MAG_ModelIndex2" is
                                        // read.
                                        int modelOffset = this.CurrentPartIndex - firstPartIndex;
                                        regKey = MainData.GetRegKey(key, key2 + modelOffset.ToString());
                                    }
                                    // 53 is used whenever nothing is stored, or when no part of
                                    // this device was found.
                                    int modelIndex = 53;
                                    if (regKey != "")
                                    {
                                        // Convert.ToInt32 throws on text that is not a number,
                                        // which the surrounding catch turns into a log line.
                                        modelIndex = Convert.ToInt32(regKey);
                                    }
                                    // The profile key joins MainDevice, "_" and the model index.
                                    // Its result is ignored, and the values are shown in every
                                    // case.
                                    this.profileFunction.CheckProfile("VID_1462&PID_3FA4_" + modelIndex.ToString(), false);
                                    this.IsTextChangeEvent = true;
                                    this.ColorPalette.Text_ColorR.Text = MainData.List_PartItem[this.CurrentPartIndex].RGBValue[0].ToString();
                                    this.ColorPalette.Text_ColorG.Text = MainData.List_PartItem[this.CurrentPartIndex].RGBValue[1].ToString();
                                    this.ColorPalette.Text_ColorB.Text = MainData.List_PartItem[this.CurrentPartIndex].RGBValue[2].ToString();
                                    this.IsTextChangeEvent = false;
                                    if (MainData.List_PartItem[this.CurrentPartIndex].Brightness[1] > 0)
                                    {
                                        this.Slider_Brightness.SetFeedBackValue(MainData.List_PartItem[this.CurrentPartIndex].Brightness[1]);
                                    }
                                    else
                                    {
                                        this.Slider_Brightness.SetFeedBackValue(1);
                                    }
                                    if (MainData.List_PartItem[this.CurrentPartIndex].Speed[1] > 0)
                                    {
                                        this.Slider_Speed.SetFeedBackValue(MainData.List_PartItem[this.CurrentPartIndex].Speed[1]);
                                    }
                                    else
                                    {
                                        this.Slider_Speed.SetFeedBackValue(1);
                                    }
                                }
                                catch
                                {
                                    MainData.LogMessage.WriteErrLog("-SaveProfile VID_1462&PID_3FA4 Fail.");
                                }
                            }
                            else if (MainData.List_PartItem[this.CurrentPartIndex].MainDevice == "VID_1462&PID_3FA4")
                            {
                                // Without LEDEffect the same model-index lookup runs outside any
                                // try, so text that is not a number throws from here.
                                string regKey = "";
                                int firstPartIndex = MainData.List_PartItem.FindIndex((PartItem x) => x.MainDevice == "VID_1462&PID_3FA4");
                                if (firstPartIndex > -1)
                                {
                                    string key = "LED";
                                    string key2 = "MAG_ModelIndex";
                                    int modelOffset = this.CurrentPartIndex - firstPartIndex;
                                    regKey = MainData.GetRegKey(key, key2 + modelOffset.ToString());
                                }
                                // Same default of 53 when nothing is stored.
                                int modelIndex = 53;
                                if (regKey != "")
                                {
                                    modelIndex = Convert.ToInt32(regKey);
                                }
                                // Here the stored values are shown only when CheckProfile returns
                                // true.
                                if (this.profileFunction.CheckProfile("VID_1462&PID_3FA4_" + modelIndex.ToString(), false))
                                {
                                    this.IsTextChangeEvent = true;
                                    this.ColorPalette.Text_ColorR.Text = MainData.List_PartItem[this.CurrentPartIndex].RGBValue[0].ToString();
                                    this.ColorPalette.Text_ColorG.Text = MainData.List_PartItem[this.CurrentPartIndex].RGBValue[1].ToString();
                                    this.ColorPalette.Text_ColorB.Text = MainData.List_PartItem[this.CurrentPartIndex].RGBValue[2].ToString();
                                    this.IsTextChangeEvent = false;
                                    if (MainData.List_PartItem[this.CurrentPartIndex].Brightness[1] > 0)
                                    {
                                        this.Slider_Brightness.SetFeedBackValue(MainData.List_PartItem[this.CurrentPartIndex].Brightness[1]);
                                    }
                                    else
                                    {
                                        this.Slider_Brightness.SetFeedBackValue(1);
                                    }
                                    if (MainData.List_PartItem[this.CurrentPartIndex].Speed[1] > 0)
                                    {
                                        this.Slider_Speed.SetFeedBackValue(MainData.List_PartItem[this.CurrentPartIndex].Speed[1]);
                                    }
                                    else
                                    {
                                        this.Slider_Speed.SetFeedBackValue(1);
                                    }
                                }
                            }
                            // For this fixed MainDevice string, style 4 gets a two-entry direction
                            // list and the stored direction is restored.
                            if (MainData.List_PartItem[this.CurrentPartIndex].MainDevice == "CORSAIR VENGEANCE RGB PRO")
                            {
                                if (this.CurrentStyleIndex == 4)
                                {
                                    this.cmbDirection.Items.Clear();
                                    this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelUpToDown") as string);
                                    this.cmbDirection.Items.Add(this.TryFindResource("ML_StringLabelDownUpToMid") as string);
                                }
                                // An empty or missing stored value selects the first entry.
                                string regKey = MainData.GetRegKey("LED", "CORSAIR DRAM DIRECTION");
                                if (string.IsNullOrEmpty(regKey))
                                {
                                    this.cmbDirection.SelectedIndex = 0;
                                }
                                else
                                {
                                    try
                                    {
                                        // The stored number is two higher than the list index: "3"
                                        // selects 1 and "2" selects 0.
                                        this.cmbDirection.SelectedIndex = Convert.ToInt32(regKey) - 2;
                                    }
                                    catch
                                    {
                                        // Text that does not convert falls back to the first
                                        // entry.
                                        this.cmbDirection.SelectedIndex = 0;
                                    }
                                }
                            }
                            // NUC126_MB800 parts hide the style line, style border and picker,
                            // both palettes and the favorites, and skip the support checks and
                            // SetAnimation.
                            if (this.CurrentPartIndex >= 0 && MainData.List_PartItem[this.CurrentPartIndex].Chipest != null && MainData.List_PartItem[this.CurrentPartIndex].Chipest[0] == EnumChipest.NUC126_MB800)
                            {
                                this.rectMainStyleLine.Visibility = Visibility.Collapsed;
                                this.Border_tbxLEDStyle.Visibility = Visibility.Collapsed;
                                this.ComboBox_Style.Visibility = Visibility.Collapsed;
                                this.ColorPalette.Visibility = Visibility.Collapsed;
                                this.ColorPalette2.Visibility = Visibility.Collapsed;
                                this.tbFavoriteColor.Visibility = Visibility.Collapsed;
                                this.canFavoriteColors.Visibility = Visibility.Collapsed;
                            }
                            else
                            {
                                // All other parts get the speed/brightness, rainbow, multicolor
                                // and cycle-number checks, and then a preview refresh.
                                this.CheckSupportSpeedBright();
                                this.CheckSupportRainbowSelect();
                                this.CheckSupportMultiColors();
                                this.CheckSupportCycleNumber();
                                this.SetAnimation();
                            }
                        }
                        else
                        {
                            // With AllSync checked, the index is only clamped to the all-sync list
                            // (past the end becomes 0) and recorded; no device block runs.
                            if (this.CurrentStyleIndex >= this.listAllSyncStyles.Count)
                            {
                                this.CurrentStyleIndex = 0;
                            }
                            this.CurrentAllSyncStyleIndex = this.CurrentStyleIndex;
                        }
                    }
                    // Cleared only at the end of the branch, so direction events raised inside it
                    // still see it set.
                    this.ComboBox_Style_WorkingFlag = false;
                }
                else if (name == "Jargb_V2_Gen1_ComboBox_Style")
                {
                    // A cleared Gen1 style selection is ignored.
                    if (this.Jargb_V2_Gen1_ComboBox_Style.SelectedIndex < 0)
                    {
                        return;
                    }
                    // With no current part there is no filter or style data to read, so the branch
                    // stops.
                    if (this.CurrentPartIndex < 0)
                    {
                        return;
                    }
                    // Shares CurrentStyleIndex with the main style combo; the JARGB palette's
                    // rainbow option is cleared first.
                    this.CurrentStyleIndex = this.Jargb_V2_Gen1_ComboBox_Style.SelectedIndex;
                    this.JargbV2_ColorPalette.RainbowColor.IsChecked = new bool?(false);
                    bool enable = true;
                    // Same filter test as the style branch: a StyleID found in Filter_Style
                    // disables the palette, and the first match stops the loop.
                    for (int filterIndex = 0; filterIndex < MainData.List_PartItem[this.CurrentPartIndex].Filter_Style.Count; filterIndex++)
                    {
                        if (MainData.List_PartItem[this.CurrentPartIndex].Filter_Style[filterIndex] == MainData.List_PartItem[this.CurrentPartIndex].StyleID[this.CurrentStyleIndex])
                        {
                            enable = false;
                            break;
                        }
                    }
                    // On NUC126_MB800, Wave always disables the JARGB palette, whatever the filter
                    // found.
                    if (MainData.List_PartItem[this.CurrentPartIndex].Chipest[0] == EnumChipest.NUC126_MB800 && MainData.List_PartItem[this.CurrentPartIndex].Style[this.CurrentStyleIndex] == EnumStyle.Wave)
                    {
                        this.JargbV2_ColorPalette.IsEnabled = false;
                    }
                    else
                    {
                        this.JargbV2_ColorPalette.IsEnabled = enable;
                    }
                    // NUC126_MB800 parts update their own layout and return here, skipping the
                    // support checks below.
                    if (this.CurrentPartIndex >= 0 && MainData.List_PartItem[this.CurrentPartIndex].Chipest != null && MainData.List_PartItem[this.CurrentPartIndex].Chipest[0] == EnumChipest.NUC126_MB800)
                    {
                        this.Jargb_V2_MB800_Update_Layout();
                        return;
                    }
                    // These checks run only for non-MB800 Gen1 parts, after the palette state has
                    // been set.
                    this.CheckSupportSpeedBright();
                    this.CheckSupportRainbowSelect();
                    this.CheckSupportMultiColors();
                    this.CheckSupportCycleNumber();
                }
                else if (name == "cmbDirection")
                {
                    // The selected index is copied to every listed device's direction field,
                    // whichever device is selected. This includes the restores made by the style
                    // branch.
                    Multimedia.GM50_Direction = this.cmbDirection.SelectedIndex;
                    Multimedia.GM11_Direction = this.cmbDirection.SelectedIndex;
                    Multimedia.GM30_Direction = this.cmbDirection.SelectedIndex;
                    Multimedia.GM20E_Direction = this.cmbDirection.SelectedIndex;
                    Multimedia.GM51_Direction = this.cmbDirection.SelectedIndex;
                    Multimedia.GM51W_Direction = this.cmbDirection.SelectedIndex;
                    Multimedia.GK50LP_Direction = this.cmbDirection.SelectedIndex;
                    Multimedia.GK50E_Direction = this.cmbDirection.SelectedIndex;
                    Multimedia.GK50LP_TKL_Direction = this.cmbDirection.SelectedIndex;
                    Multimedia.GK50E_TKL_Direction = this.cmbDirection.SelectedIndex;
                    Multimedia.GK71_Direction = this.cmbDirection.SelectedIndex;
                    Multimedia.STRIKE600_Direction = this.cmbDirection.SelectedIndex;
                    Multimedia.GK41_Direction = this.cmbDirection.SelectedIndex;
                    Multimedia.GK41Lite_Direction = this.cmbDirection.SelectedIndex;
                    // Last of the broadcast assignments; any exception after this point is
                    // swallowed by the outer try.
                    Multimedia.GK_Strike_Direction = this.cmbDirection.SelectedIndex;
                    try
                    {
                        // ITE9 parts also keep the index in CurrentDirection.
                        if (MainData.List_PartItem[this.CurrentPartIndex].Chipest[0] == EnumChipest.ITE9)
                        {
                            this.CurrentDirection = this.cmbDirection.SelectedIndex;
                        }
                        // Only changes made while the drop-down is open or the box has focus reach
                        // the profile and the device.
                        if (this.cmbDirection.IsDropDownOpen || this.cmbDirection.IsFocused)
                        {
                            try
                            {
                                int styleDataIndex = -1;
                                int deviceDataIndex = -1;
                                // A profile number of 0 returns from the whole handler, which also
                                // skips the SetAnimation call at the end.
                                if (this.CurrentProfileIndex == 0)
                                {
                                    return;
                                }
                                // A null DeviceData list leaves deviceDataIndex at -1, so nothing
                                // is written to the profile.
                                if (this.profileFunction.profile.ProfileData[this.CurrentProfileIndex - 1].DeviceData == null)
                                {
                                    deviceDataIndex = -1;
                                }
                                else
                                {
                                    // The device is found by the MainDevice of
                                    // MainData.main_window's current part.
                                    deviceDataIndex = this.profileFunction.profile.ProfileData[this.CurrentProfileIndex - 1].DeviceData.FindIndex((DeviceSetting x) => x.DeviceName.Equals(MainData.List_PartItem[MainData.main_window.CurrentPartIndex].MainDevice));
                                }
                                if (!deviceDataIndex.Equals(-1))
                                {
                                    styleDataIndex = this.profileFunction.profile.ProfileData[this.CurrentProfileIndex - 1].DeviceData[deviceDataIndex].StyleData.FindIndex((StyleSetting x) => x.StyleIndex.Equals(this.CurrentStyleIndex));
                                    // The direction is written to the stored style only for these
                                    // four MainDevice values, and only when the current style has
                                    // an entry.
                                    if (!styleDataIndex.Equals(-1) && (MainData.List_PartItem[MainData.main_window.CurrentPartIndex].MainDevice == "VID_0DB0&PID_0D51" || MainData.List_PartItem[MainData.main_window.CurrentPartIndex].MainDevice == "VID_0DB0&PID_0D5B" || MainData.List_PartItem[MainData.main_window.CurrentPartIndex].MainDevice == "VID_0DB0&PID_87CF" || MainData.List_PartItem[MainData.main_window.CurrentPartIndex].MainDevice == "VID_0DB0&PID_BB4B"))
                                    {
                                        this.profileFunction.profile.ProfileData[this.CurrentProfileIndex - 1].DeviceData[deviceDataIndex].StyleData[styleDataIndex].Direction = this.cmbDirection.SelectedIndex;
                                    }
                                }
                                // The switch below sends the direction to the device for the same
                                // four MainDevice values; other devices get nothing here.
                                string mainDevice = MainData.List_PartItem[MainData.main_window.CurrentPartIndex].MainDevice;
                                switch (mainDevice)
                                {
                                    case "VID_0DB0&PID_0D51":
                                        // Each case locks the UI, sets the device's Direction byte
                                        // and re-applies the current style through its
                                        // item-to-style mapping.
                                        this.PerKey_UI_Lock();
                                        Multimedia.Device_GM51.Direction = (byte)this.cmbDirection.SelectedIndex;
                                        Multimedia.Device_GM51.SetIntoStyle(Multimedia.Device_GM51.SwitchItemToStyle((byte)this.CurrentStyleIndex));
                                        break;
                                    case "VID_0DB0&PID_0D5B":
                                        this.PerKey_UI_Lock();
                                        Multimedia.Device_GM51W.Direction = (byte)this.cmbDirection.SelectedIndex;
                                        Multimedia.Device_GM51W.SetIntoStyle(Multimedia.Device_GM51W.SwitchItemToStyle((byte)this.CurrentStyleIndex));
                                        break;
                                    case "VID_0DB0&PID_87CF":
                                        this.PerKey_UI_Lock();
                                        Multimedia.Device_VERSA300Elite.Direction = (byte)this.cmbDirection.SelectedIndex;
                                        Multimedia.Device_VERSA300Elite.SetIntoStyle(Multimedia.Device_VERSA300Elite.SwitchItemToStyle((byte)this.CurrentStyleIndex));
                                        break;
                                    case "VID_0DB0&PID_BB4B":
                                        this.PerKey_UI_Lock();
                                        Multimedia.Device_VERSA_WIRELESS_MLG_EDITION.Direction = (byte)this.cmbDirection.SelectedIndex;
                                        Multimedia.Device_VERSA_WIRELESS_MLG_EDITION.SetIntoStyle(Multimedia.Device_VERSA_WIRELESS_MLG_EDITION.SwitchItemToStyle((byte)this.CurrentStyleIndex));
                                        break;
                                }
                            }
                            catch
                            {
                            }
                        }
                    }
                    catch
                    {
                    }
                    // Skipped while the style branch is running, since that branch ends with its
                    // own SetAnimation.
                    if (!this.ComboBox_Style_WorkingFlag)
                    {
                        this.SetAnimation();
                    }
                }
            }
        }
    }
}
