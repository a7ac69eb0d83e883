/*
 * Handles the Checked event of the color-mode radio buttons. It turns the sender's Uid into an
 * RGBMode flag (true when the Uid is 0) and its Tag into a visual treatment for the color-ball
 * check boxes, for whichever lighting part is selected. In all-sync mode only Panel_Sync's flag
 * changes. Otherwise a switch on the part's MainDevice string writes the flag into that device
 * family's profile store, DataCenter's current style setting or a device object. An if/else-if
 * chain on chip, item type or ShowName then handles further part types, so one part can be handled
 * by both stages. Hardware updates run only when the sender has focus, and most of those paths
 * finish by locking the UI.
 */
#pragma warning disable 1591

using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Microsoft.Win32;
using CS_CommonAPI;

namespace UC_Mystic_Light {
    
    
    /// <summary>
    /// MainWindow
    /// </summary>
    public partial class MainWindow : System.Windows.Controls.UserControl, System.Windows.Markup.IComponentConnector {

        /// <summary>
        /// Both mode buttons share this handler and identify themselves by Uid and Tag. A Uid that
        /// parses as 0 yields RGBMode true and any other number yields false, while Tag 0 or 1
        /// picks how the color balls are drawn. The Uid must parse as an integer or Convert.ToInt32
        /// throws. Paths that send to the device do so only when the sender has focus, so a button
        /// checked while another control holds focus changes stored settings and visuals but sends
        /// nothing.
        /// </summary>
        private void RadioButton_ColorSetting_Checkbox_Checked(object sender, System.Windows.RoutedEventArgs e)
        {
            //全設定用
            if (bAllSyncSwitchChecked)
                Panel_Sync.bAll_MusicRainbow = Convert.ToInt32((sender as RadioButton).Uid) == 0 ? true : false;

            // -1 marks that no part is selected. Returning here keeps the List_PartItem lookups
            // below from indexing with -1, which a List indexer rejects with an exception.
            switch (CurrentPartIndex)
            {
                case -1:
                    return;
                default:
                    break;
            }

            //2016/12/9 全設定多勾選支援
            if (bAllSyncSwitchChecked)
                return;

            // With sync mode excluded above, everything from here on applies the choice to the
            // single selected part only.
            if (!bAllSyncSwitchChecked) //此處為目前選取之裝置類別 3組別;無字串作區分;0/1傳回模式不同顏色
            {
                // MainDevice is an identifier string matched exactly against each case. An
                // identifier outside these cases falls to default, and only the chain after the
                // switch can still act on it.
                string DeviceID = MainData.List_PartItem[CurrentPartIndex].MainDevice;
                // Identifiers listed together as case labels share one handling path.
                switch (DeviceID)
                {
                    // This identifier keeps its mode in the per-key profile store, indexed by
                    // part, profile and selected style.
                    case "VID_1462&PID_1565": //p25 2021
                        // The index is looked up again by identifier instead of taken from
                        // CurrentPartIndex. FindIndex returns the first part with this identifier,
                        // so if two parts shared it, the first one's entry would change. The same
                        // index then addresses DeviceData, which therefore has to be ordered like
                        // List_PartItem.
                        int idx = MainData.List_PartItem.FindIndex(x => x.MainDevice == "VID_1462&PID_1565");
                        // CurrentProfileIndex is 1-based: profile 1 maps to ProfileData[0], so it
                        // must be at least 1 here. StyleSelectIndex picks which of the device's
                        // StyleData entries is the current one.
                        int sub_idex = Class_PerKey.List_Profile_PerKey.ProfileData[CurrentProfileIndex - 1].DeviceData[idx].StyleSelectIndex;
                        // Only the currently selected style entry changes; other styles keep their
                        // own RGBMode.
                        Class_PerKey.List_Profile_PerKey.ProfileData[CurrentProfileIndex - 1].DeviceData[idx].StyleData[sub_idex].RGBMode = Convert.ToInt32((sender as RadioButton).Uid) == 0 ? true : false;

                        // The stored RGBMode above is kept either way; only the write to the
                        // device depends on focus.
                        if ((sender as RadioButton).IsFocused)
                        {
                            PerKey_UI_Lock();
                            Panel_PerKey.PerKey_SetEffect();
                        }
                        break;

                    // These two identifiers share the 4-zone panel. There the mode is kept per
                    // basic style in window fields instead of in profile data.
                    case "VID_1462&PID_1601": //GP9 2020
                    case "VID_0DB0&PID_1602": //GP27 2022
                        // This case writes RGBMode into no profile. It records the choice for the
                        // active basic style and restyles the color balls, based on whichever
                        // basic-style radio button in the 4-zone panel is checked.
                        var buttons = Panel_4Zone.wrapPanel_PerKey_Basic.Children.OfType<RadioButton>();
                        // Only the first checked radio counts, because the break at the end of
                        // this block stops the search. If none is checked, no index or ball
                        // changes, but the effect below is still sent when the sender is focused.
                        foreach (var radio in buttons)
                        {
                            if (radio.IsChecked == true)
                            {
                                // Tag, not Uid, selects the branch here. Tag 0 stores 0 for the
                                // active style and dims the balls; Tag 1 stores 1 and restores
                                // them. Any other Tag changes nothing.
                                switch (Convert.ToInt32((sender as RadioButton).Tag)) //取得Tag編號
                                {
                                    case 0:
                                        // The radio's Name decides which of the four per-style
                                        // index fields receives 0, so each basic style remembers
                                        // its own mode. A radio with any other name updates no
                                        // field, but the balls are still dimmed.
                                        switch (radio.Name)
                                        {
                                            case "RadioButton_PerKey_Basic_Steady":
                                                PerKey_ColorSetting_RadioButton_CurrentIndex_Steady = 0;
                                                break;
                                            case "RadioButton_PerKey_Basic_Breath":
                                                PerKey_ColorSetting_RadioButton_CurrentIndex_Breath = 0;
                                                break;
                                            case "RadioButton_PerKey_Basic_ColorCycle":
                                                PerKey_ColorSetting_RadioButton_CurrentIndex_ColorCycle = 0;
                                                break;
                                            case "RadioButton_PerKey_Basic_Wave":
                                                PerKey_ColorSetting_RadioButton_CurrentIndex_Wave = 0;
                                                break;
                                            default:
                                                break;
                                        }

                                        // Dimming keeps each ball's R, G and B and only lowers
                                        // alpha to 51, one fifth of 255. For example, a ball at
                                        // (200, 30, 30) becomes ARGB (51, 200, 30, 30). Every
                                        // CheckBox here needs a SolidColorBrush background,
                                        // otherwise reading .Color through the null 'as' result
                                        // throws.
                                        foreach (var item in WrapPanel_ColorSetting.Children.OfType<CheckBox>())
                                        {
                                            Color color = (item.Background as SolidColorBrush).Color;
                                            item.Background = new SolidColorBrush(Color.FromArgb(51, color.R, color.G, color.B));
                                            // TryFindResource returns null when the key isn't
                                            // found, which would leave the ball with no explicit
                                            // style.
                                            item.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall_Disable") as Style;
                                        }
                                        break;
                                    case 1:
                                        switch (radio.Name)
                                        {
                                            case "RadioButton_PerKey_Basic_Steady":
                                                PerKey_ColorSetting_RadioButton_CurrentIndex_Steady = 1;
                                                break;
                                            case "RadioButton_PerKey_Basic_Breath":
                                                PerKey_ColorSetting_RadioButton_CurrentIndex_Breath = 1;
                                                break;
                                            case "RadioButton_PerKey_Basic_ColorCycle":
                                                PerKey_ColorSetting_RadioButton_CurrentIndex_ColorCycle = 1;
                                                break;
                                            case "RadioButton_PerKey_Basic_Wave":
                                                PerKey_ColorSetting_RadioButton_CurrentIndex_Wave = 1;
                                                break;
                                            default:
                                                break;
                                        }

                                        // Restoring sets alpha back to 255 with the same channels,
                                        // so (51, 200, 30, 30) becomes (255, 200, 30, 30). Because
                                        // only alpha is touched, repeated dimming and restoring
                                        // never shifts the color itself.
                                        foreach (var item in WrapPanel_ColorSetting.Children.OfType<CheckBox>())
                                        {
                                            Color color = (item.Background as SolidColorBrush).Color;
                                            item.Background = new SolidColorBrush(Color.FromArgb(255, color.R, color.G, color.B));
                                            item.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
                                        }
                                        break;
                                    default:
                                        break;
                                }
                                // Ends the radio scan after the first checked one, so only one
                                // style's index field is set per event.
                                break;
                            }
                        }

                        // Here the effect is sent first and the UI is locked afterwards, the
                        // reverse of the per-key case above.
                        if ((sender as RadioButton).IsFocused)
                        {
                            Panel_4Zone.PerKey_SetEffect();
                            PerKey_UI_Lock();
                        }
                        break;
                    // Four identifiers that write through DataCenter and send through the 4-zone
                    // V2 panel.
                    case "VID_0DB0&PID_1604": //GP31
                    case "VID_0DB0&PID_1606": //GP34
                    case "VID_0DB0&PID_1608": //GP35
                    case "VID_0DB0&PID_2633": //GP333             //20230713 add             
                        // DataCenter holds the current device name and current style setting as
                        // shared state. The name is refreshed from the selected part before the
                        // mode is written into CurrentStyleSetting.
                        DataCenter.CurrentMainDeviceName = MainData.List_PartItem[CurrentPartIndex].MainDevice;
                        // This handler doesn't choose which style CurrentStyleSetting refers to.
                        // It relies on that being set before the event fires.
                        DataCenter.CurrentStyleSetting.RGBMode = Convert.ToInt32((sender as RadioButton).Uid) == 0 ? true : false;

                        if ((sender as RadioButton).IsFocused)
                        {
                            // ML_LockUI comes before Set_Device_Light, the order every
                            // DataCenter-based path in this handler uses.
                            DataCenter.ML_LockUI();
                            Panel_4Zone_V2.Set_Device_Light();
                        }
                        break;
                    // These identifiers keep the mode in the 24-zone profile store.
                    case "VID_1462&PID_1603": //GP28
                    case "VID_0DB0&PID_1607": //GP29
                        // The checked radio itself isn't read. The scan only makes the RGBMode
                        // write depend on at least one basic-style radio in the 24-zone panel
                        // being checked.
                        var buttons2 = Panel_24Zone.wrapPanel_PerKey_Basic.Children.OfType<RadioButton>();
                        foreach (var radio in buttons2)
                        {
                            if (radio.IsChecked == true)
                            {
                                // Unlike the per-key case, CurrentPartIndex indexes DeviceData
                                // directly, so the 24-zone store's DeviceData must be ordered like
                                // List_PartItem.
                                int CurrentStyle = Class_24Zone.List_Profile_24Zone[CurrentProfileIndex - 1].DeviceData[CurrentPartIndex].StyleSelectIndex;
                                Class_24Zone.List_Profile_24Zone[CurrentProfileIndex - 1].DeviceData[CurrentPartIndex].StyleData[CurrentStyle].RGBMode = Convert.ToInt32((sender as RadioButton).Uid) == 0 ? true : false;
                                break;
                            }
                        }

                        // The device write is sent only on focus, after the lock, while the stored
                        // mode above is kept regardless.
                        if ((sender as RadioButton).IsFocused)
                        {
                            PerKey_UI_Lock();
                            Panel_24Zone.Device_SetEffect();
                        }
                        break;
                    // Same DataCenter pattern as above, sent through the 25-zone panel.
                    case "VID_0DB0&PID_1801": //GP337
                    case "VID_0DB0&PID_2654": //GP36
                        DataCenter.CurrentMainDeviceName = MainData.List_PartItem[CurrentPartIndex].MainDevice;
                        DataCenter.CurrentStyleSetting.RGBMode = Convert.ToInt32((sender as RadioButton).Uid) == 0 ? true : false;
                        if ((sender as RadioButton).IsFocused)
                        {
                            DataCenter.ML_LockUI();
                            Panel_25Zone.Set_Device_Light();
                        }
                        break;
                    // Same DataCenter pattern, sent through the 26-zone panel.
                    case "VID_0DB0&PID_1605": //GP33
                        DataCenter.CurrentMainDeviceName = MainData.List_PartItem[CurrentPartIndex].MainDevice;
                        DataCenter.CurrentStyleSetting.RGBMode = Convert.ToInt32((sender as RadioButton).Uid) == 0 ? true : false;

                        if ((sender as RadioButton).IsFocused)
                        {
                            DataCenter.ML_LockUI();
                            Panel_26Zone.Set_Device_Light();//限制同步設置功能                            
                        }
                        break;
                    // Same DataCenter pattern, sent through Panel_STRIKE_PRO_WIRELESS.
                    case "VID_0DB0&PID_B231": //P399/P401 20240619 add
                    case "VID_0DB0&PID_1620": //P398/P8530 20230713 add
                        DataCenter.CurrentMainDeviceName = MainData.List_PartItem[CurrentPartIndex].MainDevice;
                        DataCenter.CurrentStyleSetting.RGBMode = Convert.ToInt32((sender as RadioButton).Uid) == 0 ? true : false;

                        if ((sender as RadioButton).IsFocused)
                        {
                            DataCenter.ML_LockUI();
                            Panel_STRIKE_PRO_WIRELESS.Set_Device_Light();
                        }
                        break;
                    // These identifiers have a second style target, chosen by ComboBox_Device.
                    case "VID_0DB0&PID_32C0": //P338/P357                                            
                    case "VID_0DB0&PID_8E9A": //P363/P8556                        //20230713 add, P8556 略過P8530 > Layout = true                    
                        DataCenter.CurrentMainDeviceName = MainData.List_PartItem[CurrentPartIndex].MainDevice;
                        // Combo-box index 1 routes the mode to the side style held by the device
                        // class. Any other selection, including -1 for none, writes DataCenter's
                        // current style setting.
                        if (ComboBox_Device.SelectedIndex == 1)
                        {
                            Class_STRIKE_700_WIRELESS_8K_HE.CurrentStyle_Side.RGBMode = Convert.ToInt32((sender as RadioButton).Uid) == 0 ? true : false;
                        }
                        else
                        {
                            DataCenter.CurrentStyleSetting.RGBMode = Convert.ToInt32((sender as RadioButton).Uid) == 0 ? true : false;
                        }

                        if ((sender as RadioButton).IsFocused)
                        {
                            DataCenter.ML_LockUI();
                            Panel_STRIKE_700_WIRELESS_8K_HE.Set_Device_Light();
                        }
                        break;
                    // The next four cases share one shape. Each restyles the advanced color balls
                    // by Tag and stores the toggle in the first selected zone's current style
                    // item. When focused, it writes that zone's RGB and customize data straight to
                    // the device object, then locks the UI.
                    case "VID_0DB0&PID_0D51": //VERSA S MORR 2022                        
                        {
                            // IsDisableMode is what gets stored in the zone's first color ball and
                            // sent to the device. It is set true inside the loop, so Tag 0 with no
                            // CheckBox in the advanced panel leaves it false.
                            bool IsDisableMode = false;
                            switch (Convert.ToInt32((sender as RadioButton).Tag)) //取得Tag編號
                            {
                                case 0:
                                    // This case restyles WrapPanel_ColorSetting_Advanced, not the
                                    // basic color panel the 4-zone case uses.
                                    foreach (var item in WrapPanel_ColorSetting_Advanced.Children.OfType<CheckBox>())
                                    {
                                        Color color = (item.Background as SolidColorBrush).Color;
                                        item.Background = new SolidColorBrush(Color.FromArgb(51, color.R, color.G, color.B));
                                        item.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall_Disable") as Style;

                                        IsDisableMode = true;
                                    }
                                    break;
                                case 1:
                                    foreach (var item in WrapPanel_ColorSetting_Advanced.Children.OfType<CheckBox>())
                                    {
                                        Color color = (item.Background as SolidColorBrush).Color;
                                        item.Background = new SolidColorBrush(Color.FromArgb(255, color.R, color.G, color.B));
                                        item.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
                                    }
                                    break;
                                default:
                                    break;
                            }

                            // SelectItem turns the 1-based profile number into a list index;
                            // profile 3 gives 2.
                            int SelectItem = CurrentProfileIndex - 1;
                            // Both stay 0 when no zone is selected. The device writes below then
                            // target zone 0 with style item 0, even though no zone's ToggleButton
                            // was updated.
                            int IndexZone = 0;
                            int SelectedIndex = 0;

                            // Takes the first selected zone of this profile; the break leaves any
                            // later selected zones as they were.
                            for (var i = 0; i < Class_GM51.List_Profile_Zone[SelectItem].Count; i++)
                            {
                                if (Class_GM51.List_Profile_Zone[SelectItem][i].IsSelected == true)
                                {
                                    Class_GM51.ZoneItem zoneItem = Class_GM51.List_Profile_Zone[CurrentProfileIndex - 1][i];
                                    IndexZone = i;
                                    SelectedIndex = zoneItem.StyleSelectedIndex;
                                    // Only ColorBall_RGB[0] of the zone's current style item
                                    // carries the toggle.
                                    zoneItem.List_StyleItem[SelectedIndex].ColorBall_RGB[0].ToggleButton = IsDisableMode;
                                    break;
                                }
                            }

                            // Everything inside goes straight to the device object, so none of it
                            // happens when the sender isn't focused.
                            if ((sender as RadioButton).IsFocused)
                            {
                                // SelectedIndex is replaced by the style value that
                                // CustomizeItemToStyle maps it to. The zone's own
                                // StyleSelectedIndex is not changed.
                                SelectedIndex = Multimedia.Device_GM51.CustomizeItemToStyle(SelectedIndex);
                                // Each profile owns three consecutive zone slots: slot = profile
                                // index × 3 + zone. Profile 2 (SelectItem 1) with zone 2 gives 1 ×
                                // 3 + 2 = 5. The sum is cast to byte, so values above 255 would
                                // wrap.
                                Multimedia.Device_GM51.SetLED_Customize_RGB_Data((byte)(SelectItem * 3 + IndexZone), SelectedIndex, IsDisableMode);
                                // The RGB data is set before remote control is enabled. The
                                // customize group data, the panel effect and
                                // SetIntoCustomize(false) all follow inside the enable/disable
                                // pair, and remote control is turned off before the UI is locked.
                                Multimedia.Device_GM51.EnableRemoteControl();
                                // LED_Custom_Group is indexed by the same slot number, so it needs
                                // an entry for every slot that a profile and zone can produce.
                                Multimedia.Device_GM51.SetLED_Customize_Data((byte)(SelectItem * 3 + IndexZone), Multimedia.Device_GM51.LED_Custom_Group[SelectItem * 3 + IndexZone]);
                                Panel_GM51_Customize.SetEffect();
                                Multimedia.Device_GM51.SetIntoCustomize(false);
                                Multimedia.Device_GM51.DisableRemoteControl();
                                PerKey_UI_Lock();
                            }
                        }
                        break;
                    case "VID_0DB0&PID_0D5B": //GM51W SET                        
                        {
                            // Same steps as the case above, using the GM51W device class, zone
                            // list and customize panel. The slot is again profile index × 3 +
                            // zone.
                            bool IsDisableMode = false;
                            switch (Convert.ToInt32((sender as RadioButton).Tag)) //取得Tag編號
                            {
                                case 0:
                                    foreach (var item in WrapPanel_ColorSetting_Advanced.Children.OfType<CheckBox>())
                                    {
                                        Color color = (item.Background as SolidColorBrush).Color;
                                        item.Background = new SolidColorBrush(Color.FromArgb(51, color.R, color.G, color.B));
                                        item.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall_Disable") as Style;

                                        IsDisableMode = true;
                                    }
                                    break;
                                case 1:
                                    foreach (var item in WrapPanel_ColorSetting_Advanced.Children.OfType<CheckBox>())
                                    {
                                        Color color = (item.Background as SolidColorBrush).Color;
                                        item.Background = new SolidColorBrush(Color.FromArgb(255, color.R, color.G, color.B));
                                        item.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
                                    }
                                    break;
                                default:
                                    break;
                            }

                            int SelectItem = CurrentProfileIndex - 1;
                            int IndexZone = 0;
                            int SelectedIndex = 0;

                            for (var i = 0; i < Class_GM51W.List_Profile_Zone[SelectItem].Count; i++)
                            {
                                if (Class_GM51W.List_Profile_Zone[SelectItem][i].IsSelected == true)
                                {
                                    Class_GM51W.ZoneItem zoneItem = Class_GM51W.List_Profile_Zone[CurrentProfileIndex - 1][i];
                                    IndexZone = i;
                                    SelectedIndex = zoneItem.StyleSelectedIndex;
                                    zoneItem.List_StyleItem[SelectedIndex].ColorBall_RGB[0].ToggleButton = IsDisableMode;
                                    break;
                                }
                            }

                            if ((sender as RadioButton).IsFocused)
                            {
                                SelectedIndex = Multimedia.Device_GM51W.CustomizeItemToStyle(SelectedIndex);
                                Multimedia.Device_GM51W.SetLED_Customize_RGB_Data((byte)(SelectItem * 3 + IndexZone), SelectedIndex, IsDisableMode);
                                Multimedia.Device_GM51W.EnableRemoteControl();
                                Multimedia.Device_GM51W.SetLED_Customize_Data((byte)(SelectItem * 3 + IndexZone), Multimedia.Device_GM51W.LED_Custom_Group[SelectItem * 3 + IndexZone]);
                                Panel_GM51W_Customize.SetEffect();
                                Multimedia.Device_GM51W.SetIntoCustomize(false);
                                Multimedia.Device_GM51W.DisableRemoteControl();
                                PerKey_UI_Lock();
                            }
                        }
                        break;
                    case "VID_0DB0&PID_87CF": //GM51W RevA SET                        
                        {
                            // Same sequence with the VERSA300Elite classes; only the device, zone
                            // list and panel objects differ.
                            bool IsDisableMode = false;
                            switch (Convert.ToInt32((sender as RadioButton).Tag)) //取得Tag編號
                            {
                                case 0:
                                    foreach (var item in WrapPanel_ColorSetting_Advanced.Children.OfType<CheckBox>())
                                    {
                                        Color color = (item.Background as SolidColorBrush).Color;
                                        item.Background = new SolidColorBrush(Color.FromArgb(51, color.R, color.G, color.B));
                                        item.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall_Disable") as Style;

                                        IsDisableMode = true;
                                    }
                                    break;
                                case 1:
                                    foreach (var item in WrapPanel_ColorSetting_Advanced.Children.OfType<CheckBox>())
                                    {
                                        Color color = (item.Background as SolidColorBrush).Color;
                                        item.Background = new SolidColorBrush(Color.FromArgb(255, color.R, color.G, color.B));
                                        item.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
                                    }
                                    break;
                                default:
                                    break;
                            }

                            int SelectItem = CurrentProfileIndex - 1;
                            int IndexZone = 0;
                            int SelectedIndex = 0;

                            for (var i = 0; i < Class_VERSA300Elite.List_Profile_Zone[SelectItem].Count; i++)
                            {
                                if (Class_VERSA300Elite.List_Profile_Zone[SelectItem][i].IsSelected == true)
                                {
                                    Class_VERSA300Elite.ZoneItem zoneItem = Class_VERSA300Elite.List_Profile_Zone[CurrentProfileIndex - 1][i];
                                    IndexZone = i;
                                    SelectedIndex = zoneItem.StyleSelectedIndex;
                                    zoneItem.List_StyleItem[SelectedIndex].ColorBall_RGB[0].ToggleButton = IsDisableMode;
                                    break;
                                }
                            }

                            if ((sender as RadioButton).IsFocused)
                            {
                                SelectedIndex = Multimedia.Device_VERSA300Elite.CustomizeItemToStyle(SelectedIndex);
                                Multimedia.Device_VERSA300Elite.SetLED_Customize_RGB_Data((byte)(SelectItem * 3 + IndexZone), SelectedIndex, IsDisableMode);
                                Multimedia.Device_VERSA300Elite.EnableRemoteControl();
                                Multimedia.Device_VERSA300Elite.SetLED_Customize_Data((byte)(SelectItem * 3 + IndexZone), Multimedia.Device_VERSA300Elite.LED_Custom_Group[SelectItem * 3 + IndexZone]);
                                Panel_VERSA300Elite_Customize.SetEffect();
                                Multimedia.Device_VERSA300Elite.SetIntoCustomize(false);
                                Multimedia.Device_VERSA300Elite.DisableRemoteControl();
                                PerKey_UI_Lock();
                            }
                        }
                        break;
                    case "VID_0DB0&PID_BB4B": //VERSA W SET                        
                        {
                            // Same sequence again, with the VERSA_WIRELESS_MLG_EDITION device,
                            // zone list and customize panel.
                            bool IsDisableMode = false;
                            switch (Convert.ToInt32((sender as RadioButton).Tag)) //取得Tag編號
                            {
                                case 0:
                                    foreach (var item in WrapPanel_ColorSetting_Advanced.Children.OfType<CheckBox>())
                                    {
                                        Color color = (item.Background as SolidColorBrush).Color;
                                        item.Background = new SolidColorBrush(Color.FromArgb(51, color.R, color.G, color.B));
                                        item.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall_Disable") as Style;

                                        IsDisableMode = true;
                                    }
                                    break;
                                case 1:
                                    foreach (var item in WrapPanel_ColorSetting_Advanced.Children.OfType<CheckBox>())
                                    {
                                        Color color = (item.Background as SolidColorBrush).Color;
                                        item.Background = new SolidColorBrush(Color.FromArgb(255, color.R, color.G, color.B));
                                        item.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
                                    }
                                    break;
                                default:
                                    break;
                            }

                            int SelectItem = CurrentProfileIndex - 1;
                            int IndexZone = 0;
                            int SelectedIndex = 0;

                            for (var i = 0; i < Class_VERSA_WIRELESS_MLG_EDITION.List_Profile_Zone[SelectItem].Count; i++)
                            {
                                if (Class_VERSA_WIRELESS_MLG_EDITION.List_Profile_Zone[SelectItem][i].IsSelected == true)
                                {
                                    Class_VERSA_WIRELESS_MLG_EDITION.ZoneItem zoneItem = Class_VERSA_WIRELESS_MLG_EDITION.List_Profile_Zone[CurrentProfileIndex - 1][i];
                                    IndexZone = i;
                                    SelectedIndex = zoneItem.StyleSelectedIndex;
                                    zoneItem.List_StyleItem[SelectedIndex].ColorBall_RGB[0].ToggleButton = IsDisableMode;
                                    break;
                                }
                            }

                            if ((sender as RadioButton).IsFocused)
                            {
                                SelectedIndex = Multimedia.Device_VERSA_WIRELESS_MLG_EDITION.CustomizeItemToStyle(SelectedIndex);
                                Multimedia.Device_VERSA_WIRELESS_MLG_EDITION.SetLED_Customize_RGB_Data((byte)(SelectItem * 3 + IndexZone), SelectedIndex, IsDisableMode);
                                Multimedia.Device_VERSA_WIRELESS_MLG_EDITION.EnableRemoteControl();
                                Multimedia.Device_VERSA_WIRELESS_MLG_EDITION.SetLED_Customize_Data((byte)(SelectItem * 3 + IndexZone), Multimedia.Device_VERSA_WIRELESS_MLG_EDITION.LED_Custom_Group[SelectItem * 3 + IndexZone]);
                                Panel_VERSA_WIRELESS_MLG_EDITION_Customize.SetEffect();
                                Multimedia.Device_VERSA_WIRELESS_MLG_EDITION.SetIntoCustomize(false);
                                Multimedia.Device_VERSA_WIRELESS_MLG_EDITION.DisableRemoteControl();
                                PerKey_UI_Lock();
                            }
                        }
                        break;
                    // For these two identifiers, the Customize style keeps its mode in a separate
                    // item from the ordinary style setting.
                    case "VID_0DB0&PID_361A": //P518 PRO                                            
                    case "VID_0DB0&PID_1FC6": //P514 PRO                        //20230713 add
                        // In the Customize style, the mode goes into the customized style item
                        // picked in the combo box, and the panel is resynced at once, with or
                        // without focus. In any other style it goes to the current style setting.
                        DataCenter.CurrentMainDeviceName = MainData.List_PartItem[CurrentPartIndex].MainDevice;
                        if (DataCenter.CurrentStyle == EnumStyle.Customize)
                        {
                            DataCenter.Current_ComboBox_Customized_StyleItem.RGBMode = Convert.ToInt32((sender as RadioButton).Uid) == 0 ? true : false;
                            Panel_Mouse_VERSA_PRO_WIRELESS.SyncSettingtoUI();
                        }
                        else
                        {
                            DataCenter.CurrentStyleSetting.RGBMode = Convert.ToInt32((sender as RadioButton).Uid) == 0 ? true : false;
                        }
                        if ((sender as RadioButton).IsFocused)
                        {
                            DataCenter.ML_LockUI();
                            Panel_Mouse_VERSA_PRO_WIRELESS.Set_Device_Light();
                        }
                        break;
                    case "VID_0DB0&PID_8BA3": //M103WR/M113WR/M103WR Xtreme 20230523 add                                            
                    case "VID_0DB0&PID_E77E": //M103WR EVO Pro 20230713 add
                        DataCenter.CurrentMainDeviceName = MainData.List_PartItem[CurrentPartIndex].MainDevice;
                        // Same split as the case above: Customize style writes the combo-box item
                        // and resyncs the panel, other styles write CurrentStyleSetting.
                        if (DataCenter.CurrentStyle == EnumStyle.Customize)
                        {
                            DataCenter.Current_ComboBox_Customized_StyleItem.RGBMode = Convert.ToInt32((sender as RadioButton).Uid) == 0 ? true : false;
                            Panel_VERSA_300_WIRELESS_8K.SyncSettingtoUI();
                        }
                        else
                        {
                            DataCenter.CurrentStyleSetting.RGBMode = Convert.ToInt32((sender as RadioButton).Uid) == 0 ? true : false;
                        }
                        if ((sender as RadioButton).IsFocused)
                        {
                            DataCenter.ML_LockUI();
                            Panel_VERSA_300_WIRELESS_8K.Set_Device_Light();
                        }
                        break;
                    // Here only the ball visuals and the device object's RGBToggle change, both
                    // chosen by Tag. Uid is not read, and no panel or send method is called.
                    case "VID_04D9&PID_A31C": //M99 PRO
                        {
                            // index counts the balls in panel order, so only the first ball gets
                            // the first treatment and all others get the second.
                            int index = 0;
                            switch (Convert.ToInt32((sender as RadioButton).Tag)) //取得Tag編號
                            {
                                // Tag 1 sets RGBToggle true. The first ball drops to alpha 51 but
                                // keeps the normal style, while every other ball gets alpha 255
                                // with the disabled style.
                                case 1:
                                    foreach (var item in WrapPanel_ColorSetting_Advanced.Children.OfType<CheckBox>())
                                    {
                                        Color color = (item.Background as SolidColorBrush).Color;

                                        if (index == 0) //0藍色 1紅色
                                        {
                                            item.Background = new SolidColorBrush(Color.FromArgb(51, color.R, color.G, color.B));
                                            item.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
                                        }
                                        else
                                        {
                                            item.Background = new SolidColorBrush(Color.FromArgb(255, color.R, color.G, color.B));
                                            item.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall_Disable") as Style;
                                        }

                                        index++;
                                    }
                                    Multimedia.Device_M99Pro.RGBToggle = true;
                                    break;
                                // Tag 0 mirrors it: the first ball gets full alpha with the
                                // disabled style, the others get alpha 51 with the normal style,
                                // and RGBToggle is false.
                                case 0:
                                    foreach (var item in WrapPanel_ColorSetting_Advanced.Children.OfType<CheckBox>())
                                    {
                                        Color color = (item.Background as SolidColorBrush).Color;

                                        if (index == 0) //0藍色 1紅色
                                        {
                                            item.Background = new SolidColorBrush(Color.FromArgb(255, color.R, color.G, color.B));
                                            item.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall_Disable") as Style;
                                        }
                                        else
                                        {
                                            item.Background = new SolidColorBrush(Color.FromArgb(51, color.R, color.G, color.B));
                                            item.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
                                        }

                                        index++;
                                    }
                                    Multimedia.Device_M99Pro.RGBToggle = false;
                                    break;
                                default:
                                    break;
                            }
                        }
                        break;
                    // These identifiers share Device_Liberator's ledSetting and send it through
                    // registry values instead of a panel method.
                    case "VID_0DB0&PID_40C1": //ST2022/REBORN                        
                    case "VID_0DB0&PID_4C42": //ST2022 4K/REBORN 4K 20220713                        
                        {
                            // The panel's radios are scanned for the checked one. The loop body
                            // runs only when the sender also has focus, so an unfocused check
                            // changes nothing in this case, not even the visuals.
                            var buttons3 = Panel_Liberator.wrapPanel_RadioButton.Children.OfType<RadioButton>();

                            foreach (var radio in buttons3)
                            {
                                if (radio.IsChecked == true && (sender as RadioButton).IsFocused)
                                {
                                    int DeviceIndex = -1;
                                    int StyleIndex = -1;

                                    // The current style index, cast to byte, is used to find the
                                    // StyleData entry whose StyleIndex matches.
                                    byte style = (byte)MainData.main_window.CurrentStyleIndex;
                                    // Profile device names here carry a numeric suffix:
                                    // identifier, '_', then Device_Num − 1. So Device_Num 1 gives
                                    // the identifier followed by _0.
                                    string MainDevice_id = MainData.List_PartItem[MainData.main_window.CurrentPartIndex].MainDevice + "_" + (Multimedia.Device_Liberator.Device_Num - 1);
                                    // DeviceIndex stays -1 when no device of that name exists in
                                    // the current profile, and StyleIndex stays -1 when the device
                                    // has no entry for the current style. Either -1 skips the
                                    // profile write below, while the visuals and RGBToggle still
                                    // change.
                                    DeviceIndex = MainData.main_window.profileFunction.profile.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData.FindIndex(x => x.DeviceName.Equals(MainDevice_id));

                                    if (!DeviceIndex.Equals(-1))
                                    {
                                        StyleIndex = MainData.main_window.profileFunction.profile.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[DeviceIndex].StyleData.FindIndex(x => x.StyleIndex.Equals(style));
                                    }

                                    // Tag 0 dims both the basic and the advanced color panels and
                                    // sets RGBToggle and RGBMode true. Tag 1 restores both panels
                                    // and sets both flags false.
                                    switch (Convert.ToInt32((sender as RadioButton).Tag)) //取得Tag編號
                                    {
                                        case 0:
                                            foreach (var item in WrapPanel_ColorSetting.Children.OfType<CheckBox>())
                                            {
                                                Color color = (item.Background as SolidColorBrush).Color;
                                                item.Background = new SolidColorBrush(Color.FromArgb(51, color.R, color.G, color.B));
                                                item.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall_Disable") as Style;
                                            }

                                            foreach (var item in WrapPanel_ColorSetting_Advanced.Children.OfType<CheckBox>())
                                            {
                                                Color color = (item.Background as SolidColorBrush).Color;
                                                item.Background = new SolidColorBrush(Color.FromArgb(51, color.R, color.G, color.B));
                                                item.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall_Disable") as Style;
                                            }
                                            Multimedia.Device_Liberator.ledSetting.RGBToggle = true;

                                            if (!StyleIndex.Equals(-1))
                                            {
                                                MainData.main_window.profileFunction.profile.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[DeviceIndex].StyleData[StyleIndex].RGBMode = true;
                                            }

                                            break;
                                        case 1:
                                            foreach (var item in WrapPanel_ColorSetting.Children.OfType<CheckBox>())
                                            {
                                                Color color = (item.Background as SolidColorBrush).Color;
                                                item.Background = new SolidColorBrush(Color.FromArgb(255, color.R, color.G, color.B));
                                                item.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
                                            }

                                            foreach (var item in WrapPanel_ColorSetting_Advanced.Children.OfType<CheckBox>())
                                            {
                                                Color color = (item.Background as SolidColorBrush).Color;
                                                item.Background = new SolidColorBrush(Color.FromArgb(255, color.R, color.G, color.B));
                                                item.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
                                            }
                                            Multimedia.Device_Liberator.ledSetting.RGBToggle = false;
                                            if (!StyleIndex.Equals(-1))
                                            {
                                                MainData.main_window.profileFunction.profile.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[DeviceIndex].StyleData[StyleIndex].RGBMode = false;
                                            }

                                            break;
                                        default:
                                            break;
                                    }

                                    //判斷如果是Zone模式
                                    if (Convert.ToInt32(radio.Tag) == 5)
                                    {
                                        // Zone handling applies only when the checked style
                                        // radio's Tag is 5. SelectItem turns the 1-based profile
                                        // number into a list index.
                                        int SelectItem = CurrentProfileIndex - 1; //目前視訊清單中項目編號
                                        int SelectedIndex = 0;

                                        // There is no break here, so every selected zone gets the
                                        // toggle and a UI resync. DeviceZone ends at the last
                                        // selected zone plus one: with zones 0 and 2 selected it
                                        // ends as 3.
                                        for (int i = 0; i < Class_Liberator.List_Profile_Zone[SelectItem].Count; i++)
                                        {
                                            if (Class_Liberator.List_Profile_Zone[SelectItem][i].IsSelected == true)
                                            {
                                                // DeviceZone is 1-based: zone list entry i is device
                                                // zone i + 1.
                                                Multimedia.Device_Liberator.ledSetting.DeviceZone = i + 1;

                                                Class_Liberator.ZoneItem zoneItem = Class_Liberator.List_Profile_Zone[CurrentProfileIndex - 1][i];
                                                SelectedIndex = zoneItem.StyleSelectedIndex;
                                                zoneItem.List_StyleItem[SelectedIndex].ColorBall_RGB[0].ToggleButton = Multimedia.Device_Liberator.ledSetting.RGBToggle;
                                                Panel_Liberator.SyncSettingtoUI();
                                            }
                                        }
                                    }
                                    // Stops the radio scan after the first checked radio.
                                    break;
                                }
                            }

                            // The send depends on focus again, separately from the loop. It runs
                            // even when no radio was checked, in which case ledSetting goes out
                            // unchanged by this event.
                            if ((sender as RadioButton).IsFocused)
                            {
                                // The whole ledSetting object is serialized to JSON and handed
                                // over through the registry.
                                String SetingData = EX_JSON.JSONSerializer(Multimedia.Device_Liberator.ledSetting);
                                // ML_CMD is cleared first, so writing the command afterwards
                                // always changes its value, even when the previous command was the
                                // same string. The 10 ms sleep separates the clearing from the
                                // data and command writes.
                                MainData.SetRegKey("LED", "ML_CMD", "", RegistryValueKind.String);
                                System.Threading.Thread.Sleep(10);
                                // Data is written before the command, so ML_DATA already holds the
                                // new settings by the time ML_CMD names the preview.
                                MainData.SetRegKey("LED", "ML_DATA", SetingData, RegistryValueKind.String);
                                MainData.SetRegKey("LED", "ML_CMD", "PreviewEffect_VID_0DB0&PID_40C1", RegistryValueKind.String);
                                PerKey_UI_Lock();
                            }
                        }
                        break;
                    // This identifier shares Device_Liberator's ledSetting and the registry
                    // hand-off with the previous case.
                    case "VID_0DB0&PID_EA38": //ST2098
                        {
                            // Same steps as the previous case, except the radios come from
                            // Panel_Liberator_GP11 and there is no zone handling. It uses the same
                            // name suffix from Device_Liberator.Device_Num.
                            var buttons3 = Panel_Liberator_GP11.wrapPanel_RadioButton.Children.OfType<RadioButton>();

                            foreach (var radio in buttons3)
                            {
                                if (radio.IsChecked == true && (sender as RadioButton).IsFocused)
                                {
                                    int DeviceIndex = -1;
                                    int StyleIndex = -1;

                                    byte style = (byte)MainData.main_window.CurrentStyleIndex;
                                    string MainDevice_id = MainData.List_PartItem[MainData.main_window.CurrentPartIndex].MainDevice + "_" + (Multimedia.Device_Liberator.Device_Num - 1);
                                    DeviceIndex = MainData.main_window.profileFunction.profile.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData.FindIndex(x => x.DeviceName.Equals(MainDevice_id));

                                    if (!DeviceIndex.Equals(-1))
                                    {
                                        StyleIndex = MainData.main_window.profileFunction.profile.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[DeviceIndex].StyleData.FindIndex(x => x.StyleIndex.Equals(style));
                                    }

                                    switch (Convert.ToInt32((sender as RadioButton).Tag)) //取得Tag編號
                                    {
                                        case 0:
                                            foreach (var item in WrapPanel_ColorSetting.Children.OfType<CheckBox>())
                                            {
                                                Color color = (item.Background as SolidColorBrush).Color;
                                                item.Background = new SolidColorBrush(Color.FromArgb(51, color.R, color.G, color.B));
                                                item.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall_Disable") as Style;
                                            }

                                            foreach (var item in WrapPanel_ColorSetting_Advanced.Children.OfType<CheckBox>())
                                            {
                                                Color color = (item.Background as SolidColorBrush).Color;
                                                item.Background = new SolidColorBrush(Color.FromArgb(51, color.R, color.G, color.B));
                                                item.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall_Disable") as Style;
                                            }
                                            Multimedia.Device_Liberator.ledSetting.RGBToggle = true;

                                            if (!StyleIndex.Equals(-1))
                                            {
                                                MainData.main_window.profileFunction.profile.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[DeviceIndex].StyleData[StyleIndex].RGBMode = true;
                                            }

                                            break;
                                        case 1:
                                            foreach (var item in WrapPanel_ColorSetting.Children.OfType<CheckBox>())
                                            {
                                                Color color = (item.Background as SolidColorBrush).Color;
                                                item.Background = new SolidColorBrush(Color.FromArgb(255, color.R, color.G, color.B));
                                                item.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
                                            }

                                            foreach (var item in WrapPanel_ColorSetting_Advanced.Children.OfType<CheckBox>())
                                            {
                                                Color color = (item.Background as SolidColorBrush).Color;
                                                item.Background = new SolidColorBrush(Color.FromArgb(255, color.R, color.G, color.B));
                                                item.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
                                            }
                                            Multimedia.Device_Liberator.ledSetting.RGBToggle = false;
                                            if (!StyleIndex.Equals(-1))
                                            {
                                                MainData.main_window.profileFunction.profile.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[DeviceIndex].StyleData[StyleIndex].RGBMode = false;
                                            }

                                            break;
                                        default:
                                            break;
                                    }
                                    break;
                                }
                            }
                            if ((sender as RadioButton).IsFocused)
                            {
                                // The command literal is the same one the previous case writes, so
                                // both cases issue an identical preview command.
                                String SetingData = EX_JSON.JSONSerializer(Multimedia.Device_Liberator.ledSetting);
                                MainData.SetRegKey("LED", "ML_CMD", "", RegistryValueKind.String);
                                System.Threading.Thread.Sleep(10);
                                MainData.SetRegKey("LED", "ML_DATA", SetingData, RegistryValueKind.String);
                                MainData.SetRegKey("LED", "ML_CMD", "PreviewEffect_VID_0DB0&PID_40C1", RegistryValueKind.String);
                                PerKey_UI_Lock();
                            }
                        }
                        break;
                    // This identifier only restyles the advanced balls.
                    case "VID_1462&PID_3FA4": //GH5 2021 and GX20 2022                        
                        // Whatever button was checked, every ball here gets alpha 51 with the
                        // normal style. Nothing is stored or sent in this case.
                        foreach (var item in WrapPanel_ColorSetting_Advanced.Children.OfType<CheckBox>())
                        {
                            Color color = (item.Background as SolidColorBrush).Color;
                            item.Background = new SolidColorBrush(Color.FromArgb(51, color.R, color.G, color.B));
                            item.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
                        }
                        break;
                    // Profile lookup, visuals and RGBToggle work as in the registry cases, but
                    // data is sent through Panel_Gamepad methods.
                    case "VID_0DB0&PID_DDD1": //GT1 2018
                        // Unlike the two preceding cases, the scan runs whether or not the sender
                        // has focus, so profile data and visuals update on any check.
                        var buttons4 = Panel_Gamepad.wrapPanel_RadioButton.Children.OfType<RadioButton>();

                        foreach (var radio in buttons4)
                        {
                            if (radio.IsChecked == true)
                            {
                                int DeviceIndex = -1;
                                int StyleIndex = -1;

                                byte style = (byte)MainData.main_window.CurrentStyleIndex;

                                // The profile device name here is the bare identifier, with no
                                // numeric suffix.
                                string MainDevice_id = MainData.List_PartItem[MainData.main_window.CurrentPartIndex].MainDevice;
                                DeviceIndex = MainData.main_window.profileFunction.profile.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData.FindIndex(x => x.DeviceName.Equals(MainDevice_id));

                                if (!DeviceIndex.Equals(-1))
                                {
                                    StyleIndex = MainData.main_window.profileFunction.profile.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[DeviceIndex].StyleData.FindIndex(x => x.StyleIndex.Equals(style));
                                }

                                // As in the registry cases, Tag 0 dims both panels and sets the
                                // toggle and RGBMode true, and Tag 1 restores both and sets them
                                // false.
                                switch (Convert.ToInt32((sender as RadioButton).Tag)) //取得Tag編號
                                {
                                    case 0:
                                        foreach (var item in WrapPanel_ColorSetting.Children.OfType<CheckBox>())
                                        {
                                            Color color = (item.Background as SolidColorBrush).Color;
                                            item.Background = new SolidColorBrush(Color.FromArgb(51, color.R, color.G, color.B));
                                            item.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall_Disable") as Style;
                                        }

                                        foreach (var item in WrapPanel_ColorSetting_Advanced.Children.OfType<CheckBox>())
                                        {
                                            Color color = (item.Background as SolidColorBrush).Color;
                                            item.Background = new SolidColorBrush(Color.FromArgb(51, color.R, color.G, color.B));
                                            item.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall_Disable") as Style;
                                        }
                                        Multimedia.Device_Gamepad.ledSetting.RGBToggle = true;

                                        if (!StyleIndex.Equals(-1))
                                        {
                                            MainData.main_window.profileFunction.profile.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[DeviceIndex].StyleData[StyleIndex].RGBMode = true;
                                        }

                                        break;
                                    case 1:
                                        foreach (var item in WrapPanel_ColorSetting.Children.OfType<CheckBox>())
                                        {
                                            Color color = (item.Background as SolidColorBrush).Color;
                                            item.Background = new SolidColorBrush(Color.FromArgb(255, color.R, color.G, color.B));
                                            item.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
                                        }

                                        foreach (var item in WrapPanel_ColorSetting_Advanced.Children.OfType<CheckBox>())
                                        {
                                            Color color = (item.Background as SolidColorBrush).Color;
                                            item.Background = new SolidColorBrush(Color.FromArgb(255, color.R, color.G, color.B));
                                            item.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
                                        }
                                        Multimedia.Device_Gamepad.ledSetting.RGBToggle = false;
                                        if (!StyleIndex.Equals(-1))
                                        {
                                            MainData.main_window.profileFunction.profile.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[DeviceIndex].StyleData[StyleIndex].RGBMode = false;
                                        }

                                        break;
                                    default:
                                        break;
                                }

                                //判斷如果是Zone模式
                                if (Convert.ToInt32(radio.Tag) == 5)
                                {
                                    // Zone mode, when the checked style radio's Tag is 5: the
                                    // first selected zone gets the toggle and device zone number i
                                    // + 1.
                                    int SelectItem = CurrentProfileIndex - 1; //目前視訊清單中項目編號
                                    int SelectedIndex = 0;

                                    for (int i = 0; i < Class_Gamepad.List_Profile_Zone[SelectItem].Count; i++)
                                    {
                                        if (Class_Gamepad.List_Profile_Zone[SelectItem][i].IsSelected == true)
                                        {
                                            Multimedia.Device_Gamepad.ledSetting.DeviceZone = i + 1;

                                            Class_Gamepad.ZoneItem zoneItem = Class_Gamepad.List_Profile_Zone[CurrentProfileIndex - 1][i];
                                            SelectedIndex = zoneItem.StyleSelectedIndex;
                                            zoneItem.List_StyleItem[SelectedIndex].ColorBall_RGB[0].ToggleButton = Multimedia.Device_Gamepad.ledSetting.RGBToggle;
                                            // After syncing the panel, the customize data is sent
                                            // and the UI locked, then the handler returns at once.
                                            // That skips SetLedData below and the whole chain
                                            // after the switch, and it happens even when the
                                            // sender has no focus.
                                            Panel_Gamepad.SyncSettingtoUI();
                                            Panel_Gamepad.SetLedCustomizeData();
                                            PerKey_UI_Lock();
                                            return;
                                        }
                                    }
                                }
                                break;
                            }
                        }
                        // Reached when zone mode didn't apply; sends the regular LED data on
                        // focus.
                        if ((sender as RadioButton).IsFocused)
                        {
                            Panel_Gamepad.SetLedData();
                            PerKey_UI_Lock();
                        }
                        break;
                    // Any other identifier falls through to the chain below.
                    default:
                        break;
                }

                #region "Jargb_V2" //Jargb_V2

                // The chain after the switch runs for every part, including parts already handled
                // by a case above, and only its first matching branch runs. This first test reads
                // the chip of the selected part but the ItemType of part 0.
                if (MainData.List_PartItem[CurrentPartIndex].Chipest[0] == EnumChipest.NUC126_MB800 && MainData.List_PartItem[0].ItemType.Contains("M01")) //處理Jargb V2 MB800
                {
                    if (!bAllSyncSwitchChecked)
                    {
                        // The palette and color-setting grids must both be visible. Otherwise only
                        // the RGBMode write and the device update further down run.
                        if (JargbV2_Palette_Grid.Visibility.Equals(Visibility.Visible))
                        {
                            if (Grid_MB800_ColorSetting.Visibility.Equals(Visibility.Visible))
                            {
                                RadioButton radio = sender as RadioButton;
                                // IsGen2Basic records that the Gen2 basic view handled this event,
                                // which keeps the generic layout update below from running too.
                                bool IsGen2Basic = false;
                                if (JargbV2_Basic_RadioButton.IsChecked.Equals(true))
                                {
                                    if (JargbV2_Basic_Gen2_Grid.Visibility.Equals(Visibility.Visible)) //處理全設定時menu與basic爭執問題
                                    {
                                        if (radio.IsFocused)
                                        {
                                            // This branch follows radioButton1's state rather than
                                            // the sender's Uid.
                                            if (radioButton1.IsChecked == true)
                                            {
                                                // Setting IsChecked false and then true forces a
                                                // real change, so the rainbow box raises its Checked
                                                // event even if it was already checked. Assigning
                                                // true to an already checked box raises nothing.
                                                JargbV2_ColorPalette.RainbowColor.IsChecked = false;
                                                JargbV2_ColorPalette.RainbowColor.IsChecked = true;
                                                // RGB mode clears all four single-color boxes.
                                                chbColor1.IsChecked = false;
                                                chbColor2.IsChecked = false;
                                                chbColor3.IsChecked = false;
                                                chbColor4.IsChecked = false;

                                            }
                                            else
                                            {
                                                JargbV2_ColorPalette.RainbowColor.IsChecked = false;
                                                // Single-color mode needs at least one color box
                                                // checked, so color 1 is chosen when none is.
                                                if (chbColor1.IsChecked == false && chbColor2.IsChecked == false && chbColor3.IsChecked == false && chbColor4.IsChecked == false)
                                                {
                                                    chbColor1.IsChecked = true;
                                                }
                                                // IsTextChangeEvent stays true while the R, G and B
                                                // boxes are filled in. It is set false after the
                                                // try/catch, so it is reset even when an exception
                                                // is logged.
                                                IsTextChangeEvent = true;

                                                try
                                                {
                                                    // The first checked box, in order 1 to 4, supplies
                                                    // the color; any later checked boxes are ignored.
                                                    CheckBox choice = null;
                                                    if (chbColor1.IsChecked == true)
                                                        choice = chbColor1;
                                                    else if (chbColor2.IsChecked == true)
                                                        choice = chbColor2;
                                                    else if (chbColor3.IsChecked == true)
                                                        choice = chbColor3;
                                                    else if (chbColor4.IsChecked == true)
                                                        choice = chbColor4;

                                                    SolidColorBrush backImg = null;
                                                    if (choice != null)
                                                        backImg = choice.Background as SolidColorBrush;

                                                    // A box whose background isn't a SolidColorBrush
                                                    // gives null through 'as', which leaves the text
                                                    // boxes unchanged.
                                                    if (backImg != null)
                                                    {
                                                        Color message = backImg.Color;
                                                        // Channels are written as decimal text: a (255, 128,
                                                        // 0) brush writes "255", "128" and "0".
                                                        JargbV2_ColorPalette.Text_ColorR.Text = message.R.ToString();
                                                        JargbV2_ColorPalette.Text_ColorG.Text = message.G.ToString();
                                                        JargbV2_ColorPalette.Text_ColorB.Text = message.B.ToString();
                                                    }
                                                }
                                                catch (Exception ex)
                                                {
                                                    MainData.LogMessage.WriteErrLog("RadioButton_ColorSetting_Checkbox_Checked 800 Ex:" + ex.ToString());
                                                }
                                                IsTextChangeEvent = false;
                                            }

                                            // Both sub-branches end by hiding the rainbow box and
                                            // refreshing the Gen2 basic view and its info.
                                            JargbV2_ColorPalette.RainbowColor.Visibility = Visibility.Collapsed;
                                            UpdateGen2Basic();
                                            UpdateGen2Info();

                                        }

                                        // Set whenever the Gen2 basic grid is visible, even
                                        // without focus, so the generic path below is skipped in
                                        // that case too.
                                        IsGen2Basic = true;
                                    }
                                }

                                // Outside the Gen2 basic view, a focused click copies
                                // radioButton1's state into DataCenter.CurrentRGBModeType and
                                // redraws the layout.
                                if (radio.IsFocused && !IsGen2Basic)
                                {
                                    if (radioButton1.IsChecked == true)
                                    {
                                        DataCenter.CurrentRGBModeType = true;

                                    }
                                    else
                                    {
                                        DataCenter.CurrentRGBModeType = false;

                                    }
                                    Jargb_V2_MB800_Update_Layout();
                                }
                            }
                        }
                        // This write happens whatever the grids' visibility or focus.
                        DataCenter.CurrentStyleSetting.RGBMode = Convert.ToInt32((sender as RadioButton).Uid) == 0 ? true : false;
                        if ((sender as RadioButton).IsFocused)
                        {
                            // PartID joins the identifier and ShowName with '_'; identifier X with
                            // show name Y gives X_Y.
                            string PartID = MainData.List_PartItem[CurrentPartIndex].MainDevice + "_" + MainData.List_PartItem[CurrentPartIndex].ShowName;
                            // The sync layout is updated before the UI lock and the light command.
                            MainData.main_window.profileFunction.UpdateMBSelectAll(PartID); //Update Sync Layout
                            DataCenter.ML_LockUI();
                            Panel_MB_800.Set_Device_Light();
                        }
                    }
                }
                #endregion

                #region "Jargb_AICore" //Jargb_AICore

                else if (MainData.List_PartItem[MainData.main_window.CurrentPart_DeviceIndex].ShowName == "MEG Vision X AI")
                {
                    // This branch compares the ShowName of the part at CurrentPart_DeviceIndex, a
                    // different index field from CurrentPartIndex, against a fixed string. The
                    // mode goes into DataCenter's current style setting.
                    DataCenter.CurrentStyleSetting.RGBMode = Convert.ToInt32((sender as RadioButton).Uid) == 0 ? true : false;
                    if ((sender as RadioButton).IsFocused)
                    {
                        DataCenter.ML_LockUI();
                        Panel_B921.Set_Device_Light();
                    }
                }
                #endregion

                #region "Jargb_Trident_AS_AI_2nd" //Jargb_Trident_AS_AI_2nd
                else if (MainData.List_PartItem[MainData.main_window.CurrentPart_DeviceIndex].ShowName == "MPG Trident AS AI 2nd")
                {

                    // Same handling as the branch above, with another fixed ShowName and
                    // Panel_B944.
                    DataCenter.CurrentStyleSetting.RGBMode = (Convert.ToInt32((sender as RadioButton).Uid) == 0 ? true : false);
                    if ((sender as RadioButton).IsFocused)
                    {
                        DataCenter.ML_LockUI();
                        Panel_B944.Set_Device_Light();
                    }

                }
                #endregion

                #region "Jargb_V1_ITE" //Jargb_V1_ITE

                else if (MainData.List_PartItem[MainData.main_window.CurrentPartIndex].Chipest[0] == EnumChipest.ITE10)
                {
                    // The profile lookup and mode flags run only while the sender is checked; the
                    // preview below depends on focus alone.
                    if ((sender as RadioButton).IsChecked == true)
                    {
                        int StyleIndex = -1;
                        int DeviceIndex = -1;

                        // As in the gamepad case, the device name is the bare identifier and the
                        // style entry is found by the current style index.
                        byte style = (byte)MainData.main_window.CurrentStyleIndex;

                        string MainDevice_id = MainData.List_PartItem[MainData.main_window.CurrentPartIndex].MainDevice;
                        DeviceIndex = MainData.main_window.profileFunction.profile.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData.FindIndex(x => x.DeviceName.Equals(MainDevice_id));

                        if (!DeviceIndex.Equals(-1))
                        {
                            StyleIndex = MainData.main_window.profileFunction.profile.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[DeviceIndex].StyleData.FindIndex(x => x.StyleIndex.Equals(style));
                        }

                        switch (Convert.ToInt32((sender as RadioButton).Tag)) //取得Tag編號
                        {
                            case 0:
                                // Tag 0 turns the panel's gRgbMode on. Only when the part's
                                // current style is ColorCycle does it also show the light-speed
                                // grid; in other styles that grid's visibility is left as it was.
                                Panel_NV5000.gRgbMode = true;

                                // The part's Style list is indexed by CurrentStyleIndex, so that
                                // index must lie within this part's styles.
                                if (MainData.List_PartItem[CurrentPartIndex].Style[CurrentStyleIndex] == EnumStyle.ColorCycle)
                                {
                                    MainData.main_window.Grid_LightSpeed.Visibility = Visibility.Visible;

                                }
                                if (!StyleIndex.Equals(-1))
                                {
                                    MainData.main_window.profileFunction.profile.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[DeviceIndex].StyleData[StyleIndex].RGBMode = true;
                                }
                                break;
                            case 1:
                                // Tag 1 mirrors it: gRgbMode off, and the light-speed grid
                                // collapsed when the style is ColorCycle.
                                Panel_NV5000.gRgbMode = false;
                                if (MainData.List_PartItem[CurrentPartIndex].Style[CurrentStyleIndex] == EnumStyle.ColorCycle)
                                {
                                    MainData.main_window.Grid_LightSpeed.Visibility = Visibility.Collapsed;
                                }
                                if (!StyleIndex.Equals(-1))
                                {
                                    MainData.main_window.profileFunction.profile.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[DeviceIndex].StyleData[StyleIndex].RGBMode = false;
                                }
                                break;
                            default:
                                break;
                        }

                    }
                    // PreviewSetting is sent after the lock, the same order as the other
                    // DataCenter-locked paths.
                    if ((sender as RadioButton).IsFocused)
                    {
                        DataCenter.ML_LockUI();
                        Panel_NV5000.PreviewSetting();
                    }
                }
                #endregion

                #region "Jargb_V1_CMD" //Jargb_V1_CMD
                else if (MainData.List_PartItem[MainData.main_window.CurrentPartIndex].ItemType == "T16") //處理JarBG_V1的模式,Dram,fan
                {
                    // Same pattern as the branch above with Panel_PSU, without the light-speed
                    // grid.
                    if ((sender as RadioButton).IsChecked == true)
                    {
                        int StyleIndex = -1;
                        int DeviceIndex = -1;

                        byte style = (byte)MainData.main_window.CurrentStyleIndex;

                        string MainDevice_id = MainData.List_PartItem[MainData.main_window.CurrentPartIndex].MainDevice;
                        DeviceIndex = MainData.main_window.profileFunction.profile.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData.FindIndex(x => x.DeviceName.Equals(MainDevice_id));

                        if (!DeviceIndex.Equals(-1))
                        {
                            StyleIndex = MainData.main_window.profileFunction.profile.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[DeviceIndex].StyleData.FindIndex(x => x.StyleIndex.Equals(style));
                        }

                        switch (Convert.ToInt32((sender as RadioButton).Tag)) //取得Tag編號
                        {
                            case 0:
                                // Only the panel's flag and the profile's RGBMode change here; no
                                // visibility is touched.
                                Panel_PSU.gRgbMode = true;
                                if (!StyleIndex.Equals(-1))
                                {
                                    MainData.main_window.profileFunction.profile.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[DeviceIndex].StyleData[StyleIndex].RGBMode = true;
                                }
                                break;
                            case 1:
                                Panel_PSU.gRgbMode = false;
                                if (!StyleIndex.Equals(-1))
                                {
                                    MainData.main_window.profileFunction.profile.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[DeviceIndex].StyleData[StyleIndex].RGBMode = false;
                                }
                                break;
                            default:
                                break;
                        }
                    }
                    if ((sender as RadioButton).IsFocused)
                    {
                        DataCenter.ML_LockUI();
                        Panel_PSU.PreviewSetting();
                    }
                }
                #endregion

                #region "Jargb_V1_0x50" //Jargb_V1_0x50
                else if (MainData.List_PartItem[MainData.main_window.CurrentPartIndex].ItemType == "T17")
                {
                    // Last branch, using the same DataCenter pattern as several switch cases and
                    // ending with the mouse dock panel. A part that matches none of these branches
                    // gets no further handling.
                    DataCenter.CurrentMainDeviceName = MainData.List_PartItem[CurrentPartIndex].MainDevice;
                    DataCenter.CurrentStyleSetting.RGBMode = Convert.ToInt32((sender as RadioButton).Uid) == 0 ? true : false;

                    if ((sender as RadioButton).IsFocused)
                    {
                        DataCenter.ML_LockUI();
                        Panel_MouseDock.Set_Device_Light();
                    }
                }
            }
        }
        #endregion
    }
}
#pragma warning restore 1591
