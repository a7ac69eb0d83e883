/*
 * Fills the STRIKE PRO WIRELESS panel's List_Device_Path with that panel's key members, all
 * reached through the shared MainData.main_window, in one fixed order. The single method empties
 * the collection and then appends the members group by group: the top function group, the number
 * group, three letter groups and the bottom modifier group, then navigation, arrow, keypad
 * operator, keypad digit and media groups, and finally two _Copy members. Nothing is returned, so
 * the result exists only in the panel's collection, and the order of the Add calls is the order of
 * the entries. MainData.main_window must be set before the call, because every line dereferences
 * it and a null there throws NullReferenceException.
 */
using System.Windows;

namespace UC_Mystic_Light
{
    public static partial class Multimedia
    {
        /// <summary>
        /// Takes no input and returns nothing; its whole effect is the new content of
        /// List_Device_Path. It makes 110 Add calls in total, so with an insertion-ordered
        /// collection the positions run from 0 (Path_EU_Escape) to 109 (Path_EU_Z_Copy). Each line
        /// walks the full MainData.main_window.Panel_STRIKE_PRO_WIRELESS chain again, and each
        /// member is read at the moment of its own call, so the values that go in are the ones the
        /// panel holds while this runs.
        /// </summary>
        public static void List_StrikePro_Path_EU_Init()
        {
            // Emptying first makes the method repeatable. With an appending collection such as
            // List<T>, a second call without this line would add a second set of 110 entries after
            // the first set instead of rebuilding the same sequence.
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Clear();

            // 1 EU
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_EU_Escape);
            // F1 to F12 follow Escape, so with insertion order F1 sits at position 1 and F12 at
            // 12. PrintScreen, ScrollLock and PauseBreak then take 13 to 15, which makes this
            // first group 16 entries long.
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_EU_F1);
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_EU_F2);
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_EU_F3);
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_EU_F4);
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_EU_F5);
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_EU_F6);
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_EU_F7);
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_EU_F8);
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_EU_F9);
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_EU_F10);
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_EU_F11);
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_EU_F12);
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_EU_PrintScreen);
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_EU_ScrollLock);
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_EU_PauseBreak);

            // 2 EU
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_EU_GraveAccentAndTilde);
            // The number group starts at position 16 with the grave accent key. The digits run 1
            // through 9 and then 0, so Path_EU_1 is 17 and Path_EU_0 is 26, not 16. Minus, equals
            // and Backspace close the group at 29.
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_EU_1);
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_EU_2);
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_EU_3);
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_EU_4);
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_EU_5);
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_EU_6);
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_EU_7);
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_EU_8);
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_EU_9);
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_EU_0);
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_EU_MinusAndUnderscore);
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_EU_EqualsAndPlus);
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_EU_Backspace);

            // 3 EU
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_EU_Tab);
            // Tab takes position 30, and the letters Q to P follow at 31 to 40 in keyboard order
            // rather than alphabetical order. The two brackets take 41 and 42.
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_EU_Q);
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_EU_W);
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_EU_E);
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_EU_R);
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_EU_T);
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_EU_Y);
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_EU_U);
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_EU_I);
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_EU_O);
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_EU_P);
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_EU_BracketLeft);
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_EU_BracketRight);
            // The group closes with Path_Backslash at position 43. Unlike its neighbours, this
            // member's name has no EU_ part, so it is read from the panel under that name.
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_Backslash);

            // 4 EU
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_EU_CapsLock);
            // CapsLock is position 44 and A to L run from 45 to 53. Semicolon, apostrophe and
            // Enter end the group at 56, so this group has 13 entries, one fewer than each of the
            // two groups above it.
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_EU_A);
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_EU_S);
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_EU_D);
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_EU_F);
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_EU_G);
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_EU_H);
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_EU_J);
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_EU_K);
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_EU_L);
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_EU_SemicolonAndColon);
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_EU_ApostropheAndDoubleQuote);
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_EU_Enter);

            // 5 EU
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_EU_LeftShift);
            // Left Shift is 57 and the letters Z to M fill 58 to 64. Comma, period and slash take
            // 65 to 67, and Right Shift closes the group at 68.
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_EU_Z);
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_EU_X);
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_EU_C);
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_EU_V);
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_EU_B);
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_EU_N);
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_EU_M);
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_EU_CommaAndLessThan);
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_EU_PeriodAndBiggerThan);
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_EU_SlashAndQuestionMark);
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_EU_RightShift);

            // 6 EU
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_EU_LeftCtrl);
            // The bottom group has eight entries, from 69 (LeftCtrl) to 76 (RightCtrl). FN sits at
            // 75, between RightGui at 74 and RightCtrl, so reordering these lines changes which
            // member lands at each of those positions.
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_EU_LeftGui);
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_EU_LeftAlt);
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_EU_Space);
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_EU_RightAlt);
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_EU_RightGui);
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_EU_FN);
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_EU_RightCtrl);

            // 7 EU
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_EU_Insert);
            // Insert, Home and PageUp come before Delete, End and PageDown, so the group spans 77
            // to 82, with Delete at 80.
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_EU_Home);
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_EU_PageUp);
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_EU_Delete);
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_EU_End);
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_EU_PageDown);

            // 8 EU
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_EU_UpArrow);
            // Up comes first, followed by left, down and right, which gives positions 83, 84, 85
            // and 86 in that order.
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_EU_LeftArrow);
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_EU_DownArrow);
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_EU_RightArrow);

            // 9 EU
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_EU_NumLock);
            // The keypad operator group has seven entries, 87 to 93, and ends with
            // Path_EU_KeypadComma after KeypadEnter. The keypad digits are kept apart in the next
            // group.
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_EU_KeypadSlash);
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_EU_KeypadAsterisk);
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_EU_KeypadMinus);
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_EU_KeypadPlus);
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_EU_KeypadEnter);
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_EU_KeypadComma);

            // 10 EU
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_EU_Keypad1);
            // Keypad digits go 1 to 9 and then 0, so Path_EU_Keypad1 is 94 and Path_EU_Keypad0 is
            // 103, the last entry of the group.
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_EU_Keypad2);
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_EU_Keypad3);
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_EU_Keypad4);
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_EU_Keypad5);
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_EU_Keypad6);
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_EU_Keypad7);
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_EU_Keypad8);
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_EU_Keypad9);
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_EU_Keypad0);

            // 11 EU
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_EU_Mute);
            // The media group starts with Mute at 104, and Backward, Pause and Forward follow at
            // 105 to 107. Path_EU_Pause here is a different member from Path_EU_PauseBreak, which
            // sits at 15 in the first group.
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_EU_Backward);
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_EU_Pause);
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_EU_Forward);

            // After the numbered groups, two more members are appended with no group label.
            // Path_EU_ApostropheAndDoubleQuote_Copy goes in at 108, while the plain
            // Path_EU_ApostropheAndDoubleQuote stays at 55, so both are in the collection.
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_EU_ApostropheAndDoubleQuote_Copy);

            // Path_EU_Z_Copy is the last Add, at 109, and Path_EU_Z remains at 58. A new member
            // appended below this line would take 110 and leave every earlier position unchanged,
            // whereas one inserted higher up shifts every later entry along by one.
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_EU_Z_Copy);
        }
    }
}
