/*
 * Reads a mouse's stored settings into a shared device object and then shows them in this
 * control's widgets. LoadDataFromDevice fills the device object from hardware, copies its profile
 * bytes into ProfileData_Temp, and reads per-model text files for the macro list, the enhanced
 * pointer flags and the independent DPI flags. UILoadDataFromProfile and UILoadDataFromProfile_DPI
 * then map those raw values onto combo box indexes, slider positions and panel visibility.
 * ButtonUILoadDataFromProfile decodes one button's entry in the profile bytes into the action
 * selectors. All of them share state through DataCenter._MainWindow.Device_Mouse_GM6070, and the
 * UI loads only read what is already there, so they show fresh data only after the device load has
 * run.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using WinForms = System.Windows.Forms;

namespace UC_Gaming_Gear
{
    /// <summary>
    /// UC_GM6070.xaml 的互動邏輯
    /// </summary>
    public partial class UC_GM6070 : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Each Unchecked handler resets one element of the mouse diagram to the default path
        /// style. This one pairs setting 3 with _5, and the others pair 4 with _4, 5 with _7, 6
        /// with _6 and 7 with _8, so the element number does not follow the setting number.
        /// TryFindResource returns null when the key is not found, and in that case the element's
        /// Style is set to null.
        /// </summary>
        private void GM50_RatioButton_ButtonSetting3_Unchecked(object sender, RoutedEventArgs e)
        {
            _5.Style = (Style)TryFindResource(("Gaming_Style_Mouse_Path_btn_default"));
        }

        private void GM50_RatioButton_ButtonSetting4_Unchecked(object sender, RoutedEventArgs e)
        {
            _4.Style = (Style)TryFindResource(("Gaming_Style_Mouse_Path_btn_default"));
        }

        private void GM50_RatioButton_ButtonSetting5_Unchecked(object sender, RoutedEventArgs e)
        {
            _7.Style = (Style)TryFindResource(("Gaming_Style_Mouse_Path_btn_default"));

        }

        private void GM50_RatioButton_ButtonSetting6_Unchecked(object sender, RoutedEventArgs e)
        {
            _6.Style = (Style)TryFindResource(("Gaming_Style_Mouse_Path_btn_default"));
        }

        private void GM50_RatioButton_ButtonSetting7_Unchecked(object sender, RoutedEventArgs e)
        {
            _8.Style = (Style)TryFindResource(("Gaming_Style_Mouse_Path_btn_default"));
        }

        /// <summary>
        /// Refreshes the shared device object from the mouse and reloads the per-profile extras
        /// that are kept in files beside it. Every file path is GearPath + model + "\\" + model +
        /// suffix. For example, model GM60 with profile 2 reads GearPath +
        /// "GM60\\GM60_ButtonMacroList2".
        /// </summary>
        private void LoadDataFromDevice()
        {
            // Before the device read, the LED DPI sync command is sent with a model-specific
            // argument. A MouseType with no case here skips this call but still gets the closing
            // call with an empty argument at the end of the method.
            switch (DataCenter._MainWindow.MouseType)
            {
                case MainWindow.EnumMouseType.GM60:
                    DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "0D60");
                    break;
                case MainWindow.EnumMouseType.GM70_ND:
                    DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "0D7A");
                    break;
                case MainWindow.EnumMouseType.GM70_NDWL:
                    DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "0D70");
                    break;
                case MainWindow.EnumMouseType.GM70_TI:
                    DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "0D7C");
                    break;
                case MainWindow.EnumMouseType.GM70_TIWL:
                    DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "0D7B");
                    break;
            }
            // The device object's own load has to finish first, because the copy below reads its
            // ProfileData.
            DataCenter._MainWindow.Device_Mouse_GM6070.LoadDataFromDevice();
            //Temp Load from Device
            for (var i = 0; i < 191; i++)
            {
                // Copies indices 0 to 190 of ProfileData into ProfileData_Temp. The temp array
                // therefore starts each load as an exact copy of what the device reported.
                DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData_Temp[i] = DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData[i];
            }

            // The macro list is zeroed before reading. If the file is missing, every button ends
            // up with 0. If the file's line is shorter than the array, the entries past its end
            // stay 0 instead of keeping values from an earlier profile.
            Array.Clear(DataCenter._MainWindow.Device_Mouse_GM6070.ButtonMacroList, 0, DataCenter._MainWindow.Device_Mouse_GM6070.ButtonMacroList.Length);
            // Only the macro file for the current Profile is read. The enhanced pointer and
            // independent DPI files below are read for every profile.
            if (File.Exists(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + "\\" + DataCenter._MainWindow.MouseType.ToString() + "_ButtonMacroList" + DataCenter._MainWindow.Device_Mouse_GM6070.Profile.ToString()))
            {
                using (StreamReader sr = new StreamReader(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + "\\" + DataCenter._MainWindow.MouseType.ToString() + "_ButtonMacroList" + DataCenter._MainWindow.Device_Mouse_GM6070.Profile.ToString()))
                {
                    // The first line is split on commas. The loop skips the final piece, so a line
                    // written as "3,0,1," yields three values and ignores the empty piece after
                    // the trailing comma. Each kept piece must parse as a byte from 0 to 255,
                    // otherwise Convert.ToByte throws.
                    var MacroConfig = sr.ReadLine().Split(',');
                    for (var key = 0; key < MacroConfig.Length - 1; key++)
                    {
                        DataCenter._MainWindow.Device_Mouse_GM6070.ButtonMacroList[key] = Convert.ToByte(MacroConfig[key]);
                    }
                    sr.Close();
                }
            }


            // Walks profiles 0 to 4. For each one it loads a single enhanced pointer flag and four
            // independent DPI flags, one per DPI level, so the arrays filled here are 5 long and 5
            // by 4.
            for (int p = 0; p < 5; p++)
            {
                if (File.Exists(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + "\\" + DataCenter._MainWindow.MouseType.ToString() + "_EnhancedPointer_" + p.ToString()))
                {
                    using (StreamReader sr = new StreamReader(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + "\\" + DataCenter._MainWindow.MouseType.ToString() + "_EnhancedPointer_" + p.ToString()))
                    {
                        // Stores the file's first line as it is. A missing file gives "False", but
                        // an empty file is not turned into "False" the way the independent DPI
                        // values are below.
                        DataCenter._MainWindow.Device_Mouse_GM6070.EnhancedPointer[p] = sr.ReadLine();
                        sr.Close();
                    }
                }
                else
                {
                    DataCenter._MainWindow.Device_Mouse_GM6070.EnhancedPointer[p] = "False";
                }

                for (int x = 0; x < 4; x++)
                {
                    // Each independent DPI flag lives in its own file named by profile and level.
                    // For example, "_Independent_1_3" holds profile 1, level 3.
                    if (File.Exists(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + "\\" + DataCenter._MainWindow.MouseType.ToString() + "_Independent_" + p.ToString() + "_" + x.ToString()))
                    {
                        using (StreamReader sr = new StreamReader(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + "\\" + DataCenter._MainWindow.MouseType.ToString() + "_Independent_" + p.ToString() + "_" + x.ToString()))
                        {
                            DataCenter._MainWindow.Device_Mouse_GM6070.IndependentDPI[p, x] = sr.ReadLine();
                            sr.Close();
                        }
                    }
                    else
                    {
                        DataCenter._MainWindow.Device_Mouse_GM6070.IndependentDPI[p, x] = "False";
                    }
                    // Missing files and empty first lines both end up as "False". Later code
                    // compares against "True", so any other text also counts as off.
                    if (DataCenter._MainWindow.Device_Mouse_GM6070.IndependentDPI[p, x] == "")
                    {
                        DataCenter._MainWindow.Device_Mouse_GM6070.IndependentDPI[p, x] = "False";
                    }

                }


            }
            
            // Closes the bracket opened at the top by sending the same sync command with an empty
            // argument, once all device and file loading is done.
            DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "");
        }

        /// <summary>
        /// Puts the DPI of the current DPILevel onto the sliders and copies the resulting slider
        /// values back into DPI_X and DPI_Y. Levels 0 to 3 select DPI_1 to DPI_4. Any other level
        /// skips the slider update, but the text and DPI_X/DPI_Y are still recomputed from whatever
        /// the sliders already hold.
        /// </summary>
        private void UILoadDataFromProfile_DPI()
        {
            switch (DataCenter._MainWindow.MouseType)
            {
                case MainWindow.EnumMouseType.GM60:
                    switch (DataCenter._MainWindow.Device_Mouse_GM6070.DPILevel)
                    {
                        case 0:
                            // GM60 uses only element [0] and only the combined slider. With a raw
                            // value of 31, (31 * 50 + 50) / 100 gives 16.
                            Slider_DPI_All.SetFeedBackValue(1, ((DataCenter._MainWindow.Device_Mouse_GM6070.DPI_1[0] * 50) + 50) / 100);
                            break;
                        case 1:
                            Slider_DPI_All.SetFeedBackValue(1, ((DataCenter._MainWindow.Device_Mouse_GM6070.DPI_2[0] * 50) + 50) / 100);
                            break;
                        case 2:
                            Slider_DPI_All.SetFeedBackValue(1, ((DataCenter._MainWindow.Device_Mouse_GM6070.DPI_3[0] * 50) + 50) / 100);
                            break;
                        case 3:
                            Slider_DPI_All.SetFeedBackValue(1, ((DataCenter._MainWindow.Device_Mouse_GM6070.DPI_4[0] * 50) + 50) / 100);
                            break;
                    }
                    // On GM60 the shown text is slider value × 100, but DPI_X and DPI_Y get slider
                    // value × 50. For a slider at 16, the text reads 1600 while DPI_X and DPI_Y
                    // become 800.
                    Slider_DPI_All.TextBox_DPI.Text = (Slider_DPI_All._slider.Value * 50 * 2).ToString();
                    DataCenter._MainWindow.Device_Mouse_GM6070.DPI_X = System.Convert.ToInt32(Slider_DPI_All._slider.Value * 50);
                    DataCenter._MainWindow.Device_Mouse_GM6070.DPI_Y = System.Convert.ToInt32(Slider_DPI_All._slider.Value * 50);
                    break;
                case MainWindow.EnumMouseType.GM70_ND:
                case MainWindow.EnumMouseType.GM70_NDWL:
                case MainWindow.EnumMouseType.GM70_TI:
                case MainWindow.EnumMouseType.GM70_TIWL:
                    switch (DataCenter._MainWindow.Device_Mouse_GM6070.DPILevel)
                    {
                        case 0:
                            // GM70 variants take X and the combined slider from element [0], and Y
                            // from element [1], using steps of 100. A raw value of 15 gives (15 *
                            // 100 + 100) / 100 = 16, which shows as 1600.
                            Slider_DPI_All.SetFeedBackValue(1, ((DataCenter._MainWindow.Device_Mouse_GM6070.DPI_1[0] * 100) + 100) / 100);
                            Slider_DPI_X.SetFeedBackValue(2, ((DataCenter._MainWindow.Device_Mouse_GM6070.DPI_1[0] * 100) + 100) / 100);
                            Slider_DPI_Y.SetFeedBackValue(3, ((DataCenter._MainWindow.Device_Mouse_GM6070.DPI_1[1] * 100) + 100) / 100);
                            break;
                        case 1:
                            Slider_DPI_All.SetFeedBackValue(1, ((DataCenter._MainWindow.Device_Mouse_GM6070.DPI_2[0] * 100) + 100) / 100);
                            Slider_DPI_X.SetFeedBackValue(2, ((DataCenter._MainWindow.Device_Mouse_GM6070.DPI_2[0] * 100) + 100) / 100);
                            Slider_DPI_Y.SetFeedBackValue(3, ((DataCenter._MainWindow.Device_Mouse_GM6070.DPI_2[1] * 100) + 100) / 100);
                            break;
                        case 2:
                            Slider_DPI_All.SetFeedBackValue(1, ((DataCenter._MainWindow.Device_Mouse_GM6070.DPI_3[0] * 100) + 100) / 100);
                            Slider_DPI_X.SetFeedBackValue(2, ((DataCenter._MainWindow.Device_Mouse_GM6070.DPI_3[0] * 100) + 100) / 100);
                            Slider_DPI_Y.SetFeedBackValue(3, ((DataCenter._MainWindow.Device_Mouse_GM6070.DPI_3[1] * 100) + 100) / 100);
                            break;
                        case 3:
                            Slider_DPI_All.SetFeedBackValue(1, ((DataCenter._MainWindow.Device_Mouse_GM6070.DPI_4[0] * 100) + 100) / 100);
                            Slider_DPI_X.SetFeedBackValue(2, ((DataCenter._MainWindow.Device_Mouse_GM6070.DPI_4[0] * 100) + 100) / 100);
                            Slider_DPI_Y.SetFeedBackValue(3, ((DataCenter._MainWindow.Device_Mouse_GM6070.DPI_4[1] * 100) + 100) / 100);
                            break;
                    }                    
                    Slider_DPI_All.TextBox_DPI.Text = (Slider_DPI_All._slider.Value * 100).ToString();
                    Slider_DPI_X.TextBox_DPI.Text = (Slider_DPI_X._slider.Value * 100).ToString();
                    Slider_DPI_Y.TextBox_DPI.Text = (Slider_DPI_Y._slider.Value * 100).ToString();
                    // The independent flag is looked up by current Profile and DPILevel, which
                    // needs Profile below 5 and DPILevel below 4. Only the exact string "True"
                    // shows the separate X/Y panel and hides the combined one.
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
                    // DPI_X and DPI_Y always come from the X and Y sliders here, even when the
                    // combined panel is the one on screen.
                    DataCenter._MainWindow.Device_Mouse_GM6070.DPI_X = System.Convert.ToInt32(Slider_DPI_X._slider.Value * 100);
                    DataCenter._MainWindow.Device_Mouse_GM6070.DPI_Y = System.Convert.ToInt32(Slider_DPI_Y._slider.Value * 100);
                    break;
            }

            // Selecting the level in the combo box comes after the sliders are set, for every
            // model.
            ComboBox_DPISwitch.SelectedIndex = DataCenter._MainWindow.Device_Mouse_GM6070.DPILevel;


        }

        /// <summary>
        /// Rebuilds the general settings view from the device object. It refreshes the eight button
        /// labels by index, then maps lift distance and polling rate to combo indexes, then loads
        /// DPI and angle snapping.
        /// </summary>
        private void UILoadDataFromProfile()
        {
            ButtonSetting_ChangeButtonString(0, ref RatioButton_ButtonSetting0);
            ButtonSetting_ChangeButtonString(1, ref RatioButton_ButtonSetting1);
            ButtonSetting_ChangeButtonString(2, ref RatioButton_ButtonSetting2);
            ButtonSetting_ChangeButtonString(3, ref RatioButton_ButtonSetting3);
            ButtonSetting_ChangeButtonString(4, ref RatioButton_ButtonSetting4);
            ButtonSetting_ChangeButtonString(5, ref RatioButton_ButtonSetting5);
            ButtonSetting_ChangeButtonString(6, ref RatioButton_ButtonSetting6);
            ButtonSetting_ChangeButtonString(7, ref RatioButton_ButtonSetting7);

            // Maps the raw lift distance to a combo index: 0x09 selects 0, 0x04 selects 1, and
            // 0x00 or any other value selects 2.
            switch (DataCenter._MainWindow.Device_Mouse_GM6070.LiftDistance)
            {
                case 0x04:
                    ComboBox_LiftDistanceSwitch.SelectedIndex = 1;
                    break;
                case 0x00:
                    ComboBox_LiftDistanceSwitch.SelectedIndex = 2;
                    break;
                case 0x09:
                    ComboBox_LiftDistanceSwitch.SelectedIndex = 0;
                    break;
                default:
                    ComboBox_LiftDistanceSwitch.SelectedIndex = 2;
                    break;
            }

            switch (DataCenter._MainWindow.MouseType)
            {
                case MainWindow.EnumMouseType.GM60:
                case MainWindow.EnumMouseType.GM70_ND:
                case MainWindow.EnumMouseType.GM70_TI:
                    {
                        // Wired models get eight rate entries, rebuilt on every load. Raw codes
                        // map from 0x08 for index 0 down to 0x00 for index 7. Pairs 0xC0/0xA0,
                        // 0x80/0x40 and 0x20/0x10 each share one index. A code not listed sets no
                        // selection here.
                        ComboBox_PollingRateSwitch.Items.Clear();
                        ComboBox_PollingRateSwitch.Items.Add(TryFindResource("T_String_125Hz") as string);
                        ComboBox_PollingRateSwitch.Items.Add(TryFindResource("T_String_250Hz") as string);
                        ComboBox_PollingRateSwitch.Items.Add(TryFindResource("T_String_500Hz") as string);
                        ComboBox_PollingRateSwitch.Items.Add(TryFindResource("T_String_1000Hz") as string);
                        ComboBox_PollingRateSwitch.Items.Add(TryFindResource("T_String_1500Hz") as string);
                        ComboBox_PollingRateSwitch.Items.Add(TryFindResource("T_String_2000Hz") as string);
                        ComboBox_PollingRateSwitch.Items.Add(TryFindResource("T_String_2500Hz") as string);
                        ComboBox_PollingRateSwitch.Items.Add(TryFindResource("T_String_3000Hz") as string);
                        switch (DataCenter._MainWindow.Device_Mouse_GM6070.PollingRate)
                        {
                            case 0x08:
                                ComboBox_PollingRateSwitch.SelectedIndex = 0;
                                break;
                            case 0x04:
                                ComboBox_PollingRateSwitch.SelectedIndex = 1;
                                break;
                            case 0x02:
                                ComboBox_PollingRateSwitch.SelectedIndex = 2;
                                break;
                            case 0x01:
                                ComboBox_PollingRateSwitch.SelectedIndex = 3;
                                break;
                            case 0xC0:
                            case 0xA0:
                                ComboBox_PollingRateSwitch.SelectedIndex = 4;
                                break;
                            case 0x80:
                            case 0x40:
                                ComboBox_PollingRateSwitch.SelectedIndex = 5;
                                break;
                            case 0x20:
                            case 0x10:
                                ComboBox_PollingRateSwitch.SelectedIndex = 6;
                                break;
                            case 0x00:
                                ComboBox_PollingRateSwitch.SelectedIndex = 7;
                                break;
                        }
                        break;
                    }
                case MainWindow.EnumMouseType.GM70_NDWL:
                case MainWindow.EnumMouseType.GM70_TIWL:
                    {
                        // Wireless models list only four rates and read PollingRate_Wireless
                        // rather than PollingRate. They use the same first four codes, 0x08, 0x04,
                        // 0x02 and 0x01.
                        ComboBox_PollingRateSwitch.Items.Clear();
                        ComboBox_PollingRateSwitch.Items.Add(TryFindResource("T_String_125Hz") as string);
                        ComboBox_PollingRateSwitch.Items.Add(TryFindResource("T_String_250Hz") as string);
                        ComboBox_PollingRateSwitch.Items.Add(TryFindResource("T_String_500Hz") as string);
                        ComboBox_PollingRateSwitch.Items.Add(TryFindResource("T_String_1000Hz") as string);
                        switch (DataCenter._MainWindow.Device_Mouse_GM6070.PollingRate_Wireless)
                        {
                            case 0x08:
                                ComboBox_PollingRateSwitch.SelectedIndex = 0;
                                break;
                            case 0x04:
                                ComboBox_PollingRateSwitch.SelectedIndex = 1;
                                break;
                            case 0x02:
                                ComboBox_PollingRateSwitch.SelectedIndex = 2;
                                break;
                            case 0x01:
                                ComboBox_PollingRateSwitch.SelectedIndex = 3;
                                break;
                        }
                        break;
                    }
            }
            
            // DPI is loaded after the polling rate, and angle snapping is passed to its slider as
            // the raw stored value.
            UILoadDataFromProfile_DPI();
            Slider_AngleSnapping.SetFeedBackValue(0, DataCenter._MainWindow.Device_Mouse_GM6070.AngleSnapping);
        }

        /// <summary>
        /// Any change of the mouse button choice is handed straight to ButtonFunction_MouseButtons.
        /// </summary>
        private void ComboBox_MouseButtonSelector_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ButtonFunction_MouseButtons();
        }

        /// <summary>
        /// Decodes one button's entry in ProfileData, which starts at 60 + 6 × the device's
        /// ButtonNumber. For button 2 that is bytes 72, 73 and 74. The first byte picks the action
        /// group, and the following bytes pick the item within it. Branches are tested in order,
        /// and the first match sets the selectors. An entry that matches nothing leaves every
        /// selector as it was.
        /// </summary>
        private void ButtonUILoadDataFromProfile(int ButtonNumber)
        {
            // First byte 1 selects action index 1, with the second byte picking the mouse button.
            // Values 1, 2 and 4 give indexes 0, 1 and 2, while 8 gives 4 and 16 gives 3, so the
            // last two are swapped relative to bit order.
            if ((DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData[60 + 6 * DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber] == 1) && (DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData[60 + 6 * DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber + 1] == 1))
            {
                ComboBox_ActionsSelector.SelectedIndex = 1;
                ComboBox_MouseButtonSelector.SelectedIndex = 0;
            }
            else if ((DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData[60 + 6 * DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber] == 1) && (DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData[60 + 6 * DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber + 1] == 2))
            {
                ComboBox_ActionsSelector.SelectedIndex = 1;
                ComboBox_MouseButtonSelector.SelectedIndex = 1;
            }
            else if ((DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData[60 + 6 * DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber] == 1) && (DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData[60 + 6 * DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber + 1] == 4))
            {
                ComboBox_ActionsSelector.SelectedIndex = 1;
                ComboBox_MouseButtonSelector.SelectedIndex = 2;
            }
            else if ((DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData[60 + 6 * DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber] == 1) && (DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData[60 + 6 * DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber + 1] == 8))
            {
                ComboBox_ActionsSelector.SelectedIndex = 1;
                ComboBox_MouseButtonSelector.SelectedIndex = 4;
            }
            else if ((DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData[60 + 6 * DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber] == 1) && (DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData[60 + 6 * DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber + 1] == 16))
            {
                ComboBox_ActionsSelector.SelectedIndex = 1;
                ComboBox_MouseButtonSelector.SelectedIndex = 3;
            }
            else if ((DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData[60 + 6 * DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber] == 0) && (DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData[60 + 6 * DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber + 1] == 0))
            {
                ComboBox_ActionsSelector.SelectedIndex = 1;
                ComboBox_MouseButtonSelector.SelectedIndex = 5;
            }
            else if ((DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData[60 + 6 * DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber] == 0) && (DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData[60 + 6 * DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber + 1] == 1))
            {
                ComboBox_ActionsSelector.SelectedIndex = 1;
                ComboBox_MouseButtonSelector.SelectedIndex = 6;
            }
            else if (DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData[60 + 6 * DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber] == 2)
            {
                ComboBox_ActionsSelector.SelectedIndex = 2;
                // First byte 2 is a keyboard action. The third byte, not the second, is passed to
                // Scan2Hid to fetch the key name shown in the text box.
                TextBox_KBFunc.Text = DataCenter._MainWindow.Scan2Hid.GetKeyNameFromHid(DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData[60 + 6 * DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber + 2]);
            }
            else if ((DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData[60 + 6 * DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber] == 3) && (DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData[60 + 6 * DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber + 1] == 226))
            {
                // First byte 3 is a multimedia action. The second byte is matched against six
                // fixed codes, which select multimedia indexes 0 to 5 in the order listed.
                ComboBox_ActionsSelector.SelectedIndex = 3;
                ComboBox_MultimediaSelector.SelectedIndex = 0;
            }
            else if ((DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData[60 + 6 * DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber] == 3) && (DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData[60 + 6 * DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber + 1] == 233))
            {
                ComboBox_ActionsSelector.SelectedIndex = 3;
                ComboBox_MultimediaSelector.SelectedIndex = 1;
            }
            else if ((DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData[60 + 6 * DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber] == 3) && (DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData[60 + 6 * DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber + 1] == 234))
            {
                ComboBox_ActionsSelector.SelectedIndex = 3;
                ComboBox_MultimediaSelector.SelectedIndex = 2;
            }
            else if ((DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData[60 + 6 * DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber] == 3) && (DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData[60 + 6 * DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber + 1] == 205))
            {
                ComboBox_ActionsSelector.SelectedIndex = 3;
                ComboBox_MultimediaSelector.SelectedIndex = 3;
            }
            else if ((DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData[60 + 6 * DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber] == 3) && (DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData[60 + 6 * DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber + 1] == 181))
            {
                ComboBox_ActionsSelector.SelectedIndex = 3;
                ComboBox_MultimediaSelector.SelectedIndex = 4;
            }
            else if ((DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData[60 + 6 * DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber] == 3) && (DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData[60 + 6 * DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber + 1] == 182))
            {
                ComboBox_ActionsSelector.SelectedIndex = 3;
                ComboBox_MultimediaSelector.SelectedIndex = 5;
            }
            else if (DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData[60 + 6 * DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber] == 23)
            {
                ComboBox_ActionsSelector.SelectedIndex = 4;
                ComboBox_ProfileSelector.SelectedIndex = 0;
                // First byte 23 selects profile option 0, and the second byte is used directly as
                // the profile number index. It must therefore be within the combo box's range.
                ComboBox_ProfileNumber.SelectedIndex = DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData[(60 + 6 * DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber) + 1];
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
                // First bytes 11 and 12 map to DPI selector indexes 0 and 1 under action index 5.
                ComboBox_ActionsSelector.SelectedIndex = 5;
                ComboBox_DPISelector.SelectedIndex = 0;
            }
            else if (DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData[60 + 6 * DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber] == 12)
            {
                ComboBox_ActionsSelector.SelectedIndex = 5;
                ComboBox_DPISelector.SelectedIndex = 1;
            }
            else if (DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData[60 + 6 * DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber] == 20)
            {
                // bSelf is true only while the action and macro combo boxes are being set here. It
                // is cleared afterward, so code that checks it can tell these changes apart from
                // ones the user makes.
                bSelf = true;
                ComboBox_ActionsSelector.SelectedIndex = 6;
                // The macro index comes from ButtonMacroList at the ButtonNumber parameter, not at
                // the device's ButtonNumber. A stored 0 and a stored 1 both select index 0, and a
                // stored n above 0 selects index n − 1.
                if (DataCenter._MainWindow.Device_Mouse_GM6070.ButtonMacroList[ButtonNumber] == 0)
                {
                    ComboBox_MacroStitch.SelectedIndex = 0;
                }
                else
                {
                    ComboBox_MacroStitch.SelectedIndex = Convert.ToByte(DataCenter._MainWindow.Device_Mouse_GM6070.ButtonMacroList[ButtonNumber] - 1);
                }
                bSelf = false;
            }
            else if (DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData[60 + 6 * DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber] == 255)
            {
                // First byte 255 selects the last action group, index 7, with no further selector
                // to set.
                ComboBox_ActionsSelector.SelectedIndex = 7;
            }
        }
    }   //class
}   //namespace
