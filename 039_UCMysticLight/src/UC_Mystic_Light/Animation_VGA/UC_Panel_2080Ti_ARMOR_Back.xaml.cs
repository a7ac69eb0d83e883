/*
 * Shows the selected lighting effect on the back panel of a graphics card. SetStyleEffect picks an
 * entry from ItemStylesName by index. Names that begin with "Animations" start a Storyboard
 * resource on the Animation layer. Every other name applies a Style resource to Path_all, filled
 * with the given colour. Each call first stops the Storyboard left running by the call before it.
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
    public partial class UC_Panel_2080Ti_ARMOR_Back : UserControl
    {
        /// <summary>
        /// Holds the Style most recently looked up in the static-effect branch; it stays null when
        /// that lookup fails.
        /// </summary>
        Style StyleResource;
        /// <summary>
        /// A single slot that keeps the running Storyboard, so the next call can stop it before it
        /// starts another.
        /// </summary>
        Storyboard[] Array_Storyboard = new Storyboard[1];
        /// <summary>
        /// Milliseconds that the UI thread sleeps after Path_all.Tag is set to "Stop".
        /// </summary>
        int SleepTime = 10;


        /// <summary>
        /// In_StyleIndex indexes into this list, so any index outside 0..9 throws. Index 9 resolves
        /// to the same name as index 1.
        /// </summary>
        string[] ItemStylesName = { "Animation_Off", 
                                    "Animations_Rainbow",
                                    "Animations_Magic",
                                    "Animations_ColorShift",
                                    "Animations_FadeIn",
                                    "Animation_NoAnimation",    
                                    "Animation_Breathing",    
                                    "Animation_Flashing",      
                                    "Animation_Doubleflashing",
                                    "Animations_Rainbow"
                                  };

        public UC_Panel_2080Ti_ARMOR_Back()
        {
            this.InitializeComponent();
        }


        public void SetStyleEffect(bool In_AllArea, int In_Area, int In_StyleIndex, byte[] In_ColorValue, bool bRainbowMode = false)
        {
            // Only area 0 is handled, unless In_AllArea is set.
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

            // Pure black becomes a fully transparent brush with alpha 0, not an opaque black one.
            // This alpha also applies to the FadeIn brushes, even though their colours come from
            // elsewhere.
            if (In_ColorValue[0] == 0x00 && In_ColorValue[1] == 0x00 && In_ColorValue[2] == 0x00)
            {
                Max = 0x00;
            }


            // The animation layer is shown again only in the Storyboard branch, so static effects
            // leave it hidden.
            Animation.Visibility = Visibility.Hidden;



            // The prefix must match at position 0. For example, index 4 "Animations_FadeIn" lands
            // here, but index 6 "Animation_Breathing" lacks the "s" and goes to the Style branch.
            if (this.ItemStylesName[In_StyleIndex].IndexOf("Animations") == 0)
            {
                this.Path_all.Tag = "Stop";
                Thread.Sleep(SleepTime);



                switch (this.ItemStylesName[In_StyleIndex])
                {
                    case "Animations_FadeIn":
                        {
                            // FadeIn ignores In_ColorValue's RGB and takes its two colours from
                            // the first two entries of MainData.main_window.Array_MultiColorValue.
                            this.FadeIn1.Fill = new SolidColorBrush(Color.FromArgb(Max, MainData.main_window.Array_MultiColorValue[0][0], 
                                                                                               MainData.main_window.Array_MultiColorValue[0][1], 
                                                                                               MainData.main_window.Array_MultiColorValue[0][2] ));
                            this.FadeIn2.Fill = new SolidColorBrush(Color.FromArgb(Max, MainData.main_window.Array_MultiColorValue[1][0], 
                                                                                               MainData.main_window.Array_MultiColorValue[1][1], 
                                                                                               MainData.main_window.Array_MultiColorValue[1][2] ));
                        }
                        break;
                }


                this.Animation.Visibility = Visibility.Visible;


                // Playing Animation+...
                this.Array_Storyboard[0] = (this.TryFindResource(ItemStylesName[In_StyleIndex])) as Storyboard;

                // Begin Animation...
                if (this.Array_Storyboard[0] != null)
                {
                    // TryFindResource returns null when no resource has that key, and "as" gives
                    // null for a non-Storyboard, so nothing plays in those cases.
                    this.Array_Storyboard[0].Begin();
                }
            }
            else
            {
                // The style key is the effect name itself, for example "Animation_Flashing" for
                // index 7.
                StyleResource = (this.TryFindResource(ItemStylesName[In_StyleIndex])) as Style;


                // The early return has already made this condition true, so the fill is always
                // applied here.
                if (In_AllArea || In_Area == 0x00)
                {
                    this.Path_all.Fill = new SolidColorBrush(Color.FromArgb(Max, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                    if (StyleResource != null)
                    {
                        // Tag is set to "Stop" before the new Style is assigned and to "Start"
                        // after it. The UI thread sleeps SleepTime ms between the two.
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
