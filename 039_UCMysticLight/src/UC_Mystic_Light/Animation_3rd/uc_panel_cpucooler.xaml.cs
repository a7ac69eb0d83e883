/*
 * Previews a lighting effect on four cooler paths: Path_dragon, Path_side, Path_back1 and
 * Path_front1. SetStyleEffect stops the storyboard the previous call started, marks every path
 * "Stop" and hides the Animation layer. It then either starts a named storyboard for the
 * colour-cycling styles or applies one looked-up Style and the requested colour to all four paths
 * together. Unlike the back panel, it applies to every device and ignores MainDevice.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using System.Threading;

namespace UC_Mystic_Light.Animation_3rd
{
    /// <summary>
    /// UC_Panel_CPUCooler.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_CPUCooler : UserControl
    {
        /// <summary>
        /// Holds the storyboard started by the last call, so the next call can stop it before
        /// starting another.
        /// </summary>
        Storyboard[] Array_Storyboard = new Storyboard[1];
        Style StyleResource;

        int SleepTime = 10;

        public UC_Panel_CPUCooler()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// In_ColorValue needs at least three bytes, because they are read before the style is
        /// examined.
        /// </summary>
        public void SetStyleEffect(string MainDevice, EnumStyle style, byte[] In_ColorValue)
        {
            byte Opacity = 255;
            for (int i = 0; i < Array_Storyboard.Length; i++)
            {
                if (Array_Storyboard[i] != null)
                    Array_Storyboard[i].Stop();
            }

            // All-zero colour turns into alpha 0, so the paths become fully transparent rather
            // than black.
            if (In_ColorValue[0] == 0 && In_ColorValue[1] == 0 && In_ColorValue[2] == 0)
            {
                Opacity = 0;
            }

            // Every path is marked "Stop" up front. Only a style that is found switches them back
            // to "Start".
            Path_dragon.Tag = "Stop";
            Path_side.Tag = "Stop";
            Path_back1.Tag = "Stop";
            Path_front1.Tag = "Stop";

            Animation.Visibility = Visibility.Hidden;
            Thread.Sleep(SleepTime);

            #region 固定式的動態圖//
            string Groim_StrName = "Animation";

            switch (style)
            {
                // These four styles ignore the colour bytes and run a storyboard named after the
                // style, for example ColorShift looks up "Animations_ColorShift".
                case EnumStyle.Default:
                case EnumStyle.Rainbow:
                case EnumStyle.ColorShift:
                case EnumStyle.ColorRing:          
                    Animation.Visibility = Visibility.Visible;
                    Array_Storyboard[0] = TryFindResource(Groim_StrName + "s_" + style) as Storyboard;
                    if (Array_Storyboard[0] != null)
                    {
                        Array_Storyboard[0].Begin();
                    }
                    break;
                default:
                    // Every other style looks up a Style such as "Animation_Breathing" and fills
                    // each path with the same colour, even when no style is found.
                    StyleResource = TryFindResource(Groim_StrName + "_" + style) as Style;
                    Path_dragon.Fill = new SolidColorBrush(Color.FromArgb(Opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Path_side.Fill = new SolidColorBrush(Color.FromArgb(Opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Path_back1.Fill = new SolidColorBrush(Color.FromArgb(Opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Path_front1.Fill = new SolidColorBrush(Color.FromArgb(Opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    // One Style instance is shared by all four paths, so they change and animate
                    // together.
                    if (StyleResource != null)
                    {
                        Path_dragon.Style = StyleResource;
                        Path_side.Style = StyleResource;
                        Path_back1.Style = StyleResource;
                        Path_front1.Style = StyleResource;
                        Path_dragon.Tag = "Start";
                        Path_side.Tag = "Start";
                        Path_back1.Tag = "Start";
                        Path_front1.Tag = "Start";
                    }
                    break;
            }

            #endregion
        }
    }
}
