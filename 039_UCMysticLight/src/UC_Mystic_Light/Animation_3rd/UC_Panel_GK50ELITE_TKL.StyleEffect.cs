/*
 * Drives the keyboard preview panel that shows lighting effects on screen, within a partial WPF
 * UserControl whose XAML elements are declared elsewhere. The constructor loads five keyboard
 * pictures once. SetStyleEffect is then called for each effect change. Each call first stops the
 * stored storyboard, hides the animation layers and shows the flat LED_Key shape. It then either
 * applies a named Style to LED_Key, or shows the animation layers, paints the chosen shapes and
 * begins a storyboard looked up by a name built from the style, the rainbow flag and the shared
 * Multimedia.GK50E_TKL_Direction value.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Media.Animation;



namespace UC_Mystic_Light.Animation_3rd
{
    /// <summary>
    /// UC_Panel_GK50ELITE_TKL.xaml  互動邏輯 (Interaction Logic)
    /// </summary>
    public partial class UC_Panel_GK50ELITE_TKL : UserControl
    {
        /// <summary>
        /// Single slot for the storyboard that is running, so the next SetStyleEffect call can stop
        /// it before starting another. Only index 0 is ever written, and paths that start no
        /// storyboard leave the previous, already stopped one in place.
        /// </summary>
        Storyboard[] Array_Storyboard = new Storyboard[1];
        /// <summary>
        /// Milliseconds SetStyleEffect blocks the calling thread after resetting the visuals and
        /// before applying the new effect.
        /// </summary>
        int SleepTime = 10;

        /// <summary>
        /// Builds the XAML tree first, because the named Image elements assigned below exist only
        /// after InitializeComponent has run.
        /// </summary>
        public UC_Panel_GK50ELITE_TKL()
        {
            this.InitializeComponent();

            // Each bitmap is read from a fixed images folder under the 32-bit Program Files
            // directory. An exception at any step, such as a missing file or a bad URI, ends the
            // remaining loads and is swallowed. Images assigned before the failure stay set, later
            // ones stay empty, and construction still completes.
            try
            {
                // BeginInit/EndInit bracket the property setup, so the image is decoded only once
                // CacheOption and UriSource are both set.
                BitmapImage bi3 = new BitmapImage();
                bi3.BeginInit();
                // OnLoad reads the whole image into memory at EndInit and releases the file, so
                // the bitmap does not depend on the file staying open.
                bi3.CacheOption = BitmapCacheOption.OnLoad;
                // The folder path is joined by plain string concatenation, and Path.Combine then
                // appends the file name with one separator.
                bi3.UriSource = new Uri(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + @"\MSI\PELRAVEL Center\Mystic Light\Images\MiddleZone\Style_Button_Keyboard", "GK50_ELITE_TKL.png"));
                bi3.EndInit();
                // The same bitmap object backs two Image elements, the general preview and the
                // US-layout picture.
                GK50ELITE_TKLImage.Source = bi3;
                GK50_ELITE_TKL_US.Source = bi3;

                // The variable is reused for a fresh BitmapImage, so each later element gets its
                // own bitmap and the earlier assignments are unaffected.
                bi3 = new BitmapImage();
                bi3.BeginInit();
                bi3.CacheOption = BitmapCacheOption.OnLoad;
                bi3.UriSource = new Uri(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + @"\MSI\PELRAVEL Center\Mystic Light\Images\MiddleZone\Style_Button_Keyboard", "GK50_ELITE_TKL_UK.png"));
                bi3.EndInit();
                // UK picture shown in the EU layout. Its key overlay follows.
                bg_eu.Source = bi3;

                bi3 = new BitmapImage();
                bi3.BeginInit();
                bi3.CacheOption = BitmapCacheOption.OnLoad;
                bi3.UriSource = new Uri(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + @"\MSI\PELRAVEL Center\Mystic Light\Images\MiddleZone\Style_Button_Keyboard", "GK50_ELITE_TKL_UK_Key.png"));
                bi3.EndInit();
                // Key overlay drawn on top of bg_eu.
                bg_eu_key.Source = bi3;

                bi3 = new BitmapImage();
                bi3.BeginInit();
                bi3.CacheOption = BitmapCacheOption.OnLoad;
                bi3.UriSource = new Uri(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + @"\MSI\PELRAVEL Center\Mystic Light\Images\MiddleZone\Style_Button_Keyboard", "GK50_ELITE_TKL_JP.png"));
                bi3.EndInit();
                // JP layout picture. Its key overlay is loaded next.
                bg_jp.Source = bi3;

                bi3 = new BitmapImage();
                bi3.BeginInit();
                bi3.CacheOption = BitmapCacheOption.OnLoad;
                bi3.UriSource = new Uri(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + @"\MSI\PELRAVEL Center\Mystic Light\Images\MiddleZone\Style_Button_Keyboard", "GK50_ELITE_TKL_JP_Key.png"));
                bi3.EndInit();
                bg_jp_key.Source = bi3;
            }
            catch { }
        }

        /// <summary>
        /// Shows one lighting effect. In_ColorValue supplies red, green and blue at indexes 0 to 2,
        /// so it must hold at least three bytes or an IndexOutOfRangeException is thrown before any
        /// visual changes. bRainbowMode switches most animated styles to their "R" storyboard
        /// variants and skips the colouring. MainDevice is not read here.
        /// </summary>
        public void SetStyleEffect(string MainDevice, EnumStyle style, byte[] In_ColorValue, bool bRainbowMode = false)
        {
            // Stops whatever storyboard the previous call started, so two effects never animate at
            // once. A null slot, as on the first call, is skipped.
            for (int i = 0; i < Array_Storyboard.Length; i++)
            {
                if (Array_Storyboard[i] != null)
                    Array_Storyboard[i].Stop();
            }

            //Get Alpha Value 
            byte AlphaValue = 0xFF;
            // Pure black counts as "no light": alpha becomes 0 and every brush built below is
            // fully transparent. For example {0,0,0} gives a transparent brush, while {255,0,0}
            // gives opaque red. Only the first three bytes are checked.
            if (In_ColorValue[0] == 0 && In_ColorValue[1] == 0 && In_ColorValue[2] == 0)
                AlphaValue = 0;

            // Resets to a common base before the switch. Animation layers are hidden, the static
            // LED_Key is shown and its Tag is set to "Stop". Each case then turns on only what it
            // needs. Hidden keeps the layers' layout space, unlike Collapsed.
            Animation1.Visibility = Visibility.Hidden;
            Animation2.Visibility = Visibility.Hidden;
            Animation5.Visibility = Visibility.Hidden;
            LED_Key.Visibility = Visibility.Visible;
            // Tag ends as "Start" only when the Off, NoAnimation or single-colour Breath path
            // finds and applies a Style. Every other path leaves "Stop".
            LED_Key.Tag = "Stop";
            // Blocks the calling thread, normally the UI thread, for SleepTime milliseconds before
            // the new effect is applied.
            Thread.Sleep(SleepTime);

            // Prefix for resource keys. Styles use "Animation_" plus the style name, for example
            // "Animation_Breath". Storyboards use "Animations_" plus the style name and a suffix,
            // for example "Animations_Radar2" or "Animations_WaveR1".
            string ResourceName = "Animation";

            // Every case returns on its own, so cases never fall through into later handling. An
            // unlisted style returns after the reset above, leaving only the static LED_Key shown
            // with Tag "Stop".
            switch (style)
            {
                #region NoAnimation
                // Off and NoAnimation share one path and differ only in the resource key built
                // from style.ToString(), "Animation_Off" or "Animation_NoAnimation".
                case EnumStyle.Off:
                case EnumStyle.NoAnimation:
                    {
                        // Every style except Customize clears this flag, so the next Customize
                        // call rebuilds its layout instead of skipping it.
                        bCustSel = false;

                        // TryFindResource returns null when no resource has this key, and the
                        // as-cast yields null for a non-Style resource. Either way LED_Key keeps
                        // its previous Style and its Tag stays "Stop".
                        StyleResource = TryFindResource(ResourceName + "_" + style.ToString()) as Style;
                        // The fill is set before the Style is applied, so the brush carries the
                        // requested colour, with alpha 0 for black, whatever the Style then
                        // animates.
                        LED_Key.Fill = new SolidColorBrush(Color.FromArgb(AlphaValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                        if (StyleResource != null)
                        {
                            LED_Key.Style = StyleResource;
                            LED_Key.Tag = "Start";
                        }

                        return;
                    }
                #endregion

                #region Breath
                // Single-colour Breath animates LED_Key through a Style, like NoAnimation. Rainbow
                // Breath instead shows the animation layers and runs the "Animations_BreathR"
                // storyboard.
                case EnumStyle.Breath:
                    {
                        bCustSel = false;

                        // In single-colour mode the Tag moves to "Start" only if
                        // "Animation_Breath" is found.
                        if (!bRainbowMode)
                        {
                            StyleResource = TryFindResource(ResourceName + "_" + style.ToString()) as Style;
                            LED_Key.Fill = new SolidColorBrush(Color.FromArgb(AlphaValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                            if (StyleResource != null)
                            {
                                LED_Key.Style = StyleResource;
                                LED_Key.Tag = "Start";
                            }
                        }
                        else
                        {
                            // Rainbow Breath sets no colours at all, so In_ColorValue only affects
                            // AlphaValue, which nothing here reads.
                            Animation1.Visibility = Visibility.Visible;
                            Animation2.Visibility = Visibility.Visible;
                            LED_Key.Visibility = Visibility.Hidden;

                            // The key has no direction suffix, so Breath's rainbow storyboard is
                            // the same for every direction setting.
                            Array_Storyboard[0] = TryFindResource(ResourceName + "s_" + style.ToString() + "R") as Storyboard;

                            // A missing storyboard leaves the layers visible but static, and the
                            // slot holds null, so the next call skips its Stop.
                            if (Array_Storyboard[0] != null)
                            {
                                Array_Storyboard[0].Begin();
                            }
                        }

                        return;
                    }
                #endregion

                #region Radar
                // Radar picks a shape set and a storyboard from the shared direction value, 0 to 4
                // in colour mode. Rainbow mode uses "R" plus the direction instead.
                case EnumStyle.Radar:
                    {
                        bCustSel = false;
                        // All animated styles swap the static LED_Key for the two animation layers
                        // before choosing a storyboard.
                        Animation1.Visibility = Visibility.Visible;
                        Animation2.Visibility = Visibility.Visible;
                        LED_Key.Visibility = Visibility.Hidden;

                        // Colour mode paints only the shapes used by the selected direction.
                        // Shapes for the other directions keep whatever brush an earlier call gave
                        // them.
                        if (!bRainbowMode)
                        {
                            // Direction 2, for example, paints Radar_single_2 and begins
                            // "Animations_Radar2".
                            switch (Multimedia.GK50E_TKL_Direction)
                            {
                                // Directions 0 to 2 each colour one shape.
                                case 0:
                                    Radar_single_0.Fill = new SolidColorBrush(Color.FromArgb(AlphaValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                    Array_Storyboard[0] = TryFindResource(ResourceName + "s_" + style.ToString() + "0") as Storyboard;

                                    if (Array_Storyboard[0] != null)
                                    {
                                        Array_Storyboard[0].Begin();
                                    }

                                    return;
                                case 1:
                                    Radar_single_1.Fill = new SolidColorBrush(Color.FromArgb(AlphaValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                                    Array_Storyboard[0] = TryFindResource(ResourceName + "s_" + style.ToString() + "1") as Storyboard;

                                    if (Array_Storyboard[0] != null)
                                    {
                                        Array_Storyboard[0].Begin();
                                    }

                                    return;
                                case 2:
                                    Radar_single_2.Fill = new SolidColorBrush(Color.FromArgb(AlphaValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                                    Array_Storyboard[0] = TryFindResource(ResourceName + "s_" + style.ToString() + "2") as Storyboard;

                                    if (Array_Storyboard[0] != null)
                                    {
                                        Array_Storyboard[0].Begin();
                                    }

                                    return;
                                // Direction 3 colours nineteen key shapes with separate but
                                // identical brushes before starting "Animations_Radar3".
                                case 3:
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

                                    // The storyboard is assigned to slot 0 even when it is null,
                                    // so a failed lookup clears the reference to the previous one.
                                    Array_Storyboard[0] = TryFindResource(ResourceName + "s_" + style.ToString() + "3") as Storyboard;

                                    if (Array_Storyboard[0] != null)
                                    {
                                        Array_Storyboard[0].Begin();
                                    }

                                    return;
                                // Direction 4 colours a second group of nineteen shapes for
                                // "Animations_Radar4".
                                case 4:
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

                                    Array_Storyboard[0] = TryFindResource(ResourceName + "s_" + style.ToString() + "4") as Storyboard;

                                    if (Array_Storyboard[0] != null)
                                    {
                                        Array_Storyboard[0].Begin();
                                    }

                                    return;
                                // Any other direction returns with the animation layers shown and
                                // no storyboard running.
                                default:
                                    return;
                            }
                        }
                        else
                        {
                            // Rainbow mode passes the direction into the key without a range
                            // check. For example, direction 7 looks up "Animations_RadarR7", and
                            // if that is absent nothing begins.
                            Array_Storyboard[0] = TryFindResource(ResourceName + "s_" + style.ToString() + "R" + Multimedia.GK50E_TKL_Direction.ToString()) as Storyboard;

                            if (Array_Storyboard[0] != null)
                            {
                                Array_Storyboard[0].Begin();
                            }
                        }

                        return;
                    }
                #endregion

                #region Overlap
                // Overlap ignores both the colour and bRainbowMode and always uses the single
                // "Animations_Overlap" storyboard.
                case EnumStyle.Overlap:
                    {
                        bCustSel = false;
                        Animation1.Visibility = Visibility.Visible;
                        Animation2.Visibility = Visibility.Visible;
                        LED_Key.Visibility = Visibility.Hidden;

                        Array_Storyboard[0] = TryFindResource(ResourceName + "s_" + style.ToString()) as Storyboard;

                        if (Array_Storyboard[0] != null)
                        {
                            Array_Storyboard[0].Begin();
                        }

                        return;
                    }
                #endregion

                #region Wave
                // Wave supports directions 0 to 3 in colour mode, one coloured shape each. Rainbow
                // mode uses "Animations_WaveR" plus the direction.
                case EnumStyle.Wave:
                    {
                        bCustSel = false;
                        Animation1.Visibility = Visibility.Visible;
                        Animation2.Visibility = Visibility.Visible;
                        LED_Key.Visibility = Visibility.Hidden;

                        if (!bRainbowMode)
                        {
                            switch (Multimedia.GK50E_TKL_Direction)
                            {
                                // Direction 0 colours Wave_right, 1 Wave_left, 2 Wave_down and 3
                                // Wave_up, each paired with the storyboard carrying the same
                                // digit.
                                case 0:
                                    Wave_right.Fill = new SolidColorBrush(Color.FromArgb(AlphaValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                    Array_Storyboard[0] = TryFindResource(ResourceName + "s_" + style.ToString() + "0") as Storyboard;

                                    if (Array_Storyboard[0] != null)
                                    {
                                        Array_Storyboard[0].Begin();
                                    }

                                    return;
                                case 1:
                                    Wave_left.Fill = new SolidColorBrush(Color.FromArgb(AlphaValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                    Array_Storyboard[0] = TryFindResource(ResourceName + "s_" + style.ToString() + "1") as Storyboard;

                                    if (Array_Storyboard[0] != null)
                                    {
                                        Array_Storyboard[0].Begin();
                                    }

                                    return;
                                case 2:
                                    Wave_down.Fill = new SolidColorBrush(Color.FromArgb(AlphaValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                    Array_Storyboard[0] = TryFindResource(ResourceName + "s_" + style.ToString() + "2") as Storyboard;

                                    if (Array_Storyboard[0] != null)
                                    {
                                        Array_Storyboard[0].Begin();
                                    }

                                    return;
                                case 3:
                                    Wave_up.Fill = new SolidColorBrush(Color.FromArgb(AlphaValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                    Array_Storyboard[0] = TryFindResource(ResourceName + "s_" + style.ToString() + "3") as Storyboard;

                                    if (Array_Storyboard[0] != null)
                                    {
                                        Array_Storyboard[0].Begin();
                                    }

                                    return;
                                // Out-of-range directions start nothing, which matches the Radar
                                // handling.
                                default:
                                    return;
                            }
                        }
                        else
                        {
                            // For example, rainbow mode with direction 2 begins
                            // "Animations_WaveR2".
                            Array_Storyboard[0] = TryFindResource(ResourceName + "s_" + style.ToString() + "R" + Multimedia.GK50E_TKL_Direction.ToString()) as Storyboard;

                            if (Array_Storyboard[0] != null)
                            {
                                Array_Storyboard[0].Begin();
                            }
                        }

                        return;
                    }
                #endregion

                #region Whirlpool
                // Whirlpool ignores the colour and bRainbowMode. It appends only the direction, so
                // direction 1 gives "Animations_Whirlpool1".
                case EnumStyle.Whirlpool:
                    {
                        bCustSel = false;
                        Animation1.Visibility = Visibility.Visible;
                        Animation2.Visibility = Visibility.Visible;
                        LED_Key.Visibility = Visibility.Hidden;

                        // There is no "R" variant here, and an unknown direction simply finds no
                        // storyboard.
                        Array_Storyboard[0] = TryFindResource(ResourceName + "s_" + style.ToString() + Multimedia.GK50E_TKL_Direction.ToString()) as Storyboard;

                        if (Array_Storyboard[0] != null)
                        {
                            Array_Storyboard[0].Begin();
                        }

                        return;
                    }
                #endregion

                #region Horizon
                // Horizon accepts only directions 0 and 1 in colour mode. Each direction colours
                // its own trio of shapes.
                case EnumStyle.Horizon:
                    {
                        bCustSel = false;
                        Animation1.Visibility = Visibility.Visible;
                        Animation2.Visibility = Visibility.Visible;
                        LED_Key.Visibility = Visibility.Hidden;

                        if (!bRainbowMode)
                        {
                            switch (Multimedia.GK50E_TKL_Direction)
                            {
                                case 0:
                                    // Shapes p_m, p_s and p_i belong to direction 0, and the
                                    // "1"-suffixed trio belongs to direction 1. They must match
                                    // the shapes animated by "Animations_Horizon0" and
                                    // "Animations_Horizon1".
                                    p_m.Fill = new SolidColorBrush(Color.FromArgb(AlphaValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                    p_s.Fill = new SolidColorBrush(Color.FromArgb(AlphaValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                    p_i.Fill = new SolidColorBrush(Color.FromArgb(AlphaValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                                     Array_Storyboard[0] = TryFindResource(ResourceName + "s_" + style.ToString() + "0") as Storyboard;

                                    if (Array_Storyboard[0] != null)
                                    {
                                        Array_Storyboard[0].Begin();
                                    }

                                    return;
                                case 1:
                                    p_m1.Fill = new SolidColorBrush(Color.FromArgb(AlphaValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                    p_s1.Fill = new SolidColorBrush(Color.FromArgb(AlphaValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                    p_i1.Fill = new SolidColorBrush(Color.FromArgb(AlphaValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                                     Array_Storyboard[0] = TryFindResource(ResourceName + "s_" + style.ToString() + "1") as Storyboard;

                                    if (Array_Storyboard[0] != null)
                                    {
                                        Array_Storyboard[0].Begin();
                                    }

                                    return;
                                // Directions other than 0 and 1 leave the layers visible with
                                // nothing running.
                                default:
                                    return;
                            }
                        }
                        else
                        {
                            // The rainbow key is built the same way as for Radar and Wave, for
                            // example "Animations_HorizonR1".
                            Array_Storyboard[0] = TryFindResource(ResourceName + "s_" + style.ToString() + "R" + Multimedia.GK50E_TKL_Direction.ToString()) as Storyboard;

                            if (Array_Storyboard[0] != null)
                            {
                                Array_Storyboard[0].Begin();
                            }
                        }

                        return;
                    }
                #endregion

                #region Ripple
                // Ripple follows Horizon's pattern: two colour directions, each with its own shape
                // trio, and an "R" plus direction storyboard in rainbow mode.
                case EnumStyle.Ripple:
                    {
                        bCustSel = false;
                        Animation1.Visibility = Visibility.Visible;
                        Animation2.Visibility = Visibility.Visible;
                        LED_Key.Visibility = Visibility.Hidden;

                        if (!bRainbowMode)
                        {
                            switch (Multimedia.GK50E_TKL_Direction)
                            {
                                case 0:
                                    // These three shapes serve direction 0. Direction 1 uses
                                    // Ripple_m5, Ripple_s1 and Ripple_i5.
                                    Ripple_m.Fill = new SolidColorBrush(Color.FromArgb(AlphaValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                    Ripple_s.Fill = new SolidColorBrush(Color.FromArgb(AlphaValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                    Ripple_i.Fill = new SolidColorBrush(Color.FromArgb(AlphaValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                                    Array_Storyboard[0] = TryFindResource(ResourceName + "s_" + style.ToString() + "0") as Storyboard;

                                    if (Array_Storyboard[0] != null)
                                    {
                                        Array_Storyboard[0].Begin();
                                    }

                                    return;
                                case 1:
                                    Ripple_m5.Fill = new SolidColorBrush(Color.FromArgb(AlphaValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                    Ripple_s1.Fill = new SolidColorBrush(Color.FromArgb(AlphaValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                    Ripple_i5.Fill = new SolidColorBrush(Color.FromArgb(AlphaValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                                    Array_Storyboard[0] = TryFindResource(ResourceName + "s_" + style.ToString() + "1") as Storyboard;

                                    if (Array_Storyboard[0] != null)
                                    {
                                        Array_Storyboard[0].Begin();
                                    }

                                    return;
                                // Unknown directions return without starting a storyboard.
                                default:
                                    return;
                            }
                        }
                        else
                        {
                            // For example, rainbow direction 0 begins "Animations_RippleR0".
                            Array_Storyboard[0] = TryFindResource(ResourceName + "s_" + style.ToString() + "R" + Multimedia.GK50E_TKL_Direction.ToString()) as Storyboard;

                            if (Array_Storyboard[0] != null)
                            {
                                Array_Storyboard[0].Begin();
                            }
                        }

                        return;
                    }
                #endregion

                #region Reactive
                // Reactive uses the same two-direction layout. Direction 0 colours m2, s2 and i2,
                // and direction 1 colours m, s and i.
                case EnumStyle.Reactive:
                    {
                        bCustSel = false;
                        Animation1.Visibility = Visibility.Visible;
                        Animation2.Visibility = Visibility.Visible;
                        LED_Key.Visibility = Visibility.Hidden;

                        if (!bRainbowMode)
                        {
                            switch (Multimedia.GK50E_TKL_Direction)
                            {
                                case 0:
                                    m2.Fill = new SolidColorBrush(Color.FromArgb(AlphaValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                    s2.Fill = new SolidColorBrush(Color.FromArgb(AlphaValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                    i2.Fill = new SolidColorBrush(Color.FromArgb(AlphaValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                                    Array_Storyboard[0] = TryFindResource(ResourceName + "s_" + style.ToString() + "0") as Storyboard;

                                    if (Array_Storyboard[0] != null)
                                    {
                                        Array_Storyboard[0].Begin();
                                    }

                                    return;
                                case 1:
                                    m.Fill = new SolidColorBrush(Color.FromArgb(AlphaValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                    s.Fill = new SolidColorBrush(Color.FromArgb(AlphaValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                    i.Fill = new SolidColorBrush(Color.FromArgb(AlphaValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                                    Array_Storyboard[0] = TryFindResource(ResourceName + "s_" + style.ToString() + "1") as Storyboard;

                                    if (Array_Storyboard[0] != null)
                                    {
                                        Array_Storyboard[0].Begin();
                                    }

                                    return;
                                // As with the other styles, other directions start nothing.
                                default:
                                    return;
                            }
                        }
                        else
                        {
                            // For example, rainbow direction 1 looks up "Animations_ReactiveR1".
                            Array_Storyboard[0] = TryFindResource(ResourceName + "s_" + style.ToString() + "R" + Multimedia.GK50E_TKL_Direction.ToString()) as Storyboard;

                            if (Array_Storyboard[0] != null)
                            {
                                Array_Storyboard[0].Begin();
                            }
                        }

                        return;

                    }
                #endregion

                #region Customize
                // Customize shows only the Animation5 layer. Animation1 and Animation2 stay hidden
                // from the reset. It takes no colour, and it starts no storyboard.
                case EnumStyle.Customize:
                    {
                        Animation5.Visibility = Visibility.Visible;
                        LED_Key.Visibility = Visibility.Hidden;

                        // bCustSel stays true while Customize remains selected, so repeated
                        // Customize calls skip the layout rebuild. Choosing any other style clears
                        // the flag.
                        if (!bCustSel)
                        {
                            bCustSel = true;
                            // All three layouts are collapsed first, so exactly one is visible
                            // after the language check below.
                            LayoutRoot_US.Visibility = Visibility.Collapsed;
                            LayoutRoot_EU.Visibility = Visibility.Collapsed;
                            LayoutRoot_JP.Visibility = Visibility.Collapsed;

                            // US and KR share the US layout. EU and JP each get their own, and any
                            // other language value falls back to US.
                            if (Class_GK50ELITE_TKL.Language == Class_GK50ELITE_TKL.EnumLanguage.US || Class_GK50ELITE_TKL.Language == Class_GK50ELITE_TKL.EnumLanguage.KR)
                            {
                                LayoutRoot_US.Visibility = Visibility.Visible;
                            }
                            else if (Class_GK50ELITE_TKL.Language == Class_GK50ELITE_TKL.EnumLanguage.EU)
                            {
                                LayoutRoot_EU.Visibility = Visibility.Visible;
                            }
                            else if (Class_GK50ELITE_TKL.Language == Class_GK50ELITE_TKL.EnumLanguage.JP)
                            {
                                LayoutRoot_JP.Visibility = Visibility.Visible;
                            }
                            else
                            {
                                LayoutRoot_US.Visibility = Visibility.Visible;
                            }

                            // Runs only after the matching layout is visible, and only on the
                            // first Customize call since another style was chosen.
                            Set_GK50LP_Customize_UI();
                        }
                        return;
                    }
                #endregion
                // Styles not handled above keep the reset state: static LED_Key visible with its
                // previous fill and Style, and Tag "Stop".
                default:
                    return;
            }
        }
    }
}
