/*
 * Fills two shared static collections on Class_GK50ELITE with the per-key radio buttons of the
 * main window's Panel_GK50ELITE. One collection takes the US-named buttons and the other takes the
 * EU_-prefixed buttons. Each method empties its collection and then appends every button in a
 * fixed order, so a button's position is set only by where its Add call sits. The two orders match
 * key for key up to the right bracket and then differ: the EU order has no Backslash entry and
 * ends with two extra buttons after dragon. Both methods read MainData.main_window directly, so
 * they can only run once that window and its panel exist.
 */
using System.Windows.Controls;

namespace UC_Mystic_Light

{
    public static partial class Multimedia

    {
        /// <summary>
        /// Rebuilds GK50_RadioButtonList_US as 104 buttons, in this order: function row, editing
        /// cluster, arrows, keypad, then the main block row by row from the grave key to the bottom
        /// modifier row, ending with dragon. The method takes no arguments and returns nothing; its
        /// whole result is the contents of the shared collection.
        /// </summary>
        public static void List_GK50ELITE_US()
        {
            // Clearing first means a second call still leaves 104 entries rather than 208. Because
            // Clear runs before any panel lookup, a null MainData.main_window or Panel_GK50ELITE
            // throws a NullReferenceException while the first Add argument is evaluated, and the
            // collection is left empty instead of keeping its old contents.
            Class_GK50ELITE.GK50_RadioButtonList_US.Clear();
            // Escape is index 0, and F1 through F12 follow at indices 1 to 12. Every later index
            // equals the number of Add calls above it, so inserting, removing or swapping a line
            // shifts the index of every button after that point.
            Class_GK50ELITE.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_Escape);
            Class_GK50ELITE.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_F1);
            Class_GK50ELITE.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_F2);
            Class_GK50ELITE.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_F3);
            Class_GK50ELITE.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_F4);
            Class_GK50ELITE.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_F5);
            Class_GK50ELITE.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_F6);
            Class_GK50ELITE.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_F7);
            Class_GK50ELITE.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_F8);
            Class_GK50ELITE.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_F9);
            Class_GK50ELITE.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_F10);
            Class_GK50ELITE.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_F11);
            Class_GK50ELITE.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_F12);
            // PrintScreen, ScrollLock and PauseBreak take indices 13, 14 and 15.
            Class_GK50ELITE.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_PrintScreen);
            Class_GK50ELITE.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_ScrollLock);
            Class_GK50ELITE.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_PauseBreak);
            // The six editing keys are added as Insert, Home, PageUp, then Delete, End, PageDown,
            // at indices 16 to 21.
            Class_GK50ELITE.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_Insert);
            Class_GK50ELITE.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_Home);
            Class_GK50ELITE.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_PageUp);
            Class_GK50ELITE.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_Delete);
            Class_GK50ELITE.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_End);
            Class_GK50ELITE.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_PageDown);
            // The arrows are added as Up, Left, Down, Right, at indices 22 to 25, so Up comes
            // before Left even though Left is the leftmost of the four.
            Class_GK50ELITE.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_UpArrow);
            Class_GK50ELITE.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_LeftArrow);
            Class_GK50ELITE.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_DownArrow);
            Class_GK50ELITE.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_RightArrow);
            // The keypad is added row by row: NumLock and the slash, asterisk and minus keys take
            // 26 to 29, 7 8 9 and KeypadPlus take 30 to 33, 4 5 6 take 34 to 36, 1 2 3 take 37 to
            // 39, and Keypad0, KeypadComma and KeypadEnter close at 40 to 42. Keypad digits are
            // therefore not at consecutive indices in numeric order; for example, Keypad1 is at 37
            // and Keypad4 is at 34.
            Class_GK50ELITE.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_NumLock);
            Class_GK50ELITE.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_KeypadSlash);
            Class_GK50ELITE.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_KeypadAsterisk);
            Class_GK50ELITE.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_KeypadMinus);
            Class_GK50ELITE.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_Keypad7);
            Class_GK50ELITE.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_Keypad8);
            Class_GK50ELITE.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_Keypad9);
            Class_GK50ELITE.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_KeypadPlus);
            Class_GK50ELITE.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_Keypad4);
            Class_GK50ELITE.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_Keypad5);
            Class_GK50ELITE.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_Keypad6);
            Class_GK50ELITE.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_Keypad1);
            Class_GK50ELITE.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_Keypad2);
            Class_GK50ELITE.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_Keypad3);
            Class_GK50ELITE.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_Keypad0);
            Class_GK50ELITE.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_KeypadComma);
            Class_GK50ELITE.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_KeypadEnter);
            // The main block starts with the grave key at 43. Digits 1 through 9 follow at 44 to
            // 52, and 0 comes last at 53, so digit n from 1 to 9 sits at 43 plus n.
            Class_GK50ELITE.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_GraveAccentAndTilde);
            Class_GK50ELITE.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_1);
            Class_GK50ELITE.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_2);
            Class_GK50ELITE.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_3);
            Class_GK50ELITE.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_4);
            Class_GK50ELITE.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_5);
            Class_GK50ELITE.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_6);
            Class_GK50ELITE.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_7);
            Class_GK50ELITE.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_8);
            Class_GK50ELITE.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_9);
            Class_GK50ELITE.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_0);
            // Minus, Equals and Backspace close the number row at 54, 55 and 56.
            Class_GK50ELITE.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_MinusAndUnderscore);
            Class_GK50ELITE.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_EqualsAndPlus);
            Class_GK50ELITE.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_Backspace);
            // Tab at 57 starts the letter row, Q through P take 58 to 67, and the two brackets
            // take 68 and 69.
            Class_GK50ELITE.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_Tab);
            Class_GK50ELITE.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_Q);
            Class_GK50ELITE.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_W);
            Class_GK50ELITE.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_E);
            Class_GK50ELITE.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_R);
            Class_GK50ELITE.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_T);
            Class_GK50ELITE.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_Y);
            Class_GK50ELITE.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_U);
            Class_GK50ELITE.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_I);
            Class_GK50ELITE.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_O);
            Class_GK50ELITE.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_P);
            Class_GK50ELITE.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_BracketLeft);
            Class_GK50ELITE.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_BracketRight);
            // Backslash at 70 is the one key here with no EU counterpart. From CapsLock onward,
            // each US index is therefore one higher than the matching EU index: for example,
            // CapsLock is at 71 here and at 70 in the EU list.
            Class_GK50ELITE.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_Backslash);
            // CapsLock is at 71 and A through L take 72 to 80. Semicolon at 81, apostrophe at 82
            // and Enter at 83 finish the row.
            Class_GK50ELITE.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_CapsLock);
            Class_GK50ELITE.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_A);
            Class_GK50ELITE.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_S);
            Class_GK50ELITE.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_D);
            Class_GK50ELITE.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_F);
            Class_GK50ELITE.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_G);
            Class_GK50ELITE.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_H);
            Class_GK50ELITE.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_J);
            Class_GK50ELITE.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_K);
            Class_GK50ELITE.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_L);
            Class_GK50ELITE.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_SemicolonAndColon);
            Class_GK50ELITE.GK50_RadioButtonList_US.Add(
                MainData.main_window.Panel_GK50ELITE.RadioButton_ApostropheAndDoubleQuote);
            Class_GK50ELITE.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_Enter);
            // LeftShift is at 84, Z through M take 85 to 91, comma, period and slash take 92 to
            // 94, and RightShift is at 95.
            Class_GK50ELITE.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_LeftShift);
            Class_GK50ELITE.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_Z);
            Class_GK50ELITE.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_X);
            Class_GK50ELITE.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_C);
            Class_GK50ELITE.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_V);
            Class_GK50ELITE.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_B);
            Class_GK50ELITE.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_N);
            Class_GK50ELITE.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_M);
            Class_GK50ELITE.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_CommaAndLessThan);
            Class_GK50ELITE.GK50_RadioButtonList_US.Add(
                MainData.main_window.Panel_GK50ELITE.RadioButton_PeriodAndBiggerThan);
            Class_GK50ELITE.GK50_RadioButtonList_US.Add(
                MainData.main_window.Panel_GK50ELITE.RadioButton_SlashAndQuestionMark);
            Class_GK50ELITE.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_RightShift);
            // The bottom row runs left to right: LeftCtrl 96, LeftGui 97, LeftAlt 98, Space 99,
            // RightAlt 100, RightGui 101, RightCtrl 102.
            Class_GK50ELITE.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_LeftCtrl);
            Class_GK50ELITE.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_LeftGui);
            Class_GK50ELITE.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_LeftAlt);
            Class_GK50ELITE.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_Space);
            Class_GK50ELITE.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_RightAlt);
            Class_GK50ELITE.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_RightGui);
            Class_GK50ELITE.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_RightCtrl);
            // dragon is the last entry, at index 103, which brings the count to 104. In the EU
            // list, dragon sits one place earlier at 102, and index 103 there holds a different
            // button.
            Class_GK50ELITE.GK50_RadioButtonList_US.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_dragon);
        }

        /// <summary>
        /// Rebuilds GK50_RadioButtonList_EU from the panel's EU_-prefixed buttons, using the US
        /// order with two changes: no Backslash between the right bracket and CapsLock, and Code45
        /// and Code42 appended after dragon. That gives 105 entries. Only the EU collection is
        /// touched, so this method and List_GK50ELITE_US can run in either order and do not depend
        /// on each other.
        /// </summary>
        public static void List_GK50ELITE_EU()
        {
            // As in the US method, clearing first keeps repeated calls at 105 entries. A null main
            // window or panel leaves this collection empty, because the exception comes from the
            // first Add argument, after the Clear has already run.
            Class_GK50ELITE.GK50_RadioButtonList_EU.Clear();
            // Indices 0 to 69, from Escape through the right bracket, hold the same keys in the
            // same order as the US list. A key in that range has the same index in both
            // collections; for example, F5 is 5 and PageDown is 21 in each.
            Class_GK50ELITE.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_EU_Escape);
            Class_GK50ELITE.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_EU_F1);
            Class_GK50ELITE.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_EU_F2);
            Class_GK50ELITE.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_EU_F3);
            Class_GK50ELITE.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_EU_F4);
            Class_GK50ELITE.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_EU_F5);
            Class_GK50ELITE.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_EU_F6);
            Class_GK50ELITE.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_EU_F7);
            Class_GK50ELITE.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_EU_F8);
            Class_GK50ELITE.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_EU_F9);
            Class_GK50ELITE.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_EU_F10);
            Class_GK50ELITE.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_EU_F11);
            Class_GK50ELITE.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_EU_F12);
            Class_GK50ELITE.GK50_RadioButtonList_EU.Add(
                MainData.main_window.Panel_GK50ELITE.RadioButton_EU_PrintScreen);
            Class_GK50ELITE.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_EU_ScrollLock);
            Class_GK50ELITE.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_EU_PauseBreak);
            Class_GK50ELITE.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_EU_Insert);
            Class_GK50ELITE.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_EU_Home);
            Class_GK50ELITE.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_EU_PageUp);
            Class_GK50ELITE.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_EU_Delete);
            Class_GK50ELITE.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_EU_End);
            Class_GK50ELITE.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_EU_PageDown);
            Class_GK50ELITE.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_EU_UpArrow);
            Class_GK50ELITE.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_EU_LeftArrow);
            Class_GK50ELITE.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_EU_DownArrow);
            Class_GK50ELITE.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_EU_RightArrow);
            // The keypad follows the same row-by-row order as the US list: NumLock at 26,
            // KeypadPlus at 33 after Keypad9, and KeypadEnter at 42 after KeypadComma.
            Class_GK50ELITE.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_EU_NumLock);
            Class_GK50ELITE.GK50_RadioButtonList_EU.Add(
                MainData.main_window.Panel_GK50ELITE.RadioButton_EU_KeypadSlash);
            Class_GK50ELITE.GK50_RadioButtonList_EU.Add(
                MainData.main_window.Panel_GK50ELITE.RadioButton_EU_KeypadAsterisk);
            Class_GK50ELITE.GK50_RadioButtonList_EU.Add(
                MainData.main_window.Panel_GK50ELITE.RadioButton_EU_KeypadMinus);
            Class_GK50ELITE.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_EU_Keypad7);
            Class_GK50ELITE.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_EU_Keypad8);
            Class_GK50ELITE.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_EU_Keypad9);
            Class_GK50ELITE.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_EU_KeypadPlus);
            Class_GK50ELITE.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_EU_Keypad4);
            Class_GK50ELITE.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_EU_Keypad5);
            Class_GK50ELITE.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_EU_Keypad6);
            Class_GK50ELITE.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_EU_Keypad1);
            Class_GK50ELITE.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_EU_Keypad2);
            Class_GK50ELITE.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_EU_Keypad3);
            Class_GK50ELITE.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_EU_Keypad0);
            Class_GK50ELITE.GK50_RadioButtonList_EU.Add(
                MainData.main_window.Panel_GK50ELITE.RadioButton_EU_KeypadComma);
            Class_GK50ELITE.GK50_RadioButtonList_EU.Add(
                MainData.main_window.Panel_GK50ELITE.RadioButton_EU_KeypadEnter);
            // The grave key at 43 and the digits at 44 to 53, with 0 last, match the US positions
            // exactly.
            Class_GK50ELITE.GK50_RadioButtonList_EU.Add(
                MainData.main_window.Panel_GK50ELITE.RadioButton_EU_GraveAccentAndTilde);
            Class_GK50ELITE.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_EU_1);
            Class_GK50ELITE.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_EU_2);
            Class_GK50ELITE.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_EU_3);
            Class_GK50ELITE.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_EU_4);
            Class_GK50ELITE.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_EU_5);
            Class_GK50ELITE.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_EU_6);
            Class_GK50ELITE.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_EU_7);
            Class_GK50ELITE.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_EU_8);
            Class_GK50ELITE.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_EU_9);
            Class_GK50ELITE.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_EU_0);
            Class_GK50ELITE.GK50_RadioButtonList_EU.Add(
                MainData.main_window.Panel_GK50ELITE.RadioButton_EU_MinusAndUnderscore);
            Class_GK50ELITE.GK50_RadioButtonList_EU.Add(
                MainData.main_window.Panel_GK50ELITE.RadioButton_EU_EqualsAndPlus);
            // Backspace at 56 and Tab at 57 line up with the US list, and Q through P follow at 58
            // to 67.
            Class_GK50ELITE.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_EU_Backspace);
            Class_GK50ELITE.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_EU_Tab);
            Class_GK50ELITE.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_EU_Q);
            Class_GK50ELITE.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_EU_W);
            Class_GK50ELITE.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_EU_E);
            Class_GK50ELITE.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_EU_R);
            Class_GK50ELITE.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_EU_T);
            Class_GK50ELITE.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_EU_Y);
            Class_GK50ELITE.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_EU_U);
            Class_GK50ELITE.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_EU_I);
            Class_GK50ELITE.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_EU_O);
            Class_GK50ELITE.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_EU_P);
            Class_GK50ELITE.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_EU_BracketLeft);
            Class_GK50ELITE.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_EU_BracketRight);
            // CapsLock is added directly after the right bracket, so it lands at 70, one below its
            // US index of 71. That one-step offset holds for every shared key after it: A through
            // L take 71 to 79, semicolon and apostrophe take 80 and 81, and Enter is 82.
            Class_GK50ELITE.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_EU_CapsLock);
            Class_GK50ELITE.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_EU_A);
            Class_GK50ELITE.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_EU_S);
            Class_GK50ELITE.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_EU_D);
            Class_GK50ELITE.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_EU_F);
            Class_GK50ELITE.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_EU_G);
            Class_GK50ELITE.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_EU_H);
            Class_GK50ELITE.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_EU_J);
            Class_GK50ELITE.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_EU_K);
            Class_GK50ELITE.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_EU_L);
            Class_GK50ELITE.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_EU_SemicolonAndColon);
            Class_GK50ELITE.GK50_RadioButtonList_EU.Add(
                MainData.main_window.Panel_GK50ELITE.RadioButton_EU_ApostropheAndDoubleQuote);
            Class_GK50ELITE.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_EU_Enter);
            // LeftShift is at 83, Z through M take 84 to 90, comma, period and slash take 91 to
            // 93, and RightShift is at 94.
            Class_GK50ELITE.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_EU_LeftShift);
            Class_GK50ELITE.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_EU_Z);
            Class_GK50ELITE.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_EU_X);
            Class_GK50ELITE.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_EU_C);
            Class_GK50ELITE.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_EU_V);
            Class_GK50ELITE.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_EU_B);
            Class_GK50ELITE.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_EU_N);
            Class_GK50ELITE.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_EU_M);
            Class_GK50ELITE.GK50_RadioButtonList_EU.Add(
                MainData.main_window.Panel_GK50ELITE.RadioButton_EU_CommaAndLessThan);
            Class_GK50ELITE.GK50_RadioButtonList_EU.Add(
                MainData.main_window.Panel_GK50ELITE.RadioButton_EU_PeriodAndBiggerThan);
            Class_GK50ELITE.GK50_RadioButtonList_EU.Add(
                MainData.main_window.Panel_GK50ELITE.RadioButton_EU_SlashAndQuestionMark);
            Class_GK50ELITE.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_EU_RightShift);
            // The bottom row runs from LeftCtrl at 95 to RightCtrl at 101, each one index below
            // its US counterpart.
            Class_GK50ELITE.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_EU_LeftCtrl);
            Class_GK50ELITE.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_EU_LeftGui);
            Class_GK50ELITE.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_EU_LeftAlt);
            Class_GK50ELITE.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_EU_Space);
            Class_GK50ELITE.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_EU_RightAlt);
            Class_GK50ELITE.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_EU_RightGui);
            Class_GK50ELITE.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_EU_RightCtrl);
            // dragon at 102 is followed by Code45 at 103 and Code42 at 104. These two have no US
            // entry, so indices 103 and 104 exist only in this collection. Index 103 therefore
            // names dragon in the US list but Code45 here.
            Class_GK50ELITE.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_EU_dragon);
            Class_GK50ELITE.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_EU_Code45);
            Class_GK50ELITE.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50ELITE.RadioButton_EU_Code42);
        }
    }
}
