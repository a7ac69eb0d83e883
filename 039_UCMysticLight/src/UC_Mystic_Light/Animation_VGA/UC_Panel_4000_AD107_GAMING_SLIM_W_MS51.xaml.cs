/*
 * Drives the on-screen preview of a graphics card's lighting. The constructor loads the card
 * picture into bg, and SetStyleEffect switches the preview to a chosen style. Each call first
 * stops the storyboard kept in Array_Storyboard, hides the Animation layer and clears the Steady
 * fill. It then paints named shapes with either the passed color or
 * MainData.main_window.Array_MultiColorValue, looks up a storyboard resource by key and starts it.
 * The started storyboard goes back into slot 0, so the next call can stop it before starting
 * another.
 */
using System;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;

namespace UC_Mystic_Light.Animation_VGA
{
    /// <summary>
    /// UC_Panel_4000_AD107_GAMING_SLIM_W_MS51.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_4000_AD107_GAMING_SLIM_W_MS51 : UserControl
    {
        /// <summary>
        /// In_ColorValue must hold at least three bytes (red, green, blue), because the black check
        /// reads them for every style that gets past the area filter. Styles 1 and 2 read three
        /// entries of Array_MultiColorValue, and styles 5 and 6 read two. bRainbowMode matters only
        /// for styles 1 to 3.
        /// </summary>
        public void SetStyleEffect(bool In_AllArea, int In_Area, int In_StyleIndex, byte[] In_ColorValue, bool bRainbowMode = false)
        {
            // Only area 1, or a call for all areas, changes this preview. For example, In_AllArea
            // false with In_Area 2 returns here before anything is stopped, so the current
            // animation keeps running.
            if ((In_AllArea == false) && (In_Area != 1))
            {
                return;
            }

            // Reset all storyboard
            for (int i = 0; i < Array_Storyboard.Length; i++)
            {
                // The slot is null before any style has started, or when the last TryFindResource
                // found no storyboard for its key.
                if (Array_Storyboard[i] != null)
                {
                    Array_Storyboard[i].Stop();
                }
            }

            // Hiding the layer and making Steady transparent means off, steady and unknown indexes
            // show nothing from the previous style. Every animated case sets Animation back to
            // Visible itself.
            Animation.Visibility = System.Windows.Visibility.Hidden;
            //steady
            Steady.Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));


            // Change color
            byte tmp_color = 0xFF;

            // A black primary color counts as off: the alpha becomes 0, so every fill painted
            // below is fully transparent. This includes the multi-color fills, whose colors come
            // from another array. For example, In_ColorValue {0,0,0} with multi-color entry
            // {255,0,0} still paints an invisible shape.
            if (In_ColorValue[0] == 0 && In_ColorValue[1] == 0 && In_ColorValue[2] == 0)
            {
                tmp_color = 0x00;
            }

            // Style numbers 1 to 9 follow the order of ItemStylesName. Any other value, including
            // 0, falls to default and leaves the preview stopped and blank.
            switch (In_StyleIndex)
            {
                case 1: //Animations_Wave
                    string tmpDirection = MainData.GetRegKey("LED", "VGA DIRECTION");
                    // bRainbowMode selects a storyboard that brings its own colors, so no fills
                    // are painted in that branch.
                    if (bRainbowMode.Equals(true))
                    {
                        // A CurrentDirection of 1 selects the "way2" resources. Any other value
                        // selects "way1".
                        if (MainData.main_window.CurrentDirection.Equals(1))
                        {
                            Array_Storyboard[0] = TryFindResource("Wave_Rainbow_way2") as Storyboard;
                            // TryFindResource returns null for a missing key. In that case nothing
                            // starts, but the Animation layer is still made visible below.
                            if (Array_Storyboard[0] != null)
                            {
                                Array_Storyboard[0].Begin();
                            }
                        }
                        else
                        {
                            Array_Storyboard[0] = TryFindResource("Wave_Rainbow_way1") as Storyboard;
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
                            // The three shapes c1 to c3 take entries 0 to 2 of the multi-color
                            // array in order. Each shares the alpha chosen from the primary color.
                            Wave_3color_path1_c1_way2.Fill = new SolidColorBrush(Color.FromArgb(tmp_color, MainData.main_window.Array_MultiColorValue[0][0], MainData.main_window.Array_MultiColorValue[0][1], MainData.main_window.Array_MultiColorValue[0][2]));
                            Wave_3color_path1_c2_way2.Fill = new SolidColorBrush(Color.FromArgb(tmp_color, MainData.main_window.Array_MultiColorValue[1][0], MainData.main_window.Array_MultiColorValue[1][1], MainData.main_window.Array_MultiColorValue[1][2]));
                            Wave_3color_path1_c3_way2.Fill = new SolidColorBrush(Color.FromArgb(tmp_color, MainData.main_window.Array_MultiColorValue[2][0], MainData.main_window.Array_MultiColorValue[2][1], MainData.main_window.Array_MultiColorValue[2][2]));
                            Array_Storyboard[0] = TryFindResource("Wave_3color_way2") as Storyboard;
                            if (Array_Storyboard[0] != null)
                            {
                                Array_Storyboard[0].Begin();
                            }
                        }
                        else
                        {
                            // These are the same three colors as the other direction, painted onto
                            // the "way1" shapes that its storyboard animates.
                            Wave_3color_path1_c1_way1.Fill = new SolidColorBrush(Color.FromArgb(tmp_color, MainData.main_window.Array_MultiColorValue[0][0], MainData.main_window.Array_MultiColorValue[0][1], MainData.main_window.Array_MultiColorValue[0][2]));
                            Wave_3color_path1_c2_way1.Fill = new SolidColorBrush(Color.FromArgb(tmp_color, MainData.main_window.Array_MultiColorValue[1][0], MainData.main_window.Array_MultiColorValue[1][1], MainData.main_window.Array_MultiColorValue[1][2]));
                            Wave_3color_path1_c3_way1.Fill = new SolidColorBrush(Color.FromArgb(tmp_color, MainData.main_window.Array_MultiColorValue[2][0], MainData.main_window.Array_MultiColorValue[2][1], MainData.main_window.Array_MultiColorValue[2][2]));
                            Array_Storyboard[0] = TryFindResource("Wave_3color_way1") as Storyboard;
                            if (Array_Storyboard[0] != null)
                            {
                                Array_Storyboard[0].Begin();
                            }
                        }
                    }
                    Animation.Visibility = System.Windows.Visibility.Visible;
                    break;

                case 2: //Animations_ColorCycle
                    if (bRainbowMode.Equals(true))
                    {
                        Array_Storyboard[0] = TryFindResource("ColorCycle_Rainbow") as Storyboard;
                        if (Array_Storyboard[0] != null)
                        {
                            Array_Storyboard[0].Begin();
                        }
                    }
                    else
                    {
                        // Color cycle uses all three multi-color entries, in the same order as the
                        // wave.
                        ColorCycle_3color_c1.Fill = new SolidColorBrush(Color.FromArgb(tmp_color, MainData.main_window.Array_MultiColorValue[0][0], MainData.main_window.Array_MultiColorValue[0][1], MainData.main_window.Array_MultiColorValue[0][2]));
                        ColorCycle_3color_c2.Fill = new SolidColorBrush(Color.FromArgb(tmp_color, MainData.main_window.Array_MultiColorValue[1][0], MainData.main_window.Array_MultiColorValue[1][1], MainData.main_window.Array_MultiColorValue[1][2]));
                        ColorCycle_3color_c3.Fill = new SolidColorBrush(Color.FromArgb(tmp_color, MainData.main_window.Array_MultiColorValue[2][0], MainData.main_window.Array_MultiColorValue[2][1], MainData.main_window.Array_MultiColorValue[2][2]));
                        Array_Storyboard[0] = TryFindResource("ColorCycle_3color") as Storyboard;
                        if (Array_Storyboard[0] != null)
                        {
                            Array_Storyboard[0].Begin();
                        }
                    }
                    Animation.Visibility = System.Windows.Visibility.Visible;
                    break;

                case 3: //Animations_Flowing
                    if (bRainbowMode.Equals(true))
                    {
                        Array_Storyboard[0] = TryFindResource("Flowing_Rainbow") as Storyboard;
                        if (Array_Storyboard[0] != null)
                        {
                            Array_Storyboard[0].Begin();
                        }
                    }
                    else
                    {
                        // Unlike wave and color cycle, flowing uses the single primary color from
                        // In_ColorValue.
                        Flowing_1color_path1.Fill = new SolidColorBrush(Color.FromArgb(tmp_color, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Array_Storyboard[0] = TryFindResource("Flowing_1color") as Storyboard;
                        if (Array_Storyboard[0] != null)
                        {
                            Array_Storyboard[0].Begin();
                        }
                    }
                    Animation.Visibility = System.Windows.Visibility.Visible;
                    break;

                case 4: //Animations_Lightning
                    // Lightning paints no shape, so its look depends only on the resource's own
                    // colors. A black primary color has no effect here.
                    Array_Storyboard[0] = TryFindResource("Lighting") as Storyboard;
                    if (Array_Storyboard[0] != null)
                    {
                        Array_Storyboard[0].Begin();
                    }
                    Animation.Visibility = System.Windows.Visibility.Visible;
                    break;

                case 5: //Animations_FadeIn
                    // Fade-in uses only the first two multi-color entries. A third entry is
                    // ignored.
                    Fade_in_2color_c1.Fill = new SolidColorBrush(Color.FromArgb(tmp_color, MainData.main_window.Array_MultiColorValue[0][0], MainData.main_window.Array_MultiColorValue[0][1], MainData.main_window.Array_MultiColorValue[0][2]));
                    Fade_in_2color_c2.Fill = new SolidColorBrush(Color.FromArgb(tmp_color, MainData.main_window.Array_MultiColorValue[1][0], MainData.main_window.Array_MultiColorValue[1][1], MainData.main_window.Array_MultiColorValue[1][2]));
                    Array_Storyboard[0] = TryFindResource("Fade_in_2color") as Storyboard;
                    if (Array_Storyboard[0] != null)
                    {
                        Array_Storyboard[0].Begin();
                    }
                    Animation.Visibility = System.Windows.Visibility.Visible;
                    break;

                case 6: //Animation_Breathing
                    // Breathing uses the first two multi-color entries, like fade-in, on its own
                    // pair of shapes.
                    Breath_2color_c1.Fill = new SolidColorBrush(Color.FromArgb(tmp_color, MainData.main_window.Array_MultiColorValue[0][0], MainData.main_window.Array_MultiColorValue[0][1], MainData.main_window.Array_MultiColorValue[0][2]));
                    Breath_2color_c2.Fill = new SolidColorBrush(Color.FromArgb(tmp_color, MainData.main_window.Array_MultiColorValue[1][0], MainData.main_window.Array_MultiColorValue[1][1], MainData.main_window.Array_MultiColorValue[1][2]));
                    Array_Storyboard[0] = TryFindResource("Breath_2color") as Storyboard;
                    if (Array_Storyboard[0] != null)
                    {
                        Array_Storyboard[0].Begin();
                    }
                    Animation.Visibility = System.Windows.Visibility.Visible;
                    break;

                case 7: //Animation_Flashing
                    // Flashing and double flashing both take the primary color. Each paints its
                    // own shape and runs its own storyboard.
                    Flashing.Fill = new SolidColorBrush(Color.FromArgb(tmp_color, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Array_Storyboard[0] = TryFindResource("Flashing_1color") as Storyboard;
                    if (Array_Storyboard[0] != null)
                    {
                        Array_Storyboard[0].Begin();
                    }
                    Animation.Visibility = System.Windows.Visibility.Visible;
                    break;

                case 8: //Animation_Doubleflashing
                    DoubleFlashing.Fill = new SolidColorBrush(Color.FromArgb(tmp_color, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Array_Storyboard[0] = TryFindResource("DoubleFlashing_1color") as Storyboard;
                    if (Array_Storyboard[0] != null)
                    {
                        Array_Storyboard[0].Begin();
                    }
                    Animation.Visibility = System.Windows.Visibility.Visible;
                    break;

                case 9: //Animation_Steady
                    // Steady starts no storyboard and leaves the Animation layer hidden. It only
                    // refills Steady, which was cleared to transparent above.
                    Steady.Fill = new SolidColorBrush(Color.FromArgb(tmp_color, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    break;

                // Nothing is started here, so the preview stays as the reset left it: no
                // storyboard, hidden layer, transparent steady fill.
                default: //Animations_Off
                    break;
            }
        }


        /// <summary>
        /// Holds the running storyboard. Only slot 0 is written, but the reset loop walks the whole
        /// array, so added slots would be stopped too.
        /// </summary>
        private Storyboard[] Array_Storyboard = new Storyboard[1];
        /// <summary>
        /// Names listed by style number: index 0 is off and index 9 is the steady case of
        /// SetStyleEffect.
        /// </summary>
        private string[] ItemStylesName = new string[] { "Animation_Off", "Animations_Wave", "Animations_ColorCycle", "Animations_Flowing", "Animations_Lightning", "Animations_FadeIn", "Animation_Breathing", "Animation_Flashing", "Animation_Doubleflashing", "Animation_NoAnimation" };

        public UC_Panel_4000_AD107_GAMING_SLIM_W_MS51()
        {
            // Must run first, because bg and the other named shapes are created from the markup
            // here.
            InitializeComponent();
            try
            {
                BitmapImage bitmap = new BitmapImage();
                bitmap.BeginInit();
                // With OnLoad the whole image is decoded at EndInit, so the file is not read again
                // after the constructor.
                bitmap.CacheOption = BitmapCacheOption.OnLoad;
                // The file path combines the 32-bit Program Files folder, a fixed image subfolder
                // and this card's file name.
                bitmap.UriSource = new Uri(System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + @"\ExampleVendor\ExampleVendor Center\Mystic Light\Images\MiddleZone\Style_Button_VGA" + @"\", "AD107_GAMING_SLIM_W_MS51.png"));
                bitmap.EndInit();
                bg.Source = bitmap;
            }
            catch (Exception e)
            {
                // A missing or unreadable image is only logged. bg stays without a source, and the
                // style preview still works.
                MainData.LogMessage.WriteErrLog(e.ToString());
            }
        }
    }
}
