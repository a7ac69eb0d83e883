/*
 * Drives the lighting preview on a back-panel user control. SetStyleEffect takes a style index, an
 * RGB color and a rainbow flag, then either starts a storyboard animation or applies a static
 * Style to path1 and path2. Names in ItemStylesName serve as resource keys for both Storyboards
 * and Styles, and names starting with "Animations" take the storyboard route. The stored
 * storyboard is stopped before the new effect is applied, so one call's animation does not keep
 * running under the next. Path Tags switch between "Stop" and "Start" around each change, with a
 * short sleep in between.
 */
using System.Runtime;
using System.Threading;

using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Markup;

namespace UC_Mystic_Light.Animation_VGA
{
    /// <summary>
	/// UC_Panel_3080_TRIO_Back.xaml 的互動邏輯
	/// </summary>
    public partial class UC_Panel_3080_TRIO_Back : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Style found for the last non-animation effect. It is looked up again on every such call
        /// and only read inside SetStyleEffect.
        /// </summary>
        private Style StyleResource;

        /// <summary>
        /// Holds the running storyboard so the next call can stop it; only slot 0 is ever filled.
        /// </summary>
        private Storyboard[] Array_Storyboard = new Storyboard[1];

        /// <summary>
        /// Milliseconds the calling thread sleeps after the path Tags are set to "Stop" and before
        /// the new effect is applied.
        /// </summary>
        private int SleepTime = 10;

        public UC_Panel_3080_TRIO_Back()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// In_StyleIndex selects a name that is both the effect kind and the resource key. Names
        /// starting with "Animations" go the storyboard route, and the singular "Animation_" names
        /// go the Style route. The last entry repeats the Rainbow key, so indexes 1 and 18 start
        /// the same storyboard. An index outside 0..18 throws IndexOutOfRangeException.
        /// </summary>
        private string[] ItemStylesName = { "Animation_Off", "Animations_Rainbow", "Animations_Magic", "Animations_Patrolling", "Animations_Streaming", "Animations_Lightning", "Animations_Marquee",
                                            "Animations_Meteor", "Animations_Stack","Animations_Rhythm","Animations_Flowing","Animations_Whirling","Animations_Twisting","Animations_FadeIn",
                                            "Animation_NoAnimation", "Animation_Breathing", "Animation_Flashing", "Animation_Doubleflashing", "Animations_Rainbow" //add 3 in  1.1.31.0805
                                          };

        /// <summary>
        /// In_ColorValue needs at least three bytes, read as red, green and blue. A call is acted
        /// on only when it is an all-area request or targets area 0. Any other area returns with
        /// nothing changed, and the running storyboard is not even stopped.
        /// </summary>
        public void SetStyleEffect(bool In_AllArea, int In_Area, int In_StyleIndex, byte[] In_ColorValue, bool bRainbowMode = false)
        {
            byte byteAlpha;

            if ((In_AllArea == false && In_Area != 0)) return;

            // 停止動畫
            for (int i = 0; i < Array_Storyboard.Length; i++)
            {
                // The slot is null until a storyboard has been found, so the first call skips
                // Stop.
                if (Array_Storyboard[i] != null)
                {
                    Array_Storyboard[i].Stop();
                }
            }

            byteAlpha = 255;
            // Pure black means off. {0,0,0} gives alpha 0, so the shapes become fully transparent,
            // while {0,0,1} keeps alpha 255.
            if ((In_ColorValue[0] == 0) && (In_ColorValue[1] == 0) && (In_ColorValue[2] == 0))
            {
                byteAlpha = 0;
            }

            // The animation layer is hidden up front and made visible again only on the storyboard
            // route, so static styles show without it.
            Animation.Visibility = Visibility.Hidden;

            // Check Animations exist
            if (ItemStylesName[In_StyleIndex].IndexOf("Animations") == 0)
            {
                // IndexOf == 0 means the name starts with "Animations", so "Animation_Off" and the
                // other singular names fall to the else branch. The static paths are set to "Stop"
                // here and stay that way while the storyboard runs.
                path1.Tag = "Stop";
                path2.Tag = "Stop";
                System.Threading.Thread.Sleep(SleepTime);

                //Set up per animation spec
                switch (ItemStylesName[In_StyleIndex])
                {
                    // Effects with a case get both of their shapes filled with the chosen color.
                    // Rainbow, Magic, Streaming and Lightning have no case, so this method sets no
                    // fill for them before their storyboard starts.
                    case "Animations_Patrolling":
                        patrolling1.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(byteAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        patrolling2.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(byteAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        break;
                    case "Animations_Marquee":
                        marquee1.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(byteAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        marquee2.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(byteAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        break;
                    case "Animations_Meteor":
                        meteor1.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(byteAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        meteor2.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(byteAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        break;
                    case "Animations_Stack":
                        stack1.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(byteAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        stack2.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(byteAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        break;
                    case "Animations_Rhythm":
                        rhythm1.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(byteAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        rhythm2.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(byteAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        break;
                    case "Animations_Flowing":
                        flowing_1.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(byteAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        flowing_2.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(byteAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        break;
                    case "Animations_Whirling":
                        whirling1.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(byteAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        whirling2.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(byteAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        break;
                    case "Animations_Twisting":
                        twisting1.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(byteAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        twisting2.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(byteAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        break;
                    case "Animations_FadeIn":
                        // FadeIn ignores the RGB in In_ColorValue and takes rows 0 and 1 of the
                        // main window's multi-color table for its two shape pairs. Only the alpha
                        // still comes from In_ColorValue, so a black In_ColorValue hides both
                        // pairs.
                        fade_in1.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(byteAlpha, MainData.main_window.Array_MultiColorValue[0][0], MainData.main_window.Array_MultiColorValue[0][1], MainData.main_window.Array_MultiColorValue[0][2]));
                        fade_in2.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(byteAlpha, MainData.main_window.Array_MultiColorValue[0][0], MainData.main_window.Array_MultiColorValue[0][1], MainData.main_window.Array_MultiColorValue[0][2]));
                        fade_in1_1.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(byteAlpha, MainData.main_window.Array_MultiColorValue[1][0], MainData.main_window.Array_MultiColorValue[1][1], MainData.main_window.Array_MultiColorValue[1][2]));
                        fade_in2_1.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(byteAlpha, MainData.main_window.Array_MultiColorValue[1][0], MainData.main_window.Array_MultiColorValue[1][1], MainData.main_window.Array_MultiColorValue[1][2]));
                        break;
                }
                Animation.Visibility = Visibility.Visible;

                // use StoryBoard start animation
                if (bRainbowMode)
                {
                    // In rainbow mode these seven effects load the key with "_rainbow" appended,
                    // for example "Animations_Meteor_rainbow". Any other effect, Patrolling
                    // included, uses its plain key.
                    if (ItemStylesName[In_StyleIndex].Equals("Animations_Marquee") || ItemStylesName[In_StyleIndex].Equals("Animations_Meteor")
                        || ItemStylesName[In_StyleIndex].Equals("Animations_Stack") || ItemStylesName[In_StyleIndex].Equals("Animations_Flowing")
                        || ItemStylesName[In_StyleIndex].Equals("Animations_Whirling") || ItemStylesName[In_StyleIndex].Equals("Animations_Twisting")
                        || ItemStylesName[In_StyleIndex].Equals("Animations_Rhythm"))
                        // 2021.01.05
                        Array_Storyboard[0] = TryFindResource(ItemStylesName[In_StyleIndex] + "_rainbow") as Storyboard;
                    else
                        Array_Storyboard[0] = TryFindResource(ItemStylesName[In_StyleIndex]) as Storyboard;
                }
                else
                    Array_Storyboard[0] = TryFindResource(ItemStylesName[In_StyleIndex]) as Storyboard;

                // TryFindResource returns null for a missing key, and the as-cast gives null for a
                // non-Storyboard. In either case nothing starts and the slot stays null, so the
                // next call has nothing to stop.
                if (Array_Storyboard[0] != null) Array_Storyboard[0].Begin();
            }
            else
            {
                // Uses the same key as the storyboard route but looks it up as a Style. The paths
                // are recolored even when no Style is found.
                StyleResource = TryFindResource(ItemStylesName[In_StyleIndex]) as Style;

                if (In_AllArea || In_Area == 0)
                {
                    // Both paths get the same color, with alpha 0 for black as computed above.
                    path1.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(byteAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    path2.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(byteAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                    if (StyleResource != null)
                    {
                        // The Tag goes to "Stop", then after the sleep the new Style is applied
                        // and the Tag is set to "Start". Anything reading the Tag therefore sees
                        // the change in that order.
                        path1.Tag = "Stop";
                        path2.Tag = "Stop";
                        System.Threading.Thread.Sleep(SleepTime);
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
