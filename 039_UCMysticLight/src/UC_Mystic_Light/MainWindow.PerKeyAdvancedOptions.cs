/*
 * Connects the advanced lighting options panel to device data and hardware for the part currently
 * shown. Each handler reads the current device id, from CurrentPartTag or from the MainDevice of
 * the part at CurrentPartIndex, and branches on it. Depending on the device, a choice flows into a
 * profile data model (Class_PerKey, Class_24Zone, Class_Liberator, Class_Gamepad or DataCenter),
 * into an LED group on a Multimedia device object, or into the registry. It then ends with a panel
 * call and PerKey_UI_Lock. CurrentProfileIndex is 1-based throughout. Most handlers act only when
 * the sending radio button has focus, and the wave handlers also wait until bMagicWandProcess is
 * false.
 */
using CS_CommonAPI;
using Microsoft.Win32;
using Newtonsoft.Json.Linq;
using System;
using System.Linq;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Window = System.Windows.Window;
using System.Threading;
using System.IO.Compression;
using Color = System.Windows.Media.Color;
using UC_Mystic_Light.Animation_3rd;
using RectangleF = System.Drawing.RectangleF;
using System.Drawing;
using System.Windows.Threading;

namespace UC_Mystic_Light
{
    /// <summary>
    /// MainWindow.xaml
    /// </summary>
    public partial class MainWindow : UserControl
    {
        /// <summary>
        /// Returns from the advanced options to the basic style view of the panel that owns the
        /// current part. The device id is the second '|'-separated field of CurrentPartTag, so a
        /// tag such as "x|VID_0DB0&amp;PID_1605" routes to Panel_26Zone.LoadUI_StyleSetting(). A
        /// tag with no '|' throws on the [1] index, and an id that is not listed falls through the
        /// switch with nothing done.
        /// </summary>
        private void Button_PerKey_GotoBasic_Click(object sender, RoutedEventArgs e)
        {
            string myTag1 = this.CurrentPartTag.Split('|')[1];

            // Ids in one case share one panel. The panels go back in three ways: some reload the
            // basic style UI with their Customize radio button, some reload their style settings,
            // and some call Advanced_Style_UI_GoBack.
            switch (myTag1)
            {
                case "VID_1462&PID_1565":
                    Panel_PerKey.LoadPerKey_Basic_Style_UI_Default(Panel_PerKey.RadioButton_PerKey_Basic_Customize);
                    break;
                case "VID_1462&PID_1601":
                case "VID_0DB0&PID_1602":
                    Panel_4Zone.LoadPerKey_Basic_Style_UI_Default(Panel_4Zone.RadioButton_PerKey_Basic_Customize);
                    break;
                case "VID_0DB0&PID_1604":
                case "VID_0DB0&PID_1606":
                case "VID_0DB0&PID_1608":
                case "VID_0DB0&PID_2633":
                    Panel_4Zone_V2.LoadUI_StyleSetting();
                    break;
                case "VID_1462&PID_1603":
                case "VID_0DB0&PID_1607":
                    Panel_24Zone.LoadPerKey_Basic_Style_UI_Default(Panel_24Zone.RadioButton_PerKey_Basic_Customize);
                    break;
                case "VID_0DB0&PID_1801":
                case "VID_0DB0&PID_2654":
                    Panel_25Zone.LoadUI_StyleSetting();
                    break;
                case "VID_0DB0&PID_1605":
                    Panel_26Zone.LoadUI_StyleSetting();
                    break;

                case "VID_0DB0&PID_0D51":
                    Panel_GM51_Customize.Advanced_Style_UI_GoBack();
                    break;

                case "VID_0DB0&PID_0D5B":
                    Panel_GM51W_Customize.Advanced_Style_UI_GoBack();
                    break;

                case "VID_0DB0&PID_87CF":
                    Panel_VERSA300Elite_Customize.Advanced_Style_UI_GoBack();
                    break;

                case "VID_0DB0&PID_BB4B":
                    Panel_VERSA_WIRELESS_MLG_EDITION_Customize.Advanced_Style_UI_GoBack();
                    break;

                case "VID_0DB0&PID_B231":
                case "VID_0DB0&PID_1620":
                    Panel_STRIKE_PRO_WIRELESS.LoadUI_StyleSetting();
                    break;
                case "VID_0DB0&PID_32C0":
                case "VID_0DB0&PID_8E9A":
                    Panel_STRIKE_700_WIRELESS_8K_HE.LoadUI_StyleSetting();
                    break;
                case "VID_0DB0&PID_361A":
                case "VID_0DB0&PID_1FC6":
                    Panel_Mouse_VERSA_PRO_WIRELESS.LoadUI_StyleSetting();
                    break;
                case "VID_0DB0&PID_8BA3":
                case "VID_0DB0&PID_E77E":
                    Panel_VERSA_300_WIRELESS_8K.LoadUI_StyleSetting();
                    break;
                case "VID_0DB0&PID_40C1":
                case "VID_0DB0&PID_4C42":
                    // index_style is set to 5 before the default style UI loads, so the load
                    // starts from that index whatever index was selected before; the gamepad case
                    // below does the same.
                    Panel_Liberator.index_style = 5;
                    Panel_Liberator.Load_Style_UI_Default();
                    break;
                case "VID_0DB0&PID_DDD1":
                    Panel_Gamepad.index_style = 5;
                    Panel_Gamepad.Load_Style_UI_Default();
                    break;
            }
        }

        #region RadioButton_Advanced_Select
        /// <summary>
        /// Clears every key or zone selection of the current device when an advanced select radio
        /// button is checked. The device id comes from MainDevice of the part at CurrentPartIndex.
        /// myPartIndex is the first part in MainData.List_PartItem with that same MainDevice, so
        /// parts that share a device read profile data through the first of them: with parts [A, B,
        /// A] and CurrentPartIndex 2, myPartIndex is 0.
        /// </summary>
        private void RadioButton_PerKey_Advanced_Select_Checked(object sender, RoutedEventArgs e)
        {
            string myTag1;
            int myPartIndex;

            // Only a focused radio button acts, so a check set by code without moving focus leaves
            // the selections as they are.
            if ((sender as System.Windows.Controls.RadioButton).IsFocused)
            {
                myPartIndex = MainData.List_PartItem.FindIndex(x => x.MainDevice == MainData.List_PartItem[CurrentPartIndex].MainDevice);
                myTag1 = MainData.List_PartItem[CurrentPartIndex].MainDevice;

                switch (myTag1)
                {
                    case "VID_1462&PID_1565":
                        // CurrentProfileIndex is 1-based, hence the -1 on every profile lookup.
                        // StyleSelectIndex then picks the style whose customized item holds the
                        // per-key settings.
                        int myStyleIndex = Class_PerKey.List_Profile_PerKey.ProfileData[CurrentProfileIndex - 1].DeviceData[myPartIndex].StyleSelectIndex;
                        int myStyleItemIndex = Class_PerKey.List_Profile_PerKey.ProfileData[CurrentProfileIndex - 1].DeviceData[myPartIndex].StyleData[myStyleIndex].PerKey_Cust_Item.Cust_StyleSelectedIndex;
                        PerKey_Customized_Item myPerKey_Customized_Item = Class_PerKey.List_Profile_PerKey.ProfileData[CurrentProfileIndex - 1].DeviceData[myPartIndex].StyleData[myStyleIndex].PerKey_Cust_Item;
                        // Each key loses its outline stroke and its isKeySelected flag, so the
                        // on-screen highlight and the stored selection stay in step.
                        // PerKey_RadioButtonList_US must have at least as many entries as
                        // List_PerKey_KeySetting.
                        for (int i = 0; i < myPerKey_Customized_Item.List_PerKey_KeySetting.Count; i++)
                        {
                            Class_PerKey.PerKey_RadioButtonList_US[i].StrokeThickness = 0.0;
                            Class_PerKey.List_Profile_PerKey.ProfileData[CurrentProfileIndex - 1].DeviceData[myPartIndex].StyleData[myStyleIndex].PerKey_Cust_Item.List_PerKey_KeySetting[i].isKeySelected = false;
                        }
                        break;
                    case "VID_1462&PID_1603":
                    case "VID_0DB0&PID_1607":
                        int myStyleIndex2 = Class_24Zone.List_Profile_24Zone[CurrentProfileIndex - 1].DeviceData[myPartIndex].StyleSelectIndex;
                        int myStyleItemIndex2 = Class_24Zone.List_Profile_24Zone[CurrentProfileIndex - 1].DeviceData[myPartIndex].StyleData[myStyleIndex2].Device_Customized_Setting.Cust_StyleSelectedIndex;
                        Device_Customized_Setting myPerKey_Customized_Item2 = Class_24Zone.List_Profile_24Zone[CurrentProfileIndex - 1].DeviceData[myPartIndex].StyleData[myStyleIndex2].Device_Customized_Setting;
                        // Same clearing for the 24-zone layout, where each zone has both a path
                        // and a selection rectangle to un-outline; both panel lists must be at
                        // least as long as List_KeySetting.
                        for (int i = 0; i < myPerKey_Customized_Item2.List_KeySetting.Count; i++)
                        {
                            Panel_24Zone.List_24Zone_Path[i].StrokeThickness = 0.0;
                            Panel_24Zone.List_24Zone_Selected_Rect[i].StrokeThickness = 0.0;
                            Class_24Zone.List_Profile_24Zone[CurrentProfileIndex - 1].DeviceData[myPartIndex].StyleData[myStyleIndex2].Device_Customized_Setting.List_KeySetting[i].isKeySelected = false;
                        }
                        break;
                    case "VID_0DB0&PID_0D51":
                    case "VID_0DB0&PID_0D5B":
                    case "VID_0DB0&PID_87CF":
                    case "VID_0DB0&PID_BB4B":
                    case "VID_0DB0&PID_B231":
                    case "VID_0DB0&PID_1620":
                    case "VID_0DB0&PID_32C0":
                    case "VID_0DB0&PID_8E9A":
                    case "VID_0DB0&PID_361A":
                    case "VID_0DB0&PID_1FC6":
                    case "VID_0DB0&PID_8BA3":
                    case "VID_0DB0&PID_E77E":
                    case "VID_0DB0&PID_40C1":
                    case "VID_0DB0&PID_4C42":
                    case "VID_0DB0&PID_DDD1":
                        // These ids have no key or zone selection to clear here, so the handler
                        // does nothing for them.
                        break;
                    case "VID_0DB0&PID_2654":
                    case "VID_0DB0&PID_1801":
                        // The null-conditional Count makes the bound null when
                        // DataCenter.CurrentList_Cust_KeySetting is null. Then i < null is false,
                        // so the loop is skipped instead of throwing. For a list of 25 entries,
                        // all 25 zones are cleared.
                        for (int i = 0; i < DataCenter.CurrentList_Cust_KeySetting?.Count; i++)
                        {
                            Panel_25Zone.List_25Zone_Path[i].StrokeThickness = 0.0;
                            Panel_25Zone.List_25Zone_Selected_Rect[i].StrokeThickness = 0.0;
                            DataCenter.CurrentList_Cust_KeySetting[i].isKeySelected = false;
                        }
                        break;
                    case "VID_0DB0&PID_1605":
                        // Same as the 25-zone case, using the 26-zone panel's paths and
                        // rectangles.
                        for (int i = 0; i < DataCenter.CurrentList_Cust_KeySetting?.Count; i++)
                        {
                            Panel_26Zone.List_26Zone_Path[i].StrokeThickness = 0.0;
                            Panel_26Zone.List_26Zone_Selected_Rect[i].StrokeThickness = 0.0;
                            DataCenter.CurrentList_Cust_KeySetting[i].isKeySelected = false;
                        }
                        break;
                }
            }
        }
        #endregion

        #region RadioButton_Advanced_Effect
        /// <summary>
        /// Stores the chosen wave mode from the radio button's Uid into the current style item,
        /// then previews it. The store comes before any check, so the model is updated even when
        /// the button was checked by code or during the magic wand process. Uid must parse as a
        /// byte (0 to 255), or Convert.ToByte throws; a button with Uid "2" sets WaveMode to 2.
        /// </summary>
        private void RadioButton_PerKey_Advanced_WaveMode_Checked(object sender, RoutedEventArgs e)
        {
            var myRadioButton = (sender as System.Windows.Controls.RadioButton);
            int myPartIndex = MainData.List_PartItem.FindIndex(x => x.MainDevice == MainData.List_PartItem[CurrentPartIndex].MainDevice);
            int myStyleIndex = Class_PerKey.List_Profile_PerKey.ProfileData[CurrentProfileIndex - 1].DeviceData[myPartIndex].StyleSelectIndex;
            int myStyleItemIndex = Class_PerKey.List_Profile_PerKey.ProfileData[CurrentProfileIndex - 1].DeviceData[myPartIndex].StyleData[myStyleIndex].PerKey_Cust_Item.Cust_StyleSelectedIndex;
            Class_PerKey.List_Profile_PerKey.ProfileData[CurrentProfileIndex - 1].DeviceData[myPartIndex].StyleData[myStyleIndex].PerKey_Cust_Item.List_StyleItem[myStyleItemIndex].WaveMode = Convert.ToByte(myRadioButton.Uid);

            // The effect is pushed only when no magic wand process is running, the button has
            // focus, and at least one key is selected.
            if (bMagicWandProcess == false)
            {
                if (myRadioButton.IsFocused == true)
                {
                    PerKey_Customized_Item myPerKey_Customized_Item = Class_PerKey.List_Profile_PerKey.ProfileData[CurrentProfileIndex - 1].DeviceData[myPartIndex].StyleData[myStyleIndex].PerKey_Cust_Item;
                    // The loop only finds whether any key is selected. At the first selected key
                    // it locks the UI, syncs the settings to the panel and applies the effect, and
                    // break makes this happen once however many keys are selected. With no key
                    // selected, nothing is sent.
                    for (int i = 0; i < myPerKey_Customized_Item.List_PerKey_KeySetting.Count; i++)
                    {
                        if (myPerKey_Customized_Item.List_PerKey_KeySetting[i].isKeySelected == true)
                        {
                            PerKey_UI_Lock();

                            Panel_PerKey.SyncSettingtoUI();
                            Panel_PerKey.PerKey_SetEffect();

                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same flow as the wave mode handler, but the Uid byte goes into WaveDirection of the
        /// current style item; a Uid of "1" stores 1.
        /// </summary>
        private void RadioButton_PerKey_Advanced_WaveDirection_Checked(object sender, RoutedEventArgs e)
        {
            var myRadioButton = (sender as System.Windows.Controls.RadioButton);
            int myPartIndex = MainData.List_PartItem.FindIndex(x => x.MainDevice == MainData.List_PartItem[CurrentPartIndex].MainDevice);
            int myStyleIndex = Class_PerKey.List_Profile_PerKey.ProfileData[CurrentProfileIndex - 1].DeviceData[myPartIndex].StyleSelectIndex;
            int myStyleItemIndex = Class_PerKey.List_Profile_PerKey.ProfileData[CurrentProfileIndex - 1].DeviceData[myPartIndex].StyleData[myStyleIndex].PerKey_Cust_Item.Cust_StyleSelectedIndex;
            Class_PerKey.List_Profile_PerKey.ProfileData[CurrentProfileIndex - 1].DeviceData[myPartIndex].StyleData[myStyleIndex].PerKey_Cust_Item.List_StyleItem[myStyleItemIndex].WaveDirection = Convert.ToByte(myRadioButton.Uid);

            // As above, a preview follows only a focused check outside the magic wand process, and
            // only when some key is selected.
            if (bMagicWandProcess == false)
            {
                if (myRadioButton.IsFocused == true)
                {
                    PerKey_Customized_Item myPerKey_Customized_Item = Class_PerKey.List_Profile_PerKey.ProfileData[CurrentProfileIndex - 1].DeviceData[myPartIndex].StyleData[myStyleIndex].PerKey_Cust_Item;
                    for (int i = 0; i < myPerKey_Customized_Item.List_PerKey_KeySetting.Count; i++)
                    {
                        if (myPerKey_Customized_Item.List_PerKey_KeySetting[i].isKeySelected == true)
                        {
                            PerKey_UI_Lock();

                            Panel_PerKey.SyncSettingtoUI();
                            Panel_PerKey.PerKey_SetEffect();

                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Applies a direction choice to the checked zones of the current device, whose id comes
        /// from CurrentPartTag as in Button_PerKey_GotoBasic_Click. Four ids take the radar
        /// direction from WrapPanel_Advanced_Direction_Radar and write it straight into device LED
        /// groups. Two ids store a mapped direction in Class_Liberator data and pass it on through
        /// the registry. One id stores it in Class_Gamepad data and lets its panel send it.
        /// </summary>
        private void RadioButton_Advanced_Direction_Checked(object sender, RoutedEventArgs e)
        {
            string myTag1 = this.CurrentPartTag.Split('|')[1];
            int myProfileIndex;
            int myZoneIndex;
            // myDirection keeps the value mapped for the last checked zone and is written to the
            // device setting after the zone loop.
            int myDirection = 0;

            switch (myTag1)
            {
                case "VID_0DB0&PID_0D51":
                    // The checked radar button's Tag becomes Advanced_RadarDirection_CurrentIndex.
                    // This runs even when the sender is not focused, so the stored index also
                    // follows checks made by code; if no button is checked, the previous index is
                    // kept.
                    foreach (var item in WrapPanel_Advanced_Direction_Radar.Children.OfType<System.Windows.Controls.RadioButton>())
                    {
                        if ((bool)item.IsChecked)
                            Advanced_RadarDirection_CurrentIndex = Convert.ToInt32(item.Tag);
                    }
                    // The device is written only when the sender has focus.
                    if ((sender as System.Windows.Controls.RadioButton).IsFocused)
                    {
                        foreach (var item in Panel_GM51_Customize.wrapPanel_Zone_SelectArea.Children.OfType<System.Windows.Controls.RadioButton>())
                        {
                            myProfileIndex = CurrentProfileIndex - 1;
                            // Zone Uids and profiles are both 1-based, and each profile owns three
                            // consecutive LED groups, so the group index is profileIndex * 3 +
                            // zoneIndex. For example, profile 2 with zone Uid "3" gives 1 * 3 + 2
                            // = 5, passed on as a byte.
                            myZoneIndex = Convert.ToInt32(item.Uid) - 1;
                            if ((bool)item.IsChecked)
                            {
                                // The direction is stored in the group's RadarData first, because
                                // SetLED_Customize_Data sends the group object as it stands at
                                // that moment.
                                Multimedia.Device_GM51.LED_Custom_Group[myProfileIndex * 3 + myZoneIndex].RadarData.Dir = (byte)Advanced_RadarDirection_CurrentIndex;
                                // EnableRemoteControl and DisableRemoteControl bracket the write.
                                // Between them the group is sent, the panel's SetEffect runs and
                                // SetIntoCustomize(false) is called, in that order. Each checked
                                // zone repeats the whole sequence, UI lock included.
                                Multimedia.Device_GM51.EnableRemoteControl();
                                Multimedia.Device_GM51.SetLED_Customize_Data((byte)(myProfileIndex * 3 + myZoneIndex), Multimedia.Device_GM51.LED_Custom_Group[myProfileIndex * 3 + myZoneIndex]);
                                Panel_GM51_Customize.SetEffect();
                                Multimedia.Device_GM51.SetIntoCustomize(false);
                                Multimedia.Device_GM51.DisableRemoteControl();
                                PerKey_UI_Lock();
                            }
                        }
                    }
                    break;
                case "VID_0DB0&PID_0D5B":
                    // Same steps as the case above, against Device_GM51W and
                    // Panel_GM51W_Customize.
                    foreach (var item in WrapPanel_Advanced_Direction_Radar.Children.OfType<System.Windows.Controls.RadioButton>())
                    {
                        if ((bool)item.IsChecked)
                            Advanced_RadarDirection_CurrentIndex = Convert.ToInt32(item.Tag);
                    }
                    if ((sender as System.Windows.Controls.RadioButton).IsFocused)
                    {
                        foreach (var item in Panel_GM51W_Customize.wrapPanel_Zone_SelectArea.Children.OfType<System.Windows.Controls.RadioButton>())
                        {
                            myProfileIndex = CurrentProfileIndex - 1;
                            myZoneIndex = Convert.ToInt32(item.Uid) - 1;
                            if ((bool)item.IsChecked)
                            {
                                Multimedia.Device_GM51W.LED_Custom_Group[myProfileIndex * 3 + myZoneIndex].RadarData.Dir = (byte)Advanced_RadarDirection_CurrentIndex;
                                Multimedia.Device_GM51W.EnableRemoteControl();
                                Multimedia.Device_GM51W.SetLED_Customize_Data((byte)(myProfileIndex * 3 + myZoneIndex), Multimedia.Device_GM51W.LED_Custom_Group[myProfileIndex * 3 + myZoneIndex]);
                                Panel_GM51W_Customize.SetEffect();
                                Multimedia.Device_GM51W.SetIntoCustomize(false);
                                Multimedia.Device_GM51W.DisableRemoteControl();
                                PerKey_UI_Lock();
                            }
                        }
                    }
                    break;
                case "VID_0DB0&PID_87CF":
                    // Same steps again, against Device_VERSA300Elite and its customize panel.
                    foreach (var item in WrapPanel_Advanced_Direction_Radar.Children.OfType<System.Windows.Controls.RadioButton>())
                    {
                        if ((bool)item.IsChecked)
                            Advanced_RadarDirection_CurrentIndex = Convert.ToInt32(item.Tag);
                    }
                    if ((sender as System.Windows.Controls.RadioButton).IsFocused)
                    {
                        foreach (var item in Panel_VERSA300Elite_Customize.wrapPanel_Zone_SelectArea.Children.OfType<System.Windows.Controls.RadioButton>())
                        {
                            myProfileIndex = CurrentProfileIndex - 1;
                            myZoneIndex = Convert.ToInt32(item.Uid) - 1;
                            if ((bool)item.IsChecked)
                            {
                                Multimedia.Device_VERSA300Elite.LED_Custom_Group[myProfileIndex * 3 + myZoneIndex].RadarData.Dir = (byte)Advanced_RadarDirection_CurrentIndex;
                                Multimedia.Device_VERSA300Elite.EnableRemoteControl();
                                Multimedia.Device_VERSA300Elite.SetLED_Customize_Data((byte)(myProfileIndex * 3 + myZoneIndex), Multimedia.Device_VERSA300Elite.LED_Custom_Group[myProfileIndex * 3 + myZoneIndex]);
                                Panel_VERSA300Elite_Customize.SetEffect();
                                Multimedia.Device_VERSA300Elite.SetIntoCustomize(false);
                                Multimedia.Device_VERSA300Elite.DisableRemoteControl();
                                PerKey_UI_Lock();
                            }
                        }
                    }
                    break;
                case "VID_0DB0&PID_BB4B":
                    // Same steps again, against Device_VERSA_WIRELESS_MLG_EDITION and its
                    // customize panel.
                    foreach (var item in WrapPanel_Advanced_Direction_Radar.Children.OfType<System.Windows.Controls.RadioButton>())
                    {
                        if ((bool)item.IsChecked)
                            Advanced_RadarDirection_CurrentIndex = Convert.ToInt32(item.Tag);
                    }
                    if ((sender as System.Windows.Controls.RadioButton).IsFocused)
                    {
                        foreach (var item in Panel_VERSA_WIRELESS_MLG_EDITION_Customize.wrapPanel_Zone_SelectArea.Children.OfType<System.Windows.Controls.RadioButton>())
                        {
                            myProfileIndex = CurrentProfileIndex - 1;
                            myZoneIndex = Convert.ToInt32(item.Uid) - 1;
                            if ((bool)item.IsChecked)
                            {
                                Multimedia.Device_VERSA_WIRELESS_MLG_EDITION.LED_Custom_Group[myProfileIndex * 3 + myZoneIndex].RadarData.Dir = (byte)Advanced_RadarDirection_CurrentIndex;
                                Multimedia.Device_VERSA_WIRELESS_MLG_EDITION.EnableRemoteControl();
                                Multimedia.Device_VERSA_WIRELESS_MLG_EDITION.SetLED_Customize_Data((byte)(myProfileIndex * 3 + myZoneIndex), Multimedia.Device_VERSA_WIRELESS_MLG_EDITION.LED_Custom_Group[myProfileIndex * 3 + myZoneIndex]);
                                Panel_VERSA_WIRELESS_MLG_EDITION_Customize.SetEffect();
                                Multimedia.Device_VERSA_WIRELESS_MLG_EDITION.SetIntoCustomize(false);
                                Multimedia.Device_VERSA_WIRELESS_MLG_EDITION.DisableRemoteControl();
                                PerKey_UI_Lock();
                            }
                        }
                    }
                    break;

                case "VID_0DB0&PID_40C1":
                case "VID_0DB0&PID_4C42":
                    // For these two ids the zone loop only updates stored style items; the device
                    // then gets one serialized setting after the loop, not one write per zone.
                    if ((sender as System.Windows.Controls.RadioButton).IsFocused)
                    {
                        foreach (var item in Panel_Liberator.wrapPanel_Zone_SelectArea.Children.OfType<System.Windows.Controls.RadioButton>())
                        {
                            myProfileIndex = CurrentProfileIndex - 1;
                            myZoneIndex = Convert.ToInt32(item.Uid) - 1;
                            int myComboBoxIndex = 0;
                            // The zone item is looked up for every zone button, checked or not, so
                            // List_Profile_Zone needs an entry for each zone Uid in the panel.
                            Class_Liberator.ZoneItem myItem = Class_Liberator.List_Profile_Zone[myProfileIndex][myZoneIndex];
                            if ((bool)item.IsChecked)
                            {
                                // The zone's combo box is the one whose Uid equals the zone
                                // button's Uid. Its SelectedIndex chooses which style item gets
                                // the direction; with no matching combo box, index 0 is used.
                                foreach (var item2 in Panel_Liberator.wrapPanel_Zone_ComboBox.Children.OfType<System.Windows.Controls.ComboBox>())
                                {
                                    if (item2.Uid == item.Uid)
                                    {
                                        myComboBoxIndex = item2.SelectedIndex;
                                    }
                                }

                                // Tag 0 maps to direction 0 and Tag 1 to 1; any other tag falls
                                // back to 0.
                                foreach (var item2 in WrapPanel_Advanced_UserControl.Children.OfType<System.Windows.Controls.RadioButton>())
                                {
                                    if ((bool)item2.IsChecked)
                                    {
                                        if (Convert.ToInt32(item2.Tag) == 0)
                                        {
                                            myDirection = 0;
                                        }
                                        else if (Convert.ToInt32(item2.Tag) == 1)
                                        {
                                            myDirection = 1;
                                        }
                                        else
                                        {
                                            myDirection = 0;
                                        }
                                    }
                                }
                                myItem.List_StyleItem[myComboBoxIndex].Direction = (byte)myDirection;
                            }
                        }
                        // The last mapped direction goes into the shared ledSetting, which is then
                        // serialized to JSON for the registry values.
                        Multimedia.Device_Liberator.ledSetting.direction = myDirection;
                        string myData = EX_JSON.JSONSerializer<Class_Liberator.LedSettingData>(Multimedia.Device_Liberator.ledSetting);
                        // ML_CMD is emptied first. After a 10 ms pause, ML_DATA gets the JSON, and
                        // ML_CMD is set last, so the command value appears only after the data it
                        // refers to is in place. Both ids write the same preview command string.
                        MainData.SetRegKey("LED", "ML_CMD", "", RegistryValueKind.String);
                        Thread.Sleep(10);
                        MainData.SetRegKey("LED", "ML_DATA", myData, RegistryValueKind.String);
                        MainData.SetRegKey("LED", "ML_CMD", "PreviewEffect_VID_0DB0&PID_40C1", RegistryValueKind.String);
                        PerKey_UI_Lock();
                    }
                    break;
                case "VID_0DB0&PID_DDD1":
                    
                    // Same zone and combo box walk as the case above, against Panel_Gamepad and
                    // Class_Gamepad.
                    if ((sender as System.Windows.Controls.RadioButton).IsFocused)
                    {
                        foreach (var item in Panel_Gamepad.wrapPanel_Zone_SelectArea.Children.OfType<System.Windows.Controls.RadioButton>())
                        {
                            myProfileIndex = CurrentProfileIndex - 1;
                            myZoneIndex = Convert.ToInt32(item.Uid) - 1;
                            int myComboBoxIndex = 0;
                            Class_Gamepad.ZoneItem myItem = Class_Gamepad.List_Profile_Zone[myProfileIndex][myZoneIndex];
                            if ((bool)item.IsChecked)
                            {
                                foreach (var item2 in Panel_Gamepad.wrapPanel_Zone_ComboBox.Children.OfType<System.Windows.Controls.ComboBox>())
                                {
                                    if (item2.Uid == item.Uid)
                                    {
                                        myComboBoxIndex = item2.SelectedIndex;
                                    }
                                }

                                foreach (var item2 in WrapPanel_Advanced_UserControl.Children.OfType<System.Windows.Controls.RadioButton>())
                                {
                                    if ((bool)item2.IsChecked)
                                    {
                                        // This device's mapping is shifted by one: Tag 0 gives 1,
                                        // Tag 1 gives 2, and any other tag falls back to 1.
                                        if (Convert.ToInt32(item2.Tag) == 0)
                                        {
                                            myDirection = 1;
                                        }
                                        else if (Convert.ToInt32(item2.Tag) == 1)
                                        {
                                            myDirection = 2;
                                        }
                                        else
                                        {
                                            myDirection = 1;
                                        }
                                    }
                                }
                                myItem.List_StyleItem[myComboBoxIndex].Direction = (byte)myDirection;
                            }
                        }
                        // The device setting is updated and the panel's SetLedCustomizeData sends
                        // it, instead of going through the registry as the case above does.
                        Multimedia.Device_Gamepad.ledSetting.direction = myDirection;                       
                        Panel_Gamepad.SetLedCustomizeData();
                        PerKey_UI_Lock();
                    }
                    break;
            }
        }
        #endregion
        #region Button
        private void Grid_PopWindow_ColorPalette_Customize_PreviewMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {

        }
        #endregion
    }
}
