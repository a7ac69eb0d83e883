/*
 * Fills three static lists, owned by Class_PerKey and Class_4Zone, with references to controls
 * that already exist on MainData.main_window. These are the per-key radio buttons of the US
 * layout, the per-key radio buttons of the JP layout, and the four zone paths of Panel_4Zone. Each
 * method first clears its own target list and then appends controls in a fixed sequence, so a
 * control's position in a list is set only by the order of the Add calls. The three methods share
 * no state with each other and can run in any order. Each one must run only after the main window
 * and its panels exist, because every Add reads through MainData.main_window.
 */
namespace UC_Mystic_Light
{
    static public partial class Multimedia
    {
        /// <summary>
        /// Create [PerKey_RadioButtonList_US] for SET Panel_PerKey.
        /// </summary>
        static public void List_PerKey_US()
        {
            // Emptying the list first makes the method repeatable: a second call gives the same 99
            // entries, not 198. The clear happens before the window is touched, so if the main
            // window or its panel is null, the first Add throws a NullReferenceException and
            // leaves the list empty rather than stale.
            Class_PerKey.PerKey_RadioButtonList_US.Clear();

            // Function row, indices 0 to 15. Escape is at 0, F1 to F12 are at 1 to 12, then
            // PrintScreen is at 13, Insert at 14 and Delete at 15. A control's index equals the
            // number of Add calls before it, so inserting or moving one line shifts every later
            // index.
            Class_PerKey.PerKey_RadioButtonList_US.Add(MainData.main_window.Panel_PerKey.RadioButton_US_Escape);
            Class_PerKey.PerKey_RadioButtonList_US.Add(MainData.main_window.Panel_PerKey.RadioButton_US_F1);
            Class_PerKey.PerKey_RadioButtonList_US.Add(MainData.main_window.Panel_PerKey.RadioButton_US_F2);
            Class_PerKey.PerKey_RadioButtonList_US.Add(MainData.main_window.Panel_PerKey.RadioButton_US_F3);
            Class_PerKey.PerKey_RadioButtonList_US.Add(MainData.main_window.Panel_PerKey.RadioButton_US_F4);
            Class_PerKey.PerKey_RadioButtonList_US.Add(MainData.main_window.Panel_PerKey.RadioButton_US_F5);
            Class_PerKey.PerKey_RadioButtonList_US.Add(MainData.main_window.Panel_PerKey.RadioButton_US_F6);
            Class_PerKey.PerKey_RadioButtonList_US.Add(MainData.main_window.Panel_PerKey.RadioButton_US_F7);
            Class_PerKey.PerKey_RadioButtonList_US.Add(MainData.main_window.Panel_PerKey.RadioButton_US_F8);
            Class_PerKey.PerKey_RadioButtonList_US.Add(MainData.main_window.Panel_PerKey.RadioButton_US_F9);
            Class_PerKey.PerKey_RadioButtonList_US.Add(MainData.main_window.Panel_PerKey.RadioButton_US_F10);
            Class_PerKey.PerKey_RadioButtonList_US.Add(MainData.main_window.Panel_PerKey.RadioButton_US_F11);
            Class_PerKey.PerKey_RadioButtonList_US.Add(MainData.main_window.Panel_PerKey.RadioButton_US_F12);
            // PrintScreen, Insert and Delete close the first group, so the next Add starts at
            // index 16.
            Class_PerKey.PerKey_RadioButtonList_US.Add(MainData.main_window.Panel_PerKey.RadioButton_US_PrintScreen);
            Class_PerKey.PerKey_RadioButtonList_US.Add(MainData.main_window.Panel_PerKey.RadioButton_US_Insert);
            Class_PerKey.PerKey_RadioButtonList_US.Add(MainData.main_window.Panel_PerKey.RadioButton_US_Delete);

            // Second group, indices 16 to 22. Star is at 16, KeypadSlash at 17 and Power at 18,
            // followed by the four arrows in the order up, left, down, right at 19 to 22.
            Class_PerKey.PerKey_RadioButtonList_US.Add(MainData.main_window.Panel_PerKey.RadioButton_US_Star);
            Class_PerKey.PerKey_RadioButtonList_US.Add(MainData.main_window.Panel_PerKey.RadioButton_US_KeypadSlash);
            Class_PerKey.PerKey_RadioButtonList_US.Add(MainData.main_window.Panel_PerKey.RadioButton_US_Power);
            Class_PerKey.PerKey_RadioButtonList_US.Add(MainData.main_window.Panel_PerKey.RadioButton_US_UpArrow);
            Class_PerKey.PerKey_RadioButtonList_US.Add(MainData.main_window.Panel_PerKey.RadioButton_US_LeftArrow);
            Class_PerKey.PerKey_RadioButtonList_US.Add(MainData.main_window.Panel_PerKey.RadioButton_US_DownArrow);
            Class_PerKey.PerKey_RadioButtonList_US.Add(MainData.main_window.Panel_PerKey.RadioButton_US_RightArrow);

            // Keypad group, indices 23 to 37. KeypadPlus, KeypadMinus and NumLock take 23 to 25.
            // The digits follow in rows of three from 7-8-9 down to 1-2-3, so Keypad7 is at 26 and
            // Keypad3 at 34. Keypad0, Keypad_Dot and Keypad_Enter end the group at 35, 36 and 37.
            Class_PerKey.PerKey_RadioButtonList_US.Add(MainData.main_window.Panel_PerKey.RadioButton_US_KeypadPlus);
            Class_PerKey.PerKey_RadioButtonList_US.Add(MainData.main_window.Panel_PerKey.RadioButton_US_KeypadMinus);
            Class_PerKey.PerKey_RadioButtonList_US.Add(MainData.main_window.Panel_PerKey.RadioButton_US_NumLock);
            Class_PerKey.PerKey_RadioButtonList_US.Add(MainData.main_window.Panel_PerKey.RadioButton_US_Keypad7);
            Class_PerKey.PerKey_RadioButtonList_US.Add(MainData.main_window.Panel_PerKey.RadioButton_US_Keypad8);
            Class_PerKey.PerKey_RadioButtonList_US.Add(MainData.main_window.Panel_PerKey.RadioButton_US_Keypad9);
            Class_PerKey.PerKey_RadioButtonList_US.Add(MainData.main_window.Panel_PerKey.RadioButton_US_Keypad4);
            Class_PerKey.PerKey_RadioButtonList_US.Add(MainData.main_window.Panel_PerKey.RadioButton_US_Keypad5);
            Class_PerKey.PerKey_RadioButtonList_US.Add(MainData.main_window.Panel_PerKey.RadioButton_US_Keypad6);
            Class_PerKey.PerKey_RadioButtonList_US.Add(MainData.main_window.Panel_PerKey.RadioButton_US_Keypad1);
            Class_PerKey.PerKey_RadioButtonList_US.Add(MainData.main_window.Panel_PerKey.RadioButton_US_Keypad2);
            Class_PerKey.PerKey_RadioButtonList_US.Add(MainData.main_window.Panel_PerKey.RadioButton_US_Keypad3);
            Class_PerKey.PerKey_RadioButtonList_US.Add(MainData.main_window.Panel_PerKey.RadioButton_US_Keypad0);
            Class_PerKey.PerKey_RadioButtonList_US.Add(MainData.main_window.Panel_PerKey.RadioButton_US_Keypad_Dot);
            // After Keypad_Enter the list holds 38 entries, and the US and JP lists still match
            // name for name.
            Class_PerKey.PerKey_RadioButtonList_US.Add(MainData.main_window.Panel_PerKey.RadioButton_US_Keypad_Enter);

            // Number row, indices 38 to 51. GraveAccentAndTilde is at 38, digits 1 to 9 are at 39
            // to 47 and 0 is at 48, then MinusAndUnderscore is at 49 and EqualsAndPlus at 50.
            Class_PerKey.PerKey_RadioButtonList_US.Add(MainData.main_window.Panel_PerKey.RadioButton_US_GraveAccentAndTilde);
            Class_PerKey.PerKey_RadioButtonList_US.Add(MainData.main_window.Panel_PerKey.RadioButton_US_1);
            Class_PerKey.PerKey_RadioButtonList_US.Add(MainData.main_window.Panel_PerKey.RadioButton_US_2);
            Class_PerKey.PerKey_RadioButtonList_US.Add(MainData.main_window.Panel_PerKey.RadioButton_US_3);
            Class_PerKey.PerKey_RadioButtonList_US.Add(MainData.main_window.Panel_PerKey.RadioButton_US_4);
            Class_PerKey.PerKey_RadioButtonList_US.Add(MainData.main_window.Panel_PerKey.RadioButton_US_5);
            Class_PerKey.PerKey_RadioButtonList_US.Add(MainData.main_window.Panel_PerKey.RadioButton_US_6);
            Class_PerKey.PerKey_RadioButtonList_US.Add(MainData.main_window.Panel_PerKey.RadioButton_US_7);
            Class_PerKey.PerKey_RadioButtonList_US.Add(MainData.main_window.Panel_PerKey.RadioButton_US_8);
            Class_PerKey.PerKey_RadioButtonList_US.Add(MainData.main_window.Panel_PerKey.RadioButton_US_9);
            Class_PerKey.PerKey_RadioButtonList_US.Add(MainData.main_window.Panel_PerKey.RadioButton_US_0);
            Class_PerKey.PerKey_RadioButtonList_US.Add(MainData.main_window.Panel_PerKey.RadioButton_US_MinusAndUnderscore);
            Class_PerKey.PerKey_RadioButtonList_US.Add(MainData.main_window.Panel_PerKey.RadioButton_US_EqualsAndPlus);
            // Backspace at 51 comes directly after EqualsAndPlus. This is where the JP list places
            // its extra JP1 control, so the two lists diverge from this index onward.
            Class_PerKey.PerKey_RadioButtonList_US.Add(MainData.main_window.Panel_PerKey.RadioButton_US_Backspace);

            // Tab row, indices 52 to 65. Tab is at 52 and Q to P are at 53 to 62, followed by the
            // two brackets at 63 and 64.
            Class_PerKey.PerKey_RadioButtonList_US.Add(MainData.main_window.Panel_PerKey.RadioButton_US_Tab);
            Class_PerKey.PerKey_RadioButtonList_US.Add(MainData.main_window.Panel_PerKey.RadioButton_US_Q);
            Class_PerKey.PerKey_RadioButtonList_US.Add(MainData.main_window.Panel_PerKey.RadioButton_US_W);
            Class_PerKey.PerKey_RadioButtonList_US.Add(MainData.main_window.Panel_PerKey.RadioButton_US_E);
            Class_PerKey.PerKey_RadioButtonList_US.Add(MainData.main_window.Panel_PerKey.RadioButton_US_R);
            Class_PerKey.PerKey_RadioButtonList_US.Add(MainData.main_window.Panel_PerKey.RadioButton_US_T);
            Class_PerKey.PerKey_RadioButtonList_US.Add(MainData.main_window.Panel_PerKey.RadioButton_US_Y);
            Class_PerKey.PerKey_RadioButtonList_US.Add(MainData.main_window.Panel_PerKey.RadioButton_US_U);
            Class_PerKey.PerKey_RadioButtonList_US.Add(MainData.main_window.Panel_PerKey.RadioButton_US_I);
            Class_PerKey.PerKey_RadioButtonList_US.Add(MainData.main_window.Panel_PerKey.RadioButton_US_O);
            Class_PerKey.PerKey_RadioButtonList_US.Add(MainData.main_window.Panel_PerKey.RadioButton_US_P);
            Class_PerKey.PerKey_RadioButtonList_US.Add(MainData.main_window.Panel_PerKey.RadioButton_US_BracketLeft);
            Class_PerKey.PerKey_RadioButtonList_US.Add(MainData.main_window.Panel_PerKey.RadioButton_US_BracketRight);
            // Backslash_Up is at 65 and ends this row. It is a separate control from the Backslash
            // added in the bottom row, so each gets its own index.
            Class_PerKey.PerKey_RadioButtonList_US.Add(MainData.main_window.Panel_PerKey.RadioButton_US_Backslash_Up);

            // Home row, indices 66 to 78. CapsLock is at 66, A to L are at 67 to 75, and
            // SemicolonAndColon and ApostropheAndDoubleQuote are at 76 and 77.
            Class_PerKey.PerKey_RadioButtonList_US.Add(MainData.main_window.Panel_PerKey.RadioButton_US_CapsLock);
            Class_PerKey.PerKey_RadioButtonList_US.Add(MainData.main_window.Panel_PerKey.RadioButton_US_A);
            Class_PerKey.PerKey_RadioButtonList_US.Add(MainData.main_window.Panel_PerKey.RadioButton_US_S);
            Class_PerKey.PerKey_RadioButtonList_US.Add(MainData.main_window.Panel_PerKey.RadioButton_US_D);
            Class_PerKey.PerKey_RadioButtonList_US.Add(MainData.main_window.Panel_PerKey.RadioButton_US_F);
            Class_PerKey.PerKey_RadioButtonList_US.Add(MainData.main_window.Panel_PerKey.RadioButton_US_G);
            Class_PerKey.PerKey_RadioButtonList_US.Add(MainData.main_window.Panel_PerKey.RadioButton_US_H);
            Class_PerKey.PerKey_RadioButtonList_US.Add(MainData.main_window.Panel_PerKey.RadioButton_US_J);
            Class_PerKey.PerKey_RadioButtonList_US.Add(MainData.main_window.Panel_PerKey.RadioButton_US_K);
            Class_PerKey.PerKey_RadioButtonList_US.Add(MainData.main_window.Panel_PerKey.RadioButton_US_L);
            Class_PerKey.PerKey_RadioButtonList_US.Add(MainData.main_window.Panel_PerKey.RadioButton_US_SemicolonAndColon);
            Class_PerKey.PerKey_RadioButtonList_US.Add(MainData.main_window.Panel_PerKey.RadioButton_US_ApostropheAndDoubleQuote);
            // The US Enter sits at 78, at the end of the home row. The JP list adds its Enter at
            // the end of the Tab row instead, at 66.
            Class_PerKey.PerKey_RadioButtonList_US.Add(MainData.main_window.Panel_PerKey.RadioButton_US_Enter);

            // Shift row, indices 79 to 90. LeftShift is at 79, Z to M are at 80 to 86, the comma,
            // period and slash keys are at 87 to 89, and RightShift is at 90.
            Class_PerKey.PerKey_RadioButtonList_US.Add(MainData.main_window.Panel_PerKey.RadioButton_US_LeftShift);
            Class_PerKey.PerKey_RadioButtonList_US.Add(MainData.main_window.Panel_PerKey.RadioButton_US_Z);
            Class_PerKey.PerKey_RadioButtonList_US.Add(MainData.main_window.Panel_PerKey.RadioButton_US_X);
            Class_PerKey.PerKey_RadioButtonList_US.Add(MainData.main_window.Panel_PerKey.RadioButton_US_C);
            Class_PerKey.PerKey_RadioButtonList_US.Add(MainData.main_window.Panel_PerKey.RadioButton_US_V);
            Class_PerKey.PerKey_RadioButtonList_US.Add(MainData.main_window.Panel_PerKey.RadioButton_US_B);
            Class_PerKey.PerKey_RadioButtonList_US.Add(MainData.main_window.Panel_PerKey.RadioButton_US_N);
            Class_PerKey.PerKey_RadioButtonList_US.Add(MainData.main_window.Panel_PerKey.RadioButton_US_M);
            Class_PerKey.PerKey_RadioButtonList_US.Add(MainData.main_window.Panel_PerKey.RadioButton_US_CommaAndLessThan);
            Class_PerKey.PerKey_RadioButtonList_US.Add(MainData.main_window.Panel_PerKey.RadioButton_US_PeriodAndBiggerThan);
            Class_PerKey.PerKey_RadioButtonList_US.Add(MainData.main_window.Panel_PerKey.RadioButton_US_SlashAndQuestionMark);
            Class_PerKey.PerKey_RadioButtonList_US.Add(MainData.main_window.Panel_PerKey.RadioButton_US_RightShift);

            // Bottom row, indices 91 to 97. LeftCtrl is at 91, LeftGui at 92, LeftAlt at 93, Space
            // at 94 and RightAlt at 95.
            Class_PerKey.PerKey_RadioButtonList_US.Add(MainData.main_window.Panel_PerKey.RadioButton_US_LeftCtrl);
            Class_PerKey.PerKey_RadioButtonList_US.Add(MainData.main_window.Panel_PerKey.RadioButton_US_LeftGui);
            Class_PerKey.PerKey_RadioButtonList_US.Add(MainData.main_window.Panel_PerKey.RadioButton_US_LeftAlt);
            Class_PerKey.PerKey_RadioButtonList_US.Add(MainData.main_window.Panel_PerKey.RadioButton_US_Space);
            Class_PerKey.PerKey_RadioButtonList_US.Add(MainData.main_window.Panel_PerKey.RadioButton_US_RightAlt);
            // The second backslash control takes 96, between RightAlt and RightCtrl, and RightCtrl
            // ends the row at 97.
            Class_PerKey.PerKey_RadioButtonList_US.Add(MainData.main_window.Panel_PerKey.RadioButton_US_Backslash);
            Class_PerKey.PerKey_RadioButtonList_US.Add(MainData.main_window.Panel_PerKey.RadioButton_US_RightCtrl);

            // Fn is added last on its own, at index 98, which gives the US list 99 entries. Any
            // table kept in step with this list by index needs the same length and the same order.
            Class_PerKey.PerKey_RadioButtonList_US.Add(MainData.main_window.Panel_PerKey.RadioButton_US_Fn);
        }
        /// <summary>
        /// Create [PerKey_RadioButtonList_JP] for SET Panel_PerKey.
        /// </summary>
        static public void List_PerKey_JP()
        {
            // Same clear-then-fill pattern as the US method, but on a separate list. Neither
            // method touches the other's list, so the JP list ends with 103 entries whether or not
            // the US list has been built.
            Class_PerKey.PerKey_RadioButtonList_JP.Clear();

            // Indices 0 to 15 hold the same function row as the US list: Escape at 0, F1 to F12 at
            // 1 to 12, then PrintScreen, Insert and Delete.
            Class_PerKey.PerKey_RadioButtonList_JP.Add(MainData.main_window.Panel_PerKey.RadioButton_JP_Escape);
            Class_PerKey.PerKey_RadioButtonList_JP.Add(MainData.main_window.Panel_PerKey.RadioButton_JP_F1);
            Class_PerKey.PerKey_RadioButtonList_JP.Add(MainData.main_window.Panel_PerKey.RadioButton_JP_F2);
            Class_PerKey.PerKey_RadioButtonList_JP.Add(MainData.main_window.Panel_PerKey.RadioButton_JP_F3);
            Class_PerKey.PerKey_RadioButtonList_JP.Add(MainData.main_window.Panel_PerKey.RadioButton_JP_F4);
            Class_PerKey.PerKey_RadioButtonList_JP.Add(MainData.main_window.Panel_PerKey.RadioButton_JP_F5);
            Class_PerKey.PerKey_RadioButtonList_JP.Add(MainData.main_window.Panel_PerKey.RadioButton_JP_F6);
            Class_PerKey.PerKey_RadioButtonList_JP.Add(MainData.main_window.Panel_PerKey.RadioButton_JP_F7);
            Class_PerKey.PerKey_RadioButtonList_JP.Add(MainData.main_window.Panel_PerKey.RadioButton_JP_F8);
            Class_PerKey.PerKey_RadioButtonList_JP.Add(MainData.main_window.Panel_PerKey.RadioButton_JP_F9);
            Class_PerKey.PerKey_RadioButtonList_JP.Add(MainData.main_window.Panel_PerKey.RadioButton_JP_F10);
            Class_PerKey.PerKey_RadioButtonList_JP.Add(MainData.main_window.Panel_PerKey.RadioButton_JP_F11);
            Class_PerKey.PerKey_RadioButtonList_JP.Add(MainData.main_window.Panel_PerKey.RadioButton_JP_F12);
            Class_PerKey.PerKey_RadioButtonList_JP.Add(MainData.main_window.Panel_PerKey.RadioButton_JP_PrintScreen);
            Class_PerKey.PerKey_RadioButtonList_JP.Add(MainData.main_window.Panel_PerKey.RadioButton_JP_Insert);
            Class_PerKey.PerKey_RadioButtonList_JP.Add(MainData.main_window.Panel_PerKey.RadioButton_JP_Delete);

            // Indices 16 to 22, matching the US order: Star, KeypadSlash, Power and the arrows up,
            // left, down, right.
            Class_PerKey.PerKey_RadioButtonList_JP.Add(MainData.main_window.Panel_PerKey.RadioButton_JP_Star);
            Class_PerKey.PerKey_RadioButtonList_JP.Add(MainData.main_window.Panel_PerKey.RadioButton_JP_KeypadSlash);
            Class_PerKey.PerKey_RadioButtonList_JP.Add(MainData.main_window.Panel_PerKey.RadioButton_JP_Power);
            Class_PerKey.PerKey_RadioButtonList_JP.Add(MainData.main_window.Panel_PerKey.RadioButton_JP_UpArrow);
            Class_PerKey.PerKey_RadioButtonList_JP.Add(MainData.main_window.Panel_PerKey.RadioButton_JP_LeftArrow);
            Class_PerKey.PerKey_RadioButtonList_JP.Add(MainData.main_window.Panel_PerKey.RadioButton_JP_DownArrow);
            Class_PerKey.PerKey_RadioButtonList_JP.Add(MainData.main_window.Panel_PerKey.RadioButton_JP_RightArrow);

            // Keypad group at 23 to 37, identical in order to the US one, so Keypad5 is at 30 in
            // both lists.
            Class_PerKey.PerKey_RadioButtonList_JP.Add(MainData.main_window.Panel_PerKey.RadioButton_JP_KeypadPlus);
            Class_PerKey.PerKey_RadioButtonList_JP.Add(MainData.main_window.Panel_PerKey.RadioButton_JP_KeypadMinus);
            Class_PerKey.PerKey_RadioButtonList_JP.Add(MainData.main_window.Panel_PerKey.RadioButton_JP_NumLock);
            Class_PerKey.PerKey_RadioButtonList_JP.Add(MainData.main_window.Panel_PerKey.RadioButton_JP_Keypad7);
            Class_PerKey.PerKey_RadioButtonList_JP.Add(MainData.main_window.Panel_PerKey.RadioButton_JP_Keypad8);
            Class_PerKey.PerKey_RadioButtonList_JP.Add(MainData.main_window.Panel_PerKey.RadioButton_JP_Keypad9);
            Class_PerKey.PerKey_RadioButtonList_JP.Add(MainData.main_window.Panel_PerKey.RadioButton_JP_Keypad4);
            Class_PerKey.PerKey_RadioButtonList_JP.Add(MainData.main_window.Panel_PerKey.RadioButton_JP_Keypad5);
            Class_PerKey.PerKey_RadioButtonList_JP.Add(MainData.main_window.Panel_PerKey.RadioButton_JP_Keypad6);
            Class_PerKey.PerKey_RadioButtonList_JP.Add(MainData.main_window.Panel_PerKey.RadioButton_JP_Keypad1);
            Class_PerKey.PerKey_RadioButtonList_JP.Add(MainData.main_window.Panel_PerKey.RadioButton_JP_Keypad2);
            Class_PerKey.PerKey_RadioButtonList_JP.Add(MainData.main_window.Panel_PerKey.RadioButton_JP_Keypad3);
            Class_PerKey.PerKey_RadioButtonList_JP.Add(MainData.main_window.Panel_PerKey.RadioButton_JP_Keypad0);
            Class_PerKey.PerKey_RadioButtonList_JP.Add(MainData.main_window.Panel_PerKey.RadioButton_JP_Keypad_Dot);
            Class_PerKey.PerKey_RadioButtonList_JP.Add(MainData.main_window.Panel_PerKey.RadioButton_JP_Keypad_Enter);

            // Number row starting at 38. Up to EqualsAndPlus at 50, each JP entry has the same key
            // name and index as the US entry.
            Class_PerKey.PerKey_RadioButtonList_JP.Add(MainData.main_window.Panel_PerKey.RadioButton_JP_GraveAccentAndTilde);
            Class_PerKey.PerKey_RadioButtonList_JP.Add(MainData.main_window.Panel_PerKey.RadioButton_JP_1);
            Class_PerKey.PerKey_RadioButtonList_JP.Add(MainData.main_window.Panel_PerKey.RadioButton_JP_2);
            Class_PerKey.PerKey_RadioButtonList_JP.Add(MainData.main_window.Panel_PerKey.RadioButton_JP_3);
            Class_PerKey.PerKey_RadioButtonList_JP.Add(MainData.main_window.Panel_PerKey.RadioButton_JP_4);
            Class_PerKey.PerKey_RadioButtonList_JP.Add(MainData.main_window.Panel_PerKey.RadioButton_JP_5);
            Class_PerKey.PerKey_RadioButtonList_JP.Add(MainData.main_window.Panel_PerKey.RadioButton_JP_6);
            Class_PerKey.PerKey_RadioButtonList_JP.Add(MainData.main_window.Panel_PerKey.RadioButton_JP_7);
            Class_PerKey.PerKey_RadioButtonList_JP.Add(MainData.main_window.Panel_PerKey.RadioButton_JP_8);
            Class_PerKey.PerKey_RadioButtonList_JP.Add(MainData.main_window.Panel_PerKey.RadioButton_JP_9);
            Class_PerKey.PerKey_RadioButtonList_JP.Add(MainData.main_window.Panel_PerKey.RadioButton_JP_0);
            Class_PerKey.PerKey_RadioButtonList_JP.Add(MainData.main_window.Panel_PerKey.RadioButton_JP_MinusAndUnderscore);
            Class_PerKey.PerKey_RadioButtonList_JP.Add(MainData.main_window.Panel_PerKey.RadioButton_JP_EqualsAndPlus);
            // JP1 takes index 51, which the US list gives to Backspace, so the JP Backspace lands
            // at 52. From here on each JP key shared with the US list has a higher index than its
            // US counterpart.
            Class_PerKey.PerKey_RadioButtonList_JP.Add(MainData.main_window.Panel_PerKey.RadioButton_JP_JP1);
            Class_PerKey.PerKey_RadioButtonList_JP.Add(MainData.main_window.Panel_PerKey.RadioButton_JP_Backspace);

            // Tab row, indices 53 to 66. Tab is at 53, Q to P are at 54 to 63, and the brackets
            // are at 64 and 65.
            Class_PerKey.PerKey_RadioButtonList_JP.Add(MainData.main_window.Panel_PerKey.RadioButton_JP_Tab);
            Class_PerKey.PerKey_RadioButtonList_JP.Add(MainData.main_window.Panel_PerKey.RadioButton_JP_Q);
            Class_PerKey.PerKey_RadioButtonList_JP.Add(MainData.main_window.Panel_PerKey.RadioButton_JP_W);
            Class_PerKey.PerKey_RadioButtonList_JP.Add(MainData.main_window.Panel_PerKey.RadioButton_JP_E);
            Class_PerKey.PerKey_RadioButtonList_JP.Add(MainData.main_window.Panel_PerKey.RadioButton_JP_R);
            Class_PerKey.PerKey_RadioButtonList_JP.Add(MainData.main_window.Panel_PerKey.RadioButton_JP_T);
            Class_PerKey.PerKey_RadioButtonList_JP.Add(MainData.main_window.Panel_PerKey.RadioButton_JP_Y);
            Class_PerKey.PerKey_RadioButtonList_JP.Add(MainData.main_window.Panel_PerKey.RadioButton_JP_U);
            Class_PerKey.PerKey_RadioButtonList_JP.Add(MainData.main_window.Panel_PerKey.RadioButton_JP_I);
            Class_PerKey.PerKey_RadioButtonList_JP.Add(MainData.main_window.Panel_PerKey.RadioButton_JP_O);
            Class_PerKey.PerKey_RadioButtonList_JP.Add(MainData.main_window.Panel_PerKey.RadioButton_JP_P);
            Class_PerKey.PerKey_RadioButtonList_JP.Add(MainData.main_window.Panel_PerKey.RadioButton_JP_BracketLeft);
            Class_PerKey.PerKey_RadioButtonList_JP.Add(MainData.main_window.Panel_PerKey.RadioButton_JP_BracketRight);
            // Enter closes this row at 66, the slot where the US list has Backslash_Up. The JP
            // list has no Backslash_Up entry.
            Class_PerKey.PerKey_RadioButtonList_JP.Add(MainData.main_window.Panel_PerKey.RadioButton_JP_Enter);

            // Home row, indices 67 to 79. CapsLock is at 67, A to L are at 68 to 76, and
            // SemicolonAndColon and ApostropheAndDoubleQuote are at 77 and 78.
            Class_PerKey.PerKey_RadioButtonList_JP.Add(MainData.main_window.Panel_PerKey.RadioButton_JP_CapsLock);
            Class_PerKey.PerKey_RadioButtonList_JP.Add(MainData.main_window.Panel_PerKey.RadioButton_JP_A);
            Class_PerKey.PerKey_RadioButtonList_JP.Add(MainData.main_window.Panel_PerKey.RadioButton_JP_S);
            Class_PerKey.PerKey_RadioButtonList_JP.Add(MainData.main_window.Panel_PerKey.RadioButton_JP_D);
            Class_PerKey.PerKey_RadioButtonList_JP.Add(MainData.main_window.Panel_PerKey.RadioButton_JP_F);
            Class_PerKey.PerKey_RadioButtonList_JP.Add(MainData.main_window.Panel_PerKey.RadioButton_JP_G);
            Class_PerKey.PerKey_RadioButtonList_JP.Add(MainData.main_window.Panel_PerKey.RadioButton_JP_H);
            Class_PerKey.PerKey_RadioButtonList_JP.Add(MainData.main_window.Panel_PerKey.RadioButton_JP_J);
            Class_PerKey.PerKey_RadioButtonList_JP.Add(MainData.main_window.Panel_PerKey.RadioButton_JP_K);
            Class_PerKey.PerKey_RadioButtonList_JP.Add(MainData.main_window.Panel_PerKey.RadioButton_JP_L);
            Class_PerKey.PerKey_RadioButtonList_JP.Add(MainData.main_window.Panel_PerKey.RadioButton_JP_SemicolonAndColon);
            Class_PerKey.PerKey_RadioButtonList_JP.Add(MainData.main_window.Panel_PerKey.RadioButton_JP_ApostropheAndDoubleQuote);
            // JP2 is at 79, the last slot of this row, where the US list has Enter at 78, so the
            // offset between the lists stays at one.
            Class_PerKey.PerKey_RadioButtonList_JP.Add(MainData.main_window.Panel_PerKey.RadioButton_JP_JP2);

            // Shift row, indices 80 to 92. LeftShift is at 80, Z to M are at 81 to 87, and the
            // comma, period and slash keys are at 88 to 90.
            Class_PerKey.PerKey_RadioButtonList_JP.Add(MainData.main_window.Panel_PerKey.RadioButton_JP_LeftShift);
            Class_PerKey.PerKey_RadioButtonList_JP.Add(MainData.main_window.Panel_PerKey.RadioButton_JP_Z);
            Class_PerKey.PerKey_RadioButtonList_JP.Add(MainData.main_window.Panel_PerKey.RadioButton_JP_X);
            Class_PerKey.PerKey_RadioButtonList_JP.Add(MainData.main_window.Panel_PerKey.RadioButton_JP_C);
            Class_PerKey.PerKey_RadioButtonList_JP.Add(MainData.main_window.Panel_PerKey.RadioButton_JP_V);
            Class_PerKey.PerKey_RadioButtonList_JP.Add(MainData.main_window.Panel_PerKey.RadioButton_JP_B);
            Class_PerKey.PerKey_RadioButtonList_JP.Add(MainData.main_window.Panel_PerKey.RadioButton_JP_N);
            Class_PerKey.PerKey_RadioButtonList_JP.Add(MainData.main_window.Panel_PerKey.RadioButton_JP_M);
            Class_PerKey.PerKey_RadioButtonList_JP.Add(MainData.main_window.Panel_PerKey.RadioButton_JP_CommaAndLessThan);
            Class_PerKey.PerKey_RadioButtonList_JP.Add(MainData.main_window.Panel_PerKey.RadioButton_JP_PeriodAndBiggerThan);
            Class_PerKey.PerKey_RadioButtonList_JP.Add(MainData.main_window.Panel_PerKey.RadioButton_JP_SlashAndQuestionMark);
            // JP3 at 91 sits before RightShift, pushing RightShift to 92 against 90 in the US
            // list, so the offset grows to two.
            Class_PerKey.PerKey_RadioButtonList_JP.Add(MainData.main_window.Panel_PerKey.RadioButton_JP_JP3);
            Class_PerKey.PerKey_RadioButtonList_JP.Add(MainData.main_window.Panel_PerKey.RadioButton_JP_RightShift);

            // Bottom row, indices 93 to 101, with nine entries where the US list has seven.
            // LeftCtrl is at 93, LeftGui at 94 and LeftAlt at 95.
            Class_PerKey.PerKey_RadioButtonList_JP.Add(MainData.main_window.Panel_PerKey.RadioButton_JP_LeftCtrl);
            Class_PerKey.PerKey_RadioButtonList_JP.Add(MainData.main_window.Panel_PerKey.RadioButton_JP_LeftGui);
            Class_PerKey.PerKey_RadioButtonList_JP.Add(MainData.main_window.Panel_PerKey.RadioButton_JP_LeftAlt);
            // JP4 at 96 comes before Space at 97, and JP5 and JP6 at 98 and 99 come after it.
            // RightAlt at 100 and RightCtrl at 101 close the row, and there is no second backslash
            // control here.
            Class_PerKey.PerKey_RadioButtonList_JP.Add(MainData.main_window.Panel_PerKey.RadioButton_JP_JP4);
            Class_PerKey.PerKey_RadioButtonList_JP.Add(MainData.main_window.Panel_PerKey.RadioButton_JP_Space);
            Class_PerKey.PerKey_RadioButtonList_JP.Add(MainData.main_window.Panel_PerKey.RadioButton_JP_JP5);
            Class_PerKey.PerKey_RadioButtonList_JP.Add(MainData.main_window.Panel_PerKey.RadioButton_JP_JP6);
            Class_PerKey.PerKey_RadioButtonList_JP.Add(MainData.main_window.Panel_PerKey.RadioButton_JP_RightAlt);
            Class_PerKey.PerKey_RadioButtonList_JP.Add(MainData.main_window.Panel_PerKey.RadioButton_JP_RightCtrl);

            // Fn ends the list at index 102, for 103 entries, four more than the US list. For
            // example, Space is at 94 in the US list and at 97 here, so an index taken from one
            // list cannot be reused on the other.
            Class_PerKey.PerKey_RadioButtonList_JP.Add(MainData.main_window.Panel_PerKey.RadioButton_JP_Fn);
        }
        /// <summary>
        /// Create [List_4Zone_Path] for SET Panel_4Zone.
        /// </summary>
        static public void List_4Zone()
        {
            // Clearing keeps the zone list at exactly four entries across repeated calls. This
            // method reads only Panel_4Zone, so it does not depend on either per-key list having
            // been built.
            Class_4Zone.List_4Zone_Path.Clear();

            // Zones are appended in numeric order, so a zone's index is its number minus one:
            // Path_Zone1 is at 0 and Path_Zone3 at 2.
            Class_4Zone.List_4Zone_Path.Add(MainData.main_window.Panel_4Zone.Path_Zone1);
            Class_4Zone.List_4Zone_Path.Add(MainData.main_window.Panel_4Zone.Path_Zone2);
            Class_4Zone.List_4Zone_Path.Add(MainData.main_window.Panel_4Zone.Path_Zone3);
            // Path_Zone4 at index 3 is the last entry. The list length of four comes from these
            // four Add calls and is not read from the panel.
            Class_4Zone.List_4Zone_Path.Add(MainData.main_window.Panel_4Zone.Path_Zone4);
        }
    }
}
