/*
 * Builds the Japanese-layout key list for the STRIKE600 panel and turns the active layout's key
 * table into one comma-separated string. List_STRIKE600_JP rebuilds
 * Class_STRIKE600.STRIKE600_RadioButtonList_JP from radio buttons on the main window's panel, in a
 * fixed order, so a button's list index is its place in that sequence. STRIKE600_SetCust reads
 * Class_STRIKE600.Language and picks one of three tables: US (also used for KR), EU or JP. It
 * writes columns 1 to 4 of each row and drops the trailing comma. Both methods only read and write
 * static state on Class_STRIKE600 and MainData, and neither calls the other.
 */
using System.Windows.Controls;

namespace UC_Mystic_Light
{
    public static partial class Multimedia
    {
        //JP
        /// <summary>
        /// Set List -> STRIKE600_RadioButtonList_JP
        /// </summary>
        public static void List_STRIKE600_JP()
        {
            // Clearing first makes the method safe to call again: without it a second call would
            // add all 112 buttons a second time and shift no indices but double the length, so any
            // lookup expecting exactly 112 entries would break.
            Class_STRIKE600.STRIKE600_RadioButtonList_JP.Clear();
            // Escape lands at index 0 and each following Add takes the next index. Inserting,
            // removing or reordering a line here changes the index of every button after it.
            // MainData.main_window and its Panel_STRIKE600 must already exist when this runs,
            // since every line dereferences them.
            Class_STRIKE600.STRIKE600_RadioButtonList_JP.Add(MainData.main_window.Panel_STRIKE600.RadioButton_JP_Escape);
            Class_STRIKE600.STRIKE600_RadioButtonList_JP.Add(MainData.main_window.Panel_STRIKE600.RadioButton_JP_F1);
            Class_STRIKE600.STRIKE600_RadioButtonList_JP.Add(MainData.main_window.Panel_STRIKE600.RadioButton_JP_F2);
            Class_STRIKE600.STRIKE600_RadioButtonList_JP.Add(MainData.main_window.Panel_STRIKE600.RadioButton_JP_F3);
            Class_STRIKE600.STRIKE600_RadioButtonList_JP.Add(MainData.main_window.Panel_STRIKE600.RadioButton_JP_F4);
            Class_STRIKE600.STRIKE600_RadioButtonList_JP.Add(MainData.main_window.Panel_STRIKE600.RadioButton_JP_F5);
            Class_STRIKE600.STRIKE600_RadioButtonList_JP.Add(MainData.main_window.Panel_STRIKE600.RadioButton_JP_F6);
            Class_STRIKE600.STRIKE600_RadioButtonList_JP.Add(MainData.main_window.Panel_STRIKE600.RadioButton_JP_F7);
            Class_STRIKE600.STRIKE600_RadioButtonList_JP.Add(MainData.main_window.Panel_STRIKE600.RadioButton_JP_F8);
            Class_STRIKE600.STRIKE600_RadioButtonList_JP.Add(MainData.main_window.Panel_STRIKE600.RadioButton_JP_F9);
            Class_STRIKE600.STRIKE600_RadioButtonList_JP.Add(MainData.main_window.Panel_STRIKE600.RadioButton_JP_F10);
            Class_STRIKE600.STRIKE600_RadioButtonList_JP.Add(MainData.main_window.Panel_STRIKE600.RadioButton_JP_F11);
            Class_STRIKE600.STRIKE600_RadioButtonList_JP.Add(MainData.main_window.Panel_STRIKE600.RadioButton_JP_F12);
            // The F-key row fills indices 1 to 12 (F1 to F12), so PrintScreen is index 13,
            // ScrollLock 14 and PauseBreak 15.
            Class_STRIKE600.STRIKE600_RadioButtonList_JP.Add(MainData.main_window.Panel_STRIKE600.RadioButton_JP_PrintScreen);
            Class_STRIKE600.STRIKE600_RadioButtonList_JP.Add(MainData.main_window.Panel_STRIKE600.RadioButton_JP_ScrollLock);
            Class_STRIKE600.STRIKE600_RadioButtonList_JP.Add(MainData.main_window.Panel_STRIKE600.RadioButton_JP_PauseBreak);
            // The navigation cluster and arrows follow as indices 16 to 25, Insert through
            // RightArrow.
            Class_STRIKE600.STRIKE600_RadioButtonList_JP.Add(MainData.main_window.Panel_STRIKE600.RadioButton_JP_Insert);
            Class_STRIKE600.STRIKE600_RadioButtonList_JP.Add(MainData.main_window.Panel_STRIKE600.RadioButton_JP_Home);
            Class_STRIKE600.STRIKE600_RadioButtonList_JP.Add(MainData.main_window.Panel_STRIKE600.RadioButton_JP_PageUp);
            Class_STRIKE600.STRIKE600_RadioButtonList_JP.Add(MainData.main_window.Panel_STRIKE600.RadioButton_JP_Delete);
            Class_STRIKE600.STRIKE600_RadioButtonList_JP.Add(MainData.main_window.Panel_STRIKE600.RadioButton_JP_End);
            Class_STRIKE600.STRIKE600_RadioButtonList_JP.Add(MainData.main_window.Panel_STRIKE600.RadioButton_JP_PageDown);
            Class_STRIKE600.STRIKE600_RadioButtonList_JP.Add(MainData.main_window.Panel_STRIKE600.RadioButton_JP_UpArrow);
            Class_STRIKE600.STRIKE600_RadioButtonList_JP.Add(MainData.main_window.Panel_STRIKE600.RadioButton_JP_LeftArrow);
            Class_STRIKE600.STRIKE600_RadioButtonList_JP.Add(MainData.main_window.Panel_STRIKE600.RadioButton_JP_DownArrow);
            Class_STRIKE600.STRIKE600_RadioButtonList_JP.Add(MainData.main_window.Panel_STRIKE600.RadioButton_JP_RightArrow);
            // The keypad block runs from NumLock at index 26 to KeypadEnter at index 42. It lists
            // the rows top to bottom, with KeypadPlus placed after 9 and before 4, and KeypadComma
            // placed before KeypadEnter.
            Class_STRIKE600.STRIKE600_RadioButtonList_JP.Add(MainData.main_window.Panel_STRIKE600.RadioButton_JP_NumLock);
            Class_STRIKE600.STRIKE600_RadioButtonList_JP.Add(MainData.main_window.Panel_STRIKE600.RadioButton_JP_KeypadSlash);
            Class_STRIKE600.STRIKE600_RadioButtonList_JP.Add(MainData.main_window.Panel_STRIKE600.RadioButton_JP_KeypadAsterisk);
            Class_STRIKE600.STRIKE600_RadioButtonList_JP.Add(MainData.main_window.Panel_STRIKE600.RadioButton_JP_KeypadMinus);
            Class_STRIKE600.STRIKE600_RadioButtonList_JP.Add(MainData.main_window.Panel_STRIKE600.RadioButton_JP_Keypad7);
            Class_STRIKE600.STRIKE600_RadioButtonList_JP.Add(MainData.main_window.Panel_STRIKE600.RadioButton_JP_Keypad8);
            Class_STRIKE600.STRIKE600_RadioButtonList_JP.Add(MainData.main_window.Panel_STRIKE600.RadioButton_JP_Keypad9);
            Class_STRIKE600.STRIKE600_RadioButtonList_JP.Add(MainData.main_window.Panel_STRIKE600.RadioButton_JP_KeypadPlus);
            Class_STRIKE600.STRIKE600_RadioButtonList_JP.Add(MainData.main_window.Panel_STRIKE600.RadioButton_JP_Keypad4);
            Class_STRIKE600.STRIKE600_RadioButtonList_JP.Add(MainData.main_window.Panel_STRIKE600.RadioButton_JP_Keypad5);
            Class_STRIKE600.STRIKE600_RadioButtonList_JP.Add(MainData.main_window.Panel_STRIKE600.RadioButton_JP_Keypad6);
            Class_STRIKE600.STRIKE600_RadioButtonList_JP.Add(MainData.main_window.Panel_STRIKE600.RadioButton_JP_Keypad1);
            Class_STRIKE600.STRIKE600_RadioButtonList_JP.Add(MainData.main_window.Panel_STRIKE600.RadioButton_JP_Keypad2);
            Class_STRIKE600.STRIKE600_RadioButtonList_JP.Add(MainData.main_window.Panel_STRIKE600.RadioButton_JP_Keypad3);
            Class_STRIKE600.STRIKE600_RadioButtonList_JP.Add(MainData.main_window.Panel_STRIKE600.RadioButton_JP_Keypad0);
            Class_STRIKE600.STRIKE600_RadioButtonList_JP.Add(MainData.main_window.Panel_STRIKE600.RadioButton_JP_KeypadComma);
            Class_STRIKE600.STRIKE600_RadioButtonList_JP.Add(MainData.main_window.Panel_STRIKE600.RadioButton_JP_KeypadEnter);
            // The main alphanumeric area starts here at index 43 and then goes row by row: number
            // row, Tab row, CapsLock row and Shift row.
            Class_STRIKE600.STRIKE600_RadioButtonList_JP.Add(MainData.main_window.Panel_STRIKE600.RadioButton_JP_GraveAccentAndTilde);
            Class_STRIKE600.STRIKE600_RadioButtonList_JP.Add(MainData.main_window.Panel_STRIKE600.RadioButton_JP_1);
            Class_STRIKE600.STRIKE600_RadioButtonList_JP.Add(MainData.main_window.Panel_STRIKE600.RadioButton_JP_2);
            Class_STRIKE600.STRIKE600_RadioButtonList_JP.Add(MainData.main_window.Panel_STRIKE600.RadioButton_JP_3);
            Class_STRIKE600.STRIKE600_RadioButtonList_JP.Add(MainData.main_window.Panel_STRIKE600.RadioButton_JP_4);
            Class_STRIKE600.STRIKE600_RadioButtonList_JP.Add(MainData.main_window.Panel_STRIKE600.RadioButton_JP_5);
            Class_STRIKE600.STRIKE600_RadioButtonList_JP.Add(MainData.main_window.Panel_STRIKE600.RadioButton_JP_6);
            Class_STRIKE600.STRIKE600_RadioButtonList_JP.Add(MainData.main_window.Panel_STRIKE600.RadioButton_JP_7);
            Class_STRIKE600.STRIKE600_RadioButtonList_JP.Add(MainData.main_window.Panel_STRIKE600.RadioButton_JP_8);
            Class_STRIKE600.STRIKE600_RadioButtonList_JP.Add(MainData.main_window.Panel_STRIKE600.RadioButton_JP_9);
            Class_STRIKE600.STRIKE600_RadioButtonList_JP.Add(MainData.main_window.Panel_STRIKE600.RadioButton_JP_0);
            Class_STRIKE600.STRIKE600_RadioButtonList_JP.Add(MainData.main_window.Panel_STRIKE600.RadioButton_JP_MinusAndUnderscore);
            Class_STRIKE600.STRIKE600_RadioButtonList_JP.Add(MainData.main_window.Panel_STRIKE600.RadioButton_JP_EqualsAndPlus);
            Class_STRIKE600.STRIKE600_RadioButtonList_JP.Add(MainData.main_window.Panel_STRIKE600.RadioButton_JP_Backspace);
            // Backspace ends the number row at index 56, so Tab begins the next row at index 57.
            Class_STRIKE600.STRIKE600_RadioButtonList_JP.Add(MainData.main_window.Panel_STRIKE600.RadioButton_JP_Tab);
            Class_STRIKE600.STRIKE600_RadioButtonList_JP.Add(MainData.main_window.Panel_STRIKE600.RadioButton_JP_Q);
            Class_STRIKE600.STRIKE600_RadioButtonList_JP.Add(MainData.main_window.Panel_STRIKE600.RadioButton_JP_W);
            Class_STRIKE600.STRIKE600_RadioButtonList_JP.Add(MainData.main_window.Panel_STRIKE600.RadioButton_JP_E);
            Class_STRIKE600.STRIKE600_RadioButtonList_JP.Add(MainData.main_window.Panel_STRIKE600.RadioButton_JP_R);
            Class_STRIKE600.STRIKE600_RadioButtonList_JP.Add(MainData.main_window.Panel_STRIKE600.RadioButton_JP_T);
            Class_STRIKE600.STRIKE600_RadioButtonList_JP.Add(MainData.main_window.Panel_STRIKE600.RadioButton_JP_Y);
            Class_STRIKE600.STRIKE600_RadioButtonList_JP.Add(MainData.main_window.Panel_STRIKE600.RadioButton_JP_U);
            Class_STRIKE600.STRIKE600_RadioButtonList_JP.Add(MainData.main_window.Panel_STRIKE600.RadioButton_JP_I);
            Class_STRIKE600.STRIKE600_RadioButtonList_JP.Add(MainData.main_window.Panel_STRIKE600.RadioButton_JP_O);
            Class_STRIKE600.STRIKE600_RadioButtonList_JP.Add(MainData.main_window.Panel_STRIKE600.RadioButton_JP_P);
            Class_STRIKE600.STRIKE600_RadioButtonList_JP.Add(MainData.main_window.Panel_STRIKE600.RadioButton_JP_BracketLeft);
            Class_STRIKE600.STRIKE600_RadioButtonList_JP.Add(MainData.main_window.Panel_STRIKE600.RadioButton_JP_BracketRight);
            // CapsLock is index 70, and the row it starts ends with Enter at index 82.
            Class_STRIKE600.STRIKE600_RadioButtonList_JP.Add(MainData.main_window.Panel_STRIKE600.RadioButton_JP_CapsLock);
            Class_STRIKE600.STRIKE600_RadioButtonList_JP.Add(MainData.main_window.Panel_STRIKE600.RadioButton_JP_A);
            Class_STRIKE600.STRIKE600_RadioButtonList_JP.Add(MainData.main_window.Panel_STRIKE600.RadioButton_JP_S);
            Class_STRIKE600.STRIKE600_RadioButtonList_JP.Add(MainData.main_window.Panel_STRIKE600.RadioButton_JP_D);
            Class_STRIKE600.STRIKE600_RadioButtonList_JP.Add(MainData.main_window.Panel_STRIKE600.RadioButton_JP_F);
            Class_STRIKE600.STRIKE600_RadioButtonList_JP.Add(MainData.main_window.Panel_STRIKE600.RadioButton_JP_G);
            Class_STRIKE600.STRIKE600_RadioButtonList_JP.Add(MainData.main_window.Panel_STRIKE600.RadioButton_JP_H);
            Class_STRIKE600.STRIKE600_RadioButtonList_JP.Add(MainData.main_window.Panel_STRIKE600.RadioButton_JP_J);
            Class_STRIKE600.STRIKE600_RadioButtonList_JP.Add(MainData.main_window.Panel_STRIKE600.RadioButton_JP_K);
            Class_STRIKE600.STRIKE600_RadioButtonList_JP.Add(MainData.main_window.Panel_STRIKE600.RadioButton_JP_L);
            Class_STRIKE600.STRIKE600_RadioButtonList_JP.Add(MainData.main_window.Panel_STRIKE600.RadioButton_JP_SemicolonAndColon);
            Class_STRIKE600.STRIKE600_RadioButtonList_JP.Add(MainData.main_window.Panel_STRIKE600.RadioButton_JP_ApostropheAndDoubleQuote);
            Class_STRIKE600.STRIKE600_RadioButtonList_JP.Add(MainData.main_window.Panel_STRIKE600.RadioButton_JP_Enter);
            // The Shift row covers indices 83 to 94, from LeftShift to RightShift.
            Class_STRIKE600.STRIKE600_RadioButtonList_JP.Add(MainData.main_window.Panel_STRIKE600.RadioButton_JP_LeftShift);
            Class_STRIKE600.STRIKE600_RadioButtonList_JP.Add(MainData.main_window.Panel_STRIKE600.RadioButton_JP_Z);
            Class_STRIKE600.STRIKE600_RadioButtonList_JP.Add(MainData.main_window.Panel_STRIKE600.RadioButton_JP_X);
            Class_STRIKE600.STRIKE600_RadioButtonList_JP.Add(MainData.main_window.Panel_STRIKE600.RadioButton_JP_C);
            Class_STRIKE600.STRIKE600_RadioButtonList_JP.Add(MainData.main_window.Panel_STRIKE600.RadioButton_JP_V);
            Class_STRIKE600.STRIKE600_RadioButtonList_JP.Add(MainData.main_window.Panel_STRIKE600.RadioButton_JP_B);
            Class_STRIKE600.STRIKE600_RadioButtonList_JP.Add(MainData.main_window.Panel_STRIKE600.RadioButton_JP_N);
            Class_STRIKE600.STRIKE600_RadioButtonList_JP.Add(MainData.main_window.Panel_STRIKE600.RadioButton_JP_M);
            Class_STRIKE600.STRIKE600_RadioButtonList_JP.Add(MainData.main_window.Panel_STRIKE600.RadioButton_JP_CommaAndLessThan);
            Class_STRIKE600.STRIKE600_RadioButtonList_JP.Add(MainData.main_window.Panel_STRIKE600.RadioButton_JP_PeriodAndBiggerThan);
            Class_STRIKE600.STRIKE600_RadioButtonList_JP.Add(MainData.main_window.Panel_STRIKE600.RadioButton_JP_SlashAndQuestionMark);
            Class_STRIKE600.STRIKE600_RadioButtonList_JP.Add(MainData.main_window.Panel_STRIKE600.RadioButton_JP_RightShift);
            // The bottom row takes indices 95 to 101, from LeftCtrl through RightCtrl, with Space
            // at index 98.
            Class_STRIKE600.STRIKE600_RadioButtonList_JP.Add(MainData.main_window.Panel_STRIKE600.RadioButton_JP_LeftCtrl);
            Class_STRIKE600.STRIKE600_RadioButtonList_JP.Add(MainData.main_window.Panel_STRIKE600.RadioButton_JP_LeftGui);
            Class_STRIKE600.STRIKE600_RadioButtonList_JP.Add(MainData.main_window.Panel_STRIKE600.RadioButton_JP_LeftAlt);
            Class_STRIKE600.STRIKE600_RadioButtonList_JP.Add(MainData.main_window.Panel_STRIKE600.RadioButton_JP_Space);
            Class_STRIKE600.STRIKE600_RadioButtonList_JP.Add(MainData.main_window.Panel_STRIKE600.RadioButton_JP_RightGui);
            Class_STRIKE600.STRIKE600_RadioButtonList_JP.Add(MainData.main_window.Panel_STRIKE600.RadioButton_JP_RightCtrl);
            // The buttons named dragon and JP1 to JP6 come after the standard bottom row, at
            // indices 101 to 107 counting from dragon. Their names stand as they are.
            Class_STRIKE600.STRIKE600_RadioButtonList_JP.Add(MainData.main_window.Panel_STRIKE600.RadioButton_JP_dragon);
            Class_STRIKE600.STRIKE600_RadioButtonList_JP.Add(MainData.main_window.Panel_STRIKE600.RadioButton_JP_JP1);
            Class_STRIKE600.STRIKE600_RadioButtonList_JP.Add(MainData.main_window.Panel_STRIKE600.RadioButton_JP_JP2);
            Class_STRIKE600.STRIKE600_RadioButtonList_JP.Add(MainData.main_window.Panel_STRIKE600.RadioButton_JP_JP3);
            Class_STRIKE600.STRIKE600_RadioButtonList_JP.Add(MainData.main_window.Panel_STRIKE600.RadioButton_JP_JP4);
            Class_STRIKE600.STRIKE600_RadioButtonList_JP.Add(MainData.main_window.Panel_STRIKE600.RadioButton_JP_JP5);
            Class_STRIKE600.STRIKE600_RadioButtonList_JP.Add(MainData.main_window.Panel_STRIKE600.RadioButton_JP_JP6);
            Class_STRIKE600.STRIKE600_RadioButtonList_JP.Add(MainData.main_window.Panel_STRIKE600.RadioButton_JP_back);
            // The last four buttons (back, play_pause, next, mute) take indices 108 to 111, giving
            // a total of 112 entries. That matches the 112-row loop for the JP table in
            // STRIKE600_SetCust.
            Class_STRIKE600.STRIKE600_RadioButtonList_JP.Add(MainData.main_window.Panel_STRIKE600.RadioButton_JP_play_pause);
            Class_STRIKE600.STRIKE600_RadioButtonList_JP.Add(MainData.main_window.Panel_STRIKE600.RadioButton_JP_next);
            Class_STRIKE600.STRIKE600_RadioButtonList_JP.Add(MainData.main_window.Panel_STRIKE600.RadioButton_JP_mute);
        }

        //File > CUST
        /// <summary>
        /// Set STRIKE600 [CUST] Parameter.<br />
        /// Set the value after processing the set according to the language distributed.<br />
        /// </summary>
        public static string STRIKE600_SetCust()
        {
            // Starting from an empty string means that if no branch below matches Language, the
            // method returns an empty string.
            string _STRIKE600_data = "";

            // US and KR share one branch and one table, STRIKE600_US. Any other language value
            // that is not EU or JP falls through every branch.
            if (Class_STRIKE600.Language == Class_STRIKE600.EnumLanguage.US || Class_STRIKE600.Language == Class_STRIKE600.EnumLanguage.KR)
            {
                // Each US row contributes four values, so the result for US or KR holds 108 × 4 =
                // 432 values separated by 431 commas once the final comma is trimmed.
                for (uint _Sloop = 0; _Sloop < 108; _Sloop++)
                {
                    // Column 0 of each row is skipped; only columns 1 to 4 are written, each
                    // followed by a comma. For example, a row holding 7, 0, 255, 3 in those
                    // columns adds "7,0,255,3," to the string.
                    _STRIKE600_data += Class_STRIKE600.STRIKE600_US[_Sloop, 1].ToString() + ",";
                    _STRIKE600_data += Class_STRIKE600.STRIKE600_US[_Sloop, 2].ToString() + ",";
                    _STRIKE600_data += Class_STRIKE600.STRIKE600_US[_Sloop, 3].ToString() + ",";
                    _STRIKE600_data += Class_STRIKE600.STRIKE600_US[_Sloop, 4].ToString() + ",";
                }
            }
            else if (Class_STRIKE600.Language == Class_STRIKE600.EnumLanguage.EU)
            {
                // The EU table is read for 109 rows, giving 436 values. The loop bound must not
                // exceed the table's first dimension, or indexing throws IndexOutOfRangeException.
                for (uint _Sloop = 0; _Sloop < 109; _Sloop++)
                {
                    // The four columns are written in the same 1, 2, 3, 4 order as in the US
                    // branch, so every layout yields the same per-row shape.
                    _STRIKE600_data += Class_STRIKE600.STRIKE600_EU[_Sloop, 1].ToString() + ",";
                    _STRIKE600_data += Class_STRIKE600.STRIKE600_EU[_Sloop, 2].ToString() + ",";
                    _STRIKE600_data += Class_STRIKE600.STRIKE600_EU[_Sloop, 3].ToString() + ",";
                    _STRIKE600_data += Class_STRIKE600.STRIKE600_EU[_Sloop, 4].ToString() + ",";
                }
            }
            else if (Class_STRIKE600.Language == Class_STRIKE600.EnumLanguage.JP)
            {
                // The JP table is read for 112 rows, giving 448 values. That row count equals the
                // number of buttons List_STRIKE600_JP adds.
                for (uint _Sloop = 0; _Sloop < 112; _Sloop++)
                {
                    // Each row is appended with repeated string concatenation, so the loop builds
                    // a new string on every +=. The result is still a flat sequence of row values
                    // with no separator between rows other than the comma.
                    _STRIKE600_data += Class_STRIKE600.STRIKE600_JP[_Sloop, 1].ToString() + ",";
                    _STRIKE600_data += Class_STRIKE600.STRIKE600_JP[_Sloop, 2].ToString() + ",";
                    _STRIKE600_data += Class_STRIKE600.STRIKE600_JP[_Sloop, 3].ToString() + ",";
                    _STRIKE600_data += Class_STRIKE600.STRIKE600_JP[_Sloop, 4].ToString() + ",";
                }
            }

            // The string is non-empty whenever one of the three branches ran, because every row
            // appends at least its commas. When no branch ran it stays empty, and this check
            // avoids calling Remove with a start index of -1, which would throw.
            if (_STRIKE600_data.Length > 0)
            {
                // Dropping the last character removes the comma added after the final column of
                // the final row. For example, "1,2,3,4," becomes "1,2,3,4".
                _STRIKE600_data = _STRIKE600_data.Remove(_STRIKE600_data.Length - 1, 1);
            }

            // The caller gets either the empty string or the selected table's values joined by
            // commas. The string carries no row count or language marker, so whoever reads it must
            // know which layout produced it.
            return _STRIKE600_data;
        }

    }
}
