/*
 * Shows a preview of one lighting zone on a graphics-card panel. The constructor loads a
 * background picture. SetStyleEffect turns a style index plus colors into one running storyboard
 * or a steady fill. Each call to SetStyleEffect first stops the stored storyboard, hides the
 * Animation layer and clears the Steady fill. It then either starts a storyboard found in the
 * control's resources or sets Steady, so the preview shows only the latest style. Colors come from
 * the caller's In_ColorValue or, for multi-color styles, from the shared Array_MultiColorValue on
 * MainData.main_window, and the wave style also reads that window's CurrentDirection.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;


namespace UC_Mystic_Light.Animation_VGA
{
    /// <summary>
    /// UC_Panel_4000_GAMING_SLIM_MLG_MS61.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_4000_GAMING_SLIM_MLG_MS61 : UserControl
    {
        /// <summary>
        /// Holds the storyboard started by the last SetStyleEffect call so the next call can stop
        /// it; only slot 0 is ever filled.
        /// </summary>
        Storyboard[] Array_Storyboard = new Storyboard[1];

        /// <summary>
        /// Style names listed in the same order as the case values 0x00 to 0x0b in SetStyleEffect;
        /// for example index 7 is Animation_Breathing and case 0x07 is breathing, and index 10 is
        /// Animation_NoAnimation where case 0x0a is steady.
        /// </summary>
        String[] ItemStylesName = new[] { "Animation_Off",
                                          "Animations_Wave",
                                          "Animations_ColorCycle",
                                          "Animations_Flowing",
                                          "Animations_Whirling",
                                          "Animations_Lightning",
                                          "Animations_FadeIn",
                                          "Animation_Breathing",
                                          "Animation_Flashing",
                                          "Animation_Doubleflashing",
                                          "Animation_NoAnimation",
                                          "Animations_Rainbow" };

        public UC_Panel_4000_GAMING_SLIM_MLG_MS61()
        {
            // Must run first so that bg, Steady, Animation and the other named elements from the
            // XAML exist before the constructor body or SetStyleEffect touch them.
            this.InitializeComponent();

            // Any failure while building the image, such as a missing file, is caught and logged,
            // so the control still loads and bg simply keeps no picture from here.
            try {
                // 開啟 Mystic Light.exe 時，背景將會變透明(未知問題)
                BitmapImage myBitmapImage = new BitmapImage();
                // BeginInit and EndInit bracket the property settings; the image is only created
                // from them when EndInit runs.
                myBitmapImage.BeginInit();
                // OnLoad reads the whole image into memory at EndInit, so the picture file is not
                // held open after loading.
                myBitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                // The file name is joined to a folder under the 32-bit Program Files directory, so
                // the picture appears only when that install folder exists.
                myBitmapImage.UriSource = new Uri(System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + @"\Northwind\Northwind Center\Mystic Light\Images\MiddleZone\Style_Button_VGA", "MS61_SLIM_MLG.png"));
                myBitmapImage.EndInit();
                this.bg.Source = myBitmapImage;
            } catch (Exception error_msg) {
                MainData.LogMessage.WriteErrLog(error_msg.ToString());
            }
        }



        /// <summary>
        /// 設定聯動燈效
        /// </summary>
        public
        void
        SetStyleEffect(bool In_AllArea, int In_Area, int In_StyleIndex, Byte[] In_ColorValue, bool bRainbowMode = false)
        {
            // Only area 1 belongs to this panel; when In_AllArea is false, any other In_Area
            // returns before anything is stopped or cleared, so the current preview stays as it
            // was.
            if (!In_AllArea &&
                In_Area != 1)
                return;

            // Stops whatever storyboard the previous call started so two effects never run at
            // once; the null check covers the first call and earlier lookups that found nothing.
            for (int i = 0; i < Array_Storyboard.Length; i++) {
                if (Array_Storyboard[i] != null)
                    Array_Storyboard[i].Stop();
            }

            // Hiding Animation and clearing Steady to transparent puts the preview in a blank
            // state; each case below then shows only what it needs, and OFF or an unknown index
            // leaves it blank.
            Animation.Visibility = Visibility.Hidden;

            Steady.Fill = new SolidColorBrush(Color.FromArgb(0x00, 0x00, 0x00, 0x00));

            // Pure black means lights off: with In_ColorValue {0,0,0} alpha becomes 0x00 and every
            // brush built below is fully transparent, while {0,0,1} keeps alpha 0xff. This test
            // reads the first three bytes even for styles that take their colors from
            // Array_MultiColorValue, so In_ColorValue needs at least three elements.
            byte alpha = 0xff;

            if (In_ColorValue[0] == 0 &&
                In_ColorValue[1] == 0 &&
                In_ColorValue[2] == 0)
                alpha = 0x00;

            switch (In_StyleIndex) {
                // OFF returns right after the reset above, so the panel shows only its background.
                case 0x00:  //! OFF
                    return;

                case 0x01:  //! WAVE
                    // Called before CurrentDirection is read; direction 1 picks the way2
                    // storyboards and any other value picks way1.
                    MainData.GetRegKey("LED", "VGA DIRECTION");
                    // Rainbow mode uses storyboards that carry their own colors; otherwise the
                    // three wave paths are filled from the first three entries of
                    // Array_MultiColorValue before the storyboard starts.
                    if (bRainbowMode.Equals(true)) {
                        if (MainData.main_window.CurrentDirection.Equals(1)) {
                            Array_Storyboard[0] = TryFindResource("Wave_Rainbow_way2") as Storyboard;
                            if (Array_Storyboard[0] != null) {
                                Array_Storyboard[0].Begin();
                            }
                        }
                        else {
                            Array_Storyboard[0] = TryFindResource("Wave_Rainbow_way1") as Storyboard;
                            if (Array_Storyboard[0] != null) {
                                Array_Storyboard[0].Begin();
                            }
                        }
                    }
                    else if (bRainbowMode.Equals(false)) {
                        if (MainData.main_window.CurrentDirection.Equals(1)) {
                            // Each entry of Array_MultiColorValue is read as R, G, B at indexes 0
                            // to 2, combined with the shared alpha from above.
                            Wave_3color_path1_c1_way2.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, MainData.main_window.Array_MultiColorValue[0][0], MainData.main_window.Array_MultiColorValue[0][1], MainData.main_window.Array_MultiColorValue[0][2]));
                            Wave_3color_path1_c2_way2.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, MainData.main_window.Array_MultiColorValue[1][0], MainData.main_window.Array_MultiColorValue[1][1], MainData.main_window.Array_MultiColorValue[1][2]));
                            Wave_3color_path1_c3_way2.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, MainData.main_window.Array_MultiColorValue[2][0], MainData.main_window.Array_MultiColorValue[2][1], MainData.main_window.Array_MultiColorValue[2][2]));
                            // TryFindResource returns null when no resource has that key, so a
                            // missing storyboard is skipped instead of throwing, yet Animation is
                            // still made visible afterward.
                            Array_Storyboard[0] = TryFindResource("Wave_3color_way2") as Storyboard;
                            if (Array_Storyboard[0] != null) {
                                Array_Storyboard[0].Begin();
                            }
                        }
                        else {
                            Wave_3color_path1_c1_way1.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, MainData.main_window.Array_MultiColorValue[0][0], MainData.main_window.Array_MultiColorValue[0][1], MainData.main_window.Array_MultiColorValue[0][2]));
                            Wave_3color_path1_c2_way1.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, MainData.main_window.Array_MultiColorValue[1][0], MainData.main_window.Array_MultiColorValue[1][1], MainData.main_window.Array_MultiColorValue[1][2]));
                            Wave_3color_path1_c3_way1.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, MainData.main_window.Array_MultiColorValue[2][0], MainData.main_window.Array_MultiColorValue[2][1], MainData.main_window.Array_MultiColorValue[2][2]));
                            Array_Storyboard[0] = TryFindResource("Wave_3color_way1") as Storyboard;
                            if (Array_Storyboard[0] != null) {
                                Array_Storyboard[0].Begin();
                            }
                        }
                    }

                    // Shown after the storyboard starts so the animated layer replaces the hidden
                    // blank state.
                    Animation.Visibility = Visibility.Visible;

                    return;

                case 0x02:  //! COLOR CYCLE
                    if (bRainbowMode.Equals(true)) {
                        Array_Storyboard[0] = TryFindResource("ColorCycle_Rainbow") as Storyboard;
                        if (Array_Storyboard[0] != null) {
                            Array_Storyboard[0].Begin();
                        }
                    }
                    else {
                        // Color cycle fills three shapes from Array_MultiColorValue entries 0 to
                        // 2, like the wave style, but has no direction choice.
                        ColorCycle_3color_c1.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, MainData.main_window.Array_MultiColorValue[0][0], MainData.main_window.Array_MultiColorValue[0][1], MainData.main_window.Array_MultiColorValue[0][2]));
                        ColorCycle_3color_c2.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, MainData.main_window.Array_MultiColorValue[1][0], MainData.main_window.Array_MultiColorValue[1][1], MainData.main_window.Array_MultiColorValue[1][2]));
                        ColorCycle_3color_c3.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, MainData.main_window.Array_MultiColorValue[2][0], MainData.main_window.Array_MultiColorValue[2][1], MainData.main_window.Array_MultiColorValue[2][2]));
                        Array_Storyboard[0] = TryFindResource("ColorCycle_3color") as Storyboard;
                        if (Array_Storyboard[0] != null) {
                            Array_Storyboard[0].Begin();
                        }
                    }

                    Animation.Visibility = Visibility.Visible;

                    return;

                case 0x03:  //! FLOWING
                    if (bRainbowMode.Equals(true)) {
                        Array_Storyboard[0] = TryFindResource("Flowing_Rainbow") as Storyboard;
                        if (Array_Storyboard[0] != null) {
                            Array_Storyboard[0].Begin();
                        }
                    }
                    else {
                        // Flowing uses a single color taken straight from In_ColorValue rather
                        // than the shared multi-color list.
                        Flowing_1color_path1.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Array_Storyboard[0] = TryFindResource("Flowing_1color") as Storyboard;
                        if (Array_Storyboard[0] != null) {
                            Array_Storyboard[0].Begin();
                        }
                    }


                    Animation.Visibility = Visibility.Visible;

                    return;

                case 0x04:  //! WHIRLING(SUDGESTION)
                    if (bRainbowMode.Equals(true)) {
                        Array_Storyboard[0] = TryFindResource("Whirling_Rainbow") as Storyboard;
                        if (Array_Storyboard[0] != null) {
                            Array_Storyboard[0].Begin();
                        }
                    }
                    else {
                        // As with flowing, one caller color fills the Whirling_1color shape before
                        // its storyboard starts.
                        Whirling_1color.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Array_Storyboard[0] = TryFindResource("Whirling_1color") as Storyboard;
                        if (Array_Storyboard[0] != null) {
                            Array_Storyboard[0].Begin();
                        }
                    }

                    Animation.Visibility = Visibility.Visible;

                    return;

                case 0x05:  //! LIGHTNING
                    // Lightning sets no brush and ignores both bRainbowMode and the colors, so its
                    // look comes entirely from the storyboard resource.
                    Array_Storyboard[0] = TryFindResource("Lighting") as Storyboard;
                    if (Array_Storyboard[0] != null) {
                        Array_Storyboard[0].Begin();
                    }

                    Animation.Visibility = Visibility.Visible;

                    return;

                case 0x06:  //! FADE IN
                    // Fade-in and breathing take two colors, entries 0 and 1 of
                    // Array_MultiColorValue, and have no rainbow branch, so bRainbowMode has no
                    // effect on them.
                    Fade_in_2color_c1.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, MainData.main_window.Array_MultiColorValue[0][0], MainData.main_window.Array_MultiColorValue[0][1], MainData.main_window.Array_MultiColorValue[0][2]));
                    Fade_in_2color_c2.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, MainData.main_window.Array_MultiColorValue[1][0], MainData.main_window.Array_MultiColorValue[1][1], MainData.main_window.Array_MultiColorValue[1][2]));
                    Array_Storyboard[0] = TryFindResource("Fade_in_2color") as Storyboard;
                    if (Array_Storyboard[0] != null) {
                        Array_Storyboard[0].Begin();
                    }

                    Animation.Visibility = Visibility.Visible;

                    return;

                case 0x07:  //! BREATHING
                    Breath_2color_c1.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, MainData.main_window.Array_MultiColorValue[0][0], MainData.main_window.Array_MultiColorValue[0][1], MainData.main_window.Array_MultiColorValue[0][2]));
                    Breath_2color_c2.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, MainData.main_window.Array_MultiColorValue[1][0], MainData.main_window.Array_MultiColorValue[1][1], MainData.main_window.Array_MultiColorValue[1][2]));
                    Array_Storyboard[0] = TryFindResource("Breath_2color") as Storyboard;
                    if (Array_Storyboard[0] != null) {
                        Array_Storyboard[0].Begin();
                    }

                    Animation.Visibility = Visibility.Visible;

                    return;

                case 0x08:  //! FLASH
                    // Flash and double flash each fill one shape with the caller's color before
                    // starting their storyboard.
                    Flashing.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Array_Storyboard[0] = TryFindResource("Flashing_1color") as Storyboard;
                    if (Array_Storyboard[0] != null) {
                        Array_Storyboard[0].Begin();
                    }

                    Animation.Visibility = Visibility.Visible;

                    return;

                case 0x09:  //! DOUBLE FLASH
                    DoubleFlashing.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Array_Storyboard[0] = TryFindResource("DoubleFlashing_1color") as Storyboard;
                    if (Array_Storyboard[0] != null) {
                        Array_Storyboard[0].Begin();
                    }

                    Animation.Visibility = Visibility.Visible;

                    return;

                case 0x0a:  //! STEADY
                    // Steady starts no storyboard and leaves Animation hidden; only the Steady
                    // fill changes, and break ends the method.
                    Steady.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    break;
                case 0x0b:  //! RAINBOW
                    // Rainbow shows as Steady in white, still using the alpha from above, so a
                    // black In_ColorValue makes it transparent.
                    Steady.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, 0xff, 0xff, 0xff));
                    break;

                default:
                    // Any other index keeps the blank state set before the switch.
                    break;
            }
        }

    }
}
