namespace UC_Mystic_Light.Animation_3rd
{
	using System.Diagnostics.CodeAnalysis;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Ink;
	using System.Windows.Media.Animation;
	using System.Windows.Shapes;
	using Point = System.Windows.Point;
	
	
	/// <summary>
	/// UC_Panel_GK50ELITE
	/// </summary>
	public partial class UC_Panel_GK50ELITE : System.Windows.Controls.UserControl, System.Windows.Markup.IComponentConnector
	{
		/// <summary>
		/// Style held by the control for its own use. Null until something assigns it, so any
		/// reader has to handle null.
		/// </summary>
		private Style StyleResource;
		
		/// <summary>
		/// Per-instance selection flag. It starts false and belongs to this panel alone, not to any
		/// shared state.
		/// </summary>
		private bool bCustSel;

		/// <summary>
		/// The fields below are bound to named elements in the XAML by IComponentConnector. Each
		/// field name must match an x:Name in the markup, or the field stays null. They are null
		/// until the component has been connected, so code that runs earlier must not touch them.
		/// </summary>
		internal Grid LayoutRoot;
		/// <summary>
		/// Key outline shape that sits beside the preview grids within LayoutRoot.
		/// </summary>
		internal System.Windows.Shapes.Path LED_Key;
		/// <summary>
		/// First preview group. Its paths and canvases hold the wave, reactive, horizon, ripple,
		/// spiral and rainbow drawings. Every effect keeps its own elements, so changing one
		/// drawing leaves the others alone.
		/// </summary>
		internal Grid Animation1;
		internal System.Windows.Shapes.Path ColorCycle;
		/// <summary>
		/// The _R variants are separate elements from the plain wave paths. A change to one
		/// direction has to be repeated on its twin to keep the pair consistent.
		/// </summary>
		internal System.Windows.Shapes.Path Wave_right_R;
		internal System.Windows.Shapes.Path Wave_left_R;
		internal System.Windows.Shapes.Path Wave_down_R;
		internal System.Windows.Shapes.Path Wave_up_R;
		internal System.Windows.Shapes.Path Wave_right;
		internal System.Windows.Shapes.Path Wave_left;
		internal System.Windows.Shapes.Path Wave_up;
		internal System.Windows.Shapes.Path Wave_down;
		/// <summary>
		/// Each reactive canvas groups three paths. The fields are typed by element, so a canvas
		/// and its child paths can be shown or hidden independently.
		/// </summary>
		internal System.Windows.Controls.Canvas Reactive;
		internal System.Windows.Shapes.Path m;
		internal System.Windows.Shapes.Path s;
		internal System.Windows.Shapes.Path i;
		internal System.Windows.Controls.Canvas Reactive_area;
		internal System.Windows.Shapes.Path m2;
		internal System.Windows.Shapes.Path s2;
		internal System.Windows.Shapes.Path i2;
		internal System.Windows.Controls.Canvas Reactive_R;
		internal System.Windows.Shapes.Path m1;
		internal System.Windows.Shapes.Path s1;
		internal System.Windows.Shapes.Path i1;
		internal System.Windows.Controls.Canvas Reactive_R_area;
		internal System.Windows.Shapes.Path m3;
		internal System.Windows.Shapes.Path s3;
		internal System.Windows.Shapes.Path i3;
		/// <summary>
		/// The four horizon canvases each own three numbered paths. The numbers are not in canvas
		/// order, so look up the owning canvas in the XAML rather than guessing from the digit.
		/// </summary>
		internal System.Windows.Controls.Canvas Horizon_outward;
		internal System.Windows.Shapes.Path Path7;
		internal System.Windows.Shapes.Path Path9;
		internal System.Windows.Shapes.Path Path12;
		internal System.Windows.Controls.Canvas Horizon_inward;
		internal System.Windows.Shapes.Path Path1;
		internal System.Windows.Shapes.Path Path2;
		internal System.Windows.Shapes.Path Path3;
		internal System.Windows.Controls.Canvas Horizon_outward_R;
		internal System.Windows.Shapes.Path Path4;
		internal System.Windows.Shapes.Path Path5;
		internal System.Windows.Shapes.Path Path6;
		internal System.Windows.Controls.Canvas Horizon_inward_R;
		internal System.Windows.Shapes.Path Path8;
		internal System.Windows.Shapes.Path Path10;
		internal System.Windows.Shapes.Path Path11;
		/// <summary>
		/// Ripple canvases follow the same three-path pattern. The numeric suffix tells apart the
		/// copies that live under each canvas.
		/// </summary>
		internal System.Windows.Controls.Canvas Ripple_outward;
		internal System.Windows.Shapes.Path Ripple_m;
		internal System.Windows.Shapes.Path Ripple_s;
		internal System.Windows.Shapes.Path Ripple_i;
		internal System.Windows.Controls.Canvas Ripple_inward;
		internal System.Windows.Shapes.Path Ripple_m1;
		internal System.Windows.Shapes.Path Ripple_s1;
		internal System.Windows.Shapes.Path Ripple_i1;
		internal System.Windows.Controls.Canvas Ripple_outward_R;
		internal System.Windows.Shapes.Path Ripple_m2;
		internal System.Windows.Shapes.Path Ripple_s2;
		internal System.Windows.Shapes.Path Ripple_i2;
		internal System.Windows.Controls.Canvas Ripple_inward_R;
		internal System.Windows.Shapes.Path Ripple_m3;
		internal System.Windows.Shapes.Path Ripple_s3;
		internal System.Windows.Shapes.Path Ripple_i3;
		internal System.Windows.Shapes.Path Spiral_Counterclockwise;
		internal System.Windows.Shapes.Path Spiral_Clockwise;
		internal System.Windows.Shapes.Path Rainbow_Counterclockwise;
		internal System.Windows.Shapes.Path Rainbow_Clockwise;
		internal System.Windows.Shapes.Path Overlap_Spiral_Clockwise;
		/// <summary>
		/// Overlap ripple reuses the ripple path pattern with its own suffix, so it does not share
		/// elements with the plain ripple canvases.
		/// </summary>
		internal System.Windows.Controls.Canvas Overlap_Ripple_outward;
		internal System.Windows.Shapes.Path Ripple_m4;
		internal System.Windows.Shapes.Path Ripple_s4;
		internal System.Windows.Shapes.Path Ripple_i4;
		/// <summary>
		/// Radar group. Each swirl direction is split across two canvases. Part1 holds ten paths
		/// and part2 holds nine, and both parts belong to the same sweep.
		/// </summary>
		internal Grid Animation3;
		/// <summary>
		/// Clockwise RGB swirl, first half. Its paths are distinct from the counterclockwise and
		/// single-colour halves below.
		/// </summary>
		internal System.Windows.Controls.Canvas RadarSwirl_RGB_cl_part1;
		internal System.Windows.Shapes.Path c1;
		internal System.Windows.Shapes.Path c2;
		internal System.Windows.Shapes.Path c3;
		internal System.Windows.Shapes.Path c4;
		internal System.Windows.Shapes.Path c5;
		internal System.Windows.Shapes.Path c6;
		internal System.Windows.Shapes.Path c7;
		internal System.Windows.Shapes.Path c8;
		internal System.Windows.Shapes.Path c9;
		internal System.Windows.Shapes.Path c10;
		internal System.Windows.Controls.Canvas RadarSwirl_RGB_cl_part2;
		internal System.Windows.Shapes.Path c1_1;
		internal System.Windows.Shapes.Path c2_2;
		internal System.Windows.Shapes.Path c3_3;
		internal System.Windows.Shapes.Path c4_4;
		internal System.Windows.Shapes.Path c5_5;
		internal System.Windows.Shapes.Path c6_6;
		internal System.Windows.Shapes.Path c7_7;
		internal System.Windows.Shapes.Path c8_8;
		internal System.Windows.Shapes.Path c9_9;
		/// <summary>
		/// Counterclockwise RGB swirl, first half.
		/// </summary>
		internal System.Windows.Controls.Canvas RadarSwirl_RGB_count_part1;
		internal System.Windows.Shapes.Path c11;
		internal System.Windows.Shapes.Path c12;
		internal System.Windows.Shapes.Path c13;
		internal System.Windows.Shapes.Path c14;
		internal System.Windows.Shapes.Path c15;
		internal System.Windows.Shapes.Path c16;
		internal System.Windows.Shapes.Path c17;
		internal System.Windows.Shapes.Path c18;
		internal System.Windows.Shapes.Path c19;
		internal System.Windows.Shapes.Path c20;
		internal System.Windows.Controls.Canvas RadarSwirl_RGB_count_part2;
		internal System.Windows.Shapes.Path c1_2;
		internal System.Windows.Shapes.Path c2_1;
		internal System.Windows.Shapes.Path c3_1;
		internal System.Windows.Shapes.Path c4_1;
		internal System.Windows.Shapes.Path c5_1;
		internal System.Windows.Shapes.Path c6_1;
		internal System.Windows.Shapes.Path c7_1;
		internal System.Windows.Shapes.Path c8_1;
		internal System.Windows.Shapes.Path c9_1;
		/// <summary>
		/// Single-colour swirls mirror the RGB ones element for element, so they can be edited side
		/// by side.
		/// </summary>
		internal System.Windows.Controls.Canvas RadarSwirl_single_cl_part1;
		internal System.Windows.Shapes.Path c21;
		internal System.Windows.Shapes.Path c22;
		internal System.Windows.Shapes.Path c23;
		internal System.Windows.Shapes.Path c24;
		internal System.Windows.Shapes.Path c25;
		internal System.Windows.Shapes.Path c26;
		internal System.Windows.Shapes.Path c27;
		internal System.Windows.Shapes.Path c28;
		internal System.Windows.Shapes.Path c29;
		internal System.Windows.Shapes.Path c30;
		internal System.Windows.Controls.Canvas RadarSwirl_single_cl_part2;
		internal System.Windows.Shapes.Path c1_3;
		internal System.Windows.Shapes.Path c2_3;
		internal System.Windows.Shapes.Path c3_2;
		internal System.Windows.Shapes.Path c4_2;
		internal System.Windows.Shapes.Path c5_2;
		internal System.Windows.Shapes.Path c6_2;
		internal System.Windows.Shapes.Path c7_2;
		internal System.Windows.Shapes.Path c8_2;
		internal System.Windows.Shapes.Path c9_2;
		internal System.Windows.Controls.Canvas RadarSwirl_single_count_part1;
		internal System.Windows.Shapes.Path c31;
		internal System.Windows.Shapes.Path c32;
		internal System.Windows.Shapes.Path c33;
		internal System.Windows.Shapes.Path c34;
		internal System.Windows.Shapes.Path c35;
		internal System.Windows.Shapes.Path c36;
		internal System.Windows.Shapes.Path c37;
		internal System.Windows.Shapes.Path c38;
		internal System.Windows.Shapes.Path c39;
		internal System.Windows.Shapes.Path c40;
		internal System.Windows.Controls.Canvas RadarSwirl_single_count_part2;
		internal System.Windows.Shapes.Path c1_4;
		internal System.Windows.Shapes.Path c2_4;
		internal System.Windows.Shapes.Path c3_4;
		internal System.Windows.Shapes.Path c4_3;
		internal System.Windows.Shapes.Path c5_3;
		internal System.Windows.Shapes.Path c6_3;
		internal System.Windows.Shapes.Path c7_3;
		internal System.Windows.Shapes.Path c8_3;
		internal System.Windows.Shapes.Path c9_3;
		/// <summary>
		/// Static radar frames. There are three per colour mode.
		/// </summary>
		internal System.Windows.Shapes.Path Radar_RGB_0;
		internal System.Windows.Shapes.Path Radar_RGB_1;
		internal System.Windows.Shapes.Path Radar_RGB_2;
		internal System.Windows.Shapes.Path Radar_single_0;
		internal System.Windows.Shapes.Path Radar_single_1;
		internal System.Windows.Shapes.Path Radar_single_2;
		/// <summary>
		/// Preview group for the key highlight drawings and their caption text.
		/// </summary>
		internal Grid Animation2;
		internal System.Windows.Shapes.Path key_m;
		internal System.Windows.Shapes.Path key_s;
		internal System.Windows.Shapes.Path key_i;
		internal System.Windows.Controls.TextBlock textBlock;
		/// <summary>
		/// Preview that pairs specific key shapes with the press-any-key prompt text.
		/// </summary>
		internal Grid Animation4;
		internal System.Windows.Shapes.Path enter_key;
		internal System.Windows.Shapes.Path b_key;
		internal System.Windows.Controls.TextBlock PressAnyKey;
		/// <summary>
		/// Container that holds the selectable key layouts.
		/// </summary>
		internal System.Windows.Controls.StackPanel Animation5;
		/// <summary>
		/// US layout. Each key is a Path rather than a real RadioButton, despite the names.
		/// Selection behaviour therefore has to be attached to these shapes and is not inherited
		/// from a control type.
		/// </summary>
		internal Grid LayoutRoot_US;
		internal System.Windows.Shapes.Path RadioButton_Escape;
		internal System.Windows.Shapes.Path RadioButton_F1;
		internal System.Windows.Shapes.Path RadioButton_F2;
		internal System.Windows.Shapes.Path RadioButton_F3;
		internal System.Windows.Shapes.Path RadioButton_F4;
		internal System.Windows.Shapes.Path RadioButton_F5;
		internal System.Windows.Shapes.Path RadioButton_F6;
		internal System.Windows.Shapes.Path RadioButton_F7;
		internal System.Windows.Shapes.Path RadioButton_F8;
		internal System.Windows.Shapes.Path RadioButton_F9;
		internal System.Windows.Shapes.Path RadioButton_F10;
		internal System.Windows.Shapes.Path RadioButton_F11;
		internal System.Windows.Shapes.Path RadioButton_F12;
		internal System.Windows.Shapes.Path RadioButton_PrintScreen;
		internal System.Windows.Shapes.Path RadioButton_ScrollLock;
		internal System.Windows.Shapes.Path RadioButton_PauseBreak;
		internal System.Windows.Shapes.Path RadioButton_Insert;
		internal System.Windows.Shapes.Path RadioButton_Home;
		internal System.Windows.Shapes.Path RadioButton_PageUp;
		internal System.Windows.Shapes.Path RadioButton_Delete;
		internal System.Windows.Shapes.Path RadioButton_End;
		internal System.Windows.Shapes.Path RadioButton_PageDown;
		internal System.Windows.Shapes.Path RadioButton_UpArrow;
		internal System.Windows.Shapes.Path RadioButton_LeftArrow;
		internal System.Windows.Shapes.Path RadioButton_DownArrow;
		internal System.Windows.Shapes.Path RadioButton_RightArrow;
		internal System.Windows.Shapes.Path RadioButton_NumLock;
		internal System.Windows.Shapes.Path RadioButton_KeypadSlash;
		internal System.Windows.Shapes.Path RadioButton_KeypadAsterisk;
		internal System.Windows.Shapes.Path RadioButton_KeypadMinus;
		internal System.Windows.Shapes.Path RadioButton_Keypad7;
		internal System.Windows.Shapes.Path RadioButton_Keypad8;
		internal System.Windows.Shapes.Path RadioButton_Keypad9;
		internal System.Windows.Shapes.Path RadioButton_KeypadPlus;
		internal System.Windows.Shapes.Path RadioButton_Keypad4;
		internal System.Windows.Shapes.Path RadioButton_Keypad5;
		internal System.Windows.Shapes.Path RadioButton_Keypad6;
		internal System.Windows.Shapes.Path RadioButton_Keypad1;
		internal System.Windows.Shapes.Path RadioButton_Keypad2;
		internal System.Windows.Shapes.Path RadioButton_Keypad3;
		internal System.Windows.Shapes.Path RadioButton_Keypad0;
		internal System.Windows.Shapes.Path RadioButton_KeypadComma;
		internal System.Windows.Shapes.Path RadioButton_KeypadEnter;
		internal System.Windows.Shapes.Path RadioButton_GraveAccentAndTilde;
		internal System.Windows.Shapes.Path RadioButton_1;
		internal System.Windows.Shapes.Path RadioButton_2;
		internal System.Windows.Shapes.Path RadioButton_3;
		internal System.Windows.Shapes.Path RadioButton_4;
		internal System.Windows.Shapes.Path RadioButton_5;
		internal System.Windows.Shapes.Path RadioButton_6;
		internal System.Windows.Shapes.Path RadioButton_7;
		internal System.Windows.Shapes.Path RadioButton_8;
		internal System.Windows.Shapes.Path RadioButton_9;
		internal System.Windows.Shapes.Path RadioButton_0;
		internal System.Windows.Shapes.Path RadioButton_MinusAndUnderscore;
		internal System.Windows.Shapes.Path RadioButton_EqualsAndPlus;
		internal System.Windows.Shapes.Path RadioButton_Backspace;
		internal System.Windows.Shapes.Path RadioButton_Tab;
		internal System.Windows.Shapes.Path RadioButton_Q;
		internal System.Windows.Shapes.Path RadioButton_W;
		internal System.Windows.Shapes.Path RadioButton_E;
		internal System.Windows.Shapes.Path RadioButton_R;
		internal System.Windows.Shapes.Path RadioButton_T;
		internal System.Windows.Shapes.Path RadioButton_Y;
		internal System.Windows.Shapes.Path RadioButton_U;
		internal System.Windows.Shapes.Path RadioButton_I;
		internal System.Windows.Shapes.Path RadioButton_O;
		internal System.Windows.Shapes.Path RadioButton_P;
		internal System.Windows.Shapes.Path RadioButton_BracketLeft;
		internal System.Windows.Shapes.Path RadioButton_BracketRight;
		/// <summary>
		/// Backslash is declared only for the US grid. The EU and JP grids have no field with this
		/// name.
		/// </summary>
		internal System.Windows.Shapes.Path RadioButton_Backslash;
		internal System.Windows.Shapes.Path RadioButton_CapsLock;
		internal System.Windows.Shapes.Path RadioButton_A;
		internal System.Windows.Shapes.Path RadioButton_S;
		internal System.Windows.Shapes.Path RadioButton_D;
		internal System.Windows.Shapes.Path RadioButton_F;
		internal System.Windows.Shapes.Path RadioButton_G;
		internal System.Windows.Shapes.Path RadioButton_H;
		internal System.Windows.Shapes.Path RadioButton_J;
		internal System.Windows.Shapes.Path RadioButton_K;
		internal System.Windows.Shapes.Path RadioButton_L;
		internal System.Windows.Shapes.Path RadioButton_SemicolonAndColon;
		internal System.Windows.Shapes.Path RadioButton_ApostropheAndDoubleQuote;
		internal System.Windows.Shapes.Path RadioButton_Enter;
		internal System.Windows.Shapes.Path RadioButton_LeftShift;
		internal System.Windows.Shapes.Path RadioButton_Z;
		internal System.Windows.Shapes.Path RadioButton_X;
		internal System.Windows.Shapes.Path RadioButton_C;
		internal System.Windows.Shapes.Path RadioButton_V;
		internal System.Windows.Shapes.Path RadioButton_B;
		internal System.Windows.Shapes.Path RadioButton_N;
		internal System.Windows.Shapes.Path RadioButton_M;
		internal System.Windows.Shapes.Path RadioButton_CommaAndLessThan;
		internal System.Windows.Shapes.Path RadioButton_PeriodAndBiggerThan;
		internal System.Windows.Shapes.Path RadioButton_SlashAndQuestionMark;
		internal System.Windows.Shapes.Path RadioButton_RightShift;
		internal System.Windows.Shapes.Path RadioButton_LeftCtrl;
		internal System.Windows.Shapes.Path RadioButton_LeftGui;
		internal System.Windows.Shapes.Path RadioButton_LeftAlt;
		internal System.Windows.Shapes.Path RadioButton_Space;
		internal System.Windows.Shapes.Path RadioButton_RightAlt;
		/// <summary>
		/// RightGui appears in the US and EU layouts. The JP grid has no RightGui field.
		/// </summary>
		internal System.Windows.Shapes.Path RadioButton_RightGui;
		internal System.Windows.Shapes.Path RadioButton_dragon;
		internal System.Windows.Shapes.Path RadioButton_RightCtrl;
		/// <summary>
		/// EU layout. It keeps a full parallel set of key shapes, so a change to one layout's keys
		/// does not carry over to the others.
		/// </summary>
		internal Grid LayoutRoot_EU;
		/// <summary>
		/// Field order here has no runtime effect. Binding is by name, not by position.
		/// </summary>
		internal System.Windows.Shapes.Path RadioButton_EU_F1;
		internal System.Windows.Shapes.Path RadioButton_EU_Escape;
		internal System.Windows.Shapes.Path RadioButton_EU_F2;
		internal System.Windows.Shapes.Path RadioButton_EU_F3;
		internal System.Windows.Shapes.Path RadioButton_EU_F4;
		internal System.Windows.Shapes.Path RadioButton_EU_F5;
		internal System.Windows.Shapes.Path RadioButton_EU_F6;
		internal System.Windows.Shapes.Path RadioButton_EU_F7;
		internal System.Windows.Shapes.Path RadioButton_EU_F8;
		internal System.Windows.Shapes.Path RadioButton_EU_F9;
		internal System.Windows.Shapes.Path RadioButton_EU_F10;
		internal System.Windows.Shapes.Path RadioButton_EU_F11;
		internal System.Windows.Shapes.Path RadioButton_EU_F12;
		internal System.Windows.Shapes.Path RadioButton_EU_PrintScreen;
		internal System.Windows.Shapes.Path RadioButton_EU_ScrollLock;
		internal System.Windows.Shapes.Path RadioButton_EU_PauseBreak;
		internal System.Windows.Shapes.Path RadioButton_EU_Insert;
		internal System.Windows.Shapes.Path RadioButton_EU_Home;
		internal System.Windows.Shapes.Path RadioButton_EU_PageUp;
		internal System.Windows.Shapes.Path RadioButton_EU_Delete;
		internal System.Windows.Shapes.Path RadioButton_EU_End;
		internal System.Windows.Shapes.Path RadioButton_EU_PageDown;
		internal System.Windows.Shapes.Path RadioButton_EU_UpArrow;
		internal System.Windows.Shapes.Path RadioButton_EU_LeftArrow;
		internal System.Windows.Shapes.Path RadioButton_EU_DownArrow;
		internal System.Windows.Shapes.Path RadioButton_EU_RightArrow;
		internal System.Windows.Shapes.Path RadioButton_EU_NumLock;
		internal System.Windows.Shapes.Path RadioButton_EU_KeypadSlash;
		internal System.Windows.Shapes.Path RadioButton_EU_KeypadAsterisk;
		internal System.Windows.Shapes.Path RadioButton_EU_KeypadMinus;
		internal System.Windows.Shapes.Path RadioButton_EU_Keypad7;
		internal System.Windows.Shapes.Path RadioButton_EU_Keypad8;
		internal System.Windows.Shapes.Path RadioButton_EU_Keypad9;
		internal System.Windows.Shapes.Path RadioButton_EU_KeypadPlus;
		internal System.Windows.Shapes.Path RadioButton_EU_Keypad4;
		internal System.Windows.Shapes.Path RadioButton_EU_Keypad5;
		internal System.Windows.Shapes.Path RadioButton_EU_Keypad6;
		internal System.Windows.Shapes.Path RadioButton_EU_Keypad1;
		internal System.Windows.Shapes.Path RadioButton_EU_Keypad2;
		internal System.Windows.Shapes.Path RadioButton_EU_Keypad3;
		internal System.Windows.Shapes.Path RadioButton_EU_Keypad0;
		internal System.Windows.Shapes.Path RadioButton_EU_KeypadComma;
		internal System.Windows.Shapes.Path RadioButton_EU_KeypadEnter;
		internal System.Windows.Shapes.Path RadioButton_EU_GraveAccentAndTilde;
		internal System.Windows.Shapes.Path RadioButton_EU_1;
		internal System.Windows.Shapes.Path RadioButton_EU_2;
		internal System.Windows.Shapes.Path RadioButton_EU_3;
		internal System.Windows.Shapes.Path RadioButton_EU_4;
		internal System.Windows.Shapes.Path RadioButton_EU_5;
		internal System.Windows.Shapes.Path RadioButton_EU_6;
		internal System.Windows.Shapes.Path RadioButton_EU_7;
		internal System.Windows.Shapes.Path RadioButton_EU_8;
		internal System.Windows.Shapes.Path RadioButton_EU_9;
		internal System.Windows.Shapes.Path RadioButton_EU_0;
		internal System.Windows.Shapes.Path RadioButton_EU_MinusAndUnderscore;
		internal System.Windows.Shapes.Path RadioButton_EU_EqualsAndPlus;
		internal System.Windows.Shapes.Path RadioButton_EU_Backspace;
		internal System.Windows.Shapes.Path RadioButton_EU_Tab;
		internal System.Windows.Shapes.Path RadioButton_EU_Q;
		internal System.Windows.Shapes.Path RadioButton_EU_W;
		internal System.Windows.Shapes.Path RadioButton_EU_E;
		internal System.Windows.Shapes.Path RadioButton_EU_R;
		internal System.Windows.Shapes.Path RadioButton_EU_T;
		internal System.Windows.Shapes.Path RadioButton_EU_Y;
		internal System.Windows.Shapes.Path RadioButton_EU_U;
		internal System.Windows.Shapes.Path RadioButton_EU_I;
		internal System.Windows.Shapes.Path RadioButton_EU_O;
		internal System.Windows.Shapes.Path RadioButton_EU_P;
		internal System.Windows.Shapes.Path RadioButton_EU_BracketLeft;
		internal System.Windows.Shapes.Path RadioButton_EU_BracketRight;
		internal System.Windows.Shapes.Path RadioButton_EU_CapsLock;
		internal System.Windows.Shapes.Path RadioButton_EU_A;
		internal System.Windows.Shapes.Path RadioButton_EU_S;
		internal System.Windows.Shapes.Path RadioButton_EU_D;
		internal System.Windows.Shapes.Path RadioButton_EU_F;
		internal System.Windows.Shapes.Path RadioButton_EU_G;
		internal System.Windows.Shapes.Path RadioButton_EU_H;
		internal System.Windows.Shapes.Path RadioButton_EU_J;
		internal System.Windows.Shapes.Path RadioButton_EU_K;
		internal System.Windows.Shapes.Path RadioButton_EU_L;
		internal System.Windows.Shapes.Path RadioButton_EU_SemicolonAndColon;
		internal System.Windows.Shapes.Path RadioButton_EU_ApostropheAndDoubleQuote;
		internal System.Windows.Shapes.Path RadioButton_EU_Enter;
		internal System.Windows.Shapes.Path RadioButton_EU_LeftShift;
		internal System.Windows.Shapes.Path RadioButton_EU_Z;
		internal System.Windows.Shapes.Path RadioButton_EU_X;
		internal System.Windows.Shapes.Path RadioButton_EU_C;
		internal System.Windows.Shapes.Path RadioButton_EU_V;
		internal System.Windows.Shapes.Path RadioButton_EU_B;
		internal System.Windows.Shapes.Path RadioButton_EU_N;
		internal System.Windows.Shapes.Path RadioButton_EU_M;
		internal System.Windows.Shapes.Path RadioButton_EU_CommaAndLessThan;
		internal System.Windows.Shapes.Path RadioButton_EU_PeriodAndBiggerThan;
		internal System.Windows.Shapes.Path RadioButton_EU_SlashAndQuestionMark;
		internal System.Windows.Shapes.Path RadioButton_EU_RightShift;
		internal System.Windows.Shapes.Path RadioButton_EU_LeftCtrl;
		internal System.Windows.Shapes.Path RadioButton_EU_LeftGui;
		internal System.Windows.Shapes.Path RadioButton_EU_LeftAlt;
		internal System.Windows.Shapes.Path RadioButton_EU_Space;
		internal System.Windows.Shapes.Path RadioButton_EU_RightAlt;
		internal System.Windows.Shapes.Path RadioButton_EU_RightGui;
		internal System.Windows.Shapes.Path RadioButton_EU_dragon;
		internal System.Windows.Shapes.Path RadioButton_EU_RightCtrl;
		/// <summary>
		/// Extra keys that exist only in the EU grid. Anything that walks keys per layout must
		/// allow for these two.
		/// </summary>
		internal System.Windows.Shapes.Path RadioButton_EU_Code42;
		internal System.Windows.Shapes.Path RadioButton_EU_Code45;
		/// <summary>
		/// JP layout. It has its own set of key shapes.
		/// </summary>
		internal Grid LayoutRoot_JP;
		internal System.Windows.Shapes.Path RadioButton_JP_F1;
		internal System.Windows.Shapes.Path RadioButton_JP_Escape;
		internal System.Windows.Shapes.Path RadioButton_JP_F2;
		internal System.Windows.Shapes.Path RadioButton_JP_F3;
		internal System.Windows.Shapes.Path RadioButton_JP_F4;
		internal System.Windows.Shapes.Path RadioButton_JP_F5;
		internal System.Windows.Shapes.Path RadioButton_JP_F6;
		internal System.Windows.Shapes.Path RadioButton_JP_F7;
		internal System.Windows.Shapes.Path RadioButton_JP_F8;
		internal System.Windows.Shapes.Path RadioButton_JP_F9;
		internal System.Windows.Shapes.Path RadioButton_JP_F10;
		internal System.Windows.Shapes.Path RadioButton_JP_F11;
		internal System.Windows.Shapes.Path RadioButton_JP_F12;
		internal System.Windows.Shapes.Path RadioButton_JP_PrintScreen;
		internal System.Windows.Shapes.Path RadioButton_JP_ScrollLock;
		internal System.Windows.Shapes.Path RadioButton_JP_PauseBreak;
		internal System.Windows.Shapes.Path RadioButton_JP_Insert;
		internal System.Windows.Shapes.Path RadioButton_JP_Home;
		internal System.Windows.Shapes.Path RadioButton_JP_PageUp;
		internal System.Windows.Shapes.Path RadioButton_JP_Delete;
		internal System.Windows.Shapes.Path RadioButton_JP_End;
		internal System.Windows.Shapes.Path RadioButton_JP_PageDown;
		internal System.Windows.Shapes.Path RadioButton_JP_UpArrow;
		internal System.Windows.Shapes.Path RadioButton_JP_LeftArrow;
		internal System.Windows.Shapes.Path RadioButton_JP_DownArrow;
		internal System.Windows.Shapes.Path RadioButton_JP_RightArrow;
		internal System.Windows.Shapes.Path RadioButton_JP_NumLock;
		internal System.Windows.Shapes.Path RadioButton_JP_KeypadSlash;
		internal System.Windows.Shapes.Path RadioButton_JP_KeypadAsterisk;
		internal System.Windows.Shapes.Path RadioButton_JP_KeypadMinus;
		internal System.Windows.Shapes.Path RadioButton_JP_Keypad7;
		internal System.Windows.Shapes.Path RadioButton_JP_Keypad8;
		internal System.Windows.Shapes.Path RadioButton_JP_Keypad9;
		internal System.Windows.Shapes.Path RadioButton_JP_KeypadPlus;
		internal System.Windows.Shapes.Path RadioButton_JP_Keypad4;
		internal System.Windows.Shapes.Path RadioButton_JP_Keypad5;
		internal System.Windows.Shapes.Path RadioButton_JP_Keypad6;
		internal System.Windows.Shapes.Path RadioButton_JP_Keypad1;
		internal System.Windows.Shapes.Path RadioButton_JP_Keypad2;
		internal System.Windows.Shapes.Path RadioButton_JP_Keypad3;
		internal System.Windows.Shapes.Path RadioButton_JP_Keypad0;
		internal System.Windows.Shapes.Path RadioButton_JP_KeypadComma;
		internal System.Windows.Shapes.Path RadioButton_JP_KeypadEnter;
		internal System.Windows.Shapes.Path RadioButton_JP_GraveAccentAndTilde;
		internal System.Windows.Shapes.Path RadioButton_JP_1;
		internal System.Windows.Shapes.Path RadioButton_JP_2;
		internal System.Windows.Shapes.Path RadioButton_JP_3;
		internal System.Windows.Shapes.Path RadioButton_JP_4;
		internal System.Windows.Shapes.Path RadioButton_JP_5;
		internal System.Windows.Shapes.Path RadioButton_JP_6;
		internal System.Windows.Shapes.Path RadioButton_JP_7;
		internal System.Windows.Shapes.Path RadioButton_JP_8;
		internal System.Windows.Shapes.Path RadioButton_JP_9;
		internal System.Windows.Shapes.Path RadioButton_JP_0;
		internal System.Windows.Shapes.Path RadioButton_JP_MinusAndUnderscore;
		internal System.Windows.Shapes.Path RadioButton_JP_EqualsAndPlus;
		internal System.Windows.Shapes.Path RadioButton_JP_Backspace;
		internal System.Windows.Shapes.Path RadioButton_JP_Tab;
		internal System.Windows.Shapes.Path RadioButton_JP_Q;
		internal System.Windows.Shapes.Path RadioButton_JP_W;
		internal System.Windows.Shapes.Path RadioButton_JP_E;
		internal System.Windows.Shapes.Path RadioButton_JP_R;
		internal System.Windows.Shapes.Path RadioButton_JP_T;
		internal System.Windows.Shapes.Path RadioButton_JP_Y;
		internal System.Windows.Shapes.Path RadioButton_JP_U;
		internal System.Windows.Shapes.Path RadioButton_JP_I;
		internal System.Windows.Shapes.Path RadioButton_JP_O;
		internal System.Windows.Shapes.Path RadioButton_JP_P;
		internal System.Windows.Shapes.Path RadioButton_JP_BracketLeft;
		internal System.Windows.Shapes.Path RadioButton_JP_BracketRight;
		internal System.Windows.Shapes.Path RadioButton_JP_CapsLock;
		internal System.Windows.Shapes.Path RadioButton_JP_A;
		internal System.Windows.Shapes.Path RadioButton_JP_S;
		internal System.Windows.Shapes.Path RadioButton_JP_D;
		internal System.Windows.Shapes.Path RadioButton_JP_F;
		internal System.Windows.Shapes.Path RadioButton_JP_G;
		internal System.Windows.Shapes.Path RadioButton_JP_H;
		internal System.Windows.Shapes.Path RadioButton_JP_J;
		internal System.Windows.Shapes.Path RadioButton_JP_K;
		internal System.Windows.Shapes.Path RadioButton_JP_L;
		internal System.Windows.Shapes.Path RadioButton_JP_SemicolonAndColon;
		internal System.Windows.Shapes.Path RadioButton_JP_ApostropheAndDoubleQuote;
		internal System.Windows.Shapes.Path RadioButton_JP_Enter;
		internal System.Windows.Shapes.Path RadioButton_JP_LeftShift;
		internal System.Windows.Shapes.Path RadioButton_JP_Z;
		internal System.Windows.Shapes.Path RadioButton_JP_X;
		internal System.Windows.Shapes.Path RadioButton_JP_C;
		internal System.Windows.Shapes.Path RadioButton_JP_V;
		internal System.Windows.Shapes.Path RadioButton_JP_B;
		internal System.Windows.Shapes.Path RadioButton_JP_N;
		internal System.Windows.Shapes.Path RadioButton_JP_M;
		internal System.Windows.Shapes.Path RadioButton_JP_CommaAndLessThan;
		internal System.Windows.Shapes.Path RadioButton_JP_PeriodAndBiggerThan;
		internal System.Windows.Shapes.Path RadioButton_JP_SlashAndQuestionMark;
		internal System.Windows.Shapes.Path RadioButton_JP_RightShift;
		internal System.Windows.Shapes.Path RadioButton_JP_LeftCtrl;
		internal System.Windows.Shapes.Path RadioButton_JP_LeftGui;
		internal System.Windows.Shapes.Path RadioButton_JP_LeftAlt;
		internal System.Windows.Shapes.Path RadioButton_JP_Space;
		internal System.Windows.Shapes.Path RadioButton_JP_RightAlt;
		internal System.Windows.Shapes.Path RadioButton_JP_dragon;
		internal System.Windows.Shapes.Path RadioButton_JP_RightCtrl;
		/// <summary>
		/// Six keys that exist only in the JP grid. Anything that walks keys per layout must allow
		/// for these six.
		/// </summary>
		internal System.Windows.Shapes.Path RadioButton_JP_JP1;
		internal System.Windows.Shapes.Path RadioButton_JP_JP2;
		internal System.Windows.Shapes.Path RadioButton_JP_JP3;
		internal System.Windows.Shapes.Path RadioButton_JP_JP4;
		internal System.Windows.Shapes.Path RadioButton_JP_JP5;
		internal System.Windows.Shapes.Path RadioButton_JP_JP6;
		
		/// <summary>
		/// Set once the markup has been loaded, so that loading can be guarded against running a
		/// second time on the same instance.
		/// </summary>
		private bool _contentLoaded;
	}
}
