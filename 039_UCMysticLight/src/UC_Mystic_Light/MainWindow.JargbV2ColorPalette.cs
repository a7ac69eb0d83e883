/*
 * Handles the shared JARGB V2 colour-palette panel: when a palette checkbox is checked, it loads
 * one LED's stored style, colours, direction, speed and brightness into the panel's controls, and
 * when the Basic/Advanced page radio changes, it swaps pages. Control passes through two guards
 * and then branches on which basic grid is visible, Gen1 or Gen2. In each branch the selected
 * style combo's items are copied into the shared JargbV2_ComboBox_Style. The values are then read
 * from MainData.Led_Settings_MB800 or MainData.Led_Settings, indexed by a group number taken from
 * the device name and an LED number taken from the checkbox name. The handler reads and writes
 * state shared across the window: CurrentPartIndex, CurrentStyleIndex, IsTextChangeEvent and
 * MainData. Every path that passes the guards ends by showing the palette grid and hiding the
 * Apply button.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Management;
using Microsoft.Win32;

namespace UC_Mystic_Light
{
    /// <summary>
    /// MainWindow.xaml 的互動邏輯
    /// </summary>
    public partial class MainWindow : UserControl
    {
        /// <summary>
        /// Shared Checked handler for the Gen1 palette toggle and the eight Jargb_V2_ColorPaletteN
        /// checkboxes. It fills the palette panel from the part and LED that belong to the sender.
        /// </summary>
        private void Jargb_V2_ColorPalette_Checked(object sender, RoutedEventArgs e)
        {
            // Stops unless Device_7B10 exists or the first part's first chip is NUC126_MB800. With
            // no Device_7B10 and an empty part list, it returns before List_PartItem[0] is read,
            // so the index cannot go out of range.
            if (Device_7B10 == null && (MainData.List_PartItem.Count == 0 || MainData.List_PartItem[0].Chipest[0] != EnumChipest.NUC126_MB800))
            {
                return;
            }

            // Even a matching device does nothing unless JARGB V2 support has been flagged in
            // MainData.
            if (!MainData.bSupportJargbV2)
            {
                return;
            }

            // Both panels start collapsed on each check. Only the MB800 CPUTemp style below shows
            // the CPU temperature grid again, so switching from a CPUTemp LED to another style
            // hides it.
            Grid_MB800_CPUTemp.Visibility = Visibility.Collapsed;
            JargbV2_canCycleNumber.Visibility = Visibility.Collapsed;

            // Gen1 and Gen2 are told apart by which basic grid is visible. If neither grid is
            // visible, no control is loaded, but the palette grid is still shown at the end.
            if (JargbV2_Basic_Gen1_Grid.Visibility.Equals(Visibility.Visible))
            {
                ComboBox comboBox_original_item = new ComboBox();
                int style_index = 0;

                #region 設定樣式
                // Gen1 has a single style combo, so it is always the source. The panel goes to the
                // same left margin (1337) that Gen2 uses for LEDs 1 to 4.
                comboBox_original_item = Jargb_V2_Gen1_ComboBox_Style;
                style_index = Jargb_V2_Gen1_ComboBox_Style.SelectedIndex;
                JargbV2_Palette.Margin = new Thickness(1337, 575, 0, 0);

                // The shared combo is cleared before the items are copied, so it never shows
                // styles left over from an earlier LED. The selection is restored after the copy
                // because clearing removes it.
                JargbV2_ComboBox_Style.Items.Clear();

                foreach (var item in comboBox_original_item.Items)
                {
                    JargbV2_ComboBox_Style.Items.Add(item);
                }
                JargbV2_ComboBox_Style.SelectedIndex = style_index;
                #endregion

                // Any exception in this block, such as an out-of-range part or style index, is
                // caught and ignored. The panel is left in whatever state it had reached.
                try
                {
                    if (MainData.List_PartItem[CurrentPartIndex].Chipest[0] == EnumChipest.NUC126_MB800)
                    {
                        // The WPF Checked and Unchecked events fire only when the value actually
                        // changes. Setting false then true forces a Checked event even if the box
                        // was already checked, and setting true then false forces an Unchecked
                        // event. Wave and Meteor in RGB mode force rainbow on, CPUTemp leaves it
                        // as it is, and every other style forces it off.
                        switch (MainData.List_PartItem[CurrentPartIndex].Style[CurrentStyleIndex])
                        {
                            case EnumStyle.Wave:
                            case EnumStyle.Meteor:
                                if (MainData.List_PartItem[CurrentPartIndex].RGBMode)
                                {
                                    JargbV2_ColorPalette.RainbowColor.IsChecked = false;
                                    JargbV2_ColorPalette.RainbowColor.IsChecked = true;
                                }
                                break;
                            case EnumStyle.CPUTemp:
                                break;
                            default:
                                JargbV2_ColorPalette.RainbowColor.IsChecked = true;
                                JargbV2_ColorPalette.RainbowColor.IsChecked = false;
                                break;
                        }

                        // Off and Default styles disable the palette. For any other style this
                        // branch never sets IsEnabled, so the palette keeps its previous enabled
                        // state.
                        if (MainData.List_PartItem[CurrentPartIndex].Style[CurrentStyleIndex] == EnumStyle.Off || MainData.List_PartItem[CurrentPartIndex].Style[CurrentStyleIndex] == EnumStyle.Default)
                        {
                            JargbV2_ColorPalette.IsEnabled = false;
                        }
                    }
                    else
                    {
                        #region 設定調色盤是否可以使用
                        // The palette starts enabled and is disabled only if the current style's
                        // ID appears in the part's Filter_Style list. An empty list leaves it
                        // enabled. For example, with Filter_Style = {3, 7} and StyleID 7, the loop
                        // breaks on the second entry and the palette is disabled.
                        bool is_enabled = true;

                        for (int i = 0; i < MainData.List_PartItem[CurrentPartIndex].Filter_Style.Count; i++)
                        {
                            if (MainData.List_PartItem[CurrentPartIndex].Filter_Style[i] == MainData.List_PartItem[CurrentPartIndex].StyleID[CurrentStyleIndex])
                            {
                                is_enabled = false;
                                break;
                            }
                        }

                        JargbV2_ColorPalette.IsEnabled = is_enabled;
                        #endregion

                        // This runs after the enabled state is settled and before the rainbow
                        // toggle below.
                        CheckSupportRainbowSelect();

                        if (MainData.List_PartItem[CurrentPartIndex].RGBMode)
                        {
                            // In RGB mode these four styles get the same false-then-true toggle,
                            // so the rainbow Checked handler runs again even if the box was
                            // already checked. Other styles leave the rainbow checkbox untouched
                            // here.
                            if (MainData.List_PartItem[CurrentPartIndex].Style[CurrentStyleIndex] == EnumStyle.Meteor ||
                                MainData.List_PartItem[CurrentPartIndex].Style[CurrentStyleIndex] == EnumStyle.Flashing ||
                                MainData.List_PartItem[CurrentPartIndex].Style[CurrentStyleIndex] == EnumStyle.MusicMusic ||
                                MainData.List_PartItem[CurrentPartIndex].Style[CurrentStyleIndex] == EnumStyle.MusicRecreation)
                            {
                                JargbV2_ColorPalette.RainbowColor.IsChecked = false;
                                JargbV2_ColorPalette.RainbowColor.IsChecked = true;
                            }
                        }

                        // The cycle-number check runs last in the Gen1 path, after
                        // JargbV2_canCycleNumber was collapsed at the top of the handler.
                        CheckSupportCycleNumber();
                    }
                }
                catch
                {
                }
            }
            else if (JargbV2_Basic_Gen2_Grid.Visibility.Equals(Visibility.Visible))
            {
                if (MainData.List_PartItem[CurrentPartIndex].Chipest[0] == EnumChipest.NUC126_MB800)
                {
                    // The sender must be one of the Jargb_V2_ColorPaletteN checkboxes. Its Name is
                    // used below both to find its style combo and to parse the LED number.
                    CheckBox checkBox = sender as CheckBox;

                    // The eight blocks clear every checkbox except the sender, so the boxes act
                    // like radio buttons. Each box is compared by Name and is cleared only if it
                    // is currently checked. Unchecking them raises
                    // Jargb_V2_ColorPalette_Unchecked, which does nothing.
                    if (!Jargb_V2_ColorPalette1.Name.Equals(checkBox.Name))
                    {
                        if (Jargb_V2_ColorPalette1.IsChecked.Equals(true))
                        {
                            Jargb_V2_ColorPalette1.IsChecked = false;
                        }
                    }

                    if (!Jargb_V2_ColorPalette2.Name.Equals(checkBox.Name))
                    {
                        if (Jargb_V2_ColorPalette2.IsChecked.Equals(true))
                        {
                            Jargb_V2_ColorPalette2.IsChecked = false;
                        }
                    }

                    if (!Jargb_V2_ColorPalette3.Name.Equals(checkBox.Name))
                    {
                        if (Jargb_V2_ColorPalette3.IsChecked.Equals(true))
                        {
                            Jargb_V2_ColorPalette3.IsChecked = false;
                        }
                    }

                    if (!Jargb_V2_ColorPalette4.Name.Equals(checkBox.Name))
                    {
                        if (Jargb_V2_ColorPalette4.IsChecked.Equals(true))
                        {
                            Jargb_V2_ColorPalette4.IsChecked = false;
                        }
                    }

                    if (!Jargb_V2_ColorPalette5.Name.Equals(checkBox.Name))
                    {
                        if (Jargb_V2_ColorPalette5.IsChecked.Equals(true))
                        {
                            Jargb_V2_ColorPalette5.IsChecked = false;
                        }
                    }

                    if (!Jargb_V2_ColorPalette6.Name.Equals(checkBox.Name))
                    {
                        if (Jargb_V2_ColorPalette6.IsChecked.Equals(true))
                        {
                            Jargb_V2_ColorPalette6.IsChecked = false;
                        }
                    }

                    if (!Jargb_V2_ColorPalette7.Name.Equals(checkBox.Name))
                    {
                        if (Jargb_V2_ColorPalette7.IsChecked.Equals(true))
                        {
                            Jargb_V2_ColorPalette7.IsChecked = false;
                        }
                    }

                    if (!Jargb_V2_ColorPalette8.Name.Equals(checkBox.Name))
                    {
                        if (Jargb_V2_ColorPalette8.IsChecked.Equals(true))
                        {
                            Jargb_V2_ColorPalette8.IsChecked = false;
                        }
                    }

                    // The group number `add` is one-based and selects the first index of the
                    // settings tables. It defaults to 1, is read from the device name for
                    // JARGB_V2_ devices, and is fixed at 4 for EZ Conn devices.
                    int add = 1;
                    if (tempList[ComboBox_Device.SelectedIndex].ShowName.Contains("JARGB_V2_"))
                    {
                        // Reads the single character at index 9, which follows the nine-character
                        // "JARGB_V2_" prefix when the name starts with it. For example, a name
                        // "JARGB_V2_2" gives add = 2. Only one digit is read, so a group number of
                        // 10 or more cannot be expressed.
                        add = Convert.ToInt32(tempList[ComboBox_Device.SelectedIndex].ShowName.Substring(9, 1));
                    }
                    else if (tempList[ComboBox_Device.SelectedIndex].ShowName.Contains("EZ Conn"))
                    {
                        add = 4;
                    }
                    // The LED number is the character after the 21-character prefix
                    // "Jargb_V2_ColorPalette". For example, "Jargb_V2_ColorPalette6" gives now_led
                    // = 6, which is later used as index 5.
                    int now_led = Convert.ToInt32(checkBox.Name.Substring(21, 1));
                    // LEDs 1 to 4 put the panel at left margin 1337, and LEDs 5 to 8 move it to
                    // 1161. Any other value keeps the previous margin.
                    if (now_led >= 1 && now_led <= 4)
                    {
                        JargbV2_Palette.Margin = new Thickness(1337, 575, 0, 0);
                    }
                    else if (now_led >= 5 && now_led <= 8)
                    {
                        JargbV2_Palette.Margin = new Thickness(1161, 575, 0, 0);
                    }

                    ComboBox comboBox_original_item = new ComboBox();
                    int style_index = 0;

                    #region 設定樣式
                    // Each checkbox is paired with the style combo that has the same number. If no
                    // name matches, the source stays an empty new ComboBox and style_index stays
                    // 0.
                    if (checkBox.Name.Equals("Jargb_V2_ColorPalette1"))
                    {
                        comboBox_original_item = Jargb_V2_ComboBox_Style1;
                        style_index = Jargb_V2_ComboBox_Style1.SelectedIndex;
                    }
                    else if (checkBox.Name.Equals("Jargb_V2_ColorPalette2"))
                    {
                        comboBox_original_item = Jargb_V2_ComboBox_Style2;
                        style_index = Jargb_V2_ComboBox_Style2.SelectedIndex;
                    }
                    else if (checkBox.Name.Equals("Jargb_V2_ColorPalette3"))
                    {
                        comboBox_original_item = Jargb_V2_ComboBox_Style3;
                        style_index = Jargb_V2_ComboBox_Style3.SelectedIndex;
                    }
                    else if (checkBox.Name.Equals("Jargb_V2_ColorPalette4"))
                    {
                        comboBox_original_item = Jargb_V2_ComboBox_Style4;
                        style_index = Jargb_V2_ComboBox_Style4.SelectedIndex;
                    }
                    else if (checkBox.Name.Equals("Jargb_V2_ColorPalette5"))
                    {
                        comboBox_original_item = Jargb_V2_ComboBox_Style5;
                        style_index = Jargb_V2_ComboBox_Style5.SelectedIndex;
                    }
                    else if (checkBox.Name.Equals("Jargb_V2_ColorPalette6"))
                    {
                        comboBox_original_item = Jargb_V2_ComboBox_Style6;
                        style_index = Jargb_V2_ComboBox_Style6.SelectedIndex;
                    }
                    else if (checkBox.Name.Equals("Jargb_V2_ColorPalette7"))
                    {
                        comboBox_original_item = Jargb_V2_ComboBox_Style7;
                        style_index = Jargb_V2_ComboBox_Style7.SelectedIndex;
                    }
                    else if (checkBox.Name.Equals("Jargb_V2_ColorPalette8"))
                    {
                        comboBox_original_item = Jargb_V2_ComboBox_Style8;
                        style_index = Jargb_V2_ComboBox_Style8.SelectedIndex;
                    }

                    JargbV2_ComboBox_Style.Items.Clear();
                    foreach (var item in comboBox_original_item.Items)
                    {
                        JargbV2_ComboBox_Style.Items.Add(item);
                    }
                    JargbV2_ComboBox_Style.SelectedIndex = style_index;
                    // Only this MB800 path stores the LED's style index in CurrentStyleIndex. The
                    // other Gen2 path leaves it as it was.
                    CurrentStyleIndex = style_index;
                    #endregion

                    // All three refresh calls receive the source combo's SelectedIndex, which is
                    // the same value as style_index.
                    Update_JargbV2_Color_Palette_UI(comboBox_original_item.SelectedIndex);
                    Update_JargbV2_Brightness_Speed_UI(comboBox_original_item.SelectedIndex);
                    Update_JargbV2_RainbowSelect(comboBox_original_item.SelectedIndex);

                    // Dispatches on the style's name, looked up by the selected index in
                    // listJargbV2BasicStyleString. A name not listed here leaves the colour
                    // swatches and radio buttons as they were.
                    switch (listJargbV2BasicStyleString[style_index])
                    {
                        case "ColorRing":
                        case "Wave":
                        case "Meteor":
                            #region 設定Wave
                            // Led_Settings_MB800 is indexed [group - 1][LED - 1]. A ColorSelection
                            // of 0 selects radioButton1 and clears all four swatch checks. Any
                            // other value selects radioButton2 and checks only the first swatch.
                            if (MainData.Led_Settings_MB800[add - 1][now_led - 1].ColorSelection == 0)
                            {
                                radioButton1.IsChecked = true;
                                radioButton2.IsChecked = false;
                                chbColor1.IsChecked = false;
                                chbColor2.IsChecked = false;
                                chbColor3.IsChecked = false;
                                chbColor4.IsChecked = false;
                            }
                            else
                            {
                                radioButton1.IsChecked = false;
                                radioButton2.IsChecked = true;
                                chbColor1.IsChecked = true;
                                chbColor2.IsChecked = false;
                                chbColor3.IsChecked = false;
                                chbColor4.IsChecked = false;
                            }

                            // Each swatch is painted fully opaque (alpha 255) from the stored R, G
                            // and B values for its slot, 1 to 4.
                            chbColor1.Background = new SolidColorBrush(Color.FromArgb(255, MainData.Led_Settings_MB800[add - 1][now_led - 1].Color_R1, MainData.Led_Settings_MB800[add - 1][now_led - 1].Color_G1, MainData.Led_Settings_MB800[add - 1][now_led - 1].Color_B1));
                            chbColor2.Background = new SolidColorBrush(Color.FromArgb(255, MainData.Led_Settings_MB800[add - 1][now_led - 1].Color_R2, MainData.Led_Settings_MB800[add - 1][now_led - 1].Color_G2, MainData.Led_Settings_MB800[add - 1][now_led - 1].Color_B2));
                            chbColor3.Background = new SolidColorBrush(Color.FromArgb(255, MainData.Led_Settings_MB800[add - 1][now_led - 1].Color_R3, MainData.Led_Settings_MB800[add - 1][now_led - 1].Color_G3, MainData.Led_Settings_MB800[add - 1][now_led - 1].Color_B3));
                            chbColor4.Background = new SolidColorBrush(Color.FromArgb(255, MainData.Led_Settings_MB800[add - 1][now_led - 1].Color_R4, MainData.Led_Settings_MB800[add - 1][now_led - 1].Color_G4, MainData.Led_Settings_MB800[add - 1][now_led - 1].Color_B4));
                            // A stored Direction of 1 selects counterclockwise, and any other
                            // value selects clockwise. The opposite button is cleared first.
                            if (MainData.Led_Settings_MB800[add - 1][now_led - 1].Direction.Equals(1))
                            {
                                RadioButton_MB800_Basic_clockwise.IsChecked = false;
                                RadioButton_MB800_Basic_counterclockwise.IsChecked = true;
                            }
                            else
                            {
                                RadioButton_MB800_Basic_counterclockwise.IsChecked = false;
                                RadioButton_MB800_Basic_clockwise.IsChecked = true;
                            }
                            #endregion
                            break;
                        // Flame shows two stored colours, while the Breath group and Steady show
                        // only colour 1. These cases check radioButton2 but do not change the
                        // swatch checks.
                        case "Flame":
                            #region 設定Flame
                            radioButton2.IsChecked = true;

                            chbColor1.Background = new SolidColorBrush(Color.FromArgb(255, MainData.Led_Settings_MB800[add - 1][now_led - 1].Color_R1, MainData.Led_Settings_MB800[add - 1][now_led - 1].Color_G1, MainData.Led_Settings_MB800[add - 1][now_led - 1].Color_B1));
                            chbColor2.Background = new SolidColorBrush(Color.FromArgb(255, MainData.Led_Settings_MB800[add - 1][now_led - 1].Color_R2, MainData.Led_Settings_MB800[add - 1][now_led - 1].Color_G2, MainData.Led_Settings_MB800[add - 1][now_led - 1].Color_B2));
                            #endregion
                            break;
                        case "Lightning":
                        case "Breath":
                        case "Breathing":
                            #region 設定Breath
                            radioButton2.IsChecked = true;

                            chbColor1.Background = new SolidColorBrush(Color.FromArgb(255, MainData.Led_Settings_MB800[add - 1][now_led - 1].Color_R1, MainData.Led_Settings_MB800[add - 1][now_led - 1].Color_G1, MainData.Led_Settings_MB800[add - 1][now_led - 1].Color_B1));
                            #endregion
                            break;
                        case "Steady":
                            #region 設定Steady
                            radioButton2.IsChecked = true;
                            chbColor1.Background = new SolidColorBrush(Color.FromArgb(255, MainData.Led_Settings_MB800[add - 1][now_led - 1].Color_R1, MainData.Led_Settings_MB800[add - 1][now_led - 1].Color_G1, MainData.Led_Settings_MB800[add - 1][now_led - 1].Color_B1));
                            #endregion
                            break;
                        case "CPUTemp":
                            Grid_MB800_CPUTemp.Visibility = Visibility.Visible;
                            break;
                        // MusicRecreation reuses the Wave rule for ColorSelection but paints only
                        // the first swatch.
                        case "MusicRecreation":
                            #region 設定MusicRecreation
                            if (MainData.Led_Settings_MB800[add - 1][now_led - 1].ColorSelection == 0)
                            {
                                radioButton1.IsChecked = true;
                                radioButton2.IsChecked = false;
                                chbColor1.IsChecked = false;
                                chbColor2.IsChecked = false;
                                chbColor3.IsChecked = false;
                                chbColor4.IsChecked = false;
                            }
                            else
                            {
                                radioButton1.IsChecked = false;
                                radioButton2.IsChecked = true;
                                chbColor1.IsChecked = true;
                                chbColor2.IsChecked = false;
                                chbColor3.IsChecked = false;
                                chbColor4.IsChecked = false;
                            }

                            chbColor1.Background = new SolidColorBrush(Color.FromArgb(255, MainData.Led_Settings_MB800[add - 1][now_led - 1].Color_R1, MainData.Led_Settings_MB800[add - 1][now_led - 1].Color_G1, MainData.Led_Settings_MB800[add - 1][now_led - 1].Color_B1));
                            #endregion
                            break;
                    }

                    // Runs after the switch and can override its radio choices. For the four
                    // multi-colour styles, ColorSelection 0 forces a fresh rainbow Checked event
                    // with radioButton1, and any other value turns rainbow off and selects
                    // radioButton2. Every other style always ends with rainbow off and
                    // radioButton2.
                    if (listJargbV2BasicStyleString[style_index] == "Wave" || listJargbV2BasicStyleString[style_index] == "ColorRing" || listJargbV2BasicStyleString[style_index] == "Meteor" || listJargbV2BasicStyleString[style_index] == "MusicRecreation")
                    {
                        #region 設定Rainbow選取
                        if (MainData.Led_Settings_MB800[add - 1][now_led - 1].ColorSelection.Equals(0))
                        {
                            JargbV2_ColorPalette.RainbowColor.IsChecked = false;
                            JargbV2_ColorPalette.RainbowColor.IsChecked = true;
                            radioButton2.IsChecked = false;
                            radioButton1.IsChecked = true;
                        }
                        else
                        {
                            JargbV2_ColorPalette.RainbowColor.IsChecked = false;
                            radioButton1.IsChecked = false;
                            radioButton2.IsChecked = true;
                        }
                        #endregion
                    }
                    else
                    {
                        JargbV2_ColorPalette.RainbowColor.IsChecked = false;
                        radioButton1.IsChecked = false;
                        radioButton2.IsChecked = true;
                    }

                    // The rainbow checkbox keeps the value set above but is hidden in this MB800
                    // path.
                    JargbV2_ColorPalette.RainbowColor.Visibility = Visibility.Collapsed;

                    #region 設定方向及速度
                    // Checks the first speed radio button whose Uid, parsed as an integer, equals
                    // the stored Speed. If none matches, the current speed selection is kept.
                    foreach (RadioButton r in MainData.main_window.WrapPanel_MB_Basic_LightSpeed.Children.OfType<RadioButton>())
                    {
                        if (Convert.ToInt32(r.Uid) == MainData.Led_Settings_MB800[add - 1][now_led - 1].Speed)
                        {
                            r.IsChecked = true;
                            break;
                        }
                    }
                    #endregion

                    // The feedback value is set to 15 first. The underlying slider is then limited
                    // to 1 to 5 before the stored Brightness is applied, so that value is read
                    // against the narrowed range.
                    Slider_MB800_Brightness_Basic.Set_FeedBack_CurValue(15);

                    Slider_MB800_Brightness_Basic._slider.Minimum = 1;
                    Slider_MB800_Brightness_Basic._slider.Maximum = 5;
                    Slider_MB800_Brightness_Basic.SetFeedBackValue(MainData.Led_Settings_MB800[add - 1][now_led - 1].Brightness);

                    // The flag stays raised only while the RGB text boxes are written from code,
                    // and it is lowered right after.
                    IsTextChangeEvent = true;//設定文字

                    // The RGB boxes show the colour of the first checked swatch, taken in the
                    // order 1 to 4. If no swatch is checked, or its background is not a
                    // SolidColorBrush, the text boxes keep their old values.
                    try
                    {
                        CheckBox item = null;

                        if (chbColor1.IsChecked == true)
                        {
                            item = chbColor1;
                        }
                        else if (chbColor2.IsChecked == true)
                        {
                            item = chbColor2;
                        }
                        else if (chbColor3.IsChecked == true)
                        {
                            item = chbColor3;
                        }
                        else if (chbColor4.IsChecked == true)
                        {
                            item = chbColor4;
                        }

                        SolidColorBrush color = null;

                        if (item != null)
                        {
                            color = item.Background as SolidColorBrush;
                        }

                        if (color != null)
                        {
                            JargbV2_ColorPalette.Text_ColorR.Text = color.Color.R.ToString();
                            JargbV2_ColorPalette.Text_ColorG.Text = color.Color.G.ToString();
                            JargbV2_ColorPalette.Text_ColorB.Text = color.Color.B.ToString();
                        }
                    }
                    catch (Exception ex)
                    {
                        // Failures are logged with the handler name and the "800" marker, and
                        // execution continues so the flag is still lowered.
                        MainData.LogMessage.WriteErrLog("Jargb_V2_ColorPalette_Checked 800 Ex:" + ex.ToString());
                    }

                    IsTextChangeEvent = false;
                }
                else
                {
                    // Non-MB800 parts use the same exclusive-check, group and LED parsing and
                    // combo-copy steps as above. The values are then read from Led_Settings
                    // instead of Led_Settings_MB800.
                    CheckBox checkBox = sender as CheckBox;

                    if (!Jargb_V2_ColorPalette1.Name.Equals(checkBox.Name))
                    {
                        if (Jargb_V2_ColorPalette1.IsChecked.Equals(true))
                        {
                            Jargb_V2_ColorPalette1.IsChecked = false;
                        }
                    }

                    if (!Jargb_V2_ColorPalette2.Name.Equals(checkBox.Name))
                    {
                        if (Jargb_V2_ColorPalette2.IsChecked.Equals(true))
                        {
                            Jargb_V2_ColorPalette2.IsChecked = false;
                        }
                    }

                    if (!Jargb_V2_ColorPalette3.Name.Equals(checkBox.Name))
                    {
                        if (Jargb_V2_ColorPalette3.IsChecked.Equals(true))
                        {
                            Jargb_V2_ColorPalette3.IsChecked = false;
                        }
                    }

                    if (!Jargb_V2_ColorPalette4.Name.Equals(checkBox.Name))
                    {
                        if (Jargb_V2_ColorPalette4.IsChecked.Equals(true))
                        {
                            Jargb_V2_ColorPalette4.IsChecked = false;
                        }
                    }

                    if (!Jargb_V2_ColorPalette5.Name.Equals(checkBox.Name))
                    {
                        if (Jargb_V2_ColorPalette5.IsChecked.Equals(true))
                        {
                            Jargb_V2_ColorPalette5.IsChecked = false;
                        }
                    }

                    if (!Jargb_V2_ColorPalette6.Name.Equals(checkBox.Name))
                    {
                        if (Jargb_V2_ColorPalette6.IsChecked.Equals(true))
                        {
                            Jargb_V2_ColorPalette6.IsChecked = false;
                        }
                    }

                    if (!Jargb_V2_ColorPalette7.Name.Equals(checkBox.Name))
                    {
                        if (Jargb_V2_ColorPalette7.IsChecked.Equals(true))
                        {
                            Jargb_V2_ColorPalette7.IsChecked = false;
                        }
                    }

                    if (!Jargb_V2_ColorPalette8.Name.Equals(checkBox.Name))
                    {
                        if (Jargb_V2_ColorPalette8.IsChecked.Equals(true))
                        {
                            Jargb_V2_ColorPalette8.IsChecked = false;
                        }
                    }

                    int add = 1;
                    if (tempList[ComboBox_Device.SelectedIndex].ShowName.Contains("JARGB_V2_"))
                    {
                        add = Convert.ToInt32(tempList[ComboBox_Device.SelectedIndex].ShowName.Substring(9, 1));
                    }
                    else if (tempList[ComboBox_Device.SelectedIndex].ShowName.Contains("EZ Conn"))
                    {
                        add = 4;
                    }
                    int now_led = Convert.ToInt32(checkBox.Name.Substring(21, 1));
                    if (now_led >= 1 && now_led <= 4)
                    {
                        JargbV2_Palette.Margin = new Thickness(1337, 575, 0, 0);
                    }
                    else if (now_led >= 5 && now_led <= 8)
                    {
                        JargbV2_Palette.Margin = new Thickness(1161, 575, 0, 0);
                    }

                    ComboBox comboBox_original_item = new ComboBox();
                    int style_index = 0;

                    #region 設定樣式
                    if (checkBox.Name.Equals("Jargb_V2_ColorPalette1"))
                    {
                        comboBox_original_item = Jargb_V2_ComboBox_Style1;
                        style_index = Jargb_V2_ComboBox_Style1.SelectedIndex;
                    }
                    else if (checkBox.Name.Equals("Jargb_V2_ColorPalette2"))
                    {
                        comboBox_original_item = Jargb_V2_ComboBox_Style2;
                        style_index = Jargb_V2_ComboBox_Style2.SelectedIndex;
                    }
                    else if (checkBox.Name.Equals("Jargb_V2_ColorPalette3"))
                    {
                        comboBox_original_item = Jargb_V2_ComboBox_Style3;
                        style_index = Jargb_V2_ComboBox_Style3.SelectedIndex;
                    }
                    else if (checkBox.Name.Equals("Jargb_V2_ColorPalette4"))
                    {
                        comboBox_original_item = Jargb_V2_ComboBox_Style4;
                        style_index = Jargb_V2_ComboBox_Style4.SelectedIndex;
                    }
                    else if (checkBox.Name.Equals("Jargb_V2_ColorPalette5"))
                    {
                        comboBox_original_item = Jargb_V2_ComboBox_Style5;
                        style_index = Jargb_V2_ComboBox_Style5.SelectedIndex;
                    }
                    else if (checkBox.Name.Equals("Jargb_V2_ColorPalette6"))
                    {
                        comboBox_original_item = Jargb_V2_ComboBox_Style6;
                        style_index = Jargb_V2_ComboBox_Style6.SelectedIndex;
                    }
                    else if (checkBox.Name.Equals("Jargb_V2_ColorPalette7"))
                    {
                        comboBox_original_item = Jargb_V2_ComboBox_Style7;
                        style_index = Jargb_V2_ComboBox_Style7.SelectedIndex;
                    }
                    else if (checkBox.Name.Equals("Jargb_V2_ColorPalette8"))
                    {
                        comboBox_original_item = Jargb_V2_ComboBox_Style8;
                        style_index = Jargb_V2_ComboBox_Style8.SelectedIndex;
                    }

                    JargbV2_ComboBox_Style.Items.Clear();
                    foreach (var item in comboBox_original_item.Items)
                    {
                        JargbV2_ComboBox_Style.Items.Add(item);
                    }
                    JargbV2_ComboBox_Style.SelectedIndex = style_index;
                    #endregion

                    #region 設定參數
                    IsTextChangeEvent = true;

                    // Only colour 1 of the LED is shown, and the flag is raised around these
                    // programmatic text writes just as in the MB800 path.
                    JargbV2_ColorPalette.Text_ColorR.Text = MainData.Led_Settings[add - 1][now_led - 1].Color_R1.ToString();
                    JargbV2_ColorPalette.Text_ColorG.Text = MainData.Led_Settings[add - 1][now_led - 1].Color_G1.ToString();
                    JargbV2_ColorPalette.Text_ColorB.Text = MainData.Led_Settings[add - 1][now_led - 1].Color_B1.ToString();
                    IsTextChangeEvent = false;
                    // The stored speed is shifted up by one for the slider, so 0 shows as 1 and 4
                    // as 5. Any negative value falls back to 1.
                    if (MainData.Led_Settings[add - 1][now_led - 1].Speed >= 0)
                    {
                        JargbV2_Slider_Speed.SetFeedBackValue(MainData.Led_Settings[add - 1][now_led - 1].Speed + 1);
                    }
                    else
                    {
                        JargbV2_Slider_Speed.SetFeedBackValue(1);
                    }
                    // The stored brightness is halved with integer division, so 10 shows as 5 and
                    // 7 as 3. A value of 0 or less falls back to 1.
                    if (MainData.Led_Settings[add - 1][now_led - 1].Brightness > 0)
                    {
                        JargbV2_Slider_Brightness.SetFeedBackValue((MainData.Led_Settings[add - 1][now_led - 1].Brightness) / 2);
                    }
                    else
                    {
                        JargbV2_Slider_Brightness.SetFeedBackValue(1);
                    }
                    #endregion

                    if (MainData.List_PartItem[CurrentPartIndex].Chipest[0] == EnumChipest.NUC126_MB800)
                    {
                        if (listJargbV2BasicStyleString[style_index] == "Meteor" || listJargbV2BasicStyleString[style_index] == "Flashing")
                        {
                            // Tests whether bit 0x20 of Option_2 is set: OR-ing the bit in leaves
                            // the value unchanged only when the bit is already present. When the
                            // bit is set, rainbow is turned off. When it is clear, a fresh Checked
                            // event is forced.
                            if (MainData.Led_Settings[add - 1][now_led - 1].Option_2 == (MainData.Led_Settings[add - 1][now_led - 1].Option_2 | 0x20))
                            {
                                JargbV2_ColorPalette.RainbowColor.IsChecked = false;
                            }
                            else
                            {
                                JargbV2_ColorPalette.RainbowColor.IsChecked = false;
                                JargbV2_ColorPalette.RainbowColor.IsChecked = true;
                            }

                        }
                        else
                        {
                            JargbV2_ColorPalette.RainbowColor.IsChecked = false;
                        }
                    }
                    else
                    {
                        // The palette and rainbow controls are refreshed from the selected style
                        // index instead of from Option_2.
                        Update_JargbV2_Color_Palette_UI(comboBox_original_item.SelectedIndex);
                        Update_JargbV2_RainbowSelect(comboBox_original_item.SelectedIndex);
                    }
                }

                // The cycle-number panel is collapsed again after any Gen2 load, so it stays
                // hidden whatever the refresh calls did.
                JargbV2_canCycleNumber.Visibility = Visibility.Collapsed;
            }

            // Reached after either branch, and also when neither basic grid is visible. The
            // palette always becomes visible, and Apply is hidden but keeps its layout space.
            JargbV2_Palette_Grid.Visibility = Visibility.Visible;
            Button_Apply.Visibility = Visibility.Hidden;
        }

        private void Jargb_V2_ColorPalette_Unchecked(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// Switches between the Basic and Advanced JARGB V2 pages when one of the page radio
        /// buttons is checked.
        /// </summary>
        private void JargbV2_SettingPage_Checked(object sender, RoutedEventArgs e)
        {
            // Returns only when there is no Device_7B10 and the first part's first chip is not
            // NUC126_MB800. Unlike the palette handler, an empty part list does not stop this
            // handler.
            if (Device_7B10 == null && MainData.List_PartItem.Count > 0 && MainData.List_PartItem[0].Chipest[0] != EnumChipest.NUC126_MB800)
            {
                return;
            }

            if (!MainData.bSupportJargbV2)
            {
                return;
            }

            // The multi-colour panel is collapsed on every page switch, before the new page is
            // chosen.
            JargbV2_canMultiColors.Visibility = Visibility.Collapsed;

            // Any sender whose Name contains "Advanced" opens the advanced page, and every other
            // sender opens the basic page. Hidden keeps the inactive page's layout space.
            if ((sender as RadioButton).Name.Contains("Advanced"))
            {
                JargbV2_SettingPage_Basic.Visibility = Visibility.Hidden;
                JargbV2_SettingPage_Advanced.Visibility = Visibility.Visible;

                // Both branches then call BtnPopSave_Click with null arguments, so it runs on
                // every page switch that passes the guards.
                BtnPopSave_Click(null, null);
            }
            else
            {
                JargbV2_SettingPage_Basic.Visibility = Visibility.Visible;
                JargbV2_SettingPage_Advanced.Visibility = Visibility.Hidden;

                BtnPopSave_Click(null, null);
            }
        }
    }
}
