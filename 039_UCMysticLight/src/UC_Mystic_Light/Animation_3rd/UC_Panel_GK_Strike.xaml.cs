using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Markup;
using Path = System.Windows.Shapes.Path;

namespace UC_Mystic_Light.Animation_3rd
{
    public partial class UC_Panel_GK_Strike : UserControl
    {
        /// <summary>
        /// Set once in the constructor from the "StyleResource" resource. FindResource throws if
        /// the key cannot be found in this control's resource lookup chain, so a missing resource
        /// stops construction.
        /// </summary>
        private Style StyleResource;
        private bool bCustSel=false;

        /// <summary>
        /// Each field below is filled by InitializeComponent from the element with the same x:Name
        /// in the XAML. Renaming an element on one side only leaves the field null.
        /// </summary>
        internal Grid LayoutRoot;
        internal Canvas LED_Key;
        internal Path LED;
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
        internal Path Breath_RGB;
        internal Path Wave_right_R;
        internal Path Wave_left_R;
        internal Path Wave_down_R;
        internal Path Wave_up_R;
        internal Path Wave_right;
        internal Path Wave_left;
        internal Path Wave_up;
        internal Path Wave_down;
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
        internal Canvas Ripple_outward;
        internal Path p_m4;
        internal Path p_s4;
        internal Path p_i4;
        internal Canvas Ripple_inward;
        internal Path p_m5;
        internal Path p_s5;
        internal Path p_i5;
        internal Canvas Ripple_outward_R;
        internal Path p_m6;
        internal Path p_s6;
        internal Path p_i6;
        internal Canvas Ripple_inward_R;
        internal Path p_m7;
        internal Path p_s7;
        internal Path p_i7;
        internal Canvas Whirlpool_count_press;
        internal Canvas Whirlpool_count_press_part1;
        internal Path c41;
        internal Path c42;
        internal Path c43;
        internal Path c44;
        internal Path c45;
        internal Path c46;
        internal Path c47;
        internal Path c48;
        internal Path c49;
        internal Path c50;
        internal Canvas Whirlpool_count_press_part2;
        internal Path c1_5;
        internal Path c2_5;
        internal Path c3_5;
        internal Path c4_5;
        internal Path c5_4;
        internal Path c6_4;
        internal Path c7_4;
        internal Path c8_4;
        internal Path c9_4;
        internal Canvas Whirlpool_cl_press;
        internal Canvas Whirlpool_cl_press_part1;
        internal Path c51;
        internal Path c52;
        internal Path c53;
        internal Path c54;
        internal Path c55;
        internal Path c56;
        internal Path c57;
        internal Path c58;
        internal Path c59;
        internal Path c60;
        internal Canvas Whirlpool_cl_press_part2;
        internal Path c1_6;
        internal Path c2_6;
        internal Path c3_6;
        internal Path c4_6;
        internal Path c5_6;
        internal Path c6_5;
        internal Path c7_5;
        internal Path c8_5;
        internal Path c9_5;
        internal Canvas Whirlpool_count;
        internal Path c61;
        internal Path c62;
        internal Path c63;
        internal Path c64;
        internal Path c65;
        internal Path c66;
        internal Path c67;
        internal Path c68;
        internal Path c69;
        internal Canvas Whirlpool_cl;
        internal Path c70;
        internal Path c71;
        internal Path c72;
        internal Path c73;
        internal Path c74;
        internal Path c75;
        internal Path c76;
        internal Path c77;
        internal Path c78;
        internal Canvas Reactive_area;
        internal Path m2;
        internal Path s2;
        internal Path i2;
        internal Canvas Reactive_R_area;
        internal Path m3;
        internal Path s3;
        internal Path i3;
        internal Canvas Overlap;
        internal Canvas Overlap_part1;
        internal Path c79;
        internal Path c80;
        internal Path c81;
        internal Path c82;
        internal Path c83;
        internal Path c84;
        internal Path c85;
        internal Path c86;
        internal Path c87;
        internal Path c88;
        internal Canvas Overlap_part2;
        internal Path c1_7;
        internal Path c2_7;
        internal Path c3_7;
        internal Path c4_7;
        internal Path c5_7;
        internal Path c6_7;
        internal Path c7_6;
        internal Path c8_6;
        internal Path c9_6;
        internal Canvas Overlap_Ripple_outward;
        internal Path p_enter;
        internal Path p_b;
        internal Image bg;
        internal Grid Animation2;
        internal Path enter_key;
        internal Path b_key;
        internal Path m_key;
        internal Path s_key;
        internal Path i_key;
        internal TextBlock PressAnyKey;
        internal StackPanel Animation5;
        internal Grid LayoutRoot_US;
        internal Image bg_us;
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
        internal Path RadioButton_RightAlt;
        internal Path RadioButton_LeftAlt;
        internal Path RadioButton_LeftGui;
        internal Path RadioButton_LeftCtrl;
        internal Path RadioButton_RightShift;
        internal Path RadioButton_CapsLock;
        internal Path RadioButton_Tab;
        internal Path RadioButton_Space;
        internal Path RadioButton_NumLock;
        internal Path RadioButton_KeypadSlash;
        internal Path RadioButton_KeypadAsterisk;
        internal Path RadioButton_Keypad7;
        internal Path RadioButton_Keypad8;
        internal Path RadioButton_Keypad9;
        internal Path RadioButton_Keypad4;
        internal Path RadioButton_Keypad5;
        internal Path RadioButton_Keypad6;
        internal Path RadioButton_Keypad1;
        internal Path RadioButton_Keypad2;
        internal Path RadioButton_Keypad3;
        internal Path RadioButton_Keypad0;
        internal Path RadioButton_KeypadComma;
        internal Path RadioButton_KeypadMinus;
        internal Path RadioButton_KeypadPlus;
        internal Path RadioButton_KeypadEnter;
        internal Path RadioButton_RightGui;
        internal Path RadioButton_Enter;
        internal Path RadioButton_Backslash;
        internal Path RadioButton_LeftShift;
        internal Path RadioButton_wheel;
        internal Path RadioButton_back;
        internal Path RadioButton_pause;
        internal Path RadioButton_next;
        internal Grid LayoutRoot_EU;
        internal Image bg_eu;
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
        internal Path RadioButton_EU_RightGui;
        internal Path RadioButton_EU_RightAlt;
        internal Path RadioButton_EU_LeftAlt;
        internal Path RadioButton_EU_LeftGui;
        internal Path RadioButton_EU_LeftCtrl;
        internal Path RadioButton_EU_RightShift;
        internal Path RadioButton_EU_CapsLock;
        internal Path RadioButton_EU_Tab;
        internal Path RadioButton_EU_Space;
        internal Path RadioButton_EU_NumLock;
        internal Path RadioButton_EU_KeypadSlash;
        internal Path RadioButton_EU_KeypadAsterisk;
        internal Path RadioButton_EU_Keypad7;
        internal Path RadioButton_EU_Keypad8;
        internal Path RadioButton_EU_Keypad9;
        internal Path RadioButton_EU_Keypad4;
        internal Path RadioButton_EU_Keypad5;
        internal Path RadioButton_EU_Keypad6;
        internal Path RadioButton_EU_Keypad1;
        internal Path RadioButton_EU_Keypad2;
        internal Path RadioButton_EU_Keypad3;
        internal Path RadioButton_EU_Keypad0;
        internal Path RadioButton_EU_KeypadComma;
        internal Path RadioButton_EU_KeypadMinus;
        internal Path RadioButton_EU_KeypadPlus;
        internal Path RadioButton_EU_KeypadEnter;
        internal Path RadioButton_EU_MM;
        internal Path RadioButton_EU_LeftShift;
        internal Path RadioButton_EU_Enter;
        internal Path RadioButton_EU_TildeHashtag;
        internal Path RadioButton_EU_Backslash;
        internal Path RadioButton_EU_wheel;
        internal Path RadioButton_EU_back;
        internal Path RadioButton_EU_pause;
        internal Path RadioButton_EU_next;
        internal Grid LayoutRoot_JP;
        internal Image bg_jp;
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
        internal Path RadioButton_JP_JP5;
        internal Path RadioButton_JP_LeftAlt;
        internal Path RadioButton_JP_LeftGui;
        internal Path RadioButton_JP_LeftCtrl;
        internal Path RadioButton_JP_CapsLock;
        internal Path RadioButton_JP_Tab;
        internal Path RadioButton_JP_Space;
        internal Path RadioButton_JP_NumLock;
        internal Path RadioButton_JP_KeypadSlash;
        internal Path RadioButton_JP_KeypadAsterisk;
        internal Path RadioButton_JP_Keypad7;
        internal Path RadioButton_JP_Keypad8;
        internal Path RadioButton_JP_Keypad9;
        internal Path RadioButton_JP_Keypad4;
        internal Path RadioButton_JP_Keypad5;
        internal Path RadioButton_JP_Keypad6;
        internal Path RadioButton_JP_Keypad1;
        internal Path RadioButton_JP_Keypad2;
        internal Path RadioButton_JP_Keypad3;
        internal Path RadioButton_JP_Keypad0;
        internal Path RadioButton_JP_KeypadComma;
        internal Path RadioButton_JP_KeypadMinus;
        internal Path RadioButton_JP_KeypadPlus;
        internal Path RadioButton_JP_KeypadEnter;
        internal Path RadioButton_JP_JP6;
        internal Path RadioButton_JP_LeftShift;
        internal Path RadioButton_JP_Enter;
        internal Path RadioButton_JP_JP2;
        internal Path RadioButton_JP_RightShift;
        internal Path RadioButton_JP_JP3;
        internal Path RadioButton_JP_JP1;
        internal Path RadioButton_JP_Backspace;
        internal Path RadioButton_JP_RightGui;
        internal Path RadioButton_JP_JP4;
        internal Path RadioButton_JP_wheel;
        internal Path RadioButton_JP_back;
        internal Path RadioButton_JP_pause;
        internal Path RadioButton_JP_next;

        // Another version of the constructor and its effect-event handlers, on an effect library that exists nowhere; the constructor in UC_Panel_GK_Strike.2.xaml.cs is built.
#if OTHER_VERSION
        /// <summary>
        /// Builds the panel from its XAML, hooks the two effect events, and gives the US layout
        /// image keyboard focus. InitializeComponent must run first, because it assigns every
        /// element field above, including bg_us and the preview paths that the handlers repaint.
        /// </summary>
        public UC_Panel_GK_Strike()
        {
            this.InitializeComponent();

            // This lookup runs after InitializeComponent so that resources declared in this
            // control's XAML are already in its resource chain.
            this.StyleResource = (Style)base.FindResource("StyleResource");

            // AddHandler on this control receives these routed events whenever they are routed
            // through it, including events raised by descendant elements. Both events carry their
            // data as an ArrayList in OriginalSource rather than in a typed args class.
            base.AddHandler(UC_Animation_Effects.EffectCustomModeEvent
                , new RoutedEventHandler(this.HandlerEffectCustomModeEvent));
            base.AddHandler(UC_Animation_Effects.LEDColorChangedEvent
                , new RoutedEventHandler(this.HandlerLEDColorChangedEvent));

            new Animation_Collision();

            // Focus is given to the US image only. With the EU or JP layout showing, focus still
            // goes to bg_us.
            this.bg_us.Focus();
        }

        #region System event handler.
        /// <summary>
        /// Expects OriginalSource to be an ArrayList whose element 0 is an AniColor and element 1
        /// is a boxed bool. With any other source, `as` yields null and the indexer throws
        /// NullReferenceException. A shorter list throws ArgumentOutOfRangeException, and an
        /// element of the wrong type throws InvalidCastException from the cast or unbox.
        /// </summary>
        private void HandlerEffectCustomModeEvent(
            object sender, RoutedEventArgs args)
        {
            System.Collections.ArrayList arrayList = 
                args.OriginalSource as System.Collections.ArrayList;

            AniColor aniColor = (AniColor)arrayList[0];

            // The flag is stored before the repaint, so it already holds the new value while
            // SetAnimation_Color runs.
            this.bCustSel = (bool)arrayList[1];

            this.SetAnimation_Color(aniColor);
        }

        /// <summary>
        /// Same payload contract as the custom-mode event, but only element 0 is read. A
        /// one-element list is enough here, and bCustSel keeps its previous value.
        /// </summary>
        private void HandlerLEDColorChangedEvent(
            object sender, RoutedEventArgs args)
        {
            System.Collections.ArrayList arrayList = 
                args.OriginalSource as System.Collections.ArrayList;

            AniColor aniColor = (AniColor)arrayList[0];

            this.SetAnimation_Color(aniColor);
        }
        #endregion

        /// <summary>
        /// Repaints only the three single-colour radar paths and the four plain wave paths with
        /// clr_key. The RGB variants (Radar_RGB_*, Wave_*_R, Breath_RGB) and the swirl, ripple and
        /// reactive shapes are not touched, so they keep the fill they were given in the XAML. Each
        /// path receives its own new SolidColorBrush, so a later change to one brush does not
        /// affect the others. The method has to run on the UI thread, because it sets Fill on
        /// elements owned by that thread.
        /// </summary>
        private void SetAnimation_Color(AniColor aniColor)
        {
            this.Radar_single_0.Fill = 
                new SolidColorBrush(aniColor.clr_key);
            this.Radar_single_1.Fill = 
                new SolidColorBrush(aniColor.clr_key);
            this.Radar_single_2.Fill = 
                new SolidColorBrush(aniColor.clr_key);

            this.Wave_down.Fill = 
                new SolidColorBrush(aniColor.clr_key);
            this.Wave_left.Fill = 
                new SolidColorBrush(aniColor.clr_key);
            this.Wave_up.Fill = 
                new SolidColorBrush(aniColor.clr_key);
            this.Wave_right.Fill = 
                new SolidColorBrush(aniColor.clr_key);
        }
#endif
    }
}
