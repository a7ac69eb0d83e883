/*
 * Shows a lighting-effect preview for one device panel: the constructor loads a PNG background
 * from disk, and SetStyleEffect stops any running effect, resets the overlays, then fills named
 * XAML shapes with colours and starts the matching Storyboard resource for the chosen style. One
 * Storyboard slot is shared between calls, so each call stops what the previous call started
 * before beginning a new one. Colours come from the caller's byte array for single-colour styles
 * and from MainData.main_window.Array_MultiColorValue for multi-colour styles. In every style, the
 * caller's colour decides transparency: pure black makes the drawn colours fully transparent.
 */
using System;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows;
using System.Windows.Shapes;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Drawing;
using System.Drawing.Imaging;


namespace UC_Mystic_Light.Animation_VGA
{
    /// <summary>
    /// Interaction logic for UC_Panel_4000_GAMING_MLG_MS61.xaml
    /// </summary>
    public partial class UC_Panel_4000_GAMING_MLG_MS61 : UserControl
    {
        #region 變數

        /// <summary>
        /// Holds the one Storyboard that is currently running; every style writes to slot 0, and
        /// SetStyleEffect stops whatever is here before it replaces it, so only one effect animates
        /// at a time.
        /// </summary>
        Storyboard[] Array_Storyboard = new Storyboard[1];
        /// <summary>
        /// Style names listed by index; entries 1 to 9 line up with the case labels in
        /// SetStyleEffect's switch (1 Wave through 9 Double flashing).
        /// </summary>
        private string[] ItemStylesName =
        {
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
            "Animations_Rainbow"
        };
        #endregion

        public UC_Panel_4000_GAMING_MLG_MS61()
        {
            InitializeComponent();

            try
            {
                // Builds the background image by hand instead of in XAML so that a missing or
                // unreadable file is caught and logged rather than failing the control's
                // construction.
                BitmapImage b = new BitmapImage();

                b.BeginInit();
                // OnLoad makes EndInit read the whole file into memory at once, so the file is not
                // kept open after loading and read errors surface inside this try block.
                b.CacheOption = BitmapCacheOption.OnLoad;
                // The image is looked up by an absolute path under the 32-bit Program Files
                // folder, so the preview depends on that file being installed there.
                b.UriSource = new Uri(System.IO.Path.Combine($@"{System.Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86)}\MSI\PELRAVEL Center\Mystic Light\Images\MiddleZone\Style_Button_VGA", "MS61_MLG.png"), UriKind.Absolute);
                b.EndInit();

                // bg only gets the new image if every step above succeeded; otherwise it keeps
                // whatever source the XAML gave it.
                bg.Source = b;
            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed, so the control still appears, only without this
                // background.
                MainData.LogMessage.WriteErrLog(ex.ToString());
            }
        }

            

        /// <summary> 設定風格後，執行特效動畫 </summary>
        /// <param name="In_StyleIndex">風格相對編號</param>
        
        public void SetStyleEffect(bool In_AllArea, int In_Area, int In_StyleIndex, byte[] In_ColorValue, bool bRainbowMode = false)
        {
            // A call aimed at another area is ignored unless In_AllArea is set; this panel answers
            // only to area 1. For example, (false, 2, …) returns at once and leaves the running
            // effect untouched.
            if ((!In_AllArea) && (In_Area != (1)))
                return;

            // Stops the previous effect before slot 0 is overwritten below; without this the old
            // Storyboard would keep animating with no reference left to stop it.
            for (int i = 0; i < Array_Storyboard.Length; i++)
            {
                if (Array_Storyboard[i] != null)
                    Array_Storyboard[i].Stop();
            }


            // Hides the animated layer first, so styles that never make it visible again (Steady,
            // No animation, and any unknown index) show only the static Steady shape.
            Animation.Visibility = Visibility.Hidden;
            
            // Clears Steady to fully transparent so a colour from an earlier Steady call does not
            // show under an animated style.
            Steady.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(0x00, 0x00, 0x00, 0x00));

            // Alpha byte used by every colour built below; it stays 0xFF (opaque) unless the
            // caller's colour is pure black.
            byte isBlack = 0xFF;

            // In_ColorValue must hold at least three bytes, as it is read here for every style.
            // Example: {0x00,0x00,0x00} sets alpha to 0x00, so every shape is filled fully
            // transparent, even in the multi-colour styles, whose RGB comes from elsewhere;
            // {0x10,0x00,0x00} keeps alpha 0xFF.
            if ((In_ColorValue[0] == 0x00) &&
               (In_ColorValue[1] == 0x00) &&
               (In_ColorValue[2] == 0x00))
            {
                isBlack = 0x00;
            }


            // An index with no case (such as 0) falls through untouched, leaving the panel
            // cleared: animation hidden and Steady transparent.
            switch (In_StyleIndex)
            {
                //Wave
                case 1:
                    {
                        var curDirection = MainData.GetRegKey("LED", "VGA DIRECTION");
                        
                        // Rainbow wave uses Storyboards that carry their own colours, so no shape
                        // fills are set on this path.
                        if (bRainbowMode.Equals(true))
                        {
                            // Direction is read from the main window's current value: 1 selects
                            // the "way2" set of shapes and Storyboard, and any other value selects
                            // "way1".
                            if (MainData.main_window.CurrentDirection.Equals(1))
                            {
                                Array_Storyboard[0] = this.TryFindResource("Wave_Rainbow_way2") as Storyboard;

                                if (Array_Storyboard[0] != null)
                                    Array_Storyboard[0].Begin();
                            }
                            else
                            {
                                Array_Storyboard[0] = this.TryFindResource("Wave_Rainbow_way1") as Storyboard;

                                if (Array_Storyboard[0] != null)
                                    Array_Storyboard[0].Begin();
                            }
                        }
                        else if (bRainbowMode.Equals(false))
                        {
                            if (MainData.main_window.CurrentDirection.Equals(1))
                            {
                                // Builds three colours from multi-colour slots 0, 1 and 2 of the
                                // main window, each needing at least three bytes, with alpha taken
                                // from isBlack.
                                System.Windows.Media.Color colorA;
                                System.Windows.Media.Color colorB;
                                System.Windows.Media.Color colorC;

                                colorA = System.Windows.Media.Color.FromArgb(isBlack, 
                                                                             MainData.main_window.Array_MultiColorValue[0][0], 
                                                                             MainData.main_window.Array_MultiColorValue[0][1], 
                                                                             MainData.main_window.Array_MultiColorValue[0][2]);

                                colorB = System.Windows.Media.Color.FromArgb(isBlack, 
                                                                             MainData.main_window.Array_MultiColorValue[1][0], 
                                                                             MainData.main_window.Array_MultiColorValue[1][1], 
                                                                             MainData.main_window.Array_MultiColorValue[1][2]);
                                
                                colorC = System.Windows.Media.Color.FromArgb(isBlack, 
                                                                             MainData.main_window.Array_MultiColorValue[2][0], 
                                                                             MainData.main_window.Array_MultiColorValue[2][1], 
                                                                             MainData.main_window.Array_MultiColorValue[2][2]);
                                // Each of the three wave paths receives the same A, B, C sequence,
                                // so every path shows the same three-colour cycle as it moves.
                                Wave_3color_path1_c1_way2.Fill = new SolidColorBrush(colorA);
                                Wave_3color_path1_c2_way2.Fill = new SolidColorBrush(colorB);
                                Wave_3color_path1_c3_way2.Fill = new SolidColorBrush(colorC);

                                Wave_3color_path2_c1_way2.Fill = new SolidColorBrush(colorA);
                                Wave_3color_path2_c2_way2.Fill = new SolidColorBrush(colorB);
                                Wave_3color_path2_c3_way2.Fill = new SolidColorBrush(colorC);

                                Wave_3color_path3_c1_way2.Fill = new SolidColorBrush(colorA);
                                Wave_3color_path3_c2_way2.Fill = new SolidColorBrush(colorB);
                                Wave_3color_path3_c3_way2.Fill = new SolidColorBrush(colorC);

                                // If the resource is not found, TryFindResource gives null,
                                // nothing starts, yet the animated layer is still made visible
                                // below.
                                Array_Storyboard[0] = this.TryFindResource("Wave_3color_way2") as Storyboard;

                                if (Array_Storyboard[0] != null)
                                    Array_Storyboard[0].Begin();
                            }
                            else
                            {
                                // Mirror of the direction-1 branch, filling the "way1" shapes and
                                // starting the "way1" Storyboard instead.
                                System.Windows.Media.Color colorA;
                                System.Windows.Media.Color colorB;
                                System.Windows.Media.Color colorC;

                                colorA = System.Windows.Media.Color.FromArgb(isBlack,
                                                                             MainData.main_window.Array_MultiColorValue[0][0],
                                                                             MainData.main_window.Array_MultiColorValue[0][1],
                                                                             MainData.main_window.Array_MultiColorValue[0][2]);

                                colorB = System.Windows.Media.Color.FromArgb(isBlack,
                                                                             MainData.main_window.Array_MultiColorValue[1][0],
                                                                             MainData.main_window.Array_MultiColorValue[1][1],
                                                                             MainData.main_window.Array_MultiColorValue[1][2]);

                                colorC = System.Windows.Media.Color.FromArgb(isBlack,
                                                                             MainData.main_window.Array_MultiColorValue[2][0],
                                                                             MainData.main_window.Array_MultiColorValue[2][1],
                                                                             MainData.main_window.Array_MultiColorValue[2][2]);

                                Wave_3color_path1_c1_way1.Fill = new SolidColorBrush(colorA);
                                Wave_3color_path1_c2_way1.Fill = new SolidColorBrush(colorB);
                                Wave_3color_path1_c3_way1.Fill = new SolidColorBrush(colorC);

                                Wave_3color_path2_c1_way1.Fill = new SolidColorBrush(colorA);
                                Wave_3color_path2_c2_way1.Fill = new SolidColorBrush(colorB);
                                Wave_3color_path2_c3_way1.Fill = new SolidColorBrush(colorC);

                                Wave_3color_path3_c1_way1.Fill = new SolidColorBrush(colorA);
                                Wave_3color_path3_c2_way1.Fill = new SolidColorBrush(colorB);
                                Wave_3color_path3_c3_way1.Fill = new SolidColorBrush(colorC);

                                Array_Storyboard[0] = this.TryFindResource("Wave_3color_way1") as Storyboard;

                                if (Array_Storyboard[0] != null)
                                    Array_Storyboard[0].Begin();
                            }
                        }
                        // Shown for both the rainbow and the coloured wave, after the Storyboard
                        // has been started.
                        Animation.Visibility = Visibility.Visible;
                    }
                    break;

                //ColorCycle
                case 2:
                    // As with Wave, rainbow mode uses a prebuilt Storyboard and skips setting
                    // fills.
                    if (bRainbowMode.Equals(true))
                    {
                        Array_Storyboard[0] = this.TryFindResource("ColorCycle_Rainbow") as Storyboard;

                        if (Array_Storyboard[0] != null)
                            Array_Storyboard[0].Begin();
                    }
                    else if (bRainbowMode.Equals(false))
                    {
                        // Colour cycle takes its three colours from multi-colour slots 0 to 2, not
                        // from In_ColorValue; only the alpha depends on the caller's colour.
                        System.Windows.Media.Color color1 = System.Windows.Media.Color.FromArgb(isBlack, MainData.main_window.Array_MultiColorValue[0][0],
                                                                                                         MainData.main_window.Array_MultiColorValue[0][1],
                                                                                                         MainData.main_window.Array_MultiColorValue[0][2]);

                        System.Windows.Media.Color color2 = System.Windows.Media.Color.FromArgb(isBlack, MainData.main_window.Array_MultiColorValue[1][0],
                                                                                                          MainData.main_window.Array_MultiColorValue[1][1],
                                                                                                          MainData.main_window.Array_MultiColorValue[1][2]);

                        System.Windows.Media.Color color3 = System.Windows.Media.Color.FromArgb(isBlack, MainData.main_window.Array_MultiColorValue[2][0],
                                                                                                          MainData.main_window.Array_MultiColorValue[2][1],
                                                                                                          MainData.main_window.Array_MultiColorValue[2][2]);

                        ColorCycle_3color_c1.Fill = new SolidColorBrush(color1);
                        ColorCycle_3color_c2.Fill = new SolidColorBrush(color2);
                        ColorCycle_3color_c3.Fill = new SolidColorBrush(color3);
                        // Fills are assigned before Begin so the Storyboard starts on the new
                        // colours.
                        Array_Storyboard[0] = this.TryFindResource("ColorCycle_3color") as Storyboard;

                        if (Array_Storyboard[0] != null)
                            Array_Storyboard[0].Begin();
                    }

                    Animation.Visibility = Visibility.Visible;
                    break;

                //Flowing
                case 3:
                    // Declared inside case 3, but in C# its scope is the whole switch block, so
                    // cases 4 and 6 to 11 assign this same variable; moving the declaration into
                    // one case breaks those later cases.
                    System.Windows.Media.Color color;
                    if (bRainbowMode.Equals(true))
                    {
                        Array_Storyboard[0] = this.TryFindResource("Flowing_Rainbow") as Storyboard;

                        if (Array_Storyboard[0] != null)
                            Array_Storyboard[0].Begin();
                    }
                    else if (bRainbowMode.Equals(false))
                    {
                        // Single-colour styles take RGB straight from In_ColorValue, and all three
                        // flowing paths share that one colour.
                        color = System.Windows.Media.Color.FromArgb(isBlack, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]);
                        Flowing_1color_path1.Fill = new SolidColorBrush(color);
                        Flowing_1color_path2.Fill = new SolidColorBrush(color);
                        Flowing_1color_path3.Fill = new SolidColorBrush(color);

                        Array_Storyboard[0] = this.TryFindResource("Flowing_1color") as Storyboard;

                        if (Array_Storyboard[0] != null)
                            Array_Storyboard[0].Begin();
                    }
                    Animation.Visibility = Visibility.Visible;
                    break;

                //Whirling
                case 4:
                    if (bRainbowMode.Equals(true))
                    {
                        Array_Storyboard[0] = this.TryFindResource("Whirling_Rainbow") as Storyboard;

                        if (Array_Storyboard[0] != null)
                            Array_Storyboard[0].Begin();
                    }
                    else if (bRainbowMode.Equals(false))
                    {
                        // Whirling uses one shape, filled with the caller's colour.
                        color = System.Windows.Media.Color.FromArgb(isBlack, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]);
                        Whirling_1color.Fill = new SolidColorBrush(color);
                        Array_Storyboard[0] = this.TryFindResource("Whirling_1color") as Storyboard;

                        if (Array_Storyboard[0] != null)
                            Array_Storyboard[0].Begin();
                    }
                    Animation.Visibility = Visibility.Visible;
                    break;
                //Lighting
                case 5:
                    // Lightning sets no colours and ignores rainbow mode; its look comes entirely
                    // from the Storyboard resource.
                    Array_Storyboard[0] = this.TryFindResource("Lighting") as Storyboard;

                    if (Array_Storyboard[0] != null)
                        Array_Storyboard[0].Begin();

                    Animation.Visibility = Visibility.Visible;
                    break;
                //Fade in
                case 6:
                    // Fade in uses only the first two multi-colour slots, so Array_MultiColorValue
                    // needs at least two entries here.
                    color = System.Windows.Media.Color.FromArgb(isBlack, MainData.main_window.Array_MultiColorValue[0][0],
                                                                         MainData.main_window.Array_MultiColorValue[0][1], 
                                                                         MainData.main_window.Array_MultiColorValue[0][2]);
                    Fade_in_2color_c1.Fill = new SolidColorBrush(color);

                    color = System.Windows.Media.Color.FromArgb(isBlack, MainData.main_window.Array_MultiColorValue[1][0],
                                                                         MainData.main_window.Array_MultiColorValue[1][1],
                                                                         MainData.main_window.Array_MultiColorValue[1][2]);
                    Fade_in_2color_c2.Fill = new SolidColorBrush(color);

                    Array_Storyboard[0] = this.TryFindResource("Fade_in_2color") as Storyboard;

                    if (Array_Storyboard[0] != null)
                        Array_Storyboard[0].Begin();

                    Animation.Visibility = Visibility.Visible;
                    break;

                //Breath
                case 7:
                    // Breathing reads the same two multi-colour slots as Fade in and fills its own
                    // pair of shapes.
                    color = System.Windows.Media.Color.FromArgb(isBlack, MainData.main_window.Array_MultiColorValue[0][0],
                                                                         MainData.main_window.Array_MultiColorValue[0][1], 
                                                                         MainData.main_window.Array_MultiColorValue[0][2]);
                    Breath_2color_c1.Fill = new SolidColorBrush(color);

                    color = System.Windows.Media.Color.FromArgb(isBlack, MainData.main_window.Array_MultiColorValue[1][0],
                                                                         MainData.main_window.Array_MultiColorValue[1][1],
                                                                         MainData.main_window.Array_MultiColorValue[1][2]);
                    Breath_2color_c2.Fill = new SolidColorBrush(color);

                    Array_Storyboard[0] = this.TryFindResource("Breath_2color") as Storyboard;

                    if (Array_Storyboard[0] != null)
                        Array_Storyboard[0].Begin();

                    Animation.Visibility = Visibility.Visible;
                    break;

                //Flashing
                case 8:
                    // Flashing is a single-colour style and ignores rainbow mode and the
                    // multi-colour slots.
                    color = System.Windows.Media.Color.FromArgb(isBlack, In_ColorValue[0],
                                                                         In_ColorValue[1],
                                                                         In_ColorValue[2]);

                    Flashing.Fill = new SolidColorBrush(color);

                    Array_Storyboard[0] = this.TryFindResource("Flashing_1color") as Storyboard;

                    if (Array_Storyboard[0] != null)
                        Array_Storyboard[0].Begin();

                    Animation.Visibility = Visibility.Visible;
                    break;

                //Double Flashing
                case 9:
                    // Double flashing uses the caller's colour in the same way as Flashing, with
                    // its own shape and Storyboard.
                    color = System.Windows.Media.Color.FromArgb(isBlack, In_ColorValue[0],
                                                                         In_ColorValue[1],
                                                                         In_ColorValue[2]);

                    DoubleFlashing.Fill = new SolidColorBrush(color);

                    Array_Storyboard[0] = this.TryFindResource("DoubleFlashing_1color") as Storyboard;

                    if (Array_Storyboard[0] != null)
                        Array_Storyboard[0].Begin();

                    Animation.Visibility = Visibility.Visible;
                    break;
                //Steady
                case 10:
                    // Steady runs no Storyboard; slot 0 still holds the effect stopped above,
                    // which is harmless to stop again on the next call.
                    color = System.Windows.Media.Color.FromArgb(isBlack, In_ColorValue[0],
                                                                         In_ColorValue[1],
                                                                         In_ColorValue[2]);

                    // Animation stays hidden here, so only this static fill is seen.
                    Steady.Fill = new SolidColorBrush(color);
                    break;

                //No_Animation
                case 11:
                    // No animation shows plain white, but with the isBlack alpha, so a black input
                    // colour makes even this fully transparent.
                    color = System.Windows.Media.Color.FromArgb(isBlack, 0xFF, 0xFF, 0xFF);
                    Steady.Fill = new SolidColorBrush(color);
                    break;
            }
        }
    }
}
