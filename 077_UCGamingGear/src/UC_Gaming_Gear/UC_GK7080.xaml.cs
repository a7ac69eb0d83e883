using System;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Path = System.Windows.Shapes.Path;

namespace UC_Gaming_Gear
{
    public partial class UC_GK7080 : UserControl
    {
        /// <summary>
        /// The class is partial, so this part only declares state and element references. Until
        /// something assigns it, endTime holds default(DateTime), which is DateTime.MinValue, so
        /// any comparison against the current time counts it as already passed.
        /// </summary>
        DateTime endTime;
        /// <summary>
        /// Boolean.Parse("false") always yields false, so bReturn starts out false exactly as a
        /// plain false literal would.
        /// </summary>
        Boolean bReturn = Boolean.Parse("false");
        /// <summary>
        /// The corners (20, 0) and (21, 18) give a rectangle 1 unit wide and 18 units tall with its
        /// left edge at x = 20. Changing either point changes both the position and the size.
        /// </summary>
        Rect Rect_Caret = new Rect(new Point(20.0, 0.0), new Point(21, 18));
        /// <summary>
        /// This point has the same x = 20 as the left edge of Rect_Caret, and a y 0.5 below that
        /// rectangle's top edge. Keep the two in step if either one is moved.
        /// </summary>
        Point Point_Caret = new Point(20, 0.5);
        /// <summary>
        /// Starts false. Nothing in this part sets it to true.
        /// </summary>
        bool GetTextBoxFocus = false;
        /// <summary>
        /// Holds null until a thread is created and stored here. Check for null before calling
        /// Join, Abort or IsAlive on it.
        /// </summary>
        Thread Thread_Reset;

        /// <summary>
        /// These fields reference the panel's shell: the popup content, the command area, the Macro
        /// and Hotkey mode switches, the close button and the macro canvas. They are null until
        /// assigned, so read them only after the part that sets them has run.
        /// </summary>
        internal Canvas Canvas_PopContent;
        internal Canvas Canvas_Commands_MainItem;
        /// <summary>
        /// Keyboard_RadioButton_Macro and Keyboard_RadioButton_Hotkey are RadioButtons. If they
        /// share a group, checking one unchecks the other.
        /// </summary>
        internal RadioButton Keyboard_RadioButton_Macro;
        internal RadioButton Keyboard_RadioButton_Hotkey;
        internal Button Button_Close;
        internal Canvas Canvas_Macro;

        /// <summary>
        /// GK70 US layout. Each key is a Path shape rather than a RadioButton, even though the
        /// names say RadioButton. Any checked or selected look must therefore be applied to the
        /// Path itself.
        /// </summary>
        internal Canvas GK70_TabItem_MacroUS;
        internal Image GK70_png;
        internal Path GK70_RadioButton_US_ESC;
        internal Path GK70_RadioButton_US_F1;
        internal Path GK70_RadioButton_US_F2;
        internal Path GK70_RadioButton_US_F3;
        internal Path GK70_RadioButton_US_F4;
        internal Path GK70_RadioButton_US_F5;
        internal Path GK70_RadioButton_US_F6;
        internal Path GK70_RadioButton_US_F7;
        internal Path GK70_RadioButton_US_F8;
        internal Path GK70_RadioButton_US_F9;
        internal Path GK70_RadioButton_US_F10;
        internal Path GK70_RadioButton_US_F11;
        internal Path GK70_RadioButton_US_F12;
        internal Path GK70_RadioButton_US_prtscn;
        internal Path GK70_RadioButton_US_scrlk;
        internal Path GK70_RadioButton_US_pause;
        /// <summary>
        /// The suffixes are used as they stand. The same name, such as earthworm, also appears in
        /// the GK80 EU group, so keep matching keys named alike across layouts.
        /// </summary>
        internal Path GK70_RadioButton_US_earthworm;
        internal Path GK70_RadioButton_US_1;
        internal Path GK70_RadioButton_US_2;
        internal Path GK70_RadioButton_US_3;
        internal Path GK70_RadioButton_US_4;
        internal Path GK70_RadioButton_US_5;
        internal Path GK70_RadioButton_US_6;
        internal Path GK70_RadioButton_US_7;
        internal Path GK70_RadioButton_US_8;
        internal Path GK70_RadioButton_US_9;
        internal Path GK70_RadioButton_US_0;
        internal Path GK70_RadioButton_US_minus;
        internal Path GK70_RadioButton_US_plus;
        internal Path GK70_RadioButton_US_backspace;
        internal Path GK70_RadioButton_US_ins;
        internal Path GK70_RadioButton_US_home;
        internal Path GK70_RadioButton_US_pgup;
        internal Path GK70_RadioButton_US_tab;
        internal Path GK70_RadioButton_US_Q;
        internal Path GK70_RadioButton_US_W;
        internal Path GK70_RadioButton_US_E;
        internal Path GK70_RadioButton_US_R;
        internal Path GK70_RadioButton_US_T;
        internal Path GK70_RadioButton_US_Y;
        internal Path GK70_RadioButton_US_U;
        internal Path GK70_RadioButton_US_I;
        internal Path GK70_RadioButton_US_O;
        internal Path GK70_RadioButton_US_P;
        internal Path GK70_RadioButton_US_leftparentheses;
        internal Path GK70_RadioButton_US_rightparentheses;
        internal Path GK70_RadioButton_US_or;
        internal Path GK70_RadioButton_US_del;
        internal Path GK70_RadioButton_US_end;
        internal Path GK70_RadioButton_US_pgdn;
        internal Path GK70_RadioButton_US_caps;
        internal Path GK70_RadioButton_US_A;
        internal Path GK70_RadioButton_US_S;
        internal Path GK70_RadioButton_US_D;
        internal Path GK70_RadioButton_US_F;
        internal Path GK70_RadioButton_US_G;
        internal Path GK70_RadioButton_US_H;
        internal Path GK70_RadioButton_US_J;
        internal Path GK70_RadioButton_US_K;
        internal Path GK70_RadioButton_US_L;
        internal Path GK70_RadioButton_US_colon;
        internal Path GK70_RadioButton_US_doublequotes;
        internal Path GK70_RadioButton_US_enter;
        internal Path GK70_RadioButton_US_leftshift;
        internal Path GK70_RadioButton_US_Z;
        internal Path GK70_RadioButton_US_X;
        internal Path GK70_RadioButton_US_C;
        internal Path GK70_RadioButton_US_V;
        internal Path GK70_RadioButton_US_B;
        internal Path GK70_RadioButton_US_N;
        internal Path GK70_RadioButton_US_M;
        internal Path GK70_RadioButton_US_less;
        internal Path GK70_RadioButton_US_more;
        internal Path GK70_RadioButton_US_question;
        internal Path GK70_RadioButton_US_rightshift;
        internal Path GK70_RadioButton_US_up;
        internal Path GK70_RadioButton_US_leftctrl;
        internal Path GK70_RadioButton_US_win;
        internal Path GK70_RadioButton_US_leftalt;
        internal Path GK70_RadioButton_US_space;
        internal Path GK70_RadioButton_US_rightalt;
        internal Path GK70_RadioButton_US_rightctrl;
        internal Path GK70_RadioButton_US_left;
        internal Path GK70_RadioButton_US_down;
        internal Path GK70_RadioButton_US_right;
        /// <summary>
        /// GK70_ComboBox_LanguageUS belongs to the US canvas. Each layout group that has a language
        /// box ends with its own, so switching layouts does not share selection state.
        /// </summary>
        internal ComboBox GK70_ComboBox_LanguageUS;

        /// <summary>
        /// GK70 EU layout. It matches the US group except for the extra keys EUR1 and EUR2 and the
        /// position of enter in the declaration order.
        /// </summary>
        internal Canvas GK70_TabItem_MacroEU;
        internal Image GK70_EU;
        internal Path GK70_RadioButton_EU_ESC;
        internal Path GK70_RadioButton_EU_F1;
        internal Path GK70_RadioButton_EU_F2;
        internal Path GK70_RadioButton_EU_F3;
        internal Path GK70_RadioButton_EU_F4;
        internal Path GK70_RadioButton_EU_F5;
        internal Path GK70_RadioButton_EU_F6;
        internal Path GK70_RadioButton_EU_F7;
        internal Path GK70_RadioButton_EU_F8;
        internal Path GK70_RadioButton_EU_F9;
        internal Path GK70_RadioButton_EU_F10;
        internal Path GK70_RadioButton_EU_F11;
        internal Path GK70_RadioButton_EU_F12;
        internal Path GK70_RadioButton_EU_prtscn;
        internal Path GK70_RadioButton_EU_scrlk;
        internal Path GK70_RadioButton_EU_pause;
        internal Path GK70_RadioButton_EU_earthworm;
        internal Path GK70_RadioButton_EU_1;
        internal Path GK70_RadioButton_EU_2;
        internal Path GK70_RadioButton_EU_3;
        internal Path GK70_RadioButton_EU_4;
        internal Path GK70_RadioButton_EU_5;
        internal Path GK70_RadioButton_EU_6;
        internal Path GK70_RadioButton_EU_7;
        internal Path GK70_RadioButton_EU_8;
        internal Path GK70_RadioButton_EU_9;
        internal Path GK70_RadioButton_EU_0;
        internal Path GK70_RadioButton_EU_minus;
        internal Path GK70_RadioButton_EU_plus;
        internal Path GK70_RadioButton_EU_backspace;
        internal Path GK70_RadioButton_EU_ins;
        internal Path GK70_RadioButton_EU_home;
        internal Path GK70_RadioButton_EU_pgup;
        internal Path GK70_RadioButton_EU_tab;
        internal Path GK70_RadioButton_EU_Q;
        internal Path GK70_RadioButton_EU_W;
        internal Path GK70_RadioButton_EU_E;
        internal Path GK70_RadioButton_EU_R;
        internal Path GK70_RadioButton_EU_T;
        internal Path GK70_RadioButton_EU_Y;
        internal Path GK70_RadioButton_EU_U;
        internal Path GK70_RadioButton_EU_I;
        internal Path GK70_RadioButton_EU_O;
        internal Path GK70_RadioButton_EU_P;
        internal Path GK70_RadioButton_EU_leftparentheses;
        internal Path GK70_RadioButton_EU_rightparentheses;
        internal Path GK70_RadioButton_EU_enter;
        internal Path GK70_RadioButton_EU_del;
        internal Path GK70_RadioButton_EU_end;
        internal Path GK70_RadioButton_EU_pgdn;
        internal Path GK70_RadioButton_EU_caps;
        internal Path GK70_RadioButton_EU_A;
        internal Path GK70_RadioButton_EU_S;
        internal Path GK70_RadioButton_EU_D;
        internal Path GK70_RadioButton_EU_F;
        internal Path GK70_RadioButton_EU_G;
        internal Path GK70_RadioButton_EU_H;
        internal Path GK70_RadioButton_EU_J;
        internal Path GK70_RadioButton_EU_K;
        internal Path GK70_RadioButton_EU_L;
        internal Path GK70_RadioButton_EU_colon;
        internal Path GK70_RadioButton_EU_doublequotes;
        /// <summary>
        /// EUR1 and EUR2 have no counterpart in either US group. Code that walks all layouts by key
        /// name has to allow for keys that exist on EU only.
        /// </summary>
        internal Path GK70_RadioButton_EU_EUR1;
        internal Path GK70_RadioButton_EU_leftshift;
        internal Path GK70_RadioButton_EU_EUR2;
        internal Path GK70_RadioButton_EU_Z;
        internal Path GK70_RadioButton_EU_X;
        internal Path GK70_RadioButton_EU_C;
        internal Path GK70_RadioButton_EU_V;
        internal Path GK70_RadioButton_EU_B;
        internal Path GK70_RadioButton_EU_N;
        internal Path GK70_RadioButton_EU_M;
        internal Path GK70_RadioButton_EU_less;
        internal Path GK70_RadioButton_EU_more;
        internal Path GK70_RadioButton_EU_question;
        internal Path GK70_RadioButton_EU_rightshift;
        internal Path GK70_RadioButton_EU_up;
        internal Path GK70_RadioButton_EU_leftctrl;
        internal Path GK70_RadioButton_EU_win;
        internal Path GK70_RadioButton_EU_leftalt;
        internal Path GK70_RadioButton_EU_space;
        internal Path GK70_RadioButton_EU_rightalt;
        internal Path GK70_RadioButton_EU_rightctrl;
        internal Path GK70_RadioButton_EU_left;
        internal Path GK70_RadioButton_EU_down;
        internal Path GK70_RadioButton_EU_right;
        internal ComboBox GK70_ComboBox_LanguageEU;

        /// <summary>
        /// GK70 JP layout. Unlike the US and EU groups, it declares no language ComboBox, and the
        /// GK80 JP group declares none either. Code that picks the language box by layout must
        /// handle JP separately.
        /// </summary>
        internal Canvas GK70_TabItem_MacroJP;
        internal Image bg_gk70_JP_png;
        internal Path GK70_RadioButton_JP_ESC;
        internal Path GK70_RadioButton_JP_F1;
        internal Path GK70_RadioButton_JP_F2;
        internal Path GK70_RadioButton_JP_F3;
        internal Path GK70_RadioButton_JP_F4;
        internal Path GK70_RadioButton_JP_F5;
        internal Path GK70_RadioButton_JP_F6;
        internal Path GK70_RadioButton_JP_F7;
        internal Path GK70_RadioButton_JP_F8;
        internal Path GK70_RadioButton_JP_F9;
        internal Path GK70_RadioButton_JP_F10;
        internal Path GK70_RadioButton_JP_F11;
        internal Path GK70_RadioButton_JP_F12;
        internal Path GK70_RadioButton_JP_prtscn;
        internal Path GK70_RadioButton_JP_scrlk;
        internal Path GK70_RadioButton_JP_pause;
        /// <summary>
        /// The JP groups add keys the US and EU groups lack, such as HalfAndFull, Mouse, Semicolon,
        /// Backslash, Unchange, Change and Unknow. Their capitalisation also differs from the other
        /// groups (Enter, RightCtrl), so name-based lookups need the exact spelling.
        /// </summary>
        internal Path GK70_RadioButton_JP_HalfAndFull;
        internal Path GK70_RadioButton_JP_1;
        internal Path GK70_RadioButton_JP_2;
        internal Path GK70_RadioButton_JP_3;
        internal Path GK70_RadioButton_JP_4;
        internal Path GK70_RadioButton_JP_5;
        internal Path GK70_RadioButton_JP_6;
        internal Path GK70_RadioButton_JP_7;
        internal Path GK70_RadioButton_JP_8;
        internal Path GK70_RadioButton_JP_9;
        internal Path GK70_RadioButton_JP_0;
        internal Path GK70_RadioButton_JP_minus;
        internal Path GK70_RadioButton_JP_GraveAccentAndTilde;
        internal Path GK70_RadioButton_JP_Or;
        internal Path GK70_RadioButton_JP_backspace;
        internal Path GK70_RadioButton_JP_ins;
        internal Path GK70_RadioButton_JP_home;
        internal Path GK70_RadioButton_JP_pgup;
        internal Path GK70_RadioButton_JP_tab;
        internal Path GK70_RadioButton_JP_Q;
        internal Path GK70_RadioButton_JP_W;
        internal Path GK70_RadioButton_JP_E;
        internal Path GK70_RadioButton_JP_R;
        internal Path GK70_RadioButton_JP_T;
        internal Path GK70_RadioButton_JP_Y;
        internal Path GK70_RadioButton_JP_U;
        internal Path GK70_RadioButton_JP_I;
        internal Path GK70_RadioButton_JP_O;
        internal Path GK70_RadioButton_JP_P;
        internal Path GK70_RadioButton_JP_Mouse;
        internal Path GK70_RadioButton_JP_leftparentheses;
        internal Path GK70_RadioButton_JP_Enter;
        internal Path GK70_RadioButton_JP_del;
        internal Path GK70_RadioButton_JP_end;
        internal Path GK70_RadioButton_JP_pgdn;
        internal Path GK70_RadioButton_JP_caps;
        internal Path GK70_RadioButton_JP_A;
        internal Path GK70_RadioButton_JP_S;
        internal Path GK70_RadioButton_JP_D;
        internal Path GK70_RadioButton_JP_F;
        internal Path GK70_RadioButton_JP_G;
        internal Path GK70_RadioButton_JP_H;
        internal Path GK70_RadioButton_JP_J;
        internal Path GK70_RadioButton_JP_K;
        internal Path GK70_RadioButton_JP_L;
        internal Path GK70_RadioButton_JP_colon;
        internal Path GK70_RadioButton_JP_Semicolon;
        internal Path GK70_RadioButton_JP_rightparentheses;
        internal Path GK70_RadioButton_JP_leftshift;
        internal Path GK70_RadioButton_JP_Z;
        internal Path GK70_RadioButton_JP_X;
        internal Path GK70_RadioButton_JP_C;
        internal Path GK70_RadioButton_JP_V;
        internal Path GK70_RadioButton_JP_B;
        internal Path GK70_RadioButton_JP_N;
        internal Path GK70_RadioButton_JP_M;
        internal Path GK70_RadioButton_JP_less;
        internal Path GK70_RadioButton_JP_more;
        internal Path GK70_RadioButton_JP_question;
        internal Path GK70_RadioButton_JP_Backslash;
        internal Path GK70_RadioButton_JP_rightshift;
        internal Path GK70_RadioButton_JP_up;
        internal Path GK70_RadioButton_JP_leftctrl;
        internal Path GK70_RadioButton_JP_win;
        internal Path GK70_RadioButton_JP_leftalt;
        internal Path GK70_RadioButton_JP_Unchange;
        internal Path GK70_RadioButton_JP_space;
        internal Path GK70_RadioButton_JP_Change;
        internal Path GK70_RadioButton_JP_RightCtrl;
        internal Path GK70_RadioButton_JP_Unknow;
        internal Path GK70_RadioButton_JP_left;
        internal Path GK70_RadioButton_JP_down;
        internal Path GK70_RadioButton_JP_right;

        /// <summary>
        /// GK80 US layout. It has a numeric keypad and uses long names such as Escape, PageUp and
        /// KeypadSlash, while the GK80 EU and JP groups use short ones such as ESC, pgup and
        /// num_question. A name-based lookup cannot reuse one suffix list across these groups.
        /// </summary>
        internal Canvas GK80_TabItem_MacroUS;
        internal Image GK80_png;
        /// <summary>
        /// The canvas named keys sits inside the GK80 US group only.
        /// </summary>
        internal Canvas keys;
        internal Path GK80_RadioButton_US_Escape;
        internal Path GK80_RadioButton_US_F1;
        internal Path GK80_RadioButton_US_F2;
        internal Path GK80_RadioButton_US_F3;
        internal Path GK80_RadioButton_US_F4;
        internal Path GK80_RadioButton_US_F5;
        internal Path GK80_RadioButton_US_F6;
        internal Path GK80_RadioButton_US_F7;
        internal Path GK80_RadioButton_US_F8;
        internal Path GK80_RadioButton_US_F9;
        internal Path GK80_RadioButton_US_F10;
        internal Path GK80_RadioButton_US_F11;
        internal Path GK80_RadioButton_US_F12;
        internal Path GK80_RadioButton_US_PrintScreen;
        internal Path GK80_RadioButton_US_ScrollLock;
        internal Path GK80_RadioButton_US_PauseBreak;
        internal Path GK80_RadioButton_US_GraveAccentAndTilde;
        internal Path GK80_RadioButton_US_1;
        internal Path GK80_RadioButton_US_2;
        internal Path GK80_RadioButton_US_3;
        internal Path GK80_RadioButton_US_4;
        internal Path GK80_RadioButton_US_5;
        internal Path GK80_RadioButton_US_6;
        internal Path GK80_RadioButton_US_7;
        internal Path GK80_RadioButton_US_8;
        internal Path GK80_RadioButton_US_9;
        internal Path GK80_RadioButton_US_0;
        internal Path GK80_RadioButton_US_MinusAndUnderscore;
        internal Path GK80_RadioButton_US_EqualsAndPlus;
        internal Path GK80_RadioButton_US_Backspace;
        internal Path GK80_RadioButton_US_Insert;
        internal Path GK80_RadioButton_US_Home;
        internal Path GK80_RadioButton_US_PageUp;
        internal Path GK80_RadioButton_US_NumLock;
        internal Path GK80_RadioButton_US_KeypadSlash;
        internal Path GK80_RadioButton_US_KeypadAsterisk;
        internal Path GK80_RadioButton_US_KeypadMinus;
        internal Path GK80_RadioButton_US_Tab;
        internal Path GK80_RadioButton_US_Q;
        internal Path GK80_RadioButton_US_W;
        internal Path GK80_RadioButton_US_E;
        internal Path GK80_RadioButton_US_R;
        internal Path GK80_RadioButton_US_T;
        internal Path GK80_RadioButton_US_Y;
        internal Path GK80_RadioButton_US_U;
        internal Path GK80_RadioButton_US_I;
        internal Path GK80_RadioButton_US_O;
        internal Path GK80_RadioButton_US_P;
        internal Path GK80_RadioButton_US_BracketLeft;
        internal Path GK80_RadioButton_US_BracketRight;
        internal Path GK80_RadioButton_US_Backslash;
        internal Path GK80_RadioButton_US_Delete;
        internal Path GK80_RadioButton_US_End;
        internal Path GK80_RadioButton_US_PageDown;
        internal Path GK80_RadioButton_US_Keypad7;
        internal Path GK80_RadioButton_US_Keypad8;
        internal Path GK80_RadioButton_US_Keypad9;
        internal Path GK80_RadioButton_US_KeypadPlus;
        internal Path GK80_RadioButton_US_CapsLock;
        internal Path GK80_RadioButton_US_A;
        internal Path GK80_RadioButton_US_S;
        internal Path GK80_RadioButton_US_D;
        internal Path GK80_RadioButton_US_F;
        internal Path GK80_RadioButton_US_G;
        internal Path GK80_RadioButton_US_H;
        internal Path GK80_RadioButton_US_J;
        internal Path GK80_RadioButton_US_K;
        internal Path GK80_RadioButton_US_L;
        internal Path GK80_RadioButton_US_SemicolonAndColon;
        internal Path GK80_RadioButton_US_ApostropheAndDoubleQuote;
        internal Path GK80_RadioButton_US_Enter;
        internal Path GK80_RadioButton_US_Keypad4;
        internal Path GK80_RadioButton_US_Keypad5;
        internal Path GK80_RadioButton_US_Keypad6;
        internal Path GK80_RadioButton_US_LeftShift;
        internal Path GK80_RadioButton_US_Z;
        internal Path GK80_RadioButton_US_X;
        internal Path GK80_RadioButton_US_C;
        internal Path GK80_RadioButton_US_V;
        internal Path GK80_RadioButton_US_B;
        internal Path GK80_RadioButton_US_N;
        internal Path GK80_RadioButton_US_M;
        internal Path GK80_RadioButton_US_CommaAndLessThan;
        internal Path GK80_RadioButton_US_PeriodAndBiggerThan;
        internal Path GK80_RadioButton_US_SlashAndQuestionMark;
        internal Path GK80_RadioButton_US_RightShift;
        internal Path GK80_RadioButton_US_UpArrow;
        internal Path GK80_RadioButton_US_Keypad1;
        internal Path GK80_RadioButton_US_Keypad2;
        internal Path GK80_RadioButton_US_Keypad3;
        internal Path GK80_RadioButton_US_KeypadEnter;
        internal Path GK80_RadioButton_US_LeftCtrl;
        internal Path GK80_RadioButton_US_LeftGui;
        internal Path GK80_RadioButton_US_LeftAlt;
        internal Path GK80_RadioButton_US_Space;
        internal Path GK80_RadioButton_US_RightAlt;
        internal Path GK80_RadioButton_US_RightCtrl;
        internal Path GK80_RadioButton_US_LeftArrow;
        internal Path GK80_RadioButton_US_DownArrow;
        internal Path GK80_RadioButton_US_RightArrow;
        internal Path GK80_RadioButton_US_Keypad0;
        internal Path GK80_RadioButton_US_KeypadComma;
        internal ComboBox GK80_ComboBox_LanguageUS;

        /// <summary>
        /// GK80 EU layout. It carries EUR1 and EUR2 like the GK70 EU group, plus keypad keys
        /// prefixed num_.
        /// </summary>
        internal Canvas GK80_TabItem_MacroEU;
        internal Image GK80_EU;
        internal Path GK80_RadioButton_EU_ESC;
        internal Path GK80_RadioButton_EU_F1;
        internal Path GK80_RadioButton_EU_F2;
        internal Path GK80_RadioButton_EU_F3;
        internal Path GK80_RadioButton_EU_F4;
        internal Path GK80_RadioButton_EU_F5;
        internal Path GK80_RadioButton_EU_F6;
        internal Path GK80_RadioButton_EU_F7;
        internal Path GK80_RadioButton_EU_F8;
        internal Path GK80_RadioButton_EU_F9;
        internal Path GK80_RadioButton_EU_F10;
        internal Path GK80_RadioButton_EU_F11;
        internal Path GK80_RadioButton_EU_F12;
        internal Path GK80_RadioButton_EU_prtscn;
        internal Path GK80_RadioButton_EU_scrlk;
        internal Path GK80_RadioButton_EU_pause;
        internal Path GK80_RadioButton_EU_earthworm;
        internal Path GK80_RadioButton_EU_1;
        internal Path GK80_RadioButton_EU_2;
        internal Path GK80_RadioButton_EU_3;
        internal Path GK80_RadioButton_EU_4;
        internal Path GK80_RadioButton_EU_5;
        internal Path GK80_RadioButton_EU_6;
        internal Path GK80_RadioButton_EU_7;
        internal Path GK80_RadioButton_EU_8;
        internal Path GK80_RadioButton_EU_9;
        internal Path GK80_RadioButton_EU_0;
        internal Path GK80_RadioButton_EU_minus;
        internal Path GK80_RadioButton_EU_plus;
        internal Path GK80_RadioButton_EU_backspace;
        internal Path GK80_RadioButton_EU_ins;
        internal Path GK80_RadioButton_EU_home;
        internal Path GK80_RadioButton_EU_pgup;
        internal Path GK80_RadioButton_EU_num;
        internal Path GK80_RadioButton_EU_num_question;
        internal Path GK80_RadioButton_EU_num_multi;
        internal Path GK80_RadioButton_EU_num_minus;
        internal Path GK80_RadioButton_EU_tab;
        internal Path GK80_RadioButton_EU_Q;
        internal Path GK80_RadioButton_EU_W;
        internal Path GK80_RadioButton_EU_E;
        internal Path GK80_RadioButton_EU_R;
        internal Path GK80_RadioButton_EU_T;
        internal Path GK80_RadioButton_EU_Y;
        internal Path GK80_RadioButton_EU_U;
        internal Path GK80_RadioButton_EU_I;
        internal Path GK80_RadioButton_EU_O;
        internal Path GK80_RadioButton_EU_P;
        internal Path GK80_RadioButton_EU_leftparentheses;
        internal Path GK80_RadioButton_EU_rightparentheses;
        internal Path GK80_RadioButton_EU_enter;
        internal Path GK80_RadioButton_EU_del;
        internal Path GK80_RadioButton_EU_end;
        internal Path GK80_RadioButton_EU_pgdn;
        internal Path GK80_RadioButton_EU_num_7;
        internal Path GK80_RadioButton_EU_num_8;
        internal Path GK80_RadioButton_EU_num_9;
        internal Path GK80_RadioButton_EU_num_add;
        internal Path GK80_RadioButton_EU_caps;
        internal Path GK80_RadioButton_EU_A;
        internal Path GK80_RadioButton_EU_S;
        internal Path GK80_RadioButton_EU_D;
        internal Path GK80_RadioButton_EU_F;
        internal Path GK80_RadioButton_EU_G;
        internal Path GK80_RadioButton_EU_H;
        internal Path GK80_RadioButton_EU_J;
        internal Path GK80_RadioButton_EU_K;
        internal Path GK80_RadioButton_EU_L;
        internal Path GK80_RadioButton_EU_colon;
        internal Path GK80_RadioButton_EU_doublequotes;
        internal Path GK80_RadioButton_EU_EUR1;
        internal Path GK80_RadioButton_EU_num_4;
        internal Path GK80_RadioButton_EU_num_5;
        internal Path GK80_RadioButton_EU_num_6;
        internal Path GK80_RadioButton_EU_leftshift;
        internal Path GK80_RadioButton_EU_EUR2;
        internal Path GK80_RadioButton_EU_Z;
        internal Path GK80_RadioButton_EU_X;
        internal Path GK80_RadioButton_EU_C;
        internal Path GK80_RadioButton_EU_V;
        internal Path GK80_RadioButton_EU_B;
        internal Path GK80_RadioButton_EU_N;
        internal Path GK80_RadioButton_EU_M;
        internal Path GK80_RadioButton_EU_less;
        internal Path GK80_RadioButton_EU_more;
        internal Path GK80_RadioButton_EU_question;
        internal Path GK80_RadioButton_EU_rightshift;
        internal Path GK80_RadioButton_EU_up;
        internal Path GK80_RadioButton_EU_num_1;
        internal Path GK80_RadioButton_EU_num_2;
        internal Path GK80_RadioButton_EU_num_3;
        internal Path GK80_RadioButton_EU_num_enter;
        internal Path GK80_RadioButton_EU_leftctrl;
        internal Path GK80_RadioButton_EU_win;
        internal Path GK80_RadioButton_EU_leftalt;
        internal Path GK80_RadioButton_EU_space;
        internal Path GK80_RadioButton_EU_rightalt;
        internal Path GK80_RadioButton_EU_rightctrl;
        internal Path GK80_RadioButton_EU_left;
        internal Path GK80_RadioButton_EU_down;
        internal Path GK80_RadioButton_EU_right;
        internal Path GK80_RadioButton_EU_num_0;
        internal Path GK80_RadioButton_EU_num_del;
        internal ComboBox GK80_ComboBox_LanguageEU;

        /// <summary>
        /// GK80 JP layout. It has keypad keys prefixed num_ and the same JP-only keys as the GK70
        /// JP group, but here rightctrl is lower case, while the GK70 JP group spells it RightCtrl.
        /// </summary>
        internal Canvas GK80_TabItem_MacroJP;
        internal Image Image_GK80_JP;
        internal Path GK80_RadioButton_JP_ESC;
        internal Path GK80_RadioButton_JP_F1;
        internal Path GK80_RadioButton_JP_F2;
        internal Path GK80_RadioButton_JP_F3;
        internal Path GK80_RadioButton_JP_F4;
        internal Path GK80_RadioButton_JP_F5;
        internal Path GK80_RadioButton_JP_F6;
        internal Path GK80_RadioButton_JP_F7;
        internal Path GK80_RadioButton_JP_F8;
        internal Path GK80_RadioButton_JP_F9;
        internal Path GK80_RadioButton_JP_F10;
        internal Path GK80_RadioButton_JP_F11;
        internal Path GK80_RadioButton_JP_F12;
        internal Path GK80_RadioButton_JP_prtscn;
        internal Path GK80_RadioButton_JP_scrlk;
        internal Path GK80_RadioButton_JP_pause;
        internal Path GK80_RadioButton_JP_HalfAndFull;
        internal Path GK80_RadioButton_JP_1;
        internal Path GK80_RadioButton_JP_2;
        internal Path GK80_RadioButton_JP_3;
        internal Path GK80_RadioButton_JP_4;
        internal Path GK80_RadioButton_JP_5;
        internal Path GK80_RadioButton_JP_6;
        internal Path GK80_RadioButton_JP_7;
        internal Path GK80_RadioButton_JP_8;
        internal Path GK80_RadioButton_JP_9;
        internal Path GK80_RadioButton_JP_0;
        internal Path GK80_RadioButton_JP_minus;
        internal Path GK80_RadioButton_JP_plus;
        internal Path GK80_RadioButton_JP_Or;
        internal Path GK80_RadioButton_JP_backspace;
        internal Path GK80_RadioButton_JP_ins;
        internal Path GK80_RadioButton_JP_home;
        internal Path GK80_RadioButton_JP_pgup;
        internal Path GK80_RadioButton_JP_num;
        internal Path GK80_RadioButton_JP_num_question;
        internal Path GK80_RadioButton_JP_num_multi;
        internal Path GK80_RadioButton_JP_num_minus;
        internal Path GK80_RadioButton_JP_tab;
        internal Path GK80_RadioButton_JP_Q;
        internal Path GK80_RadioButton_JP_W;
        internal Path GK80_RadioButton_JP_E;
        internal Path GK80_RadioButton_JP_R;
        internal Path GK80_RadioButton_JP_T;
        internal Path GK80_RadioButton_JP_Y;
        internal Path GK80_RadioButton_JP_U;
        internal Path GK80_RadioButton_JP_I;
        internal Path GK80_RadioButton_JP_O;
        internal Path GK80_RadioButton_JP_P;
        internal Path GK80_RadioButton_JP_Mouse;
        internal Path GK80_RadioButton_JP_leftparentheses;
        internal Path GK80_RadioButton_JP_enter;
        internal Path GK80_RadioButton_JP_del;
        internal Path GK80_RadioButton_JP_end;
        internal Path GK80_RadioButton_JP_pgdn;
        internal Path GK80_RadioButton_JP_num_7;
        internal Path GK80_RadioButton_JP_num_8;
        internal Path GK80_RadioButton_JP_num_9;
        internal Path GK80_RadioButton_JP_num_add;
        internal Path GK80_RadioButton_JP_caps;
        internal Path GK80_RadioButton_JP_A;
        internal Path GK80_RadioButton_JP_S;
        internal Path GK80_RadioButton_JP_D;
        internal Path GK80_RadioButton_JP_F;
        internal Path GK80_RadioButton_JP_G;
        internal Path GK80_RadioButton_JP_H;
        internal Path GK80_RadioButton_JP_J;
        internal Path GK80_RadioButton_JP_K;
        internal Path GK80_RadioButton_JP_L;
        internal Path GK80_RadioButton_JP_colon;
        internal Path GK80_RadioButton_JP_Semicolon;
        internal Path GK80_RadioButton_JP_rightparentheses;
        internal Path GK80_RadioButton_JP_num_4;
        internal Path GK80_RadioButton_JP_num_5;
        internal Path GK80_RadioButton_JP_num_6;
        internal Path GK80_RadioButton_JP_leftshift;
        internal Path GK80_RadioButton_JP_Z;
        internal Path GK80_RadioButton_JP_X;
        internal Path GK80_RadioButton_JP_C;
        internal Path GK80_RadioButton_JP_V;
        internal Path GK80_RadioButton_JP_B;
        internal Path GK80_RadioButton_JP_N;
        internal Path GK80_RadioButton_JP_M;
        internal Path GK80_RadioButton_JP_less;
        internal Path GK80_RadioButton_JP_more;
        internal Path GK80_RadioButton_JP_question;
        internal Path GK80_RadioButton_JP_Backslash;
        internal Path GK80_RadioButton_JP_rightshift;
        internal Path GK80_RadioButton_JP_up;
        internal Path GK80_RadioButton_JP_num_1;
        internal Path GK80_RadioButton_JP_num_2;
        internal Path GK80_RadioButton_JP_num_3;
        internal Path GK80_RadioButton_JP_num_enter;
        internal Path GK80_RadioButton_JP_leftctrl;
        internal Path GK80_RadioButton_JP_win;
        internal Path GK80_RadioButton_JP_leftalt;
        internal Path GK80_RadioButton_JP_Unchange;
        internal Path GK80_RadioButton_JP_space;
        internal Path GK80_RadioButton_JP_Change;
        internal Path GK80_RadioButton_JP_Unknow;
        internal Path GK80_RadioButton_JP_rightctrl;
        internal Path GK80_RadioButton_JP_left;
        internal Path GK80_RadioButton_JP_down;
        internal Path GK80_RadioButton_JP_right;
        internal Path GK80_RadioButton_JP_num_0;
        internal Path GK80_RadioButton_JP_num_del;

        /// <summary>
        /// Macro step editor. It covers import and export, the choice between recorded and assigned
        /// delays, the step list, line moves, delete, save and clear.
        /// </summary>
        internal Canvas Canvas_Step;
        internal Button Button_Macro_Import;
        internal Button Button_Macro_Export;
        /// <summary>
        /// RadioButton_RecordDelayTime and RadioButton_AssignDelayTime are alternatives.
        /// TextBox_AssignDelayTime holds the assigned delay, and Text_ms labels it in milliseconds.
        /// </summary>
        internal RadioButton RadioButton_RecordDelayTime;
        internal RadioButton RadioButton_AssignDelayTime;
        /// <summary>
        /// Holds free text, so the delay has to be parsed before use. Empty, non-numeric, negative
        /// or overflowing input must be handled at that point.
        /// </summary>
        internal TextBox TextBox_AssignDelayTime;
        internal TextBlock Text_ms;
        internal ScrollViewer sss;
        /// <summary>
        /// ListView_MacroSetting holds the steps. Button_UpLine, Button_DownLine and
        /// Button_DeleteLine act on its selection, so they need a selected item and must respect
        /// the list's bounds.
        /// </summary>
        internal ListView ListView_MacroSetting;
        internal Button Button_UpLine;
        internal Button Button_DownLine;
        internal Button Button_DeleteLine;
        internal Button Button_MacroSettingSave;
        internal Button Button_MacroSettingClear;
        internal Canvas Canvas_Hotkey;
        internal Border _Border;
        /// <summary>
        /// CheckBox_MacroRecord is a CheckBox, so recording is a checked or unchecked toggle rather
        /// than a one-shot press.
        /// </summary>
        internal CheckBox CheckBox_MacroRecord;
        /// <summary>
        /// StackPanel_Disable_Rename and StackPanel_Disable_MacroRename wrap the profile and macro
        /// rename controls, so enabling or disabling a panel affects everything inside it.
        /// </summary>
        internal StackPanel StackPanel_Disable_Rename;
        internal TextBlock DeviceType;
        /// <summary>
        /// ComboBox_Profile and ComboBox_Macro each come with a rename toggle and a TextBox.
        /// Button_Rename and Button_RenameMacro are CheckBoxes despite their names, so rename mode
        /// stays on until they are unchecked.
        /// </summary>
        internal ComboBox ComboBox_Profile;
        internal CheckBox Button_Rename;
        internal TextBox TextBox_Rename;
        internal StackPanel StackPanel_Disable_MacroRename;
        internal ComboBox ComboBox_Macro;
        internal CheckBox Button_RenameMacro;
        internal TextBox TextBox_RenameMacro;
        /// <summary>
        /// Border_Disable is a Border that can cover other elements. Whether it blocks input
        /// depends on its visibility and hit testing.
        /// </summary>
        internal Border Border_Disable;
        internal TextBlock Label_Version;
        /// <summary>
        /// Border_Caret and CaretStoryBoard draw a caret. Its geometry comes from Rect_Caret and
        /// Point_Caret above, so edit those values together.
        /// </summary>
        internal Border Border_Caret;
        internal BeginStoryboard CaretStoryBoard;
    }
}
