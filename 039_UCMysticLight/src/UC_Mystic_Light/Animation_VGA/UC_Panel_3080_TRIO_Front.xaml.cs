/*
 * Drives a WPF preview of a card's front lighting panel. SetStyleEffect maps a style index to a
 * name in ItemStylesName and takes one of two paths. Names starting with "Animations" recolour
 * named shapes and start a storyboard resource. The other names set path1 and path2 to one colour
 * and apply a Style resource to them. Array_Storyboard keeps the started storyboard between calls
 * so the next call can stop it first. The FadeIn colours come from
 * MainData.main_window.Array_MultiColorValue, not from the method's colour argument.
 */
using System;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace UC_Mystic_Light.Animation_VGA
{
    public partial class UC_Panel_3080_TRIO_Front : UserControl
    {
        /// <summary>
        /// Holds the last Style looked up by the non-storyboard branch; it is overwritten on each
        /// such call, including with null.
        /// </summary>
        private Style StyleResource;
        /// <summary>
        /// One slot; only index 0 is written, holding the storyboard from the latest call that
        /// found one.
        /// </summary>
        private Storyboard[] Array_Storyboard = new Storyboard[1];
        /// <summary>
        /// Milliseconds the calling thread is blocked after the tags are set to "Stop".
        /// </summary>
        private int SleepTime = 10;
        /// <summary>
        /// Indexed by In_StyleIndex, so valid indices are 0 to 18. Index 18 repeats the name at
        /// index 1, so both select the same resources.
        /// </summary>
        private string[] ItemStylesName = new string[19]
        {
            "Animation_Off", "Animations_Rainbow", "Animations_Magic", "Animations_Patrolling", "Animations_Streaming", "Animations_Lightning", "Animations_Marquee", "Animations_Meteor", "Animations_Stack", "Animations_Rhythm",
            "Animations_Flowing", "Animations_Whirling", "Animations_Twisting", "Animations_FadeIn", "Animation_NoAnimation", "Animation_Breathing", "Animation_Flashing", "Animation_Doubleflashing", "Animations_Rainbow"
        };
        public UC_Panel_3080_TRIO_Front()
        {
            InitializeComponent();
        }
        /// <summary>
        /// In_ColorValue needs at least three bytes, read as red, green and blue. Only area 1 or an
        /// all-area request does anything.
        /// </summary>
        public void SetStyleEffect(bool In_AllArea, int In_Area, int In_StyleIndex, byte[] In_ColorValue, bool bRainbowMode = false)
        {
            if (!In_AllArea && In_Area != 1)
            {
                return;
            }
            // Stops the previous call's storyboard before any new one starts. On the first call
            // the slot is null and is skipped.
            for (int i = 0; i < Array_Storyboard.Length; i ++)
            {
                if(Array_Storyboard[i] != null)
                {
                    Array_Storyboard[i].Stop();
                }
            }
            // Used as the alpha channel. Pure black {0,0,0} gives alpha 0, a fully transparent
            // fill. Any other colour, e.g. {255,0,0}, gives alpha 255.
            byte brightness = 255;
            if (In_ColorValue[0] == 0 && In_ColorValue[1] == 0 && In_ColorValue[2] == 0)
            {
                brightness = 0;
            }
            // Stays hidden on the Style branch; only the storyboard branch makes it visible again.
            Animation.Visibility = Visibility.Hidden;
            // The match is case-sensitive and must start at position 0. "Animation_Off" fails
            // because its tenth character is '_' rather than 's'. So indices 0 and 14 to 17 take
            // the Style branch and all others take this one.
            if (ItemStylesName[In_StyleIndex].IndexOf("Animations") == 0)
            {
                path1.Tag = "Stop";
                path2.Tag = "Stop";
                Thread.Sleep(SleepTime);
                // Rainbow, Magic, Streaming and Lightning have no case, so their shapes keep
                // whatever fill they already had.
                switch (ItemStylesName[In_StyleIndex])
                {
                    case "Animations_Patrolling":
                        patrolling1.Fill = new SolidColorBrush(Color.FromArgb(brightness, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        patrolling2.Fill = new SolidColorBrush(Color.FromArgb(brightness, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        break;
                    case "Animations_Marquee":
                        marquee1.Fill = new SolidColorBrush(Color.FromArgb(brightness, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        marquee2.Fill = new SolidColorBrush(Color.FromArgb(brightness, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        break;
                    case "Animations_Meteor":
                        meteor1.Fill = new SolidColorBrush(Color.FromArgb(brightness, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        meteor2.Fill = new SolidColorBrush(Color.FromArgb(brightness, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        break;
                    case "Animations_Stack":
                        stack1.Fill = new SolidColorBrush(Color.FromArgb(brightness, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        stack2.Fill = new SolidColorBrush(Color.FromArgb(brightness, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        break;
                    case "Animations_Rhythm":
                        rhythm1.Fill = new SolidColorBrush(Color.FromArgb(brightness, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        rhythm2.Fill = new SolidColorBrush(Color.FromArgb(brightness, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        break;
                    case "Animations_Flowing":
                        flowing1.Fill = new SolidColorBrush(Color.FromArgb(brightness, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        flowing2.Fill = new SolidColorBrush(Color.FromArgb(brightness, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        break;
                    case "Animations_Whirling":
                        whirling1.Fill = new SolidColorBrush(Color.FromArgb(brightness, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        whirling2.Fill = new SolidColorBrush(Color.FromArgb(brightness, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        break;
                    case "Animations_Twisting":
                        twisting1.Fill = new SolidColorBrush(Color.FromArgb(brightness, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        twisting2.Fill = new SolidColorBrush(Color.FromArgb(brightness, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        break;
                    case "Animations_FadeIn":
                        // Slot 0 of the shared multi-colour array colours the first pair and slot
                        // 1 the second pair. Both use the alpha computed from In_ColorValue, not
                        // from these colours.
                        fade_in1.Fill = new SolidColorBrush(Color.FromArgb(brightness, MainData.main_window.Array_MultiColorValue[0][0], MainData.main_window.Array_MultiColorValue[0][1], MainData.main_window.Array_MultiColorValue[0][2]));
                        fade_in2.Fill = new SolidColorBrush(Color.FromArgb(brightness, MainData.main_window.Array_MultiColorValue[0][0], MainData.main_window.Array_MultiColorValue[0][1], MainData.main_window.Array_MultiColorValue[0][2]));
                        fade_in1_1.Fill = new SolidColorBrush(Color.FromArgb(brightness, MainData.main_window.Array_MultiColorValue[1][0], MainData.main_window.Array_MultiColorValue[1][1], MainData.main_window.Array_MultiColorValue[1][2]));
                        fade_in2_1.Fill = new SolidColorBrush(Color.FromArgb(brightness, MainData.main_window.Array_MultiColorValue[1][0], MainData.main_window.Array_MultiColorValue[1][1], MainData.main_window.Array_MultiColorValue[1][2]));
                        break;
                }
                Animation.Visibility = Visibility.Visible;

                // Only seven names have a rainbow variant. For example, Animations_Meteor in
                // rainbow mode looks up "Animations_Meteor_rainbow". Animations_Patrolling uses
                // its plain name either way.
                if(bRainbowMode)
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
                        Array_Storyboard[0] = TryFindResource(ItemStylesName[In_StyleIndex] + "_rainbow") as Storyboard;
                    }
                    else
                    {
                        Array_Storyboard[0] = TryFindResource(ItemStylesName[In_StyleIndex]) as Storyboard;
                    }
                }
                else
                {
                    Array_Storyboard[0] = TryFindResource(ItemStylesName[In_StyleIndex]) as Storyboard;
                }
                // If the resource is missing or not a Storyboard, TryFindResource returns null or
                // the cast fails. Nothing starts and the panel shows no running animation, since
                // the old one was already stopped.
                if(Array_Storyboard[0] != null)
                {
                    Array_Storyboard[0].Begin();
                }
            }
            else
            {
              // A null result still recolours the paths below; only the style swap is skipped.
              StyleResource = TryFindResource(ItemStylesName[In_StyleIndex]) as Style;
                if (In_AllArea || In_Area == 1)
                {
                    path1.Fill = new SolidColorBrush(Color.FromArgb(brightness, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    path2.Fill = new SolidColorBrush(Color.FromArgb(brightness, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    if (StyleResource != null)
                    {
                        // Order matters: tags go to "Stop", the thread pauses, the new Style is
                        // applied, and then the tags become "Start".
                        path1.Tag = "Stop";
                        path2.Tag = "Stop";
                        Thread.Sleep(SleepTime);
                        path1.Style = StyleResource;
                        path2.Style = StyleResource;
                        path1.Tag = "Start";
                        path2.Tag = "Start";
                    }
                }
            }
        }
    }
}
