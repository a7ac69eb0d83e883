/*
 * Fills the Panel_STRIKE_PRO_WIRELESS panel's List_Device_Path with the panel's per-key Path
 * members, one Add per key, in a fixed sequence that runs from the function row down through the
 * main block, then the navigation cluster, arrows, numeric keypad and four media keys. The method
 * first clears the list, so each call rebuilds it instead of appending to earlier contents. After
 * a call the list holds exactly 108 entries. The position of each key is set only by where its Add
 * call sits, so any code that reads this list by index depends on the order kept here.
 * MainData.main_window must already be assigned before the call, since every statement
 * dereferences it.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;

namespace UC_Mystic_Light
{
    public static partial class Multimedia
    {   /*List_Device_Path Init_Function*/
        /// <summary>
        /// Rebuilds the key-path list from scratch. It takes no input and returns nothing; its
        /// result is the contents and order of List_Device_Path. Calling it twice in a row leaves
        /// the same 108 entries, not 216, because the list is cleared first. If
        /// MainData.main_window or its Panel_STRIKE_PRO_WIRELESS is null, the first statement
        /// throws a NullReferenceException and the list is left as it was.
        /// </summary>
        public static void List_StrikePro_Path_Init()
        {
            // Clearing before adding is what makes the method repeatable. Without it, every later
            // call would append a second copy of all 108 paths, and each index would then have two
            // possible matches.
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Clear();

            // Top row starts here: Escape is index 0 and F1 through F12 follow as indexes 1 to 12,
            // so a function key's index equals its number. For example, F5 is added fifth after
            // Escape and lands at index 5.
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_Escape);
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_F1);
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_F2);
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_F3);
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_F4);
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_F5);
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_F6);
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_F7);
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_F8);
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_F9);
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_F10);
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_F11);
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_F12);
            // PrintScreen, ScrollLock and PauseBreak close the top row at indexes 13, 14 and 15.
            // That brings this first group to 16 entries.
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_PrintScreen);
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_ScrollLock);
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_PauseBreak);

            // Number row begins at index 16 with the grave-accent key. The digits follow in
            // keyboard order, 1 through 9 and then 0, so Path_1 is 17 and Path_0 is 26. Minus,
            // Equals and Backspace take indexes 27 to 29.
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_GraveAccentAndTilde);
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_1);
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_2);
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_3);
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_4);
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_5);
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_6);
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_7);
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_8);
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_9);
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_0);
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_MinusAndUnderscore);
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_EqualsAndPlus);
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_Backspace);
            // Tab opens the letter row at index 30. Q through P follow in keyboard order, from 31
            // to 40, not in alphabetical order. The two brackets and Backslash take indexes 41 to
            // 43.
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_Tab);
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_Q);
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_W);
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_E);
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_R);
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_T);
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_Y);
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_U);
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_I);
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_O);
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_P);
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_BracketLeft);
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_BracketRight);
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_Backslash);
            // CapsLock is index 44. A through L then run from 45 to 53, followed by Semicolon at
            // 54, Apostrophe at 55 and Enter at 56.
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_CapsLock);
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_A);
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_S);
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_D);
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_F);
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_G);
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_H);
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_J);
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_K);
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_L);
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_SemicolonAndColon);
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_ApostropheAndDoubleQuote);
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_Enter);
            // LeftShift is index 57. Z through M run from 58 to 64, then Comma, Period and Slash
            // take 65 to 67, and RightShift takes 68.
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_LeftShift);
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_Z);
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_X);
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_C);
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_V);
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_B);
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_N);
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_M);
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_CommaAndLessThan);
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_PeriodAndBiggerThan);
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_SlashAndQuestionMark);
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_RightShift);
            // Bottom row follows physical left-to-right order: LeftCtrl 69, LeftGui 70, LeftAlt
            // 71, Space 72, RightAlt 73 and RightGui 74. This placement matters when adding a key,
            // because inserting anywhere above shifts every later index by one.
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_LeftCtrl);
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_LeftGui);
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_LeftAlt);
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_Space);
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_RightAlt);
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_RightGui);
            // FN sits between RightGui and RightCtrl, at index 75, matching its physical position
            // rather than being grouped with the other modifiers. RightCtrl at 76 is the last
            // entry of the main block, which holds 77 keys in total (0 to 76).
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_FN);
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_RightCtrl);

            // Navigation cluster, top row then bottom row: Insert 77, Home 78, PageUp 79, Delete
            // 80, End 81, PageDown 82.
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_Insert);
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_Home);
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_PageUp);
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_Delete);
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_End);
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_PageDown);

            // Arrow keys are added in the order Up, Left, Down, Right, which gives indexes 83, 84,
            // 85 and 86. This is not left-to-right order, so code that expects LeftArrow first
            // would read UpArrow instead.
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_UpArrow);
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_LeftArrow);
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_DownArrow);
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_RightArrow);

            // Keypad operator keys come before the keypad digits: NumLock 87, Slash 88, Asterisk
            // 89, Minus 90, Plus 91 and Enter 92.
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_NumLock);
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_KeypadSlash);
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_KeypadAsterisk);
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_KeypadMinus);
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_KeypadPlus);
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_KeypadEnter);
            // KeypadComma is appended after KeypadEnter at index 93, so it ends the operator group
            // instead of sitting among the digits.
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_KeypadComma);

            // Keypad digits run from 1 to 9 and then 0, as on the number row. Keypad1 is index 94
            // and Keypad9 is 102.
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_Keypad1);
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_Keypad2);
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_Keypad3);
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_Keypad4);
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_Keypad5);
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_Keypad6);
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_Keypad7);
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_Keypad8);
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_Keypad9);
            // Keypad0 comes last among the digits, at index 103, not before Keypad1. A digit d
            // from 1 to 9 is therefore at 93 + d, while 0 is at 103.
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_Keypad0);

            // Four media keys end the list: Mute 104, Backward 105, Pause 106 and Forward 107. Any
            // new key appended after Forward would take index 108 without shifting the existing
            // ones.
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_Mute);
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_Backward);
            // Path_Pause is a separate entry from Path_PauseBreak at index 15, so the list has two
            // distinct pause-named keys at 15 and 106.
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_Pause);
            MainData.main_window.Panel_STRIKE_PRO_WIRELESS.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_PRO_WIRELESS.Path_Forward);
        }
    }
}
