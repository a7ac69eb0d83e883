/*
 * Event handlers for the advanced lighting panel, which write the user's colour, speed and
 * wavelength edits into the profile models and then push them to the selected device. Each handler
 * reads the second '|' field of CurrentPartTag to choose a device branch; tags with no matching
 * case leave the models and device untouched. The handlers use CurrentProfileIndex, which is
 * 1-based. GM51-type branches follow a fixed order: store the value in Class_GM51 or Class_GM51W,
 * send the specific data block, resend the zone's custom group, apply the effect, call
 * SetIntoCustomize(false), then PerKey_UI_Lock.
 */
using CommonAPI;
using Microsoft.Win32;
using Multimedia;
using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using Application = System.Windows.Application;
using Cursor = System.Windows.Input.Cursor;
using IO = System.IO;
using MessageBox = System.Windows.MessageBox;
using Path = System.IO.Path;
using ToolTip = System.Windows.Controls.ToolTip;

namespace UC_Dynamic
{
    /// <summary>
    /// MainWindow.xaml 的互動邏輯
    /// </summary>
    public partial class MainWindow : UserControl
    {
        #region //視窗控制

        #region //常用色區

        /// <summary>
        /// Closes the custom colour pop-up on a left-button release outside the colour board. It
        /// copies the edited favourite colours back to the main swatches and applies the palette's
        /// current RGB to the first checked colour ball.
        /// </summary>
        private void Grid_PopWindow_ColorPalette_Customize_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // A release inside Border_Customize_ColorBoard is treated as work on the palette, so
            // nothing is applied and the pop-up stays open.
            if (!Border_Customize_ColorBoard.IsMouseOver)
            {
                Grid_PopWindow_ColorPalette_Customize.Visibility = Visibility.Hidden;

                // The index runs over the customize list, so listFavoriteColors must have at least
                // as many entries as listFavoriteColors_Customize.
                for (var i = 0; i < listFavoriteColors_Customize.Count; i++)
                    listFavoriteColors[i].Fill = listFavoriteColors_Customize[i].Fill;

                var CR = Customize_ColorPalette.GetCurrentRGB[0];
                var CG = Customize_ColorPalette.GetCurrentRGB[1];
                var CB = Customize_ColorPalette.GetCurrentRGB[2];

                // Split('|')[1] needs at least one '|' in CurrentPartTag; with no '|', the lookup
                // throws before any case is tried.
                switch (CurrentPartTag.Split('|')[1])
                {
                    case "VID_0DB0&PID_0D51":
                        {
                            // The models are indexed from zero, so profile 1 maps to slot 0.
                            var CPPI = CurrentProfileIndex - 1;

                            var nZoneIndex = 0;
                            var nStyleIndex = 0;

                            // The flag stays false on this path, so the colour command is always
                            // sent in non-general mode.
                            var b_GeneralMode = false;

                            // Only the first checked colour ball is handled, because the break
                            // after its block leaves the loop.
                            foreach (var CB_ColorItem in WrapPanel_ColorSetting_Advanced.Children.OfType<CheckBox>())
                                if (CB_ColorItem.IsChecked == true)
                                {
                                    // Ball tags are 1-based: a tag of "3" writes ColorBall_RGB[2].
                                    var Index_CC = Convert.ToInt32(CB_ColorItem.Tag) - 1;

                                    CB_ColorItem.Background = new SolidColorBrush(Color.FromArgb(255, CR, CG, CB));
                                    // The ball switches to the filled colour-ball style, and is
                                    // unchecked so it no longer counts as selected next time.
                                    CB_ColorItem.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
                                    CB_ColorItem.IsChecked = false;

                                    // The first selected zone takes the colour, written into the
                                    // colour ball of its currently selected style item. If no zone
                                    // is selected, the model is left unchanged and both indexes
                                    // stay 0.
                                    for (var i = 0; i < Class_GM51.List_Profile_Zone[CPPI].Count; i++)
                                        if (Class_GM51.List_Profile_Zone[CPPI][i].IsSelected)
                                        {
                                            var CZ = Class_GM51.List_Profile_Zone[CurrentProfileIndex - 1][i];

                                            Class_GM51.List_Profile_Zone[CPPI][i].List_StyleItem[CZ.StyleSelectedIndex].ColorBall_RGB[Index_CC].R = CR;
                                            Class_GM51.List_Profile_Zone[CPPI][i].List_StyleItem[CZ.StyleSelectedIndex].ColorBall_RGB[Index_CC].G = CG;
                                            Class_GM51.List_Profile_Zone[CPPI][i].List_StyleItem[CZ.StyleSelectedIndex].ColorBall_RGB[Index_CC].B = CB;

                                            // These two values choose which zone and which style
                                            // the device commands below address.
                                            nZoneIndex = i;
                                            nStyleIndex = CZ.StyleSelectedIndex;

                                            break;
                                        }

                                    break;
                                }

                            // The panel is refreshed from the model before the device is updated,
                            // so the UI shows the stored colour.
                            Panel_GM51_Customize.SyncSettingtoUI();

                            // The model keeps the UI's style-item index, and CustomizeItemToStyle
                            // converts it to the device's style value just before sending.
                            nStyleIndex = Device_GM51.CustomizeItemToStyle(nStyleIndex);
                            // Each profile takes three consecutive zone slots: profile 2, zone 1
                            // gives (2-1)*3+1 = 4, and that byte is sent as the zone address.
                            Device_GM51.SetLED_Customize_Color_Data((byte)(CPPI * 3 + nZoneIndex), nStyleIndex, CR, CG, CB, b_GeneralMode);

                            // After the colour data is set, the zone's whole custom group is
                            // resent from LED_Custom_Group at the same slot.
                            Device_GM51.SetLED_Customize_Data((byte)(CPPI * 3 + nZoneIndex), Device_GM51.LED_Custom_Group[CPPI * 3 + nZoneIndex]);

                            // The effect is applied first; SetIntoCustomize(false) is called only
                            // afterwards.
                            Panel_GM51_Customize.SetEffect();
                            Device_GM51.SetIntoCustomize(false);

                            PerKey_UI_Lock();

                            break;
                        }

                    // This branch repeats the steps above for Class_GM51W, Panel_GM51W_Customize
                    // and Device_GM51W, with the same three-slot stride.
                    case "VID_0DB0&PID_0D5B":
                        {
                            var CPPI = CurrentProfileIndex - 1;

                            var nZoneIndex = 0;
                            var nStyleIndex = 0;

                            var b_GeneralMode = false;

                            foreach (var CB_ColorItem in WrapPanel_ColorSetting_Advanced.Children.OfType<CheckBox>())
                                if (CB_ColorItem.IsChecked == true)
                                {
                                    var Index_CC = Convert.ToInt32(CB_ColorItem.Tag) - 1;

                                    CB_ColorItem.Background = new SolidColorBrush(Color.FromArgb(255, CR, CG, CB));
                                    CB_ColorItem.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
                                    CB_ColorItem.IsChecked = false;

                                    for (var i = 0; i < Class_GM51W.List_Profile_Zone[CPPI].Count; i++)
                                        if (Class_GM51W.List_Profile_Zone[CPPI][i].IsSelected)
                                        {
                                            var CZ = Class_GM51W.List_Profile_Zone[CurrentProfileIndex - 1][i];

                                            Class_GM51W.List_Profile_Zone[CPPI][i].List_StyleItem[CZ.StyleSelectedIndex].ColorBall_RGB[Index_CC].R = CR;
                                            Class_GM51W.List_Profile_Zone[CPPI][i].List_StyleItem[CZ.StyleSelectedIndex].ColorBall_RGB[Index_CC].G = CG;
                                            Class_GM51W.List_Profile_Zone[CPPI][i].List_StyleItem[CZ.StyleSelectedIndex].ColorBall_RGB[Index_CC].B = CB;

                                            nZoneIndex = i;
                                            nStyleIndex = CZ.StyleSelectedIndex;

                                            break;
                                        }

                                    break;
                                }

                            Panel_GM51W_Customize.SyncSettingtoUI();

                            nStyleIndex = Device_GM51W.CustomizeItemToStyle(nStyleIndex);
                            Device_GM51W.SetLED_Customize_Color_Data((byte)(CPPI * 3 + nZoneIndex), nStyleIndex, CR, CG, CB, b_GeneralMode);

                            Device_GM51W.SetLED_Customize_Data((byte)(CPPI * 3 + nZoneIndex), Device_GM51W.LED_Custom_Group[CPPI * 3 + nZoneIndex]);

                            Panel_GM51W_Customize.SetEffect();
                            Device_GM51W.SetIntoCustomize(false);

                            PerKey_UI_Lock();

                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Turns monitor glow sync on. While the sync mask covers the panel, Button_Apply is
        /// disabled.
        /// </summary>
        private void Cb_MysticLight_Monitor_GlowSync_Checked(object sender, RoutedEventArgs e)
        {
            // The registry command is written only when bUpdateCbGlowSync is false; when the flag
            // is true, only the UI state changes.
            if (bUpdateCbGlowSync.Equals(false))
                MainData.SetRegKey("LED", "Monitor_CMD", "GlowSyncOn");

            MonitorGlowSyncMask.Visibility = Visibility.Visible;
            Button_Apply.IsEnabled = false;
        }

        /// <summary>
        /// Reverses the checked handler: it writes GlowSyncOff under the same flag check, hides the
        /// mask and re-enables Apply.
        /// </summary>
        private void Cb_MysticLight_Monitor_GlowSync_Unchecked(object sender, RoutedEventArgs e)
        {
            if (bUpdateCbGlowSync.Equals(false))
                MainData.SetRegKey("LED", "Monitor_CMD", "GlowSyncOff");

            MonitorGlowSyncMask.Visibility = Visibility.Hidden;
            Button_Apply.IsEnabled = true;
        }

        /// <summary>
        /// Opens the pop-up for choosing the effect centre.
        /// </summary>
        private void RadioButton_PerKey_Advanced_Center_Click(object sender, RoutedEventArgs e)
        {
            Border_PopWindow_PerKey_SelectCenter.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// On release of the speed slider, stores the value in the model for the current device and
        /// resends the effect.
        /// </summary>
        private void Slider_LightSpeed_Advanced_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            switch (CurrentPartTag.Split('|')[1])
            {
                case "VID_1462&PID_1565":
                    {
                        // ProductItemIndex is the first part item that shares the current part's
                        // MainDevice, and it indexes DeviceData.
                        var ProductItemIndex = MainData.List_PartItem.FindIndex(x => x.MainDevice == MainData.List_PartItem[CurrentPartIndex].MainDevice);

                        // The path to the style item runs profile, device, selected style, the
                        // custom item, and finally the custom style's own selected index.
                        var StyleIndex = Class_PerKey.List_Profile_PerKey.ProfileData[CurrentProfileIndex - 1].DeviceData[ProductItemIndex].StyleSelectIndex;
                        var StyleIndex_Custom = Class_PerKey.List_Profile_PerKey.ProfileData[CurrentProfileIndex - 1].DeviceData[ProductItemIndex].StyleData[StyleIndex].PerKey_Cust_Item.Cust_StyleSelectedIndex;

                        var PerKey_Custom = Class_PerKey.List_Profile_PerKey.ProfileData[CurrentProfileIndex - 1].DeviceData[ProductItemIndex].StyleData[StyleIndex].PerKey_Cust_Item;

                        var Style = PerKey_Custom.List_StyleItem[StyleIndex_Custom].Style;

                        // Styles not listed in this switch keep their stored speed.
                        switch (Style)
                        {
                            case EnumStyle.Breath:
                            case EnumStyle.Reactive:
                            case EnumStyle.Wave:
                            case EnumStyle.ColorCycle:
                            case EnumStyle.Ripple:
                            case EnumStyle.Disco:
                                // For these styles, the slider value is rounded to an int and
                                // stored as-is.
                                Class_PerKey.List_Profile_PerKey.ProfileData[CurrentProfileIndex - 1].DeviceData[ProductItemIndex].StyleData[StyleIndex].PerKey_Cust_Item.List_StyleItem[StyleIndex_Custom].LightSpeed = Convert.ToInt32(Slider_LightSpeed_Advanced._slider.Value);
                                break;

                            case EnumStyle.Comet:
                                // Comet stores half the slider value, so a slider value of 8 is
                                // stored as 4.0.
                                Class_PerKey.List_Profile_PerKey.ProfileData[CurrentProfileIndex - 1].DeviceData[ProductItemIndex].StyleData[StyleIndex].PerKey_Cust_Item.List_StyleItem[StyleIndex_Custom].LightSpeed = Convert.ToDouble(Slider_LightSpeed_Advanced._slider.Value / 2);

                                break;
                        }

                        // The UI lock, refresh and effect run only if at least one key is
                        // selected, and then only once.
                        for (var i = 0; i < PerKey_Custom.List_PerKey_KeySetting.Count; i++)
                            if (PerKey_Custom.List_PerKey_KeySetting[i].isKeySelected)
                            {
                                PerKey_UI_Lock();

                                Panel_PerKey.SyncSettingtoUI();
                                Panel_PerKey.PerKey_SetEffect();

                                break;
                            }

                        break;
                    }

                case "VID_1462&PID_1601": // 4 Zone
                    {
                        // When Customize is not chosen, the speed goes to one of the shared fields
                        // picked by ComboBox_Style: index 2 sets the breath speed, index 3 sets
                        // the colour-cycle speed, and 0 and 1 take no speed.
                        if (Panel_4Zone.RadioButton_PerKey_Basic_Customize.IsChecked == false)
                            switch (ComboBox_Style.SelectedIndex)
                            {
                                case 0:
                                case 1:
                                    break;

                                case 2:
                                    PerKey_LightSpeed_CurrentValue_Breath = Convert.ToInt32(Slider_LightSpeed_Advanced._slider.Value);
                                    break;

                                case 3:
                                    PerKey_LightSpeed_CurrentValue_ColorCycle = Convert.ToInt32(Slider_LightSpeed_Advanced._slider.Value);
                                    break;
                            }
                        else
                        {
                            // In Customize mode, only the first selected zone gets the speed, and
                            // only if its style index is 2 or 3.
                            for (var i = 0; i < Class_4Zone.List_Profile_4Zone[CurrentProfileIndex - 1].Count; i++)
                                if (Class_4Zone.List_Profile_4Zone[CurrentProfileIndex - 1][i].IsSelected)
                                {
                                    var CZ = Class_4Zone.List_Profile_4Zone[CurrentProfileIndex - 1][i];

                                    switch (CZ.StyleSelectedIndex)
                                    {
                                        case 0:
                                        case 1:
                                            break;

                                        case 2:
                                        case 3:
                                            Class_4Zone.List_Profile_4Zone[CurrentProfileIndex - 1][i].List_StyleItem[CZ.StyleSelectedIndex].LightSpeed = Convert.ToInt32(Slider_LightSpeed_Advanced._slider.Value);
                                            break;
                                    }

                                    break;
                                }

                            // The panel is refreshed only in Customize mode, but the effect and UI
                            // lock below run in both modes.
                            Panel_4Zone.SyncSettingtoUI();
                        }

                        Panel_4Zone.PerKey_SetEffect();

                        PerKey_UI_Lock();

                        break;
                    }

                case "VID_0DB0&PID_0D51":
                    {
                        // Every zone radio button is visited, and each checked one is sent its own
                        // speed command.
                        foreach (var RD_ZoneItem in Panel_GM51_Customize.wrapPanel_Zone_SelectArea.Children.OfType<RadioButton>())
                        {
                            var CPPI = CurrentProfileIndex - 1;
                            // Uids are 1-based, so a Uid of "2" gives zone index 1.
                            var CZI = Convert.ToInt32(RD_ZoneItem.Uid) - 1;

                            var nStyleIndex = 0;

                            // The zone model is looked up before the IsChecked test, so every Uid
                            // must index a valid zone in this profile.
                            var CZ = Class_GM51.List_Profile_Zone[CPPI][CZI];

                            if (RD_ZoneItem.IsChecked == true)
                            {
                                // The style index comes from the combo box with the same Uid; if
                                // several match, the last one wins, and if none match, it stays 0.
                                foreach (var CBB_StyleItem in Panel_GM51_Customize.wrapPanel_Zone_ComboBox.Children.OfType<ComboBox>())
                                    if (CBB_StyleItem.Uid == RD_ZoneItem.Uid)
                                        nStyleIndex = CBB_StyleItem.SelectedIndex;

                                // The model stores the speed under the UI style-item index, before
                                // that index is converted for the device.
                                CZ.List_StyleItem[nStyleIndex].LightSpeed = Convert.ToInt32(Slider_LightSpeed_Advanced._slider.Value);

                                nStyleIndex = Device_GM51.CustomizeItemToStyle(nStyleIndex);
                                // The speed goes to zone slot CPPI*3+CZI, and the whole custom
                                // group for that slot is then resent.
                                Device_GM51.SetLED_Customize_Speed_Data((byte)(CPPI * 3 + CZI), Convert.ToInt32(Slider_LightSpeed_Advanced._slider.Value), nStyleIndex);

                                Device_GM51.SetLED_Customize_Data((byte)(CPPI * 3 + CZI), Device_GM51.LED_Custom_Group[CPPI * 3 + CZI]);

                                // This branch runs SetEffect, SetIntoCustomize(false) and
                                // PerKey_UI_Lock inside the loop, so once for each checked zone.
                                Panel_GM51_Customize.SetEffect();
                                Device_GM51.SetIntoCustomize(false);

                                PerKey_UI_Lock();
                            }
                        }

                        break;
                    }

                // This branch repeats the GM51 speed steps for Class_GM51W, Panel_GM51W_Customize
                // and Device_GM51W.
                case "VID_0DB0&PID_0D5B":
                    {
                        foreach (var RD_ZoneItem in Panel_GM51W_Customize.wrapPanel_Zone_SelectArea.Children.OfType<RadioButton>())
                        {
                            var CPPI = CurrentProfileIndex - 1;
                            var CZI = Convert.ToInt32(RD_ZoneItem.Uid) - 1;

                            var nStyleIndex = 0;

                            var CZ = Class_GM51W.List_Profile_Zone[CPPI][CZI];

                            if (RD_ZoneItem.IsChecked == true)
                            {
                                foreach (var CBB_StyleItem in Panel_GM51W_Customize.wrapPanel_Zone_ComboBox.Children.OfType<ComboBox>())
                                {
                                    if (CBB_StyleItem.Uid == RD_ZoneItem.Uid)
                                        nStyleIndex = CBB_StyleItem.SelectedIndex;
                                }

                                CZ.List_StyleItem[nStyleIndex].LightSpeed = Convert.ToInt32(Slider_LightSpeed_Advanced._slider.Value);

                                nStyleIndex = Device_GM51W.CustomizeItemToStyle(nStyleIndex);
                                Device_GM51W.SetLED_Customize_Speed_Data((byte)(CPPI * 3 + CZI), Convert.ToInt32(Slider_LightSpeed_Advanced._slider.Value), nStyleIndex);

                                Device_GM51W.SetLED_Customize_Data((byte)(CPPI * 3 + CZI), Device_GM51W.LED_Custom_Group[CPPI * 3 + CZI]);

                                Panel_GM51W_Customize.SetEffect();
                                Device_GM51W.SetIntoCustomize(false);

                                PerKey_UI_Lock();
                            }
                        }

                        break;
                    }
            }

        }

        /// <summary>
        /// On release of the wavelength slider, stores the value for the current device and resends
        /// the effect.
        /// </summary>
        private void Slider_WaveLenth_Advanced_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            switch (CurrentPartTag.Split('|')[1])
            {
                case "VID_1462&PID_1565":
                {
                    var ProductItemIndex = MainData.List_PartItem.FindIndex(x => x.MainDevice == MainData.List_PartItem[CurrentPartIndex].MainDevice);

                    var StyleIndex = Class_PerKey.List_Profile_PerKey.ProfileData[CurrentProfileIndex - 1].DeviceData[ProductItemIndex].StyleSelectIndex;
                    var StyleIndex_Custom = Class_PerKey.List_Profile_PerKey.ProfileData[CurrentProfileIndex - 1].DeviceData[ProductItemIndex].StyleData[StyleIndex].PerKey_Cust_Item.Cust_StyleSelectedIndex;

                    var PerKey_Custom = Class_PerKey.List_Profile_PerKey.ProfileData[CurrentProfileIndex - 1].DeviceData[ProductItemIndex].StyleData[StyleIndex].PerKey_Cust_Item;

                    var Style = PerKey_Custom.List_StyleItem[StyleIndex_Custom].Style;

                    // Styles other than Wave, Ripple and Comet keep their stored wavelength.
                    switch (Style)
                    {
                        case EnumStyle.Wave:
                            // Wave stores half the slider value, so 10 becomes 5.0.
                            Class_PerKey.List_Profile_PerKey.ProfileData[CurrentProfileIndex - 1].DeviceData[ProductItemIndex].StyleData[StyleIndex].PerKey_Cust_Item.List_StyleItem[StyleIndex_Custom].WaveLenth = Convert.ToDouble(Slider_WaveLenth_Advanced._slider.Value / 2);
                            break;

                        case EnumStyle.Ripple:
                        case EnumStyle.Comet:
                            // Ripple and Comet store the slider value unchanged.
                            Class_PerKey.List_Profile_PerKey.ProfileData[CurrentProfileIndex - 1].DeviceData[ProductItemIndex].StyleData[StyleIndex].PerKey_Cust_Item.List_StyleItem[StyleIndex_Custom].WaveLenth = Slider_WaveLenth_Advanced._slider.Value;

                            break;
                    }

                    // As with speed, the refresh and effect run only when at least one key is
                    // selected.
                    for (var i = 0; i < PerKey_Custom.List_PerKey_KeySetting.Count; i++)
                        if (PerKey_Custom.List_PerKey_KeySetting[i].isKeySelected)
                        {
                            PerKey_UI_Lock();

                            Panel_PerKey.SyncSettingtoUI();
                            Panel_PerKey.PerKey_SetEffect();

                            break;
                        }

                    break;
                }

                case "VID_0DB0&PID_0D51":
                {
                    {
                        foreach (var RD_ZoneItem in Panel_GM51_Customize.wrapPanel_Zone_SelectArea.Children.OfType<RadioButton>())
                        {
                            var CPPI = CurrentProfileIndex - 1;
                            var CZI = Convert.ToInt32(RD_ZoneItem.Uid) - 1;

                            // As in the speed handler, the zone model is looked up for every radio
                            // button, whether checked or not.
                            var CZ = Class_GM51.List_Profile_Zone[CPPI][CZI];

                            if (RD_ZoneItem.IsChecked == true)
                            {
                                // The value is always written to style item 6 of the zone,
                                // whatever style the combo box shows.
                                CZ.List_StyleItem[6].WaveLenth = Convert.ToInt32(Slider_WaveLenth_Advanced._slider.Value);

                                // On this device the slider value is sent as fade-out data to slot
                                // CPPI*3+CZI, and then the zone's custom group is resent.
                                Device_GM51.SetLED_Customize_FadeOut_Data((byte)(CPPI * 3 + CZI), Convert.ToInt32(Slider_WaveLenth_Advanced._slider.Value));

                                Device_GM51.SetLED_Customize_Data((byte)(CPPI * 3 + CZI), Device_GM51.LED_Custom_Group[CPPI * 3 + CZI]);

                                Panel_GM51_Customize.SetEffect();
                                Device_GM51.SetIntoCustomize(false);

                                PerKey_UI_Lock();
                            }
                        }

                        break;
                    }
                }

                // This branch repeats the GM51 wavelength steps for the GM51W classes and device.
                case "VID_0DB0&PID_0D5B":
                {
                    {
                        foreach (var RD_ZoneItem in Panel_GM51W_Customize.wrapPanel_Zone_SelectArea.Children.OfType<RadioButton>())
                        {
                            var CPPI = CurrentProfileIndex - 1;
                            var CZI = Convert.ToInt32(RD_ZoneItem.Uid) - 1;

                            var CZ = Class_GM51W.List_Profile_Zone[CPPI][CZI];

                            if (RD_ZoneItem.IsChecked == true)
                            {
                                CZ.List_StyleItem[6].WaveLenth = Convert.ToInt32(Slider_WaveLenth_Advanced._slider.Value);

                                Device_GM51W.SetLED_Customize_FadeOut_Data((byte)(CPPI * 3 + CZI), Convert.ToInt32(Slider_WaveLenth_Advanced._slider.Value));

                                Device_GM51W.SetLED_Customize_Data((byte)(CPPI * 3 + CZI), Device_GM51W.LED_Custom_Group[CPPI * 3 + CZI]);

                                Panel_GM51W_Customize.SetEffect();
                                Device_GM51W.SetIntoCustomize(false);

                                PerKey_UI_Lock();
                            }
                        }

                        break;
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// A left-button press anywhere in the per-key palette pop-up unchecks every recent-colour
        /// button except the one under the mouse. A click on a swatch leaves only that swatch
        /// eligible to stay checked, and a click elsewhere clears them all.
        /// </summary>
        private void Grid_PopWindow_ColorPalette_PerKey_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            foreach (var RD_ColorItem in WrapPanel_PerKey_RecentColor.Children.OfType<RadioButton>())
                if (!RD_ColorItem.IsMouseOver)
                    RD_ColorItem.IsChecked = false;
        }

        #endregion

    }
}
