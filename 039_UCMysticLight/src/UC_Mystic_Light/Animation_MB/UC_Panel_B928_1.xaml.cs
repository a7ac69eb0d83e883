/*
 * Draws a one-shape preview for a lighting effect chosen by index through SetStyleEffect. Names
 * starting with "Animations" start a storyboard on the Animation layer. The others are applied as
 * a Style to the shape All, with its Tag switched around the change. The storyboard from the
 * previous call is stopped first, so storyboard effects do not overlap.
 */
using System;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace UC_Mystic_Light.Animation_MB
{
    /// <summary>
    /// UC_Panel_B928_1.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class UC_Panel_B928_1 : UserControl
    {
        private Storyboard[] Array_Storyboard = new Storyboard[1];
        private int SleepTime = 10;
        private Style StyleResource = null;
        /// <summary>
        /// Keys for storyboard or Style resources, indexed by In_StyleIndex from 0 to 7; indexes 3
        /// and 7 both give "Animations_Rainbow" and so behave the same.
        /// </summary>
        private string[] ItemStylesName = {
            //Panel
            "Animation_Off",							//0
            "Animation_NoAnimation",					//1
            "Animation_Breathing",						//2
	        "Animations_Rainbow",                       //3
	        "Animation_MusicColor",			            //4
	        "Animation_Flashing",				        //5
	        "Animations_Random",                        //6
	        "Animations_Rainbow"                        //7
        };

        public UC_Panel_B928_1()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Set Style Effect
        /// </summary>
        /// <param name="In_AllArea">Set All Area</param>
        /// <param name="In_Area">Area Number</param>
        /// <param name="In_StyleIndex">Effect Index</param>
        /// <param name="In_ColorValue">Set Color Value</param>
        public void SetStyleEffect(bool In_AllArea, int In_Area, int In_StyleIndex, byte[] In_ColorValue)
        {
            for (int i = 0; i < Array_Storyboard.Length; i++)
            {
                if (Array_Storyboard[i] != null) Array_Storyboard[i].Stop();
            }

            // Fills are fully opaque, except pure black {0, 0, 0}, which gets alpha 0 and so
            // becomes fully transparent.
            byte alpha = 0xFF;
            if (In_ColorValue[0] == 0 && In_ColorValue[1] == 0 && In_ColorValue[2] == 0)
            {
                alpha = 0x00;
            }

            this.Animation.Visibility = Visibility.Hidden;

            if (this.ItemStylesName[In_StyleIndex].IndexOf("Animations") == 0)
            {
                Thread.Sleep(SleepTime);
                this.Animation.Visibility = Visibility.Visible;
                Array_Storyboard[0] = this.TryFindResource(this.ItemStylesName[In_StyleIndex]) as Storyboard;
                if (Array_Storyboard[0] != null)
                {
                    Array_Storyboard[0].Begin();
                }
            }
            else
            {
                StyleResource = this.TryFindResource(this.ItemStylesName[In_StyleIndex]) as Style;

                // The Tag goes to "Stop" even when no Style was found, and in that case it stays
                // "Stop" and the old style remains.
                All.Tag = "Stop";

                Thread.Sleep(SleepTime);

                // Breathing always uses red, MusicColor keeps the fill left by an earlier call,
                // and the other effects use In_ColorValue. Every fill takes its alpha from the
                // input color.
                if (this.ItemStylesName[In_StyleIndex] == "Animation_Breathing")
                {
                    All.Fill = new SolidColorBrush(Color.FromArgb(alpha, 255, 0, 0));
                }
                else if (this.ItemStylesName[In_StyleIndex] == "Animation_MusicColor")
                {
                    //Do nothing
                }
                else
                {
                    All.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                }

                if (StyleResource != null)
                {
                    All.Style = StyleResource;
                    All.Tag = "Start";
                }
            }
        }
    }
}
