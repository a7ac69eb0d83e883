/*
 * Drives a WPF user control whose named grids, canvases and path shapes are wired to fields when
 * its XAML loads, and recolors and animates them through one public method. The constructor calls
 * InitializeComponent, which loads the XAML once; the loader then calls Connect with a numeric id
 * for each named element to fill the fields. SetStyleEffect turns a style index into a resource
 * key through ItemStylesName and stops the storyboard left from the previous call. It then
 * recolors one group of paths and either starts a Storyboard resource or applies a Style resource
 * to three paths. Array_Storyboard and StyleResource keep state between calls, and SetStyleEffect
 * needs the fields connected first.
 */
#pragma warning disable 1591

namespace UC_Mystic_Light.Animation_VGA {
    
    
    /// <summary>
    /// UC_Panel_3090_TRIO_Suprim16Pin_Front
    /// </summary>
    public partial class UC_Panel_3090_TRIO_Suprim16Pin_Front : global::System.Windows.Controls.UserControl, global::System.Windows.Markup.IComponentConnector {
        
        
        #line 28 "../../../Animation_VGA/UC_Panel_3090_TRIO_Suprim16Pin_Front.xaml"
        /// <summary>
        /// Root grid of the control, assigned by connection id 1; no method in this class reads or
        /// changes it after that.
        /// </summary>
        internal global::System.Windows.Controls.Grid LayoutRoot;
        
        #line default
        #line hidden
        
        
        #line 30 "../../../Animation_VGA/UC_Panel_3090_TRIO_Suprim16Pin_Front.xaml"
        /// <summary>
        /// Connected as id 2; like bg below, nothing here changes it, so its look comes from the
        /// XAML alone.
        /// </summary>
        internal global::System.Windows.Shapes.Path back_color;
        
        #line default
        #line hidden
        
        
        #line 31 "../../../Animation_VGA/UC_Panel_3090_TRIO_Suprim16Pin_Front.xaml"
        internal global::System.Windows.Shapes.Path bg;
        
        #line default
        #line hidden
        
        
        #line 33 "../../../Animation_VGA/UC_Panel_3090_TRIO_Suprim16Pin_Front.xaml"
        /// <summary>
        /// Container grid for the effect canvases. Every SetStyleEffect call that passes the area
        /// guard hides it, and only the storyboard branch shows it again. After a call whose style
        /// name does not begin with "Animations", it therefore stays hidden.
        /// </summary>
        internal global::System.Windows.Controls.Grid Animation;
        
        #line default
        #line hidden
        
        
        #line 34 "../../../Animation_VGA/UC_Panel_3090_TRIO_Suprim16Pin_Front.xaml"
        /// <summary>
        /// Each effect has a canvas, a text path and two numbered paths. For Patrolling,
        /// SetStyleEffect sets the Fill of the text path and both numbered paths to the chosen
        /// color and then starts the matching storyboard.
        /// </summary>
        internal global::System.Windows.Controls.Canvas patrolling;
        
        #line default
        #line hidden
        
        
        #line 35 "../../../Animation_VGA/UC_Panel_3090_TRIO_Suprim16Pin_Front.xaml"
        internal global::System.Windows.Shapes.Path patrolling_text;
        
        #line default
        #line hidden
        
        
        #line 36 "../../../Animation_VGA/UC_Panel_3090_TRIO_Suprim16Pin_Front.xaml"
        internal global::System.Windows.Shapes.Path patrolling1;
        
        #line default
        #line hidden
        
        
        #line 37 "../../../Animation_VGA/UC_Panel_3090_TRIO_Suprim16Pin_Front.xaml"
        internal global::System.Windows.Shapes.Path patrolling2;
        
        #line default
        #line hidden
        
        
        #line 385 "../../../Animation_VGA/UC_Panel_3090_TRIO_Suprim16Pin_Front.xaml"
        /// <summary>
        /// Streaming has an entry in ItemStylesName but no case in the color switch, so its three
        /// paths keep whatever Fill the XAML or its storyboard gives them.
        /// </summary>
        internal global::System.Windows.Controls.Canvas streaming;
        
        #line default
        #line hidden
        
        
        #line 386 "../../../Animation_VGA/UC_Panel_3090_TRIO_Suprim16Pin_Front.xaml"
        internal global::System.Windows.Shapes.Path streaming_text;
        
        #line default
        #line hidden
        
        
        #line 387 "../../../Animation_VGA/UC_Panel_3090_TRIO_Suprim16Pin_Front.xaml"
        internal global::System.Windows.Shapes.Path streaming1;
        
        #line default
        #line hidden
        
        
        #line 388 "../../../Animation_VGA/UC_Panel_3090_TRIO_Suprim16Pin_Front.xaml"
        internal global::System.Windows.Shapes.Path streaming2;
        
        #line default
        #line hidden
        
        
        #line 542 "../../../Animation_VGA/UC_Panel_3090_TRIO_Suprim16Pin_Front.xaml"
        /// <summary>
        /// Magic, like Streaming, is looked up as a storyboard but never recolored by
        /// SetStyleEffect.
        /// </summary>
        internal global::System.Windows.Controls.Canvas magic;
        
        #line default
        #line hidden
        
        
        #line 543 "../../../Animation_VGA/UC_Panel_3090_TRIO_Suprim16Pin_Front.xaml"
        internal global::System.Windows.Shapes.Path magic_text;
        
        #line default
        #line hidden
        
        
        #line 544 "../../../Animation_VGA/UC_Panel_3090_TRIO_Suprim16Pin_Front.xaml"
        internal global::System.Windows.Shapes.Path magic1;
        
        #line default
        #line hidden
        
        
        #line 545 "../../../Animation_VGA/UC_Panel_3090_TRIO_Suprim16Pin_Front.xaml"
        internal global::System.Windows.Shapes.Path magic2;
        
        #line default
        #line hidden
        
        
        #line 892 "../../../Animation_VGA/UC_Panel_3090_TRIO_Suprim16Pin_Front.xaml"
        /// <summary>
        /// Rainbow is in ItemStylesName twice, at index 1 and index 18. Both go to the storyboard
        /// branch with no recoloring, because the color switch has no Rainbow case.
        /// </summary>
        internal global::System.Windows.Controls.Canvas rainbow;
        
        #line default
        #line hidden
        
        
        #line 893 "../../../Animation_VGA/UC_Panel_3090_TRIO_Suprim16Pin_Front.xaml"
        internal global::System.Windows.Shapes.Path rainbow_text;
        
        #line default
        #line hidden
        
        
        #line 894 "../../../Animation_VGA/UC_Panel_3090_TRIO_Suprim16Pin_Front.xaml"
        internal global::System.Windows.Shapes.Path rainbow1;
        
        #line default
        #line hidden
        
        
        #line 895 "../../../Animation_VGA/UC_Panel_3090_TRIO_Suprim16Pin_Front.xaml"
        internal global::System.Windows.Shapes.Path rainbow2;
        
        #line default
        #line hidden
        
        
        #line 1068 "../../../Animation_VGA/UC_Panel_3090_TRIO_Suprim16Pin_Front.xaml"
        /// <summary>
        /// Flowing paths get the chosen color, and in rainbow mode the storyboard key gains the
        /// "_rainbow" suffix.
        /// </summary>
        internal global::System.Windows.Controls.Canvas flowing;
        
        #line default
        #line hidden
        
        
        #line 1069 "../../../Animation_VGA/UC_Panel_3090_TRIO_Suprim16Pin_Front.xaml"
        internal global::System.Windows.Shapes.Path flowing_text;
        
        #line default
        #line hidden
        
        
        #line 1070 "../../../Animation_VGA/UC_Panel_3090_TRIO_Suprim16Pin_Front.xaml"
        internal global::System.Windows.Shapes.Path flowing1;
        
        #line default
        #line hidden
        
        
        #line 1071 "../../../Animation_VGA/UC_Panel_3090_TRIO_Suprim16Pin_Front.xaml"
        internal global::System.Windows.Shapes.Path flowing2;
        
        #line default
        #line hidden
        
        
        #line 1417 "../../../Animation_VGA/UC_Panel_3090_TRIO_Suprim16Pin_Front.xaml"
        /// <summary>
        /// The _R canvases and their paths are connected like the others, but SetStyleEffect writes
        /// no Fill to any of them. Only the resources defined in the XAML can change them.
        /// </summary>
        internal global::System.Windows.Controls.Canvas flowing_R;
        
        #line default
        #line hidden
        
        
        #line 1418 "../../../Animation_VGA/UC_Panel_3090_TRIO_Suprim16Pin_Front.xaml"
        internal global::System.Windows.Shapes.Path flowingR_text;
        
        #line default
        #line hidden
        
        
        #line 1419 "../../../Animation_VGA/UC_Panel_3090_TRIO_Suprim16Pin_Front.xaml"
        internal global::System.Windows.Shapes.Path flowing_R1;
        
        #line default
        #line hidden
        
        
        #line 1420 "../../../Animation_VGA/UC_Panel_3090_TRIO_Suprim16Pin_Front.xaml"
        internal global::System.Windows.Shapes.Path flowing_R2;
        
        #line default
        #line hidden
        
        
        #line 1593 "../../../Animation_VGA/UC_Panel_3090_TRIO_Suprim16Pin_Front.xaml"
        /// <summary>
        /// Rhythm is one of the seven styles whose storyboard key changes in rainbow mode; its
        /// three paths are recolored in both modes.
        /// </summary>
        internal global::System.Windows.Controls.Canvas rhythm;
        
        #line default
        #line hidden
        
        
        #line 1594 "../../../Animation_VGA/UC_Panel_3090_TRIO_Suprim16Pin_Front.xaml"
        internal global::System.Windows.Shapes.Path rhythm_text;
        
        #line default
        #line hidden
        
        
        #line 1595 "../../../Animation_VGA/UC_Panel_3090_TRIO_Suprim16Pin_Front.xaml"
        internal global::System.Windows.Shapes.Path rhythm1;
        
        #line default
        #line hidden
        
        
        #line 1596 "../../../Animation_VGA/UC_Panel_3090_TRIO_Suprim16Pin_Front.xaml"
        internal global::System.Windows.Shapes.Path rhythm2;
        
        #line default
        #line hidden
        
        
        #line 1763 "../../../Animation_VGA/UC_Panel_3090_TRIO_Suprim16Pin_Front.xaml"
        internal global::System.Windows.Controls.Canvas rhythm_R;
        
        #line default
        #line hidden
        
        
        #line 1764 "../../../Animation_VGA/UC_Panel_3090_TRIO_Suprim16Pin_Front.xaml"
        internal global::System.Windows.Shapes.Path rhythmR_text;
        
        #line default
        #line hidden
        
        
        #line 1765 "../../../Animation_VGA/UC_Panel_3090_TRIO_Suprim16Pin_Front.xaml"
        internal global::System.Windows.Shapes.Path rhythm_R1;
        
        #line default
        #line hidden
        
        
        #line 1766 "../../../Animation_VGA/UC_Panel_3090_TRIO_Suprim16Pin_Front.xaml"
        internal global::System.Windows.Shapes.Path rhythm_R2;
        
        #line default
        #line hidden
        
        
        #line 1894 "../../../Animation_VGA/UC_Panel_3090_TRIO_Suprim16Pin_Front.xaml"
        /// <summary>
        /// Stack paths are recolored in the switch, and rainbow mode looks up
        /// "Animations_Stack_rainbow" instead of the plain key.
        /// </summary>
        internal global::System.Windows.Controls.Canvas stack;
        
        #line default
        #line hidden
        
        
        #line 1895 "../../../Animation_VGA/UC_Panel_3090_TRIO_Suprim16Pin_Front.xaml"
        internal global::System.Windows.Shapes.Path stack_text;
        
        #line default
        #line hidden
        
        
        #line 1896 "../../../Animation_VGA/UC_Panel_3090_TRIO_Suprim16Pin_Front.xaml"
        internal global::System.Windows.Shapes.Path stack1;
        
        #line default
        #line hidden
        
        
        #line 1897 "../../../Animation_VGA/UC_Panel_3090_TRIO_Suprim16Pin_Front.xaml"
        internal global::System.Windows.Shapes.Path stack2;
        
        #line default
        #line hidden
        
        
        #line 2242 "../../../Animation_VGA/UC_Panel_3090_TRIO_Suprim16Pin_Front.xaml"
        internal global::System.Windows.Controls.Canvas stack_R;
        
        #line default
        #line hidden
        
        
        #line 2243 "../../../Animation_VGA/UC_Panel_3090_TRIO_Suprim16Pin_Front.xaml"
        internal global::System.Windows.Shapes.Path stackR_text;
        
        #line default
        #line hidden
        
        
        #line 2244 "../../../Animation_VGA/UC_Panel_3090_TRIO_Suprim16Pin_Front.xaml"
        internal global::System.Windows.Shapes.Path stack_R1;
        
        #line default
        #line hidden
        
        
        #line 2245 "../../../Animation_VGA/UC_Panel_3090_TRIO_Suprim16Pin_Front.xaml"
        internal global::System.Windows.Shapes.Path stack_R2;
        
        #line default
        #line hidden
        
        
        #line 2413 "../../../Animation_VGA/UC_Panel_3090_TRIO_Suprim16Pin_Front.xaml"
        /// <summary>
        /// Whirling is recolored and has a rainbow storyboard variant; the whirling_R group below
        /// is left to the XAML.
        /// </summary>
        internal global::System.Windows.Controls.Canvas whirling;
        
        #line default
        #line hidden
        
        
        #line 2414 "../../../Animation_VGA/UC_Panel_3090_TRIO_Suprim16Pin_Front.xaml"
        internal global::System.Windows.Shapes.Path whirling_text;
        
        #line default
        #line hidden
        
        
        #line 2415 "../../../Animation_VGA/UC_Panel_3090_TRIO_Suprim16Pin_Front.xaml"
        internal global::System.Windows.Shapes.Path whirling1;
        
        #line default
        #line hidden
        
        
        #line 2416 "../../../Animation_VGA/UC_Panel_3090_TRIO_Suprim16Pin_Front.xaml"
        internal global::System.Windows.Shapes.Path whirling2;
        
        #line default
        #line hidden
        
        
        #line 2808 "../../../Animation_VGA/UC_Panel_3090_TRIO_Suprim16Pin_Front.xaml"
        internal global::System.Windows.Controls.Canvas whirling_R;
        
        #line default
        #line hidden
        
        
        #line 2809 "../../../Animation_VGA/UC_Panel_3090_TRIO_Suprim16Pin_Front.xaml"
        internal global::System.Windows.Shapes.Path whirlingR_text;
        
        #line default
        #line hidden
        
        
        #line 2810 "../../../Animation_VGA/UC_Panel_3090_TRIO_Suprim16Pin_Front.xaml"
        internal global::System.Windows.Shapes.Path whirling_R1;
        
        #line default
        #line hidden
        
        
        #line 2811 "../../../Animation_VGA/UC_Panel_3090_TRIO_Suprim16Pin_Front.xaml"
        internal global::System.Windows.Shapes.Path whirling_R2;
        
        #line default
        #line hidden
        
        
        #line 3044 "../../../Animation_VGA/UC_Panel_3090_TRIO_Suprim16Pin_Front.xaml"
        /// <summary>
        /// Twisting is handled like Whirling: it is recolored, has a rainbow variant and leaves its
        /// _R group untouched.
        /// </summary>
        internal global::System.Windows.Controls.Canvas twisting;
        
        #line default
        #line hidden
        
        
        #line 3045 "../../../Animation_VGA/UC_Panel_3090_TRIO_Suprim16Pin_Front.xaml"
        internal global::System.Windows.Shapes.Path twisting_text;
        
        #line default
        #line hidden
        
        
        #line 3046 "../../../Animation_VGA/UC_Panel_3090_TRIO_Suprim16Pin_Front.xaml"
        internal global::System.Windows.Shapes.Path twisting1;
        
        #line default
        #line hidden
        
        
        #line 3047 "../../../Animation_VGA/UC_Panel_3090_TRIO_Suprim16Pin_Front.xaml"
        internal global::System.Windows.Shapes.Path twisting2;
        
        #line default
        #line hidden
        
        
        #line 3439 "../../../Animation_VGA/UC_Panel_3090_TRIO_Suprim16Pin_Front.xaml"
        internal global::System.Windows.Controls.Canvas twisting_R;
        
        #line default
        #line hidden
        
        
        #line 3440 "../../../Animation_VGA/UC_Panel_3090_TRIO_Suprim16Pin_Front.xaml"
        internal global::System.Windows.Shapes.Path twistingR_text;
        
        #line default
        #line hidden
        
        
        #line 3441 "../../../Animation_VGA/UC_Panel_3090_TRIO_Suprim16Pin_Front.xaml"
        internal global::System.Windows.Shapes.Path twisting_R1;
        
        #line default
        #line hidden
        
        
        #line 3442 "../../../Animation_VGA/UC_Panel_3090_TRIO_Suprim16Pin_Front.xaml"
        internal global::System.Windows.Shapes.Path twisting_R2;
        
        #line default
        #line hidden
        
        
        #line 3608 "../../../Animation_VGA/UC_Panel_3090_TRIO_Suprim16Pin_Front.xaml"
        /// <summary>
        /// No entry of ItemStylesName names Steady, and SetStyleEffect writes to none of these
        /// paths.
        /// </summary>
        internal global::System.Windows.Controls.Canvas steady;
        
        #line default
        #line hidden
        
        
        #line 3609 "../../../Animation_VGA/UC_Panel_3090_TRIO_Suprim16Pin_Front.xaml"
        internal global::System.Windows.Shapes.Path steady_text;
        
        #line default
        #line hidden
        
        
        #line 3610 "../../../Animation_VGA/UC_Panel_3090_TRIO_Suprim16Pin_Front.xaml"
        internal global::System.Windows.Shapes.Path steady1;
        
        #line default
        #line hidden
        
        
        #line 3611 "../../../Animation_VGA/UC_Panel_3090_TRIO_Suprim16Pin_Front.xaml"
        internal global::System.Windows.Shapes.Path steady2;
        
        #line default
        #line hidden
        
        
        #line 3823 "../../../Animation_VGA/UC_Panel_3090_TRIO_Suprim16Pin_Front.xaml"
        /// <summary>
        /// Fade-in has two sets of three paths. The plain ones take the first entry of the main
        /// window's multi-color array and the _1 ones take the second, not the color passed to
        /// SetStyleEffect.
        /// </summary>
        internal global::System.Windows.Controls.Canvas fade_in;
        
        #line default
        #line hidden
        
        
        #line 3824 "../../../Animation_VGA/UC_Panel_3090_TRIO_Suprim16Pin_Front.xaml"
        internal global::System.Windows.Shapes.Path fade_in_text1;
        
        #line default
        #line hidden
        
        
        #line 3825 "../../../Animation_VGA/UC_Panel_3090_TRIO_Suprim16Pin_Front.xaml"
        internal global::System.Windows.Shapes.Path fade_in_text1_1;
        
        #line default
        #line hidden
        
        
        #line 3826 "../../../Animation_VGA/UC_Panel_3090_TRIO_Suprim16Pin_Front.xaml"
        internal global::System.Windows.Shapes.Path fade_in1;
        
        #line default
        #line hidden
        
        
        #line 3827 "../../../Animation_VGA/UC_Panel_3090_TRIO_Suprim16Pin_Front.xaml"
        internal global::System.Windows.Shapes.Path fade_in1_1;
        
        #line default
        #line hidden
        
        
        #line 3828 "../../../Animation_VGA/UC_Panel_3090_TRIO_Suprim16Pin_Front.xaml"
        internal global::System.Windows.Shapes.Path fade_in2;
        
        #line default
        #line hidden
        
        
        #line 3829 "../../../Animation_VGA/UC_Panel_3090_TRIO_Suprim16Pin_Front.xaml"
        internal global::System.Windows.Shapes.Path fade_in2_1;
        
        #line default
        #line hidden
        
        
        #line 4017 "../../../Animation_VGA/UC_Panel_3090_TRIO_Suprim16Pin_Front.xaml"
        /// <summary>
        /// Lightning has two extra star paths beside the usual three. It has no color case, so none
        /// of its five paths are recolored here, and it only gets its storyboard.
        /// </summary>
        internal global::System.Windows.Controls.Canvas lightning;
        
        #line default
        #line hidden
        
        
        #line 4018 "../../../Animation_VGA/UC_Panel_3090_TRIO_Suprim16Pin_Front.xaml"
        internal global::System.Windows.Shapes.Path lightning_text;
        
        #line default
        #line hidden
        
        
        #line 4019 "../../../Animation_VGA/UC_Panel_3090_TRIO_Suprim16Pin_Front.xaml"
        internal global::System.Windows.Shapes.Path lightning_1;
        
        #line default
        #line hidden
        
        
        #line 4020 "../../../Animation_VGA/UC_Panel_3090_TRIO_Suprim16Pin_Front.xaml"
        internal global::System.Windows.Shapes.Path lightning_2;
        
        #line default
        #line hidden
        
        
        #line 4021 "../../../Animation_VGA/UC_Panel_3090_TRIO_Suprim16Pin_Front.xaml"
        internal global::System.Windows.Shapes.Path lightning_1_star;
        
        #line default
        #line hidden
        
        
        #line 4022 "../../../Animation_VGA/UC_Panel_3090_TRIO_Suprim16Pin_Front.xaml"
        internal global::System.Windows.Shapes.Path lightning_2_star;
        
        #line default
        #line hidden
        
        
        #line 4717 "../../../Animation_VGA/UC_Panel_3090_TRIO_Suprim16Pin_Front.xaml"
        /// <summary>
        /// Meteor's text and numbered paths get the chosen color; the meteor_R group and its four
        /// paths are not recolored.
        /// </summary>
        internal global::System.Windows.Controls.Canvas meteor;
        
        #line default
        #line hidden
        
        
        #line 4718 "../../../Animation_VGA/UC_Panel_3090_TRIO_Suprim16Pin_Front.xaml"
        internal global::System.Windows.Shapes.Path meteor_text;
        
        #line default
        #line hidden
        
        
        #line 4719 "../../../Animation_VGA/UC_Panel_3090_TRIO_Suprim16Pin_Front.xaml"
        internal global::System.Windows.Shapes.Path meteor1;
        
        #line default
        #line hidden
        
        
        #line 4720 "../../../Animation_VGA/UC_Panel_3090_TRIO_Suprim16Pin_Front.xaml"
        internal global::System.Windows.Shapes.Path meteor2;
        
        #line default
        #line hidden
        
        
        #line 4925 "../../../Animation_VGA/UC_Panel_3090_TRIO_Suprim16Pin_Front.xaml"
        internal global::System.Windows.Controls.Canvas meteor_R;
        
        #line default
        #line hidden
        
        
        #line 4926 "../../../Animation_VGA/UC_Panel_3090_TRIO_Suprim16Pin_Front.xaml"
        internal global::System.Windows.Shapes.Path meteorR_text;
        
        #line default
        #line hidden
        
        
        #line 4927 "../../../Animation_VGA/UC_Panel_3090_TRIO_Suprim16Pin_Front.xaml"
        internal global::System.Windows.Shapes.Path meteor_R1;
        
        #line default
        #line hidden
        
        
        #line 4928 "../../../Animation_VGA/UC_Panel_3090_TRIO_Suprim16Pin_Front.xaml"
        internal global::System.Windows.Shapes.Path meteor_R2;
        
        #line default
        #line hidden
        
        
        #line 4929 "../../../Animation_VGA/UC_Panel_3090_TRIO_Suprim16Pin_Front.xaml"
        /// <summary>
        /// Connected as id 86, this is the only fifth path in a group; no method in this class
        /// reads or writes it.
        /// </summary>
        internal global::System.Windows.Shapes.Path meteor_R2_1;
        
        #line default
        #line hidden
        
        
        #line 5298 "../../../Animation_VGA/UC_Panel_3090_TRIO_Suprim16Pin_Front.xaml"
        /// <summary>
        /// Marquee paths are recolored by the switch in both modes. Rainbow mode only changes which
        /// storyboard key is looked up.
        /// </summary>
        internal global::System.Windows.Controls.Canvas marquee;
        
        #line default
        #line hidden
        
        
        #line 5299 "../../../Animation_VGA/UC_Panel_3090_TRIO_Suprim16Pin_Front.xaml"
        internal global::System.Windows.Shapes.Path marquee_text;
        
        #line default
        #line hidden
        
        
        #line 5300 "../../../Animation_VGA/UC_Panel_3090_TRIO_Suprim16Pin_Front.xaml"
        internal global::System.Windows.Shapes.Path marquee1;
        
        #line default
        #line hidden
        
        
        #line 5301 "../../../Animation_VGA/UC_Panel_3090_TRIO_Suprim16Pin_Front.xaml"
        internal global::System.Windows.Shapes.Path marquee2;
        
        #line default
        #line hidden
        
        
        #line 6478 "../../../Animation_VGA/UC_Panel_3090_TRIO_Suprim16Pin_Front.xaml"
        internal global::System.Windows.Controls.Canvas marquee_R;
        
        #line default
        #line hidden
        
        
        #line 6479 "../../../Animation_VGA/UC_Panel_3090_TRIO_Suprim16Pin_Front.xaml"
        internal global::System.Windows.Shapes.Path marqueeR_text;
        
        #line default
        #line hidden
        
        
        #line 6480 "../../../Animation_VGA/UC_Panel_3090_TRIO_Suprim16Pin_Front.xaml"
        internal global::System.Windows.Shapes.Path marquee_R1;
        
        #line default
        #line hidden
        
        
        #line 6481 "../../../Animation_VGA/UC_Panel_3090_TRIO_Suprim16Pin_Front.xaml"
        internal global::System.Windows.Shapes.Path marquee_R2;
        
        #line default
        #line hidden
        
        
        #line 6694 "../../../Animation_VGA/UC_Panel_3090_TRIO_Suprim16Pin_Front.xaml"
        /// <summary>
        /// Canvas holding the three paths used by the non-animation styles. The storyboard branch
        /// sets their Tag to Stop. The Style branch, when a Style is found, sets Stop, swaps the
        /// Style and then sets Start.
        /// </summary>
        internal global::System.Windows.Controls.Canvas path_for_Andy;
        
        #line default
        #line hidden
        
        
        #line 6695 "../../../Animation_VGA/UC_Panel_3090_TRIO_Suprim16Pin_Front.xaml"
        internal global::System.Windows.Shapes.Path path_for_Andy_text;
        
        #line default
        #line hidden
        
        
        #line 6696 "../../../Animation_VGA/UC_Panel_3090_TRIO_Suprim16Pin_Front.xaml"
        /// <summary>
        /// Together with path2 and the text path above, this path receives the fill and the Style
        /// in the Style branch of SetStyleEffect.
        /// </summary>
        internal global::System.Windows.Shapes.Path path1;
        
        #line default
        #line hidden
        
        
        #line 6697 "../../../Animation_VGA/UC_Panel_3090_TRIO_Suprim16Pin_Front.xaml"
        internal global::System.Windows.Shapes.Path path2;
        
        #line default
        #line hidden
        
        /// <summary>
        /// Set by InitializeComponent so that a second call returns without loading the XAML again;
        /// Connect also sets it when it is given an id it has no case for.
        /// </summary>
        private bool _contentLoaded;

        /// <summary>
        /// A single slot holding the storyboard started by the last storyboard-branch call, so the
        /// next call can stop it before switching. It holds null before the first such call or
        /// after a failed lookup. The Style branch stops it but does not clear or replace it.
        /// </summary>
        private System.Windows.Media.Animation.Storyboard[] Array_Storyboard = new System.Windows.Media.Animation.Storyboard[1];

        /// <summary>
        /// The Style found by the most recent Style-branch call. It is overwritten on every such
        /// call and is null when the key is missing or the resource found is not a Style.
        /// </summary>
        private System.Windows.Style StyleResource;

        /// <summary>
        /// Milliseconds the calling thread sleeps after the Tags are set to Stop and before fills
        /// or styles change; the value is 10 and nothing in this class changes it.
        /// </summary>
        private int SleepTime = 10;
        
        /// <summary>
        /// Indexed by In_StyleIndex, these 19 entries run from 0 to 18, so any other index,
        /// negative ones included, throws IndexOutOfRangeException. A name beginning with
        /// "Animations" selects the storyboard branch and any other name selects the Style branch.
        /// Index 6 is "Animations_Marquee", a storyboard. Index 15 is "Animation_Breathing", whose
        /// prefix "Animation_" does not match, so it is a Style. Indexes 1 and 18 hold the same key
        /// and behave identically.
        /// </summary>
        private string[] ItemStylesName = new string[] {
                "Animation_Off",
                "Animations_Rainbow",
                "Animations_Magic",
                "Animations_Patrolling",
                "Animations_Streaming",
                "Animations_Lightning",
                "Animations_Marquee",
                "Animations_Meteor",
                "Animations_Stack",
                "Animations_Rhythm",
                "Animations_Flowing",
                "Animations_Whirling",
                "Animations_Twisting",
                "Animations_FadeIn",
                "Animation_NoAnimation",
                "Animation_Breathing",
                "Animation_Flashing",
                "Animation_Doubleflashing",
                "Animations_Rainbow",
        };
        
        /// <summary>
        /// UC_Panel_3090_TRIO_Suprim16Pin_Front 생성자
        /// </summary>
        public UC_Panel_3090_TRIO_Suprim16Pin_Front() {
            // Loads the XAML, and Connect assigns every named field during this call; the fields
            // are null until it returns.
            this.InitializeComponent();
        }


        /// <summary>
        /// 애니메이션 스타일을 전체구간/지정구간에 반영합니다.
        /// </summary>
        public void SetStyleEffect(bool In_AllArea, int In_Area, int In_StyleIndex, byte[] In_ColorValue, bool bRainbowMode = false) {
            // Only the whole-control case or area 1 is handled. Any other area returns before
            // anything is touched, including the running storyboard. For example, In_AllArea false
            // with In_Area 2 does nothing, while In_AllArea true with any In_Area goes on.
            if ( (In_AllArea == false) && (In_Area != 1) )
                return;

            // Stops what the previous call started before any color is changed. Only the
            // storyboard held in the slot is stopped, whichever branch this call later takes.
            for (int i = 0; i < Array_Storyboard.Length; i++)
            {
                // The slot is null before the first storyboard-branch call and after a lookup that
                // found nothing.
                if (Array_Storyboard[i] != null)
                {
                    Array_Storyboard[i].Stop();
                }
            }

            // Colors are fully opaque unless they are pure black. In_ColorValue must hold at least
            // three bytes, used as red, green and blue; a shorter array throws
            // IndexOutOfRangeException at this check, and a null one throws
            // NullReferenceException.
            byte alpha_data = 0xFF;
            if ( ( In_ColorValue[0] == 0 ) && ( In_ColorValue[1] == 0 ) && ( In_ColorValue[2] == 0 ) ) // 사용자가 Black을 선택한 경우 alpha_data = 0으로 하여 불필요한 animation lag 방지
            {
                // Black becomes alpha 0, so (0,0,0) gives a fully transparent brush while (0,0,1)
                // keeps alpha 255. Every brush built below, fade-in included, uses this alpha.
                alpha_data = 0;
            }

            // Hidden first; only the storyboard branch below makes the grid visible again.
            this.Animation.Visibility = System.Windows.Visibility.Hidden;

            // IndexOf returning 0 means the name begins with "Animations". A result of -1 (not
            // found) or of a later position sends the index to the Style branch.
            if (ItemStylesName[In_StyleIndex].IndexOf("Animations") == 0)
            {
                // The three Style-branch paths get Tag Stop here, and nothing in this branch sets
                // them back to Start, so they keep Stop until a later Style-branch call finds a
                // Style.
                this.path_for_Andy_text.Tag = "Stop";
                this.path1.Tag = "Stop";
                this.path2.Tag = "Stop";
                // Blocks the calling thread for SleepTime milliseconds before the new fills are
                // applied.
                System.Threading.Thread.Sleep(this.SleepTime);
                // Only nine names have a case here. Rainbow, Magic, Streaming and Lightning match
                // none, get no recoloring and go straight to the storyboard lookup.
                switch (ItemStylesName[In_StyleIndex])
                {

                    // Each case builds a new SolidColorBrush for each path, so the three paths get
                    // separate brush objects with the same ARGB value.
                    case "Animations_Patrolling":
                        this.patrolling_text.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha_data, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        this.patrolling1.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha_data, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        this.patrolling2.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha_data, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        break;
                    case "Animations_Marquee":
                        this.marquee_text.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha_data, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        this.marquee1.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha_data, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        this.marquee2.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha_data, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        break;
                    case "Animations_Meteor":
                        this.meteor_text.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha_data, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        this.meteor1.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha_data, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        this.meteor2.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha_data, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        break;
                    case "Animations_Stack":
                        this.stack_text.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha_data, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        this.stack1.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha_data, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        this.stack2.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha_data, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        break;
                    case "Animations_Rhythm":
                        this.rhythm_text.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha_data, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        this.rhythm1.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha_data, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        this.rhythm2.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha_data, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        break;
                    case "Animations_Flowing":
                        this.flowing_text.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha_data, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        this.flowing1.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha_data, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        this.flowing2.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha_data, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        break;
                    case "Animations_Whirling":
                        this.whirling_text.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha_data, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        this.whirling1.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha_data, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        this.whirling2.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha_data, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        break;
                    case "Animations_Twisting":
                        this.twisting_text.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha_data, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        this.twisting1.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha_data, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        this.twisting2.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha_data, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        break;
                    case "Animations_FadeIn":
                        // Fade-in takes its RGB from the main window's first two multi-color
                        // entries instead of In_ColorValue. Only alpha_data still comes from
                        // In_ColorValue, so a black In_ColorValue makes both colors transparent
                        // even when the multi-colors are not black. Each of the two entries needs
                        // at least three bytes.
                        this.fade_in_text1.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha_data, MainData.main_window.Array_MultiColorValue[0][0], MainData.main_window.Array_MultiColorValue[0][1], MainData.main_window.Array_MultiColorValue[0][2]));
                        this.fade_in1.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha_data, MainData.main_window.Array_MultiColorValue[0][0], MainData.main_window.Array_MultiColorValue[0][1], MainData.main_window.Array_MultiColorValue[0][2]));
                        this.fade_in2.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha_data, MainData.main_window.Array_MultiColorValue[0][0], MainData.main_window.Array_MultiColorValue[0][1], MainData.main_window.Array_MultiColorValue[0][2]));
                        // The _1 paths take the second multi-color entry, which gives the effect
                        // its second color.
                        this.fade_in_text1_1.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha_data, MainData.main_window.Array_MultiColorValue[1][0], MainData.main_window.Array_MultiColorValue[1][1], MainData.main_window.Array_MultiColorValue[1][2]));
                        this.fade_in1_1.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha_data, MainData.main_window.Array_MultiColorValue[1][0], MainData.main_window.Array_MultiColorValue[1][1], MainData.main_window.Array_MultiColorValue[1][2]));
                        this.fade_in2_1.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha_data, MainData.main_window.Array_MultiColorValue[1][0], MainData.main_window.Array_MultiColorValue[1][1], MainData.main_window.Array_MultiColorValue[1][2]));

                        break;
                    
                }

                // Shown again after the new fills are set and before the storyboard starts.
                this.Animation.Visibility = System.Windows.Visibility.Visible;

                // Rainbow mode looks up a separate storyboard key, the style name plus "_rainbow",
                // for seven styles: Marquee, Meteor, Stack, Flowing, Whirling, Twisting and
                // Rhythm. Every other style uses its plain key in both modes.
                if (bRainbowMode)
                {
                    if (ItemStylesName[In_StyleIndex].Equals("Animations_Marquee"))
                    {
                        // For example, index 6 with bRainbowMode true looks up
                        // "Animations_Marquee_rainbow" instead of "Animations_Marquee".
                        Array_Storyboard[0] = this.TryFindResource("Animations_Marquee_rainbow") as System.Windows.Media.Animation.Storyboard;
                    }
                    else if (ItemStylesName[In_StyleIndex].Equals("Animations_Meteor"))
                    {
                        Array_Storyboard[0] = this.TryFindResource("Animations_Meteor_rainbow") as System.Windows.Media.Animation.Storyboard;
                    }
                    else if (ItemStylesName[In_StyleIndex].Equals("Animations_Stack"))
                    {
                        Array_Storyboard[0] = this.TryFindResource("Animations_Stack_rainbow") as System.Windows.Media.Animation.Storyboard;
                    }
                    else if (ItemStylesName[In_StyleIndex].Equals("Animations_Flowing"))
                    {
                        Array_Storyboard[0] = this.TryFindResource("Animations_Flowing_rainbow") as System.Windows.Media.Animation.Storyboard;
                    }
                    else if (ItemStylesName[In_StyleIndex].Equals("Animations_Whirling"))
                    {
                        Array_Storyboard[0] = this.TryFindResource("Animations_Whirling_rainbow") as System.Windows.Media.Animation.Storyboard;
                    }
                    else if (ItemStylesName[In_StyleIndex].Equals("Animations_Twisting"))
                    {
                        Array_Storyboard[0] = this.TryFindResource("Animations_Twisting_rainbow") as System.Windows.Media.Animation.Storyboard;
                    }
                    else if (ItemStylesName[In_StyleIndex].Equals("Animations_Rhythm"))
                    {
                        Array_Storyboard[0] = this.TryFindResource("Animations_Rhythm_rainbow") as System.Windows.Media.Animation.Storyboard;
                    }
                    else
                    {
                        // Styles without a rainbow variant, such as Patrolling or FadeIn, use
                        // their normal storyboard even in rainbow mode.
                        Array_Storyboard[0] = this.TryFindResource(this.ItemStylesName[In_StyleIndex]) as System.Windows.Media.Animation.Storyboard;
                    }
                }
                else
                {
                    // TryFindResource returns null when the key cannot be found from this control.
                    // The as cast also yields null when the resource is not a Storyboard.
                    Array_Storyboard[0] = this.TryFindResource(this.ItemStylesName[In_StyleIndex]) as System.Windows.Media.Animation.Storyboard;
                }                

                // A missing storyboard leaves the slot null, so nothing runs and the next call has
                // nothing to stop; the grid still stays visible with the new fills.
                if (Array_Storyboard[0] != null)
                {
                    // The started storyboard stays in the slot until the next call stops it.
                    Array_Storyboard[0].Begin();
                }
            }
            else
            {
                // In the Style branch, the lookup happens before the area check below, and its
                // result is stored even when it is null.
                this.StyleResource = this.TryFindResource(this.ItemStylesName[In_StyleIndex]) as System.Windows.Style;

                // This repeats the entry guard, so it holds whenever execution reaches here.
                if ((In_AllArea == true) || (In_Area == 1))
                {
                    // The fill is applied whether or not a Style was found, so a missing key still
                    // changes the color of the three paths.
                    this.path_for_Andy_text.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha_data, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    this.path1.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha_data, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    this.path2.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha_data, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                    // With no Style found, the Tags and current Style of the three paths are left
                    // as they were.
                    if (this.StyleResource != null)
                    {
                        // Tag goes to Stop, the thread sleeps SleepTime milliseconds, the Style is
                        // replaced and then Tag goes to Start. Each path's Tag therefore holds
                        // Stop while its Style changes and Start after.
                        this.path_for_Andy_text.Tag = "Stop";
                        this.path1.Tag = "Stop";
                        this.path2.Tag = "Stop";
                        System.Threading.Thread.Sleep(this.SleepTime);
                        
                        // The same Style object is assigned to all three paths.
                        this.path_for_Andy_text.Style = this.StyleResource;                        
                        this.path1.Style = this.StyleResource;                        
                        this.path2.Style = this.StyleResource;

                        // Start is set only after all three Styles are in place, so no path shows
                        // Start while another still has the old Style.
                        this.path_for_Andy_text.Tag = "Start";
                        this.path1.Tag = "Start";
                        this.path2.Tag = "Start";
                    }
                }
            }
        }



        /// <summary>
        /// InitializeComponent
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/UC_Mystic Light;component/animation_vga/uc_panel_3090_trio_suprim16pin_fro" +
                    "nt.xaml", System.UriKind.Relative);
            
            #line 1 "../../../Animation_VGA/UC_Panel_3090_TRIO_Suprim16Pin_Front.xaml"
            System.Windows.Application.LoadComponent(this, resourceLocater);
            
            #line default
            #line hidden
        }
        
        /// <summary>
        /// Called by the XAML loader once for each named element, with that element's connection
        /// id. Each case casts target to its field's type and stores it, so a target of another
        /// type throws InvalidCastException.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            // Ids 1 to 98 each map to exactly one field, and every case returns at once.
            switch (connectionId)
            {
            // Id 1 is the root grid; ids 2 to 4 follow with the two background paths and the
            // Animation grid.
            case 1:
            this.LayoutRoot = ((System.Windows.Controls.Grid)(target));
            return;
            case 2:
            this.back_color = ((System.Windows.Shapes.Path)(target));
            return;
            case 3:
            this.bg = ((System.Windows.Shapes.Path)(target));
            return;
            case 4:
            this.Animation = ((System.Windows.Controls.Grid)(target));
            return;
            case 5:
            this.patrolling = ((System.Windows.Controls.Canvas)(target));
            return;
            case 6:
            this.patrolling_text = ((System.Windows.Shapes.Path)(target));
            return;
            case 7:
            this.patrolling1 = ((System.Windows.Shapes.Path)(target));
            return;
            case 8:
            this.patrolling2 = ((System.Windows.Shapes.Path)(target));
            return;
            case 9:
            this.streaming = ((System.Windows.Controls.Canvas)(target));
            return;
            case 10:
            this.streaming_text = ((System.Windows.Shapes.Path)(target));
            return;
            case 11:
            this.streaming1 = ((System.Windows.Shapes.Path)(target));
            return;
            case 12:
            this.streaming2 = ((System.Windows.Shapes.Path)(target));
            return;
            case 13:
            this.magic = ((System.Windows.Controls.Canvas)(target));
            return;
            case 14:
            this.magic_text = ((System.Windows.Shapes.Path)(target));
            return;
            case 15:
            this.magic1 = ((System.Windows.Shapes.Path)(target));
            return;
            case 16:
            this.magic2 = ((System.Windows.Shapes.Path)(target));
            return;
            case 17:
            this.rainbow = ((System.Windows.Controls.Canvas)(target));
            return;
            case 18:
            this.rainbow_text = ((System.Windows.Shapes.Path)(target));
            return;
            case 19:
            this.rainbow1 = ((System.Windows.Shapes.Path)(target));
            return;
            case 20:
            this.rainbow2 = ((System.Windows.Shapes.Path)(target));
            return;
            case 21:
            this.flowing = ((System.Windows.Controls.Canvas)(target));
            return;
            case 22:
            this.flowing_text = ((System.Windows.Shapes.Path)(target));
            return;
            case 23:
            this.flowing1 = ((System.Windows.Shapes.Path)(target));
            return;
            case 24:
            this.flowing2 = ((System.Windows.Shapes.Path)(target));
            return;
            case 25:
            this.flowing_R = ((System.Windows.Controls.Canvas)(target));
            return;
            case 26:
            this.flowingR_text = ((System.Windows.Shapes.Path)(target));
            return;
            case 27:
            this.flowing_R1 = ((System.Windows.Shapes.Path)(target));
            return;
            case 28:
            this.flowing_R2 = ((System.Windows.Shapes.Path)(target));
            return;
            case 29:
            this.rhythm = ((System.Windows.Controls.Canvas)(target));
            return;
            case 30:
            this.rhythm_text = ((System.Windows.Shapes.Path)(target));
            return;
            case 31:
            this.rhythm1 = ((System.Windows.Shapes.Path)(target));
            return;
            case 32:
            this.rhythm2 = ((System.Windows.Shapes.Path)(target));
            return;
            case 33:
            this.rhythm_R = ((System.Windows.Controls.Canvas)(target));
            return;
            case 34:
            this.rhythmR_text = ((System.Windows.Shapes.Path)(target));
            return;
            case 35:
            this.rhythm_R1 = ((System.Windows.Shapes.Path)(target));
            return;
            case 36:
            this.rhythm_R2 = ((System.Windows.Shapes.Path)(target));
            return;
            case 37:
            this.stack = ((System.Windows.Controls.Canvas)(target));
            return;
            case 38:
            this.stack_text = ((System.Windows.Shapes.Path)(target));
            return;
            case 39:
            this.stack1 = ((System.Windows.Shapes.Path)(target));
            return;
            case 40:
            this.stack2 = ((System.Windows.Shapes.Path)(target));
            return;
            case 41:
            this.stack_R = ((System.Windows.Controls.Canvas)(target));
            return;
            case 42:
            this.stackR_text = ((System.Windows.Shapes.Path)(target));
            return;
            case 43:
            this.stack_R1 = ((System.Windows.Shapes.Path)(target));
            return;
            case 44:
            this.stack_R2 = ((System.Windows.Shapes.Path)(target));
            return;
            case 45:
            this.whirling = ((System.Windows.Controls.Canvas)(target));
            return;
            case 46:
            this.whirling_text = ((System.Windows.Shapes.Path)(target));
            return;
            case 47:
            this.whirling1 = ((System.Windows.Shapes.Path)(target));
            return;
            case 48:
            this.whirling2 = ((System.Windows.Shapes.Path)(target));
            return;
            case 49:
            this.whirling_R = ((System.Windows.Controls.Canvas)(target));
            return;
            case 50:
            this.whirlingR_text = ((System.Windows.Shapes.Path)(target));
            return;
            case 51:
            this.whirling_R1 = ((System.Windows.Shapes.Path)(target));
            return;
            case 52:
            this.whirling_R2 = ((System.Windows.Shapes.Path)(target));
            return;
            case 53:
            this.twisting = ((System.Windows.Controls.Canvas)(target));
            return;
            case 54:
            this.twisting_text = ((System.Windows.Shapes.Path)(target));
            return;
            case 55:
            this.twisting1 = ((System.Windows.Shapes.Path)(target));
            return;
            case 56:
            this.twisting2 = ((System.Windows.Shapes.Path)(target));
            return;
            // The ids follow the element order in the markup rather than the field declarations:
            // id 58 is twisting_R1 and 59 is twistingR_text, the reverse of their declaration
            // order.
            case 57:
            this.twisting_R = ((System.Windows.Controls.Canvas)(target));
            return;
            case 58:
            this.twisting_R1 = ((System.Windows.Shapes.Path)(target));
            return;
            case 59:
            this.twistingR_text = ((System.Windows.Shapes.Path)(target));
            return;
            case 60:
            this.twisting_R2 = ((System.Windows.Shapes.Path)(target));
            return;
            case 61:
            this.steady = ((System.Windows.Controls.Canvas)(target));
            return;
            case 62:
            this.steady_text = ((System.Windows.Shapes.Path)(target));
            return;
            case 63:
            this.steady1 = ((System.Windows.Shapes.Path)(target));
            return;
            case 64:
            this.steady2 = ((System.Windows.Shapes.Path)(target));
            return;
            // Ids 65 to 71 are the fade-in canvas and its six paths, with each _1 path following
            // its plain counterpart.
            case 65:
            this.fade_in = ((System.Windows.Controls.Canvas)(target));
            return;
            case 66:
            this.fade_in_text1 = ((System.Windows.Shapes.Path)(target));
            return;
            case 67:
            this.fade_in_text1_1 = ((System.Windows.Shapes.Path)(target));
            return;
            case 68:
            this.fade_in1 = ((System.Windows.Shapes.Path)(target));
            return;
            case 69:
            this.fade_in1_1 = ((System.Windows.Shapes.Path)(target));
            return;
            case 70:
            this.fade_in2 = ((System.Windows.Shapes.Path)(target));
            return;
            case 71:
            this.fade_in2_1 = ((System.Windows.Shapes.Path)(target));
            return;
            // Ids 72 to 77 are the lightning canvas and its five paths, the two star paths last.
            case 72:
            this.lightning = ((System.Windows.Controls.Canvas)(target));
            return;
            case 73:
            this.lightning_text = ((System.Windows.Shapes.Path)(target));
            return;
            case 74:
            this.lightning_1 = ((System.Windows.Shapes.Path)(target));
            return;
            case 75:
            this.lightning_2 = ((System.Windows.Shapes.Path)(target));
            return;
            case 76:
            this.lightning_1_star = ((System.Windows.Shapes.Path)(target));
            return;
            case 77:
            this.lightning_2_star = ((System.Windows.Shapes.Path)(target));
            return;
            case 78:
            this.meteor = ((System.Windows.Controls.Canvas)(target));
            return;
            case 79:
            this.meteor_text = ((System.Windows.Shapes.Path)(target));
            return;
            case 80:
            this.meteor1 = ((System.Windows.Shapes.Path)(target));
            return;
            case 81:
            this.meteor2 = ((System.Windows.Shapes.Path)(target));
            return;
            case 82:
            this.meteor_R = ((System.Windows.Controls.Canvas)(target));
            return;
            case 83:
            this.meteorR_text = ((System.Windows.Shapes.Path)(target));
            return;
            case 84:
            this.meteor_R1 = ((System.Windows.Shapes.Path)(target));
            return;
            case 85:
            this.meteor_R2 = ((System.Windows.Shapes.Path)(target));
            return;
            case 86:
            this.meteor_R2_1 = ((System.Windows.Shapes.Path)(target));
            return;
            case 87:
            this.marquee = ((System.Windows.Controls.Canvas)(target));
            return;
            case 88:
            this.marquee_text = ((System.Windows.Shapes.Path)(target));
            return;
            case 89:
            this.marquee1 = ((System.Windows.Shapes.Path)(target));
            return;
            case 90:
            this.marquee2 = ((System.Windows.Shapes.Path)(target));
            return;
            case 91:
            this.marquee_R = ((System.Windows.Controls.Canvas)(target));
            return;
            case 92:
            this.marqueeR_text = ((System.Windows.Shapes.Path)(target));
            return;
            case 93:
            this.marquee_R1 = ((System.Windows.Shapes.Path)(target));
            return;
            case 94:
            this.marquee_R2 = ((System.Windows.Shapes.Path)(target));
            return;
            // Ids 95 to 98 are the canvas and three paths that the Style branch of SetStyleEffect
            // writes to.
            case 95:
            this.path_for_Andy = ((System.Windows.Controls.Canvas)(target));
            return;
            case 96:
            this.path_for_Andy_text = ((System.Windows.Shapes.Path)(target));
            return;
            case 97:
            this.path1 = ((System.Windows.Shapes.Path)(target));
            return;
            case 98:
            this.path2 = ((System.Windows.Shapes.Path)(target));
            return;
            }
            // Reached only for an id outside 1 to 98, since every case returns; it marks the
            // content as loaded.
            this._contentLoaded = true;
        }
    }
}

#pragma warning restore 1591
