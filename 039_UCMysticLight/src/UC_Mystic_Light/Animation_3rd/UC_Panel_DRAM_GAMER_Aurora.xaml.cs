/*
 * Drives the lighting preview for a DRAM panel using two elements. A shape named Path takes a
 * colour and a named Style for the five static styles. For every other style, a container named
 * Animation is shown and a named Storyboard begins. Each call to SetStyleEffect first stops the
 * storyboard kept from the last call and hides the container.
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
    /// Interaction logic for UC_Panel_DRAM_GAMER_Aurora.xaml
    /// </summary>
    public partial class UC_Panel_DRAM_GAMER_Aurora : System.Windows.Controls.UserControl
    {

        private Style StyleResource;
        /// <summary>
        /// Holds the storyboard begun by the last call so the next call can stop it.
        /// </summary>
        private Storyboard[] Array_Storyboard = new Storyboard[1];
        private int SleepTime = 10;

        public UC_Panel_DRAM_GAMER_Aurora()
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

            // Alpha is 0 only when all three colour bytes are 0, so black input renders as a
            // transparent brush.
            Byte Backlight = 255;
            if (In_ColorValue[0] == 0x00 && In_ColorValue[1] == 0x00 && In_ColorValue[2] == 0x00)
                Backlight = 0x00;

            Animation.Visibility = Visibility.Hidden;
            // The Tag returns to Start only when the Style lookup below succeeds.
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
                    StyleResource = this.TryFindResource(prefix + "_" + style.ToString()) as Style;
                    Path.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(Backlight, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    if (StyleResource != null)
                    {
                        Path.Style = StyleResource;
                        Path.Tag = "Start";
                    }
                    break;


                // All other styles show the container and begin the storyboard keyed Animations_
                // plus the style name; In_ColorValue is not applied here.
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
