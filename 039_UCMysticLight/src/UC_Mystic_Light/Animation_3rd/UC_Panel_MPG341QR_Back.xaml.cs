/*
 * Drives the on-screen preview of a monitor's back-panel lighting by choosing which drawn element
 * is visible and which WPF Style or Storyboard animates it. Each SetStyleEffect call first undoes
 * the last one: it stops the tracked storyboard, hides every effect canvas and shows the plain
 * path again. It then switches on the device identifier and the lighting style. Simple styles
 * restyle the single path_for_Velnefen shape. Animated styles hide that path, show one dedicated
 * canvas and start a storyboard looked up by name. The only state carried between calls is the
 * last storyboard started and the style last applied to the path.
 */
namespace UC_Mystic_Light.Animation_3rd
{
    #region USING
    using System;
    using System.Windows;
    using System.Windows.Media;
    using System.Windows.Controls;
    using System.Windows.Media.Animation;
    using System.Threading;
    #endregion USING


    public partial class UC_Panel_MPG341QR_Back : System.Windows.Controls.UserControl
    {
        #region 宣告

        /// <summary>
        /// Last Style found by TryFindResource; it is overwritten on each lookup, so after a call
        /// it may hold null or a style from an earlier call.
        /// </summary>
        private Style StyleResource;
        /// <summary>
        /// Single slot holding the storyboard started by the latest call. Each call overwrites slot
        /// 0, so only one running animation is ever tracked and stopped on the next call.
        /// </summary>
        Storyboard[] Array_Storyboard = new Storyboard[1];
        /// <summary>
        /// Milliseconds the calling thread pauses between resetting the visuals and applying the
        /// new effect.
        /// </summary>
        int SleepTime = 10;
        #endregion 宣告

        /// <summary>
        /// The XAML-generated InitializeComponent creates the named elements and resources that
        /// SetStyleEffect looks up.
        /// </summary>
        public UC_Panel_MPG341QR_Back()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Applies one lighting style in the colour given by the first three bytes of
        /// In_ColorValue, read as red, green and blue. A null array throws at the first index, and
        /// fewer than three bytes throws IndexOutOfRangeException. Only the device string
        /// "VID_1462&amp;PID_3FA4" gets an effect; any other value leaves just the reset state.
        /// </summary>
        public void SetStyleEffect(String MainDevice, EnumStyle style, byte[] In_ColorValue)
        {
            // Stop the animation from the previous call before touching visibility, so two
            // storyboards never drive the preview at once; the null check covers the first call
            // and styles that started nothing.
            for (int i = 0; i < Array_Storyboard.Length; i++)
            {
                if (Array_Storyboard[i] != null)
                {
                    Array_Storyboard[i].Stop();
                }
            }

            // Alpha for every fill built below: black (0,0,0) gives alpha 0, so the element turns
            // fully transparent instead of drawing black, while any other colour, such as
            // (255,0,0), is drawn fully opaque.
            byte la = 255;
            if (In_ColorValue[0] == 0 && In_ColorValue[1] == 0 && In_ColorValue[2] == 0)
            {
                la = 0;
            }

            // Reset to the neutral state: every effect canvas is hidden and only the plain path is
            // shown; each case below then re-shows at most one canvas.
            Rainbow_x1.Visibility = System.Windows.Visibility.Hidden;
            Meteor_x1.Visibility = System.Windows.Visibility.Hidden;
            Stack_x1.Visibility = System.Windows.Visibility.Hidden;
            Planetary_x1.Visibility = System.Windows.Visibility.Hidden;
            DoubleMeteor_x1.Visibility = System.Windows.Visibility.Hidden;
            Energy_x1.Visibility = System.Windows.Visibility.Hidden;
            Blink_x1.Visibility = System.Windows.Visibility.Hidden;
            Clock_x1.Visibility = System.Windows.Visibility.Hidden;
            ColorPulse_x1.Visibility = System.Windows.Visibility.Hidden;
            ColorShift_x1.Visibility = System.Windows.Visibility.Hidden;
            ColorWave_x1.Visibility = System.Windows.Visibility.Hidden;
            Marquee_x1.Visibility = System.Windows.Visibility.Hidden;
            RainbowWave_x1.Visibility = System.Windows.Visibility.Hidden;
            Visor_x1.Visibility = System.Windows.Visibility.Hidden;
            // The path's Style and Fill are not cleared here, so a style that sets neither keeps
            // whatever the previous call left on the path.
            path_for_Velnefen.Visibility = System.Windows.Visibility.Visible;
            // Tag becomes "Start" only in the branches that find and apply a Style, so it records
            // whether a style-driven effect is active.
            path_for_Velnefen.Tag = "Stop";

            // Blocks the calling thread for SleepTime ms. Because the elements were just modified,
            // this runs on the control's UI thread.
            System.Threading.Thread.Sleep(SleepTime);
            // Prefix for resource keys: Styles are looked up as "Animation_<name>" and Storyboards
            // as "Animations_<name>", since "s_" is appended below.
            String LEDdeviceName = "Animation";

            // The device identifier selects the branch; only this one identifier is handled.
            switch (MainDevice)
            {
                case "VID_1462&PID_3FA4":
                    switch (style)
                    {
                        // These two styles apply nothing, so the reset path stays visible with its
                        // earlier fill and style and Tag "Stop".
                        case EnumStyle.Wave:
                        case EnumStyle.JCORSAIR_Rainbow:
                            break;
                        // Static and blinking effects share one handling: the fill is set, then
                        // the Style named after the enum, for example "Animation_Breathing", is
                        // applied. If no such resource exists, the path still shows the new colour
                        // but Tag stays "Stop".
                        case EnumStyle.Off:
                        case EnumStyle.NoAnimation:
                        case EnumStyle.Breathing:
                        case EnumStyle.Flashing:
                        case EnumStyle.Doubleflashing:
                            StyleResource = TryFindResource(LEDdeviceName + "_" + style.ToString()) as Style;
                            path_for_Velnefen.Fill = new SolidColorBrush(Color.FromArgb(la, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            if (StyleResource != null)
                            {
                                path_for_Velnefen.Style = StyleResource;
                                path_for_Velnefen.Tag = "Start";
                            }
                            break;

                        // The three music modes share the "Animation_MusicPOP" style and do not
                        // set a fill, so colour comes from the style or from the previous fill.
                        case EnumStyle.MusicPOP:
                        case EnumStyle.MusicRAP:
                        case EnumStyle.MusicPlay:
                            //音樂變色
                            StyleResource = TryFindResource(LEDdeviceName + "_MusicPOP") as Style;
                            if (StyleResource != null)
                            {
                                path_for_Velnefen.Style = StyleResource;
                                path_for_Velnefen.Tag = "Start";
                            }
                            break;
                        // Both modes use the shared "Animation_Music" style, but unlike the POP
                        // group they also apply the caller's colour first.
                        case EnumStyle.MusicJAZZ:
                        case EnumStyle.MusicMovie:
                            StyleResource = TryFindResource(LEDdeviceName + "_Music") as Style;
                            path_for_Velnefen.Fill = new SolidColorBrush(Color.FromArgb(la, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            if (StyleResource != null)
                            {
                                path_for_Velnefen.Style = StyleResource;
                                path_for_Velnefen.Tag = "Start";
                            }
                            break;
                        // Rainbow ignores the supplied colour and runs the "Animations_ColorRing"
                        // storyboard on the rainbow canvas.
                        case EnumStyle.Rainbow:
                            path_for_Velnefen.Visibility = System.Windows.Visibility.Hidden;
                            Rainbow_x1.Visibility = System.Windows.Visibility.Visible;

                            Array_Storyboard[0] = this.TryFindResource("Animations_ColorRing") as Storyboard;
                            if (Array_Storyboard[0] != null)
                            {
                                Array_Storyboard[0].Begin();
                            }

                            break;
                        // Default is handled the same way as Rainbow: same canvas and same
                        // "Animations_ColorRing" storyboard.
                        case EnumStyle.Default:
                            path_for_Velnefen.Visibility = System.Windows.Visibility.Hidden;
                            Rainbow_x1.Visibility = System.Windows.Visibility.Visible;

                            Array_Storyboard[0] = this.TryFindResource("Animations_ColorRing") as Storyboard;
                            if (Array_Storyboard[0] != null)
                            {
                                Array_Storyboard[0].Begin();
                            }

                            break;
                        // From here on, each animated effect swaps the path for its own canvas and
                        // starts the storyboard keyed by the enum name, for example Meteor gives
                        // "Animations_Meteor". A missing resource leaves the canvas shown but
                        // still.
                        case EnumStyle.Meteor:
                            path_for_Velnefen.Visibility = System.Windows.Visibility.Hidden;
                            Meteor_x1.Visibility = System.Windows.Visibility.Visible;
                            // The canvas fill uses the same alpha rule, so a black request makes
                            // the meteor invisible.
                            Meteor_x1.Fill = new SolidColorBrush(Color.FromArgb(la, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                            Array_Storyboard[0] = TryFindResource(LEDdeviceName + "s_" + style.ToString()) as Storyboard;
                            if (Array_Storyboard[0] != null)
                            {
                                Array_Storyboard[0].Begin();
                            }

                            break;
                        // Same pattern as Meteor, tinted with the caller's colour.
                        case EnumStyle.Stack:
                            path_for_Velnefen.Visibility = System.Windows.Visibility.Hidden;
                            Stack_x1.Visibility = System.Windows.Visibility.Visible;
                            Stack_x1.Fill = new SolidColorBrush(Color.FromArgb(la, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                            Array_Storyboard[0] = TryFindResource(LEDdeviceName + "s_" + style.ToString()) as Storyboard;
                            if (Array_Storyboard[0] != null)
                            {
                                Array_Storyboard[0].Begin();
                            }

                            break;

                        // Marquee is also tinted; the key is built from the full enum name, giving
                        // "Animations_JCORSAIR_Marquee".
                        case EnumStyle.JCORSAIR_Marquee:
                            path_for_Velnefen.Visibility = Visibility.Hidden;
                            Marquee_x1.Visibility = Visibility.Visible;
                            Marquee_x1.Fill = new SolidColorBrush(Color.FromArgb(la, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                            Array_Storyboard[0] = TryFindResource(LEDdeviceName + "s_" + style.ToString()) as Storyboard;
                            if (Array_Storyboard[0] != null)
                            {
                                Array_Storyboard[0].Begin();
                            }

                            break;
                        // Lightning neither hides the path nor shows a canvas, and its key carries
                        // a "_0" suffix: "Animations_Lightning_0". Whatever it animates, the reset
                        // path stays visible.
                        case EnumStyle.Lightning:
                            Array_Storyboard[0] = TryFindResource(LEDdeviceName + "s_" + style.ToString() + "_0") as Storyboard;
                            if (Array_Storyboard[0] != null)
                            {
                                Array_Storyboard[0].Begin();
                            }
                            break;

                        // Energy follows the animated pattern but colours a child element.
                        case EnumStyle.Energy:

                            path_for_Velnefen.Visibility = System.Windows.Visibility.Hidden;
                            Energy_x1.Visibility = System.Windows.Visibility.Visible;
                            // The colour goes to the inner Energy_x1_Velnefen path, not to the
                            // Energy_x1 canvas. A Canvas has no Fill, so colouring must target a
                            // child.
                            Energy_x1_Velnefen.Fill = new SolidColorBrush(Color.FromArgb(la, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                            Array_Storyboard[0] = TryFindResource(LEDdeviceName + "s_" + style.ToString()) as Storyboard;
                            if (Array_Storyboard[0] != null)
                            {
                                Array_Storyboard[0].Begin();
                            }
                            break;

                        // Planetary and the cases after it take no colour; their look comes only
                        // from the canvas and its storyboard.
                        case EnumStyle.Planetary:
                            path_for_Velnefen.Visibility = System.Windows.Visibility.Hidden;
                            Planetary_x1.Visibility = System.Windows.Visibility.Visible;

                            Array_Storyboard[0] = TryFindResource(LEDdeviceName + "s_" + style.ToString()) as Storyboard;
                            if (Array_Storyboard[0] != null)
                            {
                                Array_Storyboard[0].Begin();
                            }

                            break;
                        // Uses the "Animations_DoubleMeteor" storyboard on its own canvas, with no
                        // colour applied.
                        case EnumStyle.DoubleMeteor:
                            path_for_Velnefen.Visibility = System.Windows.Visibility.Hidden;
                            DoubleMeteor_x1.Visibility = System.Windows.Visibility.Visible;

                            Array_Storyboard[0] = TryFindResource(LEDdeviceName + "s_" + style.ToString()) as Storyboard;
                            if (Array_Storyboard[0] != null)
                            {
                                Array_Storyboard[0].Begin();
                            }
                            break;

                        // The remaining cases differ only in which canvas is shown and which
                        // storyboard key is used.
                        case EnumStyle.JCORSAIR_Blink:
                            path_for_Velnefen.Visibility = System.Windows.Visibility.Hidden;
                            Blink_x1.Visibility = System.Windows.Visibility.Visible;

                            Array_Storyboard[0] = TryFindResource(LEDdeviceName + "s_" + style.ToString()) as Storyboard;
                            if (Array_Storyboard[0] != null)
                            {
                                Array_Storyboard[0].Begin();
                            }
                            break;
                        case EnumStyle.JCORSAIR_Clock:
                            path_for_Velnefen.Visibility = System.Windows.Visibility.Hidden;
                            Clock_x1.Visibility = System.Windows.Visibility.Visible;

                            Array_Storyboard[0] = TryFindResource(LEDdeviceName + "s_" + style.ToString()) as Storyboard;
                            if (Array_Storyboard[0] != null)
                            {
                                Array_Storyboard[0].Begin();
                            }
                            break;
                        // Key becomes "Animations_JCORSAIR_ColorPulse"; colour is left to the
                        // storyboard and canvas.
                        case EnumStyle.JCORSAIR_ColorPulse:
                            path_for_Velnefen.Visibility = Visibility.Hidden;
                            ColorPulse_x1.Visibility = Visibility.Visible;

                            Array_Storyboard[0] = TryFindResource(LEDdeviceName + "s_" + style.ToString()) as Storyboard;
                            if (Array_Storyboard[0] != null)
                            {
                                Array_Storyboard[0].Begin();
                            }

                            break;
                        // Key becomes "Animations_JCORSAIR_ColorShift", shown on its own canvas.
                        case EnumStyle.JCORSAIR_ColorShift:
                            path_for_Velnefen.Visibility = Visibility.Hidden;
                            ColorShift_x1.Visibility = Visibility.Visible;

                            Array_Storyboard[0] = TryFindResource(LEDdeviceName + "s_" + style.ToString()) as Storyboard;
                            if (Array_Storyboard[0] != null)
                            {
                                Array_Storyboard[0].Begin();
                            }

                            break;
                        // Key becomes "Animations_JCORSAIR_ColorWave", shown on its own canvas.
                        case EnumStyle.JCORSAIR_ColorWave:
                            path_for_Velnefen.Visibility = Visibility.Hidden;
                            ColorWave_x1.Visibility = Visibility.Visible;

                            Array_Storyboard[0] = TryFindResource(LEDdeviceName + "s_" + style.ToString()) as Storyboard;
                            if (Array_Storyboard[0] != null)
                            {
                                Array_Storyboard[0].Begin();
                            }

                            break;
                        // Key becomes "Animations_JCORSAIR_RainbowWave", shown on its own canvas.
                        case EnumStyle.JCORSAIR_RainbowWave:
                            path_for_Velnefen.Visibility = Visibility.Hidden;
                            RainbowWave_x1.Visibility = Visibility.Visible;

                            Array_Storyboard[0] = TryFindResource(LEDdeviceName + "s_" + style.ToString()) as Storyboard;
                            if (Array_Storyboard[0] != null)
                            {
                                Array_Storyboard[0].Begin();
                            }

                            break;
                        // Key becomes "Animations_JCORSAIR_Visor", shown on its own canvas.
                        case EnumStyle.JCORSAIR_Visor:
                            path_for_Velnefen.Visibility = Visibility.Hidden;
                            Visor_x1.Visibility = Visibility.Visible;

                            Array_Storyboard[0] = TryFindResource(LEDdeviceName + "s_" + style.ToString()) as Storyboard;
                            if (Array_Storyboard[0] != null)
                            {
                                Array_Storyboard[0].Begin();
                            }

                            break;
                    }
                    // Styles with no matching case fall through the inner switch, leaving only the
                    // reset state: plain path visible, Tag "Stop" and no storyboard started.
                    break;
            }
        }
    }
}
