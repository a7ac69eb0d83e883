/*
 * Builds the keyboard panel's WPF element tree in code: InitializeComponent creates every grid,
 * canvas, path, image and text block, names each one and stores it in a matching internal field.
 * All creation goes through AddElement, which sets Name, registers the name in the control's own
 * name scope and appends the element to its parent panel, so parts can be reached by field or
 * looked up by name. The tree holds shared effect layers (Animation1, Animation2, Animation5) plus
 * three layout grids, US, EU and JP, whose key paths get mouse handlers from AddKey_US, AddKey_EU
 * and AddKey_JP. This code sets no geometry, brushes, sizes or visibility.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Shapes;



namespace UC_Mystic_Light.Animation_3rd {
    public partial class UC_Panel_GK50ELITE_TKL : System.Windows.Controls.UserControl {

		/// <summary>
		/// LayoutRoot becomes the control's Content. The other grids are its children: two effect
		/// layers and one grid per keyboard layout.
		/// </summary>
		internal Grid LayoutRoot, Animation1, Animation2, LayoutRoot_US, LayoutRoot_EU, LayoutRoot_JP;
		internal StackPanel Animation5;
		internal TextBlock PressAnyKey;
		/// <summary>
		/// The EU and JP grids each hold a background image and a key image, and the US grid holds
		/// one image. GK50ELITE_TKLImage sits directly in LayoutRoot, between Animation1 and
		/// Animation2.
		/// </summary>
		internal Image GK50ELITE_TKLImage, GK50_ELITE_TKL_US, bg_eu, bg_eu_key, bg_jp, bg_jp_key;

		/// <summary>
		/// Canvases under Animation1 that group the c paths. Each part1 canvas holds ten paths and
		/// each part2 canvas nine; for example, RadarSwirl_RGB_cl_part1 takes c1 to c10 and
		/// RadarSwirl_RGB_cl_part2 takes c1_1 to c9_9.
		/// </summary>
		internal Canvas RadarSwirl_RGB_cl_part1, RadarSwirl_RGB_cl_part2, RadarSwirl_RGB_count_part1, RadarSwirl_RGB_count_part2;
		internal Canvas RadarSwirl_single_cl_part1, RadarSwirl_single_cl_part2, RadarSwirl_single_count_part1, RadarSwirl_single_count_part2;
		/// <summary>
		/// Effect canvases under Animation1. Each holds three paths named with m, s and i stems,
		/// except Overlap, which holds one path and the nested Overlap_Ripple_outward canvas.
		/// </summary>
		internal Canvas Reactive, Reactive_R, Horizon_outward, Ripple_outward, Horizon_inward, Horizon_outward_R, Horizon_inward_R;
		internal Canvas Ripple_inward, Ripple_inward1, Ripple_outward_R, Ripple_inward_R, Reactive_area, Reactive_R_area, Overlap, Overlap_Ripple_outward;
		/// <summary>
		/// Counterparts under Animation2, each holding three key_ paths numbered in creation order,
		/// from key_m/key_s/key_i up to key_m14/key_s14/key_i14.
		/// </summary>
		internal Canvas _3key_Reactive, _3key_Reactive_R, _3key_Horizon_outward, _3key_Ripple_outward, _3key_Spiral_Counterclockwise, _3key_Spiral_Clockwise;
		internal Canvas _3key_Horizon_inward, _3key_Horizon_outward_R, _3key_Horizon_inward_R, _3key_Ripple_inward, _3key_Ripple_outward_R, _3key_Ripple_inward_R;
		internal Canvas _3key_Reactive_area, _3key_Reactive_R_area, _3key_Overlap;

		/// <summary>
		/// These are the first children of LayoutRoot, so they draw beneath every later sibling.
		/// </summary>
		internal Path bg, LED_Key;
		internal Path c1, c2, c3, c4, c5, c6, c7, c8, c9, c10, c1_1, c2_2, c3_3, c4_4, c5_5, c6_6, c7_7, c8_8, c9_9;
		internal Path c11, c12, c13, c14, c15, c16, c17, c18, c19, c20, c1_2, c2_1, c3_1, c4_1, c5_1, c6_1, c7_1, c8_1, c9_1;
		internal Path c21, c22, c23, c24, c25, c26, c27, c28, c29, c30, c1_3, c2_3, c3_2, c4_2, c5_2, c6_2, c7_2, c8_2, c9_2;
		internal Path c31, c32, c33, c34, c35, c36, c37, c38, c39, c40, c1_4, c2_4, c3_4, c4_3, c5_3, c6_3, c7_3, c8_3, c9_3;
		internal Path Radar_RGB_0, Radar_RGB_1, Radar_RGB_2, Radar_single_0, Radar_single_1, Radar_single_2, ColorCycle, Wave_right_R;
		internal Path m, s, i, m1, s1, i1, m2, s2, i2, m3, s3, i3;
		internal Path p_m, p_s, p_i, p_m1, p_s1, p_i1, p_m2, p_s2, p_i2, p_m3, p_s3, p_i3;
		/// <summary>
		/// Ripple suffixes don't follow canvas order. Ripple_inward holds Ripple_m5, Ripple_s1 and
		/// Ripple_i5, and Overlap_Ripple_outward holds Ripple_m4, Ripple_i4 and Ripple_s2, so check
		/// the parent in InitializeComponent before changing one.
		/// </summary>
		internal Path Ripple_m, Ripple_i, Ripple_s, Ripple_m1, Ripple_s1, Ripple_i1, Ripple_m2, Ripple_s2, Ripple_i2;
		internal Path Ripple_m3, Ripple_s3, Ripple_i3, Ripple_m4, Ripple_s4, Ripple_i4, Ripple_m5, Ripple_s5, Ripple_i5;
		internal Path Spiral_Counterclockwise, Rainbow_Counterclockwise, Rainbow_Clockwise, Spiral_Clockwise, Wave_left_R, Wave_down_R, Wave_up_R;
		internal Path Wave_right, Wave_left, Wave_up, Wave_down, Overlap_Spiral_Clockwise;
		/// <summary>
		/// These two paths sit directly in Animation2 beside the PressAnyKey text block, not inside
		/// any canvas.
		/// </summary>
		internal Path enter_key, b_key;
		internal Path key_m, key_s, key_i, key_m1, key_s1, key_i1, key_m2, key_s2, key_i2, key_m3, key_s3, key_i3, key_m4, key_s4, key_i4;
		internal Path key_m5, key_s5, key_i5, key_m6, key_s6, key_i6, key_m7, key_s7, key_i7, key_m8, key_s8, key_i8, key_m9, key_s9, key_i9;
		internal Path key_m10, key_s10, key_i10, key_m11, key_s11, key_i11, key_m12, key_s12, key_i12, key_m13, key_s13, key_i13, key_m14, key_s14, key_i14;

		/// <summary>
		/// US key paths. Every one is created by AddKey_US inside LayoutRoot_US and so carries the
		/// US mouse handlers.
		/// </summary>
		internal Path RadioButton_Escape, RadioButton_F1, RadioButton_F2, RadioButton_F3, RadioButton_F4, RadioButton_F5, RadioButton_F6;
		internal Path RadioButton_F7, RadioButton_F8, RadioButton_F9, RadioButton_F10, RadioButton_F11, RadioButton_F12;
		internal Path RadioButton_PrintScreen, RadioButton_ScrollLock, RadioButton_PauseBreak, RadioButton_GraveAccentAndTilde;
		internal Path RadioButton_1, RadioButton_2, RadioButton_3, RadioButton_4, RadioButton_5, RadioButton_6, RadioButton_7, RadioButton_8, RadioButton_9, RadioButton_0;
		internal Path RadioButton_MinusAndUnderscore, RadioButton_EqualsAndPlus, RadioButton_Backspace, RadioButton_Insert, RadioButton_Home, RadioButton_PageUp;
		internal Path RadioButton_Delete, RadioButton_End, RadioButton_PageDown, RadioButton_UpArrow, RadioButton_LeftArrow, RadioButton_DownArrow, RadioButton_RightArrow;
		internal Path RadioButton_Q, RadioButton_W, RadioButton_E, RadioButton_R, RadioButton_T, RadioButton_Y, RadioButton_U, RadioButton_I, RadioButton_O, RadioButton_P;
		internal Path RadioButton_BracketLeft, RadioButton_BracketRight;
		internal Path RadioButton_A, RadioButton_S, RadioButton_D, RadioButton_F, RadioButton_G, RadioButton_H, RadioButton_J, RadioButton_K, RadioButton_L;
		internal Path RadioButton_SemicolonAndColon, RadioButton_ApostropheAndDoubleQuote;
		internal Path RadioButton_Z, RadioButton_X, RadioButton_C, RadioButton_V, RadioButton_B, RadioButton_N, RadioButton_M;
		internal Path RadioButton_CommaAndLessThan, RadioButton_PeriodAndBiggerThan, RadioButton_SlashAndQuestionMark;
		internal Path RadioButton_RightCtrl, RadioButton_MM, RadioButton_RightGui, RadioButton_RightAlt, RadioButton_LeftAlt, RadioButton_LeftGui, RadioButton_LeftCtrl;
		internal Path RadioButton_Backslash, RadioButton_Enter, RadioButton_RightShift, RadioButton_LeftShift, RadioButton_CapsLock, RadioButton_Tab, RadioButton_Space;

		/// <summary>
		/// EU key paths, created by AddKey_EU inside LayoutRoot_EU. The set differs from the US
		/// one: it adds Code42, Code45 and dragon and has no MM or Backslash.
		/// </summary>
		internal Path RadioButton_EU_Escape, RadioButton_EU_F1, RadioButton_EU_F2, RadioButton_EU_F3, RadioButton_EU_F4, RadioButton_EU_F5, RadioButton_EU_F6;
		internal Path RadioButton_EU_F7, RadioButton_EU_F8, RadioButton_EU_F9, RadioButton_EU_F10, RadioButton_EU_F11, RadioButton_EU_F12;
		internal Path RadioButton_EU_PrintScreen, RadioButton_EU_ScrollLock, RadioButton_EU_PauseBreak, RadioButton_EU_Insert, RadioButton_EU_Home, RadioButton_EU_PageUp;
		internal Path RadioButton_EU_Delete, RadioButton_EU_End, RadioButton_EU_PageDown, RadioButton_EU_UpArrow, RadioButton_EU_LeftArrow, RadioButton_EU_DownArrow, RadioButton_EU_RightArrow;
		internal Path RadioButton_EU_GraveAccentAndTilde, RadioButton_EU_1, RadioButton_EU_2, RadioButton_EU_3, RadioButton_EU_4, RadioButton_EU_5;
		internal Path RadioButton_EU_6, RadioButton_EU_7, RadioButton_EU_8, RadioButton_EU_9, RadioButton_EU_0;
		internal Path RadioButton_EU_MinusAndUnderscore, RadioButton_EU_EqualsAndPlus, RadioButton_EU_Backspace, RadioButton_EU_Tab;
		internal Path RadioButton_EU_Q, RadioButton_EU_W, RadioButton_EU_E, RadioButton_EU_R, RadioButton_EU_T, RadioButton_EU_Y, RadioButton_EU_U, RadioButton_EU_I, RadioButton_EU_O, RadioButton_EU_P;
		internal Path RadioButton_EU_BracketLeft, RadioButton_EU_BracketRight, RadioButton_EU_CapsLock;
		internal Path RadioButton_EU_A, RadioButton_EU_S, RadioButton_EU_D, RadioButton_EU_F, RadioButton_EU_G, RadioButton_EU_H, RadioButton_EU_J, RadioButton_EU_K, RadioButton_EU_L;
		internal Path RadioButton_EU_SemicolonAndColon, RadioButton_EU_ApostropheAndDoubleQuote, RadioButton_EU_LeftShift;
		internal Path RadioButton_EU_Z, RadioButton_EU_X, RadioButton_EU_C, RadioButton_EU_V, RadioButton_EU_B, RadioButton_EU_N, RadioButton_EU_M;
		internal Path RadioButton_EU_CommaAndLessThan, RadioButton_EU_PeriodAndBiggerThan, RadioButton_EU_SlashAndQuestionMark, RadioButton_EU_RightShift;
		internal Path RadioButton_EU_LeftCtrl, RadioButton_EU_LeftGui, RadioButton_EU_LeftAlt, RadioButton_EU_Space, RadioButton_EU_RightAlt, RadioButton_EU_RightGui;
		internal Path RadioButton_EU_dragon, RadioButton_EU_RightCtrl, RadioButton_EU_Enter, RadioButton_EU_Code42, RadioButton_EU_Code45;

		/// <summary>
		/// JP key paths, created by AddKey_JP inside LayoutRoot_JP. They include JP1 to JP5, which
		/// neither other layout has.
		/// </summary>
		internal Path RadioButton_JP_Escape, RadioButton_JP_F1, RadioButton_JP_F2, RadioButton_JP_F3, RadioButton_JP_F4, RadioButton_JP_F5, RadioButton_JP_F6;
		internal Path RadioButton_JP_F7, RadioButton_JP_F8, RadioButton_JP_F9, RadioButton_JP_F10, RadioButton_JP_F11, RadioButton_JP_F12;
		internal Path RadioButton_JP_PrintScreen, RadioButton_JP_ScrollLock, RadioButton_JP_PauseBreak, RadioButton_JP_Insert, RadioButton_JP_Home, RadioButton_JP_PageUp;
		internal Path RadioButton_JP_Delete, RadioButton_JP_End, RadioButton_JP_PageDown, RadioButton_JP_UpArrow, RadioButton_JP_LeftArrow, RadioButton_JP_DownArrow, RadioButton_JP_RightArrow;
		internal Path RadioButton_JP_GraveAccentAndTilde, RadioButton_JP_1, RadioButton_JP_2, RadioButton_JP_3, RadioButton_JP_4, RadioButton_JP_5;
		internal Path RadioButton_JP_6, RadioButton_JP_7, RadioButton_JP_8, RadioButton_JP_9, RadioButton_JP_0;
		internal Path RadioButton_JP_MinusAndUnderscore, RadioButton_JP_EqualsAndPlus, RadioButton_JP_Backspace, RadioButton_JP_Tab;
		internal Path RadioButton_JP_Q, RadioButton_JP_W, RadioButton_JP_E, RadioButton_JP_R, RadioButton_JP_T, RadioButton_JP_Y, RadioButton_JP_U, RadioButton_JP_I, RadioButton_JP_O, RadioButton_JP_P;
		internal Path RadioButton_JP_BracketLeft, RadioButton_JP_BracketRight, RadioButton_JP_CapsLock;
		internal Path RadioButton_JP_A, RadioButton_JP_S, RadioButton_JP_D, RadioButton_JP_F, RadioButton_JP_G, RadioButton_JP_H, RadioButton_JP_J, RadioButton_JP_K, RadioButton_JP_L;
		internal Path RadioButton_JP_SemicolonAndColon, RadioButton_JP_ApostropheAndDoubleQuote, RadioButton_JP_LeftShift;
		internal Path RadioButton_JP_Z, RadioButton_JP_X, RadioButton_JP_C, RadioButton_JP_V, RadioButton_JP_B, RadioButton_JP_N, RadioButton_JP_M;
		internal Path RadioButton_JP_CommaAndLessThan, RadioButton_JP_PeriodAndBiggerThan, RadioButton_JP_SlashAndQuestionMark, RadioButton_JP_RightShift;
		internal Path RadioButton_JP_LeftCtrl, RadioButton_JP_LeftGui, RadioButton_JP_JP4, RadioButton_JP_Space, RadioButton_JP_JP5, RadioButton_JP_RightAlt;
		internal Path RadioButton_JP_dragon, RadioButton_JP_RightCtrl, RadioButton_JP_Enter, RadioButton_JP_LeftAlt, RadioButton_JP_JP2, RadioButton_JP_JP3;
		internal Path RadioButton_JP_RightGui, RadioButton_JP_JP1;

		/// <summary>
		/// The name scope is set first because RegisterName needs a scope on this control to
		/// register into. Siblings with equal ZIndex draw in insertion order, so the stack runs bg,
		/// LED_Key, Animation1, the keyboard image, Animation2, Animation5, then the US, EU and JP
		/// grids on top. The AddKey helpers read the LayoutRoot_US, LayoutRoot_EU and LayoutRoot_JP
		/// fields, so each grid must be created before its keys. Names come from nameof on distinct
		/// fields, which keeps them unique; a repeated name makes RegisterName throw.
		/// </summary>
		public void InitializeComponent() {
			NameScope.SetNameScope(this, new NameScope());

			LayoutRoot = new Grid();
			LayoutRoot.Name = nameof(LayoutRoot);
			RegisterName(nameof(LayoutRoot), LayoutRoot);
			Content = LayoutRoot;

			bg = AddPath(LayoutRoot, nameof(bg));
			LED_Key = AddPath(LayoutRoot, nameof(LED_Key));

			Animation1 = AddGrid(LayoutRoot, nameof(Animation1));

			RadarSwirl_RGB_cl_part1 = AddCanvas(Animation1, nameof(RadarSwirl_RGB_cl_part1));
			c1 = AddPath(RadarSwirl_RGB_cl_part1, nameof(c1));
			c2 = AddPath(RadarSwirl_RGB_cl_part1, nameof(c2));
			c3 = AddPath(RadarSwirl_RGB_cl_part1, nameof(c3));
			c4 = AddPath(RadarSwirl_RGB_cl_part1, nameof(c4));
			c5 = AddPath(RadarSwirl_RGB_cl_part1, nameof(c5));
			c6 = AddPath(RadarSwirl_RGB_cl_part1, nameof(c6));
			c7 = AddPath(RadarSwirl_RGB_cl_part1, nameof(c7));
			c8 = AddPath(RadarSwirl_RGB_cl_part1, nameof(c8));
			c9 = AddPath(RadarSwirl_RGB_cl_part1, nameof(c9));
			c10 = AddPath(RadarSwirl_RGB_cl_part1, nameof(c10));

			RadarSwirl_RGB_cl_part2 = AddCanvas(Animation1, nameof(RadarSwirl_RGB_cl_part2));
			c1_1 = AddPath(RadarSwirl_RGB_cl_part2, nameof(c1_1));
			c2_2 = AddPath(RadarSwirl_RGB_cl_part2, nameof(c2_2));
			c3_3 = AddPath(RadarSwirl_RGB_cl_part2, nameof(c3_3));
			c4_4 = AddPath(RadarSwirl_RGB_cl_part2, nameof(c4_4));
			c5_5 = AddPath(RadarSwirl_RGB_cl_part2, nameof(c5_5));
			c6_6 = AddPath(RadarSwirl_RGB_cl_part2, nameof(c6_6));
			c7_7 = AddPath(RadarSwirl_RGB_cl_part2, nameof(c7_7));
			c8_8 = AddPath(RadarSwirl_RGB_cl_part2, nameof(c8_8));
			c9_9 = AddPath(RadarSwirl_RGB_cl_part2, nameof(c9_9));

			RadarSwirl_RGB_count_part1 = AddCanvas(Animation1, nameof(RadarSwirl_RGB_count_part1));
			c11 = AddPath(RadarSwirl_RGB_count_part1, nameof(c11));
			c12 = AddPath(RadarSwirl_RGB_count_part1, nameof(c12));
			c13 = AddPath(RadarSwirl_RGB_count_part1, nameof(c13));
			c14 = AddPath(RadarSwirl_RGB_count_part1, nameof(c14));
			c15 = AddPath(RadarSwirl_RGB_count_part1, nameof(c15));
			c16 = AddPath(RadarSwirl_RGB_count_part1, nameof(c16));
			c17 = AddPath(RadarSwirl_RGB_count_part1, nameof(c17));
			c18 = AddPath(RadarSwirl_RGB_count_part1, nameof(c18));
			c19 = AddPath(RadarSwirl_RGB_count_part1, nameof(c19));
			c20 = AddPath(RadarSwirl_RGB_count_part1, nameof(c20));

			RadarSwirl_RGB_count_part2 = AddCanvas(Animation1, nameof(RadarSwirl_RGB_count_part2));
			c1_2 = AddPath(RadarSwirl_RGB_count_part2, nameof(c1_2));
			c2_1 = AddPath(RadarSwirl_RGB_count_part2, nameof(c2_1));
			c3_1 = AddPath(RadarSwirl_RGB_count_part2, nameof(c3_1));
			c4_1 = AddPath(RadarSwirl_RGB_count_part2, nameof(c4_1));
			c5_1 = AddPath(RadarSwirl_RGB_count_part2, nameof(c5_1));
			c6_1 = AddPath(RadarSwirl_RGB_count_part2, nameof(c6_1));
			c7_1 = AddPath(RadarSwirl_RGB_count_part2, nameof(c7_1));
			c8_1 = AddPath(RadarSwirl_RGB_count_part2, nameof(c8_1));
			c9_1 = AddPath(RadarSwirl_RGB_count_part2, nameof(c9_1));

			RadarSwirl_single_cl_part1 = AddCanvas(Animation1, nameof(RadarSwirl_single_cl_part1));
			c21 = AddPath(RadarSwirl_single_cl_part1, nameof(c21));
			c22 = AddPath(RadarSwirl_single_cl_part1, nameof(c22));
			c23 = AddPath(RadarSwirl_single_cl_part1, nameof(c23));
			c24 = AddPath(RadarSwirl_single_cl_part1, nameof(c24));
			c25 = AddPath(RadarSwirl_single_cl_part1, nameof(c25));
			c26 = AddPath(RadarSwirl_single_cl_part1, nameof(c26));
			c27 = AddPath(RadarSwirl_single_cl_part1, nameof(c27));
			c28 = AddPath(RadarSwirl_single_cl_part1, nameof(c28));
			c29 = AddPath(RadarSwirl_single_cl_part1, nameof(c29));
			c30 = AddPath(RadarSwirl_single_cl_part1, nameof(c30));

			RadarSwirl_single_cl_part2 = AddCanvas(Animation1, nameof(RadarSwirl_single_cl_part2));
			c1_3 = AddPath(RadarSwirl_single_cl_part2, nameof(c1_3));
			c2_3 = AddPath(RadarSwirl_single_cl_part2, nameof(c2_3));
			c3_2 = AddPath(RadarSwirl_single_cl_part2, nameof(c3_2));
			c4_2 = AddPath(RadarSwirl_single_cl_part2, nameof(c4_2));
			c5_2 = AddPath(RadarSwirl_single_cl_part2, nameof(c5_2));
			c6_2 = AddPath(RadarSwirl_single_cl_part2, nameof(c6_2));
			c7_2 = AddPath(RadarSwirl_single_cl_part2, nameof(c7_2));
			c8_2 = AddPath(RadarSwirl_single_cl_part2, nameof(c8_2));
			c9_2 = AddPath(RadarSwirl_single_cl_part2, nameof(c9_2));

			RadarSwirl_single_count_part1 = AddCanvas(Animation1, nameof(RadarSwirl_single_count_part1));
			c31 = AddPath(RadarSwirl_single_count_part1, nameof(c31));
			c32 = AddPath(RadarSwirl_single_count_part1, nameof(c32));
			c33 = AddPath(RadarSwirl_single_count_part1, nameof(c33));
			c34 = AddPath(RadarSwirl_single_count_part1, nameof(c34));
			c35 = AddPath(RadarSwirl_single_count_part1, nameof(c35));
			c36 = AddPath(RadarSwirl_single_count_part1, nameof(c36));
			c37 = AddPath(RadarSwirl_single_count_part1, nameof(c37));
			c38 = AddPath(RadarSwirl_single_count_part1, nameof(c38));
			c39 = AddPath(RadarSwirl_single_count_part1, nameof(c39));
			c40 = AddPath(RadarSwirl_single_count_part1, nameof(c40));

			RadarSwirl_single_count_part2 = AddCanvas(Animation1, nameof(RadarSwirl_single_count_part2));
			c1_4 = AddPath(RadarSwirl_single_count_part2, nameof(c1_4));
			c2_4 = AddPath(RadarSwirl_single_count_part2, nameof(c2_4));
			c3_4 = AddPath(RadarSwirl_single_count_part2, nameof(c3_4));
			c4_3 = AddPath(RadarSwirl_single_count_part2, nameof(c4_3));
			c5_3 = AddPath(RadarSwirl_single_count_part2, nameof(c5_3));
			c6_3 = AddPath(RadarSwirl_single_count_part2, nameof(c6_3));
			c7_3 = AddPath(RadarSwirl_single_count_part2, nameof(c7_3));
			c8_3 = AddPath(RadarSwirl_single_count_part2, nameof(c8_3));
			c9_3 = AddPath(RadarSwirl_single_count_part2, nameof(c9_3));

			Radar_RGB_0 = AddPath(Animation1, nameof(Radar_RGB_0));
			Radar_RGB_1 = AddPath(Animation1, nameof(Radar_RGB_1));
			Radar_RGB_2 = AddPath(Animation1, nameof(Radar_RGB_2));
			Radar_single_0 = AddPath(Animation1, nameof(Radar_single_0));
			Radar_single_1 = AddPath(Animation1, nameof(Radar_single_1));
			Radar_single_2 = AddPath(Animation1, nameof(Radar_single_2));
			ColorCycle = AddPath(Animation1, nameof(ColorCycle));
			Wave_right_R = AddPath(Animation1, nameof(Wave_right_R));

			Reactive = AddCanvas(Animation1, nameof(Reactive));
			m = AddPath(Reactive, nameof(m));
			s = AddPath(Reactive, nameof(s));
			i = AddPath(Reactive, nameof(i));

			Reactive_R = AddCanvas(Animation1, nameof(Reactive_R));
			m1 = AddPath(Reactive_R, nameof(m1));
			s1 = AddPath(Reactive_R, nameof(s1));
			i1 = AddPath(Reactive_R, nameof(i1));

			Horizon_outward = AddCanvas(Animation1, nameof(Horizon_outward));
			p_m = AddPath(Horizon_outward, nameof(p_m));
			p_s = AddPath(Horizon_outward, nameof(p_s));
			p_i = AddPath(Horizon_outward, nameof(p_i));

			Ripple_outward = AddCanvas(Animation1, nameof(Ripple_outward));
			Ripple_m = AddPath(Ripple_outward, nameof(Ripple_m));
			Ripple_i = AddPath(Ripple_outward, nameof(Ripple_i));
			Ripple_s = AddPath(Ripple_outward, nameof(Ripple_s));

			Spiral_Counterclockwise = AddPath(Animation1, nameof(Spiral_Counterclockwise));
			Rainbow_Counterclockwise = AddPath(Animation1, nameof(Rainbow_Counterclockwise));
			Rainbow_Clockwise = AddPath(Animation1, nameof(Rainbow_Clockwise));
			Spiral_Clockwise = AddPath(Animation1, nameof(Spiral_Clockwise));
			Wave_left_R = AddPath(Animation1, nameof(Wave_left_R));
			Wave_down_R = AddPath(Animation1, nameof(Wave_down_R));
			Wave_up_R = AddPath(Animation1, nameof(Wave_up_R));

			Horizon_inward = AddCanvas(Animation1, nameof(Horizon_inward));
			p_m1 = AddPath(Horizon_inward, nameof(p_m1));
			p_s1 = AddPath(Horizon_inward, nameof(p_s1));
			p_i1 = AddPath(Horizon_inward, nameof(p_i1));

			Horizon_outward_R = AddCanvas(Animation1, nameof(Horizon_outward_R));
			p_m2 = AddPath(Horizon_outward_R, nameof(p_m2));
			p_s2 = AddPath(Horizon_outward_R, nameof(p_s2));
			p_i2 = AddPath(Horizon_outward_R, nameof(p_i2));

			Horizon_inward_R = AddCanvas(Animation1, nameof(Horizon_inward_R));
			p_m3 = AddPath(Horizon_inward_R, nameof(p_m3));
			p_s3 = AddPath(Horizon_inward_R, nameof(p_s3));
			p_i3 = AddPath(Horizon_inward_R, nameof(p_i3));

			Ripple_inward = AddCanvas(Animation1, nameof(Ripple_inward));
			Ripple_m5 = AddPath(Ripple_inward, nameof(Ripple_m5));
			Ripple_s1 = AddPath(Ripple_inward, nameof(Ripple_s1));
			Ripple_i5 = AddPath(Ripple_inward, nameof(Ripple_i5));

			Ripple_inward1 = AddCanvas(Animation1, nameof(Ripple_inward1));
			Ripple_m1 = AddPath(Ripple_inward1, nameof(Ripple_m1));
			Ripple_s5 = AddPath(Ripple_inward1, nameof(Ripple_s5));
			Ripple_i1 = AddPath(Ripple_inward1, nameof(Ripple_i1));

			Ripple_outward_R = AddCanvas(Animation1, nameof(Ripple_outward_R));
			Ripple_m2 = AddPath(Ripple_outward_R, nameof(Ripple_m2));
			Ripple_s3 = AddPath(Ripple_outward_R, nameof(Ripple_s3));
			Ripple_i2 = AddPath(Ripple_outward_R, nameof(Ripple_i2));

			Ripple_inward_R = AddCanvas(Animation1, nameof(Ripple_inward_R));
			Ripple_m3 = AddPath(Ripple_inward_R, nameof(Ripple_m3));
			Ripple_s4 = AddPath(Ripple_inward_R, nameof(Ripple_s4));
			Ripple_i3 = AddPath(Ripple_inward_R, nameof(Ripple_i3));

			Wave_right = AddPath(Animation1, nameof(Wave_right));
			Wave_left = AddPath(Animation1, nameof(Wave_left));
			Wave_up = AddPath(Animation1, nameof(Wave_up));
			Wave_down = AddPath(Animation1, nameof(Wave_down));

			Reactive_area = AddCanvas(Animation1, nameof(Reactive_area));
			m2 = AddPath(Reactive_area, nameof(m2));
			s2 = AddPath(Reactive_area, nameof(s2));
			i2 = AddPath(Reactive_area, nameof(i2));

			Reactive_R_area = AddCanvas(Animation1, nameof(Reactive_R_area));
			m3 = AddPath(Reactive_R_area, nameof(m3));
			s3 = AddPath(Reactive_R_area, nameof(s3));
			i3 = AddPath(Reactive_R_area, nameof(i3));

			Overlap = AddCanvas(Animation1, nameof(Overlap));
			Overlap_Spiral_Clockwise = AddPath(Overlap, nameof(Overlap_Spiral_Clockwise));
			Overlap_Ripple_outward = AddCanvas(Overlap, nameof(Overlap_Ripple_outward));
			Ripple_m4 = AddPath(Overlap_Ripple_outward, nameof(Ripple_m4));
			Ripple_i4 = AddPath(Overlap_Ripple_outward, nameof(Ripple_i4));
			Ripple_s2 = AddPath(Overlap_Ripple_outward, nameof(Ripple_s2));

			GK50ELITE_TKLImage = AddImage(LayoutRoot, nameof(GK50ELITE_TKLImage));

			Animation2 = AddGrid(LayoutRoot, nameof(Animation2));
			enter_key = AddPath(Animation2, nameof(enter_key));
			b_key = AddPath(Animation2, nameof(b_key));
			PressAnyKey = AddElement(Animation2, new TextBlock(), nameof(PressAnyKey));

			_3key_Reactive = AddCanvas(Animation2, nameof(_3key_Reactive));
			key_m = AddPath(_3key_Reactive, nameof(key_m));
			key_s = AddPath(_3key_Reactive, nameof(key_s));
			key_i = AddPath(_3key_Reactive, nameof(key_i));

			_3key_Reactive_R = AddCanvas(Animation2, nameof(_3key_Reactive_R));
			key_m1 = AddPath(_3key_Reactive_R, nameof(key_m1));
			key_s1 = AddPath(_3key_Reactive_R, nameof(key_s1));
			key_i1 = AddPath(_3key_Reactive_R, nameof(key_i1));

			_3key_Horizon_outward = AddCanvas(Animation2, nameof(_3key_Horizon_outward));
			key_m2 = AddPath(_3key_Horizon_outward, nameof(key_m2));
			key_s2 = AddPath(_3key_Horizon_outward, nameof(key_s2));
			key_i2 = AddPath(_3key_Horizon_outward, nameof(key_i2));

			_3key_Ripple_outward = AddCanvas(Animation2, nameof(_3key_Ripple_outward));
			key_m3 = AddPath(_3key_Ripple_outward, nameof(key_m3));
			key_s3 = AddPath(_3key_Ripple_outward, nameof(key_s3));
			key_i3 = AddPath(_3key_Ripple_outward, nameof(key_i3));

			_3key_Spiral_Counterclockwise = AddCanvas(Animation2, nameof(_3key_Spiral_Counterclockwise));
			key_m4 = AddPath(_3key_Spiral_Counterclockwise, nameof(key_m4));
			key_s4 = AddPath(_3key_Spiral_Counterclockwise, nameof(key_s4));
			key_i4 = AddPath(_3key_Spiral_Counterclockwise, nameof(key_i4));

			_3key_Spiral_Clockwise = AddCanvas(Animation2, nameof(_3key_Spiral_Clockwise));
			key_m5 = AddPath(_3key_Spiral_Clockwise, nameof(key_m5));
			key_s5 = AddPath(_3key_Spiral_Clockwise, nameof(key_s5));
			key_i5 = AddPath(_3key_Spiral_Clockwise, nameof(key_i5));

			_3key_Horizon_inward = AddCanvas(Animation2, nameof(_3key_Horizon_inward));
			key_m6 = AddPath(_3key_Horizon_inward, nameof(key_m6));
			key_s6 = AddPath(_3key_Horizon_inward, nameof(key_s6));
			key_i6 = AddPath(_3key_Horizon_inward, nameof(key_i6));

			_3key_Horizon_outward_R = AddCanvas(Animation2, nameof(_3key_Horizon_outward_R));
			key_m7 = AddPath(_3key_Horizon_outward_R, nameof(key_m7));
			key_s7 = AddPath(_3key_Horizon_outward_R, nameof(key_s7));
			key_i7 = AddPath(_3key_Horizon_outward_R, nameof(key_i7));

			_3key_Horizon_inward_R = AddCanvas(Animation2, nameof(_3key_Horizon_inward_R));
			key_m8 = AddPath(_3key_Horizon_inward_R, nameof(key_m8));
			key_s8 = AddPath(_3key_Horizon_inward_R, nameof(key_s8));
			key_i8 = AddPath(_3key_Horizon_inward_R, nameof(key_i8));

			_3key_Ripple_inward = AddCanvas(Animation2, nameof(_3key_Ripple_inward));
			key_m9 = AddPath(_3key_Ripple_inward, nameof(key_m9));
			key_s9 = AddPath(_3key_Ripple_inward, nameof(key_s9));
			key_i9 = AddPath(_3key_Ripple_inward, nameof(key_i9));

			_3key_Ripple_outward_R = AddCanvas(Animation2, nameof(_3key_Ripple_outward_R));
			key_m10 = AddPath(_3key_Ripple_outward_R, nameof(key_m10));
			key_s10 = AddPath(_3key_Ripple_outward_R, nameof(key_s10));
			key_i10 = AddPath(_3key_Ripple_outward_R, nameof(key_i10));

			_3key_Ripple_inward_R = AddCanvas(Animation2, nameof(_3key_Ripple_inward_R));
			key_m11 = AddPath(_3key_Ripple_inward_R, nameof(key_m11));
			key_s11 = AddPath(_3key_Ripple_inward_R, nameof(key_s11));
			key_i11 = AddPath(_3key_Ripple_inward_R, nameof(key_i11));

			_3key_Reactive_area = AddCanvas(Animation2, nameof(_3key_Reactive_area));
			key_m12 = AddPath(_3key_Reactive_area, nameof(key_m12));
			key_s12 = AddPath(_3key_Reactive_area, nameof(key_s12));
			key_i12 = AddPath(_3key_Reactive_area, nameof(key_i12));

			_3key_Reactive_R_area = AddCanvas(Animation2, nameof(_3key_Reactive_R_area));
			key_m13 = AddPath(_3key_Reactive_R_area, nameof(key_m13));
			key_s13 = AddPath(_3key_Reactive_R_area, nameof(key_s13));
			key_i13 = AddPath(_3key_Reactive_R_area, nameof(key_i13));

			_3key_Overlap = AddCanvas(Animation2, nameof(_3key_Overlap));
			key_m14 = AddPath(_3key_Overlap, nameof(key_m14));
			key_s14 = AddPath(_3key_Overlap, nameof(key_s14));
			key_i14 = AddPath(_3key_Overlap, nameof(key_i14));

			Animation5 = AddElement(LayoutRoot, new StackPanel(), nameof(Animation5));

			LayoutRoot_US = AddGrid(LayoutRoot, nameof(LayoutRoot_US));
			GK50_ELITE_TKL_US = AddImage(LayoutRoot_US, nameof(GK50_ELITE_TKL_US));
			RadioButton_Escape = AddKey_US(nameof(RadioButton_Escape));
			RadioButton_F1 = AddKey_US(nameof(RadioButton_F1));
			RadioButton_F2 = AddKey_US(nameof(RadioButton_F2));
			RadioButton_F3 = AddKey_US(nameof(RadioButton_F3));
			RadioButton_F4 = AddKey_US(nameof(RadioButton_F4));
			RadioButton_F5 = AddKey_US(nameof(RadioButton_F5));
			RadioButton_F6 = AddKey_US(nameof(RadioButton_F6));
			RadioButton_F7 = AddKey_US(nameof(RadioButton_F7));
			RadioButton_F8 = AddKey_US(nameof(RadioButton_F8));
			RadioButton_F9 = AddKey_US(nameof(RadioButton_F9));
			RadioButton_F10 = AddKey_US(nameof(RadioButton_F10));
			RadioButton_F11 = AddKey_US(nameof(RadioButton_F11));
			RadioButton_F12 = AddKey_US(nameof(RadioButton_F12));
			RadioButton_PrintScreen = AddKey_US(nameof(RadioButton_PrintScreen));
			RadioButton_ScrollLock = AddKey_US(nameof(RadioButton_ScrollLock));
			RadioButton_PauseBreak = AddKey_US(nameof(RadioButton_PauseBreak));
			RadioButton_GraveAccentAndTilde = AddKey_US(nameof(RadioButton_GraveAccentAndTilde));
			RadioButton_1 = AddKey_US(nameof(RadioButton_1));
			RadioButton_2 = AddKey_US(nameof(RadioButton_2));
			RadioButton_3 = AddKey_US(nameof(RadioButton_3));
			RadioButton_4 = AddKey_US(nameof(RadioButton_4));
			RadioButton_5 = AddKey_US(nameof(RadioButton_5));
			RadioButton_6 = AddKey_US(nameof(RadioButton_6));
			RadioButton_7 = AddKey_US(nameof(RadioButton_7));
			RadioButton_8 = AddKey_US(nameof(RadioButton_8));
			RadioButton_9 = AddKey_US(nameof(RadioButton_9));
			RadioButton_0 = AddKey_US(nameof(RadioButton_0));
			RadioButton_MinusAndUnderscore = AddKey_US(nameof(RadioButton_MinusAndUnderscore));
			RadioButton_EqualsAndPlus = AddKey_US(nameof(RadioButton_EqualsAndPlus));
			RadioButton_Backspace = AddKey_US(nameof(RadioButton_Backspace));
			RadioButton_Insert = AddKey_US(nameof(RadioButton_Insert));
			RadioButton_Home = AddKey_US(nameof(RadioButton_Home));
			RadioButton_PageUp = AddKey_US(nameof(RadioButton_PageUp));
			RadioButton_Delete = AddKey_US(nameof(RadioButton_Delete));
			RadioButton_End = AddKey_US(nameof(RadioButton_End));
			RadioButton_PageDown = AddKey_US(nameof(RadioButton_PageDown));
			RadioButton_UpArrow = AddKey_US(nameof(RadioButton_UpArrow));
			RadioButton_LeftArrow = AddKey_US(nameof(RadioButton_LeftArrow));
			RadioButton_DownArrow = AddKey_US(nameof(RadioButton_DownArrow));
			RadioButton_RightArrow = AddKey_US(nameof(RadioButton_RightArrow));
			RadioButton_Q = AddKey_US(nameof(RadioButton_Q));
			RadioButton_W = AddKey_US(nameof(RadioButton_W));
			RadioButton_E = AddKey_US(nameof(RadioButton_E));
			RadioButton_R = AddKey_US(nameof(RadioButton_R));
			RadioButton_T = AddKey_US(nameof(RadioButton_T));
			RadioButton_Y = AddKey_US(nameof(RadioButton_Y));
			RadioButton_U = AddKey_US(nameof(RadioButton_U));
			RadioButton_I = AddKey_US(nameof(RadioButton_I));
			RadioButton_O = AddKey_US(nameof(RadioButton_O));
			RadioButton_P = AddKey_US(nameof(RadioButton_P));
			RadioButton_BracketLeft = AddKey_US(nameof(RadioButton_BracketLeft));
			RadioButton_BracketRight = AddKey_US(nameof(RadioButton_BracketRight));
			RadioButton_A = AddKey_US(nameof(RadioButton_A));
			RadioButton_S = AddKey_US(nameof(RadioButton_S));
			RadioButton_D = AddKey_US(nameof(RadioButton_D));
			RadioButton_F = AddKey_US(nameof(RadioButton_F));
			RadioButton_G = AddKey_US(nameof(RadioButton_G));
			RadioButton_H = AddKey_US(nameof(RadioButton_H));
			RadioButton_J = AddKey_US(nameof(RadioButton_J));
			RadioButton_K = AddKey_US(nameof(RadioButton_K));
			RadioButton_L = AddKey_US(nameof(RadioButton_L));
			RadioButton_SemicolonAndColon = AddKey_US(nameof(RadioButton_SemicolonAndColon));
			RadioButton_ApostropheAndDoubleQuote = AddKey_US(nameof(RadioButton_ApostropheAndDoubleQuote));
			RadioButton_Z = AddKey_US(nameof(RadioButton_Z));
			RadioButton_X = AddKey_US(nameof(RadioButton_X));
			RadioButton_C = AddKey_US(nameof(RadioButton_C));
			RadioButton_V = AddKey_US(nameof(RadioButton_V));
			RadioButton_B = AddKey_US(nameof(RadioButton_B));
			RadioButton_N = AddKey_US(nameof(RadioButton_N));
			RadioButton_M = AddKey_US(nameof(RadioButton_M));
			RadioButton_CommaAndLessThan = AddKey_US(nameof(RadioButton_CommaAndLessThan));
			RadioButton_PeriodAndBiggerThan = AddKey_US(nameof(RadioButton_PeriodAndBiggerThan));
			RadioButton_SlashAndQuestionMark = AddKey_US(nameof(RadioButton_SlashAndQuestionMark));
			RadioButton_RightCtrl = AddKey_US(nameof(RadioButton_RightCtrl));
			RadioButton_MM = AddKey_US(nameof(RadioButton_MM));
			RadioButton_RightGui = AddKey_US(nameof(RadioButton_RightGui));
			RadioButton_RightAlt = AddKey_US(nameof(RadioButton_RightAlt));
			RadioButton_LeftAlt = AddKey_US(nameof(RadioButton_LeftAlt));
			RadioButton_LeftGui = AddKey_US(nameof(RadioButton_LeftGui));
			RadioButton_LeftCtrl = AddKey_US(nameof(RadioButton_LeftCtrl));
			RadioButton_Backslash = AddKey_US(nameof(RadioButton_Backslash));
			RadioButton_Enter = AddKey_US(nameof(RadioButton_Enter));
			RadioButton_RightShift = AddKey_US(nameof(RadioButton_RightShift));
			RadioButton_LeftShift = AddKey_US(nameof(RadioButton_LeftShift));
			RadioButton_CapsLock = AddKey_US(nameof(RadioButton_CapsLock));
			RadioButton_Tab = AddKey_US(nameof(RadioButton_Tab));
			RadioButton_Space = AddKey_US(nameof(RadioButton_Space));

			LayoutRoot_EU = AddGrid(LayoutRoot, nameof(LayoutRoot_EU));
			bg_eu = AddImage(LayoutRoot_EU, nameof(bg_eu));
			bg_eu_key = AddImage(LayoutRoot_EU, nameof(bg_eu_key));
			RadioButton_EU_Escape = AddKey_EU(nameof(RadioButton_EU_Escape));
			RadioButton_EU_F1 = AddKey_EU(nameof(RadioButton_EU_F1));
			RadioButton_EU_F2 = AddKey_EU(nameof(RadioButton_EU_F2));
			RadioButton_EU_F3 = AddKey_EU(nameof(RadioButton_EU_F3));
			RadioButton_EU_F4 = AddKey_EU(nameof(RadioButton_EU_F4));
			RadioButton_EU_F5 = AddKey_EU(nameof(RadioButton_EU_F5));
			RadioButton_EU_F6 = AddKey_EU(nameof(RadioButton_EU_F6));
			RadioButton_EU_F7 = AddKey_EU(nameof(RadioButton_EU_F7));
			RadioButton_EU_F8 = AddKey_EU(nameof(RadioButton_EU_F8));
			RadioButton_EU_F9 = AddKey_EU(nameof(RadioButton_EU_F9));
			RadioButton_EU_F10 = AddKey_EU(nameof(RadioButton_EU_F10));
			RadioButton_EU_F11 = AddKey_EU(nameof(RadioButton_EU_F11));
			RadioButton_EU_F12 = AddKey_EU(nameof(RadioButton_EU_F12));
			RadioButton_EU_PrintScreen = AddKey_EU(nameof(RadioButton_EU_PrintScreen));
			RadioButton_EU_ScrollLock = AddKey_EU(nameof(RadioButton_EU_ScrollLock));
			RadioButton_EU_PauseBreak = AddKey_EU(nameof(RadioButton_EU_PauseBreak));
			RadioButton_EU_Insert = AddKey_EU(nameof(RadioButton_EU_Insert));
			RadioButton_EU_Home = AddKey_EU(nameof(RadioButton_EU_Home));
			RadioButton_EU_PageUp = AddKey_EU(nameof(RadioButton_EU_PageUp));
			RadioButton_EU_Delete = AddKey_EU(nameof(RadioButton_EU_Delete));
			RadioButton_EU_End = AddKey_EU(nameof(RadioButton_EU_End));
			RadioButton_EU_PageDown = AddKey_EU(nameof(RadioButton_EU_PageDown));
			RadioButton_EU_UpArrow = AddKey_EU(nameof(RadioButton_EU_UpArrow));
			RadioButton_EU_LeftArrow = AddKey_EU(nameof(RadioButton_EU_LeftArrow));
			RadioButton_EU_DownArrow = AddKey_EU(nameof(RadioButton_EU_DownArrow));
			RadioButton_EU_RightArrow = AddKey_EU(nameof(RadioButton_EU_RightArrow));
			RadioButton_EU_GraveAccentAndTilde = AddKey_EU(nameof(RadioButton_EU_GraveAccentAndTilde));
			RadioButton_EU_1 = AddKey_EU(nameof(RadioButton_EU_1));
			RadioButton_EU_2 = AddKey_EU(nameof(RadioButton_EU_2));
			RadioButton_EU_3 = AddKey_EU(nameof(RadioButton_EU_3));
			RadioButton_EU_4 = AddKey_EU(nameof(RadioButton_EU_4));
			RadioButton_EU_5 = AddKey_EU(nameof(RadioButton_EU_5));
			RadioButton_EU_6 = AddKey_EU(nameof(RadioButton_EU_6));
			RadioButton_EU_7 = AddKey_EU(nameof(RadioButton_EU_7));
			RadioButton_EU_8 = AddKey_EU(nameof(RadioButton_EU_8));
			RadioButton_EU_9 = AddKey_EU(nameof(RadioButton_EU_9));
			RadioButton_EU_0 = AddKey_EU(nameof(RadioButton_EU_0));
			RadioButton_EU_MinusAndUnderscore = AddKey_EU(nameof(RadioButton_EU_MinusAndUnderscore));
			RadioButton_EU_EqualsAndPlus = AddKey_EU(nameof(RadioButton_EU_EqualsAndPlus));
			RadioButton_EU_Backspace = AddKey_EU(nameof(RadioButton_EU_Backspace));
			RadioButton_EU_Tab = AddKey_EU(nameof(RadioButton_EU_Tab));
			RadioButton_EU_Q = AddKey_EU(nameof(RadioButton_EU_Q));
			RadioButton_EU_W = AddKey_EU(nameof(RadioButton_EU_W));
			RadioButton_EU_E = AddKey_EU(nameof(RadioButton_EU_E));
			RadioButton_EU_R = AddKey_EU(nameof(RadioButton_EU_R));
			RadioButton_EU_T = AddKey_EU(nameof(RadioButton_EU_T));
			RadioButton_EU_Y = AddKey_EU(nameof(RadioButton_EU_Y));
			RadioButton_EU_U = AddKey_EU(nameof(RadioButton_EU_U));
			RadioButton_EU_I = AddKey_EU(nameof(RadioButton_EU_I));
			RadioButton_EU_O = AddKey_EU(nameof(RadioButton_EU_O));
			RadioButton_EU_P = AddKey_EU(nameof(RadioButton_EU_P));
			RadioButton_EU_BracketLeft = AddKey_EU(nameof(RadioButton_EU_BracketLeft));
			RadioButton_EU_BracketRight = AddKey_EU(nameof(RadioButton_EU_BracketRight));
			RadioButton_EU_CapsLock = AddKey_EU(nameof(RadioButton_EU_CapsLock));
			RadioButton_EU_A = AddKey_EU(nameof(RadioButton_EU_A));
			RadioButton_EU_S = AddKey_EU(nameof(RadioButton_EU_S));
			RadioButton_EU_D = AddKey_EU(nameof(RadioButton_EU_D));
			RadioButton_EU_F = AddKey_EU(nameof(RadioButton_EU_F));
			RadioButton_EU_G = AddKey_EU(nameof(RadioButton_EU_G));
			RadioButton_EU_H = AddKey_EU(nameof(RadioButton_EU_H));
			RadioButton_EU_J = AddKey_EU(nameof(RadioButton_EU_J));
			RadioButton_EU_K = AddKey_EU(nameof(RadioButton_EU_K));
			RadioButton_EU_L = AddKey_EU(nameof(RadioButton_EU_L));
			RadioButton_EU_SemicolonAndColon = AddKey_EU(nameof(RadioButton_EU_SemicolonAndColon));
			RadioButton_EU_ApostropheAndDoubleQuote = AddKey_EU(nameof(RadioButton_EU_ApostropheAndDoubleQuote));
			RadioButton_EU_LeftShift = AddKey_EU(nameof(RadioButton_EU_LeftShift));
			RadioButton_EU_Z = AddKey_EU(nameof(RadioButton_EU_Z));
			RadioButton_EU_X = AddKey_EU(nameof(RadioButton_EU_X));
			RadioButton_EU_C = AddKey_EU(nameof(RadioButton_EU_C));
			RadioButton_EU_V = AddKey_EU(nameof(RadioButton_EU_V));
			RadioButton_EU_B = AddKey_EU(nameof(RadioButton_EU_B));
			RadioButton_EU_N = AddKey_EU(nameof(RadioButton_EU_N));
			RadioButton_EU_M = AddKey_EU(nameof(RadioButton_EU_M));
			RadioButton_EU_CommaAndLessThan = AddKey_EU(nameof(RadioButton_EU_CommaAndLessThan));
			RadioButton_EU_PeriodAndBiggerThan = AddKey_EU(nameof(RadioButton_EU_PeriodAndBiggerThan));
			RadioButton_EU_SlashAndQuestionMark = AddKey_EU(nameof(RadioButton_EU_SlashAndQuestionMark));
			RadioButton_EU_RightShift = AddKey_EU(nameof(RadioButton_EU_RightShift));
			RadioButton_EU_LeftCtrl = AddKey_EU(nameof(RadioButton_EU_LeftCtrl));
			RadioButton_EU_LeftGui = AddKey_EU(nameof(RadioButton_EU_LeftGui));
			RadioButton_EU_LeftAlt = AddKey_EU(nameof(RadioButton_EU_LeftAlt));
			RadioButton_EU_Space = AddKey_EU(nameof(RadioButton_EU_Space));
			RadioButton_EU_RightAlt = AddKey_EU(nameof(RadioButton_EU_RightAlt));
			RadioButton_EU_RightGui = AddKey_EU(nameof(RadioButton_EU_RightGui));
			RadioButton_EU_dragon = AddKey_EU(nameof(RadioButton_EU_dragon));
			RadioButton_EU_RightCtrl = AddKey_EU(nameof(RadioButton_EU_RightCtrl));
			RadioButton_EU_Enter = AddKey_EU(nameof(RadioButton_EU_Enter));
			RadioButton_EU_Code42 = AddKey_EU(nameof(RadioButton_EU_Code42));
			RadioButton_EU_Code45 = AddKey_EU(nameof(RadioButton_EU_Code45));

			LayoutRoot_JP = AddGrid(LayoutRoot, nameof(LayoutRoot_JP));
			bg_jp = AddImage(LayoutRoot_JP, nameof(bg_jp));
			bg_jp_key = AddImage(LayoutRoot_JP, nameof(bg_jp_key));
			RadioButton_JP_Escape = AddKey_JP(nameof(RadioButton_JP_Escape));
			RadioButton_JP_F1 = AddKey_JP(nameof(RadioButton_JP_F1));
			RadioButton_JP_F2 = AddKey_JP(nameof(RadioButton_JP_F2));
			RadioButton_JP_F3 = AddKey_JP(nameof(RadioButton_JP_F3));
			RadioButton_JP_F4 = AddKey_JP(nameof(RadioButton_JP_F4));
			RadioButton_JP_F5 = AddKey_JP(nameof(RadioButton_JP_F5));
			RadioButton_JP_F6 = AddKey_JP(nameof(RadioButton_JP_F6));
			RadioButton_JP_F7 = AddKey_JP(nameof(RadioButton_JP_F7));
			RadioButton_JP_F8 = AddKey_JP(nameof(RadioButton_JP_F8));
			RadioButton_JP_F9 = AddKey_JP(nameof(RadioButton_JP_F9));
			RadioButton_JP_F10 = AddKey_JP(nameof(RadioButton_JP_F10));
			RadioButton_JP_F11 = AddKey_JP(nameof(RadioButton_JP_F11));
			RadioButton_JP_F12 = AddKey_JP(nameof(RadioButton_JP_F12));
			RadioButton_JP_PrintScreen = AddKey_JP(nameof(RadioButton_JP_PrintScreen));
			RadioButton_JP_ScrollLock = AddKey_JP(nameof(RadioButton_JP_ScrollLock));
			RadioButton_JP_PauseBreak = AddKey_JP(nameof(RadioButton_JP_PauseBreak));
			RadioButton_JP_Insert = AddKey_JP(nameof(RadioButton_JP_Insert));
			RadioButton_JP_Home = AddKey_JP(nameof(RadioButton_JP_Home));
			RadioButton_JP_PageUp = AddKey_JP(nameof(RadioButton_JP_PageUp));
			RadioButton_JP_Delete = AddKey_JP(nameof(RadioButton_JP_Delete));
			RadioButton_JP_End = AddKey_JP(nameof(RadioButton_JP_End));
			RadioButton_JP_PageDown = AddKey_JP(nameof(RadioButton_JP_PageDown));
			RadioButton_JP_UpArrow = AddKey_JP(nameof(RadioButton_JP_UpArrow));
			RadioButton_JP_LeftArrow = AddKey_JP(nameof(RadioButton_JP_LeftArrow));
			RadioButton_JP_DownArrow = AddKey_JP(nameof(RadioButton_JP_DownArrow));
			RadioButton_JP_RightArrow = AddKey_JP(nameof(RadioButton_JP_RightArrow));
			RadioButton_JP_GraveAccentAndTilde = AddKey_JP(nameof(RadioButton_JP_GraveAccentAndTilde));
			RadioButton_JP_1 = AddKey_JP(nameof(RadioButton_JP_1));
			RadioButton_JP_2 = AddKey_JP(nameof(RadioButton_JP_2));
			RadioButton_JP_3 = AddKey_JP(nameof(RadioButton_JP_3));
			RadioButton_JP_4 = AddKey_JP(nameof(RadioButton_JP_4));
			RadioButton_JP_5 = AddKey_JP(nameof(RadioButton_JP_5));
			RadioButton_JP_6 = AddKey_JP(nameof(RadioButton_JP_6));
			RadioButton_JP_7 = AddKey_JP(nameof(RadioButton_JP_7));
			RadioButton_JP_8 = AddKey_JP(nameof(RadioButton_JP_8));
			RadioButton_JP_9 = AddKey_JP(nameof(RadioButton_JP_9));
			RadioButton_JP_0 = AddKey_JP(nameof(RadioButton_JP_0));
			RadioButton_JP_MinusAndUnderscore = AddKey_JP(nameof(RadioButton_JP_MinusAndUnderscore));
			RadioButton_JP_EqualsAndPlus = AddKey_JP(nameof(RadioButton_JP_EqualsAndPlus));
			RadioButton_JP_Backspace = AddKey_JP(nameof(RadioButton_JP_Backspace));
			RadioButton_JP_Tab = AddKey_JP(nameof(RadioButton_JP_Tab));
			RadioButton_JP_Q = AddKey_JP(nameof(RadioButton_JP_Q));
			RadioButton_JP_W = AddKey_JP(nameof(RadioButton_JP_W));
			RadioButton_JP_E = AddKey_JP(nameof(RadioButton_JP_E));
			RadioButton_JP_R = AddKey_JP(nameof(RadioButton_JP_R));
			RadioButton_JP_T = AddKey_JP(nameof(RadioButton_JP_T));
			RadioButton_JP_Y = AddKey_JP(nameof(RadioButton_JP_Y));
			RadioButton_JP_U = AddKey_JP(nameof(RadioButton_JP_U));
			RadioButton_JP_I = AddKey_JP(nameof(RadioButton_JP_I));
			RadioButton_JP_O = AddKey_JP(nameof(RadioButton_JP_O));
			RadioButton_JP_P = AddKey_JP(nameof(RadioButton_JP_P));
			RadioButton_JP_BracketLeft = AddKey_JP(nameof(RadioButton_JP_BracketLeft));
			RadioButton_JP_BracketRight = AddKey_JP(nameof(RadioButton_JP_BracketRight));
			RadioButton_JP_CapsLock = AddKey_JP(nameof(RadioButton_JP_CapsLock));
			RadioButton_JP_A = AddKey_JP(nameof(RadioButton_JP_A));
			RadioButton_JP_S = AddKey_JP(nameof(RadioButton_JP_S));
			RadioButton_JP_D = AddKey_JP(nameof(RadioButton_JP_D));
			RadioButton_JP_F = AddKey_JP(nameof(RadioButton_JP_F));
			RadioButton_JP_G = AddKey_JP(nameof(RadioButton_JP_G));
			RadioButton_JP_H = AddKey_JP(nameof(RadioButton_JP_H));
			RadioButton_JP_J = AddKey_JP(nameof(RadioButton_JP_J));
			RadioButton_JP_K = AddKey_JP(nameof(RadioButton_JP_K));
			RadioButton_JP_L = AddKey_JP(nameof(RadioButton_JP_L));
			RadioButton_JP_SemicolonAndColon = AddKey_JP(nameof(RadioButton_JP_SemicolonAndColon));
			RadioButton_JP_ApostropheAndDoubleQuote = AddKey_JP(nameof(RadioButton_JP_ApostropheAndDoubleQuote));
			RadioButton_JP_LeftShift = AddKey_JP(nameof(RadioButton_JP_LeftShift));
			RadioButton_JP_Z = AddKey_JP(nameof(RadioButton_JP_Z));
			RadioButton_JP_X = AddKey_JP(nameof(RadioButton_JP_X));
			RadioButton_JP_C = AddKey_JP(nameof(RadioButton_JP_C));
			RadioButton_JP_V = AddKey_JP(nameof(RadioButton_JP_V));
			RadioButton_JP_B = AddKey_JP(nameof(RadioButton_JP_B));
			RadioButton_JP_N = AddKey_JP(nameof(RadioButton_JP_N));
			RadioButton_JP_M = AddKey_JP(nameof(RadioButton_JP_M));
			RadioButton_JP_CommaAndLessThan = AddKey_JP(nameof(RadioButton_JP_CommaAndLessThan));
			RadioButton_JP_PeriodAndBiggerThan = AddKey_JP(nameof(RadioButton_JP_PeriodAndBiggerThan));
			RadioButton_JP_SlashAndQuestionMark = AddKey_JP(nameof(RadioButton_JP_SlashAndQuestionMark));
			RadioButton_JP_RightShift = AddKey_JP(nameof(RadioButton_JP_RightShift));
			RadioButton_JP_LeftCtrl = AddKey_JP(nameof(RadioButton_JP_LeftCtrl));
			RadioButton_JP_LeftGui = AddKey_JP(nameof(RadioButton_JP_LeftGui));
			RadioButton_JP_JP4 = AddKey_JP(nameof(RadioButton_JP_JP4));
			RadioButton_JP_Space = AddKey_JP(nameof(RadioButton_JP_Space));
			RadioButton_JP_JP5 = AddKey_JP(nameof(RadioButton_JP_JP5));
			RadioButton_JP_RightAlt = AddKey_JP(nameof(RadioButton_JP_RightAlt));
			RadioButton_JP_dragon = AddKey_JP(nameof(RadioButton_JP_dragon));
			RadioButton_JP_RightCtrl = AddKey_JP(nameof(RadioButton_JP_RightCtrl));
			RadioButton_JP_Enter = AddKey_JP(nameof(RadioButton_JP_Enter));
			RadioButton_JP_LeftAlt = AddKey_JP(nameof(RadioButton_JP_LeftAlt));
			RadioButton_JP_JP2 = AddKey_JP(nameof(RadioButton_JP_JP2));
			RadioButton_JP_JP3 = AddKey_JP(nameof(RadioButton_JP_JP3));
			RadioButton_JP_RightGui = AddKey_JP(nameof(RadioButton_JP_RightGui));
			RadioButton_JP_JP1 = AddKey_JP(nameof(RadioButton_JP_JP1));
		}

		/// <summary>
		/// The element is named and registered before it is appended. A duplicate name therefore
		/// throws before the element joins the tree. Returning the element typed as T lets each
		/// caller create it and store it in its field in one expression.
		/// </summary>
		private T AddElement<T>(Panel parent, T element, string name) where T : FrameworkElement {
			element.Name = name;
			RegisterName(name, element);
			parent.Children.Add(element);
			return element;
		}

		/// <summary>
		/// Thin wrappers over AddElement that fix the element type. Each returns the new child of
		/// parent with its name registered.
		/// </summary>
		private Path AddPath(Panel parent, string name) {
			return AddElement(parent, new Path(), name);
		}

		private Canvas AddCanvas(Panel parent, string name) {
			return AddElement(parent, new Canvas(), name);
		}

		private Grid AddGrid(Panel parent, string name) {
			return AddElement(parent, new Grid(), name);
		}

		private Image AddImage(Panel parent, string name) {
			return AddElement(parent, new Image(), name);
		}

		/// <summary>
		/// Creates a key path in LayoutRoot_US and subscribes the US enter, leave and down
		/// handlers. PreviewMouseLeftButtonDown is a tunnelling event, so the down handler runs
		/// before any bubbling MouseLeftButtonDown raised on the key.
		/// </summary>
		private Path AddKey_US(string name) {
			Path key = AddPath(LayoutRoot_US, name);
			key.MouseEnter += new MouseEventHandler(GK50LP_TKL_MouseEnter);
			key.MouseLeave += new MouseEventHandler(GK50LP_TKL_MouseLeave);
			key.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(GK50LP_TKL_MouseDown);
			return key;
		}

		/// <summary>
		/// Same as AddKey_US for LayoutRoot_EU with the _EU handlers. The subscription order
		/// differs from the US version, but the handlers are on separate events, so behaviour is
		/// unaffected.
		/// </summary>
		private Path AddKey_EU(string name) {
			Path key = AddPath(LayoutRoot_EU, name);
			key.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(GK50LP_TKL_MouseDown_EU);
			key.MouseEnter += new MouseEventHandler(GK50LP_TKL_MouseEnter_EU);
			key.MouseLeave += new MouseEventHandler(GK50LP_TKL_MouseLeave_EU);
			return key;
		}

		/// <summary>
		/// Same pattern for LayoutRoot_JP with the _JP handlers. If the grid field were still null,
		/// AddElement would register the name and then fail when adding to the parent.
		/// </summary>
		private Path AddKey_JP(string name) {
			Path key = AddPath(LayoutRoot_JP, name);
			key.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(GK50LP_TKL_MouseDown_JP);
			key.MouseEnter += new MouseEventHandler(GK50LP_TKL_MouseEnter_JP);
			key.MouseLeave += new MouseEventHandler(GK50LP_TKL_MouseLeave_JP);
			return key;
		}
    }

}
