/*
 * Shows the selected lighting effect on a graphics card panel with seventeen selectable entries.
 * SetStyleEffect maps the index to a name in ItemStylesName. Names that begin with "Animations"
 * colour the matching shape and then start a Storyboard. When rainbow mode is requested, some
 * effects switch to a Storyboard whose key ends in "_rainbow". All other names get a Style on
 * Path_all. The single stored Storyboard is stopped on every call before anything new starts,
 * including calls that only change a static style.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Resources;
using System.Windows.Media.Effects;
using System.Threading;


namespace UC_Mystic_Light.Animation_VGA
{
    public partial class UC_Panel_2080Ti_DUKE : UserControl
    {


        /// <summary>
        /// Style last found in the static branch; it is null when the key has no Style resource.
        /// </summary>
        Style StyleResource;
        /// <summary>
        /// One slot that holds the current Storyboard, so the next call can stop it first.
        /// </summary>
        Storyboard[] Array_Storyboard = new Storyboard[1];
        /// <summary>
        /// Milliseconds the UI thread blocks after Path_all.Tag is set to "Stop".
        /// </summary>
        int SleepTime = 10;


        /// <summary>
        /// Indexed directly by In_StyleIndex, so valid indices are 0..16. Index 16 gives the same
        /// name as index 1. Indices 12 to 15 have no "s" after "Animation" and take the Style path.
        /// </summary>
        string[] ItemStylesName = { "Animation_Off", 
                                    "Animations_Rainbow",
                                    "Animations_Magic",
                                    "Animations_Patrolling",
                                    "Animations_Streaming",
                                    "Animations_Lightning",
                                    "Animations_Marquee",
                                    "Animations_Meteor",
                                    "Animations_Stack",
                                    "Animations_Pendulum",
                                    "Animations_Jumping",
                                    "Animations_FadeIn",
                                    "Animation_NoAnimation",    
                                    "Animation_Breathing",    
                                    "Animation_Flashing",      
                                    "Animation_Doubleflashing", 
                                    "Animations_Rainbow"        
                                  };


        public UC_Panel_2080Ti_DUKE()
        {
            this.InitializeComponent();
        }
     
        public void SetStyleEffect(bool In_AllArea, int In_Area, int In_StyleIndex, byte[] In_ColorValue, bool bRainbowMode = false)
        {
            // Returns at once for any single area other than 0. With In_AllArea set, In_Area is
            // not checked.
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

            // When the colour is all zeros, Max becomes 0, giving a transparent brush. For
            // example, {0,0,0} yields ARGB(0,0,0,0), while {0,0,1} yields ARGB(255,0,0,1).
            // In_ColorValue must hold at least three bytes.
            if (In_ColorValue[0] == 0x00 && In_ColorValue[1] == 0x00 && In_ColorValue[2] == 0x00)
            {
                Max = 0x00;
            }


            // Hidden up front and made visible again only for Storyboard effects, so switching to
            // a static style leaves the animation layer hidden.
            Animation.Visibility = Visibility.Hidden;



			// IndexOf returns 0 only when "Animations" is a prefix. "Animations_Meteor" returns 0,
			// while "Animation_Flashing" returns -1 and falls to the else branch.
			if (this.ItemStylesName[In_StyleIndex].IndexOf("Animations") == 0)
            {
                // In this branch Path_all.Tag is left at "Stop"; "Start" is set only in the Style
                // branch.
                this.Path_all.Tag = "Stop";
                Thread.Sleep(SleepTime);
                
                

                switch (this.ItemStylesName[In_StyleIndex])
                {
                    case "Animations_Patrolling":
                        this.Patrolling.Fill = new SolidColorBrush(Color.FromArgb(Max, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        break;
                    case "Animations_Marquee":
                        this.Marquee.Fill = new SolidColorBrush(Color.FromArgb(Max, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        break;
                    // Meteor and Stack share the Meteor shape, so both effects recolour the same
                    // element.
                    case "Animations_Meteor":
                    case "Animations_Stack":
                        this.Meteor.Fill = new SolidColorBrush(Color.FromArgb(Max, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        break; 
                    case "Animations_Pendulum":
                        this.Pendulum.Fill = new SolidColorBrush(Color.FromArgb(Max, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        break;
                    case "Animations_Jumping":
                        this.Jumping.Fill = new SolidColorBrush(Color.FromArgb(Max, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        break;
                    // FadeIn takes only its alpha from In_ColorValue. Its RGB comes from the first
                    // two entries of MainData.main_window.Array_MultiColorValue, which must each
                    // hold three bytes.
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
                }


                this.Animation.Visibility = Visibility.Visible;


                // Rainbow mode changes only the resource key and leaves the Fill colours set above
                // in place. The "_rainbow" variant is used just for Marquee, Meteor, Stack,
                // Pendulum and Jumping.
                if (bRainbowMode)
                {
                    if (this.ItemStylesName[In_StyleIndex].Equals("Animations_Marquee") ||
                        this.ItemStylesName[In_StyleIndex].Equals("Animations_Meteor") ||
                        this.ItemStylesName[In_StyleIndex].Equals("Animations_Stack") ||
                        this.ItemStylesName[In_StyleIndex].Equals("Animations_Pendulum") ||
                        this.ItemStylesName[In_StyleIndex].Equals("Animations_Jumping"))
                    {
                        // For example, a call with bRainbowMode true and index 7 looks up
                        // "Animations_Meteor_rainbow".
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
                    // The Storyboard is begun only if the key resolved to a Storyboard. Otherwise
                    // the slot holds null and the next call's stop loop skips it.
                    this.Array_Storyboard[0].Begin();
                }
            }
            else
            {
                // TryFindResource plus "as" gives null for a missing key or a resource that is not
                // a Style.
                StyleResource = ( this.TryFindResource( ItemStylesName[In_StyleIndex] ) ) as Style;


                // Always true after the early return at the top, so the fill below runs on every
                // static effect.
                if ( In_AllArea || In_Area == 0x00)
                {
                     // The colour is applied before the Style, so it is in place when the new
                     // Style is assigned.
                     this.Path_all.Fill = new SolidColorBrush (Color.FromArgb(Max, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                     if (StyleResource != null)
                     {
                         // Tag goes to "Stop", the UI thread blocks SleepTime (10) ms, the Style
                         // is swapped, then Tag goes to "Start". If the Style is missing, only the
                         // fill changes and the old Style stays.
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
