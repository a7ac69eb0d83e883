/*
 * Drives a preview of lighting effects on a back panel by choosing which layers are visible and
 * which XAML style or storyboard is running. Each call to SetStyleEffect first stops the
 * storyboard saved by the previous call, hides every effect layer and resets the static path group
 * to a stopped state. It then, for one device identifier only, either styles the two static paths
 * or shows one effect layer and starts its storyboard. The only state shared between calls is the
 * last looked-up style and the single stored storyboard.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Threading;
using System.Windows.Ink;


namespace UC_Mystic_Light.Animation_3rd
{
    /// <summary>
    /// Interaction logic for UC_Panel_MPG323CQR_Back.xaml
    /// </summary>
    public partial class UC_Panel_MPG323CQR_Back : UserControl
    {
        /// <summary>
        /// Builds the visual tree declared in the matching XAML, so the named layers and paths used
        /// below exist only after this runs.
        /// </summary>
        public UC_Panel_MPG323CQR_Back()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Holds the style found by the most recent lookup; if a lookup returns null, the paths
        /// keep whatever style they already had.
        /// </summary>
        private Style StyleResource;

        /// <summary>
        /// Milliseconds SetStyleEffect blocks the calling thread after resetting the layers and
        /// before applying the new effect.
        /// </summary>
        private int SleepTime = 10;

        /// <summary>
        /// One slot, holding the storyboard started by the last effect-layer case, so the next call
        /// can stop it before anything else changes.
        /// </summary>
        private Storyboard[] Array_Storyboard = new Storyboard[1];

        /// <summary>
        /// Expects In_ColorValue to hold at least three bytes, read as red, green and blue; a
        /// shorter array throws IndexOutOfRangeException.
        /// </summary>
        public void SetStyleEffect(string MainDevice, EnumStyle style, byte[] In_ColorValue)
        {
            // Stops the previous storyboard first, so an old animation does not keep running over
            // the newly chosen layer.
            for (int i = 0; i < Array_Storyboard.Length; i++)
            {
                if (Array_Storyboard[i] != null) { Array_Storyboard[i].Stop(); }
            }

            // Pure black means "no light", so the color becomes fully transparent: input 0,0,0
            // gives alpha 0, while 0,0,1 keeps alpha 255.
            byte Opacity = 255; if (In_ColorValue[0] == 0 && In_ColorValue[1] == 0 && In_ColorValue[2] == 0) { Opacity = 0; }

            // Hides all fourteen effect layers so that, after the switch, at most one of them is
            // visible.
            Rainbow_x2.Visibility = Visibility.Hidden;
            Meteor_x2.Visibility = Visibility.Hidden;
            Stack_x2.Visibility = Visibility.Hidden;
            Planetary_x2.Visibility = Visibility.Hidden;
            DoubleMeteor_x2.Visibility = Visibility.Hidden;
            Energy_x2.Visibility = Visibility.Hidden;
            Blink_x2.Visibility = Visibility.Hidden;
            Clock_x2.Visibility = Visibility.Hidden;
            ColorPulse_x2.Visibility = Visibility.Hidden;
            ColorShift_x2.Visibility = Visibility.Hidden;
            ColorWave_x2.Visibility = Visibility.Hidden;
            Marquee_x2.Visibility = Visibility.Hidden;
            RainbowWave_x2.Visibility = Visibility.Hidden;
            Visor_x2.Visibility = Visibility.Hidden;

            // The static path group is the default view; the effect-layer cases below hide it
            // again.
            path_for_Andy.Visibility = Visibility.Visible;

            // Marks both paths as stopped; they return to "Start" only when a style resource is
            // actually found.
            path_for_Andy1.Tag = "Stop";
            path_for_Andy2.Tag = "Stop";

            Thread.Sleep(SleepTime);

            // Style keys are built as key plus "_" plus the style name (Breathing gives
            // "Animation_Breathing"); storyboard keys add an "s" (Meteor gives
            // "Animations_Meteor").
            string key = "Animation";

            // For any other device identifier the method ends here, leaving only the reset state:
            // every effect layer hidden and the static paths tagged "Stop" with their colors
            // unchanged.
            if (MainDevice == "VID_1462&PID_3FA4")
            {
                switch (style)
                {
                    // These five styles share one branch whose style key comes straight from the
                    // enum name, for example Off gives "Animation_Off".
                    case EnumStyle.Off: case EnumStyle.NoAnimation: case EnumStyle.Breathing: case EnumStyle.Flashing: case EnumStyle.Doubleflashing:
                        StyleResource = TryFindResource(key + "_" + style.ToString()) as Style;
                        // Both paths get the same brush, so they always show one color in these
                        // cases.
                        path_for_Andy1.Fill = new SolidColorBrush(Color.FromArgb(Opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        path_for_Andy2.Fill = new SolidColorBrush(Color.FromArgb(Opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        // If no resource has that key, the fill is still applied but the Tag stays
                        // "Stop" and the old style remains.
                        if (StyleResource != null)
                        {
                            path_for_Andy1.Style = StyleResource;
                            path_for_Andy2.Style = StyleResource;
                            path_for_Andy1.Tag = "Start";
                            path_for_Andy2.Tag = "Start";
                        }
                        break;
                    // All three music styles use the single "Animation_MusicPOP" style and, unlike
                    // the other style cases, do not set a fill, so the paths keep their previous
                    // color.
                    case EnumStyle.MusicPOP: case EnumStyle.MusicRAP: case EnumStyle.MusicPlay:
                        StyleResource = TryFindResource(key + "_MusicPOP") as Style;
                        if (StyleResource != null)
                        {
                            path_for_Andy1.Style = StyleResource;
                            path_for_Andy2.Style = StyleResource;
                            path_for_Andy1.Tag = "Start";
                            path_for_Andy2.Tag = "Start";
                        }
                        break;
                    // These two share the "Animation_Music" style and do take the requested color.
                    case EnumStyle.MusicJAZZ: case EnumStyle.MusicMovie: 
                        StyleResource = TryFindResource(key + "_Music") as Style;
                        path_for_Andy1.Fill = new SolidColorBrush(Color.FromArgb(Opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        path_for_Andy2.Fill = new SolidColorBrush(Color.FromArgb(Opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        if (StyleResource != null)
                        {
                            path_for_Andy1.Style = StyleResource;
                            path_for_Andy2.Style = StyleResource;
                            path_for_Andy1.Tag = "Start";
                            path_for_Andy2.Tag = "Start";
                        }
                        break;

                    // Default and Rainbow both use the fixed storyboard key "Animations_ColorRing"
                    // and ignore the passed color.
                    case EnumStyle.Default: case EnumStyle.Rainbow:
                        path_for_Andy.Visibility = Visibility.Hidden;
                        Rainbow_x2.Visibility = Visibility.Visible;
                        // TryFindResource returns null instead of throwing when the key is
                        // missing; the slot then holds null and nothing is started.
                        Array_Storyboard[0] = TryFindResource("Animations_ColorRing") as Storyboard;
                        if (Array_Storyboard[0] != null) Array_Storyboard[0].Begin();
                        break;
                    // Each effect-layer case follows the same steps: hide the static group, show
                    // its own layer, optionally color its two shapes, then look up and start
                    // "Animations_" plus the style name.
                    case EnumStyle.Meteor:
                        path_for_Andy.Visibility = Visibility.Hidden;
                        Meteor_x2.Visibility = Visibility.Visible;
                        Meteor_x2_1.Fill = new SolidColorBrush(Color.FromArgb(Opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Meteor_x2_2.Fill = new SolidColorBrush(Color.FromArgb(Opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        // Reassigning slot 0 replaces the reference stopped at the start of this
                        // call, so the next call stops this new storyboard.
                        Array_Storyboard[0] = TryFindResource(key + "s_" + style.ToString()) as Storyboard;
                        if (Array_Storyboard[0] != null) Array_Storyboard[0].Begin();
                        break;
                    case EnumStyle.Stack:
                        path_for_Andy.Visibility = Visibility.Hidden;
                        Stack_x2.Visibility = Visibility.Visible;
                        Stack_x2_1.Fill = new SolidColorBrush(Color.FromArgb(Opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Stack_x2_2.Fill = new SolidColorBrush(Color.FromArgb(Opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Array_Storyboard[0] = TryFindResource(key + "s_" + style.ToString()) as Storyboard;
                        if (Array_Storyboard[0] != null) Array_Storyboard[0].Begin();
                        break;
                    // The storyboard key keeps the full enum name, prefix included.
                    case EnumStyle.JCORSAIR_Marquee:
                        path_for_Andy.Visibility = Visibility.Hidden;
                        Marquee_x2.Visibility = Visibility.Visible;
                        Marquee_x2_1.Fill = new SolidColorBrush(Color.FromArgb(Opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Marquee_x2_2.Fill = new SolidColorBrush(Color.FromArgb(Opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Array_Storyboard[0] = TryFindResource(key + "s_" + style.ToString()) as Storyboard;
                        if (Array_Storyboard[0] != null) Array_Storyboard[0].Begin();
                        break;
                    // Lightning neither hides the static group nor shows an effect layer, and
                    // looks up "Animations_Lightning_0" with an extra "_0" suffix.
                    case EnumStyle.Lightning:
                        Array_Storyboard[0] = TryFindResource(key + "s_" + style.ToString() + "_0") as Storyboard;
                        if (Array_Storyboard[0] != null) Array_Storyboard[0].Begin();
                        break;
                    // Colors the two shapes inside the Energy layer before starting its
                    // storyboard.
                    case EnumStyle.Energy:
                        path_for_Andy.Visibility = Visibility.Hidden;
                        Energy_x2.Visibility = Visibility.Visible;
                        Energy_x2_Andy1.Fill = new SolidColorBrush(Color.FromArgb(Opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Energy_x2_Andy2.Fill = new SolidColorBrush(Color.FromArgb(Opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Array_Storyboard[0] = TryFindResource(key + "s_" + style.ToString()) as Storyboard;
                        if (Array_Storyboard[0] != null) Array_Storyboard[0].Begin();
                        break;
                    // Planetary, DoubleMeteor and the cases after them set no fill, so their
                    // layers use whatever colors their XAML or storyboard provides.
                    case EnumStyle.Planetary:
                        path_for_Andy.Visibility = Visibility.Hidden;
                        Planetary_x2.Visibility = Visibility.Visible;
                        Array_Storyboard[0] = TryFindResource(key + "s_" + style.ToString()) as Storyboard;
                        if (Array_Storyboard[0] != null) Array_Storyboard[0].Begin();
                        break;
                    case EnumStyle.DoubleMeteor:
                        path_for_Andy.Visibility = Visibility.Hidden;
                        DoubleMeteor_x2.Visibility = Visibility.Visible;
                        Array_Storyboard[0] = TryFindResource(key + "s_" + style.ToString()) as Storyboard;
                        if (Array_Storyboard[0] != null) Array_Storyboard[0].Begin();
                        break;
                    case EnumStyle.JCORSAIR_Blink:
                        path_for_Andy.Visibility = Visibility.Hidden;
                        Blink_x2.Visibility = Visibility.Visible;
                        Array_Storyboard[0] = TryFindResource(key + "s_" + style.ToString()) as Storyboard;
                        if (Array_Storyboard[0] != null) Array_Storyboard[0].Begin();
                        break;
                    case EnumStyle.JCORSAIR_Clock:
                        path_for_Andy.Visibility = Visibility.Hidden;
                        Clock_x2.Visibility = Visibility.Visible;
                        Array_Storyboard[0] = TryFindResource(key + "s_" + style.ToString()) as Storyboard;
                        if (Array_Storyboard[0] != null) Array_Storyboard[0].Begin();
                        break;
                    case EnumStyle.JCORSAIR_ColorPulse:
                        path_for_Andy.Visibility = Visibility.Hidden;
                        ColorPulse_x2.Visibility = Visibility.Visible;
                        Array_Storyboard[0] = TryFindResource(key + "s_" + style.ToString()) as Storyboard;
                        if (Array_Storyboard[0] != null) Array_Storyboard[0].Begin();
                        break;
                    case EnumStyle.JCORSAIR_ColorShift:
                        path_for_Andy.Visibility = Visibility.Hidden;
                        ColorShift_x2.Visibility = Visibility.Visible;
                        Array_Storyboard[0] = TryFindResource(key + "s_" + style.ToString()) as Storyboard;
                        if (Array_Storyboard[0] != null) Array_Storyboard[0].Begin();
                        break;
                    case EnumStyle.JCORSAIR_ColorWave:
                        path_for_Andy.Visibility = Visibility.Hidden;
                        ColorWave_x2.Visibility = Visibility.Visible;
                        Array_Storyboard[0] = TryFindResource(key + "s_" + style.ToString()) as Storyboard;
                        if (Array_Storyboard[0] != null) Array_Storyboard[0].Begin();
                        break;
                    case EnumStyle.JCORSAIR_RainbowWave:
                        path_for_Andy.Visibility = Visibility.Hidden;
                        RainbowWave_x2.Visibility = Visibility.Visible;
                        Array_Storyboard[0] = TryFindResource(key + "s_" + style.ToString()) as Storyboard;
                        if (Array_Storyboard[0] != null) Array_Storyboard[0].Begin();
                        break;
                    case EnumStyle.JCORSAIR_Visor:
                        path_for_Andy.Visibility = Visibility.Hidden;
                        Visor_x2.Visibility = Visibility.Visible;
                        Array_Storyboard[0] = TryFindResource(key + "s_" + style.ToString()) as Storyboard;
                        if (Array_Storyboard[0] != null) Array_Storyboard[0].Begin();
                        // Enum values not listed in the switch fall through without a case,
                        // leaving only the reset state applied before the switch.
                        break;
                        
                }
            }
        }
    }
}
