/*
 * Drives the back-panel preview for one monitor model. SetStyleEffect first stops whatever
 * storyboard the control last started and hides the Animation layer, then picks how to show the
 * requested lighting style. Static and music styles swap a named Style onto BasicStyle and tag it
 * "Start". Moving effects reveal the Animation layer and begin a Storyboard looked up from
 * resources. The single storyboard slot is the only state carried between calls, and since the
 * method touches WPF elements it has to run on the control's UI thread.
 */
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
using System.Windows.Threading;

namespace UC_Mystic_Light.Animation_3rd
{
    public partial class UC_Panel_MAG272CR_Back : UserControl
    {
        /// <summary>
        /// Holds one slot: SetStyleEffect stores the storyboard it begins in index 0 so the next
        /// call can stop it first, and the Style-based branches leave the slot as it was.
        /// </summary>
        private Storyboard[] Array_Storyboard = new Storyboard[1];
        /// <summary>
        /// Last Style looked up by SetStyleEffect; it is only read within the same call that set
        /// it.
        /// </summary>
        private Style StyleResource;
        /// <summary>
        /// Milliseconds the calling thread is paused after BasicStyle is tagged "Stop" and before
        /// the new style is applied.
        /// </summary>
        private int SleepTime = 10;

        public UC_Panel_MAG272CR_Back()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Applies style to the preview, with In_ColorValue giving red, green and blue in indexes 0
        /// to 2; the array needs at least three entries or the indexing throws. Nothing is applied
        /// unless MainDevice matches the device string below exactly, so other devices end with
        /// effects stopped and the Animation layer hidden.
        /// </summary>
        public void SetStyleEffect(string MainDevice, EnumStyle style, byte[] In_ColorValue)
        {
            byte num;
            string str;
            int i = 0;
            // Stop the previous effect before a branch below replaces slot 0; an empty slot is
            // skipped.
            while (i < Array_Storyboard.Length)
            {
                if (Array_Storyboard[i] != null)
                {
                    this.Array_Storyboard[i].Stop();
                }
                i++;
            }
            this.Animation.Visibility = Visibility.Hidden;
            // Alpha for every fill built from In_ColorValue: black input becomes fully
            // transparent, so {0,0,0} gives ARGB(0,0,0,0) while {255,0,0} gives opaque red.
            num = 255;
            if (In_ColorValue[0] == 0 && In_ColorValue[1] == 0 && In_ColorValue[2] == 0)
            {
                num = 0;
            }
            // BasicStyle stays tagged "Stop" unless a Style branch below finds its resource and
            // sets "Start".
            BasicStyle.Tag = "Stop";
            Thread.Sleep(this.SleepTime);
            // Resource keys are built from this prefix: "Animation_" plus the style name for
            // Styles and "Animations_" plus the name for Storyboards, so Meteor looks up
            // "Animations_Meteor".
            str = "Animation";
            // Exact ordinal string comparison; any other device value skips the whole switch.
            if (MainDevice == "VID_1462&PID_3FA4")
            {
                switch (style)
                {
                    case EnumStyle.Off:
                    case EnumStyle.NoAnimation:
                    case EnumStyle.Breathing:
                    case EnumStyle.Flashing:
                    case EnumStyle.Doubleflashing:
                        // For example, Breathing loads "Animation_Breathing"; the fill is set even
                        // when that Style is missing, so the color still changes.
                        this.StyleResource = base.TryFindResource(str + "_" + style.ToString()) as Style;
                        this.BasicStyle.Fill = new SolidColorBrush(Color.FromArgb(num, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        if (this.StyleResource != null)
                        {
                            this.BasicStyle.Style = this.StyleResource;
                            this.BasicStyle.Tag = "Start";
                        }
                        break;
                    case EnumStyle.MusicPOP:
                    case EnumStyle.MusicRAP:
                    case EnumStyle.MusicPlay:
                        // All three music styles share the "Animation_MusicPOP" Style and, unlike
                        // the other Style branches, leave BasicStyle.Fill unchanged.
                        this.StyleResource = base.TryFindResource(str + "_MusicPOP") as Style;
                        if (this.StyleResource != null)
                        {
                            this.BasicStyle.Style = this.StyleResource;
                            this.BasicStyle.Tag = "Start";
                        }
                        break;
                    case EnumStyle.MusicJAZZ:
                    case EnumStyle.MusicMovie:
                        // JAZZ and Movie share the "Animation_Music" Style and do take the input
                        // color.
                        this.StyleResource = base.TryFindResource(str + "_Music") as Style;
                        this.BasicStyle.Fill = new SolidColorBrush(Color.FromArgb(num, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        if (this.StyleResource != null)
                        {
                            this.BasicStyle.Style = this.StyleResource;
                            this.BasicStyle.Tag = "Start";
                        }
                        break;
                    case EnumStyle.Default:
                    case EnumStyle.Rainbow:
                        this.Animation.Visibility = Visibility.Visible;
                        // Uses a fixed key rather than one built from the style name, and the ring
                        // does not use In_ColorValue.
                        this.Array_Storyboard[0] = base.TryFindResource("Animations_ColorRing") as Storyboard;
                        if (this.Array_Storyboard[0] != null)
                        {
                            this.Array_Storyboard[0].Begin();
                        }
                        break;
                    case EnumStyle.Meteor:
                        this.Animation.Visibility = Visibility.Visible;
                        this.Meteor.Fill = new SolidColorBrush(Color.FromArgb(num, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        this.Array_Storyboard[0] = base.TryFindResource(str + "s_" + style.ToString()) as Storyboard;
                        if (this.Array_Storyboard[0] != null)
                        {
                            this.Array_Storyboard[0].Begin();
                        }
                        break;
                    case EnumStyle.Stack:
                        this.Animation.Visibility = Visibility.Visible;
                        this.Stack.Fill = new SolidColorBrush(Color.FromArgb(num, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        this.Array_Storyboard[0] = base.TryFindResource(str + "s_" + style.ToString()) as Storyboard;
                        if (this.Array_Storyboard[0] != null)
                        {
                            this.Array_Storyboard[0].Begin();
                        }
                        break;
                    case EnumStyle.JCORSAIR_Marquee:
                        this.Animation.Visibility = Visibility.Visible;
                        this.Marquee.Fill = new SolidColorBrush(Color.FromArgb(num, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        this.Array_Storyboard[0] = base.TryFindResource(str + "s_" + style.ToString()) as Storyboard;
                        if (this.Array_Storyboard[0] != null)
                        {
                            this.Array_Storyboard[0].Begin();
                        }
                        break;
                    case EnumStyle.Lightning:
                        // Lightning ignores the input RGB and uses red, but keeps the computed
                        // alpha, so black input still makes it transparent; the Animation layer
                        // stays hidden here.
                        this.BasicStyle.Fill = new SolidColorBrush(Color.FromArgb(num, 255, 0, 0));
                        // The key gets a "_0" suffix, giving "Animations_Lightning_0".
                        this.Array_Storyboard[0] = base.TryFindResource(str + "s_" + style.ToString() + "_0") as Storyboard;
                        if (this.Array_Storyboard[0] != null)
                        {
                            this.Array_Storyboard[0].Begin();
                        }
                        break;
                    case EnumStyle.Energy:
                        this.Animation.Visibility = Visibility.Visible;
                        this.Energy.Fill = new SolidColorBrush(Color.FromArgb(num, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        this.Array_Storyboard[0] = base.TryFindResource(str + "s_" + style.ToString()) as Storyboard;
                        if (this.Array_Storyboard[0] != null)
                        {
                            this.Array_Storyboard[0].Begin();
                        }
                        break;
                    default:
                        // Any style not listed above is tried as a storyboard named "Animations_"
                        // plus its name; if no such resource exists, nothing starts but the layer
                        // is still shown.
                        this.Animation.Visibility = Visibility.Visible;
                        this.Array_Storyboard[0] = base.TryFindResource(str + "s_" + style.ToString()) as Storyboard;
                        if (this.Array_Storyboard[0] != null)
                        {
                            this.Array_Storyboard[0].Begin();
                        }
                        break;
                }
            }
        }
    }
}
