/*
 * Builds two ordered collections of the keyboard radio buttons on the main window's GK50LP panel,
 * one for the EU layout and one for the JP layout, held in static members of Class_GK50LP. Each
 * method empties its target collection and then adds the panel's buttons one at a time in a fixed
 * sequence, so a button's position in the collection comes only from the order of the Add calls.
 * Both methods read the buttons through MainData.main_window at the moment they run, so they can
 * only succeed once that window and its Panel_GK50LP exist. The two sequences hold the same keys
 * in the same order for their first 103 entries; after that the EU list adds 2 more buttons and
 * the JP list adds 6.
 */
using System.Windows;
using System.Windows.Controls;
using CommonAPI;

namespace UC_Dynamic
{
    public static partial class Multimedia
    {
        /// <summary>
        /// Fills Class_GK50LP.GK50_RadioButtonList_EU with 105 buttons, from index 0 (Escape) to
        /// index 104 (Code42). Each button's index is the position of its Add call after the Clear:
        /// F12 is the thirteenth Add and lands at index 12, and Space is the ninety-ninth and lands
        /// at index 98. Inserting, removing or reordering an Add shifts the index of every button
        /// after it. Any position-based lookup elsewhere would then find a different key.
        /// </summary>
        public static void List_GK50LP_EU()
        {
            // Clearing first makes every call rebuild the collection from nothing. Calling the
            // method twice therefore leaves the same 105 entries, instead of appending a second
            // copy of the sequence after the first.
            Class_GK50LP.GK50_RadioButtonList_EU.Clear();
            // Every Add reads MainData.main_window.Panel_GK50LP. If the window or the panel is
            // null when this runs, this first Add throws NullReferenceException after the Clear
            // has already run, which leaves the collection empty rather than holding its earlier
            // contents.
            Class_GK50LP.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP.RadioButton_EU_Escape);
            // F1 to F12 take indices 1 to 12, so a function key's number equals its index. For
            // example, F5 is at index 5.
            Class_GK50LP.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP.RadioButton_EU_F1);
            Class_GK50LP.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP.RadioButton_EU_F2);
            Class_GK50LP.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP.RadioButton_EU_F3);
            Class_GK50LP.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP.RadioButton_EU_F4);
            Class_GK50LP.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP.RadioButton_EU_F5);
            Class_GK50LP.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP.RadioButton_EU_F6);
            Class_GK50LP.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP.RadioButton_EU_F7);
            Class_GK50LP.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP.RadioButton_EU_F8);
            Class_GK50LP.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP.RadioButton_EU_F9);
            Class_GK50LP.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP.RadioButton_EU_F10);
            Class_GK50LP.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP.RadioButton_EU_F11);
            Class_GK50LP.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP.RadioButton_EU_F12);
            // PrintScreen, ScrollLock and PauseBreak occupy indices 13, 14 and 15 in that order.
            Class_GK50LP.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP.RadioButton_EU_PrintScreen);
            Class_GK50LP.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP.RadioButton_EU_ScrollLock);
            Class_GK50LP.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP.RadioButton_EU_PauseBreak);
            // Insert, Home and PageUp take indices 16 to 18. Delete, End and PageDown follow at 19
            // to 21.
            Class_GK50LP.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP.RadioButton_EU_Insert);
            Class_GK50LP.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP.RadioButton_EU_Home);
            Class_GK50LP.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP.RadioButton_EU_PageUp);
            Class_GK50LP.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP.RadioButton_EU_Delete);
            Class_GK50LP.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP.RadioButton_EU_End);
            Class_GK50LP.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP.RadioButton_EU_PageDown);
            // The arrows take indices 22 to 25 in the order up, left, down, right. Up is at 22 and
            // Right at 25.
            Class_GK50LP.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP.RadioButton_EU_UpArrow);
            Class_GK50LP.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP.RadioButton_EU_LeftArrow);
            Class_GK50LP.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP.RadioButton_EU_DownArrow);
            Class_GK50LP.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP.RadioButton_EU_RightArrow);
            // The keypad takes indices 26 to 42. NumLock, slash, asterisk and minus are at 26 to
            // 29; 7, 8, 9 and plus are at 30 to 33; 4, 5 and 6 are at 34 to 36; 1, 2 and 3 are at
            // 37 to 39; 0 is at 40, comma at 41 and keypad Enter at 42.
            Class_GK50LP.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP.RadioButton_EU_NumLock);
            Class_GK50LP.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP.RadioButton_EU_KeypadSlash);
            Class_GK50LP.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP.RadioButton_EU_KeypadAsterisk);
            Class_GK50LP.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP.RadioButton_EU_KeypadMinus);
            // Keypad digits are not at consecutive indices in numeric order. Keypad7 is at 30 but
            // Keypad1 is at 37 and Keypad0 is at 40, so a keypad digit's index cannot be computed
            // from its value.
            Class_GK50LP.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP.RadioButton_EU_Keypad7);
            Class_GK50LP.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP.RadioButton_EU_Keypad8);
            Class_GK50LP.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP.RadioButton_EU_Keypad9);
            Class_GK50LP.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP.RadioButton_EU_KeypadPlus);
            Class_GK50LP.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP.RadioButton_EU_Keypad4);
            Class_GK50LP.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP.RadioButton_EU_Keypad5);
            Class_GK50LP.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP.RadioButton_EU_Keypad6);
            Class_GK50LP.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP.RadioButton_EU_Keypad1);
            Class_GK50LP.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP.RadioButton_EU_Keypad2);
            Class_GK50LP.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP.RadioButton_EU_Keypad3);
            Class_GK50LP.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP.RadioButton_EU_Keypad0);
            Class_GK50LP.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP.RadioButton_EU_KeypadComma);
            Class_GK50LP.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP.RadioButton_EU_KeypadEnter);
            // The main block starts here at index 43 and continues row by row. Grave/tilde is at
            // 43, digits 1 to 9 are at 44 to 52 (digit d at 43 + d, so 5 is at 48), 0 is at 53,
            // minus at 54, equals at 55 and Backspace at 56.
            Class_GK50LP.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP.RadioButton_EU_GraveAccentAndTilde);
            Class_GK50LP.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP.RadioButton_EU_1);
            Class_GK50LP.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP.RadioButton_EU_2);
            Class_GK50LP.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP.RadioButton_EU_3);
            Class_GK50LP.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP.RadioButton_EU_4);
            Class_GK50LP.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP.RadioButton_EU_5);
            Class_GK50LP.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP.RadioButton_EU_6);
            Class_GK50LP.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP.RadioButton_EU_7);
            Class_GK50LP.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP.RadioButton_EU_8);
            Class_GK50LP.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP.RadioButton_EU_9);
            Class_GK50LP.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP.RadioButton_EU_0);
            Class_GK50LP.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP.RadioButton_EU_MinusAndUnderscore);
            Class_GK50LP.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP.RadioButton_EU_EqualsAndPlus);
            Class_GK50LP.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP.RadioButton_EU_Backspace);
            // Tab is at 57, Q through P are at 58 to 67 in keyboard order (Q 58, W 59, up to P
            // 67), and the left and right brackets are at 68 and 69.
            Class_GK50LP.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP.RadioButton_EU_Tab);
            Class_GK50LP.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP.RadioButton_EU_Q);
            Class_GK50LP.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP.RadioButton_EU_W);
            Class_GK50LP.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP.RadioButton_EU_E);
            Class_GK50LP.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP.RadioButton_EU_R);
            Class_GK50LP.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP.RadioButton_EU_T);
            Class_GK50LP.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP.RadioButton_EU_Y);
            Class_GK50LP.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP.RadioButton_EU_U);
            Class_GK50LP.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP.RadioButton_EU_I);
            Class_GK50LP.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP.RadioButton_EU_O);
            Class_GK50LP.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP.RadioButton_EU_P);
            Class_GK50LP.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP.RadioButton_EU_BracketLeft);
            Class_GK50LP.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP.RadioButton_EU_BracketRight);
            // CapsLock is at 70, A through L are at 71 to 79, semicolon at 80, apostrophe at 81
            // and Enter at 82.
            Class_GK50LP.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP.RadioButton_EU_CapsLock);
            Class_GK50LP.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP.RadioButton_EU_A);
            Class_GK50LP.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP.RadioButton_EU_S);
            Class_GK50LP.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP.RadioButton_EU_D);
            Class_GK50LP.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP.RadioButton_EU_F);
            Class_GK50LP.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP.RadioButton_EU_G);
            Class_GK50LP.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP.RadioButton_EU_H);
            Class_GK50LP.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP.RadioButton_EU_J);
            Class_GK50LP.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP.RadioButton_EU_K);
            Class_GK50LP.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP.RadioButton_EU_L);
            Class_GK50LP.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP.RadioButton_EU_SemicolonAndColon);
            Class_GK50LP.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP.RadioButton_EU_ApostropheAndDoubleQuote);
            // This Enter at index 82 is a different field and a different entry from KeypadEnter
            // at index 42. Code that looks up "Enter" must pick the right one of the two.
            Class_GK50LP.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP.RadioButton_EU_Enter);
            // LeftShift is at 83, Z through M are at 84 to 90, comma at 91, period at 92, slash at
            // 93 and RightShift at 94.
            Class_GK50LP.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP.RadioButton_EU_LeftShift);
            Class_GK50LP.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP.RadioButton_EU_Z);
            Class_GK50LP.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP.RadioButton_EU_X);
            Class_GK50LP.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP.RadioButton_EU_C);
            Class_GK50LP.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP.RadioButton_EU_V);
            Class_GK50LP.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP.RadioButton_EU_B);
            Class_GK50LP.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP.RadioButton_EU_N);
            Class_GK50LP.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP.RadioButton_EU_M);
            Class_GK50LP.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP.RadioButton_EU_CommaAndLessThan);
            Class_GK50LP.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP.RadioButton_EU_PeriodAndBiggerThan);
            Class_GK50LP.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP.RadioButton_EU_SlashAndQuestionMark);
            Class_GK50LP.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP.RadioButton_EU_RightShift);
            // The bottom row runs left to right from index 95. LeftCtrl is at 95, LeftGui 96,
            // LeftAlt 97, Space 98, RightAlt 99, RightGui 100 and RightCtrl 101.
            Class_GK50LP.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP.RadioButton_EU_LeftCtrl);
            Class_GK50LP.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP.RadioButton_EU_LeftGui);
            Class_GK50LP.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP.RadioButton_EU_LeftAlt);
            Class_GK50LP.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP.RadioButton_EU_Space);
            Class_GK50LP.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP.RadioButton_EU_RightAlt);
            Class_GK50LP.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP.RadioButton_EU_RightGui);
            Class_GK50LP.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP.RadioButton_EU_RightCtrl);
            // dragon is at index 102, the last index where the EU and JP sequences hold the same
            // key.
            Class_GK50LP.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP.RadioButton_EU_dragon);
            // The EU sequence differs from the JP one only from here on. Code45 goes to index 103
            // and Code42 to index 104, so Code45 comes first even though its number is higher.
            // These are the final two entries, giving a count of 105.
            Class_GK50LP.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP.RadioButton_EU_Code45);
            Class_GK50LP.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP.RadioButton_EU_Code42);
        }

        /// <summary>
        /// Builds Class_GK50LP.GK50_RadioButtonList_JP the same way as the EU method, with 109
        /// buttons. Indices 0 to 102 hold the same keys in the same order as the EU list, for
        /// example Escape at 0, Space at 98 and dragon at 102. An index below 103 therefore names
        /// the same key in both collections. Only the tail differs.
        /// </summary>
        public static void List_GK50LP_JP()
        {
            // As in the EU method, clearing makes a repeated call leave exactly the 109 buttons
            // added below. A null MainData.main_window or panel throws on the next Add after this
            // Clear has emptied the collection.
            Class_GK50LP.GK50_RadioButtonList_JP.Clear();
            // The buttons come from the JP-prefixed fields of Panel_GK50LP, not the EU-prefixed
            // ones. Each layout's collection is built from its own set of fields.
            Class_GK50LP.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP.RadioButton_JP_Escape);
            Class_GK50LP.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP.RadioButton_JP_F1);
            Class_GK50LP.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP.RadioButton_JP_F2);
            Class_GK50LP.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP.RadioButton_JP_F3);
            Class_GK50LP.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP.RadioButton_JP_F4);
            Class_GK50LP.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP.RadioButton_JP_F5);
            Class_GK50LP.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP.RadioButton_JP_F6);
            Class_GK50LP.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP.RadioButton_JP_F7);
            Class_GK50LP.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP.RadioButton_JP_F8);
            Class_GK50LP.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP.RadioButton_JP_F9);
            Class_GK50LP.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP.RadioButton_JP_F10);
            Class_GK50LP.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP.RadioButton_JP_F11);
            Class_GK50LP.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP.RadioButton_JP_F12);
            Class_GK50LP.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP.RadioButton_JP_PrintScreen);
            Class_GK50LP.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP.RadioButton_JP_ScrollLock);
            Class_GK50LP.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP.RadioButton_JP_PauseBreak);
            Class_GK50LP.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP.RadioButton_JP_Insert);
            Class_GK50LP.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP.RadioButton_JP_Home);
            Class_GK50LP.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP.RadioButton_JP_PageUp);
            Class_GK50LP.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP.RadioButton_JP_Delete);
            Class_GK50LP.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP.RadioButton_JP_End);
            Class_GK50LP.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP.RadioButton_JP_PageDown);
            Class_GK50LP.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP.RadioButton_JP_UpArrow);
            Class_GK50LP.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP.RadioButton_JP_LeftArrow);
            Class_GK50LP.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP.RadioButton_JP_DownArrow);
            Class_GK50LP.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP.RadioButton_JP_RightArrow);
            // As in the EU list, the keypad takes indices 26 to 42 here in the same row-by-row
            // order. NumLock is at 26, Keypad0 at 40 and KeypadEnter at 42.
            Class_GK50LP.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP.RadioButton_JP_NumLock);
            Class_GK50LP.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP.RadioButton_JP_KeypadSlash);
            Class_GK50LP.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP.RadioButton_JP_KeypadAsterisk);
            Class_GK50LP.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP.RadioButton_JP_KeypadMinus);
            Class_GK50LP.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP.RadioButton_JP_Keypad7);
            Class_GK50LP.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP.RadioButton_JP_Keypad8);
            Class_GK50LP.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP.RadioButton_JP_Keypad9);
            Class_GK50LP.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP.RadioButton_JP_KeypadPlus);
            Class_GK50LP.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP.RadioButton_JP_Keypad4);
            Class_GK50LP.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP.RadioButton_JP_Keypad5);
            Class_GK50LP.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP.RadioButton_JP_Keypad6);
            Class_GK50LP.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP.RadioButton_JP_Keypad1);
            Class_GK50LP.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP.RadioButton_JP_Keypad2);
            Class_GK50LP.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP.RadioButton_JP_Keypad3);
            Class_GK50LP.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP.RadioButton_JP_Keypad0);
            Class_GK50LP.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP.RadioButton_JP_KeypadComma);
            Class_GK50LP.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP.RadioButton_JP_KeypadEnter);
            // From here to the end of the bottom row, this sequence matches the EU one button for
            // button, starting with grave/tilde at 43. The shared indices 0 to 102 stay equal only
            // while both methods add the same keys in the same order. A change to one sequence
            // needs the same change in the other to keep them aligned.
            Class_GK50LP.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP.RadioButton_JP_GraveAccentAndTilde);
            Class_GK50LP.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP.RadioButton_JP_1);
            Class_GK50LP.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP.RadioButton_JP_2);
            Class_GK50LP.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP.RadioButton_JP_3);
            Class_GK50LP.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP.RadioButton_JP_4);
            Class_GK50LP.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP.RadioButton_JP_5);
            Class_GK50LP.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP.RadioButton_JP_6);
            Class_GK50LP.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP.RadioButton_JP_7);
            Class_GK50LP.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP.RadioButton_JP_8);
            Class_GK50LP.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP.RadioButton_JP_9);
            Class_GK50LP.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP.RadioButton_JP_0);
            Class_GK50LP.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP.RadioButton_JP_MinusAndUnderscore);
            Class_GK50LP.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP.RadioButton_JP_EqualsAndPlus);
            Class_GK50LP.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP.RadioButton_JP_Backspace);
            Class_GK50LP.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP.RadioButton_JP_Tab);
            Class_GK50LP.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP.RadioButton_JP_Q);
            Class_GK50LP.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP.RadioButton_JP_W);
            Class_GK50LP.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP.RadioButton_JP_E);
            Class_GK50LP.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP.RadioButton_JP_R);
            Class_GK50LP.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP.RadioButton_JP_T);
            Class_GK50LP.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP.RadioButton_JP_Y);
            Class_GK50LP.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP.RadioButton_JP_U);
            Class_GK50LP.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP.RadioButton_JP_I);
            Class_GK50LP.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP.RadioButton_JP_O);
            Class_GK50LP.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP.RadioButton_JP_P);
            Class_GK50LP.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP.RadioButton_JP_BracketLeft);
            Class_GK50LP.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP.RadioButton_JP_BracketRight);
            Class_GK50LP.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP.RadioButton_JP_CapsLock);
            Class_GK50LP.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP.RadioButton_JP_A);
            Class_GK50LP.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP.RadioButton_JP_S);
            Class_GK50LP.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP.RadioButton_JP_D);
            Class_GK50LP.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP.RadioButton_JP_F);
            Class_GK50LP.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP.RadioButton_JP_G);
            Class_GK50LP.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP.RadioButton_JP_H);
            Class_GK50LP.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP.RadioButton_JP_J);
            Class_GK50LP.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP.RadioButton_JP_K);
            Class_GK50LP.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP.RadioButton_JP_L);
            Class_GK50LP.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP.RadioButton_JP_SemicolonAndColon);
            Class_GK50LP.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP.RadioButton_JP_ApostropheAndDoubleQuote);
            Class_GK50LP.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP.RadioButton_JP_Enter);
            // The Shift row matches the EU list exactly. LeftShift is at 83, Z to M at 84 to 90,
            // and RightShift at 94.
            Class_GK50LP.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP.RadioButton_JP_LeftShift);
            Class_GK50LP.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP.RadioButton_JP_Z);
            Class_GK50LP.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP.RadioButton_JP_X);
            Class_GK50LP.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP.RadioButton_JP_C);
            Class_GK50LP.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP.RadioButton_JP_V);
            Class_GK50LP.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP.RadioButton_JP_B);
            Class_GK50LP.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP.RadioButton_JP_N);
            Class_GK50LP.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP.RadioButton_JP_M);
            Class_GK50LP.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP.RadioButton_JP_CommaAndLessThan);
            Class_GK50LP.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP.RadioButton_JP_PeriodAndBiggerThan);
            Class_GK50LP.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP.RadioButton_JP_SlashAndQuestionMark);
            Class_GK50LP.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP.RadioButton_JP_RightShift);
            Class_GK50LP.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP.RadioButton_JP_LeftCtrl);
            Class_GK50LP.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP.RadioButton_JP_LeftGui);
            Class_GK50LP.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP.RadioButton_JP_LeftAlt);
            Class_GK50LP.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP.RadioButton_JP_Space);
            Class_GK50LP.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP.RadioButton_JP_RightAlt);
            Class_GK50LP.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP.RadioButton_JP_RightGui);
            Class_GK50LP.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP.RadioButton_JP_RightCtrl);
            // dragon at index 102 is the last entry shared with the EU list. Everything after it
            // exists only in this collection.
            Class_GK50LP.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP.RadioButton_JP_dragon);
            // JP1 to JP6 take indices 103 to 108 in the order of their numeric suffixes, so JPn
            // sits at index 102 + n (JP4 at 106). This list has no Code45 or Code42 entries, and
            // the EU list has no JPn entries.
            Class_GK50LP.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP.RadioButton_JP_JP1);
            Class_GK50LP.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP.RadioButton_JP_JP2);
            Class_GK50LP.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP.RadioButton_JP_JP3);
            Class_GK50LP.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP.RadioButton_JP_JP4);
            Class_GK50LP.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP.RadioButton_JP_JP5);
            // JP6 is the last entry at index 108, so the collection ends with 109 buttons, four
            // more than the EU collection.
            Class_GK50LP.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP.RadioButton_JP_JP6);
        }
    }
}
