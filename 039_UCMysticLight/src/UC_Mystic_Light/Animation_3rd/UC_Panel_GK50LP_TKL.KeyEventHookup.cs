/*
 * Subscribes mouse handlers to every key shape on a keyboard panel, covering three layouts: US, EU
 * and JP. Each layout's shapes go into a local array, and a loop attaches one enter, one leave and
 * one press handler to every shape in it. The US, EU and JP sets each get their own trio of
 * handlers, so events from one layout never reach another layout's handlers. The method keeps no
 * state; it only adds event subscriptions, and everything after that happens in the handlers.
 */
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
        /// Call this only once per control instance. Every call adds another subscription, so a
        /// second call would run each handler twice per event. Every named element must already be
        /// assigned when it runs; a null entry in any array makes the += inside its loop throw a
        /// NullReferenceException, and no shape after it gets wired.
        /// </summary>
        private void ConnectKeyEvents()
        {
            // Despite the RadioButton_ prefix, these elements must be Path shapes for the array to
            // compile. The order of the list has no effect, because each entry gets the same three
            // handlers. This US set has RadioButton_MM and RadioButton_Backslash, which have no
            // counterparts in the EU and JP lists.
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
            // The loop has no per-key logic. The handlers have to tell keys apart from the event
            // sender or source, since they receive no index or key code from here.
            foreach (Path key in usKeys)
            {
                // MouseEnter and MouseLeave are direct routed events, so each fires only on the
                // shape the pointer crosses and is not repeated by its parent elements.
                key.MouseEnter += GK50LP_TKL_MouseEnter;
                key.MouseLeave += GK50LP_TKL_MouseLeave;
                // The preview, or tunneling, form of the left-button press runs before the
                // bubbling MouseLeftButtonDown. The handler therefore sees the press even if an
                // element inside the shape later marks the bubbling event as handled.
                key.PreviewMouseLeftButtonDown += GK50LP_TKL_MouseDown;
            }

            // The EU set differs from the US one. It has no Backslash or MM entry, and adds
            // RadioButton_EU_dragon, RadioButton_EU_Code42 and RadioButton_EU_Code45, with
            // RadioButton_EU_RightGui placed at the end.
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
            // This loop does the same wiring as the US loop, but with the _EU handler trio.
            foreach (Path key in euKeys)
            {
                // A key added to the EU layout only gets hover and press behaviour if it is added
                // to this array as well.
                key.MouseEnter += GK50LP_TKL_MouseEnter_EU;
                key.MouseLeave += GK50LP_TKL_MouseLeave_EU;
                key.PreviewMouseLeftButtonDown += GK50LP_TKL_MouseDown_EU;
            }

            // The JP set has no Backslash entry. It adds RadioButton_JP_dragon and
            // RadioButton_JP_JP1 through RadioButton_JP_JP6, and lists RadioButton_JP_LeftShift
            // last instead of next to RadioButton_JP_RightShift.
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
            // This loop wires the _JP handler trio to the JP set in the same way as the other two
            // layouts.
            foreach (Path key in jpKeys)
            {
                // A JP key left out of the array above gets none of these handlers, so it would
                // not react to hover or clicks.
                key.MouseEnter += GK50LP_TKL_MouseEnter_JP;
                key.MouseLeave += GK50LP_TKL_MouseLeave_JP;
                // This is the last subscription. After it, all three layouts are wired and the
                // method returns.
                key.PreviewMouseLeftButtonDown += GK50LP_TKL_MouseDown_JP;
            }
        }
    }
}
