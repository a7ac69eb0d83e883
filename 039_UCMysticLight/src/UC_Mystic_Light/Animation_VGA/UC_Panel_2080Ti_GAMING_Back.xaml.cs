/*
 * Shows the selected lighting effect on the back of a graphics card, with twenty selectable
 * entries. SetStyleEffect turns an index into a name from ItemStylesName. Names that start with
 * "Animations" recolour the shape for that effect and start a Storyboard. In rainbow mode, eight
 * of these effects use a Storyboard whose key ends in "_rainbow". The remaining names put a Style
 * on Path_all after setting its fill. The one Storyboard slot is stopped at the start of each call
 * that gets past the area check.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Resources;
using System.Windows.Media.Effects;
using System.Threading;


namespace UC_Mystic_Light.Animation_VGA
{
    public partial class UC_Panel_2080Ti_GAMING_Back : UserControl
    {


        /// <summary>
        /// Style from the last static-effect lookup; it is null if none was found.
        /// </summary>
        Style StyleResource;
        /// <summary>
        /// Holds at most one running Storyboard, which each later call stops before doing anything
        /// else.
        /// </summary>
        Storyboard[] Array_Storyboard = new Storyboard[1];
        /// <summary>
        /// Delay in milliseconds on the UI thread after Path_all.Tag is set to "Stop".
        /// </summary>
        int SleepTime = 10;


        /// <summary>
        /// Valid In_StyleIndex values are 0..19; any other index throws. Index 19 resolves to the
        /// same name as index 1. Entries 15 to 18 are singular "Animation_" names and use the Style
        /// path.
        /// </summary>
        string[] ItemStylesName = { "Animation_Off", 
                                    "Animations_Rainbow",
                                    "Animations_Magic",
                                    "Animations_Patrolling",
                                    "Animations_Flowing",
                                    "Animations_Lightning",
                                    "Animations_Marquee",
                                    "Animations_Meteor",
                                    "Animations_Stack",
                                    "Animations_Dance",
                                    "Animations_Rhythm",
                                    "Animations_Whirling",
                                    "Animations_Twisting",
                                    "Animations_FadeIn",
                                    "Animations_Crossing",
                                    "Animation_NoAnimation",    
                                    "Animation_Breathing",    
                                    "Animation_Flashing",      
                                    "Animation_Doubleflashing", 
                                    "Animations_Rainbow"        
                                  };


        public UC_Panel_2080Ti_GAMING_Back()
        {
            this.InitializeComponent();
        }
     
        public void SetStyleEffect(bool In_AllArea, int In_Area, int In_StyleIndex, byte[] In_ColorValue, bool bRainbowMode = false)
        {
            // Only area 0 or an all-area request goes on; any other area returns without stopping
            // the current Storyboard.
            if (!In_AllArea && In_Area != 0)
            {
                return;
            }

            // Stop Animation...
            for (int Index = 0; Index < Array_Storyboard.Length; Index++)
            {
                if (Array_Storyboard[Index] != null)
                {
                    Array_Storyboard[Index].Stop();
                }
            }


            byte Max = 0xFF;

            // An all-zero RGB becomes alpha 0, so "black" draws as transparent. For example,
            // {0,0,0} gives ARGB(0,0,0,0), but {8,0,0} gives ARGB(255,8,0,0).
            if (In_ColorValue[0] == 0x00 && In_ColorValue[1] == 0x00 && In_ColorValue[2] == 0x00)
            {
                Max = 0x00;
            }


            // The animation layer is visible only while a Storyboard effect is active. The static
            // branch never makes it visible again.
            Animation.Visibility = Visibility.Hidden;



			// For example, index 13 "Animations_FadeIn" returns 0 and lands here, while index 16
			// "Animation_Breathing" returns -1 and goes to the else branch.
			if (this.ItemStylesName[In_StyleIndex].IndexOf("Animations") == 0)
            {
                // The Storyboard path sets Tag to "Stop" and never back to "Start".
                this.Path_all.Tag = "Stop";
                Thread.Sleep(SleepTime);
                
                

                switch (this.ItemStylesName[In_StyleIndex])
                {
                    // Each case colours its own shape with the requested colour. Effects with no
                    // case, such as Rainbow, Magic, Flowing and Lightning, only start their
                    // Storyboard.
                    case "Animations_Patrolling":
                        this.Patrolling.Fill = new SolidColorBrush(Color.FromArgb(Max, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        break;
                    case "Animations_Marquee":
                        this.Marquee.Fill = new SolidColorBrush(Color.FromArgb(Max, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        break;
                    case "Animations_Meteor":
                        this.Meteor.Fill = new SolidColorBrush(Color.FromArgb(Max, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        break;
                    case "Animations_Stack":
                        this.Stack.Fill = new SolidColorBrush(Color.FromArgb(Max, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        break;
                    // The effect name "Animations_Dance" fills the shape named Dancing.
                    case "Animations_Dance":
                        this.Dancing.Fill = new SolidColorBrush(Color.FromArgb(Max, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        break;
                    case "Animations_Rhythm":
                        this.Rhythm.Fill = new SolidColorBrush(Color.FromArgb(Max, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        break;
                    case "Animations_Whirling":
                        this.Whirling.Fill = new SolidColorBrush(Color.FromArgb(Max, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        break;
                    case "Animations_Twisting":
                        this.Twisting.Fill = new SolidColorBrush(Color.FromArgb(Max, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        break;
                    // FadeIn takes only its alpha from In_ColorValue. Its two colours come from
                    // the first two rows of MainData.main_window.Array_MultiColorValue, each read
                    // as three bytes.
                    case "Animations_FadeIn":
                        {
                            this.FadeIn1.Fill = new SolidColorBrush(Color.FromArgb(Max, MainData.main_window.Array_MultiColorValue[0][0],
                                                                                               MainData.main_window.Array_MultiColorValue[0][1],
                                                                                               MainData.main_window.Array_MultiColorValue[0][2]));
                            this.FadeIn2.Fill = new SolidColorBrush(Color.FromArgb(Max, MainData.main_window.Array_MultiColorValue[1][0],
                                                                                               MainData.main_window.Array_MultiColorValue[1][1],
                                                                                               MainData.main_window.Array_MultiColorValue[1][2]));
                        }
                        break;
                    case "Animations_Crossing":
                        this.Crossing.Fill = new SolidColorBrush(Color.FromArgb(Max, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        break;
                }


                this.Animation.Visibility = Visibility.Visible;


                // Rainbow mode only changes which Storyboard key is looked up; the shape fills set
                // above stay.
                if (bRainbowMode)
                {
                    // Patrolling and FadeIn colour a shape but are not in this list, so in rainbow
                    // mode they still use their plain Storyboard.
                    if (this.ItemStylesName[In_StyleIndex].Equals("Animations_Marquee") ||
                        this.ItemStylesName[In_StyleIndex].Equals("Animations_Meteor") ||
                        this.ItemStylesName[In_StyleIndex].Equals("Animations_Stack") ||
                        this.ItemStylesName[In_StyleIndex].Equals("Animations_Dance") ||
                        this.ItemStylesName[In_StyleIndex].Equals("Animations_Whirling") ||
                        this.ItemStylesName[In_StyleIndex].Equals("Animations_Twisting") ||
                        this.ItemStylesName[In_StyleIndex].Equals("Animations_Rhythm") ||
                        this.ItemStylesName[In_StyleIndex].Equals("Animations_Crossing"))
                    {
                        // For example, index 14 with bRainbowMode true looks up
                        // "Animations_Crossing_rainbow".
                        this.Array_Storyboard[0] = (this.TryFindResource(ItemStylesName[In_StyleIndex] + "_rainbow")) as Storyboard;
                    }
                    else
                    {
                        this.Array_Storyboard[0] = (this.TryFindResource(ItemStylesName[In_StyleIndex])) as Storyboard;
                    }
                }
                else
                {
                    this.Array_Storyboard[0] = (this.TryFindResource(ItemStylesName[In_StyleIndex])) as Storyboard;
                }


       
                // Begin Animation...
                if (this.Array_Storyboard[0] != null)
                {
                    // A missing or non-Storyboard resource leaves the slot null, so nothing plays
                    // and the next call has nothing to stop.
                    this.Array_Storyboard[0].Begin();
                }
            }
            else
            {
                // The key is the plain effect name, so index 17 looks up "Animation_Flashing" as a
                // Style.
                StyleResource = ( this.TryFindResource( ItemStylesName[In_StyleIndex] ) ) as Style;


                // After the early return this is always true, so the fill below is applied for
                // every static effect.
                if ( In_AllArea || In_Area == 0x00)
                {
                     this.Path_all.Fill = new SolidColorBrush (Color.FromArgb(Max, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                     if (StyleResource != null)
                     {
                         // The fill has already been set. Tag becomes "Stop", the thread sleeps
                         // SleepTime (10) ms, then the new Style is assigned and Tag becomes
                         // "Start". When no Style was found, none of this runs and the previous
                         // Style stays.
                         this.Path_all.Tag = "Stop";
                         Thread.Sleep(SleepTime);
                         this.Path_all.Style = StyleResource;
                         this.Path_all.Tag = "Start";
                     }
                }
              
            }
        }
    }
}
