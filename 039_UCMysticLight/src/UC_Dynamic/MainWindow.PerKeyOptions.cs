/*
 * Event handlers of the main control for lighting options: the colour-ball pop-up palette, light
 * speed, direction, wave mode and advanced key selection. Most handlers take the part identifier
 * from the second '|'-separated field of CurrentPartTag and branch on fixed device identifier
 * strings. One per-key device keeps its settings in Class_PerKey profile data and a zone device
 * keeps them in Class_4Zone or shared current-index fields; two further identifiers write LED
 * group entries through the Multimedia device objects. CurrentProfileIndex is 1-based, so profile
 * 1 reads slot 0. Settings reach the hardware only when the sender radio button has keyboard
 * focus, so a check set from code while focus is elsewhere only updates stored values.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Media;
using Microsoft.Win32;
using PELRAVELPlugin;
using MysticLight_SDK;
#pragma warning disable 1998

namespace UC_Dynamic
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : UserControl
    {
        #region Use For PopWindow

        /// <summary>
        /// Runs when a colour-ball checkbox is checked. If the ball may be edited, its colour goes
        /// into the R, G and B boxes of the matching pop-up palette and the palette is shown.
        /// Otherwise the box is unchecked again, so it cannot stay checked without a palette.
        /// </summary>
        private void CheckBox_ColorSetting_Color_Checked(object sender, RoutedEventArgs e)
        {
            // Split('|')[1] needs at least one '|' in CurrentPartTag, otherwise it throws
            // IndexOutOfRangeException; for example "a|VID_1462&PID_1565" yields
            // "VID_1462&PID_1565".
            string PartName = CurrentPartTag.Split('|')[1];

            switch (PartName)
            {
                case "VID_1462&PID_1565":
                    {
                        // Finds the first part item whose MainDevice equals the current part's, so
                        // duplicate entries resolve to the first. That index is then used into
                        // DeviceData, which must follow the List_PartItem order.
                        int iIndex = MainData.List_PartItem.FindIndex(x => x.MainDevice == MainData.List_PartItem[CurrentPartIndex].MainDevice);
                        // Profile 1 reads ProfileData[0]; a CurrentProfileIndex of 0 would give
                        // index -1 and throw.
                        int iStyleSelectIndex = Class_PerKey.List_Profile_PerKey.ProfileData[CurrentProfileIndex - 1].DeviceData[iIndex].StyleSelectIndex;
                        // The selected sub-style inside the customized item; it picks the
                        // List_StyleItem entry whose per-ball toggle states are read below.
                        int iStyleSelectIndex_Customize = Class_PerKey.List_Profile_PerKey.ProfileData[CurrentProfileIndex - 1].DeviceData[iIndex].StyleData[iStyleSelectIndex].PerKey_Cust_Item.Cust_StyleSelectedIndex;
                        DeviceSetting deviceDate = Class_PerKey.List_Profile_PerKey.ProfileData[CurrentProfileIndex - 1].DeviceData[iIndex];
                        PerKey_Customized_Item cust_item = Class_PerKey.List_Profile_PerKey.ProfileData[CurrentProfileIndex - 1].DeviceData[iIndex].StyleData[iStyleSelectIndex].PerKey_Cust_Item;


                        // In Customize style the palette always opens. In any other style the
                        // ball's background must be a SolidColorBrush with alpha 255, so a ball at
                        // alpha 254 or with a gradient background is refused.
                        if (deviceDate.StyleData[iStyleSelectIndex].Style == EnumStyle.Customize ||
                            ((sender as CheckBox).Background is SolidColorBrush ballBrush &&
                            ballBrush.Color.A == 255))
                        {
                            // Runs before the RGB boxes are filled and the palette becomes
                            // visible.
                            PerKey_Recent_Color_Init();

                            if ((sender as CheckBox).Background is SolidColorBrush ColorBrush)
                            {
                                // Only R, G and B are copied; alpha is not shown in the palette.
                                Color Color = ColorBrush.Color;
                                ColorPalette_PerKey.Text_ColorR.Text = Color.R.ToString();
                                ColorPalette_PerKey.Text_ColorG.Text = Color.G.ToString();
                                ColorPalette_PerKey.Text_ColorB.Text = Color.B.ToString();
                            }

                            // Defaults: the enable toggle is hidden but checked, and its
                            // off-canvas is hidden. Only the style cases below make the toggle
                            // visible again, so any ball they do not match opens the palette with
                            // no toggle.
                            ToggleButton_PerKey_ColorEnable.Visibility = Visibility.Hidden;
                            ToggleButton_PerKey_ColorEnable.IsChecked = true;
                            Canvas_ToggleButtonOff.Visibility = Visibility.Hidden;

                            switch (deviceDate.StyleData[iStyleSelectIndex].Style)
                            {
                                case EnumStyle.Customize:
                                    {
                                        // Uid is 1-based, so Uid "3" reads ColorBall_RGB[2]; a
                                        // non-numeric Uid throws FormatException.
                                        int iBallIndex = Convert.ToInt32((sender as CheckBox).Uid) - 1;

                                        switch (cust_item.List_StyleItem[iStyleSelectIndex_Customize].Style)
                                        {
                                            // Breath: the ball with Uid 1 has no enable toggle;
                                            // every other ball shows the toggle with its stored
                                            // ToggleButton state.
                                            case EnumStyle.Breath:
                                                if (Convert.ToInt32((sender as CheckBox).Uid) != 1)
                                                {
                                                    ToggleButton_PerKey_ColorEnable.Visibility = Visibility.Visible;
                                                    ToggleButton_PerKey_ColorEnable.IsChecked = cust_item.List_StyleItem[iStyleSelectIndex_Customize].ColorBall_RGB[iBallIndex].ToggleButton;
                                                }
                                            break;
                                            // ColorCycle tests Tag rather than Uid: balls tagged 1
                                            // or 2 get no toggle, and a ball tagged 3 shows it.
                                            // The state is still read through the Uid-based
                                            // iBallIndex.
                                            case EnumStyle.ColorCycle:
                                                if (Convert.ToInt32((sender as CheckBox).Tag) != 1 && Convert.ToInt32((sender as CheckBox).Tag) != 2)
                                                {
                                                    ToggleButton_PerKey_ColorEnable.Visibility = Visibility.Visible;
                                                    ToggleButton_PerKey_ColorEnable.IsChecked = cust_item.List_StyleItem[iStyleSelectIndex_Customize].ColorBall_RGB[iBallIndex].ToggleButton;
                                                }
                                                break;
                                            // Wave follows the same rule as ColorCycle: Tags 1 and
                                            // 2 have no toggle.
                                            case EnumStyle.Wave:
                                                if (Convert.ToInt32((sender as CheckBox).Tag) != 1 && Convert.ToInt32((sender as CheckBox).Tag) != 2)
                                                {
                                                    ToggleButton_PerKey_ColorEnable.Visibility = Visibility.Visible;
                                                    ToggleButton_PerKey_ColorEnable.IsChecked = cust_item.List_StyleItem[iStyleSelectIndex_Customize].ColorBall_RGB[iBallIndex].ToggleButton;
                                                }
                                            break;
                                            // Reactive leaves only the ball tagged 1 without a
                                            // toggle.
                                            case EnumStyle.Reactive:
                                                if (Convert.ToInt32((sender as CheckBox).Tag) != 1)
                                                {
                                                    ToggleButton_PerKey_ColorEnable.Visibility = Visibility.Visible;
                                                    ToggleButton_PerKey_ColorEnable.IsChecked = cust_item.List_StyleItem[iStyleSelectIndex_Customize].ColorBall_RGB[iBallIndex].ToggleButton;
                                                }
                                            break;
                                            // Ripple leaves only the ball with Uid 1 without a
                                            // toggle.
                                            case EnumStyle.Ripple:
                                                if (Convert.ToInt32((sender as CheckBox).Uid) != 1)
                                                {
                                                    ToggleButton_PerKey_ColorEnable.Visibility = Visibility.Visible;
                                                    ToggleButton_PerKey_ColorEnable.IsChecked = cust_item.List_StyleItem[iStyleSelectIndex_Customize].ColorBall_RGB[iBallIndex].ToggleButton;
                                                }
                                            break;
                                            // Comet uses the same Uid 1 exclusion as Ripple and
                                            // Breath.
                                            case EnumStyle.Comet:
                                                if (Convert.ToInt32((sender as CheckBox).Uid) != 1)
                                                {
                                                    ToggleButton_PerKey_ColorEnable.Visibility = Visibility.Visible;
                                                    ToggleButton_PerKey_ColorEnable.IsChecked = cust_item.List_StyleItem[iStyleSelectIndex_Customize].ColorBall_RGB[iBallIndex].ToggleButton;
                                                }
                                            break;
                                            // Any other customized style keeps the toggle hidden
                                            // for every ball.
                                            default:
                                            break;
                                        }
                                        break;
                                    }
                                default:
                                break;
                            }

                            // The palette is shown only after the toggle's visibility and state
                            // have been set, so it opens already configured.
                            Grid_PopWindow_ColorPalette_PerKey.Visibility = Visibility.Visible;
                        }
                        else
                        {
                            (sender as CheckBox).IsChecked = false;
                        }
                        break;
                    }

                // Zone device: a ball may be edited when the Customize radio button on Panel_4Zone
                // is checked, or when the ball is an opaque solid colour.
                case "VID_1462&PID_1601":
                {
                    if (Panel_4Zone.RadioButton_PerKey_Basic_Customize.IsChecked == true ||
                        ((sender as CheckBox).Background is SolidColorBrush ballBrush &&
                        ballBrush.Color.A == 255))
                        {
                            // Same preparation as the per-key branch: recent colours, then RGB
                            // boxes, then the default toggle state.
                            PerKey_Recent_Color_Init();

                            if ((sender as CheckBox).Background is SolidColorBrush ColorBrush)
                            {
                                Color Color = ColorBrush.Color;
                                ColorPalette_PerKey.Text_ColorR.Text = Color.R.ToString();
                                ColorPalette_PerKey.Text_ColorG.Text = Color.G.ToString();
                                ColorPalette_PerKey.Text_ColorB.Text = Color.B.ToString();
                            }
                            ToggleButton_PerKey_ColorEnable.Visibility = Visibility.Hidden;
                            ToggleButton_PerKey_ColorEnable.IsChecked = true;
                            Canvas_ToggleButtonOff.Visibility = Visibility.Hidden;

                            if (Panel_4Zone.RadioButton_PerKey_Basic_Customize.IsChecked == true)
                            {
                                // Here the ball index comes from Tag, not Uid: Tag "2" reads
                                // ColorBall_RGB[1].
                                int iBallIndex = Convert.ToInt32((sender as CheckBox).Tag) - 1;

                                // Scans the zones of the current profile. The break at the end of
                                // the first selected zone means only that zone decides the toggle
                                // state; if no zone is selected, the toggle stays hidden.
                                for (int i = 0; i < Class_4Zone.List_Profile_4Zone[CurrentProfileIndex - 1].Count; i++)
                                {
                                    if (Class_4Zone.List_Profile_4Zone[CurrentProfileIndex - 1][i].IsSelected)
                                    {
                                        Class_4Zone.ZoneItem cust_item = Class_4Zone.List_Profile_4Zone[CurrentProfileIndex - 1][i];

                                        // StyleSelectedIndex 0 and 1 have no per-ball toggle. For
                                        // 2 every ball except Tag 1 shows it; for 3 Tags 1 and 2
                                        // are excluded. Other values keep it hidden.
                                        switch (cust_item.StyleSelectedIndex)
                                        {
                                            case 0:
                                                break;
                                            case 1:
                                                break;
                                            case 2:
                                                if (Convert.ToInt32((sender as CheckBox).Tag) != 1)
                                                {
                                                    ToggleButton_PerKey_ColorEnable.Visibility = Visibility.Visible;
                                                    ToggleButton_PerKey_ColorEnable.IsChecked = cust_item.List_StyleItem[cust_item.StyleSelectedIndex].ColorBall_RGB[iBallIndex].ToggleButton;
                                                }
                                                break;
                                            case 3:
                                                if (Convert.ToInt32((sender as CheckBox).Tag) != 1 && Convert.ToInt32((sender as CheckBox).Tag) != 2)
                                                {
                                                    ToggleButton_PerKey_ColorEnable.Visibility = Visibility.Visible;
                                                    ToggleButton_PerKey_ColorEnable.IsChecked = cust_item.List_StyleItem[cust_item.StyleSelectedIndex].ColorBall_RGB[iBallIndex].ToggleButton;
                                                }
                                                break;
                                            default:
                                                break;
                                        }
                                        break;
                                    }
                                }
                            }

                            // Shown whether or not Customize is checked, as long as the opacity
                            // test above let the ball through.
                            Grid_PopWindow_ColorPalette_PerKey.Visibility = Visibility.Visible;
                        }
                        else
                        {
                            (sender as CheckBox).IsChecked = false;
                        }
                        break;
                }

                // Both identifiers share one branch and use the Customize palette instead of the
                // per-key palette. Only the opacity test applies.
                case "VID_0DB0&PID_0D51":
                case "VID_0DB0&PID_0D5B":
                {
                    if ((sender as CheckBox).Background is SolidColorBrush ballBrush &&
                        ballBrush.Color.A == 255)
                    {
                        // Copies favourite colour fills into the customize palette's swatches by
                        // position. listFavoriteColors must have at least as many entries as
                        // listFavoriteColors_Customize, or indexing throws.
                        for (int i = 0; i < listFavoriteColors_Customize.Count; i++)
                        {
                            listFavoriteColors_Customize[i].Fill = listFavoriteColors[i].Fill;
                        }

                        // Repeats the opaque-solid test so the colour can be read through a typed
                        // variable.
                        if ((sender as CheckBox).Background is SolidColorBrush ColorBrush)
                        {
                            Color Color = ColorBrush.Color;
                            Customize_ColorPalette.Text_ColorR.Text = Color.R.ToString();
                            Customize_ColorPalette.Text_ColorG.Text = Color.G.ToString();
                            Customize_ColorPalette.Text_ColorB.Text = Color.B.ToString();
                        }

                        // The palette becomes visible only after the swatches and RGB boxes are
                        // filled.
                        Grid_PopWindow_ColorPalette_Customize.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        (sender as CheckBox).IsChecked = false;
                    }
                    break;
                }

                default:
                {
                    break;
                }
            }
        }
        #endregion

        #region RadioButton event
        /// <summary>
        /// Stores the chosen light speed for the current device, then applies it when the sender
        /// has focus.
        /// </summary>
        private void RadioButton_PerKey_Basic_LightSpeed_Checked(object sender, RoutedEventArgs e)
        {
            string PartName = CurrentPartTag.Split('|')[1];

            switch (PartName)
            {
                case "VID_1462&PID_1565":
                {
                    // The lookup uses the fixed identifier, not CurrentPartIndex as the colour
                    // handler does; both resolve to the first matching part item.
                    int iIndex = MainData.List_PartItem.FindIndex(x => x.MainDevice == "VID_1462&PID_1565");
                    int iStyleSelectIndex = Class_PerKey.List_Profile_PerKey.ProfileData[CurrentProfileIndex - 1].DeviceData[iIndex].StyleSelectIndex;
                    // Speed is the sender's Uid as an integer; a non-numeric Uid throws
                    // FormatException before anything is applied.
                    Class_PerKey.List_Profile_PerKey.ProfileData[CurrentProfileIndex - 1].DeviceData[iIndex].StyleData[iStyleSelectIndex].Speed = Convert.ToInt32((sender as RadioButton).Uid);

                    // For this device the UI is locked first and the effect is sent afterwards.
                    if ((sender as RadioButton).IsFocused)
                    {
                        PerKey_UI_Lock();
                        Panel_PerKey.PerKey_SetEffect();
                    }
                    break;
                }

                case "VID_1462&PID_1601":
                {
                    // Finds the first checked basic-style button, then the first checked speed
                    // button, and saves the speed button's Tag into the current-index field of
                    // that style. Both breaks stop at the first match.
                    foreach (var item in Panel_4Zone.wrapPanel_PerKey_Basic.Children.OfType<RadioButton>())
                    {
                        if (item.IsChecked == true)
                        {
                            foreach (var item2 in WrapPanel_PerKey_Basic_LightSpeed.Children.OfType<RadioButton>())
                            {
                                if (item2.IsChecked == true)
                                {
                                    // The switch matches on element Name, so a style button with
                                    // any other name stores no speed.
                                    switch (item.Name)
                                    {
                                        case "RadioButton_PerKey_Basic_Breath":
                                            PerKey_Basic_LightSpeed_CurrentIndex_Breath = Convert.ToInt32(item2.Tag);
                                            break;
                                        case "RadioButton_PerKey_Basic_ColorCycle":
                                            PerKey_Basic_LightSpeed_CurrentIndex_ColorCycle = Convert.ToInt32(item2.Tag);
                                            break;
                                        case "RadioButton_PerKey_Basic_Wave":
                                            PerKey_Basic_LightSpeed_CurrentIndex_Wave = Convert.ToInt32(item2.Tag);
                                            break;
                                        default:
                                            break;
                                    }
                                    break;
                                }
                            }
                            break;
                        }
                    }

                    // For the zone device the effect is sent before the UI is locked, the reverse
                    // of the per-key branch.
                    if ((sender as RadioButton).IsFocused)
                    {
                        Panel_4Zone.PerKey_SetEffect();
                        PerKey_UI_Lock();
                    }
                    break;
                }

                default:
                    break;
            }


        }

        /// <summary>
        /// Stores the chosen direction for the current device and, when the sender has focus,
        /// writes it to the device.
        /// </summary>
        private void RadioButton_PerKey_Basic_Direction_Checked(object sender, RoutedEventArgs e)
        {
            string PartName = CurrentPartTag.Split('|')[1];

            switch (PartName)
            {
                case "VID_1462&PID_1565":
                {
                    int iIndex = MainData.List_PartItem.FindIndex(x => x.MainDevice == "VID_1462&PID_1565");
                    int iStyleSelectIndex = Class_PerKey.List_Profile_PerKey.ProfileData[CurrentProfileIndex - 1].DeviceData[iIndex].StyleSelectIndex;
                    // Direction is the sender's Uid as an integer and is written to the style
                    // selected in StyleSelectIndex.
                    Class_PerKey.List_Profile_PerKey.ProfileData[CurrentProfileIndex - 1].DeviceData[iIndex].StyleData[iStyleSelectIndex].Direction = Convert.ToInt32((sender as RadioButton).Uid);

                    if ((sender as RadioButton).IsFocused)
                    {
                        Panel_PerKey.PerKey_SetEffect();
                        PerKey_UI_Lock();
                    }
                    break;
                }

                case "VID_1462&PID_1601":
                {
                    // There is no break here, so if more than one button were checked, the last
                    // checked Tag would win.
                    foreach (var item in WrapPanel_PerKey_Basic_Direction.Children.OfType<RadioButton>())
                    {
                        if (item.IsChecked == true)
                        {
                            PerKey_Basic_WaveDirection_CurrentIndex = Convert.ToInt32(item.Tag);
                        }
                    }

                    if ((sender as RadioButton).IsFocused)
                    {
                        Panel_4Zone.PerKey_SetEffect();
                        PerKey_UI_Lock();
                    }
                    break;
                }

                // First records the checked wave-direction Tag in
                // Advanced_WaveDirection_CurrentIndex, then on focus writes it to every checked
                // zone area.
                case "VID_0DB0&PID_0D51":
                {
                    foreach (var item in WrapPanel_Advanced_Direction_Wave.Children.OfType<RadioButton>())
                    {
                        if (item.IsChecked == true)
                        {
                            Advanced_WaveDirection_CurrentIndex = Convert.ToInt32(item.Tag);
                        }
                    }

                    if ((sender as RadioButton).IsFocused)
                    {
                        foreach (var item in Panel_GM51_Customize.wrapPanel_Zone_SelectArea.Children.OfType<RadioButton>())
                        {
                            // Each profile owns three consecutive LED group slots. With profile 2
                            // and an area whose Uid is 3, the slot is (1 * 3) + 2 = 5.
                            int iProfileStyleIndex = CurrentProfileIndex - 1;
                            int iLedIndex = Convert.ToInt32(item.Uid) - 1;
                            if (item.IsChecked == true)
                            {
                                // Order per checked area: update the group entry's wave direction,
                                // send that entry to the device, then call SetEffect,
                                // SetIntoCustomize(false) and the UI lock. With two areas checked,
                                // the whole sequence runs twice.
                                Multimedia.Device_GM51.LED_Custom_Group[(iProfileStyleIndex * 3) + iLedIndex].WaveData.Dir = (byte)Advanced_WaveDirection_CurrentIndex;
                                Multimedia.Device_GM51.SetLED_Customize_Data((byte)((iProfileStyleIndex * 3) + iLedIndex), Multimedia.Device_GM51.LED_Custom_Group[(iProfileStyleIndex * 3) + iLedIndex]);
                                // Set LED on keyboard
                                Panel_GM51_Customize.SetEffect();
                                Multimedia.Device_GM51.SetIntoCustomize(false);
                                PerKey_UI_Lock();
                            }
                        }
                    }
                    break;
                }

                // Same as the branch above, but through Panel_GM51W_Customize and Device_GM51W,
                // with the same three-slots-per-profile layout.
                case "VID_0DB0&PID_0D5B":
                {
                    foreach (var item in WrapPanel_Advanced_Direction_Wave.Children.OfType<RadioButton>())
                    {
                        if (item.IsChecked == true)
                        {
                            Advanced_WaveDirection_CurrentIndex = Convert.ToInt32(item.Tag);
                        }
                    }

                    if ((sender as RadioButton).IsFocused)
                    {
                        foreach (var item in Panel_GM51W_Customize.wrapPanel_Zone_SelectArea.Children.OfType<RadioButton>())
                        {
                            int iProfileStyleIndex = CurrentProfileIndex - 1;
                            int iLedIndex = Convert.ToInt32(item.Uid) - 1;
                            if (item.IsChecked == true)
                            {
                                // Slot 5 in the example above maps to the same byte index passed
                                // to SetLED_Customize_Data.
                                Multimedia.Device_GM51W.LED_Custom_Group[(iProfileStyleIndex * 3) + iLedIndex].WaveData.Dir = (byte)Advanced_WaveDirection_CurrentIndex;
                                Multimedia.Device_GM51W.SetLED_Customize_Data((byte)((iProfileStyleIndex * 3) + iLedIndex), Multimedia.Device_GM51W.LED_Custom_Group[(iProfileStyleIndex * 3) + iLedIndex]);
                                // Set LED on keyboard
                                Panel_GM51W_Customize.SetEffect();
                                Multimedia.Device_GM51W.SetIntoCustomize(false);
                                PerKey_UI_Lock();
                            }
                        }
                    }
                    break;
                }

                default:
                    break;
            }

        }

        /// <summary>
        /// Leaves the customized or advanced view. The per-key and zone panels reload their default
        /// basic style UI using their own Customize radio button; the other two devices return from
        /// the advanced style UI.
        /// </summary>
        private void Button_PerKey_GotoBasic_Click(object sender, RoutedEventArgs e)
        {
            string PartName = CurrentPartTag.Split('|')[1];

            switch (PartName)
            {
                case "VID_1462&PID_1565":
                {
                    Panel_PerKey.LoadPerKey_Basic_Style_UI_Default(Panel_PerKey.RadioButton_PerKey_Basic_Customize);
                    break;
                }

                case "VID_1462&PID_1601":
                {
                    Panel_4Zone.LoadPerKey_Basic_Style_UI_Default(Panel_4Zone.RadioButton_PerKey_Basic_Customize);
                    break;
                }

                case "VID_0DB0&PID_0D51":
                {
                    Panel_GM51_Customize.Advanced_Style_UI_GoBack();
                    break;
                }

                case "VID_0DB0&PID_0D5B":
                {
                    Panel_GM51W_Customize.Advanced_Style_UI_GoBack();
                    break;
                }

                default:
                    break;
            }


        }

        /// <summary>
        /// When the sender has focus, clears every key selection of the current customized style:
        /// the key outline stroke drops to 0 and isKeySelected becomes false.
        /// </summary>
        private void RadioButton_PerKey_Advanced_Select_Checked(object sender, RoutedEventArgs e)
        {
            if ((sender as RadioButton).IsFocused)
            {
                int iIndex = MainData.List_PartItem.FindIndex(x => x.MainDevice == MainData.List_PartItem[CurrentPartIndex].MainDevice);
                int iStyleSelectIndex = Class_PerKey.List_Profile_PerKey.ProfileData[CurrentProfileIndex - 1].DeviceData[iIndex].StyleSelectIndex;
                int iStyleSelectIndex_Cust = Class_PerKey.List_Profile_PerKey.ProfileData[CurrentProfileIndex - 1].DeviceData[iIndex].StyleData[iStyleSelectIndex].PerKey_Cust_Item.Cust_StyleSelectedIndex;
                PerKey_Customized_Item cust_item = Class_PerKey.List_Profile_PerKey.ProfileData[CurrentProfileIndex - 1].DeviceData[iIndex].StyleData[iStyleSelectIndex].PerKey_Cust_Item;

                // The loop bound is the KeySetting count, but the same index is used into
                // PerKey_RadioButtonList_US, so that list must be at least as long.
                for (int i = 0; i < cust_item.List_PerKey_KeySetting.Count; i++)
                {
                    Class_PerKey.PerKey_RadioButtonList_US[i].StrokeThickness = 0;
                    Class_PerKey.List_Profile_PerKey.ProfileData[CurrentProfileIndex - 1].DeviceData[iIndex].StyleData[iStyleSelectIndex].PerKey_Cust_Item.List_PerKey_KeySetting[i].isKeySelected = false;
                }
            }
        }

        /// <summary>
        /// Stores the sender's Uid as the wave mode of the current customized sub-style, then
        /// re-applies it when keys are selected.
        /// </summary>
        private void RadioButton_PerKey_Advanced_WaveMode_Checked(object sender, RoutedEventArgs e)
        {
            int iIndex = MainData.List_PartItem.FindIndex(x => x.MainDevice == MainData.List_PartItem[CurrentPartIndex].MainDevice);
            int iStyleSelectIndex = Class_PerKey.List_Profile_PerKey.ProfileData[CurrentProfileIndex - 1].DeviceData[iIndex].StyleSelectIndex;
            int iStyleSelectIndex_Cust = Class_PerKey.List_Profile_PerKey.ProfileData[CurrentProfileIndex - 1].DeviceData[iIndex].StyleData[iStyleSelectIndex].PerKey_Cust_Item.Cust_StyleSelectedIndex;

            // Convert.ToByte throws OverflowException for a Uid outside 0–255 and FormatException
            // for a non-numeric one, so nothing is stored in either case.
            Class_PerKey.List_Profile_PerKey.ProfileData[CurrentProfileIndex - 1].DeviceData[iIndex].StyleData[iStyleSelectIndex].PerKey_Cust_Item.List_StyleItem[iStyleSelectIndex_Cust].WaveMode = Convert.ToByte((sender as RadioButton).Uid);

            // Nothing is pushed while bMagicWandProcess is set or when the check did not come from
            // the focused button. The stored value above is kept either way.
            if (bMagicWandProcess == false && (sender as RadioButton).IsFocused)
            {
                PerKey_Customized_Item cust_item = Class_PerKey.List_Profile_PerKey.ProfileData[CurrentProfileIndex - 1].DeviceData[iIndex].StyleData[iStyleSelectIndex].PerKey_Cust_Item;

                // Finds any selected key; the break after the first match means the lock, sync and
                // effect run only once.
                for (int i = 0; i < cust_item.List_PerKey_KeySetting.Count; i++)
                {
                    if (cust_item.List_PerKey_KeySetting[i].isKeySelected)
                    {
                        // Order: lock the UI, sync stored settings back to the panel, then send
                        // the effect.
                        PerKey_UI_Lock();
                        Panel_PerKey.SyncSettingtoUI();
                        Panel_PerKey.PerKey_SetEffect();
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Same flow as the wave-mode handler, but writes WaveDirection of the current customized
        /// sub-style.
        /// </summary>
        private void RadioButton_PerKey_Advanced_WaveDirection_Checked(object sender, RoutedEventArgs e)
        {
            int iIndex = MainData.List_PartItem.FindIndex(x => x.MainDevice == MainData.List_PartItem[CurrentPartIndex].MainDevice);
            int iStyleSelectIndex = Class_PerKey.List_Profile_PerKey.ProfileData[CurrentProfileIndex - 1].DeviceData[iIndex].StyleSelectIndex;
            int iStyleSelectIndex_Cust = Class_PerKey.List_Profile_PerKey.ProfileData[CurrentProfileIndex - 1].DeviceData[iIndex].StyleData[iStyleSelectIndex].PerKey_Cust_Item.Cust_StyleSelectedIndex;

            // The same byte conversion rules apply: a Uid outside 0–255 throws before anything is
            // stored.
            Class_PerKey.List_Profile_PerKey.ProfileData[CurrentProfileIndex - 1].DeviceData[iIndex].StyleData[iStyleSelectIndex].PerKey_Cust_Item.List_StyleItem[iStyleSelectIndex_Cust].WaveDirection = Convert.ToByte((sender as RadioButton).Uid);

            // Pushes only outside the magic-wand process, only from the focused button, and only
            // if at least one key is selected.
            if (bMagicWandProcess == false && (sender as RadioButton).IsFocused)
            {
                PerKey_Customized_Item cust_item = Class_PerKey.List_Profile_PerKey.ProfileData[CurrentProfileIndex - 1].DeviceData[iIndex].StyleData[iStyleSelectIndex].PerKey_Cust_Item;

                for (int i = 0; i < cust_item.List_PerKey_KeySetting.Count; i++)
                {
                    if (cust_item.List_PerKey_KeySetting[i].isKeySelected)
                    {
                        PerKey_UI_Lock();
                        Panel_PerKey.SyncSettingtoUI();
                        Panel_PerKey.PerKey_SetEffect();
                        break;
                    }
                }
            }
        }
        #endregion

        #region Advanced Style Direction
        /// <summary>
        /// Radar-direction counterpart of the advanced wave-direction branches. It records the
        /// checked Tag, then on focus writes RadarData.Dir into each checked area's LED group slot.
        /// </summary>
        private void RadioButton_Advanced_Direction_Checked(object sender, RoutedEventArgs e)
        {
            string PartName = CurrentPartTag.Split('|')[1];

            switch (PartName)
            {
                case "VID_0DB0&PID_0D51":
                {
                    foreach (var item in WrapPanel_Advanced_Direction_Radar.Children.OfType<RadioButton>())
                    {
                        if (item.IsChecked == true)
                        {
                            // Without a break, the last checked button's Tag is the one kept.
                            Advanced_RadarDirection_CurrentIndex = Convert.ToInt32(item.Tag);
                        }
                    }

                    if ((sender as RadioButton).IsFocused)
                    {
                        foreach (var item in Panel_GM51_Customize.wrapPanel_Zone_SelectArea.Children.OfType<RadioButton>())
                        {
                            int iProfileStyleIndex = CurrentProfileIndex - 1;
                            int iLedIndex = Convert.ToInt32(item.Uid) - 1;
                            if (item.IsChecked == true)
                            {
                                // Uses the same slot formula: profile index times three plus the
                                // 0-based area index from Uid.
                                Multimedia.Device_GM51.LED_Custom_Group[(iProfileStyleIndex * 3) + iLedIndex].RadarData.Dir = (byte)Advanced_RadarDirection_CurrentIndex;
                                Multimedia.Device_GM51.SetLED_Customize_Data((byte)((iProfileStyleIndex * 3) + iLedIndex), Multimedia.Device_GM51.LED_Custom_Group[(iProfileStyleIndex * 3) + iLedIndex]);
                                // Set LED on keyboard
                                Panel_GM51_Customize.SetEffect();
                                // SetIntoCustomize(false) follows SetEffect, as in the
                                // wave-direction branches.
                                Multimedia.Device_GM51.SetIntoCustomize(false);
                                PerKey_UI_Lock();
                            }
                        }
                    }
                    break;
                }

                case "VID_0DB0&PID_0D5B":
                {
                    foreach (var item in WrapPanel_Advanced_Direction_Radar.Children.OfType<RadioButton>())
                    {
                        if (item.IsChecked == true)
                        {
                            Advanced_RadarDirection_CurrentIndex = Convert.ToInt32(item.Tag);
                        }
                    }

                    if ((sender as RadioButton).IsFocused)
                    {
                        foreach (var item in Panel_GM51W_Customize.wrapPanel_Zone_SelectArea.Children.OfType<RadioButton>())
                        {
                            int iProfileStyleIndex = CurrentProfileIndex - 1;
                            int iLedIndex = Convert.ToInt32(item.Uid) - 1;
                            if (item.IsChecked == true)
                            {
                                // Same write-then-send order for the second device's group entry.
                                Multimedia.Device_GM51W.LED_Custom_Group[(iProfileStyleIndex * 3) + iLedIndex].RadarData.Dir = (byte)Advanced_RadarDirection_CurrentIndex;
                                Multimedia.Device_GM51W.SetLED_Customize_Data((byte)((iProfileStyleIndex * 3) + iLedIndex), Multimedia.Device_GM51W.LED_Custom_Group[(iProfileStyleIndex * 3) + iLedIndex]);
                                // Set LED on keyboard
                                Panel_GM51W_Customize.SetEffect();
                                Multimedia.Device_GM51W.SetIntoCustomize(false);
                                PerKey_UI_Lock();
                            }
                        }
                    }
                    break;
                }

                default:
                    break;
            }
        }
        #endregion

        #region PopWindow mouse event
        /// <summary>
        /// Has no body and does not set e.Handled, so the press keeps routing to the palette's
        /// children.
        /// </summary>
        private void Grid_PopWindow_ColorPalette_Customize_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
        }
        #endregion

    }
}
