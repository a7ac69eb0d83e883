/*
 * Previews a lighting effect on a WPF user control by turning a style index into a named resource,
 * then either starting a Storyboard or applying a Style to Path_all. SetStyleEffect is the only
 * entry point: it stops the previous storyboard and derives an alpha from the requested color. For
 * names starting with "Animations" it recolors the matching shape and begins a storyboard; for
 * other names it paints Path_all and swaps its Style. Array_Storyboard carries the running
 * storyboard from one call to the next so the next call can stop it.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;

namespace UC_Mystic_Light.Animation_VGA
{
    public partial class UC_Panel_2080Ti_TRIO_Back : UserControl
    {
        Style StyleResource;
        /// <summary>
        /// Only slot 0 is ever written; each call stops every non-null entry before choosing a new
        /// one.
        /// </summary>
        Storyboard[] Array_Storyboard = new Storyboard[1];
        /// <summary>
        /// Milliseconds the calling thread blocks after Path_all.Tag is set to "Stop", before the
        /// new animation or style is applied.
        /// </summary>
        int SleepTime = 10;

        /// <summary>
        /// Indexed by In_StyleIndex, so an index outside 0 to 21 throws. Indexes 1 and 21 both
        /// resolve to "Animations_Rainbow".
        /// </summary>
        string[] ItemStylesName = { "Animation_Off"
            , "Animations_Rainbow"
            , "Animations_RainDrop"
            , "Animations_Magic"
            , "Animations_Patrolling"
            , "Animations_Streaming"
            , "Animations_Lightning"
            , "Animations_Wave"
            , "Animations_Marquee"
            , "Animations_Meteor"
            , "Animations_Stack"
            , "Animations_Rhythm"
            , "Animations_Flowing"
            , "Animations_Whirling"
            , "Animations_Twisting"
            , "Animations_Laminating"
            , "Animations_FadeIn"
            , "Animation_NoAnimation"
            , "Animation_Breathing"
            , "Animation_Flashing"
            , "Animation_Doubleflashing"
            , "Animations_Rainbow"
        };

        public UC_Panel_2080Ti_TRIO_Back()
        {
            InitializeComponent();
        }

        /// <summary>
        /// In_ColorValue must hold at least three bytes, read as red, green and blue.
        /// </summary>
        public void SetStyleEffect(bool In_AllArea, int In_Area, int In_StyleIndex, byte[] In_ColorValue, bool bRainbowMode = false) //旋風/動畫效果
        {
            // Requests for one specific non-zero area are ignored. For example, In_AllArea false
            // with In_Area 2 returns before anything changes.
            if ((In_AllArea == false) && (In_Area != 0))
                return;

            
            // Stopping first keeps the old storyboard from running alongside the one started
            // below.
            for(int i=0; i < Array_Storyboard.Length; i++)
                if (Array_Storyboard[i] != null)
                    Array_Storyboard[i].Stop();

            // Pure black (0,0,0) gives alpha 0, so the brush is fully transparent. Any nonzero
            // channel, such as (0,0,1), keeps alpha 255.
            byte A = 255;
            if ((In_ColorValue[0] == 0) && (In_ColorValue[1] == 0) && (In_ColorValue[2] == 0))
                A = 0;

            // Only the animation branch sets this back to Visible, so style-based effects leave it
            // hidden.
            this.Animation.Visibility = Visibility.Hidden;
            // A match at position 0 means the name starts with "Animations". "Animation_Breathing"
            // lacks the "s", so IndexOf returns -1 and the style branch runs.
            if (ItemStylesName[In_StyleIndex].IndexOf("Animations") == 0)
            {
                Path_all.Tag = "Stop";

                System.Threading.Thread.Sleep(SleepTime);

                // Names without a case here, such as Rainbow, Magic, Streaming and Lightning, keep
                // their current fill and only get a storyboard.
                switch (ItemStylesName[In_StyleIndex])
                {
                    case "Animations_RainDrop":
                        RainDrop.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(A, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        break;
                    case "Animations_Patrolling":
                        Patrolling.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(A, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        break;
                    case "Animations_Wave":
                        Wave.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(A, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        break;
                    case "Animations_Marquee":
                        Marquee.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(A, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        break;
                    case "Animations_Meteor":
                        Meteor.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(A, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        break;
                    case "Animations_Stack":
                        Stack.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(A, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        break;
                    case "Animations_Laminating":
                        Laminating.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(A, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        break;
                    case "Animations_Rhythm":
                        Rhythm.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(A, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        break;
                    case "Animations_Flowing":
                        Flowing.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(A, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        break;
                    case "Animations_Whirling":
                        Whirling.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(A, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        break;
                    case "Animations_Twisting":
                        Twisting.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(A, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        break;
                    case "Animations_FadeIn":
                        // FadeIn ignores the RGB values in In_ColorValue. It takes two colors from
                        // entries 0 and 1 of Array_MultiColorValue, while alpha still comes from
                        // In_ColorValue.
                        FadeIn1.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(A, MainData.main_window.Array_MultiColorValue[0][0], MainData.main_window.Array_MultiColorValue[0][1], MainData.main_window.Array_MultiColorValue[0][2]));
                        FadeIn2.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(A, MainData.main_window.Array_MultiColorValue[1][0], MainData.main_window.Array_MultiColorValue[1][1], MainData.main_window.Array_MultiColorValue[1][2]));
                        break;
                }

                this.Animation.Visibility = Visibility.Visible;

                if (bRainbowMode)
                {
                    // In rainbow mode these nine styles look up a resource named with a "_rainbow"
                    // suffix, for example "Animations_Meteor_rainbow". All other styles use the
                    // plain name.
                    if (ItemStylesName[In_StyleIndex].Equals("Animations_Marquee") || ItemStylesName[In_StyleIndex].Equals("Animations_Meteor") || ItemStylesName[In_StyleIndex].Equals("Animations_Stack") || ItemStylesName[In_StyleIndex].Equals("Animations_Flowing") || ItemStylesName[In_StyleIndex].Equals("Animations_Whirling") || ItemStylesName[In_StyleIndex].Equals("Animations_Twisting") || ItemStylesName[In_StyleIndex].Equals("Animations_Rhythm") || ItemStylesName[In_StyleIndex].Equals("Animations_RainDrop") || ItemStylesName[In_StyleIndex].Equals("Animations_Laminating"))
                    {
                        Array_Storyboard[0] = this.TryFindResource(ItemStylesName[In_StyleIndex] + "_rainbow") as Storyboard; //啟用發光動畫
                    }
                    else
                    {
                        Array_Storyboard[0] = this.TryFindResource(ItemStylesName[In_StyleIndex]) as Storyboard; //啟用發光動畫
                    }
                }
                else
                {
                    Array_Storyboard[0] = this.TryFindResource(ItemStylesName[In_StyleIndex]) as Storyboard; //啟用發光動畫
                }

                // TryFindResource with "as" yields null when no resource matches or it is not a
                // Storyboard. In that case nothing starts, but Animation stays visible.
                if (Array_Storyboard[0] != null)
                    Array_Storyboard[0].Begin();
            }
            else
            {
                // Null if the name has no resource or the resource is not a Style.
                StyleResource = this.TryFindResource(ItemStylesName[In_StyleIndex]) as Style;

                if ((In_AllArea == true) || (In_Area == 0))
                {
                    // The fill is applied even when no style was found, so the color still
                    // updates.
                    Path_all.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(A, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                    if (StyleResource != null)
                    {
                        // Tag is switched to "Stop" before the Style swap and to "Start" after it,
                        // with the sleep in between. Anything keyed on Tag therefore sees a stop
                        // and then a start.
                        Path_all.Tag = "Stop";
                        System.Threading.Thread.Sleep(SleepTime);

                        Path_all.Style = StyleResource;
                        Path_all.Tag = "Start";
                    }
                }
            }
        }
    }
}
