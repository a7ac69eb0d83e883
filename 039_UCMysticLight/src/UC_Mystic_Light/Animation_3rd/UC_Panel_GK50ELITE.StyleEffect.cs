/*
 * Switches a keyboard preview panel between lighting styles. Each call stops whatever storyboard
 * is running, resets every animation layer to hidden, and then shows the layers, brushes and
 * storyboard that the requested style needs. SetStyleEffect is the only entry point. It reads the
 * style, the color bytes, the rainbow flag and the shared direction value
 * Multimedia.GK50LP_Direction, and builds WPF resource keys from them to look up a Style or a
 * Storyboard with TryFindResource. The one-slot Array_Storyboard field carries the last storyboard
 * begun from one call to the next so that the following call can stop it. The bCustSel flag also
 * links calls: each style except Customize and Beat clears it, and Customize only rebuilds its
 * layout and touches the device while it is clear.
 */
using System;
using System.IO.Compression;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Animation;
using static UC_Mystic_Light.Class_GK50ELITE;

namespace UC_Mystic_Light.Animation_3rd
{
    /// <summary>
    /// UC_Panel_GK50ELITE.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_GK50ELITE : UserControl
    {
        // Define Local/Temp Variable
        Storyboard[] Array_Storyboard = new Storyboard[1];
        /// <summary>
        /// Milliseconds that Thread.Sleep blocks the calling thread after LED_Key.Tag is set to
        /// "Stop" and before the new style is applied. Raising it lengthens every style change by
        /// the same amount.
        /// </summary>
        int SleepTime = 10;

        /// <summary>
        /// Creating the control only runs InitializeComponent, which loads the XAML and creates the
        /// named elements that SetStyleEffect uses. The storyboard slot therefore starts empty, and
        /// the first stop pass skips it.
        /// </summary>
        public UC_Panel_GK50ELITE()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Applies one lighting style to the preview. In_ColorValue is read at indexes 0, 1 and 2
        /// as red, green and blue for every style, including styles that use no color. It must hold
        /// at least three bytes; otherwise the call throws after the old storyboard has been
        /// stopped but before any layer changes. bRainbowMode only changes the Breath, Radar, Wave,
        /// Horizon, Ripple and Reactive branches.
        /// </summary>
        public void SetStyleEffect(string MainDevice, EnumStyle style, Byte[] In_ColorValue, bool bRainbowMode = false)
        {
            // Array_Storyboard has a single slot that holds the storyboard started by the previous
            // call. Stopping it first keeps the old animation from running alongside the new one.
            // The slot is null until some branch stores a storyboard, and a failed lookup below
            // also stores null, which is why the null check is needed.
            for (int i = 0; i < Array_Storyboard.Length; i++)
            {
                if (Array_Storyboard[i] != null)
                {
                    Array_Storyboard[i].Stop();
                }
            }
            // Pure black becomes full transparency instead of an opaque black fill. For example,
            // {0,0,0} gives alpha 0, while {0,0,1} or {255,0,0} keeps alpha 255. No other alpha
            // level is produced, and every brush created below reuses this value as the first
            // argument of Color.FromArgb.
            byte Opacity = 255 ;
            if (In_ColorValue[0] == 0 && In_ColorValue[1] == 0 && In_ColorValue[2] == 0)
            {
                Opacity = 0;
            }
            // Every call starts from the same baseline: all five animation layers hidden and the
            // static LED_Key shown. Each branch then reveals only the layers it uses, so no layer
            // from the previous style stays on screen.
            Animation1.Visibility = Visibility.Hidden;
            Animation2.Visibility = Visibility.Hidden;
            Animation3.Visibility = Visibility.Hidden;
            Animation4.Visibility = Visibility.Hidden;
            Animation5.Visibility = Visibility.Hidden;
            LED_Key.Visibility = Visibility.Visible;

            // Tag stays "Stop" on every path except those where a Style resource is found and
            // applied to LED_Key (Off, NoAnimation and single-color Breath). Those paths set it to
            // "Start".
            LED_Key.Tag = "Stop";
            // With the default SleepTime of 10, every style change blocks the calling thread for
            // about 10 ms at this point, between the tag change and the new style.
            Thread.Sleep(SleepTime);

            // Resource keys are this prefix plus the enum member name. A Style for LED_Key uses
            // "Animation_" + name, for example Animation_Off. Storyboards use "Animations_" +
            // name, then an optional "R" for rainbow, then an optional direction digit, for
            // example Animations_RadarR2.
            string AnimationTitle = "Animation";
            switch (style)
            {
                // Off and NoAnimation share one path and differ only in the key that
                // style.ToString() produces: Animation_Off versus Animation_NoAnimation.
                case EnumStyle.Off:
                case EnumStyle.NoAnimation:
                    // Clearing bCustSel means the next Customize call rebuilds its layout and runs
                    // the device step again instead of reusing the existing custom UI.
                    bCustSel = false;
                    StyleResource = this.TryFindResource(AnimationTitle + "_" + style.ToString()) as Style;
                    // The fill is set whether or not the Style lookup succeeded. A missing key
                    // therefore still leaves LED_Key colored and visible, tagged "Stop", and
                    // keeping its previous Style.
                    LED_Key.Fill = new SolidColorBrush(Color.FromArgb(Opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    if (StyleResource != null)
                    {
                        LED_Key.Style = StyleResource;
                        LED_Key.Tag = "Start";
                    }
                    break;
                // Breath has two forms. With a single color it restyles LED_Key the same way Off
                // does, using key Animation_Breath. In rainbow mode it hides LED_Key, shows layers
                // 1 and 2, and starts a storyboard, and the color bytes play no part.
                case EnumStyle.Breath:
                    bCustSel = false;
                    if (!bRainbowMode)
                    {
                        StyleResource = this.TryFindResource(AnimationTitle + "_" + style.ToString()) as Style;
                        LED_Key.Fill = new SolidColorBrush(Color.FromArgb(Opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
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

                        // Rainbow Breath takes no direction, so the key is always
                        // Animations_BreathR and no element is colored before it begins.
                        Array_Storyboard[0] = this.TryFindResource(AnimationTitle + "s_" + style.ToString() + "R") as Storyboard;
                        if (Array_Storyboard[0] != null)
                        {
                            Array_Storyboard[0].Begin();
                        }
                    }
                    break;
                // Radar is the only style drawn on layers 3 and 4 instead of 1 and 2. In
                // single-color mode the direction value picks both the elements to color and the
                // digit of the storyboard key. Directions 0 to 2 each color one shape, and 3 and 4
                // each color a group of shapes. Any other value starts nothing, which leaves the
                // already stopped storyboard in the slot.
                case EnumStyle.Radar:
                    {
                        bCustSel = false;
                        Animation3.Visibility = Visibility.Visible;
                        Animation4.Visibility = Visibility.Visible;
                        LED_Key.Visibility = Visibility.Hidden;

                        if (!bRainbowMode)
                        {
                            // GK50LP_Direction is only read here, at call time. It must already
                            // hold the wanted direction when SetStyleEffect runs; changing it
                            // afterwards has no effect until the next call.
                            switch (Multimedia.GK50LP_Direction)
                            {
                                case 0:
                                    Radar_single_0.Fill = new SolidColorBrush(Color.FromArgb(Opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                                    Array_Storyboard[0] = this.TryFindResource(AnimationTitle + "s_" + style.ToString() + "0") as Storyboard;
                                    if (Array_Storyboard[0] != null)
                                    {
                                        Array_Storyboard[0].Begin();
                                    }
                                    break;
                                case 1:
                                    Radar_single_1.Fill = new SolidColorBrush(Color.FromArgb(Opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                                    Array_Storyboard[0] = this.TryFindResource(AnimationTitle + "s_" + style.ToString() + "1") as Storyboard;
                                    if (Array_Storyboard[0] != null)
                                    {
                                        Array_Storyboard[0].Begin();
                                    }
                                    break;
                                case 2:
                                    Radar_single_2.Fill = new SolidColorBrush(Color.FromArgb(Opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                                    Array_Storyboard[0] = this.TryFindResource(AnimationTitle + "s_" + style.ToString() + "2") as Storyboard;
                                    if (Array_Storyboard[0] != null)
                                    {
                                        Array_Storyboard[0].Begin();
                                    }
                                    break;
                                case 3:
                                    // Direction 3 gives every shape in its group the same color,
                                    // but each shape gets its own SolidColorBrush instance, so the
                                    // fills are independent objects. Nothing enumerates the group,
                                    // so adding a shape to it needs another line here.
                                    c21.Fill = new SolidColorBrush(Color.FromArgb(Opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                    c22.Fill = new SolidColorBrush(Color.FromArgb(Opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                    c23.Fill = new SolidColorBrush(Color.FromArgb(Opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                    c24.Fill = new SolidColorBrush(Color.FromArgb(Opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                    c25.Fill = new SolidColorBrush(Color.FromArgb(Opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                    c26.Fill = new SolidColorBrush(Color.FromArgb(Opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                    c27.Fill = new SolidColorBrush(Color.FromArgb(Opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                    c28.Fill = new SolidColorBrush(Color.FromArgb(Opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                    c29.Fill = new SolidColorBrush(Color.FromArgb(Opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                    c30.Fill = new SolidColorBrush(Color.FromArgb(Opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                    c1_3.Fill = new SolidColorBrush(Color.FromArgb(Opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                    c2_3.Fill = new SolidColorBrush(Color.FromArgb(Opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                    c3_2.Fill = new SolidColorBrush(Color.FromArgb(Opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                    c4_2.Fill = new SolidColorBrush(Color.FromArgb(Opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                    c5_2.Fill = new SolidColorBrush(Color.FromArgb(Opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                    c6_2.Fill = new SolidColorBrush(Color.FromArgb(Opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                    c7_2.Fill = new SolidColorBrush(Color.FromArgb(Opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                    c8_2.Fill = new SolidColorBrush(Color.FromArgb(Opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                    c9_2.Fill = new SolidColorBrush(Color.FromArgb(Opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                                    // Built key for this case: Animations_Radar3. If the resource
                                    // is absent, null lands in the slot and the panel shows
                                    // colored shapes with no running storyboard.
                                    Array_Storyboard[0] = this.TryFindResource(AnimationTitle + "s_" + style.ToString() + "3") as Storyboard;
                                    if (Array_Storyboard[0] != null)
                                    {
                                        Array_Storyboard[0].Begin();
                                    }
                                    break;
                                case 4:
                                    // Direction 4 follows the same pattern with a second, separate
                                    // group of shapes and key Animations_Radar4. The direction 3
                                    // group keeps whatever fill it last received.
                                    c31.Fill = new SolidColorBrush(Color.FromArgb(Opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                    c32.Fill = new SolidColorBrush(Color.FromArgb(Opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                    c33.Fill = new SolidColorBrush(Color.FromArgb(Opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                    c34.Fill = new SolidColorBrush(Color.FromArgb(Opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                    c35.Fill = new SolidColorBrush(Color.FromArgb(Opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                    c36.Fill = new SolidColorBrush(Color.FromArgb(Opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                    c37.Fill = new SolidColorBrush(Color.FromArgb(Opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                    c38.Fill = new SolidColorBrush(Color.FromArgb(Opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                    c39.Fill = new SolidColorBrush(Color.FromArgb(Opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                    c40.Fill = new SolidColorBrush(Color.FromArgb(Opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                    c1_4.Fill = new SolidColorBrush(Color.FromArgb(Opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                    c2_4.Fill = new SolidColorBrush(Color.FromArgb(Opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                    c3_4.Fill = new SolidColorBrush(Color.FromArgb(Opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                    c4_3.Fill = new SolidColorBrush(Color.FromArgb(Opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                    c5_3.Fill = new SolidColorBrush(Color.FromArgb(Opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                    c6_3.Fill = new SolidColorBrush(Color.FromArgb(Opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                    c7_3.Fill = new SolidColorBrush(Color.FromArgb(Opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                    c8_3.Fill = new SolidColorBrush(Color.FromArgb(Opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                    c9_3.Fill = new SolidColorBrush(Color.FromArgb(Opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                                    Array_Storyboard[0] = this.TryFindResource(AnimationTitle + "s_" + style.ToString() + "4") as Storyboard;
                                    if (Array_Storyboard[0] != null)
                                    {
                                        Array_Storyboard[0].Begin();
                                    }
                                    break;
                            }
                        }
                        else
                        {
                            // In rainbow mode no element is colored, and the raw direction is
                            // appended after "R" for any value; for example, direction 1 gives
                            // Animations_RadarR1. A direction with no matching resource yields
                            // null, and nothing starts.
                            Array_Storyboard[0] = this.TryFindResource(AnimationTitle + "s_" + style.ToString() + "R" + Multimedia.GK50LP_Direction.ToString()) as Storyboard;
                            if (Array_Storyboard[0] != null)
                            {
                                Array_Storyboard[0].Begin();
                            }
                        }
                    }
                    break;
                // Overlap ignores both the color and the rainbow flag and always looks up
                // Animations_Overlap, so the same storyboard plays in either mode.
                case EnumStyle.Overlap:
                    bCustSel = false;
                    Animation1.Visibility = Visibility.Visible;
                    Animation2.Visibility = Visibility.Visible;
                    LED_Key.Visibility = Visibility.Hidden;

                    Array_Storyboard[0] = this.TryFindResource(AnimationTitle + "s_" + style.ToString()) as Storyboard;
                    if (Array_Storyboard[0] != null)
                    {
                        Array_Storyboard[0].Begin();
                    }
                    break;
                // Wave handles four directions in single-color mode. Each colors one shape (0
                // Wave_right, 1 Wave_left, 2 Wave_down, 3 Wave_up) and starts Animations_Wave
                // followed by that digit. Values outside 0 to 3 color nothing and start nothing.
                case EnumStyle.Wave:
                    bCustSel = false;
                    Animation1.Visibility = Visibility.Visible;
                    Animation2.Visibility = Visibility.Visible;
                    LED_Key.Visibility = Visibility.Hidden;
                    if (!bRainbowMode)
                    {
                        switch (Multimedia.GK50LP_Direction)
                        {
                            case 0:
                                Wave_right.Fill = new SolidColorBrush(Color.FromArgb(Opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                                Array_Storyboard[0] = this.TryFindResource(AnimationTitle + "s_" + style.ToString() + "0") as Storyboard;
                                if (Array_Storyboard[0] != null)
                                {
                                    Array_Storyboard[0].Begin();
                                }
                                break;
                            case 1:
                                Wave_left.Fill = new SolidColorBrush(Color.FromArgb(Opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                                Array_Storyboard[0] = this.TryFindResource(AnimationTitle + "s_" + style.ToString() + "1") as Storyboard;
                                if (Array_Storyboard[0] != null)
                                {
                                    Array_Storyboard[0].Begin();
                                }
                                break;
                            case 2:
                                Wave_down.Fill = new SolidColorBrush(Color.FromArgb(Opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                                Array_Storyboard[0] = this.TryFindResource(AnimationTitle + "s_" + style.ToString() + "2") as Storyboard;
                                if (Array_Storyboard[0] != null)
                                {
                                    Array_Storyboard[0].Begin();
                                }
                                break;
                            case 3:
                                Wave_up.Fill = new SolidColorBrush(Color.FromArgb(Opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                                Array_Storyboard[0] = this.TryFindResource(AnimationTitle + "s_" + style.ToString() + "3") as Storyboard;
                                if (Array_Storyboard[0] != null)
                                {
                                    Array_Storyboard[0].Begin();
                                }
                                break;
                        }
                    }
                    else
                    {
                        // Rainbow Wave appends "R" and the raw direction, so direction 3 gives
                        // Animations_WaveR3, and direction 7 looks up Animations_WaveR7 and starts
                        // it only if that resource exists.
                        Array_Storyboard[0] = this.TryFindResource(AnimationTitle + "s_" + style.ToString() + "R" + Multimedia.GK50LP_Direction.ToString()) as Storyboard;
                        if (Array_Storyboard[0] != null)
                        {
                            Array_Storyboard[0].Begin();
                        }
                    }
                    break;
                // Whirlpool has no color branch and no rainbow branch. The key is the name plus
                // the direction with no "R", such as Animations_Whirlpool1, and the rainbow flag
                // does not change it.
                case EnumStyle.Whirlpool:
                    bCustSel = false;
                    Animation1.Visibility = Visibility.Visible;
                    Animation2.Visibility = Visibility.Visible;
                    LED_Key.Visibility = Visibility.Hidden;

                    Array_Storyboard[0] = this.TryFindResource(AnimationTitle + "s_" + style.ToString() +Multimedia.GK50LP_Direction.ToString()) as Storyboard;
                    if (Array_Storyboard[0] != null)
                    {
                        Array_Storyboard[0].Begin();
                    }
                    break;
                // Horizon, Ripple and Reactive are built the same way. In single-color mode only
                // directions 0 and 1 are handled: each colors three elements and starts the key
                // ending in that digit. Rainbow mode uses the "R" + direction key for any value.
                case EnumStyle.Horizon:
                    bCustSel = false;
                    Animation1.Visibility = Visibility.Visible;
                    Animation2.Visibility = Visibility.Visible;
                    LED_Key.Visibility = Visibility.Hidden;
                    if (!bRainbowMode)
                    {
                        switch (Multimedia.GK50LP_Direction)
                        {
                            case 0:
                                // Direction 0 colors Path7, Path9 and Path12, and direction 1
                                // colors Path1 to Path3. The sets do not overlap, so switching
                                // direction recolors only the new set and leaves the other set
                                // with its last fill.
                                Path7.Fill = new SolidColorBrush(Color.FromArgb(Opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                Path9.Fill = new SolidColorBrush(Color.FromArgb(Opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                Path12.Fill = new SolidColorBrush(Color.FromArgb(Opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                                Array_Storyboard[0] = this.TryFindResource(AnimationTitle + "s_" + style.ToString() + "0") as Storyboard;
                                if (Array_Storyboard[0] != null)
                                {
                                    Array_Storyboard[0].Begin();
                                }
                                break;
                            case 1:
                                Path1.Fill = new SolidColorBrush(Color.FromArgb(Opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                Path2.Fill = new SolidColorBrush(Color.FromArgb(Opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                Path3.Fill = new SolidColorBrush(Color.FromArgb(Opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                                Array_Storyboard[0] = this.TryFindResource(AnimationTitle + "s_" + style.ToString() + "1") as Storyboard;
                                if (Array_Storyboard[0] != null)
                                {
                                    Array_Storyboard[0].Begin();
                                }
                                break;
                        }
                    }
                    else
                    {
                        Array_Storyboard[0] = this.TryFindResource(AnimationTitle + "s_" + style.ToString() + "R" + Multimedia.GK50LP_Direction.ToString()) as Storyboard;
                        if (Array_Storyboard[0] != null)
                        {
                            Array_Storyboard[0].Begin();
                        }
                    }
                    break;
                // Ripple keeps one three-element set per direction. For example, direction 1 with
                // In_ColorValue {0,128,255} gives all three elements of its set an opaque brush of
                // that color before Animations_Ripple1 begins.
                case EnumStyle.Ripple:
                    bCustSel = false;
                    Animation1.Visibility = Visibility.Visible;
                    Animation2.Visibility = Visibility.Visible;
                    LED_Key.Visibility = Visibility.Hidden;
                    if (!bRainbowMode)
                    {
                        switch (Multimedia.GK50LP_Direction)
                        {
                            case 0:
                                // The brushes are assigned before Begin, so the elements already
                                // carry the chosen color when the storyboard starts.
                                Ripple_m.Fill = new SolidColorBrush(Color.FromArgb(Opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                Ripple_s.Fill = new SolidColorBrush(Color.FromArgb(Opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                Ripple_i.Fill = new SolidColorBrush(Color.FromArgb(Opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                                Array_Storyboard[0] = this.TryFindResource(AnimationTitle + "s_" + style.ToString() + "0") as Storyboard;
                                if (Array_Storyboard[0] != null)
                                {
                                    Array_Storyboard[0].Begin();
                                }
                                break;
                            case 1:
                                Ripple_m1.Fill = new SolidColorBrush(Color.FromArgb(Opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                Ripple_s1.Fill = new SolidColorBrush(Color.FromArgb(Opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                Ripple_i1.Fill = new SolidColorBrush(Color.FromArgb(Opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                                Array_Storyboard[0] = this.TryFindResource(AnimationTitle + "s_" + style.ToString() + "1") as Storyboard;
                                if (Array_Storyboard[0] != null)
                                {
                                    Array_Storyboard[0].Begin();
                                }
                                break;
                        }
                    }
                    else
                    {
                        Array_Storyboard[0] = this.TryFindResource(AnimationTitle + "s_" + style.ToString() +"R"+ Multimedia.GK50LP_Direction.ToString()) as Storyboard;
                        if (Array_Storyboard[0] != null)
                        {
                            Array_Storyboard[0].Begin();
                        }
                    }
                    break;
                // As with Ripple, direction 0 and direction 1 each color their own three-element
                // set before the storyboard for that digit begins. Any other direction in
                // single-color mode starts nothing.
                case EnumStyle.Reactive:
                    bCustSel = false;
                    Animation1.Visibility = Visibility.Visible;
                    Animation2.Visibility = Visibility.Visible;
                    LED_Key.Visibility = Visibility.Hidden;

                    if (!bRainbowMode)
                    {
                        switch (Multimedia.GK50LP_Direction)
                        {
                            case 0:
                                m2.Fill = new SolidColorBrush(Color.FromArgb(Opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                s2.Fill = new SolidColorBrush(Color.FromArgb(Opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                i2.Fill = new SolidColorBrush(Color.FromArgb(Opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                                Array_Storyboard[0] = this.TryFindResource(AnimationTitle + "s_" + style.ToString() + "0") as Storyboard;
                                if (Array_Storyboard[0] != null)
                                {
                                    Array_Storyboard[0].Begin();
                                }
                                break;
                            case 1:
                                m.Fill = new SolidColorBrush(Color.FromArgb(Opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                s.Fill = new SolidColorBrush(Color.FromArgb(Opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                i.Fill = new SolidColorBrush(Color.FromArgb(Opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                                Array_Storyboard[0] = this.TryFindResource(AnimationTitle + "s_" + style.ToString() + "1") as Storyboard;
                                if (Array_Storyboard[0] != null)
                                {
                                    Array_Storyboard[0].Begin();
                                }
                                break;
                        }
                    }
                    else
                    {
                        Array_Storyboard[0] = this.TryFindResource(AnimationTitle + "s_" + style.ToString() + "R" + Multimedia.GK50LP_Direction.ToString()) as Storyboard;
                        if (Array_Storyboard[0] != null)
                        {
                            Array_Storyboard[0].Begin();
                        }
                    }
                    break;
                // Customize is the only style that sets bCustSel. The first Customize call after
                // any style that clears the flag picks a layout, optionally runs the device step
                // and builds the custom UI. Repeated Customize calls only show layer 5 and hide
                // LED_Key, and keep the UI already built.
                case EnumStyle.Customize:
                    {
                        Animation5.Visibility = Visibility.Visible;
                        LED_Key.Visibility = Visibility.Hidden;

                        if (!bCustSel)
                        {
                            bCustSel = true;
                            LayoutRoot_US.Visibility = Visibility.Collapsed;
                            LayoutRoot_EU.Visibility = Visibility.Collapsed;
                            LayoutRoot_JP.Visibility = Visibility.Collapsed;

                            // US and KR share the US layout, while EU and JP each have their own.
                            // Any other language value leaves all three collapsed, because they
                            // were all collapsed just above.
                            if (Class_GK50ELITE.Language == EnumLanguage.US || Class_GK50ELITE.Language == EnumLanguage.KR)
                                LayoutRoot_US.Visibility = Visibility.Visible;
                            else if (Class_GK50ELITE.Language == EnumLanguage.EU)
                                LayoutRoot_EU.Visibility = Visibility.Visible;
                            else if (Class_GK50ELITE.Language == EnumLanguage.JP)
                                LayoutRoot_JP.Visibility = Visibility.Visible;

                            // When bRdbProfileLoadFlag is false, Init, GetCustomize and
                            // CloseDevice run in that order on Multimedia.Device_GK50ELITE. When
                            // it is true, all three are skipped and the UI is built without them.
                            if (MainData.main_window.bRdbProfileLoadFlag == false)
                            {
                                Multimedia.Device_GK50ELITE.Init();
                                Multimedia.Device_GK50ELITE.GetCustomize();
                                Multimedia.Device_GK50ELITE.CloseDevice();
                            }

                            // This runs on every first Customize call, whether or not the device
                            // step ran, and only after the layout visibility has been chosen
                            // above.
                            Set_GK50ELITE_Customize_UI();
                        }
                    }
                    break;
                case EnumStyle.Beat:
                  
                    break;
            }
        }
    }
}
