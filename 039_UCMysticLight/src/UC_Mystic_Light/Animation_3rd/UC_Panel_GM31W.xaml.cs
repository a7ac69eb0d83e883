/*
 * Drives a panel's lighting preview by choosing between a solid-colored shape and an animated
 * rainbow. Each SetStyleEffect call stops the storyboard left from the previous call and resets
 * visibility so that path_for_Andy is shown and Rainbow is hidden. Static styles recolor
 * path_for_Andy and apply a Style resource. Any other style swaps to Rainbow and starts a
 * Storyboard resource, which is kept in Array_Storyboard for the next call to stop.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using System.Collections.Generic;
using System.Threading;

namespace UC_Mystic_Light.Animation_3rd
{
    /// <summary>
    /// UC_Panel_GM31W.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_GM31W : UserControl
    {
        List<Ellipse> list_ell = new List<Ellipse>();


        public UC_Panel_GM31W()
        {
            InitializeComponent();
        }

        Style StyleResource;
        /// <summary>
        /// A single slot for the storyboard started in the default branch; it is stopped at the top
        /// of the next call.
        /// </summary>
        Storyboard[] Array_Storyboard = new Storyboard[1];
        int SleepTime = 10;

        public void SetStyleEffect(string MainDevice, EnumStyle style, byte[] In_ColorValue, bool bRainbowMode = false)
        {
            for (int i = 0; i < Array_Storyboard.Length; i++)
                if (Array_Storyboard[i] != null)
                    Array_Storyboard[i].Stop();

            byte byAlpha = 255;
            // Expects In_ColorValue[0..2] as red, green and blue. When all three are zero, alpha
            // becomes 0 and the shape turns transparent instead of opaque black.
            if (In_ColorValue[0] == 0 && In_ColorValue[1] == 0 && In_ColorValue[2] == 0)
                byAlpha = 0;
            Rainbow.Visibility = Visibility.Hidden;
            path_for_Andy.Visibility = Visibility.Visible;
            // Marks the shape as stopped; only a successful Style lookup below switches Tag to
            // "Start".
            path_for_Andy.Tag = "Stop";

            Thread.Sleep(SleepTime);

            string module_name = "Animation";
            switch (style)
            {
                case EnumStyle.Off:
                case EnumStyle.NoAnimation:
                case EnumStyle.Breath:
                    // Looks up "Animation_" plus the enum name, for example "Animation_Off". The
                    // color is applied whether or not the Style exists.
                    StyleResource = TryFindResource(module_name + "_" + style.ToString()) as Style;
                    path_for_Andy.Fill = new SolidColorBrush(Color.FromArgb(byAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    if (StyleResource != null)
                    {
                        path_for_Andy.Style = StyleResource;
                        path_for_Andy.Tag = "Start";
                        return;
                    }
                    break;
                case EnumStyle.Customize:
                    // Customize shares the static NoAnimation style and only changes the fill
                    // color.
                    StyleResource = TryFindResource(module_name + "_NoAnimation") as Style;
                    path_for_Andy.Fill = new SolidColorBrush(Color.FromArgb(byAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    if (StyleResource != null)
                    {
                        path_for_Andy.Style = StyleResource;
                        path_for_Andy.Tag = "Start";
                        return;
                    }
                    break;
                default:
                    Rainbow.Visibility = Visibility.Visible;
                    path_for_Andy.Visibility = Visibility.Hidden;

                    // This lookup uses the "Animations_" prefix. A missing Storyboard leaves
                    // Rainbow visible but still.
                    Array_Storyboard[0] = TryFindResource(module_name + "s_" + style.ToString()) as Storyboard;
                    if (Array_Storyboard[0] != null)
                        Array_Storyboard[0].Begin();

                    break;
            }
        }
    }
}
