/*
 * Takes the wave direction chosen with a radio button and passes it to whichever lighting part is
 * selected. The handler first finds where the active profile stores this device's current style
 * (DeviceIndex, then DataIndex). It then switches on the device id taken from CurrentPartTag and
 * writes the direction into a per-device profile list, the shared DataCenter.CurrentStyleSetting,
 * a custom LED group, or a JSON payload sent through registry values. After the switch, an
 * if-chain keyed on chipset, ShowName or ItemType gives some parts a further path, whether or not
 * a case matched. Stored values change whenever a button is checked, but device or preview calls
 * run only while the sender has focus, and most such paths then lock the UI.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Threading;
using System.Windows.Media.Animation;
using Microsoft.Win32;
using static UC_Mystic_Light.Multimedia;
using CS_CommonAPI;
using System.Management;

namespace UC_Mystic_Light
{
    #region Main Window
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : UserControl
    {
        #region PerKey_GUI Event

        /// <summary>
        /// Checked handler shared by the direction radio buttons. Depending on the device, the
        /// value comes from the sender's Uid, from the Tag of the checked button in a panel, or
        /// from a fixed mapping of the sender's Name. Several paths dereference the cast sender, so
        /// the handler expects a RadioButton as sender.
        /// </summary>
        private void RadioButton_PerKey_Basic_Direction_Checked(object sender, RoutedEventArgs e)
        {
            var sender_CheckBox = sender as RadioButton;
            // -1 means "not found". The paths that write back into profileFunction's profile skip
            // that write while DataIndex stays -1.
            int DataIndex = -1;
            int DeviceIndex = -1;

            // Every later profile access uses CurrentProfileIndex - 1 as its index, so index 0 has
            // no slot and is rejected before any lookup.
            if (CurrentProfileIndex == 0)  // no profile or defaultprofile
                return;

            // Key used to find this device in the profile's DeviceData. mainstr starts as the same
            // id but is later replaced by the tag's device id for the switch.
            string strMainDevice_id = MainData.List_PartItem[MainData.main_window.CurrentPartIndex].MainDevice;
            string mainstr = MainData.List_PartItem[MainData.main_window.CurrentPartIndex].MainDevice;
            // Only these three ids get a numbered key, so several units of the same id are kept
            // apart in the profile.
            if (mainstr == "VID_0DB0&PID_40C1" || mainstr == "VID_0DB0&PID_4C42" || mainstr == "VID_0DB0&PID_EA38")
            {
                // Example: with Device_Liberator.Device_Num equal to 2, the key becomes
                // "VID_0DB0&PID_40C1_1", the id plus "_" plus Device_Num - 1.
                strMainDevice_id = $"{ MainData.List_PartItem[MainData.main_window.CurrentPartIndex].MainDevice }_{ Device_Liberator.Device_Num - 1}";
            }
            // A profile with no DeviceData list counts as "device not stored", which leaves
            // DataIndex at -1 as well.
            if (profileFunction.profile.ProfileData[CurrentProfileIndex - 1].DeviceData == null)
            {
                DeviceIndex = -1;
            }
            else
            {
                // DeviceName must equal the key exactly (ordinal, case-sensitive string
                // comparison), so a numbered key never matches an un-numbered entry.
                DeviceIndex = profileFunction.profile.ProfileData[CurrentProfileIndex - 1].DeviceData.FindIndex(x => x.DeviceName.Equals(strMainDevice_id));
            }
            if (!DeviceIndex.Equals(-1))
            {
                // Finds the style entry whose StyleIndex equals CurrentStyleIndex; -1 if this
                // device has no saved entry for that style.
                DataIndex = profileFunction.profile.ProfileData[CurrentProfileIndex - 1].DeviceData[DeviceIndex].StyleData.FindIndex(x => x.StyleIndex.Equals(CurrentStyleIndex));
            }
            // CurrentPartTag holds '|'-separated fields: field 1 is the device id used for
            // dispatch here, and field 2 is read later as a part index. A tag with fewer than
            // three fields throws.
            mainstr = CurrentPartTag.Split(new char[] { '|' })[1];
            switch (mainstr)
            {
                #region P4
                // The position of this id in MainData.List_PartItem is also used as the index into
                // the per-key profile's DeviceData, so both lists must be in the same order and
                // the id must be present.
                case "VID_1462&PID_1565":
                    int _internalDeviceIndex99 = MainData.List_PartItem.FindIndex(x => x.MainDevice == "VID_1462&PID_1565");
                    // The direction goes into the style the device currently has selected
                    // (StyleSelectIndex), not into CurrentStyleIndex.
                    int _index99 = Class_PerKey.List_Profile_PerKey.ProfileData[CurrentProfileIndex - 1].DeviceData[_internalDeviceIndex99].StyleSelectIndex;
                    Class_PerKey.List_Profile_PerKey.ProfileData[CurrentProfileIndex - 1].DeviceData[_internalDeviceIndex99].StyleData[_index99].Direction = Convert.ToInt32((sender as RadioButton).Uid);

                    // While the button lacks focus, the new direction is only stored; the effect
                    // is applied and the UI locked only for a focused click.
                    if ((sender as RadioButton).IsFocused == true)
                    {
                        Panel_PerKey.PerKey_SetEffect();
                        PerKey_UI_Lock();
                    }
                    break;
                #endregion

                #region JRAINBOW_1   
                // Both ids share one path that copies the checked button's Tag into
                // PerKey_Basic_WaveDirection_CurrentIndex, which the 4-zone panel reads when it
                // applies the effect.
                case "VID_1462&PID_1601":
                case "VID_0DB0&PID_1602":
                    // The loop keeps the Tag of the last checked button it meets; in a radio group
                    // that is normally the only one.
                    foreach (RadioButton rb in WrapPanel_PerKey_Basic_Direction.Children.OfType<RadioButton>())
                    {
                        if (rb.IsChecked == true)
                        {
                            PerKey_Basic_WaveDirection_CurrentIndex = Convert.ToInt32(rb.Tag);
                        }
                    }
                    if ((sender as RadioButton).IsFocused == true)
                    {
                        Panel_4Zone.PerKey_SetEffect();
                        PerKey_UI_Lock();
                    }
                    break;
                #endregion

                #region JRAINBOW_2
                // These ids pass the value through DataCenter: the device name is set first so
                // that the following light call targets this device.
                case "VID_0DB0&PID_1604":
                case "VID_0DB0&PID_1606":
                case "VID_0DB0&PID_1608":
                case "VID_0DB0&PID_2633":
                    DataCenter.CurrentMainDeviceName = MainData.List_PartItem[MainData.main_window.CurrentPartIndex].MainDevice;
                    // The sender's Uid is used directly as the direction number.
                    DataCenter.CurrentStyleSetting.Direction = Convert.ToInt32(sender_CheckBox.Uid);
                    if ((sender as RadioButton).IsFocused == true)
                    {
                        // The UI is locked before the light call here, while the RAINBOW_3 path
                        // below locks after storing and before applying.
                        DataCenter.ML_LockUI();
                        Panel_4Zone_V2.Set_Device_Light();
                    }
                    break;
                #endregion

                #region RAINBOW_3
                case "VID_1462&PID_1603":
                case "VID_0DB0&PID_1607":
                    // Same ordering rule as the P4 case: the index of Class_24Zone.DeviceID in the
                    // part list also indexes the 24-zone profile's DeviceData.
                    int _internalDeviceIndex14 = MainData.List_PartItem.FindIndex(x => x.MainDevice == Class_24Zone.DeviceID);
                    int _index14 = Class_24Zone.List_Profile_24Zone[CurrentProfileIndex - 1].DeviceData[_internalDeviceIndex14].StyleSelectIndex;
                    Class_24Zone.List_Profile_24Zone[CurrentProfileIndex - 1].DeviceData[_internalDeviceIndex14].StyleData[_index14].Direction = Convert.ToInt32((sender as RadioButton).Uid);

                    if ((sender as RadioButton).IsFocused == true)
                    {
                        PerKey_UI_Lock();
                        Panel_24Zone.Device_SetEffect();
                    }
                    break;
                #endregion

                #region Z790_I_AORUS_3

                // Same DataCenter flow as above, sent to the 25-zone panel.
                case "VID_0DB0&PID_1801":
                case "VID_0DB0&PID_2654":
                    DataCenter.CurrentMainDeviceName = MainData.List_PartItem[MainData.main_window.CurrentPartIndex].MainDevice;
                    DataCenter.CurrentStyleSetting.Direction = Convert.ToInt32(sender_CheckBox.Uid);
                    if ((sender as RadioButton).IsFocused == true)
                    {
                        DataCenter.ML_LockUI();
                        Panel_25Zone.Set_Device_Light();
                    }
                    break;
                #endregion

                #region Z790_UD_AC_5
                // Same DataCenter flow, sent to the 26-zone panel.
                case "VID_0DB0&PID_1605": //Z790_UD_AC_5
                    DataCenter.CurrentMainDeviceName = MainData.List_PartItem[MainData.main_window.CurrentPartIndex].MainDevice;
                    DataCenter.CurrentStyleSetting.Direction = Convert.ToInt32(sender_CheckBox.Uid);
                    if ((sender as RadioButton).IsFocused == true)
                    {
                        DataCenter.ML_LockUI();
                        Panel_26Zone.Set_Device_Light();
                    }
                    break;
                #endregion

                #region
                // For these ids the value is fixed by the button's Name, not by its Uid. Example:
                // the "left" button stores 2 and the "right" button stores 1. A name not listed
                // leaves Direction unchanged.
                case "VID_0DB0&PID_B231":
                case "VID_0DB0&PID_1620":
                    DataCenter.CurrentMainDeviceName = MainData.List_PartItem[MainData.main_window.CurrentPartIndex].MainDevice;
                    switch (sender_CheckBox.Name)
                    {
                        case "RadioButton_PerKey_Basic_left": DataCenter.CurrentStyleSetting.Direction = 2; break;
                        case "RadioButton_PerKey_Basic_right": DataCenter.CurrentStyleSetting.Direction = 1; break;
                        case "RadioButton_PerKey_Basic_up": DataCenter.CurrentStyleSetting.Direction = 5; break;
                        case "RadioButton_PerKey_Basic_down": DataCenter.CurrentStyleSetting.Direction = 4; break;
                        case "RadioButton_PerKey_Basic_clockwise": DataCenter.CurrentStyleSetting.Direction = 9; break;
                        case "RadioButton_PerKey_Basic_clockwise_follow": DataCenter.CurrentStyleSetting.Direction = 11; break;
                        case "RadioButton_PerKey_Basic_counterclockwise": DataCenter.CurrentStyleSetting.Direction = 10; break;
                        case "RadioButton_PerKey_Basic_counterclockwise_follow": DataCenter.CurrentStyleSetting.Direction = 12; break;
                        case "RadioButton_PerKey_Basic_return": DataCenter.CurrentStyleSetting.Direction = 8; break;
                        // Ripple and horizon buttons of the same sense share one value: both
                        // outward buttons store 6 and both inward buttons store 7.
                        case "RadioButton_PerKey_Basic_outward_ripple":
                        case "RadioButton_PerKey_Basic_outward_horizon":
                            DataCenter.CurrentStyleSetting.Direction = 6; break;
                        case "RadioButton_PerKey_Basic_inward_ripple":
                        case "RadioButton_PerKey_Basic_inward_horizon":
                            DataCenter.CurrentStyleSetting.Direction = 7; break;
                        // The reactive buttons set WaveMode instead of Direction, so checking one
                        // keeps the previous Direction.
                        case "RadioButton_PerKey_Basic_1key_reactive": DataCenter.CurrentStyleSetting.WaveMode = 1; break;
                        case "RadioButton_PerKey_Basic_9key_reactive": DataCenter.CurrentStyleSetting.WaveMode = 2; break;
                    }
                    if ((sender as RadioButton).IsFocused == true)
                    {
                        DataCenter.ML_LockUI();
                        Panel_STRIKE_PRO_WIRELESS.Set_Device_Light();
                    }
                    break;
                #endregion

                #region VID_0DB0&PID_32C0
                // Same name mapping as the previous block, plus the three music buttons (19, 17,
                // 18).
                case "VID_0DB0&PID_32C0":
                case "VID_0DB0&PID_8E9A":
                    DataCenter.CurrentMainDeviceName = MainData.List_PartItem[MainData.main_window.CurrentPartIndex].MainDevice;
                    switch (sender_CheckBox.Name)
                    {
                        case "RadioButton_PerKey_Basic_left": DataCenter.CurrentStyleSetting.Direction = 2; break;
                        case "RadioButton_PerKey_Basic_right": DataCenter.CurrentStyleSetting.Direction = 1; break;
                        case "RadioButton_PerKey_Basic_up": DataCenter.CurrentStyleSetting.Direction = 5; break;
                        case "RadioButton_PerKey_Basic_down": DataCenter.CurrentStyleSetting.Direction = 4; break;
                        case "RadioButton_PerKey_Basic_clockwise": DataCenter.CurrentStyleSetting.Direction = 9; break;
                        case "RadioButton_PerKey_Basic_clockwise_follow": DataCenter.CurrentStyleSetting.Direction = 11; break;
                        case "RadioButton_PerKey_Basic_counterclockwise": DataCenter.CurrentStyleSetting.Direction = 10; break;
                        case "RadioButton_PerKey_Basic_counterclockwise_follow": DataCenter.CurrentStyleSetting.Direction = 12; break;
                        case "RadioButton_PerKey_Basic_return": DataCenter.CurrentStyleSetting.Direction = 8; break;
                        case "RadioButton_PerKey_Basic_outward_ripple":
                        case "RadioButton_PerKey_Basic_outward_horizon":
                            DataCenter.CurrentStyleSetting.Direction = 6; break;
                        case "RadioButton_PerKey_Basic_inward_ripple":
                        case "RadioButton_PerKey_Basic_inward_horizon":
                            DataCenter.CurrentStyleSetting.Direction = 7; break;
                        case "RadioButton_PerKey_Basic_music_horizontal": DataCenter.CurrentStyleSetting.Direction = 19; break;
                        case "RadioButton_PerKey_Basic_music_vertical": DataCenter.CurrentStyleSetting.Direction = 17; break;
                        case "RadioButton_PerKey_Basic_music_separate": DataCenter.CurrentStyleSetting.Direction = 18; break;
                        case "RadioButton_PerKey_Basic_1key_reactive": DataCenter.CurrentStyleSetting.WaveMode = 1; break;
                        case "RadioButton_PerKey_Basic_9key_reactive": DataCenter.CurrentStyleSetting.WaveMode = 2; break;
                    }
                    if ((sender as RadioButton).IsFocused == true)
                    {
                        DataCenter.ML_LockUI();
                        Panel_STRIKE_700_WIRELESS_8K_HE.Set_Device_Light();
                    }
                    break;
                #endregion

                #region GM51 Customize
                // The direction comes from the Advanced wave panel's checked Tag, not from this
                // sender's Uid or Name.
                case "VID_0DB0&PID_0D51":
                    foreach (RadioButton rb in WrapPanel_Advanced_Direction_Wave.Children.OfType<RadioButton>())
                    {
                        if (rb.IsChecked == true)
                        {
                            Advanced_WaveDirection_CurrentIndex = Convert.ToInt32(rb.Tag);
                        }
                    }
                    // Each checked zone button in the device's zone area gets the new direction,
                    // and each write goes through the same remote-control sequence.
                    if ((sender as RadioButton).IsFocused == true)
                    {
                        foreach (RadioButton rb in Panel_GM51_Customize.wrapPanel_Zone_SelectArea.Children.OfType<RadioButton>())
                        {
                            int _ProfileID = CurrentProfileIndex - 1;
                            // Zone Uids start at 1, so subtracting 1 gives a zero-based zone
                            // number.
                            int _ZoneID = Convert.ToInt32(rb.Uid) - 1;
                            if (rb.IsChecked == true)
                            {
                                // Custom groups are laid out three per profile. Example:
                                // CurrentProfileIndex 2 and zone Uid "3" give (1 * 3) + 2 = group
                                // 5. The direction is cast to byte.
                                Device_GM51.LED_Custom_Group[(_ProfileID * 3) + _ZoneID].WaveData.Dir = (byte)Advanced_WaveDirection_CurrentIndex;
                                // Order matters: remote control is enabled before the group is
                                // sent and disabled only after the panel effect is applied and the
                                // device leaves customize mode.
                                Device_GM51.EnableRemoteControl();
                                Device_GM51.SetLED_Customize_Data((byte)((_ProfileID * 3) + _ZoneID), (Device_GM51.LED_Custom_Group[(_ProfileID * 3) + _ZoneID]));
                                Panel_GM51_Customize.SetEffect();
                                Device_GM51.SetIntoCustomize(false);
                                Device_GM51.DisableRemoteControl();
                                PerKey_UI_Lock();
                            }
                        }
                    }
                    break;
                #endregion

                #region GM51W Customize
                // Same per-zone flow as the block above, using the other device object and its
                // Customize panel.
                case "VID_0DB0&PID_0D5B":
                    foreach (RadioButton rb in WrapPanel_Advanced_Direction_Wave.Children.OfType<RadioButton>())
                    {
                        if (rb.IsChecked == true)
                        {
                            Advanced_WaveDirection_CurrentIndex = Convert.ToInt32(rb.Tag);
                        }
                    }
                    if ((sender as RadioButton).IsFocused == true)
                    {
                        // As above, each checked zone gets its own send.
                        foreach (RadioButton rb in Panel_GM51W_Customize.wrapPanel_Zone_SelectArea.Children.OfType<RadioButton>())
                        {
                            int _ProfileID = CurrentProfileIndex - 1;
                            int _ZoneID = Convert.ToInt32(rb.Uid) - 1;
                            if (rb.IsChecked == true)
                            {
                                // Same three-groups-per-profile indexing: (CurrentProfileIndex -
                                // 1) * 3 + zone.
                                Device_GM51W.LED_Custom_Group[(_ProfileID * 3) + _ZoneID].WaveData.Dir = (byte)Advanced_WaveDirection_CurrentIndex;
                                Device_GM51W.EnableRemoteControl();
                                Device_GM51W.SetLED_Customize_Data((byte)((_ProfileID * 3) + _ZoneID), (Device_GM51W.LED_Custom_Group[(_ProfileID * 3) + _ZoneID]));
                                Panel_GM51W_Customize.SetEffect();
                                Device_GM51W.SetIntoCustomize(false);
                                Device_GM51W.DisableRemoteControl();
                                PerKey_UI_Lock();
                            }
                        }
                    }
                    break;
                #endregion

                #region VID_0DB0&PID_87CF
                // Same per-zone flow, applied to the device object and Customize panel of this id.
                case "VID_0DB0&PID_87CF":
                    foreach (RadioButton rb in WrapPanel_Advanced_Direction_Wave.Children.OfType<RadioButton>())
                    {
                        if (rb.IsChecked == true)
                        {
                            Advanced_WaveDirection_CurrentIndex = Convert.ToInt32(rb.Tag);
                        }
                    }
                    if ((sender as RadioButton).IsFocused == true)
                    {
                        foreach (RadioButton rb in Panel_VERSA300Elite_Customize.wrapPanel_Zone_SelectArea.Children.OfType<RadioButton>())
                        {
                            int _ProfileID = CurrentProfileIndex - 1;
                            int _ZoneID = Convert.ToInt32(rb.Uid) - 1;
                            if (rb.IsChecked == true)
                            {
                                // Group index and byte cast follow the same three-per-profile rule
                                // as above.
                                Device_VERSA300Elite.LED_Custom_Group[(_ProfileID * 3) + _ZoneID].WaveData.Dir = (byte)Advanced_WaveDirection_CurrentIndex;
                                Device_VERSA300Elite.EnableRemoteControl();
                                Device_VERSA300Elite.SetLED_Customize_Data((byte)((_ProfileID * 3) + _ZoneID), Device_VERSA300Elite.LED_Custom_Group[(_ProfileID * 3) + _ZoneID]);
                                Panel_VERSA300Elite_Customize.SetEffect();
                                Device_VERSA300Elite.SetIntoCustomize(false);
                                Device_VERSA300Elite.DisableRemoteControl();
                                PerKey_UI_Lock();
                            }
                        }
                    }
                    break;
                #endregion

                #region VID_0DB0&PID_BB4B
                // Same per-zone flow again, for the device object and Customize panel of this id.
                case "VID_0DB0&PID_BB4B":
                    foreach (RadioButton rb in WrapPanel_Advanced_Direction_Wave.Children.OfType<RadioButton>())
                    {
                        if (rb.IsChecked == true)
                        {
                            Advanced_WaveDirection_CurrentIndex = Convert.ToInt32(rb.Tag);
                        }
                    }
                    if ((sender as RadioButton).IsFocused == true)
                    {
                        foreach (RadioButton rb in Panel_VERSA_WIRELESS_MLG_EDITION_Customize.wrapPanel_Zone_SelectArea.Children.OfType<RadioButton>())
                        {
                            int _ProfileID = CurrentProfileIndex - 1;
                            int _ZoneID = Convert.ToInt32(rb.Uid) - 1;
                            if (rb.IsChecked == true)
                            {
                                // Group index and byte cast follow the same three-per-profile
                                // rule.
                                Device_VERSA_WIRELESS_MLG_EDITION.LED_Custom_Group[(_ProfileID * 3) + _ZoneID].WaveData.Dir = (byte)Advanced_WaveDirection_CurrentIndex;
                                Device_VERSA_WIRELESS_MLG_EDITION.EnableRemoteControl();
                                Device_VERSA_WIRELESS_MLG_EDITION.SetLED_Customize_Data((byte)((_ProfileID * 3) + _ZoneID), Device_VERSA_WIRELESS_MLG_EDITION.LED_Custom_Group[(_ProfileID * 3) + _ZoneID]);
                                Panel_VERSA_WIRELESS_MLG_EDITION_Customize.SetEffect();
                                Device_VERSA_WIRELESS_MLG_EDITION.SetIntoCustomize(false);
                                Device_VERSA_WIRELESS_MLG_EDITION.DisableRemoteControl();
                                PerKey_UI_Lock();
                            }
                        }
                    }
                    break;
                #endregion

                #region MOUSE // VID_0DB0&PID_361A + VID_0DB0&PID_1FC6
                // Shorter name mapping: only left, right, up, down, clockwise, counterclockwise
                // and return set a value, and any other button changes nothing.
                case "VID_0DB0&PID_361A":
                case "VID_0DB0&PID_1FC6":
                    DataCenter.CurrentMainDeviceName = MainData.List_PartItem[MainData.main_window.CurrentPartIndex].MainDevice;
                    switch (sender_CheckBox.Name)
                    {
                        case "RadioButton_PerKey_Basic_left": DataCenter.CurrentStyleSetting.Direction = 2; break;
                        case "RadioButton_PerKey_Basic_right": DataCenter.CurrentStyleSetting.Direction = 1; break;
                        case "RadioButton_PerKey_Basic_up": DataCenter.CurrentStyleSetting.Direction = 5; break;
                        case "RadioButton_PerKey_Basic_down": DataCenter.CurrentStyleSetting.Direction = 4; break;
                        case "RadioButton_PerKey_Basic_clockwise": DataCenter.CurrentStyleSetting.Direction = 9; break;
                        case "RadioButton_PerKey_Basic_counterclockwise": DataCenter.CurrentStyleSetting.Direction = 10; break;
                        case "RadioButton_PerKey_Basic_return": DataCenter.CurrentStyleSetting.Direction = 8; break;
                    }
                    if ((sender as RadioButton).IsFocused == true)
                    {
                        DataCenter.ML_LockUI();
                        Panel_Mouse_VERSA_PRO_WIRELESS.Set_Device_Light();
                    }
                    break;
                #endregion

                #region MOUSE VERSA900
                // Same short name mapping as the previous block, sent to this device's panel.
                case "VID_0DB0&PID_8BA3":
                case "VID_0DB0&PID_E77E":
                    DataCenter.CurrentMainDeviceName = MainData.List_PartItem[MainData.main_window.CurrentPartIndex].MainDevice;
                    switch (sender_CheckBox.Name)
                    {
                        case "RadioButton_PerKey_Basic_left": DataCenter.CurrentStyleSetting.Direction = 2; break;
                        case "RadioButton_PerKey_Basic_right": DataCenter.CurrentStyleSetting.Direction = 1; break;
                        case "RadioButton_PerKey_Basic_up": DataCenter.CurrentStyleSetting.Direction = 5; break;
                        case "RadioButton_PerKey_Basic_down": DataCenter.CurrentStyleSetting.Direction = 4; break;
                        case "RadioButton_PerKey_Basic_clockwise": DataCenter.CurrentStyleSetting.Direction = 9; break;
                        case "RadioButton_PerKey_Basic_counterclockwise": DataCenter.CurrentStyleSetting.Direction = 10; break;
                        case "RadioButton_PerKey_Basic_return": DataCenter.CurrentStyleSetting.Direction = 8; break;
                    }

                    if ((sender as RadioButton).IsFocused == true)
                    {
                        DataCenter.ML_LockUI();
                        Panel_VERSA_300_WIRELESS_8K.Set_Device_Light();
                    }
                    break;
                #endregion

                #region VID_0DB0&PID_40C1 , VID_0DB0&PID_4C42 , VID_0DB0&PID_EA38
                // These three ids share one panel and one command string, and the direction is
                // reduced to 0 or 1.
                case "VID_0DB0&PID_40C1":
                case "VID_0DB0&PID_4C42":
                case "VID_0DB0&PID_EA38":
                    // CMD stays 0 unless a checked button has Tag 5. Example: Tag 5 gives 1, while
                    // Tag 4 or any other Tag gives 0.
                    int CMD = 00;
                    foreach (RadioButton rb in WrapPanel_PerKey_Basic_Direction.Children.OfType<RadioButton>())
                    {
                        if (rb.IsChecked == true)
                        {
                            if (Convert.ToInt32(rb.Tag) == 4) //Down
                            {
                                // Both branches assign the same value, so the device id makes no
                                // difference to CMD.
                                if (MainData.List_PartItem[MainData.main_window.CurrentPartIndex].MainDevice == "VID_0DB0&PID_EA38")
                                {
                                    CMD = 00;
                                }
                                else
                                {
                                    CMD = 00;
                                }
                            }
                            else if (Convert.ToInt32(rb.Tag) == 5) //Up
                            {
                                if (MainData.List_PartItem[MainData.main_window.CurrentPartIndex].MainDevice == "VID_0DB0&PID_EA38")
                                {
                                    CMD = 01;
                                }
                                else
                                {
                                    CMD = 01;
                                }
                            }
                            else
                            {

                                CMD = 00;
                            }

                        }
                    }
                    if ((sender as RadioButton).IsFocused == true)
                    {
                        // The profile copy is updated only when both the device key and the style
                        // were found earlier.
                        if (!DataIndex.Equals(-1))
                        {
                            profileFunction.profile.ProfileData[CurrentProfileIndex - 1].DeviceData[DeviceIndex].StyleData[DataIndex].Direction = CMD;
                        }
                        Device_Liberator.ledSetting.direction = CMD;
                        // The whole ledSetting object, with the new direction, is serialized to
                        // JSON and sent as the payload.
                        string strData = EX_JSON.JSONSerializer<Class_Liberator.LedSettingData>(Device_Liberator.ledSetting);
                        // ML_CMD is cleared, ML_DATA is written, and ML_CMD is set last. So
                        // whenever ML_CMD holds the preview command, ML_DATA already holds the
                        // matching payload. The same command string is used for all three ids.
                        MainData.SetRegKey("LED", "ML_CMD", "", RegistryValueKind.String);
                        // A 10 ms pause separates clearing the command from writing the new data.
                        Thread.Sleep(10);
                        MainData.SetRegKey("LED", "ML_DATA", strData, RegistryValueKind.String);
                        MainData.SetRegKey("LED", "ML_CMD", "PreviewEffect_VID_0DB0&PID_40C1", RegistryValueKind.String);
                        PerKey_UI_Lock();
                    }
                    break;
                #endregion

                #region Gamepad
                // The gamepad uses its own encoding. Example: Tag 5 gives 2, while Tag 4 or any
                // other Tag gives 1, so CMD1 is never 0 once a checked button is found.
                case "VID_0DB0&PID_DDD1":
                    // With no checked button in the panel, CMD1 stays 0.
                    int CMD1 = 0;
                    foreach (RadioButton rb in WrapPanel_PerKey_Basic_Direction.Children.OfType<RadioButton>())
                    {
                        if (rb.IsChecked == true)
                        {
                            if (Convert.ToInt32(rb.Tag) == 4) //Down
                            {
                                CMD1 = 01;
                            }
                            else if (Convert.ToInt32(rb.Tag) == 5) //Up
                            {
                                CMD1 = 02;
                            }
                            else
                            {
                                CMD1 = 01;
                            }
                        }
                    }
                    if ((sender as RadioButton).IsFocused == true)
                    {
                        if (!DataIndex.Equals(-1))
                        {
                            profileFunction.profile.ProfileData[CurrentProfileIndex - 1].DeviceData[DeviceIndex].StyleData[DataIndex].Direction = CMD1;
                        }
                        // The value goes into Device_Gamepad.ledSetting before
                        // Panel_Gamepad.SetLedData, which sends the LED settings.
                        Device_Gamepad.ledSetting.direction = CMD1;
                        Panel_Gamepad.SetLedData();
                        PerKey_UI_Lock();
                    }
                    break;
                    #endregion

            }
            // This chain runs after the switch for every device, so a part can be handled by a
            // case above and again here. Field 2 of CurrentPartTag selects the part whose first
            // chipset is checked, while the ItemType test looks at the first part in the list, not
            // the current one. Chipest must have at least one element.
            if (MainData.List_PartItem[Convert.ToInt32(CurrentPartTag.Split(new char[] { '|' })[2])].Chipest[0] == EnumChipest.NUC126_MB800 && (MainData.List_PartItem[0].ItemType.Contains("M01")))
            {
                // The Uid is stored as the direction before the focus test, so even an unfocused
                // check changes the shared style setting.
                DataCenter.CurrentStyleSetting.Direction = Convert.ToInt32(sender_CheckBox.Uid);
                if ((sender as RadioButton).IsFocused == true)
                {
                    // The Gen2 path is taken only when its radio button is checked and its grid is
                    // visible. It refreshes the Gen2 basic and info data before sending the light.
                    if (MainData.main_window.JargbV2_Basic_RadioButton.IsChecked.Equals(true) && MainData.main_window.JargbV2_Basic_Gen2_Grid.Visibility.Equals(Visibility.Visible))
                    {
                        MainData.main_window.UpdateGen2Basic();
                        MainData.main_window.UpdateGen2Info();
                        DataCenter.ML_LockUI();
                        MainData.main_window.Panel_MB_800.Set_Device_Light();
                    }
                    else
                    {
                        // The board key is the MainDevice id, then "_", then ShowName, and this
                        // key drives the select-all update of the board's profile entries.
                        string MB_id = $"{ MainData.List_PartItem[CurrentPartIndex].MainDevice }_{ MainData.List_PartItem[CurrentPartIndex].ShowName}";
                        MainData.main_window.profileFunction.UpdateMBSelectAll(MB_id);
                        DataCenter.ML_LockUI();
                        Panel_MB_800.Set_Device_Light();
                    }
                }
            }
            else if (MainData.List_PartItem[MainData.main_window.CurrentPart_DeviceIndex].ShowName == "MEG Vision X AI")
            {
                if ((sender as RadioButton).IsFocused == true)
                {
                    // Unlike the board branch, the direction is stored only for a focused click.
                    DataCenter.CurrentStyleSetting.Direction = Convert.ToInt32(sender_CheckBox.Uid);
                    DataCenter.ML_LockUI();
                    Panel_B921.Set_Device_Light();
                }
            }
            else if (MainData.List_PartItem[MainData.main_window.CurrentPart_DeviceIndex].ShowName == "MPG Trident AS AI 2nd")
            {
                if ((sender as RadioButton).IsFocused == true)
                {
                    DataCenter.CurrentStyleSetting.Direction = Convert.ToInt32(sender_CheckBox.Uid);
                    DataCenter.ML_LockUI();
                    Panel_B944.Set_Device_Light();
                }
            }
            /*NV5000 SERIES PRODUCTS*/
            else if (MainData.List_PartItem[MainData.main_window.CurrentPartIndex].Chipest[0] == EnumChipest.ITE10)
            {
                int CMD = 0;
                foreach (RadioButton rb in WrapPanel_PerKey_Basic_Direction.Children.OfType<RadioButton>())
                {
                    if (rb.IsChecked == true)
                    {
                        if (Convert.ToInt32(rb.Tag) == 2) //Left
                        {
                            CMD = 00;
                        }
                        else if (Convert.ToInt32(rb.Tag) == 3) //Right
                        {
                            CMD = 01;
                        }
                        else
                        {
                            CMD = 00;
                        }
                    }
                }
                // Order within a focused click: save to the profile if found, lock the UI, set the
                // panel's gDirection, then preview.
                if ((sender as RadioButton).IsFocused == true)
                {
                    if (!DataIndex.Equals(-1))
                    {
                        profileFunction.profile.ProfileData[CurrentProfileIndex - 1].DeviceData[DeviceIndex].StyleData[DataIndex].Direction = CMD;
                    }
                    PerKey_UI_Lock();
                    Panel_NV5000.gDirection = CMD;
                    // Already inside the same focus test, so this check only repeats the outer
                    // condition.
                    if (((RadioButton)sender).IsFocused == true)
                    {
                        Panel_NV5000.PreviewSetting();
                    }
                }
            }
            else if (MainData.List_PartItem[MainData.main_window.CurrentPartIndex].ItemType == "T16")
            {
                int CMD = 0;
                foreach (RadioButton rb in WrapPanel_PerKey_Basic_Direction.Children.OfType<RadioButton>())
                {
                    if (rb.IsChecked == true)
                    {
                        if (Convert.ToInt32(rb.Tag) == 2) //Left
                        {
                            CMD = 00;
                        }
                        else if (Convert.ToInt32(rb.Tag) == 3) //Right
                        {
                            CMD = 01;
                        }
                        else
                        {
                            CMD = 00;
                        }
                    }
                }
                if ((sender as RadioButton).IsFocused == true)
                {
                    if (!DataIndex.Equals(-1))
                    {
                        profileFunction.profile.ProfileData[CurrentProfileIndex - 1].DeviceData[DeviceIndex].StyleData[DataIndex].Direction = CMD;
                    }
                    PerKey_UI_Lock();
                    // gDirection is set before PreviewSetting so that the preview uses the new
                    // value.
                    Panel_PSU.gDirection = CMD;
                    Panel_PSU.PreviewSetting();
                }
            }
            else if (MainData.List_PartItem[MainData.main_window.CurrentPartIndex].ItemType == "T17")
            {
                DataCenter.CurrentMainDeviceName = MainData.List_PartItem[MainData.main_window.CurrentPartIndex].MainDevice;
                switch (sender_CheckBox.Name)
                {
                    case "RadioButton_PerKey_Basic_left": DataCenter.CurrentStyleSetting.Direction = 2; break;
                    case "RadioButton_PerKey_Basic_right": DataCenter.CurrentStyleSetting.Direction = 1; break;
                    case "RadioButton_PerKey_Basic_up": DataCenter.CurrentStyleSetting.Direction = 5; break;
                    case "RadioButton_PerKey_Basic_down": DataCenter.CurrentStyleSetting.Direction = 4; break;
                    case "RadioButton_PerKey_Basic_clockwise": DataCenter.CurrentStyleSetting.Direction = 9; break;
                    case "RadioButton_PerKey_Basic_counterclockwise": DataCenter.CurrentStyleSetting.Direction = 10; break;
                    case "RadioButton_PerKey_Basic_return": DataCenter.CurrentStyleSetting.Direction = 8; break;
                }
                if ((sender as RadioButton).IsFocused == true)
                {
                    DataCenter.ML_LockUI();
                    Panel_MouseDock.Set_Device_Light();
                }
            }
        }
        #endregion
    }
    #endregion
}
