/*
 * Builds the front-panel lighting preview for one graphics card from a style index, colour and
 * rainbow flag. SetStyleEffect stops the storyboard kept from the previous call, hides every
 * effect layer and then takes one of two paths. Style names starting with "Animations" show and
 * colour one layer through ApplyColor, then begin a storyboard resource of the same name, or its
 * "_rainbow" variant. Every other name applies a Style resource to the Steady shape.
 * Array_Storyboard carries the running storyboard from one call to the next so that it can be
 * stopped.
 */
using System;
using System.Threading;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;

namespace UC_Mystic_Light.Animation_VGA
{
    public partial class UC_Panel_2080Ti_TRIO_Front : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Holds the Style found on the last non-"Animations" call; it is null when no resource
        /// matched that name.
        /// </summary>
        private Style StyleResource;

        /// <summary>
        /// Has one slot for the storyboard begun by the latest "Animations" call. Style-path calls
        /// leave it unchanged, so the next call stops that storyboard again.
        /// </summary>
        private Storyboard[] Array_Storyboard = new Storyboard[1];

        /// <summary>
        /// Milliseconds the calling thread is blocked after Steady.Tag is set to "Stop".
        /// </summary>
        private int SleepTime = 10;

        /// <summary>
        /// In_StyleIndex selects a name here, which is then used as a switch case and a resource
        /// key. Names starting with "Animation_" (indices 0 and 17–20) go to the Style path. Index
        /// 21 repeats index 1, so both show the Rainbow layer. Any index outside 0–21 throws
        /// IndexOutOfRangeException.
        /// </summary>
        private string[] ItemStylesName = new string[]
        {
            "Animation_Off", "Animations_Rainbow", "Animations_RainDrop", "Animations_Magic", "Animations_Patrolling",
            "Animations_Streaming", "Animations_Lightning", "Animations_Wave", "Animations_Marquee", "Animations_Meteor",
            "Animations_Stack", "Animations_Rhythm", "Animations_Flowing", "Animations_Whirling", "Animations_Twisting",
            "Animations_Laminating", "Animations_FadeIn", "Animation_NoAnimation", "Animation_Breathing", "Animation_Flashing",
            "Animation_Doubleflashing", "Animations_Rainbow"
        };

        // Effects that have a separate "_rainbow" storyboard when rainbow mode is on.
        private static readonly string[] RainbowStoryboardStyles = new string[]
        {
            "Animations_Marquee", "Animations_Meteor", "Animations_Stack", "Animations_Flowing", "Animations_Whirling",
            "Animations_Twisting", "Animations_Rhythm", "Animations_RainDrop", "Animations_Laminating"
        };

        /// <summary>
        /// Creates the named XAML elements used by SetStyleEffect, so this must run before any call
        /// to it.
        /// </summary>
        public UC_Panel_2080Ti_TRIO_Front()
        {
            InitializeComponent();
        }

        /// <summary>
        /// In_ColorValue is read as red, green and blue at indices 0–2, so it needs at least three
        /// bytes. Only area 1 or an all-area call affects this panel.
        /// </summary>
        public void SetStyleEffect(bool In_AllArea, int In_Area, int In_StyleIndex, byte[] In_ColorValue, bool bRainbowMode = false)
        {
            // Returns before any storyboard is stopped, so a call for another area leaves this
            // panel's current effect running.
            if (!In_AllArea && In_Area != 1)
            {
                return;
            }

            foreach (Storyboard storyboard in Array_Storyboard)
            {
                if (storyboard != null)
                {
                    storyboard.Stop();
                }
            }

            // Pure black becomes fully transparent: {0,0,0} gives alpha 0 and hides the coloured
            // shapes, while {0,0,1} keeps alpha 255.
            byte alpha = 255;
            if (In_ColorValue[0] == 0 && In_ColorValue[1] == 0 && In_ColorValue[2] == 0)
            {
                alpha = 0;
            }

            // Every effect layer is listed so that at most one is visible after the switch. A
            // layer missing from this list could stay visible from an earlier effect.
            UIElement[] effectLayers = new UIElement[]
            {
                Patrolling, Streaming, Magic, Rainbow, Flowing, Flowing_R, Rhythm, Rhythm_R, Stack, Stack_R,
                Whirling, Whirling_R, Twisting, Twisting_R, Fade_in, Lightning, Meteor, Meteor_R, Marquee, Marquee_R,
                Raindrop, Raindrop_R, Laminating, Laminating_R, Wave
            };
            foreach (UIElement layer in effectLayers)
            {
                layer.Visibility = Visibility.Hidden;
            }
            // Steady stays visible on the Style path. The animation path hides it again once a
            // layer is chosen.
            Steady.Visibility = Visibility.Visible;

            string styleName = ItemStylesName[In_StyleIndex];

            // An index of 0 means the name begins with "Animations", the plural prefix that the
            // "Animation_" names lack.
            if (styleName.IndexOf("Animations") == 0)
            {
                // Tag stays "Stop" on this path because Steady is hidden below. Only the Style
                // path sets it back to "Start".
                Steady.Tag = "Stop";
                Thread.Sleep(SleepTime);

                // Each of the 16 distinct "Animations" names has a case, so exactly one layer is
                // shown on this path.
                switch (styleName)
                {
                    case "Animations_Rainbow":
                        // Rainbow, Magic, Streaming and Lightning get no colour, so the passed
                        // colour affects them only through their storyboards, if at all.
                        Rainbow.Visibility = Visibility.Visible;
                        break;
                    case "Animations_RainDrop":
                        // In rainbow mode the break inside the if skips ApplyColor, so the "_R"
                        // layer keeps its own colours.
                        if (bRainbowMode)
                        {
                            Raindrop_R.Visibility = Visibility.Visible;
                            break;
                        }
                        Raindrop.Visibility = Visibility.Visible;
                        ApplyColor(alpha, In_ColorValue, Raindrop);
                        break;
                    case "Animations_Magic":
                        Magic.Visibility = Visibility.Visible;
                        break;
                    case "Animations_Patrolling":
                        Patrolling.Visibility = Visibility.Visible;
                        // Patrolling colours twelve path shapes rather than the layer itself.
                        ApplyColor(alpha, In_ColorValue, Path_1, Path_2, Path_3, Path_4, Path_5, Path_6,
                            Path_7, Path_8, Path_9, Path_10, Path_11, Path_12);
                        break;
                    case "Animations_Streaming":
                        Streaming.Visibility = Visibility.Visible;
                        break;
                    case "Animations_Lightning":
                        Lightning.Visibility = Visibility.Visible;
                        break;
                    case "Animations_Wave":
                        Wave.Visibility = Visibility.Visible;
                        // Wave is coloured even though it has no rainbow variant. It is not in
                        // RainbowStoryboardStyles, so its plain storyboard is used.
                        ApplyColor(alpha, In_ColorValue, up12, down12, up12_Copy, down12_Copy);
                        break;
                    case "Animations_Marquee":
                        if (bRainbowMode)
                        {
                            Marquee_R.Visibility = Visibility.Visible;
                            break;
                        }
                        Marquee.Visibility = Visibility.Visible;
                        ApplyColor(alpha, In_ColorValue, Marquee);
                        break;
                    case "Animations_Meteor":
                        if (bRainbowMode)
                        {
                            Meteor_R.Visibility = Visibility.Visible;
                            break;
                        }
                        Meteor.Visibility = Visibility.Visible;
                        ApplyColor(alpha, In_ColorValue, Meteor);
                        break;
                    case "Animations_Stack":
                        if (bRainbowMode)
                        {
                            Stack_R.Visibility = Visibility.Visible;
                            break;
                        }
                        Stack.Visibility = Visibility.Visible;
                        // Stack colours six upper and twelve lower shapes one by one.
                        ApplyColor(alpha, In_ColorValue, up__1, up__2, up__3, up__4, up__5, up__6,
                            down__1, down__2, down__3, down__4, down__5, down__6,
                            down__7, down__8, down__9, down__10, down__11, down__12);
                        break;
                    case "Animations_Laminating":
                        if (bRainbowMode)
                        {
                            Laminating_R.Visibility = Visibility.Visible;
                            break;
                        }
                        Laminating.Visibility = Visibility.Visible;
                        // Laminating colours eighteen shapes in three rows of six.
                        ApplyColor(alpha, In_ColorValue, up10_Copy1, up10_Copy2, up10_Copy3, up10_Copy4, up10_Copy5, up10_Copy6,
                            down_d1, down_d2, down_d3, down_d4, down_d5, down_d6,
                            down10_Copy1, down10_Copy2, down10_Copy3, down10_Copy4, down10_Copy5, down10_Copy6);
                        break;
                    case "Animations_Rhythm":
                        if (bRainbowMode)
                        {
                            Rhythm_R.Visibility = Visibility.Visible;
                            break;
                        }
                        Rhythm.Visibility = Visibility.Visible;
                        ApplyColor(alpha, In_ColorValue, up3, down3);
                        break;
                    case "Animations_Flowing":
                        if (bRainbowMode)
                        {
                            Flowing_R.Visibility = Visibility.Visible;
                            break;
                        }
                        Flowing.Visibility = Visibility.Visible;
                        ApplyColor(alpha, In_ColorValue, up1, down1);
                        break;
                    case "Animations_Whirling":
                        if (bRainbowMode)
                        {
                            Whirling_R.Visibility = Visibility.Visible;
                            break;
                        }
                        Whirling.Visibility = Visibility.Visible;
                        ApplyColor(alpha, In_ColorValue, up5, down5);
                        break;
                    case "Animations_Twisting":
                        if (bRainbowMode)
                        {
                            Twisting_R.Visibility = Visibility.Visible;
                            break;
                        }
                        Twisting.Visibility = Visibility.Visible;
                        ApplyColor(alpha, In_ColorValue, up7, down7);
                        break;
                    // FadeIn uses In_ColorValue only for alpha. Its two fills come from the first
                    // two entries of the main window's multi-colour array, and each entry needs
                    // three bytes.
                    case "Animations_FadeIn":
                        Fade_in.Visibility = Visibility.Visible;
                        F_in.Fill = new SolidColorBrush(Color.FromArgb(alpha,
                            MainData.main_window.Array_MultiColorValue[0][0],
                            MainData.main_window.Array_MultiColorValue[0][1],
                            MainData.main_window.Array_MultiColorValue[0][2]));
                        F_in1.Fill = new SolidColorBrush(Color.FromArgb(alpha,
                            MainData.main_window.Array_MultiColorValue[1][0],
                            MainData.main_window.Array_MultiColorValue[1][1],
                            MainData.main_window.Array_MultiColorValue[1][2]));
                        break;
                }

                // The steady base is hidden so that only the chosen effect layer shows.
                Steady.Visibility = Visibility.Hidden;

                // For example, Meteor in rainbow mode looks up "Animations_Meteor_rainbow".
                // Rainbow, Magic and the other unlisted names use their plain key even in rainbow
                // mode.
                if (bRainbowMode && Array.IndexOf(RainbowStoryboardStyles, styleName) >= 0)
                {
                    Array_Storyboard[0] = TryFindResource(styleName + "_rainbow") as Storyboard;
                }
                else
                {
                    Array_Storyboard[0] = TryFindResource(styleName) as Storyboard;
                }

                // TryFindResource gives null for an unknown key, so the layer is shown but stays
                // unanimated.
                if (Array_Storyboard[0] != null)
                {
                    Array_Storyboard[0].Begin();
                }
            }
            else
            {
                // For example, index 18 looks up a Style keyed "Animation_Breathing".
                StyleResource = TryFindResource(styleName) as Style;
                if (In_AllArea || In_Area == 1)
                {
                    // Steady gets the solid colour even when no Style was found, so that name
                    // shows a static fill.
                    Steady.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    if (StyleResource != null)
                    {
                        // The new Style is applied between setting Tag to "Stop", then waiting
                        // SleepTime, and setting it to "Start". The Tag change therefore happens
                        // after the Style is in place.
                        Steady.Tag = "Stop";
                        Thread.Sleep(SleepTime);
                        Steady.Style = StyleResource;
                        Steady.Tag = "Start";
                    }
                }
            }
        }

        /// <summary>
        /// Builds a separate brush for each shape, so no two shapes share a brush instance. The
        /// color array needs at least three bytes.
        /// </summary>
        private static void ApplyColor(byte alpha, byte[] color, params Shape[] shapes)
        {
            foreach (Shape shape in shapes)
            {
                shape.Fill = new SolidColorBrush(Color.FromArgb(alpha, color[0], color[1], color[2]));
            }
        }
    }
}
