/*
 * Previews a graphics card's lighting effects on a WPF panel. The constructor loads a card image
 * into bg, and SetStyleEffect maps a style index to either a XAML storyboard or a steady fill.
 * Each SetStyleEffect call first stops the storyboard kept from the previous call, hides the
 * Animation layer and clears Steady. It then recolours the shapes the chosen storyboard animates
 * and starts it. Single-colour styles take their colour from In_ColorValue, multi-colour styles
 * read MainData.main_window.Array_MultiColorValue, and Wave also reads
 * main_window.CurrentDirection, so those shared values must be set before the call.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.IO;
using static UC_Mystic_Light.MainData;

namespace UC_Mystic_Light.Animation_VGA
{
    /// <summary>
    /// UC_Panel_4000_MH20_MS51.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_4000_MH20_MS51 : UserControl
    {
        /// <summary>
        /// Holds the storyboard started by the last SetStyleEffect call so the next call can stop
        /// it. Every style writes only slot 0, so at most one animation runs at a time.
        /// </summary>
        System.Windows.Media.Animation.Storyboard[] Array_Storyboard = new System.Windows.Media.Animation.Storyboard[1]; //used to stop all animation first

        /// <summary>
        /// Listed in the same order as the style indices SetStyleEffect switches on: index 1 is
        /// "Animations_Wave" for case 1, index 7 is "Animation_Flashing" for case 7, and index 0
        /// "Animation_Off" falls to the default branch.
        /// </summary>
        private readonly string[] ItemStylesName =
        {
            "Animation_Off",
            "Animations_Wave",
            "Animations_ColorCycle",
            "Animations_Flowing",
            "Animations_Lightning",
            "Animations_FadeIn",
            "Animation_Breathing",
            "Animation_Flashing",
            "Animation_Doubleflashing",
            "Animation_NoAnimation"
        };

        public UC_Panel_4000_MH20_MS51()
        {
            InitializeComponent();
            // If the image file is missing or the path is not a valid URI, the exception is only
            // logged. The control is still built, with bg left without a source.
            try
            {
                //background image of the graphics card
                string highlighPath = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + @"\Contoso\Contoso Suite\Mystic Light\Images\MiddleZone\Style_Button_VGA", "MH20_VGA_4060Ti.png");
                BitmapImage biImg = new BitmapImage(); //read image to BitmapImage
                biImg.BeginInit();
                // With OnLoad the image is decoded in full at EndInit rather than on first
                // display, so a load failure is raised inside this try block.
                biImg.CacheOption = BitmapCacheOption.OnLoad;
                biImg.UriSource = new Uri(highlighPath);
                biImg.EndInit();
                bg.Source = biImg; //show image

            }
            catch (Exception ex) //try fail, exception report the cause of try fail
            {
                LogMessage.WriteErrLog(ex.ToString());
            }
        }

        /// <summary>
        /// Only area 1 is drawn by this panel. In_ColorValue must hold at least three bytes (R, G,
        /// B), since they are read before the style is chosen, and a null or shorter array throws.
        /// </summary>
        public void SetStyleEffect(bool In_AllArea, int In_Area, int In_StyleIndex, byte[] In_ColorValue, bool bRainbowMode = false)
        {
            // Requests for any other single area are ignored, leaving the current preview running.
            // With In_AllArea true, the In_Area value is not checked.
            if (In_AllArea == false && In_Area != 1)
            {
                return;
            }
            int i;
            //before each setting, stop all animation at first
            for (i = 0; i < Array_Storyboard.Length; i++)
            {
                // Slot 0 is null until the first style that starts a storyboard, so the check
                // prevents a null call on the first use.
                if (Array_Storyboard[i] != null)
                {
                    Array_Storyboard[i].Stop();
                }
            }
            // Resetting here means any style that does not turn the layer back on, namely Steady,
            // index 0 and unknown indices, shows no animation at all.
            Animation.Visibility = Visibility.Hidden;
            // Steady is cleared to fully transparent on every call, and only case 9 gives it a
            // colour again, so switching away from Steady removes the solid fill.
            Steady.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(0, 0, 0, 0));
            byte bA = 255;
            // Pure black is treated as off: for (0,0,0) the alpha becomes 0, so every fill set
            // below is transparent, including the multi-colour fills, which are not themselves
            // tested. For (0,0,1) the alpha stays 255.
            if (In_ColorValue[0] == 0 && In_ColorValue[1] == 0 && In_ColorValue[2] == 0)
            { 
                bA = 0; 
            }

            // The Animation layer is made visible even when TryFindResource returns null, in which
            // case the recoloured shapes are shown without motion.
            switch (In_StyleIndex)
            {
                case 1: // Wave
                    // Called before CurrentDirection is read below, so the direction used is
                    // whatever this call leaves in main_window. Its return value is discarded.
                    MainData.GetRegKey("LED", "VGA DIRECTION");
                    //check direction
                    if (bRainbowMode.Equals(true))
                    {
                        // A CurrentDirection of 1 selects the way2 storyboards, and any other
                        // value selects way1. The rainbow and three-colour branches follow the
                        // same rule.
                        if (MainData.main_window.CurrentDirection.Equals(1))
                        {
                            Array_Storyboard[0] = this.TryFindResource("Wave_Rainbow_way2") as System.Windows.Media.Animation.Storyboard;
                            if (Array_Storyboard[0] != null)
                            {
                                Array_Storyboard[0].Begin();
                            }
                        }
                        else
                        {
                            Array_Storyboard[0] = this.TryFindResource("Wave_Rainbow_way1") as System.Windows.Media.Animation.Storyboard;
                            if (Array_Storyboard[0] != null)
                            {
                                Array_Storyboard[0].Begin();
                            }
                        }
                    }
                    else if (bRainbowMode.Equals(false))
                    {
                        if (MainData.main_window.CurrentDirection.Equals(1))
                        {
                            // The three colours come from the first three rows of
                            // Array_MultiColorValue, each read as [R, G, B]. The array needs at
                            // least three rows of three bytes, or this throws.
                            Wave_3color_path1_c1_way2.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(bA,
                                                            MainData.main_window.Array_MultiColorValue[0][0],
                                                            MainData.main_window.Array_MultiColorValue[0][1],
                                                            MainData.main_window.Array_MultiColorValue[0][2]));
                            Wave_3color_path1_c2_way2.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(bA,
                                                            MainData.main_window.Array_MultiColorValue[1][0],
                                                            MainData.main_window.Array_MultiColorValue[1][1],
                                                            MainData.main_window.Array_MultiColorValue[1][2]));
                            Wave_3color_path1_c3_way2.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(bA,
                                                            MainData.main_window.Array_MultiColorValue[2][0],
                                                            MainData.main_window.Array_MultiColorValue[2][1],
                                                            MainData.main_window.Array_MultiColorValue[2][2]));
                            // The shapes are recoloured before the storyboard starts so the first
                            // frame already uses the new colours.
                            Array_Storyboard[0] = this.TryFindResource("Wave_3color_way2") as System.Windows.Media.Animation.Storyboard;
                            if (Array_Storyboard[0] != null)
                            {
                                Array_Storyboard[0].Begin();
                            }
                        }
                        else
                        {
                            Wave_3color_path1_c1_way1.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(bA,
                                                            MainData.main_window.Array_MultiColorValue[0][0],
                                                            MainData.main_window.Array_MultiColorValue[0][1],
                                                            MainData.main_window.Array_MultiColorValue[0][2]));
                            Wave_3color_path1_c2_way1.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(bA,
                                                            MainData.main_window.Array_MultiColorValue[1][0],
                                                            MainData.main_window.Array_MultiColorValue[1][1],
                                                            MainData.main_window.Array_MultiColorValue[1][2]));
                            Wave_3color_path1_c3_way1.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(bA,
                                                            MainData.main_window.Array_MultiColorValue[2][0],
                                                            MainData.main_window.Array_MultiColorValue[2][1],
                                                            MainData.main_window.Array_MultiColorValue[2][2]));
                            Array_Storyboard[0] = this.TryFindResource("Wave_3color_way1") as System.Windows.Media.Animation.Storyboard;
                            if (Array_Storyboard[0] != null)
                            {
                                Array_Storyboard[0].Begin();
                            }
                        }
                    }
                    // The panel is shown for Wave whether or not a storyboard was found.
                    Animation.Visibility = Visibility.Visible;
                    break;

                case 2: // ColorCycle
                    if (bRainbowMode.Equals(true))
                    {
                        Array_Storyboard[0] = this.TryFindResource("ColorCycle_Rainbow") as System.Windows.Media.Animation.Storyboard;
                        if (Array_Storyboard[0] != null)
                        {
                            Array_Storyboard[0].Begin();
                        }
                    }
                    else if (bRainbowMode.Equals(false))
                    {
                        // Colour cycle uses the same three multi-colour rows as Wave but has no
                        // direction variants.
                        ColorCycle_3color_c1.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(bA,
                                                    MainData.main_window.Array_MultiColorValue[0][0],
                                                    MainData.main_window.Array_MultiColorValue[0][1],
                                                    MainData.main_window.Array_MultiColorValue[0][2]));
                        ColorCycle_3color_c2.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(bA,
                                                    MainData.main_window.Array_MultiColorValue[1][0],
                                                    MainData.main_window.Array_MultiColorValue[1][1],
                                                    MainData.main_window.Array_MultiColorValue[1][2]));
                        ColorCycle_3color_c3.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(bA,
                                                    MainData.main_window.Array_MultiColorValue[2][0],
                                                    MainData.main_window.Array_MultiColorValue[2][1],
                                                    MainData.main_window.Array_MultiColorValue[2][2]));
                        Array_Storyboard[0] = this.TryFindResource("ColorCycle_3color") as System.Windows.Media.Animation.Storyboard;
                        if (Array_Storyboard[0] != null)
                        {
                            Array_Storyboard[0].Begin();
                        }
                    }
                    Animation.Visibility = Visibility.Visible;
                    break;

                case 3: // Flowing
                    if (bRainbowMode.Equals(true))
                    {
                        Array_Storyboard[0] = this.TryFindResource("Flowing_Rainbow") as System.Windows.Media.Animation.Storyboard;
                        if (Array_Storyboard[0] != null)
                        {
                            Array_Storyboard[0].Begin();
                        }
                    }
                    else if (bRainbowMode.Equals(false))
                    {
                        // Flowing, Flashing, Double Flashing and Steady use the single colour
                        // passed in, not the multi-colour array.
                        Flowing_1color_path1.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(bA, 
                                                    In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Array_Storyboard[0] = this.TryFindResource("Flowing_1color") as System.Windows.Media.Animation.Storyboard;
                        if (Array_Storyboard[0] != null)
                        {
                            Array_Storyboard[0].Begin();
                        }
                    }
                    Animation.Visibility = Visibility.Visible;
                    break;

                case 4: // Lightning
                    // Lightning sets no colour, so neither In_ColorValue nor the alpha rule
                    // changes its appearance. The storyboard's own colours apply, and it has no
                    // rainbow variant either.
                    Array_Storyboard[0] = this.TryFindResource("Lighting") as System.Windows.Media.Animation.Storyboard;
                    if (Array_Storyboard[0] != null)
                    {
                        Array_Storyboard[0].Begin();
                    }
                    Animation.Visibility = Visibility.Visible;
                    break;

                case 5: // FadeIn
                    // Fade-in and Breath use only the first two rows of Array_MultiColorValue and
                    // ignore bRainbowMode.
                    Fade_in_2color_c1.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(bA,
                                                MainData.main_window.Array_MultiColorValue[0][0],
                                                MainData.main_window.Array_MultiColorValue[0][1],
                                                MainData.main_window.Array_MultiColorValue[0][2]));
                    Fade_in_2color_c2.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(bA,
                                                MainData.main_window.Array_MultiColorValue[1][0],
                                                MainData.main_window.Array_MultiColorValue[1][1],
                                                MainData.main_window.Array_MultiColorValue[1][2]));
                    Array_Storyboard[0] = this.TryFindResource("Fade_in_2color") as System.Windows.Media.Animation.Storyboard;
                    if (Array_Storyboard[0] != null)
                    {
                        Array_Storyboard[0].Begin();
                    }
                    Animation.Visibility = Visibility.Visible;
                    break;

                case 6: // Breath
                    // As for fade-in, two colours are taken, so the third row of
                    // Array_MultiColorValue has no effect on this style.
                    Breath_2color_c1.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(bA,
                                            MainData.main_window.Array_MultiColorValue[0][0],
                                            MainData.main_window.Array_MultiColorValue[0][1],
                                            MainData.main_window.Array_MultiColorValue[0][2]));
                    Breath_2color_c2.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(bA,
                                            MainData.main_window.Array_MultiColorValue[1][0],
                                            MainData.main_window.Array_MultiColorValue[1][1],
                                            MainData.main_window.Array_MultiColorValue[1][2]));
                    Array_Storyboard[0] = this.TryFindResource("Breath_2color") as System.Windows.Media.Animation.Storyboard;
                    if (Array_Storyboard[0] != null)
                    {
                        Array_Storyboard[0].Begin();
                    }
                    Animation.Visibility = Visibility.Visible;
                    break;

                case 7: // Flashing
                    // The colour is set on the shape that the Flashing_1color storyboard animates.
                    // With black input the alpha is 0 and nothing flashes visibly.
                    Flashing.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(bA, 
                                    In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Array_Storyboard[0] = this.TryFindResource("Flashing_1color") as System.Windows.Media.Animation.Storyboard;
                    if (Array_Storyboard[0] != null)
                    {
                        Array_Storyboard[0].Begin();
                    }
                    Animation.Visibility = Visibility.Visible;
                    break;

                case 8: // Double Flashing
                    // Same pattern as Flashing, with the DoubleFlashing shape and storyboard.
                    DoubleFlashing.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(bA,
                                            In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Array_Storyboard[0] = this.TryFindResource("DoubleFlashing_1color") as System.Windows.Media.Animation.Storyboard;
                    if (Array_Storyboard[0] != null)
                    {
                        Array_Storyboard[0].Begin();
                    }
                    Animation.Visibility = Visibility.Visible;
                    break;

                case 9: // Steady
                    // Steady starts no storyboard, so after the earlier stop the only visible
                    // effect is this fill. Black input gives a transparent fill, matching index 0.
                    Steady.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(bA,
                                                  In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    break;

                // Index 0 and any value outside 1 to 9 end here, leaving all animation stopped,
                // the layer hidden and Steady transparent.
                default:
                    break;
            }//end switch (In_StyleIndex)
        } //public void SetStyleEffect()

    }
}
