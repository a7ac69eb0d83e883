/*
 * Fills static lists on the per-key, four-zone, GM51 and GM51W classes with controls read from the
 * panels of MainData.main_window, so each control's place in its list is set only by the order of
 * the Add calls below. Every method does the same two steps: clear the target list, then append
 * its controls one at a time, so calling it again rebuilds the list rather than growing it. The
 * methods share no state; each writes one list and reads one panel. They read MainData.main_window
 * when called, so they must run only after that window and its panels exist, or the first member
 * access throws a NullReferenceException.
 */
namespace UC_Dynamic
{
    public static partial class Multimedia
    {
        #region List_Per_Key
        /// <summary>
        /// Rebuilds the US per-key list with 99 radio buttons from the per-key panel: function row,
        /// editing and arrow keys, keypad, then the main block, ending with the bottom-row
        /// modifiers and Fn. An entry's index is its position in this sequence, so Escape is 0, F12
        /// is 12 and Fn is 98.
        /// </summary>
        public static void List_PerKey_US()
        {
            // Clearing first keeps the list at exactly 99 entries however often this runs; without
            // it a second call would append a second copy, and every control would then appear at
            // two indices, such as Escape at both 0 and 99.
            Class_PerKey.PerKey_RadioButtonList_US.Clear();

            // Escape lands at index 0 and F1 to F12 follow at 1 to 12, so function key number k
            // sits at index k in this list.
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
            // PrintScreen, Insert and Delete take indices 13 to 15, and Star, KeypadSlash and
            // Power follow at 16 to 18, all before the arrows, so index order is exactly the order
            // written here and not something derived from the names.
            Class_PerKey.PerKey_RadioButtonList_US.Add(MainData.main_window.Panel_PerKey.RadioButton_US_PrintScreen);
            Class_PerKey.PerKey_RadioButtonList_US.Add(MainData.main_window.Panel_PerKey.RadioButton_US_Insert);
            Class_PerKey.PerKey_RadioButtonList_US.Add(MainData.main_window.Panel_PerKey.RadioButton_US_Delete);
            Class_PerKey.PerKey_RadioButtonList_US.Add(MainData.main_window.Panel_PerKey.RadioButton_US_Star);
            Class_PerKey.PerKey_RadioButtonList_US.Add(MainData.main_window.Panel_PerKey.RadioButton_US_KeypadSlash);
            Class_PerKey.PerKey_RadioButtonList_US.Add(MainData.main_window.Panel_PerKey.RadioButton_US_Power);
            // The four arrows take indices 19 to 22 in the order up, left, down, right.
            Class_PerKey.PerKey_RadioButtonList_US.Add(MainData.main_window.Panel_PerKey.RadioButton_US_UpArrow);
            Class_PerKey.PerKey_RadioButtonList_US.Add(MainData.main_window.Panel_PerKey.RadioButton_US_LeftArrow);
            Class_PerKey.PerKey_RadioButtonList_US.Add(MainData.main_window.Panel_PerKey.RadioButton_US_DownArrow);
            Class_PerKey.PerKey_RadioButtonList_US.Add(MainData.main_window.Panel_PerKey.RadioButton_US_RightArrow);
            Class_PerKey.PerKey_RadioButtonList_US.Add(MainData.main_window.Panel_PerKey.RadioButton_US_KeypadPlus);
            Class_PerKey.PerKey_RadioButtonList_US.Add(MainData.main_window.Panel_PerKey.RadioButton_US_KeypadMinus);
            Class_PerKey.PerKey_RadioButtonList_US.Add(MainData.main_window.Panel_PerKey.RadioButton_US_NumLock);
            // Keypad digits are added three at a time starting from 7, 8, 9, so Keypad7 is index
            // 26, Keypad1 is 32 and Keypad0 is 35, with Keypad_Dot and Keypad_Enter closing this
            // group at 36 and 37.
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
            Class_PerKey.PerKey_RadioButtonList_US.Add(MainData.main_window.Panel_PerKey.RadioButton_US_Keypad_Enter);
            // The main block starts here at index 38 with GraveAccentAndTilde; the digit keys 1 to
            // 0 and the two symbol keys after them run through EqualsAndPlus at 50, the last index
            // at which the US and JP lists hold the same key names in the same places.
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
            // From here on the US list and the JP list diverge: Backspace is index 51 here, while
            // the JP list puts its JP1 entry at 51 and Backspace at 52.
            Class_PerKey.PerKey_RadioButtonList_US.Add(MainData.main_window.Panel_PerKey.RadioButton_US_Backspace);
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
            // Backslash_Up at 65 is one of two backslash entries in this list; the other,
            // Backslash, is added near the end at 96, and neither has a counterpart in the JP
            // list.
            Class_PerKey.PerKey_RadioButtonList_US.Add(MainData.main_window.Panel_PerKey.RadioButton_US_Backslash_Up);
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
            // Enter comes after ApostropheAndDoubleQuote at index 78, whereas the JP list adds its
            // Enter right after BracketRight at 66, so code that pairs the two lists by index
            // cannot expect Enter at the same position.
            Class_PerKey.PerKey_RadioButtonList_US.Add(MainData.main_window.Panel_PerKey.RadioButton_US_Enter);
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
            // The bottom row runs LeftCtrl 91, LeftGui 92, LeftAlt 93, Space 94 and RightAlt 95,
            // then Backslash, RightCtrl and Fn finish the list at 96 to 98.
            Class_PerKey.PerKey_RadioButtonList_US.Add(MainData.main_window.Panel_PerKey.RadioButton_US_LeftCtrl);
            Class_PerKey.PerKey_RadioButtonList_US.Add(MainData.main_window.Panel_PerKey.RadioButton_US_LeftGui);
            Class_PerKey.PerKey_RadioButtonList_US.Add(MainData.main_window.Panel_PerKey.RadioButton_US_LeftAlt);
            Class_PerKey.PerKey_RadioButtonList_US.Add(MainData.main_window.Panel_PerKey.RadioButton_US_Space);
            Class_PerKey.PerKey_RadioButtonList_US.Add(MainData.main_window.Panel_PerKey.RadioButton_US_RightAlt);
            Class_PerKey.PerKey_RadioButtonList_US.Add(MainData.main_window.Panel_PerKey.RadioButton_US_Backslash);
            Class_PerKey.PerKey_RadioButtonList_US.Add(MainData.main_window.Panel_PerKey.RadioButton_US_RightCtrl);
            Class_PerKey.PerKey_RadioButtonList_US.Add(MainData.main_window.Panel_PerKey.RadioButton_US_Fn);
        }

        /// <summary>
        /// Rebuilds the JP per-key list the same way from the JP radio buttons on the same panel,
        /// producing 103 entries: the US sequence without its two backslash keys, plus six entries
        /// named JP1 to JP6 inserted at fixed spots, and with Enter placed earlier.
        /// </summary>
        public static void List_PerKey_JP()
        {
            // As in the US method, clearing first keeps repeated calls from growing the list past
            // 103 entries.
            Class_PerKey.PerKey_RadioButtonList_JP.Clear();

            // Indices 0 to 50, Escape through EqualsAndPlus, carry the same key names in the same
            // order as the US list, so those positions line up by name between the two layouts.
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
            Class_PerKey.PerKey_RadioButtonList_JP.Add(MainData.main_window.Panel_PerKey.RadioButton_JP_Star);
            Class_PerKey.PerKey_RadioButtonList_JP.Add(MainData.main_window.Panel_PerKey.RadioButton_JP_KeypadSlash);
            Class_PerKey.PerKey_RadioButtonList_JP.Add(MainData.main_window.Panel_PerKey.RadioButton_JP_Power);
            Class_PerKey.PerKey_RadioButtonList_JP.Add(MainData.main_window.Panel_PerKey.RadioButton_JP_UpArrow);
            Class_PerKey.PerKey_RadioButtonList_JP.Add(MainData.main_window.Panel_PerKey.RadioButton_JP_LeftArrow);
            Class_PerKey.PerKey_RadioButtonList_JP.Add(MainData.main_window.Panel_PerKey.RadioButton_JP_DownArrow);
            Class_PerKey.PerKey_RadioButtonList_JP.Add(MainData.main_window.Panel_PerKey.RadioButton_JP_RightArrow);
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
            // JP1 is inserted at index 51, which moves Backspace to 52 and every later main-block
            // entry at least one place further along than in the US list.
            Class_PerKey.PerKey_RadioButtonList_JP.Add(MainData.main_window.Panel_PerKey.RadioButton_JP_JP1);
            Class_PerKey.PerKey_RadioButtonList_JP.Add(MainData.main_window.Panel_PerKey.RadioButton_JP_Backspace);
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
            // Enter follows BracketRight (65) here at index 66, where the US list instead has
            // Backslash_Up one slot earlier and keeps Enter for 78; CapsLock therefore sits at 67
            // here against 66 in the US list.
            Class_PerKey.PerKey_RadioButtonList_JP.Add(MainData.main_window.Panel_PerKey.RadioButton_JP_Enter);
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
            // JP2 at index 79 sits between ApostropheAndDoubleQuote (78) and LeftShift, so
            // LeftShift is 80 here against 79 in the US list.
            Class_PerKey.PerKey_RadioButtonList_JP.Add(MainData.main_window.Panel_PerKey.RadioButton_JP_JP2);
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
            // JP3 at 91 comes right after SlashAndQuestionMark at 90, pushing RightShift to 92,
            // two places past its US index of 90.
            Class_PerKey.PerKey_RadioButtonList_JP.Add(MainData.main_window.Panel_PerKey.RadioButton_JP_JP3);
            Class_PerKey.PerKey_RadioButtonList_JP.Add(MainData.main_window.Panel_PerKey.RadioButton_JP_RightShift);
            Class_PerKey.PerKey_RadioButtonList_JP.Add(MainData.main_window.Panel_PerKey.RadioButton_JP_LeftCtrl);
            Class_PerKey.PerKey_RadioButtonList_JP.Add(MainData.main_window.Panel_PerKey.RadioButton_JP_LeftGui);
            Class_PerKey.PerKey_RadioButtonList_JP.Add(MainData.main_window.Panel_PerKey.RadioButton_JP_LeftAlt);
            // JP4 is added between LeftAlt and Space, and JP5 and JP6 between Space and RightAlt,
            // giving LeftAlt 95, JP4 96, Space 97, JP5 98, JP6 99 and RightAlt 100.
            Class_PerKey.PerKey_RadioButtonList_JP.Add(MainData.main_window.Panel_PerKey.RadioButton_JP_JP4);
            Class_PerKey.PerKey_RadioButtonList_JP.Add(MainData.main_window.Panel_PerKey.RadioButton_JP_Space);
            Class_PerKey.PerKey_RadioButtonList_JP.Add(MainData.main_window.Panel_PerKey.RadioButton_JP_JP5);
            Class_PerKey.PerKey_RadioButtonList_JP.Add(MainData.main_window.Panel_PerKey.RadioButton_JP_JP6);
            Class_PerKey.PerKey_RadioButtonList_JP.Add(MainData.main_window.Panel_PerKey.RadioButton_JP_RightAlt);
            Class_PerKey.PerKey_RadioButtonList_JP.Add(MainData.main_window.Panel_PerKey.RadioButton_JP_RightCtrl);
            // Fn closes the list at index 102, so the highest index here is four above the 98 of
            // the US list.
            Class_PerKey.PerKey_RadioButtonList_JP.Add(MainData.main_window.Panel_PerKey.RadioButton_JP_Fn);
        }
        #endregion

        #region List_4_Zone
        /// <summary>
        /// Rebuilds the four-zone list from the four zone paths of the four-zone panel, so
        /// Path_Zone1 to Path_Zone4 end up at indices 0 to 3 and the list holds exactly four
        /// entries after the call.
        /// </summary>
        public static void List_4Zone()
        {
            // Clearing first means a second call replaces the four paths rather than leaving
            // eight, which would put Path_Zone1 at both index 0 and index 4.
            Class_4Zone.List_4Zone_Path.Clear();

            Class_4Zone.List_4Zone_Path.Add(MainData.main_window.Panel_4Zone.Path_Zone1);
            Class_4Zone.List_4Zone_Path.Add(MainData.main_window.Panel_4Zone.Path_Zone2);
            Class_4Zone.List_4Zone_Path.Add(MainData.main_window.Panel_4Zone.Path_Zone3);
            Class_4Zone.List_4Zone_Path.Add(MainData.main_window.Panel_4Zone.Path_Zone4);
        }
        #endregion

        #region List_GM51
        /// <summary>
        /// Rebuilds the GM51 zone list with three paths from the GM51 customize panel in the order
        /// path_L, path_dragon, path_R, giving them indices 0, 1 and 2.
        /// </summary>
        public static void List_GM51()
        {
            // Clearing first keeps the count at three on repeated calls instead of growing by
            // three each time.
            Class_GM51.List_Zone_Path.Clear();

            Class_GM51.List_Zone_Path.Add(MainData.main_window.Panel_GM51_Customize.path_L);
            Class_GM51.List_Zone_Path.Add(MainData.main_window.Panel_GM51_Customize.path_dragon);
            Class_GM51.List_Zone_Path.Add(MainData.main_window.Panel_GM51_Customize.path_R);
        }
        #endregion

        #region List_GM51W
        /// <summary>
        /// Does the same as List_GM51 but reads the GM51W customize panel and writes
        /// Class_GM51W.List_Zone_Path, so each of the two methods must be called for its own list
        /// to be filled.
        /// </summary>
        public static void List_GM51W()
        {
            Class_GM51W.List_Zone_Path.Clear();

            // The order path_L, path_dragon, path_R matches List_GM51, so a given index names the
            // same path field in both lists, for example index 1 is path_dragon in each.
            Class_GM51W.List_Zone_Path.Add(MainData.main_window.Panel_GM51W_Customize.path_L);
            Class_GM51W.List_Zone_Path.Add(MainData.main_window.Panel_GM51W_Customize.path_dragon);
            Class_GM51W.List_Zone_Path.Add(MainData.main_window.Panel_GM51W_Customize.path_R);
        }
        #endregion
    }
}
