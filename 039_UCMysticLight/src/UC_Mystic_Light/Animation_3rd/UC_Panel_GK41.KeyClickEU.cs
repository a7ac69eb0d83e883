/*
 * Handles a left-button press on one of the key shapes of the EU keyboard panel and toggles that
 * key's lighting between off and the palette's current colour. The handler turns the clicked
 * shape's Name into a row index from 0 to 104 and stores it in
 * Class_GK41.GK41LP_EU_Number_Checked. It then reads that row of the table Class_GK41.GK41LP_EU
 * and updates both the row and the shape at the same index in Class_GK41.GK41_RadioButtonList_EU.
 * The table and the shape list therefore share one index space, and both need at least 105
 * entries. Because the chosen index is kept in Class_GK41 rather than in a local, it stays after
 * the handler returns.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using System.Windows.Shapes;

namespace UC_Mystic_Light.Animation_3rd
{
    /// <summary>
    /// UC_Panel_GK41.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class UC_Panel_GK41 : UserControl
    {
        #region Event

        /// <summary>
        /// Mouse-down handler wired to the EU key shapes; sender is expected to be a Path whose
        /// Name is one of the names in the switch, and the handler's only outputs are writes to
        /// Class_GK41 and to one shape's appearance.
        /// </summary>
        private void GK41_MouseDown_EU(object sender, MouseButtonEventArgs e)
        {
            // Both conditions must hold, so right or middle clicks, and events that do not report
            // a pressed state, leave all state untouched and fall through with no effect.
            if (e.ChangedButton == MouseButton.Left &&
                e.ButtonState == MouseButtonState.Pressed)
            {
                // Each case maps one shape name to a fixed row number; a name not listed here
                // leaves GK41LP_EU_Number_Checked at whatever it held from the previous click, and
                // the toggle below then acts on that earlier row.
                switch ((sender as Path).Name)
                {
                    // Index 0 is the top-left key; the numbering after it follows the physical
                    // layout in blocks rather than a single row-by-row scan of the whole board.
                    case "RadioButton_EU_Escape":
                        {
                            Class_GK41.GK41LP_EU_Number_Checked = 0;
                            break;
                        }
                    // Indices 1 to 12 are the function keys in order, so F-n lands on row n, e.g.
                    // F7 gives row 7.
                    case "RadioButton_EU_F1":
                        {
                            Class_GK41.GK41LP_EU_Number_Checked = 1;
                            break;
                        }
                    case "RadioButton_EU_F2":
                        {
                            Class_GK41.GK41LP_EU_Number_Checked = 2;
                            break;
                        }
                    case "RadioButton_EU_F3":
                        {
                            Class_GK41.GK41LP_EU_Number_Checked = 3;
                            break;
                        }
                    case "RadioButton_EU_F4":
                        {
                            Class_GK41.GK41LP_EU_Number_Checked = 4;
                            break;
                        }
                    case "RadioButton_EU_F5":
                        {
                            Class_GK41.GK41LP_EU_Number_Checked = 5;
                            break;
                        }
                    case "RadioButton_EU_F6":
                        {
                            Class_GK41.GK41LP_EU_Number_Checked = 6;
                            break;
                        }
                    case "RadioButton_EU_F7":
                        {
                            Class_GK41.GK41LP_EU_Number_Checked = 7;
                            break;
                        }
                    case "RadioButton_EU_F8":
                        {
                            Class_GK41.GK41LP_EU_Number_Checked = 8;
                            break;
                        }
                    case "RadioButton_EU_F9":
                        {
                            Class_GK41.GK41LP_EU_Number_Checked = 9;
                            break;
                        }
                    case "RadioButton_EU_F10":
                        {
                            Class_GK41.GK41LP_EU_Number_Checked = 10;
                            break;
                        }
                    case "RadioButton_EU_F11":
                        {
                            Class_GK41.GK41LP_EU_Number_Checked = 11;
                            break;
                        }
                    case "RadioButton_EU_F12":
                        {
                            Class_GK41.GK41LP_EU_Number_Checked = 12;
                            break;
                        }
                    // Indices 13 to 15 are the three keys to the right of the function row,
                    // numbered before the navigation block.
                    case "RadioButton_EU_PrintScreen":
                        {
                            Class_GK41.GK41LP_EU_Number_Checked = 13;
                            break;
                        }
                    case "RadioButton_EU_ScrollLock":
                        {
                            Class_GK41.GK41LP_EU_Number_Checked = 14;
                            break;
                        }
                    case "RadioButton_EU_PauseBreak":
                        {
                            Class_GK41.GK41LP_EU_Number_Checked = 15;
                            break;
                        }
                    // Indices 16 to 21 cover the six-key navigation block, taken upper row first
                    // (Insert, Home, PageUp) and then the lower row (Delete, End, PageDown).
                    case "RadioButton_EU_Insert":
                        {
                            Class_GK41.GK41LP_EU_Number_Checked = 16;
                            break;
                        }
                    case "RadioButton_EU_Home":
                        {
                            Class_GK41.GK41LP_EU_Number_Checked = 17;
                            break;
                        }
                    case "RadioButton_EU_PageUp":
                        {
                            Class_GK41.GK41LP_EU_Number_Checked = 18;
                            break;
                        }
                    case "RadioButton_EU_Delete":
                        {
                            Class_GK41.GK41LP_EU_Number_Checked = 19;
                            break;
                        }
                    case "RadioButton_EU_End":
                        {
                            Class_GK41.GK41LP_EU_Number_Checked = 20;
                            break;
                        }
                    case "RadioButton_EU_PageDown":
                        {
                            Class_GK41.GK41LP_EU_Number_Checked = 21;
                            break;
                        }
                    // Indices 22 to 25 are the arrow keys in the order Up, Left, Down, Right.
                    case "RadioButton_EU_UpArrow":
                        {
                            Class_GK41.GK41LP_EU_Number_Checked = 22;
                            break;
                        }
                    case "RadioButton_EU_LeftArrow":
                        {
                            Class_GK41.GK41LP_EU_Number_Checked = 23;
                            break;
                        }
                    case "RadioButton_EU_DownArrow":
                        {
                            Class_GK41.GK41LP_EU_Number_Checked = 24;
                            break;
                        }
                    case "RadioButton_EU_RightArrow":
                        {
                            Class_GK41.GK41LP_EU_Number_Checked = 25;
                            break;
                        }
                    // Indices 26 to 42 form the numeric keypad, read row by row from NumLock down
                    // to the bottom row, with KeypadPlus and KeypadEnter numbered where their row
                    // begins.
                    case "RadioButton_EU_NumLock":
                        {
                            Class_GK41.GK41LP_EU_Number_Checked = 26;
                            break;
                        }
                    case "RadioButton_EU_KeypadSlash":
                        {
                            Class_GK41.GK41LP_EU_Number_Checked = 27;
                            break;
                        }
                    case "RadioButton_EU_KeypadAsterisk":
                        {
                            Class_GK41.GK41LP_EU_Number_Checked = 28;
                            break;
                        }
                    case "RadioButton_EU_KeypadMinus":
                        {
                            Class_GK41.GK41LP_EU_Number_Checked = 29;
                            break;
                        }
                    // Keypad digits are not in numeric order: Keypad7 is 30 and Keypad1 is 37, so
                    // the index of a keypad digit cannot be worked out from the digit itself.
                    case "RadioButton_EU_Keypad7":
                        {
                            Class_GK41.GK41LP_EU_Number_Checked = 30;
                            break;
                        }
                    case "RadioButton_EU_Keypad8":
                        {
                            Class_GK41.GK41LP_EU_Number_Checked = 31;
                            break;
                        }
                    case "RadioButton_EU_Keypad9":
                        {
                            Class_GK41.GK41LP_EU_Number_Checked = 32;
                            break;
                        }
                    case "RadioButton_EU_KeypadPlus":
                        {
                            Class_GK41.GK41LP_EU_Number_Checked = 33;
                            break;
                        }
                    case "RadioButton_EU_Keypad4":
                        {
                            Class_GK41.GK41LP_EU_Number_Checked = 34;
                            break;
                        }
                    case "RadioButton_EU_Keypad5":
                        {
                            Class_GK41.GK41LP_EU_Number_Checked = 35;
                            break;
                        }
                    case "RadioButton_EU_Keypad6":
                        {
                            Class_GK41.GK41LP_EU_Number_Checked = 36;
                            break;
                        }
                    case "RadioButton_EU_Keypad1":
                        {
                            Class_GK41.GK41LP_EU_Number_Checked = 37;
                            break;
                        }
                    case "RadioButton_EU_Keypad2":
                        {
                            Class_GK41.GK41LP_EU_Number_Checked = 38;
                            break;
                        }
                    case "RadioButton_EU_Keypad3":
                        {
                            Class_GK41.GK41LP_EU_Number_Checked = 39;
                            break;
                        }
                    case "RadioButton_EU_KeypadEnter":
                        {
                            Class_GK41.GK41LP_EU_Number_Checked = 40;
                            break;
                        }
                    case "RadioButton_EU_Keypad0":
                        {
                            Class_GK41.GK41LP_EU_Number_Checked = 41;
                            break;
                        }
                    case "RadioButton_EU_KeypadComma":
                        {
                            Class_GK41.GK41LP_EU_Number_Checked = 42;
                            break;
                        }
                    // Indices 43 to 56 are the number row, from the grave-accent key through 1 to
                    // 0, the two symbol keys and Backspace, so digit d from 1 to 9 sits at 43 + d,
                    // e.g. 5 gives 48, while 0 sits at 53.
                    case "RadioButton_EU_GraveAccentAndTilde":
                        {
                            Class_GK41.GK41LP_EU_Number_Checked = 43;
                            break;
                        }
                    case "RadioButton_EU_1":
                        {
                            Class_GK41.GK41LP_EU_Number_Checked = 44;
                            break;
                        }
                    case "RadioButton_EU_2":
                        {
                            Class_GK41.GK41LP_EU_Number_Checked = 45;
                            break;
                        }
                    case "RadioButton_EU_3":
                        {
                            Class_GK41.GK41LP_EU_Number_Checked = 46;
                            break;
                        }
                    case "RadioButton_EU_4":
                        {
                            Class_GK41.GK41LP_EU_Number_Checked = 47;
                            break;
                        }
                    case "RadioButton_EU_5":
                        {
                            Class_GK41.GK41LP_EU_Number_Checked = 48;
                            break;
                        }
                    case "RadioButton_EU_6":
                        {
                            Class_GK41.GK41LP_EU_Number_Checked = 49;
                            break;
                        }
                    case "RadioButton_EU_7":
                        {
                            Class_GK41.GK41LP_EU_Number_Checked = 50;
                            break;
                        }
                    case "RadioButton_EU_8":
                        {
                            Class_GK41.GK41LP_EU_Number_Checked = 51;
                            break;
                        }
                    case "RadioButton_EU_9":
                        {
                            Class_GK41.GK41LP_EU_Number_Checked = 52;
                            break;
                        }
                    case "RadioButton_EU_0":
                        {
                            Class_GK41.GK41LP_EU_Number_Checked = 53;
                            break;
                        }
                    case "RadioButton_EU_MinusAndUnderscore":
                        {
                            Class_GK41.GK41LP_EU_Number_Checked = 54;
                            break;
                        }
                    case "RadioButton_EU_EqualsAndPlus":
                        {
                            Class_GK41.GK41LP_EU_Number_Checked = 55;
                            break;
                        }
                    case "RadioButton_EU_Backspace":
                        {
                            Class_GK41.GK41LP_EU_Number_Checked = 56;
                            break;
                        }
                    // Indices 57 to 70 run along the upper letter row from Tab through Q to P, the
                    // two bracket keys and Enter.
                    case "RadioButton_EU_Tab":
                        {
                            Class_GK41.GK41LP_EU_Number_Checked = 57;
                            break;
                        }
                    case "RadioButton_EU_Q":
                        {
                            Class_GK41.GK41LP_EU_Number_Checked = 58;
                            break;
                        }
                    case "RadioButton_EU_W":
                        {
                            Class_GK41.GK41LP_EU_Number_Checked = 59;
                            break;
                        }
                    case "RadioButton_EU_E":
                        {
                            Class_GK41.GK41LP_EU_Number_Checked = 60;
                            break;
                        }
                    case "RadioButton_EU_R":
                        {
                            Class_GK41.GK41LP_EU_Number_Checked = 61;
                            break;
                        }
                    case "RadioButton_EU_T":
                        {
                            Class_GK41.GK41LP_EU_Number_Checked = 62;
                            break;
                        }
                    case "RadioButton_EU_Y":
                        {
                            Class_GK41.GK41LP_EU_Number_Checked = 63;
                            break;
                        }
                    case "RadioButton_EU_U":
                        {
                            Class_GK41.GK41LP_EU_Number_Checked = 64;
                            break;
                        }
                    case "RadioButton_EU_I":
                        {
                            Class_GK41.GK41LP_EU_Number_Checked = 65;
                            break;
                        }
                    case "RadioButton_EU_O":
                        {
                            Class_GK41.GK41LP_EU_Number_Checked = 66;
                            break;
                        }
                    case "RadioButton_EU_P":
                        {
                            Class_GK41.GK41LP_EU_Number_Checked = 67;
                            break;
                        }
                    case "RadioButton_EU_BracketLeft":
                        {
                            Class_GK41.GK41LP_EU_Number_Checked = 68;
                            break;
                        }
                    case "RadioButton_EU_BracketRight":
                        {
                            Class_GK41.GK41LP_EU_Number_Checked = 69;
                            break;
                        }
                    case "RadioButton_EU_Enter":
                        {
                            Class_GK41.GK41LP_EU_Number_Checked = 70;
                            break;
                        }
                    // Indices 71 to 83 run along the home row from CapsLock through A to L and the
                    // two punctuation keys, ending with the TildeHashtag key at 83.
                    case "RadioButton_EU_CapsLock":
                        {
                            Class_GK41.GK41LP_EU_Number_Checked = 71;
                            break;
                        }
                    case "RadioButton_EU_A":
                        {
                            Class_GK41.GK41LP_EU_Number_Checked = 72;
                            break;
                        }
                    case "RadioButton_EU_S":
                        {
                            Class_GK41.GK41LP_EU_Number_Checked = 73;
                            break;
                        }
                    case "RadioButton_EU_D":
                        {
                            Class_GK41.GK41LP_EU_Number_Checked = 74;
                            break;
                        }
                    case "RadioButton_EU_F":
                        {
                            Class_GK41.GK41LP_EU_Number_Checked = 75;
                            break;
                        }
                    case "RadioButton_EU_G":
                        {
                            Class_GK41.GK41LP_EU_Number_Checked = 76;
                            break;
                        }
                    case "RadioButton_EU_H":
                        {
                            Class_GK41.GK41LP_EU_Number_Checked = 77;
                            break;
                        }
                    case "RadioButton_EU_J":
                        {
                            Class_GK41.GK41LP_EU_Number_Checked = 78;
                            break;
                        }
                    case "RadioButton_EU_K":
                        {
                            Class_GK41.GK41LP_EU_Number_Checked = 79;
                            break;
                        }
                    case "RadioButton_EU_L":
                        {
                            Class_GK41.GK41LP_EU_Number_Checked = 80;
                            break;
                        }
                    case "RadioButton_EU_SemicolonAndColon":
                        {
                            Class_GK41.GK41LP_EU_Number_Checked = 81;
                            break;
                        }
                    case "RadioButton_EU_ApostropheAndDoubleQuote":
                        {
                            Class_GK41.GK41LP_EU_Number_Checked = 82;
                            break;
                        }
                    case "RadioButton_EU_TildeHashtag":
                        {
                            Class_GK41.GK41LP_EU_Number_Checked = 83;
                            break;
                        }
                    // Indices 84 to 96 cover the shift row; Backslash at 85 sits between LeftShift
                    // and Z, so Z starts at 86 rather than 85.
                    case "RadioButton_EU_LeftShift":
                        {
                            Class_GK41.GK41LP_EU_Number_Checked = 84;
                            break;
                        }
                    case "RadioButton_EU_Backslash":
                        {
                            Class_GK41.GK41LP_EU_Number_Checked = 85;
                            break;
                        }
                    case "RadioButton_EU_Z":
                        {
                            Class_GK41.GK41LP_EU_Number_Checked = 86;
                            break;
                        }
                    case "RadioButton_EU_X":
                        {
                            Class_GK41.GK41LP_EU_Number_Checked = 87;
                            break;
                        }
                    case "RadioButton_EU_C":
                        {
                            Class_GK41.GK41LP_EU_Number_Checked = 88;
                            break;
                        }
                    case "RadioButton_EU_V":
                        {
                            Class_GK41.GK41LP_EU_Number_Checked = 89;
                            break;
                        }
                    case "RadioButton_EU_B":
                        {
                            Class_GK41.GK41LP_EU_Number_Checked = 90;
                            break;
                        }
                    case "RadioButton_EU_N":
                        {
                            Class_GK41.GK41LP_EU_Number_Checked = 91;
                            break;
                        }
                    case "RadioButton_EU_M":
                        {
                            Class_GK41.GK41LP_EU_Number_Checked = 92;
                            break;
                        }
                    case "RadioButton_EU_CommaAndLessThan":
                        {
                            Class_GK41.GK41LP_EU_Number_Checked = 93;
                            break;
                        }
                    case "RadioButton_EU_PeriodAndBiggerThan":
                        {
                            Class_GK41.GK41LP_EU_Number_Checked = 94;
                            break;
                        }
                    case "RadioButton_EU_SlashAndQuestionMark":
                        {
                            Class_GK41.GK41LP_EU_Number_Checked = 95;
                            break;
                        }
                    case "RadioButton_EU_RightShift":
                        {
                            Class_GK41.GK41LP_EU_Number_Checked = 96;
                            break;
                        }
                    // Indices 97 to 104 are the bottom row from LeftCtrl to RightCtrl, which makes
                    // 104 the highest index this handler can store and 105 the number of rows both
                    // tables must provide.
                    case "RadioButton_EU_LeftCtrl":
                        {
                            Class_GK41.GK41LP_EU_Number_Checked = 97;
                            break;
                        }
                    case "RadioButton_EU_LeftGui":
                        {
                            Class_GK41.GK41LP_EU_Number_Checked = 98;
                            break;
                        }
                    case "RadioButton_EU_LeftAlt":
                        {
                            Class_GK41.GK41LP_EU_Number_Checked = 99;
                            break;
                        }
                    case "RadioButton_EU_Space":
                        {
                            Class_GK41.GK41LP_EU_Number_Checked = 100;
                            break;
                        }
                    case "RadioButton_EU_RightAlt":
                        {
                            Class_GK41.GK41LP_EU_Number_Checked = 101;
                            break;
                        }
                    // The MM shape is numbered between RightAlt and RightGui, following its
                    // position in the bottom row.
                    case "RadioButton_EU_MM":
                        {
                            Class_GK41.GK41LP_EU_Number_Checked = 102;
                            break;
                        }
                    case "RadioButton_EU_RightGui":
                        {
                            Class_GK41.GK41LP_EU_Number_Checked = 103;
                            break;
                        }
                    case "RadioButton_EU_RightCtrl":
                        {
                            Class_GK41.GK41LP_EU_Number_Checked = 104;
                            break;
                        }
                }

                // Columns 2, 3 and 4 of a row hold the key's red, green and blue; a key counts as
                // lit when any one of them is non-zero, e.g. (0, 0, 0) is treated as unlit while
                // (0, 0, 1) is treated as lit.
                if ((Class_GK41.GK41LP_EU[Class_GK41.GK41LP_EU_Number_Checked, 2] != 0) ||
                    (Class_GK41.GK41LP_EU[Class_GK41.GK41LP_EU_Number_Checked, 3] != 0) ||
                    (Class_GK41.GK41LP_EU[Class_GK41.GK41LP_EU_Number_Checked, 4] != 0))
                {
                    // Lit key branch: the key is switched off, and its shape is painted black with
                    // no outline so the on-screen panel matches the cleared colour columns written
                    // below.
                    Class_GK41.GK41_RadioButtonList_EU[Class_GK41.GK41LP_EU_Number_Checked].Fill = new SolidColorBrush(Color.FromRgb(0x00, 0x00, 0x00));
                    // A stroke thickness of zero removes the outline that the lit branch draws,
                    // which is the main visual cue separating an off key from an on one besides
                    // the fill.
                    Class_GK41.GK41_RadioButtonList_EU[Class_GK41.GK41LP_EU_Number_Checked].StrokeThickness = 0.0f;
                    // Opacity is 0.4 in both branches, so the shape stays semi-transparent
                    // whatever its state; only the fill and stroke change.
                    Class_GK41.GK41_RadioButtonList_EU[Class_GK41.GK41LP_EU_Number_Checked].Opacity = 0.4;

                    // Column 0 is set to 1 here as well as in the lit branch, so any key that has
                    // been clicked at least once keeps this flag at 1; column 1 is never written
                    // by this handler.
                    Class_GK41.GK41LP_EU[Class_GK41.GK41LP_EU_Number_Checked, 0] = 1; // Enable ON (key on)
                    // Clearing columns 2 to 4 to zero is what lets the next click on this key take
                    // the other branch, since the test above only looks at these three values.
                    Class_GK41.GK41LP_EU[Class_GK41.GK41LP_EU_Number_Checked, 2] = 0;
                    Class_GK41.GK41LP_EU[Class_GK41.GK41LP_EU_Number_Checked, 3] = 0;
                    Class_GK41.GK41LP_EU[Class_GK41.GK41LP_EU_Number_Checked, 4] = 0;
                    // Column 5 records the on/off result of the toggle separately from the colour,
                    // set to 0 here and to 1 in the other branch.
                    Class_GK41.GK41LP_EU[Class_GK41.GK41LP_EU_Number_Checked, 5] = 0; // off
                }
                else
                {
                    // Unlit key branch: the fill uses the colour currently selected in the main
                    // window's palette, read as indices 0, 1 and 2 in the red, green, blue order
                    // that Color.FromRgb takes.
                    Class_GK41.GK41_RadioButtonList_EU[Class_GK41.GK41LP_EU_Number_Checked].Fill = new SolidColorBrush(Color.FromRgb(
                        MainData.main_window.ColorPalette.GetCurrentRGB[0],
                        MainData.main_window.ColorPalette.GetCurrentRGB[1],
                        MainData.main_window.ColorPalette.GetCurrentRGB[2]));
                    // A 4-unit outline marks the key as lit on screen, in contrast to the zero
                    // thickness used when switching it off.
                    Class_GK41.GK41_RadioButtonList_EU[Class_GK41.GK41LP_EU_Number_Checked].StrokeThickness = 4.0f;
                    Class_GK41.GK41_RadioButtonList_EU[Class_GK41.GK41LP_EU_Number_Checked].Opacity = 0.4;

                    // The palette colour is copied into the row as well as into the brush, so the
                    // stored table and the shape show the same values after the click.
                    Class_GK41.GK41LP_EU[Class_GK41.GK41LP_EU_Number_Checked, 0] = 1; // Enable ON (key on)
                    // GetCurrentRGB is read again for each column rather than once, so the stored
                    // values match the brush only as long as the palette does not change in
                    // between.
                    Class_GK41.GK41LP_EU[Class_GK41.GK41LP_EU_Number_Checked, 2] = MainData.main_window.ColorPalette.GetCurrentRGB[0];
                    Class_GK41.GK41LP_EU[Class_GK41.GK41LP_EU_Number_Checked, 3] = MainData.main_window.ColorPalette.GetCurrentRGB[1];
                    Class_GK41.GK41LP_EU[Class_GK41.GK41LP_EU_Number_Checked, 4] = MainData.main_window.ColorPalette.GetCurrentRGB[2];
                    // If the palette colour is black, columns 2 to 4 are written as zero while
                    // column 5 becomes 1, so the key is marked on but the next click still takes
                    // this branch, since the test above sees all three colours as zero.
                    Class_GK41.GK41LP_EU[Class_GK41.GK41LP_EU_Number_Checked, 5] = 1; // on
                }
            }
        }

        #endregion
    }
}
