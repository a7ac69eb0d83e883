/*
 * Renders a back-panel preview for a monitor: the constructor loads a background bitmap into bg,
 * and SetStyleEffect shows the overlay and starts the WPF style or storyboard for a lighting
 * effect. Each SetStyleEffect call stops the storyboard kept in Array_Storyboard, hides every
 * overlay, shows path_for_Andy and sets its Tag to "Stop". Then, for one MainDevice string only,
 * it finds a resource by a name built from the effect and applies the caller's RGB color.
 * Resources come from TryFindResource, so a missing name leaves the reset state in place. Calls
 * must come from the thread that owns the control, because WPF elements are changed directly.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using System.Threading;

namespace UC_Mystic_Light.Animation_3rd
{
    /// <summary>
    /// UC_Panel_MEG342C_Back.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_MEG342C_Back : UserControl
    {
        /// <summary>
        /// Holds the one storyboard the last SetStyleEffect call started, so the next call can stop
        /// it. With a single slot, this control tracks only one running storyboard at a time.
        /// </summary>
        private Storyboard[] Array_Storyboard = new Storyboard[1];
        /// <summary>
        /// Last style looked up by name. Each style lookup overwrites it, possibly with null, and
        /// it is applied only when it is not null.
        /// </summary>
        private Style StyleResource;
        /// <summary>
        /// Milliseconds that SetStyleEffect blocks the calling thread after resetting
        /// path_for_Andy's Tag.
        /// </summary>
        private int SleepTime = 10;
        public UC_Panel_MEG342C_Back()
        {
            InitializeComponent();
            try
            {
                // Path under the 32-bit Program Files folder. If the file can't be loaded, an
                // exception is thrown and the empty catch leaves bg as declared in XAML.
                string filePath = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\PELRAVEL\\PELRAVEL Center\\Mystic Light\\Images\\MiddleZone\\Style_Button_Monitor", "MEG-342C-QD-OLED.png");
                BitmapImage src = new BitmapImage();
                src.BeginInit();
                // OnLoad reads the whole file during EndInit, so the bitmap doesn't keep the file
                // open after construction.
                src.CacheOption = BitmapCacheOption.OnLoad;
                src.UriSource = new Uri(filePath);
                src.EndInit();
                bg.Source = src;
            }
            catch { }
        }

        /// <summary>
        /// Switches the preview to effect style, colored by In_ColorValue read as red, green and
        /// blue at indices 0 to 2. The array needs at least three entries, or indexing throws
        /// before the device check. Any MainDevice other than the one string below only resets the
        /// view.
        /// </summary>
        public void SetStyleEffect(String MainDevice, EnumStyle style, byte[] In_ColorValue)
        {
            // Stops whatever the previous call started, so the old effect's animation doesn't keep
            // running under the new one. Empty slots are skipped.
            for (int i = 0; i < Array_Storyboard.Length; i++)
            {
                if (Array_Storyboard[i] != null)
                {
                    Array_Storyboard[i].Stop();
                }
            }

            Byte Alpha = (Byte)255;
            // Pure black means off: every brush below becomes fully transparent. For example,
            // (0,0,0) gives ARGB (0,0,0,0), while (0,0,1) stays opaque at alpha 255.
            if (In_ColorValue[0] == 0 && In_ColorValue[1] == 0 && In_ColorValue[2] == 0)
            {
                Alpha = (Byte)0;
            }

            // Reset: hide every effect overlay and show path_for_Andy; each case below reveals at
            // most one overlay. Pop_x1, Rap_x1 and Movie_x1 are hidden here, but no case in this
            // method shows them.
            this.Rainbow_x1.Visibility = Visibility.Hidden;
            this.Meteor_x1.Visibility = Visibility.Hidden;
            this.Stack_x1.Visibility = Visibility.Hidden;
            this.Planetary_x1.Visibility = Visibility.Hidden;
            this.DoubleMeteor_x1.Visibility = Visibility.Hidden;
            this.Energy_x1.Visibility = Visibility.Hidden;
            this.Blink_x1.Visibility = Visibility.Hidden;
            this.Clock_x1.Visibility = Visibility.Hidden;
            this.ColorPulse_x1.Visibility = Visibility.Hidden;
            this.ColorShift_x1.Visibility = Visibility.Hidden;
            this.ColorWave_x1.Visibility = Visibility.Hidden;
            this.Marquee_x1.Visibility = Visibility.Hidden;
            this.RainbowWave_x1.Visibility = Visibility.Hidden;
            this.Visor_x1.Visibility = Visibility.Hidden;
            this.Pop_x1.Visibility = Visibility.Hidden;
            this.Rap_x1.Visibility = Visibility.Hidden;
            this.Movie_x1.Visibility = Visibility.Hidden;
            this.path_for_Andy.Visibility = Visibility.Visible;

            // Tag goes back to "Stop", and only cases that apply a found style set it to "Start",
            // so Tag reports whether a style effect was applied.
            path_for_Andy.Tag = "Stop";
            // Blocks the calling thread for SleepTime milliseconds before the new effect is
            // chosen.
            Thread.Sleep(SleepTime);

            // Resource names are built from this prefix: styles as "Animation_" plus a name,
            // storyboards as "Animations_" plus a name. For example, EnumStyle.Meteor looks up
            // "Animations_Meteor".
            String animation_string = "Animation";

            // Only this device string gets an effect; any other value keeps the reset state from
            // above.
            if (MainDevice == "VID_1462&PID_3FA4")
            {
                switch (style)
                {
                    // These two start nothing: path_for_Andy stays visible with Tag "Stop" and
                    // keeps whatever Fill and Style an earlier call gave it.
                    case EnumStyle.Wave:
                    case EnumStyle.JCORSAIR_Rainbow:
                        break;
                    // Static and pulsing effects share path_for_Andy; for example, Breathing looks
                    // up style "Animation_Breathing". Fill is set even when the style is missing,
                    // so the color still shows.
                    case EnumStyle.Off:
                    case EnumStyle.NoAnimation:
                    case EnumStyle.Breathing:
                    case EnumStyle.Flashing:
                    case EnumStyle.Doubleflashing:
                        StyleResource = TryFindResource(animation_string + "_" + style.ToString()) as Style;
                        path_for_Andy.Fill = new SolidColorBrush(Color.FromArgb(Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        // When the lookup finds nothing, path_for_Andy keeps its previous Style
                        // and Tag stays "Stop".
                        if (StyleResource != null)
                        {
                            path_for_Andy.Style = StyleResource;
                            path_for_Andy.Tag = "Start";
                        }
                        break;
                    // All three music modes reuse "Animation_MusicPOP" and leave Fill untouched,
                    // so the color from an earlier call carries over.
                    case EnumStyle.MusicPOP:
                    case EnumStyle.MusicRAP:
                    case EnumStyle.MusicPlay:
                        StyleResource = TryFindResource(animation_string + "_MusicPOP") as Style;
                        if (StyleResource != null)
                        {
                            path_for_Andy.Style = StyleResource;
                            path_for_Andy.Tag = "Start";
                        }
                        break;
                    // These use the shared "Animation_Music" style but, unlike the POP group, do
                    // recolor path_for_Andy.
                    case EnumStyle.MusicJAZZ:
                    case EnumStyle.MusicMovie:
                        StyleResource = TryFindResource(animation_string + "_Music") as Style;
                        path_for_Andy.Fill = new SolidColorBrush(Color.FromArgb(Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        if (StyleResource != null)
                        {
                            path_for_Andy.Style = StyleResource;
                            path_for_Andy.Tag = "Start";
                        }
                        break;
                    // Default and Rainbow use the fixed storyboard "Animations_ColorRing" rather
                    // than a name from the enum, and take no color.
                    case EnumStyle.Default:
                    case EnumStyle.Rainbow:
                        this.path_for_Andy.Visibility = Visibility.Hidden;
                        this.Rainbow_x1.Visibility = Visibility.Visible;

                        Array_Storyboard[0] = TryFindResource(animation_string + "s_ColorRing") as Storyboard;

                        // A missing storyboard leaves the slot null, and the stop loop at the top
                        // of the next call skips it.
                        if (Array_Storyboard[0] != null)
                        {
                            Array_Storyboard[0].Begin();
                        }
                        break;
                    // Colored overlay effect: the overlay's Fill takes the caller's color, and the
                    // storyboard is named after the enum, giving "Animations_Meteor".
                    case EnumStyle.Meteor:
                        this.path_for_Andy.Visibility = Visibility.Hidden;
                        this.Meteor_x1.Visibility = Visibility.Visible;
                        this.Meteor_x1.Fill = new SolidColorBrush(Color.FromArgb(Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                        Array_Storyboard[0] = TryFindResource(animation_string + "s_" + style.ToString()) as Storyboard;

                        if (Array_Storyboard[0] != null)
                        {
                            Array_Storyboard[0].Begin();
                        }
                        break;
                    case EnumStyle.Stack:
                        this.path_for_Andy.Visibility = Visibility.Hidden;
                        this.Stack_x1.Visibility = Visibility.Visible;
                        this.Stack_x1.Fill = new SolidColorBrush(Color.FromArgb(Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Array_Storyboard[0] = TryFindResource(animation_string + "s_" + style.ToString()) as Storyboard;

                        if (Array_Storyboard[0] != null)
                        {
                            Array_Storyboard[0].Begin();
                        }
                        break;
                    // Same pattern as Meteor; the storyboard name keeps the enum's full name,
                    // giving "Animations_JCORSAIR_Marquee".
                    case EnumStyle.JCORSAIR_Marquee:
                        this.path_for_Andy.Visibility = Visibility.Hidden;
                        this.Marquee_x1.Visibility = Visibility.Visible;
                        this.Marquee_x1.Fill = new SolidColorBrush(Color.FromArgb(Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Array_Storyboard[0] = TryFindResource(animation_string + "s_" + style.ToString()) as Storyboard;

                        if (Array_Storyboard[0] != null)
                        {
                            Array_Storyboard[0].Begin();
                        }
                        break;
                    // Lightning changes no visibility, so "Animations_Lightning_0" runs with
                    // path_for_Andy still shown and no color applied from In_ColorValue.
                    case EnumStyle.Lightning:
                        Array_Storyboard[0] = TryFindResource(animation_string + "s_" + style.ToString() + "_0") as Storyboard;

                        if (Array_Storyboard[0] != null)
                        {
                            Array_Storyboard[0].Begin();
                        }
                        break;
                    case EnumStyle.Energy:
                        this.path_for_Andy.Visibility = Visibility.Hidden;
                        this.Energy_x1.Visibility = Visibility.Visible;
                        // The color goes to the inner element Energy_x1_Andy, while Energy_x1 is
                        // the element made visible.
                        this.Energy_x1_Andy.Fill = new SolidColorBrush(Color.FromArgb(Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                        Array_Storyboard[0] = TryFindResource(animation_string + "s_" + style.ToString()) as Storyboard;

                        if (Array_Storyboard[0] != null)
                        {
                            Array_Storyboard[0].Begin();
                        }
                        break;
                    // From here to the end of the switch, no overlay takes a color from
                    // In_ColorValue; only the named storyboard drives it.
                    case EnumStyle.Planetary:
                        this.path_for_Andy.Visibility = Visibility.Hidden;
                        this.Planetary_x1.Visibility = Visibility.Visible;

                        Array_Storyboard[0] = TryFindResource(animation_string + "s_" + style.ToString()) as Storyboard;

                        if (Array_Storyboard[0] != null)
                        {
                            Array_Storyboard[0].Begin();
                        }
                        break;
                    case EnumStyle.DoubleMeteor:
                        this.path_for_Andy.Visibility = Visibility.Hidden;
                        this.DoubleMeteor_x1.Visibility = Visibility.Visible;

                        Array_Storyboard[0] = TryFindResource(animation_string + "s_" + style.ToString()) as Storyboard;

                        if (Array_Storyboard[0] != null)
                        {
                            Array_Storyboard[0].Begin();
                        }
                        break;
                    case EnumStyle.JCORSAIR_Blink:
                        this.path_for_Andy.Visibility = Visibility.Hidden;
                        this.Blink_x1.Visibility = Visibility.Visible;

                        Array_Storyboard[0] = TryFindResource(animation_string + "s_" + style.ToString()) as Storyboard;

                        if (Array_Storyboard[0] != null)
                        {
                            Array_Storyboard[0].Begin();
                        }
                        break;
                    case EnumStyle.JCORSAIR_Clock:
                        this.path_for_Andy.Visibility = Visibility.Hidden;
                        this.Clock_x1.Visibility = Visibility.Visible;

                        Array_Storyboard[0] = TryFindResource(animation_string + "s_" + style.ToString()) as Storyboard;

                        if (Array_Storyboard[0] != null)
                        {
                            Array_Storyboard[0].Begin();
                        }
                        break;
                    case EnumStyle.JCORSAIR_ColorPulse:
                        this.path_for_Andy.Visibility = Visibility.Hidden;
                        this.ColorPulse_x1.Visibility = Visibility.Visible;

                        Array_Storyboard[0] = TryFindResource(animation_string + "s_" + style.ToString()) as Storyboard;

                        if (Array_Storyboard[0] != null)
                        {
                            Array_Storyboard[0].Begin();
                        }
                        break;
                    case EnumStyle.JCORSAIR_ColorShift:
                        this.path_for_Andy.Visibility = Visibility.Hidden;
                        this.ColorShift_x1.Visibility = Visibility.Visible;

                        Array_Storyboard[0] = TryFindResource(animation_string + "s_" + style.ToString()) as Storyboard;

                        if (Array_Storyboard[0] != null)
                        {
                            Array_Storyboard[0].Begin();
                        }
                        break;
                    case EnumStyle.JCORSAIR_ColorWave:
                        this.path_for_Andy.Visibility = Visibility.Hidden;
                        this.ColorWave_x1.Visibility = Visibility.Visible;

                        Array_Storyboard[0] = TryFindResource(animation_string + "s_" + style.ToString()) as Storyboard;

                        if (Array_Storyboard[0] != null)
                        {
                            Array_Storyboard[0].Begin();
                        }
                        break;
                    case EnumStyle.JCORSAIR_RainbowWave:
                        this.path_for_Andy.Visibility = Visibility.Hidden;
                        this.RainbowWave_x1.Visibility = Visibility.Visible;

                        Array_Storyboard[0] = TryFindResource(animation_string + "s_" + style.ToString()) as Storyboard;

                        if (Array_Storyboard[0] != null)
                        {
                            Array_Storyboard[0].Begin();
                        }
                        break;
                    case EnumStyle.JCORSAIR_Visor:
                        this.path_for_Andy.Visibility = Visibility.Hidden;
                        this.Visor_x1.Visibility = Visibility.Visible;

                        Array_Storyboard[0] = TryFindResource(animation_string + "s_" + style.ToString()) as Storyboard;

                        if (Array_Storyboard[0] != null)
                        {
                            Array_Storyboard[0].Begin();
                        }
                        break;
                    // Any other effect keeps the reset state, with path_for_Andy visible and
                    // nothing started.
                    default:
                        break;
                }
            }
        }
    }
}
