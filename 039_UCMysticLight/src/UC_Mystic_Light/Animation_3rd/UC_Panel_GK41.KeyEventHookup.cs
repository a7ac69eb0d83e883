/*
 * Attaches mouse handlers to the Path elements of the control's key drawing once WPF reports the
 * control initialized. OnInitialized gathers one array of named elements and gives each one
 * GK41_MouseEnter, GK41_MouseLeave and GK41_MouseDown. It then gathers a second array of
 * RadioButton_EU_ elements and gives each one the matching _EU handlers. This code only decides
 * which element reports to which handler, so an element left out of both arrays gets no hover or
 * click handling.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Shapes;

namespace UC_Mystic_Light.Animation_3rd

{
    /// <summary>
    /// UC_Panel_GK41 的互動邏輯
    /// </summary>
    public partial class UC_Panel_GK41 : UserControl
    {
        /// <summary>
        /// Subscriptions are added with +=, so each call to this method adds one more set of
        /// handlers to every listed element.
        /// </summary>
        protected override void OnInitialized(EventArgs e)
        {
            // The base call goes first so that the Initialized event is raised as usual before the
            // key handlers are attached.
            base.OnInitialized(e);

            // Every element in this array gets the same three non-EU handlers, so the order of
            // entries has no effect. A new key field must be added here, or it stays inert.
            Path[] usKeys =
            {
                RadioButton_Escape, RadioButton_F1, RadioButton_F2, RadioButton_F3, RadioButton_F4, RadioButton_F5, RadioButton_F6,
                RadioButton_F7, RadioButton_F8, RadioButton_F9, RadioButton_F10, RadioButton_F11, RadioButton_F12,
                RadioButton_PrintScreen, RadioButton_ScrollLock, RadioButton_PauseBreak, RadioButton_GraveAccentAndTilde,
                RadioButton_1, RadioButton_2, RadioButton_3, RadioButton_4, RadioButton_5, RadioButton_6, RadioButton_7, RadioButton_8,
                RadioButton_9, RadioButton_0, RadioButton_MinusAndUnderscore, RadioButton_EqualsAndPlus, RadioButton_Backspace,
                RadioButton_Insert, RadioButton_Home, RadioButton_PageUp, RadioButton_Delete, RadioButton_End, RadioButton_PageDown,
                RadioButton_UpArrow, RadioButton_LeftArrow, RadioButton_DownArrow, RadioButton_RightArrow,
                RadioButton_Q, RadioButton_W, RadioButton_E, RadioButton_R, RadioButton_T, RadioButton_Y, RadioButton_U, RadioButton_I,
                RadioButton_O, RadioButton_P, RadioButton_BracketLeft, RadioButton_BracketRight,
                RadioButton_A, RadioButton_S, RadioButton_D, RadioButton_F, RadioButton_G, RadioButton_H, RadioButton_J, RadioButton_K,
                RadioButton_L, RadioButton_SemicolonAndColon, RadioButton_ApostropheAndDoubleQuote,
                RadioButton_Z, RadioButton_X, RadioButton_C, RadioButton_V, RadioButton_B, RadioButton_N, RadioButton_M,
                RadioButton_CommaAndLessThan, RadioButton_PeriodAndBiggerThan, RadioButton_SlashAndQuestionMark,
                RadioButton_RightCtrl, RadioButton_RightGui, RadioButton_RightAlt, RadioButton_LeftAlt, RadioButton_LeftGui,
                RadioButton_LeftCtrl, RadioButton_TildeHashtag, RadioButton_RightShift, RadioButton_LeftShift, RadioButton_CapsLock,
                RadioButton_Tab, RadioButton_Space, RadioButton_NumLock, RadioButton_KeypadSlash, RadioButton_KeypadAsterisk,
                RadioButton_Keypad7, RadioButton_Keypad8, RadioButton_Keypad9, RadioButton_Keypad4, RadioButton_Keypad5, RadioButton_Keypad6,
                RadioButton_Keypad1, RadioButton_Keypad2, RadioButton_Keypad3, RadioButton_Keypad0, RadioButton_KeypadComma,
                RadioButton_KeypadMinus, RadioButton_KeypadPlus, RadioButton_KeypadEnter, RadioButton_MM, RadioButton_Enter,
                RadioButton_Backslash
            };

            // Walks the array and subscribes each element to hover-in, hover-out and
            // left-button-down.
            foreach (Path key in usKeys)
            {
                // A field that is null at this point is skipped instead of throwing
                // NullReferenceException on the += below. A key missing from the loaded layout
                // simply gets no handlers.
                if (key == null)
                    continue;
                key.MouseEnter += GK41_MouseEnter;
                key.MouseLeave += GK41_MouseLeave;
                // The tunneling Preview event fires before the element's own bubbling
                // MouseLeftButtonDown, so GK41_MouseDown runs even if a later handler marks the
                // bubbling event handled.
                key.PreviewMouseLeftButtonDown += GK41_MouseDown;
            }

            // The second array follows the same pattern but is routed to the _EU handlers. For
            // example, hovering RadioButton_EU_Enter calls GK41_MouseEnter_EU, while hovering
            // RadioButton_Enter calls GK41_MouseEnter.
            Path[] euKeys =
            {
                RadioButton_EU_Escape, RadioButton_EU_F1, RadioButton_EU_F2, RadioButton_EU_F3, RadioButton_EU_F4,
                RadioButton_EU_F5, RadioButton_EU_F6, RadioButton_EU_F7, RadioButton_EU_F8, RadioButton_EU_F9, RadioButton_EU_F10,
                RadioButton_EU_F11, RadioButton_EU_F12, RadioButton_EU_PrintScreen, RadioButton_EU_ScrollLock, RadioButton_EU_PauseBreak,
                RadioButton_EU_Insert, RadioButton_EU_Home, RadioButton_EU_PageUp, RadioButton_EU_Delete, RadioButton_EU_End,
                RadioButton_EU_PageDown, RadioButton_EU_UpArrow, RadioButton_EU_LeftArrow, RadioButton_EU_DownArrow,
                RadioButton_EU_RightArrow, RadioButton_EU_NumLock, RadioButton_EU_KeypadSlash, RadioButton_EU_KeypadAsterisk,
                RadioButton_EU_KeypadMinus, RadioButton_EU_Keypad7, RadioButton_EU_Keypad8, RadioButton_EU_Keypad9,
                RadioButton_EU_KeypadPlus, RadioButton_EU_Keypad4, RadioButton_EU_Keypad5, RadioButton_EU_Keypad6,
                RadioButton_EU_Keypad1, RadioButton_EU_Keypad2, RadioButton_EU_Keypad3, RadioButton_EU_KeypadEnter,
                RadioButton_EU_Keypad0, RadioButton_EU_KeypadComma, RadioButton_EU_GraveAccentAndTilde,
                RadioButton_EU_1, RadioButton_EU_2, RadioButton_EU_3, RadioButton_EU_4, RadioButton_EU_5, RadioButton_EU_6,
                RadioButton_EU_7, RadioButton_EU_8, RadioButton_EU_9, RadioButton_EU_0, RadioButton_EU_MinusAndUnderscore,
                RadioButton_EU_EqualsAndPlus, RadioButton_EU_Backspace, RadioButton_EU_Tab,
                RadioButton_EU_Q, RadioButton_EU_W, RadioButton_EU_E, RadioButton_EU_R, RadioButton_EU_T, RadioButton_EU_Y,
                RadioButton_EU_U, RadioButton_EU_I, RadioButton_EU_O, RadioButton_EU_P, RadioButton_EU_BracketLeft,
                RadioButton_EU_BracketRight, RadioButton_EU_Enter, RadioButton_EU_CapsLock,
                RadioButton_EU_A, RadioButton_EU_S, RadioButton_EU_D, RadioButton_EU_F, RadioButton_EU_G, RadioButton_EU_H,
                RadioButton_EU_J, RadioButton_EU_K, RadioButton_EU_L, RadioButton_EU_SemicolonAndColon,
                RadioButton_EU_ApostropheAndDoubleQuote, RadioButton_EU_TildeHashtag, RadioButton_EU_LeftShift,
                RadioButton_EU_Backslash, RadioButton_EU_Z, RadioButton_EU_X, RadioButton_EU_C, RadioButton_EU_V, RadioButton_EU_B,
                RadioButton_EU_N, RadioButton_EU_M, RadioButton_EU_CommaAndLessThan, RadioButton_EU_PeriodAndBiggerThan,
                RadioButton_EU_SlashAndQuestionMark, RadioButton_EU_RightShift, RadioButton_EU_LeftCtrl, RadioButton_EU_LeftGui,
                RadioButton_EU_LeftAlt, RadioButton_EU_Space, RadioButton_EU_RightAlt, RadioButton_EU_MM, RadioButton_EU_RightGui,
                RadioButton_EU_RightCtrl
            };

            // Each EU element gets its own three subscriptions, independent of the first array.
            foreach (Path key in euKeys)
            {
                // The same null rule applies: an absent EU field is passed over without error.
                if (key == null)
                    continue;
                key.MouseEnter += GK41_MouseEnter_EU;
                key.MouseLeave += GK41_MouseLeave_EU;
                // The down handler again uses the Preview event, so EU clicks reach
                // GK41_MouseDown_EU before any bubbling handler on the same element.
                key.PreviewMouseLeftButtonDown += GK41_MouseDown_EU;
            }
        }
    }
}
