/*
 * Drives a preview of one graphics-card lighting zone inside a WPF user control. The constructor
 * loads a background picture into the bg image from a fixed folder under Program Files (x86).
 * SetStyleEffect then takes a style index and a color, stops whatever storyboard is running and
 * clears the overlays. It then recolors the shapes for the chosen style and starts the matching
 * storyboard resource. Multi-color styles read their colors from
 * MainData.main_window.Array_MultiColorValue instead of from the passed color, and Wave also reads
 * MainData.main_window.CurrentDirection.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;

namespace UC_Mystic_Light.Animation_VGA
{
    public partial class UC_Panel_4000_AD107_GAMING_SLIM_W_MS71 : UserControl
    {
        #region  "Set Storyboard "
        /// <summary>
        /// Holds the one running storyboard. Every style writes slot 0, so the next SetStyleEffect
        /// call can find and stop it before starting another.
        /// </summary>
        private Storyboard[] Array_Storyboard = new Storyboard[1];
        /// <summary>
        /// Listed in the same order as the case numbers in SetStyleEffect: Animation_Off is 0,
        /// Animations_Wave is 1 and Animation_NoAnimation is 9.
        /// </summary>
        private String[] ItemStylesName = new string[]{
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
        #endregion


        public UC_Panel_4000_AD107_GAMING_SLIM_W_MS71()
        {
            // Must run first so that the bg element from the XAML exists before its Source is set.
            InitializeComponent();
            try
            {
                // The image is built between BeginInit and EndInit so that CacheOption and
                // UriSource take effect together when EndInit loads it.
                BitmapImage bitmapimg = new BitmapImage();
                bitmapimg.BeginInit();
                // OnLoad reads the whole file during EndInit and keeps the pixels in memory, so
                // the file is not held open afterwards.
                bitmapimg.CacheOption = BitmapCacheOption.OnLoad;
                bitmapimg.UriSource = new Uri(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + @"\MSI\PELRAVEL Center\Mystic Light\Images\MiddleZone\Style_Button_VGA", "AD107_GAMING_SLIM_W_4090_MS51.png.png"));
                bitmapimg.EndInit();
                this.bg.Source = bitmapimg;
            }
            catch (Exception ex)
            {
                // A missing or unreadable image file lands here. The error text is logged and bg
                // keeps whatever the XAML gave it, so the control still builds.
                MainData.LogMessage.WriteErrLog(ex.ToString());
            }
        }

        /// <summary>
        /// In_StyleIndex follows the order of ItemStylesName, 0 to 9. In_ColorValue must have at
        /// least three bytes (R, G, B) even for Off, rainbow and multi-color styles, because it is
        /// indexed before the switch.
        /// </summary>
        public void SetStyleEffect(bool In_AllArea, int In_Area, int In_StyleIndex, Byte[] In_ColorValue, bool bRainbowMode = false)
        {
            // Only zone 1 exists on this panel, so a call for any other single zone is ignored.
            // When In_AllArea is true, In_Area is not checked.
            if (In_AllArea == false && In_Area != 1)
            {
                return;
            }

            // Initail UI
            for (int i = 0; i < Array_Storyboard.Length; i++)
            {
                if (Array_Storyboard[i] != null)
                {
                    // Stopping the old storyboard first means two animations never run at once
                    // when the style changes.
                    Array_Storyboard[i].Stop();
                }
            }
            // Resets to a blank state: the animation layer is hidden and the steady shape is
            // filled with fully transparent black. Each case then turns back on only what it uses.
            this.Animation.Visibility = Visibility.Hidden;
            Steady.Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));

            // Alpha for every brush built below: 255 normally, but 0 when the passed color is
            // exactly (0,0,0). For example, black in NoAnimation gives a transparent Steady fill,
            // not a black one.
            Byte alause = Convert.ToByte(255);
            // The same alpha is applied to the multi-color brushes, so black here also hides the
            // Wave, Color Cycle, Fade in and Breath colors even when the shared array holds other
            // colors.
            if (In_ColorValue[0] == 0 && In_ColorValue[1] == 0 && In_ColorValue[2] == 0)
            {
                alause = Convert.ToByte(0);
            }

            switch (In_StyleIndex)
            {
                // Off adds nothing, so the reset above stays: animation hidden and steady shape
                // transparent.
                case 0:
                    break;

                case 1: //Wave
                    // Called just before CurrentDirection is read below.
                    MainData.GetRegKey("LED", "VGA DIRECTION");
                    if (bRainbowMode.Equals(true))
                    {
                        // Direction 1 selects the way2 shapes and storyboards. Any other value,
                        // such as 0, selects way1.
                        if (MainData.main_window.CurrentDirection.Equals(1))
                        {
                            Array_Storyboard[0] = this.TryFindResource("Wave_Rainbow_way2") as Storyboard;
                            // TryFindResource returns null when no resource has that key. Begin is
                            // then skipped, but the animation layer is still made visible below.
                            if (Array_Storyboard[0] != null)
                            {
                                Array_Storyboard[0].Begin();
                            }
                        }
                        else
                        {
                            Array_Storyboard[0] = this.TryFindResource("Wave_Rainbow_way1") as Storyboard;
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
                            // Wave uses the first three entries of Array_MultiColorValue, and each
                            // entry needs at least three bytes. The colors are set before Begin so
                            // the storyboard starts with them.
                            Wave_3color_path1_c1_way2.Fill = new SolidColorBrush(Color.FromArgb(alause, MainData.main_window.Array_MultiColorValue[0][0], MainData.main_window.Array_MultiColorValue[0][1], MainData.main_window.Array_MultiColorValue[0][2]));
                            Wave_3color_path1_c2_way2.Fill = new SolidColorBrush(Color.FromArgb(alause, MainData.main_window.Array_MultiColorValue[1][0], MainData.main_window.Array_MultiColorValue[1][1], MainData.main_window.Array_MultiColorValue[1][2]));
                            Wave_3color_path1_c3_way2.Fill = new SolidColorBrush(Color.FromArgb(alause, MainData.main_window.Array_MultiColorValue[2][0], MainData.main_window.Array_MultiColorValue[2][1], MainData.main_window.Array_MultiColorValue[2][2]));

                            Array_Storyboard[0] = this.TryFindResource("Wave_3color_way2") as Storyboard;
                            if (Array_Storyboard[0] != null)
                            {
                                Array_Storyboard[0].Begin();
                            }
                        }
                        else
                        {
                            Wave_3color_path1_c1_way1.Fill = new SolidColorBrush(Color.FromArgb(alause, MainData.main_window.Array_MultiColorValue[0][0], MainData.main_window.Array_MultiColorValue[0][1], MainData.main_window.Array_MultiColorValue[0][2]));
                            Wave_3color_path1_c2_way1.Fill = new SolidColorBrush(Color.FromArgb(alause, MainData.main_window.Array_MultiColorValue[1][0], MainData.main_window.Array_MultiColorValue[1][1], MainData.main_window.Array_MultiColorValue[1][2]));
                            Wave_3color_path1_c3_way1.Fill = new SolidColorBrush(Color.FromArgb(alause, MainData.main_window.Array_MultiColorValue[2][0], MainData.main_window.Array_MultiColorValue[2][1], MainData.main_window.Array_MultiColorValue[2][2]));

                            Array_Storyboard[0] = this.TryFindResource("Wave_3color_way1") as Storyboard;
                            if (Array_Storyboard[0] != null)
                            {
                                Array_Storyboard[0].Begin();
                            }
                        }
                    }
                    // Shown after the storyboard starts, whichever branch was taken.
                    this.Animation.Visibility = Visibility.Visible;
                    break;

                case 2: //Color Cycle                                   
                    if (bRainbowMode.Equals(true))
                    {
                        Array_Storyboard[0] = this.TryFindResource("ColorCycle_Rainbow") as Storyboard;
                        if (Array_Storyboard[0] != null)
                        {
                            Array_Storyboard[0].Begin();
                        }
                    }
                    else if (bRainbowMode.Equals(false))
                    {
                        // Color Cycle uses the same three shared colors as Wave, and it has one
                        // layout with no direction.
                        ColorCycle_3color_c1.Fill = new SolidColorBrush(Color.FromArgb(alause, MainData.main_window.Array_MultiColorValue[0][0], MainData.main_window.Array_MultiColorValue[0][1], MainData.main_window.Array_MultiColorValue[0][2]));
                        ColorCycle_3color_c2.Fill = new SolidColorBrush(Color.FromArgb(alause, MainData.main_window.Array_MultiColorValue[1][0], MainData.main_window.Array_MultiColorValue[1][1], MainData.main_window.Array_MultiColorValue[1][2]));
                        ColorCycle_3color_c3.Fill = new SolidColorBrush(Color.FromArgb(alause, MainData.main_window.Array_MultiColorValue[2][0], MainData.main_window.Array_MultiColorValue[2][1], MainData.main_window.Array_MultiColorValue[2][2]));

                        Array_Storyboard[0] = this.TryFindResource("ColorCycle_3color") as Storyboard;
                        if (Array_Storyboard[0] != null)
                        {
                            Array_Storyboard[0].Begin();
                        }
                    }
                    this.Animation.Visibility = Visibility.Visible;
                    break;

                case 3: //Flowing
                    if (bRainbowMode.Equals(true))
                    {
                        Array_Storyboard[0] = this.TryFindResource("Flowing_Rainbow") as Storyboard;
                        if (Array_Storyboard[0] != null)
                        {
                            Array_Storyboard[0].Begin();
                        }
                    }
                    else if (bRainbowMode.Equals(false))
                    {
                        // Flowing uses the passed color, not the shared array.
                        Flowing_1color_path1.Fill = new SolidColorBrush(Color.FromArgb(alause, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                        Array_Storyboard[0] = this.TryFindResource("Flowing_1color") as Storyboard;
                        if (Array_Storyboard[0] != null)
                        {
                            Array_Storyboard[0].Begin();
                        }
                    }
                    this.Animation.Visibility = Visibility.Visible;
                    break;

                case 4: //Lightning  

                    // Lightning sets no colors; its storyboard runs with whatever the resource
                    // already defines.
                    Array_Storyboard[0] = this.TryFindResource("Lighting") as Storyboard;
                    if (Array_Storyboard[0] != null)
                    {
                        Array_Storyboard[0].Begin();
                    }

                    this.Animation.Visibility = Visibility.Visible;
                    break;

                case 5: //Fade in
                    // Fade in needs only the first two entries of Array_MultiColorValue.
                    Fade_in_2color_c1.Fill = new SolidColorBrush(Color.FromArgb(alause, MainData.main_window.Array_MultiColorValue[0][0], MainData.main_window.Array_MultiColorValue[0][1], MainData.main_window.Array_MultiColorValue[0][2]));
                    Fade_in_2color_c2.Fill = new SolidColorBrush(Color.FromArgb(alause, MainData.main_window.Array_MultiColorValue[1][0], MainData.main_window.Array_MultiColorValue[1][1], MainData.main_window.Array_MultiColorValue[1][2]));
                    Array_Storyboard[0] = this.TryFindResource("Fade_in_2color") as Storyboard;
                    if (Array_Storyboard[0] != null)
                    {
                        Array_Storyboard[0].Begin();
                    }

                    this.Animation.Visibility = Visibility.Visible;
                    break;

                case 6: //Breath
                    // Breath uses the same two shared colors as Fade in.
                    Breath_2color_c1.Fill = new SolidColorBrush(Color.FromArgb(alause, MainData.main_window.Array_MultiColorValue[0][0], MainData.main_window.Array_MultiColorValue[0][1], MainData.main_window.Array_MultiColorValue[0][2]));
                    Breath_2color_c2.Fill = new SolidColorBrush(Color.FromArgb(alause, MainData.main_window.Array_MultiColorValue[1][0], MainData.main_window.Array_MultiColorValue[1][1], MainData.main_window.Array_MultiColorValue[1][2]));
                    Array_Storyboard[0] = this.TryFindResource("Breath_2color") as Storyboard;
                    if (Array_Storyboard[0] != null)
                    {
                        Array_Storyboard[0].Begin();
                    }
                    this.Animation.Visibility = Visibility.Visible;
                    break;

                case 7: //Flashing    
                    // Flashing and Double Flashing use the passed color, like Flowing.
                    Flashing.Fill = new SolidColorBrush(Color.FromArgb(alause, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Array_Storyboard[0] = this.TryFindResource("Flashing_1color") as Storyboard;
                    if (Array_Storyboard[0] != null)
                    {
                        Array_Storyboard[0].Begin();
                    }

                    this.Animation.Visibility = Visibility.Visible;
                    break;

                case 8: //Double Flashing
                    DoubleFlashing.Fill = new SolidColorBrush(Color.FromArgb(alause, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Array_Storyboard[0] = this.TryFindResource("DoubleFlashing_1color") as Storyboard;
                    if (Array_Storyboard[0] != null)
                    {
                        Array_Storyboard[0].Begin();
                    }
                    this.Animation.Visibility = Visibility.Visible;
                    break;

                case 9: //NoAnimation
                    // Steady color only: no storyboard is started and the animation layer stays
                    // hidden from the reset.
                    Steady.Fill = new SolidColorBrush(Color.FromArgb(alause, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    break;

                // Unknown indexes act like Off and leave the cleared state.
                default:
                    break;
            }
        }


    }
}
