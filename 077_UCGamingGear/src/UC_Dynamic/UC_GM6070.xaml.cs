/*
 * Loads a GM60/GM70-family mouse's settings and shows them in this control. LoadDataFromDevice
 * fills the shared Device_Mouse_GM6070 object and reads per-profile side files under GearPath. The
 * UILoad methods then copy those values into sliders, combo boxes and panels. All state is read
 * from and written to DataCenter._MainWindow (MouseType and Device_Mouse_GM6070). The UI loaders
 * read IndependentDPI, ButtonMacroList and ProfileData, which LoadDataFromDevice fills, so it is
 * expected to run first. Each button's settings are decoded from a 6-byte record in ProfileData.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using static UC_Dynamic.MainWindow;

namespace UC_Dynamic
{
    public partial class UC_GM6070 : UserControl
    {
        /// <summary>
        /// Clearing this radio resets element _5 to the default path style. The setting-to-element
        /// pairing in these handlers is not sequential (3→_5, 4→_4, 5→_7, 6→_6, 7→_8), so check it
        /// when editing. If the resource key is missing, TryFindResource yields null, the cast
        /// passes it through, and the element is left with no explicit style.
        /// </summary>
        private void GM50_RatioButton_ButtonSetting3_Unchecked(object sender, RoutedEventArgs e)
        {
            _5.Style = (Style)TryFindResource("Gaming_Style_Mouse_Path_btn_default");
        }

        private void GM50_RatioButton_ButtonSetting4_Unchecked(object sender, RoutedEventArgs e)
        {
            _4.Style = (Style)TryFindResource("Gaming_Style_Mouse_Path_btn_default");
        }

        private void GM50_RatioButton_ButtonSetting5_Unchecked(object sender, RoutedEventArgs e)
        {
            _7.Style = (Style)TryFindResource("Gaming_Style_Mouse_Path_btn_default");
        }

        private void GM50_RatioButton_ButtonSetting6_Unchecked(object sender, RoutedEventArgs e)
        {
            _6.Style = (Style)TryFindResource("Gaming_Style_Mouse_Path_btn_default");
        }

        private void GM50_RatioButton_ButtonSetting7_Unchecked(object sender, RoutedEventArgs e)
        {
            _8.Style = (Style)TryFindResource("Gaming_Style_Mouse_Path_btn_default");
        }

        private void LoadDataFromDevice()
        {
            // Before loading, the main window is sent a lighting-sync command with a per-model
            // code string, passed as is. A mouse type with no case sends nothing here, but the
            // closing call at the end still runs.
            switch (DataCenter._MainWindow.MouseType)
            {
                case EnumMouseType.GM60: DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "0D60"); break;
                case EnumMouseType.GM70_ND: DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "0D7A"); break;
                case EnumMouseType.GM70_NDWL: DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "0D70"); break;
                case EnumMouseType.GM70_TI: DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "0D7C"); break;
                case EnumMouseType.GM70_TIWL: DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "0D7B"); break;
            }
            // The shared device object is filled first; everything below reads from it.
            DataCenter._MainWindow.Device_Mouse_GM6070.LoadDataFromDevice();
            // Makes ProfileData_Temp equal to the freshly loaded ProfileData over indexes 0–190;
            // any entries beyond that keep their old values.
            for (int i = 0; i < 191; i++)
                DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData_Temp[i] = DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData[i];
            // Cleared first so that a missing file, or a button past the end of the file's list,
            // reads as macro 0. ButtonUILoadDataFromProfile maps macro 0 to the first macro entry.
            Array.Clear(DataCenter._MainWindow.Device_Mouse_GM6070.ButtonMacroList, 0, DataCenter._MainWindow.Device_Mouse_GM6070.ButtonMacroList.Length);
            // The path is GearPath + MouseType + "\" + MouseType + "_ButtonMacroList" + profile.
            // For example, profile 2 on a GM60 reads GearPath + "GM60\GM60_ButtonMacroList2". Only
            // the active profile's list is loaded.
            if (File.Exists(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + "\\" + DataCenter._MainWindow.MouseType.ToString() + "_ButtonMacroList" + DataCenter._MainWindow.Device_Mouse_GM6070.Profile.ToString()))
            {
                using (StreamReader myStreamReader = new StreamReader(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + "\\" + DataCenter._MainWindow.MouseType.ToString() + "_ButtonMacroList" + DataCenter._MainWindow.Device_Mouse_GM6070.Profile.ToString()))
                {
                    string targetString = myStreamReader.ReadLine();
                    // Only the first line of the file is used.
                    string[] substrings = targetString.Split(',');

                    // The loop stops one short of the last field, which drops the empty entry
                    // after a trailing comma. For example, "3,0,1," splits into four parts and
                    // fills ButtonMacroList[0..2] with 3, 0 and 1. Each field must parse as a byte
                    // (0–255), or Convert.ToByte throws.
                    for (int i = 0; i < substrings.Length - 1; i++)
                        DataCenter._MainWindow.Device_Mouse_GM6070.ButtonMacroList[i] = Convert.ToByte(substrings[i]);
                    myStreamReader.Close();
                }
            }
            // Loads the per-profile flags for all five profiles, not just the active one. Each
            // flag is a separate one-line file, and the flag defaults to the string "False" when
            // its file is absent.
            for (int i = 0; i < 5; i++)
            {
                if (File.Exists(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + "\\" + DataCenter._MainWindow.MouseType.ToString() + "_EnhancedPointer_" + i.ToString()))
                {
                    using (StreamReader myStreamReader = new StreamReader(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + "\\" + DataCenter._MainWindow.MouseType.ToString() + "_EnhancedPointer_" + i.ToString()))
                    {
                        DataCenter._MainWindow.Device_Mouse_GM6070.EnhancedPointer[i] = myStreamReader.ReadLine();
                        myStreamReader.Close();
                    }
                }
                else
                    DataCenter._MainWindow.Device_Mouse_GM6070.EnhancedPointer[i] = "False";
                // Independent X/Y DPI is stored per profile and per DPI level (four levels), with
                // a file suffix _i_j. For example, profile 1, level 3 reads ..._Independent_1_3.
                for (int j = 0; j < 4; j++)
                {
                    if (File.Exists(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + "\\" + DataCenter._MainWindow.MouseType.ToString() + "_Independent_" + i.ToString() + "_" + j.ToString()))
                    {
                        using (StreamReader myStreamReader = new StreamReader(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + "\\" + DataCenter._MainWindow.MouseType.ToString() + "_Independent_" + i.ToString() + "_" + j.ToString()))
                        {
                            DataCenter._MainWindow.Device_Mouse_GM6070.IndependentDPI[i, j] = myStreamReader.ReadLine();
                            myStreamReader.Close();
                        }
                    }
                    else
                        DataCenter._MainWindow.Device_Mouse_GM6070.IndependentDPI[i, j] = "False";
                    // A blank first line is normalized to "False". UILoadDataFromProfile_DPI
                    // treats anything other than "True" as off, so this keeps the stored values to
                    // the file text or "False".
                    if (DataCenter._MainWindow.Device_Mouse_GM6070.IndependentDPI[i, j] == "")
                        DataCenter._MainWindow.Device_Mouse_GM6070.IndependentDPI[i, j] = "False";
                }
            }
            // Sends the same sync command again with an empty code, closing the per-model call
            // made at the top.
            DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "");
        }
        /// <summary>
        /// Copies the active DPI level into the DPI sliders, with a scale that differs by model.
        /// GM60 uses one combined slider whose value is multiplied by 50 for storage. GM70 models
        /// use All, X and Y sliders whose values are multiplied by 100.
        /// </summary>
        private void UILoadDataFromProfile_DPI()
        {
            switch (DataCenter._MainWindow.MouseType)
            {
                case EnumMouseType.GM60:
                    // A stored value v maps to slider (v*50+50)/100; for example, v = 3 gives
                    // 200/100 = 2. Only element 0 of each level array is used, and a DPILevel
                    // outside 0–3 leaves the slider untouched.
                    switch (DataCenter._MainWindow.Device_Mouse_GM6070.DPILevel)
                    {
                        case 0: Slider_DPI_All.SetFeedBackValue(1, (DataCenter._MainWindow.Device_Mouse_GM6070.DPI_1[0] * 50 + 50) / 100); break;
                        case 1: Slider_DPI_All.SetFeedBackValue(1, (DataCenter._MainWindow.Device_Mouse_GM6070.DPI_2[0] * 50 + 50) / 100); break;
                        case 2: Slider_DPI_All.SetFeedBackValue(1, (DataCenter._MainWindow.Device_Mouse_GM6070.DPI_3[0] * 50 + 50) / 100); break;
                        case 3: Slider_DPI_All.SetFeedBackValue(1, (DataCenter._MainWindow.Device_Mouse_GM6070.DPI_4[0] * 50 + 50) / 100); break;
                    }
                    // The text shows slider×100, while DPI_X and DPI_Y store slider×50, so a
                    // slider value of 2 displays "200" but stores 100. Both values are read back
                    // from the slider, so they reflect whatever SetFeedBackValue left there.
                    Slider_DPI_All.TextBox_DPI.Text = ((Slider_DPI_All._slider.Value * 50) * 2).ToString();
                    DataCenter._MainWindow.Device_Mouse_GM6070.DPI_X = Convert.ToInt32(Slider_DPI_All._slider.Value * 50);
                    DataCenter._MainWindow.Device_Mouse_GM6070.DPI_Y = Convert.ToInt32(Slider_DPI_All._slider.Value * 50);
                    break;
                case EnumMouseType.GM70_ND:
                case EnumMouseType.GM70_NDWL:
                case EnumMouseType.GM70_TI:
                case EnumMouseType.GM70_TIWL:
                    // Here (v*100+100)/100 is simply v+1: a stored 15 gives slider 16, displayed
                    // as "1600". The All and X sliders take element 0, and Y takes element 1; a
                    // DPILevel outside 0–3 leaves all three untouched.
                    switch (DataCenter._MainWindow.Device_Mouse_GM6070.DPILevel)
                    {
                        case 0:
                            Slider_DPI_All.SetFeedBackValue(1, (DataCenter._MainWindow.Device_Mouse_GM6070.DPI_1[0] * 100 + 100) / 100);
                            Slider_DPI_X.SetFeedBackValue(2, (DataCenter._MainWindow.Device_Mouse_GM6070.DPI_1[0] * 100 + 100) / 100);
                            Slider_DPI_Y.SetFeedBackValue(3, (DataCenter._MainWindow.Device_Mouse_GM6070.DPI_1[1] * 100 + 100) / 100);
                            break;
                        case 1:
                            Slider_DPI_All.SetFeedBackValue(1, (DataCenter._MainWindow.Device_Mouse_GM6070.DPI_2[0] * 100 + 100) / 100);
                            Slider_DPI_X.SetFeedBackValue(2, (DataCenter._MainWindow.Device_Mouse_GM6070.DPI_2[0] * 100 + 100) / 100);
                            Slider_DPI_Y.SetFeedBackValue(3, (DataCenter._MainWindow.Device_Mouse_GM6070.DPI_2[1] * 100 + 100) / 100);
                            break;
                        case 2:
                            Slider_DPI_All.SetFeedBackValue(1, (DataCenter._MainWindow.Device_Mouse_GM6070.DPI_3[0] * 100 + 100) / 100);
                            Slider_DPI_X.SetFeedBackValue(2, (DataCenter._MainWindow.Device_Mouse_GM6070.DPI_3[0] * 100 + 100) / 100);
                            Slider_DPI_Y.SetFeedBackValue(3, (DataCenter._MainWindow.Device_Mouse_GM6070.DPI_3[1] * 100 + 100) / 100);
                            break;
                        case 3:
                            Slider_DPI_All.SetFeedBackValue(1, (DataCenter._MainWindow.Device_Mouse_GM6070.DPI_4[0] * 100 + 100) / 100);
                            Slider_DPI_X.SetFeedBackValue(2, (DataCenter._MainWindow.Device_Mouse_GM6070.DPI_4[0] * 100 + 100) / 100);
                            Slider_DPI_Y.SetFeedBackValue(3, (DataCenter._MainWindow.Device_Mouse_GM6070.DPI_4[1] * 100 + 100) / 100);
                            break;
                    }
                    Slider_DPI_All.TextBox_DPI.Text = (Slider_DPI_All._slider.Value * 100).ToString();
                    Slider_DPI_X.TextBox_DPI.Text = (Slider_DPI_X._slider.Value * 100).ToString();
                    Slider_DPI_Y.TextBox_DPI.Text = (Slider_DPI_Y._slider.Value * 100).ToString();
                    // Indexed by [Profile, DPILevel]; LoadDataFromDevice fills indexes 0–4 by 0–3.
                    // Only the exact string "True" shows the separate X/Y panel; any other value,
                    // including "False", shows the combined panel.
                    if (DataCenter._MainWindow.Device_Mouse_GM6070.IndependentDPI[DataCenter._MainWindow.Device_Mouse_GM6070.Profile, DataCenter._MainWindow.Device_Mouse_GM6070.DPILevel] == "True")
                    {
                        CheckBox_IndependentDPI.IsChecked = true;
                        DPIAll.Visibility = Visibility.Collapsed;
                        DPIXY.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        CheckBox_IndependentDPI.IsChecked = false;
                        DPIAll.Visibility = Visibility.Visible;
                        DPIXY.Visibility = Visibility.Collapsed;
                    }
                    // DPI_X and DPI_Y come from the X and Y sliders even when the combined panel
                    // is visible, so they hold 100 times those slider values (16 → 1600).
                    DataCenter._MainWindow.Device_Mouse_GM6070.DPI_X = Convert.ToInt32(Slider_DPI_X._slider.Value * 100);
                    DataCenter._MainWindow.Device_Mouse_GM6070.DPI_Y = Convert.ToInt32(Slider_DPI_Y._slider.Value * 100);
                    break;
            }
            // Bottom DPI chang levels
            ComboBox_DPISwitch.SelectedIndex = DataCenter._MainWindow.Device_Mouse_GM6070.DPILevel;
        }
        /// <summary>
        /// Refreshes the profile-driven controls: the eight button labels, lift distance,
        /// polling-rate list and selection, the DPI group and angle snapping.
        /// </summary>
        private void UILoadDataFromProfile()
        {
            // Each call receives its radio by ref, and index n goes with
            // RatioButton_ButtonSettingn.
            ButtonSetting_ChangeButtonString(0, ref RatioButton_ButtonSetting0);
            ButtonSetting_ChangeButtonString(1, ref RatioButton_ButtonSetting1);
            ButtonSetting_ChangeButtonString(2, ref RatioButton_ButtonSetting2);
            ButtonSetting_ChangeButtonString(3, ref RatioButton_ButtonSetting3);
            ButtonSetting_ChangeButtonString(4, ref RatioButton_ButtonSetting4);
            ButtonSetting_ChangeButtonString(5, ref RatioButton_ButtonSetting5);
            ButtonSetting_ChangeButtonString(6, ref RatioButton_ButtonSetting6);
            ButtonSetting_ChangeButtonString(7, ref RatioButton_ButtonSetting7);
            // Lift distance setting
            switch (DataCenter._MainWindow.Device_Mouse_GM6070.LiftDistance)
            {
                // Device lift values 9, 4 and 0 map to entries 0, 1 and 2; any other value also
                // falls to entry 2.
                case 9: ComboBox_LiftDistanceSwitch.SelectedIndex = 0; break;
                case 4: ComboBox_LiftDistanceSwitch.SelectedIndex = 1; break;
                case 0: ComboBox_LiftDistanceSwitch.SelectedIndex = 2; break;
                default: ComboBox_LiftDistanceSwitch.SelectedIndex = 2; break;
            }
            // Report rate
            switch (DataCenter._MainWindow.MouseType)
            {
                case EnumMouseType.GM60:
                case EnumMouseType.GM70_ND:
                case EnumMouseType.GM70_TI:
                    // The list is rebuilt on every load because wired and wireless models offer
                    // different rates. Clearing Items also drops the current selection, so an
                    // unlisted device code leaves the box with nothing selected.
                    ComboBox_PollingRateSwitch.Items.Clear();
                    ComboBox_PollingRateSwitch.Items.Add(TryFindResource("T_String_125Hz") as String);
                    ComboBox_PollingRateSwitch.Items.Add(TryFindResource("T_String_250Hz") as String);
                    ComboBox_PollingRateSwitch.Items.Add(TryFindResource("T_String_500Hz") as String);
                    ComboBox_PollingRateSwitch.Items.Add(TryFindResource("T_String_1000Hz") as String);
                    ComboBox_PollingRateSwitch.Items.Add(TryFindResource("T_String_1500Hz") as String);
                    ComboBox_PollingRateSwitch.Items.Add(TryFindResource("T_String_2000Hz") as String);
                    ComboBox_PollingRateSwitch.Items.Add(TryFindResource("T_String_2500Hz") as String);
                    ComboBox_PollingRateSwitch.Items.Add(TryFindResource("T_String_3000Hz") as String);
                    // Device codes map to positions in the eight-entry list: 8→0, 4→1, 2→2, 1→3.
                    // Positions 4–6 each accept two codes (160/192, 64/128, 16/32), and 0 selects
                    // the last entry.
                    switch (DataCenter._MainWindow.Device_Mouse_GM6070.PollingRate)
                    {
                        case 8: ComboBox_PollingRateSwitch.SelectedIndex = 0; break;
                        case 4: ComboBox_PollingRateSwitch.SelectedIndex = 1; break;
                        case 2: ComboBox_PollingRateSwitch.SelectedIndex = 2; break;
                        case 1: ComboBox_PollingRateSwitch.SelectedIndex = 3; break;
                        case 160: case 192: ComboBox_PollingRateSwitch.SelectedIndex = 4; break;
                        case 64: case 128: ComboBox_PollingRateSwitch.SelectedIndex = 5; break;
                        case 16: case 32: ComboBox_PollingRateSwitch.SelectedIndex = 6; break;
                        case 0: ComboBox_PollingRateSwitch.SelectedIndex = 7; break;
                    }
                    break;
                case EnumMouseType.GM70_NDWL:
                case EnumMouseType.GM70_TIWL:
                    // Wireless models get only the first four rates.
                    ComboBox_PollingRateSwitch.Items.Clear();
                    ComboBox_PollingRateSwitch.Items.Add(TryFindResource("T_String_125Hz") as String);
                    ComboBox_PollingRateSwitch.Items.Add(TryFindResource("T_String_250Hz") as String);
                    ComboBox_PollingRateSwitch.Items.Add(TryFindResource("T_String_500Hz") as String);
                    ComboBox_PollingRateSwitch.Items.Add(TryFindResource("T_String_1000Hz") as String);
                    // Wireless models read PollingRate_Wireless instead. Code 3 matches a case
                    // that does nothing, so, like any unlisted code, it leaves the freshly cleared
                    // box unselected.
                    switch (DataCenter._MainWindow.Device_Mouse_GM6070.PollingRate_Wireless)
                    {
                        case 8: ComboBox_PollingRateSwitch.SelectedIndex = 0; break;
                        case 4: ComboBox_PollingRateSwitch.SelectedIndex = 1; break;
                        case 2: ComboBox_PollingRateSwitch.SelectedIndex = 2; break;
                        case 1: ComboBox_PollingRateSwitch.SelectedIndex = 3; break;
                        case 3: /* Bypass */ break;
                    }
                    break;
            }
            UILoadDataFromProfile_DPI();
            // Angle snapping setting
            Slider_AngleSnapping.SetFeedBackValue(0, DataCenter._MainWindow.Device_Mouse_GM6070.AngleSnapping);
        }
        /// <summary>
        /// Any change to the mouse-button selector re-runs ButtonFunction_MouseButtons, including
        /// changes made when ButtonUILoadDataFromProfile sets SelectedIndex.
        /// </summary>
        private void ComboBox_MouseButtonSelector_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ButtonFunction_MouseButtons();
        }
        /// <summary>
        /// Decodes one button's 6-byte record in ProfileData, starting at 60 + 6 ×
        /// Device_Mouse_GM6070.ButtonNumber (button 2 → bytes 72, 73, 74). Byte 0 picks the action
        /// page, byte 1 the sub-option, and byte 2 a key code. The record offset uses the device's
        /// ButtonNumber field; the ButtonNumber parameter only indexes ButtonMacroList. The first
        /// matching branch wins, and a record matching no branch changes nothing.
        /// </summary>
        private void ButtonUILoadDataFromProfile(int ButtonNumber)
        {
            // Type 1 is the mouse-action page. Sub-codes 1, 2, 4, 8 and 16 map to selector entries
            // 0, 1, 2, 4 and 3, so 8 and 16 swap positions.
            if (DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData[60 + 6 * DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber] == 1 &&
                DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData[60 + 6 * DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber + 1] == 1)
            {
                ComboBox_ActionsSelector.SelectedIndex = 1;
                ComboBox_MouseButtonSelector.SelectedIndex = 0;
            }
            else if (DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData[60 + 6 * DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber] == 1 &&
                     DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData[60 + 6 * DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber + 1] == 2)
            {
                ComboBox_ActionsSelector.SelectedIndex = 1;
                ComboBox_MouseButtonSelector.SelectedIndex = 1;
            }
            else if (DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData[60 + 6 * DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber] == 1 &&
                     DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData[60 + 6 * DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber + 1] == 4)
            {
                ComboBox_ActionsSelector.SelectedIndex = 1;
                ComboBox_MouseButtonSelector.SelectedIndex = 2;
            }
            else if (DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData[60 + 6 * DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber] == 1 &&
                     DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData[60 + 6 * DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber + 1] == 8)
            {
                ComboBox_ActionsSelector.SelectedIndex = 1;
                ComboBox_MouseButtonSelector.SelectedIndex = 4;
            }
            else if (DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData[60 + 6 * DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber] == 1 &&
                     DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData[60 + 6 * DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber + 1] == 16)
            {
                ComboBox_ActionsSelector.SelectedIndex = 1;
                ComboBox_MouseButtonSelector.SelectedIndex = 3;
            }
            else if (DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData[60 + 6 * DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber] == 0 &&
                     DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData[60 + 6 * DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber + 1] == 0)
            {
                ComboBox_ActionsSelector.SelectedIndex = 1;
                ComboBox_MouseButtonSelector.SelectedIndex = 5;
            }
            else if (DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData[60 + 6 * DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber] == 0 &&
                     DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData[60 + 6 * DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber + 1] == 1)
            {
                ComboBox_ActionsSelector.SelectedIndex = 1;
                ComboBox_MouseButtonSelector.SelectedIndex = 6;
            }
            else if (DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData[60 + 6 * DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber] == 2)
            {
                ComboBox_ActionsSelector.SelectedIndex = 2;
                TextBox_KBFunc.Text = DataCenter._MainWindow.Scan2Hid.GetKeyNameFromHid(DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData[60 + 6 * DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber + 2]);
            }
            else if (DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData[60 + 6 * DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber] == 3 &&
                     DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData[60 + 6 * DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber + 1] == 226)
            {
                ComboBox_ActionsSelector.SelectedIndex = 3;
                ComboBox_MultimediaSelector.SelectedIndex = 0;
            }
            else if (DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData[60 + 6 * DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber] == 3 &&
                     DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData[60 + 6 * DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber + 1] == 233)
            {
                ComboBox_ActionsSelector.SelectedIndex = 3;
                ComboBox_MultimediaSelector.SelectedIndex = 1;
            }
            else if (DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData[60 + 6 * DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber] == 3 &&
                     DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData[60 + 6 * DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber + 1] == 234)
            {
                ComboBox_ActionsSelector.SelectedIndex = 3;
                ComboBox_MultimediaSelector.SelectedIndex = 2;
            }
            else if (DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData[60 + 6 * DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber] == 3 &&
                     DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData[60 + 6 * DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber + 1] == 205)
            {
                ComboBox_ActionsSelector.SelectedIndex = 3;
                ComboBox_MultimediaSelector.SelectedIndex = 3;
            }
            else if (DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData[60 + 6 * DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber] == 3 &&
                     DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData[60 + 6 * DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber + 1] == 181)
            {
                ComboBox_ActionsSelector.SelectedIndex = 3;
                ComboBox_MultimediaSelector.SelectedIndex = 4;
            }
            else if (DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData[60 + 6 * DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber] == 3 &&
                     DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData[60 + 6 * DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber + 1] == 182)
            {
                ComboBox_ActionsSelector.SelectedIndex = 3;
                ComboBox_MultimediaSelector.SelectedIndex = 5;
            }
            else if (DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData[60 + 6 * DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber] == 23)
            {
                ComboBox_ActionsSelector.SelectedIndex = 4;
                ComboBox_ProfileSelector.SelectedIndex = 0;
                ComboBox_ProfileNumber.SelectedIndex = DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData[60 + 6 * DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber + 1];
            }
            else if (DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData[60 + 6 * DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber] == 24)
            {
                ComboBox_ActionsSelector.SelectedIndex = 4;
                ComboBox_ProfileSelector.SelectedIndex = 1;
            }
            else if (DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData[60 + 6 * DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber] == 25)
            {
                ComboBox_ActionsSelector.SelectedIndex = 4;
                ComboBox_ProfileSelector.SelectedIndex = 2;
            }
            else if (DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData[60 + 6 * DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber] == 11)
            {
                ComboBox_ActionsSelector.SelectedIndex = 5;
                ComboBox_DPISelector.SelectedIndex = 0;
            }
            else if (DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData[60 + 6 * DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber] == 12)
            {
                ComboBox_ActionsSelector.SelectedIndex = 5;
                ComboBox_DPISelector.SelectedIndex = 1;
            }
            else if (DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData[60 + 6 * DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber] == 0x14)
            {
                bSelf = true;
                ComboBox_ActionsSelector.SelectedIndex = 6;
                if (DataCenter._MainWindow.Device_Mouse_GM6070.ButtonMacroList[ButtonNumber] == 0)
                    ComboBox_MacroStitch.SelectedIndex = 0;
                else
                    ComboBox_MacroStitch.SelectedIndex = Convert.ToByte(DataCenter._MainWindow.Device_Mouse_GM6070.ButtonMacroList[ButtonNumber] - 1);
                bSelf = false;
            }
            else if (DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData[60 + 6 * DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber] == WM_INPUT)
            {
                ComboBox_ActionsSelector.SelectedIndex = 7;
            }
        }
    }
}
