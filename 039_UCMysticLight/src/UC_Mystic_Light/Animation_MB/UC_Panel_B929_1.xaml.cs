/*
 * Applies a chosen lighting effect to a single shape, Path, by giving it a Style resource looked
 * up by name. No storyboard is involved. Each call recolors Path, swaps its Style and moves its
 * Tag from "Stop" to "Start" after a short pause.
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
    /// UC_Panel_B929_1.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class UC_Panel_B929_1 : UserControl
    {
        private int SleepTime = 10;
        private Style StyleResource = null;
        /// <summary>
        /// Style keys indexed by In_StyleIndex, which must be 0 to 8.
        /// </summary>
        private string[] ItemStylesName = {
            //Panel
            "Animation_Off",							//0
            "Animations_Default",						//1
            "Animation_NoAnimation",					//2
            "Animation_Breathing",						//3
	        "Animation_Rainbow",                        //4
	        "Animation_MusicColor",			            //5
	        "Animation_Flashing",				        //6
	        "Animation_Doubleflashing",			        //7
	        "Animation_Random"                       	//8
        };

        public UC_Panel_B929_1()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Set Style Effect Default
        /// </summary>
        /// <param name="In_AllArea">Set All Area</param>
        /// <param name="In_Area">Area Number</param>
        /// <param name="In_StyleIndex">Effect Index</param>
        /// <param name="In_ColorValue">Set Color Value</param>
        public void SetStyleEffect(bool In_AllArea, int In_Area, int In_StyleIndex, byte[] In_ColorValue)
        {
            // Looked up before the Default check below, which may replace it.
            StyleResource = this.TryFindResource(this.ItemStylesName[In_StyleIndex]) as Style;
            byte alpha = 0xFF;
            if (In_ColorValue[0] == 0 && In_ColorValue[1] == 0 && In_ColorValue[2] == 0)
            {
                alpha = 0x00;
            }

            Path.Tag = "Stop";

            Thread.Sleep(SleepTime);

            // Index 1 has no Style of its own and reuses "Animation_NoAnimation" with a white
            // fill. Its alpha still follows In_ColorValue, so a black input gives a transparent
            // shape.
            if (this.ItemStylesName[In_StyleIndex].Equals("Animations_Default"))
            {
                StyleResource = this.TryFindResource("Animation_NoAnimation") as Style;
                Path.Fill = new SolidColorBrush(Color.FromArgb(alpha, 255, 255, 255));
            }
            else
            {
                Path.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

            }

            // If no Style is found, the fill still changes, but the Tag stays "Stop" and the old
            // style remains.
            if (StyleResource != null)
            {
                Path.Style = StyleResource;
                Path.Tag = "Start";
            }
        }
    }
}
