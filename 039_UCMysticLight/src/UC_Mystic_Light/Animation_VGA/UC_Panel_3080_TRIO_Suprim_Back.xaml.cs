/*
 * Drives the lighting preview of a panel: each call selects an effect by index, stops the
 * storyboard the previous call started, and repaints the shapes. Effect names that begin with
 * "Animations" color their own named shapes and then play a storyboard resource of the same name,
 * or a "_rainbow" variant. Every other name applies a Style resource to the three path shapes
 * instead. The only state kept between calls is the last storyboard started and the last style
 * looked up. Colors come from the caller's RGB bytes, except the fade-in effect, which reads the
 * first two colors of the main window's multi-color array.
 */
using System;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using UC_Mystic_Light;

namespace UC_Mystic_Light.Animation_VGA
{
    public partial class UC_Panel_3080_TRIO_Suprim_Back : UserControl
    {
        /// <summary>
        /// Holds the Style found by the most recent non-storyboard call. It is only read within the
        /// same call.
        /// </summary>
        private Style StyleResource;

        /// <summary>
        /// A single slot for the storyboard started last, so that the next call can stop it before
        /// starting another one.
        /// </summary>
        private Storyboard[] Array_Storyboard = new Storyboard[1];

        /// <summary>
        /// Milliseconds the UI thread blocks between marking the paths with "Stop" and changing
        /// their effect.
        /// </summary>
        private int SleepTime = 10;

        /// <summary>
        /// Lookup table from the caller's style index to a resource key, so In_StyleIndex must be 0
        /// to 18. The prefix decides the rendering path: "Animations_..." keys are storyboards and
        /// "Animation_..." keys are styles. For example, index 0 "Animation_Off" goes to the style
        /// path because it lacks the "s" before the underscore.
        /// </summary>
        private string[] ItemStylesName = new string[19]
        {
            "Animation_Off", "Animations_Rainbow", "Animations_Magic", "Animations_Patrolling", "Animations_Streaming", "Animations_Lightning", "Animations_Marquee", "Animations_Meteor", "Animations_Stack", "Animations_Rhythm",
            "Animations_Flowing", "Animations_Whirling", "Animations_Twisting", "Animations_FadeIn", "Animation_NoAnimation", "Animation_Breathing", "Animation_Flashing", "Animation_Doubleflashing", "Animations_Rainbow"
        };

        public UC_Panel_3080_TRIO_Suprim_Back()
        {
            InitializeComponent();
        }

        /// <summary>
        /// In_ColorValue must hold at least three bytes (R, G, B). An In_StyleIndex outside 0 to 18
        /// throws from the array lookup.
        /// </summary>
        public void SetStyleEffect(bool In_AllArea, int In_Area, int In_StyleIndex, byte[] In_ColorValue, bool bRainbowMode = false)
        {
            // Only area 0 exists on this panel, so a single-area request for any other area
            // changes nothing, and the running storyboard keeps playing.
            if (!In_AllArea && In_Area != 0)
            {
                return;
            }
            // Stops the previous storyboard first, so that two effects never animate at once after
            // a switch.
            for (int i = 0; i < Array_Storyboard.Length; i++)
            {
                if (Array_Storyboard[i] != null)
                {
                    Array_Storyboard[i].Stop();
                }
            }
            // Alpha is 255 unless the color is pure black. For example, (0,0,0) gives alpha 0,
            // which makes the shapes fully transparent and reads as "off", while (255,0,0) gives
            // opaque red.
            byte b = byte.MaxValue;
            if (In_ColorValue[0] == 0 && In_ColorValue[1] == 0 && In_ColorValue[2] == 0)
            {
                b = 0;
            }
            // The animation layer stays hidden for the style path and is shown again only once a
            // storyboard effect has been set up.
            Animation.Visibility = Visibility.Hidden;
            // IndexOf(...) == 0 is a starts-with test, and it is ordinal-sensitive to the exact
            // "Animations" prefix.
            if (ItemStylesName[In_StyleIndex].IndexOf("Animations") == 0)
            {
                // Puts the static paths into the "Stop" state before the storyboard layer takes
                // over.
                path_for_Andy_text.Tag = "Stop";
                path1.Tag = "Stop";
                path2.Tag = "Stop";
                Thread.Sleep(SleepTime);
                // Each case recolors the text shape and the two side shapes of its own effect.
                // Rainbow, Magic, Streaming and Lightning have no case, so their shapes keep
                // whatever fill they already had.
                switch (ItemStylesName[In_StyleIndex])
                {
                    case "Animations_Patrolling":
                        patrolling_text.Fill = new SolidColorBrush(Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        patrolling1.Fill = new SolidColorBrush(Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        patrolling2.Fill = new SolidColorBrush(Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        break;
                    case "Animations_Marquee":
                        marquee_text.Fill = new SolidColorBrush(Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        marquee1.Fill = new SolidColorBrush(Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        marquee2.Fill = new SolidColorBrush(Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        break;
                    case "Animations_Meteor":
                        meteor_text.Fill = new SolidColorBrush(Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        meteor1.Fill = new SolidColorBrush(Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        meteor2.Fill = new SolidColorBrush(Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        break;
                    case "Animations_Stack":
                        stack_text.Fill = new SolidColorBrush(Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        stack1.Fill = new SolidColorBrush(Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        stack2.Fill = new SolidColorBrush(Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        break;
                    case "Animations_Rhythm":
                        rhythm_text.Fill = new SolidColorBrush(Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        rhythm1.Fill = new SolidColorBrush(Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        rhythm2.Fill = new SolidColorBrush(Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        break;
                    case "Animations_Flowing":
                        flowing_text.Fill = new SolidColorBrush(Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        flowing_1.Fill = new SolidColorBrush(Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        flowing_2.Fill = new SolidColorBrush(Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        break;
                    case "Animations_Whirling":
                        whirling_text.Fill = new SolidColorBrush(Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        whirling1.Fill = new SolidColorBrush(Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        whirling2.Fill = new SolidColorBrush(Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        break;
                    case "Animations_Twisting":
                        twisting_text.Fill = new SolidColorBrush(Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        twisting1.Fill = new SolidColorBrush(Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        twisting2.Fill = new SolidColorBrush(Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        break;
                    // Fade-in ignores In_ColorValue. The first trio takes multi-color entry 0 and
                    // the "_1" trio takes entry 1, so that array must already hold two RGB
                    // triples.
                    case "Animations_FadeIn":
                        fade_in1_text.Fill = new SolidColorBrush(Color.FromArgb(b, MainData.main_window.Array_MultiColorValue[0][0], MainData.main_window.Array_MultiColorValue[0][1], MainData.main_window.Array_MultiColorValue[0][2]));
                        fade_in1.Fill = new SolidColorBrush(Color.FromArgb(b, MainData.main_window.Array_MultiColorValue[0][0], MainData.main_window.Array_MultiColorValue[0][1], MainData.main_window.Array_MultiColorValue[0][2]));
                        fade_in2.Fill = new SolidColorBrush(Color.FromArgb(b, MainData.main_window.Array_MultiColorValue[0][0], MainData.main_window.Array_MultiColorValue[0][1], MainData.main_window.Array_MultiColorValue[0][2]));
                        fade_in1_1_text.Fill = new SolidColorBrush(Color.FromArgb(b, MainData.main_window.Array_MultiColorValue[1][0], MainData.main_window.Array_MultiColorValue[1][1], MainData.main_window.Array_MultiColorValue[1][2]));
                        fade_in1_1.Fill = new SolidColorBrush(Color.FromArgb(b, MainData.main_window.Array_MultiColorValue[1][0], MainData.main_window.Array_MultiColorValue[1][1], MainData.main_window.Array_MultiColorValue[1][2]));
                        fade_in2_1.Fill = new SolidColorBrush(Color.FromArgb(b, MainData.main_window.Array_MultiColorValue[1][0], MainData.main_window.Array_MultiColorValue[1][1], MainData.main_window.Array_MultiColorValue[1][2]));
                        break;
                }
                Animation.Visibility = Visibility.Visible;
                // The rainbow flag has an effect only for these seven effects. For example, Meteor
                // with bRainbowMode looks up "Animations_Meteor_rainbow", while Patrolling always
                // uses its plain key.
                if (bRainbowMode && (ItemStylesName[In_StyleIndex].Equals("Animations_Marquee") || ItemStylesName[In_StyleIndex].Equals("Animations_Meteor") || ItemStylesName[In_StyleIndex].Equals("Animations_Stack") || ItemStylesName[In_StyleIndex].Equals("Animations_Flowing") || ItemStylesName[In_StyleIndex].Equals("Animations_Whirling") || ItemStylesName[In_StyleIndex].Equals("Animations_Twisting") || ItemStylesName[In_StyleIndex].Equals("Animations_Rhythm")))
                {
                    Array_Storyboard[0] = TryFindResource(ItemStylesName[In_StyleIndex] + "_rainbow") as Storyboard;
                }
                else
                {
                    Array_Storyboard[0] = TryFindResource(ItemStylesName[In_StyleIndex]) as Storyboard;
                }
                // A missing key, or a resource that is not a Storyboard, yields null here, and the
                // layer is then shown without animation.
                if (Array_Storyboard[0] != null)
                {
                    Array_Storyboard[0].Begin();
                }
            }
            else
            {
                // Returns null when no Style has this key. In that case the fills below still
                // change, but the style and tags are left as they were.
                StyleResource = TryFindResource(ItemStylesName[In_StyleIndex]) as Style;
                if (In_AllArea || In_Area == 0)
                {
                    // The fill is set before the style is swapped, so a style that does not set
                    // Fill itself shows the new color.
                    path_for_Andy_text.Fill = new SolidColorBrush(Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    path1.Fill = new SolidColorBrush(Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    path2.Fill = new SolidColorBrush(Color.FromArgb(b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    if (StyleResource != null)
                    {
                        // Sequence: mark all three paths with "Stop", wait SleepTime, assign the
                        // new style, then mark them "Start". The same style instance is shared by
                        // all three paths.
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
