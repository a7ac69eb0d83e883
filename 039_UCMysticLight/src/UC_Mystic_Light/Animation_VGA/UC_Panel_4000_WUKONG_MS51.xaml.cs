/*
 * Draws a lighting preview for a graphics-card panel: the constructor loads a fixed background
 * image, and SetStyleEffect switches the panel to one lighting style. Each call stops the
 * storyboard kept from the previous call, hides the Animation layer and makes the Steady fill
 * transparent. The chosen case then colours the shapes its storyboard animates, looks that
 * storyboard up by resource key, starts it and shows the layer again. Colours come either from the
 * caller's byte array or from the main window's shared multi-colour table, and the wave case also
 * reads the main window's current direction.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;

namespace UC_Mystic_Light.Animation_VGA {
    /// <summary>
    /// UC_Panel_4000_WUKONG_MS51.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_4000_WUKONG_MS51 : UserControl {
        /// <summary>
        /// Holds the storyboard started by the last SetStyleEffect call so the next call can stop
        /// it; only index 0 is ever written, and it stays null until an animated style runs or when
        /// its resource key is not found.
        /// </summary>
        private Storyboard[] Array_Storyboard = new Storyboard[1];
        /// <summary>
        /// The ten names follow the same order as the case numbers in SetStyleEffect, e.g. index 4
        /// is the lightning entry and case 4 starts the Lighting storyboard, index 9 is the
        /// no-animation entry and case 9 paints Steady.
        /// </summary>
        private string[] ItemStylesName = new string[] { "Animation_Off", "Animations_Wave", "Animations_ColorCycle", "Animations_Flowing", "Animations_Lightning", "Animations_FadeIn", "Animation_Breathing", "Animation_Flashing", "Animation_Doubleflashing", "Animation_NoAnimation" };

        public UC_Panel_4000_WUKONG_MS51() {
            InitializeComponent();

            try {
                BitmapImage bitmapImage = new BitmapImage();
                bitmapImage.BeginInit();
                // OnLoad makes the image read fully during EndInit, so a missing or unreadable
                // file throws inside this try rather than later at render time, and the file is
                // not kept open afterwards.
                bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                // The folder part is built by plain string concatenation on top of the 32-bit
                // Program Files folder, then Path.Combine appends the file name.
                bitmapImage.UriSource = new Uri(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + @"\MSI\PELRAVEL Center\Mystic Light\Images\MiddleZone\Style_Button_VGA", @"WUKONG_VGA4070.png"));
                bitmapImage.EndInit();
                this.bg.Source = bitmapImage;
            }
            catch (Exception e) {
                // A load failure is only logged; construction still completes and bg is left
                // without a source.
                MainData.LogMessage.WriteErrLog(e.ToString());
            }
        }

        /// <summary>
        /// In_StyleIndex picks the case below; In_ColorValue must hold at least three bytes (red,
        /// green, blue) or the indexing throws, and bRainbowMode only matters for styles 1 to 3.
        /// </summary>
        public void SetStyleEffect(bool In_AllArea, int In_Area, int In_StyleIndex, byte[] In_ColorValue, bool bRainbowMode = false) {
            byte mAlpha = 255;

            // Both operands are plain comparisons, so the non-short-circuit & simply means: return
            // with no change unless In_AllArea is true or In_Area is 1. E.g. In_AllArea false with
            // In_Area 2 leaves the running animation untouched.
            if (In_AllArea == false & In_Area != 1) {
                return;
            }

            // Stopping first keeps an earlier storyboard from running on top of the new style.
            for (int i = 0; i < Array_Storyboard.Length; i++) {
                if (Array_Storyboard[i] != null) {
                    Array_Storyboard[i].Stop();
                }
            }

            // Hidden here so that styles 0, 9 and unknown indexes show no animation; every
            // animated case sets it visible again.
            Animation.Visibility = Visibility.Hidden;

            //關閉其他燈效、顏色
            Steady.Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));

            // Pure black means off: alpha 0 makes every fill set below transparent. The alpha
            // comes only from In_ColorValue, so with In_ColorValue {0,0,0} even the multi-colour
            // fills in cases 1, 2, 5 and 6 are transparent whatever the table holds.
            if (In_ColorValue[0] == 0 && In_ColorValue[1] == 0 && In_ColorValue[2] == 0) {
                mAlpha = 0;
            }

            // An index outside 0 to 9 falls to default and leaves the panel as cleared above.
            switch (In_StyleIndex) {
                case 0:
                    break;
                case 1:
                    // Runs before CurrentDirection is read; a direction of 1 selects the way2
                    // shapes and storyboards, any other value selects way1.
                    MainData.GetRegKey("LED", "VGA DIRECTION");
                    if (bRainbowMode.Equals(true)) {
                        if (MainData.main_window.CurrentDirection.Equals(1)) {
                            Array_Storyboard[0] = this.TryFindResource("Wave_Rainbow_way2") as Storyboard;
                            if (Array_Storyboard[0] != null) {
                                Array_Storyboard[0].Begin();
                            }
                        } else {
                            Array_Storyboard[0] = this.TryFindResource("Wave_Rainbow_way1") as Storyboard;
                            if (Array_Storyboard[0] != null) {
                                Array_Storyboard[0].Begin();
                            }
                        }
                    } else if (bRainbowMode.Equals(false)) {
                        if (MainData.main_window.CurrentDirection.Equals(1)) {
                            // The three-colour wave reads entries 0 to 2 of the shared
                            // multi-colour table, each needing at least three bytes; In_ColorValue
                            // only supplies the alpha here.
                            Wave_3color_path1_c1_way2.Fill = new SolidColorBrush(Color.FromArgb(mAlpha, MainData.main_window.Array_MultiColorValue[0][0], MainData.main_window.Array_MultiColorValue[0][1], MainData.main_window.Array_MultiColorValue[0][2]));
                            Wave_3color_path1_c2_way2.Fill = new SolidColorBrush(Color.FromArgb(mAlpha, MainData.main_window.Array_MultiColorValue[1][0], MainData.main_window.Array_MultiColorValue[1][1], MainData.main_window.Array_MultiColorValue[1][2]));
                            Wave_3color_path1_c3_way2.Fill = new SolidColorBrush(Color.FromArgb(mAlpha, MainData.main_window.Array_MultiColorValue[2][0], MainData.main_window.Array_MultiColorValue[2][1], MainData.main_window.Array_MultiColorValue[2][2]));
                            Array_Storyboard[0] = this.TryFindResource("Wave_3color_way2") as Storyboard;
                            if (Array_Storyboard[0] != null) {
                                Array_Storyboard[0].Begin();
                            }
                        } else {
                            Wave_3color_path1_c1_way1.Fill = new SolidColorBrush(Color.FromArgb(mAlpha, MainData.main_window.Array_MultiColorValue[0][0], MainData.main_window.Array_MultiColorValue[0][1], MainData.main_window.Array_MultiColorValue[0][2]));
                            Wave_3color_path1_c2_way1.Fill = new SolidColorBrush(Color.FromArgb(mAlpha, MainData.main_window.Array_MultiColorValue[1][0], MainData.main_window.Array_MultiColorValue[1][1], MainData.main_window.Array_MultiColorValue[1][2]));
                            Wave_3color_path1_c3_way1.Fill = new SolidColorBrush(Color.FromArgb(mAlpha, MainData.main_window.Array_MultiColorValue[2][0], MainData.main_window.Array_MultiColorValue[2][1], MainData.main_window.Array_MultiColorValue[2][2]));
                            Array_Storyboard[0] = this.TryFindResource("Wave_3color_way1") as Storyboard;
                            if (Array_Storyboard[0] != null) {
                                Array_Storyboard[0].Begin();
                            }
                        }
                    }

                    // Set even when the storyboard was not found, in which case the layer shows
                    // its static shapes.
                    Animation.Visibility = Visibility.Visible;
                    break;
                case 2:
                    if (bRainbowMode.Equals(true)) {
                        Array_Storyboard[0] = this.TryFindResource("ColorCycle_Rainbow") as Storyboard;
                        if (Array_Storyboard[0] != null) {
                            Array_Storyboard[0].Begin();
                        }
                    } else {
                        // Same three table entries as the wave, but one storyboard serves both
                        // directions.
                        ColorCycle_3color_c1.Fill = new SolidColorBrush(Color.FromArgb(mAlpha, MainData.main_window.Array_MultiColorValue[0][0], MainData.main_window.Array_MultiColorValue[0][1], MainData.main_window.Array_MultiColorValue[0][2]));
                        ColorCycle_3color_c2.Fill = new SolidColorBrush(Color.FromArgb(mAlpha, MainData.main_window.Array_MultiColorValue[1][0], MainData.main_window.Array_MultiColorValue[1][1], MainData.main_window.Array_MultiColorValue[1][2]));
                        ColorCycle_3color_c3.Fill = new SolidColorBrush(Color.FromArgb(mAlpha, MainData.main_window.Array_MultiColorValue[2][0], MainData.main_window.Array_MultiColorValue[2][1], MainData.main_window.Array_MultiColorValue[2][2]));
                        Array_Storyboard[0] = this.TryFindResource("ColorCycle_3color") as Storyboard;
                        if (Array_Storyboard[0] != null) {
                            Array_Storyboard[0].Begin();
                        }
                    }

                    Animation.Visibility = Visibility.Visible;
                    break;
                case 3:
                    if (bRainbowMode.Equals(true)) {
                        Array_Storyboard[0] = this.TryFindResource("Flowing_Rainbow") as Storyboard;

                        if (Array_Storyboard[0] != null) {
                            Array_Storyboard[0].Begin();
                        }
                    } else {
                        // Unlike the wave and colour cycle, the single-colour flowing effect takes
                        // its colour from the caller's In_ColorValue.
                        Flowing_1color_path1.Fill = new SolidColorBrush(Color.FromArgb(mAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Array_Storyboard[0] = this.TryFindResource("Flowing_1color") as Storyboard;
                        if (Array_Storyboard[0] != null) {
                            Array_Storyboard[0].Begin();
                        }
                    }

                    this.Animation.Visibility = Visibility.Visible;
                    break;
                case 4:
                    // Lightning sets no fill, so neither In_ColorValue nor the table affects it.
                    Array_Storyboard[0] = this.TryFindResource("Lighting") as Storyboard;

                    if (Array_Storyboard[0] != null) {
                        Array_Storyboard[0].Begin();
                    }

                    this.Animation.Visibility = Visibility.Visible;
                    break;
                case 5:
                    // The two-colour fade-in reads only table entries 0 and 1.
                    Fade_in_2color_c1.Fill = new SolidColorBrush(Color.FromArgb(mAlpha, MainData.main_window.Array_MultiColorValue[0][0], MainData.main_window.Array_MultiColorValue[0][1], MainData.main_window.Array_MultiColorValue[0][2]));
                    Fade_in_2color_c2.Fill = new SolidColorBrush(Color.FromArgb(mAlpha, MainData.main_window.Array_MultiColorValue[1][0], MainData.main_window.Array_MultiColorValue[1][1], MainData.main_window.Array_MultiColorValue[1][2]));
                    Array_Storyboard[0] = this.TryFindResource("Fade_in_2color") as Storyboard;
                    if (Array_Storyboard[0] != null) {
                        Array_Storyboard[0].Begin();
                    }

                    this.Animation.Visibility = Visibility.Visible;
                    break;
                case 6:
                    // Breathing uses the same two table entries as the fade-in.
                    Breath_2color_c1.Fill = new SolidColorBrush(Color.FromArgb(mAlpha, MainData.main_window.Array_MultiColorValue[0][0], MainData.main_window.Array_MultiColorValue[0][1], MainData.main_window.Array_MultiColorValue[0][2]));
                    Breath_2color_c2.Fill = new SolidColorBrush(Color.FromArgb(mAlpha, MainData.main_window.Array_MultiColorValue[1][0], MainData.main_window.Array_MultiColorValue[1][1], MainData.main_window.Array_MultiColorValue[1][2]));
                    Array_Storyboard[0] = this.TryFindResource("Breath_2color") as Storyboard;
                    if (Array_Storyboard[0] != null) {
                        Array_Storyboard[0].Begin();
                    }

                    this.Animation.Visibility = Visibility.Visible;
                    break;
                case 7:
                    // Flashing and double flashing both paint one shape with the caller's colour
                    // before starting their storyboard.
                    Flashing.Fill = new SolidColorBrush(Color.FromArgb(mAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Array_Storyboard[0] = this.TryFindResource("Flashing_1color") as Storyboard;
                    if (Array_Storyboard[0] != null) {
                        Array_Storyboard[0].Begin();
                    }

                    this.Animation.Visibility = Visibility.Visible;
                    break;
                case 8:
                    DoubleFlashing.Fill = new SolidColorBrush(Color.FromArgb(mAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Array_Storyboard[0] = this.TryFindResource("DoubleFlashing_1color") as Storyboard;
                    if (Array_Storyboard[0] != null) {
                        Array_Storyboard[0].Begin();
                    }

                    this.Animation.Visibility = Visibility.Visible;
                    break;
                case 9:
                    // Steady is the only style with no storyboard: it paints the Steady fill and
                    // leaves the Animation layer hidden.
                    Steady.Fill = new SolidColorBrush(Color.FromArgb(mAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    break;
                default:
                    break;
            }
        }
    }
}
