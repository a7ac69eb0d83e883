/*
 * Draws a panel preview whose look follows a lighting effect chosen by index through
 * SetStyleEffect. The index picks a resource name from ItemStylesName. Names starting with
 * "Animations" recolor shapes on the Animation layer and start a storyboard of the same name. The
 * other names are applied as a Style to A_Path1, A_Path2 and A_Path4. Each call first stops the
 * storyboard kept from the previous call, so only the latest storyboard effect keeps running.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using System.Threading;

namespace UC_Mystic_Light.Animation_MB
{
    /// <summary>
    /// Interaction logic for UC_Panel_B926_B460.xaml.
    /// </summary>
    public partial class UC_Panel_B926_B460 : UserControl
    {
        /// <summary>
        /// Holds storyboards started by SetStyleEffect so that the next call can stop them; only
        /// slot 0 is ever filled, and null slots are skipped when stopping.
        /// </summary>
        private Storyboard[] Array_Storyboard = new Storyboard[3];
        private bool Animations = false;
        /// <summary>
        /// Pause in milliseconds taken by Thread.Sleep before a new storyboard or style is applied;
        /// it blocks the calling thread for that long.
        /// </summary>
        private int SleepTime = 10;
        /// <summary>
        /// Last Style found by SetStyleEffect; it is null when the name has no Style resource, and
        /// then the paths keep their current style.
        /// </summary>
        private Style StyleResource = null;
        /// <summary>
        /// Resource keys indexed by the effect index given to SetStyleEffect, so the index must be
        /// 0 to 14 or the lookup throws. The same name serves as the key of either a Storyboard or
        /// a Style resource, and the "Animations" prefix, as opposed to "Animation_", decides which
        /// kind is sought.
        /// </summary>
        private string[] ItemStylesName = {
            //Panel
            "Animation_Off",							//0
            "Animations_Default",						//1
            "Animations_Rainbow",                       //2
            "Animations_JCORSAIR_RainbowWave",			//3
            "Animations_JCORSAIR_Clock",				//4
	        "Animations_Random",				        //5
	        "Animation_NoAnimation",                    //6
	        "Animation_Breathing",                      //7
            "Animations_Lightning",                     //8
	        "Animations_JCORSAIR_Visor",                //9
	        "Animation_Flashing",                       //10
	        "Animations_RainbowFlashing",               //11
	        "Animations_Marquee",                       //12
	        "Animations_Meteor",                        //13
	        "Animation_Music"                           //14
        };

        public UC_Panel_B926_B460()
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

            // Shapes are drawn with alpha 0xCC, about 80 percent opaque. Pure black {0, 0, 0}
            // becomes alpha 0, so an all-zero color shows as fully transparent rather than black,
            // while any non-zero channel, as in {10, 0, 0}, keeps 0xCC. In_ColorValue must hold at
            // least three bytes.
            byte alpha = 0xCC;
            if (In_ColorValue[0] == 0 && In_ColorValue[1] == 0 && In_ColorValue[2] == 0)
            {
                alpha = 0x00;
            }

            // The storyboard layer is hidden first and shown again only in the storyboard branch,
            // so Style effects leave it hidden.
            this.Animation.Visibility = Visibility.Hidden;

            // IndexOf equal to 0 tests for the prefix. Index 12, "Animations_Marquee", takes this
            // branch, while index 7, "Animation_Breathing", has "_" right after "Animation" and
            // goes to the Style branch.
            if (this.ItemStylesName[In_StyleIndex].IndexOf("Animations") == 0)
            {
                Thread.Sleep(SleepTime);
                switch (this.ItemStylesName[In_StyleIndex])
                {
                    case "Animations_Marquee":
                        this.V_Marquee1.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        this.V_Marquee2.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        this.V_Marquee3.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        break;
                    case "Animations_Meteor":
                        this.V_WaterDrop1.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        this.V_WaterDrop2.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        this.V_WaterDrop3.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        break;
                    case "Animations_Lightning":
                        // Lightning uses fixed red instead of In_ColorValue, but its alpha still
                        // comes from the input, so a black input makes it transparent.
                        this.V_Lightning1.Fill = new SolidColorBrush(Color.FromArgb(alpha, 255, 0, 0));
                        this.V_Lightning2.Fill = new SolidColorBrush(Color.FromArgb(alpha, 255, 0, 0));
                        this.V_Lightning3.Fill = new SolidColorBrush(Color.FromArgb(alpha, 255, 0, 0));
                        break;
                    // Random paints all twelve shapes red, each with the same input-derived alpha.
                    case "Animations_Random":
                        this.V_Marquee1.Fill = new SolidColorBrush(Color.FromArgb(alpha, 255, 0, 0));
                        this.V_Marquee2.Fill = new SolidColorBrush(Color.FromArgb(alpha, 255, 0, 0));
                        this.V_Marquee3.Fill = new SolidColorBrush(Color.FromArgb(alpha, 255, 0, 0));
                        this.V_WaterDrop1.Fill = new SolidColorBrush(Color.FromArgb(alpha, 255, 0, 0));
                        this.V_WaterDrop2.Fill = new SolidColorBrush(Color.FromArgb(alpha, 255, 0, 0));
                        this.V_WaterDrop3.Fill = new SolidColorBrush(Color.FromArgb(alpha, 255, 0, 0));
                        this.V_Lightning1.Fill = new SolidColorBrush(Color.FromArgb(alpha, 255, 0, 0));
                        this.V_Lightning2.Fill = new SolidColorBrush(Color.FromArgb(alpha, 255, 0, 0));
                        this.V_Lightning3.Fill = new SolidColorBrush(Color.FromArgb(alpha, 255, 0, 0));
                        this.V_Flashing_Breathing1.Fill = new SolidColorBrush(Color.FromArgb(alpha, 255, 0, 0));
                        this.V_Flashing_Breathing2.Fill = new SolidColorBrush(Color.FromArgb(alpha, 255, 0, 0));
                        this.V_Flashing_Breathing3.Fill = new SolidColorBrush(Color.FromArgb(alpha, 255, 0, 0));
                        break;
                }
                this.Animation.Visibility = Visibility.Visible;
                // The storyboard is looked up under the effect's own name. TryFindResource gives
                // null for a missing key, and the as cast gives null for a resource that is not a
                // storyboard. In either case nothing starts, but the layer is still visible.
                Array_Storyboard[0] = this.TryFindResource(this.ItemStylesName[In_StyleIndex]) as Storyboard;
                if (Array_Storyboard[0] != null)
                {
                    Array_Storyboard[0].Begin();
                }
            }
            else
            {
                // No storyboard is started in this branch, so after the stop loop only the path
                // styles can animate.
                StyleResource = this.TryFindResource(this.ItemStylesName[In_StyleIndex]) as Style;
                // For these two effects, In_AllArea chooses between one color for every path and a
                // separate color per area.
                if (this.ItemStylesName[In_StyleIndex] == "Animation_NoAnimation" || this.ItemStylesName[In_StyleIndex] == "Animation_Breathing")
                {
                    if (In_AllArea == true)
                    {
                        A_Path1.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        A_Path2.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        A_Path4.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    }
                    else
                    {
                        // Per-area colors come from the three entries of
                        // MainData.main_window.Array_B926MultiColorValue, mapped in order to
                        // A_Path1, A_Path2 and A_Path4. The alpha is still derived from
                        // In_ColorValue, so a black input makes every area transparent.
                        A_Path1.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.main_window.Array_B926MultiColorValue[0][0], MainData.main_window.Array_B926MultiColorValue[0][1], MainData.main_window.Array_B926MultiColorValue[0][2]));
                        A_Path2.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.main_window.Array_B926MultiColorValue[1][0], MainData.main_window.Array_B926MultiColorValue[1][1], MainData.main_window.Array_B926MultiColorValue[1][2]));
                        A_Path4.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.main_window.Array_B926MultiColorValue[2][0], MainData.main_window.Array_B926MultiColorValue[2][1], MainData.main_window.Array_B926MultiColorValue[2][2]));
                    }
                }
                else
                {
                    A_Path1.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    A_Path2.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    A_Path4.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                }

                // When no Style is found, the fills are already updated, but the styles and tags
                // stay as they were.
                if (StyleResource != null)
                {

                    // Tags are set to "Stop" before the new style is assigned and to "Start" after
                    // it, with a pause in between, so the Tag value changes once the style is in
                    // place.
                    A_Path1.Tag = "Stop";
                    A_Path2.Tag = "Stop";
                    A_Path4.Tag = "Stop";

                    Thread.Sleep(SleepTime);
                    A_Path1.Style = StyleResource;
                    A_Path2.Style = StyleResource;
                    A_Path4.Style = StyleResource;

                    A_Path1.Tag = "Start";
                    A_Path2.Tag = "Start";
                    A_Path4.Tag = "Start";
                }
            }
        }
    }
}
