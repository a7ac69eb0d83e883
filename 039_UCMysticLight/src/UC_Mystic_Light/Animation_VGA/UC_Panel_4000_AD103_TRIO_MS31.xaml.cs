/*
 * Shows a lighting effect on a graphics-card panel drawing by recolouring named shapes and either
 * starting a storyboard or applying a style. SetStyleEffect does all the work: it stops the
 * running storyboard, hides the animation layer, then looks up the chosen entry in ItemStylesName.
 * Entries beginning with "Animations" recolour that animation's shapes and begin a matching
 * Storyboard resource. The other entries recolour the four base shapes and swap in a Style
 * resource. Multi-colour effects read their colours from
 * MainData.main_window.Array_MultiColorValue and the wave direction from
 * MainData.main_window.CurrentDirection.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Threading;

namespace UC_Mystic_Light.Animation_VGA
{
    /// <summary>
    /// Interaction logic for UC_Panel_4000_AD103_TRIO_MS31.xaml
    /// </summary>
    public partial class UC_Panel_4000_AD103_TRIO_MS31 : UserControl
    {
        /// <summary>
        /// Last Style found by the non-animation branch of SetStyleEffect. It stays null when the
        /// lookup fails or the resource is not a Style, and it keeps its value between calls.
        /// </summary>
        Style StyleResource;
        /// <summary>
        /// Milliseconds the calling thread sleeps after the base shapes' tags are set to "Stop" and
        /// before their fills or styles change.
        /// </summary>
        int SleepTime = 10;
        /// <summary>
        /// Has a single slot that holds the storyboard currently started by SetStyleEffect, so the
        /// next call can stop it before starting another.
        /// </summary>
        System.Windows.Media.Animation.Storyboard[] Array_Storyboard = new System.Windows.Media.Animation.Storyboard[1];
        /// <summary>
        /// Indexed by In_StyleIndex, so valid indexes are 0 to 12. Each name is also the resource
        /// key looked up by TryFindResource. The prefix picks the branch: "Animation_Off" and
        /// "Animation_NoAnimation" do not start with "Animations", so they take the style path.
        /// Every other entry takes the storyboard path.
        /// </summary>
        string[] ItemStylesName = { "Animation_Off", "Animations_Wave", "Animations_Streaming", "Animations_ColorCycle", "Animations_Flowing",
                                    "Animations_Whirling", "Animations_Lightning", "Animations_FadeIn", "Animations_Patrolling", "Animations_Breathing",
                                    "Animations_Flashing", "Animations_Doubleflashing", "Animation_NoAnimation" };

        /// <summary>
        /// Builds the named shapes and resources declared in the paired XAML. SetStyleEffect
        /// depends on them existing.
        /// </summary>
        public UC_Panel_4000_AD103_TRIO_MS31()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Applies effect In_StyleIndex in colour In_ColorValue, read as red, green, blue from its
        /// first three bytes. The call does nothing unless In_AllArea is true or In_Area is 1. An
        /// In_StyleIndex outside 0 to 12, or an In_ColorValue shorter than three bytes, throws an
        /// index exception. bRainbowMode only changes which storyboard key is chosen.
        /// </summary>
        public void SetStyleEffect(bool In_AllArea, int In_Area, int In_StyleIndex, byte[] In_ColorValue, bool bRainbowMode = false)
        {
            // This panel has only area 1. A call for another single area returns before anything
            // is stopped or recoloured.
            if (In_AllArea != true && In_Area != 1)
            {
                return;
            }

            // The previous storyboard must be stopped first so that it does not keep animating
            // shapes while a new effect is set up. An empty slot is skipped.
            for (int Loop = 0; Loop < Array_Storyboard.Length; Loop++)
            {
                if (Array_Storyboard[Loop] != null)
                {
                    Array_Storyboard[Loop].Stop();
                }
            }

            // Alpha used for every brush in this call, including brushes built from the
            // multi-colour array.
            byte OpacityValue = 0xff;

            // Pure black is shown as fully transparent rather than as a black fill. For example,
            // {0,0,0} gives alpha 0, while {255,0,0} gives opaque red. The multi-colour brushes
            // take the same alpha even though their own colours are not checked.
            if ((In_ColorValue[0] == 0) && (In_ColorValue[1] == 0) && (In_ColorValue[2] == 0))
            {
                OpacityValue = 0;
            }

            // The animation layer stays hidden while shapes are refilled. Only the storyboard
            // branch shows it again, so static styles leave it hidden.
            this.Animation.Visibility = System.Windows.Visibility.Hidden;

            // An ordinal prefix test on the effect name. For example, index 6
            // "Animations_Lightning" gives 0 and takes this branch, while index 0 "Animation_Off"
            // gives -1 and takes the style branch.
            if (ItemStylesName[In_StyleIndex].IndexOf("Animations") == 0)
            {
                // The base shapes are tagged "Stop" before the animation is set up. This branch
                // never sets them back to "Start".
                this.msi.Tag = "Stop";
                this.Front1.Tag = "Stop";
                this.Front2.Tag = "Stop";
                this.side.Tag = "Stop";
                // This runs on the caller's thread, which is the UI thread for these element
                // accesses, so rendering and input are blocked for SleepTime milliseconds.
                Thread.Sleep(this.SleepTime);

                // Only the effects listed here get fills; "Animations_Streaming" and
                // "Animations_Lightning" have no case. They go straight to their storyboard, whose
                // shapes keep whatever fill they already had.
                switch (ItemStylesName[In_StyleIndex])
                {
                    // Patrolling, Flowing and Whirling each colour their own set of four shapes
                    // (an msi, two Front and one side shape) with the single colour passed in.
                    case "Animations_Patrolling":
                        this.msi3.Fill = new SolidColorBrush(Color.FromArgb(OpacityValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        this.Front7.Fill = new SolidColorBrush(Color.FromArgb(OpacityValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        this.Front8.Fill = new SolidColorBrush(Color.FromArgb(OpacityValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        this.side_2.Fill = new SolidColorBrush(Color.FromArgb(OpacityValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        break;

                    case "Animations_Flowing":
                        this.msi5.Fill = new SolidColorBrush(Color.FromArgb(OpacityValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        this.Front11.Fill = new SolidColorBrush(Color.FromArgb(OpacityValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        this.Front12.Fill = new SolidColorBrush(Color.FromArgb(OpacityValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        this.side_4.Fill = new SolidColorBrush(Color.FromArgb(OpacityValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        break;

                    case "Animations_Whirling":
                        this.msi7.Fill = new SolidColorBrush(Color.FromArgb(OpacityValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        this.Front15.Fill = new SolidColorBrush(Color.FromArgb(OpacityValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        this.Front16.Fill = new SolidColorBrush(Color.FromArgb(OpacityValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        this.side_6.Fill = new SolidColorBrush(Color.FromArgb(OpacityValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        break;

                    // Fade-in uses two colours from the shared multi-colour array. Row 0 fills the
                    // Color1 shapes and side_8, and row 1 fills the Color2 shapes and side_8_1.
                    // Each row's first three bytes are read as red, green, blue.
                    case "Animations_FadeIn":
                        this.Color1.Fill = new SolidColorBrush(Color.FromArgb(OpacityValue, MainData.main_window.Array_MultiColorValue[0][0], MainData.main_window.Array_MultiColorValue[0][1], MainData.main_window.Array_MultiColorValue[0][2]));
                        this.Color1_2.Fill = new SolidColorBrush(Color.FromArgb(OpacityValue, MainData.main_window.Array_MultiColorValue[0][0], MainData.main_window.Array_MultiColorValue[0][1], MainData.main_window.Array_MultiColorValue[0][2]));
                        this.Color1_3.Fill = new SolidColorBrush(Color.FromArgb(OpacityValue, MainData.main_window.Array_MultiColorValue[0][0], MainData.main_window.Array_MultiColorValue[0][1], MainData.main_window.Array_MultiColorValue[0][2]));

                        this.Color2.Fill = new SolidColorBrush(Color.FromArgb(OpacityValue, MainData.main_window.Array_MultiColorValue[1][0], MainData.main_window.Array_MultiColorValue[1][1], MainData.main_window.Array_MultiColorValue[1][2]));
                        this.Color2_2.Fill = new SolidColorBrush(Color.FromArgb(OpacityValue, MainData.main_window.Array_MultiColorValue[1][0], MainData.main_window.Array_MultiColorValue[1][1], MainData.main_window.Array_MultiColorValue[1][2]));
                        this.Color2_3.Fill = new SolidColorBrush(Color.FromArgb(OpacityValue, MainData.main_window.Array_MultiColorValue[1][0], MainData.main_window.Array_MultiColorValue[1][1], MainData.main_window.Array_MultiColorValue[1][2]));

                        this.side_8.Fill = new SolidColorBrush(Color.FromArgb(OpacityValue, MainData.main_window.Array_MultiColorValue[0][0], MainData.main_window.Array_MultiColorValue[0][1], MainData.main_window.Array_MultiColorValue[0][2]));
                        this.side_8_1.Fill = new SolidColorBrush(Color.FromArgb(OpacityValue, MainData.main_window.Array_MultiColorValue[1][0], MainData.main_window.Array_MultiColorValue[1][1], MainData.main_window.Array_MultiColorValue[1][2]));
                        break;

                    // Wave has separate shape sets for each direction, and only the set for the
                    // current direction is refilled. All twelve shapes in that set (c1 to c3, each
                    // with msi, Front22, Front21 and side) take row 0 of the multi-colour array.
                    case "Animations_Wave":
                        // A Decrease direction selects the "way2" shapes. Any other direction
                        // value selects the "way1" shapes, and the storyboard keys below make the
                        // same split.
                        if (MainData.main_window.CurrentDirection.Equals(AREA_DIRECTION.Decrease))
                        {
                            this.Wave_3color_msi_c1_way2.Fill = new SolidColorBrush(Color.FromArgb(OpacityValue, MainData.main_window.Array_MultiColorValue[0][0], MainData.main_window.Array_MultiColorValue[0][1], MainData.main_window.Array_MultiColorValue[0][2]));
                            this.Wave_3color_Front22_c1_way2.Fill = new SolidColorBrush(Color.FromArgb(OpacityValue, MainData.main_window.Array_MultiColorValue[0][0], MainData.main_window.Array_MultiColorValue[0][1], MainData.main_window.Array_MultiColorValue[0][2]));
                            this.Wave_3color_Front21_c1_way2.Fill = new SolidColorBrush(Color.FromArgb(OpacityValue, MainData.main_window.Array_MultiColorValue[0][0], MainData.main_window.Array_MultiColorValue[0][1], MainData.main_window.Array_MultiColorValue[0][2]));
                            this.Wave_3color_side_c1_way2.Fill = new SolidColorBrush(Color.FromArgb(OpacityValue, MainData.main_window.Array_MultiColorValue[0][0], MainData.main_window.Array_MultiColorValue[0][1], MainData.main_window.Array_MultiColorValue[0][2]));

                            this.Wave_3color_msi_c2_way2.Fill = new SolidColorBrush(Color.FromArgb(OpacityValue, MainData.main_window.Array_MultiColorValue[0][0], MainData.main_window.Array_MultiColorValue[0][1], MainData.main_window.Array_MultiColorValue[0][2]));
                            this.Wave_3color_Front22_c2_way2.Fill = new SolidColorBrush(Color.FromArgb(OpacityValue, MainData.main_window.Array_MultiColorValue[0][0], MainData.main_window.Array_MultiColorValue[0][1], MainData.main_window.Array_MultiColorValue[0][2]));
                            this.Wave_3color_Front21_c2_way2.Fill = new SolidColorBrush(Color.FromArgb(OpacityValue, MainData.main_window.Array_MultiColorValue[0][0], MainData.main_window.Array_MultiColorValue[0][1], MainData.main_window.Array_MultiColorValue[0][2]));
                            this.Wave_3color_side_c2_way2.Fill = new SolidColorBrush(Color.FromArgb(OpacityValue, MainData.main_window.Array_MultiColorValue[0][0], MainData.main_window.Array_MultiColorValue[0][1], MainData.main_window.Array_MultiColorValue[0][2]));

                            this.Wave_3color_msi_c3_way2.Fill = new SolidColorBrush(Color.FromArgb(OpacityValue, MainData.main_window.Array_MultiColorValue[0][0], MainData.main_window.Array_MultiColorValue[0][1], MainData.main_window.Array_MultiColorValue[0][2]));
                            this.Wave_3color_Front22_c3_way2.Fill = new SolidColorBrush(Color.FromArgb(OpacityValue, MainData.main_window.Array_MultiColorValue[0][0], MainData.main_window.Array_MultiColorValue[0][1], MainData.main_window.Array_MultiColorValue[0][2]));
                            this.Wave_3color_Front21_c3_way2.Fill = new SolidColorBrush(Color.FromArgb(OpacityValue, MainData.main_window.Array_MultiColorValue[0][0], MainData.main_window.Array_MultiColorValue[0][1], MainData.main_window.Array_MultiColorValue[0][2]));
                            this.Wave_3color_side_c3_way2.Fill = new SolidColorBrush(Color.FromArgb(OpacityValue, MainData.main_window.Array_MultiColorValue[0][0], MainData.main_window.Array_MultiColorValue[0][1], MainData.main_window.Array_MultiColorValue[0][2]));
                        }
                        else
                        {
                            this.Wave_3color_msi_c1_way1.Fill = new SolidColorBrush(Color.FromArgb(OpacityValue, MainData.main_window.Array_MultiColorValue[0][0], MainData.main_window.Array_MultiColorValue[0][1], MainData.main_window.Array_MultiColorValue[0][2]));
                            this.Wave_3color_Front22_c1_way1.Fill = new SolidColorBrush(Color.FromArgb(OpacityValue, MainData.main_window.Array_MultiColorValue[0][0], MainData.main_window.Array_MultiColorValue[0][1], MainData.main_window.Array_MultiColorValue[0][2]));
                            this.Wave_3color_Front21_c1_way1.Fill = new SolidColorBrush(Color.FromArgb(OpacityValue, MainData.main_window.Array_MultiColorValue[0][0], MainData.main_window.Array_MultiColorValue[0][1], MainData.main_window.Array_MultiColorValue[0][2]));
                            this.Wave_3color_side_c1_way1.Fill = new SolidColorBrush(Color.FromArgb(OpacityValue, MainData.main_window.Array_MultiColorValue[0][0], MainData.main_window.Array_MultiColorValue[0][1], MainData.main_window.Array_MultiColorValue[0][2]));

                            this.Wave_3color_msi_c2_way1.Fill = new SolidColorBrush(Color.FromArgb(OpacityValue, MainData.main_window.Array_MultiColorValue[0][0], MainData.main_window.Array_MultiColorValue[0][1], MainData.main_window.Array_MultiColorValue[0][2]));
                            this.Wave_3color_Front22_c2_way1.Fill = new SolidColorBrush(Color.FromArgb(OpacityValue, MainData.main_window.Array_MultiColorValue[0][0], MainData.main_window.Array_MultiColorValue[0][1], MainData.main_window.Array_MultiColorValue[0][2]));
                            this.Wave_3color_Front21_c2_way1.Fill = new SolidColorBrush(Color.FromArgb(OpacityValue, MainData.main_window.Array_MultiColorValue[0][0], MainData.main_window.Array_MultiColorValue[0][1], MainData.main_window.Array_MultiColorValue[0][2]));
                            this.Wave_3color_side_c2_way1.Fill = new SolidColorBrush(Color.FromArgb(OpacityValue, MainData.main_window.Array_MultiColorValue[0][0], MainData.main_window.Array_MultiColorValue[0][1], MainData.main_window.Array_MultiColorValue[0][2]));

                            this.Wave_3color_msi_c3_way1.Fill = new SolidColorBrush(Color.FromArgb(OpacityValue, MainData.main_window.Array_MultiColorValue[0][0], MainData.main_window.Array_MultiColorValue[0][1], MainData.main_window.Array_MultiColorValue[0][2]));
                            this.Wave_3color_Front22_c3_way1.Fill = new SolidColorBrush(Color.FromArgb(OpacityValue, MainData.main_window.Array_MultiColorValue[0][0], MainData.main_window.Array_MultiColorValue[0][1], MainData.main_window.Array_MultiColorValue[0][2]));
                            this.Wave_3color_Front21_c3_way1.Fill = new SolidColorBrush(Color.FromArgb(OpacityValue, MainData.main_window.Array_MultiColorValue[0][0], MainData.main_window.Array_MultiColorValue[0][1], MainData.main_window.Array_MultiColorValue[0][2]));
                            this.Wave_3color_side_c3_way1.Fill = new SolidColorBrush(Color.FromArgb(OpacityValue, MainData.main_window.Array_MultiColorValue[0][0], MainData.main_window.Array_MultiColorValue[0][1], MainData.main_window.Array_MultiColorValue[0][2]));
                        }
                        break;

                    // Colour cycle needs three rows of the multi-colour array, so the array must
                    // have at least three entries of three bytes each.
                    case "Animations_ColorCycle":

                        this.ColorCycle_3color_c1.Fill = new SolidColorBrush(Color.FromArgb(OpacityValue, MainData.main_window.Array_MultiColorValue[0][0], MainData.main_window.Array_MultiColorValue[0][1], MainData.main_window.Array_MultiColorValue[0][2]));
                        this.ColorCycle_3color_c2.Fill = new SolidColorBrush(Color.FromArgb(OpacityValue, MainData.main_window.Array_MultiColorValue[1][0], MainData.main_window.Array_MultiColorValue[1][1], MainData.main_window.Array_MultiColorValue[1][2]));
                        this.ColorCycle_3color_c3.Fill = new SolidColorBrush(Color.FromArgb(OpacityValue, MainData.main_window.Array_MultiColorValue[2][0], MainData.main_window.Array_MultiColorValue[2][1], MainData.main_window.Array_MultiColorValue[2][2]));
                        break;

                    // Breathing reads rows 0 and 1 of the multi-colour array. Flashing and double
                    // flashing, below, use the single passed-in colour instead.
                    case "Animations_Breathing":
                        this.Breath_2color_c1.Fill = new SolidColorBrush(Color.FromArgb(OpacityValue, MainData.main_window.Array_MultiColorValue[0][0], MainData.main_window.Array_MultiColorValue[0][1], MainData.main_window.Array_MultiColorValue[0][2]));
                        this.Breath_2color_c2.Fill = new SolidColorBrush(Color.FromArgb(OpacityValue, MainData.main_window.Array_MultiColorValue[1][0], MainData.main_window.Array_MultiColorValue[1][1], MainData.main_window.Array_MultiColorValue[1][2]));
                        break;

                    case "Animations_Flashing":
                        this.Flashing_1color.Fill = new SolidColorBrush(Color.FromArgb(OpacityValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        break;

                    case "Animations_Doubleflashing":
                        this.DoubleFlashing_1color.Fill = new SolidColorBrush(Color.FromArgb(OpacityValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        break;
                }

                // The layer is shown even when no storyboard is found below, so the freshly filled
                // shapes appear without motion.
                this.Animation.Visibility = Visibility.Visible;

                // The key is built from the effect name plus suffixes. For example, rainbow Wave
                // with Decrease looks up "Animations_Wave_rainbow_way2", while non-rainbow Wave
                // with another direction looks up "Animations_Wave_way1".
                if (bRainbowMode == true)
                {
                    // Only Flowing, Whirling and Colour cycle have a separate "_rainbow"
                    // storyboard.
                    if ((ItemStylesName[In_StyleIndex].Equals("Animations_Flowing")) ||
                        (ItemStylesName[In_StyleIndex].Equals("Animations_Whirling")) ||
                        (ItemStylesName[In_StyleIndex].Equals("Animations_ColorCycle")))
                    {
                        Array_Storyboard[0] = TryFindResource(ItemStylesName[In_StyleIndex] + "_rainbow") as System.Windows.Media.Animation.Storyboard;
                    }
                    else if (ItemStylesName[In_StyleIndex].Equals("Animations_Wave"))
                    {
                        //rainbow by area
                        if (MainData.main_window.CurrentDirection.Equals(AREA_DIRECTION.Decrease))
                        {
                            // Rainbow Wave keys combine the rainbow suffix with the direction,
                            // using the same Decrease-versus-other split as the fills.
                            Array_Storyboard[0] = TryFindResource(ItemStylesName[In_StyleIndex] + "_rainbow_way2") as System.Windows.Media.Animation.Storyboard;
                        }
                        else
                        {
                            Array_Storyboard[0] = TryFindResource(ItemStylesName[In_StyleIndex] + "_rainbow_way1") as System.Windows.Media.Animation.Storyboard;
                        }
                    }
                    else
                    {
                        // Rainbow mode for any other animation falls back to the effect's ordinary
                        // storyboard key.
                        Array_Storyboard[0] = TryFindResource(ItemStylesName[In_StyleIndex]) as System.Windows.Media.Animation.Storyboard;
                    }
                }
                else
                {
                    // Without rainbow mode, only Wave needs a direction suffix.
                    if (ItemStylesName[In_StyleIndex].Equals("Animations_Wave"))
                    {
                        if (MainData.main_window.CurrentDirection.Equals(AREA_DIRECTION.Decrease))
                        {
                            Array_Storyboard[0] = TryFindResource(ItemStylesName[In_StyleIndex] + "_way2") as System.Windows.Media.Animation.Storyboard;
                        }
                        else
                        {
                            Array_Storyboard[0] = TryFindResource(ItemStylesName[In_StyleIndex] + "_way1") as System.Windows.Media.Animation.Storyboard;
                        }
                    }
                    else
                    {
                        // All remaining animations use the bare effect name as the storyboard key.
                        Array_Storyboard[0] = TryFindResource(ItemStylesName[In_StyleIndex]) as System.Windows.Media.Animation.Storyboard;
                    }
                }

                // TryFindResource gives null for a missing key, and the "as" cast gives null for a
                // resource that is not a Storyboard. In either case nothing is started and the
                // slot stays null for the next stop pass.
                if (Array_Storyboard[0] != null)
                {
                    Array_Storyboard[0].Begin();
                }
            }
            else
            {
                // Reached only for "Animation_Off" and "Animation_NoAnimation". The lookup asks
                // for a Style here rather than a Storyboard.
                this.StyleResource = TryFindResource(ItemStylesName[In_StyleIndex]) as Style;

                if ((In_AllArea == true) || (In_Area == 1))
                {
                    // The four base shapes get the new colour whether or not a style was found.
                    // With black input, alpha 0 makes them invisible.
                    this.msi.Fill = new SolidColorBrush(Color.FromArgb(OpacityValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    this.Front1.Fill = new SolidColorBrush(Color.FromArgb(OpacityValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    this.Front2.Fill = new SolidColorBrush(Color.FromArgb(OpacityValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    this.side.Fill = new SolidColorBrush(Color.FromArgb(OpacityValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                    // Without a style only the fills change. The tags, the sleep and the existing
                    // style on each shape are left as they were.
                    if (this.StyleResource != null)
                    {
                        // Tags are set to "Stop", followed by a pause of SleepTime milliseconds,
                        // and this must happen before the style is swapped, because the tags are
                        // set back to "Start" only after all four shapes have the new style.
                        this.msi.Tag = "Stop";
                        this.Front1.Tag = "Stop";
                        this.Front2.Tag = "Stop";
                        this.side.Tag = "Stop";
                        Thread.Sleep(this.SleepTime);

                        // All four shapes share the same Style instance, so each shape picks up
                        // the same setters and triggers from it.
                        this.msi.Style = this.StyleResource;
                        this.Front1.Style = this.StyleResource;
                        this.Front2.Style = this.StyleResource;
                        this.side.Style = this.StyleResource;

                        // "Start" is written last, once every shape already carries the new style.
                        this.msi.Tag = "Start";
                        this.Front1.Tag = "Start";
                        this.Front2.Tag = "Start";
                        this.side.Tag = "Start";
                    }
                }
            }
        }

    }
}
