/*
 * Drives the per-device advanced lighting panel for strip-type LED headers. It switches back to
 * the basic view, fills the style combo box, and keeps a 15-slot recent-color list that is saved
 * in the registry. It also writes a chosen style and color onto the checked LEDs in the shared
 * MainData.Custom_Led_Setting grid. A color edit starts at the color checkbox, which reloads the
 * recent colors and opens the palette popup. The popup's mouse-up handler then records the color,
 * saves the list and recolors the LEDs of the current setting group, while a combo-box style
 * change recolors every checked LED of the selected header instead. The file also loads saved
 * per-header UI data and reacts to system suspend and resume events by stopping, and later
 * restarting, the background check threads.
 */
using CS_CommonAPI;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Management;
using System.Runtime.Serialization.Json;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using Button = System.Windows.Controls.Button;
using Ellipse = System.Windows.Shapes.Ellipse;
using Image = System.Windows.Controls.Image;
using Path = System.Windows.Shapes.Path;
using TextBox = System.Windows.Controls.TextBox;


namespace UC_Mystic_Light
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : UserControl
    {
        /// <summary>
        /// Returns from the one-device advanced view to the scan view. It shows the scan, device,
        /// apply and mode radio controls and hides the scope selector, the two advanced radio
        /// buttons and the one-device grid. Only visibility changes here; no LED data or registry
        /// value is touched.
        /// </summary>
        private void Button_JARGB_V2_Advance_OneDevice_GotoBasic_Click(object sender, RoutedEventArgs e)
        {
            JargbV2_Advaned_DynamicGenerate.Visibility = Visibility.Visible;
            Canvas_Advanced_SelectScope.Visibility = Visibility.Hidden;
            JARGB_V2_Advance_Scan.Visibility = Visibility.Visible;
            RadioButton_Advanced_Select.Visibility = Visibility.Hidden;
            RadioButton_Advanced_Magic.Visibility = Visibility.Hidden;
            tbLED.Visibility = Visibility.Visible;
            ComboBox_Device.Visibility = Visibility.Visible;
            Button_Apply.Visibility = Visibility.Visible;
            JargbV2_Basic_RadioButton.Visibility = Visibility.Visible;
            JargbV2_Advanced_RadioButton.Visibility = Visibility.Visible;
            grid_JARGB_V2_Advance_OneDevice.Visibility = Visibility.Hidden;
        }
        /// <summary>
        /// Copies the clicked recent-color swatch's background into the palette's R, G and B text
        /// boxes, then restyles the swatch. Pure white (255,255,255) gets the "_White" variant of
        /// the color-ball style and any other color gets the plain style.
        /// </summary>
        private void RadioButton_RecentColor_JARGB_V2_OneDevice_Checked(object sender, RoutedEventArgs e)
        {
            System.Windows.Media.SolidColorBrush bg = (sender as RadioButton).Background as System.Windows.Media.SolidColorBrush;
            if (bg != null)
            {
                System.Windows.Media.Color result = bg.Color;
                JARGB_V2_OneDevice_ColorPalette.Text_ColorR.Text = result.R.ToString();
                JARGB_V2_OneDevice_ColorPalette.Text_ColorG.Text = result.G.ToString();
                JARGB_V2_OneDevice_ColorPalette.Text_ColorB.Text = result.B.ToString();
            }

            if (bg.Color != System.Windows.Media.Color.FromRgb(255, 255, 255))
                (sender as RadioButton).Style = TryFindResource("Style_RadioButton_PerKey_RecentColor_ColorBall") as Style;
            else
                (sender as RadioButton).Style = TryFindResource("Style_RadioButton_PerKey_RecentColor_ColorBall_White") as Style;


        }

        /// <summary>
        /// Rebuilds the style combo from listJargbV2AdvancedStyles, showing for each style the
        /// resource string named "StringStyle" plus the style key. The parameter matters only when
        /// it is -1, which selects the first item; any other value leaves the selection as it
        /// stands after the clear.
        /// </summary>
        private void Update_JARGB_V2_OneDevice_Combobox(int selectIndex = -1)
        {
            ComboBox_JARGB_V2_OneDevice.Items.Clear();
            string stringMode = "";
            string mode = "";
            for (int i = 0; i < listJargbV2AdvancedStyles.Count; i++)
            {
                mode = listJargbV2AdvancedStyles[i];
                // TryFindResource returns null when no resource has that key, so a style without a
                // string resource adds a null item while keeping item positions aligned with the
                // style list.
                stringMode = (string)MainData.main_entry.TryFindResource("StringStyle" + mode);
                ComboBox_JARGB_V2_OneDevice.Items.Add(stringMode);
            }

            try
            {
                if (selectIndex == -1)
                    ComboBox_JARGB_V2_OneDevice.SelectedIndex = 0;
            }
            catch (Exception es)
            {
                Console.WriteLine(es.ToString());
            }
            // After the loop, mode holds the last style in the list, not the selected one, so the
            // color checkbox follows the final list entry. With an empty list mode stays "" and
            // the checkbox is enabled.
            if (mode == "Off" || mode == "ColorShift" || mode == "Lapped" || mode == "Sequence")
            {
                CheckBox_JARGB_V2_OneDevice_ColorSetting_Color1.IsEnabled = false;
            }
            else
            {
                CheckBox_JARGB_V2_OneDevice_ColorSetting_Color1.IsEnabled = true;
            }
        }

        /// <summary>
        /// Reloads the recent-color slots from the registry value "PreKey_Recent_Colors", stored
        /// newest first as "r,g,b|r,g,b|...". The array is replaced on every call, so any in-memory
        /// order is discarded. Swatch n in the recent-color panel is paired with saved entry n and
        /// slot n. Example: "255,0,0|0,0,255" colors swatches 0 and 1 red and blue, enables them
        /// and disables every later swatch.
        /// </summary>
        private void RecentColor_Init()
        {
            MainData.main_window.Array_PerKey_ColorBlock = new byte[15][];
            string array = MainData.GetRegKey("LED", "PreKey_Recent_Colors");
            if (!string.IsNullOrEmpty(array))
            {
                string[] array2 = array.Split('|');
                int num2 = 0;
                foreach (RadioButton child in WrapPanel_RecentColor_JARGB_V2_OneDevice.Children.OfType<RadioButton>())
                {
                    if (num2 < array2.Length)
                    {
                        try
                        {
                            // Convert.ToByte throws on non-numeric text or values above 255, and a
                            // missing part throws on indexing. The empty catch then skips that
                            // swatch, keeping its earlier background and enabled state.
                            string[] array3 = array2[num2].Split(',');
                            MainData.main_window.Array_PerKey_ColorBlock[num2] = new byte[3]
                            {
                            Convert.ToByte(array3[0]),
                            Convert.ToByte(array3[1]),
                            Convert.ToByte(array3[2])
                            };
                            child.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(MainData.main_window.Array_PerKey_ColorBlock[num2][0], MainData.main_window.Array_PerKey_ColorBlock[num2][1], MainData.main_window.Array_PerKey_ColorBlock[num2][2]));
                            child.IsEnabled = true;
                            child.IsChecked = false;
                        }
                        catch { }
                    }
                    else
                    {
                        try
                        {
                            // Swatches beyond the saved entries are cleared in the array and
                            // disabled so they cannot be picked.
                            MainData.main_window.Array_PerKey_ColorBlock[num2] = null;
                            child.IsEnabled = false;
                            child.IsChecked = false;
                        }
                        catch { }
                    }
                    num2++;
                }
            }
            else
            {
                // With nothing saved, every swatch is disabled and all 15 slots stay null.
                foreach (RadioButton child2 in WrapPanel_RecentColor_JARGB_V2_OneDevice.Children.OfType<RadioButton>())
                {
                    child2.IsEnabled = false;
                }
            }
        }
        /// <summary>
        /// Opens the palette popup for the color checkbox. It refreshes the recent colors first so
        /// the swatches match the registry, then seeds the palette's R, G and B boxes from the
        /// checkbox background when that is a solid brush.
        /// </summary>
        private void CheckBox_JARGB_V2_OneDevice_ColorSetting_Color_Checked(object sender, RoutedEventArgs e)
        {
            RecentColor_Init();

            if ((sender as CheckBox).Background is System.Windows.Media.SolidColorBrush bg)
            {
                System.Windows.Media.Color result = bg.Color;
                JARGB_V2_OneDevice_ColorPalette.Text_ColorR.Text = result.R.ToString();
                JARGB_V2_OneDevice_ColorPalette.Text_ColorG.Text = result.G.ToString();
                JARGB_V2_OneDevice_ColorPalette.Text_ColorB.Text = result.B.ToString();
            }
            Grid_JARGB_V2_OneDevice_ColorPalette.Visibility = Visibility.Visible;
        }
        /// <summary>
        /// Left empty; the popup acts only on button release.
        /// </summary>
        private void Grid_PopWindow_ColorPalette_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
        }
        /// <summary>
        /// Commits the palette color when the mouse is released outside the color board and closes
        /// the popup. A release inside the board leaves the popup open and changes nothing. On
        /// commit, the color moves to the front of the recent list and the list is written back to
        /// the registry. The combo's style and this color are then applied to the checked LEDs of
        /// the current setting group only, and the color checkbox is repainted.
        /// </summary>
        private void Grid_PopWindow_ColorPalette_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (!Border_Basic_JARGB_V2_OneDevice_ColorBoard.IsMouseOver)
            {
                Grid_JARGB_V2_OneDevice_ColorPalette.Visibility = Visibility.Hidden;
                byte b = JARGB_V2_OneDevice_ColorPalette.GetCurrentRGB[0];
                byte b2 = JARGB_V2_OneDevice_ColorPalette.GetCurrentRGB[1];
                byte b3 = JARGB_V2_OneDevice_ColorPalette.GetCurrentRGB[2];

                byte[] obj = new byte[3] { b, b2, b3 };
                string text = "";
                // Scans from the last slot toward slot 0 to free slot 0, skipping null slots. If
                // the color already sits at slot n > 0, slots 0..n-1 each move down one and
                // overwrite the duplicate; a match at slot 0 moves nothing. If slot 0 is reached
                // without a match, every slot moves down and slot 14 drops off. Example: [A,B,C]
                // with B gives [B,A,C]; with a new D it gives [D,A,B,C].
                for (int num3 = MainData.main_window.Array_PerKey_ColorBlock.Length - 1; num3 >= 0; num3--)
                {
                    if (MainData.main_window.Array_PerKey_ColorBlock[num3] != null)
                    {
                        if (MainData.main_window.Array_PerKey_ColorBlock[num3][0].Equals(obj[0]) && MainData.main_window.Array_PerKey_ColorBlock[num3][1].Equals(obj[1]) && MainData.main_window.Array_PerKey_ColorBlock[num3][2].Equals(obj[2]))
                        {
                            if (num3 == 0)
                            {
                                break;
                            }
                            for (int num4 = num3; num4 > 0; num4--)
                            {
                                MainData.main_window.Array_PerKey_ColorBlock[num4] = MainData.main_window.Array_PerKey_ColorBlock[num4 - 1];
                            }
                            break;
                        }
                        // This shift runs only when slot 0 itself is non-null, so an empty list
                        // gets no shift and the new color simply lands in slot 0.
                        if (num3 == 0)
                        {
                            for (int num5 = MainData.main_window.Array_PerKey_ColorBlock.Length - 1; num5 > 0; num5--)
                            {
                                MainData.main_window.Array_PerKey_ColorBlock[num5] = MainData.main_window.Array_PerKey_ColorBlock[num5 - 1];
                            }
                        }
                    }
                }
                MainData.main_window.Array_PerKey_ColorBlock[0] = obj;
                // Serializes the non-null slots back into the "r,g,b|" form, and the trailing
                // separator is then cut off.
                for (int num6 = 0; num6 < MainData.main_window.Array_PerKey_ColorBlock.Length; num6++)
                {
                    if (MainData.main_window.Array_PerKey_ColorBlock[num6] != null)
                    {
                        string text2 = string.Join(",", MainData.main_window.Array_PerKey_ColorBlock[num6]) + "|";
                        text += text2;
                    }
                }
                text = text.Substring(0, text.Length - 1);
                MainData.SetRegKey("LED", "PreKey_Recent_Colors", text, RegistryValueKind.String);
                Thread.Sleep(10);

                // Picks the Custom_Led_Setting row from the device's ShowName. For "JARGB_V2_"
                // names, the single character at index 9, right after that prefix, is parsed, so
                // "JARGB_V2_2" gives 2 and row 1. "EZ Conn" gives 4 and row 3, and any other name
                // gives row 0. Convert.ToInt32 throws if that character is not a digit.
                int selectIndex = 1;
                if (tempList[ComboBox_Device.SelectedIndex].ShowName.Contains("JARGB_V2_"))
                {
                    selectIndex = Convert.ToInt32(tempList[ComboBox_Device.SelectedIndex].ShowName.Substring(9, 1));
                }
                else if (tempList[ComboBox_Device.SelectedIndex].ShowName.Contains("EZ Conn"))
                {
                    selectIndex = 4;
                }
                int num = selectIndex - 1;
                // num2 is a running LED column across groups. The sizes of the groups before
                // iCurrentSettingLedIndex are added so the current group starts at the right
                // column. Example: groups of 10, 12 and 8 LEDs with current index 1 skip 10, then
                // visit columns 10..21.
                int num2 = 0;
                // Group sizes come from Led_Settings_MB800 when the current part's first chip is
                // NUC126_MB800, and from Led_Settings otherwise; the update logic in both branches
                // is the same.
                if (MainData.List_PartItem[CurrentPartIndex].Chipest[0] == EnumChipest.NUC126_MB800)
                {
                    for (int k = 0; k < MainData.Led_Settings_MB800[num].Count; k++)
                    {
                        if (k != iCurrentSettingLedIndex)
                        {
                            num2 += MainData.Led_Settings_MB800[num][k].LED_Num;
                            continue; //避免非改動到的tag數量不一
                        }

                        for (int i = 0; i < MainData.Led_Settings_MB800[num][k].LED_Num; i++)
                        {
                            // Only tagged LEDs whose check is true take the change. Unchecked LEDs
                            // keep their style and color but still advance num2 so later columns
                            // stay aligned.
                            if (!string.IsNullOrEmpty(MainData.Custom_Led_Setting[num, num2].tag) && MainData.Custom_Led_Setting[num, num2].check.Equals(true))
                            {
                                MainData.Custom_Led_Setting[num, num2].style = listJargbV2AdvancedStyles[ComboBox_JARGB_V2_OneDevice.SelectedIndex];

                                // Breathing, Breath, Flashing, NoAnimation and Marquee carry a
                                // user color, so the palette color is stored in fill_r/g/b and
                                // drawn on the LED's path. "Off" is stored and drawn as black, and
                                // every other style gets a fixed red of 255,0,0.
                                if (MainData.Custom_Led_Setting[num, num2].style.Equals("Breathing") || MainData.Custom_Led_Setting[num, num2].style.Equals("Breath") || MainData.Custom_Led_Setting[num, num2].style.Equals("Flashing") || MainData.Custom_Led_Setting[num, num2].style.Equals("NoAnimation")
                                    || MainData.Custom_Led_Setting[num, num2].style.Equals("Marquee"))
                                {
                                    MainData.Custom_Led_Setting[num, num2].fill_r = JARGB_V2_OneDevice_ColorPalette.GetCurrentRGB[0];
                                    MainData.Custom_Led_Setting[num, num2].fill_g = JARGB_V2_OneDevice_ColorPalette.GetCurrentRGB[1];
                                    MainData.Custom_Led_Setting[num, num2].fill_b = JARGB_V2_OneDevice_ColorPalette.GetCurrentRGB[2];

                                    MainData.Custom_Led_Setting[num, num2].path.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255,
                                        JARGB_V2_OneDevice_ColorPalette.GetCurrentRGB[0],
                                        JARGB_V2_OneDevice_ColorPalette.GetCurrentRGB[1],
                                        JARGB_V2_OneDevice_ColorPalette.GetCurrentRGB[2]));
                                }
                                else if (MainData.Custom_Led_Setting[num, num2].style.Equals("Off"))
                                {
                                    MainData.Custom_Led_Setting[num, num2].fill_r = 0;
                                    MainData.Custom_Led_Setting[num, num2].fill_g = 0;
                                    MainData.Custom_Led_Setting[num, num2].fill_b = 0;

                                    MainData.Custom_Led_Setting[num, num2].path.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255,
                                        0,
                                        0,
                                        0));
                                }
                                else
                                {
                                    MainData.Custom_Led_Setting[num, num2].fill_r = 255;
                                    MainData.Custom_Led_Setting[num, num2].fill_g = 0;
                                    MainData.Custom_Led_Setting[num, num2].fill_b = 0;

                                    MainData.Custom_Led_Setting[num, num2].path.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255,
                                        255,
                                        0,
                                        0));

                                }
                            }
                            num2++;
                        }
                    }

                }
                else
                {
                    for (int k = 0; k < MainData.Led_Settings[num].Count; k++)
                    {
                        if (k != iCurrentSettingLedIndex)
                        {
                            num2 += MainData.Led_Settings[num][k].LED_Num;
                            continue; //避免非改動到的tag數量不一
                        }

                        // Same walk as the MB800 branch, with group sizes taken from Led_Settings.
                        for (int i = 0; i < MainData.Led_Settings[num][k].LED_Num; i++)
                        {
                            if (!string.IsNullOrEmpty(MainData.Custom_Led_Setting[num, num2].tag) && MainData.Custom_Led_Setting[num, num2].check.Equals(true))
                            {
                                MainData.Custom_Led_Setting[num, num2].style = listJargbV2AdvancedStyles[ComboBox_JARGB_V2_OneDevice.SelectedIndex];

                                if (MainData.Custom_Led_Setting[num, num2].style.Equals("Breathing") || MainData.Custom_Led_Setting[num, num2].style.Equals("Breath") || MainData.Custom_Led_Setting[num, num2].style.Equals("Flashing") || MainData.Custom_Led_Setting[num, num2].style.Equals("NoAnimation")
                                    || MainData.Custom_Led_Setting[num, num2].style.Equals("Marquee"))
                                {
                                    MainData.Custom_Led_Setting[num, num2].fill_r = JARGB_V2_OneDevice_ColorPalette.GetCurrentRGB[0];
                                    MainData.Custom_Led_Setting[num, num2].fill_g = JARGB_V2_OneDevice_ColorPalette.GetCurrentRGB[1];
                                    MainData.Custom_Led_Setting[num, num2].fill_b = JARGB_V2_OneDevice_ColorPalette.GetCurrentRGB[2];

                                    MainData.Custom_Led_Setting[num, num2].path.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255,
                                        JARGB_V2_OneDevice_ColorPalette.GetCurrentRGB[0],
                                        JARGB_V2_OneDevice_ColorPalette.GetCurrentRGB[1],
                                        JARGB_V2_OneDevice_ColorPalette.GetCurrentRGB[2]));
                                }
                                else if (MainData.Custom_Led_Setting[num, num2].style.Equals("Off"))
                                {
                                    MainData.Custom_Led_Setting[num, num2].fill_r = 0;
                                    MainData.Custom_Led_Setting[num, num2].fill_g = 0;
                                    MainData.Custom_Led_Setting[num, num2].fill_b = 0;

                                    MainData.Custom_Led_Setting[num, num2].path.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255,
                                        0,
                                        0,
                                        0));
                                }
                                else
                                {
                                    MainData.Custom_Led_Setting[num, num2].fill_r = 255;
                                    MainData.Custom_Led_Setting[num, num2].fill_g = 0;
                                    MainData.Custom_Led_Setting[num, num2].fill_b = 0;

                                    MainData.Custom_Led_Setting[num, num2].path.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255,
                                        255,
                                        0,
                                        0));

                                }
                            }
                            num2++;
                        }
                    }

                }
                // The color checkbox now shows the committed color, and the next open of the
                // palette reads its starting values from this background.
                CheckBox_JARGB_V2_OneDevice_ColorSetting_Color1.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255,
                                        JARGB_V2_OneDevice_ColorPalette.GetCurrentRGB[0],
                                        JARGB_V2_OneDevice_ColorPalette.GetCurrentRGB[1],
                                        JARGB_V2_OneDevice_ColorPalette.GetCurrentRGB[2]));

            }
        }

        /// <summary>
        /// Reacts to a style choice for a strip header, meaning the device's ItemType contains "M0"
        /// and its ShowName contains "JARGB_V2_" or "EZ Conn". It sets whether the color checkbox
        /// is usable and whether the brightness grid shows. In advanced mode it also rewrites every
        /// checked LED of that header's row. It returns early before initialization and when no
        /// item is selected, as happens right after the items are cleared.
        /// </summary>
        private void ComboBox_JARGB_V2_OneDevice_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!bInited)
                return;

            int index = ComboBox_JARGB_V2_OneDevice.SelectedIndex;

            if (index == -1)
                return;


            if (tempList != null && tempList.Count != 0 && tempList.Count > ComboBox_Device.SelectedIndex)
            {
                if (tempList[ComboBox_Device.SelectedIndex].ItemType.Contains("M0"))
                {
                    if (tempList[ComboBox_Device.SelectedIndex].ShowName.Contains("JARGB_V2_") || tempList[ComboBox_Device.SelectedIndex].ShowName.Contains("EZ Conn"))
                    {
                        // Off, ColorShift, Lapped and Sequence take no user color, so the color
                        // checkbox is disabled for them.
                        if (listJargbV2AdvancedStyles[index] == "Off" || listJargbV2AdvancedStyles[index] == "ColorShift" || listJargbV2AdvancedStyles[index] == "Lapped" || listJargbV2AdvancedStyles[index] == "Sequence")
                        {
                            CheckBox_JARGB_V2_OneDevice_ColorSetting_Color1.IsEnabled = false;
                        }
                        else
                        {
                            CheckBox_JARGB_V2_OneDevice_ColorSetting_Color1.IsEnabled = true;
                        }

                        // Combo index 0 hides the advanced brightness grid, and any other index
                        // shows it.
                        if (index == 0)
                        {
                            Grid_JARGB_V2_OneDevice_Brightness_Advanced.Visibility = Visibility.Hidden;
                        }
                        else
                        {
                            Grid_JARGB_V2_OneDevice_Brightness_Advanced.Visibility = Visibility.Visible;
                        }
                        JARGB_V2_OneDevice_ColorPalette.SetSelectionEnable(4, false);

                        JargbV2_Slider_Brightness.Visibility = Visibility.Visible;

                        // Same ShowName-to-row mapping as in the palette mouse-up handler: the
                        // digit after "JARGB_V2_", 4 for "EZ Conn", otherwise 1, minus one.
                        int selectIndex = 1;
                        if (tempList[ComboBox_Device.SelectedIndex].ShowName.Contains("JARGB_V2_"))
                        {
                            selectIndex = Convert.ToInt32(tempList[ComboBox_Device.SelectedIndex].ShowName.Substring(9, 1));
                        }
                        else if (tempList[ComboBox_Device.SelectedIndex].ShowName.Contains("EZ Conn"))
                        {
                            selectIndex = 4;
                        }
                        int num = selectIndex - 1;

                        if (JargbV2_Advanced_RadioButton.IsChecked.Equals(true))
                        {
                            // Unlike the palette handler, this walks all 240 columns of the row
                            // regardless of group, so every tagged, checked LED of the header
                            // takes the new style. The color rules match: color styles take the
                            // palette's current color, "Off" becomes black and all others red. The
                            // grid must have at least 240 columns per row.
                            for (int i = 0; i < 240; i++)
                            {
                                if (!string.IsNullOrEmpty(MainData.Custom_Led_Setting[num, i].tag) && MainData.Custom_Led_Setting[num, i].check.Equals(true))
                                {
                                    MainData.Custom_Led_Setting[num, i].style = listJargbV2AdvancedStyles[ComboBox_JARGB_V2_OneDevice.SelectedIndex];

                                    if (MainData.Custom_Led_Setting[num, i].style.Equals("Breathing") || MainData.Custom_Led_Setting[num, i].style.Equals("Breath") || MainData.Custom_Led_Setting[num, i].style.Equals("Flashing") || MainData.Custom_Led_Setting[num, i].style.Equals("NoAnimation")
                                        || MainData.Custom_Led_Setting[num, i].style.Equals("Marquee"))
                                    {
                                        MainData.Custom_Led_Setting[num, i].fill_r = JARGB_V2_OneDevice_ColorPalette.GetCurrentRGB[0];
                                        MainData.Custom_Led_Setting[num, i].fill_g = JARGB_V2_OneDevice_ColorPalette.GetCurrentRGB[1];
                                        MainData.Custom_Led_Setting[num, i].fill_b = JARGB_V2_OneDevice_ColorPalette.GetCurrentRGB[2];

                                        MainData.Custom_Led_Setting[num, i].path.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255,
                                            JARGB_V2_OneDevice_ColorPalette.GetCurrentRGB[0],
                                            JARGB_V2_OneDevice_ColorPalette.GetCurrentRGB[1],
                                            JARGB_V2_OneDevice_ColorPalette.GetCurrentRGB[2]));
                                    }
                                    else if (MainData.Custom_Led_Setting[num, i].style.Equals("Off"))
                                    {
                                        MainData.Custom_Led_Setting[num, i].fill_r = 0;
                                        MainData.Custom_Led_Setting[num, i].fill_g = 0;
                                        MainData.Custom_Led_Setting[num, i].fill_b = 0;

                                        MainData.Custom_Led_Setting[num, i].path.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255,
                                            0,
                                            0,
                                            0));
                                    }
                                    else
                                    {
                                        MainData.Custom_Led_Setting[num, i].fill_r = 255;
                                        MainData.Custom_Led_Setting[num, i].fill_g = 0;
                                        MainData.Custom_Led_Setting[num, i].fill_b = 0;

                                        MainData.Custom_Led_Setting[num, i].path.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255,
                                            255,
                                            0,
                                            0));

                                    }
                                }
                            }
                        }
                    }

                }
            }
        }

        /// <summary>
        /// Loads the saved per-header UI list for the current profile into JARGB_V2_Data. It reads
        /// the registry value "MB_JARGB_V2_UI_&lt;n&gt;_&lt;profile&gt;", where n is 1 to 3 for
        /// "JARGB_V2_1" to "JARGB_V2_3" in the ShowName, 4 for "EZ Conn", and 1 otherwise. The
        /// device combo's index is used here on MainData.List_PartItem rather than on tempList.
        /// </summary>
        private void GetJargb_V2_UI_Data()
        {
            int selectIndex = ComboBox_Device.SelectedIndex;

            int num = 1;
            string strDevice = string.Empty;

            // With no device selected, JARGB_V2_Data is left as it was.
            if (selectIndex < 0)
            {
                return;
            }

            if (MainData.List_PartItem.Count > selectIndex)
            {
                strDevice = MainData.List_PartItem[selectIndex].ShowName;
            }

            // The checks run in order and the first match wins, so a name matching none keeps n =
            // 1.
            if (strDevice.Contains("JARGB_V2_1"))
            {
                num = 1;
            }
            else if (strDevice.Contains("JARGB_V2_2"))
            {
                num = 2;
            }
            else if (strDevice.Contains("JARGB_V2_3"))
            {
                num = 3;
            }
            else if (strDevice.Contains("EZ Conn"))
            {
                num = 4;
            }

            JARGB_V2_Data = new List<JARGB_V2_UIData>();
            string resgetdata = MainData.GetRegKey("LED", "MB_JARGB_V2_UI_" + num.ToString() + "_" + CurrentProfileIndex.ToString());
            // With nothing saved, eight default entries named "1" to "8" with ShapeType 0 are
            // built. StyleShowName is set to "Rainbow" unless the first part item, not the
            // selected one, has NUC126_MB800 as its first chip.
            if (String.IsNullOrEmpty(resgetdata))
            {
                for (int i = 0; i < 8; i++)
                {
                    JARGB_V2_Data.Add(new JARGB_V2_UIData()
                    {
                        ShowName = (i + 1).ToString(),
                        ShapeType = 0
                    });

                    if (MainData.List_PartItem[0].Chipest[0] != EnumChipest.NUC126_MB800)
                    {
                        JARGB_V2_Data[i].StyleShowName = "Rainbow";
                    }
                }
            }
            else if (!String.IsNullOrEmpty(resgetdata))
            {
                // If parsing fails, JARGB_V2_Data keeps the empty list created above. That empty
                // list is serialized to the value "MB_JARGB_V2_UI_<n>" without the profile suffix,
                // and the error is logged.
                try
                {
                    JARGB_V2_Data = EX_JSON.JSONDeSerializer<List<JARGB_V2_UIData>>(resgetdata);
                }
                catch (Exception ex)
                {
                    string jsonString = EX_JSON.JSONSerializer<List<JARGB_V2_UIData>>(JARGB_V2_Data);
                    MainData.SetRegKey("LED", "MB_JARGB_V2_UI_" + num.ToString(), jsonString, Microsoft.Win32.RegistryValueKind.String);
                    MainData.LogMessage.WriteErrLog("Get MB_JARGB_V2_UI_" + num.ToString() + " error: " + ex.ToString());
                }
            }
        }

        /// <summary>
        /// Handles WMI power events; any event type other than the two cases below is ignored.
        /// Entering suspend clears the "ResumeFromSuspend" registry value and stops both check
        /// threads. On resume, the handler reinitializes one device when it is present and current,
        /// then waits for "FINISH" in that value, clears it, pauses, and restarts the check
        /// threads. UI changes are queued through Dispatcher.BeginInvoke rather than made directly.
        /// </summary>
        internal void PowerEventWatcher_EventArrived(object sender, EventArrivedEventArgs e)
        {
            //******** Detecting Resume from Suspend mode *********//
            PowerEvent pe = GetPowerEventType(e);
            switch (pe)
            {
                case PowerEvent.EnteringSuspend:
                    MainData.SetRegKey("LED", "ResumeFromSuspend", "", RegistryValueKind.String);

                    StopRazerCheckThread();
                    StopSignalRGBCheckThread();
                    break;
                case PowerEvent.ResumeFromSuspend:
                    MainData.LogMessage.WriteErrLog("-ResumeFromSuspend Start");

                    // Device handling on resume runs only when a part item has this MainDevice
                    // string and CurrentPartTag also contains it.
                    int findindex = MainData.List_PartItem.FindIndex(x => x.MainDevice == "VID_0DB0&PID_0D3B");

                    if (findindex > -1 &&  CurrentPartTag.Contains("VID_0DB0&PID_0D3B"))
                    {

                        try
                        {
                            Multimedia.Device_GM31W.Init();

                            // When the flag is false, hiding the style-2 message and the
                            // pop-window mask is queued on the UI thread and "GM31WSetLED" is set
                            // to "True". When it is true, S3S4ResumeFromSuspendThread runs on a
                            // new thread; the ThreadStart delegate is created once and reused.
                            if (bMouseHotkey_F22_PopWindows == false)
                            {
                                this.Dispatcher.BeginInvoke(new Action(delegate
                                {
                                    if (grid_Message_Style2.Visibility == Visibility.Visible)
                                    {
                                        grid_Message_Style2.Visibility = Visibility.Hidden;
                                        DataCenter.Transfer_ToUI.Invoke("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
                                    }
                                }));
                                bMouseHotkey_F22_PopWindows = false;
                                MainData.LogMessage.WriteErrLog("-GM31W PopWindows close");

                                MainData.SetRegKey("LED", "GM31WSetLED", "True", RegistryValueKind.String);
                            }
                            else if (bMouseHotkey_F22_PopWindows == true)
                            {
                                if (ThreadStart_s3s4Thread == null)
                                    ThreadStart_s3s4Thread = new ThreadStart(S3S4ResumeFromSuspendThread);

                                Thread_s3s4Thread = new Thread(ThreadStart_s3s4Thread);
                                Thread_s3s4Thread.Start();
                            }
                            else
                            {
                                MainData.LogMessage.WriteErrLog("-status fail");
                            }
                        }
                        catch
                        {
                            // Any exception from the device init or the branches above is only
                            // logged, and the resume sequence continues to the wait below.
                            MainData.LogMessage.WriteErrLog("-GM31W PopWindows close fail");
                        }
                    }
                    MainData.LogMessage.WriteErrLog("Timer test start");
                    // Polls the registry once a second for at most 20 tries, about 20 s, and stops
                    // early as soon as "ResumeFromSuspend" reads "FINISH". The value is cleared
                    // afterwards whether or not it arrived.
                    for (int i = 0; i < 20; i++)
                    {
                        if (MainData.GetRegKey("LED", "ResumeFromSuspend") == "FINISH")
                        {
                            break;
                        }
                        Thread.Sleep(1000);
                    }

                    MainData.SetRegKey("LED", "ResumeFromSuspend", "", RegistryValueKind.String);
                    // A thread joining itself can never finish, so this call just blocks for 2000
                    // ms before the check threads are restarted.
                    Thread.CurrentThread.Join(2000);

                    StartRazerCheckThread();
                    StartSignalRGBCheckThread();

                    MainData.LogMessage.WriteErrLog("Timer test stop");

                    break;
            }
        }
    }
}
