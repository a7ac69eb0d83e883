/*
 * Drives a preview panel's lighting effect from an effect style and an RGB colour. Each
 * SetStyleEffect call stops the storyboard kept from the previous call, hides the Animation
 * element and tags All as stopped. Then, for one main-device id only, it either applies a named
 * Style to All or looks up and begins a storyboard.
 */
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using CS_CommonAPI;
using UC_Mystic_Light.Animation;

namespace UC_Mystic_Light.Animation_3rd
{
    public partial class UC_Panel_NXG25_Back : UserControl
    {
        #region Data
        /// <summary>
        /// Only index 0 is ever used; it keeps the running storyboard so the next call can stop it.
        /// </summary>
        private Storyboard[] Array_Storyboard = new Storyboard[1];

        private Style StyleResource;

        /// <summary>
        /// Milliseconds the calling thread blocks after All is tagged "Stop", before the new effect
        /// is applied.
        /// </summary>
        private int SleepTime = 10;
        #endregion

        #region Public UC Method
        public UC_Panel_NXG25_Back()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// In_ColorValue is read as red, green and blue at indexes 0 to 2, so it needs at least
        /// three bytes or the colour check throws IndexOutOfRangeException. Any other MainDevice
        /// value leaves the panel stopped and hidden.
        /// </summary>
        public void SetStyleEffect(string MainDevice, EnumStyle style, byte[] In_ColorValue)
        {
            for (int i = 0; i < Array_Storyboard.Length; i++)
            {
                if (Array_Storyboard[i] != null)
                    Array_Storyboard[i].Stop();
            }

            // Pure black switches the fill to fully transparent: {0,0,0} gives alpha 0, while
            // {10,0,0} keeps alpha 255.
            byte newAlpha = 255;

            if (In_ColorValue[0] == 0 && In_ColorValue[1] == 0 && In_ColorValue[2] == 0)
                newAlpha = 0;


            // Only the storyboard cases below, other than Lightning, make Animation visible again.
            Animation.Visibility = Visibility.Hidden;

            // Becomes "Start" only when a Style is found and applied below.
            All.Tag = "Stop";
            Thread.Sleep(SleepTime);

            string StyleName = "Animation";


            if (MainDevice == "VID_1462&PID_3FA4")
            {


                switch (style)
                {
                    case EnumStyle.Off:
                    case EnumStyle.NoAnimation:
                    case EnumStyle.Breathing:
                    case EnumStyle.Flashing:
                    case EnumStyle.Doubleflashing:
                        // Style keys are built as "Animation_" plus the enum name, so Breathing
                        // looks up "Animation_Breathing". The fill is set even when no such style
                        // exists.
                        StyleResource = TryFindResource(StyleName + "_" + style) as Style;

                        All.Fill = new SolidColorBrush(Color.FromArgb(newAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        if (StyleResource == null) break;

                        All.Style = StyleResource;
                        All.Tag = "Start";
                        break;

                    case EnumStyle.MusicPOP:
                    case EnumStyle.MusicRAP:
                    case EnumStyle.MusicPlay:
                        // All three music styles share the "Animation_MusicPOP" style and leave
                        // All's current fill unchanged.
                        StyleResource = TryFindResource(StyleName + "_" + "MusicPOP") as Style;
                        if (StyleResource == null) break;

                        All.Style = StyleResource;
                        All.Tag = "Start";
                        break;
                    case EnumStyle.MusicJAZZ:
                    case EnumStyle.MusicMovie:
                        // JAZZ and Movie share the "Animation_Music" style but, unlike the POP
                        // group, recolour All first.
                        StyleResource = TryFindResource(StyleName + "_" + "Music") as Style;

                        All.Fill = new SolidColorBrush(Color.FromArgb(newAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        if (StyleResource == null) break;

                        All.Style = StyleResource;
                        All.Tag = "Start";
                        break;


                    case EnumStyle.Default:
                    case EnumStyle.Rainbow:
                        Animation.Visibility = Visibility.Visible;

                        // Default and Rainbow ignore the colour and play the shared
                        // "Animations_ColorRing" storyboard.
                        Array_Storyboard[0] = TryFindResource("Animations_ColorRing") as Storyboard;
                        if (Array_Storyboard[0] == null) break;

                        Array_Storyboard[0].Begin();
                        break;

                    case EnumStyle.Meteor:
                        Animation.Visibility = Visibility.Visible;

                        Meteor.Fill = new SolidColorBrush(Color.FromArgb(newAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        // Storyboard keys add an "s", so Meteor looks up "Animations_Meteor".
                        Array_Storyboard[0] = TryFindResource(StyleName + "s_" + style.ToString()) as Storyboard;
                        if (Array_Storyboard[0] == null) break;
                        Array_Storyboard[0].Begin(); break;

                    case EnumStyle.Stack:
                        Animation.Visibility = Visibility.Visible;

                        Stack.Fill = new SolidColorBrush(Color.FromArgb(newAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Array_Storyboard[0] = TryFindResource(StyleName + "s_" + style.ToString()) as Storyboard;
                        if (Array_Storyboard[0] == null) break;
                        Array_Storyboard[0].Begin(); break;

                    case EnumStyle.JCORSAIR_Marquee:
                        Animation.Visibility = Visibility.Visible;

                        Marquee.Fill = new SolidColorBrush(Color.FromArgb(newAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Array_Storyboard[0] = TryFindResource(StyleName + "s_" + style.ToString()) as Storyboard;
                        if (Array_Storyboard[0] == null) break;
                        Array_Storyboard[0].Begin(); break;

                    case EnumStyle.Lightning:
                        // Lightning resolves "Animations_Lightning_0" and uses a fixed red fill
                        // instead of In_ColorValue, though black input still makes it transparent.
                        All.Fill = new SolidColorBrush(Color.FromArgb(newAlpha, 255, 0, 0));
                        Array_Storyboard[0] = TryFindResource(StyleName + "s_" + style.ToString() + "_0") as Storyboard;
                        if (Array_Storyboard[0] == null) break;
                        Array_Storyboard[0].Begin();
                        break;


                    case EnumStyle.Energy:
                        Animation.Visibility = Visibility.Visible;

                        Energy.Fill = new SolidColorBrush(Color.FromArgb(newAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Array_Storyboard[0] = TryFindResource(StyleName + "s_" + style.ToString()) as Storyboard;
                        if (Array_Storyboard[0] == null) break;
                        Array_Storyboard[0].Begin(); break;

                    default:
                        Animation.Visibility = Visibility.Visible;

                        // Any other style, such as one with no case of its own, tries
                        // "Animations_" plus its name and does nothing if that storyboard is
                        // missing.
                        Array_Storyboard[0] = TryFindResource(StyleName + "s_" + style.ToString()) as Storyboard;
                        if (Array_Storyboard[0] != null)
                            Array_Storyboard[0].Begin();
                        break;
                }
            }
        }
        #endregion
    }
}
