/*
 * Shows an effect preview on a panel of WPF shapes: given an index into a table of effect names
 * and an RGB color, it either starts a named Storyboard on an overlay layer or applies a named
 * Style to twelve pairs of path shapes. SetStyleEffect is the single entry point. It stops the
 * Storyboard started by the previous call, hides every overlay, and then branches on whether the
 * chosen name begins with "Animations". The storyboard branch shows one overlay, recolors some of
 * its shapes and begins the matching resource. The style branch recolors the paired paths and
 * swaps their Style, toggling their Tag between "Stop" and "Start" around the swap. Because it
 * touches WPF elements and calls Thread.Sleep, it must run on the control's dispatcher thread, and
 * it blocks that thread briefly.
 */
using System;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace UC_Mystic_Light.Animation_VGA
{
    /// <summary>
    /// Interaction logic for UC_Panel_2080_SEA.xaml
    /// </summary>
    public partial class UC_Panel_2080_SEA : UserControl
    {
        /// <summary>
        /// Holds the last Style looked up by name in the style branch. It is overwritten on every
        /// call that takes that branch, and becomes null when no resource by that name is a Style.
        /// </summary>
        Style StyleResource;
        /// <summary>
        /// Holds a single slot for the currently running Storyboard. Slot 0 is the only one
        /// assigned, and each call stops whatever it holds before choosing a new effect.
        /// </summary>
        Storyboard[] Array_Storyboard = new Storyboard[1];

        /// <summary>
        /// Gives the pause in milliseconds between tagging the paths "Stop" and changing the
        /// visuals. It blocks the calling (UI) thread for that long on every animated or restyled
        /// call.
        /// </summary>
        int SleepTime = 10;

        /// <summary>
        /// Maps In_StyleIndex to a resource key and to the branch SetStyleEffect takes. Valid
        /// indexes are 0 to 16, and any other index throws IndexOutOfRangeException when the table
        /// is read. Entries beginning with "Animations" (indexes 1–11 and 16) go to the Storyboard
        /// branch. Entries beginning with "Animation_" (0 and 12–15) go to the Style branch. Index
        /// 16 repeats "Animations_Rainbow", so it behaves exactly like index 1.
        /// </summary>
        string[] ItemStylesName = { "Animation_Off", "Animations_Rainbow", "Animations_Magic", "Animations_Patrolling", "Animations_Streaming", "Animations_Lightning", "Animations_Marquee", "Animations_Meteor", "Animations_Stack", "Animations_Pendulum", "Animations_Jumping", "Animations_FadeIn", "Animation_NoAnimation", "Animation_Breathing", "Animation_Flashing", "Animation_Doubleflashing", "Animations_Rainbow" };

        /// <summary>
        /// Builds the named elements declared in the companion markup. Every field such as Path_1,
        /// Rainbow or _12path is only usable after InitializeComponent has run.
        /// </summary>
        public UC_Panel_2080_SEA()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Applies effect In_StyleIndex using the first three bytes of In_ColorValue as red, green
        /// and blue. In_ColorValue must be non-null and hold at least three bytes. In_AllArea or an
        /// In_Area of 0 selects this panel, and any other area leaves it untouched. bRainbowMode
        /// picks the "_R" overlay and the "_rainbow" storyboard for the five effects that have
        /// them.
        /// </summary>
        public void SetStyleEffect(bool In_AllArea, int In_Area, int In_StyleIndex, byte[] In_ColorValue, bool bRainbowMode = false)
        {

            // Returns before anything is stopped or hidden. For example, (false, 2) returns at
            // once, while (true, 2) and (false, 0) both proceed.
            if (In_AllArea == false && In_Area != 0) return;
            // Stops the previous Storyboard first so that two effects never run at once. The null
            // check covers the first call, when the slot is still empty.
            for (int i = 0; i < Array_Storyboard.Length; i++)
            {
                if (Array_Storyboard[i] != null)
                {
                    Array_Storyboard[i].Stop();
                }
            }

            // Makes pure black mean "off" by turning it transparent instead of drawing black. For
            // example, {0,0,0} gives alpha 0x00, while {0,0,1} keeps alpha 0xFF. This alpha is
            // reused for every brush below, including those built from Array_MultiColorValue.
            byte alpha = 0xFF;
            if (In_ColorValue[0] == 0 && In_ColorValue[1] == 0 && In_ColorValue[2] == 0) alpha = 0x00;
            // Hides every overlay layer so that only the one chosen below becomes visible. Hidden
            // keeps each layer's layout space, unlike Collapsed.
            Patrolling.Visibility = Visibility.Hidden;
            Streaming.Visibility = Visibility.Hidden;
            Magic.Visibility = Visibility.Hidden;
            Rainbow.Visibility = Visibility.Hidden;
            Pendulum.Visibility = Visibility.Hidden;
            Pendulum_R.Visibility = Visibility.Hidden;
            Jumping.Visibility = Visibility.Hidden;
            Jumping_R.Visibility = Visibility.Hidden;
            Stack.Visibility = Visibility.Hidden;
            Stack_R.Visibility = Visibility.Hidden;
            FadeIn.Visibility = Visibility.Hidden;
            Lighting.Visibility = Visibility.Hidden;

            // These four layers hold the single-color and "_R" variants for Meteor and Marquee.
            // They are hidden here with the rest because bRainbowMode decides below which variant
            // to show.
            Meteor.Visibility = Visibility.Hidden;
            Meteor_R.Visibility = Visibility.Hidden;
            Marquee.Visibility = Visibility.Hidden;
            Marquee_R.Visibility = Visibility.Hidden;

            // Shows the base shape group by default. It stays visible for the Style branch and is
            // hidden again at the end of the Storyboard branch.
            _12path.Visibility = Visibility.Visible;

            // Chooses the branch by prefix: only names starting with "Animations" have IndexOf
            // equal to 0. "Animation_Off" does not qualify, because it differs at the ninth
            // character. So indexes 0 and 12–15 fall to the else branch.
            if (ItemStylesName[In_StyleIndex].IndexOf("Animations") == 0)
            {
                // Tags all 24 base paths "Stop" before switching to an overlay animation. Each
                // Path_n is paired with path(24−n), from Path_1/path23 to Path_12/path12, the same
                // pairing the Style branch uses.
                Path_1.Tag = "Stop";
                path23.Tag = "Stop";
                Path_2.Tag = "Stop";
                path22.Tag = "Stop";
                Path_3.Tag = "Stop";
                path21.Tag = "Stop";
                Path_4.Tag = "Stop";
                path20.Tag = "Stop";
                Path_5.Tag = "Stop";
                path19.Tag = "Stop";
                Path_6.Tag = "Stop";
                path18.Tag = "Stop";
                Path_7.Tag = "Stop";
                path17.Tag = "Stop";
                Path_8.Tag = "Stop";
                path16.Tag = "Stop";
                Path_9.Tag = "Stop";
                path15.Tag = "Stop";
                Path_10.Tag = "Stop";
                path14.Tag = "Stop";
                Path_11.Tag = "Stop";
                path13.Tag = "Stop";
                Path_12.Tag = "Stop";
                path12.Tag = "Stop";

                // Pauses SleepTime ms after retagging and before the overlay is shown, on the
                // calling thread.
                Thread.Sleep(SleepTime);
                // Only one overlay becomes visible per call. Effects without extra coloring
                // (Rainbow, Magic, Streaming, Lightning) just show their layer.
                switch (ItemStylesName[In_StyleIndex])
                {
                    // Reached for both index 1 and index 16, since they share this name.
                    case "Animations_Rainbow":
                        Rainbow.Visibility = Visibility.Visible;
                        break;
                    case "Animations_Magic":
                        Magic.Visibility = Visibility.Visible;
                        break;
                    // Patrolling has no rainbow variant, so bRainbowMode is ignored here and the
                    // layer is always colored with the given color.
                    case "Animations_Patrolling":
                        Patrolling.Visibility = Visibility.Visible;
                        // Recolors fourteen shapes: Path_24, its copy, and path through path11.
                        // Each gets its own new SolidColorBrush with the same ARGB value.
                        Path_24.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Path_24_Copy.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        
                        path.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        path1.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        path2.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        path3.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        path4.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        path5.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        path6.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        path7.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        path8.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        path9.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        path10.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        path11.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        break;
                    case "Animations_Streaming":
                        Streaming.Visibility = Visibility.Visible;
                        break;
                    case "Animations_Lightning":
                        Lighting.Visibility = Visibility.Visible;
                        break;
                    // For Marquee, Meteor, Stack, Pendulum and Jumping, rainbow mode shows the
                    // "_R" layer without touching any fill. Otherwise the plain layer is shown and
                    // a few of its shapes are recolored.
                    case "Animations_Marquee":
                        if (bRainbowMode == true)
                        {
                            Marquee_R.Visibility = Visibility.Visible;
                        }
                        else
                        {
                            Marquee.Visibility = Visibility.Visible;
                            // Recolors three Marquee shapes (LED_1_21, ___Path_middle20, top25)
                            // with the given color and alpha.
                            LED_1_21.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));


                            ___Path_middle20.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));


                            top25.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));


                        }
                        break;
                    // Follows the same pattern as Marquee, recoloring LED_1_3, ___Path_middle3 and
                    // top8 only when not in rainbow mode.
                    case "Animations_Meteor":
                        if (bRainbowMode == true)
                        {
                            Meteor_R.Visibility = Visibility.Visible;
                        }
                        else
                        {
                            Meteor.Visibility = Visibility.Visible;
                            LED_1_3.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                            ___Path_middle3.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                            top8.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                        }
                        break;
                    // Stack recolors six LED/middle/top triples when not in rainbow mode. The LED
                    // index skips 12, going 11, 13, 14…17, while the middle indexes run 11–16 and
                    // the top indexes 16–21.
                    case "Animations_Stack":
                        if (bRainbowMode == true)
                        {
                            Stack_R.Visibility = Visibility.Visible;
                        }
                        else
                        {
                            Stack.Visibility = Visibility.Visible;

                            LED_1_11.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                            ___Path_middle11.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                            top16.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                            LED_1_13.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                            ___Path_middle12.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                            top17.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                            LED_1_14.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                            ___Path_middle13.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                            top18.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                            LED_1_15.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                            ___Path_middle14.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                            top19.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                            LED_1_16.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                            ___Path_middle15.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                            top20.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                            LED_1_17.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                            ___Path_middle16.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                            top21.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        }
                        break;
                    // Pendulum recolors one triple (LED_1_19, ___Path_middle18, top23) when not in
                    // rainbow mode.
                    case "Animations_Pendulum":
                        if (bRainbowMode == true)
                        {
                            Pendulum_R.Visibility = Visibility.Visible;
                        }
                        else
                        {
                            Pendulum.Visibility = Visibility.Visible;
                            LED_1_19.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));


                            ___Path_middle18.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));


                            top23.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                        }
                        break;
                    // Jumping recolors two triples (indexes 24/23/28 and 25/24/29) when not in
                    // rainbow mode.
                    case "Animations_Jumping":
                        if (bRainbowMode == true)
                        {
                            Jumping_R.Visibility = Visibility.Visible;
                        }
                        else
                        {
                            Jumping.Visibility = Visibility.Visible;
                            LED_1_24.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));


                            ___Path_middle23.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));


                            top28.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));


                            LED_1_25.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));


                            ___Path_middle24.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));


                            top29.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));


                        }
                        break;
                    // FadeIn has no "_R" variant and ignores bRainbowMode for its layer.
                    case "Animations_FadeIn":
                        FadeIn.Visibility = Visibility.Visible;
                        // Takes its colors from MainData.main_window.Array_MultiColorValue rather
                        // than In_ColorValue. Entry 0 colors the first triple and entry 1 the
                        // second, so that array must hold at least two entries of three bytes.
                        // Alpha still comes from In_ColorValue, so passing black makes both colors
                        // transparent whatever the array holds.
                        LED_1_29.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, MainData.main_window.Array_MultiColorValue[0][0], MainData.main_window.Array_MultiColorValue[0][1], MainData.main_window.Array_MultiColorValue[0][2]));


                        ___Path_middle28.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, MainData.main_window.Array_MultiColorValue[0][0], MainData.main_window.Array_MultiColorValue[0][1], MainData.main_window.Array_MultiColorValue[0][2]));


                        top33.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, MainData.main_window.Array_MultiColorValue[0][0], MainData.main_window.Array_MultiColorValue[0][1], MainData.main_window.Array_MultiColorValue[0][2]));


                        // Colors the second triple from entry 1.
                        LED_1_31.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, MainData.main_window.Array_MultiColorValue[1][0], MainData.main_window.Array_MultiColorValue[1][1], MainData.main_window.Array_MultiColorValue[1][2]));


                        ___Path_middle30.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, MainData.main_window.Array_MultiColorValue[1][0], MainData.main_window.Array_MultiColorValue[1][1], MainData.main_window.Array_MultiColorValue[1][2]));


                        top35.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, MainData.main_window.Array_MultiColorValue[1][0], MainData.main_window.Array_MultiColorValue[1][1], MainData.main_window.Array_MultiColorValue[1][2]));
                        break;
                }

                // Hides the base shapes once an overlay has been chosen, so only the overlay shows
                // during the animation.
                _12path.Visibility = Visibility.Hidden;

                // Picks the Storyboard key. In rainbow mode the five effects with "_R" layers load
                // "<name>_rainbow", and all others load the plain name. For example, index 7 with
                // rainbow mode loads "Animations_Meteor_rainbow", while index 1 loads
                // "Animations_Rainbow" either way.
                if (bRainbowMode == true)
                {

                    if (ItemStylesName[In_StyleIndex].Equals("Animations_Marquee") || ItemStylesName[In_StyleIndex].Equals("Animations_Meteor") || ItemStylesName[In_StyleIndex].Equals("Animations_Stack") ||
                        ItemStylesName[In_StyleIndex].Equals("Animations_Pendulum") || ItemStylesName[In_StyleIndex].Equals("Animations_Jumping"))
                    {
                        Array_Storyboard[0] = this.TryFindResource(ItemStylesName[In_StyleIndex] + "_rainbow") as Storyboard;
                    }
                    else
                    {
                        // Loads the plain key for rainbow mode on effects without a "_rainbow"
                        // variant.
                        Array_Storyboard[0] = this.TryFindResource(ItemStylesName[In_StyleIndex]) as Storyboard;
                    }

                }
                else
                {
                    // Uses the effect name itself as the key when not in rainbow mode.
                    Array_Storyboard[0] = this.TryFindResource(ItemStylesName[In_StyleIndex]) as Storyboard;
                }

                // TryFindResource returns null when the key is not found, and the as-cast yields
                // null for a non-Storyboard. In that case nothing is started, but the overlay
                // stays visible and the slot holds null for the next call's stop loop.
                if (Array_Storyboard[0] != null) Array_Storyboard[0].Begin();
            }
            else
            {
                // The Style branch handles Off, NoAnimation, Breathing, Flashing and
                // Doubleflashing. It never assigns Array_Storyboard, so the Storyboard stopped at
                // the top stays stopped and referenced. The lookup runs before the color switch,
                // and the fills below are applied even when no Style is found.
                StyleResource = this.TryFindResource(ItemStylesName[In_StyleIndex]) as Style;
                // Repeats the early-return condition from the top of the method, so this branch
                // runs whenever the method gets this far.
                if (In_AllArea == true || In_Area == 0)
                {
                    // Breathing and Doubleflashing take a separate color per pair from the shared
                    // multicolor table. Every other name uses In_ColorValue for all 24 paths.
                    switch (ItemStylesName[In_StyleIndex])
                    {
                        // Both labels share one body, so these two effects color the pairs
                        // identically.
                        case "Animation_Breathing":
                        case "Animation_Doubleflashing":

                            // Assigns the table in reverse order: Path_1/path23 get entry 11,
                            // Path_2/path22 get entry 10, and so on down to Path_12/path12 with
                            // entry 0. The table must therefore hold at least twelve entries of
                            // three bytes, or indexing throws.
                            Path_1.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, MainData.main_window.Array_MultiColorValue[11][0], MainData.main_window.Array_MultiColorValue[11][1], MainData.main_window.Array_MultiColorValue[11][2]));
                            path23.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, MainData.main_window.Array_MultiColorValue[11][0], MainData.main_window.Array_MultiColorValue[11][1], MainData.main_window.Array_MultiColorValue[11][2]));

                            Path_2.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, MainData.main_window.Array_MultiColorValue[10][0], MainData.main_window.Array_MultiColorValue[10][1], MainData.main_window.Array_MultiColorValue[10][2]));
                            path22.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, MainData.main_window.Array_MultiColorValue[10][0], MainData.main_window.Array_MultiColorValue[10][1], MainData.main_window.Array_MultiColorValue[10][2]));

                            Path_3.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, MainData.main_window.Array_MultiColorValue[9][0], MainData.main_window.Array_MultiColorValue[9][1], MainData.main_window.Array_MultiColorValue[9][2]));
                            path21.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, MainData.main_window.Array_MultiColorValue[9][0], MainData.main_window.Array_MultiColorValue[9][1], MainData.main_window.Array_MultiColorValue[9][2]));

                            Path_4.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, MainData.main_window.Array_MultiColorValue[8][0], MainData.main_window.Array_MultiColorValue[8][1], MainData.main_window.Array_MultiColorValue[8][2]));
                            path20.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, MainData.main_window.Array_MultiColorValue[8][0], MainData.main_window.Array_MultiColorValue[8][1], MainData.main_window.Array_MultiColorValue[8][2]));

                            Path_5.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, MainData.main_window.Array_MultiColorValue[7][0], MainData.main_window.Array_MultiColorValue[7][1], MainData.main_window.Array_MultiColorValue[7][2]));
                            path19.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, MainData.main_window.Array_MultiColorValue[7][0], MainData.main_window.Array_MultiColorValue[7][1], MainData.main_window.Array_MultiColorValue[7][2]));

                            Path_6.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, MainData.main_window.Array_MultiColorValue[6][0], MainData.main_window.Array_MultiColorValue[6][1], MainData.main_window.Array_MultiColorValue[6][2]));
                            path18.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, MainData.main_window.Array_MultiColorValue[6][0], MainData.main_window.Array_MultiColorValue[6][1], MainData.main_window.Array_MultiColorValue[6][2]));

                            Path_7.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, MainData.main_window.Array_MultiColorValue[5][0], MainData.main_window.Array_MultiColorValue[5][1], MainData.main_window.Array_MultiColorValue[5][2]));
                            path17.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, MainData.main_window.Array_MultiColorValue[5][0], MainData.main_window.Array_MultiColorValue[5][1], MainData.main_window.Array_MultiColorValue[5][2]));

                            Path_8.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, MainData.main_window.Array_MultiColorValue[4][0], MainData.main_window.Array_MultiColorValue[4][1], MainData.main_window.Array_MultiColorValue[4][2]));
                            path16.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, MainData.main_window.Array_MultiColorValue[4][0], MainData.main_window.Array_MultiColorValue[4][1], MainData.main_window.Array_MultiColorValue[4][2]));

                            Path_9.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, MainData.main_window.Array_MultiColorValue[3][0], MainData.main_window.Array_MultiColorValue[3][1], MainData.main_window.Array_MultiColorValue[3][2]));
                            path15.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, MainData.main_window.Array_MultiColorValue[3][0], MainData.main_window.Array_MultiColorValue[3][1], MainData.main_window.Array_MultiColorValue[3][2]));

                            Path_10.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, MainData.main_window.Array_MultiColorValue[2][0], MainData.main_window.Array_MultiColorValue[2][1], MainData.main_window.Array_MultiColorValue[2][2]));
                            path14.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, MainData.main_window.Array_MultiColorValue[2][0], MainData.main_window.Array_MultiColorValue[2][1], MainData.main_window.Array_MultiColorValue[2][2]));

                            Path_11.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, MainData.main_window.Array_MultiColorValue[1][0], MainData.main_window.Array_MultiColorValue[1][1], MainData.main_window.Array_MultiColorValue[1][2]));
                            path13.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, MainData.main_window.Array_MultiColorValue[1][0], MainData.main_window.Array_MultiColorValue[1][1], MainData.main_window.Array_MultiColorValue[1][2]));

                            // The last pair takes entry 0, completing the reversed 11→0 mapping
                            // across all twelve pairs.
                            Path_12.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, MainData.main_window.Array_MultiColorValue[0][0], MainData.main_window.Array_MultiColorValue[0][1], MainData.main_window.Array_MultiColorValue[0][2]));
                            path12.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, MainData.main_window.Array_MultiColorValue[0][0], MainData.main_window.Array_MultiColorValue[0][1], MainData.main_window.Array_MultiColorValue[0][2]));

                            break;

                        // Covers Animation_Off, Animation_NoAnimation and Animation_Flashing. All
                        // 24 paths get the same brush color, and with a black input alpha is 0, so
                        // they turn fully transparent.
                        default:
                            Path_1.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            path23.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                            Path_2.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            path22.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                            Path_3.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            path21.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                            Path_4.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            path20.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                            Path_5.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            path19.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                            Path_6.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            path18.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                            Path_7.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            path17.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                            Path_8.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            path16.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                            Path_9.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            path15.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                            Path_10.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            path14.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                            Path_11.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            path13.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                            Path_12.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            path12.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            break;
                    }


                    // Without a matching Style, the paths keep their fills from above but retain
                    // their previous Style and Tag values.
                    if (StyleResource != null)
                    {
                        // Sets every Tag to "Stop" before restyling and back to "Start" afterward.
                        // Anything that reacts to Tag therefore sees a Stop-to-Start change on
                        // each call, even when the same Style is reapplied.
                        Path_1.Tag = "Stop";
                        path23.Tag = "Stop";
                        Path_2.Tag = "Stop";
                        path22.Tag = "Stop";
                        Path_3.Tag = "Stop";
                        path21.Tag = "Stop";
                        Path_4.Tag = "Stop";
                        path20.Tag = "Stop";
                        Path_5.Tag = "Stop";
                        path19.Tag = "Stop";
                        Path_6.Tag = "Stop";
                        path18.Tag = "Stop";
                        Path_7.Tag = "Stop";
                        path17.Tag = "Stop";
                        Path_8.Tag = "Stop";
                        path16.Tag = "Stop";
                        Path_9.Tag = "Stop";
                        path15.Tag = "Stop";
                        Path_10.Tag = "Stop";
                        path14.Tag = "Stop";
                        Path_11.Tag = "Stop";
                        path13.Tag = "Stop";
                        Path_12.Tag = "Stop";
                        path12.Tag = "Stop";
                        // Waits SleepTime ms between the "Stop" tags and the Style swap, on the
                        // calling thread.
                        Thread.Sleep(SleepTime);
                        // Assigns the one looked-up Style instance to all 24 paths, in the same
                        // Path_n/path(24−n) pair order as the tags.
                        Path_1.Style = StyleResource;
                        path23.Style = StyleResource;
                        Path_2.Style = StyleResource;
                        path22.Style = StyleResource;
                        Path_3.Style = StyleResource;
                        path21.Style = StyleResource;
                        Path_4.Style = StyleResource;
                        path20.Style = StyleResource;
                        Path_5.Style = StyleResource;
                        path19.Style = StyleResource;
                        Path_6.Style = StyleResource;
                        path18.Style = StyleResource;
                        Path_7.Style = StyleResource;
                        path17.Style = StyleResource;
                        Path_8.Style = StyleResource;
                        path16.Style = StyleResource;
                        Path_9.Style = StyleResource;
                        path15.Style = StyleResource;
                        Path_10.Style = StyleResource;
                        path14.Style = StyleResource;
                        Path_11.Style = StyleResource;
                        path13.Style = StyleResource;
                        Path_12.Style = StyleResource;
                        path12.Style = StyleResource;
                        // Marks every path "Start" only after all 24 have the new Style, so no
                        // path is started while another still carries the old one.
                        Path_1.Tag = "Start";
                        path23.Tag = "Start";
                        Path_2.Tag = "Start";
                        path22.Tag = "Start";
                        Path_3.Tag = "Start";
                        path21.Tag = "Start";
                        Path_4.Tag = "Start";
                        path20.Tag = "Start";
                        Path_5.Tag = "Start";
                        path19.Tag = "Start";
                        Path_6.Tag = "Start";
                        path18.Tag = "Start";
                        Path_7.Tag = "Start";
                        path17.Tag = "Start";
                        Path_8.Tag = "Start";
                        path16.Tag = "Start";
                        Path_9.Tag = "Start";
                        path15.Tag = "Start";
                        Path_10.Tag = "Start";
                        path14.Tag = "Start";
                        Path_11.Tag = "Start";
                        path13.Tag = "Start";
                        Path_12.Tag = "Start";
                        path12.Tag = "Start";

                    }
                }


            }
        }







    }
}
