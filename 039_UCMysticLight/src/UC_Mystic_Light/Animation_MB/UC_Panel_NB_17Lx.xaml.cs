/*
 * Drives the lighting preview for another single-zone notebook model. SetStyleEffect returns at
 * once for any area above 0 and derives a fill alpha from the caller's RGB. Storyboard names color
 * seven paths, path_color1 to path_color7, stop the previous storyboard and start the new one.
 * Other names, for area 0 only, stop that zone's storyboard and restyle one path with the caller's
 * color. The Animation element is collapsed at the start of every call past the early return and
 * shown again only on the storyboard route.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Threading;

namespace UC_Mystic_Light.Animation_MB
{
    public partial class UC_Panel_NB_17Lx : UserControl
    {
        Style StyleResource;
        /// <summary>
        /// Holds the single zone's running storyboard; index 0 is the only one the code can reach.
        /// </summary>
        Storyboard[] Array_Storyboard = new Storyboard[1];
        int SleepTime = 10;
        /// <summary>
        /// Lookup table for In_StyleIndex, valid from 0 to 4. Names with the "Animations" prefix
        /// are Storyboard resources; the rest are Style resources.
        /// </summary>
        string[] ItemStylesName = {
                "Animation_Off",
                "Animation_NoAnimation",
                "Animation_Breathing",
                "Animations_BreathingCycle",
                "Animations_ColorShift"
                };
        public UC_Panel_NB_17Lx()
        {
            InitializeComponent();
        }

        public void SetStyleEffect(bool In_AllArea, int In_Area, int In_StyleIndex, Byte[] In_ColorValue)
        {
            // Areas above 0 do not exist on this panel, so the call changes nothing.
            if (In_Area > 0)
            {
                return;
            }

            // A black request hides the fills: {0,0,0} gives alpha 0, and any nonzero channel, for
            // example {10,0,0}, gives 255. This alpha also applies to the seven storyboard paths.
            var alpha = (byte)255;
            if (In_ColorValue[0] == 0 && In_ColorValue[1] == 0 && In_ColorValue[2] == 0)
            {
                alpha = (byte)0;
            }

            //重置部分的特效，跟別的規則不一樣，所以另外設定
            Animation.Visibility = Visibility.Collapsed;
            if (ItemStylesName[In_StyleIndex].IndexOf("Animations") == 0)
            {
                Thread.Sleep(SleepTime);

                // Each of path_color1 to path_color7 takes the matching row 0 to 6 of the main
                // window's shared Array_MultiColorValue. That array must already hold seven RGB
                // rows when this runs, and the caller's own RGB is not used here.
                if (ItemStylesName[In_StyleIndex] == "Animations_BreathingCycle")
                {
                    path_color1.Fill = new SolidColorBrush(
                        Color.FromArgb(alpha,
                        (MainData.main_window as MainWindow).Array_MultiColorValue[0][0],
                        (MainData.main_window as MainWindow).Array_MultiColorValue[0][1],
                        (MainData.main_window as MainWindow).Array_MultiColorValue[0][2]));
                    path_color2.Fill = new SolidColorBrush(
                        Color.FromArgb(alpha,
                        (MainData.main_window as MainWindow).Array_MultiColorValue[1][0],
                        (MainData.main_window as MainWindow).Array_MultiColorValue[1][1],
                        (MainData.main_window as MainWindow).Array_MultiColorValue[1][2]));
                    path_color3.Fill = new SolidColorBrush(
                        Color.FromArgb(alpha,
                        (MainData.main_window as MainWindow).Array_MultiColorValue[2][0],
                        (MainData.main_window as MainWindow).Array_MultiColorValue[2][1],
                        (MainData.main_window as MainWindow).Array_MultiColorValue[2][2]));
                    path_color4.Fill = new SolidColorBrush(
                        Color.FromArgb(alpha,
                        (MainData.main_window as MainWindow).Array_MultiColorValue[3][0],
                        (MainData.main_window as MainWindow).Array_MultiColorValue[3][1],
                        (MainData.main_window as MainWindow).Array_MultiColorValue[3][2]));
                    path_color5.Fill = new SolidColorBrush(
                        Color.FromArgb(alpha,
                        (MainData.main_window as MainWindow).Array_MultiColorValue[4][0],
                        (MainData.main_window as MainWindow).Array_MultiColorValue[4][1],
                        (MainData.main_window as MainWindow).Array_MultiColorValue[4][2]));
                    path_color6.Fill = new SolidColorBrush(
                        Color.FromArgb(alpha,
                        (MainData.main_window as MainWindow).Array_MultiColorValue[5][0],
                        (MainData.main_window as MainWindow).Array_MultiColorValue[5][1],
                        (MainData.main_window as MainWindow).Array_MultiColorValue[5][2]));
                    path_color7.Fill = new SolidColorBrush(
                        Color.FromArgb(alpha,
                        (MainData.main_window as MainWindow).Array_MultiColorValue[6][0],
                        (MainData.main_window as MainWindow).Array_MultiColorValue[6][1],
                        (MainData.main_window as MainWindow).Array_MultiColorValue[6][2]));
                }
                else if (ItemStylesName[In_StyleIndex] == "Animations_ColorShift")
                {

                    // A fixed spectrum from red through orange, yellow, green, blue and violet to
                    // magenta, the same for every call.
                    path_color1.Fill = new SolidColorBrush(Color.FromArgb(alpha, (byte)255, (byte)0, (byte)0));
                    path_color2.Fill = new SolidColorBrush(Color.FromArgb(alpha, (byte)255, (byte)80, (byte)0));
                    path_color3.Fill = new SolidColorBrush(Color.FromArgb(alpha, (byte)255, (byte)255, (byte)0));
                    path_color4.Fill = new SolidColorBrush(Color.FromArgb(alpha, (byte)0, (byte)255, (byte)0));
                    path_color5.Fill = new SolidColorBrush(Color.FromArgb(alpha, (byte)0, (byte)0, (byte)255));
                    path_color6.Fill = new SolidColorBrush(Color.FromArgb(alpha, (byte)150, (byte)0, (byte)255));
                    path_color7.Fill = new SolidColorBrush(Color.FromArgb(alpha, (byte)255, (byte)0, (byte)255));
                }

                // The previous storyboard is stopped after the paths are recolored, followed by a
                // second pause of SleepTime milliseconds before the element reappears.
                for (int i = 0; i < Array_Storyboard.Length; i++)
                {
                    if (Array_Storyboard[i] != null)
                    {
                        Array_Storyboard[i].Stop();
                    }
                }
                Thread.Sleep(SleepTime);

                Animation.Visibility = Visibility.Visible;

                // The storyboard is found by the table name; if it is missing, slot 0 is left null
                // and the Animation element is visible with nothing running.
                Array_Storyboard[0] = this.TryFindResource(ItemStylesName[In_StyleIndex]) as Storyboard;
                if (Array_Storyboard[0] != null)
                {
                    Array_Storyboard[0].Begin();
                }
            }
            else
            {
                StyleResource = this.TryFindResource(ItemStylesName[In_StyleIndex]) as Style;

                // Only area 0 gets here, since larger values returned early; negative values skip
                // the stop, recolor and restyle.
                if (In_Area > -1)
                {
                    //先停止當前區域特效動態
                    if (Array_Storyboard[In_Area] != null)
                    {
                        // Ends any storyboard still running from an earlier "Animations" choice
                        // before the path is restyled.
                        Array_Storyboard[In_Area].Stop();
                    }

                    // Both NoAnimation and Breathing take the caller's RGB with the alpha above;
                    // Off leaves the fill as it was.
                    if (ItemStylesName[In_StyleIndex] == "Animation_NoAnimation")
                    {
                        path_for_Andy.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    }
                    else if (ItemStylesName[In_StyleIndex] == "Animation_Breathing")
                    {
                        path_for_Andy.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    }

                    // The new style is set between the Tag values "Stop" and "Start", separated by
                    // a pause. Without a style resource, the path keeps its old style and Tag.
                    if (StyleResource != null)
                    {
                        path_for_Andy.Tag = "Stop";
                        Thread.Sleep(SleepTime);
                        path_for_Andy.Style = StyleResource;
                        path_for_Andy.Tag = "Start";
                    }
                }
            }
        }
    }
}
