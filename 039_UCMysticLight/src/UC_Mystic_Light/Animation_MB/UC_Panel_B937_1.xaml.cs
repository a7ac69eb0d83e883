/*
 * Shows a lighting effect on a panel preview, either by starting a named storyboard or by
 * restyling one path element. SetStyleEffect maps a style index through a fixed name table, stops
 * the storyboard it started last time, and collapses the Animation element. Names that begin with
 * "Animations" then show that element again and run a storyboard resource. Every other name looks
 * up a Style resource, recolors the path and applies the style.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Threading;

namespace UC_Mystic_Light.Animation_MB
{
    public partial class UC_Panel_B937_1 : UserControl
    {
        Style StyleResource;
        /// <summary>
        /// Keeps the storyboard started by the previous call so the next call can stop it. Only
        /// slot 0 is ever written.
        /// </summary>
        Storyboard[] Array_Storyboard = new Storyboard[1];
        /// <summary>
        /// Milliseconds the calling thread is blocked between hiding and reshowing or restyling
        /// elements.
        /// </summary>
        int SleepTime = 10;
        /// <summary>
        /// In_StyleIndex indexes this table directly, so it must be 0 to 7. Resources are looked up
        /// by these exact strings, including the plural "Animations" prefix on two entries.
        /// </summary>
        string[] ItemStylesName = {
                "Animation_Off",
                "Animation_Default",
                "Animation_NoAnimation",
                "Animation_Breathing",
                "Animations_Rainbow",
                "Animation_MusicColor",
                "Animation_Flashing",
                "Animations_Random"};
        public UC_Panel_B937_1()
        {
            InitializeComponent();
        }

        public void SetStyleEffect(bool In_AllArea, int In_Area, int In_StyleIndex, Byte[] In_ColorValue)
        {
            for (int i = 0; i < Array_Storyboard.Length; i++)
            {
                if (Array_Storyboard[i] != null)
                {
                    Array_Storyboard[i].Stop();
                }
            }

            // Pure black is treated as dark: {0,0,0} gives alpha 0 and a fully transparent fill,
            // while {0,0,1} keeps alpha 255. Only the style route uses this alpha.
            var alpha = (byte)255;
            if (In_ColorValue[0] == 0 && In_ColorValue[1] == 0 && In_ColorValue[2] == 0)
            {
                alpha = (byte)0;
            }

            //重置部分的特效，跟別的規則不一樣，所以另外設定
            Animation.Visibility = Visibility.Collapsed;
            // The test is true only for names that start with "Animations". For example,
            // "Animations_Rainbow" gives 0, while "Animation_Breathing" gives -1 and takes the
            // style route.
            if (ItemStylesName[In_StyleIndex].IndexOf("Animations") == 0)
            {
                Thread.Sleep(SleepTime);
                Animation.Visibility = Visibility.Visible;

                // If the resource is missing, slot 0 stays null. The next call then has nothing to
                // stop, and the Animation element stays visible with nothing running.
                Array_Storyboard[0] = this.TryFindResource(ItemStylesName[In_StyleIndex]) as Storyboard;
                if (Array_Storyboard[0] != null)
                {
                    Array_Storyboard[0].Begin();
                }
            }
            else
            {
                // The Tag becomes "Start" again only once a style is applied. If this lookup
                // returns null, the Tag stays "Stop" and the previous style remains.
                StyleResource = this.TryFindResource(ItemStylesName[In_StyleIndex]) as Style;
                path_for_Andy.Tag = "Stop";
                Thread.Sleep(SleepTime);

                // Breathing always uses red whatever In_ColorValue holds, and MusicColor leaves
                // the current fill untouched. Default uses white, and every other name, Off
                // included, uses the caller's RGB.
                if (ItemStylesName[In_StyleIndex] == "Animation_Breathing")
                {
                    path_for_Andy.Fill = new SolidColorBrush(Color.FromArgb(alpha, 255, 0, 0));
                }
                else if (ItemStylesName[In_StyleIndex] == "Animation_MusicColor")
                {
                }
                else if (ItemStylesName[In_StyleIndex] == "Animation_Default")
                {
                    path_for_Andy.Fill = new SolidColorBrush(Color.FromArgb(alpha, 255, 255, 255));
                    // Default swaps the style found for its own name for the NoAnimation style,
                    // which is applied over the white fill just set.
                    StyleResource = this.TryFindResource("Animation_NoAnimation") as Style;
                }
                else
                {
                    path_for_Andy.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                }

                if (StyleResource != null)
                {
                    path_for_Andy.Style = StyleResource;
                    path_for_Andy.Tag = "Start";
                }
            }
        }
    }
}
