/*
 * Animates a back-panel preview by turning a lighting style and an RGB color into XAML Style or
 * Storyboard resources. SetStyleEffect first stops the tracked storyboard, hides the Animation
 * element, sets path_fo_Andy's Tag to "Stop" and waits a few milliseconds. Then, only if
 * MainDevice equals a single fixed device string, it derives a resource key from the enum name. It
 * either applies a Style to path_fo_Andy and tags it "Start", or stores and begins a Storyboard,
 * in most branches after showing Animation and filling one named shape with the color. The
 * storyboard left in the array is stopped by the following call.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace UC_Mystic_Light.Animation_3rd
{
    /// <summary>
    /// UC_Panel_MAG270CR_Back.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_MAG270CR_Back : UserControl
    {
        /// <summary>
        /// Last Style looked up by SetStyleEffect; replaced on every style-based branch and used
        /// only inside that call.
        /// </summary>
        private Style StyleResource;
        /// <summary>
        /// Pause in milliseconds taken on the calling thread after the old effect is stopped.
        /// </summary>
        private int SleepTime = 10;

        /// <summary>
        /// Single-slot array: only index 0 is written, so one storyboard at most is tracked; a
        /// failed lookup leaves null there.
        /// </summary>
        private Storyboard[] Array_Storyboard = new Storyboard[1];

        public UC_Panel_MAG270CR_Back()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Needs In_ColorValue with at least three bytes in red, green, blue order; a shorter array
        /// or null throws when the color check below reads it, whatever MainDevice is.
        /// </summary>
        public void SetStyleEffect(string MainDevice, Animation_3rd.EnumStyle style, byte[] In_ColorValue)
        {

            // Halts the previously started storyboard before anything new begins; a null slot, as
            // on the first call, is skipped.
            for (int i = 0; i < this.Array_Storyboard.Length; i++)
            {
                if (this.Array_Storyboard[i] != null)
                {
                    this.Array_Storyboard[i].Stop();
                }
            }

            byte Alpha = Convert.ToByte(255);
            // Only the exact color (0,0,0) switches Alpha to 0, making every fill created below
            // fully transparent; (0,1,0) keeps 255.
            if (In_ColorValue[0] == 0 && In_ColorValue[1] == 0 && In_ColorValue[2] == 0)
            {
                Alpha = 0; //全黑時關閉鏡射動畫
            }

            // Baseline hidden, "Stop" state; it remains as-is when the device string differs or no
            // resource is found.
            Animation.Visibility = Visibility.Hidden;
            path_fo_Andy.Tag = "Stop";

            // Blocks the caller, which must be the UI thread because elements are modified, for
            // SleepTime milliseconds.
            System.Threading.Thread.Sleep(SleepTime);

            string StyleName = "Animation";
            if (MainDevice == "VID_1462&PID_3FA4")
            {
                switch (style)
                {
                    case Animation_3rd.EnumStyle.Off:
                    case Animation_3rd.EnumStyle.NoAnimation:
                    case Animation_3rd.EnumStyle.Breathing:
                    case Animation_3rd.EnumStyle.Flashing:
                    case Animation_3rd.EnumStyle.Doubleflashing:
                        // Builds "Animation_" plus the enum name, e.g. Flashing gives
                        // "Animation_Flashing"; the fill is applied even when the lookup fails.
                        StyleResource = this.TryFindResource(StyleName + "_" + style.ToString()) as Style; //SOLID_FLICKER, DOUBLE_FLICKER
                        path_fo_Andy.Fill = new SolidColorBrush(Color.FromArgb(Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        if (StyleResource != null)
                        {
                            path_fo_Andy.Style = StyleResource;
                            path_fo_Andy.Tag = "Start";
                        }
                        break;
                    // These three share one key and do not touch path_fo_Andy.Fill, so it keeps
                    // the color from a previous call.
                    case Animation_3rd.EnumStyle.MusicPOP:
                    case Animation_3rd.EnumStyle.MusicRAP:
                    case Animation_3rd.EnumStyle.MusicPlay:
                        StyleResource = this.TryFindResource(StyleName + "_MusicPOP") as Style;
                        if (StyleResource != null)
                        {
                            path_fo_Andy.Style = StyleResource;
                            path_fo_Andy.Tag = "Start";
                        }
                        break;
                    // Both use the key "Animation_Music" and, unlike the POP group, apply the
                    // input color to the fill.
                    case Animation_3rd.EnumStyle.MusicJAZZ:
                    case Animation_3rd.EnumStyle.MusicMovie:
                        StyleResource = this.TryFindResource(StyleName + "_Music") as Style;
                        path_fo_Andy.Fill = new SolidColorBrush(Color.FromArgb(Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        if (StyleResource != null)
                        {
                            path_fo_Andy.Style = StyleResource;
                            path_fo_Andy.Tag = "Start";
                        }
                        break;
                    // A fixed storyboard key is used and no fill is set, so the input color does
                    // not affect these styles.
                    case Animation_3rd.EnumStyle.Default:
                    case Animation_3rd.EnumStyle.Rainbow:
                        Animation.Visibility = Visibility.Visible;
                        //色環
                        Array_Storyboard[0] = this.TryFindResource("Animations_ColorRing") as Storyboard; //太短，個人視覺才拿來用
                        if (Array_Storyboard[0] != null)
                        {
                            Array_Storyboard[0].Begin();
                        }
                        break;
                    case Animation_3rd.EnumStyle.Meteor:
                        Animation.Visibility = Visibility.Visible;
                        Meteor.Fill = new SolidColorBrush(Color.FromArgb(Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        // Storyboard keys use "Animations_", e.g. Meteor gives
                        // "Animations_Meteor"; the Meteor shape is colored before starting.
                        Array_Storyboard[0] = this.TryFindResource(StyleName + "s_" + style.ToString()) as Storyboard; //Meteor
                        if (Array_Storyboard[0] != null)
                        {
                            Array_Storyboard[0].Begin();
                        }
                        break;
                    case Animation_3rd.EnumStyle.Stack:
                        Animation.Visibility = Visibility.Visible;
                        Stack.Fill = new SolidColorBrush(Color.FromArgb(Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Array_Storyboard[0] = this.TryFindResource(StyleName + "s_" + style.ToString()) as Storyboard;
                        if (Array_Storyboard[0] != null)
                        {
                            Array_Storyboard[0].Begin();
                        }
                        break;
                    case Animation_3rd.EnumStyle.JCORSAIR_Marquee:
                        Animation.Visibility = Visibility.Visible;
                        Marquee.Fill = new SolidColorBrush(Color.FromArgb(Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Array_Storyboard[0] = this.TryFindResource(StyleName + "s_" + style.ToString()) as Storyboard; //Ant way
                        if (Array_Storyboard[0] != null)
                        {
                            Array_Storyboard[0].Begin();
                        }
                        break;
                    // Adds a "_0" suffix, looking up "Animations_Lightning_0".
                    case Animation_3rd.EnumStyle.Lightning:
                        //先決處理
                        Array_Storyboard[0] = this.TryFindResource(StyleName + "s_" + style.ToString() + "_0") as Storyboard;
                        if (Array_Storyboard[0] != null)
                        {
                            Array_Storyboard[0].Begin();
                        }
                        break;
                    case Animation_3rd.EnumStyle.Energy:
                        Animation.Visibility = Visibility.Visible;
                        Energy_Andy.Fill = new SolidColorBrush(Color.FromArgb(Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Array_Storyboard[0] = this.TryFindResource(StyleName + "s_" + style.ToString()) as Storyboard; //Energy
                        if (Array_Storyboard[0] != null)
                        {
                            Array_Storyboard[0].Begin();
                        }
                        break;
                    // Remaining enum values look up "Animations_" plus their name and start it
                    // with no color applied.
                    default:
                        Animation.Visibility = Visibility.Visible;
                        Array_Storyboard[0] = this.TryFindResource(StyleName + "s_" + style.ToString()) as Storyboard;
                        if (Array_Storyboard[0] != null)
                        {
                            Array_Storyboard[0].Begin();
                        }
                        break;
                }
            }
        }


    }
}
