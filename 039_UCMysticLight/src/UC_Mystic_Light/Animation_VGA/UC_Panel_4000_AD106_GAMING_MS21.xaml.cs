/*
 * Shows a preview of a lighting effect over a picture of a graphics card. The constructor loads
 * the background picture from a fixed folder under Program Files (x86) and logs any failure
 * instead of throwing. SetStyleEffect is the only entry point for effects. It stops whatever
 * storyboard is running, hides the animation layer and clears the steady fill. It then paints the
 * named shapes for the chosen style, using either the single passed color or the main window's
 * multi-color array. Finally it looks up a storyboard resource by key, starts it and keeps it in a
 * one-slot array so the next call can stop it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using System.Drawing;
using System.IO;
using System.Windows.Threading;
using System.Security.Policy;

namespace UC_Mystic_Light.Animation_VGA
{
    /// <summary>
    /// Interaction logic for UC_Panel_4000_AD106_GAMING_MS21.xaml
    /// </summary>

    //Animation Effect UI 4000
    public partial class UC_Panel_4000_AD106_GAMING_MS21 : UserControl
    {
        /// <summary>
        /// Holds the storyboard most recently looked up by SetStyleEffect, or null if the lookup
        /// found nothing. The stop loop at the start of each call skips null. Styles that start no
        /// storyboard leave the slot as it was, so an already stopped storyboard may be stopped
        /// again, which has no further effect.
        /// </summary>
        Storyboard[] Array_Storyboard = new Storyboard[1];

        /// <summary>
        /// Positions in this list line up with the case numbers in SetStyleEffect. For example,
        /// index 4 is "Animations_Flowing" and case 4 is Flowing, and index 12
        /// "Animation_NoAnimation" matches case 12, the steady fill.
        /// </summary>
        string[] ItemStylesName = new string[] { "Animation_Off", "Animations_Wave",
            "Animations_Streaming", "Animations_ColorCycle", "Animations_Flowing",
            "Animations_Whirling", "Animations_Lightning", "Animations_FadeIn",
            "Animations_Patrolling", "Animation_Breathing", "Animation_Flashing",
            "Animation_Doubleflashing", "Animation_NoAnimation"
        };

        /// <summary>
        /// Builds the control from XAML, then replaces the background picture with a file read from
        /// disk.
        /// </summary>
        public UC_Panel_4000_AD106_GAMING_MS21()
        {
            // Must run before anything touches bg, because the XAML-generated fields are only set
            // here.
            InitializeComponent();
            // A failure to load the picture is logged and swallowed, so the control still opens
            // and bg keeps whatever source the XAML gave it.
            try
            {
                System.Windows.Media.Imaging.BitmapImage imgSource = new System.Windows.Media.Imaging.BitmapImage();

                // Property changes on a BitmapImage only take effect between BeginInit and
                // EndInit, and EndInit is where the load actually happens.
                imgSource.BeginInit();
                // OnLoad reads the whole file into memory during EndInit, so the file is not held
                // open afterwards.
                imgSource.CacheOption = System.Windows.Media.Imaging.BitmapCacheOption.OnLoad;
                // The fixed relative folder is joined to the Program Files (x86) path by plain
                // string concatenation, which keeps its leading backslash. Path.Combine then
                // appends only the file name. A missing file makes EndInit throw, which lands in
                // the catch below.
                imgSource.UriSource = new Uri(System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ProgramFilesX86) + @"\Vendor\Control Hub\Mystic Light\Images\MiddleZone\Style_Button_VGA", "AD106-350.png"));
                imgSource.EndInit();




                // Reached only when EndInit succeeded, so bg never receives a half-initialised
                // image.
                bg.Source = imgSource;
            }
            catch (Exception ex)
            {
                // Writes the full exception text, stack trace included, to the error log and
                // carries on.
                MainData.LogMessage.WriteErrLog(ex.ToString());
            }

        }

        /// <summary>
        /// In_ColorValue is read as red, green, blue at indexes 0 to 2, so it must hold at least
        /// three bytes. Index 0 or any number outside 1 to 12 matches no case and leaves the
        /// preview blank after the reset steps. bRainbowMode only matters for Wave, Color Cycle,
        /// Flowing and Whirling.
        /// </summary>
        public void SetStyleEffect(Boolean In_AllArea, int In_Area, int In_StyleIndex, byte[] In_ColorValue, Boolean bRainbowMode = false)
        {

            String strDiection = "R";

            // The call is handled only when it targets all areas or area 1. For example,
            // In_AllArea false with In_Area 2 returns at once, and the current animation keeps
            // running.
            if (!In_AllArea && In_Area != 1) return;

            // Stops the previous animation before shapes are recolored and a new storyboard
            // starts; otherwise the old one would keep running alongside the new one.
            foreach (Storyboard story in Array_Storyboard)
            {
                if (story != null)
                {
                    story.Stop();
                }
            }

            // Every animated case sets the layer visible again at its end. Steady (case 12) and
            // unmatched indexes leave it hidden.
            Animation.Visibility = Visibility.Hidden;


            // Resets the steady rectangle to fully transparent so a color left from an earlier
            // Steady call does not cover the animations.
            Steady.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(0x00, 0, 0, 0));
            // One alpha value is used for every fill below, including fills taken from the
            // multi-color array.
            byte iAlpha = 0xFF;
            // Pure black input means transparent rather than painted black. For example, (0,0,0)
            // gives alpha 0x00, while (0,0,1) keeps 0xFF. Because only In_ColorValue is checked, a
            // black In_ColorValue also hides multi-color fills even when Array_MultiColorValue
            // holds red.
            if (In_ColorValue[0] == 0x00 && In_ColorValue[1] == 0x00 && In_ColorValue[2] == 0x00) iAlpha = 0x00;


            switch (In_StyleIndex)
            {

                case 1:/* Wave*/
                    strDiection = MainData.GetRegKey("LED", "VGA DIRECTION");

                    // bRainbowMode.Equals(true) is the same test as reading the bool directly.
                    if (bRainbowMode.Equals(true))
                    {
                        // A CurrentDirection of 1 selects the "way2" shapes and storyboards; any
                        // other value selects "way1".
                        if (MainData.main_window.CurrentDirection.Equals(1))
                        {
                            // TryFindResource returns null when no resource has this key, and the
                            // as cast also yields null for a non-storyboard. Begin is then
                            // skipped, and null is stored for the next stop loop.
                            Array_Storyboard[0] = TryFindResource("Wave_Rainbow_way2") as Storyboard;
                            if (Array_Storyboard[0] != null) Array_Storyboard[0].Begin();
                        }
                        else
                        {
                            Array_Storyboard[0] = TryFindResource("Wave_Rainbow_way1") as Storyboard;
                            if (Array_Storyboard[0] != null) Array_Storyboard[0].Begin();
                        }
                    }
                    else if (bRainbowMode.Equals(false))
                    {
                        if (MainData.main_window.CurrentDirection.Equals(1))
                        {
                            // Each of the three paths gets colors 0, 1 and 2 of
                            // Array_MultiColorValue on its c1, c2 and c3 shapes. The array
                            // therefore needs at least three entries of at least three bytes each.
                            this.Wave_3color_path1_c1_way2.Fill =
                                new SolidColorBrush(System.Windows.Media.Color.FromArgb(iAlpha,
                                    MainData.main_window.Array_MultiColorValue[0][0],
                                    MainData.main_window.Array_MultiColorValue[0][1],
                                    MainData.main_window.Array_MultiColorValue[0][2]));

                            this.Wave_3color_path1_c2_way2.Fill =
                                new SolidColorBrush(System.Windows.Media.Color.FromArgb(iAlpha,
                                    MainData.main_window.Array_MultiColorValue[1][0],
                                    MainData.main_window.Array_MultiColorValue[1][1],
                                    MainData.main_window.Array_MultiColorValue[1][2]));

                            this.Wave_3color_path1_c3_way2.Fill =
                                new SolidColorBrush(System.Windows.Media.Color.FromArgb(iAlpha,
                                    MainData.main_window.Array_MultiColorValue[2][0],
                                    MainData.main_window.Array_MultiColorValue[2][1],
                                    MainData.main_window.Array_MultiColorValue[2][2]));

                            this.Wave_3color_path2_c1_way2.Fill =
                                new SolidColorBrush(System.Windows.Media.Color.FromArgb(iAlpha,
                                    MainData.main_window.Array_MultiColorValue[0][0],
                                    MainData.main_window.Array_MultiColorValue[0][1],
                                    MainData.main_window.Array_MultiColorValue[0][2]));

                            this.Wave_3color_path2_c2_way2.Fill =
                                new SolidColorBrush(System.Windows.Media.Color.FromArgb(iAlpha,
                                    MainData.main_window.Array_MultiColorValue[1][0],
                                    MainData.main_window.Array_MultiColorValue[1][1],
                                    MainData.main_window.Array_MultiColorValue[1][2]));

                            this.Wave_3color_path2_c3_way2.Fill =
                                new SolidColorBrush(System.Windows.Media.Color.FromArgb(iAlpha,
                                    MainData.main_window.Array_MultiColorValue[2][0],
                                    MainData.main_window.Array_MultiColorValue[2][1],
                                    MainData.main_window.Array_MultiColorValue[2][2]));

                            this.Wave_3color_path3_c1_way2.Fill =
                                new SolidColorBrush(System.Windows.Media.Color.FromArgb(iAlpha,
                                    MainData.main_window.Array_MultiColorValue[0][0],
                                    MainData.main_window.Array_MultiColorValue[0][1],
                                    MainData.main_window.Array_MultiColorValue[0][2]));

                            this.Wave_3color_path3_c2_way2.Fill =
                                new SolidColorBrush(System.Windows.Media.Color.FromArgb(iAlpha,
                                    MainData.main_window.Array_MultiColorValue[1][0],
                                    MainData.main_window.Array_MultiColorValue[1][1],
                                    MainData.main_window.Array_MultiColorValue[1][2]));

                            this.Wave_3color_path3_c3_way2.Fill =
                                new SolidColorBrush(System.Windows.Media.Color.FromArgb(iAlpha,
                                    MainData.main_window.Array_MultiColorValue[2][0],
                                    MainData.main_window.Array_MultiColorValue[2][1],
                                    MainData.main_window.Array_MultiColorValue[2][2]));

                            // The fills are assigned before the storyboard starts, and the
                            // storyboard key must match the XAML resource key exactly.
                            Array_Storyboard[0] = TryFindResource("Wave_3color_way2") as Storyboard;
                            if (Array_Storyboard[0] != null) Array_Storyboard[0].Begin();
                        }
                        else
                        {
                            // Mirrors the way2 branch with the way1 shapes: the same color order,
                            // path by path.
                            this.Wave_3color_path1_c1_way1.Fill =
                                new SolidColorBrush(System.Windows.Media.Color.FromArgb(iAlpha,
                                    MainData.main_window.Array_MultiColorValue[0][0],
                                    MainData.main_window.Array_MultiColorValue[0][1],
                                    MainData.main_window.Array_MultiColorValue[0][2]));

                            this.Wave_3color_path1_c2_way1.Fill =
                                new SolidColorBrush(System.Windows.Media.Color.FromArgb(iAlpha,
                                    MainData.main_window.Array_MultiColorValue[1][0],
                                    MainData.main_window.Array_MultiColorValue[1][1],
                                    MainData.main_window.Array_MultiColorValue[1][2]));

                            this.Wave_3color_path1_c3_way1.Fill =
                                new SolidColorBrush(System.Windows.Media.Color.FromArgb(iAlpha,
                                    MainData.main_window.Array_MultiColorValue[2][0],
                                    MainData.main_window.Array_MultiColorValue[2][1],
                                    MainData.main_window.Array_MultiColorValue[2][2]));

                            this.Wave_3color_path2_c1_way1.Fill =
                                new SolidColorBrush(System.Windows.Media.Color.FromArgb(iAlpha,
                                    MainData.main_window.Array_MultiColorValue[0][0],
                                    MainData.main_window.Array_MultiColorValue[0][1],
                                    MainData.main_window.Array_MultiColorValue[0][2]));

                            this.Wave_3color_path2_c2_way1.Fill =
                                new SolidColorBrush(System.Windows.Media.Color.FromArgb(iAlpha,
                                    MainData.main_window.Array_MultiColorValue[1][0],
                                    MainData.main_window.Array_MultiColorValue[1][1],
                                    MainData.main_window.Array_MultiColorValue[1][2]));

                            this.Wave_3color_path2_c3_way1.Fill =
                                new SolidColorBrush(System.Windows.Media.Color.FromArgb(iAlpha,
                                    MainData.main_window.Array_MultiColorValue[2][0],
                                    MainData.main_window.Array_MultiColorValue[2][1],
                                    MainData.main_window.Array_MultiColorValue[2][2]));

                            this.Wave_3color_path3_c1_way1.Fill =
                                new SolidColorBrush(System.Windows.Media.Color.FromArgb(iAlpha,
                                    MainData.main_window.Array_MultiColorValue[0][0],
                                    MainData.main_window.Array_MultiColorValue[0][1],
                                    MainData.main_window.Array_MultiColorValue[0][2]));

                            this.Wave_3color_path3_c2_way1.Fill =
                                new SolidColorBrush(System.Windows.Media.Color.FromArgb(iAlpha,
                                    MainData.main_window.Array_MultiColorValue[1][0],
                                    MainData.main_window.Array_MultiColorValue[1][1],
                                    MainData.main_window.Array_MultiColorValue[1][2]));

                            this.Wave_3color_path3_c3_way1.Fill =
                                new SolidColorBrush(System.Windows.Media.Color.FromArgb(iAlpha,
                                    MainData.main_window.Array_MultiColorValue[2][0],
                                    MainData.main_window.Array_MultiColorValue[2][1],
                                    MainData.main_window.Array_MultiColorValue[2][2]));

                            Array_Storyboard[0] = TryFindResource("Wave_3color_way1") as Storyboard;
                            if (Array_Storyboard[0] != null) Array_Storyboard[0].Begin();
                        }
                    }
                    // Set visible even when no storyboard was found, in which case the shapes show
                    // their fills without motion.
                    Animation.Visibility = Visibility.Visible;
                    break;

                case 2:/*Streaming*/
                    // Streaming takes no color at all; its appearance comes entirely from the
                    // storyboard resource.
                    Array_Storyboard[0] = TryFindResource("Streaming") as Storyboard;
                    if (Array_Storyboard[0] != null) Array_Storyboard[0].Begin();
                    Animation.Visibility = Visibility.Visible;
                    break;

                case 3:/*Color Cycle*/
                    // Rainbow mode uses a separate storyboard and leaves the three color shapes
                    // untouched.
                    if (bRainbowMode.Equals(true))
                    {
                        Array_Storyboard[0] = TryFindResource("ColorCycle_Rainbow") as Storyboard;
                        if (Array_Storyboard[0] != null) Array_Storyboard[0].Begin();
                    }
                    else
                    {
                        // Entries 0 to 2 of the main window's multi-color array feed c1 to c3, so
                        // the cycle steps through the user's three chosen colors.
                        ColorCycle_3color_c1.Fill =
                            new SolidColorBrush(System.Windows.Media.Color.FromArgb(iAlpha,
                                MainData.main_window.Array_MultiColorValue[0][0],
                                MainData.main_window.Array_MultiColorValue[0][1],
                                MainData.main_window.Array_MultiColorValue[0][2]));

                        ColorCycle_3color_c2.Fill =
                            new SolidColorBrush(System.Windows.Media.Color.FromArgb(iAlpha,
                                MainData.main_window.Array_MultiColorValue[1][0],
                                MainData.main_window.Array_MultiColorValue[1][1],
                                MainData.main_window.Array_MultiColorValue[1][2]));

                        ColorCycle_3color_c3.Fill =
                            new SolidColorBrush(System.Windows.Media.Color.FromArgb(iAlpha,
                                MainData.main_window.Array_MultiColorValue[2][0],
                                MainData.main_window.Array_MultiColorValue[2][1],
                                MainData.main_window.Array_MultiColorValue[2][2]));

                        Array_Storyboard[0] = TryFindResource("ColorCycle_3color") as Storyboard;
                        if (Array_Storyboard[0] != null) Array_Storyboard[0].Begin();
                    }
                    Animation.Visibility = Visibility.Visible;
                    break;

                case 4:/*Flowing*/
                    // As with Color Cycle, rainbow mode skips recoloring and starts its own
                    // storyboard.
                    if (bRainbowMode.Equals(true))
                    {
                        Array_Storyboard[0] = TryFindResource("Flowing_Rainbow") as Storyboard;
                        if (Array_Storyboard[0] != null) Array_Storyboard[0].Begin();
                    }
                    else
                    {
                        // Flowing's single-color branch uses the passed color, not the multi-color
                        // array, for all three paths.
                        Flowing_1color_path1.Fill =
                            new SolidColorBrush(System.Windows.Media.Color.FromArgb(iAlpha,
                                In_ColorValue[0],
                                In_ColorValue[1],
                                In_ColorValue[2]));

                        Flowing_1color_path2.Fill =
                             new SolidColorBrush(System.Windows.Media.Color.FromArgb(iAlpha,
                                 In_ColorValue[0],
                                 In_ColorValue[1],
                                 In_ColorValue[2]));

                        Flowing_1color_path3.Fill =
                             new SolidColorBrush(System.Windows.Media.Color.FromArgb(iAlpha,
                                 In_ColorValue[0],
                                 In_ColorValue[1],
                                 In_ColorValue[2]));

                        Array_Storyboard[0] = TryFindResource("Flowing_1color") as Storyboard;
                        if (Array_Storyboard[0] != null) Array_Storyboard[0].Begin();
                    }
                    Animation.Visibility = Visibility.Visible;
                    break;

                case 5:/*Whirling*/

                    // Rainbow mode starts its own storyboard; otherwise both paths take the passed
                    // color.
                    if (bRainbowMode.Equals(true))
                    {
                        Array_Storyboard[0] = TryFindResource("Whirling_Rainbow") as Storyboard;
                        if (Array_Storyboard[0] != null) Array_Storyboard[0].Begin();
                    }
                    else
                    {

                        // Whirling has two paths here rather than three; both receive the same
                        // color.
                        Whirling_1color_path1.Fill =
                            new SolidColorBrush(System.Windows.Media.Color.FromArgb(iAlpha,
                                In_ColorValue[0],
                                In_ColorValue[1],
                                In_ColorValue[2]));

                        Whirling_1color_path2.Fill =
                            new SolidColorBrush(System.Windows.Media.Color.FromArgb(iAlpha,
                                In_ColorValue[0],
                                In_ColorValue[1],
                                In_ColorValue[2]));

                        Array_Storyboard[0] = TryFindResource("Whirling_1color") as Storyboard;
                        if (Array_Storyboard[0] != null) Array_Storyboard[0].Begin();
                    }
                    Animation.Visibility = Visibility.Visible;
                    break;

                case 6:/*Lighting*/

                    // The key is spelled "Lighting" and must match the XAML resource key as
                    // written. This style sets no colors.
                    Array_Storyboard[0] = TryFindResource("Lighting") as Storyboard;
                    if (Array_Storyboard[0] != null) Array_Storyboard[0].Begin();
                    Animation.Visibility = Visibility.Visible;
                    break;

                // Fade In has no rainbow branch, so bRainbowMode is ignored here.
                case 7:/*Fade In*/
                    // Uses only entries 0 and 1 of the multi-color array; the alpha still comes
                    // from the passed color.
                    Fade_in_2color_c1.Fill =
                        new SolidColorBrush(System.Windows.Media.Color.FromArgb(iAlpha,
                            MainData.main_window.Array_MultiColorValue[0][0],
                            MainData.main_window.Array_MultiColorValue[0][1],
                            MainData.main_window.Array_MultiColorValue[0][2]));

                    Fade_in_2color_c2.Fill =
                        new SolidColorBrush(System.Windows.Media.Color.FromArgb(iAlpha,
                            MainData.main_window.Array_MultiColorValue[1][0],
                            MainData.main_window.Array_MultiColorValue[1][1],
                            MainData.main_window.Array_MultiColorValue[1][2]));

                    Array_Storyboard[0] = TryFindResource("Fade_in_2color") as Storyboard;
                    if (Array_Storyboard[0] != null) Array_Storyboard[0].Begin();
                    Animation.Visibility = Visibility.Visible;
                    break;

                // Patrolling has no rainbow branch; all three paths take the passed color.
                case 8:/* Patrolling*/

                    Patrolling_1color_path1.Fill =
                        new SolidColorBrush(System.Windows.Media.Color.FromArgb(iAlpha,
                            In_ColorValue[0],
                            In_ColorValue[1],
                            In_ColorValue[2]));

                    Patrolling_1color_path2.Fill =
                        new SolidColorBrush(System.Windows.Media.Color.FromArgb(iAlpha,
                            In_ColorValue[0],
                            In_ColorValue[1],
                            In_ColorValue[2]));

                    Patrolling_1color_path3.Fill =
                        new SolidColorBrush(System.Windows.Media.Color.FromArgb(iAlpha,
                            In_ColorValue[0],
                            In_ColorValue[1],
                            In_ColorValue[2]));

                    // A missing resource leaves the shapes colored but still, and stores null in
                    // the slot.
                    Array_Storyboard[0] = TryFindResource("Patrolling_1color") as Storyboard;
                    if (Array_Storyboard[0] != null) Array_Storyboard[0].Begin();
                    Animation.Visibility = Visibility.Visible;
                    break;

                // Breathing alternates two colors, taken from entries 0 and 1 of the multi-color
                // array.
                case 9:/*Breath_2color*/
                    Breath_2color_c1.Fill =
                        new SolidColorBrush(System.Windows.Media.Color.FromArgb(iAlpha,
                            MainData.main_window.Array_MultiColorValue[0][0],
                            MainData.main_window.Array_MultiColorValue[0][1],
                            MainData.main_window.Array_MultiColorValue[0][2]));
                    Breath_2color_c2.Fill =
                        new SolidColorBrush(System.Windows.Media.Color.FromArgb(iAlpha,
                            MainData.main_window.Array_MultiColorValue[1][0],
                            MainData.main_window.Array_MultiColorValue[1][1],
                            MainData.main_window.Array_MultiColorValue[1][2]));

                    // The storyboard key is "Breath_2color", which differs from the case label;
                    // the key must match the XAML resource key.
                    Array_Storyboard[0] = TryFindResource("Breath_2color") as Storyboard;
                    if (Array_Storyboard[0] != null) Array_Storyboard[0].Begin();
                    Animation.Visibility = Visibility.Visible;
                    break;

                // Flashing paints a single shape with the passed color before its storyboard
                // starts.
                case 10:/* Flashing */

                    Flashing.Fill =
                        new SolidColorBrush(System.Windows.Media.Color.FromArgb(iAlpha,
                            In_ColorValue[0],
                            In_ColorValue[1],
                            In_ColorValue[2]));

                    Array_Storyboard[0] = TryFindResource("Flashing_1color") as Storyboard;
                    if (Array_Storyboard[0] != null) Array_Storyboard[0].Begin();
                    Animation.Visibility = Visibility.Visible;
                    break;

                // Double Flashing works like Flashing but with its own shape and storyboard key.
                case 11:/* DoubleFlashing */

                    DoubleFlashing.Fill =
                        new SolidColorBrush(System.Windows.Media.Color.FromArgb(iAlpha,
                            In_ColorValue[0],
                            In_ColorValue[1],
                            In_ColorValue[2]));

                    Array_Storyboard[0] = TryFindResource("DoubleFlashing_1color") as Storyboard;
                    if (Array_Storyboard[0] != null) Array_Storyboard[0].Begin();
                    Animation.Visibility = Visibility.Visible;
                    break;

                // Steady starts no storyboard, leaves the animation layer hidden from the reset
                // above, and only colors the rectangle.
                case 12: /*Steady*/

                    // With black input, alpha 0x00 makes this fill transparent, so the preview
                    // shows just the background picture.
                    Steady.Fill =
                        new SolidColorBrush(System.Windows.Media.Color.FromArgb(iAlpha,
                            In_ColorValue[0],
                            In_ColorValue[1],
                            In_ColorValue[2]));

                    break;
            }

        }
    }
}
