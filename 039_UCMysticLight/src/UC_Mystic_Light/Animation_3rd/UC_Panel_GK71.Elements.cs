/*
 * Creates, in code, the WPF element objects that UC_Panel_GK71 keeps as fields, and connects mouse
 * handling to the key shapes of its three keyboard layouts. Each field is built by its own
 * initializer with a Name string equal to the field identifier, so every object exists before any
 * constructor body or InitializeComponent runs. None of these objects is given a parent, geometry,
 * brush or text here. InitializeComponent gathers the RadioButton_ key Paths of the US, EU and JP
 * groups into one local array per group. It then subscribes that group's own enter, leave and
 * preview-left-button-down handlers to every key in the array. The other Canvases and Paths get no
 * handlers here.
 */
using System.Management;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Shapes;

namespace UC_Mystic_Light.Animation_3rd
{
    /// <summary>
    /// UC_Panel 的互動邏輯
    /// </summary>
    public partial class UC_Panel_GK71 : UserControl
    {
        /// <summary>
        /// Root Grid, created empty like every element here. internal means any class in the same
        /// assembly can reach and change these objects directly. Instance field initializers spread
        /// over several declarations of a partial class run in no specified order between
        /// declarations. That is harmless here because no initializer reads another field. All
        /// these objects belong to the thread that constructs the control, and setting their
        /// properties from another thread throws InvalidOperationException.
        /// </summary>
        internal Grid LayoutRoot = new Grid { Name = "LayoutRoot" };
        /// <summary>
        /// Declaration order creates no parent-child link: LED_Key and the two Paths after it are
        /// three separate objects. LED and LED_circle sit inside the Canvas only once code adds
        /// them to its Children. A WPF element can have only one logical parent, so adding one of
        /// these instances to a second container without first removing it throws.
        /// </summary>
        internal Canvas LED_Key = new Canvas { Name = "LED_Key" };
        /// <summary>
        /// A Path starts with null Data, so it draws nothing and has no area for hit-testing. Every
        /// Path here stays invisible and receives no mouse input until it gets geometry plus a Fill
        /// or Stroke.
        /// </summary>
        internal Path LED = new Path { Name = "LED" };
        internal Path LED_circle = new Path { Name = "LED_circle" };
        /// <summary>
        /// Second Grid. The Canvases and Paths declared from here down to Overlap_Ripple_outward
        /// follow it in the file, but whether any of them belongs to Animation1 depends only on
        /// what is added to its Children.
        /// </summary>
        internal Grid Animation1 = new Grid { Name = "Animation1" };
        /// <summary>
        /// Canvas-and-run pattern: each part1 Canvas is followed by ten Paths and each part2 Canvas
        /// by nine. This holds for the RGB_cl, RGB_count, single_cl and single_count canvases here,
        /// and for the Spiral_Counterclockwise, Spiral_Clockwise and Overlap part canvases below.
        /// </summary>
        internal Canvas RadarSwirl_RGB_cl_part1 = new Canvas { Name = "RadarSwirl_RGB_cl_part1" };
        internal Path c1 = new Path { Name = "c1" };
        internal Path c2 = new Path { Name = "c2" };
        internal Path c3 = new Path { Name = "c3" };
        internal Path c4 = new Path { Name = "c4" };
        internal Path c5 = new Path { Name = "c5" };
        internal Path c6 = new Path { Name = "c6" };
        internal Path c7 = new Path { Name = "c7" };
        internal Path c8 = new Path { Name = "c8" };
        internal Path c9 = new Path { Name = "c9" };
        internal Path c10 = new Path { Name = "c10" };
        /// <summary>
        /// Every Name string equals its field identifier, and C# forbids two fields with one name
        /// in a class, so all Names here are distinct. That matters if they are registered in one
        /// namescope, where a repeated name throws. A renamed field needs its string renamed too,
        /// or the object keeps answering to the old string.
        /// </summary>
        internal Canvas RadarSwirl_RGB_cl_part2 = new Canvas { Name = "RadarSwirl_RGB_cl_part2" };
        /// <summary>
        /// The second-part names do not use one suffix per canvas. This run starts c1_1, c2_2,
        /// c3_3, the RGB_count run starts c1_2, c2_1, c3_1, and the single_cl run starts c1_3,
        /// c2_3, c3_2. The digit after the underscore therefore identifies no canvas on its own;
        /// refer to these Paths by their exact field names.
        /// </summary>
        internal Path c1_1 = new Path { Name = "c1_1" };
        internal Path c2_2 = new Path { Name = "c2_2" };
        internal Path c3_3 = new Path { Name = "c3_3" };
        internal Path c4_4 = new Path { Name = "c4_4" };
        internal Path c5_5 = new Path { Name = "c5_5" };
        internal Path c6_6 = new Path { Name = "c6_6" };
        internal Path c7_7 = new Path { Name = "c7_7" };
        internal Path c8_8 = new Path { Name = "c8_8" };
        internal Path c9_9 = new Path { Name = "c9_9" };
        /// <summary>
        /// First-part numbering continues from canvas to canvas: c11 to c20 here, then c21 to c30
        /// and c31 to c40, c41 to c60 in the two spirals, c61 to c78 in the two rainbow canvases,
        /// and c79 to c88 in Overlap_part1. As a result, each number from c1 to c88 names exactly
        /// one Path.
        /// </summary>
        internal Canvas RadarSwirl_RGB_count_part1 = new Canvas { Name = "RadarSwirl_RGB_count_part1" };
        internal Path c11 = new Path { Name = "c11" };
        internal Path c12 = new Path { Name = "c12" };
        internal Path c13 = new Path { Name = "c13" };
        internal Path c14 = new Path { Name = "c14" };
        internal Path c15 = new Path { Name = "c15" };
        internal Path c16 = new Path { Name = "c16" };
        internal Path c17 = new Path { Name = "c17" };
        internal Path c18 = new Path { Name = "c18" };
        internal Path c19 = new Path { Name = "c19" };
        internal Path c20 = new Path { Name = "c20" };
        /// <summary>
        /// WPF checks a Name when it is set and rejects a string that is not a valid identifier
        /// with an ArgumentException. An edited name string must therefore keep that form, or the
        /// initializer fails and the control cannot be constructed.
        /// </summary>
        internal Canvas RadarSwirl_RGB_count_part2 = new Canvas { Name = "RadarSwirl_RGB_count_part2" };
        internal Path c1_2 = new Path { Name = "c1_2" };
        internal Path c2_1 = new Path { Name = "c2_1" };
        internal Path c3_1 = new Path { Name = "c3_1" };
        internal Path c4_1 = new Path { Name = "c4_1" };
        internal Path c5_1 = new Path { Name = "c5_1" };
        internal Path c6_1 = new Path { Name = "c6_1" };
        internal Path c7_1 = new Path { Name = "c7_1" };
        internal Path c8_1 = new Path { Name = "c8_1" };
        internal Path c9_1 = new Path { Name = "c9_1" };
        /// <summary>
        /// Setting Name in code only stores the string on the element and does not enter it into
        /// any namescope. FindName with one of these strings finds the element only after it has
        /// been registered, for example with RegisterName.
        /// </summary>
        internal Canvas RadarSwirl_single_cl_part1 = new Canvas { Name = "RadarSwirl_single_cl_part1" };
        internal Path c21 = new Path { Name = "c21" };
        internal Path c22 = new Path { Name = "c22" };
        internal Path c23 = new Path { Name = "c23" };
        internal Path c24 = new Path { Name = "c24" };
        internal Path c25 = new Path { Name = "c25" };
        internal Path c26 = new Path { Name = "c26" };
        internal Path c27 = new Path { Name = "c27" };
        internal Path c28 = new Path { Name = "c28" };
        internal Path c29 = new Path { Name = "c29" };
        internal Path c30 = new Path { Name = "c30" };
        internal Canvas RadarSwirl_single_cl_part2 = new Canvas { Name = "RadarSwirl_single_cl_part2" };
        internal Path c1_3 = new Path { Name = "c1_3" };
        internal Path c2_3 = new Path { Name = "c2_3" };
        internal Path c3_2 = new Path { Name = "c3_2" };
        internal Path c4_2 = new Path { Name = "c4_2" };
        internal Path c5_2 = new Path { Name = "c5_2" };
        internal Path c6_2 = new Path { Name = "c6_2" };
        internal Path c7_2 = new Path { Name = "c7_2" };
        internal Path c8_2 = new Path { Name = "c8_2" };
        internal Path c9_2 = new Path { Name = "c9_2" };
        internal Canvas RadarSwirl_single_count_part1 = new Canvas { Name = "RadarSwirl_single_count_part1" };
        internal Path c31 = new Path { Name = "c31" };
        internal Path c32 = new Path { Name = "c32" };
        internal Path c33 = new Path { Name = "c33" };
        internal Path c34 = new Path { Name = "c34" };
        internal Path c35 = new Path { Name = "c35" };
        internal Path c36 = new Path { Name = "c36" };
        internal Path c37 = new Path { Name = "c37" };
        internal Path c38 = new Path { Name = "c38" };
        internal Path c39 = new Path { Name = "c39" };
        internal Path c40 = new Path { Name = "c40" };
        internal Canvas RadarSwirl_single_count_part2 = new Canvas { Name = "RadarSwirl_single_count_part2" };
        internal Path c1_4 = new Path { Name = "c1_4" };
        internal Path c2_4 = new Path { Name = "c2_4" };
        internal Path c3_4 = new Path { Name = "c3_4" };
        internal Path c4_3 = new Path { Name = "c4_3" };
        internal Path c5_3 = new Path { Name = "c5_3" };
        internal Path c6_3 = new Path { Name = "c6_3" };
        internal Path c7_3 = new Path { Name = "c7_3" };
        internal Path c8_3 = new Path { Name = "c8_3" };
        internal Path c9_3 = new Path { Name = "c9_3" };
        /// <summary>
        /// Six Paths declared one after another with no Canvas between them, unlike the c-numbered
        /// runs. Nothing in their declaration ties them to any preceding Canvas; the _0, _1, _2
        /// suffixes repeat for the RGB trio and the single trio.
        /// </summary>
        internal Path Radar_RGB_0 = new Path { Name = "Radar_RGB_0" };
        internal Path Radar_RGB_1 = new Path { Name = "Radar_RGB_1" };
        internal Path Radar_RGB_2 = new Path { Name = "Radar_RGB_2" };
        internal Path Radar_single_0 = new Path { Name = "Radar_single_0" };
        internal Path Radar_single_1 = new Path { Name = "Radar_single_1" };
        internal Path Radar_single_2 = new Path { Name = "Radar_single_2" };
        internal Path ColorCycle = new Path { Name = "ColorCycle" };
        /// <summary>
        /// The four _R wave Paths are declared right, left, down, up, while the four plain ones
        /// come right, left, up, down. Code that pairs the two sets by declaration position rather
        /// than by name would match down with up.
        /// </summary>
        internal Path Wave_right_R = new Path { Name = "Wave_right_R" };
        internal Path Wave_left_R = new Path { Name = "Wave_left_R" };
        internal Path Wave_down_R = new Path { Name = "Wave_down_R" };
        internal Path Wave_up_R = new Path { Name = "Wave_up_R" };
        internal Path Wave_right = new Path { Name = "Wave_right" };
        internal Path Wave_left = new Path { Name = "Wave_left" };
        internal Path Wave_up = new Path { Name = "Wave_up" };
        internal Path Wave_down = new Path { Name = "Wave_down" };
        /// <summary>
        /// Canvas followed by a trio of Paths; the same shape holds for Reactive_R, the four
        /// Horizon and four Ripple canvases, and the two Reactive area canvases. The trio names
        /// gain a number per canvas (m1, s1, i1 after Reactive_R; m2 and m3 in the area canvases),
        /// which keeps every field name, and so every Name, distinct.
        /// </summary>
        internal Canvas Reactive = new Canvas { Name = "Reactive" };
        internal Path m = new Path { Name = "m" };
        internal Path s = new Path { Name = "s" };
        internal Path i = new Path { Name = "i" };
        internal Canvas Reactive_R = new Canvas { Name = "Reactive_R" };
        internal Path m1 = new Path { Name = "m1" };
        internal Path s1 = new Path { Name = "s1" };
        internal Path i1 = new Path { Name = "i1" };
        /// <summary>
        /// The p_ trios count up with no suffix, then 1 through 7, across Horizon_outward,
        /// Horizon_inward, Horizon_outward_R and Horizon_inward_R. They continue across the four
        /// Ripple canvases in the same outward, inward, outward_R, inward_R order. So p_m4 is the
        /// first trio declared after Ripple_outward, not one whose number names a canvas.
        /// </summary>
        internal Canvas Horizon_outward = new Canvas { Name = "Horizon_outward" };
        internal Path p_m = new Path { Name = "p_m" };
        internal Path p_s = new Path { Name = "p_s" };
        internal Path p_i = new Path { Name = "p_i" };
        internal Canvas Horizon_inward = new Canvas { Name = "Horizon_inward" };
        internal Path p_m1 = new Path { Name = "p_m1" };
        internal Path p_s1 = new Path { Name = "p_s1" };
        internal Path p_i1 = new Path { Name = "p_i1" };
        internal Canvas Horizon_outward_R = new Canvas { Name = "Horizon_outward_R" };
        internal Path p_m2 = new Path { Name = "p_m2" };
        internal Path p_s2 = new Path { Name = "p_s2" };
        internal Path p_i2 = new Path { Name = "p_i2" };
        internal Canvas Horizon_inward_R = new Canvas { Name = "Horizon_inward_R" };
        internal Path p_m3 = new Path { Name = "p_m3" };
        internal Path p_s3 = new Path { Name = "p_s3" };
        internal Path p_i3 = new Path { Name = "p_i3" };
        internal Canvas Ripple_outward = new Canvas { Name = "Ripple_outward" };
        internal Path p_m4 = new Path { Name = "p_m4" };
        internal Path p_s4 = new Path { Name = "p_s4" };
        internal Path p_i4 = new Path { Name = "p_i4" };
        internal Canvas Ripple_inward = new Canvas { Name = "Ripple_inward" };
        internal Path p_m5 = new Path { Name = "p_m5" };
        internal Path p_s5 = new Path { Name = "p_s5" };
        internal Path p_i5 = new Path { Name = "p_i5" };
        internal Canvas Ripple_outward_R = new Canvas { Name = "Ripple_outward_R" };
        internal Path p_m6 = new Path { Name = "p_m6" };
        internal Path p_s6 = new Path { Name = "p_s6" };
        internal Path p_i6 = new Path { Name = "p_i6" };
        internal Canvas Ripple_inward_R = new Canvas { Name = "Ripple_inward_R" };
        internal Path p_m7 = new Path { Name = "p_m7" };
        internal Path p_s7 = new Path { Name = "p_s7" };
        internal Path p_i7 = new Path { Name = "p_i7" };
        /// <summary>
        /// Outer Canvas declared ahead of its _part1 and _part2 canvases; Spiral_Clockwise and
        /// Overlap repeat this three-level shape. As with the Paths, part1 and part2 end up inside
        /// the outer Canvas only when code adds them to its Children. A child with no Canvas.Left
        /// or Canvas.Top set is placed at the Canvas's top-left corner.
        /// </summary>
        internal Canvas Spiral_Counterclockwise = new Canvas { Name = "Spiral_Counterclockwise" };
        internal Canvas Spiral_Counterclockwise_part1 = new Canvas { Name = "Spiral_Counterclockwise_part1" };
        internal Path c41 = new Path { Name = "c41" };
        internal Path c42 = new Path { Name = "c42" };
        internal Path c43 = new Path { Name = "c43" };
        internal Path c44 = new Path { Name = "c44" };
        internal Path c45 = new Path { Name = "c45" };
        internal Path c46 = new Path { Name = "c46" };
        internal Path c47 = new Path { Name = "c47" };
        internal Path c48 = new Path { Name = "c48" };
        internal Path c49 = new Path { Name = "c49" };
        internal Path c50 = new Path { Name = "c50" };
        internal Canvas Spiral_Counterclockwise_part2 = new Canvas { Name = "Spiral_Counterclockwise_part2" };
        internal Path c1_5 = new Path { Name = "c1_5" };
        internal Path c2_5 = new Path { Name = "c2_5" };
        internal Path c3_5 = new Path { Name = "c3_5" };
        internal Path c4_5 = new Path { Name = "c4_5" };
        internal Path c5_4 = new Path { Name = "c5_4" };
        internal Path c6_4 = new Path { Name = "c6_4" };
        internal Path c7_4 = new Path { Name = "c7_4" };
        internal Path c8_4 = new Path { Name = "c8_4" };
        internal Path c9_4 = new Path { Name = "c9_4" };
        internal Canvas Spiral_Clockwise = new Canvas { Name = "Spiral_Clockwise" };
        internal Canvas Spiral_Clockwise_part1 = new Canvas { Name = "Spiral_Clockwise_part1" };
        internal Path c51 = new Path { Name = "c51" };
        internal Path c52 = new Path { Name = "c52" };
        internal Path c53 = new Path { Name = "c53" };
        internal Path c54 = new Path { Name = "c54" };
        internal Path c55 = new Path { Name = "c55" };
        internal Path c56 = new Path { Name = "c56" };
        internal Path c57 = new Path { Name = "c57" };
        internal Path c58 = new Path { Name = "c58" };
        internal Path c59 = new Path { Name = "c59" };
        internal Path c60 = new Path { Name = "c60" };
        internal Canvas Spiral_Clockwise_part2 = new Canvas { Name = "Spiral_Clockwise_part2" };
        internal Path c1_6 = new Path { Name = "c1_6" };
        internal Path c2_6 = new Path { Name = "c2_6" };
        internal Path c3_6 = new Path { Name = "c3_6" };
        internal Path c4_6 = new Path { Name = "c4_6" };
        internal Path c5_6 = new Path { Name = "c5_6" };
        internal Path c6_5 = new Path { Name = "c6_5" };
        internal Path c7_5 = new Path { Name = "c7_5" };
        internal Path c8_5 = new Path { Name = "c8_5" };
        internal Path c9_5 = new Path { Name = "c9_5" };
        /// <summary>
        /// The two rainbow canvases break the part1/part2 pattern: they have no nested part
        /// canvases and nine Paths each, c61 to c69 here and c70 to c78 under Rainbow_Clockwise.
        /// </summary>
        internal Canvas Rainbow_Counterclockwise = new Canvas { Name = "Rainbow_Counterclockwise" };
        internal Path c61 = new Path { Name = "c61" };
        internal Path c62 = new Path { Name = "c62" };
        internal Path c63 = new Path { Name = "c63" };
        internal Path c64 = new Path { Name = "c64" };
        internal Path c65 = new Path { Name = "c65" };
        internal Path c66 = new Path { Name = "c66" };
        internal Path c67 = new Path { Name = "c67" };
        internal Path c68 = new Path { Name = "c68" };
        internal Path c69 = new Path { Name = "c69" };
        internal Canvas Rainbow_Clockwise = new Canvas { Name = "Rainbow_Clockwise" };
        internal Path c70 = new Path { Name = "c70" };
        internal Path c71 = new Path { Name = "c71" };
        internal Path c72 = new Path { Name = "c72" };
        internal Path c73 = new Path { Name = "c73" };
        internal Path c74 = new Path { Name = "c74" };
        internal Path c75 = new Path { Name = "c75" };
        internal Path c76 = new Path { Name = "c76" };
        internal Path c77 = new Path { Name = "c77" };
        internal Path c78 = new Path { Name = "c78" };
        /// <summary>
        /// The area canvases reuse the trio shape of Reactive and Reactive_R with suffixes 2 and 3.
        /// Each trio is a set of distinct objects, so changing a Path in one trio leaves the
        /// matching Path in another untouched.
        /// </summary>
        internal Canvas Reactive_area = new Canvas { Name = "Reactive_area" };
        internal Path m2 = new Path { Name = "m2" };
        internal Path s2 = new Path { Name = "s2" };
        internal Path i2 = new Path { Name = "i2" };
        internal Canvas Reactive_R_area = new Canvas { Name = "Reactive_R_area" };
        internal Path m3 = new Path { Name = "m3" };
        internal Path s3 = new Path { Name = "s3" };
        internal Path i3 = new Path { Name = "i3" };
        internal Canvas Overlap = new Canvas { Name = "Overlap" };
        internal Canvas Overlap_part1 = new Canvas { Name = "Overlap_part1" };
        internal Path c79 = new Path { Name = "c79" };
        internal Path c80 = new Path { Name = "c80" };
        internal Path c81 = new Path { Name = "c81" };
        internal Path c82 = new Path { Name = "c82" };
        internal Path c83 = new Path { Name = "c83" };
        internal Path c84 = new Path { Name = "c84" };
        internal Path c85 = new Path { Name = "c85" };
        internal Path c86 = new Path { Name = "c86" };
        internal Path c87 = new Path { Name = "c87" };
        internal Path c88 = new Path { Name = "c88" };
        internal Canvas Overlap_part2 = new Canvas { Name = "Overlap_part2" };
        internal Path c1_7 = new Path { Name = "c1_7" };
        internal Path c2_7 = new Path { Name = "c2_7" };
        internal Path c3_7 = new Path { Name = "c3_7" };
        internal Path c4_7 = new Path { Name = "c4_7" };
        internal Path c5_7 = new Path { Name = "c5_7" };
        internal Path c6_7 = new Path { Name = "c6_7" };
        internal Path c7_6 = new Path { Name = "c7_6" };
        internal Path c8_6 = new Path { Name = "c8_6" };
        internal Path c9_6 = new Path { Name = "c9_6" };
        /// <summary>
        /// Followed by two Paths, p_enter and p_b, rather than the three-Path trio that the other
        /// ripple canvases have.
        /// </summary>
        internal Canvas Overlap_Ripple_outward = new Canvas { Name = "Overlap_Ripple_outward" };
        internal Path p_enter = new Path { Name = "p_enter" };
        internal Path p_b = new Path { Name = "p_b" };
        /// <summary>
        /// Grid followed by five key-named Paths and the PressAnyKey text. These five Paths are
        /// separate objects from the RadioButton_ layout keys below. They appear in none of the
        /// arrays in InitializeComponent, so they get no mouse handlers here.
        /// </summary>
        internal Grid Animation2 = new Grid { Name = "Animation2" };
        internal Path enter_key = new Path { Name = "enter_key" };
        internal Path b_key = new Path { Name = "b_key" };
        internal Path m_key = new Path { Name = "m_key" };
        internal Path s_key = new Path { Name = "s_key" };
        internal Path i_key = new Path { Name = "i_key" };
        /// <summary>
        /// Created with no Text, so it shows nothing until its Text or Inlines are set.
        /// </summary>
        internal TextBlock PressAnyKey = new TextBlock { Name = "PressAnyKey" };
        /// <summary>
        /// Empty StackPanel that lays out children in the order they are added, vertically unless
        /// Orientation is changed. It is the last field before the three layout groups; every field
        /// after it belongs to one of them.
        /// </summary>
        internal StackPanel Animation5 = new StackPanel { Name = "Animation5" };

        /// <summary>
        /// US layout Grid. The RadioButton_ Paths from here through RadioButton_mute are exactly
        /// the entries of keys_US in InitializeComponent, in the same order. Each gets
        /// GK71_MouseEnter, GK71_MouseLeave and GK71_MouseDown. Because one handler serves the
        /// whole group, it can tell keys apart only through sender, which WPF sets to the Path the
        /// handler was attached to.
        /// </summary>
        internal Grid LayoutRoot_US = new Grid { Name = "LayoutRoot_US" };
        /// <summary>
        /// Despite the RadioButton_ prefix, each key is a plain Path with no IsChecked property and
        /// no group exclusivity. Any checked or selected state for a key has to be kept by code
        /// rather than by the type.
        /// </summary>
        internal Path RadioButton_Escape = new Path { Name = "RadioButton_Escape" };
        internal Path RadioButton_F1 = new Path { Name = "RadioButton_F1" };
        internal Path RadioButton_F2 = new Path { Name = "RadioButton_F2" };
        internal Path RadioButton_F3 = new Path { Name = "RadioButton_F3" };
        internal Path RadioButton_F4 = new Path { Name = "RadioButton_F4" };
        internal Path RadioButton_F5 = new Path { Name = "RadioButton_F5" };
        internal Path RadioButton_F6 = new Path { Name = "RadioButton_F6" };
        internal Path RadioButton_F7 = new Path { Name = "RadioButton_F7" };
        internal Path RadioButton_F8 = new Path { Name = "RadioButton_F8" };
        internal Path RadioButton_F9 = new Path { Name = "RadioButton_F9" };
        internal Path RadioButton_F10 = new Path { Name = "RadioButton_F10" };
        internal Path RadioButton_F11 = new Path { Name = "RadioButton_F11" };
        internal Path RadioButton_F12 = new Path { Name = "RadioButton_F12" };
        internal Path RadioButton_PrintScreen = new Path { Name = "RadioButton_PrintScreen" };
        internal Path RadioButton_ScrollLock = new Path { Name = "RadioButton_ScrollLock" };
        internal Path RadioButton_PauseBreak = new Path { Name = "RadioButton_PauseBreak" };
        /// <summary>
        /// Hit-testing on a key Path uses its interior only when Fill is non-null. A Transparent
        /// Fill still counts as a hit, while a null Fill leaves only the stroke able to raise
        /// MouseEnter and receive clicks.
        /// </summary>
        internal Path RadioButton_GraveAccentAndTilde = new Path { Name = "RadioButton_GraveAccentAndTilde" };
        internal Path RadioButton_1 = new Path { Name = "RadioButton_1" };
        internal Path RadioButton_2 = new Path { Name = "RadioButton_2" };
        internal Path RadioButton_3 = new Path { Name = "RadioButton_3" };
        internal Path RadioButton_4 = new Path { Name = "RadioButton_4" };
        internal Path RadioButton_5 = new Path { Name = "RadioButton_5" };
        internal Path RadioButton_6 = new Path { Name = "RadioButton_6" };
        internal Path RadioButton_7 = new Path { Name = "RadioButton_7" };
        internal Path RadioButton_8 = new Path { Name = "RadioButton_8" };
        internal Path RadioButton_9 = new Path { Name = "RadioButton_9" };
        internal Path RadioButton_0 = new Path { Name = "RadioButton_0" };
        internal Path RadioButton_MinusAndUnderscore = new Path { Name = "RadioButton_MinusAndUnderscore" };
        internal Path RadioButton_EqualsAndPlus = new Path { Name = "RadioButton_EqualsAndPlus" };
        internal Path RadioButton_Backspace = new Path { Name = "RadioButton_Backspace" };
        internal Path RadioButton_Insert = new Path { Name = "RadioButton_Insert" };
        internal Path RadioButton_Home = new Path { Name = "RadioButton_Home" };
        internal Path RadioButton_PageUp = new Path { Name = "RadioButton_PageUp" };
        internal Path RadioButton_Delete = new Path { Name = "RadioButton_Delete" };
        internal Path RadioButton_End = new Path { Name = "RadioButton_End" };
        internal Path RadioButton_PageDown = new Path { Name = "RadioButton_PageDown" };
        internal Path RadioButton_UpArrow = new Path { Name = "RadioButton_UpArrow" };
        internal Path RadioButton_LeftArrow = new Path { Name = "RadioButton_LeftArrow" };
        internal Path RadioButton_DownArrow = new Path { Name = "RadioButton_DownArrow" };
        internal Path RadioButton_RightArrow = new Path { Name = "RadioButton_RightArrow" };
        internal Path RadioButton_Q = new Path { Name = "RadioButton_Q" };
        internal Path RadioButton_W = new Path { Name = "RadioButton_W" };
        internal Path RadioButton_E = new Path { Name = "RadioButton_E" };
        internal Path RadioButton_R = new Path { Name = "RadioButton_R" };
        internal Path RadioButton_T = new Path { Name = "RadioButton_T" };
        internal Path RadioButton_Y = new Path { Name = "RadioButton_Y" };
        internal Path RadioButton_U = new Path { Name = "RadioButton_U" };
        internal Path RadioButton_I = new Path { Name = "RadioButton_I" };
        internal Path RadioButton_O = new Path { Name = "RadioButton_O" };
        internal Path RadioButton_P = new Path { Name = "RadioButton_P" };
        internal Path RadioButton_BracketLeft = new Path { Name = "RadioButton_BracketLeft" };
        internal Path RadioButton_BracketRight = new Path { Name = "RadioButton_BracketRight" };
        internal Path RadioButton_A = new Path { Name = "RadioButton_A" };
        internal Path RadioButton_S = new Path { Name = "RadioButton_S" };
        internal Path RadioButton_D = new Path { Name = "RadioButton_D" };
        internal Path RadioButton_F = new Path { Name = "RadioButton_F" };
        internal Path RadioButton_G = new Path { Name = "RadioButton_G" };
        internal Path RadioButton_H = new Path { Name = "RadioButton_H" };
        internal Path RadioButton_J = new Path { Name = "RadioButton_J" };
        internal Path RadioButton_K = new Path { Name = "RadioButton_K" };
        internal Path RadioButton_L = new Path { Name = "RadioButton_L" };
        internal Path RadioButton_SemicolonAndColon = new Path { Name = "RadioButton_SemicolonAndColon" };
        internal Path RadioButton_ApostropheAndDoubleQuote = new Path { Name = "RadioButton_ApostropheAndDoubleQuote" };
        internal Path RadioButton_Z = new Path { Name = "RadioButton_Z" };
        internal Path RadioButton_X = new Path { Name = "RadioButton_X" };
        internal Path RadioButton_C = new Path { Name = "RadioButton_C" };
        internal Path RadioButton_V = new Path { Name = "RadioButton_V" };
        internal Path RadioButton_B = new Path { Name = "RadioButton_B" };
        internal Path RadioButton_N = new Path { Name = "RadioButton_N" };
        internal Path RadioButton_M = new Path { Name = "RadioButton_M" };
        internal Path RadioButton_CommaAndLessThan = new Path { Name = "RadioButton_CommaAndLessThan" };
        internal Path RadioButton_PeriodAndBiggerThan = new Path { Name = "RadioButton_PeriodAndBiggerThan" };
        internal Path RadioButton_SlashAndQuestionMark = new Path { Name = "RadioButton_SlashAndQuestionMark" };
        internal Path RadioButton_RightCtrl = new Path { Name = "RadioButton_RightCtrl" };
        internal Path RadioButton_MM = new Path { Name = "RadioButton_MM" };
        internal Path RadioButton_RightAlt = new Path { Name = "RadioButton_RightAlt" };
        internal Path RadioButton_LeftAlt = new Path { Name = "RadioButton_LeftAlt" };
        internal Path RadioButton_LeftGui = new Path { Name = "RadioButton_LeftGui" };
        internal Path RadioButton_LeftCtrl = new Path { Name = "RadioButton_LeftCtrl" };
        /// <summary>
        /// US declares Backslash and Enter between LeftCtrl and RightShift, while the EU and JP
        /// groups declare their Enter after RightGui. Since each array copies its group's order,
        /// positions in the three arrays do not line up key for key.
        /// </summary>
        internal Path RadioButton_Backslash = new Path { Name = "RadioButton_Backslash" };
        internal Path RadioButton_Enter = new Path { Name = "RadioButton_Enter" };
        internal Path RadioButton_RightShift = new Path { Name = "RadioButton_RightShift" };
        internal Path RadioButton_LeftShift = new Path { Name = "RadioButton_LeftShift" };
        internal Path RadioButton_CapsLock = new Path { Name = "RadioButton_CapsLock" };
        internal Path RadioButton_Tab = new Path { Name = "RadioButton_Tab" };
        internal Path RadioButton_Space = new Path { Name = "RadioButton_Space" };
        internal Path RadioButton_NumLock = new Path { Name = "RadioButton_NumLock" };
        internal Path RadioButton_KeypadSlash = new Path { Name = "RadioButton_KeypadSlash" };
        internal Path RadioButton_KeypadAsterisk = new Path { Name = "RadioButton_KeypadAsterisk" };
        internal Path RadioButton_Keypad7 = new Path { Name = "RadioButton_Keypad7" };
        internal Path RadioButton_Keypad8 = new Path { Name = "RadioButton_Keypad8" };
        internal Path RadioButton_Keypad9 = new Path { Name = "RadioButton_Keypad9" };
        internal Path RadioButton_Keypad4 = new Path { Name = "RadioButton_Keypad4" };
        internal Path RadioButton_Keypad5 = new Path { Name = "RadioButton_Keypad5" };
        internal Path RadioButton_Keypad6 = new Path { Name = "RadioButton_Keypad6" };
        internal Path RadioButton_Keypad1 = new Path { Name = "RadioButton_Keypad1" };
        internal Path RadioButton_Keypad2 = new Path { Name = "RadioButton_Keypad2" };
        internal Path RadioButton_Keypad3 = new Path { Name = "RadioButton_Keypad3" };
        internal Path RadioButton_Keypad0 = new Path { Name = "RadioButton_Keypad0" };
        internal Path RadioButton_KeypadComma = new Path { Name = "RadioButton_KeypadComma" };
        internal Path RadioButton_KeypadMinus = new Path { Name = "RadioButton_KeypadMinus" };
        internal Path RadioButton_KeypadPlus = new Path { Name = "RadioButton_KeypadPlus" };
        internal Path RadioButton_KeypadEnter = new Path { Name = "RadioButton_KeypadEnter" };
        internal Path RadioButton_RightGui = new Path { Name = "RadioButton_RightGui" };
        /// <summary>
        /// The four media keys close each layout group and are the last entries of its array, so
        /// they get the same three handlers as the other keys.
        /// </summary>
        internal Path RadioButton_back = new Path { Name = "RadioButton_back" };
        internal Path RadioButton_play_pause = new Path { Name = "RadioButton_play_pause" };
        internal Path RadioButton_next = new Path { Name = "RadioButton_next" };
        internal Path RadioButton_mute = new Path { Name = "RadioButton_mute" };

        /// <summary>
        /// EU group: 109 key Paths against 108 in the US group, the extra one being
        /// RadioButton_EU_TildeHashtag; otherwise the names mirror the US keys with an EU_ infix.
        /// All three groups are wired at once, so hit-testing decides which layout's handlers
        /// actually fire. Keys inside a grid that is Hidden or Collapsed, or that has
        /// IsHitTestVisible set to false, get no mouse events.
        /// </summary>
        internal Grid LayoutRoot_EU = new Grid { Name = "LayoutRoot_EU" };
        /// <summary>
        /// The EU handlers are separate methods bound to the same events. GK71_MouseEnter_EU and
        /// GK71_MouseLeave_EU must be compatible with MouseEventHandler, and GK71_MouseDown_EU with
        /// MouseButtonEventHandler, the delegate types of those WPF events.
        /// </summary>
        internal Path RadioButton_EU_Escape = new Path { Name = "RadioButton_EU_Escape" };
        internal Path RadioButton_EU_F1 = new Path { Name = "RadioButton_EU_F1" };
        internal Path RadioButton_EU_F2 = new Path { Name = "RadioButton_EU_F2" };
        internal Path RadioButton_EU_F3 = new Path { Name = "RadioButton_EU_F3" };
        internal Path RadioButton_EU_F4 = new Path { Name = "RadioButton_EU_F4" };
        internal Path RadioButton_EU_F5 = new Path { Name = "RadioButton_EU_F5" };
        internal Path RadioButton_EU_F6 = new Path { Name = "RadioButton_EU_F6" };
        internal Path RadioButton_EU_F7 = new Path { Name = "RadioButton_EU_F7" };
        internal Path RadioButton_EU_F8 = new Path { Name = "RadioButton_EU_F8" };
        internal Path RadioButton_EU_F9 = new Path { Name = "RadioButton_EU_F9" };
        internal Path RadioButton_EU_F10 = new Path { Name = "RadioButton_EU_F10" };
        internal Path RadioButton_EU_F11 = new Path { Name = "RadioButton_EU_F11" };
        internal Path RadioButton_EU_F12 = new Path { Name = "RadioButton_EU_F12" };
        internal Path RadioButton_EU_PrintScreen = new Path { Name = "RadioButton_EU_PrintScreen" };
        internal Path RadioButton_EU_ScrollLock = new Path { Name = "RadioButton_EU_ScrollLock" };
        internal Path RadioButton_EU_PauseBreak = new Path { Name = "RadioButton_EU_PauseBreak" };
        internal Path RadioButton_EU_GraveAccentAndTilde = new Path { Name = "RadioButton_EU_GraveAccentAndTilde" };
        internal Path RadioButton_EU_1 = new Path { Name = "RadioButton_EU_1" };
        internal Path RadioButton_EU_2 = new Path { Name = "RadioButton_EU_2" };
        internal Path RadioButton_EU_3 = new Path { Name = "RadioButton_EU_3" };
        internal Path RadioButton_EU_4 = new Path { Name = "RadioButton_EU_4" };
        internal Path RadioButton_EU_5 = new Path { Name = "RadioButton_EU_5" };
        internal Path RadioButton_EU_6 = new Path { Name = "RadioButton_EU_6" };
        internal Path RadioButton_EU_7 = new Path { Name = "RadioButton_EU_7" };
        internal Path RadioButton_EU_8 = new Path { Name = "RadioButton_EU_8" };
        internal Path RadioButton_EU_9 = new Path { Name = "RadioButton_EU_9" };
        internal Path RadioButton_EU_0 = new Path { Name = "RadioButton_EU_0" };
        internal Path RadioButton_EU_MinusAndUnderscore = new Path { Name = "RadioButton_EU_MinusAndUnderscore" };
        internal Path RadioButton_EU_EqualsAndPlus = new Path { Name = "RadioButton_EU_EqualsAndPlus" };
        internal Path RadioButton_EU_Backspace = new Path { Name = "RadioButton_EU_Backspace" };
        internal Path RadioButton_EU_Insert = new Path { Name = "RadioButton_EU_Insert" };
        internal Path RadioButton_EU_Home = new Path { Name = "RadioButton_EU_Home" };
        internal Path RadioButton_EU_PageUp = new Path { Name = "RadioButton_EU_PageUp" };
        internal Path RadioButton_EU_Delete = new Path { Name = "RadioButton_EU_Delete" };
        internal Path RadioButton_EU_End = new Path { Name = "RadioButton_EU_End" };
        internal Path RadioButton_EU_PageDown = new Path { Name = "RadioButton_EU_PageDown" };
        internal Path RadioButton_EU_UpArrow = new Path { Name = "RadioButton_EU_UpArrow" };
        internal Path RadioButton_EU_LeftArrow = new Path { Name = "RadioButton_EU_LeftArrow" };
        internal Path RadioButton_EU_DownArrow = new Path { Name = "RadioButton_EU_DownArrow" };
        internal Path RadioButton_EU_RightArrow = new Path { Name = "RadioButton_EU_RightArrow" };
        internal Path RadioButton_EU_Q = new Path { Name = "RadioButton_EU_Q" };
        internal Path RadioButton_EU_W = new Path { Name = "RadioButton_EU_W" };
        internal Path RadioButton_EU_E = new Path { Name = "RadioButton_EU_E" };
        internal Path RadioButton_EU_R = new Path { Name = "RadioButton_EU_R" };
        internal Path RadioButton_EU_T = new Path { Name = "RadioButton_EU_T" };
        internal Path RadioButton_EU_Y = new Path { Name = "RadioButton_EU_Y" };
        internal Path RadioButton_EU_U = new Path { Name = "RadioButton_EU_U" };
        internal Path RadioButton_EU_I = new Path { Name = "RadioButton_EU_I" };
        internal Path RadioButton_EU_O = new Path { Name = "RadioButton_EU_O" };
        internal Path RadioButton_EU_P = new Path { Name = "RadioButton_EU_P" };
        internal Path RadioButton_EU_BracketLeft = new Path { Name = "RadioButton_EU_BracketLeft" };
        internal Path RadioButton_EU_BracketRight = new Path { Name = "RadioButton_EU_BracketRight" };
        internal Path RadioButton_EU_A = new Path { Name = "RadioButton_EU_A" };
        internal Path RadioButton_EU_S = new Path { Name = "RadioButton_EU_S" };
        internal Path RadioButton_EU_D = new Path { Name = "RadioButton_EU_D" };
        internal Path RadioButton_EU_F = new Path { Name = "RadioButton_EU_F" };
        internal Path RadioButton_EU_G = new Path { Name = "RadioButton_EU_G" };
        internal Path RadioButton_EU_H = new Path { Name = "RadioButton_EU_H" };
        internal Path RadioButton_EU_J = new Path { Name = "RadioButton_EU_J" };
        internal Path RadioButton_EU_K = new Path { Name = "RadioButton_EU_K" };
        internal Path RadioButton_EU_L = new Path { Name = "RadioButton_EU_L" };
        internal Path RadioButton_EU_SemicolonAndColon = new Path { Name = "RadioButton_EU_SemicolonAndColon" };
        internal Path RadioButton_EU_ApostropheAndDoubleQuote = new Path { Name = "RadioButton_EU_ApostropheAndDoubleQuote" };
        internal Path RadioButton_EU_Z = new Path { Name = "RadioButton_EU_Z" };
        internal Path RadioButton_EU_X = new Path { Name = "RadioButton_EU_X" };
        internal Path RadioButton_EU_C = new Path { Name = "RadioButton_EU_C" };
        internal Path RadioButton_EU_V = new Path { Name = "RadioButton_EU_V" };
        internal Path RadioButton_EU_B = new Path { Name = "RadioButton_EU_B" };
        internal Path RadioButton_EU_N = new Path { Name = "RadioButton_EU_N" };
        internal Path RadioButton_EU_M = new Path { Name = "RadioButton_EU_M" };
        internal Path RadioButton_EU_CommaAndLessThan = new Path { Name = "RadioButton_EU_CommaAndLessThan" };
        internal Path RadioButton_EU_PeriodAndBiggerThan = new Path { Name = "RadioButton_EU_PeriodAndBiggerThan" };
        internal Path RadioButton_EU_SlashAndQuestionMark = new Path { Name = "RadioButton_EU_SlashAndQuestionMark" };
        internal Path RadioButton_EU_RightCtrl = new Path { Name = "RadioButton_EU_RightCtrl" };
        internal Path RadioButton_EU_MM = new Path { Name = "RadioButton_EU_MM" };
        internal Path RadioButton_EU_RightAlt = new Path { Name = "RadioButton_EU_RightAlt" };
        internal Path RadioButton_EU_LeftAlt = new Path { Name = "RadioButton_EU_LeftAlt" };
        internal Path RadioButton_EU_LeftGui = new Path { Name = "RadioButton_EU_LeftGui" };
        internal Path RadioButton_EU_LeftCtrl = new Path { Name = "RadioButton_EU_LeftCtrl" };
        /// <summary>
        /// Only the EU group has this key. It sits between LeftCtrl and RightShift, where the US
        /// group declares Backslash and Enter.
        /// </summary>
        internal Path RadioButton_EU_TildeHashtag = new Path { Name = "RadioButton_EU_TildeHashtag" };
        internal Path RadioButton_EU_RightShift = new Path { Name = "RadioButton_EU_RightShift" };
        internal Path RadioButton_EU_LeftShift = new Path { Name = "RadioButton_EU_LeftShift" };
        internal Path RadioButton_EU_CapsLock = new Path { Name = "RadioButton_EU_CapsLock" };
        internal Path RadioButton_EU_Tab = new Path { Name = "RadioButton_EU_Tab" };
        internal Path RadioButton_EU_Space = new Path { Name = "RadioButton_EU_Space" };
        internal Path RadioButton_EU_NumLock = new Path { Name = "RadioButton_EU_NumLock" };
        internal Path RadioButton_EU_KeypadSlash = new Path { Name = "RadioButton_EU_KeypadSlash" };
        internal Path RadioButton_EU_KeypadAsterisk = new Path { Name = "RadioButton_EU_KeypadAsterisk" };
        internal Path RadioButton_EU_Keypad7 = new Path { Name = "RadioButton_EU_Keypad7" };
        internal Path RadioButton_EU_Keypad8 = new Path { Name = "RadioButton_EU_Keypad8" };
        internal Path RadioButton_EU_Keypad9 = new Path { Name = "RadioButton_EU_Keypad9" };
        internal Path RadioButton_EU_Keypad4 = new Path { Name = "RadioButton_EU_Keypad4" };
        internal Path RadioButton_EU_Keypad5 = new Path { Name = "RadioButton_EU_Keypad5" };
        internal Path RadioButton_EU_Keypad6 = new Path { Name = "RadioButton_EU_Keypad6" };
        internal Path RadioButton_EU_Keypad1 = new Path { Name = "RadioButton_EU_Keypad1" };
        internal Path RadioButton_EU_Keypad2 = new Path { Name = "RadioButton_EU_Keypad2" };
        internal Path RadioButton_EU_Keypad3 = new Path { Name = "RadioButton_EU_Keypad3" };
        internal Path RadioButton_EU_Keypad0 = new Path { Name = "RadioButton_EU_Keypad0" };
        internal Path RadioButton_EU_KeypadComma = new Path { Name = "RadioButton_EU_KeypadComma" };
        internal Path RadioButton_EU_KeypadMinus = new Path { Name = "RadioButton_EU_KeypadMinus" };
        internal Path RadioButton_EU_KeypadPlus = new Path { Name = "RadioButton_EU_KeypadPlus" };
        internal Path RadioButton_EU_KeypadEnter = new Path { Name = "RadioButton_EU_KeypadEnter" };
        internal Path RadioButton_EU_RightGui = new Path { Name = "RadioButton_EU_RightGui" };
        /// <summary>
        /// EU puts Enter and Backslash after RightGui, and keys_EU keeps that order just before the
        /// media keys.
        /// </summary>
        internal Path RadioButton_EU_Enter = new Path { Name = "RadioButton_EU_Enter" };
        internal Path RadioButton_EU_Backslash = new Path { Name = "RadioButton_EU_Backslash" };
        internal Path RadioButton_EU_back = new Path { Name = "RadioButton_EU_back" };
        internal Path RadioButton_EU_play_pause = new Path { Name = "RadioButton_EU_play_pause" };
        internal Path RadioButton_EU_next = new Path { Name = "RadioButton_EU_next" };
        internal Path RadioButton_EU_mute = new Path { Name = "RadioButton_EU_mute" };

        /// <summary>
        /// JP group: 112 key Paths. Compared with the US group it has no RightAlt, MM or Backslash,
        /// and it adds RadioButton_JP_dragon plus JP1 to JP6. All 112 are listed in keys_JP and go
        /// to the _JP handlers.
        /// </summary>
        internal Grid LayoutRoot_JP = new Grid { Name = "LayoutRoot_JP" };
        internal Path RadioButton_JP_Escape = new Path { Name = "RadioButton_JP_Escape" };
        internal Path RadioButton_JP_F1 = new Path { Name = "RadioButton_JP_F1" };
        internal Path RadioButton_JP_F2 = new Path { Name = "RadioButton_JP_F2" };
        internal Path RadioButton_JP_F3 = new Path { Name = "RadioButton_JP_F3" };
        internal Path RadioButton_JP_F4 = new Path { Name = "RadioButton_JP_F4" };
        internal Path RadioButton_JP_F5 = new Path { Name = "RadioButton_JP_F5" };
        internal Path RadioButton_JP_F6 = new Path { Name = "RadioButton_JP_F6" };
        internal Path RadioButton_JP_F7 = new Path { Name = "RadioButton_JP_F7" };
        internal Path RadioButton_JP_F8 = new Path { Name = "RadioButton_JP_F8" };
        internal Path RadioButton_JP_F9 = new Path { Name = "RadioButton_JP_F9" };
        internal Path RadioButton_JP_F10 = new Path { Name = "RadioButton_JP_F10" };
        internal Path RadioButton_JP_F11 = new Path { Name = "RadioButton_JP_F11" };
        internal Path RadioButton_JP_F12 = new Path { Name = "RadioButton_JP_F12" };
        internal Path RadioButton_JP_PrintScreen = new Path { Name = "RadioButton_JP_PrintScreen" };
        internal Path RadioButton_JP_ScrollLock = new Path { Name = "RadioButton_JP_ScrollLock" };
        internal Path RadioButton_JP_PauseBreak = new Path { Name = "RadioButton_JP_PauseBreak" };
        internal Path RadioButton_JP_GraveAccentAndTilde = new Path { Name = "RadioButton_JP_GraveAccentAndTilde" };
        internal Path RadioButton_JP_1 = new Path { Name = "RadioButton_JP_1" };
        internal Path RadioButton_JP_2 = new Path { Name = "RadioButton_JP_2" };
        internal Path RadioButton_JP_3 = new Path { Name = "RadioButton_JP_3" };
        internal Path RadioButton_JP_4 = new Path { Name = "RadioButton_JP_4" };
        internal Path RadioButton_JP_5 = new Path { Name = "RadioButton_JP_5" };
        internal Path RadioButton_JP_6 = new Path { Name = "RadioButton_JP_6" };
        internal Path RadioButton_JP_7 = new Path { Name = "RadioButton_JP_7" };
        internal Path RadioButton_JP_8 = new Path { Name = "RadioButton_JP_8" };
        internal Path RadioButton_JP_9 = new Path { Name = "RadioButton_JP_9" };
        internal Path RadioButton_JP_0 = new Path { Name = "RadioButton_JP_0" };
        internal Path RadioButton_JP_MinusAndUnderscore = new Path { Name = "RadioButton_JP_MinusAndUnderscore" };
        internal Path RadioButton_JP_EqualsAndPlus = new Path { Name = "RadioButton_JP_EqualsAndPlus" };
        internal Path RadioButton_JP_Backspace = new Path { Name = "RadioButton_JP_Backspace" };
        internal Path RadioButton_JP_Insert = new Path { Name = "RadioButton_JP_Insert" };
        internal Path RadioButton_JP_Home = new Path { Name = "RadioButton_JP_Home" };
        internal Path RadioButton_JP_PageUp = new Path { Name = "RadioButton_JP_PageUp" };
        internal Path RadioButton_JP_Delete = new Path { Name = "RadioButton_JP_Delete" };
        internal Path RadioButton_JP_End = new Path { Name = "RadioButton_JP_End" };
        internal Path RadioButton_JP_PageDown = new Path { Name = "RadioButton_JP_PageDown" };
        internal Path RadioButton_JP_UpArrow = new Path { Name = "RadioButton_JP_UpArrow" };
        internal Path RadioButton_JP_LeftArrow = new Path { Name = "RadioButton_JP_LeftArrow" };
        internal Path RadioButton_JP_DownArrow = new Path { Name = "RadioButton_JP_DownArrow" };
        internal Path RadioButton_JP_RightArrow = new Path { Name = "RadioButton_JP_RightArrow" };
        internal Path RadioButton_JP_Q = new Path { Name = "RadioButton_JP_Q" };
        internal Path RadioButton_JP_W = new Path { Name = "RadioButton_JP_W" };
        internal Path RadioButton_JP_E = new Path { Name = "RadioButton_JP_E" };
        internal Path RadioButton_JP_R = new Path { Name = "RadioButton_JP_R" };
        internal Path RadioButton_JP_T = new Path { Name = "RadioButton_JP_T" };
        internal Path RadioButton_JP_Y = new Path { Name = "RadioButton_JP_Y" };
        internal Path RadioButton_JP_U = new Path { Name = "RadioButton_JP_U" };
        internal Path RadioButton_JP_I = new Path { Name = "RadioButton_JP_I" };
        internal Path RadioButton_JP_O = new Path { Name = "RadioButton_JP_O" };
        internal Path RadioButton_JP_P = new Path { Name = "RadioButton_JP_P" };
        internal Path RadioButton_JP_BracketLeft = new Path { Name = "RadioButton_JP_BracketLeft" };
        internal Path RadioButton_JP_BracketRight = new Path { Name = "RadioButton_JP_BracketRight" };
        internal Path RadioButton_JP_A = new Path { Name = "RadioButton_JP_A" };
        internal Path RadioButton_JP_S = new Path { Name = "RadioButton_JP_S" };
        internal Path RadioButton_JP_D = new Path { Name = "RadioButton_JP_D" };
        internal Path RadioButton_JP_F = new Path { Name = "RadioButton_JP_F" };
        internal Path RadioButton_JP_G = new Path { Name = "RadioButton_JP_G" };
        internal Path RadioButton_JP_H = new Path { Name = "RadioButton_JP_H" };
        internal Path RadioButton_JP_J = new Path { Name = "RadioButton_JP_J" };
        internal Path RadioButton_JP_K = new Path { Name = "RadioButton_JP_K" };
        internal Path RadioButton_JP_L = new Path { Name = "RadioButton_JP_L" };
        internal Path RadioButton_JP_SemicolonAndColon = new Path { Name = "RadioButton_JP_SemicolonAndColon" };
        internal Path RadioButton_JP_ApostropheAndDoubleQuote = new Path { Name = "RadioButton_JP_ApostropheAndDoubleQuote" };
        internal Path RadioButton_JP_Z = new Path { Name = "RadioButton_JP_Z" };
        internal Path RadioButton_JP_X = new Path { Name = "RadioButton_JP_X" };
        internal Path RadioButton_JP_C = new Path { Name = "RadioButton_JP_C" };
        internal Path RadioButton_JP_V = new Path { Name = "RadioButton_JP_V" };
        internal Path RadioButton_JP_B = new Path { Name = "RadioButton_JP_B" };
        internal Path RadioButton_JP_N = new Path { Name = "RadioButton_JP_N" };
        internal Path RadioButton_JP_M = new Path { Name = "RadioButton_JP_M" };
        internal Path RadioButton_JP_CommaAndLessThan = new Path { Name = "RadioButton_JP_CommaAndLessThan" };
        internal Path RadioButton_JP_PeriodAndBiggerThan = new Path { Name = "RadioButton_JP_PeriodAndBiggerThan" };
        internal Path RadioButton_JP_SlashAndQuestionMark = new Path { Name = "RadioButton_JP_SlashAndQuestionMark" };
        internal Path RadioButton_JP_RightCtrl = new Path { Name = "RadioButton_JP_RightCtrl" };
        /// <summary>
        /// dragon and JP6 take the slots that MM and RightAlt hold in the US group, between
        /// RightCtrl and LeftAlt.
        /// </summary>
        internal Path RadioButton_JP_dragon = new Path { Name = "RadioButton_JP_dragon" };
        internal Path RadioButton_JP_JP6 = new Path { Name = "RadioButton_JP_JP6" };
        internal Path RadioButton_JP_LeftAlt = new Path { Name = "RadioButton_JP_LeftAlt" };
        internal Path RadioButton_JP_LeftGui = new Path { Name = "RadioButton_JP_LeftGui" };
        internal Path RadioButton_JP_LeftCtrl = new Path { Name = "RadioButton_JP_LeftCtrl" };
        internal Path RadioButton_JP_RightShift = new Path { Name = "RadioButton_JP_RightShift" };
        internal Path RadioButton_JP_LeftShift = new Path { Name = "RadioButton_JP_LeftShift" };
        internal Path RadioButton_JP_CapsLock = new Path { Name = "RadioButton_JP_CapsLock" };
        internal Path RadioButton_JP_Tab = new Path { Name = "RadioButton_JP_Tab" };
        internal Path RadioButton_JP_Space = new Path { Name = "RadioButton_JP_Space" };
        internal Path RadioButton_JP_NumLock = new Path { Name = "RadioButton_JP_NumLock" };
        internal Path RadioButton_JP_KeypadSlash = new Path { Name = "RadioButton_JP_KeypadSlash" };
        internal Path RadioButton_JP_KeypadAsterisk = new Path { Name = "RadioButton_JP_KeypadAsterisk" };
        internal Path RadioButton_JP_Keypad7 = new Path { Name = "RadioButton_JP_Keypad7" };
        internal Path RadioButton_JP_Keypad8 = new Path { Name = "RadioButton_JP_Keypad8" };
        internal Path RadioButton_JP_Keypad9 = new Path { Name = "RadioButton_JP_Keypad9" };
        internal Path RadioButton_JP_Keypad4 = new Path { Name = "RadioButton_JP_Keypad4" };
        internal Path RadioButton_JP_Keypad5 = new Path { Name = "RadioButton_JP_Keypad5" };
        internal Path RadioButton_JP_Keypad6 = new Path { Name = "RadioButton_JP_Keypad6" };
        internal Path RadioButton_JP_Keypad1 = new Path { Name = "RadioButton_JP_Keypad1" };
        internal Path RadioButton_JP_Keypad2 = new Path { Name = "RadioButton_JP_Keypad2" };
        internal Path RadioButton_JP_Keypad3 = new Path { Name = "RadioButton_JP_Keypad3" };
        internal Path RadioButton_JP_Keypad0 = new Path { Name = "RadioButton_JP_Keypad0" };
        internal Path RadioButton_JP_KeypadComma = new Path { Name = "RadioButton_JP_KeypadComma" };
        internal Path RadioButton_JP_KeypadMinus = new Path { Name = "RadioButton_JP_KeypadMinus" };
        internal Path RadioButton_JP_KeypadPlus = new Path { Name = "RadioButton_JP_KeypadPlus" };
        internal Path RadioButton_JP_KeypadEnter = new Path { Name = "RadioButton_JP_KeypadEnter" };
        internal Path RadioButton_JP_RightGui = new Path { Name = "RadioButton_JP_RightGui" };
        internal Path RadioButton_JP_Enter = new Path { Name = "RadioButton_JP_Enter" };
        /// <summary>
        /// JP2, JP3, JP1, JP5 and JP4 are declared out of numeric order. keys_JP copies that order,
        /// which has no effect on wiring because every entry gets the same handlers.
        /// </summary>
        internal Path RadioButton_JP_JP2 = new Path { Name = "RadioButton_JP_JP2" };
        internal Path RadioButton_JP_JP3 = new Path { Name = "RadioButton_JP_JP3" };
        internal Path RadioButton_JP_JP1 = new Path { Name = "RadioButton_JP_JP1" };
        internal Path RadioButton_JP_JP5 = new Path { Name = "RadioButton_JP_JP5" };
        internal Path RadioButton_JP_JP4 = new Path { Name = "RadioButton_JP_JP4" };
        internal Path RadioButton_JP_back = new Path { Name = "RadioButton_JP_back" };
        internal Path RadioButton_JP_play_pause = new Path { Name = "RadioButton_JP_play_pause" };
        internal Path RadioButton_JP_next = new Path { Name = "RadioButton_JP_next" };
        internal Path RadioButton_JP_mute = new Path { Name = "RadioButton_JP_mute" };

        /// <summary>
        /// Wires keys_US to GK71_MouseEnter, GK71_MouseLeave and GK71_MouseDown, and keys_EU and
        /// keys_JP to the _EU and _JP variants. It relies on the field initializers, which C#
        /// completes before any constructor body, so no array entry is null when it is called from
        /// a constructor. Calling it twice subscribes every handler twice, so each event would then
        /// run its handler twice; it must run once per instance. PreviewMouseLeftButtonDown
        /// tunnels, so an ancestor's preview handler that sets Handled stops the key's handler,
        /// because += does not ask for handled events.
        /// </summary>
        private void InitializeComponent()
        {
            Path[] keys_US = new Path[]
            {
                RadioButton_Escape, RadioButton_F1, RadioButton_F2, RadioButton_F3, RadioButton_F4, RadioButton_F5, RadioButton_F6,
                RadioButton_F7, RadioButton_F8, RadioButton_F9, RadioButton_F10, RadioButton_F11, RadioButton_F12,
                RadioButton_PrintScreen, RadioButton_ScrollLock, RadioButton_PauseBreak, RadioButton_GraveAccentAndTilde,
                RadioButton_1, RadioButton_2, RadioButton_3, RadioButton_4, RadioButton_5, RadioButton_6, RadioButton_7,
                RadioButton_8, RadioButton_9, RadioButton_0, RadioButton_MinusAndUnderscore, RadioButton_EqualsAndPlus,
                RadioButton_Backspace, RadioButton_Insert, RadioButton_Home, RadioButton_PageUp, RadioButton_Delete,
                RadioButton_End, RadioButton_PageDown, RadioButton_UpArrow, RadioButton_LeftArrow, RadioButton_DownArrow,
                RadioButton_RightArrow, RadioButton_Q, RadioButton_W, RadioButton_E, RadioButton_R, RadioButton_T,
                RadioButton_Y, RadioButton_U, RadioButton_I, RadioButton_O, RadioButton_P, RadioButton_BracketLeft,
                RadioButton_BracketRight, RadioButton_A, RadioButton_S, RadioButton_D, RadioButton_F, RadioButton_G,
                RadioButton_H, RadioButton_J, RadioButton_K, RadioButton_L, RadioButton_SemicolonAndColon,
                RadioButton_ApostropheAndDoubleQuote, RadioButton_Z, RadioButton_X, RadioButton_C, RadioButton_V,
                RadioButton_B, RadioButton_N, RadioButton_M, RadioButton_CommaAndLessThan, RadioButton_PeriodAndBiggerThan,
                RadioButton_SlashAndQuestionMark, RadioButton_RightCtrl, RadioButton_MM, RadioButton_RightAlt,
                RadioButton_LeftAlt, RadioButton_LeftGui, RadioButton_LeftCtrl, RadioButton_Backslash, RadioButton_Enter,
                RadioButton_RightShift, RadioButton_LeftShift, RadioButton_CapsLock, RadioButton_Tab, RadioButton_Space,
                RadioButton_NumLock, RadioButton_KeypadSlash, RadioButton_KeypadAsterisk, RadioButton_Keypad7,
                RadioButton_Keypad8, RadioButton_Keypad9, RadioButton_Keypad4, RadioButton_Keypad5, RadioButton_Keypad6,
                RadioButton_Keypad1, RadioButton_Keypad2, RadioButton_Keypad3, RadioButton_Keypad0, RadioButton_KeypadComma,
                RadioButton_KeypadMinus, RadioButton_KeypadPlus, RadioButton_KeypadEnter, RadioButton_RightGui,
                RadioButton_back, RadioButton_play_pause, RadioButton_next, RadioButton_mute
            };
            foreach (Path key in keys_US)
            {
                key.MouseEnter += GK71_MouseEnter;
                key.MouseLeave += GK71_MouseLeave;
                key.PreviewMouseLeftButtonDown += GK71_MouseDown;
            }

            Path[] keys_EU = new Path[]
            {
                RadioButton_EU_Escape, RadioButton_EU_F1, RadioButton_EU_F2, RadioButton_EU_F3, RadioButton_EU_F4,
                RadioButton_EU_F5, RadioButton_EU_F6, RadioButton_EU_F7, RadioButton_EU_F8, RadioButton_EU_F9,
                RadioButton_EU_F10, RadioButton_EU_F11, RadioButton_EU_F12, RadioButton_EU_PrintScreen,
                RadioButton_EU_ScrollLock, RadioButton_EU_PauseBreak, RadioButton_EU_GraveAccentAndTilde,
                RadioButton_EU_1, RadioButton_EU_2, RadioButton_EU_3, RadioButton_EU_4, RadioButton_EU_5, RadioButton_EU_6,
                RadioButton_EU_7, RadioButton_EU_8, RadioButton_EU_9, RadioButton_EU_0, RadioButton_EU_MinusAndUnderscore,
                RadioButton_EU_EqualsAndPlus, RadioButton_EU_Backspace, RadioButton_EU_Insert, RadioButton_EU_Home,
                RadioButton_EU_PageUp, RadioButton_EU_Delete, RadioButton_EU_End, RadioButton_EU_PageDown,
                RadioButton_EU_UpArrow, RadioButton_EU_LeftArrow, RadioButton_EU_DownArrow, RadioButton_EU_RightArrow,
                RadioButton_EU_Q, RadioButton_EU_W, RadioButton_EU_E, RadioButton_EU_R, RadioButton_EU_T, RadioButton_EU_Y,
                RadioButton_EU_U, RadioButton_EU_I, RadioButton_EU_O, RadioButton_EU_P, RadioButton_EU_BracketLeft,
                RadioButton_EU_BracketRight, RadioButton_EU_A, RadioButton_EU_S, RadioButton_EU_D, RadioButton_EU_F,
                RadioButton_EU_G, RadioButton_EU_H, RadioButton_EU_J, RadioButton_EU_K, RadioButton_EU_L,
                RadioButton_EU_SemicolonAndColon, RadioButton_EU_ApostropheAndDoubleQuote, RadioButton_EU_Z,
                RadioButton_EU_X, RadioButton_EU_C, RadioButton_EU_V, RadioButton_EU_B, RadioButton_EU_N, RadioButton_EU_M,
                RadioButton_EU_CommaAndLessThan, RadioButton_EU_PeriodAndBiggerThan, RadioButton_EU_SlashAndQuestionMark,
                RadioButton_EU_RightCtrl, RadioButton_EU_MM, RadioButton_EU_RightAlt, RadioButton_EU_LeftAlt,
                RadioButton_EU_LeftGui, RadioButton_EU_LeftCtrl, RadioButton_EU_TildeHashtag, RadioButton_EU_RightShift,
                RadioButton_EU_LeftShift, RadioButton_EU_CapsLock, RadioButton_EU_Tab, RadioButton_EU_Space,
                RadioButton_EU_NumLock, RadioButton_EU_KeypadSlash, RadioButton_EU_KeypadAsterisk, RadioButton_EU_Keypad7,
                RadioButton_EU_Keypad8, RadioButton_EU_Keypad9, RadioButton_EU_Keypad4, RadioButton_EU_Keypad5,
                RadioButton_EU_Keypad6, RadioButton_EU_Keypad1, RadioButton_EU_Keypad2, RadioButton_EU_Keypad3,
                RadioButton_EU_Keypad0, RadioButton_EU_KeypadComma, RadioButton_EU_KeypadMinus, RadioButton_EU_KeypadPlus,
                RadioButton_EU_KeypadEnter, RadioButton_EU_RightGui, RadioButton_EU_Enter, RadioButton_EU_Backslash,
                RadioButton_EU_back, RadioButton_EU_play_pause, RadioButton_EU_next, RadioButton_EU_mute
            };
            foreach (Path key in keys_EU)
            {
                key.MouseEnter += GK71_MouseEnter_EU;
                key.MouseLeave += GK71_MouseLeave_EU;
                key.PreviewMouseLeftButtonDown += GK71_MouseDown_EU;
            }

            Path[] keys_JP = new Path[]
            {
                RadioButton_JP_Escape, RadioButton_JP_F1, RadioButton_JP_F2, RadioButton_JP_F3, RadioButton_JP_F4,
                RadioButton_JP_F5, RadioButton_JP_F6, RadioButton_JP_F7, RadioButton_JP_F8, RadioButton_JP_F9,
                RadioButton_JP_F10, RadioButton_JP_F11, RadioButton_JP_F12, RadioButton_JP_PrintScreen,
                RadioButton_JP_ScrollLock, RadioButton_JP_PauseBreak, RadioButton_JP_GraveAccentAndTilde,
                RadioButton_JP_1, RadioButton_JP_2, RadioButton_JP_3, RadioButton_JP_4, RadioButton_JP_5, RadioButton_JP_6,
                RadioButton_JP_7, RadioButton_JP_8, RadioButton_JP_9, RadioButton_JP_0, RadioButton_JP_MinusAndUnderscore,
                RadioButton_JP_EqualsAndPlus, RadioButton_JP_Backspace, RadioButton_JP_Insert, RadioButton_JP_Home,
                RadioButton_JP_PageUp, RadioButton_JP_Delete, RadioButton_JP_End, RadioButton_JP_PageDown,
                RadioButton_JP_UpArrow, RadioButton_JP_LeftArrow, RadioButton_JP_DownArrow, RadioButton_JP_RightArrow,
                RadioButton_JP_Q, RadioButton_JP_W, RadioButton_JP_E, RadioButton_JP_R, RadioButton_JP_T, RadioButton_JP_Y,
                RadioButton_JP_U, RadioButton_JP_I, RadioButton_JP_O, RadioButton_JP_P, RadioButton_JP_BracketLeft,
                RadioButton_JP_BracketRight, RadioButton_JP_A, RadioButton_JP_S, RadioButton_JP_D, RadioButton_JP_F,
                RadioButton_JP_G, RadioButton_JP_H, RadioButton_JP_J, RadioButton_JP_K, RadioButton_JP_L,
                RadioButton_JP_SemicolonAndColon, RadioButton_JP_ApostropheAndDoubleQuote, RadioButton_JP_Z,
                RadioButton_JP_X, RadioButton_JP_C, RadioButton_JP_V, RadioButton_JP_B, RadioButton_JP_N, RadioButton_JP_M,
                RadioButton_JP_CommaAndLessThan, RadioButton_JP_PeriodAndBiggerThan, RadioButton_JP_SlashAndQuestionMark,
                RadioButton_JP_RightCtrl, RadioButton_JP_dragon, RadioButton_JP_JP6, RadioButton_JP_LeftAlt,
                RadioButton_JP_LeftGui, RadioButton_JP_LeftCtrl, RadioButton_JP_RightShift, RadioButton_JP_LeftShift,
                RadioButton_JP_CapsLock, RadioButton_JP_Tab, RadioButton_JP_Space, RadioButton_JP_NumLock,
                RadioButton_JP_KeypadSlash, RadioButton_JP_KeypadAsterisk, RadioButton_JP_Keypad7, RadioButton_JP_Keypad8,
                RadioButton_JP_Keypad9, RadioButton_JP_Keypad4, RadioButton_JP_Keypad5, RadioButton_JP_Keypad6,
                RadioButton_JP_Keypad1, RadioButton_JP_Keypad2, RadioButton_JP_Keypad3, RadioButton_JP_Keypad0,
                RadioButton_JP_KeypadComma, RadioButton_JP_KeypadMinus, RadioButton_JP_KeypadPlus,
                RadioButton_JP_KeypadEnter, RadioButton_JP_RightGui, RadioButton_JP_Enter, RadioButton_JP_JP2,
                RadioButton_JP_JP3, RadioButton_JP_JP1, RadioButton_JP_JP5, RadioButton_JP_JP4, RadioButton_JP_back,
                RadioButton_JP_play_pause, RadioButton_JP_next, RadioButton_JP_mute
            };
            foreach (Path key in keys_JP)
            {
                key.MouseEnter += GK71_MouseEnter_JP;
                key.MouseLeave += GK71_MouseLeave_JP;
                key.PreviewMouseLeftButtonDown += GK71_MouseDown_JP;
            }
        }
    }
}
