/*
 * Fills the basic per-key lighting panel of the main window from the stored profile when a style
 * radio button is picked. The method first puts every related main-window control back to a
 * default state: hidden, unchecked or emptied. It then records the chosen style index, taken from
 * the button's Uid, in the part list and in the per-key profile data. Finally it switches on that
 * style's stored Style value and adds or shows only the controls that style uses. Colour swatches
 * take their colours from the style's Color list in panel order, and the speed and direction radio
 * buttons are checked where their Tag or Uid equals the stored value. The method reads
 * MainData.main_window, MainData.List_PartItem and Class_PerKey.List_Profile_PerKey, and it writes
 * to all three.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;
using System.Runtime.CompilerServices;
using System.Windows.Media.Animation;

namespace UC_Mystic_Light.Animation_3rd
{
    /// <summary> 
    /// PerKey 頁面
    /// </summary>
    public partial class UC_Panel_PerKey : UserControl
    {
        /// <summary>
        /// 讀取燈效設定與狀態的初始值。 
        /// </summary>
        public void LoadPerKey_Basic_Style_UI_Default(RadioButton radioButton)
        {
            // Profile lookups below use CurrentProfileIndex - 1, so the index is 1-based here. A
            // value of 0 or below returns at once and leaves the panel as it was; for example,
            // CurrentProfileIndex 1 reads ProfileData[0].
            if (!(MainData.main_window.CurrentProfileIndex > 0)) return;

            // The reset block must run before the switch. Each case only turns on what its style
            // needs and never hides anything, so without this reset a control shown for the
            // previous style would stay visible.
            MainData.main_window.grid_PerKeySetting_Basic.Visibility = Visibility.Visible;
            MainData.main_window.grid_PerKeySetting_Advanced.Visibility = Visibility.Collapsed;
            MainData.main_window.grid_PerKey_Customize_Introduction.Visibility = Visibility.Collapsed;
            MainData.main_window.Border_tbDevice_PerKey.Visibility = Visibility.Visible;
            MainData.main_window.Canvas_PerKey_Customized_Title.Visibility = Visibility.Collapsed;
            MainData.main_window.tbxLEDStyle.Visibility = Visibility.Collapsed;
            MainData.main_window.ComboBox_Style.Visibility = Visibility.Collapsed;
            MainData.main_window.Grid_PerKeyTool.Visibility = Visibility.Collapsed;
            MainData.main_window.TextBlock_ColorSetting.Visibility = Visibility.Visible;
            MainData.main_window.Canvas_ColorSetting_RandomColor.Visibility = Visibility.Collapsed;
            // Color1 gets the same fixed margin every time, whichever style it is shown for.
            MainData.main_window.CheckBox_ColorSetting_Color1.Margin = new Thickness(0, 9, 36, 0);
            // Light speed starts collapsed. Of the named styles, Steady, Music, Customize and Off
            // leave it collapsed, and every other named case makes it visible again.
            MainData.main_window.Grid_LightSpeed.Visibility = Visibility.Collapsed;
            // This label is reset on each call because StarLight, Firework and Laser replace it
            // with the frequency string. If the resource key is missing, TryFindResource returns
            // null and the "as string" cast leaves the text null.
            MainData.main_window.TextBlock_PerKey_Basic_LightSpeed.Text = TryFindResource("StringLabelLIGHTSPEED") as string;
            // Direction is shown again only by the Wave case.
            MainData.main_window.Grid_Direction.Visibility = Visibility.Collapsed;
            // Emptying the panel removes the swatches and radio buttons added on the last call, so
            // the cases below can add them again. A WPF element that still has a parent cannot be
            // added to another panel.
            MainData.main_window.WrapPanel_ColorSetting.Children.Clear();
            // Both mode buttons start unchecked, so only the one matched to the stored RGBMode
            // ends up checked. Styles that don't add these buttons leave them unchecked.
            MainData.main_window.RadioButton_ColorSetting_Checkbox1.IsChecked = false;
            MainData.main_window.RadioButton_ColorSetting_Checkbox2.IsChecked = false;
            MainData.main_window.grid_PerKey_Customize_Introduction.Visibility = Visibility.Collapsed;
            // The advanced colour panel is also emptied. A control added to it elsewhere is then
            // free to be added to the basic panel here.
            MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Clear();
            // The advanced layout is collapsed and the basic scroll viewer shown, so only the
            // basic view is visible after this call.
            Border_PerKey_Advanced_LayoutRoot.Visibility = Visibility.Collapsed;
            scrollViewer_PerKey_Basic.Visibility = Visibility.Visible;

            //找出目前PartIndex
            int PartIndex = MainData.List_PartItem.FindIndex(x => x.MainDevice == MainDeviceName);
            // PartIndex, found on the line above by matching each item's MainDevice to this
            // control's MainDeviceName, picks the device entry in the profile. FindIndex gives -1
            // when nothing matches, so the profile indexing below needs a matching part. The
            // button's Uid must hold an integer string, because Convert.ToInt32 throws
            // FormatException on other text.
            MainData.main_window.CurrentStyleIndex = Convert.ToInt32(radioButton.Uid);
            // This part entry is chosen by the main window's CurrentPartIndex, not by the
            // PartIndex found from the device name. The two entries are the same only when the two
            // indices agree.
            MainData.List_PartItem[MainData.main_window.CurrentPartIndex].StyleSelectIndex = Convert.ToInt32(radioButton.Uid); //更新目前的燈效索引
            // The chosen style index is stored in the profile entry for this profile and device,
            // so the profile keeps the selection.
            Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[PartIndex].StyleSelectIndex = Convert.ToInt32(radioButton.Uid); //更新目前的索引。
            // The same index is assigned again and kept in a local. Every StyleData lookup that
            // uses CurrentStyleIndex reads the style just stored; for example, Uid "3" reads
            // StyleData[3].
            int CurrentStyleIndex = Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[PartIndex].StyleSelectIndex = Convert.ToInt32(radioButton.Uid); //更新目前的索引。

            // A single counter is shared by the colour loops of whichever case runs. The n-th
            // CheckBox in the panel takes Color[n], so the Color list must have at least as many
            // entries as the case adds swatches.
            int ColorIndex = 0;
            //色彩Bar + RGB Mode
            switch (Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[PartIndex].StyleData[CurrentStyleIndex].Style)
            {
                // Steady shows one swatch and no speed, direction or mode controls.
                case EnumStyle.Steady: //恆亮
                    //色彩Bar + RGB Mode
                    MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color1);
                    // OfType<CheckBox> visits only the colour swatches in the order they were
                    // added. Here that is Color1 alone, which is painted from Color[0].
                    foreach (CheckBox element in MainData.main_window.WrapPanel_ColorSetting.Children.OfType<CheckBox>())
                    {
                        // Each stored channel is cast to byte because Color.FromArgb takes byte
                        // components. R, G and B all come from the same Color entry for this
                        // swatch.
                        byte R = (byte)Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[PartIndex].StyleData[CurrentStyleIndex].Color[ColorIndex].ColorR;
                        byte G = (byte)Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[PartIndex].StyleData[CurrentStyleIndex].Color[ColorIndex].ColorG;
                        byte B = (byte)Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[PartIndex].StyleData[CurrentStyleIndex].Color[ColorIndex].ColorB;
                        // Alpha is fixed at 255, so each swatch is fully opaque whatever colour is
                        // stored.
                        element.Background = new SolidColorBrush(Color.FromArgb(255, R, G, B));
                        // The swatch style is applied again on each load. If the key is not found,
                        // the cast gives null and the control falls back to its default style.
                        element.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
                        // Advancing after each swatch moves the next CheckBox to the next Color
                        // entry.
                        ColorIndex++;
                    }
                    break;
                // Breath shows light speed and two swatches, with no mode buttons.
                case EnumStyle.Breath:
                    MainData.main_window.Grid_LightSpeed.Visibility = Visibility.Visible;
                    //色彩Bar + RGB Mode
                    MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color1);
                    MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color2);
                    // Color1 and Color2 were added in that order, so they take Color[0] and
                    // Color[1].
                    foreach (CheckBox element in MainData.main_window.WrapPanel_ColorSetting.Children.OfType<CheckBox>())
                    {
                        byte R = (byte)Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[PartIndex].StyleData[CurrentStyleIndex].Color[ColorIndex].ColorR;
                        byte G = (byte)Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[PartIndex].StyleData[CurrentStyleIndex].Color[ColorIndex].ColorG;
                        byte B = (byte)Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[PartIndex].StyleData[CurrentStyleIndex].Color[ColorIndex].ColorB;
                        element.Background = new SolidColorBrush(Color.FromArgb(255, R, G, B));
                        element.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
                        ColorIndex++;
                    }
                    //光速
                    foreach (RadioButton element in MainData.main_window.WrapPanel_PerKey_Basic_LightSpeed.Children.OfType<RadioButton>())
                    {
                        // A speed button is checked when its Tag, converted to int, equals the
                        // stored Speed; a null Tag converts to 0. Nothing here unchecks the other
                        // buttons, so clearing the earlier choice depends on radio-button grouping
                        // in that panel.
                        if (Convert.ToInt32(element.Tag) == Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[PartIndex].StyleData[Convert.ToInt32(radioButton.Uid)].Speed)
                        {
                            element.IsChecked = true;
                        }
                    }
                    break;
                // ColorCycle adds, in order: mode button 1, the rainbow image, mode button 2, and
                // three swatches. It also shows light speed.
                case EnumStyle.ColorCycle:
                    MainData.main_window.Grid_LightSpeed.Visibility = Visibility.Visible;
                    //色彩Bar + RGB Mode
                    MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox1);
                    MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.image_ColorSetting_RainbowBall);
                    MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox2);
                    MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color1);
                    MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color2);
                    MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color3);
                    // The stored RGBMode becomes an integer: true gives 0 and false gives 1. The
                    // mode button whose Tag equals that number is checked. For example, RGBMode
                    // false checks the button tagged 1.
                    foreach (RadioButton element in MainData.main_window.WrapPanel_ColorSetting.Children.OfType<RadioButton>())
                    {
                        if (Convert.ToInt32(element.Tag) == (Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[PartIndex].StyleData[Convert.ToInt32(radioButton.Uid)].RGBMode == true ? 0 : 1))
                        {
                            // Swatches are painted only inside a match. If no mode button's Tag
                            // equals the mapped value, Color1 to Color3 keep whatever background
                            // they had before.
                            element.IsChecked = true;
                            // Color1, Color2 and Color3 take Color[0], Color[1] and Color[2].
                            // OfType<CheckBox> skips the radio buttons and other non-CheckBox
                            // children.
                            foreach (CheckBox item in MainData.main_window.WrapPanel_ColorSetting.Children.OfType<CheckBox>())
                            {
                                byte R = (byte)Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[PartIndex].StyleData[CurrentStyleIndex].Color[ColorIndex].ColorR;
                                byte G = (byte)Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[PartIndex].StyleData[CurrentStyleIndex].Color[ColorIndex].ColorG;
                                byte B = (byte)Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[PartIndex].StyleData[CurrentStyleIndex].Color[ColorIndex].ColorB;
                                item.Background = new SolidColorBrush(Color.FromArgb(255, R, G, B));
                                item.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
                                ColorIndex++;
                            }
                            // The break leaves the mode loop after the first match, so the
                            // swatches are painted once and the counter is not advanced again.
                            break;
                        }
                    }
                    //光速
                    foreach (RadioButton element in MainData.main_window.WrapPanel_PerKey_Basic_LightSpeed.Children.OfType<RadioButton>())
                    {
                        // Speed for ColorCycle is matched by Tag, the same way as Breath.
                        if (Convert.ToInt32(element.Tag) == Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[PartIndex].StyleData[Convert.ToInt32(radioButton.Uid)].Speed)
                        {
                            element.IsChecked = true;
                        }
                    }
                    break;
                // Wave uses the same colour layout as ColorCycle and also shows the direction
                // panel.
                case EnumStyle.Wave:
                    MainData.main_window.Grid_LightSpeed.Visibility = Visibility.Visible;
                    MainData.main_window.Grid_Direction.Visibility = Visibility.Visible;
                    //色彩Bar + RGB Mode
                    MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox1);
                    MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.image_ColorSetting_RainbowBall);
                    MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox2);
                    MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color1);
                    MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color2);
                    MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color3);
                    foreach (RadioButton element in MainData.main_window.WrapPanel_ColorSetting.Children.OfType<RadioButton>())
                    {
                        // As in ColorCycle, the mode button is matched by Tag against RGBMode,
                        // with true giving 0 and false giving 1.
                        if (Convert.ToInt32(element.Tag) == (Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[PartIndex].StyleData[Convert.ToInt32(radioButton.Uid)].RGBMode == true ? 0 : 1))
                        {
                            element.IsChecked = true;
                            // The three swatches are painted from Color[0] to Color[2], but only
                            // when a mode button matched.
                            foreach (CheckBox item in MainData.main_window.WrapPanel_ColorSetting.Children.OfType<CheckBox>())
                            {
                                byte R = (byte)Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[PartIndex].StyleData[CurrentStyleIndex].Color[ColorIndex].ColorR;
                                byte G = (byte)Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[PartIndex].StyleData[CurrentStyleIndex].Color[ColorIndex].ColorG;
                                byte B = (byte)Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[PartIndex].StyleData[CurrentStyleIndex].Color[ColorIndex].ColorB;
                                item.Background = new SolidColorBrush(Color.FromArgb(255, R, G, B));
                                item.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
                                ColorIndex++;
                            }
                            break;
                        }
                    }
                    //光速
                    foreach (RadioButton element in MainData.main_window.WrapPanel_PerKey_Basic_LightSpeed.Children.OfType<RadioButton>())
                    {
                        // The speed button is matched by Tag against the stored Speed.
                        if (Convert.ToInt32(element.Tag) == Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[PartIndex].StyleData[Convert.ToInt32(radioButton.Uid)].Speed)
                        {
                            element.IsChecked = true;
                        }
                    }
                    //方向
                    foreach (RadioButton element in MainData.main_window.WrapPanel_PerKey_Basic_Direction.Children.OfType<RadioButton>())
                    {
                        // A direction button is checked when its Tag equals the stored Direction.
                        // Like the speed loop, it only sets checks and never clears them.
                        if (Convert.ToInt32(element.Tag) == Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[PartIndex].StyleData[Convert.ToInt32(radioButton.Uid)].Direction)
                        {
                            element.IsChecked = true;
                        }
                    }
                    break;
                // Disco adds no swatches or mode buttons, so WrapPanel_ColorSetting stays empty
                // from the reset. It shows only light speed and the random-colour canvas.
                case EnumStyle.Disco:
                    MainData.main_window.Grid_LightSpeed.Visibility = Visibility.Visible;
                    //色彩Bar + RGB Mode
                    MainData.main_window.TextBlock_ColorSetting.Visibility = Visibility.Hidden;
                    MainData.main_window.Canvas_ColorSetting_RandomColor.Visibility = Visibility.Visible;
                    //光速
                    foreach (RadioButton element in MainData.main_window.WrapPanel_PerKey_Basic_LightSpeed.Children.OfType<RadioButton>())
                    {
                        // The speed button is matched by Tag against the stored Speed.
                        if (Convert.ToInt32(element.Tag) == Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[PartIndex].StyleData[Convert.ToInt32(radioButton.Uid)].Speed)
                        {
                            element.IsChecked = true;
                        }
                    }
                    break;
                // Music adds mode button 1, then Color1 to Color3, then mode button 2, then
                // Color4. The swatches therefore take Color[0] to Color[3], with Color4 reading
                // Color[3]. Light speed stays collapsed.
                case EnumStyle.Music:
                    //色彩Bar + RGB Mode
                    MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox1);
                    MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color1);
                    MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color2);
                    MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color3);
                    MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox2);
                    MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color4);
                    foreach (RadioButton element in MainData.main_window.WrapPanel_ColorSetting.Children.OfType<RadioButton>())
                    {
                        // From Music onward, the mode buttons are matched by their Uid, not their
                        // Tag, against the same mapping of true to 0 and false to 1. Each Uid must
                        // parse as an integer.
                        if (Convert.ToInt32(element.Uid) == (Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[PartIndex].StyleData[Convert.ToInt32(radioButton.Uid)].RGBMode == true ? 0 : 1))
                        {
                            element.IsChecked = true;
                            // All four swatches are painted in panel order, but only after a mode
                            // button matched.
                            foreach (CheckBox item in MainData.main_window.WrapPanel_ColorSetting.Children.OfType<CheckBox>())
                            {
                                byte R = (byte)Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[PartIndex].StyleData[CurrentStyleIndex].Color[ColorIndex].ColorR;
                                byte G = (byte)Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[PartIndex].StyleData[CurrentStyleIndex].Color[ColorIndex].ColorG;
                                byte B = (byte)Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[PartIndex].StyleData[CurrentStyleIndex].Color[ColorIndex].ColorB;
                                item.Background = new SolidColorBrush(Color.FromArgb(255, R, G, B));
                                item.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
                                ColorIndex++;
                            }
                            break;
                        }
                    }
                    break;
                // StarLight uses the random-colour image between the two mode buttons and a single
                // swatch, Color1, painted from Color[0].
                case EnumStyle.StarLight:
                    MainData.main_window.Grid_LightSpeed.Visibility = Visibility.Visible;
                    //色彩Bar + RGB Mode
                    MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox1);
                    MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.image_ColorSetting_RandomBall);
                    MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox2);
                    MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color1);
                    foreach (RadioButton element in MainData.main_window.WrapPanel_ColorSetting.Children.OfType<RadioButton>())
                    {
                        // The mode button is matched by Uid, as in Music.
                        if (Convert.ToInt32(element.Uid) == (Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[PartIndex].StyleData[Convert.ToInt32(radioButton.Uid)].RGBMode == true ? 0 : 1))
                        {
                            element.IsChecked = true;
                            foreach (CheckBox item in MainData.main_window.WrapPanel_ColorSetting.Children.OfType<CheckBox>())
                            {
                                byte R = (byte)Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[PartIndex].StyleData[CurrentStyleIndex].Color[ColorIndex].ColorR;
                                byte G = (byte)Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[PartIndex].StyleData[CurrentStyleIndex].Color[ColorIndex].ColorG;
                                byte B = (byte)Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[PartIndex].StyleData[CurrentStyleIndex].Color[ColorIndex].ColorB;
                                item.Background = new SolidColorBrush(Color.FromArgb(255, R, G, B));
                                item.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
                                ColorIndex++;
                            }
                            break;
                        }
                    }
                    // For this style the speed heading shows the frequency string instead of the
                    // light-speed label set in the reset.
                    MainData.main_window.TextBlock_PerKey_Basic_LightSpeed.Text = TryFindResource("MLOLED3StringFrequency") as string;
                    //光速
                    foreach (RadioButton element in MainData.main_window.WrapPanel_PerKey_Basic_LightSpeed.Children.OfType<RadioButton>())
                    {
                        // The speed button here is matched by its Uid, not its Tag, against the
                        // stored Speed.
                        if (Convert.ToInt32(element.Uid) == Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[PartIndex].StyleData[Convert.ToInt32(radioButton.Uid)].Speed)
                        {
                            element.IsChecked = true;
                        }
                    }
                    break;
                // Firework has the same layout as StarLight: mode buttons around the random-colour
                // image, and a single swatch.
                case EnumStyle.Firework:
                    MainData.main_window.Grid_LightSpeed.Visibility = Visibility.Visible;
                    //色彩Bar + RGB Mode
                    MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox1);
                    MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.image_ColorSetting_RandomBall);
                    MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox2);
                    MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color1);
                    foreach (RadioButton element in MainData.main_window.WrapPanel_ColorSetting.Children.OfType<RadioButton>())
                    {
                        // The mode button is matched by Uid. A match paints Color1 from Color[0].
                        if (Convert.ToInt32(element.Uid) == (Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[PartIndex].StyleData[Convert.ToInt32(radioButton.Uid)].RGBMode == true ? 0 : 1))
                        {
                            element.IsChecked = true;
                            foreach (CheckBox item in MainData.main_window.WrapPanel_ColorSetting.Children.OfType<CheckBox>())
                            {
                                byte R = (byte)Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[PartIndex].StyleData[CurrentStyleIndex].Color[ColorIndex].ColorR;
                                byte G = (byte)Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[PartIndex].StyleData[CurrentStyleIndex].Color[ColorIndex].ColorG;
                                byte B = (byte)Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[PartIndex].StyleData[CurrentStyleIndex].Color[ColorIndex].ColorB;
                                item.Background = new SolidColorBrush(Color.FromArgb(255, R, G, B));
                                item.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
                                ColorIndex++;
                            }
                            break;
                        }
                    }
                    // The speed heading is relabelled with the frequency string, as for StarLight.
                    MainData.main_window.TextBlock_PerKey_Basic_LightSpeed.Text = TryFindResource("MLOLED3StringFrequency") as string;
                    //光速
                    foreach (RadioButton element in MainData.main_window.WrapPanel_PerKey_Basic_LightSpeed.Children.OfType<RadioButton>())
                    {
                        // The speed button is matched by Uid against the stored Speed.
                        if (Convert.ToInt32(element.Uid) == Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[PartIndex].StyleData[Convert.ToInt32(radioButton.Uid)].Speed)
                        {
                            element.IsChecked = true;
                        }
                    }
                    break;
                // Laser repeats the StarLight and Firework layout, the frequency heading and the
                // Uid matching.
                case EnumStyle.Laser:
                    MainData.main_window.Grid_LightSpeed.Visibility = Visibility.Visible;
                    //色彩Bar + RGB Mode
                    MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox1);
                    MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.image_ColorSetting_RandomBall);
                    MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox2);
                    MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color1);
                    foreach (RadioButton element in MainData.main_window.WrapPanel_ColorSetting.Children.OfType<RadioButton>())
                    {
                        // The mode button is matched by Uid, with true giving 0 and false giving
                        // 1.
                        if (Convert.ToInt32(element.Uid) == (Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[PartIndex].StyleData[Convert.ToInt32(radioButton.Uid)].RGBMode == true ? 0 : 1))
                        {
                            element.IsChecked = true;
                            foreach (CheckBox item in MainData.main_window.WrapPanel_ColorSetting.Children.OfType<CheckBox>())
                            {
                                byte R = (byte)Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[PartIndex].StyleData[CurrentStyleIndex].Color[ColorIndex].ColorR;
                                byte G = (byte)Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[PartIndex].StyleData[CurrentStyleIndex].Color[ColorIndex].ColorG;
                                byte B = (byte)Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[PartIndex].StyleData[CurrentStyleIndex].Color[ColorIndex].ColorB;
                                item.Background = new SolidColorBrush(Color.FromArgb(255, R, G, B));
                                item.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
                                ColorIndex++;
                            }
                            break;
                        }
                    }
                    // The speed heading switches to the frequency string for Laser.
                    MainData.main_window.TextBlock_PerKey_Basic_LightSpeed.Text = TryFindResource("MLOLED3StringFrequency") as string;
                    //光速
                    foreach (RadioButton element in MainData.main_window.WrapPanel_PerKey_Basic_LightSpeed.Children.OfType<RadioButton>())
                    {
                        // The speed button is matched by Uid against the stored Speed.
                        if (Convert.ToInt32(element.Uid) == Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[PartIndex].StyleData[Convert.ToInt32(radioButton.Uid)].Speed)
                        {
                            element.IsChecked = true;
                        }
                    }
                    break;
                // Reactive shows one swatch and light speed, with no mode buttons. Its speed
                // button is matched by Tag.
                case EnumStyle.Reactive:
                    MainData.main_window.Grid_LightSpeed.Visibility = Visibility.Visible;
                    //色彩Bar + RGB Mode
                    MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color1);
                    // Only Color1 is present, so it is painted from Color[0].
                    foreach (CheckBox element in MainData.main_window.WrapPanel_ColorSetting.Children.OfType<CheckBox>())
                    {
                        byte R = (byte)Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[PartIndex].StyleData[CurrentStyleIndex].Color[ColorIndex].ColorR;
                        byte G = (byte)Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[PartIndex].StyleData[CurrentStyleIndex].Color[ColorIndex].ColorG;
                        byte B = (byte)Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[PartIndex].StyleData[CurrentStyleIndex].Color[ColorIndex].ColorB;
                        element.Background = new SolidColorBrush(Color.FromArgb(255, R, G, B));
                        element.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
                        ColorIndex++;
                    }
                    //光速
                    foreach (RadioButton element in MainData.main_window.WrapPanel_PerKey_Basic_LightSpeed.Children.OfType<RadioButton>())
                    {
                        //將目前下載檔案的光速數值與位置同光速面板裡的數值做比對，如果相同則反白。
                        if (Convert.ToInt32(element.Tag) == Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[PartIndex].StyleData[Convert.ToInt32(radioButton.Uid)].Speed)
                        {
                            // The button is checked only on an exact integer match; any other
                            // stored Speed leaves every speed button as it was.
                            element.IsChecked = true;
                        }
                    }
                    break;
                // Ripple uses the random-colour image layout with one swatch. Its mode and speed
                // buttons are matched by Uid.
                case EnumStyle.Ripple:
                    MainData.main_window.Grid_LightSpeed.Visibility = Visibility.Visible;
                    //色彩Bar + RGB Mode
                    MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox1);
                    MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.image_ColorSetting_RandomBall);
                    MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox2);
                    MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color1);
                    foreach (RadioButton element in MainData.main_window.WrapPanel_ColorSetting.Children.OfType<RadioButton>())
                    {
                        // The mode button is matched by Uid. A match paints Color1 from Color[0].
                        if (Convert.ToInt32(element.Uid) == (Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[PartIndex].StyleData[Convert.ToInt32(radioButton.Uid)].RGBMode == true ? 0 : 1))
                        {
                            element.IsChecked = true;
                            foreach (CheckBox item in MainData.main_window.WrapPanel_ColorSetting.Children.OfType<CheckBox>())
                            {
                                byte R = (byte)Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[PartIndex].StyleData[CurrentStyleIndex].Color[ColorIndex].ColorR;
                                byte G = (byte)Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[PartIndex].StyleData[CurrentStyleIndex].Color[ColorIndex].ColorG;
                                byte B = (byte)Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[PartIndex].StyleData[CurrentStyleIndex].Color[ColorIndex].ColorB;
                                item.Background = new SolidColorBrush(Color.FromArgb(255, R, G, B));
                                item.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
                                ColorIndex++;
                            }
                            break;
                        }
                    }
                    //光速
                    foreach (RadioButton element in MainData.main_window.WrapPanel_PerKey_Basic_LightSpeed.Children.OfType<RadioButton>())
                    {
                        // The speed button is matched by Uid against the stored Speed.
                        if (Convert.ToInt32(element.Uid) == Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[PartIndex].StyleData[Convert.ToInt32(radioButton.Uid)].Speed)
                        {
                            element.IsChecked = true;
                        }
                    }
                    break;
                // Comet uses the same layout and Uid matching as Ripple.
                case EnumStyle.Comet:
                    MainData.main_window.Grid_LightSpeed.Visibility = Visibility.Visible;
                    //色彩Bar + RGB Mode
                    MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox1);
                    MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.image_ColorSetting_RandomBall);
                    MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox2);
                    MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color1);
                    foreach (RadioButton element in MainData.main_window.WrapPanel_ColorSetting.Children.OfType<RadioButton>())
                    {
                        // The mode button is matched by Uid, with true giving 0 and false giving
                        // 1.
                        if (Convert.ToInt32(element.Uid) == (Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[PartIndex].StyleData[Convert.ToInt32(radioButton.Uid)].RGBMode == true ? 0 : 1))
                        {
                            element.IsChecked = true;
                            foreach (CheckBox item in MainData.main_window.WrapPanel_ColorSetting.Children.OfType<CheckBox>())
                            {
                                byte R = (byte)Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[PartIndex].StyleData[CurrentStyleIndex].Color[ColorIndex].ColorR;
                                byte G = (byte)Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[PartIndex].StyleData[CurrentStyleIndex].Color[ColorIndex].ColorG;
                                byte B = (byte)Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[PartIndex].StyleData[CurrentStyleIndex].Color[ColorIndex].ColorB;
                                item.Background = new SolidColorBrush(Color.FromArgb(255, R, G, B));
                                item.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
                                ColorIndex++;
                            }
                            break;
                        }
                    }
                    //光速
                    foreach (RadioButton element in MainData.main_window.WrapPanel_PerKey_Basic_LightSpeed.Children.OfType<RadioButton>())
                    {
                        // The speed button is matched by Uid against the stored Speed.
                        if (Convert.ToInt32(element.Uid) == Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[PartIndex].StyleData[Convert.ToInt32(radioButton.Uid)].Speed)
                        {
                            element.IsChecked = true;
                        }
                    }
                    break;
                // Customize adds no colour controls. It collapses the colour heading and shows the
                // customise introduction that the reset hid.
                case EnumStyle.Customize:
                    MainData.main_window.TextBlock_ColorSetting.Visibility = Visibility.Collapsed;
                    MainData.main_window.grid_PerKey_Customize_Introduction.Visibility = Visibility.Visible;
                    break;
                // Off shows no colour, speed or direction controls and collapses the colour
                // heading.
                case EnumStyle.Off:
                    MainData.main_window.TextBlock_ColorSetting.Visibility = Visibility.Collapsed;
                    break;
                // Any other Style value keeps the reset state as it is, with only the colour
                // heading shown.
                default:
                    break;
            }
        }
    }
}
