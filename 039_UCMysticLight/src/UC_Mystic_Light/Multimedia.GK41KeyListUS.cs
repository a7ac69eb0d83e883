/*
 * Fills one shared static list, Class_GK41Lite.GK41_RadioButtonList_US, with the key radio buttons
 * of one of two panels on the main window. List_GK41Stakler_US takes its buttons from
 * Panel_GK41Stalker and List_GK41Lite_US from Panel_GK41Lite. Each method first empties the list
 * and then appends the same 104 key names in the same order, so a given key lands at the same
 * index whichever panel supplied it. Both methods write to the one list, so whichever ran last
 * decides which panel's buttons it holds. MainData.main_window must already be set before either
 * is called, because every step reads through it.
 */
using System.Windows;
using System.Windows.Threading;


namespace UC_Mystic_Light
{
    public static partial class Multimedia
    {

        #region Multimedia keyboard button settings.

        /// <summary>
        /// Create GK41 Multimedia Mode - US list.
        /// </summary>
        public static void List_GK41Stakler_US()
        {
            
            // Emptying the list first keeps repeated calls from stacking up. Without this step a
            // second call would leave 208 entries, and the first 104 would still point at whatever
            // panel filled the list before. Once this method returns, the list holds the 104
            // Stalker buttons added below, in place of anything List_GK41Lite_US put there
            // earlier.
            Class_GK41Lite.GK41_RadioButtonList_US.Clear();
            // Each entry's index is its position in this sequence: Escape is 0 and MM, the last
            // one, is 103. Inserting, removing or moving a line shifts every later entry by one.
            // To keep the two panels' indexes matching, make the same change in List_GK41Lite_US.
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Stalker.RadioButton_Escape);
            // The function keys follow Escape in numeric order, so F1 sits at index 1 and Fn at
            // index n, ending with F12 at 12.
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Stalker.RadioButton_F1);
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Stalker.RadioButton_F2);
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Stalker.RadioButton_F3);
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Stalker.RadioButton_F4);
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Stalker.RadioButton_F5);
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Stalker.RadioButton_F6);
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Stalker.RadioButton_F7);
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Stalker.RadioButton_F8);
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Stalker.RadioButton_F9);
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Stalker.RadioButton_F10);
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Stalker.RadioButton_F11);
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Stalker.RadioButton_F12);
            // PrintScreen, ScrollLock and PauseBreak come straight after F12 and take indexes 13,
            // 14 and 15.
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Stalker.RadioButton_PrintScreen);
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Stalker.RadioButton_ScrollLock);
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Stalker.RadioButton_PauseBreak);
            // The six editing keys run Insert, Home, PageUp, then Delete, End, PageDown, at
            // indexes 16 to 21. Home is therefore 17 and End is 20, not neighbours in the list.
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Stalker.RadioButton_Insert);
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Stalker.RadioButton_Home);
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Stalker.RadioButton_PageUp);
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Stalker.RadioButton_Delete);
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Stalker.RadioButton_End);
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Stalker.RadioButton_PageDown);
            // The arrows are added in the order Up, Left, Down, Right, at indexes 22 to 25. Left
            // is 23 and Right is 25, so the order is neither clockwise nor alphabetical.
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Stalker.RadioButton_UpArrow);
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Stalker.RadioButton_LeftArrow);
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Stalker.RadioButton_DownArrow);
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Stalker.RadioButton_RightArrow);
            // NumLock at 26 opens the keypad group, followed by its three operator keys: slash 27,
            // asterisk 28 and minus 29.
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Stalker.RadioButton_NumLock);
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Stalker.RadioButton_KeypadSlash);
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Stalker.RadioButton_KeypadAsterisk);
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Stalker.RadioButton_KeypadMinus);
            // The keypad digits go by rows from the top, not by value. 7, 8, 9 take 30 to 32 and
            // KeypadPlus comes at 33 before 4, 5, 6 at 34 to 36. Then 1, 2, 3 take 37 to 39 and
            // Keypad0 is 40. For example, Keypad5 is entry 35, not entry 5.
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Stalker.RadioButton_Keypad7);
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Stalker.RadioButton_Keypad8);
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Stalker.RadioButton_Keypad9);
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Stalker.RadioButton_KeypadPlus);
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Stalker.RadioButton_Keypad4);
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Stalker.RadioButton_Keypad5);
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Stalker.RadioButton_Keypad6);
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Stalker.RadioButton_Keypad1);
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Stalker.RadioButton_Keypad2);
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Stalker.RadioButton_Keypad3);
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Stalker.RadioButton_Keypad0);
            // KeypadComma at 41 and KeypadEnter at 42 close the keypad group, so the keypad block
            // spans indexes 26 to 42 inclusive, seventeen entries.
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Stalker.RadioButton_KeypadComma);
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Stalker.RadioButton_KeypadEnter);
            // GraveAccentAndTilde opens the number row at 43. Digits 1 to 9 then take 44 to 52, so
            // digit d in that range sits at 43 + d; for example, 5 is 48.
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Stalker.RadioButton_GraveAccentAndTilde);
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Stalker.RadioButton_1);
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Stalker.RadioButton_2);
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Stalker.RadioButton_3);
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Stalker.RadioButton_4);
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Stalker.RadioButton_5);
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Stalker.RadioButton_6);
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Stalker.RadioButton_7);
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Stalker.RadioButton_8);
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Stalker.RadioButton_9);
            // Zero follows nine rather than preceding one, so it takes index 53 instead of 43 + 0.
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Stalker.RadioButton_0);
            // Minus, Equals and Backspace close the number row at 54, 55 and 56.
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Stalker.RadioButton_MinusAndUnderscore);
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Stalker.RadioButton_EqualsAndPlus);
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Stalker.RadioButton_Backspace);
            // Tab at 57 starts the next row. Q through P take 58 to 67 in left-to-right order, so
            // E, the third letter added, is 60.
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Stalker.RadioButton_Tab);
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Stalker.RadioButton_Q);
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Stalker.RadioButton_W);
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Stalker.RadioButton_E);
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Stalker.RadioButton_R);
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Stalker.RadioButton_T);
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Stalker.RadioButton_Y);
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Stalker.RadioButton_U);
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Stalker.RadioButton_I);
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Stalker.RadioButton_O);
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Stalker.RadioButton_P);
            // The two brackets at 68 and 69 and Backslash at 70 finish the Tab row.
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Stalker.RadioButton_BracketLeft);
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Stalker.RadioButton_BracketRight);
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Stalker.RadioButton_Backslash);
            // CapsLock at 71 starts the home row. A through L take 72 to 80, with F at 75 and J at
            // 78.
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Stalker.RadioButton_CapsLock);
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Stalker.RadioButton_A);
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Stalker.RadioButton_S);
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Stalker.RadioButton_D);
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Stalker.RadioButton_F);
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Stalker.RadioButton_G);
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Stalker.RadioButton_H);
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Stalker.RadioButton_J);
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Stalker.RadioButton_K);
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Stalker.RadioButton_L);
            // Semicolon at 81, Apostrophe at 82 and Enter at 83 end the CapsLock row.
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Stalker.RadioButton_SemicolonAndColon);
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Stalker.RadioButton_ApostropheAndDoubleQuote);
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Stalker.RadioButton_Enter);
            // LeftShift at 84 opens the shift row. Z through M take 85 to 91, so V, the fourth
            // letter added, is 88.
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Stalker.RadioButton_LeftShift);
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Stalker.RadioButton_Z);
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Stalker.RadioButton_X);
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Stalker.RadioButton_C);
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Stalker.RadioButton_V);
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Stalker.RadioButton_B);
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Stalker.RadioButton_N);
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Stalker.RadioButton_M);
            // Comma, Period and Slash take 92 to 94, and RightShift at 95 closes the shift row.
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Stalker.RadioButton_CommaAndLessThan);
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Stalker.RadioButton_PeriodAndBiggerThan);
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Stalker.RadioButton_SlashAndQuestionMark);
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Stalker.RadioButton_RightShift);
            // The bottom row is added left to right: LeftCtrl 96, LeftGui 97, LeftAlt 98, Space
            // 99, RightAlt 100, RightGui 101, RightCtrl 102. The two sides mirror each other, so
            // Ctrl and Gui swap places relative to Alt.
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Stalker.RadioButton_LeftCtrl);
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Stalker.RadioButton_LeftGui);
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Stalker.RadioButton_LeftAlt);
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Stalker.RadioButton_Space);
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Stalker.RadioButton_RightAlt);
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Stalker.RadioButton_RightGui);
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Stalker.RadioButton_RightCtrl);
            // MM is the last entry, at index 103, which leaves the list with 104 entries in all. A
            // button added after this line would take index 104 here, and at the same place in the
            // Lite method it would take 104 as well.
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Stalker.RadioButton_MM);
        }




        /// <summary>
        /// Create GK41 Multimedia Mode - US list.
        /// </summary>
        public static void List_GK41Lite_US()
        {
            // This clearing step matters for the same reason as in List_GK41Stakler_US. This
            // method refills the very list the Stalker method fills. After it returns, the 104
            // entries all refer to Panel_GK41Lite buttons and no Stalker button remains.
            Class_GK41Lite.GK41_RadioButtonList_US.Clear();
            // Every line from here on names the same button as the matching line in
            // List_GK41Stakler_US, only on Panel_GK41Lite. Escape is again index 0, and position n
            // in one method and position n in the other are the same key.
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Lite.RadioButton_Escape);
            // F1 to F12 take indexes 1 to 12, matching their numbers, as in the Stalker list.
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Lite.RadioButton_F1);
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Lite.RadioButton_F2);
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Lite.RadioButton_F3);
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Lite.RadioButton_F4);
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Lite.RadioButton_F5);
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Lite.RadioButton_F6);
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Lite.RadioButton_F7);
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Lite.RadioButton_F8);
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Lite.RadioButton_F9);
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Lite.RadioButton_F10);
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Lite.RadioButton_F11);
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Lite.RadioButton_F12);
            // PrintScreen 13, ScrollLock 14 and PauseBreak 15 keep their Stalker positions.
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Lite.RadioButton_PrintScreen);
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Lite.RadioButton_ScrollLock);
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Lite.RadioButton_PauseBreak);
            // Insert, Home, PageUp, Delete, End, PageDown occupy 16 to 21 in that order.
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Lite.RadioButton_Insert);
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Lite.RadioButton_Home);
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Lite.RadioButton_PageUp);
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Lite.RadioButton_Delete);
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Lite.RadioButton_End);
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Lite.RadioButton_PageDown);
            // The arrow keys use the same Up, Left, Down, Right sequence at 22 to 25. Reordering
            // them here alone would make index 23 mean a different key on each panel.
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Lite.RadioButton_UpArrow);
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Lite.RadioButton_LeftArrow);
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Lite.RadioButton_DownArrow);
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Lite.RadioButton_RightArrow);
            // NumLock and the keypad keys span 26 to 42 in the same row-by-row order as the
            // Stalker list, so Keypad7 is 30 and Keypad0 is 40.
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Lite.RadioButton_NumLock);
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Lite.RadioButton_KeypadSlash);
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Lite.RadioButton_KeypadAsterisk);
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Lite.RadioButton_KeypadMinus);
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Lite.RadioButton_Keypad7);
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Lite.RadioButton_Keypad8);
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Lite.RadioButton_Keypad9);
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Lite.RadioButton_KeypadPlus);
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Lite.RadioButton_Keypad4);
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Lite.RadioButton_Keypad5);
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Lite.RadioButton_Keypad6);
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Lite.RadioButton_Keypad1);
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Lite.RadioButton_Keypad2);
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Lite.RadioButton_Keypad3);
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Lite.RadioButton_Keypad0);
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Lite.RadioButton_KeypadComma);
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Lite.RadioButton_KeypadEnter);
            // The number row again starts with GraveAccentAndTilde at 43, digits 1 to 9 at 44 to
            // 52 and 0 at 53.
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Lite.RadioButton_GraveAccentAndTilde);
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Lite.RadioButton_1);
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Lite.RadioButton_2);
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Lite.RadioButton_3);
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Lite.RadioButton_4);
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Lite.RadioButton_5);
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Lite.RadioButton_6);
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Lite.RadioButton_7);
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Lite.RadioButton_8);
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Lite.RadioButton_9);
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Lite.RadioButton_0);
            // Minus 54, Equals 55 and Backspace 56 end the number row.
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Lite.RadioButton_MinusAndUnderscore);
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Lite.RadioButton_EqualsAndPlus);
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Lite.RadioButton_Backspace);
            // Tab 57, the letters Q to P at 58 to 67, then the brackets and Backslash at 68 to 70.
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Lite.RadioButton_Tab);
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Lite.RadioButton_Q);
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Lite.RadioButton_W);
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Lite.RadioButton_E);
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Lite.RadioButton_R);
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Lite.RadioButton_T);
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Lite.RadioButton_Y);
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Lite.RadioButton_U);
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Lite.RadioButton_I);
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Lite.RadioButton_O);
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Lite.RadioButton_P);
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Lite.RadioButton_BracketLeft);
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Lite.RadioButton_BracketRight);
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Lite.RadioButton_Backslash);
            // CapsLock 71, A to L at 72 to 80, then Semicolon, Apostrophe and Enter at 81 to 83.
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Lite.RadioButton_CapsLock);
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Lite.RadioButton_A);
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Lite.RadioButton_S);
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Lite.RadioButton_D);
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Lite.RadioButton_F);
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Lite.RadioButton_G);
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Lite.RadioButton_H);
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Lite.RadioButton_J);
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Lite.RadioButton_K);
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Lite.RadioButton_L);
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Lite.RadioButton_SemicolonAndColon);
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Lite.RadioButton_ApostropheAndDoubleQuote);
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Lite.RadioButton_Enter);
            // LeftShift 84, Z to M at 85 to 91, the three punctuation keys at 92 to 94 and
            // RightShift 95.
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Lite.RadioButton_LeftShift);
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Lite.RadioButton_Z);
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Lite.RadioButton_X);
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Lite.RadioButton_C);
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Lite.RadioButton_V);
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Lite.RadioButton_B);
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Lite.RadioButton_N);
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Lite.RadioButton_M);
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Lite.RadioButton_CommaAndLessThan);
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Lite.RadioButton_PeriodAndBiggerThan);
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Lite.RadioButton_SlashAndQuestionMark);
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Lite.RadioButton_RightShift);
            // The modifier and space row fills 96 to 102 in the same left-to-right order as the
            // Stalker list.
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Lite.RadioButton_LeftCtrl);
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Lite.RadioButton_LeftGui);
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Lite.RadioButton_LeftAlt);
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Lite.RadioButton_Space);
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Lite.RadioButton_RightAlt);
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Lite.RadioButton_RightGui);
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Lite.RadioButton_RightCtrl);
            // MM again ends the list at 103, so both methods produce 104 entries. Keeping this
            // line last in both keeps the counts and indexes equal whichever panel filled the
            // list.
            Class_GK41Lite.GK41_RadioButtonList_US.Add(MainData.main_window.Panel_GK41Lite.RadioButton_MM);
        }




        #endregion // Multimedia keyboard button settings.

    }

}
