/*
 * Drives a keyboard preview panel. The constructor loads four background pictures, and
 * SetStyleEffect switches the panel to a lighting style. Each SetStyleEffect call first stops
 * whatever storyboard the single slot in Array_Storyboard holds, hides the animation layers and
 * shows LED_Key. Then, per style, it either applies a named Style to LED or shows
 * Animation1/Animation2 (or Animation5) and begins a storyboard. That storyboard is looked up by a
 * key built from the style name, an "R" rainbow marker and Multimedia.GK_Strike_Direction. The
 * bCustSel flag persists between calls, so the Customize branch lays out and reads device data
 * only on its first call after another style.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Resources;

namespace UC_Mystic_Light.Animation_3rd
{
    /// <summary>
    /// UC_Panel_GK_Strike.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_GK_Strike : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Holds the one storyboard started by the latest SetStyleEffect call, so the next call can
        /// stop it before starting another. Only index 0 is ever written, and the slot keeps its
        /// old, stopped reference when a call starts nothing new.
        /// </summary>
        Storyboard[] Array_Storyboard = new Storyboard[1];
        /// <summary>
        /// Milliseconds SetStyleEffect blocks the calling thread after setting LED.Tag to "Stop"
        /// and before choosing the new style.
        /// </summary>
        int SleepTime = 10;

        /// <summary>
        /// Loads the default, US, EU and JP background images from a fixed folder under the 32-bit
        /// Program Files directory. The images go into bg, bg_us, bg_eu and bg_jp.
        /// </summary>
        public UC_Panel_GK_Strike()
        {
            // Must run first, because the named image elements assigned below are created by the
            // generated XAML initialisation.
            this.InitializeComponent();

            // One try block covers all four loads, so the first failure (for example a missing
            // file) skips the remaining images and leaves their Source unset. The error is
            // swallowed, so construction still succeeds.
            try
            {
                // BeginInit/EndInit bracket the property setup, so CacheOption and UriSource are
                // applied together when EndInit runs.
                BitmapImage src = new BitmapImage();
                src.BeginInit();
                // <-- 快取策略設為 OnLoad
                src.CacheOption = BitmapCacheOption.OnLoad;  
                // Path.Combine joins the special-folder root, the relative folder and the file
                // name with backslashes, giving an absolute path that Uri accepts as a file URI.
                src.UriSource = new Uri(Path.Combine(
                    Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86),
                     @"PELRAVEL\PELRAVEL Center\Mystic Light\Images\MiddleZone\Style_Button_Keyboard",
                     "pelravel Strike Pro Zero.png"
                ));
                src.EndInit();
                bg.Source = src;


                // The same local is reused for each picture. Each assignment creates a fresh
                // BitmapImage, so the earlier one stays attached to its element.
                src = new BitmapImage();
                src.BeginInit();
                src.CacheOption = BitmapCacheOption.OnLoad;
                src.UriSource = new Uri(Path.Combine(
                    Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86),
                     @"PELRAVEL\PELRAVEL Center\Mystic Light\Images\MiddleZone\Style_Button_Keyboard",
                     "pelravel Strike Pro Zero_US.png"
                ));
                src.EndInit();
                // US layout background.
                bg_us.Source = src;


                src = new BitmapImage();
                src.BeginInit();
                src.CacheOption = BitmapCacheOption.OnLoad;
                src.UriSource = new Uri(Path.Combine(
                    Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86),
                     @"PELRAVEL\PELRAVEL Center\Mystic Light\Images\MiddleZone\Style_Button_Keyboard",
                     "pelravel Strike Pro Zero_UK.png"
                ));
                src.EndInit();
                // The EU element is given the file with the _UK suffix.
                bg_eu.Source = src;


                src = new BitmapImage();
                src.BeginInit();
                src.CacheOption = BitmapCacheOption.OnLoad;
                src.UriSource = new Uri(Path.Combine(
                    Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86),
                     @"PELRAVEL\PELRAVEL Center\Mystic Light\Images\MiddleZone\Style_Button_Keyboard",
                     "pelravel Strike Pro Zero_JP.png"
                ));
                src.EndInit();
                // JP layout background.
                bg_jp.Source = src;

            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Switches the preview to the given style using the first three bytes of In_ColorValue as
        /// red, green and blue. In_ColorValue is indexed for every style, including Beat and
        /// Customize, so it must hold at least three bytes. When bRainbowMode is true, most
        /// animated styles start an "R" variant storyboard and skip the solid-colour fills.
        /// MainDevice is not read here.
        /// </summary>
        public void SetStyleEffect(string MainDevice, EnumStyle style, byte[] In_ColorValue, bool bRainbowMode = false)
        {
            // Stops the previously running storyboard first, so two animations never drive the
            // same shapes at once. The null check covers the first call, when the slot is still
            // empty.
            for (int i = 0; i < Array_Storyboard.Length; i++)
            {
                if (Array_Storyboard[i] != null)
                {
                    Array_Storyboard[i].Stop();
                }
            }

            // Used as the alpha channel of every brush built below, not as a scale on the colour
            // bytes.
            byte brightness = 255;
            // Pure black is made fully transparent. For example, {0,0,0} gives alpha 0 and the
            // shape shows nothing, while {0,0,1} keeps alpha 255 and draws an almost-black fill.
            if (In_ColorValue[0] == 0 && In_ColorValue[1] == 0 && In_ColorValue[2] == 0)
            {
                brightness = 0;
            }

            // Resets every animation layer to hidden, so only the branch chosen below makes its
            // layer visible again. Beat, which does nothing else, leaves the panel in this reset
            // state.
            Animation1.Visibility = System.Windows.Visibility.Hidden;
            Animation2.Visibility = System.Windows.Visibility.Hidden;
            Animation5.Visibility = System.Windows.Visibility.Hidden;

            // LED_Key is the static key layer. Branches that run a full-panel animation hide it
            // again.
            LED_Key.Visibility = System.Windows.Visibility.Visible;

            // LED.Tag stays "Stop" unless the Off/NoAnimation branch or the non-rainbow Breath
            // branch finds its Style and sets it back to "Start". Every other style leaves it at
            // "Stop".
            LED.Tag = "Stop";
            System.Threading.Thread.Sleep(SleepTime);

            // Base of every resource key. Styles are looked up as "Animation_" plus the style
            // name, and storyboards as "Animations_" plus the style name and any suffix.
            string _3rdsN = "Animation";
            switch (style)
            {
                // Off and NoAnimation share one path. For example, style NoAnimation looks up the
                // Style "Animation_NoAnimation" and paints LED with the chosen colour.
                case EnumStyle.Off:
                case EnumStyle.NoAnimation:
                    // Leaving Customize clears the flag, so the next Customize call rebuilds its
                    // layout and rereads device data.
                    bCustSel = false;

                    // TryFindResource returns null when the key is absent, and the as-cast also
                    // yields null for a non-Style resource. Either way the Style is not applied.
                    StyleResource = TryFindResource(_3rdsN + "_" + style.ToString()) as Style;
                    // The fill is set before the Style is applied, so a Style that animates or
                    // reads the fill starts from this colour.
                    LED.Fill = new SolidColorBrush(Color.FromArgb((byte)brightness, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    if (StyleResource != null)
                    {
                        LED.Style = StyleResource;
                        LED.Tag = "Start";
                    }
                    break;


                // Beat only keeps the reset done above. It leaves bCustSel untouched, unlike every
                // other non-Customize style.
                case EnumStyle.Beat:
                    break;

                // Breath has two paths: a solid-colour Style on LED, or a rainbow storyboard over
                // the animation layers.
                case EnumStyle.Breath:
                    bCustSel = false;

                    // Non-rainbow Breath behaves like NoAnimation but with the "Animation_Breath"
                    // Style. The break here leaves the outer switch, so the rainbow code below is
                    // skipped.
                    if (!bRainbowMode)
                    {
                        StyleResource = TryFindResource(_3rdsN + "_" + style.ToString()) as Style;
                        LED.Fill = new SolidColorBrush(Color.FromArgb((byte)brightness, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        if (StyleResource != null)
                        {
                            LED.Style = StyleResource;
                            LED.Tag = "Start";
                        }
                        break;
                    }

                    // Rainbow path: the animation layers replace the static key layer.
                    Animation1.Visibility = System.Windows.Visibility.Visible;
                    Animation2.Visibility = System.Windows.Visibility.Visible;

                    LED_Key.Visibility = System.Windows.Visibility.Hidden;

                    // Rainbow Breath has no direction suffix, so the key is always
                    // "Animations_BreathR".
                    Array_Storyboard[0] = TryFindResource(_3rdsN + "s_" + style.ToString() + "R") as Storyboard;
                    if (Array_Storyboard[0] != null)
                    {
                        Array_Storyboard[0].Begin();
                    }
                    break;

                // Radar shows the animation layers whether or not rainbow mode is on. The colour
                // and storyboard depend on Multimedia.GK_Strike_Direction.
                case EnumStyle.Radar:
                    bCustSel = false;

                    Animation1.Visibility = System.Windows.Visibility.Visible;
                    Animation2.Visibility = System.Windows.Visibility.Visible;

                    LED_Key.Visibility = System.Windows.Visibility.Hidden;

                    // In the solid-colour path, each direction value from 0 to 4 paints its own
                    // set of shapes, then starts "Animations_Radar" followed by that digit. For
                    // example, direction 2 fills Radar_single_2 and starts "Animations_Radar2".
                    // Any other value matches no case, so no storyboard starts while the layers
                    // stay visible.
                    if (!bRainbowMode)
                    {
                        switch (Multimedia.GK_Strike_Direction)
                        {
                            case 0:
                                // The fill must be set before Begin so the first frame already
                                // uses the chosen colour.
                                Radar_single_0.Fill = new SolidColorBrush(Color.FromArgb((byte)brightness, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                Array_Storyboard[0] = TryFindResource(_3rdsN + "s_" + style.ToString() + "0") as Storyboard;
                                if (Array_Storyboard[0] != null)
                                {
                                    Array_Storyboard[0].Begin();
                                }
                                break;

                            case 1:
                                Radar_single_1.Fill = new SolidColorBrush(Color.FromArgb((byte)brightness, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                Array_Storyboard[0] = TryFindResource(_3rdsN + "s_" + style.ToString() + "1") as Storyboard;
                                if (Array_Storyboard[0] != null)
                                {
                                    Array_Storyboard[0].Begin();
                                }
                                break;

                            case 2:
                                Radar_single_2.Fill = new SolidColorBrush(Color.FromArgb((byte)brightness, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                Array_Storyboard[0] = TryFindResource(_3rdsN + "s_" + style.ToString() + "2") as Storyboard;
                                if (Array_Storyboard[0] != null)
                                {
                                    Array_Storyboard[0].Begin();
                                }
                                break;

                            // Direction 3 colours ten shapes c21 to c30 plus nine further shapes
                            // before starting "Animations_Radar3".
                            case 3:
                                c21.Fill = new SolidColorBrush(Color.FromArgb((byte)brightness, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                c22.Fill = new SolidColorBrush(Color.FromArgb((byte)brightness, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                c23.Fill = new SolidColorBrush(Color.FromArgb((byte)brightness, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                c24.Fill = new SolidColorBrush(Color.FromArgb((byte)brightness, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                c25.Fill = new SolidColorBrush(Color.FromArgb((byte)brightness, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                c26.Fill = new SolidColorBrush(Color.FromArgb((byte)brightness, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                c27.Fill = new SolidColorBrush(Color.FromArgb((byte)brightness, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                c28.Fill = new SolidColorBrush(Color.FromArgb((byte)brightness, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                c29.Fill = new SolidColorBrush(Color.FromArgb((byte)brightness, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                c30.Fill = new SolidColorBrush(Color.FromArgb((byte)brightness, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                                // Second group of shapes for direction 3, sharing the same brush
                                // values.
                                c1_3.Fill = new SolidColorBrush(Color.FromArgb((byte)brightness, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                c2_3.Fill = new SolidColorBrush(Color.FromArgb((byte)brightness, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                c3_2.Fill = new SolidColorBrush(Color.FromArgb((byte)brightness, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                c4_2.Fill = new SolidColorBrush(Color.FromArgb((byte)brightness, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                c5_2.Fill = new SolidColorBrush(Color.FromArgb((byte)brightness, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                c6_2.Fill = new SolidColorBrush(Color.FromArgb((byte)brightness, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                c7_2.Fill = new SolidColorBrush(Color.FromArgb((byte)brightness, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                c8_2.Fill = new SolidColorBrush(Color.FromArgb((byte)brightness, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                c9_2.Fill = new SolidColorBrush(Color.FromArgb((byte)brightness, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                                Array_Storyboard[0] = TryFindResource(_3rdsN + "s_" + style.ToString() + "3") as Storyboard;
                                if (Array_Storyboard[0] != null)
                                {
                                    Array_Storyboard[0].Begin();
                                }
                                break;

                            // Direction 4 mirrors direction 3 with shapes c31 to c40 and their
                            // companion group, then starts "Animations_Radar4".
                            case 4:
                                c31.Fill = new SolidColorBrush(Color.FromArgb((byte)brightness, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                c32.Fill = new SolidColorBrush(Color.FromArgb((byte)brightness, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                c33.Fill = new SolidColorBrush(Color.FromArgb((byte)brightness, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                c34.Fill = new SolidColorBrush(Color.FromArgb((byte)brightness, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                c35.Fill = new SolidColorBrush(Color.FromArgb((byte)brightness, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                c36.Fill = new SolidColorBrush(Color.FromArgb((byte)brightness, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                c37.Fill = new SolidColorBrush(Color.FromArgb((byte)brightness, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                c38.Fill = new SolidColorBrush(Color.FromArgb((byte)brightness, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                c39.Fill = new SolidColorBrush(Color.FromArgb((byte)brightness, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                c40.Fill = new SolidColorBrush(Color.FromArgb((byte)brightness, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                                c1_4.Fill = new SolidColorBrush(Color.FromArgb((byte)brightness, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                c2_4.Fill = new SolidColorBrush(Color.FromArgb((byte)brightness, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                c3_4.Fill = new SolidColorBrush(Color.FromArgb((byte)brightness, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                c4_3.Fill = new SolidColorBrush(Color.FromArgb((byte)brightness, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                c5_3.Fill = new SolidColorBrush(Color.FromArgb((byte)brightness, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                c6_3.Fill = new SolidColorBrush(Color.FromArgb((byte)brightness, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                c7_3.Fill = new SolidColorBrush(Color.FromArgb((byte)brightness, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                c8_3.Fill = new SolidColorBrush(Color.FromArgb((byte)brightness, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                c9_3.Fill = new SolidColorBrush(Color.FromArgb((byte)brightness, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                                Array_Storyboard[0] = TryFindResource(_3rdsN + "s_" + style.ToString() + "4") as Storyboard;
                                if (Array_Storyboard[0] != null)
                                {
                                    Array_Storyboard[0].Begin();
                                }
                                break;
                        }
                        // Ends the Radar case after the solid-colour path, so the rainbow lookup
                        // below runs only when bRainbowMode is true.
                        break;
                    }

                    // The rainbow key appends "R" and the raw direction number. For example,
                    // direction 1 gives "Animations_RadarR1". Any direction that has no matching
                    // resource yields null, and nothing starts.
                    Array_Storyboard[0] = TryFindResource(_3rdsN + "s_" + style.ToString() + "R" + Multimedia.GK_Strike_Direction.ToString()) as Storyboard;
                    if (Array_Storyboard[0] != null)
                    {
                        Array_Storyboard[0].Begin();
                    }
                    break;

                // Overlap ignores both bRainbowMode and the direction, and sets no fills, so its
                // colours come only from the storyboard "Animations_Overlap".
                case EnumStyle.Overlap:
                    bCustSel = false;

                    Animation1.Visibility = System.Windows.Visibility.Visible;
                    Animation2.Visibility = System.Windows.Visibility.Visible;

                    LED_Key.Visibility = System.Windows.Visibility.Hidden;

                    Array_Storyboard[0] = TryFindResource(_3rdsN + "s_" + style.ToString()) as Storyboard;
                    if (Array_Storyboard[0] != null)
                    {
                        Array_Storyboard[0].Begin();
                    }
                    break;

                // Wave uses the same scheme as Radar with four directions. Value 0 fills
                // Wave_right, 1 fills Wave_left, 2 fills Wave_down and 3 fills Wave_up, each
                // followed by "Animations_Wave" plus the digit.
                case EnumStyle.Wave:
                    bCustSel = false;

                    Animation1.Visibility = System.Windows.Visibility.Visible;
                    Animation2.Visibility = System.Windows.Visibility.Visible;

                    LED_Key.Visibility = System.Windows.Visibility.Hidden;

                    // Only directions 0 to 3 are handled in solid mode. Any other value starts
                    // nothing.
                    if (!bRainbowMode)
                    {
                        switch (Multimedia.GK_Strike_Direction)
                        {
                            case 0:
                                // Only one of the four Wave shapes is recoloured per call. The
                                // others keep whatever brush an earlier call gave them.
                                Wave_right.Fill = new SolidColorBrush(Color.FromArgb((byte)brightness, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                Array_Storyboard[0] = TryFindResource(_3rdsN + "s_" + style.ToString() + "0") as Storyboard;
                                if (Array_Storyboard[0] != null)
                                {
                                    Array_Storyboard[0].Begin();
                                }
                                break;

                            case 1:
                                Wave_left.Fill = new SolidColorBrush(Color.FromArgb((byte)brightness, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                Array_Storyboard[0] = TryFindResource(_3rdsN + "s_" + style.ToString() + "1") as Storyboard;
                                if (Array_Storyboard[0] != null)
                                {
                                    Array_Storyboard[0].Begin();
                                }
                                break;

                            case 2:
                                Wave_down.Fill = new SolidColorBrush(Color.FromArgb((byte)brightness, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                Array_Storyboard[0] = TryFindResource(_3rdsN + "s_" + style.ToString() + "2") as Storyboard;
                                if (Array_Storyboard[0] != null)
                                {
                                    Array_Storyboard[0].Begin();
                                }
                                break;

                            case 3:
                                Wave_up.Fill = new SolidColorBrush(Color.FromArgb((byte)brightness, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                Array_Storyboard[0] = TryFindResource(_3rdsN + "s_" + style.ToString() + "3") as Storyboard;
                                if (Array_Storyboard[0] != null)
                                {
                                    Array_Storyboard[0].Begin();
                                }
                                break;
                        }
                        // Leaves the Wave case so the rainbow lookup is skipped in solid mode.
                        break;
                    }

                    // For example, rainbow Wave with direction 3 starts "Animations_WaveR3".
                    Array_Storyboard[0] = TryFindResource(_3rdsN + "s_" + style.ToString() + "R" + Multimedia.GK_Strike_Direction.ToString()) as Storyboard;
                    if (Array_Storyboard[0] != null)
                    {
                        Array_Storyboard[0].Begin();
                    }
                    break;

                // Whirlpool sets no colour and ignores bRainbowMode. It only picks a storyboard by
                // direction.
                case EnumStyle.Whirlpool:
                    bCustSel = false;

                    Animation1.Visibility = System.Windows.Visibility.Visible;
                    Animation2.Visibility = System.Windows.Visibility.Visible;

                    LED_Key.Visibility = System.Windows.Visibility.Hidden;

                    // No "R" marker here. For example, direction 1 looks up
                    // "Animations_Whirlpool1".
                    Array_Storyboard[0] = TryFindResource(_3rdsN + "s_" + style.ToString() + Multimedia.GK_Strike_Direction.ToString()) as Storyboard;
                    if (Array_Storyboard[0] != null)
                    {
                        Array_Storyboard[0].Begin();
                    }
                    break;

                // Horizon handles only directions 0 and 1 in solid mode. Each colours three shapes
                // (p_m, p_s, p_i, or the same names with suffix 1) before starting
                // "Animations_Horizon0" or "Animations_Horizon1".
                case EnumStyle.Horizon:
                    bCustSel = false;

                    Animation1.Visibility = System.Windows.Visibility.Visible;
                    Animation2.Visibility = System.Windows.Visibility.Visible;

                    LED_Key.Visibility = System.Windows.Visibility.Hidden;

                    // Any direction other than 0 or 1 in solid mode starts no storyboard.
                    if (!bRainbowMode)
                    {
                        switch (Multimedia.GK_Strike_Direction)
                        {
                            case 0:
                                p_m.Fill = new SolidColorBrush(Color.FromArgb((byte)brightness, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                p_s.Fill = new SolidColorBrush(Color.FromArgb((byte)brightness, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                p_i.Fill = new SolidColorBrush(Color.FromArgb((byte)brightness, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                Array_Storyboard[0] = TryFindResource(_3rdsN + "s_" + style.ToString() + "0") as Storyboard;
                                if (Array_Storyboard[0] != null)
                                {
                                    Array_Storyboard[0].Begin();
                                }
                                break;

                            case 1:
                                p_m1.Fill = new SolidColorBrush(Color.FromArgb((byte)brightness, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                p_s1.Fill = new SolidColorBrush(Color.FromArgb((byte)brightness, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                p_i1.Fill = new SolidColorBrush(Color.FromArgb((byte)brightness, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                Array_Storyboard[0] = TryFindResource(_3rdsN + "s_" + style.ToString() + "1") as Storyboard;
                                if (Array_Storyboard[0] != null)
                                {
                                    Array_Storyboard[0].Begin();
                                }
                                break;
                        }
                        break;
                    }

                    // For example, rainbow Horizon with direction 0 starts "Animations_HorizonR0".
                    Array_Storyboard[0] = TryFindResource(_3rdsN + "s_" + style.ToString() + "R" + Multimedia.GK_Strike_Direction.ToString()) as Storyboard;
                    if (Array_Storyboard[0] != null)
                    {
                        Array_Storyboard[0].Begin();
                    }
                    break;

                // Ripple follows the Horizon pattern with shape sets suffixed 4 and 5 and the keys
                // "Animations_Ripple0" and "Animations_Ripple1".
                case EnumStyle.Ripple:
                    bCustSel = false;

                    Animation1.Visibility = System.Windows.Visibility.Visible;
                    Animation2.Visibility = System.Windows.Visibility.Visible;

                    LED_Key.Visibility = System.Windows.Visibility.Hidden;

                    // Only directions 0 and 1 are handled in solid mode.
                    if (!bRainbowMode)
                    {
                        switch (Multimedia.GK_Strike_Direction)
                        {
                            case 0:
                                // Direction 0 recolours the shapes suffixed 4. Direction 1 below
                                // uses the shapes suffixed 5.
                                p_m4.Fill = new SolidColorBrush(Color.FromArgb((byte)brightness, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                p_s4.Fill = new SolidColorBrush(Color.FromArgb((byte)brightness, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                p_i4.Fill = new SolidColorBrush(Color.FromArgb((byte)brightness, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                Array_Storyboard[0] = TryFindResource(_3rdsN + "s_" + style.ToString() + "0") as Storyboard;
                                if (Array_Storyboard[0] != null)
                                {
                                    Array_Storyboard[0].Begin();
                                }
                                break;

                            case 1:
                                p_m5.Fill = new SolidColorBrush(Color.FromArgb((byte)brightness, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                p_s5.Fill = new SolidColorBrush(Color.FromArgb((byte)brightness, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                p_i5.Fill = new SolidColorBrush(Color.FromArgb((byte)brightness, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                Array_Storyboard[0] = TryFindResource(_3rdsN + "s_" + style.ToString() + "1") as Storyboard;
                                if (Array_Storyboard[0] != null)
                                {
                                    Array_Storyboard[0].Begin();
                                }
                                break;
                        }
                        break;
                    }

                    Array_Storyboard[0] = TryFindResource(_3rdsN + "s_" + style.ToString() + "R" + Multimedia.GK_Strike_Direction.ToString()) as Storyboard;
                    if (Array_Storyboard[0] != null)
                    {
                        Array_Storyboard[0].Begin();
                    }
                    break;

                // Reactive also follows the Horizon pattern. Direction 0 colours m2, s2 and i2,
                // and direction 1 colours m, s and i, before starting "Animations_Reactive" plus
                // the digit.
                case EnumStyle.Reactive:
                    bCustSel = false;

                    Animation1.Visibility = System.Windows.Visibility.Visible;
                    Animation2.Visibility = System.Windows.Visibility.Visible;

                    LED_Key.Visibility = System.Windows.Visibility.Hidden;

                    // Solid mode supports only directions 0 and 1, and any other value starts
                    // nothing.
                    if (!bRainbowMode)
                    {
                        switch (Multimedia.GK_Strike_Direction)
                        {
                            case 0:
                                m2.Fill = new SolidColorBrush(Color.FromArgb((byte)brightness, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                s2.Fill = new SolidColorBrush(Color.FromArgb((byte)brightness, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                i2.Fill = new SolidColorBrush(Color.FromArgb((byte)brightness, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                Array_Storyboard[0] = TryFindResource(_3rdsN + "s_" + style.ToString() + "0") as Storyboard;
                                if (Array_Storyboard[0] != null)
                                {
                                    Array_Storyboard[0].Begin();
                                }
                                break;

                            case 1:
                                m.Fill = new SolidColorBrush(Color.FromArgb((byte)brightness, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                s.Fill = new SolidColorBrush(Color.FromArgb((byte)brightness, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                i.Fill = new SolidColorBrush(Color.FromArgb((byte)brightness, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                Array_Storyboard[0] = TryFindResource(_3rdsN + "s_" + style.ToString() + "1") as Storyboard;
                                if (Array_Storyboard[0] != null)
                                {
                                    Array_Storyboard[0].Begin();
                                }
                                break;
                        }
                        break;
                    }

                    // For example, rainbow Reactive with direction 1 starts
                    // "Animations_ReactiveR1".
                    Array_Storyboard[0] = TryFindResource(_3rdsN + "s_" + style.ToString() + "R" + Multimedia.GK_Strike_Direction.ToString()) as Storyboard;
                    if (Array_Storyboard[0] != null)
                    {
                        Array_Storyboard[0].Begin();
                    }
                    break;

                // Customize shows the per-key editing layer and uses neither the colour nor
                // rainbow mode. It does not reset bCustSel, which acts as a "layout already built"
                // marker.
                case EnumStyle.Customize:
                    Animation5.Visibility = System.Windows.Visibility.Visible;

                    LED_Key.Visibility = System.Windows.Visibility.Hidden;

                    // The layout and device read run only once per entry into Customize. Repeated
                    // Customize calls only re-show Animation5 until another style clears bCustSel.
                    if (!bCustSel)
                    {
                        bCustSel = true;

                        // Collapses all three key layouts first, so exactly one is visible
                        // afterwards, or none when the language is none of US, KR, EU or JP.
                        LayoutRoot_US.Visibility = System.Windows.Visibility.Collapsed;
                        LayoutRoot_EU.Visibility = System.Windows.Visibility.Collapsed;
                        LayoutRoot_JP.Visibility = System.Windows.Visibility.Collapsed;

                        // KR shares the US layout.
                        if (Class_GK_Strike.Language == Class_GK_Strike.EnumLanguage.US ||
                            Class_GK_Strike.Language == Class_GK_Strike.EnumLanguage.KR)
                        {
                            LayoutRoot_US.Visibility = System.Windows.Visibility.Visible;
                        }
                        else if (Class_GK_Strike.Language == Class_GK_Strike.EnumLanguage.EU)
                        {
                            LayoutRoot_EU.Visibility = System.Windows.Visibility.Visible;
                        }
                        else if (Class_GK_Strike.Language == Class_GK_Strike.EnumLanguage.JP)
                        {
                            LayoutRoot_JP.Visibility = System.Windows.Visibility.Visible;
                        }

                        // When bRdbProfileLoadFlag is set, the device is not read, and whatever
                        // customize data is already held is shown instead.
                        if (!MainData.main_window.bRdbProfileLoadFlag)
                        {
                            // The order matters: the device is opened, its customize data read,
                            // then it is closed before the UI is rebuilt from that data.
                            Multimedia.Device_GK_Strike.Init();
                            Multimedia.Device_GK_Strike.GetCustomize();
                            Multimedia.Device_GK_Strike.CloseDevice();
                        }

                        // Runs after the layout choice and the optional device read, so the
                        // per-key UI reflects both.
                        Set_GK_Strike_Customize_UI();
                    }
                    break;
            }
        }
    }
}
