using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Shapes;

namespace UC_Mystic_Light.Animation_3rd
{
    /// <summary>
    /// UC_Panel_GK50LP_TKL.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_GK50LP_TKL : UserControl
    {
        /// <summary>
        /// Element references for the panel, named as in the XAML. Each field is null until the
        /// markup connects it, and a field renamed here without the matching x:Name change is never
        /// assigned.
        /// </summary>
        internal Grid LayoutRoot;
        internal Path bg;
        internal Path LED_Key;
        /// <summary>
        /// Overlay shapes and canvases for the lighting effect previews. None of them are wired to
        /// input in this file; only the RadioButton_ key shapes receive handlers.
        /// </summary>
        internal Grid Animation1;
        internal Canvas RadarSwirl_RGB_cl_part1;
        internal Path c1;
        internal Path c2;
        internal Path c3;
        internal Path c4;
        internal Path c5;
        internal Path c6;
        internal Path c7;
        internal Path c8;
        internal Path c9;
        internal Path c10;
        internal Canvas RadarSwirl_RGB_cl_part2;
        internal Path c1_1;
        internal Path c2_2;
        internal Path c3_3;
        internal Path c4_4;
        internal Path c5_5;
        internal Path c6_6;
        internal Path c7_7;
        internal Path c8_8;
        internal Path c9_9;
        internal Canvas RadarSwirl_RGB_count_part1;
        internal Path c11;
        internal Path c12;
        internal Path c13;
        internal Path c14;
        internal Path c15;
        internal Path c16;
        internal Path c17;
        internal Path c18;
        internal Path c19;
        internal Path c20;
        internal Canvas RadarSwirl_RGB_count_part2;
        internal Path c1_2;
        internal Path c2_1;
        internal Path c3_1;
        internal Path c4_1;
        internal Path c5_1;
        internal Path c6_1;
        internal Path c7_1;
        internal Path c8_1;
        internal Path c9_1;
        internal Canvas RadarSwirl_single_cl_part1;
        internal Path c21;
        internal Path c22;
        internal Path c23;
        internal Path c24;
        internal Path c25;
        internal Path c26;
        internal Path c27;
        internal Path c28;
        internal Path c29;
        internal Path c30;
        internal Canvas RadarSwirl_single_cl_part2;
        internal Path c1_3;
        internal Path c2_3;
        internal Path c3_2;
        internal Path c4_2;
        internal Path c5_2;
        internal Path c6_2;
        internal Path c7_2;
        internal Path c8_2;
        internal Path c9_2;
        internal Canvas RadarSwirl_single_count_part1;
        internal Path c31;
        internal Path c32;
        internal Path c33;
        internal Path c34;
        internal Path c35;
        internal Path c36;
        internal Path c37;
        internal Path c38;
        internal Path c39;
        internal Path c40;
        internal Canvas RadarSwirl_single_count_part2;
        internal Path c1_4;
        internal Path c2_4;
        internal Path c3_4;
        internal Path c4_3;
        internal Path c5_3;
        internal Path c6_3;
        internal Path c7_3;
        internal Path c8_3;
        internal Path c9_3;
        internal Path Radar_RGB_0;
        internal Path Radar_RGB_1;
        internal Path Radar_RGB_2;
        internal Path Radar_single_0;
        internal Path Radar_single_1;
        internal Path Radar_single_2;
        internal Path ColorCycle;
        internal Path Wave_right_R;
        internal Canvas Reactive;
        internal Path m;
        internal Path s;
        internal Path i;
        internal Canvas Reactive_R;
        internal Path m1;
        internal Path s1;
        internal Path i1;
        internal Canvas Horizon_outward;
        internal Path p_m;
        internal Path p_s;
        internal Path p_i;
        internal Canvas Ripple_outward;
        internal Path Ripple_m;
        internal Path Ripple_i;
        internal Path Ripple_s;
        internal Path Spiral_Counterclockwise;
        internal Path Rainbow_Counterclockwise;
        internal Path Rainbow_Clockwise;
        internal Path Spiral_Clockwise;
        internal Path Wave_left_R;
        internal Path Wave_down_R;
        internal Path Wave_up_R;
        internal Canvas Horizon_inward;
        internal Path p_m1;
        internal Path p_s1;
        internal Path p_i1;
        internal Canvas Horizon_outward_R;
        internal Path p_m2;
        internal Path p_s2;
        internal Path p_i2;
        internal Canvas Horizon_inward_R;
        internal Path p_m3;
        internal Path p_s3;
        internal Path p_i3;
        internal Canvas Ripple_inward;
        internal Path Ripple_m5;
        internal Path Ripple_s1;
        internal Path Ripple_i5;
        internal Canvas Ripple_outward_R;
        internal Path Ripple_m2;
        internal Path Ripple_s3;
        internal Path Ripple_i2;
        internal Canvas Ripple_inward_R;
        internal Path Ripple_m3;
        internal Path Ripple_s4;
        internal Path Ripple_i3;
        internal Path Wave_right;
        internal Path Wave_left;
        internal Path Wave_up;
        internal Path Wave_down;
        internal Canvas Reactive_area;
        internal Path m2;
        internal Path s2;
        internal Path i2;
        internal Canvas Reactive_R_area;
        internal Path m3;
        internal Path s3;
        internal Path i3;
        internal Canvas Overlap;
        internal Path Overlap_Spiral_Clockwise;
        internal Canvas Overlap_Ripple_outward;
        internal Path Ripple_m4;
        internal Path Ripple_i4;
        internal Path Ripple_s2;
        /// <summary>
        /// Second overlay group. The _3key_ canvases each hold three key shapes, one per effect
        /// name, and none of them are wired to input in this file.
        /// </summary>
        internal Grid Animation2;
        internal Path enter_key;
        internal Path b_key;
        internal TextBlock PressAnyKey;
        internal Canvas _3key_Reactive;
        internal Path key_m;
        internal Path key_s;
        internal Path key_i;
        internal Canvas _3key_Reactive_R;
        internal Path key_m1;
        internal Path key_s1;
        internal Path key_i1;
        internal Canvas _3key_Horizon_outward;
        internal Path key_m2;
        internal Path key_s2;
        internal Path key_i2;
        internal Canvas _3key_Ripple_outward;
        internal Path key_m3;
        internal Path key_s3;
        internal Path key_i3;
        internal Canvas _3key_Spiral_Counterclockwise;
        internal Path key_m4;
        internal Path key_s4;
        internal Path key_i4;
        internal Canvas _3key_Spiral_Clockwise;
        internal Path key_m5;
        internal Path key_s5;
        internal Path key_i5;
        internal Canvas _3key_Horizon_inward;
        internal Path key_m6;
        internal Path key_s6;
        internal Path key_i6;
        internal Canvas _3key_Horizon_outward_R;
        internal Path key_m7;
        internal Path key_s7;
        internal Path key_i7;
        internal Canvas _3key_Horizon_inward_R;
        internal Path key_m8;
        internal Path key_s8;
        internal Path key_i8;
        internal Canvas _3key_Ripple_inward;
        internal Path key_m9;
        internal Path key_s9;
        internal Path key_i9;
        internal Canvas _3key_Ripple_outward_R;
        internal Path key_m10;
        internal Path key_s10;
        internal Path key_i10;
        internal Canvas _3key_Ripple_inward_R;
        internal Path key_m11;
        internal Path key_s11;
        internal Path key_i11;
        internal Canvas _3key_Reactive_area;
        internal Path key_m12;
        internal Path key_s12;
        internal Path key_i12;
        internal Canvas _3key_Reactive_R_area;
        internal Path key_m13;
        internal Path key_s13;
        internal Path key_i13;
        internal Canvas _3key_Overlap;
        internal Path key_m14;
        internal Path key_s14;
        internal Path key_i14;
        /// <summary>
        /// Container for the three layout grids below. Each grid's key shapes get their own handler
        /// set in ConnectKeyEvents.
        /// </summary>
        internal StackPanel Animation5;
        /// <summary>
        /// US layout key shapes. Despite the RadioButton_ prefix, every one is typed as Path, so
        /// any selection state has to be kept by the handlers rather than by a control. Every field
        /// from here to RadioButton_Space must appear in the usKeys array to react to the mouse.
        /// </summary>
        internal Grid LayoutRoot_US;
        internal Path RadioButton_Escape;
        internal Path RadioButton_F1;
        internal Path RadioButton_F2;
        internal Path RadioButton_F3;
        internal Path RadioButton_F4;
        internal Path RadioButton_F5;
        internal Path RadioButton_F6;
        internal Path RadioButton_F7;
        internal Path RadioButton_F8;
        internal Path RadioButton_F9;
        internal Path RadioButton_F10;
        internal Path RadioButton_F11;
        internal Path RadioButton_F12;
        internal Path RadioButton_PrintScreen;
        internal Path RadioButton_ScrollLock;
        internal Path RadioButton_PauseBreak;
        internal Path RadioButton_GraveAccentAndTilde;
        internal Path RadioButton_1;
        internal Path RadioButton_2;
        internal Path RadioButton_3;
        internal Path RadioButton_4;
        internal Path RadioButton_5;
        internal Path RadioButton_6;
        internal Path RadioButton_7;
        internal Path RadioButton_8;
        internal Path RadioButton_9;
        internal Path RadioButton_0;
        internal Path RadioButton_MinusAndUnderscore;
        internal Path RadioButton_EqualsAndPlus;
        internal Path RadioButton_Backspace;
        internal Path RadioButton_Insert;
        internal Path RadioButton_Home;
        internal Path RadioButton_PageUp;
        internal Path RadioButton_Delete;
        internal Path RadioButton_End;
        internal Path RadioButton_PageDown;
        internal Path RadioButton_UpArrow;
        internal Path RadioButton_LeftArrow;
        internal Path RadioButton_DownArrow;
        internal Path RadioButton_RightArrow;
        internal Path RadioButton_Q;
        internal Path RadioButton_W;
        internal Path RadioButton_E;
        internal Path RadioButton_R;
        internal Path RadioButton_T;
        internal Path RadioButton_Y;
        internal Path RadioButton_U;
        internal Path RadioButton_I;
        internal Path RadioButton_O;
        internal Path RadioButton_P;
        internal Path RadioButton_BracketLeft;
        internal Path RadioButton_BracketRight;
        internal Path RadioButton_A;
        internal Path RadioButton_S;
        internal Path RadioButton_D;
        internal Path RadioButton_F;
        internal Path RadioButton_G;
        internal Path RadioButton_H;
        internal Path RadioButton_J;
        internal Path RadioButton_K;
        internal Path RadioButton_L;
        internal Path RadioButton_SemicolonAndColon;
        internal Path RadioButton_ApostropheAndDoubleQuote;
        internal Path RadioButton_Z;
        internal Path RadioButton_X;
        internal Path RadioButton_C;
        internal Path RadioButton_V;
        internal Path RadioButton_B;
        internal Path RadioButton_N;
        internal Path RadioButton_M;
        internal Path RadioButton_CommaAndLessThan;
        internal Path RadioButton_PeriodAndBiggerThan;
        internal Path RadioButton_SlashAndQuestionMark;
        internal Path RadioButton_RightCtrl;
        internal Path RadioButton_MM;
        internal Path RadioButton_RightGui;
        internal Path RadioButton_RightAlt;
        internal Path RadioButton_LeftAlt;
        internal Path RadioButton_LeftGui;
        internal Path RadioButton_LeftCtrl;
        internal Path RadioButton_Backslash;
        internal Path RadioButton_Enter;
        internal Path RadioButton_RightShift;
        internal Path RadioButton_LeftShift;
        internal Path RadioButton_CapsLock;
        internal Path RadioButton_Tab;
        internal Path RadioButton_Space;
        /// <summary>
        /// EU layout key shapes. They must stay in step with euKeys in ConnectKeyEvents; a field
        /// missing from that array draws but never responds.
        /// </summary>
        internal Grid LayoutRoot_EU;
        internal Path RadioButton_EU_Escape;
        internal Path RadioButton_EU_F1;
        internal Path RadioButton_EU_F2;
        internal Path RadioButton_EU_F3;
        internal Path RadioButton_EU_F4;
        internal Path RadioButton_EU_F5;
        internal Path RadioButton_EU_F6;
        internal Path RadioButton_EU_F7;
        internal Path RadioButton_EU_F8;
        internal Path RadioButton_EU_F9;
        internal Path RadioButton_EU_F10;
        internal Path RadioButton_EU_F11;
        internal Path RadioButton_EU_F12;
        internal Path RadioButton_EU_PrintScreen;
        internal Path RadioButton_EU_ScrollLock;
        internal Path RadioButton_EU_PauseBreak;
        internal Path RadioButton_EU_GraveAccentAndTilde;
        internal Path RadioButton_EU_1;
        internal Path RadioButton_EU_2;
        internal Path RadioButton_EU_3;
        internal Path RadioButton_EU_4;
        internal Path RadioButton_EU_5;
        internal Path RadioButton_EU_6;
        internal Path RadioButton_EU_7;
        internal Path RadioButton_EU_8;
        internal Path RadioButton_EU_9;
        internal Path RadioButton_EU_0;
        internal Path RadioButton_EU_MinusAndUnderscore;
        internal Path RadioButton_EU_EqualsAndPlus;
        internal Path RadioButton_EU_Backspace;
        internal Path RadioButton_EU_Insert;
        internal Path RadioButton_EU_Home;
        internal Path RadioButton_EU_PageUp;
        internal Path RadioButton_EU_Delete;
        internal Path RadioButton_EU_End;
        internal Path RadioButton_EU_PageDown;
        internal Path RadioButton_EU_UpArrow;
        internal Path RadioButton_EU_LeftArrow;
        internal Path RadioButton_EU_DownArrow;
        internal Path RadioButton_EU_RightArrow;
        internal Path RadioButton_EU_Q;
        internal Path RadioButton_EU_W;
        internal Path RadioButton_EU_E;
        internal Path RadioButton_EU_R;
        internal Path RadioButton_EU_T;
        internal Path RadioButton_EU_Y;
        internal Path RadioButton_EU_U;
        internal Path RadioButton_EU_I;
        internal Path RadioButton_EU_O;
        internal Path RadioButton_EU_P;
        internal Path RadioButton_EU_BracketLeft;
        internal Path RadioButton_EU_BracketRight;
        internal Path RadioButton_EU_A;
        internal Path RadioButton_EU_S;
        internal Path RadioButton_EU_D;
        internal Path RadioButton_EU_F;
        internal Path RadioButton_EU_G;
        internal Path RadioButton_EU_H;
        internal Path RadioButton_EU_J;
        internal Path RadioButton_EU_K;
        internal Path RadioButton_EU_L;
        internal Path RadioButton_EU_SemicolonAndColon;
        internal Path RadioButton_EU_ApostropheAndDoubleQuote;
        internal Path RadioButton_EU_Z;
        internal Path RadioButton_EU_X;
        internal Path RadioButton_EU_C;
        internal Path RadioButton_EU_V;
        internal Path RadioButton_EU_B;
        internal Path RadioButton_EU_N;
        internal Path RadioButton_EU_M;
        internal Path RadioButton_EU_CommaAndLessThan;
        internal Path RadioButton_EU_PeriodAndBiggerThan;
        internal Path RadioButton_EU_SlashAndQuestionMark;
        internal Path RadioButton_EU_RightCtrl;
        /// <summary>
        /// The EU and JP layouts have a dragon key where the US layout has RadioButton_MM. Keep the
        /// names as they are, because they must match the markup.
        /// </summary>
        internal Path RadioButton_EU_dragon;
        internal Path RadioButton_EU_RightAlt;
        internal Path RadioButton_EU_LeftAlt;
        internal Path RadioButton_EU_LeftGui;
        internal Path RadioButton_EU_LeftCtrl;
        internal Path RadioButton_EU_Enter;
        internal Path RadioButton_EU_RightShift;
        internal Path RadioButton_EU_LeftShift;
        internal Path RadioButton_EU_CapsLock;
        internal Path RadioButton_EU_Tab;
        internal Path RadioButton_EU_Space;
        /// <summary>
        /// Keys present only in the EU layout; the US layout has no counterpart for these two.
        /// </summary>
        internal Path RadioButton_EU_Code42;
        internal Path RadioButton_EU_Code45;
        internal Path RadioButton_EU_RightGui;
        /// <summary>
        /// JP layout key shapes. They must stay in step with jpKeys in ConnectKeyEvents.
        /// </summary>
        internal Grid LayoutRoot_JP;
        internal Path RadioButton_JP_Escape;
        internal Path RadioButton_JP_F1;
        internal Path RadioButton_JP_F2;
        internal Path RadioButton_JP_F3;
        internal Path RadioButton_JP_F4;
        internal Path RadioButton_JP_F5;
        internal Path RadioButton_JP_F6;
        internal Path RadioButton_JP_F7;
        internal Path RadioButton_JP_F8;
        internal Path RadioButton_JP_F9;
        internal Path RadioButton_JP_F10;
        internal Path RadioButton_JP_F11;
        internal Path RadioButton_JP_F12;
        internal Path RadioButton_JP_PrintScreen;
        internal Path RadioButton_JP_ScrollLock;
        internal Path RadioButton_JP_PauseBreak;
        internal Path RadioButton_JP_GraveAccentAndTilde;
        internal Path RadioButton_JP_1;
        internal Path RadioButton_JP_2;
        internal Path RadioButton_JP_3;
        internal Path RadioButton_JP_4;
        internal Path RadioButton_JP_5;
        internal Path RadioButton_JP_6;
        internal Path RadioButton_JP_7;
        internal Path RadioButton_JP_8;
        internal Path RadioButton_JP_9;
        internal Path RadioButton_JP_0;
        internal Path RadioButton_JP_MinusAndUnderscore;
        internal Path RadioButton_JP_EqualsAndPlus;
        internal Path RadioButton_JP_Backspace;
        internal Path RadioButton_JP_Insert;
        internal Path RadioButton_JP_Home;
        internal Path RadioButton_JP_PageUp;
        internal Path RadioButton_JP_Delete;
        internal Path RadioButton_JP_End;
        internal Path RadioButton_JP_PageDown;
        internal Path RadioButton_JP_UpArrow;
        internal Path RadioButton_JP_LeftArrow;
        internal Path RadioButton_JP_DownArrow;
        internal Path RadioButton_JP_RightArrow;
        internal Path RadioButton_JP_Q;
        internal Path RadioButton_JP_W;
        internal Path RadioButton_JP_E;
        internal Path RadioButton_JP_R;
        internal Path RadioButton_JP_T;
        internal Path RadioButton_JP_Y;
        internal Path RadioButton_JP_U;
        internal Path RadioButton_JP_I;
        internal Path RadioButton_JP_O;
        internal Path RadioButton_JP_P;
        internal Path RadioButton_JP_BracketLeft;
        internal Path RadioButton_JP_BracketRight;
        internal Path RadioButton_JP_A;
        internal Path RadioButton_JP_S;
        internal Path RadioButton_JP_D;
        internal Path RadioButton_JP_F;
        internal Path RadioButton_JP_G;
        internal Path RadioButton_JP_H;
        internal Path RadioButton_JP_J;
        internal Path RadioButton_JP_K;
        internal Path RadioButton_JP_L;
        internal Path RadioButton_JP_SemicolonAndColon;
        internal Path RadioButton_JP_ApostropheAndDoubleQuote;
        internal Path RadioButton_JP_Z;
        internal Path RadioButton_JP_X;
        internal Path RadioButton_JP_C;
        internal Path RadioButton_JP_V;
        internal Path RadioButton_JP_B;
        internal Path RadioButton_JP_N;
        internal Path RadioButton_JP_M;
        internal Path RadioButton_JP_CommaAndLessThan;
        internal Path RadioButton_JP_PeriodAndBiggerThan;
        internal Path RadioButton_JP_SlashAndQuestionMark;
        internal Path RadioButton_JP_RightCtrl;
        internal Path RadioButton_JP_dragon;
        internal Path RadioButton_JP_RightAlt;
        internal Path RadioButton_JP_LeftAlt;
        internal Path RadioButton_JP_LeftGui;
        internal Path RadioButton_JP_LeftCtrl;
        internal Path RadioButton_JP_Enter;
        internal Path RadioButton_JP_RightShift;
        internal Path RadioButton_JP_CapsLock;
        internal Path RadioButton_JP_Tab;
        internal Path RadioButton_JP_Space;
        internal Path RadioButton_JP_RightGui;
        /// <summary>
        /// Six keys present only in the JP layout, each wired like every other JP key.
        /// </summary>
        internal Path RadioButton_JP_JP1;
        internal Path RadioButton_JP_JP2;
        internal Path RadioButton_JP_JP3;
        internal Path RadioButton_JP_JP4;
        internal Path RadioButton_JP_JP5;
        internal Path RadioButton_JP_JP6;
        internal Path RadioButton_JP_LeftShift;

        /// <summary>
        /// Wires hover and left-press handlers to every key shape of the three layouts. Call it
        /// only once the fields below hold their elements: a null entry throws
        /// NullReferenceException at the first subscription on it, and keys earlier in the same
        /// array stay wired while later arrays are left untouched. Call it only once per instance
        /// as well, because += adds another subscription on every call, so each event would then
        /// run its handler once per call made.
        /// </summary>
        private void ConnectKeyEvents()
        {
            // US keys only. Each layout has its own array and its own handler trio, so a key
            // placed in the wrong array is reported through the other layout's handlers. Order
            // within the array has no meaning here; it only fixes the order in which subscriptions
            // are made.
            Path[] usKeys = new Path[]
            {
                RadioButton_Escape, RadioButton_F1, RadioButton_F2, RadioButton_F3, RadioButton_F4,
                RadioButton_F5, RadioButton_F6, RadioButton_F7, RadioButton_F8, RadioButton_F9,
                RadioButton_F10, RadioButton_F11, RadioButton_F12, RadioButton_PrintScreen,
                RadioButton_ScrollLock, RadioButton_PauseBreak, RadioButton_GraveAccentAndTilde,
                RadioButton_1, RadioButton_2, RadioButton_3, RadioButton_4, RadioButton_5,
                RadioButton_6, RadioButton_7, RadioButton_8, RadioButton_9, RadioButton_0,
                RadioButton_MinusAndUnderscore, RadioButton_EqualsAndPlus, RadioButton_Backspace,
                RadioButton_Insert, RadioButton_Home, RadioButton_PageUp, RadioButton_Delete,
                RadioButton_End, RadioButton_PageDown, RadioButton_UpArrow, RadioButton_LeftArrow,
                RadioButton_DownArrow, RadioButton_RightArrow, RadioButton_Q, RadioButton_W,
                RadioButton_E, RadioButton_R, RadioButton_T, RadioButton_Y, RadioButton_U,
                RadioButton_I, RadioButton_O, RadioButton_P, RadioButton_BracketLeft,
                RadioButton_BracketRight, RadioButton_A, RadioButton_S, RadioButton_D,
                RadioButton_F, RadioButton_G, RadioButton_H, RadioButton_J, RadioButton_K,
                RadioButton_L, RadioButton_SemicolonAndColon, RadioButton_ApostropheAndDoubleQuote,
                RadioButton_Z, RadioButton_X, RadioButton_C, RadioButton_V, RadioButton_B,
                RadioButton_N, RadioButton_M, RadioButton_CommaAndLessThan,
                RadioButton_PeriodAndBiggerThan, RadioButton_SlashAndQuestionMark,
                RadioButton_RightCtrl, RadioButton_MM, RadioButton_RightGui, RadioButton_RightAlt,
                RadioButton_LeftAlt, RadioButton_LeftGui, RadioButton_LeftCtrl,
                RadioButton_Backslash, RadioButton_Enter, RadioButton_RightShift,
                RadioButton_LeftShift, RadioButton_CapsLock, RadioButton_Tab, RadioButton_Space
            };
            // Every US key gets the same three handlers, so a handler cannot tell keys apart by
            // which method was called, only by what it receives as the event source.
            foreach (Path key in usKeys)
            {
                // MouseEnter and MouseLeave are raised from hit testing on the Path geometry. A
                // key with no Fill is only hit on its stroke, and a transparent Fill still counts
                // as a hit, so the painting set in markup decides whether hovering a key's
                // interior is seen at all.
                key.MouseEnter += GK50LP_TKL_MouseEnter;
                key.MouseLeave += GK50LP_TKL_MouseLeave;
                // The Preview (tunnelling) event is raised on the key before the bubbling
                // MouseLeftButtonDown, so this handler runs first. If it sets Handled, bubbling
                // handlers on the key and on its containers are skipped unless they were
                // registered to receive handled events too.
                key.PreviewMouseLeftButtonDown += GK50LP_TKL_MouseDown;
            }

            // EU keys. This list differs from the US one: it has RadioButton_EU_dragon in place of
            // RadioButton_MM, adds RadioButton_EU_Code42 and RadioButton_EU_Code45, and has no
            // Backslash entry. A key added to the EU grid in markup is inert until it is listed
            // here.
            Path[] euKeys = new Path[]
            {
                RadioButton_EU_Escape, RadioButton_EU_F1, RadioButton_EU_F2, RadioButton_EU_F3,
                RadioButton_EU_F4, RadioButton_EU_F5, RadioButton_EU_F6, RadioButton_EU_F7,
                RadioButton_EU_F8, RadioButton_EU_F9, RadioButton_EU_F10, RadioButton_EU_F11,
                RadioButton_EU_F12, RadioButton_EU_PrintScreen, RadioButton_EU_ScrollLock,
                RadioButton_EU_PauseBreak, RadioButton_EU_GraveAccentAndTilde, RadioButton_EU_1,
                RadioButton_EU_2, RadioButton_EU_3, RadioButton_EU_4, RadioButton_EU_5,
                RadioButton_EU_6, RadioButton_EU_7, RadioButton_EU_8, RadioButton_EU_9,
                RadioButton_EU_0, RadioButton_EU_MinusAndUnderscore, RadioButton_EU_EqualsAndPlus,
                RadioButton_EU_Backspace, RadioButton_EU_Insert, RadioButton_EU_Home,
                RadioButton_EU_PageUp, RadioButton_EU_Delete, RadioButton_EU_End,
                RadioButton_EU_PageDown, RadioButton_EU_UpArrow, RadioButton_EU_LeftArrow,
                RadioButton_EU_DownArrow, RadioButton_EU_RightArrow, RadioButton_EU_Q,
                RadioButton_EU_W, RadioButton_EU_E, RadioButton_EU_R, RadioButton_EU_T,
                RadioButton_EU_Y, RadioButton_EU_U, RadioButton_EU_I, RadioButton_EU_O,
                RadioButton_EU_P, RadioButton_EU_BracketLeft, RadioButton_EU_BracketRight,
                RadioButton_EU_A, RadioButton_EU_S, RadioButton_EU_D, RadioButton_EU_F,
                RadioButton_EU_G, RadioButton_EU_H, RadioButton_EU_J, RadioButton_EU_K,
                RadioButton_EU_L, RadioButton_EU_SemicolonAndColon,
                RadioButton_EU_ApostropheAndDoubleQuote, RadioButton_EU_Z, RadioButton_EU_X,
                RadioButton_EU_C, RadioButton_EU_V, RadioButton_EU_B, RadioButton_EU_N,
                RadioButton_EU_M, RadioButton_EU_CommaAndLessThan,
                RadioButton_EU_PeriodAndBiggerThan, RadioButton_EU_SlashAndQuestionMark,
                RadioButton_EU_RightCtrl, RadioButton_EU_dragon, RadioButton_EU_RightAlt,
                RadioButton_EU_LeftAlt, RadioButton_EU_LeftGui, RadioButton_EU_LeftCtrl,
                RadioButton_EU_Enter, RadioButton_EU_RightShift, RadioButton_EU_LeftShift,
                RadioButton_EU_CapsLock, RadioButton_EU_Tab, RadioButton_EU_Space,
                RadioButton_EU_Code42, RadioButton_EU_Code45, RadioButton_EU_RightGui
            };
            // Same three events as the US loop, but routed to the _EU handlers.
            foreach (Path key in euKeys)
            {
                key.MouseEnter += GK50LP_TKL_MouseEnter_EU;
                key.MouseLeave += GK50LP_TKL_MouseLeave_EU;
                // Same Preview tunnelling order as the US keys, so the EU press handler also runs
                // before any bubbling MouseLeftButtonDown on this key or its containers.
                key.PreviewMouseLeftButtonDown += GK50LP_TKL_MouseDown_EU;
            }

            // JP keys. This list has RadioButton_JP_dragon, the six RadioButton_JP_JP1 to
            // RadioButton_JP_JP6 shapes and no Backslash entry. RadioButton_JP_LeftShift sits last
            // rather than beside RightShift, matching its place among the fields; position has no
            // effect on behaviour here.
            Path[] jpKeys = new Path[]
            {
                RadioButton_JP_Escape, RadioButton_JP_F1, RadioButton_JP_F2, RadioButton_JP_F3,
                RadioButton_JP_F4, RadioButton_JP_F5, RadioButton_JP_F6, RadioButton_JP_F7,
                RadioButton_JP_F8, RadioButton_JP_F9, RadioButton_JP_F10, RadioButton_JP_F11,
                RadioButton_JP_F12, RadioButton_JP_PrintScreen, RadioButton_JP_ScrollLock,
                RadioButton_JP_PauseBreak, RadioButton_JP_GraveAccentAndTilde, RadioButton_JP_1,
                RadioButton_JP_2, RadioButton_JP_3, RadioButton_JP_4, RadioButton_JP_5,
                RadioButton_JP_6, RadioButton_JP_7, RadioButton_JP_8, RadioButton_JP_9,
                RadioButton_JP_0, RadioButton_JP_MinusAndUnderscore, RadioButton_JP_EqualsAndPlus,
                RadioButton_JP_Backspace, RadioButton_JP_Insert, RadioButton_JP_Home,
                RadioButton_JP_PageUp, RadioButton_JP_Delete, RadioButton_JP_End,
                RadioButton_JP_PageDown, RadioButton_JP_UpArrow, RadioButton_JP_LeftArrow,
                RadioButton_JP_DownArrow, RadioButton_JP_RightArrow, RadioButton_JP_Q,
                RadioButton_JP_W, RadioButton_JP_E, RadioButton_JP_R, RadioButton_JP_T,
                RadioButton_JP_Y, RadioButton_JP_U, RadioButton_JP_I, RadioButton_JP_O,
                RadioButton_JP_P, RadioButton_JP_BracketLeft, RadioButton_JP_BracketRight,
                RadioButton_JP_A, RadioButton_JP_S, RadioButton_JP_D, RadioButton_JP_F,
                RadioButton_JP_G, RadioButton_JP_H, RadioButton_JP_J, RadioButton_JP_K,
                RadioButton_JP_L, RadioButton_JP_SemicolonAndColon,
                RadioButton_JP_ApostropheAndDoubleQuote, RadioButton_JP_Z, RadioButton_JP_X,
                RadioButton_JP_C, RadioButton_JP_V, RadioButton_JP_B, RadioButton_JP_N,
                RadioButton_JP_M, RadioButton_JP_CommaAndLessThan,
                RadioButton_JP_PeriodAndBiggerThan, RadioButton_JP_SlashAndQuestionMark,
                RadioButton_JP_RightCtrl, RadioButton_JP_dragon, RadioButton_JP_RightAlt,
                RadioButton_JP_LeftAlt, RadioButton_JP_LeftGui, RadioButton_JP_LeftCtrl,
                RadioButton_JP_Enter, RadioButton_JP_RightShift, RadioButton_JP_CapsLock,
                RadioButton_JP_Tab, RadioButton_JP_Space, RadioButton_JP_RightGui,
                RadioButton_JP_JP1, RadioButton_JP_JP2, RadioButton_JP_JP3, RadioButton_JP_JP4,
                RadioButton_JP_JP5, RadioButton_JP_JP6, RadioButton_JP_LeftShift
            };
            // Same three events as the other loops, routed to the _JP handlers.
            foreach (Path key in jpKeys)
            {
                key.MouseEnter += GK50LP_TKL_MouseEnter_JP;
                key.MouseLeave += GK50LP_TKL_MouseLeave_JP;
                // Preview tunnelling again: the JP press handler runs before bubbling handlers on
                // the key and its containers.
                key.PreviewMouseLeftButtonDown += GK50LP_TKL_MouseDown_JP;
            }
        }
    }
}
