/*
 * Drives the on-screen preview of lighting effects for one graphics-card panel by swapping
 * storyboards defined in the control's XAML. SetStyleEffect is the single entry point: it stops
 * whatever storyboard the previous call started, picks an alpha from the supplied color, paints
 * the shapes the chosen style uses, then looks up and begins that style's storyboard. The one-slot
 * Array_Storyboard field is the only state carried between calls, so each call replaces the
 * previous animation. Colors come from two sources: the single color passed in, or the multi-color
 * table on MainData.main_window.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using CommonAPI;




namespace UC_Mystic_Light.Animation_VGA
{
    public partial class UC_Panel_AMD_7000_RADEON_MS21 : UserControl
    {
        /// <summary>
        /// Holds the storyboard started by the most recent call in slot 0, so the next call can
        /// stop it; only index 0 is ever written.
        /// </summary>
        System.Windows.Media.Animation.Storyboard[] Array_Storyboard = new Storyboard[1];

        /// <summary>
        /// Style names in the same order as the In_StyleIndex cases handled below, e.g. index 1 is
        /// the wave entry and index 12 the no-animation entry; index 0 has no case and falls into
        /// default.
        /// </summary>
        string[] ItemStylesName = new string[] { "Animation_Off","Animations_Wave","Animations_Streaming","Animations_ColorCycle",
                                            "Animations_Flowing","Animations_Whirling","Animations_Lightning","Animations_FadeIn",
                                            "Animations_Patrolling","Animation_Breathing","Animation_Flashing","Animation_Doubleflashing",
                                            "Animation_NoAnimation"};

        /// <summary>
        /// InitializeComponent builds the named shapes and the storyboard resources that
        /// SetStyleEffect paints and looks up.
        /// </summary>
        public UC_Panel_AMD_7000_RADEON_MS21()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// In_ColorValue must hold at least three bytes (red, green, blue) even for styles that
        /// ignore it, because the black check reads them on every accepted call; bRainbowMode only
        /// matters for styles 1, 3, 4 and 5.
        /// </summary>
        public void SetStyleEffect(bool In_AllArea, int In_Area, int In_StyleIndex, byte[] In_ColorValue, bool bRainbowMode = false)
        {
            // The filter runs before the stop loop, so a call for another zone returns early and
            // leaves the current animation running; e.g. In_AllArea false with In_Area 2 changes
            // nothing, while In_AllArea true passes regardless of In_Area.
            if (In_AllArea == false && In_Area != 1) { return; }            // 해당 기기는 2Zone이지만 Wave , Streaming 모드 때문에 1 Zone으로만 함

            byte byte_AlphaValue;

            // 동작중인 모션 정지
            for (int iCount = 0; iCount < Array_Storyboard.Length; iCount++)
            {
                // Stopping first keeps two storyboards from animating the same shapes; null slots
                // are skipped, as on the very first call or after a failed resource lookup.
                if (Array_Storyboard[iCount] != null)
                    Array_Storyboard[iCount].Stop();
            }
            
            //If color is Black, animations are shown in armature
            byte_AlphaValue = 255;

            // The alpha is taken from the single passed color but also applied to the multi-color
            // fills, so a black In_ColorValue makes every fill transparent even when the
            // multi-color table holds other colors; any nonzero channel, e.g. {0,0,1}, keeps full
            // opacity 255.
            if (In_ColorValue[0] == 0x00 && In_ColorValue[1] == 0x00 && In_ColorValue[2] == 0x00)
                byte_AlphaValue = 0x00;
            
            // Styles fall into groups: 2 and 6 only play a storyboard, 7 and 9 paint two colors
            // from the multi-color table, 8, 10 and 11 paint the single passed color, 12 paints a
            // static fill with no storyboard, and 1, 3, 4 and 5 choose between a rainbow
            // storyboard and painted colors.
            switch (In_StyleIndex)
            {
                case 1:      //Wave
                    // This registry lookup runs before CurrentDirection is read below; its return
                    // value is discarded here.
                    MainData.GetRegKey("LED", "VGA DIRECTION");

                    if (bRainbowMode.Equals(true))
                    {
                        // A CurrentDirection of 1 selects the way2 storyboard and shapes; every
                        // other value, including 0, falls to way1.
                        if (MainData.main_window.CurrentDirection.Equals(1))
                        {
                            Array_Storyboard[0] = TryFindResource("Wave_Rainbow_way2") as Storyboard;
                            if (Array_Storyboard[0] != null) Array_Storyboard[0].Begin();
                        }
                        else
                        {
                            Array_Storyboard[0] = TryFindResource("Wave_Rainbow_way1") as Storyboard;
                            if (Array_Storyboard[0] != null) Array_Storyboard[0].Begin();
                        }
                    }
                    else if (bRainbowMode.Equals(false))
                    {
                        if (MainData.main_window.CurrentDirection.Equals(1))
                        {
                            // Each of the three wave paths gets the same trio of colors, entries
                            // 0, 1 and 2 of the multi-color table mapped to c1, c2 and c3, so the
                            // table needs at least three entries of three bytes each.
                            Wave_3color_path1_c1_way2.Fill = new SolidColorBrush(Color.FromArgb(byte_AlphaValue, MainData.main_window.Array_MultiColorValue[0][0], MainData.main_window.Array_MultiColorValue[0][1], MainData.main_window.Array_MultiColorValue[0][2]));
                            Wave_3color_path1_c2_way2.Fill = new SolidColorBrush(Color.FromArgb(byte_AlphaValue, MainData.main_window.Array_MultiColorValue[1][0], MainData.main_window.Array_MultiColorValue[1][1], MainData.main_window.Array_MultiColorValue[1][2]));
                            Wave_3color_path1_c3_way2.Fill = new SolidColorBrush(Color.FromArgb(byte_AlphaValue, MainData.main_window.Array_MultiColorValue[2][0], MainData.main_window.Array_MultiColorValue[2][1], MainData.main_window.Array_MultiColorValue[2][2]));

                            Wave_3color_path2_c1_way2.Fill = new SolidColorBrush(Color.FromArgb(byte_AlphaValue, MainData.main_window.Array_MultiColorValue[0][0], MainData.main_window.Array_MultiColorValue[0][1], MainData.main_window.Array_MultiColorValue[0][2]));
                            Wave_3color_path2_c2_way2.Fill = new SolidColorBrush(Color.FromArgb(byte_AlphaValue, MainData.main_window.Array_MultiColorValue[1][0], MainData.main_window.Array_MultiColorValue[1][1], MainData.main_window.Array_MultiColorValue[1][2]));
                            Wave_3color_path2_c3_way2.Fill = new SolidColorBrush(Color.FromArgb(byte_AlphaValue, MainData.main_window.Array_MultiColorValue[2][0], MainData.main_window.Array_MultiColorValue[2][1], MainData.main_window.Array_MultiColorValue[2][2]));

                            Wave_3color_path3_c1_way2.Fill = new SolidColorBrush(Color.FromArgb(byte_AlphaValue, MainData.main_window.Array_MultiColorValue[0][0], MainData.main_window.Array_MultiColorValue[0][1], MainData.main_window.Array_MultiColorValue[0][2]));
                            Wave_3color_path3_c2_way2.Fill = new SolidColorBrush(Color.FromArgb(byte_AlphaValue, MainData.main_window.Array_MultiColorValue[1][0], MainData.main_window.Array_MultiColorValue[1][1], MainData.main_window.Array_MultiColorValue[1][2]));
                            Wave_3color_path3_c3_way2.Fill = new SolidColorBrush(Color.FromArgb(byte_AlphaValue, MainData.main_window.Array_MultiColorValue[2][0], MainData.main_window.Array_MultiColorValue[2][1], MainData.main_window.Array_MultiColorValue[2][2]));

                            // Fills are assigned before Begin so the storyboard starts on the new
                            // colors; a missing resource leaves the slot null and nothing plays.
                            Array_Storyboard[0] = TryFindResource("Wave_3color_way2") as Storyboard;
                            if (Array_Storyboard[0] != null) Array_Storyboard[0].Begin();
                        }
                        else
                        {
                            // Same color mapping as the way2 branch, applied to the way1 shapes.
                            Wave_3color_path1_c1_way1.Fill = new SolidColorBrush(Color.FromArgb(byte_AlphaValue, MainData.main_window.Array_MultiColorValue[0][0], MainData.main_window.Array_MultiColorValue[0][1], MainData.main_window.Array_MultiColorValue[0][2]));
                            Wave_3color_path1_c2_way1.Fill = new SolidColorBrush(Color.FromArgb(byte_AlphaValue, MainData.main_window.Array_MultiColorValue[1][0], MainData.main_window.Array_MultiColorValue[1][1], MainData.main_window.Array_MultiColorValue[1][2]));
                            Wave_3color_path1_c3_way1.Fill = new SolidColorBrush(Color.FromArgb(byte_AlphaValue, MainData.main_window.Array_MultiColorValue[2][0], MainData.main_window.Array_MultiColorValue[2][1], MainData.main_window.Array_MultiColorValue[2][2]));

                            Wave_3color_path2_c1_way1.Fill = new SolidColorBrush(Color.FromArgb(byte_AlphaValue, MainData.main_window.Array_MultiColorValue[0][0], MainData.main_window.Array_MultiColorValue[0][1], MainData.main_window.Array_MultiColorValue[0][2]));
                            Wave_3color_path2_c2_way1.Fill = new SolidColorBrush(Color.FromArgb(byte_AlphaValue, MainData.main_window.Array_MultiColorValue[1][0], MainData.main_window.Array_MultiColorValue[1][1], MainData.main_window.Array_MultiColorValue[1][2]));
                            Wave_3color_path2_c3_way1.Fill = new SolidColorBrush(Color.FromArgb(byte_AlphaValue, MainData.main_window.Array_MultiColorValue[2][0], MainData.main_window.Array_MultiColorValue[2][1], MainData.main_window.Array_MultiColorValue[2][2]));

                            Wave_3color_path3_c1_way1.Fill = new SolidColorBrush(Color.FromArgb(byte_AlphaValue, MainData.main_window.Array_MultiColorValue[0][0], MainData.main_window.Array_MultiColorValue[0][1], MainData.main_window.Array_MultiColorValue[0][2]));
                            Wave_3color_path3_c2_way1.Fill = new SolidColorBrush(Color.FromArgb(byte_AlphaValue, MainData.main_window.Array_MultiColorValue[1][0], MainData.main_window.Array_MultiColorValue[1][1], MainData.main_window.Array_MultiColorValue[1][2]));
                            Wave_3color_path3_c3_way1.Fill = new SolidColorBrush(Color.FromArgb(byte_AlphaValue, MainData.main_window.Array_MultiColorValue[2][0], MainData.main_window.Array_MultiColorValue[2][1], MainData.main_window.Array_MultiColorValue[2][2]));
                            
                            Array_Storyboard[0] = TryFindResource("Wave_3color_way1") as Storyboard;
                            if (Array_Storyboard[0] != null) Array_Storyboard[0].Begin();
                        }
                    }
                    break;
                case 2:      //Streamming
                    // Streaming ignores the passed color, the alpha and the rainbow flag, so its
                    // look comes entirely from the XAML storyboard.
                    Array_Storyboard[0] = TryFindResource("Streaming") as Storyboard;
                    if (Array_Storyboard[0] != null) Array_Storyboard[0].Begin();
                    break;
                case 3:      //ColorCycle
                    if (bRainbowMode.Equals(true))
                    {
                        Array_Storyboard[0] = TryFindResource("ColorCycle_Rainbow") as Storyboard;
                        if (Array_Storyboard[0] != null) Array_Storyboard[0].Begin();
                    }
                    else
                    {
                        // Three colors from the multi-color table, entries 0 to 2, one per shape.
                        ColorCycle_3color_c1.Fill = new SolidColorBrush(Color.FromArgb(byte_AlphaValue, MainData.main_window.Array_MultiColorValue[0][0], MainData.main_window.Array_MultiColorValue[0][1], MainData.main_window.Array_MultiColorValue[0][2]));
                        ColorCycle_3color_c2.Fill = new SolidColorBrush(Color.FromArgb(byte_AlphaValue, MainData.main_window.Array_MultiColorValue[1][0], MainData.main_window.Array_MultiColorValue[1][1], MainData.main_window.Array_MultiColorValue[1][2]));
                        ColorCycle_3color_c3.Fill = new SolidColorBrush(Color.FromArgb(byte_AlphaValue, MainData.main_window.Array_MultiColorValue[2][0], MainData.main_window.Array_MultiColorValue[2][1], MainData.main_window.Array_MultiColorValue[2][2]));

                        Array_Storyboard[0] = TryFindResource("ColorCycle_3color") as Storyboard;
                        if (Array_Storyboard[0] != null) Array_Storyboard[0].Begin();
                    }
                    break;
                case 4:      //Flowing
                    if (bRainbowMode.Equals(true))
                    {
                        Array_Storyboard[0] = TryFindResource("Flowing_Rainbow") as Storyboard;
                        if (Array_Storyboard[0] != null) Array_Storyboard[0].Begin();
                    }
                    else
                    {
                        // Non-rainbow flowing paints all three paths with the single passed color,
                        // e.g. {255,0,0} gives three opaque red paths.
                        Flowing_1color_path1.Fill = new SolidColorBrush(Color.FromArgb(byte_AlphaValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Flowing_1color_path2.Fill = new SolidColorBrush(Color.FromArgb(byte_AlphaValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Flowing_1color_path3.Fill = new SolidColorBrush(Color.FromArgb(byte_AlphaValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                        Array_Storyboard[0] = TryFindResource("Flowing_1color") as Storyboard;
                        if (Array_Storyboard[0] != null) Array_Storyboard[0].Begin();
                    }
                    break;
                case 5:      //Whirling
                    if (bRainbowMode.Equals(true))
                    {
                        Array_Storyboard[0] = TryFindResource("Whirling_Rainbow") as Storyboard;
                        if (Array_Storyboard[0] != null) Array_Storyboard[0].Begin();
                    }
                    else
                    {
                        // Two paths only here, both with the single passed color.
                        Whirling_1color_path1.Fill = new SolidColorBrush(Color.FromArgb(byte_AlphaValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Whirling_1color_path2.Fill = new SolidColorBrush(Color.FromArgb(byte_AlphaValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                        Array_Storyboard[0] = TryFindResource("Whirling_1color") as Storyboard;
                        if (Array_Storyboard[0] != null) Array_Storyboard[0].Begin(); 
                    }
                    break;
                case 6:      //Lightning
                    // Like streaming, this style takes no colors or rainbow flag and only plays
                    // its storyboard.
                    Array_Storyboard[0] = TryFindResource("Lighting") as Storyboard;
                    if (Array_Storyboard[0] != null) Array_Storyboard[0].Begin(); 
                    break;
                case 7:      //Fade in
                    // Fade-in and breathing use only entries 0 and 1 of the multi-color table and
                    // ignore the rainbow flag.
                    Fade_in_2color_c1.Fill = new SolidColorBrush(Color.FromArgb(byte_AlphaValue, MainData.main_window.Array_MultiColorValue[0][0], MainData.main_window.Array_MultiColorValue[0][1], MainData.main_window.Array_MultiColorValue[0][2]));
                    Fade_in_2color_c2.Fill = new SolidColorBrush(Color.FromArgb(byte_AlphaValue, MainData.main_window.Array_MultiColorValue[1][0], MainData.main_window.Array_MultiColorValue[1][1], MainData.main_window.Array_MultiColorValue[1][2]));

                    Array_Storyboard[0] = TryFindResource("Fade_in_2color") as Storyboard;
                    if (Array_Storyboard[0] != null) Array_Storyboard[0].Begin();
                    break;
                case 8:      //Patrolling
                    // Patrolling uses the single passed color on three paths and has no rainbow
                    // variant.
                    Patrolling_1color_path1.Fill = new SolidColorBrush(Color.FromArgb(byte_AlphaValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Patrolling_1color_path2.Fill = new SolidColorBrush(Color.FromArgb(byte_AlphaValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Patrolling_1color_path3.Fill = new SolidColorBrush(Color.FromArgb(byte_AlphaValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                    Array_Storyboard[0] = TryFindResource("Patrolling_1color") as Storyboard;
                    if (Array_Storyboard[0] != null) Array_Storyboard[0].Begin();
                    break;
                case 9:      //Breath
                    // Entry 2 of the multi-color table is not read here, so only the first two
                    // colors matter.
                    Breath_2color_c1.Fill = new SolidColorBrush(Color.FromArgb(byte_AlphaValue, MainData.main_window.Array_MultiColorValue[0][0], MainData.main_window.Array_MultiColorValue[0][1], MainData.main_window.Array_MultiColorValue[0][2]));
                    Breath_2color_c2.Fill = new SolidColorBrush(Color.FromArgb(byte_AlphaValue, MainData.main_window.Array_MultiColorValue[1][0], MainData.main_window.Array_MultiColorValue[1][1], MainData.main_window.Array_MultiColorValue[1][2]));

                    Array_Storyboard[0] = TryFindResource("Breath_2color") as Storyboard;
                    if (Array_Storyboard[0] != null) Array_Storyboard[0].Begin();
                    break;
                case 10:     //Flashing
                    // Flashing and double flashing each paint one shape with the passed color
                    // before starting their storyboards.
                    Flashing.Fill = new SolidColorBrush(Color.FromArgb(byte_AlphaValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                    Array_Storyboard[0] = TryFindResource("Flashing_1color") as Storyboard;
                    if (Array_Storyboard[0] != null) Array_Storyboard[0].Begin();
                    break;
                case 11:     //DoubleFlashing
                    DoubleFlashing.Fill = new SolidColorBrush(Color.FromArgb(byte_AlphaValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                    Array_Storyboard[0] = TryFindResource("DoubleFlashing_1color") as Storyboard;
                    if (Array_Storyboard[0] != null) Array_Storyboard[0].Begin();
                    break;
                case 12:     //NoAnimation
                    // No storyboard is stored or begun, so the slot still references the
                    // storyboard stopped above and the shape just shows this fill.
                    Steady.Fill = new SolidColorBrush(Color.FromArgb(byte_AlphaValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    break;
                default:
                    // Index 0 and any value outside 1 to 12 end here after the stop loop, so they
                    // only halt the current animation without painting anything.
                    return;
            }
        }


    }
}
