/*
 * Builds the two ordered lists of key radio buttons for the GK71 panel's EU and JP layouts, and
 * turns the active layout's per-key settings into one comma-separated string. The two list
 * builders take named RadioButton controls from MainData.main_window.Panel_GK71 and store them in
 * shared static lists on Class_GK71, so the main window and its GK71 panel must already exist when
 * either builder runs. GK71_SetCust reads Class_GK71.Language to pick one of three shared
 * two-dimensional tables and flattens columns 1 to 4 of every row it visits. The code here keeps
 * no state of its own. Everything it reads or writes lives on Class_GK71 or on the main window.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using CS_HID_Dynamic.Static_Data;
using Dynamic_Control.Static_Data;
using CS_HID_Dynamic.Json_Format.Json_Format_Dynamic;
using CS_HID_Dynamic;
using Static_UC_Dynamic;
using CS_HID_Dynamic.Json_Format;
using CS_HID_Dynamic.Action;
using UC_Dynamic.Static_Data;
using UC_Dynamic.UserMessagePopUp;

namespace UC_Dynamic
{
    public static partial class Multimedia
    {
        #region Key Radio List

        /// <summary>
        /// Rebuilds Class_GK71.GK71_RadioButtonList_EU so that each EU key control sits at a fixed
        /// index. The order goes row by row across the keyboard: function row, navigation cluster,
        /// arrows, numeric keypad, the main block from the number row down to the bottom modifier
        /// row, and then three extra keys. The list ends with 105 entries, the same number of rows
        /// that GK71_SetCust walks in the EU table. Adding, removing or moving a line here shifts
        /// the index of every button after it.
        /// </summary>
        public static void List_GK71_EU()
        {
            // Clearing first means a second call, for example after the panel is rebuilt, replaces
            // the entries instead of appending a second copy of all 105 buttons.
            Class_GK71.GK71_RadioButtonList_EU.Clear();
            // Index 0 is Escape and indices 1 to 12 are F1 to F12, so key Fn sits at index n.
            // PrintScreen, ScrollLock and PauseBreak follow at 13, 14 and 15.
            Class_GK71.GK71_RadioButtonList_EU.Add(MainData.main_window.Panel_GK71.RadioButton_EU_Escape);
            Class_GK71.GK71_RadioButtonList_EU.Add(MainData.main_window.Panel_GK71.RadioButton_EU_F1);
            Class_GK71.GK71_RadioButtonList_EU.Add(MainData.main_window.Panel_GK71.RadioButton_EU_F2);
            Class_GK71.GK71_RadioButtonList_EU.Add(MainData.main_window.Panel_GK71.RadioButton_EU_F3);
            Class_GK71.GK71_RadioButtonList_EU.Add(MainData.main_window.Panel_GK71.RadioButton_EU_F4);
            Class_GK71.GK71_RadioButtonList_EU.Add(MainData.main_window.Panel_GK71.RadioButton_EU_F5);
            Class_GK71.GK71_RadioButtonList_EU.Add(MainData.main_window.Panel_GK71.RadioButton_EU_F6);
            Class_GK71.GK71_RadioButtonList_EU.Add(MainData.main_window.Panel_GK71.RadioButton_EU_F7);
            Class_GK71.GK71_RadioButtonList_EU.Add(MainData.main_window.Panel_GK71.RadioButton_EU_F8);
            Class_GK71.GK71_RadioButtonList_EU.Add(MainData.main_window.Panel_GK71.RadioButton_EU_F9);
            Class_GK71.GK71_RadioButtonList_EU.Add(MainData.main_window.Panel_GK71.RadioButton_EU_F10);
            Class_GK71.GK71_RadioButtonList_EU.Add(MainData.main_window.Panel_GK71.RadioButton_EU_F11);
            Class_GK71.GK71_RadioButtonList_EU.Add(MainData.main_window.Panel_GK71.RadioButton_EU_F12);
            Class_GK71.GK71_RadioButtonList_EU.Add(MainData.main_window.Panel_GK71.RadioButton_EU_PrintScreen);
            Class_GK71.GK71_RadioButtonList_EU.Add(MainData.main_window.Panel_GK71.RadioButton_EU_ScrollLock);
            Class_GK71.GK71_RadioButtonList_EU.Add(MainData.main_window.Panel_GK71.RadioButton_EU_PauseBreak);

            // Insert, Home and PageUp take indices 16 to 18.
            Class_GK71.GK71_RadioButtonList_EU.Add(MainData.main_window.Panel_GK71.RadioButton_EU_Insert);
            Class_GK71.GK71_RadioButtonList_EU.Add(MainData.main_window.Panel_GK71.RadioButton_EU_Home);
            Class_GK71.GK71_RadioButtonList_EU.Add(MainData.main_window.Panel_GK71.RadioButton_EU_PageUp);

            // Delete, End and PageDown take indices 19 to 21, directly below the previous three in
            // key order.
            Class_GK71.GK71_RadioButtonList_EU.Add(MainData.main_window.Panel_GK71.RadioButton_EU_Delete);
            Class_GK71.GK71_RadioButtonList_EU.Add(MainData.main_window.Panel_GK71.RadioButton_EU_End);
            Class_GK71.GK71_RadioButtonList_EU.Add(MainData.main_window.Panel_GK71.RadioButton_EU_PageDown);

            // The arrow keys take indices 22 to 25 in the order Up, Left, Down, Right, so Left
            // comes before Down.
            Class_GK71.GK71_RadioButtonList_EU.Add(MainData.main_window.Panel_GK71.RadioButton_EU_UpArrow);
            Class_GK71.GK71_RadioButtonList_EU.Add(MainData.main_window.Panel_GK71.RadioButton_EU_LeftArrow);
            Class_GK71.GK71_RadioButtonList_EU.Add(MainData.main_window.Panel_GK71.RadioButton_EU_DownArrow);
            Class_GK71.GK71_RadioButtonList_EU.Add(MainData.main_window.Panel_GK71.RadioButton_EU_RightArrow);

            // The top keypad row takes 26 to 29: NumLock, slash, asterisk, minus.
            Class_GK71.GK71_RadioButtonList_EU.Add(MainData.main_window.Panel_GK71.RadioButton_EU_NumLock);
            Class_GK71.GK71_RadioButtonList_EU.Add(MainData.main_window.Panel_GK71.RadioButton_EU_KeypadSlash);
            Class_GK71.GK71_RadioButtonList_EU.Add(MainData.main_window.Panel_GK71.RadioButton_EU_KeypadAsterisk);
            Class_GK71.GK71_RadioButtonList_EU.Add(MainData.main_window.Panel_GK71.RadioButton_EU_KeypadMinus);

            // Keypad 7, 8, 9 and Plus take 30 to 33. Keypad digits are ordered by physical row,
            // not by value, so Keypad7 precedes Keypad4.
            Class_GK71.GK71_RadioButtonList_EU.Add(MainData.main_window.Panel_GK71.RadioButton_EU_Keypad7);
            Class_GK71.GK71_RadioButtonList_EU.Add(MainData.main_window.Panel_GK71.RadioButton_EU_Keypad8);
            Class_GK71.GK71_RadioButtonList_EU.Add(MainData.main_window.Panel_GK71.RadioButton_EU_Keypad9);
            Class_GK71.GK71_RadioButtonList_EU.Add(MainData.main_window.Panel_GK71.RadioButton_EU_KeypadPlus);

            // Keypad 4, 5 and 6 take 34 to 36.
            Class_GK71.GK71_RadioButtonList_EU.Add(MainData.main_window.Panel_GK71.RadioButton_EU_Keypad4);
            Class_GK71.GK71_RadioButtonList_EU.Add(MainData.main_window.Panel_GK71.RadioButton_EU_Keypad5);
            Class_GK71.GK71_RadioButtonList_EU.Add(MainData.main_window.Panel_GK71.RadioButton_EU_Keypad6);

            // Keypad 1, 2 and 3 take 37 to 39.
            Class_GK71.GK71_RadioButtonList_EU.Add(MainData.main_window.Panel_GK71.RadioButton_EU_Keypad1);
            Class_GK71.GK71_RadioButtonList_EU.Add(MainData.main_window.Panel_GK71.RadioButton_EU_Keypad2);
            Class_GK71.GK71_RadioButtonList_EU.Add(MainData.main_window.Panel_GK71.RadioButton_EU_Keypad3);

            // Keypad 0, KeypadComma and KeypadEnter take 40 to 42, closing the keypad block.
            Class_GK71.GK71_RadioButtonList_EU.Add(MainData.main_window.Panel_GK71.RadioButton_EU_Keypad0);
            Class_GK71.GK71_RadioButtonList_EU.Add(MainData.main_window.Panel_GK71.RadioButton_EU_KeypadComma);
            Class_GK71.GK71_RadioButtonList_EU.Add(MainData.main_window.Panel_GK71.RadioButton_EU_KeypadEnter);

            // The number row starts at 43 with the grave key. Digits 1 to 9 take 44 to 52, and 0
            // comes last at 53, not first. Minus, equals and Backspace follow at 54, 55 and 56.
            Class_GK71.GK71_RadioButtonList_EU.Add(MainData.main_window.Panel_GK71.RadioButton_EU_GraveAccentAndTilde);
            Class_GK71.GK71_RadioButtonList_EU.Add(MainData.main_window.Panel_GK71.RadioButton_EU_1);
            Class_GK71.GK71_RadioButtonList_EU.Add(MainData.main_window.Panel_GK71.RadioButton_EU_2);
            Class_GK71.GK71_RadioButtonList_EU.Add(MainData.main_window.Panel_GK71.RadioButton_EU_3);
            Class_GK71.GK71_RadioButtonList_EU.Add(MainData.main_window.Panel_GK71.RadioButton_EU_4);
            Class_GK71.GK71_RadioButtonList_EU.Add(MainData.main_window.Panel_GK71.RadioButton_EU_5);
            Class_GK71.GK71_RadioButtonList_EU.Add(MainData.main_window.Panel_GK71.RadioButton_EU_6);
            Class_GK71.GK71_RadioButtonList_EU.Add(MainData.main_window.Panel_GK71.RadioButton_EU_7);
            Class_GK71.GK71_RadioButtonList_EU.Add(MainData.main_window.Panel_GK71.RadioButton_EU_8);
            Class_GK71.GK71_RadioButtonList_EU.Add(MainData.main_window.Panel_GK71.RadioButton_EU_9);
            Class_GK71.GK71_RadioButtonList_EU.Add(MainData.main_window.Panel_GK71.RadioButton_EU_0);
            Class_GK71.GK71_RadioButtonList_EU.Add(MainData.main_window.Panel_GK71.RadioButton_EU_MinusAndUnderscore);
            Class_GK71.GK71_RadioButtonList_EU.Add(MainData.main_window.Panel_GK71.RadioButton_EU_EqualsAndPlus);
            Class_GK71.GK71_RadioButtonList_EU.Add(MainData.main_window.Panel_GK71.RadioButton_EU_Backspace);

            // Tab is 57, Q to P are 58 to 67, and the two bracket keys are 68 and 69.
            Class_GK71.GK71_RadioButtonList_EU.Add(MainData.main_window.Panel_GK71.RadioButton_EU_Tab);
            Class_GK71.GK71_RadioButtonList_EU.Add(MainData.main_window.Panel_GK71.RadioButton_EU_Q);
            Class_GK71.GK71_RadioButtonList_EU.Add(MainData.main_window.Panel_GK71.RadioButton_EU_W);
            Class_GK71.GK71_RadioButtonList_EU.Add(MainData.main_window.Panel_GK71.RadioButton_EU_E);
            Class_GK71.GK71_RadioButtonList_EU.Add(MainData.main_window.Panel_GK71.RadioButton_EU_R);
            Class_GK71.GK71_RadioButtonList_EU.Add(MainData.main_window.Panel_GK71.RadioButton_EU_T);
            Class_GK71.GK71_RadioButtonList_EU.Add(MainData.main_window.Panel_GK71.RadioButton_EU_Y);
            Class_GK71.GK71_RadioButtonList_EU.Add(MainData.main_window.Panel_GK71.RadioButton_EU_U);
            Class_GK71.GK71_RadioButtonList_EU.Add(MainData.main_window.Panel_GK71.RadioButton_EU_I);
            Class_GK71.GK71_RadioButtonList_EU.Add(MainData.main_window.Panel_GK71.RadioButton_EU_O);
            Class_GK71.GK71_RadioButtonList_EU.Add(MainData.main_window.Panel_GK71.RadioButton_EU_P);
            Class_GK71.GK71_RadioButtonList_EU.Add(MainData.main_window.Panel_GK71.RadioButton_EU_BracketLeft);
            Class_GK71.GK71_RadioButtonList_EU.Add(MainData.main_window.Panel_GK71.RadioButton_EU_BracketRight);

            // CapsLock is 70, A to L are 71 to 79, semicolon and apostrophe are 80 and 81, and
            // Enter is 82.
            Class_GK71.GK71_RadioButtonList_EU.Add(MainData.main_window.Panel_GK71.RadioButton_EU_CapsLock);
            Class_GK71.GK71_RadioButtonList_EU.Add(MainData.main_window.Panel_GK71.RadioButton_EU_A);
            Class_GK71.GK71_RadioButtonList_EU.Add(MainData.main_window.Panel_GK71.RadioButton_EU_S);
            Class_GK71.GK71_RadioButtonList_EU.Add(MainData.main_window.Panel_GK71.RadioButton_EU_D);
            Class_GK71.GK71_RadioButtonList_EU.Add(MainData.main_window.Panel_GK71.RadioButton_EU_F);
            Class_GK71.GK71_RadioButtonList_EU.Add(MainData.main_window.Panel_GK71.RadioButton_EU_G);
            Class_GK71.GK71_RadioButtonList_EU.Add(MainData.main_window.Panel_GK71.RadioButton_EU_H);
            Class_GK71.GK71_RadioButtonList_EU.Add(MainData.main_window.Panel_GK71.RadioButton_EU_J);
            Class_GK71.GK71_RadioButtonList_EU.Add(MainData.main_window.Panel_GK71.RadioButton_EU_K);
            Class_GK71.GK71_RadioButtonList_EU.Add(MainData.main_window.Panel_GK71.RadioButton_EU_L);
            Class_GK71.GK71_RadioButtonList_EU.Add(MainData.main_window.Panel_GK71.RadioButton_EU_SemicolonAndColon);
            Class_GK71.GK71_RadioButtonList_EU.Add(MainData.main_window.Panel_GK71.RadioButton_EU_ApostropheAndDoubleQuote);
            Class_GK71.GK71_RadioButtonList_EU.Add(MainData.main_window.Panel_GK71.RadioButton_EU_Enter);

            // LeftShift is 83, Z to M are 84 to 90, comma, period and slash are 91 to 93, and
            // RightShift is 94.
            Class_GK71.GK71_RadioButtonList_EU.Add(MainData.main_window.Panel_GK71.RadioButton_EU_LeftShift);
            Class_GK71.GK71_RadioButtonList_EU.Add(MainData.main_window.Panel_GK71.RadioButton_EU_Z);
            Class_GK71.GK71_RadioButtonList_EU.Add(MainData.main_window.Panel_GK71.RadioButton_EU_X);
            Class_GK71.GK71_RadioButtonList_EU.Add(MainData.main_window.Panel_GK71.RadioButton_EU_C);
            Class_GK71.GK71_RadioButtonList_EU.Add(MainData.main_window.Panel_GK71.RadioButton_EU_V);
            Class_GK71.GK71_RadioButtonList_EU.Add(MainData.main_window.Panel_GK71.RadioButton_EU_B);
            Class_GK71.GK71_RadioButtonList_EU.Add(MainData.main_window.Panel_GK71.RadioButton_EU_N);
            Class_GK71.GK71_RadioButtonList_EU.Add(MainData.main_window.Panel_GK71.RadioButton_EU_M);
            Class_GK71.GK71_RadioButtonList_EU.Add(MainData.main_window.Panel_GK71.RadioButton_EU_CommaAndLessThan);
            Class_GK71.GK71_RadioButtonList_EU.Add(MainData.main_window.Panel_GK71.RadioButton_EU_PeriodAndBiggerThan);
            Class_GK71.GK71_RadioButtonList_EU.Add(MainData.main_window.Panel_GK71.RadioButton_EU_SlashAndQuestionMark);
            Class_GK71.GK71_RadioButtonList_EU.Add(MainData.main_window.Panel_GK71.RadioButton_EU_RightShift);

            // The bottom row takes 95 to 101 from LeftCtrl through Space at 98 to RightCtrl. This
            // row includes RightAlt at 99, which the JP list omits.
            Class_GK71.GK71_RadioButtonList_EU.Add(MainData.main_window.Panel_GK71.RadioButton_EU_LeftCtrl);
            Class_GK71.GK71_RadioButtonList_EU.Add(MainData.main_window.Panel_GK71.RadioButton_EU_LeftGui);
            Class_GK71.GK71_RadioButtonList_EU.Add(MainData.main_window.Panel_GK71.RadioButton_EU_LeftAlt);
            Class_GK71.GK71_RadioButtonList_EU.Add(MainData.main_window.Panel_GK71.RadioButton_EU_Space);
            Class_GK71.GK71_RadioButtonList_EU.Add(MainData.main_window.Panel_GK71.RadioButton_EU_RightAlt);
            Class_GK71.GK71_RadioButtonList_EU.Add(MainData.main_window.Panel_GK71.RadioButton_EU_RightGui);
            Class_GK71.GK71_RadioButtonList_EU.Add(MainData.main_window.Panel_GK71.RadioButton_EU_RightCtrl);


            // The last three entries, MM, Backslash and TildeHashtag, take 102 to 104. Backslash
            // sits here at the end rather than next to the bracket keys, so its index is 103.
            Class_GK71.GK71_RadioButtonList_EU.Add(MainData.main_window.Panel_GK71.RadioButton_EU_MM);
            Class_GK71.GK71_RadioButtonList_EU.Add(MainData.main_window.Panel_GK71.RadioButton_EU_Backslash);
            Class_GK71.GK71_RadioButtonList_EU.Add(MainData.main_window.Panel_GK71.RadioButton_EU_TildeHashtag);
        }

        /// <summary>
        /// Rebuilds GK71_RadioButtonList_JP in the same order as the EU builder up to Space at
        /// index 98, so indices 0 to 98 name the same key in both lists. This bottom row has no
        /// RightAlt, so RightGui and RightCtrl land at 99 and 100 instead of 100 and 101. Seven
        /// further controls then fill 101 to 107, giving 108 entries, the same count as the JP rows
        /// that GK71_SetCust reads.
        /// </summary>
        public static void List_GK71_JP()
        {
            // As with the EU list, clearing first keeps repeated calls from stacking duplicate
            // buttons, so the count stays at 108.
            Class_GK71.GK71_RadioButtonList_JP.Clear();
            // This uses the same index scheme as the EU list: Escape at 0, Fn at n, then the
            // navigation cluster, arrows and keypad through index 42.
            Class_GK71.GK71_RadioButtonList_JP.Add(MainData.main_window.Panel_GK71.RadioButton_JP_Escape);
            Class_GK71.GK71_RadioButtonList_JP.Add(MainData.main_window.Panel_GK71.RadioButton_JP_F1);
            Class_GK71.GK71_RadioButtonList_JP.Add(MainData.main_window.Panel_GK71.RadioButton_JP_F2);
            Class_GK71.GK71_RadioButtonList_JP.Add(MainData.main_window.Panel_GK71.RadioButton_JP_F3);
            Class_GK71.GK71_RadioButtonList_JP.Add(MainData.main_window.Panel_GK71.RadioButton_JP_F4);
            Class_GK71.GK71_RadioButtonList_JP.Add(MainData.main_window.Panel_GK71.RadioButton_JP_F5);
            Class_GK71.GK71_RadioButtonList_JP.Add(MainData.main_window.Panel_GK71.RadioButton_JP_F6);
            Class_GK71.GK71_RadioButtonList_JP.Add(MainData.main_window.Panel_GK71.RadioButton_JP_F7);
            Class_GK71.GK71_RadioButtonList_JP.Add(MainData.main_window.Panel_GK71.RadioButton_JP_F8);
            Class_GK71.GK71_RadioButtonList_JP.Add(MainData.main_window.Panel_GK71.RadioButton_JP_F9);
            Class_GK71.GK71_RadioButtonList_JP.Add(MainData.main_window.Panel_GK71.RadioButton_JP_F10);
            Class_GK71.GK71_RadioButtonList_JP.Add(MainData.main_window.Panel_GK71.RadioButton_JP_F11);
            Class_GK71.GK71_RadioButtonList_JP.Add(MainData.main_window.Panel_GK71.RadioButton_JP_F12);
            Class_GK71.GK71_RadioButtonList_JP.Add(MainData.main_window.Panel_GK71.RadioButton_JP_PrintScreen);
            Class_GK71.GK71_RadioButtonList_JP.Add(MainData.main_window.Panel_GK71.RadioButton_JP_ScrollLock);
            Class_GK71.GK71_RadioButtonList_JP.Add(MainData.main_window.Panel_GK71.RadioButton_JP_PauseBreak);

            Class_GK71.GK71_RadioButtonList_JP.Add(MainData.main_window.Panel_GK71.RadioButton_JP_Insert);
            Class_GK71.GK71_RadioButtonList_JP.Add(MainData.main_window.Panel_GK71.RadioButton_JP_Home);
            Class_GK71.GK71_RadioButtonList_JP.Add(MainData.main_window.Panel_GK71.RadioButton_JP_PageUp);

            Class_GK71.GK71_RadioButtonList_JP.Add(MainData.main_window.Panel_GK71.RadioButton_JP_Delete);
            Class_GK71.GK71_RadioButtonList_JP.Add(MainData.main_window.Panel_GK71.RadioButton_JP_End);
            Class_GK71.GK71_RadioButtonList_JP.Add(MainData.main_window.Panel_GK71.RadioButton_JP_PageDown);

            Class_GK71.GK71_RadioButtonList_JP.Add(MainData.main_window.Panel_GK71.RadioButton_JP_UpArrow);
            Class_GK71.GK71_RadioButtonList_JP.Add(MainData.main_window.Panel_GK71.RadioButton_JP_LeftArrow);
            Class_GK71.GK71_RadioButtonList_JP.Add(MainData.main_window.Panel_GK71.RadioButton_JP_DownArrow);
            Class_GK71.GK71_RadioButtonList_JP.Add(MainData.main_window.Panel_GK71.RadioButton_JP_RightArrow);

            Class_GK71.GK71_RadioButtonList_JP.Add(MainData.main_window.Panel_GK71.RadioButton_JP_NumLock);
            Class_GK71.GK71_RadioButtonList_JP.Add(MainData.main_window.Panel_GK71.RadioButton_JP_KeypadSlash);
            Class_GK71.GK71_RadioButtonList_JP.Add(MainData.main_window.Panel_GK71.RadioButton_JP_KeypadAsterisk);
            Class_GK71.GK71_RadioButtonList_JP.Add(MainData.main_window.Panel_GK71.RadioButton_JP_KeypadMinus);

            Class_GK71.GK71_RadioButtonList_JP.Add(MainData.main_window.Panel_GK71.RadioButton_JP_Keypad7);
            Class_GK71.GK71_RadioButtonList_JP.Add(MainData.main_window.Panel_GK71.RadioButton_JP_Keypad8);
            Class_GK71.GK71_RadioButtonList_JP.Add(MainData.main_window.Panel_GK71.RadioButton_JP_Keypad9);
            Class_GK71.GK71_RadioButtonList_JP.Add(MainData.main_window.Panel_GK71.RadioButton_JP_KeypadPlus);

            Class_GK71.GK71_RadioButtonList_JP.Add(MainData.main_window.Panel_GK71.RadioButton_JP_Keypad4);
            Class_GK71.GK71_RadioButtonList_JP.Add(MainData.main_window.Panel_GK71.RadioButton_JP_Keypad5);
            Class_GK71.GK71_RadioButtonList_JP.Add(MainData.main_window.Panel_GK71.RadioButton_JP_Keypad6);

            Class_GK71.GK71_RadioButtonList_JP.Add(MainData.main_window.Panel_GK71.RadioButton_JP_Keypad1);
            Class_GK71.GK71_RadioButtonList_JP.Add(MainData.main_window.Panel_GK71.RadioButton_JP_Keypad2);
            Class_GK71.GK71_RadioButtonList_JP.Add(MainData.main_window.Panel_GK71.RadioButton_JP_Keypad3);

            Class_GK71.GK71_RadioButtonList_JP.Add(MainData.main_window.Panel_GK71.RadioButton_JP_Keypad0);
            Class_GK71.GK71_RadioButtonList_JP.Add(MainData.main_window.Panel_GK71.RadioButton_JP_KeypadComma);
            Class_GK71.GK71_RadioButtonList_JP.Add(MainData.main_window.Panel_GK71.RadioButton_JP_KeypadEnter);

            // The number row again spans 43 to 56, with 0 at 53 after 9.
            Class_GK71.GK71_RadioButtonList_JP.Add(MainData.main_window.Panel_GK71.RadioButton_JP_GraveAccentAndTilde);
            Class_GK71.GK71_RadioButtonList_JP.Add(MainData.main_window.Panel_GK71.RadioButton_JP_1);
            Class_GK71.GK71_RadioButtonList_JP.Add(MainData.main_window.Panel_GK71.RadioButton_JP_2);
            Class_GK71.GK71_RadioButtonList_JP.Add(MainData.main_window.Panel_GK71.RadioButton_JP_3);
            Class_GK71.GK71_RadioButtonList_JP.Add(MainData.main_window.Panel_GK71.RadioButton_JP_4);
            Class_GK71.GK71_RadioButtonList_JP.Add(MainData.main_window.Panel_GK71.RadioButton_JP_5);
            Class_GK71.GK71_RadioButtonList_JP.Add(MainData.main_window.Panel_GK71.RadioButton_JP_6);
            Class_GK71.GK71_RadioButtonList_JP.Add(MainData.main_window.Panel_GK71.RadioButton_JP_7);
            Class_GK71.GK71_RadioButtonList_JP.Add(MainData.main_window.Panel_GK71.RadioButton_JP_8);
            Class_GK71.GK71_RadioButtonList_JP.Add(MainData.main_window.Panel_GK71.RadioButton_JP_9);
            Class_GK71.GK71_RadioButtonList_JP.Add(MainData.main_window.Panel_GK71.RadioButton_JP_0);
            Class_GK71.GK71_RadioButtonList_JP.Add(MainData.main_window.Panel_GK71.RadioButton_JP_MinusAndUnderscore);
            Class_GK71.GK71_RadioButtonList_JP.Add(MainData.main_window.Panel_GK71.RadioButton_JP_EqualsAndPlus);
            Class_GK71.GK71_RadioButtonList_JP.Add(MainData.main_window.Panel_GK71.RadioButton_JP_Backspace);

            // Tab through BracketRight take 57 to 69, the same as the EU list.
            Class_GK71.GK71_RadioButtonList_JP.Add(MainData.main_window.Panel_GK71.RadioButton_JP_Tab);
            Class_GK71.GK71_RadioButtonList_JP.Add(MainData.main_window.Panel_GK71.RadioButton_JP_Q);
            Class_GK71.GK71_RadioButtonList_JP.Add(MainData.main_window.Panel_GK71.RadioButton_JP_W);
            Class_GK71.GK71_RadioButtonList_JP.Add(MainData.main_window.Panel_GK71.RadioButton_JP_E);
            Class_GK71.GK71_RadioButtonList_JP.Add(MainData.main_window.Panel_GK71.RadioButton_JP_R);
            Class_GK71.GK71_RadioButtonList_JP.Add(MainData.main_window.Panel_GK71.RadioButton_JP_T);
            Class_GK71.GK71_RadioButtonList_JP.Add(MainData.main_window.Panel_GK71.RadioButton_JP_Y);
            Class_GK71.GK71_RadioButtonList_JP.Add(MainData.main_window.Panel_GK71.RadioButton_JP_U);
            Class_GK71.GK71_RadioButtonList_JP.Add(MainData.main_window.Panel_GK71.RadioButton_JP_I);
            Class_GK71.GK71_RadioButtonList_JP.Add(MainData.main_window.Panel_GK71.RadioButton_JP_O);
            Class_GK71.GK71_RadioButtonList_JP.Add(MainData.main_window.Panel_GK71.RadioButton_JP_P);
            Class_GK71.GK71_RadioButtonList_JP.Add(MainData.main_window.Panel_GK71.RadioButton_JP_BracketLeft);
            Class_GK71.GK71_RadioButtonList_JP.Add(MainData.main_window.Panel_GK71.RadioButton_JP_BracketRight);

            // CapsLock through Enter take 70 to 82, the same as the EU list.
            Class_GK71.GK71_RadioButtonList_JP.Add(MainData.main_window.Panel_GK71.RadioButton_JP_CapsLock);
            Class_GK71.GK71_RadioButtonList_JP.Add(MainData.main_window.Panel_GK71.RadioButton_JP_A);
            Class_GK71.GK71_RadioButtonList_JP.Add(MainData.main_window.Panel_GK71.RadioButton_JP_S);
            Class_GK71.GK71_RadioButtonList_JP.Add(MainData.main_window.Panel_GK71.RadioButton_JP_D);
            Class_GK71.GK71_RadioButtonList_JP.Add(MainData.main_window.Panel_GK71.RadioButton_JP_F);
            Class_GK71.GK71_RadioButtonList_JP.Add(MainData.main_window.Panel_GK71.RadioButton_JP_G);
            Class_GK71.GK71_RadioButtonList_JP.Add(MainData.main_window.Panel_GK71.RadioButton_JP_H);
            Class_GK71.GK71_RadioButtonList_JP.Add(MainData.main_window.Panel_GK71.RadioButton_JP_J);
            Class_GK71.GK71_RadioButtonList_JP.Add(MainData.main_window.Panel_GK71.RadioButton_JP_K);
            Class_GK71.GK71_RadioButtonList_JP.Add(MainData.main_window.Panel_GK71.RadioButton_JP_L);
            Class_GK71.GK71_RadioButtonList_JP.Add(MainData.main_window.Panel_GK71.RadioButton_JP_SemicolonAndColon);
            Class_GK71.GK71_RadioButtonList_JP.Add(MainData.main_window.Panel_GK71.RadioButton_JP_ApostropheAndDoubleQuote);
            Class_GK71.GK71_RadioButtonList_JP.Add(MainData.main_window.Panel_GK71.RadioButton_JP_Enter);

            // LeftShift through RightShift take 83 to 94, the same as the EU list.
            Class_GK71.GK71_RadioButtonList_JP.Add(MainData.main_window.Panel_GK71.RadioButton_JP_LeftShift);
            Class_GK71.GK71_RadioButtonList_JP.Add(MainData.main_window.Panel_GK71.RadioButton_JP_Z);
            Class_GK71.GK71_RadioButtonList_JP.Add(MainData.main_window.Panel_GK71.RadioButton_JP_X);
            Class_GK71.GK71_RadioButtonList_JP.Add(MainData.main_window.Panel_GK71.RadioButton_JP_C);
            Class_GK71.GK71_RadioButtonList_JP.Add(MainData.main_window.Panel_GK71.RadioButton_JP_V);
            Class_GK71.GK71_RadioButtonList_JP.Add(MainData.main_window.Panel_GK71.RadioButton_JP_B);
            Class_GK71.GK71_RadioButtonList_JP.Add(MainData.main_window.Panel_GK71.RadioButton_JP_N);
            Class_GK71.GK71_RadioButtonList_JP.Add(MainData.main_window.Panel_GK71.RadioButton_JP_M);
            Class_GK71.GK71_RadioButtonList_JP.Add(MainData.main_window.Panel_GK71.RadioButton_JP_CommaAndLessThan);
            Class_GK71.GK71_RadioButtonList_JP.Add(MainData.main_window.Panel_GK71.RadioButton_JP_PeriodAndBiggerThan);
            Class_GK71.GK71_RadioButtonList_JP.Add(MainData.main_window.Panel_GK71.RadioButton_JP_SlashAndQuestionMark);
            Class_GK71.GK71_RadioButtonList_JP.Add(MainData.main_window.Panel_GK71.RadioButton_JP_RightShift);

            // LeftCtrl, LeftGui, LeftAlt and Space keep indices 95 to 98 as in the EU list.
            // RightGui and RightCtrl follow at 99 and 100 because this row has no RightAlt.
            Class_GK71.GK71_RadioButtonList_JP.Add(MainData.main_window.Panel_GK71.RadioButton_JP_LeftCtrl);
            Class_GK71.GK71_RadioButtonList_JP.Add(MainData.main_window.Panel_GK71.RadioButton_JP_LeftGui);
            Class_GK71.GK71_RadioButtonList_JP.Add(MainData.main_window.Panel_GK71.RadioButton_JP_LeftAlt);
            Class_GK71.GK71_RadioButtonList_JP.Add(MainData.main_window.Panel_GK71.RadioButton_JP_Space);
            Class_GK71.GK71_RadioButtonList_JP.Add(MainData.main_window.Panel_GK71.RadioButton_JP_RightGui);
            Class_GK71.GK71_RadioButtonList_JP.Add(MainData.main_window.Panel_GK71.RadioButton_JP_RightCtrl);

            // dragon is at 101 and JP1 to JP6 are at 102 to 107. These seven have no counterpart
            // in the EU list, which ends at 104.
            Class_GK71.GK71_RadioButtonList_JP.Add(MainData.main_window.Panel_GK71.RadioButton_JP_dragon);
            Class_GK71.GK71_RadioButtonList_JP.Add(MainData.main_window.Panel_GK71.RadioButton_JP_JP1);
            Class_GK71.GK71_RadioButtonList_JP.Add(MainData.main_window.Panel_GK71.RadioButton_JP_JP2);
            Class_GK71.GK71_RadioButtonList_JP.Add(MainData.main_window.Panel_GK71.RadioButton_JP_JP3);
            Class_GK71.GK71_RadioButtonList_JP.Add(MainData.main_window.Panel_GK71.RadioButton_JP_JP4);
            Class_GK71.GK71_RadioButtonList_JP.Add(MainData.main_window.Panel_GK71.RadioButton_JP_JP5);
            Class_GK71.GK71_RadioButtonList_JP.Add(MainData.main_window.Panel_GK71.RadioButton_JP_JP6);
        }
        #endregion

        #region Feature Senario
        /// <summary>
        /// Serializes the per-key values of the active layout into one string. It picks a table by
        /// Class_GK71.Language and walks a fixed number of rows starting at 0. For each row it
        /// appends columns 1, 2, 3 and 4 converted with ToString, each followed by a comma; column
        /// 0 is never read. The final comma is then cut off. A language that matches none of the
        /// three branches returns an empty string.
        /// </summary>
        public static string GK71_SetCust()
        {
            // Starting from an empty string is what makes an unmatched language return "". It also
            // lets the trim step below tell that nothing was appended.
            string GK71_SetCust = "";

            // US and KR share the GK71_US table and the same loop, so both produce identical
            // output from the same data.
            if (Class_GK71.Language == Class_GK71.EnumLanguage.US || Class_GK71.Language == Class_GK71.EnumLanguage.KR)
            {
                // The row count is fixed at 104 and not read from the array. GK71_US must
                // therefore have at least 104 rows and 5 columns, or the indexing throws
                // IndexOutOfRangeException; any rows past 103 are ignored. The result holds 104 ×
                // 4 = 416 values.
                for (uint i = 0; i < 104; i++)
                {
                    // Example: if row 0 held 1, 2, 3, 4 in columns 1 to 4 and row 1 held 5, 6, 7,
                    // 8, two passes would give "1,2,3,4,5,6,7,8,". Each value, including the last
                    // of a row, is followed by a comma, so row boundaries are not marked: row k
                    // starts at value 4k.
                    GK71_SetCust = GK71_SetCust + Class_GK71.GK71_US[i, 1].ToString() + "," +
                                    Class_GK71.GK71_US[i, 2].ToString() + "," +
                                    Class_GK71.GK71_US[i, 3].ToString() + "," +
                                    Class_GK71.GK71_US[i, 4].ToString() + ",";
                }
            }
            else if (Class_GK71.Language == Class_GK71.EnumLanguage.EU)
            {
                // The EU table is walked for 105 rows, the same count as GK71_RadioButtonList_EU,
                // giving 420 values. GK71_EU needs at least 105 rows and 5 columns.
                for (uint i = 0; i < 105; i++)
                {
                    GK71_SetCust = GK71_SetCust + Class_GK71.GK71_EU[i, 1].ToString() + "," +
                                    Class_GK71.GK71_EU[i, 2].ToString() + "," +
                                    Class_GK71.GK71_EU[i, 3].ToString() + "," +
                                    Class_GK71.GK71_EU[i, 4].ToString() + ",";
                }
            }
            else if (Class_GK71.Language == Class_GK71.EnumLanguage.JP)
            {
                // The JP table is walked for 108 rows, the same count as GK71_RadioButtonList_JP,
                // giving 432 values. GK71_JP needs at least 108 rows and 5 columns.
                for (uint i = 0; i < 108; i++)
                {
                    // Each row adds four values and four commas in the same format as the US and
                    // EU branches, so the output layout does not depend on the language, only its
                    // length does.
                    GK71_SetCust = GK71_SetCust + Class_GK71.GK71_JP[i, 1].ToString() + "," +
                                    Class_GK71.GK71_JP[i, 2].ToString() + "," +
                                    Class_GK71.GK71_JP[i, 3].ToString() + "," +
                                    Class_GK71.GK71_JP[i, 4].ToString() + ",";
                }
            }

            // The guard only matters for an unmatched language. On an empty string, Length - 1 is
            // -1, and Remove would throw ArgumentOutOfRangeException.
            if (GK71_SetCust.Length > 0)
            {
                // Drops the single trailing comma left by the last row, so "1,2,3,4,5,6,7,8,"
                // becomes "1,2,3,4,5,6,7,8".
                GK71_SetCust = GK71_SetCust.Remove(GK71_SetCust.Length - 1, 1);
            }
            // The result is either a comma list of 416, 420 or 432 values, or an empty string when
            // Language matched no branch.
            return GK71_SetCust;
        } 
        #endregion
    }
}
