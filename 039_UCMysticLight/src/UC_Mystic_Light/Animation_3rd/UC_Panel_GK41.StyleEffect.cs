/*
 * Switches the panel to the requested EnumStyle effect. It first stops the storyboards left
 * running, hides the five animation layers and shows the static LED_Key layer. It then shows the
 * layers the effect needs and looks up a XAML Style or Storyboard by a key built from the style
 * name, an "R" marker for rainbow mode and the current direction. In single-color mode the RGB
 * color is painted onto the chosen variant's shapes before its storyboard begins.
 * Array_Storyboard[0] carries the running storyboard from one call to the next, and Customize
 * instead picks a layout root by language, gated by bCustSel.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Threading;

namespace UC_Mystic_Light.Animation_3rd
{
    /// <summary>
    /// 3rd_GK41.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_GK41 : UserControl
    {
        /// <summary>
        /// In_ColorValue is read as R, G, B at indices 0 to 2 for every style, even those that
        /// never use the color, so it must hold at least three bytes; a shorter array throws
        /// IndexOutOfRangeException at the black check below. The method sets properties on WPF
        /// elements, so it has to run on the thread that owns this control. bRainbowMode only
        /// matters for Breath, Radar, Wave, Horizon, Ripple and Reactive, which have "R" storyboard
        /// variants.
        /// </summary>
        public void SetStyleEffect(string MainDevice, EnumStyle style, byte[] In_ColorValue, bool bRainbowMode = false)
        {
            // Stops each non-null storyboard before anything is reassigned. The branches below
            // overwrite Array_Storyboard[0], so without this loop the previous effect's storyboard
            // would keep running with no entry left in the array to stop it.
            foreach (var sb in Array_Storyboard)
            {
                if (sb != null)
                {
                    sb.Stop();
                }
            }

            // Pure black is drawn fully transparent instead of as an opaque black fill, and any
            // other color stays opaque. Example: {0,0,0} gives ARGB(0,0,0,0), while {0,0,1} gives
            // ARGB(255,0,0,1). Only the first three bytes are checked.
            byte AlphaValue = 255;
            if (In_ColorValue[0] == 0 && In_ColorValue[1] == 0 && In_ColorValue[2] == 0)
            {
                AlphaValue = 0;
            }

            // Common reset: every animation layer is hidden and LED_Key is shown, so each branch
            // only has to make visible the layers its effect uses. LED_Key.Tag starts as "Stop"
            // and becomes "Start" only when a Style is actually applied in the Off, NoAnimation or
            // single-color Breath branches.
            Animation1.Visibility = Visibility.Hidden;
            Animation2.Visibility = Visibility.Hidden;
            Animation3.Visibility = Visibility.Hidden;
            Animation4.Visibility = Visibility.Hidden;
            Animation5.Visibility = Visibility.Hidden;
            LED_Key.Visibility = Visibility.Visible;
            LED_Key.Tag = "Stop";

            // Blocks the calling thread for SleepTime after the reset and before any new resource
            // is looked up or started.
            Thread.Sleep(SleepTime);
            // Keys are built from this prefix. Style keys use "Animation_" plus the style name,
            // and Storyboard keys use "Animations_" plus the style name and optional suffixes.
            // Example: Off looks up "Animation_Off", and ColorCycle looks up
            // "Animations_ColorCycle".
            string x = "Animation";

            // A style value with no case here, and Beat, leave the panel as the reset above set
            // it: LED_Key visible, Tag "Stop", and no storyboard running.
            switch (style)
            {
                // Off and NoAnimation share one path. LED_Key is painted with the color and given
                // the Style named after the style, for example "Animation_NoAnimation". With black
                // input the alpha of 0 makes the fill transparent.
                case EnumStyle.Off:
                case EnumStyle.NoAnimation:
                    {
                        bCustSel = false;
                        // TryFindResource returns null when the key is not found, and the as-cast
                        // also gives null if the resource is not a Style. In either case the fill
                        // below is still set, but no Style is applied and Tag stays "Stop".
                        StyleResource = this.TryFindResource(x + "_" + style.ToString()) as Style;
                        LED_Key.Fill = new SolidColorBrush(Color.FromArgb(AlphaValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        if (StyleResource != null)
                        {
                            LED_Key.Style = StyleResource;
                            LED_Key.Tag = "Start";
                        }

                        break;
                    }

                // Breath has two forms. Single-color mode applies a Style to LED_Key as Off and
                // NoAnimation do. Rainbow mode hides LED_Key, shows layers 1 and 2 and starts the
                // storyboard "Animations_BreathR".
                case EnumStyle.Breath:
                    {
                        bCustSel = false;
                        if (!bRainbowMode)
                        {
                            StyleResource = this.TryFindResource(x + "_" + style.ToString()) as Style;
                            LED_Key.Fill = new SolidColorBrush(Color.FromArgb(AlphaValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            if (StyleResource != null)
                            {
                                LED_Key.Style = StyleResource;
                                LED_Key.Tag = "Start";
                            }
                        }
                        else
                        {
                            Animation1.Visibility = Visibility.Visible;
                            Animation2.Visibility = Visibility.Visible;
                            LED_Key.Visibility = Visibility.Hidden;
                            // The rainbow Breath key has no direction suffix. A missing resource
                            // leaves Array_Storyboard[0] null, so nothing starts and the next
                            // call's stop loop skips that entry.
                            Array_Storyboard[0] = this.TryFindResource(x + "s_" + style.ToString() + "R") as Storyboard;
                            if (Array_Storyboard[0] != null)
                            {
                                Array_Storyboard[0].Begin();
                            }
                        }

                        break;
                    }

                // ColorCycle uses neither the color nor bRainbowMode and always starts
                // "Animations_ColorCycle" on layers 1 and 2.
                case EnumStyle.ColorCycle:
                    {
                        bCustSel = false;
                        Animation1.Visibility = Visibility.Visible;
                        Animation2.Visibility = Visibility.Visible;
                        LED_Key.Visibility = Visibility.Hidden;
                        Array_Storyboard[0] = this.TryFindResource(x + "s_" + style.ToString()) as Storyboard;
                        if (Array_Storyboard[0] != null)
                        {
                            Array_Storyboard[0].Begin();
                        }

                        break;
                    }

                // Radar is the only storyboard style here that shows layers 3 and 4 instead of 1
                // and 2. In single-color mode Multimedia.GK41_Direction picks one of five
                // variants, 0 to 4. Each variant paints its own shapes and then starts
                // "Animations_Radar" plus the digit; for example, direction 2 fills Radar_single_2
                // and starts "Animations_Radar2".
                case EnumStyle.Radar:
                    {
                        bCustSel = false;
                        Animation3.Visibility = Visibility.Visible;
                        Animation4.Visibility = Visibility.Visible;
                        LED_Key.Visibility = Visibility.Hidden;
                        if (!bRainbowMode)
                        {
                            // A direction outside 0 to 4 matches no case. Layers 3 and 4 stay
                            // visible, but no shape is recolored and no storyboard starts, so
                            // Array_Storyboard[0] keeps the storyboard the loop above already
                            // stopped.
                            switch (Multimedia.GK41_Direction)
                            {
                                case 0:
                                    {
                                        Radar_single_0.Fill = new SolidColorBrush(Color.FromArgb(AlphaValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                        Array_Storyboard[0] = this.TryFindResource(x + "s_" + style.ToString() + "0") as Storyboard;
                                        if (Array_Storyboard[0] != null)
                                        {
                                            Array_Storyboard[0].Begin();
                                        }

                                        break;
                                    }

                                case 1:
                                    {
                                        Radar_single_1.Fill = new SolidColorBrush(Color.FromArgb(AlphaValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                        Array_Storyboard[0] = this.TryFindResource(x + "s_" + style.ToString() + "1") as Storyboard;
                                        if (Array_Storyboard[0] != null)
                                        {
                                            Array_Storyboard[0].Begin();
                                        }

                                        break;
                                    }

                                case 2:
                                    {
                                        Radar_single_2.Fill = new SolidColorBrush(Color.FromArgb(AlphaValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                        Array_Storyboard[0] = this.TryFindResource(x + "s_" + style.ToString() + "2") as Storyboard;
                                        if (Array_Storyboard[0] != null)
                                        {
                                            Array_Storyboard[0].Begin();
                                        }

                                        break;
                                    }

                                case 3:
                                    {
                                        // Direction 3 spreads the color over nineteen shapes
                                        // instead of one. A shape left out of this list keeps
                                        // whatever fill it had before this call.
                                        c21.Fill = new SolidColorBrush(Color.FromArgb(AlphaValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                        c22.Fill = new SolidColorBrush(Color.FromArgb(AlphaValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                        c23.Fill = new SolidColorBrush(Color.FromArgb(AlphaValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                        c24.Fill = new SolidColorBrush(Color.FromArgb(AlphaValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                        c25.Fill = new SolidColorBrush(Color.FromArgb(AlphaValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                        c26.Fill = new SolidColorBrush(Color.FromArgb(AlphaValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                        c27.Fill = new SolidColorBrush(Color.FromArgb(AlphaValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                        c28.Fill = new SolidColorBrush(Color.FromArgb(AlphaValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                        c29.Fill = new SolidColorBrush(Color.FromArgb(AlphaValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                        c30.Fill = new SolidColorBrush(Color.FromArgb(AlphaValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                        c1_3.Fill = new SolidColorBrush(Color.FromArgb(AlphaValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                        c2_3.Fill = new SolidColorBrush(Color.FromArgb(AlphaValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                        c3_2.Fill = new SolidColorBrush(Color.FromArgb(AlphaValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                        c4_2.Fill = new SolidColorBrush(Color.FromArgb(AlphaValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                        c5_2.Fill = new SolidColorBrush(Color.FromArgb(AlphaValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                        c6_2.Fill = new SolidColorBrush(Color.FromArgb(AlphaValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                        c7_2.Fill = new SolidColorBrush(Color.FromArgb(AlphaValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                        c8_2.Fill = new SolidColorBrush(Color.FromArgb(AlphaValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                        c9_2.Fill = new SolidColorBrush(Color.FromArgb(AlphaValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                        Array_Storyboard[0] = this.TryFindResource(x + "s_" + style.ToString() + "3") as Storyboard;
                                        if (Array_Storyboard[0] != null)
                                        {
                                            Array_Storyboard[0].Begin();
                                        }

                                        break;
                                    }

                                case 4:
                                    {
                                        // Direction 4 paints its own nineteen shapes, a different
                                        // set from direction 3, so each call recolors only the set
                                        // of the direction in use.
                                        c31.Fill = new SolidColorBrush(Color.FromArgb(AlphaValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                        c32.Fill = new SolidColorBrush(Color.FromArgb(AlphaValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                        c33.Fill = new SolidColorBrush(Color.FromArgb(AlphaValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                        c34.Fill = new SolidColorBrush(Color.FromArgb(AlphaValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                        c35.Fill = new SolidColorBrush(Color.FromArgb(AlphaValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                        c36.Fill = new SolidColorBrush(Color.FromArgb(AlphaValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                        c37.Fill = new SolidColorBrush(Color.FromArgb(AlphaValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                        c38.Fill = new SolidColorBrush(Color.FromArgb(AlphaValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                        c39.Fill = new SolidColorBrush(Color.FromArgb(AlphaValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                        c40.Fill = new SolidColorBrush(Color.FromArgb(AlphaValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                        c1_4.Fill = new SolidColorBrush(Color.FromArgb(AlphaValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                        c2_4.Fill = new SolidColorBrush(Color.FromArgb(AlphaValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                        c3_4.Fill = new SolidColorBrush(Color.FromArgb(AlphaValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                        c4_3.Fill = new SolidColorBrush(Color.FromArgb(AlphaValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                        c5_3.Fill = new SolidColorBrush(Color.FromArgb(AlphaValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                        c6_3.Fill = new SolidColorBrush(Color.FromArgb(AlphaValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                        c7_3.Fill = new SolidColorBrush(Color.FromArgb(AlphaValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                        c8_3.Fill = new SolidColorBrush(Color.FromArgb(AlphaValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                        c9_3.Fill = new SolidColorBrush(Color.FromArgb(AlphaValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                        Array_Storyboard[0] = this.TryFindResource(x + "s_" + style.ToString() + "4") as Storyboard;
                                        if (Array_Storyboard[0] != null)
                                        {
                                            Array_Storyboard[0].Begin();
                                        }

                                        break;
                                    }
                            }
                        }
                        else
                        {
                            // Rainbow variants append "R" and the raw direction number, so
                            // direction 4 gives "Animations_RadarR4". No shape is recolored, and a
                            // direction without a matching resource starts nothing.
                            Array_Storyboard[0] = this.TryFindResource(x + "s_" + style.ToString() + "R" + Multimedia.GK41_Direction.ToString()) as Storyboard;
                            if (Array_Storyboard[0] != null)
                            {
                                Array_Storyboard[0].Begin();
                            }
                        }

                        break;
                    }

                // Overlap, like ColorCycle, uses neither the color nor bRainbowMode and always
                // starts "Animations_Overlap".
                case EnumStyle.Overlap:
                    {
                        bCustSel = false;
                        Animation1.Visibility = Visibility.Visible;
                        Animation2.Visibility = Visibility.Visible;
                        LED_Key.Visibility = Visibility.Hidden;
                        Array_Storyboard[0] = this.TryFindResource(x + "s_" + style.ToString()) as Storyboard;
                        if (Array_Storyboard[0] != null)
                        {
                            Array_Storyboard[0].Begin();
                        }

                        break;
                    }

                // In single-color mode Wave supports four directions, 0 to 3. Each has its own
                // shape, in order Wave_right, Wave_left, Wave_down and Wave_up, and its own
                // storyboard from "Animations_Wave0" to "Animations_Wave3"; any other value starts
                // nothing.
                case EnumStyle.Wave:
                    {
                        bCustSel = false;
                        Animation1.Visibility = Visibility.Visible;
                        Animation2.Visibility = Visibility.Visible;
                        LED_Key.Visibility = Visibility.Hidden;
                        if (!bRainbowMode)
                        {
                            // Only the shape for the current direction is repainted. The other
                            // three Wave shapes keep the fills they had from earlier calls.
                            switch (Multimedia.GK41_Direction)
                            {
                                case 0:
                                    {
                                        Wave_right.Fill = new SolidColorBrush(Color.FromArgb(AlphaValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                        Array_Storyboard[0] = this.TryFindResource(x + "s_" + style.ToString() + "0") as Storyboard;
                                        if (Array_Storyboard[0] != null)
                                        {
                                            Array_Storyboard[0].Begin();
                                        }

                                        break;
                                    }

                                case 1:
                                    {
                                        Wave_left.Fill = new SolidColorBrush(Color.FromArgb(AlphaValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                        Array_Storyboard[0] = this.TryFindResource(x + "s_" + style.ToString() + "1") as Storyboard;
                                        if (Array_Storyboard[0] != null)
                                        {
                                            Array_Storyboard[0].Begin();
                                        }

                                        break;
                                    }

                                case 2:
                                    {
                                        Wave_down.Fill = new SolidColorBrush(Color.FromArgb(AlphaValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                        Array_Storyboard[0] = this.TryFindResource(x + "s_" + style.ToString() + "2") as Storyboard;
                                        if (Array_Storyboard[0] != null)
                                        {
                                            Array_Storyboard[0].Begin();
                                        }

                                        break;
                                    }

                                case 3:
                                    {
                                        Wave_up.Fill = new SolidColorBrush(Color.FromArgb(AlphaValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                        Array_Storyboard[0] = this.TryFindResource(x + "s_" + style.ToString() + "3") as Storyboard;
                                        if (Array_Storyboard[0] != null)
                                        {
                                            Array_Storyboard[0].Begin();
                                        }

                                        break;
                                    }
                            }
                        }
                        else
                        {
                            // Rainbow Wave starts "Animations_WaveR" plus the direction, for
                            // example "Animations_WaveR1" for direction 1, without recoloring any
                            // shape.
                            Array_Storyboard[0] = this.TryFindResource(x + "s_" + style.ToString() + "R" + Multimedia.GK41_Direction.ToString()) as Storyboard;
                            if (Array_Storyboard[0] != null)
                            {
                                Array_Storyboard[0].Begin();
                            }
                        }

                        break;
                    }

                // Whirlpool has no single-color or rainbow split, and the color is not used. The
                // key is the style name followed by a direction number turned into text, so a
                // value of 1 gives "Animations_Whirlpool1".
                case EnumStyle.Whirlpool:
                    {
                        bCustSel = false;
                        Animation1.Visibility = Visibility.Visible;
                        Animation2.Visibility = Visibility.Visible;
                        LED_Key.Visibility = Visibility.Hidden;
                        Array_Storyboard[0] = this.TryFindResource(x + "s_" + style.ToString() + Multimedia.GK50LP_Direction.ToString()) as Storyboard;
                        if (Array_Storyboard[0] != null)
                        {
                            Array_Storyboard[0].Begin();
                        }

                        break;
                    }

                // Horizon has two single-color directions. Direction 0 paints Path7, Path9 and
                // Path12 and starts "Animations_Horizon0". Direction 1 paints Path1, Path2 and
                // Path3 and starts "Animations_Horizon1". Any other direction starts nothing in
                // single-color mode.
                case EnumStyle.Horizon:
                    {
                        bCustSel = false;
                        Animation1.Visibility = Visibility.Visible;
                        Animation2.Visibility = Visibility.Visible;
                        LED_Key.Visibility = Visibility.Hidden;
                        if (!bRainbowMode)
                        {
                            switch (Multimedia.GK41_Direction)
                            {
                                case 0:
                                    {
                                        Path7.Fill = new SolidColorBrush(Color.FromArgb(AlphaValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                        Path9.Fill = new SolidColorBrush(Color.FromArgb(AlphaValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                        Path12.Fill = new SolidColorBrush(Color.FromArgb(AlphaValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                        Array_Storyboard[0] = this.TryFindResource(x + "s_" + style.ToString() + "0") as Storyboard;
                                        if (Array_Storyboard[0] != null)
                                        {
                                            Array_Storyboard[0].Begin();
                                        }

                                        break;
                                    }

                                case 1:
                                    {
                                        Path1.Fill = new SolidColorBrush(Color.FromArgb(AlphaValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                        Path2.Fill = new SolidColorBrush(Color.FromArgb(AlphaValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                        Path3.Fill = new SolidColorBrush(Color.FromArgb(AlphaValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                        Array_Storyboard[0] = this.TryFindResource(x + "s_" + style.ToString() + "1") as Storyboard;
                                        if (Array_Storyboard[0] != null)
                                        {
                                            Array_Storyboard[0].Begin();
                                        }

                                        break;
                                    }
                            }
                        }
                        else
                        {
                            // In rainbow mode the direction is not range-checked. Any value is
                            // appended to the key, so 5 gives "Animations_HorizonR5", which starts
                            // only if such a resource exists.
                            Array_Storyboard[0] = this.TryFindResource(x + "s_" + style.ToString() + "R" + Multimedia.GK41_Direction.ToString()) as Storyboard;
                            if (Array_Storyboard[0] != null)
                            {
                                Array_Storyboard[0].Begin();
                            }
                        }

                        break;
                    }

                // Ripple follows the same two-direction pattern as Horizon and paints three shapes
                // per direction: Ripple_m, Ripple_s and Ripple_i for 0, and their "1"-suffixed
                // counterparts for 1.
                case EnumStyle.Ripple:
                    {
                        bCustSel = false;
                        Animation1.Visibility = Visibility.Visible;
                        Animation2.Visibility = Visibility.Visible;
                        LED_Key.Visibility = Visibility.Hidden;
                        if (!bRainbowMode)
                        {
                            switch (Multimedia.GK41_Direction)
                            {
                                case 0:
                                    {
                                        Ripple_m.Fill = new SolidColorBrush(Color.FromArgb(AlphaValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                        Ripple_s.Fill = new SolidColorBrush(Color.FromArgb(AlphaValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                        Ripple_i.Fill = new SolidColorBrush(Color.FromArgb(AlphaValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                        Array_Storyboard[0] = this.TryFindResource(x + "s_" + style.ToString() + "0") as Storyboard;
                                        if (Array_Storyboard[0] != null)
                                        {
                                            Array_Storyboard[0].Begin();
                                        }

                                        break;
                                    }

                                case 1:
                                    {
                                        Ripple_m1.Fill = new SolidColorBrush(Color.FromArgb(AlphaValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                        Ripple_s1.Fill = new SolidColorBrush(Color.FromArgb(AlphaValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                        Ripple_i1.Fill = new SolidColorBrush(Color.FromArgb(AlphaValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                        Array_Storyboard[0] = this.TryFindResource(x + "s_" + style.ToString() + "1") as Storyboard;
                                        if (Array_Storyboard[0] != null)
                                        {
                                            Array_Storyboard[0].Begin();
                                        }

                                        break;
                                    }
                            }
                        }
                        else
                        {
                            Array_Storyboard[0] = this.TryFindResource(x + "s_" + style.ToString() + "R" + Multimedia.GK41_Direction.ToString()) as Storyboard;
                            if (Array_Storyboard[0] != null)
                            {
                                Array_Storyboard[0].Begin();
                            }
                        }

                        break;
                    }

                // Reactive uses the same pattern. Direction 0 paints m2, s2 and i2, and direction
                // 1 paints m, s and i, before "Animations_Reactive0" or "Animations_Reactive1"
                // starts.
                case EnumStyle.Reactive:
                    {
                        bCustSel = false;
                        Animation1.Visibility = Visibility.Visible;
                        Animation2.Visibility = Visibility.Visible;
                        LED_Key.Visibility = Visibility.Hidden;
                        if (!bRainbowMode)
                        {
                            switch (Multimedia.GK41_Direction)
                            {
                                case 0:
                                    {
                                        m2.Fill = new SolidColorBrush(Color.FromArgb(AlphaValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                        s2.Fill = new SolidColorBrush(Color.FromArgb(AlphaValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                        i2.Fill = new SolidColorBrush(Color.FromArgb(AlphaValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                        Array_Storyboard[0] = this.TryFindResource(x + "s_" + style.ToString() + "0") as Storyboard;
                                        if (Array_Storyboard[0] != null)
                                        {
                                            Array_Storyboard[0].Begin();
                                        }

                                        break;
                                    }

                                case 1:
                                    {
                                        m.Fill = new SolidColorBrush(Color.FromArgb(AlphaValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                        s.Fill = new SolidColorBrush(Color.FromArgb(AlphaValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                        i.Fill = new SolidColorBrush(Color.FromArgb(AlphaValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                        Array_Storyboard[0] = this.TryFindResource(x + "s_" + style.ToString() + "1") as Storyboard;
                                        if (Array_Storyboard[0] != null)
                                        {
                                            Array_Storyboard[0].Begin();
                                        }

                                        break;
                                    }
                            }
                        }
                        else
                        {
                            Array_Storyboard[0] = this.TryFindResource(x + "s_" + style.ToString() + "R" + Multimedia.GK41_Direction.ToString()) as Storyboard;
                            if (Array_Storyboard[0] != null)
                            {
                                Array_Storyboard[0].Begin();
                            }
                        }

                        break;
                    }

                // Customize shows layer 5 and starts no storyboard, so everything the stop loop
                // halted stays stopped. The setup below runs only when bCustSel is false. That is
                // the case after any other style except Beat has been applied, while repeated
                // Customize calls only redo the two visibility changes.
                case EnumStyle.Customize:
                    {
                        Animation5.Visibility = Visibility.Visible;
                        LED_Key.Visibility = Visibility.Hidden;
                        if (bCustSel == false)
                        {
                            bCustSel = true;
                            // All three layout roots are collapsed first, so afterwards exactly
                            // one is visible, or none. US and KR share the US layout, and a
                            // language other than US, KR, EU or JP leaves all three collapsed.
                            LayoutRoot_US.Visibility = Visibility.Collapsed;
                            LayoutRoot_EU.Visibility = Visibility.Collapsed;
                            LayoutRoot_JP.Visibility = Visibility.Collapsed;
                            if (Class_GK41.Language == Class_GK41.EnumLanguage.US || Class_GK41.Language == Class_GK41.EnumLanguage.KR)
                            {
                                LayoutRoot_US.Visibility = Visibility.Visible;
                            }
                            else if (Class_GK41.Language == Class_GK41.EnumLanguage.EU)
                            {
                                LayoutRoot_EU.Visibility = Visibility.Visible;
                            }
                            else if (Class_GK41.Language == Class_GK41.EnumLanguage.JP)
                            {
                                LayoutRoot_JP.Visibility = Visibility.Visible;
                            }
                            // When MainData.main_window.bRdbProfileLoadFlag is true,
                            // Multimedia.Device_GK41.GetCustomize is skipped. Otherwise it is
                            // called before Set_GK41_Customize_UI.
                            if( !MainData.main_window.bRdbProfileLoadFlag)
                                Multimedia.Device_GK41.GetCustomize();
                            // Runs on every entry into Customize, whether or not GetCustomize was
                            // called just before.
                            Set_GK41_Customize_UI();
                        }

                        break;
                    }

                // Beat does nothing after the common reset and, unlike the other branches, leaves
                // bCustSel unchanged. If Customize was applied before Beat, a following Customize
                // call finds bCustSel still true and skips the layout and data setup.
                case EnumStyle.Beat:
                    {
                        break;
                    }
            }
        }
    }
}
