/*
 * Drives the lighting preview for one notebook model with a single zone. SetStyleEffect ignores
 * any area above 0, derives a fill alpha from the caller's color and collapses the Animation
 * element. For names starting with "Animations", it fills seven segment paths and restarts a
 * storyboard. For area 0 on other names, it stops the zone's storyboard, recolors one path and
 * reapplies a looked-up style. A negative area on that route only collapses the Animation element.
 * Storyboard colors come either from the main window's shared Array_MultiColorValue or from a
 * fixed spectrum.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Threading;

namespace UC_Mystic_Light.Animation_MB
{
    public partial class UC_Panel_NB_1562 : UserControl
    {
        Style StyleResource;
        /// <summary>
        /// One slot for the single zone. In_Area is used as an index only after the early return
        /// has limited it to 0.
        /// </summary>
        Storyboard[] Array_Storyboard = new Storyboard[1];
        int SleepTime = 10;
        /// <summary>
        /// In_StyleIndex indexes this five-entry table directly. Its two "Animations" entries
        /// select storyboards; the other three select styles.
        /// </summary>
        string[] ItemStylesName = {
                "Animation_Off",
                "Animation_NoAnimation",
                "Animation_Breathing",
                "Animations_BreathingCycle",
                "Animations_ColorShift"
                };

        public UC_Panel_NB_1562()
        {
            InitializeComponent();
        }

        public void SetStyleEffect(bool In_AllArea, int In_Area, int In_StyleIndex, Byte[] In_ColorValue)
        {
            // Any area above 0 leaves the panel exactly as it was, including the Animation
            // element's visibility.
            if (In_Area > 0)
            {
                //1562沒有藍霧
                return;
            }

            // Alpha comes only from In_ColorValue, even when the segments use other colors.
            // Passing {0,0,0} with BreathingCycle makes all seven segments transparent whatever
            // Array_MultiColorValue holds.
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

                // BreathingCycle reads rows 0 to 6 of the main window's Array_MultiColorValue, one
                // RGB row per segment. That array therefore needs at least seven rows of three
                // bytes, and main_window must be a MainWindow for the casts to succeed.
                if (ItemStylesName[In_StyleIndex] == "Animations_BreathingCycle")
                {
                    p_1.Fill = new SolidColorBrush(Color.FromArgb(alpha, (MainData.main_window as MainWindow).Array_MultiColorValue[0][0], (MainData.main_window as MainWindow).Array_MultiColorValue[0][1], (MainData.main_window as MainWindow).Array_MultiColorValue[0][2]));
                    p_2.Fill = new SolidColorBrush(Color.FromArgb(alpha, (MainData.main_window as MainWindow).Array_MultiColorValue[1][0], (MainData.main_window as MainWindow).Array_MultiColorValue[1][1], (MainData.main_window as MainWindow).Array_MultiColorValue[1][2]));
                    p_3.Fill = new SolidColorBrush(Color.FromArgb(alpha, (MainData.main_window as MainWindow).Array_MultiColorValue[2][0], (MainData.main_window as MainWindow).Array_MultiColorValue[2][1], (MainData.main_window as MainWindow).Array_MultiColorValue[2][2]));
                    p_4.Fill = new SolidColorBrush(Color.FromArgb(alpha, (MainData.main_window as MainWindow).Array_MultiColorValue[3][0], (MainData.main_window as MainWindow).Array_MultiColorValue[3][1], (MainData.main_window as MainWindow).Array_MultiColorValue[3][2]));
                    p_5.Fill = new SolidColorBrush(Color.FromArgb(alpha, (MainData.main_window as MainWindow).Array_MultiColorValue[4][0], (MainData.main_window as MainWindow).Array_MultiColorValue[4][1], (MainData.main_window as MainWindow).Array_MultiColorValue[4][2]));
                    p_6.Fill = new SolidColorBrush(Color.FromArgb(alpha, (MainData.main_window as MainWindow).Array_MultiColorValue[5][0], (MainData.main_window as MainWindow).Array_MultiColorValue[5][1], (MainData.main_window as MainWindow).Array_MultiColorValue[5][2]));
                    p_7.Fill = new SolidColorBrush(Color.FromArgb(alpha, (MainData.main_window as MainWindow).Array_MultiColorValue[6][0], (MainData.main_window as MainWindow).Array_MultiColorValue[6][1], (MainData.main_window as MainWindow).Array_MultiColorValue[6][2]));

                }
                else if (ItemStylesName[In_StyleIndex] == "Animations_ColorShift")
                {

                    // ColorShift paints a fixed seven-step spectrum from red to magenta;
                    // In_ColorValue affects only the alpha.
                    p_1.Fill = new SolidColorBrush(Color.FromArgb(alpha, (byte)255, (byte)0, (byte)0));
                    p_2.Fill = new SolidColorBrush(Color.FromArgb(alpha, (byte)255, (byte)80, (byte)0));
                    p_3.Fill = new SolidColorBrush(Color.FromArgb(alpha, (byte)255, (byte)255, (byte)0));
                    p_4.Fill = new SolidColorBrush(Color.FromArgb(alpha, (byte)0, (byte)255, (byte)0));
                    p_5.Fill = new SolidColorBrush(Color.FromArgb(alpha, (byte)0, (byte)0, (byte)255));
                    p_6.Fill = new SolidColorBrush(Color.FromArgb(alpha, (byte)150, (byte)0, (byte)255));
                    p_7.Fill = new SolidColorBrush(Color.FromArgb(alpha, (byte)255, (byte)0, (byte)255));
                }

                // On this route the old storyboard is stopped only after the segments are
                // recolored. The thread then pauses again before the element is shown and the new
                // storyboard begins.
                for (int i = 0; i < Array_Storyboard.Length; i++)
                {
                    if (Array_Storyboard[i] != null)
                    {
                        Array_Storyboard[i].Stop();
                    }
                }
                Thread.Sleep(SleepTime);

                Animation.Visibility = Visibility.Visible;

                Array_Storyboard[0] = this.TryFindResource(ItemStylesName[In_StyleIndex]) as Storyboard;
                if (Array_Storyboard[0] != null)
                {
                    Array_Storyboard[0].Begin();
                }
            }
            else
            {
                StyleResource = this.TryFindResource(ItemStylesName[In_StyleIndex]) as Style;

                // Because of the early return, this holds only for area 0; negative areas skip the
                // recolor and restyle.
                if (In_Area > -1)
                {
                    //先停止當前區域特效動態
                    if (Array_Storyboard[In_Area] != null)
                    {
                        // Stopping here ends a BreathingCycle or ColorShift run; the Animation
                        // element was already collapsed above.
                        Array_Storyboard[In_Area].Stop();
                    }

                    // NoAnimation and Breathing both use the caller's color. Off keeps the current
                    // fill and changes only the style.
                    if (ItemStylesName[In_StyleIndex] == "Animation_NoAnimation")
                    {
                        path_for_Andy.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    }
                    else if (ItemStylesName[In_StyleIndex] == "Animation_Breathing")
                    {
                        path_for_Andy.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    }

                    // The Tag is set to "Stop", the thread sleeps, then the style is applied and
                    // the Tag set to "Start". If the lookup failed, neither Tag nor style changes.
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
