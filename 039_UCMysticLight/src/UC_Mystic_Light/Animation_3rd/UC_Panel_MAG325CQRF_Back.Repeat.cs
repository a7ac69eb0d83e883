/*
 * Drives the back-panel preview for another monitor model: the constructor loads a background
 * picture from disk, and SetStyleEffect resets the preview and then shows one lighting style. Each
 * call stops the storyboard kept from the previous call, hides every *_x1 effect layer, and makes
 * path_for_Andy visible with Tag "Stop". Static and music styles then restyle path_for_Andy, while
 * moving effects hide it, reveal their own layer, sometimes tint it, and begin a Storyboard found
 * in resources. Because all layers are reset first and each branch reveals at most one of them,
 * the previous effect's layer never lingers.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Resources;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using System.Windows.Threading;

namespace UC_Mystic_Light.Animation_3rd
{
    public partial class UC_Panel_MAG325CQRF_Back : UserControl
    {
        /// <summary>
        /// One slot: the storyboard begun by the last call sits in index 0 so the next call can
        /// stop it, and branches that only restyle path_for_Andy leave it untouched.
        /// </summary>
        private Storyboard[] Array_Storyboard = new Storyboard[1];
        /// <summary>
        /// Last Style looked up by SetStyleEffect; it is only read within the same call that set
        /// it.
        /// </summary>
        private Style StyleResource;
        /// <summary>
        /// Pause in milliseconds after path_for_Andy is reset and tagged "Stop".
        /// </summary>
        private int SleepTime = 10;

        public UC_Panel_MAG325CQRF_Back()
        {
            InitializeComponent();

            // The image file lives in a fixed subfolder of Program Files (x86); any exception
            // while building the URI or loading is swallowed and bg.Source is left as it was, so a
            // missing file does not stop the control from being created.
            try
            {
                var main = new BitmapImage();
                main.BeginInit();
                // OnLoad reads the whole image into memory during EndInit, so the file is not held
                // open afterwards and load errors surface inside this try.
                main.CacheOption = BitmapCacheOption.OnLoad;
                // Environment.SpecialFolder.ProgramFilesX86 supplies the base folder, and
                // Path.Combine appends the file name to the concatenated subfolder path.
                main.UriSource = new Uri(System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + @"\PELRAVEL\PELRAVEL Center\Mystic Light\Images\MiddleZone\Style_Button_Monitor", "MAG325CQRF-QD_2D2.png"));
                main.EndInit();
                bg.Source = main;
            }
            catch
            {

            }
        }

        /// <summary>
        /// Shows style on the preview, with In_ColorValue giving red, green and blue in indexes 0
        /// to 2; it must have at least three entries. Nothing beyond the reset happens unless
        /// MainDevice equals the device string below.
        /// </summary>
        public void SetStyleEffect(string MainDevice, EnumStyle style, byte[] In_ColorValue)
        {
            byte num;
            string str;
            int i = 0;
            // Stop only what the previous call began; a null slot is skipped.
            while (i < Array_Storyboard.Length)
            {
                if (Array_Storyboard[i] != null)
                {
                    this.Array_Storyboard[i].Stop();
                }
                i++;
            }
            // Shared alpha: all-zero RGB yields 0 (transparent) and anything else 255, so {0,0,0}
            // gives ARGB(0,0,0,0) and {0,128,255} is opaque.
            num = 255;
            if (In_ColorValue[0] == 0 && In_ColorValue[1] == 0 && In_ColorValue[2] == 0)
            {
                num = 0;
            }
            // Hide every effect layer so only the one chosen below is shown; path_for_Andy is made
            // visible again because most effect branches hide it.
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
            this.path_for_Andy.Visibility = Visibility.Visible;
            this.path_for_Andy.Tag = "Stop";
            // The calling thread sleeps SleepTime milliseconds (10) between the reset and applying
            // the new style.
            Thread.Sleep(this.SleepTime);
            str = "Animation";
            // Exact ordinal comparison; any other device leaves the preview in the reset state,
            // with layers hidden and path_for_Andy visible and tagged "Stop".
            if (MainDevice == "VID_1462&PID_3FA4")
            {
                switch (style)
                {
                    case EnumStyle.Off:
                    case EnumStyle.NoAnimation:
                    case EnumStyle.Breathing:
                    case EnumStyle.Flashing:
                    case EnumStyle.Doubleflashing:
                        // The key is "Animation_" plus the style name, so Flashing gives
                        // "Animation_Flashing"; Tag becomes "Start" only if that Style exists, but
                        // the fill is applied either way.
                        this.StyleResource = base.TryFindResource(str + "_" + style.ToString()) as Style;
                        this.path_for_Andy.Fill = new SolidColorBrush(Color.FromArgb(num, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        if (this.StyleResource != null)
                        {
                            this.path_for_Andy.Style = this.StyleResource;
                            this.path_for_Andy.Tag = "Start";
                        }
                        break;
                    case EnumStyle.MusicPOP:
                    case EnumStyle.MusicRAP:
                    case EnumStyle.MusicPlay:
                        // POP, RAP and Play share one Style and keep path_for_Andy's current fill.
                        this.StyleResource = base.TryFindResource(str + "_MusicPOP") as Style;
                        if (this.StyleResource != null)
                        {
                            this.path_for_Andy.Style = this.StyleResource;
                            this.path_for_Andy.Tag = "Start";
                        }
                        break;
                    case EnumStyle.MusicJAZZ:
                    case EnumStyle.MusicMovie:
                        // JAZZ and Movie share "Animation_Music" and take the input color.
                        this.StyleResource = base.TryFindResource(str + "_Music") as Style;
                        this.path_for_Andy.Fill = new SolidColorBrush(Color.FromArgb(num, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        if (this.StyleResource != null)
                        {
                            this.path_for_Andy.Style = this.StyleResource;
                            this.path_for_Andy.Tag = "Start";
                        }
                        break;
                    case EnumStyle.Default:
                    case EnumStyle.Rainbow:
                        this.path_for_Andy.Visibility = Visibility.Hidden;
                        this.Rainbow_x1.Visibility = Visibility.Visible;
                        // Default and Rainbow use the fixed "Animations_ColorRing" storyboard and
                        // no input color.
                        this.Array_Storyboard[0] = base.TryFindResource("Animations_ColorRing") as Storyboard;
                        if (this.Array_Storyboard[0] != null)
                        {
                            this.Array_Storyboard[0].Begin();
                        }
                        break;
                    case EnumStyle.Meteor:
                        this.path_for_Andy.Visibility = Visibility.Hidden;
                        this.Meteor_x1.Visibility = Visibility.Visible;
                        this.Meteor_x1.Fill = new SolidColorBrush(Color.FromArgb(num, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        // Storyboard keys are "Animations_" plus the style name, e.g.
                        // "Animations_Meteor"; if the resource is missing, the layer stays visible
                        // but nothing animates.
                        this.Array_Storyboard[0] = base.TryFindResource(str + "s_" + style.ToString()) as Storyboard;
                        if (this.Array_Storyboard[0] != null)
                        {
                            this.Array_Storyboard[0].Begin();
                        }
                        break;
                    case EnumStyle.Stack:
                        this.path_for_Andy.Visibility = Visibility.Hidden;
                        this.Stack_x1.Visibility = Visibility.Visible;
                        this.Stack_x1.Fill = new SolidColorBrush(Color.FromArgb(num, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        this.Array_Storyboard[0] = base.TryFindResource(str + "s_" + style.ToString()) as Storyboard;
                        if (this.Array_Storyboard[0] != null)
                        {
                            this.Array_Storyboard[0].Begin();
                        }
                        break;
                    case EnumStyle.JCORSAIR_Marquee:
                        this.path_for_Andy.Visibility = Visibility.Hidden;
                        this.Marquee_x1.Visibility = Visibility.Visible;
                        this.Marquee_x1.Fill = new SolidColorBrush(Color.FromArgb(num, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        this.Array_Storyboard[0] = base.TryFindResource(str + "s_" + style.ToString()) as Storyboard;
                        if (this.Array_Storyboard[0] != null)
                        {
                            this.Array_Storyboard[0].Begin();
                        }
                        break;
                    case EnumStyle.Lightning:
                        // Lightning keeps path_for_Andy visible with its current fill and only
                        // starts "Animations_Lightning_0"; no effect layer is revealed.
                        this.Array_Storyboard[0] = base.TryFindResource(str + "s_" + style.ToString() + "_0") as Storyboard;
                        if (this.Array_Storyboard[0] != null)
                        {
                            this.Array_Storyboard[0].Begin();
                        }
                        break;
                    case EnumStyle.Energy:
                        this.path_for_Andy.Visibility = Visibility.Hidden;
                        this.Energy_x1.Visibility = Visibility.Visible;
                        // The color goes to Energy_x1_Andy, while Energy_x1 is the layer made
                        // visible.
                        this.Energy_x1_Andy.Fill = new SolidColorBrush(Color.FromArgb(num, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        this.Array_Storyboard[0] = base.TryFindResource(str + "s_" + style.ToString()) as Storyboard;
                        if (this.Array_Storyboard[0] != null)
                        {
                            this.Array_Storyboard[0].Begin();
                        }
                        break;
                    case EnumStyle.Planetary:
                        this.path_for_Andy.Visibility = Visibility.Hidden;
                        this.Planetary_x1.Visibility = Visibility.Visible;
                        // From Planetary on, the branches reveal their layer and start its
                        // storyboard without applying In_ColorValue, so the input color has no
                        // effect on these styles.
                        this.Array_Storyboard[0] = base.TryFindResource(str + "s_" + style.ToString()) as Storyboard;
                        if (this.Array_Storyboard[0] != null)
                        {
                            this.Array_Storyboard[0].Begin();
                        }
                        break;
                    case EnumStyle.DoubleMeteor:
                        this.path_for_Andy.Visibility = Visibility.Hidden;
                        this.DoubleMeteor_x1.Visibility = Visibility.Visible;
                        this.Array_Storyboard[0] = base.TryFindResource(str + "s_" + style.ToString()) as Storyboard;
                        if (this.Array_Storyboard[0] != null)
                        {
                            this.Array_Storyboard[0].Begin();
                        }
                        break;
                    case EnumStyle.JCORSAIR_Blink:
                        this.path_for_Andy.Visibility = Visibility.Hidden;
                        this.Blink_x1.Visibility = Visibility.Visible;
                        this.Array_Storyboard[0] = base.TryFindResource(str + "s_" + style.ToString()) as Storyboard;
                        if (this.Array_Storyboard[0] != null)
                        {
                            this.Array_Storyboard[0].Begin();
                        }
                        break;
                    case EnumStyle.JCORSAIR_Clock:
                        this.path_for_Andy.Visibility = Visibility.Hidden;
                        this.Clock_x1.Visibility = Visibility.Visible;
                        this.Array_Storyboard[0] = base.TryFindResource(str + "s_" + style.ToString()) as Storyboard;
                        if (this.Array_Storyboard[0] != null)
                        {
                            this.Array_Storyboard[0].Begin();
                        }
                        break;
                    case EnumStyle.JCORSAIR_ColorPulse:
                        this.path_for_Andy.Visibility = Visibility.Hidden;
                        this.ColorPulse_x1.Visibility = Visibility.Visible;
                        this.Array_Storyboard[0] = base.TryFindResource(str + "s_" + style.ToString()) as Storyboard;
                        if (this.Array_Storyboard[0] != null)
                        {
                            this.Array_Storyboard[0].Begin();
                        }
                        break;
                    case EnumStyle.JCORSAIR_ColorShift:
                        this.path_for_Andy.Visibility = Visibility.Hidden;
                        this.ColorShift_x1.Visibility = Visibility.Visible;
                        this.Array_Storyboard[0] = base.TryFindResource(str + "s_" + style.ToString()) as Storyboard;
                        if (this.Array_Storyboard[0] != null)
                        {
                            this.Array_Storyboard[0].Begin();
                        }
                        break;
                    case EnumStyle.JCORSAIR_ColorWave:
                        this.path_for_Andy.Visibility = Visibility.Hidden;
                        this.ColorWave_x1.Visibility = Visibility.Visible;
                        this.Array_Storyboard[0] = base.TryFindResource(str + "s_" + style.ToString()) as Storyboard;
                        if (this.Array_Storyboard[0] != null)
                        {
                            this.Array_Storyboard[0].Begin();
                        }
                        break;
                    case EnumStyle.JCORSAIR_RainbowWave:
                        this.path_for_Andy.Visibility = Visibility.Hidden;
                        this.RainbowWave_x1.Visibility = Visibility.Visible;
                        this.Array_Storyboard[0] = base.TryFindResource(str + "s_" + style.ToString()) as Storyboard;
                        if (this.Array_Storyboard[0] != null)
                        {
                            this.Array_Storyboard[0].Begin();
                        }
                        break;
                    case EnumStyle.JCORSAIR_Visor:
                        this.path_for_Andy.Visibility = Visibility.Hidden;
                        this.Visor_x1.Visibility = Visibility.Visible;
                        this.Array_Storyboard[0] = base.TryFindResource(str + "s_" + style.ToString()) as Storyboard;
                        if (this.Array_Storyboard[0] != null)
                        {
                            this.Array_Storyboard[0].Begin();
                        }
                        break;
                    // Unlisted styles start nothing, and the preview stays in its reset state with
                    // path_for_Andy shown.
                    default:
                        break;
                }
            }
        }
    }
}
