/*
 * Fills two static lists in Class_GK50LP with the radio buttons of the GK50LP panel on the main
 * window: one list for the EU layout and one for the JP layout. Each method clears its own list
 * and then appends the buttons in a fixed order. A button's index therefore comes only from where
 * its line sits among the calls. Both methods read MainData.main_window, so they can run only
 * after that window and its Panel_GK50LP exist. The two lists hold the same first 102 keys by
 * name, in the same order, and differ only in what follows.
 */
using System.Windows;
using System.Windows.Controls;
using System.IO.Ports;

//==============
// NAMESPACE
//==============
namespace UC_Mystic_Light
{
    public static partial class Multimedia
    {
        //==========
        // EUROPE 
        //==========
        public static void List_GK50LP_EU()
        {
            // Clearing first makes the method repeatable: a second call rebuilds the list instead
            // of doubling it, and the count stays at 105. Clear runs before main_window is read.
            // So if main_window is null, the list is left empty and a NullReferenceException
            // follows at the first Add.
            Class_GK50LP.GK50_RadioButtonList_EU.Clear();

            // The order of these calls fixes each button's index, starting with Escape at 0.
            // Inserting, removing or moving one line shifts the index of every button after it.
            // Any position-based lookup would then hit a different key.
            Class_GK50LP.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP.RadioButton_EU_Escape);
            // The function keys fill indices 1 to 12 in order, so F-key n sits at index n. For
            // example, F5 is at 5 and F12 is at 12.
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
            // PrintScreen, ScrollLock and PauseBreak take indices 13, 14 and 15, directly after
            // F12.
            Class_GK50LP.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP.RadioButton_EU_PrintScreen);
            Class_GK50LP.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP.RadioButton_EU_ScrollLock);
            Class_GK50LP.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP.RadioButton_EU_PauseBreak);
            // The six-key navigation block takes indices 16 to 21. It runs top row first (Insert,
            // Home, PageUp), then bottom row (Delete, End, PageDown).
            Class_GK50LP.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP.RadioButton_EU_Insert);
            Class_GK50LP.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP.RadioButton_EU_Home);
            Class_GK50LP.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP.RadioButton_EU_PageUp);
            Class_GK50LP.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP.RadioButton_EU_Delete);
            Class_GK50LP.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP.RadioButton_EU_End);
            Class_GK50LP.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP.RadioButton_EU_PageDown);
            // The arrows take indices 22 to 25 in the order Up, Left, Down, Right. This is not the
            // order Left, Right, Up, Down.
            Class_GK50LP.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP.RadioButton_EU_UpArrow);
            Class_GK50LP.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP.RadioButton_EU_LeftArrow);
            Class_GK50LP.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP.RadioButton_EU_DownArrow);
            Class_GK50LP.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP.RadioButton_EU_RightArrow);
            // The keypad starts here at index 26 with NumLock and ends at index 42 with
            // KeypadEnter, 17 buttons in all.
            Class_GK50LP.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP.RadioButton_EU_NumLock);
            Class_GK50LP.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP.RadioButton_EU_KeypadSlash);
            Class_GK50LP.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP.RadioButton_EU_KeypadAsterisk);
            Class_GK50LP.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP.RadioButton_EU_KeypadMinus);
            // Keypad digits are added row by row from the top: 7, 8, 9 and KeypadPlus, then 4, 5,
            // 6, then 1, 2, 3, then 0, KeypadComma and KeypadEnter. So Keypad7 is at 30 and
            // Keypad0 is at 40.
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
            // The main block begins after the keypad. GraveAccentAndTilde is at 43, the digit keys
            // 1 to 0 are at 44 to 53, and MinusAndUnderscore, EqualsAndPlus and Backspace close
            // the row at 54, 55 and 56.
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
            // The Tab row takes 13 slots, from Tab at 57 through BracketRight at 69. Q to P fill
            // 58 to 67.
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
            // The CapsLock row runs from CapsLock at 70 to Enter at 82. A to L fill 71 to 79, and
            // the semicolon and apostrophe keys fill 80 and 81.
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
            Class_GK50LP.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP.RadioButton_EU_Enter);
            // The shift row spans 83 to 94. LeftShift is first, Z to M are at 84 to 90, the comma,
            // period and slash keys are at 91 to 93, and RightShift is at 94.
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
            // The bottom row is seven keys, from LeftCtrl at 95 to RightCtrl at 101, with Space in
            // the middle at 98.
            Class_GK50LP.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP.RadioButton_EU_LeftCtrl);
            Class_GK50LP.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP.RadioButton_EU_LeftGui);
            Class_GK50LP.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP.RadioButton_EU_LeftAlt);
            Class_GK50LP.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP.RadioButton_EU_Space);
            Class_GK50LP.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP.RadioButton_EU_RightAlt);
            Class_GK50LP.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP.RadioButton_EU_RightGui);
            Class_GK50LP.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP.RadioButton_EU_RightCtrl);
            // RadioButton_EU_dragon is at 102, the last index the EU list shares with the JP list.
            // From here on the two layouts add different buttons.
            Class_GK50LP.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP.RadioButton_EU_dragon);
            // RadioButton_EU_Code45 and RadioButton_EU_Code42 take 103 and 104. They end the EU
            // list at 105 entries.
            Class_GK50LP.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP.RadioButton_EU_Code45);
            Class_GK50LP.GK50_RadioButtonList_EU.Add(MainData.main_window.Panel_GK50LP.RadioButton_EU_Code42);
        }

        //========
        // JAPAN 
        //========
        public static void List_GK50LP_JP()
        {
            // The JP list is a separate collection from the EU list, so rebuilding one leaves the
            // other as it was. Clearing first keeps repeated calls at 109 entries. The same null
            // main_window case applies: the list is emptied before any button is read.
            Class_GK50LP.GK50_RadioButtonList_JP.Clear();

            // The JP calls repeat the EU order key for key, Escape at 0 through dragon at 102. An
            // index below 103 therefore names the same key in both lists. Keeping the two
            // sequences in step requires changing both methods together.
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
            // As in the EU list, function key n sits at index n, so F12 is at 12 and PrintScreen
            // follows at 13.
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
            // NumLock opens the JP keypad block at 26. As in the EU list, the block ends with
            // KeypadEnter at 42.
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
            // GraveAccentAndTilde is at 43 and Backspace closes its row at 56, matching the EU
            // indices exactly.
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
            // Tab is at 57 and CapsLock is at 70, the same slots as in the EU list.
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
            // LeftShift is at 83 and RightShift is at 94. This matches the EU list, so the shift
            // row lines up in both layouts.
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
            // The bottom row again holds 95 to 101, from LeftCtrl to RightCtrl.
            Class_GK50LP.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP.RadioButton_JP_LeftCtrl);
            Class_GK50LP.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP.RadioButton_JP_LeftGui);
            Class_GK50LP.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP.RadioButton_JP_LeftAlt);
            Class_GK50LP.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP.RadioButton_JP_Space);
            Class_GK50LP.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP.RadioButton_JP_RightAlt);
            Class_GK50LP.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP.RadioButton_JP_RightGui);
            Class_GK50LP.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP.RadioButton_JP_RightCtrl);
            // RadioButton_JP_dragon is at 102. It is the last entry held in common with the EU
            // list.
            Class_GK50LP.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP.RadioButton_JP_dragon);
            // RadioButton_JP_JP1 to RadioButton_JP_JP6 take indices 103 to 108, in numeric order.
            // The EU list instead ends after two entries at 103 and 104. Code reading past index
            // 104 is valid only for the JP list.
            Class_GK50LP.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP.RadioButton_JP_JP1);
            Class_GK50LP.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP.RadioButton_JP_JP2);
            Class_GK50LP.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP.RadioButton_JP_JP3);
            Class_GK50LP.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP.RadioButton_JP_JP4);
            Class_GK50LP.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP.RadioButton_JP_JP5);
            // RadioButton_JP_JP6 is the last entry, so the JP list ends at 109 buttons, four more
            // than the EU list.
            Class_GK50LP.GK50_RadioButtonList_JP.Add(MainData.main_window.Panel_GK50LP.RadioButton_JP_JP6);
        }
    }
}
