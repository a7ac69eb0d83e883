/*
 * Reacts to a colour swatch checkbox being checked. It either opens a colour popup seeded with the
 * swatch's colour or unchecks the swatch again. It first branches on the device id held in the
 * second '|' field of CurrentPartTag, often switching TorvoLor on and pushing the current effect
 * to the device. Those branches end with break, so control then reaches a sync-mode block and a
 * chain of part checks driven by the third field of the tag. Each popup is filled by copying the
 * brush's R, G and B bytes into text boxes, after the enable toggle is reset to hidden and
 * checked.
 */
using CommonAPI;
using Microsoft.Win32;
using static UC_Mystic_Light.Multimedia;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Management;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Forms;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Threading;
using Colors = System.Windows.Media.Colors;
using Control = System.Windows.Controls.Control;
using CheckBox = System.Windows.Controls.CheckBox;
using DataFormats = System.Windows.Forms.DataFormats;
using Panel = System.Windows.Controls.Panel;
using UC_Mystic_Light;
using Keys = System.Windows.Forms.Keys;
using MessageBox = System.Windows.MessageBox;
using Path = System.Windows.Shapes.Path;
using ContextMenuStrip = System.Windows.Forms.ContextMenuStrip;
using ToolTip = System.Windows.Forms.ToolTip;
using Grid = System.Windows.Controls.Grid;
using Image = System.Drawing.Image;
using Rectangle = System.Drawing.Rectangle;
using StatusStrip = System.Windows.Forms.StatusStrip;
using System.IO.Ports;

namespace UC_Mystic_Light
{
    public partial class MainWindow : System.Windows.Controls.UserControl, IComponentConnector
    {
        /// <summary>
        /// Most paths read sender as a CheckBox for its Background brush and its Uid or Tag text;
        /// the CPU temperature branches read it as a Path instead. Uid and Tag are parsed with
        /// Convert.ToInt32 and used as 1-based swatch positions, so Uid "3" addresses
        /// ColorBall_RGB[2]. A swatch whose brush alpha is below 255 counts as an empty slot. In
        /// most branches, checking such a swatch is reverted instead of opening a popup.
        /// </summary>
        private void CheckBox_ColorSetting_Color_Checked(object sender, RoutedEventArgs e)
        {
            CheckBox chkBox = sender as CheckBox;
            // CurrentPartTag is split on '|'. Field 1 is the device id matched below, and further
            // down field 2 is parsed as an index into MainData.List_PartItem. A tag of the form
            // "a|VID_x&PID_y|3" yields the device id "VID_x&PID_y" and part index 3. A tag with
            // fewer than two separators makes the indexing throw before any branch runs.
            string deviceId = CurrentPartTag.Split(new char[]
            {
                '|'
            })[1];
            if (deviceId != null)
            {
                // Each case below ends in break, which leaves only this switch and not the method.
                // After a device case has opened its popup or reverted the swatch, execution still
                // continues into the bAllSyncSwitchChecked block and the part checks beneath it.
                // Device ids without a case reach default and do nothing here.
                switch (deviceId)
                {
                    case "VID_1462&PID_1565":
                        {
                            // FindIndex returns the first part whose MainDevice equals the current
                            // part's, so several parts of one device share a single DeviceData
                            // slot. The current part itself matches, so the result is never -1 and
                            // never above CurrentPartIndex. With parts [A, A, B] and
                            // CurrentPartIndex 1, index is 0.
                            int index = MainData.List_PartItem.FindIndex(x => x.MainDevice == MainData.List_PartItem[CurrentPartIndex].MainDevice);
                            // CurrentProfileIndex is 1-based, so profile 1 reads ProfileData[0].
                            // StyleSelectIndex picks the active StyleData entry.
                            // Cust_StyleSelectedIndex picks which sub-style inside that entry's
                            // customised item is being edited. Both are used later to find the
                            // ColorBall_RGB list whose toggle state the popup shows.
                            int styleSelectIndex = Class_PerKey.List_Profile_PerKey.ProfileData[CurrentProfileIndex - 1].DeviceData[index].StyleSelectIndex;
                            int cust_StyleSelectedIndex = Class_PerKey.List_Profile_PerKey.ProfileData[CurrentProfileIndex - 1].DeviceData[index].StyleData[styleSelectIndex].PerKey_Cust_Item.Cust_StyleSelectedIndex;
                            DeviceSetting deviceSetting = Class_PerKey.List_Profile_PerKey.ProfileData[CurrentProfileIndex - 1].DeviceData[index];
                            PerKey_Customized_Item perKey_Cust_Item = Class_PerKey.List_Profile_PerKey.ProfileData[CurrentProfileIndex - 1].DeviceData[index].StyleData[styleSelectIndex].PerKey_Cust_Item;
                            EnumStyle style = deviceSetting.StyleData[styleSelectIndex].Style;
                            switch (style)
                            {
                                // For these animated styles, the first swatch click turns TorvoLor
                                // on, locks the per-key UI and re-sends the effect through
                                // Panel_PerKey.PerKey_SetEffect. Later clicks find TorvoLor
                                // already on and skip the lock and the effect call. Styles not
                                // listed here, including Customize, change nothing at this step.
                                case EnumStyle.Wave:
                                case EnumStyle.ColorCycle:
                                case EnumStyle.Ripple:
                                case EnumStyle.StarLight:
                                case EnumStyle.Laser:
                                case EnumStyle.Comet:
                                case EnumStyle.Firework:
                                    {
                                        bool? isChecked = TorvoLor.IsChecked;
                                        bool expected = false;
                                        // The test is true only when IsChecked is exactly false. A
                                        // null (indeterminate) or true TorvoLor is left as it is,
                                        // so the lock and effect calls run once per switch from
                                        // false to true.
                                        if ((isChecked.GetValueOrDefault() == expected) && (isChecked != null))
                                        {
                                            TorvoLor.IsChecked = true;
                                            PerKey_UI_Lock();
                                            Panel_PerKey.PerKey_SetEffect();
                                        }
                                        break;
                                    }
                                case EnumStyle.Music:
                                    {
                                        // In Music style, the swatch with Uid 4 drives TorvoLor
                                        // like the styles above. Every other swatch switches
                                        // RadioButton_ColorSetting_Checkbox1 on instead, before
                                        // locking the UI and applying the effect. Uid is parsed as
                                        // an integer, so "04" also counts as 4.
                                        if (Convert.ToInt32(chkBox.Uid) == 4)
                                        {
                                            bool? isChecked = TorvoLor.IsChecked;
                                            bool expected = false;
                                            if ((isChecked.GetValueOrDefault() == expected) && (isChecked != null))
                                            {
                                                TorvoLor.IsChecked = true;
                                                PerKey_UI_Lock();
                                                Panel_PerKey.PerKey_SetEffect();
                                            }
                                        }
                                        else
                                        {
                                            bool? isChecked = RadioButton_ColorSetting_Checkbox1.IsChecked;
                                            bool expected = false;
                                            if ((isChecked.GetValueOrDefault() == expected) && (isChecked != null))
                                            {
                                                RadioButton_ColorSetting_Checkbox1.IsChecked = true;
                                                PerKey_UI_Lock();
                                                Panel_PerKey.PerKey_SetEffect();
                                            }
                                        }
                                        break;
                                    }
                            }
                            // Outside Customize, a swatch whose brush alpha is not 255 is treated
                            // as empty: the check is reverted and the switch is left without
                            // opening a popup. Alpha 255 continues, while alpha 128 or 0 reverts.
                            // The style is read after the effect may already have been applied
                            // above. The cast expects Background to be a SolidColorBrush.
                            if (deviceSetting.StyleData[styleSelectIndex].Style != EnumStyle.Customize && ((sender as CheckBox).Background as SolidColorBrush).Color.A != byte.MaxValue)
                            {
                                chkBox.IsChecked = false;
                                break;
                            }

                            // PerKey_Recent_Color_Init runs before the R, G and B text boxes of
                            // ColorPalette_PerKey are filled, the same order used by every branch
                            // that opens this popup. The pattern match skips the fill if
                            // Background is not a SolidColorBrush. Each channel is written as a
                            // decimal byte, so a swatch of ARGB FF,20,80,C0 writes "32", "128" and
                            // "192".
                            PerKey_Recent_Color_Init();
                            if (((sender as CheckBox).Background as SolidColorBrush) is SolidColorBrush brush)
                            {
                                System.Windows.Media.Color color = brush.Color;
                                ColorPalette_PerKey.Text_ColorR.Text = color.R.ToString();
                                ColorPalette_PerKey.Text_ColorG.Text = color.G.ToString();
                                ColorPalette_PerKey.Text_ColorB.Text = color.B.ToString();
                            }
                            // The enable toggle is reset to hidden and checked, and
                            // Canvas_ToggleButtonOff is hidden, each time the popup is prepared.
                            // The Customize switch below then shows the toggle only for swatches
                            // that carry their own on/off flag. Without this reset, the toggle
                            // state of a previously clicked swatch would stay on screen for a
                            // swatch that has none.
                            ToggleButton_PerKey_ColorEnable.Visibility = Visibility.Collapsed;
                            ToggleButton_PerKey_ColorEnable.IsChecked = true;
                            Canvas_ToggleButtonOff.Visibility = Visibility.Collapsed;

                            if (deviceSetting.StyleData[styleSelectIndex].Style == EnumStyle.Customize)
                            {
                                // In Customize style the popup also mirrors the per-colour enable
                                // flag, and colorIndex is the Uid minus one, so Uid "2" reads
                                // ColorBall_RGB[1]. Breath, Ripple and Comet show the toggle for
                                // every swatch but Uid 1. ColorCycle and Wave show it for every
                                // swatch whose Tag is not 1 or 2, and Reactive for every Tag but
                                // 1. The lookup always uses colorIndex from Uid, so a Tag-tested
                                // swatch reads its own flag only when its Uid and Tag hold the
                                // same number.
                                int colorIndex = Convert.ToInt32((sender as CheckBox).Uid) - 1;
                                switch (perKey_Cust_Item.List_StyleItem[cust_StyleSelectedIndex].Style)
                                {
                                    case EnumStyle.Breath:
                                        if (Convert.ToInt32((sender as CheckBox).Uid) != 1)
                                        {
                                            ToggleButton_PerKey_ColorEnable.Visibility = Visibility.Visible;
                                            ToggleButton_PerKey_ColorEnable.IsChecked = perKey_Cust_Item.List_StyleItem[cust_StyleSelectedIndex].ColorBall_RGB[colorIndex].ToggleButton;
                                        }
                                        break;
                                    case EnumStyle.ColorCycle:
                                        if (Convert.ToInt32((sender as CheckBox).Tag) != 1 && Convert.ToInt32((sender as CheckBox).Tag) != 2)
                                        {
                                            ToggleButton_PerKey_ColorEnable.Visibility = Visibility.Visible;
                                            ToggleButton_PerKey_ColorEnable.IsChecked = perKey_Cust_Item.List_StyleItem[cust_StyleSelectedIndex].ColorBall_RGB[colorIndex].ToggleButton;
                                        }
                                        break;
                                    case EnumStyle.Wave:
                                        if (Convert.ToInt32((sender as CheckBox).Tag) != 1 && Convert.ToInt32((sender as CheckBox).Tag) != 2)
                                        {
                                            ToggleButton_PerKey_ColorEnable.Visibility = Visibility.Visible;
                                            ToggleButton_PerKey_ColorEnable.IsChecked = perKey_Cust_Item.List_StyleItem[cust_StyleSelectedIndex].ColorBall_RGB[colorIndex].ToggleButton;
                                        }
                                        break;
                                    case EnumStyle.Reactive:
                                        if (Convert.ToInt32((sender as CheckBox).Tag) != 1)
                                        {
                                            ToggleButton_PerKey_ColorEnable.Visibility = Visibility.Visible;
                                            ToggleButton_PerKey_ColorEnable.IsChecked = perKey_Cust_Item.List_StyleItem[cust_StyleSelectedIndex].ColorBall_RGB[colorIndex].ToggleButton;
                                        }
                                        break;
                                    case EnumStyle.Ripple:
                                        if (Convert.ToInt32((sender as CheckBox).Uid) != 1)
                                        {
                                            ToggleButton_PerKey_ColorEnable.Visibility = Visibility.Visible;
                                            ToggleButton_PerKey_ColorEnable.IsChecked = perKey_Cust_Item.List_StyleItem[cust_StyleSelectedIndex].ColorBall_RGB[colorIndex].ToggleButton;
                                        }
                                        break;
                                    case EnumStyle.Comet:
                                        if (Convert.ToInt32((sender as CheckBox).Uid) != 1)
                                        {
                                            ToggleButton_PerKey_ColorEnable.Visibility = Visibility.Visible;
                                            ToggleButton_PerKey_ColorEnable.IsChecked = perKey_Cust_Item.List_StyleItem[cust_StyleSelectedIndex].ColorBall_RGB[colorIndex].ToggleButton;
                                        }
                                        break;
                                }
                            }
                            // The popup is made visible only after its colour fields and toggle
                            // have been prepared, so it opens already showing the clicked swatch's
                            // values.
                            Grid_PopWindow_ColorPalette_PerKey.Visibility = Visibility.Visible;
                            break;
                        }
                    case "VID_1462&PID_1601":
                    case "VID_0DB0&PID_1602":
                        {
                            bool? isChecked = Panel_4Zone.RadioButton_PerKey_Basic_Customize.IsChecked;
                            // These two ids use the zone model in Class_4Zone, and the Customize
                            // test is the state of RadioButton_PerKey_Basic_Customize rather than
                            // a stored style. When that radio is false or null, a non-opaque
                            // swatch is reverted as in the per-key branch. No TorvoLor switch or
                            // effect call happens in this branch.
                            if (!isChecked.GetValueOrDefault() && ((sender as CheckBox).Background as SolidColorBrush).Color.A != byte.MaxValue)
                            {
                                chkBox.IsChecked = false;
                                break;
                            }

                            PerKey_Recent_Color_Init();
                            if (((sender as CheckBox).Background as SolidColorBrush) is SolidColorBrush brush)
                            {
                                System.Windows.Media.Color color = brush.Color;
                                ColorPalette_PerKey.Text_ColorR.Text = color.R.ToString();
                                ColorPalette_PerKey.Text_ColorG.Text = color.G.ToString();
                                ColorPalette_PerKey.Text_ColorB.Text = color.B.ToString();
                            }
                            ToggleButton_PerKey_ColorEnable.Visibility = Visibility.Collapsed;
                            ToggleButton_PerKey_ColorEnable.IsChecked = true;
                            Canvas_ToggleButtonOff.Visibility = Visibility.Collapsed;

                            isChecked = Panel_4Zone.RadioButton_PerKey_Basic_Customize.IsChecked;
                            if (isChecked.GetValueOrDefault())
                            {
                                // colorIndex comes from Tag here, not Uid, so in this branch Tag
                                // is the 1-based swatch position; Tag "3" reads ColorBall_RGB[2].
                                // Convert.ToInt32 on the object Tag accepts a boxed number or a
                                // numeric string.
                                int colorIndex = Convert.ToInt32((sender as CheckBox).Tag) - 1;
                                int j = 0;
                                // The loop walks the zones of the active profile and skips
                                // unselected ones. The break at the end of the body stops it at
                                // the first selected zone, so only that zone decides the toggle.
                                // If no zone is selected, the toggle keeps the hidden, checked
                                // default set above.
                                while (j < Class_4Zone.List_Profile_4Zone[CurrentProfileIndex - 1].Count)
                                {
                                    if (!Class_4Zone.List_Profile_4Zone[CurrentProfileIndex - 1][j].IsSelected)
                                    {
                                        j++;
                                        continue;
                                    }

                                    Class_4Zone.ZoneItem zoneItem = Class_4Zone.List_Profile_4Zone[CurrentProfileIndex - 1][j];
                                    // StyleSelectedIndex both chooses the case and indexes
                                    // List_StyleItem. Indexes 0 and 1 show no toggle, 2 shows it
                                    // for every Tag but 1, and 3 for every Tag but 1 and 2. A zone
                                    // at index 3 clicked through the swatch with Tag 3 shows the
                                    // toggle set from ColorBall_RGB[2].ToggleButton. Any other
                                    // index leaves it hidden.
                                    switch (zoneItem.StyleSelectedIndex)
                                    {
                                        case 0:
                                        case 1:
                                            break;
                                        case 2:
                                            if (Convert.ToInt32((sender as CheckBox).Tag) != 1)
                                            {
                                                ToggleButton_PerKey_ColorEnable.Visibility = Visibility.Visible;
                                                ToggleButton_PerKey_ColorEnable.IsChecked = zoneItem.List_StyleItem[zoneItem.StyleSelectedIndex].ColorBall_RGB[colorIndex].ToggleButton;
                                            }

                                            break;
                                        case 3:
                                            if (Convert.ToInt32((sender as CheckBox).Tag) != 1 && Convert.ToInt32((sender as CheckBox).Tag) != 2)
                                            {
                                                ToggleButton_PerKey_ColorEnable.Visibility = Visibility.Visible;
                                                ToggleButton_PerKey_ColorEnable.IsChecked = zoneItem.List_StyleItem[zoneItem.StyleSelectedIndex].ColorBall_RGB[colorIndex].ToggleButton;
                                            }

                                            break;
                                    }

                                    break;
                                }
                            }
                            Grid_PopWindow_ColorPalette_PerKey.Visibility = Visibility.Visible;
                            break;
                        }
                    case "VID_0DB0&PID_1604":
                    case "VID_0DB0&PID_1606":
                    case "VID_0DB0&PID_1608":
                    case "VID_0DB0&PID_2633":
                        {
                            // These ids are served through DataCenter rather than a profile class.
                            // CurrentMainDeviceName is set to Class_4Zone.DeviceID first, so it
                            // already names this device when ML_LockUI and
                            // Panel_4Zone_V2.Set_Device_Light run below. The style comes from
                            // DataCenter.CurrentStyle.
                            DataCenter.CurrentMainDeviceName = Class_4Zone.DeviceID;
                            // Breath, Wave, ColorCycle and Steady switch TorvoLor on, lock the UI
                            // through DataCenter.ML_LockUI and re-send the light. Only the
                            // transition of TorvoLor from exactly false triggers these calls.
                            // Customize and the other styles skip this step.
                            switch (DataCenter.CurrentStyle)
                            {
                                case EnumStyle.Breath:
                                case EnumStyle.Wave:
                                case EnumStyle.ColorCycle:
                                case EnumStyle.Steady:
                                    {
                                        bool? isChecked = TorvoLor.IsChecked;
                                        bool expected = false;
                                        if ((isChecked.GetValueOrDefault() == expected) && (isChecked != null))
                                        {
                                            TorvoLor.IsChecked = true;
                                            DataCenter.ML_LockUI();
                                            Panel_4Zone_V2.Set_Device_Light();
                                        }
                                        break;
                                    }
                            }
                            // The alpha test reads chkBox, the sender cast once at the top, with
                            // the same outcome as in the per-key branch. A non-opaque swatch
                            // outside Customize is unchecked and no popup opens.
                            if (DataCenter.CurrentStyle != EnumStyle.Customize && (chkBox.Background as SolidColorBrush).Color.A != byte.MaxValue)
                            {
                                chkBox.IsChecked = false;
                                break;
                            }

                            PerKey_Recent_Color_Init();
                            if (((sender as CheckBox).Background as SolidColorBrush) is SolidColorBrush brush)
                            {
                                System.Windows.Media.Color color = brush.Color;
                                ColorPalette_PerKey.Text_ColorR.Text = color.R.ToString();
                                ColorPalette_PerKey.Text_ColorG.Text = color.G.ToString();
                                ColorPalette_PerKey.Text_ColorB.Text = color.B.ToString();
                            }
                            ToggleButton_PerKey_ColorEnable.Visibility = Visibility.Collapsed;
                            ToggleButton_PerKey_ColorEnable.IsChecked = true;
                            Canvas_ToggleButtonOff.Visibility = Visibility.Collapsed;

                            if (DataCenter.CurrentStyle == EnumStyle.Customize)
                            {
                                // For Customize, the sub-style comes from
                                // DataCenter.Current_ComboBox_Customized_Style and the flags from
                                // Current_ComboBox_Customized_StyleItem. Breath shows the toggle
                                // from Uid 2 upward and ColorCycle from Uid 3 upward, both tested
                                // on Uid rather than Tag. With Uid "3" under ColorCycle, the
                                // toggle mirrors ColorBall_RGB[2]. Other sub-styles keep it
                                // hidden.
                                switch (DataCenter.Current_ComboBox_Customized_Style)
                                {
                                    case EnumStyle.Off:
                                    case EnumStyle.Steady:
                                        //无需处理
                                        break;
                                    case EnumStyle.Breath:
                                        if (Convert.ToInt32(chkBox.Uid) >= 2)
                                        {
                                            ToggleButton_PerKey_ColorEnable.Visibility = Visibility.Visible;
                                            ToggleButton_PerKey_ColorEnable.IsChecked = DataCenter.Current_ComboBox_Customized_StyleItem.ColorBall_RGB[Convert.ToInt32(chkBox.Uid) - 1].ToggleButton;
                                        }
                                        break;
                                    case EnumStyle.ColorCycle:
                                        if (Convert.ToInt32(chkBox.Uid) >= 3)
                                        {
                                            ToggleButton_PerKey_ColorEnable.Visibility = Visibility.Visible;
                                            ToggleButton_PerKey_ColorEnable.IsChecked = DataCenter.Current_ComboBox_Customized_StyleItem.ColorBall_RGB[Convert.ToInt32(chkBox.Uid) - 1].ToggleButton;
                                        }
                                        break;
                                }
                            }
                            Grid_PopWindow_ColorPalette_PerKey.Visibility = Visibility.Visible;
                            break;
                        }
                    case "VID_1462&PID_1603":
                    case "VID_0DB0&PID_1607":
                        {
                            // The 24-zone ids follow the per-key branch step for step. They read
                            // Class_24Zone.List_Profile_24Zone and its Device_Customized_Setting,
                            // and apply effects through Panel_24Zone.Device_SetEffect. The same
                            // FindIndex rule maps every part of one device onto the DeviceData
                            // slot of its first part, and profile numbers are again 1-based.
                            int index = MainData.List_PartItem.FindIndex(x => x.MainDevice == MainData.List_PartItem[CurrentPartIndex].MainDevice);
                            int styleSelectIndex = Class_24Zone.List_Profile_24Zone[CurrentProfileIndex - 1].DeviceData[index].StyleSelectIndex;
                            int cust_StyleSelectedIndex = Class_24Zone.List_Profile_24Zone[CurrentProfileIndex - 1].DeviceData[index].StyleData[styleSelectIndex].Device_Customized_Setting.Cust_StyleSelectedIndex;
                            DeviceSetting deviceSetting = Class_24Zone.List_Profile_24Zone[CurrentProfileIndex - 1].DeviceData[index];
                            Device_Customized_Setting device_Customized_Setting = Class_24Zone.List_Profile_24Zone[CurrentProfileIndex - 1].DeviceData[index].StyleData[styleSelectIndex].Device_Customized_Setting;
                            // The TorvoLor switch here covers Breath, Wave, ColorCycle, Wheel,
                            // BouncyBall and Steady. Music has no separate case, unlike the
                            // per-key branch.
                            switch (deviceSetting.StyleData[styleSelectIndex].Style)
                            {
                                case EnumStyle.Breath:
                                case EnumStyle.Wave:
                                case EnumStyle.ColorCycle:
                                case EnumStyle.Wheel:
                                case EnumStyle.BouncyBall:
                                case EnumStyle.Steady:
                                    {
                                        bool? isChecked = TorvoLor.IsChecked;
                                        bool expected = false;
                                        if ((isChecked.GetValueOrDefault() == expected) && (isChecked != null))
                                        {
                                            TorvoLor.IsChecked = true;
                                            PerKey_UI_Lock();
                                            Panel_24Zone.Device_SetEffect();
                                        }
                                        break;
                                    }
                            }

                            if (deviceSetting.StyleData[styleSelectIndex].Style != EnumStyle.Customize && ((sender as CheckBox).Background as SolidColorBrush).Color.A != byte.MaxValue)
                            {
                                chkBox.IsChecked = false;
                                break;
                            }

                            PerKey_Recent_Color_Init();
                            if (((sender as CheckBox).Background as SolidColorBrush) is SolidColorBrush brush)
                            {
                                System.Windows.Media.Color color = brush.Color;
                                ColorPalette_PerKey.Text_ColorR.Text = color.R.ToString();
                                ColorPalette_PerKey.Text_ColorG.Text = color.G.ToString();
                                ColorPalette_PerKey.Text_ColorB.Text = color.B.ToString();
                            }
                            ToggleButton_PerKey_ColorEnable.Visibility = Visibility.Collapsed;
                            ToggleButton_PerKey_ColorEnable.IsChecked = true;
                            Canvas_ToggleButtonOff.Visibility = Visibility.Collapsed;

                            if (deviceSetting.StyleData[styleSelectIndex].Style == EnumStyle.Customize)
                            {
                                // The toggle rules match the per-key branch. Breath, Ripple and
                                // Comet test Uid not being 1, ColorCycle and Wave test Tag not
                                // being 1 or 2, and Reactive tests Tag not being 1. The flag is
                                // read at the Uid minus one in every case.
                                int colorIndex = Convert.ToInt32((sender as CheckBox).Uid) - 1;
                                switch (device_Customized_Setting.List_StyleItem[cust_StyleSelectedIndex].Style)
                                {
                                    case EnumStyle.Breath:
                                        if (Convert.ToInt32((sender as CheckBox).Uid) != 1)
                                        {
                                            ToggleButton_PerKey_ColorEnable.Visibility = Visibility.Visible;
                                            ToggleButton_PerKey_ColorEnable.IsChecked = device_Customized_Setting.List_StyleItem[cust_StyleSelectedIndex].ColorBall_RGB[colorIndex].ToggleButton;
                                        }
                                        break;
                                    case EnumStyle.ColorCycle:
                                        if (Convert.ToInt32((sender as CheckBox).Tag) != 1 && Convert.ToInt32((sender as CheckBox).Tag) != 2)
                                        {
                                            ToggleButton_PerKey_ColorEnable.Visibility = Visibility.Visible;
                                            ToggleButton_PerKey_ColorEnable.IsChecked = device_Customized_Setting.List_StyleItem[cust_StyleSelectedIndex].ColorBall_RGB[colorIndex].ToggleButton;
                                        }
                                        break;
                                    case EnumStyle.Wave:
                                        if (Convert.ToInt32((sender as CheckBox).Tag) != 1 && Convert.ToInt32((sender as CheckBox).Tag) != 2)
                                        {
                                            ToggleButton_PerKey_ColorEnable.Visibility = Visibility.Visible;
                                            ToggleButton_PerKey_ColorEnable.IsChecked = device_Customized_Setting.List_StyleItem[cust_StyleSelectedIndex].ColorBall_RGB[colorIndex].ToggleButton;
                                        }
                                        break;
                                    case EnumStyle.Reactive:
                                        if (Convert.ToInt32((sender as CheckBox).Tag) != 1)
                                        {
                                            ToggleButton_PerKey_ColorEnable.Visibility = Visibility.Visible;
                                            ToggleButton_PerKey_ColorEnable.IsChecked = device_Customized_Setting.List_StyleItem[cust_StyleSelectedIndex].ColorBall_RGB[colorIndex].ToggleButton;
                                        }
                                        break;
                                    case EnumStyle.Ripple:
                                        if (Convert.ToInt32((sender as CheckBox).Uid) != 1)
                                        {
                                            ToggleButton_PerKey_ColorEnable.Visibility = Visibility.Visible;
                                            ToggleButton_PerKey_ColorEnable.IsChecked = device_Customized_Setting.List_StyleItem[cust_StyleSelectedIndex].ColorBall_RGB[colorIndex].ToggleButton;
                                        }
                                        break;
                                    case EnumStyle.Comet:
                                        if (Convert.ToInt32((sender as CheckBox).Uid) != 1)
                                        {
                                            ToggleButton_PerKey_ColorEnable.Visibility = Visibility.Visible;
                                            ToggleButton_PerKey_ColorEnable.IsChecked = device_Customized_Setting.List_StyleItem[cust_StyleSelectedIndex].ColorBall_RGB[colorIndex].ToggleButton;
                                        }
                                        break;
                                }
                            }

                            Grid_PopWindow_ColorPalette_PerKey.Visibility = Visibility.Visible;
                            break;
                        }
                    case "VID_0DB0&PID_1801":
                    case "VID_0DB0&PID_2654":
                        {
                            // These ids use DataCenter like the 4-zone ids. They name the device
                            // from Class_25Zone.DeviceID and apply through
                            // Panel_25Zone.Set_Device_Light, with Wheel and BouncyBall added to
                            // the styles that switch TorvoLor on.
                            DataCenter.CurrentMainDeviceName = Class_25Zone.DeviceID;
                            switch (DataCenter.CurrentStyle)
                            {
                                case EnumStyle.Breath:
                                case EnumStyle.Wave:
                                case EnumStyle.ColorCycle:
                                case EnumStyle.Wheel:
                                case EnumStyle.BouncyBall:
                                case EnumStyle.Steady:
                                    {
                                        bool? isChecked = TorvoLor.IsChecked;
                                        bool expected = false;
                                        if ((isChecked.GetValueOrDefault() == expected) && (isChecked != null))
                                        {
                                            TorvoLor.IsChecked = true;
                                            DataCenter.ML_LockUI();
                                            Panel_25Zone.Set_Device_Light();
                                        }
                                        break;
                                    }
                            }

                            if (DataCenter.CurrentStyle != EnumStyle.Customize && (chkBox.Background as SolidColorBrush).Color.A != byte.MaxValue)
                            {
                                chkBox.IsChecked = false;
                                break;
                            }

                            PerKey_Recent_Color_Init();
                            if (((sender as CheckBox).Background as SolidColorBrush) is SolidColorBrush brush)
                            {
                                System.Windows.Media.Color color = brush.Color;
                                ColorPalette_PerKey.Text_ColorR.Text = color.R.ToString();
                                ColorPalette_PerKey.Text_ColorG.Text = color.G.ToString();
                                ColorPalette_PerKey.Text_ColorB.Text = color.B.ToString();
                            }
                            ToggleButton_PerKey_ColorEnable.Visibility = Visibility.Collapsed;
                            ToggleButton_PerKey_ColorEnable.IsChecked = true;
                            Canvas_ToggleButtonOff.Visibility = Visibility.Collapsed;

                            if (DataCenter.CurrentStyle == EnumStyle.Customize)
                            {
                                int colorIndex = Convert.ToInt32((sender as CheckBox).Uid) - 1;
                                // The Customize sub-style and its colour flags come from
                                // DataCenter.Current_Cust_StyleItem_Style and
                                // Current_Cust_StyleItem. The Uid and Tag rules are the same as in
                                // the per-key branch, and colorIndex is again the Uid minus one.
                                switch (DataCenter.Current_Cust_StyleItem_Style)
                                {
                                    case EnumStyle.Breath:
                                        if (Convert.ToInt32((sender as CheckBox).Uid) != 1)
                                        {
                                            ToggleButton_PerKey_ColorEnable.Visibility = Visibility.Visible;
                                            ToggleButton_PerKey_ColorEnable.IsChecked = DataCenter.Current_Cust_StyleItem.ColorBall_RGB[colorIndex].ToggleButton;
                                        }
                                        break;
                                    case EnumStyle.ColorCycle:
                                        if (Convert.ToInt32((sender as CheckBox).Tag) != 1 && Convert.ToInt32((sender as CheckBox).Tag) != 2)
                                        {
                                            ToggleButton_PerKey_ColorEnable.Visibility = Visibility.Visible;
                                            ToggleButton_PerKey_ColorEnable.IsChecked = DataCenter.Current_Cust_StyleItem.ColorBall_RGB[colorIndex].ToggleButton;
                                        }
                                        break;
                                    case EnumStyle.Wave:
                                        if (Convert.ToInt32((sender as CheckBox).Tag) != 1 && Convert.ToInt32((sender as CheckBox).Tag) != 2)
                                        {
                                            ToggleButton_PerKey_ColorEnable.Visibility = Visibility.Visible;
                                            ToggleButton_PerKey_ColorEnable.IsChecked = DataCenter.Current_Cust_StyleItem.ColorBall_RGB[colorIndex].ToggleButton;
                                        }
                                        break;
                                    case EnumStyle.Reactive:
                                        if (Convert.ToInt32((sender as CheckBox).Tag) != 1)
                                        {
                                            ToggleButton_PerKey_ColorEnable.Visibility = Visibility.Visible;
                                            ToggleButton_PerKey_ColorEnable.IsChecked = DataCenter.Current_Cust_StyleItem.ColorBall_RGB[colorIndex].ToggleButton;
                                        }
                                        break;
                                    case EnumStyle.Ripple:
                                        if (Convert.ToInt32((sender as CheckBox).Uid) != 1)
                                        {
                                            ToggleButton_PerKey_ColorEnable.Visibility = Visibility.Visible;
                                            ToggleButton_PerKey_ColorEnable.IsChecked = DataCenter.Current_Cust_StyleItem.ColorBall_RGB[colorIndex].ToggleButton;
                                        }
                                        break;
                                    case EnumStyle.Comet:
                                        if (Convert.ToInt32((sender as CheckBox).Uid) != 1)
                                        {
                                            ToggleButton_PerKey_ColorEnable.Visibility = Visibility.Visible;
                                            ToggleButton_PerKey_ColorEnable.IsChecked = DataCenter.Current_Cust_StyleItem.ColorBall_RGB[colorIndex].ToggleButton;
                                        }
                                        break;
                                }
                            }
                            Grid_PopWindow_ColorPalette_PerKey.Visibility = Visibility.Visible;
                            break;
                        }
                    case "VID_0DB0&PID_1605":
                        {
                            // This id writes its own id string as CurrentMainDeviceName instead of
                            // a class constant, and applies through Panel_26Zone. Otherwise it
                            // repeats the 25-zone branch, including the
                            // DataCenter.Current_Cust_StyleItem lookups and the alpha test.
                            DataCenter.CurrentMainDeviceName = "VID_0DB0&PID_1605";
                            switch (DataCenter.CurrentStyle)
                            {
                                case EnumStyle.Breath:
                                case EnumStyle.Wave:
                                case EnumStyle.ColorCycle:
                                case EnumStyle.Wheel:
                                case EnumStyle.BouncyBall:
                                case EnumStyle.Steady:
                                    {
                                        bool? isChecked = TorvoLor.IsChecked;
                                        bool expected = false;
                                        if ((isChecked.GetValueOrDefault() == expected) && (isChecked != null))
                                        {
                                            TorvoLor.IsChecked = true;
                                            DataCenter.ML_LockUI();
                                            Panel_26Zone.Set_Device_Light();
                                        }
                                        break;
                                    }
                            }

                            if (DataCenter.CurrentStyle != EnumStyle.Customize && (chkBox.Background as SolidColorBrush).Color.A != byte.MaxValue)
                            {
                                chkBox.IsChecked = false;
                                break;
                            }

                            PerKey_Recent_Color_Init();
                            if (((sender as CheckBox).Background as SolidColorBrush) is SolidColorBrush brush)
                            {
                                System.Windows.Media.Color color = brush.Color;
                                ColorPalette_PerKey.Text_ColorR.Text = color.R.ToString();
                                ColorPalette_PerKey.Text_ColorG.Text = color.G.ToString();
                                ColorPalette_PerKey.Text_ColorB.Text = color.B.ToString();
                            }
                            ToggleButton_PerKey_ColorEnable.Visibility = Visibility.Collapsed;
                            ToggleButton_PerKey_ColorEnable.IsChecked = true;
                            Canvas_ToggleButtonOff.Visibility = Visibility.Collapsed;

                            if (DataCenter.CurrentStyle == EnumStyle.Customize)
                            {
                                int colorIndex = Convert.ToInt32((sender as CheckBox).Uid) - 1;
                                switch (DataCenter.Current_Cust_StyleItem_Style)
                                {
                                    case EnumStyle.Breath:
                                        if (Convert.ToInt32((sender as CheckBox).Uid) != 1)
                                        {
                                            ToggleButton_PerKey_ColorEnable.Visibility = Visibility.Visible;
                                            ToggleButton_PerKey_ColorEnable.IsChecked = DataCenter.Current_Cust_StyleItem.ColorBall_RGB[colorIndex].ToggleButton;
                                        }
                                        break;
                                    case EnumStyle.ColorCycle:
                                        if (Convert.ToInt32((sender as CheckBox).Tag) != 1 && Convert.ToInt32((sender as CheckBox).Tag) != 2)
                                        {
                                            ToggleButton_PerKey_ColorEnable.Visibility = Visibility.Visible;
                                            ToggleButton_PerKey_ColorEnable.IsChecked = DataCenter.Current_Cust_StyleItem.ColorBall_RGB[colorIndex].ToggleButton;
                                        }
                                        break;
                                    case EnumStyle.Wave:
                                        if (Convert.ToInt32((sender as CheckBox).Tag) != 1 && Convert.ToInt32((sender as CheckBox).Tag) != 2)
                                        {
                                            ToggleButton_PerKey_ColorEnable.Visibility = Visibility.Visible;
                                            ToggleButton_PerKey_ColorEnable.IsChecked = DataCenter.Current_Cust_StyleItem.ColorBall_RGB[colorIndex].ToggleButton;
                                        }
                                        break;
                                    case EnumStyle.Reactive:
                                        if (Convert.ToInt32((sender as CheckBox).Tag) != 1)
                                        {
                                            ToggleButton_PerKey_ColorEnable.Visibility = Visibility.Visible;
                                            ToggleButton_PerKey_ColorEnable.IsChecked = DataCenter.Current_Cust_StyleItem.ColorBall_RGB[colorIndex].ToggleButton;
                                        }
                                        break;
                                    case EnumStyle.Ripple:
                                        if (Convert.ToInt32((sender as CheckBox).Uid) != 1)
                                        {
                                            ToggleButton_PerKey_ColorEnable.Visibility = Visibility.Visible;
                                            ToggleButton_PerKey_ColorEnable.IsChecked = DataCenter.Current_Cust_StyleItem.ColorBall_RGB[colorIndex].ToggleButton;
                                        }
                                        break;
                                    case EnumStyle.Comet:
                                        if (Convert.ToInt32((sender as CheckBox).Uid) != 1)
                                        {
                                            ToggleButton_PerKey_ColorEnable.Visibility = Visibility.Visible;
                                            ToggleButton_PerKey_ColorEnable.IsChecked = DataCenter.Current_Cust_StyleItem.ColorBall_RGB[colorIndex].ToggleButton;
                                        }
                                        break;
                                }
                            }
                            Grid_PopWindow_ColorPalette_PerKey.Visibility = Visibility.Visible;
                            break;
                        }
                    case "VID_0DB0&PID_32C0":
                    case "VID_0DB0&PID_8E9A":
                        {
                            // CurrentMainDeviceName here is the current part's MainDevice from
                            // MainData.List_PartItem rather than a class constant.
                            DataCenter.CurrentMainDeviceName = MainData.List_PartItem[CurrentPartIndex].MainDevice;

                            // ComboBox_Device index 1 selects the side lighting style in
                            // Class_STRIKE_700_WIRELESS_8K_HE.CurrentStyle_Side. Any other index
                            // uses DataCenter.CurrentStyle. This branch only switches TorvoLor on,
                            // locks the UI and applies the light; it opens no popup and reverts no
                            // swatch before the switch ends.
                            EnumStyle style = ComboBox_Device.SelectedIndex == 1 ? Class_STRIKE_700_WIRELESS_8K_HE
                                .CurrentStyle_Side.Style
                                : DataCenter.CurrentStyle;
                            
                            switch (style)
                            {
                                case EnumStyle.Steady:
                                case EnumStyle.Breath:
                                case EnumStyle.Wave:
                                case EnumStyle.Horizon:
                                case EnumStyle.Ripple:
                                case EnumStyle.Reactive:
                                case EnumStyle.Music:
                                    {
                                        bool? isChecked = TorvoLor.IsChecked;
                                        bool expected = false;
                                        if ((isChecked.GetValueOrDefault() == expected) && (isChecked != null))
                                        {
                                            TorvoLor.IsChecked = true;
                                            DataCenter.ML_LockUI();
                                            Panel_STRIKE_700_WIRELESS_8K_HE.Set_Device_Light();
                                        }
                                        break;
                                    }
                            }
                            break;
                        }
                    case "VID_0DB0&PID_0D51":
                    case "VID_0DB0&PID_0D5B":
                    case "VID_0DB0&PID_87CF":
                    case "VID_0DB0&PID_BB4B":
                    case "VID_04D9&PID_A31C":
                    case "VID_0DB0&PID_40C1":
                    case "VID_0DB0&PID_4C42":
                    case "VID_0DB0&PID_EA38":
                    case "VID_1462&PID_3FA4":
                        // These ids use the Customize palette, and an opaque swatch first copies
                        // each Fill of listFavoriteColors into listFavoriteColors_Customize by
                        // position. It then seeds Customize_ColorPalette with the swatch's R, G
                        // and B. The loop runs over the Customize list's count, so
                        // listFavoriteColors needs at least that many entries. Any exception in
                        // this block is logged with its message, and the popup still opens.
                        if (((sender as CheckBox).Background as SolidColorBrush).Color.A == byte.MaxValue)
                        {
                            try
                            {
                                for (int i = 0; i < listFavoriteColors_Customize.Count; i++)
                                {
                                    listFavoriteColors_Customize[i].Fill = listFavoriteColors[i].Fill;
                                }
                                if ((sender as CheckBox).Background is SolidColorBrush brush)
                                {
                                    System.Windows.Media.Color color = brush.Color;
                                    Customize_ColorPalette.Text_ColorR.Text = color.R.ToString();
                                    Customize_ColorPalette.Text_ColorG.Text = color.G.ToString();
                                    Customize_ColorPalette.Text_ColorB.Text = color.B.ToString();
                                }
                            }
                            catch (Exception ex)
                            {
                                MainData.LogMessage.WriteErrLog("CheckBox_ColorSetting_Color_Checked Ex: " + ex.Message);
                            }
                            Grid_PopWindow_ColorPalette_Customize.Visibility = Visibility.Visible;
                            break;
                        }
                        (sender as CheckBox).IsChecked = false;
                        break;
                    case "VID_0DB0&PID_DDD1":
                        // For this id, an opaque swatch opens the single-colour popup instead of
                        // an RGB palette, and no colour values are copied. A non-opaque swatch is
                        // unchecked.
                        if (((sender as CheckBox).Background as SolidColorBrush).Color.A == byte.MaxValue)
                        {
                            Grid_PopWindow_SingleColors.Visibility = Visibility.Visible;
                            // && binds tighter than ||. The white swatch is shown when style is 1,
                            // or when style is 5 and Customize_style is 1; style 5 with
                            // Customize_style 2 hides it. Both values are read from
                            // Multimedia.Device_Gamepad.ledSetting.
                            if (Multimedia.Device_Gamepad.ledSetting.style == 1 || Multimedia.Device_Gamepad.ledSetting.style == 5 && Multimedia.Device_Gamepad.ledSetting.Customize_style == 1)
                                SingleColors_White.Visibility = Visibility.Visible;
                            else
                                SingleColors_White.Visibility = Visibility.Collapsed;

                            break;
                        }
                        (sender as CheckBox).IsChecked = false;
                        break;
                    default:

                        break;
                }
            }


            // In sync mode every branch below returns, so the part checks that follow run only
            // when bAllSyncSwitchChecked is false. This block also runs after any device case
            // above, so a device branch and the sync block can both act on one click.
            if (bAllSyncSwitchChecked)
            {
                // When the CPU temperature grid is showing, the sender is read as a Path and its
                // Fill seeds ColorPalette_PerKey. The enable toggle is hidden and the palette
                // opened without any alpha test.
                if (Grid_CPUTemp != null && Grid_CPUTemp.Visibility == Visibility.Visible)
                {
                    PerKey_Recent_Color_Init();
                    if ((sender as Path).Fill as SolidColorBrush is SolidColorBrush brush)
                    {
                        System.Windows.Media.Color color = brush.Color;
                        ColorPalette_PerKey.Text_ColorR.Text = color.R.ToString();
                        ColorPalette_PerKey.Text_ColorG.Text = color.G.ToString();
                        ColorPalette_PerKey.Text_ColorB.Text = color.B.ToString();
                    }
                    ToggleButton_PerKey_ColorEnable.Visibility = Visibility.Collapsed;
                    ToggleButton_PerKey_ColorEnable.IsChecked = true;
                    Canvas_ToggleButtonOff.Visibility = Visibility.Collapsed;
                    Grid_PopWindow_ColorPalette_PerKey.Visibility = Visibility.Visible;
                    return;
                }
                else
                {
                    // Outside the CPU temperature view, TorvoLor is switched on if it is exactly
                    // false, but no UI lock or effect call follows as in the device branches. Only
                    // a swatch that has keyboard focus opens the palette; an unfocused one is
                    // unchecked again.
                    bool? isChecked = TorvoLor.IsChecked;
                    bool expected = false;
                    if ((isChecked.GetValueOrDefault() == expected) && (isChecked != null))
                    {
                        TorvoLor.IsChecked = true;
                    }
                    if (chkBox.IsFocused)
                    {
                        PerKey_Recent_Color_Init();
                        if ((sender as CheckBox).Background as SolidColorBrush is SolidColorBrush brush)
                        {
                            System.Windows.Media.Color color = brush.Color;
                            ColorPalette_PerKey.Text_ColorR.Text = color.R.ToString();
                            ColorPalette_PerKey.Text_ColorG.Text = color.G.ToString();
                            ColorPalette_PerKey.Text_ColorB.Text = color.B.ToString();
                        }
                        int colorIndex = Convert.ToInt32((sender as CheckBox).Uid) - 1;

                        // For the sync Music style, swatches other than Uid 1 show the toggle with
                        // their flag from Panel_Sync.bAll_MusicToggles at the Uid minus one, so
                        // Uid 3 reads bAll_MusicToggles[2]. Uid 1 and every other sync style keep
                        // the toggle hidden and checked. The current style is looked up as
                        // listAllSyncStyle[CurrentStyleIndex].
                        if (Panel_Sync.listAllSyncStyle[Panel_Sync.CurrentStyleIndex] == EnumStyle.Music)
                        {
                            if (Convert.ToInt32((sender as CheckBox).Uid) != 1)
                            {
                                ToggleButton_PerKey_ColorEnable.Visibility = Visibility.Visible;
                                ToggleButton_PerKey_ColorEnable.IsChecked = Panel_Sync.bAll_MusicToggles[colorIndex];
                            }
                            else
                            {
                                ToggleButton_PerKey_ColorEnable.Visibility = Visibility.Collapsed;

                                ToggleButton_PerKey_ColorEnable.IsChecked = true;
                            }
                        }
                        else
                        {
                            ToggleButton_PerKey_ColorEnable.Visibility = Visibility.Collapsed;
                            ToggleButton_PerKey_ColorEnable.IsChecked = true;
                            Canvas_ToggleButtonOff.Visibility = Visibility.Collapsed;
                        }
                        Grid_PopWindow_ColorPalette_PerKey.Visibility = Visibility.Visible;
                        return;
                    }
                    (sender as CheckBox).IsChecked = false;
                    return;
                }
            }
            // Field 2 of CurrentPartTag is the part index. This path is taken when that part's
            // first chip is NUC126_MB800 and the first part's ItemType contains "M01". Otherwise
            // control goes to the branch for two specific ShowName values and then to the chip and
            // device checks.
            if (MainData.List_PartItem[Convert.ToInt32(CurrentPartTag.Split(new char[]
            {
                '|'
            })[2])].Chipest[0] == EnumChipest.NUC126_MB800 && MainData.List_PartItem[0].ItemType.Contains("M01"))
            {
                // With the per-key canvas collapsed and the MB800 colour grid visible, the four
                // swatches chbColor1 to chbColor4 act as one exclusive group edited in
                // JargbV2_ColorPalette. Only a focused swatch is handled. An unfocused one returns
                // without any change, keeping its checked state.
                if (Canvas_DevicePanel_PerKey.Visibility.Equals(Visibility.Collapsed) && Grid_MB800_ColorSetting.Visibility.Equals(Visibility.Visible))
                {
                    if (chkBox.IsFocused)
                    {
                        // CurrentMainDeviceName is built from MainDevice, an underscore and
                        // ShowName of the part at CurrentPart_DeviceIndex, so "DEV" and "Top" give
                        // "DEV_Top", and the same name is passed to Panel_MB_800.
                        // UpdateMBSelectAll gets the same kind of name built from CurrentPartIndex
                        // instead. The two names differ when those indexes point at different
                        // parts.
                        DataCenter.CurrentMainDeviceName = MainData.List_PartItem[MainData.main_window.CurrentPart_DeviceIndex].MainDevice + "_" + MainData.List_PartItem[MainData.main_window.CurrentPart_DeviceIndex].ShowName;
                        MainData.main_window.Panel_MB_800.strCurrentPartMainDevice = DataCenter.CurrentMainDeviceName;
                        string targetDevice = MainData.List_PartItem[CurrentPartIndex].MainDevice + "_" + MainData.List_PartItem[CurrentPartIndex].ShowName.ToString();
                        MainData.main_window.profileFunction.UpdateMBSelectAll(targetDevice);
                        if (MainData.List_PartItem != null)
                        {
                            // The style comes from the first part's Style list, at the position
                            // selected in JargbV2_ComboBox_Style, not from DataCenter. For the
                            // nine listed styles, the first swatch click turns radioButton2 on,
                            // clears RainbowColor in JargbV2_ColorPalette and locks the UI.
                            switch (MainData.List_PartItem[0].Style[JargbV2_ComboBox_Style.SelectedIndex])
                            {
                                case EnumStyle.Breath:
                                case EnumStyle.Flame:
                                case EnumStyle.Wave:
                                case EnumStyle.Meteor:
                                case EnumStyle.Lightning:
                                case EnumStyle.CPUTemp:
                                case EnumStyle.ColorRing:
                                case EnumStyle.MusicRecreation:
                                case EnumStyle.Steady:
                                    {
                                        bool? isChecked = radioButton2.IsChecked;
                                        bool expected = false;
                                        if ((isChecked.GetValueOrDefault() == expected) && (isChecked != null))
                                        {
                                            radioButton2.IsChecked = true;
                                            JargbV2_ColorPalette.RainbowColor.IsChecked = false;
                                            DataCenter.ML_LockUI();
                                        }
                                        break;
                                    }
                            }
                        }
                        // Every other swatch of chbColor1 to chbColor4 that is checked gets
                        // unchecked, leaving the sender as the only checked one. The comparison is
                        // by reference, so a swatch is skipped only when it is the sender object
                        // itself.
                        if (chbColor1 != sender)
                        {

                            bool? isChecked = chbColor1.IsChecked;
                            if (isChecked.GetValueOrDefault())
                            {
                                chbColor1.IsChecked = false;
                            }
                        }
                        if (chbColor2 != sender)
                        {

                            bool? isChecked = chbColor2.IsChecked;
                            if (isChecked.GetValueOrDefault())
                            {
                                chbColor2.IsChecked = false;
                            }
                        }
                        if (chbColor3 != sender)
                        {

                            bool? isChecked = chbColor3.IsChecked;
                            if (isChecked.GetValueOrDefault())
                            {
                                chbColor3.IsChecked = false;
                            }
                        }
                        if (chbColor4 != sender)
                        {

                            bool? isChecked = chbColor4.IsChecked;
                            if (isChecked.GetValueOrDefault())
                            {
                                chbColor4.IsChecked = false;
                            }
                        }
                        // An opaque swatch is kept checked and its colour copied to
                        // JargbV2_ColorPalette. No popup visibility changes on this path. A
                        // non-opaque swatch is unchecked, so after this block at most one of the
                        // four remains checked.
                        if (((sender as CheckBox).Background as SolidColorBrush).Color.A == byte.MaxValue)
                        {
                            (sender as CheckBox).IsChecked = true;

                            PerKey_Recent_Color_Init();
                            if ((sender as CheckBox).Background as SolidColorBrush is SolidColorBrush brush)
                            {
                                System.Windows.Media.Color color = brush.Color;
                                JargbV2_ColorPalette.Text_ColorR.Text = color.R.ToString();
                                JargbV2_ColorPalette.Text_ColorG.Text = color.G.ToString();
                                JargbV2_ColorPalette.Text_ColorB.Text = color.B.ToString();
                                return;
                            }
                            return;
                        }
                        (sender as CheckBox).IsChecked = false;
                        return;
                    }
                    return;
                }
                // With the MB800 CPU temperature grid visible, the sender is read as a Path and
                // its Fill is copied to JargbV2_ColorPalette only. This test comes before the
                // general Grid_CPUTemp test, so when both grids are visible the MB800 one is used.
                if (Grid_MB800_CPUTemp != null && Grid_MB800_CPUTemp.Visibility == Visibility.Visible)
                {
                    if ((sender as Path).Fill as SolidColorBrush is SolidColorBrush brush)
                    {
                        System.Windows.Media.Color color = brush.Color;
                        JargbV2_ColorPalette.Text_ColorR.Text = color.R.ToString();
                        JargbV2_ColorPalette.Text_ColorG.Text = color.G.ToString();
                        JargbV2_ColorPalette.Text_ColorB.Text = color.B.ToString();
                        return;
                    }
                    return;
                }
                else if (Grid_CPUTemp != null && Grid_CPUTemp.Visibility == Visibility.Visible)
                {
                    // Otherwise, with Grid_CPUTemp showing, the Path's Fill opens the per-key
                    // palette with the toggle hidden, as in the sync block.
                    PerKey_Recent_Color_Init();
                    if ((sender as Path).Fill as SolidColorBrush is SolidColorBrush brush)
                    {
                        System.Windows.Media.Color color = brush.Color;
                        ColorPalette_PerKey.Text_ColorR.Text = color.R.ToString();
                        ColorPalette_PerKey.Text_ColorG.Text = color.G.ToString();
                        ColorPalette_PerKey.Text_ColorB.Text = color.B.ToString();
                    }
                    ToggleButton_PerKey_ColorEnable.Visibility = Visibility.Collapsed;
                    ToggleButton_PerKey_ColorEnable.IsChecked = true;
                    Canvas_ToggleButtonOff.Visibility = Visibility.Collapsed;
                    Grid_PopWindow_ColorPalette_PerKey.Visibility = Visibility.Visible;
                    return;
                }
                else
                {
                    // The remaining MB800 case uses DataCenter.CurrentStyle with TorvoLor instead
                    // of radioButton2, and builds the same MainDevice_ShowName names as above.
                    // TorvoLor is switched on and the UI locked for the listed styles before the
                    // focus test. This happens even when an unfocused swatch then returns
                    // unchanged.
                    DataCenter.CurrentMainDeviceName = MainData.List_PartItem[MainData.main_window.CurrentPart_DeviceIndex].MainDevice + "_" + MainData.List_PartItem[MainData.main_window.CurrentPart_DeviceIndex].ShowName;
                    string str = MainData.List_PartItem[CurrentPartIndex].MainDevice + "_" + MainData.List_PartItem[CurrentPartIndex].ShowName.ToString();
                    MainData.main_window.profileFunction.UpdateMBSelectAll(str);
                    switch (DataCenter.CurrentStyle)
                    {
                        case EnumStyle.Breath:
                        case EnumStyle.Flame:
                        case EnumStyle.Wave:
                        case EnumStyle.Meteor:
                        case EnumStyle.Lightning:
                        case EnumStyle.CPUTemp:
                        case EnumStyle.ColorRing:
                        case EnumStyle.MusicRecreation:
                        case EnumStyle.Steady:
                            {
                                bool? isChecked = TorvoLor.IsChecked;
                                bool expected = false;
                                if ((isChecked.GetValueOrDefault() == expected) && (isChecked != null))
                                {
                                    TorvoLor.IsChecked = true;
                                    DataCenter.ML_LockUI();

                                }
                                break;
                            }
                    }
                    if (chkBox.IsFocused)
                    {
                        PerKey_Recent_Color_Init();
                        if (((sender as CheckBox).Background as SolidColorBrush) is SolidColorBrush brush)
                        {
                            System.Windows.Media.Color color = brush.Color;
                            ColorPalette_PerKey.Text_ColorR.Text = color.R.ToString();
                            ColorPalette_PerKey.Text_ColorG.Text = color.G.ToString();
                            ColorPalette_PerKey.Text_ColorB.Text = color.B.ToString();
                        }
                        ToggleButton_PerKey_ColorEnable.Visibility = Visibility.Collapsed;
                        ToggleButton_PerKey_ColorEnable.IsChecked = true;
                        Canvas_ToggleButtonOff.Visibility = Visibility.Collapsed;
                        // The try covers parsing the Uid and reading CurrentStyleSetting.Color. A
                        // FormatException or an out-of-range colorIndex is logged with its full
                        // ToString, and the palette still opens with the defaults set just above.
                        try
                        {
                            int colorIndex = Convert.ToInt32((sender as CheckBox).Uid) - 1;
                            // Wave, Meteor and ColorRing show the toggle for every swatch but Uid
                            // 1, read from Color[colorIndex].ToggleButton, so Uid 2 reads
                            // Color[1]. Uid 1 and all other styles leave it hidden and checked. No
                            // alpha test is made on this path.
                            switch (DataCenter.CurrentStyle)
                            {
                                case EnumStyle.Wave:
                                case EnumStyle.Meteor:
                                case EnumStyle.ColorRing:
                                    if (Convert.ToInt32((sender as CheckBox).Uid) != 1)
                                    {
                                        ToggleButton_PerKey_ColorEnable.Visibility = Visibility.Visible;
                                        ToggleButton_PerKey_ColorEnable.IsChecked = DataCenter.CurrentStyleSetting.Color[colorIndex].ToggleButton;
                                    }
                                    else
                                    {
                                        ToggleButton_PerKey_ColorEnable.Visibility = Visibility.Collapsed;
                                        ToggleButton_PerKey_ColorEnable.IsChecked = true;
                                    }
                                    break;
                            }
                        }
                        catch (Exception ex)
                        {
                            MainData.LogMessage.WriteErrLog("CheckBox_ColorSetting_Color_Checked Ex: " + ex.ToString());
                        }
                        Grid_PopWindow_ColorPalette_PerKey.Visibility = Visibility.Visible;
                        return;
                    }
                    // An unfocused swatch on this path returns with its checked state kept and no
                    // palette shown.
                    return;
                }
            }
            else
            {
                // When the part at CurrentPart_DeviceIndex has one of two specific ShowName
                // values, handling mirrors the MB800 path. CPU temperature grids come first, then
                // the chbColor group, then the TorvoLor path. The ShowName comparison is exact and
                // case-sensitive.
                if (MainData.List_PartItem[MainData.main_window.CurrentPart_DeviceIndex].ShowName == "MEG Vision X AI" || MainData.List_PartItem[MainData.main_window.CurrentPart_DeviceIndex].ShowName == "MPG Trident AS AI 2nd")
                {
                    // Grid_CPUTemp is tested here before Grid_MB800_CPUTemp, the reverse of the
                    // MB800 path, so when both are visible the per-key palette is used.
                    if (Grid_CPUTemp != null && Grid_CPUTemp.Visibility == Visibility.Visible)
                    {
                        PerKey_Recent_Color_Init();
                        if ((sender as Path).Fill as SolidColorBrush is SolidColorBrush brush)
                        {
                            System.Windows.Media.Color color = brush.Color;
                            ColorPalette_PerKey.Text_ColorR.Text = color.R.ToString();
                            ColorPalette_PerKey.Text_ColorG.Text = color.G.ToString();
                            ColorPalette_PerKey.Text_ColorB.Text = color.B.ToString();
                        }
                        ToggleButton_PerKey_ColorEnable.Visibility = Visibility.Collapsed;
                        ToggleButton_PerKey_ColorEnable.IsChecked = true;
                        Canvas_ToggleButtonOff.Visibility = Visibility.Collapsed;
                        Grid_PopWindow_ColorPalette_PerKey.Visibility = Visibility.Visible;
                        return;
                    }
                    else if (Grid_MB800_CPUTemp != null && Grid_MB800_CPUTemp.Visibility == Visibility.Visible)
                    {
                        if ((sender as Path).Fill as SolidColorBrush is SolidColorBrush brush)
                        {
                            System.Windows.Media.Color color = brush.Color;
                            JargbV2_ColorPalette.Text_ColorR.Text = color.R.ToString();
                            JargbV2_ColorPalette.Text_ColorG.Text = color.G.ToString();
                            JargbV2_ColorPalette.Text_ColorB.Text = color.B.ToString();
                            return;
                        }
                        return;
                    }
                    else
                    {
                        if (Canvas_DevicePanel_PerKey.Visibility.Equals(Visibility.Collapsed) && Grid_MB800_ColorSetting.Visibility.Equals(Visibility.Visible))
                        {
                            // CurrentMainDeviceName is the bare MainDevice here, without the
                            // ShowName suffix. It is passed to Panel_B944 for one ShowName and to
                            // Panel_B921 for the other. Unlike the MB800 path, there is no focus
                            // test and RainbowColor is not cleared.
                            DataCenter.CurrentMainDeviceName = MainData.List_PartItem[MainData.main_window.CurrentPart_DeviceIndex].MainDevice;
                            if (MainData.List_PartItem[MainData.main_window.CurrentPart_DeviceIndex].ShowName == "MPG Trident AS AI 2nd")
                            { MainData.main_window.Panel_B944.strCurrentPartMainDevice = DataCenter.CurrentMainDeviceName; }
                            else
                            { MainData.main_window.Panel_B921.strCurrentPartMainDevice = DataCenter.CurrentMainDeviceName; }

                            _ = MainData.List_PartItem[CurrentPartIndex].MainDevice;
                            if (MainData.List_PartItem != null)
                            {
                                // For the same nine styles as the MB800 path, the first click
                                // switches radioButton2 on and locks the UI through
                                // DataCenter.ML_LockUI. The style is again taken from the first
                                // part's Style list at the JargbV2_ComboBox_Style position.
                                switch (MainData.List_PartItem[0].Style[JargbV2_ComboBox_Style.SelectedIndex])
                                {
                                    case EnumStyle.Breath:
                                    case EnumStyle.Flame:
                                    case EnumStyle.Wave:
                                    case EnumStyle.Meteor:
                                    case EnumStyle.Lightning:
                                    case EnumStyle.CPUTemp:
                                    case EnumStyle.ColorRing:
                                    case EnumStyle.MusicRecreation:
                                    case EnumStyle.Steady:
                                        {
                                            bool? isChecked = radioButton2.IsChecked;
                                            bool expected = false;
                                            if ((isChecked.GetValueOrDefault() == expected) && (isChecked != null))
                                            {
                                                radioButton2.IsChecked = true;
                                                DataCenter.ML_LockUI();
                                            }
                                        }
                                        break;
                                }
                            }
                            // As in the MB800 path, other checked swatches in the group are
                            // cleared by reference comparison. An opaque sender is then kept
                            // checked with its colour in JargbV2_ColorPalette, and a non-opaque
                            // one is unchecked.
                            if (chbColor1 != sender)
                            {

                                bool? isChecked = chbColor1.IsChecked;
                                if (isChecked.GetValueOrDefault())
                                {
                                    chbColor1.IsChecked = false;
                                }
                            }
                            if (chbColor2 != sender)
                            {

                                bool? isChecked = chbColor2.IsChecked;
                                if (isChecked.GetValueOrDefault())
                                {
                                    chbColor2.IsChecked = false;
                                }
                            }
                            if (chbColor3 != sender)
                            {

                                bool? isChecked = chbColor3.IsChecked;
                                if (isChecked.GetValueOrDefault())
                                {
                                    chbColor3.IsChecked = false;
                                }
                            }
                            if (chbColor4 != sender)
                            {

                                bool? isChecked = chbColor4.IsChecked;
                                if (isChecked.GetValueOrDefault())
                                {
                                    chbColor4.IsChecked = false;
                                }
                            }
                            if (((sender as CheckBox).Background as SolidColorBrush).Color.A == byte.MaxValue)
                            {
                                (sender as CheckBox).IsChecked = true;
                                PerKey_Recent_Color_Init();
                                if ((sender as CheckBox).Background as SolidColorBrush is SolidColorBrush brush)
                                {
                                    System.Windows.Media.Color color = brush.Color;
                                    JargbV2_ColorPalette.Text_ColorR.Text = color.R.ToString();
                                    JargbV2_ColorPalette.Text_ColorG.Text = color.G.ToString();
                                    JargbV2_ColorPalette.Text_ColorB.Text = color.B.ToString();
                                    return;
                                }
                                return;
                            }
                            (sender as CheckBox).IsChecked = false;
                            return;
                        }

                        // When the MB800 colour grid is not the active view, the same nine styles
                        // switch TorvoLor on and lock the UI. An opaque swatch then opens the
                        // per-key palette with the toggle hidden, and a non-opaque one is
                        // unchecked. No focus test is made.
                        DataCenter.CurrentMainDeviceName = MainData.List_PartItem[MainData.main_window.CurrentPart_DeviceIndex].MainDevice;
                        _ = MainData.List_PartItem[CurrentPartIndex].MainDevice;
                        switch (DataCenter.CurrentStyle)
                        {
                            case EnumStyle.Breath:
                            case EnumStyle.Flame:
                            case EnumStyle.Wave:
                            case EnumStyle.Meteor:
                            case EnumStyle.Lightning:
                            case EnumStyle.CPUTemp:
                            case EnumStyle.ColorRing:
                            case EnumStyle.MusicRecreation:
                            case EnumStyle.Steady:
                                {
                                    bool? isChecked = TorvoLor.IsChecked;
                                    bool expected = false;
                                    if ((isChecked.GetValueOrDefault() == expected) && (isChecked != null))
                                    {
                                        TorvoLor.IsChecked = true;
                                        DataCenter.ML_LockUI();

                                    }
                                    break;
                                }
                        }

                        if (((sender as CheckBox).Background as SolidColorBrush).Color.A == byte.MaxValue)
                        {
                            PerKey_Recent_Color_Init();
                            if ((sender as CheckBox).Background as SolidColorBrush is SolidColorBrush brush)
                            {
                                System.Windows.Media.Color color = brush.Color;
                                ColorPalette_PerKey.Text_ColorR.Text = color.R.ToString();
                                ColorPalette_PerKey.Text_ColorG.Text = color.G.ToString();
                                ColorPalette_PerKey.Text_ColorB.Text = color.B.ToString();
                            }
                            ToggleButton_PerKey_ColorEnable.Visibility = Visibility.Collapsed;
                            ToggleButton_PerKey_ColorEnable.IsChecked = true;
                            Canvas_ToggleButtonOff.Visibility = Visibility.Collapsed;
                            Grid_PopWindow_ColorPalette_PerKey.Visibility = Visibility.Visible;
                            return;
                        }
                        (sender as CheckBox).IsChecked = false;
                        return;
                    }
                }
                else
                {
                    // All other parts are matched on the part at
                    // MainData.main_window.CurrentPartIndex, checked in order: ITE10 chip,
                    // ItemType "T16", device ids of several wireless classes, then ItemType "T17".
                    // Most apply one rule: an opaque swatch opens the per-key palette with the
                    // toggle hidden, and a non-opaque one is unchecked. A part matching none
                    // leaves the swatch checked and opens nothing.
                    if (MainData.List_PartItem[MainData.main_window.CurrentPartIndex].Chipest[0] == EnumChipest.ITE10)
                    {
                        if (((sender as CheckBox).Background as SolidColorBrush).Color.A == byte.MaxValue)
                        {
                            PerKey_Recent_Color_Init();
                            if ((sender as CheckBox).Background as SolidColorBrush is SolidColorBrush brush)
                            {
                                System.Windows.Media.Color color = brush.Color;
                                ColorPalette_PerKey.Text_ColorR.Text = color.R.ToString();
                                ColorPalette_PerKey.Text_ColorG.Text = color.G.ToString();
                                ColorPalette_PerKey.Text_ColorB.Text = color.B.ToString();
                            }
                            ToggleButton_PerKey_ColorEnable.Visibility = Visibility.Collapsed;
                            ToggleButton_PerKey_ColorEnable.IsChecked = true;
                            Canvas_ToggleButtonOff.Visibility = Visibility.Collapsed;
                            Grid_PopWindow_ColorPalette_PerKey.Visibility = Visibility.Visible;
                            return;
                        }
                        (sender as CheckBox).IsChecked = false;
                        return;
                    }
                    else if (MainData.List_PartItem[MainData.main_window.CurrentPartIndex].ItemType == "T16")
                    {
                        // ItemType is compared with ==, so "T16" matches here while a value such
                        // as "T16A" falls through to the later checks.
                        if (((sender as CheckBox).Background as SolidColorBrush).Color.A == byte.MaxValue)
                        {
                            PerKey_Recent_Color_Init();
                            if ((sender as CheckBox).Background as SolidColorBrush is SolidColorBrush brush)
                            {
                                System.Windows.Media.Color color = brush.Color;
                                ColorPalette_PerKey.Text_ColorR.Text = color.R.ToString();
                                ColorPalette_PerKey.Text_ColorG.Text = color.G.ToString();
                                ColorPalette_PerKey.Text_ColorB.Text = color.B.ToString();
                            }
                            ToggleButton_PerKey_ColorEnable.Visibility = Visibility.Collapsed;
                            ToggleButton_PerKey_ColorEnable.IsChecked = true;
                            Canvas_ToggleButtonOff.Visibility = Visibility.Collapsed;
                            Grid_PopWindow_ColorPalette_PerKey.Visibility = Visibility.Visible;
                            return;
                        }
                        (sender as CheckBox).IsChecked = false;
                        return;
                    }
                    else if (MainData.List_PartItem[MainData.main_window.CurrentPartIndex].MainDevice == Class_STRIKE_PRO_WIRELESS.DeviceID)
                    {
                        // A part whose MainDevice equals Class_STRIKE_PRO_WIRELESS.DeviceID
                        // follows the same opaque-or-uncheck rule with the per-key palette.
                        if (((sender as CheckBox).Background as SolidColorBrush).Color.A == byte.MaxValue)
                        {
                            PerKey_Recent_Color_Init();
                            if ((sender as CheckBox).Background as SolidColorBrush is SolidColorBrush brush)
                            {
                                System.Windows.Media.Color color = brush.Color;
                                ColorPalette_PerKey.Text_ColorR.Text = color.R.ToString();
                                ColorPalette_PerKey.Text_ColorG.Text = color.G.ToString();
                                ColorPalette_PerKey.Text_ColorB.Text = color.B.ToString();
                            }
                            ToggleButton_PerKey_ColorEnable.Visibility = Visibility.Collapsed;
                            ToggleButton_PerKey_ColorEnable.IsChecked = true;
                            Canvas_ToggleButtonOff.Visibility = Visibility.Collapsed;
                            Grid_PopWindow_ColorPalette_PerKey.Visibility = Visibility.Visible;
                            return;
                        }
                        (sender as CheckBox).IsChecked = false;
                        return;
                    }
                    else
                    {
                        // The device checks compare MainDevice with each class's DeviceID in
                        // sequence. A part matching an earlier test never reaches a later one.
                        if (MainData.List_PartItem[MainData.main_window.CurrentPartIndex].MainDevice == Class_STRIKE_700_WIRELESS_8K_HE.DeviceID)
                        {
                            if (((sender as CheckBox).Background as SolidColorBrush).Color.A == byte.MaxValue)
                            {
                                PerKey_Recent_Color_Init();
                                if ((sender as CheckBox).Background as SolidColorBrush is SolidColorBrush brush)
                                {
                                    System.Windows.Media.Color color = brush.Color;
                                    ColorPalette_PerKey.Text_ColorR.Text = color.R.ToString();
                                    ColorPalette_PerKey.Text_ColorG.Text = color.G.ToString();
                                    ColorPalette_PerKey.Text_ColorB.Text = color.B.ToString();
                                }
                                ToggleButton_PerKey_ColorEnable.Visibility = Visibility.Collapsed;
                                ToggleButton_PerKey_ColorEnable.IsChecked = true;
                                Canvas_ToggleButtonOff.Visibility = Visibility.Collapsed;
                                Grid_PopWindow_ColorPalette_PerKey.Visibility = Visibility.Visible;
                                return;
                            }
                            (sender as CheckBox).IsChecked = false;
                            return;
                        }
                        else if (MainData.List_PartItem[MainData.main_window.CurrentPartIndex].MainDevice == Class_VERSA_PRO_WIRELESS.DeviceID)
                        {
                            if (((sender as CheckBox).Background as SolidColorBrush).Color.A == byte.MaxValue)
                            {
                                PerKey_Recent_Color_Init();
                                if ((sender as CheckBox).Background as SolidColorBrush is SolidColorBrush brush)
                                {
                                    System.Windows.Media.Color color = brush.Color;
                                    ColorPalette_PerKey.Text_ColorR.Text = color.R.ToString();
                                    ColorPalette_PerKey.Text_ColorG.Text = color.G.ToString();
                                    ColorPalette_PerKey.Text_ColorB.Text = color.B.ToString();
                                }
                                ToggleButton_PerKey_ColorEnable.Visibility = Visibility.Collapsed;
                                ToggleButton_PerKey_ColorEnable.IsChecked = true;
                                Canvas_ToggleButtonOff.Visibility = Visibility.Collapsed;
                                Grid_PopWindow_ColorPalette_PerKey.Visibility = Visibility.Visible;
                                return;
                            }
                            (sender as CheckBox).IsChecked = false;
                            return;
                        }
                        else if (MainData.List_PartItem[MainData.main_window.CurrentPartIndex].MainDevice == Class_VERSA_300_WIRELESS_8K.DeviceID)
                        {
                            // For Class_VERSA_300_WIRELESS_8K, an opaque swatch opens the
                            // single-colour popup with the white swatch always visible. There is
                            // no per-style condition like the one in the gamepad case, and no RGB
                            // values are copied.
                            if (((sender as CheckBox).Background as SolidColorBrush).Color.A == byte.MaxValue)
                            {
                                Grid_PopWindow_SingleColors.Visibility = Visibility.Visible;
                                SingleColors_White.Visibility = Visibility.Visible;
                                return;
                            }
                            (sender as CheckBox).IsChecked = false;
                            return;
                        }
                        else
                        {
                            // ItemType "T17" is the last check and repeats the per-key palette
                            // rule. Any part that falls past it returns with the swatch still
                            // checked.
                            if (MainData.List_PartItem[MainData.main_window.CurrentPartIndex].ItemType == "T17")
                            {
                                if (((sender as CheckBox).Background as SolidColorBrush).Color.A == byte.MaxValue)
                                {
                                    PerKey_Recent_Color_Init();
                                    if ((sender as CheckBox).Background as SolidColorBrush is SolidColorBrush brush)
                                    {
                                        System.Windows.Media.Color color = brush.Color;
                                        ColorPalette_PerKey.Text_ColorR.Text = color.R.ToString();
                                        ColorPalette_PerKey.Text_ColorG.Text = color.G.ToString();
                                        ColorPalette_PerKey.Text_ColorB.Text = color.B.ToString();
                                    }
                                    ToggleButton_PerKey_ColorEnable.Visibility = Visibility.Collapsed;
                                    ToggleButton_PerKey_ColorEnable.IsChecked = true;
                                    Canvas_ToggleButtonOff.Visibility = Visibility.Collapsed;
                                    Grid_PopWindow_ColorPalette_PerKey.Visibility = Visibility.Visible;
                                    return;
                                }
                                (sender as CheckBox).IsChecked = false;
                                return;
                            }
                        }
                    }
                }
            }
        }


    }
}
