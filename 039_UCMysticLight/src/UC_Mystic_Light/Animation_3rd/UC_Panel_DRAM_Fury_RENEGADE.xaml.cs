/*
 * Drives the lighting preview for one DRAM panel. SetStyleEffect stops the storyboard started by
 * the previous call and hides every effect element. It then shows one element and either applies a
 * named Style to it or begins a named Storyboard from the control's resources, chosen by the
 * EnumStyle value. The colour comes from the first three bytes of In_ColorValue. The single
 * storyboard slot is the only state carried from one call to the next.
 */
using CommonAPI;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;

namespace UC_Mystic_Light.Animation_3rd
{
    /// <summary>
    /// Interaction logic for UC_Panel_DRAM_Fury_RENEGADE.xaml
    /// </summary>
    public partial class UC_Panel_DRAM_Fury_RENEGADE : System.Windows.Controls.UserControl
    {

        private Style StyleResource;
        /// <summary>
        /// One slot holding the storyboard begun by the last call, so the next call can stop it; a
        /// failed lookup overwrites it with null.
        /// </summary>
        private Storyboard[] Array_Storyboard = new Storyboard[1];
        private int SleepTime = 10;

        public UC_Panel_DRAM_Fury_RENEGADE()
        {
            InitializeComponent();
        }
        public void SetStyleEffect(string MainDevice, EnumStyle style, Byte[] In_ColorValue)
        {
            // Stop the previous storyboard first, so two animations never run at once on this
            // panel.
            for (int i = 0; i < Array_Storyboard.Length; i++)
            {
                if (Array_Storyboard[i] != null)
                {
                    Array_Storyboard[i].Stop();
                }
            }

            // Alpha for the effect brushes: black input {0,0,0} gives alpha 0, a transparent
            // brush, while any non-zero channel, such as {0,0,1}, keeps alpha 255. In_ColorValue
            // needs at least three entries or the indexing throws.
            Byte Backlight = 255;
            if (In_ColorValue[0] == 0x00 && In_ColorValue[1] == 0x00 && In_ColorValue[2] == 0x00)
                Backlight = 0x00;

            // Hide every element so that only the one picked by the switch below is visible
            // afterwards.
            Running_default.Visibility = Visibility.Hidden;
            Running_one.Visibility = Visibility.Hidden;
            Running_five.Visibility = Visibility.Hidden;

            Breath_default.Visibility = Visibility.Hidden;
            Breath_one.Visibility = Visibility.Hidden;
            Breath_five.Visibility = Visibility.Hidden;

            Rainbow_default.Visibility = Visibility.Hidden;

            Meteor_default.Visibility = Visibility.Hidden;
            Meteor_one.Visibility = Visibility.Hidden;

            Blink_default.Visibility = Visibility.Hidden;
            Blink_one.Visibility = Visibility.Hidden;
            Blink_five.Visibility = Visibility.Hidden;

            Static_default.Visibility = Visibility.Hidden;
            Static_one.Visibility = Visibility.Hidden;
            Static_five.Visibility = Visibility.Hidden;

            DoubleBlink_default.Visibility = Visibility.Hidden;
            DoubleBlink_one.Visibility = Visibility.Hidden;
            DoubleBlink_five.Visibility = Visibility.Hidden;

            ColorCycle_default.Visibility = Visibility.Hidden;

            // Reset on every call; it becomes Start again only when a static Style is found below.
            Static_one.Tag = "Stop";

            System.Threading.Thread.Sleep(SleepTime);

            string prefix = "Animation";

            // Keys come from the enum name: Styles use Animation_ plus the name (Breathing gives
            // Animation_Breathing), and storyboards use Animations_ plus the name (Meteor gives
            // Animations_Meteor).
            switch (style)
            {
                // These five styles share one element and differ only by the Style applied; if the
                // lookup fails, the colour is still set, but the element keeps its previous Style
                // and its Tag stays Stop.
                case EnumStyle.Off:
                case EnumStyle.NoAnimation:
                case EnumStyle.Breathing:
                case EnumStyle.Flashing:
                case EnumStyle.Doubleflashing:
                    Static_one.Visibility = Visibility.Visible;
                    StyleResource = this.TryFindResource(prefix + "_" + style.ToString()) as Style;
                    Static_one.Fill = new SolidColorBrush (System.Windows.Media.Color.FromArgb(Backlight, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    if (StyleResource != null)
                    {
                        Static_one.Style = StyleResource;
                        Static_one.Tag = "Start";
                    }
                    break;
                // Meteor and Marquee colour their own element before the storyboard begins;
                // nothing starts if the key does not resolve.
                case EnumStyle.Meteor:
                    Meteor_one.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(Backlight, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Meteor_one.Visibility = Visibility.Visible;
                    Array_Storyboard[0] = this.TryFindResource(prefix + "s_" + style.ToString()) as Storyboard;
                    if (Array_Storyboard[0] != null)
                    {
                        Array_Storyboard[0].Begin();
                    }

                    break;
                case EnumStyle.Marquee:
                    Running_one.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(Backlight, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Running_one.Visibility = Visibility.Visible;
                    Array_Storyboard[0] = this.TryFindResource(prefix + "s_" + style.ToString()) as Storyboard;
                    if (Array_Storyboard[0] != null)
                    {
                        Array_Storyboard[0].Begin();
                    }
                    break;

                case EnumStyle.ColorShift:
                    ColorCycle_default.Visibility = Visibility.Visible;
                    Array_Storyboard[0] = this.TryFindResource(prefix + "s_" + style.ToString()) as Storyboard;
                    if (Array_Storyboard[0] != null)
                    {
                        Array_Storyboard[0].Begin();
                    }
                    break;

                // Any other style, like ColorShift above, ignores In_ColorValue, shows a fixed
                // element and tries the storyboard named after the style.
                default:
                    Rainbow_default.Visibility = Visibility.Visible;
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
