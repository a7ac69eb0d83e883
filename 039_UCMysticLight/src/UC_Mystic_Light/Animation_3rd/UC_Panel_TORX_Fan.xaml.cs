/*
 * Shows a lighting effect on a fan panel by switching which drawn parts are visible and starting
 * either a storyboard or a style animation for the chosen effect. Each call to SetStyleEffect
 * first stops the storyboard started by the previous call, hides the groups and resets Path_all,
 * then turns on what the new effect needs. The stored storyboard is how the next call finds the
 * running animation to stop, so calls depend on each other.
 */
using sw = System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using UC_Mystic_Light;
using System.Threading;

namespace UC_Mystic_Light.Animation_3rd
{
    public partial class UC_Panel_TORX_Fan : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Has one slot, holding the storyboard started by the most recent SetStyleEffect so the
        /// next call can stop it.
        /// </summary>
        Storyboard[] Array_Storyboard = new Storyboard[1];


        /// <summary>
        /// Pause in milliseconds taken after hiding every part and before the new effect is
        /// applied.
        /// </summary>
        int SleepTime = 10;

        /// <summary>
        /// Last style looked up for Path_all in the default branch; null when no matching resource
        /// was found.
        /// </summary>
        sw.Style StyleResource;

        public UC_Panel_TORX_Fan()
        {
            this.InitializeComponent();
        }
      


        /// <summary>
        /// In_ColorValue must hold at least three bytes, read as red, green and blue.
        /// </summary>
        public void SetStyleEffect(string MainDevice, EnumStyle style, byte[] In_ColorValue)
        {
            for (int j = 0; j < Array_Storyboard.Length; j++)
            {
                if (Array_Storyboard[j] != null)
                {
                    Array_Storyboard[j].Stop();
                }
            }

            // Pure black (0,0,0) becomes fully transparent through alpha 0; any other colour is
            // fully opaque.
            byte A = 255;
            if (In_ColorValue[0] == 0 && In_ColorValue[1] == 0 && In_ColorValue[2] == 0)
            {
                A = 0;
            }

            // Tag is reset to "Stop" here and only set back to "Start" when a style is applied
            // below.
            Path_all.Tag = "Stop";
            group1.Visibility = System.Windows.Visibility.Hidden;
            group2.Visibility = System.Windows.Visibility.Hidden;
            group3.Visibility = System.Windows.Visibility.Hidden;
            group4.Visibility = System.Windows.Visibility.Hidden;
            this.Path10.Visibility = System.Windows.Visibility.Hidden;

            this.point.Visibility = System.Windows.Visibility.Hidden;

            // Blocks the calling thread for SleepTime before anything is shown again.
            Thread.Sleep(SleepTime);

            string prefix = "Animation";
            switch (style)
            {
                case EnumStyle.Default:
                case EnumStyle.Lightning:
                case EnumStyle.Dance:
                case EnumStyle.Extending:
                case EnumStyle.Laminating:
                case EnumStyle.ColorRing:
                case EnumStyle.Adagio:
                case EnumStyle.JCORSAIR_Visor:
                    group1.Visibility = System.Windows.Visibility.Visible;
                    group2.Visibility = System.Windows.Visibility.Visible;
                    group3.Visibility = System.Windows.Visibility.Visible;
                    group4.Visibility = System.Windows.Visibility.Visible;
                    this.Path10.Visibility = System.Windows.Visibility.Visible;
                    this.point.Visibility = System.Windows.Visibility.Visible;
                    // The key is "Animations_" plus the enum name; if no such resource exists, the
                    // parts stay visible but nothing animates.
                    Array_Storyboard[0] = this.TryFindResource(prefix + "s_" + style.ToString()) as Storyboard;
                    if (Array_Storyboard[0] != null)
                    {
                        Array_Storyboard[0].Begin();
                    }
                    break;
                case EnumStyle.Meteorshower:
                    group1.Visibility = System.Windows.Visibility.Visible;
                    group2.Visibility = System.Windows.Visibility.Visible;
                    group3.Visibility = System.Windows.Visibility.Visible;
                    group4.Visibility = System.Windows.Visibility.Visible;
                    this.Path10.Visibility = System.Windows.Visibility.Visible;
                    this.point.Visibility = System.Windows.Visibility.Visible;
                    // Meteorshower also paints eight paths with the chosen colour before its
                    // storyboard starts.
                    this.Path12.Fill = new SolidColorBrush(Color.FromArgb(A, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    this.Path13.Fill = new SolidColorBrush(Color.FromArgb(A, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    this.Path14.Fill = new SolidColorBrush(Color.FromArgb(A, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    this.Path15.Fill = new SolidColorBrush(Color.FromArgb(A, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    this.Path16.Fill = new SolidColorBrush(Color.FromArgb(A, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    this.Path17.Fill = new SolidColorBrush(Color.FromArgb(A, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    this.Path18.Fill = new SolidColorBrush(Color.FromArgb(A, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    this.Path19.Fill = new SolidColorBrush(Color.FromArgb(A, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Array_Storyboard[0] = this.TryFindResource(prefix + "s_" + style.ToString()) as Storyboard;

                    if (Array_Storyboard[0] != null)
                    {
                        Array_Storyboard[0].Begin();
                    }
                    break;

                default:
                    // Other styles look up a Style keyed "Animation_" plus the enum name, with a
                    // single underscore and no "s".
                    StyleResource = this.TryFindResource(prefix + "_" + style.ToString()) as sw.Style;
                    // The fill is set even when no style is found, so Path_all keeps this colour
                    // but its Tag stays "Stop".
                    Path_all.Fill = new SolidColorBrush(Color.FromArgb(A, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    if (StyleResource != null)
                    {
                        Path_all.Style = StyleResource;
                        Path_all.Tag = "Start";
                    }
                    break;
            }
        }
    }
}
