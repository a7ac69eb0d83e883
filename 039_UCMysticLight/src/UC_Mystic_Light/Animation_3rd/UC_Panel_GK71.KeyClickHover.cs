/*
 * Handles mouse input on the key shapes of a keyboard panel. A left press on a key of the JP
 * layout switches that key between holding the colour picked in the palette and holding no colour.
 * The pointer entering a key of the US layout gives it a white hover outline. Both handlers turn
 * the sender's Name into an integer index with a fixed switch and keep that index in a static
 * field of Class_GK71. The index then selects a shape in a shared list whose Fill, Stroke,
 * StrokeThickness and Opacity are set; for the JP press it also selects the row of the GK71_JP
 * table that records the key's colour. The two layouts number their keys differently from CapsLock
 * onward, so an index from one switch does not name the same key in the other's collections.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using Color = System.Windows.Media.Color;
using Brushes = System.Windows.Media.Brushes;
using ColorConverter = System.Windows.Media.ColorConverter;

namespace UC_Mystic_Light.Animation_3rd
{
    /// <summary>
    /// UC_Panel_GK71.xaml 的交互逻辑
    /// </summary>
    public partial class UC_Panel_GK71 : UserControl
    {
        #region 点击事件
        //GK71_JP按键点击事件
        private void GK71_MouseDown_JP(object sender, MouseButtonEventArgs e)
        {
            // Reacts only when the left button goes down; presses of any other button do nothing.
            // One press resolves the key's index and then either clears a stored colour or stores
            // the palette's current colour. The shape in GK71_RadioButtonList_JP and the GK71_JP
            // row are updated in the same step, so the drawn key and its data row show the same
            // state.
            if (e.ChangedButton == MouseButton.Left && e.ButtonState == MouseButtonState.Pressed)
            {
                // The handler must be attached only to Path elements with a Name: for any other
                // sender, `as Path` gives null and reading Name throws NullReferenceException.
                string submission_senders = (sender as Path).Name;
                // Maps each JP key shape's Name to a fixed index from 0 to 111 and writes it to
                // the shared GK71_JP_Number_Checked. The code below uses that one number both as
                // the position in GK71_RadioButtonList_JP and as the row of GK71_JP, so each case
                // value picks a shape and its data row together. Renumbering a case moves it to
                // another key's shape and data. A name with no case leaves the field at the value
                // it held before.
                switch (submission_senders)
                {
                    // Indexes run in blocks, not in physical row order. 0 is Escape, 1 to 12 are
                    // F1 to F12, and 13 to 15 are PrintScreen, ScrollLock and PauseBreak.
                    case "RadioButton_JP_Escape":
                        Class_GK71.GK71_JP_Number_Checked = 0;
                        break;
                    case "RadioButton_JP_F1":
                        Class_GK71.GK71_JP_Number_Checked = 1;
                        break;
                    case "RadioButton_JP_F2":
                        Class_GK71.GK71_JP_Number_Checked = 2;
                        break;
                    case "RadioButton_JP_F3":
                        Class_GK71.GK71_JP_Number_Checked = 3;
                        break;
                    case "RadioButton_JP_F4":
                        Class_GK71.GK71_JP_Number_Checked = 4;
                        break;
                    case "RadioButton_JP_F5":
                        Class_GK71.GK71_JP_Number_Checked = 5;
                        break;
                    case "RadioButton_JP_F6":
                        Class_GK71.GK71_JP_Number_Checked = 6;
                        break;
                    case "RadioButton_JP_F7":
                        Class_GK71.GK71_JP_Number_Checked = 7;
                        break;
                    case "RadioButton_JP_F8":
                        Class_GK71.GK71_JP_Number_Checked = 8;
                        break;
                    case "RadioButton_JP_F9":
                        Class_GK71.GK71_JP_Number_Checked = 9;
                        break;
                    case "RadioButton_JP_F10":
                        Class_GK71.GK71_JP_Number_Checked = 10;
                        break;
                    case "RadioButton_JP_F11":
                        Class_GK71.GK71_JP_Number_Checked = 11;
                        break;
                    case "RadioButton_JP_F12":
                        Class_GK71.GK71_JP_Number_Checked = 12;
                        break;
                    case "RadioButton_JP_PrintScreen":
                        Class_GK71.GK71_JP_Number_Checked = 13;
                        break;
                    case "RadioButton_JP_ScrollLock":
                        Class_GK71.GK71_JP_Number_Checked = 14;
                        break;
                    case "RadioButton_JP_PauseBreak":
                        Class_GK71.GK71_JP_Number_Checked = 15;
                        break;
                    // 16 to 21 cover the navigation cluster in the order Insert, Home, PageUp,
                    // Delete, End, PageDown. The four arrows follow at 22 to 25.
                    case "RadioButton_JP_Insert":
                        Class_GK71.GK71_JP_Number_Checked = 16;
                        break;
                    case "RadioButton_JP_Home":
                        Class_GK71.GK71_JP_Number_Checked = 17;
                        break;
                    case "RadioButton_JP_PageUp":
                        Class_GK71.GK71_JP_Number_Checked = 18;
                        break;
                    case "RadioButton_JP_Delete":
                        Class_GK71.GK71_JP_Number_Checked = 19;
                        break;
                    case "RadioButton_JP_End":
                        Class_GK71.GK71_JP_Number_Checked = 20;
                        break;
                    case "RadioButton_JP_PageDown":
                        Class_GK71.GK71_JP_Number_Checked = 21;
                        break;
                    case "RadioButton_JP_UpArrow":
                        Class_GK71.GK71_JP_Number_Checked = 22;
                        break;
                    case "RadioButton_JP_LeftArrow":
                        Class_GK71.GK71_JP_Number_Checked = 23;
                        break;
                    case "RadioButton_JP_DownArrow":
                        Class_GK71.GK71_JP_Number_Checked = 24;
                        break;
                    case "RadioButton_JP_RightArrow":
                        Class_GK71.GK71_JP_Number_Checked = 25;
                        break;
                    // The keypad spans 26 to 42, from NumLock to KeypadEnter, numbered in the
                    // order the keys are listed here rather than by the digit printed on them.
                    case "RadioButton_JP_NumLock":
                        Class_GK71.GK71_JP_Number_Checked = 26;
                        break;
                    case "RadioButton_JP_KeypadSlash":
                        Class_GK71.GK71_JP_Number_Checked = 27;
                        break;
                    case "RadioButton_JP_KeypadAsterisk":
                        Class_GK71.GK71_JP_Number_Checked = 28;
                        break;
                    case "RadioButton_JP_KeypadMinus":
                        Class_GK71.GK71_JP_Number_Checked = 29;
                        break;
                    // The keypad digits follow the grid from top to bottom: 7, 8 and 9 at 30 to
                    // 32, plus at 33, then 4, 5 and 6 at 34 to 36, 1, 2 and 3 at 37 to 39, and 0
                    // at 40.
                    case "RadioButton_JP_Keypad7":
                        Class_GK71.GK71_JP_Number_Checked = 30;
                        break;
                    case "RadioButton_JP_Keypad8":
                        Class_GK71.GK71_JP_Number_Checked = 31;
                        break;
                    case "RadioButton_JP_Keypad9":
                        Class_GK71.GK71_JP_Number_Checked = 32;
                        break;
                    case "RadioButton_JP_KeypadPlus":
                        Class_GK71.GK71_JP_Number_Checked = 33;
                        break;
                    case "RadioButton_JP_Keypad4":
                        Class_GK71.GK71_JP_Number_Checked = 34;
                        break;
                    case "RadioButton_JP_Keypad5":
                        Class_GK71.GK71_JP_Number_Checked = 35;
                        break;
                    case "RadioButton_JP_Keypad6":
                        Class_GK71.GK71_JP_Number_Checked = 36;
                        break;
                    case "RadioButton_JP_Keypad1":
                        Class_GK71.GK71_JP_Number_Checked = 37;
                        break;
                    case "RadioButton_JP_Keypad2":
                        Class_GK71.GK71_JP_Number_Checked = 38;
                        break;
                    case "RadioButton_JP_Keypad3":
                        Class_GK71.GK71_JP_Number_Checked = 39;
                        break;
                    case "RadioButton_JP_Keypad0":
                        Class_GK71.GK71_JP_Number_Checked = 40;
                        break;
                    case "RadioButton_JP_KeypadComma":
                        Class_GK71.GK71_JP_Number_Checked = 41;
                        break;
                    case "RadioButton_JP_KeypadEnter":
                        Class_GK71.GK71_JP_Number_Checked = 42;
                        break;
                    // The main typing block starts at 43 with the grave key and continues row by
                    // row. The digits 1 to 9 and then 0 take 44 to 53, and the rest of that row
                    // ends with Backspace at 56.
                    case "RadioButton_JP_GraveAccentAndTilde":
                        Class_GK71.GK71_JP_Number_Checked = 43;
                        break;
                    case "RadioButton_JP_1":
                        Class_GK71.GK71_JP_Number_Checked = 44;
                        break;
                    case "RadioButton_JP_2":
                        Class_GK71.GK71_JP_Number_Checked = 45;
                        break;
                    case "RadioButton_JP_3":
                        Class_GK71.GK71_JP_Number_Checked = 46;
                        break;
                    case "RadioButton_JP_4":
                        Class_GK71.GK71_JP_Number_Checked = 47;
                        break;
                    case "RadioButton_JP_5":
                        Class_GK71.GK71_JP_Number_Checked = 48;
                        break;
                    case "RadioButton_JP_6":
                        Class_GK71.GK71_JP_Number_Checked = 49;
                        break;
                    case "RadioButton_JP_7":
                        Class_GK71.GK71_JP_Number_Checked = 50;
                        break;
                    case "RadioButton_JP_8":
                        Class_GK71.GK71_JP_Number_Checked = 51;
                        break;
                    case "RadioButton_JP_9":
                        Class_GK71.GK71_JP_Number_Checked = 52;
                        break;
                    case "RadioButton_JP_0":
                        Class_GK71.GK71_JP_Number_Checked = 53;
                        break;
                    case "RadioButton_JP_MinusAndUnderscore":
                        Class_GK71.GK71_JP_Number_Checked = 54;
                        break;
                    case "RadioButton_JP_EqualsAndPlus":
                        Class_GK71.GK71_JP_Number_Checked = 55;
                        break;
                    case "RadioButton_JP_Backspace":
                        Class_GK71.GK71_JP_Number_Checked = 56;
                        break;
                    // Tab at 57 starts the next row, and Q to P run from 58 to 67, followed by the
                    // two bracket keys at 68 and 69.
                    case "RadioButton_JP_Tab":
                        Class_GK71.GK71_JP_Number_Checked = 57;
                        break;
                    case "RadioButton_JP_Q":
                        Class_GK71.GK71_JP_Number_Checked = 58;
                        break;
                    case "RadioButton_JP_W":
                        Class_GK71.GK71_JP_Number_Checked = 59;
                        break;
                    case "RadioButton_JP_E":
                        Class_GK71.GK71_JP_Number_Checked = 60;
                        break;
                    case "RadioButton_JP_R":
                        Class_GK71.GK71_JP_Number_Checked = 61;
                        break;
                    case "RadioButton_JP_T":
                        Class_GK71.GK71_JP_Number_Checked = 62;
                        break;
                    case "RadioButton_JP_Y":
                        Class_GK71.GK71_JP_Number_Checked = 63;
                        break;
                    case "RadioButton_JP_U":
                        Class_GK71.GK71_JP_Number_Checked = 64;
                        break;
                    case "RadioButton_JP_I":
                        Class_GK71.GK71_JP_Number_Checked = 65;
                        break;
                    case "RadioButton_JP_O":
                        Class_GK71.GK71_JP_Number_Checked = 66;
                        break;
                    case "RadioButton_JP_P":
                        Class_GK71.GK71_JP_Number_Checked = 67;
                        break;
                    case "RadioButton_JP_BracketLeft":
                        Class_GK71.GK71_JP_Number_Checked = 68;
                        break;
                    case "RadioButton_JP_BracketRight":
                        Class_GK71.GK71_JP_Number_Checked = 69;
                        break;
                    // CapsLock is 70 here, directly after BracketRight, because the JP switch has
                    // no Backslash case. The US hover switch puts Backslash at 70 and CapsLock at
                    // 71, so from here on the US index of the same key is one higher.
                    case "RadioButton_JP_CapsLock":
                        Class_GK71.GK71_JP_Number_Checked = 70;
                        break;
                    case "RadioButton_JP_A":
                        Class_GK71.GK71_JP_Number_Checked = 71;
                        break;
                    case "RadioButton_JP_S":
                        Class_GK71.GK71_JP_Number_Checked = 72;
                        break;
                    case "RadioButton_JP_D":
                        Class_GK71.GK71_JP_Number_Checked = 73;
                        break;
                    case "RadioButton_JP_F":
                        Class_GK71.GK71_JP_Number_Checked = 74;
                        break;
                    case "RadioButton_JP_G":
                        Class_GK71.GK71_JP_Number_Checked = 75;
                        break;
                    case "RadioButton_JP_H":
                        Class_GK71.GK71_JP_Number_Checked = 76;
                        break;
                    case "RadioButton_JP_J":
                        Class_GK71.GK71_JP_Number_Checked = 77;
                        break;
                    case "RadioButton_JP_K":
                        Class_GK71.GK71_JP_Number_Checked = 78;
                        break;
                    case "RadioButton_JP_L":
                        Class_GK71.GK71_JP_Number_Checked = 79;
                        break;
                    case "RadioButton_JP_SemicolonAndColon":
                        Class_GK71.GK71_JP_Number_Checked = 80;
                        break;
                    case "RadioButton_JP_ApostropheAndDoubleQuote":
                        Class_GK71.GK71_JP_Number_Checked = 81;
                        break;
                    case "RadioButton_JP_Enter":
                        Class_GK71.GK71_JP_Number_Checked = 82;
                        break;
                    // LeftShift at 83 begins the bottom letter row. Z to M take 84 to 90, and
                    // RightShift closes the row at 94.
                    case "RadioButton_JP_LeftShift":
                        Class_GK71.GK71_JP_Number_Checked = 83;
                        break;
                    case "RadioButton_JP_Z":
                        Class_GK71.GK71_JP_Number_Checked = 84;
                        break;
                    case "RadioButton_JP_X":
                        Class_GK71.GK71_JP_Number_Checked = 85;
                        break;
                    case "RadioButton_JP_C":
                        Class_GK71.GK71_JP_Number_Checked = 86;
                        break;
                    case "RadioButton_JP_V":
                        Class_GK71.GK71_JP_Number_Checked = 87;
                        break;
                    case "RadioButton_JP_B":
                        Class_GK71.GK71_JP_Number_Checked = 88;
                        break;
                    case "RadioButton_JP_N":
                        Class_GK71.GK71_JP_Number_Checked = 89;
                        break;
                    case "RadioButton_JP_M":
                        Class_GK71.GK71_JP_Number_Checked = 90;
                        break;
                    case "RadioButton_JP_CommaAndLessThan":
                        Class_GK71.GK71_JP_Number_Checked = 91;
                        break;
                    case "RadioButton_JP_PeriodAndBiggerThan":
                        Class_GK71.GK71_JP_Number_Checked = 92;
                        break;
                    case "RadioButton_JP_SlashAndQuestionMark":
                        Class_GK71.GK71_JP_Number_Checked = 93;
                        break;
                    case "RadioButton_JP_RightShift":
                        Class_GK71.GK71_JP_Number_Checked = 94;
                        break;
                    case "RadioButton_JP_LeftCtrl":
                        Class_GK71.GK71_JP_Number_Checked = 95;
                        break;
                    case "RadioButton_JP_LeftGui":
                        Class_GK71.GK71_JP_Number_Checked = 96;
                        break;
                    case "RadioButton_JP_LeftAlt":
                        Class_GK71.GK71_JP_Number_Checked = 97;
                        break;
                    // Space is 98. The JP switch has no RightAlt, so RightGui and RightCtrl follow
                    // directly at 99 and 100, two lower than in the US numbering.
                    case "RadioButton_JP_Space":
                        Class_GK71.GK71_JP_Number_Checked = 98;
                        break;
                    case "RadioButton_JP_RightGui":
                        Class_GK71.GK71_JP_Number_Checked = 99;
                        break;
                    case "RadioButton_JP_RightCtrl":
                        Class_GK71.GK71_JP_Number_Checked = 100;
                        break;
                    // 101 to 107 hold the keys that appear only in this JP switch: dragon, then
                    // JP1 to JP6 in order.
                    case "RadioButton_JP_dragon":
                        Class_GK71.GK71_JP_Number_Checked = 101;
                        break;
                    case "RadioButton_JP_JP1":
                        Class_GK71.GK71_JP_Number_Checked = 102;
                        break;
                    case "RadioButton_JP_JP2":
                        Class_GK71.GK71_JP_Number_Checked = 103;
                        break;
                    case "RadioButton_JP_JP3":
                        Class_GK71.GK71_JP_Number_Checked = 104;
                        break;
                    case "RadioButton_JP_JP4":
                        Class_GK71.GK71_JP_Number_Checked = 105;
                        break;
                    case "RadioButton_JP_JP5":
                        Class_GK71.GK71_JP_Number_Checked = 106;
                        break;
                    case "RadioButton_JP_JP6":
                        Class_GK71.GK71_JP_Number_Checked = 107;
                        break;
                    // The four media keys close the list at 108 to 111, so 111 is the highest
                    // index this handler assigns.
                    case "RadioButton_JP_back":
                        Class_GK71.GK71_JP_Number_Checked = 108;
                        break;
                    case "RadioButton_JP_play_pause":
                        Class_GK71.GK71_JP_Number_Checked = 109;
                        break;
                    case "RadioButton_JP_next":
                        Class_GK71.GK71_JP_Number_Checked = 110;
                        break;
                    case "RadioButton_JP_mute":
                        Class_GK71.GK71_JP_Number_Checked = 111;
                        break;
                }
                // A key counts as already coloured when any of columns 2, 3 or 4 of its GK71_JP
                // row is non-zero; in that case it is cleared, otherwise it is coloured. For
                // example, a first press on F1 whose row 1 holds zeros stores the palette colour,
                // say 255, 0, 0. A second press finds column 2 equal to 255 and clears the row. A
                // palette colour of 0, 0, 0 stores only zeros, so the next press again sees an
                // uncoloured key and stores black instead of clearing.
                if (Class_GK71.GK71_JP[Class_GK71.GK71_JP_Number_Checked, 2] != 0 || Class_GK71.GK71_JP[Class_GK71.GK71_JP_Number_Checked, 3] != 0 || Class_GK71.GK71_JP[Class_GK71.GK71_JP_Number_Checked, 4] != 0)
                {
                    // Clearing paints the shape black and sets the stroke thickness to 0. This
                    // hides the outline while the Stroke brush itself stays as it was.
                    Class_GK71.GK71_RadioButtonList_JP[Class_GK71.GK71_JP_Number_Checked].Fill = new SolidColorBrush(Color.FromRgb((byte)0, (byte)0, (byte)0));
                    Class_GK71.GK71_RadioButtonList_JP[Class_GK71.GK71_JP_Number_Checked].StrokeThickness = 0;
                    Class_GK71.GK71_RadioButtonList_JP[Class_GK71.GK71_JP_Number_Checked].Opacity = 0.4;
                    // Column 0 ends up 1 in either branch, so it does not tell a coloured key from
                    // a cleared one. Column 1 is not touched by this handler.
                    Class_GK71.GK71_JP[Class_GK71.GK71_JP_Number_Checked, 0] = 1;
                    // Zeroing columns 2 to 4 makes the next press on this key take the colouring
                    // branch again.
                    Class_GK71.GK71_JP[Class_GK71.GK71_JP_Number_Checked, 2] = 0;
                    Class_GK71.GK71_JP[Class_GK71.GK71_JP_Number_Checked, 3] = 0;
                    Class_GK71.GK71_JP[Class_GK71.GK71_JP_Number_Checked, 4] = 0;
                    // Column 5 goes back to 0 on clearing, matching the 1 it gets when a colour is
                    // stored.
                    Class_GK71.GK71_JP[Class_GK71.GK71_JP_Number_Checked, 5] = 0;
                    // After a clear, the selected index becomes 255. That value lies outside the 0
                    // to 111 range this handler assigns, so the field no longer names a JP key.
                    // The colouring branch keeps the clicked key's index instead.
                    Class_GK71.GK71_JP_Number_Checked = 255;
                }
                else
                {
                    // The fill takes the palette's current red, green and blue from GetCurrentRGB
                    // at indexes 0, 1 and 2. The same three values are written to the data row
                    // below, so the shape and the row hold the same colour.
                    Class_GK71.GK71_RadioButtonList_JP[Class_GK71.GK71_JP_Number_Checked].Fill = new SolidColorBrush(Color.FromRgb(MainData.main_window.ColorPalette.GetCurrentRGB[0], MainData.main_window.ColorPalette.GetCurrentRGB[1], MainData.main_window.ColorPalette.GetCurrentRGB[2]));
                    // A thickness of 4 draws the outline with the shape's existing Stroke brush.
                    // This marks a coloured key, in contrast to the 0 set on clearing.
                    Class_GK71.GK71_RadioButtonList_JP[Class_GK71.GK71_JP_Number_Checked].StrokeThickness = 4;
                    // Opacity is 0.4 in both branches, so a press changes the fill and outline but
                    // not the transparency.
                    Class_GK71.GK71_RadioButtonList_JP[Class_GK71.GK71_JP_Number_Checked].Opacity = 0.4;
                    Class_GK71.GK71_JP[Class_GK71.GK71_JP_Number_Checked, 0] = 1;
                    // Columns 2, 3 and 4 hold red, green and blue in that order. These are the
                    // values the toggle test reads on the next press of this key.
                    Class_GK71.GK71_JP[Class_GK71.GK71_JP_Number_Checked, 2] = MainData.main_window.ColorPalette.GetCurrentRGB[0];
                    Class_GK71.GK71_JP[Class_GK71.GK71_JP_Number_Checked, 3] = MainData.main_window.ColorPalette.GetCurrentRGB[1];
                    Class_GK71.GK71_JP[Class_GK71.GK71_JP_Number_Checked, 4] = MainData.main_window.ColorPalette.GetCurrentRGB[2];
                    // Column 5 becomes 1 whenever a colour is stored and 0 whenever it is cleared,
                    // so it tracks the same state as columns 2 to 4.
                    Class_GK71.GK71_JP[Class_GK71.GK71_JP_Number_Checked, 5] = 1;
                }

            }
        }
        #endregion
        #region 鼠标移入移出事件
        /// <summary>
        /// Highlights the US-layout key under the pointer. It resolves the key's index from the
        /// sender's Name, keeps it in the shared GK71_US_Number, and restyles that entry of
        /// GK71_RadioButtonList_US. Only the shape's look changes; no key data table is written.
        /// There is no check for a colour the key may already carry, so the hover style replaces
        /// whatever fill the shape had.
        /// </summary>
        private void GK71_MouseEnter(object sender, MouseEventArgs e)
        {
            // As in the press handler, the sender must be a Path with a Name: any other sender
            // makes `as` return null, and reading Name then throws.
            string submission_senders = (sender as Path).Name;
            // Maps each US key Name to an index from 0 to 107 in GK71_US_Number. Up to
            // BracketRight at 69, each key gets the same number as its JP counterpart in the press
            // handler. A name with no case leaves the field at its previous value, so the restyle
            // below falls on the last key that matched.
            switch (submission_senders)
            {
                // Escape starts the US numbering at 0, and F1 to F12 take 1 to 12, in the same
                // block order as the JP switch.
                case "RadioButton_Escape":
                    Class_GK71.GK71_US_Number = 0;
                    break;
                case "RadioButton_F1":
                    Class_GK71.GK71_US_Number = 1;
                    break;
                case "RadioButton_F2":
                    Class_GK71.GK71_US_Number = 2;
                    break;
                case "RadioButton_F3":
                    Class_GK71.GK71_US_Number = 3;
                    break;
                case "RadioButton_F4":
                    Class_GK71.GK71_US_Number = 4;
                    break;
                case "RadioButton_F5":
                    Class_GK71.GK71_US_Number = 5;
                    break;
                case "RadioButton_F6":
                    Class_GK71.GK71_US_Number = 6;
                    break;
                case "RadioButton_F7":
                    Class_GK71.GK71_US_Number = 7;
                    break;
                case "RadioButton_F8":
                    Class_GK71.GK71_US_Number = 8;
                    break;
                case "RadioButton_F9":
                    Class_GK71.GK71_US_Number = 9;
                    break;
                case "RadioButton_F10":
                    Class_GK71.GK71_US_Number = 10;
                    break;
                case "RadioButton_F11":
                    Class_GK71.GK71_US_Number = 11;
                    break;
                case "RadioButton_F12":
                    Class_GK71.GK71_US_Number = 12;
                    break;
                case "RadioButton_PrintScreen":
                    Class_GK71.GK71_US_Number = 13;
                    break;
                case "RadioButton_ScrollLock":
                    Class_GK71.GK71_US_Number = 14;
                    break;
                case "RadioButton_PauseBreak":
                    Class_GK71.GK71_US_Number = 15;
                    break;
                case "RadioButton_Insert":
                    Class_GK71.GK71_US_Number = 16;
                    break;
                case "RadioButton_Home":
                    Class_GK71.GK71_US_Number = 17;
                    break;
                case "RadioButton_PageUp":
                    Class_GK71.GK71_US_Number = 18;
                    break;
                case "RadioButton_Delete":
                    Class_GK71.GK71_US_Number = 19;
                    break;
                case "RadioButton_End":
                    Class_GK71.GK71_US_Number = 20;
                    break;
                case "RadioButton_PageDown":
                    Class_GK71.GK71_US_Number = 21;
                    break;
                case "RadioButton_UpArrow":
                    Class_GK71.GK71_US_Number = 22;
                    break;
                case "RadioButton_LeftArrow":
                    Class_GK71.GK71_US_Number = 23;
                    break;
                case "RadioButton_DownArrow":
                    Class_GK71.GK71_US_Number = 24;
                    break;
                case "RadioButton_RightArrow":
                    Class_GK71.GK71_US_Number = 25;
                    break;
                case "RadioButton_NumLock":
                    Class_GK71.GK71_US_Number = 26;
                    break;
                case "RadioButton_KeypadSlash":
                    Class_GK71.GK71_US_Number = 27;
                    break;
                case "RadioButton_KeypadAsterisk":
                    Class_GK71.GK71_US_Number = 28;
                    break;
                case "RadioButton_KeypadMinus":
                    Class_GK71.GK71_US_Number = 29;
                    break;
                // The keypad occupies 26 to 42 as in the JP switch, with 7, 8 and 9 at 30 to 32
                // and 0 at 40.
                case "RadioButton_Keypad7":
                    Class_GK71.GK71_US_Number = 30;
                    break;
                case "RadioButton_Keypad8":
                    Class_GK71.GK71_US_Number = 31;
                    break;
                case "RadioButton_Keypad9":
                    Class_GK71.GK71_US_Number = 32;
                    break;
                case "RadioButton_KeypadPlus":
                    Class_GK71.GK71_US_Number = 33;
                    break;
                case "RadioButton_Keypad4":
                    Class_GK71.GK71_US_Number = 34;
                    break;
                case "RadioButton_Keypad5":
                    Class_GK71.GK71_US_Number = 35;
                    break;
                case "RadioButton_Keypad6":
                    Class_GK71.GK71_US_Number = 36;
                    break;
                case "RadioButton_Keypad1":
                    Class_GK71.GK71_US_Number = 37;
                    break;
                case "RadioButton_Keypad2":
                    Class_GK71.GK71_US_Number = 38;
                    break;
                case "RadioButton_Keypad3":
                    Class_GK71.GK71_US_Number = 39;
                    break;
                case "RadioButton_Keypad0":
                    Class_GK71.GK71_US_Number = 40;
                    break;
                case "RadioButton_KeypadComma":
                    Class_GK71.GK71_US_Number = 41;
                    break;
                case "RadioButton_KeypadEnter":
                    Class_GK71.GK71_US_Number = 42;
                    break;
                case "RadioButton_GraveAccentAndTilde":
                    Class_GK71.GK71_US_Number = 43;
                    break;
                case "RadioButton_1":
                    Class_GK71.GK71_US_Number = 44;
                    break;
                case "RadioButton_2":
                    Class_GK71.GK71_US_Number = 45;
                    break;
                case "RadioButton_3":
                    Class_GK71.GK71_US_Number = 46;
                    break;
                case "RadioButton_4":
                    Class_GK71.GK71_US_Number = 47;
                    break;
                case "RadioButton_5":
                    Class_GK71.GK71_US_Number = 48;
                    break;
                case "RadioButton_6":
                    Class_GK71.GK71_US_Number = 49;
                    break;
                case "RadioButton_7":
                    Class_GK71.GK71_US_Number = 50;
                    break;
                case "RadioButton_8":
                    Class_GK71.GK71_US_Number = 51;
                    break;
                case "RadioButton_9":
                    Class_GK71.GK71_US_Number = 52;
                    break;
                case "RadioButton_0":
                    Class_GK71.GK71_US_Number = 53;
                    break;
                case "RadioButton_MinusAndUnderscore":
                    Class_GK71.GK71_US_Number = 54;
                    break;
                case "RadioButton_EqualsAndPlus":
                    Class_GK71.GK71_US_Number = 55;
                    break;
                case "RadioButton_Backspace":
                    Class_GK71.GK71_US_Number = 56;
                    break;
                // Tab at 57 and Q to P at 58 to 67 match the JP numbering, since no US-only key
                // has come before them.
                case "RadioButton_Tab":
                    Class_GK71.GK71_US_Number = 57;
                    break;
                case "RadioButton_Q":
                    Class_GK71.GK71_US_Number = 58;
                    break;
                case "RadioButton_W":
                    Class_GK71.GK71_US_Number = 59;
                    break;
                case "RadioButton_E":
                    Class_GK71.GK71_US_Number = 60;
                    break;
                case "RadioButton_R":
                    Class_GK71.GK71_US_Number = 61;
                    break;
                case "RadioButton_T":
                    Class_GK71.GK71_US_Number = 62;
                    break;
                case "RadioButton_Y":
                    Class_GK71.GK71_US_Number = 63;
                    break;
                case "RadioButton_U":
                    Class_GK71.GK71_US_Number = 64;
                    break;
                case "RadioButton_I":
                    Class_GK71.GK71_US_Number = 65;
                    break;
                case "RadioButton_O":
                    Class_GK71.GK71_US_Number = 66;
                    break;
                case "RadioButton_P":
                    Class_GK71.GK71_US_Number = 67;
                    break;
                case "RadioButton_BracketLeft":
                    Class_GK71.GK71_US_Number = 68;
                    break;
                case "RadioButton_BracketRight":
                    Class_GK71.GK71_US_Number = 69;
                    break;
                // Backslash at 70 exists only in this US switch. It pushes CapsLock and every
                // later key one higher than in the JP switch; for example, A is 72 here and 71
                // there.
                case "RadioButton_Backslash":
                    Class_GK71.GK71_US_Number = 70;
                    break;
                case "RadioButton_CapsLock":
                    Class_GK71.GK71_US_Number = 71;
                    break;
                case "RadioButton_A":
                    Class_GK71.GK71_US_Number = 72;
                    break;
                case "RadioButton_S":
                    Class_GK71.GK71_US_Number = 73;
                    break;
                case "RadioButton_D":
                    Class_GK71.GK71_US_Number = 74;
                    break;
                case "RadioButton_F":
                    Class_GK71.GK71_US_Number = 75;
                    break;
                case "RadioButton_G":
                    Class_GK71.GK71_US_Number = 76;
                    break;
                case "RadioButton_H":
                    Class_GK71.GK71_US_Number = 77;
                    break;
                case "RadioButton_J":
                    Class_GK71.GK71_US_Number = 78;
                    break;
                case "RadioButton_K":
                    Class_GK71.GK71_US_Number = 79;
                    break;
                case "RadioButton_L":
                    Class_GK71.GK71_US_Number = 80;
                    break;
                case "RadioButton_SemicolonAndColon":
                    Class_GK71.GK71_US_Number = 81;
                    break;
                case "RadioButton_ApostropheAndDoubleQuote":
                    Class_GK71.GK71_US_Number = 82;
                    break;
                case "RadioButton_Enter":
                    Class_GK71.GK71_US_Number = 83;
                    break;
                // LeftShift at 84 is one higher than the JP 83 because of Backslash. Z to M follow
                // at 85 to 91.
                case "RadioButton_LeftShift":
                    Class_GK71.GK71_US_Number = 84;
                    break;
                case "RadioButton_Z":
                    Class_GK71.GK71_US_Number = 85;
                    break;
                case "RadioButton_X":
                    Class_GK71.GK71_US_Number = 86;
                    break;
                case "RadioButton_C":
                    Class_GK71.GK71_US_Number = 87;
                    break;
                case "RadioButton_V":
                    Class_GK71.GK71_US_Number = 88;
                    break;
                case "RadioButton_B":
                    Class_GK71.GK71_US_Number = 89;
                    break;
                case "RadioButton_N":
                    Class_GK71.GK71_US_Number = 90;
                    break;
                case "RadioButton_M":
                    Class_GK71.GK71_US_Number = 91;
                    break;
                case "RadioButton_CommaAndLessThan":
                    Class_GK71.GK71_US_Number = 92;
                    break;
                case "RadioButton_PeriodAndBiggerThan":
                    Class_GK71.GK71_US_Number = 93;
                    break;
                case "RadioButton_SlashAndQuestionMark":
                    Class_GK71.GK71_US_Number = 94;
                    break;
                case "RadioButton_RightShift":
                    Class_GK71.GK71_US_Number = 95;
                    break;
                case "RadioButton_LeftCtrl":
                    Class_GK71.GK71_US_Number = 96;
                    break;
                case "RadioButton_LeftGui":
                    Class_GK71.GK71_US_Number = 97;
                    break;
                case "RadioButton_LeftAlt":
                    Class_GK71.GK71_US_Number = 98;
                    break;
                case "RadioButton_Space":
                    Class_GK71.GK71_US_Number = 99;
                    break;
                // RightAlt at 100 is the second US-only key, so from here the gap to the JP
                // numbering is two: RightGui is 101 here and 99 there.
                case "RadioButton_RightAlt":
                    Class_GK71.GK71_US_Number = 100;
                    break;
                case "RadioButton_RightGui":
                    Class_GK71.GK71_US_Number = 101;
                    break;
                case "RadioButton_RightCtrl":
                    Class_GK71.GK71_US_Number = 102;
                    break;
                // MM at 103 comes where the JP switch has dragon and JP1 to JP6. The four media
                // keys follow at 104 to 107, so 107 is the highest US index.
                case "RadioButton_MM":
                    Class_GK71.GK71_US_Number = 103;
                    break;
                case "RadioButton_back":
                    Class_GK71.GK71_US_Number = 104;
                    break;
                case "RadioButton_play_pause":
                    Class_GK71.GK71_US_Number = 105;
                    break;
                case "RadioButton_next":
                    Class_GK71.GK71_US_Number = 106;
                    break;
                case "RadioButton_mute":
                    Class_GK71.GK71_US_Number = 107;
                    break;
            }
            // The hover fill is white with an alpha of 33 out of 255, about 13 percent, so the key
            // face gets only a faint white tint.
            Class_GK71.GK71_RadioButtonList_US[Class_GK71.GK71_US_Number].Fill = new SolidColorBrush(Color.FromArgb(33, 255, 255, 255));
            // A new opaque white brush replaces the outline colour. The thickness of 4 set next is
            // what makes the outline show.
            Class_GK71.GK71_RadioButtonList_US[Class_GK71.GK71_US_Number].Stroke = new SolidColorBrush(Color.FromRgb(255, 255, 255));
            Class_GK71.GK71_RadioButtonList_US[Class_GK71.GK71_US_Number].StrokeThickness = 4;
            // Opacity 1 makes the hovered key fully opaque, unlike the 0.4 the press handler sets
            // on JP keys.
            Class_GK71.GK71_RadioButtonList_US[Class_GK71.GK71_US_Number].Opacity = 1;
        }
        #endregion
    }
}
