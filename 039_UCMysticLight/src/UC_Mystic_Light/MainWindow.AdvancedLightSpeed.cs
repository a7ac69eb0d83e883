/*
 * Commits the advanced light-speed slider's value to the lighting device that is currently
 * selected, after the left mouse button is released on the slider. The device is picked by the
 * second '|'-separated field of CurrentPartTag, and each group of device tags has its own branch.
 * Most branches first write the speed into the in-memory style item for the current profile, then
 * push the change to hardware through a panel or device helper and lock the UI with PerKey_UI_Lock
 * or DataCenter.ML_LockUI. CurrentProfileIndex is 1-based throughout, so profile 1 reads slot 0.
 * Some branches push only when a key or zone is selected, and tags with no branch are ignored.
 */
using System;
using System.Linq;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Threading;
using System.Runtime.Serialization.Json;
using Microsoft.Win32;
using Windows.Storage;
using Windows.Devices.Input;
using System.Media;
using Newtonsoft.Json;
using System.Management;



namespace UC_Mystic_Light
{
    /// <summary>
    /// MainWindow.xaml 的互動邏輯
    /// </summary>
    public partial class MainWindow : UserControl
    {
        /// <summary>
        /// Mouse-button-up handler for the advanced speed slider. It reads
        /// Slider_LightSpeed_Advanced._slider.Value directly, so the value committed is wherever
        /// the slider sits when the button is released. The method returns nothing; all of its
        /// effects go into the profile data, the DataCenter state, the registry or device calls.
        /// </summary>
        void Slider_LightSpeed_Advanced_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Index 1 is the text between the first and second '|' of the tag. A tag with no '|'
            // makes this index throw IndexOutOfRangeException before any branch runs.
            switch (CurrentPartTag.Split('|')[1])
            {
                case "VID_1462&PID_1565":
                    {
                        // Gives the position of the first part item that shares the current part's
                        // MainDevice. That position is then used as the index into DeviceData, so
                        // DeviceData must line up with List_PartItem. All parts of one main device
                        // share the first part's slot.
                        int profileIndex = MainData.List_PartItem.FindIndex(x => x.MainDevice == MainData.List_PartItem[CurrentPartIndex].MainDevice);
                        // The style selected for the whole device picks the StyleData entry.
                        // Cust_StyleSelectedIndex inside it picks which customized sub-style
                        // receives the speed.
                        int styleIndex = Class_PerKey.List_Profile_PerKey.ProfileData[CurrentProfileIndex - 1].DeviceData[profileIndex].StyleSelectIndex;
                        int pkStyleIndex = Class_PerKey.List_Profile_PerKey.ProfileData[CurrentProfileIndex - 1].DeviceData[profileIndex].StyleData[styleIndex].PerKey_Cust_Item.Cust_StyleSelectedIndex;
                        PerKey_Customized_Item pkItem = Class_PerKey.List_Profile_PerKey.ProfileData[CurrentProfileIndex - 1].DeviceData[profileIndex].StyleData[styleIndex].PerKey_Cust_Item;
                        // Only the listed style kinds store a speed; any other style falls through
                        // without changing data but still reaches the refresh loop below.
                        switch (pkItem.List_StyleItem[pkStyleIndex].Style)
                        {
                            case EnumStyle.Breath:
                            case EnumStyle.Reactive:
                            case EnumStyle.Wave:
                            case EnumStyle.ColorCycle:
                            case EnumStyle.Ripple:
                            case EnumStyle.Disco:
                                // Convert.ToInt32 on a double rounds half to even, so a slider
                                // value of 2.5 is stored as 2 and 3.5 as 4.
                                Class_PerKey.List_Profile_PerKey.ProfileData[CurrentProfileIndex - 1].DeviceData[profileIndex].StyleData[styleIndex].PerKey_Cust_Item.List_StyleItem[pkStyleIndex].LightSpeed = Convert.ToInt32(Slider_LightSpeed_Advanced._slider.Value);
                                break;

                            case EnumStyle.Comet:
                                // Comet stores half the slider value without rounding, so a slider
                                // value of 7 becomes 3.5 while the other styles would store 7.
                                Class_PerKey.List_Profile_PerKey.ProfileData[CurrentProfileIndex - 1].DeviceData[profileIndex].StyleData[styleIndex].PerKey_Cust_Item.List_StyleItem[pkStyleIndex].LightSpeed = Convert.ToDouble(Convert.ToDouble(Slider_LightSpeed_Advanced._slider.Value) / 2);
                                break;

                            default:

                                break;
                        }

                        // The device is refreshed only if at least one key is selected, and the
                        // break makes the refresh happen once however many keys are selected. With
                        // no key selected the new speed stays in the profile data only.
                        for (Int32 i = 0; i < pkItem.List_PerKey_KeySetting.Count; i++)
                        {
                            if (pkItem.List_PerKey_KeySetting[i].isKeySelected)
                            {
                                // The UI is locked before the panel re-reads the settings and
                                // sends the effect.
                                PerKey_UI_Lock();
                                Panel_PerKey.SyncSettingtoUI();
                                Panel_PerKey.PerKey_SetEffect();
                                break;
                            }
                        }
                        break;
                    }

                case "VID_1462&PID_1601": // Vulcan 120/121 Aimo
                case "VID_0DB0&PID_1602": // GT75 Titan Aimo                        
                    {
                        // IsChecked is a nullable bool, so only an explicit false takes this path;
                        // a null state is handled like checked and goes to the per-zone branch.
                        if (Panel_4Zone.RadioButton_PerKey_Basic_Customize.IsChecked == false)
                        {
                            // Without basic customize, the speed goes into a per-style field of
                            // this window, keyed by the style combo box index. Indices 0 and 1
                            // keep no speed.
                            switch (ComboBox_Style.SelectedIndex)
                            {
                                case 0:
                                    break;

                                case 1:
                                    break;

                                case 2: //Breath
                                    PerKey_LightSpeed_CurrentValue_Breath = Convert.ToInt32(Slider_LightSpeed_Advanced._slider.Value);
                                    break;

                                case 3: //Color Cycle
                                    PerKey_LightSpeed_CurrentValue_ColorCycle = Convert.ToInt32(Slider_LightSpeed_Advanced._slider.Value);
                                    break;

                                default:
                                    break;
                            }
                        }
                        else
                        {
                            // With basic customize, only the first zone marked IsSelected in the
                            // current profile is updated, because of the break below. If no zone
                            // is selected, nothing is written, but the UI is still synced and the
                            // effect is still sent.
                            for (Int32 i = 0; i < Class_4Zone.List_Profile_4Zone[CurrentProfileIndex - 1].Count; i++)
                            {
                                if (Class_4Zone.List_Profile_4Zone[CurrentProfileIndex - 1][i].IsSelected)
                                {
                                    Class_4Zone.ZoneItem zoneItem = Class_4Zone.List_Profile_4Zone[CurrentProfileIndex - 1][i];
                                    // Style indices 2 and 3 are the same two speed-bearing styles
                                    // as in the combo box path above. Other indices leave the
                                    // zone's stored speed unchanged.
                                    switch (zoneItem.StyleSelectedIndex)
                                    {
                                        case 0:
                                        case 1:
                                            break;
                                        case 2:
                                        case 3:
                                            // Writes into the zone's style item at its own
                                            // StyleSelectedIndex, so each zone keeps a separate
                                            // speed for each style.
                                            Class_4Zone.List_Profile_4Zone[CurrentProfileIndex - 1][i].List_StyleItem[zoneItem.StyleSelectedIndex].LightSpeed = Convert.ToInt32(Slider_LightSpeed_Advanced._slider.Value);
                                            break;                                        
                                    }
                                    break;
                                }
                            }
                            // Only the zone path re-syncs the panel from the data, because only
                            // that path changed the zone list.
                            Panel_4Zone.SyncSettingtoUI();
                        }
                        // Both paths send the effect and then call PerKey_UI_Lock; here the lock
                        // comes after the send, unlike the per-key branch above.
                        Panel_4Zone.PerKey_SetEffect();
                        PerKey_UI_Lock();
                        break;
                    }

                case "VID_0DB0&PID_1604":
                case "VID_0DB0&PID_1606": // GT30             T33D3 BackLight - 4 Zone
                case "VID_0DB0&PID_1608": // GT30             T34D4 BackLight - 4 Zone
                case "VID_0DB0&PID_2633": // Claw GP-66, VC7 - 4 Zone
                    // Nothing is stored unless the current style is Customize. Even then, only the
                    // breath and color-cycle sub-styles take the speed into DataCenter's current
                    // item.
                    if (DataCenter.CurrentStyle == EnumStyle.Customize)
                    {
                        switch (DataCenter.Current_ComboBox_Customized_Style) //if Selecting Item is not Customize, record currrent light speed value
                        {
                            case EnumStyle.Breath:
                            case EnumStyle.ColorCycle:
                                DataCenter.Current_ComboBox_Customized_StyleItem.LightSpeed = Convert.ToInt32(Slider_LightSpeed_Advanced._slider.Value);
                                break;

                            default:
                                break;
                        }
                    }

                    // The lock and the device update run for every style, including non-Customize
                    // ones where nothing above was stored.
                    DataCenter.ML_LockUI();
                    Panel_4Zone_V2.Set_Device_Light();
                    break;
                case "VID_1462&PID_1603": // Claw GA II
                case "VID_0DB0&PID_1607": // GT77D4
                    {
                        int profileIndex = MainData.List_PartItem.FindIndex(x => x.MainDevice == MainData.List_PartItem[CurrentPartIndex].MainDevice);
                        // Uses the same lookup chain as the per-key branch, but on Class_24Zone
                        // data and its Device_Customized_Setting.
                        int styleIndex = Class_24Zone.List_Profile_24Zone[CurrentProfileIndex - 1].DeviceData[profileIndex].StyleSelectIndex;
                        int pkStyleIndex = Class_24Zone.List_Profile_24Zone[CurrentProfileIndex - 1].DeviceData[profileIndex].StyleData[styleIndex].Device_Customized_Setting.Cust_StyleSelectedIndex;
                        Device_Customized_Setting pkItem = Class_24Zone.List_Profile_24Zone[CurrentProfileIndex - 1].DeviceData[profileIndex].StyleData[styleIndex].Device_Customized_Setting;
                        // Breath, Wave, Dance and ColorCycle take the integer slider value. Other
                        // styles leave the stored speed as it was.
                        switch (pkItem.List_StyleItem[pkStyleIndex].Style)
                        {
                            case EnumStyle.Breath:
                            case EnumStyle.Wave:
                            case EnumStyle.Dance:
                            case EnumStyle.ColorCycle:
                                Class_24Zone.List_Profile_24Zone[CurrentProfileIndex - 1].DeviceData[profileIndex].StyleData[styleIndex].Device_Customized_Setting.List_StyleItem[pkStyleIndex].LightSpeed = Convert.ToInt32(Slider_LightSpeed_Advanced._slider.Value);
                                break;

                            default:

                                break;
                        }                        
                        // Same rule as the per-key branch: one refresh, and only when at least one
                        // key is selected.
                        for (Int32 i = 0; i < pkItem.List_KeySetting.Count; i++)
                        {
                            if (pkItem.List_KeySetting[i].isKeySelected)
                            {
                                PerKey_UI_Lock();
                                Panel_24Zone.SyncSettingtoUI();
                                Panel_24Zone.Device_SetEffect();
                                break;
                            }
                        }
                        break;
                    }

                case "VID_0DB0&PID_1801": // GT77D6HHL
                case "VID_0DB0&PID_2654": // GT77D6HHL
                    // Both speed storage and the device push happen only in Customize mode; in any
                    // other mode the release does nothing.
                    if (DataCenter.CurrentStyle == EnumStyle.Customize)
                    {
                        // The style is read from DataCenter's current customized item rather than
                        // from the profile lists. The speed goes into that same item.
                        switch (DataCenter.Current_Cust_StyleItem_Style)
                        {
                            case EnumStyle.Breath:
                            case EnumStyle.Wave:
                            case EnumStyle.Dance:
                            case EnumStyle.ColorCycle:
                                DataCenter.Current_Cust_StyleItem.LightSpeed = Convert.ToInt32(Slider_LightSpeed_Advanced._slider.Value);
                                break;

                            default:

                                break;
                        }

                        // The UI lock, sync and light update on Panel_25Zone run once, and only
                        // when a key is selected.
                        for (Int32 i = 0; i < DataCenter.CurrentList_Cust_KeySetting.Count; i++)
                        {
                            if (DataCenter.CurrentList_Cust_KeySetting[i].isKeySelected)
                            {
                                DataCenter.ML_LockUI();
                                Panel_25Zone.SyncSettingtoUI();
                                Panel_25Zone.Set_Device_Light();
                                break;
                            }
                        }
                    }
                    break;

                case "VID_0DB0&PID_1605": // Stealth GS66     GS76x1
                    // Same flow as the branch above, but the sync and light update go to
                    // Panel_26Zone.
                    if (DataCenter.CurrentStyle == EnumStyle.Customize)
                    {
                        switch (DataCenter.Current_Cust_StyleItem_Style)
                        {
                            case EnumStyle.Breath:
                            case EnumStyle.Wave:
                            case EnumStyle.Dance:
                            case EnumStyle.ColorCycle:
                                DataCenter.Current_Cust_StyleItem.LightSpeed = Convert.ToInt32(Slider_LightSpeed_Advanced._slider.Value);
                                break;

                            default:

                                break;
                        }

                        for (Int32 i = 0; i < DataCenter.CurrentList_Cust_KeySetting.Count; i++)
                        {
                            if (DataCenter.CurrentList_Cust_KeySetting[i].isKeySelected)
                            {
                                DataCenter.ML_LockUI();
                                Panel_26Zone.SyncSettingtoUI();
                                Panel_26Zone.Set_Device_Light();
                                break;
                            }
                        }
                    }
                    break;

                case "VID_0DB0&PID_0D51": // GM51 FAN + Keyboard
                    // Each radio button in the zone area stands for one zone, and its Uid holds
                    // the 1-based zone number. In WPF, radio buttons in the same parent with no
                    // GroupName exclude each other, so normally at most one zone is processed.
                    foreach (RadioButton radiobutton in Panel_GM51_Customize.wrapPanel_Zone_SelectArea.Children.OfType<RadioButton>())
                    {

                        int iProfile = CurrentProfileIndex - 1;
                        // Uid must parse as an integer. This and the zone lookup below run for
                        // every radio button, checked or not, so every Uid must map to an existing
                        // zone of the current profile.
                        int zoneNumber = Convert.ToInt32(radiobutton.Uid) - 1;
                        int customizeItem = 0;
                        Class_GM51.ZoneItem zoneItem = Class_GM51.List_Profile_Zone[iProfile][zoneNumber];
                        if (radiobutton.IsChecked == true)
                        {
                            // The combo box whose Uid matches the zone gives the customize item
                            // index; if several match, the last one wins, and if none match the
                            // index stays 0.
                            foreach (ComboBox combobox in Panel_GM51_Customize.wrapPanel_Zone_ComboBox.Children.OfType<ComboBox>())
                            {
                                if (combobox.Uid == radiobutton.Uid)
                                {
                                    customizeItem = combobox.SelectedIndex;
                                }
                            }

                            // The speed is written into the model while customizeItem is still the
                            // combo box index, before the line below turns it into a device style
                            // value.
                            zoneItem.List_StyleItem[customizeItem].LightSpeed = Convert.ToInt32(Slider_LightSpeed_Advanced._slider.Value);

                            // From here on customizeItem holds the value returned by
                            // CustomizeItemToStyle, which the speed command expects.
                            customizeItem = Multimedia.Device_GM51.CustomizeItemToStyle(customizeItem);
                            // The device slot is iProfile * 3 + zoneNumber, a block of three slots
                            // per profile. For example, CurrentProfileIndex 2 with zone Uid "2"
                            // gives 1 * 3 + 1 = slot 4.
                            Multimedia.Device_GM51.SetLED_Customize_Speed_Data((byte)(iProfile * 3 + zoneNumber), Convert.ToInt32(Slider_LightSpeed_Advanced._slider.Value), customizeItem);
                            // The order is: send the speed, enable remote control, send the slot's
                            // LED_Custom_Group data, apply the panel effect, leave customize,
                            // disable remote control, then lock the UI. Only the speed command is
                            // sent before remote control is enabled.
                            Multimedia.Device_GM51.EnableRemoteControl();
                            Multimedia.Device_GM51.SetLED_Customize_Data((byte)(iProfile * 3 + zoneNumber), Multimedia.Device_GM51.LED_Custom_Group[iProfile * 3 + zoneNumber]);
                            Panel_GM51_Customize.SetEffect();
                            Multimedia.Device_GM51.SetIntoCustomize(false);
                            Multimedia.Device_GM51.DisableRemoteControl();
                            PerKey_UI_Lock();
                        }
                    }
                    break;

                case "VID_0DB0&PID_0D5B": // GM51 Windforce
                    // Same zone, combo box and slot flow as the GM51 branch above, using the
                    // Class_GM51W data and the Device_GM51W helpers.
                    foreach (RadioButton radiobutton in Panel_GM51W_Customize.wrapPanel_Zone_SelectArea.Children.OfType<RadioButton>())
                    {

                        int iProfile = CurrentProfileIndex - 1;
                        int zoneNumber = Convert.ToInt32(radiobutton.Uid) - 1;
                        int customizeItem = 0;
                        Class_GM51W.ZoneItem zoneItem = Class_GM51W.List_Profile_Zone[iProfile][zoneNumber];
                        if (radiobutton.IsChecked == true)
                        {
                            foreach (ComboBox combobox in Panel_GM51W_Customize.wrapPanel_Zone_ComboBox.Children.OfType<ComboBox>())
                            {
                                if (combobox.Uid == radiobutton.Uid)
                                {
                                    customizeItem = combobox.SelectedIndex;
                                }
                            }

                            zoneItem.List_StyleItem[customizeItem].LightSpeed = Convert.ToInt32(Slider_LightSpeed_Advanced._slider.Value);

                            customizeItem = Multimedia.Device_GM51W.CustomizeItemToStyle(customizeItem);
                            // The slot arithmetic matches the branch above: three slots per
                            // profile, and the zone number starts at 0.
                            Multimedia.Device_GM51W.SetLED_Customize_Speed_Data((byte)(iProfile * 3 + zoneNumber), Convert.ToInt32(Slider_LightSpeed_Advanced._slider.Value), customizeItem);
                            Multimedia.Device_GM51W.EnableRemoteControl();
                            Multimedia.Device_GM51W.SetLED_Customize_Data((byte)(iProfile * 3 + zoneNumber), Multimedia.Device_GM51W.LED_Custom_Group[iProfile * 3 + zoneNumber]);
                            Panel_GM51W_Customize.SetEffect();
                            Multimedia.Device_GM51W.SetIntoCustomize(false);
                            Multimedia.Device_GM51W.DisableRemoteControl();
                            PerKey_UI_Lock();
                        }
                    }
                    break;

                case "VID_0DB0&PID_87CF": // VERSA M300 風扇特仕
                    // Same flow again for Panel_VERSA300Elite_Customize and its device helper,
                    // with the same Uid rules and slot numbering.
                    foreach (RadioButton radiobutton in Panel_VERSA300Elite_Customize.wrapPanel_Zone_SelectArea.Children.OfType<RadioButton>())
                    {

                        int iProfile = CurrentProfileIndex - 1;
                        int zoneNumber = Convert.ToInt32(radiobutton.Uid) - 1;
                        int customizeItem = 0;
                        Class_VERSA300Elite.ZoneItem zoneItem = Class_VERSA300Elite.List_Profile_Zone[iProfile][zoneNumber];
                        if (radiobutton.IsChecked == true)
                        {
                            foreach (ComboBox combobox in Panel_VERSA300Elite_Customize.wrapPanel_Zone_ComboBox.Children.OfType<ComboBox>())
                            {
                                if (combobox.Uid == radiobutton.Uid)
                                {
                                    customizeItem = combobox.SelectedIndex;
                                }
                            }

                            zoneItem.List_StyleItem[customizeItem].LightSpeed = Convert.ToInt32(Slider_LightSpeed_Advanced._slider.Value);

                            customizeItem = Multimedia.Device_VERSA300Elite.CustomizeItemToStyle(customizeItem);
                            // The speed command again uses the converted style value, not the
                            // combo box index stored into the model just before.
                            Multimedia.Device_VERSA300Elite.SetLED_Customize_Speed_Data((byte)(iProfile * 3 + zoneNumber), Convert.ToInt32(Slider_LightSpeed_Advanced._slider.Value), customizeItem);
                            Multimedia.Device_VERSA300Elite.EnableRemoteControl();
                            Multimedia.Device_VERSA300Elite.SetLED_Customize_Data((byte)(iProfile * 3 + zoneNumber), Multimedia.Device_VERSA300Elite.LED_Custom_Group[iProfile * 3 + zoneNumber]);
                            Panel_VERSA300Elite_Customize.SetEffect();
                            Multimedia.Device_VERSA300Elite.SetIntoCustomize(false);
                            Multimedia.Device_VERSA300Elite.DisableRemoteControl();
                            PerKey_UI_Lock();
                        }
                    }
                    break;

                case "VID_0DB0&PID_BB4B":
                    // Same flow for the Panel_VERSA_WIRELESS_MLG_EDITION_Customize panel and its
                    // device helper.
                    foreach (RadioButton radiobutton in Panel_VERSA_WIRELESS_MLG_EDITION_Customize.wrapPanel_Zone_SelectArea.Children.OfType<RadioButton>())
                    {

                        int iProfile = CurrentProfileIndex - 1;
                        int zoneNumber = Convert.ToInt32(radiobutton.Uid) - 1;
                        int customizeItem = 0;
                        Class_VERSA_WIRELESS_MLG_EDITION.ZoneItem zoneItem = Class_VERSA_WIRELESS_MLG_EDITION.List_Profile_Zone[iProfile][zoneNumber];
                        if (radiobutton.IsChecked == true)
                        {
                            foreach (ComboBox combobox in Panel_VERSA_WIRELESS_MLG_EDITION_Customize.wrapPanel_Zone_ComboBox.Children.OfType<ComboBox>())
                            {
                                if (combobox.Uid == radiobutton.Uid)
                                {
                                    customizeItem = combobox.SelectedIndex;
                                }
                            }

                            zoneItem.List_StyleItem[customizeItem].LightSpeed = Convert.ToInt32(Slider_LightSpeed_Advanced._slider.Value);

                            customizeItem = Multimedia.Device_VERSA_WIRELESS_MLG_EDITION.CustomizeItemToStyle(customizeItem);
                            // Slot numbering and call order are the same as the GM51 branch: the
                            // speed first, then the customize data between enabling and disabling
                            // remote control.
                            Multimedia.Device_VERSA_WIRELESS_MLG_EDITION.SetLED_Customize_Speed_Data((byte)(iProfile * 3 + zoneNumber), Convert.ToInt32(Slider_LightSpeed_Advanced._slider.Value), customizeItem);
                            Multimedia.Device_VERSA_WIRELESS_MLG_EDITION.EnableRemoteControl();
                            Multimedia.Device_VERSA_WIRELESS_MLG_EDITION.SetLED_Customize_Data((byte)(iProfile * 3 + zoneNumber), Multimedia.Device_VERSA_WIRELESS_MLG_EDITION.LED_Custom_Group[iProfile * 3 + zoneNumber]);
                            Panel_VERSA_WIRELESS_MLG_EDITION_Customize.SetEffect();
                            Multimedia.Device_VERSA_WIRELESS_MLG_EDITION.SetIntoCustomize(false);
                            Multimedia.Device_VERSA_WIRELESS_MLG_EDITION.DisableRemoteControl();
                            PerKey_UI_Lock();
                        }
                    }
                    break;

                case "VID_0DB0&PID_361A": // VERSA M300 Pro
                case "VID_0DB0&PID_1FC6": // VERSA M300 Pro
                    // Only Customize mode stores a speed. This group accepts six sub-styles,
                    // including Reactive and Radar.
                    if (DataCenter.CurrentStyle == EnumStyle.Customize)
                    {
                        switch (DataCenter.Current_ComboBox_Customized_Style) //if Selecting Item is not Customize, record currrent light speed value
                        {
                            case EnumStyle.Breath:
                            case EnumStyle.Reactive:
                            case EnumStyle.Radar:
                            case EnumStyle.ColorCycle:
                            case EnumStyle.Wave:
                            case EnumStyle.Dance:
                                DataCenter.Current_ComboBox_Customized_StyleItem.LightSpeed = Convert.ToInt32(Slider_LightSpeed_Advanced._slider.Value);
                                break;

                            default:

                                break;
                        }
                    }
                    // The lock and device update run whatever the current style is.
                    DataCenter.ML_LockUI();
                    Panel_Mouse_VERSA_PRO_WIRELESS.Set_Device_Light();
                    break;

                case "VID_0DB0&PID_8BA3": // VERSA M300 WIRELESS 8K                
                case "VID_0DB0&PID_E77E": // VERSA M300 WIRELESS 8K 
                    // In Customize mode only breath and color cycle store the speed. The lock and
                    // light update below run in every mode.
                    if (DataCenter.CurrentStyle == EnumStyle.Customize)
                    {
                        switch (DataCenter.Current_ComboBox_Customized_Style) //if Selecting Item is not Customize, record currrent light speed value
                        {
                            case EnumStyle.Breath:
                            case EnumStyle.ColorCycle:
                                DataCenter.Current_ComboBox_Customized_StyleItem.LightSpeed = Convert.ToInt32(Slider_LightSpeed_Advanced._slider.Value);
                                break;

                            default:

                                break;
                        }
                    }

                    DataCenter.ML_LockUI();
                    Panel_VERSA_300_WIRELESS_8K.Set_Device_Light();
                    break;

                case "VID_0DB0&PID_40C1":
                case "VID_0DB0&PID_4C42":
                    // Zone and combo box lookup work as in the GM51 branch, but the speed is sent
                    // through registry values instead of direct device calls.
                    foreach (RadioButton radiobutton in Panel_Liberator.wrapPanel_Zone_SelectArea.Children.OfType<RadioButton>())
                    {
                        int iProfile = CurrentProfileIndex - 1;
                        int zoneNumber = Convert.ToInt32(radiobutton.Uid) - 1;
                        int customizeItem = 0;
                        Class_Liberator.ZoneItem zoneItem = Class_Liberator.List_Profile_Zone[iProfile][zoneNumber];
                        if (radiobutton.IsChecked == true)
                        {
                            foreach (ComboBox combobox in Panel_Liberator.wrapPanel_Zone_ComboBox.Children.OfType<ComboBox>())
                            {
                                if (combobox.Uid == radiobutton.Uid)
                                {
                                    customizeItem = combobox.SelectedIndex;
                                }
                            }

                            zoneItem.List_StyleItem[customizeItem].LightSpeed = Convert.ToInt32(Slider_LightSpeed_Advanced._slider.Value);
                            // Here the UI is locked before the data is sent, unlike the GM51-style
                            // branches, which lock last.
                            PerKey_UI_Lock();
                            // ledSetting.speed is overwritten with the slider value, and the whole
                            // settings object is serialized next, so the other fields go out as
                            // they currently stand.
                            Multimedia.Device_Liberator.ledSetting.speed = Convert.ToInt32(Slider_LightSpeed_Advanced._slider.Value);
                            string marshalledData;
                            // The settings object is turned into a JSON string for the ML_DATA
                            // registry value.
                            marshalledData = CS_CommonAPI.EX_JSON.JSONSerializer<Class_Liberator.LedSettingData>(Multimedia.Device_Liberator.ledSetting);
                            // ML_CMD is first set to empty and, after a 10 ms pause, ML_DATA is
                            // written. The command value only becomes the preview command once the
                            // new data is in place. Both tags in this branch write the same
                            // command text.
                            MainData.SetRegKey("LED", "ML_CMD", "", Microsoft.Win32.RegistryValueKind.String);
                            System.Threading.Thread.Sleep(10);
                            MainData.SetRegKey("LED", "ML_DATA", marshalledData, Microsoft.Win32.RegistryValueKind.String);
                            MainData.SetRegKey("LED", "ML_CMD", "PreviewEffect_VID_0DB0&PID_40C1", Microsoft.Win32.RegistryValueKind.String);
                        }
                    }
                    break;

                case "VID_0DB0&PID_DDD1":
                    // Zone and combo box lookup as in the GM51 branch; the new speed goes into
                    // ledSetting.customize_speed and is applied by the panel.
                    foreach (RadioButton radiobutton in Panel_Gamepad.wrapPanel_Zone_SelectArea.Children.OfType<RadioButton>())
                    {
                        int iProfile = CurrentProfileIndex - 1;
                        int zoneNumber = Convert.ToInt32(radiobutton.Uid) - 1;
                        int customizeItem = 0;
                        Class_Gamepad.ZoneItem zoneItem = Class_Gamepad.List_Profile_Zone[iProfile][zoneNumber];
                        if (radiobutton.IsChecked == true)
                        {
                            foreach (ComboBox combobox in Panel_Gamepad.wrapPanel_Zone_ComboBox.Children.OfType<ComboBox>())
                            {
                                if (combobox.Uid == radiobutton.Uid)
                                {
                                    customizeItem = combobox.SelectedIndex;
                                }
                            }

                            zoneItem.List_StyleItem[customizeItem].LightSpeed = Convert.ToInt32(Slider_LightSpeed_Advanced._slider.Value);
                            // The UI is locked after the model is updated and before the device
                            // setting changes.
                            PerKey_UI_Lock();
                            Multimedia.Device_Gamepad.ledSetting.customize_speed = Convert.ToInt32(Slider_LightSpeed_Advanced._slider.Value);
                            // The panel method sends the customize speed together with the
                            // brightness, so the brightness setting is sent again as well.
                            Panel_Gamepad.SetLedEffectsCustomizeSpeedBrightness();

                        }
                    }                    
                    break;

                // Tags without a branch leave all data and devices unchanged.
                default:
                    break;
            }
        }
    }
}
