/*
 * Drives a panel preview's lighting animation. SetStyleEffect takes a device identifier, a
 * lighting style and an RGB byte triple, then chooses which group of shapes is visible and which
 * XAML style or storyboard runs on them. Each call first resets the panel: it stops the last
 * storyboard it started, hides every per-style group, and shows the shared four-path group with
 * its tags set to "Stop". Only for one exact device identifier string does it then branch on the
 * style. A branch either applies a named Style resource to the four paths or begins a named
 * Storyboard resource, which it keeps in a one-slot array so the next call can stop it.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Xml.Serialization;
using CS_CommonAPI;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using System.Media;

namespace UC_Mystic_Light.Animation_3rd
{
    public partial class UC_Panel_MAG271VCR_Back : UserControl
    {
        public UC_Panel_MAG271VCR_Back()
        {
            // Loads the XAML, which creates every named element used below, so SetStyleEffect must
            // not run before construction finishes.
            this.InitializeComponent();
        }

        /// <summary>
        /// Milliseconds the UI thread is blocked between resetting the path tags and choosing the
        /// new style, 10 by default.
        /// </summary>
        int SleepTime = 10;
        /// <summary>
        /// Holds the storyboard started by the last call. Only index 0 is ever written, and the
        /// stop loop at the top of SetStyleEffect relies on this slot to halt it before anything
        /// new starts.
        /// </summary>
        Storyboard[] Array_Storyboard = new Storyboard[1];

        /// <summary>
        /// Last Style found by name lookup. It is read only within the same call that assigned it,
        /// so it carries no meaning between calls.
        /// </summary>
        Style StyleResource;
        /// <summary>
        /// In_ColorValue is read as red, green, blue from indexes 0 to 2, so it must hold at least
        /// three bytes; a null or shorter array throws as soon as the black check runs. MainDevice
        /// is compared by exact, case-sensitive string equality, and any other value leaves the
        /// panel in its reset state.
        /// </summary>
        public void SetStyleEffect(string MainDevice, EnumStyle style, byte[] In_ColorValue)
        {
            // Stops the previous storyboard before any visibility changes, so an animation started
            // for another style cannot keep running on a hidden group. The null check covers the
            // first call and calls whose lookup found no storyboard.
            for (int i = 0; i < this.Array_Storyboard.Length; i++)
            {
                if (Array_Storyboard[i] != null)
                {
                    Array_Storyboard[i].Stop();
                }
            }
            // Pure black is shown as fully transparent instead of opaque black. For example, bytes
            // 0,0,0 give alpha 0x00 and an invisible fill, while 0,0,1 keeps alpha 0xFF.
            byte alpha = 0xFF;
            if (In_ColorValue[0] == 0 && In_ColorValue[1] == 0 && In_ColorValue[2] == 0)
            {
                alpha = 0x00;
            }
            // Hides every per-style group unconditionally; each animated branch below re-shows
            // exactly one of them. Any new group added to the XAML must also be hidden here, or it
            // stays visible after switching style.
            Rainbow_x4.Visibility = Visibility.Hidden;
            Meteor_x4.Visibility = Visibility.Hidden;
            Stack_x4.Visibility = Visibility.Hidden;
            Planetary_x4.Visibility = Visibility.Hidden;
            DoubleMeteor_x4.Visibility = Visibility.Hidden;
            Energy_x4.Visibility = Visibility.Hidden;
            Blink_x4.Visibility = Visibility.Hidden;
            Clock_x4.Visibility = Visibility.Hidden;
            ColorPulse_x4.Visibility = Visibility.Hidden;
            ColorShift_x4.Visibility = Visibility.Hidden;
            ColorWave_x4.Visibility = Visibility.Hidden;
            Marquee_x4.Visibility = Visibility.Hidden;
            RainbowWave_x4.Visibility = Visibility.Hidden;
            Visor_x4.Visibility = Visibility.Hidden;
            // The shared four-path group is the default view. Branches that run their own group
            // hide it again, but the static, music, wave-type and lightning branches leave it
            // showing.
            path_for_Andy.Visibility = Visibility.Visible;

            // Resetting the tags to "Stop" here means a path ends with "Start" only when the
            // current call actually found and applied a Style. If a lookup fails, the tags stay at
            // "Stop".
            path_for_Andy1.Tag = "Stop";
            path_for_Andy2.Tag = "Stop";
            path_for_Andy3.Tag = "Stop";
            path_for_Andy4.Tag = "Stop";
            // Blocks the calling thread, the UI thread when called from the interface, for
            // SleepTime milliseconds before the new style is chosen.
            System.Threading.Thread.Sleep(SleepTime);
            // Base of every resource key. Style lookups use "Animation_" plus a suffix, and
            // storyboard lookups use "Animations_" plus the style name by appending "s_".
            string SearchWord = "Animation";
            // Exact match against one literal device identifier; for every other device, the
            // method ends after the reset above.
            if (MainDevice == "VID_1462&PID_3FA4")
            {
                // These two styles get no further handling, so the panel stays in the reset state
                // with the four paths showing their previous fill and style.
                if (style == EnumStyle.Wave ||
                    style == EnumStyle.JCORSAIR_Rainbow)
                {
                    //Nothing
                }
                else if (style == EnumStyle.Off ||
                    style == EnumStyle.NoAnimation ||
                    style == EnumStyle.Breathing ||
                    style == EnumStyle.Flashing ||
                    style == EnumStyle.Doubleflashing)
                {
                    // Key is built from the enum name, for example EnumStyle.Breathing gives
                    // "Animation_Breathing". TryFindResource returns null when no such resource
                    // exists, and the as-cast also gives null if the resource is not a Style.
                    this.StyleResource = this.TryFindResource(SearchWord + "_" + style.ToString()) as Style;
                    // Fills are set whether or not the Style was found, so the color changes even
                    // when no matching Style exists.
                    path_for_Andy1.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    path_for_Andy2.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    path_for_Andy3.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    path_for_Andy4.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    // When the lookup fails, the paths keep whatever Style an earlier call gave
                    // them, because nothing resets Style during the reset step.
                    if (this.StyleResource != null)
                    {
                        path_for_Andy1.Style = StyleResource;
                        path_for_Andy2.Style = StyleResource;
                        path_for_Andy3.Style = StyleResource;
                        path_for_Andy4.Style = StyleResource;
                        path_for_Andy1.Tag = "Start";
                        path_for_Andy2.Tag = "Start";
                        path_for_Andy3.Tag = "Start";
                        path_for_Andy4.Tag = "Start";
                    }
                }
                else if (style == EnumStyle.MusicPOP ||
                         style == EnumStyle.MusicRAP ||
                         style == EnumStyle.MusicPlay)
                {
                    // All three music styles share one resource, "Animation_MusicPOP", so they
                    // look identical here. Unlike the neighbouring branches, no Fill is set, and
                    // the paths keep the fill from an earlier call.
                    this.StyleResource = this.TryFindResource(SearchWord + "_MusicPOP") as Style;

                    if (this.StyleResource != null)
                    {
                        path_for_Andy1.Style = StyleResource;
                        path_for_Andy2.Style = StyleResource;
                        path_for_Andy3.Style = StyleResource;
                        path_for_Andy4.Style = StyleResource;
                        path_for_Andy1.Tag = "Start";
                        path_for_Andy2.Tag = "Start";
                        path_for_Andy3.Tag = "Start";
                        path_for_Andy4.Tag = "Start";
                    }
                }
                else if (style == EnumStyle.MusicJAZZ ||
                        style == EnumStyle.MusicMovie)
                {
                    // JAZZ and Movie share the "Animation_Music" resource but, unlike the POP
                    // group, also apply the passed color.
                    this.StyleResource = this.TryFindResource(SearchWord + "_Music") as Style;
                    path_for_Andy1.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    path_for_Andy2.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    path_for_Andy3.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    path_for_Andy4.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    if (this.StyleResource != null)
                    {
                        path_for_Andy1.Style = StyleResource;
                        path_for_Andy2.Style = StyleResource;
                        path_for_Andy3.Style = StyleResource;
                        path_for_Andy4.Style = StyleResource;
                        path_for_Andy1.Tag = "Start";
                        path_for_Andy2.Tag = "Start";
                        path_for_Andy3.Tag = "Start";
                        path_for_Andy4.Tag = "Start";
                    }
                }
                else if (style == EnumStyle.Default ||
                        style == EnumStyle.Rainbow)
                {
                    // Swaps the shared paths for the rainbow group. Unlike the other storyboard
                    // branches, this key does not use SearchWord: it is always
                    // "Animations_ColorRing", whether the style is Default or Rainbow.
                    path_for_Andy.Visibility = Visibility.Hidden;
                    Rainbow_x4.Visibility = Visibility.Visible;

                    // The result is stored even when null, so a missing resource leaves slot 0
                    // empty and the next call's stop loop skips it. The previous storyboard was
                    // already stopped at the top.
                    this.Array_Storyboard[0] = this.TryFindResource("Animations_ColorRing") as Storyboard;
                    if (this.Array_Storyboard[0] != null)
                    {
                        this.Array_Storyboard[0].Begin();
                    }
                }
                else if (style == EnumStyle.Meteor)
                {
                    path_for_Andy.Visibility = Visibility.Hidden;
                    Meteor_x4.Visibility = Visibility.Visible;

                    // The Meteor, Stack, Marquee and Energy branches color their four shapes from
                    // the passed bytes; the other storyboard branches leave shape colors as the
                    // XAML defines them.
                    Meteor_x4_1.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Meteor_x4_2.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Meteor_x4_3.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Meteor_x4_4.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                    // Key is "Animations_" plus the enum name, for example EnumStyle.Meteor gives
                    // "Animations_Meteor". Later branches follow the same pattern.
                    this.Array_Storyboard[0] = this.TryFindResource(SearchWord + "s_" + style.ToString()) as Storyboard;
                    if (this.Array_Storyboard[0] != null)
                    {
                        this.Array_Storyboard[0].Begin();
                    }
                }
                else if (style == EnumStyle.Stack)
                {
                    path_for_Andy.Visibility = Visibility.Hidden;
                    Stack_x4.Visibility = Visibility.Visible;

                    Stack_x4_1.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Stack_x4_2.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Stack_x4_3.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Stack_x4_4.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                    this.Array_Storyboard[0] = this.TryFindResource(SearchWord + "s_" + style.ToString()) as Storyboard;
                    if (this.Array_Storyboard[0] != null)
                    {
                        this.Array_Storyboard[0].Begin();
                    }
                }
                else if (style == EnumStyle.JCORSAIR_Marquee)
                {
                    path_for_Andy.Visibility = Visibility.Hidden;
                    Marquee_x4.Visibility = Visibility.Visible;

                    Marquee_x4_1.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Marquee_x4_2.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Marquee_x4_3.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Marquee_x4_4.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                    this.Array_Storyboard[0] = this.TryFindResource(SearchWord + "s_" + style.ToString()) as Storyboard;
                    if (this.Array_Storyboard[0] != null)
                    {
                        this.Array_Storyboard[0].Begin();
                    }
                }
                else if (style == EnumStyle.Lightning)
                {
                    // Lightning shows no group of its own and keeps the shared paths visible. Its
                    // key gets a "_0" suffix, giving "Animations_Lightning_0".
                    this.Array_Storyboard[0] = this.TryFindResource(SearchWord + "s_" + style.ToString() + "_0") as Storyboard;
                    if (this.Array_Storyboard[0] != null)
                    {
                        this.Array_Storyboard[0].Begin();
                    }
                }
                else if (style == EnumStyle.Energy)
                {
                    path_for_Andy.Visibility = Visibility.Hidden;
                    Energy_x4.Visibility = Visibility.Visible;
                    // Energy uses its own four shapes rather than the shared paths, filled with
                    // the same color and alpha rule as the static styles.
                    Energy_x4_Andy1.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Energy_x4_Andy2.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Energy_x4_Andy3.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Energy_x4_Andy4.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    this.Array_Storyboard[0] = this.TryFindResource(SearchWord + "s_" + style.ToString()) as Storyboard;
                    if (this.Array_Storyboard[0] != null)
                    {
                        this.Array_Storyboard[0].Begin();
                    }
                }
                else if (style == EnumStyle.Planetary)
                {
                    // Planetary and the branches after it only switch groups and start a
                    // storyboard, so the passed color has no effect on them.
                    path_for_Andy.Visibility = Visibility.Hidden;
                    Planetary_x4.Visibility = Visibility.Visible;
                    this.Array_Storyboard[0] = this.TryFindResource(SearchWord + "s_" + style.ToString()) as Storyboard;
                    if (this.Array_Storyboard[0] != null)
                    {
                        this.Array_Storyboard[0].Begin();
                    }
                }
                else if (style == EnumStyle.DoubleMeteor)
                {
                    path_for_Andy.Visibility = Visibility.Hidden;
                    DoubleMeteor_x4.Visibility = Visibility.Visible;

                    this.Array_Storyboard[0] = this.TryFindResource(SearchWord + "s_" + style.ToString()) as Storyboard;
                    if (this.Array_Storyboard[0] != null)
                    {
                        this.Array_Storyboard[0].Begin();
                    }
                }
                else if (style == EnumStyle.JCORSAIR_Blink)
                {
                    path_for_Andy.Visibility = Visibility.Hidden;
                    Blink_x4.Visibility = Visibility.Visible;

                    this.Array_Storyboard[0] = this.TryFindResource(SearchWord + "s_" + style.ToString()) as Storyboard;
                    if (this.Array_Storyboard[0] != null)
                    {
                        this.Array_Storyboard[0].Begin();
                    }
                }
                else if (style == EnumStyle.JCORSAIR_Clock)
                {
                    path_for_Andy.Visibility = Visibility.Hidden;
                    Clock_x4.Visibility = Visibility.Visible;

                    this.Array_Storyboard[0] = this.TryFindResource(SearchWord + "s_" + style.ToString()) as Storyboard;
                    if (this.Array_Storyboard[0] != null)
                    {
                        this.Array_Storyboard[0].Begin();
                    }
                }
                else if (style == EnumStyle.JCORSAIR_ColorPulse)
                {
                    path_for_Andy.Visibility = Visibility.Hidden;
                    ColorPulse_x4.Visibility = Visibility.Visible;

                    this.Array_Storyboard[0] = this.TryFindResource(SearchWord + "s_" + style.ToString()) as Storyboard;
                    if (this.Array_Storyboard[0] != null)
                    {
                        this.Array_Storyboard[0].Begin();
                    }
                }
                else if (style == EnumStyle.JCORSAIR_ColorShift)
                {
                    path_for_Andy.Visibility = Visibility.Hidden;
                    ColorShift_x4.Visibility = Visibility.Visible;

                    this.Array_Storyboard[0] = this.TryFindResource(SearchWord + "s_" + style.ToString()) as Storyboard;
                    if (this.Array_Storyboard[0] != null)
                    {
                        this.Array_Storyboard[0].Begin();
                    }
                }
                else if (style == EnumStyle.JCORSAIR_ColorWave)
                {
                    path_for_Andy.Visibility = Visibility.Hidden;
                    ColorWave_x4.Visibility = Visibility.Visible;

                    this.Array_Storyboard[0] = this.TryFindResource(SearchWord + "s_" + style.ToString()) as Storyboard;
                    if (this.Array_Storyboard[0] != null)
                    {
                        this.Array_Storyboard[0].Begin();
                    }
                }
                else if (style == EnumStyle.JCORSAIR_RainbowWave)
                {
                    // Any style not matched by an earlier branch falls through every condition and
                    // leaves the panel reset.
                    path_for_Andy.Visibility = Visibility.Hidden;
                    RainbowWave_x4.Visibility = Visibility.Visible;

                    this.Array_Storyboard[0] = this.TryFindResource(SearchWord + "s_" + style.ToString()) as Storyboard;
                    if (this.Array_Storyboard[0] != null)
                    {
                        this.Array_Storyboard[0].Begin();
                    }
                }
                else if (style == EnumStyle.JCORSAIR_Visor)
                {
                    // Last branch; the storyboard started here, as in every branch, stays in slot
                    // 0 until the next call stops it.
                    path_for_Andy.Visibility = Visibility.Hidden;
                    Visor_x4.Visibility = Visibility.Visible;

                    this.Array_Storyboard[0] = this.TryFindResource(SearchWord + "s_" + style.ToString()) as Storyboard;
                    if (this.Array_Storyboard[0] != null)
                    {
                        this.Array_Storyboard[0].Begin();
                    }
                }
            }
        }
    }
}
