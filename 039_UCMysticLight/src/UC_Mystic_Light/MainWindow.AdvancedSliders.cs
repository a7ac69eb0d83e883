/*
 * Applies the advanced wave-length, brightness and wave-direction controls to the lighting model
 * of whichever device is current, and then pushes the change to the device or its panel. Each
 * handler picks its path from the device tag, which is the second '|'-separated field of
 * CurrentPartTag. The per-key, 24-zone, 25-zone and 26-zone paths store the value for the selected
 * style and re-apply the effect only when at least one key is selected. The per-zone paths write
 * every checked zone radio button straight to its device slot. The remaining handlers run a
 * hand-drawn caret for text boxes, keep two shape check boxes exclusive, clear recent-colour
 * picks, block spaces and right-clicks in the name box, and pass wheel scrolling to an outer
 * ScrollViewer once the inner one is at an end.
 */
namespace UC_Mystic_Light
{
    using CS_CommonAPI;
    using Microsoft.Win32;
    using static UC_Mystic_Light.Multimedia;
    using System;
    using System.Linq;
    using System.Runtime.Serialization.Json;
    using System.Threading;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Interop;
    using System.Windows.Markup;
    using System.Windows.Media;
    using System.Windows.Media.Animation;
    using System.Windows.Media.Effects;
    using System.Windows.Threading;

    public partial class MainWindow : UserControl, IComponentConnector
    {
        #region Slider 進階模式
        /// <summary>
        /// Runs when the wave-length slider is released, so a drag is stored and sent once rather
        /// than on every value change. The value is scaled per device family and per style before
        /// it is stored in the current profile's model.
        /// </summary>
        private void Slider_WaveLenth_Advanced_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // CurrentPartTag must contain at least one '|'. If it does not, indexing [1] throws. A
            // tag that matches no case leaves every model untouched.
            switch (CurrentPartTag.Split('|')[1])
            {
                case "VID_1462&PID_1565":
                    // Finds the first part item that has the same MainDevice as the current part,
                    // so several parts of one main device share one DeviceData slot.
                    var Device_Index = MainData.List_PartItem.FindIndex(x => x.MainDevice == MainData.List_PartItem[CurrentPartIndex].MainDevice);
                    // CurrentProfileIndex counts from 1 and the profile lists count from 0, so
                    // profile 1 reads ProfileData[0].
                    var Style_SelectIndex = Class_PerKey.List_Profile_PerKey.ProfileData[CurrentProfileIndex - 1].DeviceData[Device_Index].StyleSelectIndex;
                    var KeySetting_SelectedIndex = Class_PerKey.List_Profile_PerKey.ProfileData[CurrentProfileIndex - 1].DeviceData[Device_Index].StyleData[Style_SelectIndex].PerKey_Cust_Item.Cust_StyleSelectedIndex;
                    var StyleSetting = Class_PerKey.List_Profile_PerKey.ProfileData[CurrentProfileIndex - 1].DeviceData[Device_Index].StyleData[Style_SelectIndex].PerKey_Cust_Item;

                    // Only Wave, Comet and Ripple take a wave length here. Any other style leaves
                    // the stored value as it was, but the re-apply loop below still runs.
                    switch (StyleSetting.List_StyleItem[KeySetting_SelectedIndex].Style)
                    {
                        case EnumStyle.Wave:
                            // For per-key Wave the slider value is halved before it is stored. A
                            // slider at 40 stores 20.
                            Class_PerKey.List_Profile_PerKey.ProfileData[CurrentProfileIndex - 1].DeviceData[Device_Index].StyleData[Style_SelectIndex].PerKey_Cust_Item.List_StyleItem[KeySetting_SelectedIndex].WaveLenth
                                = Convert.ToDouble(Slider_WaveLenth_Advanced._slider.Value / 2);
                            break;

                        case EnumStyle.Comet:
                        case EnumStyle.Ripple:
                            // Comet and Ripple store the raw slider value, so the same slider at
                            // 40 stores 40.
                            Class_PerKey.List_Profile_PerKey.ProfileData[CurrentProfileIndex - 1].DeviceData[Device_Index].StyleData[Style_SelectIndex].PerKey_Cust_Item.List_StyleItem[KeySetting_SelectedIndex].WaveLenth
                                = Slider_WaveLenth_Advanced._slider.Value;
                            break;
                    }
                    // The effect is re-sent only if some key is selected. With none selected the
                    // new value stays in the model and nothing reaches the device.
                    for (int i = 0; i < StyleSetting.List_PerKey_KeySetting.Count; i++)
                    {
                        if (StyleSetting.List_PerKey_KeySetting[i].isKeySelected == true)
                        {
                            this.PerKey_UI_Lock();
                            Panel_PerKey.SyncSettingtoUI();
                            Panel_PerKey.PerKey_SetEffect();
                            // Returning on the first selected key means the lock, sync and set run
                            // once however many keys are selected.
                            return;
                        }
                    }
                    break;

                // Both tags share the 24-zone model. Only a Wave style takes the wave length, and
                // it is stored at one tenth of the slider value.
                case "VID_1462&PID_1603":
                case "VID_0DB0&PID_1607":
                    var _Device_Index = MainData.List_PartItem.FindIndex(x => x.MainDevice == MainData.List_PartItem[CurrentPartIndex].MainDevice);
                    var _Style_SelectIndex = Class_24Zone.List_Profile_24Zone[CurrentProfileIndex - 1].DeviceData[_Device_Index].StyleSelectIndex;
                    var _Device_Customized_Setting = Class_24Zone.List_Profile_24Zone[CurrentProfileIndex - 1].DeviceData[_Device_Index].StyleData[_Style_SelectIndex].Device_Customized_Setting;
                    var _KeySetting_SelectedIndex = _Device_Customized_Setting.Cust_StyleSelectedIndex;

                    if (_Device_Customized_Setting.List_StyleItem[_KeySetting_SelectedIndex].Style == EnumStyle.Wave)
                    {
                        // A slider at 50 stores 5 here, against 25 on the per-key path for the
                        // same slider position.
                        Class_24Zone.List_Profile_24Zone[CurrentProfileIndex - 1].DeviceData[_Device_Index].StyleData[_Style_SelectIndex].Device_Customized_Setting.List_StyleItem[_KeySetting_SelectedIndex].WaveLenth
                            = Convert.ToDouble(Slider_WaveLenth_Advanced._slider.Value / 10);
                    }
                    // The break leaves the loop after the first selected key, so the effect is
                    // applied once, the same as the return in the per-key path.
                    for (int i = 0; i < _Device_Customized_Setting.List_KeySetting.Count; i++)
                    {
                        if (_Device_Customized_Setting.List_KeySetting[i].isKeySelected == true)
                        {
                            this.PerKey_UI_Lock();
                            Panel_24Zone.SyncSettingtoUI();
                            Panel_24Zone.Device_SetEffect();
                            break;
                        }
                    }
                    break;

                // These tags work on the style item and key list that DataCenter holds as current,
                // rather than indexing into profile lists, and lock the UI through
                // DataCenter.ML_LockUI.
                case "VID_0DB0&PID_1801":
                case "VID_0DB0&PID_2654":
                    if (DataCenter.Current_Cust_StyleItem_Style == EnumStyle.Wave)
                    {
                        DataCenter.Current_Cust_StyleItem.WaveLenth
                            = Convert.ToDouble(Slider_WaveLenth_Advanced._slider.Value / 10);
                    }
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
                    break;
                // Same as the 25-zone path, with the same tenth scaling, but sync and apply go
                // through Panel_26Zone.
                case "VID_0DB0&PID_1605":
                    if (DataCenter.Current_Cust_StyleItem_Style == EnumStyle.Wave)
                    {
                        DataCenter.Current_Cust_StyleItem.WaveLenth
                            = Convert.ToDouble(Slider_WaveLenth_Advanced._slider.Value / 10);
                    }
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
                    break;
                case "VID_0DB0&PID_0D51":
                    // Visits every zone radio button but writes only the checked ones. Uid is
                    // parsed and the zone item is looked up before the IsChecked test, so every
                    // button's Uid must parse as an integer and match an existing zone.
                    foreach (RadioButton item in Panel_GM51_Customize.wrapPanel_Zone_SelectArea.Children.OfType<RadioButton>())
                    {
                        int Profile_Index = CurrentProfileIndex - 1;
                        // Zone Uids count from 1. Uid "1" is zone index 0.
                        int Zone_Index = Convert.ToInt32(item.Uid) - 1;
                        Class_GM51.ZoneItem P = Class_GM51.List_Profile_Zone[Profile_Index][Zone_Index];
                        if (item.IsChecked == true)
                        {
                            // The wave length always goes into style slot 6 of the zone.
                            // Convert.ToInt32 rounds to the nearest whole number, taking the even
                            // one on a tie, so 7.5 becomes 8 and 6.5 becomes 6.
                            P.List_StyleItem[6].WaveLenth = Convert.ToInt32(Slider_WaveLenth_Advanced._slider.Value);
                            // The device slot assumes three zones per profile. Profile 2 with zone
                            // Uid "3" gives 1*3+2 = 5, cast to a byte.
                            Device_GM51.SetLED_Customize_FadeOut_Data((byte)(Profile_Index * 3 + Zone_Index), Convert.ToInt32(Slider_WaveLenth_Advanced._slider.Value));
                            // The fade-out value is staged first. The slot's LED group is then
                            // sent between EnableRemoteControl and DisableRemoteControl, and
                            // SetIntoCustomize(false) is the last device call before remote
                            // control is released.
                            Device_GM51.EnableRemoteControl();
                            Device_GM51.SetLED_Customize_Data((byte)(Profile_Index * 3 + Zone_Index), Device_GM51.LED_Custom_Group[Profile_Index * 3 + Zone_Index]);
                            Panel_GM51_Customize.SetEffect();
                            Device_GM51.SetIntoCustomize(false);
                            Device_GM51.DisableRemoteControl();
                            this.PerKey_UI_Lock();
                        }
                    }
                    break;

                case "VID_0DB0&PID_0D5B":
                    // Same sequence as the GM51 path, against the GM51W panel, model and device.
                    foreach (RadioButton item in Panel_GM51W_Customize.wrapPanel_Zone_SelectArea.Children.OfType<RadioButton>())
                    {
                        int Profile_Index = CurrentProfileIndex - 1;
                        int Zone_Index = Convert.ToInt32(item.Uid) - 1;
                        Class_GM51W.ZoneItem P = Class_GM51W.List_Profile_Zone[Profile_Index][Zone_Index];
                        if (item.IsChecked == true)
                        {
                            P.List_StyleItem[6].WaveLenth = Convert.ToInt32(Slider_WaveLenth_Advanced._slider.Value);
                            Device_GM51W.SetLED_Customize_FadeOut_Data((byte)(Profile_Index * 3 + Zone_Index), Convert.ToInt32(Slider_WaveLenth_Advanced._slider.Value));
                            Device_GM51W.EnableRemoteControl();
                            Device_GM51W.SetLED_Customize_Data((byte)(Profile_Index * 3 + Zone_Index), Device_GM51W.LED_Custom_Group[Profile_Index * 3 + Zone_Index]);
                            Panel_GM51W_Customize.SetEffect();
                            Device_GM51W.SetIntoCustomize(false);
                            Device_GM51W.DisableRemoteControl();
                            this.PerKey_UI_Lock();
                        }
                    }
                    break;

                case "VID_0DB0&PID_87CF":
                    // Same zone-by-zone sequence as the GM51 path, for the VERSA300Elite panel,
                    // model and device.
                    foreach (RadioButton item in Panel_VERSA300Elite_Customize.wrapPanel_Zone_SelectArea.Children.OfType<RadioButton>())
                    {
                        int Profile_Index = CurrentProfileIndex - 1;
                        int Zone_Index = Convert.ToInt32(item.Uid) - 1;
                        Class_VERSA300Elite.ZoneItem P = Class_VERSA300Elite.List_Profile_Zone[Profile_Index][Zone_Index];
                        if (item.IsChecked == true)
                        {
                            P.List_StyleItem[6].WaveLenth = Convert.ToInt32(Slider_WaveLenth_Advanced._slider.Value);
                            Device_VERSA300Elite.SetLED_Customize_FadeOut_Data((byte)(Profile_Index * 3 + Zone_Index), Convert.ToInt32(Slider_WaveLenth_Advanced._slider.Value));
                            Device_VERSA300Elite.EnableRemoteControl();
                            Device_VERSA300Elite.SetLED_Customize_Data((byte)(Profile_Index * 3 + Zone_Index), Device_VERSA300Elite.LED_Custom_Group[Profile_Index * 3 + Zone_Index]);
                            Panel_VERSA300Elite_Customize.SetEffect();
                            Device_VERSA300Elite.SetIntoCustomize(false);
                            Device_VERSA300Elite.DisableRemoteControl();
                            this.PerKey_UI_Lock();
                        }
                    }
                    break;

                case "VID_0DB0&PID_BB4B":
                    // Same zone-by-zone sequence again, for the VERSA_WIRELESS_MLG_EDITION panel,
                    // model and device.
                    foreach (RadioButton item in Panel_VERSA_WIRELESS_MLG_EDITION_Customize.wrapPanel_Zone_SelectArea.Children.OfType<RadioButton>())
                    {
                        int Profile_Index = CurrentProfileIndex - 1;
                        int Zone_Index = Convert.ToInt32(item.Uid) - 1;
                        Class_VERSA_WIRELESS_MLG_EDITION.ZoneItem P = Class_VERSA_WIRELESS_MLG_EDITION.List_Profile_Zone[Profile_Index][Zone_Index];
                        if (item.IsChecked == true)
                        {
                            P.List_StyleItem[6].WaveLenth = Convert.ToInt32(Slider_WaveLenth_Advanced._slider.Value);
                            Device_VERSA_WIRELESS_MLG_EDITION.SetLED_Customize_FadeOut_Data((byte)(Profile_Index * 3 + Zone_Index), Convert.ToInt32(Slider_WaveLenth_Advanced._slider.Value));
                            Device_VERSA_WIRELESS_MLG_EDITION.EnableRemoteControl();
                            Device_VERSA_WIRELESS_MLG_EDITION.SetLED_Customize_Data((byte)(Profile_Index * 3 + Zone_Index), Device_VERSA_WIRELESS_MLG_EDITION.LED_Custom_Group[Profile_Index * 3 + Zone_Index]);
                            Panel_VERSA_WIRELESS_MLG_EDITION_Customize.SetEffect();
                            Device_VERSA_WIRELESS_MLG_EDITION.SetIntoCustomize(false);
                            Device_VERSA_WIRELESS_MLG_EDITION.DisableRemoteControl();
                            this.PerKey_UI_Lock();
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Runs when the brightness slider is released. For each checked zone it finds that zone's
        /// effect combo box, stores the brightness under that effect, and sends it to the device in
        /// the family's own way.
        /// </summary>
        private void Slider_Brightness_Advanced_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            switch (CurrentPartTag.Split('|')[1])
            {
                case "VID_0DB0&PID_0D51":
                    foreach (RadioButton item in Panel_GM51_Customize.wrapPanel_Zone_SelectArea.Children.OfType<RadioButton>())
                    {
                        int Profile_Index = CurrentProfileIndex - 1;
                        int Zone_Index = Convert.ToInt32(item.Uid) - 1;
                        // Stays 0 if no combo box shares the zone's Uid, so the brightness then
                        // goes to effect item 0.
                        int LightEffectType_Index = 0;
                        Class_GM51.ZoneItem P = Class_GM51.List_Profile_Zone[Profile_Index][Zone_Index];
                        if (item.IsChecked == true)
                        {
                            // Combo boxes are paired with zones by equal Uid strings. If several
                            // match, the last one visited wins.
                            foreach (var combox in Panel_GM51_Customize.wrapPanel_Zone_ComboBox.Children.OfType<ComboBox>())
                            {
                                if (combox.Uid == item.Uid)
                                {
                                    LightEffectType_Index = combox.SelectedIndex;
                                }
                            }
                            // The model is indexed by the combo box position, so this write must
                            // come before the next line replaces LightEffectType_Index with the
                            // device's style code.
                            P.List_StyleItem[LightEffectType_Index].Brightness = Convert.ToInt32(Slider_Brightness_Advanced._slider.Value);
                            // Maps the combo box position to the style value the device call
                            // expects. From here on the variable holds that style value, not the
                            // list position.
                            LightEffectType_Index = Device_GM51.CustomizeItemToStyle(LightEffectType_Index);
                            // Sends the rounded brightness for slot Profile_Index*3+Zone_Index and
                            // the mapped style. The send, customize and release steps that follow
                            // run in the same order as on the wave-length path.
                            Device_GM51.SetLED_Customize_Brightness_Data((byte)(Profile_Index * 3 + Zone_Index), Convert.ToInt32(Slider_Brightness_Advanced._slider.Value), LightEffectType_Index);
                            Device_GM51.EnableRemoteControl();
                            Device_GM51.SetLED_Customize_Data((byte)(Profile_Index * 3 + Zone_Index), Device_GM51.LED_Custom_Group[Profile_Index * 3 + Zone_Index]);
                            Panel_GM51_Customize.SetEffect();
                            Device_GM51.SetIntoCustomize(false);
                            Device_GM51.DisableRemoteControl();
                            this.PerKey_UI_Lock();
                        }
                    }
                    break;

                case "VID_0DB0&PID_0D5B":
                    // Same brightness sequence as the GM51 path, against the GM51W controls and
                    // device.
                    foreach (RadioButton item in Panel_GM51W_Customize.wrapPanel_Zone_SelectArea.Children.OfType<RadioButton>())
                    {
                        int Profile_Index = CurrentProfileIndex - 1;
                        int Zone_Index = Convert.ToInt32(item.Uid) - 1;
                        int LightEffectType_Index = 0;
                        Class_GM51W.ZoneItem P = Class_GM51W.List_Profile_Zone[Profile_Index][Zone_Index];
                        if (item.IsChecked == true)
                        {
                            foreach (var combox in Panel_GM51W_Customize.wrapPanel_Zone_ComboBox.Children.OfType<ComboBox>())
                            {
                                if (combox.Uid == item.Uid)
                                {
                                    LightEffectType_Index = combox.SelectedIndex;
                                }
                            }
                            P.List_StyleItem[LightEffectType_Index].Brightness = Convert.ToInt32(Slider_Brightness_Advanced._slider.Value);
                            LightEffectType_Index = Device_GM51W.CustomizeItemToStyle(LightEffectType_Index);
                            Device_GM51W.SetLED_Customize_Brightness_Data((byte)(Profile_Index * 3 + Zone_Index), Convert.ToInt32(Slider_Brightness_Advanced._slider.Value), LightEffectType_Index);
                            Device_GM51W.EnableRemoteControl();
                            Device_GM51W.SetLED_Customize_Data((byte)(Profile_Index * 3 + Zone_Index), Device_GM51W.LED_Custom_Group[Profile_Index * 3 + Zone_Index]);
                            Panel_GM51W_Customize.SetEffect();
                            Device_GM51W.SetIntoCustomize(false);
                            Device_GM51W.DisableRemoteControl();
                            this.PerKey_UI_Lock();
                        }
                    }
                    break;

                case "VID_0DB0&PID_87CF":
                    // Same brightness sequence for the VERSA300Elite controls and device.
                    foreach (RadioButton item in Panel_VERSA300Elite_Customize.wrapPanel_Zone_SelectArea.Children.OfType<RadioButton>())
                    {
                        int Profile_Index = CurrentProfileIndex - 1;
                        int Zone_Index = Convert.ToInt32(item.Uid) - 1;
                        int LightEffectType_Index = 0;
                        Class_VERSA300Elite.ZoneItem P = Class_VERSA300Elite.List_Profile_Zone[Profile_Index][Zone_Index];
                        if (item.IsChecked == true)
                        {
                            foreach (var combox in Panel_VERSA300Elite_Customize.wrapPanel_Zone_ComboBox.Children.OfType<ComboBox>())
                            {
                                if (combox.Uid == item.Uid)
                                {
                                    LightEffectType_Index = combox.SelectedIndex;
                                }
                            }
                            P.List_StyleItem[LightEffectType_Index].Brightness = Convert.ToInt32(Slider_Brightness_Advanced._slider.Value);
                            LightEffectType_Index = Device_VERSA300Elite.CustomizeItemToStyle(LightEffectType_Index);
                            Device_VERSA300Elite.SetLED_Customize_Brightness_Data((byte)(Profile_Index * 3 + Zone_Index), Convert.ToInt32(Slider_Brightness_Advanced._slider.Value), LightEffectType_Index);
                            Device_VERSA300Elite.EnableRemoteControl();
                            Device_VERSA300Elite.SetLED_Customize_Data((byte)(Profile_Index * 3 + Zone_Index), Device_VERSA300Elite.LED_Custom_Group[Profile_Index * 3 + Zone_Index]);
                            Panel_VERSA300Elite_Customize.SetEffect();
                            Device_VERSA300Elite.SetIntoCustomize(false);
                            Device_VERSA300Elite.DisableRemoteControl();
                            this.PerKey_UI_Lock();
                        }
                    }
                    break;

                case "VID_0DB0&PID_BB4B":
                    // Same brightness sequence for the VERSA_WIRELESS_MLG_EDITION controls and
                    // device.
                    foreach (RadioButton item in Panel_VERSA_WIRELESS_MLG_EDITION_Customize.wrapPanel_Zone_SelectArea.Children.OfType<RadioButton>())
                    {
                        int Profile_Index = CurrentProfileIndex - 1;
                        int Zone_Index = Convert.ToInt32(item.Uid) - 1;
                        int LightEffectType_Index = 0;
                        Class_VERSA_WIRELESS_MLG_EDITION.ZoneItem P = Class_VERSA_WIRELESS_MLG_EDITION.List_Profile_Zone[Profile_Index][Zone_Index];
                        if (item.IsChecked == true)
                        {
                            foreach (var combox in Panel_VERSA_WIRELESS_MLG_EDITION_Customize.wrapPanel_Zone_ComboBox.Children.OfType<ComboBox>())
                            {
                                if (combox.Uid == item.Uid)
                                {
                                    LightEffectType_Index = combox.SelectedIndex;
                                }
                            }
                            P.List_StyleItem[LightEffectType_Index].Brightness = Convert.ToInt32(Slider_Brightness_Advanced._slider.Value);
                            LightEffectType_Index = Device_VERSA_WIRELESS_MLG_EDITION.CustomizeItemToStyle(LightEffectType_Index);
                            Device_VERSA_WIRELESS_MLG_EDITION.SetLED_Customize_Brightness_Data((byte)(Profile_Index * 3 + Zone_Index), Convert.ToInt32(Slider_Brightness_Advanced._slider.Value), LightEffectType_Index);
                            Device_VERSA_WIRELESS_MLG_EDITION.EnableRemoteControl();
                            Device_VERSA_WIRELESS_MLG_EDITION.SetLED_Customize_Data((byte)(Profile_Index * 3 + Zone_Index), Device_VERSA_WIRELESS_MLG_EDITION.LED_Custom_Group[Profile_Index * 3 + Zone_Index]);
                            Panel_VERSA_WIRELESS_MLG_EDITION_Customize.SetEffect();
                            Device_VERSA_WIRELESS_MLG_EDITION.SetIntoCustomize(false);
                            Device_VERSA_WIRELESS_MLG_EDITION.DisableRemoteControl();
                            this.PerKey_UI_Lock();
                        }
                    }
                    break;

                // These two tags send no device call. Instead they serialize the shared LED
                // settings and hand them over through registry values, once for each checked zone.
                case "VID_0DB0&PID_40C1":
                case "VID_0DB0&PID_4C42":
                    foreach (RadioButton item in Panel_Liberator.wrapPanel_Zone_SelectArea.Children.OfType<RadioButton>())
                    {
                        int Profile_Index = CurrentProfileIndex - 1;
                        int Zone_Index = Convert.ToInt32(item.Uid) - 1;
                        int LightEffectType_Index = 0;
                        Class_Liberator.ZoneItem P = Class_Liberator.List_Profile_Zone[Profile_Index][Zone_Index];
                        if (item.IsChecked == true)
                        {
                            foreach (var combox in Panel_Liberator.wrapPanel_Zone_ComboBox.Children.OfType<ComboBox>())
                            {
                                if (combox.Uid == item.Uid)
                                {
                                    LightEffectType_Index = combox.SelectedIndex;
                                }
                            }
                            P.List_StyleItem[LightEffectType_Index].Brightness = Convert.ToInt32(Slider_Brightness_Advanced._slider.Value);

                            // The UI is locked before the registry writes begin.
                            this.PerKey_UI_Lock();
                            // This brightness is a single value on Device_Liberator.ledSetting,
                            // not a per-zone one, so every checked zone writes the same number
                            // into it.
                            Device_Liberator.ledSetting.brightness = Convert.ToInt32(Slider_Brightness_Advanced._slider.Value);
                            // Serializes the whole settings object to JSON, so the data value
                            // always carries the full current state and not only the brightness.
                            string JsonData = EX_JSON.JSONSerializer<Class_Liberator.LedSettingData>(Device_Liberator.ledSetting);
                            // Blanks the command value first, so that on every call it moves from
                            // empty to the command text, even when the text is the same as last
                            // time.
                            MainData.SetRegKey("LED", "ML_CMD", "", RegistryValueKind.String);
                            // Pauses 10 ms between blanking the command and writing the data,
                            // which keeps the two writes apart in time.
                            Thread.Sleep(10);
                            MainData.SetRegKey("LED", "ML_DATA", JsonData, RegistryValueKind.String);
                            // The command is written only after ML_DATA holds the new JSON. Its
                            // text names the 40C1 tag for both of the case labels above.
                            MainData.SetRegKey("LED", "ML_CMD", "PreviewEffect_VID_0DB0&PID_40C1", RegistryValueKind.String);
                        }
                    }
                    break;

                // The gamepad path stores the brightness in its zone model and leaves the device
                // update to the panel.
                case "VID_0DB0&PID_DDD1":
                    foreach (RadioButton item in Panel_Gamepad.wrapPanel_Zone_SelectArea.Children.OfType<RadioButton>())
                    {
                        int Profile_Index = CurrentProfileIndex - 1;
                        int Zone_Index = Convert.ToInt32(item.Uid) - 1;
                        int LightEffectType_Index = 0;
                        Class_Gamepad.ZoneItem P = Class_Gamepad.List_Profile_Zone[Profile_Index][Zone_Index];
                        if (item.IsChecked == true)
                        {
                            foreach (var combox in Panel_Gamepad.wrapPanel_Zone_ComboBox.Children.OfType<ComboBox>())
                            {
                                if (combox.Uid == item.Uid)
                                {
                                    LightEffectType_Index = combox.SelectedIndex;
                                }
                            }
                            P.List_StyleItem[LightEffectType_Index].Brightness = Convert.ToInt32(Slider_Brightness_Advanced._slider.Value);
                            this.PerKey_UI_Lock();
                            // Reads the stored speed and brightness through the panel, which
                            // applies them.
                            Panel_Gamepad.SetLedEffectsCustomizeSpeedBrightness();
                        }
                    }
                    break;
            }
        }
        #endregion 進階模式


        /// <summary>
        /// Runs when a direction radio button is checked. The button's Uid holds the direction
        /// number, which is stored only when the selected style is Wave. The effect is re-applied
        /// only if a key is selected.
        /// </summary>
        private void RadioButton_PerKey_Advanced_Direction_Checked(object sender, RoutedEventArgs e)
        {
            switch (CurrentPartTag.Split('|')[1])
            {
                case "VID_1462&PID_1603":
                case "VID_0DB0&PID_1607":
                    {
                        var Device_Index = MainData.List_PartItem.FindIndex(x => x.MainDevice == MainData.List_PartItem[CurrentPartIndex].MainDevice);
                        var Style_SelectIndex = Class_24Zone.List_Profile_24Zone[CurrentProfileIndex - 1].DeviceData[Device_Index].StyleSelectIndex;
                        var Device_Customized_Setting = Class_24Zone.List_Profile_24Zone[CurrentProfileIndex - 1].DeviceData[Device_Index].StyleData[Style_SelectIndex].Device_Customized_Setting;
                        var KeySetting_SelectedIndex = Device_Customized_Setting.Cust_StyleSelectedIndex;

                        if (Device_Customized_Setting.List_StyleItem[KeySetting_SelectedIndex].Style == EnumStyle.Wave)
                        {
                            // Uid must parse as a number from 0 to 255. Convert.ToByte throws on
                            // anything outside that range or on non-numeric text.
                            Class_24Zone.List_Profile_24Zone[CurrentProfileIndex - 1].DeviceData[Device_Index].StyleData[Style_SelectIndex].Device_Customized_Setting.List_StyleItem[KeySetting_SelectedIndex].WaveDirection
                                = Convert.ToByte((sender as RadioButton).Uid);
                        }

                        for (int i = 0; i < Device_Customized_Setting.List_KeySetting.Count; i++)
                        {
                            if (Device_Customized_Setting.List_KeySetting[i].isKeySelected == true)
                            {
                                this.PerKey_UI_Lock();
                                Panel_24Zone.SyncSettingtoUI();
                                Panel_24Zone.Device_SetEffect();
                                break;
                            }
                        }
                    }
                    break;

                case "VID_0DB0&PID_1801":
                case "VID_0DB0&PID_2654":
                    // The sender is cast with 'as', so the handler expects to be wired only to
                    // RadioButtons. Any other sender makes the Uid read throw.
                    if (DataCenter.Current_Cust_StyleItem_Style == EnumStyle.Wave)
                    {
                        DataCenter.Current_Cust_StyleItem.WaveDirection
                            = Convert.ToByte((sender as RadioButton).Uid);
                    }

                    // With ?.Count a null key list makes the comparison false, so the loop is
                    // skipped and nothing is re-applied.
                    for (int i = 0; i < DataCenter.CurrentList_Cust_KeySetting?.Count; i++)
                    {
                        if (DataCenter.CurrentList_Cust_KeySetting[i].isKeySelected == true)
                        {
                            DataCenter.ML_LockUI();
                            Panel_25Zone.SyncSettingtoUI();
                            Panel_25Zone.Set_Device_Light();
                            break;
                        }
                    }
                    break;
                // Same as the 25-zone direction path, re-applied through Panel_26Zone.
                case "VID_0DB0&PID_1605":
                    if (DataCenter.Current_Cust_StyleItem_Style == EnumStyle.Wave)
                    {
                        DataCenter.Current_Cust_StyleItem.WaveDirection
                            = Convert.ToByte((sender as RadioButton).Uid);
                    }

                    for (int i = 0; i < DataCenter.CurrentList_Cust_KeySetting?.Count; i++)
                    {
                        if (DataCenter.CurrentList_Cust_KeySetting[i].isKeySelected == true)
                        {
                            DataCenter.ML_LockUI();
                            Panel_26Zone.SyncSettingtoUI();
                            Panel_26Zone.Set_Device_Light();
                            break;
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// This is a Preview handler, so it runs before the clicked picker handles the press.
        /// </summary>
        private void Grid_PopWindow_ColorPalette_PerKey_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            //Loop to check all pickers
            //Uncheck every picker the mouse is not over.
            foreach (RadioButton CP_radio in WrapPanel_PerKey_RecentColor.Children.OfType<RadioButton>())
            {
                // The picker under the pointer is left as it is, so its own click can still check
                // it.
                if (CP_radio.IsMouseOver == false)
                {
                    CP_radio.IsChecked = false;
                }
            }
        }

        /// <summary>
        /// Keeps chbSelectLine and chbSelectCircle mutually exclusive by the sender's Name. A
        /// sender with any other name changes nothing.
        /// </summary>
        private void ChbSelectShape_Checked(object sender, RoutedEventArgs e)
        {
            var checkBox = sender as CheckBox;
            if (checkBox.Name.Equals("chbSelectLine"))
            {
                if (this.chbSelectCircle.IsChecked == true)
                {
                    // Unchecking the other box raises its Unchecked event, not Checked, so this
                    // handler does not run again for it.
                    this.chbSelectCircle.IsChecked = false;
                }
            }
            else if (checkBox.Name.Equals("chbSelectCircle"))
            {
                if (this.chbSelectLine.IsChecked == true)
                {
                    this.chbSelectLine.IsChecked = false;
                }
            }
        }

        /// <summary>
        /// Shows the hand-drawn caret border when the name box takes focus and places it at the
        /// current caret. GetTextBoxFocus records the focus state.
        /// </summary>
        private void TbEditDeviceName_GotFocus(object sender, RoutedEventArgs e)
        {
            this.GetTextBoxFocus = true;
            this.Border_Caret.Visibility = Visibility.Visible;
            this.MoveCustomCaret(sender as TextBox);
        }

        /// <summary>
        /// Positions the hand-drawn caret for whichever of the two cycle-number boxes raised the
        /// event, matched by Name.
        /// </summary>
        private void tbxCycleNumber_SelectionChanged(object sender, RoutedEventArgs e)
        {
            var textbox = sender as TextBox;
            Rect_Caret = textbox.GetRectFromCharacterIndex(textbox.CaretIndex);
            // GetRectFromCharacterIndex can give an empty rect, whose X and Y are infinite, for
            // example before layout. The caret is then left where it was.
            if (!double.IsInfinity(Rect_Caret.X) && !double.IsInfinity(Rect_Caret.Y))
            {
                if (textbox.Name.Equals("JargbV2_tbxCycleNumber"))
                {
                    this.JargbV2_CycleNumber_Caret.Visibility = Visibility.Visible;
                    // The offset is taken relative to the canvas that holds the caret, and the
                    // character rect is added to it, so the caret lands over the character inside
                    // that canvas.
                    Point_Caret = textbox.TranslatePoint(new Point(0.0, 0.0), this.JargbV2_canCycleNumber);
                    // The caret is 8 units shorter than the text line and moved down 4, which
                    // centres it. A 24-unit line gives a 16-unit caret starting 4 units lower.
                    this.JargbV2_CycleNumber_Caret.Height = Rect_Caret.Height - 8;
                    this.JargbV2_CycleNumber_Caret.Margin = new Thickness(Point_Caret.X + Rect_Caret.X, Point_Caret.Y + Rect_Caret.Y + 4, 0, 0);
                }
                else if (textbox.Name.Equals("tbxCycleNumber"))
                {
                    this.CycleNumber_Caret.Visibility = Visibility.Visible;
                    Point_Caret = textbox.TranslatePoint(new Point(0.0, 0.0), this.canCycleNumber);
                    this.CycleNumber_Caret.Height = Rect_Caret.Height - 8;
                    this.CycleNumber_Caret.Margin = new Thickness(Point_Caret.X + Rect_Caret.X, Point_Caret.Y + Rect_Caret.Y + 4, 0, 0);
                }
            }
        }

        /// <summary>
        /// Hides the hand-drawn caret and clears the focus flag that GotFocus set.
        /// </summary>
        private void TbEditDeviceName_LostFocus(object sender, RoutedEventArgs e)
        {
            this.GetTextBoxFocus = false;
            this.Border_Caret.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Moves the hand-drawn caret whenever the caret or selection in the name box changes.
        /// </summary>
        private void TbEditDeviceName_SelectionChanged(object sender, RoutedEventArgs e)
        {
            MoveCustomCaret(sender as TextBox);
        }

        /// <summary>
        /// Walks up the visual tree from the parent of child, so child itself is never returned
        /// even if it is a T. Returns null when no ancestor is a T.
        /// </summary>
        private static T FindParent<T>(DependencyObject child) where T : DependencyObject
        {
            DependencyObject parentObject = VisualTreeHelper.GetParent(child);

            while (parentObject != null && !(parentObject is T))
            {
                parentObject = VisualTreeHelper.GetParent(parentObject);
            }

            return parentObject as T;
        }

        /// <summary>
        /// Hands wheel scrolling to the nearest outer ScrollViewer when the inner one has no room
        /// left to scroll in that direction.
        /// </summary>
        private void ScrollViewer_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            var scrollViewer = sender as ScrollViewer;
            if (scrollViewer != null)
            {
                // 是否已經拉到兩端
                double currentOffset = scrollViewer.VerticalOffset;
                double maxOffset = scrollViewer.ScrollableHeight;

                // A Delta of 0 counts as neither up nor down, so it falls through to the parent as
                // well.
                bool scrolling_Down = e.Delta < 0;
                bool scrolling_Up = e.Delta > 0;

                if (scrolling_Down && currentOffset < maxOffset ||
                    scrolling_Up && currentOffset > 0)
                {
                    // 尚未拉到兩端
                    return;
                }

                // Returns null when there is no outer ScrollViewer. The event is then left
                // unhandled and the inner viewer processes it as usual.
                var scrollViewerParent = FindParent<ScrollViewer>(scrollViewer);
                if (scrollViewerParent != null)
                {
                    // Delta is an int, so one standard notch of 120 moves the parent by 40. A
                    // downward notch (Delta -120) raises the offset by 40. Marking the event
                    // handled stops the inner viewer from also acting on it.
                    scrollViewerParent.ScrollToVerticalOffset(scrollViewerParent.VerticalOffset - e.Delta / 3);
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Handling Space in the Preview phase stops the TextBox from receiving it, so a space
        /// cannot be typed into the device name.
        /// </summary>
        private void TbEditDeviceName_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Space)
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Marks every right-button release on the name box as handled in the Preview phase, so the
        /// TextBox gets no right-click release.
        /// </summary>
        private void TbEditDeviceName_PreviewMouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }
    }
}
