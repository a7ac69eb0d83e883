/*
 * Drives the JARGB V2 lighting pages of this partial control. These are eight per-LED palette
 * toggles on the Gen2 basic page, a shared palette panel (one style ComboBox, a color picker,
 * speed and brightness sliders), and an advanced page whose checked custom LEDs are recolored in
 * bulk. Checking a toggle loads that LED's stored style, color, speed, brightness and Option_1
 * into the panel and hides Apply. Releasing the mouse on the panel writes it back into
 * MainData.Led_Settings, or into MainData.Custom_Led_Setting on the advanced page, closes it and
 * shows Apply again. Style changes in the shared ComboBox are mirrored to the ComboBox the panel
 * came from and refresh which palette, slider and selection options are enabled. Device rows and
 * LED slots are found by parsing single digits out of ShowName and control names, so those names
 * must keep their layout.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using System.Windows.Controls.Primitives;
using UC_Dynamic_Assets;
using UC.Control;
using System.Windows.Input;
using System.Linq;
using System.IO.MemoryMappedFiles;
using System.Security.Cryptography;
using UC_Dynamic;
using TextBox = System.Windows.Controls.TextBox;

namespace UC_Dynamic
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : UserControl
    {
        /// <summary>
        /// Opens the shared palette panel for the toggle that was checked. On the Gen1 page it only
        /// copies the Gen1 style list into the shared ComboBox. On the Gen2 page it keeps a single
        /// toggle selected and loads that LED's saved values. Either way the panel is shown and
        /// Apply is hidden until JargbV2_Palette_Grid_MouseLeftButtonUp closes it.
        /// </summary>
        void Jargb_V2_ColorPalette_Checked(object sender, RoutedEventArgs e)
        {
            // Nothing happens when the device object is null or JARGB V2 is unsupported; the panel
            // keeps its previous state.
            if (Device_7B10 == null) return;
            if (MainData.bSupportJargbV2 == false) return;

            // Placeholder so _cbStyle is never null; if the sender's name matches none of the
            // eight toggles it stays empty, and the shared list is then cleared with nothing
            // added.
            ComboBox _cbStyle = new ComboBox();
            int iStyleIndex = 0;
            if (JargbV2_Basic_Gen1_Grid.Visibility == Visibility.Visible)
            {
                _cbStyle = Jargb_V2_Gen1_ComboBox_Style;
                // The index is read before the shared list is rebuilt, so the same entry can be
                // selected again after Items.Clear resets the shared selection to -1.
                iStyleIndex = Jargb_V2_Gen1_ComboBox_Style.SelectedIndex;
                // The Gen1 panel always uses the right-hand position, the same as Gen2 LEDs 1 to
                // 4.
                JargbV2_Palette.Margin = new Thickness(1437, 575, 0, 0);

                // Items are copied one by one, so the shared ComboBox gets the same entries in the
                // same order and the saved index points at the same style.
                JargbV2_ComboBox_Style.Items.Clear();
                foreach (var item in _cbStyle.Items)
                {
                    JargbV2_ComboBox_Style.Items.Add(item);
                }

                JargbV2_ComboBox_Style.SelectedIndex = iStyleIndex;
            }
            else if(JargbV2_Basic_Gen2_Grid.Visibility == Visibility.Visible)
            {
                CheckBox cb = sender as CheckBox;

                // Single Selection
                if (Jargb_V2_ColorPalette1.Name.Equals(cb.Name) == false)
                {
                    if(Jargb_V2_ColorPalette1.IsChecked.Equals(true))
                        Jargb_V2_ColorPalette1.IsChecked = false;
                }
                if (Jargb_V2_ColorPalette2.Name.Equals(cb.Name) == false)
                {
                    if(Jargb_V2_ColorPalette2.IsChecked.Equals(true))
                        Jargb_V2_ColorPalette2.IsChecked = false;
                }
                if (Jargb_V2_ColorPalette3.Name.Equals(cb.Name) == false)
                {
                    if(Jargb_V2_ColorPalette3.IsChecked.Equals(true))
                        Jargb_V2_ColorPalette3.IsChecked = false;
                }
                if (Jargb_V2_ColorPalette4.Name.Equals(cb.Name) == false)
                {
                    if(Jargb_V2_ColorPalette4.IsChecked.Equals(true))
                        Jargb_V2_ColorPalette4.IsChecked = false;
                }
                if (Jargb_V2_ColorPalette5.Name.Equals(cb.Name) == false)
                {
                    if(Jargb_V2_ColorPalette5.IsChecked.Equals(true))
                        Jargb_V2_ColorPalette5.IsChecked = false;
                }
                if (Jargb_V2_ColorPalette6.Name.Equals(cb.Name) == false)
                {
                    if(Jargb_V2_ColorPalette6.IsChecked.Equals(true))
                        Jargb_V2_ColorPalette6.IsChecked = false;
                }
                if (Jargb_V2_ColorPalette7.Name.Equals(cb.Name) == false)
                {
                    if(Jargb_V2_ColorPalette7.IsChecked.Equals(true))
                        Jargb_V2_ColorPalette7.IsChecked = false;
                }
                if (Jargb_V2_ColorPalette8.Name.Equals(cb.Name) == false)
                {
                    if(Jargb_V2_ColorPalette8.IsChecked.Equals(true))
                        Jargb_V2_ColorPalette8.IsChecked = false;
                }

                // DeviceNumber is one-based and comes from the single character at index 9 of the
                // selected device's ShowName, which must be a digit or Convert.ToInt32 throws;
                // ComboBox_Device must have a selection to index tempList.
                int DeviceNumber = Convert.ToInt32(tempList[ComboBox_Device.SelectedIndex].ShowName.Substring(9, 1));
                // The LED slot is the character after the 21-character prefix
                // "Jargb_V2_ColorPalette", so "Jargb_V2_ColorPalette6" gives 6; renaming a toggle
                // breaks this parse.
                int iLedNumber = Convert.ToInt32(cb.Name.Substring(21, 1));

                // GUI Position Set
                if (iLedNumber >= 1 && iLedNumber <= 4)
                {
                    JargbV2_Palette.Margin = new Thickness(1437, 575, 0, 0);
                }
                else if (iLedNumber >= 5 && iLedNumber <= 8)
                {
                    JargbV2_Palette.Margin = new Thickness(1161, 575, 0, 0);
                }

                // Picks the per-LED style ComboBox that matches the sender so its list and current
                // index become the shared ComboBox's list and index.
                if (cb.Name.Equals("Jargb_V2_ColorPalette1"))
                {
                    _cbStyle = Jargb_V2_ComboBox_Style1;
                    iStyleIndex = Jargb_V2_ComboBox_Style1.SelectedIndex;
                }
                else if (cb.Name.Equals("Jargb_V2_ColorPalette2"))
                {
                    _cbStyle = Jargb_V2_ComboBox_Style2;
                    iStyleIndex = Jargb_V2_ComboBox_Style2.SelectedIndex;
                }
                else if (cb.Name.Equals("Jargb_V2_ColorPalette3"))
                {
                    _cbStyle = Jargb_V2_ComboBox_Style3;
                    iStyleIndex = Jargb_V2_ComboBox_Style3.SelectedIndex;
                }
                else if (cb.Name.Equals("Jargb_V2_ColorPalette4"))
                {
                    _cbStyle = Jargb_V2_ComboBox_Style4;
                    iStyleIndex = Jargb_V2_ComboBox_Style4.SelectedIndex;
                }
                else if (cb.Name.Equals("Jargb_V2_ColorPalette5"))
                {
                    _cbStyle = Jargb_V2_ComboBox_Style5;
                    iStyleIndex = Jargb_V2_ComboBox_Style5.SelectedIndex;
                }
                else if (cb.Name.Equals("Jargb_V2_ColorPalette6"))
                {
                    _cbStyle = Jargb_V2_ComboBox_Style6;
                    iStyleIndex = Jargb_V2_ComboBox_Style6.SelectedIndex;
                }
                else if (cb.Name.Equals("Jargb_V2_ColorPalette7"))
                {
                    _cbStyle = Jargb_V2_ComboBox_Style7;
                    iStyleIndex = Jargb_V2_ComboBox_Style7.SelectedIndex;
                }
                else if (cb.Name.Equals("Jargb_V2_ColorPalette8"))
                {
                    _cbStyle = Jargb_V2_ComboBox_Style8;
                    iStyleIndex = Jargb_V2_ComboBox_Style8.SelectedIndex;
                }

                JargbV2_ComboBox_Style.Items.Clear();
                foreach (var item in _cbStyle.Items)
                {
                    JargbV2_ComboBox_Style.Items.Add(item);
                }

                // Restores the per-LED choice in the refilled shared list; it is -1 if the per-LED
                // ComboBox had no selection.
                JargbV2_ComboBox_Style.SelectedIndex = iStyleIndex;

                // The flag is raised only around the three programmatic writes into the RGB text
                // boxes and is cleared right after them.
                IsTextChangeEvent = true;
                // Both indexes are shifted to zero-based, so device 2, LED 6 reads
                // Led_Settings[1][5]; that device's list must hold at least iLedNumber entries.
                JargbV2_ColorPalette.Text_ColorR.Text = MainData.Led_Settings[DeviceNumber - 1][iLedNumber - 1].Color_R1.ToString();
                JargbV2_ColorPalette.Text_ColorG.Text = MainData.Led_Settings[DeviceNumber - 1][iLedNumber - 1].Color_G1.ToString();
                JargbV2_ColorPalette.Text_ColorB.Text = MainData.Led_Settings[DeviceNumber - 1][iLedNumber - 1].Color_B1.ToString();
                IsTextChangeEvent = false;

                // This reverses the scaling in JargbV2_Palette_Grid_MouseLeftButtonUp, which
                // stores Speed as slider minus 1 and Brightness as slider times 2. A stored Speed
                // of 2 shows as 3, and a stored Brightness of 10 shows as 5. A stored Brightness
                // of 0, or a Speed below 0, shows as 1.
                if (MainData.Led_Settings[DeviceNumber - 1][iLedNumber - 1].Speed >= 0) JargbV2_Slider_Speed.SetFeedBackValue(MainData.Led_Settings[DeviceNumber - 1][iLedNumber - 1].Speed +1);
                else JargbV2_Slider_Speed.SetFeedBackValue(1);
                if (MainData.Led_Settings[DeviceNumber - 1][iLedNumber - 1].Brightness > 0) JargbV2_Slider_Brightness.SetFeedBackValue(MainData.Led_Settings[DeviceNumber - 1][iLedNumber - 1].Brightness / 2);
                else JargbV2_Slider_Brightness.SetFeedBackValue(1);
                // Option_1: 0 --> rainbow, 1 --> audio
                if (MainData.Led_Settings[DeviceNumber - 1][iLedNumber - 1].Option_1.Equals(0))
                {
                    JargbV2_ColorPalette.RainbowColor.IsChecked = true;
                }
                else
                {
                    JargbV2_ColorPalette.RainbowColor.IsChecked = false;
                }

                //幻彩燈效
                JargbV2_canCycleNumber.Visibility = System.Windows.Visibility.Collapsed;
            }

            // Reached on both pages and also when neither grid is visible, in which case the panel
            // opens without any data loaded.
            JargbV2_Palette_Grid.Visibility = System.Windows.Visibility.Visible;
            // Apply stays hidden while the panel is open; JargbV2_Palette_Grid_MouseLeftButtonUp
            // shows it again.
            Button_Apply.Visibility = Visibility.Collapsed;
        }

        void Jargb_V2_ColorPalette_Unchecked(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// Switches between the basic and advanced pages by looking for "Advanced" in the sender's
        /// Name; any other name shows the basic page and hides the advanced one.
        /// </summary>
        void JargbV2_SettingPage_Checked(object sender, RoutedEventArgs e)
        {
            if (Device_7B10 == null) return;
            if (MainData.bSupportJargbV2 == false) return;

            if ((sender as RadioButton).Name.Contains("Advanced"))
            {
                JargbV2_SettingPage_Basic.Visibility = System.Windows.Visibility.Collapsed;
                JargbV2_SettingPage_Advanced.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                JargbV2_SettingPage_Basic.Visibility = System.Windows.Visibility.Visible;
                JargbV2_SettingPage_Advanced.Visibility = System.Windows.Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Commits the shared panel when the mouse is released on it, then closes the panel and
        /// shows Apply. On the Gen2 basic page it rewrites one LED entry of MainData.Led_Settings.
        /// On the advanced page it restyles and recolors every checked custom LED of the device.
        /// </summary>
        void JargbV2_Palette_Grid_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Unlike the Checked handler, DeviceNumber here is already zero-based: a ShowName
            // digit of 2 gives index 1.
            int DeviceNumber = Convert.ToInt32(tempList[ComboBox_Device.SelectedIndex].ShowName.Substring(9, 1)) - 1;

            // Gen1 page
            if (JargbV2_Basic_Gen1_Grid.Visibility.Equals(System.Windows.Visibility.Visible))
            {
                // On the Gen1 page, closing the panel only unchecks the Gen1 toggle and writes no
                // setting.
                Jargb_V2_Gen1_ColorPalette.IsChecked = false;
            }

            if (JargbV2_Basic_RadioButton.IsChecked.Equals(true))
            {
                // Gen2 page
                if (JargbV2_Basic_Gen2_Grid.Visibility.Equals(System.Windows.Visibility.Visible))
                {
                    // Finds the open LED by scanning all eight toggles and unchecking each checked
                    // one. If several are checked, the highest number wins; if none is checked,
                    // LED 1 is written.
                    int iTarget = 1;
                    if (Jargb_V2_ColorPalette1.IsChecked.Equals(true))
                    {
                        Jargb_V2_ColorPalette1.IsChecked = false;
                        iTarget = 1;
                    }
                    if (Jargb_V2_ColorPalette2.IsChecked.Equals(true))
                    {
                        Jargb_V2_ColorPalette2.IsChecked = false;
                        iTarget = 2;
                    }                  
                    if (Jargb_V2_ColorPalette3.IsChecked.Equals(true))
                    {
                        Jargb_V2_ColorPalette3.IsChecked = false;
                        iTarget = 3;
                    }                 
                    if (Jargb_V2_ColorPalette4.IsChecked.Equals(true))
                    {
                        Jargb_V2_ColorPalette4.IsChecked = false;
                        iTarget = 4;
                    }
                    if (Jargb_V2_ColorPalette5.IsChecked.Equals(true))
                    {
                        Jargb_V2_ColorPalette5.IsChecked = false;
                        iTarget = 5;
                    }
                    if (Jargb_V2_ColorPalette6.IsChecked.Equals(true))
                    {
                        Jargb_V2_ColorPalette6.IsChecked = false;
                        iTarget = 6;
                    }
                    if (Jargb_V2_ColorPalette7.IsChecked.Equals(true))
                    {
                        Jargb_V2_ColorPalette7.IsChecked = false;
                        iTarget = 7;
                    }
                    if (Jargb_V2_ColorPalette8.IsChecked.Equals(true))
                    {
                        Jargb_V2_ColorPalette8.IsChecked = false;
                        iTarget = 8;
                    }

                    // Updated the LED settings
                    #region
                    LED_Setting[] TempLED_Setting = new LED_Setting[8];
                    // j ends as the last copied index, so the rebuild loop adds back exactly as
                    // many entries as were read; with an empty list j stays -1, nothing is written
                    // back and the edit below is dropped.
                    int j = -1;
                    // This is a field-by-field copy into an eight-slot array. Fields are assigned
                    // on elements that were never constructed, so LED_Setting is a value type
                    // here, and the device's list must hold at most eight entries.
                    for (int i = 0; i < MainData.Led_Settings[DeviceNumber].Count; i++)
                    {
                        TempLED_Setting[i].Fixed_ID = MainData.Led_Settings[DeviceNumber][i].Fixed_ID;
                        TempLED_Setting[i].Style = MainData.Led_Settings[DeviceNumber][i].Style;
                        TempLED_Setting[i].Color_R1 = MainData.Led_Settings[DeviceNumber][i].Color_R1;
                        TempLED_Setting[i].Color_G1 = MainData.Led_Settings[DeviceNumber][i].Color_G1;
                        TempLED_Setting[i].Color_B1 = MainData.Led_Settings[DeviceNumber][i].Color_B1;
                        TempLED_Setting[i].Speed = MainData.Led_Settings[DeviceNumber][i].Speed;
                        TempLED_Setting[i].Brightness = MainData.Led_Settings[DeviceNumber][i].Brightness;
                        TempLED_Setting[i].Color_R2 = MainData.Led_Settings[DeviceNumber][i].Color_R2;
                        TempLED_Setting[i].Color_G2 = MainData.Led_Settings[DeviceNumber][i].Color_G2;
                        TempLED_Setting[i].Color_B2 = MainData.Led_Settings[DeviceNumber][i].Color_B2;
                        TempLED_Setting[i].Option_1 = MainData.Led_Settings[DeviceNumber][i].Option_1;
                        TempLED_Setting[i].Option_2 = MainData.Led_Settings[DeviceNumber][i].Option_2;
                        TempLED_Setting[i].LED_Num = MainData.Led_Settings[DeviceNumber][i].LED_Num;

                        j = i;
                    }

                    int _userSPIIndex = ComboBox_Device.SelectedIndex;

                    // The style name comes from the shared ComboBox's index into
                    // listJargbV2BasicStyleString, so that list and the ComboBox items must be in
                    // the same order.
                    var _currentStyle = listJargbV2BasicStyleString[JargbV2_ComboBox_Style.SelectedIndex];


                    // Only the target slot changes. Style comes from PELRAVELStyletoJargbStyle of
                    // the chosen name, and color from the palette. Speed is
                    // MainData.iJargbV2_Speed minus 1 (3 stores 2), and Brightness is
                    // MainData.iJargbV2_Brightness times 2 (5 stores 10).
                    TempLED_Setting[iTarget - 1].Style = PELRAVELStyletoJargbStyle(_currentStyle);

                    // Speed
                    TempLED_Setting[iTarget - 1].Speed = (byte)(MainData.iJargbV2_Speed - 1);
                    // Brightness
                    TempLED_Setting[iTarget - 1].Brightness = (byte)(MainData.iJargbV2_Brightness * 2);

                    // Set RGB color code
                    TempLED_Setting[iTarget - 1].Color_R1 = JargbV2_ColorPalette.GetCurrentRGB[0];
                    TempLED_Setting[iTarget - 1].Color_G1 = JargbV2_ColorPalette.GetCurrentRGB[1];
                    TempLED_Setting[iTarget - 1].Color_B1 = JargbV2_ColorPalette.GetCurrentRGB[2];

                    // Option_1 is 0 only when RainbowColor is both checked and enabled; a checked
                    // but disabled box stores 1. The Checked handler reads this value back to set
                    // RainbowColor.
                    if (JargbV2_ColorPalette.RainbowColor.IsChecked.Equals(true) && JargbV2_ColorPalette.RainbowColor.IsEnabled.Equals(true))
                    {
                        TempLED_Setting[iTarget - 1].Option_1 = 0; // 0: Rainbow, 1: audio changing
                    }
                    else
                        TempLED_Setting[iTarget - 1].Option_1 = 1; // 0: Rainbow, 1: audio changing
                    #endregion
                    // The device's list is cleared and refilled from the array in the same order,
                    // so every entry other than the target comes back unchanged.
                    MainData.Led_Settings[DeviceNumber].Clear();

                    for (int i = 0; i <= j; i++)
                    {
                        MainData.Led_Settings[DeviceNumber].Add(TempLED_Setting[i]);
                    }
                }
            }
            else if (JargbV2_Advanced_RadioButton.IsChecked.Equals(true))
            {
                // Visits all 240 custom LED slots of the device. Slots with a null or empty tag
                // are skipped, and only slots whose check flag is true take the selected advanced
                // style.
                for (int i = 0; i < 240; i++)
                {
                    if (string.IsNullOrEmpty(MainData.Custom_Led_Setting[DeviceNumber, i].tag) == false)
                    {
                        if (MainData.Custom_Led_Setting[DeviceNumber, i].check == true)
                        {
                            // This indexes listJargbV2AdvancedStyles, so that list and the shared
                            // ComboBox items must line up.
                            int SelectedIndex = JargbV2_ComboBox_Style.SelectedIndex;

                            MainData.Custom_Led_Setting[DeviceNumber, i].style = listJargbV2AdvancedStyles[SelectedIndex];

                            // The four styles that Update_JargbV2_Advance_Color_Palette_UI keeps
                            // the palette enabled for take the palette color, both in fill_r/g/b
                            // and in the path brush drawn on screen. Off paints black, and every
                            // other style paints red 255, 0, 0.
                            if (MainData.Custom_Led_Setting[DeviceNumber, i].style.Equals("Breathing") ||
                               MainData.Custom_Led_Setting[DeviceNumber, i].style.Equals("Flashing") ||
                               MainData.Custom_Led_Setting[DeviceNumber, i].style.Equals("NoAnimation") ||
                               MainData.Custom_Led_Setting[DeviceNumber, i].style.Equals("Marquee"))
                            {
                                // Set RGB color code
                                MainData.Custom_Led_Setting[DeviceNumber, i].fill_r = JargbV2_ColorPalette.GetCurrentRGB[0];
                                MainData.Custom_Led_Setting[DeviceNumber, i].fill_g = JargbV2_ColorPalette.GetCurrentRGB[1];
                                MainData.Custom_Led_Setting[DeviceNumber, i].fill_b = JargbV2_ColorPalette.GetCurrentRGB[2];
                                MainData.Custom_Led_Setting[DeviceNumber, i].path.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, JargbV2_ColorPalette.GetCurrentRGB[0], JargbV2_ColorPalette.GetCurrentRGB[1], JargbV2_ColorPalette.GetCurrentRGB[2]));
                            }
                            else if (MainData.Custom_Led_Setting[DeviceNumber, i].style.Equals("Off"))
                            {
                                // Set RGB color code
                                MainData.Custom_Led_Setting[DeviceNumber, i].fill_r = 0;
                                MainData.Custom_Led_Setting[DeviceNumber, i].fill_g = 0;
                                MainData.Custom_Led_Setting[DeviceNumber, i].fill_b = 0;
                                MainData.Custom_Led_Setting[DeviceNumber, i].path.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 0, 0, 0));
                            }
                            else
                            {
                                // Set RGB color code
                                MainData.Custom_Led_Setting[DeviceNumber, i].fill_r = 255;
                                MainData.Custom_Led_Setting[DeviceNumber, i].fill_g = 0;
                                MainData.Custom_Led_Setting[DeviceNumber, i].fill_b = 0;
                                MainData.Custom_Led_Setting[DeviceNumber, i].path.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 255, 0, 0));
                            }
                        }
                    }
                }
            }

            JargbV2_Palette_Grid.Visibility = System.Windows.Visibility.Collapsed;
            Button_Apply.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Handles a per-LED style ComboBox change on the basic page. It records the index in
        /// CurrentStyleIndex and, on the Gen2 page, stores the mapped style for that LED while
        /// keeping its other fields.
        /// </summary>
        void JARGB_V2_Basic_ComboBox_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            ComboBox cb = sender as ComboBox;       
            
            // Returns early when no device or no style is selected, or when the device index is
            // past the end of tempList, so the lookups below stay in range; CurrentStyleIndex is
            // updated only after all three checks pass.
            if(ComboBox_Device.SelectedIndex.Equals(-1))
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

            // Shared with Update_JargbV2_RainbowSelect, which looks up the style through this
            // value rather than through its argument.
            CurrentStyleIndex = cb.SelectedIndex;

            // Gen2
            if (JargbV2_Basic_Gen2_Grid.Visibility.Equals(System.Windows.Visibility.Visible))
            {
                // One-based as in the Checked handler; every index below subtracts 1.
                int DeviceNumber = Convert.ToInt32(tempList[ComboBox_Device.SelectedIndex].ShowName.Substring(9, 1));

                int iTarget = 1;
                // Takes the character after the 23-character prefix "Jargb_V2_ComboBox_Style", so
                // "Jargb_V2_ComboBox_Style3" targets LED 3; the default of 1 above is always
                // overwritten.
                iTarget = Convert.ToInt32(cb.Name.Substring(23, 1));

                // Updated the LED settings
                #region
                LED_Setting[] TempLED_Setting = new LED_Setting[8];
                int j = -1;
                // Same copy-and-rebuild as in JargbV2_Palette_Grid_MouseLeftButtonUp, with the
                // same eight-slot limit and empty-list behavior, but only Style of the target slot
                // changes.
                for (int i = 0; i < MainData.Led_Settings[DeviceNumber - 1].Count; i++)
                {
                    TempLED_Setting[i].Fixed_ID = MainData.Led_Settings[DeviceNumber - 1][i].Fixed_ID;
                    TempLED_Setting[i].Style = MainData.Led_Settings[DeviceNumber - 1][i].Style;
                    TempLED_Setting[i].Color_R1 = MainData.Led_Settings[DeviceNumber - 1][i].Color_R1;
                    TempLED_Setting[i].Color_G1 = MainData.Led_Settings[DeviceNumber - 1][i].Color_G1;
                    TempLED_Setting[i].Color_B1 = MainData.Led_Settings[DeviceNumber - 1][i].Color_B1;
                    TempLED_Setting[i].Speed = MainData.Led_Settings[DeviceNumber - 1][i].Speed;
                    TempLED_Setting[i].Brightness = MainData.Led_Settings[DeviceNumber - 1][i].Brightness;
                    TempLED_Setting[i].Color_R2 = MainData.Led_Settings[DeviceNumber - 1][i].Color_R2;
                    TempLED_Setting[i].Color_G2 = MainData.Led_Settings[DeviceNumber - 1][i].Color_G2;
                    TempLED_Setting[i].Color_B2 = MainData.Led_Settings[DeviceNumber - 1][i].Color_B2;
                    TempLED_Setting[i].Option_1 = MainData.Led_Settings[DeviceNumber - 1][i].Option_1;
                    TempLED_Setting[i].Option_2 = MainData.Led_Settings[DeviceNumber - 1][i].Option_2;
                    TempLED_Setting[i].LED_Num = MainData.Led_Settings[DeviceNumber - 1][i].LED_Num;

                    j = i;
                }

                int _userSPIIndex = ComboBox_Device.SelectedIndex;

                var _currentStyle = listJargbV2BasicStyleString[cb.SelectedIndex];

                TempLED_Setting[iTarget - 1].Style = PELRAVELStyletoJargbStyle(_currentStyle);
                MainData.Led_Settings[DeviceNumber - 1].Clear();

                for (int i = 0; i <= j; i++)
                {
                    MainData.Led_Settings[DeviceNumber - 1].Add(TempLED_Setting[i]);
                }
                #endregion
            }
        }

        /// <summary>
        /// Enables palette selection 4 for the eight Music styles, Meteor and Flashing, and
        /// disables it for every other style; nothing changes when JARGB V2 is unsupported. The
        /// style is looked up through CurrentStyleIndex, which
        /// JARGB_V2_Basic_ComboBox_SelectionChanged sets.
        /// </summary>
        void Update_JargbV2_RainbowSelect(int selectedIndex)
        {

            switch (listJargbV2BasicStyleString[CurrentStyleIndex])
            {
                case "MusicJAZZ":
                case "MusicMovie":
                case "MusicPlay":
                case "MusicPOP":
                case "MusicRAP":
                case "MusicConcert":
                case "MusicMusic":
                case "MusicRecreation":

                    if (MainData.bSupportJargbV2.Equals(true))
                        JargbV2_ColorPalette.SetSelectionEnable(4,true);
                    break;
                case "Meteor":
                case "Flashing":
                    if (MainData.bSupportJargbV2.Equals(true))
                        JargbV2_ColorPalette.SetSelectionEnable(4,true);
                    break;
                default:
                    if (MainData.bSupportJargbV2.Equals(true))
                        JargbV2_ColorPalette.SetSelectionEnable(4, false);
                    break;
            }
        }

        /// <summary>
        /// Shows the speed and brightness sliders that fit the selected basic style. After the
        /// early returns both are hidden, and only the three listed chip sets make either one
        /// visible again, so any other chip set ends with both hidden.
        /// </summary>
        void Update_JargbV2_Brightness_Speed_UI(int selectedIndex)
        {
            Boolean IsFind = false;
            int temp = -1;
            // Uses the first entry of MainData.List_PartItem whose ShowName contains "JARGB_V2_".
            for (int i = 0; i < MainData.List_PartItem.Count; i++)
                if (MainData.List_PartItem[i].ShowName.Contains("JARGB_V2_"))
                {
                    IsFind = true;
                    temp = i;
                    break;
                }

            if (IsFind.Equals(false) || temp.Equals(-1))
            {
                return;
            }

            // Returns before touching the sliders, so an out-of-range index, including -1, leaves
            // them as they were.
            if (selectedIndex < 0 || selectedIndex >= listJargbV2BasicStyleString.Count)
            {
                return;
            }

            JargbV2_Slider_Speed.Visibility = Visibility.Collapsed;
            JargbV2_Slider_Brightness.Visibility = Visibility.Collapsed;
            // Only the first chip set of the part decides the layout.
            switch (MainData.List_PartItem[temp].Chipest[0])
            {
                case EnumChipest.NUC126_7B10:
                case EnumChipest.NUC126_Z490:
                case EnumChipest.NUC126_7D26:
                    switch (listJargbV2BasicStyleString[selectedIndex])
                    {
                        case "Off":
                            JargbV2_Slider_Speed.Visibility = Visibility.Collapsed;
                            JargbV2_Slider_Brightness.Visibility = Visibility.Collapsed;
                            break;
                        // NoAnimation, Weather and the Music styles show brightness only, with a
                        // maximum of 5.
                        case "NoAnimation":
                        case "Weather":
                        case "MusicJAZZ":
                        case "MusicMovie":
                        case "MusicPlay":
                        case "MusicPOP":
                        case "MusicRAP":
                        case "MusicConcert":
                        case "MusicMusic":
                        case "MusicRecreation":
                            JargbV2_Slider_Brightness._slider.Maximum = 5;
                            JargbV2_Slider_Speed.Visibility = Visibility.Collapsed;
                            JargbV2_Slider_Brightness.Visibility = Visibility.Visible;
                            break;
                        // Every other style shows speed with a maximum of 3 and brightness with a
                        // maximum of 5.
                        default:
                            JargbV2_Slider_Speed._slider.Maximum = 3;
                            JargbV2_Slider_Brightness._slider.Maximum = 5;
                            JargbV2_Slider_Speed.Visibility = Visibility.Visible;
                            JargbV2_Slider_Brightness.Visibility = Visibility.Visible;
                            break;
                    }
                    break;
            }
        }

        /// <summary>
        /// Disables the palette when the selected basic style is filtered for this part, meaning
        /// some Filter_Style id equals a StyleID whose StyleText matches the style name; otherwise
        /// it is enabled. For example, with Filter_Style holding 5 and StyleID[2] = 5, StyleText[2]
        /// = "Rainbow", choosing "Rainbow" disables the palette.
        /// </summary>
        void Update_JargbV2_Color_Palette_UI(int selectedIndex)
        {
            Boolean IsFind = false;
            int temp = -1;
            for (int i = 0; i < MainData.List_PartItem.Count; i++)
                if (MainData.List_PartItem[i].ShowName.Contains("JARGB_V2_"))
                {
                    IsFind = true;
                    temp = i;
                    break;
                }

            if (IsFind.Equals(false) || temp.Equals(-1))
            {
                return;
            }

            // The bound is the part's StyleID.Count, while the name below is read from
            // listJargbV2BasicStyleString at the same index.
            if (selectedIndex < 0 || selectedIndex >= MainData.List_PartItem[temp].StyleID.Count)
            {
                return;
            }

            bool IsExist = true;
            for (int j = 0; j < MainData.List_PartItem[temp].Filter_Style.Count; j++)
            {
                for (int i = 0; i < MainData.List_PartItem[temp].StyleID.Count; i++)
                {
                    // StyleID and StyleText are read at the same index i, so they must be parallel
                    // lists. The break ends only the inner loop, but once IsExist is false nothing
                    // sets it back.
                    if (MainData.List_PartItem[temp].StyleID[i] == MainData.List_PartItem[temp].Filter_Style[j]
                        && MainData.List_PartItem[temp].StyleText[i] == listJargbV2BasicStyleString[selectedIndex])
                    {
                        IsExist = false;
                        break;
                    }
                }
            }
            JargbV2_ColorPalette.IsEnabled = IsExist;
        }

        /// <summary>
        /// Sets the advanced-page palette enable. It is on for Marquee, Breathing, Flashing,
        /// NoAnimation and any name not listed, and off for Off, Rainbow, ColorShift, Lapped,
        /// Sequence, MusicMovie, Music and CPUTemp. This matches which styles take the palette
        /// color when the panel is closed.
        /// </summary>
        void Update_JargbV2_Advance_Color_Palette_UI(int selectedIndex)
        {
            Boolean IsFind = false;
            int temp = -1;
            for (int i = 0; i < MainData.List_PartItem.Count; i++)
                if (MainData.List_PartItem[i].ShowName.Contains("JARGB_V2_"))
                {
                    IsFind = true;
                    temp = i;
                    break;
                }

            if (IsFind.Equals(false) || temp.Equals(-1))
            {
                return;
            }

            // Returns early when no JARGB V2 part is found or the index is out of range; the
            // palette then keeps its previous state.
            if (selectedIndex < 0 || selectedIndex >= listJargbV2AdvancedStyles.Count)
            {
                return;
            }

            bool IsExist = true;

            // IsExist starts true, so the branches that set true only restate the default.
            if (listJargbV2AdvancedStyles[selectedIndex].Equals("Off"))
                IsExist = false;
            else if (listJargbV2AdvancedStyles[selectedIndex].Equals("Rainbow"))
                IsExist = false;
            else if (listJargbV2AdvancedStyles[selectedIndex].Equals("ColorShift"))
                IsExist = false;
            else if (listJargbV2AdvancedStyles[selectedIndex].Equals("Lapped"))
                IsExist = false;
            else if (listJargbV2AdvancedStyles[selectedIndex].Equals("Sequence"))
                IsExist = false;
            else if (listJargbV2AdvancedStyles[selectedIndex].Equals("MusicMovie"))
                IsExist = false;
            else if (listJargbV2AdvancedStyles[selectedIndex].Equals("Music"))
                IsExist = false;
            else if (listJargbV2AdvancedStyles[selectedIndex].Equals("Marquee"))
                IsExist = true;
            else if (listJargbV2AdvancedStyles[selectedIndex].Equals("Breathing"))
                IsExist = true;
            else if (listJargbV2AdvancedStyles[selectedIndex].Equals("Flashing"))
                IsExist = true;
            else if (listJargbV2AdvancedStyles[selectedIndex].Equals("NoAnimation"))
                IsExist = true;
            else if (listJargbV2AdvancedStyles[selectedIndex].Equals("CPUTemp"))
                IsExist = false;

            JargbV2_ColorPalette.IsEnabled = IsExist;
        }

        /// <summary>
        /// Handles the shared style ComboBox inside the palette panel and mirrors its choice back
        /// to the ComboBox the panel was opened from. On the basic page it then refreshes palette,
        /// slider and selection-4 state. On the advanced page it refreshes the palette enable and
        /// shows brightness.
        /// </summary>
        void JargbV2_ComboBox_Style_ComboBox_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            ComboBox cb = sender as ComboBox;

            // On Gen1 the index goes back to the Gen1 ComboBox; this check is independent of the
            // radio buttons below, so the basic branch may also run afterwards.
            if (JargbV2_Basic_Gen1_Grid.Visibility.Equals(System.Windows.Visibility.Visible))
            {
                // Gen1 page
                Jargb_V2_Gen1_ComboBox_Style.SelectedIndex = JargbV2_ComboBox_Style.SelectedIndex;

                
            }

            if (JargbV2_Basic_RadioButton.IsChecked.Equals(true))
            {
                if (JargbV2_Basic_Gen2_Grid.Visibility.Equals(System.Windows.Visibility.Visible))
                {
                    // Gen2
                    int iTarget = 1;
                    // Same highest-checked-wins scan as when the panel closes, defaulting to LED
                    // 1, but the toggles stay checked because the panel is still open.
                    if (Jargb_V2_ColorPalette1.IsChecked.Equals(true))
                    {
                        iTarget = 1;
                    }
                    if (Jargb_V2_ColorPalette2.IsChecked.Equals(true))
                    {
                        iTarget = 2;
                    }
                    if (Jargb_V2_ColorPalette3.IsChecked.Equals(true))
                    {
                        iTarget = 3;
                    }
                    if (Jargb_V2_ColorPalette4.IsChecked.Equals(true))
                    {
                        iTarget = 4;
                    }
                    if (Jargb_V2_ColorPalette5.IsChecked.Equals(true))
                    {
                        iTarget = 5;
                    }
                    if (Jargb_V2_ColorPalette6.IsChecked.Equals(true))
                    {
                        iTarget = 6;
                    }
                    if (Jargb_V2_ColorPalette7.IsChecked.Equals(true))
                    {
                        iTarget = 7;
                    }
                    if (Jargb_V2_ColorPalette8.IsChecked.Equals(true))
                    {
                        iTarget = 8;
                    }

                    // Update SelectedIndex of the target style ComboBox
                    if (iTarget.Equals(1))
                    {
                        Jargb_V2_ComboBox_Style1.SelectedIndex = JargbV2_ComboBox_Style.SelectedIndex;
                    }
                    else if (iTarget.Equals(2))
                    {
                        Jargb_V2_ComboBox_Style2.SelectedIndex = JargbV2_ComboBox_Style.SelectedIndex;
                    }
                    else if (iTarget.Equals(3))
                    {
                        Jargb_V2_ComboBox_Style3.SelectedIndex = JargbV2_ComboBox_Style.SelectedIndex;
                    }
                    else if (iTarget.Equals(4))
                    {
                        Jargb_V2_ComboBox_Style4.SelectedIndex = JargbV2_ComboBox_Style.SelectedIndex;
                    }
                    else if (iTarget.Equals(5))
                    {
                        Jargb_V2_ComboBox_Style5.SelectedIndex = JargbV2_ComboBox_Style.SelectedIndex;
                    }
                    else if (iTarget.Equals(6))
                    {
                        Jargb_V2_ComboBox_Style6.SelectedIndex = JargbV2_ComboBox_Style.SelectedIndex;
                    }
                    else if (iTarget.Equals(7))
                    {
                        Jargb_V2_ComboBox_Style7.SelectedIndex = JargbV2_ComboBox_Style.SelectedIndex;
                    }
                    else if (iTarget.Equals(8))
                    {
                        Jargb_V2_ComboBox_Style8.SelectedIndex = JargbV2_ComboBox_Style.SelectedIndex;
                    }

                    // The refreshers run after the mirror in this order;
                    // Update_JargbV2_RainbowSelect looks up the style through CurrentStyleIndex,
                    // so it reflects whatever JARGB_V2_Basic_ComboBox_SelectionChanged last
                    // recorded.
                    Update_JargbV2_Color_Palette_UI(cb.SelectedIndex);
                    Update_JargbV2_Brightness_Speed_UI(cb.SelectedIndex);
                    Update_JargbV2_RainbowSelect(cb.SelectedIndex);
                    CheckSupportMultiColors();
                }
            }
            else if (JargbV2_Advanced_RadioButton.IsChecked.Equals(true))
            {
                // On the advanced page selection 4 is always disabled, and the brightness slider
                // is shown whatever the style.
                Update_JargbV2_Advance_Color_Palette_UI(cb.SelectedIndex);
                JargbV2_ColorPalette.SetSelectionEnable(4, false);

                JargbV2_Slider_Brightness.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Places the selection rectangle spanned by two points, in either drag direction. The
        /// Border comes from the Style_Border_SelectedArea resource and is added to
        /// Canvas_Advanced_SelectScope only on first use; later calls just resize and move it.
        /// </summary>
        private void DrawSelectBorder(System.Windows.Point start, System.Windows.Point end)
        {
            if (Border_SelectedArea == null)
            {
                Border_SelectedArea = new Border();
                Border_SelectedArea = this.TryFindResource("Style_Border_SelectedArea") as Border;
                Canvas_Advanced_SelectScope.Children.Add(Border_SelectedArea);
            }

            // Size is the absolute difference, so dragging left or up still gives a positive width
            // and height.
            Border_SelectedArea.Width = Math.Abs(end.X - start.X);
            Border_SelectedArea.Height = Math.Abs(end.Y - start.Y);

            // Thickness is a struct, so the margin is copied, changed and assigned back as a
            // whole.
            var margin = Border_SelectedArea.Margin;
            // The top-left corner is the smaller coordinate minus the canvas's own margin. For
            // example, start (300, 200), end (250, 260) and canvas margin left 100, top 50 give
            // width 50, height 60, left 150, top 150.
            margin.Left = (end.X - start.X >= 0 ? start.X : end.X) - Canvas_Advanced_SelectScope.Margin.Left;
            margin.Top = (end.Y - start.Y >= 0 ? start.Y : end.Y) - Canvas_Advanced_SelectScope.Margin.Top;
            Border_SelectedArea.Margin = margin;
        }

    }
}
