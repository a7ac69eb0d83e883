/*
 * Builds the ordered radio-button lists for the GK41 key panel and turns the stored per-key table
 * for the current layout into one comma-separated string. List_GK41_US and List_GK41_EU each empty
 * a shared static list on Class_GK41 and refill it from MainData.main_window.Panel_GK41, so both
 * need the main window and its panel to exist first. A button's position in its list is its index,
 * and the US and EU lists hold 104 and 105 buttons. Those counts match the row counts GK41_SetCust
 * reads from GK41LP_US and GK41LP_EU. GK41_SetCust reads only Class_GK41.Language and those tables
 * and returns a string without changing any state.
 */
using System.Collections.Generic;
using System.Windows.Controls;


namespace UC_Mystic_Light
{
    public static partial class Multimedia
    {
        /// <summary>
        /// Rebuilds Class_GK41.GK41_RadioButtonList_US with 104 buttons in a fixed order, taken
        /// from the main window's GK41 panel. The order sets each button's index, and the total of
        /// 104 equals the US row bound in GK41_SetCust. Adding or removing a line here breaks that
        /// match and moves every later index. Reading MainData.main_window.Panel_GK41 fails with a
        /// NullReferenceException if the window or panel has not been created yet.
        /// </summary>
        public static void List_GK41_US()
        {
            // Clearing first keeps repeated calls from appending a second copy, so the list always
            // holds exactly the 104 entries below.
            Class_GK41.GK41_RadioButtonList_US.Clear();

            // Indexes 0 to 15 hold Escape, F1 to F12, PrintScreen, ScrollLock and PauseBreak, in
            // that order.
            Class_GK41.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41.RadioButton_Escape);
            Class_GK41.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41.RadioButton_F1);
            Class_GK41.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41.RadioButton_F2);
            Class_GK41.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41.RadioButton_F3);
            Class_GK41.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41.RadioButton_F4);
            Class_GK41.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41.RadioButton_F5);
            Class_GK41.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41.RadioButton_F6);
            Class_GK41.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41.RadioButton_F7);
            Class_GK41.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41.RadioButton_F8);
            Class_GK41.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41.RadioButton_F9);
            Class_GK41.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41.RadioButton_F10);
            Class_GK41.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41.RadioButton_F11);
            Class_GK41.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41.RadioButton_F12);
            Class_GK41.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41.RadioButton_PrintScreen);
            Class_GK41.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41.RadioButton_ScrollLock);
            Class_GK41.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41.RadioButton_PauseBreak);

            // Indexes 16 to 25 hold the six editing keys followed by the four arrow keys.
            Class_GK41.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41.RadioButton_Insert);
            Class_GK41.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41.RadioButton_Home);
            Class_GK41.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41.RadioButton_PageUp);
            Class_GK41.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41.RadioButton_Delete);
            Class_GK41.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41.RadioButton_End);
            Class_GK41.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41.RadioButton_PageDown);
            Class_GK41.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41.RadioButton_UpArrow);
            Class_GK41.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41.RadioButton_LeftArrow);
            Class_GK41.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41.RadioButton_DownArrow);
            Class_GK41.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41.RadioButton_RightArrow);


            // Indexes 26 to 42 hold the keypad, from NumLock at 26 to KeypadEnter at 42.
            Class_GK41.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41.RadioButton_NumLock);
            Class_GK41.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41.RadioButton_KeypadSlash);
            Class_GK41.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41.RadioButton_KeypadAsterisk);
            Class_GK41.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41.RadioButton_KeypadMinus);
            Class_GK41.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41.RadioButton_Keypad7);
            Class_GK41.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41.RadioButton_Keypad8);
            Class_GK41.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41.RadioButton_Keypad9);
            Class_GK41.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41.RadioButton_KeypadPlus);
            Class_GK41.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41.RadioButton_Keypad4);
            Class_GK41.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41.RadioButton_Keypad5);
            Class_GK41.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41.RadioButton_Keypad6);
            Class_GK41.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41.RadioButton_Keypad1);
            Class_GK41.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41.RadioButton_Keypad2);
            Class_GK41.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41.RadioButton_Keypad3);
            Class_GK41.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41.RadioButton_Keypad0);
            // In the US list KeypadComma sits at 41 and KeypadEnter at 42. The EU list puts
            // KeypadEnter at 40 ahead of Keypad0 and KeypadComma, so the same index names
            // different keys in the two layouts.
            Class_GK41.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41.RadioButton_KeypadComma);
            Class_GK41.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41.RadioButton_KeypadEnter);

            // Indexes 43 to 103 cover the main block row by row, starting with GraveAccentAndTilde
            // at 43.
            Class_GK41.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41.RadioButton_GraveAccentAndTilde);
            Class_GK41.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41.RadioButton_1);
            Class_GK41.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41.RadioButton_2);
            Class_GK41.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41.RadioButton_3);
            Class_GK41.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41.RadioButton_4);
            Class_GK41.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41.RadioButton_5);
            Class_GK41.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41.RadioButton_6);
            Class_GK41.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41.RadioButton_7);
            Class_GK41.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41.RadioButton_8);
            Class_GK41.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41.RadioButton_9);
            Class_GK41.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41.RadioButton_0);
            Class_GK41.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41.RadioButton_MinusAndUnderscore);
            Class_GK41.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41.RadioButton_EqualsAndPlus);
            Class_GK41.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41.RadioButton_Backspace);
            Class_GK41.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41.RadioButton_Tab);
            Class_GK41.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41.RadioButton_Q);
            Class_GK41.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41.RadioButton_W);
            Class_GK41.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41.RadioButton_E);
            Class_GK41.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41.RadioButton_R);
            Class_GK41.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41.RadioButton_T);
            Class_GK41.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41.RadioButton_Y);
            Class_GK41.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41.RadioButton_U);
            Class_GK41.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41.RadioButton_I);
            Class_GK41.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41.RadioButton_O);
            Class_GK41.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41.RadioButton_P);
            Class_GK41.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41.RadioButton_BracketLeft);
            Class_GK41.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41.RadioButton_BracketRight);
            // Backslash lands at index 70 here. In the EU list index 70 is Enter and Backslash
            // moves to 85, next to LeftShift.
            Class_GK41.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41.RadioButton_Backslash);
            Class_GK41.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41.RadioButton_CapsLock);
            Class_GK41.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41.RadioButton_A);
            Class_GK41.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41.RadioButton_S);
            Class_GK41.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41.RadioButton_D);
            Class_GK41.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41.RadioButton_F);
            Class_GK41.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41.RadioButton_G);
            Class_GK41.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41.RadioButton_H);
            Class_GK41.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41.RadioButton_J);
            Class_GK41.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41.RadioButton_K);
            Class_GK41.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41.RadioButton_L);
            Class_GK41.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41.RadioButton_SemicolonAndColon);
            Class_GK41.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41.RadioButton_ApostropheAndDoubleQuote);
            // Enter is index 83 and LeftShift 84. The EU list has TildeHashtag at 83 and keeps
            // LeftShift at 84.
            Class_GK41.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41.RadioButton_Enter);
            Class_GK41.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41.RadioButton_LeftShift);
            Class_GK41.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41.RadioButton_Z);
            Class_GK41.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41.RadioButton_X);
            Class_GK41.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41.RadioButton_C);
            Class_GK41.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41.RadioButton_V);
            Class_GK41.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41.RadioButton_B);
            Class_GK41.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41.RadioButton_N);
            Class_GK41.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41.RadioButton_M);
            Class_GK41.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41.RadioButton_CommaAndLessThan);
            Class_GK41.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41.RadioButton_PeriodAndBiggerThan);
            Class_GK41.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41.RadioButton_SlashAndQuestionMark);
            Class_GK41.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41.RadioButton_RightShift);
            Class_GK41.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41.RadioButton_LeftCtrl);
            Class_GK41.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41.RadioButton_LeftGui);
            Class_GK41.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41.RadioButton_LeftAlt);
            Class_GK41.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41.RadioButton_Space);
            Class_GK41.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41.RadioButton_RightAlt);
            Class_GK41.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41.RadioButton_RightGui);
            Class_GK41.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41.RadioButton_RightCtrl);
            // MM is appended last, at index 103, after RightCtrl. The EU list places MM between
            // RightAlt and RightGui instead.
            Class_GK41.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41.RadioButton_MM);
        }

        /// <summary>
        /// Rebuilds Class_GK41.GK41_RadioButtonList_EU with 105 buttons from the panel's
        /// RadioButton_EU_ controls. The count equals the EU row bound in GK41_SetCust. The order
        /// shares the US list's first 43 positions except inside the keypad group, then diverges
        /// around Enter, Backslash, the extra TildeHashtag key and MM. It has the same precondition
        /// as the US method: MainData.main_window and its Panel_GK41 must already exist.
        /// </summary>
        public static void List_GK41_EU()
        {
            // Emptying the list first makes the method repeatable. Each call leaves exactly 105
            // entries, not an ever-growing list.
            Class_GK41.GK41_RadioButtonList_EU.Clear();

            // Indexes 0 to 15 are the same top-row keys as in the US list, in the same order.
            Class_GK41.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41.RadioButton_EU_Escape);
            Class_GK41.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41.RadioButton_EU_F1);
            Class_GK41.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41.RadioButton_EU_F2);
            Class_GK41.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41.RadioButton_EU_F3);
            Class_GK41.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41.RadioButton_EU_F4);
            Class_GK41.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41.RadioButton_EU_F5);
            Class_GK41.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41.RadioButton_EU_F6);
            Class_GK41.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41.RadioButton_EU_F7);
            Class_GK41.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41.RadioButton_EU_F8);
            Class_GK41.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41.RadioButton_EU_F9);
            Class_GK41.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41.RadioButton_EU_F10);
            Class_GK41.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41.RadioButton_EU_F11);
            Class_GK41.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41.RadioButton_EU_F12);
            Class_GK41.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41.RadioButton_EU_PrintScreen);
            Class_GK41.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41.RadioButton_EU_ScrollLock);
            Class_GK41.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41.RadioButton_EU_PauseBreak);

            // Indexes 16 to 25 match the US list's editing and arrow keys one for one.
            Class_GK41.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41.RadioButton_EU_Insert);
            Class_GK41.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41.RadioButton_EU_Home);
            Class_GK41.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41.RadioButton_EU_PageUp);
            Class_GK41.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41.RadioButton_EU_Delete);
            Class_GK41.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41.RadioButton_EU_End);
            Class_GK41.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41.RadioButton_EU_PageDown);
            Class_GK41.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41.RadioButton_EU_UpArrow);
            Class_GK41.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41.RadioButton_EU_LeftArrow);
            Class_GK41.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41.RadioButton_EU_DownArrow);
            Class_GK41.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41.RadioButton_EU_RightArrow);

            // The keypad again spans indexes 26 to 42. Here KeypadEnter is index 40, Keypad0 is 41
            // and KeypadComma is 42.
            Class_GK41.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41.RadioButton_EU_NumLock);
            Class_GK41.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41.RadioButton_EU_KeypadSlash);
            Class_GK41.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41.RadioButton_EU_KeypadAsterisk);
            Class_GK41.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41.RadioButton_EU_KeypadMinus);
            Class_GK41.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41.RadioButton_EU_Keypad7);
            Class_GK41.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41.RadioButton_EU_Keypad8);
            Class_GK41.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41.RadioButton_EU_Keypad9);
            Class_GK41.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41.RadioButton_EU_KeypadPlus);
            Class_GK41.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41.RadioButton_EU_Keypad4);
            Class_GK41.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41.RadioButton_EU_Keypad5);
            Class_GK41.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41.RadioButton_EU_Keypad6);
            Class_GK41.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41.RadioButton_EU_Keypad1);
            Class_GK41.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41.RadioButton_EU_Keypad2);
            Class_GK41.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41.RadioButton_EU_Keypad3);
            Class_GK41.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41.RadioButton_EU_KeypadEnter);
            Class_GK41.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41.RadioButton_EU_Keypad0);
            Class_GK41.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41.RadioButton_EU_KeypadComma);

            // The main block starts at index 43 and runs to 104, one entry longer than the US
            // block because TildeHashtag is added.
            Class_GK41.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41.RadioButton_EU_GraveAccentAndTilde);
            Class_GK41.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41.RadioButton_EU_1);
            Class_GK41.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41.RadioButton_EU_2);
            Class_GK41.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41.RadioButton_EU_3);
            Class_GK41.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41.RadioButton_EU_4);
            Class_GK41.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41.RadioButton_EU_5);
            Class_GK41.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41.RadioButton_EU_6);
            Class_GK41.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41.RadioButton_EU_7);
            Class_GK41.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41.RadioButton_EU_8);
            Class_GK41.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41.RadioButton_EU_9);
            Class_GK41.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41.RadioButton_EU_0);
            Class_GK41.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41.RadioButton_EU_MinusAndUnderscore);
            Class_GK41.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41.RadioButton_EU_EqualsAndPlus);
            Class_GK41.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41.RadioButton_EU_Backspace);
            Class_GK41.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41.RadioButton_EU_Tab);
            Class_GK41.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41.RadioButton_EU_Q);
            Class_GK41.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41.RadioButton_EU_W);
            Class_GK41.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41.RadioButton_EU_E);
            Class_GK41.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41.RadioButton_EU_R);
            Class_GK41.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41.RadioButton_EU_T);
            Class_GK41.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41.RadioButton_EU_Y);
            Class_GK41.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41.RadioButton_EU_U);
            Class_GK41.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41.RadioButton_EU_I);
            Class_GK41.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41.RadioButton_EU_O);
            Class_GK41.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41.RadioButton_EU_P);
            Class_GK41.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41.RadioButton_EU_BracketLeft);
            Class_GK41.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41.RadioButton_EU_BracketRight);
            // Enter comes straight after BracketRight, at index 70, the slot that holds Backslash
            // in the US list.
            Class_GK41.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41.RadioButton_EU_Enter);
            Class_GK41.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41.RadioButton_EU_CapsLock);
            Class_GK41.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41.RadioButton_EU_A);
            Class_GK41.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41.RadioButton_EU_S);
            Class_GK41.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41.RadioButton_EU_D);
            Class_GK41.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41.RadioButton_EU_F);
            Class_GK41.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41.RadioButton_EU_G);
            Class_GK41.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41.RadioButton_EU_H);
            Class_GK41.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41.RadioButton_EU_J);
            Class_GK41.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41.RadioButton_EU_K);
            Class_GK41.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41.RadioButton_EU_L);
            Class_GK41.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41.RadioButton_EU_SemicolonAndColon);
            Class_GK41.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41.RadioButton_EU_ApostropheAndDoubleQuote);
            // TildeHashtag is index 83 and takes the position Enter holds in the US list, so
            // LeftShift stays at 84 in both layouts.
            Class_GK41.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41.RadioButton_EU_TildeHashtag);
            Class_GK41.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41.RadioButton_EU_LeftShift);
            // Backslash is index 85, after LeftShift, which shifts Z through SlashAndQuestionMark
            // one place later than their US indexes.
            Class_GK41.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41.RadioButton_EU_Backslash);
            Class_GK41.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41.RadioButton_EU_Z);
            Class_GK41.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41.RadioButton_EU_X);
            Class_GK41.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41.RadioButton_EU_C);
            Class_GK41.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41.RadioButton_EU_V);
            Class_GK41.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41.RadioButton_EU_B);
            Class_GK41.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41.RadioButton_EU_N);
            Class_GK41.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41.RadioButton_EU_M);
            Class_GK41.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41.RadioButton_EU_CommaAndLessThan);
            Class_GK41.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41.RadioButton_EU_PeriodAndBiggerThan);
            Class_GK41.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41.RadioButton_EU_SlashAndQuestionMark);
            Class_GK41.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41.RadioButton_EU_RightShift);
            Class_GK41.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41.RadioButton_EU_LeftCtrl);
            Class_GK41.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41.RadioButton_EU_LeftGui);
            Class_GK41.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41.RadioButton_EU_LeftAlt);
            Class_GK41.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41.RadioButton_EU_Space);
            Class_GK41.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41.RadioButton_EU_RightAlt);
            // MM is index 102, between RightAlt and RightGui, so RightGui and RightCtrl end the
            // list at 103 and 104.
            Class_GK41.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41.RadioButton_EU_MM);
            Class_GK41.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41.RadioButton_EU_RightGui);
            Class_GK41.GK41_RadioButtonList_EU.Add(MainData.main_window.Panel_GK41.RadioButton_EU_RightCtrl);
        }

        public static void List_GK41_JP()
        {

        }


        /// <summary>
        /// Serialises columns 1 to 4 of every row in the per-key table for the current
        /// Class_GK41.Language into one comma-separated string, with no trailing comma. Column 0 of
        /// each row is never read. The table and row count follow the language: 104 rows of
        /// GK41LP_US for US or KR, 105 of GK41LP_EU for EU, and 108 of GK41LP_JP for JP. For US
        /// that is 104 times 4, so 416 values separated by 415 commas.
        /// </summary>
        public static string GK41_SetCust()
        {
            // Starts empty so that a language matching none of the branches falls through and
            // returns an empty string.
            string str="";
            // KR shares the US table and row count. No separate KR table is read here.
            if (Class_GK41.Language == Class_GK41.EnumLanguage.US || Class_GK41.Language == Class_GK41.EnumLanguage.KR)
            {
                // The bound of 104 is the US row count and equals the number of buttons
                // List_GK41_US adds. A table with fewer rows would throw an
                // IndexOutOfRangeException inside this loop.
                for (uint i = 0; i < 104; i++)
                {
                    // Each row adds its four values, each followed by a comma. Rows holding
                    // 1,2,3,4 and then 5,6,7,8 build "1,2,3,4,5,6,7,8," before the final trim.
                    str += Class_GK41.GK41LP_US[i, 1].ToString() + "," + Class_GK41.GK41LP_US[i, 2].ToString() + "," + Class_GK41.GK41LP_US[i, 3].ToString() + "," + Class_GK41.GK41LP_US[i, 4].ToString() + ",";
                }
            }
            else if (Class_GK41.Language == Class_GK41.EnumLanguage.EU)
            {
                // EU reads 105 rows, matching the 105 buttons List_GK41_EU adds.
                for (uint i = 0; i < 105; i++)
                {
                    // Uses the same four-values-per-row pattern as the US branch, applied to
                    // GK41LP_EU.
                    str += Class_GK41.GK41LP_EU[i, 1].ToString() + "," + Class_GK41.GK41LP_EU[i, 2].ToString() + "," + Class_GK41.GK41LP_EU[i, 3].ToString() + "," + Class_GK41.GK41LP_EU[i, 4].ToString() + ",";
                }
            }
            else if (Class_GK41.Language == Class_GK41.EnumLanguage.JP)
            {
                // JP reads 108 rows from GK41LP_JP, more than either of the other layouts.
                for (uint i = 0; i < 108; i++)
                {
                    // Uses the same four-values-per-row pattern, applied to GK41LP_JP.
                    str += Class_GK41.GK41LP_JP[i, 1].ToString() + "," + Class_GK41.GK41LP_JP[i, 2].ToString() + "," + Class_GK41.GK41LP_JP[i, 3].ToString() + "," + Class_GK41.GK41LP_JP[i, 4].ToString() + ",";
                }
            }

            // The check is needed because Remove(-1, 1) on an empty string throws
            // ArgumentOutOfRangeException. That would happen whenever no language branch ran.
            if (str.Length > 0)
            {
                // Drops only the last character, which is always the comma written after the final
                // value. "1,2,3,4," becomes "1,2,3,4".
                str = str.Remove(str.Length - 1, 1);
            }
            // The result is either empty, when no branch matched, or a list of values with exactly
            // one comma between neighbours.
            return str;
        }
    }
}
