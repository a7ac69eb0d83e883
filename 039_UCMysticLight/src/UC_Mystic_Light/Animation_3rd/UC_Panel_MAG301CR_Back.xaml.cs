/*
 * Switches a two-sided LED panel preview between lighting effects. A single call to SetStyleEffect
 * stops any running storyboard, hides the Animation layer and resets both LED tags to "Stop". It
 * then sleeps briefly and, for one matching device identifier, either applies a named Style to
 * LED_R and LED_L or shows the Animation layer and begins a named Storyboard. The only state kept
 * between calls is the last looked-up Style and the last begun Storyboard.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Threading;

namespace UC_Mystic_Light.Animation_3rd
{
    public partial class UC_Panel_MAG301CR_Back : UserControl
    {
        private Style StyleResource;
        /// <summary>
        /// Holds the one storyboard begun by the previous call, so the next call can stop it first;
        /// a failed lookup stores null here.
        /// </summary>
        private Storyboard[] Array_Storyboard = new Storyboard[1];
        /// <summary>
        /// Milliseconds that SetStyleEffect blocks the calling thread after hiding the animation
        /// layer.
        /// </summary>
        int SleepTime = 10;
        public UC_Panel_MAG301CR_Back()
        {
            InitializeComponent();
        }

        /// <summary>
        /// In_ColorValue is read as red, green and blue at indexes 0 to 2 before the device check,
        /// so an array shorter than three bytes throws on every call.
        /// </summary>
        public void SetStyleEffect(string MainDevice, EnumStyle style, byte[] In_ColorValue)
        {
            byte ALPHA_VALUE;
            string Animation_Header = "Animation";
            // Stopping first keeps a storyboard from the previous effect from running under the
            // new one.
            for (int tempint = 0; tempint < Array_Storyboard.Length; tempint++)
            {
                if (this.Array_Storyboard[tempint] != null) { this.Array_Storyboard[tempint].Stop(); }
            }
            ALPHA_VALUE = 255;
            // Pure black means no light: (0,0,0) gives alpha 0, a transparent fill, while (0,0,1)
            // keeps alpha 255.
            if (In_ColorValue[0] == 0 && In_ColorValue[1] == 0 && In_ColorValue[2] == 0)
            {
                ALPHA_VALUE = 0;
            }
            this.Animation.Visibility = System.Windows.Visibility.Hidden;
            // Only the Style branches set these back to "Start"; the storyboard branches and any
            // other device leave them at "Stop".
            LED_R.Tag = "Stop"; LED_L.Tag = "Stop";
            System.Threading.Thread.Sleep(SleepTime);
            // For any other identifier the call ends here, with animations stopped, the layer
            // hidden and no new effect applied.
            if (MainDevice == @"VID_1462&PID_3FA4")
            {
                switch (style)
                {
                    case EnumStyle.Off:
                    case EnumStyle.NoAnimation:
                    case EnumStyle.Breathing:
                    case EnumStyle.Flashing:
                    case EnumStyle.Doubleflashing:       
                        // Key is built from the enum name, e.g. Breathing becomes
                        // "Animation_Breathing"; the fill is applied even if the lookup fails.
                        StyleResource = TryFindResource(Animation_Header + "_" + style.ToString()) as Style;

                        LED_R.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(ALPHA_VALUE, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        LED_L.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(ALPHA_VALUE, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        if (StyleResource != null) { LED_R.Style = StyleResource; LED_L.Style = StyleResource; LED_R.Tag = "Start"; LED_L.Tag = "Start"; }
                        break;
                    case EnumStyle.MusicPOP:
                    case EnumStyle.MusicRAP:
                    case EnumStyle.MusicPlay:
                        // These three music styles share one style, and no fill is set, so the
                        // LEDs keep whatever color they already had.
                        StyleResource = TryFindResource(Animation_Header + "_" + "MusicPOP") as Style;
                        if (StyleResource != null) { LED_R.Style = StyleResource; LED_L.Style = StyleResource; LED_R.Tag = "Start"; LED_L.Tag = "Start"; }
                        break;
                    case EnumStyle.MusicJAZZ:
                    case EnumStyle.MusicMovie:
                        // Unlike the branch above, these two styles use the "Animation_Music" key
                        // and do recolor both LEDs.
                        StyleResource = TryFindResource(Animation_Header + "_" + "Music") as Style;

                        LED_R.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(ALPHA_VALUE, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        LED_L.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(ALPHA_VALUE, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        if (StyleResource != null) { LED_R.Style = StyleResource; LED_L.Style = StyleResource; LED_R.Tag = "Start"; LED_L.Tag = "Start"; }
                        break;
                    case EnumStyle.Default:
                    case EnumStyle.Rainbow:
                        // Default and Rainbow share the "Animations_ColorRing" storyboard and
                        // apply no color from In_ColorValue.
                        this.Animation.Visibility = System.Windows.Visibility.Visible;
                        Array_Storyboard[0] = this.TryFindResource(Animation_Header + "s_ColorRing") as Storyboard;
                        if (Array_Storyboard[0] != null) { Array_Storyboard[0].Begin(); }
                        break;
                    case EnumStyle.Meteor:
                        this.Animation.Visibility = System.Windows.Visibility.Visible;
                        // Meteor recolors only the second LED pair before starting
                        // "Animations_Meteor".
                        LED_R2.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(ALPHA_VALUE, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        LED_L2.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(ALPHA_VALUE, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Array_Storyboard[0] = this.TryFindResource(Animation_Header + "s_" + style.ToString()) as Storyboard;
                        if (Array_Storyboard[0] != null) { Array_Storyboard[0].Begin(); }
                        break;

                    case EnumStyle.Stack:
                        this.Animation.Visibility = System.Windows.Visibility.Visible;

                        // Stack recolors the third LED pair and starts "Animations_Stack".
                        LED_R3.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(ALPHA_VALUE, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        LED_L3.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(ALPHA_VALUE, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Array_Storyboard[0] = this.TryFindResource(Animation_Header + "s_" + style.ToString()) as Storyboard;
                        if (Array_Storyboard[0] != null) { Array_Storyboard[0].Begin(); }
                        break;
                    case EnumStyle.JCORSAIR_Marquee:
                        this.Animation.Visibility = System.Windows.Visibility.Visible;
                        // The marquee effect colors LED_R13 and LED_L13, then starts the
                        // storyboard named after the enum value.
                        LED_R13.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(ALPHA_VALUE, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        LED_L13.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(ALPHA_VALUE, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Array_Storyboard[0] = this.TryFindResource(Animation_Header + "s_" + style.ToString()) as Storyboard;
                        if (Array_Storyboard[0] != null) { Array_Storyboard[0].Begin(); }
                        break;
                    case EnumStyle.Energy:
                        this.Animation.Visibility = System.Windows.Visibility.Visible;
                        // Energy colors LED_b1 and LED_b2 instead of a left/right pair.
                        LED_b1.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(ALPHA_VALUE, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        LED_b2.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(ALPHA_VALUE, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Array_Storyboard[0] = this.TryFindResource(Animation_Header + "s_" + style.ToString()) as Storyboard;
                        if (Array_Storyboard[0] != null) { Array_Storyboard[0].Begin(); }
                        break;
                    default:

                        // Any other style only looks up "Animations_" plus its name; nothing is
                        // recolored, and if no storyboard is found the layer stays visible with
                        // nothing running.
                        this.Animation.Visibility = System.Windows.Visibility.Visible;
                        Array_Storyboard[0] = this.TryFindResource(Animation_Header + "s_" + style.ToString()) as Storyboard;
                        if (Array_Storyboard[0] != null) { Array_Storyboard[0].Begin(); }
                        break;
                }
            }
        }
    }
}
