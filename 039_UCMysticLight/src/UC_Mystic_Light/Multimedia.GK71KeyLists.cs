/*
 * Fills the shared EU and JP radio-button lists on Class_GK71 from the key buttons of the main
 * window's GK71 panel, and flattens the customization table of the current layout into one
 * comma-separated string. Both list builders read MainData.main_window.Panel_GK71 directly, so
 * they can only run once the main window and that panel exist; a null there throws
 * NullReferenceException right after the list has been cleared. The lists, the tables and Language
 * are static state on Class_GK71, shared with every other reader. GK71_SetCust reads Language to
 * choose a table and row count.
 */
using System.Windows;
using System.Windows.Media.Animation;
using System.Collections.Generic;
using System.Windows.Media.Effects;
using System.Windows.Interop;
using System.Management;
using System.Windows.Documents;
using System.Windows.Controls;
using System.Runtime.Serialization.Json;
using Newtonsoft.Json;
using System.Media;
using System.IO.Compression;

namespace UC_Mystic_Light
{
    public static partial class Multimedia
    {
        //GK71 RadioButton List
        public static void List_GK71_EU()
        {
            // Rebuilds GK71_RadioButtonList_EU in a fixed order from the panel's EU buttons.
            // Clearing first makes the call repeatable: without it, a second call would append a
            // second copy and leave 218 entries instead of 109. Positions are zero-based in the
            // order added, so Escape lands at 0 and mute at 108. Inserting or removing a line
            // shifts every later position. It also moves the count away from the 109 rows
            // GK71_SetCust reads for EU.
            Class_GK71.GK71_RadioButtonList_EU.Clear();
            // Escape at 0, F1 to F12 at 1 to 12, then PrintScreen 13, ScrollLock 14 and PauseBreak
            // 15.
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

            // Positions 16 to 25 hold the six navigation keys and then the four arrows, with
            // RightArrow ending at 25.
            Class_GK71.GK71_RadioButtonList_EU.Add(MainData.main_window.Panel_GK71.RadioButton_EU_Insert);
            Class_GK71.GK71_RadioButtonList_EU.Add(MainData.main_window.Panel_GK71.RadioButton_EU_Home);
            Class_GK71.GK71_RadioButtonList_EU.Add(MainData.main_window.Panel_GK71.RadioButton_EU_PageUp);
            Class_GK71.GK71_RadioButtonList_EU.Add(MainData.main_window.Panel_GK71.RadioButton_EU_Delete);
            Class_GK71.GK71_RadioButtonList_EU.Add(MainData.main_window.Panel_GK71.RadioButton_EU_End);
            Class_GK71.GK71_RadioButtonList_EU.Add(MainData.main_window.Panel_GK71.RadioButton_EU_PageDown);
            Class_GK71.GK71_RadioButtonList_EU.Add(MainData.main_window.Panel_GK71.RadioButton_EU_UpArrow);
            Class_GK71.GK71_RadioButtonList_EU.Add(MainData.main_window.Panel_GK71.RadioButton_EU_LeftArrow);
            Class_GK71.GK71_RadioButtonList_EU.Add(MainData.main_window.Panel_GK71.RadioButton_EU_DownArrow);
            Class_GK71.GK71_RadioButtonList_EU.Add(MainData.main_window.Panel_GK71.RadioButton_EU_RightArrow);

            // Keypad starts at 26: NumLock, KeypadSlash, KeypadAsterisk and KeypadMinus fill 26 to
            // 29.
            Class_GK71.GK71_RadioButtonList_EU.Add(MainData.main_window.Panel_GK71.RadioButton_EU_NumLock);
            Class_GK71.GK71_RadioButtonList_EU.Add(MainData.main_window.Panel_GK71.RadioButton_EU_KeypadSlash);
            Class_GK71.GK71_RadioButtonList_EU.Add(MainData.main_window.Panel_GK71.RadioButton_EU_KeypadAsterisk);
            Class_GK71.GK71_RadioButtonList_EU.Add(MainData.main_window.Panel_GK71.RadioButton_EU_KeypadMinus);

            // 7, 8, 9 and KeypadPlus take 30 to 33, then 4, 5, 6 take 34 to 36.
            Class_GK71.GK71_RadioButtonList_EU.Add(MainData.main_window.Panel_GK71.RadioButton_EU_Keypad7);
            Class_GK71.GK71_RadioButtonList_EU.Add(MainData.main_window.Panel_GK71.RadioButton_EU_Keypad8);
            Class_GK71.GK71_RadioButtonList_EU.Add(MainData.main_window.Panel_GK71.RadioButton_EU_Keypad9);
            Class_GK71.GK71_RadioButtonList_EU.Add(MainData.main_window.Panel_GK71.RadioButton_EU_KeypadPlus);

            Class_GK71.GK71_RadioButtonList_EU.Add(MainData.main_window.Panel_GK71.RadioButton_EU_Keypad4);
            Class_GK71.GK71_RadioButtonList_EU.Add(MainData.main_window.Panel_GK71.RadioButton_EU_Keypad5);
            Class_GK71.GK71_RadioButtonList_EU.Add(MainData.main_window.Panel_GK71.RadioButton_EU_Keypad6);

            // 1, 2, 3, 0, KeypadComma and KeypadEnter take 37 to 42, which closes the keypad at 17
            // buttons.
            Class_GK71.GK71_RadioButtonList_EU.Add(MainData.main_window.Panel_GK71.RadioButton_EU_Keypad1);
            Class_GK71.GK71_RadioButtonList_EU.Add(MainData.main_window.Panel_GK71.RadioButton_EU_Keypad2);
            Class_GK71.GK71_RadioButtonList_EU.Add(MainData.main_window.Panel_GK71.RadioButton_EU_Keypad3);
            Class_GK71.GK71_RadioButtonList_EU.Add(MainData.main_window.Panel_GK71.RadioButton_EU_Keypad0);
            Class_GK71.GK71_RadioButtonList_EU.Add(MainData.main_window.Panel_GK71.RadioButton_EU_KeypadComma);
            Class_GK71.GK71_RadioButtonList_EU.Add(MainData.main_window.Panel_GK71.RadioButton_EU_KeypadEnter);

            // The main block starts only after the keypad, at 43 with GraveAccentAndTilde, so the
            // main key rows do not sit at the front of the list.
            Class_GK71.GK71_RadioButtonList_EU.Add(MainData.main_window.Panel_GK71.RadioButton_EU_GraveAccentAndTilde);

            // Number row 1 to 0 at 44 to 53, then MinusAndUnderscore 54, EqualsAndPlus 55 and
            // Backspace 56.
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

            // Tab row runs from 57 to 69 and ends with BracketRight; no backslash is added in this
            // row, because the EU Backslash is added later at 103.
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


            // Home row from CapsLock at 70 through the nine letters and two punctuation keys to
            // Enter at 82.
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

            // Shift row from LeftShift at 83 to RightShift at 94, with seven letters and three
            // punctuation keys between.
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

            // Bottom row takes 95 to 101 and includes RightAlt at 99, which the JP list leaves
            // out; up to Space at 98 both lists share the same key order.
            Class_GK71.GK71_RadioButtonList_EU.Add(MainData.main_window.Panel_GK71.RadioButton_EU_LeftCtrl);
            Class_GK71.GK71_RadioButtonList_EU.Add(MainData.main_window.Panel_GK71.RadioButton_EU_LeftGui);
            Class_GK71.GK71_RadioButtonList_EU.Add(MainData.main_window.Panel_GK71.RadioButton_EU_LeftAlt);
            Class_GK71.GK71_RadioButtonList_EU.Add(MainData.main_window.Panel_GK71.RadioButton_EU_Space);
            Class_GK71.GK71_RadioButtonList_EU.Add(MainData.main_window.Panel_GK71.RadioButton_EU_RightAlt);
            Class_GK71.GK71_RadioButtonList_EU.Add(MainData.main_window.Panel_GK71.RadioButton_EU_RightGui);
            Class_GK71.GK71_RadioButtonList_EU.Add(MainData.main_window.Panel_GK71.RadioButton_EU_RightCtrl);

            // MM, Backslash and TildeHashtag are appended at 102 to 104 after the bottom row
            // rather than placed among the character rows, which keeps positions 0 to 98 aligned
            // with the JP list.
            Class_GK71.GK71_RadioButtonList_EU.Add(MainData.main_window.Panel_GK71.RadioButton_EU_MM);
            Class_GK71.GK71_RadioButtonList_EU.Add(MainData.main_window.Panel_GK71.RadioButton_EU_Backslash);
            Class_GK71.GK71_RadioButtonList_EU.Add(MainData.main_window.Panel_GK71.RadioButton_EU_TildeHashtag);

            // The four media buttons close the list at 105 to 108, for 109 entries in total.
            Class_GK71.GK71_RadioButtonList_EU.Add(MainData.main_window.Panel_GK71.RadioButton_EU_back);
            Class_GK71.GK71_RadioButtonList_EU.Add(MainData.main_window.Panel_GK71.RadioButton_EU_play_pause);
            Class_GK71.GK71_RadioButtonList_EU.Add(MainData.main_window.Panel_GK71.RadioButton_EU_next);
            Class_GK71.GK71_RadioButtonList_EU.Add(MainData.main_window.Panel_GK71.RadioButton_EU_mute);


        }

        /// <summary>
        /// Builds GK71_RadioButtonList_JP the same way List_GK71_EU builds its list. Positions 0 to
        /// 98, Escape through Space, follow the same key order as the EU list. Past 98 the two
        /// orders part, so a position above 98 names a different key in each list. The result holds
        /// 112 buttons, the row count GK71_SetCust reads from GK71_JP.
        /// </summary>
        public static void List_GK71_JP()
        {
            // Clearing first keeps the list at exactly 112 entries after every call, instead of
            // 112 times the number of calls.
            Class_GK71.GK71_RadioButtonList_JP.Clear();
            // Function row at 0 to 15, the same positions as in the EU list.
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

            // Navigation and arrows take 16 to 25, and the keypad that follows takes 26 to 42, as
            // in the EU list.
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

            // Main block starts at 43 here too, followed by the number row at 44 to 56.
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

            // Tab row at 57 to 69, unchanged from EU.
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


            // Home row at 70 to 82, unchanged from EU.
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

            // Shift row at 83 to 94, unchanged from EU.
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

            // Bottom row has six buttons, 95 to 100, because there is no RightAlt. RightGui
            // therefore sits at 99 and RightCtrl at 100, one position lower than in the EU list.
            Class_GK71.GK71_RadioButtonList_JP.Add(MainData.main_window.Panel_GK71.RadioButton_JP_LeftCtrl);
            Class_GK71.GK71_RadioButtonList_JP.Add(MainData.main_window.Panel_GK71.RadioButton_JP_LeftGui);
            Class_GK71.GK71_RadioButtonList_JP.Add(MainData.main_window.Panel_GK71.RadioButton_JP_LeftAlt);
            Class_GK71.GK71_RadioButtonList_JP.Add(MainData.main_window.Panel_GK71.RadioButton_JP_Space);
            Class_GK71.GK71_RadioButtonList_JP.Add(MainData.main_window.Panel_GK71.RadioButton_JP_RightGui);
            Class_GK71.GK71_RadioButtonList_JP.Add(MainData.main_window.Panel_GK71.RadioButton_JP_RightCtrl);

            // dragon and JP1 to JP6 take 101 to 107, seven entries the EU list lacks.
            Class_GK71.GK71_RadioButtonList_JP.Add(MainData.main_window.Panel_GK71.RadioButton_JP_dragon);
            Class_GK71.GK71_RadioButtonList_JP.Add(MainData.main_window.Panel_GK71.RadioButton_JP_JP1);
            Class_GK71.GK71_RadioButtonList_JP.Add(MainData.main_window.Panel_GK71.RadioButton_JP_JP2);
            Class_GK71.GK71_RadioButtonList_JP.Add(MainData.main_window.Panel_GK71.RadioButton_JP_JP3);
            Class_GK71.GK71_RadioButtonList_JP.Add(MainData.main_window.Panel_GK71.RadioButton_JP_JP4);
            Class_GK71.GK71_RadioButtonList_JP.Add(MainData.main_window.Panel_GK71.RadioButton_JP_JP5);
            Class_GK71.GK71_RadioButtonList_JP.Add(MainData.main_window.Panel_GK71.RadioButton_JP_JP6);

            // Media buttons end at 108 to 111, three positions later than in the EU list, for 112
            // in total.
            Class_GK71.GK71_RadioButtonList_JP.Add(MainData.main_window.Panel_GK71.RadioButton_JP_back);
            Class_GK71.GK71_RadioButtonList_JP.Add(MainData.main_window.Panel_GK71.RadioButton_JP_play_pause);
            Class_GK71.GK71_RadioButtonList_JP.Add(MainData.main_window.Panel_GK71.RadioButton_JP_next);
            Class_GK71.GK71_RadioButtonList_JP.Add(MainData.main_window.Panel_GK71.RadioButton_JP_mute);

        }
        /// <summary>
        /// Joins columns 1 to 4 of each row of the current layout's table into one comma-separated
        /// string and skips column 0. Language picks the table and the row count: US and KR share
        /// GK71_US with 108 rows, EU reads 109 rows of GK71_EU, and JP reads 112 rows of GK71_JP.
        /// Each table needs at least that many rows and five columns, or indexing throws
        /// IndexOutOfRangeException. Four values per row give 432, 436 or 448 values, joined by one
        /// fewer comma.
        /// </summary>
        public static string GK71_SetCust()
        {
            // Starting empty means a Language outside the four handled values returns an empty
            // result. The Length check below then stops Remove from being called with index -1,
            // which would throw.
            string cust = "";
            // KR takes the US branch and table, so both produce the same 432-value string from
            // GK71_US.
            if (Class_GK71.Language == Class_GK71.EnumLanguage.US || Class_GK71.Language == Class_GK71.EnumLanguage.KR)
            {
                // The bound is the literal 108 rather than the array's length. Rows past 108 are
                // never included, and a shorter table throws.
                for (uint i = 0; i < 108; i++)
                {
                    // Every value is followed by a comma, including the last one in the row, so
                    // rows join with no extra separator. With two rows whose columns 1 to 4 hold
                    // 1, 2, 3, 4 and 5, 6, 7, 8, cust ends as "1,2,3,4,5,6,7,8," and the final
                    // trim gives "1,2,3,4,5,6,7,8".
                    cust = cust + Class_GK71.GK71_US[i, 1] + "," + Class_GK71.GK71_US[i, 2] + "," + Class_GK71.GK71_US[i, 3] + "," + Class_GK71.GK71_US[i, 4] + ",";
                }
            }
            else if (Class_GK71.Language == Class_GK71.EnumLanguage.EU)
            {
                // EU walks one row more than US, matching the 109 buttons List_GK71_EU adds.
                for (uint i = 0; i < 109; i++)
                {
                    // Same four-column pattern as the US branch; column 0 of GK71_EU is never
                    // written into the string.
                    cust = cust + Class_GK71.GK71_EU[i, 1] + "," + Class_GK71.GK71_EU[i, 2] + "," + Class_GK71.GK71_EU[i, 3] + "," + Class_GK71.GK71_EU[i, 4] + ",";
                }
            }
            else if (Class_GK71.Language == Class_GK71.EnumLanguage.JP)
            {
                // JP walks 112 rows, matching the 112 buttons List_GK71_JP adds.
                for (uint i = 0; i < 112; i++)
                {
                    // Same pattern against GK71_JP; before the trim, the 448 values are each
                    // followed by a comma, 448 commas in all.
                    cust = cust + Class_GK71.GK71_JP[i, 1] + "," + Class_GK71.GK71_JP[i, 2] + "," + Class_GK71.GK71_JP[i, 3] + "," + Class_GK71.GK71_JP[i, 4] + ",";
                }
            }
            // Only a non-empty string carries a trailing comma to drop; this guard covers the case
            // where no branch ran and cust is still empty.
            if (cust.Length > 0)
            {
                // Removes exactly the last character, the comma written after column 4 of the
                // final row, so values and separators end up differing by one.
                cust = cust.Remove(cust.Length - 1, 1);
            }
            // A caller splitting the result on commas gets four fields per row, in row order, as
            // long as no value's own text contains a comma.
            return cust;
        }

    }
}
