/*
 * Switches the back-panel preview of this control between lighting effects. Each call to
 * SetStyleEffect first stops the storyboard kept from the previous call, hides the Animation layer
 * and marks BasicStyle as "Stop". Then, only for one device identifier, it picks a look by style:
 * either a Style applied to BasicStyle, or a storyboard that is begun and kept in Array_Storyboard
 * for the next call to stop. The colour bytes become an opaque brush unless all three are zero, in
 * which case the brush is fully transparent.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace UC_Mystic_Light.Animation_3rd
{
    /// <summary>
    /// UC_Panel_MAG272CR_Back.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_MAG272CR_Back : UserControl
    {
        /// <summary>
        /// Milliseconds the calling thread is blocked after the visuals are reset and before the
        /// new effect is applied.
        /// </summary>
        int SleepTime = 10;
        Style StyleResource;
        /// <summary>
        /// Single slot holding the storyboard last begun. Style-based effects never overwrite it,
        /// so an already stopped storyboard can stay here and be stopped again on the next call.
        /// </summary>
        Storyboard[] Array_Storyboard = new Storyboard[1];
        public UC_Panel_MAG272CR_Back()
        {
            InitializeComponent();
        }
        /// <summary>
        /// In_ColorValue must hold at least three bytes (red, green, blue), because they are read
        /// before the device check. A null or shorter array throws even when MainDevice does not
        /// match.
        /// </summary>
        public void SetStyleEffect(string MainDevice, EnumStyle style, byte[] In_ColorValue)
        {
            for (int i = 0; i < Array_Storyboard.Length; i++)
                if (Array_Storyboard[i] != null) Array_Storyboard[i].Stop(); //清除Storyboard, 避免GPU持續動作

            // Alpha for every brush built below: {0,0,0} gives ARGB(0,0,0,0), fully transparent,
            // while {255,0,0} gives ARGB(255,255,0,0), opaque red.
            byte temp = 255;
            if (In_ColorValue[0] == 0 && In_ColorValue[1] == 0 && In_ColorValue[2] == 0) temp = 0;

            // The reset happens before the device check. For any other MainDevice the method
            // returns here with the animation layer hidden and nothing started.
            Animation.Visibility = Visibility.Hidden;
            BasicStyle.Tag = "Stop";
            System.Threading.Thread.Sleep(SleepTime);

            string key = "Animation";
            // Exact, case-sensitive string comparison. Any other value, including null, skips all
            // effects.
            if (MainDevice == "VID_1462&PID_3FA4")
            {
                switch (style)
                {
                    case EnumStyle.Off:
                    case EnumStyle.NoAnimation:
                    case EnumStyle.Breathing:
                    case EnumStyle.Flashing:
                    case EnumStyle.Doubleflashing:
                        // Key is "Animation_" plus the enum name, e.g. Breathing gives
                        // "Animation_Breathing". If no Style has that key, the fill still changes
                        // but Tag stays "Stop".
                        StyleResource = this.TryFindResource(key + "_" + style.ToString()) as Style;
                        BasicStyle.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(temp, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        if (StyleResource != null)
                        {
                            BasicStyle.Style = StyleResource;
                            BasicStyle.Tag = "Start";
                        }
                        break;
                    case EnumStyle.MusicPOP:
                    case EnumStyle.MusicRAP:
                    case EnumStyle.MusicPlay:
                        // MusicPOP, MusicRAP and MusicPlay share one Style and leave
                        // BasicStyle.Fill as it was.
                        StyleResource = this.TryFindResource(key + "_MusicPOP") as Style;
                        if (StyleResource != null)
                        {
                            BasicStyle.Style = StyleResource;
                            BasicStyle.Tag = "Start";
                        }
                        break;
                    case EnumStyle.MusicJAZZ:
                    case EnumStyle.MusicMovie:
                        // MusicJAZZ and MusicMovie share the "Animation_Music" Style and, unlike
                        // the other music cases, take the supplied colour.
                        StyleResource = this.TryFindResource(key + "_Music") as Style;
                        BasicStyle.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(temp, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        if (StyleResource != null)
                        {
                            BasicStyle.Style = StyleResource;
                            BasicStyle.Tag = "Start";
                        }
                        break;
                    case EnumStyle.Default:
                    case EnumStyle.Rainbow:
                        Animation.Visibility = Visibility.Visible;
                        // Default and Rainbow both run the same colour-ring storyboard and ignore
                        // the supplied colour.
                        Array_Storyboard[0] = this.TryFindResource("Animations_ColorRing") as Storyboard;
                        if (Array_Storyboard[0] != null) Array_Storyboard[0].Begin();
                        break;
                    case EnumStyle.Meteor:
                        Animation.Visibility = Visibility.Visible;
                        Meteor.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(temp, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        // Storyboard keys use the "Animations_" prefix, e.g. Meteor gives
                        // "Animations_Meteor". A missing key leaves the slot null, so nothing
                        // runs.
                        Array_Storyboard[0] = TryFindResource(key + "s_" + style.ToString()) as Storyboard;
                        if (Array_Storyboard[0] != null) Array_Storyboard[0].Begin();
                        break;
                    case EnumStyle.Stack:
                        Animation.Visibility = Visibility.Visible;
                        Stack.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(temp, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Array_Storyboard[0] = TryFindResource(key + "s_" + style.ToString()) as Storyboard;
                        if (Array_Storyboard[0] != null) Array_Storyboard[0].Begin();
                        break;
                    case EnumStyle.JCORSAIR_Marquee:
                        Animation.Visibility = Visibility.Visible;
                        Marquee.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(temp, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Array_Storyboard[0] = TryFindResource(key + "s_" + style.ToString()) as Storyboard;
                        if (Array_Storyboard[0] != null) Array_Storyboard[0].Begin();
                        break;
                    // Lightning always paints BasicStyle red (still transparent for an all-zero
                    // input) and leaves the Animation layer hidden. Its storyboard key ends in
                    // "_0", i.e. "Animations_Lightning_0".
                    case EnumStyle.Lightning:
                        BasicStyle.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(temp, 255, 0, 0));
                        Array_Storyboard[0] = TryFindResource(key + "s_" + style.ToString() + "_0") as Storyboard;
                        if (Array_Storyboard[0] != null) Array_Storyboard[0].Begin();
                        break;
                    case EnumStyle.Energy:
                        Animation.Visibility = Visibility.Visible;
                        Energy.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(temp, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Array_Storyboard[0] = TryFindResource(key + "s_" + style.ToString()) as Storyboard;
                        if (Array_Storyboard[0] != null) Array_Storyboard[0].Begin();
                        break;
                    default:
                        // Any other style shows the Animation layer and tries "Animations_" plus
                        // its enum name without changing any fill.
                        Animation.Visibility = Visibility.Visible;
                        Array_Storyboard[0] = TryFindResource(key + "s_" + style.ToString()) as Storyboard;
                        if (Array_Storyboard[0] != null) Array_Storyboard[0].Begin();
                        break;
                }
            }
        }
    }
}
