/*
 * Drives the preview graphic for one lighting area of a card front panel, switching between
 * animated effects and static looks on request. The caller passes a style index, an RGB triple and
 * an area selector to SetStyleEffect; only a call for all areas or for area 1 changes anything.
 * Animated styles recolour a named group of shapes and then start a Storyboard looked up by name,
 * with a suffix chosen by rainbow mode and, for Wave, by the main window's CurrentDirection. The
 * remaining styles set the three base paths' colour and, when a Style of the same name exists,
 * apply it to them. Array_Storyboard carries the running animation from one call to the next, so
 * each call stops whatever the previous one started.
 */
namespace UC_Mystic_Light.Animation_VGA
{
    /// <summary>
    /// UC_Panel_4000_AD103_TRIO_MS41_Front.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_4000_AD103_TRIO_MS41_Front
    {
        //***************************************************
        //繼承 Class UC
        //***************************************************
        private System.Windows.Style StyleResource;
        /// <summary>
        /// Holds the storyboard started by the last animated call, kept so the next call can stop
        /// it first. Only index 0 is ever written, so the single slot is enough; it stays null
        /// until an animated style has been resolved, and becomes null again if a lookup finds
        /// nothing.
        /// </summary>
        private System.Windows.Media.Animation.Storyboard[] Array_Storyboard = new System.Windows.Media.Animation.Storyboard[1];
        /// <summary>
        /// Pause in milliseconds taken through Thread.Sleep between marking the paths "Stop" and
        /// going on. It blocks the calling thread, which must be the UI thread because the method
        /// writes WPF element properties, so raising it delays the whole window on every effect
        /// change.
        /// </summary>
        private int SleepTime = 10;

        /// <summary>
        /// Maps a style index to a resource key; the caller's In_StyleIndex is used directly as the
        /// position, so 0 gives "Animation_Off", 1 gives "Animations_Wave" and 17 gives
        /// "Animation_NoAnimation". There are 18 entries, and an index outside 0 to 17 throws
        /// IndexOutOfRangeException. The prefix matters: entries starting with "Animations" take
        /// the storyboard path, the two spelled "Animation_" take the Style path.
        /// </summary>
        private string[] ItemStylesName =
        {
            "Animation_Off",            //None
            "Animations_Wave",          //Wave
            "Animations_Streaming",     //萤火虫
            "Animations_ColorCycle",    //變色龍
            "Animations_Flowing",       //流动
            "Animations_Rhythm",        //律动
            "Animations_Stack",         //叠彩
            "Animations_Whirling",      //回旋
            "Animations_Twisting",      //扭曲
            "Animations_Lightning",     //闪电
            "Animations_Meteor",        //流星
            "Animations_Marquee",       //跑马灯
            "Animations_FadeIn",        //渐变
            "Animations_Patrolling",    //巡游
            "Animations_Breathing",     //呼吸
            "Animations_Flashing",      //闪烁
            "Animations_DoubleFlashing",//双闪
            "Animation_NoAnimation"     //全亮
        };

        public UC_Panel_4000_AD103_TRIO_MS41_Front()
        {
            // Creates the named elements from the XAML (Animation, path1, patrolling_text and the
            // rest), so nothing in SetStyleEffect can run before this has completed.
            InitializeComponent();
        }

        /// <summary>
        /// Applies one effect to this panel. In_ColorValue must hold at least three bytes read as
        /// red, green and blue; it gives the colour of single-colour styles and, through its
        /// all-zero test, the alpha used by every brush, including the multi-colour ones.
        /// bRainbowMode only changes which storyboard key is looked up and has no effect on the
        /// static styles.
        /// </summary>
        public void SetStyleEffect(bool In_AllArea, int In_Area, int In_StyleIndex, byte[] In_ColorValue, bool bRainbowMode = false)
        {
            // Calls aimed at any other area are ignored entirely, leaving the current animation,
            // colours and visibility as they were.
            if (In_AllArea || (In_Area == 1))
            {
                // Stops the previous storyboard before anything is recoloured or replaced, so two
                // storyboards never run together when the style changes; null slots are skipped,
                // which covers the first call.
                for (int I = 0; I < Array_Storyboard.Length; I++)
                {
                    if (Array_Storyboard[I] != null)
                        Array_Storyboard[I].Stop();
                }

                // Alpha shared by every brush built below: opaque unless the requested colour is
                // pure black.
                byte Value = 0xFF;

                // Example: {0, 0, 0} sets Value to 0, so every brush in this call is fully
                // transparent and black shows as nothing; {255, 0, 0} keeps Value at 0xFF and
                // gives opaque red. Only the exact all-zero triple counts, so {0, 0, 1} stays
                // opaque.
                if ((In_ColorValue[0] == 0) &&
                    (In_ColorValue[1] == 0) &&
                    (In_ColorValue[2] == 0))
                    Value = 0;

                // The animated layer is hidden first; it is made visible again only at the end of
                // the animated branch, so a static style leaves it hidden.
                Animation.Visibility = System.Windows.Visibility.Hidden;


                // IndexOf returning 0 means the key begins with "Animations". "Animation_Off" and
                // "Animation_NoAnimation" differ at the tenth character ('_' instead of 's'), so
                // they return -1 and go to the static branch below.
                if (ItemStylesName[In_StyleIndex].IndexOf("Animations") == 0)
                {
                    //Animations--------------------------------------------------
                    path_for_Velnefen_text.Tag = "Stop";
                    path1.Tag = "Stop";
                    path2.Tag = "Stop";

                    // The three base paths are marked "Stop" just above and the thread then waits
                    // SleepTime milliseconds before the animated shapes are recoloured; unlike the
                    // static branch, this branch never sets them back to "Start".
                    System.Threading.Thread.Sleep(SleepTime);

                    // Each case recolours only the shapes belonging to that animation. Keys with
                    // no case here, such as "Animations_Streaming" and "Animations_Lightning",
                    // keep whatever fill they already had and only get their storyboard restarted.
                    switch (ItemStylesName[In_StyleIndex])
                    {
                        // The single-colour styles (Patrolling, Marquee, Meteor, Stack, Rhythm,
                        // Flowing, Whirling, Twisting) all follow one pattern: the text shape and
                        // two paths get a fresh brush built from the caller's RGB and Value.
                        case "Animations_Patrolling":
                            patrolling_text.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(Value, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            patrolling1.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(Value, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            patrolling2.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(Value, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            break;

                        case "Animations_Marquee":
                            marquee_text.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(Value, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            marquee1.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(Value, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            marquee2.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(Value, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            break;

                        case "Animations_Meteor":
                            meteor_text.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(Value, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            meteor1.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(Value, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            meteor2.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(Value, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            break;

                        case "Animations_Stack":
                            stack_text.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(Value, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            stack1.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(Value, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            stack2.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(Value, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            break;

                        case "Animations_Rhythm":
                            rhythm_text.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(Value, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            rhythm1.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(Value, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            rhythm2.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(Value, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            break;

                        case "Animations_Flowing":
                            flowing_text.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(Value, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            flowing1.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(Value, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            flowing2.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(Value, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            break;

                        case "Animations_Whirling":
                            whirling_text.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(Value, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            whirling1.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(Value, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            whirling2.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(Value, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            break;

                        case "Animations_Twisting":
                            twisting_text.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(Value, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            twisting1.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(Value, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            twisting2.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(Value, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            break;

                        case "Animations_FadeIn":
                            // FadeIn ignores the caller's RGB and takes its colours from the main
                            // window's Array_MultiColorValue, so that array must already hold at
                            // least two entries of three bytes each. Value still comes from
                            // In_ColorValue, so a black In_ColorValue makes these shapes
                            // transparent whatever the palette holds.
                            fade_in_text1.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(Value,
                                                        MainData.main_window.Array_MultiColorValue[0][0],
                                                        MainData.main_window.Array_MultiColorValue[0][1],
                                                        MainData.main_window.Array_MultiColorValue[0][2]));
                            fade_in1.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(Value,
                                                        MainData.main_window.Array_MultiColorValue[0][0],
                                                        MainData.main_window.Array_MultiColorValue[0][1],
                                                        MainData.main_window.Array_MultiColorValue[0][2]));
                            fade_in2.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(Value,
                                                        MainData.main_window.Array_MultiColorValue[0][0],
                                                        MainData.main_window.Array_MultiColorValue[0][1],
                                                        MainData.main_window.Array_MultiColorValue[0][2]));

                            // The "_1" shapes take the second palette entry, giving the effect its
                            // two colours: palette entry 0 fills fade_in_text1, fade_in1 and
                            // fade_in2, entry 1 fills their "_1" twins.
                            fade_in_text1_1.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(Value,
                                                        MainData.main_window.Array_MultiColorValue[1][0],
                                                        MainData.main_window.Array_MultiColorValue[1][1],
                                                        MainData.main_window.Array_MultiColorValue[1][2]));
                            fade_in1_1.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(Value,
                                                        MainData.main_window.Array_MultiColorValue[1][0],
                                                        MainData.main_window.Array_MultiColorValue[1][1],
                                                        MainData.main_window.Array_MultiColorValue[1][2]));
                            fade_in2_1.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(Value,
                                                        MainData.main_window.Array_MultiColorValue[1][0],
                                                        MainData.main_window.Array_MultiColorValue[1][1],
                                                        MainData.main_window.Array_MultiColorValue[1][2]));
                            break;

                        case "Animations_Wave":
                            // A CurrentDirection equal to 1 colours the "way2" shape set; any
                            // other value colours "way1". The same test picks the storyboard key
                            // further down, so the shapes that get coloured are the ones the
                            // started animation moves.
                            if (MainData.main_window.CurrentDirection.Equals(1))
                            {
                                // Wave uses three palette entries: c1 takes entry 0, c2 entry 1
                                // and c3 entry 2, each on two paths, so Array_MultiColorValue
                                // needs at least three entries here.
                                Wave_3color_path1_c1_way2.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(Value,
                                                                MainData.main_window.Array_MultiColorValue[0][0],
                                                                MainData.main_window.Array_MultiColorValue[0][1],
                                                                MainData.main_window.Array_MultiColorValue[0][2]));
                                Wave_3color_path2_c1_way2.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(Value,
                                                                MainData.main_window.Array_MultiColorValue[0][0],
                                                                MainData.main_window.Array_MultiColorValue[0][1],
                                                                MainData.main_window.Array_MultiColorValue[0][2]));

                                Wave_3color_path1_c2_way2.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(Value,
                                                                MainData.main_window.Array_MultiColorValue[1][0],
                                                                MainData.main_window.Array_MultiColorValue[1][1],
                                                                MainData.main_window.Array_MultiColorValue[1][2]));
                                Wave_3color_path2_c2_way2.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(Value,
                                                                MainData.main_window.Array_MultiColorValue[1][0],
                                                                MainData.main_window.Array_MultiColorValue[1][1],
                                                                MainData.main_window.Array_MultiColorValue[1][2]));

                                Wave_3color_path1_c3_way2.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(Value,
                                                                MainData.main_window.Array_MultiColorValue[2][0],
                                                                MainData.main_window.Array_MultiColorValue[2][1],
                                                                MainData.main_window.Array_MultiColorValue[2][2]));
                                Wave_3color_path2_c3_way2.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(Value,
                                                                MainData.main_window.Array_MultiColorValue[2][0],
                                                                MainData.main_window.Array_MultiColorValue[2][1],
                                                                MainData.main_window.Array_MultiColorValue[2][2]));
                            }
                            else
                            {
                                // Mirror of the way2 block for every other direction value, with
                                // the same entry-to-shape pairing; the way2 shapes are left with
                                // their previous colours.
                                Wave_3color_path1_c1_way1.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(Value,
                                                                MainData.main_window.Array_MultiColorValue[0][0],
                                                                MainData.main_window.Array_MultiColorValue[0][1],
                                                                MainData.main_window.Array_MultiColorValue[0][2]));
                                Wave_3color_path2_c1_way1.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(Value,
                                                                MainData.main_window.Array_MultiColorValue[0][0],
                                                                MainData.main_window.Array_MultiColorValue[0][1],
                                                                MainData.main_window.Array_MultiColorValue[0][2]));

                                Wave_3color_path1_c2_way1.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(Value,
                                                                MainData.main_window.Array_MultiColorValue[1][0],
                                                                MainData.main_window.Array_MultiColorValue[1][1],
                                                                MainData.main_window.Array_MultiColorValue[1][2]));
                                Wave_3color_path2_c2_way1.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(Value,
                                                                MainData.main_window.Array_MultiColorValue[1][0],
                                                                MainData.main_window.Array_MultiColorValue[1][1],
                                                                MainData.main_window.Array_MultiColorValue[1][2]));

                                Wave_3color_path1_c3_way1.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(Value,
                                                                MainData.main_window.Array_MultiColorValue[2][0],
                                                                MainData.main_window.Array_MultiColorValue[2][1],
                                                                MainData.main_window.Array_MultiColorValue[2][2]));
                                Wave_3color_path2_c3_way1.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(Value,
                                                                MainData.main_window.Array_MultiColorValue[2][0],
                                                                MainData.main_window.Array_MultiColorValue[2][1],
                                                                MainData.main_window.Array_MultiColorValue[2][2]));
                            }
                            break;

                        // ColorCycle paints six paths from three palette entries, two paths per
                        // colour: path1 and path2 of c1 from entry 0, of c2 from entry 1, of c3
                        // from entry 2.
                        case "Animations_ColorCycle":
                            //3color
                            ColorCycle_3color_path1_c1.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(Value,
                                                            MainData.main_window.Array_MultiColorValue[0][0],
                                                            MainData.main_window.Array_MultiColorValue[0][1],
                                                            MainData.main_window.Array_MultiColorValue[0][2]));
                            ColorCycle_3color_path2_c1.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(Value,
                                                            MainData.main_window.Array_MultiColorValue[0][0],
                                                            MainData.main_window.Array_MultiColorValue[0][1],
                                                            MainData.main_window.Array_MultiColorValue[0][2]));
                            ColorCycle_3color_path1_c2.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(Value,
                                                            MainData.main_window.Array_MultiColorValue[1][0],
                                                            MainData.main_window.Array_MultiColorValue[1][1],
                                                            MainData.main_window.Array_MultiColorValue[1][2]));
                            ColorCycle_3color_path2_c2.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(Value,
                                                            MainData.main_window.Array_MultiColorValue[1][0],
                                                            MainData.main_window.Array_MultiColorValue[1][1],
                                                            MainData.main_window.Array_MultiColorValue[1][2]));
                            ColorCycle_3color_path1_c3.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(Value,
                                                            MainData.main_window.Array_MultiColorValue[2][0],
                                                            MainData.main_window.Array_MultiColorValue[2][1],
                                                            MainData.main_window.Array_MultiColorValue[2][2]));
                            ColorCycle_3color_path2_c3.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(Value,
                                                            MainData.main_window.Array_MultiColorValue[2][0],
                                                            MainData.main_window.Array_MultiColorValue[2][1],
                                                            MainData.main_window.Array_MultiColorValue[2][2]));
                            break;

                        case "Animations_Breathing":
                            // Breathing uses only the first two palette entries: c1 paths from
                            // entry 0 and c2 paths from entry 1.
                            Breath_2color_path1_c1.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(Value,
                                                            MainData.main_window.Array_MultiColorValue[0][0],
                                                            MainData.main_window.Array_MultiColorValue[0][1],
                                                            MainData.main_window.Array_MultiColorValue[0][2]));
                            Breath_2color_path2_c1.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(Value,
                                                            MainData.main_window.Array_MultiColorValue[0][0],
                                                            MainData.main_window.Array_MultiColorValue[0][1],
                                                            MainData.main_window.Array_MultiColorValue[0][2]));
                            Breath_2color_path1_c2.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(Value,
                                                            MainData.main_window.Array_MultiColorValue[1][0],
                                                            MainData.main_window.Array_MultiColorValue[1][1],
                                                            MainData.main_window.Array_MultiColorValue[1][2]));
                            Breath_2color_path2_c2.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(Value,
                                                            MainData.main_window.Array_MultiColorValue[1][0],
                                                            MainData.main_window.Array_MultiColorValue[1][1],
                                                            MainData.main_window.Array_MultiColorValue[1][2]));
                            break;

                        case "Animations_Flashing":
                            // Flashing and DoubleFlashing each colour two paths from the caller's
                            // RGB; unlike the other single-colour cases, there is no text shape to
                            // recolour.
                            Flashing_1color_path1.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(Value, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Flashing_1color_path2.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(Value, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            break;

                        case "Animations_DoubleFlashing":
                            DoubleFlashing_1color_path1.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(Value, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            DoubleFlashing_1color_path2.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(Value, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            break;
                    }

                    // The animated layer is shown before the storyboard is looked up, so it stays
                    // visible even when no storyboard resource is found and nothing moves.
                    Animation.Visibility = System.Windows.Visibility.Visible;
                    // Rainbow mode picks a "_rainbow" key for the styles listed below; any other
                    // animated style falls back to its plain key.
                    if (bRainbowMode)
                    {
                        // These eight styles have a "_rainbow" storyboard; Wave is handled on its
                        // own because its key also carries a direction.
                        if (ItemStylesName[In_StyleIndex].Equals("Animations_Marquee") ||
                            ItemStylesName[In_StyleIndex].Equals("Animations_Meteor") ||
                            ItemStylesName[In_StyleIndex].Equals("Animations_Stack") ||
                            ItemStylesName[In_StyleIndex].Equals("Animations_Flowing") ||
                            ItemStylesName[In_StyleIndex].Equals("Animations_Whirling") ||
                            ItemStylesName[In_StyleIndex].Equals("Animations_Twisting") ||
                            ItemStylesName[In_StyleIndex].Equals("Animations_Rhythm") ||
                            ItemStylesName[In_StyleIndex].Equals("Animations_ColorCycle"))
                        {
                            // Example: index 11 with rainbow on looks up
                            // "Animations_Marquee_rainbow". TryFindResource returns null when the
                            // key is not found, and the "as" cast gives null if the resource is
                            // not a Storyboard, so either case leaves slot 0 null.
                            Array_Storyboard[0] = TryFindResource(ItemStylesName[In_StyleIndex] + "_rainbow") as System.Windows.Media.Animation.Storyboard;
                        }
                        else if (ItemStylesName[In_StyleIndex].Equals("Animations_Wave"))
                        {
                            // Same direction rule as the colouring above: 1 gives
                            // "Animations_Wave_rainbow_way2", anything else
                            // "Animations_Wave_rainbow_way1".
                            if (MainData.main_window.CurrentDirection.Equals(1))
                            {
                                Array_Storyboard[0] = TryFindResource(ItemStylesName[In_StyleIndex] + "_rainbow_way2") as System.Windows.Media.Animation.Storyboard;
                            }
                            else
                            {
                                Array_Storyboard[0] = TryFindResource(ItemStylesName[In_StyleIndex] + "_rainbow_way1") as System.Windows.Media.Animation.Storyboard;
                            }
                        }
                        else
                        {
                            // Styles without a rainbow key, such as Patrolling, Breathing or
                            // FadeIn, use their plain key even in rainbow mode.
                            Array_Storyboard[0] = TryFindResource(ItemStylesName[In_StyleIndex]) as System.Windows.Media.Animation.Storyboard;
                        }
                    }
                    else
                    {
                        // Without rainbow mode only Wave needs a suffix, again chosen by
                        // CurrentDirection: 1 gives "Animations_Wave_way2", otherwise
                        // "Animations_Wave_way1".
                        if (ItemStylesName[In_StyleIndex].Equals("Animations_Wave"))
                        {
                            if (MainData.main_window.CurrentDirection.Equals(1))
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
                            // Every other animated style uses the array entry as the key
                            // unchanged, for example index 14 gives "Animations_Breathing".
                            Array_Storyboard[0] = TryFindResource(ItemStylesName[In_StyleIndex]) as System.Windows.Media.Animation.Storyboard;
                        }
                    }

                    // A failed lookup leaves slot 0 null; the check skips Begin then, and the stop
                    // loop at the start of the next call skips the slot in the same way.
                    if (Array_Storyboard[0] != null)
                        Array_Storyboard[0].Begin();
                }
                else
                {
                    // Reached only for index 0 ("Animation_Off") and index 17
                    // ("Animation_NoAnimation"). The key is looked up as a Style, not a
                    // Storyboard; a missing key or a resource of another type gives null.
                    StyleResource = TryFindResource(ItemStylesName[In_StyleIndex]) as System.Windows.Style;

                    if (In_AllArea || (In_Area == 1))
                    {
                        // The fills are set even when no Style is found, so the caller's colour
                        // and alpha reach the three base paths in every case that gets this far;
                        // only the Style swap below depends on the lookup.
                        path_for_Velnefen_text.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(Value, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        path1.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(Value, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        path2.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(Value, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                        // The Style is swapped only when the lookup succeeded; otherwise the paths
                        // keep their previous Style and Tag.
                        if (StyleResource != null)
                        {
                            // The paths are marked "Stop" before the new Style is assigned, so
                            // anything in the old or new Style that depends on Tag first sees the
                            // stopped state.
                            path_for_Velnefen_text.Tag = "Stop";
                            path1.Tag = "Stop";
                            path2.Tag = "Stop";

                            // Same blocking pause as in the animated branch, placed between
                            // marking the paths "Stop" and assigning the new Style.
                            System.Threading.Thread.Sleep(SleepTime);

                            // All three paths receive the same Style instance, so they share one
                            // look.
                            path_for_Velnefen_text.Style = StyleResource;
                            path1.Style = StyleResource;
                            path2.Style = StyleResource;

                            // The paths are marked "Start" only after all three have the new
                            // Style, which is the order that keeps any Tag-keyed behaviour from
                            // acting on a path that still has the old Style.
                            path_for_Velnefen_text.Tag = "Start";
                            path1.Tag = "Start";
                            path2.Tag = "Start";
                        }
                    }
                }
            }
        }
    }
}
