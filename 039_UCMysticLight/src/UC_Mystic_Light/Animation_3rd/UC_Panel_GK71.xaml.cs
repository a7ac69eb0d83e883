/*
 * Drives an on-screen preview of lighting effects by swapping WPF styles and storyboards looked up
 * by name in the control's resources. SetStyleEffect first stops the storyboard kept from the
 * previous call, hides the animation layers and shows the static LED_Key layer. It then builds
 * resource keys from the chosen style, the shared Multimedia.GK71_Direction value and the rainbow
 * flag. Colored variants paint the animated shapes before calling Begin. The Customize style
 * instead shows a per-key layout picked by Class_GK71.Language, and uses the bCustSel flag so that
 * layout and data setup run only on the first Customize call after another style.
 */
using UC_Mystic_Light.Animation_3rd;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace UC_Mystic_Light.Animation_3rd
{
    public partial class UC_Panel_GK71 : UserControl
    {
        /// <summary>
        /// Holds the storyboard started by the latest call so the next call can stop it; only index
        /// 0 is ever written. A failed TryFindResource stores null here, which is harmless because
        /// the previous storyboard has already been stopped by then.
        /// </summary>
        private Storyboard[] Array_Storyboard = new Storyboard[1];
        /// <summary>
        /// Milliseconds that SetStyleEffect blocks the calling thread. WPF elements may only be
        /// touched from their owning thread, so this pause blocks that UI thread.
        /// </summary>
        private int SleepTime = 10;

        /// <summary>
        /// Named elements such as LED, Animation1 and the shape fields come from the XAML and are
        /// null until InitializeComponent runs, so SetStyleEffect must not be called from a base or
        /// field initializer before this.
        /// </summary>
        public UC_Panel_GK71()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Replaces the running preview effect with the one for style. In_ColorValue is read as
        /// red, green and blue at indexes 0 to 2, so it needs at least three entries; a null or
        /// shorter array throws after the old storyboard has been stopped but before any visual is
        /// changed. When bRainbowMode is true, storyboard styles pick a key containing R and paint
        /// no shapes, so the color is not applied; NoAnimation and Off ignore the flag.
        /// </summary>
        public void SetStyleEffect(string MainDevice, EnumStyle style, byte[] In_ColorValue, bool bRainbowMode = false)
        {
            // Stopping first is required: without it, a storyboard from an earlier style would
            // keep animating its shapes while the new one starts on top of them.
            for (int index = 0; index < this.Array_Storyboard.Length; ++index)
            {
                if (this.Array_Storyboard[index] != null)
                    this.Array_Storyboard[index].Stop();
            }
            // Alpha for every brush made below. Pure black means "off", so it becomes fully
            // transparent: {0,0,0} gives alpha 0, while {0,0,1} or {255,0,0} gives alpha 255.
            byte num = byte.MaxValue;
            if ((int) In_ColorValue[0] == 0 && (int) In_ColorValue[1] == 0 && (int) In_ColorValue[2] == 0)
                num = (byte) 0;
            // Resets to the default state shared by all styles: every animation layer hidden and
            // the static key layer shown. Each animated case below reverses this. NoAnimation,
            // Off, and any style value not listed in the switch keep this state.
            this.Animation1.Visibility = Visibility.Hidden;
            this.Animation2.Visibility = Visibility.Hidden;
            this.Animation5.Visibility = Visibility.Hidden;
            this.LED_Key.Visibility = Visibility.Visible;
            // Both tags go to "Stop" here and flip to "Start" only in the static branches when a
            // style resource is found, so a missing resource leaves them at "Stop".
            this.LED.Tag = (object) "Stop";
            this.LED_circle.Tag = (object) "Stop";
            // Runs after the layers are hidden and the tags cleared, and before any new style or
            // storyboard is applied.
            Thread.Sleep(this.SleepTime);
            // Shared prefix for all lookups. Styles use key + "_" + style name, for example
            // Animation_Off. Storyboards use key + "s_" + style name plus a suffix, for example
            // Animations_Radar2.
            string key = "Animation";
            switch (style)
            {
                // NoAnimation and Off share one path. The resource is Animation_NoAnimation or
                // Animation_Off, and the LED brushes are set even if that resource is missing.
                case EnumStyle.NoAnimation:
                case EnumStyle.Off:
                    // Every non-Customize case clears bCustSel, so the next Customize call repeats
                    // its layout choice and data load.
                    this.bCustSel = false;
                    this.StyleResource = this.TryFindResource((object) (key + "_" + style.ToString())) as System.Windows.Style;
                    // LED and LED_circle each get their own new SolidColorBrush with the same ARGB
                    // value.
                    this.LED.Fill = (Brush) new SolidColorBrush(System.Windows.Media.Color.FromArgb(num, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    this.LED_circle.Fill = (Brush) new SolidColorBrush(System.Windows.Media.Color.FromArgb(num, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    // Without a matching style the shapes keep their previous Style, and only
                    // their Fill changes.
                    if (this.StyleResource != null)
                    {
                        this.LED.Style = this.StyleResource;
                        this.LED_circle.Style = this.StyleResource;
                        this.LED.Tag = (object) "Start";
                        this.LED_circle.Tag = (object) "Start";
                    }
                    break;
                // Breath is the only storyboard style with no direction suffix in its rainbow key,
                // and it is the only one that uses the static LED path when not in rainbow mode.
                case EnumStyle.Breath:
                    this.bCustSel = false;
                    if (bRainbowMode)
                    {
                        this.Animation1.Visibility = Visibility.Visible;
                        this.Animation2.Visibility = Visibility.Visible;
                        this.LED_Key.Visibility = Visibility.Hidden;
                        // Rainbow Breath looks up Animations_BreathR; the color arguments are not
                        // used on this branch.
                        this.Array_Storyboard[0] = this.TryFindResource((object) (key + "s_" + style.ToString() + "R")) as Storyboard;
                        if (this.Array_Storyboard[0] != null)
                            this.Array_Storyboard[0].Begin();
                    }
                    else
                    {
                        // Non-rainbow Breath is handled like NoAnimation: it looks up
                        // Animation_Breath and applies it as a Style, with the animation layers
                        // left hidden.
                        this.StyleResource = this.TryFindResource((object) (key + "_" + style.ToString())) as System.Windows.Style;
                        this.LED.Fill = (Brush) new SolidColorBrush(System.Windows.Media.Color.FromArgb(num, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        this.LED_circle.Fill = (Brush) new SolidColorBrush(System.Windows.Media.Color.FromArgb(num, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        if (this.StyleResource != null)
                        {
                            this.LED.Style = this.StyleResource;
                            this.LED_circle.Style = this.StyleResource;
                            this.LED.Tag = (object) "Start";
                            this.LED_circle.Tag = (object) "Start";
                        }
                    }
                    break;
                // Radar shows the animation layers in both modes; only the storyboard key and the
                // painting differ by bRainbowMode.
                case EnumStyle.Radar:
                    this.bCustSel = false;
                    this.Animation1.Visibility = Visibility.Visible;
                    this.Animation2.Visibility = Visibility.Visible;
                    this.LED_Key.Visibility = Visibility.Hidden;
                    if (!bRainbowMode)
                    {
                        // Radar takes directions 0 to 4. Any other value starts no storyboard and
                        // leaves Array_Storyboard[0] holding the one already stopped, so the
                        // layers show with nothing animating.
                        switch (Multimedia.GK71_Direction)
                        {
                            case 0:
                                // Direction 0 paints Radar_single_0 and then begins
                                // Animations_Radar0. Painting comes before Begin so the storyboard
                                // starts on the new color.
                                this.Radar_single_0.Fill = (Brush) new SolidColorBrush(System.Windows.Media.Color.FromArgb(num, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                this.Array_Storyboard[0] = this.TryFindResource((object) (key + "s_" + style.ToString() + "0")) as Storyboard;
                                if (this.Array_Storyboard[0] != null)
                                    this.Array_Storyboard[0].Begin();
                                break;
                            case 1:
                                // Direction 1 paints Radar_single_1 and begins Animations_Radar1.
                                this.Radar_single_1.Fill = (Brush) new SolidColorBrush(System.Windows.Media.Color.FromArgb(num, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                this.Array_Storyboard[0] = this.TryFindResource((object) (key + "s_" + style.ToString() + "1")) as Storyboard;
                                if (this.Array_Storyboard[0] != null)
                                    this.Array_Storyboard[0].Begin();
                                break;
                            case 2:
                                // Direction 2 paints Radar_single_2 and begins Animations_Radar2.
                                this.Radar_single_2.Fill = (Brush) new SolidColorBrush(System.Windows.Media.Color.FromArgb(num, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                this.Array_Storyboard[0] = this.TryFindResource((object) (key + "s_" + style.ToString() + "2")) as Storyboard;
                                if (this.Array_Storyboard[0] != null)
                                    this.Array_Storyboard[0].Begin();
                                break;
                            case 3:
                                // Direction 3 paints nineteen shapes, c21 to c30 and c1_3 to c9_2,
                                // each with a fresh brush of the same color, and then begins
                                // Animations_Radar3.
                                this.c21.Fill = (Brush) new SolidColorBrush(System.Windows.Media.Color.FromArgb(num, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                this.c22.Fill = (Brush) new SolidColorBrush(System.Windows.Media.Color.FromArgb(num, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                this.c23.Fill = (Brush) new SolidColorBrush(System.Windows.Media.Color.FromArgb(num, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                this.c24.Fill = (Brush) new SolidColorBrush(System.Windows.Media.Color.FromArgb(num, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                this.c25.Fill = (Brush) new SolidColorBrush(System.Windows.Media.Color.FromArgb(num, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                this.c26.Fill = (Brush) new SolidColorBrush(System.Windows.Media.Color.FromArgb(num, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                this.c27.Fill = (Brush) new SolidColorBrush(System.Windows.Media.Color.FromArgb(num, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                this.c28.Fill = (Brush) new SolidColorBrush(System.Windows.Media.Color.FromArgb(num, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                this.c29.Fill = (Brush) new SolidColorBrush(System.Windows.Media.Color.FromArgb(num, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                this.c30.Fill = (Brush) new SolidColorBrush(System.Windows.Media.Color.FromArgb(num, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                this.c1_3.Fill = (Brush) new SolidColorBrush(System.Windows.Media.Color.FromArgb(num, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                this.c2_3.Fill = (Brush) new SolidColorBrush(System.Windows.Media.Color.FromArgb(num, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                this.c3_2.Fill = (Brush) new SolidColorBrush(System.Windows.Media.Color.FromArgb(num, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                this.c4_2.Fill = (Brush) new SolidColorBrush(System.Windows.Media.Color.FromArgb(num, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                this.c5_2.Fill = (Brush) new SolidColorBrush(System.Windows.Media.Color.FromArgb(num, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                this.c6_2.Fill = (Brush) new SolidColorBrush(System.Windows.Media.Color.FromArgb(num, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                this.c7_2.Fill = (Brush) new SolidColorBrush(System.Windows.Media.Color.FromArgb(num, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                this.c8_2.Fill = (Brush) new SolidColorBrush(System.Windows.Media.Color.FromArgb(num, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                this.c9_2.Fill = (Brush) new SolidColorBrush(System.Windows.Media.Color.FromArgb(num, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                // The key for this branch is Animations_Radar3; if it is missing,
                                // the shapes stay painted but nothing animates.
                                this.Array_Storyboard[0] = this.TryFindResource((object) (key + "s_" + style.ToString() + "3")) as Storyboard;
                                if (this.Array_Storyboard[0] != null)
                                    this.Array_Storyboard[0].Begin();
                                break;
                            case 4:
                                // Direction 4 paints the nineteen shapes c31 to c40 and c1_4 to
                                // c9_3, then begins Animations_Radar4.
                                this.c31.Fill = (Brush) new SolidColorBrush(System.Windows.Media.Color.FromArgb(num, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                this.c32.Fill = (Brush) new SolidColorBrush(System.Windows.Media.Color.FromArgb(num, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                this.c33.Fill = (Brush) new SolidColorBrush(System.Windows.Media.Color.FromArgb(num, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                this.c34.Fill = (Brush) new SolidColorBrush(System.Windows.Media.Color.FromArgb(num, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                this.c35.Fill = (Brush) new SolidColorBrush(System.Windows.Media.Color.FromArgb(num, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                this.c36.Fill = (Brush) new SolidColorBrush(System.Windows.Media.Color.FromArgb(num, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                this.c37.Fill = (Brush) new SolidColorBrush(System.Windows.Media.Color.FromArgb(num, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                this.c38.Fill = (Brush) new SolidColorBrush(System.Windows.Media.Color.FromArgb(num, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                this.c39.Fill = (Brush) new SolidColorBrush(System.Windows.Media.Color.FromArgb(num, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                this.c40.Fill = (Brush) new SolidColorBrush(System.Windows.Media.Color.FromArgb(num, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                this.c1_4.Fill = (Brush) new SolidColorBrush(System.Windows.Media.Color.FromArgb(num, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                this.c2_4.Fill = (Brush) new SolidColorBrush(System.Windows.Media.Color.FromArgb(num, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                this.c3_4.Fill = (Brush) new SolidColorBrush(System.Windows.Media.Color.FromArgb(num, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                this.c4_3.Fill = (Brush) new SolidColorBrush(System.Windows.Media.Color.FromArgb(num, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                this.c5_3.Fill = (Brush) new SolidColorBrush(System.Windows.Media.Color.FromArgb(num, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                this.c6_3.Fill = (Brush) new SolidColorBrush(System.Windows.Media.Color.FromArgb(num, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                this.c7_3.Fill = (Brush) new SolidColorBrush(System.Windows.Media.Color.FromArgb(num, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                this.c8_3.Fill = (Brush) new SolidColorBrush(System.Windows.Media.Color.FromArgb(num, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                this.c9_3.Fill = (Brush) new SolidColorBrush(System.Windows.Media.Color.FromArgb(num, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                this.Array_Storyboard[0] = this.TryFindResource((object) (key + "s_" + style.ToString() + "4")) as Storyboard;
                                if (this.Array_Storyboard[0] != null)
                                    this.Array_Storyboard[0].Begin();
                                break;
                        }
                    }
                    else
                    {
                        // The rainbow key is built from the direction with no range check.
                        // Direction 2 gives Animations_RadarR2, and an unlisted value gives a key
                        // that finds nothing, so the slot becomes null.
                        this.Array_Storyboard[0] = this.TryFindResource((object) (key + "s_" + style.ToString() + "R" + Multimedia.GK71_Direction.ToString())) as Storyboard;
                        if (this.Array_Storyboard[0] != null)
                            this.Array_Storyboard[0].Begin();
                    }
                    break;
                // Overlap is the same in both modes. It uses neither color nor direction and
                // always looks up Animations_Overlap.
                case EnumStyle.Overlap:
                    this.bCustSel = false;
                    this.Animation1.Visibility = Visibility.Visible;
                    this.Animation2.Visibility = Visibility.Visible;
                    this.LED_Key.Visibility = Visibility.Hidden;
                    this.Array_Storyboard[0] = this.TryFindResource((object) (key + "s_" + style.ToString())) as Storyboard;
                    if (this.Array_Storyboard[0] != null)
                        this.Array_Storyboard[0].Begin();
                    break;
                case EnumStyle.Wave:
                    this.bCustSel = false;
                    this.Animation1.Visibility = Visibility.Visible;
                    this.Animation2.Visibility = Visibility.Visible;
                    this.LED_Key.Visibility = Visibility.Hidden;
                    if (!bRainbowMode)
                    {
                        // Wave takes directions 0 to 3, each painting a single shape. Direction 4,
                        // which Radar accepts, starts nothing here.
                        switch (Multimedia.GK71_Direction)
                        {
                            case 0:
                                // Direction 0 paints Wave_right and begins Animations_Wave0.
                                this.Wave_right.Fill = (Brush) new SolidColorBrush(System.Windows.Media.Color.FromArgb(num, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                this.Array_Storyboard[0] = this.TryFindResource((object) (key + "s_" + style.ToString() + "0")) as Storyboard;
                                if (this.Array_Storyboard[0] != null)
                                    this.Array_Storyboard[0].Begin();
                                break;
                            case 1:
                                // Direction 1 paints Wave_left and begins Animations_Wave1.
                                this.Wave_left.Fill = (Brush) new SolidColorBrush(System.Windows.Media.Color.FromArgb(num, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                this.Array_Storyboard[0] = this.TryFindResource((object) (key + "s_" + style.ToString() + "1")) as Storyboard;
                                if (this.Array_Storyboard[0] != null)
                                    this.Array_Storyboard[0].Begin();
                                break;
                            case 2:
                                // Direction 2 paints Wave_down and begins Animations_Wave2.
                                this.Wave_down.Fill = (Brush) new SolidColorBrush(System.Windows.Media.Color.FromArgb(num, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                this.Array_Storyboard[0] = this.TryFindResource((object) (key + "s_" + style.ToString() + "2")) as Storyboard;
                                if (this.Array_Storyboard[0] != null)
                                    this.Array_Storyboard[0].Begin();
                                break;
                            case 3:
                                // Direction 3 paints Wave_up and begins Animations_Wave3.
                                this.Wave_up.Fill = (Brush) new SolidColorBrush(System.Windows.Media.Color.FromArgb(num, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                this.Array_Storyboard[0] = this.TryFindResource((object) (key + "s_" + style.ToString() + "3")) as Storyboard;
                                if (this.Array_Storyboard[0] != null)
                                    this.Array_Storyboard[0].Begin();
                                break;
                        }
                    }
                    else
                    {
                        // Rainbow Wave uses the same R-plus-direction key scheme as Radar, for
                        // example Animations_WaveR1.
                        this.Array_Storyboard[0] = this.TryFindResource((object) (key + "s_" + style.ToString() + "R" + Multimedia.GK71_Direction.ToString())) as Storyboard;
                        if (this.Array_Storyboard[0] != null)
                            this.Array_Storyboard[0].Begin();
                    }
                    break;
                // Whirlpool ignores both bRainbowMode and the color. Its key is the style name
                // plus the direction with no R, so direction 1 gives Animations_Whirlpool1.
                case EnumStyle.Whirlpool:
                    this.bCustSel = false;
                    this.Animation1.Visibility = Visibility.Visible;
                    this.Animation2.Visibility = Visibility.Visible;
                    this.LED_Key.Visibility = Visibility.Hidden;
                    this.Array_Storyboard[0] = this.TryFindResource((object) (key + "s_" + style.ToString() + Multimedia.GK71_Direction.ToString())) as Storyboard;
                    if (this.Array_Storyboard[0] != null)
                        this.Array_Storyboard[0].Begin();
                    break;
                case EnumStyle.Horizon:
                    this.bCustSel = false;
                    this.Animation1.Visibility = Visibility.Visible;
                    this.Animation2.Visibility = Visibility.Visible;
                    this.LED_Key.Visibility = Visibility.Hidden;
                    if (!bRainbowMode)
                    {
                        // Horizon takes only directions 0 and 1; any other value in non-rainbow
                        // mode starts nothing.
                        switch (Multimedia.GK71_Direction)
                        {
                            case 0:
                                // Direction 0 paints p_m, p_s and p_i and then begins
                                // Animations_Horizon0.
                                this.p_m.Fill = (Brush) new SolidColorBrush(System.Windows.Media.Color.FromArgb(num, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                this.p_s.Fill = (Brush) new SolidColorBrush(System.Windows.Media.Color.FromArgb(num, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                this.p_i.Fill = (Brush) new SolidColorBrush(System.Windows.Media.Color.FromArgb(num, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                this.Array_Storyboard[0] = this.TryFindResource((object) (key + "s_" + style.ToString() + "0")) as Storyboard;
                                if (this.Array_Storyboard[0] != null)
                                    this.Array_Storyboard[0].Begin();
                                break;
                            case 1:
                                // Direction 1 paints the second set, p_m1, p_s1 and p_i1, and then
                                // begins Animations_Horizon1.
                                this.p_m1.Fill = (Brush) new SolidColorBrush(System.Windows.Media.Color.FromArgb(num, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                this.p_s1.Fill = (Brush) new SolidColorBrush(System.Windows.Media.Color.FromArgb(num, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                this.p_i1.Fill = (Brush) new SolidColorBrush(System.Windows.Media.Color.FromArgb(num, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                this.Array_Storyboard[0] = this.TryFindResource((object) (key + "s_" + style.ToString() + "1")) as Storyboard;
                                if (this.Array_Storyboard[0] != null)
                                    this.Array_Storyboard[0].Begin();
                                break;
                        }
                    }
                    else
                    {
                        // Rainbow Horizon looks up Animations_HorizonR followed by the direction,
                        // for example Animations_HorizonR0.
                        this.Array_Storyboard[0] = this.TryFindResource((object) (key + "s_" + style.ToString() + "R" + Multimedia.GK71_Direction.ToString())) as Storyboard;
                        if (this.Array_Storyboard[0] != null)
                            this.Array_Storyboard[0].Begin();
                    }
                    break;
                case EnumStyle.Ripple:
                    this.bCustSel = false;
                    this.Animation1.Visibility = Visibility.Visible;
                    this.Animation2.Visibility = Visibility.Visible;
                    this.LED_Key.Visibility = Visibility.Hidden;
                    if (!bRainbowMode)
                    {
                        // Ripple also takes only directions 0 and 1. Its shape sets use the
                        // suffixes 4 and 5.
                        switch (Multimedia.GK71_Direction)
                        {
                            case 0:
                                // Direction 0 paints p_m4, p_s4 and p_i4 and begins
                                // Animations_Ripple0.
                                this.p_m4.Fill = (Brush) new SolidColorBrush(System.Windows.Media.Color.FromArgb(num, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                this.p_s4.Fill = (Brush) new SolidColorBrush(System.Windows.Media.Color.FromArgb(num, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                this.p_i4.Fill = (Brush) new SolidColorBrush(System.Windows.Media.Color.FromArgb(num, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                this.Array_Storyboard[0] = this.TryFindResource((object) (key + "s_" + style.ToString() + "0")) as Storyboard;
                                if (this.Array_Storyboard[0] != null)
                                    this.Array_Storyboard[0].Begin();
                                break;
                            case 1:
                                // Direction 1 paints p_m5, p_s5 and p_i5 and begins
                                // Animations_Ripple1.
                                this.p_m5.Fill = (Brush) new SolidColorBrush(System.Windows.Media.Color.FromArgb(num, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                this.p_s5.Fill = (Brush) new SolidColorBrush(System.Windows.Media.Color.FromArgb(num, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                this.p_i5.Fill = (Brush) new SolidColorBrush(System.Windows.Media.Color.FromArgb(num, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                this.Array_Storyboard[0] = this.TryFindResource((object) (key + "s_" + style.ToString() + "1")) as Storyboard;
                                if (this.Array_Storyboard[0] != null)
                                    this.Array_Storyboard[0].Begin();
                                break;
                        }
                    }
                    else
                    {
                        // Rainbow Ripple uses the key Animations_RippleR followed by the
                        // direction.
                        this.Array_Storyboard[0] = this.TryFindResource((object) (key + "s_" + style.ToString() + "R" + Multimedia.GK71_Direction.ToString())) as Storyboard;
                        if (this.Array_Storyboard[0] != null)
                            this.Array_Storyboard[0].Begin();
                    }
                    break;
                case EnumStyle.Reactive:
                    this.bCustSel = false;
                    this.Animation1.Visibility = Visibility.Visible;
                    this.Animation2.Visibility = Visibility.Visible;
                    this.LED_Key.Visibility = Visibility.Hidden;
                    if (!bRainbowMode)
                    {
                        // Reactive takes directions 0 and 1. Direction 0 paints m2, s2 and i2, and
                        // direction 1 paints m, s and i.
                        switch (Multimedia.GK71_Direction)
                        {
                            case 0:
                                this.m2.Fill = (Brush) new SolidColorBrush(System.Windows.Media.Color.FromArgb(num, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                this.s2.Fill = (Brush) new SolidColorBrush(System.Windows.Media.Color.FromArgb(num, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                this.i2.Fill = (Brush) new SolidColorBrush(System.Windows.Media.Color.FromArgb(num, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                // Direction 0 begins Animations_Reactive0 after painting its three
                                // shapes.
                                this.Array_Storyboard[0] = this.TryFindResource((object) (key + "s_" + style.ToString() + "0")) as Storyboard;
                                if (this.Array_Storyboard[0] != null)
                                    this.Array_Storyboard[0].Begin();
                                break;
                            case 1:
                                this.m.Fill = (Brush) new SolidColorBrush(System.Windows.Media.Color.FromArgb(num, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                this.s.Fill = (Brush) new SolidColorBrush(System.Windows.Media.Color.FromArgb(num, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                this.i.Fill = (Brush) new SolidColorBrush(System.Windows.Media.Color.FromArgb(num, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                // Direction 1 begins Animations_Reactive1 after painting its three
                                // shapes.
                                this.Array_Storyboard[0] = this.TryFindResource((object) (key + "s_" + style.ToString() + "1")) as Storyboard;
                                if (this.Array_Storyboard[0] != null)
                                    this.Array_Storyboard[0].Begin();
                                break;
                        }
                    }
                    else
                    {
                        // Rainbow Reactive uses the key Animations_ReactiveR followed by the
                        // direction.
                        this.Array_Storyboard[0] = this.TryFindResource((object) (key + "s_" + style.ToString() + "R" + Multimedia.GK71_Direction.ToString())) as Storyboard;
                        if (this.Array_Storyboard[0] != null)
                            this.Array_Storyboard[0].Begin();
                    }
                    break;
                // Customize is the only case that leaves bCustSel set and uses no storyboard.
                // Animation1 and Animation2 stay hidden from the reset above, and only Animation5
                // is shown.
                case EnumStyle.Customize:
                    this.Animation5.Visibility = Visibility.Visible;
                    this.LED_Key.Visibility = Visibility.Hidden;
                    // The first Customize call after any other style sets bCustSel and runs the
                    // setup block once; repeated Customize calls skip it until another style
                    // clears the flag.
                    if (!this.bCustSel)
                    {
                        this.bCustSel = true;
                        // All three layouts are collapsed before one is shown, so switching
                        // language never leaves two visible. US and KR share the US layout, and
                        // any other language value leaves all three collapsed.
                        this.LayoutRoot_US.Visibility = Visibility.Collapsed;
                        this.LayoutRoot_EU.Visibility = Visibility.Collapsed;
                        this.LayoutRoot_JP.Visibility = Visibility.Collapsed;
                        if (Class_GK71.Language == Class_GK71.EnumLanguage.US || Class_GK71.Language == Class_GK71.EnumLanguage.KR)
                            this.LayoutRoot_US.Visibility = Visibility.Visible;
                        else if (Class_GK71.Language == Class_GK71.EnumLanguage.EU)
                            this.LayoutRoot_EU.Visibility = Visibility.Visible;
                        else if (Class_GK71.Language == Class_GK71.EnumLanguage.JP)
                            this.LayoutRoot_JP.Visibility = Visibility.Visible;
                        // Per-key data is fetched from the device only when bRdbProfileLoadFlag is
                        // false. It must come before Set_GK71_Customize_UI, which runs next either
                        // way.
                        if (!MainData.main_window.bRdbProfileLoadFlag)
                            Multimedia.Device_GK71.GetCustomize();
                        this.Set_GK71_Customize_UI();
                    }
                    // Runs on every Customize call, including repeated ones that skip the setup
                    // block, unless bGK71_CustApply is set.
                    if (!MainData.main_window.bGK71_CustApply)
                        this.GK71_ChangePerKeyColor();
                    break;
            }
        }
    }
}
