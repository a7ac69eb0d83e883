/*
 * Drives the animated preview of one graphics-card lighting zone by mapping a numeric style index,
 * a single RGB colour, a rainbow flag and a shared multi-colour table to fills on named XAML
 * shapes and to one named storyboard resource. Each call to SetStyleEffect first stops whatever
 * storyboard the previous call left in the one-slot Array_Storyboard array, hides the animation
 * layer and clears the steady shape, then repaints and restarts only the shapes for the chosen
 * style. The storyboard it starts is kept in that slot so the next call can stop it. Multi-colour
 * styles read MainData.main_window.Array_MultiColorValue, and the wave style also reads
 * MainData.main_window.CurrentDirection.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace UC_Mystic_Light.Animation_VGA
{
    public partial class UC_Panel_4000_AD103_SUPRIM_MS11 : UserControl
    {
        /// <summary>
        ///Animation list     
        /// </summary>
        /// 
        Storyboard[] Array_Storyboard = new Storyboard[1];
        /// <summary>
        /// Seventeen style names, indexes 0 through 16, the same span of values that the
        /// In_StyleIndex switch in SetStyleEffect handles (0x0 through 0x10).
        /// </summary>
        string[] ItemStylesName = { "Animation_Off", "Animations_Wave", "Animations_Streaming",
            "Animations_ColorCycle", "Animations_Flowing", "Animations_Stack", "Animations_Whirling",
            "Animations_Twisting",  "Animations_Lightning", "Animations_Marquee", "Animations_FadeIn",
            "Animations_Patrolling", "Animation_Breathing", "Animation_Flashing", "Animation_Doubleflashing", "Animation_NoAnimation" ,"Animations_Rainbow"};


        /// <summary>
        /// InitializeComponent must have run before SetStyleEffect, because every shape, the
        /// Animation layer, the Steady shape and the storyboard resources it touches come from the
        /// loaded markup.
        /// </summary>
        public UC_Panel_4000_AD103_SUPRIM_MS11()
        {
            // Builds the named elements and resources from the XAML half of this partial class;
            // until then the generated element fields are unset and TryFindResource has none of
            // this control's storyboards to search.
            InitializeComponent();
        }

        /// <summary>
        /// In_ColorValue is read as R, G, B in elements 0, 1 and 2, so it must be non-null with at
        /// least three bytes; it is indexed before the switch, so even style 0 (Off) fails on a
        /// null or short array. In_StyleIndex values outside 0 to 0x10 fall to the default branch
        /// and leave the panel cleared. bRainbowMode only matters for the styles that have a
        /// rainbow storyboard.
        /// </summary>
        public void SetStyleEffect(bool In_AllArea, int In_Area, int In_StyleIndex, byte[] In_ColorValue,bool bRainbowMode = false)
        {
            // This panel answers only to area 1 unless the call targets all areas. With In_AllArea
            // false and In_Area 2 it returns before stopping anything, so the current preview
            // keeps running unchanged.
            if (!In_AllArea)
            {
                if (In_Area != 1)
                {
                    return;
                }
            }

            // Shared alpha for every fill set below: 0xff draws the colour, 0x00 makes the shape
            // fully transparent.
            byte ucColor_valid;

            // Must come before any slot is reassigned; if a new storyboard replaced the reference
            // first, the old one would keep animating with nothing left to stop it. The loop
            // covers the one slot the array holds.
            for (int i = 0; i < Array_Storyboard.Length; i++)
            {
                if (Array_Storyboard[i] != null)
                    Array_Storyboard[i].Stop();
            }
            // Hidden keeps the layer's layout space but draws nothing; each animated case makes it
            // visible again after starting its storyboard, while Steady and Off leave it hidden.
            Animation.Visibility = System.Windows.Visibility.Hidden;

            // Clears any colour left by an earlier Steady call, so switching from Steady to
            // another style does not leave the old solid colour showing underneath.
            Steady.Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
            // Starts opaque; only an all-zero input colour turns it transparent.
            ucColor_valid = 0xff;
            // Black input means lights off: {0,0,0} gives alpha 0x00, while {0,0,1} keeps 0xff.
            // The test looks only at In_ColorValue, so black here also makes the multi-colour
            // fills from Array_MultiColorValue transparent even when those table entries hold
            // non-black colours.
            if ((In_ColorValue[0] == 0x00) && (In_ColorValue[1] == 0x00) && (In_ColorValue[2] == 0x00))
                ucColor_valid = 0x00;

            // Every animated case follows the same order: set fills if the style has colours, look
            // up the storyboard by key, start it if found, then show the Animation layer. Fills
            // are set before Begin so the first frame already uses the new colours.
            switch (In_StyleIndex)
            {

                // Wave is the only style whose storyboard depends on a direction setting; it picks
                // a "way2" or "way1" set of shapes and storyboards in both rainbow and colour
                // modes.
                case 1://Animation_Wave

                    // The returned value is not kept; the call happens just before
                    // CurrentDirection is read below.
                    MainData.GetRegKey("LED", "VGA DIRECTION");

                    // bRainbowMode is a plain bool, so exactly one of this branch and the else-if
                    // below runs.
                    if (bRainbowMode.Equals(true))
                    {
                        // Direction 1 selects the "way2" storyboard; any other value, including 0,
                        // falls through to "way1".
                        if (MainData.main_window.CurrentDirection.Equals(1))
                        {
                            

                            // TryFindResource searches this control's resources, then its
                            // ancestors' and the application's, and yields null when no resource
                            // has that key; the as-cast also gives null if the key holds something
                            // other than a Storyboard.
                            Array_Storyboard[0] = TryFindResource("Wave_Rainbow_way2") as Storyboard;
                            // A missing storyboard is skipped rather than started; the slot then
                            // holds null and the stop loop on the next call passes over it.
                            if (Array_Storyboard[0] != null)
                                Array_Storyboard[0].Begin();
                        }
                        else
                        {
                            Array_Storyboard[0] = TryFindResource("Wave_Rainbow_way1") as Storyboard;
                            if (Array_Storyboard[0] != null)
                                Array_Storyboard[0].Begin();

                        }
                    } //Wave rainbow
                    else if (bRainbowMode.Equals(false)) //Wave 1color
                    {
                        // Same direction rule as the rainbow branch: 1 means the "way2" shape set,
                        // anything else the "way1" set.
                        if (MainData.main_window.CurrentDirection.Equals(1))
                        {

                            // Each wave region has three colour stops: c1 takes table entry 0, c2
                            // entry 1, c3 entry 2, each read as R, G, B and narrowed with a byte
                            // cast. For example entry 0 = {255,0,0} paints every c1 shape opaque
                            // red when the input colour is not black.
                            Wave_3color_path1_R_c1_way2.Fill = new SolidColorBrush(Color.FromArgb(ucColor_valid, (byte)MainData.main_window.Array_MultiColorValue[0][0], (byte)MainData.main_window.Array_MultiColorValue[0][1], (byte)MainData.main_window.Array_MultiColorValue[0][2]));
                            Wave_3color_path1_R_c2_way2.Fill = new SolidColorBrush(Color.FromArgb(ucColor_valid, (byte)MainData.main_window.Array_MultiColorValue[1][0], (byte)MainData.main_window.Array_MultiColorValue[1][1], (byte)MainData.main_window.Array_MultiColorValue[1][2]));
                            Wave_3color_path1_R_c3_way2.Fill = new SolidColorBrush(Color.FromArgb(ucColor_valid, (byte)MainData.main_window.Array_MultiColorValue[2][0], (byte)MainData.main_window.Array_MultiColorValue[2][1], (byte)MainData.main_window.Array_MultiColorValue[2][2]));

                            Wave_3color_path1_L_c1_way2.Fill = new SolidColorBrush(Color.FromArgb(ucColor_valid, (byte)MainData.main_window.Array_MultiColorValue[0][0], (byte)MainData.main_window.Array_MultiColorValue[0][1], (byte)MainData.main_window.Array_MultiColorValue[0][2]));
                            Wave_3color_path1_L_c2_way2.Fill = new SolidColorBrush(Color.FromArgb(ucColor_valid, (byte)MainData.main_window.Array_MultiColorValue[1][0], (byte)MainData.main_window.Array_MultiColorValue[1][1], (byte)MainData.main_window.Array_MultiColorValue[1][2]));
                            Wave_3color_path1_L_c3_way2.Fill = new SolidColorBrush(Color.FromArgb(ucColor_valid, (byte)MainData.main_window.Array_MultiColorValue[2][0], (byte)MainData.main_window.Array_MultiColorValue[2][1], (byte)MainData.main_window.Array_MultiColorValue[2][2]));

                            Wave_3color_path2_c1_way2.Fill = new SolidColorBrush(Color.FromArgb(ucColor_valid, (byte)MainData.main_window.Array_MultiColorValue[0][0], (byte)MainData.main_window.Array_MultiColorValue[0][1], (byte)MainData.main_window.Array_MultiColorValue[0][2]));
                            Wave_3color_path2_c2_way2.Fill = new SolidColorBrush(Color.FromArgb(ucColor_valid, (byte)MainData.main_window.Array_MultiColorValue[1][0], (byte)MainData.main_window.Array_MultiColorValue[1][1], (byte)MainData.main_window.Array_MultiColorValue[1][2]));
                            Wave_3color_path2_c3_way2.Fill = new SolidColorBrush(Color.FromArgb(ucColor_valid, (byte)MainData.main_window.Array_MultiColorValue[2][0], (byte)MainData.main_window.Array_MultiColorValue[2][1], (byte)MainData.main_window.Array_MultiColorValue[2][2]));

                            Wave_3color_path3_c1_way2.Fill = new SolidColorBrush(Color.FromArgb(ucColor_valid, (byte)MainData.main_window.Array_MultiColorValue[0][0], (byte)MainData.main_window.Array_MultiColorValue[0][1], (byte)MainData.main_window.Array_MultiColorValue[0][2]));
                            Wave_3color_path3_c2_way2.Fill = new SolidColorBrush(Color.FromArgb(ucColor_valid, (byte)MainData.main_window.Array_MultiColorValue[1][0], (byte)MainData.main_window.Array_MultiColorValue[1][1], (byte)MainData.main_window.Array_MultiColorValue[1][2]));
                            Wave_3color_path3_c3_way2.Fill = new SolidColorBrush(Color.FromArgb(ucColor_valid, (byte)MainData.main_window.Array_MultiColorValue[2][0], (byte)MainData.main_window.Array_MultiColorValue[2][1], (byte)MainData.main_window.Array_MultiColorValue[2][2]));
                            // Stored in the slot so the next SetStyleEffect call can stop this
                            // storyboard before starting another.
                            Array_Storyboard[0] = TryFindResource("Wave_3color_way2") as Storyboard;
                            if (Array_Storyboard[0] != null)
                                Array_Storyboard[0].Begin();
                        }
                        else
                        {
                            // Mirror of the "way2" assignments for the default direction, with the
                            // same entry-to-stop mapping (c1 from entry 0, c2 from 1, c3 from 2).
                            Wave_3color_path1_R_c1.Fill = new SolidColorBrush(Color.FromArgb(ucColor_valid, (byte)MainData.main_window.Array_MultiColorValue[0][0], (byte)MainData.main_window.Array_MultiColorValue[0][1], (byte)MainData.main_window.Array_MultiColorValue[0][2]));
                            Wave_3color_path1_R_c2.Fill = new SolidColorBrush(Color.FromArgb(ucColor_valid, (byte)MainData.main_window.Array_MultiColorValue[1][0], (byte)MainData.main_window.Array_MultiColorValue[1][1], (byte)MainData.main_window.Array_MultiColorValue[1][2]));
                            Wave_3color_path1_R_c3.Fill = new SolidColorBrush(Color.FromArgb(ucColor_valid, (byte)MainData.main_window.Array_MultiColorValue[2][0], (byte)MainData.main_window.Array_MultiColorValue[2][1], (byte)MainData.main_window.Array_MultiColorValue[2][2]));

                            Wave_3color_path1_L_c1.Fill = new SolidColorBrush(Color.FromArgb(ucColor_valid, (byte)MainData.main_window.Array_MultiColorValue[0][0], (byte)MainData.main_window.Array_MultiColorValue[0][1], (byte)MainData.main_window.Array_MultiColorValue[0][2]));
                            Wave_3color_path1_L_c2.Fill = new SolidColorBrush(Color.FromArgb(ucColor_valid, (byte)MainData.main_window.Array_MultiColorValue[1][0], (byte)MainData.main_window.Array_MultiColorValue[1][1], (byte)MainData.main_window.Array_MultiColorValue[1][2]));
                            Wave_3color_path1_L_c3.Fill = new SolidColorBrush(Color.FromArgb(ucColor_valid, (byte)MainData.main_window.Array_MultiColorValue[2][0], (byte)MainData.main_window.Array_MultiColorValue[2][1], (byte)MainData.main_window.Array_MultiColorValue[2][2]));

                            Wave_3color_path2_c1.Fill = new SolidColorBrush(Color.FromArgb(ucColor_valid, (byte)MainData.main_window.Array_MultiColorValue[0][0], (byte)MainData.main_window.Array_MultiColorValue[0][1], (byte)MainData.main_window.Array_MultiColorValue[0][2]));
                            Wave_3color_path2_c2.Fill = new SolidColorBrush(Color.FromArgb(ucColor_valid, (byte)MainData.main_window.Array_MultiColorValue[1][0], (byte)MainData.main_window.Array_MultiColorValue[1][1], (byte)MainData.main_window.Array_MultiColorValue[1][2]));
                            Wave_3color_path2_c3.Fill = new SolidColorBrush(Color.FromArgb(ucColor_valid, (byte)MainData.main_window.Array_MultiColorValue[2][0], (byte)MainData.main_window.Array_MultiColorValue[2][1], (byte)MainData.main_window.Array_MultiColorValue[2][2]));

                            Wave_3color_path3_c1.Fill = new SolidColorBrush(Color.FromArgb(ucColor_valid, (byte)MainData.main_window.Array_MultiColorValue[0][0], (byte)MainData.main_window.Array_MultiColorValue[0][1], (byte)MainData.main_window.Array_MultiColorValue[0][2]));
                            Wave_3color_path3_c2.Fill = new SolidColorBrush(Color.FromArgb(ucColor_valid, (byte)MainData.main_window.Array_MultiColorValue[1][0], (byte)MainData.main_window.Array_MultiColorValue[1][1], (byte)MainData.main_window.Array_MultiColorValue[1][2]));
                            Wave_3color_path3_c3.Fill = new SolidColorBrush(Color.FromArgb(ucColor_valid, (byte)MainData.main_window.Array_MultiColorValue[2][0], (byte)MainData.main_window.Array_MultiColorValue[2][1], (byte)MainData.main_window.Array_MultiColorValue[2][2]));

                            Array_Storyboard[0] = TryFindResource("Wave_3color_way1") as Storyboard;
                            if (Array_Storyboard[0] != null)
                                Array_Storyboard[0].Begin();

                        }
                    }

                    // The layer is shown even if no storyboard was found, so the freshly painted
                    // shapes still appear in a static state.
                    Animation.Visibility = System.Windows.Visibility.Visible;
                    break;
                // Streaming sets no fills and ignores both the input colour and the rainbow flag;
                // its look comes entirely from the storyboard resource.
                case 2://Streaming
                    Array_Storyboard[0] = TryFindResource("Streaming") as Storyboard;
                    if (Array_Storyboard[0] != null)
                        Array_Storyboard[0].Begin();

                    Animation.Visibility = System.Windows.Visibility.Visible;
                    break;
                // Colour Cycle offers a rainbow storyboard or a three-colour version fed from the
                // shared table rather than from In_ColorValue.
                case 3://ColorCycle

                    if (bRainbowMode.Equals(true))
                    {
                        Array_Storyboard[0] = TryFindResource("ColorCycle_Rainbow") as Storyboard;
                        if (Array_Storyboard[0] != null)
                            Array_Storyboard[0].Begin();
                    } //Colorcycle rainbow
                    else
                    {
                        // Three colour shapes from table entries 0, 1 and 2, with alpha still
                        // taken from In_ColorValue's black test.
                        ColorCycle_3color_1.Fill = new SolidColorBrush(Color.FromArgb(ucColor_valid, (byte)MainData.main_window.Array_MultiColorValue[0][0], (byte)MainData.main_window.Array_MultiColorValue[0][1], (byte)MainData.main_window.Array_MultiColorValue[0][2]));
                        ColorCycle_3color_2.Fill = new SolidColorBrush(Color.FromArgb(ucColor_valid, (byte)MainData.main_window.Array_MultiColorValue[1][0], (byte)MainData.main_window.Array_MultiColorValue[1][1], (byte)MainData.main_window.Array_MultiColorValue[1][2]));
                        ColorCycle_3color_3.Fill = new SolidColorBrush(Color.FromArgb(ucColor_valid, (byte)MainData.main_window.Array_MultiColorValue[2][0], (byte)MainData.main_window.Array_MultiColorValue[2][1], (byte)MainData.main_window.Array_MultiColorValue[2][2]));
                        Array_Storyboard[0] = TryFindResource("ColorCycle_3color") as Storyboard;
                        if (Array_Storyboard[0] != null)
                            Array_Storyboard[0].Begin();
                    } //Colorcycle 1-3color


                    Animation.Visibility = System.Windows.Visibility.Visible;
                    break;
                // Flowing, like Stack, Whirling, Twisting, Marquee and Default below, has a
                // rainbow storyboard and a one-colour storyboard that paints four shapes (path1
                // right and left, path2, path3).
                case 4://Flowing
                    if (bRainbowMode.Equals(true))
                    {
                        Array_Storyboard[0] = TryFindResource("Flowing_Rainbow") as Storyboard; //Flowing rainbow
                        if (Array_Storyboard[0] != null)
                            Array_Storyboard[0].Begin();
                    }
                    else
                    {
                        // One-colour styles use In_ColorValue directly, so they need no cast; with
                        // input {0,128,255} and alpha 0xff all four paths get the same opaque blue
                        // tone.
                        Flowing_1color_path1_R.Fill = new SolidColorBrush(Color.FromArgb(ucColor_valid, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Flowing_1color_path1_L.Fill = new SolidColorBrush(Color.FromArgb(ucColor_valid, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Flowing_1color_path2.Fill = new SolidColorBrush(Color.FromArgb(ucColor_valid, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Flowing_1color_path3.Fill = new SolidColorBrush(Color.FromArgb(ucColor_valid, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Array_Storyboard[0] = TryFindResource("Flowing_1color") as Storyboard;
                        if (Array_Storyboard[0] != null)
                            Array_Storyboard[0].Begin();
                    } //Flowing 1color

                    Animation.Visibility = System.Windows.Visibility.Visible;
                    break;
                // Same rainbow or one-colour split and four-shape layout as Flowing, with its own
                // keys.
                case 5://Stack
                    if (bRainbowMode.Equals(true))
                    {
                        Array_Storyboard[0] = TryFindResource("Stack_Rainbow") as Storyboard; //Stack Rainbow
                        if (Array_Storyboard[0] != null)
                            Array_Storyboard[0].Begin();
                    }
                    else
                    {
                        Stack_1color_path1_R.Fill = new SolidColorBrush(Color.FromArgb(ucColor_valid, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Stack_1color_path1_L.Fill = new SolidColorBrush(Color.FromArgb(ucColor_valid, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Stack_1color_path2.Fill = new SolidColorBrush(Color.FromArgb(ucColor_valid, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Stack_1color_path3.Fill = new SolidColorBrush(Color.FromArgb(ucColor_valid, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Array_Storyboard[0] = TryFindResource("Stack_1color") as Storyboard;
                        if (Array_Storyboard[0] != null)
                            Array_Storyboard[0].Begin();
                    } //Stack 1color

                    Animation.Visibility = System.Windows.Visibility.Visible;
                    break;
                // Same rainbow or one-colour split and four-shape layout as Flowing, with its own
                // keys.
                case 6://Whirling
                    if (bRainbowMode.Equals(true))
                    {
                        Array_Storyboard[0] = TryFindResource("Whirling_Rainbow") as Storyboard; //Whirling Rainbow
                        if (Array_Storyboard[0] != null)
                            Array_Storyboard[0].Begin();
                    }
                    else
                    {
                        Whirling_1color_path1_R.Fill = new SolidColorBrush(Color.FromArgb(ucColor_valid, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Whirling_1color_path1_L.Fill = new SolidColorBrush(Color.FromArgb(ucColor_valid, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Whirling_1color_path2.Fill = new SolidColorBrush(Color.FromArgb(ucColor_valid, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Whirling_1color_path3.Fill = new SolidColorBrush(Color.FromArgb(ucColor_valid, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Array_Storyboard[0] = TryFindResource("Whirling_1color") as Storyboard;
                        if (Array_Storyboard[0] != null)
                            Array_Storyboard[0].Begin();
                    } //Whirling 1color

                    Animation.Visibility = System.Windows.Visibility.Visible;
                    break;
                // Same rainbow or one-colour split and four-shape layout as Flowing, with its own
                // keys.
                case 7://Twisting
                    if (bRainbowMode.Equals(true))
                    {
                        Array_Storyboard[0] = TryFindResource("Twisting_Rainbow") as Storyboard; //Twisting Rainbow
                        if (Array_Storyboard[0] != null)
                            Array_Storyboard[0].Begin();
                    }
                    else
                    {
                        Twisting_1color_path1_R.Fill = new SolidColorBrush(Color.FromArgb(ucColor_valid, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Twisting_1color_path1_L.Fill = new SolidColorBrush(Color.FromArgb(ucColor_valid, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Twisting_1color_path2.Fill = new SolidColorBrush(Color.FromArgb(ucColor_valid, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Twisting_1color_path3.Fill = new SolidColorBrush(Color.FromArgb(ucColor_valid, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Array_Storyboard[0] = TryFindResource("Twisting_1color") as Storyboard;
                        if (Array_Storyboard[0] != null)
                            Array_Storyboard[0].Begin();
                    } //Twisting 1color

                    Animation.Visibility = System.Windows.Visibility.Visible;
                    break;
                // Like Streaming, no fills and no rainbow variant; the storyboard key is
                // "Lighting".
                case 8: //Lighting
                    Array_Storyboard[0] = TryFindResource("Lighting") as Storyboard;
                    if (Array_Storyboard[0] != null)
                        Array_Storyboard[0].Begin();

                    Animation.Visibility = System.Windows.Visibility.Visible;
                    break;
                // Same rainbow or one-colour split and four-shape layout as Flowing, with its own
                // keys.
                case 9: //Marquee 
                    if (bRainbowMode.Equals(true))
                    {
                        Array_Storyboard[0] = TryFindResource("Marquee_Rainbow") as Storyboard; //Marquee Rainbow
                        if (Array_Storyboard[0] != null)
                            Array_Storyboard[0].Begin();
                    }
                    else
                    {
                        Marquee_1color_path1_R.Fill = new SolidColorBrush(Color.FromArgb(ucColor_valid, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Marquee_1color_path1_L.Fill = new SolidColorBrush(Color.FromArgb(ucColor_valid, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Marquee_1color_path2.Fill = new SolidColorBrush(Color.FromArgb(ucColor_valid, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Marquee_1color_path3.Fill = new SolidColorBrush(Color.FromArgb(ucColor_valid, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Array_Storyboard[0] = TryFindResource("Marquee_1color") as Storyboard;
                        if (Array_Storyboard[0] != null)
                            Array_Storyboard[0].Begin();
                    } //Marquee 1color

                    Animation.Visibility = System.Windows.Visibility.Visible;
                    break;
                // Two-colour style: table entries 0 and 1 only, entry 2 is not read, and
                // bRainbowMode has no effect.
                case 0xa://Fade_In
                    Fade_in_2color_c1.Fill = new SolidColorBrush(Color.FromArgb(ucColor_valid, (byte)MainData.main_window.Array_MultiColorValue[0][0], (byte)MainData.main_window.Array_MultiColorValue[0][1], (byte)MainData.main_window.Array_MultiColorValue[0][2]));
                    Fade_in_2color_c2.Fill = new SolidColorBrush(Color.FromArgb(ucColor_valid, (byte)MainData.main_window.Array_MultiColorValue[1][0], (byte)MainData.main_window.Array_MultiColorValue[1][1], (byte)MainData.main_window.Array_MultiColorValue[1][2]));
                    Array_Storyboard[0] = TryFindResource("Fade_in_2color") as Storyboard;
                    if (Array_Storyboard[0] != null)
                        Array_Storyboard[0].Begin();

                    Animation.Visibility = System.Windows.Visibility.Visible;
                    break;
                // One colour from In_ColorValue on four shapes with no rainbow variant, so the
                // flag is ignored.
                case 0xb://Patrolling 
                    Patrolling_1color_path1_R.Fill = new SolidColorBrush(Color.FromArgb(ucColor_valid, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Patrolling_1color_path1_L.Fill = new SolidColorBrush(Color.FromArgb(ucColor_valid, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Patrolling_1color_path2.Fill = new SolidColorBrush(Color.FromArgb(ucColor_valid, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Patrolling_1color_path3.Fill = new SolidColorBrush(Color.FromArgb(ucColor_valid, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Array_Storyboard[0] = TryFindResource("Patrolling_1color") as Storyboard;
                    if (Array_Storyboard[0] != null)
                        Array_Storyboard[0].Begin();

                    Animation.Visibility = System.Windows.Visibility.Visible;
                    break;
                // Two-colour style like Fade In, from table entries 0 and 1; the rainbow flag is
                // ignored.
                case 0xc://Breath_2color
                    Breath_2color_c1.Fill = new SolidColorBrush(Color.FromArgb(ucColor_valid, (byte)MainData.main_window.Array_MultiColorValue[0][0], (byte)MainData.main_window.Array_MultiColorValue[0][1], (byte)MainData.main_window.Array_MultiColorValue[0][2]));
                    Breath_2color_c2.Fill = new SolidColorBrush(Color.FromArgb(ucColor_valid, (byte)MainData.main_window.Array_MultiColorValue[1][0], (byte)MainData.main_window.Array_MultiColorValue[1][1], (byte)MainData.main_window.Array_MultiColorValue[1][2]));
                    Array_Storyboard[0] = TryFindResource("Breath_2color") as Storyboard;
                    if (Array_Storyboard[0] != null)
                        Array_Storyboard[0].Begin();

                    Animation.Visibility = System.Windows.Visibility.Visible;
                    break;
                // One colour from In_ColorValue on a single shape; no rainbow variant.
                case 0xd://Flashing_1color
                    Flashing_1color.Fill = new SolidColorBrush(Color.FromArgb(ucColor_valid, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Array_Storyboard[0] = TryFindResource("Flashing_1color") as Storyboard;
                    if (Array_Storyboard[0] != null)
                        Array_Storyboard[0].Begin();

                    Animation.Visibility = System.Windows.Visibility.Visible;
                    break;
                // One colour on a single shape, the same pattern as Flashing with its own shape
                // and storyboard key.
                case 0xe://Doubleflashing_1color
                    DoubleFlashing_1color.Fill = new SolidColorBrush(Color.FromArgb(ucColor_valid, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Array_Storyboard[0] = TryFindResource("DoubleFlashing_1color") as Storyboard;
                    if (Array_Storyboard[0] != null)
                        Array_Storyboard[0].Begin();

                    Animation.Visibility = System.Windows.Visibility.Visible;
                    break;
                // Steady starts no storyboard and leaves the Animation layer hidden; only the
                // Steady shape is repainted. The slot still holds the storyboard stopped at the
                // top of this call, so the next call stops it again.
                case 0xf://Steady Mode
                    Steady.Fill = new SolidColorBrush(Color.FromArgb(ucColor_valid, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    break;
                // Default has a rainbow storyboard or a one-colour four-shape version, the same
                // pattern as Flowing.
                case 0x10://Default
                    if (bRainbowMode.Equals(true))
                    {
                        Array_Storyboard[0] = TryFindResource("Default_Rainbow") as Storyboard; //Default rainbow
                        if (Array_Storyboard[0] != null)
                            Array_Storyboard[0].Begin();
                    }
                    else
                    {
                        Default_1color_path1_R.Fill = new SolidColorBrush(Color.FromArgb(ucColor_valid, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Default_1color_path1_L.Fill = new SolidColorBrush(Color.FromArgb(ucColor_valid, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Default_1color_path2.Fill = new SolidColorBrush(Color.FromArgb(ucColor_valid, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Default_1color_path3.Fill = new SolidColorBrush(Color.FromArgb(ucColor_valid, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Array_Storyboard[0] = TryFindResource("Default_1color") as Storyboard;
                        if (Array_Storyboard[0] != null)
                            Array_Storyboard[0].Begin();
                    } //Default 1color

                    Animation.Visibility = System.Windows.Visibility.Visible;
                    break;
                // Off and any unrecognised index do nothing more, leaving the state reset above:
                // storyboard stopped, layer hidden and Steady transparent.
                case 0x0://Off
                default:
                    break;
            }
        }
    }
}
