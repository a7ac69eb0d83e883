/*
 * Rebuilds the per-key basic-mode settings area of the main window after a style radio button is
 * picked, reading the style number from that button's Uid. It first puts every optional control
 * back to a common baseline. It then records the chosen style in three shared places: the main
 * window, the current part entry and the current profile's device entry. A switch on the style
 * type saved at that profile entry adds back only the controls that style uses and refills its
 * swatches, colour-mode radios, speed and direction choices from saved data, so the panel shows
 * the last saved settings. All state lives in MainData and Class_PerKey statics, so
 * CurrentProfileIndex and CurrentPartIndex must already be set when this runs.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace UC_Dynamic.Animation_3rd
{
    public partial class UC_Panel_PerKey : UserControl
    {
        // 基本模式-UI按鈕-選擇模式
        public void LoadPerKey_Basic_Style_UI_Default(RadioButton radioButton)
        {
            // Baseline reset: the switch further down only turns controls on, so every visibility,
            // label and panel a style can change is first returned to its default here. Without
            // this, a control shown for the previous style (speed row, direction row,
            // random-colour block, introduction) would stay visible after switching to a style
            // that does not use it.
            MainData.main_window.grid_PerKeySetting_Basic.Visibility = Visibility.Visible;
            MainData.main_window.grid_PerKeySetting_Advanced.Visibility = Visibility.Collapsed;
            MainData.main_window.grid_PerKey_Customize_Introduction.Visibility = Visibility.Collapsed;  // 收起個人化的選項(不然時間一到換模式區塊跑掉)
            MainData.main_window.Border_tbDevice_PerKey.Visibility = Visibility.Visible;

            MainData.main_window.Canvas_PerKey_Customized_Title.Visibility = Visibility.Collapsed;  // 個人化模式自訂名稱不顯示
            MainData.main_window.tbxLEDStyle.Visibility = Visibility.Collapsed;  // LED模式字不顯示
            MainData.main_window.ComboBox_Style.Visibility = Visibility.Collapsed;  // LED模式選單不顯示
            MainData.main_window.Grid_PerKeyTool.Visibility = Visibility.Collapsed;  // 個人化工具不顯示
            MainData.main_window.TextBlock_ColorSetting.Visibility = Visibility.Visible;  // 顏色設定字要顯示
            MainData.main_window.Canvas_ColorSetting_RandomColor.Visibility = Visibility.Collapsed;  // 不隨機顏色不顯示
            // The first colour swatch gets a fixed margin on every call because the same element
            // is reused by every style. Setting it here keeps its spacing the same whatever layout
            // placed it last.
            MainData.main_window.CheckBox_ColorSetting_Color1.Margin = new Thickness(0, 9, 36, 0);  
            MainData.main_window.Grid_LightSpeed.Visibility = Visibility.Collapsed;  // 燈光速度不顯示
            // The speed label is reset to the speed text on every call because StarLight, Firework
            // and Laser below replace it with the frequency text. Without this reset the frequency
            // wording would stick after moving on to Breath, Wave or any other style.
            MainData.main_window.TextBlock_PerKey_Basic_LightSpeed.Text = TryFindResource("StringLabelLIGHTSPEED") as string;
            MainData.main_window.Grid_Direction.Visibility = Visibility.Collapsed;  // 燈光方向不顯示
            // The colour panel is emptied because the swatches, radio buttons and images added
            // below are single shared main-window elements, not new ones. A WPF element can have
            // only one parent, so re-adding one that is still in the panel would throw. Clearing
            // also drops controls the new style does not use.
            MainData.main_window.WrapPanel_ColorSetting.Children.Clear();

            MainData.main_window.grid_PerKey_Customize_Introduction.Visibility = Visibility.Collapsed;  // 簡介區塊不顯示
            // The advanced colour panel is emptied as well. Together with the next two steps, this
            // swaps this control from the advanced layout to the basic scroll view.
            MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Clear();  
            Border_PerKey_Advanced_LayoutRoot.Visibility = Visibility.Collapsed;
            scrollViewer_PerKey_Basic.Visibility = Visibility.Visible;

            // The device position is found by matching this control's MainDeviceName against the
            // part list, and the same number then indexes the profile's DeviceData. Both lists
            // must therefore hold devices in the same order. The device must also be present,
            // since FindIndex yields -1 when nothing matches and every DeviceData access below
            // depends on this index.
            int deviceIndex = MainData.List_PartItem.FindIndex(x => x.MainDevice == this.MainDeviceName);
            // The style number is parsed from the clicked button's Uid string. Every style radio
            // button must carry a numeric Uid that is also a valid index into the device's
            // StyleData.
            MainData.main_window.CurrentStyleIndex = Convert.ToInt32(radioButton.Uid);  // 被選中的模式編號
            // The part entry is addressed by CurrentPartIndex while the profile entry uses the
            // looked-up deviceIndex. Both get the same style number so the part list and the saved
            // profile agree on the selection.
            MainData.List_PartItem[MainData.main_window.CurrentPartIndex].StyleSelectIndex = Convert.ToInt32(radioButton.Uid);  //Part 選擇的Style
            // CurrentProfileIndex is one-based, hence the minus one: profile 1 is ProfileData[0].
            Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[deviceIndex].StyleSelectIndex = Convert.ToInt32(radioButton.Uid); //Profile 選擇的Style
            // Repeats the assignment and keeps the value. currentStyleIndex is used below to read
            // colours, while the speed, direction and mode lookups parse the Uid again; both reach
            // the same StyleData entry.
            int currentStyleIndex = Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[deviceIndex].StyleSelectIndex = Convert.ToInt32(radioButton.Uid);

            // colorIndex pairs the n-th CheckBox in the colour panel with Color[n] of the chosen
            // style. It starts at zero and advances once per swatch, so the order in which
            // swatches are added decides which saved colour each one shows. Only one case runs per
            // call, so it never carries over between styles.
            int colorIndex = 0;
            // The branch is chosen by the style type saved in the profile at the chosen index, not
            // by anything on the button itself. Each case adds its controls in display order and
            // then restores the saved values into them.
            switch (Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[deviceIndex].StyleData[currentStyleIndex].Style)
            {
                case EnumStyle.Steady:
                    // Steady: a single swatch, no speed or direction row; Color1 shows Color[0] at
                    // full opacity (alpha 255).
                    MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color1);
                    // OfType<CheckBox> skips radio buttons and images, so only swatches are
                    // visited; here that is just Color1.
                    foreach (var item in MainData.main_window.WrapPanel_ColorSetting.Children.OfType<CheckBox>())
                    {
                        byte R = (byte)Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[deviceIndex].StyleData[currentStyleIndex].Color[colorIndex].ColorR;
                        byte G = (byte)Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[deviceIndex].StyleData[currentStyleIndex].Color[colorIndex].ColorG;
                        byte B = (byte)Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[deviceIndex].StyleData[currentStyleIndex].Color[colorIndex].ColorB;
                        item.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, R, G, B));
                        // TryFindResource returns null when the key is missing, so an absent
                        // resource leaves the swatch with no explicit style instead of throwing.
                        item.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
                        colorIndex++;
                    }
                    break;
                // Breath: speed row plus two swatches, with Color1 showing Color[0] and Color2
                // showing Color[1], both at full opacity.
                case EnumStyle.Breath:
                    MainData.main_window.Grid_LightSpeed.Visibility = Visibility.Visible;  // 燈光速度跳出
                    MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color1);
                    MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color2);
                    foreach (var item in MainData.main_window.WrapPanel_ColorSetting.Children.OfType<CheckBox>())
                    {
                        byte R = (byte)Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[deviceIndex].StyleData[currentStyleIndex].Color[colorIndex].ColorR;
                        byte G = (byte)Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[deviceIndex].StyleData[currentStyleIndex].Color[colorIndex].ColorG;
                        byte B = (byte)Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[deviceIndex].StyleData[currentStyleIndex].Color[colorIndex].ColorB;
                        item.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, R, G, B));
                        item.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
                        colorIndex++;
                    }
                    // Checks the speed button whose Tag number equals the saved Speed. Checking a
                    // RadioButton unchecks the others in its group, so no explicit clearing is
                    // needed. If no Tag matches, whichever speed was checked before stays checked.
                    // Convert.ToInt32 turns a null Tag into 0.
                    foreach (var item in MainData.main_window.WrapPanel_PerKey_Basic_LightSpeed.Children.OfType<RadioButton>())  // 跳出時選擇之前的選項
                    {
                        if (Convert.ToInt32(item.Tag) == Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[deviceIndex].StyleData[Convert.ToInt32(radioButton.Uid)].Speed)
                        {  // radioButton.Uid是被選到style
                            item.IsChecked = true;
                        }
                    }
                    break;
                // ColorCycle: speed row shown. Panel order is radio, rainbow image, radio, then
                // three swatches, so the swatches map to Color[0], Color[1] and Color[2].
                case EnumStyle.ColorCycle:
                    MainData.main_window.Grid_LightSpeed.Visibility = Visibility.Visible;  // 燈光速度跳出
                    MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox1);
                    MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.image_ColorSetting_RainbowBall);
                    MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox2);
                    MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color1);
                    MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color2);
                    MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color3);
                    foreach (var item in MainData.main_window.WrapPanel_ColorSetting.Children.OfType<RadioButton>())  // 選擇跳出之前的色模式
                    {
                        // The saved RGBMode flag becomes a number (true → 0, false → 1), and the
                        // radio whose Tag equals it is checked. Swatches are repainted only inside
                        // this match, so if no Tag matches they keep whatever brush and style they
                        // had before.
                        if (Convert.ToInt32(item.Tag) == (Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[deviceIndex].StyleData[Convert.ToInt32(radioButton.Uid)].RGBMode ? 0 : 1))
                        {
                            item.IsChecked = true;
                            foreach (var item_checkbox in MainData.main_window.WrapPanel_ColorSetting.Children.OfType<CheckBox>())  // 判斷色模式為rgb才執行顏色選取
                            {
                                byte R = (byte)Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[deviceIndex].StyleData[currentStyleIndex].Color[colorIndex].ColorR;
                                byte G = (byte)Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[deviceIndex].StyleData[currentStyleIndex].Color[colorIndex].ColorG;
                                byte B = (byte)Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[deviceIndex].StyleData[currentStyleIndex].Color[colorIndex].ColorB;
                                // When the radio tagged 0 is the checked one, swatches are drawn
                                // dimmed: alpha 51 is 51/255 = 20% opacity, plus the Disable
                                // style. Otherwise they get full alpha 255 and the normal style.
                                // Example: RGBMode true and saved Color[1] = (255,0,0) gives
                                // Color2 a 20%-opaque red with the disabled look.
                                if (Convert.ToInt32(item.Tag) == 0)  // RGB模式
                                {
                                    item_checkbox.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(51, R, G, B));
                                    item_checkbox.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall_Disable") as Style;
                                }
                                else  // 顏色模式
                                {
                                    item_checkbox.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, R, G, B));
                                    item_checkbox.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
                                }
                                colorIndex++;
                            }
                            // Leaves the radio loop after the first match, so the swatches are
                            // painted only once and colorIndex stays within the three saved
                            // colours.
                            break;
                        }
                    }
                    foreach (var item in MainData.main_window.WrapPanel_PerKey_Basic_LightSpeed.Children.OfType<RadioButton>())  // 跳出時選擇之前的選項
                    {
                        if (Convert.ToInt32(item.Tag) == Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[deviceIndex].StyleData[Convert.ToInt32(radioButton.Uid)].Speed)
                        {  // radioButton.Uid是被選到style
                            item.IsChecked = true;
                        }
                    }
                    break;
                // Wave: same colour layout and mode handling as ColorCycle, plus the direction
                // row.
                case EnumStyle.Wave:  // 燈光方向
                    MainData.main_window.Grid_LightSpeed.Visibility = Visibility.Visible;
                    MainData.main_window.Grid_Direction.Visibility = Visibility.Visible;
                    MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox1);
                    MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.image_ColorSetting_RainbowBall);
                    MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox2);
                    MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color1);
                    MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color2);
                    MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color3);
                    foreach (var item in MainData.main_window.WrapPanel_ColorSetting.Children.OfType<RadioButton>())  // 選擇跳出之前的色模式
                    {
                        if (Convert.ToInt32(item.Tag) == (Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[deviceIndex].StyleData[Convert.ToInt32(radioButton.Uid)].RGBMode ? 0 : 1))
                        {
                            item.IsChecked = true;
                            foreach (var item_checkbox in MainData.main_window.WrapPanel_ColorSetting.Children.OfType<CheckBox>())  // 判斷色模式為rgb才執行顏色選取
                            {
                                byte R = (byte)Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[deviceIndex].StyleData[currentStyleIndex].Color[colorIndex].ColorR;
                                byte G = (byte)Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[deviceIndex].StyleData[currentStyleIndex].Color[colorIndex].ColorG;
                                byte B = (byte)Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[deviceIndex].StyleData[currentStyleIndex].Color[colorIndex].ColorB;
                                if (Convert.ToInt32(item.Tag) == 0)  // RGB模式
                                {
                                    item_checkbox.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(51, R, G, B));
                                    item_checkbox.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall_Disable") as Style;
                                }
                                else  // 顏色模式
                                {
                                    item_checkbox.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, R, G, B));
                                    item_checkbox.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
                                }
                                colorIndex++;
                            }
                            break;
                        }
                    }
                    foreach (var item in MainData.main_window.WrapPanel_PerKey_Basic_LightSpeed.Children.OfType<RadioButton>())  // 跳出時選擇之前的選項
                    {
                        if (Convert.ToInt32(item.Tag) == Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[deviceIndex].StyleData[Convert.ToInt32(radioButton.Uid)].Speed)
                        {  // radioButton.Uid是被選到style
                            item.IsChecked = true;
                        }
                    }
                    // Direction buttons are matched on Tag against the saved Direction number, in
                    // the same way as the speed buttons.
                    foreach (var item in MainData.main_window.WrapPanel_PerKey_Basic_Direction.Children.OfType<RadioButton>())  // 跳出時選擇之前的選項
                    {
                        if (Convert.ToInt32(item.Tag) == Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[deviceIndex].StyleData[Convert.ToInt32(radioButton.Uid)].Direction)
                        {
                            item.IsChecked = true;
                        }
                    }
                    break;
                // Disco: no colour controls are added, so the colour panel stays empty after the
                // earlier clear. The heading is Hidden rather than Collapsed, so it keeps its
                // layout space while the random-colour block is shown in place of swatches.
                case EnumStyle.Disco:
                    MainData.main_window.Grid_LightSpeed.Visibility = Visibility.Visible;
                    MainData.main_window.TextBlock_ColorSetting.Visibility = Visibility.Hidden;  // 顏色設定字不顯示
                    MainData.main_window.Canvas_ColorSetting_RandomColor.Visibility = Visibility.Visible;

                    foreach (var item in MainData.main_window.WrapPanel_PerKey_Basic_LightSpeed.Children.OfType<RadioButton>())  // 跳出時選擇之前的選項
                    {
                        if (Convert.ToInt32(item.Tag) == Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[deviceIndex].StyleData[Convert.ToInt32(radioButton.Uid)].Speed)
                        {  // radioButton.Uid是被選到style
                            item.IsChecked = true;
                        }
                    }
                    break;
                // Music: no speed row. Panel order is radio, Color1 to Color3, radio, Color4, so
                // the first radio governs the three swatches after it and the second radio governs
                // the fourth. The style's Color list must hold at least four entries for the
                // swatch loop below.
                case EnumStyle.Music:
                    MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox1);
                    MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color1);
                    MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color2);
                    MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color3);
                    MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox2);
                    MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color4);
                    foreach (var item in MainData.main_window.WrapPanel_ColorSetting.Children.OfType<RadioButton>())  // 選擇跳出之前的色模式
                    {
                        // From here on, styles match the mode radios on Uid rather than on Tag as
                        // ColorCycle and Wave do. These shared radio buttons therefore need the
                        // same 0 or 1 in both properties.
                        if (Convert.ToInt32(item.Uid) == (Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[deviceIndex].StyleData[Convert.ToInt32(radioButton.Uid)].RGBMode ? 0 : 1))
                        {
                            item.IsChecked = true;
                            foreach (var item_checkbox in MainData.main_window.WrapPanel_ColorSetting.Children.OfType<CheckBox>())  // 判斷色模式為rgb才執行顏色選取
                            {
                                byte R = (byte)Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[deviceIndex].StyleData[currentStyleIndex].Color[colorIndex].ColorR;
                                byte G = (byte)Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[deviceIndex].StyleData[currentStyleIndex].Color[colorIndex].ColorG;
                                byte B = (byte)Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[deviceIndex].StyleData[currentStyleIndex].Color[colorIndex].ColorB;

                                // colorIndex below 3 means one of the three swatches after the
                                // first radio; index 3 is the swatch after the second radio.
                                // Example: RGBMode true checks the radio with Uid 0, so Color[0]
                                // to Color[2] get alpha 255 with the normal style and Color[3]
                                // gets alpha 51 with the Disable style. RGBMode false reverses
                                // this. Unlike the other styles, mode 0 here lights the first
                                // group instead of dimming every swatch.
                                if (colorIndex < 3)
                                {
                                    if (Convert.ToInt32(item.Uid) == 0)  // RGB模式
                                    {
                                        item_checkbox.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, R, G, B));
                                        item_checkbox.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
                                    }
                                    else  // 顏色模式
                                    {
                                        item_checkbox.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(51, R, G, B));
                                        item_checkbox.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall_Disable") as Style;
                                    }
                                }
                                else
                                {
                                    if (Convert.ToInt32(item.Uid) == 0)  // RGB模式
                                    {
                                        item_checkbox.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(51, R, G, B));
                                        item_checkbox.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall_Disable") as Style;
                                    }
                                    else  // 顏色模式
                                    {
                                        item_checkbox.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, R, G, B));
                                        item_checkbox.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
                                    }
                                }
                                
                                colorIndex++;
                            }
                            break;
                        }
                    }
                    break;
                // StarLight: speed row, radio, random-colour image, radio and one swatch showing
                // Color[0]. As in ColorCycle, mode 0 dims that swatch to 20% opacity.
                case EnumStyle.StarLight:
                    MainData.main_window.Grid_LightSpeed.Visibility = Visibility.Visible;
                    MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox1);
                    MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.image_ColorSetting_RandomBall);
                    MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox2);
                    MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color1);
                    foreach (var item in MainData.main_window.WrapPanel_ColorSetting.Children.OfType<RadioButton>())  // 選擇跳出之前的色模式
                    {
                        if (Convert.ToInt32(item.Uid) == (Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[deviceIndex].StyleData[Convert.ToInt32(radioButton.Uid)].RGBMode ? 0 : 1))
                        {
                            item.IsChecked = true;
                            foreach (var item_checkbox in MainData.main_window.WrapPanel_ColorSetting.Children.OfType<CheckBox>())  // 判斷色模式為rgb才執行顏色選取
                            {
                                byte R = (byte)Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[deviceIndex].StyleData[currentStyleIndex].Color[colorIndex].ColorR;
                                byte G = (byte)Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[deviceIndex].StyleData[currentStyleIndex].Color[colorIndex].ColorG;
                                byte B = (byte)Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[deviceIndex].StyleData[currentStyleIndex].Color[colorIndex].ColorB;
                                if (Convert.ToInt32(item.Uid) == 0)  // RGB模式
                                {
                                    item_checkbox.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(51, R, G, B));
                                    item_checkbox.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall_Disable") as Style;
                                }
                                else  // 顏色模式
                                {
                                    item_checkbox.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, R, G, B));
                                    item_checkbox.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
                                }
                                colorIndex++;
                            }
                            break;
                        }
                    }
                    // The speed row is relabelled with the frequency text for this style. The
                    // baseline reset at the top restores the speed text on the next call.
                    MainData.main_window.TextBlock_PerKey_Basic_LightSpeed.Text = TryFindResource("MLOLED3StringFrequency") as string;
                    // Speed buttons are matched on Uid here, while Breath, ColorCycle, Wave, Disco
                    // and Reactive match them on Tag. Each speed button must carry the same number
                    // in both properties for every style to restore its speed.
                    foreach (var item in MainData.main_window.WrapPanel_PerKey_Basic_LightSpeed.Children.OfType<RadioButton>())  // 跳出時選擇之前的選項
                    {
                        if (Convert.ToInt32(item.Uid) == Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[deviceIndex].StyleData[Convert.ToInt32(radioButton.Uid)].Speed)
                        {  // radioButton.Uid是被選到style
                            item.IsChecked = true;
                        }
                    }
                    break;
                // Firework: same controls, mode handling, frequency label and Uid-based speed
                // matching as StarLight.
                case EnumStyle.Firework:
                    MainData.main_window.Grid_LightSpeed.Visibility = Visibility.Visible;
                    MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox1);
                    MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.image_ColorSetting_RandomBall);
                    MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox2);
                    MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color1);
                    foreach (var item in MainData.main_window.WrapPanel_ColorSetting.Children.OfType<RadioButton>())  // 選擇跳出之前的色模式
                    {
                        if (Convert.ToInt32(item.Uid) == (Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[deviceIndex].StyleData[Convert.ToInt32(radioButton.Uid)].RGBMode ? 0 : 1))
                        {
                            item.IsChecked = true;
                            foreach (var item_checkbox in MainData.main_window.WrapPanel_ColorSetting.Children.OfType<CheckBox>())  // 判斷色模式為rgb才執行顏色選取
                            {
                                byte R = (byte)Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[deviceIndex].StyleData[currentStyleIndex].Color[colorIndex].ColorR;
                                byte G = (byte)Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[deviceIndex].StyleData[currentStyleIndex].Color[colorIndex].ColorG;
                                byte B = (byte)Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[deviceIndex].StyleData[currentStyleIndex].Color[colorIndex].ColorB;
                                if (Convert.ToInt32(item.Uid) == 0)  // RGB模式
                                {
                                    item_checkbox.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(51, R, G, B));
                                    item_checkbox.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall_Disable") as Style;
                                }
                                else  // 顏色模式
                                {
                                    item_checkbox.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, R, G, B));
                                    item_checkbox.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
                                }
                                colorIndex++;
                            }
                            break;
                        }
                    }
                    MainData.main_window.TextBlock_PerKey_Basic_LightSpeed.Text = TryFindResource("MLOLED3StringFrequency") as string;
                    foreach (var item in MainData.main_window.WrapPanel_PerKey_Basic_LightSpeed.Children.OfType<RadioButton>())  // 跳出時選擇之前的選項
                    {
                        if (Convert.ToInt32(item.Uid) == Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[deviceIndex].StyleData[Convert.ToInt32(radioButton.Uid)].Speed)
                        {  // radioButton.Uid是被選到style
                            item.IsChecked = true;
                        }
                    }
                    break;
                // Laser: same controls, mode handling, frequency label and Uid-based speed
                // matching as StarLight and Firework.
                case EnumStyle.Laser:
                    MainData.main_window.Grid_LightSpeed.Visibility = Visibility.Visible;
                    MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox1);
                    MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.image_ColorSetting_RandomBall);
                    MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox2);
                    MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color1);
                    foreach (var item in MainData.main_window.WrapPanel_ColorSetting.Children.OfType<RadioButton>())  // 選擇跳出之前的色模式
                    {
                        if (Convert.ToInt32(item.Uid) == (Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[deviceIndex].StyleData[Convert.ToInt32(radioButton.Uid)].RGBMode ? 0 : 1))
                        {
                            item.IsChecked = true;
                            foreach (var item_checkbox in MainData.main_window.WrapPanel_ColorSetting.Children.OfType<CheckBox>())  // 判斷色模式為rgb才執行顏色選取
                            {
                                byte R = (byte)Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[deviceIndex].StyleData[currentStyleIndex].Color[colorIndex].ColorR;
                                byte G = (byte)Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[deviceIndex].StyleData[currentStyleIndex].Color[colorIndex].ColorG;
                                byte B = (byte)Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[deviceIndex].StyleData[currentStyleIndex].Color[colorIndex].ColorB;
                                if (Convert.ToInt32(item.Uid) == 0)  // RGB模式
                                {
                                    item_checkbox.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(51, R, G, B));
                                    item_checkbox.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall_Disable") as Style;
                                }
                                else  // 顏色模式
                                {
                                    item_checkbox.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, R, G, B));
                                    item_checkbox.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
                                }
                                colorIndex++;
                            }
                            break;
                        }
                    }
                    MainData.main_window.TextBlock_PerKey_Basic_LightSpeed.Text = TryFindResource("MLOLED3StringFrequency") as string;
                    foreach (var item in MainData.main_window.WrapPanel_PerKey_Basic_LightSpeed.Children.OfType<RadioButton>())  // 跳出時選擇之前的選項
                    {
                        if (Convert.ToInt32(item.Uid) == Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[deviceIndex].StyleData[Convert.ToInt32(radioButton.Uid)].Speed)
                        {  // radioButton.Uid是被選到style
                            item.IsChecked = true;
                        }
                    }
                    break;
                // Reactive: like Steady, one full-opacity swatch showing Color[0], but with the
                // speed row shown and speed matched on Tag.
                case EnumStyle.Reactive:
                    MainData.main_window.Grid_LightSpeed.Visibility = Visibility.Visible;  // 燈光速度跳出
                    MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color1);
                    foreach (var item in MainData.main_window.WrapPanel_ColorSetting.Children.OfType<CheckBox>())
                    {
                        byte R = (byte)Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[deviceIndex].StyleData[currentStyleIndex].Color[colorIndex].ColorR;
                        byte G = (byte)Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[deviceIndex].StyleData[currentStyleIndex].Color[colorIndex].ColorG;
                        byte B = (byte)Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[deviceIndex].StyleData[currentStyleIndex].Color[colorIndex].ColorB;
                        item.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, R, G, B));
                        item.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
                        colorIndex++;
                    }
                    foreach (var item in MainData.main_window.WrapPanel_PerKey_Basic_LightSpeed.Children.OfType<RadioButton>())  // 跳出時選擇之前的選項
                    {
                        if (Convert.ToInt32(item.Tag) == Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[deviceIndex].StyleData[Convert.ToInt32(radioButton.Uid)].Speed)
                        {  // radioButton.Uid是被選到style
                            item.IsChecked = true;
                        }
                    }
                    break;
                // Ripple: same colour layout and mode handling as StarLight, but the speed label
                // keeps the baseline speed text. Speed is matched on Uid.
                case EnumStyle.Ripple:
                    MainData.main_window.Grid_LightSpeed.Visibility = Visibility.Visible;
                    MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox1);
                    MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.image_ColorSetting_RandomBall);
                    MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox2);
                    MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color1);
                    foreach (var item in MainData.main_window.WrapPanel_ColorSetting.Children.OfType<RadioButton>())  // 選擇跳出之前的色模式
                    {
                        if (Convert.ToInt32(item.Uid) == (Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[deviceIndex].StyleData[Convert.ToInt32(radioButton.Uid)].RGBMode ? 0 : 1))
                        {
                            item.IsChecked = true;
                            foreach (var item_checkbox in MainData.main_window.WrapPanel_ColorSetting.Children.OfType<CheckBox>())  // 判斷色模式為rgb才執行顏色選取
                            {
                                byte R = (byte)Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[deviceIndex].StyleData[currentStyleIndex].Color[colorIndex].ColorR;
                                byte G = (byte)Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[deviceIndex].StyleData[currentStyleIndex].Color[colorIndex].ColorG;
                                byte B = (byte)Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[deviceIndex].StyleData[currentStyleIndex].Color[colorIndex].ColorB;
                                if (Convert.ToInt32(item.Uid) == 0)  // RGB模式
                                {
                                    item_checkbox.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(51, R, G, B));
                                    item_checkbox.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall_Disable") as Style;
                                }
                                else  // 顏色模式
                                {
                                    item_checkbox.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, R, G, B));
                                    item_checkbox.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
                                }
                                colorIndex++;
                            }
                            break;
                        }
                    }
                    foreach (var item in MainData.main_window.WrapPanel_PerKey_Basic_LightSpeed.Children.OfType<RadioButton>())  // 跳出時選擇之前的選項
                    {
                        if (Convert.ToInt32(item.Uid) == Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[deviceIndex].StyleData[Convert.ToInt32(radioButton.Uid)].Speed)
                        {  // radioButton.Uid是被選到style
                            item.IsChecked = true;
                        }
                    }
                    break;
                // Comet: handled exactly like Ripple, with a random-colour image between the mode
                // radios, one swatch, and speed matched on Uid.
                case EnumStyle.Comet:
                    MainData.main_window.Grid_LightSpeed.Visibility = Visibility.Visible;
                    MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox1);
                    MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.image_ColorSetting_RandomBall);
                    MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox2);
                    MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color1);
                    foreach (var item in MainData.main_window.WrapPanel_ColorSetting.Children.OfType<RadioButton>())  // 選擇跳出之前的色模式
                    {
                        if (Convert.ToInt32(item.Uid) == (Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[deviceIndex].StyleData[Convert.ToInt32(radioButton.Uid)].RGBMode ? 0 : 1))
                        {
                            item.IsChecked = true;
                            foreach (var item_checkbox in MainData.main_window.WrapPanel_ColorSetting.Children.OfType<CheckBox>())  // 判斷色模式為rgb才執行顏色選取
                            {
                                byte R = (byte)Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[deviceIndex].StyleData[currentStyleIndex].Color[colorIndex].ColorR;
                                byte G = (byte)Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[deviceIndex].StyleData[currentStyleIndex].Color[colorIndex].ColorG;
                                byte B = (byte)Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[deviceIndex].StyleData[currentStyleIndex].Color[colorIndex].ColorB;
                                if (Convert.ToInt32(item.Uid) == 0)  // RGB模式
                                {
                                    item_checkbox.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(51, R, G, B));
                                    item_checkbox.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall_Disable") as Style;
                                }
                                else  // 顏色模式
                                {
                                    item_checkbox.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, R, G, B));
                                    item_checkbox.Style = TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
                                }
                                colorIndex++;
                            }
                            break;
                        }
                    }
                    foreach (var item in MainData.main_window.WrapPanel_PerKey_Basic_LightSpeed.Children.OfType<RadioButton>())  // 跳出時選擇之前的選項
                    {
                        if (Convert.ToInt32(item.Uid) == Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[deviceIndex].StyleData[Convert.ToInt32(radioButton.Uid)].Speed)
                        {  // radioButton.Uid是被選到style
                            item.IsChecked = true;
                        }
                    }
                    break;
                // Customize: no colour, speed or direction controls are added. The colour heading
                // is collapsed, and the introduction block, collapsed in the baseline, is shown
                // instead.
                case EnumStyle.Customize:
                    MainData.main_window.TextBlock_ColorSetting.Visibility = Visibility.Collapsed;
                    MainData.main_window.grid_PerKey_Customize_Introduction.Visibility = Visibility.Visible;  // 簡介區塊顯示
                    break;
                // Off: only the colour heading is hidden; the panel stays empty and the speed and
                // direction rows stay collapsed from the baseline. A style value with no case here
                // leaves just the baseline layout, with the colour heading still visible.
                case EnumStyle.Off:
                    MainData.main_window.TextBlock_ColorSetting.Visibility = Visibility.Collapsed;  // 顏色設定字不顯示
                    break;
            }
        }
    }
}
