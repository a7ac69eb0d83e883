/*
 * Previews a lighting effect on one shape, Path, plus a Rainbow layer driven by a storyboard. Only
 * names starting with "Animations_Rainbow" run the storyboard. Every other effect goes through a
 * Style on Path, after which Rainbow is hidden and Path shown. The storyboard from the previous
 * call is stopped at the start of each call.
 */
using System;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace UC_Mystic_Light.Animation_MB
{
    public partial class UC_Panel_B929_2 : UserControl
    {
        private Storyboard[] Array_Storyboard = new Storyboard[1];
        private int SleepTime = 10;
        private Style StyleResource = null;
        /// <summary>
        /// Resource keys indexed by In_StyleIndex from 0 to 8; only index 4 matches the rainbow
        /// prefix.
        /// </summary>
        private string[] ItemStylesName = {
            //Panel
            "Animation_Off",							//0
            "Animations_Default",						//1
            "Animation_NoAnimation",					//2
            "Animation_Breathing",						//3
	        "Animations_Rainbow",                       //4
	        "Animation_MusicColor",			            //5
	        "Animation_Flashing",				        //6
	        "Animation_Doubleflashing",			        //7
	        "Animation_Random"                       	//8
        };
        
        public UC_Panel_B929_2()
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

            // Fills are fully opaque unless the input is pure black {0, 0, 0}, which gives alpha
            // 0.
            byte alpha = 0xFF;
            if (In_ColorValue[0] == 0 && In_ColorValue[1] == 0 && In_ColorValue[2] == 0)
            {
                alpha = 0x00;
            }

            // Path's Tag is set to "Stop" before branching, so in the rainbow branch it stays
            // "Stop" and Path keeps its previous style and fill.
            Path.Tag = "Stop";

            Rainbow.Visibility = Visibility.Hidden;

            // Index 1, "Animations_Default", starts with "Animations" but not with
            // "Animations_Rainbow", so it goes to the Style branch below.
            if (this.ItemStylesName[In_StyleIndex].IndexOf("Animations_Rainbow") == 0)
            {
                Thread.Sleep(SleepTime);
                Rainbow.Visibility = Visibility.Visible;
                // If the key has no Storyboard resource, Rainbow is shown but nothing runs.
                Array_Storyboard[0] = this.TryFindResource(this.ItemStylesName[In_StyleIndex]) as Storyboard;
                if (Array_Storyboard[0] != null)
                {
                    Array_Storyboard[0].Begin();
                }
            }
            else
            {
                StyleResource = this.TryFindResource(this.ItemStylesName[In_StyleIndex]) as Style;

                Path.Tag = "Stop";

                Thread.Sleep(SleepTime);

                // Default reuses the NoAnimation style with a white fill, whose alpha still
                // follows In_ColorValue.
                if (this.ItemStylesName[In_StyleIndex].Equals("Animations_Default"))
                {
                    StyleResource = this.TryFindResource("Animation_NoAnimation") as Style;
                    Path.Fill = new SolidColorBrush(Color.FromArgb(alpha, 255, 255, 255));

                    // Both cases make Path visible and hide Rainbow, so after any Style effect
                    // only Path shows.
                    Path.Visibility = Visibility.Visible;
                    Rainbow.Visibility = Visibility.Hidden;
                }
                else
                {
                    Path.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Path.Visibility = Visibility.Visible;
                    Rainbow.Visibility = Visibility.Hidden;
                }

                // Without a Style, the fill is updated but the Tag stays "Stop".
                if (StyleResource != null)
                {
                    Path.Style = StyleResource;
                    Path.Tag = "Start";
                }
            }
        }
    }
}
