/*
 * Builds the panel's whole element tree in code. It installs a fresh name scope, makes a root Grid
 * the control's content and then adds children in a fixed order: the bottom image, the LED canvas,
 * the Animation1 grid with its many named canvases of paths, the top image, the Animation2 grid
 * and the Animation5 stack panel, and last the US, EU and JP layout grids with their key paths.
 * Every element is created through AddElement, which names it, registers it in that scope and
 * attaches it to its parent, so later lookups by name resolve to these instances. The key helpers
 * also attach this class's STRIKE600 mouse handlers, choosing the set by layout.
 * InitializeComponent must run before any field here is read, and each layout grid must exist
 * before its keys are added.
 */
using CS_CommonAPI;
using System.Collections.Concurrent;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Shapes;

namespace UC_Mystic_Light.Animation_3rd
{
    /// <summary>
    /// UC_Panel_STRIKE600.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_STRIKE600 : UserControl
    {
        /// <summary>
        /// The root grid and its child containers, all created in InitializeComponent; the three
        /// layout grids each hold one layout's key paths.
        /// </summary>
        internal Grid LayoutRoot, Animation1, Animation2, LayoutRoot_US, LayoutRoot_EU, LayoutRoot_JP;

        /// <summary>
        /// Image_Bottom and Image_Top are direct children of LayoutRoot, placed before and after
        /// Animation1, while each Image_LayoutRoot_* is the first child of its layout grid.
        /// </summary>
        internal Image Image_Bottom, Image_Top, Image_LayoutRoot_US, Image_LayoutRoot_EU, Image_LayoutRoot_JP;

        /// <summary>
        /// Added to LayoutRoot after Animation2, with no children of its own here.
        /// </summary>
        internal StackPanel Animation5;

        /// <summary>
        /// Lives inside Animation2 after the five key paths there.
        /// </summary>
        internal TextBlock PressAnyKey;

        /// <summary>
        /// Canvases grouping effect paths inside Animation1, except LED_Key, which sits directly
        /// under LayoutRoot; the Spiral and Overlap canvases each hold two part canvases rather
        /// than paths.
        /// </summary>
        internal Canvas LED_Key,
            RadarSwirl_RGB_cl_part1, RadarSwirl_RGB_cl_part2, RadarSwirl_RGB_count_part1, RadarSwirl_RGB_count_part2,
            RadarSwirl_single_cl_part1, RadarSwirl_single_cl_part2, RadarSwirl_single_count_part1, RadarSwirl_single_count_part2,
            Reactive, Reactive_R, Horizon_outward, Horizon_inward, Horizon_outward_R, Horizon_inward_R,
            Ripple_outward, Ripple_inward, Ripple_outward_R, Ripple_inward_R,
            Spiral_Counterclockwise, Spiral_Counterclockwise_part1, Spiral_Counterclockwise_part2,
            Spiral_Clockwise, Spiral_Clockwise_part1, Spiral_Clockwise_part2,
            Rainbow_Counterclockwise, Rainbow_Clockwise, Reactive_area, Reactive_R_area,
            Overlap, Overlap_part1, Overlap_part2, Overlap_Ripple_outward;

        /// <summary>
        /// Empty Path elements, each registered under its own field name and placed in the canvas
        /// or grid listed for it in InitializeComponent; their geometry and brushes are not set in
        /// this class.
        /// </summary>
        internal Path LED, LED_circle,
            c1, c2, c3, c4, c5, c6, c7, c8, c9, c10,
            c1_1, c2_2, c3_3, c4_4, c5_5, c6_6, c7_7, c8_8, c9_9,
            c11, c12, c13, c14, c15, c16, c17, c18, c19, c20,
            c1_2, c2_1, c3_1, c4_1, c5_1, c6_1, c7_1, c8_1, c9_1,
            c21, c22, c23, c24, c25, c26, c27, c28, c29, c30,
            c1_3, c2_3, c3_2, c4_2, c5_2, c6_2, c7_2, c8_2, c9_2,
            c31, c32, c33, c34, c35, c36, c37, c38, c39, c40,
            c1_4, c2_4, c3_4, c4_3, c5_3, c6_3, c7_3, c8_3, c9_3,
            Radar_RGB_0, Radar_RGB_1, Radar_RGB_2, Radar_single_0, Radar_single_1, Radar_single_2, ColorCycle,
            Wave_right_R, Wave_left_R, Wave_down_R, Wave_up_R, Wave_right, Wave_left, Wave_up, Wave_down,
            m, s, i, m1, s1, i1,
            p_m, p_s, p_i, p_m1, p_s1, p_i1, p_m2, p_s2, p_i2, p_m3, p_s3, p_i3,
            p_m4, p_s4, p_i4, p_m5, p_s5, p_i5, p_m6, p_s6, p_i6, p_m7, p_s7, p_i7,
            c41, c42, c43, c44, c45, c46, c47, c48, c49, c50,
            c1_5, c2_5, c3_5, c4_5, c5_4, c6_4, c7_4, c8_4, c9_4,
            c51, c52, c53, c54, c55, c56, c57, c58, c59, c60,
            c1_6, c2_6, c3_6, c4_6, c5_6, c6_5, c7_5, c8_5, c9_5,
            c61, c62, c63, c64, c65, c66, c67, c68, c69,
            c70, c71, c72, c73, c74, c75, c76, c77, c78,
            m2, s2, i2, m3, s3, i3,
            c79, c80, c81, c82, c83, c84, c85, c86, c87, c88,
            c1_7, c2_7, c3_7, c4_7, c5_7, c6_7, c7_6, c8_6, c9_6,
            p_enter, p_b,
            enter_key, b_key, m_key, s_key, i_key;

        /// <summary>
        /// US-layout key paths, assigned through AddKeyUS so they sit in LayoutRoot_US and carry
        /// the STRIKE600_MouseEnter, STRIKE600_MouseLeave and STRIKE600_MouseDown handlers.
        /// </summary>
        internal Path RadioButton_Escape, RadioButton_F1, RadioButton_F2, RadioButton_F3, RadioButton_F4, RadioButton_F5, RadioButton_F6,
            RadioButton_F7, RadioButton_F8, RadioButton_F9, RadioButton_F10, RadioButton_F11, RadioButton_F12,
            RadioButton_PrintScreen, RadioButton_ScrollLock, RadioButton_PauseBreak, RadioButton_GraveAccentAndTilde,
            RadioButton_1, RadioButton_2, RadioButton_3, RadioButton_4, RadioButton_5, RadioButton_6, RadioButton_7, RadioButton_8, RadioButton_9, RadioButton_0,
            RadioButton_MinusAndUnderscore, RadioButton_EqualsAndPlus, RadioButton_Backspace,
            RadioButton_Insert, RadioButton_Home, RadioButton_PageUp, RadioButton_Delete, RadioButton_End, RadioButton_PageDown,
            RadioButton_UpArrow, RadioButton_LeftArrow, RadioButton_DownArrow, RadioButton_RightArrow,
            RadioButton_Q, RadioButton_W, RadioButton_E, RadioButton_R, RadioButton_T, RadioButton_Y, RadioButton_U, RadioButton_I, RadioButton_O, RadioButton_P,
            RadioButton_BracketLeft, RadioButton_BracketRight,
            RadioButton_A, RadioButton_S, RadioButton_D, RadioButton_F, RadioButton_G, RadioButton_H, RadioButton_J, RadioButton_K, RadioButton_L,
            RadioButton_SemicolonAndColon, RadioButton_ApostropheAndDoubleQuote,
            RadioButton_Z, RadioButton_X, RadioButton_C, RadioButton_V, RadioButton_B, RadioButton_N, RadioButton_M,
            RadioButton_CommaAndLessThan, RadioButton_PeriodAndBiggerThan, RadioButton_SlashAndQuestionMark,
            RadioButton_RightCtrl, RadioButton_MM, RadioButton_RightAlt, RadioButton_LeftAlt, RadioButton_LeftGui, RadioButton_LeftCtrl,
            RadioButton_Backslash, RadioButton_Enter, RadioButton_RightShift, RadioButton_LeftShift, RadioButton_CapsLock, RadioButton_Tab, RadioButton_Space,
            RadioButton_NumLock, RadioButton_KeypadSlash, RadioButton_KeypadAsterisk,
            RadioButton_Keypad7, RadioButton_Keypad8, RadioButton_Keypad9, RadioButton_Keypad4, RadioButton_Keypad5, RadioButton_Keypad6,
            RadioButton_Keypad1, RadioButton_Keypad2, RadioButton_Keypad3, RadioButton_Keypad0,
            RadioButton_KeypadComma, RadioButton_KeypadMinus, RadioButton_KeypadPlus, RadioButton_KeypadEnter, RadioButton_RightGui,
            RadioButton_back, RadioButton_play_pause, RadioButton_next, RadioButton_mute;

        /// <summary>
        /// EU-layout key paths, assigned through AddKeyEU into LayoutRoot_EU with the _EU handlers;
        /// this set has TildeHashtag, which the US set lacks.
        /// </summary>
        internal Path RadioButton_EU_Escape, RadioButton_EU_F1, RadioButton_EU_F2, RadioButton_EU_F3, RadioButton_EU_F4, RadioButton_EU_F5, RadioButton_EU_F6,
            RadioButton_EU_F7, RadioButton_EU_F8, RadioButton_EU_F9, RadioButton_EU_F10, RadioButton_EU_F11, RadioButton_EU_F12,
            RadioButton_EU_PrintScreen, RadioButton_EU_ScrollLock, RadioButton_EU_PauseBreak, RadioButton_EU_GraveAccentAndTilde,
            RadioButton_EU_1, RadioButton_EU_2, RadioButton_EU_3, RadioButton_EU_4, RadioButton_EU_5, RadioButton_EU_6, RadioButton_EU_7, RadioButton_EU_8, RadioButton_EU_9, RadioButton_EU_0,
            RadioButton_EU_MinusAndUnderscore, RadioButton_EU_EqualsAndPlus, RadioButton_EU_Backspace,
            RadioButton_EU_Insert, RadioButton_EU_Home, RadioButton_EU_PageUp, RadioButton_EU_Delete, RadioButton_EU_End, RadioButton_EU_PageDown,
            RadioButton_EU_UpArrow, RadioButton_EU_LeftArrow, RadioButton_EU_DownArrow, RadioButton_EU_RightArrow,
            RadioButton_EU_Q, RadioButton_EU_W, RadioButton_EU_E, RadioButton_EU_R, RadioButton_EU_T, RadioButton_EU_Y, RadioButton_EU_U, RadioButton_EU_I, RadioButton_EU_O, RadioButton_EU_P,
            RadioButton_EU_BracketLeft, RadioButton_EU_BracketRight,
            RadioButton_EU_A, RadioButton_EU_S, RadioButton_EU_D, RadioButton_EU_F, RadioButton_EU_G, RadioButton_EU_H, RadioButton_EU_J, RadioButton_EU_K, RadioButton_EU_L,
            RadioButton_EU_SemicolonAndColon, RadioButton_EU_ApostropheAndDoubleQuote,
            RadioButton_EU_Z, RadioButton_EU_X, RadioButton_EU_C, RadioButton_EU_V, RadioButton_EU_B, RadioButton_EU_N, RadioButton_EU_M,
            RadioButton_EU_CommaAndLessThan, RadioButton_EU_PeriodAndBiggerThan, RadioButton_EU_SlashAndQuestionMark,
            RadioButton_EU_RightCtrl, RadioButton_EU_MM, RadioButton_EU_RightAlt, RadioButton_EU_LeftAlt, RadioButton_EU_LeftGui, RadioButton_EU_LeftCtrl,
            RadioButton_EU_TildeHashtag, RadioButton_EU_RightShift, RadioButton_EU_LeftShift, RadioButton_EU_CapsLock, RadioButton_EU_Tab, RadioButton_EU_Space,
            RadioButton_EU_NumLock, RadioButton_EU_KeypadSlash, RadioButton_EU_KeypadAsterisk,
            RadioButton_EU_Keypad7, RadioButton_EU_Keypad8, RadioButton_EU_Keypad9, RadioButton_EU_Keypad4, RadioButton_EU_Keypad5, RadioButton_EU_Keypad6,
            RadioButton_EU_Keypad1, RadioButton_EU_Keypad2, RadioButton_EU_Keypad3, RadioButton_EU_Keypad0,
            RadioButton_EU_KeypadComma, RadioButton_EU_KeypadMinus, RadioButton_EU_KeypadPlus, RadioButton_EU_KeypadEnter, RadioButton_EU_RightGui,
            RadioButton_EU_Enter, RadioButton_EU_Backslash,
            RadioButton_EU_back, RadioButton_EU_play_pause, RadioButton_EU_next, RadioButton_EU_mute;

        /// <summary>
        /// JP-layout key paths, assigned through AddKeyJP into LayoutRoot_JP with the _JP handlers;
        /// this set has dragon and JP1 to JP6 but no Backslash or RightAlt.
        /// </summary>
        internal Path RadioButton_JP_Escape, RadioButton_JP_F1, RadioButton_JP_F2, RadioButton_JP_F3, RadioButton_JP_F4, RadioButton_JP_F5, RadioButton_JP_F6,
            RadioButton_JP_F7, RadioButton_JP_F8, RadioButton_JP_F9, RadioButton_JP_F10, RadioButton_JP_F11, RadioButton_JP_F12,
            RadioButton_JP_PrintScreen, RadioButton_JP_ScrollLock, RadioButton_JP_PauseBreak, RadioButton_JP_GraveAccentAndTilde,
            RadioButton_JP_1, RadioButton_JP_2, RadioButton_JP_3, RadioButton_JP_4, RadioButton_JP_5, RadioButton_JP_6, RadioButton_JP_7, RadioButton_JP_8, RadioButton_JP_9, RadioButton_JP_0,
            RadioButton_JP_MinusAndUnderscore, RadioButton_JP_EqualsAndPlus, RadioButton_JP_Backspace,
            RadioButton_JP_Insert, RadioButton_JP_Home, RadioButton_JP_PageUp, RadioButton_JP_Delete, RadioButton_JP_End, RadioButton_JP_PageDown,
            RadioButton_JP_UpArrow, RadioButton_JP_LeftArrow, RadioButton_JP_DownArrow, RadioButton_JP_RightArrow,
            RadioButton_JP_Q, RadioButton_JP_W, RadioButton_JP_E, RadioButton_JP_R, RadioButton_JP_T, RadioButton_JP_Y, RadioButton_JP_U, RadioButton_JP_I, RadioButton_JP_O, RadioButton_JP_P,
            RadioButton_JP_BracketLeft, RadioButton_JP_BracketRight,
            RadioButton_JP_A, RadioButton_JP_S, RadioButton_JP_D, RadioButton_JP_F, RadioButton_JP_G, RadioButton_JP_H, RadioButton_JP_J, RadioButton_JP_K, RadioButton_JP_L,
            RadioButton_JP_SemicolonAndColon, RadioButton_JP_ApostropheAndDoubleQuote,
            RadioButton_JP_Z, RadioButton_JP_X, RadioButton_JP_C, RadioButton_JP_V, RadioButton_JP_B, RadioButton_JP_N, RadioButton_JP_M,
            RadioButton_JP_CommaAndLessThan, RadioButton_JP_PeriodAndBiggerThan, RadioButton_JP_SlashAndQuestionMark,
            RadioButton_JP_RightCtrl, RadioButton_JP_dragon, RadioButton_JP_JP6, RadioButton_JP_LeftAlt, RadioButton_JP_LeftGui, RadioButton_JP_LeftCtrl,
            RadioButton_JP_RightShift, RadioButton_JP_LeftShift, RadioButton_JP_CapsLock, RadioButton_JP_Tab, RadioButton_JP_Space,
            RadioButton_JP_NumLock, RadioButton_JP_KeypadSlash, RadioButton_JP_KeypadAsterisk,
            RadioButton_JP_Keypad7, RadioButton_JP_Keypad8, RadioButton_JP_Keypad9, RadioButton_JP_Keypad4, RadioButton_JP_Keypad5, RadioButton_JP_Keypad6,
            RadioButton_JP_Keypad1, RadioButton_JP_Keypad2, RadioButton_JP_Keypad3, RadioButton_JP_Keypad0,
            RadioButton_JP_KeypadComma, RadioButton_JP_KeypadMinus, RadioButton_JP_KeypadPlus, RadioButton_JP_KeypadEnter, RadioButton_JP_RightGui,
            RadioButton_JP_Enter, RadioButton_JP_JP2, RadioButton_JP_JP3, RadioButton_JP_JP1, RadioButton_JP_JP5, RadioButton_JP_JP4,
            RadioButton_JP_back, RadioButton_JP_play_pause, RadioButton_JP_next, RadioButton_JP_mute;

        /// <summary>
        /// 建立面板版面與按鍵事件
        /// </summary>
        public void InitializeComponent()
        {
            NameScope.SetNameScope(this, new NameScope());

            LayoutRoot = new Grid { Name = nameof(LayoutRoot) };
            RegisterName(nameof(LayoutRoot), LayoutRoot);
            Content = LayoutRoot;

            Image_Bottom = AddElement(LayoutRoot, new Image(), nameof(Image_Bottom));

            LED_Key = AddCanvas(LayoutRoot, nameof(LED_Key));
            LED = AddPath(LED_Key, nameof(LED));
            LED_circle = AddPath(LED_Key, nameof(LED_circle));

            Animation1 = AddElement(LayoutRoot, new Grid(), nameof(Animation1));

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
            Wave_left_R = AddPath(Animation1, nameof(Wave_left_R));
            Wave_down_R = AddPath(Animation1, nameof(Wave_down_R));
            Wave_up_R = AddPath(Animation1, nameof(Wave_up_R));
            Wave_right = AddPath(Animation1, nameof(Wave_right));
            Wave_left = AddPath(Animation1, nameof(Wave_left));
            Wave_up = AddPath(Animation1, nameof(Wave_up));
            Wave_down = AddPath(Animation1, nameof(Wave_down));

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

            Ripple_outward = AddCanvas(Animation1, nameof(Ripple_outward));
            p_m4 = AddPath(Ripple_outward, nameof(p_m4));
            p_s4 = AddPath(Ripple_outward, nameof(p_s4));
            p_i4 = AddPath(Ripple_outward, nameof(p_i4));

            Ripple_inward = AddCanvas(Animation1, nameof(Ripple_inward));
            p_m5 = AddPath(Ripple_inward, nameof(p_m5));
            p_s5 = AddPath(Ripple_inward, nameof(p_s5));
            p_i5 = AddPath(Ripple_inward, nameof(p_i5));

            Ripple_outward_R = AddCanvas(Animation1, nameof(Ripple_outward_R));
            p_m6 = AddPath(Ripple_outward_R, nameof(p_m6));
            p_s6 = AddPath(Ripple_outward_R, nameof(p_s6));
            p_i6 = AddPath(Ripple_outward_R, nameof(p_i6));

            Ripple_inward_R = AddCanvas(Animation1, nameof(Ripple_inward_R));
            p_m7 = AddPath(Ripple_inward_R, nameof(p_m7));
            p_s7 = AddPath(Ripple_inward_R, nameof(p_s7));
            p_i7 = AddPath(Ripple_inward_R, nameof(p_i7));

            Spiral_Counterclockwise = AddCanvas(Animation1, nameof(Spiral_Counterclockwise));
            Spiral_Counterclockwise_part1 = AddCanvas(Spiral_Counterclockwise, nameof(Spiral_Counterclockwise_part1));
            c41 = AddPath(Spiral_Counterclockwise_part1, nameof(c41));
            c42 = AddPath(Spiral_Counterclockwise_part1, nameof(c42));
            c43 = AddPath(Spiral_Counterclockwise_part1, nameof(c43));
            c44 = AddPath(Spiral_Counterclockwise_part1, nameof(c44));
            c45 = AddPath(Spiral_Counterclockwise_part1, nameof(c45));
            c46 = AddPath(Spiral_Counterclockwise_part1, nameof(c46));
            c47 = AddPath(Spiral_Counterclockwise_part1, nameof(c47));
            c48 = AddPath(Spiral_Counterclockwise_part1, nameof(c48));
            c49 = AddPath(Spiral_Counterclockwise_part1, nameof(c49));
            c50 = AddPath(Spiral_Counterclockwise_part1, nameof(c50));
            Spiral_Counterclockwise_part2 = AddCanvas(Spiral_Counterclockwise, nameof(Spiral_Counterclockwise_part2));
            c1_5 = AddPath(Spiral_Counterclockwise_part2, nameof(c1_5));
            c2_5 = AddPath(Spiral_Counterclockwise_part2, nameof(c2_5));
            c3_5 = AddPath(Spiral_Counterclockwise_part2, nameof(c3_5));
            c4_5 = AddPath(Spiral_Counterclockwise_part2, nameof(c4_5));
            c5_4 = AddPath(Spiral_Counterclockwise_part2, nameof(c5_4));
            c6_4 = AddPath(Spiral_Counterclockwise_part2, nameof(c6_4));
            c7_4 = AddPath(Spiral_Counterclockwise_part2, nameof(c7_4));
            c8_4 = AddPath(Spiral_Counterclockwise_part2, nameof(c8_4));
            c9_4 = AddPath(Spiral_Counterclockwise_part2, nameof(c9_4));

            Spiral_Clockwise = AddCanvas(Animation1, nameof(Spiral_Clockwise));
            Spiral_Clockwise_part1 = AddCanvas(Spiral_Clockwise, nameof(Spiral_Clockwise_part1));
            c51 = AddPath(Spiral_Clockwise_part1, nameof(c51));
            c52 = AddPath(Spiral_Clockwise_part1, nameof(c52));
            c53 = AddPath(Spiral_Clockwise_part1, nameof(c53));
            c54 = AddPath(Spiral_Clockwise_part1, nameof(c54));
            c55 = AddPath(Spiral_Clockwise_part1, nameof(c55));
            c56 = AddPath(Spiral_Clockwise_part1, nameof(c56));
            c57 = AddPath(Spiral_Clockwise_part1, nameof(c57));
            c58 = AddPath(Spiral_Clockwise_part1, nameof(c58));
            c59 = AddPath(Spiral_Clockwise_part1, nameof(c59));
            c60 = AddPath(Spiral_Clockwise_part1, nameof(c60));
            Spiral_Clockwise_part2 = AddCanvas(Spiral_Clockwise, nameof(Spiral_Clockwise_part2));
            c1_6 = AddPath(Spiral_Clockwise_part2, nameof(c1_6));
            c2_6 = AddPath(Spiral_Clockwise_part2, nameof(c2_6));
            c3_6 = AddPath(Spiral_Clockwise_part2, nameof(c3_6));
            c4_6 = AddPath(Spiral_Clockwise_part2, nameof(c4_6));
            c5_6 = AddPath(Spiral_Clockwise_part2, nameof(c5_6));
            c6_5 = AddPath(Spiral_Clockwise_part2, nameof(c6_5));
            c7_5 = AddPath(Spiral_Clockwise_part2, nameof(c7_5));
            c8_5 = AddPath(Spiral_Clockwise_part2, nameof(c8_5));
            c9_5 = AddPath(Spiral_Clockwise_part2, nameof(c9_5));

            Rainbow_Counterclockwise = AddCanvas(Animation1, nameof(Rainbow_Counterclockwise));
            c61 = AddPath(Rainbow_Counterclockwise, nameof(c61));
            c62 = AddPath(Rainbow_Counterclockwise, nameof(c62));
            c63 = AddPath(Rainbow_Counterclockwise, nameof(c63));
            c64 = AddPath(Rainbow_Counterclockwise, nameof(c64));
            c65 = AddPath(Rainbow_Counterclockwise, nameof(c65));
            c66 = AddPath(Rainbow_Counterclockwise, nameof(c66));
            c67 = AddPath(Rainbow_Counterclockwise, nameof(c67));
            c68 = AddPath(Rainbow_Counterclockwise, nameof(c68));
            c69 = AddPath(Rainbow_Counterclockwise, nameof(c69));

            Rainbow_Clockwise = AddCanvas(Animation1, nameof(Rainbow_Clockwise));
            c70 = AddPath(Rainbow_Clockwise, nameof(c70));
            c71 = AddPath(Rainbow_Clockwise, nameof(c71));
            c72 = AddPath(Rainbow_Clockwise, nameof(c72));
            c73 = AddPath(Rainbow_Clockwise, nameof(c73));
            c74 = AddPath(Rainbow_Clockwise, nameof(c74));
            c75 = AddPath(Rainbow_Clockwise, nameof(c75));
            c76 = AddPath(Rainbow_Clockwise, nameof(c76));
            c77 = AddPath(Rainbow_Clockwise, nameof(c77));
            c78 = AddPath(Rainbow_Clockwise, nameof(c78));

            Reactive_area = AddCanvas(Animation1, nameof(Reactive_area));
            m2 = AddPath(Reactive_area, nameof(m2));
            s2 = AddPath(Reactive_area, nameof(s2));
            i2 = AddPath(Reactive_area, nameof(i2));

            Reactive_R_area = AddCanvas(Animation1, nameof(Reactive_R_area));
            m3 = AddPath(Reactive_R_area, nameof(m3));
            s3 = AddPath(Reactive_R_area, nameof(s3));
            i3 = AddPath(Reactive_R_area, nameof(i3));

            Overlap = AddCanvas(Animation1, nameof(Overlap));
            Overlap_part1 = AddCanvas(Overlap, nameof(Overlap_part1));
            c79 = AddPath(Overlap_part1, nameof(c79));
            c80 = AddPath(Overlap_part1, nameof(c80));
            c81 = AddPath(Overlap_part1, nameof(c81));
            c82 = AddPath(Overlap_part1, nameof(c82));
            c83 = AddPath(Overlap_part1, nameof(c83));
            c84 = AddPath(Overlap_part1, nameof(c84));
            c85 = AddPath(Overlap_part1, nameof(c85));
            c86 = AddPath(Overlap_part1, nameof(c86));
            c87 = AddPath(Overlap_part1, nameof(c87));
            c88 = AddPath(Overlap_part1, nameof(c88));
            Overlap_part2 = AddCanvas(Overlap, nameof(Overlap_part2));
            c1_7 = AddPath(Overlap_part2, nameof(c1_7));
            c2_7 = AddPath(Overlap_part2, nameof(c2_7));
            c3_7 = AddPath(Overlap_part2, nameof(c3_7));
            c4_7 = AddPath(Overlap_part2, nameof(c4_7));
            c5_7 = AddPath(Overlap_part2, nameof(c5_7));
            c6_7 = AddPath(Overlap_part2, nameof(c6_7));
            c7_6 = AddPath(Overlap_part2, nameof(c7_6));
            c8_6 = AddPath(Overlap_part2, nameof(c8_6));
            c9_6 = AddPath(Overlap_part2, nameof(c9_6));

            Overlap_Ripple_outward = AddCanvas(Animation1, nameof(Overlap_Ripple_outward));
            p_enter = AddPath(Overlap_Ripple_outward, nameof(p_enter));
            p_b = AddPath(Overlap_Ripple_outward, nameof(p_b));

            Image_Top = AddElement(LayoutRoot, new Image(), nameof(Image_Top));

            Animation2 = AddElement(LayoutRoot, new Grid(), nameof(Animation2));
            enter_key = AddPath(Animation2, nameof(enter_key));
            b_key = AddPath(Animation2, nameof(b_key));
            m_key = AddPath(Animation2, nameof(m_key));
            s_key = AddPath(Animation2, nameof(s_key));
            i_key = AddPath(Animation2, nameof(i_key));
            PressAnyKey = AddElement(Animation2, new TextBlock(), nameof(PressAnyKey));

            Animation5 = AddElement(LayoutRoot, new StackPanel(), nameof(Animation5));

            // US 配置
            LayoutRoot_US = AddElement(LayoutRoot, new Grid(), nameof(LayoutRoot_US));
            Image_LayoutRoot_US = AddElement(LayoutRoot_US, new Image(), nameof(Image_LayoutRoot_US));
            RadioButton_Escape = AddKeyUS(nameof(RadioButton_Escape));
            RadioButton_F1 = AddKeyUS(nameof(RadioButton_F1));
            RadioButton_F2 = AddKeyUS(nameof(RadioButton_F2));
            RadioButton_F3 = AddKeyUS(nameof(RadioButton_F3));
            RadioButton_F4 = AddKeyUS(nameof(RadioButton_F4));
            RadioButton_F5 = AddKeyUS(nameof(RadioButton_F5));
            RadioButton_F6 = AddKeyUS(nameof(RadioButton_F6));
            RadioButton_F7 = AddKeyUS(nameof(RadioButton_F7));
            RadioButton_F8 = AddKeyUS(nameof(RadioButton_F8));
            RadioButton_F9 = AddKeyUS(nameof(RadioButton_F9));
            RadioButton_F10 = AddKeyUS(nameof(RadioButton_F10));
            RadioButton_F11 = AddKeyUS(nameof(RadioButton_F11));
            RadioButton_F12 = AddKeyUS(nameof(RadioButton_F12));
            RadioButton_PrintScreen = AddKeyUS(nameof(RadioButton_PrintScreen));
            RadioButton_ScrollLock = AddKeyUS(nameof(RadioButton_ScrollLock));
            RadioButton_PauseBreak = AddKeyUS(nameof(RadioButton_PauseBreak));
            RadioButton_GraveAccentAndTilde = AddKeyUS(nameof(RadioButton_GraveAccentAndTilde));
            RadioButton_1 = AddKeyUS(nameof(RadioButton_1));
            RadioButton_2 = AddKeyUS(nameof(RadioButton_2));
            RadioButton_3 = AddKeyUS(nameof(RadioButton_3));
            RadioButton_4 = AddKeyUS(nameof(RadioButton_4));
            RadioButton_5 = AddKeyUS(nameof(RadioButton_5));
            RadioButton_6 = AddKeyUS(nameof(RadioButton_6));
            RadioButton_7 = AddKeyUS(nameof(RadioButton_7));
            RadioButton_8 = AddKeyUS(nameof(RadioButton_8));
            RadioButton_9 = AddKeyUS(nameof(RadioButton_9));
            RadioButton_0 = AddKeyUS(nameof(RadioButton_0));
            RadioButton_MinusAndUnderscore = AddKeyUS(nameof(RadioButton_MinusAndUnderscore));
            RadioButton_EqualsAndPlus = AddKeyUS(nameof(RadioButton_EqualsAndPlus));
            RadioButton_Backspace = AddKeyUS(nameof(RadioButton_Backspace));
            RadioButton_Insert = AddKeyUS(nameof(RadioButton_Insert));
            RadioButton_Home = AddKeyUS(nameof(RadioButton_Home));
            RadioButton_PageUp = AddKeyUS(nameof(RadioButton_PageUp));
            RadioButton_Delete = AddKeyUS(nameof(RadioButton_Delete));
            RadioButton_End = AddKeyUS(nameof(RadioButton_End));
            RadioButton_PageDown = AddKeyUS(nameof(RadioButton_PageDown));
            RadioButton_UpArrow = AddKeyUS(nameof(RadioButton_UpArrow));
            RadioButton_LeftArrow = AddKeyUS(nameof(RadioButton_LeftArrow));
            RadioButton_DownArrow = AddKeyUS(nameof(RadioButton_DownArrow));
            RadioButton_RightArrow = AddKeyUS(nameof(RadioButton_RightArrow));
            RadioButton_Q = AddKeyUS(nameof(RadioButton_Q));
            RadioButton_W = AddKeyUS(nameof(RadioButton_W));
            RadioButton_E = AddKeyUS(nameof(RadioButton_E));
            RadioButton_R = AddKeyUS(nameof(RadioButton_R));
            RadioButton_T = AddKeyUS(nameof(RadioButton_T));
            RadioButton_Y = AddKeyUS(nameof(RadioButton_Y));
            RadioButton_U = AddKeyUS(nameof(RadioButton_U));
            RadioButton_I = AddKeyUS(nameof(RadioButton_I));
            RadioButton_O = AddKeyUS(nameof(RadioButton_O));
            RadioButton_P = AddKeyUS(nameof(RadioButton_P));
            RadioButton_BracketLeft = AddKeyUS(nameof(RadioButton_BracketLeft));
            RadioButton_BracketRight = AddKeyUS(nameof(RadioButton_BracketRight));
            RadioButton_A = AddKeyUS(nameof(RadioButton_A));
            RadioButton_S = AddKeyUS(nameof(RadioButton_S));
            RadioButton_D = AddKeyUS(nameof(RadioButton_D));
            RadioButton_F = AddKeyUS(nameof(RadioButton_F));
            RadioButton_G = AddKeyUS(nameof(RadioButton_G));
            RadioButton_H = AddKeyUS(nameof(RadioButton_H));
            RadioButton_J = AddKeyUS(nameof(RadioButton_J));
            RadioButton_K = AddKeyUS(nameof(RadioButton_K));
            RadioButton_L = AddKeyUS(nameof(RadioButton_L));
            RadioButton_SemicolonAndColon = AddKeyUS(nameof(RadioButton_SemicolonAndColon));
            RadioButton_ApostropheAndDoubleQuote = AddKeyUS(nameof(RadioButton_ApostropheAndDoubleQuote));
            RadioButton_Z = AddKeyUS(nameof(RadioButton_Z));
            RadioButton_X = AddKeyUS(nameof(RadioButton_X));
            RadioButton_C = AddKeyUS(nameof(RadioButton_C));
            RadioButton_V = AddKeyUS(nameof(RadioButton_V));
            RadioButton_B = AddKeyUS(nameof(RadioButton_B));
            RadioButton_N = AddKeyUS(nameof(RadioButton_N));
            RadioButton_M = AddKeyUS(nameof(RadioButton_M));
            RadioButton_CommaAndLessThan = AddKeyUS(nameof(RadioButton_CommaAndLessThan));
            RadioButton_PeriodAndBiggerThan = AddKeyUS(nameof(RadioButton_PeriodAndBiggerThan));
            RadioButton_SlashAndQuestionMark = AddKeyUS(nameof(RadioButton_SlashAndQuestionMark));
            RadioButton_RightCtrl = AddKeyUS(nameof(RadioButton_RightCtrl));
            RadioButton_MM = AddKeyUS(nameof(RadioButton_MM));
            RadioButton_RightAlt = AddKeyUS(nameof(RadioButton_RightAlt));
            RadioButton_LeftAlt = AddKeyUS(nameof(RadioButton_LeftAlt));
            RadioButton_LeftGui = AddKeyUS(nameof(RadioButton_LeftGui));
            RadioButton_LeftCtrl = AddKeyUS(nameof(RadioButton_LeftCtrl));
            RadioButton_Backslash = AddKeyUS(nameof(RadioButton_Backslash));
            RadioButton_Enter = AddKeyUS(nameof(RadioButton_Enter));
            RadioButton_RightShift = AddKeyUS(nameof(RadioButton_RightShift));
            RadioButton_LeftShift = AddKeyUS(nameof(RadioButton_LeftShift));
            RadioButton_CapsLock = AddKeyUS(nameof(RadioButton_CapsLock));
            RadioButton_Tab = AddKeyUS(nameof(RadioButton_Tab));
            RadioButton_Space = AddKeyUS(nameof(RadioButton_Space));
            RadioButton_NumLock = AddKeyUS(nameof(RadioButton_NumLock));
            RadioButton_KeypadSlash = AddKeyUS(nameof(RadioButton_KeypadSlash));
            RadioButton_KeypadAsterisk = AddKeyUS(nameof(RadioButton_KeypadAsterisk));
            RadioButton_Keypad7 = AddKeyUS(nameof(RadioButton_Keypad7));
            RadioButton_Keypad8 = AddKeyUS(nameof(RadioButton_Keypad8));
            RadioButton_Keypad9 = AddKeyUS(nameof(RadioButton_Keypad9));
            RadioButton_Keypad4 = AddKeyUS(nameof(RadioButton_Keypad4));
            RadioButton_Keypad5 = AddKeyUS(nameof(RadioButton_Keypad5));
            RadioButton_Keypad6 = AddKeyUS(nameof(RadioButton_Keypad6));
            RadioButton_Keypad1 = AddKeyUS(nameof(RadioButton_Keypad1));
            RadioButton_Keypad2 = AddKeyUS(nameof(RadioButton_Keypad2));
            RadioButton_Keypad3 = AddKeyUS(nameof(RadioButton_Keypad3));
            RadioButton_Keypad0 = AddKeyUS(nameof(RadioButton_Keypad0));
            RadioButton_KeypadComma = AddKeyUS(nameof(RadioButton_KeypadComma));
            RadioButton_KeypadMinus = AddKeyUS(nameof(RadioButton_KeypadMinus));
            RadioButton_KeypadPlus = AddKeyUS(nameof(RadioButton_KeypadPlus));
            RadioButton_KeypadEnter = AddKeyUS(nameof(RadioButton_KeypadEnter));
            RadioButton_RightGui = AddKeyUS(nameof(RadioButton_RightGui));
            RadioButton_back = AddKeyUS(nameof(RadioButton_back));
            RadioButton_play_pause = AddKeyUS(nameof(RadioButton_play_pause));
            RadioButton_next = AddKeyUS(nameof(RadioButton_next));
            RadioButton_mute = AddKeyUS(nameof(RadioButton_mute));

            // EU 配置
            LayoutRoot_EU = AddElement(LayoutRoot, new Grid(), nameof(LayoutRoot_EU));
            Image_LayoutRoot_EU = AddElement(LayoutRoot_EU, new Image(), nameof(Image_LayoutRoot_EU));
            RadioButton_EU_Escape = AddKeyEU(nameof(RadioButton_EU_Escape));
            RadioButton_EU_F1 = AddKeyEU(nameof(RadioButton_EU_F1));
            RadioButton_EU_F2 = AddKeyEU(nameof(RadioButton_EU_F2));
            RadioButton_EU_F3 = AddKeyEU(nameof(RadioButton_EU_F3));
            RadioButton_EU_F4 = AddKeyEU(nameof(RadioButton_EU_F4));
            RadioButton_EU_F5 = AddKeyEU(nameof(RadioButton_EU_F5));
            RadioButton_EU_F6 = AddKeyEU(nameof(RadioButton_EU_F6));
            RadioButton_EU_F7 = AddKeyEU(nameof(RadioButton_EU_F7));
            RadioButton_EU_F8 = AddKeyEU(nameof(RadioButton_EU_F8));
            RadioButton_EU_F9 = AddKeyEU(nameof(RadioButton_EU_F9));
            RadioButton_EU_F10 = AddKeyEU(nameof(RadioButton_EU_F10));
            RadioButton_EU_F11 = AddKeyEU(nameof(RadioButton_EU_F11));
            RadioButton_EU_F12 = AddKeyEU(nameof(RadioButton_EU_F12));
            RadioButton_EU_PrintScreen = AddKeyEU(nameof(RadioButton_EU_PrintScreen));
            RadioButton_EU_ScrollLock = AddKeyEU(nameof(RadioButton_EU_ScrollLock));
            RadioButton_EU_PauseBreak = AddKeyEU(nameof(RadioButton_EU_PauseBreak));
            RadioButton_EU_GraveAccentAndTilde = AddKeyEU(nameof(RadioButton_EU_GraveAccentAndTilde));
            RadioButton_EU_1 = AddKeyEU(nameof(RadioButton_EU_1));
            RadioButton_EU_2 = AddKeyEU(nameof(RadioButton_EU_2));
            RadioButton_EU_3 = AddKeyEU(nameof(RadioButton_EU_3));
            RadioButton_EU_4 = AddKeyEU(nameof(RadioButton_EU_4));
            RadioButton_EU_5 = AddKeyEU(nameof(RadioButton_EU_5));
            RadioButton_EU_6 = AddKeyEU(nameof(RadioButton_EU_6));
            RadioButton_EU_7 = AddKeyEU(nameof(RadioButton_EU_7));
            RadioButton_EU_8 = AddKeyEU(nameof(RadioButton_EU_8));
            RadioButton_EU_9 = AddKeyEU(nameof(RadioButton_EU_9));
            RadioButton_EU_0 = AddKeyEU(nameof(RadioButton_EU_0));
            RadioButton_EU_MinusAndUnderscore = AddKeyEU(nameof(RadioButton_EU_MinusAndUnderscore));
            RadioButton_EU_EqualsAndPlus = AddKeyEU(nameof(RadioButton_EU_EqualsAndPlus));
            RadioButton_EU_Backspace = AddKeyEU(nameof(RadioButton_EU_Backspace));
            RadioButton_EU_Insert = AddKeyEU(nameof(RadioButton_EU_Insert));
            RadioButton_EU_Home = AddKeyEU(nameof(RadioButton_EU_Home));
            RadioButton_EU_PageUp = AddKeyEU(nameof(RadioButton_EU_PageUp));
            RadioButton_EU_Delete = AddKeyEU(nameof(RadioButton_EU_Delete));
            RadioButton_EU_End = AddKeyEU(nameof(RadioButton_EU_End));
            RadioButton_EU_PageDown = AddKeyEU(nameof(RadioButton_EU_PageDown));
            RadioButton_EU_UpArrow = AddKeyEU(nameof(RadioButton_EU_UpArrow));
            RadioButton_EU_LeftArrow = AddKeyEU(nameof(RadioButton_EU_LeftArrow));
            RadioButton_EU_DownArrow = AddKeyEU(nameof(RadioButton_EU_DownArrow));
            RadioButton_EU_RightArrow = AddKeyEU(nameof(RadioButton_EU_RightArrow));
            RadioButton_EU_Q = AddKeyEU(nameof(RadioButton_EU_Q));
            RadioButton_EU_W = AddKeyEU(nameof(RadioButton_EU_W));
            RadioButton_EU_E = AddKeyEU(nameof(RadioButton_EU_E));
            RadioButton_EU_R = AddKeyEU(nameof(RadioButton_EU_R));
            RadioButton_EU_T = AddKeyEU(nameof(RadioButton_EU_T));
            RadioButton_EU_Y = AddKeyEU(nameof(RadioButton_EU_Y));
            RadioButton_EU_U = AddKeyEU(nameof(RadioButton_EU_U));
            RadioButton_EU_I = AddKeyEU(nameof(RadioButton_EU_I));
            RadioButton_EU_O = AddKeyEU(nameof(RadioButton_EU_O));
            RadioButton_EU_P = AddKeyEU(nameof(RadioButton_EU_P));
            RadioButton_EU_BracketLeft = AddKeyEU(nameof(RadioButton_EU_BracketLeft));
            RadioButton_EU_BracketRight = AddKeyEU(nameof(RadioButton_EU_BracketRight));
            RadioButton_EU_A = AddKeyEU(nameof(RadioButton_EU_A));
            RadioButton_EU_S = AddKeyEU(nameof(RadioButton_EU_S));
            RadioButton_EU_D = AddKeyEU(nameof(RadioButton_EU_D));
            RadioButton_EU_F = AddKeyEU(nameof(RadioButton_EU_F));
            RadioButton_EU_G = AddKeyEU(nameof(RadioButton_EU_G));
            RadioButton_EU_H = AddKeyEU(nameof(RadioButton_EU_H));
            RadioButton_EU_J = AddKeyEU(nameof(RadioButton_EU_J));
            RadioButton_EU_K = AddKeyEU(nameof(RadioButton_EU_K));
            RadioButton_EU_L = AddKeyEU(nameof(RadioButton_EU_L));
            RadioButton_EU_SemicolonAndColon = AddKeyEU(nameof(RadioButton_EU_SemicolonAndColon));
            RadioButton_EU_ApostropheAndDoubleQuote = AddKeyEU(nameof(RadioButton_EU_ApostropheAndDoubleQuote));
            RadioButton_EU_Z = AddKeyEU(nameof(RadioButton_EU_Z));
            RadioButton_EU_X = AddKeyEU(nameof(RadioButton_EU_X));
            RadioButton_EU_C = AddKeyEU(nameof(RadioButton_EU_C));
            RadioButton_EU_V = AddKeyEU(nameof(RadioButton_EU_V));
            RadioButton_EU_B = AddKeyEU(nameof(RadioButton_EU_B));
            RadioButton_EU_N = AddKeyEU(nameof(RadioButton_EU_N));
            RadioButton_EU_M = AddKeyEU(nameof(RadioButton_EU_M));
            RadioButton_EU_CommaAndLessThan = AddKeyEU(nameof(RadioButton_EU_CommaAndLessThan));
            RadioButton_EU_PeriodAndBiggerThan = AddKeyEU(nameof(RadioButton_EU_PeriodAndBiggerThan));
            RadioButton_EU_SlashAndQuestionMark = AddKeyEU(nameof(RadioButton_EU_SlashAndQuestionMark));
            RadioButton_EU_RightCtrl = AddKeyEU(nameof(RadioButton_EU_RightCtrl));
            RadioButton_EU_MM = AddKeyEU(nameof(RadioButton_EU_MM));
            RadioButton_EU_RightAlt = AddKeyEU(nameof(RadioButton_EU_RightAlt));
            RadioButton_EU_LeftAlt = AddKeyEU(nameof(RadioButton_EU_LeftAlt));
            RadioButton_EU_LeftGui = AddKeyEU(nameof(RadioButton_EU_LeftGui));
            RadioButton_EU_LeftCtrl = AddKeyEU(nameof(RadioButton_EU_LeftCtrl));
            RadioButton_EU_TildeHashtag = AddKeyEU(nameof(RadioButton_EU_TildeHashtag));
            RadioButton_EU_RightShift = AddKeyEU(nameof(RadioButton_EU_RightShift));
            RadioButton_EU_LeftShift = AddKeyEU(nameof(RadioButton_EU_LeftShift));
            RadioButton_EU_CapsLock = AddKeyEU(nameof(RadioButton_EU_CapsLock));
            RadioButton_EU_Tab = AddKeyEU(nameof(RadioButton_EU_Tab));
            RadioButton_EU_Space = AddKeyEU(nameof(RadioButton_EU_Space));
            RadioButton_EU_NumLock = AddKeyEU(nameof(RadioButton_EU_NumLock));
            RadioButton_EU_KeypadSlash = AddKeyEU(nameof(RadioButton_EU_KeypadSlash));
            RadioButton_EU_KeypadAsterisk = AddKeyEU(nameof(RadioButton_EU_KeypadAsterisk));
            RadioButton_EU_Keypad7 = AddKeyEU(nameof(RadioButton_EU_Keypad7));
            RadioButton_EU_Keypad8 = AddKeyEU(nameof(RadioButton_EU_Keypad8));
            RadioButton_EU_Keypad9 = AddKeyEU(nameof(RadioButton_EU_Keypad9));
            RadioButton_EU_Keypad4 = AddKeyEU(nameof(RadioButton_EU_Keypad4));
            RadioButton_EU_Keypad5 = AddKeyEU(nameof(RadioButton_EU_Keypad5));
            RadioButton_EU_Keypad6 = AddKeyEU(nameof(RadioButton_EU_Keypad6));
            RadioButton_EU_Keypad1 = AddKeyEU(nameof(RadioButton_EU_Keypad1));
            RadioButton_EU_Keypad2 = AddKeyEU(nameof(RadioButton_EU_Keypad2));
            RadioButton_EU_Keypad3 = AddKeyEU(nameof(RadioButton_EU_Keypad3));
            RadioButton_EU_Keypad0 = AddKeyEU(nameof(RadioButton_EU_Keypad0));
            RadioButton_EU_KeypadComma = AddKeyEU(nameof(RadioButton_EU_KeypadComma));
            RadioButton_EU_KeypadMinus = AddKeyEU(nameof(RadioButton_EU_KeypadMinus));
            RadioButton_EU_KeypadPlus = AddKeyEU(nameof(RadioButton_EU_KeypadPlus));
            RadioButton_EU_KeypadEnter = AddKeyEU(nameof(RadioButton_EU_KeypadEnter));
            RadioButton_EU_RightGui = AddKeyEU(nameof(RadioButton_EU_RightGui));
            RadioButton_EU_Enter = AddKeyEU(nameof(RadioButton_EU_Enter));
            RadioButton_EU_Backslash = AddKeyEU(nameof(RadioButton_EU_Backslash));
            RadioButton_EU_back = AddKeyEU(nameof(RadioButton_EU_back));
            RadioButton_EU_play_pause = AddKeyEU(nameof(RadioButton_EU_play_pause));
            RadioButton_EU_next = AddKeyEU(nameof(RadioButton_EU_next));
            RadioButton_EU_mute = AddKeyEU(nameof(RadioButton_EU_mute));

            // JP 配置
            LayoutRoot_JP = AddElement(LayoutRoot, new Grid(), nameof(LayoutRoot_JP));
            Image_LayoutRoot_JP = AddElement(LayoutRoot_JP, new Image(), nameof(Image_LayoutRoot_JP));
            RadioButton_JP_Escape = AddKeyJP(nameof(RadioButton_JP_Escape));
            RadioButton_JP_F1 = AddKeyJP(nameof(RadioButton_JP_F1));
            RadioButton_JP_F2 = AddKeyJP(nameof(RadioButton_JP_F2));
            RadioButton_JP_F3 = AddKeyJP(nameof(RadioButton_JP_F3));
            RadioButton_JP_F4 = AddKeyJP(nameof(RadioButton_JP_F4));
            RadioButton_JP_F5 = AddKeyJP(nameof(RadioButton_JP_F5));
            RadioButton_JP_F6 = AddKeyJP(nameof(RadioButton_JP_F6));
            RadioButton_JP_F7 = AddKeyJP(nameof(RadioButton_JP_F7));
            RadioButton_JP_F8 = AddKeyJP(nameof(RadioButton_JP_F8));
            RadioButton_JP_F9 = AddKeyJP(nameof(RadioButton_JP_F9));
            RadioButton_JP_F10 = AddKeyJP(nameof(RadioButton_JP_F10));
            RadioButton_JP_F11 = AddKeyJP(nameof(RadioButton_JP_F11));
            RadioButton_JP_F12 = AddKeyJP(nameof(RadioButton_JP_F12));
            RadioButton_JP_PrintScreen = AddKeyJP(nameof(RadioButton_JP_PrintScreen));
            RadioButton_JP_ScrollLock = AddKeyJP(nameof(RadioButton_JP_ScrollLock));
            RadioButton_JP_PauseBreak = AddKeyJP(nameof(RadioButton_JP_PauseBreak));
            RadioButton_JP_GraveAccentAndTilde = AddKeyJP(nameof(RadioButton_JP_GraveAccentAndTilde));
            RadioButton_JP_1 = AddKeyJP(nameof(RadioButton_JP_1));
            RadioButton_JP_2 = AddKeyJP(nameof(RadioButton_JP_2));
            RadioButton_JP_3 = AddKeyJP(nameof(RadioButton_JP_3));
            RadioButton_JP_4 = AddKeyJP(nameof(RadioButton_JP_4));
            RadioButton_JP_5 = AddKeyJP(nameof(RadioButton_JP_5));
            RadioButton_JP_6 = AddKeyJP(nameof(RadioButton_JP_6));
            RadioButton_JP_7 = AddKeyJP(nameof(RadioButton_JP_7));
            RadioButton_JP_8 = AddKeyJP(nameof(RadioButton_JP_8));
            RadioButton_JP_9 = AddKeyJP(nameof(RadioButton_JP_9));
            RadioButton_JP_0 = AddKeyJP(nameof(RadioButton_JP_0));
            RadioButton_JP_MinusAndUnderscore = AddKeyJP(nameof(RadioButton_JP_MinusAndUnderscore));
            RadioButton_JP_EqualsAndPlus = AddKeyJP(nameof(RadioButton_JP_EqualsAndPlus));
            RadioButton_JP_Backspace = AddKeyJP(nameof(RadioButton_JP_Backspace));
            RadioButton_JP_Insert = AddKeyJP(nameof(RadioButton_JP_Insert));
            RadioButton_JP_Home = AddKeyJP(nameof(RadioButton_JP_Home));
            RadioButton_JP_PageUp = AddKeyJP(nameof(RadioButton_JP_PageUp));
            RadioButton_JP_Delete = AddKeyJP(nameof(RadioButton_JP_Delete));
            RadioButton_JP_End = AddKeyJP(nameof(RadioButton_JP_End));
            RadioButton_JP_PageDown = AddKeyJP(nameof(RadioButton_JP_PageDown));
            RadioButton_JP_UpArrow = AddKeyJP(nameof(RadioButton_JP_UpArrow));
            RadioButton_JP_LeftArrow = AddKeyJP(nameof(RadioButton_JP_LeftArrow));
            RadioButton_JP_DownArrow = AddKeyJP(nameof(RadioButton_JP_DownArrow));
            RadioButton_JP_RightArrow = AddKeyJP(nameof(RadioButton_JP_RightArrow));
            RadioButton_JP_Q = AddKeyJP(nameof(RadioButton_JP_Q));
            RadioButton_JP_W = AddKeyJP(nameof(RadioButton_JP_W));
            RadioButton_JP_E = AddKeyJP(nameof(RadioButton_JP_E));
            RadioButton_JP_R = AddKeyJP(nameof(RadioButton_JP_R));
            RadioButton_JP_T = AddKeyJP(nameof(RadioButton_JP_T));
            RadioButton_JP_Y = AddKeyJP(nameof(RadioButton_JP_Y));
            RadioButton_JP_U = AddKeyJP(nameof(RadioButton_JP_U));
            RadioButton_JP_I = AddKeyJP(nameof(RadioButton_JP_I));
            RadioButton_JP_O = AddKeyJP(nameof(RadioButton_JP_O));
            RadioButton_JP_P = AddKeyJP(nameof(RadioButton_JP_P));
            RadioButton_JP_BracketLeft = AddKeyJP(nameof(RadioButton_JP_BracketLeft));
            RadioButton_JP_BracketRight = AddKeyJP(nameof(RadioButton_JP_BracketRight));
            RadioButton_JP_A = AddKeyJP(nameof(RadioButton_JP_A));
            RadioButton_JP_S = AddKeyJP(nameof(RadioButton_JP_S));
            RadioButton_JP_D = AddKeyJP(nameof(RadioButton_JP_D));
            RadioButton_JP_F = AddKeyJP(nameof(RadioButton_JP_F));
            RadioButton_JP_G = AddKeyJP(nameof(RadioButton_JP_G));
            RadioButton_JP_H = AddKeyJP(nameof(RadioButton_JP_H));
            RadioButton_JP_J = AddKeyJP(nameof(RadioButton_JP_J));
            RadioButton_JP_K = AddKeyJP(nameof(RadioButton_JP_K));
            RadioButton_JP_L = AddKeyJP(nameof(RadioButton_JP_L));
            RadioButton_JP_SemicolonAndColon = AddKeyJP(nameof(RadioButton_JP_SemicolonAndColon));
            RadioButton_JP_ApostropheAndDoubleQuote = AddKeyJP(nameof(RadioButton_JP_ApostropheAndDoubleQuote));
            RadioButton_JP_Z = AddKeyJP(nameof(RadioButton_JP_Z));
            RadioButton_JP_X = AddKeyJP(nameof(RadioButton_JP_X));
            RadioButton_JP_C = AddKeyJP(nameof(RadioButton_JP_C));
            RadioButton_JP_V = AddKeyJP(nameof(RadioButton_JP_V));
            RadioButton_JP_B = AddKeyJP(nameof(RadioButton_JP_B));
            RadioButton_JP_N = AddKeyJP(nameof(RadioButton_JP_N));
            RadioButton_JP_M = AddKeyJP(nameof(RadioButton_JP_M));
            RadioButton_JP_CommaAndLessThan = AddKeyJP(nameof(RadioButton_JP_CommaAndLessThan));
            RadioButton_JP_PeriodAndBiggerThan = AddKeyJP(nameof(RadioButton_JP_PeriodAndBiggerThan));
            RadioButton_JP_SlashAndQuestionMark = AddKeyJP(nameof(RadioButton_JP_SlashAndQuestionMark));
            RadioButton_JP_RightCtrl = AddKeyJP(nameof(RadioButton_JP_RightCtrl));
            RadioButton_JP_dragon = AddKeyJP(nameof(RadioButton_JP_dragon));
            RadioButton_JP_JP6 = AddKeyJP(nameof(RadioButton_JP_JP6));
            RadioButton_JP_LeftAlt = AddKeyJP(nameof(RadioButton_JP_LeftAlt));
            RadioButton_JP_LeftGui = AddKeyJP(nameof(RadioButton_JP_LeftGui));
            RadioButton_JP_LeftCtrl = AddKeyJP(nameof(RadioButton_JP_LeftCtrl));
            RadioButton_JP_RightShift = AddKeyJP(nameof(RadioButton_JP_RightShift));
            RadioButton_JP_LeftShift = AddKeyJP(nameof(RadioButton_JP_LeftShift));
            RadioButton_JP_CapsLock = AddKeyJP(nameof(RadioButton_JP_CapsLock));
            RadioButton_JP_Tab = AddKeyJP(nameof(RadioButton_JP_Tab));
            RadioButton_JP_Space = AddKeyJP(nameof(RadioButton_JP_Space));
            RadioButton_JP_NumLock = AddKeyJP(nameof(RadioButton_JP_NumLock));
            RadioButton_JP_KeypadSlash = AddKeyJP(nameof(RadioButton_JP_KeypadSlash));
            RadioButton_JP_KeypadAsterisk = AddKeyJP(nameof(RadioButton_JP_KeypadAsterisk));
            RadioButton_JP_Keypad7 = AddKeyJP(nameof(RadioButton_JP_Keypad7));
            RadioButton_JP_Keypad8 = AddKeyJP(nameof(RadioButton_JP_Keypad8));
            RadioButton_JP_Keypad9 = AddKeyJP(nameof(RadioButton_JP_Keypad9));
            RadioButton_JP_Keypad4 = AddKeyJP(nameof(RadioButton_JP_Keypad4));
            RadioButton_JP_Keypad5 = AddKeyJP(nameof(RadioButton_JP_Keypad5));
            RadioButton_JP_Keypad6 = AddKeyJP(nameof(RadioButton_JP_Keypad6));
            RadioButton_JP_Keypad1 = AddKeyJP(nameof(RadioButton_JP_Keypad1));
            RadioButton_JP_Keypad2 = AddKeyJP(nameof(RadioButton_JP_Keypad2));
            RadioButton_JP_Keypad3 = AddKeyJP(nameof(RadioButton_JP_Keypad3));
            RadioButton_JP_Keypad0 = AddKeyJP(nameof(RadioButton_JP_Keypad0));
            RadioButton_JP_KeypadComma = AddKeyJP(nameof(RadioButton_JP_KeypadComma));
            RadioButton_JP_KeypadMinus = AddKeyJP(nameof(RadioButton_JP_KeypadMinus));
            RadioButton_JP_KeypadPlus = AddKeyJP(nameof(RadioButton_JP_KeypadPlus));
            RadioButton_JP_KeypadEnter = AddKeyJP(nameof(RadioButton_JP_KeypadEnter));
            RadioButton_JP_RightGui = AddKeyJP(nameof(RadioButton_JP_RightGui));
            RadioButton_JP_Enter = AddKeyJP(nameof(RadioButton_JP_Enter));
            RadioButton_JP_JP2 = AddKeyJP(nameof(RadioButton_JP_JP2));
            RadioButton_JP_JP3 = AddKeyJP(nameof(RadioButton_JP_JP3));
            RadioButton_JP_JP1 = AddKeyJP(nameof(RadioButton_JP_JP1));
            RadioButton_JP_JP5 = AddKeyJP(nameof(RadioButton_JP_JP5));
            RadioButton_JP_JP4 = AddKeyJP(nameof(RadioButton_JP_JP4));
            RadioButton_JP_back = AddKeyJP(nameof(RadioButton_JP_back));
            RadioButton_JP_play_pause = AddKeyJP(nameof(RadioButton_JP_play_pause));
            RadioButton_JP_next = AddKeyJP(nameof(RadioButton_JP_next));
            RadioButton_JP_mute = AddKeyJP(nameof(RadioButton_JP_mute));
        }

        /// <summary>
        /// Shared by every creation helper: it gives the element its name, registers that name and
        /// appends it to the parent, then returns the same instance typed as T, so a caller can
        /// write it straight into a typed field.
        /// </summary>
        private T AddElement<T>(Panel parent, T element, string name) where T : FrameworkElement
        {
            // Keeps the element's own Name equal to the key it is registered under, so both
            // FrameworkElement.Name and a lookup through the name scope identify it the same way.
            element.Name = name;
            // Registers on the NameScope set at the start of InitializeComponent; a name already
            // registered there makes WPF throw, so two fields can never share a nameof string.
            RegisterName(name, element);
            // Children are appended in call order, which sets drawing order in a Grid or Canvas
            // without ZIndex: for example, Image_Top is added after Animation1 and so draws over
            // every effect path.
            parent.Children.Add(element);
            // Returns the element passed in, not a copy, so the field and the tree refer to one
            // object.
            return element;
        }

        /// <summary>
        /// Creates an empty Canvas under the given parent; nested canvases such as
        /// Spiral_Clockwise_part1 pass another canvas as the parent.
        /// </summary>
        private Canvas AddCanvas(Panel parent, string name)
        {
            // Delegates to AddElement, so the canvas is named, registered and attached like any
            // other element.
            return AddElement(parent, new Canvas(), name);
        }

        /// <summary>
        /// Creates a blank Path; it has no Data yet, so it draws nothing until geometry is
        /// assigned.
        /// </summary>
        private Path AddPath(Panel parent, string name)
        {
            // Same naming and registration route as every other element.
            return AddElement(parent, new Path(), name);
        }

        /// <summary>
        /// Builds one clickable key: a registered Path with hover and press handlers attached. The
        /// three AddKey wrappers differ only in parent grid and handler set.
        /// </summary>
        private Path AddKey(Panel parent, string name, MouseEventHandler enter, MouseEventHandler leave, MouseButtonEventHandler down)
        {
            // The path is named and placed in the layout grid before any handler is attached.
            Path key = AddPath(parent, name);
            // Enter and leave are paired so the handlers see both ends of a hover over this key.
            key.MouseEnter += enter;
            // Leave fires when the pointer exits the key's own geometry.
            key.MouseLeave += leave;
            // Uses the tunneling Preview event, so the handler runs before the bubbling
            // MouseLeftButtonDown on the path and on its ancestors.
            key.PreviewMouseLeftButtonDown += down;
            // Returned to InitializeComponent, which stores it in the matching RadioButton field.
            return key;
        }

        /// <summary>
        /// Adds a key to the US grid; LayoutRoot_US must already be assigned, otherwise AddElement
        /// reads Children on a null parent and throws.
        /// </summary>
        private Path AddKeyUS(string name)
        {
            // Every US key shares the same three handlers, so a handler has to use its sender to
            // tell keys apart.
            return AddKey(LayoutRoot_US, name, STRIKE600_MouseEnter, STRIKE600_MouseLeave, STRIKE600_MouseDown);
        }

        /// <summary>
        /// Adds a key to the EU grid; it is called only after LayoutRoot_EU is created.
        /// </summary>
        private Path AddKeyEU(string name)
        {
            // Wires the _EU variants of the handlers, which keeps EU key events apart from US
            // ones.
            return AddKey(LayoutRoot_EU, name, STRIKE600_MouseEnter_EU, STRIKE600_MouseLeave_EU, STRIKE600_MouseDown_EU);
        }

        /// <summary>
        /// Adds a key to the JP grid; it is called only after LayoutRoot_JP is created.
        /// </summary>
        private Path AddKeyJP(string name)
        {
            // Wires the _JP variants of the handlers, the last of the three layout-specific sets.
            return AddKey(LayoutRoot_JP, name, STRIKE600_MouseEnter_JP, STRIKE600_MouseLeave_JP, STRIKE600_MouseDown_JP);
        }
    }
}
