/*
 * Drives the lighting preview for a DRAM panel, with a shape named Path for the static styles and
 * a container named Animation for the animated ones. SetStyleEffect stops the storyboard kept from
 * the previous call and hides the container. It then either applies a Style to Path, or colours
 * one of the Stack, Meteor or Marquee shapes, shows the container and begins the matching
 * Storyboard. The single storyboard slot is the only state kept between calls.
 */
using CommonAPI;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using System.Windows.Shapes;

namespace UC_Mystic_Light.Animation_3rd
{
    /// <summary>
    /// Interaction logic for UC_Panel_DRAM_PATRIOT.xaml
    /// </summary>
    public partial class UC_Panel_DRAM_PATRIOT : System.Windows.Controls.UserControl
    {
        private Style StyleResource;
        /// <summary>
        /// Single slot for the running storyboard; it is replaced on each animated call and set to
        /// null when the lookup fails.
        /// </summary>
        private Storyboard[] Array_Storyboard = new Storyboard[1];
        /// <summary>
        /// Pause in milliseconds, taken on the calling thread after everything is stopped and
        /// hidden and before the new effect is applied.
        /// </summary>
        private int SleepTime = 10;

        public UC_Panel_DRAM_PATRIOT()
        {
            InitializeComponent();
        }
        public void SetStyleEffect(string MainDevice, EnumStyle style, Byte[] In_ColorValue)
        {

            for (int i = 0; i < Array_Storyboard.Length; i++)
            {
                if (Array_Storyboard[i] != null)
                {
                    Array_Storyboard[i].Stop();
                }
            }

            // Black input {0,0,0} yields alpha 0, while any other colour keeps the full alpha of
            // 255. In_ColorValue must hold at least three bytes.
            Byte Backlight = 255;
            if (In_ColorValue[0] == 0x00 && In_ColorValue[1] == 0x00 && In_ColorValue[2] == 0x00)
                Backlight = 0x00;

            // Static styles leave the container hidden; only the animated branches make it visible
            // again.
            Animation.Visibility = Visibility.Hidden;
            Path.Tag = "Stop";

            System.Threading.Thread.Sleep(SleepTime);

            string prefix = "Animation";

            switch (style)
            {
                case EnumStyle.Off:
                case EnumStyle.NoAnimation:
                case EnumStyle.Breathing:
                case EnumStyle.Flashing:
                case EnumStyle.Doubleflashing:
                    // The key is Animation_ plus the enum name, such as Animation_Flashing; if no
                    // such Style exists, Path keeps its old Style and its Tag stays Stop.
                    StyleResource = this.TryFindResource(prefix + "_" + style.ToString()) as Style;
                    Path.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(Backlight, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    if (StyleResource != null)
                    {
                        Path.Style = StyleResource;
                        Path.Tag = "Start";
                    }
                    break;
                // Stack, Meteor and Marquee each colour their own shape first, then begin the
                // storyboard keyed Animations_ plus the name, such as Animations_Stack.
                case EnumStyle.Stack:
                    Stack.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(Backlight, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Animation.Visibility = Visibility.Visible;
                    Array_Storyboard[0] = this.TryFindResource(prefix + "s_" + style.ToString()) as Storyboard;
                    if (Array_Storyboard[0] != null)
                    {
                        Array_Storyboard[0].Begin();
                    }

                    break;

                case EnumStyle.Meteor:
                    Meteor.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(Backlight, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Animation.Visibility = Visibility.Visible;
                    Array_Storyboard[0] = this.TryFindResource(prefix + "s_" + style.ToString()) as Storyboard;
                    if (Array_Storyboard[0] != null)
                    {
                        Array_Storyboard[0].Begin();
                    }

                    break;
                case EnumStyle.Marquee:
                    Marquee.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(Backlight, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Animation.Visibility = Visibility.Visible;
                    Array_Storyboard[0] = this.TryFindResource(prefix + "s_" + style.ToString()) as Storyboard;
                    if (Array_Storyboard[0] != null)
                    {
                        Array_Storyboard[0].Begin();
                    }
                    break;

                // The remaining styles show the container and begin their named storyboard without
                // applying In_ColorValue; nothing starts if the key is missing.
                default:
                    Animation.Visibility = Visibility.Visible;
                    Array_Storyboard[0] = this.TryFindResource(prefix + "s_" + style.ToString()) as Storyboard;
                    if (Array_Storyboard[0] != null)
                    {
                        Array_Storyboard[0].Begin();
                    }
                    break;

            }
        }
    }
}
