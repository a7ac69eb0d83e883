/*
 * Shows a preview of a lighting effect on a WPF user control, using a Style or Storyboard taken
 * from the control's resources and chosen by effect style and an RGB color. SetStyleEffect first
 * stops the storyboard an earlier call started, hides the Animation element and marks
 * path_for_Velnefen as stopped. Then, only for one matching device ID string, it either applies a
 * Style to path_for_Velnefen or begins a Storyboard kept in Array_Storyboard. Lookups go through
 * TryFindResource, so a missing key leaves the element unstyled or the animation unstarted rather
 * than throwing. Between calls the control keeps the last Storyboard and the last Style it found.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Threading;

namespace UC_Mystic_Light.Animation_3rd
{
    /// <summary>
    /// UC_Panel_MAG271R_Back.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class UC_Panel_MAG271R_Back : UserControl
    {
        /// <summary>
        /// Holds the result of the latest Style lookup; each style case that looks one up
        /// overwrites it and reads it straight away.
        /// </summary>
        private Style StyleResource = null;
        /// <summary>
        /// Only slot 0 is used; it keeps the storyboard the last call began so the next call can
        /// stop it.
        /// </summary>
        private Storyboard[] Array_Storyboard = new Storyboard[1];
        /// <summary>
        /// Milliseconds the calling thread sleeps after the reset at the top of SetStyleEffect.
        /// </summary>
        private int SleepTime = 10;

        public UC_Panel_MAG271R_Back()
        {
            InitializeComponent();
        }

        /// <summary>
        /// In_ColorValue must hold at least three bytes, read as red, green and blue; fewer throws
        /// IndexOutOfRangeException at the black check and null throws NullReferenceException. Any
        /// MainDevice other than the one matched below leaves the control in the reset state.
        /// </summary>
        public void SetStyleEffect(string MainDevice, EnumStyle style, byte[] In_ColorValue)
        {
            // Stopping before any new Begin keeps the old animation from running alongside the new
            // one.
            for (int i = 0; i < Array_Storyboard.Length; i++)
            {
                if (Array_Storyboard[i] != null) Array_Storyboard[i].Stop();
            }
            // Pure black turns the light off: (0,0,0) gives alpha 0x00, so every brush built from
            // it is fully transparent, while (0xFF,0x00,0x00) gives opaque red, ARGB FF FF 00 00.
            byte ALPHA = 0xFF;
            if (In_ColorValue[0] == 0x00 && In_ColorValue[1] == 0x00 && In_ColorValue[2] == 0x00)
            {
                ALPHA = 0x00;
            }
            // The previous effect is reset here. path_for_Velnefen keeps its last Style, and its
            // Tag stays "Stop" unless a case below finds a style.
            Animation.Visibility = System.Windows.Visibility.Hidden;
            path_for_Velnefen.Tag = "Stop";
            Thread.Sleep(SleepTime);

            string SName = "Animation";

            if (MainDevice == "VID_1462&PID_3FA4")
            {
                switch (style)
                {
                    case EnumStyle.Off:
                    case EnumStyle.NoAnimation:
                    case EnumStyle.Breathing:
                    case EnumStyle.Flashing:
                    case EnumStyle.Doubleflashing:
                        // The key is built from the enum name, so Breathing looks up
                        // "Animation_Breathing"; Fill is set whether or not that style exists.
                        StyleResource = this.TryFindResource(SName + "_" + style.ToString()) as System.Windows.Style;
                        path_for_Velnefen.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(ALPHA, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        if (StyleResource != null)
                        {
                            path_for_Velnefen.Style = StyleResource;
                            path_for_Velnefen.Tag = "Start";
                        }
                        break;
                    case EnumStyle.MusicPOP:
                    case EnumStyle.MusicRAP:
                    case EnumStyle.MusicPlay:
                        // All three styles share "Animation_MusicPOP". Fill is not touched here,
                        // so it keeps whatever an earlier call set.
                        StyleResource = this.TryFindResource(SName + "_MusicPOP") as System.Windows.Style;
                        if (StyleResource != null)
                        {
                            path_for_Velnefen.Style = StyleResource;
                            path_for_Velnefen.Tag = "Start";
                        }
                        break;
                    case EnumStyle.MusicJAZZ:
                    case EnumStyle.MusicMovie:
                        // JAZZ and Movie share the "Animation_Music" style and do take the input
                        // color.
                        StyleResource = this.TryFindResource(SName + "_Music") as System.Windows.Style;
                        path_for_Velnefen.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(ALPHA, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        if (StyleResource != null)
                        {
                            path_for_Velnefen.Style = StyleResource;
                            path_for_Velnefen.Tag = "Start";
                        }
                        break;
                    case EnumStyle.Default:
                    case EnumStyle.Rainbow:
                        Animation.Visibility = System.Windows.Visibility.Visible;
                        // Default and Rainbow ignore the input color and always use the fixed key
                        // "Animations_ColorRing".
                        Array_Storyboard[0] = this.TryFindResource("Animations_ColorRing") as Storyboard;
                        if (Array_Storyboard[0] != null)
                        {
                            Array_Storyboard[0].Begin();
                        }
                        break;
                    case EnumStyle.Meteor:
                        Animation.Visibility = System.Windows.Visibility.Visible;
                        Meteor.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(ALPHA, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        // Storyboard keys use the "Animations_" prefix, so Meteor looks up
                        // "Animations_Meteor"; Stack, Marquee and Energy below follow the same
                        // pattern.
                        Array_Storyboard[0] = this.TryFindResource(SName + "s_" + style.ToString()) as Storyboard;
                        if (Array_Storyboard[0] != null)
                        {
                            Array_Storyboard[0].Begin();
                        }
                        break;                   
                    case EnumStyle.Stack:
                        Animation.Visibility = System.Windows.Visibility.Visible;
                        Stack.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(ALPHA, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Array_Storyboard[0] = this.TryFindResource(SName + "s_" + style.ToString()) as Storyboard;
                        if (Array_Storyboard[0] != null)
                        {
                            Array_Storyboard[0].Begin();
                        }
                        break;
                    case EnumStyle.JCORSAIR_Marquee:
                        Animation.Visibility = System.Windows.Visibility.Visible;
                        Marquee.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(ALPHA, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Array_Storyboard[0] = this.TryFindResource(SName + "s_" + style.ToString()) as Storyboard;
                        if (Array_Storyboard[0] != null)
                        {
                            Array_Storyboard[0].Begin();
                        }
                        break;
                    case EnumStyle.Lightning:                        
                        // Animation stays hidden here and the RGB is fixed red, but the alpha
                        // still comes from the input, so black input makes it transparent. The key
                        // gets a "_0" suffix: "Animations_Lightning_0".
                        path_for_Velnefen.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(ALPHA, 0xFF, 0x00, 0x00));
                        Array_Storyboard[0] = this.TryFindResource(SName + "s_" + style.ToString()+"_0") as Storyboard;
                        if (Array_Storyboard[0] != null)
                        {
                            Array_Storyboard[0].Begin();
                        }
                        break;
                    case EnumStyle.Energy:
                        Animation.Visibility = System.Windows.Visibility.Visible;
                        Energy_Velnefen.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(ALPHA, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Array_Storyboard[0] = this.TryFindResource(SName + "s_" + style.ToString()) as Storyboard;
                        if (Array_Storyboard[0] != null)
                        {
                            Array_Storyboard[0].Begin();
                        }
                        break;
                    default:
                        // Any other style shows Animation and tries "Animations_" plus its enum
                        // name; if no such storyboard exists, nothing starts.
                        Animation.Visibility = System.Windows.Visibility.Visible;
                        Array_Storyboard[0] = this.TryFindResource(SName + "s_" + style.ToString()) as Storyboard;
                        if (Array_Storyboard[0] != null)
                        {
                            Array_Storyboard[0].Begin();
                        }
                        break;
                }
                return;
            }
           
        }
    }
}
