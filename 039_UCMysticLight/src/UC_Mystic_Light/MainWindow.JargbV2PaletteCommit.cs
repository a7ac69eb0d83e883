/*
 * Commits a lighting style chosen in the JARGB V2 palette panel into the shared per-header setting
 * lists in MainData, and keeps the palette's option controls in step with the chosen style. The
 * palette grid's mouse-up handler works out the selected header from the device name. In basic
 * mode it rewrites one LED slot, using one record layout for NUC126_MB800 parts and another for
 * the rest; in advanced mode it recolours every checked custom LED, and in both cases it then
 * hides the palette and shows Apply. The style combo-box handler does the same copy, edit and
 * write-back of one slot whenever a basic style is picked, and stores CurrentStyleIndex, which
 * Update_JargbV2_RainbowSelect reads to choose which colour, direction and rainbow controls to
 * show. Basic-mode edits copy a header's list into an eight-element array, change one element and
 * refill the list in the same order. For NUC126_MB800 parts, edits are followed by ML_LockUI and
 * then Preview_JARGB_Setting.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Management;
using System.Threading;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using static UC_Mystic_Light.DataCenter;
using System.Windows.Threading;
using Timer = System.Timers.Timer;

namespace UC_Mystic_Light
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : UserControl
    {
        /// <summary>
        /// Applies the palette's current choice when the mouse is released over the palette grid.
        /// It first maps the selected device to a one-based header number num and a zero-based
        /// index, then acts by mode: Basic with the Gen2 grid edits the slot picked by the checked
        /// palette toggle, and Advanced restyles every checked custom LED of the header. Whichever
        /// mode ran, it ends by hiding the palette grid and showing Button_Apply.
        /// </summary>
        private void JargbV2_Palette_Grid_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Header 1 is used when the device name matches neither pattern.
            int num = 1;
            if (tempList[ComboBox_Device.SelectedIndex].ShowName.Contains("JARGB_V2_"))
            {
                // "JARGB_V2_" is nine characters long, so index 9 is the character right after the
                // prefix when the name starts with it: a name starting "JARGB_V2_3" gives num = 3.
                // A non-digit at that position makes Convert.ToInt32 throw.
                num = Convert.ToInt32(tempList[ComboBox_Device.SelectedIndex].ShowName.Substring(9, 1));
            }
            else if (tempList[ComboBox_Device.SelectedIndex].ShowName.Contains("EZ Conn"))
            {
                // EZ Conn devices map to header 4.
                num = 4;
            }
            // index is the zero-based position into the per-header collections Led_Settings,
            // Led_Settings_MB800, Custom_Led_Setting and iArrayJargbV2_Brightness; header 3
            // becomes index 2.
            int index = num - 1;

            // Gen1 layout: only the Gen1 palette toggle is cleared, and for NUC126_MB800 parts the
            // unchanged settings are previewed. No setting is edited in this block, and the Gen2
            // test below is separate, not an else branch.
            if (JargbV2_Basic_Gen1_Grid.Visibility.Equals(Visibility.Visible))
            {
                Jargb_V2_Gen1_ColorPalette.IsChecked = false;
                if (MainData.List_PartItem[CurrentPartIndex].Chipest[0].Equals(EnumChipest.NUC126_MB800))
                {
                    ML_LockUI();
                    Preview_JARGB_Setting();
                }
            }
            // Basic mode edits exactly one LED slot, and only while the Gen2 grid is visible.
            if (JargbV2_Basic_RadioButton.IsChecked.Equals(true))
            {
                if (JargbV2_Basic_Gen2_Grid.Visibility.Equals(Visibility.Visible))
                {
                    // ledOrder is the one-based slot to edit, taken from whichever of the eight
                    // palette toggles is checked. The checks run in order and clear each checked
                    // toggle, so if several are checked the highest-numbered one wins and all are
                    // reset; if none is checked, slot 1 is edited.
                    int ledOrder = 1;
                    if (Jargb_V2_ColorPalette1.IsChecked.Equals(true))
                    {
                        Jargb_V2_ColorPalette1.IsChecked = false;
                        ledOrder = 1;
                    }
                    if (Jargb_V2_ColorPalette2.IsChecked.Equals(true))
                    {
                        Jargb_V2_ColorPalette2.IsChecked = false;
                        ledOrder = 2;
                    }
                    if (Jargb_V2_ColorPalette3.IsChecked.Equals(true))
                    {
                        Jargb_V2_ColorPalette3.IsChecked = false;
                        ledOrder = 3;
                    }
                    if (Jargb_V2_ColorPalette4.IsChecked.Equals(true))
                    {
                        Jargb_V2_ColorPalette4.IsChecked = false;
                        ledOrder = 4;
                    }
                    if (Jargb_V2_ColorPalette5.IsChecked.Equals(true))
                    {
                        Jargb_V2_ColorPalette5.IsChecked = false;
                        ledOrder = 5;
                    }
                    if (Jargb_V2_ColorPalette6.IsChecked.Equals(true))
                    {
                        Jargb_V2_ColorPalette6.IsChecked = false;
                        ledOrder = 6;
                    }
                    if (Jargb_V2_ColorPalette7.IsChecked.Equals(true))
                    {
                        Jargb_V2_ColorPalette7.IsChecked = false;
                        ledOrder = 7;
                    }
                    if (Jargb_V2_ColorPalette8.IsChecked.Equals(true))
                    {
                        Jargb_V2_ColorPalette8.IsChecked = false;
                        ledOrder = 8;
                    }

                    // NUC126_MB800 parts use the LED_Setting_MB800 layout, which holds four
                    // colours plus direction, colour selection and select-all fields.
                    if (MainData.List_PartItem[CurrentPartIndex].Chipest[0] == EnumChipest.NUC126_MB800)
                    {
                        // Working copy with room for eight slots: the header's list is copied in,
                        // one element is changed, and the list is refilled from this array.
                        LED_Setting_MB800[] settings = new LED_Setting_MB800[8];

                        // index2 ends as the last copied position (Count - 1), or -1 for an empty
                        // list, and bounds the write-back loop below.
                        int index2 = -1;
                        // Every field of each existing entry is copied so that untouched slots are
                        // written back unchanged.
                        for (int i = 0; i < MainData.Led_Settings_MB800[index].Count; i++)
                        {
                            settings[i].Fixed_ID = MainData.Led_Settings_MB800[index][i].Fixed_ID;
                            settings[i].Style = MainData.Led_Settings_MB800[index][i].Style;
                            settings[i].Color_R1 = MainData.Led_Settings_MB800[index][i].Color_R1;
                            settings[i].Color_G1 = MainData.Led_Settings_MB800[index][i].Color_G1;
                            settings[i].Color_B1 = MainData.Led_Settings_MB800[index][i].Color_B1;
                            settings[i].Color_R2 = MainData.Led_Settings_MB800[index][i].Color_R2;
                            settings[i].Color_G2 = MainData.Led_Settings_MB800[index][i].Color_G2;
                            settings[i].Color_B2 = MainData.Led_Settings_MB800[index][i].Color_B2;
                            settings[i].Color_R3 = MainData.Led_Settings_MB800[index][i].Color_R3;
                            settings[i].Color_G3 = MainData.Led_Settings_MB800[index][i].Color_G3;
                            settings[i].Color_B3 = MainData.Led_Settings_MB800[index][i].Color_B3;
                            settings[i].Color_R4 = MainData.Led_Settings_MB800[index][i].Color_R4;
                            settings[i].Color_G4 = MainData.Led_Settings_MB800[index][i].Color_G4;
                            settings[i].Color_B4 = MainData.Led_Settings_MB800[index][i].Color_B4;
                            settings[i].ColorCount = MainData.Led_Settings_MB800[index][i].ColorCount;
                            settings[i].SelectAll = MainData.Led_Settings_MB800[index][i].SelectAll;
                            settings[i].Direction = MainData.Led_Settings_MB800[index][i].Direction;
                            settings[i].ColorSelection = MainData.Led_Settings_MB800[index][i].ColorSelection;
                            settings[i].Speed = MainData.Led_Settings_MB800[index][i].Speed;
                            settings[i].Brightness = MainData.Led_Settings_MB800[index][i].Brightness;
                            settings[i].LED_Num = MainData.Led_Settings_MB800[index][i].LED_Num;
                            index2 = i;
                        }

                        // The style name comes from the palette style combo's index; the same
                        // string decides the Default handling further down.
                        string jargbStyleString = listJargbV2BasicStyleString[JargbV2_ComboBox_Style.SelectedIndex];

                        // From here on only the chosen slot changes. It is kept only if it lies
                        // within the copied range, because positions after index2 are not written
                        // back.
                        settings[ledOrder - 1].Style = MSIStyletoJargbStyleMB800(jargbStyleString);

                        // Direction becomes 1 when the counterclockwise radio button is checked
                        // and 0 otherwise; GetValueOrDefault treats an indeterminate state as
                        // unchecked.
                        if (RadioButton_MB800_Basic_counterclockwise.IsChecked.GetValueOrDefault())
                        {
                            settings[ledOrder - 1].Direction = 1;
                        }
                        else
                        {
                            settings[ledOrder - 1].Direction = 0;
                        }

                        // ColorSelection is 0 when radioButton1 is checked and 1 otherwise;
                        // radioButton1 is the control shown together with imageRainbow in
                        // Update_JargbV2_RainbowSelect.
                        if (radioButton1.IsChecked.GetValueOrDefault())
                        {
                            settings[ledOrder - 1].ColorSelection = 0;
                        }
                        else
                        {
                            settings[ledOrder - 1].ColorSelection = 1;

                        }

                        // The four swatch colours are read from their Background brushes, which
                        // must be SolidColorBrush instances for the as-cast to yield a colour.
                        var color1 = (chbColor1.Background as SolidColorBrush).Color;
                        var color2 = (chbColor2.Background as SolidColorBrush).Color;
                        var color3 = (chbColor3.Background as SolidColorBrush).Color;
                        var color4 = (chbColor4.Background as SolidColorBrush).Color;

                        // All four colours are stored even when some swatches are hidden;
                        // ColorCount below records how many are in use.
                        settings[ledOrder - 1].Color_R1 = color1.R;
                        settings[ledOrder - 1].Color_G1 = color1.G;
                        settings[ledOrder - 1].Color_B1 = color1.B;
                        settings[ledOrder - 1].Color_R2 = color2.R;
                        settings[ledOrder - 1].Color_G2 = color2.G;
                        settings[ledOrder - 1].Color_B2 = color2.B;
                        settings[ledOrder - 1].Color_R3 = color3.R;
                        settings[ledOrder - 1].Color_G3 = color3.G;
                        settings[ledOrder - 1].Color_B3 = color3.B;
                        settings[ledOrder - 1].Color_R4 = color4.R;
                        settings[ledOrder - 1].Color_G4 = color4.G;
                        settings[ledOrder - 1].Color_B4 = color4.B;

                        // ColorCount is one less than the number of visible swatches, tested from
                        // the fourth downward. Four visible gives 3; chbColor1 and chbColor2 only
                        // (the Flame layout) gives 1; chbColor1 alone (Steady, Breathing) gives 0.
                        if (chbColor4.Visibility.Equals(Visibility.Visible))
                        {
                            settings[ledOrder - 1].ColorCount = 3;
                        }
                        else if (chbColor3.Visibility.Equals(Visibility.Visible))
                        {
                            settings[ledOrder - 1].ColorCount = 2;
                        }
                        else if (chbColor2.Visibility.Equals(Visibility.Visible))
                        {
                            settings[ledOrder - 1].ColorCount = 1;
                        }
                        else
                        {
                            settings[ledOrder - 1].ColorCount = 0;
                        }

                        // Default replaces everything set above with a fixed profile: speed 0, the
                        // first part's Brightness[0], colours red, green, blue and white with
                        // ColorCount 3, SelectAll off, direction 0 and ColorSelection 0.
                        if (jargbStyleString == "Default")
                        {
                            settings[ledOrder - 1].Speed = 0;
                            settings[ledOrder - 1].Brightness = (byte)MainData.List_PartItem[0].Brightness[0];
                            settings[ledOrder - 1].Color_R1 = 255;
                            settings[ledOrder - 1].Color_G1 = 0;
                            settings[ledOrder - 1].Color_B1 = 0;
                            settings[ledOrder - 1].Color_R2 = 0;
                            settings[ledOrder - 1].Color_G2 = 255;
                            settings[ledOrder - 1].Color_B2 = 0;
                            settings[ledOrder - 1].Color_R3 = 0;
                            settings[ledOrder - 1].Color_G3 = 0;
                            settings[ledOrder - 1].Color_B3 = 255;
                            settings[ledOrder - 1].Color_R4 = 255;
                            settings[ledOrder - 1].Color_G4 = 255;
                            settings[ledOrder - 1].Color_B4 = 255;
                            settings[ledOrder - 1].ColorCount = 3;
                            settings[ledOrder - 1].SelectAll = false;
                            settings[ledOrder - 1].Direction = 0;
                            settings[ledOrder - 1].ColorSelection = 0;
                        }
                        else
                        {
                            // For other styles, the speed comes from the first checked radio
                            // button in the speed panel, whose Uid holds the number. If none is
                            // checked, the copied speed stays.
                            IEnumerable<RadioButton> radioButtons = MainData.main_window.WrapPanel_MB_Basic_LightSpeed.Children.OfType<RadioButton>();
                            foreach (RadioButton rb in radioButtons)
                            {
                                if (rb.IsChecked.GetValueOrDefault())
                                {
                                    // Convert.ToByte throws unless the Uid is a whole number from
                                    // 0 to 255.
                                    settings[ledOrder - 1].Speed = Convert.ToByte(rb.Uid);
                                    break;
                                }
                            }
                            // Brightness is the basic brightness slider value, truncated by the
                            // byte cast.
                            settings[ledOrder - 1].Brightness = (byte)Slider_MB800_Brightness_Basic._slider.Value;
                        }

                        // Clearing and re-adding positions 0 through index2 in order keeps the
                        // list's length and order, with only the edited slot differing.
                        MainData.Led_Settings_MB800[index].Clear();
                        for (int i = 0; i <= index2; i++)
                        {
                            MainData.Led_Settings_MB800[index].Add(settings[i]);
                        }

                        // The swatch toggles are unchecked once their colours have been taken.
                        chbColor1.IsChecked = false;
                        chbColor2.IsChecked = false;
                        chbColor3.IsChecked = false;
                        chbColor4.IsChecked = false;

                        // The UI is locked first, then the rebuilt settings are previewed.
                        ML_LockUI();
                        Preview_JARGB_Setting();
                    }
                    else
                    {
                        // Other parts use the LED_Setting layout, which has two colours and the
                        // Option_1 and Option_2 fields in place of direction and colour selection.
                        LED_Setting[] settings = new LED_Setting[8];

                        // Same copy pattern as the MB800 branch: index2 is the last copied
                        // position, or -1 for an empty list.
                        int index2 = -1;
                        for (int i = 0; i < MainData.Led_Settings[index].Count; i++)
                        {
                            settings[i].Fixed_ID = MainData.Led_Settings[index][i].Fixed_ID;
                            settings[i].Style = MainData.Led_Settings[index][i].Style;
                            settings[i].Color_R1 = MainData.Led_Settings[index][i].Color_R1;
                            settings[i].Color_G1 = MainData.Led_Settings[index][i].Color_G1;
                            settings[i].Color_B1 = MainData.Led_Settings[index][i].Color_B1;
                            settings[i].Speed = MainData.Led_Settings[index][i].Speed;
                            settings[i].Brightness = MainData.Led_Settings[index][i].Brightness;
                            settings[i].Color_R2 = MainData.Led_Settings[index][i].Color_R2;
                            settings[i].Color_G2 = MainData.Led_Settings[index][i].Color_G2;
                            settings[i].Color_B2 = MainData.Led_Settings[index][i].Color_B2;
                            settings[i].Option_1 = MainData.Led_Settings[index][i].Option_1;
                            settings[i].Option_2 = MainData.Led_Settings[index][i].Option_2;
                            settings[i].LED_Num = MainData.Led_Settings[index][i].LED_Num;
                            index2 = i;
                        }

                        string jargbStyleString = listJargbV2BasicStyleString[JargbV2_ComboBox_Style.SelectedIndex];

                        // This test looks at the first entry in List_PartItem, not the current
                        // part. It chooses both the style mapping and where speed and brightness
                        // come from.
                        if (MainData.List_PartItem[0].Chipest[0] == EnumChipest.NUC126_MB800)
                        {
                            settings[ledOrder - 1].Style = MSIStyletoJargbStyleMB800(jargbStyleString);

                            if (jargbStyleString == "Default")
                            {
                                // Speeds are stored one lower than the source value, so a speed of
                                // 3 is written as 2. Default takes its speed and brightness from
                                // the first part.
                                settings[ledOrder - 1].Speed = (byte)(MainData.List_PartItem[0].Speed[0] - 1);
                                settings[ledOrder - 1].Brightness = (byte)MainData.List_PartItem[0].Brightness[0];
                            }
                            else
                            {
                                // Other styles take speed and brightness from the shared JARGB V2
                                // values kept in MainData.
                                settings[ledOrder - 1].Speed = (byte)(MainData.iJargbV2_Speed - 1);
                                settings[ledOrder - 1].Brightness = (byte)MainData.iJargbV2_Brightness;
                            }
                        }
                        else
                        {
                            // On this path brightness is doubled when stored, so an
                            // iJargbV2_Brightness of 40 becomes 80, while speed keeps the
                            // minus-one offset.
                            settings[ledOrder - 1].Style = MSIStyletoJargbStyle(jargbStyleString);
                            settings[ledOrder - 1].Speed = (byte)(MainData.iJargbV2_Speed - 1);
                            settings[ledOrder - 1].Brightness = (byte)(MainData.iJargbV2_Brightness * 2);
                        }

                        // The first colour is the palette's current RGB triple, read as indices 0,
                        // 1 and 2.
                        settings[ledOrder - 1].Color_R1 = JargbV2_ColorPalette.GetCurrentRGB[0];
                        settings[ledOrder - 1].Color_G1 = JargbV2_ColorPalette.GetCurrentRGB[1];
                        settings[ledOrder - 1].Color_B1 = JargbV2_ColorPalette.GetCurrentRGB[2];

                        // The rainbow option counts only when its checkbox is both checked and
                        // enabled. It sets the option field to 0; otherwise the field gets 32
                        // (Option_2) or 1 (Option_1), depending on the current part's chipset.
                        if (JargbV2_ColorPalette.RainbowColor.IsChecked.Equals(true) &&
                            JargbV2_ColorPalette.RainbowColor.IsEnabled.Equals(true))
                        {
                            if (MainData.List_PartItem[CurrentPartIndex].Chipest[0].Equals(EnumChipest.NUC126_MB800))
                            {
                                settings[ledOrder - 1].Option_2 = 0;
                            }
                            else
                            {
                                settings[ledOrder - 1].Option_1 = 0;
                            }
                        }
                        else
                        {
                            if (MainData.List_PartItem[CurrentPartIndex].Chipest[0].Equals(EnumChipest.NUC126_MB800))
                            {
                                settings[ledOrder - 1].Option_2 = 32;
                            }
                            else
                            {
                                settings[ledOrder - 1].Option_1 = 1;
                            }
                        }

                        // Positions 0 through index2 are written back in order, as in the MB800
                        // branch. This layout is not previewed here.
                        MainData.Led_Settings[index].Clear();
                        for (int i = 0; i <= index2; i++)
                        {
                            MainData.Led_Settings[index].Add(settings[i]);
                        }
                    }
                }
            }
            else if (JargbV2_Advanced_RadioButton.IsChecked.Equals(true))
            {
                // Advanced mode walks all 240 custom LED entries of the header. It restyles each
                // entry that has a non-empty tag and is checked.
                for (int i = 0; i < 240; i++)
                {
                    if (!string.IsNullOrEmpty(MainData.Custom_Led_Setting[index, i].tag) &&
                        MainData.Custom_Led_Setting[index, i].check.Equals(true))
                    {
                        // The style name comes from the advanced style list at the palette combo's
                        // index, and only that name decides the colour below.
                        MainData.Custom_Led_Setting[index, i].style =
                            listJargbV2AdvancedStyles[JargbV2_ComboBox_Style.SelectedIndex];

                        // Single-colour styles store the palette's current RGB both as fill values
                        // and as the path's brush, so the LED drawn on screen matches the stored
                        // data.
                        if (MainData.Custom_Led_Setting[index, i].style.Equals("Breathing") ||
                            MainData.Custom_Led_Setting[index, i].style.Equals("Breath") ||
                            MainData.Custom_Led_Setting[index, i].style.Equals("Flashing") ||
                            MainData.Custom_Led_Setting[index, i].style.Equals("NoAnimation") ||
                            MainData.Custom_Led_Setting[index, i].style.Equals("Marquee")
                           )
                        {
                            MainData.Custom_Led_Setting[index, i].fill_r = JargbV2_ColorPalette.GetCurrentRGB[0];
                            MainData.Custom_Led_Setting[index, i].fill_g = JargbV2_ColorPalette.GetCurrentRGB[1];
                            MainData.Custom_Led_Setting[index, i].fill_b = JargbV2_ColorPalette.GetCurrentRGB[2];
                            MainData.Custom_Led_Setting[index, i].path.Fill = new SolidColorBrush(
                                Color.FromArgb(255, (byte)JargbV2_ColorPalette.GetCurrentRGB[0],
                                    (byte)JargbV2_ColorPalette.GetCurrentRGB[1],
                                    (byte)JargbV2_ColorPalette.GetCurrentRGB[2]));
                        }
                        else if (MainData.Custom_Led_Setting[index, i].style.Equals("Off"))
                        {
                            // Off stores black and paints the LED black.
                            MainData.Custom_Led_Setting[index, i].fill_r = 0;
                            MainData.Custom_Led_Setting[index, i].fill_g = 0;
                            MainData.Custom_Led_Setting[index, i].fill_b = 0;
                            MainData.Custom_Led_Setting[index, i].path.Fill =
                                new SolidColorBrush(Color.FromArgb(255, (byte)0, (byte)0, (byte)0));
                        }
                        else
                        {
                            // Every other advanced style is stored and drawn as pure red, whatever
                            // the palette colour is.
                            MainData.Custom_Led_Setting[index, i].fill_r = 255;
                            MainData.Custom_Led_Setting[index, i].fill_g = 0;
                            MainData.Custom_Led_Setting[index, i].fill_b = 0;
                            MainData.Custom_Led_Setting[index, i].path.Fill =
                                new SolidColorBrush(Color.FromArgb(255, (byte)255, (byte)0, (byte)0));
                        }
                    }
                }

                // MB800 parts preview the custom layout straight away, without calling ML_LockUI.
                // Other parts store the current shared brightness for this header at position num
                // - 1 of iArrayJargbV2_Brightness.
                if (MainData.List_PartItem[CurrentPartIndex].Chipest[0].Equals(EnumChipest.NUC126_MB800))
                {
                    Preview_JARGB_Setting();
                }
                else
                {
                    MainData.iArrayJargbV2_Brightness[num - 1] = MainData.iJargbV2_Brightness;
                }
            }

            // Whichever mode ran, the palette is hidden and the Apply button shown.
            JargbV2_Palette_Grid.Visibility = Visibility.Hidden;
            Button_Apply.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Handles a style pick in one of the per-slot basic style combo boxes. It stores
        /// CurrentStyleIndex and, for JARGB V2 or EZ Conn devices shown in the Gen2 grid, writes
        /// the style into the slot named by the combo box. Any exception in the work block is
        /// caught and ignored, so a bad name or index simply ends the handler.
        /// </summary>
        private void JARGB_V2_Basic_ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ComboBox cb = sender as ComboBox;

            // SelectionChanged also fires when a selection is cleared. A device or style index of
            // -1, or a device index beyond tempList, ends the handler before anything is stored.
            if (ComboBox_Device.SelectedIndex.Equals(-1))
            {
                return;
            }
            if (cb.SelectedIndex.Equals(-1))
            {
                return;
            }

            if (tempList.Count.Equals(0) || tempList.Count <= ComboBox_Device.SelectedIndex)
            {
                return;
            }

            // This is stored before the Gen2 visibility check, so Update_JargbV2_RainbowSelect
            // sees the latest choice even when the Gen2 grid is hidden.
            CurrentStyleIndex = cb.SelectedIndex;
            if (JargbV2_Basic_Gen2_Grid.Visibility.Equals(Visibility.Visible))
            {
                if (tempList[ComboBox_Device.SelectedIndex].ShowName.Contains("JARGB_V2_") ||
                    tempList[ComboBox_Device.SelectedIndex].ShowName.Contains("EZ Conn"))
                {
                    try
                    {
                        // The header is found the same way as in the palette handler: the
                        // character after "JARGB_V2_" gives num, and EZ Conn gives 4.
                        int num = 1;
                        if (tempList[ComboBox_Device.SelectedIndex].ShowName.Contains("JARGB_V2_"))
                        {
                            num = Convert.ToInt32(tempList[ComboBox_Device.SelectedIndex].ShowName.Substring(9, 1));
                        }
                        else if (tempList[ComboBox_Device.SelectedIndex].ShowName.Contains("EZ Conn"))
                        {
                            num = 4;
                        }
                    
                        // "Jargb_V2_ComboBox_Style" is 23 characters long, so index 23 holds the
                        // slot digit: a sender named Jargb_V2_ComboBox_Style5 edits slot 5. A
                        // shorter name or a non-digit throws, and the catch absorbs it.
                        int ledOrder = Convert.ToInt32(cb.Name.Substring(23, 1));
                        // num is 1, 4 or the parsed digit here. The guard stops num - 1 from going
                        // negative when the parsed digit is 0.
                        if (num >= 1)
                        {
                            // The branch depends on the current part's chipset, and it first
                            // checks that the part list exists.
                            if (MainData.List_PartItem != null &&
                                MainData.List_PartItem[CurrentPartIndex].Chipest[0] == EnumChipest.NUC126_MB800)
                            {
                                // The header's MB800 list is copied into an eight-slot array, and
                                // index2 records the last copied position.
                                LED_Setting_MB800[] settings = new LED_Setting_MB800[8];

                                int index2 = -1;
                                for (int i = 0; i < MainData.Led_Settings_MB800[num - 1].Count; i++)
                                {
                                    settings[i].Fixed_ID = MainData.Led_Settings_MB800[num - 1][i].Fixed_ID;
                                    settings[i].Style = MainData.Led_Settings_MB800[num - 1][i].Style;
                                    settings[i].Color_R1 = MainData.Led_Settings_MB800[num - 1][i].Color_R1;
                                    settings[i].Color_G1 = MainData.Led_Settings_MB800[num - 1][i].Color_G1;
                                    settings[i].Color_B1 = MainData.Led_Settings_MB800[num - 1][i].Color_B1;
                                    settings[i].Color_R2 = MainData.Led_Settings_MB800[num - 1][i].Color_R2;
                                    settings[i].Color_G2 = MainData.Led_Settings_MB800[num - 1][i].Color_G2;
                                    settings[i].Color_B2 = MainData.Led_Settings_MB800[num - 1][i].Color_B2;
                                    settings[i].Color_R3 = MainData.Led_Settings_MB800[num - 1][i].Color_R3;
                                    settings[i].Color_G3 = MainData.Led_Settings_MB800[num - 1][i].Color_G3;
                                    settings[i].Color_B3 = MainData.Led_Settings_MB800[num - 1][i].Color_B3;
                                    settings[i].Color_R4 = MainData.Led_Settings_MB800[num - 1][i].Color_R4;
                                    settings[i].Color_G4 = MainData.Led_Settings_MB800[num - 1][i].Color_G4;
                                    settings[i].Color_B4 = MainData.Led_Settings_MB800[num - 1][i].Color_B4;
                                    settings[i].ColorCount = MainData.Led_Settings_MB800[num - 1][i].ColorCount;
                                    settings[i].SelectAll = MainData.Led_Settings_MB800[num - 1][i].SelectAll;
                                    settings[i].Direction = MainData.Led_Settings_MB800[num - 1][i].Direction;
                                    settings[i].ColorSelection = MainData.Led_Settings_MB800[num - 1][i].ColorSelection;
                                    settings[i].Speed = MainData.Led_Settings_MB800[num - 1][i].Speed;
                                    settings[i].Brightness = MainData.Led_Settings_MB800[num - 1][i].Brightness;
                                    settings[i].LED_Num = MainData.Led_Settings_MB800[num - 1][i].LED_Num;
                                    index2 = i;
                                }

                                // The style name is taken from the sender's own selection, not
                                // from the palette's style combo.
                                string jargbStyleString = listJargbV2BasicStyleString[cb.SelectedIndex];

                                // The inner test uses the first part's chipset to choose between
                                // the two style mappings; only the MB800 mapping applies the
                                // Default profile.
                                if (MainData.List_PartItem[0].Chipest[0] == EnumChipest.NUC126_MB800)
                                {
                                    settings[ledOrder - 1].Style = MSIStyletoJargbStyleMB800(jargbStyleString);

                                    // Default applies the same fixed profile as the palette
                                    // handler: speed 0, the first part's brightness, red, green,
                                    // blue and white, and ColorCount 3. Other styles change only
                                    // Style here.
                                    if (jargbStyleString == "Default")
                                    {
                                        settings[ledOrder - 1].Speed = 0;
                                        settings[ledOrder - 1].Brightness =
                                            (byte)MainData.List_PartItem[0].Brightness[0];
                                        settings[ledOrder - 1].Color_R1 = 255;
                                        settings[ledOrder - 1].Color_G1 = 0;
                                        settings[ledOrder - 1].Color_B1 = 0;
                                        settings[ledOrder - 1].Color_R2 = 0;
                                        settings[ledOrder - 1].Color_G2 = 255;
                                        settings[ledOrder - 1].Color_B2 = 0;
                                        settings[ledOrder - 1].Color_R3 = 0;
                                        settings[ledOrder - 1].Color_G3 = 0;
                                        settings[ledOrder - 1].Color_B3 = 255;
                                        settings[ledOrder - 1].Color_R4 = 255;
                                        settings[ledOrder - 1].Color_G4 = 255;
                                        settings[ledOrder - 1].Color_B4 = 255;
                                        settings[ledOrder - 1].ColorCount = 3;
                                        settings[ledOrder - 1].SelectAll = false;
                                        settings[ledOrder - 1].Direction = 0;
                                        settings[ledOrder - 1].ColorSelection = 0;
                                    }
                                }
                                else
                                {
                                    // Only Style changes on this path; speed, brightness and
                                    // colours stay as copied.
                                    settings[ledOrder - 1].Style = MSIStyletoJargbStyle(jargbStyleString);
                                }

                                // The list is refilled from positions 0 through index2 in their
                                // original order.
                                MainData.Led_Settings_MB800[num - 1].Clear();
                                for (int i = 0; i <= index2; i++)
                                {
                                    MainData.Led_Settings_MB800[num - 1]
                                        .Add(settings[i]);
                                }

                                // A preview runs only while one of the eight style combo boxes
                                // holds mouse capture, as it does while its drop-down is open for
                                // a user's pick. SelectedIndex changes made from code therefore
                                // update the data without a preview.
                                if (MainData.List_PartItem[CurrentPartIndex].Chipest[0] == EnumChipest.NUC126_MB800)
                                {
                                    if (Jargb_V2_ComboBox_Style1.IsMouseCaptureWithin ||
                                        Jargb_V2_ComboBox_Style2.IsMouseCaptureWithin ||
                                        Jargb_V2_ComboBox_Style3.IsMouseCaptureWithin ||
                                        Jargb_V2_ComboBox_Style4.IsMouseCaptureWithin ||
                                        Jargb_V2_ComboBox_Style5.IsMouseCaptureWithin ||
                                        Jargb_V2_ComboBox_Style6.IsMouseCaptureWithin ||
                                        Jargb_V2_ComboBox_Style7.IsMouseCaptureWithin ||
                                        Jargb_V2_ComboBox_Style8.IsMouseCaptureWithin)
                                    {
                                        ML_LockUI();
                                        Preview_JARGB_Setting();
                                    }
                                }
                            }
                            else
                            {
                                // Non-MB800 layout: copy the list, change only Style through
                                // MSIStyletoJargbStyle, and write back in the same way.
                                LED_Setting[] settings = new LED_Setting[8];

                                int index2 = -1;
                                for (int i = 0; i < MainData.Led_Settings[num - 1].Count; i++)
                                {
                                    settings[i].Fixed_ID = MainData.Led_Settings[num - 1][i].Fixed_ID;
                                    settings[i].Style = MainData.Led_Settings[num - 1][i].Style;
                                    settings[i].Color_R1 = MainData.Led_Settings[num - 1][i].Color_R1;
                                    settings[i].Color_G1 = MainData.Led_Settings[num - 1][i].Color_G1;
                                    settings[i].Color_B1 = MainData.Led_Settings[num - 1][i].Color_B1;
                                    settings[i].Speed = MainData.Led_Settings[num - 1][i].Speed;
                                    settings[i].Brightness = MainData.Led_Settings[num - 1][i].Brightness;
                                    settings[i].Color_R2 = MainData.Led_Settings[num - 1][i].Color_R2;
                                    settings[i].Color_G2 = MainData.Led_Settings[num - 1][i].Color_G2;
                                    settings[i].Color_B2 = MainData.Led_Settings[num - 1][i].Color_B2;
                                    settings[i].Option_1 = MainData.Led_Settings[num - 1][i].Option_1;
                                    settings[i].Option_2 = MainData.Led_Settings[num - 1][i].Option_2;
                                    settings[i].LED_Num = MainData.Led_Settings[num - 1][i].LED_Num;
                                    index2 = i;
                                }

                                string jargbStyleString = listJargbV2BasicStyleString[cb.SelectedIndex];

                                settings[ledOrder - 1].Style = MSIStyletoJargbStyle(jargbStyleString);

                                // Same order-preserving write-back of positions 0 through index2.
                                MainData.Led_Settings[num - 1].Clear();
                                for (int i = 0; i <= index2; i++)
                                {
                                    MainData.Led_Settings[num - 1].Add(settings[i]);
                                }

                                if (MainData.List_PartItem[CurrentPartIndex].Chipest[0] == EnumChipest.NUC126_MB800)
                                {
                                    if (Jargb_V2_ComboBox_Style1.IsMouseCaptureWithin ||
                                        Jargb_V2_ComboBox_Style2.IsMouseCaptureWithin ||
                                        Jargb_V2_ComboBox_Style3.IsMouseCaptureWithin ||
                                        Jargb_V2_ComboBox_Style4.IsMouseCaptureWithin ||
                                        Jargb_V2_ComboBox_Style5.IsMouseCaptureWithin ||
                                        Jargb_V2_ComboBox_Style6.IsMouseCaptureWithin ||
                                        Jargb_V2_ComboBox_Style7.IsMouseCaptureWithin ||
                                        Jargb_V2_ComboBox_Style8.IsMouseCaptureWithin)
                                    {
                                        ML_LockUI();
                                        Preview_JARGB_Setting();
                                    }
                                }
                            }
                        }
                    }
                    catch
                    {
                        
                    }
                }
            }
        }

        /// <summary>
        /// Shows or hides the palette's colour, direction and rainbow controls to suit the style at
        /// CurrentStyleIndex, so that index must be set before the call. For NUC126_MB800 parts it
        /// switches the MB800 grids and swatches; for other parts it turns palette selection 4 on
        /// or off when bSupportJargbV2 is set. Exceptions, such as an out-of-range style index, are
        /// written to the error log.
        /// </summary>
        private void Update_JargbV2_RainbowSelect(int selectedIndex)
        {
            try
            {
                if (MainData.List_PartItem[CurrentPartIndex].Chipest[0] == EnumChipest.NUC126_MB800)
                {
                    // Both MB800 grids start hidden, so Off, unknown styles and CPUTemp leave them
                    // hidden. Each case below shows again only what its style needs.
                    Grid_MB800_ColorSetting.Visibility = Visibility.Hidden;
                    Grid_MB800_Direction.Visibility = Visibility.Hidden;
                    switch (listJargbV2BasicStyleString[CurrentStyleIndex])
                    {
                        case "Off":
                            break;
                        // Wave, ColorRing and Meteor offer rotation only: the four straight
                        // directions are hidden and clockwise and counterclockwise are shown. The
                        // rainbow choice and all four swatches also appear, so committing gives
                        // ColorCount 3.
                        case "Wave":
                        case "ColorRing":
                        case "Meteor":
                            // 설정 세팅을 보이게 하고 색상 관련 되는걸 세팅해서 보여주기
                            Grid_MB800_ColorSetting.Visibility = Visibility.Visible;
                            Grid_MB800_Direction.Visibility = Visibility.Visible;
                            MainData.main_window.RadioButton_MB800_Basic_left.Visibility = Visibility.Hidden;
                            MainData.main_window.RadioButton_MB800_Basic_right.Visibility = Visibility.Hidden;
                            MainData.main_window.RadioButton_MB800_Basic_up.Visibility = Visibility.Hidden;
                            MainData.main_window.RadioButton_MB800_Basic_down.Visibility = Visibility.Hidden;
                            MainData.main_window.RadioButton_MB800_Basic_clockwise.Visibility = Visibility.Visible;
                            MainData.main_window.RadioButton_MB800_Basic_counterclockwise.Visibility = Visibility.Visible;

                            radioButton1.Visibility = Visibility.Visible;
                            imageRainbow.Visibility = Visibility.Visible;
                            radioButton2.Visibility = Visibility.Visible;
                            chbColor1.Visibility = Visibility.Visible;
                            chbColor2.Visibility = Visibility.Visible;
                            chbColor3.Visibility = Visibility.Visible;
                            chbColor4.Visibility = Visibility.Visible;
                            break;
                        // Steady shows a single swatch and no rainbow option, and paints that
                        // swatch with the first colour of DataCenter.CurrentStyleSetting.
                        case "Steady":
                            Grid_MB800_ColorSetting.Visibility = Visibility.Visible;

                            radioButton1.Visibility = Visibility.Hidden;
                            imageRainbow.Visibility = Visibility.Hidden;
                            radioButton2.Visibility = Visibility.Visible;
                            chbColor1.Visibility = Visibility.Visible;
                            chbColor2.Visibility = Visibility.Hidden;
                            chbColor3.Visibility = Visibility.Hidden;
                            chbColor4.Visibility = Visibility.Hidden;

                            chbColor1.Background = new SolidColorBrush(Color.FromArgb(255, (byte)DataCenter.CurrentStyleSetting.Color[0].ColorR, (byte)DataCenter.CurrentStyleSetting.Color[0].ColorG, (byte)DataCenter.CurrentStyleSetting.Color[0].ColorB));
                            break;
                        // Flame shows two swatches and no rainbow option, which commits as
                        // ColorCount 1.
                        case "Flame":
                            Grid_MB800_ColorSetting.Visibility = Visibility.Visible;

                            radioButton1.Visibility = Visibility.Hidden;
                            imageRainbow.Visibility = Visibility.Hidden;
                            radioButton2.Visibility = Visibility.Visible;
                            chbColor1.Visibility = Visibility.Visible;
                            chbColor2.Visibility = Visibility.Visible;
                            chbColor3.Visibility = Visibility.Hidden;
                            chbColor4.Visibility = Visibility.Hidden;
                            break;
                        // Breathing, Lightning and Breath share the one-swatch layout without
                        // rainbow.
                        case "Breathing":
                        case "Lightning":
                        case "Breath":
                            Grid_MB800_ColorSetting.Visibility = Visibility.Visible;

                            radioButton1.Visibility = Visibility.Hidden;
                            imageRainbow.Visibility = Visibility.Hidden;
                            radioButton2.Visibility = Visibility.Visible;
                            chbColor1.Visibility = Visibility.Visible;
                            chbColor2.Visibility = Visibility.Hidden;
                            chbColor3.Visibility = Visibility.Hidden;
                            chbColor4.Visibility = Visibility.Hidden;
                            break;
                        // CPUTemp shows only its own grid. This method never hides
                        // Grid_MB800_CPUTemp, and the colour and direction grids stay hidden.
                        case "CPUTemp":
                            Grid_MB800_CPUTemp.Visibility = Visibility.Visible;
                            break;
                        // MusicRecreation keeps the rainbow option alongside a single swatch.
                        case "MusicRecreation":
                            Grid_MB800_ColorSetting.Visibility = Visibility.Visible;

                            radioButton1.Visibility = Visibility.Visible;
                            imageRainbow.Visibility = Visibility.Visible;
                            radioButton2.Visibility = Visibility.Visible;
                            chbColor1.Visibility = Visibility.Visible;
                            chbColor2.Visibility = Visibility.Hidden;
                            chbColor3.Visibility = Visibility.Hidden;
                            chbColor4.Visibility = Visibility.Hidden;
                            break;
                        default:
                            break;
                    }
                }
                else
                {
                    // For other parts, music styles, Flashing and Meteor enable palette selection
                    // 4 and every other style disables it, each only when bSupportJargbV2 is true.
                    switch (listJargbV2BasicStyleString[CurrentStyleIndex])
                    {
                        case "MusicJAZZ":
                        case "MusicPlay":
                        case "MusicMovie":
                        case "MusicMusic":
                        case "MusicPOP":
                        case "MusicRAP":
                        case "MusicConcert":
                        case "MusicRecreation":
                            if (MainData.bSupportJargbV2.Equals(true))
                            {
                                JargbV2_ColorPalette.SetSelectionEnable(4, true);
                            }
                            break;
                        case "Flashing":
                        case "Meteor":
                            if (MainData.bSupportJargbV2.Equals(true))
                            {
                                JargbV2_ColorPalette.SetSelectionEnable(4, true);
                            }

                            break;
                        default:
                            if (MainData.bSupportJargbV2.Equals(true))
                            {
                                JargbV2_ColorPalette.SetSelectionEnable(4, false);
                            }

                            break;
                    }
                }
            }
            catch (Exception e)
            {
                // Failures are logged with the full exception text and not passed to the caller.
                MainData.LogMessage.WriteErrLog(e.ToString());
            }

        }
    }
}
