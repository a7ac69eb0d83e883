/*
 * Drives a graphics-card panel preview: the constructor loads a background picture from a fixed
 * folder under the 32-bit Program Files directory into bg, and SetStyleEffect switches the preview
 * between lighting styles. Each SetStyleEffect call for this panel first stops the storyboard kept
 * from the previous call, hides the Animation layer and clears the Steady fill. It then either
 * starts one named storyboard from the control's resources and shows Animation, or paints Steady
 * with a flat color. Single-color styles take the caller's RGB bytes, multi-color styles read
 * main_window.Array_MultiColorValue, and Wave also reads main_window.CurrentDirection to pick one
 * of two shape and storyboard sets.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.IO;
using static UC_Mystic_Light.MainData;
using System.Linq;

namespace UC_Mystic_Light.Animation_VGA
{
    public partial class UC_Panel_4000_Green_GAMING_TF_MS61 : UserControl
    {
        /// <summary>
        /// Style names in the same order as the style indexes in SetStyleEffect: position 0 is off
        /// and 1 to 9 are the animated styles. At positions 10 and 11 sit the no-animation and
        /// rainbow names, while the switch treats 10 as a steady caller color and 11 as steady
        /// white.
        /// </summary>
        private String[] ItemStylesName = { 
                                            "Animation_Off", 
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

        /// <summary>
        /// Slot 0 is the only slot written; it holds the storyboard started by the last
        /// SetStyleEffect call so the next call can stop it first, otherwise the old animation
        /// would keep running under the new style.
        /// </summary>
        private Storyboard[] Array_Storyboard = new Storyboard[1];

        /// <summary>
        /// Builds the visual tree first so that bg exists, then loads the background picture; any
        /// failure is logged and leaves bg.Source unchanged.
        /// </summary>
        public UC_Panel_4000_Green_GAMING_TF_MS61()
        {
            InitializeComponent();

            //背景圖
            try
            {
                BitmapImage logo = new BitmapImage();
                logo.BeginInit();
                // OnLoad decodes the whole file when EndInit runs, so a missing or unreadable file
                // throws inside this try instead of later during rendering, and the file is not
                // kept open afterwards.
                logo.CacheOption = BitmapCacheOption.OnLoad;

                // The folder string carries its own backslashes; Path.Combine only appends the
                // file name with a single separator.
                logo.UriSource = new Uri(
                System.IO.Path.Combine(
                    System.Environment.GetFolderPath(System.Environment.SpecialFolder.ProgramFilesX86) + "\\PELRAVEL\\PELRAVEL Center\\Mystic Light\\Images\\MiddleZone\\Style_Button_VGA",
                    "MS61.png")
                );
                logo.EndInit();
                bg.Source = logo;
            }
            catch (Exception ex)
            {
                // The full exception text is written to the error log and construction continues
                // without a background picture.
                LogMessage.WriteErrLog(ex.ToString());
            }
        }

        //VGA 要實做的 Function
        public void SetStyleEffect(bool In_AllArea, int In_Area, int In_StyleIndex, byte[] In_ColorValue, bool bRainbowMode = false)

        {
            // Only area 1 belongs to this panel, unless In_AllArea is true. For example,
            // In_AllArea false with In_Area 2 returns before anything is stopped or cleared, so
            // the current preview keeps playing.
            if (In_AllArea == false && In_Area != 1)
            {
                return;   //非此區，不給改變
            }

            //影片播放 重設定
            for (int i = 0; i < Array_Storyboard.Count(); i++)
            {
                // Slots stay null until some style stores a storyboard, so the null check covers
                // the first call.
                if (Array_Storyboard[i] != null)
                {
                    Array_Storyboard[i].Stop();
                }
            }

            // Hidden by default; only the animated cases below make it visible again, so steady,
            // off and unknown indexes show no animation layer.
            Animation.Visibility = Visibility.Hidden;

            // Cleared to fully transparent so that a steady color from an earlier call does not
            // stay visible behind an animated style.
            Steady.Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));  //無色; Default

            // The caller's color sets the alpha for every style, including multi-color and white
            // fills. For example, {0,0,0} gives alpha 0 and makes them invisible, while {0,0,1}
            // keeps 255.
            byte alpha = 255;
            // In_ColorValue needs at least three entries for any style index, because this check
            // runs before the switch.
            if (In_ColorValue[0] == 0 && In_ColorValue[1] == 0 && In_ColorValue[2] == 0) //color value is all zero?
                alpha = 0;

            switch (In_StyleIndex)
            {
                // An unknown index leaves everything as the reset above made it, the same result
                // as off.
                default:
                    break;

                case 1: //Wave
                    {
                        // Runs before main_window.CurrentDirection is read. A value of 1 selects
                        // the way2 shapes and storyboard, and any other value selects way1.
                        MainData.GetRegKey("LED", "VGA DIRECTION");
                        
                        // Rainbow mode relies on the colors inside the storyboard, so no fills are
                        // set; only the direction chooses the resource key.
                        if (true == bRainbowMode)
                        {
                            if (main_window.CurrentDirection.Equals(1))  //2011/3/21 change dir value
                            {
                                Array_Storyboard[0] = this.TryFindResource("Wave_Rainbow_way2") as Storyboard;
                            }
                            else
                            {
                                Array_Storyboard[0] = this.TryFindResource("Wave_Rainbow_way1") as Storyboard;
                            }
	                        // TryFindResource gives null when no resource has the key, so the
	                        // start is skipped and the layer is still shown, without a running
	                        // storyboard.
	                        if (Array_Storyboard[0] != null)
	                        {
		                        Array_Storyboard[0].Begin();
	                        }
                        }
                        else if (false == bRainbowMode)
                        {
                            if (main_window.CurrentDirection.Equals(1))  //2011/3/21 change dir value
                            {
                                // Each of the three paths gets the same order: c1 from the first
                                // multi-color entry, c2 from the second and c3 from the third,
                                // each entry read as red, green, blue. Array_MultiColorValue
                                // therefore needs three entries of at least three bytes.
                                Wave_3color_path1_c1_way2.Fill = new SolidColorBrush(Color.FromArgb(alpha, main_window.Array_MultiColorValue[0][0], main_window.Array_MultiColorValue[0][1], main_window.Array_MultiColorValue[0][2]));
                                Wave_3color_path1_c2_way2.Fill = new SolidColorBrush(Color.FromArgb(alpha, main_window.Array_MultiColorValue[1][0], main_window.Array_MultiColorValue[1][1], main_window.Array_MultiColorValue[1][2]));
                                Wave_3color_path1_c3_way2.Fill = new SolidColorBrush(Color.FromArgb(alpha, main_window.Array_MultiColorValue[2][0], main_window.Array_MultiColorValue[2][1], main_window.Array_MultiColorValue[2][2]));

                                Wave_3color_path2_c1_way2.Fill = new SolidColorBrush(Color.FromArgb(alpha, main_window.Array_MultiColorValue[0][0], main_window.Array_MultiColorValue[0][1], main_window.Array_MultiColorValue[0][2]));
                                Wave_3color_path2_c2_way2.Fill = new SolidColorBrush(Color.FromArgb(alpha, main_window.Array_MultiColorValue[1][0], main_window.Array_MultiColorValue[1][1], main_window.Array_MultiColorValue[1][2]));
                                Wave_3color_path2_c3_way2.Fill = new SolidColorBrush(Color.FromArgb(alpha, main_window.Array_MultiColorValue[2][0], main_window.Array_MultiColorValue[2][1], main_window.Array_MultiColorValue[2][2]));

                                Wave_3color_path3_c1_way2.Fill = new SolidColorBrush(Color.FromArgb(alpha, main_window.Array_MultiColorValue[0][0], main_window.Array_MultiColorValue[0][1], main_window.Array_MultiColorValue[0][2]));
                                Wave_3color_path3_c2_way2.Fill = new SolidColorBrush(Color.FromArgb(alpha, main_window.Array_MultiColorValue[1][0], main_window.Array_MultiColorValue[1][1], main_window.Array_MultiColorValue[1][2]));
                                Wave_3color_path3_c3_way2.Fill = new SolidColorBrush(Color.FromArgb(alpha, main_window.Array_MultiColorValue[2][0], main_window.Array_MultiColorValue[2][1], main_window.Array_MultiColorValue[2][2]));

                                Array_Storyboard[0] = this.TryFindResource("Wave_3color_way2") as Storyboard;
                            }
                            else
                            {
                                // Same three-path coloring, applied to the way1 shapes used for
                                // any direction other than 1.
                                Wave_3color_path1_c1_way1.Fill = new SolidColorBrush(Color.FromArgb(alpha, main_window.Array_MultiColorValue[0][0], main_window.Array_MultiColorValue[0][1], main_window.Array_MultiColorValue[0][2]));
                                Wave_3color_path1_c2_way1.Fill = new SolidColorBrush(Color.FromArgb(alpha, main_window.Array_MultiColorValue[1][0], main_window.Array_MultiColorValue[1][1], main_window.Array_MultiColorValue[1][2]));
                                Wave_3color_path1_c3_way1.Fill = new SolidColorBrush(Color.FromArgb(alpha, main_window.Array_MultiColorValue[2][0], main_window.Array_MultiColorValue[2][1], main_window.Array_MultiColorValue[2][2]));

                                Wave_3color_path2_c1_way1.Fill = new SolidColorBrush(Color.FromArgb(alpha, main_window.Array_MultiColorValue[0][0], main_window.Array_MultiColorValue[0][1], main_window.Array_MultiColorValue[0][2]));
                                Wave_3color_path2_c2_way1.Fill = new SolidColorBrush(Color.FromArgb(alpha, main_window.Array_MultiColorValue[1][0], main_window.Array_MultiColorValue[1][1], main_window.Array_MultiColorValue[1][2]));
                                Wave_3color_path2_c3_way1.Fill = new SolidColorBrush(Color.FromArgb(alpha, main_window.Array_MultiColorValue[2][0], main_window.Array_MultiColorValue[2][1], main_window.Array_MultiColorValue[2][2]));

                                Wave_3color_path3_c1_way1.Fill = new SolidColorBrush(Color.FromArgb(alpha, main_window.Array_MultiColorValue[0][0], main_window.Array_MultiColorValue[0][1], main_window.Array_MultiColorValue[0][2]));
                                Wave_3color_path3_c2_way1.Fill = new SolidColorBrush(Color.FromArgb(alpha, main_window.Array_MultiColorValue[1][0], main_window.Array_MultiColorValue[1][1], main_window.Array_MultiColorValue[1][2]));
                                Wave_3color_path3_c3_way1.Fill = new SolidColorBrush(Color.FromArgb(alpha, main_window.Array_MultiColorValue[2][0], main_window.Array_MultiColorValue[2][1], main_window.Array_MultiColorValue[2][2]));

                                Array_Storyboard[0] = this.TryFindResource("Wave_3color_way1") as Storyboard;
                            }

                            if (Array_Storyboard[0] != null)
                            {
                                Array_Storyboard[0].Begin();
                            }
                        }

                        // Shown in both rainbow and color modes, after the storyboard has been
                        // started.
                        Animation.Visibility = Visibility.Visible;
                    }
                    break;

                case 2: //ColorCycle
                    {
                        if (true == bRainbowMode)
                        {
                            // Rainbow cycling sets no fills; the storyboard supplies its own
                            // colors.
                            Array_Storyboard[0] = this.TryFindResource("ColorCycle_Rainbow") as Storyboard;

                            if (Array_Storyboard[0] != null)
                            {
                                Array_Storyboard[0].Begin();
                            }
                        }
                        else if (false == bRainbowMode)
                        {
                            // Color mode takes its three colors from the multi-color table, not
                            // from In_ColorValue, which here only decides alpha.
                            ColorCycle_3color_c1.Fill = new SolidColorBrush(Color.FromArgb(alpha, main_window.Array_MultiColorValue[0][0], main_window.Array_MultiColorValue[0][1], main_window.Array_MultiColorValue[0][2]));
                            ColorCycle_3color_c2.Fill = new SolidColorBrush(Color.FromArgb(alpha, main_window.Array_MultiColorValue[1][0], main_window.Array_MultiColorValue[1][1], main_window.Array_MultiColorValue[1][2]));
                            ColorCycle_3color_c3.Fill = new SolidColorBrush(Color.FromArgb(alpha, main_window.Array_MultiColorValue[2][0], main_window.Array_MultiColorValue[2][1], main_window.Array_MultiColorValue[2][2]));

                            Array_Storyboard[0] = this.TryFindResource("ColorCycle_3color") as Storyboard;

                            if (Array_Storyboard[0] != null)
                            {
                                Array_Storyboard[0].Begin();
                            }
                        }
                        Animation.Visibility = Visibility.Visible;
                    }
                    break;

                case 3: //Flowing
                    {
                        if (true == bRainbowMode)
                        {
                            // The rainbow variant of Flowing needs no fills.
                            Array_Storyboard[0] = this.TryFindResource("Flowing_Rainbow") as Storyboard;
                            
                            if (Array_Storyboard[0] != null)
                            {
                                Array_Storyboard[0].Begin();
                            }
                        }
                        else if (false == bRainbowMode)
                        {
                            // Flowing paints the single caller color on all three paths, so one
                            // RGB triple drives the whole animation.
                            Flowing_1color_path1.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Flowing_1color_path2.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Flowing_1color_path3.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                            Array_Storyboard[0] = this.TryFindResource("Flowing_1color") as Storyboard;

                            if (Array_Storyboard[0] != null)
                            {
                                Array_Storyboard[0].Begin();
                            }
                        }

                        Animation.Visibility = Visibility.Visible;
                    }
                    break;

                case 4: //Whirling
                    {
                        if (true == bRainbowMode)
                        {
                            // The rainbow variant of Whirling needs no fills.
                            Array_Storyboard[0] = this.TryFindResource("Whirling_Rainbow") as Storyboard;
                            
                            if (Array_Storyboard[0] != null)
                            {
                                Array_Storyboard[0].Begin();
                            }
                        }
                        else if (false == bRainbowMode)
                        {
                            // Whirling colors a single shape with the caller's RGB.
                            Whirling_1color.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Array_Storyboard[0] = this.TryFindResource("Whirling_1color") as Storyboard;

                            if (Array_Storyboard[0] != null)
                            {
                                Array_Storyboard[0].Begin();
                            }
                        }

                        Animation.Visibility = Visibility.Visible;
                    }
                    break;

                case 5: //Lightning
                    // Lightning sets no fills and ignores bRainbowMode. The key Lighting must
                    // match the resource key exactly, or the null check skips the start.
                    Array_Storyboard[0] = this.TryFindResource("Lighting") as Storyboard;
                    
                    if (Array_Storyboard[0] != null)
                    {
                        Array_Storyboard[0].Begin();
                    }

                    Animation.Visibility = Visibility.Visible;
                    break;

                case 6: //FadeIn
                    // FadeIn ignores bRainbowMode and uses only the first two multi-color entries,
                    // so a two-entry table is enough here.
                    Fade_in_2color_c1.Fill = new SolidColorBrush(Color.FromArgb(alpha, main_window.Array_MultiColorValue[0][0], main_window.Array_MultiColorValue[0][1], main_window.Array_MultiColorValue[0][2]));
                    Fade_in_2color_c2.Fill = new SolidColorBrush(Color.FromArgb(alpha, main_window.Array_MultiColorValue[1][0], main_window.Array_MultiColorValue[1][1], main_window.Array_MultiColorValue[1][2]));

                    Array_Storyboard[0] = this.TryFindResource("Fade_in_2color") as Storyboard;

                    if (Array_Storyboard[0] != null)
                    {
                        Array_Storyboard[0].Begin();
                    }

                    Animation.Visibility = Visibility.Visible;
                    break;

                case 7: //Breathing
                    // Breathing follows the FadeIn pattern: the first two multi-color entries go
                    // to its two shapes, with no rainbow variant.
                    Breath_2color_c1.Fill = new SolidColorBrush(Color.FromArgb(alpha, main_window.Array_MultiColorValue[0][0], main_window.Array_MultiColorValue[0][1], main_window.Array_MultiColorValue[0][2]));
                    Breath_2color_c2.Fill = new SolidColorBrush(Color.FromArgb(alpha, main_window.Array_MultiColorValue[1][0], main_window.Array_MultiColorValue[1][1], main_window.Array_MultiColorValue[1][2]));

                    Array_Storyboard[0] = this.TryFindResource("Breath_2color") as Storyboard;

                    if (Array_Storyboard[0] != null)
                    {
                        Array_Storyboard[0].Begin();
                    }

                    Animation.Visibility = Visibility.Visible;
                    break;

                case 8: //Flashing
                    // Flashing uses the caller's single color and has no rainbow variant.
                    Flashing.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));	
                    Array_Storyboard[0] = this.TryFindResource("Flashing_1color") as Storyboard;  //20210408 修改

                    if (Array_Storyboard[0] != null)
                    {
                        Array_Storyboard[0].Begin();
                    }

                    Animation.Visibility = Visibility.Visible;
                    break;

                case 9: //Doubleflashing
                    // Double flashing uses the caller's single color on one shape, like Flashing.
                    DoubleFlashing.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Array_Storyboard[0] = this.TryFindResource("DoubleFlashing_1color") as Storyboard;

                    if (Array_Storyboard[0] != null)
                    {
                        Array_Storyboard[0].Begin();
                    }

                    Animation.Visibility = Visibility.Visible;
                    break;
                
                case 10: //Steady
                    // The only style that shows the caller's color without an animation; the
                    // Animation layer stays hidden from the reset above.
                    Steady.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    break;

                case 11:
                    // White still takes its alpha from the caller's color. For example,
                    // In_ColorValue {0,0,0} gives ARGB 0,255,255,255, which is invisible, while
                    // any nonzero byte gives opaque white.
                    Steady.Fill = new SolidColorBrush(Color.FromArgb(alpha, 255, 255, 255));  //Default white
                    break;

                // Off relies entirely on the reset above: storyboards stopped, Animation hidden
                // and Steady transparent, so only the background picture remains.
                case 0: //Off
                    break;
            }
        }
    }
	
}
