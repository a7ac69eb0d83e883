/*
 * Shows a lighting-effect preview over a background picture: the constructor loads that picture
 * from disk, and SetStyleEffect switches the preview to a chosen style. Each SetStyleEffect call
 * stops the storyboard held from the previous call, hides the Animation layer and clears the
 * Steady fill. It then paints the shapes the chosen style uses and starts a storyboard found by
 * name in the control's resources. Colours come either from the In_ColorValue argument or from
 * MainData.main_window.Array_MultiColorValue, depending on the style. The single storyboard slot
 * is the only state shared between calls, which is why every call begins by stopping it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using System.IO;

namespace UC_Mystic_Light.Animation_VGA
{
    /// <summary>
    /// Interaction logic for UC_Panel_4000_AD103_GAMING_TRIO_W_MS21
    /// </summary>
    public partial class UC_Panel_4000_AD103_GAMING_TRIO_W_MS21 : UserControl
    {
        /// <summary>
        /// Holds the storyboard started by the last SetStyleEffect call, so the next call can stop
        /// it before starting another; only index 0 is ever assigned. It stays null when a resource
        /// lookup fails, and the stop loop skips null slots.
        /// </summary>
        Storyboard[] Array_Storyboard = new Storyboard[1];

        /// <summary>
        /// Entries 1 to 11 follow the same order as the case labels in SetStyleEffect, from wave at
        /// 1 to double flashing at 11; entry 0 matches the off state that falls to the default
        /// case.
        /// </summary>
        string[] ItemStylesName = new string[13] { "Animation_Off", "Animations_Wave", "Animations_Streaming", "Animations_ColorCycle"
                                                        , "Animations_Flowing", "Animations_Whirling", "Animations_Lightning"
                                                        , "Animations_FadeIn", "Animations_Patrolling", "Animation_Breathing"
                                                        , "Animation_Flashing", "Animation_Doubleflashing", "Animation_NoAnimation" };

        public UC_Panel_4000_AD103_GAMING_TRIO_W_MS21()
        {
            InitializeComponent();

            try
            {
                // BeginInit and EndInit bracket the property settings, so the cache option and
                // source take effect together when EndInit runs.
                BitmapImage bi = new BitmapImage();
                bi.BeginInit();
                // OnLoad makes the decoder read the whole file during EndInit, so the file is not
                // held open afterward and read or decode errors surface inside this try block.
                bi.CacheOption = BitmapCacheOption.OnLoad;
                // The subfolder is appended to the Program Files (x86) path by string
                // concatenation, then Path.Combine adds the file name; the result is an absolute
                // path, which the Uri constructor needs.
                bi.UriSource = new Uri(System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + @"\Fabrikam\Fabrikam Center\Mystic Light\Images\MiddleZone\Style_Button_VGA", "RTX-4080-GAMING-TRIO-WHITE.png"));
                bi.EndInit();
                bg.Source = bi;
            }
            catch (Exception ex)
            {
                // A missing or unreadable image is only logged: bg keeps no picture and
                // construction still completes, so the control works without its background.
                MainData.LogMessage.WriteErrLog(ex.ToString());
            }
        }

        /// <summary>
        /// In_ColorValue is read as red, green, blue at indexes 0 to 2 before the style switch, so
        /// it needs at least three bytes even for styles that take their colours elsewhere, and a
        /// null array throws. bRainbowMode only matters for wave, colour cycle, flowing and
        /// whirling.
        /// </summary>
        public void SetStyleEffect(bool In_AllArea, int In_Area, int In_StyleIndex, byte[] In_ColorValue, bool bRainbowMode = false)
        {
            // Only area 1 or an all-areas request changes this preview; for example In_AllArea
            // false with In_Area 2 returns at once and leaves the current animation running.
            if (!In_AllArea && In_Area != 1)
                return;

            // Stopping first matters because the slot is overwritten below; without this the old
            // storyboard would keep animating shapes while a new one starts.
            for (int i = 0; i < Array_Storyboard.Length; i++)
            {
                if (Array_Storyboard[i] != null)
                {
                    Array_Storyboard[i].Stop();
                }
            }

            // Each animated case makes the layer visible again at its end, while steady and the
            // default case leave it hidden.
            Animation.Visibility = Visibility.Hidden;

            // Alpha 0 makes the Steady shape invisible, so it only shows a colour when case 12
            // repaints it.
            Steady.Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));

            byte bPathOpacity = 0xff;

            // A pure black argument is drawn as fully transparent, and this alpha also applies to
            // the multi-colour fills below; for example {0,0,0} gives 0x00, while {0,0,1} keeps
            // 0xff.
            if (In_ColorValue[0] == 0 && In_ColorValue[1] == 0 && In_ColorValue[2] == 0)
            {
                bPathOpacity = 0x00;
            }

            switch (In_StyleIndex)
            {
                case 1://"Wave":
                    {
                        // The direction lookup runs before CurrentDirection is read in both
                        // branches below.
                        MainData.GetRegKey("LED", "VGA DIRECTION");

                        if (bRainbowMode.Equals(true))
                        {
                            // CurrentDirection equal to 1 selects the way2 storyboards; any other
                            // value selects way1.
                            if (MainData.main_window.CurrentDirection.Equals(1))
                            {
                                Array_Storyboard[0] = this.TryFindResource("Wave_Rainbow_way2") as Storyboard;
                                if (Array_Storyboard[0] != null) Array_Storyboard[0].Begin();

                            }
                            else
                            {
                                Array_Storyboard[0] = this.TryFindResource("Wave_Rainbow_way1") as Storyboard;
                                if (Array_Storyboard[0] != null) Array_Storyboard[0].Begin();

                            }
                        }
                        else if (bRainbowMode.Equals(false))
                        {
                            if (MainData.main_window.CurrentDirection.Equals(1))
                            {
                                // Each of the three paths gets colour entries 0, 1 and 2 in the
                                // same c1 to c3 order, so Array_MultiColorValue needs at least
                                // three entries of at least three bytes each.
                                Wave_3color_path1_c1_way2.Fill = new SolidColorBrush(Color.FromArgb(bPathOpacity, MainData.main_window.Array_MultiColorValue[0][0], MainData.main_window.Array_MultiColorValue[0][1], MainData.main_window.Array_MultiColorValue[0][2]));
                                Wave_3color_path1_c2_way2.Fill = new SolidColorBrush(Color.FromArgb(bPathOpacity, MainData.main_window.Array_MultiColorValue[1][0], MainData.main_window.Array_MultiColorValue[1][1], MainData.main_window.Array_MultiColorValue[1][2]));
                                Wave_3color_path1_c3_way2.Fill = new SolidColorBrush(Color.FromArgb(bPathOpacity, MainData.main_window.Array_MultiColorValue[2][0], MainData.main_window.Array_MultiColorValue[2][1], MainData.main_window.Array_MultiColorValue[2][2]));

                                Wave_3color_path2_c1_way2.Fill = new SolidColorBrush(Color.FromArgb(bPathOpacity, MainData.main_window.Array_MultiColorValue[0][0], MainData.main_window.Array_MultiColorValue[0][1], MainData.main_window.Array_MultiColorValue[0][2]));
                                Wave_3color_path2_c2_way2.Fill = new SolidColorBrush(Color.FromArgb(bPathOpacity, MainData.main_window.Array_MultiColorValue[1][0], MainData.main_window.Array_MultiColorValue[1][1], MainData.main_window.Array_MultiColorValue[1][2]));
                                Wave_3color_path2_c3_way2.Fill = new SolidColorBrush(Color.FromArgb(bPathOpacity, MainData.main_window.Array_MultiColorValue[2][0], MainData.main_window.Array_MultiColorValue[2][1], MainData.main_window.Array_MultiColorValue[2][2]));

                                Wave_3color_path3_c1_way2.Fill = new SolidColorBrush(Color.FromArgb(bPathOpacity, MainData.main_window.Array_MultiColorValue[0][0], MainData.main_window.Array_MultiColorValue[0][1], MainData.main_window.Array_MultiColorValue[0][2]));
                                Wave_3color_path3_c2_way2.Fill = new SolidColorBrush(Color.FromArgb(bPathOpacity, MainData.main_window.Array_MultiColorValue[1][0], MainData.main_window.Array_MultiColorValue[1][1], MainData.main_window.Array_MultiColorValue[1][2]));
                                Wave_3color_path3_c3_way2.Fill = new SolidColorBrush(Color.FromArgb(bPathOpacity, MainData.main_window.Array_MultiColorValue[2][0], MainData.main_window.Array_MultiColorValue[2][1], MainData.main_window.Array_MultiColorValue[2][2]));

                                // The storyboard is expected to animate the shapes just painted;
                                // if the resource is missing, the slot becomes null and the shapes
                                // stay static.
                                Array_Storyboard[0] = this.TryFindResource("Wave_3color_way2") as Storyboard;
                                if (Array_Storyboard[0] != null) Array_Storyboard[0].Begin();
                            }
                            else
                            {
                                // Same fills as the way2 branch, applied to the way1 shapes that
                                // the way1 storyboard animates.
                                Wave_3color_path1_c1_way1.Fill = new SolidColorBrush(Color.FromArgb(bPathOpacity, MainData.main_window.Array_MultiColorValue[0][0], MainData.main_window.Array_MultiColorValue[0][1], MainData.main_window.Array_MultiColorValue[0][2]));
                                Wave_3color_path1_c2_way1.Fill = new SolidColorBrush(Color.FromArgb(bPathOpacity, MainData.main_window.Array_MultiColorValue[1][0], MainData.main_window.Array_MultiColorValue[1][1], MainData.main_window.Array_MultiColorValue[1][2]));
                                Wave_3color_path1_c3_way1.Fill = new SolidColorBrush(Color.FromArgb(bPathOpacity, MainData.main_window.Array_MultiColorValue[2][0], MainData.main_window.Array_MultiColorValue[2][1], MainData.main_window.Array_MultiColorValue[2][2]));

                                Wave_3color_path2_c1_way1.Fill = new SolidColorBrush(Color.FromArgb(bPathOpacity, MainData.main_window.Array_MultiColorValue[0][0], MainData.main_window.Array_MultiColorValue[0][1], MainData.main_window.Array_MultiColorValue[0][2]));
                                Wave_3color_path2_c2_way1.Fill = new SolidColorBrush(Color.FromArgb(bPathOpacity, MainData.main_window.Array_MultiColorValue[1][0], MainData.main_window.Array_MultiColorValue[1][1], MainData.main_window.Array_MultiColorValue[1][2]));
                                Wave_3color_path2_c3_way1.Fill = new SolidColorBrush(Color.FromArgb(bPathOpacity, MainData.main_window.Array_MultiColorValue[2][0], MainData.main_window.Array_MultiColorValue[2][1], MainData.main_window.Array_MultiColorValue[2][2]));

                                Wave_3color_path3_c1_way1.Fill = new SolidColorBrush(Color.FromArgb(bPathOpacity, MainData.main_window.Array_MultiColorValue[0][0], MainData.main_window.Array_MultiColorValue[0][1], MainData.main_window.Array_MultiColorValue[0][2]));
                                Wave_3color_path3_c2_way1.Fill = new SolidColorBrush(Color.FromArgb(bPathOpacity, MainData.main_window.Array_MultiColorValue[1][0], MainData.main_window.Array_MultiColorValue[1][1], MainData.main_window.Array_MultiColorValue[1][2]));
                                Wave_3color_path3_c3_way1.Fill = new SolidColorBrush(Color.FromArgb(bPathOpacity, MainData.main_window.Array_MultiColorValue[2][0], MainData.main_window.Array_MultiColorValue[2][1], MainData.main_window.Array_MultiColorValue[2][2]));

                                Array_Storyboard[0] = this.TryFindResource("Wave_3color_way1") as Storyboard;
                                if (Array_Storyboard[0] != null) Array_Storyboard[0].Begin();
                            }
                        }

                        // The layer is shown even when the storyboard lookup returned null.
                        Animation.Visibility = Visibility.Visible;
                    }
                    break;
                case 2://"Streaming":
                    {
                        // Streaming sets no colours, so its look comes entirely from the
                        // storyboard resource.
                        Array_Storyboard[0] = this.TryFindResource("Streaming") as Storyboard;
                        if (Array_Storyboard[0] != null) Array_Storyboard[0].Begin();

                        Animation.Visibility = Visibility.Visible;
                    }
                    break;
                case 3://"Color Cycle":
                    {
                        if (bRainbowMode.Equals(true))
                        {
                            Array_Storyboard[0] = this.TryFindResource("ColorCycle_Rainbow") as Storyboard;
                            if (Array_Storyboard[0] != null) Array_Storyboard[0].Begin();
                        }
                        else
                        {
                            // Three colours come from the shared multi-colour entries 0 to 2, not
                            // from In_ColorValue.
                            ColorCycle_3color_c1.Fill = new SolidColorBrush(Color.FromArgb(bPathOpacity, MainData.main_window.Array_MultiColorValue[0][0], MainData.main_window.Array_MultiColorValue[0][1], MainData.main_window.Array_MultiColorValue[0][2]));
                            ColorCycle_3color_c2.Fill = new SolidColorBrush(Color.FromArgb(bPathOpacity, MainData.main_window.Array_MultiColorValue[1][0], MainData.main_window.Array_MultiColorValue[1][1], MainData.main_window.Array_MultiColorValue[1][2]));
                            ColorCycle_3color_c3.Fill = new SolidColorBrush(Color.FromArgb(bPathOpacity, MainData.main_window.Array_MultiColorValue[2][0], MainData.main_window.Array_MultiColorValue[2][1], MainData.main_window.Array_MultiColorValue[2][2]));

                            Array_Storyboard[0] = this.TryFindResource("ColorCycle_3color") as Storyboard;
                            if (Array_Storyboard[0] != null) Array_Storyboard[0].Begin();
                        }

                        Animation.Visibility = Visibility.Visible;
                    }
                    break;
                case 4://"Flowing":
                    {
                        if (bRainbowMode.Equals(true))
                        {
                            Array_Storyboard[0] = this.TryFindResource("Flowing_Rainbow") as Storyboard;
                            if (Array_Storyboard[0] != null) Array_Storyboard[0].Begin();
                        }
                        else
                        {
                            // The single argument colour fills all three paths, so they differ
                            // only by how the storyboard animates them.
                            Flowing_1color_path1.Fill = new SolidColorBrush(Color.FromArgb(bPathOpacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Flowing_1color_path2.Fill = new SolidColorBrush(Color.FromArgb(bPathOpacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Flowing_1color_path3.Fill = new SolidColorBrush(Color.FromArgb(bPathOpacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                            Array_Storyboard[0] = this.TryFindResource("Flowing_1color") as Storyboard;
                            if (Array_Storyboard[0] != null) Array_Storyboard[0].Begin();
                        }

                        Animation.Visibility = Visibility.Visible;
                    }
                    break;
                case 5://"Whirling":
                    {
                        if (bRainbowMode.Equals(true))
                        {
                            Array_Storyboard[0] = this.TryFindResource("Whirling_Rainbow") as Storyboard;
                            if (Array_Storyboard[0] != null) Array_Storyboard[0].Begin();
                        }
                        else
                        {
                            // Whirling uses the same single-colour scheme on two paths.
                            Whirling_1color_path1.Fill = new SolidColorBrush(Color.FromArgb(bPathOpacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Whirling_1color_path2.Fill = new SolidColorBrush(Color.FromArgb(bPathOpacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                            Array_Storyboard[0] = this.TryFindResource("Whirling_1color") as Storyboard;
                            if (Array_Storyboard[0] != null) Array_Storyboard[0].Begin();
                        }

                        Animation.Visibility = Visibility.Visible;
                    }
                    break;
                case 6://"Lighting":
                    {
                        // As with streaming, no colour is set and rainbow mode makes no difference
                        // here.
                        Array_Storyboard[0] = this.TryFindResource("Lighting") as Storyboard; //lighting Rainbow
                        if (Array_Storyboard[0] != null) Array_Storyboard[0].Begin();

                        Animation.Visibility = Visibility.Visible;
                    }
                    break;
                case 7://"Fade in":
                    {
                        // Fade in uses multi-colour entries 0 and 1, so at least two entries of
                        // three bytes are needed; rainbow mode is ignored.
                        Fade_in_2color_c1.Fill = new SolidColorBrush(Color.FromArgb(bPathOpacity, MainData.main_window.Array_MultiColorValue[0][0], MainData.main_window.Array_MultiColorValue[0][1], MainData.main_window.Array_MultiColorValue[0][2]));
                        Fade_in_2color_c2.Fill = new SolidColorBrush(Color.FromArgb(bPathOpacity, MainData.main_window.Array_MultiColorValue[1][0], MainData.main_window.Array_MultiColorValue[1][1], MainData.main_window.Array_MultiColorValue[1][2]));

                        Array_Storyboard[0] = this.TryFindResource("Fade_in_2color") as Storyboard;
                        if (Array_Storyboard[0] != null) Array_Storyboard[0].Begin();

                        Animation.Visibility = Visibility.Visible;
                    }
                    break;
                case 8://"Patrolling":
                    {
                        // Patrolling always uses the argument colour, with no rainbow variant.
                        Patrolling_1color_path1.Fill = new SolidColorBrush(Color.FromArgb(bPathOpacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Patrolling_1color_path2.Fill = new SolidColorBrush(Color.FromArgb(bPathOpacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Patrolling_1color_path3.Fill = new SolidColorBrush(Color.FromArgb(bPathOpacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                        Array_Storyboard[0] = this.TryFindResource("Patrolling_1color") as Storyboard;
                        if (Array_Storyboard[0] != null) Array_Storyboard[0].Begin();

                        Animation.Visibility = Visibility.Visible;
                    }
                    break;
                case 9://"Breathing":
                    {
                        // Breathing takes its two colours from multi-colour entries 0 and 1, as
                        // fade in does.
                        Breath_2color_c1.Fill = new SolidColorBrush(Color.FromArgb(bPathOpacity, MainData.main_window.Array_MultiColorValue[0][0], MainData.main_window.Array_MultiColorValue[0][1], MainData.main_window.Array_MultiColorValue[0][2]));
                        Breath_2color_c2.Fill = new SolidColorBrush(Color.FromArgb(bPathOpacity, MainData.main_window.Array_MultiColorValue[1][0], MainData.main_window.Array_MultiColorValue[1][1], MainData.main_window.Array_MultiColorValue[1][2]));

                        Array_Storyboard[0] = this.TryFindResource("Breath_2color") as Storyboard;
                        if (Array_Storyboard[0] != null) Array_Storyboard[0].Begin();

                        Animation.Visibility = Visibility.Visible;
                    }
                    break;
                case 10://"Flashing":
                    {
                        // Flashing and double flashing each colour one shape with the argument
                        // colour before starting their storyboard.
                        Flashing.Fill = new SolidColorBrush(Color.FromArgb(bPathOpacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                        Array_Storyboard[0] = this.TryFindResource("Flashing_1color") as Storyboard;
                        if (Array_Storyboard[0] != null) Array_Storyboard[0].Begin();

                        Animation.Visibility = Visibility.Visible;
                    }
                    break;
                case 11://"Double Flashing":
                    {
                        DoubleFlashing.Fill = new SolidColorBrush(Color.FromArgb(bPathOpacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                        Array_Storyboard[0] = this.TryFindResource("DoubleFlashing_1color") as Storyboard;
                        if (Array_Storyboard[0] != null) Array_Storyboard[0].Begin();

                        Animation.Visibility = Visibility.Visible;
                    }
                    break;
                // Steady starts no storyboard and leaves the Animation layer hidden, so only this
                // fill shows; a black argument makes it transparent through bPathOpacity.
                case 12://"Steady":   
                        Steady.Fill = new SolidColorBrush(Color.FromArgb(bPathOpacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        break;
                // Style 0 and any out-of-range index land here, leaving the preview stopped,
                // hidden and cleared by the steps above the switch.
                default:
                    break;
            }
        }
    }
}
