/*
 * Builds the EU-layout key list for the STRIKE600 panel. It empties one shared static list on
 * Class_STRIKE600 and refills it with the panel's radio-button controls, one per key, in a fixed
 * order. The list stores nothing but the controls, so a key's identity in it is its position: 109
 * entries, indices 0 to 108, from Escape to the mute button. The controls are read through
 * MainData.main_window, so the main window and its Panel_STRIKE600 must already exist before this
 * runs. Because the list is cleared first, the method can be called more than once without
 * doubling entries.
 */
using System.Windows;
using System.Windows.Controls;

namespace UC_Mystic_Light
{
    public static partial class Multimedia
    {
        /// <summary>
        /// Takes no input and returns nothing; its whole effect is the new contents of
        /// Class_STRIKE600.STRIKE600_RadioButtonList_EU. Code that reads that list by index depends
        /// on the exact order below. Inserting, removing or swapping a line shifts the index of
        /// every key after it: adding one button before F1 would move F1 from index 1 to 2 and mute
        /// from 108 to 109.
        /// </summary>
        public static void List_STRIKE600_EU()
        {           

            // Clearing before adding keeps the count at exactly 109 after every call; without it a
            // second call would leave 218 entries, with a second Escape at index 109. Clear needs
            // the list itself to be non-null. Every later line needs MainData.main_window and its
            // Panel_STRIKE600 to be non-null, or a NullReferenceException ends the method part way
            // and leaves the list holding only the entries added so far.
            Class_STRIKE600.STRIKE600_RadioButtonList_EU.Clear();           
            // Escape takes index 0 and F1 through F12 follow at indices 1 to 12, so a function
            // key's index equals its number. Each Add stores a reference to the panel's own
            // control, so state read through the list is the state of the control on screen.
            Class_STRIKE600.STRIKE600_RadioButtonList_EU.Add(MainData.main_window.Panel_STRIKE600.RadioButton_EU_Escape);
            Class_STRIKE600.STRIKE600_RadioButtonList_EU.Add(MainData.main_window.Panel_STRIKE600.RadioButton_EU_F1);
            Class_STRIKE600.STRIKE600_RadioButtonList_EU.Add(MainData.main_window.Panel_STRIKE600.RadioButton_EU_F2);
            Class_STRIKE600.STRIKE600_RadioButtonList_EU.Add(MainData.main_window.Panel_STRIKE600.RadioButton_EU_F3);
            Class_STRIKE600.STRIKE600_RadioButtonList_EU.Add(MainData.main_window.Panel_STRIKE600.RadioButton_EU_F4);
            Class_STRIKE600.STRIKE600_RadioButtonList_EU.Add(MainData.main_window.Panel_STRIKE600.RadioButton_EU_F5);
            Class_STRIKE600.STRIKE600_RadioButtonList_EU.Add(MainData.main_window.Panel_STRIKE600.RadioButton_EU_F6);
            Class_STRIKE600.STRIKE600_RadioButtonList_EU.Add(MainData.main_window.Panel_STRIKE600.RadioButton_EU_F7);
            Class_STRIKE600.STRIKE600_RadioButtonList_EU.Add(MainData.main_window.Panel_STRIKE600.RadioButton_EU_F8);
            Class_STRIKE600.STRIKE600_RadioButtonList_EU.Add(MainData.main_window.Panel_STRIKE600.RadioButton_EU_F9);
            Class_STRIKE600.STRIKE600_RadioButtonList_EU.Add(MainData.main_window.Panel_STRIKE600.RadioButton_EU_F10);
            Class_STRIKE600.STRIKE600_RadioButtonList_EU.Add(MainData.main_window.Panel_STRIKE600.RadioButton_EU_F11);
            Class_STRIKE600.STRIKE600_RadioButtonList_EU.Add(MainData.main_window.Panel_STRIKE600.RadioButton_EU_F12);
            // PrintScreen, ScrollLock and PauseBreak take indices 13 to 15. The six-key block
            // follows at 16 to 21, top row first: Insert, Home, PageUp, then Delete, End,
            // PageDown.
            Class_STRIKE600.STRIKE600_RadioButtonList_EU.Add(MainData.main_window.Panel_STRIKE600.RadioButton_EU_PrintScreen);
            Class_STRIKE600.STRIKE600_RadioButtonList_EU.Add(MainData.main_window.Panel_STRIKE600.RadioButton_EU_ScrollLock);
            Class_STRIKE600.STRIKE600_RadioButtonList_EU.Add(MainData.main_window.Panel_STRIKE600.RadioButton_EU_PauseBreak);
            Class_STRIKE600.STRIKE600_RadioButtonList_EU.Add(MainData.main_window.Panel_STRIKE600.RadioButton_EU_Insert);
            Class_STRIKE600.STRIKE600_RadioButtonList_EU.Add(MainData.main_window.Panel_STRIKE600.RadioButton_EU_Home);
            Class_STRIKE600.STRIKE600_RadioButtonList_EU.Add(MainData.main_window.Panel_STRIKE600.RadioButton_EU_PageUp);
            Class_STRIKE600.STRIKE600_RadioButtonList_EU.Add(MainData.main_window.Panel_STRIKE600.RadioButton_EU_Delete);
            Class_STRIKE600.STRIKE600_RadioButtonList_EU.Add(MainData.main_window.Panel_STRIKE600.RadioButton_EU_End);
            Class_STRIKE600.STRIKE600_RadioButtonList_EU.Add(MainData.main_window.Panel_STRIKE600.RadioButton_EU_PageDown);
            // Arrow keys sit at 22 to 25 in the order Up, Left, Down, Right, so Left is 23 and
            // Right is 25 rather than following Up directly.
            Class_STRIKE600.STRIKE600_RadioButtonList_EU.Add(MainData.main_window.Panel_STRIKE600.RadioButton_EU_UpArrow);
            Class_STRIKE600.STRIKE600_RadioButtonList_EU.Add(MainData.main_window.Panel_STRIKE600.RadioButton_EU_LeftArrow);
            Class_STRIKE600.STRIKE600_RadioButtonList_EU.Add(MainData.main_window.Panel_STRIKE600.RadioButton_EU_DownArrow);
            Class_STRIKE600.STRIKE600_RadioButtonList_EU.Add(MainData.main_window.Panel_STRIKE600.RadioButton_EU_RightArrow);
            // The numeric keypad comes next, before the main typing area. NumLock is at 26, and
            // slash, asterisk and minus are at 27 to 29. The keypad digits follow by row from the
            // top: 7-8-9 at 30 to 32, Plus at 33, 4-5-6 at 34 to 36, 1-2-3 at 37 to 39, 0 at 40,
            // comma at 41 and keypad Enter at 42.
            Class_STRIKE600.STRIKE600_RadioButtonList_EU.Add(MainData.main_window.Panel_STRIKE600.RadioButton_EU_NumLock);
            Class_STRIKE600.STRIKE600_RadioButtonList_EU.Add(MainData.main_window.Panel_STRIKE600.RadioButton_EU_KeypadSlash);
            Class_STRIKE600.STRIKE600_RadioButtonList_EU.Add(MainData.main_window.Panel_STRIKE600.RadioButton_EU_KeypadAsterisk);
            Class_STRIKE600.STRIKE600_RadioButtonList_EU.Add(MainData.main_window.Panel_STRIKE600.RadioButton_EU_KeypadMinus);
            Class_STRIKE600.STRIKE600_RadioButtonList_EU.Add(MainData.main_window.Panel_STRIKE600.RadioButton_EU_Keypad7);
            Class_STRIKE600.STRIKE600_RadioButtonList_EU.Add(MainData.main_window.Panel_STRIKE600.RadioButton_EU_Keypad8);
            Class_STRIKE600.STRIKE600_RadioButtonList_EU.Add(MainData.main_window.Panel_STRIKE600.RadioButton_EU_Keypad9);
            Class_STRIKE600.STRIKE600_RadioButtonList_EU.Add(MainData.main_window.Panel_STRIKE600.RadioButton_EU_KeypadPlus);
            Class_STRIKE600.STRIKE600_RadioButtonList_EU.Add(MainData.main_window.Panel_STRIKE600.RadioButton_EU_Keypad4);
            Class_STRIKE600.STRIKE600_RadioButtonList_EU.Add(MainData.main_window.Panel_STRIKE600.RadioButton_EU_Keypad5);
            Class_STRIKE600.STRIKE600_RadioButtonList_EU.Add(MainData.main_window.Panel_STRIKE600.RadioButton_EU_Keypad6);
            Class_STRIKE600.STRIKE600_RadioButtonList_EU.Add(MainData.main_window.Panel_STRIKE600.RadioButton_EU_Keypad1);
            Class_STRIKE600.STRIKE600_RadioButtonList_EU.Add(MainData.main_window.Panel_STRIKE600.RadioButton_EU_Keypad2);
            Class_STRIKE600.STRIKE600_RadioButtonList_EU.Add(MainData.main_window.Panel_STRIKE600.RadioButton_EU_Keypad3);
            Class_STRIKE600.STRIKE600_RadioButtonList_EU.Add(MainData.main_window.Panel_STRIKE600.RadioButton_EU_Keypad0);
            Class_STRIKE600.STRIKE600_RadioButtonList_EU.Add(MainData.main_window.Panel_STRIKE600.RadioButton_EU_KeypadComma);
            Class_STRIKE600.STRIKE600_RadioButtonList_EU.Add(MainData.main_window.Panel_STRIKE600.RadioButton_EU_KeypadEnter);
            // The number row starts here with the grave-accent key at 43. Digits 1 to 9 take 44 to
            // 52, and 0 comes after 9 at 53, as on the key row, followed by minus at 54, equals at
            // 55 and Backspace at 56.
            Class_STRIKE600.STRIKE600_RadioButtonList_EU.Add(MainData.main_window.Panel_STRIKE600.RadioButton_EU_GraveAccentAndTilde);
            Class_STRIKE600.STRIKE600_RadioButtonList_EU.Add(MainData.main_window.Panel_STRIKE600.RadioButton_EU_1);
            Class_STRIKE600.STRIKE600_RadioButtonList_EU.Add(MainData.main_window.Panel_STRIKE600.RadioButton_EU_2);
            Class_STRIKE600.STRIKE600_RadioButtonList_EU.Add(MainData.main_window.Panel_STRIKE600.RadioButton_EU_3);
            Class_STRIKE600.STRIKE600_RadioButtonList_EU.Add(MainData.main_window.Panel_STRIKE600.RadioButton_EU_4);
            Class_STRIKE600.STRIKE600_RadioButtonList_EU.Add(MainData.main_window.Panel_STRIKE600.RadioButton_EU_5);
            Class_STRIKE600.STRIKE600_RadioButtonList_EU.Add(MainData.main_window.Panel_STRIKE600.RadioButton_EU_6);
            Class_STRIKE600.STRIKE600_RadioButtonList_EU.Add(MainData.main_window.Panel_STRIKE600.RadioButton_EU_7);
            Class_STRIKE600.STRIKE600_RadioButtonList_EU.Add(MainData.main_window.Panel_STRIKE600.RadioButton_EU_8);
            Class_STRIKE600.STRIKE600_RadioButtonList_EU.Add(MainData.main_window.Panel_STRIKE600.RadioButton_EU_9);
            Class_STRIKE600.STRIKE600_RadioButtonList_EU.Add(MainData.main_window.Panel_STRIKE600.RadioButton_EU_0);
            Class_STRIKE600.STRIKE600_RadioButtonList_EU.Add(MainData.main_window.Panel_STRIKE600.RadioButton_EU_MinusAndUnderscore);
            Class_STRIKE600.STRIKE600_RadioButtonList_EU.Add(MainData.main_window.Panel_STRIKE600.RadioButton_EU_EqualsAndPlus);
            Class_STRIKE600.STRIKE600_RadioButtonList_EU.Add(MainData.main_window.Panel_STRIKE600.RadioButton_EU_Backspace);
            // Tab at 57 opens the top letter row, Q through P at 58 to 67, with the two bracket
            // keys at 68 and 69. No backslash entry appears in this row; the Backslash button is
            // added near the end instead, at 103.
            Class_STRIKE600.STRIKE600_RadioButtonList_EU.Add(MainData.main_window.Panel_STRIKE600.RadioButton_EU_Tab);
            Class_STRIKE600.STRIKE600_RadioButtonList_EU.Add(MainData.main_window.Panel_STRIKE600.RadioButton_EU_Q);
            Class_STRIKE600.STRIKE600_RadioButtonList_EU.Add(MainData.main_window.Panel_STRIKE600.RadioButton_EU_W);
            Class_STRIKE600.STRIKE600_RadioButtonList_EU.Add(MainData.main_window.Panel_STRIKE600.RadioButton_EU_E);
            Class_STRIKE600.STRIKE600_RadioButtonList_EU.Add(MainData.main_window.Panel_STRIKE600.RadioButton_EU_R);
            Class_STRIKE600.STRIKE600_RadioButtonList_EU.Add(MainData.main_window.Panel_STRIKE600.RadioButton_EU_T);
            Class_STRIKE600.STRIKE600_RadioButtonList_EU.Add(MainData.main_window.Panel_STRIKE600.RadioButton_EU_Y);
            Class_STRIKE600.STRIKE600_RadioButtonList_EU.Add(MainData.main_window.Panel_STRIKE600.RadioButton_EU_U);
            Class_STRIKE600.STRIKE600_RadioButtonList_EU.Add(MainData.main_window.Panel_STRIKE600.RadioButton_EU_I);
            Class_STRIKE600.STRIKE600_RadioButtonList_EU.Add(MainData.main_window.Panel_STRIKE600.RadioButton_EU_O);
            Class_STRIKE600.STRIKE600_RadioButtonList_EU.Add(MainData.main_window.Panel_STRIKE600.RadioButton_EU_P);
            Class_STRIKE600.STRIKE600_RadioButtonList_EU.Add(MainData.main_window.Panel_STRIKE600.RadioButton_EU_BracketLeft);
            Class_STRIKE600.STRIKE600_RadioButtonList_EU.Add(MainData.main_window.Panel_STRIKE600.RadioButton_EU_BracketRight);
            // CapsLock at 70 opens the home row: A through L at 71 to 79, semicolon at 80,
            // apostrophe at 81 and the main Enter at 82. This Enter is a separate entry from the
            // keypad Enter at 42.
            Class_STRIKE600.STRIKE600_RadioButtonList_EU.Add(MainData.main_window.Panel_STRIKE600.RadioButton_EU_CapsLock);
            Class_STRIKE600.STRIKE600_RadioButtonList_EU.Add(MainData.main_window.Panel_STRIKE600.RadioButton_EU_A);
            Class_STRIKE600.STRIKE600_RadioButtonList_EU.Add(MainData.main_window.Panel_STRIKE600.RadioButton_EU_S);
            Class_STRIKE600.STRIKE600_RadioButtonList_EU.Add(MainData.main_window.Panel_STRIKE600.RadioButton_EU_D);
            Class_STRIKE600.STRIKE600_RadioButtonList_EU.Add(MainData.main_window.Panel_STRIKE600.RadioButton_EU_F);
            Class_STRIKE600.STRIKE600_RadioButtonList_EU.Add(MainData.main_window.Panel_STRIKE600.RadioButton_EU_G);
            Class_STRIKE600.STRIKE600_RadioButtonList_EU.Add(MainData.main_window.Panel_STRIKE600.RadioButton_EU_H);
            Class_STRIKE600.STRIKE600_RadioButtonList_EU.Add(MainData.main_window.Panel_STRIKE600.RadioButton_EU_J);
            Class_STRIKE600.STRIKE600_RadioButtonList_EU.Add(MainData.main_window.Panel_STRIKE600.RadioButton_EU_K);
            Class_STRIKE600.STRIKE600_RadioButtonList_EU.Add(MainData.main_window.Panel_STRIKE600.RadioButton_EU_L);
            Class_STRIKE600.STRIKE600_RadioButtonList_EU.Add(MainData.main_window.Panel_STRIKE600.RadioButton_EU_SemicolonAndColon);
            Class_STRIKE600.STRIKE600_RadioButtonList_EU.Add(MainData.main_window.Panel_STRIKE600.RadioButton_EU_ApostropheAndDoubleQuote);
            Class_STRIKE600.STRIKE600_RadioButtonList_EU.Add(MainData.main_window.Panel_STRIKE600.RadioButton_EU_Enter);
            // LeftShift at 83 opens the bottom letter row: Z through M at 84 to 90, then comma,
            // period and slash at 91 to 93 and RightShift at 94.
            Class_STRIKE600.STRIKE600_RadioButtonList_EU.Add(MainData.main_window.Panel_STRIKE600.RadioButton_EU_LeftShift);
            Class_STRIKE600.STRIKE600_RadioButtonList_EU.Add(MainData.main_window.Panel_STRIKE600.RadioButton_EU_Z);
            Class_STRIKE600.STRIKE600_RadioButtonList_EU.Add(MainData.main_window.Panel_STRIKE600.RadioButton_EU_X);
            Class_STRIKE600.STRIKE600_RadioButtonList_EU.Add(MainData.main_window.Panel_STRIKE600.RadioButton_EU_C);
            Class_STRIKE600.STRIKE600_RadioButtonList_EU.Add(MainData.main_window.Panel_STRIKE600.RadioButton_EU_V);
            Class_STRIKE600.STRIKE600_RadioButtonList_EU.Add(MainData.main_window.Panel_STRIKE600.RadioButton_EU_B);
            Class_STRIKE600.STRIKE600_RadioButtonList_EU.Add(MainData.main_window.Panel_STRIKE600.RadioButton_EU_N);
            Class_STRIKE600.STRIKE600_RadioButtonList_EU.Add(MainData.main_window.Panel_STRIKE600.RadioButton_EU_M);
            Class_STRIKE600.STRIKE600_RadioButtonList_EU.Add(MainData.main_window.Panel_STRIKE600.RadioButton_EU_CommaAndLessThan);

            // The blank line above does not affect the order; PeriodAndBiggerThan follows the
            // comma key directly at index 92.
            Class_STRIKE600.STRIKE600_RadioButtonList_EU.Add(MainData.main_window.Panel_STRIKE600.RadioButton_EU_PeriodAndBiggerThan);
            Class_STRIKE600.STRIKE600_RadioButtonList_EU.Add(MainData.main_window.Panel_STRIKE600.RadioButton_EU_SlashAndQuestionMark);
            Class_STRIKE600.STRIKE600_RadioButtonList_EU.Add(MainData.main_window.Panel_STRIKE600.RadioButton_EU_RightShift);
            // The bottom modifier row runs left to right: LeftCtrl 95, LeftGui 96, LeftAlt 97,
            // Space 98, RightAlt 99, RightGui 100, RightCtrl 101.
            Class_STRIKE600.STRIKE600_RadioButtonList_EU.Add(MainData.main_window.Panel_STRIKE600.RadioButton_EU_LeftCtrl);
            Class_STRIKE600.STRIKE600_RadioButtonList_EU.Add(MainData.main_window.Panel_STRIKE600.RadioButton_EU_LeftGui);
            Class_STRIKE600.STRIKE600_RadioButtonList_EU.Add(MainData.main_window.Panel_STRIKE600.RadioButton_EU_LeftAlt);
            Class_STRIKE600.STRIKE600_RadioButtonList_EU.Add(MainData.main_window.Panel_STRIKE600.RadioButton_EU_Space);
            Class_STRIKE600.STRIKE600_RadioButtonList_EU.Add(MainData.main_window.Panel_STRIKE600.RadioButton_EU_RightAlt);
            Class_STRIKE600.STRIKE600_RadioButtonList_EU.Add(MainData.main_window.Panel_STRIKE600.RadioButton_EU_RightGui);
            Class_STRIKE600.STRIKE600_RadioButtonList_EU.Add(MainData.main_window.Panel_STRIKE600.RadioButton_EU_RightCtrl);
            // These three entries come after the modifier row rather than with the letter rows: MM
            // at 102, Backslash at 103 and TildeHashtag at 104. A lookup for Backslash or
            // TildeHashtag must therefore use these high indices, not a position inside the typing
            // rows.
            Class_STRIKE600.STRIKE600_RadioButtonList_EU.Add(MainData.main_window.Panel_STRIKE600.RadioButton_EU_MM);
            Class_STRIKE600.STRIKE600_RadioButtonList_EU.Add(MainData.main_window.Panel_STRIKE600.RadioButton_EU_Backslash);
            Class_STRIKE600.STRIKE600_RadioButtonList_EU.Add(MainData.main_window.Panel_STRIKE600.RadioButton_EU_TildeHashtag);
            // The four last buttons, back, play_pause, next and mute, end the list at indices 105
            // to 108. Mute at 108 is the last valid index, so the list's Count after the method is
            // 109.
            Class_STRIKE600.STRIKE600_RadioButtonList_EU.Add(MainData.main_window.Panel_STRIKE600.RadioButton_EU_back);
            Class_STRIKE600.STRIKE600_RadioButtonList_EU.Add(MainData.main_window.Panel_STRIKE600.RadioButton_EU_play_pause);
            Class_STRIKE600.STRIKE600_RadioButtonList_EU.Add(MainData.main_window.Panel_STRIKE600.RadioButton_EU_next);
            Class_STRIKE600.STRIKE600_RadioButtonList_EU.Add(MainData.main_window.Panel_STRIKE600.RadioButton_EU_mute);
         
        }

    }
}
