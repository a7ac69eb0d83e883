/*
 * Handles left-button presses on the EU-layout key shapes of the GK41 Lite panel, switching the
 * clicked key's stored color on or off. The Name of the pressed Path is mapped to a row index from
 * 0 to 104. That index is kept in the shared Class_GK41Lite.GK41LP_EU_Number_Checked, and it
 * selects both a row of the GK41LP_EU table and a shape in GK41_RadioButtonList_EU. A row whose
 * three color columns are all zero takes the palette's current color and is drawn highlighted; any
 * other row is zeroed and drawn dimmed. The case numbering, the order of the shape list and the
 * table rows must therefore all agree index for index.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Input;
using Microsoft.Win32;
using System.IO.Compression;
using System.Windows.Shapes;
using System.Xml.Serialization;

namespace UC_Mystic_Light.Animation_3rd
{
    public partial class UC_Panel_GK41Lite : UserControl
    {
        // EU //

        private void GK41_MouseDown_EU(object sender, MouseButtonEventArgs e)
        {
            // Only the left button acts; right, middle and extra buttons leave both the table and
            // the shapes untouched.
            if (e.ChangedButton == MouseButton.Left)
            {
                // Nothing changes unless the event reports the button as pressed, so each
                // qualifying event toggles the key exactly once.
                if (e.ButtonState == MouseButtonState.Pressed)
                {
                    // The sender must be a Path, because any other sender makes the as cast yield
                    // null and reading Name then throws. A name that matches no case leaves
                    // GK41LP_EU_Number_Checked at its previous value, so the toggle below then
                    // acts on whichever key was selected before.
                    switch ((sender as Path).Name)
                    {
                        // Indexes follow the keyboard's physical order, starting with Escape at 0
                        // and F1 to F12 at 1 to 12.
                        case "RadioButton_EU_Escape": { Class_GK41Lite.GK41LP_EU_Number_Checked = 0; } break;
                        case "RadioButton_EU_F1": { Class_GK41Lite.GK41LP_EU_Number_Checked = 1; } break;
                        case "RadioButton_EU_F2": { Class_GK41Lite.GK41LP_EU_Number_Checked = 2; } break;
                        case "RadioButton_EU_F3": { Class_GK41Lite.GK41LP_EU_Number_Checked = 3; } break;
                        case "RadioButton_EU_F4": { Class_GK41Lite.GK41LP_EU_Number_Checked = 4; } break;
                        case "RadioButton_EU_F5": { Class_GK41Lite.GK41LP_EU_Number_Checked = 5; } break;
                        case "RadioButton_EU_F6": { Class_GK41Lite.GK41LP_EU_Number_Checked = 6; } break;
                        case "RadioButton_EU_F7": { Class_GK41Lite.GK41LP_EU_Number_Checked = 7; } break;
                        case "RadioButton_EU_F8": { Class_GK41Lite.GK41LP_EU_Number_Checked = 8; } break;
                        case "RadioButton_EU_F9": { Class_GK41Lite.GK41LP_EU_Number_Checked = 9; } break;
                        case "RadioButton_EU_F10": { Class_GK41Lite.GK41LP_EU_Number_Checked = 10; } break;
                        case "RadioButton_EU_F11": { Class_GK41Lite.GK41LP_EU_Number_Checked = 11; } break;
                        case "RadioButton_EU_F12": { Class_GK41Lite.GK41LP_EU_Number_Checked = 12; } break;
                        // Print Screen, Scroll Lock and Pause take 13 to 15, then the six
                        // navigation keys take 16 to 21.
                        case "RadioButton_EU_PrintScreen": { Class_GK41Lite.GK41LP_EU_Number_Checked = 13; } break;
                        case "RadioButton_EU_ScrollLock": { Class_GK41Lite.GK41LP_EU_Number_Checked = 14; } break;
                        case "RadioButton_EU_PauseBreak": { Class_GK41Lite.GK41LP_EU_Number_Checked = 15; } break;
                        case "RadioButton_EU_Insert": { Class_GK41Lite.GK41LP_EU_Number_Checked = 16; } break;
                        case "RadioButton_EU_Home": { Class_GK41Lite.GK41LP_EU_Number_Checked = 17; } break;
                        case "RadioButton_EU_PageUp": { Class_GK41Lite.GK41LP_EU_Number_Checked = 18; } break;
                        case "RadioButton_EU_Delete": { Class_GK41Lite.GK41LP_EU_Number_Checked = 19; } break;
                        case "RadioButton_EU_End": { Class_GK41Lite.GK41LP_EU_Number_Checked = 20; } break;
                        case "RadioButton_EU_PageDown": { Class_GK41Lite.GK41LP_EU_Number_Checked = 21; } break;
                        // The four arrow keys take 22 to 25.
                        case "RadioButton_EU_UpArrow": { Class_GK41Lite.GK41LP_EU_Number_Checked = 22; } break;
                        case "RadioButton_EU_LeftArrow": { Class_GK41Lite.GK41LP_EU_Number_Checked = 23; } break;
                        case "RadioButton_EU_DownArrow": { Class_GK41Lite.GK41LP_EU_Number_Checked = 24; } break;
                        case "RadioButton_EU_RightArrow": { Class_GK41Lite.GK41LP_EU_Number_Checked = 25; } break;
                        // The numeric keypad takes 26 to 42, row by row from Num Lock down to the
                        // keypad comma.
                        case "RadioButton_EU_NumLock": { Class_GK41Lite.GK41LP_EU_Number_Checked = 26; } break;
                        case "RadioButton_EU_KeypadSlash": { Class_GK41Lite.GK41LP_EU_Number_Checked = 27; } break;
                        case "RadioButton_EU_KeypadAsterisk": { Class_GK41Lite.GK41LP_EU_Number_Checked = 28; } break;
                        case "RadioButton_EU_KeypadMinus": { Class_GK41Lite.GK41LP_EU_Number_Checked = 29; } break;
                        case "RadioButton_EU_Keypad7": { Class_GK41Lite.GK41LP_EU_Number_Checked = 30; } break;
                        case "RadioButton_EU_Keypad8": { Class_GK41Lite.GK41LP_EU_Number_Checked = 31; } break;
                        case "RadioButton_EU_Keypad9": { Class_GK41Lite.GK41LP_EU_Number_Checked = 32; } break;
                        case "RadioButton_EU_KeypadPlus": { Class_GK41Lite.GK41LP_EU_Number_Checked = 33; } break;
                        case "RadioButton_EU_Keypad4": { Class_GK41Lite.GK41LP_EU_Number_Checked = 34; } break;
                        case "RadioButton_EU_Keypad5": { Class_GK41Lite.GK41LP_EU_Number_Checked = 35; } break;
                        case "RadioButton_EU_Keypad6": { Class_GK41Lite.GK41LP_EU_Number_Checked = 36; } break;
                        case "RadioButton_EU_Keypad1": { Class_GK41Lite.GK41LP_EU_Number_Checked = 37; } break;
                        case "RadioButton_EU_Keypad2": { Class_GK41Lite.GK41LP_EU_Number_Checked = 38; } break;
                        case "RadioButton_EU_Keypad3": { Class_GK41Lite.GK41LP_EU_Number_Checked = 39; } break;
                        case "RadioButton_EU_KeypadEnter": { Class_GK41Lite.GK41LP_EU_Number_Checked = 40; } break;
                        case "RadioButton_EU_Keypad0": { Class_GK41Lite.GK41LP_EU_Number_Checked = 41; } break;
                        case "RadioButton_EU_KeypadComma": { Class_GK41Lite.GK41LP_EU_Number_Checked = 42; } break;
                        // The main block starts at 43 with the top number row, which runs through
                        // Backspace at 56.
                        case "RadioButton_EU_GraveAccentAndTilde": { Class_GK41Lite.GK41LP_EU_Number_Checked = 43; } break;
                        case "RadioButton_EU_1": { Class_GK41Lite.GK41LP_EU_Number_Checked = 44; } break;
                        case "RadioButton_EU_2": { Class_GK41Lite.GK41LP_EU_Number_Checked = 45; } break;
                        case "RadioButton_EU_3": { Class_GK41Lite.GK41LP_EU_Number_Checked = 46; } break;
                        case "RadioButton_EU_4": { Class_GK41Lite.GK41LP_EU_Number_Checked = 47; } break;
                        case "RadioButton_EU_5": { Class_GK41Lite.GK41LP_EU_Number_Checked = 48; } break;
                        case "RadioButton_EU_6": { Class_GK41Lite.GK41LP_EU_Number_Checked = 49; } break;
                        case "RadioButton_EU_7": { Class_GK41Lite.GK41LP_EU_Number_Checked = 50; } break;
                        case "RadioButton_EU_8": { Class_GK41Lite.GK41LP_EU_Number_Checked = 51; } break;
                        case "RadioButton_EU_9": { Class_GK41Lite.GK41LP_EU_Number_Checked = 52; } break;
                        case "RadioButton_EU_0": { Class_GK41Lite.GK41LP_EU_Number_Checked = 53; } break;
                        case "RadioButton_EU_MinusAndUnderscore": { Class_GK41Lite.GK41LP_EU_Number_Checked = 54; } break;
                        case "RadioButton_EU_EqualsAndPlus": { Class_GK41Lite.GK41LP_EU_Number_Checked = 55; } break;
                        case "RadioButton_EU_Backspace": { Class_GK41Lite.GK41LP_EU_Number_Checked = 56; } break;
                        // The Tab row runs from 57 to 70, with Enter placed at the end of it.
                        case "RadioButton_EU_Tab": { Class_GK41Lite.GK41LP_EU_Number_Checked = 57; } break;
                        case "RadioButton_EU_Q": { Class_GK41Lite.GK41LP_EU_Number_Checked = 58; } break;
                        case "RadioButton_EU_W": { Class_GK41Lite.GK41LP_EU_Number_Checked = 59; } break;
                        case "RadioButton_EU_E": { Class_GK41Lite.GK41LP_EU_Number_Checked = 60; } break;
                        case "RadioButton_EU_R": { Class_GK41Lite.GK41LP_EU_Number_Checked = 61; } break;
                        case "RadioButton_EU_T": { Class_GK41Lite.GK41LP_EU_Number_Checked = 62; } break;
                        case "RadioButton_EU_Y": { Class_GK41Lite.GK41LP_EU_Number_Checked = 63; } break;
                        case "RadioButton_EU_U": { Class_GK41Lite.GK41LP_EU_Number_Checked = 64; } break;
                        case "RadioButton_EU_I": { Class_GK41Lite.GK41LP_EU_Number_Checked = 65; } break;
                        case "RadioButton_EU_O": { Class_GK41Lite.GK41LP_EU_Number_Checked = 66; } break;
                        case "RadioButton_EU_P": { Class_GK41Lite.GK41LP_EU_Number_Checked = 67; } break;
                        case "RadioButton_EU_BracketLeft": { Class_GK41Lite.GK41LP_EU_Number_Checked = 68; } break;
                        case "RadioButton_EU_BracketRight": { Class_GK41Lite.GK41LP_EU_Number_Checked = 69; } break;
                        case "RadioButton_EU_Enter": { Class_GK41Lite.GK41LP_EU_Number_Checked = 70; } break;
                        // The Caps Lock row runs from 71 to 83.
                        case "RadioButton_EU_CapsLock": { Class_GK41Lite.GK41LP_EU_Number_Checked = 71; } break;
                        case "RadioButton_EU_A": { Class_GK41Lite.GK41LP_EU_Number_Checked = 72; } break;
                        case "RadioButton_EU_S": { Class_GK41Lite.GK41LP_EU_Number_Checked = 73; } break;
                        case "RadioButton_EU_D": { Class_GK41Lite.GK41LP_EU_Number_Checked = 74; } break;
                        case "RadioButton_EU_F": { Class_GK41Lite.GK41LP_EU_Number_Checked = 75; } break;
                        case "RadioButton_EU_G": { Class_GK41Lite.GK41LP_EU_Number_Checked = 76; } break;
                        case "RadioButton_EU_H": { Class_GK41Lite.GK41LP_EU_Number_Checked = 77; } break;
                        case "RadioButton_EU_J": { Class_GK41Lite.GK41LP_EU_Number_Checked = 78; } break;
                        case "RadioButton_EU_K": { Class_GK41Lite.GK41LP_EU_Number_Checked = 79; } break;
                        case "RadioButton_EU_L": { Class_GK41Lite.GK41LP_EU_Number_Checked = 80; } break;
                        case "RadioButton_EU_SemicolonAndColon": { Class_GK41Lite.GK41LP_EU_Number_Checked = 81; } break;
                        case "RadioButton_EU_ApostropheAndDoubleQuote": { Class_GK41Lite.GK41LP_EU_Number_Checked = 82; } break;
                        case "RadioButton_EU_TildeHashtag": { Class_GK41Lite.GK41LP_EU_Number_Checked = 83; } break;
                        // The Shift row runs from 84 to 96, with Backslash placed directly after
                        // Left Shift at 85.
                        case "RadioButton_EU_LeftShift": { Class_GK41Lite.GK41LP_EU_Number_Checked = 84; } break;
                        case "RadioButton_EU_Backslash": { Class_GK41Lite.GK41LP_EU_Number_Checked = 85; } break;
                        case "RadioButton_EU_Z": { Class_GK41Lite.GK41LP_EU_Number_Checked = 86; } break;
                        case "RadioButton_EU_X": { Class_GK41Lite.GK41LP_EU_Number_Checked = 87; } break;
                        case "RadioButton_EU_C": { Class_GK41Lite.GK41LP_EU_Number_Checked = 88; } break;
                        case "RadioButton_EU_V": { Class_GK41Lite.GK41LP_EU_Number_Checked = 89; } break;
                        case "RadioButton_EU_B": { Class_GK41Lite.GK41LP_EU_Number_Checked = 90; } break;
                        case "RadioButton_EU_N": { Class_GK41Lite.GK41LP_EU_Number_Checked = 91; } break;
                        case "RadioButton_EU_M": { Class_GK41Lite.GK41LP_EU_Number_Checked = 92; } break;
                        case "RadioButton_EU_CommaAndLessThan": { Class_GK41Lite.GK41LP_EU_Number_Checked = 93; } break;
                        case "RadioButton_EU_PeriodAndBiggerThan": { Class_GK41Lite.GK41LP_EU_Number_Checked = 94; } break;
                        case "RadioButton_EU_SlashAndQuestionMark": { Class_GK41Lite.GK41LP_EU_Number_Checked = 95; } break;
                        case "RadioButton_EU_RightShift": { Class_GK41Lite.GK41LP_EU_Number_Checked = 96; } break;
                        // The bottom row runs from 97 to 104. Because 104 is the highest index,
                        // the table needs at least 105 rows and the shape list at least 105
                        // entries.
                        case "RadioButton_EU_LeftCtrl": { Class_GK41Lite.GK41LP_EU_Number_Checked = 97; } break;
                        case "RadioButton_EU_LeftGui": { Class_GK41Lite.GK41LP_EU_Number_Checked = 98; } break;
                        case "RadioButton_EU_LeftAlt": { Class_GK41Lite.GK41LP_EU_Number_Checked = 99; } break;
                        case "RadioButton_EU_Space": { Class_GK41Lite.GK41LP_EU_Number_Checked = 100; } break;
                        case "RadioButton_EU_RightAlt": { Class_GK41Lite.GK41LP_EU_Number_Checked = 101; } break;
                        case "RadioButton_EU_MM": { Class_GK41Lite.GK41LP_EU_Number_Checked = 102; } break;
                        case "RadioButton_EU_RightGui": { Class_GK41Lite.GK41LP_EU_Number_Checked = 103; } break;
                        case "RadioButton_EU_RightCtrl": { Class_GK41Lite.GK41LP_EU_Number_Checked = 104; } break;
                    }

                    // A row counts as colored when any of columns 2, 3 or 4 is nonzero, and only a
                    // row where all three are zero takes the else branch. Example: after clicking
                    // Q (index 58) with the palette at 255, 128, 0, row 58 holds 255 in column 2,
                    // so the next click on Q clears it. If the palette is 0, 0, 0, the stored row
                    // stays all zero and every click takes the else branch again.
                    if (Class_GK41Lite.GK41LP_EU[Class_GK41Lite.GK41LP_EU_Number_Checked, 2] != 0 || Class_GK41Lite.GK41LP_EU[Class_GK41Lite.GK41LP_EU_Number_Checked, 3] != 0 || Class_GK41Lite.GK41LP_EU[Class_GK41Lite.GK41LP_EU_Number_Checked, 4] != 0)
                    {
                        // The shape at the same index in GK41_RadioButtonList_EU is restyled
                        // rather than the sender itself, so that list must hold each key's shape
                        // at the index its case assigns. Otherwise a different key would change on
                        // screen.
                        Class_GK41Lite.GK41_RadioButtonList_EU[Class_GK41Lite.GK41LP_EU_Number_Checked].Fill = new SolidColorBrush(Color.FromRgb(0, 0, 0));
                        Class_GK41Lite.GK41_RadioButtonList_EU[Class_GK41Lite.GK41LP_EU_Number_Checked].StrokeThickness = 0;
                        // Both branches set opacity 0.4, so the cleared and colored states differ
                        // only in fill and stroke.
                        Class_GK41Lite.GK41_RadioButtonList_EU[Class_GK41Lite.GK41LP_EU_Number_Checked].Opacity = 0.4;

                        // Column 0 is set to 1 on both branches, whether the key is being cleared
                        // or colored.
                        Class_GK41Lite.GK41LP_EU[Class_GK41Lite.GK41LP_EU_Number_Checked, 0] = 1;

                        // Clearing zeroes the three color columns together with column 5, so the
                        // next click on this key takes the coloring branch.
                        Class_GK41Lite.GK41LP_EU[Class_GK41Lite.GK41LP_EU_Number_Checked, 2] = 0;
                        Class_GK41Lite.GK41LP_EU[Class_GK41Lite.GK41LP_EU_Number_Checked, 3] = 0;
                        Class_GK41Lite.GK41LP_EU[Class_GK41Lite.GK41LP_EU_Number_Checked, 4] = 0;
                        Class_GK41Lite.GK41LP_EU[Class_GK41Lite.GK41LP_EU_Number_Checked, 5] = 0;
                    }
                    else
                    {
                        // The highlight always uses a fixed red fill and a 4-wide stroke, whatever
                        // palette color is stored in the row below.
                        Class_GK41Lite.GK41_RadioButtonList_EU[Class_GK41Lite.GK41LP_EU_Number_Checked].Fill = new SolidColorBrush(Color.FromRgb(255, 0, 0));
                        Class_GK41Lite.GK41_RadioButtonList_EU[Class_GK41Lite.GK41LP_EU_Number_Checked].StrokeThickness = 4;
                        Class_GK41Lite.GK41_RadioButtonList_EU[Class_GK41Lite.GK41LP_EU_Number_Checked].Opacity = 0.4;

                        Class_GK41Lite.GK41LP_EU[Class_GK41Lite.GK41LP_EU_Number_Checked, 0] = 1;

                        // GetCurrentRGB is read once per element, so the row takes the palette
                        // values as they are at the moment of the click. Elements 0, 1 and 2 go to
                        // columns 2, 3 and 4, the same three columns the test above checks.
                        Class_GK41Lite.GK41LP_EU[Class_GK41Lite.GK41LP_EU_Number_Checked, 2] = MainData.main_window.ColorPalette.GetCurrentRGB[0];
                        Class_GK41Lite.GK41LP_EU[Class_GK41Lite.GK41LP_EU_Number_Checked, 3] = MainData.main_window.ColorPalette.GetCurrentRGB[1];
                        Class_GK41Lite.GK41LP_EU[Class_GK41Lite.GK41LP_EU_Number_Checked, 4] = MainData.main_window.ColorPalette.GetCurrentRGB[2];
                        // Column 5 becomes 1 only on this branch and returns to 0 when the key is
                        // cleared, so it tracks whether the row currently holds a color.
                        Class_GK41Lite.GK41LP_EU[Class_GK41Lite.GK41LP_EU_Number_Checked, 5] = 1;
                    }
                }
            }
        }
    }
}
