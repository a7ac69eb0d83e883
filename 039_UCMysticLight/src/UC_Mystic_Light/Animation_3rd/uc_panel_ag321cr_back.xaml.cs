/*
 * Previews a lighting effect on a back panel. SetStyleEffect first stops whatever storyboard the
 * previous call started and hides the Animation layer. Then, only for one exact device ID string,
 * it picks by style either a XAML Style to put on path_for_Andy or a named storyboard to run. The
 * colour is the first three bytes of In_ColorValue read as red, green and blue, and all-zero makes
 * it fully transparent. The single storyboard slot is the only state carried between calls, and it
 * lets each call clean up after the one before it.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using System.Collections;
using System.Threading;

namespace UC_Mystic_Light.Animation_3rd
{
    /// <summary>
    /// UC_Panel_AG321CR_Back.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_AG321CR_Back : UserControl
    {
        /// <summary>
        /// Holds the storyboard started by the last call, so the next call can stop it. Style-based
        /// cases leave the old entry here, and stopping it again is harmless.
        /// </summary>
        Storyboard[] Array_Storyboard = new Storyboard[1];
        /// <summary>
        /// Overwritten on every lookup of a style, and read only within the same call.
        /// </summary>
        Style StyleResource;

        /// <summary>
        /// Milliseconds the calling thread is paused after the old effect is stopped and hidden,
        /// before the new one is chosen.
        /// </summary>
        int SleepTime = 10;

        public UC_Panel_AG321CR_Back()
        {
            this.InitializeComponent();
            // Insert code required on object creation below this point.
        }

        /// <summary>
        /// In_ColorValue must hold at least three bytes. The black check below reads them for every
        /// style, so a shorter array throws IndexOutOfRangeException even for styles that ignore
        /// colour.
        /// </summary>
        public void SetStyleEffect(string MainDevice, EnumStyle style, byte[] In_ColorValue)
        {
            byte Opacity = 255;
            for (int i = 0; i < Array_Storyboard.Length; i++)
            {
                if (Array_Storyboard[i] != null)
                    Array_Storyboard[i].Stop();
            }

            // Black means "no light": {0,0,0} gives ARGB(0,0,0,0), which is transparent, while
            // {255,0,0} gives ARGB(255,255,0,0), which is opaque red.
            if (In_ColorValue[0] == 0 && In_ColorValue[1] == 0 && In_ColorValue[2] == 0)
            {
                Opacity = 0;
            }

            // Reset to the idle state. The branches below set Visible or "Start" again only for
            // what they turn on.
            Animation.Visibility = Visibility.Hidden;
            path_for_Andy.Tag = "Stop";

            // Blocks whichever thread calls this, the UI thread if it is called from the control,
            // for SleepTime ms.
            Thread.Sleep(SleepTime);

            #region 固定式的動態圖//
            string Groim_StrName = "Animation";
            // Any other MainDevice value leaves the panel stopped and hidden.
            if (MainDevice == "VID_1462&PID_3FA4")
            {
                switch (style)
                {
                    case EnumStyle.Off:
                    case EnumStyle.NoAnimation:
                    case EnumStyle.Breathing:
                    case EnumStyle.Flashing:
                    case EnumStyle.Doubleflashing:
                        // The resource key is built from the enum name, for example Breathing
                        // looks up "Animation_Breathing". The fill is set even when no style is
                        // found, but the Tag only becomes "Start" once a style is applied.
                        StyleResource = TryFindResource(Groim_StrName + "_" + style) as Style;
                        path_for_Andy.Fill = new SolidColorBrush(Color.FromArgb(Opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        if (StyleResource != null)
                        {
                            path_for_Andy.Style = StyleResource;
                            path_for_Andy.Tag = "Start";
                        }
                        break;
                    case EnumStyle.MusicPOP:
                    case EnumStyle.MusicRAP:
                    case EnumStyle.MusicPlay:
                        // All three music styles share the "Animation_MusicPOP" style and keep the
                        // previous fill, because no colour is applied here.
                        StyleResource = TryFindResource(Groim_StrName + "_" + EnumStyle.MusicPOP) as Style;
                        if (StyleResource != null)
                        {
                            path_for_Andy.Style = StyleResource;
                            path_for_Andy.Tag = "Start";
                        }
                        break;
                    case EnumStyle.MusicJAZZ:
                    case EnumStyle.MusicMovie:
                        // Jazz and Movie share one style, "Animation_Music", and unlike the POP
                        // group they take the requested colour.
                        StyleResource = TryFindResource(Groim_StrName + "_Music") as Style;
                        path_for_Andy.Fill = new SolidColorBrush(Color.FromArgb(Opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        if (StyleResource != null)
                        {
                            path_for_Andy.Style = StyleResource;  //Music
                            path_for_Andy.Tag = "Start";
                        }
                        break;
                    case EnumStyle.Default:
                    case EnumStyle.Rainbow:
                        Animation.Visibility = Visibility.Visible;
                        // Default and Rainbow run a fixed storyboard, "Animations_ColorRing", and
                        // ignore the colour bytes.
                        Array_Storyboard[0] = TryFindResource("Animations_ColorRing") as Storyboard;
                        if (Array_Storyboard[0] != null)
                        {
                            Array_Storyboard[0].Begin();
                        }
                        break;
                    case EnumStyle.Meteor:
                        Animation.Visibility = Visibility.Visible;
                        Meteor_1.Fill = new SolidColorBrush(Color.FromArgb(Opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Meteor_2.Fill = new SolidColorBrush(Color.FromArgb(Opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        // The storyboard key uses the "Animations_" prefix, here
                        // "Animations_Meteor". Both meteor shapes get the same colour first, so
                        // the storyboard animates the new fill.
                        Array_Storyboard[0] = TryFindResource(Groim_StrName + "s_" + style) as Storyboard;
                        if (Array_Storyboard[0] != null)
                        {
                            Array_Storyboard[0].Begin();
                        }
                        break;
                    case EnumStyle.Stack:
                        Animation.Visibility = Visibility.Visible;
                        Stack_1.Fill = new SolidColorBrush(Color.FromArgb(Opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Stack_2.Fill = new SolidColorBrush(Color.FromArgb(Opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Array_Storyboard[0] = TryFindResource(Groim_StrName + "s_" + style) as Storyboard;
                        if (Array_Storyboard[0] != null)
                        {
                            Array_Storyboard[0].Begin();
                        }
                        break;
                    case EnumStyle.JCORSAIR_Marquee:
                        Animation.Visibility = Visibility.Visible;
                        Marquee_1.Fill = new SolidColorBrush(Color.FromArgb(Opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Marquee_2.Fill = new SolidColorBrush(Color.FromArgb(Opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Array_Storyboard[0] = TryFindResource(Groim_StrName + "s_" + style) as Storyboard;
                        if (Array_Storyboard[0] != null)
                        {
                            Array_Storyboard[0].Begin();
                        }
                        break;
                    case EnumStyle.Lightning:
                        // Lightning ignores the requested RGB and uses pure red, with the alpha
                        // still taken from the black check.
                        path_for_Andy.Fill = new SolidColorBrush(Color.FromArgb(Opacity, 255, 0, 0));
                        // This key has an extra "_0" suffix, giving "Animations_Lightning_0". This
                        // branch does not make the Animation layer visible.
                        Array_Storyboard[0] = TryFindResource(Groim_StrName + "s_" + style + "_0") as Storyboard;
                        if (Array_Storyboard[0] != null)
                        {
                            Array_Storyboard[0].Begin();
                        }
                        break;
                    case EnumStyle.Energy:
                        Animation.Visibility = Visibility.Visible;
                        // Only the single energy shape is recoloured before its storyboard starts.
                        Energy_for_Andy.Fill = new SolidColorBrush(Color.FromArgb(Opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));      
                        Array_Storyboard[0] = TryFindResource(Groim_StrName + "s_" + style) as Storyboard;
                        if (Array_Storyboard[0] != null)
                        {
                            Array_Storyboard[0].Begin();
                        }
                        break;
                    default:
                        Animation.Visibility = Visibility.Visible;
                        // Any style not listed above needs a storyboard named "Animations_" plus
                        // the enum name. If none exists, the layer is shown but nothing is
                        // started.
                        Array_Storyboard[0] = TryFindResource(Groim_StrName + "s_" + style) as Storyboard;
                        if (Array_Storyboard[0] != null)
                        {
                            Array_Storyboard[0].Begin();
                        }
                        break;
                }
            }
            #endregion
        }
    }
}
