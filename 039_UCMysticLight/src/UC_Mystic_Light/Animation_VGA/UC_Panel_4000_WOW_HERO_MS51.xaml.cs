/*
 * Shows a picture of a graphics card and previews a lighting style on it by starting WPF
 * storyboards defined as resources of this control. The constructor loads the picture once from a
 * fixed file and logs any failure instead of throwing. SetStyleEffect first stops the storyboard
 * left by the previous call, hides the animation layer and clears the steady layer. It then picks
 * a storyboard by style index, sets the fills it animates from either the passed colour or the
 * main window's multi-colour array, and starts it. A single storyboard slot is shared between
 * calls, so each call replaces what the one before it began.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

namespace UC_Mystic_Light.Animation_VGA
{
    public partial class UC_Panel_4000_WOW_HERO_MS51 : UserControl
    {
        /// <summary>
        /// Holds the storyboard started by the last SetStyleEffect call. Every storyboard this
        /// class starts is stored in slot 0, and the next call stops it before storing a new one,
        /// so previews never pile up.
        /// </summary>
        System.Windows.Media.Animation.Storyboard[] Array_Storyboard = new System.Windows.Media.Animation.Storyboard[1];

        private string[] ItemStylesName = { "Animation_Off", "Animations_Wave", "Animations_ColorCycle", "Animations_Flowing", "Animations_Lightning", "Animations_FadeIn", "Animation_Breathing", "Animation_Flashing", "Animation_Doubleflashing", "Animation_NoAnimation" };

        public UC_Panel_4000_WOW_HERO_MS51()
        {
            InitializeComponent();

            //顯示顯卡型號圖片
            try
            {
                // CacheOption OnLoad makes the bitmap read the whole file during EndInit, so the
                // image is complete once assigned to bg. Any exception while building the URI or
                // loading the file is caught and logged, and bg is left without a picture.
                System.Windows.Media.Imaging.BitmapImage imgSource_Rrgb = new System.Windows.Media.Imaging.BitmapImage();
                imgSource_Rrgb.BeginInit();
                imgSource_Rrgb.CacheOption = System.Windows.Media.Imaging.BitmapCacheOption.OnLoad;
                // The folder is the 32-bit Program Files folder plus a fixed subpath, and
                // Path.Combine appends the file name to it.
                imgSource_Rrgb.UriSource = new Uri(System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + @"\MSI\MSI Center\Mystic Light\Images\MiddleZone\Style_Button_VGA", "WOW_VGA4070TI_HERO.png"));
                imgSource_Rrgb.EndInit();
                bg.Source = imgSource_Rrgb;
            }
            catch (Exception ex)
            {
                MainData.LogMessage.WriteErrLog(ex.ToString());
            }
        }

        /// <summary>
        /// Expects In_ColorValue to hold at least three bytes read as red, green and blue.
        /// In_StyleIndex 1 to 9 selects an effect, and any other value, such as 0, leaves the panel
        /// blank after the reset below. bRainbowMode changes the result only for styles 1 to 3.
        /// </summary>
        public void SetStyleEffect(bool In_AllArea, int In_Area, int In_StyleIndex, byte[] In_ColorValue, bool bRainbowMode = false)
        {
            // The panel reacts only to an all-areas call or to area 1. A call for any other single
            // area returns before anything is stopped, so the current preview keeps running.
            if ((false == In_AllArea) && (1 != In_Area))
            {
                return;
            }

            // 停用所有動態設定
            for (int i = 0; i < Array_Storyboard.Length; i++)
            {
                // The slot is null before the first start, and also after a lookup that found no
                // storyboard, so it is checked before calling Stop.
                if (null != Array_Storyboard[i])
                {
                    Array_Storyboard[i].Stop();
                }
            }

            // Resets to a blank state, with the animation layer hidden and the steady layer
            // transparent, so each case below only turns on what it uses.
            Animation.Visibility = Visibility.Hidden;

            //關閉靜態
            Steady.Fill = new System.Windows.Media.SolidColorBrush(Color.FromArgb(0, 0, 0, 0));

            // Pure black means "off": an input of (0, 0, 0) gives alpha 0, so every fill set below
            // is fully transparent, while (0, 0, 1) keeps alpha 255.
            byte bAlpha = 255;
            if ((0 == In_ColorValue[0]) && (0 == In_ColorValue[1]) && (0 == In_ColorValue[2]))
            {
                bAlpha = 0;
            }

            switch (In_StyleIndex)
            {
                case 1:
                    //方式電腦的設定讀取VGA刷的是否為正向(OFF)或反向(ON)，0 為 OFF 正向，1 為 ON 反向
                    MainData.GetRegKey("LED", "VGA DIRECTION");

                    //是否為特徵色調設定的彩虹色特效
                    if (bRainbowMode.Equals(true))
                    {
                        // A CurrentDirection of 1 selects the "way2" storyboards and shapes, and
                        // any other value selects "way1".
                        if (MainData.main_window.CurrentDirection.Equals(1))
                        {
                            // TryFindResource returns null when no resource has the key, and the
                            // "as" cast gives null for a resource of another type. In either case
                            // nothing starts, but the animation layer is still made visible below.
                            Array_Storyboard[0] = TryFindResource("Wave_Rainbow_way2") as System.Windows.Media.Animation.Storyboard;
                            if (null != Array_Storyboard[0])
                            {
                                Array_Storyboard[0].Begin();
                            }
                        }
                        else
                        {
                            Array_Storyboard[0] = TryFindResource("Wave_Rainbow_way1") as System.Windows.Media.Animation.Storyboard;
                            if (null != Array_Storyboard[0])
                            {
                                Array_Storyboard[0].Begin();
                            }
                        }
                    }
                    else if (bRainbowMode.Equals(false))
                    {
                        if (MainData.main_window.CurrentDirection.Equals(1))
                        {
                            // The three colours come from entries 0 to 2 of the main window's
                            // Array_MultiColorValue, with bytes [0], [1] and [2] as red, green and
                            // blue. Alpha still comes from In_ColorValue, so a black In_ColorValue
                            // hides all three colours.
                            Wave_3color_path1_c1_way2.Fill = new System.Windows.Media.SolidColorBrush(Color.FromArgb(bAlpha, MainData.main_window.Array_MultiColorValue[0][0], MainData.main_window.Array_MultiColorValue[0][1], MainData.main_window.Array_MultiColorValue[0][2]));
                            Wave_3color_path1_c2_way2.Fill = new System.Windows.Media.SolidColorBrush(Color.FromArgb(bAlpha, MainData.main_window.Array_MultiColorValue[1][0], MainData.main_window.Array_MultiColorValue[1][1], MainData.main_window.Array_MultiColorValue[1][2]));
                            Wave_3color_path1_c3_way2.Fill = new System.Windows.Media.SolidColorBrush(Color.FromArgb(bAlpha, MainData.main_window.Array_MultiColorValue[2][0], MainData.main_window.Array_MultiColorValue[2][1], MainData.main_window.Array_MultiColorValue[2][2]));
                            Array_Storyboard[0] = TryFindResource("Wave_3color_way2") as System.Windows.Media.Animation.Storyboard;
                            if (null != Array_Storyboard[0])
                            {
                                Array_Storyboard[0].Begin();
                            }
                        }
                        else
                        {
                            Wave_3color_path1_c1_way1.Fill = new System.Windows.Media.SolidColorBrush(Color.FromArgb(bAlpha, MainData.main_window.Array_MultiColorValue[0][0], MainData.main_window.Array_MultiColorValue[0][1], MainData.main_window.Array_MultiColorValue[0][2]));
                            Wave_3color_path1_c2_way1.Fill = new System.Windows.Media.SolidColorBrush(Color.FromArgb(bAlpha, MainData.main_window.Array_MultiColorValue[1][0], MainData.main_window.Array_MultiColorValue[1][1], MainData.main_window.Array_MultiColorValue[1][2]));
                            Wave_3color_path1_c3_way1.Fill = new System.Windows.Media.SolidColorBrush(Color.FromArgb(bAlpha, MainData.main_window.Array_MultiColorValue[2][0], MainData.main_window.Array_MultiColorValue[2][1], MainData.main_window.Array_MultiColorValue[2][2]));
                            Array_Storyboard[0] = TryFindResource("Wave_3color_way1") as System.Windows.Media.Animation.Storyboard;
                            if (null != Array_Storyboard[0])
                            {
                                Array_Storyboard[0].Begin();
                            }
                        }
                    }

                    // The layer is shown whether or not a storyboard was found, so a missing
                    // resource shows the shapes unanimated.
                    Animation.Visibility = Visibility.Visible;
                    break;
                case 2:
                    if (bRainbowMode.Equals(true))
                    {
                        // In rainbow mode no fills are set, and the colours are whatever the
                        // rainbow storyboard animates.
                        Array_Storyboard[0] = TryFindResource("ColorCycle_Rainbow") as System.Windows.Media.Animation.Storyboard;
                        if (null != Array_Storyboard[0])
                        {
                            Array_Storyboard[0].Begin();
                        }
                    }
                    else
                    {
                        // Same colour source and alpha rule as the three-colour wave.
                        ColorCycle_3color_c1.Fill = new System.Windows.Media.SolidColorBrush(Color.FromArgb(bAlpha, MainData.main_window.Array_MultiColorValue[0][0], MainData.main_window.Array_MultiColorValue[0][1], MainData.main_window.Array_MultiColorValue[0][2]));
                        ColorCycle_3color_c2.Fill = new System.Windows.Media.SolidColorBrush(Color.FromArgb(bAlpha, MainData.main_window.Array_MultiColorValue[1][0], MainData.main_window.Array_MultiColorValue[1][1], MainData.main_window.Array_MultiColorValue[1][2]));
                        ColorCycle_3color_c3.Fill = new System.Windows.Media.SolidColorBrush(Color.FromArgb(bAlpha, MainData.main_window.Array_MultiColorValue[2][0], MainData.main_window.Array_MultiColorValue[2][1], MainData.main_window.Array_MultiColorValue[2][2]));
                        Array_Storyboard[0] = TryFindResource("ColorCycle_3color") as System.Windows.Media.Animation.Storyboard;
                        if (null != Array_Storyboard[0])
                        {
                            Array_Storyboard[0].Begin();
                        }
                    }

                    Animation.Visibility = Visibility.Visible;
                    break;
                case 3:
                    if (bRainbowMode.Equals(true))
                    {
                        Array_Storyboard[0] = TryFindResource("Flowing_Rainbow") as System.Windows.Media.Animation.Storyboard;
                        if (null != Array_Storyboard[0])
                        {
                            Array_Storyboard[0].Begin();
                        }
                    }
                    else
                    {
                        // Unlike the multi-colour styles, the single flowing colour comes directly
                        // from In_ColorValue.
                        Flowing_1color_path1.Fill = new System.Windows.Media.SolidColorBrush(Color.FromArgb(bAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Array_Storyboard[0] = TryFindResource("Flowing_1color") as System.Windows.Media.Animation.Storyboard;
                        if (null != Array_Storyboard[0])
                        {
                            Array_Storyboard[0].Begin();
                        }
                    }

                    Animation.Visibility = Visibility.Visible;
                    break;
                case 4:
                    // This style reads no colour from the arguments or the main window, and the
                    // storyboard supplies its own.
                    Array_Storyboard[0] = TryFindResource("Lighting") as System.Windows.Media.Animation.Storyboard;
                    if (null != Array_Storyboard[0])
                    {
                        Array_Storyboard[0].Begin();
                    }

                    Animation.Visibility = Visibility.Visible;
                    break;
                case 5:
                    // Only the first two entries of Array_MultiColorValue are used, so the array
                    // needs at least two.
                    Fade_in_2color_c1.Fill = new System.Windows.Media.SolidColorBrush(Color.FromArgb(bAlpha, MainData.main_window.Array_MultiColorValue[0][0], MainData.main_window.Array_MultiColorValue[0][1], MainData.main_window.Array_MultiColorValue[0][2]));
                    Fade_in_2color_c2.Fill = new System.Windows.Media.SolidColorBrush(Color.FromArgb(bAlpha, MainData.main_window.Array_MultiColorValue[1][0], MainData.main_window.Array_MultiColorValue[1][1], MainData.main_window.Array_MultiColorValue[1][2]));
                    Array_Storyboard[0] = TryFindResource("Fade_in_2color") as System.Windows.Media.Animation.Storyboard;
                    if (null != Array_Storyboard[0])
                    {
                        Array_Storyboard[0].Begin();
                    }

                    Animation.Visibility = Visibility.Visible;
                    break;
                case 6:
                    // The same two-entry colour source as fade-in, applied to the breathing
                    // shapes.
                    Breath_2color_c1.Fill = new System.Windows.Media.SolidColorBrush(Color.FromArgb(bAlpha, MainData.main_window.Array_MultiColorValue[0][0], MainData.main_window.Array_MultiColorValue[0][1], MainData.main_window.Array_MultiColorValue[0][2]));
                    Breath_2color_c2.Fill = new System.Windows.Media.SolidColorBrush(Color.FromArgb(bAlpha, MainData.main_window.Array_MultiColorValue[1][0], MainData.main_window.Array_MultiColorValue[1][1], MainData.main_window.Array_MultiColorValue[1][2]));
                    Array_Storyboard[0] = TryFindResource("Breath_2color") as System.Windows.Media.Animation.Storyboard;
                    if (null != Array_Storyboard[0])
                    {
                        Array_Storyboard[0].Begin();
                    }

                    Animation.Visibility = Visibility.Visible;
                    break;
                case 7:
                    // Flashing and double flashing both take their single colour from
                    // In_ColorValue.
                    Flashing.Fill = new System.Windows.Media.SolidColorBrush(Color.FromArgb(bAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Array_Storyboard[0] = TryFindResource("Flashing_1color") as System.Windows.Media.Animation.Storyboard;
                    if (null != Array_Storyboard[0])
                    {
                        Array_Storyboard[0].Begin();
                    }

                    Animation.Visibility = Visibility.Visible;
                    break;
                case 8:
                    DoubleFlashing.Fill = new System.Windows.Media.SolidColorBrush(Color.FromArgb(bAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Array_Storyboard[0] = TryFindResource("DoubleFlashing_1color") as System.Windows.Media.Animation.Storyboard;
                    if (null != Array_Storyboard[0])
                    {
                        Array_Storyboard[0].Begin();
                    }

                    Animation.Visibility = Visibility.Visible;
                    break;
                case 9:
                    // The steady style starts no storyboard and leaves the animation layer hidden,
                    // so only Steady shows the colour. A black input leaves it transparent, the
                    // same as the reset.
                    Steady.Fill = new System.Windows.Media.SolidColorBrush(Color.FromArgb(bAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    break;
                // This branch includes index 0. The panel stays in the stopped, hidden and
                // transparent state set above.
                default:
                    break;
            }
        }
    }
}
