/*
 * Handles the left-button release on the per-key palette popup. If the release lands outside the
 * palette's color board, the popup closes and the picked RGB is written into the one color ball
 * the user had checked. First a switch on the device identifier in CurrentPartTag runs. Then an
 * independent if/else chain runs, keyed on all-sync mode, chipset, item type or main device.
 * Together they choose where the color is stored: a profile list, DataCenter's current style item,
 * or per-panel arrays. They also choose which panel's sync, lock and apply methods push the
 * change. Most paths write the color, uncheck the ball, lock the UI and then call the panel's
 * apply method. Every committed pick then ends by moving the color to the front of a recent-colors
 * list and saving that list to the registry.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Microsoft.Win32;
using System.Threading;
using System.Windows.Controls;
using Newtonsoft.Json;

namespace UC_Mystic_Light
{
    /// <summary>
    /// MainWindow.xaml 的互動邏輯
    /// </summary>
    public partial class MainWindow : UserControl
    {
        #region ColorPalette_PerKey
        /// <summary>
        /// Runs on the preview (tunneling) left-button release anywhere in the popup grid, so it
        /// sees the release before the child controls handle it. The work is keyed on the color
        /// ball the user checked before the palette opened. Every CheckBox loop below stops at the
        /// first checked ball, so at most one slot changes per call. If no ball is checked, no
        /// color is stored, but many apply calls and the recent-colors update still run.
        /// </summary>
        private void Grid_PopWindow_ColorPalette_PerKey_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // A release over Border_PerKey_Basic_ColorBoard is ignored, so the popup stays open
            // while the user picks inside the board. Only a release elsewhere commits the color
            // and collapses the popup.
            if ((Border_PerKey_Basic_ColorBoard.IsMouseOver.Equals(false)))
            {

                //Color palette.
                Grid_PopWindow_ColorPalette_PerKey.Visibility = Visibility.Collapsed;

                // GetCurrentRGB is read as red, green and blue at indexes 0, 1 and 2. The three
                // bytes are captured once here and reused by most branches. Some branches read
                // GetCurrentRGB again directly instead of using BR, BG and BB.
                byte BR = ColorPalette_PerKey.GetCurrentRGB[0];
                byte BG = ColorPalette_PerKey.GetCurrentRGB[1];
                byte BB = ColorPalette_PerKey.GetCurrentRGB[2];

                // bColor packs the same three bytes in R, G, B order. Only the basic path of the
                // 4Zone case uses it, storing a clone per style slot.
                byte[] bColor = { BR,BG,BB };

                    // CurrentPartTag must contain at least one '|', because field 1 (the text
                    // between the first and second '|', or to the end) is the device identifier. A
                    // tag without '|' makes TempID[1] throw IndexOutOfRangeException. A tag that
                    // matches no case skips the switch entirely.
                    string[] TempID = CurrentPartTag.Split('|');
                // The switch does not end the method. The if/else chain after it runs whether or
                // not a case matched, so both dispatches can act on the same pick.
                switch (TempID[1])
                {
                    case "VID_1462&PID_1565":
                        // Index of the first part whose MainDevice equals this identifier. The
                        // same index selects DeviceData inside the profile, so the part list and
                        // each profile's DeviceData are read in the same order.
                        // CurrentProfileIndex is 1-based, hence the "- 1" throughout: profile 1
                        // reads ProfileData[0].
                        int part_deviceID_1565 = MainData.List_PartItem.FindIndex(x => x.MainDevice == "VID_1462&PID_1565");
                        int profile_StyleIndex_deviceID_1565 = Class_PerKey.List_Profile_PerKey.ProfileData[CurrentProfileIndex - 1].DeviceData[part_deviceID_1565].StyleSelectIndex;

                        // The Customize style edits a ball of the custom sub-style chosen by
                        // Cust_StyleSelectedIndex. Any other style edits the style's own Color
                        // list, using the basic ball row.
                        if (Class_PerKey.List_Profile_PerKey.ProfileData[CurrentProfileIndex - 1].DeviceData[part_deviceID_1565].StyleData[profile_StyleIndex_deviceID_1565].Style == EnumStyle.Customize)
                        {
                            // tempItem is only used to read the selected sub-style index. The
                            // writes below go through the full profile path to the same
                            // PerKey_Cust_Item.
                            PerKey_Customized_Item tempItem = Class_PerKey.List_Profile_PerKey.ProfileData[CurrentProfileIndex - 1].DeviceData[part_deviceID_1565].StyleData[profile_StyleIndex_deviceID_1565].PerKey_Cust_Item;
                            int item_Index = tempItem.Cust_StyleSelectedIndex;

                            // Advanced balls are numbered through Uid, 1-based: Uid "1" maps to
                            // ColorBall_RGB[0] and Uid "3" to ColorBall_RGB[2].
                            foreach (CheckBox item_tag in WrapPanel_ColorSetting_Advanced.Children.OfType<CheckBox>())
                            {
                                if (item_tag.IsChecked == true)
                                {
                                    int i = Convert.ToInt32(item_tag.Uid) - 1;
                                    // Enabled balls are drawn fully opaque (alpha 255) with the
                                    // enabled style. Disabled balls are drawn at alpha 38, about
                                    // 15% opacity (38/255), with the disabled style.
                                    // TryFindResource returns null when a key is missing, so the
                                    // "as" cast leaves Style null rather than throwing.
                                    item_tag.Background = new SolidColorBrush(Color.FromArgb((byte)(ToggleButton_PerKey_ColorEnable.IsChecked == true ? 255 : 38), (byte)ColorPalette_PerKey.GetCurrentRGB[0], (byte)ColorPalette_PerKey.GetCurrentRGB[1], (byte)ColorPalette_PerKey.GetCurrentRGB[2]));
                                    item_tag.Style = TryFindResource(ToggleButton_PerKey_ColorEnable.IsChecked == true ? "Style_CheckBox_PerKey_ColorSetting_ColorBall" : "Style_CheckBox_PerKey_ColorSetting_ColorBall_Disable") as Style;
                                    // Unchecking the ball ends this pick, so the next palette use
                                    // needs a freshly checked ball.
                                    item_tag.IsChecked = false;

                                    // RGB and the enable flag are written into ColorBall_RGB[i] of
                                    // the list item at Cust_StyleSelectedIndex. ToggleButton takes
                                    // IsChecked.Value, which throws InvalidOperationException if
                                    // the toggle's IsChecked is null.
                                    Class_PerKey.List_Profile_PerKey.ProfileData[CurrentProfileIndex - 1].DeviceData[part_deviceID_1565].StyleData[profile_StyleIndex_deviceID_1565].PerKey_Cust_Item.List_StyleItem[item_Index].ColorBall_RGB[i].ColorR = (byte)ColorPalette_PerKey.GetCurrentRGB[0];
                                    Class_PerKey.List_Profile_PerKey.ProfileData[CurrentProfileIndex - 1].DeviceData[part_deviceID_1565].StyleData[profile_StyleIndex_deviceID_1565].PerKey_Cust_Item.List_StyleItem[item_Index].ColorBall_RGB[i].ColorG = (byte)ColorPalette_PerKey.GetCurrentRGB[1];
                                    Class_PerKey.List_Profile_PerKey.ProfileData[CurrentProfileIndex - 1].DeviceData[part_deviceID_1565].StyleData[profile_StyleIndex_deviceID_1565].PerKey_Cust_Item.List_StyleItem[item_Index].ColorBall_RGB[i].ColorB = (byte)ColorPalette_PerKey.GetCurrentRGB[2];
                                    Class_PerKey.List_Profile_PerKey.ProfileData[CurrentProfileIndex - 1].DeviceData[part_deviceID_1565].StyleData[profile_StyleIndex_deviceID_1565].PerKey_Cust_Item.List_StyleItem[item_Index].ColorBall_RGB[i].ToggleButton = ToggleButton_PerKey_ColorEnable.IsChecked.Value;
                                    break;
                                }
                            }
                            // The device is refreshed only if at least one key in
                            // List_PerKey_KeySetting is selected. With no key selected, the new
                            // ball color is stored, but no UI lock, sync or effect is sent. The
                            // loop breaks at the first selected key, so the refresh happens at
                            // most once.
                            for (int i = 0; i < Class_PerKey.List_Profile_PerKey.ProfileData[CurrentProfileIndex - 1].DeviceData[part_deviceID_1565].StyleData[profile_StyleIndex_deviceID_1565].PerKey_Cust_Item.List_PerKey_KeySetting.Count; i++)
                            {
                                if (Class_PerKey.List_Profile_PerKey.ProfileData[CurrentProfileIndex - 1].DeviceData[part_deviceID_1565].StyleData[profile_StyleIndex_deviceID_1565].PerKey_Cust_Item.List_PerKey_KeySetting[i].isKeySelected == true)
                                {
                                    PerKey_UI_Lock();
                                    // SyncSettingtoUI runs after PerKey_UI_Lock and before
                                    // PerKey_SetEffect, so the panel is reloaded from the stored
                                    // settings before the effect call.
                                    Panel_PerKey.SyncSettingtoUI();
                                    Panel_PerKey.PerKey_SetEffect();

                                    break;
                                }
                            }
                        }
                        else
                        {
                            // The non-custom path uses the basic ball row. Uid minus one indexes
                            // StyleData.Color, so ball 2 writes Color[1].
                            foreach (CheckBox item_tag in WrapPanel_ColorSetting.Children.OfType<CheckBox>())
                            {
                                if (item_tag.IsChecked == true)
                                {
                                    int i = Convert.ToInt32(item_tag.Uid) - 1;
                                    Class_PerKey.List_Profile_PerKey.ProfileData[CurrentProfileIndex - 1].DeviceData[part_deviceID_1565].StyleData[profile_StyleIndex_deviceID_1565].Color[i].ColorR = (byte)ColorPalette_PerKey.GetCurrentRGB[0];
                                    Class_PerKey.List_Profile_PerKey.ProfileData[CurrentProfileIndex - 1].DeviceData[part_deviceID_1565].StyleData[profile_StyleIndex_deviceID_1565].Color[i].ColorG = (byte)ColorPalette_PerKey.GetCurrentRGB[1];
                                    Class_PerKey.List_Profile_PerKey.ProfileData[CurrentProfileIndex - 1].DeviceData[part_deviceID_1565].StyleData[profile_StyleIndex_deviceID_1565].Color[i].ColorB = (byte)ColorPalette_PerKey.GetCurrentRGB[2];
                                    // Only the first checked ball is written. Any later checked
                                    // balls stay checked and unchanged.
                                    item_tag.IsChecked = false;
                                    break;
                                }
                            }
                            // Unlike the custom path, lock and apply run unconditionally here,
                            // even when no ball was checked.
                            PerKey_UI_Lock();
                            Panel_PerKey.PerKey_SetEffect();
                        }

                        break;
                    // Both identifiers share one handler that targets Panel_4Zone, the Class_4Zone
                    // profile list and the four per-style color arrays.
                    case "VID_1462&PID_1601":
                    case "VID_0DB0&PID_1602":
                        // The basic path runs only when the panel's Customize radio is explicitly
                        // unchecked. A null IsChecked fails the "== false" test and takes the
                        // custom path.
                        if (Panel_4Zone.RadioButton_PerKey_Basic_Customize.IsChecked == false)
                        {
                            foreach (CheckBox item_tag in WrapPanel_ColorSetting.Children.OfType<CheckBox>())
                            {
                                if (item_tag.IsChecked == true)
                                {
                                    // This case numbers balls by Tag instead of Uid; Tag "1" gives
                                    // slot 0.
                                    int i = Convert.ToInt32(item_tag.Tag) - 1;
                                    #region Basic
                                    #region Color Palette set to member 
                                    // member set
                                    foreach (RadioButton rb in Panel_4Zone.wrapPanel_PerKey_Basic.Children.OfType<RadioButton>())
                                    {
                                        if (rb.IsChecked == true)
                                        {
                                            // The checked basic-style radio's Name chooses which
                                            // of the four per-style arrays receives the color at
                                            // slot i. A checked radio with any other name changes
                                            // nothing. Clone gives each stored slot its own array
                                            // instead of sharing bColor.
                                            switch (rb.Name)
                                            {
                                                case "RadioButton_PerKey_Basic_Steady":
                                                    Array_PerKey_CheckBox_ColorSetting_Color_Steady[i] = (byte[])bColor.Clone();
                                                    break;
                                                case "RadioButton_PerKey_Basic_Breath":
                                                    Array_PerKey_CheckBox_ColorSetting_Color_Breath[i] = (byte[])bColor.Clone();
                                                    break;
                                                case "RadioButton_PerKey_Basic_ColorCycle":
                                                    Array_PerKey_CheckBox_ColorSetting_Color_ColorCycle[i] = (byte[])bColor.Clone();
                                                    break;
                                                case "RadioButton_PerKey_Basic_Wave":
                                                    Array_PerKey_CheckBox_ColorSetting_Color_Wave[i] = (byte[])bColor.Clone();
                                                    break;
                                            }
                                            // Only the first checked radio is handled. The outer
                                            // break after the uncheck then ends the ball loop.
                                            break;
                                        }
                                    }
                                    #endregion
                                    item_tag.IsChecked = false;
                                    break;

                                    #endregion
                                }
                            }
                        }
                        else
                        {                          
                            // RGB set
                            foreach (CheckBox item_tag in WrapPanel_ColorSetting_Advanced.Children.OfType<CheckBox>())
                            {
                                if (item_tag.IsChecked == true)
                                {
                                    // Tag-based slot index. It addresses ColorBall_RGB in
                                    // whichever zone is selected below.
                                    int i = Convert.ToInt32(item_tag.Tag) - 1;
                                    // The ball is tinted and restyled with the same alpha 255/38
                                    // rule as the other custom paths, before any zone is examined.
                                    item_tag.Background = new SolidColorBrush(Color.FromArgb((byte)(ToggleButton_PerKey_ColorEnable.IsChecked == true ? 255 : 38), (byte)BR, (byte)BG, (byte)BB));
                                    item_tag.Style = TryFindResource(ToggleButton_PerKey_ColorEnable.IsChecked == true ? "Style_CheckBox_PerKey_ColorSetting_ColorBall" : "Style_CheckBox_PerKey_ColorSetting_ColorBall_Disable") as Style;
                                    item_tag.IsChecked = false;
                                    // Scans the current profile's zones for the first one with
                                    // IsSelected set. Only that zone is considered, because both
                                    // inner paths break.
                                    for (int j = 0; j < Class_4Zone.List_Profile_4Zone[CurrentProfileIndex - 1].Count; j++)
                                    {
                                       
                                        // Cust
                                        if (Class_4Zone.List_Profile_4Zone[CurrentProfileIndex - 1][j].IsSelected)
                                        {
                                            Class_4Zone.ZoneItem zoneItem = Class_4Zone.List_Profile_4Zone[CurrentProfileIndex - 1][j];
                                            // A selected zone with StyleSelectedIndex 0 gets no
                                            // write, and the loop just stops. The ball's
                                            // background and style were already changed above, so
                                            // the UI shows the new color while the zone data keeps
                                            // the old one.
                                            if(zoneItem.StyleSelectedIndex == 0)
                                            {
                                                // default or customize-advance
                                                break;
                                            }
                                            else
                                            {
                                                // single
                                                Class_4Zone.List_Profile_4Zone[CurrentProfileIndex - 1][j].List_StyleItem[zoneItem.StyleSelectedIndex].ColorBall_RGB[i].R = (byte)BR;
                                                Class_4Zone.List_Profile_4Zone[CurrentProfileIndex - 1][j].List_StyleItem[zoneItem.StyleSelectedIndex].ColorBall_RGB[i].G = (byte)BG;
                                                Class_4Zone.List_Profile_4Zone[CurrentProfileIndex - 1][j].List_StyleItem[zoneItem.StyleSelectedIndex].ColorBall_RGB[i].B = (byte)BB;
                                                // The enable flag is stored next to the color, so a
                                                // disabled ball keeps its RGB and carries
                                                // ToggleButton false.
                                                Class_4Zone.List_Profile_4Zone[CurrentProfileIndex - 1][j].List_StyleItem[zoneItem.StyleSelectedIndex].ColorBall_RGB[i].ToggleButton = ToggleButton_PerKey_ColorEnable.IsChecked.Value;

                                                break;
                                            }
                                        }
                                       
                                    }
                                    // Leaves the ball loop after the first checked ball, whether
                                    // or not a zone was written.
                                    break;
                                }
                            }
                            // Reloads Panel_4Zone from the zone data. This runs on the custom path
                            // even when no ball was checked.
                            Panel_4Zone.SyncSettingtoUI();
                        }
                        // update setting
                        
                        Panel_4Zone.PerKey_SetEffect();
                        // Both 4Zone paths send the effect first and lock the UI afterwards, the
                        // reverse of the order used in the other cases.
                        PerKey_UI_Lock();
                        break;
                    // These four identifiers drive Panel_4Zone_V2 through DataCenter's
                    // current-style state instead of a profile list.
                    case "VID_0DB0&PID_1604":
                    case "VID_0DB0&PID_1606":
                    case "VID_0DB0&PID_1608":
                    case "VID_0DB0&PID_2633":
                        // CurrentMainDeviceName is set to Class_4Zone.DeviceID, whatever
                        // identifier matched, before DataCenter.CurrentStyle is read.
                        DataCenter.CurrentMainDeviceName = Class_4Zone.DeviceID;
                        if (DataCenter.CurrentStyle == EnumStyle.Customize)
                        {
                            foreach (CheckBox item_tag in WrapPanel_ColorSetting_Advanced.Children.OfType<CheckBox>())
                            {
                                if (item_tag.IsChecked == true)
                                {
                                    int i = Convert.ToInt32(item_tag.Uid) - 1;
                                    // Unlike the profile-based cases, BR, BG and BB are passed
                                    // straight to FromArgb without a cast, because they are
                                    // already bytes.
                                    item_tag.Background = new SolidColorBrush(Color.FromArgb((byte)(ToggleButton_PerKey_ColorEnable.IsChecked == true ? 255 : 38), BR, BG, BB));
                                    item_tag.Style = TryFindResource(ToggleButton_PerKey_ColorEnable.IsChecked == true ? "Style_CheckBox_PerKey_ColorSetting_ColorBall" : "Style_CheckBox_PerKey_ColorSetting_ColorBall_Disable") as Style;
                                    item_tag.IsChecked = false;

                                    // The color goes into Current_ComboBox_Customized_StyleItem,
                                    // and the panel sync runs inside the loop. The panel is
                                    // therefore resynced only when a ball was actually checked.
                                    DataCenter.Current_ComboBox_Customized_StyleItem.ColorBall_RGB[i].ColorR = BR;
                                    DataCenter.Current_ComboBox_Customized_StyleItem.ColorBall_RGB[i].ColorG = BG;
                                    DataCenter.Current_ComboBox_Customized_StyleItem.ColorBall_RGB[i].ColorB = BB;
                                    DataCenter.Current_ComboBox_Customized_StyleItem.ColorBall_RGB[i].ToggleButton = ToggleButton_PerKey_ColorEnable.IsChecked.Value;
                                    Panel_4Zone_V2.SyncSettingtoUI();
                                    break;
                                }
                            }
                        }
                        else
                        {
                            foreach (CheckBox item_tag in WrapPanel_ColorSetting.Children.OfType<CheckBox>())
                            {
                                if (item_tag.IsChecked == true)
                                {
                                    // The plain path writes DataCenter.CurrentStyleSetting.Color
                                    // at Uid minus one, with no enable flag.
                                    int i = Convert.ToInt32(item_tag.Uid) - 1;
                                    DataCenter.CurrentStyleSetting.Color[i].ColorR = (byte)ColorPalette_PerKey.GetCurrentRGB[0];
                                    DataCenter.CurrentStyleSetting.Color[i].ColorG = (byte)ColorPalette_PerKey.GetCurrentRGB[1];
                                    DataCenter.CurrentStyleSetting.Color[i].ColorB = (byte)ColorPalette_PerKey.GetCurrentRGB[2];

                                    item_tag.IsChecked = false;
                                    break;
                                }
                            }
                        }
                        // Both style paths end here with lock and Set_Device_Light, even if no
                        // ball was checked.
                        DataCenter.ML_LockUI();
                        Panel_4Zone_V2.Set_Device_Light();
                        break;
                    // Two identifiers share the 24-zone handler. It works on Class_24Zone's
                    // profile list and Panel_24Zone.
                    case "VID_1462&PID_1603":
                    case "VID_0DB0&PID_1607":
                        
                        // Finds the first part with the same MainDevice as the current part. With
                        // duplicate MainDevice values the earliest index wins, which can differ
                        // from CurrentPartIndex.
                        int part_CM_LED_Zone_24 = MainData.List_PartItem.FindIndex(x => x.MainDevice == MainData.List_PartItem[CurrentPartIndex].MainDevice);
                        int profile_StyleIndex_CM_LED_Zone_24 = Class_24Zone.List_Profile_24Zone[CurrentProfileIndex - 1].DeviceData[part_CM_LED_Zone_24].StyleSelectIndex;

                        // Same split as the first case: a Customize style edits a ball of the
                        // selected custom sub-style in Device_Customized_Setting, and other styles
                        // edit the style's Color list.
                        if (Class_24Zone.List_Profile_24Zone[CurrentProfileIndex - 1].DeviceData[part_CM_LED_Zone_24].StyleData[profile_StyleIndex_CM_LED_Zone_24].Style == EnumStyle.Customize)
                        {
                            Device_Customized_Setting tempItem = Class_24Zone.List_Profile_24Zone[CurrentProfileIndex - 1].DeviceData[part_CM_LED_Zone_24].StyleData[profile_StyleIndex_CM_LED_Zone_24].Device_Customized_Setting;
                            int item_Index = tempItem.Cust_StyleSelectedIndex;

                            foreach (CheckBox item_tag in WrapPanel_ColorSetting_Advanced.Children.OfType<CheckBox>())
                            {
                                if (item_tag.IsChecked == true)
                                {
                                    int i = Convert.ToInt32(item_tag.Uid) - 1;
                                    item_tag.Background = new SolidColorBrush(Color.FromArgb((byte)(ToggleButton_PerKey_ColorEnable.IsChecked == true ? 255 : 38), (byte)ColorPalette_PerKey.GetCurrentRGB[0], (byte)ColorPalette_PerKey.GetCurrentRGB[1], (byte)ColorPalette_PerKey.GetCurrentRGB[2]));
                                    item_tag.Style = TryFindResource(ToggleButton_PerKey_ColorEnable.IsChecked == true ? "Style_CheckBox_PerKey_ColorSetting_ColorBall" : "Style_CheckBox_PerKey_ColorSetting_ColorBall_Disable") as Style;
                                    item_tag.IsChecked = false;


                                    // The four writes target List_StyleItem[item_Index] of
                                    // Device_Customized_Setting. item_Index was read before the
                                    // loop from Cust_StyleSelectedIndex.
                                    Class_24Zone.List_Profile_24Zone[CurrentProfileIndex - 1].DeviceData[part_CM_LED_Zone_24].StyleData[profile_StyleIndex_CM_LED_Zone_24].Device_Customized_Setting.List_StyleItem[item_Index].ColorBall_RGB[i].ColorR = (byte)ColorPalette_PerKey.GetCurrentRGB[0];
                                    Class_24Zone.List_Profile_24Zone[CurrentProfileIndex - 1].DeviceData[part_CM_LED_Zone_24].StyleData[profile_StyleIndex_CM_LED_Zone_24].Device_Customized_Setting.List_StyleItem[item_Index].ColorBall_RGB[i].ColorG = (byte)ColorPalette_PerKey.GetCurrentRGB[1];
                                    Class_24Zone.List_Profile_24Zone[CurrentProfileIndex - 1].DeviceData[part_CM_LED_Zone_24].StyleData[profile_StyleIndex_CM_LED_Zone_24].Device_Customized_Setting.List_StyleItem[item_Index].ColorBall_RGB[i].ColorB = (byte)ColorPalette_PerKey.GetCurrentRGB[2];
                                    Class_24Zone.List_Profile_24Zone[CurrentProfileIndex - 1].DeviceData[part_CM_LED_Zone_24].StyleData[profile_StyleIndex_CM_LED_Zone_24].Device_Customized_Setting.List_StyleItem[item_Index].ColorBall_RGB[i].ToggleButton = ToggleButton_PerKey_ColorEnable.IsChecked.Value;

                                    break;
                                }
                            }
                            // As in the first case, the device is refreshed only when some entry
                            // in List_KeySetting is selected. The refresh is lock, sync and
                            // Device_SetEffect, run once.
                            for (int i = 0; i < Class_24Zone.List_Profile_24Zone[CurrentProfileIndex - 1].DeviceData[part_CM_LED_Zone_24].StyleData[profile_StyleIndex_CM_LED_Zone_24].Device_Customized_Setting.List_KeySetting.Count; i++)
                            {
                                if (Class_24Zone.List_Profile_24Zone[CurrentProfileIndex - 1].DeviceData[part_CM_LED_Zone_24].StyleData[profile_StyleIndex_CM_LED_Zone_24].Device_Customized_Setting.List_KeySetting[i].isKeySelected == true)
                                {
                                    PerKey_UI_Lock();
                                    Panel_24Zone.SyncSettingtoUI();
                                    Panel_24Zone.Device_SetEffect();
                                    break;
                                }
                            }
                        }
                        else
                        {
                            // Plain styles write StyleData.Color at Uid minus one for the first
                            // checked basic ball.
                            foreach (CheckBox item_tag in WrapPanel_ColorSetting.Children.OfType<CheckBox>())
                            {
                                if (item_tag.IsChecked == true)
                                {
                                    #region Single
                                    int i = Convert.ToInt32(item_tag.Uid) - 1;
                                    Class_24Zone.List_Profile_24Zone[CurrentProfileIndex - 1].DeviceData[part_CM_LED_Zone_24].StyleData[profile_StyleIndex_CM_LED_Zone_24].Color[i].ColorR = (byte)ColorPalette_PerKey.GetCurrentRGB[0];
                                    Class_24Zone.List_Profile_24Zone[CurrentProfileIndex - 1].DeviceData[part_CM_LED_Zone_24].StyleData[profile_StyleIndex_CM_LED_Zone_24].Color[i].ColorG = (byte)ColorPalette_PerKey.GetCurrentRGB[1];
                                    Class_24Zone.List_Profile_24Zone[CurrentProfileIndex - 1].DeviceData[part_CM_LED_Zone_24].StyleData[profile_StyleIndex_CM_LED_Zone_24].Color[i].ColorB = (byte)ColorPalette_PerKey.GetCurrentRGB[2];
                                    item_tag.IsChecked = false;
                                    break;
                                    #endregion Single
                                }
                            }
                            // The plain path locks and applies unconditionally.
                            PerKey_UI_Lock();
                            Panel_24Zone.Device_SetEffect();
                        }
                        break;


                    // These identifiers drive Panel_25Zone through DataCenter's current custom
                    // item and key list.
                    case "VID_0DB0&PID_1801":
                    case "VID_0DB0&PID_2654":
                        // CurrentMainDeviceName is set from Class_25Zone.DeviceID before
                        // DataCenter.CurrentStyle is read.
                        DataCenter.CurrentMainDeviceName = Class_25Zone.DeviceID;
                        if (DataCenter.CurrentStyle == EnumStyle.Customize)
                        {
                            foreach (CheckBox item_tag in WrapPanel_ColorSetting_Advanced.Children.OfType<CheckBox>())
                            {
                                if (item_tag.IsChecked == true)
                                {
                                    int i = Convert.ToInt32(item_tag.Uid);
                                    item_tag.Background = new SolidColorBrush(Color.FromArgb((byte)(ToggleButton_PerKey_ColorEnable.IsChecked == true ? 255 : 38), (byte)ColorPalette_PerKey.GetCurrentRGB[0], (byte)ColorPalette_PerKey.GetCurrentRGB[1], (byte)ColorPalette_PerKey.GetCurrentRGB[2]));
                                    item_tag.Style = TryFindResource(ToggleButton_PerKey_ColorEnable.IsChecked == true ? "Style_CheckBox_PerKey_ColorSetting_ColorBall" : "Style_CheckBox_PerKey_ColorSetting_ColorBall_Disable") as Style;
                                    item_tag.IsChecked = false;
                                    // The slot is recomputed inline as Uid minus one: Uid "4"
                                    // writes ColorBall_RGB[3] of Current_Cust_StyleItem.
                                    DataCenter.Current_Cust_StyleItem.ColorBall_RGB[Convert.ToInt32(item_tag.Uid) - 1].ColorR = (byte)ColorPalette_PerKey.GetCurrentRGB[0];
                                    DataCenter.Current_Cust_StyleItem.ColorBall_RGB[Convert.ToInt32(item_tag.Uid) - 1].ColorG = (byte)ColorPalette_PerKey.GetCurrentRGB[1];
                                    DataCenter.Current_Cust_StyleItem.ColorBall_RGB[Convert.ToInt32(item_tag.Uid) - 1].ColorB = (byte)ColorPalette_PerKey.GetCurrentRGB[2];
                                    DataCenter.Current_Cust_StyleItem.ColorBall_RGB[Convert.ToInt32(item_tag.Uid) - 1].ToggleButton = ToggleButton_PerKey_ColorEnable.IsChecked.Value;
                                    break;
                                }
                            }
                            // Lock, sync and Set_Device_Light run once, and only if a key in
                            // DataCenter.CurrentList_Cust_KeySetting is selected. With no selected
                            // key the stored color is not sent.
                            for (int i = 0; i < DataCenter.CurrentList_Cust_KeySetting.Count; i++)
                            {
                                if (DataCenter.CurrentList_Cust_KeySetting[i].isKeySelected == true)
                                {
                                    DataCenter.ML_LockUI();
                                    Panel_25Zone.SyncSettingtoUI();
                                    Panel_25Zone.Set_Device_Light();

                                    break;
                                }
                            }
                        }
                        else
                        {
                            // Plain styles write DataCenter.CurrentStyleSetting.Color for the
                            // first checked basic ball.
                            foreach (CheckBox item_tag in WrapPanel_ColorSetting.Children.OfType<CheckBox>())
                            {
                                if (item_tag.IsChecked == true)
                                {
                                    #region Single
                                    int i = Convert.ToInt32(item_tag.Uid) - 1;
                                    DataCenter.CurrentStyleSetting.Color[i].ColorR = (byte)ColorPalette_PerKey.GetCurrentRGB[0];
                                    DataCenter.CurrentStyleSetting.Color[i].ColorG = (byte)ColorPalette_PerKey.GetCurrentRGB[1];
                                    DataCenter.CurrentStyleSetting.Color[i].ColorB = (byte)ColorPalette_PerKey.GetCurrentRGB[2];
                                    item_tag.IsChecked = false;
                                    break;
                                    #endregion
                                }
                            }
                            // The plain path always locks and sends the light setting.
                            DataCenter.ML_LockUI();
                            Panel_25Zone.Set_Device_Light();
                        }
                        break;

                    // Same pattern as the previous case, with a literal device name and
                    // Panel_26Zone as the target.
                    case "VID_0DB0&PID_1605":
                        DataCenter.CurrentMainDeviceName = "VID_0DB0&PID_1605";
                        if (DataCenter.CurrentStyle == EnumStyle.Customize)
                        {
                            foreach (CheckBox item_tag in WrapPanel_ColorSetting_Advanced.Children.OfType<CheckBox>())
                            {
                                if (item_tag.IsChecked == true)
                                {
                                    int i = Convert.ToInt32(item_tag.Uid);
                                    item_tag.Background = new SolidColorBrush(Color.FromArgb((byte)(ToggleButton_PerKey_ColorEnable.IsChecked == true ? 255 : 38), (byte)ColorPalette_PerKey.GetCurrentRGB[0], (byte)ColorPalette_PerKey.GetCurrentRGB[1], (byte)ColorPalette_PerKey.GetCurrentRGB[2]));
                                    item_tag.Style = TryFindResource(ToggleButton_PerKey_ColorEnable.IsChecked == true ? "Style_CheckBox_PerKey_ColorSetting_ColorBall" : "Style_CheckBox_PerKey_ColorSetting_ColorBall_Disable") as Style;
                                    item_tag.IsChecked = false;

                                    DataCenter.Current_Cust_StyleItem.ColorBall_RGB[Convert.ToInt32(item_tag.Uid) - 1].ColorR = (byte)ColorPalette_PerKey.GetCurrentRGB[0];
                                    DataCenter.Current_Cust_StyleItem.ColorBall_RGB[Convert.ToInt32(item_tag.Uid) - 1].ColorG = (byte)ColorPalette_PerKey.GetCurrentRGB[1];
                                    DataCenter.Current_Cust_StyleItem.ColorBall_RGB[Convert.ToInt32(item_tag.Uid) - 1].ColorB = (byte)ColorPalette_PerKey.GetCurrentRGB[2];
                                    DataCenter.Current_Cust_StyleItem.ColorBall_RGB[Convert.ToInt32(item_tag.Uid) - 1].ToggleButton = ToggleButton_PerKey_ColorEnable.IsChecked.Value;

                                    break;
                                }
                            }
                            // The refresh again depends on at least one selected custom key and
                            // happens at most once.
                            for (int i = 0; i < DataCenter.CurrentList_Cust_KeySetting.Count; i++)
                            {
                                if (DataCenter.CurrentList_Cust_KeySetting[i].isKeySelected == true)
                                {
                                    DataCenter.ML_LockUI();
                                    Panel_26Zone.SyncSettingtoUI();
                                    Panel_26Zone.Set_Device_Light();

                                    break;
                                }
                            }
                        }
                        else
                        {
                            foreach (CheckBox item_tag in WrapPanel_ColorSetting.Children.OfType<CheckBox>())
                            {
                                if (item_tag.IsChecked == true)
                                {
                                    #region Single
                                    int i = Convert.ToInt32(item_tag.Uid) - 1;
                                    DataCenter.CurrentStyleSetting.Color[i].ColorR = (byte)ColorPalette_PerKey.GetCurrentRGB[0];
                                    DataCenter.CurrentStyleSetting.Color[i].ColorG = (byte)ColorPalette_PerKey.GetCurrentRGB[1];
                                    DataCenter.CurrentStyleSetting.Color[i].ColorB = (byte)ColorPalette_PerKey.GetCurrentRGB[2];
                                    item_tag.IsChecked = false;
                                    break;
                                    #endregion Single
                                }
                            }
                            // The plain path always locks and sends.
                            DataCenter.ML_LockUI();
                            Panel_26Zone.Set_Device_Light();
                        }
                        break;
                }

                // Second dispatch, independent of the switch: all-sync mode is tested first, then
                // the current part's chipset, item type or main device. Only the first matching
                // branch of this chain runs.
                if (bAllSyncSwitchChecked)
                {
                    // Inside the CPU-temperature view, CurrentCPUTempMultiColorsIndex picks which
                    // of three swatches to repaint: 0, 1 or 2 map to NewButton_rdb0, rdb1 and
                    // rdb2.
                    if (Grid_CPUTemp != null && Grid_CPUTemp.Visibility == Visibility.Visible)
                    {
                        if (CurrentCPUTempMultiColorsIndex == 0)
                        {
                            NewButton_rdb0.Fill = new SolidColorBrush(Color.FromArgb(255, BR, BG, BB));
                        }
                        else if (CurrentCPUTempMultiColorsIndex == 1)
                        {
                            NewButton_rdb1.Fill = new SolidColorBrush(Color.FromArgb(255, BR, BG, BB));
                        }
                        else if (CurrentCPUTempMultiColorsIndex == 2)
                        {
                            NewButton_rdb2.Fill = new SolidColorBrush(Color.FromArgb(255, BR, BG, BB));
                        }

                        // The same index selects the row of Array_AllSyncCPUTempMultiColorValue
                        // that stores the color. This all-sync branch writes no registry value and
                        // makes no device call.
                        Array_AllSyncCPUTempMultiColorValue[CurrentCPUTempMultiColorsIndex][0] = BR;
                        Array_AllSyncCPUTempMultiColorValue[CurrentCPUTempMultiColorsIndex][1] = BG;
                        Array_AllSyncCPUTempMultiColorValue[CurrentCPUTempMultiColorsIndex][2] = BB;

                        // Rebuilds the two horizontal gradient bars, (0,0) to (1,0), from the
                        // three stored colors. Bar 1 runs from color 0 to color 1, and bar 2 from
                        // color 1 to color 2. Changing color 1 to red turns the right end of bar 1
                        // and the left end of bar 2 red.
                        LinearGradientBrush gradientBrush = new LinearGradientBrush();
                        gradientBrush.StartPoint = new Point(0, 0);
                        gradientBrush.EndPoint = new Point(1, 0);
                        gradientBrush.GradientStops.Add(new GradientStop(Color.FromRgb(Array_AllSyncCPUTempMultiColorValue[0][0], Array_AllSyncCPUTempMultiColorValue[0][1], Array_AllSyncCPUTempMultiColorValue[0][2]), 0));
                        gradientBrush.GradientStops.Add(new GradientStop(Color.FromRgb(Array_AllSyncCPUTempMultiColorValue[1][0], Array_AllSyncCPUTempMultiColorValue[1][1], Array_AllSyncCPUTempMultiColorValue[1][2]), 1));
                        CPUTemp_PerKey_MultiColor1.Fill = gradientBrush;

                        gradientBrush = new LinearGradientBrush();
                        gradientBrush.StartPoint = new Point(0, 0);
                        gradientBrush.EndPoint = new Point(1, 0);
                        gradientBrush.GradientStops.Add(new GradientStop(Color.FromRgb(Array_AllSyncCPUTempMultiColorValue[1][0], Array_AllSyncCPUTempMultiColorValue[1][1], Array_AllSyncCPUTempMultiColorValue[1][2]), 0));
                        gradientBrush.GradientStops.Add(new GradientStop(Color.FromRgb(Array_AllSyncCPUTempMultiColorValue[2][0], Array_AllSyncCPUTempMultiColorValue[2][1], Array_AllSyncCPUTempMultiColorValue[2][2]), 1));
                        CPUTemp_PerKey_MultiColor2.Fill = gradientBrush;
                    }
                    else
                    {
                        // Outside the CPU-temperature view, only the first checked basic ball is
                        // handled.
                        foreach (CheckBox item_tag in WrapPanel_ColorSetting.Children.OfType<CheckBox>())
                        {
                            if (item_tag.IsChecked == true)
                            {
                                // In Music style the color and enable flag go into
                                // bAll_MusicColors[i] and bAll_MusicToggles[i], and Panel_Sync's
                                // current color is also set. IsChecked != false treats a null
                                // toggle as enabled. The ball is tinted with the 255/38 alpha
                                // rule.
                                if (Panel_Sync.listAllSyncStyle[Panel_Sync.CurrentStyleIndex] == EnumStyle.Music)
                                {
                                    int i = Convert.ToInt32(item_tag.Uid) - 1;
                                    Panel_Sync.CurrentColorR = BR;
                                    Panel_Sync.CurrentColorG = BG;
                                    Panel_Sync.CurrentColorB = BB;
                                    Panel_Sync.bAll_MusicColors[i][0] = BR;
                                    Panel_Sync.bAll_MusicColors[i][1] = BG;
                                    Panel_Sync.bAll_MusicColors[i][2] = BB;
                                    Panel_Sync.bAll_MusicToggles[i] = ToggleButton_PerKey_ColorEnable.IsChecked != false;
                                    item_tag.Background = new SolidColorBrush(Color.FromArgb((byte)(ToggleButton_PerKey_ColorEnable.IsChecked == true ? 255 : 38), BR, BG, BB));
                                    item_tag.IsChecked = false;
                                    break;
                                }

                                Convert.ToInt32(item_tag.Uid);
                                // For other sync styles only Panel_Sync's single current color
                                // changes, with no slot index. The ball is drawn opaque with the
                                // enabled style whatever the toggle says.
                                Panel_Sync.CurrentColorR = ColorPalette_PerKey.GetCurrentRGB[0];
                                Panel_Sync.CurrentColorG = ColorPalette_PerKey.GetCurrentRGB[1];
                                Panel_Sync.CurrentColorB = ColorPalette_PerKey.GetCurrentRGB[2];
                                item_tag.Background = new SolidColorBrush(Color.FromArgb(255, Panel_Sync.CurrentColorR, Panel_Sync.CurrentColorG, Panel_Sync.CurrentColorB));
                                item_tag.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
                                item_tag.IsChecked = false;
                                break;
                            }
                        }
                    }
                }
                else if (MainData.List_PartItem[MainData.main_window.CurrentPartIndex].Chipest[0] == EnumChipest.NUC126_MB800)
                {
                    // For the NUC126_MB800 chipset, the CPU-temperature view updates swatches,
                    // Array_CPUTempMultiColorValue_Catch and the two gradient bars as in all-sync
                    // mode. It then saves the colors and applies them.
                    if (Grid_CPUTemp != null && Grid_CPUTemp.Visibility == Visibility.Visible)
                    {
                        if (CurrentCPUTempMultiColorsIndex == 0)
                        {
                            NewButton_rdb0.Fill = new SolidColorBrush(Color.FromArgb(255, BR, BG, BB));
                        }
                        else if (CurrentCPUTempMultiColorsIndex == 1)
                        {
                            NewButton_rdb1.Fill = new SolidColorBrush(Color.FromArgb(255, BR, BG, BB));
                        }
                        else if (CurrentCPUTempMultiColorsIndex == 2)
                        {
                            NewButton_rdb2.Fill = new SolidColorBrush(Color.FromArgb(255, BR, BG, BB));
                        }

                        Array_CPUTempMultiColorValue_Catch[CurrentCPUTempMultiColorsIndex][0] = BR;
                        Array_CPUTempMultiColorValue_Catch[CurrentCPUTempMultiColorsIndex][1] = BG;
                        Array_CPUTempMultiColorValue_Catch[CurrentCPUTempMultiColorsIndex][2] = BB;

                        LinearGradientBrush gradientBrush = new LinearGradientBrush();
                        gradientBrush.StartPoint = new Point(0, 0);
                        gradientBrush.EndPoint = new Point(1, 0);
                        gradientBrush.GradientStops.Add(new GradientStop(Color.FromRgb(Array_CPUTempMultiColorValue_Catch[0][0], Array_CPUTempMultiColorValue_Catch[0][1], Array_CPUTempMultiColorValue_Catch[0][2]), 0));
                        gradientBrush.GradientStops.Add(new GradientStop(Color.FromRgb(Array_CPUTempMultiColorValue_Catch[1][0], Array_CPUTempMultiColorValue_Catch[1][1], Array_CPUTempMultiColorValue_Catch[1][2]), 1));
                        CPUTemp_PerKey_MultiColor1.Fill = gradientBrush;

                        gradientBrush = new LinearGradientBrush();
                        gradientBrush.StartPoint = new Point(0, 0);
                        gradientBrush.EndPoint = new Point(1, 0);
                        gradientBrush.GradientStops.Add(new GradientStop(Color.FromRgb(Array_CPUTempMultiColorValue_Catch[1][0], Array_CPUTempMultiColorValue_Catch[1][1], Array_CPUTempMultiColorValue_Catch[1][2]), 0));
                        gradientBrush.GradientStops.Add(new GradientStop(Color.FromRgb(Array_CPUTempMultiColorValue_Catch[2][0], Array_CPUTempMultiColorValue_Catch[2][1], Array_CPUTempMultiColorValue_Catch[2][2]), 1));
                        CPUTemp_PerKey_MultiColor2.Fill = gradientBrush;

                        // Serializes every row as R, G and B, each followed by a comma, trailing
                        // comma included. Rows {255,0,0}, {0,255,0}, {0,0,255} give
                        // "255,0,0,0,255,0,0,0,255,".
                        string MultiColors_String = "";
                        for (int j = 0; j < Array_CPUTempMultiColorValue_Catch.Length; j++)
                        {
                            MultiColors_String += Array_CPUTempMultiColorValue_Catch[j][0].ToString() + ",";
                            MultiColors_String += Array_CPUTempMultiColorValue_Catch[j][1].ToString() + ",";
                            MultiColors_String += Array_CPUTempMultiColorValue_Catch[j][2].ToString() + ",";
                        }
                        // Stored under key LED, value MultiColorsMB_CPUTemp, as a string.
                        MainData.SetRegKey("LED", "MultiColorsMB_CPUTemp", MultiColors_String, RegistryValueKind.String);
                        // Blocks the calling thread for 10 ms after the registry write, before the
                        // UI lock.
                        System.Threading.Thread.Sleep(10);

                        DataCenter.ML_LockUI();
                        // The target panel is chosen by the ShowName at CurrentPart_DeviceIndex.
                        // The chipset test above uses CurrentPartIndex. Two specific show names
                        // map to Panel_B921 and Panel_B944, and any other to Panel_MB_800.
                        if (MainData.List_PartItem[MainData.main_window.CurrentPart_DeviceIndex].ShowName == "MEG Vision X AI")
                        {
                            Panel_B921.Set_Device_Light();
                        }
                        else if (MainData.List_PartItem[MainData.main_window.CurrentPart_DeviceIndex].ShowName == "MPG Trident AS AI 2nd")
                        {
                            Panel_B944.Set_Device_Light();
                        }
                        else
                        {
                            Panel_MB_800.Set_Device_Light();
                        }
                    }
                    else if (MainData.List_PartItem[MainData.main_window.CurrentPart_DeviceIndex].ShowName == "MEG Vision X AI")
                    {
                        // Outside the CPU-temperature view the same two show names select their
                        // panels. CurrentMainDeviceName becomes the part's MainDevice, and the
                        // first checked basic ball writes CurrentStyleSetting.Color.
                        DataCenter.CurrentMainDeviceName = MainData.List_PartItem[MainData.main_window.CurrentPart_DeviceIndex].MainDevice;
                        foreach (CheckBox item_tag in WrapPanel_ColorSetting.Children.OfType<CheckBox>())
                        {
                            if (item_tag.IsChecked == true)
                            {
                                int i = Convert.ToInt32(item_tag.Uid) - 1;
                                DataCenter.CurrentStyleSetting.Color[i].ColorR = BR;
                                DataCenter.CurrentStyleSetting.Color[i].ColorG = BG;
                                DataCenter.CurrentStyleSetting.Color[i].ColorB = BB;
                                item_tag.IsChecked = false;
                                break;
                            }
                        }
                        DataCenter.ML_LockUI();
                        Panel_B921.Set_Device_Light();
                    }
                    else if (MainData.List_PartItem[MainData.main_window.CurrentPart_DeviceIndex].ShowName == "MPG Trident AS AI 2nd")
                    {
                        // The second show-name path repeats the write for Panel_B944.
                        DataCenter.CurrentMainDeviceName = MainData.List_PartItem[MainData.main_window.CurrentPart_DeviceIndex].MainDevice;
                        foreach (CheckBox item_tag in WrapPanel_ColorSetting.Children.OfType<CheckBox>())
                        {
                            if (item_tag.IsChecked == true)
                            {
                                int i = Convert.ToInt32(item_tag.Uid) - 1;
                                DataCenter.CurrentStyleSetting.Color[i].ColorR = BR;
                                DataCenter.CurrentStyleSetting.Color[i].ColorG = BG;
                                DataCenter.CurrentStyleSetting.Color[i].ColorB = BB;
                                item_tag.IsChecked = false;
                                break;
                            }
                        }
                        DataCenter.ML_LockUI();
                        Panel_B944.Set_Device_Light();
                    }
                    else
                    {
                        // For other boards, the device name is MainDevice and ShowName joined by
                        // "_": "X" and "Y" give "X_Y". The name passed to UpdateMBSelectAll is
                        // built the same way but from CurrentPartIndex instead of
                        // CurrentPart_DeviceIndex.
                        DataCenter.CurrentMainDeviceName = MainData.List_PartItem[MainData.main_window.CurrentPart_DeviceIndex].MainDevice + "_" + MainData.List_PartItem[MainData.main_window.CurrentPart_DeviceIndex].ShowName;
                        string MB_DeviceName = MainData.List_PartItem[CurrentPartIndex].MainDevice + "_" + MainData.List_PartItem[CurrentPartIndex].ShowName.ToString();
                        MainData.main_window.profileFunction.UpdateMBSelectAll(MB_DeviceName);

                        foreach (CheckBox item_tag in WrapPanel_ColorSetting.Children.OfType<CheckBox>())
                        {
                            if (item_tag.IsChecked == true)
                            {
                                int i = Convert.ToInt32(item_tag.Uid) - 1;
                                DataCenter.CurrentStyleSetting.Color[i].ColorR = BR;
                                DataCenter.CurrentStyleSetting.Color[i].ColorG = BG;
                                DataCenter.CurrentStyleSetting.Color[i].ColorB = BB;
                                // Unlike the two show-name paths, this one also stores the enable
                                // flag and tints the ball with the 255/38 alpha rule.
                                DataCenter.CurrentStyleSetting.Color[i].ToggleButton = ToggleButton_PerKey_ColorEnable.IsChecked.Value;
                                item_tag.Background = new SolidColorBrush(Color.FromArgb((byte)(ToggleButton_PerKey_ColorEnable.IsChecked == true ? 255 : 38), BR, BG, BB));
                                item_tag.IsChecked = false;
                                break;
                            }
                        }
                        DataCenter.ML_LockUI();
                        Panel_MB_800.Set_Device_Light();
                    }
                }
                else if (MainData.List_PartItem[MainData.main_window.CurrentPartIndex].Chipest[0] == EnumChipest.ITE10)
                {
                    // For ITE10 chipsets the color goes to the profile and to Panel_NV5000's
                    // working colors for the first checked ball, using a Tag-based slot index.
                    foreach (CheckBox item_tag in WrapPanel_ColorSetting.Children.OfType<CheckBox>())
                    {
                        if (item_tag.IsChecked == true)
                        {
                            int i = Convert.ToInt32(item_tag.Tag) - 1;
                            int styleDataIndex = -1;
                            int deviceDataIndex = -1;
                            // CurrentStyleIndex is narrowed to byte and widened back to int for
                            // the StyleIndex comparison. For values 0 to 255 this gives the same
                            // number.
                            byte style = (byte)MainData.main_window.CurrentStyleIndex;
                            string MainDevice_id = MainData.List_PartItem[MainData.main_window.CurrentPartIndex].MainDevice;

                            // -1 marks a missing entry. Device data is found by DeviceName equal
                            // to the part's MainDevice, then style data by StyleIndex. A null
                            // DeviceData list or a failed lookup skips the profile write.
                            if (profileFunction.profile.ProfileData[CurrentProfileIndex - 1].DeviceData != null)
                            {
                                deviceDataIndex = profileFunction.profile.ProfileData[CurrentProfileIndex - 1].DeviceData.FindIndex(x => x.DeviceName.Equals(MainDevice_id));
                            }
                            if (!deviceDataIndex.Equals(-1))
                            {
                                styleDataIndex = MainData.main_window.profileFunction.profile.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[deviceDataIndex].StyleData.FindIndex(x => x.StyleIndex.Equals((int)style));
                            }
                            if (!styleDataIndex.Equals(-1))
                            {
                                MainData.main_window.profileFunction.profile.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[deviceDataIndex].StyleData[styleDataIndex].Color[i].ColorR = BR;
                                MainData.main_window.profileFunction.profile.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[deviceDataIndex].StyleData[styleDataIndex].Color[i].ColorG = BG;
                                MainData.main_window.profileFunction.profile.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[deviceDataIndex].StyleData[styleDataIndex].Color[i].ColorB = BB;
                            }

                            // Panel_NV5000.gColorRGB[i] is updated even when the profile lookup
                            // failed, and gRgbMode is set false on every pick.
                            Panel_NV5000.gColorRGB[i].ColorR = BR;
                            Panel_NV5000.gColorRGB[i].ColorG = BG;
                            Panel_NV5000.gColorRGB[i].ColorB = BB;
                            Panel_NV5000.gRgbMode = false;

                            item_tag.Background = new SolidColorBrush(Color.FromArgb(255, BR, BG, BB));
                            item_tag.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
                            item_tag.IsChecked = false;
                            // Flips the two radio controls: RadioButton_ColorSetting_Checkbox1 is
                            // unchecked and TorvoLor is checked.
                            RadioButton_ColorSetting_Checkbox1.IsChecked = false;
                            TorvoLor.IsChecked = true;

                            // When the part's style at CurrentStyleIndex is ColorCycle,
                            // Grid_LightSpeed is collapsed after the pick.
                            if (MainData.List_PartItem[CurrentPartIndex].Style[CurrentStyleIndex] == EnumStyle.ColorCycle)
                            {
                                MainData.main_window.Grid_LightSpeed.Visibility = Visibility.Collapsed;
                            }
                            break;
                        }
                    }
                    // Lock and PreviewSetting run even if no ball was checked.
                    PerKey_UI_Lock();
                    Panel_NV5000.PreviewSetting();
                }
                else if (MainData.List_PartItem[MainData.main_window.CurrentPartIndex].ItemType == "T16")
                {
                    // T16 items repeat the ITE10 lookup and write, but target Panel_PSU and never
                    // touch Grid_LightSpeed.
                    foreach (CheckBox item_tag in WrapPanel_ColorSetting.Children.OfType<CheckBox>())
                    {
                        if (item_tag.IsChecked == true)
                        {
                            int i = Convert.ToInt32(item_tag.Tag) - 1;
                            int styleDataIndex = -1;
                            int deviceDataIndex = -1;
                            byte style = (byte)MainData.main_window.CurrentStyleIndex;
                            string MainDevice_id = MainData.List_PartItem[MainData.main_window.CurrentPartIndex].MainDevice;

                            if (profileFunction.profile.ProfileData[CurrentProfileIndex - 1].DeviceData != null)
                            {
                                deviceDataIndex = profileFunction.profile.ProfileData[CurrentProfileIndex - 1].DeviceData.FindIndex(x => x.DeviceName.Equals(MainDevice_id));
                            }
                            if (!deviceDataIndex.Equals(-1))
                            {
                                styleDataIndex = MainData.main_window.profileFunction.profile.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[deviceDataIndex].StyleData.FindIndex(x => x.StyleIndex.Equals((int)style));
                            }
                            if (!styleDataIndex.Equals(-1))
                            {
                                MainData.main_window.profileFunction.profile.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[deviceDataIndex].StyleData[styleDataIndex].Color[i].ColorR = BR;
                                MainData.main_window.profileFunction.profile.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[deviceDataIndex].StyleData[styleDataIndex].Color[i].ColorG = BG;
                                MainData.main_window.profileFunction.profile.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[deviceDataIndex].StyleData[styleDataIndex].Color[i].ColorB = BB;
                            }

                            Panel_PSU.gColorRGB[i].ColorR = BR;
                            Panel_PSU.gColorRGB[i].ColorG = BG;
                            Panel_PSU.gColorRGB[i].ColorB = BB;
                            Panel_PSU.gRgbMode = false;

                            item_tag.Background = new SolidColorBrush(Color.FromArgb(255, BR, BG, BB));
                            item_tag.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
                            item_tag.IsChecked = false;
                            RadioButton_ColorSetting_Checkbox1.IsChecked = false;
                            TorvoLor.IsChecked = true;
                            break;
                        }
                    }
                    PerKey_UI_Lock();
                    Panel_PSU.PreviewSetting();
                }
                else if (MainData.List_PartItem[MainData.main_window.CurrentPartIndex].MainDevice == Class_STRIKE_PRO_WIRELESS.DeviceID)
                {
                    // CurrentMainDeviceName is set before DataCenter.CurrentStyle is read, as in
                    // the other DataCenter-based branches.
                    DataCenter.CurrentMainDeviceName = MainData.List_PartItem[MainData.main_window.CurrentPartIndex].MainDevice;
                    if (DataCenter.CurrentStyle == EnumStyle.Customize)
                    {
                        // The Customize style writes Current_Cust_StyleItem.ColorBall_RGB at Uid
                        // minus one, with the enable flag and the 255/38 tint.
                        foreach (CheckBox item_tag in WrapPanel_ColorSetting_Advanced.Children.OfType<CheckBox>())
                        {
                            if (item_tag.IsChecked == true)
                            {
                                int i = Convert.ToInt32(item_tag.Uid) - 1;
                                item_tag.Background = new SolidColorBrush(Color.FromArgb((byte)(ToggleButton_PerKey_ColorEnable.IsChecked == true ? 255 : 38), BR, BG, BB));
                                item_tag.Style = TryFindResource(ToggleButton_PerKey_ColorEnable.IsChecked == true ? "Style_CheckBox_PerKey_ColorSetting_ColorBall" : "Style_CheckBox_PerKey_ColorSetting_ColorBall_Disable") as Style;
                                item_tag.IsChecked = false;
                                DataCenter.Current_Cust_StyleItem.ColorBall_RGB[i].ColorR = BR;
                                DataCenter.Current_Cust_StyleItem.ColorBall_RGB[i].ColorG = BG;
                                DataCenter.Current_Cust_StyleItem.ColorBall_RGB[i].ColorB = BB;
                                DataCenter.Current_Cust_StyleItem.ColorBall_RGB[i].ToggleButton = ToggleButton_PerKey_ColorEnable.IsChecked.Value;
                                break;
                            }
                        }
                        // Lock, sync and Set_Device_Light run only if a custom key is selected,
                        // and at most once.
                        for (int i = 0; i < DataCenter.CurrentList_Cust_KeySetting.Count; i++)
                        {
                            if (DataCenter.CurrentList_Cust_KeySetting[i].isKeySelected == true)
                            {
                                DataCenter.ML_LockUI();
                                Panel_STRIKE_PRO_WIRELESS.SyncSettingtoUI();
                                Panel_STRIKE_PRO_WIRELESS.Set_Device_Light();
                                break;
                            }
                        }
                    }
                    else
                    {
                        // Plain styles write CurrentStyleSetting.Color and always lock and send.
                        foreach (CheckBox item_tag in WrapPanel_ColorSetting.Children.OfType<CheckBox>())
                        {
                            if (item_tag.IsChecked == true)
                            {
                                int i = Convert.ToInt32(item_tag.Uid) - 1;
                                DataCenter.CurrentStyleSetting.Color[i].ColorR = BR;
                                DataCenter.CurrentStyleSetting.Color[i].ColorG = BG;
                                DataCenter.CurrentStyleSetting.Color[i].ColorB = BB;
                                item_tag.IsChecked = false;
                                break;
                            }
                        }
                        DataCenter.ML_LockUI();
                        Panel_STRIKE_PRO_WIRELESS.Set_Device_Light();
                    }
                }
                else if (MainData.List_PartItem[MainData.main_window.CurrentPartIndex].MainDevice == Class_STRIKE_700_WIRELESS_8K_HE.DeviceID)
                {
                    DataCenter.CurrentMainDeviceName = MainData.List_PartItem[MainData.main_window.CurrentPartIndex].MainDevice;
                    // ComboBox_Device index 1 writes
                    // Class_STRIKE_700_WIRELESS_8K_HE.CurrentStyle_Side.Color whatever
                    // DataCenter.CurrentStyle is. Other indexes use the usual custom/plain split.
                    if (ComboBox_Device.SelectedIndex == 1)
                    {
                        foreach (CheckBox item_tag in WrapPanel_ColorSetting.Children.OfType<CheckBox>())
                        {
                            if (item_tag.IsChecked == true)
                            {
                                int i = Convert.ToInt32(item_tag.Uid) - 1;
                                Class_STRIKE_700_WIRELESS_8K_HE.CurrentStyle_Side.Color[i].ColorR = BR;
                                Class_STRIKE_700_WIRELESS_8K_HE.CurrentStyle_Side.Color[i].ColorG = BG;
                                Class_STRIKE_700_WIRELESS_8K_HE.CurrentStyle_Side.Color[i].ColorB = BB;
                                item_tag.IsChecked = false;
                                break;
                            }
                        }
                        DataCenter.ML_LockUI();
                        Panel_STRIKE_700_WIRELESS_8K_HE.Set_Device_Light();
                    }
                    else if (DataCenter.CurrentStyle == EnumStyle.Customize)
                    {
                        foreach (CheckBox item_tag in WrapPanel_ColorSetting_Advanced.Children.OfType<CheckBox>())
                        {
                            if (item_tag.IsChecked == true)
                            {
                                int i = Convert.ToInt32(item_tag.Uid) - 1;
                                item_tag.Background = new SolidColorBrush(Color.FromArgb((byte)(ToggleButton_PerKey_ColorEnable.IsChecked == true ? 255 : 38), BR, BG, BB));
                                item_tag.Style = TryFindResource(ToggleButton_PerKey_ColorEnable.IsChecked == true ? "Style_CheckBox_PerKey_ColorSetting_ColorBall" : "Style_CheckBox_PerKey_ColorSetting_ColorBall_Disable") as Style;
                                item_tag.IsChecked = false;
                                DataCenter.Current_Cust_StyleItem.ColorBall_RGB[i].ColorR = BR;
                                DataCenter.Current_Cust_StyleItem.ColorBall_RGB[i].ColorG = BG;
                                DataCenter.Current_Cust_StyleItem.ColorBall_RGB[i].ColorB = BB;
                                DataCenter.Current_Cust_StyleItem.ColorBall_RGB[i].ToggleButton = ToggleButton_PerKey_ColorEnable.IsChecked.Value;
                                break;
                            }
                        }
                        // The custom path refreshes only when a key in CurrentList_Cust_KeySetting
                        // is selected.
                        for (int i = 0; i < DataCenter.CurrentList_Cust_KeySetting.Count; i++)
                        {
                            if (DataCenter.CurrentList_Cust_KeySetting[i].isKeySelected == true)
                            {
                                DataCenter.ML_LockUI();
                                Panel_STRIKE_700_WIRELESS_8K_HE.SyncSettingtoUI();
                                Panel_STRIKE_700_WIRELESS_8K_HE.Set_Device_Light();
                                break;
                            }
                        }
                    }
                    else
                    {
                        foreach (CheckBox item_tag in WrapPanel_ColorSetting.Children.OfType<CheckBox>())
                        {
                            if (item_tag.IsChecked == true)
                            {
                                int i = Convert.ToInt32(item_tag.Uid) - 1;
                                DataCenter.CurrentStyleSetting.Color[i].ColorR = BR;
                                DataCenter.CurrentStyleSetting.Color[i].ColorG = BG;
                                DataCenter.CurrentStyleSetting.Color[i].ColorB = BB;
                                item_tag.IsChecked = false;
                                break;
                            }
                        }
                        DataCenter.ML_LockUI();
                        Panel_STRIKE_700_WIRELESS_8K_HE.Set_Device_Light();
                    }
                }
                else if (MainData.List_PartItem[MainData.main_window.CurrentPartIndex].MainDevice == Class_VERSA_PRO_WIRELESS.DeviceID)
                {
                    // CurrentMainDeviceName comes from the class's DeviceID. Both style paths fall
                    // through to one shared lock and Set_Device_Light.
                    DataCenter.CurrentMainDeviceName = Class_VERSA_PRO_WIRELESS.DeviceID;
                    if (DataCenter.CurrentStyle == EnumStyle.Customize)
                    {
                        foreach (CheckBox item_tag in WrapPanel_ColorSetting_Advanced.Children.OfType<CheckBox>())
                        {
                            if (item_tag.IsChecked == true)
                            {
                                item_tag.Background = new SolidColorBrush(Color.FromArgb((byte)(ToggleButton_PerKey_ColorEnable.IsChecked == true ? 255 : 38), BR, BG, BB));
                                item_tag.Style = TryFindResource(ToggleButton_PerKey_ColorEnable.IsChecked == true ? "Style_CheckBox_PerKey_ColorSetting_ColorBall" : "Style_CheckBox_PerKey_ColorSetting_ColorBall_Disable") as Style;
                                item_tag.IsChecked = false;
                                int i = Convert.ToInt32(item_tag.Uid) - 1;
                                DataCenter.Current_ComboBox_Customized_StyleItem.ColorBall_RGB[i].ColorR = BR;
                                DataCenter.Current_ComboBox_Customized_StyleItem.ColorBall_RGB[i].ColorG = BG;
                                DataCenter.Current_ComboBox_Customized_StyleItem.ColorBall_RGB[i].ColorB = BB;
                                DataCenter.Current_ComboBox_Customized_StyleItem.ColorBall_RGB[i].ToggleButton = ToggleButton_PerKey_ColorEnable.IsChecked.Value;
                                // The sync runs inside the loop, so only when a ball was checked.
                                Panel_Mouse_VERSA_PRO_WIRELESS.SyncSettingtoUI();
                                break;
                            }
                        }
                    }
                    else
                    {
                        foreach (CheckBox item_tag in WrapPanel_ColorSetting.Children.OfType<CheckBox>())
                        {
                            if (item_tag.IsChecked == true)
                            {
                                int i = Convert.ToInt32(item_tag.Uid) - 1;
                                DataCenter.CurrentStyleSetting.Color[i].ColorR = BR;
                                DataCenter.CurrentStyleSetting.Color[i].ColorG = BG;
                                DataCenter.CurrentStyleSetting.Color[i].ColorB = BB;
                                item_tag.IsChecked = false;
                                break;
                            }
                        }
                    }
                    DataCenter.ML_LockUI();
                    Panel_Mouse_VERSA_PRO_WIRELESS.Set_Device_Light();
                }
                else if (MainData.List_PartItem[MainData.main_window.CurrentPartIndex].ItemType == "T17")
                {
                    // T17 items have only the plain path: write Color[i] for the first checked
                    // ball, lock, then apply to Panel_MouseDock.
                    DataCenter.CurrentMainDeviceName = MainData.List_PartItem[MainData.main_window.CurrentPartIndex].MainDevice;
                    foreach (CheckBox item_tag in WrapPanel_ColorSetting.Children.OfType<CheckBox>())
                    {
                        if (item_tag.IsChecked == true)
                        {
                            int i = Convert.ToInt32(item_tag.Uid) - 1;
                            DataCenter.CurrentStyleSetting.Color[i].ColorR = BR;
                            DataCenter.CurrentStyleSetting.Color[i].ColorG = BG;
                            DataCenter.CurrentStyleSetting.Color[i].ColorB = BB;
                            item_tag.IsChecked = false;
                            break;
                        }
                    }
                    DataCenter.ML_LockUI();
                    Panel_MouseDock.Set_Device_Light();
                }

                // The picked color is promoted to the front of Array_PerKey_ColorBlock, a
                // most-recent-first list in which null slots are unused. The array must have at
                // least one slot.
                byte[] i_BR = { BR, BG, BB };
                string PreKey_String = "";

                // Walks from the last slot to the first, skipping null slots. On a match at slot i
                // above 0, slots 0 to i-1 shift down one, overwriting the match. For [A,B,C] and
                // pick B this gives [A,A,C]. Reaching a non-null slot 0 without a match shifts
                // every slot down and drops the last: [A,B,C] with new D gives [A,A,B].
                for (int i = Array_PerKey_ColorBlock.Length - 1; i >= 0; i--)
                {
                    if (Array_PerKey_ColorBlock[i] != null)
                    {
                        if (Array_PerKey_ColorBlock[i][0].Equals(i_BR[0]) &&
                            Array_PerKey_ColorBlock[i][1].Equals(i_BR[1]) &&
                            Array_PerKey_ColorBlock[i][2].Equals(i_BR[2]))
                        {
                            // A match already in slot 0 needs no shift; slot 0 is rewritten below
                            // with an equal color.
                            if (i.Equals(0))
                            {
                                break;
                            }
                            else
                            {
                                for (int j = i; j > 0; j--)
                                {
                                    Array_PerKey_ColorBlock[j] = Array_PerKey_ColorBlock[j - 1];
                                }

                                break;
                            }
                        }
                        else
                        {
                            if (i.Equals(0))
                            {
                                for (int j = Array_PerKey_ColorBlock.Length - 1; j > 0; j--)
                                {
                                    Array_PerKey_ColorBlock[j] = Array_PerKey_ColorBlock[j - 1];
                                }
                            }
                        }
                    }
                }
                // Slot 0 always gets this fresh array, so [A,A,C] becomes [B,A,C] and [A,A,B]
                // becomes [D,A,B]. A null slot 0 is simply filled without any shift.
                Array_PerKey_ColorBlock[0] = i_BR;

                // Each non-null entry becomes "R,G,B|". Entries {10,20,30} and {1,2,3} give
                // "10,20,30|1,2,3|".
                for (int j = 0; j < Array_PerKey_ColorBlock.Length; j++)
                {
                    if (Array_PerKey_ColorBlock[j] != null)
                    {
                        String sTemp = String.Join(",", Array_PerKey_ColorBlock[j]) + "|";
                        PreKey_String += sTemp;
                    }
                }
                // Drops the final '|', giving "10,20,30|1,2,3". Slot 0 was just filled, so the
                // string is never empty at this point.
                PreKey_String = PreKey_String.Substring(0, PreKey_String.Length - 1);

                // The recent colors are saved under key LED, value PreKey_Recent_Colors.
                MainData.SetRegKey("LED", "PreKey_Recent_Colors", PreKey_String, RegistryValueKind.String);

                // Blocks the calling thread for 10 ms after the write before the handler returns.
                System.Threading.Thread.Sleep(10);
            }
        }
        #endregion ColorPalette_PerKey
    }
}
