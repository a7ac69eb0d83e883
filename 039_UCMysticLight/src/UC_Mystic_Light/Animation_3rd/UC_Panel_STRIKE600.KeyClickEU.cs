/*
 * Handles a left-button press on one key shape of a European-layout keyboard picture and toggles
 * that key between colored and uncolored. The clicked Path's Name is mapped to a fixed index from
 * 0 to 108, which is stored in the shared Class_STRIKE600.STRIKE600_EU_Number_Checked. That index
 * selects both the key's row in the STRIKE600_EU table and its shape in
 * STRIKE600_RadioButtonList_EU, so both must hold at least 109 entries in the same key order
 * before any click arrives. Columns 2 to 4 of a row hold the color taken from the main window's
 * palette; if any is non-zero, a click clears them, and otherwise it fills them with the palette's
 * current color.
 */
using System.Windows.Controls;
using System.Windows.Shapes;

namespace UC_Mystic_Light.Animation_3rd
{
    public partial class UC_Panel_STRIKE600 : UserControl
    {
        /// <summary>
        /// Expects the sender to be a key Path. The Path's Name is the only thing that identifies
        /// the key, so adding a key shape needs three things: a case below with an unused index, a
        /// row at that index in STRIKE600_EU, and a shape at that index in
        /// STRIKE600_RadioButtonList_EU.
        /// </summary>
        private void STRIKE600_MouseDown_EU(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Only a left-button press does anything. Any other button returns without touching
            // the shared index, the table or any shape.
            if (e.ChangedButton == System.Windows.Input.MouseButton.Left && e.ButtonState == System.Windows.Input.MouseButtonState.Pressed)
            {
                // The indices follow the drawn board row by row, not alphabetical order. The
                // function row takes 0–15, the editing and arrow keys take 16–25, the keypad
                // 26–42, the main block 43–101, and the remaining named keys 102–108. A name that
                // matches no case leaves STRIKE600_EU_Number_Checked at the value the previous
                // click left there, and the toggle below then works on that row.
                switch ((sender as Path).Name)
                {
                    // Escape takes index 0 and F1 to F12 take 1 to 12, so each function key's
                    // index equals its number; for example, F7 maps to 7.
                    case "RadioButton_EU_Escape":
                        Class_STRIKE600.STRIKE600_EU_Number_Checked = 0;
                        break;
                    case "RadioButton_EU_F1":
                        Class_STRIKE600.STRIKE600_EU_Number_Checked = 1;
                        break;
                    case "RadioButton_EU_F2":
                        Class_STRIKE600.STRIKE600_EU_Number_Checked = 2;
                        break;
                    case "RadioButton_EU_F3":
                        Class_STRIKE600.STRIKE600_EU_Number_Checked = 3;
                        break;
                    case "RadioButton_EU_F4":
                        Class_STRIKE600.STRIKE600_EU_Number_Checked = 4;
                        break;
                    case "RadioButton_EU_F5":
                        Class_STRIKE600.STRIKE600_EU_Number_Checked = 5;
                        break;
                    case "RadioButton_EU_F6":
                        Class_STRIKE600.STRIKE600_EU_Number_Checked = 6;
                        break;
                    case "RadioButton_EU_F7":
                        Class_STRIKE600.STRIKE600_EU_Number_Checked = 7;
                        break;
                    case "RadioButton_EU_F8":
                        Class_STRIKE600.STRIKE600_EU_Number_Checked = 8;
                        break;
                    case "RadioButton_EU_F9":
                        Class_STRIKE600.STRIKE600_EU_Number_Checked = 9;
                        break;
                    case "RadioButton_EU_F10":
                        Class_STRIKE600.STRIKE600_EU_Number_Checked = 10;
                        break;
                    case "RadioButton_EU_F11":
                        Class_STRIKE600.STRIKE600_EU_Number_Checked = 11;
                        break;
                    case "RadioButton_EU_F12":
                        Class_STRIKE600.STRIKE600_EU_Number_Checked = 12;
                        break;
                    // Indices 13 to 15 finish the top row with PrintScreen, ScrollLock and
                    // PauseBreak.
                    case "RadioButton_EU_PrintScreen":
                        Class_STRIKE600.STRIKE600_EU_Number_Checked = 13;
                        break;
                    case "RadioButton_EU_ScrollLock":
                        Class_STRIKE600.STRIKE600_EU_Number_Checked = 14;
                        break;
                    case "RadioButton_EU_PauseBreak":
                        Class_STRIKE600.STRIKE600_EU_Number_Checked = 15;
                        break;
                    // The editing keys take 16 to 21 in the order Insert, Home, PageUp, Delete,
                    // End, PageDown.
                    case "RadioButton_EU_Insert":
                        Class_STRIKE600.STRIKE600_EU_Number_Checked = 16;
                        break;
                    case "RadioButton_EU_Home":
                        Class_STRIKE600.STRIKE600_EU_Number_Checked = 17;
                        break;
                    case "RadioButton_EU_PageUp":
                        Class_STRIKE600.STRIKE600_EU_Number_Checked = 18;
                        break;
                    case "RadioButton_EU_Delete":
                        Class_STRIKE600.STRIKE600_EU_Number_Checked = 19;
                        break;
                    case "RadioButton_EU_End":
                        Class_STRIKE600.STRIKE600_EU_Number_Checked = 20;
                        break;
                    case "RadioButton_EU_PageDown":
                        Class_STRIKE600.STRIKE600_EU_Number_Checked = 21;
                        break;
                    // The four arrows take 22 to 25 in the order Up, Left, Down, Right.
                    case "RadioButton_EU_UpArrow":
                        Class_STRIKE600.STRIKE600_EU_Number_Checked = 22;
                        break;
                    case "RadioButton_EU_LeftArrow":
                        Class_STRIKE600.STRIKE600_EU_Number_Checked = 23;
                        break;
                    case "RadioButton_EU_DownArrow":
                        Class_STRIKE600.STRIKE600_EU_Number_Checked = 24;
                        break;
                    case "RadioButton_EU_RightArrow":
                        Class_STRIKE600.STRIKE600_EU_Number_Checked = 25;
                        break;
                    // Keypad keys run from 26 to 42 row by row. KeypadPlus at 33 sits between
                    // Keypad9 and Keypad4, and KeypadEnter comes last at 42, after KeypadComma at
                    // 41.
                    case "RadioButton_EU_NumLock":
                        Class_STRIKE600.STRIKE600_EU_Number_Checked = 26;
                        break;
                    case "RadioButton_EU_KeypadSlash":
                        Class_STRIKE600.STRIKE600_EU_Number_Checked = 27;
                        break;
                    case "RadioButton_EU_KeypadAsterisk":
                        Class_STRIKE600.STRIKE600_EU_Number_Checked = 28;
                        break;
                    case "RadioButton_EU_KeypadMinus":
                        Class_STRIKE600.STRIKE600_EU_Number_Checked = 29;
                        break;
                    case "RadioButton_EU_Keypad7":
                        Class_STRIKE600.STRIKE600_EU_Number_Checked = 30;
                        break;
                    case "RadioButton_EU_Keypad8":
                        Class_STRIKE600.STRIKE600_EU_Number_Checked = 31;
                        break;
                    case "RadioButton_EU_Keypad9":
                        Class_STRIKE600.STRIKE600_EU_Number_Checked = 32;
                        break;
                    case "RadioButton_EU_KeypadPlus":
                        Class_STRIKE600.STRIKE600_EU_Number_Checked = 33;
                        break;
                    case "RadioButton_EU_Keypad4":
                        Class_STRIKE600.STRIKE600_EU_Number_Checked = 34;
                        break;
                    case "RadioButton_EU_Keypad5":
                        Class_STRIKE600.STRIKE600_EU_Number_Checked = 35;
                        break;
                    case "RadioButton_EU_Keypad6":
                        Class_STRIKE600.STRIKE600_EU_Number_Checked = 36;
                        break;
                    case "RadioButton_EU_Keypad1":
                        Class_STRIKE600.STRIKE600_EU_Number_Checked = 37;
                        break;
                    case "RadioButton_EU_Keypad2":
                        Class_STRIKE600.STRIKE600_EU_Number_Checked = 38;
                        break;
                    case "RadioButton_EU_Keypad3":
                        Class_STRIKE600.STRIKE600_EU_Number_Checked = 39;
                        break;
                    case "RadioButton_EU_Keypad0":
                        Class_STRIKE600.STRIKE600_EU_Number_Checked = 40;
                        break;
                    case "RadioButton_EU_KeypadComma":
                        Class_STRIKE600.STRIKE600_EU_Number_Checked = 41;
                        break;
                    case "RadioButton_EU_KeypadEnter":
                        Class_STRIKE600.STRIKE600_EU_Number_Checked = 42;
                        break;
                    // The main block starts at 43 with the key left of 1. Digits 1 to 9 take 44 to
                    // 52 and 0 takes 53, so digit n from 1 to 9 maps to 43 + n; for example, 5
                    // gives 48.
                    case "RadioButton_EU_GraveAccentAndTilde":
                        Class_STRIKE600.STRIKE600_EU_Number_Checked = 43;
                        break;
                    case "RadioButton_EU_1":
                        Class_STRIKE600.STRIKE600_EU_Number_Checked = 44;
                        break;
                    case "RadioButton_EU_2":
                        Class_STRIKE600.STRIKE600_EU_Number_Checked = 45;
                        break;
                    case "RadioButton_EU_3":
                        Class_STRIKE600.STRIKE600_EU_Number_Checked = 46;
                        break;
                    case "RadioButton_EU_4":
                        Class_STRIKE600.STRIKE600_EU_Number_Checked = 47;
                        break;
                    case "RadioButton_EU_5":
                        Class_STRIKE600.STRIKE600_EU_Number_Checked = 48;
                        break;
                    case "RadioButton_EU_6":
                        Class_STRIKE600.STRIKE600_EU_Number_Checked = 49;
                        break;
                    case "RadioButton_EU_7":
                        Class_STRIKE600.STRIKE600_EU_Number_Checked = 50;
                        break;
                    case "RadioButton_EU_8":
                        Class_STRIKE600.STRIKE600_EU_Number_Checked = 51;
                        break;
                    case "RadioButton_EU_9":
                        Class_STRIKE600.STRIKE600_EU_Number_Checked = 52;
                        break;
                    case "RadioButton_EU_0":
                        Class_STRIKE600.STRIKE600_EU_Number_Checked = 53;
                        break;
                    case "RadioButton_EU_MinusAndUnderscore":
                        Class_STRIKE600.STRIKE600_EU_Number_Checked = 54;
                        break;
                    case "RadioButton_EU_EqualsAndPlus":
                        Class_STRIKE600.STRIKE600_EU_Number_Checked = 55;
                        break;
                    case "RadioButton_EU_Backspace":
                        Class_STRIKE600.STRIKE600_EU_Number_Checked = 56;
                        break;
                    // Tab opens the second main row at 57, and the letters Q to P take 58 to 67 in
                    // keyboard order.
                    case "RadioButton_EU_Tab":
                        Class_STRIKE600.STRIKE600_EU_Number_Checked = 57;
                        break;
                    case "RadioButton_EU_Q":
                        Class_STRIKE600.STRIKE600_EU_Number_Checked = 58;
                        break;
                    case "RadioButton_EU_W":
                        Class_STRIKE600.STRIKE600_EU_Number_Checked = 59;
                        break;
                    case "RadioButton_EU_E":
                        Class_STRIKE600.STRIKE600_EU_Number_Checked = 60;
                        break;
                    case "RadioButton_EU_R":
                        Class_STRIKE600.STRIKE600_EU_Number_Checked = 61;
                        break;
                    case "RadioButton_EU_T":
                        Class_STRIKE600.STRIKE600_EU_Number_Checked = 62;
                        break;
                    case "RadioButton_EU_Y":
                        Class_STRIKE600.STRIKE600_EU_Number_Checked = 63;
                        break;
                    case "RadioButton_EU_U":
                        Class_STRIKE600.STRIKE600_EU_Number_Checked = 64;
                        break;
                    case "RadioButton_EU_I":
                        Class_STRIKE600.STRIKE600_EU_Number_Checked = 65;
                        break;
                    case "RadioButton_EU_O":
                        Class_STRIKE600.STRIKE600_EU_Number_Checked = 66;
                        break;
                    case "RadioButton_EU_P":
                        Class_STRIKE600.STRIKE600_EU_Number_Checked = 67;
                        break;
                    case "RadioButton_EU_BracketLeft":
                        Class_STRIKE600.STRIKE600_EU_Number_Checked = 68;
                        break;
                    case "RadioButton_EU_BracketRight":
                        Class_STRIKE600.STRIKE600_EU_Number_Checked = 69;
                        break;
                    // The CapsLock row runs from 70 to 82 and ends with Enter at 82.
                    case "RadioButton_EU_CapsLock":
                        Class_STRIKE600.STRIKE600_EU_Number_Checked = 70;
                        break;
                    case "RadioButton_EU_A":
                        Class_STRIKE600.STRIKE600_EU_Number_Checked = 71;
                        break;
                    case "RadioButton_EU_S":
                        Class_STRIKE600.STRIKE600_EU_Number_Checked = 72;
                        break;
                    case "RadioButton_EU_D":
                        Class_STRIKE600.STRIKE600_EU_Number_Checked = 73;
                        break;
                    case "RadioButton_EU_F":
                        Class_STRIKE600.STRIKE600_EU_Number_Checked = 74;
                        break;
                    case "RadioButton_EU_G":
                        Class_STRIKE600.STRIKE600_EU_Number_Checked = 75;
                        break;
                    case "RadioButton_EU_H":
                        Class_STRIKE600.STRIKE600_EU_Number_Checked = 76;
                        break;
                    case "RadioButton_EU_J":
                        Class_STRIKE600.STRIKE600_EU_Number_Checked = 77;
                        break;
                    case "RadioButton_EU_K":
                        Class_STRIKE600.STRIKE600_EU_Number_Checked = 78;
                        break;
                    case "RadioButton_EU_L":
                        Class_STRIKE600.STRIKE600_EU_Number_Checked = 79;
                        break;
                    case "RadioButton_EU_SemicolonAndColon":
                        Class_STRIKE600.STRIKE600_EU_Number_Checked = 80;
                        break;
                    case "RadioButton_EU_ApostropheAndDoubleQuote":
                        Class_STRIKE600.STRIKE600_EU_Number_Checked = 81;
                        break;
                    case "RadioButton_EU_Enter":
                        Class_STRIKE600.STRIKE600_EU_Number_Checked = 82;
                        break;
                    // The shift row takes 83 to 94 and the bottom row takes 95 to 101, both read
                    // left to right.
                    case "RadioButton_EU_LeftShift":
                        Class_STRIKE600.STRIKE600_EU_Number_Checked = 83;
                        break;
                    case "RadioButton_EU_Z":
                        Class_STRIKE600.STRIKE600_EU_Number_Checked = 84;
                        break;
                    case "RadioButton_EU_X":
                        Class_STRIKE600.STRIKE600_EU_Number_Checked = 85;
                        break;
                    case "RadioButton_EU_C":
                        Class_STRIKE600.STRIKE600_EU_Number_Checked = 86;
                        break;
                    case "RadioButton_EU_V":
                        Class_STRIKE600.STRIKE600_EU_Number_Checked = 87;
                        break;
                    case "RadioButton_EU_B":
                        Class_STRIKE600.STRIKE600_EU_Number_Checked = 88;
                        break;
                    case "RadioButton_EU_N":
                        Class_STRIKE600.STRIKE600_EU_Number_Checked = 89;
                        break;
                    case "RadioButton_EU_M":
                        Class_STRIKE600.STRIKE600_EU_Number_Checked = 90;
                        break;
                    case "RadioButton_EU_CommaAndLessThan":
                        Class_STRIKE600.STRIKE600_EU_Number_Checked = 91;
                        break;
                    case "RadioButton_EU_PeriodAndBiggerThan":
                        Class_STRIKE600.STRIKE600_EU_Number_Checked = 92;
                        break;
                    case "RadioButton_EU_SlashAndQuestionMark":
                        Class_STRIKE600.STRIKE600_EU_Number_Checked = 93;
                        break;
                    case "RadioButton_EU_RightShift":
                        Class_STRIKE600.STRIKE600_EU_Number_Checked = 94;
                        break;
                    case "RadioButton_EU_LeftCtrl":
                        Class_STRIKE600.STRIKE600_EU_Number_Checked = 95;
                        break;
                    case "RadioButton_EU_LeftGui":
                        Class_STRIKE600.STRIKE600_EU_Number_Checked = 96;
                        break;
                    case "RadioButton_EU_LeftAlt":
                        Class_STRIKE600.STRIKE600_EU_Number_Checked = 97;
                        break;
                    case "RadioButton_EU_Space":
                        Class_STRIKE600.STRIKE600_EU_Number_Checked = 98;
                        break;
                    case "RadioButton_EU_RightAlt":
                        Class_STRIKE600.STRIKE600_EU_Number_Checked = 99;
                        break;
                    case "RadioButton_EU_RightGui":
                        Class_STRIKE600.STRIKE600_EU_Number_Checked = 100;
                        break;
                    case "RadioButton_EU_RightCtrl":
                        Class_STRIKE600.STRIKE600_EU_Number_Checked = 101;
                        break;
                    // Indices 102 to 108 hold keys kept out of the row-by-row order above.
                    // Backslash and TildeHashtag sit here at 103 and 104 instead of inside the
                    // letter rows.
                    case "RadioButton_EU_MM":
                        Class_STRIKE600.STRIKE600_EU_Number_Checked = 102;
                        break;
                    case "RadioButton_EU_Backslash":
                        Class_STRIKE600.STRIKE600_EU_Number_Checked = 103;
                        break;
                    case "RadioButton_EU_TildeHashtag":
                        Class_STRIKE600.STRIKE600_EU_Number_Checked = 104;
                        break;
                    case "RadioButton_EU_back":
                        Class_STRIKE600.STRIKE600_EU_Number_Checked = 105;
                        break;
                    case "RadioButton_EU_play_pause":
                        Class_STRIKE600.STRIKE600_EU_Number_Checked = 106;
                        break;
                    case "RadioButton_EU_next":
                        Class_STRIKE600.STRIKE600_EU_Number_Checked = 107;
                        break;
                    // mute takes 108, the highest index, which is why both tables need at least
                    // 109 entries.
                    case "RadioButton_EU_mute":
                        Class_STRIKE600.STRIKE600_EU_Number_Checked = 108;
                        break;
                }

                // A key counts as colored when any of columns 2, 3 or 4 is non-zero; this branch
                // clears the color and the else branch sets it. Example: after F1 was set to (255,
                // 0, 128), a second click on F1 finds 255 in column 2 and clears the row. A key
                // set to pure black stores (0, 0, 0), so the next click on it takes the else
                // branch again and reapplies the current palette color.
                if (Class_STRIKE600.STRIKE600_EU[Class_STRIKE600.STRIKE600_EU_Number_Checked, 2] != 0 || Class_STRIKE600.STRIKE600_EU[Class_STRIKE600.STRIKE600_EU_Number_Checked, 3] != 0 || Class_STRIKE600.STRIKE600_EU[Class_STRIKE600.STRIKE600_EU_Number_Checked, 4] != 0)
                {
                    // Cleared keys are drawn black with no outline, while colored keys get a
                    // 4-unit outline in the else branch.
                    Class_STRIKE600.STRIKE600_RadioButtonList_EU[Class_STRIKE600.STRIKE600_EU_Number_Checked].Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(0x00, 0x00, 0x00));
                    Class_STRIKE600.STRIKE600_RadioButtonList_EU[Class_STRIKE600.STRIKE600_EU_Number_Checked].StrokeThickness = 0;
                    // Opacity is 0.4 in both branches, so the shape stays a translucent overlay on
                    // the keyboard picture whether or not it has a color.
                    Class_STRIKE600.STRIKE600_RadioButtonList_EU[Class_STRIKE600.STRIKE600_EU_Number_Checked].Opacity = 0.4;
                    // Column 0 is set to 1 on every toggle, whether clearing or setting, and
                    // column 1 is never written by this handler.
                    Class_STRIKE600.STRIKE600_EU[Class_STRIKE600.STRIKE600_EU_Number_Checked, 0] = 1;
                    // Zeroing all three color columns is what sends the next click on this key
                    // into the else branch.
                    Class_STRIKE600.STRIKE600_EU[Class_STRIKE600.STRIKE600_EU_Number_Checked, 2] = 0;
                    Class_STRIKE600.STRIKE600_EU[Class_STRIKE600.STRIKE600_EU_Number_Checked, 3] = 0;
                    Class_STRIKE600.STRIKE600_EU[Class_STRIKE600.STRIKE600_EU_Number_Checked, 4] = 0;
                    // Column 5 follows the branch taken: 0 after a clear and 1 after a set.
                    Class_STRIKE600.STRIKE600_EU[Class_STRIKE600.STRIKE600_EU_Number_Checked, 5] = 0;
                    // 255 lies outside the 0–108 range the switch produces, so after a clear the
                    // field no longer names the cleared key. After a set, the field keeps naming
                    // the key that was just colored.
                    Class_STRIKE600.STRIKE600_EU_Number_Checked = 0xFF;
                }
                else
                {
                    // The shape is filled with the palette's color at the moment of the click. The
                    // fill and the stored bytes read the same three GetCurrentRGB elements, so the
                    // picture and the table agree.
                    Class_STRIKE600.STRIKE600_RadioButtonList_EU[Class_STRIKE600.STRIKE600_EU_Number_Checked].Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(MainData.main_window.ColorPalette.GetCurrentRGB[0], MainData.main_window.ColorPalette.GetCurrentRGB[1], MainData.main_window.ColorPalette.GetCurrentRGB[2]));
                    // A 4-unit outline marks the key as colored, in contrast to the zero outline
                    // of a cleared key.
                    Class_STRIKE600.STRIKE600_RadioButtonList_EU[Class_STRIKE600.STRIKE600_EU_Number_Checked].StrokeThickness = 4;
                    Class_STRIKE600.STRIKE600_RadioButtonList_EU[Class_STRIKE600.STRIKE600_EU_Number_Checked].Opacity = 0.4;
                    // Column 0 gets the same value as in the clearing branch, so it does not tell
                    // the two outcomes apart.
                    Class_STRIKE600.STRIKE600_EU[Class_STRIKE600.STRIKE600_EU_Number_Checked, 0] = 1;
                    // Palette elements 0, 1 and 2 go to columns 2, 3 and 4, the same order they
                    // are passed to Color.FromRgb as red, green and blue. For example, a palette
                    // color of (255, 0, 128) stores 255, 0 and 128.
                    Class_STRIKE600.STRIKE600_EU[Class_STRIKE600.STRIKE600_EU_Number_Checked, 2] = (byte)MainData.main_window.ColorPalette.GetCurrentRGB[0];
                    Class_STRIKE600.STRIKE600_EU[Class_STRIKE600.STRIKE600_EU_Number_Checked, 3] = (byte)MainData.main_window.ColorPalette.GetCurrentRGB[1];
                    Class_STRIKE600.STRIKE600_EU[Class_STRIKE600.STRIKE600_EU_Number_Checked, 4] = (byte)MainData.main_window.ColorPalette.GetCurrentRGB[2];
                    // Column 5 is set to 1 even when all three stored color bytes are zero, while
                    // the test above reads such a row as uncolored.
                    Class_STRIKE600.STRIKE600_EU[Class_STRIKE600.STRIKE600_EU_Number_Checked, 5] = 1;
                }
            }
        }
    }
}
