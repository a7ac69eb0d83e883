/*
 * Rebuilds the advanced per-key lighting panel of the main window from the saved settings of the
 * style picked in ComboBox_Style. The method first puts a fixed set of main-window elements into a
 * neutral layout. It then finds the profile, device and style record in
 * Class_PerKey.List_Profile_PerKey, writes the combo box selection into that record and reads the
 * style item back. A switch on the item's style kind turns on only the controls that kind uses:
 * color balls filled from ColorBall_RGB, speed and wavelength sliders with per-style ranges, and
 * the wave mode and direction buttons. Everything works on MainData.main_window, so the method
 * must run on the WPF UI thread after that window exists.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Linq;
using Style = System.Windows.Style;
using MessageBox = System.Windows.MessageBox;
using System.Security.Policy;
using System.Drawing.Drawing2D;
using System.Windows.Media.Effects;


namespace UC_Mystic_Light.Animation_3rd
{
    /// <summary>
    /// UC_Panel_PerKey.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_PerKey : UserControl
    {
        #region Load Per-Key Advanced Style UI
        /// <summary>
        /// Preconditions: CurrentPartIndex must be a valid index into List_PartItem, and
        /// ComboBox_Style must have a selection. The matching ColorBall_RGB list must hold at least
        /// as many entries as the chosen style shows balls, which is one, two, four or seven
        /// depending on the case.
        /// </summary>
        public void LoadPerKey_Advanced_Style_UI_Default()
        {
            // Profile records sit one position below CurrentProfileIndex, so index 1 reads
            // ProfileData[0]. Zero or below has no record, and the method then returns before
            // touching any UI.
            if (MainData.main_window.CurrentProfileIndex <= 0) return;

            //UI : Change the UI width
            MainData.main_window.Border_tbDevice_PerKey.Visibility = Visibility.Collapsed;
            // The advanced style heading and the ComboBox_Style selector are shown, and the basic
            // settings grid and the introduction grid are swapped out for the advanced grid and
            // the tool grid.
            MainData.main_window.Canvas_PerKey_Customized_Title.Visibility = Visibility.Visible;
            MainData.main_window.tbxLEDStyle.Visibility = Visibility.Visible;
            MainData.main_window.ComboBox_Style.Visibility = Visibility.Visible;
            MainData.main_window.grid_PerKeySetting_Basic.Visibility = Visibility.Collapsed;
            MainData.main_window.grid_PerKeySetting_Advanced.Visibility = Visibility.Visible;
            MainData.main_window.grid_PerKey_Customize_Introduction.Visibility = Visibility.Collapsed;
            MainData.main_window.Grid_PerKeyTool.Visibility = Visibility.Visible;

            // This reset hides every style-specific control and brings back the shared color
            // heading. Switching from Wave to Steady therefore does not leave the wave mode,
            // direction, center or wavelength controls on screen, and each case below shows again
            // only what it needs.
            MainData.main_window.Canvas_PerKey_Advanced_WaveMode.Visibility = Visibility.Collapsed;
            MainData.main_window.Canvas_PerKey_Advanced_WaveDirection.Visibility = Visibility.Collapsed;
            MainData.main_window.Canvas_PerKey_Advanced_Center.Visibility = Visibility.Collapsed;
            MainData.main_window.Canvas_ColorSetting_Advanced.Visibility = Visibility.Visible;
            MainData.main_window.TextBlock_ColorSetting_Advanced.Visibility = Visibility.Visible;
            MainData.main_window.TextBlock_ColorSetting_Advanced_TriggerColor.Visibility = Visibility.Collapsed;
            MainData.main_window.TextBlock_ColorSetting_Advanced_BackgroundColor.Visibility = Visibility.Collapsed;
            MainData.main_window.Canvas_ColorSetting_Advanced_RandomColor.Visibility = Visibility.Collapsed;
            // Reactive widens this right margin to 221. Setting it back to 36 here stops that
            // wider gap from carrying over to the other styles, which reuse the same CheckBox
            // instance.
            MainData.main_window.CheckBox_ColorSetting_Color1.Margin = new(0, 9, 36, 0);
            MainData.main_window.Grid_LightSpeed_Advanced.Visibility = Visibility.Collapsed;
            MainData.main_window.Grid_WaveLenth_Advanced.Visibility = Visibility.Collapsed;


            //UI : Reset Scrollbar Location
            scrollViewer_PerKey_Basic.Visibility = Visibility.Collapsed;
            // The basic per-key scroll viewer is hidden and the advanced layout root is shown, so
            // only one of the two per-key layouts is visible at a time.
            Border_PerKey_Advanced_LayoutRoot.Visibility = Visibility.Visible;

            //UI : CheckBox Reset - 開啟勾選項
            MainData.main_window.WrapPanel_ColorSetting.Children.Clear();
            // Both panels are cleared because the color-ball CheckBoxes are single instances moved
            // between them. A WPF element can have only one logical parent, so adding a ball that
            // WrapPanel_ColorSetting still holds would throw. Clearing also means each loop below
            // sees only the balls added by its own case, in the order they were added.
            MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Clear();
            // -------------------------------------------------------------------------

            int index = MainData.List_PartItem.FindIndex(x => x.MainDevice == MainData.List_PartItem[MainData.main_window.CurrentPartIndex].MainDevice);
            // index is the position of the first part in List_PartItem whose MainDevice matches
            // the current part's. Parts that share a MainDevice therefore all use the same
            // DeviceData entry. That entry's StyleSelectIndex then picks the StyleData record that
            // holds the custom settings.
            int StyleIndex = Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[index].StyleSelectIndex;

            // The combo box selection is copied into the stored record before anything reads it,
            // so here the record follows the UI. The switch reads List_StyleItem at this same
            // index, so a missing selection or a list shorter than the combo box would fail on
            // that lookup.
            Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[index].StyleData[StyleIndex].PerKey_Cust_Item.Cust_StyleSelectedIndex = MainData.main_window.ComboBox_Style.SelectedIndex;
            PerKey_Customized_Item per_cust_item = Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[index].StyleData[StyleIndex].PerKey_Cust_Item;

            // CurStyleIndex is read back from the record just written, so it equals
            // ComboBox_Style.SelectedIndex for the rest of the method.
            int CurStyleIndex = per_cust_item.Cust_StyleSelectedIndex;
            // CtrlColorIndex advances once per CheckBox, so the n-th ball added maps to
            // ColorBall_RGB[n-1]: Color1 uses entry 0 and Color7 uses entry 6. Only one case runs
            // per call, so one counter is enough.
            int CtrlColorIndex = 0; //依序控制顏色設定，不同動態會有不同數量，和不同控制項數量



            //UI - 初始化CheckBox_Color樣式並顯示於UI, Lambda
            switch (per_cust_item.List_StyleItem[CurStyleIndex].Style)
            {
                // Off adds no balls and shows no sliders. Only the color heading is hidden, on top
                // of the reset layout.
                case EnumStyle.Off:
                    MainData.main_window.TextBlock_ColorSetting_Advanced.Visibility = Visibility.Collapsed;
                    break;

                // Steady shows a single ball and no speed or wavelength slider.
                case EnumStyle.Steady: //end
                    //UI - 加入ColorBall 1
                    MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color1);

                    // Only Color1 is in the panel, so this loop runs once and reads
                    // ColorBall_RGB[0].
                    foreach (var item in MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.OfType<CheckBox>())
                    {
                        // RGB components are cast to byte for Color.FromArgb, so stored values are
                        // expected to lie in 0–255.
                        byte ColorR = (byte)per_cust_item.List_StyleItem[CurStyleIndex].ColorBall_RGB[CtrlColorIndex].ColorR;
                        byte ColorG = (byte)per_cust_item.List_StyleItem[CurStyleIndex].ColorBall_RGB[CtrlColorIndex].ColorG;
                        byte ColorB = (byte)per_cust_item.List_StyleItem[CurStyleIndex].ColorBall_RGB[CtrlColorIndex].ColorB;
                        // Only a value of exactly true counts as checked, and anything else takes
                        // the disabled look.
                        bool IsChecked = (per_cust_item.List_StyleItem[CurStyleIndex].ColorBall_RGB[CtrlColorIndex].ToggleButton == true) ? true : false;

                        // A checked ball is drawn opaque (alpha 255). An unchecked ball keeps its
                        // RGB but uses alpha 38, about 15% opacity, so a stored red (255, 0, 0)
                        // that is toggled off becomes ARGB (38, 255, 0, 0).
                        item.Background = new SolidColorBrush(Color.FromArgb((byte)(IsChecked ? 255 : 38), ColorR, ColorG, ColorB));
                        // TryFindResource returns null when the key is not found, and the as cast
                        // then sets Style to null rather than throwing.
                        item.Style = TryFindResource(IsChecked ? "Style_CheckBox_PerKey_ColorSetting_ColorBall" : "Style_CheckBox_PerKey_ColorSetting_ColorBall_Disable") as Style;
                        // The counter is incremented after all reads, so the next CheckBox in
                        // panel order takes the next ColorBall_RGB entry.
                        CtrlColorIndex++;
                    }
                    break;

                // Breath shows four balls and the speed slider, with a range of 1 to 15 seconds.
                case EnumStyle.Breath: //end
                    //UI - 加入ColorBall 1~4
                    MainData.main_window.Grid_LightSpeed_Advanced.Visibility = Visibility.Visible;
                    MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color1);
                    MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color2);
                    MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color3);
                    MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color4);

                    // This uses the same ball-to-entry mapping as Steady, over four balls, so it
                    // reads ColorBall_RGB[0] to [3].
                    foreach (var item in MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.OfType<CheckBox>())
                    {
                        byte ColorR = (byte)per_cust_item.List_StyleItem[CurStyleIndex].ColorBall_RGB[CtrlColorIndex].ColorR;
                        byte ColorG = (byte)per_cust_item.List_StyleItem[CurStyleIndex].ColorBall_RGB[CtrlColorIndex].ColorG;
                        byte ColorB = (byte)per_cust_item.List_StyleItem[CurStyleIndex].ColorBall_RGB[CtrlColorIndex].ColorB;
                        bool IsChecked = (per_cust_item.List_StyleItem[CurStyleIndex].ColorBall_RGB[CtrlColorIndex].ToggleButton == true) ? true : false;

                        item.Background = new SolidColorBrush(Color.FromArgb((byte)(IsChecked ? 255 : 38), ColorR, ColorG, ColorB));
                        item.Style = TryFindResource(IsChecked ? "Style_CheckBox_PerKey_ColorSetting_ColorBall" : "Style_CheckBox_PerKey_ColorSetting_ColorBall_Disable") as Style;
                        CtrlColorIndex++;
                    }

                    //UI : 設定快慢數值
                    MainData.main_window.TextBlock_LightSpeed_Min.Text = "1s";
                    MainData.main_window.TextBlock_LightSpeed_Max.Text = "15s";
                    // Set_FeedBack_CurValue is called with 0 first. SetFeedBackValue gets the
                    // stored speed only after Minimum and Maximum are set on the inner _slider, so
                    // this style's range is already in place when the value arrives.
                    MainData.main_window.Slider_LightSpeed_Advanced.Set_FeedBack_CurValue(0);
                    MainData.main_window.Slider_LightSpeed_Advanced._slider.Minimum = 1;
                    MainData.main_window.Slider_LightSpeed_Advanced._slider.Maximum = 15;
                    // The (int) cast drops any fraction of LightSpeed, so a stored 3.9 would show
                    // as 3.
                    MainData.main_window.Slider_LightSpeed_Advanced.SetFeedBackValue((int)per_cust_item.List_StyleItem[CurStyleIndex].LightSpeed);
                    break;

                // ColorCycle shows seven balls and the same 1–15 speed range as Breath, with no
                // wavelength slider.
                case EnumStyle.ColorCycle: //end
                    //UI - 加入ColorBall 1~7
                    MainData.main_window.Grid_LightSpeed_Advanced.Visibility = Visibility.Visible;
                    MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color1);
                    MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color2);
                    MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color3);
                    MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color4);
                    MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color5);
                    MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color6);
                    MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color7);

                    // There are seven balls here, so ColorBall_RGB needs entries 0 to 6.
                    foreach (var item in MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.OfType<CheckBox>())
                    {
                        byte ColorR = (byte)per_cust_item.List_StyleItem[CurStyleIndex].ColorBall_RGB[CtrlColorIndex].ColorR;
                        byte ColorG = (byte)per_cust_item.List_StyleItem[CurStyleIndex].ColorBall_RGB[CtrlColorIndex].ColorG;
                        byte ColorB = (byte)per_cust_item.List_StyleItem[CurStyleIndex].ColorBall_RGB[CtrlColorIndex].ColorB;
                        bool IsChecked = (per_cust_item.List_StyleItem[CurStyleIndex].ColorBall_RGB[CtrlColorIndex].ToggleButton == true) ? true : false;

                        item.Background = new SolidColorBrush(Color.FromArgb((byte)(IsChecked ? 255 : 38), ColorR, ColorG, ColorB));
                        item.Style = TryFindResource(IsChecked ? "Style_CheckBox_PerKey_ColorSetting_ColorBall" : "Style_CheckBox_PerKey_ColorSetting_ColorBall_Disable") as Style;
                        CtrlColorIndex++;
                    }


                    //UI : 設定快慢數值
                    MainData.main_window.TextBlock_LightSpeed_Min.Text = "1s";
                    MainData.main_window.TextBlock_LightSpeed_Max.Text = "15s";
                    // The speed slider is set up in the same order as Breath: feedback value
                    // first, then the range, then the stored speed.
                    MainData.main_window.Slider_LightSpeed_Advanced.Set_FeedBack_CurValue(0);
                    MainData.main_window.Slider_LightSpeed_Advanced._slider.Minimum = 1;
                    MainData.main_window.Slider_LightSpeed_Advanced._slider.Maximum = 15;
                    MainData.main_window.Slider_LightSpeed_Advanced.SetFeedBackValue((int)per_cust_item.List_StyleItem[CurStyleIndex].LightSpeed);
                    break;

                // Wave is the only style that shows the wave mode, wave direction and center
                // canvases. It also shows both the speed and the wavelength sliders.
                case EnumStyle.Wave: //end
                    MainData.main_window.Canvas_PerKey_Advanced_WaveMode.Visibility = Visibility.Visible;
                    MainData.main_window.Canvas_PerKey_Advanced_WaveDirection.Visibility = Visibility.Visible;
                    MainData.main_window.Canvas_PerKey_Advanced_Center.Visibility = Visibility.Visible;
                    MainData.main_window.Grid_LightSpeed_Advanced.Visibility = Visibility.Visible;
                    MainData.main_window.Grid_WaveLenth_Advanced.Visibility = Visibility.Visible;
                    //UI - 加入ColorBall 1~7
                    MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color1);
                    MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color2);
                    MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color3);
                    MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color4);
                    MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color5);
                    MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color6);
                    MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color7);

                    // There are seven balls here too, so ColorBall_RGB needs entries 0 to 6.
                    foreach (var item in MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.OfType<CheckBox>())
                    {
                        byte ColorR = (byte)per_cust_item.List_StyleItem[CurStyleIndex].ColorBall_RGB[CtrlColorIndex].ColorR;
                        byte ColorG = (byte)per_cust_item.List_StyleItem[CurStyleIndex].ColorBall_RGB[CtrlColorIndex].ColorG;
                        byte ColorB = (byte)per_cust_item.List_StyleItem[CurStyleIndex].ColorBall_RGB[CtrlColorIndex].ColorB;
                        bool IsChecked = (per_cust_item.List_StyleItem[CurStyleIndex].ColorBall_RGB[CtrlColorIndex].ToggleButton == true) ? true : false;

                        item.Background = new SolidColorBrush(Color.FromArgb((byte)(IsChecked ? 255 : 38), ColorR, ColorG, ColorB));
                        item.Style = TryFindResource(IsChecked ? "Style_CheckBox_PerKey_ColorSetting_ColorBall" : "Style_CheckBox_PerKey_ColorSetting_ColorBall_Disable") as Style;
                        CtrlColorIndex++;
                    }


                    //UI : 設定快慢數值
                    MainData.main_window.TextBlock_LightSpeed_Min.Text = "1s";
                    MainData.main_window.TextBlock_LightSpeed_Max.Text = "15s";
                    // The speed slider uses the same 1–15 range and call order as Breath.
                    MainData.main_window.Slider_LightSpeed_Advanced.Set_FeedBack_CurValue(0);
                    MainData.main_window.Slider_LightSpeed_Advanced._slider.Minimum = 1;
                    MainData.main_window.Slider_LightSpeed_Advanced._slider.Maximum = 15;
                    MainData.main_window.Slider_LightSpeed_Advanced.SetFeedBackValue((int)per_cust_item.List_StyleItem[CurStyleIndex].LightSpeed);

                    //UI : 設定波長數值
                    MainData.main_window.Slider_WaveLenth_Advanced.Set_FeedBack_CurValue(13);
                    // The wavelength slider runs from 2 to 10 while the stored WaveLenth is
                    // doubled on the way in, so stored values 1 to 5 fill the slider in half
                    // steps. A stored 3 shows as 6 and 1.5 shows as 3. Convert.ToInt32 rounds a
                    // fractional double to the nearest integer, with ties going to the even one.
                    MainData.main_window.Slider_WaveLenth_Advanced._slider.Minimum = 2;
                    MainData.main_window.Slider_WaveLenth_Advanced._slider.Maximum = 10;
                    MainData.main_window.Slider_WaveLenth_Advanced.SetFeedBackValue(Convert.ToInt32(per_cust_item.List_StyleItem[CurStyleIndex].WaveLenth * 2));


                    //UI : 選取按鈕
                    foreach (var item in MainData.main_window.WrapPanel_PerKey_Advanced_WaveMode.Children.OfType<RadioButton>())
                    {
                        // Wave mode buttons are matched through Uid, so every RadioButton in that
                        // panel needs a Uid that parses as an integer. Each button is set
                        // explicitly, which clears an earlier selection. If no Uid matches, no
                        // button is checked.
                        item.IsChecked = (Convert.ToInt32(item.Uid) == per_cust_item.List_StyleItem[CurStyleIndex].WaveMode) ? true : false;
                    }

                    foreach (var item in MainData.main_window.WrapPanel_PerKey_Advanced_WaveDirection.Children.OfType<RadioButton>())
                    {
                        // Direction buttons are matched through Tag instead of Uid.
                        // Convert.ToInt32 turns a null Tag into 0, so an untagged button would
                        // match direction 0.
                        item.IsChecked = (Convert.ToInt32(item.Tag) == per_cust_item.List_StyleItem[CurStyleIndex].WaveDirection) ? true : false;
                    }
                    break;

                // Disco hides the ball canvas and shows the random-color canvas instead. No balls
                // are added, so the cleared panel stays empty and CtrlColorIndex is never used.
                case EnumStyle.Disco: //end
                    MainData.main_window.Canvas_ColorSetting_Advanced.Visibility = Visibility.Collapsed;
                    MainData.main_window.Canvas_ColorSetting_Advanced_RandomColor.Visibility = Visibility.Visible;
                    MainData.main_window.Grid_LightSpeed_Advanced.Visibility = Visibility.Visible;

                    //UI : 設定快慢數值
                    MainData.main_window.TextBlock_LightSpeed_Min.Text = "1s";
                    MainData.main_window.TextBlock_LightSpeed_Max.Text = "5s";
                    // Disco's speed range is 1 to 5, matching its 1s and 5s labels.
                    MainData.main_window.Slider_LightSpeed_Advanced.Set_FeedBack_CurValue(0);
                    MainData.main_window.Slider_LightSpeed_Advanced._slider.Minimum = 1;
                    MainData.main_window.Slider_LightSpeed_Advanced._slider.Maximum = 5;
                    MainData.main_window.Slider_LightSpeed_Advanced.SetFeedBackValue((int)per_cust_item.List_StyleItem[CurStyleIndex].LightSpeed);
                    break;

                // Reactive swaps the general color heading for separate trigger-color and
                // background-color labels. It shows two balls, Color1 and Color2, in that order.
                case EnumStyle.Reactive: //end
                    MainData.main_window.TextBlock_ColorSetting_Advanced.Visibility = Visibility.Collapsed;
                    MainData.main_window.TextBlock_ColorSetting_Advanced_TriggerColor.Visibility = Visibility.Visible;
                    MainData.main_window.TextBlock_ColorSetting_Advanced_BackgroundColor.Visibility = Visibility.Visible;
                    // The wider right margin on Color1 pushes Color2 further along the panel. The
                    // reset near the top of the method undoes this for every other style.
                    MainData.main_window.CheckBox_ColorSetting_Color1.Margin = new(0, 9, 221, 0);
                    MainData.main_window.Grid_LightSpeed_Advanced.Visibility = Visibility.Visible;
                    //UI - 加入ColorBall 1 + 2
                    MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color1);
                    MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color2);

                    // Color1 takes ColorBall_RGB[0] and Color2 takes [1].
                    foreach (var item in MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.OfType<CheckBox>())
                    {
                        byte ColorR = (byte)per_cust_item.List_StyleItem[CurStyleIndex].ColorBall_RGB[CtrlColorIndex].ColorR;
                        byte ColorG = (byte)per_cust_item.List_StyleItem[CurStyleIndex].ColorBall_RGB[CtrlColorIndex].ColorG;
                        byte ColorB = (byte)per_cust_item.List_StyleItem[CurStyleIndex].ColorBall_RGB[CtrlColorIndex].ColorB;
                        bool IsChecked = (per_cust_item.List_StyleItem[CurStyleIndex].ColorBall_RGB[CtrlColorIndex].ToggleButton == true) ? true : false;

                        item.Background = new SolidColorBrush(Color.FromArgb((byte)(IsChecked ? 255 : 38), ColorR, ColorG, ColorB));
                        item.Style = TryFindResource(IsChecked ? "Style_CheckBox_PerKey_ColorSetting_ColorBall" : "Style_CheckBox_PerKey_ColorSetting_ColorBall_Disable") as Style;
                        CtrlColorIndex++;
                    }

                    //UI : 設定快慢數值
                    MainData.main_window.TextBlock_LightSpeed_Min.Text = "1s";
                    MainData.main_window.TextBlock_LightSpeed_Max.Text = "8s";
                    // Reactive's speed range is 1 to 8.
                    MainData.main_window.Slider_LightSpeed_Advanced.Set_FeedBack_CurValue(0);
                    MainData.main_window.Slider_LightSpeed_Advanced._slider.Minimum = 1;
                    MainData.main_window.Slider_LightSpeed_Advanced._slider.Maximum = 8;
                    MainData.main_window.Slider_LightSpeed_Advanced.SetFeedBackValue((int)per_cust_item.List_StyleItem[CurStyleIndex].LightSpeed);
                    break;

                // Ripple shows the speed and wavelength sliders but not the wave mode, direction
                // or center canvases, which stay hidden from the reset.
                case EnumStyle.Ripple: //end
                    MainData.main_window.Grid_LightSpeed_Advanced.Visibility = Visibility.Visible;
                    MainData.main_window.Grid_WaveLenth_Advanced.Visibility = Visibility.Visible;
                    //UI - 加入ColorBall 1~7
                    MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color1);
                    MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color2);
                    MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color3);
                    MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color4);
                    MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color5);
                    MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color6);
                    MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color7);

                    // There are seven balls here, read from ColorBall_RGB entries 0 to 6.
                    foreach (var item in MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.OfType<CheckBox>())
                    {
                        byte ColorR = (byte)per_cust_item.List_StyleItem[CurStyleIndex].ColorBall_RGB[CtrlColorIndex].ColorR;
                        byte ColorG = (byte)per_cust_item.List_StyleItem[CurStyleIndex].ColorBall_RGB[CtrlColorIndex].ColorG;
                        byte ColorB = (byte)per_cust_item.List_StyleItem[CurStyleIndex].ColorBall_RGB[CtrlColorIndex].ColorB;
                        bool IsChecked = (per_cust_item.List_StyleItem[CurStyleIndex].ColorBall_RGB[CtrlColorIndex].ToggleButton == true) ? true : false;

                        item.Background = new SolidColorBrush(Color.FromArgb((byte)(IsChecked ? 255 : 38), ColorR, ColorG, ColorB));
                        item.Style = TryFindResource(IsChecked ? "Style_CheckBox_PerKey_ColorSetting_ColorBall" : "Style_CheckBox_PerKey_ColorSetting_ColorBall_Disable") as Style;
                        CtrlColorIndex++;
                    }


                    //UI : 設定快慢數值
                    MainData.main_window.TextBlock_LightSpeed_Min.Text = "1s";
                    MainData.main_window.TextBlock_LightSpeed_Max.Text = "10s";
                    // Ripple's speed range is 1 to 10.
                    MainData.main_window.Slider_LightSpeed_Advanced.Set_FeedBack_CurValue(0);
                    MainData.main_window.Slider_LightSpeed_Advanced._slider.Minimum = 1;
                    MainData.main_window.Slider_LightSpeed_Advanced._slider.Maximum = 10;
                    MainData.main_window.Slider_LightSpeed_Advanced.SetFeedBackValue((int)per_cust_item.List_StyleItem[CurStyleIndex].LightSpeed);

                    //UI : 設定波長數值
                    MainData.main_window.Slider_WaveLenth_Advanced.Set_FeedBack_CurValue(2);
                    // Ripple passes WaveLenth to a 1–5 slider without scaling, unlike Wave, which
                    // doubles it onto 2 to 10.
                    MainData.main_window.Slider_WaveLenth_Advanced._slider.Minimum = 1;
                    MainData.main_window.Slider_WaveLenth_Advanced._slider.Maximum = 5;
                    MainData.main_window.Slider_WaveLenth_Advanced.SetFeedBackValue(Convert.ToInt32(per_cust_item.List_StyleItem[CurStyleIndex].WaveLenth));
                    break;

                // Comet shows seven balls, the speed slider and the wavelength slider, without the
                // wave-only canvases.
                case EnumStyle.Comet: //end
                    MainData.main_window.Grid_LightSpeed_Advanced.Visibility = Visibility.Visible;
                    MainData.main_window.Grid_WaveLenth_Advanced.Visibility = Visibility.Visible;
                    //UI - 加入ColorBall 1~7
                    MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color1);
                    MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color2);
                    MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color3);
                    MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color4);
                    MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color5);
                    MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color6);
                    MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color7);

                    // This is the same seven-ball mapping as Ripple.
                    foreach (var item in MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.OfType<CheckBox>())
                    {
                        byte ColorR = (byte)per_cust_item.List_StyleItem[CurStyleIndex].ColorBall_RGB[CtrlColorIndex].ColorR;
                        byte ColorG = (byte)per_cust_item.List_StyleItem[CurStyleIndex].ColorBall_RGB[CtrlColorIndex].ColorG;
                        byte ColorB = (byte)per_cust_item.List_StyleItem[CurStyleIndex].ColorBall_RGB[CtrlColorIndex].ColorB;
                        bool IsChecked = (per_cust_item.List_StyleItem[CurStyleIndex].ColorBall_RGB[CtrlColorIndex].ToggleButton == true) ? true : false;

                        item.Background = new SolidColorBrush(Color.FromArgb((byte)(IsChecked ? 255 : 38), ColorR, ColorG, ColorB));
                        item.Style = TryFindResource(IsChecked ? "Style_CheckBox_PerKey_ColorSetting_ColorBall" : "Style_CheckBox_PerKey_ColorSetting_ColorBall_Disable") as Style;
                        CtrlColorIndex++;
                    }


                    //UI : 設定快慢數值
                    MainData.main_window.TextBlock_LightSpeed_Min.Text = "0.5s";
                    // Comet's labels read 0.5s to 5s over a 1–10 slider, and the stored LightSpeed
                    // is doubled before display, so one slider step is half a second. A stored 3
                    // shows as 6. The (int) cast applies after doubling, so a stored 2.25 would
                    // show as 4.
                    MainData.main_window.TextBlock_LightSpeed_Max.Text = "5s";
                    MainData.main_window.Slider_LightSpeed_Advanced.Set_FeedBack_CurValue(0);
                    MainData.main_window.Slider_LightSpeed_Advanced._slider.Minimum = 1;
                    MainData.main_window.Slider_LightSpeed_Advanced._slider.Maximum = 10;
                    MainData.main_window.Slider_LightSpeed_Advanced.SetFeedBackValue((int)(per_cust_item.List_StyleItem[CurStyleIndex].LightSpeed * 2));

                    //UI : 設定波長數值
                    MainData.main_window.Slider_WaveLenth_Advanced.Set_FeedBack_CurValue(13);
                    // Comet's wavelength slider runs from 1 to 10 and receives WaveLenth unscaled.
                    MainData.main_window.Slider_WaveLenth_Advanced._slider.Minimum = 1;
                    MainData.main_window.Slider_WaveLenth_Advanced._slider.Maximum = 10;
                    MainData.main_window.Slider_WaveLenth_Advanced.SetFeedBackValue(Convert.ToInt32(per_cust_item.List_StyleItem[CurStyleIndex].WaveLenth));
                    break;

            }
            // SyncSettingtoUI is called once after the switch, whichever case ran. Styles the
            // switch does not list reach this call with only the reset layout, because there is no
            // default case.
            SyncSettingtoUI();
        }
        #endregion
    }
}
