/*
 * Gives the keyboard panel's key shapes a hover highlight and removes it when the pointer leaves.
 * The EU and JP enter handlers turn the sender Path's name into a fixed position and store it in a
 * static index field on Class_GK50LP_TKL. They then restyle the list element at that position with
 * a faint white fill, a 4-unit white outline and full opacity. The US, EU and JP leave handlers
 * ignore the sender and use the stored index to repaint that element from its row in a per-layout
 * table, dim it to 0.4 and drop the outline unless the row's flag column is 1. The enter handler
 * must therefore run before the matching leave handler, and each name's position must match both
 * the shape list and the table row.
 */
using System.Windows.Threading;
using System.Media;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Input;
using System.IO;
using Newtonsoft.Json;
using System.IO.Compression;

namespace UC_Mystic_Light.Animation_3rd
{
    public partial class UC_Panel_GK50LP_TKL : UserControl
    {
        #region Mouse Events
        #region EU
        /// <summary>
        /// Runs when the pointer enters an EU key shape. The sender must be a
        /// System.Windows.Shapes.Path, or the cast throws InvalidCastException. The name picks a
        /// position from 0 to 87, 88 in all, which is written to GK50LP_TKL_EU_Number before the
        /// element at that position in GK50_TKL_RadioButtonList_EU is restyled. The EU leave
        /// handler later reads the same field, so the value must still point at this key when the
        /// pointer leaves.
        /// </summary>
        private void GK50LP_TKL_MouseEnter_EU(object sender, MouseEventArgs e)
        {
            // There is no default branch: a name that matches no case leaves GK50LP_TKL_EU_Number
            // at its earlier value, so the styling below lands on whichever element was recorded
            // last.
            switch (((System.Windows.Shapes.Path)sender).Name)
            {
                // Positions start at 0 with Escape and run through the function row to F12 at 12.
                // The list and the EU table rows must follow this same order, because one index
                // reaches into both.
                case "RadioButton_EU_Escape":
                    Class_GK50LP_TKL.GK50LP_TKL_EU_Number = 0;
                    break;
                case "RadioButton_EU_F1":
                    Class_GK50LP_TKL.GK50LP_TKL_EU_Number = 1;
                    break;
                case "RadioButton_EU_F2":
                    Class_GK50LP_TKL.GK50LP_TKL_EU_Number = 2;
                    break;
                case "RadioButton_EU_F3":
                    Class_GK50LP_TKL.GK50LP_TKL_EU_Number = 3;
                    break;
                case "RadioButton_EU_F4":
                    Class_GK50LP_TKL.GK50LP_TKL_EU_Number = 4;
                    break;
                case "RadioButton_EU_F5":
                    Class_GK50LP_TKL.GK50LP_TKL_EU_Number = 5;
                    break;
                case "RadioButton_EU_F6":
                    Class_GK50LP_TKL.GK50LP_TKL_EU_Number = 6;
                    break;
                case "RadioButton_EU_F7":
                    Class_GK50LP_TKL.GK50LP_TKL_EU_Number = 7;
                    break;
                case "RadioButton_EU_F8":
                    Class_GK50LP_TKL.GK50LP_TKL_EU_Number = 8;
                    break;
                case "RadioButton_EU_F9":
                    Class_GK50LP_TKL.GK50LP_TKL_EU_Number = 9;
                    break;
                case "RadioButton_EU_F10":
                    Class_GK50LP_TKL.GK50LP_TKL_EU_Number = 10;
                    break;
                case "RadioButton_EU_F11":
                    Class_GK50LP_TKL.GK50LP_TKL_EU_Number = 11;
                    break;
                case "RadioButton_EU_F12":
                    Class_GK50LP_TKL.GK50LP_TKL_EU_Number = 12;
                    break;
                // The three keys after F12 take 13 to 15, and the six-key block from Insert to
                // PageDown takes 16 to 21.
                case "RadioButton_EU_PrintScreen":
                    Class_GK50LP_TKL.GK50LP_TKL_EU_Number = 13;
                    break;
                case "RadioButton_EU_ScrollLock":
                    Class_GK50LP_TKL.GK50LP_TKL_EU_Number = 14;
                    break;
                case "RadioButton_EU_PauseBreak":
                    Class_GK50LP_TKL.GK50LP_TKL_EU_Number = 15;
                    break;
                case "RadioButton_EU_Insert":
                    Class_GK50LP_TKL.GK50LP_TKL_EU_Number = 16;
                    break;
                case "RadioButton_EU_Home":
                    Class_GK50LP_TKL.GK50LP_TKL_EU_Number = 17;
                    break;
                case "RadioButton_EU_PageUp":
                    Class_GK50LP_TKL.GK50LP_TKL_EU_Number = 18;
                    break;
                case "RadioButton_EU_Delete":
                    Class_GK50LP_TKL.GK50LP_TKL_EU_Number = 19;
                    break;
                case "RadioButton_EU_End":
                    Class_GK50LP_TKL.GK50LP_TKL_EU_Number = 20;
                    break;
                case "RadioButton_EU_PageDown":
                    Class_GK50LP_TKL.GK50LP_TKL_EU_Number = 21;
                    break;
                // The arrow keys take 22 to 25 in the order Up, Left, Down, Right.
                case "RadioButton_EU_UpArrow":
                    Class_GK50LP_TKL.GK50LP_TKL_EU_Number = 22;
                    break;
                case "RadioButton_EU_LeftArrow":
                    Class_GK50LP_TKL.GK50LP_TKL_EU_Number = 23;
                    break;
                case "RadioButton_EU_DownArrow":
                    Class_GK50LP_TKL.GK50LP_TKL_EU_Number = 24;
                    break;
                case "RadioButton_EU_RightArrow":
                    Class_GK50LP_TKL.GK50LP_TKL_EU_Number = 25;
                    break;
                // The number row runs from 26 (grave accent) to 39 (Backspace). For example
                // RadioButton_EU_5 gives 31, so hovering it restyles list element 31 and the leave
                // handler later restores table row 31.
                case "RadioButton_EU_GraveAccentAndTilde":
                    Class_GK50LP_TKL.GK50LP_TKL_EU_Number = 26;
                    break;
                case "RadioButton_EU_1":
                    Class_GK50LP_TKL.GK50LP_TKL_EU_Number = 27;
                    break;
                case "RadioButton_EU_2":
                    Class_GK50LP_TKL.GK50LP_TKL_EU_Number = 28;
                    break;
                case "RadioButton_EU_3":
                    Class_GK50LP_TKL.GK50LP_TKL_EU_Number = 29;
                    break;
                case "RadioButton_EU_4":
                    Class_GK50LP_TKL.GK50LP_TKL_EU_Number = 30;
                    break;
                case "RadioButton_EU_5":
                    Class_GK50LP_TKL.GK50LP_TKL_EU_Number = 31;
                    break;
                case "RadioButton_EU_6":
                    Class_GK50LP_TKL.GK50LP_TKL_EU_Number = 32;
                    break;
                case "RadioButton_EU_7":
                    Class_GK50LP_TKL.GK50LP_TKL_EU_Number = 33;
                    break;
                case "RadioButton_EU_8":
                    Class_GK50LP_TKL.GK50LP_TKL_EU_Number = 34;
                    break;
                case "RadioButton_EU_9":
                    Class_GK50LP_TKL.GK50LP_TKL_EU_Number = 35;
                    break;
                case "RadioButton_EU_0":
                    Class_GK50LP_TKL.GK50LP_TKL_EU_Number = 36;
                    break;
                case "RadioButton_EU_MinusAndUnderscore":
                    Class_GK50LP_TKL.GK50LP_TKL_EU_Number = 37;
                    break;
                case "RadioButton_EU_EqualsAndPlus":
                    Class_GK50LP_TKL.GK50LP_TKL_EU_Number = 38;
                    break;
                case "RadioButton_EU_Backspace":
                    Class_GK50LP_TKL.GK50LP_TKL_EU_Number = 39;
                    break;
                // The Tab row runs from 40 (Tab) to 52 (right bracket), so letters are numbered in
                // row order and not in alphabetical order: Q is 41 and W is 42.
                case "RadioButton_EU_Tab":
                    Class_GK50LP_TKL.GK50LP_TKL_EU_Number = 40;
                    break;
                case "RadioButton_EU_Q":
                    Class_GK50LP_TKL.GK50LP_TKL_EU_Number = 41;
                    break;
                case "RadioButton_EU_W":
                    Class_GK50LP_TKL.GK50LP_TKL_EU_Number = 42;
                    break;
                case "RadioButton_EU_E":
                    Class_GK50LP_TKL.GK50LP_TKL_EU_Number = 43;
                    break;
                case "RadioButton_EU_R":
                    Class_GK50LP_TKL.GK50LP_TKL_EU_Number = 44;
                    break;
                case "RadioButton_EU_T":
                    Class_GK50LP_TKL.GK50LP_TKL_EU_Number = 45;
                    break;
                case "RadioButton_EU_Y":
                    Class_GK50LP_TKL.GK50LP_TKL_EU_Number = 46;
                    break;
                case "RadioButton_EU_U":
                    Class_GK50LP_TKL.GK50LP_TKL_EU_Number = 47;
                    break;
                case "RadioButton_EU_I":
                    Class_GK50LP_TKL.GK50LP_TKL_EU_Number = 48;
                    break;
                case "RadioButton_EU_O":
                    Class_GK50LP_TKL.GK50LP_TKL_EU_Number = 49;
                    break;
                case "RadioButton_EU_P":
                    Class_GK50LP_TKL.GK50LP_TKL_EU_Number = 50;
                    break;
                case "RadioButton_EU_BracketLeft":
                    Class_GK50LP_TKL.GK50LP_TKL_EU_Number = 51;
                    break;
                case "RadioButton_EU_BracketRight":
                    Class_GK50LP_TKL.GK50LP_TKL_EU_Number = 52;
                    break;
                // The CapsLock row runs from 53 (CapsLock) to 65 (Enter).
                case "RadioButton_EU_CapsLock":
                    Class_GK50LP_TKL.GK50LP_TKL_EU_Number = 53;
                    break;
                case "RadioButton_EU_A":
                    Class_GK50LP_TKL.GK50LP_TKL_EU_Number = 54;
                    break;
                case "RadioButton_EU_S":
                    Class_GK50LP_TKL.GK50LP_TKL_EU_Number = 55;
                    break;
                case "RadioButton_EU_D":
                    Class_GK50LP_TKL.GK50LP_TKL_EU_Number = 56;
                    break;
                case "RadioButton_EU_F":
                    Class_GK50LP_TKL.GK50LP_TKL_EU_Number = 57;
                    break;
                case "RadioButton_EU_G":
                    Class_GK50LP_TKL.GK50LP_TKL_EU_Number = 58;
                    break;
                case "RadioButton_EU_H":
                    Class_GK50LP_TKL.GK50LP_TKL_EU_Number = 59;
                    break;
                case "RadioButton_EU_J":
                    Class_GK50LP_TKL.GK50LP_TKL_EU_Number = 60;
                    break;
                case "RadioButton_EU_K":
                    Class_GK50LP_TKL.GK50LP_TKL_EU_Number = 61;
                    break;
                case "RadioButton_EU_L":
                    Class_GK50LP_TKL.GK50LP_TKL_EU_Number = 62;
                    break;
                case "RadioButton_EU_SemicolonAndColon":
                    Class_GK50LP_TKL.GK50LP_TKL_EU_Number = 63;
                    break;
                case "RadioButton_EU_ApostropheAndDoubleQuote":
                    Class_GK50LP_TKL.GK50LP_TKL_EU_Number = 64;
                    break;
                case "RadioButton_EU_Enter":
                    Class_GK50LP_TKL.GK50LP_TKL_EU_Number = 65;
                    break;
                // The shift row runs from 66 (LeftShift) to 77 (RightShift), with Z at 67 and M at
                // 73.
                case "RadioButton_EU_LeftShift":
                    Class_GK50LP_TKL.GK50LP_TKL_EU_Number = 66;
                    break;
                case "RadioButton_EU_Z":
                    Class_GK50LP_TKL.GK50LP_TKL_EU_Number = 67;
                    break;
                case "RadioButton_EU_X":
                    Class_GK50LP_TKL.GK50LP_TKL_EU_Number = 68;
                    break;
                case "RadioButton_EU_C":
                    Class_GK50LP_TKL.GK50LP_TKL_EU_Number = 69;
                    break;
                case "RadioButton_EU_V":
                    Class_GK50LP_TKL.GK50LP_TKL_EU_Number = 70;
                    break;
                case "RadioButton_EU_B":
                    Class_GK50LP_TKL.GK50LP_TKL_EU_Number = 71;
                    break;
                case "RadioButton_EU_N":
                    Class_GK50LP_TKL.GK50LP_TKL_EU_Number = 72;
                    break;
                case "RadioButton_EU_M":
                    Class_GK50LP_TKL.GK50LP_TKL_EU_Number = 73;
                    break;
                case "RadioButton_EU_CommaAndLessThan":
                    Class_GK50LP_TKL.GK50LP_TKL_EU_Number = 74;
                    break;
                case "RadioButton_EU_PeriodAndBiggerThan":
                    Class_GK50LP_TKL.GK50LP_TKL_EU_Number = 75;
                    break;
                case "RadioButton_EU_SlashAndQuestionMark":
                    Class_GK50LP_TKL.GK50LP_TKL_EU_Number = 76;
                    break;
                case "RadioButton_EU_RightShift":
                    Class_GK50LP_TKL.GK50LP_TKL_EU_Number = 77;
                    break;
                // The bottom row runs from 78 (LeftCtrl) to 84 (RightCtrl), with Space at 81.
                case "RadioButton_EU_LeftCtrl":
                    Class_GK50LP_TKL.GK50LP_TKL_EU_Number = 78;
                    break;
                case "RadioButton_EU_LeftGui":
                    Class_GK50LP_TKL.GK50LP_TKL_EU_Number = 79;
                    break;
                case "RadioButton_EU_LeftAlt":
                    Class_GK50LP_TKL.GK50LP_TKL_EU_Number = 80;
                    break;
                case "RadioButton_EU_Space":
                    Class_GK50LP_TKL.GK50LP_TKL_EU_Number = 81;
                    break;
                case "RadioButton_EU_RightAlt":
                    Class_GK50LP_TKL.GK50LP_TKL_EU_Number = 82;
                    break;
                case "RadioButton_EU_RightGui":
                    Class_GK50LP_TKL.GK50LP_TKL_EU_Number = 83;
                    break;
                case "RadioButton_EU_RightCtrl":
                    Class_GK50LP_TKL.GK50LP_TKL_EU_Number = 84;
                    break;
                // The last three names take 85 to 87. The EU list and table therefore need at
                // least 88 entries, or the indexing below fails with an out-of-range exception.
                case "RadioButton_EU_dragon":
                    Class_GK50LP_TKL.GK50LP_TKL_EU_Number = 85;
                    break;
                case "RadioButton_EU_Code45":
                    Class_GK50LP_TKL.GK50LP_TKL_EU_Number = 86;
                    break;
                case "RadioButton_EU_Code42":
                    Class_GK50LP_TKL.GK50LP_TKL_EU_Number = 87;
                    break;
            }
            // Alpha 33 out of 255 makes the white about 13% opaque, so the key's own colour gives
            // way to a faint white wash. A new brush is assigned on each hover instead of the
            // existing one being changed.
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_EU[Class_GK50LP_TKL.GK50LP_TKL_EU_Number].Fill = new SolidColorBrush(Color.FromArgb(33, 255, 255, 255));
            // The outline brush is pure white with full alpha. The leave handler never replaces
            // this brush and only changes the thickness, so the stroke colour stays white after a
            // hover.
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_EU[Class_GK50LP_TKL.GK50LP_TKL_EU_Number].Stroke = new SolidColorBrush(Color.FromRgb(255, 255, 255));
            // A thickness of 4 makes the white outline visible. The leave handler sets it back to
            // 0 only when the table flag is not 1, so flagged keys keep this outline after the
            // pointer leaves.
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_EU[Class_GK50LP_TKL.GK50LP_TKL_EU_Number].StrokeThickness = 4d;
            // Full opacity while hovered, against the 0.4 applied on leave, is what makes the
            // hovered key stand out.
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_EU[Class_GK50LP_TKL.GK50LP_TKL_EU_Number].Opacity = 1d;
        }
        #endregion EU

        #region JP
        /// <summary>
        /// JP counterpart of the EU enter handler, with the same Path cast requirement and the same
        /// styling. It writes GK50LP_TKL_JP_Number and indexes GK50_TKL_RadioButtonList_JP, and its
        /// names map to positions 0 to 91, 92 in all.
        /// </summary>
        private void GK50LP_TKL_MouseEnter_JP(object sender, MouseEventArgs e)
        {
            // As in the EU handler, an unmatched name leaves the JP index at its earlier value,
            // and the element recorded last is restyled.
            switch (((System.Windows.Shapes.Path)sender).Name)
            {
                // Positions 0 to 85 follow the same key order as the EU switch, so a key name
                // present in both layouts has the same index in each: F5 is 5 and Space is 81 in
                // both.
                case "RadioButton_JP_Escape":
                    Class_GK50LP_TKL.GK50LP_TKL_JP_Number = 0;
                    break;
                case "RadioButton_JP_F1":
                    Class_GK50LP_TKL.GK50LP_TKL_JP_Number = 1;
                    break;
                case "RadioButton_JP_F2":
                    Class_GK50LP_TKL.GK50LP_TKL_JP_Number = 2;
                    break;
                case "RadioButton_JP_F3":
                    Class_GK50LP_TKL.GK50LP_TKL_JP_Number = 3;
                    break;
                case "RadioButton_JP_F4":
                    Class_GK50LP_TKL.GK50LP_TKL_JP_Number = 4;
                    break;
                case "RadioButton_JP_F5":
                    Class_GK50LP_TKL.GK50LP_TKL_JP_Number = 5;
                    break;
                case "RadioButton_JP_F6":
                    Class_GK50LP_TKL.GK50LP_TKL_JP_Number = 6;
                    break;
                case "RadioButton_JP_F7":
                    Class_GK50LP_TKL.GK50LP_TKL_JP_Number = 7;
                    break;
                case "RadioButton_JP_F8":
                    Class_GK50LP_TKL.GK50LP_TKL_JP_Number = 8;
                    break;
                case "RadioButton_JP_F9":
                    Class_GK50LP_TKL.GK50LP_TKL_JP_Number = 9;
                    break;
                case "RadioButton_JP_F10":
                    Class_GK50LP_TKL.GK50LP_TKL_JP_Number = 10;
                    break;
                case "RadioButton_JP_F11":
                    Class_GK50LP_TKL.GK50LP_TKL_JP_Number = 11;
                    break;
                case "RadioButton_JP_F12":
                    Class_GK50LP_TKL.GK50LP_TKL_JP_Number = 12;
                    break;
                // PrintScreen, ScrollLock and PauseBreak take 13 to 15, and Insert to PageDown
                // take 16 to 21, exactly as for EU.
                case "RadioButton_JP_PrintScreen":
                    Class_GK50LP_TKL.GK50LP_TKL_JP_Number = 13;
                    break;
                case "RadioButton_JP_ScrollLock":
                    Class_GK50LP_TKL.GK50LP_TKL_JP_Number = 14;
                    break;
                case "RadioButton_JP_PauseBreak":
                    Class_GK50LP_TKL.GK50LP_TKL_JP_Number = 15;
                    break;
                case "RadioButton_JP_Insert":
                    Class_GK50LP_TKL.GK50LP_TKL_JP_Number = 16;
                    break;
                case "RadioButton_JP_Home":
                    Class_GK50LP_TKL.GK50LP_TKL_JP_Number = 17;
                    break;
                case "RadioButton_JP_PageUp":
                    Class_GK50LP_TKL.GK50LP_TKL_JP_Number = 18;
                    break;
                case "RadioButton_JP_Delete":
                    Class_GK50LP_TKL.GK50LP_TKL_JP_Number = 19;
                    break;
                case "RadioButton_JP_End":
                    Class_GK50LP_TKL.GK50LP_TKL_JP_Number = 20;
                    break;
                case "RadioButton_JP_PageDown":
                    Class_GK50LP_TKL.GK50LP_TKL_JP_Number = 21;
                    break;
                case "RadioButton_JP_UpArrow":
                    Class_GK50LP_TKL.GK50LP_TKL_JP_Number = 22;
                    break;
                case "RadioButton_JP_LeftArrow":
                    Class_GK50LP_TKL.GK50LP_TKL_JP_Number = 23;
                    break;
                case "RadioButton_JP_DownArrow":
                    Class_GK50LP_TKL.GK50LP_TKL_JP_Number = 24;
                    break;
                case "RadioButton_JP_RightArrow":
                    Class_GK50LP_TKL.GK50LP_TKL_JP_Number = 25;
                    break;
                // The number row again spans 26 to 39. RadioButton_JP_0 is 36, after 9 at 35, so
                // numbering follows key position and not digit value.
                case "RadioButton_JP_GraveAccentAndTilde":
                    Class_GK50LP_TKL.GK50LP_TKL_JP_Number = 26;
                    break;
                case "RadioButton_JP_1":
                    Class_GK50LP_TKL.GK50LP_TKL_JP_Number = 27;
                    break;
                case "RadioButton_JP_2":
                    Class_GK50LP_TKL.GK50LP_TKL_JP_Number = 28;
                    break;
                case "RadioButton_JP_3":
                    Class_GK50LP_TKL.GK50LP_TKL_JP_Number = 29;
                    break;
                case "RadioButton_JP_4":
                    Class_GK50LP_TKL.GK50LP_TKL_JP_Number = 30;
                    break;
                case "RadioButton_JP_5":
                    Class_GK50LP_TKL.GK50LP_TKL_JP_Number = 31;
                    break;
                case "RadioButton_JP_6":
                    Class_GK50LP_TKL.GK50LP_TKL_JP_Number = 32;
                    break;
                case "RadioButton_JP_7":
                    Class_GK50LP_TKL.GK50LP_TKL_JP_Number = 33;
                    break;
                case "RadioButton_JP_8":
                    Class_GK50LP_TKL.GK50LP_TKL_JP_Number = 34;
                    break;
                case "RadioButton_JP_9":
                    Class_GK50LP_TKL.GK50LP_TKL_JP_Number = 35;
                    break;
                case "RadioButton_JP_0":
                    Class_GK50LP_TKL.GK50LP_TKL_JP_Number = 36;
                    break;
                case "RadioButton_JP_MinusAndUnderscore":
                    Class_GK50LP_TKL.GK50LP_TKL_JP_Number = 37;
                    break;
                case "RadioButton_JP_EqualsAndPlus":
                    Class_GK50LP_TKL.GK50LP_TKL_JP_Number = 38;
                    break;
                case "RadioButton_JP_Backspace":
                    Class_GK50LP_TKL.GK50LP_TKL_JP_Number = 39;
                    break;
                // Tab to the right bracket take 40 to 52, the same range as the EU Tab row.
                case "RadioButton_JP_Tab":
                    Class_GK50LP_TKL.GK50LP_TKL_JP_Number = 40;
                    break;
                case "RadioButton_JP_Q":
                    Class_GK50LP_TKL.GK50LP_TKL_JP_Number = 41;
                    break;
                case "RadioButton_JP_W":
                    Class_GK50LP_TKL.GK50LP_TKL_JP_Number = 42;
                    break;
                case "RadioButton_JP_E":
                    Class_GK50LP_TKL.GK50LP_TKL_JP_Number = 43;
                    break;
                case "RadioButton_JP_R":
                    Class_GK50LP_TKL.GK50LP_TKL_JP_Number = 44;
                    break;
                case "RadioButton_JP_T":
                    Class_GK50LP_TKL.GK50LP_TKL_JP_Number = 45;
                    break;
                case "RadioButton_JP_Y":
                    Class_GK50LP_TKL.GK50LP_TKL_JP_Number = 46;
                    break;
                case "RadioButton_JP_U":
                    Class_GK50LP_TKL.GK50LP_TKL_JP_Number = 47;
                    break;
                case "RadioButton_JP_I":
                    Class_GK50LP_TKL.GK50LP_TKL_JP_Number = 48;
                    break;
                case "RadioButton_JP_O":
                    Class_GK50LP_TKL.GK50LP_TKL_JP_Number = 49;
                    break;
                case "RadioButton_JP_P":
                    Class_GK50LP_TKL.GK50LP_TKL_JP_Number = 50;
                    break;
                case "RadioButton_JP_BracketLeft":
                    Class_GK50LP_TKL.GK50LP_TKL_JP_Number = 51;
                    break;
                case "RadioButton_JP_BracketRight":
                    Class_GK50LP_TKL.GK50LP_TKL_JP_Number = 52;
                    break;
                // Letters keep the EU numbering here: A is 54, and the row ends at Enter, 65.
                case "RadioButton_JP_CapsLock":
                    Class_GK50LP_TKL.GK50LP_TKL_JP_Number = 53;
                    break;
                case "RadioButton_JP_A":
                    Class_GK50LP_TKL.GK50LP_TKL_JP_Number = 54;
                    break;
                case "RadioButton_JP_S":
                    Class_GK50LP_TKL.GK50LP_TKL_JP_Number = 55;
                    break;
                case "RadioButton_JP_D":
                    Class_GK50LP_TKL.GK50LP_TKL_JP_Number = 56;
                    break;
                case "RadioButton_JP_F":
                    Class_GK50LP_TKL.GK50LP_TKL_JP_Number = 57;
                    break;
                case "RadioButton_JP_G":
                    Class_GK50LP_TKL.GK50LP_TKL_JP_Number = 58;
                    break;
                case "RadioButton_JP_H":
                    Class_GK50LP_TKL.GK50LP_TKL_JP_Number = 59;
                    break;
                case "RadioButton_JP_J":
                    Class_GK50LP_TKL.GK50LP_TKL_JP_Number = 60;
                    break;
                case "RadioButton_JP_K":
                    Class_GK50LP_TKL.GK50LP_TKL_JP_Number = 61;
                    break;
                case "RadioButton_JP_L":
                    Class_GK50LP_TKL.GK50LP_TKL_JP_Number = 62;
                    break;
                case "RadioButton_JP_SemicolonAndColon":
                    Class_GK50LP_TKL.GK50LP_TKL_JP_Number = 63;
                    break;
                case "RadioButton_JP_ApostropheAndDoubleQuote":
                    Class_GK50LP_TKL.GK50LP_TKL_JP_Number = 64;
                    break;
                case "RadioButton_JP_Enter":
                    Class_GK50LP_TKL.GK50LP_TKL_JP_Number = 65;
                    break;
                // LeftShift to RightShift take 66 to 77, as in the EU switch.
                case "RadioButton_JP_LeftShift":
                    Class_GK50LP_TKL.GK50LP_TKL_JP_Number = 66;
                    break;
                case "RadioButton_JP_Z":
                    Class_GK50LP_TKL.GK50LP_TKL_JP_Number = 67;
                    break;
                case "RadioButton_JP_X":
                    Class_GK50LP_TKL.GK50LP_TKL_JP_Number = 68;
                    break;
                case "RadioButton_JP_C":
                    Class_GK50LP_TKL.GK50LP_TKL_JP_Number = 69;
                    break;
                case "RadioButton_JP_V":
                    Class_GK50LP_TKL.GK50LP_TKL_JP_Number = 70;
                    break;
                case "RadioButton_JP_B":
                    Class_GK50LP_TKL.GK50LP_TKL_JP_Number = 71;
                    break;
                case "RadioButton_JP_N":
                    Class_GK50LP_TKL.GK50LP_TKL_JP_Number = 72;
                    break;
                case "RadioButton_JP_M":
                    Class_GK50LP_TKL.GK50LP_TKL_JP_Number = 73;
                    break;
                case "RadioButton_JP_CommaAndLessThan":
                    Class_GK50LP_TKL.GK50LP_TKL_JP_Number = 74;
                    break;
                case "RadioButton_JP_PeriodAndBiggerThan":
                    Class_GK50LP_TKL.GK50LP_TKL_JP_Number = 75;
                    break;
                case "RadioButton_JP_SlashAndQuestionMark":
                    Class_GK50LP_TKL.GK50LP_TKL_JP_Number = 76;
                    break;
                case "RadioButton_JP_RightShift":
                    Class_GK50LP_TKL.GK50LP_TKL_JP_Number = 77;
                    break;
                // The bottom row, LeftCtrl to RightCtrl, takes 78 to 84.
                case "RadioButton_JP_LeftCtrl":
                    Class_GK50LP_TKL.GK50LP_TKL_JP_Number = 78;
                    break;
                case "RadioButton_JP_LeftGui":
                    Class_GK50LP_TKL.GK50LP_TKL_JP_Number = 79;
                    break;
                case "RadioButton_JP_LeftAlt":
                    Class_GK50LP_TKL.GK50LP_TKL_JP_Number = 80;
                    break;
                case "RadioButton_JP_Space":
                    Class_GK50LP_TKL.GK50LP_TKL_JP_Number = 81;
                    break;
                case "RadioButton_JP_RightAlt":
                    Class_GK50LP_TKL.GK50LP_TKL_JP_Number = 82;
                    break;
                case "RadioButton_JP_RightGui":
                    Class_GK50LP_TKL.GK50LP_TKL_JP_Number = 83;
                    break;
                case "RadioButton_JP_RightCtrl":
                    Class_GK50LP_TKL.GK50LP_TKL_JP_Number = 84;
                    break;
                // 85 is the last position this switch shares with the EU one; the positions after
                // it are specific to JP.
                case "RadioButton_JP_dragon":
                    Class_GK50LP_TKL.GK50LP_TKL_JP_Number = 85;
                    break;
                // The six JP1 to JP6 names take 86 to 91, where EU has only two extra names at 86
                // and 87. The JP list and table therefore need at least 92 entries, four more than
                // the EU ones.
                case "RadioButton_JP_JP1":
                    Class_GK50LP_TKL.GK50LP_TKL_JP_Number = 86;
                    break;
                case "RadioButton_JP_JP2":
                    Class_GK50LP_TKL.GK50LP_TKL_JP_Number = 87;
                    break;
                case "RadioButton_JP_JP3":
                    Class_GK50LP_TKL.GK50LP_TKL_JP_Number = 88;
                    break;
                case "RadioButton_JP_JP4":
                    Class_GK50LP_TKL.GK50LP_TKL_JP_Number = 89;
                    break;
                case "RadioButton_JP_JP5":
                    Class_GK50LP_TKL.GK50LP_TKL_JP_Number = 90;
                    break;
                case "RadioButton_JP_JP6":
                    Class_GK50LP_TKL.GK50LP_TKL_JP_Number = 91;
                    break;
            }
            // The same faint white fill as the EU hover: alpha 33 out of 255, about 13% opaque.
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_JP[Class_GK50LP_TKL.GK50LP_TKL_JP_Number].Fill = new SolidColorBrush(Color.FromArgb(33, 255, 255, 255));
            // A pure white outline; the JP leave handler keeps this brush and only changes the
            // thickness.
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_JP[Class_GK50LP_TKL.GK50LP_TKL_JP_Number].Stroke = new SolidColorBrush(Color.FromRgb(255, 255, 255));
            // A thickness of 4 shows the outline; it survives leaving only when the JP row's flag
            // column is 1.
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_JP[Class_GK50LP_TKL.GK50LP_TKL_JP_Number].StrokeThickness = 4d;
            // Full opacity while hovered; the JP leave handler sets it back to 0.4.
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_JP[Class_GK50LP_TKL.GK50LP_TKL_JP_Number].Opacity = 1d;
        }
        #endregion JP
        #endregion Mouse Events

        #region MouseLeave Events

        #region US
        /// <summary>
        /// Restores a US key after the pointer leaves. It does not read the sender; it uses
        /// GK50LP_TKL_US_Number, which must already hold the hovered key's position when this runs.
        /// Each row of GK50LP_TKL_US supplies the key's colour in columns 2, 3 and 4 and a flag in
        /// column 5, so the table must have at least six columns and a row for every index that can
        /// be stored.
        /// </summary>
        private void GK50LP_TKL_MouseLeave(object sender, MouseEventArgs e)
        {
            // The red, green and blue channels come from columns 2, 3 and 4 of the row and are
            // cast to byte, so they should lie in 0 to 255. FromRgb makes the colour fully opaque.
            // For example, a row holding 0, 128 and 255 in those columns restores a fill of RGB(0,
            // 128, 255).
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_US[Class_GK50LP_TKL.GK50LP_TKL_US_Number].Fill = new SolidColorBrush(Color.FromRgb((byte)Class_GK50LP_TKL.GK50LP_TKL_US[Class_GK50LP_TKL.GK50LP_TKL_US_Number, 2], (byte)Class_GK50LP_TKL.GK50LP_TKL_US[Class_GK50LP_TKL.GK50LP_TKL_US_Number, 3], (byte)Class_GK50LP_TKL.GK50LP_TKL_US[Class_GK50LP_TKL.GK50LP_TKL_US_Number, 4]));
            // 0.4 is the resting opacity, against 1 while hovered, so the restored colour shows at
            // 40% over whatever lies behind the shape.
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_US[Class_GK50LP_TKL.GK50LP_TKL_US_Number].Opacity = 0.4;

            // Column 5 decides whether the outline stays: only when it equals 1 is the current
            // stroke thickness left unchanged.
            if (Class_GK50LP_TKL.GK50LP_TKL_US[Class_GK50LP_TKL.GK50LP_TKL_US_Number, 5] != 1)
            {
                // Zero thickness hides the outline without removing the stroke brush, so setting a
                // thickness again later shows it in the same brush.
                Class_GK50LP_TKL.GK50_TKL_RadioButtonList_US[Class_GK50LP_TKL.GK50LP_TKL_US_Number].StrokeThickness = 0d;
            }
        }
        #endregion US

        #region EU
        /// <summary>
        /// EU version of the leave handler. It restores the element at GK50LP_TKL_EU_Number, the
        /// index the EU enter handler writes, so the right key is repainted only if enter ran first
        /// for the same shape.
        /// </summary>
        private void GK50LP_TKL_MouseLeave_EU(object sender, MouseEventArgs e)
        {
            // Hover had replaced the fill with a faint white. This puts back the key's own colour
            // from columns 2 to 4 of its EU row; for example, leaving Q at index 41 reads row 41.
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_EU[Class_GK50LP_TKL.GK50LP_TKL_EU_Number].Fill = new SolidColorBrush(Color.FromRgb((byte)Class_GK50LP_TKL.GK50LP_TKL_EU[Class_GK50LP_TKL.GK50LP_TKL_EU_Number, 2], (byte)Class_GK50LP_TKL.GK50LP_TKL_EU[Class_GK50LP_TKL.GK50LP_TKL_EU_Number, 3], (byte)Class_GK50LP_TKL.GK50LP_TKL_EU[Class_GK50LP_TKL.GK50LP_TKL_EU_Number, 4]));
            // Takes the key back from the full opacity set on hover to the resting 0.4.
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_EU[Class_GK50LP_TKL.GK50LP_TKL_EU_Number].Opacity = 0.4;

            // With a flag of 1, the 4-unit white outline drawn on hover stays on the key; any
            // other value removes it below.
            if (Class_GK50LP_TKL.GK50LP_TKL_EU[Class_GK50LP_TKL.GK50LP_TKL_EU_Number, 5] != 1)
            {
                // Thickness 0 hides the hover outline, while the white stroke brush set on hover
                // stays attached to the shape.
                Class_GK50LP_TKL.GK50_TKL_RadioButtonList_EU[Class_GK50LP_TKL.GK50LP_TKL_EU_Number].StrokeThickness = 0d;
            }
        }
        #endregion EU

        #region JP
        /// <summary>
        /// JP version of the leave handler, reading GK50LP_TKL_JP_Number and the JP table. Like the
        /// other leave handlers, it restyles the index stored last rather than the sender, so it
        /// depends on the JP enter handler having run for the same key.
        /// </summary>
        private void GK50LP_TKL_MouseLeave_JP(object sender, MouseEventArgs e)
        {
            // Columns 2 to 4 of the JP row supply the red, green and blue bytes. The table must
            // have rows up to index 91, the highest value the JP enter handler writes.
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_JP[Class_GK50LP_TKL.GK50LP_TKL_JP_Number].Fill = new SolidColorBrush(Color.FromRgb((byte)Class_GK50LP_TKL.GK50LP_TKL_JP[Class_GK50LP_TKL.GK50LP_TKL_JP_Number, 2], (byte)Class_GK50LP_TKL.GK50LP_TKL_JP[Class_GK50LP_TKL.GK50LP_TKL_JP_Number, 3], (byte)Class_GK50LP_TKL.GK50LP_TKL_JP[Class_GK50LP_TKL.GK50LP_TKL_JP_Number, 4]));
            // The same resting opacity of 0.4 as the US and EU handlers, undoing the 1 set on
            // hover.
            Class_GK50LP_TKL.GK50_TKL_RadioButtonList_JP[Class_GK50LP_TKL.GK50LP_TKL_JP_Number].Opacity = 0.4;

            // Only a flag of exactly 1 in column 5 keeps the 4-unit white hover outline on a JP
            // key.
            if (Class_GK50LP_TKL.GK50LP_TKL_JP[Class_GK50LP_TKL.GK50LP_TKL_JP_Number, 5] != 1)
            {
                // Thickness 0 hides the hover outline; the white stroke brush remains on the
                // shape.
                Class_GK50LP_TKL.GK50_TKL_RadioButtonList_JP[Class_GK50LP_TKL.GK50LP_TKL_JP_Number].StrokeThickness = 0d;
            }
        }
        #endregion JP

        #endregion MouseLeave Events
    }
}
