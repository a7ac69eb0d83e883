/*
 * Switches the lighting preview drawn on this panel to a chosen effect. Each call first stops the
 * storyboard started by the previous call, hides the Animation layer and marks path_for_Andy as
 * "Stop". Then, for the one device identifier handled, it either applies a Style to path_for_Andy
 * or starts a Storyboard on the Animation layer. Both kinds of resource are looked up by names
 * built from the effect name, so the XAML keys must match exactly.
 */
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace UC_Mystic_Light.Animation_3rd
{
    public partial class UC_Panel_MAG271R_Back : UserControl
    {
        public UC_Panel_MAG271R_Back()
        {
            InitializeComponent();
        }

        #region "Property and Variable"
        private Style StyleResource;
        /// <summary>
        /// One slot holding the storyboard started by the last call, so that the next call can stop
        /// it before starting another.
        /// </summary>
        readonly Storyboard[] Array_Storyboard = new Storyboard[1];
        /// <summary>
        /// Milliseconds the calling thread is blocked by Thread.Sleep, between marking the path
        /// "Stop" and applying the new effect.
        /// </summary>
        readonly int SleepTime = 10;
        #endregion

        #region "Remote-control interface"
        /// <summary>
        /// In_ColorValue is read at indexes 0 to 2, so it needs at least three entries. A shorter
        /// array throws, and so does null.
        /// </summary>
        public void SetStyleEffect(string MainDevice, EnumStyle style, byte[] In_ColorValue)
        {
            for (int i = 0; i < Array_Storyboard.Length; i++)
            {
                if (Array_Storyboard[i] != null)
                {
                    Array_Storyboard[i].Stop();
                }
            }

            byte color_For_Alpha = 0xFF;
            // Only pure black hides the colour. For example, (0,0,0) gives alpha 0, a transparent
            // brush, while (0,0,1) keeps alpha 0xFF.
            if ((In_ColorValue[0] == 0) & (In_ColorValue[1] == 0) & (In_ColorValue[2] == 0))
            {
                color_For_Alpha = 0;
            }

            // Every call starts with this layer hidden. Only the storyboard cases that need it
            // make it visible again.
            Animation.Visibility = Visibility.Hidden;

            // "Start" is set again only when a style resource is found. A missing style leaves the
            // Tag at "Stop".
            path_for_Andy.Tag = "Stop";
            Thread.Sleep(SleepTime);
            string StyleName = "Animation";
            // Only this identifier has a case. Any other value leaves the panel stopped and
            // hidden, with no new effect applied.
            switch (MainDevice)
            {
                case "VID_1462&PID_3FA4":
                    switch (style)
                    {
                        case EnumStyle.Off:
                        case EnumStyle.NoAnimation:
                        case EnumStyle.Breathing:
                        case EnumStyle.Flashing:
                        case EnumStyle.Doubleflashing:
                            // The key is built from the enum name. For example, Breathing looks up
                            // "Animation_Breathing". Fill is set even when the style is missing,
                            // so the path then keeps its old Style with the new colour.
                            StyleResource = TryFindResource(StyleName + "_" + style.ToString()) as Style;
                            path_for_Andy.Fill = new SolidColorBrush(Color.FromArgb(color_For_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            if (StyleResource != null)
                            {
                                path_for_Andy.Style = StyleResource;
                                path_for_Andy.Tag = "Start";
                            }

                            break;

                        case EnumStyle.MusicPOP:
                        case EnumStyle.MusicRAP:
                        case EnumStyle.MusicPlay:
                            // The three music effects share "Animation_MusicPOP" and do not change
                            // Fill, so the path keeps its previous colour.
                            StyleResource = TryFindResource(StyleName + "_" + "MusicPOP") as Style;
                            if (StyleResource != null)
                            {
                                path_for_Andy.Style = StyleResource;
                                path_for_Andy.Tag = "Start";
                            }

                            break;

                        case EnumStyle.MusicJAZZ:
                        case EnumStyle.MusicMovie:
                            // JAZZ and Movie share the "Animation_Music" style, and unlike the POP
                            // group they also take the input colour.
                            StyleResource = TryFindResource(StyleName + "_" + "Music") as Style;
                            path_for_Andy.Fill = new SolidColorBrush(Color.FromArgb(color_For_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            if (StyleResource != null)
                            {
                                path_for_Andy.Style = StyleResource;
                                path_for_Andy.Tag = "Start";
                            }

                            break;

                        case EnumStyle.Default:
                        case EnumStyle.Rainbow:
                            Animation.Visibility = Visibility.Visible;
                            // Uses a fixed key and ignores the input colour.
                            Array_Storyboard[0] = TryFindResource("Animations_ColorRing") as Storyboard;
                            if (Array_Storyboard[0] != null)
                            {
                                // If the resource is missing, the slot holds null and the next
                                // call has nothing to stop.
                                Array_Storyboard[0].Begin();
                            }

                            break;

                        case EnumStyle.Meteor:
                            Animation.Visibility = Visibility.Visible;
                            Meteor.Fill = new SolidColorBrush(Color.FromArgb(color_For_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            // "s_" makes storyboard keys start with "Animations_", for example
                            // "Animations_Meteor", while style keys start with "Animation_".
                            Array_Storyboard[0] = TryFindResource(StyleName + "s_" + style.ToString()) as Storyboard;
                            if (Array_Storyboard[0] != null)
                            {
                                Array_Storyboard[0].Begin();
                            }

                            break;

                        case EnumStyle.Stack:
                            Animation.Visibility = Visibility.Visible;
                            Stack.Fill = new SolidColorBrush(Color.FromArgb(color_For_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Array_Storyboard[0] = TryFindResource(StyleName + "s_" + style.ToString()) as Storyboard;
                            if (Array_Storyboard[0] != null)
                            {
                                Array_Storyboard[0].Begin();
                            }

                            break;

                        case EnumStyle.JCORSAIR_Marquee:
                            Animation.Visibility = Visibility.Visible;
                            Marquee.Fill = new SolidColorBrush(Color.FromArgb(color_For_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Array_Storyboard[0] = TryFindResource(StyleName + "s_" + style.ToString()) as Storyboard;
                            if (Array_Storyboard[0] != null)
                            {
                                Array_Storyboard[0].Begin();
                            }

                            break;

                        case EnumStyle.Lightning:
                            // Red is fixed here, and only the alpha follows the input. The key
                            // becomes "Animations_Lightning_0". Unlike the other storyboard cases,
                            // this one leaves the Animation layer hidden.
                            path_for_Andy.Fill = new SolidColorBrush(Color.FromArgb(color_For_Alpha, 0xFF, 0x00, 0x00));
                            Array_Storyboard[0] = TryFindResource(StyleName + "s_" + style.ToString() + "_" + "0") as Storyboard;
                            if (Array_Storyboard[0] != null)
                            {
                                Array_Storyboard[0].Begin();
                            }

                            break;

                        case EnumStyle.Energy:
                            Animation.Visibility = Visibility.Visible;
                            // The colour goes on Energy_Andy, the shape this storyboard animates,
                            // not on path_for_Andy.
                            Energy_Andy.Fill = new SolidColorBrush(Color.FromArgb(color_For_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Array_Storyboard[0] = TryFindResource(StyleName + "s_" + style.ToString()) as Storyboard;
                            if (Array_Storyboard[0] != null)
                            {
                                Array_Storyboard[0].Begin();
                            }

                            break;

                        // Any other effect is shown by a storyboard named "Animations_" plus its
                        // enum name, with no colour applied.
                        default:
                            Animation.Visibility = Visibility.Visible;
                            Array_Storyboard[0] = TryFindResource(StyleName + "s_" + style.ToString()) as Storyboard;
                            if (Array_Storyboard[0] != null)
                            {
                                Array_Storyboard[0].Begin();
                            }

                            break;
                    }

                    break;
            }
        }
        #endregion
    }
}
