/*
 * Drives the preview of a graphics card front panel. Its one public call, SetStyleEffect, turns a
 * style index and an RGB colour into either a running storyboard or a Style applied to four
 * outline paths. Each index is resolved to a name through ItemStylesName: names beginning with
 * "Animations" take the storyboard route, and all others take the Style route. The stored
 * storyboard is kept between calls, and each call stops it before choosing the next one, so only
 * the latest effect runs. The named paths and the Animation element are defined in the control's
 * markup.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Threading;

namespace UC_Mystic_Light.Animation_VGA
{
    /// <summary>
    /// UC_Panel_2080Ti_GAMING_Front.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_2080Ti_GAMING_Front : UserControl
    {
        /// <summary>
        /// Style looked up by the last static-route call; it is kept between calls but only read
        /// within the call that set it.
        /// </summary>
        Style StyleResource;
        /// <summary>
        /// Holds at most one storyboard, the one started by the last animated call, so that the
        /// next call can stop it; slot 0 is the only slot used.
        /// </summary>
        Storyboard[] Array_Storyboard = new Storyboard[1];
        /// <summary>
        /// Milliseconds the calling thread is blocked after the paths are tagged "Stop" and before
        /// the new effect is applied.
        /// </summary>
        int SleepTime = 10;

        /// <summary>
        /// Maps a style index to a resource key, so the index passed to SetStyleEffect must lie
        /// from 0 to 19 or the lookup throws. Indexes 1 and 19 hold the same name and pick the same
        /// resource. Only entries starting with "Animations" (plural) count as animated;
        /// "Animation_Off" and the other singular "Animation_" names go to the Style route.
        /// </summary>
        string[] ItemStylesName = new string[]{	"Animation_Off",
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

        public UC_Panel_2080Ti_GAMING_Front()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Applies one effect to area 1 only. In_ColorValue needs at least three bytes, read as
        /// red, green and blue; bRainbowMode only changes which storyboard key is chosen.
        /// </summary>
        public void SetStyleEffect(bool In_AllArea, int In_Area, int In_StyleIndex, byte[] In_ColorValue, bool bRainbowMode = false)
        {
            // A call aimed at any other single area is ignored and leaves the current effect
            // running.
            if (!In_AllArea && In_Area != 1)
            {
                return;
            }

            // Stops the storyboard from the previous call first, so switching effects never leaves
            // two running; a null slot, from a first call or a failed lookup, is skipped.
            for (int i = 0; i < Array_Storyboard.Length; i++)
            {
                if (Array_Storyboard[i] != null)
                    Array_Storyboard[i].Stop();
            }

            // Alpha for every brush made below. Pure black is treated as off: {0,0,0} gives alpha
            // 0, a transparent fill, while {255,0,0} gives opaque red.
            byte Tmp_A = 255;
            if ((In_ColorValue[0] == 0) && (In_ColorValue[1] == 0) && (In_ColorValue[2] == 0))
            {
                Tmp_A = 0;
            }

            // Hidden on both routes; only the animated route shows it again.
            Animation.Visibility = Visibility.Hidden;

            // Prefix test at position 0. "Animations_Meteor" passes, while "Animation_Breathing"
            // gives -1 because it lacks the "s", so it goes to the Style route.
            if (ItemStylesName[In_StyleIndex].IndexOf("Animations") == 0)
            {
                // Tags the static outline paths as stopped before the storyboard takes over.
                Path1.Tag = "Stop";
                Path2.Tag = "Stop";
                Path3.Tag = "Stop";
                Path4.Tag = "Stop";

                // Pauses for SleepTime after tagging, before the fills and the storyboard change.
                Thread.Sleep(SleepTime);

                // Colours the paths each animation uses with the chosen colour. Animated styles
                // with no case here (Rainbow, Magic, Flowing, Lightning) keep whatever fills their
                // paths already have.
                switch (ItemStylesName[In_StyleIndex])
                {
                    case "Animations_Patrolling":
                        Path5.Fill = new SolidColorBrush(Color.FromArgb(Tmp_A, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Path6.Fill = new SolidColorBrush(Color.FromArgb(Tmp_A, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Path7.Fill = new SolidColorBrush(Color.FromArgb(Tmp_A, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Path8.Fill = new SolidColorBrush(Color.FromArgb(Tmp_A, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        break;
                    case "Animations_Marquee":
                        Path74.Fill = new SolidColorBrush(Color.FromArgb(Tmp_A, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Path75.Fill = new SolidColorBrush(Color.FromArgb(Tmp_A, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Path76.Fill = new SolidColorBrush(Color.FromArgb(Tmp_A, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Path77.Fill = new SolidColorBrush(Color.FromArgb(Tmp_A, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        break;
                    case "Animations_Meteor":
                        Path66.Fill = new SolidColorBrush(Color.FromArgb(Tmp_A, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Path67.Fill = new SolidColorBrush(Color.FromArgb(Tmp_A, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Path68.Fill = new SolidColorBrush(Color.FromArgb(Tmp_A, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Path69.Fill = new SolidColorBrush(Color.FromArgb(Tmp_A, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        break;
                    case "Animations_Stack":
                        Path37.Fill = new SolidColorBrush(Color.FromArgb(Tmp_A, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Path38.Fill = new SolidColorBrush(Color.FromArgb(Tmp_A, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Path39.Fill = new SolidColorBrush(Color.FromArgb(Tmp_A, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Path40.Fill = new SolidColorBrush(Color.FromArgb(Tmp_A, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        break;
                    case "Animations_Dance":
                        Path17.Fill = new SolidColorBrush(Color.FromArgb(Tmp_A, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Path18.Fill = new SolidColorBrush(Color.FromArgb(Tmp_A, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Path19.Fill = new SolidColorBrush(Color.FromArgb(Tmp_A, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Path20.Fill = new SolidColorBrush(Color.FromArgb(Tmp_A, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        break;
                    case "Animations_Rhythm":
                        Path25.Fill = new SolidColorBrush(Color.FromArgb(Tmp_A, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Path26.Fill = new SolidColorBrush(Color.FromArgb(Tmp_A, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Path27.Fill = new SolidColorBrush(Color.FromArgb(Tmp_A, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Path28.Fill = new SolidColorBrush(Color.FromArgb(Tmp_A, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        break;
                    case "Animations_Whirling":
                        Path41.Fill = new SolidColorBrush(Color.FromArgb(Tmp_A, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Path42.Fill = new SolidColorBrush(Color.FromArgb(Tmp_A, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Path43.Fill = new SolidColorBrush(Color.FromArgb(Tmp_A, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Path44.Fill = new SolidColorBrush(Color.FromArgb(Tmp_A, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        break;
                    case "Animations_Twisting":
                        Path49.Fill = new SolidColorBrush(Color.FromArgb(Tmp_A, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Path50.Fill = new SolidColorBrush(Color.FromArgb(Tmp_A, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Path51.Fill = new SolidColorBrush(Color.FromArgb(Tmp_A, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Path52.Fill = new SolidColorBrush(Color.FromArgb(Tmp_A, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        break;
                    case "Animations_FadeIn":
                        // FadeIn takes its two colours from entries 0 and 1 of the main window's
                        // multi-colour table instead of from In_ColorValue, though its alpha still
                        // depends on whether In_ColorValue is black.
                        Path60.Fill = new SolidColorBrush(Color.FromArgb(Tmp_A, MainData.main_window.Array_MultiColorValue[0][0], MainData.main_window.Array_MultiColorValue[0][1], MainData.main_window.Array_MultiColorValue[0][2]));
                        Path60_Copy.Fill = new SolidColorBrush(Color.FromArgb(Tmp_A, MainData.main_window.Array_MultiColorValue[1][0], MainData.main_window.Array_MultiColorValue[1][1], MainData.main_window.Array_MultiColorValue[1][2]));
                        break;
                    case "Animations_Crossing":
                        Path57.Fill = new SolidColorBrush(Color.FromArgb(Tmp_A, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Path58.Fill = new SolidColorBrush(Color.FromArgb(Tmp_A, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Path59.Fill = new SolidColorBrush(Color.FromArgb(Tmp_A, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Path61.Fill = new SolidColorBrush(Color.FromArgb(Tmp_A, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        break;
                }

                // Shown before the storyboard lookup, so it stays visible even when no storyboard
                // is found.
                Animation.Visibility = Visibility.Visible;
                if (bRainbowMode)
                {
                    // These eight styles have a separate rainbow storyboard keyed by the name plus
                    // "_rainbow"; for example, Meteor in rainbow mode looks up
                    // "Animations_Meteor_rainbow". The other animated styles use their plain key
                    // even in rainbow mode.
                    if (ItemStylesName[In_StyleIndex].Equals("Animations_Marquee")
                    || ItemStylesName[In_StyleIndex].Equals("Animations_Meteor")
                    || ItemStylesName[In_StyleIndex].Equals("Animations_Stack")
                    || ItemStylesName[In_StyleIndex].Equals("Animations_Dance")
                    || ItemStylesName[In_StyleIndex].Equals("Animations_Whirling")
                    || ItemStylesName[In_StyleIndex].Equals("Animations_Twisting")
                    || ItemStylesName[In_StyleIndex].Equals("Animations_Rhythm")
                    || ItemStylesName[In_StyleIndex].Equals("Animations_Crossing"))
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
                // TryFindResource gives null when the key is missing, and the "as" cast gives null
                // when the resource is not a Storyboard. In either case nothing starts, and the
                // null stays in the slot, so the next call has nothing to stop.
                if (Array_Storyboard[0] != null)
                {
                    Array_Storyboard[0].Begin();
                }
            }
            else
            {
                // Static route: looks up a Style under the same name; the result may be null.
                StyleResource = this.TryFindResource(ItemStylesName[In_StyleIndex]) as Style;
                if (In_AllArea || (In_Area == 1))
                {
                    // The colour is applied to all four paths even when no Style is found, so a
                    // missing style still shows the new solid colour.
                    Path1.Fill = new SolidColorBrush(Color.FromArgb(Tmp_A, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Path2.Fill = new SolidColorBrush(Color.FromArgb(Tmp_A, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Path3.Fill = new SolidColorBrush(Color.FromArgb(Tmp_A, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Path4.Fill = new SolidColorBrush(Color.FromArgb(Tmp_A, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                    if (StyleResource != null)
                    {
                        // The Tag goes from "Stop" to "Start" across the style assignment: the new
                        // style is attached while the paths are tagged stopped, and only
                        // afterwards are they tagged to start.
                        Path1.Tag = "Stop";
                        Path2.Tag = "Stop";
                        Path3.Tag = "Stop";
                        Path4.Tag = "Stop";

                        // Blocks the calling thread for SleepTime (10 ms) between the tagging and
                        // the style change.
                        Thread.Sleep(SleepTime);

                        // All four paths share the same Style instance.
                        Path1.Style = StyleResource;
                        Path2.Style = StyleResource;
                        Path3.Style = StyleResource;
                        Path4.Style = StyleResource;

                        Path1.Tag = "Start";
                        Path2.Tag = "Start";
                        Path3.Tag = "Start";
                        Path4.Tag = "Start";
                    }
                }
            }
        }
    }
}
