/*
 * Previews a lighting effect for one panel graphic and repaints its shapes to match.
 * SetStyleEffect first stops the storyboard started by the previous call. Indexes into
 * ItemStylesName that name an "Animations" effect recolour that effect's shapes and start a
 * Storyboard resource of the same name. Other indexes paint the three static paths and apply a
 * Style resource to them. Array_Storyboard and StyleResource carry the last looked-up resource
 * between calls.
 */
using System;
using Newtonsoft.Json;
using CS_CommonAPI;
using Microsoft.Win32;
using System.Windows;
using System.Windows.Controls;
using System.Media;
using System.Timers;
using System.Threading;
using System.Windows.Resources;
using System.Windows.Threading;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Forms = System.Windows.Forms;
using System.Drawing;


namespace UC_Mystic_Light.Animation_VGA
{
    /// <summary>
    /// UC_Panel_3080_TRIO_Suprim_Front.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_3080_TRIO_Suprim_Front : UserControl
    {
        /// <summary>
        /// Reassigned on every call that takes the Style branch; it is null when the key has no
        /// Style resource.
        /// </summary>
        private System.Windows.Style StyleResource;
        /// <summary>
        /// One slot is used; it holds the storyboard started by the last animated call so the next
        /// call can stop it first.
        /// </summary>
        private Storyboard[] Array_Storyboard = new Storyboard[1];
        /// <summary>
        /// Milliseconds the calling thread is blocked after the paths' Tag is set to "Stop".
        /// </summary>
        private int SleepTime = 10;

        /// <summary>
        /// The index passed to SetStyleEffect selects a resource key here, and an index outside
        /// 0..18 throws IndexOutOfRangeException. Keys starting with "Animations" go to the
        /// storyboard branch. "Animation_Off" and the other singular "Animation_" keys go to the
        /// Style branch. Indexes 1 and 18 give the same key.
        /// </summary>
        private string[] ItemStylesName = new string[19] { 
                "Animation_Off", "Animations_Rainbow", "Animations_Magic", "Animations_Patrolling", 
        "Animations_Streaming", "Animations_Lightning", "Animations_Marquee", "Animations_Meteor", 
        "Animations_Stack", "Animations_Rhythm", "Animations_Flowing", "Animations_Whirling",  "Animations_Twisting",
            "Animations_FadeIn", 
            "Animation_NoAnimation", "Animation_Breathing", "Animation_Flashing", "Animation_Doubleflashing", 
            "Animations_Rainbow" };

        public UC_Panel_3080_TRIO_Suprim_Front()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// In_ColorValue must hold at least three bytes, read as red, green and blue. In_StyleIndex
        /// indexes ItemStylesName.
        /// </summary>
        public void SetStyleEffect(bool In_AllArea, int In_Area, int In_StyleIndex, byte[] In_ColorValue, bool bRainbowMode = false)
        {
            // This control only answers area 1, or a request for all areas; other calls leave it
            // untouched.
            if (!In_AllArea && In_Area != 1)
            {
                return;
            }

            // The old storyboard is stopped before anything is recoloured, so two effects never
            // run at once from this control.
            for (int i = 0; i < Array_Storyboard.Length; i++)
            {
                if (Array_Storyboard[i] != null)
                {
                    Array_Storyboard[i].Stop();
                }
            }


            byte MyA = 0xff;

            // Pure black means "off", so the colour becomes fully transparent. For example,
            // {0,0,0} gives alpha 0, while {0,0,1} stays opaque with alpha 0xff.
            if (In_ColorValue[0] == 0x00 && In_ColorValue[1] == 0x00 && In_ColorValue[2] == 0x00)
                MyA = 0x00;


            // Hidden on every call, but made visible again only in the animated branch. After a
            // Style effect it therefore stays hidden.
            this.Animation.Visibility = Visibility.Hidden;

            // This is a prefix test. "Animations_Meteor" passes, while "Animation_Breathing" fails
            // because of the singular spelling.
            if (ItemStylesName[In_StyleIndex].IndexOf("Animations") == 0)
            {
                // The static paths are flagged "Stop" here and are not set back to "Start" in this
                // branch. They keep that Tag until a Style-branch call replaces their style.
                path_for_Andy_text.Tag = "Stop";
                path1.Tag = "Stop";
                path2.Tag = "Stop";

                // Thread.Sleep blocks whichever thread calls this method for SleepTime
                // milliseconds.
                Thread.Sleep(SleepTime);

                // Each case fills the text shape and two side shapes of one effect with the single
                // chosen colour. Rainbow, Magic, Streaming and Lightning fall to default, so their
                // shapes keep whatever fill they already have.
                switch (ItemStylesName[In_StyleIndex])
                {

                    case "Animations_Patrolling":

                        patrolling_text.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(MyA, In_ColorValue[0],
                            In_ColorValue[1], In_ColorValue[2]));
                        patrolling1.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(MyA, In_ColorValue[0],
                              In_ColorValue[1], In_ColorValue[2]));
                        patrolling2.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(MyA, In_ColorValue[0],
                              In_ColorValue[1], In_ColorValue[2]));
                        break;


                    case "Animations_Marquee":

                        marquee_text.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(MyA, In_ColorValue[0],
      In_ColorValue[1], In_ColorValue[2]));
                        marquee1.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(MyA, In_ColorValue[0],
                              In_ColorValue[1], In_ColorValue[2]));
                        marquee2.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(MyA, In_ColorValue[0],
                              In_ColorValue[1], In_ColorValue[2]));
                        break;

                    case "Animations_Meteor":

                        meteor_text.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(MyA, In_ColorValue[0],
                In_ColorValue[1], In_ColorValue[2]));
                        meteor1.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(MyA, In_ColorValue[0],
                              In_ColorValue[1], In_ColorValue[2]));
                        meteor2.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(MyA, In_ColorValue[0],
                              In_ColorValue[1], In_ColorValue[2]));
                        break;

                    case "Animations_Stack":

                        stack_text.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(MyA, In_ColorValue[0],
                In_ColorValue[1], In_ColorValue[2]));
                        stack1.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(MyA, In_ColorValue[0],
                              In_ColorValue[1], In_ColorValue[2]));
                        stack2.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(MyA, In_ColorValue[0],
                              In_ColorValue[1], In_ColorValue[2]));
                        break;

                    case "Animations_Rhythm":

                        rhythm_text.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(MyA, In_ColorValue[0],
                  In_ColorValue[1], In_ColorValue[2]));
                        rhythm1.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(MyA, In_ColorValue[0],
                              In_ColorValue[1], In_ColorValue[2]));
                        rhythm2.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(MyA, In_ColorValue[0],
                              In_ColorValue[1], In_ColorValue[2]));
                        break;

                    case "Animations_Flowing":

                        flowing_text.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(MyA, In_ColorValue[0],
                In_ColorValue[1], In_ColorValue[2]));
                        flowing1.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(MyA, In_ColorValue[0],
                              In_ColorValue[1], In_ColorValue[2]));
                        flowing2.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(MyA, In_ColorValue[0],
                              In_ColorValue[1], In_ColorValue[2]));
                        break;

                    case "Animations_Whirling":

                        whirling_text.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(MyA, In_ColorValue[0],
                In_ColorValue[1], In_ColorValue[2]));
                        whirling1.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(MyA, In_ColorValue[0],
                              In_ColorValue[1], In_ColorValue[2]));
                        whirling2.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(MyA, In_ColorValue[0],
                              In_ColorValue[1], In_ColorValue[2]));
                        break;



                    case "Animations_Twisting":

                        twisting_text.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(MyA, In_ColorValue[0],
  In_ColorValue[1], In_ColorValue[2]));
                        twisting1.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(MyA, In_ColorValue[0],
                              In_ColorValue[1], In_ColorValue[2]));
                        twisting2.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(MyA, In_ColorValue[0],
                              In_ColorValue[1], In_ColorValue[2]));
                        break;

                    // FadeIn takes its colours from the first two entries of
                    // MainData.main_window.Array_MultiColorValue. Each entry must hold three
                    // bytes. Only the alpha still comes from In_ColorValue, so a black
                    // In_ColorValue makes both fade colours transparent.
                    case "Animations_FadeIn":

                        fade_in_text1.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(MyA, MainData.main_window.Array_MultiColorValue[0][0],
                MainData.main_window.Array_MultiColorValue[0][1], MainData.main_window.Array_MultiColorValue[0][2]));
                        fade_in1.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(MyA, MainData.main_window.Array_MultiColorValue[0][0],
                              MainData.main_window.Array_MultiColorValue[0][1], MainData.main_window.Array_MultiColorValue[0][2]));
                        fade_in2.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(MyA, MainData.main_window.Array_MultiColorValue[0][0],
                                                      MainData.main_window.Array_MultiColorValue[0][1], MainData.main_window.Array_MultiColorValue[0][2]));

                        fade_in_text1_1.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(MyA, MainData.main_window.Array_MultiColorValue[1][0],
                MainData.main_window.Array_MultiColorValue[1][1], MainData.main_window.Array_MultiColorValue[1][2]));
                        fade_in1_1.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(MyA, MainData.main_window.Array_MultiColorValue[1][0],
                              MainData.main_window.Array_MultiColorValue[1][1], MainData.main_window.Array_MultiColorValue[1][2]));
                        fade_in2_1.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(MyA, MainData.main_window.Array_MultiColorValue[1][0],
                                                      MainData.main_window.Array_MultiColorValue[1][1], MainData.main_window.Array_MultiColorValue[1][2]));
                        break;

                    default:
                        break;
                }

                // Shown before the storyboard lookup, so it is visible even when no storyboard is
                // found.
                this.Animation.Visibility = Visibility.Visible;

                // In rainbow mode, seven effects switch to a resource key with "_rainbow"
                // appended. For example, index 6 resolves to "Animations_Marquee_rainbow".
                // Patrolling, FadeIn, Rainbow and the rest keep their plain key.
                if (bRainbowMode)
                {
                    if (ItemStylesName[In_StyleIndex].Equals("Animations_Marquee") ||
                        ItemStylesName[In_StyleIndex].Equals("Animations_Meteor") ||
                        ItemStylesName[In_StyleIndex].Equals("Animations_Stack") ||
                        ItemStylesName[In_StyleIndex].Equals("Animations_Flowing") ||
                        ItemStylesName[In_StyleIndex].Equals("Animations_Whirling") ||
                                  ItemStylesName[In_StyleIndex].Equals("Animations_Twisting") ||
                        ItemStylesName[In_StyleIndex].Equals("Animations_Rhythm")
                        )
                    {
                        Array_Storyboard[0] = this.TryFindResource(ItemStylesName[In_StyleIndex] + "_rainbow") as Storyboard;
                    }
                    else
                    {
                        Array_Storyboard[0] = this.TryFindResource(ItemStylesName[In_StyleIndex]) as Storyboard;
                    }
                }
                else
                {
                    Array_Storyboard[0] = this.TryFindResource(ItemStylesName[In_StyleIndex]) as Storyboard;
                }
               


                // TryFindResource gives null for a missing key, and the "as" cast gives null for a
                // resource that is not a Storyboard. In either case nothing starts, and the slot
                // holds null for the next call.
                if (Array_Storyboard[0] != null)
                {
                    Array_Storyboard[0].Begin();
                }
            }
            else
            {
                // Here the key is looked up as a Style. For example, index 15 resolves to
                // "Animation_Breathing" and index 0 to "Animation_Off".
                StyleResource = this.TryFindResource(ItemStylesName[In_StyleIndex]) as System.Windows.Style;

                if (In_AllArea || In_Area == 1)
                {
                    // The colour is applied before the Style check, so the paths are recoloured
                    // even when no Style resource exists.
                    path_for_Andy_text.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(MyA, In_ColorValue[0],
                      In_ColorValue[1], In_ColorValue[2]));
                    path1.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(MyA, In_ColorValue[0],
                              In_ColorValue[1], In_ColorValue[2]));
                    path2.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(MyA, In_ColorValue[0],
                              In_ColorValue[1], In_ColorValue[2]));

                    // With no Style found, the paths keep their previous style and Tag and only
                    // the fill changes.
                    if (StyleResource != null)
                    {
                        // The order is Tag "Stop", pause, swap the style, then Tag "Start". The
                        // Tag therefore reads "Stop" while the style is being replaced and "Start"
                        // once the new one is in place.
                        path_for_Andy_text.Tag = "Stop";
                        path1.Tag = "Stop";
                        path2.Tag = "Stop";

                        Thread.Sleep(SleepTime);

                        path_for_Andy_text.Style = StyleResource;
                        path1.Style = StyleResource;
                        path2.Style = StyleResource;

                        path_for_Andy_text.Tag = "Start";
                        path1.Tag = "Start";
                        path2.Tag = "Start";
                    }
                }
            }


        }
    }

}
