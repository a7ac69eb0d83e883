/*
 * Switches the STRIKE600 keyboard preview from one lighting effect to another. A call first stops
 * every storyboard held in Array_Storyboard and resets the preview to the static LED_Key view. It
 * then takes one of two paths, depending on the style. One path paints the static LED shapes and
 * applies a named Style resource. The other shows the animation layers, paints the shapes that the
 * chosen variant animates, and starts one Storyboard whose resource key is built from the style
 * name. The variant is chosen by the shared Multimedia.STRIKE600_Direction value and the
 * bRainbowMode flag, while the Customize branch builds its per-key layout only once, guarded by
 * the bCustSel field that every other handled style clears.
 */
using CS_CommonAPI;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace UC_Mystic_Light.Animation_3rd {
    public partial class UC_Panel_STRIKE600 : UserControl {
        /// <summary>
        /// In_ColorValue is read as red, green and blue at indexes 0, 1 and 2, so it needs at least
        /// three bytes. A null or shorter array throws at the black check below, after the running
        /// storyboards have already been stopped but before any visibility or Tag changes. The same
        /// three bytes feed every Fill this method sets, and the Overlap, Whirlpool and Customize
        /// branches and the rainbow variants do not use the colour at all.
        /// </summary>
        public void SetStyleEffect(string MainDevice, EnumStyle style, byte[] In_ColorValue, bool bRainbowMode = false) {
            // Every non-null slot is stopped, not only slot 0, so storyboards that other code
            // placed in other slots are halted too. The old effect is therefore stopped before the
            // switch below begins a new one, and a style that starts nothing leaves the panel with
            // no storyboard running.
            for (int idx = 0; idx < Array_Storyboard.Length; idx++) {
                if (Array_Storyboard[idx] != null) {
                    Array_Storyboard[idx].Stop();
                }
            }
            // b is the alpha channel for every brush built below. It is fully opaque (255) for any
            // colour except pure black: (0,0,0) gives alpha 0, so the shapes become fully
            // transparent, while (0,0,1) keeps alpha 255 and shows a near-black shape.
            byte b = 255;
            // colorValue refers to the same array as In_ColorValue, not a copy; it is used only
            // for the black test, and the brushes below read In_ColorValue directly.
            byte[] colorValue = In_ColorValue;
            if (colorValue[0] == 0 && colorValue[1] == 0 && colorValue[2] == 0) {
                b = 0;
            }

            // Resets to the static view. Animation1 and Animation2 are shown again only by the
            // branches that animate, and Animation5 only by Customize. Hidden keeps the layers'
            // layout space, unlike Collapsed, so switching styles does not reflow the panel.
            Animation1.Visibility = Visibility.Hidden;
            Animation2.Visibility = Visibility.Hidden;
            Animation5.Visibility = Visibility.Hidden;
            LED_Key.Visibility = Visibility.Visible;

            // Both LED shapes are tagged "Stop" by default. Only the Off, NoAnimation and
            // non-rainbow Breath branches set "Start", and only when their Style resource is
            // found, so every other path leaves the tags at "Stop".
            LED.Tag = "Stop";
            LED_circle.Tag = "Stop";

            // Blocks the calling thread for SleepTime between stopping the old effect and starting
            // the new one. When called on the UI thread, the panel cannot redraw or handle input
            // during this pause.
            System.Threading.Thread.Sleep(SleepTime);

            // Resource keys are built from this prefix. Style lookups use "Animation_" plus the
            // style name, for example "Animation_Breath". Storyboard lookups add an "s", giving
            // "Animations_" plus the style name and an optional "R" and direction suffix, for
            // example "Animations_Wave2".
            string sb = "Animation";
            // Enum values with no case here fall through with the state set above: static view
            // shown, tags at "Stop", no storyboard running and bCustSel unchanged.
            switch (style) {
                case EnumStyle.Off:
                case EnumStyle.NoAnimation:
                    // Clearing bCustSel makes the next Customize call rebuild the per-key layout
                    // and reload the customisation.
                    bCustSel = false;
                    // TryFindResource yields null for a missing key. In that case the Fill below
                    // is still applied, but the previous Style stays on both shapes and the tags
                    // remain "Stop".
                    StyleResource = this.TryFindResource(sb + "_" + style.ToString()) as Style;
                    // A new brush is created for each shape. For example, colour bytes (255,0,0)
                    // give alpha 255 and an opaque red fill on both LED and LED_circle.
                    LED.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    LED_circle.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    if (StyleResource != null) {
                        LED.Style = StyleResource;
                        LED_circle.Style = StyleResource;
                        LED.Tag = "Start";
                        LED_circle.Tag = "Start";
                    }
                    break;
                case EnumStyle.Breath:
                    bCustSel = false;
                    // Non-rainbow Breath follows the same static path as Off and NoAnimation, with
                    // "Animation_Breath" as the Style. Rainbow Breath instead switches to the
                    // animation layers and uses a storyboard without painting any colour.
                    if (!bRainbowMode) {
                        StyleResource = this.TryFindResource(sb + "_" + style.ToString()) as Style;

                        LED.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        LED_circle.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        if (StyleResource != null) {
                            LED.Style = StyleResource;
                            LED_circle.Style = StyleResource;
                            LED.Tag = "Start";
                            LED_circle.Tag = "Start";
                        }
                    } else {
                        Animation1.Visibility = Visibility.Visible;
                        Animation2.Visibility = Visibility.Visible;
                        LED_Key.Visibility = Visibility.Hidden;

                        // The rainbow key carries no direction, so it is always
                        // "Animations_BreathR" whatever Multimedia.STRIKE600_Direction holds.
                        Array_Storyboard[0] = this.TryFindResource(sb + "s_" + style.ToString() + "R") as Storyboard;
                        if (Array_Storyboard[0] != null) {
                            Array_Storyboard[0].Begin();
                        }
                    }
                    break;
                case EnumStyle.Radar:
                    bCustSel = false;
                    // The layers are shown before the direction switch. An unmatched direction
                    // therefore leaves the animation view visible, with LED_Key hidden and nothing
                    // playing.
                    Animation1.Visibility = Visibility.Visible;
                    Animation2.Visibility = Visibility.Visible;
                    LED_Key.Visibility = Visibility.Hidden;

                    if (!bRainbowMode) {
                        // Directions 0 through 4 each paint their own shape set and start
                        // "Animations_Radar" plus that digit. Any other value paints nothing and
                        // starts no storyboard.
                        switch (Multimedia.STRIKE600_Direction) {
                            case 0:
                                Radar_single_0.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                                Array_Storyboard[0] = this.TryFindResource(sb + "s_" + style.ToString() + "0") as Storyboard;
                                if (Array_Storyboard[0] != null) {
                                    Array_Storyboard[0].Begin();
                                }
                                break;
                            case 1:
                                Radar_single_1.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                                Array_Storyboard[0] = this.TryFindResource(sb + "s_" + style.ToString() + "1") as Storyboard;
                                if (Array_Storyboard[0] != null) {
                                    Array_Storyboard[0].Begin();
                                }
                                break;
                            case 2:
                                Radar_single_2.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                                Array_Storyboard[0] = this.TryFindResource(sb + "s_" + style.ToString() + "2") as Storyboard;
                                if (Array_Storyboard[0] != null) {
                                    Array_Storyboard[0].Begin();
                                }
                                break;
                            case 3:
                                // Direction 3 paints a set of 19 shapes (c21 to c30, c1_3, c2_3
                                // and c3_2 to c9_2) with separate brushes of the same colour
                                // before its storyboard starts. The storyboard then animates these
                                // shapes.
                                c21.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                c22.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                c23.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                c24.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                c25.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                c26.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                c27.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                c28.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                c29.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                c30.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                c1_3.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                c2_3.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                c3_2.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                c4_2.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                c5_2.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                c6_2.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                c7_2.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                c8_2.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                c9_2.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                                // A missing "Animations_Radar3" leaves slot 0 null after the
                                // painting above, so the coloured shapes appear but do not move.
                                Array_Storyboard[0] = this.TryFindResource(sb + "s_" + style.ToString() + "3") as Storyboard;
                                if (Array_Storyboard[0] != null) {
                                    Array_Storyboard[0].Begin();
                                }
                                break;
                            case 4:
                                // Direction 4 paints its own set of 19 shapes (c31 to c40, c1_4 to
                                // c3_4 and c4_3 to c9_3), which does not overlap the direction 3
                                // set.
                                c31.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                c32.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                c33.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                c34.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                c35.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                c36.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                c37.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                c38.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                c39.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                c40.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                c1_4.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                c2_4.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                c3_4.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                c4_3.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                c5_3.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                c6_3.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                c7_3.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                c8_3.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                c9_3.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                                Array_Storyboard[0] = this.TryFindResource(sb + "s_" + style.ToString() + "4") as Storyboard;
                                if (Array_Storyboard[0] != null) {
                                    Array_Storyboard[0].Begin();
                                }
                                break;
                        }
                    } else {
                        // The rainbow key appends the raw direction with no range check. For
                        // example, direction 2 looks up "Animations_RadarR2", and an unknown value
                        // simply finds nothing and starts nothing. No Fill is set here.
                        Array_Storyboard[0] = this.TryFindResource(sb + "s_" + style.ToString() + "R" + Multimedia.STRIKE600_Direction.ToString()) as Storyboard;
                        if (Array_Storyboard[0] != null) {
                            Array_Storyboard[0].Begin();
                        }
                    }
                    break;
                case EnumStyle.Overlap:
                    bCustSel = false;
                    Animation1.Visibility = Visibility.Visible;
                    Animation2.Visibility = Visibility.Visible;
                    LED_Key.Visibility = Visibility.Hidden;

                    // Overlap ignores the colour, the direction and bRainbowMode; every call
                    // starts the same "Animations_Overlap" storyboard.
                    Array_Storyboard[0] = this.TryFindResource(sb + "s_" + style.ToString()) as Storyboard;
                    if (Array_Storyboard[0] != null) {
                        Array_Storyboard[0].Begin();
                    }
                    break;
                case EnumStyle.Wave:
                    bCustSel = false;
                    Animation1.Visibility = Visibility.Visible;
                    Animation2.Visibility = Visibility.Visible;
                    LED_Key.Visibility = Visibility.Hidden;

                    if (!bRainbowMode) {
                        // Wave accepts directions 0 through 3, and each paints a single shape:
                        // Wave_right, Wave_left, Wave_down or Wave_up in that order. Any other
                        // value starts nothing.
                        switch (Multimedia.STRIKE600_Direction) {
                            case 0:
                                Wave_right.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                                Array_Storyboard[0] = this.TryFindResource(sb + "s_" + style.ToString() + "0") as Storyboard;
                                if (Array_Storyboard[0] != null) {
                                    Array_Storyboard[0].Begin();
                                }
                                break;
                            case 1:
                                Wave_left.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                                Array_Storyboard[0] = this.TryFindResource(sb + "s_" + style.ToString() + "1") as Storyboard;
                                if (Array_Storyboard[0] != null) {
                                    Array_Storyboard[0].Begin();
                                }
                                break;
                            case 2:
                                Wave_down.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                                Array_Storyboard[0] = this.TryFindResource(sb + "s_" + style.ToString() + "2") as Storyboard;
                                if (Array_Storyboard[0] != null) {
                                    Array_Storyboard[0].Begin();
                                }
                                break;
                            case 3:
                                Wave_up.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                                Array_Storyboard[0] = this.TryFindResource(sb + "s_" + style.ToString() + "3") as Storyboard;
                                if (Array_Storyboard[0] != null) {
                                    Array_Storyboard[0].Begin();
                                }
                                break;
                        }
                    } else {
                        // As with Radar, the rainbow key takes the direction as is, so direction 3
                        // looks up "Animations_WaveR3".
                        Array_Storyboard[0] = this.TryFindResource(sb + "s_" + style.ToString() + "R" + Multimedia.STRIKE600_Direction.ToString()) as Storyboard;
                        if (Array_Storyboard[0] != null) {
                            Array_Storyboard[0].Begin();
                        }
                    }
                    break;
                case EnumStyle.Whirlpool:
                    bCustSel = false;
                    Animation1.Visibility = Visibility.Visible;
                    Animation2.Visibility = Visibility.Visible;
                    LED_Key.Visibility = Visibility.Hidden;
                    // Whirlpool has no rainbow branch and paints no colour. Its key is the style
                    // name plus the direction, so direction 1 gives "Animations_Whirlpool1"
                    // whether bRainbowMode is set or not.
                    Array_Storyboard[0] = this.TryFindResource(sb + "s_" + style.ToString() + Multimedia.STRIKE600_Direction.ToString()) as Storyboard;
                    if (Array_Storyboard[0] != null) {
                        Array_Storyboard[0].Begin();
                    }
                    break;
                case EnumStyle.Horizon:
                    bCustSel = false;
                    Animation1.Visibility = Visibility.Visible;
                    Animation2.Visibility = Visibility.Visible;
                    LED_Key.Visibility = Visibility.Hidden;

                    if (!bRainbowMode) {
                        // Only directions 0 and 1 are handled, each painting a trio of shapes
                        // (p_m, p_s, p_i, or the same names with a 1 suffix). A direction of 2 or
                        // more leaves the animation layers visible with nothing running.
                        switch (Multimedia.STRIKE600_Direction) {
                            case 0:
                                p_m.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                p_s.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                p_i.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                                Array_Storyboard[0] = this.TryFindResource(sb + "s_" + style.ToString() + "0") as Storyboard;
                                if (Array_Storyboard[0] != null) {
                                    Array_Storyboard[0].Begin();
                                }
                                break;
                            case 1:
                                p_m1.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                p_s1.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                p_i1.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                                Array_Storyboard[0] = this.TryFindResource(sb + "s_" + style.ToString() + "1") as Storyboard;
                                if (Array_Storyboard[0] != null) {
                                    Array_Storyboard[0].Begin();
                                }
                                break;
                        }
                    } else {
                        // The rainbow key is looked up for any direction, so unlike the
                        // non-rainbow switch above it may find a storyboard for values beyond 1.
                        Array_Storyboard[0] = this.TryFindResource(sb + "s_" + style.ToString() + "R" + Multimedia.STRIKE600_Direction.ToString()) as Storyboard;
                        if (Array_Storyboard[0] != null) {
                            Array_Storyboard[0].Begin();
                        }
                    }
                    break;
                case EnumStyle.Ripple:
                    bCustSel = false;
                    Animation1.Visibility = Visibility.Visible;
                    Animation2.Visibility = Visibility.Visible;
                    LED_Key.Visibility = Visibility.Hidden;

                    if (!bRainbowMode) {
                        // Ripple mirrors Horizon: direction 0 paints the shapes with a 4 suffix,
                        // direction 1 the shapes with a 5 suffix, and other values start nothing.
                        switch (Multimedia.STRIKE600_Direction) {
                            case 0:
                                p_m4.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                p_s4.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                p_i4.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                                Array_Storyboard[0] = this.TryFindResource(sb + "s_" + style.ToString() + "0") as Storyboard;
                                if (Array_Storyboard[0] != null) {
                                    Array_Storyboard[0].Begin();
                                }
                                break;
                            case 1:
                                p_m5.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                p_s5.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                p_i5.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                                Array_Storyboard[0] = this.TryFindResource(sb + "s_" + style.ToString() + "1") as Storyboard;
                                if (Array_Storyboard[0] != null) {
                                    Array_Storyboard[0].Begin();
                                }
                                break;
                        }
                    } else {
                        // For example, direction 0 in rainbow mode looks up "Animations_RippleR0".
                        Array_Storyboard[0] = this.TryFindResource(sb + "s_" + style.ToString() + "R" + Multimedia.STRIKE600_Direction.ToString()) as Storyboard;
                        if (Array_Storyboard[0] != null) {
                            Array_Storyboard[0].Begin();
                        }
                    }
                    break;
                case EnumStyle.Reactive:
                    bCustSel = false;
                    Animation1.Visibility = Visibility.Visible;
                    Animation2.Visibility = Visibility.Visible;
                    LED_Key.Visibility = Visibility.Hidden;

                    if (!bRainbowMode) {
                        // Direction 0 paints m2, s2 and i2, and direction 1 paints m, s and i.
                        // Each then starts "Animations_Reactive" plus its digit.
                        switch (Multimedia.STRIKE600_Direction) {
                            case 0:
                                m2.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                s2.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                i2.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                                Array_Storyboard[0] = this.TryFindResource(sb + "s_" + style.ToString() + "0") as Storyboard;
                                if (Array_Storyboard[0] != null) {
                                    Array_Storyboard[0].Begin();
                                }
                                break;
                            case 1:
                                m.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                s.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                i.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                                Array_Storyboard[0] = this.TryFindResource(sb + "s_" + style.ToString() + "1") as Storyboard;
                                if (Array_Storyboard[0] != null) {
                                    Array_Storyboard[0].Begin();
                                }
                                break;
                        }
                    } else {
                        // The rainbow variant skips painting and relies on the storyboard alone,
                        // so In_ColorValue has no effect here.
                        Array_Storyboard[0] = this.TryFindResource(sb + "s_" + style.ToString() + "R" + Multimedia.STRIKE600_Direction.ToString()) as Storyboard;
                        if (Array_Storyboard[0] != null) {
                            Array_Storyboard[0].Begin();
                        }
                    }
                    break;
                case EnumStyle.Customize:
                    // Customize starts no storyboard, so after the stop loop at the top the
                    // per-key layer Animation5 is shown static. The colour argument is not used in
                    // this branch.
                    Animation5.Visibility = Visibility.Visible;
                    LED_Key.Visibility = Visibility.Hidden;

                    // The setup below runs only on the first Customize call after another handled
                    // style cleared bCustSel. Repeated Customize calls skip the layout choice, the
                    // reload and the UI rebuild.
                    if (bCustSel == false) {
                        bCustSel = true;

                        // All three layouts are collapsed first so that, at most, the one matching
                        // the language is visible.
                        LayoutRoot_US.Visibility = Visibility.Collapsed;
                        LayoutRoot_EU.Visibility = Visibility.Collapsed;
                        LayoutRoot_JP.Visibility = Visibility.Collapsed;

                        // US and KR share the US layout. A language outside US, KR, EU and JP
                        // leaves all three layouts collapsed.
                        if (Class_STRIKE600.Language == Class_STRIKE600.EnumLanguage.US || Class_STRIKE600.Language == Class_STRIKE600.EnumLanguage.KR) {
                            LayoutRoot_US.Visibility = Visibility.Visible;
                        } else if (Class_STRIKE600.Language == Class_STRIKE600.EnumLanguage.EU) {
                            LayoutRoot_EU.Visibility = Visibility.Visible;
                        } else if (Class_STRIKE600.Language == Class_STRIKE600.EnumLanguage.JP) {
                            LayoutRoot_JP.Visibility = Visibility.Visible;
                        }

                        // GetCustomize is called on the device only when the main window's
                        // bRdbProfileLoadFlag is false. Otherwise the UI is built from whatever
                        // customisation data is already present.
                        if (MainData.main_window.bRdbProfileLoadFlag == false) {
                            Multimedia.Device_STRIKE600.GetCustomize();
                        }
                        // This runs after the layout is chosen and any reload has finished, so the
                        // rebuilt UI uses the visible layout and the current data.
                        Set_STRIKE600_Customize_UI();
                    }
                    // Unlike the guarded setup above, this runs on every Customize call, including
                    // repeats, unless the main window's bStrike600_CustApply flag is set.
                    if (!MainData.main_window.bStrike600_CustApply) {
                        STRIKE600_ChangePerKeyColor();
                    }
                    break;
              }
        }
    }
}
