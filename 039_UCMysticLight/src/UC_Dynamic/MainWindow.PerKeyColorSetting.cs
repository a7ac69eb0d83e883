/*
 * Builds the color-setting controls of the per-key lighting page and reacts when one of its two
 * mode radio buttons is checked. PerKey_ColorSetting_UI_Init styles two radio buttons, two preview
 * images and seven color-ball checkboxes, numbers them through Tag and Uid, and wires their
 * Checked events. RadioButton_ColorSetting_Checkbox_Checked branches on the device key of the
 * current part. In each branch it dims or restores the color balls by rebuilding their brush alpha
 * and swapping their style, and records the choice in that device's profile data or in per-style
 * index fields. It talks to the device only when the sender holds keyboard focus.
 * CurrentProfileIndex and CurrentPartIndex, shared with the rest of the class, pick which profile
 * and part are touched.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace UC_Dynamic
{
    public partial class MainWindow : UserControl
    {
        /// <summary>
        /// The handler reads this as 1-based and indexes profile lists with CurrentProfileIndex -
        /// 1, so it must be at least 1 before a color-setting radio button is checked; at 0 that
        /// index would be -1.
        /// </summary>
        public int CurrentProfileIndex = 0;

        /// <summary>
        /// The panels are created with the window. The handler reads the wrap panels of
        /// Panel_PerKey and Panel_4Zone to find the checked style button, and calls SetEffect on
        /// whichever panel belongs to the current device.
        /// </summary>
        public Animation_3rd.UC_Panel_GM51_Customize Panel_GM51_Customize = new Animation_3rd.UC_Panel_GM51_Customize();
        public Animation_3rd.UC_Panel_GM51W_Customize Panel_GM51W_Customize = new Animation_3rd.UC_Panel_GM51W_Customize();
        public Animation_3rd.UC_Panel_PerKey Panel_PerKey = new Animation_3rd.UC_Panel_PerKey();
        public Animation_3rd.UC_Panel_4Zone Panel_4Zone = new Animation_3rd.UC_Panel_4Zone();
        /// <summary>
        /// Index into MainData.List_PartItem. The MainDevice string of that part chooses the branch
        /// taken by the handler.
        /// </summary>
        public int CurrentPartIndex = 0;
        /// <summary>
        /// These four fields remember, per effect style, which of the two radio buttons (Tag 0 or
        /// Tag 1) was chosen last. Only the branch for the key VID_1462&amp;PID_1601 writes them.
        /// </summary>
        public int PerKey_ColorSetting_RadioButton_CurrentIndex_Steady = 0;
        public int PerKey_ColorSetting_RadioButton_CurrentIndex_Breath = 0;
        public int PerKey_ColorSetting_RadioButton_CurrentIndex_ColorCycle = 0;
        public int PerKey_ColorSetting_RadioButton_CurrentIndex_Wave = 0;

        #region ColorSetting

        /// <summary>
        /// Nothing here creates these controls, so each field must already hold a control when
        /// PerKey_ColorSetting_UI_Init runs, since it dereferences every one of them.
        /// </summary>
        public RadioButton RadioButton_ColorSetting_Checkbox1, RadioButton_ColorSetting_Checkbox2;
        public System.Windows.Controls.Image image_ColorSetting_RainbowBall, image_ColorSetting_RandomBall;
        public CheckBox CheckBox_ColorSetting_Color1, CheckBox_ColorSetting_Color2, CheckBox_ColorSetting_Color3, CheckBox_ColorSetting_Color4, CheckBox_ColorSetting_Color5, CheckBox_ColorSetting_Color6, CheckBox_ColorSetting_Color7;

        /// <summary>
        /// Sets style, size, margin and numbering on each color-setting control and subscribes the
        /// Checked handlers. Each call adds one more subscription, so running it twice would make
        /// the handlers fire twice per check.
        /// </summary>
        private void PerKey_ColorSetting_UI_Init()
        {
            RadioButton_ColorSetting_Checkbox1.Style = this.TryFindResource("Style_RadioButton_PerKey_Basic_CheckBox") as Style;
            // Tag and Uid carry the same number in two forms. The handler reads Uid for the first
            // device key and Tag for the others, so both must change together if the buttons are
            // renumbered. Checkbox1 is 0 and Checkbox2 is 1.
            RadioButton_ColorSetting_Checkbox1.Tag = 0;
            RadioButton_ColorSetting_Checkbox1.Uid = "0";
            RadioButton_ColorSetting_Checkbox1.Margin = new Thickness(0, 11, 28, 0);
            RadioButton_ColorSetting_Checkbox1.Checked += RadioButton_ColorSetting_Checkbox_Checked;

            RadioButton_ColorSetting_Checkbox2.Style = this.TryFindResource("Style_RadioButton_PerKey_Basic_CheckBox") as Style;
            RadioButton_ColorSetting_Checkbox2.Tag = 1;
            RadioButton_ColorSetting_Checkbox2.Uid = "1";
            RadioButton_ColorSetting_Checkbox2.Margin = new Thickness(0, 11, 28, 0);
            RadioButton_ColorSetting_Checkbox2.Checked += RadioButton_ColorSetting_Checkbox_Checked;

            // TryFindResource returns null for a missing key, and the as-cast gives null for a
            // resource that is not a BitmapImage, so a wrong key leaves the image blank instead of
            // throwing.
            image_ColorSetting_RainbowBall.Source = this.TryFindResource("PNG_PerKey_Basic_RainbowBall") as System.Windows.Media.Imaging.BitmapImage;
            image_ColorSetting_RainbowBall.Width = image_ColorSetting_RainbowBall.Height = 61;
            image_ColorSetting_RainbowBall.Margin = new Thickness(0, 0, 111, 0);

            image_ColorSetting_RandomBall.Source = this.TryFindResource("PNG_PerKey_Basic_RandomBall") as System.Windows.Media.Imaging.BitmapImage;
            image_ColorSetting_RandomBall.Width = image_ColorSetting_RandomBall.Height = 61;
            image_ColorSetting_RandomBall.Margin = new Thickness(0, 0, 111, 0);

            CheckBox_ColorSetting_Color1.Style = this.TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
            // Each ball starts as an opaque white SolidColorBrush. The handler casts Background to
            // SolidColorBrush and rebuilds it from its R, G and B. Any other brush type would make
            // that cast null and the .Color read throw.
            CheckBox_ColorSetting_Color1.Background = new SolidColorBrush(System.Windows.Media.Color.FromRgb(255, 255, 255));
            CheckBox_ColorSetting_Color1.Margin = new Thickness(0, 9, 36, 0);
            // Tags and Uids run from 1 to 7. Uid 4 matters in the handler's Music branch, which
            // always sets that ball to the opposite state from the other six.
            CheckBox_ColorSetting_Color1.Tag = 1;
            CheckBox_ColorSetting_Color1.Uid = "1";
            CheckBox_ColorSetting_Color1.Checked += CheckBox_ColorSetting_Color_Checked;

            CheckBox_ColorSetting_Color2.Style = this.TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
            CheckBox_ColorSetting_Color2.Background = new SolidColorBrush(System.Windows.Media.Color.FromRgb(255, 255, 255));
            CheckBox_ColorSetting_Color2.Margin = new Thickness(0, 9, 36, 0);
            CheckBox_ColorSetting_Color2.Tag = 2;
            CheckBox_ColorSetting_Color2.Uid = "2";
            CheckBox_ColorSetting_Color2.Checked += CheckBox_ColorSetting_Color_Checked;

            CheckBox_ColorSetting_Color3.Style = this.TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
            CheckBox_ColorSetting_Color3.Background = new SolidColorBrush(System.Windows.Media.Color.FromRgb(255, 255, 255));
            CheckBox_ColorSetting_Color3.Margin = new Thickness(0, 9, 36, 0);
            CheckBox_ColorSetting_Color3.Tag = 3;
            CheckBox_ColorSetting_Color3.Uid = "3";
            CheckBox_ColorSetting_Color3.Checked += CheckBox_ColorSetting_Color_Checked;

            CheckBox_ColorSetting_Color4.Style = this.TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
            CheckBox_ColorSetting_Color4.Background = new SolidColorBrush(System.Windows.Media.Color.FromRgb(255, 255, 255));
            CheckBox_ColorSetting_Color4.Margin = new Thickness(0, 9, 36, 0);
            CheckBox_ColorSetting_Color4.Tag = 4;
            CheckBox_ColorSetting_Color4.Uid = "4";
            CheckBox_ColorSetting_Color4.Checked += CheckBox_ColorSetting_Color_Checked;

            CheckBox_ColorSetting_Color5.Style = this.TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
            CheckBox_ColorSetting_Color5.Background = new SolidColorBrush(System.Windows.Media.Color.FromRgb(255, 255, 255));
            CheckBox_ColorSetting_Color5.Margin = new Thickness(0, 9, 36, 0);
            CheckBox_ColorSetting_Color5.Tag = 5;
            CheckBox_ColorSetting_Color5.Uid = "5";
            CheckBox_ColorSetting_Color5.Checked += CheckBox_ColorSetting_Color_Checked;

            CheckBox_ColorSetting_Color6.Style = this.TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
            CheckBox_ColorSetting_Color6.Background = new SolidColorBrush(System.Windows.Media.Color.FromRgb(255, 255, 255));
            CheckBox_ColorSetting_Color6.Margin = new Thickness(0, 9, 36, 0);
            CheckBox_ColorSetting_Color6.Tag = 6;
            CheckBox_ColorSetting_Color6.Uid = "6";
            CheckBox_ColorSetting_Color6.Checked += CheckBox_ColorSetting_Color_Checked;

            CheckBox_ColorSetting_Color7.Style = this.TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
            CheckBox_ColorSetting_Color7.Background = new SolidColorBrush(System.Windows.Media.Color.FromRgb(255, 255, 255));
            CheckBox_ColorSetting_Color7.Margin = new Thickness(0, 9, 36, 0);
            CheckBox_ColorSetting_Color7.Tag = 7;
            CheckBox_ColorSetting_Color7.Uid = "7";
            CheckBox_ColorSetting_Color7.Checked += CheckBox_ColorSetting_Color_Checked;
        }
        #endregion


        /// <summary>
        /// Runs when either mode radio button becomes checked. It keeps the color balls' look in
        /// step with the chosen mode and stores the mode for the current device. For a sender with
        /// keyboard focus it then sends the effect and locks the UI.
        /// </summary>
        private void RadioButton_ColorSetting_Checkbox_Checked(object sender, RoutedEventArgs e)
        {
            // A MainDevice value that matches none of the four keys falls through the switch, and
            // nothing happens.
            switch (MainData.List_PartItem[CurrentPartIndex].MainDevice)
            {
                case "VID_1462&PID_1565":
                    // FindIndex returns the first part with this key. The current part has the
                    // key, so the result is a valid index. When several parts share the key,
                    // though, it is the earliest match and not necessarily CurrentPartIndex.
                    int DeviceIndex = MainData.List_PartItem.FindIndex(x => x.MainDevice == "VID_1462&PID_1565");

                    // Only the first checked style button drives the update. If no style button is
                    // checked, no data or ball changes, but the focused send below still runs.
                    foreach (var Child in Panel_PerKey.wrapPanel_PerKey_Basic.Children.OfType<RadioButton>())
                    {
                        if (Child.IsChecked == true)
                        {
                            // StyleSelectIndex picks which StyleData entry of this profile and
                            // device gets the new mode.
                            int Index = Class_PerKey.List_Profile_PerKey.ProfileData[CurrentProfileIndex - 1].DeviceData[DeviceIndex].StyleSelectIndex;

                            // Uid 0 sets RGBMode to true and any other Uid sets it to false. For
                            // example, Checkbox2 with Uid "1" gives false.
                            Class_PerKey.List_Profile_PerKey.ProfileData[CurrentProfileIndex - 1].DeviceData[DeviceIndex].StyleData[Index].RGBMode = (Convert.ToInt32((sender as RadioButton).Uid) != 0) ? false : true;

                            var obj = Class_PerKey.List_Profile_PerKey.ProfileData[CurrentProfileIndex - 1].DeviceData[DeviceIndex].StyleData[Index].Style;

                            // Under Music, ball 4 is set against the others. With Uid 0, balls 1–3
                            // and 5–7 get alpha 255 and the enabled style, while ball 4 drops to
                            // alpha 51 (20% of 255) and the disabled style. Uid 1 swaps the two
                            // groups.
                            if (obj == EnumStyle.Music)
                            {
                                foreach (var children in WrapPanel_ColorSetting.Children.OfType<CheckBox>())
                                {
                                    if (Convert.ToInt32(children.Uid) != 4)
                                    {
                                        // Only alpha is rewritten and R, G, B are copied back, so
                                        // a ball's picked color survives any number of toggles.
                                        var Color = (children.Background as SolidColorBrush).Color;//色塊

                                        children.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb((byte)((Convert.ToInt32((sender as RadioButton).Uid) == 0) ? (byte)255 : (byte)51), Color.R, Color.G, Color.B));
                                        children.Style = this.TryFindResource((Convert.ToInt32((sender as RadioButton).Uid) == 0) ? "Style_CheckBox_PerKey_ColorSetting_ColorBall" : "Style_CheckBox_PerKey_ColorSetting_ColorBall_Disable") as Style;
                                    }
                                    else
                                    {
                                        var Color = (children.Background as SolidColorBrush).Color;//色塊

                                        children.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb((byte)((Convert.ToInt32((sender as RadioButton).Uid) == 0) ? (byte)51 : (byte)255), Color.R, Color.G, Color.B));
                                        children.Style = this.TryFindResource((Convert.ToInt32((sender as RadioButton).Uid) == 0) ? "Style_CheckBox_PerKey_ColorSetting_ColorBall_Disable" : "Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
                                    }
                                }
                            }

                            else
                            {
                                // For every other style, all balls follow the sender together. Uid
                                // 0 dims them to alpha 51 with the disabled style, and Uid 1
                                // restores alpha 255 and the enabled style.
                                foreach (var children in WrapPanel_ColorSetting.Children.OfType<CheckBox>())
                                {
                                    var Color = (children.Background as SolidColorBrush).Color;//色塊

                                    children.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb((byte)((Convert.ToInt32((sender as RadioButton).Uid) == 0) ? (byte)51 : (byte)255), Color.R, Color.G, Color.B));
                                    children.Style = this.TryFindResource((Convert.ToInt32((sender as RadioButton).Uid) == 0) ? "Style_CheckBox_PerKey_ColorSetting_ColorBall_Disable" : "Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
                                }
                            }
                            break;
                        }
                    }

                    // Only a sender holding keyboard focus, as after a user click, triggers the
                    // lock and SetEffect. Setting IsChecked from code on an unfocused button only
                    // updates the balls and the stored mode.
                    if ((sender as RadioButton).IsFocused)
                    {
                        PerKey_UI_Lock();
                        Panel_PerKey.PerKey_SetEffect();
                    }
                    break;
                case "VID_1462&PID_1601":
                    // This key stores no RGBMode in profile data. The choice goes into the
                    // per-style index field that matches the Name of the checked style button.
                    foreach (var Child in Panel_4Zone.wrapPanel_PerKey_Basic.Children.OfType<RadioButton>())
                    {
                        if (Child.IsChecked == true)
                        {
                            // Tag 0 records 0 and dims every ball to alpha 51, while Tag 1 records
                            // 1 and restores alpha 255. A Name outside the four listed leaves the
                            // fields unchanged, but the balls are still restyled. Any other Tag
                            // changes nothing.
                            switch (Convert.ToInt32((sender as RadioButton).Tag))
                            {
                                case 0:
                                    switch (Child.Name)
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
                                    }

                                    foreach (var children in WrapPanel_ColorSetting.Children.OfType<CheckBox>())
                                    {
                                        var Color = (children.Background as SolidColorBrush).Color;//色塊
                                        children.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb((byte)51, Color.R, Color.G, Color.B));
                                        children.Style = this.TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall_Disable") as Style;
                                    }
                                    break;
                                case 1:
                                    switch (Child.Name)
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
                                    }
                                    foreach (var children in WrapPanel_ColorSetting.Children.OfType<CheckBox>())
                                    {
                                        var Color = (children.Background as SolidColorBrush).Color;//色塊
                                        children.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb((byte)255, Color.R, Color.G, Color.B));
                                        children.Style = this.TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
                                    }
                                    break;
                            }
                            break;
                        }
                    }

                    if ((sender as RadioButton).IsFocused)
                    {
                        // Here SetEffect runs before PerKey_UI_Lock, the reverse of the order in
                        // the first branch.
                        Panel_4Zone.PerKey_SetEffect();
                        PerKey_UI_Lock();
                    }
                    break;
                case "VID_0DB0&PID_0D51":
                    // Starts false and is set true only inside the Tag 0 loop. It therefore ends
                    // true only when the advanced panel holds at least one CheckBox; Tag 1 or any
                    // other Tag leaves it false.
                    bool new_ToggleButton = false;
                    switch (Convert.ToInt32((sender as RadioButton).Tag))
                    {
                        case 0:
                            // These two keys restyle the balls in WrapPanel_ColorSetting_Advanced
                            // rather than in WrapPanel_ColorSetting.
                            foreach (var children in WrapPanel_ColorSetting_Advanced.Children.OfType<CheckBox>())
                            {
                                var Color = (children.Background as SolidColorBrush).Color;//色塊
                                children.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb((byte)51, Color.R, Color.G, Color.B));
                                children.Style = this.TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall_Disable") as Style;
                                new_ToggleButton = true;
                            }
                            break;
                        case 1:
                            foreach (var children in WrapPanel_ColorSetting_Advanced.Children.OfType<CheckBox>())
                            {
                                var Color = (children.Background as SolidColorBrush).Color;//色塊
                                children.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb((byte)255, Color.R, Color.G, Color.B));
                                children.Style = this.TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
                            }
                            break;
                    }

                    int Zone_ProfileIndex = CurrentProfileIndex - 1;
                    int Zone_ItemIndex = 0;
                    int Zone_StyleIndex = 0;

                    // Takes the first zone of the profile marked IsSelected and stores the flag on
                    // color slot 0 of that zone's selected style. If no zone is selected, nothing
                    // is stored and both indexes stay 0, so the device calls below address zone 0
                    // with style 0.
                    for (int i = 0; i < Class_GM51.List_Profile_Zone[Zone_ProfileIndex].Count; i++)
                    {
                        if (Class_GM51.List_Profile_Zone[Zone_ProfileIndex][i].IsSelected)
                        {
                            Class_GM51.ZoneItem Zone = Class_GM51.List_Profile_Zone[CurrentProfileIndex - 1][i];

                            Zone_ItemIndex = i;
                            Zone_StyleIndex = Zone.StyleSelectedIndex;
                            Zone.List_StyleItem[Zone_StyleIndex].ColorBall_RGB[0].ToggleButton = new_ToggleButton;
                            break;
                        }
                    }

                    if ((sender as RadioButton).IsFocused)
                    {
                        // CustomizeItemToStyle turns the zone's selected style position into the
                        // style argument passed with the RGB data.
                        int StyleIndex = Multimedia.Device_GM51.CustomizeItemToStyle(Zone_StyleIndex);

                        // The device slot is the profile index times three plus the zone index.
                        // For example, CurrentProfileIndex 2 with zone 1 selected gives 1 * 3 + 1
                        // = 4. The byte cast wraps any slot above 255.
                        Multimedia.Device_GM51.SetLED_Customize_RGB_Data((byte)(Zone_ProfileIndex * 3 + Zone_ItemIndex), StyleIndex, new_ToggleButton);
                        // The calls run in this order: RGB data for the slot, then customize data
                        // taken from the LED_Custom_Group entry at that same slot, then the
                        // panel's SetEffect, then SetIntoCustomize(false), and the UI lock last.
                        Multimedia.Device_GM51.SetLED_Customize_Data((byte)(Zone_ProfileIndex * 3 + Zone_ItemIndex), Multimedia.Device_GM51.LED_Custom_Group[Zone_ProfileIndex * 3 + Zone_ItemIndex]);

                        Panel_GM51_Customize.SetEffect();

                        Multimedia.Device_GM51.SetIntoCustomize(false);

                        PerKey_UI_Lock();
                    }
                    break;
                case "VID_0DB0&PID_0D5B":
                    // Mirrors the previous case step for step, using Class_GM51W,
                    // Multimedia.Device_GM51W and Panel_GM51W_Customize in place of their GM51
                    // counterparts.
                    bool new_ToggleButton2 = false;
                    switch (Convert.ToInt32((sender as RadioButton).Tag))
                    {
                        case 0:
                            foreach (var children in WrapPanel_ColorSetting_Advanced.Children.OfType<CheckBox>())
                            {
                                var Color = (children.Background as SolidColorBrush).Color;//色塊
                                children.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb((byte)51, Color.R, Color.G, Color.B));
                                children.Style = this.TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall_Disable") as Style;
                                // As before, the flag turns true only if the advanced panel holds
                                // at least one CheckBox when Tag is 0.
                                new_ToggleButton2 = true;
                            }
                            break;
                        case 1:
                            foreach (var children in WrapPanel_ColorSetting_Advanced.Children.OfType<CheckBox>())
                            {
                                var Color = (children.Background as SolidColorBrush).Color;//色塊
                                children.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb((byte)255, Color.R, Color.G, Color.B));
                                children.Style = this.TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
                            }
                            break;
                    }

                    int Zone_ProfileIndex2 = CurrentProfileIndex - 1;
                    int Zone_ItemIndex2 = 0;
                    int Zone_StyleIndex2 = 0;

                    // Same first-selected-zone search. With no zone selected, the item and style
                    // indexes stay 0 and no zone data changes.
                    for (int i = 0; i < Class_GM51W.List_Profile_Zone[Zone_ProfileIndex2].Count; i++)
                    {
                        if (Class_GM51W.List_Profile_Zone[Zone_ProfileIndex2][i].IsSelected)
                        {
                            Class_GM51W.ZoneItem Zone = Class_GM51W.List_Profile_Zone[CurrentProfileIndex - 1][i];

                            Zone_ItemIndex2 = i;
                            Zone_StyleIndex2 = Zone.StyleSelectedIndex;
                            Zone.List_StyleItem[Zone_StyleIndex2].ColorBall_RGB[0].ToggleButton = new_ToggleButton2;
                            break;
                        }
                    }

                    if ((sender as RadioButton).IsFocused)
                    {
                        int StyleIndex = Multimedia.Device_GM51W.CustomizeItemToStyle(Zone_StyleIndex2);

                        // Slot is Zone_ProfileIndex2 * 3 + Zone_ItemIndex2. For example,
                        // CurrentProfileIndex 1 with zone 2 selected gives 0 * 3 + 2 = 2.
                        Multimedia.Device_GM51W.SetLED_Customize_RGB_Data((byte)(Zone_ProfileIndex2 * 3 + Zone_ItemIndex2), StyleIndex, new_ToggleButton2);
                        Multimedia.Device_GM51W.SetLED_Customize_Data((byte)(Zone_ProfileIndex2 * 3 + Zone_ItemIndex2), Multimedia.Device_GM51W.LED_Custom_Group[Zone_ProfileIndex2 * 3 + Zone_ItemIndex2]);

                        Panel_GM51W_Customize.SetEffect();
                        
                        // SetIntoCustomize(false) follows SetEffect here, in the same order as the
                        // previous case, before the UI is locked.
                        Multimedia.Device_GM51W.SetIntoCustomize(false);

                        PerKey_UI_Lock();
                    }
                    break;
            }
        }
    }
}
