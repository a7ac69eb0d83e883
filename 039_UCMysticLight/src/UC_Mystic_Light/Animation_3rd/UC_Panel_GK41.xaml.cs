using System;
using System.CodeDom.Compiler;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;

namespace UC_Mystic_Light.Animation_3rd;

public partial class UC_Panel_GK41 : UserControl, IComponentConnector
{
	private Style StyleResource;

	private Storyboard[] Array_Storyboard = new Storyboard[1];

	private bool bCustSel;

	private int SleepTime = 10;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Grid LayoutRoot;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path LED_Key;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Grid Animation1;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path ColorCycle;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path Wave_right_R;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path Wave_left_R;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path Wave_down_R;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path Wave_up_R;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path Wave_right;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path Wave_left;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path Wave_up;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path Wave_down;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Canvas Reactive;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path m;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path s;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path i;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Canvas Reactive_area;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path m2;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path s2;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path i2;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Canvas Reactive_R;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path m1;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path s1;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path i1;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Canvas Reactive_R_area;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path m3;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path s3;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path i3;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Canvas Horizon_outward;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path Path7;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path Path9;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path Path12;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Canvas Horizon_inward;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path Path1;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path Path2;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path Path3;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Canvas Horizon_outward_R;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path Path4;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path Path5;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path Path6;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Canvas Horizon_inward_R;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path Path8;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path Path10;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path Path11;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Canvas Ripple_outward;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path Ripple_m;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path Ripple_s;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path Ripple_i;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Canvas Ripple_inward;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path Ripple_m1;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path Ripple_s1;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path Ripple_i1;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Canvas Ripple_outward_R;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path Ripple_m2;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path Ripple_s2;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path Ripple_i2;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Canvas Ripple_inward_R;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path Ripple_m3;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path Ripple_s3;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path Ripple_i3;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path Spiral_Counterclockwise;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path Spiral_Clockwise;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path Rainbow_Counterclockwise;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path Rainbow_Clockwise;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path Overlap_Spiral_Clockwise;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Canvas Overlap_Ripple_outward;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path Ripple_m4;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path Ripple_s4;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path Ripple_i4;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Grid Animation3;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Canvas RadarSwirl_RGB_cl_part1;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path c1;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path c2;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path c3;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path c4;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path c5;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path c6;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path c7;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path c8;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path c9;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path c10;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Canvas RadarSwirl_RGB_cl_part2;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path c1_1;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path c2_2;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path c3_3;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path c4_4;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path c5_5;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path c6_6;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path c7_7;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path c8_8;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path c9_9;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Canvas RadarSwirl_RGB_count_part1;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path c11;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path c12;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path c13;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path c14;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path c15;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path c16;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path c17;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path c18;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path c19;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path c20;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Canvas RadarSwirl_RGB_count_part2;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path c1_2;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path c2_1;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path c3_1;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path c4_1;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path c5_1;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path c6_1;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path c7_1;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path c8_1;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path c9_1;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Canvas RadarSwirl_single_cl_part1;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path c21;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path c22;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path c23;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path c24;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path c25;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path c26;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path c27;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path c28;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path c29;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path c30;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Canvas RadarSwirl_single_cl_part2;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path c1_3;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path c2_3;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path c3_2;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path c4_2;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path c5_2;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path c6_2;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path c7_2;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path c8_2;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path c9_2;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Canvas RadarSwirl_single_count_part1;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path c31;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path c32;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path c33;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path c34;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path c35;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path c36;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path c37;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path c38;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path c39;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path c40;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Canvas RadarSwirl_single_count_part2;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path c1_4;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path c2_4;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path c3_4;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path c4_3;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path c5_3;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path c6_3;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path c7_3;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path c8_3;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path c9_3;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path Radar_RGB_0;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path Radar_RGB_1;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path Radar_RGB_2;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path Radar_single_0;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path Radar_single_1;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path Radar_single_2;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Image bg;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Grid Animation2;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path key_m;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path key_s;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path key_i;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal TextBlock textBlock;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Grid Animation4;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path enter_key;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path b_key;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal TextBlock PressAnyKey;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal StackPanel Animation5;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Grid LayoutRoot_US;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Image bg_us;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_Escape;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_F1;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_F2;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_F3;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_F4;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_F5;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_F6;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_F7;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_F8;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_F9;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_F10;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_F11;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_F12;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_PrintScreen;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_ScrollLock;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_PauseBreak;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_GraveAccentAndTilde;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_1;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_2;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_3;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_4;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_5;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_6;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_7;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_8;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_9;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_0;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_MinusAndUnderscore;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_EqualsAndPlus;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_Backspace;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_Insert;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_Home;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_PageUp;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_Delete;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_End;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_PageDown;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_UpArrow;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_LeftArrow;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_DownArrow;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_RightArrow;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_Q;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_W;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_E;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_R;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_T;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_Y;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_U;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_I;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_O;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_P;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_BracketLeft;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_BracketRight;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_A;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_S;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_D;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_F;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_G;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_H;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_J;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_K;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_L;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_SemicolonAndColon;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_ApostropheAndDoubleQuote;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_Z;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_X;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_C;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_V;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_B;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_N;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_M;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_CommaAndLessThan;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_PeriodAndBiggerThan;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_SlashAndQuestionMark;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_RightCtrl;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_RightGui;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_RightAlt;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_LeftAlt;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_LeftGui;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_LeftCtrl;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_TildeHashtag;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_RightShift;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_LeftShift;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_CapsLock;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_Tab;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_Space;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_NumLock;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_KeypadSlash;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_KeypadAsterisk;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_Keypad7;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_Keypad8;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_Keypad9;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_Keypad4;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_Keypad5;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_Keypad6;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_Keypad1;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_Keypad2;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_Keypad3;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_Keypad0;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_KeypadComma;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_KeypadMinus;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_KeypadPlus;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_KeypadEnter;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_MM;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_Enter;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_Backslash;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Grid LayoutRoot_EU;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Image bg_eu;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_EU_Escape;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_EU_F1;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_EU_F2;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_EU_F3;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_EU_F4;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_EU_F5;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_EU_F6;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_EU_F7;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_EU_F8;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_EU_F9;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_EU_F10;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_EU_F11;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_EU_F12;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_EU_PrintScreen;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_EU_ScrollLock;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_EU_PauseBreak;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_EU_Insert;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_EU_Home;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_EU_PageUp;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_EU_Delete;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_EU_End;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_EU_PageDown;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_EU_UpArrow;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_EU_LeftArrow;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_EU_DownArrow;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_EU_RightArrow;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_EU_NumLock;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_EU_KeypadSlash;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_EU_KeypadAsterisk;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_EU_KeypadMinus;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_EU_Keypad7;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_EU_Keypad8;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_EU_Keypad9;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_EU_KeypadPlus;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_EU_Keypad4;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_EU_Keypad5;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_EU_Keypad6;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_EU_Keypad1;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_EU_Keypad2;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_EU_Keypad3;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_EU_KeypadEnter;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_EU_Keypad0;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_EU_KeypadComma;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_EU_GraveAccentAndTilde;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_EU_1;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_EU_2;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_EU_3;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_EU_4;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_EU_5;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_EU_6;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_EU_7;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_EU_8;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_EU_9;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_EU_0;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_EU_MinusAndUnderscore;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_EU_EqualsAndPlus;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_EU_Backspace;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_EU_Tab;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_EU_Q;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_EU_W;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_EU_E;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_EU_R;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_EU_T;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_EU_Y;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_EU_U;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_EU_I;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_EU_O;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_EU_P;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_EU_BracketLeft;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_EU_BracketRight;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_EU_Enter;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_EU_CapsLock;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_EU_A;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_EU_S;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_EU_D;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_EU_F;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_EU_G;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_EU_H;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_EU_J;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_EU_K;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_EU_L;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_EU_SemicolonAndColon;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_EU_ApostropheAndDoubleQuote;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_EU_TildeHashtag;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_EU_LeftShift;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_EU_Backslash;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_EU_Z;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_EU_X;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_EU_C;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_EU_V;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_EU_B;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_EU_N;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_EU_M;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_EU_CommaAndLessThan;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_EU_PeriodAndBiggerThan;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_EU_SlashAndQuestionMark;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_EU_RightShift;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_EU_LeftCtrl;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_EU_LeftGui;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_EU_LeftAlt;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_EU_Space;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_EU_RightAlt;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_EU_MM;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_EU_RightGui;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Path RadioButton_EU_RightCtrl;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	internal Grid LayoutRoot_JP;

	[GeneratedCode("PresentationBuildTasks", "17.0.0.0")]
	private bool _contentLoaded;

	public UC_Panel_GK41(string product)
	{
		InitializeComponent();
		if (product.ToUpper().IndexOf("DAWN") > -1)
		{
			bg.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_KeyBoard/GK41 DAWN US.png"));
			bg_us.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_KeyBoard/GK41 DAWN US.png"));
			bg_eu.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_KeyBoard/GK41 DAWN UK.png"));
		}
		else
		{
			bg.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_KeyBoard/GK41 DUSK US.png"));
			bg_us.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_KeyBoard/GK41 DUSK US.png"));
			bg_eu.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_KeyBoard/GK41 DUSK UK.png"));
		}
	}
}
