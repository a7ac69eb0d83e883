/*
 * Drives the preview of one graphics-card lighting zone: the constructor loads a background image,
 * and SetStyleEffect maps a style index to one storyboard from the control's resources, sets the
 * brush fills that storyboard animates, and starts it. At most one storyboard runs at a time,
 * because the single slot in Array_Storyboard is stopped before a new one is chosen. Colors come
 * either from the caller's In_ColorValue or from MainData.main_window.Array_MultiColorValue, and a
 * rainbow flag swaps the colored storyboards for rainbow ones. The steady style paints the Steady
 * shape instead of running an animation.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;

namespace UC_Mystic_Light.Animation_VGA
{
    /// <summary>
    /// UC_Panel_4000_AD107_GAMING_SLIM_MS71.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_4000_AD107_GAMING_SLIM_MS71 : UserControl
    {
        /// <summary>
        /// Holds the storyboard that is currently running, if any. Only index 0 is ever written, so
        /// each new style replaces the previous one after it has been stopped.
        /// </summary>
        Storyboard[] Array_Storyboard = new Storyboard[1];
        string[] ItemStylesName = new string[] { "Animation_Off", "Animations_Wave", "Animations_ColorCycle", "Animations_Flowing", "Animations_Lightning", "Animations_FadeIn", "Animation_Breathing", "Animation_Flashing", "Animation_Doubleflashing", "Animation_NoAnimation" };

        /// <summary>
        /// Loads the panel background once, when the control is built. A failure is logged and does
        /// not stop the control from being created.
        /// </summary>
        public UC_Panel_4000_AD107_GAMING_SLIM_MS71()
        {
            // InitializeComponent must run first so that bg and the other named elements exist
            // before the image is assigned to them.
            InitializeComponent();

            try
            {
                var bi = new BitmapImage();
                bi.BeginInit();
                // OnLoad makes the file be read while EndInit runs, so a load problem surfaces
                // inside this try block.
                bi.CacheOption = BitmapCacheOption.OnLoad;
                // The image path is built under the 32-bit Program Files folder, so it follows
                // wherever that folder is on the machine rather than a fixed drive.
                string strInstallPath = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86);
                string filePath = System.IO.Path.Combine(strInstallPath + @"\MSI\PELRAVEL Center\Mystic Light\Images\MiddleZone\Style_Button_VGA", "AD107_GAMING_SLIM_4090_MS51.png");
                bi.UriSource = new Uri(filePath);
                bi.EndInit();
                bg.Source = bi;
            }
            catch (Exception callException)
            {
                // After a failure, bg keeps the source it had before the attempt.
                MainData.LogMessage.WriteErrLog(callException.ToString());
            }
        }

        /// <summary>
        /// In_ColorValue must hold at least three bytes, read as red, green and blue, because they
        /// are read on every call that passes the area check. In_StyleIndex selects a case below.
        /// An index of 0, or any value without a case, leaves the panel blank after the reset.
        /// </summary>
        public void SetStyleEffect(bool In_AllArea, int In_Area, int In_StyleIndex, byte[] In_ColorValue, bool bRainbowMode = false)
        {
            // In_AllArea true applies the style whatever In_Area is; otherwise only area 1 gets
            // through. Example: In_AllArea false with In_Area 2 returns at once and leaves the
            // running animation untouched.
            if (In_AllArea == false && In_Area != 1)
            {
                return;
            }

            // Stop the previous storyboard before anything else; otherwise it would keep animating
            // its shapes underneath the new style.
            for (int i = 0; i < Array_Storyboard.Count(); i++)
            {
                if (Array_Storyboard[i] != null)
                {
                    Array_Storyboard[i].Stop();
                }
            }

            // Reset to a blank state by hiding the animated layer and making the steady shape
            // fully transparent. Each case below turns back on only what it uses.
            Animation.Visibility = Visibility.Hidden;
            Steady.Fill = new SolidColorBrush(Color.FromArgb(0x00, 0x00, 0x00, 0x00));
            byte In_AlphaValue = 0xFF;
            // Pure black counts as off: color 0,0,0 gives alpha 0. That alpha also applies to the
            // multi-color fills below, so with In_ColorValue 0,0,0 even red entries in
            // Array_MultiColorValue are drawn transparent. Any other color, for example 0,0,1,
            // keeps alpha 0xFF.
            if (In_ColorValue[0] == 0 && In_ColorValue[1] == 0 && In_ColorValue[2] == 0)
            {
                In_AlphaValue = 0x00;
            }

            switch (In_StyleIndex)
            {
                case 1:   //波浪
                    {
                        // The direction lookup runs before CurrentDirection is read below. A
                        // CurrentDirection of 1 picks the way2 storyboards, and any other value
                        // picks way1.
                        MainData.GetRegKey("LED", "VGA DIRECTION");
                        if (bRainbowMode.Equals(true))
                        {
                            if (MainData.main_window.CurrentDirection.Equals(1))
                            {
                                // TryFindResource returns null rather than throwing when the key
                                // is absent, so the null check simply skips starting an animation.
                                Array_Storyboard[0] = this.TryFindResource("Wave_Rainbow_way2") as Storyboard;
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
                                // The three fills come from the first three entries of
                                // Array_MultiColorValue, each read as red, green and blue. The
                                // way1 branch fills the matching way1 shapes the same way.
                                Wave_3color_path1_c1_way2.Fill = new SolidColorBrush(Color.FromArgb(In_AlphaValue, MainData.main_window.Array_MultiColorValue[0][0], MainData.main_window.Array_MultiColorValue[0][1], MainData.main_window.Array_MultiColorValue[0][2]));
                                Wave_3color_path1_c2_way2.Fill = new SolidColorBrush(Color.FromArgb(In_AlphaValue, MainData.main_window.Array_MultiColorValue[1][0], MainData.main_window.Array_MultiColorValue[1][1], MainData.main_window.Array_MultiColorValue[1][2]));
                                Wave_3color_path1_c3_way2.Fill = new SolidColorBrush(Color.FromArgb(In_AlphaValue, MainData.main_window.Array_MultiColorValue[2][0], MainData.main_window.Array_MultiColorValue[2][1], MainData.main_window.Array_MultiColorValue[2][2]));
                                Array_Storyboard[0] = this.TryFindResource("Wave_3color_way2") as Storyboard;
                                if (Array_Storyboard[0] != null)
                                {
                                    Array_Storyboard[0].Begin();
                                }
                            }
                            else
                            {
                                Wave_3color_path1_c1_way1.Fill = new SolidColorBrush(Color.FromArgb(In_AlphaValue, MainData.main_window.Array_MultiColorValue[0][0], MainData.main_window.Array_MultiColorValue[0][1], MainData.main_window.Array_MultiColorValue[0][2]));
                                Wave_3color_path1_c2_way1.Fill = new SolidColorBrush(Color.FromArgb(In_AlphaValue, MainData.main_window.Array_MultiColorValue[1][0], MainData.main_window.Array_MultiColorValue[1][1], MainData.main_window.Array_MultiColorValue[1][2]));
                                Wave_3color_path1_c3_way1.Fill = new SolidColorBrush(Color.FromArgb(In_AlphaValue, MainData.main_window.Array_MultiColorValue[2][0], MainData.main_window.Array_MultiColorValue[2][1], MainData.main_window.Array_MultiColorValue[2][2]));
                                Array_Storyboard[0] = this.TryFindResource("Wave_3color_way1") as Storyboard;
                                if (Array_Storyboard[0] != null)
                                {
                                    Array_Storyboard[0].Begin();
                                }
                            }
                        }
                        // The layer is made visible whether or not a storyboard was found and
                        // started.
                        Animation.Visibility = Visibility.Visible;
                    }
                    break;
                case 2:   //彩虹
                    // With bRainbowMode set, the rainbow storyboard runs and no fills are set, so
                    // the colors from both sources are ignored.
                    if (bRainbowMode.Equals(true))
                    {
                        Array_Storyboard[0] = this.TryFindResource("ColorCycle_Rainbow") as Storyboard;
                        if (Array_Storyboard[0] != null)
                        {
                            Array_Storyboard[0].Begin();
                        }
                    }
                    else
                    {
                        // The three-color cycle uses entries 0 to 2 of Array_MultiColorValue. Here
                        // In_ColorValue supplies only the alpha.
                        ColorCycle_3color_c1.Fill = new SolidColorBrush(Color.FromArgb(In_AlphaValue, MainData.main_window.Array_MultiColorValue[0][0], MainData.main_window.Array_MultiColorValue[0][1], MainData.main_window.Array_MultiColorValue[0][2]));
                        ColorCycle_3color_c2.Fill = new SolidColorBrush(Color.FromArgb(In_AlphaValue, MainData.main_window.Array_MultiColorValue[1][0], MainData.main_window.Array_MultiColorValue[1][1], MainData.main_window.Array_MultiColorValue[1][2]));
                        ColorCycle_3color_c3.Fill = new SolidColorBrush(Color.FromArgb(In_AlphaValue, MainData.main_window.Array_MultiColorValue[2][0], MainData.main_window.Array_MultiColorValue[2][1], MainData.main_window.Array_MultiColorValue[2][2]));
                        Array_Storyboard[0] = this.TryFindResource("ColorCycle_3color") as Storyboard;
                        if (Array_Storyboard[0] != null)
                        {
                            Array_Storyboard[0].Begin();
                        }
                    }
                    Animation.Visibility = Visibility.Visible;
                    break;
                case 3:   //流光
                    if (bRainbowMode.Equals(true))
                    {
                        Array_Storyboard[0] = this.TryFindResource("Flowing_Rainbow") as Storyboard;
                        if (Array_Storyboard[0] != null)
                        {
                            Array_Storyboard[0].Begin();
                        }
                    }
                    else
                    {
                        // The single-color styles (this one, flashing and double flashing) take
                        // their color straight from In_ColorValue rather than from
                        // Array_MultiColorValue.
                        Flowing_1color_path1.Fill = new SolidColorBrush(Color.FromArgb(In_AlphaValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Array_Storyboard[0] = this.TryFindResource("Flowing_1color") as Storyboard;
                        if (Array_Storyboard[0] != null)
                        {
                            Array_Storyboard[0].Begin();
                        }
                    }
                    Animation.Visibility = Visibility.Visible;
                    break;
                case 4:   //閃電
                    // Lightning takes no color from either source, so neither the rainbow flag nor
                    // the alpha derived above has any effect on it.
                    Array_Storyboard[0] = this.TryFindResource("Lighting") as Storyboard;
                    if (Array_Storyboard[0] != null)
                    {
                        Array_Storyboard[0].Begin();
                    }
                    Animation.Visibility = Visibility.Visible;
                    break;
                case 5:   //漸入
                    // The two-color styles read only entries 0 and 1 of Array_MultiColorValue, so
                    // those two entries must exist with three bytes each.
                    Fade_in_2color_c1.Fill = new SolidColorBrush(Color.FromArgb(In_AlphaValue, MainData.main_window.Array_MultiColorValue[0][0], MainData.main_window.Array_MultiColorValue[0][1], MainData.main_window.Array_MultiColorValue[0][2]));
                    Fade_in_2color_c2.Fill = new SolidColorBrush(Color.FromArgb(In_AlphaValue, MainData.main_window.Array_MultiColorValue[1][0], MainData.main_window.Array_MultiColorValue[1][1], MainData.main_window.Array_MultiColorValue[1][2]));
                    Array_Storyboard[0] = this.TryFindResource("Fade_in_2color") as Storyboard;
                    if (Array_Storyboard[0] != null)
                    {
                        Array_Storyboard[0].Begin();
                    }
                    Animation.Visibility = Visibility.Visible;
                    break;
                case 6:   //呼吸
                    // This uses the same two-entry layout as the fade-in case, with the alpha
                    // still taken from In_ColorValue.
                    Breath_2color_c1.Fill = new SolidColorBrush(Color.FromArgb(In_AlphaValue, MainData.main_window.Array_MultiColorValue[0][0], MainData.main_window.Array_MultiColorValue[0][1], MainData.main_window.Array_MultiColorValue[0][2]));
                    Breath_2color_c2.Fill = new SolidColorBrush(Color.FromArgb(In_AlphaValue, MainData.main_window.Array_MultiColorValue[1][0], MainData.main_window.Array_MultiColorValue[1][1], MainData.main_window.Array_MultiColorValue[1][2]));
                    Array_Storyboard[0] = this.TryFindResource("Breath_2color") as Storyboard;
                    if (Array_Storyboard[0] != null)
                    {
                        Array_Storyboard[0].Begin();
                    }
                    Animation.Visibility = Visibility.Visible;
                    break;
                case 7:   //閃爍
                    Flashing.Fill = new SolidColorBrush(Color.FromArgb(In_AlphaValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Array_Storyboard[0] = this.TryFindResource("Flashing_1color") as Storyboard;
                    if (Array_Storyboard[0] != null)
                    {
                        Array_Storyboard[0].Begin();
                    }
                    Animation.Visibility = Visibility.Visible;
                    break;
                case 8:   //雙閃
                    DoubleFlashing.Fill = new SolidColorBrush(Color.FromArgb(In_AlphaValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Array_Storyboard[0] = this.TryFindResource("DoubleFlashing_1color") as Storyboard;
                    if (Array_Storyboard[0] != null)
                    {
                        Array_Storyboard[0].Begin();
                    }
                    Animation.Visibility = Visibility.Visible;
                    break;
                case 9:   //恆亮
                    // The steady style starts no storyboard and leaves Animation hidden.
                    // Array_Storyboard[0] keeps the stopped storyboard, which the next call stops
                    // again.
                    Steady.Fill = new SolidColorBrush(Color.FromArgb(In_AlphaValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    break;
            }
        }
    }
}
