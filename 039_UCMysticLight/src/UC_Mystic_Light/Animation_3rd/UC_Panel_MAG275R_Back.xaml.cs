/*
 * Switches a back-panel preview between lighting effects: each call to SetStyleEffect stops the
 * storyboard left by the previous call, hides every animated layer and makes the plain path
 * visible with its Tag set to "Stop". Then, only for one device identifier, it picks the requested
 * EnumStyle. Static and music effects restyle the plain path through a Style resource. Animated
 * effects hide that path, show one dedicated layer, optionally tint it and begin a Storyboard
 * found by name. The shared storyboard slot and Style field carry state from one call to the next,
 * so each call undoes the last before applying the new effect.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace UC_Mystic_Light.Animation_3rd
{
    /// <summary>
    /// UC_Panel_MAG275R_Back.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_MAG275R_Back : UserControl
    {
        /// <summary>
        /// Holds the Style found by the most recent lookup; it is overwritten on every static or
        /// music branch and is null when that lookup finds nothing.
        /// </summary>
        Style StyleResource;
        /// <summary>
        /// Single slot for the storyboard started by the last call; keeping it lets the next call
        /// stop it before another effect begins, and only index 0 is ever written.
        /// </summary>
        private Storyboard[] Array_Storyboard = new Storyboard[1];
        /// <summary>
        /// Milliseconds the calling thread is blocked between resetting the visuals and applying
        /// the new effect.
        /// </summary>
        int SleepTime = 10;

        public UC_Panel_MAG275R_Back()
        {
            InitializeComponent();
        }

        /// <summary>
        /// In_ColorValue must hold at least three bytes read as red, green and blue; a shorter
        /// array throws IndexOutOfRangeException at the alpha check, before anything is hidden or
        /// started.
        /// </summary>
        public void SetStyleEffect(string MainDevice, EnumStyle style, Byte[] In_ColorValue)
        {
            // Runs before the device check, so an unmatched MainDevice still stops whatever was
            // running. Branches that do not start a storyboard leave the old, already stopped one
            // in the slot, and stopping it again later has no visible effect.
            for (int i = 0; i < Array_Storyboard.Length; i++)
            {
                if (Array_Storyboard[i] != null)
                {
                    Array_Storyboard[i].Stop();
                }
            }

            // Pure black is treated as "no colour": {0,0,0} gives alpha 0, so every tinted brush
            // below turns fully transparent, while any other colour, for example {255,0,0}, keeps
            // alpha 255.
            byte Brush_A = 255;
            if ((In_ColorValue[0] == 0 && In_ColorValue[1] == 0 && In_ColorValue[2] == 0))
            {
                Brush_A = 0;
            }

            // Every animated layer is hidden first, so at most one of them is visible after the
            // switch below, because each branch re-shows only its own layer.
            Rainbow_x1.Visibility = Visibility.Hidden;
            Meteor_x1.Visibility = Visibility.Hidden;
            Stack_x1.Visibility = Visibility.Hidden;
            Planetary_x1.Visibility = Visibility.Hidden;
            DoubleMeteor_x1.Visibility = Visibility.Hidden;
            Energy_x1.Visibility = Visibility.Hidden;
            Blink_x1.Visibility = Visibility.Hidden;
            Clock_x1.Visibility = Visibility.Hidden;
            ColorPulse_x1.Visibility = Visibility.Hidden;
            ColorShift_x1.Visibility = Visibility.Hidden;
            ColorWave_x1.Visibility = Visibility.Hidden;
            Marquee_x1.Visibility = Visibility.Hidden;
            RainbowWave_x1.Visibility = Visibility.Hidden;
            Visor_x1.Visibility = Visibility.Hidden;
            // Restores the plain path as the default visual and marks it "Stop". Storyboard
            // branches hide it again, and the static and music branches change its Tag to "Start"
            // only when a Style is found.
            path_for_Andy.Visibility = Visibility.Visible; path_for_Andy.Tag = "Stop";

            // The pause sits between the reset above and the new effect below, so it always comes
            // after the old storyboard is stopped.
            System.Threading.Thread.Sleep(SleepTime);

            // Resource keys are built from this prefix: "Animation_" plus the style name for path
            // Styles (Breathing gives "Animation_Breathing") and "Animations_" plus the name for
            // Storyboards (Meteor gives "Animations_Meteor").
            string Tag_Name = "Animation";
            // For any other identifier the method ends here, leaving only the reset state: no
            // layer shown, plain path visible and tagged "Stop".
            if (MainDevice == "VID_1462&PID_3FA4")
            {
                switch (style)
                {
                    // These five styles share one path and differ only by the Style named after
                    // them. If the key is missing, the fill still changes but the Style and the
                    // "Stop" Tag stay as they were.
                    case EnumStyle.Off:
                    case EnumStyle.NoAnimation:
                    case EnumStyle.Breathing:
                    case EnumStyle.Flashing:
                    case EnumStyle.Doubleflashing:
                        StyleResource = (Style)TryFindResource(Tag_Name + "_" + style.ToString());
                        path_for_Andy.Fill = new SolidColorBrush(Color.FromArgb(Brush_A, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        if (StyleResource != null)
                        {
                            path_for_Andy.Style = StyleResource; path_for_Andy.Tag = "Start";
                        }
                        break;
                    // Three music styles all map to the single "Animation_MusicPOP" Style and do
                    // not set the fill, so the path keeps whatever fill an earlier call left.
                    case EnumStyle.MusicPOP:
                    case EnumStyle.MusicRAP:
                    case EnumStyle.MusicPlay:
                        StyleResource = (Style)TryFindResource(Tag_Name + "_MusicPOP");
                        if (StyleResource != null)
                        {
                            path_for_Andy.Style = StyleResource; path_for_Andy.Tag = "Start";
                        }
                        break;
                    // These two share the "Animation_Music" Style but, unlike the group above,
                    // also apply the requested colour.
                    case EnumStyle.MusicJAZZ:
                    case EnumStyle.MusicMovie:
                        StyleResource = (Style)TryFindResource(Tag_Name + "_Music");
                        path_for_Andy.Fill = new SolidColorBrush(Color.FromArgb(Brush_A, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        if (StyleResource != null)
                        {
                            path_for_Andy.Style = StyleResource; path_for_Andy.Tag = "Start";
                        }
                        break;
                    // Default is handled like Rainbow, and the storyboard key is fixed as
                    // "Animations_ColorRing" instead of being built from the style name. No colour
                    // is applied, so In_ColorValue affects nothing here.
                    case EnumStyle.Default:
                    case EnumStyle.Rainbow:
                        path_for_Andy.Visibility = Visibility.Hidden;
                        Rainbow_x1.Visibility = Visibility.Visible;
                        Array_Storyboard[0] = (Storyboard)TryFindResource("Animations_ColorRing");
                        if (Array_Storyboard[0] != null)
                        {
                            Array_Storyboard[0].Begin();
                        }
                        break;
                    // Pattern for the storyboard effects: hide the plain path, show this effect's
                    // own layer, tint it with the requested colour and alpha, then start the
                    // storyboard named after the style if it exists.
                    case EnumStyle.Meteor:
                        path_for_Andy.Visibility = Visibility.Hidden;
                        Meteor_x1.Visibility = Visibility.Visible;
                        Meteor_x1.Fill = new SolidColorBrush(Color.FromArgb(Brush_A, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Array_Storyboard[0] = (Storyboard)TryFindResource(Tag_Name + "s_" + style.ToString());
                        if (Array_Storyboard[0] != null)
                        {
                            Array_Storyboard[0].Begin();
                        }
                        break;
                    case EnumStyle.Stack:
                        path_for_Andy.Visibility = Visibility.Hidden;
                        Stack_x1.Visibility = Visibility.Visible;
                        Stack_x1.Fill = new SolidColorBrush(Color.FromArgb(Brush_A, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Array_Storyboard[0] = (Storyboard)TryFindResource(Tag_Name + "s_" + style.ToString());
                        if (Array_Storyboard[0] != null)
                        {
                            Array_Storyboard[0].Begin();
                        }
                        break;
                    case EnumStyle.JCORSAIR_Marquee:
                        path_for_Andy.Visibility = Visibility.Hidden;
                        Marquee_x1.Visibility = Visibility.Visible;
                        Marquee_x1.Fill = new SolidColorBrush(Color.FromArgb(Brush_A, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Array_Storyboard[0] = (Storyboard)TryFindResource(Tag_Name + "s_" + style.ToString());
                        if (Array_Storyboard[0] != null)
                        {
                            Array_Storyboard[0].Begin();
                        }
                        break;
                    // Unlike the other storyboard effects, no layer is shown and the plain path
                    // stays visible. The key gets a "_0" suffix, so Lightning looks up
                    // "Animations_Lightning_0".
                    case EnumStyle.Lightning:
                        Array_Storyboard[0] = (Storyboard)TryFindResource(Tag_Name + "s_" + style.ToString() + "_0");
                        if (Array_Storyboard[0] != null)
                        {
                            Array_Storyboard[0].Begin();
                        }
                        break;
                    // The colour goes to a child element inside the Energy layer rather than to
                    // the layer's own Fill.
                    case EnumStyle.Energy:
                        path_for_Andy.Visibility = Visibility.Hidden;
                        Energy_x1.Visibility = Visibility.Visible;
                        Energy_x1_Andy.Fill = new SolidColorBrush(Color.FromArgb(Brush_A, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Array_Storyboard[0] = (Storyboard)TryFindResource(Tag_Name + "s_" + style.ToString());
                        if (Array_Storyboard[0] != null)
                        {
                            Array_Storyboard[0].Begin();
                        }
                        break;
                    // This and the following branches show their layer and start their storyboard
                    // without applying any colour, so their look comes from the resource alone.
                    case EnumStyle.Planetary:
                        path_for_Andy.Visibility = Visibility.Hidden;
                        Planetary_x1.Visibility = Visibility.Visible;
                        Array_Storyboard[0] = (Storyboard)TryFindResource(Tag_Name + "s_" + style.ToString());
                        if (Array_Storyboard[0] != null)
                        {
                            Array_Storyboard[0].Begin();
                        }
                        break;
                    case EnumStyle.DoubleMeteor:
                        path_for_Andy.Visibility = Visibility.Hidden;
                        DoubleMeteor_x1.Visibility = Visibility.Visible;
                        Array_Storyboard[0] = (Storyboard)TryFindResource(Tag_Name + "s_" + style.ToString());
                        if (Array_Storyboard[0] != null)
                        {
                            Array_Storyboard[0].Begin();
                        }
                        break;
                    case EnumStyle.JCORSAIR_Blink:
                        path_for_Andy.Visibility = Visibility.Hidden;
                        Blink_x1.Visibility = Visibility.Visible;
                        Array_Storyboard[0] = (Storyboard)TryFindResource(Tag_Name + "s_" + style.ToString());
                        if (Array_Storyboard[0] != null)
                        {
                            Array_Storyboard[0].Begin();
                        }
                        break;
                    case EnumStyle.JCORSAIR_Clock:
                        path_for_Andy.Visibility = Visibility.Hidden;
                        Clock_x1.Visibility = Visibility.Visible;
                        Array_Storyboard[0] = (Storyboard)TryFindResource(Tag_Name + "s_" + style.ToString());
                        if (Array_Storyboard[0] != null)
                        {
                            Array_Storyboard[0].Begin();
                        }
                        break;
                    case EnumStyle.JCORSAIR_ColorPulse:
                        path_for_Andy.Visibility = Visibility.Hidden;
                        ColorPulse_x1.Visibility = Visibility.Visible;
                        Array_Storyboard[0] = (Storyboard)TryFindResource(Tag_Name + "s_" + style.ToString());
                        if (Array_Storyboard[0] != null)
                        {
                            Array_Storyboard[0].Begin();
                        }
                        break;
                    case EnumStyle.JCORSAIR_ColorShift:
                        path_for_Andy.Visibility = Visibility.Hidden;
                        ColorShift_x1.Visibility = Visibility.Visible;
                        Array_Storyboard[0] = (Storyboard)TryFindResource(Tag_Name + "s_" + style.ToString());
                        if (Array_Storyboard[0] != null)
                        {
                            Array_Storyboard[0].Begin();
                        }
                        break;
                    case EnumStyle.JCORSAIR_ColorWave:
                        path_for_Andy.Visibility = Visibility.Hidden;
                        ColorWave_x1.Visibility = Visibility.Visible;
                        Array_Storyboard[0] = (Storyboard)TryFindResource(Tag_Name + "s_" + style.ToString());
                        if (Array_Storyboard[0] != null)
                        {
                            Array_Storyboard[0].Begin();
                        }
                        break;
                    case EnumStyle.JCORSAIR_RainbowWave:
                        path_for_Andy.Visibility = Visibility.Hidden;
                        RainbowWave_x1.Visibility = Visibility.Visible;
                        Array_Storyboard[0] = (Storyboard)TryFindResource(Tag_Name + "s_" + style.ToString());
                        if (Array_Storyboard[0] != null)
                        {
                            Array_Storyboard[0].Begin();
                        }
                        break;
                    case EnumStyle.JCORSAIR_Visor:
                        path_for_Andy.Visibility = Visibility.Hidden;
                        Visor_x1.Visibility = Visibility.Visible;
                        Array_Storyboard[0] = (Storyboard)TryFindResource(Tag_Name + "s_" + style.ToString());
                        if (Array_Storyboard[0] != null)
                        {
                            Array_Storyboard[0].Begin();
                        }
                        break;
                    // Any other style leaves the reset state from above in place.
                    default:
                        break;
                }

            }
        }
    }
}
