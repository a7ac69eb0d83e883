/*
 * Switches the keyboard preview between lighting effects. SetStyleEffect first stops the
 * storyboard kept in Array_Storyboard and resets the panels so only LED_Key shows, with its Tag
 * set to "Stop". It then either applies a Style to LED_Key or starts a Storyboard resource, whose
 * key is built from the style name, the rainbow flag and Multimedia.GK50LP_TKL_Direction. The
 * storyboard it starts is stored back in Array_Storyboard, so the next call can stop it. The
 * bCustSel flag carries over between calls: every listed style other than Customize clears it, so
 * the layout and device read in the Customize branch run once per switch into Customize.
 */
using System;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows;
using System.Runtime.InteropServices;
using System.Threading;

namespace UC_Mystic_Light.Animation_3rd
{
    /// <summary>
    /// UC_Panel_GK50LP_TKL.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_GK50LP_TKL : UserControl
    {
        /// <summary>
        /// Holds the storyboard started by the last SetStyleEffect call, so the next call can stop
        /// it. Only index 0 is ever written. A branch that assigns nothing leaves the previous
        /// storyboard here, already stopped by the loop at the top of the method.
        /// </summary>
        Storyboard[] Array_Storyboard = new Storyboard[1];    // 動畫時間板陣列
        /// <summary>
        /// Number of milliseconds that SetStyleEffect blocks the calling thread. The pause comes
        /// after the old effect is hidden and before the new one is chosen. The default is 10 ms,
        /// and every style change takes at least this long.
        /// </summary>
        int SleepTime = 10;   // Animation GK50LP_TKL Speed Control,移動速度 參數 "Animation touch allowance speed"

        /// <summary>
        /// InitializeComponent must run before SetStyleEffect, because it creates the named shapes
        /// and panels that the method writes to. Until it runs, those fields are null.
        /// </summary>
        public UC_Panel_GK50LP_TKL()
        {
            InitializeComponent();
        }

        /// <summary>
        /// In_ColorValue is read as red, green and blue at indexes 0, 1 and 2, so it must hold at
        /// least three bytes or the black check below throws. The same colour and alpha go into
        /// every brush a branch builds. bRainbowMode swaps single-colour resources for keys
        /// containing "R". A style value that no case lists leaves only LED_Key visible, with its
        /// old fill and Style and with Tag "Stop".
        /// </summary>
        public void SetStyleEffect(String MainDevice, EnumStyle style, byte[] In_ColorValue, bool bRainbowMode = false)
        {
            // 按鍵基礎樣式、動畫模板套用
            // -----------------------------------------------------------------

            // 停止所有動畫
            for (int i = 0; i < Array_Storyboard.Length; i++)
            {
                // The slot is null before any storyboard has started, and also after a lookup
                // whose key was missing.
                if (Array_Storyboard[i] != null)
                    Array_Storyboard[i].Stop();
            }

            // Alpha for every brush built below. It stays fully opaque unless the colour is pure
            // black.
            byte In_Alpha = 255;  // 亮度

            // Pure black becomes fully transparent instead of an opaque black fill: (0,0,0) gives
            // alpha 0, while (0,0,1) keeps alpha 255.
            if (In_ColorValue[0] == 0 && In_ColorValue[1] == 0 && In_ColorValue[2] == 0)
                In_Alpha = 0;     // 黑色不要背光  

            // 將舊動畫 取消
            Animation1.Visibility = System.Windows.Visibility.Hidden;
            Animation2.Visibility = System.Windows.Visibility.Hidden;
            Animation5.Visibility = System.Windows.Visibility.Hidden;
            // Resets to the base state in which only LED_Key shows. Each branch below re-shows
            // just the panels its effect needs.
            LED_Key.Visibility = System.Windows.Visibility.Visible;
            // Tag returns to "Start" only in branches that find a Style and apply it to LED_Key.
            // Every other outcome of this call leaves "Stop".
            LED_Key.Tag = "Stop";
            // Blocks the calling thread for SleepTime milliseconds between hiding the old effect
            // and starting the new one. Raising SleepTime slows every style change by the same
            // amount.
            Thread.Sleep(SleepTime);
            // 套用樣板模式
            String AnimationStyle = "Animation";

            // Keys come from the enum name. Style keys are "Animation_" plus the name. Storyboard
            // keys are "Animations_" plus the name, then an optional "R" for rainbow, then an
            // optional direction digit. For example, Radar with direction 2 looks up
            // "Animations_Radar2", or "Animations_RadarR2" in rainbow mode.
            switch (style)
            {
                // Off and NoAnimation share one path and differ only in the Style key,
                // "Animation_Off" or "Animation_NoAnimation". bRainbowMode is not read here.
                case EnumStyle.Off:
                case EnumStyle.NoAnimation:
                    // 無動態效果

                    bCustSel = false;

                    // TryFindResource returns null for a missing key, and "as" gives null for a
                    // resource that is not a Style. In both cases LED_Key keeps its previous
                    // Style.
                    StyleResource = TryFindResource(AnimationStyle + "_" + style.ToString()) as Style;
                    // The fill is set before the Style check, so the colour changes even when no
                    // Style is found.
                    LED_Key.Fill = new SolidColorBrush(Color.FromArgb(In_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    if (StyleResource != null)
                    {
                        LED_Key.Style = StyleResource;
                        LED_Key.Tag = "Start";
                    }
                    break;
                    
                // Single-colour Breath is handled on LED_Key like the static styles. Rainbow
                // Breath instead shows the Animation1 and Animation2 panels and runs a storyboard.
                case EnumStyle.Breath:
                    // [呼吸]
                    bCustSel = false;

                    if (bRainbowMode == false)
                    {
                        StyleResource = TryFindResource(AnimationStyle + "_" + style.ToString()) as Style;
                        LED_Key.Fill = new SolidColorBrush(Color.FromArgb(In_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        if (StyleResource != null)
                        {
                            LED_Key.Style = StyleResource;
                            LED_Key.Tag = "Start";
                        }
                    }
                    else
                    {
                        // 彩虹模式

                        Animation1.Visibility = System.Windows.Visibility.Visible;
                        Animation2.Visibility = System.Windows.Visibility.Visible;
                        LED_Key.Visibility = System.Windows.Visibility.Hidden;

                        // 彩虹 Storyboard
                        Array_Storyboard[0] = TryFindResource(AnimationStyle + "s_" + style.ToString() + "R") as Storyboard;

                        // If "Animations_BreathR" is missing, null is stored, nothing runs and
                        // LED_Key stays hidden.
                        if (Array_Storyboard[0] != null)
                        {
                            Array_Storyboard[0].Begin();
                        }
                    }

                    break;

                // Radar is the only switch here with five directions, 0 to 4. Each direction
                // paints its own shapes and starts "Animations_Radar" plus that digit.
                case EnumStyle.Radar:
                    // [雷達] , 3rd
                    bCustSel = false;

                    // The panels are shown before the direction is checked. An unmatched direction
                    // therefore leaves LED_Key hidden with no new storyboard running.
                    Animation1.Visibility = System.Windows.Visibility.Visible;
                    Animation2.Visibility = System.Windows.Visibility.Visible;
                    LED_Key.Visibility = System.Windows.Visibility.Hidden;

                    if (bRainbowMode == false)
                    {
                        // A direction outside 0 to 4 matches no case. No shape is recoloured, and
                        // Array_Storyboard[0] keeps the storyboard that was stopped at the top.
                        switch (Multimedia.GK50LP_TKL_Direction)
                        {
                            case 0:
                                {
                                    // Each shape gets its own new SolidColorBrush built from the
                                    // same alpha and RGB, so all shapes painted for one direction
                                    // share one colour.
                                    Radar_single_0.Fill = new SolidColorBrush(Color.FromArgb(In_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                    Array_Storyboard[0] = TryFindResource(AnimationStyle + "s_" + style.ToString() + "0") as Storyboard;
                                    if (Array_Storyboard[0] != null)
                                        Array_Storyboard[0].Begin();
                                    break;
                                }
                            case 1:
                                {
                                    Radar_single_1.Fill = new SolidColorBrush(Color.FromArgb(In_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                    Array_Storyboard[0] = TryFindResource(AnimationStyle + "s_" + style.ToString() + "1") as Storyboard;
                                    if (Array_Storyboard[0] != null)
                                        Array_Storyboard[0].Begin();
                                    break;
                                }
                            case 2:
                                {
                                    Radar_single_2.Fill = new SolidColorBrush(Color.FromArgb(In_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                    Array_Storyboard[0] = TryFindResource(AnimationStyle + "s_" + style.ToString() + "2") as Storyboard;
                                    if (Array_Storyboard[0] != null)
                                        Array_Storyboard[0].Begin();
                                    break;
                                }
                            // Directions 3 and 4 each recolour nineteen shapes: ten in a numbered
                            // run and nine with an underscore suffix. Shapes not listed keep
                            // whatever fill they had before.
                            case 3:
                                {
                                    c21.Fill = new SolidColorBrush(Color.FromArgb(In_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                    c22.Fill = new SolidColorBrush(Color.FromArgb(In_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                    c23.Fill = new SolidColorBrush(Color.FromArgb(In_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                    c24.Fill = new SolidColorBrush(Color.FromArgb(In_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                    c25.Fill = new SolidColorBrush(Color.FromArgb(In_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                    c26.Fill = new SolidColorBrush(Color.FromArgb(In_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                    c27.Fill = new SolidColorBrush(Color.FromArgb(In_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                    c28.Fill = new SolidColorBrush(Color.FromArgb(In_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                    c29.Fill = new SolidColorBrush(Color.FromArgb(In_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                    c30.Fill = new SolidColorBrush(Color.FromArgb(In_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                                    c1_3.Fill = new SolidColorBrush(Color.FromArgb(In_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                    c2_3.Fill = new SolidColorBrush(Color.FromArgb(In_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                    c3_2.Fill = new SolidColorBrush(Color.FromArgb(In_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                    c4_2.Fill = new SolidColorBrush(Color.FromArgb(In_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                    c5_2.Fill = new SolidColorBrush(Color.FromArgb(In_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                    c6_2.Fill = new SolidColorBrush(Color.FromArgb(In_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                    c7_2.Fill = new SolidColorBrush(Color.FromArgb(In_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                    c8_2.Fill = new SolidColorBrush(Color.FromArgb(In_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                    c9_2.Fill = new SolidColorBrush(Color.FromArgb(In_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                    Array_Storyboard[0] = TryFindResource(AnimationStyle + "s_" + style.ToString() + "3") as Storyboard;
                                    if (Array_Storyboard[0] != null)
                                        Array_Storyboard[0].Begin();
                                    break;
                                }
                            case 4:
                                {
                                    c31.Fill = new SolidColorBrush(Color.FromArgb(In_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                    c32.Fill = new SolidColorBrush(Color.FromArgb(In_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                    c33.Fill = new SolidColorBrush(Color.FromArgb(In_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                    c34.Fill = new SolidColorBrush(Color.FromArgb(In_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                    c35.Fill = new SolidColorBrush(Color.FromArgb(In_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                    c36.Fill = new SolidColorBrush(Color.FromArgb(In_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                    c37.Fill = new SolidColorBrush(Color.FromArgb(In_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                    c38.Fill = new SolidColorBrush(Color.FromArgb(In_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                    c39.Fill = new SolidColorBrush(Color.FromArgb(In_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                    c40.Fill = new SolidColorBrush(Color.FromArgb(In_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                                    c1_4.Fill = new SolidColorBrush(Color.FromArgb(In_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                    c2_4.Fill = new SolidColorBrush(Color.FromArgb(In_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                    c3_4.Fill = new SolidColorBrush(Color.FromArgb(In_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                    c4_3.Fill = new SolidColorBrush(Color.FromArgb(In_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                    c5_3.Fill = new SolidColorBrush(Color.FromArgb(In_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                    c6_3.Fill = new SolidColorBrush(Color.FromArgb(In_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                    c7_3.Fill = new SolidColorBrush(Color.FromArgb(In_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                    c8_3.Fill = new SolidColorBrush(Color.FromArgb(In_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                    c9_3.Fill = new SolidColorBrush(Color.FromArgb(In_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                    Array_Storyboard[0] = TryFindResource(AnimationStyle + "s_" + style.ToString() + "4") as Storyboard;
                                    if (Array_Storyboard[0] != null)
                                        Array_Storyboard[0].Begin();
                                    break;
                                }
                        }
                    }
                    else
                    {
                        // 彩虹模式
                        // 彩虹 Storyboard
                        Array_Storyboard[0] = TryFindResource(AnimationStyle + "s_" + style.ToString() + "R" + Multimedia.GK50LP_TKL_Direction.ToString()) as Storyboard;

                        // Rainbow Radar recolours nothing and puts the direction digit after "R".
                        // Direction 1 looks up "Animations_RadarR1". A direction without such a
                        // resource stores null and leaves nothing running.
                        if (Array_Storyboard[0] != null)
                        {
                            Array_Storyboard[0].Begin();
                        }
                    }

                    break;

                // Overlap reads neither In_ColorValue nor bRainbowMode nor the direction. It
                // starts "Animations_Overlap" whenever that resource exists.
                case EnumStyle.Overlap:
                    // [重疊] , 3rd
                    bCustSel = false;

                    Animation1.Visibility = System.Windows.Visibility.Visible;
                    Animation2.Visibility = System.Windows.Visibility.Visible;
                    LED_Key.Visibility = System.Windows.Visibility.Hidden;

                    Array_Storyboard[0] = TryFindResource(AnimationStyle + "s_" + style.ToString()) as Storyboard;

                    if (Array_Storyboard[0] != null)
                    {
                        Array_Storyboard[0].Begin();
                    }

                    break;

                // Wave maps four directions to four shapes: 0 to Wave_right, 1 to Wave_left, 2 to
                // Wave_down and 3 to Wave_up. Each uses "Animations_Wave" plus the digit, and any
                // other direction starts nothing new.
                case EnumStyle.Wave:
                    // WAVE模式, 3rd
                    bCustSel = false;

                    Animation1.Visibility = System.Windows.Visibility.Visible;
                    Animation2.Visibility = System.Windows.Visibility.Visible;
                    LED_Key.Visibility = System.Windows.Visibility.Hidden;

                    if (bRainbowMode == false)
                    {
                        switch (Multimedia.GK50LP_TKL_Direction)
                        {
                            case 0:
                                {
                                    Wave_right.Fill = new SolidColorBrush(Color.FromArgb(In_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                    Array_Storyboard[0] = TryFindResource(AnimationStyle + "s_" + style.ToString() + "0") as Storyboard;
                                    if (Array_Storyboard[0] != null)
                                        Array_Storyboard[0].Begin();
                                    break;
                                }
                            case 1:
                                {
                                    Wave_left.Fill = new SolidColorBrush(Color.FromArgb(In_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                    Array_Storyboard[0] = TryFindResource(AnimationStyle + "s_" + style.ToString() + "1") as Storyboard;
                                    if (Array_Storyboard[0] != null)
                                        Array_Storyboard[0].Begin();
                                    break;
                                }
                            case 2:
                                {
                                    Wave_down.Fill = new SolidColorBrush(Color.FromArgb(In_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                    Array_Storyboard[0] = TryFindResource(AnimationStyle + "s_" + style.ToString() + "2") as Storyboard;
                                    if (Array_Storyboard[0] != null)
                                        Array_Storyboard[0].Begin();
                                    break;
                                }
                            case 3:
                                {
                                    Wave_up.Fill = new SolidColorBrush(Color.FromArgb(In_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                    Array_Storyboard[0] = TryFindResource(AnimationStyle + "s_" + style.ToString() + "3") as Storyboard;
                                    if (Array_Storyboard[0] != null)
                                        Array_Storyboard[0].Begin();
                                    break;
                                }
                        }
                    }
                    else
                    {
                        // 彩虹模式
                        // 彩虹 Storyboard
                        Array_Storyboard[0] = TryFindResource(AnimationStyle + "s_" + style.ToString() + "R" + Multimedia.GK50LP_TKL_Direction.ToString()) as Storyboard;

                        if (Array_Storyboard[0] != null)
                        {
                            Array_Storyboard[0].Begin();
                        }
                    }

                    break;

                // Like Overlap, Whirlpool paints no shape and ignores bRainbowMode, but it appends
                // the direction. Direction 1 starts "Animations_Whirlpool1".
                case EnumStyle.Whirlpool:
                    // [漩渦] , 3rd
                    bCustSel = false;

                    Animation1.Visibility = System.Windows.Visibility.Visible;
                    Animation2.Visibility = System.Windows.Visibility.Visible;
                    LED_Key.Visibility = System.Windows.Visibility.Hidden;

                    // A direction with no matching resource stores null here, so nothing runs and
                    // LED_Key stays hidden.
                    Array_Storyboard[0] = TryFindResource(AnimationStyle + "s_" + style.ToString() + Multimedia.GK50LP_TKL_Direction.ToString()) as Storyboard;

                    if (Array_Storyboard[0] != null)
                    {
                        Array_Storyboard[0].Begin();
                    }

                    break;

                // Horizon, Ripple and Reactive follow the Wave pattern with only two directions.
                // Each direction paints three shapes and then starts "Animations_" plus the style
                // name plus the digit.
                case EnumStyle.Horizon:
                    // [無限] , 3rd
                    bCustSel = false;

                    Animation1.Visibility = System.Windows.Visibility.Visible;
                    Animation2.Visibility = System.Windows.Visibility.Visible;
                    LED_Key.Visibility = System.Windows.Visibility.Hidden;

                    if (bRainbowMode == false)
                    {
                        // In single-colour mode, directions other than 0 and 1 leave the panels
                        // shown but start no new storyboard.
                        switch (Multimedia.GK50LP_TKL_Direction)
                        {
                            case 0:
                                {
                                    p_m.Fill = new SolidColorBrush(Color.FromArgb(In_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                    p_s.Fill = new SolidColorBrush(Color.FromArgb(In_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                    p_i.Fill = new SolidColorBrush(Color.FromArgb(In_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                    Array_Storyboard[0] = TryFindResource(AnimationStyle + "s_" + style.ToString() + "0") as Storyboard;
                                    if (Array_Storyboard[0] != null)
                                        Array_Storyboard[0].Begin();
                                    break;
                                }
                            case 1:
                                {
                                    p_m1.Fill = new SolidColorBrush(Color.FromArgb(In_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                    p_s1.Fill = new SolidColorBrush(Color.FromArgb(In_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                    p_i1.Fill = new SolidColorBrush(Color.FromArgb(In_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                    Array_Storyboard[0] = TryFindResource(AnimationStyle + "s_" + style.ToString() + "1") as Storyboard;
                                    if (Array_Storyboard[0] != null)
                                        Array_Storyboard[0].Begin();
                                    break;
                                }
                        }
                    }
                    else
                    {
                        // 彩虹模式
                        // 彩虹 Storyboard
                        Array_Storyboard[0] = TryFindResource(AnimationStyle + "s_" + style.ToString() + "R" + Multimedia.GK50LP_TKL_Direction.ToString()) as Storyboard;

                        // Rainbow Horizon skips the colour entirely. Direction 0 looks up
                        // "Animations_HorizonR0".
                        if (Array_Storyboard[0] != null)
                        {
                            Array_Storyboard[0].Begin();
                        }
                    }

                    break;

                // Ripple has the same structure as Horizon. Rainbow mode tries
                // "Animations_RippleR" plus the direction, even for digits that the single-colour
                // switch has no case for.
                case EnumStyle.Ripple:
                    // [水波紋]
                    bCustSel = false;

                    Animation1.Visibility = System.Windows.Visibility.Visible;
                    Animation2.Visibility = System.Windows.Visibility.Visible;
                    LED_Key.Visibility = System.Windows.Visibility.Hidden;

                    if (bRainbowMode == false)
                    {
                        switch (Multimedia.GK50LP_TKL_Direction)
                        {
                            case 0:
                                {
                                    Ripple_m.Fill = new SolidColorBrush(Color.FromArgb(In_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                    Ripple_s.Fill = new SolidColorBrush(Color.FromArgb(In_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                    Ripple_i.Fill = new SolidColorBrush(Color.FromArgb(In_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                    Array_Storyboard[0] = TryFindResource(AnimationStyle + "s_" + style.ToString() + "0") as Storyboard;
                                    if (Array_Storyboard[0] != null)
                                        Array_Storyboard[0].Begin();
                                    break;
                                }
                            case 1:
                                {
                                    Ripple_m5.Fill = new SolidColorBrush(Color.FromArgb(In_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                    Ripple_s1.Fill = new SolidColorBrush(Color.FromArgb(In_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                    Ripple_i5.Fill = new SolidColorBrush(Color.FromArgb(In_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                    Array_Storyboard[0] = TryFindResource(AnimationStyle + "s_" + style.ToString() + "1") as Storyboard;
                                    if (Array_Storyboard[0] != null)
                                        Array_Storyboard[0].Begin();
                                    break;
                                }
                        }
                    }
                    else
                    {
                        // 彩虹模式
                        // 彩虹 Storyboard
                        Array_Storyboard[0] = TryFindResource(AnimationStyle + "s_" + style.ToString() + "R" + Multimedia.GK50LP_TKL_Direction.ToString()) as Storyboard;

                        if (Array_Storyboard[0] != null)
                        {
                            Array_Storyboard[0].Begin();
                        }
                    }

                    break;

                // Reactive repeats the Horizon pattern with its own shapes and with the keys
                // "Animations_Reactive0", "Animations_Reactive1" or "Animations_ReactiveR" plus
                // the direction.
                case EnumStyle.Reactive:
                    // [r動]
                    bCustSel = false;

                    Animation1.Visibility = System.Windows.Visibility.Visible;
                    Animation2.Visibility = System.Windows.Visibility.Visible;
                    LED_Key.Visibility = System.Windows.Visibility.Hidden;

                    if (bRainbowMode == false)
                    {
                        switch (Multimedia.GK50LP_TKL_Direction)
                        {
                            case 0:
                                {
                                    m2.Fill = new SolidColorBrush(Color.FromArgb(In_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                    s2.Fill = new SolidColorBrush(Color.FromArgb(In_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                    i2.Fill = new SolidColorBrush(Color.FromArgb(In_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                    Array_Storyboard[0] = TryFindResource(AnimationStyle + "s_" + style.ToString() + "0") as Storyboard;
                                    if (Array_Storyboard[0] != null)
                                        Array_Storyboard[0].Begin();
                                    break;
                                }
                            case 1:
                                {
                                    m.Fill = new SolidColorBrush(Color.FromArgb(In_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                    s.Fill = new SolidColorBrush(Color.FromArgb(In_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                    i.Fill = new SolidColorBrush(Color.FromArgb(In_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                    Array_Storyboard[0] = TryFindResource(AnimationStyle + "s_" + style.ToString() + "1") as Storyboard;
                                    if (Array_Storyboard[0] != null)
                                        Array_Storyboard[0].Begin();
                                    break;
                                }
                        }
                    }
                    else
                    {
                        // 彩虹模式
                        // 彩虹 Storyboard
                        Array_Storyboard[0] = TryFindResource(AnimationStyle + "s_" + style.ToString() + "R" + Multimedia.GK50LP_TKL_Direction.ToString()) as Storyboard;

                        if (Array_Storyboard[0] != null)
                        {
                            Array_Storyboard[0].Begin();
                        }
                    }

                    break;

                // Customize shows Animation5 rather than Animation1 and Animation2, which stay
                // hidden from the reset above. It starts no storyboard, and it leaves bCustSel set
                // for the next call.
                case EnumStyle.Customize:
                    // 自訂義
                    Animation5.Visibility = System.Windows.Visibility.Visible;
                    LED_Key.Visibility = System.Windows.Visibility.Hidden;

                    // Every other listed style clears bCustSel. So this block runs on the first
                    // Customize call after a different style, and repeated Customize calls skip
                    // it.
                    if (bCustSel == false)
                    {
                        // 在模式改為自定義模式時, 只呼叫API讀取一次資料, 之後進來會判斷當前自定義模式就不再跑呼叫
                        bCustSel = true;

                        // 搜尋中文選擇國家鍵盤
                        LayoutRoot_US.Visibility = System.Windows.Visibility.Collapsed;
                        LayoutRoot_EU.Visibility = System.Windows.Visibility.Collapsed;
                        LayoutRoot_JP.Visibility = System.Windows.Visibility.Collapsed;

                        // US and KR share the US layout. A language other than US, KR, EU or JP
                        // leaves all three layouts collapsed.
                        if (Class_GK50LP_TKL.Language == Class_GK50LP_TKL.EnumLanguage.US || Class_GK50LP_TKL.Language == Class_GK50LP_TKL.EnumLanguage.KR)
                            LayoutRoot_US.Visibility = System.Windows.Visibility.Visible;
                        else if (Class_GK50LP_TKL.Language == Class_GK50LP_TKL.EnumLanguage.EU)
                            LayoutRoot_EU.Visibility = System.Windows.Visibility.Visible;
                        else if (Class_GK50LP_TKL.Language == Class_GK50LP_TKL.EnumLanguage.JP)
                            LayoutRoot_JP.Visibility = System.Windows.Visibility.Visible;

                        //=======================================================================
                        // 修改讀取資料時機
                        
                        if (MainData.main_window.bRdbProfileLoadFlag == false)
                        {
                            // 更換為設備類物件的客製化, 更新到最新色彩資料
                            Multimedia.Device_GK50LP_TKL.Init();
                            // GetCustomize is called between Init and CloseDevice, so the device
                            // is opened and closed around this one read. The whole read is skipped
                            // when MainData.main_window.bRdbProfileLoadFlag is true.
                            Multimedia.Device_GK50LP_TKL.GetCustomize();
                            Multimedia.Device_GK50LP_TKL.CloseDevice();
                        }

                        // 還原客製化選項
                        Set_GK50LP_TKL_Customize_UI();
                        //=======================================================================

                    }

                    // This runs on every Customize call, including repeats that skip the block
                    // above, unless MainData.main_window.bGK50_CustApply is true.
                    if (MainData.main_window.bGK50_CustApply == false)
                    {
                        // When the block above also ran in this call, this runs after the layout
                        // and the customize UI have been restored.
                        GK50LP_TKL_ChangePerKeyColor();
                    }

                    
                    break;
            }

            // -----------------------------------------------------------------
        }
    }
}
