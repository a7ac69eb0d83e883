using System;
using System.Windows;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Resources;

namespace UC_Mystic_Light
{
    public partial class MainWindow : UserControl
    {
        /// <summary>
        /// Clears every device button, then re-selects only the one whose list index matches this
        /// checkbox's Tag, so exactly one part stays highlighted. IsPartEvent is dropped to false
        /// first because setting IsChecked on other boxes re-raises this handler; without the guard
        /// each nested call would redo the whole pass.
        /// </summary>
        private void PartName_Checked(object sender, RoutedEventArgs e)
        {
            if (IsPartEvent)
            {
                IsPartEvent = false;

                foreach (var device in DeviceButtonArray)
                {
                    if (device != null)
                    {
                        device.PartName.IsChecked = false;
                        device.SetState(false);
                        if (device.iListIndex == Convert.ToInt32((sender as CheckBox).Tag))
                        {
                            device.UserControl_MouseLeftButtonUp_1(null, null);
                        }
                    }
                }


                CheckBox cb = sender as CheckBox;
                cb.IsChecked = true;
                SetStyleZone(Convert.ToInt32(cb.Tag));

                if (MainData.List_PartItem[(CurrentPartIndex)].RGBMode == true)
                {
                    ColorPalette.ColorBlockFocus = 4;
                    ColorPalette.RainbowColor.IsChecked = true;
                }
                // Raised while the R, G and B boxes are filled from stored values, so text-change
                // handlers can tell a load from a user edit; it must be lowered again before the
                // swatch matching below.
                IsTextChangeEvent = true;
                ColorPalette.Text_ColorR.Text = MainData.List_PartItem[(CurrentPartIndex)].RGBValue[0].ToString();
                ColorPalette.Text_ColorG.Text = MainData.List_PartItem[(CurrentPartIndex)].RGBValue[1].ToString();
                ColorPalette.Text_ColorB.Text = MainData.List_PartItem[(CurrentPartIndex)].RGBValue[2].ToString();
                IsTextChangeEvent = false;

                // Optimize 7 color UI 
                if (tempList.Count > 0)
                {
                    if ((tempList[0].Chipest[0] == EnumChipest.SIO6795 && tempList[0].DeviceName[0] == EnumDeviceName.MB_Gaming_LED) ||
                        (tempList[0].MainDevice == "VID_0DB0&PID_0D50") ||
                        (tempList[0].MainDevice == "VID_0DB0&PID_0D11") ||
                        (tempList[0].MainDevice == "VID_0DB0&PID_0B30"))
                    {
                        // Maps the stored RGB onto the preset swatch grid by testing each channel
                        // against 255. Only full-on channels count, so for example (255, 255, 0)
                        // selects index 1 and (255, 100, 0) falls back to Red at index 0. A colour
                        // with no channel at 255 also lands on Red here.
                        if (MainData.List_PartItem[(CurrentPartIndex)].RGBValue[0] == 255)
                        {
                            if (MainData.List_PartItem[(CurrentPartIndex)].RGBValue[1] == 255)
                            {
                                if (MainData.List_PartItem[(CurrentPartIndex)].RGBValue[2] == 255)
                                {
                                    ColorPalette2.GridViewSelectIndex = 6; // White
                                }
                                else
                                {
                                    ColorPalette2.GridViewSelectIndex = 1; // Yellow
                                }
                            }
                            else if (MainData.List_PartItem[(CurrentPartIndex)].RGBValue[2] == 255)
                            {                                
                                ColorPalette2.GridViewSelectIndex = 5; // Magenta
                            }
                            else
                            {
                                ColorPalette2.GridViewSelectIndex = 0; // Red
                            }
                        }
                        else if (MainData.List_PartItem[(CurrentPartIndex)].RGBValue[1] == 255)
                        {
                            if (MainData.List_PartItem[(CurrentPartIndex)].RGBValue[2] == 255)
                            {                                
                                ColorPalette2.GridViewSelectIndex = 3; // Cyan
                            }
                            else
                            {
                                ColorPalette2.GridViewSelectIndex = 2; // Green
                            }
                        }
                        else if (MainData.List_PartItem[(CurrentPartIndex)].RGBValue[2] == 255)
                        {   
                            ColorPalette2.GridViewSelectIndex = 4; // Blue
                        }
                        else
                        {
                            ColorPalette2.GridViewSelectIndex = 0; // Red
                        }

                        // On this device, rainbow mode overrides whatever colour swatch was
                        // matched above, so this check must come after the colour branches.
                        if (tempList[0].MainDevice == "VID_0DB0&PID_0D11" && MainData.List_PartItem[CurrentPartIndex].RGBMode == true)
                        {
                            ColorPalette2.GridViewSelectIndex = 7; // RGB
                        }
                    }
                    else if (tempList[0].MainDevice == "VID_0DB0&PID_0D2E")
                    {
                        // This device uses a different grid order with one extra slot, so the
                        // indices are shifted against the branch above. A red channel of 255 with
                        // green of 128 picks index 1, which comes before the plain 255/255 case.
                        // If red is not 255 and neither green nor blue is 255, index 0 is set.
                        if (MainData.List_PartItem[(CurrentPartIndex)].RGBValue[0] == 255)
                        {
                            if (MainData.List_PartItem[(CurrentPartIndex)].RGBValue[1] == 255)
                            {
                                if (MainData.List_PartItem[(CurrentPartIndex)].RGBValue[2] == 255)
                                {
                                    ColorPalette2.GridViewSelectIndex = 7; // White
                                }
                                else
                                {
                                    ColorPalette2.GridViewSelectIndex = 2; // Yellow
                                }
                            }
                            else if (MainData.List_PartItem[(CurrentPartIndex)].RGBValue[1] == 128)
                            {
                                ColorPalette2.GridViewSelectIndex = 1; // Yellow
                            }
                            else if (MainData.List_PartItem[(CurrentPartIndex)].RGBValue[2] == 255)
                            {
                                ColorPalette2.GridViewSelectIndex = 6; // Magenta
                            }
                            else
                            {
                                ColorPalette2.GridViewSelectIndex = 0; // Red
                            }
                        }
                        else if (MainData.List_PartItem[(CurrentPartIndex)].RGBValue[1] == 255)
                        {
                            if (MainData.List_PartItem[(CurrentPartIndex)].RGBValue[2] == 255)
                            {
                                ColorPalette2.GridViewSelectIndex = 4; // Cyan
                            }
                            else
                            {
                                ColorPalette2.GridViewSelectIndex = 3; // Green
                            }
                        }
                        else if (MainData.List_PartItem[(CurrentPartIndex)].RGBValue[2] == 255)
                        {
                            ColorPalette2.GridViewSelectIndex = 5; // Blue
                        }
                        else
                        {
                            ColorPalette2.GridViewSelectIndex = 0; // Red
                        }
                    }
                }

                // Flip side and animation are refreshed only after the zone, style list and
                // colours have all been loaded, so they reflect the new part.
                SetFlipSide(Convert.ToInt32(cb.Tag));
                SetAnimation();
                // Re-arming the guard must stay last, after every programmatic IsChecked change
                // above, or those changes would re-enter this handler.
                IsPartEvent = true;
            }
        }

        /// <summary>
        /// Loads the style list, sliders and saved selection for the part at index and makes it
        /// current. index must be a valid position in MainData.List_PartItem; it is read before any
        /// other check.
        /// </summary>
        public void SetStyleZone(int index)
        {
            CurrentPartIndex = index;
            CurrentStyleIndex = MainData.List_PartItem[index].StyleSelectIndex;

            // This chipset never shows speed or brightness sliders. Other parts hide a slider
            // whose maximum, element 0, is zero, because zero means the part has no such control.
            if (MainData.List_PartItem != null && MainData.List_PartItem[index].Chipest[0] == EnumChipest.NUC126_MB800)
            {
                Slider_Speed.Visibility = Visibility.Collapsed;
                Slider_Brightness.Visibility = Visibility.Collapsed;
            }
            else
            {
                Slider_Speed.Visibility = (MainData.List_PartItem[index].Speed[0] == 0) ? 
                                                Visibility.Collapsed : Visibility.Visible;

                Slider_Brightness.Visibility = (MainData.List_PartItem[index].Brightness[0] == 0) ? 
                                                Visibility.Collapsed : Visibility.Visible;
            }

            // The maximum is only updated when positive, so a zero maximum leaves the previous
            // value in place. Element 1 then supplies the current value.
            if (MainData.List_PartItem[index].Speed[0] > 0)
            {
                Slider_Speed._slider.Maximum = MainData.List_PartItem[index].Speed[0];
            }

            if (MainData.List_PartItem[index].Brightness[0] > 0)
            {
                Slider_Brightness._slider.Maximum = MainData.List_PartItem[index].Brightness[0];
            }

            Slider_Speed.SetFeedBackValue(MainData.List_PartItem[index].Speed[1]);
            Slider_Brightness.SetFeedBackValue(MainData.List_PartItem[index].Brightness[1]);
            // Fade-out always starts at 1 whenever a zone is chosen; nothing from the part item is
            // restored for it.
            Slider_FadeOut.SetFeedBackValue(1);

            // All multi-colour panels start hidden on each zone change; the style selection
            // handlers decide which one to show.
            canMultiColors.Visibility = Visibility.Collapsed;

            JargbV2_canMultiColors.Visibility = Visibility.Collapsed;

            MultiColorAll.Visibility = Visibility.Collapsed;            // ALL
            lblCAll.Visibility = Visibility.Collapsed;                  // ALL
            canCPUTemp_MultiColors.Visibility = Visibility.Collapsed;
            canVGAOff_MultiSelect.Visibility = Visibility.Collapsed;


            ComboBox_Style.Items.Clear();
            string str = "";
            string name = "";

            // Some devices get a fixed style list from a per-device enum instead of the part's own
            // Style list. Each entry's label is looked up as a resource named "StringStyle" plus
            // the enum name, so a new enum member needs a matching string resource or the item
            // will be null.
            switch (MainData.List_PartItem[index].MainDevice)
            {
                case "VID_1462&PID_1565":   // 0x1565 / X670-E MAG TOMAHAWK Wifi, B650E MAG TOMAHAWK Wifi, X670E TACHYON, X670E CARBON WIFI
                    {  
                        // The firmware version must be read before choosing between the V6 list
                        // and the older style list.
                        Multimedia.Device_PerKey.Get_FWVer();
                        if (Class_PerKey.FW_Version >= 6)
                        {
                            foreach (Class_PerKey.Enum_ComboBox_LED_Style_V6 item in Enum.GetValues(typeof(Class_PerKey.Enum_ComboBox_LED_Style_V6)))
                            {
                                name = item.ToString();
                                str = (string)MainData.main_entry.TryFindResource("StringStyle" + name);
                                ComboBox_Style.Items.Add(str);
                            }
                        }
                        else
                        {
                            foreach (Class_PerKey.Enum_ComboBox_LED_Style item in Enum.GetValues(typeof(Class_PerKey.Enum_ComboBox_LED_Style)))
                            {
                                name = item.ToString();
                                str = (string)MainData.main_entry.TryFindResource("StringStyle" + name);
                                ComboBox_Style.Items.Add(str);
                            }
                        }
                    }
                    break;
                case "VID_1462&PID_1603":
                case "VID_0DB0&PID_1607":   // 0x1607 /X670E-I AORUS STRIX
                    {
                        foreach (Class_24Zone.Enum_ComboBox_LED_Style item in Enum.GetValues(typeof(Class_24Zone.Enum_ComboBox_LED_Style)))
                        {
                            name = item.ToString();
                            str = (string)MainData.main_entry.TryFindResource("StringStyle" + name);
                            ComboBox_Style.Items.Add(str);
                        }
                    }
                    break;
                case "VID_0DB0&PID_1801":
                case "VID_0DB0&PID_2654":      // new AORUS STRIX
                    {
                        foreach (Class_25Zone.Enum_ComboBox_LED_Style item in Enum.GetValues(typeof(Class_25Zone.Enum_ComboBox_LED_Style)))
                        {
                            name = item.ToString();
                            str = (string)MainData.main_entry.TryFindResource("StringStyle" + name);
                            ComboBox_Style.Items.Add(str);
                        }
                    }
                    break;

                case "VID_0DB0&PID_1605":
                    {
                        foreach (Class_26Zone.Enum_ComboBox_LED_Style item in Enum.GetValues(typeof(Class_26Zone.Enum_ComboBox_LED_Style)))
                        {
                            name = item.ToString();
                            str = (string)MainData.main_entry.TryFindResource("StringStyle" + name);
                            ComboBox_Style.Items.Add(str);
                        }
                    }
                    break;

                case "VID_0DB0&PID_1620": //for QTV monitor strike pro            
                case "VID_0DB0&PID_B231":       // MB Gaming LED
                    {
                        foreach (Class_STRIKE_PRO_WIRELESS.Enum_ComboBox_LED_Style item in Enum.GetValues(typeof(Class_STRIKE_PRO_WIRELESS.Enum_ComboBox_LED_Style)))
                        {
                            name = item.ToString();
                            str = (string)MainData.main_entry.TryFindResource("StringStyle" + name);
                            ComboBox_Style.Items.Add(str);
                        }
                    }
                    break;
                case "VID_0DB0&PID_32C0": //for QTV monitor strike 700           
                case "VID_0DB0&PID_8E9A":       // MB Gaming LED2
                    {
                        foreach (Class_STRIKE_700_WIRELESS_8K_HE.Enum_ComboBox_LED_Style item in Enum.GetValues(typeof(Class_STRIKE_700_WIRELESS_8K_HE.Enum_ComboBox_LED_Style)))
                        {
                            name = item.ToString();
                            str = (string)MainData.main_entry.TryFindResource("StringStyle" + name);
                            ComboBox_Style.Items.Add(str);
                        }
                    }
                    break;
                default:
                    {
                        for (int i = 0; i < MainData.List_PartItem[index].Style.Count; ++i)
                        {
                            name = MainData.List_PartItem[index].Style[i].ToString();
                            str = (string)MainData.main_entry.TryFindResource("StringStyle" + name);
                            ComboBox_Style.Items.Add(str);
                        }
                    }
                    break;
            }           

            // The extra "director" entry is appended last, and only when every listed condition
            // holds. The block that follows relies on it being last, since it selects Items.Count
            // - 1.
            if ((MainData.List_PartItem[index].Chipest[0] == EnumChipest.NUC126_Z490) ||
                    (MainData.List_PartItem[index].Chipest[0] == EnumChipest.NUC126_7D26))
            {
                if ((CheckIsI600()) || (CheckIsI700()) ||
                    (DataCenter.PlatformInfo.MKT.IndexOf("X670") > -1) ||
                    (DataCenter.PlatformInfo.MKT.IndexOf("B650") > -1))
                {
                    if (MainData.SupportMixEffect == true)
                    {
                        if (bSelectAllSwitchChecked == true)
                        {
                            ComboBox_Style.Items.Add((string)MainData.main_entry.TryFindResource("StringLabelDirector"));
                        }
                    }
                }
            }

            bool bMixEffectSelected = false;

            if ((MainData.List_PartItem[index].Chipest[0] == EnumChipest.NUC126_Z490) ||
                (MainData.List_PartItem[index].Chipest[0] == EnumChipest.NUC126_7D26))
            {
                if ((CheckIsI600()) || (CheckIsI700()) ||
                    (DataCenter.PlatformInfo.MKT.IndexOf("X670") > -1) ||
                     (DataCenter.PlatformInfo.MKT.IndexOf("B650") > -1))
                {
                    if (MainData.SupportMixEffect == true)
                    {
                        if (bSelectAllSwitchChecked == true)
                        {
                            // The saved mix-effect flag is compared to the literal "True", so any
                            // other stored text means the effect was not selected. When it
                            // matches, the normal per-device style restore below is skipped.
                            if (MainData.GetRegKey("LED", "MB_MixEffectSelected") == "True")
                            {
                                ComboBox_Style.SelectedIndex = ComboBox_Style.Items.Count - 1;
                                bMixEffectSelected = true;
                            }
                        }
                    }
                }
            }

            if (!bMixEffectSelected)
            {
                if (MainData.List_PartItem[index].MainDevice == "VID_1462&PID_1565" ||
                    MainData.List_PartItem[index].MainDevice == "VID_1462&PID_1601" ||
                    MainData.List_PartItem[index].MainDevice == "VID_0DB0&PID_1602" ||
                    MainData.List_PartItem[index].MainDevice == "VID_0DB0&PID_1604" ||
                    MainData.List_PartItem[index].MainDevice == "VID_0DB0&PID_1606" ||
                    MainData.List_PartItem[index].MainDevice == "VID_0DB0&PID_1608" ||
                    MainData.List_PartItem[index].MainDevice == "VID_0DB0&PID_2633" ||
                    MainData.List_PartItem[index].MainDevice == "VID_1462&PID_1603" ||
                    MainData.List_PartItem[index].MainDevice == "VID_0DB0&PID_1607" ||
                    MainData.List_PartItem[index].MainDevice == "VID_0DB0&PID_1801" ||
                    MainData.List_PartItem[index].MainDevice == "VID_0DB0&PID_2654" ||
                    MainData.List_PartItem[index].MainDevice == "VID_0DB0&PID_1605")
                {
                    // These devices keep their style index in the profile file, keyed by device
                    // ID. With no profile, meaning an index of 0 or less, the method returns here,
                    // so the JARGB section below is never reached for them. The third argument is
                    // the default used when the key is absent: 5 for most boards, 2 for the second
                    // group and 0 for the last.
                    if (CurrentProfileIndex <= 0) { return; }
                    Class_INI ini = new Class_INI("Profile_" + CurrentProfileIndex.ToString() + ".cfg");

                    switch (MainData.List_PartItem[index].MainDevice)
                    {
                        case "VID_1462&PID_1565":       // zone with static 
                            // Convert.ToInt32 throws if the stored value is not an integer. The
                            // index is not checked against the item count.
                            ComboBox_Style.SelectedIndex = Convert.ToInt32(ini.IniReadValue(MainData.List_PartItem[index].MainDevice, "StyleSelectIndex", 5.ToString()));
                            break;
                        case "VID_1462&PID_1601":
                        case "VID_0DB0&PID_1602":
                        case "VID_0DB0&PID_1604":
                        case "VID_0DB0&PID_1606":
                        case "VID_0DB0&PID_1608":
                        case "VID_0DB0&PID_2633":
                            ComboBox_Style.SelectedIndex = Convert.ToInt32(ini.IniReadValue(MainData.List_PartItem[index].MainDevice, "StyleSelectIndex", 2.ToString()));
                            break;
                        case "VID_1462&PID_1603":
                        case "VID_0DB0&PID_1607":
                            ComboBox_Style.SelectedIndex = Convert.ToInt32(ini.IniReadValue(MainData.List_PartItem[index].MainDevice, "StyleSelectIndex", 5.ToString()));
                            break;
                        case "VID_0DB0&PID_1801":
                        case "VID_0DB0&PID_2654":
                            ComboBox_Style.SelectedIndex = Convert.ToInt32(ini.IniReadValue(MainData.List_PartItem[index].MainDevice, "StyleSelectIndex", 5.ToString()));
                            break;
                        case "VID_0DB0&PID_1605":
                            ComboBox_Style.SelectedIndex = Convert.ToInt32(ini.IniReadValue(MainData.List_PartItem[index].MainDevice, "StyleSelectIndex", 5.ToString()));
                            break;
                        case "VID_0DB0&PID_B231":
                        case "VID_0DB0&PID_1620"://for QTV monitor strike pro
                            ComboBox_Style.SelectedIndex = Convert.ToInt32(ini.IniReadValue(MainData.List_PartItem[index].MainDevice, "StyleSelectIndex", 0.ToString()));
                            break;
                        case "VID_0DB0&PID_8E9A":
                        case "VID_0DB0&PID_32C0": //for QTV monitor strike 700  
                            ComboBox_Style.SelectedIndex = Convert.ToInt32(ini.IniReadValue(MainData.List_PartItem[index].MainDevice, "StyleSelectIndex", 0.ToString()));
                            break;

                        default:
                            break;
                    }
                }
                else if (MainData.List_PartItem[index].MainDevice == "VID_1462&PID_3FA4")
                {   // X670-E MAG TOMAHAWK FO 27"
                    // While the monitor reports off, this device is forced to the first style,
                    // whatever was saved.
                    if (bMonitorStatus == false)
                    {
                        ComboBox_Style.SelectedIndex = 0;
                    }
                    else
                    {
                        ComboBox_Style.SelectedIndex = CurrentStyleIndex;
                    }
                }
                else
                {
                    ComboBox_Style.SelectedIndex = CurrentStyleIndex;
                }
            }

            // Jargb v2 setting
            if (MainData.bSupportJargbV2.Equals(true))
            {
                JargbV2_canCPUTemp_MultiColors.Visibility = Visibility.Collapsed;

                if (MainData.List_PartItem[CurrentPartIndex].Chipest[0] != EnumChipest.NUC126_MB800)
                {
                    // Brightness
                    if (MainData.List_PartItem[index].Brightness[1] > 0)
                    {
                        JargbV2_Slider_Brightness.SetFeedBackValue(MainData.List_PartItem[index].Brightness[1]);
                    }
                    else
                    {
                        JargbV2_Slider_Brightness.SetFeedBackValue(1);
                    }

                    // Speed
                    if (MainData.List_PartItem[index].Speed[1] > 0)
                    {
                        JargbV2_Slider_Speed.SetFeedBackValue(MainData.List_PartItem[index].Speed[1]);
                    }
                    else
                    {
                        JargbV2_Slider_Speed.SetFeedBackValue(1);
                    }
                }               

                int num = 0;
                string name_jargb = string.Empty;

                // The JARGB lists are keyed by the device combo's selected index, not by the index
                // argument. The count test guards against an out-of-range read; when it fails, the
                // name stays empty and no branch matches.
                num = ComboBox_Device.SelectedIndex;

                if (MainData.List_PartItem.Count > num) { name_jargb = MainData.List_PartItem[num].ShowName; }

                // Only parts whose display name marks them as JARGB or EZ Conn are handled. Which
                // grid is visible decides whether the single Gen1 list or the eight per-channel
                // lists are filled.
                if (name_jargb.Contains("JRAINBOW") || name_jargb.Contains("JARGB_V2_") || name_jargb.Contains("EZ Conn"))
                {
                    if (JargbV2_Basic_Gen1_Grid.Visibility.Equals(Visibility.Visible))
                    {
                        Jargb_V2_Gen1_ComboBox_Style.Items.Clear();

                        for (int i = 0; i < MainData.List_PartItem[num].Style.Count; ++i)
                        {
                            name = MainData.List_PartItem[num].Style[i].ToString();
                            str = (string)MainData.main_entry.TryFindResource("StringStyle" + name);
                            Jargb_V2_Gen1_ComboBox_Style.Items.Add(str);
                        }
                        Jargb_V2_Gen1_ComboBox_Style.SelectedIndex = MainData.List_PartItem[num].StyleSelectIndex;
                    }
                    else if (JargbV2_Basic_Gen2_Grid.Visibility.Equals(Visibility.Visible))
                    {
                        int iGeneration = 1;        // SetReg

                        // The generation is taken from the name and builds the registry key, for
                        // example "MB_JARGB_V2_Basic2_3" for generation 2 and profile 3. "EZ Conn"
                        // maps to 4, and any unrecognised name falls back to 1.
                        if (name_jargb.Contains("V2_1")) { iGeneration = 1; }
                        else if (name_jargb.Contains("V2_2")) { iGeneration = 2; }
                        else if (name_jargb.Contains("V2_3")) { iGeneration = 3; }
                        else if (name_jargb.Contains("EZ Conn")) { iGeneration = 4; }
                        else { iGeneration = 1; }

                        string strRegValue = MainData.GetRegKey("LED", "MB_JARGB_V2_Basic" + iGeneration.ToString()
                            + "_" + CurrentProfileIndex.ToString());

                        // Parsing the saved registry data has to come before the selection loop,
                        // which reads MainData.JargbV2_Gen2_Basic_Style.
                        JARGB_V2_Parser_Basic_SaveDataReg(strRegValue);

                        Jargb_V2_ComboBox_Style1.Items.Clear();

                        Jargb_V2_ComboBox_Style2.Items.Clear();

                        Jargb_V2_ComboBox_Style3.Items.Clear();

                        Jargb_V2_ComboBox_Style4.Items.Clear();

                        Jargb_V2_ComboBox_Style5.Items.Clear();

                        Jargb_V2_ComboBox_Style6.Items.Clear();

                        Jargb_V2_ComboBox_Style7.Items.Clear();

                        Jargb_V2_ComboBox_Style8.Items.Clear();

                        Jargb_V2_Gen1_ComboBox_Style.Items.Clear();

                        for (int i = 0; i < MainData.List_PartItem[num].Style.Count; ++i)
                        {
                            name = MainData.List_PartItem[num].Style[i].ToString();
                            str = (string)MainData.main_entry.TryFindResource("StringStyle" + name);

                            // Effects in the excluded name set only go into the Gen1 list; the
                            // eight channel lists hold the rest. The MB800 set differs from the
                            // others only in leaving out Flame and MusicRecreation. The chipset is
                            // taken from entry 0, not from entry num.
                            if ((MainData.List_PartItem != null) &&
                                (MainData.List_PartItem[0].Chipest[0] == EnumChipest.NUC126_MB800))
                            {
                                if (name.Equals("CPUTemp") ||
                                    name.Equals("MusicConcert") ||
                                    name.Equals("MusicMusic") ||
                                    name.Equals("Weather")
                                    )
                                {
                                    Jargb_V2_Gen1_ComboBox_Style.Items.Add(str);
                                }
                                else
                                {
                                    Jargb_V2_ComboBox_Style1.Items.Add(str);
                                    Jargb_V2_ComboBox_Style2.Items.Add(str);
                                    Jargb_V2_ComboBox_Style3.Items.Add(str);
                                    Jargb_V2_ComboBox_Style4.Items.Add(str);
                                    Jargb_V2_ComboBox_Style5.Items.Add(str);
                                    Jargb_V2_ComboBox_Style6.Items.Add(str);
                                    Jargb_V2_ComboBox_Style7.Items.Add(str);
                                    Jargb_V2_ComboBox_Style8.Items.Add(str);
                                    Jargb_V2_Gen1_ComboBox_Style.Items.Add(str);
                                }
                            }
                            else
                            {
                                if (name.Equals("Flame") ||
                                    name.Equals("CPUTemp") ||
                                    name.Equals("MusicConcert") ||
                                    name.Equals("MusicMusic") ||
                                    name.Equals("MusicRecreation") ||
                                    name.Equals("Weather")
                                    )
                                {
                                    Jargb_V2_Gen1_ComboBox_Style.Items.Add(str);
                                }
                                else
                                {
                                    Jargb_V2_ComboBox_Style1.Items.Add(str);
                                    Jargb_V2_ComboBox_Style2.Items.Add(str);
                                    Jargb_V2_ComboBox_Style3.Items.Add(str);
                                    Jargb_V2_ComboBox_Style4.Items.Add(str);
                                    Jargb_V2_ComboBox_Style5.Items.Add(str);
                                    Jargb_V2_ComboBox_Style6.Items.Add(str);
                                    Jargb_V2_ComboBox_Style7.Items.Add(str);
                                    Jargb_V2_ComboBox_Style8.Items.Add(str);
                                    Jargb_V2_Gen1_ComboBox_Style.Items.Add(str);
                                }
                            }                           
                        }

                        // Each of the eight channels selects the position whose style string
                        // equals its saved value. If there is no match, that channel's selection
                        // is left unchanged. If there are duplicates, the last match wins. These
                        // positions are taken from listJargbV2BasicStyleString, so that list's
                        // order has to match the filtered order added to the combo boxes above.
                        for (int j = 0 ; j < listJargbV2BasicStyleString.Count; j++)
                        {
                            if (listJargbV2BasicStyleString[j].Equals(MainData.JargbV2_Gen2_Basic_Style[0]))
                            {
                                Jargb_V2_ComboBox_Style1.SelectedIndex = j;
                            }

                            if (listJargbV2BasicStyleString[j].Equals(MainData.JargbV2_Gen2_Basic_Style[1]))
                            {
                                Jargb_V2_ComboBox_Style2.SelectedIndex = j;
                            }

                            if (listJargbV2BasicStyleString[j].Equals(MainData.JargbV2_Gen2_Basic_Style[2]))
                            {
                                Jargb_V2_ComboBox_Style3.SelectedIndex = j;
                            }

                            if (listJargbV2BasicStyleString[j].Equals(MainData.JargbV2_Gen2_Basic_Style[3]))
                            {
                                Jargb_V2_ComboBox_Style4.SelectedIndex = j;
                            }

                            if (listJargbV2BasicStyleString[j].Equals(MainData.JargbV2_Gen2_Basic_Style[4]))
                            {
                                Jargb_V2_ComboBox_Style5.SelectedIndex = j;
                            }

                            if (listJargbV2BasicStyleString[j].Equals(MainData.JargbV2_Gen2_Basic_Style[5]))
                            {
                                Jargb_V2_ComboBox_Style6.SelectedIndex = j;
                            }

                            if (listJargbV2BasicStyleString[j].Equals(MainData.JargbV2_Gen2_Basic_Style[6]))
                            {
                                Jargb_V2_ComboBox_Style7.SelectedIndex = j;
                            }

                            if (listJargbV2BasicStyleString[j].Equals(MainData.JargbV2_Gen2_Basic_Style[7]))
                            {
                                Jargb_V2_ComboBox_Style8.SelectedIndex = j;
                            }
                        }
                    }
                }
            }      
        }

        /// <summary>
        /// Switches the panel to all-in-sync mode. It uses the sync style list and the sync colour
        /// instead of any single part's values.
        /// </summary>
        public void SetZoneAllSync()
        {
            CurrentStyleIndex = CurrentAllSyncStyleIndex;
            ComboBox_Style.Items.Clear();
            string str = "";
            string name = "";
            for (int i = 0; i < listAllSyncStyles.Count; ++i)
            {
                name = listAllSyncStyles[i];
                str = (string)MainData.main_entry.TryFindResource("StringStyle" + name);
                ComboBox_Style.Items.Add(str);
            }
            
            // The saved sync index is applied after the list is rebuilt, because clearing Items
            // drops the selection.
            ComboBox_Style.SelectedIndex = CurrentAllSyncStyleIndex;

            // The colour boxes are filled here without IsTextChangeEvent being raised, unlike the
            // per-part path.
            ColorPalette.Text_ColorR.Text = CurrentAllSyncR.ToString();
            ColorPalette.Text_ColorG.Text = CurrentAllSyncG.ToString();
            ColorPalette.Text_ColorB.Text = CurrentAllSyncB.ToString();

            // Speed and brightness are always hidden in sync mode, whatever each part supports.
            Slider_Speed.Visibility = Visibility.Collapsed;
            Slider_Brightness.Visibility = Visibility.Collapsed;

            canMultiColors.Visibility = Visibility.Collapsed;

            JargbV2_canMultiColors.Visibility = Visibility.Collapsed;

            MultiColorAll.Visibility = Visibility.Collapsed;            // ALL
            lblCAll.Visibility = Visibility.Collapsed;                  // ALL

            canVGAOff_MultiSelect.Visibility = Visibility.Collapsed;
        }
        
    }
}
