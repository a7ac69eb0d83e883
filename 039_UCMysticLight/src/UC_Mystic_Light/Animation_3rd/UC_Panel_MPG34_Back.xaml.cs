/*
 * Switches the back-panel preview between one static shape, All, and one Animation layer. There is
 * no device check here. Static styles put a colour and a XAML Style on All, and every other style
 * shows the Animation layer and starts a storyboard keyed "Animations_" plus the enum name. As in
 * the sibling panel, the one-slot storyboard array is stopped at the start of each call.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace UC_Mystic_Light.Animation_3rd
{
    /// <summary>
    /// UC_Panel_MPG34_Back.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class UC_Panel_MPG34_Back : UserControl
    {
        /// <summary>
        /// One slot for the storyboard from the latest call; the next call stops it before
        /// replacing it.
        /// </summary>
        Storyboard[] Array_Storyboard = new Storyboard[1];
        private int SleepTime = 10;
        private Style StyleResource;

        public UC_Panel_MPG34_Back()
        {
            InitializeComponent();
        }

        public void SetStyleEffect(String MainDevice, EnumStyle style, byte[] In_ColorValue, bool bRainbowMode = false)
        {
            byte ALPHA;
            String ResourceKey;
            // Stops the earlier storyboard, so switching to a static style leaves no animation
            // running behind All.
            for (int iTemp = 0; iTemp < Array_Storyboard.Length; iTemp++)
            {
                if (Array_Storyboard[iTemp] != null)
                {
                    Array_Storyboard[iTemp].Stop();
                }
            }
            // Same rule as the sibling panel: RGB {0,0,0} gives alpha 0, so the shape becomes
            // fully transparent.
            ALPHA = 0XFF;
            if ((In_ColorValue[0] == 0) && (In_ColorValue[1] == 0) && (In_ColorValue[2] == 0))
            {
                ALPHA = 0x00;
            }
            // Reset to the static shape tagged "Stop"; the animated cases below swap the
            // visibility back.
            Animation.Visibility = System.Windows.Visibility.Hidden;
            All.Visibility = System.Windows.Visibility.Visible;
            All.Tag = "Stop";
            System.Threading.Thread.Sleep(SleepTime);
            ResourceKey = "Animation";
            switch (style)
            {
                // Key "Animation_" plus the name, e.g. "Animation_Flashing". Without that
                // resource, All keeps its previous Style but still takes the new colour.
                case EnumStyle.NoAnimation:
                case EnumStyle.Off:
                case EnumStyle.Breathing:
                case EnumStyle.Flashing:
                case EnumStyle.Doubleflashing:
                    StyleResource = TryFindResource(ResourceKey + "_" + style.ToString()) as Style;
                    All.Fill = new SolidColorBrush(Color.FromArgb(ALPHA, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    if (StyleResource != null)
                    {
                        All.Style = StyleResource;
                        All.Tag = "Start";
                    }
                    break;
                // The only animated case that uses the colour: the Meteor shape is filled before
                // "Animations_Meteor" begins.
                case EnumStyle.Meteor:
                    Animation.Visibility = System.Windows.Visibility.Visible;
                    All.Visibility = System.Windows.Visibility.Hidden;
                    Meteor.Fill = new SolidColorBrush(Color.FromArgb(ALPHA, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Array_Storyboard[0] = TryFindResource(ResourceKey + "s_" + style.ToString()) as Storyboard;
                    if (Array_Storyboard[0] != null)
                    {
                        Array_Storyboard[0].Begin();
                    }
                    break;
                // Every other style, including the music ones, shows Animation and hides All. If
                // no storyboard matches, the layer is shown with nothing started.
                default:
                    Animation.Visibility = System.Windows.Visibility.Visible;
                    All.Visibility = System.Windows.Visibility.Hidden;
                    Array_Storyboard[0] = TryFindResource(ResourceKey + "s_" + style.ToString()) as Storyboard;
                    if (Array_Storyboard[0] != null)
                    {
                        Array_Storyboard[0].Begin();
                    }
                    break;
            }
        }
    }
}
