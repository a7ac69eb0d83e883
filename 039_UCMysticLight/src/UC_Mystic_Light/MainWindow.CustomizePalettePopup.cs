/*
 * Handles a left-button release on the customize-palette popup. A release outside the color board
 * closes the popup, copies the customized favorite colors back, and applies the palette's current
 * RGB to the checked color ball of the current part. The second '|' field of CurrentPartTag picks
 * one of several device branches. Four branches write the color into per-profile zone style data
 * and then send LED data through Multimedia device objects. The M99Pro branch only updates
 * in-memory settings. The Liberator and monitor branches update led settings and the saved
 * profile, then publish the settings as JSON through registry keys.
 */
using System;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using Microsoft.Win32;
using System.Linq;

using System.Dynamic;

using System.Xml.Serialization;
using System.Runtime.Serialization.Json;

using System.Management;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UC_Mystic_Light.Animation_3rd;
using static UC_Mystic_Light.Class_GM51;

using CS_CommonAPI;
using UC_Mystic_Light;


using System.Windows.Media.TextFormatting;
using static UC_Mystic_Light.Multimedia;

namespace UC_Mystic_Light
{
    /// <summary>
    /// MainWindow.xaml 的互動邏輯
    /// </summary>

    public partial class MainWindow : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Runs on the grid's tunneling Preview event, so it sees every release inside the popup
        /// before child controls do. Releases over Border_Customize_ColorBoard are ignored, so the
        /// popup stays open while the user drags in the board. The shared state it reads is
        /// CurrentPartTag, CurrentProfileIndex, which is 1-based, CurrentStyleIndex,
        /// CurrentPartIndex, and the checked state of the CheckBoxes in WrapPanel_ColorSetting and
        /// WrapPanel_ColorSetting_Advanced.
        /// </summary>
        private void Grid_PopWindow_ColorPalette_Customize_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (!Border_Customize_ColorBoard.IsMouseOver)
            {
                // Closing comes first, so the popup hides even when the part tag matches no branch
                // and the handler returns early.
                Grid_PopWindow_ColorPalette_Customize.Visibility = Visibility.Collapsed;
                // The loop is bounded by the customize list's count, so listFavoriteColors must
                // have at least that many entries or the indexer throws. Each customized fill
                // becomes the visible favorite, and the customize swatch's highlight is reset to
                // the themed stroke at thickness 2.
                for (int i = 0; i < listFavoriteColors_Customize.Count; i++)
                {
                    listFavoriteColors[i].Fill = listFavoriteColors_Customize[i].Fill;
                    listFavoriteColors_Customize[i].Stroke = TryFindResource("ML_Main_MultiColor_Stroke") as SolidColorBrush;
                    listFavoriteColors_Customize[i].StrokeThickness = 2;
                }
                // -1 means no favorite swatch is selected after the popup closes.
                CurrentFavoriteColorsIndex = -1;
                // The channels are taken once, before the switch, so every branch applies the same
                // color.
                byte R = Customize_ColorPalette.GetCurrentRGB[0];
                byte G = Customize_ColorPalette.GetCurrentRGB[1];
                byte B = Customize_ColorPalette.GetCurrentRGB[2];

                // The tag must contain at least one '|', or indexing [1] throws
                // IndexOutOfRangeException. An unknown value reaches default, which returns
                // without calling PerKey_UI_Lock.
                switch (CurrentPartTag.Split('|')[1])
                {
                    // In this branch the unqualified List_Profile_Zone and ZoneItem are used,
                    // while the next three branches name their class explicitly. The four branches
                    // otherwise follow the same steps.
                    case "VID_0DB0&PID_0D51":
                        {
                            // CurrentProfileIndex is 1-based, so profile 1 maps to list index 0. p
                            // and s stay 0 if no ball is checked or no zone is selected, and the
                            // device calls below still run with zone 0 and style 0.
                            int profile_id = CurrentProfileIndex - 1;
                            int p = 0;
                            int s = 0;
                            bool isWrite = false;
                            // Only the Advanced panel is scanned in this branch.
                            foreach (System.Windows.Controls.CheckBox c in WrapPanel_ColorSetting_Advanced.Children.OfType<System.Windows.Controls.CheckBox>())
                            {
                                if (c.IsChecked == true)
                                {
                                    // The Tag is a 1-based ball number, so Tag "1" gives
                                    // ColorBall_RGB index 0.
                                    int ball_index = Convert.ToInt32(c.Tag) - 1;
                                    c.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, R, G, B));
                                    c.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
                                    // Unchecking removes the ball from the selection, so the next
                                    // scan of the panel does not apply a new color to it again.
                                    c.IsChecked = false;
                                    // Only the first zone with IsSelected set is updated. The
                                    // break below leaves p holding that zone's position and s
                                    // holding its selected style index.
                                    for (int i = 0; i < List_Profile_Zone[profile_id].Count; i++)
                                    {
                                        if (List_Profile_Zone[profile_id][i].IsSelected)
                                        {
                                            // Indexing with CurrentProfileIndex - 1 is the same as
                                            // profile_id, so re is the zone being updated. Its
                                            // StyleSelectedIndex chooses which style item's ball
                                            // changes.
                                            ZoneItem re = List_Profile_Zone[CurrentProfileIndex - 1][i];
                                            List_Profile_Zone[profile_id][i].List_StyleItem[re.StyleSelectedIndex].ColorBall_RGB[ball_index].R = R;
                                            List_Profile_Zone[profile_id][i].List_StyleItem[re.StyleSelectedIndex].ColorBall_RGB[ball_index].G = G;
                                            List_Profile_Zone[profile_id][i].List_StyleItem[re.StyleSelectedIndex].ColorBall_RGB[ball_index].B = B;

                                            p = i;
                                            s = re.StyleSelectedIndex;
                                            break;
                                        }
                                    }
                                    // Stops after the first checked ball, so one release applies
                                    // the color to a single ball even if several are checked.
                                    break;
                                }
                            }
                            // The panel is refreshed from the updated zone data before anything is
                            // sent to the device.
                            Panel_GM51_Customize.SyncSettingtoUI();
                            // Converts the zone's selected style index into the value the device
                            // calls expect. The result replaces s and is used only in the next
                            // call.
                            s = Multimedia.Device_GM51.CustomizeItemToStyle(s);
                            // The slot index packs three slots per profile: profile index 1 with
                            // zone 2 gives 1*3+2 = 5. The expression is cast to byte, so values
                            // above 255 wrap. isWrite is passed as false here.
                            Multimedia.Device_GM51.SetLED_Customize_Color_Data((byte)(profile_id * 3 + p), s, R, G, B, isWrite);
                            // The group data, the panel's effect and the SetIntoCustomize(false)
                            // call all sit between EnableRemoteControl and DisableRemoteControl.
                            // Reordering these calls changes which of them run inside that window.
                            Multimedia.Device_GM51.EnableRemoteControl();
                            // LED_Custom_Group is read at the same packed index as the slot byte,
                            // so the two always refer to the same profile and zone.
                            Multimedia.Device_GM51.SetLED_Customize_Data((byte)(profile_id * 3 + p), Multimedia.Device_GM51.LED_Custom_Group[profile_id * 3 + p]);
                            Panel_GM51_Customize.SetEffect();
                            Multimedia.Device_GM51.SetIntoCustomize(false);
                            Multimedia.Device_GM51.DisableRemoteControl();
                        }
                        break;
                    // Same steps as the first branch, using Class_GM51W's zone list together with
                    // Panel_GM51W_Customize and Device_GM51W.
                    case "VID_0DB0&PID_0D5B":
                        {
                            int profile_id = CurrentProfileIndex - 1;
                            int p = 0;
                            int s = 0;
                            bool isWrite = false;
                            foreach (System.Windows.Controls.CheckBox c in WrapPanel_ColorSetting_Advanced.Children.OfType<System.Windows.Controls.CheckBox>())
                            {
                                if (c.IsChecked == true)
                                {
                                    int ball_index = Convert.ToInt32(c.Tag) - 1;
                                    c.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, R, G, B));
                                    c.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
                                    c.IsChecked = false;
                                    for (int i = 0; i < Class_GM51W.List_Profile_Zone[profile_id].Count; i++)
                                    {
                                        if (Class_GM51W.List_Profile_Zone[profile_id][i].IsSelected)
                                        {
                                            Class_GM51W.ZoneItem re = Class_GM51W.List_Profile_Zone[CurrentProfileIndex - 1][i];
                                            Class_GM51W.List_Profile_Zone[profile_id][i].List_StyleItem[re.StyleSelectedIndex].ColorBall_RGB[ball_index].R = R;
                                            Class_GM51W.List_Profile_Zone[profile_id][i].List_StyleItem[re.StyleSelectedIndex].ColorBall_RGB[ball_index].G = G;
                                            Class_GM51W.List_Profile_Zone[profile_id][i].List_StyleItem[re.StyleSelectedIndex].ColorBall_RGB[ball_index].B = B;

                                            p = i;
                                            s = re.StyleSelectedIndex;
                                            break;
                                        }
                                    }
                                    break;
                                }
                            }
                            Panel_GM51W_Customize.SyncSettingtoUI();
                            s = Multimedia.Device_GM51W.CustomizeItemToStyle(s);
                            Multimedia.Device_GM51W.SetLED_Customize_Color_Data((byte)(profile_id * 3 + p), s, R, G, B, isWrite);
                            Multimedia.Device_GM51W.EnableRemoteControl();
                            Multimedia.Device_GM51W.SetLED_Customize_Data((byte)(profile_id * 3 + p), Multimedia.Device_GM51W.LED_Custom_Group[profile_id * 3 + p]);
                            Panel_GM51W_Customize.SetEffect();
                            Multimedia.Device_GM51W.SetIntoCustomize(false);
                            Multimedia.Device_GM51W.DisableRemoteControl();
                        }
                        break;
                    // Same steps, using Class_VERSA300Elite data together with its panel and
                    // device object.
                    case "VID_0DB0&PID_87CF":
                        {
                            int profile_id = CurrentProfileIndex - 1;
                            int p = 0;
                            int s = 0;
                            bool isWrite = false;
                            foreach (System.Windows.Controls.CheckBox c in WrapPanel_ColorSetting_Advanced.Children.OfType<System.Windows.Controls.CheckBox>())
                            {
                                if (c.IsChecked == true)
                                {
                                    int ball_index = Convert.ToInt32(c.Tag) - 1;
                                    c.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, R, G, B));
                                    c.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
                                    c.IsChecked = false;
                                    for (int i = 0; i < Class_VERSA300Elite.List_Profile_Zone[profile_id].Count; i++)
                                    {
                                        if (Class_VERSA300Elite.List_Profile_Zone[profile_id][i].IsSelected)
                                        {
                                            Class_VERSA300Elite.ZoneItem re = Class_VERSA300Elite.List_Profile_Zone[CurrentProfileIndex - 1][i];
                                            Class_VERSA300Elite.List_Profile_Zone[profile_id][i].List_StyleItem[re.StyleSelectedIndex].ColorBall_RGB[ball_index].R = R;
                                            Class_VERSA300Elite.List_Profile_Zone[profile_id][i].List_StyleItem[re.StyleSelectedIndex].ColorBall_RGB[ball_index].G = G;
                                            Class_VERSA300Elite.List_Profile_Zone[profile_id][i].List_StyleItem[re.StyleSelectedIndex].ColorBall_RGB[ball_index].B = B;

                                            p = i;
                                            s = re.StyleSelectedIndex;
                                            break;
                                        }
                                    }
                                    break;
                                }
                            }
                            Panel_VERSA300Elite_Customize.SyncSettingtoUI();
                            s = Multimedia.Device_VERSA300Elite.CustomizeItemToStyle(s);
                            Multimedia.Device_VERSA300Elite.SetLED_Customize_Color_Data((byte)(profile_id * 3 + p), s, R, G, B, isWrite);
                            Multimedia.Device_VERSA300Elite.EnableRemoteControl();
                            Multimedia.Device_VERSA300Elite.SetLED_Customize_Data((byte)(profile_id * 3 + p), Multimedia.Device_VERSA300Elite.LED_Custom_Group[profile_id * 3 + p]);
                            Panel_VERSA300Elite_Customize.SetEffect();
                            Multimedia.Device_VERSA300Elite.SetIntoCustomize(false);
                            Multimedia.Device_VERSA300Elite.DisableRemoteControl();
                        }
                        break;
                    // Same steps, using Class_VERSA_WIRELESS_MLG_EDITION data together with its
                    // panel and device object.
                    case "VID_0DB0&PID_BB4B":
                        {
                            int profile_id = CurrentProfileIndex - 1;
                            int p = 0;
                            int s = 0;
                            bool isWrite = false;
                            foreach (System.Windows.Controls.CheckBox c in WrapPanel_ColorSetting_Advanced.Children.OfType<System.Windows.Controls.CheckBox>())
                            {
                                if (c.IsChecked == true)
                                {
                                    int ball_index = Convert.ToInt32(c.Tag) - 1;
                                    c.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, R, G, B));
                                    c.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
                                    c.IsChecked = false;
                                    for (int i = 0; i < Class_VERSA_WIRELESS_MLG_EDITION.List_Profile_Zone[profile_id].Count; i++)
                                    {
                                        if (Class_VERSA_WIRELESS_MLG_EDITION.List_Profile_Zone[profile_id][i].IsSelected)
                                        {
                                            Class_VERSA_WIRELESS_MLG_EDITION.ZoneItem re = Class_VERSA_WIRELESS_MLG_EDITION.List_Profile_Zone[CurrentProfileIndex - 1][i];
                                            Class_VERSA_WIRELESS_MLG_EDITION.List_Profile_Zone[profile_id][i].List_StyleItem[re.StyleSelectedIndex].ColorBall_RGB[ball_index].R = R;
                                            Class_VERSA_WIRELESS_MLG_EDITION.List_Profile_Zone[profile_id][i].List_StyleItem[re.StyleSelectedIndex].ColorBall_RGB[ball_index].G = G;
                                            Class_VERSA_WIRELESS_MLG_EDITION.List_Profile_Zone[profile_id][i].List_StyleItem[re.StyleSelectedIndex].ColorBall_RGB[ball_index].B = B;

                                            p = i;
                                            s = re.StyleSelectedIndex;
                                            break;
                                        }
                                    }
                                    break;
                                }
                            }
                            Panel_VERSA_WIRELESS_MLG_EDITION_Customize.SyncSettingtoUI();
                            s = Multimedia.Device_VERSA_WIRELESS_MLG_EDITION.CustomizeItemToStyle(s);
                            Multimedia.Device_VERSA_WIRELESS_MLG_EDITION.SetLED_Customize_Color_Data((byte)(profile_id * 3 + p), s, R, G, B, isWrite);
                            Multimedia.Device_VERSA_WIRELESS_MLG_EDITION.EnableRemoteControl();
                            Multimedia.Device_VERSA_WIRELESS_MLG_EDITION.SetLED_Customize_Data((byte)(profile_id * 3 + p), Multimedia.Device_VERSA_WIRELESS_MLG_EDITION.LED_Custom_Group[profile_id * 3 + p]);
                            Panel_VERSA_WIRELESS_MLG_EDITION_Customize.SetEffect();
                            Multimedia.Device_VERSA_WIRELESS_MLG_EDITION.SetIntoCustomize(false);
                            Multimedia.Device_VERSA_WIRELESS_MLG_EDITION.DisableRemoteControl();
                        }
                        break;
                    // Unlike the branches above, this one touches no profile zone list and sends
                    // nothing to the device. It only changes the in-memory values on
                    // Device_M99Pro.
                    case "VID_04D9&PID_A31C":
                        {
                            foreach (System.Windows.Controls.CheckBox c in WrapPanel_ColorSetting_Advanced.Children.OfType<System.Windows.Controls.CheckBox>())
                            {
                                if (c.IsChecked == true)
                                {
                                    int ball_index = Convert.ToInt32(c.Tag) - 1;
                                    // Ball 1 (index 0) is the single color. Higher balls are
                                    // shifted down by one into rgbs: Tag "3" gives ball_index 2,
                                    // which updates rgbs[1].
                                    if (ball_index == 0)
                                    {//single

                                        Multimedia.Device_M99Pro.single.R = R;
                                        Multimedia.Device_M99Pro.single.G = G;
                                        Multimedia.Device_M99Pro.single.B = B;
                                    }
                                    else
                                    {
                                        Multimedia.Device_M99Pro.ledSetting.rgbs[ball_index-1].R = R;
                                        Multimedia.Device_M99Pro.ledSetting.rgbs[ball_index - 1].G = G;
                                        Multimedia.Device_M99Pro.ledSetting.rgbs[ball_index - 1].B = B;
                                    }

                                    c.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, R, G, B));
                                    c.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
                                    c.IsChecked = false;

                                    // Returns on the first checked ball, which also skips
                                    // PerKey_UI_Lock at the end of the handler.
                                    return;
                                }
                            }
                        }
                        // Reached when no ball is checked. This also returns before
                        // PerKey_UI_Lock.
                        return;
                    // Three tags share one branch and Device_Liberator. There are two passes: the
                    // basic WrapPanel_ColorSetting updates the led setting and the saved profile,
                    // then the Advanced panel updates the led setting and the zone list. If each
                    // panel has a checked ball, both passes apply the color.
                    case "VID_0DB0&PID_40C1":
                    case "VID_0DB0&PID_4C42":
                    case "VID_0DB0&PID_EA38":
                        {
                            int profile_id = CurrentProfileIndex - 1;
                            foreach (System.Windows.Controls.CheckBox c in WrapPanel_ColorSetting.Children.OfType<System.Windows.Controls.CheckBox>())
                            {
                                if (c.IsChecked == true)
                                {
                                    int ball_index = Convert.ToInt32(c.Tag) - 1;
                                    int group_index = -1;
                                    int profile_style_index = -1;
                                    // The current style index is narrowed to a byte, then widened
                                    // back to int for the StyleIndex comparison.
                                    byte style = (byte)MainData.main_window.CurrentStyleIndex;

                                    String MainDevice_id;

                                    // The device name in the profile is the part's MainDevice, an
                                    // underscore, and Device_Num - 1. With MainDevice "X" and
                                    // Device_Num 2, the name is "X_1".
                                    MainDevice_id = MainData.List_PartItem[MainData.main_window.CurrentPartIndex].MainDevice + '_' + (Multimedia.Device_Liberator.Device_Num - 1).ToString();
                                    // -1 means the current profile has no DeviceData entry with
                                    // that name, and the saved profile is then left unchanged.
                                    // There is no null check on DeviceData in this branch, unlike
                                    // the monitor branch.
                                    group_index = MainData.main_window.profileFunction.profile.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData.FindIndex(x => x.DeviceName.Equals(MainDevice_id));
                                    if (!group_index.Equals(-1))
                                    {
                                        // Looks for the style entry whose StyleIndex equals the
                                        // current style. -1 leaves the saved profile unchanged.
                                        profile_style_index = MainData.main_window.profileFunction.profile.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[group_index].StyleData.FindIndex(x => x.StyleIndex.Equals((int)style));
                                    }
                                    // Index 0 holds the single color. Both arms write the led
                                    // setting at the ball's own index, and the saved profile is
                                    // written only when both lookups succeeded.
                                    if (ball_index == 0)
                                    {//single
                                        Multimedia.Device_Liberator.ledSetting.ColorRGB[0].R = R;
                                        Multimedia.Device_Liberator.ledSetting.ColorRGB[0].G = G;
                                        Multimedia.Device_Liberator.ledSetting.ColorRGB[0].B = B;
                                        if (!profile_style_index.Equals(-1))
                                        {//add color to database
                                            MainData.main_window.profileFunction.profile.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[group_index].StyleData[profile_style_index].Color[0].ColorR = R;
                                            MainData.main_window.profileFunction.profile.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[group_index].StyleData[profile_style_index].Color[0].ColorG = G;
                                            MainData.main_window.profileFunction.profile.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[group_index].StyleData[profile_style_index].Color[0].ColorB = B;
                                        }
                                    }
                                    else
                                    {
                                        Multimedia.Device_Liberator.ledSetting.ColorRGB[ball_index].R = R;
                                        Multimedia.Device_Liberator.ledSetting.ColorRGB[ball_index].G = G;
                                        Multimedia.Device_Liberator.ledSetting.ColorRGB[ball_index].B = B;
                                        if (!profile_style_index.Equals(-1))
                                        {//add color to database
                                            MainData.main_window.profileFunction.profile.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[group_index].StyleData[profile_style_index].Color[ball_index].ColorR = R;
                                            MainData.main_window.profileFunction.profile.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[group_index].StyleData[profile_style_index].Color[ball_index].ColorG = G;
                                            MainData.main_window.profileFunction.profile.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[group_index].StyleData[profile_style_index].Color[ball_index].ColorB = B;
                                        }
                                    }
                                    c.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, R, G, B));
                                    c.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
                                    c.IsChecked = false;
                                    // Only the first checked ball in the basic panel is handled.
                                    break;
                                }
                            }

                            // The second pass uses the Advanced panel and the same ColorRGB
                            // indexing as the first pass. It also writes the ball into the first
                            // selected zone's current style item, mirroring the earlier branches.
                            foreach (System.Windows.Controls.CheckBox c in WrapPanel_ColorSetting_Advanced.Children.OfType<System.Windows.Controls.CheckBox>())
                            {
                                if (c.IsChecked == true)
                                {
                                    int ball_index = Convert.ToInt32(c.Tag) - 1;
                                    if (ball_index == 0)
                                    {//single
                                        Multimedia.Device_Liberator.ledSetting.ColorRGB[ball_index].R = R;
                                        Multimedia.Device_Liberator.ledSetting.ColorRGB[ball_index].G = G;
                                        Multimedia.Device_Liberator.ledSetting.ColorRGB[ball_index].B = B;
                                    }
                                    else
                                    {
                                        Multimedia.Device_Liberator.ledSetting.ColorRGB[ball_index].R = R;
                                        Multimedia.Device_Liberator.ledSetting.ColorRGB[ball_index].G = G;
                                        Multimedia.Device_Liberator.ledSetting.ColorRGB[ball_index].B = B;
                                    }

                                    // Only the first selected zone in the current profile is
                                    // updated. With no selected zone, only the led setting
                                    // changes.
                                    for (int i = 0; i < Class_Liberator.List_Profile_Zone[profile_id].Count; i++)
                                    {
                                        if (Class_Liberator.List_Profile_Zone[profile_id][i].IsSelected)
                                        {
                                            Class_Liberator.ZoneItem re = Class_Liberator.List_Profile_Zone[CurrentProfileIndex - 1][i];
                                            Class_Liberator.List_Profile_Zone[profile_id][i].List_StyleItem[re.StyleSelectedIndex].ColorBall_RGB[ball_index].R = R;
                                            Class_Liberator.List_Profile_Zone[profile_id][i].List_StyleItem[re.StyleSelectedIndex].ColorBall_RGB[ball_index].G = G;
                                            Class_Liberator.List_Profile_Zone[profile_id][i].List_StyleItem[re.StyleSelectedIndex].ColorBall_RGB[ball_index].B = B;
                                            break;
                                        }
                                    }

                                    c.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, R, G, B));
                                    c.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
                                    c.IsChecked = false;
                                    // The panel is refreshed only when an Advanced ball was
                                    // applied.
                                    Panel_Liberator.SyncSettingtoUI();//UI refresh
                                    break;
                                }
                            }

                            // The whole ledSetting is serialized, including colors from either
                            // pass. It runs even when no ball was checked, so the current settings
                            // are republished anyway.
                            String ledSettingData = CS_CommonAPI.EX_JSON.JSONSerializer<Class_Liberator.LedSettingData>(Multimedia.Device_Liberator.ledSetting);

                            // ML_CMD is emptied first and ML_DATA is written before the preview
                            // command. The new command value therefore appears only after the JSON
                            // it goes with is in place.
                            MainData.SetRegKey("LED", "ML_CMD", "", RegistryValueKind.String);

                            Thread.Sleep(10);//add delay to fix message lost issue
                            MainData.SetRegKey("LED", "ML_DATA", ledSettingData, RegistryValueKind.String);
                            // The same command text is written for all three tags of this branch.
                            MainData.SetRegKey("LED", "ML_CMD", "PreviewEffect_VID_0DB0&PID_40C1", RegistryValueKind.String);

                        }
                        break;
                    // This branch scans only the basic WrapPanel_ColorSetting, and has no
                    // single-color special case: every ball index maps straight to ColorRGB and to
                    // the profile's Color list.
                    case "VID_1462&PID_3FA4":
                        {
                            foreach (System.Windows.Controls.CheckBox c in WrapPanel_ColorSetting.Children.OfType<System.Windows.Controls.CheckBox>())
                            {
                                if (c.IsChecked == true)
                                {
                                    int ball_index = Convert.ToInt32(c.Tag) - 1;
                                    int group_index = -1;
                                    int profile_style_index = -1;
                                    String mag_Mode_index = "";
                                    // Finds the first part whose MainDevice matches this tag. The
                                    // current part's distance from it selects the registry key:
                                    // CurrentPartIndex 5 with temp 3 reads "MAG_ModelIndex2".
                                    var temp = MainData.List_PartItem.FindIndex(x => x.MainDevice == "VID_1462&PID_3FA4");
                                    if (temp > -1)
                                    {
                                        mag_Mode_index = MainData.GetRegKey("LED", "MAG_ModelIndex" + (MainData.main_window.CurrentPartIndex - temp).ToString());
                                    }
                                    // 53 is used when no matching part exists or the registry
                                    // value is empty. A value that is not numeric makes
                                    // Convert.ToInt32 throw FormatException.
                                    int mag_Mode = 53;
                                    if (mag_Mode_index != "")
                                    {
                                        mag_Mode = Convert.ToInt32(mag_Mode_index);
                                    }
                                    byte style = (byte)MainData.main_window.CurrentStyleIndex;

                                    String MainDevice_id;

                                    MainDevice_id = MainData.List_PartItem[MainData.main_window.CurrentPartIndex].MainDevice;
                                    MainDevice_id = MainData.List_PartItem[MainData.main_window.CurrentPartIndex].MainDevice + '_' + mag_Mode.ToString();
                                    // A null DeviceData is treated like a missing device, so the
                                    // saved profile is left unchanged instead of FindIndex being
                                    // called on null.
                                    if (profileFunction.profile.ProfileData[CurrentProfileIndex - 1].DeviceData == null)
                                    {
                                        group_index = -1;
                                    }
                                    else
                                    {
                                        // The profile name here is MainDevice, an underscore, and
                                        // the model index, for example "…_53" by default.
                                        group_index = profileFunction.profile.ProfileData[CurrentProfileIndex - 1].DeviceData.FindIndex(x => x.DeviceName.Equals(MainDevice_id));
                                    }
                                    if (!group_index.Equals(-1))
                                    {
                                        profile_style_index = MainData.main_window.profileFunction.profile.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[group_index].StyleData.FindIndex(x => x.StyleIndex.Equals((int)style));
                                    }
                                    // The profile color is written only when both the device entry
                                    // and the style entry were found. The led setting below is
                                    // updated either way.
                                    if (!profile_style_index.Equals(-1))
                                    {//add color to database
                                        MainData.main_window.profileFunction.profile.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[group_index].StyleData[profile_style_index].Color[ball_index].ColorR = R;
                                        MainData.main_window.profileFunction.profile.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[group_index].StyleData[profile_style_index].Color[ball_index].ColorG = G;
                                        MainData.main_window.profileFunction.profile.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[group_index].StyleData[profile_style_index].Color[ball_index].ColorB = B;
                                    }

                                    Multimedia.Device_Monitor.ledSetting.ColorRGB[ball_index].R = R;
                                    Multimedia.Device_Monitor.ledSetting.ColorRGB[ball_index].G = G;
                                    Multimedia.Device_Monitor.ledSetting.ColorRGB[ball_index].B = B;

                                    c.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, R, G, B));
                                    c.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
                                    c.IsChecked = false;
                                    // Only the first checked ball is handled.
                                    break;
                                }
                            }

                            // Publishes Device_Monitor's settings with the same clear, wait, data,
                            // command order as the Liberator branch. It runs even if no ball was
                            // checked.
                            String ledSettingData = CS_CommonAPI.EX_JSON.JSONSerializer<Class_Monitor.LedSettingData>(Multimedia.Device_Monitor.ledSetting);

                            MainData.SetRegKey("LED", "ML_CMD", "", RegistryValueKind.String);

                            Thread.Sleep(10);//add delay to fix message lost issue
                            MainData.SetRegKey("LED", "ML_DATA", ledSettingData, RegistryValueKind.String);
                            MainData.SetRegKey("LED", "ML_CMD", "PreviewEffect_VID_1462&PID_3FA4", RegistryValueKind.String);

                        }
                        break;
                    // Unrecognized tags return before PerKey_UI_Lock, after the popup has already
                    // closed and the favorite colors have been copied.
                    default:
                        return;
                }

                // Reached only by the branches that end in break, that is every case except the
                // M99Pro one and default.
                PerKey_UI_Lock();
            }
        }

        private void Grid_PopWindow_SingleColors_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
        }
    }
}
