/*
 * Builds ordered lists of on-screen elements for several device panels and leaves them in lists
 * that other code reads. Each method first empties its target list and then appends elements one
 * at a time, so an element's index is fixed by where its Add call sits. The keyboard method fills
 * the panel's own List_Device_Path and picks one of two element sets from a setting read through
 * MainData.GetRegKey. The other methods fill the static List_Zone_Path of a device class from that
 * device's panel. All of them reach the panels through MainData.main_window, so it must hold the
 * window before any call.
 */
using CommonAPI;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using static UC_Mystic_Light.MainData;

namespace UC_Mystic_Light
{
    public static partial class Multimedia
    {
        // STRIKE 700 WIRELESS 8K HE::o(*////▽////*)q

        /// <summary>
        /// リストに登録する処理
        /// </summary>
        public static void List_STRIKE_700_WIRELESS_8K_HE_Init()
        {
            // Emptying the list first makes each call a rebuild, so the list holds only the
            // entries for the setting read now. Without this line, a second call would append
            // after the old entries. For example, US followed by US would give 136 entries, with
            // indices 0 to 67 still holding the first pass's elements. If main_window is null,
            // this first access throws a NullReferenceException before the setting is read.
            MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.List_Device_Path.Clear();

            // Anything but the exact, case-sensitive string "EU", including a missing setting,
            // selects the English (US) layout, as the panel's view and the keyboard's class do;
            // only "EU" falls through to the alternative (EU) layout in the else branch.
            if (MainData.GetRegKey("LED", "Strike700_Language") != "EU")// 参照する言語が英語だったら
            {
                // The US list gets 68 Path_ entries, indices 0 to 67, in call order. The first 14
                // (indices 0 to 13, GraveAccentAndTilde through Backspace) hold the same keys at
                // the same indices as the EU branch, so moving a line here desynchronises the two
                // layouts from that point on.
                MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.Path_GraveAccentAndTilde);
                MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.Path_1);
                MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.Path_2);
                MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.Path_3);
                MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.Path_4);
                MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.Path_5);
                MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.Path_6);
                MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.Path_7);
                MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.Path_8);
                MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.Path_9);
                MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.Path_0);
                MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.Path_MinusAndUnderscore);
                MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.Path_EqualsAndPlus);
                MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.Path_Backspace);
                // Delete sits at index 14 here, right after Backspace, while the EU list has
                // Insert at 14 and Delete at 29. Anything that looks up index 14 or 29 gets a
                // different key depending on the layout setting.
                MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.Path_Delete);
                // Tab through Backslash, indices 15 to 28, match the EU branch index for index.
                MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.Path_Tab);
                MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.Path_Q);
                MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.Path_W);
                MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.Path_E);
                MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.Path_R);
                MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.Path_T);
                MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.Path_Y);
                MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.Path_U);
                MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.Path_I);
                MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.Path_O);
                MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.Path_P);
                MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.Path_BracketLeft);
                MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.Path_BracketRight);
                MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.Path_Backslash);
                // Insert closes the upper block at index 29, the slot that holds Delete in the EU
                // list.
                MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.Path_Insert);
                // CapsLock through LeftShift, indices 30 to 44, again match the EU branch one for
                // one, Enter at 42 and PageUp at 43 included.
                MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.Path_CapsLock);
                MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.Path_A);
                MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.Path_S);
                MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.Path_D);
                MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.Path_F);
                MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.Path_G);
                MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.Path_H);
                MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.Path_J);
                MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.Path_K);
                MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.Path_L);
                MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.Path_SemicolonAndColon);
                MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.Path_ApostropheAndDoubleQuote);
                MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.Path_Enter);
                MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.Path_PageUp);
                MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.Path_LeftShift);
                // Z is at index 45 here, but the EU list puts an extra Z_Copy entry at 45. From Z
                // on, each US key therefore sits one index lower than its EU counterpart: Z is 45
                // against 46, and RightArrow is 67 against 68.
                MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.Path_Z);
                MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.Path_X);
                MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.Path_C);
                MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.Path_V);
                MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.Path_B);
                MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.Path_N);
                MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.Path_M);
                MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.Path_CommaAndLessThan);
                MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.Path_PeriodAndBiggerThan);
                MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.Path_SlashAndQuestionMark);
                MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.Path_RightShift);
                MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.Path_UpArrow);
                MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.Path_PageDown);
                // LeftCtrl, LeftGui, LeftAlt, Space and RightAlt take indices 58 to 62 here and 59
                // to 63 in the EU list, because of the Z_Copy shift.
                MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.Path_LeftCtrl);
                MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.Path_LeftGui);
                MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.Path_LeftAlt);
                MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.Path_Space);
                MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.Path_RightAlt);
                // RightGui, index 63, comes between RightAlt and RightCtrl. The EU list has no
                // RightGui and places RadioButton_dragon at the matching spot, index 64.
                MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.Path_RightGui);
                MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.Path_RightCtrl);
                MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.Path_LeftArrow);
                MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.Path_DownArrow);
                // Last entry, index 67, so the US list ends with a Count of 68.
                MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.Path_RightArrow);
            }
            else
            {
                // The EU list gets 69 RadioButton_ entries, indices 0 to 68, one more than the US
                // list. The list's length and the kind of member it holds (RadioButton_ here,
                // Path_ in the other branch) both depend on which branch ran.
                MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.RadioButton_GraveAccentAndTilde);
                MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.RadioButton_1);
                MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.RadioButton_2);
                MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.RadioButton_3);
                MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.RadioButton_4);
                MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.RadioButton_5);
                MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.RadioButton_6);
                MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.RadioButton_7);
                MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.RadioButton_8);
                MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.RadioButton_9);
                MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.RadioButton_0);
                MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.RadioButton_MinusAndUnderscore);
                MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.RadioButton_EqualsAndPlus);
                MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.RadioButton_Backspace);
                // Insert takes index 14 here, the slot Delete holds in the US list.
                MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.RadioButton_Insert);
                MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.RadioButton_Tab);
                MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.RadioButton_Q);
                MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.RadioButton_W);
                MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.RadioButton_E);
                MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.RadioButton_R);
                MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.RadioButton_T);
                MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.RadioButton_Y);
                MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.RadioButton_U);
                MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.RadioButton_I);
                MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.RadioButton_O);
                MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.RadioButton_P);
                MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.RadioButton_BracketLeft);
                MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.RadioButton_BracketRight);
                MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.RadioButton_Backslash);
                // Delete moves to index 29, after Backslash, where the US list has Insert.
                MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.RadioButton_Delete);
                MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.RadioButton_CapsLock);
                MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.RadioButton_A);
                MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.RadioButton_S);
                MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.RadioButton_D);
                MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.RadioButton_F);
                MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.RadioButton_G);
                MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.RadioButton_H);
                MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.RadioButton_J);
                MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.RadioButton_K);
                MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.RadioButton_L);
                MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.RadioButton_SemicolonAndColon);
                MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.RadioButton_ApostropheAndDoubleQuote);
                MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.RadioButton_Enter);
                MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.RadioButton_PageUp);
                MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.RadioButton_LeftShift);
                // Z_Copy is the extra entry at index 45, between LeftShift (44) and Z (46).
                // Removing or moving it would shift Z through RightArrow down by one and change
                // the list's length from 69 to 68.
                MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.RadioButton_Z_Copy);
                MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.RadioButton_Z);
                MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.RadioButton_X);
                MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.RadioButton_C);
                MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.RadioButton_V);
                MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.RadioButton_B);
                MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.RadioButton_N);
                MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.RadioButton_M);
                MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.RadioButton_CommaAndLessThan);
                MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.RadioButton_PeriodAndBiggerThan);
                MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.RadioButton_SlashAndQuestionMark);
                MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.RadioButton_RightShift);
                MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.RadioButton_UpArrow);
                MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.RadioButton_PageDown);
                MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.RadioButton_LeftCtrl);
                MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.RadioButton_LeftGui);
                MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.RadioButton_LeftAlt);
                MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.RadioButton_Space);
                MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.RadioButton_RightAlt);
                // RadioButton_dragon, index 64, follows RightAlt and precedes RightCtrl, the place
                // RightGui holds one index lower in the US list.
                MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.RadioButton_dragon);
                MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.RadioButton_RightCtrl);
                MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.RadioButton_LeftArrow);
                MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.RadioButton_DownArrow);
                // Last entry, index 68, giving a Count of 69.
                MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.List_Device_Path.Add(MainData.main_window.Panel_STRIKE_700_WIRELESS_8K_HE.RadioButton_RightArrow);
            }
        }

        /// <summary>
        /// Rebuilds Class_GM51's zone list from the GM51 customize panel with three entries: index
        /// 0 path_L, index 1 path_dragon, index 2 path_R.
        /// </summary>
        public static void List_GM51()
        {
            // The list is static on Class_GM51, so the whole program shares one set of entries.
            // Clearing first keeps repeated calls at three entries instead of growing to 6, 9 and
            // so on.
            Class_GM51.List_Zone_Path.Clear();
            // The order L, dragon, R fixes the indices, so swapping two of these Add calls swaps
            // which element is found at 0, 1 or 2.
            Class_GM51.List_Zone_Path.Add(MainData.main_window.Panel_GM51_Customize.path_L);
            Class_GM51.List_Zone_Path.Add(MainData.main_window.Panel_GM51_Customize.path_dragon);
            Class_GM51.List_Zone_Path.Add(MainData.main_window.Panel_GM51_Customize.path_R);
        }

        /// <summary>
        /// Follows the same three-step build as List_GM51, but reads the GM51W panel and writes
        /// Class_GM51W's list. The two devices keep separate lists with the same index layout: 0 L,
        /// 1 dragon, 2 R.
        /// </summary>
        public static void List_GM51W()
        {
            Class_GM51W.List_Zone_Path.Clear();
            Class_GM51W.List_Zone_Path.Add(MainData.main_window.Panel_GM51W_Customize.path_L);
            Class_GM51W.List_Zone_Path.Add(MainData.main_window.Panel_GM51W_Customize.path_dragon);
            Class_GM51W.List_Zone_Path.Add(MainData.main_window.Panel_GM51W_Customize.path_R);
        }

        /// <summary>
        /// Fills Class_VERSA300Elite's static zone list from its own customize panel in the same
        /// three-entry order as the GM51 methods. The Clear keeps Count at 3 after each call.
        /// </summary>
        public static void List_VERSA300Elite()
        {
            Class_VERSA300Elite.List_Zone_Path.Clear();
            Class_VERSA300Elite.List_Zone_Path.Add(MainData.main_window.Panel_VERSA300Elite_Customize.path_L);
            Class_VERSA300Elite.List_Zone_Path.Add(MainData.main_window.Panel_VERSA300Elite_Customize.path_dragon);
            Class_VERSA300Elite.List_Zone_Path.Add(MainData.main_window.Panel_VERSA300Elite_Customize.path_R);
        }

        /// <summary>
        /// Follows the same pattern for Class_VERSA_WIRELESS_MLG_EDITION: it clears the list, then
        /// adds path_L, path_dragon and path_R at indices 0, 1 and 2 from
        /// Panel_VERSA_WIRELESS_MLG_EDITION_Customize.
        /// </summary>
        public static void List_VERSA_WIRELESS_MLG_EDITION()
        {
            Class_VERSA_WIRELESS_MLG_EDITION.List_Zone_Path.Clear();
            Class_VERSA_WIRELESS_MLG_EDITION.List_Zone_Path.Add(MainData.main_window.Panel_VERSA_WIRELESS_MLG_EDITION_Customize.path_L);
            Class_VERSA_WIRELESS_MLG_EDITION.List_Zone_Path.Add(MainData.main_window.Panel_VERSA_WIRELESS_MLG_EDITION_Customize.path_dragon);
            Class_VERSA_WIRELESS_MLG_EDITION.List_Zone_Path.Add(MainData.main_window.Panel_VERSA_WIRELESS_MLG_EDITION_Customize.path_R);
        }

        /// <summary>
        /// Unlike the other zone methods, this one adds only two entries, LED_zone1 at index 0 and
        /// LED_zone2 at index 1. It takes them from Panel_Liberator rather than from a customize
        /// panel.
        /// </summary>
        public static void List_Liberator()
        {
            // Clearing first keeps the static list at exactly two entries however many times the
            // method runs.
            Class_Liberator.List_Zone_Path.Clear();
            Class_Liberator.List_Zone_Path.Add(MainData.main_window.Panel_Liberator.LED_zone1);
            Class_Liberator.List_Zone_Path.Add(MainData.main_window.Panel_Liberator.LED_zone2);
        }
    }
}
