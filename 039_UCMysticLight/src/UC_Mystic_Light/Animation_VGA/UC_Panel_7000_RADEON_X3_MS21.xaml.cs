/*
 * Drives a card-shaped preview panel that shows one lighting style at a time. It loads a
 * background picture from a file under Program Files (x86) and animates named shapes from the XAML
 * with storyboard resources. The constructor loads the picture once. Each SetStyleEffect call
 * stops the one storyboard the panel holds, resets the shapes, colours the shapes the chosen style
 * uses, then starts that style's storyboard. Colours come from the caller's byte array or from the
 * main window's shared multi-colour table, and the wave direction comes from the main window's
 * CurrentDirection.
 */
namespace UC_Mystic_Light.Animation_VGA
{
    using System;
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Markup;
    using System.Windows.Media;
    using System.Windows.Media.Animation;
    using System.Windows.Media.Imaging;
    using System.Windows.Shapes;

    public partial class UC_Panel_7000_RADEON_X3_MS21 : UserControl {
        /// <summary>
        /// Holds the storyboard currently running. It has one slot, and every style writes to index
        /// 0, so the next SetStyleEffect call can stop it before starting another.
        /// </summary>
        private Storyboard[] Array_Storyboard = new Storyboard[1];
        /// <summary>
        /// The names sit in the same order as the style indexes that SetStyleEffect switches on:
        /// position 1 is the wave, 11 the double flash and 12 the static colour. Position 0 matches
        /// the index that leaves the panel blank.
        /// </summary>
        private string[] ItemStylesName = new string[] { "Animation_Off", "Animations_Wave", "Animations_Streaming", "Animations_ColorCycle", "Animations_Flowing", "Animations_Whirling", "Animations_Lightning", "Animations_FadeIn", "Animations_Patrolling", "Animation_Breathing", "Animation_Flashing", "Animation_Doubleflashing", "Animation_NoAnimation" };

        /// <summary>
        /// Builds the XAML tree first, so `bg` exists before the background picture is assigned to
        /// it.
        /// </summary>
        public UC_Panel_7000_RADEON_X3_MS21()
        {
            this.InitializeComponent();
            try
            {
                BitmapImage image1 = new BitmapImage();
                image1.BeginInit();
                // With OnLoad, the whole file is decoded into memory at EndInit, so the image file
                // is not kept open afterwards.
                image1.CacheOption = BitmapCacheOption.OnLoad;
                // The folder path is concatenated with a backslash before Path.Combine adds the
                // file name. The base comes from the 32-bit Program Files folder, whatever the
                // process bitness.
                image1.UriSource = new Uri(System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + @"\ExampleVendor\ExampleVendor Suite\Mystic Light\Images\MiddleZone\Style_Button_VGA", "AMD 7000 RADEON_X3_MS21.png"));
                image1.EndInit();
                this.bg.Source = image1;
            }
            catch (Exception exception1)
            {
                // A missing or unreadable picture is logged and swallowed, so the control still
                // builds, just without a background image.
                MainData.LogMessage.WriteErrLog(exception1.ToString());
            }
        }

        /// <summary>
        /// Does nothing unless `In_AllArea` is true or `In_Area` is 1. `In_ColorValue` must hold at
        /// least three bytes (red, green, blue), because indexes 0 to 2 are read before the switch
        /// for every style. Multi-colour styles read `MainData.main_window.Array_MultiColorValue`
        /// instead, which needs at least three rows of three bytes for styles 1 and 3 and two rows
        /// for styles 7 and 9.
        /// </summary>
        public void SetStyleEffect(bool In_AllArea, int In_Area, int In_StyleIndex, byte[] In_ColorValue, bool bRainbowMode = false)
        {
            if (In_AllArea || (In_Area == 1))
            {
                // The previous animation is stopped before slot 0 is overwritten. Without this the
                // old storyboard would keep playing underneath the new one, because nothing else
                // keeps a reference to stop it.
                for (int num1 = 0; num1 < this.Array_Storyboard.Length; num1++)
                {
                    if (this.Array_Storyboard[num1] != null)
                    {
                        this.Array_Storyboard[num1].Stop();
                    }
                }
                // Clears the static colour so that moving from style 12 to an animated style does
                // not leave the old solid fill visible.
                this.Steady.Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                // Alpha for every brush built below, 255 by default. A pure black input such as
                // {0, 0, 0} drops it to 0, so every shape becomes fully transparent. This includes
                // shapes coloured from the multi-colour table, even when those colours are not
                // black. Any non-zero channel, for example {0, 0, 1}, keeps full opacity.
                byte num2 = 0xff;
                if ((In_ColorValue[0] == 0) && ((In_ColorValue[1] == 0) && (In_ColorValue[2] == 0)))
                {
                    num2 = 0;
                }
                // Hidden by default. Each animated case sets it visible again, while style 12 and
                // any index without a case leave it hidden. Index 0 or 13 therefore leaves the
                // panel with a transparent static layer and no animation, which looks blank.
                this.Animation.Visibility = Visibility.Hidden;
                switch (In_StyleIndex)
                {
                    // Static colour: only the steady layer is painted, and no storyboard is
                    // started, so slot 0 keeps the stopped storyboard from the last animated
                    // style.
                    case 12:
                        this.Steady.Fill = new SolidColorBrush(Color.FromArgb(num2, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        break;

                    case 1:
                    {
                        // The value this call returns is discarded. The branch below reads the
                        // direction from the main window's CurrentDirection instead.
                        MainData.GetRegKey("LED", "VGA DIRECTION");
                        // The rainbow variants need no fills, because their colours come from the
                        // storyboard resources themselves.
                        if (bRainbowMode.Equals(true))
                        {
                            // A direction of 1 selects the "way2" shapes and storyboard, and any
                            // other value selects "way1". Each direction has its own set of nine
                            // shapes, so only that set is recoloured.
                            if (!MainData.main_window.CurrentDirection.Equals(1))
                            {
                                this.Array_Storyboard[0] = base.TryFindResource("Wave_Rainbow_way1") as Storyboard;
                                if (this.Array_Storyboard[0] != null)
                                {
                                    this.Array_Storyboard[0].Begin();
                                }
                            }
                            else
                            {
                                this.Array_Storyboard[0] = base.TryFindResource("Wave_Rainbow_way2") as Storyboard;
                                if (this.Array_Storyboard[0] != null)
                                {
                                    this.Array_Storyboard[0].Begin();
                                }
                            }
                        }
                        else if (bRainbowMode.Equals(false))
                        {
                            // In this branch bRainbowMode is always false, since the earlier test
                            // took every true case.
                            if (!MainData.main_window.CurrentDirection.Equals(1))
                            {
                                // Each of the three paths gets the same three colours in order: c1
                                // from table row 0, c2 from row 1, c3 from row 2. Row 0 = {255, 0,
                                // 0} with num2 = 255 gives c1 an opaque red on every path.
                                this.Wave_3color_path1_c1_way1.Fill = new SolidColorBrush(Color.FromArgb(num2, MainData.main_window.Array_MultiColorValue[0][0], MainData.main_window.Array_MultiColorValue[0][1], MainData.main_window.Array_MultiColorValue[0][2]));
                                this.Wave_3color_path1_c2_way1.Fill = new SolidColorBrush(Color.FromArgb(num2, MainData.main_window.Array_MultiColorValue[1][0], MainData.main_window.Array_MultiColorValue[1][1], MainData.main_window.Array_MultiColorValue[1][2]));
                                this.Wave_3color_path1_c3_way1.Fill = new SolidColorBrush(Color.FromArgb(num2, MainData.main_window.Array_MultiColorValue[2][0], MainData.main_window.Array_MultiColorValue[2][1], MainData.main_window.Array_MultiColorValue[2][2]));
                                this.Wave_3color_path2_c1_way1.Fill = new SolidColorBrush(Color.FromArgb(num2, MainData.main_window.Array_MultiColorValue[0][0], MainData.main_window.Array_MultiColorValue[0][1], MainData.main_window.Array_MultiColorValue[0][2]));
                                this.Wave_3color_path2_c2_way1.Fill = new SolidColorBrush(Color.FromArgb(num2, MainData.main_window.Array_MultiColorValue[1][0], MainData.main_window.Array_MultiColorValue[1][1], MainData.main_window.Array_MultiColorValue[1][2]));
                                this.Wave_3color_path2_c3_way1.Fill = new SolidColorBrush(Color.FromArgb(num2, MainData.main_window.Array_MultiColorValue[2][0], MainData.main_window.Array_MultiColorValue[2][1], MainData.main_window.Array_MultiColorValue[2][2]));
                                this.Wave_3color_path3_c1_way1.Fill = new SolidColorBrush(Color.FromArgb(num2, MainData.main_window.Array_MultiColorValue[0][0], MainData.main_window.Array_MultiColorValue[0][1], MainData.main_window.Array_MultiColorValue[0][2]));
                                this.Wave_3color_path3_c2_way1.Fill = new SolidColorBrush(Color.FromArgb(num2, MainData.main_window.Array_MultiColorValue[1][0], MainData.main_window.Array_MultiColorValue[1][1], MainData.main_window.Array_MultiColorValue[1][2]));
                                this.Wave_3color_path3_c3_way1.Fill = new SolidColorBrush(Color.FromArgb(num2, MainData.main_window.Array_MultiColorValue[2][0], MainData.main_window.Array_MultiColorValue[2][1], MainData.main_window.Array_MultiColorValue[2][2]));
                                // TryFindResource searches this control's resources and those
                                // above it, and returns null instead of throwing when the key is
                                // missing. The null check then skips Begin, but Animation is still
                                // made visible after the branch.
                                this.Array_Storyboard[0] = base.TryFindResource("Wave_3color_way1") as Storyboard;
                                if (this.Array_Storyboard[0] != null)
                                {
                                    this.Array_Storyboard[0].Begin();
                                }
                            }
                            else
                            {
                                // Same mapping as the way1 block, applied to the way2 shapes. An
                                // edit to the colour rows must be made in both blocks to keep the
                                // two directions alike.
                                this.Wave_3color_path1_c1_way2.Fill = new SolidColorBrush(Color.FromArgb(num2, MainData.main_window.Array_MultiColorValue[0][0], MainData.main_window.Array_MultiColorValue[0][1], MainData.main_window.Array_MultiColorValue[0][2]));
                                this.Wave_3color_path1_c2_way2.Fill = new SolidColorBrush(Color.FromArgb(num2, MainData.main_window.Array_MultiColorValue[1][0], MainData.main_window.Array_MultiColorValue[1][1], MainData.main_window.Array_MultiColorValue[1][2]));
                                this.Wave_3color_path1_c3_way2.Fill = new SolidColorBrush(Color.FromArgb(num2, MainData.main_window.Array_MultiColorValue[2][0], MainData.main_window.Array_MultiColorValue[2][1], MainData.main_window.Array_MultiColorValue[2][2]));
                                this.Wave_3color_path2_c1_way2.Fill = new SolidColorBrush(Color.FromArgb(num2, MainData.main_window.Array_MultiColorValue[0][0], MainData.main_window.Array_MultiColorValue[0][1], MainData.main_window.Array_MultiColorValue[0][2]));
                                this.Wave_3color_path2_c2_way2.Fill = new SolidColorBrush(Color.FromArgb(num2, MainData.main_window.Array_MultiColorValue[1][0], MainData.main_window.Array_MultiColorValue[1][1], MainData.main_window.Array_MultiColorValue[1][2]));
                                this.Wave_3color_path2_c3_way2.Fill = new SolidColorBrush(Color.FromArgb(num2, MainData.main_window.Array_MultiColorValue[2][0], MainData.main_window.Array_MultiColorValue[2][1], MainData.main_window.Array_MultiColorValue[2][2]));
                                this.Wave_3color_path3_c1_way2.Fill = new SolidColorBrush(Color.FromArgb(num2, MainData.main_window.Array_MultiColorValue[0][0], MainData.main_window.Array_MultiColorValue[0][1], MainData.main_window.Array_MultiColorValue[0][2]));
                                this.Wave_3color_path3_c2_way2.Fill = new SolidColorBrush(Color.FromArgb(num2, MainData.main_window.Array_MultiColorValue[1][0], MainData.main_window.Array_MultiColorValue[1][1], MainData.main_window.Array_MultiColorValue[1][2]));
                                this.Wave_3color_path3_c3_way2.Fill = new SolidColorBrush(Color.FromArgb(num2, MainData.main_window.Array_MultiColorValue[2][0], MainData.main_window.Array_MultiColorValue[2][1], MainData.main_window.Array_MultiColorValue[2][2]));
                                this.Array_Storyboard[0] = base.TryFindResource("Wave_3color_way2") as Storyboard;
                                if (this.Array_Storyboard[0] != null)
                                {
                                    this.Array_Storyboard[0].Begin();
                                }
                            }
                        }
                        // Shown whether or not a storyboard was found, so a missing resource
                        // leaves the shapes visible but still.
                        this.Animation.Visibility = Visibility.Visible;
                        break;
                    }
                    // Streaming sets no fills. Its look depends entirely on the storyboard
                    // resource, so the caller's colour only affects num2 here, and num2 is not
                    // used in this case.
                    case 2:
                        this.Array_Storyboard[0] = base.TryFindResource("Streaming") as Storyboard;
                        if (this.Array_Storyboard[0] != null)
                        {
                            this.Array_Storyboard[0].Begin();
                        }
                        this.Animation.Visibility = Visibility.Visible;
                        break;

                    // Rainbow uses the resource's own colours. Otherwise the three shapes take
                    // rows 0, 1 and 2 of the shared multi-colour table.
                    case 3:
                    {
                        if (bRainbowMode.Equals(true))
                        {
                            this.Array_Storyboard[0] = base.TryFindResource("ColorCycle_Rainbow") as Storyboard;
                            if (this.Array_Storyboard[0] != null)
                            {
                                this.Array_Storyboard[0].Begin();
                            }
                        }
                        else
                        {
                            // Colours are written before the storyboard starts, so the first frame
                            // already shows the chosen palette.
                            this.ColorCycle_3color_c1.Fill = new SolidColorBrush(Color.FromArgb(num2, MainData.main_window.Array_MultiColorValue[0][0], MainData.main_window.Array_MultiColorValue[0][1], MainData.main_window.Array_MultiColorValue[0][2]));
                            this.ColorCycle_3color_c2.Fill = new SolidColorBrush(Color.FromArgb(num2, MainData.main_window.Array_MultiColorValue[1][0], MainData.main_window.Array_MultiColorValue[1][1], MainData.main_window.Array_MultiColorValue[1][2]));
                            this.ColorCycle_3color_c3.Fill = new SolidColorBrush(Color.FromArgb(num2, MainData.main_window.Array_MultiColorValue[2][0], MainData.main_window.Array_MultiColorValue[2][1], MainData.main_window.Array_MultiColorValue[2][2]));
                            this.Array_Storyboard[0] = base.TryFindResource("ColorCycle_3color") as Storyboard;
                            if (this.Array_Storyboard[0] != null)
                            {
                                this.Array_Storyboard[0].Begin();
                            }
                        }
                        this.Animation.Visibility = Visibility.Visible;
                        break;
                    }
                    // The single-colour variant paints its three paths with the caller's colour,
                    // not the multi-colour table.
                    case 4:
                    {
                        if (bRainbowMode.Equals(true))
                        {
                            this.Array_Storyboard[0] = base.TryFindResource("Flowing_Rainbow") as Storyboard;
                            if (this.Array_Storyboard[0] != null)
                            {
                                this.Array_Storyboard[0].Begin();
                            }
                        }
                        else
                        {
                            // All three paths get the same brush values: input {0, 128, 255} gives
                            // three opaque fills with red 0, green 128, blue 255.
                            this.Flowing_1color_path1.Fill = new SolidColorBrush(Color.FromArgb(num2, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            this.Flowing_1color_path2.Fill = new SolidColorBrush(Color.FromArgb(num2, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            this.Flowing_1color_path3.Fill = new SolidColorBrush(Color.FromArgb(num2, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            this.Array_Storyboard[0] = base.TryFindResource("Flowing_1color") as Storyboard;
                            if (this.Array_Storyboard[0] != null)
                            {
                                this.Array_Storyboard[0].Begin();
                            }
                        }
                        this.Animation.Visibility = Visibility.Visible;
                        break;
                    }
                    // Like flowing, but with two paths. Rainbow again relies on the resource's own
                    // colours.
                    case 5:
                    {
                        if (bRainbowMode.Equals(true))
                        {
                            this.Array_Storyboard[0] = base.TryFindResource("Whirling_Rainbow") as Storyboard;
                            if (this.Array_Storyboard[0] != null)
                            {
                                this.Array_Storyboard[0].Begin();
                            }
                        }
                        else
                        {
                            this.Whirling_1color_path1.Fill = new SolidColorBrush(Color.FromArgb(num2, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            this.Whirling_1color_path2.Fill = new SolidColorBrush(Color.FromArgb(num2, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            this.Array_Storyboard[0] = base.TryFindResource("Whirling_1color") as Storyboard;
                            if (this.Array_Storyboard[0] != null)
                            {
                                this.Array_Storyboard[0].Begin();
                            }
                        }
                        this.Animation.Visibility = Visibility.Visible;
                        break;
                    }
                    // No fills are set, so the lightning colours come only from the "Lighting"
                    // storyboard resource.
                    case 6:
                        this.Array_Storyboard[0] = base.TryFindResource("Lighting") as Storyboard;
                        if (this.Array_Storyboard[0] != null)
                        {
                            this.Array_Storyboard[0].Begin();
                        }
                        this.Animation.Visibility = Visibility.Visible;
                        break;

                    // Uses the first two rows of the multi-colour table and has no rainbow
                    // variant, so bRainbowMode is ignored here.
                    case 7:
                        this.Fade_in_2color_c1.Fill = new SolidColorBrush(Color.FromArgb(num2, MainData.main_window.Array_MultiColorValue[0][0], MainData.main_window.Array_MultiColorValue[0][1], MainData.main_window.Array_MultiColorValue[0][2]));
                        this.Fade_in_2color_c2.Fill = new SolidColorBrush(Color.FromArgb(num2, MainData.main_window.Array_MultiColorValue[1][0], MainData.main_window.Array_MultiColorValue[1][1], MainData.main_window.Array_MultiColorValue[1][2]));
                        this.Array_Storyboard[0] = base.TryFindResource("Fade_in_2color") as Storyboard;
                        if (this.Array_Storyboard[0] != null)
                        {
                            this.Array_Storyboard[0].Begin();
                        }
                        this.Animation.Visibility = Visibility.Visible;
                        break;

                    // Three paths take the caller's single colour, with num2 as alpha.
                    case 8:
                        this.Patrolling_1color_path1.Fill = new SolidColorBrush(Color.FromArgb(num2, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        this.Patrolling_1color_path2.Fill = new SolidColorBrush(Color.FromArgb(num2, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        this.Patrolling_1color_path3.Fill = new SolidColorBrush(Color.FromArgb(num2, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        this.Array_Storyboard[0] = base.TryFindResource("Patrolling_1color") as Storyboard;
                        if (this.Array_Storyboard[0] != null)
                        {
                            this.Array_Storyboard[0].Begin();
                        }
                        this.Animation.Visibility = Visibility.Visible;
                        break;

                    // Two shapes are coloured from table rows 0 and 1. As with every style, a
                    // black `In_ColorValue` makes both transparent, because num2 comes from the
                    // caller's colour.
                    case 9:
                        this.Breath_2color_c1.Fill = new SolidColorBrush(Color.FromArgb(num2, MainData.main_window.Array_MultiColorValue[0][0], MainData.main_window.Array_MultiColorValue[0][1], MainData.main_window.Array_MultiColorValue[0][2]));
                        this.Breath_2color_c2.Fill = new SolidColorBrush(Color.FromArgb(num2, MainData.main_window.Array_MultiColorValue[1][0], MainData.main_window.Array_MultiColorValue[1][1], MainData.main_window.Array_MultiColorValue[1][2]));
                        this.Array_Storyboard[0] = base.TryFindResource("Breath_2color") as Storyboard;
                        if (this.Array_Storyboard[0] != null)
                        {
                            this.Array_Storyboard[0].Begin();
                        }
                        this.Animation.Visibility = Visibility.Visible;
                        break;

                    // One shape takes the caller's colour before the flashing storyboard starts.
                    case 10:
                        this.Flashing_1color.Fill = new SolidColorBrush(Color.FromArgb(num2, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        this.Array_Storyboard[0] = base.TryFindResource("Flashing_1color") as Storyboard;
                        if (this.Array_Storyboard[0] != null)
                        {
                            this.Array_Storyboard[0].Begin();
                        }
                        this.Animation.Visibility = Visibility.Visible;
                        break;

                    // Same pattern as flashing, applied to its own shape and storyboard key.
                    case 11:
                        this.DoubleFlashing_1color.Fill = new SolidColorBrush(Color.FromArgb(num2, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        this.Array_Storyboard[0] = base.TryFindResource("DoubleFlashing_1color") as Storyboard;
                        if (this.Array_Storyboard[0] != null)
                        {
                            this.Array_Storyboard[0].Begin();
                        }
                        this.Animation.Visibility = Visibility.Visible;
                        break;
                }
            }
        }
    }
}
