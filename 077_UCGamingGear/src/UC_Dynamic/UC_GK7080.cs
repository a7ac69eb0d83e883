/*
 * Rebuilds one of six collections of this control's per-key radio buttons, each held by the shared
 * device object reached through DataCenter._MainWindow.Device_Keyboard_GK7080. RadioButtonList
 * reads that object's Language value and picks one case out of GK80 or GK70 combined with US, EU
 * or JP. It then clears that case's collection and appends the key controls of that layout in a
 * fixed written order. The collections belong to the device object rather than to this control, so
 * any code reaching the object through DataCenter sees what this method wrote. Language must
 * already hold the wanted layout before the call, because only the matching collection is touched
 * and the other five keep their earlier contents.
 */
using CommonAPI;
using System.Windows.Controls;
using static LightningBolt.ShineColor.Model.Interfaces.EffectBaseInterface;
using System.Windows;

namespace UC_Dynamic
{
    public partial class UC_GK7080 : UserControl
    {
        #region ShinnyManager()
        /// <summary>
        /// Takes no arguments and returns nothing. Its whole result is the new contents of one
        /// collection on the device object. The controls it appends are fields of this UserControl,
        /// and each Add appends whatever the field references at the moment of the call. The method
        /// therefore only gives a useful result once those fields hold their controls. Each case
        /// follows the same pattern: one Clear, then one Add per key in a fixed order. Because the
        /// order of the Add lines is the only thing that decides an entry's position, moving,
        /// inserting or removing one line changes the position of every entry after it.
        /// </summary>
        private void RadioButtonList()
        {
            // Language alone selects the case. The switch has no default branch, so a value that
            // matches none of the six labels runs no case: no collection is cleared or filled, and
            // the call has no visible effect. Language is read once, here. If it changes while the
            // call runs, the work does not move to another collection. The receiver chain
            // DataCenter._MainWindow.Device_Keyboard_GK7080 is written out again on every Clear
            // and Add line below, so it is re-evaluated each time rather than captured once.
            switch (DataCenter._MainWindow.Device_Keyboard_GK7080.Language)
            {
                // GK80 US case. The 102 Add calls that follow leave the collection with exactly
                // 102 entries in written order. Counting from zero, entry 0 is the Escape control
                // and entry 101 is the main Enter control.
                case Class_Keyboard_GK7080.EnumLanguage.GK80_US:
                    // Clearing first keeps the size fixed across repeated calls. Without it, a
                    // second call with the same Language would append the same 102 controls again
                    // after the first set, doubling the count to 204. Every position from 102
                    // upward would then hold a repeat of an earlier control.
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Clear();

                    // Escape is entry 0 and F1 through F12 follow as entries 1 to 12. These
                    // top-row positions are shared by all six cases, so entries 0 to 15 line up
                    // across every layout.
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_Escape);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_F1);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_F2);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_F3);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_F4);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_F5);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_F6);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_F7);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_F8);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_F9);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_F10);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_F11);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_F12);
                    // PrintScreen, ScrollLock and PauseBreak close the top row as entries 13, 14
                    // and 15, directly after F12 at entry 12.
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_PrintScreen);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_ScrollLock);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_PauseBreak);
                    // The number row starts at entry 16 with GraveAccentAndTilde. Digits follow as
                    // entries 17 (for 1) through 26 (for 0), so 0 is appended after 9 rather than
                    // in numeric order before 1.
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_GraveAccentAndTilde);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_1);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_2);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_3);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_4);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_5);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_6);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_7);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_8);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_9);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_0);
                    // MinusAndUnderscore and EqualsAndPlus are entries 27 and 28, and Backspace at
                    // entry 29 ends the number row's run.
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_MinusAndUnderscore);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_EqualsAndPlus);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_Backspace);
                    // Insert, Home and PageUp take entries 30 to 32. They are appended between
                    // Backspace and Tab, so the editing-cluster controls are interleaved with the
                    // main rows instead of forming one run of their own.
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_Insert);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_Home);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_PageUp);
                    // Tab starts the next run at entry 33, and Q through P take entries 34 to 43.
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_Tab);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_Q);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_W);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_E);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_R);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_T);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_Y);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_U);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_I);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_O);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_P);
                    // BracketLeft, BracketRight and Backslash are entries 44, 45 and 46, which
                    // keeps Delete at entry 47. The EU case has no third control in this run, so
                    // its del falls to 46 instead.
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_BracketLeft);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_BracketRight);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_Backslash);
                    // Delete, End and PageDown take entries 47 to 49. Like Insert, Home and
                    // PageUp, they sit between two main-row runs.
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_Delete);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_End);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_PageDown);
                    // CapsLock is entry 50 and A through L are entries 51 to 59. No Enter control
                    // is appended in this run; the main Enter is held back until the very last Add
                    // of the case.
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_CapsLock);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_A);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_S);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_D);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_F);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_G);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_H);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_J);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_K);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_L);
                    // SemicolonAndColon and ApostropheAndDoubleQuote are entries 60 and 61. After
                    // them this case goes straight to LeftShift, whereas the EU case appends its
                    // EUR1 control at this spot.
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_SemicolonAndColon);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_ApostropheAndDoubleQuote);
                    // LeftShift is entry 62. Then come Z through M as 63 to 69, the three
                    // punctuation controls as 70 to 72, and RightShift as 73.
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_LeftShift);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_Z);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_X);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_C);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_V);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_B);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_N);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_M);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_CommaAndLessThan);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_PeriodAndBiggerThan);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_SlashAndQuestionMark);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_RightShift);
                    // UpArrow, entry 74, is appended right after RightShift and before the
                    // bottom-row modifiers. The other three arrows come later, as entries 81 to
                    // 83.
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_UpArrow);
                    // The bottom row runs LeftCtrl 75, LeftGui 76, LeftAlt 77, Space 78, RightAlt
                    // 79 and RightCtrl 80. That makes six entries between UpArrow and LeftArrow,
                    // against nine in the JP cases.
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_LeftCtrl);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_LeftGui);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_LeftAlt);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_Space);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_RightAlt);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_RightCtrl);
                    // LeftArrow, DownArrow and RightArrow are entries 81, 82 and 83. Up to this
                    // point the GK70 US case appends its own controls at the same positions.
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_LeftArrow);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_DownArrow);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_RightArrow);
                    // The keypad block has seventeen controls, from NumLock at entry 84 to
                    // KeypadComma at entry 100. Only the GK80 cases have such a block. The GK70 US
                    // case has no keypad Adds, which is why its count is 85, exactly 102 minus 17.
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_NumLock);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_KeypadSlash);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_KeypadAsterisk);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_KeypadMinus);
                    // Keypad controls are appended as 7, 8, 9 and KeypadPlus, then 4, 5, 6, then
                    // 1, 2, 3 and KeypadEnter, then 0 and KeypadComma. Traced through: Slash 85,
                    // Asterisk 86, Minus 87, Keypad7 88, KeypadPlus 91, Keypad1 95, KeypadEnter
                    // 98, Keypad0 99.
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_Keypad7);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_Keypad8);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_Keypad9);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_KeypadPlus);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_Keypad4);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_Keypad5);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_Keypad6);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_Keypad1);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_Keypad2);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_Keypad3);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_KeypadEnter);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_Keypad0);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_KeypadComma);
                    // The main Enter is the final Add, at entry 101, placed after the whole keypad
                    // block. So the collection's last entry is Enter, not KeypadComma, and the
                    // count is 102.
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US.Add(GK80_RadioButton_US_Enter);
                    // The break ends this case; C# does not allow one non-empty case to run on
                    // into the next. The EU and JP collections for GK80, and all three GK70
                    // collections, keep whatever they held before this call.
                    break;
                // GK80 EU case. It makes 103 Adds, one more than GK80 US, with ESC at entry 0 and
                // enter at entry 102. Its controls are separate fields with their own names
                // (prtscn, scrlk, leftparentheses and so on), so this layout needs its own full
                // run of Adds rather than reusing the US fields.
                case Class_Keyboard_GK7080.EnumLanguage.GK80_EU:
                    // Emptied before the 103 appends below, so a repeated call leaves 103 entries
                    // rather than 206.
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Clear();
                    // ESC is entry 0 and F1 to F12 are entries 1 to 12, the same top-row positions
                    // the US case uses.
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_ESC);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_F1);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_F2);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_F3);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_F4);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_F5);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_F6);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_F7);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_F8);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_F9);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_F10);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_F11);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_F12);
                    // prtscn, scrlk and pause are entries 13, 14 and 15, directly after F12.
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_prtscn);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_scrlk);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_pause);
                    // earthworm opens the number row at entry 16, the position GraveAccentAndTilde
                    // holds in the US list. Digits 1 to 0 follow as entries 17 to 26.
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_earthworm);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_1);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_2);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_3);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_4);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_5);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_6);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_7);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_8);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_9);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_0);
                    // minus and plus are entries 27 and 28, and backspace is 29. Then come ins,
                    // home and pgup as 30 to 32, still matching the US positions.
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_minus);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_plus);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_backspace);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_ins);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_home);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_pgup);
                    // tab is entry 33 and Q to P are entries 34 to 43.
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_tab);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_Q);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_W);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_E);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_R);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_T);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_Y);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_U);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_I);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_O);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_P);
                    // leftparentheses and rightparentheses are entries 44 and 45. No third control
                    // follows them in this run, so del falls to entry 46 instead of the US 47.
                    // Every later entry then sits one place lower than its US counterpart until
                    // EUR1 evens the count.
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_leftparentheses);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_rightparentheses);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_del);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_end);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_pgdn);
                    // caps is entry 49 and A to L are entries 50 to 58, each one below its US
                    // position; for example, A is 50 here against 51 in the US list.
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_caps);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_A);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_S);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_D);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_F);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_G);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_H);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_J);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_K);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_L);
                    // colon and doublequotes are entries 59 and 60.
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_colon);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_doublequotes);
                    // EUR1, at entry 61, is appended between doublequotes and leftshift. That
                    // brings leftshift back to entry 62, the same index LeftShift has in the US
                    // list.
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_EUR1);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_leftshift);
                    // EUR2, appended between leftshift and Z, is entry 63. From here on every
                    // entry sits one place higher than in the US list; for example, Z is 64
                    // against 63 and rightshift is 74 against 73.
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_EUR2);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_Z);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_X);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_C);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_V);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_B);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_N);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_M);
                    // less, more and question are entries 71 to 73, followed by rightshift at 74.
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_less);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_more);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_question);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_rightshift);
                    // up is entry 75, again placed before the bottom row. The row itself runs
                    // leftctrl 76, win 77, leftalt 78, space 79, rightalt 80 and rightctrl 81.
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_up);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_leftctrl);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_win);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_leftalt);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_space);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_rightalt);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_rightctrl);
                    // left, down and right are entries 82 to 84.
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_left);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_down);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_right);
                    // The seventeen keypad entries run from num at 85 to num_del at 101, in the
                    // same order as the US keypad. num_add is 92 and num_enter is 99.
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_num);
                    // num_question is the second keypad entry, at 86, in the slot KeypadSlash
                    // holds in the US list.
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_num_question);                 
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_num_multi);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_num_minus);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_num_7);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_num_8);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_num_9);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_num_add);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_num_4);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_num_5);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_num_6);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_num_1);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_num_2);               
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_num_3);               
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_num_enter);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_num_0);
                    // num_del, at entry 101, is the last keypad entry, in the slot where the US
                    // keypad has KeypadComma.
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_num_del);
                    // enter is the last Add, at entry 102, so this case ends with 103 entries.
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU.Add(GK80_RadioButton_EU_enter);
                    // Leaving here leaves the GK80 US and JP collections as they were. If Language
                    // held the US value on an earlier call, that collection still holds its 102
                    // entries.
                    break;
                // GK80 JP case. It makes 106 Adds, the most of any case, with ESC at entry 0 and
                // enter at entry 105.
                case Class_Keyboard_GK7080.EnumLanguage.GK80_JP:
                    // Emptied first, as in the other cases, so the count after the call is exactly
                    // 106 however many times the method ran before with the same Language.
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Clear();
                    // ESC through pause take entries 0 to 15, the same top-row positions as the
                    // other GK80 cases.
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_ESC);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_F1);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_F2);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_F3);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_F4);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_F5);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_F6);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_F7);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_F8);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_F9);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_F10);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_F11);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_F12);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_prtscn);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_scrlk);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_pause);
                    // HalfAndFull is entry 16, the number-row slot the US list fills with
                    // GraveAccentAndTilde and the EU list with earthworm. Digits follow as 17 to
                    // 26.
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_HalfAndFull);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_1);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_2);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_3);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_4);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_5);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_6);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_7);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_8);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_9);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_0);
                    // minus at 27 and plus at 28 match the EU list. Or at entry 29 is an extra
                    // control in this run, so backspace moves to 30, and ins, home, pgup and tab
                    // move to 31 to 34.
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_minus);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_plus);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_Or);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_backspace);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_ins);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_home);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_pgup);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_tab);
                    // Q to P are entries 35 to 44, each one above its US position.
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_Q);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_W);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_E);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_R);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_T);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_Y);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_U);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_I);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_O);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_P);
                    // Mouse, at entry 45, follows P. leftparentheses at 46 is the only other
                    // control before del, so del lands on 47, the same index Delete has in the US
                    // list.
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_Mouse);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_leftparentheses);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_del);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_end);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_pgdn);
                    // caps is 50 and A to L are 51 to 59, again matching the US positions.
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_caps);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_A);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_S);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_D);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_F);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_G);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_H);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_J);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_K);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_L);
                    // colon, Semicolon and rightparentheses take entries 60 to 62. The EU case
                    // appends rightparentheses right after leftparentheses, but this case appends
                    // it after Semicolon, so leftshift comes at 63.
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_colon);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_Semicolon);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_rightparentheses);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_leftshift);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_Z);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_X);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_C);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_V);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_B);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_N);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_M);
                    // Z to M are 64 to 70, and less, more and question are 71 to 73, the same
                    // indices as in the EU list.
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_less);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_more);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_question);
                    // Backslash, at entry 74, is a fourth punctuation control before rightshift,
                    // which therefore lands at 75.
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_Backslash);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_rightshift);
                    // up is entry 76. The bottom row that follows holds nine controls, entries 77
                    // to 84, instead of six, because Unchange, Change and Unknow are appended
                    // around space.
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_up);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_leftctrl);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_win);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_leftalt);
                    // Unchange (80) comes before space (81), and Change (82) and Unknow (83) come
                    // after it, so rightctrl ends the row at 84.
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_Unchange);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_space);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_Change);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_Unknow);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_rightctrl);
                    // left, down and right are entries 85 to 87.
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_left);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_down);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_right);
                    // The keypad block runs from num at 88 to num_del at 104, with the same
                    // seventeen controls and order as the EU keypad. num_add is 95 and num_enter
                    // is 102.
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_num);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_num_question);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_num_multi);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_num_minus);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_num_7);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_num_8);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_num_9);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_num_add);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_num_4);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_num_5);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_num_6);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_num_1);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_num_2);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_num_3);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_num_enter);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_num_0);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_num_del);
                    // enter is the last Add, at entry 105, leaving 106 entries.
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP.Add(GK80_RadioButton_JP_enter);
                    // Only the GK80 JP collection was changed by this case. The GK80 US and EU
                    // collections, and every GK70 collection, keep their earlier contents.
                    break;
                // GK70 US case. It makes 85 Adds of GK70_ fields into GK70_RadioButtonList_US, so
                // it never touches any GK80 collection, even the one for the same region. Entry
                // 84, the last, is enter.
                case Class_Keyboard_GK7080.EnumLanguage.GK70_US:
                    // Emptied before the 85 appends. Skipping this would let a second call grow
                    // the collection to 170 entries.
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US.Clear();

                    // ESC through right occupy entries 0 to 83, the same positions the GK80 US
                    // case uses for its first 84 entries. Only the final entry's position differs,
                    // because there is no keypad block before it.
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US.Add(GK70_RadioButton_US_ESC);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US.Add(GK70_RadioButton_US_F1);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US.Add(GK70_RadioButton_US_F2);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US.Add(GK70_RadioButton_US_F3);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US.Add(GK70_RadioButton_US_F4);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US.Add(GK70_RadioButton_US_F5);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US.Add(GK70_RadioButton_US_F6);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US.Add(GK70_RadioButton_US_F7);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US.Add(GK70_RadioButton_US_F8);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US.Add(GK70_RadioButton_US_F9);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US.Add(GK70_RadioButton_US_F10);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US.Add(GK70_RadioButton_US_F11);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US.Add(GK70_RadioButton_US_F12);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US.Add(GK70_RadioButton_US_prtscn);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US.Add(GK70_RadioButton_US_scrlk);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US.Add(GK70_RadioButton_US_pause);
                    // earthworm is entry 16, where GK80 US appends GraveAccentAndTilde. The two US
                    // cases therefore share positions but not field names at this slot.
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US.Add(GK70_RadioButton_US_earthworm);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US.Add(GK70_RadioButton_US_1);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US.Add(GK70_RadioButton_US_2);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US.Add(GK70_RadioButton_US_3);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US.Add(GK70_RadioButton_US_4);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US.Add(GK70_RadioButton_US_5);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US.Add(GK70_RadioButton_US_6);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US.Add(GK70_RadioButton_US_7);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US.Add(GK70_RadioButton_US_8);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US.Add(GK70_RadioButton_US_9);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US.Add(GK70_RadioButton_US_0);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US.Add(GK70_RadioButton_US_minus);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US.Add(GK70_RadioButton_US_plus);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US.Add(GK70_RadioButton_US_backspace);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US.Add(GK70_RadioButton_US_ins);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US.Add(GK70_RadioButton_US_home);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US.Add(GK70_RadioButton_US_pgup);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US.Add(GK70_RadioButton_US_tab);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US.Add(GK70_RadioButton_US_Q);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US.Add(GK70_RadioButton_US_W);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US.Add(GK70_RadioButton_US_E);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US.Add(GK70_RadioButton_US_R);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US.Add(GK70_RadioButton_US_T);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US.Add(GK70_RadioButton_US_Y);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US.Add(GK70_RadioButton_US_U);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US.Add(GK70_RadioButton_US_I);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US.Add(GK70_RadioButton_US_O);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US.Add(GK70_RadioButton_US_P);
                    // leftparentheses, rightparentheses and or take entries 44 to 46, the GK80 US
                    // positions of BracketLeft, BracketRight and Backslash. This keeps del at 47,
                    // as in GK80 US.
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US.Add(GK70_RadioButton_US_leftparentheses);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US.Add(GK70_RadioButton_US_rightparentheses);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US.Add(GK70_RadioButton_US_or);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US.Add(GK70_RadioButton_US_del);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US.Add(GK70_RadioButton_US_end);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US.Add(GK70_RadioButton_US_pgdn);
                    // caps is entry 50 and A to L are 51 to 59.
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US.Add(GK70_RadioButton_US_caps);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US.Add(GK70_RadioButton_US_A);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US.Add(GK70_RadioButton_US_S);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US.Add(GK70_RadioButton_US_D);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US.Add(GK70_RadioButton_US_F);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US.Add(GK70_RadioButton_US_G);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US.Add(GK70_RadioButton_US_H);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US.Add(GK70_RadioButton_US_J);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US.Add(GK70_RadioButton_US_K);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US.Add(GK70_RadioButton_US_L);
                    // colon and doublequotes are 60 and 61, followed directly by leftshift at 62
                    // with no EUR1-style control between them.
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US.Add(GK70_RadioButton_US_colon);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US.Add(GK70_RadioButton_US_doublequotes);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US.Add(GK70_RadioButton_US_leftshift);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US.Add(GK70_RadioButton_US_Z);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US.Add(GK70_RadioButton_US_X);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US.Add(GK70_RadioButton_US_C);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US.Add(GK70_RadioButton_US_V);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US.Add(GK70_RadioButton_US_B);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US.Add(GK70_RadioButton_US_N);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US.Add(GK70_RadioButton_US_M);
                    // less, more and question are 70 to 72, and rightshift is 73.
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US.Add(GK70_RadioButton_US_less);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US.Add(GK70_RadioButton_US_more);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US.Add(GK70_RadioButton_US_question);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US.Add(GK70_RadioButton_US_rightshift);
                    // up, at 74, again comes before the six-control bottom row, which runs from
                    // leftctrl at 75 to rightctrl at 80.
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US.Add(GK70_RadioButton_US_up);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US.Add(GK70_RadioButton_US_leftctrl);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US.Add(GK70_RadioButton_US_win);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US.Add(GK70_RadioButton_US_leftalt);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US.Add(GK70_RadioButton_US_space);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US.Add(GK70_RadioButton_US_rightalt);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US.Add(GK70_RadioButton_US_rightctrl);
                    // left, down and right are entries 81 to 83.
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US.Add(GK70_RadioButton_US_left);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US.Add(GK70_RadioButton_US_down);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US.Add(GK70_RadioButton_US_right);
                    // enter is the last Add, at entry 84. With no keypad it directly follows
                    // right, whereas GK80 US puts seventeen keypad entries between them and ends
                    // at 101.
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US.Add(GK70_RadioButton_US_enter);
                    break;
                // GK70 EU case. It makes 86 Adds, one more than GK70 US because of the EUR1 and
                // EUR2 controls, with ESC at entry 0 and enter at 85.
                case Class_Keyboard_GK7080.EnumLanguage.GK70_EU:
                    // Cleared first so a repeated call leaves 86 entries, not 172.
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU.Clear();
                    // Entries 0 to 84 follow the same sequence of positions as the GK80 EU case up
                    // to right. The two EU cases differ only in having or lacking the keypad block
                    // before enter.
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU.Add(GK70_RadioButton_EU_ESC);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU.Add(GK70_RadioButton_EU_F1);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU.Add(GK70_RadioButton_EU_F2);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU.Add(GK70_RadioButton_EU_F3);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU.Add(GK70_RadioButton_EU_F4);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU.Add(GK70_RadioButton_EU_F5);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU.Add(GK70_RadioButton_EU_F6);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU.Add(GK70_RadioButton_EU_F7);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU.Add(GK70_RadioButton_EU_F8);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU.Add(GK70_RadioButton_EU_F9);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU.Add(GK70_RadioButton_EU_F10);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU.Add(GK70_RadioButton_EU_F11);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU.Add(GK70_RadioButton_EU_F12);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU.Add(GK70_RadioButton_EU_prtscn);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU.Add(GK70_RadioButton_EU_scrlk);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU.Add(GK70_RadioButton_EU_pause);
                    // earthworm at 16 opens the number row. Then come 1 to 0 at 17 to 26, minus at
                    // 27, plus at 28 and backspace at 29.
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU.Add(GK70_RadioButton_EU_earthworm);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU.Add(GK70_RadioButton_EU_1);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU.Add(GK70_RadioButton_EU_2);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU.Add(GK70_RadioButton_EU_3);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU.Add(GK70_RadioButton_EU_4);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU.Add(GK70_RadioButton_EU_5);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU.Add(GK70_RadioButton_EU_6);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU.Add(GK70_RadioButton_EU_7);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU.Add(GK70_RadioButton_EU_8);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU.Add(GK70_RadioButton_EU_9);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU.Add(GK70_RadioButton_EU_0);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU.Add(GK70_RadioButton_EU_minus);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU.Add(GK70_RadioButton_EU_plus);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU.Add(GK70_RadioButton_EU_backspace);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU.Add(GK70_RadioButton_EU_ins);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU.Add(GK70_RadioButton_EU_home);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU.Add(GK70_RadioButton_EU_pgup);
                    // tab is entry 33 and Q to P are 34 to 43.
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU.Add(GK70_RadioButton_EU_tab);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU.Add(GK70_RadioButton_EU_Q);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU.Add(GK70_RadioButton_EU_W);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU.Add(GK70_RadioButton_EU_E);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU.Add(GK70_RadioButton_EU_R);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU.Add(GK70_RadioButton_EU_T);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU.Add(GK70_RadioButton_EU_Y);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU.Add(GK70_RadioButton_EU_U);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU.Add(GK70_RadioButton_EU_I);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU.Add(GK70_RadioButton_EU_O);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU.Add(GK70_RadioButton_EU_P);
                    // leftparentheses and rightparentheses, at 44 and 45, are followed directly by
                    // del, which therefore falls to 46, one below the GK70 US del.
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU.Add(GK70_RadioButton_EU_leftparentheses);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU.Add(GK70_RadioButton_EU_rightparentheses);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU.Add(GK70_RadioButton_EU_del);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU.Add(GK70_RadioButton_EU_end);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU.Add(GK70_RadioButton_EU_pgdn);
                    // caps is 49 and A to L are 50 to 58, each one below GK70 US.
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU.Add(GK70_RadioButton_EU_caps);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU.Add(GK70_RadioButton_EU_A);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU.Add(GK70_RadioButton_EU_S);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU.Add(GK70_RadioButton_EU_D);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU.Add(GK70_RadioButton_EU_F);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU.Add(GK70_RadioButton_EU_G);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU.Add(GK70_RadioButton_EU_H);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU.Add(GK70_RadioButton_EU_J);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU.Add(GK70_RadioButton_EU_K);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU.Add(GK70_RadioButton_EU_L);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU.Add(GK70_RadioButton_EU_colon);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU.Add(GK70_RadioButton_EU_doublequotes);
                    // EUR1, at 61, sits between doublequotes and leftshift, which returns
                    // leftshift to 62.
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU.Add(GK70_RadioButton_EU_EUR1);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU.Add(GK70_RadioButton_EU_leftshift);
                    // EUR2, at 63, sits between leftshift and Z, which moves every later entry one
                    // place above GK70 US. Traced through: rightshift is 74, up is 75, and the
                    // bottom row runs 76 to 81.
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU.Add(GK70_RadioButton_EU_EUR2);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU.Add(GK70_RadioButton_EU_Z);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU.Add(GK70_RadioButton_EU_X);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU.Add(GK70_RadioButton_EU_C);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU.Add(GK70_RadioButton_EU_V);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU.Add(GK70_RadioButton_EU_B);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU.Add(GK70_RadioButton_EU_N);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU.Add(GK70_RadioButton_EU_M);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU.Add(GK70_RadioButton_EU_less);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU.Add(GK70_RadioButton_EU_more);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU.Add(GK70_RadioButton_EU_question);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU.Add(GK70_RadioButton_EU_rightshift);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU.Add(GK70_RadioButton_EU_up);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU.Add(GK70_RadioButton_EU_leftctrl);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU.Add(GK70_RadioButton_EU_win);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU.Add(GK70_RadioButton_EU_leftalt);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU.Add(GK70_RadioButton_EU_space);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU.Add(GK70_RadioButton_EU_rightalt);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU.Add(GK70_RadioButton_EU_rightctrl);
                    // left, down and right take entries 82 to 84.
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU.Add(GK70_RadioButton_EU_left);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU.Add(GK70_RadioButton_EU_down);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU.Add(GK70_RadioButton_EU_right);
                    // enter closes the list at 85, giving 86 entries.
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU.Add(GK70_RadioButton_EU_enter);
                    break;
                // GK70 JP case. It makes 89 Adds, the largest GK70 list, with ESC at entry 0 and
                // Enter at entry 88.
                case Class_Keyboard_GK7080.EnumLanguage.GK70_JP:
                    // Cleared first so the collection ends with exactly 89 entries after each
                    // call.
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP.Clear();
                    // ESC to pause take entries 0 to 15, as in every case.
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP.Add(GK70_RadioButton_JP_ESC);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP.Add(GK70_RadioButton_JP_F1);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP.Add(GK70_RadioButton_JP_F2);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP.Add(GK70_RadioButton_JP_F3);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP.Add(GK70_RadioButton_JP_F4);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP.Add(GK70_RadioButton_JP_F5);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP.Add(GK70_RadioButton_JP_F6);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP.Add(GK70_RadioButton_JP_F7);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP.Add(GK70_RadioButton_JP_F8);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP.Add(GK70_RadioButton_JP_F9);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP.Add(GK70_RadioButton_JP_F10);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP.Add(GK70_RadioButton_JP_F11);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP.Add(GK70_RadioButton_JP_F12);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP.Add(GK70_RadioButton_JP_prtscn);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP.Add(GK70_RadioButton_JP_scrlk);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP.Add(GK70_RadioButton_JP_pause);
                    // HalfAndFull at 16 and the digits at 17 to 26 match the GK80 JP positions.
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP.Add(GK70_RadioButton_JP_HalfAndFull);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP.Add(GK70_RadioButton_JP_1);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP.Add(GK70_RadioButton_JP_2);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP.Add(GK70_RadioButton_JP_3);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP.Add(GK70_RadioButton_JP_4);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP.Add(GK70_RadioButton_JP_5);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP.Add(GK70_RadioButton_JP_6);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP.Add(GK70_RadioButton_JP_7);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP.Add(GK70_RadioButton_JP_8);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP.Add(GK70_RadioButton_JP_9);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP.Add(GK70_RadioButton_JP_0);
                    // minus at 27 is followed by GraveAccentAndTilde at 28, the slot where GK80 JP
                    // appends plus. Or at 29 then pushes backspace to 30, and ins, home, pgup and
                    // tab to 31 to 34.
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP.Add(GK70_RadioButton_JP_minus);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP.Add(GK70_RadioButton_JP_GraveAccentAndTilde);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP.Add(GK70_RadioButton_JP_Or);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP.Add(GK70_RadioButton_JP_backspace);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP.Add(GK70_RadioButton_JP_ins);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP.Add(GK70_RadioButton_JP_home);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP.Add(GK70_RadioButton_JP_pgup);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP.Add(GK70_RadioButton_JP_tab);
                    // Q to P take entries 35 to 44.
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP.Add(GK70_RadioButton_JP_Q);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP.Add(GK70_RadioButton_JP_W);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP.Add(GK70_RadioButton_JP_E);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP.Add(GK70_RadioButton_JP_R);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP.Add(GK70_RadioButton_JP_T);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP.Add(GK70_RadioButton_JP_Y);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP.Add(GK70_RadioButton_JP_U);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP.Add(GK70_RadioButton_JP_I);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP.Add(GK70_RadioButton_JP_O);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP.Add(GK70_RadioButton_JP_P);
                    // Mouse (45) and leftparentheses (46) follow P, so del lands on 47, with end
                    // and pgdn at 48 and 49.
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP.Add(GK70_RadioButton_JP_Mouse);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP.Add(GK70_RadioButton_JP_leftparentheses);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP.Add(GK70_RadioButton_JP_del);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP.Add(GK70_RadioButton_JP_end);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP.Add(GK70_RadioButton_JP_pgdn);
                    // caps is 50 and A to L are 51 to 59.
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP.Add(GK70_RadioButton_JP_caps);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP.Add(GK70_RadioButton_JP_A);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP.Add(GK70_RadioButton_JP_S);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP.Add(GK70_RadioButton_JP_D);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP.Add(GK70_RadioButton_JP_F);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP.Add(GK70_RadioButton_JP_G);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP.Add(GK70_RadioButton_JP_H);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP.Add(GK70_RadioButton_JP_J);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP.Add(GK70_RadioButton_JP_K);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP.Add(GK70_RadioButton_JP_L);
                    // colon, Semicolon and rightparentheses are 60 to 62, and leftshift is 63.
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP.Add(GK70_RadioButton_JP_colon);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP.Add(GK70_RadioButton_JP_Semicolon);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP.Add(GK70_RadioButton_JP_rightparentheses);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP.Add(GK70_RadioButton_JP_leftshift);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP.Add(GK70_RadioButton_JP_Z);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP.Add(GK70_RadioButton_JP_X);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP.Add(GK70_RadioButton_JP_C);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP.Add(GK70_RadioButton_JP_V);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP.Add(GK70_RadioButton_JP_B);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP.Add(GK70_RadioButton_JP_N);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP.Add(GK70_RadioButton_JP_M);
                    // Z to M are 64 to 70, and less, more and question are 71 to 73.
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP.Add(GK70_RadioButton_JP_less);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP.Add(GK70_RadioButton_JP_more);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP.Add(GK70_RadioButton_JP_question);
                    // Backslash, at 74, precedes rightshift at 75, and up is 76.
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP.Add(GK70_RadioButton_JP_Backslash);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP.Add(GK70_RadioButton_JP_rightshift);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP.Add(GK70_RadioButton_JP_up);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP.Add(GK70_RadioButton_JP_leftctrl);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP.Add(GK70_RadioButton_JP_win);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP.Add(GK70_RadioButton_JP_leftalt);
                    // Unchange (80), space (81), Change (82) and Unknow (83) sit between leftalt
                    // (79) and the right control at 84. This gives the same nine-entry bottom row
                    // as GK80 JP.
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP.Add(GK70_RadioButton_JP_Unchange);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP.Add(GK70_RadioButton_JP_space);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP.Add(GK70_RadioButton_JP_Change);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP.Add(GK70_RadioButton_JP_Unknow);
                    // This field is spelled RightCtrl, where GK80 JP uses rightctrl. Field names
                    // are case-sensitive, so the spelling must be kept as written.
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP.Add(GK70_RadioButton_JP_RightCtrl);
                    // left, down and right are entries 85 to 87.
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP.Add(GK70_RadioButton_JP_left);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP.Add(GK70_RadioButton_JP_down);
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP.Add(GK70_RadioButton_JP_right);
                    // Enter is entry 88, the last, and it directly follows right. GK80 JP instead
                    // has its keypad at entries 88 to 104 and ends with enter at 105.
                    DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP.Add(GK70_RadioButton_JP_Enter);
                    // Whichever case ran, the method returns right after its break. Only that one
                    // collection has changed, and the Language value itself is left as it was
                    // read.
                    break;
            }
        }
        #endregion
    }
}
