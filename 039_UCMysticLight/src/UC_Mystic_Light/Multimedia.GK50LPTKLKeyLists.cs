/*
 * Fills two ordered lists on Class_GK50LP_TKL, one for the EU layout and one for the JP layout,
 * with per-key controls read from MainData.main_window.Panel_GK50LP_TKL. Each method first empties
 * its list and then appends controls one at a time, so a control's position in a list is set only
 * by the order of the Add calls below. Both lists start with the same 86 keys in the same order,
 * Escape through dragon at indices 0 to 85, and differ only after that: the EU list adds two more
 * controls and the JP list adds six. Each method reads the main window and its panel on every Add,
 * so both must exist before either method runs, or the first Add throws. The two methods write to
 * separate lists and only read the shared panel, so they can run in either order.
 */
using System.Windows;
using System.Windows.Controls;

namespace UC_Mystic_Light
{
    public static partial class Multimedia
    {
        /// <summary>
        /// Rebuilds GK50_TKL_RadioButtonList_EU so that it holds 88 entries, at indices 0 to 87.
        /// Because Clear runs before any Add, calling this a second time replaces the contents
        /// instead of appending a second copy of every control. Each entry is whatever the panel
        /// exposes at the moment of the call, so the list goes on holding those controls until this
        /// method runs again.
        /// </summary>
        public static void List_GK50LP_TKL_EU()
        {
            //GK50LP_TKL_EU
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_EU.Clear();
            // Escape is index 0. F1 to F12 follow at 1 to 12, so Fn is at index n.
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
            // PrintScreen, ScrollLock and PauseBreak take indices 13, 14 and 15. They come after
            // F12 and before the editing keys.
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_EU_PrintScreen);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_EU_ScrollLock);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_EU_PauseBreak);
            // The six editing keys come before the main typing block: Insert 16, Home 17, PageUp
            // 18, Delete 19, End 20, PageDown 21. Because of this, the number row starts later
            // than a plain left-to-right reading of the keyboard would suggest.
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_EU_Insert);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_EU_Home);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_EU_PageUp);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_EU_Delete);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_EU_End);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_EU_PageDown);
            // The arrows take 22 to 25 in the order Up, Left, Down, Right, not in clockwise or
            // left-to-right order. Swapping any two of these lines swaps which control answers to
            // those indices.
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_EU_UpArrow);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_EU_LeftArrow);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_EU_DownArrow);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_EU_RightArrow);
            // GraveAccentAndTilde is 26. The digits follow at 27 to 36 in keyboard order, so 1 is
            // at 27, 9 is at 35, and 0 comes last at 36 rather than first.
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_EU_GraveAccentAndTilde);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_EU_1);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_EU_2);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_EU_3);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_EU_4);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_EU_5);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_EU_6);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_EU_7);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_EU_8);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_EU_9);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_EU_0);
            // MinusAndUnderscore 37, EqualsAndPlus 38 and Backspace 39 end the number row.
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_EU_MinusAndUnderscore);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_EU_EqualsAndPlus);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_EU_Backspace);
            // Tab is 40. Q to P follow at 41 to 50, and BracketLeft and BracketRight take 51 and
            // 52.
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_EU_Tab);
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
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_EU_BracketLeft);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_EU_BracketRight);
            // CapsLock is 53. A to L take 54 to 62, then SemicolonAndColon 63,
            // ApostropheAndDoubleQuote 64 and Enter 65.
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_EU_CapsLock);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_EU_A);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_EU_S);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_EU_D);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_EU_F);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_EU_G);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_EU_H);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_EU_J);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_EU_K);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_EU_L);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_EU_SemicolonAndColon);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_EU_ApostropheAndDoubleQuote);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_EU_Enter);
            // LeftShift is 66. Z to M take 67 to 73, then CommaAndLessThan 74, PeriodAndBiggerThan
            // 75, SlashAndQuestionMark 76 and RightShift 77.
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_EU_LeftShift);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_EU_Z);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_EU_X);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_EU_C);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_EU_V);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_EU_B);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_EU_N);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_EU_M);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_EU_CommaAndLessThan);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_EU_PeriodAndBiggerThan);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_EU_SlashAndQuestionMark);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_EU_RightShift);
            // The bottom row runs from 78 to 84. LeftCtrl, LeftGui and LeftAlt take 78, 79 and 80,
            // Space is 81, and the right-hand modifiers follow in mirrored order: RightAlt 82,
            // RightGui 83, RightCtrl 84.
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_EU_LeftCtrl);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_EU_LeftGui);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_EU_LeftAlt);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_EU_Space);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_EU_RightAlt);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_EU_RightGui);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_EU_RightCtrl);
            // dragon is index 85 and is the last entry shared with the JP list. Every index from 0
            // to 85 names the same key in both lists, so adding, removing or moving a line above
            // this one in only one method breaks that match.
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_EU_dragon);
            // Code45 and Code42 take 86 and 87 and appear only in the EU list. At these indices
            // the JP list holds JP1 and JP2, so the same index above 85 refers to different keys
            // in the two lists.
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_EU_Code45);
            // Code42 is the last Add, so the list's Count is 88 when the method returns.
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_EU_Code42);
        }

        /// <summary>
        /// Rebuilds GK50_TKL_RadioButtonList_JP the same way: clear it, then append in a fixed
        /// order. The result has 92 entries, at indices 0 to 91. It reads the same
        /// Panel_GK50LP_TKL, using the JP_ controls instead of the EU_ ones.
        /// </summary>
        public static void List_GK50LP_TKL_JP()
        {
            //GK50LP_TKL_JP
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_JP.Clear();
            // From here through dragon, each line mirrors the EU method at the same index. For
            // example, Escape is 0, F12 is 12, Space is 81 and dragon is 85. Any change to this
            // shared part has to be made in both methods to keep the two lists aligned.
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
            // PrintScreen 13, ScrollLock 14 and PauseBreak 15, as in the EU list.
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_JP_PrintScreen);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_JP_ScrollLock);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_JP_PauseBreak);
            // Insert to PageDown take 16 to 21 in the same order as in the EU list: Insert, Home,
            // PageUp, Delete, End, PageDown.
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_JP_Insert);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_JP_Home);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_JP_PageUp);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_JP_Delete);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_JP_End);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_JP_PageDown);
            // The arrows take 22 to 25 in the order Up, Left, Down, Right, matching the EU list.
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_JP_UpArrow);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_JP_LeftArrow);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_JP_DownArrow);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_JP_RightArrow);
            // GraveAccentAndTilde is 26, and the digits take 27 to 36 with 0 last, as in the EU
            // list.
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_JP_GraveAccentAndTilde);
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
            // MinusAndUnderscore 37, EqualsAndPlus 38 and Backspace 39.
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_JP_MinusAndUnderscore);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_JP_EqualsAndPlus);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_JP_Backspace);
            // Tab 40, Q to P 41 to 50, and the two brackets 51 and 52.
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_JP_Tab);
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
            // CapsLock 53, A to L 54 to 62, then SemicolonAndColon 63, ApostropheAndDoubleQuote 64
            // and Enter 65.
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_JP_CapsLock);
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
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_JP_Enter);
            // LeftShift 66, Z to M 67 to 73, the three punctuation keys 74 to 76, and RightShift
            // 77.
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_JP_LeftShift);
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
            // The bottom row again runs from 78 to 84, from LeftCtrl through Space at 81 to
            // RightCtrl at 84, with the right-hand modifiers mirrored as in the EU list.
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_JP_LeftCtrl);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_JP_LeftGui);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_JP_LeftAlt);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_JP_Space);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_JP_RightAlt);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_JP_RightGui);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_JP_RightCtrl);
            // dragon is 85 and is the last index the two lists have in common.
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_JP_dragon);
            // JP1 to JP6 take 86 to 91 and exist only in this list. Because of them the JP list is
            // four entries longer than the EU list, so a loop bounded by one list's Count does not
            // fit the other, and indices 88 to 91 exist only here.
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_JP_JP1);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_JP_JP2);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_JP_JP3);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_JP_JP4);
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_JP_JP5);
            // JP6 is the last Add, at index 91, so the list's Count is 92 when the method returns.
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP_TKL.RadioButton_JP_JP6);
        }

    }
}
