/*
 * Fills two static lists on Class_GK50LP_TKL with radio buttons from the Panel_GK50LP_TKL panel of
 * MainData.main_window: one list for the EU set of controls and one for the JP set. Each method
 * first clears its own list and then appends one control per line, so the order of the Add calls
 * alone decides the index each control gets. Both sequences follow the same key order up to index
 * 85 and differ only in their tail. The EU list ends with two more controls, for 88 entries in
 * all, and the JP list with six, for 92. Neither method reads or changes the other's list, and
 * both need the main window and its panel to exist when called.
 */
namespace UC_Dynamic
{
    public static partial class Multimedia
    {
        #region List_GK50LP_TKL_EU
        /// <summary>
        /// Rebuilds the EU list. On return it holds 88 entries, indexes 0 to 87, in the order
        /// written below, and calling it again gives the same list rather than a doubled one.
        /// </summary>
        public static void List_GK50LP_TKL_EU()
        {
            // Clearing first keeps repeated calls from piling up: without it every call would
            // append another 88 entries, and indexes from 88 upward would point at repeats.
            // Because Clear runs before the panel is read, an exception from a missing main window
            // or panel on the next line leaves the list empty rather than holding its earlier
            // contents.
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_EU.Clear();
            // Escape takes index 0. The unlabelled block that starts here runs through the
            // function keys, so F1 lands at 1 and F12 at 12.
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_EU_Escape);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_EU_F1);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_EU_F2);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_EU_F3);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_EU_F4);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_EU_F5);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_EU_F6);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_EU_F7);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_EU_F8);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_EU_F9);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_EU_F10);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_EU_F11);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_EU_F12);
            // Print Screen, Scroll Lock and Pause/Break take indexes 13, 14 and 15, directly after
            // F12.
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_EU_PrintScreen);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_EU_ScrollLock);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_EU_PauseBreak);
            // The six editing keys take indexes 16 to 21 in the order Insert, Home, Page Up,
            // Delete, End, Page Down.
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_EU_Insert);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_EU_Home);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_EU_PageUp);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_EU_Delete);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_EU_End);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_EU_PageDown);
            // The arrow keys fill indexes 22 to 25 in the order up, left, down, right. They close
            // the 26-entry block that comes before the labelled rows.
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_EU_UpArrow);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_EU_LeftArrow);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_EU_DownArrow);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_EU_RightArrow);
            // Row [1]
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_EU_GraveAccentAndTilde);
            // Row [1] starts at index 26 with the grave/tilde key, so digit 1 is index 27 and each
            // following digit adds one.
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_EU_1);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_EU_2);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_EU_3);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_EU_4);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_EU_5);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_EU_6);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_EU_7);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_EU_8);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_EU_9);
            // Zero is added after nine, which gives it index 36: digit 1 at 27 plus eight steps
            // puts 9 at 35, and 0 follows at 36.
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_EU_0);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_EU_MinusAndUnderscore);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_EU_EqualsAndPlus);
            // Backspace closes Row [1] at index 39, so that row has 14 entries.
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_EU_Backspace);
            // Row [2]
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_EU_Tab);
            // Row [2] begins with Tab at index 40, so Q is 41, and P, nine letters further on, is
            // 50.
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_EU_Q);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_EU_W);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_EU_E);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_EU_R);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_EU_T);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_EU_Y);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_EU_U);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_EU_I);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_EU_O);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_EU_P);
            // The two bracket keys at 51 and 52 end Row [2] with 13 entries. No other key is added
            // to this row before Caps Lock starts the next one.
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_EU_BracketLeft);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_EU_BracketRight);
            // Row [3]
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_EU_CapsLock);
            // Caps Lock took index 53, so the letters A through L run from 54 to 62.
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_EU_A);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_EU_S);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_EU_D);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_EU_F);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_EU_G);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_EU_H);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_EU_J);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_EU_K);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_EU_L);
            // Semicolon/colon at 63 and apostrophe/quote at 64 come before Enter at 65, which
            // gives Row [3] the same 13 entries as Row [2].
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_EU_SemicolonAndColon);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_EU_ApostropheAndDoubleQuote);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_EU_Enter);
            // Row [4]
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_EU_LeftShift);
            // Left Shift took index 66, so the letters Z through M span 67 to 73.
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_EU_Z);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_EU_X);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_EU_C);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_EU_V);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_EU_B);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_EU_N);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_EU_M);
            // The three punctuation keys fill 74 to 76, ahead of Right Shift at 77, which ends Row
            // [4] with 12 entries.
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_EU_CommaAndLessThan);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_EU_PeriodAndBiggerThan);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_EU_SlashAndQuestionMark);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_EU_RightShift);
            // Row [5]
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_EU_LeftCtrl);
            // Left Ctrl sits at 78 just above, so the left Gui and Alt keys follow at 79 and 80,
            // and Space at 81.
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_EU_LeftGui);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_EU_LeftAlt);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_EU_Space);
            // The right-hand modifiers come in the reverse order of the left ones, Alt, Gui, Ctrl,
            // at 82, 83 and 84.
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_EU_RightAlt);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_EU_RightGui);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_EU_RightCtrl);
            // The dragon control sits at index 85 in both lists. It is the last position where the
            // EU and JP sequences name the same key.
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_EU_dragon);
            // Code45 and Code42 are the only EU entries with no JP counterpart. They are appended
            // after the dragon control at 86 and 87 instead of being placed among the rows above,
            // so they shift no earlier index.
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_EU_Code45);
            // Code42 is the last Add, making 88 entries: 26 before Row [1], then 14, 13, 13, 12
            // and 10 for the labelled rows.
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_EU_Code42);
        }
        #endregion
        #region List_GK50LP_TKL_JP
        /// <summary>
        /// Rebuilds the JP list in the same way as the EU one. It reads only the JP_-prefixed
        /// controls, leaves the EU list untouched, and ends with 92 entries, indexes 0 to 91.
        /// </summary>
        public static void List_GK50LP_TKL_JP()
        {
            // As in the EU method, clearing here keeps a repeated call from stacking a second copy
            // of all 92 entries after the first.
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_JP.Clear();
            // The JP sequence repeats the EU order key for key, so any index from 0 to 85 names
            // the same key in both lists. For example, F12 is 12 and Enter is 65 in each.
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_JP_Escape);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_JP_F1);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_JP_F2);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_JP_F3);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_JP_F4);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_JP_F5);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_JP_F6);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_JP_F7);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_JP_F8);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_JP_F9);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_JP_F10);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_JP_F11);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_JP_F12);
            // Print Screen, Scroll Lock and Pause/Break again take 13 to 15, right after F12.
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_JP_PrintScreen);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_JP_ScrollLock);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_JP_PauseBreak);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_JP_Insert);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_JP_Home);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_JP_PageUp);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_JP_Delete);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_JP_End);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_JP_PageDown);
            // The arrows again take 22 to 25, so the block before Row [1] is 26 entries long here
            // too.
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_JP_UpArrow);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_JP_LeftArrow);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_JP_DownArrow);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_JP_RightArrow);
            // Row [1]
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_JP_GraveAccentAndTilde);
            // Digit 1 is index 27 and 0 is index 36, as in the EU list, because zero again follows
            // nine.
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_JP_1);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_JP_2);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_JP_3);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_JP_4);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_JP_5);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_JP_6);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_JP_7);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_JP_8);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_JP_9);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_JP_0);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_JP_MinusAndUnderscore);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_JP_EqualsAndPlus);
            // The JP row names run parallel to the EU ones, including grave/tilde, minus and
            // equals, so Backspace again lands at 39 and closes a 14-entry row.
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_JP_Backspace);
            // Row [2]
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_JP_Tab);
            // Tab at 40 and Q at 41 line up with the EU list, and the row again stops after the
            // two brackets at 52.
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_JP_Q);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_JP_W);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_JP_E);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_JP_R);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_JP_T);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_JP_Y);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_JP_U);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_JP_I);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_JP_O);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_JP_P);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_JP_BracketLeft);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_JP_BracketRight);
            // Row [3]
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_JP_CapsLock);
            // Caps Lock at 53 starts Row [3] here as well, so A is 54, and the row runs on to
            // Enter at 65.
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_JP_A);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_JP_S);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_JP_D);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_JP_F);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_JP_G);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_JP_H);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_JP_J);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_JP_K);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_JP_L);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_JP_SemicolonAndColon);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_JP_ApostropheAndDoubleQuote);
            // Enter at 65 closes Row [3] with 13 entries, matching the EU count.
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_JP_Enter);
            // Row [4]
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_JP_LeftShift);
            // Left Shift is 66 and Right Shift 77 in this list too, so Row [4] keeps its 12
            // entries and Z starts the letters at 67.
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_JP_Z);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_JP_X);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_JP_C);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_JP_V);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_JP_B);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_JP_N);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_JP_M);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_JP_CommaAndLessThan);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_JP_PeriodAndBiggerThan);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_JP_SlashAndQuestionMark);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_JP_RightShift);
            // Row [5]
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_JP_LeftCtrl);
            // Row [5] keeps the EU order of modifiers and Space, covering 78 to 84 with Left Ctrl
            // just above at 78.
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_JP_LeftGui);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_JP_LeftAlt);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_JP_Space);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_JP_RightAlt);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_JP_RightGui);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_JP_RightCtrl);
            // The dragon control at 85 is the last entry that shares its position with the EU
            // list.
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_JP_dragon);
            // From here the JP list diverges: six controls named JP1 to JP6 take indexes 86 to 91,
            // where the EU list has only Code45 and Code42 at 86 and 87. Any index above 87
            // therefore exists only in this list.
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_JP_JP1);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_JP_JP2);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_JP_JP3);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_JP_JP4);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_JP_JP5);
            // JP6 is the final Add, giving 92 entries: the 86 shared positions at indexes 0 to 85
            // plus these six.
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_JP_JP6);
        }
        #endregion
    }
}
